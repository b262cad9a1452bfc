/*
 * Lists every quick-reference category, most recently updated first, and opens a detail page for
 * the tapped row. The QRLists is loaded once in the constructor. That same object is passed with
 * the row's QuickReferenceId to the one-column, two-column or image/PDF page, so each detail page
 * searches the data already loaded here instead of fetching it again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;

namespace ZenreNex
{
    public partial class QRMasterPage : ContentPage
    {
        /// <summary>
        /// Loaded once per page instance. It is shared with every detail page opened from this
        /// list.
        /// </summary>
        private QRLists QRMainList;

        public QRMasterPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            QRMainList = Helper.Instance.GetAllQRs();

            // Sorting by UpdatedDate descending puts the newest category at the top.
            var sortedQRs = QRMainList.categories.OrderByDescending(a => a.UpdatedDate);
            var listItems = new ObservableCollection<QRCategoryTable>(sortedQRs);
            listview.ItemsSource = listItems;
            title.Text = VRFConstants.QRPage;
            title.LineBreakMode = LineBreakMode.TailTruncation;
			AppSwitcherProperties();
        }

		void AppSwitcherProperties()
		{
			status_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
			main_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
			title.TextColor = ColorCodes.VRF_NavigationBarText;
            qr_category_content.BackgroundColor = ColorCodes.VRF_Brown;
            listview.BackgroundColor = ColorCodes.VRF_Brown;
            BackgroundColor = ColorCodes.VRF_Brown;
            // The header is one unit shorter than DeviceInfo.navigationBarHeight, matching the
            // other quick-reference pages.
            main_header.HeightRequest = DeviceInfo.navigationBarHeight-1;
			lineLabel.BackgroundColor = ColorCodes.VRF_LineLabel;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
			GASCall.Track_App_Page("QR Master");
        }

        void OnBackButtonClicked(object sender, System.EventArgs args)
        {
            Navigation.PopAsync(true);
        }

        void QR_Category_Click(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below fires this handler again with null, and this check ends
            // that second call. Clearing also lets the same row be tapped again.
            if (e.SelectedItem == null) return;
            var temp = e.SelectedItem as QRCategoryTable;
            var list = sender as ListView;
            list.SelectedItem = null;

            // The match is exact and case-sensitive. A category with any other value leaves the
            // user on this page.
            switch (temp.QuickReferenceCategory)
            {
                case "Onestepcolumn":
                    Navigation.PushAsync(new QROneColumnStepsPage(temp.QuickReferenceId,QRMainList), true);
                    break;
                case "Twostepcolumn":
                    Navigation.PushAsync(new QRTwoColumnStepsPage(temp.QuickReferenceId,QRMainList), true);
                    break;
                case "ImagePdfcolumn":
                    Navigation.PushAsync(new QRImageOrPdfPage(temp.QuickReferenceId,QRMainList), true);
                    break;
            }
        }
    }
}
