/*
 * Streams an HTTP response into a file and reports the outcome through callbacks. Both public
 * methods call Download, which yields null on success or an error text. They then post to the main
 * thread before invoking ok or fail or touching view models. DownloadFile runs the whole job on
 * the thread pool and returns at once, while DownloadPDF is awaited and also updates the progress
 * and saved state of the row models, either of which may be null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenreNex
{
    /// <summary>
    /// Downloads a file into folder/fileName. The delegates run on the main thread, as their
    /// handlers change the page.
    /// </summary>
    public static class DownloadHelper
    {
        /// <summary>
        /// One client is shared by every download, since HttpClient is meant to be reused rather
        /// than created per request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public static void DownloadFile(string url, string fileName, string folder, FileDownloadedCompletely ok, FileNotDownloaded fail, FileDownloadingProgress progress = null)
        {
            // The method returns before the request starts, so the caller learns the result only
            // through ok or fail; progress, if given, is called here on the worker thread, not
            // posted to the main thread as in DownloadPDF.
            Task.Run(async () =>
            {
                string error = await Download(url, fileName, folder, progress);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (error == null)
                        ok?.Invoke();
                    else
                        fail?.Invoke(error);
                });
            });
        }

        /// <summary>
        /// Saves a document into My Library. A documents row (doc) shows the progress and, once the
        /// file is there, is recorded as saved and offers "In My Library"; a library row (libDoc)
        /// shows the progress of its update.
        /// </summary>
        public static async Task DownloadPDF(string url, string fileName, string folder, FileDownloadedCompletely ok, FileNotDownloaded fail, DocsListViewModel doc, MyLibraryViewModel libDoc)
        {
            if (doc != null)
            {
                doc.downloadingProgress = 0;
                doc.isDownloading = true;
            }
            string error = await Download(url, fileName, folder, (percentage) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (doc != null)
                        doc.downloadingProgress = percentage;
                    if (libDoc != null)
                        libDoc.updatingProgress = percentage;
                });
            });
            // isDownloading is cleared on success and failure alike. The document is recorded and
            // its button changed only on success, and before ok runs, so the ok handler already
            // sees the row offering In My Library.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (doc != null)
                {
                    doc.isDownloading = false;
                    if (error == null)
                    {
                        Helper.Instance.saveDownloadDocument(doc.Document);
                        doc.Button2 = VRFConstants.InMyDocButton;
                    }
                }
                if (error == null)
                    ok?.Invoke();
                else
                    fail?.Invoke(error);
            });
        }

        /// <summary>
        /// Returns null when the file is saved, else the reason it is not.
        /// </summary>
        static async Task<string> Download(string url, string fileName, string folder, FileDownloadingProgress progress)
        {
            // Built before the try so the catch can delete the file at this path.
            string path = Path.Combine(folder, fileName);
            try
            {
                Directory.CreateDirectory(folder);
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed in
                // 8 KB chunks rather than buffered whole, which lets progress be reported per
                // chunk.
                using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        // A failed status returns without an exception and before File.Create, so
                        // no file is written or deleted; a 404 gives "Download failed: 404".
                        return "Download failed: " + (int)response.StatusCode;
                    }
                    long? total = response.Content.Headers.ContentLength;
                    using (var input = await response.Content.ReadAsStreamAsync())
                    using (var output = File.Create(path))
                    {
                        var buffer = new byte[8192];
                        long received = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read);
                            received += read;
                            // total > 0 is false when ContentLength is null or 0, and then no
                            // progress is reported; 16384 of 65536 bytes gives 0.25, a fraction
                            // from 0 to 1.
                            if (progress != null && total > 0)
                                progress((float)received / total.Value);
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // On any exception the error is logged, the file at path is removed if it exists,
                // and the exception's message becomes the text passed to fail.
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                if (File.Exists(path))
                    File.Delete(path);
                return ex.Message;
            }
        }
    }
}
