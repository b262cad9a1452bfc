/*
 * An Entry that drops the last character whenever its text becomes invalid: longer than MaxLength
 * (when MaxLength is above zero), not a number, or, in decimal mode, more than two digits after
 * the point. Writing the result back to Text raises TextChanged again whenever the value changed,
 * so invalid input is cut one character at a time until it passes or is empty.
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
    public class TrimChargeEntry : Entry
    {
        public TrimChargeEntry()
        {
            this.TextChanged += EditText;
        }

        public void EditText(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;

            string text = entry.Text;

            // Empty text is left alone, which also ends the trimming chain.
            if (string.IsNullOrEmpty(text)) return;
            if (IsDecimal)
            {         
                double ans;

                if ((MaxLength > 0 && text.Length > MaxLength) || !double.TryParse(text, out ans))
                    text = text.Remove(text.Length - 1);
                else if (double.TryParse(text, out double number))
                {
                    // For example, 12.345 splits into 12 and 345; three fraction digits are more
                    // than two, so it becomes 12.34.
                    var array = text.Split('.');
                    if (array.Length == 2 && array[1].Length > 2)
                        text = text.Remove(text.Length - 1);
                }
            }
            else
            {
                int ans2;
                if ((MaxLength > 0 && text.Length > MaxLength) || !int.TryParse(text, out ans2))
                    text = text.Remove(text.Length - 1);
            }
            entry.Text = text;
        }

        /// <summary>
        /// The default of 0 means no length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create<TrimChargeEntry, int>(p => p.MaxLength, 0);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly BindableProperty IsDecimalProperty = BindableProperty.Create<TrimChargeEntry, bool>(p => p.IsDecimal, false);

        public bool IsDecimal
        {
            get { return (bool)GetValue(IsDecimalProperty); }
            set { SetValue(IsDecimalProperty, value); }
        }
    }
}
