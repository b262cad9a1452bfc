/*
 * Plays a video URL received in an intent inside a WebView. OnCreate reads the "videourl" extra,
 * rewrites a watch address into an embed address with player parameters, and builds the WebView
 * into the flMain frame through InitUI. VideoWebChomeclient moves the page's full-screen view into
 * a separate container and back, and keeps the isZoomOpened flag that back handling reads. Losing
 * the foreground finishes the activity and blanks the page. OnDestroy removes and destroys the
 * WebView.
 */
using System;
using Android.App;
using Android.Webkit;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Util;
using ZenreNex;
using ZenreNex.Droid;

namespace ZenreNex.Droid
{
    /// <summary>
    /// Rotation and screen-size changes do not recreate the activity, so the WebView and playback
    /// carry on across rotation.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class VideoActivity : Activity
    {
        /// <summary>
        /// Created only in InitUI, and only when flMain is found in the layout.
        /// </summary>
        WebView _webview;
        FrameLayout _mainFrame;
        Android.Views.View mCustomView;
        FrameLayout customViewContainer;
        /// <summary>
        /// Also holds the full-screen state, through its isZoomOpened field.
        /// </summary>
        VideoWebChomeclient lennoxwebchromeclient;
        string videoUrl;

        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            // A missing or empty extra finishes the activity at once. The return skips all view
            // setup.
            videoUrl = Intent.GetStringExtra("videourl");
            if (string.IsNullOrEmpty(videoUrl))
            {
                Finish();
                return;
            }
            // For example, ".../watch?v=abc" becomes ".../embed/abc", and the player query string
            // is then appended.
            videoUrl = videoUrl.Replace("watch?v=", "embed/");
            videoUrl += "?modestbranding=0&autohide=2&rel=0&showinfo=0&controls=1";
            // Installed here on every create, without the debuggable check used by the splash
            // activity.
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = new DroidExceptionHandler(this);
            // Must come before SetContentView, because the framework rejects feature requests
            // after content is added.
            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.VideoLayout);

            // The toolbar text view serves as a close button.
            TextView backButton = FindViewById<TextView>(Resource.Id.txtLoginHereToolbar);
            backButton.Click += (sender, e) => { Finish(); };

            StrictMode.ThreadPolicy policy = new StrictMode.ThreadPolicy.Builder().PermitAll().Build();
            // The WebView is built on every create, a restore from a saved state too, since
            // speedUpWebView below reads _webview.
            InitUI();
            EnableDebug();
            speedUpWebView();
        }

        /// <summary>
        /// The activity finishes as soon as it leaves the foreground, so it never resumes. Blanking
        /// the page stops playback.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            Finish();
            pauseVideo();

        }
        protected override void OnStop()
        {
            base.OnStop();
           

        }

        /// <summary>
        /// The page is blanked while _webview is still usable, then the WebView is removed and
        /// destroyed before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            clearTheWebView();
            if (_webview != null)
            {
                // _mainFrame is non-null whenever _webview is, because InitUI creates the WebView
                // only after finding the frame.
                _mainFrame.RemoveView(_webview);
                _webview.Destroy();
            }
            base.OnDestroy();
        }
        void pauseVideo()
        {

            clearTheWebView();

        }

        /// <summary>
        /// Below API 18 it clears the view; from 18 on it loads a blank page instead. A null
        /// WebView is skipped, and Java exceptions are ignored.
        /// </summary>
        void clearTheWebView()
        {
            try
            {
                if (_webview != null)
                {
                    if ((int)Build.VERSION.SdkInt < 18)
                    {
                        _webview.ClearView();
                    }
                    else
                    {
                        _webview.LoadUrl("about:blank");
                    }
                }
            }
            catch (Java.Lang.Exception e) { }

        }

        protected override void OnResume()
        {
            base.OnResume();
           

        }

        void EnableDebug()
        {
            try
            {
                // Web content debugging follows the build's debuggable flag, so release builds
                // leave it off. Below API 19 the method is missing and its error is caught below.
                var debuggable = (ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) != 0;
                if ((int)Build.VERSION.SdkInt >= 19)
                {
                    WebView.SetWebContentsDebuggingEnabled(debuggable);
                }
                else
                {
                    WebView.SetWebContentsDebuggingEnabled(debuggable);
                }

            }
            catch (Exception e) { }
        }

        /// <summary>
        /// NoCache makes each load fetch from the network instead of the cache. These settings take
        /// effect after InitUI has already started loading the URL.
        /// </summary>
        void speedUpWebView()
        {
            _webview.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            _webview.Settings.CacheMode = CacheModes.NoCache;
        }
        
        /// <summary>
        /// The chrome client, the view client and the settings are all set before LoadUrl, so the
        /// first load already uses them. If flMain is missing from the layout, no WebView is
        /// created or added. The mCustomView passed to the client is always null at this point.
        /// </summary>
        void InitUI()
        {
            _mainFrame = (FrameLayout)FindViewById(Resource.Id.flMain);
            if (_mainFrame != null)
            {
                _webview = new WebView(this);
                customViewContainer = (FrameLayout)FindViewById(Resource.Id.videoCustomFrameContainer);
                lennoxwebchromeclient = new VideoWebChomeclient(customViewContainer, _mainFrame, mCustomView, _webview); 
                // A scale of 0 leaves the WebView's default scaling, which works together with the
                // overview mode and wide viewport set in EnableViewPort.
                _webview.SetInitialScale(0);
                _webview.Settings.JavaScriptEnabled = true;
                _webview.Settings.SetSupportMultipleWindows(false);
                _webview.Settings.AllowFileAccess = true;
                _webview.Settings.SetPluginState(WebSettings.PluginState.On);
                _webview.Settings.BuiltInZoomControls = false;
                _webview.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                _webview.SetWebChromeClient(lennoxwebchromeclient);
                _webview.SetWebViewClient(new VideoWebviewClient(this));
                EnabledStroage();
                EnableViewPort();
                _webview.LoadUrl(videoUrl);

            }
            // The view is added to the frame after loading has started. With no flMain, both
            // blocks are skipped.
            if (_mainFrame != null)
            {
                _mainFrame.AddView(_webview);
            }
        }

        /// <summary>
        /// The page is laid out at its own viewport width and zoomed out to fit the screen.
        /// </summary>
        void EnableViewPort()
        {
            _webview.Settings.LoadWithOverviewMode = true;
            _webview.Settings.UseWideViewPort = true;
        }

        /// <summary>
        /// Turns on DOM storage for page scripts that need it. Any exception is ignored.
        /// </summary>
        void EnabledStroage()
        {
            try
            {
                _webview.Settings.DomStorageEnabled = true;
                _webview.Settings.AllowFileAccess = true;
            }
            catch (Exception e)
            {
                // ignore
            }
        }

        void DisableToSavePassword()
        {
            _webview.Settings.SavePassword = false;
            _webview.Settings.SaveFormData = false;
        }





        /// <summary>
        /// Every press ends in base.OnBackPressed, which finishes the activity. The earlier steps
        /// only close full screen first and step back in the WebView history when it has any.
        /// </summary>
        public override void OnBackPressed()
        {
            if (inCustomView())
            {
                hideCustomView();
            }
            if ((mCustomView == null) && _webview.CanGoBack())
            {
                _webview.GoBack();
            }
            base.OnBackPressed();
        }

        public bool inCustomView()
        {
            // The client tracks the full-screen view; this activity's mCustomView stays null.
            return lennoxwebchromeclient != null && lennoxwebchromeclient.isZoomOpened;
        }

        /// <summary>
        /// The client restores the page frame and reports to the WebView that the full-screen view
        /// is gone.
        /// </summary>
        public void hideCustomView()
        {
            lennoxwebchromeclient.OnHideCustomView();
           
        }



    }

    /// <summary>
    /// Swaps between the page frame and a full-screen container when the page enters or leaves full
    /// screen. It keeps the shown view and its callback so the view can later be removed and the
    /// WebView told it is hidden.
    /// </summary>
    public class VideoWebChomeclient : WebChromeClient
    {
        Android.Views.View mCustomView;
        Android.Views.View _mainFrame;
        FrameLayout customViewContainer;
        WebView _webview;
        ICustomViewCallback customViewCallback;
        /// <summary>
        /// True from OnShowCustomView until OnHideCustomView. The activity reads it to decide
        /// whether back should first close full screen.
        /// </summary>
        public bool isZoomOpened;


        public VideoWebChomeclient(FrameLayout customViewContainer, Android.Views.View _mainFrame, Android.Views.View customView, WebView webview)
        {
            this.customViewContainer = customViewContainer;
            mCustomView = customView;
            _webview = webview;
            this._mainFrame = _mainFrame;
        }

        /// <summary>
        /// Writes page console messages to the Android log under the tag "OnConsoleMessage".
        /// </summary>
        public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
        {
            try
            {
                Log.Info("OnConsoleMessage", consoleMessage.Message());

            }
            catch (Exception e)
            {
                // ignore
            }
            return base.OnConsoleMessage(consoleMessage);
        }


        /// <summary>
        /// If a view is already shown, the new request is refused at once through its callback, and
        /// the flag is still set true. Otherwise it hides the page frame, shows the container
        /// holding the new view, and keeps the callback for hiding later. Exceptions are ignored.
        /// </summary>
        public override void OnShowCustomView(Android.Views.View view, ICustomViewCallback callback)
        {
                try
                {
                if (mCustomView != null)
                {
                    callback.OnCustomViewHidden();
                    isZoomOpened = true;
                    return;
                }
                isZoomOpened = true;
                mCustomView = view;
                _mainFrame.Visibility = ViewStates.Gone;
                customViewContainer.Visibility = ViewStates.Visible;
                customViewContainer.AddView(view);
                customViewCallback = callback;
            }
            catch (Exception e)
            {
                // ignore
            }
        }
        public override void OnHideCustomView()
        {
            try
            {
                // The flag is cleared first, so the activity sees full screen as closed even when
                // no view is being shown.
                isZoomOpened = false;
                base.OnHideCustomView();
                if (mCustomView == null)
                {
                    return;
                }
                // Restores in order: frame visible, container hidden, view removed and reset. Only
                // after that is the WebView told through the stored callback.
                _mainFrame.Visibility = ViewStates.Visible;
                customViewContainer.Visibility = ViewStates.Gone;
                mCustomView.Visibility = ViewStates.Gone;
                customViewContainer.RemoveView(mCustomView);
                mCustomView = null;
                customViewCallback.OnCustomViewHidden();
            }
            catch (Exception e)
            {

            }
        }
    }
}
