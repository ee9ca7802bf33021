// Stand-in of Firebase Analytics (Firebase.Analytics; no Android runs here): events go nowhere.
namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics _instance;

        FirebaseAnalytics() { }

        public static FirebaseAnalytics GetInstance(Android.Content.Context context) => _instance ??= new FirebaseAnalytics();

        public void LogEvent(string name, Android.OS.Bundle parameters) { }
    }
}
