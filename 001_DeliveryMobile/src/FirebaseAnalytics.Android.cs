/*
 * Wraps Firebase Analytics. Init takes an Application, gets the analytics instance and stores it
 * in AppDelegate.FirebaseInstance. NewEvent logs a named event with string parameters through that
 * instance. Both methods return false instead of throwing, so Init must succeed before NewEvent
 * can log anything.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using Android.Content;
using Android.App;
using Android.OS;

namespace DeliveryMobile
{
    public static class FirebaseAnalytics
    {
        public static bool Init(object context)
        {
            if (context == null)
                return false;

            // The context must be an Application, because any other type throws
            // InvalidCastException here, outside the try.
            Application application = (Application)context;

            try
            {
                AppDelegate.FirebaseInstance = global::Firebase.Analytics.FirebaseAnalytics.GetInstance(application);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool NewEvent(string eventName, IDictionary<string, string> paramList = null)
        {
            if (eventName == null)
                return false;

            var bundle = new Bundle();

            if (paramList != null)
            {
                foreach (var param in paramList)
                {
                    // Each dictionary pair becomes a string entry in the event bundle.
                    bundle.PutString(param.Key, param.Value);
                }
            }

            try
            {
                AppDelegate.FirebaseInstance.LogEvent(eventName, bundle);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
