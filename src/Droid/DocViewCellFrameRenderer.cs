/*
 * Draws each DocViewCellFrame on Android with a rounded background in the frame's BackgroundColor.
 * Errors during setup are written to the console.
 */
using System;
using Android.Graphics.Drawables;
using Android.Util;
using ZenreNex;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DocViewCellFrame), typeof(DocViewCellFrameRenderer))]
namespace ZenreNex.Droid
{
    /// <summary>
    /// Doc view cell frame renderer.
    /// </summary>
    public class DocViewCellFrameRenderer : VisualElementRenderer<DocViewCellFrame>
    {
        GradientDrawable _normal;
        GradientDrawable _pressed;
        protected override void OnElementChanged(ElementChangedEventArgs<DocViewCellFrame> e)
        {
            try
            {
                var frame = e.NewElement;
                if (frame != null)
                {
                    //For Corner radiuss
                    var newdrawable = new GradientDrawable();
                    newdrawable.SetColor(frame.BackgroundColor.ToAndroid());
                    var metrics = Resources.DisplayMetrics;
                    // Converts 5 dp to pixels. For example, a density of 2 gives a 10 px radius.
                    newdrawable.SetCornerRadius (5 * metrics.Density);
                    SetBackgroundDrawable (newdrawable);
                }

                // The background is replaced before the base renderer runs, and only when a new
                // element is attached.
                base.OnElementChanged(e);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
