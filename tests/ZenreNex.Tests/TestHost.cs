using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZenreNex.Device;
using ZenreNex.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreNex.Tests
{
    /// <summary>
    /// Starts the app on the device as the start command does: one API stand-in for the whole run,
    /// serving a copy of the sample data that a test may change.
    /// </summary>
    public static class TestHost
    {
        static ApiServer server;
        public static string DataFolder;

        public static void EnsureServer()
        {
            if (server != null)
                return;
            DataFolder = Path.Combine(Path.GetTempPath(), "zenrenex-data-" + Guid.NewGuid().ToString("N"));
            Copy(ApiServer.DefaultDataFolder, DataFolder);
            // The app's count check runs 30-60 s after a phone's load, when a later phone has the process's HOME:
            // it would compare and reload that phone's tables in the middle of its test. No test waits for it.
            server = new ApiServer { ServesCounts = false };
            System.Environment.SetEnvironmentVariable("ZENRENEX_BASE_URL", server.Start(DataFolder));
        }

        // Each finished load holds a pool thread 30-60 s (LoadAllData's Thread.Sleep): later phones' loads would queue.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void MorePoolThreads() => ThreadPool.SetMinThreads(64, 64);

        /// <summary>
        /// A phone with the app started on a folder (fresh unless given), no line complete as in a fresh process,
        /// once the previous phone's loads (which share the app's statics and write where HOME points) are done:
        /// flags true and its files at rest.
        /// </summary>
        public static Phone Start(string folder = null)
        {
            EnsureServer();
            string home = Environment.GetEnvironmentVariable("HOME");
            DateTime Changed() => Directory.GetFiles(home, "*", SearchOption.AllDirectories).Select(File.GetLastWriteTimeUtc).DefaultIfEmpty().Max();
            for (var until = DateTime.UtcNow.AddSeconds(10); App.sharedPreference != null && DateTime.UtcNow < until
                && (App.isUpdateComplete.Contains(false) || DateTime.UtcNow - Changed() < TimeSpan.FromMilliseconds(300));)
                Thread.Sleep(20);
            App.isUpdateComplete[0] = App.isUpdateComplete[1] = false;
            var phone = new Phone(folder);
            phone.Start();
            return phone;
        }

        /// <summary>A fresh phone on Home of the chosen line, its first sync done and the help overlay closed.</summary>
        public static Phone StartOn(bool vrf)
        {
            var phone = Start();
            phone.Do("tap " + (vrf ? "VRF" : "Mini-Splits"));
            WaitSynced(phone);
            phone.Do("tap close_icon.png");
            return phone;
        }

        /// <summary>Pumps the UI queue until both lines' loads are complete.</summary>
        public static void WaitSynced(Phone phone)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!(App.isUpdateComplete[0] && App.isUpdateComplete[1]) && DateTime.UtcNow < until)
            {
                phone.Settle();
                Thread.Sleep(20);
            }
            Assert.True(App.isUpdateComplete[0] && App.isUpdateComplete[1], "the sync did not complete");
            phone.Settle();
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
