// Stands in for the Android host (Mono.Android): Android.App, .Content, .OS, .Util, .Net, .Provider and the support library.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string CallPhone = "android.permission.CALL_PHONE";
        }
    }
}

namespace Android.App
{
    /// <summary>The app's process: the device sets Context (new Application(folder)), replaces Opened, and reads CurrentActivity.</summary>
    public class Application : Context
    {
        public Application(string appFolder) { Folder = appFolder; }
        public static Context Context { get; set; }
        public static Action<string> Opened = s => Console.WriteLine("opened: " + s);
        public static Activity CurrentActivity => Activity.Stack.LastOrDefault();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Activity : Context
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        /// <summary>
        /// Always null in this stub, unlike Android, which returns the view that has focus.
        /// </summary>
        public View CurrentFocus => null;
        public bool IsFinishing { get; private set; }

        internal static void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Stack.Add(activity);
            activity.OnCreate(null);
            if (!activity.IsFinishing) activity.OnResume();
        }

        /// <summary>What the activity manager calls when the app goes to the background / comes back.</summary>
        public void PerformPause() => OnPause();
        public void PerformResume() => OnResume();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnActionModeStarted(ActionMode mode) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        /// <summary>
        /// Grants every permission at once and calls OnRequestPermissionsResult synchronously,
        /// unlike Android, which asks the user and delivers the result later.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray());
        /// <summary>
        /// No result is ever delivered in this stub, unlike Android, which reports back to the
        /// starting activity when the started one finishes.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);
        public void RunOnUiThread(Action action) { if (UiQueue.IsMainThread) action(); else UiQueue.Post(action); }
        public void SetContentView(int layoutResID) { }
        /// <summary>
        /// Every lookup gives null in this stub, and SetContentView inflates nothing, unlike
        /// Android, which returns the view with that id from the content.
        /// </summary>
        public View FindViewById(int id) => null;
        public T FindViewById<T>(int id) where T : View => null;
        /// <summary>
        /// Only removes the activity from the list, unlike Android, which then runs OnPause, OnStop
        /// and OnDestroy.
        /// </summary>
        public void Finish() { IsFinishing = true; Stack.Remove(this); }
    }

    public class AlertDialog
    {
        public class Builder
        {
            public Builder(Context context) { }
            public AlertDialog Create() => new AlertDialog();
        }
        public bool IsShowing { get; private set; }
        /// <summary>
        /// Title, message and buttons are ignored and Show only sets IsShowing, unlike Android,
        /// which displays the dialog.
        /// </summary>
        public void SetTitle(string title) { }
        public void SetMessage(string message) { }
        public void SetButton(string text, EventHandler handler) { }
        public void SetButton2(string text, EventHandler handler) { }
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
        public void Cancel() => IsShowing = false;
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        string folder;
        /// <summary>The app's private folder (an activity uses the application's).</summary>
        public string Folder { get => folder ?? Android.App.Application.Context?.Folder; protected set => folder = value; }
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public Resources Resources => Resources.Shared;
        public AssetManager Assets { get; } = new AssetManager();
        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
        public string PackageName => "com.zenrenex.droid";

        /// <summary>
        /// Ignores the mode and keeps the values as a JSON file, unlike Android, which stores them
        /// as XML under shared_prefs.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
            new SharedPreferences(System.IO.Path.Combine(Folder, "shared_prefs", name + ".json"));

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Android", "data", PackageName, "files", type ?? ""));
            dir.Mkdirs();
            return dir;
        }

        /// <summary>
        /// Only these two names give a service in this stub; any other name gives null, unlike
        /// Android, which returns managers for many more.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == ConnectivityService ? new Android.Net.ConnectivityManager()
            : name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : (Java.Lang.Object)null;

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>An intent naming an activity starts it (OnCreate(null), OnResume()); any other goes to Application.Opened.</summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Component != null) Android.App.Activity.Launch(intent);
            else Android.App.Application.Opened(intent.ToString());
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        Android.Net.Uri data;
        string type;

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; }
        internal Type Component { get; }
        public Intent SetData(Android.Net.Uri uri) { data = uri; return this; }
        public Intent SetType(string mimeType) { type = mimeType; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v?.ToString() : null;

        /// <summary>e.g. "android.intent.action.SEND text/html android.intent.extra.SUBJECT=..."</summary>
        public override string ToString() =>
            string.Join(" ", new[] { Action, data?.ToString(), type }.Concat(extras.Select(e => e.Key + "=" + e.Value)).Where(s => !string.IsNullOrEmpty(s)));
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
        bool Commit();
    }

    /// <summary>A key-value store kept as JSON in a file; every read goes to the file, every write rewrites it.</summary>
    class SharedPreferences : ISharedPreferences
    {
        static readonly object Lock = new object();
        readonly string path;
        public SharedPreferences(string path) { this.path = path; }

        Dictionary<string, string> Load() => System.IO.File.Exists(path)
            ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(path))
            : new Dictionary<string, string>();

        string Get(string key) { lock (Lock) return Load().TryGetValue(key, out var v) ? v : null; }
        public string GetString(string key, string defValue) => Get(key) ?? defValue;
        public bool GetBoolean(string key, bool defValue) => Get(key) is string v ? bool.Parse(v) : defValue;
        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly List<Action<Dictionary<string, string>>> changes = new List<Action<Dictionary<string, string>>>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Add(Action<Dictionary<string, string>> change) { changes.Add(change); return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Add(d => d[key] = value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Add(d => d[key] = value.ToString());
            public ISharedPreferencesEditor Remove(string key) => Add(d => d.Remove(key));
            /// <summary>
            /// Writes the file synchronously, unlike Android, where Apply updates memory at once
            /// and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (Lock)
                {
                    var d = prefs.Load();
                    changes.ForEach(c => c(d));
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(prefs.path));
                    System.IO.File.WriteAllText(prefs.path, System.Text.Json.JsonSerializer.Serialize(d));
                }
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
    public enum ScreenOrientation { Portrait = 1 }
    [Flags] public enum ApplicationInfoFlags { Debuggable = 2 }
    public enum Permission { Denied = -1, Granted = 0 }
    public class ApplicationInfo { public ApplicationInfoFlags Flags { get; set; } = ApplicationInfoFlags.Debuggable; }
}

namespace Android.Content.Res
{
    public class AssetManager { }

    public class Resources
    {
        internal static readonly Resources Shared = new Resources();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Invents a new id for any unknown name, unlike Android, which returns 0 when no
            // resource has that name.
            lock (ids) return ids.TryGetValue(name, out var id) ? id : ids[name] = 0x01020000 + ids.Count + 1;
        }
    }
}

namespace Android.OS
{
    public class Bundle { }
    public interface IBinder { }
    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, Q = 29 }

    public static class Build
    {
        public const string Brand = "standin", Device = "standin", Model = "Stand-in Phone", Id = "STANDIN", Product = "standin";
        public static class VERSION
        {
            public const string Sdk = "29", Release = "10", Incremental = "1";
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Android.App.Application.Context.Folder, "sdcard"));
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        /// <summary>
        /// Ignores pid and ends the whole process with code 1, unlike Android, which kills the
        /// given process.
        /// </summary>
        public static void KillProcess(int pid) => System.Environment.Exit(1);
    }

    public sealed class StrictMode
    {
        public sealed class ThreadPolicy
        {
            public sealed class Builder
            {
                public Builder PermitAll() => this;
                public ThreadPolicy Build() => new ThreadPolicy();
            }
        }
    }

    /// <summary>The UI thread's queue: the device pumps it (RunPending) on its main thread; posts from any thread run there.</summary>
    public static class UiQueue
    {
        static readonly List<(TimeSpan due, Action action)> items = new List<(TimeSpan, Action)>();
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static int mainThread = -1;

        public static bool IsMainThread => System.Environment.CurrentManagedThreadId == mainThread;
        /// <summary>Makes the calling thread the UI thread and gives it a SynchronizationContext that posts here.</summary>
        public static void SetMainThread()
        {
            mainThread = System.Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
        }
        public static void Post(Action action) => PostDelayed(action, TimeSpan.Zero);
        public static void PostDelayed(Action action, TimeSpan delay) { lock (items) items.Add((clock.Elapsed + delay, action)); }

        /// <summary>Runs, on the calling thread, every item due now (also those they post); returns how many ran.</summary>
        public static int RunPending()
        {
            if (!IsMainThread) SetMainThread();
            var now = clock.Elapsed;
            for (int n = 0; ; n++)
            {
                Action action;
                lock (items)
                {
                    int i = items.FindIndex(x => x.due <= now);
                    if (i < 0) return n;
                    action = items[i].action;
                    items.RemoveAt(i);
                }
                action();
            }
        }

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiQueue.Post(() => d(state));
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        /// <summary>
        /// Writes to standard error and returns 0, unlike Android's Log, which writes to logcat and
        /// returns the number of bytes written.
        /// </summary>
        static int Write(string level, string tag, string msg) { Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
    }
}

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The device's network switch.</summary>
        public static bool NetworkOn { get; set; } = true;
        /// <summary>
        /// A present NetworkInfo here always reports connected, unlike Android, where it reflects
        /// the real network state.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object { public bool IsConnectedOrConnecting => true; }

    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public override string ToString() => text;
    }
}

namespace Android.Net.Http { public class SslError : Java.Lang.Object { } }
namespace Android.Net.Wifi { public class WifiManager : Java.Lang.Object { } }
namespace Android.Telephony { public class TelephonyManager : Java.Lang.Object { } }
namespace Android.Database { public interface ICursor { } }
namespace Android.Hardware { public class SensorManager : Java.Lang.Object { } }
namespace Android.Animation { public class ValueAnimator : Java.Lang.Object { } }

namespace Android.Provider
{
    public static class Settings { public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS"; }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace Android.Support.V4.Content
{
    /// <summary>The phone has granted every permission.</summary>
    public static class ContextCompat
    {
        /// <summary>
        /// Always Granted in this stub, unlike Android, which reports Denied for a permission the
        /// user has not granted.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }
}

namespace Android.Support.V4.Content.Res { public static class ResourcesCompat { } }
