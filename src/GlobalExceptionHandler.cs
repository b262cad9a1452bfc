/*
 * Logs an unhandled exception's full ToString text, stack trace included, as an error.
 */
using System;

namespace ZenreNex
{
    public static class GlobalExceptionHandler
    {
        public static void ToLogUnhandledException(Exception ex)
        {
            Logger.LogMsg(LogType.Error, "Unhandled exception: " + ex, "GlobalExceptionHandler");
        }
    }
}
