/*
 * Runs one online payment inside an Android activity and hands the outcome back to the activity
 * that started it. It reads an order request from the launching intent and asks the shared
 * online-pay worker to register a new payment or restore one in progress. It then reacts to the
 * worker's status events by showing the payment page in a web view, showing a wait dialog, or
 * finishing with a result. When a Google Pay gateway and merchant id are supplied, it gets a card
 * token from the Google Pay sheet first and registers the payment with that token. Events that
 * arrive while the activity is paused are stored and replayed on resume, and web view page events
 * are sent back through the same worker event path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using AndroidX.AppCompat.App;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using Android.Gms.Wallet;

namespace DeliveryMobile
{
    /// <summary>
    /// Portrait-only activity started for result by Show or Restore. It reports Result.Ok with the
    /// updated serialized order request, or Result.Canceled with a message and an isCall flag.
    /// </summary>
    [Activity(Label = "Онлайн-оплата", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OnlinePayForm : Activity
    {
        #region vars

        /// <summary>
        /// Filled in OnCreate, with an empty string when the extra is missing. Together with the
        /// merchant id it decides IsPlatformPay.
        /// </summary>
        private string _googlePayGateway;
        private string _googlePayMerchantId;

        /// <summary>
        /// When true, OnCreateViewAsync neither shows the wait dialog nor calls RegisterAsync, and
        /// OnCreate calls GooglePayInit after that method completes.
        /// </summary>
        bool IsPlatformPay => _googlePayGateway.IsNotNull() && _googlePayMerchantId.IsNotNull();

        /// <summary>
        /// Type-name prefix that goes into error reports sent from this form.
        /// </summary>
        private string _className; 
        TextView lblCaption;
        Button btnCancel;

        RelativeLayout vProcessing;
        TextView lblProcessingTitle;
        ImageView pbRefresh;

        RelativeLayout vWebView;
        WebView wvPay;
        private CustomWebViewClient _wvCustom;

        PaymentsClient _mPaymentsClient;
        /// <summary>
        /// Request code given to AutoResolveHelper. OnActivityResult ignores results that carry any
        /// other code.
        /// </summary>
        private const int RequestCodeGooglePay = 1;

        private ConfigExternal _configExternal;
        private OrderRequest _orderRequest;
        /// <summary>
        /// Passed unchanged to RegisterAsync on both the web and the Google Pay paths.
        /// </summary>
        private bool _isSaveCard;
        private string _paymentKey;
        /// <summary>
        /// True only when started through Restore. It makes OnCreateViewAsync call RestoreState
        /// instead of RegisterAsync.
        /// </summary>
        private bool _isRestoreState;
        /// <summary>
        /// True while a status event received during a pause is waiting to be replayed by
        /// OnResumeForm.
        /// </summary>
        private bool _isUpdateOnlinePayStatus;
        /// <summary>
        /// Set true by SubscribeEvent and OnResumeForm, and false by OnPause. Events are applied at
        /// once only while it is true.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// This field and the next ones up to _onlinePayConfig hold the latest event that arrived
        /// while the form was hidden. A later event overwrites an earlier one, so only the newest
        /// is replayed.
        /// </summary>
        private ApiOnlinePayWorker.State _onlinePayStatus;
        private string _onlinePayMessage;
        private string _onlinePayId;
        /// <summary>
        /// Timestamp of the last applied event. UpdateOnlinePayStatus compares against it to drop a
        /// repeated WebView status.
        /// </summary>
        private double? _onlinePayTimeStamp;
        /// <summary>
        /// Timestamp of the stored, not yet replayed event. It is kept apart from
        /// _onlinePayTimeStamp so that storing an event doesn't mark it as applied.
        /// </summary>
        private double? _pendingOnlinePayTimeStamp;
        private ApiOnlinePayWorker.InfoType _onlinePayInfo;
        private ApiOnlinePayWorker.ConfigType _onlinePayConfig;

        private Guid _orderId;
        private OnlinePaySubtypeEnum _paymentSubtype;
        /// <summary>
        /// Controls whether the wait dialog offers a cancel button. It is set true when the SBP app
        /// opens or a Payme WebView status arrives, and reset by CancelPayment.
        /// </summary>
        private bool _isCancelable;

        /// <summary>
        /// Created lazily by WaitDialogShow and set to null by WaitDialogHide, so the next show
        /// builds a new dialog.
        /// </summary>
        private PopupWaitDialog _popupWaitDialog;

        #endregion vars

        #region Process

        /// <summary>
        /// Packs every argument into intent extras under the keys that OnCreate reads back, then
        /// starts the form for result with a slide-up animation.
        /// </summary>
        public static void Show(
            Activity context, 
            int requestCode, 
            OrderRequest orderRequest, 
            bool isSaveCard, 
            string paymentKey, 
            OnlinePaySubtypeEnum paymentSubtype, 
            string googlePayGateway,
            string googlePayMerchantId,
            bool onlinePayTest)
        {
            Intent addIntent = new Intent(context, typeof(OnlinePayForm));
            // The order request travels as a serialized string and is deserialized with
            // JsonConvert in OnCreate.
            addIntent.PutExtra("paramOrderRequest", orderRequest.Serialized());
            addIntent.PutExtra("paramIsSaveCard", isSaveCard);
            addIntent.PutExtra("paramPaymentKey", paymentKey);
            // Sent by enum name so that Enum.Parse in OnCreate can rebuild the value.
            addIntent.PutExtra("paramPaymentSubtype", paymentSubtype.ToString());
            addIntent.PutExtra("paramGooglePayGateway", googlePayGateway);
            addIntent.PutExtra("paramGooglePayMerchantId", googlePayMerchantId);
            addIntent.PutExtra("paramOnlinePayTest", onlinePayTest);
            context.StartActivityForResult(addIntent, requestCode);
            context.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.none);
        }

        /// <summary>
        /// Reopens the form for a payment already under way. Only the order and the restore flag
        /// are sent, so OnCreate uses its defaults: BankCard subtype, empty gateway values and no
        /// card saving.
        /// </summary>
        public static void Restore(Activity context, int requestCode, OrderRequest orderRequest)
        {
            Intent addIntent = new Intent(context, typeof(OnlinePayForm));
            addIntent.PutExtra("paramOrderRequest", orderRequest.Serialized());
            addIntent.PutExtra("paramIsRestoreState", true);
            context.StartActivityForResult(addIntent, requestCode);
            context.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.none);
        }

        /// <summary>
        /// Builds the view and reads the intent, then awaits OnCreateViewAsync. Being async void,
        /// the remaining steps run after that await while the activity lifecycle continues.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _className = GetType().Name + ".";
            Util.UtilContext = this;

            // With no window there is nothing to lay out, so setup stops before any view is looked
            // up.
            if (Window == null)
            {
                return;
            }
            SetContentView(Resource.Layout.OnlinePayForm);

            // On a light status bar background the light-status-bar flag switches to dark icons.
            // The flag is ORed in so the other visibility bits stay as they were.
            if (AppColor.StatusBarBG.IsLight())
            {
                int i = (int)Window.DecorView.SystemUiVisibility;
                i |= (int)(SystemUiFlags.LightStatusBar);
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)i;
            }

            // The light navigation bar flag exists only from API 27 (O MR1), so the version check
            // must come first.
            if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.OMr1) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                int i = (int)Window.DecorView.SystemUiVisibility;
                i |= (int)(SystemUiFlags.LightNavigationBar);
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)i;
            }

            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            // Every required view is looked up here, and a missing id fails at once with
            // NullReferenceException.
            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption) ?? throw new NullReferenceException();
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel) ?? throw new NullReferenceException();

            vProcessing = FindViewById<RelativeLayout>(Resource.Id.vProcessing) ?? throw new NullReferenceException();
            lblProcessingTitle = FindViewById<TextView>(Resource.Id.lblProcessingTitle) ?? throw new NullReferenceException();
            pbRefresh = FindViewById<ImageView>(Resource.Id.pbRefresh) ?? throw new NullReferenceException();

            vWebView = FindViewById<RelativeLayout>(Resource.Id.vWebView) ?? throw new NullReferenceException();
            wvPay = FindViewById<WebView>(Resource.Id.wvPay) ?? throw new NullReferenceException();

            pbRefresh.SetColor(AppColor.FormText);
            btnCancel.SetButtonOnClick(CancelPayment);
            // Starts hidden. StateToWebView reveals it after a delay, and StateToProcess hides it
            // again.
            btnCancel.SetHidden(true);

            // The order request is required; without it the form can't be created.
            string paramOrderRequest = Intent?.GetStringExtra("paramOrderRequest") ?? throw new NullReferenceException();
            string strOrderRequest = paramOrderRequest;

            try
            {
                _orderRequest = JsonConvert.DeserializeObject<OrderRequest>(strOrderRequest);
            }
            catch (Exception ex)
            {
                // Reports the raw string and the exception message, then PayError closes the form
                // with isCall set to true.
                ApiDeliveryWorker.SendError("Ошибка десереализации <OrderRequest> при создании заказа", new[]
                {
                    _className, 
                    nameof(OnCreate), 
                    "str:" + strOrderRequest,
                    "ex.Message: " + ex.Message
                });

                PayError("Ошибка проведения платежа", true);
                return;
            }

            _paymentKey = Intent.GetStringExtra("paramPaymentKey");
            _isSaveCard = Intent.GetBooleanExtra("paramIsSaveCard", false);
            // Missing gateway values become empty strings rather than null, so IsPlatformPay can
            // read them without a null reference.
            _googlePayGateway = Intent.GetStringExtra("paramGooglePayGateway") ?? "";
            _googlePayMerchantId = Intent.GetStringExtra("paramGooglePayMerchantId") ?? "";
            
            // Defaults to BankCard. Enum.Parse throws if the name is not a member of
            // OnlinePaySubtypeEnum.
            string enumParam = Intent.GetStringExtra("paramPaymentSubtype") ?? "BankCard";
            _paymentSubtype = (OnlinePaySubtypeEnum)Enum.Parse(typeof(OnlinePaySubtypeEnum), enumParam);
            
            _isRestoreState = Intent.GetBooleanExtra("paramIsRestoreState", false);
            // The order's ExternalId identifies the payment for RestoreState and Cancel, so it
            // must be present.
            _orderId = _orderRequest.Order.ExternalId ?? throw new NullReferenceException();
            
            wvPay.SetBackgroundResource(Resource.Color.WebViewBG);
            // JavaScript is on for the payment pages, and each page opens in this view rather than
            // a new window. NoCache makes every load go to the network.
            wvPay.Settings.JavaScriptEnabled = true;
            wvPay.Settings.SetSupportMultipleWindows(false);
            wvPay.Settings.CacheMode = CacheModes.NoCache;
            wvPay.Settings.UseWideViewPort = false;
            wvPay.Settings.LoadWithOverviewMode = true;

            // This client raises PageStarted, PageFinished and OnAppOpened, which
            // OnCreateViewAsync connects to this form's handlers.
            _wvCustom = new CustomWebViewClient(this)
            {
                IsTracePageStarted = true,
                IsTracePageFinished = true
            };

            wvPay.SetWebViewClient(_wvCustom);

            vWebView.BringToFront();

            await OnCreateViewAsync();

            // Runs after OnCreateViewAsync has subscribed to status events, so results from the
            // Google Pay registration are heard.
            if (IsPlatformPay)
            {
                GooglePayInit();
            }
        }

        /// <summary>
        /// Marks the order as a Google Pay order, creates the payments client once, and opens the
        /// Google Pay sheet. Its answer arrives in OnActivityResult under RequestCodeGooglePay.
        /// </summary>
        private void GooglePayInit()
        {
            _orderRequest.IsGooglePay = true;

            if (_mPaymentsClient == null)
            {
                // Uses the test wallet environment when paramOnlinePayTest is true and production
                // otherwise. A missing extra counts as false.
                var walletOptions = new Android.Gms.Wallet.WalletClass.WalletOptions.Builder()
                    .SetEnvironment(Intent.GetBooleanExtra("paramOnlinePayTest", false) ? WalletConstants.EnvironmentTest : WalletConstants.EnvironmentProduction)
                    .Build();

                _mPaymentsClient = Android.Gms.Wallet.WalletClass.GetPaymentsClient(this, walletOptions);
            }

            PaymentDataRequest request = CreatePaymentDataRequest();

            // A null request means the total is not positive. In that case no sheet is opened and
            // the form stays as it is.
            if (request != null)
            {
                AutoResolveHelper.ResolveTask(
                    _mPaymentsClient.LoadPaymentData(request), 
                    this,
                    RequestCodeGooglePay);
            }
        }

        /// <summary>
        /// Builds the Google Pay request from the order total, or returns null when there is
        /// nothing to charge.
        /// </summary>
        private PaymentDataRequest CreatePaymentDataRequest()
        {
            // Example: Sum 10.00, Discount 1.00, modifiers 0.50 and 0.25, Amount 2 gives 10.00 -
            // 1.00 + 0.75 × 2 = 10.50. A Bonus of 3.00 then leaves 7.50.
            decimal amount = _orderRequest.Order.Items
                .Sum(x =>
                {
                    // An item with null Modifiers adds zero.
                    decimal modifiersSum = x.Modifiers?.Sum(m => m.Sum) ?? decimal.Zero;
                    decimal singleDishSum = x.Sum - x.Discount + modifiersSum * x.Amount;
                    return singleDishSum;
                })
                - _orderRequest.Bonus;
            
            // A zero or negative total, for example when the bonus covers the whole order,
            // produces no request.
            if (amount <= decimal.Zero)
            {
                return null;
            }

            // The "0.00" format always gives two decimals. Replacing the comma makes the result
            // the same in cultures that use a decimal comma, so 7,50 becomes "7.50".
            String priceString = amount.ToString("0.00").Replace(",", ".").Replace(" ", "");

            // Final price in BYN, paid by card or tokenized card on the Visa or Mastercard
            // network.
            PaymentDataRequest.Builder builder = PaymentDataRequest.NewBuilder()
                .SetTransactionInfo(
                    TransactionInfo.NewBuilder()
                        .SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal)
                        .SetTotalPrice(priceString)
                        .SetCurrencyCode("BYN")
                        .Build())
                .AddAllowedPaymentMethod(WalletConstants.PaymentMethodCard)
                .AddAllowedPaymentMethod(WalletConstants.PaymentMethodTokenizedCard)
                .SetCardRequirements(
                    CardRequirements.NewBuilder()
                        .AddAllowedCardNetworks(new List<Java.Lang.Integer>()
                        {
                            (Java.Lang.Integer)(Java.Lang.Object)WalletConstants.CardNetworkVisa,
                            (Java.Lang.Integer)(Java.Lang.Object)WalletConstants.CardNetworkMastercard
                        })
                        .Build());

            // Asks Google Pay for a token meant for the configured payment gateway and merchant
            // id.
            PaymentMethodTokenizationParameters parameters = PaymentMethodTokenizationParameters.NewBuilder()
                .SetPaymentMethodTokenizationType(WalletConstants.PaymentMethodTokenizationTypePaymentGateway)
                .AddParameter("gateway", _googlePayGateway)
                .AddParameter("gatewayMerchantId", _googlePayMerchantId)
                .Build();

            builder.SetPaymentMethodTokenizationParameters(parameters);

            return builder.Build();
        }

        /// <summary>
        /// Handles only the Google Pay result. A token leads to RegisterAsync with the GooglePay
        /// subtype, and the outcome then arrives as a status event like on the web path.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode != RequestCodeGooglePay)
            {
                return;
            }

            switch (resultCode)
            {
                case Result.Ok:
                    // Without result data or a token the form closes without calling SetResult, so
                    // the caller gets Android's default canceled result with no extras.
                    if (data == null)
                    {
                        CloseForm();
                        return;
                    }

                    var paymentData = PaymentData.GetFromIntent(data);

                    if (paymentData == null || paymentData.PaymentMethodToken?.Token == null)
                    {
                        CloseForm();
                        return;
                    }

                    // The GooglePay subtype is passed here no matter what _paymentSubtype was read
                    // from the intent.
                    AppDelegate.Sender?.OnlinePay?.RegisterAsync(
                        _orderRequest,
                        _isSaveCard,
                        _paymentKey,
                        OnlinePaySubtypeEnum.GooglePay,
                        paymentData.PaymentMethodToken.Token);

                    break;

                // Cancelling the sheet closes the form. A result code not listed in this switch
                // leaves the form open.
                case Result.Canceled:
                case Result.FirstUser:
                    CloseForm();
                    return;
            }
        }

        /// <summary>
        /// Sends a POST with the body encoded as UTF-8 when a body is given, and a plain GET
        /// otherwise.
        /// </summary>
        private void wvPay_LoadUrl(string url, string body = null, string contentType = null)
        {
            if (body != null)
            {
                wvPay.PostUrl(url, Encoding.UTF8.GetBytes(body));
                return;
            }

            wvPay.LoadUrl(url);
        }

        /// <summary>
        /// Shows the payment page in place of the processing view and wait dialog.
        /// </summary>
        private async void StateToWebView()
        {
            vWebView.SetVisible(true);
            vProcessing.SetVisible(false, false);
            pbRefresh.StopProgressBar();

            WaitDialogHide();

            // кнопка "отмена" отображается через 5 сек, если при загрузке окна онлайн-оплаты не отображается
            if (!btnCancel.IsVisible())
            {
                await Task.Delay(5000);
                btnCancel.SetVisible(true);
            }
        }

        /// <summary>
        /// Hides the keyboard and the form's cancel button, then shows the wait dialog with the
        /// message, or with the processing title when the message is null.
        /// </summary>
        private void StateToProcess(string message = null)
        {
            Util.HideKeyboard(this);
            btnCancel.SetHidden(true);
            
            // Needs _configExternal, which OnCreateViewAsync sets before its first call here. A
            // cancel button appears only when _isCancelable is set and the payment goes through
            // Payme or SBP.
            WaitDialogShow(message ?? lblProcessingTitle.GetText(), _isCancelable && (_configExternal.OnlinePayType == OnlinePayType.Payme || _paymentSubtype == OnlinePaySubtypeEnum.Sbp));
        }

        #endregion Process

        #region Update State

        /// <summary>
        /// Together with OnPause, this keeps _isFormVisible in step with the lifecycle, so events
        /// are applied only while the form is in the foreground.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            OnResumeForm();
        }

        protected override void OnPause()
        {
            base.OnPause();

            OnStopForm();
        }

        /// <summary>
        /// Hides the dialog before Finish so it does not stay attached to a finishing activity.
        /// </summary>
        private void CloseForm()
        {
            WaitDialogHide();
            Finish();
            this.SlideDownClose();
        }

        /// <summary>
        /// Back cancels the payment only while the cancel button is visible. Otherwise the press is
        /// consumed and the form stays open.
        /// </summary>
        public override void OnBackPressed()
        {
            bool isWebViewVisible = btnCancel.IsVisible();
            
            if (isWebViewVisible)
            {
                CancelPayment();
            }
        }

        /// <summary>
        /// Removes the status handler so the worker no longer calls into a destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            UnSubscribeEvent();
        }

        /// <summary>
        /// Returns Result.Canceled carrying paramMessage and paramIsCall, then closes.
        /// </summary>
        private void PayError(string message, bool isCall = false)
        {
            var intent = new Intent();
            intent.PutExtra("paramMessage", message);
            intent.PutExtra("paramIsCall", isCall);
            SetResult(Result.Canceled, intent);
            CloseForm();
        }

        /// <summary>
        /// Records the payment id on the order and returns it as Result.Ok.
        /// </summary>
        private void PayComplete(string paymentId)
        {
            var intent = new Intent();
            _orderRequest.OnlinePayOrderId = paymentId;

            if (!AppConfig.External.CommentPayOnlineIdHidden)
            {
                // A ". " separator is added only when IsNull reports an existing comment. An
                // absent comment gets the payment label and id alone.
                _orderRequest.Order.Comment += !_orderRequest.Order.Comment.IsNull() ? ". " : string.Empty;
                _orderRequest.Order.Comment += $"Онлайн-платеж {paymentId}";
            }

            intent.PutExtra("paramOrderRequest", _orderRequest.Serialized());
            SetResult(Result.Ok, intent);
            CloseForm();
        }

        #endregion Update State

        #region Events

        /// <summary>
        /// Removes the handler before adding it, so repeated calls never attach it twice. It also
        /// marks the form visible.
        /// </summary>
        private void SubscribeEvent()
        {
            UnSubscribeEvent();

            if (AppDelegate.Sender.OnlinePay != null)
            {
                AppDelegate.Sender.OnlinePay.OnOnlinePayStatusChanged += UpdateOnlinePayStatusIfNeeded;
            }

            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            if (AppDelegate.Sender.OnlinePay != null)
            {
                AppDelegate.Sender.OnlinePay.OnOnlinePayStatusChanged -= UpdateOnlinePayStatusIfNeeded;
            }
        }

        /// <summary>
        /// While the form is visible the event is applied on the UI thread, since it changes views.
        /// While hidden, only the newest event is kept. For example, if Processing and then
        /// PaymentSuccess arrive during a pause, only PaymentSuccess is replayed.
        /// </summary>
        private void UpdateOnlinePayStatusIfNeeded(
            ApiOnlinePayWorker.State status,
            string message,
            string paymentId,
            double? tStamp,
            ApiOnlinePayWorker.InfoType info,
            ApiOnlinePayWorker.ConfigType config)
        {
            if (_isFormVisible)
            {
                RunOnUiThread(() => UpdateOnlinePayStatus(status, message, paymentId, tStamp, info, config));
            }
            else
            {
                _onlinePayStatus = status;
                _onlinePayMessage = message;
                _onlinePayId = paymentId;
                _pendingOnlinePayTimeStamp = tStamp;
                _onlinePayInfo = info;
                _onlinePayConfig = config;
            }

            // Set true only when an event was stored, and cleared once a call applies one
            // directly.
            _isUpdateOnlinePayStatus = !_isFormVisible;
        }

        /// <summary>
        /// On the first resume nothing is pending. After a pause, the stored event is passed back
        /// through UpdateOnlinePayStatusIfNeeded, which now applies it because the form is visible.
        /// </summary>
        private void OnResumeForm()
        {
            if (_isFormVisible)
            {
                return;
            }

            _isFormVisible = true;

            if (_isUpdateOnlinePayStatus)
            {
                UpdateOnlinePayStatusIfNeeded(_onlinePayStatus, _onlinePayMessage, _onlinePayId,
                    _pendingOnlinePayTimeStamp, _onlinePayInfo, _onlinePayConfig);
            }
        }

        private void OnStopForm()
        {
            _isFormVisible = false;
        }
        #endregion Events

        #region Wait Dialog
        
        /// <summary>
        /// Sets fonts and texts and connects the web view handlers. Then it either restores the
        /// payment or registers it for the non-Google Pay path, and finally subscribes to status
        /// events.
        /// </summary>
        private async Task OnCreateViewAsync()
        {
            _configExternal = AppConfig.External;
            _orderId = _orderRequest.Order.ExternalId ?? throw new NullReferenceException();
            
            Util.SetTextFont(AppConfig.FontSizeButtonListCell, btnCancel);
            Util.SetTextFont(AppConfig.FontSizeLarge, lblProcessingTitle);
            
            btnCancel.SetText("Отмена".ToUpper());
            // The caption reads as card binding when the request comes from AddBankCard, and as
            // order payment otherwise.
            lblCaption.SetText(_orderRequest.RequestSource == Enum.GetName(typeof(RequestSourceEnum), RequestSourceEnum.AddBankCard)
                ? "Привязка карты".ToUpper(AppConfig.CaptionTextUpper)
                : "Оплата заказа".ToUpper(AppConfig.CaptionTextUpper));
            
            lblProcessingTitle.SetText("Подождите, обрабатываем платежа...");
            
            Util.SetTextColor(AppColor.CaptionText, lblCaption);
            Util.SetTextColor(AppColor.FormText, lblProcessingTitle);
            
            vWebView.SetVisible(true);

            // Each handler is removed before it is added, so each one fires only once per page
            // event.
            _wvCustom.PageStarted -= OnPageStarted;
            _wvCustom.PageStarted += OnPageStarted;

            _wvCustom.PageFinished -= OnPageFinished;
            _wvCustom.PageFinished += OnPageFinished;

            _wvCustom.OnAppOpened -= OnAppOpened;
            _wvCustom.OnAppOpened += OnAppOpened;

            // On the web path, a 200 ms wait comes before the processing dialog. On the Google Pay
            // path the sheet provides the UI.
            if (!IsPlatformPay)
            {
                await Task.Delay(200);
                StateToProcess("Обрабатываем платеж...");
            }

            // Restore comes first. On the Google Pay path without restore nothing is registered
            // here, because OnActivityResult registers the payment once it has the token.
            if (_isRestoreState)
            {
                AppDelegate.Sender?.OnlinePay.RestoreState(_orderId);
            }
            else if (!IsPlatformPay)
            {
                AppDelegate.Sender?.OnlinePay.RegisterAsync(
                    _orderRequest,
                    _isSaveCard,
                    _paymentKey,
                    _paymentSubtype);
            }

            SubscribeEvent();
        }

        /// <summary>
        /// Reuses an open dialog by updating its title, message and cancel button. Otherwise it
        /// creates one with OnCancel connected to CancelPayment, then shows it.
        /// </summary>
        private void WaitDialogShow(string message, bool isCancelable = false)
        {
            string title = _orderRequest.RequestSource == Enum.GetName(typeof(RequestSourceEnum), RequestSourceEnum.AddBankCard) ? "Привязка карты" : "Оплата заказа";
            
            if (_popupWaitDialog != null)
            {
                _popupWaitDialog.SetTitle(title);
                _popupWaitDialog.SetMessage(message);
                _popupWaitDialog.SetCancelButtonVisible(isCancelable);
            }
            else
            {
                _popupWaitDialog = new PopupWaitDialog(this, title, message, isCancelable);
                _popupWaitDialog.OnCancel -= CancelPayment;
                _popupWaitDialog.OnCancel += CancelPayment;
            }

            _popupWaitDialog.Show();
        }

        /// <summary>
        /// Dropping the reference makes the next WaitDialogShow build and connect a new dialog.
        /// </summary>
        private void WaitDialogHide()
        {
            _popupWaitDialog?.Hide();
            _popupWaitDialog = null;
        }

        #endregion Wait Dialog
        
        /// <summary>
        /// Turns off the cancel option, switches the caption and dialog to the cancelling state,
        /// and asks the worker to cancel by order id. The form itself stays open, because closing
        /// depends on a later status event.
        /// </summary>
        private void CancelPayment()
        {
            _isCancelable = false;
            lblCaption.SetText("Отмена оплаты".ToUpper(AppConfig.CaptionTextUpper));
            StateToProcess("Отменяем платеж...");
            AppDelegate.Sender?.OnlinePay?.Cancel(_orderId);
        }

        #region WebViewClient
        /// <summary>
        /// Page navigation sends a Processing status through the worker, which comes back through
        /// the event path and shows the wait dialog.
        /// </summary>
        private void OnPageStarted(string url)
        {
            btnCancel.SetHidden(true);
            AppDelegate.Sender?.OnlinePay?.RaiseEventStatusChanged(ApiOnlinePayWorker.State.Processing);
        }

        /// <summary>
        /// When a page finishes loading, the URL decides the state. A page whose URL contains any
        /// entry of HiddenUrlList keeps the form in processing. Any other page reports WebView
        /// after one second, which switches back to the page view.
        /// </summary>
        private async void OnPageFinished(string url)
        {
            if (url == null)
            {
                return;
            }

            if (_onlinePayConfig?.HiddenUrlList != null)
            {
                foreach (var hiddenUrl in _onlinePayConfig.HiddenUrlList)
                {
                    if (url.Contains(hiddenUrl))
                    {
                        AppDelegate.Sender?.OnlinePay?.RaiseEventStatusChanged(ApiOnlinePayWorker.State.Processing);
                        return;
                    }
                }
            }

            await Task.Delay(1000);
            AppDelegate.Sender?.OnlinePay?.RaiseEventStatusChanged(ApiOnlinePayWorker.State.WebView);
        }

        /// <summary>
        /// For SBP, opening the external app makes the wait cancelable and shows a longer
        /// explanation. Other subtypes show the plain processing message.
        /// </summary>
        private void OnAppOpened(string url)
        {
            if (_paymentSubtype == OnlinePaySubtypeEnum.Sbp)
            {
                _isCancelable = true;
                lblProcessingTitle.SetText("Обрабатываем платеж.\nЕсли перевод СБП завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\".");
                StateToProcess("Обрабатываем платеж.\nЕсли перевод СБП завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\".");
            }
            else
            {
                StateToProcess("Обрабатываем платеж...");
            }
        }
        #endregion WebViewClient

        /// <summary>
        /// Applies one worker status to the form. A non-null config replaces the stored one and
        /// updates the client's app URL list before the switch runs.
        /// </summary>
        private async void UpdateOnlinePayStatus(
            ApiOnlinePayWorker.State status,
            string message,
            string paymentId,
            double? tStamp,
            ApiOnlinePayWorker.InfoType info,
            ApiOnlinePayWorker.ConfigType config)
        {
            if (config != null)
            {
                _onlinePayConfig = config;
                _wvCustom.AppUrlList = config.AppUrlList;
            }

            switch (status)
            {
                case ApiOnlinePayWorker.State.Processing:
                    StateToProcess("Обрабатываем платеж...");
                    break;

                case ApiOnlinePayWorker.State.WebView:
                    // Drops a WebView status whose timestamp was already applied. Nullable Equals
                    // treats two nulls as equal, so a WebView status without a timestamp is also
                    // dropped while none is stored.
                    if (_onlinePayTimeStamp.Equals(tStamp))
                    {
                        return;
                    }

                    // For Payme, the form shows a cancelable wait and calls the payment
                    // application instead of loading a page. It returns early, so this event's
                    // timestamp is not recorded.
                    if (_configExternal.OnlinePayType == OnlinePayType.Payme)
                    {
                        lblProcessingTitle.SetText("Обрабатываем платеж.\nЕсли перевод PayMe завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\".");
                        _isCancelable = true;
                        StateToProcess("Обрабатываем платеж.\nЕсли перевод PayMe завершен, заказ будет отправлен автоматически.\n\nЕсли вы хотите выбрать другой способ оплаты, нажмите кнопку \"Отмена\".");
                        await Util.PaymentApplicationCallAsync(_configExternal.OnlinePayType, this);
                        return;
                    }

                    // The page is loaded only when a URL is given. Otherwise StateToWebView just
                    // shows the view as it is.
                    if (!string.IsNullOrEmpty(info?.Url))
                    {
                        wvPay_LoadUrl(info.Url, info.PostData, info.ContentType);
                    }

                    StateToWebView();
                    break;

                // Clears the saved payment state so a later Restore won't resume a finished
                // payment, then returns the payment id.
                case ApiOnlinePayWorker.State.PaymentSuccess:
                    AppSettings.OnlinePaySavedState = null;
                    PayComplete(paymentId);
                    break;

                case ApiOnlinePayWorker.State.PaymentFail:
                case ApiOnlinePayWorker.State.PaymentCanceled:
                case ApiOnlinePayWorker.State.RefundSuccess:
                case ApiOnlinePayWorker.State.RefundFail:
                    AppSettings.OnlinePaySavedState = null;
                    // Uses the event's message, or the default declined text when it is null.
                    // isCall is true only for RefundFail.
                    PayError(
                        message ?? "Платеж отклонен",
                        status == ApiOnlinePayWorker.State.RefundFail);
                    break;
            }

            // A null timestamp leaves the previous value in place for later comparisons.
            if (tStamp.HasValue)
            {
                _onlinePayTimeStamp = tStamp;
            }
        }


    }
}
