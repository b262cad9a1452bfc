/*
 * Renderer for TrimChargeEntry. After the base creates the native EditText, it gives the control a
 * transparent background and the typeface loaded from fonts/font.ttf in the app assets.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using ZenreNex;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(TrimChargeEntry), typeof(CustomTrimChargeEntryRenderer))]
namespace ZenreNex.Droid
{
    public class CustomTrimChargeEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            TrimChargeEntry customEntry = (TrimChargeEntry)Element;

            var font = "fonts/font.ttf";
            // Forms.Context is the activity hosting Xamarin.Forms. It is used here only for its
            // asset manager.
            MainActivity context = Forms.Context as MainActivity;
            Typeface tf = Typeface.CreateFromAsset(context.Assets, font);
            Control.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            Control.Typeface = tf;
        }
    }
}
