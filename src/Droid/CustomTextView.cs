/*
 * Android TextView subclass. Only its three-argument constructor loads fonts/font.ttf from the app
 * assets and applies it; the other constructors keep the default typeface.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Widget;
using ZenreNex;
using ZenreNex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ZenreNex.Droid
{
    public class CustomTextView : TextView
    {
        /// <summary>
        /// Used by the runtime when it wraps an existing Java instance.
        /// </summary>
        protected CustomTextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }
        public CustomTextView(Context context) : base(context)
        {

        }
        public CustomTextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {

        }
        public CustomTextView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            var font = "fonts/font.ttf";
            // The font file is read from the assets again on every construction through this
            // constructor.
            Typeface tf = Typeface.CreateFromAsset(this.Context.Assets, font);
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
