using System.Collections.Generic;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Linq;
using System.Net.Http.Headers;
using Android.Util;
using DeliveryMobile.Extensions;
using SQLite;


namespace DeliveryMobile
{
    #region                                Запрос с шифрованием

    public static partial class ApiDeliveryWorker
    {
        public static partial class Bonus
        {
            /// <summary>
            /// ShortCode is sent only when the order already exists; if it is left null, the order
            /// is treated as one still being placed.
            /// </summary>
            public class CheckinOrderRequest : Request
            {

                /// <summary>
                /// Номер телефона клиента в формате +7хххххххххх
                /// </summary>
                /// <example>+70000000000</example>
                [JsonProperty("phone")]
                public string Phone { get; set; }

                /// <summary>
                /// Если заказ уже создан в доставке, используем Код (Гид) Заказа
                /// Так система может понять, что опрос идет по заказу, который уже сохранен в базу, и обработать его как-то иначе,
                /// чем заказ который только начали оформлять (по существующему заказу могли начислять бонусы, например)
                /// Если заказа пока нет, то нечего и передавать
                /// </summary>
                [JsonProperty("shortCode")]
                public string ShortCode { get; set; }
            }

            public class CheckinOrderResponse
            {

                /// <summary>
                /// Код ошибки
                /// </summary>
                /// <example>0</example>
                [JsonProperty("errorCode", Required = Required.Always)]
                public ErrorCode ErrorCode { get; set; }

                /// <summary>
                /// Сообщение об ошибке
                /// </summary>
                [JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

             
                /// <summary>
                /// Уникальный код заказа
                /// </summary>
                [JsonProperty("number")]
                public string Number { get; set; }

           
                /// <summary>
                /// Дополнительная информация для отображения пользователю, если текст есть
                /// </summary>
                /// <example>Если текст есть, то нужно его вывести в клиент во время отображения диалога создания заказа (в сводной информации). Если текста нет, то выводить не нужно.</example>
                [JsonProperty("displayMessage")]
                public string DisplayMessage { get; set; }

                /// <summary>
                /// This follows the same rules as the other signed Create methods: null on bad
                /// input or a parse failure, and a signature check only when ErrorCode is Success.
                /// </summary>
                public static CheckinOrderResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                    {
                        return null;
                    }

                    try
                    {
                        CheckinOrderResponse response = JsonConvert.DeserializeObject<CheckinOrderResponse>(content);
                        if (response.ErrorCode == ErrorCode.Success)
                        {
                            // A missing Signature header makes GetValues throw, which ends in the
                            // catch and a null return, so success responses without a signature
                            // are dropped.
                            var signature = headers?.GetValues("Signature")?.FirstOrDefault(); // х.з как этот заголовок обычно называется, вроде всегда большими?
                            if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                            {
                                return null;
                            }
                        }
                        return response;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            public class GetBonusTransactionResponse
            {

                /// <summary>
                /// Код ошибки
                /// </summary>
                /// <example>0</example>
                [JsonProperty("errorCode", Required = Required.Always)]
                public ErrorCode ErrorCode { get; set; }

                /// <summary>
                /// Сообщение об ошибке
                /// </summary>
                [JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                /// <summary>
                /// Список бонусных транзакций
                /// </summary>
                [JsonProperty("bonusTransactionList")]
                public List<BonusTransaction> BonusTransactionList { get; set; }
             

                /// <summary>
                /// This variant has no signature check; it returns null only for empty content or
                /// JSON that cannot be parsed.
                /// </summary>
                public static GetBonusTransactionResponse Create(string content)
                {
                    if(content.IsNull())
                    {
                        return null;
                    }

                    try
                    {
                        return JsonConvert.DeserializeObject<GetBonusTransactionResponse>(content);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        
       
    }

    #endregion

    #region                               Ответ с шифрованием

    public static partial class ApiDeliveryWorker
    {
        public static partial class Bonus
        {          
            public class GetBonusTransactionEncryptResponse
            {
                /// <summary>
                /// Код ошибки
                /// </summary>
                /// <example>0</example>
                [JsonProperty("errorCode", Required = Required.Always)]
                public ErrorCode ErrorCode { get; set; }

                /// <summary>
                /// Сообщение об ошибке
                /// </summary>
                [JsonProperty("errorMessage")]
                public string ErrorMessage { get; set; }

                /// <summary>
                /// Зашифрованный ключом AES и представленный в формате Base64 результат исполнения запроса (тело запроса, возвращаемое без шифрования, отличается только телом, 
                /// у незашифрованного тела в json-имена полей первая буква в в нижнем регистре, при шифровании тела внутри зашифрованной строки в json-имена полей начинаются с заглавной буквы).
                /// Значение AES-ключа необходимо передать в заголовке решарсу при каждом запросе.
                /// </summary>
                [JsonProperty("data")]
                public string Data { get; set; }

                /// <summary>
                /// Null is returned when the input is missing, when parsing fails, or when a
                /// Success response carries a signature that does not match; error responses are
                /// passed on unchecked. Data is not decrypted here.
                /// </summary>
                public static GetBonusTransactionEncryptResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
                {
                    if (content.IsNull() || requestHeaders.IsNull() || headers == null)
                    {
                        return null;
                    }

                    try
                    {
                        GetBonusTransactionEncryptResponse response = JsonConvert.DeserializeObject<GetBonusTransactionEncryptResponse>(content);
                        if (response.ErrorCode == ErrorCode.Success)
                        {
                            var signature = headers?.GetValues("Signature")?.FirstOrDefault(); // х.з как этот заголовок обычно называется, вроде всегда большими?
                            if (!UtilShared.CheckSignature(requestHeaders, content, signature))
                            {
                                return null;
                            }
                        }
                        return response;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }       
        }
    }

    #endregion
}
