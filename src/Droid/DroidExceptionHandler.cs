/*
 * Handles uncaught Java exceptions for an activity once it is installed as a thread's
 * uncaught-exception handler. It builds a report of the stack trace plus device and firmware
 * details from Android.OS.Build, and writes it to logcat as an error. It then starts MainActivity
 * from the stored activity and kills the current process.
 */
using System;
using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Content;
using Java.Lang;
using Android.Util;

namespace ZenreNex.Droid
{
    /// <summary>
    /// droid exception handler.
    /// </summary>
    public class DroidExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        readonly string LINE_SEPARATOR = "\n";
        /// <summary>
        /// This activity serves as the context for the restart intent and also launches it.
        /// </summary>
        private readonly Activity myContext = null;
        private readonly string sdCardPath = Android.OS.Environment.ExternalStorageDirectory.Path;

        /// <summary>
        /// initializes a new instance of the <see cref="T:ZenreNex.Droid.DroidExceptionHandler"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public DroidExceptionHandler(Activity context)
        {
            myContext = context;
        }
        void Java.Lang.Thread.IUncaughtExceptionHandler.UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable exception)
        {
            // The Java stack trace is printed into a string writer so it can be appended as text.
            var stackTrace = new Java.IO.StringWriter();
            exception.PrintStackTrace(new Java.IO.PrintWriter(stackTrace));
            // System.Text is not imported, so StringBuilder resolves to Java.Lang.StringBuilder
            // through the Java.Lang import.
            StringBuilder errorReport = new StringBuilder();
            errorReport.Append("************ CAUSE OF ERROR ************\n\n");
            errorReport.Append(stackTrace.ToString());

            errorReport.Append("\n************ DEVICE INFORMATION ***********\n");
            errorReport.Append("Brand: ");
            errorReport.Append(Android.OS.Build.Brand);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Device: ");
            errorReport.Append(Android.OS.Build.Device);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Model: ");
            errorReport.Append(Android.OS.Build.Model);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Id: ");
            errorReport.Append(Android.OS.Build.Id);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Product: ");
            errorReport.Append(Android.OS.Build.Product);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("\n************ FIRMWARE ************\n");
            errorReport.Append("SDK: ");
            errorReport.Append(Android.OS.Build.VERSION.Sdk);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Release: ");
            errorReport.Append(Android.OS.Build.VERSION.Release);
            errorReport.Append(LINE_SEPARATOR);
            errorReport.Append("Incremental: ");
            errorReport.Append(Android.OS.Build.VERSION.Incremental);
            errorReport.Append(LINE_SEPARATOR);


            // The whole report goes out as a single error entry under the app's log tag.
            Log.Error("ZenreNex",   errorReport.ToString());
            // The restart is requested before the process is killed, because no code after
            // KillProcess runs.
            Intent intent = new Intent(myContext, typeof(MainActivity));
            myContext.StartActivity(intent);  // restart main activity
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());// kill current process
        }
    }
}
