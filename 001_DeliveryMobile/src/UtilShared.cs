using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    /// <summary>
    /// Общие функции: подпись запросов, время, Base64, загрузка изображений, ссылки обновления.
    /// </summary>
    public static class UtilShared
    {
        /// <summary>
        /// Текущее время Unix в секундах (с долями)
        /// </summary>
        public static double GetUnixTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000d;
        }

        /// <summary>
        /// Подпись строки: Base64(HMACSHA256(key, json))
        /// </summary>
        public static string SignString(string key, string json)
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(json ?? string.Empty)));
        }

        /// <summary>
        /// Подпись запроса: строка заголовков (метод, url без схемы, версия подписи) и тело, ключ Secret.Sign
        /// </summary>
        public static string SignRequest(string headers, string data = null)
        {
            return SignString(Secret.Sign, headers + (data ?? string.Empty));
        }

        /// <summary>
        /// Проверка подписи ответа по строке заголовков запроса и телу ответа
        /// </summary>
        public static bool CheckSignature(string reqHeaders, string content, string signature)
        {
            return signature.IsNotNull() && SignRequest(reqHeaders, content) == signature;
        }

        public static string Base64Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        public static string ReverseString(string str)
        {
            return str == null ? null : new string(str.Reverse().ToArray());
        }

        /// <summary>
        /// Распаковка JSON из zip-архива в Base64 (первый файл архива)
        /// </summary>
        public static async Task<string> ExtractJsonFromZipBase64Async(string data)
        {
            using var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(data)), ZipArchiveMode.Read);
            var entry = zip.Entries.FirstOrDefault();
            if (entry == null) return null;
            using var reader = new StreamReader(entry.Open(), Encoding.UTF8);
            return await reader.ReadToEndAsync();
        }

        /// <summary>
        /// Загрузка изображения по url (сохраняет вызывающий). Ошибка загрузки - исключение.
        /// </summary>
        public static async Task<byte[]> GetImage(string url, string name)
        {
            if (url.IsNull()) return null;
            using var client = new HttpClientCustom(AppSettings.Delivery.RequestTimeout);
            return await client.GetByteArrayAsync(url);
        }

        /// <summary>
        /// JSON по умолчанию из Assets приложения; нет файла - пустой объект
        /// </summary>
        public static string GetJsonDefault(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            return File.Exists(path) ? File.ReadAllText(path) : "{}";
        }

        public static string GetUpdateLink(AppStoreType appStore)
        {
            var config = AppConfig.External;
            return appStore switch
            {
                AppStoreType.GooglePlay => config?.UpdateLinkGooglePlay,
                AppStoreType.AppGallery => config?.UpdateLinkAppGallery,
                AppStoreType.AppStore => config?.UpdateLinkIos,
                _ => null
            };
        }

        public static int GetUpdateMinBuild(AppStoreType appStore)
        {
            var config = AppConfig.External;
            return appStore switch
            {
                AppStoreType.GooglePlay => config?.UpdateMinBuildGooglePlay ?? 0,
                AppStoreType.AppGallery => config?.UpdateMinBuildAppGallery ?? 0,
                AppStoreType.AppStore => config?.UpdateMinBuildIos ?? 0,
                _ => 0
            };
        }

        public static int GetUpdateMinBuildRecommended(AppStoreType appStore)
        {
            var config = AppConfig.External;
            return appStore switch
            {
                AppStoreType.GooglePlay => config?.UpdateMinBuildGooglePlayRecommended ?? 0,
                AppStoreType.AppGallery => config?.UpdateMinBuildAppGalleryRecommended ?? 0,
                AppStoreType.AppStore => config?.UpdateMinBuildIosRecommended ?? 0,
                _ => 0
            };
        }
    }
}
