/*
 * Builds and runs an error-code lookup screen: the user types a code, picks one equipment category
 * from a list of radio-style rows, and submits. The constructor first calls InitializePage, which
 * loads the category list from the database and records device size. It then builds the layout,
 * and GetErrorCodeCategoryData turns the loaded categories into tappable rows. The chosen row's id
 * is held in selectedCategoryId as a string. Submit parses that id and queries the database for
 * the trimmed code; a hit opens a cause page, and a miss shows an alert and may start a data
 * reload. All sizes pass through SizeWidth and SizeHeight, which scale values given for a 375 by
 * 667 layout to the current device.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using ZenreNex.Data.BL;
using ZenreNex.Data;

namespace ZenreNex
{
    public class ErrorCodeSearchPage : ContentPage
    {
        /// <summary>
        /// Title bar built in InitializePage; OnDisappearing reads its IsNavigateBack flag and then
        /// clears the field.
        /// </summary>
        private CustomTitleStackLayout titleStack;
        /// <summary>
        /// Screen width and usable height, set in InitializePage before the constructor uses them
        /// for layout sizes.
        /// </summary>
        private double deviceWidth;
        private double viewHeight;

        private ExtendedEntry errorCodeEntry;
        private ExtendedButton submitButton;
        /// <summary>
        /// AutomationId string of the selected category row, or "-1" until a row is tapped; submit
        /// passes it through int.Parse.
        /// </summary>
        private string selectedCategoryId;

        private Grid errorGrid;
        /// <summary>
        /// Image file names swapped on a row's radio image to show the selected or unselected
        /// state.
        /// </summary>
        private string radioSelectedStr, radioUnselectedStr;
        private ScrollView errorCategoryScrollView;
        /// <summary>
        /// Holds one Grid per category, each tagged with its category id as AutomationId so
        /// OnCategroySelected can find the current selection by id.
        /// </summary>
        private StackLayout errorCategroryStack;

        public ErrorCodeSearchPage()
        {
            // Set before any row exists, so the first tap finds no earlier selection to clear, and
            // a submit with no tap sends -1 as the category.
            selectedCategoryId = "-1";
            try
            {
                // Must run first: it fills the category list, device sizes, radio image names and
                // title bar that every later step reads.
                InitializePage();
                var mLayout = new StackLayout
                {
                    Spacing = SizeWidth(20),
                    Padding = Miscelleneous.CommonPadding(10, 10, 10, 10),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = deviceWidth,
                    HeightRequest = viewHeight - SizeWidth(45)
                };

                // On this device name the stack is made shorter by a further SizeHeight(20).
                if (DeviceInfo.deviceName == "iPhoneX")
                {
                    mLayout.HeightRequest -= SizeHeight(20);
                }
                var errorCodeHintText = new ExtendedLabel
                {
                    Text = "Enter the error code:",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontFamily = Miscelleneous.VRF_Font,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };

                // The outer stack has a 1-unit padding in the entry colour around an inner stack
                // in the cell colour, so the entry appears with a thin border.
                var errrorCodeEntryOutBorderStack = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = ColorCodes.VRF_Entry,
                    Padding = Miscelleneous.CommonPadding(1, 1, 1, 1)
                };
                var errrorCodeEntryStack = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = ColorCodes.VRF_CellColor,
                    Padding = Miscelleneous.CommonPadding(6, 0, 0, 0)
                };
                errorCodeEntry = new ExtendedEntry
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = deviceWidth - SizeWidth(100),
                    MaxLength = 50,
                    BackgroundColor = ColorCodes.VRF_CellColor,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                    HeightRequest = SizeHeight(45)
                };
                errrorCodeEntryStack.Children.Add(errorCodeEntry);
                errrorCodeEntryOutBorderStack.Children.Add(errrorCodeEntryStack);

                // Each text change uppercases the entry and turns the submit button red or gray,
                // depending on whether it has text.
                errorCodeEntry.TextChanged += OnTextChanged;


                var equipmentTypeHintText = new ExtendedLabel
                {
                    Text = "\nSelect equipment type:",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                    FontFamily = Miscelleneous.VRF_Font,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                submitButton = new ExtendedButton
                {
                    Text = "Submit",
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_WhiteTextColor,
                    BackgroundColor = Color.Gray,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = SizeHeight(40),
                    WidthRequest = SizeWidth(120)
                };

                var submitStack = new StackLayout()
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Padding = Miscelleneous.CommonPadding(0, 0, 0, 0)
                };
                submitStack.Children.Add(submitButton);

                // Does nothing when the entry is null or empty. Otherwise it trims the text and
                // searches the database chosen by App.isVRFApplication, filtered by the parsed
                // selected category id. Any exception, including a failed parse, is logged and not
                // shown to the user.
                submitButton.Clicked += (s, e) =>
                {
                    try
                    {
                        if (errorCodeEntry.Text != null && errorCodeEntry.Text.Length > 0)
                        {
                            var path = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
                            var manager = new ErrorCodeManager(path);
                            var getErrorCode = manager.GetErrorCodeBySearch(errorCodeEntry.Text.Trim(), int.Parse(selectedCategoryId));
                            if (getErrorCode != null)
                            {
                                GASCall.Track_App_Event(GAEventCategory.PageNavigation, "ErrorCode LookUp - " + $"ErroCode Cause And Solution Page for ErroCode :{getErrorCode.ErrorCodes} for Category :{getErrorCode.Category}");
                                // The push is not awaited, so the rest of the handler, including
                                // the console line, runs right away.
                                Navigation.PushAsync(new ErrorCodeCausePage(getErrorCode));
                            }
                            else
                            {
                                DisplayAlert("Invalid Error Code", "This error code does not exist for the equipment you selected.\nPlease try again.", "Ok");
                                var applicationId = App.isVRFApplication ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                                // After a miss, if the update flag for this application id is not
                                // set, LoadAllData is called on the running App instance.
                                if (!App.isUpdateComplete[applicationId])
                                {
                                    App app = (App)Application.Current;
                                    app.LoadAllData(applicationId);
                                }
                            }
                            Console.WriteLine("Clicked Submit");
                        }
                    }
                    catch (Exception exe)
                    {
                        GASCall.Track_App_Exception(exe.ToString());
                    }
                };

                errorGrid = new Grid
                {
                    Padding = Miscelleneous.CommonPadding(0, 20, 0, 0),
                    ColumnSpacing = 0,
                    RowSpacing = deviceWidth < 375 ? SizeHeight(10) : SizeHeight(20),
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition{Height = GridLength.Auto}
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = GridLength.Star },
                    }
                };

                errorCategroryStack = new StackLayout()
                {
                    Spacing = SizeHeight(15),
                    VerticalOptions = LayoutOptions.Fill
                };

                errorCategoryScrollView = new ScrollView()
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HeightRequest = SizeHeight(290),
                    Content = errorCategroryStack
                };
                // Must run after errorCategroryStack exists, because it adds the category rows to
                // that stack.
                GetErrorCodeCategoryData();
                errorGrid.Children.Add(errorCodeHintText, 0, 1);
                errorGrid.Children.Add(errrorCodeEntryOutBorderStack, 0, 2);
                errorGrid.Children.Add(equipmentTypeHintText, 0, 3);
                errorGrid.Children.Add(errorCategoryScrollView, 0, 4);

                // The non-VRF variant tightens the layout and adds a note row. For example, a row
                // gap of 20 becomes 20 / 4 * 3 = 15. The note goes in row 5 and submit moves to
                // row 6.
                if (!App.isVRFApplication)
                {
                    errorCategoryScrollView.HeightRequest = SizeHeight(270);
                    errorGrid.RowSpacing = errorGrid.RowSpacing / 4 * 3;
                    errorGrid.Padding = Miscelleneous.CommonPadding(0, 0, 0, 0);
                    mLayout.Spacing = SizeWidth(10);
                    var errorCodeNoteLabel = new ExtendedLabel
                    {
                        Text = VRFConstants.errorCodeNote,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
                        FontFamily = Miscelleneous.VRF_Font,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.None,
                        TextColor = ColorCodes.VRF_BlackTextColor,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };
                    errorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    errorGrid.Children.Add(errorCodeNoteLabel, 0, 5);
                    errorGrid.Children.Add(submitStack, 0, 6);

                }
                else
                {
                    // In the VRF variant submit sits in row 5, directly under the category list.
                    errorGrid.Children.Add(submitStack, 0, 5);
                }

                mLayout.Children.Add(errorGrid);

                ScrollView errorCodeMainScrollView = new ScrollView
                {
                    Content = mLayout,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = ScrollOrientation.Vertical,
                    BackgroundColor = Color.Transparent
                };

                var errorGridChild = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Fill,
                    Padding = Miscelleneous.CommonPadding(10, 10, 10, 10),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    WidthRequest = deviceWidth - SizeWidth(20),
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto}
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = deviceWidth - SizeWidth(20) }
                    }
                };

                // The rounded gradient and the scroll view share cell (0,0). The scroll view is
                // added second, so it sits on top of the gradient background.
                GradientRound mgradRoundLabel = new GradientRound()
                {
                    BackgroundColor = Color.Transparent,
                    FillColor = ColorCodes.VRF_LightGray,
                    CenterColor = ColorCodes.VRF_GradientWhite,
                };
                errorGridChild.Children.Add(mgradRoundLabel, 0, 0);
                errorGridChild.Children.Add(errorCodeMainScrollView, 0, 0);

                StackLayout mainStack = new StackLayout
                {
                    Spacing = 0
                };
                mainStack.Children.Add(titleStack);
                mainStack.Children.Add(errorGridChild);
                // Content is assigned only if every step above succeeds; an exception is logged
                // and leaves the page without content.
                Content = mainStack;
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString());
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("ErrorCodes Lookup");
        }
        /// <summary>
        /// When the title bar reports back navigation, the page drops its title bar and content and
        /// requests a garbage collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (titleStack.IsNavigateBack)
            {
                titleStack = null;
                Content = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Builds one row per distinct CategoryId, in list order, and the first occurrence wins.
        /// For example, ids 1, 2, 1 give two rows: 1 and 2. Every row starts unselected. If the
        /// list is null or a step throws, only the exception message is logged and the stack may be
        /// left partly filled.
        /// </summary>
        private void GetErrorCodeCategoryData()
        {
            try
            {
                var path = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
                List<int> selectedCategoryList = new List<int>();

                foreach (var item in Miscelleneous.categoryList)
                {
                    var count = selectedCategoryList.Where(x => x == item.CategoryId).Count();
                    if (count == 0)
                    {
                        errorCategroryStack.Children.Add(AddCategoryPart(false, item.Category, item.CategoryId.ToString()));
                        selectedCategoryList.Add(item.CategoryId);
                    }
                }
            }
            catch (Exception exe)
            {
                GASCall.Track_App_Exception(exe.Message);
            }
        }

        /// <summary>
        /// Returns a two-column grid whose AutomationId is the category id. Column 0 holds a stack
        /// containing the radio image, and column 1 holds the label. On an exception it logs and
        /// returns null.
        /// </summary>
        private Grid AddCategoryPart(bool categorySelect, string categoryText, string categoryId)
        {
            Grid grids = null;
            try
            {
                // Rows are 100 scaled units narrower than the screen. The image column asks for
                // one fifth of that width and the label stack for four fifths.
                var gridWidth = deviceWidth - SizeWidth(100);
                var radioImage = new Image
                {
                    AutomationId = categoryId,
                    VerticalOptions = LayoutOptions.Center,
                    Source = radioUnselectedStr,
                    WidthRequest = SizeWidth(35),
                    HeightRequest = SizeWidth(35)

                };

                var categoryOption = new ExtendedLabel
                {
                    Text = categoryText,
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };

                var stack1 = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = gridWidth / 5 * 1
                };
                stack1.Children.Add(radioImage);

                var stack2 = new StackLayout
                {
                    Spacing = 0,
                    Padding = Miscelleneous.CommonPadding(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = gridWidth / 5 * 4
                };
                stack2.Children.Add(categoryOption);


                grids = new Grid
                {
                    AutomationId = categoryId,
                    Padding = Miscelleneous.CommonPadding(0, 0, 0, 0),
                    ColumnSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = gridWidth,
                    RowSpacing = SizeHeight(10),
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto},
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = GridLength.Auto },
                        new ColumnDefinition{ Width = GridLength.Auto }
                    }
                };

                // OnCategroySelected depends on this order: child 0 of the grid must be the stack
                // whose first child is the radio image.
                grids.Children.Add(stack1, 0, 0);
                grids.Children.Add(categoryOption, 1, 0);

                // Each row gets its own tap recognizer. The tapped grid arrives as the sender in
                // OnCategroySelected.
                var errorCodeCategoryTap = new TapGestureRecognizer();
                errorCodeCategoryTap.Tapped += OnCategroySelected;
                grids.GestureRecognizers.Add(errorCodeCategoryTap);

            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString());
            }

            return grids;

        }

        /// <summary>
        /// Gives radio-button behaviour. Tapping the selected row does nothing, so there is no
        /// deselect. Otherwise the previously selected row (found by matching AutomationId) shows
        /// the unselected image, and the tapped row shows the selected image and becomes the new
        /// selection.
        /// </summary>
        private void OnCategroySelected(object sender, EventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                if (grid.AutomationId == selectedCategoryId)
                {
                    return;
                }
                // On the first tap selectedCategoryId is "-1", no row matches, and Find returns
                // null, so the reset below is skipped.
                var selectedGrid = (Grid)errorCategroryStack.Children.ToList().Find(obj => obj.AutomationId == selectedCategoryId);

                if (selectedGrid != null)
                {
                    var stackOld = (StackLayout)selectedGrid.Children[0];
                    Image imageOld = (Image)stackOld.Children[0];
                    imageOld.Source = radioUnselectedStr;
                }
                var stack = grid.Children[0] as StackLayout;
                Image image = (Image)stack.Children[0];
                image.Source = radioSelectedStr;
                selectedCategoryId = grid.AutomationId;
            }
            catch (Exception exe)
            {
                GASCall.Track_App_Exception(exe.ToString());
            }
        }
        /// <summary>
        /// Uppercases whatever is typed and colours submit red when the text is non-empty, gray
        /// when it is empty. The length check uses the text captured before the uppercase
        /// assignment. Writing Text back raises TextChanged again, and on that pass the text is
        /// already uppercase.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                ExtendedEntry entry = sender as ExtendedEntry;
                string oldText = entry.Text;
                entry.Text = entry.Text.ToUpper();

                if (oldText.Length > 0)
                {
                    submitButton.BackgroundColor = ColorCodes.VRF_RedColor;
                }
                else
                {
                    submitButton.BackgroundColor = Color.Gray;
                }
            }
            catch (Exception exe)
            {
                GASCall.Track_App_Exception(exe.ToString());
            }

        }
        /// <summary>
        /// On the first focus event it removes focus from the sending entry and unsubscribes itself
        /// from errorCodeEntry.Focused, so later focus events are left alone.
        /// </summary>
        void UnFoucusEntryFirstTime(object sender, FocusEventArgs e)
        {
            try
            {
                if (e.IsFocused)
                {
                    ((Entry)sender).Unfocus();
                    errorCodeEntry.Focused -= UnFoucusEntryFirstTime;
                }
            }
            catch (Exception exe)
            {
                GASCall.Track_App_Exception(exe.ToString());
            }

        }
        /// <summary>
        /// Reads every category from the database chosen by App.isVRFApplication and stores them as
        /// a list in Miscelleneous.categoryList, which GetErrorCodeCategoryData reads. A failure is
        /// only written to the console, and the shared list keeps whatever value it had.
        /// </summary>
        private void GetErrorCodeData()
        {
            try
            {
                var path = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
                var categoryManager = new ErrorCodeCategoryManager(path);
                var category = new ObservableCollection<ErrorCodeCategoryTable>(categoryManager.GetErrorCodeCategory());
                Miscelleneous.categoryList = category.ToList();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Runs before any layout is built. It loads categories, captures screen sizes, sets the
        /// page colour and image names, and creates the title bar. An exception is logged and can
        /// leave later fields unset.
        /// </summary>
        private void InitializePage()
        {
            try
            {
                GetErrorCodeData();
                deviceWidth = DeviceInfo.deviceWidth;
                // Usable height is the screen height minus the status bar, navigation bar and a
                // further SizeWidth(20).
                viewHeight = DeviceInfo.deviceHeight - DeviceInfo.statusBarHeight - DeviceInfo.navigationBarHeight - SizeWidth(20);
                this.BackgroundColor = ColorCodes.VRF_Brown;
                radioSelectedStr = "radio_selected.png";
                radioUnselectedStr = "radio_unselected.png";

                titleStack = new CustomTitleStackLayout(this, "Error Code Lookup", false, false, false);
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString());
            }

        }
        /// <summary>
        /// Scales a height given for a 667-unit-tall reference screen. For example, on a screen 812
        /// units tall, SizeHeight(45) = 45 / 667 * 812 ≈ 54.8.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            controlHeight = controlHeight / 667 * DeviceInfo.deviceHeight;
            return controlHeight;
        }
        /// <summary>
        /// Scales a width given for a 375-unit-wide reference screen. For example, on a screen 414
        /// units wide, SizeWidth(20) = 20 / 375 * 414 = 22.08.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            controlWidth = controlWidth / 375 * DeviceInfo.deviceWidth;
            return controlWidth;
        }

        /// <summary>
        /// Follows the same steps as the Submit lambda in the constructor. The difference is that
        /// on a miss with the update flag unset, it calls LoadAllData on a newly constructed App
        /// rather than on Application.Current.
        /// </summary>
        private void OnSubmitErrorCode(object s, EventArgs e)
        {
            try
            {
                if (errorCodeEntry.Text != null && errorCodeEntry.Text.Length > 0)
                {
                    var path = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
                    var manager = new ErrorCodeManager(path);
                    // int.Parse succeeds for any row's id, because each AutomationId comes from an
                    // integer CategoryId. It also succeeds for the initial "-1".
                    var getErrorCode = manager.GetErrorCodeBySearch(errorCodeEntry.Text.Trim(), int.Parse(selectedCategoryId));
                    if (getErrorCode != null)
                    {
                        GASCall.Track_App_Event(GAEventCategory.PageNavigation, "ErrorCode LookUp - " + $"ErroCode Cause And Solution Page for ErroCode :{getErrorCode.ErrorCodes} for Category :{getErrorCode.Category}");
                        Navigation.PushAsync(new ErrorCodeCausePage(getErrorCode));
                    }
                    else
                    {
                        DisplayAlert("Invalid Error Code", "This error code does not exist for the equipment you selected.\nPlease try again.", "Ok");

                        var applicationId = App.isVRFApplication ? VRFConstants.VRFApplicationId : VRFConstants.MSApplicationId;
                        if (!App.isUpdateComplete[applicationId])
                        {
                            App app = new App();
                            app.LoadAllData(applicationId);
                        }
                    }
                    Console.WriteLine("Clicked Submit");
                }
            }
            catch (Exception exe)
            {
                GASCall.Track_App_Exception(exe.ToString());
            }
        }

    }
}
