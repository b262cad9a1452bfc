/*
 * Platform contract that returns a unique identifier string for the device.
 */
namespace ZenreNex
{
    public interface IDeviceID
    {
        string GetUniqueID();
    }
}
