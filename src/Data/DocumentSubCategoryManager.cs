/*
 * Reads, filters by category, bulk-inserts, clears and counts the rows of DocumentSubCategoryTable
 * in the SQLite database whose path is given to the constructor. Every method opens a fresh
 * connection inside a lock on a static object, performs a single operation and closes the
 * connection in finally. Exceptions are reported through GASCall.Track_App_Exception and the
 * console and are not rethrown. Reads therefore return null on failure, while insert, delete and
 * count return 0. No calls need to happen in any particular order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using SQLite;

namespace ZenreNex.Data
{
    public class DocumentSubCategoryManager
    {
        /// <summary>
        /// Shared by all instances of this class only. It is a separate object from
        /// DocumentCategoryManager's lock, so a category operation and a subcategory operation on
        /// the same file can run at the same time.
        /// </summary>
        static object _object = new object();
        string DatabasePath = string.Empty;

        public DocumentSubCategoryManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        /// <summary>
        /// Gets the document sub category.
        /// </summary>
        /// <returns>The document sub category.</returns>
        public IEnumerable<DocumentSubCategoryTable> GetDocumentSubCategory()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                IEnumerable<DocumentSubCategoryTable> tableData = null;

                try
                {
                    tableData = db.Query<DocumentSubCategoryTable>("select * from DocumentSubCategoryTable");
                    // Sorts in memory and is deferred, so the ordering is applied lazily when the
                    // caller iterates the result.
                    tableData = tableData.OrderBy(arg => arg.SubCategoryName);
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
                // Null when the query failed. It is an empty sequence, not null, when the table
                // simply has no rows.
                return tableData;
            }
        }

        /// <summary>
        /// Gets the document sub category by category.
        /// </summary>
        /// <returns>The document sub category by category.</returns>
        /// <param name="categoryId">Category identifier.</param>
        public IEnumerable<DocumentSubCategoryTable> GetDocumentSubCategoryByCategory(string categoryId)
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                IEnumerable<DocumentSubCategoryTable> tableData = null;

                try
                {
                    // categoryId is passed as a bound parameter rather than concatenated into the
                    // SQL. A null categoryId matches no rows, because CategoryID=NULL is never
                    // true in SQL, so the result is empty rather than an error.
                    tableData = db.Query<DocumentSubCategoryTable>("select * from DocumentSubCategoryTable where CategoryID=?", categoryId);
                    tableData = tableData.OrderBy(arg => arg.SubCategoryName);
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
                // Callers must distinguish this null failure case from an empty sequence meaning
                // no subcategories for that category.
                return tableData;
            }
        }

        /// <summary>
        /// Saves the document sub category.
        /// </summary>
        /// <returns>The document sub category.</returns>
        /// <param name="item">Item.</param>
        public int SaveDocumentSubCategory(IEnumerable<DocumentSubCategoryTable> item)
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int tableData = 0;

                try
                {
                    // Wrapping the inserts in one transaction makes the batch all-or-nothing. If
                    // any insert throws, Commit is never reached and closing the connection
                    // discards the uncommitted rows.
                    db.BeginTransaction();
                    // The returned count is the number of rows actually inserted, for example 3
                    // for a three-item sequence.
                    tableData = db.InsertAll(item);
                    db.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Saving DocumentSubCategory Failed " + ex.Message);
                }
                finally
                {
                    db.Close();
                }
                return tableData;
            }
        }

        /// <summary>
        /// Deletes the document sub category all.
        /// </summary>
        /// <returns>The document sub category all.</returns>
        public int DeleteDocumentSubCategoryAll()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int tableData = 0;

                try
                {
                    db.BeginTransaction();
                    // Clears the whole table regardless of category. The return value is the
                    // number of rows deleted.
                    tableData = db.DeleteAll<DocumentSubCategoryTable>();
                    db.Commit();
                }
                catch (Exception ex)
                {
                    GASCall.Track_App_Exception(ex.ToString());
                    System.Console.WriteLine("Deleting DocumentSubCategory Failed " + ex.Message);
                }
                finally
                {
                    db.Close();
                }
                return tableData;
            }
        }

        /// <summary>
        /// Gets the document sub category count.
        /// </summary>
        /// <returns>The document sub category count.</returns>
        public int GetDocumentSubCategoryCount()
        {
            lock (_object)
            {
                var db = new SQLiteConnection(DatabasePath, true);
                int count = 0;

                try
                {
                    // Returns 0 both for an empty table and on failure, since the catch leaves
                    // count at its initial value.
                    count = db.ExecuteScalar<int>("select count(*) from DocumentSubCategoryTable");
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
                // Logged after the connection has closed, so a failed query still prints a count
                // of 0.
                System.Console.WriteLine("documentSubCategory Count :" + count.ToString());
                return count;
            }
        }
    }
}
