// Stand-in of the AppsFlyer SDK (Com.Appsflyer; no Android runs here): attribution and events go
// nowhere. Android.AppsFlyer and Com.Appsflyer.Internal exist only because the app has `using`s of them.
using System.Collections.Generic;

namespace Com.Appsflyer
{
    public interface IAppsFlyerConversionListener
    {
    }

    public sealed class AppsFlyerLib : Java.Lang.Object
    {
        AppsFlyerLib() { }

        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

        public AppsFlyerLib Init(string key, IAppsFlyerConversionListener listener, global::Android.Content.Context context) => this;
        public void AnonymizeUser(bool shouldAnonymize) { }
        public void Start(global::Android.App.Application application, string key) { }
        public void LogEvent(global::Android.Content.Context context, string eventName, IDictionary<string, Java.Lang.Object> values) { }
        public void UpdateServerUninstallToken(global::Android.Content.Context context, string token) { }
    }
}

namespace Com.Appsflyer.Internal
{
    // Namespace carrier (the app only has a `using` of it).
    internal static class NamespaceCarrier { }
}

namespace Android.AppsFlyer
{
    // Namespace carrier (the app only has a `using` of it).
    internal static class NamespaceCarrier { }
}
