/*
 * Android renderer for the shared CustomWebViewDroid control. Once the control is attached, it
 * either shows a PDF through a viewer page bundled in the app's assets or loads the control's Uri
 * directly.
 */
using System;
using System.Net;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;

[assembly: ExportRenderer(typeof(ZenreNex.CustomWebViewDroid), typeof(ZenreNex.Droid.CustomWebViewRenderer))]
namespace ZenreNex.Droid
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        Context _context;
		public CustomWebViewRenderer(Context context)
		{
			                                                  _context = context;    
		}

		public CustomWebViewRenderer()
		{
		}

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e) {
            base.OnElementChanged(e);
            // NewElement is null when the renderer is being detached, so a page is loaded only on
            // attach.
            if (e.NewElement != null)
            {
                var customWebView = Element as CustomWebViewDroid;
                if(customWebView.IsPdf)
                {
                    // This lets the viewer page, itself loaded from a file URL, read the PDF from
                    // another file URL.
                    Control.Settings.AllowFileAccessFromFileURLs = true;
				 	Control.LoadUrl(string.Format("file:///android_asset/web/viewer.html?file={0}","file:///android_asset/Content/" + WebUtility.UrlEncode(customWebView.Uri)));
                }
                else
                {
                    Control.LoadUrl(customWebView.Uri);
                }
            }
        }
    }
}
