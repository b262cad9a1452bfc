/*
 * Platform contract for opening a video from a URL.
 */
namespace ZenreNex
{
    public interface IVideoManager
    {
        void openVideo(string url);
    }
}
