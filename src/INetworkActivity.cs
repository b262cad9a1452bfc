/*
 * Contract with paired start and stop notifications for network activity.
 */
namespace ZenreNex
{
    public interface INetworkActivity
    {
        void OnStart();
        void OnStop();
    }
}
