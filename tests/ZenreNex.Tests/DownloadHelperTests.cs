/*
 * Calls DownloadHelper.DownloadFile against the /files/ address built from ZENRENEX_BASE_URL. An
 * existing PDF must arrive byte for byte, and a missing one must call the failure callback and
 * leave no file behind.
 */
using System;
using System.IO;
using Xunit;

namespace ZenreNex.Tests
{
    public class DownloadHelperTests
    {
        [Fact]
        public void ServedFileIsWrittenAndAMissingOneReportsFailure()
        {
            var phone = TestHost.Start();
            string files = new Uri(new Uri(Environment.GetEnvironmentVariable("ZENRENEX_BASE_URL")), "/files/").ToString();
            string folder = Path.Combine(phone.Folder, "downloads");
            bool done = false;
            string failure = null;

            DownloadHelper.DownloadFile(files + "vrf-odu-a-install.pdf", "a.pdf", folder, () => done = true, msg => failure = msg);
            DownloadHelper.DownloadFile(files + "no-such-file.pdf", "b.pdf", folder, () => { }, msg => failure = msg);
            var until = DateTime.UtcNow.AddSeconds(10);
            // Both downloads complete asynchronously. The loop advances the phone in 0.05 s steps
            // until the success flag and the failure message are both set, giving up after 10 s of
            // real time so the asserts show which one never came.
            while ((!done || failure == null) && DateTime.UtcNow < until)
                phone.Do("wait 0.05");

            Assert.True(done);
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestHost.DataFolder, "files", "vrf-odu-a-install.pdf")), File.ReadAllBytes(Path.Combine(folder, "a.pdf")));
            Assert.NotNull(failure);
            Assert.False(File.Exists(Path.Combine(folder, "b.pdf")));
            TestHost.WaitSynced(phone);
            phone.Stop();
        }
    }
}
