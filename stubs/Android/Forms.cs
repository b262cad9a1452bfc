// Stands in for the Android host's Xamarin.Forms.Platform.Android: Forms.Init, FormsApplicationActivity, renderers.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using UiQueue = Android.OS.UiQueue;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>The calling thread becomes the UI thread (see Android.OS.UiQueue).</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            UiQueue.SetMainThread();
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            // Every device counts as a phone here, while Xamarin.Forms on Android picks phone or
            // tablet from the screen size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            // Only ExportRendererAttribute is scanned, so cells, image source handlers and fonts
            // exported through their own attributes are not registered, unlike Xamarin.Forms on
            // Android, which registers them too.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// The screen sizes and the scaling factor of 3 are fixed here whatever the display,
            /// while Xamarin.Forms on Android reads them from the real display metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// The dictionary is empty here, so the system styles that Xamarin.Forms on Android
            /// supplies under the Device.Styles keys are absent.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class UiTicker : Ticker
        {
            bool enabled;
            protected override void EnableTimer()
            {
                enabled = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (enabled) SendSignals(); return enabled; });
            }
            protected override void DisableTimer() => enabled = false;
        }

        /// <summary>The app's files folder, for the image cache.</summary>
        class AppStore : IIsolatedStorageFile
        {
            static string FullPath(string path) => Path.Combine(global::Android.App.Application.Context.Folder, "files", path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(FullPath(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(FullPath(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(FullPath(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(FullPath(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(FullPath(path), mode, access, share));
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !UiQueue.IsMainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// This is always Light, while Xamarin.Forms on Android reads the system's night mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => UiQueue.Post(action);
            public Ticker CreateTicker() => new UiTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
            /// <summary>
            /// Every name gives Color.Default here, while Xamarin.Forms on Android looks the name
            /// up among the Android color resources.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Caption => 12, NamedSize.Title => 24, NamedSize.Header => 96, NamedSize.Body => 16, NamedSize.Subtitle => 16, _ => 14 };
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();
            /// <summary>
            /// This only passes the text to Application.Opened, while Xamarin.Forms on Android
            /// starts an activity with a view intent for the URI.
            /// </summary>
            public void OpenUriAction(Uri uri) => global::Android.App.Application.Opened(uri.ToString());
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick() { if (callback()) UiQueue.PostDelayed(Tick, interval); }
                UiQueue.PostDelayed(Tick, interval);
            }
            public void QuitApplication() => throw new NotSupportedException();
            /// <summary>
            /// This is always a zero size, while Xamarin.Forms on Android measures the native view
            /// against the constraints.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public class FormsApplicationActivity : global::Android.App.Activity
    {
        Application application;
        bool paused;

        /// <summary>Keeps the app and starts it; the activity's OnPause/OnResume then send Sleep/Resume.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            application.SendStart();
        }

        protected override void OnPause() { base.OnPause(); paused = true; application?.SendSleep(); }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused) { paused = false; application?.SendResume(); }
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class Platform
    {
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        /// <summary>The renderer CreateRendererWithContext made for the element, or null.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

        /// <summary>Creates the renderer registered for the element's type (a plain one when none is), sets its element and keeps it on the element.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element) ?? new DefaultRenderer();
            if (context != null) renderer.View.Context = context;
            renderer.SetElement(element);
            element.SetValue(RendererProperty, renderer);
            element.IsPlatformEnabled = true; // as Android's Platform does when it sets a renderer: a page then shows its alerts
            return renderer;
        }

        class DefaultRenderer : VisualElementRenderer<VisualElement> { }
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(Context context) : base(context) { }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : base(Forms.Context) { }
        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        AView IVisualElementRenderer.View => this;
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null) oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public TNativeView Control { get; private set; }
        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        /// <summary>Creates the native control when the first element arrives, as the Android renderers do.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (Control == null && e.NewElement != null && CreateNativeControl() is TNativeView control) SetNativeControl(control);
            base.OnElementChanged(e);
        }
    }

    public class FormsEditText : global::Android.Widget.EditText { public FormsEditText(Context context) : base(context) { } }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        protected override global::Android.Widget.SearchView CreateNativeControl() => new global::Android.Widget.SearchView(Context);
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        protected override global::Android.Widget.ProgressBar CreateNativeControl() => new global::Android.Widget.ProgressBar(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        protected override global::Android.Webkit.WebView CreateNativeControl()
        {
            var webView = new global::Android.Webkit.WebView(Context);
            webView.SetWebViewClient(new FormsWebViewClient(this));
            return webView;
        }
    }

    /// <summary>As the platform's: a page the native view starts or finishes loading is the element's Navigating or Navigated.</summary>
    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        readonly WebViewRenderer renderer;
        public FormsWebViewClient(WebViewRenderer renderer) { this.renderer = renderer; }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon) =>
            (renderer.Element as IWebViewController)?.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url));

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url) =>
            (renderer.Element as IWebViewController)?.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
    }

    public class BoxRenderer : VisualElementRenderer<BoxView> { }
    public class PageRenderer : VisualElementRenderer<Page> { }

    public class CellRenderer : IRegisterable
    {
        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class ViewCellRenderer : CellRenderer { }
}
