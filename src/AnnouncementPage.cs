/*
 * Shows a paged list of announcements read from a local database, with mock announcements as a
 * fallback, and lets each one be opened or shared. The constructor builds the title bar and list,
 * then calls GetAnnouncementData. That method loads page pageNo on a background thread and posts
 * the resulting collection to the list on the UI thread. Each cell receives LoadMore, which asks
 * for the next page once the second-to-last row's cell calls it. The shared state is
 * announcementData, pageNo and isFetching, and every fetch replaces announcementData rather than
 * appending to it.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ZenreNex
{
	public class AnnouncementPage : ContentPage
	{
		CustomTitleStackLayout titleStack;
		double deviceWidth;
		ListView announcementListView;
		/// <summary>
		/// Replaced as a whole by each fetch. The share handler searches this collection by
		/// AnnouncementID, so it reflects the most recent fetch.
		/// </summary>
		ObservableCollection<ZenreNex.Data.BL.AnnouncementTable> announcementData=new ObservableCollection<ZenreNex.Data.BL.AnnouncementTable>();
		/// <summary>
		/// Page passed to GetAnnouncementSet. It advances only when a fetch changes the list's row
		/// count, so a fetch that brings no new rows leaves the same page to be requested again.
		/// </summary>
		int pageNo = 1;
		// Set while a fetch thread runs, so a repeated LoadMore does not start a second one.
		volatile bool isFetching;
		public AnnouncementPage()
		{
			try
			{
				InitializePage();
				announcementListView = new ListView { RowHeight = 126 };
				announcementListView.BackgroundColor = ColorCodes.VRF_CellColor;
				announcementListView.SeparatorVisibility= SeparatorVisibility.None;
				// Every cell gets the share handler and the paging callback, so cells can reach
				// this page's state without holding a reference to it.
				announcementListView.ItemTemplate = new DataTemplate (() => new AnnouncementCellAndroid (OnActionSheetShareClicked, LoadMore));
				// The fetch runs on its own thread and posts its result later, so it can start
				// before the list is placed in Content.
				GetAnnouncementData();
				announcementListView.ItemTapped += OnItemTapped;
				var content = new StackLayout { Spacing = 0};
				content.Children.Add (titleStack);
				content.Children.Add (announcementListView);
				Content = content;
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}

		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Registers this page as the current one. OnDisappearing clears it again.
			Miscelleneous.CurrentPage = this;
			GASCall.Track_App_Page("Announcements List");
		}
		public void LoadMore(ZenreNex.Data.BL.AnnouncementTable currentAnnouncementData)
		{
			try{
			Task.Factory.StartNew(() => 
				{
					Console.WriteLine("gonna Fetch Data");
					// Load the next page only when the cell for the second-to-last item asks. That
					// gives the fetch a one-row head start before the user reaches the end. A list
					// of one item has no second-to-last item and asks for nothing.
					if(announcementData.Count > 1 && currentAnnouncementData==announcementData[announcementData.Count-2])
					{
						Console.WriteLine("Fetching Data");
						// The refetch has to be started from the UI thread because
						// GetAnnouncementData reads announcementListView.ItemsSource. A request
						// made while a fetch thread still runs is dropped.
						Device.BeginInvokeOnMainThread(()=>{if(!isFetching) GetAnnouncementData();});
					}
				});
			}
			catch(Exception ex){
				GASCall.Track_App_Exception(ex.ToString());
			}
		}
		/// <summary>
		/// Reads SelectedItem rather than the event's item. Once the push completes, the selection
		/// is cleared so the row does not stay highlighted.
		/// </summary>
		async void OnItemTapped(object sender,ItemTappedEventArgs e)
		{
			try{
			ZenreNex.Data.BL.AnnouncementTable currentAnoounceData=(ZenreNex.Data.BL.AnnouncementTable)announcementListView.SelectedItem;
			GASCall.Track_App_Event (GAEventCategory.PageNavigation, "Announcement ListView - Announcement Details Page for Announcement ID :" + currentAnoounceData.AnnouncementID.ToString ());
			await Navigation.PushAsync(new AnnouncementDetailsPage(currentAnoounceData));
			announcementListView.SelectedItem = null;
			}
			catch(Exception ex){
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		void InitializePage()
		{
			try{
			deviceWidth = ZenreNex.Data.DeviceInfo.deviceWidth;
			this.BackgroundColor = ColorCodes.VRF_CellColor;
			titleStack = new CustomTitleStackLayout(this, "Announcements", false,false,false);
			}
			catch(Exception ex){
				GASCall.Track_App_Exception(ex.ToString());
			}
		}
		public void GetAnnouncementData()
		{
			// The database path is fixed here, before the worker thread starts.
			var database_path = App.isVRFApplication ? Data.VRFDataConstants.VRFDatabasePath : Data.VRFDataConstants.MSDatabasePath;
			// Set on the calling thread before the thread starts, so a LoadMore that arrives in
			// the gap already sees a fetch in progress.
			isFetching = true;
			System.Threading.Thread announcementGetDataThread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>{
				System.Threading.Thread.Sleep(500);
				Data.AnnouncementManager announcementManager=new Data.AnnouncementManager(database_path);
				try{

					announcementData = new ObservableCollection<Data.BL.AnnouncementTable>(announcementManager.GetAnnouncementSet(pageNo));
					// An empty result, or a null first element, switches to mock data. The mock
					// branch takes the first pageNo*10 items and resets paging. For example, at
					// page 3 it takes up to 30 mock items, pageNo becomes 1, and the increment
					// below makes it 2.
					if(announcementData == null || announcementData.Count == 0 || announcementData[0]==null)
					{
						Data.MockData mock=new Data.MockData();
						announcementData = new ObservableCollection<Data.BL.AnnouncementTable>(mock.GetMockAnnouncements().Take(pageNo*10));
						pageNo = 1;
					}
					// Publishes only when the list has no source yet or the row count differs. An
					// equal count is treated as no new data.
					if(announcementListView.ItemsSource == null || announcementData.Count != (announcementListView.ItemsSource as ObservableCollection<Data.BL.AnnouncementTable>).Count)
					{
						pageNo = pageNo + 1;
						if(announcementData != null){
							// The assignment to ItemsSource is posted to the main thread because
							// this code runs on a worker thread. By then the page may have been left
							// by back, which drops the list.
							Device.BeginInvokeOnMainThread(()=>{if(announcementListView != null) announcementListView.ItemsSource = announcementData;});
						}
					}
				}
				catch (Exception ex)
				{
					GASCall.Track_App_Exception(ex.ToString());
					Console.WriteLine("Exception when get announcement Data" + ex.Message);
				}finally
				{
					announcementManager = null;
					// Cleared in finally, so an exception during the fetch does not block later
					// LoadMore requests.
					isFetching = false;
				}
			}));
			announcementGetDataThread.Start ();

		}

		async void OnActionSheetShareClicked(object sender, EventArgs e)
		{
			string result;
			try
			{
				result = await DisplayActionSheet("Share via?", "Cancel", null, new string[] { "Email", "Text" });
				// The sender must be an ExtendedButton whose autoId matches an AnnouncementID in
				// the current collection. If nothing matches, First throws, and the exception is
				// logged below. The chosen action-sheet result, including Cancel, is passed on to
				// Share unchanged.
				var autoId = (sender as ExtendedButton).autoId;
				ZenreNex.Data.BL.AnnouncementTable announcementData = this.announcementData.First(arg => autoId == arg.AnnouncementID);

				string title = string.Empty;
				string body = string.Empty;
				string subject = string.Empty;
				string link = string.Empty;
				// The web link is used only if it has at least 10 characters. Otherwise the PDF
				// reference is shared.
				if (!string.IsNullOrEmpty(announcementData.AnnouncementLink) && announcementData.AnnouncementLink.Length >= 10)
				{
					link = announcementData.AnnouncementLink;

				}
				else
				{
					link = announcementData.AnnouncementPdf;
				}

				title = announcementData.AnnouncementTitle;
				body = "<p>I found this " + VRFConstants.VRFAndMiniSplitAppName + " announcement on " + VRFConstants.VRFAndMiniSplitAppName + " app and wanted to share it with you.</p>"
					+ "<a href=\"" + link + "\">" + link + "</a>"
					+ "<p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app:"
					+ "<a href=\"https://itunes.apple.com/us/app/zenrenex/id916090359?mt=8\">https://itunes.apple.com/us/app/zenrenex/id916090359?mt=8</a>"
					+ "<br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:"
					+ "<a href=\"https://play.google.com/store/apps/details?id=com.sytanix.vrf\">https://play.google.com/store/apps/details?id=com.sytanix.vrf</a>"
					+ "</p>";
				subject = VRFConstants.VRFAndMiniSplitAppName + " announcement : " + link;
				Helper.Instance.Share(result, title, body, subject);
			}
			catch(Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}
		/// <summary>
		/// Scales from a 667-point reference height. For example, 40 on a device height of 1334
		/// gives 80.
		/// </summary>
		public double SizeHeight(double controlHeight)
		{

			controlHeight = (controlHeight / 667d) * ZenreNex.Data.DeviceInfo.deviceHeight;

			return controlHeight;

		}

		/// <summary>
		/// Scales from a 375-point reference width. For example, 90 on a device width of 750 gives
		/// 180.
		/// </summary>
		public double SizeWidth(double controlWidth)
		{

			controlWidth = (controlWidth / 375d) * ZenreNex.Data.DeviceInfo.deviceWidth;

			return controlWidth;

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			Miscelleneous.CurrentPage = null;
			AppHelper.FastCellCache.FlushAllCaches();
			// Teardown happens only when the title bar reports back navigation. When a detail page
			// is pushed on top, the list and data are kept for the return.
			if(titleStack.IsNavigateBack)
			{
				announcementListView = null;
				titleStack = null;
				announcementData = null;
				Content = null;
				GC.Collect ();
			}

		}
	}
}
