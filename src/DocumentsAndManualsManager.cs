/*
 * Manages the app's document lists. It pulls lists from RealData over the network, or from
 * MockData, and saves them into the SQLite table DocumentTable, where it can read, count, page and
 * clear them. It also keeps records of downloaded documents in DownloadedDocumentsTable. Every
 * database method takes the same static lock, opens its own connection to the path given to the
 * constructor, and closes it in finally, so database calls from any instance or thread run one at
 * a time. Most failures are caught and turned into a neutral value such as 0, null, an empty list
 * or false; DeleteAllDocuments is the one exception and lets errors reach the caller.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using ZenreNex.Data;
using ZenreNex.Data.SL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenreNex
{
    public class DocumentsAndManualsManager
    {
        /// <summary>
        /// Static, so it is shared by every instance of the manager; holding it around each open,
        /// query and close keeps two connections from working on the database file at the same
        /// time.
        /// </summary>
        private static readonly Object _object = new Object();

        #region Fields

        /// <summary>
        /// Path of the SQLite file; every database method opens a new connection to it, so it must
        /// be set through the constructor before any of them is called.
        /// </summary>
        private string DatabasePath = string.Empty;

        #endregion

        #region Constructor

        public DocumentsAndManualsManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        #endregion

        /// <summary>
        /// Builds one combined list from the four mock sources, in this order: installation,
        /// engineering, operation, then submittals. If a step throws, the error is logged and the
        /// lists added before it are still returned, so the result can be partial but is never
        /// null.
        /// </summary>
        public List<DocumentTable> FetchAllMockDcouments()
        {
            List<DocumentTable> Documents = new List<DocumentTable>();

            try
            {

                // These empty instances are only placeholders; each one is replaced by the
                // matching MockData call below.
                DocumentsInstallationManualsList installationManualResult = new DocumentsInstallationManualsList();
                DocumentsEngineeringDocumentList engineeringDocumentResult = new DocumentsEngineeringDocumentList();
                DocumentsOperationManuals operationManualsResult = new DocumentsOperationManuals();
                DocumentsSubmittalList submittalListResult = new DocumentsSubmittalList();              

                var mockData = new MockData();
                installationManualResult = mockData.GetMockInstallationManuals();
                engineeringDocumentResult = mockData.GetMockEngineeringDocumentList();
                operationManualsResult = mockData.GetMockOperationManuals();
                submittalListResult = mockData.GetDocSubmittalList();               

                Documents.AddRange(installationManualResult.InstallationManualsList);
                Documents.AddRange(engineeringDocumentResult.EngineeringDocumentList);
                Documents.AddRange(operationManualsResult.OperationManualsList);
                Documents.AddRange(submittalListResult.SubmittalList);
               
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }

            // The list is returned whether or not an exception was logged, so an empty list can
            // mean either no mock data or a failure in the first step.
            return Documents;

        }

        /// <summary>
        /// Returns the four fixed categories with ids 1 to 4; these ids are the values
        /// FetchAllDocuments passes on as categoryId.
        /// </summary>
        public List<DocumentCategory> GetDocumentCategories() 
        {
            List<DocumentCategory> docCategory = new List<DocumentCategory>();     
            // Each category uses a base font size of 18, which GetFontSize lowers to 17 on a
            // 320-wide device.
            docCategory.Add(new DocumentCategory() { Category = "Engineering Handbook", CategoryId = 1, DocCatFontSize = GetFontSize(18) });
            docCategory.Add(new DocumentCategory() { Category = "Installation Manuals", CategoryId = 2, DocCatFontSize = GetFontSize(18) });
            docCategory.Add(new DocumentCategory() { Category = "Operation Manuals", CategoryId = 3, DocCatFontSize = GetFontSize(18) });
            docCategory.Add(new DocumentCategory() { Category = "Submittals", CategoryId = 4, DocCatFontSize = GetFontSize(18) });

            return docCategory;
        }


        /// <summary>
        /// Adjusts a font size for narrow screens: only a device width of exactly 320 reduces it by
        /// one (18 becomes 17); every other width returns the input unchanged.
        /// </summary>
        public int GetFontSize(int font)
        {
            int _font = font;
            if (Data.DeviceInfo.deviceWidth == 320)
                _font = _font - 1;
            return _font;
        }

        /// <summary>
        /// Downloads the documents of one category and stores them. It reports true when the server
        /// returned an empty list, or when SaveDocuments inserted at least one row. It reports
        /// false when the insert saved nothing or any exception was thrown and logged.
        /// </summary>
        public async Task<bool> FetchAllDocuments(bool isVRF,int categoryId)
        {
            var _isSuccess = false;
            try
            {
                var realData = new RealData();
                // RealData already catches its own errors and logs them, so a failed download
                // arrives here as an empty or null result rather than as an exception.
                AllDocumentLists realResult = await realData.GetRealAllDocumentList(isVRF, categoryId);

                // The empty check comes first, so an empty list counts as success without touching
                // the database; because of the ||, SaveDocuments runs only for a non-empty list.
                if (realResult.AllDocumentList.Count == 0 || SaveDocuments(realResult.AllDocumentList) > 0)
                {
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }
            return _isSuccess;
        }

        /// <summary>
        /// Same flow as FetchAllDocuments, for the engineering document list: an empty list or a
        /// save of at least one row gives true.
        /// </summary>
        public async Task<bool> FetchEngineeringDocuments(bool isVRF)
        {
            var _isSuccess = false;
            try
            {
                var realData = new RealData();
                DocumentsEngineeringDocumentList realResult = await realData.GetRealEngineeringDocumentList(isVRF);

                // Rows are added with InsertAll; existing rows in DocumentTable are not cleared
                // first.
                if (realResult.EngineeringDocumentList.Count == 0 || SaveDocuments(realResult.EngineeringDocumentList) > 0)
                {
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }
            return _isSuccess;
        }



        /// <summary>
        /// Same success rule as the other Fetch methods, applied to the installation manuals list.
        /// </summary>
        public async Task<bool> FetchRealInstallationManuals(bool isVRF)
        {
            var _isSuccess = false;
            try
            {
                var realData = new RealData();
                DocumentsInstallationManualsList realResult = await realData.GetRealInstallationManuals(isVRF);

                if (realResult.InstallationManualsList.Count == 0 || SaveDocuments(realResult.InstallationManualsList) > 0)
                {
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }
            return _isSuccess;
        }

        /// <summary>
        /// Same success rule, applied to the operation manuals list.
        /// </summary>
        public async Task<bool> FetchOperationalManuals(bool isVRF)
        {
            var _isSuccess = false;
            try
            {
                var realData = new RealData();
                DocumentsOperationManuals realResult = await realData.GetRealOperationalManuals(isVRF);

                if (realResult.OperationManualsList.Count == 0 || SaveDocuments(realResult.OperationManualsList) > 0)
                {
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }
            return _isSuccess;
        }

        /// <summary>
        /// Same success rule, applied to the submittal list.
        /// </summary>
        public async Task<bool> FetchDocSubmittalList(bool isVRF)
        {
            var _isSuccess = false;
            try
            {
                var realData = new RealData();
                DocumentsSubmittalList realResult = await realData.GetRealDocSubmittalList(isVRF);

                if (realResult.SubmittalList.Count == 0 || SaveDocuments(realResult.SubmittalList) > 0)
                {
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
            }
            return _isSuccess;
        }



        /// <summary>
        /// Inserts all given download records in one call and returns the number of rows inserted,
        /// or 0 if any error occurs.
        /// </summary>
        public int SaveDownloadedDocuments(IEnumerable<DownloadedDocumentsTable> items)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.InsertAll(items);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Stamps the record with the current local time, then inserts it or replaces the row with
        /// the same primary key. Returns the affected row count, or 0 on error.
        /// </summary>
        public int SaveSingleDownloadedDocument(DownloadedDocumentsTable item)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    // The timestamp is set on the caller's object before the write, so the caller
                    // sees the new DownloadedDate even if the write then fails.
                    item.DownloadedDate = DateTime.Now;
                    return conn.InsertOrReplace(item);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns every download record; on error it gives an empty list instead of null, so
        /// callers can enumerate the result without a null check.
        /// </summary>
        public IEnumerable<DownloadedDocumentsTable> GetAllDownloadedDocuments()
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.Query<DownloadedDocumentsTable>("select * from DownloadedDocumentsTable");
                }
                catch
                {
                    return new List<DownloadedDocumentsTable>();
                }
                finally
                {
                    conn.Close();
                }
            }
        }


        /// <summary>
        /// Marks the download record whose DocumentID equals id as having an update available.
        /// Returns the number of rows changed: 0 if no row matches or an error occurs.
        /// </summary>
        public int UpdateDownloadedDocumentAvailable(long id)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    // Parameters are bound positionally to the two ? placeholders: first true for
                    // IsUpdateAvailable, then id for DocumentID.
                    return conn.Execute("UPDATE DownloadedDocumentsTable SET IsUpdateAvailable = ? WHERE DocumentID = ?", true, id);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the row matching the item's primary key and returns rows deleted; 0 means no
        /// match or an error.
        /// </summary>
        public int DeleteDownloadedDocument(DownloadedDocumentsTable item)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.Delete(item);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Looks up one download record by DocumentID. Both "not found" (from FirstOrDefault) and
        /// an error return null, so the caller cannot tell them apart.
        /// </summary>
        public DownloadedDocumentsTable GetDownloadedDocument(long id)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.Query<DownloadedDocumentsTable>("select * from DownloadedDocumentsTable where DocumentID = ?", id).FirstOrDefault();
                }
                catch
                {
                    return null;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns all stored documents with no ordering; on error it gives an empty list.
        /// </summary>
        public IEnumerable<DocumentTable> GetAllDocuments()
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.Query<DocumentTable>("select * from DocumentTable");
                }
                catch
                {
                    return new List<DocumentTable>();
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Fetches one document by DocumentID; like GetDownloadedDocument, it returns null both
        /// when nothing matches and on error.
        /// </summary>
        public DocumentTable GetDocument(long id)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    return conn.Query<DocumentTable>("select * from DocumentTable where DocumentID = ?", id).FirstOrDefault();
                }
                catch
                {
                    return null;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Bulk insert used by every Fetch method, whose success check depends on this count being
        /// above 0.
        /// </summary>
        public int SaveDocuments(IEnumerable<DocumentTable> items)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                int saveResult = 0;
                try
                {
                    saveResult = conn.InsertAll(items);
                    return saveResult;
                }
                catch (Exception e)
                {
                    // Unlike the other catch blocks here, this one reports the full exception text
                    // to GASCall.Track_App_Exception and writes the message to the console,
                    // instead of calling Logger.
                    GASCall.Track_App_Exception(e.ToString(), false);
                    Console.WriteLine(e.Message);
                    return 0;
                }
                finally
                {
                    conn.Close();
                }
              
            }
        }

        /// <summary>
        /// Returns the newest documents for paging by UpdatedDate, growing with each page instead
        /// of taking a slice. For example, pageNo 3 gives the 30 newest rows, which include the
        /// rows of pages 1 and 2. A pageNo of 0 or less gives an empty sequence.
        /// </summary>
        public IEnumerable<DocumentTable> GetDocumentsByPageNo(int pageNo)
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);

                IEnumerable<DocumentTable> result = null;
                try
                {
                    // Ten rows per page; the count is cumulative, so the caller gets every row up
                    // to the end of the requested page.
                    int top = 10 * pageNo;
                    result = conn.Query<DocumentTable>("select * from DocumentTable");
                    // The whole table is loaded and then sorted and trimmed in memory, so the cost
                    // grows with table size no matter which page is asked for.
                    result = result.OrderByDescending(arg => arg.UpdatedDate).Take(top);
                }
                catch (Exception ex)
                {
                    Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, String.Empty);
                }
                finally
                {
                    conn.Close();
                }

                // Stays null if the query threw, so callers must check for null here, unlike
                // GetAllDocuments, which returns an empty list on error.
                return result;
            }
        }

        /// <summary>
        /// Removes every row from DocumentTable and returns how many were deleted.
        /// </summary>
        public int DeleteAllDocuments()
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                try
                {
                    // There is no catch, so an exception here reaches the caller.
                    return conn.DeleteAll<DocumentTable>();
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Counts the rows in DocumentTable; on error it logs and returns 0, which is the same
        /// value an empty table gives.
        /// </summary>
        public int GetDocumentsCount()
        {
            lock (_object)
            {
                var conn = new SQLite.SQLiteConnection(DatabasePath, true);
                var retInt = 0;
                try
                {
                  retInt = conn.ExecuteScalar<int>("select count(*) from DocumentTable");
                }
                catch (Exception e)
                {
                    Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, String.Empty);
                }
                finally
                {
                    conn.Close();
                }
                // The count is also written to the console on every call, including the 0 returned
                // after a failure.
                Console.WriteLine("Doc Count " + retInt.ToString());
                return retInt;
            }
        }
    }
}
