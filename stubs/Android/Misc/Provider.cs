// Stand-in of Android.Provider (no Android runs here): the intent action and content URIs the app
// names, and MediaStore's bitmap loading of a picked image (a file:// URI from the device's picker).
using Android.Graphics;

namespace Android.Provider
{
    public sealed class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }

    public sealed class MediaStore
    {
        public sealed class Images
        {
            public sealed class Media
            {
                public static Bitmap GetBitmap(Android.Content.ContentResolver cr, Android.Net.Uri url)
                {
                    string path = url?.Scheme == "file" ? url.Path : null;
                    if (path == null || !System.IO.File.Exists(path))
                        throw new System.IO.FileNotFoundException("No content provider: " + url, path);
                    return BitmapFactory.DecodeFile(path);
                }
            }
        }
    }

    public sealed class ContactsContract
    {
        public sealed class CommonDataKinds
        {
            public sealed class Phone
            {
                public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");
            }
        }
    }

    // Only a `using static` target of the app.
    public sealed class Telephony
    {
    }
}
