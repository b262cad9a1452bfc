/*
 * Lists the user's downloaded documents, lets each row be opened, shared, deleted or downloaded,
 * and offers a title search with a stored query history. MyLibraryViewModel wraps one stored
 * document record with button labels and busy and progress flags, and most of its setters raise
 * PropertyChanged so bound rows refresh. MyLibraryPage loads rows from Helper on a worker thread
 * into my_lib_list and binds a new ObservableCollection to the list view, and it reloads whenever
 * Helper raises its pdf-downloaded event. Search mode works by toggling which header and content
 * views are visible, binding a filtered copy of my_lib_list, and putting back missing rows when
 * the query is cleared or cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenreNex.Data;
using Xamarin.Forms;
using System.IO;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System.Threading;

namespace ZenreNex
{
    /// <summary>
    /// Row model for one document. Document, DocumentTitleShow, DownloadedDate, ButtonWidth and
    /// ProgressBarWidth raise no change notification, so changing them after a row is bound does
    /// not update the view. The other public properties do raise it.
    /// </summary>
    public class MyLibraryViewModel : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null test, so an unsubscribe between the
        /// test and the call cannot make the call hit null. Every setter here passes nameof
        /// explicitly, so CallerMemberName only matters when no name is given.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

        }
        /// <summary>
        /// The stored record. DocumentLink gives the local file name, DocumentTitle is matched and
        /// sorted by search, and UpdatedDate goes to the viewer as a string.
        /// </summary>
        public DownloadedDocumentsTable Document { get; set; }
        string _documenttitleShow;
        public string DocumentTitleShow { get { return _documenttitleShow; } set { _documenttitleShow = value; } }
        bool _button2Enabled;
        bool _isUpdating;
        /// <summary>
        /// DocsButtonAct sets this to true when a download starts, and sets it back to false in
        /// either download callback.
        /// </summary>
        public bool isUpdating
        {
            get { return _isUpdating; }
            set
            {
                _isUpdating = value;
                OnPropertyChanged(nameof(isUpdating));
            }
        }
        public string DownloadedDate { get; set; }

        /// <summary>
        /// Backed by _isUpdateAvailable, which is declared at the end of the class.
        /// </summary>
        public bool UpdateAvailable
        {
            get { return _isUpdateAvailable; }
            set
            {
                _isUpdateAvailable = value;
                OnPropertyChanged(nameof(UpdateAvailable));
            }
        }
        string _button1;
        string _button2;
        string _button3;
        float _updatingProgress;
        public float updatingProgress
        {
            get { return _updatingProgress; }
            set
            {
                _updatingProgress = value;
                OnPropertyChanged(nameof(updatingProgress));
            }
        }
        /// <summary>
        /// The download-success callback sets this to VRFConstants.OpenButton once the file has
        /// arrived.
        /// </summary>
        public string Button1
        {
            get { return _button1; }
            set
            {
                _button1 = value;
                OnPropertyChanged(nameof(Button1));
            }
        }
        public bool Button2Enabled { get { return _button2Enabled; } set { _button2Enabled = value; OnPropertyChanged(nameof(Button2Enabled)); } }
        public string Button2
        {
            get { return _button2; }
            set
            {
                _button2 = value;
                OnPropertyChanged(nameof(Button2));
            }
        }
        public string Button3
        {
            get { return _button3; }
            set
            {
                _button3 = value;
                OnPropertyChanged(nameof(Button3));
            }
        }
        public int ButtonWidth { get; set; }
        public int ProgressBarWidth { get; set; }
        bool _isUpdateAvailable;
    }

    public partial class MyLibraryPage : ContentPage
    {
        /// <summary>
        /// The full, unfiltered row list. buildMyDocs replaces it wholesale, search filters from it
        /// and restores from it, and delete removes rows from it.
        /// </summary>
        List<MyLibraryViewModel> my_lib_list = new List<MyLibraryViewModel>();
        /// <summary>
        /// buildMyDocs assigns the same list instance here, not a copy.
        /// </summary>
        List<MyLibraryViewModel> old_my_lib_list;
        /// <summary>
        /// Backs the history list view. setupSearch clears it and refills it from storage, and
        /// updateSearchHistories appends to it.
        /// </summary>
        ObservableCollection<SearchHistory> searchHistories = new ObservableCollection<SearchHistory>();
        /// <summary>
        /// DocsButtonAct reassigns both events on every download, so these fields hold only the
        /// latest pair of handlers.
        /// </summary>
        event FileDownloadedCompletely PdfDownloaded;
        event FileNotDownloaded PdfNotDownloaded;

        public MyLibraryPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            title.Text = VRFConstants.MyDocsPage;
            // The document view is shown right away, while the list itself fills in later from the
            // worker thread started by buildMyDocs.
            showDocsEachView();
            BackgroundColor = ColorCodes.VRF_Brown;
            buildMyDocs();
            // Removing before adding keeps this page from being subscribed twice. A handler
            // belonging to another page instance is a different delegate, so this line does not
            // remove it.
            Helper.Instance.pdfDownlodedEvent -= new PdfDowloadedHandler(pdfDownloaded);
            Helper.Instance.pdfDownlodedEvent += new PdfDowloadedHandler(pdfDownloaded);
            Helper.Instance.verifyFilesExits();
            AppSwitcherProperties();
        }

        /// <summary>
        /// Applies the theme colours to every header and pane. The main header's height is set to
        /// one less than DeviceInfo.navigationBarHeight.
        /// </summary>
        private void AppSwitcherProperties()
        {
            status_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            main_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            title.TextColor = ColorCodes.VRF_NavigationBarText;
            main_header.HeightRequest = DeviceInfo.navigationBarHeight - 1;
            lineLabel.BackgroundColor = ColorCodes.VRF_LineLabel;
            each_docs_content.BackgroundColor = ColorCodes.VRF_Brown;
            docs_each_listview.BackgroundColor = ColorCodes.VRF_Brown;
            NoSearchDocFoundView.BackgroundColor = ColorCodes.VRF_Brown;
            search_content.BackgroundColor = ColorCodes.VRF_Brown;
            searchHistorylistview.BackgroundColor = ColorCodes.VRF_Brown;
            searchbar.BackgroundColor = ColorCodes.VRF_LineLabel;
            searchCancelButton.TextColor = ColorCodes.VRF_NavigationBarText;
            search_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            searchImage.Source = VRFConstants.SearchImage;
        }

        /// <summary>
        /// The event arguments are ignored and the whole list is reloaded. buildMyDocs touches
        /// views only through the main thread, so whichever thread raises this event is fine.
        /// </summary>
        private void pdfDownloaded(object sender, PdfDowloadedEventArgs e)
        {

            buildMyDocs();

        }

        /// <summary>
        /// Shows the search window
        /// </summary>
        void showSearchWindow()
        {
            // Search-suggestion mode: search header and history list are shown, the main header
            // and document list are hidden, and the no-results view is also forced hidden.
            search_header.IsVisible = true;
            search_content.IsVisible = true;
            main_header.IsVisible = false;
            each_docs_content.IsVisible = false;
            NoSearchDocFoundView.IsVisible = false;
        }

        /// <summary>
        /// Shows the doc view wiindow
        /// </summary>
        void showDocsEachView()
        {
            search_header.IsVisible = false;
            search_content.IsVisible = false;
            main_header.IsVisible = true;
            each_docs_content.IsVisible = true;
            NoSearchDocFoundView.IsVisible = false;
        }

        /// <summary>
        /// Runs on every text change. Typing filters the list but does not save history; only
        /// startSearch does that.
        /// </summary>
        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every ItemsSource this page assigns is an ObservableCollection, so the cast holds.
            // It is null until the first load finishes.
            var source_docs_observer = (ObservableCollection<MyLibraryViewModel>)docs_each_listview.ItemsSource;

            string searchqueryfromtext = searchbar.Text;
            if (string.IsNullOrEmpty(searchqueryfromtext))
            {

                // MyLibraryViewModel does not override Equals, so Contains compares references.
                // Missing rows are appended at the end, so with A, B, C filtered down to C,
                // clearing the text gives the order C, A, B.
                if (source_docs_observer != null && source_docs_observer.Count != my_lib_list.Count)
                {
                    foreach (var org in my_lib_list)
                    {
                        if (!source_docs_observer.Contains(org))
                        {
                            source_docs_observer.Add(org);
                        }
                    }
                }
                // Only the content panes change here; the search header stays as it was.
                each_docs_content.IsVisible = true;
                NoSearchDocFoundView.IsVisible = false;

            }
            else
            {
                performFilter(searchbar.Text);
            }
        }

        /// <summary>
        /// Reads the documents on a worker thread after a 700 ms pause, then sets ItemsSource on
        /// the main thread, since Xamarin.Forms views must only be touched there. Until this
        /// finishes, my_lib_list is empty and ItemsSource is null.
        /// </summary>
        void buildMyDocs()
        {
            Thread thread = new Thread(() =>
            {
                Thread.Sleep(700);
                my_lib_list = Helper.Instance.GetAllMyDocs();
                old_my_lib_list = my_lib_list;
                var my_lib_obser = new ObservableCollection<MyLibraryViewModel>(my_lib_list);
                // Replacing ItemsSource drops any active filter, so a reload that finishes during
                // a search shows the full list under the search header.
                Device.BeginInvokeOnMainThread(
          () =>
          {
              if (docs_each_listview.ItemsSource == null)
              {
                  docs_each_listview.ItemsSource = my_lib_obser;
              }
              else
              {
                  docs_each_listview.ItemsSource = my_lib_obser;
              }


          });
            });
            thread.Start();


        }

        /// <summary>
        /// Shows the filter view on search result selection.
        /// </summary>
        void showFilterView()
        {
            // Filter mode: the search header stays up so the query can be edited or cancelled, and
            // the document list shows the matches.
            search_header.IsVisible = true;
            search_content.IsVisible = false;
            main_header.IsVisible = false;
            NoSearchDocFoundView.IsVisible = false;
            each_docs_content.IsVisible = true;
        }

        /// <summary>
        /// Performs the search Operation with the given search value
        /// </summary>
        /// <param name="value">Value.</param>
        void performFilter(string value)
        {
            // The view is switched first because performDocsEachFilter may then swap it to the
            // no-results pane.
            showFilterView();
            performDocsEachFilter(value);
        }

        /// <summary>
        /// Keyboards Search perform based on key presses
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void SearchButtonPressed(object sender, EventArgs e)
        {
            // Keyboard submit goes through startSearch, which both filters and stores the query.
            startSearch();
        }

        /// <summary>
        /// No Docs found on search
        /// </summary>
        void showNoDocsFoundOnSearch()
        {
            // Only the content panes are swapped; the header that is showing stays visible.
            each_docs_content.IsVisible = false;
            NoSearchDocFoundView.IsVisible = true;

        }

        void OnSearchButtonClicked(Object sender, EventArgs args)
        {
            // setupSearch shows the search window again and reloads the stored history.
            showSearchSuggesion();
            setupSearch();
        }

        /// <summary>
        /// Sets up the search suggesion from the already searched history
        /// </summary>
        void setupSearch()
        {
            showSearchWindow();
            SharedPreferenceHelper sharedPreference = new SharedPreferenceHelper();
            List<string> suggestions = sharedPreference.GetSearchHistory();
            // With no stored history, the clear icon is hidden and searchHistories keeps its
            // current entries. An empty but non-null list shows the clear icon with no entries.
            if (suggestions == null)
            {
                clear_rs_image.IsVisible = false;
                return;
            }
            clear_rs_image.IsVisible = true;
            searchHistories.Clear();
            foreach (var which in suggestions)
            {
                SearchHistory showsearchhistory = new SearchHistory
                {
                    SearchHistoryValue = which
                };
                // Contains uses SearchHistory's equality, so a newly built object matches an
                // existing entry only if that type compares by value.
                if (!searchHistories.Contains(showsearchhistory))
                {
                    searchHistories.Add(showsearchhistory);
                }
            }
            // Bound only once. Later refills of the same ObservableCollection reach the view
            // through its change notifications.
            if (searchHistorylistview.ItemsSource == null)
            {
                searchHistorylistview.ItemsSource = searchHistories;
            }
        }

        void showSearchSuggesion()
        {
            search_header.IsVisible = true;
            search_content.IsVisible = true;
            main_header.IsVisible = false;
            each_docs_content.IsVisible = false;
        }

        void OnCancelSearchClicked(Object sender, EventArgs args)
        {
            // Setting Text raises Search_TextChanged, which already restores the rows. The call
            // below then finds the counts equal and adds nothing.
            searchbar.Text = "";
            cancelSearchToNormalView();
        }

        void OnClearSearchHistoryClicked(Object sender, EventArgs args)
        {
            // Clears both the in-memory list and the stored history.
            searchHistories.Clear();
            SharedPreferenceHelper sharedPreference = new SharedPreferenceHelper();
            sharedPreference.clearSearchedHistory();
            clear_rs_image.IsVisible = false;
        }

        void cancelSearchToNormalView()
        {
            // Same restore as an empty query in Search_TextChanged, followed by a switch back to
            // the normal document view.
            var source_docs_observer = (ObservableCollection<MyLibraryViewModel>)docs_each_listview.ItemsSource;
            if (source_docs_observer != null && source_docs_observer.Count != my_lib_list.Count)
            {
                foreach (var org in my_lib_list)
                {
                    if (!source_docs_observer.Contains(org))
                    {
                        source_docs_observer.Add(org);
                    }
                }
            }
            showDocsEachView();
        }

        void OnBackButtonClicked(Object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync(animated: true);
                Navigation.PopAsync(animated: true);
            }
            catch (Exception)
            {

            }

        }



        /// <summary>
        /// On Each docs Selection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Docs_Each_List_Item_Click(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem below fires this event again with null, and this return
            // absorbs that second call.
            if (e.SelectedItem == null)
                return; //Just normal return
            var selectedDocument = (MyLibraryViewModel)e.SelectedItem;
            string fileName = Helper.Instance.getFileName(selectedDocument.Document.DocumentLink);
           // PushModalAsync is not awaited, so the selection is cleared immediately.
           Navigation.PushModalAsync(new DocsPdfViewer(selectedDocument.Document.DocumentLink, selectedDocument.Document.DocumentTitle, Convert.ToString(selectedDocument.Document.UpdatedDate)), true);

            var listView = (ListView)sender;
            // Clearing the selection lets the same row be tapped again.
            listView.SelectedItem = null;
        }

        /// <summary>
        /// Search History View's Item Selection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void OnSearchSelection(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return; //Just normal return
            var searchHist = (SearchHistory)e.SelectedItem;
            var listView = (ListView)sender;
            // Setting Text triggers Search_TextChanged, which filters once already; the call below
            // runs the filter a second time. Picking a history entry stores nothing new.
            searchbar.Text = searchHist.SearchHistoryValue;
            performFilter(searchbar.Text);
            listView.SelectedItem = null;
        }

        void OnDocsButtonClicked(object sender, EventArgs args)
        {
            DocsButtonAct(sender);
        }

        void openPdfViewer(MyLibraryViewModel doc)
        {
            // The catch sees only exceptions thrown before the push returns, such as a row whose
            // Document is null.
            try
            {

                string fileName = Helper.Instance.getFileName(doc.Document.DocumentLink);
               Navigation.PushModalAsync(new DocsPdfViewer(doc.Document.DocumentLink, doc.Document.DocumentTitle,Convert.ToString(doc.Document.UpdatedDate)),  true);
            }
            catch (Exception e)
            {
                Logger.LogMsg(LogType.Error, e.Message, String.Empty);
            }
        }

        /// <summary>
        /// Shared by all downloads and reset when each new one starts, so one download attempt
        /// shows at most one error alert even if its failure callback runs more than once.
        /// </summary>
        bool isAlertShowed = false;
        /// <summary>
        /// The button's CommandParameter must be the row's view model. The action is chosen by
        /// exact, case-sensitive comparison of the button's Text with the share, open and delete
        /// constants, and any other text is treated as a download.
        /// </summary>
        public void DocsButtonAct(object button)
        {
            MyLibraryViewModel docslist = null;
            try
            {
                // This may be the filtered collection, so a delete made during a search removes
                // the row from both that collection and my_lib_list.
                var source_docs_observer = (ObservableCollection<MyLibraryViewModel>)docs_each_listview.ItemsSource;
                Button buttonSender = (Button)button;
                docslist = (MyLibraryViewModel)buttonSender.CommandParameter;
                string fileName = Helper.Instance.getFileName(docslist.Document.DocumentLink);
                Logger.LogMsg(LogType.Debug, " Doc Name " + fileName + "; Event " + buttonSender.Text.ToString(), GAEventCategory.Debug);
                if (VRFConstants.ShareButton.Equals(buttonSender.Text.ToString()))
                {
                    OnShareClicked(docslist);

                }
                else if (VRFConstants.OpenButton.Equals(buttonSender.Text.ToString()))
                {
                    openPdfViewer(docslist);
                }
                else if (VRFConstants.DeleteButton.Equals(buttonSender.Text.ToString()))
                {
                    // A false result is only logged. The row and the stored record are removed
                    // either way.
                    Boolean result = Helper.Instance.DeletePdf(fileName);
                    if (!result)
                    {
                        Logger.LogMsg(LogType.Debug, "File is already Deleted locally so cant able to delete again locally" + result.ToString() + ": " + fileName, GAEventCategory.Debug);
                    }

                    // The pressed row is the one removed.
                    var newdocslist = docslist;

                    if (newdocslist != null)
                    {
                        source_docs_observer.Remove(newdocslist);
                        my_lib_list.Remove(newdocslist);
                        // Removes the stored record, after the row has been dropped from both
                        // lists.
                        Helper.Instance.deleteDownloadDocument(newdocslist.Document);
                    }
                    else
                    {
                        DisplayAlert("Error", "Unable to delete the pdf", "Ok");
                        return;
                    }
                    Logger.LogMsg(LogType.Debug, "File Delete" + result.ToString() + ": " + fileName, GAEventCategory.Debug);
                }
                else
                {
                    Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + fileName + "PDF not found", GAEventCategory.Debug);
                    // When Helper reports the limit is reached, an alert is shown and no download
                    // starts.
                    if (Helper.Instance.isExceed25Files())
                    {
                        Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + fileName + " Folder contain more than 50 MB", GAEventCategory.Debug);
                        DisplayAlert(VRFConstants.Exceeds25MBErrorHeader, VRFConstants.Exceeds25MBErrorBody, "OK");
                        return;
                    }
                    Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + fileName + " Folder does not contain more than 50 MB", GAEventCategory.Debug);

                    // The row is marked busy and the button disabled before the download starts,
                    // so a second tap on that button cannot start another download.
                    docslist.isUpdating = true;
                    buttonSender.IsEnabled = false;
                    isAlertShowed = false;
                    // Both lambdas capture this row and this button, so each download restores its
                    // own row, whichever finishes last.
                    PdfDownloaded = () =>
                    {
                        docslist.isUpdating = false;
                        buttonSender.IsEnabled = true;
                        docslist.Button1 = VRFConstants.OpenButton;
                        // Records in storage that this document is now downloaded.
                        Helper.Instance.updateDownloadDocument(docslist.Document);
                        Logger.LogMsg(LogType.Debug, "File Downloaded", GAEventCategory.Debug);
                    };
                    // On failure the row and button are restored, and at most one alert is shown
                    // per attempt.
                    PdfNotDownloaded = (string msg) =>
                    {
                        docslist.isUpdating = false;
                        buttonSender.IsEnabled = true;
                        if (!isAlertShowed)
                        {
                            isAlertShowed = true;
                            DisplayAlert("Error", VRFConstants.PDFDownloadError, "OK");
                        }

                        return;
                    };
                    Logger.LogMsg(LogType.Debug, "File Saved: " + docslist.Document.DocumentLink, GAEventCategory.Debug);
                    // Both page events and the row are handed to the download; the handlers above,
                    // which replace those of an earlier download, restore this row's button and busy
                    // state when it ends.
                    DownloadHelper.DownloadPDF(docslist.Document.DocumentLink, fileName, Helper.Instance.getDocumentsPath(), PdfDownloaded, PdfNotDownloaded, null, docslist);
                }
            }
            catch (Exception e)
            {
                Logger.LogMsg(LogType.Error, e.Message, String.Empty);
            }
        }

        /// <summary>
        /// Performs the docs each filter.
        /// </summary>
        /// <param name="value">Value.</param>
        void performDocsEachFilter(string value)
        {
            // Filters my_lib_list, not what is shown now.
            List<MyLibraryViewModel> filterSource = new List<MyLibraryViewModel>(my_lib_list);
            // Matching is a case-insensitive substring test using ToLower: a query of "SERV"
            // matches a title "Service Guide".
            var filteredValue = filterSource.FindAll(org => org.Document.DocumentTitle.ToLower().Contains(value.ToLower()));

            if (filteredValue.Count == 0)
            {

                showNoDocsFoundOnSearch();
                // The no-results text quotes the query between the two constant messages, with
                // blank lines between them.
                NoSearchDocFoundLabel.Text = VRFConstants.NoSearchFoundOne + "\"" + value + "\"." + Environment.NewLine + Environment.NewLine + VRFConstants.NoSearchFoundTwo + Environment.NewLine + Environment.NewLine;
                return;
            }
            // The matches are sorted by title, ascending, before being bound.
            var filteredSuccessValue = filteredValue.OrderBy(org => org.Document.DocumentTitle).ToList();
            each_docs_content.IsVisible = true;
            NoSearchDocFoundView.IsVisible = false;
            // A new collection is bound on each filter, and a later clear-restore appends the
            // missing rows to this collection.
            docs_each_listview.ItemsSource = new ObservableCollection<MyLibraryViewModel>(filteredSuccessValue);
        }

        async void OnShareClicked(MyLibraryViewModel documentData)
        {
            // The result is the text of the chosen button, or "Cancel", and it is passed straight
            // to Helper.Share as the share type.
            var result = await DisplayActionSheet(VRFConstants.SharePDFDocument + " via?", "Cancel", null, "Email", "Text");
            string type = result;
            string pdfTitle = string.Empty;
            string HTMLbody = string.Empty;
            string textBody = string.Empty;
            pdfTitle = documentData.Document.DocumentTitle;
            // The HTML body, used for email, holds the title, the document link and app store
            // links. textBody holds just "title : link".
            HTMLbody = "<p>I found this document on " + VRFConstants.VRFAndMiniSplitAppName + " app and wanted to share it with you.<br>"
                + documentData.Document.DocumentTitle + "</p>"
                + "<a href=\"" + documentData.Document.DocumentLink + "\">" + documentData.Document.DocumentLink + "</a>"
                + "<p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app:"
            + "<a href=\"https://apps.example/ios/vrf-app\">https://apps.example/ios/vrf-app</a>"
            + "<br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:" +
            "<a href=\"https://apps.example/android/vrf-app\">https://apps.example/android/vrf-app</a></p>";
            textBody = documentData.Document.DocumentTitle + " : " + documentData.Document.DocumentLink;

            Helper.Instance.Share(type, pdfTitle, HTMLbody, textBody);
        }

        /// <summary>
        /// start the search
        /// </summary>
        void startSearch()
        {
            var submitted = searchbar.Text;
            // A null or empty query does nothing. Otherwise the query is added to the in-memory
            // history, the list is filtered, and the query is saved to storage.
            if (!string.IsNullOrEmpty(submitted))
            {
                updateSearchHistories(submitted);
                performFilter(submitted);
                SharedPreferenceHelper sharedPreference = new SharedPreferenceHelper();
                sharedPreference.saveSearchHistory(submitted);

            }
        }

        /// <summary>
        /// Update search histories
        /// </summary>
        /// <param name="value">Value.</param>
        void updateSearchHistories(string value)
        {
            SearchHistory histories = new SearchHistory
            {
                SearchHistoryValue = value
            };
            if (!searchHistories.Contains(histories))
            {
                searchHistories.Add(histories);
                // This rebinds the same collection each time a new entry is added.
                searchHistorylistview.ItemsSource = searchHistories;
            }
        }


    }

    /// <summary>
    /// The argument types carry only an ID field. pdfDownloaded receives PdfDowloadedEventArgs but
    /// does not read the ID.
    /// </summary>
    public class PdfDeletedEventArgs : EventArgs
    {
        public long ID;
    }

    public class PdfDowloadedEventArgs : EventArgs
    {
        public long ID;
    }

    public class DocumentsDeletedEventArgs : EventArgs
    {
        public int ID;
    }

    /// <summary>
    /// The constructor is empty, so this cell sets no View of its own.
    /// </summary>
    public class DocsViewCell : ViewCell
    {
        public DocsViewCell()
        {


        }

    }

    public class DocumentsViewCell : TwinTechs.Controls.FastCell
    {

        public DocumentsViewCell()
        {
        }

        protected override void InitializeCell()
        {

        }

        protected override void SetupCell(bool isRecycled)
        {

        }
    }
}
