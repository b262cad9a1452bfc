/*
 * Renders one announcement row in a list built from TwinTechs fast cells. InitializeCell creates
 * the controls once, and SetupCell fills them from the bound AnnouncementTable each time it runs,
 * including for a reused cell. The row puts an image on the left. On the right, a two-row grid
 * holds the title across the top and the date beside a Share button. Each bind also passes the row
 * to a LoadMore callback, and any exception in either method is reported through GASCall instead
 * of being thrown.
 */
using System;using Xamarin.Forms;
using ZenreNex.Data.BL;

namespace ZenreNex
{
  public class AnnouncementCell : TwinTechs.Controls.FastCell
  {
    /// <summary>
    /// Attached to the Share button's Clicked event when the view is built, so every button in this
    /// cell raises the handler that was passed to the constructor.
    /// </summary>
    EventHandler onShareClick;
    TwinTechs.Controls.FastImage announcementImage;
    ExtendedLabel announcementLabel;
    ExtendedLabel dateLabel;
    ExtendedButton shareButton;
    /// <summary>
    /// Static, so all AnnouncementCell instances share one callback, and the delegate passed to the
    /// most recent constructor replaces any earlier one for every cell.
    /// </summary>
    static Action<AnnouncementTable> LoadMore = null;
    public AnnouncementCell(EventHandler onShareClick, Action<AnnouncementTable> LoadMore) : base()
    {
      this.onShareClick = onShareClick;
      AnnouncementCell.LoadMore = LoadMore;
    }
    protected override void InitializeCell()
    {
      try
      {
        // Fixed 130 by 100 box where AspectFill crops remote images to fill it, while SetupCell
        // switches to AspectFit for the bundled logo.
        announcementImage = new TwinTechs.Controls.FastImage { Aspect = Aspect.AspectFill, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
        announcementImage.WidthRequest =130;
        announcementImage.HeightRequest = 100;

        announcementLabel = new ExtendedLabel
        {
          FontFamily = Miscelleneous.VRF_Font,
          FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
          FontAttributes = FontAttributes.Bold,
          TextColor = ColorCodes.VRF_BlackTextColor,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalTextAlignment = TextAlignment.Start,
          HeightRequest = 80,
          NoOflines = 4
        };

        dateLabel = new ExtendedLabel
        {
          FontFamily = Miscelleneous.VRF_Font,
          FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
          FontAttributes = FontAttributes.Bold,
          TextColor = ColorCodes.VRF_RedColor,
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Start,
          VerticalOptions=LayoutOptions.CenterAndExpand,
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
          WidthRequest =100
        };
        // One handler serves every row, and SetupCell stores the row's ID in the button's autoId
        // so the handler can read it from the sender.
        shareButton.Clicked += onShareClick;
        var stackLayout = new StackLayout
        {
          VerticalOptions = LayoutOptions.CenterAndExpand,
          HorizontalOptions = LayoutOptions.Start,
          Padding = new Thickness(5, 5, 5, 5)
        };
        stackLayout.Children.Add(announcementImage);
        var stackLayout2 = new StackLayout
        {
          VerticalOptions = LayoutOptions.StartAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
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
        stackLayout2.Children.Add(announcementLabel);

        var stackLayout3 = new StackLayout
        {
          Padding = new Thickness(5, 5, 5, 5),
          Spacing = 0,
          Orientation = StackOrientation.Vertical,
          VerticalOptions = LayoutOptions.Start,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };

        // Grid.Children.Add(view, left, right, top, bottom) places the title in columns 0 up to 2
        // of row 0, so it spans both columns above the date and the button.
        grid.Children.Add(stackLayout2, 0, 2, 0, 1);
        grid.Children.Add(dateLabel, 0, 1);
        grid.Children.Add(shareButton, 1, 1);
        stackLayout3.Children.Add(grid);

        var stackLayout4 = new StackLayout
        {
          Spacing = 0,
          Orientation = StackOrientation.Horizontal,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          BackgroundColor = ColorCodes.VRF_CellColor,
        };
        // Image column first, then the text column, laid out side by side on the cell color.
        stackLayout4.Children.Add(stackLayout);
        stackLayout4.Children.Add(stackLayout3);

        // One-unit-high strip in the separator color, drawn beneath each row.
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
        // View is stackLayout6, so this replaces the red background set above, and only the cell
        // color and the separator strip show.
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
        var data = BindingContext as AnnouncementTable;

        if (data != null)
        {
          // Called before any control is updated, once for every bind of a row, including binds of
          // reused cells.
          LoadMore(data);
          announcementLabel.Text = data.AnnouncementTitle;
          // Only an exactly empty string takes the logo path, so a null image goes to the URL
          // branch and is set as an empty URL.
          if (data.AnnouncementImage == "")
          {
            // The URL branch sets AspectFill back, so a recycled cell crops later real images.
            announcementImage.Aspect = Aspect.AspectFit;
            announcementImage.Source = "vrf_logo.png";
          }
          else
          {
            announcementImage.Aspect = Aspect.AspectFill;
            announcementImage.ImageUrl = data.AnnouncementImage ?? "";
          }
          // Five M characters produce the full month name, so the fifth of March shows as March 05
          // followed by a comma and the four-digit year with no space.
          dateLabel.Text = data.AnnouncementDate.ToString("MMMMM dd,yyyy");
          shareButton.autoId = data.AnnouncementID;

        }
      }
      catch (Exception e)
      {
      GASCall.Track_App_Exception(e.ToString(), false);
      }
    }
  }
}
