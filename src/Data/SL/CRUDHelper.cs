/*
 * Downloads lists as JSON, deserializes them with Newtonsoft, and stores them in a local SQLite
 * file through one manager class per table. The file path comes from App.isVRFApplication unless
 * the constructor gets applicationId 0 or 1, and every request carries that applicationId as pid.
 * Each fetch method calls GetJsonByURL, deserializes the reply and hands the list to its Save
 * method. Each Save method succeeds only when the manager reports the same count it was given. The
 * per-category fetches read categories already in the database, so the category fetches must run
 * first. GetLastSyncData applies incremental changes and raises DocumentsUpdated or QRUpdated when
 * documents or quick references changed.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using ZenreNex.Data.BL;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace ZenreNex.Data.SL
{
    public class CRUDHelper
    {
        /// <summary>
        /// Sent as the pid query value on every request; the default -1 is sent as "pid=-1" and
        /// leaves databasePath at its field initializer.
        /// </summary>
        int applicationId;

        public event DocumentsUpdatedHandler DocumentsUpdated;
        /// <summary>
        /// Raised by GetLastSyncData only after a document update succeeds; the null check skips
        /// the call when nothing is subscribed.
        /// </summary>
        public void OnDocumentsUpdated(DocumentsUpdatedEventArgs e)
        {
            if (DocumentsUpdated != null)
            {
                DocumentsUpdated(this, e);
            }
        }

        public event QRUpdatedHandler QRUpdated;
        /// <summary>
        /// Raised by GetLastSyncData only after a quick-reference update succeeds.
        /// </summary>
        public void OnQRUpdated(QRUpdatedEventArgs e)
        {
            if (QRUpdated != null)
            {
                QRUpdated(this, e);
            }
        }

        /// <summary>
        /// Static, so one lock is shared by all CRUDHelper instances; only TableExists takes it.
        /// </summary>
        static readonly object _object = new object();
        /// <summary>
        /// Field initializers run before the constructor body, so the constructor can still replace
        /// this path.
        /// </summary>
        string databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
        MockData mockData = new MockData();

        /// <summary>
        /// applicationId 0 selects the VRF database and 1 the MS database; any other value keeps
        /// the App.isVRFApplication choice. For example, new CRUDHelper() passes -1, keeps the
        /// initializer path and sends pid=-1.
        /// </summary>
        public CRUDHelper(int applicationId = -1)
        {
            this.applicationId = applicationId;

            if (applicationId == 0)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
            }
            else if (applicationId == 1)
            {
                databasePath = VRFDataConstants.MSDatabasePath;
            }
        }

        /// <summary>
        /// Each table is created in turn on one connection; the first exception stops the remaining
        /// CreateTable calls, is logged and makes the result false.
        /// </summary>
        public bool CreateDatabase()
        {
            bool _isDBCreated = true;
            // The second argument makes sqlite-net store DateTime columns as ticks; every
            // connection in this class passes true so reads and writes agree.
            var connection = new SQLiteConnection(databasePath, true);
            try
            {
                connection.CreateTable<AnnouncementTable>();
                connection.CreateTable<ErrorCodeCategoryTable>();
                connection.CreateTable<ErrorCodeTable>();
                connection.CreateTable<ErrorCodeCategoryTable>();
                connection.CreateTable<VideoTable>();
                connection.CreateTable<DocumentCategoryTable>();
                connection.CreateTable<DocumentSubCategoryTable>();
                connection.CreateTable<DocumentTable>();
                connection.CreateTable<DownloadedDocumentsTable>();
                connection.CreateTable<QRCategoryTable>();
                connection.CreateTable<QROneColumnStepTable>();
                connection.CreateTable<QRTwoColumnStepTable>();
                connection.CreateTable<QRImagePdfTable>();
                connection.CreateTable<HomeMenuTable>();
                connection.CreateTable<TrimChargeTable>();
                // The analytics event is sent only when every CreateTable call above returned
                // without throwing.
                GASCall.Track_App_Event(GAEventCategory.SQLiteEvent, "Database and its Tables created");
            }
            catch (Exception ex)
            {
                _isDBCreated = false;
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                Console.WriteLine("Exception in Create Database " + ex);
            }
            finally
            {
                // Closing in finally releases the file whether or not table creation threw.
                connection.Close();
            }
            return _isDBCreated;
        }

        /// <summary>
        /// Looks the name up in sqlite_master under the shared lock; ExecuteScalar returns the
        /// first column of the first matching row, or null when no table has that name.
        /// </summary>
        public bool TableExists(string tableName)
        {
            lock (_object)
            {
                var connection = new SQLiteConnection(databasePath, true);
                try
                {
                    string query = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                    // The single argument is bound to the @name placeholder, so the table name is
                    // never spliced into the SQL text.
                    var command = connection.CreateCommand(query, tableName);
                    return command.ExecuteScalar<string>() != null;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive name "ErrorCodeCategoryTable" creates anything; any other
        /// name opens and closes a connection with no effect, and a null name throws after the
        /// finally closes the connection.
        /// </summary>
        public void CreateTable(string tableName)
        {
            var connection = new SQLiteConnection(databasePath, true);
            try
            {
                if (tableName.Equals("ErrorCodeCategoryTable"))
                {
                    connection.CreateTable<ErrorCodeCategoryTable>();
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Appends pid to the URL, using '?' when the URL has no query yet and '&amp;' when it
        /// does, so for example ".../list" becomes ".../list?pid=0". Returns null when the app is
        /// in the background or the request throws, so the callers' deserializing throws and they
        /// report failure rather than an empty reply.
        /// </summary>
        async Task<string> GetJsonByURL(string VRF_URL)
        {
            string data = string.Empty;
            // The presence of '?' decides the separator; for example "base?x=1" becomes
            // "base?x=1&pid=1" when applicationId is 1.
            if (!VRF_URL.Contains("?"))
            {
                VRF_URL = VRF_URL + "?pid=" + applicationId.ToString();
            }
            else
            {
                VRF_URL = VRF_URL + "&pid=" + applicationId.ToString();
            }
            // No request is made while the app is in the background; the null result reaches the
            // callers as a failure.
            if (VRFConstants.DoesAppInBackground)
            {
                Logger.LogMsg(LogType.Error, "App is in Background Could not make a api call. URL: " + VRF_URL, GAEventCategory.Debug);
                return null;
            }

            // A new HttpClient is created for every request and disposed when the using block
            // ends.
            using (var httpClient = new HttpClient())
            {
                try
                {
                    GASCall.Track_App_Event(GAEventCategory.SQLiteEvent, DateTime.UtcNow.ToString("MM/dd/yyyy hh:mm:ss tt") + " : API Calls Started for " + VRF_URL);
                    // The activity indicator is started here and stopped in finally, so it stops
                    // even when the request throws.
                    if (App.NetworkActivity != null)
                    {
                        App.NetworkActivity.OnStart();
                    }
                    // GetStringAsync throws on a non-success status code as well as on network
                    // errors, so an HTTP error reply also ends up as null.
                    data = await httpClient.GetStringAsync(VRF_URL);
                    GASCall.Track_App_Event(GAEventCategory.SQLiteEvent, DateTime.UtcNow.ToString("MM/dd/yyyy hh:mm:ss tt") + " : API Calls Completed for " + VRF_URL);
                }
                catch (Exception e)
                {
                    data = null;
                    Logger.LogMsg(LogType.Error, "GetJsonByURL " + e.Message, string.Empty);
                }
                finally
                {
                    if (App.NetworkActivity != null)
                    {
                        App.NetworkActivity.OnStop();
                    }
                    httpClient.Dispose();
                    // The full reply body is written to the console on every call, including null
                    // after a failure.
                    Console.WriteLine("Get Json By URL " + VRF_URL);
                    Console.WriteLine("Json Data " + data);
                }
            }
            return data;
        }

        /// <summary>
        /// Mock announcements take the same save path as downloaded ones; the catch here covers
        /// errors thrown while the mock list is built.
        /// </summary>
        public void LoadMockAnnouncementData()
        {
            try
            {
                List<AnnouncementTable> mockAnnouncements = mockData.GetMockAnnouncements();
                SaveAnnouncements(mockAnnouncements);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                Console.WriteLine("Get Mock Announcemnt exception " + ex);
            }
        }

        /// <summary>
        /// Shared pattern for the fetch methods below. A list with zero items, or a reply that
        /// deserializes to null, counts as success, so nothing is saved and true is returned. A
        /// failed request (null) or a null list inside a non-null reply throws, is logged, and
        /// returns false.
        /// </summary>
        public async Task<bool> GetAnnouncement()
        {
            List<AnnouncementTable> announcementData = new List<AnnouncementTable>();
            bool _isGetAnnouncement = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.AnnouncementDetailsUrl);
                var announcementList = JsonConvert.DeserializeObject<AnnouncementLists>(json);

                // A null reply object skips the list access and counts as success; a present reply
                // whose list is null throws on Count and is caught below.
                if (announcementList != null && announcementList.AnnouncementList.Count > 0)
                {
                    announcementData = announcementList.AnnouncementList;

                    if (announcementData != null && SaveAnnouncements(announcementData))
                        _isGetAnnouncement = true;
                }
                else
                {
                    _isGetAnnouncement = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                announcementData = null;
            }

            return _isGetAnnouncement;
        }

        /// <summary>
        /// Compares the manager's returned count with the list size; for example, 5 announcements
        /// with a reported 4 gives false. Exceptions from the manager are logged and also give
        /// false.
        /// </summary>
        public bool SaveAnnouncements(List<AnnouncementTable> announcementData)
        {
            AnnouncementManager announcementManager = new AnnouncementManager(databasePath);
            bool _isSavedAnnouncement = false;
            try
            {
                var result = announcementManager.SaveAnnouncements(announcementData);
                if (result == announcementData.Count)
                {
                    _isSavedAnnouncement = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                announcementManager = null;
            }
            return _isSavedAnnouncement;
        }

        /// <summary>
        /// The categories saved here are the rows GetAllErrorCodesByCategoryId iterates later, so
        /// this must run before it.
        /// </summary>
        public async Task<bool> GetErrorCodeCategory()
        {
            List<ErrorCodeCategoryTable> errorCodeCategoryData = new List<ErrorCodeCategoryTable>();
            bool _isGetErrorCodeCategory = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.ErrorCodeCategoryDetailsUrl);
                var category = JsonConvert.DeserializeObject<ErrorCodeCategoryListss>(json);

                if (category != null && category.ErrorCodeCategoryLists.Count > 0)
                {
                    errorCodeCategoryData = category.ErrorCodeCategoryLists;

                    if (errorCodeCategoryData != null && SaveErrorCodeCategory(errorCodeCategoryData))
                        _isGetErrorCodeCategory = true;
                }
                else
                {
                    _isGetErrorCodeCategory = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                errorCodeCategoryData = null;
            }

            return _isGetErrorCodeCategory;
        }

        /// <summary>
        /// True only when the manager reports exactly errorCodeCategoryData.Count rows saved.
        /// </summary>
        public bool SaveErrorCodeCategory(List<ErrorCodeCategoryTable> errorCodeCategoryData)
        {
            ErrorCodeCategoryManager errorCodeCategoryManager = new ErrorCodeCategoryManager(databasePath);
            bool _isSavedErrorCodeCategory = false;
            try
            {
                var result = errorCodeCategoryManager.SaveErrorCodeCategory(errorCodeCategoryData);
                if (result == errorCodeCategoryData.Count)
                {
                    _isSavedErrorCodeCategory = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                errorCodeCategoryManager = null;
            }
            return _isSavedErrorCodeCategory;
        }

        /// <summary>
        /// Starts at true and sends one awaited request per stored category, one after another. A
        /// failed category sets false but the loop goes on, so with 3 categories and the second
        /// failing all three are requested and false is returned. With no stored categories no
        /// request is made and true is returned.
        /// </summary>
        public async Task<bool> GetAllErrorCodesByCategoryId()
        {
            bool _isGetErrorCodesByCategory = true;
            ErrorCodeCategoryManager errorCodeCategoryManager = new ErrorCodeCategoryManager(databasePath);
            try
            {
                // Reads categories from the local database, not from the server.
                var errorCodeCategories = errorCodeCategoryManager.GetErrorCodeCategory();

                foreach (var errorCodeCategory in errorCodeCategories)
                {
                    var result = await GetErrorCodesByCategory(errorCodeCategory.CategoryId);
                    if (!result)
                    {
                        _isGetErrorCodesByCategory = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from reading the stored categories, or one escaping the loop, ends
                // the loop early and returns false.
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                _isGetErrorCodesByCategory = false;
            }
            return _isGetErrorCodesByCategory;
        }

        public async Task<bool> GetErrorCodesByCategory(int categoryId)
        {
            List<ErrorCodeTable> errorCodeData = new List<ErrorCodeTable>();
            bool _isGetErrorCodesByCategory = false;
            try
            {
                // The id is appended as text; GetJsonByURL then adds pid with '&' if the base URL
                // already holds a '?', so category 7 yields the base URL, then "7", then the pid
                // part.
                var json = await GetJsonByURL(VRFConstants.ErrorCodeDetailsByIdUrl + categoryId.ToString());
                var errorCodeList = JsonConvert.DeserializeObject<ErrorCodeListss>(json);

                if (errorCodeList != null && errorCodeList.ErrorCodeLists.Count > 0)
                {
                    errorCodeData = errorCodeList.ErrorCodeLists;

                    if (errorCodeData != null && SaveErrorCodes(errorCodeData))
                        _isGetErrorCodesByCategory = true;
                }
                else
                {
                    _isGetErrorCodesByCategory = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                errorCodeData = null;
            }

            return _isGetErrorCodesByCategory;
        }

        /// <summary>
        /// True only when the manager reports exactly errorCodeData.Count rows saved; a mismatch or
        /// an exception gives false.
        /// </summary>
        public bool SaveErrorCodes(List<ErrorCodeTable> errorCodeData)
        {
            ErrorCodeManager errorCodeManager = new ErrorCodeManager(databasePath);
            bool _isSavedErrorCode = false;
            try
            {
                var result = errorCodeManager.SaveErrorCodes(errorCodeData);
                if (result == errorCodeData.Count)
                {
                    _isSavedErrorCode = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                errorCodeManager = null;
            }
            return _isSavedErrorCode;
        }

        /// <summary>
        /// Same fetch, deserialize and save sequence as GetAnnouncement, with videos.
        /// </summary>
        public async Task<bool> GetVideos()
        {
            List<VideoTable> videoData = new List<VideoTable>();
            bool _isGetVideos = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.VideoDetailsUrl);
                var videoList = JsonConvert.DeserializeObject<VideoLists>(json);

                if (videoList != null && videoList.VideoList.Count > 0)
                {
                    videoData = videoList.VideoList;

                    if (videoData != null && SaveVideos(videoData))
                        _isGetVideos = true;
                }
                else
                {
                    _isGetVideos = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                videoData = null;
            }

            return _isGetVideos;
        }

        /// <summary>
        /// True only when the manager reports exactly videoData.Count rows saved.
        /// </summary>
        public bool SaveVideos(List<VideoTable> videoData)
        {
            bool _isSavedVideo = false;
            VideoManager videoManager = new VideoManager(databasePath);
            try
            {
                var result = videoManager.SaveVideos(videoData);
                if (result == videoData.Count)
                {
                    _isSavedVideo = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                videoManager = null;
            }
            return _isSavedVideo;
        }

        /// <summary>
        /// Reads document categories already stored by GetDocumentsCategory and lets
        /// DocumentsAndManualsManager fetch and save each category, passing isVRF through. One
        /// failed category makes the result false without stopping the loop; an exception stops it
        /// and also gives false.
        /// </summary>
        public async Task<bool> GetAllDocumentsByCategoryId(bool isVRF)
        {
            bool _isGetDocumentsByCategory = true;
            DocumentCategoryManager docCategoryManager = new DocumentCategoryManager(databasePath);
            DocumentsAndManualsManager documentsManager = new DocumentsAndManualsManager(databasePath);
            try
            {
                var docCategories = docCategoryManager.GetDocumentCategory();

                foreach (var docCategory in docCategories)
                {
                    var result = await documentsManager.FetchAllDocuments(isVRF, docCategory.CategoryID);
                    if (!result)
                        _isGetDocumentsByCategory = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                _isGetDocumentsByCategory = false;
            }
            return _isGetDocumentsByCategory;
        }

        /// <summary>
        /// A single request for every document, unlike GetAllDocumentsByCategoryId, which requests
        /// one category at a time.
        /// </summary>
        public async Task<bool> GetAllDocuments()
        {
            List<DocumentTable> docData = new List<DocumentTable>();
            bool _isGetDocData = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.GetAllDocumentsUrl);
                var docList = JsonConvert.DeserializeObject<AllDocumentLists>(json);
                if (docList != null && docList.AllDocumentList.Count > 0)
                {
                    docData = docList.AllDocumentList;
                    if (docData != null && SaveAllDocuments(docData))
                        _isGetDocData = true;
                }
                else
                {
                    _isGetDocData = true;
                }


            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                docData = null;
            }
            return _isGetDocData;
        }

        /// <summary>
        /// True only when the manager reports exactly docData.Count documents saved.
        /// </summary>
        public bool SaveAllDocuments(List<DocumentTable> docData)
        {
            bool _saveDoc = false;

            DocumentsAndManualsManager documentsManagers = new DocumentsAndManualsManager(databasePath);
            try
            {
                var result = documentsManagers.SaveDocuments(docData);
                if (result == docData.Count)
                {
                    _saveDoc = true;
                }

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                documentsManagers = null;
            }
            return _saveDoc;
        }

        /// <summary>
        /// The categories saved here are the rows GetAllDocumentsByCategoryId iterates, so this
        /// must run before it.
        /// </summary>
        public async Task<bool> GetDocumentsCategory()
        {
            List<DocumentCategoryTable> docCatgeoryData = new List<DocumentCategoryTable>();
            bool _isGetDocCategory = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.GetAllDocumentsCategoryUrl);
                var docCatgeoryList = JsonConvert.DeserializeObject<DocumentCategoryListss>(json);

                if (docCatgeoryList != null && docCatgeoryList.DocumentCategoryLists.Count > 0)
                {
                    docCatgeoryData = docCatgeoryList.DocumentCategoryLists;

                    if (docCatgeoryData != null && SaveDocumentCategory(docCatgeoryData))
                    {
                        _isGetDocCategory = true;
                    }
                }
                else
                {
                    _isGetDocCategory = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                docCatgeoryData = null;
            }
            return _isGetDocCategory;
        }

        /// <summary>
        /// True only when the manager reports exactly docCatgeoryData.Count rows saved.
        /// </summary>
        public bool SaveDocumentCategory(List<DocumentCategoryTable> docCatgeoryData)
        {
            bool _isSavedDocCategory = false;
            DocumentCategoryManager documentCategoryManager = new DocumentCategoryManager(databasePath);
            try
            {
                var result = documentCategoryManager.SaveDocumentCategory(docCatgeoryData);
                if (result == docCatgeoryData.Count)
                {
                    _isSavedDocCategory = true;
                }

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                documentCategoryManager = null;
            }
            return _isSavedDocCategory;
        }

        /// <summary>
        /// Same sequence as GetDocumentsCategory, for subcategories.
        /// </summary>
        public async Task<bool> GetDocumentsSubCategory()
        {
            List<DocumentSubCategoryTable> docSubCatgeoryData = new List<DocumentSubCategoryTable>();
            bool _isGetDocSubCategory = false;
            try
            {
                var json = await GetJsonByURL(VRFConstants.GetAllDocumentsSubCategoryUrl);
                var docSubCatgeoryList = JsonConvert.DeserializeObject<DocumentSubCategoryListss>(json);
                if (docSubCatgeoryList != null && docSubCatgeoryList.DocumentSubCategoryLists.Count > 0)
                {
                    docSubCatgeoryData = docSubCatgeoryList.DocumentSubCategoryLists;

                    if (docSubCatgeoryData != null && SaveDocumentSubCategory(docSubCatgeoryData))
                    {
                        _isGetDocSubCategory = true;
                    }
                }
                else
                {
                    _isGetDocSubCategory = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                docSubCatgeoryData = null;
            }
            return _isGetDocSubCategory;
        }

        /// <summary>
        /// True only when the manager reports exactly docSubCatgeoryData.Count rows saved.
        /// </summary>
        public bool SaveDocumentSubCategory(List<DocumentSubCategoryTable> docSubCatgeoryData)
        {
            bool _isSavedDocSubCategory = false;
            DocumentSubCategoryManager documentSubCategoryManager = new DocumentSubCategoryManager(databasePath);
            try
            {
                var result = documentSubCategoryManager.SaveDocumentSubCategory(docSubCatgeoryData);
                if (result == docSubCatgeoryData.Count)
                {
                    _isSavedDocSubCategory = true;
                }

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                documentSubCategoryManager = null;
            }
            return _isSavedDocSubCategory;
        }

        /// <summary>
        /// Returns null both for a failed request, because deserializing null throws and is caught,
        /// and for a reply that deserializes to null; the DataCount created first is replaced on
        /// every path.
        /// </summary>
        public async Task<DataCount> GetDataCount()
        {
            DataCount dataCount = new DataCount();

            try
            {
                var json = await GetJsonByURL(VRFConstants.DataCountURL);
                dataCount = JsonConvert.DeserializeObject<DataCount>(json);

                return dataCount;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return null;
            }
        }

        /// <summary>
        /// lastSyncDate is appended to the URL as given. Each non-empty list is applied in a fixed
        /// order: announcements, document categories, subcategories, documents, quick references,
        /// error-code categories, error codes, videos. A failed update sets the result false but
        /// later lists are still applied. A reply that deserializes to null applies nothing and
        /// returns true, while a failed request throws on deserializing and returns false.
        /// </summary>
        public async Task<bool> GetLastSyncData(string lastSyncDate, bool isVRF)
        {
            LastTimeSyncManager lastTimeSyncManager = new LastTimeSyncManager(databasePath);
            bool isUpdateSuccess = true;
            try
            {
                string lastSyncURL = VRFConstants.LastTimeSyncUrl + lastSyncDate;
                var json = await GetJsonByURL(lastSyncURL);
                // The whole reply is logged at debug level before parsing.
                Logger.LogMsg(LogType.Debug, "Last Sync URL " + lastSyncURL + " returned Data :  " + json, GAEventCategory.Debug);
                Console.WriteLine("Last Sync URL " + lastSyncURL + " returned Data :  " + json);
                var lastTimeSyncList = JsonConvert.DeserializeObject<LastTimeSyncLists>(json);

                if (lastTimeSyncList != null)
                {
                    if (lastTimeSyncList.AnnouncementList != null && lastTimeSyncList.AnnouncementList.Count > 0)
                    {
                        bool _isAnnouncementUpdated = lastTimeSyncManager.UpdateAnnouncement(lastTimeSyncList.AnnouncementList);
                        if (!_isAnnouncementUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.DocumentCategoryList != null && lastTimeSyncList.DocumentCategoryList.Count > 0)
                    {
                        bool _isDocCategoryUpdated = lastTimeSyncManager.UpdateDocumentCategory(lastTimeSyncList.DocumentCategoryList);
                        if (!_isDocCategoryUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.DocumentSubCategoryList != null && lastTimeSyncList.DocumentSubCategoryList.Count > 0)
                    {
                        bool _isDocSubCategoryUpdated = lastTimeSyncManager.UpdateDocumentSubCategory(lastTimeSyncList.DocumentSubCategoryList);
                        if (!_isDocSubCategoryUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.DocumentList != null && lastTimeSyncList.DocumentList.Count > 0)
                    {
                        bool _isDocumentUpdated = lastTimeSyncManager.UpdateDocuments(lastTimeSyncList.DocumentList);
                        if (_isDocumentUpdated)
                        {
                            Logger.LogMsg(LogType.Debug, "Documents new Data downloaded", GAEventCategory.Debug);
                            // Subscribers run synchronously here; an exception from a handler
                            // lands in the catch below, which skips every later list and returns
                            // false.
                            OnDocumentsUpdated(new DocumentsUpdatedEventArgs());
                        }
                        else
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.QuickreferenceList != null && lastTimeSyncList.QuickreferenceList.Count > 0)
                    {
                        // The only awaited update; isVRF is passed on only to the quick-reference
                        // update.
                        bool _isQuickReferenceUpdated = await lastTimeSyncManager.UpdateQR(lastTimeSyncList.QuickreferenceList, isVRF);
                        if (_isQuickReferenceUpdated)
                        {
                            Logger.LogMsg(LogType.Debug, "Quick Reference new Data downloaded", GAEventCategory.Debug);
                            OnQRUpdated(new QRUpdatedEventArgs());
                        }
                        else
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.ErrorCodeCategoryList != null && lastTimeSyncList.ErrorCodeCategoryList.Count > 0)
                    {
                        bool _isErrorCodeCategoryUpdated = lastTimeSyncManager.UpdateErrorCodeCategory(lastTimeSyncList.ErrorCodeCategoryList);
                        if (!_isErrorCodeCategoryUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.ErrorCodeList != null && lastTimeSyncList.ErrorCodeList.Count > 0)
                    {
                        bool _isErrorCodeUpdated = lastTimeSyncManager.UpdateErrorCode(lastTimeSyncList.ErrorCodeList);
                        if (!_isErrorCodeUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                    if (lastTimeSyncList.VideoList != null && lastTimeSyncList.VideoList.Count > 0)
                    {
                        bool _isVideoUpdated = lastTimeSyncManager.UpdateVideos(lastTimeSyncList.VideoList);
                        if (!_isVideoUpdated)
                        {
                            isUpdateSuccess = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                isUpdateSuccess = false;
            }
            finally
            {
                lastTimeSyncManager = null;
            }

            return isUpdateSuccess;
        }

        /// <summary>
        /// No request is made; the given list is saved, and the result is true only when
        /// SaveHomeMenuData reports a full save.
        /// </summary>
        public bool GetHomeMenu(List<HomeMenuTable> homeMenuData)
        {
            bool _isGetHomeMenu = false;
            try
            {
                var result = SaveHomeMenuData(homeMenuData);
                if (result)
                    _isGetHomeMenu = true;

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }

            return _isGetHomeMenu;
        }

        /// <summary>
        /// True only when the manager reports exactly homeMenuData.Count rows saved; exceptions are
        /// logged and give false.
        /// </summary>
        public bool SaveHomeMenuData(List<HomeMenuTable> homeMenuData)
        {
            bool _isSavedhomeMenu = false;
            HomeMenuManager homeMenuManager = new HomeMenuManager(databasePath);
            try
            {
                var result = homeMenuManager.SaveHomeMenu(homeMenuData);
                if (result == homeMenuData.Count)
                {
                    _isSavedhomeMenu = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            finally
            {
                homeMenuManager = null;
            }
            return _isSavedhomeMenu;
        }

        /// <summary>
        /// Trim-charge data comes from JsonParser.Instance and not from a URL; with no await the
        /// method runs synchronously. Any exception is swallowed without logging and gives false.
        /// </summary>
        public async Task<bool> GetTrimCharge()
        {
            bool _isGetTrimCharge = false;
            try
            {
                var trimCharges = JsonParser.Instance.GetTrimChargeData();
                var result = SaveTrimChargeData(trimCharges);
                if (result)
                    _isGetTrimCharge = true;

            }
            catch (Exception)
            {

            }

            return _isGetTrimCharge;
        }

        /// <summary>
        /// Same count check as the other Save methods, but exceptions are swallowed without
        /// logging.
        /// </summary>
        public bool SaveTrimChargeData(List<TrimChargeTable> trimChargeData)
        {
            bool _isSavedTrimCharge = false;
            TrimChargeManager trimChargeManager = new TrimChargeManager(databasePath);
            try
            {
                var result = trimChargeManager.SaveTrimChargeData(trimChargeData);
                if (result == trimChargeData.Count)
                {
                    _isSavedTrimCharge = true;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                trimChargeManager = null;
            }
            return _isSavedTrimCharge;
        }
    }
}
