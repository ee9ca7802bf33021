/*
 * Builds an HTML summary of a delivery order and emails it to the organization address from the
 * external configuration, with a blind copy to the configured service address. SendOrderEmail
 * picks the subject from whether an order was created, renders the body with GetBodyForEmail and
 * sends it through a new ApiEmailWorker, turning any exception into false. GetBodyForEmail writes
 * two tables, order details and then line items with totals. It follows them with the platform
 * name, app version and any RESTO error text, and wraps the result in a minimal HTML page with
 * inline styles.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    public class EmailHelper
    {
        /// <summary>
        /// Set only while SendOrderEmail is sending and cleared afterwards.
        /// </summary>
        private ApiEmailWorker emailWorker;

        /// <summary>
        /// Отправка email с заказом на email организации
        /// </summary>
        /// <param name="orderRequest">Заказ, который отправляетсяна сервер (здесь применена скидка и бонусы из-за первого применения!)</param>
        /// <param name="orderInfo">Созданный заказ</param>
        public async Task<bool> SendOrderEmail(OrderRequest orderRequest, OrderInfo orderInfo)
        {
            // AppConfig.External is read without a null check here and in the body builder, so it
            // must be loaded before this call; without an organization address nothing is sent.
            if (string.IsNullOrEmpty(AppConfig.External.OrganizationEmail))
                return false;
            // The subject reads as a new delivery order when an order was created or the
            // configuration asks for every order to be emailed, otherwise as an order that could
            // not be created; a non-empty number is appended, e.g. "DeliveryMobile. Новый заказ
            // доставки 1234".
            var subject = (orderInfo != null || AppConfig.External.SendEmailAllOrderRequired) ? "DeliveryMobile. Новый заказ доставки" : "DeliveryMobile. Не удалось создать заказ";
            if (orderInfo != null && !string.IsNullOrEmpty(orderInfo.Number))
                subject += " " + orderInfo.Number;
            var body = GetBodyForEmail(orderRequest, orderInfo);
            var result = false;

            emailWorker = new ApiEmailWorker();
            try
            {
                // CC is left empty and the configured service address goes in BCC; exceptions,
                // such as one from a malformed address, are caught below and reported as false.
                result = await emailWorker.SendAsync(AppConfig.External.OrganizationEmail, subject, body, null, AppConfig.External.EmailServiceExternal);
            }
            catch
            {
                result = false;
            }

            emailWorker = null;

            return result;
        }

        /// <summary>
        /// Builds the full HTML body. Order and Customer must be non-null and every inspected
        /// payment item must have a PaymentType; names, address, phone, comment and the RESTO error
        /// are HTML-encoded before insertion.
        /// </summary>
        public string GetBodyForEmail(OrderRequest orderRequest, OrderInfo orderInfo)
        {
            // Joins the non-empty address parts with their Russian labels in a fixed order, e.g.
            // City "Omsk", Street "Mira", Home "5", Apartment "12" gives "Omsk, ул. Mira, д. 5,
            // кв. 12"; an empty City makes the text start with a comma, and a null Address leaves
            // it empty.
            var street = string.Empty;
            if (orderRequest.Order.Address != null)
            {
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.City))
                    street += orderRequest.Order.Address.City;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Street))
                    street += ", ул. " + orderRequest.Order.Address.Street;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Home))
                    street += ", д. " + orderRequest.Order.Address.Home;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Housing))
                    street += ", кор. " + orderRequest.Order.Address.Housing;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Apartment))
                    street += ", кв. " + orderRequest.Order.Address.Apartment;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Entrance))
                    street += ", под. " + orderRequest.Order.Address.Entrance;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Floor))
                    street += ", эт. " + orderRequest.Order.Address.Floor;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.DoorPhone))
                    street += ", домоф. " + orderRequest.Order.Address.DoorPhone;
                if (!string.IsNullOrEmpty(orderRequest.Order.Address.Comment))
                    street += ", доп. " + orderRequest.Order.Address.Comment;
            }
            // Orders without a created number show a "no number" placeholder.
            var orderNumber = (orderInfo != null && !string.IsNullOrEmpty(orderInfo.Number)) ? orderInfo.Number : "Без номера";

            // Chooses one payment label by fixed priority: any cash item wins, then the configured
            // online code, then card, then room; with no payment items, or none matching, it stays
            // cash, so an order mixing cash and online payment is shown as cash.
            var paymentType = "CASH";
            if (orderRequest.Order.PaymentItems != null && orderRequest.Order.PaymentItems.Count > 0)
            {
                if (orderRequest.Order.PaymentItems.FindIndex(x => x.PaymentType.Code == "CASH") >= 0)
                    paymentType = "CASH";
                else if (orderRequest.Order.PaymentItems.FindIndex(x => x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode) >= 0)
                    paymentType = AppConfig.External.OnlinePayTypeCode;
                else if (orderRequest.Order.PaymentItems.FindIndex(x => x.PaymentType.Code == "CARD") >= 0)
                    paymentType = "CARD";
                else if (orderRequest.Order.PaymentItems.FindIndex(x => x.PaymentType.Code == "ROOM") >= 0)
                    paymentType = "ROOM";
            }

            // First table: customer, number, pickup or delivery details, date, phone, payment
            // method, persons and comment, one labelled row each.
            var table = "<b>Информация о заказе</b>" +
                        "<table style='border:1px solid silver;border-collapse:collapse'>";

            table +=
                string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='padding:5px'>ФИО</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                WebUtility.HtmlEncode(orderRequest.Customer.Name));
            table +=
                string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='padding:5px'>Номер заказа</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                orderNumber);
            // Pickup orders show the restaurant as the pickup point; delivery orders show the
            // address and, when set, the restaurant as the kitchen preparing the order.
            if (orderRequest.Order.IsSelfService)
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Самовывоз</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                    WebUtility.HtmlEncode(orderRequest.DeliveryRestaurantName));
            else
            {
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Адрес доставки</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                    WebUtility.HtmlEncode(street));
                if (!string.IsNullOrEmpty(orderRequest.DeliveryRestaurantName))
                    table +=
                        string.Format("<tr> " +
                        "<td style='border:1px solid silver'><div style='padding:5px'>Точка приготовления</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                        WebUtility.HtmlEncode(orderRequest.DeliveryRestaurantName));
            }
            table +=
                string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='padding:5px'>Дата и время доставки</div></td> <td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                orderRequest.Order.Date);

            table +=
            string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='padding:5px'>Контактный телефон</div> </td><td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                WebUtility.HtmlEncode(orderRequest.Customer.Phone));
            // The online, cash and room labels add " + бонусы" only when bonuses are enabled and
            // positive; the card-to-courier label never does.
            if (paymentType == AppConfig.External.OnlinePayTypeCode)
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Способ оплаты</div></td> <td style='border:1px solid silver'><div style='padding:5px'>Банковская карта{0}</div></td> </tr>",
                    (orderRequest.IsBonus && orderRequest.Bonus > 0) ? " + бонусы" : "");
            else if (paymentType == "CARD")
                table += "<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Способ оплаты</div></td> <td style='border:1px solid silver'><div style='padding:5px'>Банковской картой (курьеру)</div></td> </tr>";
            else if (paymentType == "CASH")
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Способ оплаты</div></td> <td style='border:1px solid silver'><div style='padding:5px'>Наличными{0}</div></td> </tr>",
                    (orderRequest.IsBonus && orderRequest.Bonus > 0) ? " + бонусы" : "");
            else if (paymentType == "ROOM")
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Способ оплаты</div></td> <td style='border:1px solid silver'><div style='padding:5px'>Списать на номер{0}</div></td> </tr>",
                    (orderRequest.IsBonus && orderRequest.Bonus > 0) ? " + бонусы" : "");
            else
                table += "<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Способ оплаты</div></td> <td style='border:1px solid silver'><div style='padding:5px'>Бонусами</div></td> </tr>";

            table +=
            string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='padding:5px'>Кол-во персон</div> </td><td style='border:1px solid silver'><div style='padding:5px'>{0}</div></td> </tr>",
                orderRequest.Order.PersonsCount);

            // The comment row is written only when a comment exists, and it is shown in red.
            if (!string.IsNullOrEmpty(orderRequest.Order.Comment))
                table +=
                    string.Format("<tr> " +
                    "<td style='border:1px solid silver'><div style='padding:5px'>Комментарий</div> </td><td style='border:1px solid silver'><font color='F44336'><div style='padding:5px'>{0}</div></font></td> </tr>",
                    WebUtility.HtmlEncode(orderRequest.Order.Comment));

            table += "</table>";

            // Second table: numbered line items with name, quantity and sum, followed by the total
            // rows.
            table += "<br><b>Состав заказа</b>" +
                        "<table style='border:1px solid silver;border-collapse:collapse'>";
            table +=
                string.Format("<tr> " +
                "<td style='border:1px solid silver'><div style='text-align:center;padding:5px'><b>{0}</b></div></td> <td style='border:1px solid silver'><div style='padding:5px'><b>Название</b></div></td> <td style='border:1px solid silver'><div style='text-align:center;padding:5px'><b>Кол-во</b></div></td> <td style='border:1px solid silver'><div style='padding:5px'><b>Сумма</b></div></td> </tr>",
                "№");

            // Running total of the row sums shown below; a null item list leaves it at zero, so
            // only the header and total rows appear.
            var orderRequestSum = 0.0m;

            if (orderRequest.Order.Items != null)
            {
                for (var index = 0; index < orderRequest.Order.Items.Count; index++)
                {
                    var orderItem = orderRequest.Order.Items[index];
                    var itemRowName = WebUtility.HtmlEncode(orderItem.Name);
                    var itemRowSum = orderItem.Sum;
                    // Modifier sums are multiplied by the quantity and added to the item sum: Sum
                    // 300, Amount 2, modifiers 20 and 30 give 300 + 50 × 2 = 400.
                    if (orderItem.Modifiers != null && orderItem.Modifiers.Count > 0)
                    {
                        itemRowName += string.Format("<br><font color='gray'>{0}</font>", OrderItemModifier.GetModifierStr(orderItem.Modifiers));
                        itemRowSum += orderItem.Modifiers.Sum(m => m.Sum) * orderItem.Amount;
                    }

                    table +=
                        string.Format(
                            "<tr><td style='vertical-align:top;border:1px solid silver'><div style='padding:5px'>{0}</div></td><td style='vertical-align:top;border:1px solid silver'><div style='padding:5px'>{1}</div></td><td style='vertical-align:top;border:1px solid silver'><div style='padding:5px'>{2}</div></td><td style='vertical-align:top;border:1px solid silver'><div style='text-align:right;padding:5px'>{3}</div></td></tr>",
                            (index + 1).ToString(),
                            itemRowName,
                            orderItem.Amount.ToString("0"),
                            itemRowSum.ToCurrencyStr());
                    orderRequestSum += itemRowSum;
                }
            }

            // The total is the plain sum of rows, before any discount or bonus.
            table +=
                string.Format("<tr> " +
                "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='black'><b>Итого:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='black'><b>{0}</b></font></div></td></tr>",
                orderRequestSum.ToCurrencyStr());

            // With a discount, a used bonus is shown as discount plus bonus with their sum, e.g.
            // 100+50=150; without a discount, a used bonus gets its own row; with neither, no row
            // is added.
            if (orderRequest.Discount > 0)
            {
                if (orderRequest.IsBonus && orderRequest.Bonus > 0)
                    table +=
                        string.Format("<tr> " +
                        "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>Скидка+бонусы:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>{0}+{1}={2}</b></font></div></td></tr>",
                        orderRequest.Discount.ToCurrencyStr(false),
                        orderRequest.Bonus.ToCurrencyStr(false),
                        (orderRequest.Discount + orderRequest.Bonus).ToCurrencyStr());
                else
                    table +=
                        string.Format("<tr> " +
                        "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>Скидка:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>{0}</b></font></div></td></tr>",
                        orderRequest.Discount.ToCurrencyStr());
            }
            else if (orderRequest.IsBonus && orderRequest.Bonus > 0)
            {
                table +=
                    string.Format("<tr> " +
                    "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>Оплачено бонусами:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='689F38'><b>{0}</b></font></div></td></tr>",
                    orderRequest.Bonus.ToCurrencyStr());
            }

            // The paid rows are used only when the chosen label is the online code and an online
            // payment order id is present; otherwise the amount due is shown.
            if (paymentType == AppConfig.External.OnlinePayTypeCode && !orderRequest.OnlinePayOrderId.IsNull())
            {
                // Сумма, оплаченная онлайн
                var onlinePaySum = orderRequest.Order.PaymentItems.Where(x => x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode).Sum(y => y.Sum);

                // Only the online payment items are summed, so other parts of the payment are left
                // out of this figure; an unconfirmed payment shows the same amount under a red
                // label.
                if (orderRequest.IsOnlinePayConfirmed)
                {
                    // Подтверждение он-лайн оплаты
                    table +=
                        string.Format("<tr> " +
                        "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='2196F3'><b>Оплачено банковской картой:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='2196F3'><b>{0}</b></font></div></td></tr>",
                        onlinePaySum.ToCurrencyStr());
                }
                else
                {
                    // Не подтвержден он-лайн платеж, бронь например
                    table +=
                        string.Format("<tr> " +
                        "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='F44336'><b>Оплачено банковской картой (платеж не подтвержден):</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='2196F3'><b>{0}</b></font></div></td></tr>",
                        onlinePaySum.ToCurrencyStr());
                }

                // Заказ уже оплачен
                table +=
                    string.Format("<tr> " +
                    "<td></td> <td></td> <td><div style='text-align:right;padding:5px'></div></td> <td><div style='text-align:right;padding:5px'><font color='F44336'><br><b>Заказ оплачен</b></font></div></td></tr>");
            }
            else
            {
                // Amount due subtracts the discount and the stored bonus from the row total
                // without checking IsBonus: 1000 − 100 − 50 = 850.
                table +=
                    string.Format("<tr> " +
                    "<td></td> <td></td> <td><div style='text-align:right;padding:5px'><font color='F44336'><br><b>К оплате:</b></font></div></td> <td><div style='text-align:right;padding:5px'><font color='F44336'><br><b>{0}</b></font></div></td></tr>",
                    (orderRequestSum - orderRequest.Discount - orderRequest.Bonus).ToCurrencyStr());
            }

            table += "</table>";

            // After the tables come the platform and app version, then the RESTO error text when
            // the order request carries one.
            table +=
                string.Format("<br>Версия ({0}): {1}", AppConstant.PlatformName, AppSettings.VersionCode);
            if (!string.IsNullOrEmpty(orderRequest.RestoException))
                table +=
                    string.Format("<br>Описание ошибки ({0}): {1}", "RESTO system", WebUtility.HtmlEncode(orderRequest.RestoException));

            // Wraps everything in a minimal HTML page whose body font is set inline.
            var resultHtml = "<html>" +
                             "<head>" +
                             "<title></title>" +
                             "</head>" +
                             "<body style='font-family:verdana,arial; font-size:13px;'>" +
                             table +
                             "</body></html>";

            return resultHtml;
        }
    }
}
