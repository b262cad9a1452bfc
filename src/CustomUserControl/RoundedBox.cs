using Xamarin.Forms;
namespace ZenreNex.CustomUserControl
{
	/// <summary>
	/// BoxView with a corner radius in Forms units, drawn by RoundedBoxRenderer.
	/// </summary>
	public class RoundedBox : BoxView
	{
		public new static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create((RoundedBox p) => p.CornerRadius, default(double));

		public new double CornerRadius
		{
			get { return (double)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}
	}
}
