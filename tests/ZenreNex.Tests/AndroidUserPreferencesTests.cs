/*
 * Tests AndroidUserPreferences in a temporary folder unique to each test. Values written by one
 * instance must be read back by a new instance, and the int argument keeps a separate store for
 * each product line. Date-times are checked for whole-second precision and for reading back the
 * same after the current culture changes.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;
using ZenreNex.Droid;

namespace ZenreNex.Tests
{
    public class AndroidUserPreferencesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());

        /// <summary>
        /// Setting Application.Context to the folder directs where preferences are kept, so it must
        /// run before any AndroidUserPreferences is created.
        /// </summary>
        public AndroidUserPreferencesTests() => Android.App.Application.Context = new Android.App.Application(folder);

        /// <summary>
        /// Deletes the folder recursively after each test, so stored values never carry over.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void ValuesAreKeptInTheFileAndEachProductLineHasItsOwn()
        {
            var prefs = new AndroidUserPreferences();
            prefs.SetString("token", "vrf", 0);
            prefs.SetString("token", "mini", 1);
            prefs.SetBool("done", true, 1);

            var reopened = new AndroidUserPreferences();
            Assert.Equal("vrf", reopened.GetString("token", 0));
            Assert.Equal("mini", reopened.GetString("token", 1));
            Assert.True(reopened.GetBool("done", 1));
            Assert.False(reopened.GetBool("done", 0));

            reopened.RemovePersist("token", 1);
            Assert.Equal("", prefs.GetString("token", 1));
            Assert.Equal("vrf", prefs.GetString("token", 0));
        }

        [Fact]
        public void DateTimeReadsBackToTheSecondAndMissingIsMinValue()
        {
            var prefs = new AndroidUserPreferences();
            var when = new DateTime(2024, 3, 5, 14, 7, 9, 456);
            prefs.SetDateTime("lastSync", when, 0);

            // The 456 ms are expected to be dropped, so 14:07:09.456 reads back as 14:07:09.
            Assert.Equal(when.AddMilliseconds(-456), new AndroidUserPreferences().GetDateTime("lastSync", 0));
            Assert.Equal(DateTime.MinValue, prefs.GetDateTime("lastSync", 1));
        }

        [Fact]
        public void DateTimeReadsBackTheSameAfterTheDeviceRegionChanges()
        {
            var before = CultureInfo.CurrentCulture;
            try
            {
                var when = new DateTime(2024, 3, 5, 14, 7, 9);
                // en-GB writes day before month and en-US month before day, so a culture-bound
                // format would swap day 5 and month 3 when read back.
                CultureInfo.CurrentCulture = new CultureInfo("en-GB");
                new AndroidUserPreferences().SetDateTime("lastSync", when, 0);
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(when, new AndroidUserPreferences().GetDateTime("lastSync", 0));
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }
    }
}
