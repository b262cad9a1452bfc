/*
 * Drives the announcement and video lists through the phone from TestHost. It taps rows found in
 * the screen text and checks the web view address, the share chooser, the mail or text the phone
 * was asked to open, and the alert shown with the network off. Two tests rewrite the served JSON
 * files to build long lists and restore them in finally, so later tests see the usual data. Others
 * reach into the Xamarin.Forms page objects to call LoadMore and Disappearing at awkward moments.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using ZenreNex.Device;

namespace ZenreNex.Tests
{
    public class AnnouncementsAndVideosTests
    {
        /// <summary>The number of the list row that shows the text.</summary>
        static int Row(string screen, string text) =>
            int.Parse(Regex.Matches(screen.Substring(0, screen.IndexOf(text)), @"\[(\d+)\] row:").Last().Groups[1].Value);

        [Fact]
        public void PdfAnnouncementDetailsShowTheDownloadedFile()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Announcements");
            phone.Do("tap " + Row(phone.WaitFor("Service bulletin"), "Service bulletin"));
            // The PDF is expected to be copied into the temp documents folder under its served
            // name. It is then compared byte for byte with the server's copy.
            string file = Path.Combine(Helper.Instance.getTempDocumentsPath(), "vrf-bulletin-wm-1.pdf");
            Assert.Contains("web: file:///android_asset/web/viewer.html?file=file:///" + file, phone.WaitFor("TempPdfs"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestHost.DataFolder, "files", "vrf-bulletin-wm-1.pdf")), File.ReadAllBytes(file));
            phone.Stop();
        }

        [Fact]
        public void LinkAnnouncementIsShownAndSharedAndNeedsTheNetwork()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Announcements");
            string list = phone.WaitFor("Technical support");
            // The control numbered one past the title's row is taken to be that row's share
            // button, which opens the chooser.
            phone.Do("tap " + (Row(list, "Technical support") + 1));
            Assert.Contains("(choose: Share via? [Email] [Text] [Cancel])", phone.Settle());
            phone.Do("answer Email");
            Assert.Matches("(?s)SEND .*SUBJECT=Technical support line hours extended .*https://example.com/support/hours", phone.Opened.Last());

            // Reuses the list text captured earlier, so the row numbers must still match after
            // returning from the share.
            Assert.Contains("web: https://example.com/news/odu-a", phone.Do("tap " + Row(list, "Outdoor unit")));
            phone.Do("tap Share");
            phone.Do("answer Text");
            Assert.Contains("sms_body=ZenreNex & Mini-Splits announcement :https://example.com/news/odu-a", phone.Opened.Last());
            phone.Do("back");
            // The finally block turns the network back on even when an assert fails, so later
            // steps and tests are not left offline.
            try
            {
                phone.Do("network off");
                Assert.Contains("(alert: No Internet Connection", phone.Do("tap " + Row(list, "Service bulletin")));
            }
            finally
            {
                phone.Do("network on");
                phone.Stop();
            }
        }

        [Fact]
        public void ListsShowTenAndLoadTheNextPageAtTheEnd()
        {
            string folder = Path.Combine(TestHost.DataFolder, "0");
            string announcements = File.ReadAllText(Path.Combine(folder, "announcements.json"));
            string videos = File.ReadAllText(Path.Combine(folder, "videos.json"));
            // Twelve items, days 01 to 12. The newest is expected first, so Note 12 leads and Note
            // 01 is the twelfth, beyond a first page of ten.
            var days = Enumerable.Range(1, 12).Select(i => i.ToString("00")).ToList();
            File.WriteAllText(Path.Combine(folder, "announcements.json"), "[" + string.Join(",", days.Select(d =>
                "{\"AnnouncementID\":9" + d + ",\"AnnouncementTitle\":\"Note " + d + "\",\"AnnouncementImage\":\"\",\"AnnouncementDate\":\"2023-01-" + d + "T09:00:00\"}")) + "]");
            File.WriteAllText(Path.Combine(folder, "videos.json"), "[" + string.Join(",", days.Select(d =>
                "{\"VideoID\":9" + d + ",\"VideoTitle\":\"Clip " + d + "\",\"UpdatedDate\":\"2023-01-" + d + "T09:00:00\"}")) + "]");
            try
            {
                var phone = TestHost.StartOn(true);
                foreach (var (tile, first, last) in new[] { ("Announcements", "Note 12", "Note 01"), ("Videos", "Clip 12", "Clip 01") })
                {
                    phone.Do("tap " + tile);
                    string page = phone.WaitFor(first);
                    // The first page must hold exactly ten rows and must not yet show the oldest
                    // item.
                    Assert.Equal(10, Regex.Matches(page, "row:").Count);
                    Assert.DoesNotContain(last, page);
                    // Waiting for the oldest title lets the next page load, after which all 12
                    // rows are listed.
                    Assert.Equal(12, Regex.Matches(phone.WaitFor(last), "row:").Count);
                    phone.Do("back");
                }
                phone.Stop();
            }
            finally
            {
                File.WriteAllText(Path.Combine(folder, "announcements.json"), announcements);
                File.WriteAllText(Path.Combine(folder, "videos.json"), videos);
            }
        }

        [Fact]
        public void LoadMoreAskedAgainWhileFetchingLoadsOnePage()
        {
            TestHost.EnsureServer();
            string file = Path.Combine(TestHost.DataFolder, "0", "announcements.json");
            string announcements = File.ReadAllText(file);
            // Makes 35 items, Note 10 to Note 44, timed 09:10 to 09:44. Newest first, page one
            // runs Note 44 down to Note 35, page two down to Note 25, and page three down to Note
            // 15.
            File.WriteAllText(file, "[" + string.Join(",", Enumerable.Range(10, 35).Select(d =>
                "{\"AnnouncementID\":9" + d + ",\"AnnouncementTitle\":\"Note " + d + "\",\"AnnouncementImage\":\"\",\"AnnouncementDate\":\"2023-01-01T09:" + d + ":00\"}")) + "]");
            try
            {
                var phone = TestHost.StartOn(true);
                phone.Do("tap Announcements");
                phone.WaitFor("Note 35");
                var page = (AnnouncementPage)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last();
                // The ListView is the second child of the page's StackLayout. Its
                // ObservableCollection is the list that pages are appended to.
                var list = (ObservableCollection<Data.BL.AnnouncementTable>)((Xamarin.Forms.ListView)((Xamarin.Forms.StackLayout)page.Content).Children[1]).ItemsSource;
                // The second-to-last row's cell set up again while scrolling, as its first setup's fetch runs.
                page.LoadMore(list[list.Count - 2]);
                // If the repeated call also fetched, two pages would be added at once and the
                // count would be 30 when Note 25 appears, instead of 20.
                page.LoadMore(list[list.Count - 2]);
                Assert.Equal(20, Regex.Matches(phone.WaitFor("Note 25"), "row:").Count);
                // A later page must still load normally after the guarded repeat.
                Assert.Equal(30, Regex.Matches(phone.WaitFor("Note 15"), "row:").Count);
                phone.Stop();
            }
            finally
            {
                File.WriteAllText(file, announcements);
            }
        }

        [Fact]
        public void LeavingAListWhileItsFetchIsPostedDoesNotCrash()
        {
            var phone = TestHost.StartOn(true);
            var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
            foreach (string tile in new[] { "Announcements", "Videos" })
            {
                phone.Do("tap " + tile);
                var page = navigation.NavigationStack.Last();
                Thread.Sleep(1500); // the fetch thread has posted its list; the queue is not run meanwhile
                // Android sends Disappearing as the page is popped, before the list's posted assignment runs.
                phone.Screen.Targets.First(t => t.Text.Contains("back_icon.png")).Tap();
                // Nothing must throw when the posted list assignment runs for a page that has
                // already left. Reaching the home screen is the pass condition.
                page.SendDisappearing();
                Assert.Contains("Technical Publications", phone.Settle());
            }
            phone.Stop();
        }

        [Fact]
        public void TappedVideoShowsItsEmbedAddress()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Videos");
            Assert.Contains("web: http://www.youtube.com/embed/abc12345678", phone.Do("tap " + Row(phone.WaitFor("Commissioning"), "Commissioning")));
            phone.Stop();
        }

        [Fact]
        public void VideoLoadsUnderTheMaskClosesIsSharedAndNeedsTheNetwork()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Videos");
            string list = phone.WaitFor("Cleaning");
            // The loading mask shows as soon as the row is tapped and must be gone after 0.6 s of
            // waiting. Done then returns to the list.
            Assert.StartsWith("(loading: Loading...)", phone.Do("tap " + Row(list, "Cleaning")));
            Assert.DoesNotContain("(loading:", phone.Do("wait 0.6"));
            Assert.Contains("Cleaning the indoor coil", phone.Do("tap Done"));

            phone.Do("tap " + (Row(list, "Cleaning") + 1));
            Assert.Contains("(choose: Share video via? [Email] [Text] [Cancel])", phone.Settle());
            phone.Do("answer Email");
            Assert.Matches("(?s)SEND .*Cleaning the indoor coil.*https://www.example.com/watch\\?v=def45678901", phone.Opened.Last());
            phone.Do("tap " + (Row(list, "Cleaning") + 1));
            phone.Do("answer Text");
            // EndsWith makes sure nothing follows the video link in the message body.
            Assert.EndsWith("sms_body=Check out this video : https://www.example.com/watch?v=def45678901", phone.Opened.Last());
            try
            {
                phone.Do("network off");
                Assert.Contains("(alert: No Internet Connection", phone.Do("tap " + Row(list, "Cleaning")));
            }
            finally
            {
                phone.Do("network on");
                phone.Stop();
            }
        }
    }
}
