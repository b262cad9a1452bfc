/*
 * Opens a video by starting VideoActivity with the URL in the "videourl" extra, which is the key
 * VideoActivity reads. The URL is passed unchanged; the rewrite to an embed address happens in
 * VideoActivity.
 */
using Android.Content;
using Android.Widget;
using Android.OS;
using Xamarin.Forms;
using ZenreNex;
using ZenreNex.Droid;
using Android.Net;





[assembly: Dependency(typeof(DSVideoPlayer))]
namespace ZenreNex.Droid
{
    public class DSVideoPlayer : IVideoManager
    {
        public void openVideo(string url)
        {
            MainActivity context = Forms.Context as MainActivity;


            Intent intent = new Intent(context, typeof(VideoActivity));
            intent.PutExtra("videourl", url);
            context.StartActivity(intent);

        }
    }
}
