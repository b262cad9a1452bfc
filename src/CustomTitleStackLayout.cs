/*
 * Builds a custom header that replaces the host page's own navigation bar. It stacks a status-bar
 * spacer, a title row and a one-unit divider line vertically with no spacing. The title row is a
 * three-column grid holding a back control, the centred title and an optional share icon. Tapping
 * the back control pops the page (or a modal, or every page down to the root) and records the tap,
 * which the host page reads through IsNavigateBack. Share taps are passed on through the
 * OnShareTapped event, and the title grid, labels and share stack are exposed to callers.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenreNex.Data;

namespace ZenreNex
{
    public class CustomTitleStackLayout : StackLayout
    {
        public ExtendedLabel titleLabel, lineLabel;
        Image backImage;
        Grid gridTitle;
        /// <summary>
        /// Set to true only inside the back tap handler and never reset; IsNavigateBack reports it.
        /// </summary>
        bool isClickBack;
        public StackLayout shareStack;
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler<EventArgs> OnShareTapped = (a, b) => { };

        public CustomTitleStackLayout(Page page, string title, bool navToRoot = false, bool isShare = false , bool isBrowser = false)
        {
            // Hides the host page's own back button and bar, so the host must place this layout in
            // its content to have any header at all.
            NavigationPage.SetHasBackButton(page, false);
            NavigationPage.SetHasNavigationBar(page, false);
            this.BackgroundColor = ColorCodes.VRF_NavigationBar;
            this.Orientation = StackOrientation.Vertical;

            this.Spacing = 0;

            // Spacer as tall as the status bar, so the title row sits below it now that the page
            // has no navigation bar.
            StackLayout statusBarHeightLayout = new StackLayout() { HeightRequest = DeviceInfo.statusBarHeight, BackgroundColor = Color.Transparent };

            // One unit shorter than the navigation bar height, which leaves room for the one-unit
            // lineLabel below it, so the whole header totals statusBarHeight plus
            // navigationBarHeight.
            StackLayout titleStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = DeviceInfo.navigationBarHeight - 1,
                BackgroundColor = Color.Transparent,
            };
            StackLayout titleInnerStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Kept to a single line with tail truncation, so a long title is cut off at the end
            // instead of making the header taller.
            titleLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = title,
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_NavigationBarText,
                NoOflines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            titleInnerStack.Children.Add(titleLabel);
            // An empty label with only a background colour and a height of 1 serves as the divider
            // under the title row.
            lineLabel = new ExtendedLabel()
            {
                BackgroundColor = ColorCodes.VRF_LineLabel,
                HeightRequest = 1,

            };
            StackLayout backStack = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.End
            };
            backImage = new Image()
            {
                HeightRequest = 40,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                Source = "back_icon.png"
            };

            // Text label shown in place of the back arrow when isBrowser is true; only one of the
            // two is ever added to backStack.
            ExtendedLabel doneImage = new ExtendedLabel
            {
                HeightRequest = 40,
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_CyanTextColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Done",
            };

            if (isBrowser)
            {
                backStack.Children.Add(doneImage);
            }
            else
            {
                backStack.Children.Add(backImage);
            }
               
            // The recogniser is attached to backStack rather than to the image, so whichever child
            // is shown (arrow or Done) responds to taps, along with the stack's padding.
            var backTapGesture = new TapGestureRecognizer();
            backTapGesture.Tapped += (s, e) =>
              {
                  // navToRoot is checked first, so when both navToRoot and isBrowser are set the
                  // stack is unwound with PopAsync; only isBrowser on its own uses the modal pop.
                  if (navToRoot)
                  {
                      // Index 0 is the root page and the last index the current page; both are
                      // kept. The loop removes the pages between them from the top down, so no
                      // removal shifts a page it has yet to reach. With a stack of [root, A, B, C],
                      // it removes B, then A, and stops with [root, C]. PopAsync then returns to root.
                      for (int i = Navigation.NavigationStack.Count - 2; i > 0; i--)
                      {
                          this.Navigation.RemovePage(Navigation.NavigationStack.ElementAt(i));
                      }
                      this.Navigation.PopAsync(true);
                  }
                  else
                  {
                      if (isBrowser)
                      {
                          this.Navigation.PopModalAsync(true);
                      }
                      else
                      {
                          this.Navigation.PopAsync(true);
                      }

                  }
                  Console.WriteLine("Clicked Back");
                  // Set once the navigation call has been started (the pop tasks are not awaited);
                  // the host page checks it when it disappears to decide whether to release its
                  // content.
                  isClickBack = true;
              };
            backStack.GestureRecognizers.Add(backTapGesture);

            // Three fixed-width columns split the device width 2:11:2. With a width of 375, each
            // fifteenth is 25, giving columns of 50, 275 and 50. The side columns keep their width
            // whether or not the share icon is present, so the title stays centred.
            gridTitle = new Grid()
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = DeviceInfo.deviceWidth
            };
            gridTitle.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
            });
            gridTitle.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(((DeviceInfo.deviceWidth / 15) * 2), GridUnitType.Absolute)
            });
            gridTitle.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(((DeviceInfo.deviceWidth / 15) * 11), GridUnitType.Absolute)
            });
            gridTitle.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(((DeviceInfo.deviceWidth / 15) * 2), GridUnitType.Absolute)
            });

            gridTitle.Children.Add(backStack, 0, 0);
            gridTitle.Children.Add(titleInnerStack, 1, 0);

            // Always built and wired, but placed in the third column only when isShare is true;
            // otherwise it stays out of the grid, though callers can still reach it through the
            // public field.
            shareStack = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            Image shareImage = new Image()
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = "share_icon.png"
            };

            shareStack.Children.Add(shareImage);
            var shareTapGesture = new TapGestureRecognizer();
            shareTapGesture.Tapped += (sender, e) =>
            {
                // Passes the tap's sender and arguments on unchanged to subscribers.
                OnShareTapped(sender, e);
            };
            shareStack.GestureRecognizers.Add(shareTapGesture);

            if (isShare)
                gridTitle.Children.Add(shareStack, 2, 0);

            titleStack.Children.Add(gridTitle);
            // The order in which children are added sets the vertical order: spacer, then title
            // row, then divider.
            this.Children.Add(statusBarHeightLayout);
            this.Children.Add(titleStack);

            this.Children.Add(lineLabel);
        }
        /// <summary>
        /// Reads false until the back control has been tapped.
        /// </summary>
        public bool IsNavigateBack
        {
            get { return isClickBack; }
        }
        public Grid GridTitle
        {
            get { return gridTitle; }
        }
    }
}
