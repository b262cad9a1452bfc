/*
 * Reads, pages, bulk-inserts, deletes and counts video rows in a SQLite file whose path the
 * constructor stores. Each method locks a static object shared by all VideoManager instances,
 * opens a connection, does one query or transaction and closes it in finally. Exceptions are sent
 * to GASCall.Track_App_Exception and the console and are swallowed. On failure, reads return null
 * and writes or counts return 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using SQLite;
namespace ZenreNex.Data
{
    public class VideoManager
    {
        /// <summary>
        /// A lock shared by every instance, so video calls run one at a time whatever path each
        /// manager holds.
        /// </summary>
        static readonly object _object = new object();
        string DatabasePath = string.Empty;
        public VideoManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }
        public IEnumerable<VideoTable> GetVideos()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<VideoTable> items = null;
                try
                {
                    items = sQLiteConnection.Query<VideoTable>("select * from VideoTable");
                    // Sorted in memory with the newest UpdatedDate first. If the query fails this
                    // step is skipped and null is returned.
                    items = items.OrderByDescending(arg => arg.UpdatedDate);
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
        /// Returns the 10 × pageNo newest videos, not just one page. pageNo 3 gives up to 30 rows,
        /// and pageNo 0 or below gives none.
        /// </summary>
        public IEnumerable<VideoTable> GetVideosSet(int pageNo)
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<VideoTable> items = null;
                try
                {
                    int noOfItems = 10 * pageNo;
                    items = sQLiteConnection.Query<VideoTable>("select * from VideoTable");
                    items = items.OrderByDescending(arg => arg.UpdatedDate).Take(noOfItems);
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
        /// Inserts all rows under one transaction, and the returned count comes from InsertAll. Any
        /// exception before Commit is logged and yields 0.
        /// </summary>
        public int SaveVideos(IEnumerable<VideoTable> item)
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
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Saving Videos Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        /// <summary>
        /// Clears the whole video table in a transaction and returns the number of deleted rows, or
        /// 0 if that fails.
        /// </summary>
        public int DeleteVideoAll()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    sQLiteConnection.BeginTransaction();
                    result = sQLiteConnection.DeleteAll<VideoTable>();
                    sQLiteConnection.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Deleting Video Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        public int GetVideosCount()
        {
            lock (_object)
            {
                int result = 0;
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                try
                {
                    result = sQLiteConnection.ExecuteScalar<int>("select count(*) from VideoTable");
                }
                catch(Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                // Logged even after a failure, when it prints 0 just as for an empty table.
                Console.WriteLine("Video Count :" + result.ToString());
                return result;
            }
        }
    }
}
