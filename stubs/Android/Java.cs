// Stands in for the Android host (Mono.Android): Java.*, Android.Runtime.
using System;

namespace Java.Lang
{
    public class Object
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
    }

    public class Throwable : System.Exception
    {
        public void PrintStackTrace(Java.IO.PrintWriter writer) => writer.Print(ToString());
    }

    public class Exception : Throwable { }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler { void UncaughtException(Thread thread, Throwable ex); }
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
    }

    public class StringBuilder
    {
        readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();
        public StringBuilder Append(string s) { sb.Append(s); return this; }
        public override string ToString() => sb.ToString();
    }

    public interface ICharSequence { }

    public sealed class String : Object, ICharSequence
    {
        readonly string s;
        public String(string s) { this.s = s; }
        public override string ToString() => s;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }
        public File(File parent, string child) : this(parent.Path, child) { }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool Mkdirs() { if (Exists()) return false; System.IO.Directory.CreateDirectory(Path); return true; }
    }

    public class Writer : Java.Lang.Object { }

    public class StringWriter : Writer
    {
        internal readonly System.Text.StringBuilder Text = new System.Text.StringBuilder();
        public override string ToString() => Text.ToString();
    }

    public class PrintWriter : Writer
    {
        readonly Writer writer;
        public PrintWriter(Writer writer) { this.writer = writer; }
        /// <summary>
        /// Text reaches only a StringWriter, and any other Writer gets nothing, unlike Java's
        /// PrintWriter, which writes to whatever writer it wraps.
        /// </summary>
        internal void Print(string s) => (writer as StringWriter)?.Text.Append(s);
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute { public ExportAttribute(string name) { } }
}

namespace Java.Security
{
    public class KeyStore : Java.Lang.Object { }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager { public static void UpdateIdValues() { } }
}
