/*
 * Sends the current basket as an order and shows the outcome on one screen. OnCreate reads the
 * order parameters from the launching intent and loads the basket from the database. It then calls
 * OnCreateView, which starts PrepareSendOrderAsync: that method builds an OrderRequest, checks it
 * with the server, and either calls CreateOrder at once or first runs an online payment through an
 * IOnlinePayHelper. The helper drives the WebView, the card form or the Google Pay sheet through
 * events. CreateOrder falls back to email when the server does not accept the order, and
 * SaveOrderToHistory stores the result and fills the summary panel. The State* methods switch the
 * visible panel and the back-button rules, and back navigation and CloseFormWithCheck consult
 * OnlinePayFinished before leaving.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

using static DeliveryMobile.ApiDeliveryWorker;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using System.ComponentModel;
using Android.Text;
using Android.Graphics;
using Android.Views;
using DeliveryMobile.Dialogs;
using Newtonsoft.Json;
using DeliveryMobile.Extensions;
using Android.Gms.Wallet;
using Android.OS;
using Com.Yandex.Metrica;

namespace DeliveryMobile
{
    [Activity(Label = "Отправка заказа", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class OrderSendForm : Activity
    {
        /// <summary>
        /// Static reference to the running instance. It is assigned near the end of OnCreate, after
        /// the basket load succeeds. When the basket is empty, OnCreate returns before this
        /// assignment.
        /// </summary>
        public static OrderSendForm self;

        /// <summary>
        /// Type name followed by a dot. It is used as a prefix in the context strings passed to
        /// ApiDeliveryWorker.SendError.
        /// </summary>
        string className;

        //параметры передаваемые из родительской формы
        bool isSelfService;
        /// <summary>
        /// When this is set, OnCreate reads the terminal JSON extra, and PrepareOrderRequest sends
        /// the terminal id and name with the order.
        /// </summary>
        bool isTerminal;
        /// <summary>
        /// Deserialized only for delivery orders. A missing or unreadable extra is replaced by an
        /// empty Address, so PrepareOrderRequest does not see null on the delivery path.
        /// </summary>
        Address address;
        DeliveryTerminal terminal;
        string paymentTypeCode;
        string paymentTypeName;
        string comment;
        string number;
        string name;
        string phone;
        int personsCount;
        /// <summary>
        /// Filled in OnCreate. PrepareOrderRequest reloads it from the database only when it is
        /// still null or empty.
        /// </summary>
        List<Basket> basketList;
        /// <summary>
        /// Parsed from an en-US formatted string in OnCreate and written into Order.Date with a
        /// time-zone offset. SaveOrderToHistory declares a local variable of the same name that
        /// hides this field.
        /// </summary>
        DateTime deliveryDate;

        //создаваемые элементы формы
        Button btnBack, btnCardSend, chkCardSave;
        TextView lblCaption, lblCardTitle, lblCardNumber, lblCardMonth, lblCardYear, lblCardHolder, lblCardCvc;
        EditText eCardNumber, eCardMonth, eCardYear, eCardHolder, eCardCvc;
        TextView lblProcessingTitle, lblFinishTitle, lblNumber, lblDate, lblType, lblDateDelivery;
        TextView lblAddressTitle, lblAddress;
        TextView lblSumTitle, lblSum, lblSumBonusTitle, lblSumBonus, bonusDivider, lblSumCardTitle, lblSumCard, cardDivider, lblSumCashTitle, lblSumCash, lblPayed, lblOrderIsChanged, lblComm;
        TextView lblBefitProgramTitle, lblBefitProgram;
        LinearLayout llGoOrder;
        Button btnMain, btnGoOrder;
        ScrollView vCard;
        RelativeLayout vTitle, vProcessing, vFinish, vBefitProgram, vWebView;
        WebView wvPay;
        CustomWebViewClient wvCustom;

        ImageView imgCaptionBG, pbSend, imgCardSave;

        /// <summary>
        /// These codes tell apart the results arriving in OnActivityResult: one for the Google Pay
        /// sheet and one for ReviewForm. A result with any other code closes the form through
        /// CloseFormWithCheck.
        /// </summary>
        const int RequestCodeGooglePay = 1;
        const int RequestCodeFeedback = 2;

        /// <summary>
        /// Re-entrancy guard for eCardNumber_TextChange. That handler assigns eCardNumber.Text,
        /// which raises TextChanged again, and while this flag is true the nested call skips
        /// reformatting.
        /// </summary>
        bool cardNumberIsManual;
        /// <summary>
        /// Starts true, so the back key is ignored until a state other than processing is shown.
        /// StateToProcess sets it back to true.
        /// </summary>
        bool isBackDisabled = true;
        /// <summary>
        /// Set by StateToComplete. After that, OnBackPressed opens the main screen instead of
        /// returning to the previous activity.
        /// </summary>
        bool isStateComplete;
        /// <summary>
        /// Field delimiter for the card string. The value handed to the helper has five fields
        /// (number, month, year, holder, CVC), and the stored copy has four. StateToCard splits
        /// with RemoveEmptyEntries, so an empty field lowers the part count. For example, an empty
        /// holder yields three parts, which StateToCard does not accept.
        /// </summary>
        const string CardMaskSeparator = "[separator]";

        /// <summary>
        /// Result of the create-order call. It stays null when CreateOrderAsync returns nothing,
        /// and the summary then falls back to values from the request.
        /// </summary>
        OrderInfo orderInfo;
        List<WalletCodeInfo> bonusPaymentList;
        /// <summary>
        /// Supplies per-item discounts. Bonuses from bonusPaymentList are applied only when this is
        /// non-null. Both fields become null when their extras are missing or unreadable.
        /// </summary>
        CheckinResultResponse checkinResult;
        DeliveryServiceProductInfo deliveryServiceProduct;
        bool isManualDeliveryDate;

        /// <summary>
        /// Active payment helper, created in PrepareSendOrderAsync for the online payment type.
        /// OnlinePayFinished clears it once no check is pending. While it is null,
        /// OnlinePayCardSend does nothing.
        /// </summary>
        IOnlinePayHelper payHelper;
        /// <summary>
        /// ExternalId of the order built by PrepareOrderRequest. ShowHistoryActivity uses it to
        /// find the saved history entry. It is Guid.Empty until a request has been built.
        /// </summary>
        Guid orderId = Guid.Empty;

        /// <summary>
        /// Optional request settings from the intent. PrepareOrderRequest copies each one only when
        /// it carries a value: not None, true, non-null, above zero, or passing IsNotNull.
        /// </summary>
        OrderRequestCustomData.DepositKindType depositKind;
        bool noCall;
        bool isSelfInside;
        OrderRequestCustomData.HowTimesPeriodTypeEnum howTimesPeriodType;
        Guid? deliveryIntervalId;
        int orderCount;
        string customCheckFirst;
        string customCheckSecond;
        int orderDuration;
        string contactlessDescription;
        string bookTable;
        bool promocodeApplies;
        string cardOnlineRebillId;
        bool saveCardOnline;

        /// <summary>
        /// Copy of the AppConfig.External reference taken in OnCreate. Other code in this class
        /// still reads AppConfig.External directly.
        /// </summary>
        ConfigExternal configExternal;
        /// <summary>
        /// The merchant id alone decides whether PrepareSendOrderAsync opens the Google Pay sheet.
        /// The card label suffix and IsGooglePay need both the gateway and the merchant id.
        /// </summary>
        string googlePayGateway;
        string googlePayMerchantId;
        PaymentsClient mPaymentsClient;
        /// <summary>
        /// Selects the Wallet test environment instead of production when GooglePayInit creates the
        /// payments client.
        /// </summary>
        bool onlinePayTest;

        /// <summary>
        /// Инициализация.
        /// </summary>
        /// <param name="savedInstanceState">Если activity воссоздается после сворачивания, здесь будут данные, полученные недавно в <see cref="OnSaveInstanceState" />, иначе — <c>null</c>.</param>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // The method runs in three phases: system-bar styling and view lookup; intent parsing;
            // then, after awaiting the basket, WebView setup, card-field events and OnCreateView.
            // Because the method is async void, the layout is already on screen while the basket
            // loads. An empty basket ends the form through ShowError, which returns a Canceled
            // result.
            base.OnCreate(savedInstanceState);

            if (Window == null)
            {
                // Returning here skips all setup, so nothing else in the activity is initialised.
                return;
            }

            className = GetType().Name + ".";
            Util.UtilContext = this;
            configExternal = AppConfig.External;

            SetContentView(Resource.Layout.OrderSendForm);

            if (AppColor.StatusBarBG.IsLight())
            {
                // A light status-bar background needs dark icons. The LightStatusBar flag is OR-ed
                // into the existing visibility flags so that other flags stay set.
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            // LightNavigationBar is used only from API level 27, which is why the version is
            // checked. The flag is combined with the existing ones the same way as above.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            vTitle = FindViewById<RelativeLayout>(Resource.Id.vTitle);
            imgCaptionBG = FindViewById<ImageView>(Resource.Id.imgCaptionBG);
            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);
            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            pbSend = FindViewById<ImageView>(Resource.Id.pbSend);
            vCard = FindViewById<ScrollView>(Resource.Id.vCard);
            lblCardTitle = FindViewById<TextView>(Resource.Id.lblCardTitle);
            lblCardNumber = FindViewById<TextView>(Resource.Id.lblCardNumber);
            eCardNumber = FindViewById<EditText>(Resource.Id.eCardNumber);
            lblCardMonth = FindViewById<TextView>(Resource.Id.lblCardMonth);
            eCardMonth = FindViewById<EditText>(Resource.Id.eCardMonth);
            lblCardYear = FindViewById<TextView>(Resource.Id.lblCardYear);
            eCardYear = FindViewById<EditText>(Resource.Id.eCardYear);
            lblCardHolder = FindViewById<TextView>(Resource.Id.lblCardHolder);
            eCardHolder = FindViewById<EditText>(Resource.Id.eCardHolder);
            lblCardCvc = FindViewById<TextView>(Resource.Id.lblCardCvc);
            eCardCvc = FindViewById<EditText>(Resource.Id.eCardCvc);
            imgCardSave = FindViewById<ImageView>(Resource.Id.imgCardSave);
            chkCardSave = FindViewById<Button>(Resource.Id.chkCardSave);
            btnCardSend = FindViewById<Button>(Resource.Id.btnCardSend);
            vProcessing = FindViewById<RelativeLayout>(Resource.Id.vProcessing);
            lblProcessingTitle = FindViewById<TextView>(Resource.Id.lblProcessingTitle);
            vWebView = FindViewById<RelativeLayout>(Resource.Id.vWebView);
            wvPay = FindViewById<WebView>(Resource.Id.wvPay);
            vFinish = FindViewById<RelativeLayout>(Resource.Id.vFinish);
            lblFinishTitle = FindViewById<TextView>(Resource.Id.lblFinishTitle);
            lblNumber = FindViewById<TextView>(Resource.Id.lblNumber);
            lblDate = FindViewById<TextView>(Resource.Id.lblDate);
            lblType = FindViewById<TextView>(Resource.Id.lblType);
            lblDateDelivery = FindViewById<TextView>(Resource.Id.lblDateDelivery);
            lblAddressTitle = FindViewById<TextView>(Resource.Id.lblAddressTitle);
            lblAddress = FindViewById<TextView>(Resource.Id.lblAddress);
            lblSumTitle = FindViewById<TextView>(Resource.Id.lblSumTitle);
            lblSum = FindViewById<TextView>(Resource.Id.lblSum);
            lblSumBonusTitle = FindViewById<TextView>(Resource.Id.lblSumBonusTitle);
            lblSumBonus = FindViewById<TextView>(Resource.Id.lblSumBonus);
            bonusDivider = FindViewById<TextView>(Resource.Id.bonusDivider);
            lblSumCardTitle = FindViewById<TextView>(Resource.Id.lblSumCardTitle);
            lblSumCard = FindViewById<TextView>(Resource.Id.lblSumCard);
            cardDivider = FindViewById<TextView>(Resource.Id.cardDivider);
            lblSumCashTitle = FindViewById<TextView>(Resource.Id.lblSumCashTitle);
            lblSumCash = FindViewById<TextView>(Resource.Id.lblSumCash);
            lblPayed = FindViewById<TextView>(Resource.Id.lblPayed);
            lblOrderIsChanged = FindViewById<TextView>(Resource.Id.lblOrderIsChanged);
            vBefitProgram = FindViewById<RelativeLayout>(Resource.Id.vBefitProgram);
            lblBefitProgramTitle = FindViewById<TextView>(Resource.Id.lblBefitProgramTitle);
            lblBefitProgram = FindViewById<TextView>(Resource.Id.lblBefitProgram);
            lblComm = FindViewById<TextView>(Resource.Id.lblComm);
            btnMain = FindViewById<Button>(Resource.Id.btnMain);
            btnGoOrder = FindViewById<Button>(Resource.Id.btnGoOrder);
            llGoOrder = FindViewById<LinearLayout>(Resource.Id.llGoOrder);

            pbSend.SetColor(AppColor.FormText);

            // Each handler is removed before it is added, so running this code again does not
            // attach it twice. Every event subscription in this class follows the same pattern.
            btnBack.Click -= CloseFormWithCheck; btnBack.Click += CloseFormWithCheck;
            btnMain.Click -= ShowMainActivity; btnMain.Click += ShowMainActivity;
            btnGoOrder.Click -= ShowHistoryActivity; btnGoOrder.Click += ShowHistoryActivity;
            btnCardSend.Click -= btnCardSend_Click; btnCardSend.Click += btnCardSend_Click;

            // **********************************
            // *** Параметры вызова фрормы ***
            // **********************************
            isSelfService = Intent.GetBooleanExtra("paramIsSelfService", false);
            phone = Intent.GetStringExtra("paramPhone") ?? string.Empty;
            name = Intent.GetStringExtra("paramName") ?? string.Empty;
            string str;
            if (!isSelfService)
            {
                // For delivery orders the address arrives as JSON. A parse failure is reported
                // together with the raw string, and the null check below substitutes an empty
                // Address.
                str = Intent.GetStringExtra("paramAddress") ?? string.Empty;
                try
                {
                    address = Newtonsoft.Json.JsonConvert.DeserializeObject<Address>(str);
                }
                catch (Exception ex)
                {
                    ApiDeliveryWorker.SendError("Ошибка десереализации <Address> при создании заказа", new[] { className, nameof(OnCreate), "str:" + str, "ex.Message: " + ex.Message });
                }
                if (address == null)
                {
                    address = new Address();
                }
            }
            isTerminal = Intent.GetBooleanExtra("paramIsTerminal", false);
            if (isTerminal)
            {
                // The terminal is handled like the address: a failure is reported, then replaced
                // by an empty DeliveryTerminal. Because of this, PrepareOrderRequest can read
                // terminal.Id and terminal.Name without a null check.
                str = Intent.GetStringExtra("paramTerminal") ?? string.Empty;
                try
                {
                    terminal = Newtonsoft.Json.JsonConvert.DeserializeObject<DeliveryTerminal>(str);
                }
                catch (Exception ex)
                {
                    ApiDeliveryWorker.SendError("Ошибка десереализации <DeliveryTerminals> при создании заказа", new[] { className, nameof(OnCreate), "str:" + str, "ex.Message: " + ex.Message });
                }
                if (terminal == null)
                {
                    terminal = new DeliveryTerminal();
                }
            }
            paymentTypeCode = Intent.GetStringExtra("paramPaymentType");
            paymentTypeName = Intent.GetStringExtra("paramPaymentName");
            comment = Intent.GetStringExtra("paramComment");
            personsCount = Intent.GetIntExtra("paramPersonsCount", 1);
            try
            {
                // Unlike the address and the terminal, failures for these extras are not reported.
                // The field becomes null, and PrepareOrderRequest treats that as no discount data.
                checkinResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckinResultResponse>(Intent.GetStringExtra("paramCheckinResult"));
            }
            catch
            {
                checkinResult = null;
            }
            try
            {
                bonusPaymentList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WalletCodeInfo>>(Intent.GetStringExtra("paramBonusPaymentList"));
            }
            catch
            {
                bonusPaymentList = null;
            }
            isManualDeliveryDate = Intent.GetBooleanExtra("paramIsManualDeliveryDate", false);
            // Parsed with the en-US culture, so the sender must format the date that way. A null
            // extra converts to DateTime.MinValue.
            deliveryDate = Convert.ToDateTime(Intent.GetStringExtra("paramDeliveryDate"), CultureInfo.GetCultureInfo("en-US"));
            try
            {
                // When this is null or its ProductSum is not positive, PrepareOrderRequest adds no
                // delivery-charge item.
                deliveryServiceProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<DeliveryServiceProductInfo>(Intent.GetStringExtra("paramDeliveryServiceProduct"));
            }
            catch
            {
                deliveryServiceProduct = null;
            }
            // Integer extras are cast straight to the enums, and 0 is used when the extra is
            // absent.
            depositKind = (OrderRequestCustomData.DepositKindType)Intent.GetIntExtra("paramDepositKind", 0);
            noCall = Intent.GetBooleanExtra("paramNoCall", false);
            isSelfInside = Intent.GetBooleanExtra("paramIsSelfInside", false);
            howTimesPeriodType = (OrderRequestCustomData.HowTimesPeriodTypeEnum)Intent.GetIntExtra("paramHowTimesPeriodType", 0);
            var deliveryIntervalIdStr = Intent.GetStringExtra("paramDeliveryIntervalId");
            // The interval id is parsed only when the extra is present. It must be in a format the
            // Guid constructor accepts.
            if (deliveryIntervalIdStr.IsNotNull())
            {
                deliveryIntervalId = new Guid(deliveryIntervalIdStr);
            }
            orderCount = Intent.GetIntExtra("paramOrderCount", 0);
            customCheckFirst = Intent.GetStringExtra("paramCustomCheckFirst");
            customCheckSecond = Intent.GetStringExtra("paramCustomCheckSecond");
            orderDuration = Intent.GetIntExtra("paramOrderDuration", 0);
            contactlessDescription = Intent.GetStringExtra("paramContactlessDescription");
            bookTable = Intent.GetStringExtra("paramBookTable");
            promocodeApplies = Intent.GetBooleanExtra("paramPromoCodeApplied", false);
            googlePayGateway = Intent.GetStringExtra("paramGooglePayGateway") ?? null;
            googlePayMerchantId = Intent.GetStringExtra("paramGooglePayMerchantId") ?? null;
            onlinePayTest = Intent.GetBooleanExtra("paramOnlinePayTest", false);
            cardOnlineRebillId = Intent.GetStringExtra("paramCardOnlineRebillId");
            saveCardOnline = Intent.GetBooleanExtra("paramSaveCardOnline", false);
            // This is the first await, so everything after it runs once the basket query
            // completes. A missing or empty basket is reported and ends the form, so the later
            // steps can rely on basketList having items.
            basketList = await DatabaseHelper.GetBasketListAsync();
            if (basketList == null || basketList.Count == 0)
            {
                ApiDeliveryWorker.SendError("Exception. Корзина пуста", new[] { className + nameof(OnCreate) });
                ShowError("Не удалось отправить заказ");
                return;
            }

            // The WebView is prepared only for the online payment type, so wvCustom stays null for
            // other types. JavaScript is on, caching is off and only one window is allowed. The
            // custom client traces page start and finish, so its PageStarted and PageFinished
            // events can be forwarded to the helper.
            if (paymentTypeCode == AppConfig.External.OnlinePayTypeCode)
            {
                wvPay.SetBackgroundResource(Resource.Color.FormBG);
                wvPay.Settings.JavaScriptEnabled = true;
                wvPay.Settings.SetSupportMultipleWindows(false);
                wvPay.Settings.CacheMode = CacheModes.NoCache;
                wvPay.Settings.UseWideViewPort = false;
                wvPay.Settings.LoadWithOverviewMode = true;
                wvCustom = new CustomWebViewClient(this)
                {
                    IsTracePageStarted = true,
                    IsTracePageFinished = true,
                };
                wvPay.SetWebViewClient(wvCustom);
            }

            // Связывание событий и элементов формы
            eCardNumber.TextChanged -= eCardNumber_TextChange; eCardNumber.TextChanged += eCardNumber_TextChange;
            eCardNumber.FocusChange -= eCardNumber_FocusChange; eCardNumber.FocusChange += eCardNumber_FocusChange;
            eCardMonth.TextChanged -= eCardMonth_TextChange; eCardMonth.TextChanged += eCardMonth_TextChange;
            eCardMonth.FocusChange -= eCardMonth_FocusChange; eCardMonth.FocusChange += eCardMonth_FocusChange;
            eCardYear.TextChanged -= eCardYear_TextChange; eCardYear.TextChanged += eCardYear_TextChange;
            eCardYear.FocusChange -= eCardYear_FocusChange; eCardYear.FocusChange += eCardYear_FocusChange;
            eCardHolder.TextChanged -= eCardHolder_TextChange; eCardHolder.TextChanged += eCardHolder_TextChange;
            eCardHolder.FocusChange -= eCardHolder_FocusChange; eCardHolder.FocusChange += eCardHolder_FocusChange;
            eCardCvc.TextChanged -= eCardCvc_TextChange; eCardCvc.TextChanged += eCardCvc_TextChange;
            eCardCvc.FocusChange -= eCardCvc_FocusChange; eCardCvc.FocusChange += eCardCvc_FocusChange;
            chkCardSave.Click -= chkCardSave_Click; chkCardSave.Click += chkCardSave_Click;

            self = this;
            isStateComplete = false;

            // OnCreateView applies texts and styles and then starts the sending flow.
            OnCreateView();

        }

        /// <summary>
        /// The toggle state is kept in the button's Tag as 0 or 1 and mirrored by imgCardSave.
        /// IsCardSaveChecked reads the same Tag. The Tag is parsed as a number here, so it must
        /// hold a numeric value before the first click.
        /// </summary>
        private void chkCardSave_Click(object sender, System.EventArgs e)
        {
            Util.HideKeyboard(this);

            var s = sender as Button;
            if (System.Convert.ToInt16(s.Tag.ToString()) == 0)
            {
                s.Tag = 1;
                imgCardSave.SetImage(Util.ResourceCheckButtonOn);
            }
            else
            {
                s.Tag = 0;
                imgCardSave.SetImage(Util.ResourceCheckButtonOff);
            }
        }

        /// <summary>
        /// Creates the Wallet payments client on first use and asks it to load payment data.
        /// AutoResolveHelper shows the Google Pay sheet and delivers the answer to OnActivityResult
        /// with RequestCodeGooglePay. When CreatePaymentDataRequest returns null, nothing is
        /// started.
        /// </summary>
        private void GooglePayInit(OrderRequest orderRequest)
        {
            if (mPaymentsClient == null)
            {
                mPaymentsClient = WalletClass.GetPaymentsClient(this,
                    new WalletClass.WalletOptions.Builder().SetEnvironment(onlinePayTest ? WalletConstants.EnvironmentTest : WalletConstants.EnvironmentProduction).Build());
            }
            var request = CreatePaymentDataRequest(orderRequest);
            if (request != null)
            {
                AutoResolveHelper.ResolveTask(mPaymentsClient.LoadPaymentData(request), this, RequestCodeGooglePay);
            }
        }

        /// <summary>
        /// Builds the Google Pay request for the amount still owed. It allows card and
        /// tokenized-card methods on two card networks, with gateway tokenization.
        /// </summary>
        private PaymentDataRequest CreatePaymentDataRequest(OrderRequest orderRequest)
        {
            var bonus = orderRequest.Bonus;
            // Each item's Sum already includes its Amount, because PrepareOrderRequest computes it
            // as price × Amount. Modifier sums are per unit and are multiplied here. Bonus is
            // subtracted once. Example: Sum 10, Discount 2, modifiers 1 and 0.5, Amount 2 gives 8
            // + 1.5 × 2 = 11; minus a bonus of 3 leaves 8.
            var amount = orderRequest.Order.Items.Sum(x => { return (x.Sum - x.Discount) + (x.Modifiers?.Sum(m => { return m.Sum; }) ?? decimal.Zero) * x.Amount; }) - bonus;
            if (amount <= 0)
            {
                // There is nothing left to pay by card, so no request is built and GooglePayInit
                // starts no sheet.
                return null;
            }

            PaymentDataRequest.Builder request =
                        PaymentDataRequest.NewBuilder()
                            .SetTransactionInfo(
                            TransactionInfo.NewBuilder()
                                .SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal)
                                .SetTotalPrice(amount.ToString("0.00").Replace(',', '.').Replace(" ", ""))
                                .SetCurrencyCode("BYN")
                                .Build())
                            .AddAllowedPaymentMethod(WalletConstants.PaymentMethodCard)
                            .AddAllowedPaymentMethod(WalletConstants.PaymentMethodTokenizedCard)
                            .SetCardRequirements(
                            CardRequirements.NewBuilder()
                                .AddAllowedCardNetworks(new List<Java.Lang.Integer>() { (Java.Lang.Integer)(Java.Lang.Object)WalletConstants.CardNetworkMastercard, (Java.Lang.Integer)(Java.Lang.Object)WalletConstants.CardNetworkVisa })
                                .Build());

            // The gateway name and merchant id from the intent extras go into the tokenization
            // parameters. The token that comes back in OnActivityResult is handed to
            // payHelper.FinishAuthorize.
            PaymentMethodTokenizationParameters paramsNew = PaymentMethodTokenizationParameters.NewBuilder()
                .SetPaymentMethodTokenizationType(WalletConstants.PaymentMethodTokenizationTypePaymentGateway)
                .AddParameter("gateway", googlePayGateway)
                .AddParameter("gatewayMerchantId", googlePayMerchantId)
                .Build();
            request.SetPaymentMethodTokenizationParameters(paramsNew);

            return request.Build();
        }

        /// <summary>
        /// Handles results of activities started from this form. For Google Pay, Canceled and error
        /// results go through CloseFormWithCheck, which closes only when no payment check is
        /// pending. Ok without data or without a token closes the form directly. For the feedback
        /// request, a nonzero rate leads to ShowFeedbackMarket.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case RequestCodeGooglePay:
                    switch (resultCode)
                    {
                        case Result.Canceled:
                            CloseFormWithCheck(btnBack, null);
                            break;
                        case (Result)AutoResolveHelper.ResultError:
                            AutoResolveHelper.GetStatusFromIntent(data);
                            CloseFormWithCheck(btnBack, null);
                            break;
                        case Result.Ok:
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
                            // payHelper is set at this point, because GooglePayInit is called only
                            // after PrepareSendOrderAsync has created the helper.
                            await payHelper.FinishAuthorize(paymentData.PaymentMethodToken.Token);
                            break;
                    }
                    break;
                case RequestCodeFeedback:
                    if (resultCode != Result.Ok || data == null)
                    {
                        return;
                    }
                    // A rate of 0 means none was chosen, and 0 is also the default when the extra
                    // is missing, so nothing more happens.
                    if (data.GetIntExtra("paramRate", 0) == 0)
                    {
                        return;
                    }
                    ShowFeedbackMarket(data.GetIntExtra("paramRate", 0));
                    break;
                default:
                    CloseFormWithCheck(btnBack, null);
                    break;
            }
        }

        #region Сканирование карточки

        /// <summary>
        /// Regroups the card number on every edit and places the caret. Spaces are stripped and
        /// re-inserted at positions 4, 9, 14 and 19, so 16 digits become the 19 characters "1234
        /// 5678 9012 3456".
        /// </summary>
        private void eCardNumber_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            var lengthChanged = e.AfterCount - e.BeforeCount;
            var editStart = e.Start;

            if (!cardNumberIsManual)
            {
                cardNumberIsManual = true;

                var eCardNumberText = eCardNumber.Text.Replace(" ", "");

                // The grouped text has one space after every four digits, so Start/5 of the first
                // Start characters are spaces. For example, Start 10 ("1234 5678 |") gives 10 − 2
                // = 8 digits before the edit.
                var digitsBeforeEdit = editStart - editStart / 5;

                var eCardNumberTextRes = eCardNumberText;
                if (eCardNumberTextRes.Length > 4)
                {
                    eCardNumberTextRes = eCardNumberTextRes.Insert(4, " ");
                }
                if (eCardNumberTextRes.Length > 9)
                {
                    eCardNumberTextRes = eCardNumberTextRes.Insert(9, " ");
                }
                if (eCardNumberTextRes.Length > 14)
                {
                    eCardNumberTextRes = eCardNumberTextRes.Insert(14, " ");
                }
                if (eCardNumberTextRes.Length > 19)
                {
                    eCardNumberTextRes = eCardNumberTextRes.Insert(19, " ");
                }
                eCardNumber.Text = eCardNumberTextRes;
                // For a deletion, the caret stays where the edit began. It is clamped to the new
                // length, because removing a digit can also remove a space.
                if (lengthChanged < 1) //удаление
                {
                    var selectionEnd = editStart;

                    if (eCardNumber.Text.Length < selectionEnd)
                    {
                        selectionEnd = eCardNumber.Text.Length;
                    }
                    eCardNumber.SetSelection(selectionEnd);
                }
                else if (lengthChanged == 1) //добавление символов
                {
                    // spacesBeforeEdit is the number of spaces before the edit, and spacesUpToNewChar is the
                    // number of spaces up to the new character. Example: typing the 5th digit at
                    // Start 4 gives 0 and 1, so the caret goes to 4 + 1 + 1 − 0 = 6, the end of
                    // "1234 5".
                    var spacesBeforeEdit = editStart - digitsBeforeEdit;
                    var spacesUpToNewChar = (editStart + lengthChanged) / 5;
                    var newCaretPosition = (editStart + lengthChanged) + spacesUpToNewChar - spacesBeforeEdit;
                    eCardNumber.SetSelection(newCaretPosition > eCardNumber.Text.Length ? eCardNumber.Text.Length : newCaretPosition);
                }
                else //добавляем из буфера обмена
                {
                    // A paste or other multi-character insertion puts the caret at the end of the
                    // regrouped text.
                    eCardNumber.SetSelection(eCardNumber.Text.Length);
                }

                cardNumberIsManual = false;
            }

            // Typing up to 19 characters (16 digits) moves focus to the month, unless the user is
            // already in a later field. This check also runs in the nested call raised by the
            // reformat, where the flag is false again.
            if (eCardNumber.Text.Length == 19 && lengthChanged >= 1 && !eCardYear.IsFocused && !eCardHolder.IsFocused && !eCardCvc.IsFocused)
            {
                eCardMonth.SetFocus();
            }
        }

        /// <summary>
        /// When a card field gains focus, each focus handler clears focus and hides the cursor on
        /// every other card field. As a result, only the focused field shows a cursor.
        /// </summary>
        private void eCardNumber_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (eCardMonth.IsFocused)
                {
                    eCardMonth.ClearFocus();
                    eCardMonth.SetCursorVisible(false);
                }
                if (eCardYear.IsFocused)
                {
                    eCardYear.ClearFocus();
                    eCardYear.SetCursorVisible(false);
                }
                if (eCardHolder.IsFocused)
                {
                    eCardHolder.ClearFocus();
                    eCardHolder.SetCursorVisible(false);
                }
                if (eCardCvc.IsFocused)
                {
                    eCardCvc.ClearFocus();
                    eCardCvc.SetCursorVisible(false);
                }
            }
            eCardNumber.SetCursorVisible(e.HasFocus);
        }

        /// <summary>
        /// Entering a second month digit moves focus to the year, unless another field already
        /// holds focus.
        /// </summary>
        private void eCardMonth_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (eCardMonth.Text.Length == 2 && !eCardNumber.IsFocused && !eCardHolder.IsFocused && !eCardCvc.IsFocused)
            {
                eCardYear.SetFocus();
            }
        }

        private void eCardMonth_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (eCardNumber.IsFocused)
                {
                    eCardNumber.ClearFocus();
                    eCardNumber.SetCursorVisible(false);
                }
                if (eCardYear.IsFocused)
                {
                    eCardYear.ClearFocus();
                    eCardYear.SetCursorVisible(false);
                }
                if (eCardHolder.IsFocused)
                {
                    eCardHolder.ClearFocus();
                    eCardHolder.SetCursorVisible(false);
                }
                if (eCardCvc.IsFocused)
                {
                    eCardCvc.ClearFocus();
                    eCardCvc.SetCursorVisible(false);
                }
            }
            eCardMonth.SetCursorVisible(e.HasFocus);
            // Clamping happens only after focus has left the field and the field is not empty.
            // Text that does not parse as a number is left as it is.
            if (EditTextExtensions.IsFocused(eCardMonth) || eCardMonth.Text.Length == 0)
            {
                return;
            }
            var numValue = 0;
            // Examples: "0" becomes "01", "13" becomes "12", "7" becomes "07", and "12" stays
            // unchanged.
            if (int.TryParse(eCardMonth.Text, out numValue))
            {
                if (numValue < 1)
                {
                    eCardMonth.Text = "01";
                    return;
                }
                if (numValue > 12)
                {
                    eCardMonth.Text = "12";
                    return;
                }
                if (eCardMonth.Text.Length == 1)
                {
                    eCardMonth.Text = "0" + eCardMonth.Text;
                }
            }
        }

        /// <summary>
        /// Deleting the only year character moves focus back to the month with the caret at its
        /// end. Entering a second year digit moves focus on to the holder.
        /// </summary>
        private void eCardYear_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (eCardYear.Text.Length == 0 && e.BeforeCount == 1 && e.AfterCount == 0 && !eCardNumber.IsFocused && !eCardHolder.IsFocused && !eCardCvc.IsFocused)
            {
                eCardMonth.SetFocus();
                eCardMonth.SetSelection(eCardMonth.Text.Length);
            }
            if (eCardYear.Text.Length == 2 && !eCardNumber.IsFocused && !eCardMonth.IsFocused && !eCardCvc.IsFocused)
            {
                eCardHolder.SetFocus();
            }
        }

        private void eCardYear_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (eCardNumber.IsFocused)
                {
                    eCardNumber.ClearFocus();
                    eCardNumber.SetCursorVisible(false);
                }
                if (eCardMonth.IsFocused)
                {
                    eCardMonth.ClearFocus();
                    eCardMonth.SetCursorVisible(false);
                }
                if (eCardHolder.IsFocused)
                {
                    eCardHolder.ClearFocus();
                    eCardHolder.SetCursorVisible(false);
                }
                if (eCardCvc.IsFocused)
                {
                    eCardCvc.ClearFocus();
                    eCardCvc.SetCursorVisible(false);
                }
            }
            eCardYear.SetCursorVisible(e.HasFocus);
            // As with the month, the check runs only after focus has left a non-empty field.
            if (EditTextExtensions.IsFocused(eCardYear) || eCardYear.Text.Length == 0)
            {
                return;
            }
            // Years are compared as two digits: the current year minus 2000. Text that is not
            // numeric, or a year below this value, is replaced by it. Later years are kept.
            var nowYear = DateTime.Now.Year - 2000;
            var numValue = 0;
            if (int.TryParse(eCardYear.Text, out numValue))
            {
                if (numValue < nowYear)
                {
                    eCardYear.Text = nowYear.ToString();
                }
            }
            else
            {
                eCardYear.Text = nowYear.ToString();
            }
        }

        private void eCardHolder_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            // 26 characters is also the longest holder that StateToCard accepts when it restores a
            // saved card.
            if (eCardHolder.Text.Length == 26 && !eCardYear.IsFocused && !eCardMonth.IsFocused && !eCardNumber.IsFocused)
            {
                eCardCvc.SetFocus();
            }
        }

        private void eCardHolder_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (eCardNumber.IsFocused)
                {
                    eCardNumber.ClearFocus();
                    eCardNumber.SetCursorVisible(false);
                }
                if (eCardMonth.IsFocused)
                {
                    eCardMonth.ClearFocus();
                    eCardMonth.SetCursorVisible(false);
                }
                if (eCardYear.IsFocused)
                {
                    eCardYear.ClearFocus();
                    eCardYear.SetCursorVisible(false);
                }
                if (eCardCvc.IsFocused)
                {
                    eCardCvc.ClearFocus();
                    eCardCvc.SetCursorVisible(false);
                }
            }
            eCardHolder.SetCursorVisible(e.HasFocus);
        }

        private void eCardCvc_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Three CVC characters only hide the keyboard; the payment still starts from
            // btnCardSend.
            if (eCardCvc.Text.Length == 3)
            {
                Util.HideKeyboard(this);
            }
        }

        private void eCardCvc_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (eCardNumber.IsFocused)
                {
                    eCardNumber.ClearFocus();
                    eCardNumber.SetCursorVisible(false);
                }
                if (eCardMonth.IsFocused)
                {
                    eCardMonth.ClearFocus();
                    eCardMonth.SetCursorVisible(false);
                }
                if (eCardYear.IsFocused)
                {
                    eCardYear.ClearFocus();
                    eCardYear.SetCursorVisible(false);
                }
                if (eCardHolder.IsFocused)
                {
                    eCardHolder.ClearFocus();
                    eCardHolder.SetCursorVisible(false);
                }
            }
            eCardCvc.SetCursorVisible(e.HasFocus);
        }

        #endregion Сканирование карточки

        #region События

        /// <summary>
        /// Отправка карточных данные на сервер
        /// </summary>
        private void btnCardSend_Click(object sender, EventArgs e)
        {
            // The check needs a full 19-character number and two-digit month and year; holder and
            // CVC are not checked here. Month and year are converted to numbers, so "07" becomes 7
            // in the card string, and StateToCard pads it back when it restores the card.
            Util.HideKeyboard(this);

            if (eCardNumber.Text.Length < 19 || eCardMonth.Text.Length < 2 || eCardYear.Text.Length < 2)
            {
                Util.ToastShow("Проверьте правильность ввода карточных данных", ToastLength.Short, this);
                return;
            }
            var card = eCardNumber.Text.Replace(" ", "");
            var month = Convert.ToInt16(eCardMonth.Text);
            var year = Convert.ToInt16(eCardYear.Text);
            var holder = eCardHolder.Text;
            var cvc = eCardCvc.Text;

            OnlinePayCardSend(card, month, year, holder, cvc);
        }

        /// <summary>
        /// Raised by the helper through ForceWebViewLoadUrl. With a body, the UTF-8 bytes of the
        /// body are POSTed to the url; otherwise the url is loaded with a plain GET.
        /// </summary>
        private void wvPay_LoadUrl(string url, string body = null, string contentType = null)
        {
            if (body != null)
            {
                wvPay.PostUrl(url, System.Text.Encoding.UTF8.GetBytes(body));
                return;
            }
            wvPay.LoadUrl(url);
        }

        /// <summary>
        /// Raised through ForceWebViewStopLoading. Besides stopping the page, it switches off page
        /// tracing on the client, so later start and finish events are no longer traced.
        /// </summary>
        private void wvPay_StopLoading()
        {
            wvPay.StopLoading();
            wvCustom.IsTracePageStarted = false;
            wvCustom.IsTracePageFinished = false;
        }

        /// <summary>
        /// Card-entry state, reached through ForceStateToCard, optionally with an error text shown
        /// in a popup. Back is allowed. A stored card with valid parts prefills number, month, year
        /// and holder and moves focus to the CVC.
        /// </summary>
        private void StateToCard(string message = null)
        {
            isBackDisabled = false;
            vCard.SetVisible(true, true);
            vWebView.SetVisible(false);
            vProcessing.SetVisible(false);
            pbSend.StopProgressBar();
            vFinish.SetVisible(false);
            lblCaption.SetVisible(false, true);
            btnBack.SetVisible(true, true);

            var cardHash = AppSettings.OnlinePayCardHash;
            if (cardHash.IsNotNull())
            {
                var cardArray = cardHash.Split(new string[] { CardMaskSeparator }, StringSplitOptions.RemoveEmptyEntries);
                // Four parts is the stored format that OnlinePayCardSend writes. A fifth part is
                // accepted, but nothing reads it.
                if (cardArray.Length == 4 || cardArray.Length == 5)
                {
                    var card = cardArray[0];
                    var month = cardArray[1];
                    var year = cardArray[2];
                    var holder = cardArray[3];
                    // A 19-digit number grouped in fours takes 23 characters. The stored number
                    // has no spaces, and assigning Text runs eCardNumber_TextChange, which groups
                    // it.
                    if (card.Length <= 23 && month.Length <= 2 && year.Length <= 2 && holder.Length <= 26)
                    {
                        eCardNumber.Text = card;
                        eCardMonth.Text = (month.Length == 1 ? "0" : "") + month;
                        eCardYear.Text = year;
                        eCardHolder.Text = holder;
                        eCardCvc.SetFocus();
                        Util.ShowKeyboard(this);
                    }
                }
            }
            // The keyboard is shown for an empty form. A prefilled form already showed it above.
            if (eCardNumber.Text.Length == 0)
            {
                Util.ShowKeyboard(this);
            }
            if (message.IsNotNull())
            {
                ShowErrorCardBad(message);
            }
        }

        private void ShowErrorCardBad(string message)
        {
            // The popup cannot be dismissed by back or by tapping outside, so the user must press
            // OK.
            var form = new PopupSimpleDialog(this, "Оформление", message, "OK");
            form.SetCancelable(false);
            form.Show();
        }

        /// <summary>
        /// WebView state, reached through ForceStateToWebView: only the payment page panel is
        /// shown, and back is allowed.
        /// </summary>
        private void StateToWebView()
        {
            isBackDisabled = false;
            vCard.SetVisible(false);
            vWebView.SetVisible(true, true);
            vProcessing.SetVisible(false);
            pbSend.StopProgressBar();
            vFinish.SetVisible(false);
            lblCaption.SetVisible(false, true);
            btnBack.SetVisible(true, true);
        }

        /// <summary>
        /// Processing state: the progress spinner runs, the caption is shown, the back button is
        /// hidden and the back key is ignored. This keeps the user from leaving while a request is
        /// in flight.
        /// </summary>
        private void StateToProcess()
        {
            isBackDisabled = true;
            vCard.SetVisible(false);
            vWebView.SetVisible(false);
            pbSend.StartProgressBar();
            vProcessing.SetVisible(true, true);
            vFinish.SetVisible(false);
            lblCaption.SetVisible(true, true);
            btnBack.SetVisible(false, true);
        }

        private void StateToComplete()
        {
            // Final state after a successful send. isStateComplete redirects back to the main
            // screen. The go-to-order panel appears only with the bonus system active, because
            // SaveOrderToHistory stores history only in that case.
            isStateComplete = true;
            Util.HideKeyboard(this);
            isBackDisabled = false;
            vCard.SetVisible(false);
            vWebView.SetVisible(false);
            vProcessing.SetVisible(false);
            pbSend.StopProgressBar();
            vFinish.SetVisible(true, true);
            lblCaption.Text = "Заказ отправлен".ToUpper(AppConfig.CaptionTextUpper);
            lblCaption.SetVisible(true, true);
            btnBack.SetVisible(false, true);
            llGoOrder.SetVisible(AppSettings.BonusSystem.IsActive, true);
        }

        private void ShowHistoryListActivity(object sender, EventArgs e)
        {
            // Opens the tab host on HistoryListForm, clearing activities above it, and closes this
            // form.
            Intent callingIntent = new Intent(this, typeof(TabHostForm));
            callingIntent.PutExtra("paramShowActivity", typeof(HistoryListForm).Name);
            callingIntent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(callingIntent);
            CloseForm();
        }

        private async void ShowHistoryActivity(object sender, EventArgs e)
        {
            // Opens the tab host on HistoryForm for this order. The saved entry is looked up by
            // orderId. When none is found, which happens when history was not stored, the history
            // extra is omitted.
            Intent callingIntent = new Intent(this, typeof(TabHostForm));
            callingIntent.PutExtra("paramShowActivity", typeof(HistoryForm).Name);

            var history = await DatabaseHelper.GetHistoryAsync(orderId);
            if (history != null)
            {
                callingIntent.PutExtra("paramHistory", history.Serialized());
            }

            callingIntent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(callingIntent);
            CloseForm();
        }

        private void ShowMainActivity(object sender, EventArgs e)
        {
            // Opens the tab host on GroupListActivityGroup, clearing activities above it, and
            // closes this form. OnBackPressed also uses it after completion.
            Intent callingIntent = new Intent(this, typeof(TabHostForm));
            callingIntent.PutExtra("paramShowActivity", typeof(GroupListActivityGroup).Name);
            callingIntent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(callingIntent);
            CloseForm();
        }

        private void ShowError(string message = null, bool isCall = false)
        {
            // Ends the form with a Canceled result, and the caller reads ResultFromActivity,
            // paramMessage and paramIsCall. CreateOrder passes isCall true on the paths where the
            // order did not reach the server. A null or empty message becomes the default failure
            // text.
            if (string.IsNullOrEmpty(message))
            {
                message = "Не удалось отправить заказ";
            }

            Intent result = new Intent();
            result.PutExtra("ResultFromActivity", "OrderSend");
            result.PutExtra("paramMessage", message);
            result.PutExtra("paramIsCall", isCall);
            SetResult(Result.Canceled, result);
            CloseForm();
        }

        private void ShowFeedbackForm()
        {
            // Starts ReviewForm with a slide animation. Its result arrives in OnActivityResult
            // under RequestCodeFeedback.
            var intent = new Intent(this, typeof(ReviewForm));
            StartActivityForResult(intent, RequestCodeFeedback, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.slide_in_right, Resource.Animation.slide_out_left).ToBundle());
        }

        private async void CloseFormWithCheck(object sender, EventArgs e)
        {
            // When a payment check is pending, OnlinePayFinished has already awaited PaymentFinish
            // and returned false, so the form stays open.
            var isFinish = await OnlinePayFinished();
            if (!isFinish)
            {
                return;
            }
            CloseForm();
        }

        private void CloseForm()
        {
            // Finishes with a slide-down exit animation. It does not consult the payment helper,
            // so callers that need that check go through CloseFormWithCheck.
            Finish();
            OverridePendingTransition(0, Resource.Animation.push_down_out);
        }

        public override async void OnBackPressed()
        {
            // The back key is ignored during processing and deferred while a payment check is
            // pending. After completion it opens the main screen instead of the previous activity.
            // The exit animation is applied in both cases.
            if (isBackDisabled)
            {
                return;
            }

            var isFinish = await OnlinePayFinished();
            if (!isFinish)
            {
                return;
            }
            if (isStateComplete)
            {
                ShowMainActivity(null, null);
            }
            else
            {
                base.OnBackPressed();
            }
            OverridePendingTransition(0, Resource.Animation.push_down_out);
        }

        protected override async void OnDestroy()
        {
            // Android needs base.OnDestroy before the first await; the payment helper is then
            // asked to finish.
            base.OnDestroy();

            await OnlinePayFinished();
        }
        #endregion

        #region Внешний вид

        /// <summary>
        /// Инициализация внешнего вида формы.
        /// </summary>
        void OnCreateView()
        {
            // Sets the texts, fonts and colours of all panels and then starts sending. The
            // card-form labels are styled only when an online payment type is configured.
            imgCaptionBG.SetVisible(AppConfig.CaptionImageBG, true);
            btnBack.SetText("Отправка заказа".ToUpper(AppConfig.CaptionTextUpper));
            lblCaption.Text = "Отправка заказа".ToUpper(AppConfig.CaptionTextUpper);
            lblProcessingTitle.Text = "Подождите, идет отправка заказа…";
            lblFinishTitle.Text = $"Ваш заказ успешно принят";
            lblAddressTitle.Text = "Адрес";
            lblSumTitle.Text = "Сумма заказа";
            lblSumBonusTitle.Text = "Оплачено бонусами";
            lblSumCardTitle.Text = "Оплачено картой";
            // Google Pay is named in the card-sum title only when both gateway and merchant id are
            // set, the same condition OnComplete uses for IsGooglePay.
            if (googlePayGateway.IsNotNull() && googlePayMerchantId.IsNotNull())
            {
                lblSumCardTitle.Text += $" ({"Google Pay"})";
            }
            lblSumCashTitle.Text = "К оплате";
            lblPayed.Text = "Заказ оплачен";
            lblOrderIsChanged.Text = "В заказе произошли изменения. Для просмотра изменений пройдите в карточку заказа";
            btnMain.SetText("На главную".ToUpper());
            btnGoOrder.SetText("К заказу".ToUpper());
            lblBefitProgramTitle.SetText("Состав");

            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, lblCaption, btnBack);
            Util.SetTextFontBold(lblNumber);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblSumCash);
            Util.SetTextFontBold(AppConfig.FontSizeMedium, lblSumCashTitle, lblPayed);
            Util.SetTextFont(AppConfig.FontSizeLarge, lblProcessingTitle, lblFinishTitle, lblSum, lblPayed);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblAddressTitle, lblDateDelivery, lblAddress, lblSumTitle, lblSumBonus, lblSumCard, lblType, lblBefitProgramTitle, lblBefitProgram);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblSumBonusTitle, lblSumCardTitle, lblComm, btnMain, btnGoOrder);
            Util.SetTextFont(AppConfig.FontSizeListItemDesc, lblDate);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblOrderIsChanged);
            Util.SetTextColor(AppColor.CaptionText, lblCaption, btnBack);
            Util.SetTextColor(AppColor.FormText, lblProcessingTitle, lblFinishTitle, lblNumber, lblAddressTitle, lblDate, lblType, lblAddress, lblBefitProgramTitle, lblBefitProgram, lblComm, lblSumTitle);
            Util.SetTextColor(AppColor.Price, lblSum);
            Util.SetTextColor(AppColor.Bonus, lblSumBonusTitle, lblSumBonus);
            Util.SetTextColor(AppColor.Card, lblSumCardTitle, lblSumCard);
            Util.SetTextColor(AppColor.Discount, lblSumCashTitle, lblSumCash);
            Util.SetTextColor(AppColor.WarningText, lblOrderIsChanged);

            if (AppConfig.External.OnlinePayType != OnlinePayType.None)
            {
                lblCardNumber.Text = "Номер карты";
                lblCardMonth.Text = "Месяц";
                lblCardYear.Text = "Год";
                lblCardHolder.Text = "Владелец карты";
                chkCardSave.Text = "Сохранить данные карты";
                btnCardSend.SetText("Оплатить".ToUpper());

                Util.SetTextFontBold(AppConfig.FontSizeLarge, lblCardTitle);
                Util.SetTextFont(AppConfig.FontSizeSmall, lblCardNumber, lblCardMonth, lblCardYear, lblCardHolder, lblCardCvc);
                Util.SetTextFont(AppConfig.FontSizeLarge, eCardNumber, eCardMonth, eCardYear, eCardHolder, eCardCvc, chkCardSave);
                Util.SetTextFont(AppConfig.FontSizeSmall, btnCardSend);
                Util.SetTextColor(AppColor.Card, lblCardTitle);
                Util.SetTextColor(AppColor.FormText, lblCardNumber, lblCardMonth, lblCardYear, lblCardHolder, lblCardCvc, eCardNumber, eCardMonth, eCardYear, eCardHolder, eCardCvc, chkCardSave);
            }

            // For the online payment type the caption is hidden and the back button, which carries
            // the same title, is shown instead. For other types it is the reverse. StateToProcess,
            // called first in PrepareSendOrderAsync, hides the WebView panel shown here.
            lblCaption.SetVisible(paymentTypeCode != AppConfig.External.OnlinePayTypeCode, true);
            btnBack.SetVisible(!lblCaption.IsVisible(), true);
            vWebView.SetVisible(true, true);

            // The task is not awaited, so OnCreate finishes while sending continues. Its first
            // step switches to the processing state.
            PrepareSendOrderAsync();
        }

        /// <summary>
        /// Steps in order: build the request, send metrics, check with the server, apply the
        /// server's changes, then either send at once or set up a payment helper whose completion
        /// callback sends the order.
        /// </summary>
        async Task PrepareSendOrderAsync()
        {
            StateToProcess();
            // The result is null when no items could be built. ShowError has already closed the
            // form in that case.
            var orderRequest = await PrepareOrderRequest();
            if (orderRequest != null)
            {
                if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListOrderSendPrepare)
                {
                    Metrics.EventSendOrderPrepare(AppSettings.OwnerPhone, string.Empty, orderRequest.Order.FullSum, orderRequest.Discount, orderRequest.Bonus, orderRequest.Order.IsSelfService,
                        paymentTypeCode, orderRequest.IsBonus);
                }
                // A null response skips every rejection check below, and the order goes on
                // unchanged.
                var response = await CheckCreateOrderAsync(orderRequest);

                if (response != null)
                {
                    #region Analysis disable once MergeConsecutiveIfStatements

                    // Rejections stop the flow with the server's text. Custom and stop-list
                    // rejections stop it only when a problem text is present. Work-time rejection
                    // uses a fixed message. Min-sum rejection always stops, and an empty text
                    // there becomes ShowError's default.
                    if (response.ResultState == ResultState.Custom && response.Problem.IsNotNull())
                    {
                        ShowError(response.Problem);
                        return;
                    }

                    if (response.ResultState == ResultState.RejectByWorkTime)
                    {
                        ShowError("К сожалению заведение уже закрыто. Доставка невозможна");
                        return;
                    }

                    if (response.ResultState == ResultState.RejectByMinSum)
                    {
                        ShowError(response.Problem);
                        return;
                    }

                    if (response.ResultState == ResultState.RejectByStopList && response.Problem.IsNotNull())
                    {
                        ShowError(response.Problem);
                        return;
                    }

                    #endregion Analysis restore warnings

                    // The server may return its own customer record and order type. These replace
                    // the local values before the order is sent.
                    if (response.Customer != null)
                    {
                        orderRequest.Customer = response.Customer;
                    }
                    if (response.OrderTypeId != null)
                    {
                        orderRequest.Order.OrderTypeId = response.OrderTypeId;
                    }
                }
                // When the server names a different terminal, the request is moved to it. The
                // display name is taken from the local terminal list when the id is found there;
                // otherwise the previous name stays.
                if (response?.DeliveryRestriction?.DeliveryTerminalId != null &&
                    response.DeliveryRestriction.DeliveryTerminalId != orderRequest.DeliveryTerminalId)
                {
                    orderRequest.DeliveryTerminalId = response.DeliveryRestriction.DeliveryTerminalId;
                    var terminal = (await DatabaseHelper.GetTerminalListAsync())?.Where(x => { return x.Id == orderRequest.DeliveryTerminalId; });
                    if (terminal != null && terminal.Any())
                    {
                        orderRequest.DeliveryRestaurantName = terminal.First().Name;
                    }
                }

                // The order is sent at once for other payment types, and also when bonuses and
                // discounts cover the whole sum, because PrepareOrderRequest then adds no payment
                // item.
                if (paymentTypeCode != AppConfig.External.OnlinePayTypeCode ||
                    orderRequest.Order.PaymentItems == null || orderRequest.Order.PaymentItems.Count == 0)
                {
                    CreateOrder(orderRequest);
                    return;
                }
                lblCaption.Text = "Оплата заказа".ToUpper(AppConfig.CaptionTextUpper);
                // The online amount is the payment item carrying paymentTypeCode.
                // PrepareOrderRequest creates at most one such item.
                int indexPaymentType = orderRequest.Order.PaymentItems.FindIndex(x => { return x.PaymentType.Code == paymentTypeCode; });
                if (indexPaymentType < 0)
                {
                    ShowError();
                    return;
                }
                // The order uid is the current local time in general format followed by the
                // customer's phone. It is handed to the helper together with the online item's
                // sum.
                var orderUid = $"{DateTime.Now.ToString("G")} {orderRequest.Customer.Phone}";
                var orderSum = orderRequest.Order.PaymentItems[indexPaymentType].Sum;
                lblCardTitle.Text = $"К оплате {orderSum.ToCurrencyStr(true)}";
                // One helper type exists per configured provider, and an unsupported value ends
                // the form with an error. All constructors except the first also receive the saved
                // rebill id and the save-card flag from the intent.
                switch (AppConfig.External.OnlinePayType)
                {
                    case OnlinePayType.CloudPayments:
                        payHelper = new CloudPaymentsHelper(orderUid, orderSum, orderRequest);
                        break;
                    case OnlinePayType.Tinkoff:
                        payHelper = new TinkoffHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    case OnlinePayType.Bepaid:
                        payHelper = new BepaidHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    case OnlinePayType.Sberbank:
                        payHelper = new SberbankHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    case OnlinePayType.Paysera:
                        payHelper = new PayseraHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    case OnlinePayType.YandexKassa:
                        payHelper = new YandexKassaHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    case OnlinePayType.Ecommpay:
                        payHelper = new EcommpayHelper(orderUid, orderSum, cardOnlineRebillId, saveCardOnline, orderRequest);
                        break;
                    default:
                        ShowError("Платеж банковской картой невозможен");
                        return;
                }

                // Called by the helper when the payment ends. It records the payment id and
                // confirmation and adds a note to the comment. Example: comment "Ring twice" and
                // confirmed id 123 give "Ring twice. Онлайн-платеж 123". The note is skipped only
                // when the config hides it and the payment is confirmed.
                void OnComplete(string payOrderId, bool isConfirmed)
                {
                    orderRequest.OnlinePayOrderId = payOrderId;
                    orderRequest.IsOnlinePayConfirmed = isConfirmed;
                    orderRequest.IsGooglePay = googlePayGateway.IsNotNull() && googlePayMerchantId.IsNotNull();
                    if (!AppConfig.External.CommentPayOnlineIdHidden || !isConfirmed)
                    {
                        orderRequest.Order.Comment += !orderRequest.Order.Comment.IsNull() ? ". " : string.Empty;
                        orderRequest.Order.Comment += string.Format(isConfirmed ? "Онлайн-платеж {0}" : "Онлайн-платеж {0} НЕ ПОДТВЕРЖДЕН!!!", payOrderId);
                    }
                    CreateOrder(orderRequest);
                }

                // wvCustom is non-null here: this code is reached only when paymentTypeCode equals
                // the online code, the same condition under which OnCreate created the client.
                wvCustom.PageStarted -= payHelper.OnPageStarted; wvCustom.PageStarted += payHelper.OnPageStarted;
                wvCustom.PageFinished -= payHelper.OnPageFinished; wvCustom.PageFinished += payHelper.OnPageFinished;
                payHelper.ForceWebViewStopLoading -= wvPay_StopLoading; payHelper.ForceWebViewStopLoading += wvPay_StopLoading;
                payHelper.ForceWebViewLoadUrl -= wvPay_LoadUrl; payHelper.ForceWebViewLoadUrl += wvPay_LoadUrl;
                payHelper.ForceStateToCard -= StateToCard; payHelper.ForceStateToCard += StateToCard;
                payHelper.ForceStateToProcess -= StateToProcess; payHelper.ForceStateToProcess += StateToProcess;
                payHelper.ForceStateToWebView -= StateToWebView; payHelper.ForceStateToWebView += StateToWebView;
                payHelper.OnError -= ShowError; payHelper.OnError += ShowError;
                payHelper.OnComplete -= OnComplete; payHelper.OnComplete += OnComplete;

                // With a merchant id, the Google Pay sheet collects the payment and its token goes
                // to FinishAuthorize. Otherwise Register(null) starts the helper without card
                // data.
                if (googlePayMerchantId.IsNotNull())
                {
                    GooglePayInit(orderRequest);
                }
                else
                {
                    payHelper.Register(null);
                }
            }
        }

        /// <summary>
        /// Card path: encrypts the five-field card string for the helper and updates the stored
        /// card before registering. An encryption failure ends the form with an error. Without a
        /// helper it returns at once.
        /// </summary>
        private void OnlinePayCardSend(string card, int month, int year, string holder, string cvc)
        {
            if (payHelper == null)
            {
                return;
            }
            string cardHash;
            string cardStored = null;
            try
            {
                cardHash = AesCrypt.EncryptString($"{card}{CardMaskSeparator}{month}{CardMaskSeparator}{year}{CardMaskSeparator}{holder}{CardMaskSeparator}{cvc}");
                if (IsCardSaveChecked())
                {
                    // The copy kept for later has only four fields and never the CVC. StateToCard
                    // therefore accepts both 4 and 5 parts when it reads it back. AppSettings
                    // encrypts it when it is stored.
                    cardStored = $"{card}{CardMaskSeparator}{month}{CardMaskSeparator}{year}{CardMaskSeparator}{holder}";
                }
            }
            catch
            {
                ShowError("Платеж банковской картой невозможен");
                return;
            }
            // An unchecked box stores an empty string, so a previously saved card is no longer
            // prefilled by StateToCard.
            AppSettings.OnlinePayCardHash = cardStored ?? string.Empty;
            payHelper.Register(cardHash);
        }

        private bool IsCardSaveChecked()
        {
            // A null button or a null Tag counts as unchecked.
            return chkCardSave?.Tag?.ToString() == "1";
        }

        /// <summary>
        /// Завершение текущего платежа.
        /// </summary>
        /// <returns></returns>
        async Task<bool> OnlinePayFinished()
        {
            // Decides whether the form may close. When the helper reports IsCheckRequired,
            // PaymentFinish is awaited and false is returned, so the caller keeps the form open.
            // Otherwise the helper's timer is cancelled and the helper dropped, and later calls
            // return true at once.
            if (payHelper != null)
            {
                if (payHelper.IsCheckRequired)
                {
                    await payHelper.PaymentFinish();
                    return false;
                }
                payHelper.CancelTimerPaymentFlow();
                payHelper = null;
            }
            return true;
        }

        /// <summary>
        /// Sends the order and chooses the outcome: server first, then the email fallback, the
        /// error paths, and finally the history. The defaults (state Register, status "Не
        /// отправлен") remain when the server call returns null.
        /// </summary>
        async void CreateOrder(OrderRequest orderRequest)
        {
            lblCaption.Text = "Отправка заказа".ToUpper(AppConfig.CaptionTextUpper);
            var state = State.Register;
            var status = "Не отправлен";
            var isSendResult = false;
            var result = await ApiDeliveryWorker.CreateOrderAsync(orderRequest);
            if (result != null)
            {
                orderInfo = result.OrderInfo;
                if (result.OwnerMessage.IsNotNull())
                {
                    orderRequest.RestoException = result.OwnerMessage;
                }
                // Only ErrorCode.Success counts as sent. State and status are still taken from any
                // non-null result.
                isSendResult = result.ErrorCode == ErrorCode.Success;
                state = result.State;
                status = result.Status;
            }
            // Paid online but not sent: with no server result, the user is told to call the
            // operator (isCall true). When the server voided the payment, the message says the
            // money will be returned (isCall false). Other failures continue below.
            if (orderRequest.OnlinePayOrderId != null && !isSendResult)
            {
                if (result == null || result.OnlinePayIsVoid)
                {
                    var msg = result == null ? "Не удалось отправить заказ. Для отмены платежа и возврата денежных средств необходимо связаться с оператором" : "Не удалось отправить заказ. Денежные средства будут возвращены на карту";
                    ShowError(msg, result == null);
                    return;
                }
            }
            // A display message from the server ends the flow, even when the order itself was
            // accepted.
            if (result != null && result.DisplayMessage.IsNotNull())
            {
                ShowError(result.DisplayMessage);
                return;
            }
            if (!isSendResult)
            {
                // Email fallback when the server did not accept the order. isSendResult is false
                // inside this branch, so either setting leaves the email result as the outcome.
                var emailHelper = new EmailHelper();
                var emailResult = await emailHelper.SendOrderEmail(orderRequest, orderInfo);

                //сбор результатов отправки почты
                if (AppConfig.External.SendEmailAllOrderRequired)
                {
                    isSendResult = emailResult;
                }
                else
                {
                    isSendResult = isSendResult || emailResult;
                }
            }

            if (!isSendResult)
            {
                // Neither channel accepted the order. The full request is reported, and the user
                // is asked to call. A paid, non-voided order gets the refund-by-operator message.
                ApiDeliveryWorker.SendError($"Не удалось отправить заказ ни в один канал!!!", new string[] { className, nameof(CreateOrder), "orderRequest: " + JsonConvert.SerializeObject(orderRequest), "orderInfo: " + JsonConvert.SerializeObject(orderInfo) });
                if (orderRequest.OnlinePayOrderId != null && result != null && !result.OnlinePayIsVoid)
                {
                    ShowError("Не удалось отправить заказ. Для отмены платежа и возврата денежных средств необходимо связаться с оператором", true);
                    return;
                }
                ShowError("Не удалось отправить заказ", true);
                return;
            }
            // Reached when the server or email accepted the order. Example: the server returns
            // null and email succeeds, so the history gets state Register and status "Не
            // отправлен", and the not-confirmed title is shown. OrderIsChanged is false when there
            // is no result.
            await SaveOrderToHistory(orderRequest, state, status, result == null ? false : result.OrderIsChanged);
        }

        /// <summary>
        /// Сохранение отправленного заказа в историю и отображение результата
        /// </summary>
        /// <param name="orderRequest">Тело запроса</param>
        /// <param name="state">Состояние отправки заказа</param>
        /// <param name="status">Описание состояния заказа</param>
        /// <param name="orderIsChanged">Признак корректировки заказа</param>
        private async Task SaveOrderToHistory(OrderRequest orderRequest, State state, string status, bool orderIsChanged)
        {
            // Sends metrics, stores the history entry and fills the summary panel. It then shows
            // the completed state, clears the basket and related settings, and may schedule the
            // rating prompt. It reads orderInfo as set by CreateOrder.
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListOrderSend)
            {
                Metrics.EventSendOrder(AppSettings.OwnerPhone, orderInfo?.Number ?? string.Empty, orderRequest.Order.FullSum, orderRequest.Discount, orderRequest.Bonus, orderRequest.Order.IsSelfService,
                    paymentTypeCode, orderRequest.IsBonus);
            }

            //сохранение в локальную историю
            var history = new History(orderRequest);
            history.State = state;
            history.Status = status;
            history.UpdateSavedProperties(orderInfo);

            //если зарегистрирована карта лояльности, заказ добавляется в сохраненную историю
            if (AppSettings.BonusSystem.IsActive)
            {
                var histories = await DatabaseHelper.GetHistoryListAsync();
                histories.Add(history);
                await DatabaseHelper.SaveHistoryListAsync(histories);
            }

            // Title choice: an unconfirmed (Register) order shows the not-confirmed message, with
            // {Phone} replaced when an organisation phone is known. Self-service distinguishes
            // prepared orders from immediate ones. Delivery shows the expected time.
            if (history.State == State.Register)
            {
                string numberPhone = AppSettings.OrganizationPhone;
                if (!string.IsNullOrEmpty(numberPhone))
                {
                    lblFinishTitle.Text = AppConfig.External.CreateOrderResultNotConfirmedMessagePhone.Replace("{Phone}", AppSettings.OrganizationPhone);
                }
                else
                {
                    lblFinishTitle.Text = AppConfig.External.CreateOrderResultNotConfirmedMessage;
                }
            }
            else if (orderRequest.Order.IsSelfService)
            {
                lblFinishTitle.Text = orderRequest.IsManualDeliveryDate ? AppConfig.External.CreatePrepareOrderResultSelfServiceConfirmedMessage : AppConfig.External.CreateOrderResultSelfServiceConfirmedMessage;
            }
            else
            {
                // The duration defaults to 60 minutes when there is no orderInfo or no duration.
                // Examples: 45 gives "45 мин"; 90, added to DateTime.MinValue, gives Hour 1 and
                // Minute 30, so "1 ч 30 мин"; 120 gives "2 ч"; zero or a negative value leaves the
                // text empty.
                var duration = orderInfo == null ? (int?)null : orderInfo.DurationInMinutes;
                var minutes = duration ?? 60;
                var delTime = string.Empty;

                if (minutes > 0 && minutes < 60)
                {
                    delTime = $"{minutes.ToString()} {"мин".ToLower()}";
                }
                else if (minutes >= 60)
                {
                    var timeSpan = DateTime.MinValue.AddMinutes(minutes);
                    delTime = $"{timeSpan.Hour.ToString()} {"ч".ToLower()}";
                    if (timeSpan.Minute > 0)
                    {
                        delTime += $" {timeSpan.Minute.ToString()} {"мин".ToLower()}";
                    }
                }

                if (!orderRequest.IsManualDeliveryDate)
                {
                    lblFinishTitle.Text = AppConfig.External.CreateOrderResultConfirmedMessage.Replace("{Time}", delTime);
                }
                else
                {
                    // An order with a manual delivery date uses the prepared-order message. When
                    // that message IsNull, the self-service message is used instead.
                    lblFinishTitle.Text = AppConfig.External.CreatePrepareOrderResultConfirmedMessage.IsNull() ? AppConfig.External.CreateOrderResultSelfServiceConfirmedMessage : AppConfig.External.CreatePrepareOrderResultConfirmedMessage;
                }
            }
            number = orderInfo == null ? string.Empty : orderInfo.Number;
            lblNumber.SetVisible(!number.IsNull(), true);
            lblNumber.Text = number;
            lblDate.Text = orderRequest.Order.DateCreate.ToString("dd.MM.yyyy HH:mm");
            // Type label: delivery, the configured in-house text for self-service inside, or
            // takeaway.
            lblType.Text = !isSelfService ? "С+ДОСТАВКОЙ" : isSelfInside ? configExternal.SelfServiceInsideText : "С+СОБОЙ";

            lblAddressTitle.Text = isSelfService ? "Точка" : "Адрес";
            if (isSelfService)
            {
                lblAddress.SetText(history.OrderRequest.DeliveryRestaurantName);
            }
            else if (orderRequest.Order.Address != null)
            {
                lblAddress.Text = orderRequest.Order.Address.Name;
            }
            // The address title follows the visibility of the address label, so both appear or
            // hide together.
            lblAddressTitle.SetVisible(lblAddress.IsVisible(), true);

            var deliveryDate = DateTime.MinValue;
            // The shown delivery time prefers the server's date, then the request's date string,
            // then the creation time. A "~" is added before the time when the config marks times
            // as approximate.
            if (orderInfo?.DeliveryDate != null)
            {
                deliveryDate = (DateTime)orderInfo.DeliveryDate;
            }
            else if (!DateTime.TryParse(orderRequest.Order.Date, out deliveryDate))
            {
                deliveryDate = orderRequest.Order.DateCreate;
            }
            lblDateDelivery.Text = $"{deliveryDate.ToString("dd.MM.yyyy")} {(AppConfig.OrderSendFormDeliveryTimeApproximately ? "~" : " ")}{deliveryDate.ToString("HH:mm")}";

            // The total shown is after discounts but before bonuses.
            lblSum.Text = (orderRequest.Order.FullSum - orderRequest.Discount).ToCurrencyStr(true);

            if (orderRequest.IsBonus && orderRequest.Bonus > 0)
            {
                lblSumBonusTitle.SetVisible(true, true);
                lblSumBonus.SetVisible(true, true);
                lblSumBonus.Text = orderRequest.Bonus.ToCurrencyStr(true);
                bonusDivider.SetVisible(true, true);
            }
            else
            {
                lblSumBonusTitle.SetVisible(false, true);
                lblSumBonus.SetVisible(false, true);
                bonusDivider.SetVisible(false, true);
            }

            // The card row needs an online payment item and a payment id. Its amount is the sum of
            // all items with the online code.
            if (orderRequest.Order.PaymentItems != null && orderRequest.Order.PaymentItems.Count > 0 &&
                orderRequest.Order.PaymentItems.FindIndex(x => { return x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode; }) >= 0 &&
                !orderRequest.OnlinePayOrderId.IsNull())
            {
                lblSumCard.Text = orderRequest.Order.PaymentItems.Where(x => { return x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode; }).Sum(y => { return y.Sum; }).ToCurrencyStr(true);
                lblSumCardTitle.SetVisible(true, true);
                lblSumCard.SetVisible(true, true);
                cardDivider.SetVisible(true, true);
            }
            else
            {
                lblSumCardTitle.SetVisible(false, true);
                lblSumCard.SetVisible(false, true);
                cardDivider.SetVisible(false, true);
            }

            // The to-pay row appears when items coded "CASH" or "CARD" sum above zero. It shows
            // FullSum − Discount − Bonus, for example 50 − 5 − 10 = 35, rather than the item sum.
            // Otherwise the paid label is shown.
            var sumCash = orderRequest.Order.PaymentItems == null ? 0 : orderRequest.Order.PaymentItems.Where(x => { return x.PaymentType.Code == "CASH" || x.PaymentType.Code == "CARD"; }).Sum(y => { return y.Sum; });
            if (sumCash > 0)
            {
                lblSumCash.Text = (orderRequest.Order.FullSum - orderRequest.Discount - orderRequest.Bonus).ToCurrencyStr(true);
            }
            lblSumCashTitle.SetVisible(sumCash > 0, true);
            lblSumCash.SetVisible(lblSumCashTitle.IsVisible(), true);
            lblPayed.SetVisible(!lblSumCashTitle.IsVisible(), true);

            vBefitProgram.SetVisible(AppConfig.AppType == "befit", true);
            // Shown only for AppType "befit": the name of the first order item, or null when there
            // are none.
            lblBefitProgram.Text = orderRequest?.Order?.Items?.FirstOrDefault()?.Name;

            // Shows the user's comment without any payment note added by OnComplete.
            lblComm.SetVisible(!orderRequest.Order.CommentOriginal.IsNull());
            lblComm.Text = orderRequest.Order.CommentOriginal;

            // Both operands are bools, so & evaluates both. The warning appears only when the
            // go-to-order button is visible and the server reported changes.
            lblOrderIsChanged.SetVisible(btnGoOrder.IsVisible() & orderIsChanged, true);
            lblDate.SetVisible(AppConfig.OrderSendFormShowCreateDate, true);
            // The completed state is shown before the basket is cleared; the clearing steps below
            // run afterwards.
            StateToComplete();

            // After sending, the basket, rejected free products (when auto-add is on), the order
            // comment and the promo code are cleared. Listeners are notified of the basket change,
            // and the order type is reset when the config requires choosing one.
            await DatabaseHelper.ClearBasketAsync();
            if (configExternal.FreeProductAddBasketAuto)
            {
                await DatabaseHelper.ClearRejectFreeProductAsync();
            }
            AppSettings.OrderComment = string.Empty;
            AppSettings.PromoCode = string.Empty;
            this.RaiseEventChangeBasket();
            if (configExternal.OrderTypeRequired)
            {
                AppSettings.OrderTypeActive = OrderTypeEnum.None;
                AppDelegate.Sender?.RaiseEventChangeOrderType();
            }
            AppSettings.OwnerIsInit = true;
            // The rating prompt is scheduled only with a server order result, a positive pause,
            // and no earlier rating recorded.
            if (orderInfo != null && configExternal.FeedbackAfterOrderSendPause > 0 && !AppSettings.IsFeedbackAfterOrderSend)
            {
                ShowFeedback();
            }
        }

        async void ShowFeedback()
        {
            // Waits the configured number of seconds, then skips the prompt if the form is closing
            // or gone. Ok opens ReviewForm, and Cancel clears the rating flag.
            await Task.Delay(TimeSpan.FromSeconds(configExternal.FeedbackAfterOrderSendPause));
            if (IsFinishing || IsDestroyed) return;
            var form = new PopupSimpleDialog(this, "Оценить приложение", "Оцените наше приложение. Нам важно ваше мнение", "Оценить", "Нет, спасибо", "Напомнить позже");
            form.OkClick -= ShowFeedbackForm; form.OkClick += ShowFeedbackForm;
            form.CancelClick -= ResetFeedbackAfterOrderSend; form.CancelClick += ResetFeedbackAfterOrderSend;
            form.Show();
        }

        static void ResetFeedbackAfterOrderSend()
        {
            // Setting the flag to false lets the check in SaveOrderToHistory schedule the prompt
            // again after a later order.
            AppSettings.IsFeedbackAfterOrderSend = false;
        }

        void ShowFeedbackMarket(int rate)
        {
            // Any returned rate marks the rating as done. Rates 1 to 3 stop here, and 4 or 5 lead
            // to the store prompt, whose store name follows the platform flag.
            AppSettings.IsFeedbackAfterOrderSend = true;
            if(rate <= 3)
            {
                return;
            }
            var form = new PopupSimpleDialog(this, "Оставить отзыв", $"Благодарим за вашу оценку! Оставьте отзыв в {(AppConstant.IsOs ? "App Store" : "Google Play")}", "Оставить отзыв", "Нет, спасибо");
            form.OkClick -= FeedbackMarket; form.OkClick += FeedbackMarket;
            form.Show();
        }

        private async void FeedbackMarket()
        {
            // The store link depends on which app store is detected. An empty link means nothing
            // is opened.
            var link = UtilShared.GetUpdateLink(Util.GetAppStore(this));
            if (link.IsNull())
            {
                return;
            }
            await Util.OpenAppByUrlAsync(link, this);
        }

        #endregion


        /// <summary>
        /// Формирование запроса на отправку заказа
        /// </summary>
        /// <returns></returns>
        async Task<OrderRequest> PrepareOrderRequest()
        {
            // Builds the request from the intent values, the basket and the settings. As side
            // effects it saves the address and, without the bonus system, the phone and name into
            // AppSettings. It returns null after ShowError when there are no items.
            var orderRequest = new OrderRequest();

            //*********************
            // *** ТЕЛО ЗАПРОСА ***
            // ********************
            // формированре адрес

            Guid? terminalId = null;
            if (!isSelfService && address != null)
            {
                // The address local id is converted to a Guid through its string form.
                var localId = address.LocalId;
                AppSettings.AddressId = new Guid(localId.ToString());
                AppSettings.AddressName = address.GetName(true, true);
            }
            if (isTerminal)
            {
                terminalId = terminal.Id;
            }

            // формирование клиента
            if (!AppSettings.BonusSystem.IsActive)
            {
                // Without the bonus system, the phone and name passed in the intent become the
                // saved owner. With it, the values already in the settings are used unchanged.
                AppSettings.OwnerPhone = phone;
                AppSettings.OwnerName = name;
            }
            orderRequest.Customer = new Customer()
            {
                Phone = AppSettings.OwnerPhone,
                Name = AppSettings.OwnerName,
                Email = AppSettings.BonusSystem.Email,
            };

            if (AppSettings.BonusSystem.Birthday != null)
            {
                // The birthday is sent as text in yyyy-MM-dd form.
                orderRequest.Customer.BirthdayStr = $"{AppSettings.BonusSystem.Birthday:yyyy-MM-dd}";
            }
            if (AppSettings.BonusSystem.IsActive)
            {
                orderRequest.Customer.Id = AppSettings.BonusSystem.CustomerId;
            }

            // формирование заказа
            if (basketList == null || basketList.Count == 0)
            {
                basketList = await DatabaseHelper.GetBasketListAsync();
            }
            decimal fullSum = 0;

            var listOrderItem = new List<OrderItem>();
            foreach (var basket in basketList)
            {
                // Amount is Count × WeightScale, and Sum is the price for the active order type
                // times Amount. Example: Count 3, WeightScale 0.5, price 20 give Amount 1.5 and
                // Sum 30. FullSum accumulates basket.Sum rather than these sums.
                var orderItem = new OrderItem()
                {
                    Id = basket.Product.Id,
                    OrderItemId = basket.Id,
                    Code = basket.Product.Code ?? string.Empty,
                    Category = basket.Product.Category ?? string.Empty,
                    Name = basket.Product.Name,
                    Amount = basket.Count * basket.Product.WeightScale,
                    Modifiers = basket.ModifierList,
                };
                orderItem.Sum = basket.Product.GetPriceByTerminal(AppSettings.OrderTypeActive) * orderItem.Amount;
                if (basket.Product?.VatCode != null)
                {
                    orderItem.VatCode = basket.Product.VatCode;
                }
                listOrderItem.Add(orderItem);

                fullSum = fullSum + basket.Sum;
            }
            if (listOrderItem == null || listOrderItem.Count == 0)
            {
                ApiDeliveryWorker.SendError("Exception. Отсутствуют блюда для отправки заказа", new[] { className + nameof(OnCreate) });
                ShowError("Не удалось отправить заказ");
                return null;
            }

            // A new id is created on each call. It becomes the order's ExternalId and is kept for
            // the history lookup.
            orderId = Guid.NewGuid();
            Order order = new Order()
            {
                ExternalId = orderId,
                FullSum = fullSum, // basket.Product.Price * Count
                Phone = AppSettings.OwnerPhone,
                DateCreate = DateTime.Now,
                Items = listOrderItem,
                IsSelfService = isSelfService,
                OrderType = OrderType.DeliveryOrder,
                PersonsCount = personsCount,
                Comment = comment,
            };

            //Плюс к счету возможно добавление затрат на доставку.
            if (deliveryServiceProduct != null && deliveryServiceProduct.ProductSum > 0)
            {
                // The delivery charge becomes one more item with Amount 1 and raises FullSum. Its
                // product id also serves as its OrderItemId.
                fullSum = fullSum + deliveryServiceProduct.ProductSum;
                order.FullSum = fullSum;
                order.Items.Add(new OrderItem()
                {
                    Id = deliveryServiceProduct.ProductId,
                    Code = deliveryServiceProduct.ProductCode,
                    Category = deliveryServiceProduct.ProductCategory,
                    Sum = deliveryServiceProduct.ProductSum,
                    Name = deliveryServiceProduct.ProductName,
                    Amount = 1,
                    IsDeliveryService = true,
                    OrderItemId = deliveryServiceProduct.ProductId,
                }
                );
            }

            // The delivery date is sent with seconds and a time-zone offset in "zzz" form, for
            // example "+03:00".
            order.Date = deliveryDate.ToString("yyyy-MM-dd HH:mm:ss zzz");
            // A snapshot taken before OnComplete can append a payment note. The summary and
            // history show this text.
            order.CommentOriginal = order.Comment;
            orderRequest.Order = order;
            orderRequest.IsManualDeliveryDate = isManualDeliveryDate;
            if (isTerminal)
            {
                orderRequest.DeliveryTerminalId = terminalId;
                orderRequest.DeliveryRestaurantName = terminal.Name;
            }

            if (!isSelfService && address != null)
            {
                order.Address = address;
            }
            else
            {
                order.Address = new Address();
            }
            if (promocodeApplies && AppConfig.External.PromoCodeAvailable)
            {
                orderRequest.PromoCode = AppSettings.PromoCode;
            }

            orderRequest.BonusPaymentList = null;
            orderRequest.Discount = 0;
            // Discounts apply only with check-in data. Each check-in item is matched to the first
            // order item with the same OrderItemId and rounded down to the configured bonus
            // decimals; for example, 1.237 with 2 places gives 1.23. Check-in items without a
            // match are ignored.
            if (checkinResult != null)
            {
                var bonusDecimalPlaces = AppConfig.External.BonusDecimalPlaces;
                var discount = (decimal)0;
                if (checkinResult.OrderItemList != null)
                {
                    foreach (var orderItemDiscount in checkinResult.OrderItemList)
                    {
                        foreach (var orderItem in orderRequest.Order.Items)
                        {
                            if (orderItem.OrderItemId == orderItemDiscount.OrderItemId)
                            {
                                orderItem.Discount = orderItemDiscount.Discount.RoundFloor(bonusDecimalPlaces);
                                discount = discount + orderItem.Discount;
                                break;
                            }
                        }
                    }
                }
                orderRequest.Discount = discount;
                // Bonuses are copied into a new list and summed into Bonus, but only inside the
                // check-in branch.
                if (bonusPaymentList?.Any() == true)
                {
                    orderRequest.BonusPaymentList = new List<WalletCodeInfo>();
                    foreach (var item in bonusPaymentList)
                    {
                        orderRequest.BonusPaymentList.Add(item);
                    }
                    orderRequest.Bonus = bonusPaymentList.Sum(b => { return b.Sum; });
                }
            }
            // IsBonus is true exactly when the bonus list was built above.
            orderRequest.IsBonus = orderRequest.BonusPaymentList != null;
            orderRequest.Order.FullSum = fullSum;

            var orderSum = new PaymentItem();
            // The rest is FullSum − Bonus − Discount; for example, 100 − 30 − 10 = 60 becomes a
            // single payment item of the chosen type. IsProcessedExternally is set only for the
            // online type. A rest of zero or less leaves the payment list empty.
            var orderRestSum = orderRequest.Order.FullSum - orderRequest.Bonus - orderRequest.Discount;
            order.PaymentItems = new List<PaymentItem>();
            if (orderRestSum > 0)
            {
                orderSum.Sum = orderRestSum;
                orderSum.IsProcessedExternally = paymentTypeCode == AppConfig.External.OnlinePayTypeCode;
                orderSum.PaymentType = new PaymentType()
                {
                    Code = paymentTypeCode,
                    Name = paymentTypeName,
                };
                orderSum.IsPreliminary = false;
                orderSum.IsExternal = true;
                order.PaymentItems.Add(orderSum);
            }
            // Payment markers start cleared. OnComplete fills them once an online payment ends.
            orderRequest.OnlinePayOrderId = null;
            orderRequest.IsOnlinePayConfirmed = false;
            orderRequest.TerminalAvailableList = AppSettings.TerminalIdActiveList;
            // The request source is sent as the enum member's name, not its number.
            orderRequest.RequestSource = Enum.GetName(typeof(RequestSourceEnum), RequestSourceEnum.OrderSend);
            // Optional fields are set only when they carry a value; otherwise the request keeps
            // its own defaults.
            if (depositKind != OrderRequestCustomData.DepositKindType.None)
            {
                orderRequest.DepositKind = depositKind;
            }
            if (noCall)
            {
                orderRequest.NoCall = noCall;
            }
            if (isSelfInside)
            {
                orderRequest.IsSelfInside = isSelfInside;
            }
            if (howTimesPeriodType != OrderRequestCustomData.HowTimesPeriodTypeEnum.None)
            {
                orderRequest.HowTimesPeriodType = howTimesPeriodType;
            }
            if (deliveryIntervalId != null)
            {
                orderRequest.DeliveryIntervalId = deliveryIntervalId;
            }
            if (orderCount > 0)
            {
                orderRequest.OrderCount = orderCount;
            }
            if (customCheckFirst.IsNotNull())
            {
                orderRequest.CustomCheckFirst = customCheckFirst;
            }
            if (customCheckSecond.IsNotNull())
            {
                orderRequest.CustomCheckSecond = customCheckSecond;
            }
            if (orderDuration > 0)
            {
                orderRequest.OrderDuration = orderDuration;
            }
            if (contactlessDescription.IsNotNull())
            {
                orderRequest.ContactlessDesc = contactlessDescription;
            }
            if (bookTable.IsNotNull())
            {
                orderRequest.BookTable = bookTable;
            }
            return orderRequest;
        }
    }
}
