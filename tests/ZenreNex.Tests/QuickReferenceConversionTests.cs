/*
 * Round-trips one-column quick reference steps through DataHelper's list-to-table and
 * table-to-list conversions. The table keeps at most twenty steps, and reading them back drops
 * empty and "NULL" entries.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ZenreNex.Tests
{
    public class QuickReferenceConversionTests
    {
        [Fact]
        public void StepsAreKeptUpToTwentyAndBlankOrNullStepsDropWhenReadBack()
        {
            var steps = Enumerable.Range(1, 22).Select(i => "step " + i).ToList();
            steps[1] = "";
            steps[2] = "NULL";
            var local = new QROneColumnStepsLocal { QuickReferenceId = 7, FirstColumnTitle = "Steps", StepsOneColumn = steps };

            var table = DataHelper.Instance.OneStepConvertLocalToTable(new List<QROneColumnStepsLocal> { local });
            Assert.Equal("step 20", table[0].Step20);

            var back = DataHelper.Instance.OneStepConvertTableToLocal(table)[0].StepsOneColumn;
            // Of the 22 steps, twenty fit the table, and dropping the empty and "NULL" ones leaves
            // 18.
            Assert.Equal(18, back.Count);
            Assert.Equal(new[] { "step 1", "step 4" }, back.Take(2));
            Assert.Equal("step 20", back.Last());
        }
    }
}
