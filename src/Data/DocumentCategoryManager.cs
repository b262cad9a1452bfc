/*
 * Reads, bulk-inserts, clears and counts the rows of DocumentCategoryTable in the SQLite database
 * whose path is given to the constructor. Each method opens its own connection, runs one operation
 * while holding a static lock, and closes the connection in a finally block. Failures are sent to
 * GASCall.Track_App_Exception and the console and then swallowed. Callers therefore get a default
 * result instead of an exception: null from the read, 0 from the insert, delete and count. No call
 * order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using SQLite;

namespace ZenreNex.Data
{
    public class DocumentCategoryManager
    {
        /// <summary>
        /// Static, so every instance of this manager shares one lock, even instances with different
        /// paths; DocumentSubCategoryManager has its own lock, so the two classes do not block each
        /// other.
        /// </summary>
        static object _object = new object();
        string DatabasePath = string.Empty;

        public DocumentCategoryManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        /// <summary>
        /// Gets the document category.
        /// </summary>
        /// <returns>The document category.</returns>
        public IEnumerable<DocumentCategoryTable> GetDocumentCategory()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                IEnumerable<DocumentCategoryTable> tableData = null;

                try
                {
                    tableData = db.Query<DocumentCategoryTable>("select * from DocumentCategoryTable");
                    // OrderBy is deferred and sorts the rows already read into memory, so it runs
                    // when the caller enumerates, after the connection is closed, and again on
                    // each enumeration.
                    tableData = tableData.OrderBy(arg => arg.Category);
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    db.Close();
                }
                // Stays null if the query threw, so callers must check for null before
                // enumerating.
                return tableData;
            }
        }

        /// <summary>
        /// Saves the document category.
        /// </summary>
        /// <returns>The document category.</returns>
        /// <param name="item">Item.</param>
        public int SaveDocumentCategory(IEnumerable<DocumentCategoryTable> item)
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int tableData = 0;

                try
                {
                    // The insert runs inside a transaction. If InsertAll throws, Commit is skipped
                    // and the connection closes with the transaction still open, so SQLite
                    // discards the whole batch and the method returns 0.
                    db.BeginTransaction();
                    // Returns the number of rows inserted, so passing 5 items that all succeed
                    // gives 5, and an empty sequence gives 0.
                    tableData = db.InsertAll(item);
                    db.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Saving DocumentCategory Failed " + ex.Message);
                }
                finally
                {
                    db.Close();
                }
                return tableData;
            }
        }

        /// <summary>
        /// Deletes the document category all.
        /// </summary>
        /// <returns>The document category all.</returns>
        public int DeleteDocumentCategoryAll()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int tableData = 0;

                try
                {
                    db.BeginTransaction();
                    // Returns how many rows were removed. A table that is already empty gives 0,
                    // the same value a failure gives.
                    tableData = db.DeleteAll<DocumentCategoryTable>();
                    db.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Deleting DocumentCategory Failed " + ex.Message);
                }
                finally
                {
                    db.Close();
                }
                return tableData;
            }
        }

        /// <summary>
        /// Gets the document category count.
        /// </summary>
        /// <returns>The document category count.</returns>
        public int GetDocumentCategoryCount()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int count = 0;

                try
                {
                    // A result of 0 can mean either an empty table or a failed query, because
                    // count starts at 0 and the catch leaves it unchanged.
                    count = db.ExecuteScalar<int>("select count(*) from DocumentCategoryTable");
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    db.Close();
                }
                System.Console.WriteLine("documentCategory Count :" + count.ToString());
                return count;
            }
        }
    }
}
