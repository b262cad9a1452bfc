/*
 * Calculates the extra refrigerant charge for a mini-split, based on how far the liquid line runs
 * past 25 feet. The per-foot rate depends on the zone type and on either the line diameter
 * (single-zone) or the model (multi-zone). The radio handlers set the three flags through
 * toggelZone and the toggle_*_childs methods, and then resetTotal clears any shown result.
 * calculateTrim reads liquidlineentry, writes the result and shows the share button. entryChanged
 * clears the result again on any edit, so a visible result always matches the current length.
 * Sharing builds HTML and plain-text versions of the result and lets the user choose email or
 * text.
 */
using System;
using System.Reflection;
using ZenreNex.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenreNex
{
	public partial class TrimChargePageMiniSplit : ContentPage
	{
		/// <summary>
		/// isOneByFour is read only in single-zone mode and isMPB only in multi-zone mode.
		/// Switching zones does not clear the other mode's flag.
		/// </summary>
		bool isSingleZone = false, isOneByFour = false, isMPB = false;
		/// <summary>
		/// This is the line length, in feet, that needs no extra charge. Both calculateTrim and
		/// entryChanged compare the entry against it.
		/// </summary>
		int UNITS_PER_CHARGED = 25;

		public TrimChargePageMiniSplit()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			title.Text = "Refrigerent Charge Calculation";
			// The page opens in single-zone mode with the 1/4 inch diameter selected, because
			// toggelZone(true) resets the sub-option.
			toggelZone(true);
			resetTotal();

			// On screens narrower than 375, fonts are scaled by SizeWidth. For example, at width
			// 320 a font of 20 becomes (20+2)/375*320 ≈ 18.77.
			if (DeviceInfo.deviceWidth < 375)
			{
				title.FontSize = SizeWidth(title.FontSize+2);
				MSTCCMpbmlaLabel.FontSize = SizeWidth(MSTCCMpbmlaLabel.FontSize + 1);
				MSTCCOtherModelsLabel.FontSize = SizeWidth(MSTCCOtherModelsLabel.FontSize + 1);
			}
			title.TextColor = ColorCodes.VRF_NavigationBarText;
		}

		public void OnBackButtonClicked(object sender, EventArgs args)
		{
			GoBack();
		}

		public void OnSingleZoneClicked(object sender, EventArgs args)
		{
			toggelZone(true);
			resetTotal();
		}

		public void MBModelSelected(object sender, EventArgs args)
		{
			toggle_multi_zone_childs(true);
			resetTotal();
		}

		public void OtherModelsSelected(object sender, EventArgs args)
		{
			toggle_multi_zone_childs(false);
			resetTotal();
		}

		public void OnMultiZoneClicked(object sender, EventArgs args)
		{
			toggelZone(false);
			resetTotal();
		}

		public void OneByFourSelected(object sender, EventArgs args)
		{
			toggle_single_zone_childs(true);
			resetTotal();
		}

		public void ThreeByEightSelected(object sender, EventArgs args)
		{
			toggle_single_zone_childs(false);
			resetTotal();
		}

		private void shareTrimCharge()
		{
			try
			{
				string zone = isSingleZone ? "Single-Zone" : "Multi-Zone";
				string diameter = isOneByFour ? "1/4" : "3/8";
				string model = isMPB ? "MPB048\nor\nMLA036" : "Other models \n ";
				string str = "I used the ZenreNex & Mini-Splits app’s Refrigerent Charge Calculator and here are the results:<br>"
							+ "<br>Zone: " + zone;

				if (isSingleZone)
				{
					str += "<br><br>Liquid line diameter (inches): " + diameter;
					str += "<br><br>Liquid line length (feet): " + liquidlineentry.Text;
				}
				else
				{
					str += "<br><br>Model: " + model;
					str += "<br><br>Total Liquid line length (feet): " + liquidlineentry.Text;
				}
				str += "<br><br>Additional charges (pounds): " + result.Text;

				// The plain-text copy is taken here, before the anchor markup below is appended,
				// so the text message gets bare links instead of HTML.
				string plainTextMsg = str.Replace("<br>", "\n").Replace("<b>", "").Replace("</b>", "");
				plainTextMsg += "\n\nDownload the free ZenreNex & Mini-Splits iOS app:\n "
							+ "https://itunes.apple.com/us/app/vrf-app/id000000000?mt=8";
				plainTextMsg += "\n\nDownload the free ZenreNex & Mini-Splits Android app:\n "
							+ "https://play.google.com/store/apps/details?id=com.example.vrf";

				str += "<br><br><p>Download the free ZenreNex & Mini-Splits iOS app: <br> "
					+ "<a href=\"https://itunes.apple.com/us/app/vrf-app/id000000000?mt=8\">https://itunes.apple.com/us/app/vrf-app/id000000000?mt=8</a>"
					+ "<br><br><br><br>Download the free ZenreNex & Mini-Splits Android app:"
					+ "<br> <a href=\"https://play.google.com/store/apps/details?id=com.example.vrf\">https://play.google.com/store/apps/details?id=com.example.vrf</a></p>";

				share(str, plainTextMsg);
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		private async void share(string emailMsg, string textmsg)
		{
			try
			{
				// The chosen button title, possibly "Cancel", is passed straight to
				// Helper.Instance.Share without being checked.
				string deviceSelection = await DisplayActionSheet(VRFConstants.ShareTrimChargeDocument + " via?", "Cancel", null, "Email", "Text");

				Helper.Instance.Share(deviceSelection, "Refrigerent Charge Calculation Result", emailMsg, textmsg);
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		public void CalculateClicked(object sender, EventArgs args)
		{
			calculateTrim();
		}

		private void calculateTrim()
		{
			double total = 0;

			try
			{
				// An empty entry or a length of 25 or less leaves the result unchanged. Text that
				// is not an integer makes int.Parse throw, and the exception is caught and logged
				// below.
				if (String.IsNullOrEmpty(liquidlineentry.Text)) return;

				if ((int.Parse(liquidlineentry.Text) <= UNITS_PER_CHARGED)) return;

				// Example: 40 feet, single-zone, 1/4 inch gives 15 × 0.161 = 2.415, which is shown
				// as "2.415".
				double trimLineLength = int.Parse(liquidlineentry.Text) - UNITS_PER_CHARGED;

				if (isSingleZone)
				{
					if (isOneByFour)
					{
						total = RoundValue(trimLineLength * 0.161);
					}
					else
					{
						total = RoundValue(trimLineLength * 0.32);
					}
				}
				else
				{
					// In multi-zone mode the rates are the reverse of single-zone: the MPB/MLA
					// option uses 0.32 and other models use 0.161.
					if (isMPB)
					{
						total = RoundValue(trimLineLength * 0.32);
					}
					else
					{
						total = RoundValue(trimLineLength * 0.161);
					}
				}

				result.Text = total.ToString("0.000");

				// The comparison uses the formatted string, so any total that rounds to 0.000
				// keeps the share button hidden.
				if (total.ToString("0.000").Equals("0.000"))
				{
					ShareButton.IsEnabled = false;
					ShareButton.IsVisible = false;					
				}
				else
				{
					ShareButton.IsEnabled = true;
					ShareButton.IsVisible = true;
				}
				calculate_instruction.IsVisible = false;
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		private void resetAll()
		{
			// Unlike resetTotal, this also clears the typed length.
			liquidlineentry.Text = string.Empty;
			result.Text = "0.000";
			ShareButton.IsEnabled = false;
			ShareButton.IsVisible = false;
			calculate_instruction.IsVisible = false;
		}

		private void resetTotal()
		{
			result.Text = "0.000";
			ShareButton.IsEnabled = false;
			ShareButton.IsVisible = false;
			calculate_instruction.IsVisible = false;
		}

		public void ShareClicked(object sender, EventArgs args)
		{
			shareTrimCharge();
		}

		public void GoBack()
		{
			try
			{
				Navigation.PopAsync(true);
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		private double RoundValue(double value)
		{
			return Math.Round(value, 3);
		}

		/// <summary>
		/// Sets the zone flag, then resets that zone's sub-option to its first choice (1/4 inch or
		/// MPB). It then swaps the zone radio images, the visible child panel and the labels.
		/// </summary>
		private void toggelZone(bool isSingleZonevar)
		{
			try
			{
				isSingleZone = isSingleZonevar;
				if (isSingleZone)
				{
					toggle_single_zone_childs(true);
				}
				else
				{
					toggle_multi_zone_childs(true);
				}

				single_source_image.Source = isSingleZone ? "radio_selected" : "radio_unselected";
				multi_source_image.Source = isSingleZone ? "radio_unselected" : "radio_selected";

				single_zone_child.IsVisible = isSingleZone;
				multi_zone_child.IsVisible = !isSingleZone;

				if (isSingleZone)
				{
					select_model_label.Text = VRFConstants.SingleZoneOption;
					if(DeviceInfo.deviceWidth < 375)
					{
						// This height is applied only for single-zone mode on narrow screens and
						// is not restored when the user switches to multi-zone.
						Select_Model_Stack.HeightRequest = 50;
					}
					total_length_text.Text = VRFConstants.SingleZoneTotal;
					onebyfourimage.Source = "radio_selected";
					threebyeightimage.Source = "radio_unselected";
				}
				else
				{
					select_model_label.Text = VRFConstants.MultiZoneOption;
					total_length_text.Text = VRFConstants.MultiZoneTotal;
					mbpmodelimage.Source = "radio_selected";
					othermodelimage.Source = "radio_unselected";
				}

			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		/// <summary>
		/// The calculate instruction is shown only when the entry parses to more than 25. The value
		/// 0, values up to 25, and empty text all hide it.
		/// </summary>
		public void entryChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (liquidlineentry == null) return;

				if (!String.IsNullOrEmpty(liquidlineentry.Text))
				{
					double value;
					if(Double.TryParse(liquidlineentry.Text, out value))
					{
						if (value == 0)
						{
							calculate_instruction.IsVisible = false;
						}
						else if (value <= UNITS_PER_CHARGED)
						{
							calculate_instruction.IsVisible = false;
						}
						else
						{
							calculate_instruction.IsVisible = true;
						}
					}
				}
				else
				{
					calculate_instruction.IsVisible = false;
				}

				// Reset result set
				if (!(double.Parse(result.Text).ToString("0.000").Equals("0.000")))
					result.Text = "0.000";

				// Disable the share button
				if (ShareButton.IsEnabled)
				{
					ShareButton.IsEnabled = false;
					ShareButton.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		private void toggle_multi_zone_childs(bool isMBPModel)
		{
			try
			{
				isMPB = isMBPModel;
				mbpmodelimage.Source = isMBPModel ? "radio_selected" : "radio_unselected";
				othermodelimage.Source = isMBPModel ? "radio_unselected" : "radio_selected";
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		private void toggle_single_zone_childs(bool isonebyfour)
		{
			try
			{
				isOneByFour = isonebyfour;
				onebyfourimage.Source = isonebyfour ? "radio_selected" : "radio_unselected";
				threebyeightimage.Source = isonebyfour ? "radio_unselected" : "radio_selected";
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, MethodInfo.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
		}

		public double SizeWidth(double controlWidth)
		{
			// Scales a size designed for a 375-wide screen to the actual device width.
			controlWidth = ((controlWidth) / 375) * (DeviceInfo.deviceWidth);
			return controlWidth;
		}
	}
}
