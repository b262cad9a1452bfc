/*
 * Checks that the Training and Contact us pages turn tapped phone numbers, email addresses and
 * links into tel:, mailto: and web URLs, recorded in tap order in phone.Opened.
 */
using Xunit;

namespace ZenreNex.Tests
{
    public class TrainingContactTests
    {
        [Fact]
        public void TrainingLinesOpenTheLinesAddresses()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Training");
            phone.Do("tap 1-800-555-0102");
            phone.Do("tap vrftechsupport@vendor.example");
            phone.Do("tap Click here for more information");
            // Assert.Equal needs exactly these three entries, so any extra open during the taps
            // fails the test.
            Assert.Equal(new[] { "tel:1-800-555-0102", "mailto:vrftechsupport@vendor.example", "https://www.youtube.com/@SytanixCommercial" }, phone.Opened);
            phone.Stop();
        }

        [Fact]
        public void MiniSplitContactShowsBothBlocksAndOpensTheirAddresses()
        {
            var phone = TestHost.StartOn(false);
            string page = phone.Do("tap Contact us");
            Assert.Contains("Sytanix Mini-Split Technical Support Line", page);
            Assert.Contains("Sytanix Customer Care Line", page);
            phone.Do("tap technicalsupportprograms@vendor.example");
            phone.Do("tap 1.800.555.0104");
            phone.Do("tap www.residential.example");
            // The third address carries a page path that the tapped text does not show.
            Assert.Equal(new[] { "mailto:technicalsupportprograms@vendor.example", "tel:1.800.555.0104", "http://www.residential.example/help/contact-us/products" }, phone.Opened);
            phone.Stop();
        }
    }
}
