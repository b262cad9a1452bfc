/*
 * Keeps home menu rows in SQLite. It reads them unsorted, bulk-inserts and deletes them within
 * transactions, and increments a per-menu counter. Each method holds a static lock for the class,
 * opens a connection on the stored path and closes it in finally. Any exception is logged through
 * GASCall.Track_App_Exception and the console instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using SQLite;

namespace ZenreNex.Data
{
    public class HomeMenuManager
    {
        static readonly object _object = new object();
        string DatabasePath = string.Empty;
        public HomeMenuManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }
        public IEnumerable<HomeMenuTable> GetHomeMenu()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<HomeMenuTable> items = null;
                try
                {
                    items = sQLiteConnection.Query<HomeMenuTable>("select * from HomeMenuTable");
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
        /// Returns the number InsertAll reports, or 0 when the insert or the commit throws.
        /// </summary>
        public int SaveHomeMenu(IEnumerable<HomeMenuTable> item)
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
                    Console.WriteLine("Saving Home Menu Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        public int DeleteHomeMenuAll()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    sQLiteConnection.BeginTransaction();
                    result = sQLiteConnection.DeleteAll<HomeMenuTable>();
                    sQLiteConnection.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Deleting Home Menu Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        /// <summary>
        /// Adds one to Count for the row whose MenuId matches id and returns true once committed.
        /// Any exception, including the one raised when no row matches, is logged and yields false.
        /// </summary>
        public bool UpdateHomeMenu(int id)
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                try
                {
                    sQLiteConnection.BeginTransaction();
                    // The id is bound to the ? placeholder as a parameter. Only the first matching
                    // row is taken, so further rows with the same MenuId are left unchanged.
                    var HomeMenu = sQLiteConnection.Query<HomeMenuTable>("select * from HomeMenuTable where MenuId=?", id).ToList().FirstOrDefault();
                    // A fresh object is built from the fetched row, keeping its ID and MenuName,
                    // with MenuID set from the argument. For example, a Count of 4 is written back
                    // as 5.
                    HomeMenu = new HomeMenuTable { ID = HomeMenu.ID, MenuID = id, MenuName = HomeMenu.MenuName, Count = HomeMenu.Count + 1 };
                    sQLiteConnection.Update(HomeMenu);
                    sQLiteConnection.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Exception Update Home Menu Click : " + ex);
                    return false;
                }
				finally { sQLiteConnection.Close(); }
            }
        }
    }
}
