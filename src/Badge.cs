/*
 * Draws a circle by giving a square RoundedBox a corner radius of half its side (size 20 gives
 * radius 10), then lays a centred white label over the same square; Text and BoxColor pass
 * straight to the label and the box.
 */
using Xamarin.Forms;
using ZenreNex.CustomUserControl;
namespace ZenreNex
{
	/// <summary>
	/// A round box of the given size with a count written on it.
	/// </summary>
	public class Badge : AbsoluteLayout
	{
		RoundedBox box;
		Label label;

		public Badge(double size, double fontSize)
		{
			HeightRequest = size;
			WidthRequest = size;
			box = new RoundedBox { CornerRadius = size / 2, WidthRequest = size, HeightRequest = size };
			label = new Label { FontSize = fontSize, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
			Children.Add(box, new Rectangle(0, 0, size, size));
			Children.Add(label, new Rectangle(0, 0, size, size));
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public Color BoxColor
		{
			get { return box.Color; }
			set { box.Color = value; }
		}
	}
}
