/*
 * Wraps the AppsFlyer SDK singleton in static helpers that report failure by returning false, or
 * by doing nothing, instead of throwing. Init must run first. It sets up the SDK with the dev key,
 * turns on user anonymization, starts tracking, and then forwards any stored push token as the
 * uninstall token. NewEvent logs through AppDelegate.Sender. UpdateToken falls back to that
 * sender's application context when no context is given.
 */
using System.Collections.Generic;
using Android.App;
using DeliveryMobile.Extensions;
using Com.Appsflyer;
using Java.Lang;
using Object = Java.Lang.Object;

namespace DeliveryMobile
{
    public static class AppsFlyer
    {
        public static bool Init(object context, string devKey)
        {
            if ((context == null) || (devKey == null)) return false;
            // The context must be an Application. The cast sits outside the try block, so any
            // other type throws here instead of returning false.
            var application = (Application)context;
            
            try
            {
                AppsFlyerLib.Instance.Init(devKey, null, application);
                AppsFlyerLib.Instance.AnonymizeUser(true);
                AppsFlyerLib.Instance.Start(application, devKey);
                
                // A push token saved earlier is registered right after start, so uninstall
                // tracking works without waiting for a fresh token.
                if(AppSettings.PushTokenLocal.IsNotNull()) UpdateToken(application, AppSettings.PushTokenLocal);
            }
            catch
            {
                return false;
            }

            return true;
        }
        
        public static void UpdateToken(object context, string token)
        {
            try
            {
                // A null context falls back to the sender's application context. Any failure,
                // including a failed cast, is silently ignored.
                AppsFlyerLib.Instance.UpdateServerUninstallToken((Application)(context ?? AppDelegate.Sender?.ApplicationContext), token);
            }
            catch
            {
            }
        }
        
        public static bool NewEvent(string eventName, Dictionary<string, string> paramList)
        {
            if (eventName == null) return false;
            
            var mapParamList = new Dictionary<string, Object>();
            // Each string value is cast to a Java object so the map matches the type LogEvent
            // expects.
            foreach(var item in paramList) mapParamList.Add(item.Key, (Object)item.Value);

            try
            {
                AppsFlyerLib.Instance.LogEvent(AppDelegate.Sender, eventName, mapParamList);
            }
            catch
            {
                return false;
            }
              
            return true;
        }
    }
}
