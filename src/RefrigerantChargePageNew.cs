/*
 * Builds a Xamarin.Forms page for a refrigerant trim charge calculation in three stages. First the
 * user enters an outdoor model number, with a filtered list drawn from data loaded on a background
 * thread. Then a VMDB/V33B choice follows. Last comes a TrimChargePage above a red footer grid of
 * charge figures. Stages are swapped in and out of contentStack, and views are found by ClassId
 * ("modelentry", "bottom"). Footer labels, titleStack, infoStack and the charge values are public
 * static, so they are shared by every instance and hold whatever the most recent build assigned.
 */
using ZenreNex.Data;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZenreNex
{
    public class RefrigerantChargePageNew : ContentPage
    {
        /// <summary>
        /// Copied from DeviceInfo in InitializePage. ModelEntryStack and GetBorderLine size
        /// controls from it, so the constructor must run InitializePage before InitUI.
        /// </summary>
        double deviceWidth = 0;
        /// <summary>
        /// Recreated by every constructor, so IsShare and the share handler act on the title bar of
        /// the most recently constructed page.
        /// </summary>
        public static CustomTitleStackLayout titleStack = null;
        StackLayout contentStack = null;
        public static Grid footerGrid = null;
        /// <summary>
        /// Replaced with a new TrimChargePage each time a unit option builds the results.
        /// OnShareClicked always forwards to the current one.
        /// </summary>
        TrimChargePage trimCharge = null;
        /// <summary>
        /// These stay null until FooterGridGen runs. The unit-selection handler writes to them only
        /// after calling FooterGridGen, and that order must be kept.
        /// </summary>
        public static ExtendedLabel piplength = null,
            MSboxes = null,
            outdoorUnit = null,
            additionalODULbl = null,
            additionalODU = null,
            totalcharges = null,
            additionalOutdoorLbl = null,
            additionalPipelengthLbl = null,
            additionalMSBoxesLbl = null,
            totalTrimchargesLbl = null;

        /// <summary>
        /// Starts as an empty list, so the model list shows nothing and Next shows the error until
        /// the background thread started in InitializePage replaces it.
        /// </summary>
        IEnumerable<TrimChargeTable> trimChargeData = new List<TrimChargeTable>();
        /// <summary>
        /// Order matters: index 0 takes the model's VMDB column and index 1 its V33B column. Any
        /// other selected value sets the additional outdoor charge to zero.
        /// </summary>
        List<string> unitList = new List<string> { "VMDB", "V33B", "Neither VMDB nor V33B" };
        /// <summary>
        /// Indexes 0 and 2 take the heat pump display. Any other HeatType, including index 1, takes
        /// the heat recovery branch.
        /// </summary>
        List<string> HeatList = new List<string> { "Heat Pump", "Heat Recovery", "Mini-VRF" };
        /// <summary>
        /// Compared against TempType with string Equals, so only an exact, case-sensitive match
        /// counts as Next Gen.
        /// </summary>
        string NextGen = "Next Gen";
        /// <summary>
        /// Set by Double.TryParse from the VMDB or V33B column. TryParse leaves it at 0 when the
        /// text does not parse.
        /// </summary>
        public static double additionalUnits = 0;
        /// <summary>
        /// Reset to 0 on every results build, then parsed from AdditionalValue only for Next Gen
        /// models.
        /// </summary>
        public static double nextGenAddUnit = 0;
        public static string OutdoorUnitName = "";
        /// <summary>
        /// Holds the info icon and additionalODULbl side by side in footer row 3. Hiding it hides
        /// both.
        /// </summary>
        public static StackLayout infoStack = null;
        public RefrigerantChargePageNew()
        {
            InitializePage();
            InitUI();
        }

        /// <summary>
        /// Builds a fresh contentStack holding only the model entry stage and replaces Content.
        /// Calling it again, as the summary row tap does, throws away every later stage but reuses
        /// the existing titleStack.
        /// </summary>
        void InitUI()
        {
            contentStack = new StackLayout()
            {
                Children = {
                    ModelEntryStack()
                },
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Content = new StackLayout()
            {
                Children = {
                    titleStack, contentStack
                },
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
        }

        /// <summary>
        /// Two paths lead to OnModelEntered. Next needs an exact match on the trimmed text; tapping
        /// a list row passes that row directly. The returned stack carries ClassId "modelentry" so
        /// OnModelEntered can find and remove it.
        /// </summary>
        StackLayout ModelEntryStack()
        {
            var topLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "Please enter the model\n number here",
                TextColor = ColorCodes.VRF_BlackTextColor
            };
            // SizeHeight scales 35 against a 667-point reference height, so the entry grows with
            // taller screens.
            var modelEntry = new ExtendedEntry()
            {
                HeightRequest = SizeHeight(35),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = SizeHeight(15),
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_BlackTextColor
            };

            var borderStack = new StackLayout()
            {
                Padding = new Thickness(1, 1, 1, 1),
                BackgroundColor = ColorCodes.VRF_DarkGray,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    new StackLayout()
                    {
                       BackgroundColor = ColorCodes.VRF_LightGray,
                       HorizontalOptions = LayoutOptions.Center,
                       VerticalOptions = LayoutOptions.Center,
                       HeightRequest = SizeHeight(40),
                       WidthRequest = deviceWidth - SizeWidth(100),
                       Children = {
                            modelEntry
                        }                        
                    }

                }
            };
            // Hidden with Opacity 0 rather than IsVisible, so its space stays reserved and showing
            // the error does not shift the layout.
            var errorLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "Please enter valid model number",
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_RedColor,
                Opacity = 0,
            };
            var nextBtn = new ExtendedButton()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                TextColor = ColorCodes.VRF_RedColor,
                BackgroundColor = ColorCodes.VRF_DarkGray,
                WidthRequest = deviceWidth / 2 - SizeWidth(50),
                Text = "Next"
            };
            var modelListView = new ListView()
            {
                Margin = Helper.Instance.CommonPadding(0, 15, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var dc = new OutdoorModelCell();
                    return dc;
                }),
                BackgroundColor = Color.Transparent
            };
            // Hidden until the entry has text; TextChanged toggles it.
            var listviewStack = new StackLayout()
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Children = {
                    new ExtendedLabel()
                    {
                        Text = "Outdoor Model",
                        TextColor = ColorCodes.VRF_BlackTextColor,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions =  LayoutOptions.CenterAndExpand,
                        FontAttributes = FontAttributes.Bold,
                        FontFamily = Miscelleneous.VRF_Font,
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                    },
                    modelListView
                }
            };
            var allchildStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = Helper.Instance.CommonPadding(0, 10, 0, 0),
                Spacing = 20,
                ClassId = "modelentry",
                Children = {
                    topLabel,
                    borderStack,
                    errorLabel,
                    nextBtn,
                    GetBorderLine(),
                    listviewStack
                }
            };
            // Assigning the uppercased text raises TextChanged once more. On that pass the text is
            // already uppercase, so the filter runs against it. Filtering is a case-sensitive
            // substring match: typing "vrb" becomes "VRB" and lists every unit whose name contains
            // "VRB".
            modelEntry.TextChanged += (o, e) =>
            {
                errorLabel.Opacity = 0;
                if (modelEntry.Text.Length > 0)
                {
                    modelEntry.Text = modelEntry.Text.ToUpper();
                    listviewStack.IsVisible = true;
                    // The query reads trimChargeData as it stands at this keystroke, so rows typed
                    // before the data loaded stay empty until the next change.
                    modelListView.ItemsSource = trimChargeData.Where(x => x.OutdoorUnit.Contains(modelEntry.Text));
                }
                else
                {
                    listviewStack.IsVisible = false;
                }
            };
            // Unlike the list filter, this needs whole-string equality after trimming. A prefix
            // such as "VRB" alone shows the error unless a unit is named exactly that.
            nextBtn.Clicked += (o, e) =>
            {
                if (modelEntry.Text != null)
                {
                    var selectData = trimChargeData.Where(x => x.OutdoorUnit == modelEntry.Text.Trim()).FirstOrDefault();
                    if (selectData == null)
                    {
                        errorLabel.Opacity = 1;
                        return;
                    }
                    OnModelEntered(selectData);
                }
                else
                {
                    errorLabel.Opacity = 1;
                }
            };
            // Reads the tapped row from SelectedItem, then clears the selection so the row is not
            // left highlighted. Setting the entry text re-runs the TextChanged filter before the
            // page moves on.
            modelListView.ItemTapped += (o, e) =>
            {
                var selectData = (TrimChargeTable)modelListView.SelectedItem;
                modelListView.SelectedItem = null;
                modelEntry.Text = selectData.OutdoorUnit;
                OnModelEntered(selectData);
            };
            return allchildStack;
        }

        /// <summary>
        /// Replaces the "modelentry" stage with a summary row for the chosen unit, then adds the
        /// VMDB/V33B stage below it. The unit name is also kept in the static OutdoorUnitName.
        /// </summary>
        void OnModelEntered(TrimChargeTable selectData)
        {
            View modelEntryView = contentStack.Children.First(x => x.ClassId == "modelentry");
            if (modelEntryView != null)
            {
                contentStack.Children.Remove(modelEntryView);
            }
            OutdoorUnitName = selectData.OutdoorUnit;
            var entryedInfoStack = RefrigerantChargeCellGen(selectData.OutdoorUnit);
            TapGestureRecognizer infoTap = new TapGestureRecognizer();
            // Tapping the summary row restarts from the model entry through InitUI and hides
            // share, discarding the unit choice and any results.
            infoTap.Tapped += (o, e) =>
            {
                InitUI();
                IsShare(false);
            };
            entryedInfoStack.GestureRecognizers.Add(infoTap);
            contentStack.Children.Add(entryedInfoStack);
            contentStack.Children.Add(VMDBorV33BStack(selectData));

        }

        /// <summary>
        /// topLabel.IsVisible serves as the state flag. When visible, no results are shown. Each
        /// OnItemSelected flips it. Hiding it builds the "bottom" results stack, and showing it
        /// again hides share and fades the prompt back in. The before-process handler removes
        /// "bottom" when the label is hidden, or fades the label out first when it is visible.
        /// </summary>
        StackLayout VMDBorV33BStack(TrimChargeTable selectedItem)
        {
            var topLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "VMDB/V33B exceed 80% of indoor units on the system",
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_BlackTextColor
            };

            var unitStack = new CustomRefrigChargeCell(unitList);
            unitStack.OnItemSelectedBeforeProcess += (sender, e) =>
            {
                if (!topLabel.IsVisible)
                {
                    // Locates the results stack by the ClassId assigned when it was built.
                    View bottomView = contentStack.Children.First(x => x.ClassId == "bottom");
                    if (bottomView != null)
                    {

                        contentStack.Children.Remove(bottomView);
                        return;
                    }
                }
                else
                {
                    topLabel.Opacity = 0;
                }
            };
            unitStack.OnItemSelected += (sender, e) =>
            {
                // The flip decides the branch below: now visible means the results were cleared,
                // now hidden means results must be built.
                topLabel.IsVisible = !topLabel.IsVisible;
                if (topLabel.IsVisible)
                {
                    IsShare(false);
                    topLabel.FadeTo(1, 500, Easing.Linear);
                }
                else
                {
                    // A new TrimChargePage and footer are made on every build. FooterGridGen also
                    // reassigns every static footer label, so the code below writes to this
                    // build's labels.
                    trimCharge = new TrimChargePage();
                    trimCharge.ClassId = "trimcharge";
                    footerGrid = FooterGridGen();
                    var nextBtnStack = NextButton();
                    // The Tapped handlers for this recognizer and pipeTapper are attached further
                    // down, after trimCharge has been configured.
                    TapGestureRecognizer dropTapper = new TapGestureRecognizer();
                    nextBtnStack.GestureRecognizers.Add(dropTapper);

                    var pipeLengthStack = RefrigerantChargeCellGen("Pipe length");
                    // Starts hidden. The Next row's tap shows it, and tapping it hides it again.
                    pipeLengthStack.IsVisible = false;
                    TapGestureRecognizer pipeTapper = new TapGestureRecognizer();
                    pipeLengthStack.GestureRecognizers.Add(pipeTapper);
                    // Removing before adding keeps one subscription on the shared titleStack
                    // however many times results are rebuilt.
                    titleStack.OnShareTapped -= OnShareClicked;
                    titleStack.OnShareTapped += OnShareClicked;

                    var bottomStack = new StackLayout()
                    {
                        Padding = 0,
                        Spacing = 0,
                        ClassId = "bottom",
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children = {
                            pipeLengthStack,
                            trimCharge,
                            footerGrid
                        }
                    };
                    contentStack.Children.Add(bottomStack);
                    // The label text is built by concatenating the event argument e. Only the
                    // first two options show the outdoor charge row.
                    if (unitStack.SelectedValue == unitList[0])
                    {
                        additionalOutdoorLbl.Text = "Additional charge for " + e + " :";
                        additionalOutdoorLbl.IsVisible = true;
                        outdoorUnit.IsVisible = true;
                        // An unparsable VMDB value leaves additionalUnits at 0.
                        Double.TryParse(selectedItem.VMDB, out additionalUnits);
                    }
                    else if (unitStack.SelectedValue == unitList[1])
                    {
                        additionalOutdoorLbl.Text = "Additional charge for " + e + " :";
                        additionalOutdoorLbl.IsVisible = true;
                        outdoorUnit.IsVisible = true;
                        Double.TryParse(selectedItem.V33B, out additionalUnits);
                    }
                    else
                    {
                        additionalUnits = 0;
                        outdoorUnit.IsVisible = false;
                        additionalOutdoorLbl.Text = "";
                        additionalOutdoorLbl.IsVisible = false;
                    }
                    // Formats to two decimals, e.g. 12.5 becomes "12.50" and a failed parse shows
                    // "0.00".
                    outdoorUnit.Text = additionalUnits.ToString("0.00");
                    nextGenAddUnit = 0;
                    // Only Next Gen models show the per-ODU charge. Its text comes from
                    // AdditionalValue, parsed the same way.
                    if (selectedItem.TempType.Equals(NextGen))
                    {
                        additionalODU.IsVisible = true;
                        additionalODULbl.IsVisible = true;
                        additionalODULbl.Text = "Additional charge for ODUs :";
                        Double.TryParse(selectedItem.AdditionalValue, out nextGenAddUnit);
                        additionalODU.Text = nextGenAddUnit.ToString("0.00");
                    }
                    else
                    {
                        // Hides the value and the whole infoStack, which takes the info icon and
                        // its label with it.
                        additionalODU.IsVisible = false;
                        infoStack.IsVisible = false;
                    }
                    // Heat pump and mini-VRF systems have no MS boxes, so that footer row is
                    // blanked and hidden.
                    if (selectedItem.HeatType == HeatList[0] || selectedItem.HeatType == HeatList[2])
                    {
                        trimCharge.showHeatPumpUnit();
                        additionalMSBoxesLbl.Text = "";
                        additionalMSBoxesLbl.IsVisible = false;
                        MSboxes.IsVisible = false;
                    }
                    else
                    {
                        if (selectedItem.TempType.Equals(NextGen))
                        {
                            trimCharge.showHeatRecoveryUnit(true);
                            // Both substrings must appear in the unit name for the extra MS box
                            // setup to run.
                            if (selectedItem.OutdoorUnit.Contains("L4M") && selectedItem.OutdoorUnit.Contains("VRB"))
                            {
                                trimCharge.MSBoxesNewHeatRecoveyUnit();
                            }
                        }
                        else
                        {
                            trimCharge.showHeatRecoveryUnit(false);
                        }
                        additionalMSBoxesLbl.Text = "Additional charge for MS boxes :";
                        additionalMSBoxesLbl.IsVisible = true;
                        // The Next row is added only in the heat recovery branch. Heat pump
                        // results never show it.
                        bottomStack.Children.Add(nextBtnStack);
                        MSboxes.IsVisible = true;

                    }
                    // Resets the page's inputs, then fades it in from opacity 0 over 500 ms.
                    trimCharge.resetPipeLength();
                    trimCharge.resetModeSelection();
                    trimCharge.Opacity = 0;
                    trimCharge.IsVisible = true;
                    trimCharge.FadeTo(1, 500, Easing.Linear);
                    // Tapping Next hides itself, shows the pipe length row, and switches
                    // trimCharge to its mode selection view.
                    dropTapper.Tapped += (o1, e1) =>
                    {
                        nextBtnStack.IsVisible = false;
                        pipeLengthStack.IsVisible = true;
                        trimCharge.OntrimChargeModeSelectionClicked(o1, e1);
                        trimCharge.resetModeSelection();
                    };
                    // The reverse of the Next tap. It also hides the footer while pipe length is
                    // edited.
                    pipeTapper.Tapped += (o1, e1) =>
                    {
                        nextBtnStack.IsVisible = true;
                        pipeLengthStack.IsVisible = false;
                        footerGrid.IsVisible = false;
                        trimCharge.OnrimChargePipelengthClicked(o1, e1);
                        trimCharge.resetModeSelection();
                    };
                }
            };
            // This stack stays below the summary row. Results are added after it as the separate
            // "bottom" stack.
            var stack = new StackLayout()
            {
                ClassId = "vmdbstack",
                Children = { topLabel, unitStack }
            };
            return stack;
        }



        /// <summary>
        /// Reads the trimCharge field at tap time, so shares always go to the latest results page.
        /// </summary>
        void OnShareClicked(object sender1, EventArgs e1)
        {
            trimCharge.ShareClicked(sender1, e1);
        }

        /// <summary>
        /// Only builds a "Next" label with an icon. The caller attaches the tap recognizer and its
        /// behaviour.
        /// </summary>
        StackLayout NextButton()
        {
            var topLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = "Next",
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_BlackTextColor
            };

            var optionImage = new Image()
            {
                Source = "next_icon.png",
                HeightRequest = SizeHeight(20),
                WidthRequest = SizeWidth(20)
            };
            var stack = new StackLayout()
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = Helper.Instance.CommonPadding(0, 5, 5, 5),
                Children = { topLabel, optionImage }
            };

            return stack;
        }




        /// <summary>
        /// A 6-row by 2-column grid, 80% and 20% of the screen width. Column 0 holds the captions
        /// and column 1 the values. Row 4 is a divider spanning both columns. It starts hidden, and
        /// every call rebinds the static label fields to the new controls.
        /// </summary>
        Grid FooterGridGen()
        {
            var grid = new Grid
            {
                BackgroundColor = ColorCodes.VRF_RedColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                ClassId = "footer",
                RowDefinitions = {
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto}
                    },
                ColumnDefinitions = {
                        new ColumnDefinition() {Width = new GridLength( DeviceInfo.deviceWidth*0.8)},
                        new ColumnDefinition() {Width = new GridLength( DeviceInfo.deviceWidth*0.2)}
                    }
            };
            // Adds 20 points of bottom padding only when DeviceInfo reports this exact device
            // name.
            if (DeviceInfo.deviceName == "iPhoneX")
            {
                grid.Padding = Helper.Instance.CommonPadding(0, 0, 0, 20);
            }
            // 'E' right-aligns captions against the value column; the values below use 'C' to
            // centre.
            additionalPipelengthLbl = customLabel("Additional charge for pipe length :", 'E');
            additionalMSBoxesLbl = customLabel("", 'E');
            additionalOutdoorLbl = customLabel("", 'E');
            additionalODULbl = customLabel("", 'E');
            totalTrimchargesLbl = customLabel("Total additional trim charge(pounds) :", 'E');

            piplength = customLabel("", 'C');
            MSboxes = customLabel("", 'C');
            outdoorUnit = customLabel("", 'C');
            additionalODU = customLabel("", 'C');
            totalcharges = customLabel("", 'C');
            var infoIcon = new Image()
            {
                WidthRequest = SizeWidth(22),
                HeightRequest = SizeHeight(22),
                Aspect = Aspect.AspectFit,
                Source = "info_white.png"
            };
            TapGestureRecognizer infoTap = new TapGestureRecognizer();
            infoIcon.GestureRecognizers.Add(infoTap);
            infoTap.Tapped += (o, e) =>
            {
                // The alert's task is not awaited, so the tap handler returns at once.
                DisplayAlert("", "For model capacities above 192, the amount of refrigerant added to each ODU module varies by capacity. Refer to installation manual for exact amount.", "OK");
            };
            var infostack = new StackLayout()
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = { infoIcon, additionalODULbl }
            };
            // Published statically so the results handler can hide the icon and label together for
            // non Next Gen models.
            infoStack = infostack;
            grid.Children.Add(additionalPipelengthLbl, 0, 0);
            grid.Children.Add(additionalMSBoxesLbl, 0, 1);
            grid.Children.Add(additionalOutdoorLbl, 0, 2);
            grid.Children.Add(infoStack, 0, 3);

            var borderLine = GetBorderLine();
            grid.Children.Add(borderLine, 0, 4);
            Grid.SetColumnSpan(borderLine, 2);
            grid.Children.Add(totalTrimchargesLbl, 0, 5);

            grid.Children.Add(piplength, 1, 0);
            grid.Children.Add(MSboxes, 1, 1);
            grid.Children.Add(outdoorUnit, 1, 2);
            grid.Children.Add(additionalODU, 1, 3);
            grid.Children.Add(totalcharges, 1, 5);

            return grid;
        }
        /// <summary>
        /// Builds a row showing a selected radio image and a one-line title, followed by a divider.
        /// The inner row's ClassId is the title itself. The left padding is a fifth of the screen
        /// width, e.g. 75 at a width of 375.
        /// </summary>
        StackLayout RefrigerantChargeCellGen(string title)
        {

            var optionImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = (Helper.Instance.SizeHeight(40)),
                WidthRequest = (Helper.Instance.SizeWidth(40)),
                Source = "radio_selected.png",
                BackgroundColor = Color.Transparent,
                StyleId = "radioimage"
            };
            var titleLabel = new ExtendedLabel()
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = title,
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_BlackTextColor,
                NoOflines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                StyleId = "label"
            };

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Padding = Helper.Instance.CommonPadding((DeviceInfo.deviceWidth / 5), 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                ClassId = title,
                StyleId = "childstack",
                Children = { optionImage, titleLabel }
            };
            var mainStack = new StackLayout()
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                ClassId = "radiostack",
                Children = { contentStack, GetBorderLine() }
            };
            return mainStack;
        }


        /// <summary>
        /// A 1-point-high label with a background colour serves as a divider line, 20 scaled points
        /// narrower than the screen.
        /// </summary>
        ExtendedLabel GetBorderLine()
        {

            var layout = new ExtendedLabel
            {
                BackgroundColor = ColorCodes.VRF_ListRowSepartor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = (SizeHeight(1)),
                WidthRequest = (deviceWidth - SizeWidth(20)),
                Opacity = 0.5,
                StyleId = "linelabel",

            };
            return layout;
        }
        /// <summary>
        /// align picks 'C', 'E' or 'S' placement. Any other character keeps the label's default
        /// alignment.
        /// </summary>
        ExtendedLabel customLabel(string text, char align)
        {
            var lblInfo = new ExtendedLabel
            {
                FontFamily = Miscelleneous.VRF_Font,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = ColorCodes.VRF_WhiteTextColor,
            };
            switch (align)
            {
                case 'C':
                    lblInfo.HorizontalOptions = LayoutOptions.Center;
                    lblInfo.HorizontalTextAlignment = TextAlignment.Center;
                    break;
                case 'E':
                    lblInfo.HorizontalOptions = LayoutOptions.End;
                    lblInfo.HorizontalTextAlignment = TextAlignment.End;
                    break;
                case 'S':
                    lblInfo.HorizontalOptions = LayoutOptions.Start;
                    lblInfo.HorizontalTextAlignment = TextAlignment.Start;
                    break;
            }
            return lblInfo;
        }

        /// <summary>
        /// Runs before InitUI. It sets width and colours, creates the static title bar, and starts
        /// a thread that waits 500 ms and then loads trim charge data into trimChargeData. Load
        /// errors are reported through GASCall and leave the data empty. Share starts hidden.
        /// </summary>
        void InitializePage()
        {
            try
            {
                deviceWidth = DeviceInfo.deviceWidth;
                BackgroundColor = ColorCodes.VRF_CellColor;
                titleStack = new CustomTitleStackLayout(this, "Refrigerant Charge Calculation", false, true, false);
                titleStack.titleLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel));
                //Get data here once
                Thread t = new Thread(() =>
           {
               Thread.Sleep(500);
               var manager = new TrimChargeManager(VRFDataConstants.VRFDatabasePath);
               try
               {
                   trimChargeData = manager.GetTrimChargeData();
               }
               catch (Exception ex)
               {
                   GASCall.Track_App_Exception(ex.ToString());
               }
               finally
               {
                   manager = null;
               }
           });
                t.Start();
                additionalUnits = 0;
                IsShare(false);

            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Static, so the results code can toggle share through the shared titleStack without a
        /// page reference.
        /// </summary>
        public static void IsShare(bool IsShareBool)
        {
            titleStack.shareStack.IsVisible = IsShareBool;
        }
        /// <summary>
        /// Scales a size laid out for a 667-point-high screen. For example, 35 on an 812-high
        /// device gives 35 × 812 / 667 ≈ 42.6.
        /// </summary>
        public double SizeHeight(double controlHeight)
        {
            controlHeight = (controlHeight) * DeviceInfo.deviceHeight / 667;
            return (controlHeight);
        }
        /// <summary>
        /// Scales against a 375-point-wide reference. For example, 100 on a 414-wide device gives
        /// 100 × 414 / 375 = 110.4.
        /// </summary>
        public double SizeWidth(double controlWidth)
        {
            controlWidth = (controlWidth) * DeviceInfo.deviceWidth / 375;
            return (controlWidth);
        }
    }
}
