/*
 * Reads, bulk-inserts, wipes and counts announcement rows in a SQLite database whose file path is
 * given once at construction. Each method takes a class-wide lock, opens its own connection, runs
 * one query or transaction and closes the connection in a finally block, so no connection outlives
 * a call. Failures are reported through GASCall.Track_App_Exception and the console and are not
 * rethrown. Callers get null from queries and 0 from writes and counts instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using SQLite;
namespace ZenreNex.Data
{
    public class AnnouncementManager
    {
        /// <summary>
        /// Static, so every AnnouncementManager instance serializes on one lock. The other manager
        /// classes hold their own locks, so their calls are not serialized against these.
        /// </summary>
        static readonly object _object = new object();
        string DatabasePath = string.Empty;
        public AnnouncementManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }
        /// <summary>
        /// Returns all rows sorted by SQL with the oldest AnnouncementDate first, or null if the
        /// query fails.
        /// </summary>
        public IEnumerable<AnnouncementTable> GetAnnouncements()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<AnnouncementTable> items = null;
                try
                {
                    items = sQLiteConnection.Query<AnnouncementTable>("select * from AnnouncementTable ORDER BY AnnouncementDate");
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return items;
            }
        }
        public IEnumerable<AnnouncementTable> GetTop3Announcements()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<AnnouncementTable> items = null;
                try
                {
                    items = sQLiteConnection.Query<AnnouncementTable>("select * from AnnouncementTable");
                    // Rows come back unsorted and are ordered in memory, newest AnnouncementDate
                    // first with UpdatedDate breaking ties, then cut to three. With five rows the
                    // three newest are returned; with two rows both are.
                    items = items.OrderByDescending(arg => arg.AnnouncementDate).ThenByDescending(arg => arg.UpdatedDate).Take(3);
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return items;
            }
        }
        /// <summary>
        /// Returns a growing prefix rather than a single page. pageNo 1 yields up to 10 rows and
        /// pageNo 2 up to 20, so the caller gets all earlier pages again; pageNo 0 or below yields
        /// an empty sequence.
        /// </summary>
        public IEnumerable<AnnouncementTable> GetAnnouncementSet(int pageNo)
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<AnnouncementTable> items = null;
                try
                {
                    int noOfItems = 10 * pageNo;
                    items = sQLiteConnection.Query<AnnouncementTable>("select * from AnnouncementTable");
                    items = items.OrderByDescending(arg => arg.AnnouncementDate).ThenByDescending(arg => arg.UpdatedDate).Take(noOfItems);
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return items;
            }
        }
        /// <summary>
        /// Inserts all given rows in one transaction and returns the count InsertAll reports. If it
        /// throws, Commit is skipped, the error is logged and 0 is returned.
        /// </summary>
        public int SaveAnnouncements(IEnumerable<AnnouncementTable> item)
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    sQLiteConnection.BeginTransaction();
                    result = sQLiteConnection.InsertAll(item);
                    sQLiteConnection.Commit();
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Saving Announcement Failed "+ ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        /// <summary>
        /// Removes every announcement row inside a transaction and returns the deleted count, or 0
        /// on failure.
        /// </summary>
        public int DeleteAnnouncementAll()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    sQLiteConnection.BeginTransaction();
                    result = sQLiteConnection.DeleteAll<AnnouncementTable>();
                    sQLiteConnection.Commit();
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Deleting Announcement Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        public int GetAnnouncementsCount()
        {
            lock (_object)
            {
                int result = 0;
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                try
                {
                    // A failed query leaves result at 0, which is still logged and returned, so 0
                    // does not distinguish an empty table from an error.
                    result = sQLiteConnection.ExecuteScalar<int>("select count(*) from AnnouncementTable");
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                Console.WriteLine("Announcement Count :"+result.ToString());
                return result;
            }
        }
    }
}
