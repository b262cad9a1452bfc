using System.IO;
using Xunit;
using static ZenreNex.Tests.TechnicalPublicationsTests;

namespace ZenreNex.Tests
{
    public class MyLibraryTests
    {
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
                Assert.Contains("(alert: No Internet Connection", phone.Do("tap Save"));
                phone.Do("answer OK");
                phone.Do("network on");
                phone.Do("tap Save");
                phone.WaitFor("In My Library");

                phone.Do("network off");
                phone.Do("tap In My Library");
                phone.WaitFor("Open");
                string screen = phone.Do("tap Open");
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
        public void DeleteRemovesTheFileAndTheRecord()
        {
            var phone = OnInstallationManuals();
            phone.Do("tap Save");
            phone.WaitFor("In My Library");
            string file = Helper.Instance.GetFullPdfPath("vrf-odu-a-install.pdf");
            Assert.True(File.Exists(file));
            Assert.Equal(1, Helper.Instance.GetMyDocsCount());

            phone.Do("tap In My Library");
            phone.WaitFor("Delete");
            Assert.DoesNotContain("row:", phone.Do("tap Delete"));
            Assert.False(File.Exists(file));
            Assert.Equal(0, Helper.Instance.GetMyDocsCount());
            Assert.DoesNotContain("In My Library", phone.Do("tap back_icon"));
            Assert.Contains("Service Manuals", phone.Do("back"));
            phone.Stop();
        }

        [Fact]
        public void LimitIsReachedAt25FilesOr50MB()
        {
            var phone = TestHost.StartOn(true);
            string Pdf(int i) => Path.Combine(Helper.Instance.getDocumentsPath(), i + ".pdf");
            for (int i = 1; i <= 24; i++)
                File.WriteAllText(Pdf(i), "x");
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
