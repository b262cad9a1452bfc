/*
 * Exercises My Library through the phone. Saving from Installation Manuals needs the network, a
 * saved document opens from its local PDF offline, and the library search filters its whole list.
 * Delete removes only the pressed row's file, and a failed update leaves its Update button in
 * place. Helper.isExceed25Files reports the file and size limit. OnInstallationManuals is the
 * shared start, and Row comes from TechnicalPublicationsTests through the static import.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using ZenreNex.Data;
using static ZenreNex.Tests.TechnicalPublicationsTests;

namespace ZenreNex.Tests
{
    public class MyLibraryTests
    {
        /// <summary>
        /// Starts on home, opens Technical Publications, taps the Installation Manuals row, and
        /// returns once the Wall mount document is listed.
        /// </summary>
        static Device.Phone OnInstallationManuals()
        {
            var phone = TestHost.StartOn(true);
            phone.Do(Row(phone.Do("tap Technical Publications"), "Installation Manuals"));
            phone.WaitFor("Wall mount");
            return phone;
        }

        [Fact]
        public void SavedDocumentOpensFromTheLibraryOffline()
        {
            var phone = OnInstallationManuals();
            try
            {
                phone.Do("network off");
                // Saving while offline must raise the no-connection alert. Once the network is
                // back, Save downloads the document and its button turns into In My Library.
                Assert.Contains("(alert: No Internet Connection", phone.Do("tap Save"));
                phone.Do("answer OK");
                phone.Do("network on");
                phone.Do("tap Save");
                phone.WaitFor("In My Library");

                phone.Do("network off");
                phone.Do("tap In My Library");
                phone.WaitFor("Open");
                string screen = phone.Do("tap Open");
                // Opened offline, the viewer must load the local path from GetFullPdfPath with no
                // loading mask.
                Assert.Contains("web: file:///android_asset/web/viewer.html?file=file:///" + Helper.Instance.GetFullPdfPath("vrf-odu-a-install.pdf"), screen);
                Assert.DoesNotContain("(loading", screen);
            }
            finally
            {
                phone.Do("network on");
            }
            phone.Stop();
        }

        [Fact]
        public void LibrarySearchesItsWholeListAndDeleteRemovesThePressedRowOnly()
        {
            TestHost.EnsureServer();
            string served = Path.Combine(TestHost.DataFolder, "0", "documents.json"), saved = File.ReadAllText(served);
            // Renames the served titles so that "WM-1 manual" is contained in "WM-1 manual
            // supplement". The file is restored as soon as the phone has started. The asserts tell
            // the two titles apart by the newline after the shorter one.
            File.WriteAllText(served, saved.Replace("Outdoor unit ODU-A installation manual", "WM-1 manual supplement").Replace("Wall mount WM-1 installation manual", "WM-1 manual"));
            Device.Phone phone;
            try
            {
                phone = TestHost.StartOn(true);
            }
            finally
            {
                File.WriteAllText(served, saved);
            }
            phone.Do(Row(phone.Do("tap Technical Publications"), "Installation Manuals"));
            phone.WaitFor("WM-1 manual");
            phone.Do("tap Save");
            phone.WaitFor("In My Library");
            // The second Save downloads the other document. The loop polls up to 100 times, 0.05 s
            // apart, until no Save button is left.
            string docs = phone.Do("tap Save");
            for (int i = 0; docs.Contains("button: Save") && i < 100; i++)
                docs = phone.Do("wait 0.05");
            phone.Do("tap In My Library");
            Assert.Contains("WM-1 manual supplement", phone.WaitFor("WM-1 manual\n"));
            phone.Do("tap search_icon");
            phone.Do("type 1 supplement");
            // After first searching "supplement", searching "manual" must bring the shorter title
            // back. This shows each search runs over the whole library and not over the previous
            // results.
            Assert.Contains("WM-1 manual\n", phone.Do("type 1 manual"));
            phone.Do("tap Cancel");
            phone.Do("tap back_icon");

            // After the renaming, the supplement title belongs to the ODU-A file and the shorter
            // title to the WM-1 file.
            string supplement = Helper.Instance.GetFullPdfPath("vrf-odu-a-install.pdf"), manual = Helper.Instance.GetFullPdfPath("vrf-wm-1-install.pdf");
            phone.Do("tap In My Library");
            string screen = phone.WaitFor("WM-1 manual\n");
            Assert.True(screen.IndexOf("supplement") < screen.IndexOf("WM-1 manual\n"));
            // Takes the first Delete button after the shorter title's row, so only the WM-1 file
            // may be removed and the ODU-A file must stay.
            screen = phone.Do("tap " + Regex.Match(screen.Substring(screen.IndexOf("WM-1 manual\n")), @"\[(\d+)\] button: Delete").Groups[1].Value);
            Assert.DoesNotContain("WM-1 manual\n", screen);
            Assert.False(File.Exists(manual));
            Assert.True(File.Exists(supplement));
            // Back on Installation Manuals, the deleted document again offers Share and Save.
            Assert.Contains("WM-1 manual\n  [7] button: Share\n  [8] button: Save", phone.Do("tap back_icon"));
            phone.Do("back");
            Assert.StartsWith("1\n", phone.Do("back"));
            // From home, the download icon opens the library, which must now list only the
            // supplement.
            phone.Do("tap download.png");
            screen = phone.WaitFor("WM-1 manual supplement");
            Assert.DoesNotContain("WM-1 manual\n", screen);
            phone.Stop();
        }

        [Fact]
        public void AFailedUpdateStaysOfferedWhenAnotherSucceeds()
        {
            var phone = OnInstallationManuals();
            phone.Do("tap Save");
            phone.WaitFor("In My Library");
            string docs = phone.Do("tap Save");
            for (int i = 0; docs.Contains("button: Save") && i < 100; i++)
                docs = phone.Do("wait 0.05");
            // Every downloaded row is marked IsUpdateAvailable directly in the database at
            // VRFDatabasePath, so the library shows Update buttons.
            var docMgr = new DocumentsAndManualsManager(VRFDataConstants.VRFDatabasePath);
            foreach (var row in docMgr.GetAllDownloadedDocuments())
            {
                row.IsUpdateAvailable = true;
                docMgr.SaveSingleDownloadedDocument(row);
            }
            phone.Do("tap In My Library");
            // Search opened and cancelled before the library is read.
            phone.Do("tap search_icon");
            phone.Do("tap Cancel");
            string screen = phone.WaitFor("Wall mount");
            // Returns the number of the first button following the given title, which is that
            // row's action button.
            string Button(string title) => Regex.Match(screen.Substring(screen.IndexOf(title)), @"\[(\d+)\] button: (\w+)").Groups[1].Value;
            string odu = Button("Outdoor"), wallMount = Button("Wall mount");

            string served = Path.Combine(TestHost.DataFolder, "files", "vrf-odu-a-install.pdf");
            // Moving the served PDF away makes the ODU-A update fail. The finally block moves it
            // back even if an assert throws.
            File.Move(served, served + ".gone");
            try
            {
                phone.Do("tap " + odu);
                Assert.Contains("(alert: Error: Pdf Not downloaded", phone.WaitFor("(alert"));
                phone.Do("answer OK");
            }
            finally
            {
                File.Move(served + ".gone", served);
            }
            // Once the Wall mount update succeeds, its button must read Open while ODU-A still
            // reads Update.
            phone.Do("tap " + wallMount);
            screen = phone.WaitFor("[" + wallMount + "] button: Open");
            Assert.Contains("[" + wallMount + "] button: Open", screen);
            Assert.Contains("[" + odu + "] button: Update", screen);
            phone.Stop();
        }

        [Fact]
        public void LimitIsReachedAt25FilesOr50MB()
        {
            var phone = TestHost.StartOn(true);
            string Pdf(int i) => Path.Combine(Helper.Instance.getDocumentsPath(), i + ".pdf");
            for (int i = 1; i <= 24; i++)
                File.WriteAllText(Pdf(i), "x");
            // 24 files stay under the limit, and the 25th reaches it.
            Assert.False(Helper.Instance.isExceed25Files());
            File.WriteAllText(Pdf(25), "x");
            Assert.True(Helper.Instance.isExceed25Files());

            for (int i = 2; i <= 25; i++)
                File.Delete(Pdf(i));
            using (var big = File.OpenWrite(Pdf(1)))
                big.SetLength(50 * 1048576 - 1);
            Assert.False(Helper.Instance.isExceed25Files());
            using (var big = File.OpenWrite(Pdf(1)))
                big.SetLength(50 * 1048576);
            Assert.True(Helper.Instance.isExceed25Files());
            File.Delete(Pdf(1));
            phone.Stop();
        }
    }
}
