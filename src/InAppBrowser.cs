/*
 * Builds a page that shows a URL in a CustomWebViewDroid beneath a CustomTitleStackLayout drawn on
 * top. YouTube watch links are rewritten to embed URLs, addresses ending in pdf set IsPdf, and a
 * loading dialog is shown on each Navigating event and hidden on Navigated.
 */
using System;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using ZenreNex.Data;

namespace ZenreNex
{
    public class InAppBrowser : ContentPage
    {
        AbsoluteLayout topAbsolute;
        public InAppBrowser(string URL, string title = "")
        {

            CustomTitleStackLayout topStack = new CustomTitleStackLayout(this, "", false,false,true);
            CustomWebViewDroid customWebView = new CustomWebViewDroid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Uri = GetYouTubeID(URL),
                BackgroundColor = Color.Transparent,
                IsPdf = false,
            };
            
            // This checks the original URL, not the rewritten one; a URL shorter than three
            // characters makes Substring throw.
            if (CheckPdf(URL))
            {
                customWebView.IsPdf = true;
            }
           
            customWebView.Navigating += WebViewLoading;
            customWebView.Navigated += WebViewLoaded;

            // The top padding is the navigation bar height plus the status bar height, so the web
            // view starts below the title stack drawn over it.
            StackLayout stack = new StackLayout()
            {
                BackgroundColor = Color.Transparent,
                Spacing = 10,
                Padding = new Thickness(0, ((DeviceInfo.navigationBarHeight)) + DeviceInfo.statusBarHeight, 0, 0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    customWebView
                }

            };
            topAbsolute = new AbsoluteLayout()
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                WidthRequest = DeviceInfo.deviceWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            topAbsolute.Children.Add(topStack);
            topAbsolute.Children.Add(stack);
            // topStack is added first, so RaiseChild moves it above stack in drawing order;
            // otherwise the full-size stack would cover it.
            topAbsolute.RaiseChild(topStack);
            AbsoluteLayout.SetLayoutBounds(topStack, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            // With AbsoluteLayoutFlags.All, the bounds (0,0,1,1) are proportional, so stack fills
            // the whole layout; topStack keeps an absolute origin and its own size.
            AbsoluteLayout.SetLayoutBounds(stack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stack, AbsoluteLayoutFlags.All);
            this.Content = topAbsolute;
        }

        void WebViewLoaded(Object sender, WebNavigatedEventArgs e)
        {
            hideProgress();
        }
        void WebViewLoading(Object sender, WebNavigatingEventArgs e)
        {
            showProgress();

        }
        void showProgress()
        {
            UserDialogs.Instance.ShowLoading("Loading...", MaskType.Black);
        }
        void hideProgress()
        {
            UserDialogs.Instance.HideLoading();
        }

        bool CheckPdf(string uRL)
        {
            int length = uRL.Length;

            // Compares the last three characters case-insensitively: "…/file.PDF" gives "pdf" and
            // returns true, while "…/file.pdfx" returns false.
            if (uRL.Substring(length - 3, 3).ToLower()=="pdf")
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        private string GetYouTubeID(string youTubeUrl)
        {
            var regexExtractId = @"^[^v]+v=(.{11}).*";
            var match = Regex.Match(youTubeUrl, regexExtractId, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var directVideoUrl = "http://www.youtube.com/embed/" + match.Groups[1].Value;
                return directVideoUrl;
            }
            else
            {
                return youTubeUrl;
            }
        }

        /// <summary>
        /// Scales a size from a 375×667 reference layout to the device: with deviceHeight 1334,
        /// SizeHeight(100) gives 100/667×1334 = 200.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            controlHeight = (controlHeight / 667) * DeviceInfo.deviceHeight;
            return controlHeight;
        }

        public double SizeWidth(double controlWidth)
        {
            controlWidth = (controlWidth / 375) * DeviceInfo.deviceWidth;
            return controlWidth;
        }
    }
}
