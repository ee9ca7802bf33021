/*
 * Sends an HTML email by trying the configured SMTP servers one after another until one accepts
 * the message or a total waiting budget runs out. SendAsync walks the server list and hands each
 * attempt to the nested EmailSender. Its DoSendAsync starts a non-blocking SMTP send and then
 * waits on a cancellable delay. The client's completion callback records the outcome and cancels
 * that delay, so whichever finishes first, callback or timer, decides the result of the attempt.
 * Failures and timeouts are reported through ApiDeliveryWorker.SendErrorNoThrowEmail, and Send
 * gives a fire-and-forget entry point that uses a fresh worker per message.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;

namespace DeliveryMobile
{
    public class ApiEmailWorker
    {
        const string className = "ApiEmailWorker";
        /// <summary>
        /// Holds the sender for the duration of one SendAsync call: it is created before the server
        /// loop and cleared after it, and the loop gives up with false if it finds the field empty.
        /// </summary>
        EmailSender emailSender = null;

        /// <summary>
        /// Отправка email
        /// </summary>
        /// <param name="to">Кому</param>
        /// <param name="subject">Тема</param>
        /// <param name="body">Сообщение</param>
        /// <param name="cc">Копия</param>
        /// <param name="bcc">Скрытая копия</param>
        public async Task<bool> SendAsync(string to, string subject, string body, string cc = null, string bcc = null)
        {
            // Falls back to the built-in default configuration when no external configuration has
            // been loaded, so the server list below comes from one of the two.
            var config = AppConfig.External ?? AppConstant.Email.ConfigExternalDefault;

            // Если нет описания SMTP серверов из внешнего конфига
            if (config.EmailOrderFromList == null || config.EmailOrderFromList.Count == 0)
                return false;

            // Таймер ожидания, сколько миллисекунд прошло
            var timeout = 0;

            var emailSendResult = false;

            emailSender = new EmailSender();

            // Перебираем smtp начииная с первого
            foreach (SmtpSettings smtpSettings in config.EmailOrderFromList)
            {
                if (emailSender == null)
                    return false;

                // Отправляем письмо
                emailSendResult = await emailSender.DoSendAsync(to, subject, body, smtpSettings, cc, bcc);

                // Servers are tried in list order and the first accepted send ends the loop, so
                // later servers are only reached as fallbacks.
                if (emailSendResult == true)
                    break;

                // Продолжаем, если общее время ожидания не превышено
                timeout += AppConstant.Email.RequestTimeout;

                // Each failed attempt is charged a full RequestTimeout even if it failed at once,
                // so the budget caps the number of attempts: with a full budget of three times the
                // per-attempt timeout, at most three servers are tried however long the list is.
                if (timeout >= AppConstant.Email.RequestTimeoutFull)
                    break;
            }

            emailSender = null;

            // Returns the result of the last attempt made, which is false when every tried server
            // failed or timed out.
            return emailSendResult;
        }


        /// <summary>
        /// Отправка email
        /// </summary>
        /// <param name="to">Кому</param>
        /// <param name="subject">Тема</param>
        /// <param name="body">Сообщение</param>
        /// <param name="cc">Копия</param>
        /// <param name="bcc">Скрытая копия</param>
        public static void Send(string to, string subject, string body, string cc = null, string bcc = null)
        {
            // Асинхронный вызов
            SendInBackgroundAsync(to, subject, body, cc, bcc);
        }

        /// <summary>
        /// Отправка email
        /// </summary>
        /// <param name="to">Кому</param>
        /// <param name="subject">Тема</param>
        /// <param name="body">Сообщение</param>
        /// <param name="cc">Копия</param>
        /// <param name="bcc">Скрытая копия</param>
        private static async Task SendInBackgroundAsync(string to, string subject, string body, string cc = null, string bcc = null)
        {
            // Each background send gets its own worker, so its EmailSender, SMTP client and timer
            // are not shared with other sends in flight; Send does not await this task, so the
            // outcome never reaches its caller.
            ApiEmailWorker emailWorker = new ApiEmailWorker();
            await emailWorker.SendAsync(to, subject, body, cc, bcc);
        }


        /// <summary>
        /// Runs a single send attempt against one SMTP server. The client, message and timer live
        /// in fields because the completion callback and the waiting timer both need them, and
        /// CancelTimerEmail clears them once either side finishes.
        /// </summary>
        private class EmailSender
        {
            private SmtpClient smtp;
            private MailMessage mailMsg;
            /// <summary>
            /// Используется для таймера отправки
            /// </summary>
            private CancellationTokenSource timerEmailSend;
            /// <summary>
            /// Set only by the completion callback and read by RunTimerEmail when its delay ends or
            /// is cancelled.
            /// </summary>
            private bool isSended;


            /// <summary>
            /// Disposes any client and message left from a previous attempt before building new
            /// ones from the given server settings.
            /// </summary>
            public async Task<bool> DoSendAsync(string to, string subject, string body, SmtpSettings smtpSettings, string cc, string bcc)
            {
                if (smtp != null)
                    smtp.Dispose();
                smtp = null;

                smtp = new SmtpClient()
                {
                    Host = smtpSettings.Host,
                    Port = smtpSettings.Port,
                    UseDefaultCredentials = false,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    Credentials = new NetworkCredential(smtpSettings.User, smtpSettings.Pass),
                    EnableSsl = smtpSettings.Ssl
                };

                if (mailMsg != null)
                    mailMsg.Dispose();
                mailMsg = null;


                mailMsg = new MailMessage();
                mailMsg.Subject = subject;
                mailMsg.IsBodyHtml = true;
                mailMsg.Body = body;

                // Recipient and sender both carry the application name as display name; a
                // malformed address makes MailAddress throw here, before any send starts, and the
                // exception leaves this method.
                mailMsg.To.Add(new MailAddress(to, AppConfigMain.ApplicationName));

                if (!string.IsNullOrEmpty(cc))
                    mailMsg.CC.Add(cc);

                if (!string.IsNullOrEmpty(bcc))
                    mailMsg.Bcc.Add(bcc);


                mailMsg.From = new MailAddress(smtpSettings.Email, AppConfigMain.ApplicationName);

                // Removing before adding keeps the handler attached exactly once to this client.
                smtp.SendCompleted -= SendOrderToEmailComplete;
                smtp.SendCompleted += SendOrderToEmailComplete;
                try
                {
                    // SmtpClient.SendAsync returns at once and reports through SendCompleted; only
                    // exceptions thrown while starting the send are caught here, and they count as
                    // failure.
                    smtp.SendAsync(mailMsg, "from DeliveryMobile");
                }
                catch
                {
                    return false;
                }

                // The result comes from the timer wait, which ends early when the completion
                // callback cancels it.
                return await RunTimerEmail();
            }


            /// <summary>
            /// Обработка результата отправки письма
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void SendOrderToEmailComplete(object sender, AsyncCompletedEventArgs e)
            {
                // A completion that arrives after CancelTimerEmail has cleared the fields, or that
                // comes from a client other than the current one, is ignored, so a late callback
                // cannot report for a newer attempt.
                if (smtp == null || mailMsg == null || !ReferenceEquals(sender, smtp))
                    return;
                // Success sets the flag before cancelling the timer, so RunTimerEmail's
                // cancellation path reads true.
                if (e.Error == null && e.Cancelled == false)
                {
                    isSended = true;

                    CancelTimerEmail();

                    return;
                }

                // On error or cancellation an error report with the exception, host and addresses
                // is emailed, then the flag is cleared and the timer cancelled so the waiting
                // attempt returns false.
                string errText = string.Empty;

                // Ошибка отправки
                if (e != null && e.Error != null)
                    errText += "err: " + e.Error?.ToString() + "<br>";
                if (smtp != null)
                    errText += "smtp: " + smtp.Host + "<br>";
                if (mailMsg != null)
                    errText += "to: " + mailMsg.To?.ToString() + "<br>from: " + mailMsg.From.Address;

                // Отправляем на почту информацию об ошибке
                ApiDeliveryWorker.SendErrorNoThrowEmail("Не удалось отправить email", "error: ", errText);

                isSended = false;

                CancelTimerEmail();
            }


            /// <summary>
            /// Waits up to RequestTimeout for the callback. Cancellation means the callback has run
            /// and isSended holds its outcome; a completed delay means no callback arrived in time,
            /// so a timeout report is sent and the attempt's objects are released.
            /// </summary>
            private async Task<bool> RunTimerEmail()
            {
                if (timerEmailSend == null)
                    timerEmailSend = new CancellationTokenSource();

                try
                {
                    await Task.Delay(AppConstant.Email.RequestTimeout, timerEmailSend.Token);
                }
                catch
                {
                    // Отмена таймера
                    return isSended;
                }

                string errText = string.Empty;

                if (smtp != null)
                    errText += "smtp: " + smtp.Host + "<br>";
                if (mailMsg != null)
                    errText += "to: " + mailMsg.To?.ToString() + "<br>from: " + mailMsg.From.Address;

                // Отправляем на почту информацию об ошибке
                ApiDeliveryWorker.SendErrorNoThrowEmail("Не удалось отправить email (таймаут)", errText);

                // Clearing the fields here makes any later completion from this client fall into
                // the callback's ignore check.
                CancelTimerEmail();

                return isSended;
            }

            /// <summary>
            /// Cancels the delay first so a waiting RunTimerEmail wakes, then disposes and nulls
            /// the timer, client and message; these nulls are what the callback's guard and the
            /// next DoSendAsync check.
            /// </summary>
            private void CancelTimerEmail()
            {
                if (timerEmailSend != null)
                    timerEmailSend.Cancel();
                if (timerEmailSend != null)
                    timerEmailSend.Dispose();
                timerEmailSend = null;
                if (smtp != null)
                    smtp.Dispose();
                smtp = null;
                if (mailMsg != null)
                    mailMsg.Dispose();
                mailMsg = null;
            }
        }
    }
}
