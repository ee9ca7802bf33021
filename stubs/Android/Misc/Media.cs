// Stand-in of Android.Media (no Android runs here): the default sound URIs.
using System;

namespace Android.Media
{
    [Flags]
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => type switch
        {
            RingtoneType.Ringtone => Android.Net.Uri.Parse("content://settings/system/ringtone"),
            RingtoneType.Notification => Android.Net.Uri.Parse("content://settings/system/notification_sound"),
            RingtoneType.Alarm => Android.Net.Uri.Parse("content://settings/system/alarm_alert"),
            _ => null,
        };
    }
}
