// Stands in for the Android host (Mono.Android): Android.Views, .Widget, .Webkit, .Graphics, .Text. Views are plain property bags.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum WindowFeatures { NoTitle = 1 }
    [Flags] public enum WindowManagerFlags { Fullscreen = 1024, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }
    [Flags] public enum SoftInput { StateHidden = 2, AdjustResize = 16 }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context Context { get; internal set; }
        public Resources Resources => Resources.Shared;
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>
        /// This is always null, while an attached Android view gives the token of its window.
        /// </summary>
        public IBinder WindowToken => null;
        public event EventHandler Click;
        /// <summary>
        /// These background, padding and drawing calls do nothing here, while Android applies them
        /// to the view.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetBackgroundDrawable(Drawable d) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void SetWillNotDraw(bool willNotDraw) { }
        public void Invalidate() { }
        public void GetDrawingRect(Rect outRect) { }
        public virtual void Draw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }
        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }
        public View FindViewById(int id) => Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public void AddView(View child) => children.Add(child);
        public void RemoveView(View view) => children.Remove(view);
        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        public class LayoutParams : Java.Lang.Object { public LayoutParams(int width, int height) { } }
    }

    public class Window
    {
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Color color) { }
        public bool RequestFeature(WindowFeatures featureId) => true;
    }

    public interface IMenuItemOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }
    public interface IMenuItem { IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener); }
    public interface IMenu { IMenuItem GetItem(int index); void RemoveItem(int id); int Size(); }
    public abstract class ActionMode : Java.Lang.Object { public abstract IMenu Menu { get; } }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => true;
    }
}

namespace Android.Views.Animations { public static class AnimationUtils { } }

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Typeface Typeface { get; set; }
        public object TransformationMethod { get; set; }
        /// <summary>
        /// This keeps tf and drops style, while Android picks the variant of tf for that style.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetSingleLine(bool singleLine) { }
        public void SetMaxLines(int maxLines) { }
        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { }
    }

    public class EditText : TextView { public EditText(Context context) : base(context) { } }
    public class AutoCompleteTextView : EditText { public AutoCompleteTextView(Context context) : base(context) { } }
    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class ImageView : View { public ImageView(Context context) : base(context) { } public void SetImageResource(int resId) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class ListView : ViewGroup { public ListView(Context context) : base(context) { } }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public new class LayoutParams : ViewGroup.LayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public Drawable ProgressDrawable { get; set; } = new Drawable();
    }

    /// <summary>Holds the parts Android's search view has, under their android:id names.</summary>
    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
            View Part(View v, string name) { v.Id = Resources.GetIdentifier("android:id/" + name, null, null); return v; }
            AddView(Part(new ImageView(context), "search_mag_icon"));
            AddView(Part(new AutoCompleteTextView(context), "search_src_text"));
            AddView(Part(new ImageView(context), "search_close_btn"));
            AddView(Part(new LinearLayout(context), "search_plate"));
        }
    }
}

namespace Android.Webkit
{
    public enum CacheModes { Default = -1, NoCache = 2 }
    public interface IValueCallback { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    /// <summary>Keeps what it was last told to show: Url, and Data for LoadDataWithBaseURL. A LoadUrl starts the page on the
    /// UI queue and finishes it half a second later, telling its WebViewClient, as a page takes a moment to load.</summary>
    public class WebView : ViewGroup
    {
        WebViewClient client;
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Data { get; private set; }
        public void LoadUrl(string url)
        {
            Url = url; Data = null;
            var loading = client;
            if (loading == null) return;
            UiQueue.Post(() => loading.OnPageStarted(this, url, null));
            UiQueue.PostDelayed(() => loading.OnPageFinished(this, url), TimeSpan.FromSeconds(0.5));
        }
        /// <summary>
        /// Unlike LoadUrl here, and unlike Android, this tells the WebViewClient nothing about the
        /// page starting or finishing.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Url = baseUrl; Data = data; }
        /// <summary>
        /// The script never runs and the callback is never called, unlike Android.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) { }
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { }
        public void SetWebChromeClient(WebChromeClient client) { }
        public void SetWebViewClient(WebViewClient client) { this.client = client; }
        public void SetInitialScale(int scaleInPercent) { }
        public void ClearView() { }
        public void Destroy() { }
        /// <summary>
        /// No history is kept: CanGoBack is always false and GoBack does nothing, unlike Android.
        /// </summary>
        public bool CanGoBack() => false;
        public void GoBack() { }
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
    }

    public class WebSettings
    {
        public sealed class RenderPriority { public static readonly RenderPriority High = new RenderPriority(); }
        public sealed class PluginState { public static readonly PluginState On = new PluginState(); }
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool SavePassword { get; set; }
        public bool SaveFormData { get; set; }
        public CacheModes CacheMode { get; set; }
        public void SetSupportZoom(bool support) { }
        public void SetSupportMultipleWindows(bool support) { }
        public void SetRenderPriority(RenderPriority priority) { }
        public void SetPluginState(PluginState state) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public interface ICustomViewCallback { void OnCustomViewHidden(); }
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }
        public virtual void OnHideCustomView() { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }
    }

    /// <summary>
    /// This is always empty, while Android gives the text of the console message.
    /// </summary>
    public class ConsoleMessage : Java.Lang.Object { public string Message() => ""; }
    public class SslErrorHandler : Java.Lang.Object { public void Cancel() { } }
}

namespace Android.Graphics
{
    public enum TypefaceStyle { Normal = 0 }

    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b, byte a) { argb = a << 24 | r << 16 | g << 8 | b; }
        public static Color Transparent => new Color(0);
        public static Color White => new Color(-1);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        /// <summary>
        /// Only hex strings, with or without a leading #, are read, and a seven-character string
        /// gets full alpha; Android also accepts color names such as red, which fail in
        /// Convert.ToUInt32 here.
        /// </summary>
        public static Color ParseColor(string colorString) => new Color(unchecked((int)(Convert.ToUInt32(colorString.TrimStart('#'), 16) | (colorString.Length == 7 ? 0xFF000000 : 0))));
        public static implicit operator int(Color c) => c.argb;
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode { public static readonly Mode SrcIn = new Mode(); }
    }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode { public static readonly TileMode Repeat = new TileMode(); }
    }

    public class RadialGradient : Shader
    {
        public RadialGradient(float centerX, float centerY, float radius, int centerColor, int edgeColor, TileMode tileMode) { }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public bool Dither { get; set; }
        public Color Color { get; set; }
        public Shader SetShader(Shader shader) => shader;
    }

    public class Canvas : Java.Lang.Object
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { }
        public RectF(Rect r) { }
    }

    public class Path : Java.Lang.Object { }
    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int argb) { }
        public void SetCornerRadius(float radius) { }
    }
}

namespace Android.Text
{
    public static class Html
    {
        /// <summary>The text of the markup: line breaks kept, tags dropped, entities decoded.</summary>
        public static Java.Lang.ICharSequence FromHtml(string source) => new Java.Lang.String(System.Net.WebUtility.HtmlDecode(
            System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<br\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<[^>]*>", "")));
    }
}
