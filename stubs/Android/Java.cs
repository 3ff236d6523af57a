// Stands in for Android: the Java.* types the app touches (base object, runnable, export
// attribute, locale, file).
using System;

namespace Java.Lang
{
    /// <summary>Base of the objects handed to the platform (JavaScript interfaces, adapter items).</summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public interface IRunnable
    {
        void Run();
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
        }
    }
}

namespace Java.Util
{
    public sealed class Locale
    {
        public string Language { get; private set; }

        /// <summary>The device language chosen at start ("pt" or "en").</summary>
        public static Locale Default
        {
            get
            {
                var device = AndroidStandIn.Device.Current;
                return new Locale { Language = device != null ? device.Options.Language : "en" };
            }
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; private set; }
    }
}
