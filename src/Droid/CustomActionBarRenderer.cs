using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ZenreNex;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ZenreNex.CustomActionBar), typeof(CustomActionBarRenderer))]
namespace ZenreNex.Droid
{
    public class CustomActionBarRenderer : PageRenderer
    {
       
        /// <summary>
        /// Any exception from the base layout pass is swallowed, so a failed layout stops here
        /// instead of propagating to the caller.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                base.OnLayout(changed, l, t, r, b);
            }
            catch (Exception e)
            {
                //Crashes has been reported in XF base.OnLayout(changed, l, t, r, b); without any proper explaination. This fix is only a precaution.
            }
        }

    }
}
