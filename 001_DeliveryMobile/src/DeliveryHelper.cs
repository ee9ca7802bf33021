using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Web;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Util;
using Newtonsoft.Json;
using Com.Appsflyer;

namespace DeliveryMobile
{
    /// <summary>
    /// Используется для вызова DeliveryApp методов, может использоваться до инициализации DeliveryApp
    /// </summary>
    public abstract class DeliveryHelper
    {
        /// <summary>
        /// Обновление push-токена
        /// </summary>
        /// <param name="phone">Отдаём клиентский телефон</param>
        /// <param name="addToken">Добавляем push-токен на сервере</param>
        /// <param name="removeToken">Удаляем токен на сервере</param>
        /// <returns></returns>
        public static async Task<bool> UpdatePushTokenAsync(string phone, string addToken, string removeToken = null)
        {
            // Without the loaded external config the server cannot be reached, so no call is made
            // and false is returned.
            if (AppConfig.External == null)
                return false;
            return await ApiDeliveryWorker.UpdatePushTokenAsync(phone, addToken, removeToken);
        }

        /// <summary>
        /// Удаление push-токена
        /// </summary>
        /// <param name="phone">Отдаём клиентский телефон</param>
        /// <param name="removeToken">Удаляем токен на сервере</param>
        /// <returns></returns>
        public static async Task<bool> DeletePushTokenAsync(string phone, string removeToken)
        {
            // A null add token makes the shared update call only remove the token on the server.
            if (AppConfig.External == null)
                return false;
            // This reuses the update call with nothing to add rather than calling a separate
            // delete endpoint.
            return await ApiDeliveryWorker.UpdatePushTokenAsync(phone, null, removeToken);
        }
    }
}
