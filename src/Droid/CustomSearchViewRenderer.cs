/*
 * Restyles every Forms SearchBar on Android by finding the native SearchView's internal child
 * views through platform resource ids. The magnifier icon shrinks to nothing, and the text box
 * gets black 15sp text. The clear button gets a project image, and the search plate loses its
 * background. Any failure, such as a child view that is not found, is logged to the console and
 * leaves the remaining steps undone.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using  ZenreNex;
using  ZenreNex.Droid;
using Xamarin.Forms;
[assembly: ExportRenderer(typeof(SearchBar), typeof(CustomSearchViewRenderer))]
namespace ZenreNex.Droid
{
    public class CustomSearchViewRenderer : Xamarin.Forms.Platform.Android.SearchBarRenderer
    {
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<SearchBar> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (Control != null)
                {
                    var context= Forms.Context as MainActivity;
                    // The rounded background sits on the SearchView itself. The inner plate is
                    // made transparent further down so that this background shows through.
                    Control.SetBackgroundResource (Resource.Drawable.rounded_white);
                    // Remove Search icon
                    var openMagId = Control.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                    ImageView img = (ImageView)Control.FindViewById(openMagId);
                    // A 0 by 0 layout hides the icon while it stays in the view tree.
                    img.LayoutParameters = new LinearLayout.LayoutParams(0, 0);

                    // Update search text font size and color
                    var id = Control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                    AutoCompleteTextView editBox = (AutoCompleteTextView)Control.FindViewById(id);
                    editBox.SetTextColor(Android.Graphics.Color.Black);
                    // Padding is in pixels: 5 on the left and right, none above or below.
                    editBox.SetPadding(5, 0, 5, 0);
                    editBox.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);

                    // Update search text clear button
                    var closeBtnId = Control.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                    ImageView closeBtn = (ImageView)Control.FindViewById(closeBtnId);
                    closeBtn.SetImageResource(Resource.Drawable.ExternalCancel);

                    //Remove the bottom line from the custom rendererExample
                    var searchplateId = Control.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                    var searchplateView = Control.FindViewById(searchplateId);
                    searchplateView.SetBackgroundColor(Android.Graphics.Color.Transparent);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
