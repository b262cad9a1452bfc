/*
 * Runs the error code lookup on the phone. Typing a code, choosing outdoor equipment and
 * submitting shows the code's causes as cards, stepped through with Next, and the last card's Call
 * button dials VRFConstants.ErroCodeCallNumber. Other tests cover an empty code, a code of another
 * type, and card heights taken from hidden measuring labels.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;
using ZenreNex.Device;

namespace ZenreNex.Tests
{
    public class ErrorCodeCauseTests
    {
        [Fact]
        public void FoundCodeShowsCausesOneByOneAndTheLastCardCalls()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Error Code Lookup");
            // The lowercase e1 is shown back as E1, so case must not matter for the lookup.
            phone.Do("type 2 e1");
            phone.Do("tap Outdoor unit");
            string causes = phone.Do("tap Submit");
            Assert.Contains("Error code : E1", causes);
            Assert.Contains("Description: Communication error between outdoor and indoor units", causes);
            // The first cause's text is expected only after a short wait.
            Assert.Contains("Tighten the terminal screws", phone.Do("wait 0.1"));
            Assert.Contains("Cause 2:", phone.Do("tap Next"));
            Assert.Contains("Replace the outdoor control board.", phone.Do("tap Next"));
            phone.Do("tap Call");
            Assert.Equal(new[] { "tel:" + VRFConstants.ErroCodeCallNumber }, phone.Opened);
            phone.Stop();
        }

        [Fact]
        public void EmptyCodeDoesNothingAndACodeOfAnotherTypeAlertsOnTheRunningApp()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Error Code Lookup");
            phone.Do("tap Outdoor unit");
            // Submitting with no code typed must raise no alert at all.
            Assert.DoesNotContain("(alert", phone.Do("tap Submit"));

            var app = Xamarin.Forms.Application.Current;
            App.isUpdateComplete[0] = false;
            phone.Do("type 2 P1");
            string miss = phone.Do("tap Submit");
            Assert.Contains("(alert: Invalid Error Code", miss);
            Assert.Contains("Select equipment type:", miss);
            Assert.Same(app, Xamarin.Forms.Application.Current);
            TestHost.WaitSynced(phone);
            phone.Stop();
        }

        [Fact]
        public void CardsTakeTheMeasuredHeightsAlsoAfterThePageAppearsAgain()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Error Code Lookup");
            phone.Do("type 2 e1");
            phone.Do("tap Outdoor unit");
            // The phone lays out the pushed page's hidden measuring labels (transparent text), 100 high.
            ((NavigationPage)Application.Current.MainPage).Pushed += (s, e) =>
            {
                foreach (var label in e.Page.Descendants().OfType<Label>().Where(l => l.TextColor == Color.Transparent))
                    label.Layout(new Rectangle(0, 0, 300, 100));
            };
            Assert.Contains("Cause 1:", phone.Do("tap Submit"));
            var card = ErrorCodeCarouselContent.causeDescLabel;
            phone.Do("wait 0.1");
            // the first card takes the measured height, or the stored one (20% more) when built after the measurement
            Assert.Contains(card.HeightRequest, new[] { 100.0, 120.0 });

            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            // Disappearing then Appearing stands for leaving and returning to the page. A card
            // built after that must use the stored height, 100 measured plus 20%, giving 120.
            page.SendDisappearing();
            page.SendAppearing();
            phone.Do("wait 0.1");
            phone.Do("tap Next");
            phone.WaitFor("Cause 2:", 3);
            Assert.Equal(120, ErrorCodeCarouselContent.causeDescLabel.HeightRequest);
            phone.Stop();
        }
    }
}
