/*
 * Creates a temporary SQLite file with the ErrorCodeTable schema and fills it through
 * ErrorCodeManager.SaveErrorCodes. It then checks that GetErrorCodeBySearch matches lowercase e1a
 * to E1A within CategoryId 1. The same code under category 2 returns null, and so does an absent
 * code.
 */
using System;
using System.IO;
using Xunit;
using ZenreNex.Data;
using ZenreNex.Data.BL;

namespace ZenreNex.Tests
{
    public class ErrorCodeLookupTests
    {
        [Fact]
        public void SearchFindsCodeInItsCategoryIgnoringCase()
        {
            string path = Path.Combine(Path.GetTempPath(), "errcodes-" + Guid.NewGuid() + ".db3");
            using (var conn = new SQLite.SQLiteConnection(path))
            {
                conn.CreateTable<ErrorCodeTable>();
            }
            var manager = new ErrorCodeManager(path);
            manager.SaveErrorCodes(new[]
            {
                new ErrorCodeTable { ErrorCodeID = 1, ErrorCodes = "E1A", CategoryId = 1, Category = "Indoor", Cause1 = "Sensor open" },
                new ErrorCodeTable { ErrorCodeID = 2, ErrorCodes = "E2", CategoryId = 2, Category = "Outdoor", Cause1 = "Fan lock" },
            });

            Assert.Equal("Sensor open", manager.GetErrorCodeBySearch("e1a", 1).Cause1);
            Assert.Null(manager.GetErrorCodeBySearch("E1A", 2));
            Assert.Null(manager.GetErrorCodeBySearch("E9", 1));
            File.Delete(path);
        }
    }
}
