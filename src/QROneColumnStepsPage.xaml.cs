/*
 * Shows a quick-reference entry as a numbered, single-column list of steps with a note. The
 * constructor looks in qrmain.OneColumnStepsLists for the entry whose QuickReferenceId equals
 * catId. If none matches, it shows an error alert and pops the page, returning before the header
 * colours are set. Otherwise it sets the title, starts initUI and then colours the headers. initUI
 * builds the rows on a new thread and posts them to the main thread, so the list fills in after
 * the page is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;

namespace ZenreNex
{
    public partial class QROneColumnStepsPage : ContentPage
    {
        public QROneColumnStepsPage(int catId, QRLists qrmain)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Find returns the first entry with this id, or null when there is none.
            var steps = qrmain.OneColumnStepsLists.Find(iterators => iterators.QuickReferenceId == catId);
            if (steps == null)
            {
                DisplayAlert(VRFConstants.QuickReferenceErrorHeader, VRFConstants.QuickReferenceErrorBody, "OK");
                // Posting the pop lets the constructor finish first, so it runs after the page is
                // pushed; the alert is not awaited.
                Device.BeginInvokeOnMainThread(backToView);
                return;
            }
            else
            {
                title.Text = steps.CategoryName;
                // Keeps the title to one line and cuts off any overflow at its end.
                title.NoOflines = 1;
                title.LineBreakMode = LineBreakMode.TailTruncation;
                initUI(qrmain, steps);
            }
            AppSwitcherProperties();

        }
        private void AppSwitcherProperties()
        {
            status_header.BackgroundColor = (ColorCodes.VRF_NavigationBar);
            main_header.BackgroundColor = (ColorCodes.VRF_NavigationBar);
            title.TextColor = (ColorCodes.VRF_NavigationBarText);
            main_header.HeightRequest = (DeviceInfo.navigationBarHeight - 1);
            lineLabel.BackgroundColor = (ColorCodes.VRF_LineLabel);
            evacuation_test_listView_content.BackgroundColor = (ColorCodes.VRF_CellColor);
            background_stack.BackgroundColor = (ColorCodes.VRF_CellColor);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("QR One Column Steps");

        }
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
        void OnBackButtonClicked(object sender, EventArgs args)
        {
            backToView();
        }
        // List Of ItemsSource
        private void initUI(QRLists qrmain, QROneColumnStepsLocal item)
        {
            Thread thr = new Thread(() =>
            {
                // The worker thread waits half a second before building rows; until then the list
                // is empty.
                Thread.Sleep(500);
                {
                    var listOfItems = new List<OneStepViewModel>();
                    // The row number is the index plus one. Three strings give rows 1, 2 and 3,
                    // each value ending in a newline. An empty list gives an empty view.
                    for (int i = 0; i < item.StepsOneColumn.Count; i++)
                    {
                        listOfItems.Add(new OneStepViewModel()
                        {
                            stepCount = (i + 1),
                            stepValue = string.Concat(item.StepsOneColumn[i], "\n"),
                        });
                    }
                    // Controls are set only on the main thread, so binding is posted there once
                    // the list is complete.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        list_view.ItemsSource = listOfItems;
                        columnName.Text = item.FirstColumnTitle;
                        NoteLabel.Text = "Note:";
                        NoteText.Text = item.Notes;
                    });
                }
            });
            thr.Start();
        }
    }
}
