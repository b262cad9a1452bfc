// The device (stand-in for the phone): gives the app its private folder, starts it as Android does,
// is its screen (Screen) and its finger (Do: one command a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace ZenreNex.Device
{
    public class Phone
    {
        public readonly string Folder;
        public readonly Screen Screen;
        /// <summary>What the phone opened (tel:, mailto:, web links, share intents), oldest first.</summary>
        public readonly List<string> Opened = new List<string>();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        readonly List<ActionSheetArguments> sheets = new List<ActionSheetArguments>();
        /// <summary>Where the device prints what the phone opened.</summary>
        public Action<string> Print = Console.WriteLine;
        Page shownPage;

        public Phone(string folder = null)
        {
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "zenrenex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // The app's home; .NET's Personal folder (where the app keeps its SQLite files) is its Documents.
            System.Environment.SetEnvironmentVariable("HOME", Folder);
            Directory.CreateDirectory(Path.Combine(Folder, "Documents"));
            Android.App.Application.Context = new Android.App.Application(Folder);
            Android.App.Application.Opened = s =>
            {
                Opened.Add(s);
                Print("opened: " + s);
            };
            UiQueue.SetMainThread();
            Screen = new Screen(Attach);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alerts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => sheets.Add(args));
        }

        /// <summary>Starts the app's [Activity(MainLauncher = true)] class, as the launcher does.</summary>
        public string Start()
        {
            Type launcher = typeof(ZenreNex.App).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Android.App.Application.Context.StartActivity(launcher);
            return Settle();
        }

        public void Stop()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        /// <summary>Runs one command and returns the screen after it.</summary>
        public string Do(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (command)
            {
                case "tap":
                    Target(rest).Tap?.Invoke();
                    break;
                case "type":
                    string[] parts = rest.Split(' ', 2);
                    var input = Target(parts[0]).Element;
                    string text = parts.Length > 1 ? parts[1] : "";
                    if (input is Entry entry)
                        entry.Text = text;
                    else if (input is SearchBar search)
                        search.Text = text;
                    break;
                case "enter":
                    var field = Target(rest).Element;
                    if (field is Entry done)
                        done.SendCompleted();
                    else if (field is SearchBar searched)
                        searched.OnSearchButtonPressed();
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "back":
                    Back();
                    break;
                case "wait":
                    var until = DateTime.UtcNow.AddSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    while (DateTime.UtcNow < until)
                    {
                        UiQueue.RunPending();
                        Thread.Sleep(20);
                    }
                    break;
                case "pause":
                    Android.App.Application.CurrentActivity?.PerformPause();
                    break;
                case "resume":
                    Android.App.Application.CurrentActivity?.PerformResume();
                    break;
                case "network":
                    Android.Net.ConnectivityManager.NetworkOn = rest != "off";
                    break;
                case "":
                    break;
                default:
                    throw new ArgumentException("unknown command: " + command);
            }
            return Settle();
        }

        /// <summary>Pumps the UI queue until the screen shows the text or the time is up.</summary>
        public string WaitFor(string text, double seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            string screen = Settle();
            while (!screen.Contains(text) && DateTime.UtcNow < until)
            {
                Thread.Sleep(20);
                screen = Settle();
            }
            return screen;
        }

        (string Text, Action Tap, VisualElement Element) Target(string which)
        {
            if (int.TryParse(which, out int n))
                return Screen.Targets[n - 1];
            return Screen.Targets.First(t => t.Text.Contains(which, StringComparison.OrdinalIgnoreCase));
        }

        void Answer(string button)
        {
            if (alerts.Count > 0)
            {
                var alert = alerts[alerts.Count - 1];
                alerts.Remove(alert);
                alert.SetResult(button == alert.Accept);
            }
            else if (sheets.Count > 0)
            {
                var sheet = sheets[sheets.Count - 1];
                sheets.Remove(sheet);
                sheet.SetResult(button);
            }
        }

        /// <summary>The hardware back key: the page on top may take it, else it is popped.</summary>
        void Back()
        {
            var app = Application.Current;
            var modals = app.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                var modal = modals[modals.Count - 1];
                if (!modal.SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
            }
            else if (!app.MainPage.SendBackButtonPressed())
            {
                Android.App.Application.CurrentActivity?.OnBackPressed();
            }
        }

        /// <summary>Runs what the UI queue holds, sends Appearing/Disappearing and draws the screen.</summary>
        public string Settle()
        {
            // A phone's platform creates a pushed page's renderers as it is pushed, before queued work runs.
            AttachShown();
            for (int i = 0; i < 50 && UiQueue.RunPending() > 0; i++)
            {
            }
            Page top = Top();
            if (top == null)
                return "";
            AttachShown();
            if (top != shownPage)
            {
                shownPage?.SendDisappearing();
                shownPage = top;
                top.SendAppearing();
                UiQueue.RunPending();
            }
            var screen = new StringBuilder();
            if (UserDialogs.Instance is UserDialogs dialogs && dialogs.IsLoading)
                screen.AppendLine("(loading: " + dialogs.LoadingTitle + ")");
            foreach (var alert in alerts)
                screen.AppendLine("(alert: " + alert.Title + ": " + alert.Message + " [" + alert.Accept + "] [" + alert.Cancel + "])");
            foreach (var sheet in sheets)
                screen.AppendLine("(choose: " + sheet.Title + " [" + string.Join("] [", sheet.Buttons) + "] [" + sheet.Cancel + "])");
            screen.Append(Screen.Render(top));
            return screen.ToString();
        }

        /// <summary>The page on top: of the modal stack, else the app's main page (through its navigation).</summary>
        static Page Top()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
                return null;
            var modals = app.MainPage.Navigation.ModalStack;
            Page top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            while (top is NavigationPage navigation && navigation.CurrentPage != null)
                top = navigation.CurrentPage;
            return top;
        }

        /// <summary>The renderers of the main page (with its navigation stack: a page may raise its alerts through the
        /// navigation page, as the VRF share sheet does) and of the modal on top.</summary>
        static void AttachShown()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
                return;
            Attach(app.MainPage);
            var modals = app.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
                Attach(modals[modals.Count - 1]);
        }

        /// <summary>Creates the registered renderers of an element and all it holds, as Android's platform does when a page appears.</summary>
        static void Attach(VisualElement element)
        {
            foreach (var visual in new Element[] { element }.Concat(element.Descendants()).OfType<VisualElement>())
            {
                if (Platform.GetRenderer(visual) == null)
                    Platform.CreateRendererWithContext(visual, Android.App.Application.CurrentActivity);
            }
        }
    }
}
