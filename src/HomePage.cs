/*
 * Builds the home screen from three parts stacked top to bottom: a custom title bar with a library
 * count badge and a product switch icon, a carousel of up to three announcements with dot
 * indicators, and a two-column grid of menu tiles. Every size is scaled from a 375 by 667 design
 * to the device through SizeWidth and SizeHeight. The constructor runs InitializePage and
 * AddTitlebar first, because the database path, deviceWidth and titleStack they set are used by
 * the carousel, the announcement load and the final layout. The switch icon flips the product mode
 * and rebuilds the path, menu, announcements, indicators and colours in place. OnAppearing shows a
 * one-time help overlay, keeps the badge count tied to PDF download and delete events, and reloads
 * error code categories into shared state.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using System.Timers;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using TwinTechs.Controls;

namespace ZenreNex
{
    public class HomePage : ContentPage
    {
        /// <summary>
        /// Announcement carousel; its Position is also the index OnItemSelected and CreateIndicator
        /// use into announcementTop3Data.
        /// </summary>
        Xamarin.Forms.CarouselView carouselView;
        /// <summary>
        /// The onboarding fields below stay null until OnBoardScreen and CreateOnBoardIndicator
        /// build them.
        /// </summary>
        Xamarin.Forms.CarouselView onBoardCarouselView;
        StackLayout indicatorStack;
        StackLayout onBoardindicatorStack;
        StackLayout titleStack;
        StackLayout onBoardStackLayout;
        StackLayout OnBoarddotIndicatorView;

        /// <summary>
        /// The grid OnSkipButtonClicked removes the onboarding stack from; the template in
        /// OnBoardScreen declares its own local of the same name, which is a separate object.
        /// </summary>
        Grid gridOnBoard;
        /// <summary>
        /// Copied from DeviceInfo in InitializePage and used for every width and grid track on the
        /// page.
        /// </summary>
        double deviceWidth;
        List<string> onBoardImages;
        Button skipButton;


        /// <summary>
        /// Chosen by product mode in InitializePage and chosen again after each switch; all
        /// database managers on this page are opened with it.
        /// </summary>
        string databasePath = String.Empty;
        /// <summary>
        /// Replaced by a new collection on each successful load rather than changed in place; a
        /// failed load leaves the previous collection in use.
        /// </summary>
        ObservableCollection<AnnouncementTable> announcementTop3Data = new ObservableCollection<AnnouncementTable>();
        Badge myLibCountBadge;
        /// <summary>
        /// Each run of the carousel template overwrites this with the view it just built, so it
        /// refers only to the most recently made carousel view.
        /// </summary>
        Grid grid, gridCarousel;
        ScrollView scrollView;
        private Image switchImage;
        private Image titleImage;
        private Image downloadImage;
        private Image swapImage;
        private ExtendedLabel lineLabel;
        /// <summary>
        /// Set when the last load fell back to mock announcements, so OnAppearing tries the
        /// database again on the next visit.
        /// </summary>
        bool isMock = false;
        /// <summary>
        /// Root of the page; the help overlay is added over the content here and removed from here.
        /// </summary>
        AbsoluteLayout topAbslayout;

        AbsoluteLayout layoutHelp;
        /// <summary>
        /// Order matters: the page setup and title bar come first, then the carousel, which must
        /// exist before GetAnnouncementData sets its ItemsSource, then the indicator stack, which
        /// must exist before CreateIndicator, then the grid, which must exist before ArrangeMenu.
        /// </summary>
        public HomePage()
        {
            InitializePage();
            AddTitlebar();
            // Height 335.5 on the 667-point design; on a device 812 points high that is 335.5 /
            // 667 × 812 ≈ 408.4.
            carouselView = new Xamarin.Forms.CarouselView { WidthRequest = deviceWidth, HeightRequest = SizeHeight(335.5), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                ItemTemplate = new DataTemplate(() =>
                {
                    var announceTitle = new ExtendedLabel
                    {
                        BackgroundColor = Color.Transparent,
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                        TextColor = ColorCodes.VRF_RedColor,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        FontFamily = Miscelleneous.VRF_Font,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        NoOflines = 2,
                    };
                    // The title is limited to two lines and truncated at the tail, so long titles
                    // never push the image out of the carousel.
                    announceTitle.SetBinding(Label.TextProperty, "AnnouncementTitle");
                    var stackAnnounceTitle = new StackLayout
                    {
                        BackgroundColor = Color.FromHex("#E6D6D6D4"),
                        Padding = Miscelleneous.CommonPadding(3, 3, 3, 3),
                    };
                    stackAnnounceTitle.Children.Add(announceTitle);

                    Image announceImage = new Image()
                    {
                        Aspect = Aspect.Fill,
                        WidthRequest = deviceWidth,
                        HeightRequest = SizeHeight(207.5),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = Color.Transparent,
                    };
                    // The template picks its image by the item bound to it, as the carousel makes
                    // its views in any order, more of them than items, and binds them again. An
                    // empty AnnouncementImage, which the placeholder item always has, shows the
                    // half-size logo instead of the bound image.
                    announceImage.BindingContextChanged += (sender, e) =>
                    {
                        // A view with no item yet has a null context; the null-conditional makes
                        // that compare unequal to "", so it takes the else branch and binds the
                        // source normally.
                        if ((announceImage.BindingContext as AnnouncementTable)?.AnnouncementImage == "")
                        {
                            announceImage.Aspect = Aspect.AspectFit;
                            // Half the full width and height, with AspectFit, so the logo sits
                            // inside the slot without being stretched.
                            announceImage.WidthRequest = deviceWidth / 2;
                            announceImage.HeightRequest = SizeHeight(207.5) / 2;
                            announceImage.Source = "vrf_logo.png";
                        }
                        else
                        {
                            announceImage.Aspect = Aspect.Fill;
                            announceImage.WidthRequest = deviceWidth;
                            announceImage.HeightRequest = SizeHeight(207.5);
                            // The full size and Fill aspect are restored here because the same
                            // view can be reused after showing the logo.
                            announceImage.SetBinding(Image.SourceProperty, "AnnouncementImage");
                        }
                    };

                    // Row 0 takes the remaining space and row 1 sizes to the title; the image
                    // spans both rows so the title strip is drawn over the bottom of the image.
                    gridCarousel = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                            new RowDefinition {Height = GridLength.Auto} ,
                        },

                    };
                    // Columns 0 to 1 and rows 0 to 2, so the image covers both rows; the title
                    // stack added next goes into row 1 only.
                    gridCarousel.Children.Add(announceImage, 0, 1, 0, 2);
                    gridCarousel.Children.Add(stackAnnounceTitle, 0, 1);
                    // The handler ignores which view was tapped and opens the item at the
                    // carousel's current position.
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += OnItemSelected;
                    gridCarousel.GestureRecognizers.Add(tap);

                    return gridCarousel;
                })
            };

            // Fills announcementTop3Data before CreateIndicator below, which takes its dot count
            // from that collection.
            GetAnnouncementData();

            carouselView.Position = 0;
            carouselView.PositionChanged += OnPositionSelected;

            StackLayout indicatorStackLayout = new StackLayout { HeightRequest = SizeHeight(20), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal };

            indicatorStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal };

            // The 3 passed here is replaced inside CreateIndicator by the announcement count
            // whenever that collection is non-null.
            CreateIndicator(3, carouselView.Position);


            indicatorStackLayout.Children.Add(indicatorStack);

            // On a 375-point-wide device each column is (375 − 45) / 2 = 165 and each of the four
            // rows is 375 / 2 − 60 = 127.5, giving room for eight tiles in two columns.
            grid = new Grid
            {
                BackgroundColor = ColorCodes.VRF_Brown,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = Miscelleneous.CommonPadding(15, 0, 15, 15),
                RowSpacing = SizeWidth(15),
                ColumnSpacing = SizeWidth(15),
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(deviceWidth / 2 - SizeWidth(60))},
                    new RowDefinition {Height = new GridLength(deviceWidth / 2 - SizeWidth(60))},
                    new RowDefinition {Height = new GridLength(deviceWidth / 2 - SizeWidth(60))},
                    new RowDefinition {Height = new GridLength(deviceWidth / 2 - SizeWidth(60))}
                }           ,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength((deviceWidth - SizeWidth(45)) / 2) },
                    new ColumnDefinition { Width = new GridLength((deviceWidth - SizeWidth(45)) / 2) }
                },
            };


            // Needs grid to exist, because it clears and refills grid's children.
            ArrangeMenu();

            scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = grid
            };

            StackLayout stackCarousel = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    titleStack,
                    carouselView,
                    indicatorStackLayout,
                    scrollView,
                }
            };

            stackCarousel.Padding = new Thickness(0, 0, 0, 0);
            topAbslayout = new AbsoluteLayout();
            // The content fills the whole device area; SwitchHelper later adds its overlay to the
            // same absolute layout so it sits on top.
            topAbslayout.Children.Add(stackCarousel, new Rectangle(0, 0, DeviceInfo.deviceWidth, DeviceInfo.deviceHeight));
            Content = topAbslayout;
        }

        void InitializePage()
        {
            deviceWidth = DeviceInfo.deviceWidth;
            this.BackgroundColor = ColorCodes.VRF_Brown;
            // Re-run by OnSwitchAppClicked after the mode flag changes, so the path follows the
            // current product.
            databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
        }

        /// <summary>
        /// Clears the grid and fills it again in the order returned by MenuArranger.GetMenuData,
        /// placing tiles left to right, two per row. Any exception is logged and swallowed, which
        /// can leave the grid partly filled.
        /// </summary>
        public void ArrangeMenu()
        {
            try
            {
                var gridChildren = grid.Children.ToList();
                if (gridChildren.Count > 0)
                {
                    // Works from the last child to the first over a copied list, so removal never
                    // shifts an index still to be visited.
                    for (int i = gridChildren.Count - 1; i >= 0; i--)
                    {
                        grid.Children.RemoveAt(i);
                        Console.WriteLine("index :" + i.ToString());
                    }
                }
                List<HomeMenuTable> homeMenuData = MenuArranger.GetMenuData();
                // j is the column and t the row; both start at −1 so the first increment yields
                // cell (0, 0).
                int j = -1, t = -1;
                int count = 0;
                foreach (HomeMenuTable menu in homeMenuData)
                {
                    int menuId = menu.MenuID;
                    // j cycles 0, 1, 0, 1 and t rises on each even count: items 0 to 3 land in
                    // (0,0), (1,0), (0,1), (1,1).
                    j++;
                    if (j > 1)
                        j = 0;
                    if (count % 2 == 0)
                        t++;
                    Console.WriteLine(menu.MenuName + "/" + menuId.ToString() + "/" + homeMenuData + "/" + j + "/" + t);
                    // A menu id with no case here adds no tile, but count still advances, so its
                    // cell is left empty and later tiles keep their positions.
                    switch (menuId)
                    {
                        case (int)enMenus.Announcements:
                            // The third argument becomes the tile's StyleId, which
                            // OnMenuButtonClick reads back as the menu id and compares with
                            // enMenus to choose the page.
                            MenuChildAdd(BuildMenuItem("announcement.png", "Announcements", 0), 
                                         j, t);
                            break;
                        case (int)enMenus.TechnicalPubs:
                            MenuChildAdd(BuildMenuItem("docs.png", "Technical Publications", 1), j, t);
                            break;
                        case (int)enMenus.ErrorCodeLookup:
                            MenuChildAdd(BuildMenuItem("errorcode.png", "Error Code Lookup", 2), j, t);
                            break;
                        case (int)enMenus.Video:
                            MenuChildAdd(BuildMenuItem("video.png", "Videos", 3), j, t);
                            break;
                        case (int)enMenus.QuickReference:
                            MenuChildAdd(BuildMenuItem("qref.png", "Quick Reference", 4), j, t);
                            break;
                        case (int)enMenus.Training:
                            MenuChildAdd(BuildMenuItem("training.png", "Training", 5), j, t);
                            break;
                        case (int)enMenus.TrimCharge:
                            MenuChildAdd(BuildMenuItem("trim.png", "Refrigerant Charge", 6), j, t);
                            break;
                        case (int)enMenus.ContactUs:
                            MenuChildAdd(BuildMenuItem("contactus.png", "Contact us", 7), j, t);
                            break;
                    }
                    count++;
                    
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Menu Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Removing the view before adding it keeps one view from appearing twice if it is already
        /// in the grid.
        /// </summary>
        void MenuChildAdd(GradientRound stack, int left, int top)
        {
            grid.Children.Remove(stack);
            grid.Children.Add(stack, left, top);
        }
        /// <summary>
        /// Runs on every return to the page, so each step here is written to be repeatable.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The preference is set right after the overlay is built, so the help shows only on
            // the first appearance for which the flag reads false.
            if(!App.sharedPreference.GetBool("IsHelpMenuShownKey", -1))
            {
                SwitchHelper();
                App.sharedPreference.SetBool("IsHelpMenuShownKey",true);
            }
            double scrollHeight = scrollView.Height;
            double gridHeight = grid.Height;
            GASCall.Track_App_Page("Home");

            Miscelleneous.CurrentPage = this;
            // A visit after a mock fallback tries the database again and resets the dots to the
            // first position.
            if (isMock)
            {
                GetAnnouncementData();
                CreateIndicator(3, 0);
            }

            updateMyDocsCount();
            // Unsubscribing before subscribing keeps one handler per event however many times the
            // page appears.
            Helper.Instance.pdfDeletedEvent -= pdfDeleted;
            Helper.Instance.pdfDeletedEvent += pdfDeleted;
            Helper.Instance.pdfDownlodedEvent -= pdfDownloaded;
            Helper.Instance.pdfDownlodedEvent += pdfDownloaded;
            GetErrorCodeData();
        }

        /// <summary>
        /// Builds a dark overlay with a copy of the swap icon placed over the real one, an arrow, a
        /// hint and a close icon. One shared tap recognizer on every piece removes them all, so a
        /// tap anywhere dismisses it.
        /// </summary>
        void SwitchHelper()
        {
            layoutHelp = new AbsoluteLayout();
            layoutHelp.BackgroundColor = Color.FromRgba(64, 64, 64, 0.8);
            swapImage = new Image() { HeightRequest = 25, WidthRequest = 25, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };
            swapImage.Source = "swap_White.png";
            Image arrowImage = new Image() { HeightRequest = 300, WidthRequest = 100, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };
            arrowImage.Source = "help_arrow.png";
            ExtendedLabel labelHelper = new ExtendedLabel()
            {
                BackgroundColor = Color.Transparent,
                Text = "Tap here to swap between the VRF and Mini-Splits products",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ColorCodes.VRF_WhiteTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(ExtendedLabel))
            };
            Image closeImage = new Image() { HeightRequest = 30, WidthRequest = 30, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };
            closeImage.Source = "close_icon.png";
            StackLayout helpStack = new StackLayout() { BackgroundColor = Color.FromRgba(0, 0, 0, 0.7) };
            // Uses the switch icon's laid-out X and Y summed up its parents, so the placement
            // reflects the layout at the time OnAppearing calls this.
            var coordinatesSw = GetScreenCoordinates(switchImage);

            AbsoluteLayout.SetLayoutBounds(layoutHelp, new Rectangle(0, 0, deviceWidth, DeviceInfo.deviceHeight));
            AbsoluteLayout.SetLayoutBounds(helpStack, new Rectangle(0, 0, deviceWidth, DeviceInfo.deviceHeight));
            AbsoluteLayout.SetLayoutBounds(swapImage, new Rectangle(coordinatesSw[0], coordinatesSw[1], switchImage.WidthRequest, switchImage.HeightRequest));
            // The arrow is drawn 70 left of and 50 above the icon's origin; the label goes 200
            // below it.
            AbsoluteLayout.SetLayoutBounds(arrowImage, new Rectangle(coordinatesSw[0] - 70, coordinatesSw[1] - 50, arrowImage.WidthRequest, arrowImage.HeightRequest));
            AbsoluteLayout.SetLayoutBounds(labelHelper, new Rectangle(SizeWidth(40), coordinatesSw[1] + 200, deviceWidth - SizeWidth(80), 100));
            // Centred horizontally and 70 above the bottom: on a 375-wide screen x is (375 − 30) /
            // 2 = 172.5.
            AbsoluteLayout.SetLayoutBounds(closeImage, new Rectangle((deviceWidth-closeImage.WidthRequest)/2, DeviceInfo.deviceHeight - 70, closeImage.WidthRequest, closeImage.HeightRequest));
            topAbslayout.Children.Add(layoutHelp);
            layoutHelp.Children.Add(helpStack);
            layoutHelp.Children.Add(swapImage);
            layoutHelp.Children.Add(arrowImage);
            layoutHelp.Children.Add(labelHelper);
            layoutHelp.Children.Add(closeImage);
            // After the children are removed, the overlay layout itself is taken off the root, so
            // SwitchHelper builds a fresh one on any later call.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                layoutHelp.Children.Remove(helpStack);
                layoutHelp.Children.Remove(swapImage);
                layoutHelp.Children.Remove(arrowImage);
                layoutHelp.Children.Remove(labelHelper);
                layoutHelp.Children.Remove(closeImage);
                topAbslayout.Children.Remove(layoutHelp);
            };
            helpStack.GestureRecognizers.Add(tap);
            swapImage.GestureRecognizers.Add(tap);
            arrowImage.GestureRecognizers.Add(tap);
            labelHelper.GestureRecognizers.Add(tap);
            closeImage.GestureRecognizers.Add(tap);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared so shared code that reads CurrentPage does not find this page while it is
            // hidden.
            Miscelleneous.CurrentPage = null;
        }

        /// <summary>
        /// Loads error code categories from the current database into the shared
        /// Miscelleneous.categoryList; if the load throws, the error is logged and the previous
        /// list stays.
        /// </summary>
        void GetErrorCodeData()
        {
            try
            {
                ErrorCodeCategoryManager ecm = new ErrorCodeCategoryManager(databasePath);
                ObservableCollection<ErrorCodeCategoryTable> ecmList = new ObservableCollection<ErrorCodeCategoryTable>(ecm.GetErrorCodeCategory());
                Miscelleneous.categoryList = ecmList.ToList();

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Both PDF handlers only refresh the badge, so the count follows downloads and deletions
        /// made from other pages.
        /// </summary>
        void pdfDeleted(object sender, PdfDeletedEventArgs e)
        {
            try
            {
                updateMyDocsCount();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        void pdfDownloaded(object sender, PdfDowloadedEventArgs e)
        {
            try
            {
                updateMyDocsCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Called once the badge exists in AddTitlebar and again on each appearance, switch and PDF
        /// event; failures are logged and the old text stays.
        /// </summary>
        void updateMyDocsCount()
        {
            try
            {
                myLibCountBadge.Text = Helper.Instance.GetMyDocsCount().ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds the onboarding carousel, its dot row and a Skip button into onBoardStackLayout.
        /// GetOnBoardImages must follow the carousel's creation because it sets ItemsSource, and
        /// CreateOnBoardIndicator must run before OnBoarddotIndicatorView is added to the dot grid
        /// because it creates that stack.
        /// </summary>
        void OnBoardScreen()
        {
            onBoardCarouselView = new Xamarin.Forms.CarouselView {  WidthRequest = deviceWidth-SizeWidth(20), HeightRequest = DeviceInfo.deviceHeight-SizeHeight(40), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                ItemTemplate = new DataTemplate(() =>
                {
                    FastImage onboardImage = new FastImage()
                    {
                        Aspect = Aspect.AspectFill,
                        WidthRequest = deviceWidth-SizeWidth(20),
                        HeightRequest = DeviceInfo.deviceHeight-SizeHeight(40),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };
                    // The image is the item bound to the view, as the carousel makes its views in
                    // any order and more of them than items.
                    onboardImage.SetBinding(Image.SourceProperty, ".");
                   

                    // This local grid belongs to one onboarding slide and is separate from the
                    // gridOnBoard field.
                    Grid gridOnBoard = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.CenterAndExpand,

                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                            new RowDefinition {Height = GridLength.Auto} ,
                        },

                    };
                    gridOnBoard.Children.Add(onboardImage, 0, 0);

                    return gridOnBoard;
                })
            };

            skipButton = new Button
            {
                HeightRequest = SizeWidth(20),
                WidthRequest = SizeWidth(50),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = ColorCodes.VRF_WhiteTextColor,
                Text = "Skip",

            };
            skipButton.Clicked += OnSkipButtonClicked;





            GetOnBoardImages();
            onBoardCarouselView.Position = 0;
            onBoardCarouselView.PositionChanged += OnBoardPositionSelected;


            onBoardStackLayout = new StackLayout
            {
                Padding = Miscelleneous.CommonPadding(0, 20, 0, 10),
                BackgroundColor=ColorCodes.VRF_SemiBlack,
                Spacing = 0,
            };


            onBoardStackLayout.Children.Add(onBoardCarouselView);
            // With the indicator stack still null or empty this takes the build branch, creating
            // one dot per image.
            CreateOnBoardIndicator(onBoardImages.Count(), onBoardCarouselView.Position);

            Grid onBoardDotGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.Transparent, WidthRequest = deviceWidth - SizeWidth(20), HeightRequest = SizeHeight(30), VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.Center, Padding = Miscelleneous.CommonPadding(0, 0, 0, 0), RowDefinitions =
                    {
                        new RowDefinition {Height = GridLength.Auto},
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition {Width=deviceWidth-SizeWidth(20)},
                    },
            };
            onBoardDotGrid.Children.Add(OnBoarddotIndicatorView, 0, 0);
            // The button and dots share the one cell; the dots are centred and the button aligned
            // to the end, so they sit side by side on one line.
            onBoardDotGrid.Children.Add(skipButton, 0, 0);
            onBoardStackLayout.Children.Add(onBoardDotGrid);

        }

        /// <summary>
        /// Makes one rounded tile with an icon above a label. styleId goes into StyleId, which is
        /// how OnMenuButtonClick later tells which tile was tapped.
        /// </summary>
        GradientRound BuildMenuItem(string imageName, string menuName, int styleId)
        {
            GradientRound menu = new GradientRound()
            {
                BackgroundColor = Color.Transparent,
                FillColor = ColorCodes.VRF_LightGray,
                CenterColor = ColorCodes.VRF_GradientWhite,
                Padding = Miscelleneous.CommonPadding(5, 5, 5, 5),
                StyleId = styleId.ToString(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };

            Image pdfImage = new Image() { WidthRequest = SizeWidth(100), HeightRequest = SizeHeight(75), VerticalOptions = LayoutOptions.Center, Source = imageName.ToString() };
            // On the iPhoneX device name only the tile with style 1 gets a smaller icon, 90 by 65
            // on the design scale instead of 100 by 75.
            if (DeviceInfo.deviceName == "iPhoneX" && styleId == 1)
            {
                pdfImage.WidthRequest = SizeWidth(90); pdfImage.HeightRequest = SizeHeight(65);
            }
            var pdfName = new ExtendedLabel { Text = menuName, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)), VerticalOptions = LayoutOptions.End, VerticalTextAlignment = TextAlignment.End, HorizontalTextAlignment = TextAlignment.Center };

            StackLayout imageStack = new StackLayout { Padding = Miscelleneous.CommonPadding(0, 3, 0, 0), VerticalOptions = LayoutOptions.CenterAndExpand};
            imageStack.Children.Add(pdfImage);
            StackLayout labelStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand};
            labelStack.Children.Add(pdfName);
            menu.Children.Add(imageStack);
            menu.Children.Add(labelStack);

            // Each tile gets its own recognizer, all routed to OnMenuButtonClick.
            var menuTapped = new TapGestureRecognizer();
            menuTapped.Tapped += OnMenuButtonClick;
            menu.GestureRecognizers.Add(menuTapped);
            return menu;
        }

        /// <summary>
        /// Hides the system navigation bar and builds a replacement in titleStack: a status bar
        /// spacer, a bar holding the library icon and count badge, the title image and the switch
        /// icon, then a one-point line. It must run before AssignSwitchImage and updateMyDocsCount
        /// can work, since it creates the switch image and the badge.
        /// </summary>
        void AddTitlebar()
        {
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);


            var statusBarStack = new StackLayout { HeightRequest = DeviceInfo.statusBarHeight, BackgroundColor = Color.Transparent };


            StackLayout navBarStack = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = DeviceInfo.navigationBarHeight - 1, BackgroundColor = Color.Transparent, };
            StackLayout titleStackLayout = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            titleImage = new Image { HeightRequest = 30, WidthRequest = 200, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Source = VRFConstants.HomeImage };
            titleImage.BackgroundColor = Color.Transparent;
            titleStackLayout.Children.Add(titleImage);


            StackLayout downloadStackLayout = new StackLayout { Padding = new Thickness(10,0,0,0), VerticalOptions = LayoutOptions.EndAndExpand, BackgroundColor = Color.Transparent };
            downloadImage = new Image { HeightRequest = 25, WidthRequest = 25, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start, VerticalOptions=LayoutOptions.End, Source = VRFConstants.DownloadImage };
            StackLayout switchStackLayout = new StackLayout { Padding = new Thickness(0, 0, 25, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
            switchImage = new Image { HeightRequest = 25, WidthRequest = 25, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };

            lineLabel = new ExtendedLabel() { HeightRequest = 1, BackgroundColor = ColorCodes.VRF_LineLabel };
            // switchImage must exist before this, since it sets switchImage's source by mode.
            AssignSwitchImage();

            StackLayout childStack = new StackLayout
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(35, 0, 5, 10),
                VerticalOptions = LayoutOptions.End
            };

            myLibCountBadge = new Badge(23, 13)
            {
                BoxColor = ColorCodes.VRF_RedColor,
                HorizontalOptions = LayoutOptions.Start,
            };

            // The badge exists now, so the count is filled in before the page is first shown.
            updateMyDocsCount();
            childStack.Children.Add(myLibCountBadge);

            downloadStackLayout.Children.Add(downloadImage);
            switchStackLayout.Children.Add(switchImage);

            var myDocTap = new TapGestureRecognizer();
            var switchTap = new TapGestureRecognizer();
            switchTap.Tapped += OnSwitchAppClicked;
            switchStackLayout.GestureRecognizers.Add(switchTap);
            myDocTap.Tapped += OnMyDocsClicked;
            downloadStackLayout.GestureRecognizers.Add(myDocTap);
            // Four equal columns of a quarter of the width each; on a 375-wide screen each is
            // 93.75.
            var titleCommonGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = deviceWidth,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(deviceWidth/4) },
                    new ColumnDefinition { Width = new GridLength(deviceWidth/4) },
                    new ColumnDefinition { Width = new GridLength(deviceWidth/4) },
                    new ColumnDefinition { Width = new GridLength(deviceWidth/4) },
                },
            };
            // Badge and library icon share column 0 and overlap, the badge padded so it sits to
            // the upper right of the icon; title and switch span all four columns, the title
            // centred and the switch aligned to the end with 25 of right padding.
            titleCommonGrid.Children.Add(childStack, 0, 0);
            titleCommonGrid.Children.Add(titleStackLayout, 0, 4, 0, 1);
            titleCommonGrid.Children.Add(downloadStackLayout, 0, 0);
            titleCommonGrid.Children.Add(switchStackLayout, 0, 4, 0, 1);

            navBarStack.Children.Add(titleCommonGrid);


            titleStack = new StackLayout { BackgroundColor = ColorCodes.VRF_NavigationBar, Orientation = StackOrientation.Vertical, Spacing = 0 };
            titleStack.Children.Add(statusBarStack);
            titleStack.Children.Add(navBarStack);
            titleStack.Children.Add(lineLabel);
        }

        /// <summary>
        /// Sets the four fixed onboarding images as the carousel's items; onBoardCarouselView must
        /// already exist.
        /// </summary>
        void GetOnBoardImages()
        {
            try
            {
                onBoardImages = new List<string>();


                onBoardImages.Add("OnBoardScreen1.jpg");
                onBoardImages.Add("OnBoardScreen2.jpg");
                onBoardImages.Add("OnBoardScreen3.jpg");
                onBoardImages.Add("OnBoardScreen4.jpg");
                onBoardCarouselView.ItemsSource = onBoardImages;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Loads the newest three announcements, falling back first to three mock items and then to
        /// one placeholder, so the carousel is never left without an item. Any exception is logged
        /// and leaves the previous collection and ItemsSource in place.
        /// </summary>
        public void GetAnnouncementData()
        {
            AnnouncementManager annonceManager = new AnnouncementManager(databasePath);

            try
            {
                // Reset before loading so a successful database read clears any earlier mock
                // state.
                isMock = false;
                announcementTop3Data = new ObservableCollection<AnnouncementTable>(annonceManager.GetTop3Announcements());

                //  Mock Data If Empty
                if (announcementTop3Data == null || announcementTop3Data.Count == 0 || announcementTop3Data[0] == null)
                {
                    // Mock data is used when the database returns nothing or a null first entry,
                    // and isMock makes OnAppearing retry later.
                    MockData mockData = new MockData();
                    announcementTop3Data = new ObservableCollection<AnnouncementTable>
                        (mockData.GetMockAnnouncements().Take(3));
                    isMock = true;
                }

                // If even the mock source gives nothing, a single item with an empty image and
                // title is shown; the template turns the empty image into the logo.
                if (announcementTop3Data.Count == 0 || announcementTop3Data[0] == null)
                {
                    announcementTop3Data.Clear();
                    announcementTop3Data.Add(new AnnouncementTable { AnnouncementImage = "", AnnouncementTitle = "" });
                }

                // ItemsSource is set first to a one-item sequence and then to the full collection;
                // the second assignment is the one that remains.
                carouselView.ItemsSource = announcementTop3Data.Take(1);

                carouselView.ItemsSource = announcementTop3Data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                annonceManager = null;
            }
        }

        void GetAllQuickCategories()
        {
        }


        /// <summary>
        /// Flips the product, then redoes each mode-dependent step. InitializePage must come before
        /// GetAnnouncementData and GetErrorCodeData because it sets the databasePath they open.
        /// </summary>
        void OnSwitchAppClicked(object sender, EventArgs args)
        {
            Helper.Instance.switchApp();
            App.isVRFApplication = Helper.Instance.isVRF();
            InitializePage();
            downloadImage.Source = VRFConstants.DownloadImage;
            AssignSwitchImage();
            ArrangeMenu();
            GetAnnouncementData();
            // The 3 is replaced by the new announcement count inside CreateIndicator; the dots
            // restart at the first item.
            CreateIndicator(3, 0);
            lineLabel.BackgroundColor = ColorCodes.VRF_LineLabel;
            titleImage.Source = VRFConstants.HomeImage;
            this.BackgroundColor = ColorCodes.VRF_Brown;
            titleStack.BackgroundColor = ColorCodes.VRF_NavigationBar;
            grid.BackgroundColor = ColorCodes.VRF_Brown;
            // gridCarousel refers only to the last view the template built, so only that view's
            // background is set here.
            gridCarousel.BackgroundColor = Color.Transparent;
            // Sets the bar text colour on the application's main page, which this page does not
            // own.
            Application.Current.MainPage.SetValue(NavigationPage.BarTextColorProperty, ColorCodes.StatusBarFontColor);
            GetErrorCodeData();
            updateMyDocsCount();
        }

        /// <summary>
        /// Picks the swap icon's shade from the current product mode.
        /// </summary>
        void AssignSwitchImage()
        {
            if (Helper.Instance.isVRF())
            {
                switchImage.Source = "swap_light_gray.png";
            }
            else
            {
                switchImage.Source = "swap_dark_gray.png";
            }
        }
        /// <summary>
        /// Opens the user's library page on top of this one.
        /// </summary>
        void OnMyDocsClicked(object sender, EventArgs args)
        {
            Console.WriteLine("My Docs Clicked!!!");
            Navigation.PushAsync(new MyLibraryPage());
        }

        void OnMyDocsClicked2(object sender, EventArgs args)
        {
            Console.WriteLine("My Docs Clicked!!!");
            Navigation.PushAsync(new MyLibraryPage());
        }

        /// <summary>
        /// Reads the tile's StyleId back as the menu id, records the tap in the database on a
        /// separate thread, and pushes the matching page without waiting for that write.
        /// </summary>
        void OnMenuButtonClick(object sender, EventArgs e)
        {
            var MenuId = Convert.ToInt32((sender as StackLayout).StyleId);
            // The manager is created inside the thread, so the database write does not run on the
            // UI thread; navigation below proceeds at once.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                HomeMenuManager homeMenuManager = new HomeMenuManager(databasePath);
                homeMenuManager.UpdateHomeMenu(MenuId);
            })).Start();

            switch (MenuId)
            {
                case (int)enMenus.Announcements:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Announcemnt page");
                    Navigation.PushAsync(new AnnouncementPage());
                    break;
                case (int)enMenus.TechnicalPubs:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Documents And Manuals page");
                    Navigation.PushAsync(new DocumentAndManuals(VRFConstants.DocumentsAndManualsPage, VRFConstants.TechnicalPublicationsPage, 0));
                    break;
                case (int)enMenus.ErrorCodeLookup:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - ErroCode Lookup page");
                    Navigation.PushAsync(new ErrorCodeSearchPage());
                    break;
                case (int)enMenus.Video:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Videos page");
                    Navigation.PushAsync(new VideosPage());
                    break;
                case (int)enMenus.QuickReference:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Quick reference page");
                    Navigation.PushAsync(new QRMasterPage());
                    break;
                case (int)enMenus.Training:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Training page");
                    Navigation.PushAsync(new TrainingPage());
                    break;
                case (int)enMenus.TrimCharge:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Trim charge page");
                    // The same menu leads to one of two different pages depending on the product
                    // mode at tap time.
                    if (Helper.Instance.isVRF())
                        Navigation.PushAsync(new RefrigerantChargePageNew());
                    else
                        Navigation.PushAsync(new TrimChargePageMiniSplit());
                    break;
                case (int)enMenus.ContactUs:
                    GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Menu - Contact us page");
                    Navigation.PushAsync(new ContactUsPage());
                    break;
            }
        }

        /// <summary>
        /// Opens details for the announcement at the carousel's current position, whichever view
        /// raised the tap.
        /// </summary>
        void OnItemSelected(object sender, EventArgs e)
        {
            GASCall.Track_App_Event(GAEventCategory.PageNavigation, "Home Announcement Carousel - Announcement details page");
            // When the placeholder is showing, this opens details for the item with empty image
            // and title.
            AnnouncementTable selectedAnnouncement = announcementTop3Data[carouselView.Position];
            Navigation.PushAsync(new AnnouncementDetailsPage(selectedAnnouncement));
        }

        
        /// <summary>
        /// Uses an as-cast, so the result is null whenever ItemsSource is not a
        /// List&lt;AnnouncementTable&gt;.
        /// </summary>
        public List<AnnouncementTable> carouselAnnouncement
        {
            get
            {
                return carouselView.ItemsSource as List<AnnouncementTable>;
            }
        }

        /// <summary>
        /// Moves the highlighted dot and relabels the button "Go" on the last slide: with four
        /// images, position 3 gives 4 == 3 + 1.
        /// </summary>
        void OnBoardPositionSelected(object sender, EventArgs e)
        {
            CreateOnBoardIndicator(onBoardImages.Count, onBoardCarouselView.Position);
            if(onBoardImages.Count == onBoardCarouselView.Position + 1)
            {
                skipButton.Text = "Go";
            }
            else
            {
                skipButton.Text = "Skip";
            }
        }
        /// <summary>
        /// Takes the onboarding stack off the grid and empties its views. Exceptions are swallowed
        /// with no logging.
        /// </summary>
        void OnSkipButtonClicked(object sender, EventArgs e)
        {
            try
            {
                gridOnBoard.Children.Remove(onBoardStackLayout);
                onBoardCarouselView = null;
                // An emptied but non-null indicator stack makes a later CreateOnBoardIndicator
                // take its build branch again.
                onBoardindicatorStack.Children.Clear();
                OnBoarddotIndicatorView.Children.Clear();
                onBoardStackLayout.Children.Clear();
            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Keeps the dots in step with swipes on the announcement carousel.
        /// </summary>
        void OnPositionSelected(object sender, EventArgs e)
        {
            CreateIndicator(3, carouselView.Position);
        }

        /// <summary>
        /// Highlights the dot for the given position, recolouring the existing dots when their
        /// count matches and rebuilding the row when it does not. Failures are logged.
        /// </summary>
        public void CreateIndicator(int totalView, int position)
        {
            try
            {
                // Setting Position again when this runs from PositionChanged assigns the value it
                // already has; from the switch or OnAppearing it moves the carousel to the given
                // item.
                carouselView.Position = position;
                if (announcementTop3Data != null)
                {
                    // The collection count wins over the argument, so a single placeholder gives
                    // one dot and three announcements give three.
                    totalView = announcementTop3Data.Count;
                }
                // Dots are matched to positions by AutomationId: with three dots and position 1,
                // the dot with id "1" turns red and the others the unselected colour.
                if (indicatorStack.Children.Count > 0 && indicatorStack.Children.Count == totalView)
                {
                    foreach (Button child in indicatorStack.Children.ToList())
                    {
                        if (child.AutomationId == position.ToString())
                        {
                            child.BackgroundColor = ColorCodes.VRF_RedColor;
                        }
                        else
                        {
                            child.BackgroundColor = ColorCodes.PageIndicatorUnselectColor;
                        }
                    }
                }
                else
                {
                    // Removes the children through a copied list so the collection is not changed
                    // while it is being walked.
                    var indicatorChildren = indicatorStack.Children.ToList();
                    foreach (var child in indicatorChildren)
                    {
                        indicatorStack.Children.Remove(child);

                    }
                    for (int i = 0; i < totalView; i++)
                    {
                        var indicatorButton = new Button
                        {
                            HeightRequest = SizeWidth(8),
                            WidthRequest = SizeWidth(8),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            BorderRadius = Convert.ToInt32(SizeWidth(5)),
                            AutomationId = i.ToString()
                        };
                        if (position == i)
                        {
                            indicatorButton.BackgroundColor = ColorCodes.VRF_RedColor;
                        }
                        else
                        {
                            indicatorButton.BackgroundColor = ColorCodes.PageIndicatorUnselectColor;
                        }
                        indicatorStack.Children.Add(indicatorButton);
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Unlike CreateIndicator, this never compares the dot count: any existing dots are only
        /// recoloured, with white for unselected, and a null or empty stack is built afresh
        /// together with its container.
        /// </summary>
        void CreateOnBoardIndicator(int totalView, int position)
        {
            try
            {
                if (onBoardindicatorStack != null && onBoardindicatorStack.Children.Count > 0)
                {
                    foreach (Button child in onBoardindicatorStack.Children.ToList())
                    {
                        if (child.AutomationId == position.ToString())
                        {
                            child.BackgroundColor = ColorCodes.VRF_RedColor;
                        }
                        else
                        {
                            child.BackgroundColor = Color.White;
                        }
                    }
                }
                else
                {
                    // Both stacks are new objects, so a caller that has already added the old
                    // OnBoarddotIndicatorView elsewhere keeps the old one.
                    onBoardindicatorStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Orientation = StackOrientation.Horizontal };

                    OnBoarddotIndicatorView = new StackLayout { Spacing=0, HeightRequest = SizeHeight(20), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Orientation = StackOrientation.Horizontal };

                    for (int i = 0; i < totalView; i++)
                    {
                        var indicatorButton = new Button
                        {
                            HeightRequest = SizeWidth(8),
                            WidthRequest = SizeWidth(8),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            BorderRadius = 5,
                            AutomationId = i.ToString()
                        };
                        if (position == i)
                        {
                            indicatorButton.BackgroundColor = ColorCodes.VRF_RedColor;
                        }
                        else
                        {
                            indicatorButton.BackgroundColor = Color.White;
                        }
                        onBoardindicatorStack.Children.Add(indicatorButton);
                    }
                    OnBoarddotIndicatorView.Children.Add(onBoardindicatorStack);

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Exposes this page's navigation stack to other code.
        /// </summary>
        public INavigation CurrentNavigation
        {
            get
            {
                return Navigation;
            }
        }

        /// <summary>
        /// Scales a height from the 667-point design height: on a device 812 high, 207.5 becomes
        /// 207.5 / 667 × 812 ≈ 252.6.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            controlHeight = controlHeight / 667 * DeviceInfo.deviceHeight;
            return controlHeight;
        }


        /// <summary>
        /// Scales a width from the 375-point design width: on a device 414 wide, 15 becomes 15 /
        /// 375 × 414 = 16.56.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            controlWidth = controlWidth / 375.0 * DeviceInfo.deviceWidth;
            return controlWidth;
        }


        /// <summary>
        /// Returns the view's position as [x, y] by adding its own X and Y to those of each
        /// ancestor, up to and including the one whose parent is the App.
        /// </summary>
        public List<double> GetScreenCoordinates(VisualElement view)
        {
            double offsetX = view.X;
            double offsetY = view.Y;

            // A view placed directly under the App keeps its own X and Y with no ancestors added.
            if (view.Parent.GetType() != typeof(App))
            {
                VisualElement parent = (VisualElement)view.Parent;
                while (parent != null)
                {
                    offsetX += parent.X;
                    offsetY += parent.Y;
                    // The ancestor directly under the App is added before the walk stops; each
                    // step casts the parent to VisualElement, so a non-visual ancestor would
                    // throw.
                    if (parent.Parent.GetType() == typeof(App))
                    {
                        parent = null;
                    }
                    else
                    {
                        parent = (VisualElement)parent.Parent;
                    }
                }
            }
            var cordinates = new List<double>() { offsetX, offsetY };
            return cordinates;
        }

    }
}
