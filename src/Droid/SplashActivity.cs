/*
 * Launcher activity that installs a crash handler in non-debuggable builds and then starts
 * MainActivity at once. NoHistory keeps it off the back stack, so pressing back in MainActivity
 * does not return to the splash.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;


namespace ZenreNex.Droid
{
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait,Theme="@style/Theme.Splash", NoHistory=true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Debuggable builds keep the default uncaught-exception handler.
            if(!DroidHelper.isDebugging(this))
            {
               
                Java.Lang.Thread.DefaultUncaughtExceptionHandler =
                new DroidExceptionHandler(this);

            }
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.RequestFeature(WindowFeatures.NoTitle);
            StartActivity(typeof(MainActivity));
        }

       
    }

    public static class DroidHelper
    {
        public static bool isDebugging(Activity actiivity)
        {
            // The mask is non-zero only when the manifest's debuggable flag is set.
            var applicationInfoFlags = actiivity.ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable;
            return applicationInfoFlags != 0;
        }
    }

}
