// The device's console: `ZenreNex.Device [app folder]`, then one command a line on standard input
// (tap, type, enter, answer, back, wait, pause, resume, network off|on, quit); the screen is printed after each.
using System;

namespace ZenreNex.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone(args.Length > 0 ? args[0] : null);
            Console.WriteLine("app folder: " + phone.Folder);
            Console.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(phone.Do(line));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Console.WriteLine("----");
            }
            phone.Stop();
            return 0;
        }
    }
}
