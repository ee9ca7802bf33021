/*
 * Stores each incoming cloud-messaging broadcast as a local message. OnReceive passes the intent
 * extras to a fire-and-forget save, which converts them with
 * MyFirebaseMessagingService.GetMessageExtras, writes the result through
 * DatabaseHelper.AddMessageAsync and then raises a message-update event on AppDelegate.Sender.
 */
using Android.Content;
using Android.OS;
using System.Threading.Tasks;
using Android.App;
using DeliveryMobile.Extensions;
using System;

namespace DeliveryMobile
{
    /// <summary>
    /// The receiver is exported, but only senders that hold the messaging permission can deliver
    /// this broadcast.
    /// </summary>
    [BroadcastReceiver(Exported = true, Permission = "com.google.android.c2dm.permission.SEND"), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class BroadcastReceiverFirebase : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            SaveMessage(intent?.Extras);
        }

        private static async void SaveMessage(Bundle extras)
        {
            try
            {
                await SaveMessageAsync(extras);
            }
            catch 
            {
                return; 
            }
        }

        private static async Task SaveMessageAsync(Bundle extras)
        {
            if (extras == null)
            {
                return;
            }

            Message message = MyFirebaseMessagingService.GetMessageExtras(extras);
            // A null bundle or message stops here, so nothing is written and no update event is
            // raised.
            if (message == null)
            {
                return;
            }

            await DatabaseHelper.AddMessageAsync(message);

            AppDelegate.Sender?.RaiseEventMessageUpdate();
        }
    }

}
