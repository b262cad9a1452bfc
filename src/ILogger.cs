/*
 * Logging contract with debug, info and error levels, each taking a plain message.
 */
namespace ZenreNex
{
    public interface ILogger
    {
        void LogDebug(string msg);
        void LogInfo(string msg);
        void LogError(string msg);
    }
}
