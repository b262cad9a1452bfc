/*
 * Shows a PDF on a full-screen page with no navigation bar, and lets the user share the document's
 * link. The constructor picks the viewer's source from a saved copy, then a temporary copy, and
 * downloads the file only when neither exists. While the download runs, the viewer and share row
 * are hidden and a loading dialog is shown. The success handler points the viewer at the
 * downloaded temp file and raises OpenPdf. The failure handler shows an error alert at most once.
 */
using ZenreNex.Data;
using Acr.UserDialogs;
using System;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.NetworkInformation;
using Xamarin.Forms.Xaml;

namespace ZenreNex
{
    public partial class DocsPdfViewer : ContentPage
    {
        /// <summary>
        /// The document link: it is the key for the saved copy and also the body passed to Share.
        /// </summary>
        private string documentPath = "";
        private string updateddate = "";
        /// <summary>
        /// Set by the first download failure, so repeated failure callbacks show only one alert.
        /// </summary>
        private bool isAlertShowed = false;
        private string currentDocumentTitle = "";

        #region Events

        private event FileDownloadedCompletely FileDownloaded;
        private event FileNotDownloaded FileNotDownloaded;
        public event FileNotDownloaded OpenPdf;

        #endregion

        public DocsPdfViewer(string docpath, string docTitle, string _updateddate = "")
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            CustomPdfViewerDroid pdfViewer = new CustomPdfViewerDroid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            body.Children.Add(pdfViewer);

            documentPath = docpath;
            currentDocumentTitle = docTitle;

            updateddate = _updateddate;
            // Strips separators, AM/PM and spaces from the update date, so "12/05/2020 10:30 AM"
            // with title "Guide" gives "120520201030_Guide.pdf". An empty date gives "_Guide.pdf",
            // which every undated copy of that title shares.
            string file_Name = updateddate.Replace("-", "").Replace("/", "").Replace(":", "").Replace("PM", "").Replace("AM", "").Replace(" ", "") + "_" + currentDocumentTitle + ".pdf";

            // Lookup order: saved copy first (My Library keeps it under the link's file name), then
            // the temp download folder, and only if neither exists is the file downloaded again.
            string savedName = Helper.Instance.getFileName(documentPath);
            if (Helper.Instance.PDFExists(savedName))
            {
                pdfViewer.Uri = Helper.Instance.GetFullPdfPath(savedName);
            }
            else if (Helper.Instance.TempPDFExists(file_Name))
            {
                pdfViewer.Uri = Helper.Instance.GetFullTempPdfFilePath(file_Name);
            }
            else
            {
                // The share row and viewer stay hidden until a download callback runs, so neither
                // can be used before a file is there.
                showProgress();
                pdfSharRow.IsVisible = false;
                pdfViewer.IsVisible = false;

                // Both handlers must be attached before DownloadFile is called, because the events
                // are passed as delegate values. A handler added after the call would not be in
                // the delegates DownloadHelper received.
                FileDownloaded += () =>
                {
                    string updatedPdfPath = Helper.Instance.GetFullTempPdfFilePath(file_Name);
                    // The viewer keeps the file, as the cached paths above set it; OpenPdf loads it
                    // into a renderer that has already attached its handler.
                    pdfViewer.Uri = updatedPdfPath;
                    OpenPdf?.Invoke(updatedPdfPath);

                    hideProgress();
                    pdfSharRow.IsVisible = true;
                    pdfViewer.IsVisible = true;
                };

                this.FileNotDownloaded += (string msg) =>
                {
                    if (isAlertShowed)
                    {
                        return;
                    }
                    isAlertShowed = true;
                    DisplayAlert("Error", VRFConstants.PDFDownloadError, "OK");
                    // After a failure the share row comes back, but the viewer stays hidden.
                    pdfSharRow.IsVisible = true;
                    hideProgress();
                };

                DownloadHelper.DownloadFile(documentPath, file_Name, Helper.Instance.getTempDocumentsPath(), FileDownloaded, this.FileNotDownloaded, null);
            }
            fileName.Text = docTitle;
            AppSwitcherProperties();
        }

        private void AppSwitcherProperties()
        {
            status_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            pdfSharRow.BackgroundColor = ColorCodes.VRF_PDFShare;
            // Only non-VRF builds recolour the Done button to grey; VRF builds leave it unchanged.
            if (!App.isVRFApplication)
            {
                btnDone.TextColor = Color.FromRgb(0.38, 0.38, 0.4);
            }
        }
        void showProgress()
        {
            UserDialogs.Instance.ShowLoading("Loading...", MaskType.Black);
        }
        void hideProgress()
        {
            UserDialogs.Instance.HideLoading();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("Document PDF Viewr");
        }

        private void OnBackButtonClicked(object sender, EventArgs args)
        {
            Navigation.PopModalAsync(true);
        }
        private void ShareButtonClicked(object sender, EventArgs e)
        {
            OnShareClicked();
        }

        /// <summary>
        /// Whatever the action sheet returns ("Email", "Text" or the cancel text) goes straight to
        /// Share, along with the current title and the body.
        /// </summary>
        private async void share(string sub, string body)
        {
            string[] ss = { "Email", "Text" };
            var words = await DisplayActionSheet(VRFConstants.SharePDFDocument + "?", "Cancel", null, ss);
            Helper.Instance.Share(words, currentDocumentTitle, body, "");
        }
        /// <summary>
        /// Works the same way as share; only the prompt text differs.
        /// </summary>
        public async void shareText(string sub, string body)
        {
            string[] ss = { "Email", "Text" };
            var words = await DisplayActionSheet(VRFConstants.SharePDFDocumentContent + "?", "Cancel", null, ss);
            Helper.Instance.Share(words, currentDocumentTitle, body, "");
        }
        private void OnShareClicked()
        {
            // Shares the document path rather than the file itself.
            share(VRFConstants.SharePDFDocument, documentPath);
        }
    }	
}
