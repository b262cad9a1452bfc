/*
 * Hides the soft keyboard for shared code. It takes the window token of the focused view in the
 * current Forms activity and asks the InputMethodManager to hide input for that window.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content.Res;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZenreNex.Droid;
using ZenreNex;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;

[assembly: Dependency(typeof(DSKeyboardIntraction))]
namespace ZenreNex.Droid
{
    public class DSKeyboardIntraction : IKeyboardIntraction
    {
        public void HideKeyboard()
        {
            InputMethodManager imm = Forms.Context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            if (imm != null && Forms.Context is Activity)
            {
                Activity activity = Forms.Context as Activity;
                // With no focused view the token is null, so the hide request names no window.
                var token = activity.CurrentFocus == null ? null : activity.CurrentFocus.WindowToken;
                // A flags value of 0 applies neither the implicit-only nor the not-always
                // restriction.
                imm.HideSoftInputFromWindow(token, 0);
            }
        }
    }

}
