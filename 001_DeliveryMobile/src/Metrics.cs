/*
 * Forwards app analytics events to AppsFlyer and Firebase Analytics according to
 * AppConfig.External. Init starts whichever of those SDKs is configured. Each Event method packs
 * its arguments into a string dictionary and hands it to CallEvent. CallEvent stamps the local
 * time, optionally builds a log text, and sends the event to each enabled provider. Failures to
 * start or send are reported through ApiDeliveryWorker.SendError instead of being thrown.
 */
using System;
using System.Collections.Generic;
using DeliveryMobile.Extensions;

namespace DeliveryMobile {
    public static class Metrics {
        /// <summary>
        /// Does nothing when the external config is absent. AppsFlyer starts only when its dev key
        /// passes IsNotNull, and Firebase only when its flag is set. Each failed start is reported,
        /// and the AppsFlyer report includes the key.
        /// </summary>
        public static void Init(object context) {
            ConfigExternal configExternal = AppConfig.External;
            if (configExternal == null) {
                return;
            }

            if (configExternal.AppsFlyerDevKey.IsNotNull()) {
                if(!AppsFlyer.Init(context, configExternal.AppsFlyerDevKey)) {
                    ApiDeliveryWorker.SendError("Не удалось подключить модуль AppsFlyer", configExternal.AppsFlyerDevKey);
                }
            }

            if (configExternal.FirebaseAnalytics) {
                if(!FirebaseAnalytics.Init(context)) {
                    ApiDeliveryWorker.SendError("Не удалось подключить модуль Firebase.Analytics");
                }
            }
        }

        public static void EventInitApp() {
            CallEvent("dmEventInitApp");
        }

        public static void EventStartApp() {
            CallEvent("dmEventStartApp");
        }

        /// <summary>
        /// Every event carries phoneNumber except the two app lifecycle events. Those send only the
        /// dateTime that CallEvent adds.
        /// </summary>
        public static void EventLoginUser(string phoneNumber) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);

            CallEvent("dmEventLoginUser", param);
        }

        public static void EventGroupSelect(string phoneNumber, string groupName, string groupCode) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("groupName", groupName);
            param.AddParameter("groupCode", groupCode);

            CallEvent("dmEventGroupSelect", param);
        }

        public static void EventActionSelect(string phoneNumber, string actionName) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("actionName", actionName);

            CallEvent("dmEventActionSelect", param);
        }

        public static void EventProductSelect(string phoneNumber, string productName, string productCode) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("productName", productName);
            param.AddParameter("productCode", productCode);

            CallEvent("dmEventProductSelect", param);
        }

        public static void EventAddBasket(string phoneNumber, string productName, decimal productPrice) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("productName", productName);
            // Only this price is pre-formatted with ToCurrencyShortStr. The other sums and flags
            // go through AddParameter's decimal and bool overloads.
            param.AddParameter("productPrice", productPrice.ToCurrencyShortStr(true));

            CallEvent("dmEventAddBasket", param);
        }

        public static void EventCheckoutOrder(string phoneNumber, decimal orderFullSum) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("orderFullSum", orderFullSum);
            
            CallEvent("dmEventCheckoutOrder", param);
        }

        /// <summary>
        /// Sends the same eight parameters as EventSendOrder; only the event name differs.
        /// </summary>
        public static void EventSendOrderPrepare(string phoneNumber, string orderNumber, decimal orderFullSum, decimal orderDiscountSum, decimal orderBonusSum, bool isSelfService, string paymentTypeCode, bool isBonus) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("orderNumber", orderNumber);
            param.AddParameter("orderFullSum", orderFullSum);
            param.AddParameter("orderDiscountSum", orderDiscountSum);
            param.AddParameter("orderBonusSum", orderBonusSum);
            param.AddParameter("isSelfService", isSelfService);
            param.AddParameter("paymentTypeCode", paymentTypeCode);
            param.AddParameter("isBonus", isBonus);

            CallEvent("dmEventSendOrderPrepare", param);
        }

        public static void EventSendOrder(string phoneNumber, string orderNumber, decimal orderFullSum, decimal orderDiscountSum, decimal orderBonusSum, bool isSelfService, string paymentTypeCode, bool isBonus) {
            var param = new Dictionary<string, string>();
            param.AddParameter("phoneNumber", phoneNumber);
            param.AddParameter("orderNumber", orderNumber);
            param.AddParameter("orderFullSum", orderFullSum);
            param.AddParameter("orderDiscountSum", orderDiscountSum);
            param.AddParameter("orderBonusSum", orderBonusSum);
            param.AddParameter("isSelfService", isSelfService);
            param.AddParameter("paymentTypeCode", paymentTypeCode);
            param.AddParameter("isBonus", isBonus);

            CallEvent("dmEventSendOrder", param);
        }

        /// <summary>
        /// Provider enablement is read from the config on every call, not cached by Init. A config
        /// that is missing returns silently.
        /// </summary>
        private static void CallEvent(string eventName, Dictionary<string, string> param = null) {
            ConfigExternal configExternal = AppConfig.External;
            if (configExternal == null) {
                return;
            }

            // A Facebook app id alone keeps the method running, though only AppsFlyer and Firebase
            // receive the event below.
            bool isEnableFacebook = AppConfig.FacebookAppId.IsNotNull();
            bool isEnableAppsFlyer = configExternal.AppsFlyerDevKey.IsNotNull();
            bool isEnableFirebase = configExternal.FirebaseAnalytics;

            if (!isEnableFirebase && !isEnableFacebook && !isEnableAppsFlyer) {
                return;
            }

            // A dictionary passed in is modified in place when dateTime is added. Every Event
            // method here builds a fresh one, so nothing is shared between events.
            if (param == null) {
                param = new Dictionary<string, string>();
            }

            // Local time as day.month.year hour:minute:second with a 24-hour clock, added after
            // the event's own parameters.
            param.AddParameter("dateTime", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));

            string log = String.Empty;
            // With full logging on, each pair becomes key:value, and ", " goes before a pair
            // whenever the text so far passes IsNotNull. Example: phoneNumber p plus dateTime t
            // gives "phoneNumber:p, dateTime:t". The text is used only in error reports.
            if (configExternal.LoggingFullEnable) {
                foreach (var pair in param) {
                    if (log.IsNotNull()) {
                        log += ", ";
                    }

                    log += String.Format("{0}:{1}", pair.Key, pair.Value);
                }
            }

            if (isEnableAppsFlyer) {
                if (!AppsFlyer.NewEvent(eventName, param)) {
                    // An AppsFlyer failure reports the dev key together with the log, which stays
                    // empty unless full logging is on.
                    ApiDeliveryWorker.SendError(String.Format("Не удалось сгенерировать событие '{0}' AppsFlyer", eventName), AppConfig.External.AppsFlyerDevKey, log);
                }
            }

            if (isEnableFirebase) {
                if (!FirebaseAnalytics.NewEvent(eventName, param)) {
                    // A Firebase failure reports only the event name and the log.
                    ApiDeliveryWorker.SendError(String.Format("Не удалось сгенерировать событие '{0}' Firebase", eventName), log);
                }
            }
        }
    }
}
