/*
 * A bottom-sheet view that verifies an email address in two steps: it asks the server to send a
 * code to the address, then checks the six-digit code the user types. The confirm button and the
 * code field both go through BtnNextClickAsync, which uses whether the code row is visible to
 * choose between sending and checking. Send and check each own a CancellationTokenSource that is
 * replaced per request and cancelled by CancelToken on failure, success, timeout or cleanup. A
 * one-second timer counts down the code lifetime and closes the sheet when it runs out, and a
 * global layout listener reports height changes to the host. Init supplies the phone and email
 * used by the API calls and shows the email row.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Views.InputMethods;
using DeliveryMobile.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using DeliveryMobile.Dialogs.BottomSheet.Abstractions;
using DeliveryMobile.Dialogs;
using Android.App;

namespace DeliveryMobile
{
    public class EmailVerificationView : LinearLayout, IBottomSheetHeightChangeNotifier, IBottomSheetDialogContent
    {
        public View ContentView => this;
        /// <summary>
        /// Converts pixels to density-independent units: for example, 900 px at density 3 gives
        /// 300.
        /// </summary>
        public float GetViewHeight() => MeasuredHeight / AppDisplayMetrics.Density;

        public event Action OnChangeHeight;
        public event Action OnSuccess;
        public event Action<string> OnError;
        public event Action OnClose;

        private Resources AppResources => Resources ?? throw new InvalidOperationException();
        private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();

        private readonly TextView lblTitle;

        private readonly LinearLayout vEmail;
        private readonly EditText eEmail;

        private readonly LinearLayout vCode;
        private readonly EditText eCode;
        private readonly TextView lblExpired;
        private readonly Button btnConfirm;
        private readonly ImageView rbWait;

        private readonly Context _context;

        private TimerService _timerService;
        private ViewTreeObserver.IOnGlobalLayoutListener _listener;

        /// <summary>
        /// True during the three-second error display, so timer ticks keep counting down without
        /// overwriting the error text in lblExpired.
        /// </summary>
        private bool _isErrorShowingState = false;

        /// <summary>
        /// Fields are cleared by CleanupInternal, so code that runs after an await re-reads them
        /// and drops its result when they are null or cancelled.
        /// </summary>
        private CancellationTokenSource _ctsSend;
        private CancellationTokenSource _ctsCheck;

        private string _email = string.Empty;
        private string _phone = string.Empty;
        
        /// <summary>
        /// Code lifetime in seconds, decremented once per timer tick; 600 is ten minutes.
        /// </summary>
        private int _codeExpiredTime = 600;

        public EmailVerificationView(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
            _context = context;

            LayoutInflater.From(context)?
                .Inflate(Resource.Layout.email_verification_view, this, true);

            lblTitle = FindViewById<TextView>(Resource.Id.txt_email_caption) ?? throw new NullReferenceException();

            vEmail = FindViewById<LinearLayout>(Resource.Id.email_row_view) ?? throw new NullReferenceException();
            eEmail = FindViewById<EditText>(Resource.Id.email_edit_view) ?? throw new NullReferenceException();

            vCode = FindViewById<LinearLayout>(Resource.Id.verification_code_row_view) ?? throw new NullReferenceException();
            eCode = FindViewById<EditText>(Resource.Id.code_edit_text_view) ?? throw new NullReferenceException();
            lblExpired = FindViewById<TextView>(Resource.Id.txt_expired_date) ?? throw new NullReferenceException();

            btnConfirm = FindViewById<Button>(Resource.Id.btn_confirm_email) ?? throw new NullReferenceException();
            rbWait = FindViewById<ImageView>(Resource.Id.rb_btn_email_confirm) ?? throw new NullReferenceException();

            Util.SetTextFont(AppConfig.FontSizeLarge, lblTitle);
            Util.SetTextFont(eCode);
            Util.SetTextFont(AppConfig.FontSizeLarge, eEmail);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblExpired, btnConfirm);

            Util.SetTextColor(AppColor.FormText, lblTitle, eCode);
            Util.SetTextColor(AppColor.Link, lblExpired);

            lblTitle.SetText("Для онлайн-оплаты необходимо подтвердить Ваш электронный адрес");

            eEmail.SetText(AppSettings.BonusSystem.Email.Trim());
            eEmail.SetHint("Эл. адрес");

            // The email row stays hidden until Init calls SetViewEmailState.
            vEmail.SetHidden(true);


            lblExpired.SetText("Осталось ({0})".ToFormat(GetMinutesAndSecondsPretty(_codeExpiredTime)));

            eCode.Text = "";

            vCode.SetHidden(true);

            rbWait.SetHidden(true);

            eCode.TextChanged += ECodeTextChanged;

            // A hidden code row means the user is still on the email step, so the tap sends a
            // code; otherwise it checks the typed code.
            btnConfirm.SetScaleOnClick(() => _ = BtnNextClickAsync(!vCode.IsVisible()));
        }

        public void Init(string phone, string email)
        {
            _phone = phone;
            _email = email;

            SetViewEmailState();
        }

        void IBottomSheetDialogContent.Cleanup() => CleanupInternal();
        /// <summary>
        /// Cancels without disposing, so a pending send or check can still read
        /// IsCancellationRequested after its await and stop.
        /// </summary>
        private void CancelToken()
        {
            if (_ctsSend is { IsCancellationRequested: false })
            {
                _ctsSend.Cancel();
            }

            if (_ctsCheck is { IsCancellationRequested: false })
            {
                _ctsCheck.Cancel();
            }
        }

        /// <summary>
        /// Runs from both IBottomSheetDialogContent.Cleanup and OnDetachedFromWindow, so it must
        /// tolerate a second call: each step is null-guarded and then nulls its field. Clearing the
        /// events drops the host's handlers.
        /// </summary>
        private void CleanupInternal()
        {
            CancelToken();

            _ctsSend?.Dispose();
            _ctsCheck?.Dispose();

            _ctsSend = null;
            _ctsCheck = null;

            _timerService?.StopTimer();
            _timerService = null;

            if (_listener != null)
            {
                ViewTreeObserver?.RemoveOnGlobalLayoutListener(_listener);
                _listener = null;
            }

            eCode.TextChanged -= ECodeTextChanged;

            OnChangeHeight = null;
            OnSuccess = null;
            OnError = null;
            OnClose = null;
        }

        /// <summary>
        /// Enables the button at exactly six characters and submits as soon as the sixth character
        /// is typed.
        /// </summary>
        private async void ECodeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            btnConfirm.SetEnabled(eCode.GetText().Length == 6);

            if (eCode.GetText()?.Length == 6)
            {
                await BtnNextClickAsync(!vCode.IsVisible());
            }
        }

        private void SetViewEmailState()
        {
            vEmail.SetVisible(true);
            vCode.SetHidden(true);
            btnConfirm.SetText("Далее".ToUpper());

            if (eEmail.GetText().Trim().IsNull())
            {
                eEmail.SetFocus();
            }

            this.RequestLayout();
        }

        private void SetViewCodeState()
        {
            // _email was set in BtnNextClickAsync just before this call, so the title shows the
            // address the code is sent to.
            lblTitle.SetText("Пожалуйста, введите код, отправленный на\n{0}".ToFormat(_email));
            vEmail.SetHidden(true);
            vCode.SetVisible(true);
            btnConfirm.SetText("Подтвердить".ToUpper());
            // The button stays disabled until ECodeTextChanged sees six characters.
            btnConfirm.SetEnabled(false);
            eCode.SetFocus();

            this.RequestLayout();
        }

        private async Task BtnNextClickAsync(bool isSend)
        {
            if (isSend)
            {
                // Captured before switching views; this is the address sent to the server and
                // saved to AppSettings on success.
                _email = eEmail.GetText().Trim();

                SetViewCodeState();
                // The countdown starts before the request is sent, so it keeps running while the
                // send is in flight.
                StartTimerCheck();
                await BtnSendClickAsync();
            }
            else
            {
                await BtnCheckClickAsync();
            }
        }

        private async Task BtnSendClickAsync()
        {
            // Cancels and disposes any earlier send before making a fresh source for this request.
            await (_ctsSend?.CancelAsync() ?? Task.CompletedTask);
            _ctsSend?.Dispose();
            _ctsSend = new CancellationTokenSource();

            (bool isSuccess, string error) = await SendVerificationCodeAsync(_ctsSend.Token);
            // Drops the result when CancelToken or CleanupInternal acted during the await.
            if (_ctsSend is null || _ctsSend.IsCancellationRequested)
            {
                return;
            }

            if (!isSuccess)
            {
                CancelToken();

                // The popup needs a non-empty message and an Activity context; OnError fires
                // either way.
                if (!string.IsNullOrEmpty(error) &&
                    _context is Activity act)
                {
                    act.RunOnUiThread(() =>
                    {
                        new PopupSimpleDialog(act, "Эл. адрес", $"{error}", "OK", "", "").Show();
                    });
                }

                OnError?.Invoke(error);
            }
        }

        /// <summary>
        /// A null response or any non-success code gives an error message, with RateLimit mapped to
        /// its own text. Cancellation returns (false, empty). SetUnBusy runs in finally on every
        /// path.
        /// </summary>
        private async Task<(bool, string)> SendVerificationCodeAsync(CancellationToken token) // (bool isSuccess, string error)
        {
            string error = string.Empty;

            try
            {
                var r1 = await ApiDeliveryWorker.Bonus.EmailVerificationSend(_phone, _email, token);
                if (r1 == null || r1.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
                {
                    error = (r1?.ErrorCode == ApiDeliveryWorker.ErrorCode.RateLimit)
                        ? "Превышено количество попыток"
                        : "Ошибка подтверждения email";
                }
            }
            catch (OperationCanceledException)
            {
                return (false, string.Empty);
            }
            finally
            {
                SetUnBusy();
            }

            return (error.IsNull(), error);
        }

        private async Task BtnCheckClickAsync()
        {
            // Local validation comes before any network call; a bad code shows its message for
            // three seconds.
            if (!CheckForm())
            {
                await ShowErrorAsync("Неверный код");
                eCode.SetFocus();
                return;
            }

            // CheckForm already proved the text parses; this parse gets the value, so "012345" is
            // sent as 12345.
            if (!int.TryParse(eCode.Text, out var code))
            {
                return;
            }

            await (_ctsCheck?.CancelAsync() ?? Task.CompletedTask);
            _ctsCheck?.Dispose();
            _ctsCheck = new CancellationTokenSource();

            (bool isSuccess, string error) = await EmailVerificationCheckAsync(code, _ctsCheck.Token);
            // Same rule as the send path: a cancelled or cleared source means the result is
            // ignored.
            if (_ctsCheck is null || _ctsCheck.IsCancellationRequested)
            {
                return;
            }

            if (!isSuccess)
            {
                eCode.SetFocus();
                await ShowErrorAsync(error);

                return;
            }
            
            // Assumes the context is an Activity; the cast throws otherwise.
            Util.HideKeyboard((Activity)_context);

            AppSettings.BonusSystem.Email = _email;
            AppSettings.BonusSystem.IsEmailConfirmed = true;

            // Cancels both sources so no send or check still pending acts after success.
            CancelToken();

            OnSuccess?.Invoke();
        }

        private async Task<(bool isSuccess, string error)> EmailVerificationCheckAsync(int code, CancellationToken token)
        {
            // Shows the spinner in place of the button caption; the finally block restores it.
            SetBusy();

            string error = string.Empty;
            try
            {
                var r2 = await ApiDeliveryWorker.Bonus.EmailVerificationCheck(_phone, _email, code, token);
                if (r2 == null || r2.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
                {
                    // Fail maps to a wrong-code message, RateLimit to too many attempts, and
                    // anything else, including a null response, to the generic message.
                    error = r2?.ErrorCode switch
                    {
                        ApiDeliveryWorker.ErrorCode.Fail => "Неверный код",
                        ApiDeliveryWorker.ErrorCode.RateLimit => "Превышено количество попыток",
                        _ => "Ошибка подтверждения email"
                    };
                }
            }
            catch (OperationCanceledException)
            {
                return (false, string.Empty);
            }
            finally
            {
                SetUnBusy();
            }

            return (error.IsNull(), error);
        }

        private bool CheckForm()
        {
            // Needs exactly six characters that int.TryParse accepts, so "12345a" fails.
            return (!eCode.GetText().IsNull() &&
                (eCode.GetText().Length == 6 && int.TryParse(eCode.Text, out _)));
        }

        private void StartTimerCheck()
        {
            _timerService = new TimerService();
            // Ticks every second and moves each tick onto the UI thread through the Activity.
            _timerService.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                ((Activity)_context).RunOnUiThread(() =>
                {
                    // Closes at 1 rather than 0: starting at 600, 599 ticks bring the counter to 1
                    // and the 600th tick closes, about 600 seconds after start. The label
                    // therefore never shows zero.
                    if (_codeExpiredTime == 1)
                    {
                        CancelToken();
                        OnClose?.Invoke();
                        return;
                    }

                    _codeExpiredTime -= 1;

                    // The counter still decrements during an error; the label picks up the current
                    // value on the first tick after the flag clears.
                    if (_isErrorShowingState)
                    {
                        return;
                    }
                    
                    lblExpired.SetTextColor(AppColor.Link);
                    lblExpired.SetText("Осталось ({0})".ToFormat(GetMinutesAndSecondsPretty(_codeExpiredTime)));
                });
            });
        }

        /// <summary>
        /// Formats seconds as minutes and seconds: 600 gives "10 мин", 125 gives "2 мин 5 сек", 45
        /// gives "45 сек" and 0 gives an empty string.
        /// </summary>
        private static string GetMinutesAndSecondsPretty(int sec)
        {
            const string minStr = "мин";
            const string secStr = "сек";

            string result = "";
            
            if (sec >= 60)
            {
                int min = sec / 60;
                result += $"{min} {minStr}";
                sec %= 60;
            }

            if (sec > 0)
            {
                // Adds the space only when a minute part was already written.
                result += result.IsNotNull() ? " " : "";
                result += $"{sec} {secStr}";
            }

            return result;
        }

        private void SetBusy()
        {
            // Stashes the current caption through SetIdentity so SetUnBusy can put it back after
            // the spinner.
            btnConfirm.SetIdentity(btnConfirm.GetText());
            btnConfirm.SetText("");

            rbWait.SetVisible(true);
            rbWait.StartProgressBar();

            btnConfirm.SetEnabled(false);

            lblExpired.Alpha = 0.7f;
        }

        private void SetUnBusy()
        {
            rbWait.SetHidden(true);
            rbWait.StopProgressBar();

            // Re-enables the button only if six characters are typed, matching ECodeTextChanged.
            btnConfirm.SetEnabled(eCode.GetText().Length == 6);
            eCode.SetEnabled(true);

            lblExpired.Alpha = 1f;
            
            // Restores the caption only when one was stashed.
            if (btnConfirm.GetIdentity().IsNotNull())
            {
                btnConfirm.SetText(btnConfirm.GetIdentity());
            }
        }

        private async Task ShowErrorAsync(string message)
        {
            _isErrorShowingState = true;

            lblExpired.SetTextColor(AppColor.WarningText);
            lblExpired.SetText(message);

            // Remembers the button state so it is restored after the 3000 ms pause. The error text
            // stays until the next timer tick after the flag clears.
            bool isEnable = btnConfirm.Enabled;
            btnConfirm.SetEnabled(false);

            await Task.Delay(3000);

            btnConfirm.SetEnabled(isEnable);

            _isErrorShowingState = false;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // Registered on attach and removed by CleanupInternal on detach.
            _listener = new GlobalLayoutListener(this);
            ViewTreeObserver?.AddOnGlobalLayoutListener(_listener);
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            CleanupInternal();
        }

        /// <summary>
        /// Fires OnChangeHeight only when the measured height differs from the last one seen.
        /// Starting _prevH at -1 makes the first layout always fire, because a measured height is
        /// never negative.
        /// </summary>
        private class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private readonly EmailVerificationView _owner;
            private int _prevH;

            public GlobalLayoutListener(EmailVerificationView owner)
            {
                _owner = owner;
                _prevH = -1;
            }

            public void OnGlobalLayout()
            {
                int h = _owner.MeasuredHeight;
                if (h == _prevH)
                {
                    return;
                }
                _prevH = h;

                _owner.OnChangeHeight?.Invoke();
            }
        }
    }
}
