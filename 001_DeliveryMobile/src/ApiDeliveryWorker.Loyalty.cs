using System.Collections.Generic;
using Newtonsoft.Json;
using System.Web;
using DeliveryMobile.Extensions;
using System.Net.Http.Headers;
using System.Linq;
using Android.Util;

namespace DeliveryMobile
{
    public static partial class ApiDeliveryWorker
    {
        public static partial class Bonus
        {
            /// <summary>
            /// Members take the default numbering from zero in declaration order, so inserting or
            /// reordering entries changes the integer value of every later member.
            /// </summary>
            public enum ActivationType
            {
                Dynamic,
                Sms,
                IncomingCall,
                OutgoingCall,
                Push,
                HaveCode,
				Telegram
            }
            /// <summary>
            /// String names for the activation methods; each constant is the lowercase form of the
            /// matching ActivationType member name.
            /// </summary>
            public struct ActivationTypeName
            {
                public const string Dynamic = "dynamic";
                public const string Sms = "sms";
                public const string IncomingCall = "incomingcall";
                public const string OutgoingCall = "outgoingcall";
                public const string Push = "push";
                public const string HaveCode = "havecode";
                public const string Telegram = "telegram";
            }



            /// <summary>
            /// Only Success, NotAuthorization, AuthNeedUpdate and AuthError have the same integers
            /// here as in ErrorCode; a value read against one enum cannot be assumed to mean the
            /// same thing in the other without checking the number.
            /// </summary>
            public enum ErrorCode1
            {
                Success,
                /// <summary>
                /// Зарезервировано для обратной совместимости
                /// </summary>
                Error,
                NotAuthorization,
                ///<summary>Текущая версия API устарела. Необходимо обновиться до последней версии</summary>
                AuthNeedUpdate = 3, // note: коллизия с ErrorCode
                AuthError = 9999
            }

            public partial class CheckinResultResponse
            {
                /// <summary>
                /// Returns null for empty content or for JSON that cannot be parsed, so callers
                /// must treat null as an unusable response rather than expecting an exception.
                /// </summary>
                public static CheckinResultResponse Create(string content)
                {
                    if(content.IsNull())
                    {
                        return null;
                    }

                    try
                    {
                        return JsonConvert.DeserializeObject<CheckinResultResponse>(content);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }


            /// <summary>
            /// Holds one entry per loyalty program; the list may be absent, so callers should
            /// handle null.
            /// </summary>
            public class LoyaltyResult
            {
                /// <summary>
                /// Перечень результатов расчета по каждой программе лояльности
                /// </summary>
                [JsonProperty("programResults")]
                public List<LoyaltyProgramResult> ProgramResults { get; set; }
            }

            public class LoyaltyProgramResult
            {
                /// <summary>
                /// Идентификатор программы Лояльности
                /// </summary>
                [JsonProperty("programId")]
                public System.Guid? ProgramId { get; set; }

                /// <summary>
                /// Наименование программы Лояльности
                /// </summary>
                [JsonProperty("name")]
                public string Name { get; set; }

                /// <summary>
                /// Перечень примененных скидок
                /// </summary>
                [JsonProperty("discounts")]
                public List<DiscountOperation> Discounts { get; set; }

                /// <summary>
                /// Перечень предложений для апсейла(допродаж)
                /// </summary>
                [JsonProperty("upsales")]
                public List<Upsale> Upsales { get; set; }

                /// <summary>
                /// Перечень наборов бесплатных товаров
                /// </summary>
                [JsonProperty("freeProducts")]
                public List<FreeProductsGroup> FreeProducts { get; set; }
            }

            /// <summary>
            /// DiscountSum is subtracted from the order line's sum, for example a line of 500 with
            /// DiscountSum 150 is charged 350. Lines with no discount entry are charged at full
            /// price.
            /// </summary>
            public class DiscountOperation
            {
                /// <summary>
                /// Привязанный Id позиции товара из заказа
                /// </summary>
                [JsonProperty("orderItemId")]
                public System.Guid? OrderItemId { get; set; }

                /// <summary>
                /// Код товара в Номенклатурной Базе
                /// </summary>
                [JsonProperty("productCode")]
                public string ProductCode { get; set; }

                /// <summary>
                /// Наименование товара в Номенклатурной Базе
                /// </summary>
                [JsonProperty("productName")]
                public string ProductName { get; set; }

                /// <summary>
                /// Сумма, которая позволяет получить позицию товара из Заказа со скидкой. 
                /// Данное значение необходимо вычесть из суммы позиции товара из Заказа.
                /// Все остальные позиции Заказа считаются по полной цене! 
                /// Если позиция товара возвращается с суммой 0, то товар надо считать бесплатным.
                /// </summary>
                [JsonProperty("discountSum")]
                public decimal DiscountSum { get; set; }

                /// <summary>
                /// Комментарий к скидке, для вывода в чеке
                /// </summary>
                [JsonProperty("comment")]
                public string Comment { get; set; }

            }

            public class Upsale
            {
                /// <summary>
                /// Привязанный Id действия (ответного сценария, условного правила)
                /// </summary>
                [JsonProperty("sourceActionId")]
                public System.Guid? SourceActionId { get; set; }

                /// <summary>
                /// Текст предложения о допродаже
                /// </summary>
                [JsonProperty("suggestionText")]
                public string SuggestionText { get; set; }

                /// <summary>
                /// Список уникальных кодов товаров из Номенклатурной Базы, которые можно добавить к Заказу с учетом весового шага
                /// </summary>
                [JsonProperty("productCodes")]
                public List<string> ProductCodes { get; set; }
            }

            public class FreeProductsGroup
            {
                /// <summary>
                /// Привязанный Id действия (ответного сценария, условного правила)
                /// </summary>
                [JsonProperty("sourceActionId")]
                public System.Guid? SourceActionId { get; set; }

                /// <summary>
                /// Описание группы бесплатных товаров для пользователя
                /// </summary>
                [JsonProperty("descriptionForUser")]
                public string DescriptionForUser { get; set; }

                /// <summary>
                /// Список уникальных кодов товаров из Номенклатурной Базы, которые можно добавить к Заказу как бесплатные
                /// </summary>
                [JsonProperty("productCodes")]
                public List<string> ProductCodes { get; set; }
            }

            public class CheckinResultEncryptResponse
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
                /// Null is returned for empty content, missing request headers, missing response
                /// headers, a failed parse, or a successful response whose signature does not
                /// match. Error responses are returned without a signature check so that the caller
                /// can still read the error code.
                /// </summary>
                public static CheckinResultEncryptResponse Create(string content, string requestHeaders, HttpResponseHeaders headers)
                {
                    if(content.IsNull() || requestHeaders.IsNull() || headers == null)
                    {
                        return null;
                    }

                    try
                    {
                        // With a required errorCode, a body that lacks this field throws while it
                        // is being read and ends up as null in the catch below.
                        CheckinResultEncryptResponse response = JsonConvert.DeserializeObject<CheckinResultEncryptResponse>(content);
                        if(response.ErrorCode == ErrorCode.Success)
                        {
                            // GetValues throws when the header is missing; that exception is also
                            // turned into a null return by the catch.
                            var signature = headers?.GetValues("Signature")?.FirstOrDefault(); // х.з как этот заголовок обычно называется, вроде всегда большими?
                            // The signature covers the raw content string, so the check has to use
                            // the exact text that was received and not a re-serialized object.
                            if(!UtilShared.CheckSignature(requestHeaders, content, signature))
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

        /// <summary>
        /// These numeric values are read from the server's errorCode field, so each number must
        /// stay as it is. RateLimit reuses the HTTP status number 429.
        /// </summary>
        public enum ErrorCode
        {
            Success = 0,
            Error = 1,
            NotAuthorization = 2,
            AuthNeedUpdate = 3,
            Fail = 4,
            AuthError = 9999,
            RateLimit = 429
        }

        /// <summary>
        /// Order states are read from the server by number, so the values are fixed and must not be
        /// renumbered.
        /// </summary>
        public enum State
        {
            Register = 0,
            New = 1,
            Cooking = 2,
            OnWay = 3,
            Completed = 4,
            Canceled = 5,
            Processing = 6,
            Fail = 7
        }
    }
}
