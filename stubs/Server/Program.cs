// Stand-in for the app's web API: console entry. Args, any order: [port] [data folder] [--stdin].
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZenreNex.Server
{
    static class Program
    {
        // Prints "listening http://127.0.0.1:PORT/" first; stops on Ctrl+C, SIGTERM, or (with --stdin) when stdin closes.
        static void Main(string[] args)
        {
            int port = 0;
            string dataFolder = null;
            bool stdin = false;
            foreach (var a in args)
                if (a == "--stdin") stdin = true;
                else if (int.TryParse(a, out int p)) port = p;
                else dataFolder = a;
            var server = new ApiServer();
            server.Start(dataFolder, port);
            Console.WriteLine("listening http://127.0.0.1:" + server.Port + "/");
            var done = new ManualResetEventSlim();
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); });
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            if (stdin) new Thread(() => { Console.In.ReadToEnd(); done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }
    }
}
