/*
 * Gives every Forms ListView on Android the listview_selector drawable as its background, before
 * the base renderer builds the native list.
 */
using Android.Widget;
using  ZenreNex;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;
using  ZenreNex.Droid;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(ListView), typeof(CustomListviewRenderer))]
namespace ZenreNex.Droid
{
    /// <summary>
    /// Custom listview renderer.
    /// </summary>
    public class CustomListviewRenderer : Xamarin.Forms.Platform.Android.ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {

                // This is set on the renderer view rather than on Control, and it runs even when
                // the element is being detached.
                SetBackgroundResource (Resource.Drawable.listview_selector);
            
            base.OnElementChanged(e);
        }
    }
}
