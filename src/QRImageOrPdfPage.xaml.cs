/*
 * Shows one quick-reference entry from a shared QRLists as a PDF or an image inside a
 * CustomPdfViewerDroid that is built in code. The constructor finds the entry by id, picks the PDF
 * path when the resource link contains ".pdf", and otherwise treats it as an image. If a cached
 * local copy exists, the viewer opens it at once. If not, a progress indicator is shown while the
 * file downloads. On success the local path is handed to the viewer and announced through OpenPdf
 * or openImage. On failure, or when the id has no entry, the page pops itself. Selected text can
 * also be shared by email or text through IShareTextCallback.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;

namespace ZenreNex
{
    public partial class QRImageOrPdfPage : ContentPage, IShareTextCallback
    {
        public QRImageOrPdfPage(int id, QRLists qrmain)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            CustomPdfViewerDroid pdfViewer = new CustomPdfViewerDroid { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Transparent};
            pdf.Children.Add(pdfViewer);
            // Only the first entry whose QuickReferenceId equals id is used, and later duplicates
            // are ignored.
            var qrTemp = qrmain.ImageOrPdfsLists.Where(a => a.QuickReferenceId == id).FirstOrDefault();
            // When there is no match the constructor returns early, so the header colours from
            // AppSwitcherProperties are never applied on this path.
            if (qrTemp == null)
            {
                DisplayAlert(VRFConstants.QuickReferenceErrorHeader,VRFConstants.QuickReferenceErrorBody, "OK");
                Device.BeginInvokeOnMainThread(backToView);
                return;
            }
            title.Text = qrTemp.CategoryName;
            title.NoOflines = 1;
            title.LineBreakMode = LineBreakMode.TailTruncation;
            // The check is case-insensitive and matches anywhere in the link, so "Guide.PDF" and a
            // link with ".pdf" in the middle of its path both take the PDF branch.
            if (qrTemp.ResourceLink.ToLower().Contains(".pdf"))
            {
                // The same file name is used for the cache check and as the download target, so a
                // later visit can find the stored copy and skip the download.
                string file_Name = Helper.Instance.getFileName(qrTemp.ResourceLink);
                if (Helper.Instance.TempPDFExists(file_Name))
                {
                    pdf.IsVisible = true;
                    pdfViewer.Uri = Helper.Instance.GetFullTempPdfFilePath(file_Name);
                    pdfViewer.IsLocalFile = true;
                }
                else
                {
                    Helper.Instance.showProgress();
                    // Handlers are attached before the download starts so a quick completion is
                    // not missed. On success the viewer is given the file and opened through the
                    // OpenPdf event.
                    FileDownloaded += () =>
                    {
                        Helper.Instance.hideProgress();
                        var path = Helper.Instance.GetFullTempPdfFilePath(file_Name);
                        pdfViewer.Uri = path;
                        pdfViewer.IsLocalFile = true;
                        OpenPdf?.Invoke(path);
                        pdf.IsVisible = true;
                    };
                    // The failure message is ignored. The progress indicator is hidden and the
                    // page is removed from the stack.
                    FileNotDownloaded += (string msg) =>
                    {
                        Helper.Instance.hideProgress();
                        Navigation.PopAsync(true);
                    };
                    // The events are passed as their current delegate values, so only handlers
                    // attached before this call are invoked when the download finishes.
                    DownloadHelper.DownloadFile(qrTemp.ResourceLink, file_Name, Helper.Instance.getTempDocumentsPath(), FileDownloaded, FileNotDownloaded);
                }
            }
            else
            {
                // Any link without ".pdf" is looked up in the image cache and still shown in the
                // same viewer.
                string file_Name = Helper.Instance.getFileName(qrTemp.ResourceLink);
                if (Helper.Instance.TempImageExists(file_Name))
                {
                    pdf.IsVisible = true;
                    pdfViewer.Uri = Helper.Instance.GetFullTempImageFilePath(file_Name);
                    pdfViewer.IsLocalFile = true;
                }
                else
                {
                    Helper.Instance.showProgress();
                    FileDownloaded += () =>
                    {
                        Helper.Instance.hideProgress();
                        var path = Helper.Instance.GetFullTempImageFilePath(file_Name);
                        pdfViewer.Uri = path;
                        pdfViewer.IsLocalFile = true;
                        openImage?.Invoke(path);
                        pdf.IsVisible = true;
                    };
                    FileNotDownloaded += (string msg) =>
                    {
                        Helper.Instance.hideProgress();
                        Navigation.PopAsync(true);
                    };
                    // As in the PDF branch, the handlers are captured when this call is made.
                    DownloadHelper.DownloadFile(qrTemp.ResourceLink, file_Name, Helper.Instance.getImagePath(), FileDownloaded, FileNotDownloaded);
                }
            }
			AppSwitcherProperties();
        }

		/// <summary>
		/// Colours the header, title and separator, and sets the header height to one less than
		/// DeviceInfo.navigationBarHeight (for example 64 gives 63).
		/// </summary>
		void AppSwitcherProperties()
		{
			status_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
			main_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
			title.TextColor = ColorCodes.VRF_NavigationBarText;
			main_header.HeightRequest = DeviceInfo.navigationBarHeight - 1;
			lineLabel.BackgroundColor = ColorCodes.VRF_LineLabel;
		}

        /// <summary>
        /// Errors from popping are swallowed. The constructor posts it, so it runs once the page is
        /// on the navigation stack.
        /// </summary>
        private void backToView()
        {
            try
            {
                Navigation.PopAsync(true);
            }
            catch (Exception)
            {
            }
        }

        private event FileDownloadedCompletely FileDownloaded;

        private event FileNotDownloaded FileNotDownloaded;

        /// <summary>
        /// Raised with the local path after a downloaded PDF is assigned to the viewer. It is not
        /// raised when a cached file is opened.
        /// </summary>
        public event FileNotDownloaded OpenPdf;

        /// <summary>
        /// Raised with the local path after a downloaded image is assigned to the viewer. It is not
        /// raised for a cached image.
        /// </summary>
        public event OpenImage openImage;

        void OnBackButtonClicked(object sender, System.EventArgs args)
        {
            Navigation.PopAsync(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
			GASCall.Track_App_Page("QRImage Or PDF");
        }

        #region  IShareTextCallback Implementation
        /// <summary>
        /// The shared selection becomes the body, and SharePDFDocumentContent becomes the subject.
        /// </summary>
        void IShareTextCallback.ShareSelectedText(string msg)
        {
            shareText(VRFConstants.SharePDFDocumentContent, msg);
        }

        /// <summary>
        /// The chosen button title, including "Cancel", is passed unchanged to
        /// Helper.Instance.Share, along with an empty text argument.
        /// </summary>
        public async void shareText(string sub,string body)
        {
            string action = await DisplayActionSheet(VRFConstants.SharePDFDocumentContent + "?", "Cancel", null, "Email", "Text");
            Helper.Instance.Share(action, sub, body, "");
        }

        #endregion
    }
}
