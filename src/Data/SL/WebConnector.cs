/*
 * Performs HTTP GET requests that return the response body as a string, and reads certificate
 * files embedded as assembly resources. RetriveJson is static: it tags the URL with an application
 * id and skips the request while the app is in the background. Errors are logged and return an
 * empty string. ValidateCertificate chooses a certificate file by build type, loads it through
 * GetFileStream and logs its contents. The resourcePrefix set in the constructor is what
 * GetFileStream prepends to the file name.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace ZenreNex.Data.SL
{
	public class WebConnector
	{
        string resourcePrefix;
        public WebConnector()
        {
            resourcePrefix = "ZenreNex.Droid.Certificates.";
        }

        /// <summary>
        /// Returns an empty string when the app is in the background or the request fails. An empty
        /// result therefore cannot be told apart from an empty response body.
        /// </summary>
        public static async Task<string> RetriveJson(string url, bool isVRF)
        {
            int pid = isVRF ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
            // The id is appended with "?", so url must not already carry a query string.
            url = url + "?pid=" + pid;

            if(VRFConstants.DoesAppInBackground)
            {
                Logger.LogMsg(LogType.Error, "App is in Background Could not make a api call URL:" + url, GAEventCategory.Debug);
                return string.Empty;
            }

            using (var client = new HttpClient())
            {
                try
                {
                    Logger.LogMsg(LogType.Debug, "Http Request Url: " + url, GAEventCategory.Debug);

                    // GetStringAsync throws on non-success status codes as well as on network
                    // errors, and both are handled by the catch below.
                    string responseMessage = await client.GetStringAsync(url);

                    Logger.LogMsg(LogType.Debug, "Http Response Message: " + responseMessage, GAEventCategory.Debug);

                    return responseMessage;

                }
                catch (Exception eX)
                {
                    Logger.LogMsg(LogType.Error, "Exception Http Request Url: " + url + "Exception Message" + eX.Message, GAEventCategory.Debug);
                    return String.Empty;

                }
                finally
                {
                    client.Dispose();
                }
            }


        }

        private string GetFileStream(string fileName)
        {
            string fileData = string.Empty;
            try
            {
                var assembly = typeof(WebConnector).GetTypeInfo().Assembly;
                var rss = resourcePrefix + fileName;
                // Uses the exact resource name. If it is absent, the stream is null, the
                // StreamReader constructor throws, and the error is logged, giving an empty
                // string.
                Stream stream = assembly.GetManifestResourceStream(rss);
                using (var reader = new StreamReader(stream))
                {
                    fileData = reader.ReadToEnd();
                }

            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return fileData;
        }

        public async Task ValidateCertificate()
        {
            string filePath = string.Empty;

            // Only the QA and PROD build types pick a file. For any other build type filePath
            // stays empty, the lookup targets the bare prefix, and GetFileStream logs the failure.
            if (VRFConstants.buildType == BuildType.QA)
            {
                filePath = "ZenreNexQa.cer";
            }
            else if (VRFConstants.buildType == BuildType.PROD)
            {
                filePath = "ZenreNexProd.cer";
            }
            try
            {
                string certificate_data = GetFileStream(filePath);
                // The certificate text is only logged. Nothing here compares it against a server
                // certificate.
                Logger.LogMsg(LogType.Debug, "Certificate Data" + certificate_data, GAEventCategory.Debug);
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
        }

       
    }
}
