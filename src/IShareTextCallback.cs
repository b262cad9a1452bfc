/*
 * Callback contract that receives a selected piece of text to share.
 */
namespace ZenreNex
{
    public interface IShareTextCallback
    {
        void ShareSelectedText(string msg);
    }
}
