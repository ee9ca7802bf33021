// Stand-in of Firebase Cloud Messaging (Firebase.Messaging; no Android runs here): a push token
// per device and the messages the device delivers. Stand-in hooks: FirebaseMessaging.DeviceToken
// (settable), FirebaseMessaging.Topics, and RemoteMessage's public constructor for a delivery
// (the device creates the app's FirebaseMessagingService and calls OnMessageReceived/OnNewToken).
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        static string _deviceToken;

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        // The device's registration token, made on first use (a device may set its own).
        public static string DeviceToken
        {
            get => _deviceToken ??= Guid.NewGuid().ToString("N") + ":APA91b" + Guid.NewGuid().ToString("N");
            set => _deviceToken = value;
        }

        public static ISet<string> Topics { get; } = new HashSet<string>();

        public Android.Gms.Tasks.Task GetToken() => Android.Gms.Tasks.Tasks.ForResult(DeviceToken);

        public Android.Gms.Tasks.Task SubscribeToTopic(string topic)
        {
            lock (Topics)
                Topics.Add(topic);
            return Android.Gms.Tasks.Tasks.ForResult(null);
        }

        public Android.Gms.Tasks.Task UnsubscribeFromTopic(string topic)
        {
            lock (Topics)
                Topics.Remove(topic);
            return Android.Gms.Tasks.Tasks.ForResult(null);
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Notification _notification;

        // A delivered message: its data payload and, if it has one, its notification part.
        public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            _notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _notification;

        public sealed class Notification : Java.Lang.Object
        {
            public Notification(string title, string body, string tag = null, string icon = null, string sound = null)
            {
                Title = title;
                Body = body;
                Tag = tag;
                Icon = icon;
                Sound = sound;
            }

            public string Title { get; }
            public string Body { get; }
            public string Tag { get; }
            public string Icon { get; }
            public string Sound { get; }
        }
    }
}
