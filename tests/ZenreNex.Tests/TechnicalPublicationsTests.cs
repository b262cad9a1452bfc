/*
 * Exercises the Technical Publications screens on a test phone: browsing categories and
 * subcategories, opening a document in the viewer, sharing its link, and searching titles with a
 * kept history. Row turns on-screen text into the tap command for its list row, so tests find rows
 * by their text instead of a fixed number.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace ZenreNex.Tests
{
    public class TechnicalPublicationsTests
    {
        /// <summary>The tap command for the list row that shows the text.</summary>
        internal static string Row(string screen, string text)
        {
            string[] lines = screen.Split('\n');
            // Takes the first line holding the text, then walks up to the nearest "row:" line, so
            // text on a row's later lines still finds that row.
            int i = Array.FindIndex(lines, l => l.Contains(text));
            while (!lines[i].Contains("row:"))
                i--;
            // The number in the first square brackets is the row's tap index. If the text or a row
            // line is missing, the array index goes out of range and throws.
            return "tap " + Regex.Match(lines[i], @"\[(\d+)\]").Groups[1].Value;
        }

        [Fact]
        public void SubCategoryDocumentOpensInTheViewerAndItsLinkIsShared()
        {
            var phone = TestHost.StartOn(false);
            string screen = phone.Do("tap Technical Publications");
            screen = phone.Do(Row(screen, "Installation Manuals"));
            Assert.Contains("Multi zone", screen);
            phone.Do("tap search_icon");
            phone.Do("type 1 SZ-9");
            Assert.DoesNotContain("MZ-3", phone.WaitFor("SZ-9 i"));
            phone.Do("type 1 qqq");
            Assert.Contains("Sorry, no document was found matching to\"qqq\".", phone.WaitFor("Sorry"));
            phone.Do("tap Cancel");
            screen = phone.Do("wait 0.3");
            phone.Do(Row(screen, "Single zone"));
            screen = phone.WaitFor("SZ-9");
            Assert.DoesNotContain("MZ-3", screen);

            phone.Do(Row(screen, "SZ-9"));
            screen = phone.WaitFor("web:");
            // The viewer loads a copy of the PDF under TempPdfs whose file name ends with the
            // document's title.
            Assert.Contains("TempPdfs/02012024090000_Single zone unit SZ-9 installation guide.pdf", screen);
            Assert.Contains("(choose:", phone.Do("tap Share"));
            phone.Do("answer Text");
            // Sharing as text opens a URL that ends with the document's served file path.
            Assert.EndsWith("/files/ms-sz-9-install.pdf", phone.Opened[phone.Opened.Count - 1]);
            Assert.Contains("SZ-9", phone.Do("back"));
            phone.Stop();
        }

        [Fact]
        public void SearchMatchesTitlesInAnyCaseAndKeepsAHistoryUntilCleared()
        {
            var phone = TestHost.StartOn(true);
            phone.Do("tap Technical Publications");
            string screen = phone.Do("tap search_icon");
            Assert.DoesNotContain("row:", screen);
            Assert.DoesNotContain("close_icon", screen);

            phone.Do("type 1 odu-A");
            screen = phone.WaitFor("ODU-A serv");
            Assert.Contains("ODU-A inst", screen);
            Assert.DoesNotContain("Wall mount", screen);
            // Submitting the query is what adds it to the search history.
            phone.Do("enter 1");
            phone.Do("tap Cancel");
            phone.Do("wait 0.3");

            screen = phone.Do("tap search_icon");
            // On reopening, the submitted query is listed, and tapping its row runs the search
            // again.
            Assert.Contains("odu-A", screen);
            phone.Do(Row(screen, "odu-A"));
            screen = phone.WaitFor("ODU-A serv");
            Assert.DoesNotContain("Wall mount", screen);

            phone.Do("type 1 zzz");
            Assert.Contains("Sorry, no document was found matching to\"zzz\".", phone.WaitFor("Sorry"));
            phone.Do("tap Cancel");
            phone.Do("wait 0.3");
            phone.Do("tap search_icon");
            // close_icon clears the history, and it stays empty after cancelling and reopening
            // search.
            Assert.DoesNotContain("odu-A", phone.Do("tap close_icon"));
            phone.Do("tap Cancel");
            phone.Do("wait 0.3");
            Assert.DoesNotContain("odu-A", phone.Do("tap search_icon"));
            phone.Do("tap Cancel");

            phone.Do(Row(phone.Do("wait 0.3"), "Installation Manuals"));
            // Search opened and cancelled before the category's documents are read.
            phone.Do("tap search_icon");
            phone.Do("tap Cancel");
            phone.WaitFor("Wall mount");
            phone.Do("tap search_icon");
            phone.Do("type 1 odu");
            // After "odu", Wall mount is filtered out; the next query brings it back, listed after
            // ODU-A inst.
            Assert.DoesNotContain("Wall mount", phone.Do("wait 0.3"));
            phone.Do("type 1 o");
            Assert.Matches("(?s)ODU-A inst.*Wall mount", phone.WaitFor("Wall mount"));
            phone.Stop();
        }
    }
}
