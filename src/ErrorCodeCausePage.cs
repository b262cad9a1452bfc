/*
 * Shows one error code's description and its causes and solutions on a page, one cause per
 * carousel page, with a row of dot indicators below. The constructor builds the layout, then
 * queues the carousel build on the main thread and adds six hidden labels whose measured heights
 * become the static HeightListDict when the page first appears. The "next" callback handed to the
 * item template grows or rebuilds the carousel and redraws the dots. The carousel lives in a
 * static field, so every page instance shares it, and each rebuild replaces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using ZenreNex.Data.BL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenreNex
{
	public class ErrorCodeCausePage : ContentPage
	{
		/// <summary>
		/// Holds the indicator dots; CreateIndicator matches each dot to a carousel position
		/// through its AutomationId.
		/// </summary>
		StackLayout indicatorStack = null;
		/// <summary>
		/// Container for the invisible measuring labels; it is cleared once their heights have been
		/// copied.
		/// </summary>
		StackLayout emptyStack = null;
		CustomTitleStackLayout titleStack;
		double deviceWidth;
		ExtendedLabel errorCodeDescriptionLabel;
		/// <summary>
		/// Measuring labels keyed 0 to 5 (cause number minus one).
		/// </summary>
		Dictionary<int, ExtendedLabel> heightMeasureDict = null;
		/// <summary>
		/// Static, so the heights measured by the most recent page stay readable after that page is
		/// gone.
		/// </summary>
		public static Dictionary<int, double> HeightListDict = null;
		Grid bottomGrid;

		/// <summary>
		/// Stays 6 only when all six cause fields are filled; otherwise FindNoOfCauses lowers it.
		/// </summary>
		int NoofCauses = 6;
		ErrorCodeTable errorSearchData = new ErrorCodeTable();
		static CarouselViewControl carouselView;
		/// <summary>
		/// Lazily creates the shared carousel whenever the static field is null;
		/// CreateDynamicCarousel nulls the field first so that each rebuild gets a fresh control.
		/// </summary>
		static CarouselViewControl VRFCarouselView
		{
			get
			{
				if (carouselView == null)
				{
					carouselView = new CarouselViewControl();
					carouselView.InterPageSpacing = 5;
					carouselView.HorizontalOptions = LayoutOptions.StartAndExpand;
					carouselView.VerticalOptions = LayoutOptions.Fill;
					carouselView.BackgroundColor = Color.Transparent;
				}
				return carouselView;
			}
		}

		public ErrorCodeCausePage(ErrorCodeTable errorSearchData)
		{
			// Any exception is reported and swallowed, so a failure leaves the page with whatever
			// content had been set up by then.
			try
			{
				this.errorSearchData = errorSearchData;
				// Must run first: it sets deviceWidth, which the widths below depend on, and
				// creates heightMeasureDict, which SetLabelForContentHeight fills.
				InitializePage();
				// NoofCauses must be known before SetLabelForContentHeight decides which labels
				// get the "click Next" line.
				FindNoOfCauses();




				StackLayout errorTopLayout = new StackLayout
				{
					Spacing = SizeHeight(5),
					Padding = Miscelleneous.CommonPadding(10, 0, 10, 5),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Orientation = StackOrientation.Vertical,
					BackgroundColor = Color.Transparent,

					Children =
						{
							new ExtendedLabel {

								Text ="Error code : " + errorSearchData.ErrorCodes,
								FontFamily = Miscelleneous.VRF_Font,
								FontSize = Device.GetNamedSize (NamedSize.Large, typeof(ExtendedLabel)),
								HorizontalTextAlignment= TextAlignment.Center,
								FontAttributes = FontAttributes.Bold,
								TextColor = ColorCodes.VRF_BlackTextColor,
								VerticalOptions = LayoutOptions.StartAndExpand,
								HorizontalOptions = LayoutOptions.Center,
								HeightRequest  = SizeHeight(30)
							},
							Miscelleneous.BorderStack(),
							new ScrollView { 
								Padding = Miscelleneous.CommonPadding(10, 10, 10,0),
								Content = errorCodeDescriptionLabel = new ExtendedLabel {
									Text = "Description: "+errorSearchData.ErrorCodeDescription,
									FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(ExtendedLabel)),
									FontFamily = Miscelleneous.VRF_Font,

									HorizontalTextAlignment= TextAlignment.Start,
									FontAttributes = FontAttributes.None,
									TextColor = ColorCodes.VRF_BlackTextColor,
									VerticalOptions = LayoutOptions.StartAndExpand,
									HorizontalOptions = LayoutOptions.Start,
									VerticalTextAlignment = TextAlignment.Start,
									WidthRequest = deviceWidth - SizeWidth(20)
								},
								BackgroundColor = Color.Transparent, HeightRequest = SizeHeight(120)
							}
						}
				};
				Grid errorGrid = new Grid
				{
					BackgroundColor = Color.Transparent,
					Padding = Miscelleneous.CommonPadding(10, 10, 0, 0),
					RowSpacing = 0,
					ColumnSpacing = 0,
					WidthRequest = deviceWidth - SizeWidth(20),
					RowDefinitions =
									{
										new RowDefinition { Height = GridLength.Auto }
									},

					ColumnDefinitions =
									{
										new ColumnDefinition { Width =deviceWidth - SizeWidth(20) }
									}
				};


				GradientRound round = new GradientRound
				{
					BackgroundColor = Color.Transparent,
					FillColor = ColorCodes.VRF_LightGray,
					CenterColor = ColorCodes.VRF_GradientWhite
				};

				// The gradient shape and the text layout share cell (0,0); the shape is added
				// first, so the text is drawn over it.
				errorGrid.Children.Add(round, 0, 0);
				errorGrid.Children.Add(errorTopLayout, 0, 0);


				StackLayout indicatorOuterStack = new StackLayout
				{
					Spacing = 0,
					HeightRequest = SizeHeight(15),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Orientation = StackOrientation.Horizontal
				};

				indicatorStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal };
				// Starts with one hidden dot, because the carousel first holds one item.
				CreateIndicator(1, 0);
				indicatorOuterStack.Children.Add(indicatorStack);


				bottomGrid = new Grid
				{
					Padding = Miscelleneous.CommonPadding(10, 0, 10, 10),
					RowSpacing = 0,
					ColumnSpacing = 0,
					BackgroundColor = Color.Transparent,
					WidthRequest = deviceWidth - SizeWidth(20),
					RowDefinitions =
									{
										new RowDefinition { Height = GridLength.Auto }
									},

					ColumnDefinitions =
									{
										new ColumnDefinition { Width =deviceWidth - SizeWidth(20) }
									}
				};

				// The build is only queued here, so it happens after the constructor has returned.
				CreateDynamicCarousel(0);

				// Needs to exist before SetLabelForContentHeight, which adds its labels to this
				// stack.
				emptyStack = new StackLayout { BackgroundColor = Color.Transparent, HeightRequest = SizeHeight(2) };

				SetLabelForContentHeight();

				Content = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { titleStack, errorGrid, indicatorOuterStack, bottomGrid, emptyStack } };
			}
			catch (Exception e)
			{
				GASCall.Track_App_Exception(e.ToString());
			}
		}

		void CreateDynamicCarousel(int position, int totalItem = 0)
		{
			// The new thread only posts the work back to the main thread, so all of the UI changes
			// below run on the main thread.
			new Thread(new ThreadStart(() =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Detaches the previous carousel from the grid and from
						// OnPositionSelected, then clears the static field so the getter builds a
						// new one.
						if (carouselView != null)
						{
							bottomGrid.Children.Clear();
							carouselView.PositionSelected -= OnPositionSelected;
							carouselView = null;
						}
						carouselView = VRFCarouselView;
						carouselView.WidthRequest = deviceWidth;
						carouselView.HeightRequest = Miscelleneous.GetErrorCarouselScrollHeight;
						carouselView.PositionSelected += OnPositionSelected;
						List<int> itemList = new List<int>();
						// With totalItem 0 there are position + 1 items: position 2 gives [0, 1,
						// 2]. Otherwise there are totalItem items, whatever the position is.
						if (totalItem == 0)
						{
							for (int i = 0; i < position + 1; i++)
							{
								itemList.Add(i);
								Console.WriteLine("items added " + i);
							}
						}
						else
						{

							for (int i = 0; i < totalItem; i++)
							{
								itemList.Add(i);
								Console.WriteLine("items added " + i);
							}
						}

						carouselView.ItemsSource = itemList;
						// The template receives OnNoSelected as its callback, and that callback
						// re-enters this method to grow the carousel.
						carouselView.ItemTemplate = ErrorTemplateSelector.GetInstatnce(OnNoSelected, errorSearchData);

						// The position is set before the control is added to the grid.
						carouselView.Position = position;
						bottomGrid.Children.Add(carouselView, 0, 0);
						Console.WriteLine("Dynamic carousel Created");
					}
					catch (Exception ex)
					{
						GASCall.Track_App_Exception(ex.ToString());
					}
				});
			})).Start();
		}

		/// <summary>
		/// Sets NoofCauses to the number of the first empty cause field, not to the number of
		/// filled ones. For example, if Cause1 to Cause3 are set and Cause4 is empty, the result is
		/// 4. An empty Cause1 gives 1.
		/// </summary>
		void FindNoOfCauses()
		{
			try
			{
				if (string.IsNullOrEmpty(errorSearchData.Cause1))
				{
					NoofCauses = 1;
					return;
				}
				if (string.IsNullOrEmpty(errorSearchData.Cause2))
				{
					NoofCauses = 2;
					return;
				}
				if (string.IsNullOrEmpty(errorSearchData.Cause3))
				{
					NoofCauses = 3;
					return;
				}
				if (string.IsNullOrEmpty(errorSearchData.Cause4))
				{
					NoofCauses = 4;
					return;
				}
				if (string.IsNullOrEmpty(errorSearchData.Cause5))
				{
					NoofCauses = 5;
					return;
				}

				if (string.IsNullOrEmpty(errorSearchData.Cause6))
				{
					NoofCauses = 6;
					return;
				}
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		void SetLabelForContentHeight()
		{
			try
			{
				// Builds all six labels whatever NoofCauses is, so every cause index has a
				// measured height.
				for (int i = 1; i <= 6; i++)
				{
					// The text is transparent, so the label takes up layout space and gets a real
					// height without showing anything.
					ExtendedLabel label = new ExtendedLabel
					{
						AutomationId = i.ToString(),
						FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
						BackgroundColor = Color.Transparent,
						FontFamily = Miscelleneous.VRF_Font,
						HorizontalTextAlignment = TextAlignment.Start,
						FontAttributes = FontAttributes.None,
						TextColor = Color.Transparent,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalTextAlignment = TextAlignment.Start,
						WidthRequest = deviceWidth - SizeWidth(60),
						IsVisible = true
					};

					FormattedString fs = new FormattedString();
					var n = i;
					// With null data no labels are added, and later lookups then find nothing.
					if (errorSearchData != null)
					{
						string temp = string.Empty;
						string DescTemp = string.Empty;
						string temp1 = string.Empty;
						string DescTemp1 = string.Empty;

						#region switchcase

						switch (n)
						{
							case 1:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause1;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution1;
								break;
							case 2:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause2;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution2;
								break;
							case 3:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause3;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution3;
								break;
							case 4:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause4;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution4;

								break;
							case 5:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause5;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution5;

								break;
							case 6:
								temp = "Cause " + n.ToString() + ":";
								DescTemp = "\n" + errorSearchData.Cause6;
								temp1 = "\n\nSolution " + n.ToString() + ":";
								DescTemp1 = "\n" + errorSearchData.Solution6;

								break;
						}

						#endregion

						fs.Spans.Add(new Span { Text = temp, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
						fs.Spans.Add(new Span { Text = DescTemp, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });

						fs.Spans.Add(new Span { Text = temp1, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
						fs.Spans.Add(new Span { Text = DescTemp1, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });

						// With NoofCauses 4, causes 1 to 3 get the "click Next" line and cause 4
						// does not.
						if (n < NoofCauses)
						{
							string temp2 = "\n\n\nIf this did not solve the issue, please click Next.";
							fs.Spans.Add(new Span { Text = temp2, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
						}

						label.FormattedText = fs;
						emptyStack.Children.Add(label);
						// The key is n - 1, so cause 1 sits at index 0 and matches carousel
						// positions.
						heightMeasureDict.Add(n - 1, label);
					}

				}
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		public ExtendedLabel GetLabelForHeightByIndex(int index)
		{
			try
			{
				ExtendedLabel expnd;
				// Returns null for an index that has no label, including after heightMeasureDict
				// has been cleared.
				if (heightMeasureDict.TryGetValue(index, out expnd))
				{
					return expnd;
				}
				return null;
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Static lookup of a measured height. It returns 1000 when the index is missing, and also
		/// when HeightListDict is still null, because calling TryGetValue on null throws and is
		/// caught.
		/// </summary>
		public static double GetLabelForHeightByHeightListIndex(int index)
		{
			try
			{
				double expnd;
				if (HeightListDict.TryGetValue(index, out expnd))
				{
					return expnd;
				}
				return 1000;
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
				return 1000;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Index 0 applies the measured height of cause 1 to the first carousel content.
			SetErrorContentLabelHeight(0);
			GASCall.Track_App_Page("ErrorCode Cause and Solution");
		}

		/// <summary>
		/// Waits 10 ms so the hidden labels have been laid out, then copies their heights on the
		/// main thread, which lays them out. Afterwards it clears heightMeasureDict and emptyStack,
		/// so only the first call after construction finds anything to measure.
		/// </summary>
		void SetErrorContentLabelHeight(int index)
		{
			try
			{
				Thread threadSetCauseContentHeight = new Thread(new ThreadStart(() =>
																				{
																					Thread.Sleep(10);
																					Device.BeginInvokeOnMainThread(() =>
																												   {
																													   ExtendedLabel metcauseContent = GetLabelForHeightByIndex(index);
																													   // ErrorCodeCarouselContent.causeDescLabel is a
																													   // static label; it is sized only if it exists by the
																													   // time this runs.
																													   if (metcauseContent != null && ErrorCodeCarouselContent.causeDescLabel != null)
																													   {
																														   ErrorCodeCarouselContent.causeDescLabel.HeightRequest = metcauseContent.Height;
																														   Console.WriteLine("Set Height "+metcauseContent.Height +"  "+DateTime.Now) ;
																													   }
																													   // The page appearing again finds nothing left to measure; the heights measured before stay.
																													   if (heightMeasureDict.Count == 0)
																														   return;
																													   // A new dictionary replaces any heights a previous
																													   // page stored.
																													   HeightListDict = new Dictionary<int, double>();
																													   for (int i = 0; i < heightMeasureDict.Count; i++)
																													   {
																														   // Stores each height enlarged by 1.2: a label
																														   // measured at 100 becomes 120. Indexes 0 to Count -
																														   // 1 match the keys added in
																														   // SetLabelForContentHeight.
																														   HeightListDict.Add(i, GetLabelForHeightByIndex(i).Height * 1.2);
																													   }

																													   heightMeasureDict.Clear();
																													   // Removing the labels from emptyStack takes them out
																													   // of the page layout once they have been measured.
																													   emptyStack.Children.Clear();
																												   });
																				}));
				threadSetCauseContentHeight.Start();
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		void InitializePage()
		{
			try
			{
				deviceWidth = Data.DeviceInfo.deviceWidth;
				BackgroundColor = ColorCodes.VRF_Brown;

				heightMeasureDict = new Dictionary<int, ExtendedLabel>();

				// The final argument to CustomTitleStackLayout is passed as true here;
				// OnDisappearing later reads the title's IsNavigateBack.
				titleStack = new CustomTitleStackLayout(this, "Error codes", true);

				StackLayout imageParentStack = new StackLayout { Padding = Miscelleneous.CommonPadding(0, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
				Image searchImage = new Image { HeightRequest = 27, WidthRequest = 27, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

				if (Helper.Instance.isVRF())
				{
					searchImage.Source = "search_icon.png";
				}
				else
				{
					searchImage.Source = "MS_search_icon.png";
				}

				// Tapping the search icon pops this page off the navigation stack.
				TapGestureRecognizer backTap = new TapGestureRecognizer();
				backTap.Tapped += (s, e) =>
				{
					Navigation.PopAsync(true);
					Console.WriteLine("Clicked Back");
				};
				searchImage.GestureRecognizers.Add(backTap);

				imageParentStack.Children.Add(searchImage);
				titleStack.GridTitle.Children.Add(imageParentStack, 2, 0);
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}
		}

		public void OnNoSelected(object sender, EventArgs e)
		{
			try
			{
				// i is the next position. When the carousel already has more items than i, it is
				// rebuilt at the same size and moved to i. Otherwise it grows to i + 1 items. For
				// example, with one item at position 0, i is 1, so it becomes [0, 1] with the
				// second dot selected.
				int i = carouselView.Position + 1;
				if (carouselView.ItemsSource.GetCount() > (carouselView.Position + 1))
				{
					CreateDynamicCarousel(i, carouselView.ItemsSource.GetCount());
					// The dot counts are computed here, not read from the carousel, because
					// CreateDynamicCarousel only rebuilds the carousel later on the main thread.
					CreateIndicator(carouselView.ItemsSource.GetCount(), i);
					// This return skips the position log, so only the growing branch logs it.
					return;
				}
				else
				{
					CreateDynamicCarousel(i, 0);
					CreateIndicator(i + 1, i);
				}
				Console.WriteLine("Position Changed!!! " + carouselView.Position);
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		void OnPositionSelected(object sender, EventArgs args)
		{
			try
			{
				// The dots are redrawn on the main thread, reading the carousel's count and
				// position when that code runs.
				Task.Factory.StartNew(() =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						CreateIndicator(carouselView.ItemsSource.GetCount(), carouselView.Position);
					});

				});

				Console.WriteLine("Position Changed!!! " + carouselView.Position);
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		void CreateIndicator(int totalView, int position)
		{
			try
			{
				// When the dot count already matches, only the colours change: the dot whose
				// AutomationId equals position turns red. Otherwise every dot is recreated.
				if (indicatorStack.Children.Count == totalView)
				{
					foreach (var each in indicatorStack.Children.ToList())
					{
						if (each.AutomationId == position.ToString())
							each.BackgroundColor = ColorCodes.VRF_RedColor;
						else
							each.BackgroundColor = ColorCodes.PageIndicatorUnselectColor;
					}
				}
				else
				{
					indicatorStack.Children.Clear();
					for (int i = 0; i < totalView; i++)
					{
						var btn = new Button
						{
							HeightRequest = SizeWidth(8),
							WidthRequest = SizeWidth(8),
							BorderRadius = Convert.ToInt32(SizeWidth(5)),
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							AutomationId = i.ToString()
						};
						if (position == i)
						{
							btn.BackgroundColor = ColorCodes.VRF_RedColor;

						}
						else
						{
							btn.BackgroundColor = ColorCodes.PageIndicatorUnselectColor;
						}
						// A single dot is hidden, so the indicator shows only when there are two
						// or more pages.
						if (totalView == 1)//To avoid display on a single view
							btn.IsVisible = false;

						indicatorStack.Children.Add(btn);
					}
				}
			}
			catch (Exception exception)
			{
				GASCall.Track_App_Exception(exception.ToString());
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// References are released only when the title bar reports a back navigation. The
			// static carousel field is cleared too, so the next page builds its own carousel.
			if (titleStack.IsNavigateBack)
			{
				titleStack = null;
				carouselView = null;
				indicatorStack = null;
				bottomGrid = null;
				Content = null;
				GC.Collect();
			}
		}

		/// <summary>
		/// Scales a height given for a 667-point-tall reference screen: 30 on a screen 800 tall
		/// gives about 35.98.
		/// </summary>
		public double SizeHeight(double controlHeight)
		{
			controlHeight = (controlHeight / 667) * Data.DeviceInfo.deviceHeight;
			return controlHeight;
		}
		/// <summary>
		/// Scales a width given for a 375-point-wide reference screen: 20 on a screen 414 wide
		/// gives 22.08.
		/// </summary>
		public double SizeWidth(double controlWidth)
		{
			controlWidth = (controlWidth / 375) * Data.DeviceInfo.deviceWidth;
			return controlWidth;
		}
	}
}
