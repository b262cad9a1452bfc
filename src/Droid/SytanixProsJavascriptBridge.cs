/*
 * Exposes a getText method to JavaScript running in a WebView. Each call forwards the text to
 * whichever of the announcement page, document viewer and QR image page in the given AllPdfPages
 * are non-null, passing it as both arguments of shareText.
 */
using System;
using Android.Webkit;
using Java.Interop;
using ZenreNex;
using ZenreNex.Droid;

namespace ZenreNex.Droid
{
    public class SytanixProsJavascriptBridge : Java.Lang.Object
    {
        public SytanixProsJavascriptBridge(AllPdfPages page)
        {
            this.allPdfPage = page;
        }

        /// <summary>
        /// Used by the runtime when it wraps an existing Java object. It leaves allPdfPage unset.
        /// </summary>
        public SytanixProsJavascriptBridge(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        AllPdfPages allPdfPage;

        /// <summary>
        /// Export and JavascriptInterface together make this method callable from page script under
        /// the name getText.
        /// </summary>
        [Export("getText")]
        [Android.Webkit.JavascriptInterface]
        public void getText(string text)
        {
            if (allPdfPage.anouncementPage != null)
            {
                allPdfPage.anouncementPage.shareText(text, text);
            }
            if (allPdfPage.docsPdfViewer != null)
            {
                allPdfPage.docsPdfViewer.shareText(text, text);
            }
            if (allPdfPage.qrimagepage != null)
            {
                allPdfPage.qrimagepage.shareText(text, text);
            }
        }
    }

}
