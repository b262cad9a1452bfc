/*
 * Renders every Forms Label on Android with the bundled font and allows multiline text. When the
 * element is an ExtendedLabel, the line count is capped.
 */
using Android.Graphics;
using Android.Text;
using Android.Widget;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;



[assembly: ExportRenderer(typeof(Label), typeof(CustomLabelRenderer))]
namespace ZenreNex.Droid
{
	public class CustomLabelRenderer : LabelRenderer
	{
		public CustomLabelRenderer()
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			var label = Element as ExtendedLabel;

			string ttfName = "fonts/font.ttf";
			var context = Forms.Context as MainActivity;

			Typeface tf = Typeface.CreateFromAsset(context.Assets, ttfName);

			Control.SetSingleLine(false);

			// A plain Label yields -1, which leaves the line count unlimited. An ExtendedLabel's
			// NoOflines is applied as given, unless it is also -1.
			var lines = label != null ? label.NoOflines : -1;
			if (lines != -1)
				Control.SetMaxLines(lines);
			Control.Typeface = tf;
		}

	}
}
