/*
 * A Frame subclass adding radius, border width and border colour as plain, non-bindable
 * properties.
 */
using Xamarin.Forms;

namespace ZenreNex
{
    public class DocViewCellFrame:Frame
    {
        public double Radius { get; set; }
        public double BorderWidth { get; set; }
        public Color BorderColor { get; set; }
    }
}
