/*
 * Stores error code categories in SQLite at the path given at construction. It reads them sorted
 * by Category, bulk-inserts them inside a transaction, deletes all rows and counts them. Each call
 * locks a static object shared by all instances, opens a fresh connection and closes it in
 * finally. Errors go to GASCall.Track_App_Exception and the console, leaving a null or 0 result.
 */
using System;
using System.Collections.Generic;
using ZenreNex.Data.BL;
using SQLite;
using System.Linq;
namespace ZenreNex.Data
{
    public class ErrorCodeCategoryManager
    {
        /// <summary>
        /// One lock for the whole class, shared by every instance, so two managers built with
        /// different paths still run one call at a time.
        /// </summary>
        static readonly object _object = new object();
        string DatabasePath = string.Empty;
        public ErrorCodeCategoryManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }
        public IEnumerable<ErrorCodeCategoryTable> GetErrorCodeCategory()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                IEnumerable<ErrorCodeCategoryTable> items = null;
                try
                {
                    items = sQLiteConnection.Query<ErrorCodeCategoryTable>("select * from ErrorCodeCategoryTable");
                    // Sorting is applied in memory after the query. A failed query leaves items
                    // null and skips this line, so callers must handle null.
                    items = items.OrderBy(arg => arg.Category);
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
        /// Returns the inserted count from InsertAll, or 0 if the insert or the commit throws.
        /// </summary>
        public int SaveErrorCodeCategory(IEnumerable<ErrorCodeCategoryTable> item)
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
                    Console.WriteLine("Saving ErrorCodeCategory Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        /// <summary>
        /// Deletes every category row in one transaction and returns how many were removed, or 0 on
        /// error.
        /// </summary>
        public int DeleteErrorCodeCategoryAll()
        {
            lock (_object)
            {
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    sQLiteConnection.BeginTransaction();
                    result = sQLiteConnection.DeleteAll<ErrorCodeCategoryTable>();
                    sQLiteConnection.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine("Deleting ErrorCodeCategory Failed " + ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                return result;
            }
        }
        public int GetErrorCodeCategoryCount()
        {
            lock (_object)
            {
                int result = 0;
                SQLiteConnection sQLiteConnection = new SQLiteConnection(DatabasePath);
                try
                {
                    // A failing query leaves result at 0, which is logged and returned just as for
                    // an empty table.
                    result = sQLiteConnection.ExecuteScalar<int>("select count(*) from ErrorCodeCategoryTable");
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString(), false);
                    Console.WriteLine(ex.Message);
                }
				finally { sQLiteConnection.Close(); }
                Console.WriteLine("erroCodeCategory Count :" + result.ToString());
                return result;
            }
        }
    }
}
