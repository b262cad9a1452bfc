/*
 * Builds Xamarin.Forms views: a list cell that shows an outdoor unit name, a vertical radio-style
 * chooser, and a WebView subclass that holds PDF display settings. The chooser makes one row per
 * string, each with its ClassId set to that string, and adds a hidden separator last. All rows
 * share one tap recognizer. A first tap slides the tapped row to a target position and fades the
 * other rows out. A second tap reverses this. Between the two taps, SelectedValue, IsSelected and
 * the slide offsets diffX and diffY carry the state. ResetData replays a tap on the selected row,
 * and every exception is logged through GASCall.Track_App_Exception instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using Xamarin.Forms;


namespace ZenreNex
{
    #region ClassForSetupWizard

    /// <summary>
    /// A list cell with one bold, centered, single-line label that is filled from the bound row's
    /// OutdoorUnit value.
    /// </summary>
    public class OutdoorModelCell : ViewCell
    {
        public OutdoorModelCell()
        {
            // If building the view fails, the error is logged and View stays unassigned.
            try
            {
                OutdoorModelName = new ExtendedLabel
                {
                    FontFamily = Miscelleneous.VRF_Font,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = ColorCodes.VRF_BlackTextColor,
                    NoOflines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    StyleId = "label"
                };

                StackLayout mainStack = new StackLayout()
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent
                };

                mainStack.Children.Add(OutdoorModelName);

                View = mainStack;
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString());
            }
        }

        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();
                // The cast throws InvalidCastException when the context is not a TrimChargeTable,
                // and the catch below logs it. A null context returns early, so the label keeps
                // whatever text it had before.
                TrimChargeTable OutModel = (TrimChargeTable)BindingContext;
                if (OutModel == null)
                {
                    return;
                }

                OutdoorModelName.Text = OutModel.OutdoorUnit;
            }
            catch (Exception e)
            {
                GASCall.Track_App_Exception(e.ToString());
            }
        }
        /// <summary>
        /// Created once in the constructor and reused each time the cell is rebound.
        /// </summary>
        ExtendedLabel OutdoorModelName;
    }
    #endregion
    #region CustomCell
    /// <summary>
    /// A vertical radio chooser with one row per string and a separator line at the end. Selecting
    /// a row slides it into place and fades the other rows out. Tapping that row again restores all
    /// rows.
    /// </summary>
    public class CustomRefrigChargeCell : StackLayout
    {


        /// <summary>
        /// Both events start with an empty handler, so invoking them needs no subscriber.
        /// </summary>
        public event EventHandler<string> OnItemSelected = (sender, arg) => { };
        /// <summary>
        /// Raised on every tap with the tapped row's ClassId, before the selection state changes.
        /// OnItemSelected follows later in the same tap.
        /// </summary>
        public event EventHandler<string> OnItemSelectedBeforeProcess = (sender, arg) => { };

        List<string> contentList = new List<string>();
        /// <summary>
        /// IsSelected and SelectedValue track the state together. Selecting sets SelectedValue to
        /// the row title and sets IsSelected to true only after the animations. Deselecting clears
        /// SelectedValue first and flips IsSelected last.
        /// </summary>
        public bool IsSelected;
        public string SelectedValue;

        /// <summary>
        ///  variables where the total amount of distance is stored
        ///  from specified view
        /// </summary>
        double diffX;
        /// <summary>
        /// Written when a row is selected and read again when it is deselected, so each selecting
        /// tap must be followed by its deselecting tap.
        /// </summary>
        double diffY;

        /// <summary>
        /// Every row shares this one recognizer, so detaching its handler during a tap blocks taps
        /// on all rows.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizer;

        public CustomRefrigChargeCell(List<string> contentList)
        {
            // The caller's list is kept by reference. Its entries become the row ClassIds, and
            // contentList[0] names the row used as the default slide target.
            this.contentList = contentList;
            InitUI();
        }

        /// <summary>
        /// Creates the ui for the cell
        /// </summary>
        private void InitUI()
        {
            // The separator stays hidden until a row is selected, and the tap handler finds it by
            // its StyleId. Its width is the device width minus a scaled margin of 20.
            ExtendedLabel lineLabel = new ExtendedLabel
            {
                BackgroundColor = ColorCodes.VRF_ListRowSepartor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = Helper.Instance.SizeHeight(1),
                WidthRequest = DeviceInfo.deviceWidth - Helper.Instance.SizeWidth(20),
                IsVisible = false,
                Opacity = 0.5,
                StyleId = "linelabel"
            };

            //Registering tap gesture recognizer, which invokes tapping action during cell tapped event
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;

            this.BackgroundColor = Color.Transparent;
            this.Orientation = StackOrientation.Vertical;

            // Rows are added in list order, so the child order matches contentList and the
            // separator ends up as the last child.
            contentList.ForEach(obj =>
            {
                StackLayout obj1 = RefrigerantChargeCellGen(obj);
                obj1.GestureRecognizers.Add(tapGestureRecognizer);
                this.Children.Add(obj1);
            });
            this.Children.Add(lineLabel);
        }

        /// <summary>
        /// cell_tapped : Invokes event from the respective page
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            /// only one cell is selected at a time
            if (IsSelected && SelectedValue == string.Empty)
                return;

            // The early return above covers the deselect window: SelectedValue is already cleared
            // but IsSelected is still true, so extra taps are ignored until that branch finishes.
            try
            {
                /// disables the tapp gesture recognition
                tapGestureRecognizer.Tapped -= TapGestureRecognizer_Tapped;

                /// gets the current view that is activated being tapped
                StackLayout selectedItem = sender as StackLayout;

                /// gets the parent of the activated view
                StackLayout selectedParent = selectedItem.Parent as StackLayout;

                /// gets the radio image from the activated view
                Image radioImage = (Image)selectedItem.Children.FirstOrDefault(arg => arg.StyleId == "radioimage");

                /// triggers when something is front of the process, 
                /// which can help to do the process with the value inside the above condition
                OnItemSelectedBeforeProcess?.Invoke(sender, selectedItem.ClassId);

                // Selecting branch: fade out the other rows, slide the tapped row to the target,
                // then show the separator.
                if (!IsSelected)
                {
                    // SelectedValue becomes the row title, which the loops below compare against
                    // to skip the tapped row.
                    SelectedValue = selectedItem.ClassId;

                    /// changes the radio image for newly IsSelected view
                    radioImage.Source = "radio_selected.png";

                    /// hides all the remaining views in the specifed parent
                    contentList.ForEach(async obj =>
                    {
                        // List.ForEach does not await an async lambda. Each fade starts and the
                        // loop moves on, so the fades run alongside the slide below.
                        if (obj != SelectedValue)
                        {
                            StackLayout selectedView = (StackLayout)selectedParent.Children.FirstOrDefault(arg => arg.ClassId == obj);
                            await selectedView.FadeTo(0, 500, Easing.Linear);
                        }
                    });

                    /// gets the top view from the specifed parent
                    StackLayout topView = (StackLayout)selectedParent.Children.FirstOrDefault(arg => arg.ClassId == contentList[0]);
                    StackLayout ModelEntry = (StackLayout)selectedParent.Parent;
                    List<double> topPoints = new List<double>();
                    // When the grandparent is tagged "vmdbstack", the row slides to that
                    // container's own position instead of to the first row.
                    if (ModelEntry.ClassId == "vmdbstack")
                    {
                        topPoints= GetScreenCoordinates(selectedParent.Parent as StackLayout);
                    }
                    else
                    {
                        topPoints= GetScreenCoordinates(topView);

                    }

                    // For example, a target at y=100 and a tapped row at y=250 give diffY = 100 -
                    // 250 = -150, so the row slides up 150 units. diffX is computed the same way
                    // from the x values.
                    List<double> selectedPoint = GetScreenCoordinates(selectedItem);

                    /// calculates the difference in y axis from the activated view and the top "Please select" view,
                    /// so that when item is tapped, it slides to the top "Please select" view
                    diffY = topPoints[1] - selectedPoint[1];
                    diffX = topPoints[0] - selectedPoint[0];

                    /// transition animation for the tapped item in the specifed parent
                    await selectedItem.TranslateTo(diffX, diffY, 500, Easing.Linear);

                    /// hide all the remaining items except the IsSelected view and "Please select" placeholder view
                    contentList.ForEach(obj =>
                    {
                        // After the slide, the faded rows are also removed from layout, leaving
                        // the tapped row and the separator.
                        if (obj != SelectedValue)
                        {
                            StackLayout selectedView = (StackLayout)selectedParent.Children.FirstOrDefault(arg => arg.ClassId == obj);
                            selectedView.IsVisible = false;
                        }
                    });

                    // The separator is made visible at opacity 0 so it can fade in to 0.5 below.
                    ExtendedLabel lineLabel = (ExtendedLabel)selectedParent.Children.FirstOrDefault(arg => arg.StyleId == "linelabel");
                    lineLabel.Opacity = 0;
                    lineLabel.IsVisible = true;

                    /// triggers when the selected item selection is changed
                    OnItemSelected?.Invoke(sender, selectedItem.ClassId);

                    // BeginInvokeOnMainThread only posts the reset. This await finishes once the
                    // post is queued, not once TranslationY is back to 0.
                    await Task.Factory.StartNew(() =>
                     {
                         Device.BeginInvokeOnMainThread(() =>
                         {
                             selectedItem.TranslationY = 0;
                         });
                     });

                    /// transition animation for lineLabel to IsSelected view
                    await lineLabel.FadeTo(0.5, 500, Easing.Linear);
                    // IsSelected becomes true only here, after every animation in the branch.
                    IsSelected = !IsSelected;
                }
                else
                {
                    // SelectedValue is cleared while IsSelected is still true, which makes the
                    // guard at the top reject taps until this branch ends.
                    SelectedValue = string.Empty;

                    StackLayout topView = (StackLayout)selectedParent.Children.FirstOrDefault(arg => arg.ClassId == contentList[0]);
                    StackLayout ModelEntry = (StackLayout)selectedParent.Parent;
                    // Outside "vmdbstack", the selection event is raised before the reverse
                    // animation. Inside it, the event is raised after the rows reappear, on the
                    // main thread.
                    if (ModelEntry.ClassId != "vmdbstack")
                    {
                        OnItemSelected?.Invoke(sender, selectedItem.ClassId);
                    }
                    /// changes the radio image for the IsSelected view to unselected
                    radioImage.Source = "radio_unselected.png";

                    // Hides the separator, then animates the row to (diffX, -diffY) using the
                    // offsets saved by the selecting tap.
                    ExtendedLabel lineLabel = (ExtendedLabel)selectedParent.Children.FirstOrDefault(arg => arg.StyleId == "linelabel");
                    lineLabel.IsVisible = false;
                    /// transition animation for the tapped item to the previous position
                    await selectedItem.TranslateTo(diffX, -diffY, 500, Easing.Linear);

                    /// show all the remaining items except the IsSelected view and "Please select" placeholder view
                    contentList.ForEach(async obj =>
                    {
                        // Every row except the tapped one is shown again and faded back to full
                        // opacity. As above, ForEach does not await these fades.
                        if (obj != selectedItem.ClassId)
                        {
                            StackLayout selectedView = (StackLayout)selectedParent.Children.FirstOrDefault(arg => arg.ClassId == obj);
                            selectedView.IsVisible = true;
                            await selectedView.FadeTo(1, 500, Easing.Linear);
                        }
                    });

                    if (ModelEntry.ClassId == "vmdbstack")
                    {
                        await Task.Factory.StartNew(() =>
                         {
                             Device.BeginInvokeOnMainThread(() =>
                             {
                                 OnItemSelected?.Invoke(sender, selectedItem.ClassId);
                             });
                         });
                    }
                    await Task.Factory.StartNew(() =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            selectedItem.TranslationY = 0;

                        });
                    });

                    // Returns IsSelected to false, which closes the guard window opened when
                    // SelectedValue was cleared.
                    IsSelected = !IsSelected;
                }

            }
            catch (Exception ex)
            {
                // The error is logged, and the finally block still reattaches the tap handler so
                // the rows respond to later taps.
                GASCall.Track_App_Exception(ex.ToString());
            }
            finally
            {
                /// enables the disabled tapp gesture recognition
                tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            }
        }

        /// <summary>
        /// Resets the data of the activated view
        /// </summary>
        public void ResetData()
        {
            // Passes the row whose ClassId equals SelectedValue as the sender. When a row is
            // selected, the handler runs its deselect branch. The EventArgs argument is not read
            // there.
            View result = this.Children.FirstOrDefault(arg => arg.ClassId == SelectedValue);
            TapGestureRecognizer_Tapped(result, null);
        }

        /// <summary>
        /// Specified the vlx and y coordinates
        /// </summary>
        public List<double> GetScreenCoordinates(VisualElement view)
        {
            // Adds the X and Y of the view and of each ancestor cast to VisualElement, stopping at
            // the App or at a null parent. For example, a row at Y=40 in a stack at Y=100 on a
            // page at Y=0 gives Y=140. Returns a list of x then y.
            double screenX = view.X;
            double screenY = view.Y;

            if (view.Parent.GetType() != typeof(App))
            {
                VisualElement next = (VisualElement)view.Parent;
                while (next != null)
                {
                    screenX += next.X;
                    screenY += next.Y;
                    if (next.Parent != null)
                    {
                        if (next.Parent.GetType() == typeof(App))
                            next = null;
                        else
                            next = (VisualElement)next.Parent;
                    }
                    else
                    {
                        next = null;
                    }
                }
            }
            List<double> list = new List<double>() { screenX, screenY };
            return list;
        }


        /// <summary>
        /// Builds one row: a radio image tagged "radioimage" and a bold title label, with left
        /// padding of one fifth of the device width. The tap handler finds rows by ClassId, which
        /// is the title, so duplicate titles resolve to the first matching row.
        /// </summary>
        private StackLayout RefrigerantChargeCellGen(string title)
        {
            Image RadioImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = Helper.Instance.SizeHeight(40),
                WidthRequest = Helper.Instance.SizeWidth(40),
                Source = "radio_unselected.png",
                BackgroundColor = Color.Transparent,
                StyleId = "radioimage"

            };
           
            ExtendedLabel Label = new ExtendedLabel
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

            StackLayout mainStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Padding = Helper.Instance.CommonPadding(DeviceInfo.deviceWidth / 5, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                ClassId = title
            };
            mainStackLayout.Children.Add(RadioImage);
            mainStackLayout.Children.Add(Label);
            return mainStackLayout;
        }
    }
    #endregion

    #region CustomPDF

    /// <summary>
    /// Custom PDF viewer to view AOM
    /// </summary>
    public class CustomPdfViewerDroid : WebView {

        #region BindableProperty
        /// <summary>
        /// The new modifier hides any inherited member of the same name. The control keeps Uri,
        /// progressBarStop and IsLocalFile only as bindable-property values and adds no logic of
        /// its own.
        /// </summary>
        public static new readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomPdfViewerDroid));

        public new string Uri {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public static readonly BindableProperty progressBarStopProperty = BindableProperty.Create(nameof(progressBarStop), typeof(Action), typeof(CustomPdfViewerDroid));

        public Action progressBarStop
        {
            get { return (Action)GetValue(progressBarStopProperty); }
            set { SetValue(progressBarStopProperty, value); }
        }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public static readonly BindableProperty IsLocalFileProperty = BindableProperty.Create(nameof(IsLocalFile), typeof(bool), typeof(CustomPdfViewerDroid), false);
        public bool IsLocalFile {
            get { return (bool)GetValue(IsLocalFileProperty); }
            set { SetValue(IsLocalFileProperty, value); }
        }

        #endregion
    }
    #endregion
}
