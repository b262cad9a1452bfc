/*
 * Drives a two-tab tools page. The first tab cycles a length unit label through a fixed list and
 * edits two whole numbers, and the second tab shows its own panel. The two numbers live in both
 * arrow labels and keyboard entries. Switching input mode copies values from the hidden editor
 * into the shown one, and the selector icon's file name records which mode is active. The
 * constructor opens the first tab, which also resets to arrow mode.
 */
using System;
using System.Reflection;
using Xamarin.Forms;

namespace ZenreNex
{
	public partial class ToolsPage : ContentPage
	{
		/// <summary>
		/// Array order is the cycling order for the unit arrows, and both directions wrap around at
		/// the ends.
		/// </summary>
		public string[] units = { "Millimeters", "Centimeters", "Meter", "Kilometer", "Feet", "Inch", "Yard", "Mile" };

		public ToolsPage()
		{
			InitializeComponent();

			// With the bar hidden, leaving the page relies on OnBackButtonClicked calling GoBack.
			NavigationPage.SetHasNavigationBar(this, false);

			enableFirstTabe();
		}

		void enableFirstTabe()
		{
			title.Text = "Length units calculator";

			// Every switch to this tab forces arrow mode, copying any typed entry values into the
			// arrow labels.
			enableArrowentry();

			firsttab.BackgroundColor = ColorCodes.VRF_NavigationBarText;
			secondtab.BackgroundColor = ColorCodes.VRF_Brown;

			firsttabimage.Source = "ruler_selected.png";
			secondtablabel.TextColor = ColorCodes.VRF_NavigationBarText;
			fourtenroot.IsVisible = false;
			lucroot.IsVisible = true;

			setupFourTen();
		}

		void enableSecondTab()
		{
			title.Text = "R410A P-T chart";

			firsttab.BackgroundColor = ColorCodes.VRF_Brown;
			secondtab.BackgroundColor = ColorCodes.VRF_NavigationBarText;

			firsttabimage.Source = "ruler_unselected.png";
			secondtablabel.TextColor = ColorCodes.VRF_RedColor;
			fourtenroot.IsVisible = true;
			lucroot.IsVisible = false;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Reports a page view on each appearance; GASCall does nothing when no analytics
			// service is registered.
			GASCall.Track_App_Page("Tools");
		}

        void setupFourTen()
        {

            keyboard_or_arrow_selector.Source = "keyboard.png";
        }

		public void OnBackButtonClicked(object sender, EventArgs args)
		{
			GoBack();
		}

        public void Onkeyboard_or_arrow_selectorClicked(object sender, EventArgs args)
        {

            FileImageSource image = keyboard_or_arrow_selector.Source as FileImageSource;
            String fileName = image.File;

            // The icon shows the mode to switch to, so arrow_control.png means keyboard mode is
            // currently on.
            if (fileName.Equals("arrow_control.png"))
            {
                enableArrowentry();
            }
            else
            {
                enableKeyboardentryy();
            }
        }

		void entryChanged(object sender, TextChangedEventArgs e)
		{
			
		}
		void first_decimal_entryChanged(object sender, TextChangedEventArgs e)
		{

		}
		void second_decimal_entryChanged(object sender, TextChangedEventArgs e)
		{

		}

        string getValueFromEntryOrLabel(Label view)
        {
            // Blank text reads as "0", so copying between editors never carries an empty value.
            if (string.IsNullOrEmpty(view.Text))
            {
                return "0";
            }
            else
            {
                return view.Text;
            }
        }

        string getValueFromEntry(Entry view)
        {
            if (string.IsNullOrEmpty(view.Text))
            {
                return "0";
            }
            else
            {
                return view.Text;
            }
        }

        void enableKeyboardentryy()
		{
			keyboard_or_arrow_selector.Source = "arrow_control.png";

            // Arrow labels are copied into the entries before the text editor is shown, so both
            // modes hold the same numbers.
            first_decimal_entry.Text = getValueFromEntryOrLabel(first_decimal_arrow_label);
            second_decimal_entry.Text = getValueFromEntryOrLabel(second_decimal_arrow_label);

			arrow_editor.IsVisible = false;
			text_editor.IsVisible = true;
		}

		void enableArrowentry()
		{
			keyboard_or_arrow_selector.Source = "keyboard.png";

            first_decimal_arrow_label.Text = getValueFromEntry(first_decimal_entry);
            second_decimal_arrow_label.Text = getValueFromEntry(second_decimal_entry);

			arrow_editor.IsVisible = true;
			text_editor.IsVisible = false;
		}

		void OnCMMUpClicked(object sender, EventArgs e)
		{
			nextUnit();
		}

		void OnCMMDownClicked(object sender, EventArgs e)
		{
			previousUnit();
		}

		void Onfirst_decimal_up_arrowClicked(object sender, EventArgs e)
		{
            nextFirstDecimal(first_decimal_arrow_label);
		}

        void Onfirst_decimal_down_arrowClicked(object sender, EventArgs e)
		{
            previousFirstDecimal(first_decimal_arrow_label);
		}

		void Onsecond_decimal_up_arrowClicked(object sender, EventArgs e)
		{
            // The second value reuses the first value's helpers; the label passed in chooses which
            // number changes.
            nextFirstDecimal(second_decimal_arrow_label);
		}

        void Onsecond_decimal_down_arrowClicked(object sender, EventArgs e)
		{
            previousFirstDecimal(second_decimal_arrow_label);
		}

        void nextFirstDecimal(Label view)
		{
			try
			{
				// An empty label becomes "0" without counting up; otherwise "4" becomes "5". Text
				// that is not an integer, such as "2.5" typed in keyboard mode, makes Parse throw,
				// and the catch logs it and leaves the label unchanged.
				if (string.IsNullOrEmpty(view.Text))
				{
                    view.Text = "0";
					return;
				}

				int num = Int32.Parse(view.Text);

                view.Text = (num + 1).ToString();
			}
			catch (Exception e)
			{
				Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
			}
		}

        void previousFirstDecimal(Label view)
		{
			try
			{
                if (string.IsNullOrEmpty(view.Text))
				{
                    view.Text = "0";
					return;
				}

                int num = Int32.Parse(view.Text);

                // Counting down stops at zero: "3" becomes "2", while "0" stays "0".
                if (num == 0)
				{
					return;
				}

                view.Text = (num - 1).ToString();
			}
			catch (Exception e)
			{
				Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
			}
		}

		void nextUnit()
		{
			if (string.IsNullOrEmpty(CMMLabel.Text))
			{
				CMMLabel.Text = units[0];
				return;
			}

			// A label not found in units gives -1, so the step below lands on units[0].
			int index = Array.IndexOf(units, CMMLabel.Text);

			// Wraps from "Mile" back to "Millimeters".
			if (index == units.Length - 1)
			{
				CMMLabel.Text = units[0];
				return;
			}

			CMMLabel.Text = units[index + 1];
		}

		void previousUnit()
		{
			if (string.IsNullOrEmpty(CMMLabel.Text))
			{
				CMMLabel.Text = units[0];
				return;
			}

			int index = Array.IndexOf(units, CMMLabel.Text);

			// Wraps from "Millimeters" to "Mile".
			if (index == 0)
			{
				CMMLabel.Text = units[units.Length - 1];
				return;
			}

			CMMLabel.Text = units[index - 1];
		}

		void OnfirsttabClicked(object sender, EventArgs e)
		{
			enableFirstTabe();
		}

		void OnsecondtabClicked(object sender, EventArgs e)
		{
			enableSecondTab();
		}

		public void GoBack()
		{
			try
			{
				Navigation.PopAsync(true);
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}
	}
}
