/*
 * Permission kinds that ShowRequestPermissionDialog maps to request codes.
 */
namespace ZenreNex.Droid
{
    public enum TypeOfPermission
    {
        location, file, contacts, callPhone
    }
}
