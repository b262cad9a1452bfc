/*
 * Holds shared configuration for the app: fixed labels, messages, key strings and menu indices as
 * constants, plus properties that choose text, contact details and image names between two
 * variants by reading App.isVRFApplication. The service base URL comes from an environment
 * variable or the build type. The endpoint URL fields are joined to it once during static
 * initialization, so their position below the base-URL fields matters. A second static class
 * scales layout sizes from fixed reference dimensions to the current device and holds shared UI
 * state such as error-code categories and the current page. SearchHistory carries a single search
 * string.
 */
using System.Collections.Generic;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using Xamarin.Forms;

namespace ZenreNex
{
    /// <summary>
    /// Mixes const fields, static fields and computed properties. Consts are fixed at compile time,
    /// static fields can be reassigned at run time, and properties work out their value again on
    /// every read.
    /// </summary>
    public static class VRFConstants
    {
        /// <summary>
        /// Numeric ids for the two application variants; nothing in this class ties them to
        /// App.isVRFApplication, which the properties below read instead.
        /// </summary>
        public const int VRFApplicationId = 0;
        public const int MSApplicationId = 1;
        public const string DateFormat = "MMMMM dd,yyyy";
        public const string iphoneX = "iPhoneX";

        /// <summary>
        /// Key and label strings used as plain text values; where a value differs from its
        /// identifier, trace its use by the value rather than the name.
        /// </summary>
        public const string IsHelpMenuShownKey = "IsHelpMenuShownKey";
        /// <summary>
        /// Titles for the four quick-reference sections; QRPreCommisioningList and
        /// PreCommisioningListHeader carry the same words and differ only in letter case.
        /// </summary>
        public const string QRPreCommisioningList = "Pre commisioning list";
        public const string QRPipingLimitation = "Piping limitations";
        public const string QRPressure = "Pressure test";
        public const string QREvacuationTest = "Evacuation procedure";

        public const string PreCommisioningListHeader = "Pre Commisioning List";
        public const string QRPressureHeader = "Pressure";
        public const string QRPressureDurationHeader = "Duration";

        /// <summary>
        /// Trim-charge page texts; embedded \n characters force line breaks inside the label where
        /// the text is shown.
        /// </summary>
        public const string TCCPageModelError = "Please enter valid model number";
        public const string TCCPageModelEntry = "Please enter the model\n number here";
        public const string TCCPageHeader = "VMDB/V33B exceed 80% of indoor units on the system";
        public const string TCCPage = "Trim charge calculation";
        public const string TCCPageMiniSplit = "Refrigerent Charge Calculation";
        public const string TCCHeatPumpUnit = "Heat pump";
        public const string TCCHeatRecoveryUnit = "Heat recovery";
        public const string TCCPipelength = "Pipe length";
        public const string TCCModeSelection = "Mode selection";
        public const string TCCAddtionalChargePipeLength = "Additional charge for pipe length :";
        public const string TCCAdditionalChargeMSBoxes = "Additional charge for MS boxes :";
        /// <summary>
        /// Ends with a space so that text joined to it stays separated from the word "for".
        /// </summary>
        public const string TCCAdditionalCharges = "Additional charge for ";
        public const string TCCAdditionalODU = "Additional charge for ODUs :";
        public const string TCCTotalAdditionalTrimCharges = "Total additional trim charge(pounds) :";
        public const string TCCCalculateButton = "CALCULATE";
        public const string TCCPipelineHeaderOne = "Liquid line diameter (inches)";
        public const string TCCPipelineHeaderTwo = "Liquid line length \n (feet)";
        public const string TCCPipelineHeaderThree = "Refrigerant charge \n (pounds)";
        public const string TCCModeSelectionHeaderOne = "MS Boxes";
        public const string TCCModeSelectionHeaderTwo = "Quantity of MS Boxes";
        public const string TCCModeSelectionHeaderThree = "Refrigerant charge (pounds)";
        public const string TCCNoModeSelectionErrorBody = "No mode selection boxes have been added. Add mode selection boxes for correct trim charge.";
        public const string TCCNoModeSelectionErrorHeader = "Warning";

        /// <summary>
        /// Labels for the mini-split charge calculation, including the two diameter choices and the
        /// single-zone and multi-zone mode names.
        /// </summary>
        public const string MSTCCSingleZone = "Single - Zone";
        public const string MSTCCMultiZone = "Multi - Zone";
        public const string MSTCCSelectModelLabel = "Select model";
        public const string MSTCCMpbmlaLabel = "MPB048\nor\nMLA036";
        public const string MSTCCOneByFour = "1/4";
        public const string MSTCCTHreeByEight = "3/8";
        public const string MSTCCOtherModelsLabel = "Other models \n ";
        public const string MSTCCLiquidLineLength = "Liquid line length \n (feet)";
        public const string MSTCCCalculateCharges = "Please click calculate to calculate the charges";
        public const string MSTCCAdditionalCharges = "Additional charges:";
        public const string MSTCCAdditionalOption = "(ounces)";

        /// <summary>
        /// Store page links, fixed for both variants because neither reads the variant flag.
        /// </summary>
        public const string VRFiTunesLink = "https://itunes.apple.com/us/app/zenrenex/id000000000?mt=8";
        public const string VRFPlayStoreLink = "https://play.google.com/store/apps/details?id=com.sytanix.vrf";

        public const string ToolsPage1 = "R410A P-T chart";
        public const string ToolsPage2 = "Length units calculator";

        /// <summary>
        /// Key strings for first-run and selection flags; their values match their identifiers
        /// exactly.
        /// </summary>
        public const string IsVRF = "IsVRF";
        public const string IsDefaultChoosen = "IsDefaultChoosen";
        public const string IsFirstTimeQRDBCleared = "IsFirstTimeQRDBCleared";


        /// <summary>
        /// Several of these values drop the "Key" suffix that the identifier carries
        /// (IsDatabaseCreateKey holds "IsDatabaseCreate"), so search by value when following them.
        /// </summary>
        public const string IsDatabaseCreateKey = "IsDatabaseCreate";
        public const string IsMenuTableCreateKey = "IsMenuTableCreateKey";
        public const string IsGetIRErrorCodeKey = "IsGetIRErrorCode";
        public const string IsGetHPErrorCodeKey = "IsGetHPErrorCode";
        public const string IsGetMVErrorCodeKey = "IsGetMVErrorCode";
        public const string IsGetAllDocumentsKey = "IsGetAllDocumentsKey";
        

    


        /// <summary>
        /// Column names for quick-reference content; each of the three values is distinct.
        /// </summary>
        public const string QROneStepColumn = "Onestepcolumn";
        public const string QRTwoStepColumn = "Twostepcolumn";
        public const string QRImageOrPdf = "ImagePdfcolumn";

        /// <summary>
        /// Menu positions numbered 0 to 7, one per main menu entry, with no gaps or repeats.
        /// </summary>
        public const int Announcement_Menu = 0;
        public const int TechnicalPublications_Menu = 1;
        public const int ErrorCode_Menu = 2;
        public const int Videos_Menu = 3;
        public const int QR_Menu = 4;
        public const int Training_Menu = 5;
        public const int TrimCharge_Menu = 6;
        public const int Contactus_Menu = 7;

        /// <summary>
        /// Starts as null because no list is created here, so it must be assigned before items are
        /// added.
        /// </summary>
        public static List<long> ListOfDocumentsDeleted;

        /// <summary>
        /// Reads App.isVRFApplication on every access: it returns the VRF text when the flag is
        /// true and the mini-split text otherwise. The other variant-aware properties follow the
        /// same pattern.
        /// </summary>
        public static string TrainingHelpLine
        {
            get
            {
                return App.isVRFApplication ? "Technical Support" : "Sytanix Mini-Split Technical Support Line";
            }
        }

        public static string TrainingHelpNumber
        {
            get
            {
                return App.isVRFApplication ? "1-800-555-0102" : "1.800.555.0102";
            }
        }

        public static string TrainingLink
        {
            get
            {
                return App.isVRFApplication ? "https://www.youtube.com/@SytanixCommercial" : "https://www.youtube.com/@lennoxresidential/featured";
            }
        }

        /// <summary>
        /// The VRF text contains the same number that ErroCodeCallNumber returns for that variant,
        /// so change the two together.
        /// </summary>
        public static string ErroCodeCallLine
        {
            get
            {
                return App.isVRFApplication ? "Call ZenreNex helpline 1.800.555.0101" : "Call technical support (use option 2)";
            }
        }

        public static string ErroCodeCallNumber
        {
            get
            {
                return App.isVRFApplication ? "1.800.555.0101" : "1.800.555.0102";
            }
        }

        /// <summary>
        /// Builds the same fixed note on every read, whatever the variant.
        /// </summary>
        public static string errorCodeNote
        {
            get
            {
                string note = "Note: For single-zone outdoor units, please refer to the Mini-Split Service Manual(located under \"Technical Publications\") page 105.";
                return note;
            }
        }

        #region --Contact Us--
        /// <summary>
        /// Repeats the text of TrainingHelpLine and TrainingHelpNumber for both variants but as
        /// separate properties, so the contact and training screens can change independently.
        /// </summary>
        public static string ContactHelpLine
        {
            get
            {
                return App.isVRFApplication ? "Technical Support" : "Sytanix Mini-Split Technical Support Line";
            }
        }

        public static string ContactHelpNumber
        {
            get
            {
                return App.isVRFApplication ? "1-800-555-0102" : "1.800.555.0102";
            }
        }

        public static string ContactEmail
        {
            get
            {
                return App.isVRFApplication ? "vrftechsupport@vendor.example" : "technicalsupportprograms@vendor.example";
            }
        }

        public static string ContactLink
        {
            get
            {
                return App.isVRFApplication ? "http://www.commercial.example/landing/vrf/training.asp" : "http://www.commercial.example/products/mini-split-systems";
            }
        }

        /// <summary>
        /// Returns a phone number: in parentheses for the VRF variant and bare for the other.
        /// </summary>
        public static string ContactLink_1
        {
            get
            {
                return App.isVRFApplication ? "(1-800-555-0102)" : "1.800.555.0102";
            }
        }

        /// <summary>
        /// Only the mini-split variant gets opening hours; the VRF branch returns no text.
        /// </summary>
        public static string ContactTiming
        {
            get
            {
                return App.isVRFApplication ? "" : "Monday – Friday\n6:30 am – 6:30 pm US Central Time";
            }
        }
        public static string OfficialLinkText
        {
            get
            {
                return App.isVRFApplication ? "www.commercial.example" : "Commercial Products";
            }
        }
        public static string OfficialLink
        {
            get
            {
                return App.isVRFApplication ? "http://www.vrf.example" : "http://www.commercial.example/products/mini-split-systems";
            }
        }
        #endregion
        #region --Contact Us MS---

        /// <summary>
        /// Properties in this region never check the variant flag, so they return the same values
        /// whichever variant is running.
        /// </summary>
        public static string ContactHelpLineMS
        {
            get
            {
                return "Sytanix Customer Care Line";
            }

        }
        public static string ContactHelpNumberMS
        {
            get
            {
                return "1.800.555.0104";
            }
        }
        public static string ContactLink_1_MS
        {
            get
            {
                return "1.800.555.0104";
            }
        }

        public static string ContactTimingMS
        {
            get
            {
                return "Monday – Friday\n8:00 am – 6:00 pm US Central Time";
            }
        }

        public static string OfficialLinkTextMS
        {
            get
            {
                return "www.pros.example";
            }
        }

        public static string OfficialLinkMS
        {
            get
            {
                return "https://www.pros.example/";
            }
        }
        public static string ContactLinkTextMS
        {
            get
            {
                return "www.residential.example";
            }
        }
        public static string ContactLinkMS
        {
            get
            {
                return "http://www.residential.example/help/contact-us/products";
            }
        }

		#endregion

        /// <summary>
        /// Display name chosen per variant; VRFAndMiniSplitAppName below stays fixed for both.
        /// </summary>
        public static string AppName
        {
            get
            {
                return App.isVRFApplication ? "ZenreNex" : "Sytanix Mini-Splits";
            }
        }

        public static string VRFAndMiniSplitAppName
        {
            get
            {
                return "ZenreNex & Mini-Splits";
            }
        }
        /// <summary>
        /// Share-sheet titles, chosen per variant on each read.
        /// </summary>
        public static string SharePDFDocument
        {
            get
            {
                return App.isVRFApplication ? "Share VRF Document" : "Share Mini-Splits Document";
            }
        }
        public static string ShareTrimChargeDocument
        {
            get
            {
                return App.isVRFApplication ? "Share Trim Charge Calculation" : "Share Refrigerent Charge Calculation";
            }
        }

        /// <summary>
        /// Recomputed on each read. The ZENRENEX_BASE_URL environment variable wins when it is
        /// non-null. Otherwise BuildType.QA selects qaBaseUrl and every other build type selects
        /// prodBaseUrl.
        /// </summary>
        public static string BaseUrl
        {
            get
            {
                return System.Environment.GetEnvironmentVariable("ZENRENEX_BASE_URL") ?? (buildType == BuildType.QA ? qaBaseUrl : prodBaseUrl);
            }
        }

        /// <summary>
        /// Image file names chosen per variant; the mini-split names are separate assets, mostly
        /// prefixed "MS_".
        /// </summary>
        public static string HomeImage
        {
            get
            {
                return App.isVRFApplication ? "vrf_logo.png" : "ms_logo.png";
            }
        }

        public static string DownloadImage
        {
            get
            {
                return App.isVRFApplication ? "download.png" : "MS_download.png";
            }
        }

        public static string SearchImage
        {
            get
            {
                return App.isVRFApplication ? "search_icon.png" : "MS_search_icon.png";
            }
        }


        /// <summary>
        /// Defaults to PROD. Changing it at run time affects later reads of BaseUrl itself, but not
        /// the endpoint fields, which have already captured BaseUrl.
        /// </summary>
        public static BuildType buildType = BuildType.PROD;


        /// <summary>
        /// Mutable statics rather than consts, so callers read the current value instead of having
        /// it compiled into them.
        /// </summary>
        public static string LOG_TAG = "ZenreNex";
        public static string LOG_FILE_NAME = "ZenreNexLog.txt";
        public static string CallNote = "Reference Service Manual or call Sytanix Mini - Split Technical Support Line at 1.800.555.0102.";

        public static string UpdateButton = "Update";
        public static string ShareButton = "Share";
        public static string OpenButton = "Open";
        public static string SaveButton = "Save";
        public static string MyDocsPage = "My Library";
        public static string TechnicalPublicationsPage = "Technical Publications";
        public static string DocumentsAndManualsPage = "docs_category";
        public static string DocumentsSubCatPage = "docs_sub_category";
        public static string DocumentsEachPage = "docs_each";

        /// <summary>
        /// The no-results message is split in two around the point where a search term fits between
        /// the parts.
        /// </summary>
        public static string NoSearchFoundOne = "Sorry, no document was found matching to";
        public static string NoSearchFoundTwo = "Please try another search word.";

        public static string InternetNotConnectedHeader = "No Internet Connection";
        public static string InternetNotConnectedBody = "Please connect to internet";

        public static string PDFDownloadError = "Pdf Not downloaded";

        /// <summary>
        /// SingleZoneTotal and MultiZoneTotal hold identical text but are separate fields, so
        /// either mode's label can change alone.
        /// </summary>
        public static string SingleZoneOption = "Select liquid line diameter (inches)";
        public static string MultiZoneOption = "Select model";
        public static string SingleZoneTotal = "Total liquid line length \n (feet)";
        public static string MultiZoneTotal = "Total liquid line length \n (feet)";
        public static string MSTCCNote = "Note: Units pre-charged for 25 ft";

        public static string ShareTrimCharge = "Share Trim Charge";
        public static string ShareMiniSplitTrimCharge = "ZenreNex & Mini-Splits";
        /// <summary>
        /// Unlike the variant properties, this field reads App.isVRFApplication only once, during
        /// static initialization. It keeps that variant's text even if the flag changes later.
        /// </summary>
        public static string SharePDFDocumentContent = App.isVRFApplication ?  "Share VRF Document content" : "Share Mini-split Document content";

        /// <summary>
        /// Returns 16 when Helper.Instance.DeviceWidth() is true and 18 otherwise. It is evaluated
        /// on every read, so it follows whatever that call reports at the time.
        /// </summary>
        public static int DocumentFontSize
        {
            get
            {
                return Helper.Instance.DeviceWidth() ? 16 : 18;
            }
        }

        public static string QRPage = "Quick Reference";
        public static string QuickReferenceErrorHeader = "Quick Reference Error";
        public static string QuickReferenceErrorBody = "Quick Reference Error";

        /// <summary>
        /// Download limits kept as mutable static ints, so any code can change them at run time.
        /// </summary>
        public static int MaxPDFsSizeCount = 50;
        public static int MaxPDFsCount = 25;
        public static string Exceeds25MBErrorHeader = "Download Error";
        public static string Exceeds25MBErrorBody = "You've reached the maximum number of downloads allowed per device. Please delete existing documents from \"My Library\" to download new documents";

        public static string DeleteButton = "Delete";
        public static string InMyDocButton = "In My Library";

        public static string TCCShareButton = "SHARE";

        /// <summary>
        /// Private and reached only through BaseUrl. Static fields initialize in textual order, so
        /// these two and buildType must stay above the endpoint fields for BaseUrl to see their
        /// values there.
        /// </summary>
        private static string qaBaseUrl = "https://vrfapi-qa.api.example/api/v1/GetInformation/";

        private static string prodBaseUrl = "https://www.vrfmobileapp.example/api/v1/GetInformation/";

        /// <summary>
        /// Each endpoint is BaseUrl plus a path, joined once during static initialization. For
        /// example, with no environment override and a PROD build, this is prodBaseUrl followed by
        /// "GetAllDocuments".
        /// </summary>
        public static string GetAllDocumentsUrl = string.Concat(BaseUrl, "GetAllDocuments");
     
        public static string GetAllDocumentsByCategoryIdUrl = string.Concat(BaseUrl, "GetDocumentById/");


        public static string GetAllDocumentsCategoryUrl = string.Concat(BaseUrl, "DocumentCategoryDetails");
       
        public static string GetAllDocumentsSubCategoryUrl = string.Concat(BaseUrl, "DocumentSubCategoryDetails");

        public static string EngineeringDocumentsUrl = string.Concat(BaseUrl, "EngineeringDocuments");
 
        public static string InstallationManualsUrl = string.Concat(BaseUrl, "InstallationManuals");

        public static string OperationManualsUrl = string.Concat(BaseUrl, "OperationManuals");

        public static string SubmittalUrl = string.Concat(BaseUrl, "Submittal");

        /// <summary>
        /// Ends with a query parameter name, so a category id is added to the end of it rather than
        /// it being used as is; the slash-terminated fields work the same way with a path segment.
        /// </summary>
        public static string ErrorCodeDetailsByIdUrl = string.Concat(BaseUrl, "ErrorCodeDetailsById/?CategoryId=");
       
        public static string ErrorCodeCategoryDetailsUrl = string.Concat(BaseUrl, "ErrorCodeCategoryDetails");
        
        public static string MVErrorCodeDetailsUrl = string.Concat(BaseUrl, "MVErrorCodeDetails");
       
        public static string HPErrorCodeDetailsUrl = string.Concat(BaseUrl, "HPErrorCodeDetails");
   
        public static string IRErrorCodeDetailsUrl = string.Concat(BaseUrl, "IRErrorCodeDetails");

        public static string VideoDetailsUrl = string.Concat(BaseUrl, "VideoDetails");

        public static string AnnouncementDetailsUrl = string.Concat(BaseUrl, "AnnouncementDetails");

        public static string QuickReferenceCa = string.Concat(BaseUrl, "QuickReferenceCategories/");

        /// <summary>
        /// Ends with "timestamp=", so a timestamp value is added after it.
        /// </summary>
        public static string LastTimeSyncUrl = string.Concat(BaseUrl, "LastTimeSync/?timestamp=");

        public static string DataCountURL = string.Concat(BaseUrl, "GetDataCounts/");


        /// <summary>
        /// Key strings for sync state and first-load flags; several values differ from their
        /// identifiers in spelling or suffix.
        /// </summary>
        public static string LastSyncDateKey = "LastSyncDateTIme";
        public static string IsAllLoadFirtsTImeKey = "IsAllLoadFirtsTIme";
        public static string IsGetAnnouncementKey = "IsGetAnnouncement";
        public static string IsGetErrorCodeCategoryKey = "IsGetErrorCodeCategoryKey";
        public static string IsGetAllErrorCodeKey = "IsGetAllErrorCodeKey";
        public static string IsGetTrimChargeKey = "IsGetTrimChargeKey";
        public static string IsGetVideosKey = "IsGetVideos";


        public static string IsLastSyncDateKey = "IsLastSyncDateKey";
        public static string IsGetDocumentCategoryKey = "IsGetDocumentCategoryKey";
        public static string IsGetDocumentSubCategoryKey = "IsGetDocumentSubCategoryKey";

        /// <summary>
        /// Key strings for per-category download flags; each value is distinct.
        /// </summary>
        public static string AreEngineeringDocumentsDownloaded = "EngineeringDocumentsDownloaded";
        public static string AreSubmittalsDownloaded = "SubmitalDocumentsDownloaded";
        public static string AreOperationalManualsDownloaded = "OperationalManualsDocumentsDownloaded";
        public static string AreInstallationManualsDownloaded = "InstallationManualsDownloaded";
        public static string AreQRsDownloaded = "QRDownloaded";

        /// <summary>
        /// AreOneStepColumnsDownloaded holds "DocumentsDownloaded", which does not follow its
        /// identifier, so match stored flags by this value.
        /// </summary>
        public static string AreOneStepColumnsDownloaded = "DocumentsDownloaded";
        public static string AreTwoStepColumnDownloaded = "TwoStepColumnDownloaded";
        public static string AreImagePdfsDownloaded = "QRImagePdfDownloaded";

        public static string AreIndividualQRsDownloaded = "IndidivualQRDownloaded";


        /// <summary>
        /// Auto-property shared across the app; false until set.
        /// </summary>
        public static bool DoesAppInBackground { get; set; }

    }


    /// <summary>
    /// Plain mutable carrier for one search string with public get and set.
    /// </summary>
    public class SearchHistory
    {
        public string SearchHistoryValue { set; get; }
    }
    /// <summary>
    /// Scales design-space sizes to the running device using DeviceInfo dimensions and holds shared
    /// UI state as static fields.
    /// </summary>
    public static class Miscelleneous
    {
        /// <summary>
        /// Computes value / 667 * deviceHeight. For example, with deviceHeight 1334, an input of 50
        /// gives 100, and an input of 0 gives 0.
        /// </summary>
        public static double SizeHeight(double controlHeight)
        {
            controlHeight = ((controlHeight / 667d) * DeviceInfo.deviceHeight);
            return controlHeight;
        }
        /// <summary>
        /// Computes value / 375 * deviceWidth. For example, with deviceWidth 750, an input of 20
        /// gives 40.
        /// </summary>
        public static double SizeWidth(double controlWidth)
        {
            controlWidth = ((controlWidth / 375d) * DeviceInfo.deviceWidth);
            return controlWidth;
        }

        /// <summary>
        /// using for error codes carousel view scrolling height
        /// </summary>
        public static double GetErrorCarouselScrollHeight
        {
            // Subtracts the status bar, the navigation bar and two fixed heights scaled by
            // SizeHeight. On a device 667 high those fixed parts stay 185.5 and 50, so the result
            // is 667 minus both bars minus 235.5. The result is not clamped, so very short screens
            // can yield a negative height.
            get
            {
                return DeviceInfo.deviceHeight - (DeviceInfo.statusBarHeight + DeviceInfo.navigationBarHeight + SizeHeight(185.5) + SizeHeight(50));
            }
        }

        /// <summary>
        /// Shared mutable statics that start empty; any caller may change them, so readers see
        /// whatever was stored last.
        /// </summary>
        public static Dictionary<int, string> categoryDict = new Dictionary<int, string>();
        public static List<ErrorCodeCategoryTable> categoryList = new List<ErrorCodeCategoryTable>();
        /// <summary>
        /// Null until some code assigns a page.
        /// </summary>
        public static Page CurrentPage = null;
        public static string VRF_Font = "PT Serif Caption";

        /// <summary>
        /// Returns a new separator one unit high on every call. A fresh instance is needed because
        /// a Xamarin.Forms view can sit in only one parent at a time.
        /// </summary>
        public static StackLayout BorderStack()
        {
            StackLayout border = new StackLayout()
            {
                BackgroundColor = ColorCodes.VRF_ListRowSepartor,
                HeightRequest = 1
            };
            return border;
        }

        /// <summary>
        /// Scales left and right through SizeWidth and top and bottom through SizeHeight. For
        /// example, with deviceWidth 750 and deviceHeight 1334, CommonPadding(10, 20, 10, 20) gives
        /// Thickness(20, 40, 20, 40).
        /// </summary>
        public static Thickness CommonPadding(double left, double top, double right, double bottom)
        {
            return new Thickness(SizeWidth(left), SizeHeight(top), SizeWidth(right), SizeHeight(bottom));

        }



    }

}
