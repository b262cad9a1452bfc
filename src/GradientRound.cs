using Xamarin.Forms;
namespace ZenreNex
{
	/// <summary>
	/// StackLayout drawn with a radial gradient from CenterColor to FillColor (GradientRoundViewRenderer).
	/// </summary>
	public class GradientRound : StackLayout
	{
		public Color FillColor { get; set; }
		public Color CenterColor { get; set; }
	}
}
