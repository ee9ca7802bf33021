// Stand-in of Android.Net and Android.Net.Http (no Android runs here): Uri is its string with the
// parts the stand-in reads; the device's connection is a stand-in switch, ConnectivityManager.DeviceOnline.
using System;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _uriString;

        Uri(string uriString) => _uriString = uriString;

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromParts(string scheme, string ssp, string fragment)
            => new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));

        // The part before the first ':' when it is a valid scheme, else null (a relative reference).
        public string Scheme
        {
            get
            {
                int colon = _uriString.IndexOf(':');
                if (colon <= 0 || !char.IsLetter(_uriString[0]))
                    return null;
                for (int i = 1; i < colon; i++)
                    if (!char.IsLetterOrDigit(_uriString[i]) && "+-.".IndexOf(_uriString[i]) < 0)
                        return null;
                return _uriString.Substring(0, colon);
            }
        }

        // The decoded path of a hierarchical URI (scheme://authority/path or /path), else null.
        public string Path
        {
            get
            {
                string rest = Scheme == null ? _uriString : _uriString.Substring(Scheme.Length + 1);
                int end = rest.IndexOfAny(new[] { '?', '#' });
                if (end >= 0)
                    rest = rest.Substring(0, end);
                if (rest.StartsWith("//"))
                {
                    int slash = rest.IndexOf('/', 2);
                    rest = slash < 0 ? "" : rest.Substring(slash);
                }
                else if (!rest.StartsWith("/"))
                    return Scheme == null ? System.Uri.UnescapeDataString(rest) : null;
                return System.Uri.UnescapeDataString(rest);
            }
        }

        public override string ToString() => _uriString;
        public override bool Equals(object obj) => obj is Uri other && other._uriString == _uriString;
        public override int GetHashCode() => _uriString.GetHashCode();
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        // Stand-in switch: whether the device has a network (a test may take it away).
        public static bool DeviceOnline { get; set; } = true;

        // Made by Context.GetSystemService(Context.ConnectivityService).
        internal ConnectivityManager() { }

        public NetworkInfo ActiveNetworkInfo => DeviceOnline ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo() { }

        public bool IsConnectedOrConnecting => true;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
        public SslError(int error, string url)
        {
            PrimaryError = error;
            Url = url;
        }

        public int PrimaryError { get; }
        public string Url { get; }
    }
}

namespace Android.Net.Wifi
{
    // Namespace carrier (the app only has a `using` of it).
    internal static class NamespaceCarrier { }
}
