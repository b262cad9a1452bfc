/*
 * Contract for triggering storage and call-phone permission checks, each answering with a bool.
 */
namespace ZenreNex
{
    public interface IRuntimePermission
    {
        bool CheckStoragePermission();
        bool CheckPhonePermission();

    }
}
