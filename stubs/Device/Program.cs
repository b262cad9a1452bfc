// The device's console: `ZenreNex.Device [app folder] [--network-off]` (airplane mode before the app starts),
// then one command a line on standard input (tap, type, enter, answer, back, wait, pause, resume, network off|on,
// quit); the screen is printed after each. What the app itself writes to the console goes to standard error, as a
// phone's log would.
using System;
using System.IO;

namespace ZenreNex.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            Android.Net.ConnectivityManager.NetworkOn = Array.IndexOf(args, "--network-off") < 0;
            string folder = Array.Find(args, a => !a.StartsWith("--"));
            var phone = new Phone(folder);
            phone.Print = screen.WriteLine;
            screen.WriteLine("app folder: " + phone.Folder);
            screen.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                screen.WriteLine("> " + line);
                try
                {
                    screen.Write(phone.Do(line));
                }
                catch (Exception ex)
                {
                    screen.WriteLine("! " + ex.Message);
                }
                screen.WriteLine("----");
            }
            phone.Stop();
            return 0;
        }
    }
}
