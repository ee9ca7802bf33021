/*
 * Runs the phone-number login screen. The user types a number that always starts with '+' and
 * picks SMS, incoming call or Telegram, from the options the external configuration allows, and
 * the number goes to the bonus activation API. A successful reply opens ProfileLoginConfirmForm
 * with the number, activation type, call-back phone and timeout. An OK result from that form
 * closes this screen with OK too. Before each request, a client-side limit kept as encrypted
 * timestamps in shared storage may refuse it, and one wait dialog covers each request in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static DeliveryMobile.ApiDeliveryWorker;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content.Res;
using DeliveryMobile.Activities.Base;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using Java.Lang;
using Exception = System.Exception;
using OperatingSystem = System.OperatingSystem;
using String = System.String;

namespace DeliveryMobile
{
	[Activity(Label = "Авторизация",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	
	public class ProfileLoginForm : BaseBackClickActivity
	{
#pragma warning disable 169, 649

		private EditText ePhone;
        private TextView lblPhoneCaption;
        private TextView btnHaveCode;
        private Button btnTelegram;
        private Button btnNext;

        /// <summary>
        /// Passed to StartActivityForResult and matched in OnActivityResult to recognise the
        /// confirmation form's reply.
        /// </summary>
        private const int RequestCodeProfileLoginConfirm = 1;

        /// <summary>
        /// Set by a back press that only shows the exit toast; RunTimerCloseApp clears it after
        /// three seconds, so only a second press within that time closes.
        /// </summary>
        private bool _isCloseable;

        private CancellationTokenSource _timerCloseApp;
        
        private ConfigExternal _configExternal;

        private PopupWaitDialog _popupWaitDialog;

        /// <summary>
        /// Filled by InitAuthorizationType; when true, btnNext asks for an incoming-call activation
        /// instead of SMS, even if SMS is also allowed.
        /// </summary>
        private bool _isCall;
		
#pragma warning restore 169, 649

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (Window == null)
				return;
			
			SetContentView (Resource.Layout.ProfileLoginForm);
			
			if (Window == null)
				return;

			if (AppColor.StatusBarBG.IsLight())
			{
				// The light-status-bar bit is OR-ed into the current flags so bits already set on
				// the decor view are kept.
				var flags = (int) Window.DecorView.SystemUiVisibility;
				flags |= (int) SystemUiFlags.LightStatusBar;
				
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags;
			}
			
			// The light navigation bar flag is only applied on API 27 and newer.
			if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
			{
				var flags = (int) Window.DecorView.SystemUiVisibility;
				flags |= (int) SystemUiFlags.LightNavigationBar;
				
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags;
			}
			
			this.SetStatusBarColor(AppColor.StatusBarBG);
			
			Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
			
			this.ApplyInsetsWithStatusAndNavigationBar();
			
			Util.UtilContext = this;

            var btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            var lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);
            btnTelegram = FindViewById <Button>(Resource.Id.btnTelegram);
            btnNext = FindViewById <Button>(Resource.Id.btnNext);
            lblPhoneCaption = FindViewById<TextView>(Resource.Id.lblPhoneCaption);
            ePhone = FindViewById<EditText>(Resource.Id.ePhone);
            btnHaveCode = FindViewById<TextView>(Resource.Id.btnHaveCode);
            var btnTermsOfUse = FindViewById<TextView>(Resource.Id.btnTermsOfUse);
            
            var svBaseContent = FindViewById<LinearLayout>(Resource.Id.svBaseContent);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblCaption);
			Util.SetTextFont(btnTelegram, btnNext, lblPhoneCaption, ePhone, btnNext, btnTermsOfUse, btnHaveCode);
			
			if (AppConfig.CaptionImageBG)
				FindViewById<ImageView>(Resource.Id.imgCaption).Visibility = ViewStates.Visible;
			
			lblCaption.Text = "Авторизация".ToUpper(AppConfig.CaptionTextUpper);
			
            btnNext.Text = "Далее".ToUpper();
            btnHaveCode.Text = "У меня уже есть код";
			btnTermsOfUse.Text = "Нажимая на кнопку, Вы принимаете\nусловия предоставления услуги";

			svBaseContent.Click  -= Ev_OnClickBaseContent;
			svBaseContent.Click  += Ev_OnClickBaseContent;

			// CheckRequiredForm returns false, so the back button stays visible and is wired to
			// close the form.
			if (CheckRequiredForm())
				btnBack.SetHidden();
			else
            {
	            btnBack.Click -= Ev_OnClickClose;
	            btnBack.Click += Ev_OnClickClose;
            }

			_configExternal = AppConfig.External;

			btnTermsOfUse.SetAlphaOnClick(ShowAgreementActivity);
			btnTermsOfUse.SetVisible(!AppConfig.External.UserAgreementUrl.IsNull());
			
            btnTelegram.Click -= (_, _) => Activation(ePhone.Text, ActivationType.Telegram);
            btnTelegram.Click += (_, _) => Activation(ePhone.Text, ActivationType.Telegram);
			
			btnNext.Click -= (_, _) => Activation(ePhone.Text, _isCall ? ActivationType.IncomingCall : ActivationType.Sms);
			btnNext.Click += (_, _) => Activation(ePhone.Text, _isCall ? ActivationType.IncomingCall : ActivationType.Sms);
			
			btnHaveCode.SetAlphaOnClick(HaveCodeClick);

			// The "+375" prefix is set before OnTextChanged is attached, so this first text does
			// not pass through that handler; the 16-character filter matches the upper bound
			// CheckForm accepts.
			ePhone.SetText("+375");
			ePhone.TextChanged -= OnTextChanged;
            ePhone.TextChanged += OnTextChanged;
			ePhone.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(Convert.ToInt16("16")) });
			ePhone.Hint = "375*********";
			
			ePhone.RequestFocus();

            // Runs after the click handlers are attached and decides which of them the user can
            // reach and what the caption says.
            InitAuthorizationType();
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (sender == null)
				return;

			var str = e.Text?.ToString() ?? "";

			// Any text that is empty, lacks a leading '+', or has more than one '+' is rebuilt as
			// one '+' plus the text with every '+' removed, e.g. "375" becomes "+375", and the
			// caret moves to just after the '+'.
			if ((str.Length == 0) || (str.First() != '+') || (str.Count(c => c == '+') > 1))
			{
				((EditText)sender).Text = "+" + str.Replace("+", "");
				((EditText)sender).SetSelection(1);
			}
			
			// Thirteen characters is '+' plus twelve digits, e.g. "+375291234567", at which point
			// the keyboard is hidden.
			if (str.Length == Convert.ToInt16("13"))
				Util.HideKeyboard(this);
		}

		private void ShowAgreementActivity(object sender, EventArgs e)
        {
            // An empty or null URL does nothing; a URL that cannot be opened shows a toast instead
            // of throwing.
            if (!string.IsNullOrEmpty(AppConfig.External.UserAgreementUrl))
                try
                {
                    var uriUrl = Android.Net.Uri.Parse(AppConfig.External.UserAgreementUrl);
                    var launchBrowser = new Intent(Intent.ActionView, uriUrl);
                    StartActivity(launchBrowser);
                }
                catch
                {
                    Util.ToastShow("Не удается открыть ссылку", context: this);
                }
        }

		/// <summary>
		/// For HaveCode the call passes no call-back phone and a zero timeout, so the confirmation
		/// form gets null and 0 for those extras.
		/// </summary>
		private void ShowLoginConfirmActivity(ActivationType type, string phoneOutgoingCall = null, int timeoutFlowSec = 0)
        {
	        var intent = new Intent(this, typeof(ProfileLoginConfirmForm));

            intent.PutExtra("paramUserPhone", ePhone.Text);
            intent.PutExtra("paramActivationType", (int) type);
            intent.PutExtra("paramPhoneOutgoingCall", phoneOutgoingCall);
            intent.PutExtra("paramTimeoutFlowSec", timeoutFlowSec);

            var activityOptions = ActivityOptions.MakeCustomAnimation(this, Resource.Animation.ap_app_open_enter, Resource.Animation.ap_app_close_exit);

            StartActivityForResult(intent, RequestCodeProfileLoginConfirm, activityOptions?.ToBundle());
        }

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // An OK reply from the confirmation form is passed on as this form's own OK result
            // before it finishes.
            if ((requestCode == RequestCodeProfileLoginConfirm) && (resultCode == Result.Ok))
            {
                SetResult(Result.Ok);

                Finish();

                return;
            }

            // Any other reply that carries data shows a non-cancelable dialog with its
            // paramMessage, or a generic server-error text when that extra is missing.
            if (data != null)
            {
                var message = data.GetStringExtra("paramMessage");

                RunOnUiThread(() =>
                {
                    var popupSimpleDialog = new Dialogs.PopupSimpleDialog(this, "Далее", message ?? "Произошла ошибка на сервере", "OK");

                    popupSimpleDialog.SetCancelable(false);

                    popupSimpleDialog.Show();
                });
            }
        }

		private static bool CheckRequiredForm()
		{
			return false;
		}

		/// <summary>
		/// The token source is created once and reused; if the three-second delay is cancelled the
		/// flag is left as it is.
		/// </summary>
		private async void RunTimerCloseApp()
		{
			if (_timerCloseApp == null)
				_timerCloseApp = new CancellationTokenSource();

            try
            {
                await Task.Delay(Convert.ToInt16("3000"), _timerCloseApp.Token);
            }
            catch
            {
                return;
            }

			_isCloseable = false;
		}

		#region "--- EVENTS ---"
		public override void OnBackPressed()
        {
        }

        /// <summary>
        /// Since CheckRequiredForm returns false, each back click takes the first branch and slides
        /// the form closed.
        /// </summary>
        protected override bool OnBackClick()
        {
	        if (!CheckRequiredForm())
	        {
		        this.SlideDownClose();

		        return false;
	        }

	        if (!_isCloseable)
	        {
		        _isCloseable = true;

		        Util.ToastShow("Нажмите ещё раз для выхода", context: this);

		        RunTimerCloseApp();

		        return true;
	        }

	        SetResult(0);

	        this.SlideDownClose();
	        
	        return false;
        }

        private void Ev_OnClickBaseContent(object sender, EventArgs e)
        {
	        Util.HideKeyboard(this);

	        (sender as View)?.FindFocus()?.ClearFocus();
        }

        private void Ev_OnClickClose(object sender, EventArgs e) => CloseForm();

        private void CloseForm()
        {
	        Finish();
	        
	        this.SlideDownClose();
        }
        
        private bool CheckForm(string phone)
        {
	        // Accepts 12 to 16 characters, counting the '+', e.g. "+37529123456" passes and
	        // "+3752912345" is refused with a toast and focus on the field.
	        if (string.IsNullOrEmpty(phone) || (phone.Length < Convert.ToInt16("12")) || (phone.Length > Convert.ToInt16("16")))
	        {
		        Util.ToastShow("Неверный формат телефонного номера", context: this);
		        
		        ePhone.SetFocus();
		        
		        return false;
	        }

	        return true;
        }

        #endregion
        
        /// <summary>
        /// Checks run in order: number format, then the request limit, then connectivity; the limit
        /// check records an attempt, so an offline try still counts toward it.
        /// </summary>
        private async void Activation(string phone, ActivationType activationType)
        {
            Util.HideKeyboard(this);
            
            if (!CheckForm(phone))
	            return;

            if (!CheckActivationAllow())
            {
	            Util.ToastShow("Превышено количество запросов. Попробуйте повторить через {0} минут".ToFormat(5), context: this);
	            
	            return;
            }

            if (!Util.IsOnline(this))
            {
	            Util.ToastShow("Отсутствует подключение", context: this);	
	            
	            return;
            }

            // For Telegram the request is only sent after the user taps OK in the explanation
            // dialog; other types send it at once.
            if (activationType == ActivationType.Telegram)
            {
                var p = new Dialogs.PopupSimpleDialog(this, "Войти через Telegram", "Вы будете перенаправлены в безопасный Telegram-чат \"DELIVERYmobile Bot\".\nПосле открытия чата, нажмите кнопку \"Старт\" и следуйте инструкциям.", "OK",
                    "Отмена");
                p.OkClick -= async () =>
                {
                    try
                    {
                        await ProceedActivation();
                    }
                    catch
                    {
                    }
                };
                p.OkClick += async () =>
                {
                    try
                    {
                        await ProceedActivation();
                    }
                    catch
                    {
                    }
                };
                p.Show();
            }
            else
            {
                try
                {
                    await ProceedActivation();
                }
                catch
                {
                }
            }

            return;

            // The wait dialog is hidden in finally so a throwing API call does not leave it on
            // screen; exceptions then reach the callers, which swallow them.
            async Task ProceedActivation()
            {
                ShowBusy();

                ActivationResponse jsonResponse;

                try
                {
                    jsonResponse = await ApiDeliveryWorker.Bonus.Activation(phone, activationType);
                }
                finally
                {
                    HideBusy();
                }

                // A null reply or any error code shows the server's DisplayMessage when present,
                // otherwise a generic server-error toast, and stays on this screen.
                if ((jsonResponse == null) || (jsonResponse.ErrorCode != ApiDeliveryWorker.ErrorCode.Success))
                {
                    if (jsonResponse != null && jsonResponse.DisplayMessage.IsNotNull())
                        Util.ToastShow(jsonResponse.DisplayMessage, context: this);
                    else
                        Util.ToastShow("Произошла ошибка на сервере", context: this);

                    return;
                }

                // The confirmation form gets the type from the reply, not the one requested,
                // together with the call-back phone and timeout it returned.
                ShowLoginConfirmActivity(jsonResponse.Type, jsonResponse.PhoneWaitCall, jsonResponse.TimeoutFlowSec);
            }

        }

        private void InitAuthorizationType()
        {
            // Telegram availability on the device is passed in, so the returned list reflects both
            // the configuration and the installed apps.
            var values = _configExternal.GetAuthorizationTypeList(Util.AppExternalTelegramAvailable(this));

            var telegramAvailable = values.Any(x => x == AuthorizationTypeEnum.Telegram);
            var smsAvailable = values.Any(x => x == AuthorizationTypeEnum.Sms);
            _isCall = values.Any(x => x == AuthorizationTypeEnum.Call);

            btnTelegram.SetVisible(telegramAvailable);
            // btnNext serves both SMS and call login, and btnHaveCode follows its visibility.
            btnNext.SetVisible(_isCall || smsAvailable);
            btnHaveCode.SetVisible(btnNext.IsVisible());

            // Three caption cases: both buttons visible, only Telegram visible, or any other
            // combination, which falls back to the generic caption.
            if (btnTelegram.IsVisible() && btnNext.IsVisible())
            {
                lblPhoneCaption.Text = "Укажите телефон и выберите один\nиз способов входа";

                btnNext.SetText("Войти по СМС");
            }
            else if (btnTelegram.IsVisible() && !btnNext.IsVisible())
            {
                lblPhoneCaption.Text = "Укажите телефон и нажмите кнопку \"Войти через Telegram\"";
            }
            else
            {
                lblPhoneCaption.Text = "Для оформления заказа войдите в личный кабинет";

                btnNext.SetText("Далее".ToUpper());
            }
        }
		
        private void HaveCodeClick(object sender, EventArgs e)
        {
	        if (!CheckForm(ePhone.Text))
		        return;
	        
            ShowLoginConfirmActivity(ActivationType.HaveCode);
        }


        #region GetSetActivationList

        /// <summary>
        /// Sliding-window limit: stamps older than 60 seconds are dropped, and if ten earlier calls
        /// remain within that window this call is refused; otherwise the current time is appended.
        /// </summary>
        private static bool CheckActivationAllow()
        {
	        var dt = DateTime.Now;

	        var list = GetActivationList() ?? new List<DateTime>();

	        try
	        {
		        // Iterates backwards so RemoveAt does not shift entries still to be checked.
		        for (var i = list.Count - 1; i >= 0; i--)
			        if (list[i].AddSeconds(Convert.ToInt32("60")) < dt)
				        list.RemoveAt(i);

                // On the 10th request inside the window the list is replaced by 10 stamps set 240
                // seconds ahead, so they only expire after 240 + 60 = 300 seconds, matching the
                // 5-minute wait, since each stamp is kept until it is 60 seconds in the past.
                if (list.Count >= Convert.ToInt32("10"))
                {
	                list.Clear();

                     for (var i = 0; i < Convert.ToInt32("10"); i++)
	                     list.Add(dt.AddSeconds(Convert.ToInt32("240")));
                   
                    return false;
                }

		        list.Add(dt);
	        }
	        finally
	        {
		        // Saved in finally so both the pruned list and the replaced blocking stamps
		        // persist across app restarts.
		        SetActivationList(list);
	        }

	        return true;
        }

        /// <summary>
        /// Missing, undecryptable or unparsable storage yields an empty list, which lets the next
        /// request through.
        /// </summary>
        private static List<DateTime> GetActivationList()
        {
            var val = Util.GetSharedString("al");

            if (val.IsNull())
            {
                return new List<DateTime>();
            }

            // The key string here must stay identical to the one in SetActivationList, or stored
            // stamps can no longer be read.
            val = AesCrypt.DecryptString(val, UtilShared.ReverseString("=81Xf91Xf91Xf91Xf9VWFt0XUNVSM9lTPlEVBZVSUNUQ"));

            if (val.IsNull())
            {
	            return new List<DateTime>();
            }
            
             try
             {
                 return Newtonsoft.Json.JsonConvert.DeserializeObject<List<DateTime>>(val) ?? new List<DateTime>();
             }
             catch
             {
                 return new List<DateTime>();
             }
        }
        
        /// <summary>
        /// Serialises the list to JSON and encrypts it under the "al" key read back by
        /// GetActivationList.
        /// </summary>
        private static void SetActivationList(List<DateTime> list) => Util.SetSharedValue("al", AesCrypt.EncryptString(Newtonsoft.Json.JsonConvert.SerializeObject(list), UtilShared.ReverseString("=81Xf91Xf91Xf91Xf9VWFt0XUNVSM9lTPlEVBZVSUNUQ")));
        
        #endregion

        /// <summary>
        /// Only one wait dialog exists at a time; a second call while one is shown does nothing.
        /// </summary>
        private void ShowBusy()
        {
	        if (_popupWaitDialog != null)
		        return;

	        _popupWaitDialog = new PopupWaitDialog(this, "", "", false);
	        _popupWaitDialog.Show();
        }

        /// <summary>
        /// Clearing the field lets the next ShowBusy create a fresh dialog.
        /// </summary>
        private void HideBusy()
        {
	        _popupWaitDialog?.Hide();
	        _popupWaitDialog = null;
        }
	}
}
