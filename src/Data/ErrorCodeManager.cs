/*
 * Reads and writes ErrorCodeTable rows in the SQLite database at the path given to the
 * constructor. Each method takes the same lock and opens a new connection, runs one query or
 * transaction, and closes the connection in finally. Failures never reach the caller. Queries
 * return null or 0 and write to the console, and most also log through GASCall. This lets callers
 * count, clear and reload the table, list all rows or distinct categories, and look up one code
 * within a category.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;

namespace ZenreNex.Data
{
    public class ErrorCodeManager
    {
        /// <summary>
        /// This lock is static, so it covers every instance, and calls from all managers run one at
        /// a time.
        /// </summary>
        static readonly object _object = new object();
        private string DatabasePath = string.Empty;

        public ErrorCodeManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        public IEnumerable<ErrorCodeTable> GetErrorCodes()
        {
            lock (_object)
            {
                // Each call opens its own connection and closes it in finally, so no connection
                // outlives the call.
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                IEnumerable<ErrorCodeTable> result = null;
                try
                {
                    result = conn.Query<ErrorCodeTable>("select * from ErrorCodeTable");
                }
                catch (System.Exception ex)
                {
                    // On failure the method returns null instead of throwing.
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
                return result;
            }
        }

        public IEnumerable<ErrorCodeTable> GetErrorCodeCategory()
        {
            lock (_object)
            {
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                IEnumerable<ErrorCodeTable> result = null;
                try
                {
                    // Only CategoryId and Category are selected, so the other properties of each
                    // returned row keep their default values.
                    result = conn.Query<ErrorCodeTable>("select distinct CategoryId,Category from ErrorCodeTable");
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
                return result;
            }
        }

        public ErrorCodeTable GetErrorCodeBySearch(string errorCode, int categoryId)
        {
            lock (_object)
            {
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                ErrorCodeTable result = null;
                try
                {
                    // The code is lowered on both sides to compare without regard to case.
                    // FirstOrDefault returns null when no row matches, and a null errorCode makes
                    // ToLower throw, which is caught and logged.
                    result = conn.Query<ErrorCodeTable>("select * from ErrorCodeTable where lower(ErrorCodes)=? and CategoryId=? COLLATE NOCASE", errorCode.ToLower(), categoryId).FirstOrDefault();
                }
                catch (System.Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
                return result;
            }
        }

        public int SaveErrorCodes(IEnumerable<ErrorCodeTable> item)
        {
            lock (_object)
            {
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    // The insert runs inside a transaction. On failure the commit is skipped and 0
                    // is returned.
                    conn.BeginTransaction();
                    result = conn.InsertAll(item);
                    conn.Commit();
                }
                catch (System.Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Saving Error Code Failed " + ex.Message);
                }
                finally
                {
                    conn.Close();
                }
                return result;
            }
        }

        public int DeleteErrorCodeAll()
        {
            lock (_object)
            {
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                int result = 0;
                try
                {
                    conn.BeginTransaction();
                    // Returns the number of rows deleted, or 0 on failure.
                    result = conn.DeleteAll<ErrorCodeTable>();
                    conn.Commit();
                }
                catch (System.Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Deleting ErrorCode Failed " + ex.Message);
                }
                finally
                {
                    conn.Close();
                }
                return result;
            }
        }

        public int GetErrorCodesCount()
        {
            lock (_object)
            {
                SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(DatabasePath);
                int count = 0;

                try
                {
                    // The count stays 0 if the query fails.
                    count = conn.ExecuteScalar<int>("select count(*) from ErrorCodeTable");
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    conn.Close();
                }

                System.Console.WriteLine("Errorcode Count :" + count);
                return count;
            }
        }
    }
}
