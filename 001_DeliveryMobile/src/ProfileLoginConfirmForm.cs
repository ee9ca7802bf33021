/*
 * Drives an Android screen that confirms a phone-number login through one of several channels:
 * push, incoming call, SMS, outgoing call, Telegram, or a code the user already has. OnCreate
 * reads the phone, channel and timeout from the Intent and wires the views, then OnCreateViewAsync
 * either requests push activation or lays out the current channel. A failed activation request, or
 * a press of the switch button, moves to the next channel through ActivationNextTypeForceAsync. A
 * typed code is checked by CheckCodeAsync, while the outgoing-call and Telegram channels poll the
 * server in CheckCodeCallbackAsync. The countdown and the polling loop share one
 * CancellationTokenSource field, so cancelling either one stops both. On success the form either
 * raises change events and closes, or opens ProfileForm and passes its result back to the caller.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using static DeliveryMobile.ApiDeliveryWorker;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using DeliveryMobile.Activities.Base;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace DeliveryMobile
{
    [Activity(
        Label = "Авторизация",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ProfileLoginConfirmForm : BaseBackClickActivity
    {
        /// <summary>
        /// Seconds the channel-switch button stays disabled while CountDown ticks before the user
        /// may press it.
        /// </summary>
        private const int WaitingPauseSec = 20;
        /// <summary>
        /// Polling timeout in seconds, used when the Intent supplies 0; OnCreateViewAsync also
        /// passes it to Task.Delay, where it counts as milliseconds.
        /// </summary>
        private const int TimeoutFlowSecDefault = 300;

        /// <summary>
        /// Shared by CountDown and the polling loop in CheckCodeCallbackAsync; CancelDelayTimeout
        /// cancels, disposes and nulls it, and the polling loop stops when it sees null.
        /// </summary>
        private CancellationTokenSource _ctsCallbackTimeout;
        private string _userPhone;
        private string _phoneOutgoingCall;
        /// <summary>
        /// True when the configured authorization types include Call; it decides whether the
        /// fallback chain tries an incoming or outgoing call, or goes to SMS or an error.
        /// </summary>
        private bool _isCallAvailable;
        /// <summary>
        /// Fixed in OnCreate from the starting channel; on success it chooses between raising
        /// change events and closing, and opening ProfileForm.
        /// </summary>
        private bool _isLoadingActivationTypePush;
        /// <summary>
        /// Set by SubscribeEvent and OnResume, cleared by OnStop; a code that arrives while it is
        /// false is buffered instead of written into the input.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Marks that _receiveAuthConfirmCode holds a code received while the form was stopped, to
        /// be replayed by OnResumeForm.
        /// </summary>
        private bool _isReceiveAuthConfirmCode;
        private string _receiveAuthConfirmCode;
        /// <summary>
        /// Set once a typed code is submitted; it keeps PushForceAsync from hiding the wait dialog
        /// and skips the keyboard focus at the end of OnCreateViewAsync.
        /// </summary>
        private bool _isCheckCodeStarted;
        private ActivationType _activationType;
        /// <summary>
        /// How many seconds CheckCodeCallbackAsync keeps polling; taken from the Intent and
        /// replaced by TimeoutFlowSec from each successful activation response.
        /// </summary>
        private int _timeoutFlowSec;
        /// <summary>
        /// At most one wait dialog exists at a time; ShowBusy reuses a dialog that is already
        /// shown, and HideBusy drops it.
        /// </summary>
        private PopupWaitDialog _popupWaitDialog;
        /// <summary>
        /// CheckCodeAsync waits on this flag so that it does not send its request while the push
        /// activation request is still running.
        /// </summary>
        private bool _isPushForceComplete;
        private RelativeLayout rlMain;
        private ImageView pbWaiting;
        private EditText eCode;
        private TextView lblConfirmCaption;
        private TextView lblCodeFooter;
        private TextView btnTypeSwitch;
        private TextView btnLogout;
        private Button btnNext;
        private Button btnOutgoingCall;
        /// <summary>
        /// Request code for ProfileForm; OnActivityResult forwards that form's result and finishes
        /// this one.
        /// </summary>
        private const int RequestCodeLoginConfirm = 2;

        /// <summary>
        /// Removing the handler before adding it leaves exactly one subscription, even if this runs
        /// more than once.
        /// </summary>
        private void SubscribeEvent()
        {
            UnSubscribeEvent();
            AppDelegate.Sender.OnReceiveAuthConfirmCode += ReceiveAuthConfirmCodeIfNeeded;
            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnReceiveAuthConfirmCode -= ReceiveAuthConfirmCodeIfNeeded;
        }

        /// <summary>
        /// May be raised off the UI thread, so a visible form writes the code through
        /// RunOnUiThread; otherwise the latest code is kept and later arrivals overwrite it.
        /// </summary>
        private void ReceiveAuthConfirmCodeIfNeeded(string code)
        {
            if (_isFormVisible)
                RunOnUiThread(() => { ReceiveAuthConfirmCode(code); });
            else
            {
                _receiveAuthConfirmCode = code;
                // This branch runs only when the form is hidden, so the flag always becomes true
                // here.
                _isReceiveAuthConfirmCode = !_isFormVisible;
            }
        }

        /// <summary>
        /// Runs from OnResume; it returns early when the form is already visible (as after
        /// SubscribeEvent on first launch), otherwise it replays a buffered code through the
        /// now-visible path.
        /// </summary>
        private void OnResumeForm()
        {
            if (_isFormVisible) return;

            _isFormVisible = true;
            if (_isReceiveAuthConfirmCode)
                ReceiveAuthConfirmCodeIfNeeded(_receiveAuthConfirmCode);
        }

        private void OnStopForm()
        {
            _isFormVisible = false;
        }

        /// <summary>
        /// Sets the initial view state, works out whether calls are available, subscribes to
        /// incoming codes, and starts the flow for the current channel. It then focuses the code
        /// input and shows the keyboard, unless a code check has already begun.
        /// </summary>
        private async Task OnCreateViewAsync()
        {
            lblCodeFooter.SetHidden();
            btnOutgoingCall.SetText("Позвонить".ToUpper());
            btnLogout.SetText("Выйти");

            pbWaiting.SetColor(AppColor.FormText);
            btnTypeSwitch.SetHidden();
            btnLogout.SetHidden();
            btnOutgoingCall.SetHidden();
            pbWaiting.SetHidden();

            // Telegram availability on the device is passed in, so the returned list reflects what
            // this device can use.
            var autorizationTypeList = AppConfig.External.GetAuthorizationTypeList(
                Util.AppExternalTelegramAvailable(this));
            _isCallAvailable = autorizationTypeList.Any(x => x == AuthorizationTypeEnum.Call);

            // Слушаем пуш и СМС
            SubscribeEvent();

            // Push requests activation first; every other channel only lays out its views, because
            // the caller already made its activation request before this form opened.
            if (_activationType == ActivationType.Push)
            {
                // Process.Start не работает из этого метода, поэтому делаем задержку
                await Task.Delay(200);
                // Ждем получения изменения OnPause или OnStop для контроля открытия внешних приложений
                await PushForceAsync();
            }
            else
                await ActivationChangeStateAsync();
            
            // Делаем задержку завершения формы ожидания
            await Task.Delay(TimeoutFlowSecDefault);
            // Проверяем есть ли ввод кода
            if (_isCheckCodeStarted) return;
            // The input is visible only for Push, IncomingCall, Sms and HaveCode; outgoing call
            // and Telegram hide it.
            if (eCode.IsVisible())
            {
                eCode.SetFocus();
                Util.ShowKeyboard(eCode);
            }
        }

        /// <summary>
        /// Shows the views for _activationType. For Push, IncomingCall and Sms (Sms only when calls
        /// are available), it awaits the 20-second countdown on the switch button, then labels the
        /// button with the channel that ActivationNextTypeForceAsync will choose. For Telegram it
        /// awaits the whole polling flow, so this call returns only after that flow ends.
        /// </summary>
        private async Task ActivationChangeStateAsync()
        {
            switch (_activationType)
            {
                case ActivationType.Push:
                    btnNext.SetVisible(true);
                    eCode.SetVisible();
                    lblCodeFooter.SetHidden();
                    btnOutgoingCall.SetHidden();
                    lblConfirmCaption.SetText("Для подтверждения авторизации, введите код из Push-уведомления и нажмите \"ДАЛЕЕ\"");
                    btnTypeSwitch.SetVisible();
                    btnLogout.SetVisible();
                    // If CountDown is cancelled it hides the button and returns, and the text
                    // below is still set on the hidden button.
                    await CountDown(btnTypeSwitch, WaitingPauseSec);
                    btnTypeSwitch.SetText(_isCallAvailable ? "Получить код по звонку" : "Получить код по СМС");
                    break;
                case ActivationType.IncomingCall:
                    btnNext.SetVisible();
                    eCode.SetVisible();
                    lblCodeFooter.SetHidden();
                    btnOutgoingCall.SetHidden();
                    btnLogout.SetHidden();
                    lblConfirmCaption.SetText("Для завершения авторизации, введите код, полученный во входящем звонке, " +
                                              "и нажмите \"ДАЛЕЕ\"");
                    btnTypeSwitch.SetVisible();
                    await CountDown(btnTypeSwitch, WaitingPauseSec);
                    btnTypeSwitch.SetText("Получить код по СМС");
                    break;
                case ActivationType.Sms:
                    btnNext.SetVisible();
                    eCode.SetVisible();
                    lblCodeFooter.SetHidden();
                    btnOutgoingCall.SetHidden();
                    btnLogout.SetHidden();
                    lblConfirmCaption.SetText("Для завершения авторизации, введите код из SMS и нажмите \"ДАЛЕЕ\"");
                    if (_isCallAvailable)
                    {
                        btnTypeSwitch.SetVisible();
                        await CountDown(btnTypeSwitch, WaitingPauseSec);
                        btnTypeSwitch.SetText("Не получили код?");
                    }
                    else
                        btnTypeSwitch.SetHidden();
                    break;
                // No code input here: the user must call the number from the activation response,
                // and the button's identity 0 (set in OnCreate) makes a click open the dialer.
                case ActivationType.OutgoingCall:
                    HideKeyboard();
                    btnNext.SetHidden();
                    eCode.SetHidden();
                    lblCodeFooter.SetHidden();
                    btnOutgoingCall.SetVisible();
                    btnOutgoingCall.SetText("Позвонить".ToUpper());
                    btnLogout.SetHidden();
                    lblConfirmCaption.SetText(string.Format(
                        "Для завершения авторизации, необходимо " +
                        "осуществить бесплатный подтверждающий звонок на номер " +
                        "{0}." +
                        "\nНажмите \"ПОЗВОНИТЬ\"", _phoneOutgoingCall));
                    btnTypeSwitch.SetHidden();
                    break;
                case ActivationType.Telegram:
                    HideKeyboard();
                    btnNext.SetHidden();
                    eCode.SetHidden();
                    lblCodeFooter.SetHidden();
                    btnTypeSwitch.SetHidden();
                    btnLogout.SetHidden();
                    lblConfirmCaption.SetText("Ожидайте подтверждения авторизации через Telegram");
                    pbWaiting.SetVisible();
                    pbWaiting.StartProgressBar();
                    // Identity 1 makes btnOutgoingCall_Click close the form as cancelled instead
                    // of dialling.
                    btnOutgoingCall.SetIdentity(1);
                    btnOutgoingCall.SetText("Отмена".ToUpper());
                    btnOutgoingCall.SetVisible();
                    await TelegramForceAsync();
                    break;
                // The user already holds a code, so there is no switch button and no countdown.
                case ActivationType.HaveCode:
                    btnNext.SetVisible();
                    eCode.SetVisible();
                    lblCodeFooter.SetHidden();
                    btnOutgoingCall.SetHidden();
                    btnLogout.SetHidden();
                    lblConfirmCaption.SetText("Для завершения авторизации, введите код из SMS и нажмите \"ДАЛЕЕ\"");
                    btnTypeSwitch.SetHidden();
                    break;
            }
        }

        /// <summary>
        /// When the cached access token splits into exactly three dot-separated parts, the third
        /// part is Base64-decoded and opened as the Telegram link. Polling for confirmation starts
        /// in either case.
        /// </summary>
        private async Task TelegramForceAsync()
        {
            var chunks = AppSettings.Delivery.AccessTokenCash.Split('.');
            if (chunks.Length == 3)
            {
                var appUrl = UtilShared.Base64Decode(chunks[2]);
                await Util.AppExternalTelegramCallAsync(appUrl, this); 
            }
            await CheckCodeCallbackAsync(ActivationType.Telegram);
        }

        /// <summary>
        /// Cancels any countdown or poll first, so a pending CountDown hides its button and a
        /// running poll exits quietly. Then it requests the next channel: Push and Telegram go to
        /// incoming call or SMS, incoming call goes to SMS, SMS goes to outgoing call or a toast,
        /// and outgoing call shows a toast. HaveCode has no case and does nothing.
        /// </summary>
        private async Task ActivationNextTypeForceAsync(string errorMessage = null)
        {
            CancelDelayTimeout();
            switch (_activationType)
            {
                case ActivationType.Push:
                    if (_isCallAvailable)
                        await IncomingCallForceAsync();
                    else
                        await SmsForceAsync();
                    break;
                case ActivationType.IncomingCall:
                    await SmsForceAsync();
                    break;
                case ActivationType.Sms:
                    if (_isCallAvailable)
                        await OutgoingCallForceAsync();
                    else
                    {
                        // errorMessage carries the server's DisplayMessage from the failed
                        // request; null falls back to the default text.
                        Util.ToastShow(errorMessage ?? "Сервис временно недоступен", ToastLength.Short, this);
                        // Logout is offered only when the bonus system is inactive and a customer
                        // id is set.
                        btnLogout.SetVisible(AppSettings.BonusSystem.IsActive == false && AppSettings.BonusSystem.CustomerId != Guid.Empty);
                    }

                    break;
                case ActivationType.OutgoingCall:
                    Util.ToastShow(errorMessage ?? "Сервис временно недоступен", ToastLength.Short, this);
                    btnLogout.SetVisible(AppSettings.BonusSystem.IsActive == false && AppSettings.BonusSystem.CustomerId != Guid.Empty);
                    break;
                case ActivationType.Telegram:
                    if (_isCallAvailable)
                        await IncomingCallForceAsync();
                    else
                        await SmsForceAsync();
                    break;
            }
        }

        /// <summary>
        /// Requests push activation. If the bonus system is already active after success, it raises
        /// change events and closes with Ok. Otherwise it stores the server timeout and lays out
        /// the push screen. Any failure marks the request complete and falls through to the next
        /// channel.
        /// </summary>
        private async Task PushForceAsync()
        {
            lblConfirmCaption.SetText("Для подтверждения авторизации, введите код из Push-уведомления и нажмите \"ДАЛЕЕ\"");
            _activationType = ActivationType.Push;
            btnTypeSwitch.SetHidden();
            _isPushForceComplete = false;
            ShowBusy();
            ActivationResponse result;
            try
            {
                result = await ApiDeliveryWorker.Bonus.Activation(_userPhone, ActivationType.Push);
            }
            finally
            {
                // Once a typed-code check has started, the dialog stays up; CheckCodeAsync's
                // ShowBusy then reuses it, and its HideBusy closes it, so one dialog covers both
                // requests.
                if (_isCheckCodeStarted == false)
                    HideBusy();
            }

            if (result != null && result.ErrorCode == ErrorCode.Success)
            {
                if (AppSettings.BonusSystem.IsActive)
                {
                    if (AppDelegate.Sender != null)
                    {
                        AppDelegate.Sender?.RaiseEventChangeAuth();
                        AppDelegate.Sender?.RaiseEventChangeProfile();
                        AppDelegate.Sender?.RaiseEventChangeBasket(null, false);
                    }
                    CloseForm();
                }
                else
                {
                    _timeoutFlowSec = result.TimeoutFlowSec;
                    // Set before ActivationChangeStateAsync, which waits through a 20-second
                    // countdown, so CheckCodeAsync stops waiting as soon as the request succeeds.
                    _isPushForceComplete = true;
                    await ActivationChangeStateAsync();
                }
            }
            else
            {
                _isPushForceComplete = true;
                await ActivationNextTypeForceAsync();
            }
        }

        /// <summary>
        /// Requests a code by incoming call; on success it lays out that channel with the new
        /// timeout, and on failure it passes the server message down the chain (typically to SMS).
        /// </summary>
        private async Task IncomingCallForceAsync()
        {
            _activationType = ActivationType.IncomingCall;
            btnTypeSwitch.SetHidden();
            ShowBusy();
            ActivationResponse result;
            try
            {
                result = await ApiDeliveryWorker.Bonus.Activation(_userPhone, ActivationType.IncomingCall);
            }
            finally
            {
                HideBusy();
            }
            if (result != null && result.ErrorCode == ErrorCode.Success)
            {
                _timeoutFlowSec = result.TimeoutFlowSec;
                await ActivationChangeStateAsync();
            }
            else
                await ActivationNextTypeForceAsync(result?.DisplayMessage);
        }

        /// <summary>
        /// Same pattern for SMS; a failure here leads to an outgoing call if calls are available,
        /// otherwise to a toast.
        /// </summary>
        private async Task SmsForceAsync()
        {
            _activationType = ActivationType.Sms;
            btnTypeSwitch.SetHidden();
            ShowBusy();
            ActivationResponse result;
            try
            {
                result = await ApiDeliveryWorker.Bonus.Activation(_userPhone, ActivationType.Sms);
            }
            finally
            {
                HideBusy();
            }
            if (result != null && result.ErrorCode == ErrorCode.Success)
            {
                _timeoutFlowSec = result.TimeoutFlowSec;
                await ActivationChangeStateAsync();
            }
            else
                await ActivationNextTypeForceAsync(result?.DisplayMessage);
        }

        /// <summary>
        /// Outgoing-call activation also needs PhoneWaitCall in the response; the number is cleared
        /// first so that a failed request never leaves an earlier number to dial.
        /// </summary>
        private async Task OutgoingCallForceAsync()
        {
            _activationType = ActivationType.OutgoingCall;
            btnTypeSwitch.SetHidden();
            _phoneOutgoingCall = string.Empty;
            ShowBusy();
            ActivationResponse result;
            try
            {
                result = await ApiDeliveryWorker.Bonus.Activation(_userPhone, ActivationType.OutgoingCall);
            }
            finally
            {
                HideBusy();
            }
            if (result != null && result.ErrorCode == ErrorCode.Success && result.PhoneWaitCall.IsNotNull())
            {
                _phoneOutgoingCall = result.PhoneWaitCall;
                _timeoutFlowSec = result.TimeoutFlowSec;
                await ActivationChangeStateAsync();
            }
            else
                await ActivationNextTypeForceAsync(result?.DisplayMessage);
        }

        /// <summary>
        /// Does nothing when the trimmed number fails IsNotNull. Otherwise it opens the phone app
        /// with the number, then polls until the server sees the call.
        /// </summary>
        private async Task ShowPhoneDialerAsync()
        {
            var phone = _phoneOutgoingCall?.Trim();
            if (phone.IsNotNull())
            {
                await Util.OpenPhoneAppAsync(phone, this, false);
                await CheckCodeCallbackAsync(ActivationType.OutgoingCall, phone);
            }
        }

        /// <summary>
        /// Вернуть False если не верный код.
        /// </summary>
        private bool CheckForm()
        {
            // Accepts only text that parses as a non-zero int after trimming: " 1234 " passes as
            // 1234, "0123" passes as 123, while "0000" (value 0), "12a4" and an empty field are
            // rejected with a toast.
            var codeValue = (this.eCode.Text ?? "").Trim();

            bool isNumeric;
            int tntCode;
            try
            {
                isNumeric = int.TryParse(codeValue, out tntCode);
            }
            catch
            {
                isNumeric = false;
                tntCode = 0;
            }

            if (!isNumeric || tntCode == 0)
            {
                Util.ToastShow("Неверный код авторизации", ToastLength.Short, this);
                eCode.SetFocus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Polls CheckCode on a thread-pool task for calls or Telegram, where the user types
        /// nothing. Each pass sends at most one request per second, and an exception counts as a
        /// null response, so polling continues. The loop ends on Success, on ErrorCode.Error, when
        /// _timeoutFlowSec elapses, or when the token source is nulled. With 300 seconds that means
        /// up to about 300 requests.
        /// </summary>
        private async Task CheckCodeCallbackAsync(ActivationType activationType, string phoneOutgoing = null)
        {
            // Контроллы для возможности остановки выполнения метода ApiProfile.CheckCode по кнопке "Отмена"
            btnOutgoingCall.SetIdentity("1");
            // The progress image and the Cancel-labelled button are shown for the whole poll.
            pbWaiting.SetVisible();
            pbWaiting.StartProgressBar();
            if (phoneOutgoing.IsNotNull())
            {
                btnOutgoingCall.SetText("Отменить".ToUpper());
                lblConfirmCaption.SetText(string.Format("Ожидание подтверждения исходящего звонка на номер {0}", phoneOutgoing));
            }
            
            // Получаем код
            ActivationResponse result = null;
            var checkCodeResponse = await Task.Run(async () =>
            {
                // A fresh source is made inside the task; CancelDelayTimeout cancels it and nulls
                // the field, and the loop's null check then ends the loop.
                _ctsCallbackTimeout = new CancellationTokenSource();
                // The seed means "still waiting", so the while condition holds until a real answer
                // arrives; lastDt at MinValue makes the first request go out at once.
                var response = new CheckCodeResponse()
                {
                    IsWaitCall = true,
                    ErrorCode = ErrorCode.NotAuthorization
                };
                var startDt = DateTime.Now;
                var lastDt = DateTime.MinValue;
                do
                {
                    if ((DateTime.Now - lastDt).TotalSeconds >= 1)
                    {
                        lastDt = DateTime.Now;
                        try
                        {
                            response = await ApiDeliveryWorker.Bonus.CheckCode(
                                _userPhone,
                                null,
                                null,
                                activationType, _ctsCallbackTimeout.Token);
                        }
                        catch
                        {
                            response = null;
                        }
                    }

                    // Exits on timeout, on external cancellation, or on success; ErrorCode.Error
                    // is handled by the while condition below.
                    if ((DateTime.Now - startDt).TotalSeconds >= _timeoutFlowSec || _ctsCallbackTimeout == null ||
                        response != null && response.ErrorCode == ErrorCode.Success)
                    {
                        break;
                    }
                } while (response == null || response.ErrorCode != ErrorCode.Error);

                return response;
            });

            // Success alone is not enough: IsWaitCall must also be false, otherwise the else
            // branch treats the result as a failure.
            if (checkCodeResponse != null && 
                checkCodeResponse.ErrorCode == ErrorCode.Success &&
                checkCodeResponse.IsWaitCall == false)
            {
                if (_isLoadingActivationTypePush)
                {
                    if (AppDelegate.Sender != null)
                    {
                        AppDelegate.Sender?.RaiseEventChangeAuth();
                        AppDelegate.Sender?.RaiseEventChangeProfile();
                        AppDelegate.Sender?.RaiseEventChangeBasket(null, false);
                    }
                    CloseForm();
                }
                else
                    await ShowProfileFormAsync();
            }
            else
            {
                // A cancelled poll returns quietly, since the user switched channel or left. A
                // timeout or server error closes the form as Canceled with the server message.
                if (_ctsCallbackTimeout == null || _ctsCallbackTimeout.IsCancellationRequested) return;
                CloseForm(true, checkCodeResponse?.DisplayMessage);
            }
        }

        /// <summary>
        /// Validates the typed code and connectivity, waits for any push activation still running,
        /// then checks the code with the server. A server error with IsAbort closes the form; other
        /// errors keep it open. Success ends the flow the same way as a confirmed poll.
        /// </summary>
        private async Task CheckCodeAsync(string phone, string code)
        {
            if (CheckForm() == false)
            {
                return;
            }

            if (!Util.IsOnline(this))
            {
                Util.ToastShow("Отсутствует подключение", ToastLength.Short, this);
                return;
            }
            _isCheckCodeStarted = true;
            HideKeyboard();

            // Если активация Push, ожидаем результат его выполнения, иначе можем получить ошибку подключения в двух запросах
            while (_activationType == ActivationType.Push && _isPushForceComplete == false)
            {
                await Task.Delay(1);
            }
            // The customer id is sent only for push confirmation; other channels pass null.
            var customerId = _activationType == ActivationType.Push
                ? (Guid?) AppSettings.BonusSystem.CustomerId
                : null;
            ShowBusy();
            CheckCodeResponse response;
            try
            {
                response = await ApiDeliveryWorker.Bonus.CheckCode(phone, customerId, code, _activationType);
            }
            finally
            {
                HideBusy();
            }

            // A null response means no usable answer; the form stays open for another try.
            if (response == null)
            {
                eCode.SetFocus();
                // Проверяем ошибку подключения
                Util.ToastShow("Произошла ошибка на сервере", ToastLength.Short, this);
            }
            else if (response.ErrorCode == ErrorCode.Error)
            {
                // IsAbort means the server refuses further tries, so the form closes as Canceled,
                // carrying the message.
                if (response.IsAbort)
                {
                    CloseForm(true, response.DisplayMessage ?? "Произошла ошибка на сервере");
                }
                else
                {
                    eCode.SetFocus();
                    Util.ToastShow(response.DisplayMessage ?? "Произошла ошибка на сервере", ToastLength.Short, this);
                }
            }
            else
            {
                // Stops the countdown or poll so a late poll result cannot close the form a second
                // time.
                CancelDelayTimeout();
                if (_isLoadingActivationTypePush)
                {
                    if (AppDelegate.Sender != null)
                    {
                        AppDelegate.Sender?.RaiseEventChangeAuth();
                        AppDelegate.Sender?.RaiseEventChangeProfile();
                        AppDelegate.Sender?.RaiseEventChangeBasket(null, false);
                    }
                    // Only the push-started path refreshes the push token before closing with Ok.
                    await FirebaseShared.UpdatePushToken(this);
                    CloseForm();
                }
                else
                    await ShowProfileFormAsync();
            }
        }

        /// <summary>
        /// Safe to call more than once: a null field is skipped, and any exception from Cancel or
        /// Dispose still leaves the field null.
        /// </summary>
        private void CancelDelayTimeout()
        {
            try
            {
                _ctsCallbackTimeout?.Cancel();
                _ctsCallbackTimeout?.Dispose();
                _ctsCallbackTimeout = null;
            }
            catch
            {
                _ctsCallbackTimeout = null;
            }
        }

        /// <summary>
        /// Asks for confirmation; only index 0, the "Да" item, logs the profile out and closes the
        /// form as Canceled.
        /// </summary>
        private void Logout()
        {
            void dialog_OnButtonClick(int index)
            {
                if (index == 0)
                {
                    TabHostForm.ProfileLogout();
                    CloseForm(true);
                }
            }

            var dialog = new PopupMenuListDialog(this, 
                "Вы действительно хотите выйти из личного кабинета?",
                new List<string> { "Да", "Нет" });
            // Removing before adding keeps the local handler attached once.
            dialog.OnItemClick -= dialog_OnButtonClick;
            dialog.OnItemClick += dialog_OnButtonClick;
            dialog.ShowCancel = false;
            dialog.Show();
        }

        /// <summary>
        /// Shows a wait dialog only when none is open, so nested ShowBusy calls share one dialog.
        /// </summary>
        private void ShowBusy()
        {
            if (_popupWaitDialog != null) return;

            _popupWaitDialog = new PopupWaitDialog(this, "", "", false);
            _popupWaitDialog.Show();
        }

        private void HideBusy()
        {
            _popupWaitDialog?.Hide();
            _popupWaitDialog = null;
        }

        /// <summary>
        /// async void lifecycle override. It reads the Intent extras; a missing channel becomes the
        /// value 1 cast to ActivationType, and a timeout of 0 becomes 300 seconds. It then styles
        /// the window and wires the views, and finally starts the flow.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Window == null) return;

            _userPhone = Intent?.GetStringExtra("paramUserPhone") ?? string.Empty;
            _activationType = (ActivationType)(Intent?.GetIntExtra("paramActivationType", 1) ?? 1);
            _phoneOutgoingCall = Intent?.GetStringExtra("paramPhoneOutgoingCall") ?? string.Empty;
            _timeoutFlowSec = Intent?.GetIntExtra("paramTimeoutFlowSec", 0) ?? 0;
            if (_timeoutFlowSec == 0)
                _timeoutFlowSec = TimeoutFlowSecDefault;

            SetContentView(Resource.Layout.ProfileLoginConfirmForm);
            if (Window == null) return;

            // Обновляем цвета и свойства окна
            var statusBarBGColor = AppColor.StatusBarBG;
            if (statusBarBGColor.IsLight())   // Если цвет светлый, значки в строке состояния нельзя смотреть. Делаем их тёмными
            {
                var systemUiVisibility = (int)Window.DecorView.SystemUiVisibility;
                systemUiVisibility |= (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)systemUiVisibility;
            }
            // The light navigation-bar flag needs API 27, so older devices keep the default icons.
            if ((OperatingSystem.IsAndroidVersionAtLeast(27)) &&
                AppColor.ListItemBottomPanelBG.IsLight())
            {
                var systemUiVisibility = (int)Window.DecorView.SystemUiVisibility;
                systemUiVisibility |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)systemUiVisibility;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            // Util's shared context now points to this activity.
            Util.UtilContext = this;
            
            var btnBuyCardForm = FindViewById<Button>(Resource.Id.btnBuyCardForm);
            var btnBackProfile = FindViewById<ImageButton>(Resource.Id.btnBackProfile);
            var lblProfileLoginConfirmFormCaption = FindViewById<TextView>(Resource.Id.lblProfileLoginConfirmFormCaption);
            lblConfirmCaption = FindViewById<TextView>(Resource.Id.lblProfileLoginCodeCaption);
            lblCodeFooter = FindViewById<TextView>(Resource.Id.lblProfileLoginCodeFooter);
            eCode = FindViewById<EditText>(Resource.Id.eProfileLoginCodeConfirm);
            btnNext = FindViewById<Button>(Resource.Id.btnProfileLoginCodeConfirm);
            btnLogout = FindViewById<TextView>(Resource.Id.btnProfileLoginConfirmCancel);
            btnTypeSwitch = FindViewById<TextView>(Resource.Id.btnTypeSwitch);

            btnOutgoingCall = FindViewById<Button>(Resource.Id.btnOutgoingCall);
            pbWaiting = FindViewById<ImageView>(Resource.Id.ivProfileLoginCodeConfirmWaiting);

            rlMain = FindViewById<RelativeLayout>(Resource.Id.rlProfileLoginCodeConfirm);
            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBuyCardForm, lblProfileLoginConfirmFormCaption);
            Util.SetTextFont(lblConfirmCaption, eCode, btnNext, lblCodeFooter, btnTypeSwitch, btnOutgoingCall, btnLogout);
            if (AppConfig.CaptionImageBG)
                FindViewById<ImageView>(Resource.Id.ivBuyCardFormBG).Visibility = ViewStates.Visible;

            btnNext.SetText("Далее".ToUpper());

            // Each handler in this method is removed before it is added, so it is attached once
            // even if OnCreate runs again on the same views.
            rlMain.Click -= RlMainOnClick;
            rlMain.Click += RlMainOnClick;

            // Computed once; later channel changes do not alter whether success closes the form or
            // opens ProfileForm.
            _isLoadingActivationTypePush = _activationType == ActivationType.Push;
            if (_isLoadingActivationTypePush) // Если экран загружен со страницы PasswordForm
            {
                btnBuyCardForm.SetHidden();
                lblProfileLoginConfirmFormCaption.SetVisible();
                btnBackProfile.SetVisible();
                lblProfileLoginConfirmFormCaption.SetText(
                    StringExtensions.ToUpper("Подтверждение", AppConfig.CaptionTextUpper));

                btnBackProfile.Click -= btnBackProfile_Click;
                btnBackProfile.Click += btnBackProfile_Click;
            }
            else // Иначе загружаем ее из формы ProfileForm
            {
                btnBuyCardForm.SetVisible();
                lblProfileLoginConfirmFormCaption.SetHidden();
                btnBackProfile.SetHidden();
                btnBuyCardForm.SetText(
                    StringExtensions.ToUpper("Подтверждение", AppConfig.CaptionTextUpper));

                btnBuyCardForm.Click -= btnBuyCardForm_Click;
                btnBuyCardForm.Click += btnBuyCardForm_Click;
            }

            eCode.TextChanged -= eCode_TextChanged;
            eCode.TextChanged += eCode_TextChanged;

            btnNext.Click -= btnNext_Click;
            btnNext.Click += btnNext_Click;

            btnTypeSwitch.Click -= btnTypeSwitch_Click;
            btnTypeSwitch.Click += btnTypeSwitch_Click;

            // Identity 0 makes the first click open the dialer; CheckCodeCallbackAsync and
            // Telegram change it to cancel.
            btnOutgoingCall.SetIdentity(0);
            btnOutgoingCall.Click -= btnOutgoingCall_Click;
            btnOutgoingCall.Click += btnOutgoingCall_Click;

            btnLogout.Click -= TxtCancelConfirmOnClick;
            btnLogout.Click += TxtCancelConfirmOnClick;

            // Runs last so every view and handler exists before the flow can use them.
            await OnCreateViewAsync();
        }

        /// <summary>
        /// Setting Text fires eCode_TextChanged, so a four-character code received from a push or
        /// SMS submits itself; the cursor is moved to the end.
        /// </summary>
        private void ReceiveAuthConfirmCode(string code)
        {
            eCode.Text = code;
            eCode.SetSelection(eCode.Text.Length);
        }

        private void HideKeyboard()
        {
            Util.HideKeyboard(this);
            var focus = eCode.FindFocus();
            focus?.ClearFocus();
        }

        /// <summary>
        /// Disables lbl and counts down once per second, so 20 shows 20 down to 1 and then
        /// re-enables it. It first cancels any earlier source, which also ends a running poll. On
        /// cancellation lbl is hidden; if the field is nulled between ticks it returns and leaves
        /// lbl disabled.
        /// </summary>
        private async Task CountDown(TextView lbl, int second)
        {
            CancelDelayTimeout();

            if (lbl == null) return;

            _ctsCallbackTimeout = new CancellationTokenSource();
            lbl.SetEnabled(false);
            while (second > 0)
            {
                lbl.SetText("Осталось подождать {0} сек".ToFormat(second));
                try
                {
                    if (_ctsCallbackTimeout == null) return;

                    await Task.Delay(1000, _ctsCallbackTimeout.Token);
                }
                catch (OperationCanceledException)
                {
                    lbl.SetHidden();
                    return;
                }
                second--;
            }
            lbl.SetEnabled();
        }

        /// <summary>
        /// Stops any timer, sets Ok or Canceled, and adds the message as "paramMessage" only when
        /// it passes IsNotNull. The slide-out direction depends on whether the form was opened for
        /// push.
        /// </summary>
        private void CloseForm(bool isError = false, string message = null)
        {
            CancelDelayTimeout();

            if (isError)
            {
                if (message.IsNotNull())
                {
                    var data = new Intent();
                    data.PutExtra("paramMessage", message);
                    SetResult(Result.Canceled, data);
                }
                else
                {
                    SetResult(Result.Canceled);
                }
            }
            else
                SetResult(Result.Ok);

            Finish();
            this.SlideClose(_isLoadingActivationTypePush
                ? Resource.Animation.Profile_slide_out_left_exit
                : Resource.Animation.Profile_slide_out_down_exit);
        }

        /// <summary>
        /// Back stops any countdown or poll before sliding the form out to the right; no result is
        /// set here.
        /// </summary>
        protected override bool OnBackClick()
        {
            CancelDelayTimeout();

            this.SlideRightClose();
            return false;
        }

        /// <summary>
        /// Waits, polling every 100 ms, until OnResume marks the form visible, so ProfileForm is
        /// started only from a visible form.
        /// </summary>
        private async Task ShowProfileFormAsync()
        {
            while (_isFormVisible == false)
            {
                await Task.Delay(100);
            }
            var intent = new Intent(this, typeof(ProfileForm));
            intent.PutExtra("paramUserPhone", _userPhone);
            StartActivityForResult(intent, RequestCodeLoginConfirm, ActivityOptions.MakeCustomAnimation(
                        this, Resource.Animation.Profile_slide_in_right_enter,
                        Resource.Animation.Profile_slide_out_left_exit)?.ToBundle());
        }

        /// <summary>
        /// The ProfileForm result, Ok or otherwise, becomes this form's result, and both close
        /// together.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case RequestCodeLoginConfirm:
                    SetResult(resultCode);
                    Finish();
                    break;
            }
        }

        /// <summary>
        /// Unsubscribing removes this activity from the shared Sender's event, so no code is
        /// delivered to a destroyed form.
        /// </summary>
        protected override void OnDestroy()
        {
            CancelDelayTimeout();
            UnSubscribeEvent();
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();
            OnResumeForm();
        }

        protected override void OnStop()
        {
            base.OnStop();
            OnStopForm();
        }

        #region Events

        /// <summary>
        /// Tapping the background hides the keyboard and clears focus from whatever view holds it.
        /// </summary>
        private void RlMainOnClick(object sender, EventArgs e)
        {
            Util.HideKeyboard(this);
            (rlMain.FindFocus())?.ClearFocus();
        }

        /// <summary>
        /// Back arrow in the push layout: closes as Canceled with no message.
        /// </summary>
        private void btnBackProfile_Click(object sender, EventArgs e)
        {
            CloseForm(true);
        }

        /// <summary>
        /// Caption button in the non-push layout: also closes as Canceled with no message.
        /// </summary>
        private void btnBuyCardForm_Click(object sender, EventArgs e)
        {
            CloseForm(true);
        }

        /// <summary>
        /// Auto-submits when the text is exactly four characters, so typing "1234" runs
        /// CheckCodeAsync; longer codes need a press of Next.
        /// </summary>
        private void eCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is EditText editText)
                if (editText.Text?.Length == 4)
                    btnNext.PerformClick();
        }

        /// <summary>
        /// async void, because it is an event handler; CheckCodeAsync reports its own errors
        /// through toasts or by closing the form.
        /// </summary>
        private async void btnNext_Click(object sender, EventArgs e)
        {
            await CheckCodeAsync(_userPhone, eCode.Text);
        }

        private async void btnTypeSwitch_Click(object sender, EventArgs e)
        {
            await ActivationNextTypeForceAsync();
        }

        /// <summary>
        /// SetIdentity(1) and SetIdentity("1") both differ from "0", so after a poll or Telegram
        /// starts, the button acts as Cancel.
        /// </summary>
        private async void btnOutgoingCall_Click(object sender, EventArgs e)
        {
            if (btnOutgoingCall.GetIdentity() == 0.ToString())
                await ShowPhoneDialerAsync();
            else 
                CloseForm(true);
        }

        private void TxtCancelConfirmOnClick(object sender, EventArgs e)
        {
            Logout();
        }
        #endregion
    }
}
