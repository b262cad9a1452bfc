/*
 * Shows a training contact page made of the custom header, a help-desk block of phone, contact,
 * email and website labels, and a link to more training information. Each tappable label logs an
 * analytics event and then opens an external URI (tel:, mailto: or a web address). The constructor
 * and every handler catch exceptions and report them rather than letting them escape.
 * InitializePage must run first, because it creates the header that the constructor places at the
 * top of the content. When the page disappears after the header's back control was used, it drops
 * its header and content and forces a garbage collection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;

namespace ZenreNex
{
    public class TrainingPage : ContentPage
    {
        /// <summary>
        /// Created in InitializePage and read again in OnDisappearing through IsNavigateBack; set
        /// to null once the page is left through the back control.
        /// </summary>
        CustomTitleStackLayout titleStack;
        double deviceWidth;
        public TrainingPage()
        {
            try
            {
                // Must run before mainStack is built, because mainStack adds titleStack as its
                // first child.
                InitializePage();

                ExtendedLabel NumLabel = new ExtendedLabel()
                {
                    Text = VRFConstants.TrainingHelpLine,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                ExtendedLabel ContactLabel = new ExtendedLabel()
                {
                    Text = VRFConstants.TrainingHelpNumber,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlueTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // One recogniser instance is attached to both ContactLabel and contactusLabel, so
                // tapping either one dials TrainingHelpNumber through OnCallSelected.
                var phoneNumberTapGesture = new TapGestureRecognizer();
                phoneNumberTapGesture.Tapped += OnCallSelected;
                ContactLabel.GestureRecognizers.Add(phoneNumberTapGesture);

                ExtendedLabel contactusLabel = new ExtendedLabel()
                {
                    Text = VRFConstants.ContactLink_1,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlueTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                contactusLabel.GestureRecognizers.Add(phoneNumberTapGesture);

                ExtendedLabel emailLabel = new ExtendedLabel()
                {
                    Text = VRFConstants.ContactEmail,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlueTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                var emailTapGesture = new TapGestureRecognizer();
                // Builds the mailto: URI from the label's current Text, which is set from
                // ContactEmail above.
                emailTapGesture.Tapped += (s, e) =>
                {
                    try
                    {
                        GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Contact Us Page - Mail to " + VRFConstants.AppName + " Helpline");
                        Device.OpenUri(new Uri(string.Format("mailto:{0}", emailLabel.Text)));
                    }
                    catch (Exception ex)
                    {
                        // A value the Uri constructor rejects makes it throw here; the error is
                        // reported and the tap has no other effect.
                        GASCall.Track_App_Exception(ex.ToString());
                    }
                };
                emailLabel.GestureRecognizers.Add(emailTapGesture);

                ExtendedLabel linkLabel = new ExtendedLabel()
                {
                    Text = VRFConstants.OfficialLinkText,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlueTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                var linkLabelTapGesture = new TapGestureRecognizer();
                // Opens OfficialLink in the browser, logging and catching failures the same way as
                // the email handler.
                linkLabelTapGesture.Tapped += (s, e) =>
                {
                    try
                    {
                        GASCall.Track_App_Event(GAEventCategory.OpenBrowser, "Contact Us Page - www.ZenreNex.example in Browser");
                        Device.OpenUri(new Uri(VRFConstants.OfficialLink));
                    }
                    catch (Exception ex)
                    {
                        GASCall.Track_App_Exception(ex.ToString());
                    }
                };
                linkLabel.GestureRecognizers.Add(linkLabelTapGesture);

                ExtendedLabel moreInfoLabel = new ExtendedLabel()
                {
                    Text = "Click here for more information on our " + VRFConstants.AppName + " training courses.",
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_RedColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                var moreInfoLabelTapGesture = new TapGestureRecognizer();
                moreInfoLabelTapGesture.Tapped += OnMoreInfoSelected;
                moreInfoLabel.GestureRecognizers.Add(moreInfoLabelTapGesture);

                // Three padded stacks separate the sections; websiteStack gets no children, so it
                // only adds its padding as space between the help-desk block and the more-info
                // link.
                StackLayout helpDeskStack = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 30, 0, 20) };
                StackLayout websiteStack = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(0, 30, 0, 10) };
                StackLayout moreInfoStack = new StackLayout() { Spacing = 0, Padding = Miscelleneous.CommonPadding(20, 10, 20, 0) };

                helpDeskStack.Children.Add(NumLabel);
                helpDeskStack.Children.Add(ContactLabel);
                helpDeskStack.Children.Add(contactusLabel);
                helpDeskStack.Children.Add(emailLabel);
                helpDeskStack.Children.Add(linkLabel);

                moreInfoStack.Children.Add(moreInfoLabel);

                // Child order fixes the vertical order: header, help desk, spacer, more-info link.
                StackLayout mainStack = new StackLayout();
                mainStack.Children.Add(titleStack);
                mainStack.Children.Add(helpDeskStack);
                mainStack.Children.Add(websiteStack);
                mainStack.Children.Add(moreInfoStack);
                this.Content = mainStack;
            }
            catch (Exception ex)
            {
                // Content is assigned only as the last step of the try block, so a failure
                // anywhere earlier leaves the page without content.
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reports a page view every time the page appears, not only the first time.
            GASCall.Track_App_Page("Training");
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A page can disappear without being left, for example when another page is pushed
            // over it; this flag limits the cleanup to a back navigation through the header, so a
            // page still on the stack keeps its content.
            if (titleStack.IsNavigateBack)
            {
                titleStack = null;
                this.Content = null;
                // Forces a collection right after the header and content references are dropped.
                GC.Collect();
            }
        }
        void InitializePage()
        {
            try
            {
                deviceWidth = DeviceInfo.deviceWidth;
                this.BackgroundColor = ColorCodes.VRF_CellColor;
                // Passes this page so the header can hide the page's navigation bar and back
                // button; with the default flags it shows a back arrow, pops with PopAsync and has
                // no share icon.
                titleStack = new CustomTitleStackLayout(this, "Training");
            }
            catch (Exception ex)
            {
                // If header creation fails here, titleStack stays null.
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        void OnMoreInfoSelected(object sender, EventArgs e)
        {
            try
            {
                GASCall.Track_App_Event(GAEventCategory.OpenBrowser, "Training Page - Opening " + VRFConstants.AppName + " More info Link");
                // TrainingLink must parse as an absolute URI; otherwise the Uri constructor throws
                // and the exception is reported.
                Device.OpenUri(new Uri(VRFConstants.TrainingLink));
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        void OnCallSelected(object sender, EventArgs e)
        {
            try
            {
                GASCall.Track_App_Event(GAEventCategory.OpenDialer, "Training Page - Calling to " + VRFConstants.AppName + " Helpline");
                // The tel: URI uses the same number that ContactLabel displays.
                Device.OpenUri(new Uri(String.Format("tel:{0}", VRFConstants.TrainingHelpNumber)));
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Scales a height given for a reference layout 667 units tall to the device height: 100 on
        /// a device 800 high gives 100 / 667 * 800, about 119.9.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            double widthDisplay = controlHeight / 667;
            controlHeight = widthDisplay * DeviceInfo.deviceHeight;

            return controlHeight;
        }
        /// <summary>
        /// Applies the same scaling to widths against a 375-unit reference: 50 on a device 414 wide
        /// gives 50 / 375 * 414 = 55.2.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            double widthDisplay = controlWidth / 375;
            controlWidth = widthDisplay * DeviceInfo.deviceWidth;

            return controlWidth;
        }
    }
}
