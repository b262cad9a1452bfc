/*
 * Renders every Forms Entry on Android with a transparent native background and the bundled font
 * asset. Both are reapplied each time the renderer is attached to an element.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Widget;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEditTextRenderer))]
namespace ZenreNex.Droid
{
	public class CustomEditTextRenderer : EntryRenderer
	{
		public CustomEditTextRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			var entry = Element;
			string ttfName = "fonts/font.ttf";
			var context = Forms.Context as MainActivity;

			// A plain colour replaces the native edit-text background drawable.
			Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
			Typeface tf = Typeface.CreateFromAsset(context.Assets, ttfName);
			Control.Typeface = tf;

		}

	}
}
