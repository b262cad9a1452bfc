/*
 * Tests the refrigerant trim charge screens for both lines on a test phone. VRF tests enter a
 * model, pick a unit choice, then type or set pipe lengths and box counts and compare the total.
 * Mini-split tests pick size or zone choices and compare the CALCULATE result. Open hands back the
 * TrimChargePage so Set can change its entries directly, while Type goes through the phone's type
 * command.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;
using ZenreNex.Device;

namespace ZenreNex.Tests
{
    public class TrimChargeTests
    {
        /// <summary>On the model screen: enters the model, Next, picks the unit choice; the breakdown's TrimChargePage.</summary>
        static TrimChargePage Open(Phone phone, string model, string unit)
        {
            phone.Do("type 2 " + model);
            phone.Do("tap Next");
            phone.Do("tap " + unit);
            // Waits for CALCULATE with a limit of 3, then takes the TrimChargePage under the top
            // page of the navigation stack; Single throws if there is none or more than one.
            phone.WaitFor("CALCULATE", 3);
            return Application.Current.MainPage.Navigation.NavigationStack.Last().Descendants().OfType<TrimChargePage>().Single();
        }

        static Phone OpenVrf()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Refrigerant Charge");
            phone.Do("wait 0.7");
            return phone;
        }

        /// <summary>Types into the n-th entry on screen (1-based).</summary>
        static string Type(Phone phone, int entry, string text)
        {
            // Adding the 1-based entry count to the 0-based index of the first Entry gives the
            // 1-based target number; for example, first Entry at index 3 and entry 2 give "type
            // 5".
            int i = phone.Screen.Targets.FindIndex(t => t.Element is Entry) + entry;
            return phone.Do("type " + i + " " + text);
        }

        static string Set(TrimChargePage page, string entry, string text)
        {
            // Setting Text skips the phone, and the total is read at once from
            // RefrigerantChargePageNew's static label, so the recalculation must already have run.
            page.FindByName<Entry>(entry).Text = text;
            return RefrigerantChargePageNew.totalcharges.Text;
        }

        [Fact]
        public void VrfModelAndLengthsGiveTotalAndShare()
        {
            var phone = OpenVrf();
            Open(phone, "ZX-096-HP", "VMDB");
            Type(phone, 1, "100");
            string screen = Type(phone, 2, "50");
            // 100 x 0.015 + 50 x 0.04 = 3.50 pipe, + VMDB 2.0 of ZX-096-HP
            Assert.Contains("Total additional trim charge(pounds) :\n3.50\n2.00\n5.50", screen.Replace("\r", ""));
            phone.Do("tap share_icon.png");
            phone.Do("answer Email");
            // The email body puts the total on the same line as its label.
            Assert.Contains("Total additional trim charge(pounds) :5.50", phone.Opened.Last());
            phone.Do("tap share_icon.png");
            phone.Do("answer Text");
            Assert.StartsWith("android.intent.action.VIEW sms:", phone.Opened.Last());
            Assert.Contains("Liquid line length (feet)     : 50", phone.Opened.Last());
            phone.Stop();
        }

        [Fact]
        public void VrfUnknownModelLettersAndZeroTotal()
        {
            var phone = OpenVrf();
            string screen = phone.Do("type 2 ZX-0");
            // A partial model shows a matching suggestion and no error yet; tapping Next with it
            // gives the error.
            Assert.Contains("ZX-096-HR", screen);
            Assert.DoesNotContain("Please enter valid model number", screen);
            Assert.Contains("Please enter valid model number", phone.Do("tap Next"));

            Open(phone, "ZX-096-HP", "Neither");
            screen = Type(phone, 1, "12a");
            // Letters are dropped from the length, so "12a" shows 12, and the share icon appears.
            Assert.Contains("entry: : 12\n", screen.Replace("\r", ""));
            Assert.Contains("share_icon.png", screen);
            screen = Type(phone, 1, "");
            Assert.Contains("Total additional trim charge(pounds) :", screen);
            Assert.DoesNotContain("share_icon.png", screen);
            phone.Stop();
        }

        [Fact]
        public void VrfPipeBoxAndUnitFactors()
        {
            var phone = OpenVrf();
            var page = Open(phone, "ZX-L4M-144-VRB", "V33B");
            // With 100 feet for each size, these are the pipe charges, from 0.015 to 0.255 pounds
            // per foot.
            string[] charges = { "1.500", "4.000", "8.000", "12.000", "18.100", "25.500" };
            for (int n = 1; n <= 6; n++)
            {
                Set(page, "llentry" + n, "100");
                Assert.Equal(charges[n - 1], page.FindByName<Label>("llresult" + n).Text);
            }
            // Next Gen boxes: 2.2 for sizes 2, 4, 6; 4.41 for 8, 10, 12; + V33B 3.9 + ODU 4.4
            foreach (int n in new[] { 2, 4, 6, 8, 10 })
                Set(page, "msentry" + n, "1");
            // The six lengths still set add 69.1 and the boxes add 6.6 + 13.23 = 19.83; with 8.3
            // for V33B and ODU the total is 97.23.
            Assert.Equal("97.23", Set(page, "msentry12", "1"));

            phone.Do("tap ZX-L4M-144-VRB");
            page = Open(phone, "ZX-096-HR", "VMDB");
            Set(page, "llentry1", "100");
            // standard boxes: 0.66, 0.66, 1.1, 1.1, 2.2, 4.41 x 3; + VMDB 2.2
            foreach (int n in new[] { 1, 2, 3, 4, 6, 8, 10 })
                Set(page, "msentry" + n, "1");
            // 1.5 for the pipe, plus 18.95 for the eight boxes, plus 2.2 gives 22.65.
            Assert.Equal("22.65", Set(page, "msentry12", "1"));

            phone.Do("tap ZX-096-HR");
            page = Open(phone, "ZX-N096-HP", "Neither");
            Set(page, "msentry1", "1");
            // heat pump: boxes count nothing; Next Gen adds 3.5
            Assert.Equal("5.00", Set(page, "llentry1", "100"));
            phone.Stop();
        }

        [Fact]
        public void VrfNextGenBoxesOneAndThree()
        {
            var phone = OpenVrf();
            var page = Open(phone, "ZX-L4M-144-VRB", "V33B");
            phone.Do("tap Heat recovery");
            Assert.Contains("V8MSBB01", phone.Do("tap Next"));
            // standard box 1: 0.66; + V33B 3.9 + ODU 4.4
            Assert.Equal("8.96", Set(page, "msentry1", "1"));
            // the Next Gen layout drops box 1; its size 2 counts 2.2
            page.showHeatRecoveryUnit(true);
            // Box 1 is still set to 1 but no longer counts: 2.2 + 3.9 + 4.4 = 10.50.
            Assert.Equal("10.50", Set(page, "msentry2", "1"));
            phone.Stop();
        }

        [Fact]
        public void MiniSplitSingleZoneQuarterInch()
        {
            var phone = TestHost.StartOn(false);
            phone.Do("tap Refrigerant Charge");
            // Fifty feet with no size or zone choice tapped gives 4.025.
            phone.Do("type 6 50");
            string screen = phone.Do("tap CALCULATE");
            Assert.Contains("Additional charges:\n4.025\n", screen.Replace("\r", ""));
            phone.Do("tap SHARE");
            phone.Do("answer Email");
            Assert.Contains("Additional charges (pounds): 4.025", phone.Opened.Last());
            phone.Do("tap SHARE");
            phone.Do("answer Text");
            Assert.StartsWith("android.intent.action.VIEW sms:", phone.Opened.Last());
            phone.Stop();
        }

        [Fact]
        public void MiniSplitZoneSizeModelFactorsAndNoResult()
        {
            var phone = TestHost.StartOn(false);
            phone.Do("tap Refrigerant Charge");
            // Each choice is tapped before 50 feet is recalculated: 3/8 and Multi give 8.000,
            // while Other gives the same 4.025 as no choice.
            foreach (var (choice, value) in new[] { ("3/8", "8.000"), ("Multi", "8.000"), ("Other", "4.025") })
            {
                phone.Do("tap " + choice);
                phone.Do("type 6 50");
                Assert.Contains("Additional charges:\n" + value + "\n", phone.Do("tap CALCULATE").Replace("\r", ""));
            }
            // 25 feet and an empty length both give 0.000, and with that result the SHARE button
            // is not shown.
            foreach (string length in new[] { "25", "" })
            {
                phone.Do("type 6 " + length);
                string screen = phone.Do("tap CALCULATE");
                Assert.Contains("Additional charges:\n0.000\n", screen.Replace("\r", ""));
                Assert.DoesNotContain("SHARE", screen);
            }
            phone.Stop();
        }
    }
}
