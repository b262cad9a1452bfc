/*
 * Replaces the renderer for every Forms Button on Android. Each native button gets the bundled
 * font asset, and its text is shown without any text transformation.
 */
using Android.Graphics;
using Android.Util;
using Android.Widget;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(CustomButtonRenderer))]
namespace ZenreNex.Droid
{
	public class CustomButtonRenderer : ButtonRenderer
	{
		public CustomButtonRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

			var label = Element as ExtendedButton;
			string ttfName = "fonts/font.ttf";
			var context = Forms.Context as MainActivity;

		
			// The typeface is loaded again from assets each time an element is attached.
			Typeface tf = Typeface.CreateFromAsset(context.Assets, ttfName);
			Control.TransformationMethod = null;
			Control.Typeface = tf;
		}

	}

}
