// Stands in for Android: small platform namespaces (OS, Net, Util, Graphics, Runtime, Text), the
// framework's own resource ids, and the namespaces the app imports without using anything from.
using System;
using System.Collections.Generic;

namespace Android
{
    /// <summary>Ids and styles of the framework itself (android.R).</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int List = 16908298;
        }

        public sealed class Style
        {
            public const int ThemeBlackNoTitleBar = 16973833;
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> Valores = new Dictionary<string, object>();

        public string GetString(string key)
        {
            object valor;
            return Valores.TryGetValue(key, out valor) ? valor as string : null;
        }
    }

    public enum BuildVersionCodes
    {
        EclairMr1 = 7,
        Froyo = 8,
        Honeycomb = 11,
        HoneycombMr1 = 12,
        HoneycombMr2 = 13,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                // This stub always reports API level 28 (P). On Android the value is the running
                // device's own level.
                get { return BuildVersionCodes.P; }
            }
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string texto;

        private Uri(string texto)
        {
            this.texto = texto;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return texto;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting
        {
            // This stub always reports a connection. On Android it reflects the network's current
            // state, and offline is shown only through ConnectivityManager giving null.
            get { return true; }
        }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>Null when the device is offline, as Android reports no active network.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get { return AndroidStandIn.Device.Current.Options.Offline ? null : new NetworkInfo(); }
        }
    }
}

namespace Android.Net.Wifi
{
    internal static class Placeholder
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public class DisplayMetrics
    {
        public float Density { get; internal set; }
    }

    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }

    /// <summary>Writes to standard error only when ANDROID_LOG=1, so the screen stays clean.</summary>
    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            return Escrever("I", tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Escrever("E", tag, msg);
        }

        private static int Escrever(string nivel, string tag, string msg)
        {
            if (Environment.GetEnvironmentVariable("ANDROID_LOG") == "1")
                Console.Error.WriteLine("{0}/{1}: {2}", nivel, tag, msg);
            return 0;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public int Valor;

        public static Color White
        {
            get { return new Color { Valor = unchecked((int)0xFFFFFFFF) }; }
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color { Valor = (alpha << 24) | (red << 16) | (green << 8) | blue };
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Typeface : Java.Lang.Object
    {
    }

    public class Bitmap : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    internal static class Placeholder
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// The body is empty in this stub, so no resource ids change. In Xamarin.Android this call
        /// refreshes the generated resource id values.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}

namespace Android.Text.Style
{
    internal static class Placeholder
    {
    }
}

namespace Android.Media
{
    internal static class Placeholder
    {
    }
}

namespace Android.Provider
{
    internal static class Placeholder
    {
    }
}

namespace Android.Preferences
{
    internal static class Placeholder
    {
    }
}

namespace Android.Database
{
    internal static class Placeholder
    {
    }
}

namespace Android.Database.Sqlite
{
    internal static class Placeholder
    {
    }
}

namespace Android.Views.InputMethods
{
    internal static class Placeholder
    {
    }
}
