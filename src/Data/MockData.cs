/*
 * Loads sample data from JSON files embedded in the assembly and deserializes each into its table
 * or list type with Newtonsoft.Json. GetFileStream turns a file name into a resource name by
 * prefixing resourcePrefix, reads the whole resource as text and returns it. Each public getter
 * passes one stored file name to it and hands the text to JsonConvert. No getter throws: failures
 * are logged through Logger.LogMsg with the current method's name, and the getter returns whatever
 * result held before the failed step.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZenreNex.Data.BL;

namespace ZenreNex.Data
{
    public class MockData
    {
        /// <summary>
        /// Set once by the constructor. The resource lookup concatenates it directly with a file
        /// name, so it must keep its trailing dot.
        /// </summary>
        string resourcePrefix;

        /// <summary>
        /// Each of these names is a resource file suffix appended to resourcePrefix, so renaming an
        /// embedded file needs the matching string changed here.
        /// </summary>
        string DocumentJson = "MockDocuments.json";
        string AnnouncementJson = "MockAnnouncementDetails.json";
        string QRCategoryJson = "QRCategory.json";
        string QROneColumnSteps = "QROneColumnSteps.json";
        string QRTwoColumnSteps = "QRTwoColumnSteps.json";
        string QRImageOrPdf = "QRImageOrPdf.json";
        string QROneColumnStepsTwo = "QROneColumnStepsTwo.json";
        string InstallationManuals = "InstallationManuals.json";
        string EngineeringDocuments = "EngineeringDocuments.json";
        string OperationManuals = "OperationManuals.json";
        string Submittal = "Submittal.json";
		string VideoJson = "MockVideoDetails.json";
		public MockData()
        {
            resourcePrefix = "ZenreNex.Droid.Data.MockJsons.";
        }
        /// <summary>
        /// Returns the resource's text, or an empty string after logging if the resource is missing
        /// or cannot be read.
        /// </summary>
        private string GetFileStream(string fileName)
        {
            string result = string.Empty;
            try
            {
                // The resource is looked up in the assembly that defines MockData, so the JSON
                // files must be embedded in that same assembly.
                var assembly = typeof(MockData).GetTypeInfo().Assembly;
                Stream stream = assembly.GetManifestResourceStream(resourcePrefix + fileName);
                // The using block disposes the reader, and with it the stream, even if ReadToEnd
                // throws.
                using (var reader = new System.IO.StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // MethodBase.GetCurrentMethod names GetFileStream here, so the log shows that the
                // read failed but not which getter asked for it.
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public List<DocumentTable> GetMockDocuments()
        {
            // Stays null if deserialization throws, so callers of the list getters must handle a
            // null result.
            List<DocumentTable> result = null;
            try
            {
                 result = JsonConvert.DeserializeObject<List<DocumentTable>>(GetFileStream(DocumentJson));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public List<AnnouncementTable> GetMockAnnouncements()
        {
            List<AnnouncementTable> result = null;
            try
            {
                 result = JsonConvert.DeserializeObject<List<AnnouncementTable>>(GetFileStream(AnnouncementJson));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
		/// <summary>
		/// Reads the video resource the same way as the list getters above, returning null on
		/// failure.
		/// </summary>
		public List<VideoTable> GetMockVideos()
		{
			List<VideoTable> result = null;
			try
			{
				result = JsonConvert.DeserializeObject<List<VideoTable>>(GetFileStream(VideoJson));
			}
			catch (Exception ex)
			{
				Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
			}
			return result;
		}
		/// <summary>
		/// Deserializes a single QRCategoryListTable object rather than a list, so the JSON root
		/// must be an object.
		/// </summary>
		public QRCategoryListTable GetMockQRCategories()
        {
            QRCategoryListTable result = null;
            try
            {
                 result = JsonConvert.DeserializeObject<QRCategoryListTable>(GetFileStream(QRCategoryJson));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public QROneStepListLocal GetMockOneColumnSteps()
        {
            // This empty instance survives only if GetFileStream or deserialization throws;
            // otherwise it is replaced by whatever JsonConvert returns.
            QROneStepListLocal result = new QROneStepListLocal();
            try
            {
                 result = JsonConvert.DeserializeObject<QROneStepListLocal>(GetFileStream(QROneColumnSteps));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        /// <summary>
        /// Same result type as GetMockOneColumnSteps but read from a second resource file.
        /// </summary>
        public QROneStepListLocal GetMockOneColumnStepsTwo()
        {
            QROneStepListLocal result = new QROneStepListLocal();
            try
            {
                 result = JsonConvert.DeserializeObject<QROneStepListLocal>(GetFileStream(QROneColumnStepsTwo));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        /// <summary>
        /// Uses the two-column step type. Like the other object getters, it falls back to an empty
        /// instance only when an exception is caught.
        /// </summary>
        public QRTwoStepListLocal GetMockTwoColumnSteps()
        {
            QRTwoStepListLocal result = new QRTwoStepListLocal();
            try
            {
                 result = JsonConvert.DeserializeObject<QRTwoStepListLocal>(GetFileStream(QRTwoColumnSteps));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public QRImageOrPdfListTable GetMockQRImageOrPdf()
        {
            QRImageOrPdfListTable result = new QRImageOrPdfListTable();
            try
            {
                 result = JsonConvert.DeserializeObject<QRImageOrPdfListTable>(GetFileStream(QRImageOrPdf));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        /// <summary>
        /// The document getters from here on follow the same pattern, each with its own resource
        /// name and result type.
        /// </summary>
        public DocumentsInstallationManualsList GetMockInstallationManuals()
        {
            DocumentsInstallationManualsList result = new DocumentsInstallationManualsList();
            try
            {
                 result = JsonConvert.DeserializeObject<DocumentsInstallationManualsList>(GetFileStream(InstallationManuals));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public DocumentsEngineeringDocumentList GetMockEngineeringDocumentList()
        {
            DocumentsEngineeringDocumentList result = new DocumentsEngineeringDocumentList();
            try
            {
                 result = JsonConvert.DeserializeObject<DocumentsEngineeringDocumentList>(GetFileStream(EngineeringDocuments));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        public DocumentsOperationManuals GetMockOperationManuals()
        {
            DocumentsOperationManuals result = new DocumentsOperationManuals();
            try
            {
                 result = JsonConvert.DeserializeObject<DocumentsOperationManuals>(GetFileStream(OperationManuals));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
        /// <summary>
        /// Unlike the other getters, its name has no Mock prefix, but it reads the Submittal
        /// resource the same way.
        /// </summary>
        public DocumentsSubmittalList GetDocSubmittalList()
        {
            DocumentsSubmittalList result = new DocumentsSubmittalList();
            try
            {
                 result = JsonConvert.DeserializeObject<DocumentsSubmittalList>(GetFileStream(Submittal));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }
    }
}
