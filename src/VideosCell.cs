/*
 * Renders one video row with TwinTechs fast cells, built the same way as the announcement row.
 * InitializeCell creates the controls once, and SetupCell fills them from the bound VideoTable
 * each time it runs. A fixed play-button picture sits on the left, while the title, the update
 * date and a Share button sit in a grid on the right. Each bind passes the row to a static
 * LoadMore callback, and exceptions in either method go to GASCall instead of propagating.
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
	public class VideosCell : TwinTechs.Controls.FastCell
    {
        TwinTechs.Controls.FastImage videosImage;
        ExtendedLabel videosLabel;
        ExtendedLabel dateLabel;
        ExtendedButton shareButton;
        /// <summary>
        /// Wired to the Share button when the view is built, and the clicked button carries the
        /// video's ID in autoId.
        /// </summary>
        EventHandler onShareClick;
        /// <summary>
        /// Shared by all VideosCell instances, so the latest constructor call sets it for every
        /// cell, including cells already built.
        /// </summary>
        static Action<Data.BL.VideoTable> LoadMore = null;
        public VideosCell(EventHandler onShareClick, Action<Data.BL.VideoTable> LoadMore) : base()
        {
            this.onShareClick = onShareClick;
            VideosCell.LoadMore = LoadMore;
        }
        protected override void InitializeCell()
        {
            try
            {
                // 90 by 70 with AspectFit, so the whole bundled play-button image shows without
                // cropping.
                videosImage = new TwinTechs.Controls.FastImage { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                videosImage.WidthRequest = 90;
                videosImage.HeightRequest = 70;

                // Unlike the announcement title, NoOflines is not set here, and the height request
                // of 80 is the only size limit given.
                videosLabel = new ExtendedLabel
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start,
                    HeightRequest = 80,
                };

                dateLabel = new ExtendedLabel
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_RedColor,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                shareButton = new ExtendedButton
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
                    WidthRequest = 100
                };
                shareButton.Clicked += onShareClick;
                // StartAndExpand keeps the thumbnail at the top of the row when the text column is
                // taller.
                var stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(5, 5, 5, 5)
                };
                stackLayout.Children.Add(videosImage);
                var stackLayout2 = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // Two auto-height rows over two equal star columns. The title fills row 0 across
                // both columns, and the date and the button share row 1.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
          {
              new RowDefinition { Height = GridLength.Auto},
              new RowDefinition { Height = GridLength.Auto}
          },
                    ColumnDefinitions =
          {
              new ColumnDefinition { Width = GridLength.Star},
              new ColumnDefinition { Width = GridLength.Star}
          }
                };
                stackLayout2.Children.Add(videosLabel);

                var stackLayout3 = new StackLayout
                {
                    Padding = new Thickness(5, 5, 5, 5),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                grid.Children.Add(stackLayout2, 0, 2, 0, 1);
                grid.Children.Add(dateLabel, 0, 1);
                // Column 1 with End alignment pushes the 100-wide button to the right edge of the
                // row.
                grid.Children.Add(shareButton, 1, 1);
                stackLayout3.Children.Add(grid);

                var stackLayout4 = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorCodes.VRF_CellColor,
                };
                stackLayout4.Children.Add(stackLayout);
                stackLayout4.Children.Add(stackLayout3);

                // One-unit separator strip drawn beneath each row.
                var stackLayout5 = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorCodes.VRF_ListRowSepartor,
                    HeightRequest = 1
                };

                var stackLayout6 = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = ColorCodes.VRF_RedColor,
                };
                stackLayout6.Children.Add(stackLayout4);
                stackLayout6.Children.Add(stackLayout5);
                View = stackLayout6;
                // Replaces the red background set on stackLayout6, since that layout is the View.
                View.BackgroundColor = Color.Transparent;
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString(), false);
            }
        }
        protected override void SetupCell(bool isRecycled)
        {
            try
            {
                // A null context or one that is not a VideoTable skips every update, so the cell
                // keeps whatever it showed before.
                var data = BindingContext as Data.BL.VideoTable;

                if (data != null)
                {
                    // Runs before the labels change, once each time SetupCell binds a row.
                    LoadMore(data);
                    videosLabel.Text = data.VideoTitle;
                    // Every video gets the same bundled play-button image, and no per-video
                    // picture is loaded.
                    videosImage.Source = "youtubeplaybutton.png";
                    // Uses UpdatedDate with the full month name, so the fifth of March shows as
                    // March 05 followed by a comma and the year.
                    dateLabel.Text = data.UpdatedDate.ToString("MMMMM dd,yyyy");
                    // Tags the Share button with this row's VideoID, so the one shared click
                    // handler can tell rows apart through the sender.
                    shareButton.autoId = data.VideoID;

                }
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString(), false);
            }
        }
    }
}
