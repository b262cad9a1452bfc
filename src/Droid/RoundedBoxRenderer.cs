/*
 * Android renderer for RoundedBox that replaces the default box drawing with an anti-aliased
 * rounded rectangle in the element's background color. It turns drawing on when an element
 * attaches and redraws whenever CornerRadius changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZenreNex.CustomUserControl;
using ZenreNex.Droid;
using Android.Graphics;

[assembly: ExportRenderer(typeof(RoundedBox), typeof(RoundedBoxRenderer))]
namespace ZenreNex.Droid
{
    /// <summary>    /// BoxCornerRadiusRenderer.    /// </summary>    
    public class RoundedBoxRenderer : BoxRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Without this the view skips Draw, so the rounded shape would never be painted.
            SetWillNotDraw(false);
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == RoundedBox.CornerRadiusProperty.PropertyName)
            {
                Invalidate();
            }
        }

        /// <summary>        /// Does the drawing.        /// </summary>        
        /// <param name="canvas">Canvas.</param>        
        public override void Draw(Canvas canvas)
        {
            var roundedBox = Element as RoundedBox;
            var rect = new Android.Graphics.Rect();
            var paint = new Paint { Color = roundedBox.BackgroundColor.ToAndroid(), AntiAlias = true };
            GetDrawingRect(rect);
            // Converts CornerRadius from Forms units to pixels using the ratio of pixel width to
            // element width: 600 px over a Width of 300 gives 2, so a radius of 10 draws as 20 px.
            var rx = (float)(rect.Width() / roundedBox.Width * roundedBox.CornerRadius);
            canvas.DrawRoundRect(new Android.Graphics.RectF(rect), rx, rx, paint);
        }
    }
}
