/*
 * Controls navigation and certificate errors for the video WebView. Only URLs containing the
 * watch-page address may load; every other navigation is blocked, and any SSL error cancels the
 * load.
 */
using System;
using Android.Webkit;
using ZenreNex;
using ZenreNex.Droid;
using Android.Net.Http;
using Android.Graphics;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Net;

namespace ZenreNex.Droid
{
    public class VideoWebviewClient : WebViewClient
    {
        Activity currentActivity;


        public VideoWebviewClient(Activity context)
        {
            currentActivity = context;
        }
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {

        }
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {

            // The check matches the address anywhere in the URL. For example, a URL carrying it
            // inside a query parameter also loads. Returning false lets the WebView load the URL;
            // returning true blocks it, and the blocked URL is not opened anywhere else.
            if (url.Contains("https://www.youtube.com/watch"))
            {

                return false;
            }
            else
            {

                return true;

            }


        }
        void openUrlInABrowser(string url)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            currentActivity.StartActivity(intent);

        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            // Cancelling stops the request, so a page with any certificate error is never shown.
            handler.Cancel();
        }

        public override void OnPageFinished(WebView view, string url)
        {
        }
    }
}
