/*
 * Builds a contact screen of centered bold labels; some of them open the phone dialer, the mail
 * client or the browser when tapped, after logging an analytics event. The constructor first calls
 * InitializePage to set the background and create the title bar. It then builds the labels and
 * groups them into stacks, and App.isVRFApplication decides how those stacks are arranged and
 * which of them are shown. OnAppearing records the page view, and OnDisappearing releases the
 * content when the title bar reports a back navigation. Exceptions raised during construction or
 * inside tap handlers are passed to GASCall.Track_App_Exception instead of propagating.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using ZenreNex.Data;
using Xamarin.Forms;

namespace ZenreNex
{
	public class ContactUsPage : ContentPage
	{
		/// <summary>
		/// Created in InitializePage and placed at the top of Content. OnDisappearing reads its
		/// IsNavigateBack flag and clears it afterwards.
		/// </summary>
		CustomTitleStackLayout titleStack;
		/// <summary>
		/// Filled from DeviceInfo.deviceWidth once, when the page initializes.
		/// </summary>
		private double deviceWidth;
		public ContactUsPage()
		{
			try
			{
				// Must run before the layouts below are built, because they add titleStack as a
				// child. Any exception inside it is logged there and not rethrown.
				InitializePage();

				ExtendedLabel helpLabel = new ExtendedLabel { Text = VRFConstants.ContactHelpLine, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlackTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				ExtendedLabel numberLabel = new ExtendedLabel { Text = VRFConstants.ContactHelpNumber, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				// Each tappable label gets its own recognizer, and its handler reads the label's
				// own Text. Changing the constant therefore changes both what is shown and what is
				// dialed.
				var numberLabel_Tap = new TapGestureRecognizer();
				numberLabel_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Call to " + VRFConstants.AppName + " Helpline");
						// The number shown is wrapped into a tel: URI. If the text is not a valid
						// URI, the Uri constructor throws, and the catch below logs the error so
						// the tap does nothing.
						Device.OpenUri(new Uri(string.Format("tel:{0}", numberLabel.Text)));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				numberLabel.GestureRecognizers.Add(numberLabel_Tap);

				ExtendedLabel callLabel = new ExtendedLabel { Text = VRFConstants.ContactLink_1, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var callLabel_Tap = new TapGestureRecognizer();
				callLabel_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Call to " + VRFConstants.AppName + " Helpline");
						// Dials whatever ContactLink_1 displays, using the same tel: pattern as
						// the help number.
						Device.OpenUri(new Uri(string.Format("tel:{0}", callLabel.Text)));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				callLabel.GestureRecognizers.Add(callLabel_Tap);

				ExtendedLabel emailLabel = new ExtendedLabel { Text = VRFConstants.ContactEmail, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var emailLabel_Tap = new TapGestureRecognizer();
				emailLabel_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Mail to " + VRFConstants.AppName + " Helpline");
						// Builds a mailto: URI from the displayed address, so the mail client
						// opens with that recipient filled in.
						Device.OpenUri(new Uri(string.Format("mailto:{0}", emailLabel.Text)));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				emailLabel.GestureRecognizers.Add(emailLabel_Tap);


				ExtendedLabel timingLabel = new ExtendedLabel { Text = VRFConstants.ContactTiming, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlackTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				ExtendedLabel linkLabel = new ExtendedLabel { Text = VRFConstants.OfficialLinkText, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var linkLabel_Tap = new TapGestureRecognizer();
				linkLabel_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - www.hvac-portal.example in Browser");
						// Unlike the phone and mail labels, this opens the URI stored in
						// OfficialLink rather than the label's text. The visible text and the
						// opened address can therefore differ.
						Device.OpenUri(new Uri(VRFConstants.OfficialLink));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				linkLabel.GestureRecognizers.Add(linkLabel_Tap);

				// The top padding of 30 separates the first group from the title bar. The second
				// stack starts with no padding and gets some only in the flag-set branch below.
				StackLayout stackLable1 = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 30, 0, 0)};
				StackLayout stackLable2 = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 0, 0, 0) };


				/// add VRF labels
				stackLable1.Children.Add(helpLabel);
				stackLable1.Children.Add(numberLabel);

				// When the flag is set, the call and timing labels start a second, padded group.
				// Otherwise they continue the first group. In both cases the email and link labels
				// are appended to stackLable2 afterwards.
				if (App.isVRFApplication)
				{
					stackLable2.Padding = Miscelleneous.CommonPadding(0, 30, 0, 0);
					stackLable2.Children.Add(callLabel);
					stackLable2.Children.Add(timingLabel);
				}
				else
				{
					stackLable1.Children.Add(callLabel);
					stackLable1.Children.Add(timingLabel);
				}
				stackLable2.Children.Add(emailLabel);
				stackLable2.Children.Add(linkLabel);
				
				/// add MS labels
				ExtendedLabel helpLabelMS = new ExtendedLabel { Text = VRFConstants.ContactHelpLineMS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlackTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				// This second set mirrors the first set's styling and tap behaviour but reads the
				// MS-suffixed constants.
				ExtendedLabel numberLabelMS = new ExtendedLabel { Text = VRFConstants.ContactHelpNumberMS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var numberLabelMS_Tap = new TapGestureRecognizer();
				numberLabelMS_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Call to " + VRFConstants.AppName + " Helpline");
						Device.OpenUri(new Uri(string.Format("tel:{0}", numberLabelMS.Text)));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				numberLabelMS.GestureRecognizers.Add(numberLabelMS_Tap);

				ExtendedLabel callLabelMS = new ExtendedLabel { Text = VRFConstants.ContactLink_1_MS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var callLabelMS_Tap = new TapGestureRecognizer();
				callLabelMS_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Call to " + VRFConstants.AppName + " Helpline");
						Device.OpenUri(new Uri(string.Format("tel:{0}", callLabelMS.Text)));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				callLabelMS.GestureRecognizers.Add(callLabelMS_Tap);

				ExtendedLabel timingLabelMS = new ExtendedLabel { Text = VRFConstants.ContactTimingMS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlackTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				ExtendedLabel linkLabelMS = new ExtendedLabel { Text = VRFConstants.OfficialLinkTextMS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var linkLabelMS_Tap = new TapGestureRecognizer();
				linkLabelMS_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - www.hvac-portal.example in Browser");
						// Opens OfficialLinkMS from the constants, not the label text.
						Device.OpenUri(new Uri(VRFConstants.OfficialLinkMS));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				linkLabelMS.GestureRecognizers.Add(linkLabelMS_Tap); 
				
				ExtendedLabel linkLabel_2MS = new ExtendedLabel { Text = VRFConstants.ContactLinkTextMS, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold, TextColor = ColorCodes.VRF_BlueTextColor, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				var linkLabel_2MS_Tap = new TapGestureRecognizer();
				linkLabel_2MS_Tap.Tapped += (s, e) =>
				{
					try
					{
						GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - www.hvac-portal.example in Browser");
						// Opens ContactLinkMS in the browser, so this group offers two separate
						// links.
						Device.OpenUri(new Uri(VRFConstants.ContactLinkMS));
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				};
				linkLabel_2MS.GestureRecognizers.Add(linkLabel_2MS_Tap);

				// Holds the help line, number, call and timing labels of the second set, padded 30
				// from whatever sits above it.
				StackLayout stackLableMS = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 30, 0, 0) };

				// The two links of the second set. VerticalOptions Start keeps them at the top of
				// their slot inside the scrolling stack.
				StackLayout stackLable2MS = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 0, 0, 0), VerticalOptions = LayoutOptions.Start };
				stackLableMS.Children.Add(helpLabelMS);
				stackLableMS.Children.Add(numberLabelMS);
				stackLableMS.Children.Add(callLabelMS);
				stackLableMS.Children.Add(timingLabelMS);
				stackLable2MS.Children.Add(linkLabelMS);
				stackLable2MS.Children.Add(linkLabel_2MS);


				// With the flag set, Content is the title plus stackLable1 and stackLable2 in a
				// plain StackLayout with no scrolling.
				if (App.isVRFApplication)
				{
					var stackLayout = new StackLayout();
					stackLayout.Children.Add(titleStack);
					stackLayout.Children.Add(stackLable1);
					stackLayout.Children.Add(stackLable2);

					Content = stackLayout;
				}
				else
				{
					// Otherwise all four groups go inside a ScrollView that fills the remaining
					// height. The title stays outside the scroll view, so it does not move when
					// the list scrolls.
					ScrollView scrollText = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
					// The bottom padding of 20 leaves space after the last link when the view is
					// scrolled to the end.
					scrollText.Content = new StackLayout { Padding = new Thickness(0, 0, 0, 20), Spacing = 0, Children = { stackLable1, stackLable2, stackLableMS, stackLable2MS } };

					Content = new StackLayout { Spacing = 0, Children = { titleStack, scrollText } };
				}

			}
			catch (Exception ex)
			{
				// A failure anywhere above is only logged, so the page may show whatever Content
				// was assigned before the exception, if any.
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs every time the page becomes visible again, not only the first time.
			GASCall.Track_App_Page("Contact Us");
		}

		/// <summary>
		/// Sets up state that the constructor's layout code depends on, the title bar in
		/// particular. Errors are logged and swallowed, so the caller carries on.
		/// </summary>
		void InitializePage()
		{
			try
			{
				deviceWidth = DeviceInfo.deviceWidth;

				BackgroundColor = ColorCodes.VRF_CellColor;

				//*** Title Label
				titleStack = new CustomTitleStackLayout(this, title: "Contact us");



			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// The cell cache is flushed on every disappearance, including when another page is
			// pushed on top of this one.
			AppHelper.FastCellCache.FlushAllCaches();
			// Only a back navigation reported by the title bar releases the title and content and
			// forces a garbage collection. When the page is merely covered, its content stays in
			// place so it can be shown again.
			if (titleStack.IsNavigateBack)
			{
				titleStack = null;
				Content = null;
				GC.Collect();
			}

		}

		/// <summary>
		/// Scales a height by the ratio of the device height to 667. For example, 100 on a device
		/// whose DeviceInfo.deviceHeight is 1334 gives 100 / 667 × 1334 = 200.
		/// </summary>
		public double SizeHeight(double controlHeight)
		{
			// Dividing first keeps the value a double, so results such as 1.5 × deviceHeight keep
			// their fraction.
			controlHeight = (controlHeight / 667) * DeviceInfo.deviceHeight;
			return controlHeight;
		}

		/// <summary>
		/// Scales a width by the ratio of the device width to 375. For example, 75 with deviceWidth
		/// 414 gives 75 / 375 × 414 = 82.8.
		/// </summary>
		public double SizeWidth(double controlWidth)
		{
			controlWidth = (controlWidth / 375) * DeviceInfo.deviceWidth;
			return controlWidth;
		}

	}
}
