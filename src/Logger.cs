/*
 * Looks up the platform ILogger on every call. Error messages go to LogError and every other type
 * to LogDebug, with a non-empty category prefixed as "category: ".
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
    /// <summary>
    /// Writes a message through the app's ILogger, picked by the message type.
    /// </summary>
    public static class Logger
    {
        public static void LogMsg(LogType type, string msg, string category = "")
        {
            try
            {
                var logger = DependencyService.Get<ILogger>();
                // A missing logger and any failure while logging are both swallowed, so a call to
                // LogMsg never throws into its caller.
                if (logger == null)
                {
                    return;
                }
                string text = string.IsNullOrEmpty(category) ? msg : category + ": " + msg;
                if (type == LogType.Error)
                {
                    logger.LogError(text);
                }
                else
                {
                    logger.LogDebug(text);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
