/*
 * Log category enumeration that separates Error entries from Debug entries.
 */
namespace ZenreNex
{
    public enum LogType
    {
        Error, Debug
    }
}
