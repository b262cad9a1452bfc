/*
 * Starts a fresh phone, which first offers the product lines, picks VRF and checks the home tiles
 * and a three-item carousel. A second start on the same folder must skip the choice and open home
 * directly. WaitSynced runs before each Stop.
 */
using Xunit;

namespace ZenreNex.Tests
{
    public class DeviceStartTests
    {
        [Fact]
        public void ChosenLineReachesHomeAndASecondStartGoesStraightThere()
        {
            var phone = TestHost.Start();
            Assert.Contains("button: VRF", phone.Settle());
            string home = phone.Do("tap VRF");
            Assert.Contains("Error Code Lookup", home);
            Assert.Contains("carousel 1/3", home);
            TestHost.WaitSynced(phone);
            phone.Stop();

            var again = TestHost.Start(phone.Folder);
            string screen = again.Settle();
            Assert.Contains("Technical Publications", screen);
            Assert.DoesNotContain("button: VRF", screen);
            TestHost.WaitSynced(again);
            again.Stop();
        }
    }
}
