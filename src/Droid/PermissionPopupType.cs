/*
 * Chooses what the dialog's Continue button does: ask for the permission again, or open the app
 * settings.
 */
namespace ZenreNex.Droid
{
    public enum PermissionPopupType
    {
        initial, goToSettings
    }
}
