/*
 * InitializeComponent builds this page from its XAML markup on construction.
 */
using Xamarin.Forms;
namespace ZenreNex
{
    public partial class ZenreNexPage : ContentPage
    {
        public ZenreNexPage()
        {
            InitializeComponent();
        }
    }
}
