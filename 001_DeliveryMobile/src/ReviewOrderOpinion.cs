using System;
using System.Collections.Generic;
using static DeliveryMobile.ApiDeliveryWorker;
using Newtonsoft.Json;
namespace DeliveryMobile
{
    /// <summary>
    /// Review request; marks come in through the constructor and the remaining fields are set
    /// afterwards.
    /// </summary>
    public class ReviewOrderOpinion : Request
    {
        /// <summary>
        /// Конструктор отзыва
        /// </summary>
        /// <param name="orderId">Guid заказа</param>
        public ReviewOrderOpinion(Guid orderId, List<ReviewOrderOpinionMark> markList)
        {
            OrderId = orderId;
            Marks = markList;
        }

        [JsonProperty("orderId")]
        public Guid OrderId { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("rate")]
        public int Rate { get; set; }

        [JsonProperty("marks")]
        public List<ReviewOrderOpinionMark> Marks { get; set; }

        [JsonProperty("isSend")]
        public bool IsSend { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }
        [JsonProperty("image64List")]
        public List<string> Image64List { get; set; }
    }

    public class ReviewOrderOpinionMark
    {
        /// <summary>
        /// ReviewItem is kept beside the id so the question text stays at hand with the mark.
        /// </summary>
        public ReviewOrderOpinionMark(Guid reviewItemId, MarkType mark, ReviewQuestionItem reviewItem)
        {
            ReviewItemId = reviewItemId;
            Mark = mark;
            ReviewItem = reviewItem;
        }

        [JsonProperty("reviewItemId")]
        public Guid ReviewItemId { get; set; }

        /// <summary>
        /// Оценка вопроса, <see cref="MarkType.Positive"/> или <see cref="MarkType.Negative"/>
        /// </summary>
        [JsonProperty("mark")]
        public MarkType Mark { get; set; }

        /// <summary>
        /// Уже полученный с сервера элемент вопроса для оценки
        /// </summary>
        [JsonProperty("reviewItem")]
        public ReviewQuestionItem ReviewItem { get; set; }

        /// <summary>
        /// The numeric values are what gets serialized, so Positive goes out as 100 and Negative as
        /// 0; changing them changes the payload.
        /// </summary>
        public enum MarkType
        {
            /// <summary>
            /// Хорошо
            /// </summary>
            Positive = 100,

            /// <summary>
            /// Плохо
            /// </summary>
            Negative = 0
        }
    }

    /// <summary>
    /// Positive and Negative have no JsonProperty, so they are serialized under their property
    /// names; they reflect the user's choice on a question of type "question".
    /// </summary>
    public class ReviewQuestionItem
    {
        /// <summary>
        /// Идентификатор вопроса
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Тип вопроса, возможным значением будет «question», когда вопрос обратной связи имеет ответы «Хорошо», «Плохо», и «comment», когда есть только поле для комментариев
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Сам вопрос
        /// </summary>
        [JsonProperty("question")]
        public string Question { get; set; }

        /// <summary>
        /// Оценка вопроса «Хорошо»
        /// </summary>
        public bool Positive { get; set; }

        /// <summary>
        /// Оценка вопроса «Плохо»
        /// </summary>
        public bool Negative { get; set; }
    }
}
