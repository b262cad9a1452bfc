/*
 * Drives a step-by-step refrigerant trim-charge calculation page: the user picks a unit type, then
 * a heat type, then for some paths an ambient type and an outdoor model, and each choice reveals
 * the next control while clearing the choices after it. Trim-charge rows load on a background
 * thread after the page is built, and the selection handlers filter them by HeatType and TempType
 * to fill the outdoor model list. Each CustomRefrigChargeCell raises OnItemSelected, and the
 * handlers read IsSelected as false for a new choice and true for clearing a choice.
 * InitializePage must run before InitUI, because InitUI subscribes to and lays out the static
 * titleStack that InitializePage creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZenreNex.Data;
using System.Threading;

namespace ZenreNex
{
  public partial class RefrigerantChargePage : ContentPage
  {
    /// <summary>
    /// Static and replaced by each new page in InitializePage; IsShare dereferences it, so IsShare
    /// needs a page to have been built first.
    /// </summary>
    public static CustomTitleStackLayout titleStack;
    ListView OutDoorModelListView;
    /// <summary>
    /// Starts as an empty list, so any filter run before the background load finishes yields no
    /// models instead of throwing; the loader thread later replaces the whole reference.
    /// </summary>
    IEnumerable<TrimChargeTable> trimChargeData = new List<TrimChargeTable>();
    /// <summary>
    /// Handlers compare against these by index: [0] selects the VMDB column, [1] the V33B column,
    /// and [2] takes the path with no outdoor model list.
    /// </summary>
    List<string> unitList = new List<string> { "VMDB", "V33B", "Neither VMDB nor V33B" };
    /// <summary>
    /// Index [2] (Mini-VRF) skips the ambient step, and index [0] (Heat Pump) hides the MS boxes
    /// row; HeatList1 omits Mini-VRF and serves the "neither" unit path.
    /// </summary>
    List<string> HeatList = new List<string> { "Heat Pump", "Heat Recovery", "Mini-VRF" };
    List<string> HeatList1 = new List<string> { "Heat Pump", "Heat Recovery" };

    /// <summary>
    /// These strings are compared directly against TrimChargeTable.TempType when filtering models.
    /// </summary>
    List<string> TempList = new List<string> { "Low Ambient", "Standard" };
    double deviceWidth;
    CustomRefrigChargeCell unitStack;
    CustomRefrigChargeCell heatListStack;
    CustomRefrigChargeCell heatListStack1;
    CustomRefrigChargeCell tempListStack;
    TrimChargePage trimCharge;
    public static ExtendedLabel piplength;
    public static ExtendedLabel MSboxes;
    public static ExtendedLabel outdoorUnit;
    public static ExtendedLabel totalcharges;
    public static ExtendedLabel additionalOutdoorLbl;
    /// <summary>
    /// Per-model charge parsed from the VMDB or V33B column of the tapped model. It is reset to 0.0
    /// per page, and a failed parse also leaves it at 0.
    /// </summary>
    public static double additionalUnits;
    public static Grid footerGrid;
    /// <summary>
    /// Set to the tapped model's OutdoorUnit text; it is static, so it stays visible to other code
    /// after the page closes.
    /// </summary>
    public static string OutdoorUnitName;


    /// <summary>
    /// Keeps InitializePage before InitUI so titleStack and deviceWidth are set before the layout
    /// uses them.
    /// </summary>
    public RefrigerantChargePage()
    {
      InitializeComponent();
      InitializePage();
      InitUI();
    }

    /// <summary>
    /// Builds every step control hidden except the unit cell and then wires the handlers that show
    /// or hide later steps. Any exception is logged, and Content is left unset if the exception
    /// happens before the final assignment.
    /// </summary>
    void InitUI()
    {
      try
      {
        ExtendedLabel topLabel = new ExtendedLabel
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

        unitStack = new CustomRefrigChargeCell(unitList);
        heatListStack = new CustomRefrigChargeCell(HeatList)
        {
          IsVisible = false
        };
        heatListStack1 = new CustomRefrigChargeCell(HeatList1)
        {
          IsVisible = false
        };
        tempListStack = new CustomRefrigChargeCell(TempList)
        {
          IsVisible = false
        };
        trimCharge = new TrimChargePage
        {
          IsVisible = false
        };

        // Summary row with an empty title; ItemTapped writes the chosen model name into its
        // "label" child, and tapping the row goes back to the model list.
        var outDoorModelStack = RefrigerantChargeCellGen("");
        outDoorModelStack.IsVisible = false;
        var backTapped = new TapGestureRecognizer();
        outDoorModelStack.GestureRecognizers.Add(backTapped);

        ExtendedLabel nextText = new ExtendedLabel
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
        Image nxtImg = new Image
        {
          Source = "next_icon.png",
          HeightRequest = SizeHeight(20),
          WidthRequest = SizeWidth(20)
        };
        // Starts hidden and is shown only on paths that include MS boxes (Heat Recovery or
        // Mini-VRF), where a second trim-charge step follows.
        StackLayout nextButton = new StackLayout
        {
          Spacing = 0,
          HorizontalOptions = LayoutOptions.EndAndExpand,
          VerticalOptions = LayoutOptions.EndAndExpand,
          Orientation = StackOrientation.Horizontal,
          IsVisible = false,
          Padding = Helper.Instance.CommonPadding(0, 5, 5, 5),
          Children = { nextText, nxtImg }
        };
        var nextTapped = new TapGestureRecognizer();
        nextButton.GestureRecognizers.Add(nextTapped);

        var pipeLengthStack = RefrigerantChargeCellGen("Pipe length");
        pipeLengthStack.IsVisible = false;
        var pipeLengthTapped = new TapGestureRecognizer();
        pipeLengthStack.GestureRecognizers.Add(pipeLengthTapped);

        // The 'E' labels are the right-aligned row titles in the footer's first column, and the
        // 'C' labels are the centred value cells in the second column.
        var additionalPipeLenghtLbl = customLabel("Additional charge for pipe length :", 'E');
        ExtendedLabel additionalMSBoxesLbl = customLabel(string.Empty, 'E');
        additionalOutdoorLbl = customLabel(string.Empty, 'E');
        var totalTitleLabel = customLabel("Total additional trim charge(pounds) :", 'E');

        piplength = customLabel(string.Empty, 'C');
        MSboxes = customLabel(string.Empty, 'C');
        outdoorUnit = customLabel(string.Empty, 'C');
        totalcharges = customLabel(string.Empty, 'C');

        // The footer has five auto-height rows: pipe length, MS boxes and outdoor unit charges, a
        // separator, then the total. Its columns split the device width 80/20 between titles and
        // values.
        footerGrid = new Grid
        {
          BackgroundColor = ColorCodes.VRF_RedColor,
          VerticalOptions = LayoutOptions.EndAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          IsVisible = false
        };
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = DeviceInfo.deviceWidth * 0.8 });
        footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = DeviceInfo.deviceWidth * 0.2 });
        // Adds bottom padding only when the device name matches this exact string, so the red
        // footer clears the bottom edge of that model.
        if (DeviceInfo.deviceName == "iPhoneX")
        {
          footerGrid.Padding = Helper.Instance.CommonPadding(0, 0, 0, 20);
        }

        ExtendedLabel topline = new ExtendedLabel()
        {
          StyleId = "linelabel",
          BackgroundColor = ColorCodes.VRF_ListRowSepartor,
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.End,
          HeightRequest = Helper.Instance.SizeHeight(1),
          WidthRequest = deviceWidth - SizeWidth(20)
        };

        footerGrid.Children.Add(additionalPipeLenghtLbl, 0, 0);
        footerGrid.Children.Add(additionalMSBoxesLbl, 0, 1);
        footerGrid.Children.Add(additionalOutdoorLbl, 0, 2);
        footerGrid.Children.Add(topline, 0, 3);
        Grid.SetColumnSpan(topline, 2);
        footerGrid.Children.Add(totalTitleLabel, 0, 4);
        footerGrid.Children.Add(piplength, 1, 0);
        footerGrid.Children.Add(MSboxes, 1, 1);
        footerGrid.Children.Add(outdoorUnit, 1, 2);
        footerGrid.Children.Add(totalcharges, 1, 4);

        OutDoorModelListView = new ListView
        {
          Margin = Helper.Instance.CommonPadding(0, 15, 0, 0),
          SeparatorVisibility = SeparatorVisibility.None,
          ItemTemplate = new DataTemplate(() =>
          {
            var cell = new OutdoorModelCell();
            return cell;
          }),
          BackgroundColor = Color.Transparent
        };

        StackLayout listviewStack = new StackLayout
        {
          Spacing = 0,
          Orientation = StackOrientation.Vertical,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          IsVisible = false,
          Children = {
                        new ExtendedLabel {
                            Text = "Outdoor Model",
                            TextColor = ColorCodes.VRF_BlackTextColor,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontAttributes = FontAttributes.Bold,
                            FontFamily = Miscelleneous.VRF_Font,
                            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel))
                        },
                        new ExtendedLabel {
                            Text = "Please select the Outdoor Model",
                            TextColor = ColorCodes.VRF_BlackTextColor,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontAttributes = FontAttributes.Bold,
                            FontFamily = Miscelleneous.VRF_Font,
                            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel))
                        },
                        OutDoorModelListView
                    }
        };
        // The share tap is handled by the embedded TrimChargePage rather than by this page.
        titleStack.OnShareTapped += (sender, e) => {
          trimCharge.ShareClicked(sender, e);
        };

        // Flips rather than sets visibility, so the heading alternates on every selection or
        // deselection event of the unit cell.
        unitStack.OnItemSelectedBeforeProcess += (sender, e) =>
        {
          topLabel.IsVisible = !topLabel.IsVisible;
        };

        // A new unit choice opens the matching heat cell, and clearing the unit choice collapses
        // every later step.
        unitStack.OnItemSelected += (sender, e) =>
          {
            if (!unitStack.IsSelected)
            {
              // "Neither VMDB nor V33B" has no per-model outdoor charge, so the outdoor charge row
              // is emptied and hidden, and the flow uses the two-item heat list.
              if (e == unitList[2])
              {
                heatListStack1.IsVisible = true;
                outdoorUnit.IsVisible = false;
                additionalOutdoorLbl.Text = string.Empty;
                additionalOutdoorLbl.IsVisible = false;

              }
              else
              {
                heatListStack.IsVisible = true;
                // For example, choosing VMDB shows the title "Additional charge for VMDB :".
                additionalOutdoorLbl.Text = "Additional charge for " + e + " :";
                additionalOutdoorLbl.IsVisible = true;
                outdoorUnit.IsVisible = true;
              }
            }
            else
            {

              // Each later cell is reset only if it holds a selection, so a fresh pass through the
              // steps starts with nothing chosen.
              heatListStack1.IsVisible = false;
              if (heatListStack1.IsSelected)
              {
                heatListStack1.ResetData();
              }
              heatListStack.IsVisible = false;
              if (heatListStack.IsSelected)
              {
                heatListStack.ResetData();
              }
              tempListStack.IsVisible = false;
              if (tempListStack.IsSelected)
              {
                tempListStack.ResetData();
              }

              outDoorModelStack.IsVisible = false;
              listviewStack.IsVisible = false;
              pipeLengthStack.IsVisible = false;

              IsShare(false);
              trimCharge.IsVisible = false;
              footerGrid.IsVisible = false;
              nextButton.IsVisible = false;

            }
          };

        // This path goes straight to the trim-charge form and has no ambient or outdoor model
        // step.
        heatListStack1.OnItemSelected += (sender, e) =>
          {
            if (!heatListStack1.IsSelected)
            {
              // Heat Pump has no MS boxes, so its footer row and title are cleared and the Next
              // step is never offered.
              if (e == HeatList1[0])
              {
                trimCharge.showHeatPumpUnit();
                additionalMSBoxesLbl.Text = string.Empty;
                additionalMSBoxesLbl.IsVisible = false;
                MSboxes.IsVisible = false;

              }
              else
              {
                trimCharge.showHeatRecoveryUnit(false);
                additionalMSBoxesLbl.Text = "Additional charge for MS boxes :";
                additionalMSBoxesLbl.IsVisible = true;
                nextButton.IsVisible = true;
                MSboxes.IsVisible = true;
              }
              // Clears earlier pipe length and mode inputs, then fades the form in from fully
              // transparent over 200 ms.
              trimCharge.resetPipeLength();
              trimCharge.resetModeSelection();
              trimCharge.Opacity = 0.0;
              trimCharge.IsVisible = true;
              trimCharge.FadeTo(1, 200);

            }
            else
            {
              nextButton.IsVisible = false;
              IsShare(false);
              trimCharge.IsVisible = false;
              pipeLengthStack.IsVisible = false;
              footerGrid.IsVisible = false;
            }
          };

        heatListStack.OnItemSelected += (sender, e) =>
          {
            if (!heatListStack.IsSelected)
            {
              // Mini-VRF filters by heat type alone and skips the ambient step.
              if (e == HeatList[2])
              {
                // Where is deferred; the predicate reads heatListStack.SelectedValue each time the
                // ListView enumerates the source, but the source list is the one held in
                // trimChargeData at this call.
                var src = trimChargeData.Where(x => x.HeatType == heatListStack.SelectedValue);
                if (src != null)
                {
                  OutDoorModelListView.ItemsSource = src;
                }
                listviewStack.Opacity = 0.0;
                listviewStack.IsVisible = true;
                listviewStack.FadeTo(1, 200);
              }
              else
              {
                // Heat Pump and Heat Recovery need the ambient type before models can be listed.
                tempListStack.IsVisible = true;
              }

            }
            else
            {
              // Clearing the heat choice hides everything after it and resets the ambient cell if
              // it was chosen.
              outDoorModelStack.IsVisible = false;
              IsShare(false);
              trimCharge.IsVisible = false;
              listviewStack.IsVisible = false;
              tempListStack.IsVisible = false;
              if (tempListStack.IsSelected)
              {
                tempListStack.ResetData();
              }
              nextButton.IsVisible = false;
              pipeLengthStack.IsVisible = false;
              footerGrid.IsVisible = false;
            }
          };

        tempListStack.OnItemSelected += (sender, e) =>
          {
            if (!tempListStack.IsSelected)
            {
              // Matches rows on both TempType and HeatType; for example, "Standard" plus "Heat
              // Recovery" lists only rows carrying both values.
              var src = trimChargeData.Where(x => x.TempType == tempListStack.SelectedValue
                                                                                                                 && x.HeatType == heatListStack.SelectedValue);
              if (src != null)
              {
                OutDoorModelListView.ItemsSource = src;
              }
              listviewStack.Opacity = 0.0;
              listviewStack.IsVisible = true;
              listviewStack.FadeTo(1, 200);
            }
            else
            {
              // Clearing the ambient choice hides the model list and every step after it.
              outDoorModelStack.IsVisible = false;
              listviewStack.IsVisible = false;
              nextButton.IsVisible = false;
              pipeLengthStack.IsVisible = false;
              footerGrid.IsVisible = false;
              IsShare(false);
              trimCharge.IsVisible = false;
            }
          };

        // Replaces the model list with a one-line summary of the chosen model and opens the
        // trim-charge form.
        OutDoorModelListView.ItemTapped += (sender, e) =>
          {
            var model = (TrimChargeTable)OutDoorModelListView.SelectedItem;
            listviewStack.IsVisible = false;
            outDoorModelStack.IsVisible = true;
            // Finds the children by the StyleIds "childstack" and "label" that
            // RefrigerantChargeCellGen assigns.
            var stack = (StackLayout)outDoorModelStack.Children.FirstOrDefault(arg => arg.StyleId == "childstack");
            var label = (ExtendedLabel)stack.Children.FirstOrDefault(arg => arg.StyleId == "label");
            if (label != null)
            {
              label.Text = model.OutdoorUnit;
            }
            OutdoorUnitName = model.OutdoorUnit;
            // Only VMDB or V33B can reach the model list, so one of these branches picks the
            // column; for example, VMDB "1.5" shows as "1.500".
            if (unitStack.SelectedValue == unitList[0])
            {
              double.TryParse(model.VMDB, out additionalUnits);
            }
            else if (unitStack.SelectedValue == unitList[1])
            {
              double.TryParse(model.V33B, out additionalUnits);
            }
            outdoorUnit.Text = additionalUnits.ToString("0.000");
            // Anything other than Heat Pump, meaning Heat Recovery or Mini-VRF, shows the MS boxes
            // row and the Next button.
            if (heatListStack.SelectedValue == HeatList[0])
            {
              trimCharge.showHeatPumpUnit();
              additionalMSBoxesLbl.Text = string.Empty;
              additionalMSBoxesLbl.IsVisible = false;
              MSboxes.IsVisible = false;
            }
            else
            {
              trimCharge.showHeatRecoveryUnit(false);
              additionalMSBoxesLbl.Text = "Additional charge for MS boxes :";
              additionalMSBoxesLbl.IsVisible = true;
              nextButton.IsVisible = true;
              MSboxes.IsVisible = true;
            }
            trimCharge.resetPipeLength();
            trimCharge.resetModeSelection();
            trimCharge.Opacity = 0.0;
            trimCharge.IsVisible = true;
            trimCharge.FadeTo(1, 200);
          };

        // Tapping the summary row returns to the model list and hides the form, footer and later
        // steps without clearing the filter.
        backTapped.Tapped += (sender, e) =>
          {
            outDoorModelStack.IsVisible = false;
            listviewStack.Opacity = 0.0;
            listviewStack.IsVisible = true;
            listviewStack.FadeTo(1, 200);
            IsShare(false);
            trimCharge.IsVisible = false;
            nextButton.IsVisible = false;
            pipeLengthStack.IsVisible = false;
            footerGrid.IsVisible = false;
          };

        // Hides Next, shows the "Pipe length" row used to step back, forwards the tap to the form,
        // then resets its mode selection.
        nextTapped.Tapped += (sender, e) =>
          {
            nextButton.IsVisible = false;
            pipeLengthStack.IsVisible = true;
            trimCharge.OntrimChargeModeSelectionClicked(sender, e);
            trimCharge.resetModeSelection();
          };

        // Reverses the Next step: it restores Next, hides the footer, and forwards the tap to the
        // form's pipe length handler.
        pipeLengthTapped.Tapped += (sender, e) =>
          {
            nextButton.IsVisible = true;
            pipeLengthStack.IsVisible = false;
            footerGrid.IsVisible = false;
            trimCharge.OnrimChargePipelengthClicked(sender, e);
            trimCharge.resetModeSelection();
          };


        // The order of the children sets the vertical order of the steps; hidden ones take no
        // space.
        StackLayout mainLayout = new StackLayout
        {
          Spacing = 0,
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.StartAndExpand,
          Orientation = StackOrientation.Vertical,
          Children = { titleStack, topLabel, unitStack, heatListStack, heatListStack1, tempListStack, outDoorModelStack, pipeLengthStack, listviewStack, trimCharge, nextButton, footerGrid }
        };

        Content = mainLayout;
      }
      catch (Exception ex)
      {
        // Exceptions are logged and not rethrown, so the page opens even when layout building
        // fails.
        GASCall.Track_App_Exception(ex.ToString(), false);

      }
    }


    /// <summary>
    /// Shows or hides the share control in the shared title bar; the handlers hide it whenever a
    /// step is cleared.
    /// </summary>
    public static void IsShare(bool IsShareBool)
    {
      titleStack.shareStack.IsVisible = IsShareBool;
    }

    /// <summary>
    /// Creates the title bar and starts the data load. titleStack must exist before InitUI runs,
    /// and the data may arrive after the UI is already usable.
    /// </summary>
    void InitializePage()
    {
      try
      {
        deviceWidth = DeviceInfo.deviceWidth;
        BackgroundColor = ColorCodes.VRF_CellColor;
        titleStack = new CustomTitleStackLayout(this, "Refrigerant Charge Calculation", false, true, false);
        titleStack.titleLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel));
        // The load runs on a plain thread after a 500 ms pause and assigns trimChargeData without
        // locking or returning to the UI thread; until it does, filters see the empty initial
        // list.
        Thread thread = new Thread(new ThreadStart(() =>
          {
            Thread.Sleep(500);
            var refrigerantChargeManager = new TrimChargeManager(VRFDataConstants.VRFDatabasePath);
            try
            {
              // If loading throws, the exception is logged and trimChargeData keeps its empty
              // list, so the model list stays empty.
              trimChargeData = refrigerantChargeManager.GetTrimChargeData();

            }
            catch (Exception ex)
            {
              GASCall.Track_App_Exception(ex.ToString(), false);
            }
            finally
            {
              refrigerantChargeManager = null;
            }
          }));
        thread.Start();
        // additionalUnits is static, so it is cleared for each new page instead of carrying a
        // previous model's charge.
        additionalUnits = 0.0;
        IsShare(false);
      }
      catch (Exception ex)
      {
        GASCall.Track_App_Exception(ex.ToString(), false);
      }
    }

    /// <summary>
    /// Makes bold white small footer labels; any align character other than 'C', 'E' or 'S' leaves
    /// the default horizontal alignment.
    /// </summary>
    ExtendedLabel customLabel(string text, char align)
    {
      var lbl = new ExtendedLabel
      {
        FontFamily = Miscelleneous.VRF_Font,
        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
        VerticalTextAlignment = TextAlignment.Center,
        VerticalOptions = LayoutOptions.Center,
        Text = text,
        FontAttributes = FontAttributes.Bold,
        TextColor = ColorCodes.VRF_WhiteTextColor
      };
      switch (align)
      {
        case 'C':
          lbl.HorizontalOptions = LayoutOptions.Center;
          lbl.HorizontalTextAlignment = TextAlignment.Center;
          break;
        case 'E':
          lbl.HorizontalOptions = LayoutOptions.End;
          lbl.HorizontalTextAlignment = TextAlignment.End;
          break;
        case 'S':
          lbl.HorizontalOptions = LayoutOptions.Start;
          lbl.HorizontalTextAlignment = TextAlignment.Start;
          break;
      }
      return lbl;
    }

    /// <summary>
    /// Builds a row with a selected radio icon and a title, followed by a separator line.
    /// ItemTapped relies on the "childstack" and "label" StyleIds set here.
    /// </summary>
    StackLayout RefrigerantChargeCellGen(string title)
    {
      var selectionImg = new Image
      {
        HeightRequest = Helper.Instance.SizeHeight(40),
        WidthRequest = Helper.Instance.SizeWidth(40),
        Source = "radio_selected.png",
        BackgroundColor = Color.Transparent,
        StyleId = "radioimage",
        HorizontalOptions = LayoutOptions.Start,
        VerticalOptions = LayoutOptions.CenterAndExpand
      };

      var selectionLbl = new ExtendedLabel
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

      // The left padding is one fifth of the device width, which indents the icon and title.
      StackLayout tabStackLayout = new StackLayout
      {
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,
        Spacing = 10,
        Padding = Helper.Instance.CommonPadding(DeviceInfo.deviceWidth / 5, 5, 10, 5),
        Orientation = StackOrientation.Horizontal,
        ClassId = title,
        StyleId = "childstack",
        Children = { selectionImg, selectionLbl }
      };

      // The separator spans the device width less a scaled 20-unit margin.
      ExtendedLabel topline = new ExtendedLabel()
      {
        StyleId = "linelabel",
        BackgroundColor = ColorCodes.VRF_ListRowSepartor,
        HorizontalOptions = LayoutOptions.CenterAndExpand,
        VerticalOptions = LayoutOptions.End,
        HeightRequest = Helper.Instance.SizeHeight(1),
        WidthRequest = deviceWidth - SizeWidth(20)
      };
      StackLayout nxtStackLayout = new StackLayout
      {
        Spacing = 0.0,
        Orientation = StackOrientation.Vertical
      };
      nxtStackLayout.Children.Add(tabStackLayout);
      nxtStackLayout.Children.Add(topline);
      return nxtStackLayout;
    }
    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Logs a page view on each appearance, not only on creation.
      GASCall.Track_App_Page("RefrigerantCharge");
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      // Hides the shared share control on leaving, because titleStack is static and outlives this
      // page's visibility.
      IsShare(false);
    }

    /// <summary>
    /// Scales a height given for a 667-point reference screen; for example, 20 on an 812-high
    /// device gives 20 / 667 × 812 ≈ 24.35.
    /// </summary>
    public double SizeHeight(double controlHeight)
    {
      controlHeight = (controlHeight / 667 * DeviceInfo.deviceHeight);
      return controlHeight;
    }
    /// <summary>
    /// Scales a width given for a 375-point reference screen; for example, 20 on a 414-wide device
    /// gives 20 / 375 × 414 = 22.08.
    /// </summary>
    public double SizeWidth(double controlWidth)
    {
      controlWidth = (controlWidth / 375 * DeviceInfo.deviceWidth);
      return controlWidth;
    }
  }
}
