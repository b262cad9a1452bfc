/*
 * Android renderer registered for CustomDocsViewCell. Its one override passes property changes
 * straight to ViewCellRenderer, so the cell behaves like a standard view cell.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using ZenreNex;
using ZenreNex.Droid;

[assembly: ExportRenderer(typeof(CustomDocsViewCell), typeof(CustomDocsViewCellRenderer))]
namespace ZenreNex.Droid
{
    public class CustomDocsViewCellRenderer : ViewCellRenderer
    {

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);

        }
    }
}
