/*
 * Builds and fills an Android list row for an announcement on top of FastCell. InitializeCell
 * creates the view tree once, and SetupCell rebinds its controls to whatever AnnouncementTable is
 * in BindingContext, including when a row is recycled. The row shows an image on the left. To its
 * right, a grid holds the title across the top, with the date and a Share button underneath. Both
 * overrides catch every exception and pass its text to GASCall.Track_App_Exception instead of
 * letting it escape.
 */
using System;
using Xamarin.Forms;
using TwinTechs.Controls;
using ZenreNex.Data.BL;

namespace ZenreNex
{
	public class AnnouncementCellAndroid : FastCell
	{
		/// <summary>
		/// Attached to the Share button in InitializeCell; the same handler serves every
		/// announcement this cell is later rebound to.
		/// </summary>
		EventHandler onShareClick;

		public AnnouncementCellAndroid(EventHandler onShareClick,Action<ZenreNex.Data.BL.AnnouncementTable> LoadMore)
		{
			this.onShareClick = onShareClick;
			// LoadMore is static, so each new cell overwrites it and every cell calls whichever
			// delegate was passed to the most recent constructor.
			AnnouncementCellAndroid.LoadMore = LoadMore;
		}

		Xamarin.Forms.Image announcementImage;
		ExtendedLabel announcementLabel;
		ExtendedLabel dateLabel;
		ExtendedButton shareButton;
		static Action<ZenreNex.Data.BL.AnnouncementTable> LoadMore;

		protected override void InitializeCell()
		{
			try
			{
				announcementImage = new Image
				{
					Aspect = Aspect.AspectFill,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 130,
					HeightRequest = 100,
				};

				announcementLabel = new ExtendedLabel
				{
					FontFamily = Miscelleneous.VRF_Font,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					TextColor = ColorCodes.VRF_BlackTextColor,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Start,
					HeightRequest = 80,
					NoOflines = 4,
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

				shareButton = new ExtendedButton {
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


				shareButton.Clicked += onShareClick;

				StackLayout imageContainer = new StackLayout
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.Start,
					Padding = new Thickness(5, 5, 5, 5)
				};
				imageContainer.Children.Add(announcementImage);

				StackLayout label = new StackLayout
				{
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};


				Grid dateContainer = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 0,
					BackgroundColor = Color.Transparent,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
					ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }}
				};

				label.Children.Add(announcementLabel);

				StackLayout cell = new StackLayout
				{
					Spacing = 0,
					Padding = new Thickness(5, 5, 5, 5),
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				// Left 0, right 2, top 0, bottom 1: the title spans both star columns of row 0,
				// while the date and the button in row 1 each take half the width.
				dateContainer.Children.Add(label, 0, 2, 0, 1);
				dateContainer.Children.Add(dateLabel, 0, 1);
				dateContainer.Children.Add(shareButton, 1, 1);
				cell.Children.Add(dateContainer);

				StackLayout cellscontainer = new StackLayout
				{
					Spacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorCodes.VRF_CellColor,
					Orientation = StackOrientation.Horizontal,
				};
				cellscontainer.Children.Add(imageContainer);
				cellscontainer.Children.Add(cell);

				StackLayout separator = new StackLayout
				{
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorCodes.VRF_ListRowSepartor,
					HeightRequest = 1
				};

				StackLayout parentStack = new StackLayout
				{
					Spacing = 0,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Vertical,
					BackgroundColor = ColorCodes.VRF_RedColor,
				};

				parentStack.Children.Add(cellscontainer);
				parentStack.Children.Add(separator);


				View = parentStack;
				// View is parentStack, so this replaces the red background set in its initializer,
				// leaving cellscontainer's color and the separator as the visible colors.
				View.BackgroundColor = Xamarin.Forms.Color.Transparent;
			}
			catch (Exception e)
			{
				// Swallowed here, so a failure before View is assigned leaves the cell without a
				// view rather than stopping the list.
				GASCall.Track_App_Exception(e.ToString(), false);
			}

		}
		protected override void SetupCell(bool isRecycled)
		{
			try
			{
				AnnouncementTable anmt = BindingContext as AnnouncementTable;
				if (anmt != null)
				{
					// Called on every bind, fresh or recycled, with the announcement this row now
					// shows.
					LoadMore(anmt);
					announcementLabel.Text = anmt.AnnouncementTitle;
					// Only an empty string takes the logo path; a null image goes to the else
					// branch, where ?? turns it into an empty source.
					if (anmt.AnnouncementImage == "")
					{
						// The else branch sets AspectFill back, so a recycled row crops later real
						// images as a fresh row does.
						announcementImage.Aspect = Aspect.AspectFit;
						announcementImage.Source = "vrf_logo.png";
					}
					else
					{
						announcementImage.Aspect = Aspect.AspectFill;
						announcementImage.Source = anmt.AnnouncementImage ?? "";
					}

					// The day is padded to two digits, and no space follows the comma before the
					// year.
					dateLabel.Text = anmt.AnnouncementDate.ToString("MMMMM dd,yyyy");
					// Tags the button with the row's ID, so a handler that reads the sender can
					// tell which announcement was shared.
					shareButton.autoId = anmt.AnnouncementID;
				}
			}
			catch (Exception e)
			{
				GASCall.Track_App_Exception(e.ToString(), false);
			}
		}
	}
}
