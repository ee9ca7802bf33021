/*
 * Wraps the Firebase Messaging instance. GetTokenAsync turns the registration token into a string
 * and returns null when fetching it throws. The topic methods pass the topic name straight through
 * and do not wait on the task they start.
 */
using Android.OS;
using System.Threading.Tasks;
using Firebase.Messaging;
using Android.Gms.Extensions;

namespace DeliveryMobile
{
    public static class FirebaseHelper
    {
        public static async Task<string> GetTokenAsync()
        {
            try
            {
                return (await FirebaseMessaging.Instance.GetToken()).ToString();
            }
            catch
            {
            }
            return null;
        }

        public static void SubscribeToTopic(string topic)
        {
            FirebaseMessaging.Instance.SubscribeToTopic(topic);
        }

        public static void UnsubscribeFromTopic(string topic)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
        }
    }
}
