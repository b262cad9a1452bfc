/*
 * Stores trim charge rows in a SQLite database at a path fixed when the object is constructed,
 * with methods to read all rows, insert a batch, delete all rows and count them. Each call opens
 * its own connection and closes it in finally. Every call runs under one static lock shared by all
 * instances, so calls through this class never run at the same time, even for different paths.
 * Failures are reported to GASCall.Track_App_Exception and the console instead of being thrown,
 * and the caller gets null or 0.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreNex
{
    /// <summary>
    /// Row type mapped to the TrimChargeTable table; every data column is stored as a string.
    /// </summary>
    public class TrimChargeTable
    {
        /// <summary>
        /// Marked as an auto-incrementing primary key, so SQLite assigns the value when the row is
        /// inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public string OutdoorUnit { get; set; }
        public string VMDB { get; set; }
        public string V33B { get; set; }
        public string HeatType { get; set; }
        public string TempType { get; set; }
        public string AdditionalValue { get; set; }
    }

    public class TrimChargeManager
    {
        string DatabasePath = string.Empty;
        /// <summary>
        /// Static, so the lock is shared by every TrimChargeManager object rather than held per
        /// database path.
        /// </summary>
        private static readonly object _object = new object();

        public TrimChargeManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }
        public IEnumerable<TrimChargeTable> GetTrimChargeData()
        {
            lock (_object)
            {
                SQLiteConnection connection = new SQLiteConnection(DatabasePath);
                IEnumerable<TrimChargeTable> data = null;
                try
                {
                    // Query returns its rows as a list, so they are read before the finally block
                    // closes the connection.
                    data = connection.Query<TrimChargeTable>("select * from TrimChargeTable");
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    connection.Close();
                }
                // Null rather than an empty sequence if the query failed, so callers must check
                // for it.
                return data;
            }
        }
        public int SaveTrimChargeData(IEnumerable<TrimChargeTable> item)
        {
            lock (_object)
            {
                SQLiteConnection connection = new SQLiteConnection(DatabasePath);
                int rowsAdded = 0;
                try
                {
                    // The insert runs inside an explicit transaction so the batch is committed as
                    // one unit.
                    connection.BeginTransaction();
                    rowsAdded = connection.InsertAll(item);
                    connection.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    Console.WriteLine("Saving TrimCharge Failed " + ex.Message);
                }
                finally
                {
                    connection.Close();
                }
                // Stays 0 if InsertAll throws; otherwise it is the count InsertAll reported.
                return rowsAdded;
            }
        }
        public int DeleteTrimChargeAll()
        {

            lock (_object)
            {
                SQLiteConnection connection = new SQLiteConnection(DatabasePath);
                int rowsDeleted = 0;
                try
                {
                    connection.BeginTransaction();
                    // Removes every row but keeps the table itself.
                    rowsDeleted = connection.DeleteAll<TrimChargeTable>();
                    connection.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    Console.WriteLine("Deleting TrimCharge Failed " + ex.Message);
                }
                finally
                {
                    connection.Close();
                }
                return rowsDeleted;
            }
        }
        public int GetTrimChargeCount()
        {
            lock (_object)
            {
                SQLiteConnection connection = new SQLiteConnection(DatabasePath);
                int count = 0;
                try
                {
                    // Counts rows in SQL rather than loading them.
                    count = connection.ExecuteScalar<int>("select count(*) from TrimChargeTable");
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    connection.Close();
                }
                // Logged on every call, so a 0 here may mean either an empty table or a failed
                // query.
                Console.WriteLine("trimChargeData Count :" + count);
                return count;
            }

        }

    }
}
