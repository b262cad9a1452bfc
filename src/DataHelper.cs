/*
 * Converts quick-reference step records between two shapes: a list-based shape, where the steps
 * sit in a List, and a flat table shape with twenty fixed step fields. Each shape has a one-column
 * and a two-column variant. Each of the four methods walks its input list and copies the shared
 * header fields (id, dates, category, notes, titles) into a new object. It then maps the steps by
 * position and appends the result, so output order matches input order. Local-to-table fills StepN
 * from list index N-1, while table-to-local scans Step1 to Step20 in order and keeps only values
 * that are non-empty and are not the text "null". The class is reached through a lazily created
 * shared instance and keeps no state between calls apart from the public flag at the end.
 */
using System;
using System.Collections.Generic;

namespace ZenreNex
{
    /// <summary>
    /// Every method builds fresh lists and fresh result objects, so no output reuses an input list;
    /// only the string values themselves are carried across.
    /// </summary>
    public class DataHelper
    {
        /// <summary>
        /// Backing field for Instance; stays null until the getter is first read.
        /// </summary>
        private static DataHelper _instance;
        /// <summary>
        /// Shared access point; the getter below is the only place in this class where the shared
        /// object is created.
        /// </summary>
        public static DataHelper Instance
        {
            get
            {
                // The object is made on first access rather than when the type loads, and every
                // later read returns that same object.
                if (_instance == null)
                {
                    _instance = new DataHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Flattens each list-based one-column record into a table record by position: list index 0
        /// goes to Step1 and index 19 to Step20. Entries past index 19 match no branch and are not
        /// copied, and fields beyond the list's length keep their default. Example: StepsOneColumn
        /// = ["Open", "Check"] gives Step1 = "Open" and Step2 = "Check", with Step3 to Step20
        /// unset. A null items list or a null StepsOneColumn throws when it is enumerated or
        /// counted.
        /// </summary>
        public List<QROneColumnStepTable> OneStepConvertLocalToTable(List<QROneColumnStepsLocal> items)
        {
            // One table record is produced per input item, in input order, including items that
            // have no steps.
            List<QROneColumnStepTable> data = new List<QROneColumnStepTable>();
            foreach (var item in items)
            {
                // Header fields are copied straight across; only the steps need reshaping.
                QROneColumnStepTable step = new QROneColumnStepTable
                {
                    QuickReferenceId = item.QuickReferenceId,
                    CreatedDate = item.CreatedDate,
                    UpdatedDate = item.UpdatedDate,
                    QuickReferenceCategory = item.QuickReferenceCategory,
                    Notes = item.Notes,
                    CategoryName = item.CategoryName,
                    FirstColumnTitle = item.FirstColumnTitle,
                };
                // The loop covers the whole list, but each pass matches at most one of the twenty
                // index checks below. A list of 25 entries therefore still fills only Step1 to
                // Step20.
                for (int i = 0; i < item.StepsOneColumn.Count; i++)
                {
                    if (i == 0)
                    {
                        // The literal index equals i in this branch, so it reads the entry the
                        // loop is currently on.
                        step.Step1 = item.StepsOneColumn[0];
                    }
                    if (i == 1)
                    {
                        step.Step2 = item.StepsOneColumn[1];
                    }
                    if (i == 2)
                    {
                        step.Step3 = item.StepsOneColumn[2];
                    }
                    if (i == 3)
                    {
                        step.Step4 = item.StepsOneColumn[3];
                    }
                    if (i == 4)
                    {
                        step.Step5 = item.StepsOneColumn[4];
                    }
                    if (i == 5)
                    {
                        step.Step6 = item.StepsOneColumn[5];
                    }
                    if (i == 6)
                    {
                        step.Step7 = item.StepsOneColumn[6];
                    }
                    if (i == 7)
                    {
                        step.Step8 = item.StepsOneColumn[7];
                    }
                    if (i == 8)
                    {
                        step.Step9 = item.StepsOneColumn[8];
                    }
                    if (i == 9)
                    {
                        step.Step10 = item.StepsOneColumn[9];
                    }
                    if (i == 10)
                    {
                        step.Step11 = item.StepsOneColumn[10];
                    }
                    if (i == 11)
                    {
                        step.Step12 = item.StepsOneColumn[11];
                    }
                    if (i == 12)
                    {
                        step.Step13 = item.StepsOneColumn[12];
                    }
                    if (i == 13)
                    {
                        step.Step14 = item.StepsOneColumn[13];
                    }
                    if (i == 14)
                    {
                        step.Step15 = item.StepsOneColumn[14];
                    }
                    if (i == 15)
                    {
                        step.Step16 = item.StepsOneColumn[15];
                    }
                    if (i == 16)
                    {
                        step.Step17 = item.StepsOneColumn[16];
                    }
                    if (i == 17)
                    {
                        step.Step18 = item.StepsOneColumn[17];
                    }
                    if (i == 18)
                    {
                        step.Step19 = item.StepsOneColumn[18];
                    }
                    if (i == 19)
                    {
                        // Index 19 is the last position that has a field; passes for index 20 and
                        // up change nothing.
                        step.Step20 = item.StepsOneColumn[19];
                    }
                }
                // Added even when StepsOneColumn is empty, leaving every step field at its
                // default.
                data.Add(step);

            }
            // An empty input list gives an empty list, not null.
            return data;
        }

        /// <summary>
        /// Reverse of OneStepConvertLocalToTable: rebuilds the step list from Step1 to Step20,
        /// keeping their order but closing gaps. A field is skipped when it is null, empty, or
        /// equal to "null" in any letter case, and later steps move up to fill the space. Example:
        /// Step1 = "Open", Step2 = "NULL", Step3 = "Close" gives ["Open", "Close"]. Converting that
        /// back with the forward method puts "Close" in Step2, not Step3.
        /// </summary>
        public List<QROneColumnStepsLocal> OneStepConvertTableToLocal(List<QROneColumnStepTable> items)
        {
            List<QROneColumnStepsLocal> data = new List<QROneColumnStepsLocal>();
            foreach (var item in items)
            {
                // Same header fields as the forward conversion, copied in the other direction.
                QROneColumnStepsLocal step = new QROneColumnStepsLocal
                {
                    QuickReferenceId = item.QuickReferenceId,
                    CreatedDate = item.CreatedDate,
                    UpdatedDate = item.UpdatedDate,
                    QuickReferenceCategory = item.QuickReferenceCategory,
                    Notes = item.Notes,
                    CategoryName = item.CategoryName,
                    FirstColumnTitle = item.FirstColumnTitle,
                };


                // A new list is built for each record, so no two output records share a list.
                List<string> steps = new List<string>();

                // IsNullOrEmpty must run first: the && short-circuit keeps ToLower from being
                // called on a null field. Text made only of spaces passes both checks and is kept.
                if (!String.IsNullOrEmpty(item.Step1) && !item.Step1.ToLower().Equals("null"))
                {
                    steps.Add(item.Step1);
                }

                if (!String.IsNullOrEmpty(item.Step2) && !item.Step2.ToLower().Equals("null"))
                {
                    steps.Add(item.Step2);
                }

                if (!String.IsNullOrEmpty(item.Step3) && !item.Step3.ToLower().Equals("null"))
                {
                    steps.Add(item.Step3);
                }

                if (!String.IsNullOrEmpty(item.Step4) && !item.Step4.ToLower().Equals("null"))
                {
                    steps.Add(item.Step4);
                }

                if (!String.IsNullOrEmpty(item.Step5) && !item.Step5.ToLower().Equals("null"))
                {
                    steps.Add(item.Step5);
                }

                if (!String.IsNullOrEmpty(item.Step6) && !item.Step6.ToLower().Equals("null"))
                {
                    steps.Add(item.Step6);
                }

                if (!String.IsNullOrEmpty(item.Step7) && !item.Step7.ToLower().Equals("null"))
                {
                    steps.Add(item.Step7);
                }

                if (!String.IsNullOrEmpty(item.Step8) && !item.Step8.ToLower().Equals("null"))
                {
                    steps.Add(item.Step8);
                }

                if (!String.IsNullOrEmpty(item.Step9) && !item.Step9.ToLower().Equals("null"))
                {
                    steps.Add(item.Step9);
                }

                if (!String.IsNullOrEmpty(item.Step10) && !item.Step10.ToLower().Equals("null"))
                {
                    steps.Add(item.Step10);
                }
                if (!String.IsNullOrEmpty(item.Step11) && !item.Step11.ToLower().Equals("null"))
                {
                    steps.Add(item.Step11);
                }

                if (!String.IsNullOrEmpty(item.Step12) && !item.Step12.ToLower().Equals("null"))
                {
                    steps.Add(item.Step12);
                }

                if (!String.IsNullOrEmpty(item.Step13) && !item.Step13.ToLower().Equals("null"))
                {
                    steps.Add(item.Step13);
                }

                if (!String.IsNullOrEmpty(item.Step14) && !item.Step14.ToLower().Equals("null"))
                {
                    steps.Add(item.Step14);
                }

                if (!String.IsNullOrEmpty(item.Step15) && !item.Step15.ToLower().Equals("null"))
                {
                    steps.Add(item.Step15);
                }

                if (!String.IsNullOrEmpty(item.Step16) && !item.Step16.ToLower().Equals("null"))
                {
                    steps.Add(item.Step16);
                }

                if (!String.IsNullOrEmpty(item.Step17) && !item.Step17.ToLower().Equals("null"))
                {
                    steps.Add(item.Step17);
                }

                if (!String.IsNullOrEmpty(item.Step18) && !item.Step18.ToLower().Equals("null"))
                {
                    steps.Add(item.Step18);
                }

                if (!String.IsNullOrEmpty(item.Step19) && !item.Step19.ToLower().Equals("null"))
                {
                    steps.Add(item.Step19);
                }

                // Step20 is the last field read, so the rebuilt list never holds more than twenty
                // entries.
                if (!String.IsNullOrEmpty(item.Step20) && !item.Step20.ToLower().Equals("null"))
                {
                    steps.Add(item.Step20);
                }
                // Assigned even when nothing qualified, so a record whose fields are all blank
                // gets an empty list rather than null.
                step.StepsOneColumn = steps;

                data.Add(step);

            }
            return data;
        }

        /// <summary>
        /// Two-column counterpart of OneStepConvertLocalToTable: list entry i fills both
        /// Step(i+1)Column1 and Step(i+1)Column2 from its column1 and column2. Column values are
        /// copied as they are, including null, with no filtering. Entries past index 19 are
        /// ignored. Example: Steps = [{column1 "Valve", column2 "Open"}] gives Step1Column1 =
        /// "Valve" and Step1Column2 = "Open", with all other step fields unset. A null entry in
        /// Steps throws when its column is read.
        /// </summary>
        public List<QRTwoColumnStepTable> TwoStepConvertLocalToTable(List<QRTwoColumnStepsLocal> items)
        {
            List<QRTwoColumnStepTable> data = new List<QRTwoColumnStepTable>();
            foreach (var item in items)
            {
                // Two-column records carry a second column title on top of the one-column header
                // fields.
                QRTwoColumnStepTable step = new QRTwoColumnStepTable
                {
                    QuickReferenceId = item.QuickReferenceId,
                    CreatedDate = item.CreatedDate,
                    UpdatedDate = item.UpdatedDate,
                    QuickReferenceCategory = item.QuickReferenceCategory,
                    Notes = item.Notes,
                    CategoryName = item.CategoryName,
                    FirstColumnTitle = item.FirstColumnTitle,
                    SecondColumnTitle = item.SecondColumnTitle
                };
                // Each index is tested twice, once per column. Both tests for the same index
                // always match together, so a pair never ends up split across two step numbers.
                for (int i = 0; i < item.Steps.Count; i++)
                {
                    if (i == 0)
                    {
                        step.Step1Column1 = item.Steps[0].column1;
                    }

                    if (i == 0)
                    {
                        step.Step1Column2 = item.Steps[0].column2;
                    }

                    if (i == 1)
                    {
                        step.Step2Column1 = item.Steps[1].column1;
                    }

                    if (i == 1)
                    {
                        step.Step2Column2 = item.Steps[1].column2;
                    }

                    if (i == 2)
                    {
                        step.Step3Column1 = item.Steps[2].column1;
                    }

                    if (i == 2)
                    {
                        step.Step3Column2 = item.Steps[2].column2;
                    }

                    if (i == 3)
                    {
                        step.Step4Column1 = item.Steps[3].column1;
                    }

                    if (i == 3)
                    {
                        step.Step4Column2 = item.Steps[3].column2;
                    }

                    if (i == 4)
                    {
                        step.Step5Column1 = item.Steps[4].column1;
                    }

                    if (i == 4)
                    {
                        step.Step5Column2 = item.Steps[4].column2;
                    }

                    if (i == 5)
                    {
                        step.Step6Column1 = item.Steps[5].column1;
                    }

                    if (i == 5)
                    {
                        step.Step6Column2 = item.Steps[5].column2;
                    }

                    if (i == 6)
                    {
                        step.Step7Column1 = item.Steps[6].column1;
                    }

                    if (i == 6)
                    {
                        step.Step7Column2 = item.Steps[6].column2;
                    }

                    if (i == 7)
                    {
                        step.Step8Column1 = item.Steps[7].column1;
                    }

                    if (i == 7)
                    {
                        step.Step8Column2 = item.Steps[7].column2;
                    }

                    if (i == 8)
                    {
                        step.Step9Column1 = item.Steps[8].column1;
                    }

                    if (i == 8)
                    {
                        step.Step9Column2 = item.Steps[8].column2;
                    }

                    if (i == 9)
                    {
                        step.Step10Column1 = item.Steps[9].column1;
                    }

                    if (i == 9)
                    {
                        step.Step10Column2 = item.Steps[9].column2;
                    }
                    if (i == 10)
                    {
                        step.Step11Column1 = item.Steps[10].column1;
                    }

                    if (i == 10)
                    {
                        step.Step11Column2 = item.Steps[10].column2;
                    }

                    if (i == 11)
                    {
                        step.Step12Column1 = item.Steps[11].column1;
                    }

                    if (i == 11)
                    {
                        step.Step12Column2 = item.Steps[11].column2;
                    }

                    if (i == 12)
                    {
                        step.Step13Column1 = item.Steps[12].column1;
                    }

                    if (i == 12)
                    {
                        step.Step13Column2 = item.Steps[12].column2;
                    }

                    if (i == 13)
                    {
                        step.Step14Column1 = item.Steps[13].column1;
                    }

                    if (i == 13)
                    {
                        step.Step14Column2 = item.Steps[13].column2;
                    }

                    if (i == 14)
                    {
                        step.Step15Column1 = item.Steps[14].column1;
                    }

                    if (i == 14)
                    {
                        step.Step15Column2 = item.Steps[14].column2;
                    }

                    if (i == 15)
                    {
                        step.Step16Column1 = item.Steps[15].column1;
                    }

                    if (i == 15)
                    {
                        step.Step16Column2 = item.Steps[15].column2;
                    }

                    if (i == 16)
                    {
                        step.Step17Column1 = item.Steps[16].column1;
                    }

                    if (i == 16)
                    {
                        step.Step17Column2 = item.Steps[16].column2;
                    }

                    if (i == 17)
                    {
                        step.Step18Column1 = item.Steps[17].column1;
                    }

                    if (i == 17)
                    {
                        step.Step18Column2 = item.Steps[17].column2;
                    }

                    if (i == 18)
                    {
                        step.Step19Column1 = item.Steps[18].column1;
                    }

                    if (i == 18)
                    {
                        step.Step19Column2 = item.Steps[18].column2;
                    }

                    if (i == 19)
                    {
                        step.Step20Column1 = item.Steps[19].column1;
                    }

                    if (i == 19)
                    {
                        // Index 19 is the last pair that has fields to receive it.
                        step.Step20Column2 = item.Steps[19].column2;
                    }

                }
                // Added even when Steps is empty, leaving all forty step fields at their defaults.
                data.Add(step);

            }
            return data;
        }

        /// <summary>
        /// Rebuilds the Step list from the twenty field pairs in order, and only Column1 decides
        /// whether a pair is kept: it must be non-empty and not "null" in any case. Column2 is
        /// copied unchecked, so a kept step may hold null, empty or "null" there. A pair with only
        /// Column2 filled is dropped. Example: Step1Column1 = "Valve" with Step1Column2 = null, and
        /// Step2Column1 = "" with Step2Column2 = "Open", gives a single Step {"Valve", null}.
        /// </summary>
        public List<QRTwoColumnStepsLocal> TwoStepConvertTableToLocal(List<QRTwoColumnStepTable> items)
        {
            List<QRTwoColumnStepsLocal> data = new List<QRTwoColumnStepsLocal>();
            foreach (var item in items)
            {
                // Header copy mirrors TwoStepConvertLocalToTable, including SecondColumnTitle.
                QRTwoColumnStepsLocal step = new QRTwoColumnStepsLocal
                {
                    QuickReferenceId = item.QuickReferenceId,
                    CreatedDate = item.CreatedDate,
                    UpdatedDate = item.UpdatedDate,
                    QuickReferenceCategory = item.QuickReferenceCategory,
                    Notes = item.Notes,
                    CategoryName = item.CategoryName,
                    FirstColumnTitle = item.FirstColumnTitle,
                    SecondColumnTitle = item.SecondColumnTitle
                };


                // A fresh list for each record; kept pairs keep their relative order, with gaps
                // closed up.
                List<Step> steps = new List<Step>();

                // The null check comes first so ToLower never runs on a null Column1.
                if (!String.IsNullOrEmpty(item.Step1Column1) && !item.Step1Column1.ToLower().Equals("null"))
                {
                    // A new Step object per kept pair, pairing Column1 and Column2 of the same
                    // step number.
                    steps.Add(new Step() { column1 = item.Step1Column1, column2 = item.Step1Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step2Column1) && !item.Step2Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step2Column1, column2 = item.Step2Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step3Column1) && !item.Step3Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step3Column1, column2 = item.Step3Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step4Column1) && !item.Step4Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step4Column1, column2 = item.Step4Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step5Column1) && !item.Step5Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step5Column1, column2 = item.Step5Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step6Column1) && !item.Step6Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step6Column1, column2 = item.Step6Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step7Column1) && !item.Step7Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step7Column1, column2 = item.Step7Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step8Column1) && !item.Step8Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step8Column1, column2 = item.Step8Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step9Column1) && !item.Step9Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step9Column1, column2 = item.Step9Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step10Column1) && !item.Step10Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step10Column1, column2 = item.Step10Column2 });
                }
                if (!String.IsNullOrEmpty(item.Step11Column1) && !item.Step11Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step11Column1, column2 = item.Step11Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step12Column1) && !item.Step12Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step12Column1, column2 = item.Step12Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step13Column1) && !item.Step13Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step13Column1, column2 = item.Step13Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step14Column1) && !item.Step14Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step14Column1, column2 = item.Step14Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step15Column1) && !item.Step15Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step15Column1, column2 = item.Step15Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step16Column1) && !item.Step16Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step16Column1, column2 = item.Step16Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step17Column1) && !item.Step17Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step17Column1, column2 = item.Step17Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step18Column1) && !item.Step18Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step18Column1, column2 = item.Step18Column2 });
                }

                if (!String.IsNullOrEmpty(item.Step19Column1) && !item.Step19Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step19Column1, column2 = item.Step19Column2 });
                }

                // Last pair read, so the result holds at most twenty steps.
                if (!String.IsNullOrEmpty(item.Step20Column1) && !item.Step20Column1.ToLower().Equals("null"))
                {
                    steps.Add(new Step() { column1 = item.Step20Column1, column2 = item.Step20Column2 });
                }
                // Set even when no pair qualified, so every output record has an empty list rather
                // than a null one.
                step.Steps = steps;
                data.Add(step);

            }
            return data;
        }

        /// <summary>
        /// Public mutable field that starts as true; because callers share one Instance, a change
        /// made through it is seen by every caller.
        /// </summary>
        public bool isMockData = true;
    }
}
