/*
 * Turns incoming Firebase messages into Android notifications and parses notification extras back
 * into Message records. OnMessageReceived sends each message to SendNotification, which either
 * raises an auth-confirm code event or posts a notification whose tap intent opens TabHostForm
 * with the payload fields as string extras. GetMessageExtras reads the same extra keys from a
 * Bundle, as BroadcastReceiverFirebase uses it, so the key names in both places must stay in step.
 * New tokens are forwarded to FirebaseShared.
 */
using System.Linq;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Media;
using Firebase.Messaging;
using DeliveryMobile.Extensions;
using System;

namespace DeliveryMobile
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Runs when Firebase issues a new registration token and hands the application context to
        // the shared token update. The catch keeps an exception from escaping this async void
        // override, where no caller could observe it.
        public override async void OnNewToken(string p0)
        {
            try
            {
                base.OnNewToken(p0);
                await FirebaseShared.UpdatePushToken(ApplicationContext);
            }
            catch 
            { 
                return; 
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            SendNotification(message);
        }
        private void SendNotification(RemoteMessage message)
        {
            try
            {
                // Messages without a notification payload, such as data-only ones, are dropped
                // here, so neither the auth-code path nor the notification below sees them.
                if (message?.GetNotification() == null)
                {
                    return;
                }

                string type;
                // A missing or empty type becomes an empty string, so the comparison below needs
                // no null check. The other data fields below follow the same pattern.
                if (!message.Data.TryGetValue("type", out type) || string.IsNullOrEmpty(type))
                {
                    type = string.Empty;
                }

                // An authconfirm message, matched in any letter case, is consumed without a
                // notification: its code goes to the auth-confirm event, and without a non-empty
                // code the message is ignored.
                if (type.Equals("authconfirm", StringComparison.CurrentCultureIgnoreCase))
                {
                    string code;
                    if (!message.Data.TryGetValue("code", out code) || string.IsNullOrEmpty(code))
                    {
                        return;
                    }

                    AppDelegate.Sender?.RaiseEventReceiveAuthConfirmCode(code);
                    return;
                }

                // The data-payload title and body win over the notification payload's own. For
                // example, an empty data title with a notification title of "Ready" gives "Ready".
                string title;
                if (!message.Data.TryGetValue("title", out title) || string.IsNullOrEmpty(title))
                {
                    title = message.GetNotification()?.Title ?? string.Empty;
                }

                string body;
                if (!message.Data.TryGetValue("body", out body) || string.IsNullOrEmpty(body))
                {
                    body = message.GetNotification()?.Body ?? string.Empty;
                }
                string date;
                if (!message.Data.TryGetValue("date", out date) || string.IsNullOrEmpty(date))
                {
                    date = string.Empty;
                }
                string orderId;
                if (!message.Data.TryGetValue("orderId", out orderId) || string.IsNullOrEmpty(orderId))
                {
                    orderId = string.Empty;
                }
                string id;
                if (!message.Data.TryGetValue("id", out id) || string.IsNullOrEmpty(id))
                {
                    id = string.Empty;
                }
                string orderState;
                if (!message.Data.TryGetValue("orderState", out orderState) || string.IsNullOrEmpty(orderState))
                {
                    orderState = string.Empty;
                }
                string orderStatus;
                if (!message.Data.TryGetValue("orderStatus", out orderStatus) || string.IsNullOrEmpty(orderStatus))
                {
                    orderStatus = string.Empty;
                }
                string url;
                if (!message.Data.TryGetValue("url", out url) || string.IsNullOrEmpty(url))
                {
                    url = string.Empty;
                }

                // The tag may be null. Together with id 0 it names the notification slot, so a
                // later message with the same tag replaces the earlier alert instead of adding
                // one.
                string tag = message.GetNotification()?.Tag;

                var intent = new Intent(this, typeof(TabHostForm));
                // If a TabHostForm is already on top of the task, ClearTop with SingleTop sends
                // the tap to that instance instead of stacking a new one, and removes any
                // activities above it.
                intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                // Every field, orderState included, goes out as a string. This is why
                // GetMessageExtras tries a string parse before it reads an int.
                intent.PutExtra("title", title);
                intent.PutExtra("body", body);
                intent.PutExtra("date", date);
                intent.PutExtra("type", type);
                intent.PutExtra("orderId", orderId);
                intent.PutExtra("id", id);
                intent.PutExtra("orderState", orderState);
                intent.PutExtra("orderStatus", orderStatus);
                intent.PutExtra("url", url);

                PendingIntent pendingIntent = null;
                // The request code follows the tag, as the notification slot below does, so with
                // UpdateCurrent a new alert overwrites only the extras of the alert it replaces.
                int requestCode = tag?.GetHashCode() ?? 0;
                // From API 31 a pending intent must state its mutability, so Immutable is added
                // there. Older versions get UpdateCurrent alone.
                if ((int)Build.VERSION.SdkInt >= 31)
                {
                    pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
                }
                else
                {
                    pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.UpdateCurrent);
                }

                var notificationManager = NotificationManager.FromContext(this);

                Notification.Builder notificationBuilder = null;

                // From API 26 a notification needs a channel. Creating the default channel again
                // on each message does no harm, because creating an existing channel id only
                // updates it.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    notificationManager.CreateNotificationChannel(new NotificationChannel(@"default", "Уведомления", NotificationImportance.Default));
                    notificationBuilder = new Notification.Builder(this, "default");
                }
                else
                {
                    #pragma warning disable CS0618 // Type or member is obsolete
                    notificationBuilder = GetNotificationBuilderObsolete(message);
                    #pragma warning restore CS0618 // Type or member is obsolete
                }
                notificationBuilder.SetSmallIcon(Resource.Drawable.icon);
                notificationBuilder.SetContentTitle(title);
                notificationBuilder.SetContentText(body);
                notificationBuilder.SetAutoCancel(true);
                notificationBuilder.SetContentIntent(pendingIntent);

                // A named icon in the payload replaces the app icon. The name is looked up among
                // this package's mipmap resources.
                if (!string.IsNullOrEmpty(message.GetNotification().Icon))
                {
                    notificationBuilder.SetSmallIcon(Resources.GetIdentifier(message.GetNotification().Icon, "mipmap", PackageName));
                }

                notificationManager.Notify(tag, 0, notificationBuilder.Build());
            }
            catch (Exception ex)
            {
                // On any failure the data payload is flattened into "key: value" lines, pairing
                // keys and values by list position. These lines are sent with the exception
                // message through ApiDeliveryWorker.SendError.
                string data = string.Empty;
                if (message?.Data?.Keys?.Count > 0)
                {
                    for (int i = 0; i < message.Data.Keys.Count; i++)
                    {
                        data += string.Format("{0}{1}: {2}", data.IsNotNull() ? "\n" : "", message.Data.Keys.ToList()[i], message.Data.Values.ToList()[i]);
                    }
                }
                ApiDeliveryWorker.SendError("Ошибка обработки push-уведомления", new[] { "SendNotification", data, ex.Message });
            }
        }

        // Builder for versions before channels existed. The system default notification sound is
        // set only when the payload's sound equals "default" in any letter case. Any other sound
        // name sets no sound.
        [Obsolete]
        private Notification.Builder GetNotificationBuilderObsolete(RemoteMessage message)
        {
            var notificationBuilder = new Notification.Builder(this);

            if (!string.IsNullOrEmpty(message.GetNotification().Sound) && message.GetNotification().Sound.ToLower() == "default".ToLower())
            {
                notificationBuilder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
            }

            return notificationBuilder;
        }

        // Builds a Message from bundle extras, or returns null for a null bundle. Type starts as
        // news and Date as now, and each is replaced only when its extra is present and, for the
        // date, parses. OrderState first parses the string extra as an enum name or number.
        // Failing that, it reads an int extra, which a Bundle returns as 0 when the key is absent
        // or holds a string, so an unparsable state maps to the enum's zero value. OrderId and Id
        // stay unset unless they parse as GUIDs.
        public static Message GetMessageExtras(Bundle extras)
        {
            if (extras == null)
            {
                return null;
            }

            Message message = new Message();
            message.Type = "news";
            message.Date = DateTime.Now;
            message.Title = extras.GetString("title");
            message.Body = extras.GetString("body");
            message.OrderState = Enum.TryParse(extras.GetString("orderState"), out ApiDeliveryWorker.State orderState) ? orderState : (ApiDeliveryWorker.State)extras.GetInt("orderState");
            message.OrderStatus = extras.GetString("orderStatus");
            message.Url = extras.GetString("url");

            string value = extras.GetString("type");
            if (value.IsNotNull())
            {
                message.Type = value;
            }
            value = extras.GetString("date");
            if (value.IsNotNull() && DateTime.TryParse(value, out DateTime dateValue))
            {
                message.Date = dateValue;
            }
            value = extras.GetString("orderId");
            if (value.IsNotNull() && Guid.TryParse(value, out Guid uidValue))
            {
                message.OrderId = uidValue;
            }
            value = extras.GetString("id");
            if (value.IsNotNull() && Guid.TryParse(value, out uidValue))
            {
                message.Id = uidValue;
            }

            return message;
        }
    }

}
