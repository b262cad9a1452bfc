using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Animation;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Views.Animations;
using Java.IO;
using Xamarin.Forms.Platform.Android;
using Android.Net;
using Xamarin.Forms;
using ZenreNex.Droid;

namespace ZenreNex.Droid
{
    public class CustomCheckBoxRenderer : VisualElementRenderer<CustomCheckBox>
    {
        #region Fields
        GradientDrawable _normal;
        GradientDrawable _pressed;

       
        #endregion

        #region Methods

        /// <summary>
        /// The background is set before the base call. Density converts 3.5 dp to pixels, e.g. 3.5
        /// × 2.0 = 7 px on a density-2 screen. A null NewElement sets no background; any error is
        /// written to the console and ignored.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<CustomCheckBox> e)
        {
            try
            {
                CustomCheckBox newElement = e.NewElement;

                if (newElement != null)
                {
                    GradientDrawable gd = new GradientDrawable();
                    gd.SetColor(newElement.BackgroundColor.ToAndroid());
                    var density = this.Resources.DisplayMetrics;
                    var radius = 3.5f * density.Density;
                    gd.SetCornerRadius(radius);
                    this.SetBackgroundDrawable(gd);
                }


                base.OnElementChanged(e);
            }
            catch (Exception eu)
            {
                System.Console.WriteLine(eu.Message);
            }
  
        }



        #endregion

        #region Implementation

        #endregion
    }
}
