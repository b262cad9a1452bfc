/*
 * Adds four bindable properties to Label so they can be set from XAML, styles or bindings and read
 * by a renderer. Each property is a plain GetValue/SetValue wrapper with no checks. Unset values
 * read as -1 for NoOflines and as an empty string for the font names.
 */
using Xamarin.Forms;
namespace ZenreNex
{
	/// <summary>
	/// Label with a line limit (-1: no limit) and the font names ExtendedButton's properties read.
	/// </summary>
	public class ExtendedLabel : Label
	{
		/// <summary>
		/// The generic Create overload takes the property name from the lambda, so renaming
		/// NoOflines also renames the bindable property.
		/// </summary>
		public static readonly BindableProperty NoOflinesProperty = BindableProperty.Create((ExtendedLabel p) => p.NoOflines, -1);
		public static readonly BindableProperty FontNameProperty = BindableProperty.Create((ExtendedLabel p) => p.FontName, string.Empty);
		public static readonly BindableProperty FontNameAndroidProperty = BindableProperty.Create((ExtendedLabel p) => p.FontNameAndroid, string.Empty);
		public static readonly BindableProperty FontNameIOSProperty = BindableProperty.Create((ExtendedLabel p) => p.FontNameIOS, string.Empty);

		public int NoOflines
		{
			get { return (int)GetValue(NoOflinesProperty); }
			set { SetValue(NoOflinesProperty, value); }
		}

		public string FontName
		{
			get { return (string)GetValue(FontNameProperty); }
			set { SetValue(FontNameProperty, value); }
		}

		public string FontNameAndroid
		{
			get { return (string)GetValue(FontNameAndroidProperty); }
			set { SetValue(FontNameAndroidProperty, value); }
		}

		public string FontNameIOS
		{
			get { return (string)GetValue(FontNameIOSProperty); }
			set { SetValue(FontNameIOSProperty, value); }
		}
	}
}
