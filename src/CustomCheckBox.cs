/*
 * Frame subclass carrying plain, non-bindable radius, border width and border color values, with
 * no behavior.
 */
using Xamarin.Forms;
namespace ZenreNex
{
	public class CustomCheckBox : Frame 
	{
		public double Radius {
			get;
			set;
		}
		public double BorderWidth {
			get;
			set;
		}
		public Color BorderColor {
			get;
			set;
		}
		public CustomCheckBox()
		{
		}
	}
}
