/*
 * Entry that limits text length to MaxLength by trimming the text on each TextChanged event, and a
 * MaxLength of 0 or less leaves the length unlimited.
 */
using System;using Xamarin.Forms;

namespace ZenreNex
{
  public class ExtendedEntry : Entry
  {
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create((ExtendedEntry p) => p.MaxLength, 0);
    public ExtendedEntry()
    {
      this.TextChanged += new EventHandler<TextChangedEventArgs>(this.EditText);
    }
    public void EditText(object sender, TextChangedEventArgs args)
    {
      Entry entry = sender as Entry;
      string val = entry.Text;
      if (String.IsNullOrEmpty(val)) return;
      if (MaxLength > 0 && val.Length > MaxLength)
      {
        // Drops the last character rather than the one just typed. Writing Text back raises
        // TextChanged again, so pasting 8 characters with MaxLength 5 trims the text to 7, then 6,
        // then 5.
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
