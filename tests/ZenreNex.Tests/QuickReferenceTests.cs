/*
 * Drives the app's Quick Reference screens on a test phone through text commands. A two-column
 * entry and an image entry must show their content. An entry served with no content must raise an
 * alert and return to the list. The second test edits the served JSON and restores it in a finally
 * block.
 */
using System.IO;
using Xunit;

namespace ZenreNex.Tests
{
    public class QuickReferenceTests
    {
        [Fact]
        public void TwoColumnAndImageQuickReferencesShowTheirContent()
        {
            var phone = TestHost.StartOn(true);
            Assert.Contains("Pipe sizes", phone.Do("tap Quick Reference"));
            phone.Do("tap 3");
            string rows = phone.WaitFor("ODU-A 6 ton");
            Assert.Contains("Liquid / gas line", rows);
            Assert.Contains("3/8 / 5/8", rows);
            Assert.Contains("Sizes in inches.", rows);

            phone.Do("back");
            // The image is expected at this temp path, and its bytes must match the served file
            // byte for byte.
            string image = Helper.Instance.GetFullTempImageFilePath("vrf-odu-a-nameplate.png");
            phone.Do("tap 5");
            Assert.Contains("web: image: file://" + image + "\n", phone.WaitFor("web: image"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestHost.DataFolder, "files", "vrf-odu-a-nameplate.png")), File.ReadAllBytes(image));
            phone.Stop();
        }

        [Fact]
        public void QuickReferenceWithoutContentAlertsAndGoesBack()
        {
            TestHost.EnsureServer();
            string file = Path.Combine(TestHost.DataFolder, "0", "quickreferences.json");
            string saved = File.ReadAllText(file);
            // Appends entry 505 to the served array by cutting off the closing bracket; it has
            // only category data, so opening it finds nothing to show.
            File.WriteAllText(file, saved.TrimEnd().TrimEnd(']') + ",{\"QuickReferenceId\":505,\"QuickReferenceCategory\":\"Twostepcolumn\",\"CategoryName\":\"Torque chart\",\"CategoryType\":\"Twostepcolumn\",\"UpdatedDate\":\"2024-03-01T09:00:00\",\"IsDeleted\":false}]");
            try
            {
                var phone = TestHost.StartOn(true);
                Assert.Contains("Torque chart", phone.Do("tap Quick Reference"));
                string screen = phone.Do("tap 6");
                // After the alert the list is back on screen, which is why "Pipe sizes" must be
                // visible in the same screen text.
                Assert.Contains("(alert: Quick Reference Error", screen);
                Assert.Contains("Pipe sizes", screen);
                phone.Stop();
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
