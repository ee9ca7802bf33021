/*
 * Fetches news and review lists from an external JSON API. Each public method takes its path part
 * from AppConfig.External, and GetListAsync joins it to the base API URL, downloads the string and
 * deserializes it into a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Данные для страниц из внешней системы (otherAccountApiUrl конфигурации)
    /// </summary>
    public static class ApiOtherWorker
    {
        public static Task<List<News>> GetNewsListAsync()
        {
            return GetListAsync<News>(AppConfig.External?.OtherAccountNewsPartUrl);
        }

        public static Task<List<Review>> GetReviewListAsync()
        {
            return GetListAsync<Review>(AppConfig.External?.OtherAccountReviewPartUrl);
        }

        /// <summary>
        /// GET списка в JSON; без адреса в конфигурации - null
        /// </summary>
        private static async Task<List<T>> GetListAsync<T>(string partUrl)
        {
            var apiUrl = AppConfig.External?.OtherAccountApiUrl;
            if (apiUrl.IsNull() || partUrl.IsNull()) return null;

            using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
            // The parts are joined by plain concatenation, so any separating slash must be part of
            // the configured values. HTTP and JSON errors are not caught here and reach the
            // caller.
            var content = await client.GetStringAsync(apiUrl + partUrl);
            return JsonConvert.DeserializeObject<List<T>>(content);
        }
    }
}
