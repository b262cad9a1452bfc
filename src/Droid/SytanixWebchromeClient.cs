/*
 * WebChromeClient that forwards page-load progress to an AnnouncementDetailsPage as a fraction and
 * also logs it to the console.
 */
using System;
using Android.Webkit;

namespace ZenreNex.Droid
{
    public class SytanixWebchromeClient : WebChromeClient
    {
        AnnouncementDetailsPage ann_page;
        public SytanixWebchromeClient(WebView webview, AnnouncementDetailsPage page)
        {
            ann_page = page;
        }
        public override void OnProgressChanged(WebView view, int newProgress)
        {
            // Progress from 0 to 100 becomes 0.0 to 1.0, so 45 is sent as 0.45.
            ann_page.ProgressChange(newProgress / 100d);
            Console.WriteLine("Site is Loading Percentage: " + newProgress);
            base.OnProgressChanged(view, newProgress);
        }
    }
}
