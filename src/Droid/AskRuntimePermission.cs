/*
 * The two outcomes a runtime permission request reports back to its caller.
 */
namespace ZenreNex.Droid
{
    public enum AskRuntimePermission
    {
        notrequired, permissionAsking
    }
}
