/*
 * Contract that exposes connectivity state plus a method to re-run the check.
 */
namespace ZenreNex
{
    public interface INetworkConnection
    {
        bool IsNetworkConnected { get; }
        void CheckNetworkConnection();
    }
}
