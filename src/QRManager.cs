/*
 * Keeps a SQLite copy of quick-reference data in four tables (categories, one-column steps,
 * two-column steps, image-or-PDF items), filled from mock data or from the server through
 * RealData. Every method that opens a connection does so on DatabasePath inside a lock on a static
 * object and closes it in finally, so calls from any instance run one at a time. FetchAllQRs saves
 * categories first and then fetches each category's children by its type. GetAllQR reads the
 * tables back into a QRLists through DataHelper conversions. Caught failures come back as empty
 * lists, zero, false or a log line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SQLite;

namespace ZenreNex
{
    public class QRManager
    {
        /// <summary>
        /// Static, so one lock serializes database work across every QRManager instance, whatever
        /// DatabasePath each uses.
        /// </summary>
        static readonly object _object = new object();
        /// <summary>
        /// Path handed to every new SQLiteConnection, set by the constructor.
        /// </summary>
        string DatabasePath = string.Empty;

        public QRManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        private void deleteAllData()
        {

        }

        /// <summary>
        /// Refreshes every quick-reference table, from MockData when isMock is true and otherwise
        /// from the server, with isVRF passed to each RealData call. As an async void method it
        /// returns to its caller at the first unfinished await and hands back no result. Errors on
        /// the server path are caught and logged below.
        /// </summary>
        public async void FetchAllQRs(bool isMock,bool isVRF)
        {
            if (isMock)
            {
                // Mock path: each table is cleared and then filled, in the order categories,
                // image-or-PDF, one-column steps, two-column steps.
                Data.MockData _mockData = new Data.MockData();

                Logger.LogMsg(LogType.Debug, "Loading QR From Local Jsons", GAEventCategory.Debug);

                // Each save follows a delete, so running the mock load twice leaves the same rows
                // rather than doubling them.
                DeleteAllQRCategory();
                Logger.LogMsg(LogType.Debug, "Deleted Old Mock QRCategories From SQL lite", GAEventCategory.Debug);

                SaveToDB(_mockData.GetMockQRCategories().QuickReferenceList);
                Logger.LogMsg(LogType.Debug, "Saved New QRCategories to SQL lite", GAEventCategory.Debug);

                DeleteAllImagePdf();
                Logger.LogMsg(LogType.Debug, "Deleted Old Mock ImagePdf From SQL lite", GAEventCategory.Debug);

                SaveToDB(_mockData.GetMockQRImageOrPdf().ImageOrPdf);
                Logger.LogMsg(LogType.Debug, "Saved New Mock ImagePdf to SQL lite", GAEventCategory.Debug);



                // OneStepConvertLocalToTable turns the local step objects into
                // QROneColumnStepTable rows that SaveToDB can insert.
                List<QROneColumnStepsLocal> mockOneColumnSteps = _mockData.GetMockOneColumnSteps().OneStepColumn;
                DeleteAllQROneColumn();
                Logger.LogMsg(LogType.Debug, "Deleted Old Mock QROneColumn From SQL lite", GAEventCategory.Debug);

                SaveToDB(DataHelper.Instance.OneStepConvertLocalToTable(mockOneColumnSteps));
                Logger.LogMsg(LogType.Debug, "Saved New Mock QROneColumn to SQL lite", GAEventCategory.Debug);

                // The two-column table is cleared here; the second mock one-column set is appended
                // to the one-column table.
                List<QROneColumnStepsLocal> mockOneColumnStepsTwo = _mockData.GetMockOneColumnStepsTwo().OneStepColumn;
                DeleteAllQRTwoColumn();
                Logger.LogMsg(LogType.Debug, "Deleted Old Mock QRTwoColumn From SQL lite", GAEventCategory.Debug);

                SaveToDB(DataHelper.Instance.OneStepConvertLocalToTable(mockOneColumnStepsTwo));
                Logger.LogMsg(LogType.Debug, "Saved New Mock QRTwoColumnOne to SQL lite", GAEventCategory.Debug);


                // The two-column table was cleared above, so these rows replace its old ones.
                List<QRTwoColumnStepsLocal> mockTwoColumnSteps = _mockData.GetMockTwoColumnSteps().TwoStepColumn;
                SaveToDB(DataHelper.Instance.TwoStepConvertLocalToTable(mockTwoColumnSteps));
                Logger.LogMsg(LogType.Debug, "Saved New Mock QRTwoColumnTwo to SQL lite", GAEventCategory.Debug);
            }
            else
            {
                using (HttpClient client = new HttpClient())
                {
                    try
                    {
                        RealData _realData = new RealData();

                        Logger.LogMsg(LogType.Debug, "Loading Documents From Server", GAEventCategory.Debug);
                        // Logs the base quick-reference URL. The per-category URLs are built below
                        // by appending each QuickReferenceId to it.
                        Logger.LogMsg(LogType.Debug, "API Call: Request Url: " + VRFConstants.QuickReferenceCa, GAEventCategory.Debug);

                        // Categories come first because their QuickReferenceId and CategoryType
                        // decide which child lists are fetched below.
                        QRCategoryListTable resultCategories = await _realData.GetRealQRCategories(isVRF);

                        // Old categories are deleted only after the fetch has returned, so a
                        // failed request leaves them in place. A save that fails after this delete
                        // leaves the table empty.
                        DeleteAllQRCategory();
                        Logger.LogMsg(LogType.Debug, "Deleted Old QRCategories From SQL lite", GAEventCategory.Debug);
                        SaveToDB(resultCategories.QuickReferenceList);
                        Logger.LogMsg(LogType.Debug, "Saved New QRCategories to SQL lite", GAEventCategory.Debug);

                        // Each child table is cleared at most once, just before the first non-null
                        // list of its kind is saved. Later categories of the same kind append
                        // rather than wipe earlier ones, and a kind that returns nothing keeps its
                        // old rows. Example: categories 3 and 5, both Onestepcolumn, clear
                        // QROneColumnStepTable before 3's rows are saved, then 5's rows are added.
                        bool oneColumnCleared = false;
                        bool twoColumnCleared = false;
                        bool imagePdfCleared = false;

                        foreach (var item in resultCategories.QuickReferenceList)
                        {
                            // The child URL is the base URL with the id appended directly, e.g. id
                            // 12 gives QuickReferenceCa followed by 12.
                            string url = VRFConstants.QuickReferenceCa + item.QuickReferenceId;
                            // CategoryType must equal one of three exact, case-sensitive strings.
                            // Any other value fetches nothing for that category.
                            if(item.CategoryType == "Onestepcolumn")
                            {
                                QROneStepListLocal result = await _realData.GetRealOneColumnSteps(url, isVRF);
                                
                                    // A response with a null list is skipped without clearing the
                                    // table. An empty but non-null list still clears it and
                                    // inserts nothing.
                                    if (result.OneStepColumn != null)
                                {
                                    Logger.LogMsg(LogType.Debug, "Saved OneColumnSteps to SQL lite", GAEventCategory.Debug);

                                    if (!oneColumnCleared)
                                    {
                                        DeleteAllQROneColumn();
                                        oneColumnCleared = true;
                                    }
                                    SaveToDB(DataHelper.Instance.OneStepConvertLocalToTable(result.OneStepColumn));
                                }
                            }
                            else
                            if (item.CategoryType == "Twostepcolumn")
                            {
                                // Same pattern as the one-column branch, with its own clear flag.
                                QRTwoStepListLocal result = await _realData.GetRealTwoColumnSteps(url, isVRF);
                                
                                    if (result.TwoStepColumn != null)
                                {
                                    Logger.LogMsg(LogType.Debug, "Saved TwoColumnSteps to SQL lite", GAEventCategory.Debug);

                                    if (!twoColumnCleared)
                                    {
                                        DeleteAllQRTwoColumn();
                                        twoColumnCleared = true;
                                    }
                                    SaveToDB(DataHelper.Instance.TwoStepConvertLocalToTable(result.TwoStepColumn));
                                }
                            }
                            else
                            if (item.CategoryType == "ImagePdfcolumn")
                            {
                                // Image-or-PDF rows are saved as returned, with no DataHelper
                                // conversion.
                                QRImageOrPdfListTable result = await _realData.GetRealQRImageOrPdf(url, isVRF);
                                
                                    if (result.ImageOrPdf != null)
                                {
                                    Logger.LogMsg(LogType.Debug, "Saved ImageOrPdf to SQL lite", GAEventCategory.Debug);

                                    if (!imagePdfCleared)
                                    {
                                        DeleteAllImagePdf();
                                        imagePdfCleared = true;
                                    }
                                    SaveToDB(result.ImageOrPdf);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a null response, ends the loop. Tables already
                        // cleared or filled stay that way, and the remaining ones keep their old
                        // rows.
                        Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a QRLists straight from MockData without reading or writing the database. Step
        /// lists go through LocalToTable and then the same TableToLocal conversion GetAllQR uses on
        /// stored rows. The two one-column mock sets are concatenated, first set then second.
        /// </summary>
        public QRLists GetAllMockQR()
        {
            QRLists _documents = new QRLists();
            List<QRImagePdfTable> _imageOrPdfTable = new List<QRImagePdfTable>();
            List<QROneColumnStepsLocal> _oneColumnSteps = new List<QROneColumnStepsLocal>();
            List<QRTwoColumnStepsLocal> _twoColumnSteps = new List<QRTwoColumnStepsLocal>();

            Data.MockData _mockData = new Data.MockData();

            List<QROneColumnStepsLocal> mockOneColumnSteps = _mockData.GetMockOneColumnSteps().OneStepColumn;
            List<QROneColumnStepsLocal> mockOneColumnStepsTwo = _mockData.GetMockOneColumnStepsTwo().OneStepColumn;
            List<QRTwoColumnStepsLocal> mockTwoColumnSteps = _mockData.GetMockTwoColumnSteps().TwoStepColumn;

            _documents.categories = new List<QRCategoryTable>();
            _documents.categories.AddRange(_mockData.GetMockQRCategories().QuickReferenceList);
            _imageOrPdfTable.AddRange(_mockData.GetMockQRImageOrPdf().ImageOrPdf);
            _oneColumnSteps.AddRange(DataHelper.Instance.OneStepConvertTableToLocal(new List<QROneColumnStepTable>(DataHelper.Instance.OneStepConvertLocalToTable(mockOneColumnSteps))));
            _oneColumnSteps.AddRange(DataHelper.Instance.OneStepConvertTableToLocal(new List<QROneColumnStepTable>(DataHelper.Instance.OneStepConvertLocalToTable(mockOneColumnStepsTwo))));
            _twoColumnSteps.AddRange(DataHelper.Instance.TwoStepConvertTableToLocal(new List<QRTwoColumnStepTable>(DataHelper.Instance.TwoStepConvertLocalToTable(mockTwoColumnSteps))));

            _documents.ImageOrPdfsLists = _imageOrPdfTable;
            _documents.OneColumnStepsLists = _oneColumnSteps;
            _documents.TwoColumnStepsLists = _twoColumnSteps;

            return _documents;
        }

        /// <summary>
        /// Reads all four tables into a QRLists. Each Get call takes the lock and its own
        /// connection separately, so a write can land between two reads. A table that fails to read
        /// yields an empty list rather than an exception.
        /// </summary>
        public QRLists GetAllQR()
        {
            QRLists _documents = new QRLists();
            List<QRImagePdfTable> _imageOrPdfTable = new List<QRImagePdfTable>();
            List<QROneColumnStepsLocal> _oneColumnSteps = new List<QROneColumnStepsLocal>();
            List<QRTwoColumnStepsLocal> _twoColumnSteps = new List<QRTwoColumnStepsLocal>();
          
            _documents.categories = new List<QRCategoryTable>();
            _documents.categories.AddRange(GetQRCategories());
            _imageOrPdfTable.AddRange(GetImageOrPdf());
            // Stored step rows are converted back to their local form. Category and image-or-PDF
            // rows are used as stored.
            _oneColumnSteps.AddRange(DataHelper.Instance.OneStepConvertTableToLocal(new List<QROneColumnStepTable>(GetOneColumnSteps())));
            _twoColumnSteps.AddRange(DataHelper.Instance.TwoStepConvertTableToLocal(new List<QRTwoColumnStepTable>(GetTwoColumnSteps())));
            _documents.ImageOrPdfsLists = _imageOrPdfTable;
            _documents.OneColumnStepsLists = _oneColumnSteps;
            _documents.TwoColumnStepsLists = _twoColumnSteps;

            return _documents;
        }

        /// <summary>
        /// Deletes the first category row whose QuickReferenceId equals quickRefId and returns
        /// true. It returns false when no row matches, the row has no ID, or SQLite throws. Only
        /// one row is removed, so if there are two rows for id 4, one call leaves the second.
        /// </summary>
        public bool DeleteQRCategory(int quickRefId)
        {
            lock (_object)
            {
                // Created outside the try, so an error while opening the connection reaches the
                // caller instead of becoming false.
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        var item = dbConnection.Table<QRCategoryTable>().FirstOrDefault(t => t.QuickReferenceId == quickRefId);
                        // Delete works by primary key, so a row without an ID cannot be removed
                        // and is treated like no match.
                        if (item != null && item.ID != null)
                        {
                            dbConnection.BeginTransaction();
                            dbConnection.Delete(item);
                            dbConnection.Commit();
                            Logger.LogMsg(LogType.Debug, System.Reflection.MethodBase.GetCurrentMethod().Name + " QRCategoryTable Deleted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
                        return false;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
                // Reached only when no deletable row was found. The finally has already closed the
                // connection.
                return false;
            }
        }

        /// <summary>
        /// Removes categories that have no child rows. For each category in data, it looks up the
        /// QuickReferenceId in the child table named by QuickReferenceCategory and calls
        /// DeleteQRCategory when no row with an ID is found. Categories of any other type are left
        /// alone, a null data does nothing, and the data object itself is not changed.
        /// </summary>
        public void CheckQRMainAndSub(QRLists data)
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        if (data != null)
                        {
                            // A null categories list, or a null QuickReferenceCategory, throws
                            // here or below. The catch logs it, and the remaining categories go
                            // unchecked.
                            foreach (var item in data.categories)
                            {
                                if (item.QuickReferenceCategory.Equals("Onestepcolumn"))
                                {
                                    // Only existence matters: one child row with a non-null ID
                                    // keeps the category. Example: category 9 with step rows for 9
                                    // is kept; with none, it is deleted.
                                    var Data = dbConnection.Table<QROneColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == item.QuickReferenceId);
                                    if (Data != null)
                                    {
                                        if (Data.ID != null)
                                        {
                                            continue;
                                        }
                                    }
                                    // DeleteQRCategory takes _object again. C# locks are
                                    // re-entrant on the same thread, so it enters at once and
                                    // opens a second connection of its own.
                                    DeleteQRCategory(item.QuickReferenceId);
                                    Logger.LogMsg(LogType.Debug, System.Reflection.MethodBase.GetCurrentMethod().Name + " QROneColumnStepTable Category child is not available so deleting", GAEventCategory.Debug);
                                }
                                else if (item.QuickReferenceCategory.Equals("Twostepcolumn"))
                                {
                                    var Data = dbConnection.Table<QRTwoColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == item.QuickReferenceId);
                                    if (Data != null)
                                    {
                                        if (Data.ID != null)
                                        {
                                            continue;
                                        }
                                    }
                                    DeleteQRCategory(item.QuickReferenceId);
                                    Logger.LogMsg(LogType.Debug, System.Reflection.MethodBase.GetCurrentMethod().Name + "QRTwoColumnStepTable  Category child is not available so deleting", GAEventCategory.Debug);
                                }
                                else if (item.QuickReferenceCategory.Equals("ImagePdfcolumn"))
                                {
                                    // Image-or-PDF children are matched on the same
                                    // QuickReferenceId field.
                                    var Data = dbConnection.Table<QRImagePdfTable>().FirstOrDefault(t => t.QuickReferenceId == item.QuickReferenceId);
                                    if (Data != null)
                                    {
                                        if (Data.ID != null)
                                        {
                                            continue;
                                        }
                                    }
                                    DeleteQRCategory(item.QuickReferenceId);
                                    Logger.LogMsg(LogType.Debug, System.Reflection.MethodBase.GetCurrentMethod().Name + "QRImagePdfTable  Category child is not available so deleting", GAEventCategory.Debug);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the stored categories with the server list and returns true only when at least
        /// one row was inserted. An empty list leaves the old rows and returns false. If the delete
        /// succeeds but the insert fails, the table ends up empty and the result is false.
        /// Exceptions are logged at Debug level and also give false.
        /// </summary>
        public async Task<bool> FetchQRCategories(bool isVRF)
        {
            bool _isSuccess = false;
            try
            {
                RealData _realData = new RealData();
                QRCategoryListTable response = await _realData.GetRealQRCategories(isVRF);

                // Count on a null response or list throws and ends in the catch, returning false.
                if (response.QuickReferenceList.Count != 0)
                {
                    DeleteAllQRCategory();
                    if (SaveToDB(response.QuickReferenceList) > 0)
                    {
                        _isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Debug, ex.Message, GAEventCategory.Debug);
            }

            return _isSuccess;
        }

        #region Steps And Imagepdf
        /// <summary>
        /// Appends the step rows fetched from url to QROneColumnStepTable without clearing it
        /// first. A caller that wants a replacement must call DeleteAllQROneColumn beforehand, or
        /// old and new rows both remain. Returns true when at least one row was inserted; an empty,
        /// null or failed response gives false.
        /// </summary>
        public async Task<bool> FetchOneColumnSteps(string url, bool isVRF)
        {
            bool _isSuccess = false;
            try
            {
                RealData _realData = new RealData();
                QROneStepListLocal response = await _realData.GetRealOneColumnSteps(url, isVRF);

                if (response.OneStepColumn.Count != 0)
                {
                    if (SaveToDB(DataHelper.Instance.OneStepConvertLocalToTable(response.OneStepColumn)) > 0)
                    {
                        _isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Debug, ex.Message, GAEventCategory.Debug);
            }

            return _isSuccess;
        }

        /// <summary>
        /// Same contract as FetchOneColumnSteps, for QRTwoColumnStepTable: append only, true when
        /// rows were inserted, false on empty, null or failed responses.
        /// </summary>
        public async Task<bool> FetchTwoColumnSteps(string url, bool isVRF)
        {
            bool _isSuccess = false;
            try
            {
                RealData _realData = new RealData();
                QRTwoStepListLocal response = await _realData.GetRealTwoColumnSteps(url, isVRF);

                if (response.TwoStepColumn.Count != 0)
                {
                    if (SaveToDB(DataHelper.Instance.TwoStepConvertLocalToTable(response.TwoStepColumn)) > 0)
                    {
                        _isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Debug, ex.Message, GAEventCategory.Debug);
            }

            return _isSuccess;
        }

        /// <summary>
        /// Saves image-or-PDF rows as received, with no DataHelper conversion, appending to
        /// QRImagePdfTable. Returns true only if something was inserted.
        /// </summary>
        public async Task<bool> FetchImageOrPdf(string url, bool isVRF)
        {
            bool _isSuccess = false;
            try
            {
                RealData _realData = new RealData();
                QRImageOrPdfListTable response = await _realData.GetRealQRImageOrPdf(url, isVRF);

                if (response.ImageOrPdf.Count != 0)
                {
                    if (SaveToDB(response.ImageOrPdf) > 0)
                    {
                        _isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Debug, ex.Message, GAEventCategory.Debug);
            }

            return _isSuccess;
        }
        #endregion

        #region DB Metdhods
        /// <summary>
        /// Returns every stored category, or an empty list when the query throws, for example if
        /// the table does not exist yet.
        /// </summary>
        public IEnumerable<QRCategoryTable> GetQRCategories()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        string query = "select * from QRCategoryTable";
                       
                        // sqlite-net's Query returns a filled List, so the rows stay usable after
                        // the finally closes the connection.
                        IEnumerable < QRCategoryTable > lstData= dbconnection.Query<QRCategoryTable >(query);

                        return lstData;
                    }
                    catch (Exception ex)
                    {
                        return new List<QRCategoryTable>();
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads every QROneColumnStepTable row in stored form. GetAllQR converts them to
        /// QROneColumnStepsLocal.
        /// </summary>
        public IEnumerable<QROneColumnStepTable> GetOneColumnSteps()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        string query = "select * from QROneColumnStepTable";

                        IEnumerable<QROneColumnStepTable> lstData = dbconnection.Query<QROneColumnStepTable>(query);

                        return lstData;
                    }
                    catch (Exception ex)
                    {
                        return new List<QROneColumnStepTable>();
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Two-column counterpart of GetOneColumnSteps. After a failed query the caller sees an
        /// empty list, which looks the same as an empty table.
        /// </summary>
        public IEnumerable<QRTwoColumnStepTable> GetTwoColumnSteps()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        string query = "select * from QRTwoColumnStepTable";

                        IEnumerable<QRTwoColumnStepTable> lstData = dbconnection.Query<QRTwoColumnStepTable>(query);

                        return lstData;
                    }
                    catch (Exception ex)
                    {
                        return new List<QRTwoColumnStepTable>();
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns all image-or-PDF rows; these are the rows GetQRDocsCount counts.
        /// </summary>
        public IEnumerable<QRImagePdfTable> GetImageOrPdf()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        string query = "select * from QRImagePdfTable";

                        IEnumerable<QRImagePdfTable> lstData = dbconnection.Query<QRImagePdfTable>(query);

                        return lstData;
                    }
                    catch (Exception ex)
                    {
                        return new List<QRImagePdfTable>();
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts every object in items with one sqlite-net InsertAll call and returns the number
        /// of rows inserted, or 0 if anything throws. Each object's runtime type picks its table,
        /// so one method serves categories, step rows and image-or-PDF rows. By default InsertAll
        /// wraps the inserts in a transaction, so a failure part-way rolls back the earlier ones. A
        /// null items also gives 0.
        /// </summary>
        public int SaveToDB(IEnumerable items)
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        return dbConnection.InsertAll(items);
                    }
                    catch (Exception e)
                    {
                        return 0;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Removes every category row and returns how many were deleted. A result of 0 means either
        /// an empty table or a failure, and the caller cannot tell them apart.
        /// </summary>
        public int DeleteAllQRCategory()
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        return dbConnection.DeleteAll<QRCategoryTable>();
                    }
                    catch (Exception e)
                    {
                        return 0;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears QRTwoColumnStepTable. FetchAllQRs calls it before saving two-column rows so the
        /// new rows replace the old ones.
        /// </summary>
        public int DeleteAllQRTwoColumn()
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        return dbConnection.DeleteAll<QRTwoColumnStepTable>();
                    }
                    catch (Exception e)
                    {
                        return 0;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears all image-or-PDF rows and returns the count removed, or 0 on error.
        /// </summary>
        public int DeleteAllImagePdf()
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        return dbConnection.DeleteAll<QRImagePdfTable>();
                    }
                    catch (Exception e)
                    {
                        return 0;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the four quick-reference tables in turn, each under its own lock and connection,
        /// so another caller can run between two deletes. Each DeleteAll method catches its own
        /// errors, so one failing table does not stop the rest. The outer catch only covers what
        /// those calls let through, such as a connection that fails to open.
        /// </summary>
        public void DeletedAllQR()
        {
            try
            {
                DeleteAllQRCategory();
                DeleteAllQROneColumn();
                DeleteAllQRTwoColumn();
                DeleteAllImagePdf();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes every one-column step row and returns the count, or 0 on error. After a mock
        /// load this table holds both one-column mock sets.
        /// </summary>
        public int DeleteAllQROneColumn()
        {
            lock (_object)
            {
                var dbConnection = new SQLiteConnection(DatabasePath);
                {
                    try
                    {
                        return dbConnection.DeleteAll<QROneColumnStepTable>();
                    }
                    catch (Exception e)
                    {
                        return 0;
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows in QRImagePdfTable with a scalar query. On error the exception goes to
        /// GASCall.Track_App_Exception and the console, and 0 is returned.
        /// </summary>
        public int GetQRDocsCount()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                // Starts at 0 so a failed query still returns 0 after the finally closes the
                // connection.
                int rCount = 0;
                {
                    try
                    {
                        string query = "select count(*) from QRImagePdfTable";
                        rCount = dbconnection.ExecuteScalar<int>(query);
                    }
                    catch (Exception ex)
                    {
                        GASCall.Track_App_Exception(ex.ToString(), false);
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                    return rCount;
                }
            }
        }

        /// <summary>
        /// Number of stored one-column step rows, or 0 on failure.
        /// </summary>
        public int GetOneColumnCount()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                int rCount = 0;
                {
                    try
                    {
                        string query = "select count(*) from QROneColumnStepTable";
                        rCount = dbconnection.ExecuteScalar<int>(query);
                    }
                    catch (Exception ex)
                    {
                        GASCall.Track_App_Exception(ex.ToString(), false);
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                    return rCount;
                }
            }
        }

        /// <summary>
        /// Number of stored two-column step rows. A missing table also reads as 0.
        /// </summary>
        public int GetTwoColumnCount()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                int rCount = 0;
                {
                    try
                    {
                        string query = "select count(*) from QRTwoColumnStepTable";
                        rCount = dbconnection.ExecuteScalar<int>(query);
                    }
                    catch (Exception ex)
                    {
                        GASCall.Track_App_Exception(ex.ToString(), false);
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                    return rCount;
                }
            }
        }

        /// <summary>
        /// Counts stored categories. Like the other count methods, it reports failures through
        /// GASCall and the console rather than to the caller.
        /// </summary>
        public int GetQRCategoryCount()
        {
            lock (_object)
            {
                SQLiteConnection dbconnection = new SQLiteConnection(DatabasePath);
                int rCount = 0;
                {
                    try
                    {
                        string query = "select count(*) from QRCategoryTable";
                        rCount = dbconnection.ExecuteScalar<int>(query);
                    }
                    catch (Exception ex)
                    {
                        GASCall.Track_App_Exception(ex.ToString(), false);
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        dbconnection.Close();
                    }
                    return rCount;
                }
            }
        }

        #endregion
    }
}
