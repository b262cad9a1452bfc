/*
 * Keeps two local databases filled from the server, one per application id, and runs the app's
 * lifecycle. OnStart creates each database and calls LoadAllData for each id. LoadAllData runs on
 * a background task and makes up to four attempts, choosing a first full download or an
 * incremental sync by whether a last-sync time is stored. Each download step is guarded by a
 * per-id boolean preference that is set once the step succeeds, so a later attempt repeats only
 * the steps still missing. After the attempts, DataCountTest compares local row counts with the
 * server's counts, and UpdateLatestData refreshes the page on screen through the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using ZenreNex.Data.SL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenreNex
{
    public partial class App : Application
    {
        /// <summary>
        /// One completion flag per application id, indexed by the id itself. Each LoadAllData
        /// attempt sets it false before working and true only when a first download or a sync
        /// finishes. OnResume restarts loads for the ids whose flag is still false.
        /// </summary>
        public static List<bool> isUpdateComplete = new List<bool>() { false,false };
        private bool isBackground;
        private HomePage homePage;

        /// <summary>
        /// CRUD intance
        /// </summary>
        CRUDHelper crudVRF;
        CRUDHelper crudMS;
        /// <summary>
        /// Creates the VRF CRUD helper on first use and stores it in the field, so later calls get
        /// the same instance back.
        /// </summary>
        CRUDHelper getCrudVRFInstance()
        {
            if (crudVRF == null)
            {
                return crudVRF = new CRUDHelper((int)ApplicationType.VRF);
            }
            return crudVRF;
        }
        /// <summary>
        /// Same lazy creation for the refrigeration helper. Every id other than VRF in this class
        /// is routed to this instance.
        /// </summary>
        CRUDHelper getCrudMSInstance()
        {
            if (crudMS == null)
            {
                return crudMS = new CRUDHelper((int)ApplicationType.REFRIGERATION);
            }
            return crudMS;
        }

        public static INetworkActivity NetworkActivity = null;
        private static readonly object _object = new object();
        /// <summary>
        /// Read and written by every load step, with every key stored per application id. It starts
        /// null, so it has to be assigned before OnStart starts the loads.
        /// </summary>
        public static IUserPreferences sharedPreference = null;

        public static bool isVRFApplication { get; set; }
        public static bool isVRFDataDownload { get; set; }

        /// <summary>
        /// The ids that OnStart and OnResume loop over. Their values index the two-slot lists
        /// isUpdateComplete and loadRetryWaits, so each must be 0 or 1, or indexing those lists
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        List<int> dblist = new List<int>(){(int)ApplicationType.VRF,(int)ApplicationType.REFRIGERATION};
        /// <summary>
        /// True when the latest attempt took the sync path and false on the first-download path; it
        /// chooses the pause before DataCountTest. One field serves the tasks of both ids, so the
        /// value read is whichever task wrote it last.
        /// </summary>
        bool isLastSync;
        /// <summary>
        /// Per application id, the token that ends the running load's wait before its next
        /// attempt; null while no load for that id is in its attempts.
        /// </summary>
        List<CancellationTokenSource> loadRetryWaits = new List<CancellationTokenSource>() { null, null };
        public App()
        {
            try
            {
                // Exceptions from building the XAML or the connector are logged and swallowed, so
                // constructing the App object does not fail.
                this.InitializeComponent(); 

                // Only the constructor's work is used; the object is not kept.
                var _ = new WebConnector();
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Runs before each incremental sync to fetch the trim charge and the error-code data whose
        /// preference flags are still false. It has no result: a failed fetch just leaves its flag
        /// false, so the next sync tries again.
        /// </summary>
        private async Task AppUpdate(int applicationId)
        {
            // The VRF helper is the default, and the branch below picks the helper and database
            // path for the actual id.
            CRUDHelper crud = getCrudVRFInstance();
            string databasePath = string.Empty;
            if ((int)ApplicationType.VRF == applicationId)
            {
                crud = getCrudVRFInstance();
                databasePath = VRFDataConstants.VRFDatabasePath;
            }
            else
            {
                crud = getCrudMSInstance();
                databasePath = VRFDataConstants.MSDatabasePath;
            }

            //Trim Charge
            if (!sharedPreference.GetBool(VRFConstants.IsGetTrimChargeKey, applicationId) && await LoadTrimCharge(applicationId))
            {
                // Reached only for the VRF id, because LoadTrimCharge returns false for every
                // other id. For those ids the flag stays false and the check repeats on each sync.
                sharedPreference.SetBool(VRFConstants.IsGetTrimChargeKey, true, applicationId);
            }

            //Error code data
            var tableName = "ErrorCodeCategoryTable";
            // Used only to clear the stored error codes just before a full error-code download.
            var errorCodeManager = new ErrorCodeManager(databasePath);

            //If there is no ErrorCodeCategoryTablein sqlite
            if (!crud.TableExists(tableName))
            {
                // When the category table is missing it is created first. The categories are then
                // fetched only if their flag is false, and the full code list only after that
                // fetch succeeds. If the category flag is already true, this branch only creates
                // the table and removes the three older keys.
                crud.CreateTable(tableName);

                if (!sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId) && await LoadErrorCodeCategory(applicationId))
                {
                    sharedPreference.SetBool(VRFConstants.IsGetErrorCodeCategoryKey, true, applicationId);

                    //Delete data before insert
                    errorCodeManager.DeleteErrorCodeAll();

                    // Sits inside the category branch, so it runs only in the same call whose
                    // category fetch succeeded.
                    if (!sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId) && await LoadAllErrorData(applicationId))
                    {
                        sharedPreference.SetBool(VRFConstants.IsGetAllErrorCodeKey, true, applicationId);
                    }

                }

                //Removing old preference - start
                sharedPreference.RemovePersist("IsGetHPErrorCode", applicationId);
                sharedPreference.RemovePersist("IsGetIRErrorCode", applicationId);
                sharedPreference.RemovePersist("IsGetMVErrorCode", applicationId);
                //Removing old preference - end
            }
            else
            {
                //Error code data
                if (!sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId)
                    || !sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId))
                {

                    // Entered when either error-code flag is false. The categories are fetched
                    // only if their flag is false.
                    if (!sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey,applicationId) && await LoadErrorCodeCategory(applicationId))
                    {
                        sharedPreference.SetBool(VRFConstants.IsGetErrorCodeCategoryKey, true, applicationId);
                    }

                    // Tests the stored category flag rather than this call's fetch result. So when
                    // categories came in earlier but the code list failed, this call goes straight
                    // to the codes. Example: category true and all-codes false gives delete then
                    // fetch; both true never enters this block.
                    if (sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId) && !sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId))
                    {

                        //Delete data before insert
                        errorCodeManager.DeleteErrorCodeAll();

                        if (!sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId) && await LoadAllErrorData(applicationId))
                        {
                            sharedPreference.SetBool(VRFConstants.IsGetAllErrorCodeKey, true, applicationId);
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Load All data from server 
        /// </summary>
        public void LoadAllData(int applicationId)
        {
            // One load per id: while one runs, a call only ends its wait so it retries at once.
            lock (loadRetryWaits)
            {
                // A non-null slot means a load for this id is still inside its attempts.
                // Cancelling its token ends that load's 60-second wait. If it is waiting, the wait
                // ends at once; if it is working, its next Task.Delay starts with a cancelled
                // token and completes immediately. This call itself starts no new task.
                if (loadRetryWaits[applicationId] != null)
                {
                    loadRetryWaits[applicationId].Cancel();
                    return;
                }
                // Created under the same lock as the null check, so two calls for the same id
                // cannot both start a task. The new token is the one the task's first wait reads.
                loadRetryWaits[applicationId] = new CancellationTokenSource();
            }
            // LoadAllData does not wait for this task and nothing observes it. Failures are
            // handled by the try block inside the lambda.
            Task.Factory.StartNew(async () =>
            {
                // Stays true until the normal release of the slot after the attempts. The finally
                // block uses it to release the slot only when that normal release was never
                // reached.
                bool isLoading = true;
                try
                {
                    int i = 0;
                    // At most four attempts (i = 0 to 3). Every attempt after the first waits 60
                    // seconds, unless a call to LoadAllData for this id ends the wait, so a run that
                    // never completes spends up to three minutes waiting before it gives up.
                    while (i <= 3)
                    {
                        Console.WriteLine("do Start "+ applicationId);
                        if (i > 0)
                        {
                            // The empty continuation turns a cancelled delay into a normal
                            // completion. A cancel therefore ends the wait without a
                            // TaskCanceledException reaching the catch block, which would end the
                            // whole load.
                            await Task.Delay(60000, loadRetryWaits[applicationId].Token).ContinueWith(t => { });
                            lock (loadRetryWaits)
                            {
                                // A new token is needed because a cancelled source stays
                                // cancelled; keeping the old one would make every later wait end
                                // at once. Trace: a call during attempt 1 cancels the token,
                                // attempt 2's delay ends at once, this line installs a new token,
                                // and attempt 3 waits the full minute unless another call arrives.
                                loadRetryWaits[applicationId] = new CancellationTokenSource();
                            }
                        }

                        Console.WriteLine("do "+i);

                        // Reset at the start of every attempt, so OnResume treats the id as
                        // incomplete while an attempt is in progress.
                        isUpdateComplete[applicationId] = false;

                        // Without a network the attempt does nothing but still counts. Four
                        // attempts with no connection spend three waits and end with the flag
                        // still false.
                        if (Helper.Instance.isNetworkConnected())
                        {
                            // A stored value of DateTime.MinValue selects the first full download;
                            // any other value selects the incremental sync from that time.
                            var lastSyncDate = sharedPreference.GetDateTime(VRFConstants.LastSyncDateKey, applicationId);
                            // Taken before any download, so the time saved on success is the start
                            // of this attempt, not its end.
                            DateTime now = DateTime.UtcNow;

                            //First time load
                            if (lastSyncDate == DateTime.MinValue)
                            {
                                // Each step below checks its own flag first, so a later attempt
                                // repeats only the steps that have not yet succeeded.
                                isLastSync = false;
                                Console.WriteLine("First time load");
                                // Only the VRF id can succeed here, since LoadTrimCharge returns
                                // false for the other id.
                                if (!sharedPreference.GetBool(VRFConstants.IsGetTrimChargeKey, applicationId) && await LoadTrimCharge(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.IsGetTrimChargeKey, true, applicationId);
                                }
                                if (!sharedPreference.GetBool(VRFConstants.IsGetAnnouncementKey, applicationId) && await LoadAnnouncementData(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.IsGetAnnouncementKey, true, applicationId);

                                    // Page updates go through the main thread because this code
                                    // runs on a background task. UpdateLatestData then refreshes
                                    // only a page belonging to the product the user has chosen.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        UpdateLatestData(applicationId);
                                    });
                                }

                                //Video data
                                if (!sharedPreference.GetBool(VRFConstants.IsGetVideosKey, applicationId) && await LoadVideoData(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.IsGetVideosKey, true, applicationId);

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        UpdateLatestData(applicationId);
                                    });
                                }


                                //Error code data
                                if (!sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId) && await LoadErrorCodeCategory(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.IsGetErrorCodeCategoryKey, true, applicationId);

                                    // Nested in the category branch, so the full code list is
                                    // fetched only in the attempt whose category fetch succeeds.
                                    if (!sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId) && await LoadAllErrorData(applicationId))
                                    {
                                        sharedPreference.SetBool(VRFConstants.IsGetAllErrorCodeKey, true, applicationId);
                                    }
                                }



                                //Document sub category data
                                if ((int)ApplicationType.REFRIGERATION == applicationId)
                                {
                                    // Document sub-categories are fetched only for the
                                    // refrigeration id.
                                    if (!sharedPreference.GetBool(VRFConstants.IsGetDocumentSubCategoryKey, applicationId) && await LoadDocumentSubCategoryData(applicationId))
                                    {
                                        sharedPreference.SetBool(VRFConstants.IsGetDocumentSubCategoryKey, true, applicationId);
                                    }

                                }
                                //Document category data; once they are in, a later attempt goes on to the documents
                                if (sharedPreference.GetBool(VRFConstants.IsGetDocumentCategoryKey, applicationId) || await LoadDocumentCategoryData(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.IsGetDocumentCategoryKey, true, applicationId);
                                    //All Document data
                                    if (!sharedPreference.GetBool("IsGetAllDocumentsKey", applicationId) && await LoadAllDocumentData(applicationId))
                                    {
                                        sharedPreference.SetBool("IsGetAllDocumentsKey", true, applicationId);
                                    }

                                }
                                //Quick Reference data
                                if (!sharedPreference.GetBool(VRFConstants.AreQRsDownloaded, applicationId) && await LoadQRCategories(applicationId))
                                {
                                    // The quick-reference flags are not part of the completion
                                    // check below, so a failure here does not keep the first
                                    // download from completing.
                                    sharedPreference.SetBool(VRFConstants.AreQRsDownloaded, true, applicationId);
                                }
                                if (!sharedPreference.GetBool(VRFConstants.AreIndividualQRsDownloaded, applicationId) && await LoadIndividualCategories(applicationId))
                                {
                                    sharedPreference.SetBool(VRFConstants.AreIndividualQRsDownloaded, true, applicationId);
                                }

                                Console.WriteLine("IsGetAnnouncementKey " + sharedPreference.GetBool(VRFConstants.IsGetAnnouncementKey, applicationId));
                                Console.WriteLine("IsGetVideosKey " + sharedPreference.GetBool(VRFConstants.IsGetVideosKey, applicationId));
                                Console.WriteLine("IsGetErrorCodeCategoryKey" + sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId));
                                Console.WriteLine("IsGetAllErrorCodeKey" + sharedPreference.GetBool(VRFConstants.IsGetAllErrorCodeKey, applicationId));
                                Console.WriteLine("AreEngineeringDocumentsDownloaded" + sharedPreference.GetBool(VRFConstants.AreEngineeringDocumentsDownloaded, applicationId));
                                Console.WriteLine("AreSubmittalsDownloaded" + sharedPreference.GetBool(VRFConstants.AreSubmittalsDownloaded, applicationId));
                                Console.WriteLine("AreQRsDownloaded" + sharedPreference.GetBool(VRFConstants.AreQRsDownloaded, applicationId));
                                Console.WriteLine("AreIndividualQRsDownloaded" + sharedPreference.GetBool(VRFConstants.AreIndividualQRsDownloaded, applicationId));

                                // Completion needs four flags: announcements, videos, error
                                // categories and all documents. Trim charge, the full error-code
                                // list, sub-categories and quick references do not count here.
                                if (sharedPreference.GetBool(VRFConstants.IsGetAnnouncementKey, applicationId)
                                    && sharedPreference.GetBool(VRFConstants.IsGetVideosKey, applicationId)
                                    && sharedPreference.GetBool(VRFConstants.IsGetErrorCodeCategoryKey, applicationId)
                                    && sharedPreference.GetBool("IsGetAllDocumentsKey", applicationId)
                                    )
                                {
                                    // Once a sync time is stored, every later attempt and later
                                    // launch takes the sync path instead of the first download.
                                    sharedPreference.SetDateTime(VRFConstants.LastSyncDateKey, now, applicationId);

                                    // Only the announcement and video flags are removed, so they
                                    // read as false again. Every other flag keeps its value.
                                    sharedPreference.RemovePersist(VRFConstants.IsGetAnnouncementKey, applicationId);
                                    sharedPreference.RemovePersist(VRFConstants.IsGetVideosKey, applicationId);
                                    isUpdateComplete[applicationId] = true;
                                    Console.WriteLine("First time load , iscomplete true");
                                }

                                if (!isUpdateComplete[applicationId])
                                {
                                    // Runs only when the first download is still incomplete; a
                                    // successful first download skips it in that attempt.
                                    await checkFirstTimeQRDBClear(applicationId);
                                }
                            }
                            else // //Reload preference enabling
                            {
                                // On the sync path, IsLastSyncDateKey is false while the sync runs
                                // and becomes true only on success. AppUpdate fills in missing
                                // trim-charge and error-code data before the server is asked for
                                // changes since the stored time.
                                isLastSync = true;
                                sharedPreference.SetBool(VRFConstants.IsLastSyncDateKey, false, applicationId);
                                await AppUpdate(applicationId);
                                // On failure the stored time is left unchanged, so the next
                                // attempt asks again from the same point.
                                if (await LoadLastTimeSync(lastSyncDate, applicationId)) // VRF Data sync
                                {
                                    sharedPreference.SetDateTime(VRFConstants.LastSyncDateKey, now, applicationId);

                                    sharedPreference.SetBool(VRFConstants.IsLastSyncDateKey, true, applicationId);
                                    isUpdateComplete[applicationId] = true;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        UpdateLatestData(applicationId);
                                    });
                                    Console.WriteLine("Sync load , iscomplete true");
                                }

                                // Runs after every sync attempt, whether it succeeded or not. It
                                // does nothing once IsFirstTimeQRDBCleared is true for this id.
                                await checkFirstTimeQRDBClear(applicationId);
                            }
                        }

                        Console.WriteLine("Data load , iscomplete" + isUpdateComplete[applicationId] + "retry  "+i);
                        i++;
                        // Trace: with no success, i becomes 1, 2, 3 and 4 after the four attempts,
                        // and the break at i > 3 ends the loop. A success on any attempt breaks
                        // out at once.
                        if (!isUpdateComplete[applicationId])
                        {
                            if (i > 3)
                            {
                                break;
                            }

                            continue;
                        }

                        break;
                    }

                    // The load is over, so a later call starts a new one.
                    lock (loadRetryWaits)
                    {
                        // Released before the pause and the count check, so a LoadAllData call
                        // from here on starts a new load instead of cancelling a token nothing
                        // waits on.
                        loadRetryWaits[applicationId] = null;
                        isLoading = false;
                    }

                    // Thread.Sleep blocks the thread running this task: 60 seconds after a
                    // first-download attempt, 30 after a sync. DataCountTest then runs whether or
                    // not the attempts completed.
                    if(Helper.Instance.isNetworkConnected()){
                       
                        if(!isLastSync){
                            Thread.Sleep(60000);
                        }
                        else
                        {
                            Thread.Sleep(30000);
                        }

                        //Data Count Test Call
                        await DataCountTest(applicationId);
                        Console.WriteLine("Application Id Data Test for :" + applicationId);



                        Console.WriteLine("Retry Logic completed and everything has been loaded");
                    }
                    
                    Console.WriteLine("Retry Logic completed and everything has been loaded");
                }
                catch (Exception ex)
                {
                    // An exception ends this load at once, and its remaining attempts are skipped.
                    Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                }
                finally
                {
                    lock (loadRetryWaits)
                    {
                        // True only when an exception came before the normal release. Otherwise
                        // the slot may already hold the token of a newer load, which must not be
                        // cleared.
                        if (isLoading)
                        {
                            loadRetryWaits[applicationId] = null;
                        }
                    }
                }
            });

        }

        /// <summary>
        /// One-time reset of the quick-reference data per id. Until IsFirstTimeQRDBCleared is true,
        /// each call deletes every stored quick reference, clears both QR flags and downloads
        /// categories and their contents again. The cleared flag is set only when both downloads
        /// succeed, so a partly failed call repeats the whole delete and download the next time.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private async Task checkFirstTimeQRDBClear(int applicationId)
        {
            try
            {
                //Quick Reference data
                string databasePath = string.Empty;
                if ((int)ApplicationType.VRF == applicationId)
                {
                    databasePath = VRFDataConstants.VRFDatabasePath;
                }
                else
                {
                    databasePath = VRFDataConstants.MSDatabasePath;
                }

                if (!sharedPreference.GetBool("IsFirstTimeQRDBCleared", applicationId))
                {
                    //Deleting Quick Per data on first time - start
                    var qrDataManager = new QRManager(databasePath);
                    qrDataManager.DeletedAllQR();


                    // With both flags just set to false, the two downloads below always run.
                    sharedPreference.SetBool(VRFConstants.AreQRsDownloaded, false, applicationId);
                    sharedPreference.SetBool(VRFConstants.AreIndividualQRsDownloaded, false, applicationId);
                    
                    if (!sharedPreference.GetBool(VRFConstants.AreQRsDownloaded, applicationId) && await LoadQRCategories(applicationId))
                    {
                        sharedPreference.SetBool(VRFConstants.AreQRsDownloaded, true, applicationId);
                    }
                    if (!sharedPreference.GetBool(VRFConstants.AreIndividualQRsDownloaded, applicationId) && await LoadIndividualCategories(applicationId))
                    {
                        sharedPreference.SetBool(VRFConstants.AreIndividualQRsDownloaded, true, applicationId);
                    }

                    if (sharedPreference.GetBool(VRFConstants.AreQRsDownloaded, applicationId) &&
                        sharedPreference.GetBool(VRFConstants.AreIndividualQRsDownloaded, applicationId))
                    {
                        sharedPreference.SetBool("IsFirstTimeQRDBCleared", true, applicationId);

                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }


        /// <summary>
        /// Compares local row counts with the server's DataCount for this id. For each set that
        /// differs, it deletes the local rows, downloads them again, and logs the mismatch to the
        /// console and to GASCall. One case may compare several properties, such as the four
        /// quick-reference counts. Reload results are not checked, and no preference flag is
        /// changed here.
        /// </summary>
        async Task DataCountTest(int applicationId)
        {
            string databasePath = string.Empty;
            CRUDHelper crud;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                 crud = getCrudVRFInstance();
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                crud = getCrudMSInstance();
            }
            //Checking whether to download all document data again or not
            var dataCount = await crud.GetDataCount();
            //Can iterate more counts if we want here.
            // refering to this : http://stackoverflow.com/questions/10261621/access-an-properties-value-by-giving-its-name-through-a-string
            Type type = typeof(DataCount);
            int propertyCounter = 0;
            // The checks run in the order GetProperties returns the properties. A property not
            // named in the switch leaves value empty, so nothing is logged for it.
            PropertyInfo[] propertyInfos = type.GetProperties();
            foreach (PropertyInfo info in propertyInfos)
            {
                var value = "";
                switch (info.Name)
                {
                    case "QuickReferenceCategoryCount":
                        var qrManager = new QRManager(databasePath);
                        int qrCategoryCount = qrManager.GetQRCategoryCount();
                        int qrDocsCount = qrManager.GetQRDocsCount();
                        int oneColumnCount = qrManager.GetOneColumnCount();
                        int twoColumnCount = qrManager.GetTwoColumnCount();
                        if (dataCount.QuickReferenceCategoryCount != qrCategoryCount
                            || dataCount.QuickReferenceDocCount != qrDocsCount
                            || dataCount.OneColumnCount != oneColumnCount
                            || dataCount.TwoColumnCount != twoColumnCount)
                        {
                            // Reloading takes two steps because LoadIndividualCategories reads the
                            // category rows that LoadQRCategories stores in this database.
                            qrManager.DeletedAllQR();
                            var isQRLoaded = await LoadQRCategories(applicationId);
                            await LoadIndividualCategories(applicationId);
                            value = "QuickReference mismatch for PID = " + applicationId 
                                + " QR Category | Local " + qrCategoryCount + " | server " + dataCount.QuickReferenceCategoryCount
                                + "  QR Doc Count | Local " + qrDocsCount + " | server " + dataCount.QuickReferenceDocCount
                                + "QR One Colum | local " + oneColumnCount + " | server " + dataCount.OneColumnCount
                                + "QR Two Column | local " + twoColumnCount + " | server " + dataCount.TwoColumnCount;
                        }
                        break;
                    case "ErrocodeCount":
                        var errocodeManager = new ErrorCodeManager(databasePath);
                        var errocodeCategoryManager = new ErrorCodeCategoryManager(databasePath);
                        var errorCodeCount = errocodeManager.GetErrorCodesCount();
                        var errorCodeCategoryCount = errocodeCategoryManager.GetErrorCodeCategoryCount();
                        if (dataCount.ErrocodeCount != errorCodeCount
                            || dataCount.ErrorCodeCategoryCount != errorCodeCategoryCount)
                        {
                            // Categories and codes are deleted and reloaded together when either
                            // count differs. Example: server 120 codes and local 118, with equal
                            // category counts, still rebuilds both tables.
                            errocodeCategoryManager.DeleteErrorCodeCategoryAll();
                            errocodeManager.DeleteErrorCodeAll();
                            await LoadErrorCodeCategory(applicationId);
                            await LoadAllErrorData(applicationId);
                            value = "Error Code mismatch for PID = " + applicationId
                                + " ErrorCode | Local " + errorCodeCount + " | Server " + dataCount.ErrocodeCount
                                + "  Error Category | Local " + errorCodeCategoryCount + " | Server " + dataCount.ErrorCodeCategoryCount;
                        }
                        break;
                    case "DocumentsCategoriesCount":
                        var categoryManager = new DocumentCategoryManager(databasePath);
                        var categoryCount = categoryManager.GetDocumentCategoryCount();
                        if (dataCount.DocumentsCategoriesCount != categoryCount)
                        {
                            categoryManager.DeleteDocumentCategoryAll();
                            await LoadDocumentCategoryData(applicationId);
                            value = "Document category mismatch for PID= " + applicationId + " | Local " + categoryCount + " | Server " + dataCount.DocumentsCategoriesCount;
                        }
                        break;
                    case "DocumentsSubCategoriesCount":
                        var subCategoryManager = new DocumentSubCategoryManager(databasePath);
                        var subCategoryCount = subCategoryManager.GetDocumentSubCategoryCount();
                        if (dataCount.DocumentsSubCategoriesCount != subCategoryCount)
                        {
                            subCategoryManager.DeleteDocumentSubCategoryAll();
                            await LoadDocumentSubCategoryData(applicationId);
                            value = "Document Sub category mismatch for PID= " + applicationId + " | Local " + subCategoryCount + " | Server " + dataCount.DocumentsSubCategoriesCount;
                        }
                        break;
                    case "DocumentsCount":
                        var manager = new DocumentsAndManualsManager(databasePath);
                        var DocumentCount = manager.GetDocumentsCount();
                        if (dataCount.DocumentsCount != DocumentCount)
                        {
                            manager.DeleteAllDocuments();
                            await LoadAllDocumentData(applicationId);
                            value = "Document mismatch for PID= " + applicationId + " | Local " + DocumentCount + " | Server " + dataCount.DocumentsCount;
                        }
                        break;
                    case "AnnouncementCount":
                        var announcementManager = new AnnouncementManager(databasePath);
                        var announcementCount = announcementManager.GetAnnouncementsCount();
                        if (dataCount.AnnouncementCount != announcementCount)
                        {
                            announcementManager.DeleteAnnouncementAll();
                            await LoadAnnouncementData(applicationId);
                            value = "Announcement mismatch for PID= " + applicationId + " | local " + announcementCount + " | server " + dataCount.AnnouncementCount;
                        }
                        break;
                    case "VideoCount":
                        var videoManager = new VideoManager(databasePath);
                        var videoCount = videoManager.GetVideosCount();
                        if (dataCount.VideoCount != videoManager.GetVideosCount())
                        {
                            videoManager.DeleteVideoAll();
                            await LoadVideoData(applicationId);
                            value = "Video mismatch for PID= " + applicationId + " | Lcoal " + videoCount + " | Server " + dataCount.VideoCount;
                        }

                        break;
                }
                // Only a mismatch sets a message, so matching counts produce no console line and
                // no tracked event.
                if (!string.IsNullOrEmpty(value))
                {
                    System.Console.WriteLine(value);
                    GASCall.Track_App_Event("Data MisMatch ", value);
                }

                propertyCounter += info.GetCustomAttributes(false).Length;
            }
        }

        /// <summary>
        /// Refreshes the home page's announcement data and its indicator when that page is current.
        /// It returns early unless a default product is chosen and applicationId is that product's
        /// id, so a load for the other database leaves the page alone. The page is recognised by
        /// its ToString text containing "HomePage".
        /// </summary>
        private void UpdateHomeCarousel(int applicationId)
        {
            try
            {
                if (!Helper.Instance.isDefaultChoosen())
                {
                    return;
                }

                var id = Helper.Instance.isVRF() ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                if (applicationId != id)
                {
                    return;
                }

                Console.WriteLine("Mockup data to real data on carousel on home");
                if (Miscelleneous.CurrentPage != null )
                {
                    var obj = Miscelleneous.CurrentPage;
                    if(obj.ToString().Contains("HomePage")){
                        HomePage HomePage = obj as HomePage;
                        HomePage.GetAnnouncementData();
                        HomePage.CreateIndicator(3,0);
                    }
                       
                } 
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Asks the current page to reload its announcements when its ToString text contains
        /// "AnnouncementPage", after the same two early returns as UpdateHomeCarousel.
        /// </summary>
        private void UpdateLatestAnnouncement(int applicationId)
        {
            try
            {
                if (!Helper.Instance.isDefaultChoosen())
                {
                    return;
                }

                var id = Helper.Instance.isVRF() ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                if (applicationId != id)
                {
                    return;
                }

                System.Console.WriteLine("Update Announcement");
                 if (Miscelleneous.CurrentPage != null )
                {
                    var obj = Miscelleneous.CurrentPage;
                    if(obj.ToString().Contains("AnnouncementPage")){
                        AnnouncementPage announcementPage = obj as AnnouncementPage;
                        announcementPage.GetAnnouncementData();
                    }
                       
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Asks the current page to reload its videos when its ToString text contains "VideosPage",
        /// after the same two early returns as UpdateHomeCarousel.
        /// </summary>
        private void UpdateLatestVideo(int applicationId)
        {
            try
            {
                if (!Helper.Instance.isDefaultChoosen())
                {
                    return;
                }

                var id = Helper.Instance.isVRF() ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                if (applicationId != id)
                {
                    return;
                }

                System.Console.WriteLine("Update Video");
                if (Miscelleneous.CurrentPage != null )
                {
                    var obj = Miscelleneous.CurrentPage;
                    if(obj.ToString().Contains("VideosPage")){
                        VideosPage videoPage = obj as VideosPage;
                        videoPage.GetVideoData();
                    }  
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Called on the main thread after announcements, videos or a sync finish. It matches the
        /// current page's ToString text exactly against three full type names, so a page of any
        /// other type is left alone, and asks the matched page to read its data again.
        /// </summary>
        private void UpdateLatestData(int applicationId)
        {
            try
            {
                if (!Helper.Instance.isDefaultChoosen())
                {
                    return;
                }

                var id = Helper.Instance.isVRF() ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                // Both ids load at the same time. Example: with VRF chosen, a finished
                // refrigeration load returns here without touching the page.
                if (applicationId != id)
                {
                    return;
                }

                System.Console.WriteLine("Update Latest Others");
                if (Miscelleneous.CurrentPage != null)
                {
                    var stackName = Miscelleneous.CurrentPage;
                    System.Console.WriteLine("Last Stack Name "+stackName.ToString());
                    switch (stackName.ToString())
                    {
                        case "ZenreNex.HomePage":
                            HomePage HomePage = stackName as HomePage;
                            HomePage.GetAnnouncementData();
                            HomePage.CreateIndicator(3, 0);
                            break;
                        case "ZenreNex.AnnouncementPage":
                            AnnouncementPage announcementPage = stackName as AnnouncementPage;
                            announcementPage.GetAnnouncementData();
                            break;
                        case "ZenreNex.VideosPage":
                            VideosPage videoPage = stackName as VideosPage;
                            videoPage.GetVideoData();
                            break;
                            
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Deletes every stored document from the database of the given id. Any id other than VRF
        /// maps to the refrigeration database.
        /// </summary>
        private void clearDocumentsTable(int applicationId)
        {
            string databasePath = string.Empty;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
            }
            DocumentsAndManualsManager docs = new DocumentsAndManualsManager(databasePath);
            docs.DeleteAllDocuments();
        }

        /// <summary>
        /// Maps the id to its database path and to isVRFData, then fetches the engineering
        /// documents through DocumentsAndManualsManager and returns its success result. The next
        /// three methods use the same mapping with a different fetch call.
        /// </summary>
        private async Task<bool> LoadEngineeringDocuments(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            DocumentsAndManualsManager docs = new DocumentsAndManualsManager(databasePath);
            bool isSuccess = await docs.FetchEngineeringDocuments(isVRFData);
            return isSuccess;
        }

        private async Task<bool> LoadOperationalManuals(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            DocumentsAndManualsManager docs = new DocumentsAndManualsManager(databasePath);

            bool isSuccess = await docs.FetchOperationalManuals(isVRFData);
            return isSuccess;
        }

        private async Task<bool> LoadInstallationManuals(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            DocumentsAndManualsManager docs = new DocumentsAndManualsManager(databasePath);

            bool isSuccess = await docs.FetchRealInstallationManuals(isVRFData);
            return isSuccess;
        }

        private async Task<bool> LoadSubmittalManuals(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            DocumentsAndManualsManager docs = new DocumentsAndManualsManager(databasePath);

            bool isSuccess = await docs.FetchDocSubmittalList(isVRFData);
            return isSuccess;
        }

        /// <summary>
        /// Fetches the quick-reference categories through QRManager on this id's database.
        /// LoadIndividualCategories reads these categories back from the same database.
        /// </summary>
        private async Task<bool> LoadQRCategories(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            QRManager qrManager = new QRManager(databasePath);
            bool isSuccess = await qrManager.FetchQRCategories(isVRFData);
            return isSuccess;
        }

        /// <summary>
        /// Reads the stored quick-reference categories and fetches each one's contents, split into
        /// one-column, two-column and image-or-PDF groups by their QuickReferenceCategory text.
        /// Categories with any other text are skipped. A group counts as done when it has no
        /// categories or when at least one of its fetches succeeds, and the result is true only
        /// when all three groups are done. Example: two one-column categories, first fetch failing
        /// and second succeeding, make that group done; an empty category table returns true
        /// without any fetch.
        /// </summary>
        private async Task<bool> LoadIndividualCategories(int applicationId)
        {
            string databasePath = string.Empty;
            bool isVRFData = false;
            if ((int)ApplicationType.VRF == applicationId)
            {
                databasePath = VRFDataConstants.VRFDatabasePath;
                isVRFData = true;
            }
            else
            {
                databasePath = VRFDataConstants.MSDatabasePath;
                isVRFData = false;
            }

            bool isSuccess = false;
            bool isOneColumnSuccess = false;
            bool isTwoColumnSuccess = false;
            bool isImagePdfSuccess = false;

            QRManager qrManager = new QRManager(databasePath);
            var categoriesList = qrManager.GetQRCategories();
            var oneColumn = categoriesList.Where(a => a.QuickReferenceCategory == "Onestepcolumn");
            if (oneColumn.Count() == 0)
            {
                isOneColumnSuccess = true;
            }
            var twoStep = categoriesList.Where(a => a.QuickReferenceCategory == "Twostepcolumn");
            if (twoStep.Count() == 0)
            {
                isTwoColumnSuccess = true;
            }
            var imageOrPdf = categoriesList.Where(a => a.QuickReferenceCategory == "ImagePdfcolumn");
            if (imageOrPdf.Count() == 0)
            {
                isImagePdfSuccess = true;
            }
            foreach (QRCategoryTable oneStepId in oneColumn)
            {
                // All three groups build the request key the same way: the QuickReferenceCa prefix
                // followed by the category's QuickReferenceId.
                var quickreferenceCatId = VRFConstants.QuickReferenceCa + oneStepId.QuickReferenceId.ToString();
                bool isSuccessOneColumn = await qrManager.FetchOneColumnSteps(quickreferenceCatId, isVRFData);
                if (isSuccessOneColumn)
                {
                    // Only a success is copied in, so a later failure does not undo an earlier
                    // success in the same group.
                    isOneColumnSuccess = isSuccessOneColumn;
                }
            }
            foreach (QRCategoryTable twoStepId in twoStep)
            {
                var quickreferenceCatId = VRFConstants.QuickReferenceCa + twoStepId.QuickReferenceId.ToString();
                bool isSuccessTwoColumn = await qrManager.FetchTwoColumnSteps(quickreferenceCatId, isVRFData);
                if (isSuccessTwoColumn)
                {
                    isTwoColumnSuccess = isSuccessTwoColumn;
                }
            }
            foreach (QRCategoryTable imageOrPdfId in imageOrPdf)
            {
                var quickreferenceCatId = VRFConstants.QuickReferenceCa + imageOrPdfId.QuickReferenceId.ToString();
                bool isSuccessImgOrPdf = await qrManager.FetchImageOrPdf(quickreferenceCatId, isVRFData);
                if (isSuccessImgOrPdf)
                {
                    isImagePdfSuccess = isSuccessImgOrPdf;
                }
            }
            isSuccess = isOneColumnSuccess && isTwoColumnSuccess && isImagePdfSuccess;
            return isSuccess;
        }

        /// <summary>
        /// Each Load method from here on picks the VRF helper for the VRF id and the refrigeration
        /// helper for any other id, and returns the helper's success result unchanged.
        /// </summary>
        private async Task<bool> LoadErrorCodeCategory(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetErrorCodeCategory();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetErrorCodeCategory();
                return isSuccess;
            }

        }

        private async Task<bool> LoadAllErrorData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetAllErrorCodesByCategoryId();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetAllErrorCodesByCategoryId();
                return isSuccess;
            }
        }

        private async Task<bool> LoadAnnouncementData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetAnnouncement();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetAnnouncement();
                return isSuccess;
            }
        }

        private async Task<bool> LoadVideoData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetVideos();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetVideos();
                return isSuccess;
            }
        }

        private async Task<bool> LoadDocumentCategoryData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetDocumentsCategory();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetDocumentsCategory();
                return isSuccess;
            }
        }

        private async Task<bool> LoadDocumentSubCategoryData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetDocumentsSubCategory();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetDocumentsSubCategory();
                return isSuccess;
            }
        }

        private async Task<bool> LoadAllDocumentData(int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetAllDocuments();
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetAllDocuments();
                return isSuccess;
            }
        }

        private async Task<bool> LoadLastTimeSync(DateTime lastSyncDate, int applicationId)
        {
            // Formatted as a 12-hour clock with an AM/PM marker, so 14:05:09 becomes 02:05:09 PM.
            // LoadAllData stores the value from DateTime.UtcNow, but the text carries no time
            // zone. The invariant culture supplies the separators and the AM/PM designator, so
            // the server reads the same text whatever the phone's culture.
            var dateAndTime = lastSyncDate.ToString("MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);

            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetLastSyncData(dateAndTime, true);
                return isSuccess;
            }
            else
            {
                bool isSuccess = await getCrudMSInstance().GetLastSyncData(dateAndTime, false);
                return isSuccess;
            }
        }

        /// <summary>
        /// Only the VRF id has a trim-charge download. For any other id this returns false without
        /// calling a helper, so that id's IsGetTrimChargeKey stays false.
        /// </summary>
        private async Task<bool> LoadTrimCharge( int applicationId)
        {
            if ((int)ApplicationType.VRF == applicationId)
            {
                bool isSuccess = await getCrudVRFInstance().GetTrimCharge();
                return isSuccess;
            }

            return false;
        }
        

        /// <summary>
        /// Creates each id's database and starts its background load before any page is built, so
        /// the loads run while the first page appears. That page is HomePage when a default product
        /// is chosen and LandingPage otherwise. The global exception handlers are attached last.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            isBackground = false; 
            isVRFDataDownload = true;

            CRUDHelper crud = getCrudVRFInstance();
            foreach (int id in dblist)
            {
                if ((int)ApplicationType.VRF == id)
                {
                    crud = getCrudVRFInstance();
                }
                else{
                    crud = getCrudMSInstance();
                }
                // CreateDatabase runs before LoadAllData for the same id, because the load reads
                // and writes that database.
                crud.CreateDatabase();

                //Data Load
                LoadAllData(id);
            }

            if (Helper.Instance.isDefaultChoosen())
            {
                App.isVRFApplication = Helper.Instance.isVRF();
                homePage = new HomePage();
                MainPage = new NavigationPage(homePage) { BarTextColor = ColorCodes.StatusBarFontColor };
            }
            else
            {
                LandingPage landingPage = new LandingPage();
                MainPage = new NavigationPage(landingPage) { BarTextColor = ColorCodes.StatusBarFontColor };
            }

            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            System.Console.WriteLine("OnStart");
        }

        protected override void OnSleep()
        {
            // Only sets the flag; loads already running are not stopped.
            isBackground = true;
            System.Console.WriteLine("OnSleep");
        }

        protected override void OnResume()
        {
            isBackground = false; // Handle when your app resumes

            System.Console.WriteLine("OnResume");


            // Restarts the background load for any id whose last run did not reach completion;
            // a load still running for that id retries at once instead.
            foreach (int id in dblist)
            {
                //Loop through id if upgrade is not completed then retry agaion to upgrade
                if (!isUpdateComplete[id])
                {
                    // isUpdateComplete is false both while an attempt runs and after a load gave
                    // up. This call therefore either wakes the running load or starts a new one.
                    LoadAllData(id);
                }
            }
        }

        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            // Wraps the task's exception in an Exception labelled with this handler's name and
            // logs it. SetObserved is not called here.
            var newExc = new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
            GlobalExceptionHandler.ToLogUnhandledException(newExc);
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is typed as object. When it is not an Exception the cast gives null,
            // and the wrapper is logged without an inner exception.
            var newExc = new Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as Exception);
            GlobalExceptionHandler.ToLogUnhandledException(newExc);
        }
    }
}
