/*
 * Shows one announcement as a page with a title bar, a progress strip, a header (image, title,
 * date, Share button) and an embedded viewer for the announcement's web link or PDF. The
 * constructor picks the viewer source. A link of at least 10 characters is loaded directly.
 * Otherwise a PDF is taken from the temp folder if it is already there, or downloaded through
 * DownloadHelper with progress, completion and failure handlers. The progress bar lives in gridPdf
 * and is created and torn down by the ProgressBar* methods, which share the progressBar, gridPdf
 * and isProgressStop fields. Share builds an HTML email body and a plain-text message and hands
 * both to Helper.Instance.Share.
 */
using System;
using Xamarin.Forms;
using ZenreNex.Data.BL;
using ZenreNex.Data;

namespace ZenreNex
{
    public class AnnouncementDetailsPage : ContentPage
    {
        /// <summary>
        /// Built in InitializePage, which must run before the layout below is assembled;
        /// OnDisappearing reads IsNavigateBack from it.
        /// </summary>
        CustomTitleStackLayout titleStack;
        StackLayout contentStack;
        double deviceWidth;
        /// <summary>
        /// Announcement passed to the constructor; its link, PDF path, title, image and date drive
        /// both the viewer and sharing.
        /// </summary>
        AnnouncementTable announcementData;
        /// <summary>
        /// Non-null only while a bar is on screen; every hide path aborts its "SetProgress"
        /// animation, nulls it and clears gridPdf, so ProgressBarShow can later rebuild it.
        /// </summary>
        CustomProgressBar progressBar;
        /// <summary>
        /// One-cell grid that holds only the progress bar, so clearing its children removes the
        /// bar.
        /// </summary>
        Grid gridPdf;
        /// <summary>
        /// Set true only when the PDF branch is taken, false when a web link is loaded.
        /// </summary>
        public bool isAnnouncementPdf = false;
        /// <summary>
        /// Last fraction reported by the download, mirrored into the bar while one exists.
        /// </summary>
        public float downloadProgress = 0.0f;
        /// <summary>
        /// Once set by ProgressBarStopAndHide it stays set; it switches ProgressBarStart's
        /// animation from linear progress to easing toward 0.95 and then teardown.
        /// </summary>
        bool isProgressStop = false;

        /// <summary>
        /// Handed to DownloadHelper.DownloadFile; the handlers are attached in the constructor just
        /// before the call.
        /// </summary>
        event FileDownloadedCompletely FileDownloaded;
        event FileNotDownloaded FileNotDownloaded;
        event FileDownloadingProgress FileDownloadingProgress;
        /// <summary>
        /// Raised with the local file path once a PDF download finishes.
        /// </summary>
        public event FileDownloadedSoLoadUrl OpenPdf;

        public AnnouncementDetailsPage(AnnouncementTable announcementData)
        {
            // Any exception here is only reported through GASCall, so on failure the page may be
            // left with no Content.
            try
            {
                // Stored before InitializePage, which reads the title from it.
                this.announcementData = announcementData;
                InitializePage();
                Image announcementImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 130,
                    HeightRequest = 100,
                    Source = announcementData.AnnouncementImage
                };

                // NoOflines = 4 with a fixed height of 80 caps long titles to the space left
                // beside the image.
                ExtendedLabel lblTitle = new ExtendedLabel
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start,
                    HeightRequest = 80,
                    NoOflines = 4,
                    Text = announcementData.AnnouncementTitle,
                };
                // Formats the date as abbreviated month, two-digit day and four-digit year.
                ExtendedLabel lblDate = new ExtendedLabel
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_RedColor,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = announcementData.AnnouncementDate.ToString("MMM dd, yyyy"),
                };

                ExtendedButton shareBtn = new ExtendedButton
                {
                    Text = "Share",
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_WhiteTextColor,
                    BackgroundColor = ColorCodes.VRF_RedColor,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 35,
                    WidthRequest = 100,
                    
                };
                shareBtn.Clicked += OnActionSheetShareClicked;
                StackLayout imageLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 5, 5, 5),
                    Children =
                        {
                            announcementImage,
                        }
                };

                // The inner grid puts the title across both columns of row 0, using left 0, right
                // 2, top 0 and bottom 1, with the date in column 0 and the Share button in column
                // 1 of row 1.
                var titleAndDetailLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(5, 5, 5, 5),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new Grid
                        {
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            BackgroundColor = Color.Transparent,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            RowDefinitions  =
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                            },
                            ColumnDefinitions  =
                            {
                                new ColumnDefinition { Width = GridLength.Star },
                                new ColumnDefinition { Width = GridLength.Star }
                            },

                            Children =
                            {
                                {
                                    new StackLayout
                                    {
                                        VerticalOptions = LayoutOptions.StartAndExpand,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Children =
                                        {
                                            lblTitle,
                                        }
                                    }, 0, 2, 0, 1
                                },
                                {lblDate, 0, 1},
                                {shareBtn, 1, 1},
                            }
                        }, }
                };
                var headerStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = ColorCodes.VRF_CellColor,
                    Spacing = 0,
                    Children =
                    {
                        imageLayout,
                        titleAndDetailLayout,
                    }
                };
                // Must exist before ProgressBarShow is called below, because the bar is added to
                // its cell 0,0.
                gridPdf = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = deviceWidth,
                    RowDefinitions  =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions  =
                    {
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // Gives the viewer the height left after the status bar, navigation bar, the
                // 100-unit image, 20 units of spacing and a scaled 15. For example, a 667 height
                // with bars of 20 and 44 leaves 667 - (20 + 44 + 100 + 20 + 15) = 468.
                double totalHeight = DeviceInfo.deviceHeight - (DeviceInfo.statusBarHeight + DeviceInfo.navigationBarHeight + announcementImage.HeightRequest + 20 + SizeHeight(15));
                CustomPdfViewerDroid descriptionView = new CustomPdfViewerDroid()
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Transparent,
                    HeightRequest = totalHeight,
                    WidthRequest = deviceWidth,
                };

                // Gives the viewer a delegate it can call to end the progress bar;
                // ProgressBarStopAndHide only sets the stop flag unless the bar has already
                // reached 0.95.
                descriptionView.progressBarStop = ProgressBarStopAndHide;

                // Offline, no bar is shown and no Uri is set, so the viewer stays empty;
                // OnAppearing shows the no-internet alert.
                if (Helper.Instance.isNetworkConnected())
                {
                    ProgressBarShow();
                    // A link shorter than 10 characters is treated as absent, and the PDF field is
                    // used instead; the Share handler applies the same rule.
                    if (!string.IsNullOrEmpty(announcementData.AnnouncementLink) && announcementData.AnnouncementLink.Length >= 10)
                    {
                        progressBar.Progress = 0;
                        isAnnouncementPdf = false;
                        descriptionView.Uri = announcementData.AnnouncementLink;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(announcementData.AnnouncementPdf))
                        {
                            // The check is case-insensitive and only asks whether ".pdf" appears
                            // anywhere in the path.
                            if (announcementData.AnnouncementPdf.ToLower().Contains(".pdf"))
                            {
                                isAnnouncementPdf = true;
                                string file_Name = Helper.Instance.getFileName(announcementData.AnnouncementPdf);
                                // A cached copy in the temp folder is shown at once and the bar is
                                // removed without downloading again.
                                if (Helper.Instance.TempPDFExists(file_Name))
                                {
                                    descriptionView.Uri = Helper.Instance.GetFullTempPdfFilePath(file_Name);
                                    ProgressBarHide();
                                }
                                else
                                {
                                    // The bar may already be nulled by a hide call, hence the null
                                    // check; downloadProgress still records the value.
                                    FileDownloadingProgress += (percentage) =>
                                      {
                                          downloadProgress = percentage;
                                          if (progressBar != null)
                                          {
                                              progressBar.Progress = downloadProgress;
                                          }
                                      };
                                    // Points the viewer at the saved file, ends the bar and then
                                    // raises OpenPdf with the same path.
                                    FileDownloaded += () =>
                                    {
                                        Helper.Instance.hideProgress();
                                        string filePath = Helper.Instance.GetFullTempPdfFilePath(file_Name);
                                        descriptionView.Uri = filePath;
                                        ProgressBarStopAndHide();
                                        OpenPdf(filePath);
                                    };
                                    // ProgressBarStopAndHide alone would leave a bar below 0.95 on
                                    // screen, so ProgressBarHide follows to remove it
                                    // unconditionally.
                                    FileNotDownloaded += (msg) =>
                                     {
                                         Helper.Instance.hideProgress();
                                         ProgressBarStopAndHide();
                                         ProgressBarHide();
                                         DisplayAlert("Error", "Announcement Pdf Error", "Ok");
                                     };
                                    // The file is saved under the name derived from the PDF path
                                    // into the temp documents folder, the same place TempPDFExists
                                    // checks.
                                    DownloadHelper.DownloadFile(announcementData.AnnouncementPdf, file_Name, Helper.Instance.getTempDocumentsPath(), FileDownloaded, FileNotDownloaded, FileDownloadingProgress);
                                }
                            }
                            else
                            {
                                ProgressBarHide();
                                DisplayAlert("Error", "Announcement Pdf Error", "Ok");
                            }
                        }
                        else
                        {
                            ProgressBarHide();
                        }
                    }
                }
                 
                // Stack order is title bar, progress strip, header, then viewer, so the bar
                // appears between the title and the header.
                contentStack = new StackLayout
                {
                    Spacing = 0,
                    Padding = Miscelleneous.CommonPadding(left: 0, top: 0, right: 0, bottom: 10),
                    Children =
                    {
                        titleStack,
                        gridPdf,
                        headerStack,
                        descriptionView
                    }
                };
                Content = contentStack;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        /// <summary>
        /// A value of exactly 1 removes the bar; any other value shows it (creating it if needed)
        /// and sets its progress directly.
        /// </summary>
        public void ProgressChange(double percentage)
        {
            try
            {
                if (percentage == 1)
                {
                    ProgressBarHide();
                }
                else
                {
                    ProgressBarShow();
                    progressBar.Progress = percentage;
                }

            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Records the page view and warns when offline, each time the page appears and not only
        /// the first time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("Announcement Details");
            if (!Helper.Instance.isNetworkConnected())
            {
                DisplayAlert(VRFConstants.InternetNotConnectedHeader, VRFConstants.InternetNotConnectedBody, "OK");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Teardown runs only when the title bar reports backward navigation; otherwise the
            // page keeps its views. The animation is aborted before nulling so no further frames
            // touch the bar.
            if (titleStack.IsNavigateBack)
            {
                if (progressBar != null)
                {
                    if (progressBar.AnimationIsRunning("SetProgress"))
                    {
                        progressBar.AbortAnimation("SetProgress");

                    }
                    progressBar = null;
                }

                gridPdf = null;
                titleStack = null;
                contentStack = null;
                Content = null;
                // Forces a collection after dropping the references to the page's views.
                GC.Collect();
            }
        }

        /// <summary>
        /// Starts an animation of about 8 seconds with a 480 ms rate and linear easing. Before the
        /// stop flag, progress follows the animation value and is capped at 0.95. After the flag,
        /// each frame closes a tenth of the remaining gap, such as 0.5 to 0.55 to 0.595, until
        /// 0.95, when the bar is torn down.
        /// </summary>
        public void ProgressBarStart()
        {
            try
            {
                progressBar.Animate("SetProgress",
                        (double arg) =>
                        {
                            if (isProgressStop)
                            {
                                // Moves one tenth of the way toward 1, so the bar keeps creeping
                                // forward after loading ends instead of jumping.
                                progressBar.Progress = progressBar.Progress + (1 - progressBar.Progress) / 10;
                            }
                            else
                                progressBar.Progress = arg;

                                if (progressBar.Progress >= 0.95)
                            {
                                    progressBar.Progress = 0.95;
                                if (isProgressStop)
                                    ProgressBarStopAndHideProcess();

                            }

                        }, 480, 8000, Easing.Linear);
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Ends the bar only if it has already reached 0.95; otherwise the flag lets
        /// ProgressBarStart's callback finish the job once it gets there.
        /// </summary>
        public void ProgressBarStopAndHide()
        {
            isProgressStop = true;
            if (progressBar != null && progressBar.Progress >= 0.95)
            {
                ProgressBarStopAndHideProcess();

            }
        }

        /// <summary>
        /// Same teardown as ProgressBarHide. Nulling progressBar stops later progress updates from
        /// touching the removed view.
        /// </summary>
        public void ProgressBarStopAndHideProcess()
        {
            try
            {
                if (progressBar != null)
                {
                    if (progressBar.AnimationIsRunning("SetProgress"))
                    {
                        progressBar.AbortAnimation("SetProgress");

                    }
                    progressBar = null;
                    gridPdf.Children.Clear();
                }
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }

        }

        /// <summary>
        /// Creates the bar only if none exists, so repeated calls from ProgressChange or the
        /// constructor do not stack bars.
        /// </summary>
        public void ProgressBarShow()
        {
            try
            {
                if (progressBar != null)
                {
                    return;
                }

                progressBar = new CustomProgressBar();
                // Sized to the full device width, and to a height of 5 scaled by SizeHeight.
                progressBar.WidthRequest = DeviceInfo.deviceWidth;
                progressBar.HeightRequest = SizeHeight(5);
                progressBar.HorizontalOptions = LayoutOptions.Center;
                progressBar.VerticalOptions = LayoutOptions.Center;
                progressBar.Margin = 0;
                gridPdf.Children.Add(progressBar, 0, 0);
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        public void ProgressBarHide()
        {
            try
            {
                if (progressBar != null)
                {
                    if (progressBar.AnimationIsRunning("SetProgress"))
                    {
                        progressBar.AbortAnimation("SetProgress");

                    }

                    progressBar = null;
                    gridPdf.Children.Clear();
                }
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Must run first in the constructor: it sets deviceWidth, which gridPdf and the viewer
        /// use, and builds titleStack. It falls back to "Announcements" when there is no
        /// announcement or its title is null or empty.
        /// </summary>
        void InitializePage()
        {
            try
            {
                deviceWidth = DeviceInfo.deviceWidth;
                BackgroundColor = ColorCodes.VRF_CellColor;

                string title = string.Empty;

                if (announcementData == null || announcementData.AnnouncementTitle == null || announcementData.AnnouncementTitle.Length == 0)
                    title = "Announcements";
                else
                    title = announcementData.AnnouncementTitle;

                titleStack = new CustomTitleStackLayout(this, title, false, false, false);
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Whatever the action sheet returns, including Cancel, is passed on as the share type;
        /// Helper.Instance.Share decides what to do with it.
        /// </summary>
        async void OnActionSheetShareClicked(object sender, System.EventArgs e)
        {
            try
            {
                var action = await DisplayActionSheet("Share via?", "Cancel", null, new string[] { "Email", "Text" });
                string type = action;
                string subject = string.Empty;
                string body = string.Empty;
                string description = string.Empty;
                string link = string.Empty;

                // Shares the web link when it passes the same 10-character test as the viewer,
                // otherwise the PDF path, whatever it contains.
                if (!string.IsNullOrEmpty(announcementData.AnnouncementLink) && announcementData.AnnouncementLink.Length >= 10)
                {
                    link = announcementData.AnnouncementLink;
                }
                else
                {
                    link = announcementData.AnnouncementPdf;
                }
                subject = announcementData.AnnouncementTitle;
                // HTML body for email: an intro sentence, the link as an anchor, then download
                // links for the iOS and Android apps.
                body = "<p>I found this " + VRFConstants.VRFAndMiniSplitAppName + " announcement on " + VRFConstants.AppName + " app and wanted to share it with you.</p>" +
                        "<a href=\"" + link + "\">" + link + "</a>" +
                        "<p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app:" + "<a href=\"https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8\">https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8</a>" +
                        "<br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:" + "<a href=\"https://play.google.com/store/apps/details?id=com.sytanix.vrf\">https://play.google.com/store/apps/details?id=com.sytanix.vrf</a></p>";
               
                // Plain-text alternative passed as the description argument, with the app name
                // followed by the link.
                description = VRFConstants.VRFAndMiniSplitAppName + " announcement :" + link;
                Helper.Instance.Share(type, subject, body, description);
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Scales a height from a 667-unit reference screen, so SizeHeight(15) on a 1334-high
        /// device gives 30.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            controlHeight = (controlHeight / 667) * DeviceInfo.deviceHeight;
            return controlHeight;
        }

        /// <summary>
        /// Scales a width from a 375-unit reference screen, so SizeWidth(100) on a 750-wide device
        /// gives 200.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            controlWidth = (controlWidth / 375) * DeviceInfo.deviceWidth;
            return controlWidth;
        }
        

        /// <summary>
        /// Asks for Email or Text and shares the given subject and body with an empty description;
        /// as in the Share handler, the raw action-sheet result is passed on as the type.
        /// </summary>
        public async void shareText(string sub,string body)
        {
           
            var action = await DisplayActionSheet(VRFConstants.SharePDFDocumentContent + "?", "Cancel", null, new string[] { "Email", "Text" });


            string type = action;
            Helper.Instance.Share(type, sub, body,"");
        }

    }
}
