/*
 * Turns the CustomPdfViewerDroid web view into a viewer for PDFs, images and web pages. On attach
 * it finds its host page by trying ancestor casts in turn and subscribes to that page's open
 * events. It stores the page in an AllPdfPages holder for the JavaScript bridge and loads the
 * element's Uri by type. It also registers with MainActivity as the share handler.
 */
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using ZenreNex;
using ZenreNex.Droid;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static System.IO.Path;
[assembly: ExportRenderer(typeof(CustomPdfViewerDroid), typeof(CustomPdfViewerRenderer))]
namespace ZenreNex.Droid
{
    /// <summary>
    /// Custom pdf viewer.
    /// </summary>
    public class CustomPdfViewerRenderer : WebViewRenderer, MainActivity.IShareTxt
    {
        /// <summary>
        /// Lower-case extensions, without the dot, that IsImageExtension accepts as images.
        /// </summary>
        private readonly List<string> _validExtensions = new List<string> { "png", "jpg", "bmp", "gif" };
        /// <summary>
        /// These hold the host page found on attach. The order of the casts in OnElementChanged
        /// decides which of them gets set.
        /// </summary>
        private DocsPdfViewer docspdfViewer;
        private AnnouncementDetailsPage announcementDetailPage;
        private QRImageOrPdfPage qrImagePdfPage;



        /// <summary>
        /// Hanldes events associated with CustomPdf viewer.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var customWebView = Element as CustomPdfViewerDroid;
                var context = Context as MainActivity;
                // Lets MainActivity route share requests to shareText.
                context.ishare = this;
                AllPdfPages allpdfPages = new AllPdfPages();
                try
                {
                    // A failed cast or a null parent throws, and control falls through to the next
                    // host type.
                    docspdfViewer = (DocsPdfViewer)customWebView.Parent.Parent.Parent;
                    docspdfViewer.OpenPdf += (url) =>
                    {
                        LoadPdf(url, customWebView.IsLocalFile);
                    };
                    allpdfPages.docsPdfViewer = docspdfViewer;
                }
                catch (Exception)
                {
                   
                   
                    try
                    {
                        // Announcement pages sit two levels up. They either push PDFs through
                        // OpenPdf, or show the Uri directly with a chrome client tied to the page.
                        announcementDetailPage = (AnnouncementDetailsPage)customWebView.Parent.Parent;
                        allpdfPages.anouncementPage = announcementDetailPage;
                        if (announcementDetailPage.isAnnouncementPdf)
                        {
                            announcementDetailPage.OpenPdf += (url) =>
                            {
                                LoadPdf(url);

                            };
                        }
                        else
                        {
                            Control.LoadUrl(customWebView.Uri);
                            Control.SetWebChromeClient(new SytanixWebchromeClient(this.Control, announcementDetailPage));
                        }
                    }
                    catch (Exception)
                    {
                        // This is the last fallback, a page that opens both PDFs and images. If
                        // this cast also fails, the exception leaves OnElementChanged, and the
                        // bridge and settings below are not set.
                        qrImagePdfPage = (QRImageOrPdfPage)customWebView.Parent.Parent.Parent;
                        allpdfPages.qrimagepage = qrImagePdfPage;

                        qrImagePdfPage.OpenPdf += (url) =>
                        {
                            LoadPdf(url);

                        };
                        qrImagePdfPage.openImage += (url) =>
                        {
                            LoadImage(url);
                        };
                    }


                }
               
                // A '.pdf' substring in any case wins over the extension check, so 'a.pdf?x=1.png'
                // opens as a PDF. An image extension is wrapped in HTML, and anything else loads
                // as an address.
                if (!string.IsNullOrEmpty(customWebView.Uri))
                {
                    if (customWebView.Uri.ToLower().Contains(".pdf"))
                    {

                        LoadPdf(customWebView.Uri);
                    }
                    else if (IsImageExtension(customWebView.Uri))
                    {
                        LoadImage(customWebView.Uri);

                    }
                    else
                    {
                        LoadHtml(customWebView.Uri);
                    }


                }

               
                Control.AddJavascriptInterface(new SytanixProsJavascriptBridge(allpdfPages), "SytanixProsJavascriptBridge");
                // Scripts on file pages may read other files but not content from other origins.
                // LoadPdf sets the same two values again.
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                Control.Settings.AllowFileAccessFromFileURLs = true;
            }


        }

        /// <summary>
        /// Lower-cases the extension after the last dot and strips the dot before the lookup. For
        /// example, 'photo.JPG' gives '.jpg', then 'jpg', which matches. A missing extension, a
        /// null name or any exception yields false.
        /// </summary>
        public bool IsImageExtension(string fileName)
        {
            var validExtension = false;
            try
            {
                var ext = GetExtension(fileName).ToLower();
                if (!string.IsNullOrEmpty(ext))
                {
                    validExtension = _validExtensions.Contains(ext.Substring(1, ext.Length - 1));

                }

            }
            catch (System.Exception)
            {
            }

            return validExtension;

        }


        private void LoadImage (string url)
        {
          
            if (string.IsNullOrEmpty(url))
            {

                return;
            }

            var content = "file://" + url;

            var view = @"<!DOCTYPE html>
<html lang=""en-us"">
<head>
    <meta name=""viewport"" content=""width=device-width, initial-scale=1,user-scalable=yes""""> 
    <title></title>
    <style>
        body {
            margin: 0 20px 0 0;
            font-family: HelveticaNeue-Light, HelveticaNeue-UltraLight, Helvetica, Consolas, 'Courier New';
        }
    </style>
</head>
<body>
    <img src=""" + content + @""" style=""width:100%"" />
</body>
</html>";
            Control.LoadDataWithBaseURL("", view, "text/html", "utf-8", "");
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.SetSupportZoom(true);
        }

        private void LoadPdf(string url, bool isLocalFile = false)
        {
            // File access is enabled before the empty check, so it is set even when nothing loads.
            Control.Settings.AllowFileAccess = true;
            if (string.IsNullOrEmpty(url))
            {

                return;
            }

            Control.Settings.AllowUniversalAccessFromFileURLs = false;
            Control.Settings.AllowFileAccessFromFileURLs = true;
            Control.LoadUrl(string.Format("file:///android_asset/web/viewer.html?file={0}", string.Format("file:///{0}",url)));
           
        }

        /// <summary>
        /// Loads the value as an address, not as markup, and ignores null or empty values.
        /// </summary>
        private void LoadHtml(string url)
        {
            if (string.IsNullOrEmpty(url))
            {

                return;
            }


            Control.LoadUrl(url);
        }



        /// <summary>
        /// Runs script that reads the page's text selection, trying three selection APIs in turn,
        /// and passes it to the bridge's getText. API 19 and later use EvaluateJavascript, and
        /// older versions load it as a javascript: URL.
        /// </summary>
        private void getSelectedData()
        {
            string Str = "(function getSelectedText() {var txt;if (window.getSelection) {txt = window.getSelection().toString();} else if (window.document.getSelection) {txt = window.document.getSelection().toString();} else if (window.document.selection) {txt = window.document.selection.createRange().text;}SytanixProsJavascriptBridge.getText(txt);})()";
            if ((int)Build.VERSION.SdkInt >= 19)
            {
                Control.EvaluateJavascript("javascript:" + Str, null);
            }
            else
            {
                Control.LoadUrl("javascript:" + Str);
            }

        }
        /// <summary>
        /// The argument is not used. The selection is read from the page and reported back through
        /// the bridge.
        /// </summary>
        public void shareText(string text)
        {
            getSelectedData();
        }
    }


    /// <summary>
    /// Holder given to the JavaScript bridge. OnElementChanged fills the field for whichever host
    /// page it found.
    /// </summary>
    public class AllPdfPages
    {
        public QRImageOrPdfPage qrimagepage;
        public AnnouncementDetailsPage anouncementPage;
        public DocsPdfViewer docsPdfViewer;
 
    }
}
