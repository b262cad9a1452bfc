/*
 * Shows one button per product line under the app name. Choosing a line saves the choice through
 * Helper and sets App.isVRFApplication for the session. It then replaces the app's main page with
 * a new NavigationPage rooted at HomePage, so Back cannot return to this page.
 */
using System;
using System.Reflection;
using Xamarin.Forms;

namespace ZenreNex
{
    /// <summary>
    /// First launch: the user picks the product line once; the choice is kept and Home of that
    /// line is shown, as App.OnStart shows it on later launches.
    /// </summary>
    public class LandingPage : ContentPage
    {
        public LandingPage()
        {
            // Hides the bar if this page is ever shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = ColorCodes.VRF_Brown;
            var vrfButton = new ExtendedButton { Text = "VRF", FontFamily = Miscelleneous.VRF_Font };
            var miniSplitButton = new ExtendedButton { Text = "Mini-Splits", FontFamily = Miscelleneous.VRF_Font };
            vrfButton.Clicked += (sender, e) => OnLineChosen(true);
            miniSplitButton.Clicked += (sender, e) => OnLineChosen(false);
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = Miscelleneous.CommonPadding(20, 0, 20, 0),
                Children =
                {
                    new ExtendedLabel { Text = VRFConstants.VRFAndMiniSplitAppName, HorizontalOptions = LayoutOptions.Center, TextColor = Color.White },
                    vrfButton,
                    miniSplitButton
                }
            };
        }

        /// <summary>
        /// isVRF true means VRF and false means Mini-Splits. The choice is saved first, so if
        /// saving throws, neither the flag nor the page changes and the error is only logged. If
        /// HomePage throws instead, the choice is already saved.
        /// </summary>
        void OnLineChosen(bool isVRF)
        {
            try
            {
                Helper.Instance.setDefaultApp(isVRF);
                App.isVRFApplication = isVRF;
                Application.Current.MainPage = new NavigationPage(new HomePage()) { BarTextColor = (Color)ColorCodes.StatusBarFontColor };
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }
    }
}
