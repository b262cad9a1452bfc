/*
 * Shows a quick-reference entry as numbered steps with two columns of text, each under its own
 * header, plus a note. The constructor finds the entry in qrmain.TwoColumnStepsLists by
 * QuickReferenceId. When none matches, it alerts and pops the page without colouring the headers.
 * Otherwise it sets the title, starts initUI and applies the colours. initUI waits half a second
 * on a new thread, turns each step pair into a row, then switches to the main thread to set both
 * headers, the item source and the note. The back button pops directly instead of going through
 * backToView.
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
    public partial class QRTwoColumnStepsPage : ContentPage
    {
        public QRTwoColumnStepsPage(int id, QRLists qrmain)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Find gives the first match only, or null when no entry has this id.
            var steps = qrmain.TwoColumnStepsLists.Find(iterators => iterators.QuickReferenceId == id);
            if (steps == null)
            {
                // DisplayAlert is not awaited; the pop in backToView is posted, so it runs once
                // the page has been pushed, while the alert shows.
                DisplayAlert(VRFConstants.QuickReferenceErrorHeader, VRFConstants.QuickReferenceErrorBody, "OK");
                Device.BeginInvokeOnMainThread(backToView);
                return;
            }
            else
            {
                title.Text = steps.CategoryName;
                // The title stays on one line, with any overflow cut off at its end.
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
        private void backToView()
        {
            try
            {
                // Pops with animation; any exception thrown by this call is caught and ignored.
                Navigation.PopAsync(true);
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("QR Two Column Steps");

        }
        void OnBackButtonClicked(object sender, EventArgs args)
        {
            Navigation.PopAsync(true);
        }
        // List Of ItemsSource
        private void initUI(QRLists qrmain, QRTwoColumnStepsLocal item)
        {
            Thread thr = new Thread(() =>
            {
                // This half-second pause runs on the worker thread, so the page shows with an
                // empty list while it lasts.
                Thread.Sleep(500);
                {
                    var listOfItems = new List<TwoStepViewModel>();
                    {
                        // Pairs ("A","B") and ("C","D") become rows 1 and 2, with values
                        // "A\n","B\n" and "C\n","D\n". No steps gives an empty list.
                        for (int i = 0; i < item.Steps.Count; i++)
                        {
                            listOfItems.Add(new TwoStepViewModel()
                            {
                                stepCount = (i + 1),
                                column1value = string.Concat(item.Steps[i].column1, "\n"),
                                column2value = string.Concat(item.Steps[i].column2, "\n"),
                            });
                        }
                    }
                    // Both headers, the rows and the note are set together on the main thread,
                    // after the whole list is built.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        column1header.Text = item.FirstColumnTitle;
                        column2header.Text = item.SecondColumnTitle;
                        list_view.ItemsSource = listOfItems;
                        NoteLabel.Text = "Note:";
                        NoteText.Text = item.Notes;
                    });
                }
            });
            thr.Start();
        }
    }
}
