// Stand-in of Google Play services' Android.Gms.Common (no Android runs here): the stand-in device
// has Play services, so availability answers Success.
namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public const int GooglePlayServicesVersionCode = 12451000;

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        // A device or test may take Play services away (answers ServiceMissing then).
        public static bool DeviceHasPlayServices { get; set; } = true;

        public virtual int IsGooglePlayServicesAvailable(Android.Content.Context context)
            => DeviceHasPlayServices ? ConnectionResult.Success : ConnectionResult.ServiceMissing;
    }

    public class GooglePlayServicesUtil : Java.Lang.Object
    {
        public static int GooglePlayServicesVersionCode => GoogleApiAvailability.GooglePlayServicesVersionCode;
    }
}

namespace Android.Gms.Common.Apis
{
    // The status a failed Play services call carries (here: the Google Pay request's error).
    public class Statuses : Java.Lang.Object
    {
        public Statuses(int statusCode, string statusMessage = null)
        {
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }

        public int StatusCode { get; }
        public string StatusMessage { get; }
        public bool IsSuccess => StatusCode == 0;
    }

    public class ApiException : Java.Lang.Exception
    {
        public ApiException(Statuses status) : base(status.StatusCode + ": " + status.StatusMessage)
        {
            Status = status;
        }

        public Statuses Status { get; }
        public int StatusCode => Status.StatusCode;
    }
}
