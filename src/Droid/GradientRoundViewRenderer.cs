/*
 * Android renderer for GradientRound that paints a rounded rectangle filled with a radial gradient
 * behind the element's children. OnElementChanged copies the element's CenterColor and FillColor
 * into private properties once, when an element attaches, and DispatchDraw reads those copies on
 * every draw. Nothing here reads the colors again after later property changes.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Xamarin.Forms;
using ZenreNex.Droid;

[assembly: ExportRenderer(typeof(ZenreNex.GradientRound), typeof(ZenreNex.Droid.GradientRoundViewRenderer))]
namespace ZenreNex.Droid
{
    public class GradientRoundViewRenderer : VisualElementRenderer<GradientRound>
    {


        private Android.Graphics.Drawables.GradientDrawable _normal;
        private Android.Graphics.Drawables.GradientDrawable _pressed;
        private Xamarin.Forms.Color FillColor { get; set; }
        private Xamarin.Forms.Color CenterColor { get; set; }
        Android.Graphics.Path path = new Android.Graphics.Path();
        protected override void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            // The gradient is centred on the canvas and runs from CenterColor to FillColor over a
            // radius equal to the canvas width, repeating beyond that radius.
            var gradient = new Android.Graphics.RadialGradient(canvas.Width / 2, canvas.Height / 2,
                (float)canvas.Width, CenterColor.ToAndroid(), FillColor.ToAndroid(), Android.Graphics.Shader.TileMode.Repeat);
            var paint = new Android.Graphics.Paint { Dither = true, AntiAlias = true };
            var metrics = Resources.DisplayMetrics;

            paint.SetShader(gradient);

            var rect = new Android.Graphics.RectF(0,0, canvas.Width, canvas.Height);
            // The corner radius scales with width and screen density: a 300 px wide canvas at
            // density 2 gets 2 * 300 / 100 = 6 px corners.
            canvas.DrawRoundRect(rect, metrics.Density * canvas.Width / 100, metrics.Density * canvas.Width / 100, paint);
            // The base drawing runs after the background is painted, so child views render on top
            // of the gradient.
            base.DispatchDraw(canvas);
        }
        protected override void OnElementChanged(ElementChangedEventArgs<GradientRound> e)
        {
            try
            {
                var element = e.NewElement;
                if (element != null)
                {
                    CenterColor = element.CenterColor;
                    FillColor = element.FillColor;
                }
                base.OnElementChanged(e);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
