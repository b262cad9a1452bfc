/*
 * Restricts an Entry to whole-number text: on every text change it removes the last character when
 * the text is longer than MaxLength or does not parse as an int. A MaxLength of 0, the default,
 * turns off the length check.
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
	//Entry to accept maxLength property from Xaml.	
	public class MiniSplitTrimChargeEntry : Entry
	{
		//Bindable property for making MaxLength responsive in xaml
		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create<TrimChargeEntry, int>(p => p.MaxLength, 0);
		public MiniSplitTrimChargeEntry()
		{
			TextChanged += EditText;
		}

		public void EditText(object sender, TextChangedEventArgs args)
		{
			Entry entry = sender as Entry;
			String val = entry.Text;

			if (String.IsNullOrEmpty(val))
				return;
			
			// Only one character is removed per change. For example, with MaxLength 3, "1234"
			// becomes "123" and "12a" becomes "12". A leading sign such as "-5" still parses as an
			// int, so it is kept.
			if ((MaxLength > 0 && val.Length > MaxLength) || !int.TryParse(val, out int _))
			{
				val = val.Remove(val.Length - 1);
			}

			entry.Text = val;
		}

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}
	}
}
