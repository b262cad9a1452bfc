/*
 * Acts as one shared helper for the document library, local files, logging, sharing, screen-size
 * scaling and the choice between two application variants. Each database call builds a fresh
 * manager on the path chosen by App.isVRFApplication. FetchAllDocuments supplies the catalogue,
 * from the database or from mock data. GetAllDocuments and GetAllMyDocs turn records and on-disk
 * PDFs into list view models, and saveDownloadDocument and deleteDownloadDocument change the
 * downloaded table and raise the matching events. verifyFilesExits brings the downloaded table
 * back in line with the files on a background thread, and the sizing methods scale design values
 * from a 375 by 667 layout to DeviceInfo.
 */
using System;
using Xamarin.Forms;
using System.Reflection;
using Acr.UserDialogs;
using System.Collections.Generic;
using ZenreNex.Data.BL;
using System.Linq;
using System.IO;
using ZenreNex.Data;
using System.Threading;
using Newtonsoft.Json;
namespace ZenreNex
{
    /// <summary>
    /// Keeps no data between calls except the event subscribers and isMockData, because every
    /// manager object is created inside the method that uses it.
    /// </summary>
    public class Helper
    {
        /*CUSTOM METHODS*/
        /*PRIVATE*/
        private static Helper _instance;
        public bool isMockData = true;
        /// <summary>
        /// Used as the key scope for shared-preference flags so each application variant reads its
        /// own values. It is re-evaluated on every access, so it follows the current
        /// App.isVRFApplication.
        /// </summary>
        private int applicationId
        {
            get
            {
                return App.isVRFApplication ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
            }
        }

        /// <summary>
        /// Passed to every database manager, so all reads and writes use whichever database the
        /// current variant flag selects at the time of the call.
        /// </summary>
        private string databasePath
        {
            get
            {
                return App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
            }
        }

        /*CUSTOM METHODS*/
        /*PUBLIC*/

        public static Helper Instance
        {
            get
            {
                // Created on first access and reused afterwards, so event handlers attached
                // through Instance are seen by every caller that raises events through it.
                if (_instance == null)
                {
                    _instance = new Helper();
                }
                return _instance;
            }
        }

        //CustomEvent for PDF delete
        public event PdfDeletedHandler pdfDeletedEvent;
        public void OnPdfDeleted(PdfDeletedEventArgs e)
        {
            // A C# event with no subscribers is null, and invoking it would throw, so the event is
            // raised only when a handler is attached.
            if (pdfDeletedEvent != null)
            {
                pdfDeletedEvent(this, e);
            }
        }

        //CustomEvent for PDF download
        public event PdfDowloadedHandler pdfDownlodedEvent;
        public void OnPdfDownnloaded(PdfDowloadedEventArgs e)
        {
            // Same null guard as the delete event, for the same reason.
            if (pdfDownlodedEvent != null)
            {
                pdfDownlodedEvent(this, e);
            }
        }

        //Methods for Pdf events

        public bool isExceed25Files()
        {
            bool _result = false;
            try
            {
                DocumentFileManager _docMgr = new DocumentFileManager();
                // Going by how it is parsed, entry 0 holds the total size in bytes and entry 1
                // holds the file count, both as strings.
                List<string> _sizeAndCount = _docMgr.GetAllPdfsCountAndSize();
                // Integer division truncates to whole megabytes, for example 30,000,000 bytes /
                // 1048576 = 28.6, giving 28.
                int mb = (int)(((long.Parse(_sizeAndCount[0]))) / 1048576);

                // Either limit is enough: reaching the size cap or the count cap returns true,
                // even if the other is below its cap.
                if (mb >= VRFConstants.MaxPDFsSizeCount || int.Parse(_sizeAndCount[1]) >= VRFConstants.MaxPDFsCount)
                {
                    _result = true;
                }
            }
            catch (Exception ex)
            {
                // A parse error or a short list lands here, and the method then reports false,
                // meaning the limit is treated as not exceeded.
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }

            return _result;
        }
        //show and hide progressbar with dialog
        public void showProgress()
        {
            // Shows a modal loading indicator over a black mask, which stays visible until
            // hideProgress is called.
            UserDialogs.Instance.ShowLoading("Loading...", Acr.UserDialogs.MaskType.Black);
        }

        public void hideProgress()
        {
            UserDialogs.Instance.HideLoading();
        }



        public bool isNetworkConnected()
        {
            try
            {
                // DependencyService.Get returns null when no platform implementation is
                // registered, and the next line would then throw into the catch, which returns
                // false.
                INetworkConnection _network = DependencyService.Get<INetworkConnection>();
                // The platform check runs before IsNetworkConnected is read on the next line.
                _network.CheckNetworkConnection();
                return _network.IsNetworkConnected;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
        }



        public void GetAllErrorCodeDetails()
        {
        }

        /*Log file*/
        public bool LogIntoFile(string msg)
        {
            try
            {
                IFileManager pathManager = DependencyService.Get<IFileManager>();
                // The log file always lives in the platform logger folder under one fixed name, so
                // every call appends to the same file.
                string fullFilePath = System.IO.Path.Combine(pathManager.GetLoggerFolder(), VRFConstants.LOG_FILE_NAME);
                string line;
                string str = string.Empty;

                //First time creation of file.
                if (!File.Exists(fullFilePath))
                {
                    // File.Create returns an open stream, and disposing it releases the handle so
                    // the later WriteAllText can open the file.
                    var fs = File.Create(fullFilePath);
                    fs.Dispose();
                }
                else
                {
                    //read the existing data of the file
                    using (StreamReader sr = File.OpenText(fullFilePath))
                    {
                        // ReadLine strips line endings, so each line gets Environment.NewLine
                        // re-added. This makes the previous last entry end with a newline before
                        // the new entry is added.
                        while ((line = sr.ReadLine()) != null)
                        {
                            str = str + line + Environment.NewLine;
                        }
                    }
                }

                // The whole file is rewritten with the old text plus one entry stamped in UTC. For
                // example, existing text "a" becomes "a", a newline, then the timestamp, ": " and
                // msg. The timestamp format follows the current culture.
                string strMerge = str + DateTime.UtcNow.ToString() + ": " + msg;
                File.WriteAllText(fullFilePath, strMerge);
                //After writing done make the memory free.
                strMerge = string.Empty;
                str = string.Empty;

                return true;
            }
            catch (Exception ex)
            {
                // Failures go to the console rather than through Logger, and the method returns
                // false.
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        //share methods (its having 2 controls 1.Email option and 2.message)
        public void Share(string action, string msgSubject, string msgBody, string textBody = "")
        {
            try
            {
                // Matching is exact and case-sensitive. Any action other than "Email" or "Text"
                // sends nothing but is still logged below.
                if (action == "Email")
                {
                    IShare share = DependencyService.Get<IShare>();
                    share.ShareMail(msgSubject, msgBody);
                }

                if (action == "Text")
                {
                    // textBody overrides msgBody only for text messages. The default "" keeps
                    // msgBody, and the subject is not used on this path.
                    if (textBody != "")
                    {
                        msgBody = textBody;
                    }

                    IShare share = DependencyService.Get<IShare>();
                    share.ShareMsg(msgBody);
                }

                // Runs after either share branch, or with no share at all for an unknown action.
                Logger.LogMsg(LogType.Debug, "Action : " + action, GAEventCategory.Debug);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, ex.Message, string.Empty);
            }
        }

        public string getFileName(string fileName)
        {
            // Takes the last path segment. For example, "docs/manual.pdf" gives "manual.pdf".
            // Document links are reduced this way to match files on disk.
            return Path.GetFileName(fileName);
        }

        public string getFileNameAlone(string fileName)
        {
            // Same as getFileName but drops the extension, so "docs/manual.pdf" gives "manual".
            return Path.GetFileNameWithoutExtension(fileName);
        }

        //gets all docs categories
        public List<DocumentCategoryTable> GetAllCategories()
        {
            DocumentCategoryManager _docCatMgr = new DocumentCategoryManager(databasePath);
            // Materialized into a List so callers get a fixed snapshot rather than a deferred
            // query.
            return _docCatMgr.GetDocumentCategory().ToList();
        }

        //gets all the sub categories
        public List<DocumentSubCategoryTable> GetAllSubCategories()
        {
            DocumentSubCategoryManager _docMgr = new DocumentSubCategoryManager(databasePath);
            return _docMgr.GetDocumentSubCategory().ToList();
        }

        //get the 2button based on conditions
        private string getButton2Name(DocumentTable item, string pdfName)
        {
            // The second button defaults to Save and switches to the in-my-documents label once a
            // PDF with this file name exists on disk.
            string _2button = VRFConstants.SaveButton;
            if (PDFExists(pdfName))
            {
                _2button = VRFConstants.InMyDocButton;
            }
            return _2button;
        }

        //gets mydocuments count
        public int GetMyDocsCount()
        {
            int _docs = 0;
            try
            {
                DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
                var _items = _docMgr.GetAllDownloadedDocuments();
                _docs = _items.Count();
            }
            catch (Exception) { }
            // Any failure while reading is swallowed, so callers see 0 instead of an exception.
            return _docs;
        }


        //gets all mydocuments for library
        public List<MyLibraryViewModel> GetAllMyDocs()
        {
            List<MyLibraryViewModel> _docs = new List<MyLibraryViewModel>();

            DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
            var _items = _docMgr.GetAllDownloadedDocuments();
            // Returns the empty list before any width or path work when nothing has been
            // downloaded.
            if (_items.Count() == 0)
            {
                return _docs;
            }
            // Base width 105 becomes 93 on 320-wide screens. The progress bar is always 16
            // narrower, for example 105 and 89, or 93 and 77.
            int _buttonWidth = getButtonWidth(105);
            int _pbWidth = _buttonWidth - 16;
            string path2 = getDocumentsPath() + "/";

            foreach (DownloadedDocumentsTable docitem in _items)
            {

                string doc = path2 + getFileName(docitem.DocumentLink);

                try
                {
                    DateTime date = docitem.DownloadedDate;

                    // A pending update changes the first button from Open to Update.
                    string button1 = docitem.IsUpdateAvailable ? VRFConstants.UpdateButton : VRFConstants.OpenButton;

                    // A record is listed if its file is on disk or an update is pending. Records
                    // with neither are skipped here without being removed.
                    if (PDFExists(getFileName(docitem.DocumentLink)) || docitem.IsUpdateAvailable)
                    {
                        bool isDisableButton1 = docitem.IsUpdateAvailable ? (!docitem.IsUpdated) : false;

                        _docs.Add(new MyLibraryViewModel()
                        {
                            Button1 = button1,
                            Button2 = VRFConstants.ShareButton,
                            Button3 = VRFConstants.DeleteButton,
                            DocumentTitleShow = getTruncatedText(docitem.DocumentTitle, 23),
                            DownloadedDate = GetDateCustomFormate(date),
                            ButtonWidth = _buttonWidth,
                            ProgressBarWidth = _pbWidth,
                            Document = docitem
                        });
                    }
                }
                catch (Exception ex)
                {
                    // An error on one record is logged and the loop moves on, so the remaining
                    // documents are still listed.
                    Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                }

            }

            return _docs;
        }

        public void updateDownloadDocument(DownloadedDocumentsTable doc_view_model)
        {
            try
            {
                // A null argument returns quietly without touching the database.
                if (doc_view_model == null)
                {
                    return;
                }
                DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
                // Both update flags are cleared and the download time is set to local time, so the
                // record shows as current with an Open button.
                doc_view_model.IsUpdateAvailable = false;
                doc_view_model.IsUpdated = false;
                doc_view_model.DownloadedDate = DateTime.Now;
                _docMgr.SaveSingleDownloadedDocument(doc_view_model);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }


        public void deleteDownloadDocument(DownloadedDocumentsTable doc_view_model)
        {
            try
            {
                if (doc_view_model == null)
                {
                    return;
                }
                DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
                // The delete event is raised only after the database delete returns. If it throws,
                // the catch logs it and no event fires.
                _docMgr.DeleteDownloadedDocument(doc_view_model);
                OnPdfDeleted(new PdfDeletedEventArgs() { ID = doc_view_model.DocumentID });
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }


        //insert to sqllite
        public void saveDownloadDocument(DocumentTable doc_view_model)
        {
            try
            {
                if (doc_view_model == null)
                {
                    return;
                }
                DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
                // Builds a new downloaded record from the listed catalogue fields only. The update
                // flags and download date are not set here.
                DownloadedDocumentsTable _downloadedDoc = new DownloadedDocumentsTable();
                _downloadedDoc.DocumentID = doc_view_model.DocumentID;
                _downloadedDoc.DocumentTitle = doc_view_model.DocumentTitle;
                _downloadedDoc.DocumentLink = doc_view_model.DocumentLink;
                _downloadedDoc.Category = doc_view_model.Category;
                _downloadedDoc.CategoryId = doc_view_model.CategoryId;
                _downloadedDoc.CreatedDate = doc_view_model.CreatedDate;
                _downloadedDoc.UpdatedDate = doc_view_model.UpdatedDate;
                _docMgr.SaveSingleDownloadedDocument(_downloadedDoc);

                // Raised after the save so subscribers see the new record when they react. When
                // called from verifyFilesExits, this runs on that background thread.
                OnPdfDownnloaded(new PdfDowloadedEventArgs() { ID = doc_view_model.DocumentID });
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }
        //sizing manager
        public int GetHeightRequest(int height)
        {
            int _result = height;
            // Only a device height of exactly 480 shrinks the request, by 10. All other heights
            // return the input unchanged.
            if (DeviceInfo.deviceHeight == 480)
            {
                _result = _result - 10;
            }

            return _result;
        }

        public Thickness CommonPadding(double left, double top, double right, double bottom)
        {
            // Horizontal sides scale with width and vertical sides with height, so padding keeps
            // its proportions on each axis.
            return new Thickness(SizeWidth(left), SizeHeight(top), SizeWidth(right), SizeHeight(bottom));
        }

        public double SizeHeight(double controlHeight)
        {
            // Scales from a 667-high design. For example, 50 on a 736-high device gives 50 / 667 *
            // 736 = 55.2.
            controlHeight = (controlHeight / 667) * (DeviceInfo.deviceHeight);
            return controlHeight;
        }

        public double SizeWidth(double controlWidth)
        {
            // Scales from a 375-wide design. For example, 20 on a 414-wide device gives 20 / 375 *
            // 414 = 22.08.
            controlWidth = (controlWidth / 375) * (DeviceInfo.deviceWidth);
            return controlWidth;
        }
        //font
        public static double CellFontSize {
            get {
                // Base size 15 gives 12 at width 320, 14 at width 360 and 15 at any other width.
                int _size = Instance.GetFontSize(15);
                return (double)_size;
            }
        }

        public int GetFontSize(int font)
        {
            int _content = font;
            // Only widths 320 (minus 3) and 360 (minus 1) change the size. 375 and every other
            // width keep the input.
            if (DeviceInfo.deviceWidth == 320)
            {
                _content -= 3;
            }
            else
            if (DeviceInfo.deviceWidth == 375)
            {
                //don't do anything
            }
            else
            if (DeviceInfo.deviceWidth == 360)
            {
                _content -= 1;
            }

            return _content;
        }

        //date
        public string GetDateCustomFormate(DateTime date)
        {
            // Produces the full month name, a two-digit day and a four-digit year, with the month
            // name taken from the current culture.
            return date.ToString("MMMM dd, yyyy");
        }

        public List<DocsListViewModel> GetAllDocuments()
        {
            List<DocsListViewModel> _demoDocsList = new List<DocsListViewModel>();

            //DocumentHandling
            List<DocumentTable> _docs = FetchAllDocuments();
            int _buttonWidth = getButtonWidth(105);
            int _pbWidth = _buttonWidth - 16;
            foreach (DocumentTable doc in _docs)
            {
                _demoDocsList.Add(new DocsListViewModel()
                {
                    Button2Enabled = true,
                    isDownloading = false,
                    Button1 = VRFConstants.ShareButton,
                    Button2 = getButton2Name(doc, getFileName(doc.DocumentLink)),
                    ButtonWidth = _buttonWidth,
                    ProgressBarWidth = _pbWidth,
                    DocumentTitleShow = getTruncatedText(doc.DocumentTitle, 23),
                    Document = new DocumentTable()
                    {
                        DocumentID = doc.DocumentID,
                        DocumentLink = doc.DocumentLink,
                        UpdatedDate = doc.UpdatedDate,
                        CreatedDate = doc.CreatedDate,
                        DocumentTitle = doc.DocumentTitle,
                        Addedby = doc.Addedby,
                        CategoryId = doc.CategoryId,
                        SubCategoryId = doc.SubCategoryId,
                        Category = doc.Category
                    }
                });
            }

            return _demoDocsList;
        }

        private int getButtonWidth(int width)
        {
            int _buttonWidth = width;
            try
            {
                double pageWidth = DeviceInfo.deviceWidth;

                // Only a width of exactly 320 reduces the width, by 12. The 375 branch and all
                // other widths leave it unchanged.
                if (pageWidth == 320)
                {
                    _buttonWidth = _buttonWidth - 12;
                }

                if (pageWidth == 375)
                {
                    //don't do anything
                }

            }
            catch (Exception)
            {
            }

            return _buttonWidth;
        }

        /// <summary>
        /// This and the following file helpers each create a new DocumentFileManager and pass the
        /// call straight through.
        /// </summary>
        public bool PDFExists(string fileName)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.PDFExists(fileName);
        }

        public bool TempPDFExists(string fileName)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.TempPDFExists(fileName);
        }

        public bool TempImageExists(string fileName)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.TempImageExits(fileName);
        }

        public bool DeletePdf(string fileName)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.DeletePDF(fileName);
        }

        public List<string> GetAllPdfs()
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetAllPdfs();
        }

        public string GetFullPdfPath(string filename)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetPDFFullPath(filename);
        }

        public string GetFullTempPdfFilePath(string filename)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetTempPDFFullPath(filename);
        }

        public string GetFullTempImageFilePath(string filename)
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetTempImageFullPath(filename);
        }

        public string getDocumentsPath()
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetDocumentsPath();
        }

        public string getTempDocumentsPath()
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetTempDocumentsPath();
        }

        public string getImagePath()
        {
            DocumentFileManager _docMgr = new DocumentFileManager();
            return _docMgr.GetImagesPath();
        }

        public string getTruncatedText(string msg, int maxValue)
        {
            // Null or empty text is returned as is. Otherwise the text is cut to maxValue
            // characters plus "...". For example, a 30-character title with a limit of 23 becomes
            // 26 characters.
            if (!string.IsNullOrEmpty(msg) && msg.Length > maxValue)
            {
                return msg.Substring(0, maxValue) + "...";
            }
            return msg;
        }

        public string getViewableText(string msg, int maxValue)
        {
            string result = msg;
            int maxValueToCompare = maxValue;
            try
            {
                double pageWidth = DeviceInfo.deviceWidth;

                // At width 320 the limit is maxValue itself.
                if (pageWidth == 320)
                {
                    if (!string.IsNullOrEmpty(msg) && result.Length > maxValue)
                    {
                        result = result.Substring(0, maxValue) + "...";
                    }
                }

                if (pageWidth == 375)
                {
                    // At width 375 the limit grows by 9. For example, maxValue 20 lets up to 29
                    // characters through before the cut. Other widths return the text untouched.
                    maxValueToCompare = maxValueToCompare + 9;
                    if (!string.IsNullOrEmpty(msg) && result.Length > maxValueToCompare)
                    {
                        result = result.Substring(0, maxValueToCompare) + "...";
                    }
                }

            }
            catch (Exception)
            {
            }

            return result;
        }

        public bool DeviceWidth()
        {
            bool result = false;
            try
            {
                double pageWidth = DeviceInfo.deviceWidth;

                // Returns true only for widths of exactly 320 or 375, the two widths that the text
                // and button helpers handle specially.
                if (pageWidth == 320)
                {
                    result = true;
                }

                if (pageWidth == 375)
                {
                    result = true;
                }

            }
            catch (Exception)
            {
            }
            return result;
        }


        public void verifyFilesExits()
        {
            // The work runs on a new thread, so the method returns at once and callers cannot tell
            // when reconciliation has finished.
            var t = new Thread(() =>
            {
                DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
                try
                {
                    var items = _docMgr.GetAllDownloadedDocuments();
                    if (items.Count() != 0)
                    {
                        foreach (DownloadedDocumentsTable item in items)
                        {
                            // Removes records whose file is missing from disk, but keeps those
                            // with a pending update, since they still have an Update button.
                            if (!item.IsUpdateAvailable && !PDFExists(getFileName(item.DocumentLink)))
                            {
                                _docMgr.DeleteDownloadedDocument(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMsg(LogType.Error, "verifyFilesExits " + ex.Message, string.Empty);
                }

                //save API Data to History
                try
                {
                    var docitems = FetchAllDocuments();
                    if (docitems.Count() == 0)
                    {
                        // This return leaves only the thread's lambda, skipping the second pass
                        // when the catalogue is empty.
                        return;
                    }

                    foreach (DocumentTable item in docitems)
                    {
                        // The downloaded list is re-read on each iteration, so records saved
                        // earlier in this loop count as existing and are not saved twice.
                        var dataresult = _docMgr.GetAllDownloadedDocuments();
                        // Adds a record for any catalogue document whose file is on disk but has
                        // no downloaded record with the same DocumentID.
                        if (PDFExists(getFileName(item.DocumentLink)))
                        {
                            if (dataresult.Count() == 0)
                            {
                                saveDownloadDocument(item);
                            }
                            else
                            {
                                var result = dataresult.Where(a => a.DocumentID == item.DocumentID);
                                if (result.Count() == 0)
                                {
                                    saveDownloadDocument(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMsg(LogType.Error, "verifyFilesExits " + ex.Message, string.Empty);
                }

            });

            t.Start();
        }

        public List<DocumentTable> FetchAllDocuments()
        {
            List<DocumentTable> _docsFromService = new List<DocumentTable>();
            DocumentsAndManualsManager _docMgr = new DocumentsAndManualsManager(databasePath);
            try
            {
                // The per-variant preference flag decides whether the database is trusted. Without
                // it, the mock documents are used.
                if (App.sharedPreference.GetBool("IsGetAllDocumentsKey", applicationId))
                {
                    _docsFromService = _docMgr.GetAllDocuments().Cast<DocumentTable>().ToList();
                    // An empty result despite the flag falls back to mock data so the catalogue is
                    // not shown empty.
                    if (_docsFromService.Count == 0)
                    {
                        Logger.LogMsg(LogType.Error, "Documents all downloaded and inserted to sqllite but its returning count 0. So apply retry to fetch data and as of now getting values from mock jsons", string.Empty);
                        _docsFromService = _docMgr.FetchAllMockDcouments();/*Loacal mock Filles*/
                    }
                }
                else
                {
                    _docsFromService = _docMgr.FetchAllMockDcouments();/*Loacal mock Filles*/
                }
            }
            catch (Exception ex)
            {
                // Any exception also falls back to mock data, so callers always get a list rather
                // than an exception.
                _docsFromService = _docMgr.FetchAllMockDcouments();/*Loacal mock Filles*/
                Logger.LogMsg(LogType.Error, "FetchAllDocuments " + ex.Message, string.Empty);
            }
            return _docsFromService;
        }

        public QRLists GetAllQRs()
        {
            QRLists _qr = new QRLists();
            QRManager qrManager = new QRManager(databasePath);
            try
            {
                // Database QR data is used only when both download flags are set for the current
                // variant. Otherwise mock QR data is returned.
                if (App.sharedPreference.GetBool(VRFConstants.AreQRsDownloaded, applicationId) &&
                    App.sharedPreference.GetBool(VRFConstants.AreIndividualQRsDownloaded, applicationId))
                {
                    _qr = qrManager.GetAllQR();
                    // Validation is started on another thread, and the data is returned without
                    // waiting for it.
                    validateInBackground(_qr);
                }
                else
                {
                    _qr = qrManager.GetAllMockQR();
                }
            }
            catch (Exception ex)
            {
                _qr = qrManager.GetAllMockQR();
                Logger.LogMsg(LogType.Error, "GetAllQRs " + ex.Message, string.Empty);
            }

            return _qr;
        }


        void validateInBackground(QRLists data)
        {
            try
            {
                System.Threading.Thread backgroundThread = new Thread(() =>
                {
                    // The background work uses its own QRManager, built on databasePath as read
                    // when the thread runs.
                    QRManager qrManager = new QRManager(databasePath);
                    qrManager.CheckQRMainAndSub(data);
                    return;

                });
                backgroundThread.Start();
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "validateInBackground " + ex.Message, string.Empty);
            }
        }

        public bool isVRF()
        {
            bool _result = false;
            try
            {
                // Uses scope -1 rather than applicationId, so this flag is shared by both
                // variants. It reads false when an error occurs.
                _result = App.sharedPreference.GetBool("IsVRF", -1);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "isVRF " + ex.Message, string.Empty);
            }
            return _result;
        }

        public bool isDefaultChoosen()
        {
            bool _result = false;
            try
            {
                // Also stored under scope -1 and reads false on error.
                _result = App.sharedPreference.GetBool("IsDefaultChoosen", -1);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "isDefaultChoosen " + ex.Message, string.Empty);
            }
            return _result;
        }

        public void setDefaultApp(bool isVRF)
        {
            try
            {
                // Records that a choice was made and which variant was chosen, both in the shared
                // -1 scope.
                App.sharedPreference.SetBool("IsDefaultChoosen", true, -1);
                App.sharedPreference.SetBool("IsVRF", isVRF, -1);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "isDefaultChoosen " + ex.Message, string.Empty);
            }
        }

        public void switchApp()
        {
            try
            {
                // Flips the stored IsVRF flag without touching IsDefaultChoosen or
                // App.isVRFApplication, which the database path and application id here depend on.
                var _t = App.sharedPreference.GetBool("IsVRF", -1);
                App.sharedPreference.SetBool("IsVRF", !_t, -1);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "switchApp " + ex.Message, string.Empty);
            }
        }

    }
}
