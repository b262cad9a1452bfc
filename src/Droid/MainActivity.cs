/*
 * Hosts the Xamarin.Forms app on Android. OnCreate sets up the plugins, shared preferences, screen
 * size in dp and status bar colour, and only then loads App. Afterwards the activity reacts to
 * lifecycle, text selection and permission events. Pause and resume flip a shared background flag.
 * The second item of the text selection menu is routed to OnMenuItemClick, which calls ishare when
 * it is set. A denied runtime permission opens a settings dialog once Android will no longer show
 * its own prompt.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms;
using Acr.UserDialogs;
using Android.Support.V4.App;
using Java.Security;
using ZenreNex.Data;

namespace ZenreNex.Droid
{
    /// <summary>
    /// The activity is not recreated on ScreenSize and Orientation changes, and it is locked to
    /// portrait. The soft keyboard starts hidden, and the window resizes when the keyboard shows.
    /// </summary>
    [Activity(Exported = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait,
             WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity,   IMenuItemOnMenuItemClickListener
	{

        /// <summary>
        /// This is the callback that OnMenuItemClick calls for the Share entry. ishare is only read
        /// in this class, and while it is null a Share tap does nothing.
        /// </summary>
        public interface IShareTxt
        {
            void shareText(string text);
        }

        public IShareTxt ishare;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Forms and the dialog, cell cache and carousel plugins, along with the preferences,
            // are set up before LoadApplication, so they are ready before the App instance is
            // created.
            Forms.Init(this, bundle);        
            UserDialogs.Init(this);

            AppHelper.FastCellCache = TwinTechs.Droid.Controls.FastCellCache.Instance;

			CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            App.sharedPreference = new AndroidUserPreferences();

            // The screen size is stored in dp in the shared DeviceInfo fields, next to fixed
            // values of 0 for the status bar height and 50 for the navigation bar height.
            Android.Util.DisplayMetrics displayMetrics = Resources.DisplayMetrics;
            int dpWidth = ConvertPixelsToDp(displayMetrics.WidthPixels);
            int dpHeight = ConvertPixelsToDp(displayMetrics.HeightPixels);
            DeviceInfo.deviceWidth = dpWidth;
            DeviceInfo.deviceHeight = dpHeight;
            DeviceInfo.statusBarHeight = 0;
            DeviceInfo.navigationBarHeight = 50;

            // SetStatusBarColor exists from Lollipop (API 21) on. The translucent status flag must
            // be cleared and system bar backgrounds enabled for the colour to be drawn.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#1C2219"));
            }

            LoadApplication(new App());

            EnableDebug();
        }

        /// <summary>
        /// Divides by the display density and truncates the result: 1080 px at density 3.0 gives
        /// 360 dp, and 1081 px also gives 360.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Turns WebView remote debugging on only when the app is built as debuggable. Any
        /// exception is swallowed, so startup continues.
        /// </summary>
        private void EnableDebug()
        {
            try
            {
                var debuggable = (ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) != 0;
                if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Kitkat)
                {
                    Android.Webkit.WebView.SetWebContentsDebuggingEnabled(debuggable);
                }
                else
                {
                    Android.Webkit.WebView.SetWebContentsDebuggingEnabled(debuggable);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnActionModeStarted(ActionMode mode)
        {
            IMenu menu = mode.Menu;

            // When the text selection menu has at least two items, the item at index 1 is taken
            // as the share entry.
            if (menu.Size() > 1)
            {
                var shareOption = menu.GetItem(1);
                shareOption.SetOnMenuItemClickListener(this);
            }

            // RemoveItem takes menu item IDs, not positions, so these calls remove the items whose
            // IDs are 3, 4 and 5, if any exist.
            menu.RemoveItem(3);
            menu.RemoveItem(4);
            menu.RemoveItem(5);

            base.OnActionModeStarted(mode);
        }

        /// <summary>
        /// Compares the item's string form with "Share" and, if it matches, calls ishare with an
        /// empty string. Returning true marks every click on this listener as handled.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ToString() == "Share")
            {
                if (ishare != null)
                {
                    ishare.shareText(string.Empty);
                }
            }

            return true;
        }

        protected override void OnPause()
		{
			base.OnPause();
			// Shared flag marking whether the activity is in the background: it is set here on
			// pause and cleared in OnResume.
			VRFConstants.DoesAppInBackground = true;
		}

		protected override void OnResume()
		{
			base.OnResume();
            VRFConstants.DoesAppInBackground = false;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // grantResults is read in step with permissions, one result per requested permission.
            for (int i = 0, len = permissions.Length; i < len; i++)
            {
                var permission = permissions[i];
                var message = "";

                // The default is file, so a denial whose request code matches none of the three
                // known codes is treated as a storage request.
                var runCode = TypeOfPermission.file;

                if (grantResults[i] == Android.Content.PM.Permission.Denied)
                {
                    if (requestCode == RuntimePermissionUtil.LocationRequestCode)
                    {
                        runCode = TypeOfPermission.location;
                        message = "Location";
                    }
                    else if (requestCode == RuntimePermissionUtil.ContactsRequestCode)
                    {
                        runCode = TypeOfPermission.contacts;
                        message = "Contacts";
                    }
                    else if (requestCode == RuntimePermissionUtil.StorageRequestCode)
                    {
                        runCode = TypeOfPermission.file;
                        message = "Stroage";
                    }

                    // After a denial, false means Android will not show its own prompt again, so
                    // the only route left is the dialog pointing to settings. Otherwise the denial
                    // is only logged.
                    var showRationale = ShouldShowRequestPermissionRationale(permission);
                    if (!showRationale)
                    {
                        Android.Util.Log.Error("RequestPermission", "showRationale False");
                        var requestPermissionsUtil = new RuntimePermissionUtil(this);
                      
                        var strALlowPermission = "Allow";
                        // The full permissions array is passed. Because the loop runs once per
                        // permission, each denied permission in the result can open its own
                        // dialog.
                        requestPermissionsUtil.ShowRequestPermissionDialog(runCode, PermissionPopupType.goToSettings, permissions, "ZenreNex", strALlowPermission);
                    }
                    else
                    {
                        Android.Util.Log.Error("RequestPermission", "showRationale True");
                    }
                }
            }
        }
    }
}
