/*
 * Serves three views from one page class, chosen by the page string passed in: the top-level list
 * of document categories, the sub-categories of one category, and the documents of one category
 * (and sub-category). Picking a category or sub-category pushes a new instance of this same page
 * with a narrower page string, so each level has its own fields. The documents list is filtered on
 * a background thread and assigned on the main thread. The search bar filters either the
 * category's documents or every document by title, switching which content panels are visible. Row
 * buttons share, open, download, delete or open the library, and PDF deletions reported by the
 * shared helper are recorded so OnAppearing can reset those rows to offer Save again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;
using System.Net.Http;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using ZenreNex.Data.BL;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using CarouselView.FormsPlugin.Abstractions;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenreNex
{
    public partial class DocumentAndManuals : ContentPage
	{
        /// <summary>
        /// Holds which view this instance shows, compared against the VRFConstants page strings
        /// everywhere; showDocsEachView overwrites it with the documents page value.
        /// </summary>
        string currentPage;

        /// <summary>
        /// Category id that documents are filtered by; also passed to the sub-category lookup.
        /// </summary>
        int currentCat;

        /// <summary>
        /// Sub-category id used in the non-VRF filter; 0 when the caller gives none.
        /// </summary>
        int currentSubCat;

        bool isAlertShowed;

        bool isPdfDownloaded;

        /// <summary>
        /// Bound to searchHistorylistview; the same instance is cleared and refilled rather than
        /// replaced, so one ItemsSource assignment keeps showing its changes.
        /// </summary>
        ObservableCollection<SearchHistory> searchHistories = new ObservableCollection<SearchHistory>();

        /// <summary>
        /// All documents; search on the category and sub-category pages runs over this list.
        /// </summary>
        List<DocsListViewModel> all_docs_list;

        /// <summary>
        /// Documents of the current category (and sub-category), kept unfiltered so cancel and
        /// clear can restore them after a search.
        /// </summary>
        List<DocsListViewModel> cat_docs_list = new List<DocsListViewModel>();

        /// <summary>
        /// Title of the documents view, reused when cancel restores that view.
        /// </summary>
        string lastVisitedDocCategory;

        /// <summary>
        /// Snapshot of every document, read once in the constructor and reused by later rebuilds of
        /// the documents list.
        /// </summary>
        List<DocsListViewModel> docs_loc;

        bool isTyped;

        bool isItClearButton;

        /// <summary>
        /// Set by the cancel button so that the empty-text change which follows restores the plain
        /// view rather than the unfiltered search view.
        /// </summary>
        bool isCancelButton;

        /// <summary>
        /// The VRF and mini-split builds read from separate databases; every manager made on this
        /// page uses this path.
        /// </summary>
        string databasePath;

        /// <summary>
        /// These two events are passed to DownloadHelper, which reports the end of a download
        /// through them.
        /// </summary>
        event FileDownloadedCompletely PdfDownloaded;

        event FileNotDownloaded PdfNotDownloaded;


        /// <summary>
        /// The page string decides the view; any value other than the category and sub-category
        /// page strings is treated as a documents page and rebuilt by buildDocsEach. Optional
        /// subCat defaults to 0.
        /// </summary>
        public DocumentAndManuals(string page, string txtTitle, int cat, int subCat = 0)
        {
            databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
            InitializeComponent();
            title.Text = Helper.Instance.getViewableText(txtTitle, 15);
            NavigationPage.SetHasNavigationBar(this, false);
            currentPage = page;
            currentCat = cat;
            currentSubCat = subCat;
            this.BackgroundColor = ColorCodes.VRF_Brown;
            docs_loc = Helper.Instance.GetAllDocuments();
            // Category pages keep the whole document list so their search can cover every
            // document.
            if (currentPage == VRFConstants.DocumentsAndManualsPage || currentPage == VRFConstants.DocumentsSubCatPage)
            {
                showDocsCategoryView();
                all_docs_list = docs_loc;
            }
            else
            {
                buildDocsEach(cat, docs_loc);
            }

            // Sub-categories are looked up by the category id as a string, so category 7 queries
            // "7".
            if (currentPage == VRFConstants.DocumentsSubCatPage)
            {
                DocumentSubCategoryManager docesSubCatDBManager = new DocumentSubCategoryManager(databasePath);
                docs_subcategory_listview.ItemsSource = docesSubCatDBManager.GetDocumentSubCategoryByCategory(cat.ToString()).ToList();
            }
            if (currentPage == VRFConstants.DocumentsAndManualsPage)
            {
                DocumentCategoryManager docsCategoryDBManager = new DocumentCategoryManager(databasePath);
                docs_category_listview.ItemsSource = docsCategoryDBManager.GetDocumentCategory().ToList();
            }

            // Unsubscribing first attaches this instance's handler once; each page instance on the
            // navigation stack subscribes its own handler to the shared helper.
            Helper.Instance.pdfDeletedEvent -= pdfDeleted;
            Helper.Instance.pdfDeletedEvent += pdfDeleted;

            Helper.Instance.verifyFilesExits();
            AppSwitcherProperties();
        }


        /// <summary>
        /// Applies the navigation-bar, line and background colours from ColorCodes to every header
        /// and panel, and sets the header one unit shorter than the device's navigation bar height.
        /// </summary>
        private void AppSwitcherProperties()
        {
            status_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            main_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            title.TextColor = ColorCodes.VRF_NavigationBarText;
            docs_category_content.BackgroundColor = ColorCodes.VRF_Brown;
            docs_category_listview.BackgroundColor = ColorCodes.VRF_Brown;
            docs_subcategory_content.BackgroundColor = ColorCodes.VRF_Brown;
            docs_subcategory_listview.BackgroundColor = ColorCodes.VRF_Brown;
            each_docs_content.BackgroundColor = ColorCodes.VRF_Brown;
            docs_each_listview.BackgroundColor = ColorCodes.VRF_Brown;
            NoSearchDocFoundView.BackgroundColor = ColorCodes.VRF_Brown;
            search_content.BackgroundColor = ColorCodes.VRF_Brown;
            searchHistorylistview.BackgroundColor = ColorCodes.VRF_Brown;
            searchbar.BackgroundColor = ColorCodes.VRF_LineLabel;
            searchCancelButton.TextColor = ColorCodes.VRF_NavigationBarText;
            search_header.BackgroundColor = ColorCodes.VRF_NavigationBar;
            searchImage.Source = VRFConstants.SearchImage;
            main_header.HeightRequest = DeviceInfo.navigationBarHeight - 1;
            lineLabel.BackgroundColor = ColorCodes.VRF_LineLabel;
        }



        /// <summary>
        /// Records each deleted document id once in the shared list, creating the list on first
        /// use; OnAppearing of whichever page shows next reads the ids and clears them.
        /// </summary>
        private void pdfDeleted(object sender, PdfDeletedEventArgs e)
        {
            if (VRFConstants.ListOfDocumentsDeleted == null)
            {
                VRFConstants.ListOfDocumentsDeleted = new List<long>();
            }
            if (!VRFConstants.ListOfDocumentsDeleted.Contains(e.ID))
            {
                VRFConstants.ListOfDocumentsDeleted.Add(e.ID);
            }
            // The documents list is rebuilt from docs_loc, the snapshot taken in the constructor;
            // a category or sub-category page keeps its list.
            if (currentPage == VRFConstants.DocumentsEachPage)
            {
                buildDocsEach(currentCat, docs_loc);
            }
        }

        /// <summary>
        /// Shows the documents view at once, then on a new thread waits 700 ms, filters and posts
        /// the result to the main thread. The VRF build filters by category only; otherwise a
        /// category with any sub-category rows also matches currentSubCat. Example: category 3 with
        /// sub-categories and currentSubCat 5 keeps documents with CategoryId 3 and SubCategoryId
        /// 5; a category without sub-categories keeps all with CategoryId 3.
        /// </summary>
        void buildDocsEach(int cat, List<DocsListViewModel> docs_loc)
        {
            showDocsEachView(title.Text);
            Thread th = new Thread(() => {
                Thread.Sleep(700);
                all_docs_list = docs_loc;
                if (App.isVRFApplication)
                {
                    cat_docs_list = all_docs_list.Where(x => x.Document.CategoryId == cat).ToList();
                }
                else
                {
                    bool isSubCatgoryAvailable = isSubCategoryAvailable(cat);
                    if (isSubCatgoryAvailable)
                    {
                        // Uses the field currentSubCat, not a parameter, so the filter follows the
                        // id this page was built with.
                        cat_docs_list = all_docs_list.Where(x => x.Document.CategoryId == cat && x.Document.SubCategoryId ==currentSubCat).ToList();
                    }
                    else
                    {
                        cat_docs_list = all_docs_list.Where(x => x.Document.CategoryId == cat).ToList();
                    }
                }
             
                // The collection is built on the worker thread and only the ItemsSource assignment
                // is posted to the main thread, where controls must be updated.
                ObservableCollection<DocsListViewModel> each_docs_list = new ObservableCollection<DocsListViewModel>(cat_docs_list);
                Device.BeginInvokeOnMainThread(() =>
                {
                    docs_each_listview.ItemsSource = each_docs_list;
                });
            });
            th.Start();
        }


        /// <summary>
        /// Shows every document in all_docs_list, not only the category's, in the documents list.
        /// </summary>
        void RefreshDocsEach()
        {
            docs_each_listview.ItemsSource = new ObservableCollection<DocsListViewModel>(all_docs_list);
        }

        void Docs_Category_List_Item_Click(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises this event again with a null item, which
            // returns here.
            if (e.SelectedItem == null)
            {
                return;
            }
            ListView lv = (ListView)sender;

            // The target defaults to the documents page; only the non-VRF top-level page sends a
            // category that has sub-categories to the sub-category page.
            string pageToRedirect = VRFConstants.DocumentsEachPage;
            if (!App.isVRFApplication && currentPage== VRFConstants.DocumentsAndManualsPage)
            {
                DocumentCategoryTable selectedItem = e.SelectedItem as DocumentCategoryTable;
                bool isSubCatgoryAvailable = isSubCategoryAvailable(selectedItem.CategoryID);
                if (isSubCatgoryAvailable)
                {
                    pageToRedirect = VRFConstants.DocumentsSubCatPage;
                }
            }
            if (currentPage == VRFConstants.DocumentsAndManualsPage)
            {
                var cdt = (DocumentCategoryTable)e.SelectedItem;
                Navigation.PushAsync(new DocumentAndManuals(pageToRedirect, cdt.Category, cdt.CategoryID));
            }
            if (currentPage == VRFConstants.DocumentsSubCatPage)
            {
                var dsct = (DocumentSubCategoryTable)e.SelectedItem;
                // Passes the sub-category name as the title, the parent category id and the
                // sub-category id, so the next page filters by both.
                Navigation.PushAsync(new DocumentAndManuals(pageToRedirect, dsct.SubCategoryName, dsct.CategoryID,dsct.SubCategoryID));
            }
            lv.SelectedItem = null;

        }

        /// <summary>
        /// True when the database returns at least one sub-category row for the id; a null result
        /// counts as none. Builds a new manager on every call.
        /// </summary>
        bool isSubCategoryAvailable(int categoryId)
        {
            DocumentSubCategoryManager docesSubCatDBManager = new DocumentSubCategoryManager(databasePath);
            var rows = docesSubCatDBManager.GetDocumentSubCategoryByCategory(categoryId.ToString());
            if (rows != null && rows.Count() > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks for a channel, then builds an HTML body with the document title, its link and
        /// download links for the app on both mobile stores, plus a subject of "title : link". The
        /// chosen action is passed to Helper.Share as returned, which may be "Cancel" or null when
        /// the sheet is dismissed.
        /// </summary>
        async void OnShareClicked(DocsListViewModel documentData)
        {
            var action = await DisplayActionSheet(VRFConstants.SharePDFDocument + " via?", "Cancel", null, "Email", "Text");

            var txt = action;

            string title = string.Empty, htmlbody = string.Empty, textBody = string.Empty, subject = string.Empty;

            title = documentData.Document.DocumentTitle;

            htmlbody += "<p>I found this document on " + VRFConstants.VRFAndMiniSplitAppName + " app and wanted to share it with you.<br>"
                + documentData.Document.DocumentTitle + "</p><a href=\"" + documentData.Document.DocumentLink + "\">" + documentData.Document.DocumentLink + "</a>";
            htmlbody += "<p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app:<a href=\"https://itunes.apple.com/us/app/zenrenex/id916090359?mt=8\">https://itunes.apple.com/us/app/zenrenex/id916090359?mt=8</a>" +
            "<br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:<a href=\"https://play.google.com/store/apps/details?id=com.sytanix.vrf\">https://play.google.com/store/apps/details?id=com.sytanix.vrf</a></p>";

            subject = documentData.Document.DocumentTitle + " : " + documentData.Document.DocumentLink;
            Helper.Instance.Share(action, title, htmlbody, subject);
        }

        /// <summary>
        /// Clears both the bound history and the stored history, then hides the clear icon.
        /// </summary>
        void OnClearSearchHistoryClicked(object sender, EventArgs args)
        {
            searchHistories.Clear();
            SharedPreferenceHelper sharedHelper = new SharedPreferenceHelper();
            sharedHelper.clearSearchedHistory();
            clear_rs_image.IsVisible = false;
        }

        /// <summary>
        /// Setting the search bar text also raises Search_TextChanged when the text differs, so the
        /// filter runs again there on a background task.
        /// </summary>
        void OnSearchSelection(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            SearchHistory selectedProduct =(SearchHistory) e.SelectedItem;
            ListView lv = (ListView)sender;
            searchbar.Text = selectedProduct.SearchHistoryValue;
            performFilter(searchbar.Text);
            lv.SelectedItem = null;
        }

        /// <summary>
        /// Empty text is ignored; otherwise the term is added to the in-memory history, the list is
        /// filtered and the term is stored in preferences.
        /// </summary>
        void startSearch()
        {
            string value = searchbar.Text;
            if (value != string.Empty)
            {
                updateSearchHistories(value);
                performFilter(value);
                SharedPreferenceHelper sharedHelper = new SharedPreferenceHelper();
                sharedHelper.saveSearchHistory(value);
            }
        }


        void OnBackButtonClicked(object sender, EventArgs args)
        {
            Navigation.PopAsync();
        }

        void OnSearchButtonClicked(object sender, EventArgs args)
        {
            showSearchSuggesion();
            setupSearch();
        }

        /// <summary>
        /// The flag is set before the text is cleared so the resulting empty-text change calls
        /// cancelButton instead of clearButton and resets it. If the bar is already empty, no
        /// change fires and the flag stays set until the text next becomes empty.
        /// </summary>
        void OnCancelSearchClicked(object sender, EventArgs args)
        {
            isCancelButton = true;
            cancelButton();
            searchbar.Text = "";
        }

        /// <summary>
        /// Swaps the main header for the search header and shows the history panel over every
        /// content panel.
        /// </summary>
        void showSearchSuggesion()
        {
            search_header.IsVisible = true;
            search_content.IsVisible = true;
            main_header.IsVisible = false;
            each_docs_content.IsVisible = false;
            docs_category_content.IsVisible = false;
            docs_subcategory_content.IsVisible = false;
        }

        /// <summary>
        /// Keeps the search header, hides history and the no-result view, and shows the content
        /// panel matching currentPage.
        /// </summary>
        void showFilterView()
        {
            search_header.IsVisible = true;
            search_content.IsVisible = false;
            main_header.IsVisible = false;
            NoSearchDocFoundView.IsVisible = false;
            if (currentPage == VRFConstants.DocumentsEachPage)
            {
                each_docs_content.IsVisible = true;
                docs_category_content.IsVisible = false;
                docs_subcategory_content.IsVisible = false;
            }
            else if (currentPage == VRFConstants.DocumentsAndManualsPage)
            {
                each_docs_content.IsVisible = false;
                docs_category_content.IsVisible = true;
                docs_subcategory_content.IsVisible = false;
            }
            else if (currentPage == VRFConstants.DocumentsSubCatPage)
            {
                each_docs_content.IsVisible = false;
                docs_category_content.IsVisible = false;
                docs_subcategory_content.IsVisible = true;
            }
        }

        void showNoDocsFoundOnSearch()
        {
            each_docs_content.IsVisible = false;
            docs_category_content.IsVisible = false;
            docs_subcategory_content.IsVisible = false;
            NoSearchDocFoundView.IsVisible = true;
        }

        /// <summary>
        /// Restores the main header; the sub-category page shows its list and every other page
        /// string shows the category list.
        /// </summary>
        void showDocsCategoryView()
        {
            search_header.IsVisible = false;
            search_content.IsVisible = false;
            main_header.IsVisible = true;
            each_docs_content.IsVisible = false;
            if (currentPage == VRFConstants.DocumentsSubCatPage)
            {
                docs_category_content.IsVisible = false;
                docs_subcategory_content.IsVisible = true;
            }
            else
            {
                docs_category_content.IsVisible = true;
                docs_subcategory_content.IsVisible = false;
            }
            NoSearchDocFoundView.IsVisible = false;
        }
        /// <summary>
        /// Also switches currentPage to the documents page, so later search, cancel and deletion
        /// handling treat this instance as a documents page.
        /// </summary>
        void showDocsEachView(string titleName)
        {
            currentPage = VRFConstants.DocumentsEachPage;
            lastVisitedDocCategory = titleName;
            search_header.IsVisible = false;
            search_content.IsVisible = false;
            main_header.IsVisible = true;
            each_docs_content.IsVisible = true;
            docs_category_content.IsVisible = false;
            docs_subcategory_content.IsVisible = false;
            NoSearchDocFoundView.IsVisible = false;
        }

        void showSearchWindow()
        {
            search_header.IsVisible = true;
            search_content.IsVisible = true;
            main_header.IsVisible = false;
            each_docs_content.IsVisible = false;
            docs_category_content.IsVisible = false;
            NoSearchDocFoundView.IsVisible = false;
        }

        /************************** Tasks For Events **************************/
        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is read on the calling thread before the work moves to a background task;
            // the methods called post their control changes back to the main thread.
            string query = searchbar.Text;
            System.Threading.Tasks.Task.Run(() =>
            {
                if (string.IsNullOrEmpty(query))
                {
                    if (isCancelButton)
                    {
                        cancelButton();
                        isCancelButton = false;
                    }
                    else
                    {
                        clearButton();
                    }
                }
                else
                {
                    performFilter(query);
                }
            });
        }

       

        /// <summary>
        /// On the documents page the category's unfiltered documents and title come back. On
        /// category pages only the panels change, because their category lists are never filtered;
        /// search results there are shown in the documents list instead.
        /// </summary>
        void cancelButton()
        {
            if (currentPage == VRFConstants.DocumentsEachPage)
            {
                ObservableCollection<DocsListViewModel> lis = new ObservableCollection<DocsListViewModel>(cat_docs_list);

                Device.BeginInvokeOnMainThread(() =>
                {
                    docs_each_listview.ItemsSource = lis;
                    showDocsEachView(lastVisitedDocCategory);
                });

            }
            else if (currentPage == VRFConstants.DocumentsAndManualsPage || currentPage == VRFConstants.DocumentsSubCatPage)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    showDocsCategoryView();

                });
            }

        }

        /// <summary>
        /// Empty text without cancel keeps the search header and shows the documents panel
        /// unfiltered: the category's documents on the documents page, every document on the
        /// top-level page. On the sub-category page no branch matches and the view stays as it was.
        /// </summary>
        void clearButton()
        {
            if (currentPage == VRFConstants.DocumentsEachPage)
            {
                ObservableCollection<DocsListViewModel> lis = new ObservableCollection<DocsListViewModel>(cat_docs_list);

                Device.BeginInvokeOnMainThread(() =>
                {
                    docs_each_listview.ItemsSource = lis;
                    showDocsEachWithSearch();
                });

            }
            else if (currentPage == VRFConstants.DocumentsAndManualsPage)
            {
                ObservableCollection<DocsListViewModel> lis = new ObservableCollection<DocsListViewModel>(all_docs_list);

                Device.BeginInvokeOnMainThread(() =>
                {
                    docs_each_listview.ItemsSource = lis;
                    showDocsCatWithSearch();

                });
            }
        }

        /// <summary>
        /// Leaves both headers untouched, so the search header stays visible above the documents
        /// list.
        /// </summary>
        void showDocsEachWithSearch()
        {
            docs_subcategory_content.IsVisible = false;
            docs_category_content.IsVisible = false;
            each_docs_content.IsVisible = true;
            NoSearchDocFoundView.IsVisible = false;
        }

        void showDocsCatWithSearch()
        {
            docs_subcategory_content.IsVisible = false;
            docs_category_content.IsVisible = false;
            each_docs_content.IsVisible = true;
            NoSearchDocFoundView.IsVisible = false;
        }

        void SearchButtonPressed(object sender, EventArgs e)
        {
            startSearch();
        }

        /// <summary>
        /// Contains relies on SearchHistory's equality to reject a repeated term; ItemsSource is
        /// reassigned after each new entry.
        /// </summary>
        void updateSearchHistories(string value)
        {
            SearchHistory searchHistory = new SearchHistory();
            searchHistory.SearchHistoryValue = value;

            if (!searchHistories.Contains(searchHistory))
            {
                searchHistories.Add(searchHistory);
                searchHistorylistview.ItemsSource = searchHistories;
            }
        }

        /// <summary>
        /// Reports the page view, then resets the second button to Save on each shown row whose id
        /// was deleted elsewhere, and clears the shared list so each id is applied once. Example:
        /// ids 12 and 40 with only 12 listed turns row 12 to Save, ignores 40, then empties the
        /// list. If the list is not yet filled, list is null, no row changes and the ids are still
        /// cleared.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("Technical Publications");

            try
            {

                // The cast expects the ObservableCollection set by the list builders; any
                // exception here is logged and the page still appears.
                ObservableCollection<DocsListViewModel> list = (ObservableCollection<DocsListViewModel>)docs_each_listview.ItemsSource;
                if (VRFConstants.ListOfDocumentsDeleted != null && VRFConstants.ListOfDocumentsDeleted.Count != 0)
                {
                    foreach (var obj in VRFConstants.ListOfDocumentsDeleted)
                    {
                        if (list != null)
                        {
                            DocsListViewModel doc = list.FirstOrDefault(a => a.Document.DocumentID == obj);
                            if (doc != null)
                            {
                                doc.Button2 = VRFConstants.SaveButton;
                            }                         
                        }
                    }
                    VRFConstants.ListOfDocumentsDeleted.Clear();
                }
            }
            catch (Exception e)
            {
                Logger.LogMsg(LogType.Error, "Technical Publication:OnAppearing" + e.Message, string.Empty);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void OnDocsButtonClicked(object sender, EventArgs args)
        {
            DocsButtonAct(sender);
        }

        /// <summary>
        /// Tapping a row opens its PDF, then clears the selection, which re-raises this event with
        /// null.
        /// </summary>
        void Docs_Each_List_Item_Click(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            DocsListViewModel each_docs = ((DocsListViewModel)e.SelectedItem);
            ListView lv = (ListView)sender;

            openPdfViewer(each_docs);

            lv.SelectedItem = null;
        }

        /// <summary>
        /// Opens the viewer modally with the document link, title and updated date as text;
        /// failures are logged, not shown.
        /// </summary>
        void openPdfViewer(DocsListViewModel doc)
        {
            try
            {
                string pdfFileName = Helper.Instance.getFileName(doc.Document.DocumentLink);

                Navigation.PushModalAsync(new DocsPdfViewer(doc.Document.DocumentLink, doc.Document.DocumentTitle, Convert.ToString(doc.Document.UpdatedDate)));
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, ex.Message, string.Empty);
            }
        }

        /// <summary>
        /// Search view functions starts from here.
        /// </summary>


        void setupSearch()
        {
            showSearchWindow();
            SharedPreferenceHelper sharedHelper = new SharedPreferenceHelper();
            List<string> list = sharedHelper.GetSearchHistory();

            if (list == null)
            {
                clear_rs_image.IsVisible = false;
                return;
            }
            clear_rs_image.IsVisible = true;
            searchHistories.Clear();
            foreach (var searchedHistory in list)
            {
                SearchHistory searchHistory = new SearchHistory();
                searchHistory.SearchHistoryValue = searchedHistory;
                if (!searchHistories.Contains(searchHistory))
                {
                    searchHistories.Add(searchHistory);
                }
            }

            if (searchHistorylistview.ItemsSource == null)
            {
                searchHistorylistview.ItemsSource = searchHistories;
            }
        }

        /// <summary>
        /// The panel switch is posted to the main thread; the filter itself runs on the caller's
        /// thread and posts its own results. The documents page filters its category, while both
        /// category pages filter all documents.
        /// </summary>
        void performFilter(string value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                showFilterView();
            });
            if (currentPage == VRFConstants.DocumentsEachPage)
            {
                performDocsEachFilter(value);
            }
            else if (currentPage == VRFConstants.DocumentsAndManualsPage || currentPage == VRFConstants.DocumentsSubCatPage)
            {
                performDocsCategoryFilter(value);
            }
        }

        #region    new methods

        /// <summary>
        /// The button's text selects the action and its CommandParameter carries the row. Save
        /// needs a network connection, returns silently when the file already exists, and stops
        /// with an alert when the helper's storage limit check fails before downloading. Delete
        /// resets the row to Save, Share and Open hand off to their methods, and the library button
        /// opens the library modally. Any exception, such as a failed cast, is logged.
        /// </summary>
        public async void DocsButtonAct(object button)
        {
            try
            {
                Button b = (Button)button;

                DocsListViewModel currentDoc = (DocsListViewModel)b.CommandParameter;
                string pdfFileName = Helper.Instance.getFileName(currentDoc.Document.DocumentLink);
                Logger.LogMsg(LogType.Debug, " Doc Name " + pdfFileName + "; Event " + b.Text.ToString(), GAEventCategory.Debug);
                if (VRFConstants.ShareButton.Equals(b.Text.ToString()))
                {
                    OnShareClicked(currentDoc);
                    return;
                }

                if (VRFConstants.OpenButton.Equals(b.Text.ToString()))
                {
                    openPdfViewer(currentDoc);
                    return;
                }

                if (VRFConstants.SaveButton.Equals(b.Text.ToString()))
                {
                    if (!Helper.Instance.isNetworkConnected())
                    {
                        await DisplayAlert(VRFConstants.InternetNotConnectedHeader, VRFConstants.InternetNotConnectedBody, "OK");
                        return;
                    }
                    if (Helper.Instance.PDFExists(pdfFileName))
                    {
                        Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + pdfFileName + "PDF found", GAEventCategory.Debug);
                        return;
                    }
                    Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + pdfFileName + "PDF not found", GAEventCategory.Debug);
                    if (Helper.Instance.isExceed25Files())
                    {
                        Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + pdfFileName + " Folder contain more than 50 MB", GAEventCategory.Debug);
                        await DisplayAlert(VRFConstants.Exceeds25MBErrorHeader, VRFConstants.Exceeds25MBErrorBody, "OK");
                        return;
                    }
                    Logger.LogMsg(LogType.Debug, "Save Action Document FileName: " + pdfFileName + " Folder does not contain more than 50 MB", GAEventCategory.Debug);

                    // Removing before adding keeps exactly one handler of each kind however many
                    // times Save is pressed on this page.
                    PdfDownloaded -= PdfDownlodedMethod;
                    PdfNotDownloaded -= PdfNotDownlodedMethod;

                    PdfDownloaded += PdfDownlodedMethod;
                    PdfNotDownloaded += PdfNotDownlodedMethod;
                    Logger.LogMsg(LogType.Debug, "File Saved: " + currentDoc.Document.DocumentLink, GAEventCategory.Debug);
                    // DownloadHelper receives the events and the row, and reports the outcome
                    // through the handlers below.
                    await DownloadHelper.DownloadPDF(currentDoc.Document.DocumentLink,
                                        pdfFileName,
                                        Helper.Instance.getDocumentsPath(),
                                        PdfDownloaded,
                                        PdfNotDownloaded,
                                        currentDoc,
                                        null);
                    return;
                }

                if (VRFConstants.DeleteButton.Equals(b.Text.ToString()))
                {

                    // A false result leaves the row unchanged and shows an alert.
                    bool result = Helper.Instance.DeletePdf(pdfFileName);
                    if (!result)
                    {
                        await DisplayAlert("Error", "Unable to delete the pdf", "Ok");
                        return;
                    }
                    // The pressed row stays listed and offers Save again, as a deletion made in My
                    // Library shows.
                    currentDoc.Button2 = VRFConstants.SaveButton;
                    Logger.LogMsg(LogType.Debug, "File Delete" + result.ToString() + ": " + pdfFileName, GAEventCategory.Debug);
                    return;
                }
                if (VRFConstants.InMyDocButton.Equals(b.Text.ToString()))
                {
                    await Navigation.PushModalAsync(new MyLibraryPage());
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, ex.Message, string.Empty);
            }
        }

        void PdfDownlodedMethod()
        {
            Logger.LogMsg(LogType.Debug, "File Downloaded", GAEventCategory.Debug);
        }

        /// <summary>
        /// Shows the same error text whatever message the download reports; the alert is not
        /// awaited.
        /// </summary>
        void PdfNotDownlodedMethod(string msg)
        {
            DisplayAlert("Error", VRFConstants.PDFDownloadError, "OK");
        }

        void performDocsEachFilter(string value)
        {
            // This filters the category's documents, not the rows currently shown.
            List<DocsListViewModel> fullList = new List<DocsListViewModel>(cat_docs_list);
            // Case-insensitive substring match on the title: "install" matches "Installation
            // Manual" and "Reinstall Guide". Matches are sorted by title; none shows the no-result
            // view with the query in quotes.
            List<DocsListViewModel> filteredResutls = fullList.FindAll(n => n.Document.DocumentTitle.ToLower().Contains(value.ToLower()));
            Device.BeginInvokeOnMainThread(() =>
            {
                if (filteredResutls.Count == 0)
                {
                    showNoDocsFoundOnSearch();
                    NoSearchDocFoundLabel.Text = VRFConstants.NoSearchFoundOne + "\"" + value + "\"." + System.Environment.NewLine + System.Environment.NewLine + VRFConstants.NoSearchFoundTwo + System.Environment.NewLine + System.Environment.NewLine;
                }
                else
                {
                    List<DocsListViewModel> orderedList = filteredResutls.OrderBy(org => org.Document.DocumentTitle).ToList();

                    docs_category_content.IsVisible = false;
                    docs_subcategory_content.IsVisible = false;
                    each_docs_content.IsVisible = true;
                    NoSearchDocFoundView.IsVisible = false;
                    docs_each_listview.ItemsSource = new ObservableCollection<DocsListViewModel>(orderedList);
                }
            });
        }

        /// <summary>
        /// Searches every document, not just a category, so results on category pages appear in the
        /// documents list panel.
        /// </summary>
        void performDocsCategoryFilter(string value)
        {
            List<DocsListViewModel> fullList = new List<DocsListViewModel>(all_docs_list);
            List<DocsListViewModel> filteredResutls = fullList.FindAll(n => n.Document.DocumentTitle.ToLower().Contains(value.ToLower()));
            Device.BeginInvokeOnMainThread(() =>
            {
                if (filteredResutls.Count == 0)
                {
                    showNoDocsFoundOnSearch();
                    NoSearchDocFoundLabel.Text = VRFConstants.NoSearchFoundOne + "\"" + value + "\"." + System.Environment.NewLine + System.Environment.NewLine + VRFConstants.NoSearchFoundTwo + System.Environment.NewLine + System.Environment.NewLine;
                }
                else
                {
                    List<DocsListViewModel> orderedList = filteredResutls.OrderBy(org => org.Document.DocumentTitle).ToList();
                    docs_category_content.IsVisible = false;
                    docs_subcategory_content.IsVisible = false;
                    each_docs_content.IsVisible = true;
                    NoSearchDocFoundView.IsVisible = false;
                    docs_each_listview.ItemsSource = new ObservableCollection<DocsListViewModel>(orderedList);

                }
            });
        }
        #endregion

        /// <summary>
        /// Scales a width laid out for a 375-unit-wide screen to this device, so 100 on a 750-wide
        /// device gives 200.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            controlWidth = (((controlWidth) / 375) * DeviceInfo.deviceWidth);
            return controlWidth;
        }
    }
}
