/*
 * Works out the extra refrigerant charge from liquid-line lengths in six pipe diameters and from
 * counts of mode-selection boxes, and shares the result. Every text change runs CalculateTrim,
 * which multiplies each filled entry by a fixed per-unit factor and rounds it to three decimals.
 * It writes each row result to its own label and writes the pipe, box and grand totals to static
 * members of RefrigerantChargePageNew. The isHeatPump and isNextGen flags are set by
 * showHeatPumpUnit and showHeatRecoveryUnit and read on each calculation: they decide whether the
 * box rows count and which factors sizes 2 and 4 use. Sharing reads those same labels to build an
 * HTML email body and a plain-text version, then asks the user to choose Email or Text.
 */
using System;
using System.Reflection;
using ZenreNex.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExtendedLabel = ZenreNex.ExtendedLabel;

namespace ZenreNex
{
    public partial class TrimChargePage : ContentView
    {
        /// <summary>
        /// True after showHeatPumpUnit and false after showHeatRecoveryUnit; it starts false. While
        /// it is true, CalculateTrim skips all box rows, the mode-selection tab does nothing, and
        /// the shared message leaves out boxes.
        /// </summary>
        private bool isHeatPump;
        /// <summary>
        /// Set only by showHeatRecoveryUnit. It raises the factor for box sizes 2 and 4 to 2.2.
        /// showHeatPumpUnit leaves it as it was, but box rows are not calculated in heat-pump mode,
        /// so the stale value has no effect there.
        /// </summary>
        private bool isNextGen;

        /// <summary>
        /// InitializeComponent must run first because it creates the named controls, such as
        /// calcheader, that setupUI then styles.
        /// </summary>
        public TrimChargePage()
        {
            InitializeComponent();
            setupUI();
        }


        /// <summary>
        /// Makes the section header bold. Any exception is swallowed, so a failure only leaves the
        /// default font and does not stop construction.
        /// </summary>
        void setupUI()
        {
            try
            {
                calcheader.FontAttributes = FontAttributes.Bold;
            }
            catch (Exception)
            {

            }
        }

        void setup()
        {
            double height = DeviceInfo.deviceWidth;
            checkValidate();
        }

        /// <summary>
        /// Returns the device height minus one and a half times the given height. For example, a
        /// device height of 800 and an argument of 100 give 800 - 150 = 650.
        /// </summary>
        public double GetHeightRequest(int height)
        {
            double contentHeight = DeviceInfo.deviceHeight - height * 1.5;
            double device = DeviceInfo.deviceHeight;
            return contentHeight;
        }

        public void OnBackButtonClicked(object sender, EventArgs args)
        {
            GoBack();
        }

        /// <summary>
        /// Pops this view's navigation stack with animation. PopAsync is not awaited, so the catch
        /// only sees exceptions raised before the task is returned; anything caught is logged with
        /// the method name.
        /// </summary>
        public void GoBack()
        {
            try
            {
                Navigation.PopAsync(true);
            }
            catch (Exception e)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
            }
        }

        /// <summary>
        /// Recalculates on every text change, so the row results and the parent's totals follow the
        /// input as it is typed.
        /// </summary>
        void entryChanged(object sender, TextChangedEventArgs e)
        {
            CalculateTrim();
        }

        /// <summary>
        /// Swaps to the box-entry section and titles the header to match; the pipe-length section
        /// is hidden at the same time, so only one section shows.
        /// </summary>
        void showChangeMode()
        {
            calcheader.Text = "Mode Selection";
            trimChargePipelength.IsVisible = false;
            trimChargeModeSelection.IsVisible = true;
        }

        /// <summary>
        /// Sets the same header and visibility as showPipeline. showHeatPumpUnit uses it to force
        /// the pipe-length section.
        /// </summary>
        void disableModeSelection()
        {
            calcheader.Text = "Pipe Length";
            trimChargePipelength.IsVisible = true;
            trimChargeModeSelection.IsVisible = false;
        }

        void showPipeline()
        {
            calcheader.Text = "Pipe Length";
            trimChargePipelength.IsVisible = true;
            trimChargeModeSelection.IsVisible = false;
        }

        /// <summary>
        /// The order matters: the flag is set first, so anything that recalculates while the box
        /// entries are being cleared already treats the page as heat pump. resetModeSelection then
        /// empties all eight box entries and hides the parent's footer.
        /// </summary>
        public void showHeatPumpUnit()
        {
            isHeatPump=true;
            disableModeSelection();
            resetModeSelection();
        }

        /// <summary>
        /// Replaces the titles of box sizes 2, 4, 6, 8, 10 and 12. Titles for sizes 1 and 3 are
        /// left alone, because the next-gen layout hides those two rows.
        /// </summary>
        public void MSBoxesNewHeatRecoveyUnit()
        {
            mstitle2.Text = "V8MSBB02-3P";
            mstitle4.Text = "V8MSBB04-3P";
            mstitle6.Text = "V8MSBB06-3P";
            mstitle8.Text = "V8MSBB08-3P";
            mstitle10.Text = "V8MSBB10-3P";
            mstitle12.Text = "V8MSBB12-3P";
        }

        /// <summary>
        /// The parameter defaults to false, so the heat-recovery checkbox handler always gives the
        /// standard layout with box sizes 1 and 3 shown. Switching back to standard shows those
        /// rows again but does not restore any text cleared earlier.
        /// </summary>
        public void showHeatRecoveryUnit(bool isNextGen = false)
        {
            isHeatPump=false;
            this.isNextGen = isNextGen;
            showPipeline();
            if (isNextGen)
            {
                // The next-gen layout hides box sizes 1 and 3, and clears their entries so text
                // left in them does not go into the total and the share text.
                nextgen.IsVisible = true;
                msbox1.IsVisible = false;
                msbox3.IsVisible = false;
                msentry1.Text = "";
                msentry3.Text = "";
            }
            else
            {
                nextgen.IsVisible = false;
                msbox1.IsVisible = true;
                msbox3.IsVisible = true;
            }
        }

        public void OnrimChargePipelengthClicked(object sender, System.EventArgs e)
        {
            showPipeline();
        }

        /// <summary>
        /// In heat-pump mode the tap is ignored, so the box section cannot be opened and box
        /// entries stay out of the result.
        /// </summary>
        public void OntrimChargeModeSelectionClicked(object sender, System.EventArgs e)
        {
            if (isHeatPump)
            {
                return;
            }
            showChangeMode();
        }

        void OntrimChargeHeatPumpCheckboxClicked(object sender, System.EventArgs e)
        {
            showHeatPumpUnit();
        }

        void OntrimChargeHeatRecoveryCheckboxClicked(object sender, System.EventArgs e)
        {
            showHeatRecoveryUnit();
        }

        void CalculateClicked(object sender, System.EventArgs e)
        {
            CalculateTrim();
        }

        public void ShareClicked(object sender, EventArgs e)
        {
            shareTrimCharge();
        }

        /// <summary>
        /// Queues resetTotal on the UI thread, so callers on other threads do not touch controls
        /// directly.
        /// </summary>
        private void checkValidate()
        {
            Device.BeginInvokeOnMainThread(() => {
                resetTotal();
            });
        }

        /// <summary>
        /// Shows a warning alert. The returned task is not awaited, so this returns before the user
        /// dismisses it.
        /// </summary>
        void showModeSelectionEmptyError()
        {
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Warning", "No mode selection boxes have been added. Add mode selection boxes for correct trim charge.", "OK");
         }

        /// <summary>
        /// True when at least one of the eight box entries has any text, even text that will not
        /// parse. For example, msentry6 = "abc" gives true, but CalculateTrim would then throw on
        /// that entry.
        /// </summary>
        bool isModeSectionValid()
        {
            if (string.IsNullOrEmpty(msentry1.Text) && string.IsNullOrEmpty(msentry2.Text) && string.IsNullOrEmpty(msentry3.Text) && string.IsNullOrEmpty(msentry4.Text) && string.IsNullOrEmpty(msentry6.Text) && string.IsNullOrEmpty(msentry8.Text) && string.IsNullOrEmpty(msentry10.Text) && string.IsNullOrEmpty(msentry12.Text))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The outer test passes if any entry is non-empty, but the result is true only when a
        /// non-empty entry also parses as a double. Box entries are checked only outside heat-pump
        /// mode. For example, in heat-pump mode with every line entry empty and msentry2 = "3", the
        /// outer test passes, the box checks are skipped, and the result is false. Exceptions are
        /// logged and give false.
        /// </summary>
        bool IsValidate()
        {
            bool isValidate = false;
            try
            {
                if (!string.IsNullOrEmpty(llentry1.Text) || !string.IsNullOrEmpty(llentry2.Text) || !string.IsNullOrEmpty(llentry3.Text) || !string.IsNullOrEmpty(llentry4.Text) || !string.IsNullOrEmpty(llentry5.Text) || !string.IsNullOrEmpty(llentry6.Text)
                    || !string.IsNullOrEmpty(msentry1.Text) || !string.IsNullOrEmpty(msentry2.Text) || !string.IsNullOrEmpty(msentry3.Text) || !string.IsNullOrEmpty(msentry4.Text) || !string.IsNullOrEmpty(msentry6.Text) || !string.IsNullOrEmpty(msentry8.Text) || !string.IsNullOrEmpty(msentry10.Text) || !string.IsNullOrEmpty(msentry12.Text))
                {
                    double temp;
                    if (!string.IsNullOrEmpty(llentry1.Text) && double.TryParse(llentry1.Text, out temp))
                    {
                        isValidate = true;
                    }
                    if (!string.IsNullOrEmpty(llentry2.Text) && double.TryParse(llentry2.Text, out temp))
                    {
                        isValidate = true;
                    }
                    if (!string.IsNullOrEmpty(llentry3.Text) && double.TryParse(llentry3.Text, out temp))
                    {
                        isValidate = true;
                    }
                    if (!string.IsNullOrEmpty(llentry4.Text) && double.TryParse(llentry4.Text, out temp))
                    {
                        isValidate = true;
                    }
                    if (!string.IsNullOrEmpty(llentry5.Text) && double.TryParse(llentry5.Text, out temp))
                    {
                        isValidate = true;
                    }
                    if (!string.IsNullOrEmpty(llentry6.Text) && double.TryParse(llentry6.Text, out temp))
                    {
                        isValidate = true;
                    }

                    if (!isHeatPump)
                    {
                        if (!string.IsNullOrEmpty(msentry1.Text) && double.TryParse(msentry1.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry2.Text) && double.TryParse(msentry2.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry3.Text) && double.TryParse(msentry3.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry4.Text) && double.TryParse(msentry4.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry6.Text) && double.TryParse(msentry6.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry8.Text) && double.TryParse(msentry8.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry10.Text) && double.TryParse(msentry10.Text, out temp))
                        {
                            isValidate = true;
                        }
                        if (!string.IsNullOrEmpty(msentry12.Text) && double.TryParse(msentry12.Text, out temp))
                        {
                            isValidate = true;
                        }
                    }
                }
                else
                {
                    isValidate = false;
                }
            }
            catch (Exception e)
            {
                isValidate = false;
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
            }
            return isValidate;
        }
        /// <summary>
        /// Each line length is multiplied by a per-foot factor that grows with diameter (1/4 to 7/8
        /// inch, as the share text labels them) and each box count by a per-box factor. Every
        /// product is rounded before display. double.Parse throws on text that is not a number; the
        /// catch then logs it, and labels and totals after the failing entry keep their previous
        /// values for that pass.
        /// </summary>
        private void CalculateTrim()
        {
            try
            {
                // All row totals start at zero, so an empty entry adds nothing to the pipe or box
                // sums.
                double llboxtotal1 = 0; double llboxtotal2 = 0; double llboxtotal3 = 0; double llboxtotal4 = 0; double llboxtotal5 = 0; double llboxtotal6 = 0; double msboxtotal1 = 0; double msboxtotal2 = 0; double msboxtotal3 = 0; double msboxtotal4 = 0; double msboxtotal6 = 0; double msboxtotal8 = 0; double msboxtotal10 = 0; double msboxtotal12 = 0;
                double alltotal = 0;
                double piptotal = 0;

                if (!string.IsNullOrEmpty(llentry1.Text))
                {
                    // Example: 100 feet in the first row gives 100 × 0.015 = 1.5, shown as
                    // "1.500".
                    llboxtotal1 = RoundValue((double.Parse(llentry1.Text) * 0.015));
                    llresult1.Text = llboxtotal1.ToString("0.000");
                }
                else
                {
                    // An empty entry shows 0.000 instead of its old result, so clearing a field
                    // also clears its row.
                    llresult1.Text = (0).ToString("0.000");
                }
                if (!string.IsNullOrEmpty(llentry2.Text))
                {
                    llboxtotal2 = RoundValue(double.Parse(llentry2.Text) * 0.04);
                    llresult2.Text = llboxtotal2.ToString("0.000");
                }
                else
                {
                    llresult2.Text = (0).ToString("0.000");
                }
                if (!string.IsNullOrEmpty(llentry3.Text))
                {
                    // Example: 50 feet gives 50 × 0.08 = 4.0, shown as "4.000".
                    llboxtotal3 = RoundValue(double.Parse(llentry3.Text) * 0.08);
                    llresult3.Text = llboxtotal3.ToString("0.000");
                }
                else
                {
                    llresult3.Text = (0).ToString("0.000");
                }
                if (!string.IsNullOrEmpty(llentry4.Text))
                {
                    llboxtotal4 = RoundValue(double.Parse(llentry4.Text) * 0.12);
                    llresult4.Text = llboxtotal4.ToString("0.000");
                }
                else
                {
                    llresult4.Text = (0).ToString("0.000");
                }

                if (!string.IsNullOrEmpty(llentry5.Text))
                {
                    // Example: 20 feet gives 20 × 0.181 = 3.62, shown as "3.620".
                    llboxtotal5 = RoundValue(double.Parse(llentry5.Text) * 0.181);
                    llresult5.Text = llboxtotal5.ToString("0.000");
                }
                else
                {
                    llresult5.Text = (0).ToString("0.000");
                }

                if (!string.IsNullOrEmpty(llentry6.Text))
                {
                    llboxtotal6 = RoundValue(double.Parse(llentry6.Text) * 0.255);
                    llresult6.Text = llboxtotal6.ToString("0.000");
                }
                else
                {
                    llresult6.Text = (0).ToString("0.000");
                }

                //MS Boxes Part

                if (!isHeatPump)
                {
                    // Box rows are calculated only in heat-recovery mode; in heat-pump mode their
                    // result labels keep whatever they last showed.
                    if (!string.IsNullOrEmpty(msentry1.Text))
                    {
                        msboxtotal1 = RoundValue(double.Parse(msentry1.Text) * 0.66);
                        msresult1.Text = msboxtotal1.ToString("0.000");
                    }
                    else
                    {
                        msresult1.Text = (0).ToString("0.000");
                    }

                    if (!string.IsNullOrEmpty(msentry2.Text))
                    {
                        // Next-gen units charge 2.2 per size-2 box instead of 0.66. For example, 3
                        // boxes give 6.6 instead of 1.98.
                        if (isNextGen)
                        {
                            msboxtotal2 = RoundValue(double.Parse(msentry2.Text) * 2.2);
                        }
                        else
                        {
                            msboxtotal2 = RoundValue(double.Parse(msentry2.Text) * 0.66);
                        }
                        msresult2.Text = msboxtotal2.ToString("0.000");
                    }
                    else
                    {
                        msresult2.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry3.Text))
                    {
                        msboxtotal3 = RoundValue(double.Parse(msentry3.Text) * 1.1);
                        msresult3.Text = msboxtotal3.ToString("0.000");
                    }
                    else
                    {
                        msresult3.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry4.Text))
                    {
                        // Next-gen raises size 4 from 1.1 to 2.2 per box, the same as size 6.
                        if (isNextGen)
                        {
                            msboxtotal4 = RoundValue(double.Parse(msentry4.Text) * 2.2);
                        }
                        else
                        {
                            msboxtotal4 = RoundValue(double.Parse(msentry4.Text) * 1.1);
                        }
                        msresult4.Text = msboxtotal4.ToString("0.000");
                    }
                    else
                    {
                        msresult4.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry6.Text))
                    {
                        msboxtotal6 = RoundValue(double.Parse(msentry6.Text) * 2.2);
                        msresult6.Text = msboxtotal6.ToString("0.000");
                    }
                    else
                    {
                        msresult6.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry8.Text))
                    {
                        msboxtotal8 = RoundValue(double.Parse(msentry8.Text) * 4.41);
                        msresult8.Text = msboxtotal8.ToString("0.000");
                    }
                    else
                    {
                        msresult8.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry10.Text))
                    {
                        msboxtotal10 = RoundValue(double.Parse(msentry10.Text) * 4.41);
                        msresult10.Text = msboxtotal10.ToString("0.000");
                    }
                    else
                    {
                        msresult10.Text = (0).ToString("0.000");
                    }
                    if (!string.IsNullOrEmpty(msentry12.Text))
                    {
                        msboxtotal12 = RoundValue(double.Parse(msentry12.Text) * 4.41);
                        msresult12.Text = msboxtotal12.ToString("0.000");
                    }
                    else
                    {
                        msresult12.Text = (0).ToString("0.000");
                    }
                    // The box sum is rounded again after adding, because adding already-rounded
                    // doubles can leave tiny binary remainders. In heat-pump mode this stays at
                    // zero, so the MS boxes total shows 0.00.
                    alltotal = RoundValue(msboxtotal1 + msboxtotal2 + msboxtotal3 + msboxtotal4 + msboxtotal6 + msboxtotal8 + msboxtotal10 + msboxtotal12);
                }

                // Heat pump always shows the footer and enables sharing. Heat recovery enables
                // them only when some box entry has text, so pipe lengths alone do not enable
                // sharing there.
                if (isHeatPump)
                {
                    RefrigerantChargePageNew.footerGrid.IsVisible = true;
                    RefrigerantChargePageNew.IsShare(true);
                }
                else
                {
                    if(isModeSectionValid())
                    {
                        RefrigerantChargePageNew.footerGrid.IsVisible = true;
                        RefrigerantChargePageNew.IsShare(true);
                    }
                    else
                    {
                        RefrigerantChargePageNew.footerGrid.IsVisible = false;
                        RefrigerantChargePageNew.IsShare(false);
                    }
                }
                piptotal = RoundValue(llboxtotal1 + llboxtotal2 + llboxtotal3 + llboxtotal4 + llboxtotal5 + llboxtotal6);
                // The parent's labels use two decimals, while the row labels here use three.
                RefrigerantChargePageNew.piplength.Text = piptotal.ToString("0.00");
                RefrigerantChargePageNew.MSboxes.Text = alltotal.ToString("0.00");
                // The grand total also adds RefrigerantChargePageNew.additionalUnits and
                // nextGenAddUnit, which this page reads but never sets. Example: pipe 4.0 + boxes
                // 2.2 + 0.5 + 0 = 6.70.
                RefrigerantChargePageNew.totalcharges.Text = RoundValue(piptotal + alltotal + RefrigerantChargePageNew.additionalUnits + RefrigerantChargePageNew.nextGenAddUnit).ToString("0.00");
                // Sharing is turned off again when pipe plus box charge formats as 0.00, even if
                // the extra unit charges are non-zero. For example, a sum of 0.004 formats as
                // "0.00" and disables sharing.
                if((RoundValue(piptotal + alltotal)).ToString("0.00").Equals("0.00"))
                {
                    RefrigerantChargePageNew.IsShare(false);
                }
            }
            catch (Exception e)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + e.Message, string.Empty);
            }
        }

        private void resetTotal()
        {
        }

        /// <summary>
        /// Clears the six line entries, blanks the parent's total and hides its footer. The row
        /// result labels are rewritten only on the next calculation.
        /// </summary>
        public void resetPipeLength()
        {
            llentry1.Text = "";
            llentry2.Text = "";
            llentry3.Text = "";
            llentry4.Text = "";
            llentry5.Text = "";
            llentry6.Text = "";
            RefrigerantChargePageNew.totalcharges.Text = string.Empty;
            RefrigerantChargePageNew.footerGrid.IsVisible = false;
        }

        /// <summary>
        /// Clears all eight box entries, including the hidden sizes 1 and 3, and hides the parent's
        /// footer.
        /// </summary>
        public void resetModeSelection()
        {
            msentry1.Text = "";
            msentry2.Text = "";
            msentry3.Text = "";
            msentry4.Text = "";
            msentry6.Text = "";
            msentry8.Text = "";
            msentry10.Text = "";
            msentry12.Text = "";
            RefrigerantChargePageNew.footerGrid.IsVisible = false;
        }

        /// <summary>
        /// Math.Round with only a digit count uses round-half-to-even at the midpoint. It is
        /// applied to each row result and again to the sums.
        /// </summary>
        double RoundValue(double value)
        {
            return Math.Round(value, 3);
        }

        /// <summary>
        /// The message shows totals from the parent first and then the inputs behind them. Heat
        /// pump and heat recovery differ only in whether the box total line is included.
        /// </summary>
        void shareTrimCharge()
        {
            try
            {
                string unitName = isHeatPump ? "Heat pump Unit" : "Heat recovery unit";

                // Wrapping the body in <pre> keeps the space-padded colon columns lined up when
                // the email is rendered as HTML.
                var emailMessage = "<pre>I used the ZenreNex & Mini-Splits app’s refrigerant  charge calculator and here are the results<br>";
              if(isHeatPump)
                {
                    emailMessage += "<br><br>Additional charge for pipe length    :" + RefrigerantChargePageNew.piplength.Text;
                    // The outdoor-unit and ODU lines are added only when the parent currently
                    // shows those labels, so the message matches what is on screen. Colons are
                    // stripped from the label because one is appended after the unit name.
                    if(RefrigerantChargePageNew.additionalOutdoorLbl.IsVisible)
                    {
                        emailMessage += "<br><br>" + RefrigerantChargePageNew.additionalOutdoorLbl.Text.Replace(":",string.Empty) + "(" + RefrigerantChargePageNew.OutdoorUnitName + ") :" + RefrigerantChargePageNew.outdoorUnit.Text;
                    }
                    if (RefrigerantChargePageNew.infoStack.IsVisible)
                    {
                        emailMessage += "<br><br>" + RefrigerantChargePageNew.additionalODULbl.Text + RefrigerantChargePageNew.additionalODU.Text;
                    }
                    emailMessage += "<br><br>--------------------------------------------";
                    emailMessage += "<br><br>Total additional trim charge(pounds) :" + RefrigerantChargePageNew.totalcharges.Text;
                    emailMessage += "<br><br>--------------------------------------------";
                }
              else
                {
                    emailMessage += "<br><br>Additional charge for pipe length    :" + RefrigerantChargePageNew.piplength.Text + "<br><br>Additional charge for MS Boxes       : " + RefrigerantChargePageNew.MSboxes.Text;
                    if (RefrigerantChargePageNew.additionalOutdoorLbl.IsVisible)
                    {
                        emailMessage += "<br><br>" + RefrigerantChargePageNew.additionalOutdoorLbl.Text.Replace(":", string.Empty) + "(" + RefrigerantChargePageNew.OutdoorUnitName + ") :" + RefrigerantChargePageNew.outdoorUnit.Text;
                    }
                    if (RefrigerantChargePageNew.infoStack.IsVisible)
                    {
                        emailMessage += "<br><br>" + RefrigerantChargePageNew.additionalODULbl.Text + RefrigerantChargePageNew.additionalODU.Text;
                    }
                    emailMessage += "<br><br>--------------------------------------------";
                    emailMessage += "<br><br>Total additional trim charge(pounds) :" + RefrigerantChargePageNew.totalcharges.Text;
                    emailMessage += "<br><br>--------------------------------------------";
                }


                // Each non-empty line entry adds a block with its diameter, the length as typed
                // and its row result; empty rows are left out.
                emailMessage += "<br><br>Here are my parameters<br><br><b>Pipe length </b><br>";

                if (!string.IsNullOrEmpty(llentry1.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 1/4<br>Liquid line length (feet)     : " + llentry1.Text + "<br>Refrigerant charge (pounds)   : " + llresult1.Text + "<br><br>";
                }
                if (!string.IsNullOrEmpty(llentry2.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 3/8<br>Liquid line length (feet)     : " + llentry2.Text + "<br>Refrigerant charge (pounds)   : " + llresult2.Text + "<br><br>";
                }
                if (!string.IsNullOrEmpty(llentry3.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 1/2<br>Liquid line length (feet)     : " + llentry3.Text + "<br>Refrigerant charge (pounds)   : " + llresult3.Text + "<br><br>";
                }
                if (!string.IsNullOrEmpty(llentry4.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 5/8<br>Liquid line length (feet)     : " + llentry4.Text + "<br>Refrigerant charge (pounds)   : " + llresult4.Text + "<br><br>";
                }
                if (!string.IsNullOrEmpty(llentry5.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 3/4<br>Liquid line length (feet)     : " + llentry5.Text + "<br>Refrigerant charge (pounds)   : " + llresult5.Text + "<br><br>";
                }
                if (!string.IsNullOrEmpty(llentry6.Text))
                {
                    emailMessage = emailMessage + "<br>Liquid line diameter (inches) : 7/8<br>Liquid line length (feet)     : " + llentry6.Text + "<br>Refrigerant charge (pounds)   : " + llresult6.Text + "<br><br>";
                }

                // Box blocks appear only in heat-recovery mode. The "Mode selection" heading is
                // added only when some box entry has text, so that heading never appears without
                // box blocks after it.
                if (!isHeatPump)
                {
                    if (isModeSectionValid())
                    {
                        emailMessage += "<br><b>Mode selection</b><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry1.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB01<br>Quantity of MS Boxes         : " + msentry1.Text + "<br>Refrigerant charge (pounds)  : " + msresult1.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry2.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB02<br>Quantity of MS Boxes         : " + msentry2.Text + "<br>Refrigerant charge (pounds)  : " + msresult2.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry3.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB03<br>Quantity of MS Boxes         : " + msentry3.Text + "<br>Refrigerant charge (pounds)  : " + msresult3.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry4.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB4<br>Quantity of MS Boxes         : " + msentry4.Text + "<br>Refrigerant charge (pounds)  : " + msresult4.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry6.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB6<br>Quantity of MS Boxes         : " + msentry6.Text + "<br>Refrigerant charge (pounds)  : " + msresult6.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry8.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB8<br>Quantity of MS Boxes         : " + msentry8.Text + "<br>Refrigerant charge (pounds)  : " + msresult8.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry10.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB10<br>Quantity of MS Boxes         : " + msentry10.Text + "<br>Refrigerant charge (pounds)  : " + msresult10.Text + "<br><br>";
                    }
                    if (!string.IsNullOrEmpty(msentry12.Text))
                    {
                        emailMessage = emailMessage + "<br>MS Boxes                     : V8MSBB12<br>Quantity of MS Boxes         : " + msentry12.Text + "<br>Refrigerant charge (pounds)  : " + msresult12.Text + "<br><br>";
                    }
                }

                // The text version is taken from the HTML before the links are appended: <br>
                // becomes a newline and the bold and pre tags are removed, so each version can get
                // links in its own format.
                var textMessage = emailMessage.Replace("<br>", "\n").Replace("<b>", "").Replace("</b>", "").Replace("<pre>", "");
                textMessage += "\n\nDownload the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app:\n https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8";
                textMessage += "\n\nDownload the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:\n https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";

                // This closes the <pre> opened at the start of the message, after adding the
                // download links as anchors.
                emailMessage += "<br><br><p>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " iOS app: <br> <a href=\"https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8\">https://itunes.apple.com/us/app/zenrenex/idAPP_STORE_ID?mt=8</a><br><br><br><br>Download the free " + VRFConstants.VRFAndMiniSplitAppName + " Android app:<br> <a href=\"https://play.google.com/store/apps/details?id=APP_PACKAGE_ID\">https://play.google.com/store/apps/details?id=APP_PACKAGE_ID</a></p></pre>";
                share(emailMessage, textMessage);

            }
            catch (Exception e)
            {
                // Failures while building the message are sent to GASCall.Track_App_Exception, not
                // to Logger, and nothing is shared.
                GASCall.Track_App_Exception(e.ToString(), false);
            }
        }

        /// <summary>
        /// async void lets a button handler start sharing without waiting. Because the action sheet
        /// is awaited inside the try, its exceptions reach this catch. The returned choice,
        /// including the Cancel label, is passed unchanged to Helper.Instance.Share along with both
        /// message versions.
        /// </summary>
        async void share(string emailMsg, string textmsg)
        {
            try
            {
                var actionSheetSelection = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(VRFConstants.ShareTrimCharge + " via?", "Cancel", null, new string[] { "Email", "Text" });
                string result = actionSheetSelection;
                Helper.Instance.Share(result, "Trim charge calculation result", emailMsg, textmsg);
            }
            catch (Exception exc)
            {
                GASCall.Track_App_Exception(exc.ToString(), false);
            }
        }
    }
}
