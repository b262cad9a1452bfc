/*
 * Sends shared-code log messages to Android logcat at debug, info or error level, all under one
 * fixed tag. It is registered for the Forms dependency service.
 */
using Android.Util;
using Java.Lang;

[assembly: Xamarin.Forms.Dependency(typeof(ZenreNex.Droid.DSLoggerAndroid))]
namespace ZenreNex.Droid
{
    public class DSLoggerAndroid : ILogger
    {
        const string LOG_TAG = "ZenreNex";
        public void LogDebug(string msg)
        {
            Log.Debug(LOG_TAG, msg);
        }

        public void LogInfo(string msg)
        {
            Log.Info(LOG_TAG, msg);
        }

        public void LogError(string msg)
        {
            Log.Error(LOG_TAG, msg);
        }
    }
}
