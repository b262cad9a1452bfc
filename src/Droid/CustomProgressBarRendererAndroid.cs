/*
 * Tints the progress drawable of each CustomProgressBar white on Android. Exceptions from the base
 * renderer or the tint are written to the console instead of propagating.
 */
using System;
using Android.Graphics;
using Android.Widget;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ZenreNex.CustomProgressBar), typeof(ZenreNex.Droid.CustomProgressBarRendererAndroid))]
namespace ZenreNex.Droid
{
    public class CustomProgressBarRendererAndroid : ProgressBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
		{
			try
			{
				base.OnElementChanged(e);
				if (Control != null)
				{
					// SrcIn keeps the drawable's shape and replaces its colour with white.
					this.Control.ProgressDrawable.SetColorFilter(Android.Graphics.Color.White, PorterDuff.Mode.SrcIn);
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
			}
		}
    }
}
