/*
 * Checks how the app fills and merges its two SQLite databases, one per line (pid 0 and 1), from
 * the JSON the test server serves. Tests start phones, edit served files in place and restore them
 * in finally blocks. They then compare database rows or screen text with what is served. Db and
 * Served map a pid to the phone's database and to a served file, and Kinds ties each served file
 * to its key column and tables. App.isUpdateComplete and the shared preferences are read directly
 * to tell whether a sync finished.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SQLite;
using Xunit;
using ZenreNex.Data.BL;

namespace ZenreNex.Tests
{
    public class SyncTests
    {
        // served file, its key, the tables the app keeps it in
        static readonly string[] Kinds =
        {
            "announcements AnnouncementID AnnouncementTable", "videos VideoID VideoTable", "documents DocumentID DocumentTable",
            "errorcodecategories CategoryId ErrorCodeCategoryTable", "errorcodes ErrorCodeID ErrorCodeTable",
            "documentcategories CategoryID DocumentCategoryTable", "documentsubcategories SubCategoryID DocumentSubCategoryTable",
            "quickreferences QuickReferenceId QRCategoryTable",
            "quickreferencecontent QuickReferenceId QROneColumnStepTable,QRTwoColumnStepTable,QRImagePdfTable",
        };

        /// <summary>
        /// pid 0 opens VRFSQLite.db3 and any other pid opens MSSQLite.db3, both under the phone's
        /// Documents folder.
        /// </summary>
        static SQLiteConnection Db(Device.Phone phone, int pid) =>
            new SQLiteConnection(Path.Combine(phone.Folder, "Documents", pid == 0 ? "VRFSQLite.db3" : "MSSQLite.db3"), true);

        /// <summary>
        /// Served files sit under DataFolder in one subfolder per pid; for example, pid 1's
        /// "documents" is 1/documents.json.
        /// </summary>
        static string Served(int pid, string file) => Path.Combine(TestHost.DataFolder, pid.ToString(), file + ".json");

        [Fact]
        public void FirstStartFillsEachDatabaseWithWhatIsServedForItsPid()
        {
            var phone = TestHost.Start();
            phone.Do("tap VRF");
            TestHost.WaitSynced(phone);
            foreach (int pid in new[] { 0, 1 })
            {
                using (var db = Db(phone, pid))
                {
                    foreach (string[] kind in Kinds.Select(k => k.Split(' ')))
                    {
                        // A file the server lacks for this pid counts as an empty list, so its
                        // tables must be empty too.
                        var served = File.Exists(Served(pid, kind[0])) ? JArray.Parse(File.ReadAllText(Served(pid, kind[0]))) : new JArray();
                        // For the last Kinds entry the three content tables are read as one column
                        // with "union all", so keys repeated across tables all stay in the
                        // comparison.
                        var stored = db.QueryScalars<long>(string.Join(" union all ", kind[2].Split(',').Select(t => "select " + kind[1] + " from " + t)));
                        // Both sides are sorted, so only the set of keys with their repeats must
                        // match, not the insert order.
                        Assert.Equal(served.Select(o => (long)o[kind[1]]).OrderBy(k => k), stored.OrderBy(k => k));
                    }
                    // Trim charge rows are expected only in pid 0's database.
                    Assert.Equal(pid == 0, db.Table<TrimChargeTable>().Count() > 0);
                }
                Assert.NotEqual(DateTime.MinValue, App.sharedPreference.GetDateTime(VRFConstants.LastSyncDateKey, pid));
            }
            phone.Stop();
        }

        [Fact]
        public void NextStartMergesChangedAndDeletedItems()
        {
            var phone = TestHost.Start();
            phone.Do("tap VRF");
            TestHost.WaitSynced(phone);
            // The first run is stopped before the served files change, so its sync uses the
            // original data.
            phone.Stop();
            string[] files = { Served(0, "announcements"), Served(1, "documentsubcategories") };
            string[] saved = files.Select(File.ReadAllText).ToArray();
            try
            {
                // Changed items are stamped one second ahead of now in the sortable "s" format, so
                // they are later than the first run's sync time.
                string stamp = DateTime.UtcNow.AddSeconds(1).ToString("s");
                var announcements = JArray.Parse(saved[0]);
                announcements[0]["AnnouncementTitle"] = "Price list updated";
                // The item stays in the array and is only flagged, which is how this test serves a
                // deletion.
                announcements[2]["IsDeleted"] = true;
                announcements[0]["UpdatedDate"] = announcements[2]["UpdatedDate"] = stamp;
                // one added as one is deleted: the merge takes in new items too
                var added = (JObject)announcements[1].DeepClone();
                added["AnnouncementID"] = 104;
                added["AnnouncementTitle"] = "Training dates announced";
                added["UpdatedDate"] = stamp;
                announcements.Add(added);
                File.WriteAllText(files[0], announcements.ToString());
                var subCategories = JArray.Parse(saved[1]);
                subCategories[1]["SubCategoryName"] = "Multi zone systems";
                subCategories[1]["UpdatedDate"] = stamp;
                File.WriteAllText(files[1], subCategories.ToString());

                // Starting on the first phone's folder reuses its databases, so this start merges
                // into them instead of loading afresh.
                var again = TestHost.Start(phone.Folder);
                Assert.Contains("Price list updated", again.WaitFor("Price list updated"));
                TestHost.WaitSynced(again);
                again.Do("tap Announcements");
                string list = again.WaitFor("Price list updated");
                Assert.Contains("Service bulletin", list);
                Assert.Contains("Training dates announced", again.WaitFor("Training dates announced"));
                // The deleted item and the old title of the changed one must both be gone from the
                // list.
                Assert.DoesNotContain((string)announcements[2]["AnnouncementTitle"], list);
                Assert.DoesNotContain((string)JArray.Parse(saved[0])[0]["AnnouncementTitle"], list);
                // pid 1's subcategories must hold the renamed row and the untouched one, keyed 21
                // and 22 and sorted as strings.
                using (var db = Db(again, 1))
                    Assert.Equal(new[] { "21 Single zone", "22 Multi zone systems" },
                        db.Table<DocumentSubCategoryTable>().ToList().Select(s => s.SubCategoryID + " " + s.SubCategoryName).OrderBy(s => s));
                again.Stop();
            }
            finally
            {
                File.WriteAllText(files[0], saved[0]);
                File.WriteAllText(files[1], saved[1]);
            }
        }

        [Fact]
        public void StartWithoutNetworkLoadsNothingUntilResumedOnline()
        {
            // The network flag is static, so the finally block turns it back on for the tests that
            // follow.
            Android.Net.ConnectivityManager.NetworkOn = false;
            try
            {
                var phone = TestHost.Start();
                phone.Do("tap VRF");
                phone.Do("wait 1");
                foreach (int pid in new[] { 0, 1 })
                    using (var db = Db(phone, pid))
                        Assert.Equal(0, db.Table<AnnouncementTable>().Count() + db.Table<DocumentTable>().Count());
                // Pausing, turning the network on and resuming must start the sync that was
                // skipped at launch.
                phone.Do("pause");
                phone.Do("network on");
                phone.Do("resume");
                TestHost.WaitSynced(phone);
                using (var db = Db(phone, 0))
                    Assert.Equal(JArray.Parse(File.ReadAllText(Served(0, "announcements"))).Count, db.Table<AnnouncementTable>().Count());
                phone.Stop();
            }
            finally
            {
                Android.Net.ConnectivityManager.NetworkOn = true;
            }
        }

        [Fact]
        public void FirstStartRetriesADownloadThatFailedOnceResumed()
        {
            TestHost.EnsureServer();
            string file = Served(0, "documents"), saved = File.ReadAllText(file);
            try
            {
                File.WriteAllText(file, "not json"); // the server answers 500
                var phone = TestHost.Start();
                phone.Do("tap VRF");
                // Polls for up to 20 seconds, sending "wait 0.05" each round. It stops early once
                // pid 0 completes or sets its IsFirstTimeQRDBCleared preference.
                for (var until = DateTime.UtcNow.AddSeconds(20); !App.isUpdateComplete[0]
                    && !App.sharedPreference.GetBool("IsFirstTimeQRDBCleared", 0) && DateTime.UtcNow < until;)
                    phone.Do("wait 0.05");
                // After the failed download, pid 0 is still incomplete and its last sync date is
                // still DateTime.MinValue, so no sync point was stored.
                Assert.False(App.isUpdateComplete[0]);
                Assert.Equal(DateTime.MinValue, App.sharedPreference.GetDateTime(VRFConstants.LastSyncDateKey, 0));
                // With the file restored, the pause and resume pair is what retries the load; the
                // document count must then equal the served array's length.
                File.WriteAllText(file, saved);
                phone.Do("pause");
                phone.Do("resume");
                TestHost.WaitSynced(phone);
                using (var db = Db(phone, 0))
                    Assert.Equal(JArray.Parse(saved).Count, db.Table<DocumentTable>().Count());
                phone.Stop();
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void NextStartInAnotherCultureKeepsItsSyncPointUntilASyncSucceeds()
        {
            TestHost.EnsureServer();
            // The current culture is process-wide, so it is saved here and put back in finally.
            var culture = CultureInfo.CurrentCulture;
            string file = Served(0, "announcements"), saved = File.ReadAllText(file);
            try
            {
                // The whole first sync runs under Japanese culture, so the sync date is written
                // and read back under it.
                CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
                var phone = TestHost.Start();
                phone.Do("tap VRF");
                TestHost.WaitSynced(phone);
                phone.Stop();
                DateTime synced = App.sharedPreference.GetDateTime(VRFConstants.LastSyncDateKey, 0);
                File.WriteAllText(file, "not json");
                var again = TestHost.Start(phone.Folder);
                // Waits up to 10 seconds for pid 1, which still syncs, then one second more for
                // pid 0's failed attempt to end.
                for (var until = DateTime.UtcNow.AddSeconds(10); !App.isUpdateComplete[1] && DateTime.UtcNow < until;)
                    again.Do("wait 0.05");
                again.Do("wait 1");
                // pid 0 must stay incomplete, and its sync point must read back unchanged, so a
                // failed sync does not move it.
                Assert.False(App.isUpdateComplete[0]);
                Assert.Equal(synced, App.sharedPreference.GetDateTime(VRFConstants.LastSyncDateKey, 0));
                var announcements = JArray.Parse(saved);
                announcements[0]["AnnouncementTitle"] = "Price list updated";
                // This stamp is later than the kept sync point, so the next sync must pick the
                // change up.
                announcements[0]["UpdatedDate"] = DateTime.UtcNow.AddSeconds(1).ToString("s");
                File.WriteAllText(file, announcements.ToString());
                again.Do("pause");
                again.Do("resume");
                TestHost.WaitSynced(again);
                using (var db = Db(again, 0))
                    Assert.Contains("Price list updated", db.Table<AnnouncementTable>().ToList().Select(a => a.AnnouncementTitle));
                again.Stop();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void MergeKeepsAPendingDocumentUpdateAndAFailedOpenLeavesTheLockFree()
        {
            // A throwaway database with a unique name in the temp folder holds document 7 and a
            // downloaded copy of it with the same link.
            string path = Path.Combine(Path.GetTempPath(), "zenrenex-merge-" + Guid.NewGuid().ToString("N") + ".db3");
            using (var db = new SQLiteConnection(path, true))
            {
                db.CreateTable<DocumentTable>();
                db.CreateTable<DownloadedDocumentsTable>();
                db.Insert(new DocumentTable { DocumentID = 7, DocumentLink = "files/a.pdf" });
                db.Insert(new DownloadedDocumentsTable { DocumentID = 7, DocumentLink = "files/a.pdf" });
            }
            var manager = new LastTimeSyncManager(path);
            // The same link change is merged twice, and afterwards the downloaded copy must still
            // be marked as having an update, so a repeated merge must not clear it.
            Assert.True(manager.UpdateDocuments(new[] { new DocumentTable { DocumentID = 7, DocumentLink = "files/b.pdf" } }));
            Assert.True(manager.UpdateDocuments(new[] { new DocumentTable { DocumentID = 7, DocumentLink = "files/b.pdf" } }));
            using (var db = new SQLiteConnection(path, true))
                Assert.True(db.Table<DownloadedDocumentsTable>().Single().IsUpdateAvailable);

            // This manager points at a file inside a folder that is never created, so its
            // UpdateVideos call must throw.
            var unopened = new LastTimeSyncManager(Path.Combine(Path.GetTempPath(), "zenrenex-none-" + Guid.NewGuid().ToString("N"), "x.db3"));
            Assert.ThrowsAny<Exception>(() => unopened.UpdateVideos(new VideoTable[0]));
            // The working manager's call runs on a pool thread; if the throw above had left the
            // lock held, it would block, and Wait would return false after 5000 ms.
            Assert.True(Task.Run(() => manager.UpdateVideos(new VideoTable[0])).Wait(5000), "the sync lock stayed held");
        }
    }
}
