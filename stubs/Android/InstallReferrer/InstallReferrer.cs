// Stand-in of the Play Install Referrer client (Com.Android.Installreferrer.Api; no Android runs
// here): the stand-in device has no Play Store, so a connection finishes with FeatureNotSupported.
// Xamarin.InstallReferrer exists only because the app has a `using` of it.
namespace Com.Android.Installreferrer.Api
{
    public interface IInstallReferrerStateListener
    {
        void OnInstallReferrerSetupFinished(int responseCode);
        void OnInstallReferrerServiceDisconnected();
    }

    public abstract class InstallReferrerClient : Java.Lang.Object
    {
        public static Builder NewBuilder(global::Android.Content.Context context) => new Builder();

        public abstract void StartConnection(IInstallReferrerStateListener listener);

        public static class InstallReferrerResponse
        {
            public const int ServiceDisconnected = -1;
            public const int Ok = 0;
            public const int ServiceUnavailable = 1;
            public const int FeatureNotSupported = 2;
            public const int DeveloperError = 3;
        }

        public sealed class Builder : Java.Lang.Object
        {
            public InstallReferrerClient Build() => new Client();
        }

        sealed class Client : InstallReferrerClient
        {
            public override void StartConnection(IInstallReferrerStateListener listener)
                => new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper)
                    .Post(() => listener.OnInstallReferrerSetupFinished(InstallReferrerResponse.FeatureNotSupported));
        }
    }
}

namespace Xamarin.InstallReferrer
{
    // Namespace carrier (the app only has a `using` of it).
    internal static class NamespaceCarrier { }
}
