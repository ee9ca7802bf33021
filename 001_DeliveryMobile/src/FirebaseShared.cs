using System.Threading.Tasks;
using Android.Content;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    /// <summary>
    /// Синхронизация push-токена устройства с сервером
    /// </summary>
    public static class FirebaseShared
    {
        /// <summary>
        /// Отправляет на сервер новый push-токен (старый снимается). Без контекста (выход из профиля) токен
        /// только снимается с сервера для текущего телефона.
        /// </summary>
        public static async Task UpdatePushToken(Context context)
        {
            var tokenServer = AppSettings.PushTokenServer;
            if (context == null)
            {
                if (tokenServer.IsNotNull() && await DeliveryHelper.DeletePushTokenAsync(AppSettings.OwnerPhone, tokenServer))
                    AppSettings.PushTokenServer = string.Empty;
                return;
            }

            var token = await FirebaseHelper.GetTokenAsync();
            if (token.IsNull()) return;
            AppSettings.PushTokenLocal = token;
            if (token == tokenServer) return;

            if (await DeliveryHelper.UpdatePushTokenAsync(AppSettings.OwnerPhone, token, tokenServer.IsNotNull() ? tokenServer : null))
                AppSettings.PushTokenServer = token;
        }
    }
}
