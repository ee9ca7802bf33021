/*
 * Lets a guest view and edit name, sex, birthday, e-mail and consent to promo notifications, and
 * save them to the bonus service. OnCreate binds and labels the views, detects the login flow from
 * the paramUserPhone extra, fills the form from stored settings and then refreshes it from the
 * server through LoadAsync. SaveAsync validates via CheckForm, sends the update, copies the saved
 * values into AppSettings, raises change events and closes with Result.Ok. In the login flow,
 * leaving without a successful save logs the guest out again, and the logout button is hidden.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Dialogs.BottomSheet;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Профиль", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    /// <summary>
    /// Личные данные гостя: имя, пол, день рождения, e-mail с подтверждением, согласие на рассылку.
    /// Открывается после входа по коду (paramUserPhone), из оформления заказа и из профиля.
    /// </summary>
    public class ProfileForm : Activity
    {
        //--------------------------------------------------------------
        Button btnBack;
        TextView lblPhoneCaption;
        TextView lblPhone;
        TextView lblNameCaption;
        EditText eName;
        TextView lblSexCaption;
        ToggleButton btnSexMale;
        ToggleButton btnSexFemale;
        TextView lblEmailCaption;
        EditText eEmail;
        Button btnEmailConfirm;
        TextView lblEmailConfirmed;
        TextView lblBirthdayCaption;
        TextView lblBirthday;
        Button btnBirthdayChange;
        TextView lblPush;
        ToggleButton chkPush;
        Button btnSave;
        Button btnLogout;
        //--------------------------------------------------------------
        /// <summary>
        /// Экран открыт сразу после подтверждения кода: вход завершается сохранением данных.
        /// </summary>
        bool _isFromLogin;
        /// <summary>
        /// Set only after a successful save; CloseForm reads it to decide whether leaving the login
        /// flow must log out.
        /// </summary>
        bool _isSaved;
        /// <summary>
        /// Kept in step with the two toggles by SetSex; NotSpecified until the server or the user
        /// sets a value.
        /// </summary>
        Customer.SexType _sex = Customer.SexType.NotSpecified;
        /// <summary>
        /// Null means no birthday is known; the picker stores only the date part.
        /// </summary>
        DateTime? _birthday;
        //--------------------------------------------------------------
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ProfileForm);
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Util.UtilContext = this;

            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            lblPhoneCaption = FindViewById<TextView>(Resource.Id.lblPhoneCaption);
            lblPhone = FindViewById<TextView>(Resource.Id.lblPhone);
            lblNameCaption = FindViewById<TextView>(Resource.Id.lblNameCaption);
            eName = FindViewById<EditText>(Resource.Id.eName);
            lblSexCaption = FindViewById<TextView>(Resource.Id.lblSexCaption);
            btnSexMale = FindViewById<ToggleButton>(Resource.Id.btnSexMale);
            btnSexFemale = FindViewById<ToggleButton>(Resource.Id.btnSexFemale);
            lblEmailCaption = FindViewById<TextView>(Resource.Id.lblEmailCaption);
            eEmail = FindViewById<EditText>(Resource.Id.eEmail);
            btnEmailConfirm = FindViewById<Button>(Resource.Id.btnEmailConfirm);
            lblEmailConfirmed = FindViewById<TextView>(Resource.Id.lblEmailConfirmed);
            lblBirthdayCaption = FindViewById<TextView>(Resource.Id.lblBirthdayCaption);
            lblBirthday = FindViewById<TextView>(Resource.Id.lblBirthday);
            btnBirthdayChange = FindViewById<Button>(Resource.Id.btnBirthdayChange);
            lblPush = FindViewById<TextView>(Resource.Id.lblPush);
            chkPush = FindViewById<ToggleButton>(Resource.Id.chkPush);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);
            btnLogout = FindViewById<Button>(Resource.Id.btnLogout);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(lblPhoneCaption, lblPhone, lblNameCaption, eName, lblSexCaption, btnSexMale, btnSexFemale, lblEmailCaption, eEmail,
                             btnEmailConfirm, lblEmailConfirmed, lblBirthdayCaption, lblBirthday, btnBirthdayChange, lblPush);
            Util.SetTextFontBold(btnSave, btnLogout);

            btnBack.Text = AppLocalization.ProfileForm.lblBack.ToUpper(AppConfig.CaptionTextUpper);
            lblPhoneCaption.Text = AppLocalization.ProfileForm.lblPhone;
            lblNameCaption.Text = AppLocalization.ProfileForm.lblName;
            lblSexCaption.Text = AppLocalization.ProfileForm.lblSex;
            btnSexMale.TextOn = btnSexMale.TextOff = "Мужской";
            btnSexFemale.TextOn = btnSexFemale.TextOff = "Женский";
            lblEmailCaption.Text = AppLocalization.ProfileForm.lblEmail;
            btnEmailConfirm.Text = AppLocalization.ProfileForm.btnEmailConfirm;
            lblEmailConfirmed.Text = AppLocalization.ProfileForm.lblEmailConfirmed;
            lblBirthdayCaption.Text = AppLocalization.ProfileForm.lblBirthday;
            btnBirthdayChange.Text = AppLocalization.ProfileForm.btnBirthdayChange;
            lblPush.Text = AppLocalization.ProfileForm.lblPush;
            btnSave.Text = AppLocalization.ProfileForm.btnSave.ToUpper();
            btnLogout.Text = AppLocalization.ProfileForm.btnLogout;
            btnLogout.SetTextColor(AppColor.Link);

            // Телефон приходит только со страницы подтверждения кода: с этого момента он телефон гостя
            var userPhone = Intent?.GetStringExtra("paramUserPhone");
            // The login flow is detected purely by the extra passing IsNotNull; its phone is
            // stored before LoadAsync so the request below uses it.
            _isFromLogin = userPhone.IsNotNull();
            if (_isFromLogin)
                AppSettings.OwnerPhone = userPhone;
            // Hidden in the login flow, where closing the form without saving already logs out.
            btnLogout.SetVisible(!_isFromLogin);

            btnBack.Click += (sender, e) => CloseForm();
            btnSexMale.Click += (sender, e) => SetSex(Customer.SexType.Male);
            // Both toggles go through SetSex, which reassigns both Checked states and so overrides
            // the toggle's own flip; tapping an already-checked button leaves it checked.
            btnSexFemale.Click += (sender, e) => SetSex(Customer.SexType.Women);
            btnBirthdayChange.SetAlphaOnClick(ShowBirthdayDialog);
            btnEmailConfirm.SetScaleOnClick(ShowEmailConfirmDialog);
            eEmail.TextChanged += (sender, e) => UpdateEmailState();
            // The save runs asynchronously; btnSave is disabled inside SaveAsync only after
            // validation and the connectivity check pass.
            btnSave.SetScaleOnClick(async () => await SaveAsync());
            btnLogout.SetAlphaOnClick(Logout);

            // Stored values appear at once; LoadAsync then overwrites them if the server answers
            // successfully.
            FillForm(null);
            await LoadAsync();
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Данные гостя с сервера; при входе они же дают идентификатор гостя.
        /// </summary>
        async Task LoadAsync()
        {
            ApiDeliveryWorker.Bonus.GetCustomerResponse customer = null;
            try
            {
                // During login no stored customer id is sent, so the request carries only the
                // phone.
                customer = await ApiDeliveryWorker.Bonus.GetCustomer(AppSettings.OwnerPhone, _isFromLogin ? null : AppSettings.BonusSystem.CustomerId);
            }
            catch
            {
                // An exception is handled exactly like an error response: a toast and no change to
                // the form.
                customer = null;
            }
            if (customer == null || customer.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
            {
                Util.ToastShow(AppLocalization.ProfileForm.LoadFail, ToastLength.Short, this);
                return;
            }
            // Called before FillForm, which reads name, e-mail and birthday from AppSettings and
            // takes only push consent and sex from the response.
            TabHostForm.SaveProfile(customer);
            FillForm(customer);
        }
        //--------------------------------------------------------------
        void FillForm(ApiDeliveryWorker.Bonus.GetCustomerResponse customer)
        {
            // Name, e-mail and birthday always come from AppSettings, so the customer argument can
            // be null, as on the first call from OnCreate.
            lblPhone.Text = AppSettings.OwnerPhone;
            eName.Text = AppSettings.OwnerName;
            eEmail.Text = AppSettings.BonusSystem.Email;
            _birthday = AppSettings.BonusSystem.Birthday;
            lblBirthday.Text = _birthday?.ToString("dd.MM.yyyy") ?? AppLocalization.ProfileForm.BirthdayNotDetermined;
            // Precedence is server value, then, with no response, the config default in the login
            // flow or the stored setting otherwise; for example, a null response during login uses
            // UserPushNotificationDefault.
            chkPush.Checked = customer?.ShouldReceivePromoActionsInfo ?? (_isFromLogin ? AppConfig.External.UserPushNotificationDefault : AppSettings.BonusSystem.ShouldReceivePromoActionsInfo);
            // With no server value the current _sex is kept, NotSpecified on the first call.
            SetSex(customer?.Sex ?? _sex);
            // Runs last because it compares the e-mail text just set against the stored address.
            UpdateEmailState();
        }
        //--------------------------------------------------------------
        void SetSex(Customer.SexType sex)
        {
            _sex = sex;
            btnSexMale.Checked = sex == Customer.SexType.Male;
            btnSexFemale.Checked = sex == Customer.SexType.Women;
        }
        //--------------------------------------------------------------
        /// <summary>
        /// "Подтвержден" - только для сохраненного и подтвержденного адреса; иначе кнопка подтверждения.
        /// </summary>
        void UpdateEmailState()
        {
            var email = eEmail.Text?.Trim() ?? string.Empty;
            bool isSaved = email.IsNotNull() && string.Equals(email, AppSettings.BonusSystem.Email, StringComparison.OrdinalIgnoreCase);
            lblEmailConfirmed.SetVisible(isSaved && AppSettings.BonusSystem.IsEmailConfirmed);
            btnEmailConfirm.SetVisible(isSaved && !AppSettings.BonusSystem.IsEmailConfirmed);
        }
        //--------------------------------------------------------------
        void ShowBirthdayDialog()
        {
            // Opens on the stored birthday or, when none is set, on today's date twenty years
            // back.
            var dialog = new PopupOrderDateDialog(this, "Отмена", "Очистить", _birthday ?? DateTime.Today.AddYears(-20));
            // Future dates cannot be picked.
            dialog.MaxDate = DateTime.Today;
            dialog.OnOk += date =>
            {
                // Time is dropped so the stored birthday compares and prints as a pure date.
                _birthday = date.Date;
                lblBirthday.Text = _birthday.Value.ToString("dd.MM.yyyy");
            };
            dialog.Show();
        }
        //--------------------------------------------------------------
        void ShowEmailConfirmDialog()
        {
            var view = new EmailVerificationView(this);
            // Verification is started for the stored e-mail, not for unsaved text in the field.
            view.Init(AppSettings.OwnerPhone, AppSettings.BonusSystem.Email);
            var dialog = new BottomSheetDialog<EmailVerificationView>(this, view, false);
            // After a successful verification the label and button are re-evaluated against the
            // settings.
            dialog.OnSuccess += UpdateEmailState;
            dialog.Show();
        }
        //--------------------------------------------------------------
        bool CheckForm(string name, string email)
        {
            // Rules are checked in order and only the first failure is shown, so a missing name
            // hides every later error.
            var external = AppConfig.External;
            string error = null;
            if (name.IsNull())
                error = AppLocalization.ProfileForm.eNameIsEmpty;
            else if (external.UserPartsRequiredSex && _sex == Customer.SexType.NotSpecified)
                error = AppLocalization.ProfileForm.eSexIsEmpty;
            else if (external.UserPartsRequiredEmail && email.IsNull())
                error = AppLocalization.ProfileForm.eEmailIsEmpty;
            else if (email.IsNotNull() && !System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                error = AppLocalization.ProfileForm.eEmailIsBad;
            else if (external.UserPartsRequiredBirthday && _birthday == null)
                error = AppLocalization.ProfileForm.eBirthdayIsEmpty;
            if (error == null)
                return true;
            Util.ToastShow(error, ToastLength.Short, this);
            return false;
        }
        //--------------------------------------------------------------
        async Task SaveAsync()
        {
            var name = eName.Text?.Trim() ?? string.Empty;
            var email = eEmail.Text?.Trim() ?? string.Empty;
            if (!CheckForm(name, email))
                return;
            // Validation and the connectivity check run before the button is disabled, so a
            // rejected tap leaves it enabled.
            if (!Util.IsOnline(this))
            {
                Util.ToastShow("Отсутствует подключение", ToastLength.Short, this);
                return;
            }

            // Disabled to block repeated taps while the request runs; the finally block re-enables
            // it even after an exception.
            btnSave.SetEnabled(false);
            ApiDeliveryWorker.Bonus.CustomersUpdateResponse response;
            try
            {
                // A new Guid is generated on every attempt, so retries after a failure send a
                // different one.
                response = await ApiDeliveryWorker.Bonus.CustomersUpdate(Guid.NewGuid(), AppSettings.BonusSystem.CustomerId, AppSettings.OwnerPhone, name,
                    email, _birthday, _sex, chkPush.Checked, null, false, _isFromLogin);
            }
            catch
            {
                response = null;
            }
            finally
            {
                btnSave.SetEnabled();
            }
            if (response == null || response.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
            {
                // The server's own message is preferred; the generic failure text is used when
                // there is no response or no message.
                Util.ToastShow(response?.DisplayMessage ?? AppLocalization.ProfileForm.SaveFail, ToastLength.Short, this);
                return;
            }

            // Новый адрес считается неподтвержденным, пока его не подтвердят кодом
            if (!string.Equals(email, AppSettings.BonusSystem.Email, StringComparison.OrdinalIgnoreCase))
                AppSettings.BonusSystem.IsEmailConfirmed = false;
            // An empty id from the server leaves the stored customer id unchanged.
            if (response.CustomerId != Guid.Empty)
                AppSettings.BonusSystem.CustomerId = response.CustomerId;
            AppSettings.OwnerName = name;
            AppSettings.BonusSystem.Email = email;
            AppSettings.BonusSystem.Birthday = _birthday;
            AppSettings.BonusSystem.ShouldReceivePromoActionsInfo = chkPush.Checked;
            _isSaved = true;

            // Only the login flow announces the auth change and refreshes the push token, after
            // the new settings are stored.
            if (_isFromLogin)
            {
                AppDelegate.Sender?.RaiseEventChangeAuth();
                await FirebaseShared.UpdatePushToken(this);
            }
            AppDelegate.Sender?.RaiseEventChangeProfile();
            AppDelegate.Sender?.RaiseEventChangeBasket();
            Util.ToastShow(AppLocalization.ProfileForm.SaveSuccess, ToastLength.Short, this);

            // Result.Ok tells the caller the profile was saved; every other exit from this form
            // reports Canceled.
            SetResult(Result.Ok);
            Finish();
            this.SlideRightClose();
        }
        //--------------------------------------------------------------
        void Logout()
        {
            // Logout happens only after confirmation in the dialog; cancelling it keeps the form
            // open.
            var dialog = new PopupSimpleDialog(this, AppLocalization.PopupProfileLogout.lblTitle, AppLocalization.PopupProfileLogout.lblMessage,
                AppLocalization.PopupProfileLogout.btnLogout, AppLocalization.PopupProfileLogout.btnCancel);
            dialog.OkClick += () =>
            {
                // Logout runs before the form finishes, and the caller receives Canceled.
                TabHostForm.ProfileLogout();
                SetResult(Result.Canceled);
                Finish();
                this.SlideRightClose();
            };
            dialog.Show();
        }
        //--------------------------------------------------------------
        public override void OnBackPressed()
        {
            // Back behaves exactly like the back button, including logout of an unsaved login.
            CloseForm();
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Закрытие без сохранения. При входе по коду это отказ от входа: данные гостя не заполнены.
        /// </summary>
        void CloseForm()
        {
            // A guest who left the login flow before any successful save is logged out again.
            if (_isFromLogin && !_isSaved)
                TabHostForm.ProfileLogout();
            SetResult(Result.Canceled);
            Finish();
            this.SlideRightClose();
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
