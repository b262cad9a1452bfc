/*
 * Builds one slide of a carousel that walks through the causes and solutions of an error code,
 * where index 0 to 5 selects Cause1/Solution1 through Cause6/Solution6. The only way to create a
 * slide is GetInstance, which always constructs a new one and keeps it in _instance. The
 * constructor first counts the causes, because both the slide text and the choice between a Next
 * button and a call line depend on that count. Next raises the caller's onNoSelected handler. The
 * last slide ends with a tappable line that dials a phone number. The static label and scroll view
 * fields point at the controls of the most recently built slide.
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
	public class ErrorCodeCarouselContent : ContentView
	{
		static ErrorCodeCarouselContent _instance = null;
		double deviceWidth;
		/// <summary>
		/// Static, so each new slide overwrites these with its own controls, and code elsewhere
		/// sees only the latest slide's label and scroll view.
		/// </summary>
		public static ExtendedLabel causeDescLabel;
		public static ScrollView carouselScrollView;
		int index;

		ZenreNex.Data.BL.ErrorCodeTable errorSearchData;
		StackLayout carouselStack;
		/// <summary>
		/// Keeps its starting value of 6 when all six causes are filled. FindNoOfCauses lowers it
		/// otherwise.
		/// </summary>
		int NoofCauses = 6;

		ErrorCodeCarouselContent(int index, ZenreNex.Data.BL.ErrorCodeTable errorSearchData, EventHandler onNoSelected = null)
		{
			try
			{

				this.index=index;
				this.errorSearchData = errorSearchData;
				// Has to run before FormedErrorText is read below, because that text and the
				// Next/call choice both read NoofCauses.
				FindNoOfCauses();
				Console.WriteLine ("current index : " + index);
				deviceWidth = ZenreNex.Data.DeviceInfo.deviceWidth;
				this.BackgroundColor = ColorCodes.VRF_Brown;

				carouselStack = new StackLayout { Spacing = 0, Padding = Miscelleneous.CommonPadding(10,10,10,10), VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Vertical };
				// HeightRequest starts at 1000 and is replaced below by a per-index height when
				// ErrorCodeCausePage has computed its height list.
				causeDescLabel = new ExtendedLabel
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
					AutomationId = errorSearchData.ErrorCodeID.ToString(),
					FontFamily = Miscelleneous.VRF_Font,
					HorizontalTextAlignment = TextAlignment.Start,
					FontAttributes = FontAttributes.None,
					TextColor = ColorCodes.VRF_BlackTextColor,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalTextAlignment = TextAlignment.Start,
					WidthRequest = deviceWidth - SizeWidth(60),
					HeightRequest = 1000
				};
				causeDescLabel.Text = FormedErrorText.ToString();
				if(ErrorCodeCausePage.HeightListDict != null ){
					causeDescLabel.HeightRequest= ErrorCodeCausePage.GetLabelForHeightByHeightListIndex(index);
				}
				Console.WriteLine ("Actual Label Height " +causeDescLabel.Height +"  " + DateTime.Now);
				Console.WriteLine (causeDescLabel.Text);
				var nextButton = new ExtendedButton
				{
					Text = "Next",
					BackgroundColor = ColorCodes.VRF_RedColor,
					FontFamily = Miscelleneous.VRF_Font,
					FontSize = Device.OnPlatform<double>(Device.GetNamedSize(NamedSize.Medium, typeof(Label)), Device.GetNamedSize(NamedSize.Small, typeof(Label)), Device.GetNamedSize(NamedSize.Small, typeof(Label))),
					FontAttributes = FontAttributes.Bold,
					TextColor = ColorCodes.VRF_WhiteTextColor,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.End,
					HeightRequest = SizeHeight(40),
					WidthRequest = SizeWidth(90)
				};
				// A null handler is allowed: the button is still added but raises nothing.
				nextButton.Clicked += onNoSelected;

				carouselScrollView = new ScrollView
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = Miscelleneous.GetErrorCarouselScrollHeight,
					Content = carouselStack
				};

				var mainGradientStack = new GradientRound { Padding = Miscelleneous.CommonPadding(10,5,10,5), Orientation = StackOrientation.Vertical, Spacing = SizeWidth(5), BackgroundColor = Color.Transparent, FillColor = ColorCodes.VRF_LightGray, CenterColor = ColorCodes.VRF_GradientWhite };
				mainGradientStack.Children.Add(carouselScrollView);



						// Cause text is shown in the VRF app, or when a second cause exists.
						// Otherwise only the call note appears, inside the scroll view. With
						// NoofCauses 3, slides 0 and 1 get Next and slide 2 gets the call line.
						if (App.isVRFApplication || (!string.IsNullOrEmpty(errorSearchData.Cause2) && errorSearchData.Cause2.Length > 0)) {
							carouselStack.Children.Add (causeDescLabel);
							mainGradientStack.Children.Add (Miscelleneous.BorderStack ());
							if (index < NoofCauses - 1) {
								mainGradientStack.Children.Add (nextButton);
							} else {
								mainGradientStack.Children.Add (CallLabel (VRFConstants.ErroCodeCallLine));
							}
					} else{
							carouselStack.Children.Add (CallLabel (VRFConstants.CallNote));
					
						}

							this.Content = mainGradientStack;



				// Adds 20 points of bottom padding only on a device reported as "iPhoneX".
				if (ZenreNex.Data.DeviceInfo.deviceName == "iPhoneX")
				{
					this.Padding = Miscelleneous.CommonPadding(0,0,0,20);
				}
			}
			catch (Exception ex)
			{
				GASCall.Track_App_Exception(ex.ToString());
			}

		}

		/// <summary>
		/// Returns a centered blue label. Tapping it opens a tel: URI for ErroCodeCallNumber, but
		/// only when that number is not empty, and any exception from opening it is logged rather
		/// than thrown.
		/// </summary>
		ExtendedLabel CallLabel(string text)
		{
			var btnCall = new ExtendedLabel
			{
				Text = text,
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.None,
				TextColor = ColorCodes.VRF_BlueTextColor,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.End,
				FontSize = Device.OnPlatform<double>(Device.GetNamedSize(NamedSize.Medium, typeof(Label)), Device.GetNamedSize(NamedSize.Small, typeof(Label)), Device.GetNamedSize(NamedSize.Small, typeof(Label))),
				WidthRequest = deviceWidth - SizeWidth(20),
				MinimumHeightRequest = SizeHeight(30)
			};
			var call = new TapGestureRecognizer();
			call.Tapped += (s, e) =>
			{
				try
				{
					if (VRFConstants.ErroCodeCallNumber != "")
					{
						Device.OpenUri(new Uri(string.Format("tel:{0}", VRFConstants.ErroCodeCallNumber)));
					}
				}
				catch (Exception ex)
				{
					GASCall.Track_App_Exception(ex.ToString());
				}
			};
			btnCall.GestureRecognizers.Add(call);
			return btnCall;
		}

		/// <summary>
		/// Counts the leading filled causes and stops at the first empty one, so causes after a gap
		/// are ignored. For example, Cause1 to Cause3 filled with Cause4 empty gives 3. An empty
		/// Cause1, or a filled Cause1 with an empty Cause2, both give 1.
		/// </summary>
		void FindNoOfCauses()
		{

			if (string.IsNullOrEmpty(errorSearchData.Cause1) || errorSearchData.Cause1.Length == 0) {
				NoofCauses = 1;
				return;
			}
			if (string.IsNullOrEmpty(errorSearchData.Cause2) || errorSearchData.Cause2.Length == 0) {
				NoofCauses = 1;
				return;
			}
			if (string.IsNullOrEmpty(errorSearchData.Cause3) || errorSearchData.Cause3.Length == 0) {
				NoofCauses = 2;
				return;
			}
			if (string.IsNullOrEmpty(errorSearchData.Cause4) || errorSearchData.Cause4.Length == 0) {
				NoofCauses = 3;
				return;
			}
			if (string.IsNullOrEmpty(errorSearchData.Cause5) || errorSearchData.Cause5.Length == 0) {
				NoofCauses = 4;
				return;
			}
			if (string.IsNullOrEmpty(errorSearchData.Cause6) || errorSearchData.Cause6.Length == 0) {
				NoofCauses = 5;
				return;
			}

		}

		/// <summary>
		/// Builds four spans in order: cause heading, cause text, solution heading and solution
		/// text. Headings are large and bodies medium. The solution heading carries two leading
		/// newlines to separate it from the cause. An index outside 0 to 5 matches no case, so all
		/// four spans are empty.
		/// </summary>
		FormattedString FormedErrorText {
			get {
				var errorCodeDetailsFormattedString = new FormattedString ();
				if (errorSearchData != null) {

					var errorCause = string.Empty;
					var errorCauseText = string.Empty;
					var errorSolution = string.Empty;
					var errorSolutionText = string.Empty;
					switch (index + 1)
					{ 
					case 1:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause1;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution1;
						break;
					case 2:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause2;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution2;
						break;
					case 3:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause3;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution3;
						break;
					case 4:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause4;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution4;
						break;
					case 5:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause5;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution5;
						break;
					case 6:
						errorCause = "Cause " + (index + 1) + ":";
						errorCauseText = "\n" + errorSearchData.Cause6;
						errorSolution = "\n\nSolution " + (index + 1) + ":";
						errorSolutionText = "\n" + errorSearchData.Solution6;
						break;
					}
					errorCodeDetailsFormattedString.Spans.Add (new Span { Text = errorCause, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize (NamedSize.Large, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
					errorCodeDetailsFormattedString.Spans.Add (new Span { Text = errorCauseText, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
					errorCodeDetailsFormattedString.Spans.Add (new Span { Text = errorSolution, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize (NamedSize.Large, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
					errorCodeDetailsFormattedString.Spans.Add (new Span { Text = errorSolutionText, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });	

					// Only a slide that has a later cause gets the hint pointing to Next.
					if (index < NoofCauses - 1)
					{
						string noteCause = "\n\n\nIf this did not solve the issue, please click Next.";

						errorCodeDetailsFormattedString.Spans.Add (new Span { Text = noteCause, FontFamily = Miscelleneous.VRF_Font, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(ExtendedLabel)), FontAttributes = FontAttributes.None });
					}
					return errorCodeDetailsFormattedString;
				}
				return errorCodeDetailsFormattedString;
			}
		}

		/// <summary>
		/// Same 667-point height scaling as the announcement list, so sizes stay proportional to
		/// the screen.
		/// </summary>
		public double SizeHeight(double controlHeight)
		{

			controlHeight = (controlHeight / 667d) * ZenreNex.Data.DeviceInfo.deviceHeight;

			return controlHeight;

		}

		/// <summary>
		/// Width scaling against a 375-point reference. For example, SizeWidth(60) on a 750-wide
		/// device returns 120.
		/// </summary>
		public double SizeWidth(double controlWidth)
		{

			controlWidth = (controlWidth / 375d) * ZenreNex.Data.DeviceInfo.deviceWidth;

			return controlWidth;

		}

		/// <summary>
		/// Always discards the previous slide and builds a new one from the given index, data and
		/// handler, so every call returns a fresh instance.
		/// </summary>
		public static ErrorCodeCarouselContent GetInstance(int index, ZenreNex.Data.BL.ErrorCodeTable errorSearchData, EventHandler onNoSelected = null)
		{
			if (_instance != null)
			{
				_instance = null;
			}

			if (_instance == null)
			{
				_instance = new ErrorCodeCarouselContent(index,errorSearchData, onNoSelected);
			}
			return _instance;
		}
	}
}
