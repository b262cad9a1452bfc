/*
 * Defines the data shapes for quick-reference content and document lists, and RealData, which
 * downloads them. The Local classes hold steps as lists. The Table classes are SQLite rows with
 * flat Step1 to Step20 columns and an auto-increment ID. The small single-list wrappers are the
 * JSON root objects that Newtonsoft deserializes into. Each RealData method gets a JSON string
 * from WebConnector.RetriveJson for a URL and the isVRF flag, deserializes it into the matching
 * wrapper, and on any exception logs it and returns a default instead of throwing. The ById
 * variants then return only the first item, or null.
 */
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenreNex.Data;
using ZenreNex.Data.SL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenreNex
{
    #region One Column Steps

    

    /// <summary>
    /// List-based form of a one-column quick reference. Its steps sit in StepsOneColumn, so any
    /// number can be held, whereas QROneColumnStepTable stores at most twenty in fixed columns.
    /// </summary>
    public class QROneColumnStepsLocal
    {
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string Notes { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string CategoryName { get; set; }
        public string UpdatedDate { get; set; }
        public string FirstColumnTitle { get; set; }
        /// <summary>
        /// Ordered step texts; position in the list is the step order.
        /// </summary>
        public List<string> StepsOneColumn { get; set; }
    }

    #endregion

    /// <summary>
    /// Groups the four kinds of quick-reference data, categories, one-column steps, two-column
    /// steps and image or PDF entries, into one object.
    /// </summary>
    public class QRLists
    {
        public List<QRCategoryTable> categories { get; set; }
        public List<QROneColumnStepsLocal> OneColumnStepsLists { get; set; }
        public List<QRTwoColumnStepsLocal> TwoColumnStepsLists { get; set; }
        public List<QRImagePdfTable> ImageOrPdfsLists { get; set; }
    }

    /// <summary>
    /// Shape deserialized by the GetReal...ById methods. Only the list matching the method is read,
    /// and only its first element is returned.
    /// </summary>
    public class QRListLocal
    {
        public List<QROneColumnStepsLocal> OneStepColumn { get; set; }
        public List<QRTwoColumnStepsLocal> TwoStepColumn { get; set; }
        public List<QRImagePdfTable> ImageOrPdf { get; set; }
    }

    /// <summary>
    /// JSON root for the category list; Newtonsoft fills QuickReferenceList from a property of that
    /// name, matched without regard to case by default.
    /// </summary>
    public class QRCategoryListTable
    {
        /// <summary>
        /// Left null when the download or parsing fails, because GetRealQRCategories then returns a
        /// fresh instance.
        /// </summary>
        public List<QRCategoryTable> QuickReferenceList { get; set; }
    }

    /// <summary>
    /// Wrapper for one-column step rows in their flat table form.
    /// </summary>
    public class QROneStepListTable
    {
        public List<QROneColumnStepTable> OneStepColumn { get; set; }
    }

    /// <summary>
    /// Wrapper for two-column step rows in their flat table form.
    /// </summary>
    public class QRTwoStepListTable
    {
        public List<QRTwoColumnStepTable> TwoStepColumn { get; set; }
    }


    

    /// <summary>
    /// JSON root returned by GetRealQRImageOrPdf; ImageOrPdf is null in the default returned on
    /// failure.
    /// </summary>
    public class QRImageOrPdfListTable
    {
        public List<QRImagePdfTable> ImageOrPdf { get; set; }
    }

    /// <summary>
    /// JSON root for GetRealOneColumnSteps, giving every one-column entry in list form rather than
    /// just the first.
    /// </summary>
    public class QROneStepListLocal
    {
        public List<QROneColumnStepsLocal> OneStepColumn { get; set; }
    }

    /// <summary>
    /// JSON root for GetRealTwoColumnSteps, the two-column counterpart of QROneStepListLocal.
    /// </summary>
    public class QRTwoStepListLocal
    {
        public List<QRTwoColumnStepsLocal> TwoStepColumn { get; set; }
    }

    #region Two Column Steps

    /// <summary>
    /// List-based form of a two-column quick reference. Each Step holds one row, and the two titles
    /// label its columns.
    /// </summary>
    public class QRTwoColumnStepsLocal
    {
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string Notes { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
        public string FirstColumnTitle { get; set; }
        public string SecondColumnTitle { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Ordered rows; each row's column1 and column2 pair with FirstColumnTitle and
        /// SecondColumnTitle.
        /// </summary>
        public List<Step> Steps { get; set; }
    }

    /// <summary>
    /// One row of a two-column step list. The lowercase property names are matched to JSON keys by
    /// Newtonsoft without regard to case.
    /// </summary>
    public class Step
    {
        public string column1 { get; set; }
        public string column2 { get; set; }
    }
    #endregion

   

    #region SQLite Tables

    

    /// <summary>
    /// SQLite row for a quick-reference category.
    /// </summary>
    public class QRCategoryTable
    {
        /// <summary>
        /// The key is marked for auto-increment, so new rows get their ID from the database; it is
        /// distinct from QuickReferenceId.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? ID { get; set; }
        /// <summary>
        /// Identifier carried in the downloaded data, kept separate from the local ID key.
        /// </summary>
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string CategoryName { get; set; }
        public string CategoryType { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Flat SQLite form of a one-column quick reference, with one column per step because a table
    /// row cannot hold a list. There are twenty slots; unused ones stay null.
    /// </summary>
    public class QROneColumnStepTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? ID { get; set; }
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string Notes { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string CategoryName { get; set; }
        public string UpdatedDate { get; set; }
        public string FirstColumnTitle { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Step1 to Step20 hold the steps in order and correspond by position to the entries of
        /// QROneColumnStepsLocal.StepsOneColumn.
        /// </summary>
        public string Step1 { get; set; }
        public string Step2 { get; set; }
        public string Step3 { get; set; }
        public string Step4 { get; set; }
        public string Step5 { get; set; }
        public string Step6 { get; set; }
        public string Step7 { get; set; }
        public string Step8 { get; set; }
        public string Step9 { get; set; }
        public string Step10 { get; set; }
        public string Step11 { get; set; }
        public string Step12 { get; set; }
        public string Step13 { get; set; }
        public string Step14 { get; set; }
        public string Step15 { get; set; }
        public string Step16 { get; set; }
        public string Step17 { get; set; }
        public string Step18 { get; set; }
        public string Step19 { get; set; }
        public string Step20 { get; set; }
    }

    

    /// <summary>
    /// SQLite row for a quick reference whose content is an image or a PDF rather than steps.
    /// </summary>
    public class QRImagePdfTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? ID { get; set; }
        public string CategoryName { get; set; }
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        /// <summary>
        /// Holds the location of the image or PDF as a string; it is the only content field of this
        /// row.
        /// </summary>
        public string ResourceLink { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Category entry in a listing, with the same descriptive fields as QRCategoryTable but no
    /// SQLite key or IsDeleted flag.
    /// </summary>
    public class QuickreferenceList
    {
        /// <summary>
        /// Row number as given in the listing data; it is separate from QuickReferenceId.
        /// </summary>
        public int Row { get; set; }
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string CategoryName { get; set; }
        public string CategoryType { get; set; }
        public string Addedby { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
    }

    /// <summary>
    /// Flat SQLite form of a two-column quick reference, with twenty rows each split into a Column1
    /// and a Column2 field.
    /// </summary>
    public class QRTwoColumnStepTable
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int? ID { get; set; }
        public int QuickReferenceId { get; set; }
        public string QuickReferenceCategory { get; set; }
        public string Notes { get; set; }
        public string Addedby { get; set; }
        public string CategoryName { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
        public string FirstColumnTitle { get; set; }
        public string SecondColumnTitle { get; set; }
        /// <summary>
        /// StepNColumn1 fields hold the left cell of row N, matching Step.column1 at list position
        /// N.
        /// </summary>
        public string Step1Column1 { get; set; }
        public string Step2Column1 { get; set; }
        public string Step3Column1 { get; set; }
        public string Step4Column1 { get; set; }
        public string Step5Column1 { get; set; }
        public string Step6Column1 { get; set; }
        public string Step7Column1 { get; set; }
        public string Step8Column1 { get; set; }
        public string Step9Column1 { get; set; }
        public string Step10Column1 { get; set; }
        public string Step11Column1 { get; set; }
        public string Step12Column1 { get; set; }
        public string Step13Column1 { get; set; }
        public string Step14Column1 { get; set; }
        public string Step15Column1 { get; set; }
        public string Step16Column1 { get; set; }
        public string Step17Column1 { get; set; }
        public string Step18Column1 { get; set; }
        public string Step19Column1 { get; set; }
        public string Step20Column1 { get; set; }
        /// <summary>
        /// StepNColumn2 fields hold the right cell of row N, matching Step.column2 at list position
        /// N.
        /// </summary>
        public string Step1Column2 { get; set; }
        public string Step2Column2 { get; set; }
        public string Step3Column2 { get; set; }
        public string Step4Column2 { get; set; }
        public string Step5Column2 { get; set; }
        public string Step6Column2 { get; set; }
        public string Step7Column2 { get; set; }
        public string Step8Column2 { get; set; }
        public string Step9Column2 { get; set; }
        public string Step10Column2 { get; set; }
        public string Step11Column2 { get; set; }
        public string Step12Column2 { get; set; }
        public string Step13Column2 { get; set; }
        public string Step14Column2 { get; set; }
        public string Step15Column2 { get; set; }
        public string Step16Column2 { get; set; }
        public string Step17Column2 { get; set; }
        public string Step18Column2 { get; set; }
        public string Step19Column2 { get; set; }
        public string Step20Column2 { get; set; }
    }

    #endregion

    /// <summary>
    /// Downloads quick-reference and document data as JSON and turns it into the classes above. No
    /// method throws: each logs errors and returns a default, an empty wrapper or null.
    /// </summary>
    public class RealData
    {
        public RealData()
        {
           
        }

        /// <summary>
        /// Fetches every document of one category. The category id is appended to the base URL, so
        /// categoryId 3 turns into the URL constant followed by "3". The ids come from
        /// DocumentsAndManualsManager.GetDocumentCategories.
        /// </summary>
        public async Task<AllDocumentLists> GetRealAllDocumentList(bool isVRF,int categoryId)
        {
            AllDocumentLists data = new AllDocumentLists();
            try
            {
                // isVRF is passed through unchanged to WebConnector.RetriveJson together with the
                // URL.
                string realJson = await WebConnector.RetriveJson(VRFConstants.GetAllDocumentsByCategoryIdUrl + categoryId.ToString(), isVRF);
                // This assignment runs only after the download succeeds; if either step throws,
                // data keeps the empty instance created above.
                data = JsonConvert.DeserializeObject<AllDocumentLists>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception in DeserializeObject AllDocumentList : Exception Message" + ex.Message, string.Empty);
            }
            // On failure the caller gets the new, empty AllDocumentLists rather than null.
            return data;
        }
        /// <summary>
        /// Fetches the engineering document list from its fixed URL, using the same fetch, parse
        /// and fallback steps as GetRealAllDocumentList.
        /// </summary>
        public async Task<DocumentsEngineeringDocumentList> GetRealEngineeringDocumentList(bool isVRF)
        {
            DocumentsEngineeringDocumentList data = new DocumentsEngineeringDocumentList();
            try
            {
                string realJson = await WebConnector.RetriveJson(VRFConstants.EngineeringDocumentsUrl, isVRF);
                data = JsonConvert.DeserializeObject<DocumentsEngineeringDocumentList>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception in DeserializeObject DocumentsEngineeringDocumentList : Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Fetches the installation manuals list; on any error it returns the empty instance.
        /// </summary>
        public async Task<DocumentsInstallationManualsList> GetRealInstallationManuals(bool isVRF)
        {
            DocumentsInstallationManualsList data = new DocumentsInstallationManualsList();
            try
            {
                string realJson = await WebConnector.RetriveJson(VRFConstants.InstallationManualsUrl, isVRF);
                data = JsonConvert.DeserializeObject<DocumentsInstallationManualsList>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception in DeserializeObject DocumentsInstallationManualsList : Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Fetches the operation manuals list; on any error it returns the empty instance.
        /// </summary>
        public async Task<DocumentsOperationManuals> GetRealOperationalManuals(bool isVRF)
        {
            DocumentsOperationManuals data = new DocumentsOperationManuals();
            try
            {
                string realJson = await WebConnector.RetriveJson(VRFConstants.OperationManualsUrl, isVRF);
                data = JsonConvert.DeserializeObject<DocumentsOperationManuals>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception in DeserializeObject DocumentsOperationManuals: Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Fetches the submittal list; on any error it returns the empty instance.
        /// </summary>
        public async Task<DocumentsSubmittalList> GetRealDocSubmittalList(bool isVRF)
        {
            DocumentsSubmittalList data = new DocumentsSubmittalList();
            try
            {
                string realJson = await WebConnector.RetriveJson(VRFConstants.SubmittalUrl, isVRF);
                data = JsonConvert.DeserializeObject<DocumentsSubmittalList>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception in DeserializeObject DocumentsSubmittalList: Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Fetches all quick-reference categories from a fixed URL. On failure the returned
        /// wrapper's QuickReferenceList is null.
        /// </summary>
        public async Task<QRCategoryListTable> GetRealQRCategories(bool isVRF)
        {
            QRCategoryListTable data = new QRCategoryListTable();
            try
            {
                string realJson = await WebConnector.RetriveJson(VRFConstants.QuickReferenceCa, isVRF);
                data = JsonConvert.DeserializeObject<QRCategoryListTable>(realJson);
            }
            catch (Exception ex)
            {
                // Unlike the document methods, the quick-reference methods log the request URL
                // instead of the target type name.
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + VRFConstants.QuickReferenceCa + "Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Fetches the item at a caller-supplied URL and returns only the first one-column entry.
        /// If there is no entry or the request fails, it returns null.
        /// </summary>
        public async Task<QROneColumnStepsLocal> GetRealOneColumnStepById(string url, bool isVRF)
        {
            QRListLocal data = new QRListLocal();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QRListLocal>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            // The data != null check also covers a null result from DeserializeObject, and the
            // Count check keeps index 0 from throwing on an empty list.
            if (data != null && data.OneStepColumn != null && data.OneStepColumn.Count > 0)
            {
                return data.OneStepColumn[0];
            }
            return null;
        }

        /// <summary>
        /// Returns every one-column entry from the caller's URL as a list wrapper; on failure the
        /// wrapper's list is null.
        /// </summary>
        public async Task<QROneStepListLocal> GetRealOneColumnSteps(string url, bool isVRF)
        {
            QROneStepListLocal data = new QROneStepListLocal();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QROneStepListLocal>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            // Unlike the ById variant, it returns the wrapper itself and leaves the null and empty
            // checks to the caller.
            return data;
        }

        /// <summary>
        /// Two-column counterpart of GetRealOneColumnStepById: it returns the first TwoStepColumn
        /// entry, or null.
        /// </summary>
        public async Task<QRTwoColumnStepsLocal> GetRealTwoColumnStepsById(string url, bool isVRF)
        {
            QRListLocal data = new QRListLocal();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QRListLocal>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            // The same three-step guard as the one-column variant, applied to TwoStepColumn.
            if (data != null && data.TwoStepColumn != null && data.TwoStepColumn.Count > 0)
            {
                return data.TwoStepColumn[0];
            }
            return null;
        }

        /// <summary>
        /// Returns all two-column entries as a wrapper; its list is null on failure.
        /// </summary>
        public async Task<QRTwoStepListLocal> GetRealTwoColumnSteps(string url, bool isVRF)
        {
            QRTwoStepListLocal data = new QRTwoStepListLocal();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QRTwoStepListLocal>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Returns all image or PDF entries from the caller's URL as a wrapper.
        /// </summary>
        public async Task<QRImageOrPdfListTable> GetRealQRImageOrPdf(string url, bool isVRF)
        {
            QRImageOrPdfListTable data = new QRImageOrPdfListTable();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QRImageOrPdfListTable>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            return data;
        }

        /// <summary>
        /// Returns the first image or PDF entry from the caller's URL, or null if there is none or
        /// the request fails.
        /// </summary>
        public async Task<QRImagePdfTable> GetRealQRImageOrPdfById(string url, bool isVRF)
        {
            QRListLocal data = new QRListLocal();
            try
            {
                string realJson = await WebConnector.RetriveJson(url, isVRF);
                data = JsonConvert.DeserializeObject<QRListLocal>(realJson);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, "Exception Request Url: " + url + "Exception Message" + ex.Message, string.Empty);
            }
            // Guards against a null result, a missing list and an empty list before reading index
            // 0.
            if (data != null && data.ImageOrPdf != null && data.ImageOrPdf.Count > 0)
            {
                return data.ImageOrPdf[0];
            }
            return null;
        }

    }

    public class EventsAndDelegates
    {      
    }

    /// <summary>
    /// Adds no members, so it carries no data beyond what EventArgs itself has.
    /// </summary>
    public class DocumentsUpdatedEventArgs : EventArgs
    { 
    }

    /// <summary>
    /// Also adds no members to EventArgs.
    /// </summary>
    public class QRUpdatedEventArgs : EventArgs
    {
    }

}
