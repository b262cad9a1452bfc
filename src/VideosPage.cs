/*
 * Shows a list of videos, built in code, that is filled from a local database on a background
 * thread and grows as the user scrolls. The database is chosen by app flavour. When it returns
 * nothing, mock videos are shown instead. Each VideosCell reports its item to LoadMore, and
 * reaching the second-to-last row schedules another GetVideoData on the main thread. videoData,
 * pageNo and isFetching are shared between that worker thread, main-thread callbacks and the
 * cells. Tapping a row opens the video in a modal InAppBrowser when the network is up. A cell's
 * share button builds email and text messages. Leaving through the title bar's back action drops
 * the page's references.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using Xamarin.Forms;

namespace ZenreNex
{
	public class VideosPage : ContentPage
	{
		private CustomTitleStackLayout titleStack;

		private double deviceWidth;

		private ListView videosListView;

		private ObservableCollection<VideoTable> videoData = new ObservableCollection<VideoTable>();

		/// <summary>
		/// Page index passed to GetVideosSet. It starts at 1 and advances only when a fetch changes
		/// the number of rows shown.
		/// </summary>
		private int pageNo;

		/// <summary>
		/// Set while a fetch thread runs, so a repeated LoadMore does not start a second one.
		/// </summary>
		private volatile bool isFetching;

		public VideosPage()
		{
			pageNo = 1;
			try
			{
				InitializePage();

                // Every row gets the share handler and a callback that passes the row's VideoTable
                // to LoadMore.
                videosListView = new ListView
                {
                    RowHeight = 126,
                    BackgroundColor = ColorCodes.VRF_CellColor,
                    SeparatorVisibility = SeparatorVisibility.None,
                    ItemTemplate = new Xamarin.Forms.DataTemplate(() => {
                        return new VideosCell(OnActionSheetShareClicked, (obj) =>
                        {
                            LoadMore(obj);
                        }
                        );
                    })
                };
                // Started before Content is assigned. Rows appear only after the worker thread's
                // 500 ms delay and query, so the list is empty at first.
                GetVideoData();

				videosListView.ItemTapped += OnItemTapped;

				StackLayout stackLayout = new StackLayout
				{
					Spacing = 0,
					Children =
					{
						titleStack,
						videosListView
					}
				};
				Content = stackLayout;
            }
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
            try
            {
                // When offline, only the alert is shown, and the selection is not cleared.
                if (!Helper.Instance.isNetworkConnected())
                {
                    await DisplayAlert(VRFConstants.InternetNotConnectedHeader, VRFConstants.InternetNotConnectedBody, "OK");
                }
                else
                {
                    // The video is read from SelectedItem rather than from the tap arguments, then
                    // deselected so it can be tapped again.
                    VideoTable video = (VideoTable)videosListView.SelectedItem;
                    videosListView.SelectedItem = null;
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Videos ListView - Video Player for Video ID :" + video.VideoID.ToString());
                    await Navigation.PushModalAsync(new InAppBrowser(video.VideoUrl, video.VideoTitle), true);
                }
            }
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		public void GetVideoData()
		{
			string databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
			// Set on the calling thread before the worker starts, so a LoadMore that arrives
			// immediately already sees a fetch in progress.
			isFetching = true;
			Thread aThread = new Thread(delegate ()
			{
				Thread.Sleep(500);
				VideoManager videoManager = new VideoManager(databasePath);
				try
				{
					// videoData is replaced, not appended to. The list shows exactly what
					// GetVideosSet returns for the current pageNo.
					videoData = new ObservableCollection<VideoTable>(videoManager.GetVideosSet(pageNo));
					// With no rows, the first pageNo × 10 mock videos are used (pageNo 3 gives up
					// to 30), and pageNo is reset to 1.
					if (videoData == null || videoData.Count == 0 || videoData[0] == null)
					{
						MockData mockData = new MockData();
						videoData = new ObservableCollection<VideoTable>(mockData.GetMockVideos().Take(pageNo * 10));
						pageNo = 1;
					}
					// The list is rebound only when it has no source yet or the row count changed.
					// For example, 10 shown and 20 returned moves pageNo from 2 to 3. If 10 are
					// returned again, pageNo stays the same and the next fetch asks for the same
					// page.
					if (videosListView.ItemsSource == null || videoData.Count != (videosListView.ItemsSource as ObservableCollection<VideoTable>).Count)
					{
						pageNo++;
						if (videoData != null)
						{
							// The page may have been left by back, which drops the list, before this runs.
							Device.BeginInvokeOnMainThread(delegate
							{
								if (videosListView != null)
									videosListView.ItemsSource = videoData;
							});
						}
					}
				}
				catch (Exception ex)
				{
					GASCall.Track_App_Exception(ex.ToString());
					Console.WriteLine("Exception when get video Data" + ex.Message);
				}
				finally
				{
					// isFetching is cleared even after an exception, so later scrolling can start
					// a new fetch.
					videoManager = null;
					isFetching = false;
				}
			});
			aThread.Start();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Registers this page as current while it is visible. OnDisappearing clears it.
			Miscelleneous.CurrentPage = this;
			GASCall.Track_App_Page("Videos List");
		}

		private void InitializePage()
		{
			try
			{
				deviceWidth = ZenreNex.Data.DeviceInfo.deviceWidth;
				BackgroundColor = ColorCodes.VRF_CellColor;
				titleStack = new CustomTitleStackLayout(this, "Videos");
				string databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		/// <summary>
		/// Called by cells as their rows bind. The position check runs on a thread-pool task so the
		/// cell callback returns at once.
		/// </summary>
		public void LoadMore(VideoTable currentVideoData)
		{
			try
			{
				Console.WriteLine("gonna Fetch Data Start");
				Task.Factory.StartNew(delegate
				{
					Console.WriteLine("gonna Fetch Data");
					// Only the second-to-last item triggers a fetch. With fewer than two items
					// there is none, and nothing is fetched.
					if (videoData.Count > 1 && currentVideoData == videoData[videoData.Count - 2])
					{
						Console.WriteLine("Fetching Data");
						// GetVideoData is started from the main thread, but it still does its
						// reading on a new background thread. A request made while a fetch thread
						// still runs is dropped.
						Device.BeginInvokeOnMainThread(delegate
						{
							if (!isFetching)
								GetVideoData();
						});
					}
				});
				Console.WriteLine("gonna Fetch Data End");
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		private async void OnActionSheetShareClicked(object sender, EventArgs e)
		{
			try
			{
				int videoId = (sender as ExtendedButton).autoId;
				// First throws when no loaded video has the button's autoId. The catch below logs
				// that, and nothing is shared.
				VideoTable selectedVideo = videoData.First((VideoTable arg) => arg.VideoID == videoId);
				string action = await DisplayActionSheet("Share video via?", "Cancel", null, "Email", "Text");
				string subject = "Check out this video";
				// The email body is HTML carrying the video title and a link to its URL. The
				// plain-text variant on the next line holds only the URL.
				string body = "<p>I found this video on " + VRFConstants.VRFAndMiniSplitAppName + " app and wanted to share it with you.<br>" + selectedVideo.VideoTitle + "</p><a href=\"" + selectedVideo.VideoUrl + "\">" + selectedVideo.VideoUrl + "</a><p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app : <a href=\"https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8\">https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8</a><br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app : <a href=\"https://play.google.com/store/apps/details?id=PLAY_STORE_PACKAGE_ID\">https://play.google.com/store/apps/details?id=PLAY_STORE_PACKAGE_ID</a></p>";
				string text = "Check out this video : " + selectedVideo.VideoUrl;
				Helper.Instance.Share(action, subject, body, text);
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			Miscelleneous.CurrentPage = null;
			AppHelper.FastCellCache.FlushAllCaches();
			// Teardown happens only when the title bar reports a back navigation. Otherwise the
			// fields are kept so the page can appear again intact. The nulled list is why the
			// main-thread rebind checks videosListView.
			if (titleStack.IsNavigateBack)
			{
				titleStack = null;
				videosListView = null;
				base.Content = null;
				videoData = null;
				GC.Collect();
			}
		}


    }
}
