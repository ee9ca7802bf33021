/*
 * Runs the payment step of order checkout. It shows the payment options allowed for the order type
 * and delivery terminal, optional bonus wallet write-offs and a change-from-cash picker, and then
 * submits the order. OnCreate reads the order data from Intent extras and awaits
 * OnCreateViewAsync, which builds both lists through InitPaymentTypeList. Click handlers keep one
 * of the _isCash/_isCard* flags set and restyle the views to match. The send button runs
 * CheckForm, then either hands the extras to OrderSendForm or builds an OrderRequest, checks it
 * with the server and opens the online pay or order send screen. OnActivityResult handles what
 * those screens return, chosen by request code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using static DeliveryMobile.ApiDeliveryWorker;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using Square.Picasso;

namespace DeliveryMobile
{
    /// <summary>
    /// The screen is locked to portrait, so turning the device does not change its configuration,
    /// and the async OnCreate setup is not re-run by rotation.
    /// </summary>
    [Activity(Label = "Оформление заказа", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OrderCheckoutPayForm : Activity
    {
        #region Text

        /// <summary>
        /// Read from the intent in OnCreate. The Google Pay row is added only when both this value
        /// and _googlePayMerchantId pass IsNotNull. Both are forwarded to OrderSendForm or
        /// OnlinePayForm only while Google Pay is the selected option; otherwise empty strings are
        /// sent.
        /// </summary>
        private string _googlePayGateway;
        private string _googlePayMerchantId;

        #endregion

        /// <summary>
        /// Элементы
        /// </summary>
        #region Controls

        private LinearLayout vBonusPayment;
        private LinearLayout vDeposit;
        private LinearLayout vPaymentType;
        private LinearLayout vAgreement;
        private RelativeLayout vCardOnline;
        private RelativeLayout chkDeposit;
        private ImageView imgCaptionBG;
        private ImageView imgDeposit;
        private ImageView imgPromo;
        private ImageView imgMasterCard;
        private ImageView imgVisa;
        private ImageView imgMaestro;
        private ImageView imgBelkart;
        private ImageView imgMir;
        private ImageView imgCard;
        private Button btnBack;
        private Button btnSendOrder;
        private LinearLayout vGooglePay;
        private LinearLayout vCard;
        private LinearLayout vCardSbp;
        private LinearLayout vCash;
        private LinearLayout vCardCourier;
        private TextView lblGooglePay;
        private TextView lblCardSbp;
        private TextView lblCard;
        private TextView lblCash;
        private TextView lblCardCourier;
        private ToggleButton btnDeposit500;
        private ToggleButton btnDeposit1000;
        private ToggleButton btnDeposit2000;
        private ToggleButton btnDeposit5000;
        private ToggleButton btnDepositCustom;
        private TextView lblDeposit;
        private TextView lblSumPayTitle;
        private TextView lblSumPay;
        private TextView lblCardOnlinePan;
        private TextView lblCardOnlineSave;
        private TextView lblAgreementTitle;
        private TextView btnCardAgreement;
        private TextView btnPrivacyPolicy;
        private TextView btnContractOffer;
        private EditText eDepositCustom;
        private LinearLayout btnCardOnlineSelect;
        private LinearLayout btnCardOnlineSave;
        private ImageView imgCardOnlineType;
        private ImageView imgCardOnlineSelect;
        private ImageView imgCardOnlineSave;

        #endregion

        /// <summary>
        /// Константы
        /// </summary>
        #region Constant

        private string _className;
        /// <summary>
        /// These request codes tell apart the results that come back in OnActivityResult.
        /// RequestCodeOrderSend and RequestCodeOrderSendNew share one branch there, which only
        /// shows the returned message when the screen was cancelled.
        /// </summary>
        private const int RequestCodeOrderSend = 1;
        private const int RequestCodeOrderSendNew = 2;
        private const int RequestCodeOnlinePay = 3;
        private const int RequestCodeBankcardList = 4;

        #endregion

        /// <summary>
        /// Переменные
        /// </summary>
        #region Variables

        private readonly ConfigExternal _configExternal = AppConfig.External;
        /// <summary>
        /// Set to true by SubscribeEvent and OnResumeForm and to false by OnStopForm.
        /// UpdateImageIfNeeded reacts to promo image downloads only while this is true, and
        /// OnResumeForm returns early when it is already true.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Together with _updateImage, this lets OnResumeForm reload a promo image from a stored
        /// update when one is present. OnStopForm clears _updateImage every time the activity
        /// pauses.
        /// </summary>
        private bool _isUpdateImage;
        private TabHostForm.UpdateImageProgress _updateImage;

        /// <summary>
        /// The fields from here to _customCheckSecond are filled once from Intent extras in
        /// OnCreate and are passed unchanged into CreateOrderHelper, except _comment.
        /// ProceedSendOrder re-reads _comment from the intent on each send.
        /// </summary>
        private string _phone;
        private string _name;
        private bool _isSelfService;
        private bool _isSelfInside;
        /// <summary>
        /// Set only for delivery orders. OnCreate replaces a failed or null deserialization with an
        /// empty Address, so for delivery it is never null. For self-service orders it stays null.
        /// </summary>
        private Address _address;
        private int _personCount;
        private string _comment;
        private bool _isManualDeliveryDate;
        private DateTime _deliveryDate;
        private bool _promoCodeApplied;
        private bool _noCall;
        private string _contactlessDescription;
        private string _bookTable;
        private DeliveryServiceProductInfo _deliveryServiceProduct;
        private DeliveryServiceProductInfo _serviceFeeProduct;
        private CheckinResultResponse _checkinResult;
        /// <summary>
        /// Kept parallel to _bonusAvailableList: index i in both lists refers to the same wallet
        /// code. The same index is stored on each generated bonus row and on its children through
        /// SetIdentity(i), and the click handlers map a tap back to the list entry through it.
        /// </summary>
        private List<BonusPayment> _bonusPaymentList;
        private string _customCheckFirst;
        private string _customCheckSecond;
        private bool _isCardOnlineSave;
        /// <summary>
        /// Lists the online payment subtypes that the single online pay type row expands into (bank
        /// card, Google Pay, fast payment system). InitPaymentTypeList iterates it in order, so its
        /// order sets the order of those rows.
        /// </summary>
        private List<OnlinePaySubtypeEnum> _onlinePaySubtypeAvailableList;
        private bool _onlinePayTest;

        /// <summary>
        /// Wallet codes from the check-in result that the terminal and the filtered payment types
        /// both allow. Built in InitPaymentTypeList; it stays null when there is no check-in
        /// result.
        /// </summary>
        private List<WalletCodeInfo> _bonusAvailableList;
        /// <summary>
        /// _sum is the order total passed in. _sumPay is that total minus the sums of the checked
        /// bonus write-offs, recomputed by SetAmountToPay, and it decides the send button's text
        /// and Google Pay styling.
        /// </summary>
        private decimal _sum;
        private decimal _sumPay;
        private DeliveryTerminal _terminal;
        /// <summary>
        /// Token of the saved bank card chosen for online payment. Null means a new card. In that
        /// case the save-card flag can be sent, but only when the saved-card panel is visible and
        /// saving is switched on.
        /// </summary>
        private string _cardOnlineToken;
        private bool _isBonusAvailable;
        private OrganizationInfo _organization;
        /// <summary>
        /// The click handlers keep exactly one of these payment flags true. CreateOrderAsync tests
        /// them in the order card, Google Pay, Apple Pay, SBP, courier card, and falls back to cash
        /// when none of them is set.
        /// </summary>
        private bool _isCash;
        private bool _isCard;
        private bool _isCardApplePay;
        private bool _isCardGooglePay;
        private bool _isCardSbp;
        private bool _isCardCourier;
        /// <summary>
        /// _isDeposit says whether change is requested. Each preset handler sets exactly one of the
        /// flags below it. ProceedSendOrder reads them in the order 500, 1000, 2000, 5000, custom
        /// and uses the first one that is set.
        /// </summary>
        private bool _isDeposit;
        private bool _isDeposit500;
        private bool _isDeposit1000;
        private bool _isDeposit2000;
        private bool _isDeposit5000;
        private bool _isDepositCustom;
        /// <summary>
        /// Maps each ExternalId already given out on this screen to the serialized request, taken
        /// with its timestamps blanked. An identical request sent again gets the same ExternalId.
        /// The dictionary is cleared when online payment fails.
        /// </summary>
        private Dictionary<Guid, string> _orderRequestList;
        /// <summary>
        /// Set after OnCreateViewAsync when neither the payment type list nor the bonus list is
        /// visible. A dialog then closes the screen.
        /// </summary>
        private bool _forceCloseForm;
        /// <summary>
        /// The last request prepared by CreateOrderAsync. It is read later by ShowOnlinePayForm and
        /// ShowSendOrderNewForm, and its ExternalId is cleared in OnActivityResult after a failed
        /// online payment.
        /// </summary>
        private OrderRequest _orderRequest;

        #endregion

        /// <summary>
        /// Класс для способа оплаты списанием бонусов
        /// </summary>
        public class BonusPayment
        {
            /// <summary>
            /// Выбран ли способ списания бонусов
            /// </summary>
            public bool Checked { get; set; }

            /// <summary>
            /// Сумма списания бонусов
            /// </summary>
            public decimal Sum { get; set; }

            /// <summary>
            /// Баланс кошелька
            /// </summary>
            public decimal Balance { get; init; }
        }

        #region override

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.OrderCheckoutPayForm);
            // Without a window the method returns before any view is looked up or any handler
            // attached, so the screen stays unbound.
            if (Window == null) return;
            if (AppColor.StatusBarBG.IsLight())
            {
                // The light-status-bar flag is ORed into the current system UI flags so that flags
                // already set are kept. Dark status bar icons are used only when the bar colour is
                // light.
                var flags = (int) Window.DecorView.SystemUiVisibility;
                flags |= (int) SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags;
            }
            // The light navigation bar flag is applied only from API 27 on, and only when the
            // bottom panel colour is light, so its icons stay readable.
            if (OperatingSystem.IsAndroidVersionAtLeast(27))
            {
                if (AppColor.ListItemBottomPanelBG.IsLight())
                {
                    var flags = (int) Window.DecorView.SystemUiVisibility;
                    flags |= (int) SystemUiFlags.LightNavigationBar;
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags;
                }
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();
            // Util.UtilContext is pointed at this activity, so Util calls made from here on use
            // this screen as their context.
            Util.UtilContext = this;
            // The prefix "OrderCheckoutPayForm." is attached to error reports such as the Address
            // deserialization failure below.
            _className = GetType().Name + ".";

            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            imgCaptionBG = FindViewById<ImageView>(Resource.Id.imgCaptionBG);
            vPaymentType = FindViewById<LinearLayout>(Resource.Id.vPaymentType);
            vGooglePay = FindViewById<LinearLayout>(Resource.Id.vGooglePay);
            vCard = FindViewById<LinearLayout>(Resource.Id.vCard);
            vCardSbp = FindViewById<LinearLayout>(Resource.Id.vCardSbp);
            vCash = FindViewById<LinearLayout>(Resource.Id.vCash);
            vCardCourier = FindViewById<LinearLayout>(Resource.Id.vCardCourier);
            lblGooglePay = FindViewById<TextView>(Resource.Id.lblGooglePay);
            lblCardSbp = FindViewById<TextView>(Resource.Id.lblCardSbp);
            imgCard = FindViewById<ImageView>(Resource.Id.imgCard);
            lblCard = FindViewById<TextView>(Resource.Id.lblCard);
            lblCash = FindViewById<TextView>(Resource.Id.lblCash);
            lblCardCourier = FindViewById<TextView>(Resource.Id.lblCardCourier);
            lblCardOnlinePan = FindViewById<TextView>(Resource.Id.lblCardOnlinePan);
            imgMasterCard = FindViewById<ImageView>(Resource.Id.imgMasterCard);
            imgVisa = FindViewById<ImageView>(Resource.Id.imgVisa);
            imgMaestro = FindViewById<ImageView>(Resource.Id.imgMaestro);
            imgBelkart = FindViewById<ImageView>(Resource.Id.imgBelkart);
            imgMir = FindViewById<ImageView>(Resource.Id.imgMir);
            lblCardOnlineSave = FindViewById<TextView>(Resource.Id.lblCardOnlineSave);
            btnCardOnlineSave = FindViewById<LinearLayout>(Resource.Id.btnCardOnlineSave);
            vCardOnline = FindViewById<RelativeLayout>(Resource.Id.vCardOnline);
            imgCardOnlineType = FindViewById<ImageView>(Resource.Id.imgCardOnlineType);
            imgCardOnlineSelect = FindViewById<ImageView>(Resource.Id.imgCardOnlineSelect);
            imgCardOnlineSave = FindViewById<ImageView>(Resource.Id.imgCardOnlineSave);
            vAgreement = FindViewById<LinearLayout>(Resource.Id.vAgreement);
            lblAgreementTitle = FindViewById<TextView>(Resource.Id.lblAgreementTitle);
            btnCardAgreement = FindViewById<TextView>(Resource.Id.btnCardAgreement);
            btnPrivacyPolicy = FindViewById<TextView>(Resource.Id.btnPrivacyPolicy);
            btnContractOffer = FindViewById<TextView>(Resource.Id.btnContractOffer);
            imgPromo = FindViewById<ImageView>(Resource.Id.imgPromo);
            lblSumPayTitle = FindViewById<TextView>(Resource.Id.lblSumPayTitle);
            lblSumPay = FindViewById<TextView>(Resource.Id.lblSumPay);
            chkDeposit = FindViewById<RelativeLayout>(Resource.Id.chkDeposit);
            imgDeposit = FindViewById<ImageView>(Resource.Id.imgDeposit);
            lblDeposit = FindViewById<TextView>(Resource.Id.lblDeposit);
            vDeposit = FindViewById<LinearLayout>(Resource.Id.vDeposit);
            btnDeposit500 = FindViewById<ToggleButton>(Resource.Id.btnDeposit500);
            btnDeposit1000 = FindViewById<ToggleButton>(Resource.Id.btnDeposit1000);
            btnDeposit2000 = FindViewById<ToggleButton>(Resource.Id.btnDeposit2000);
            btnDeposit5000 = FindViewById<ToggleButton>(Resource.Id.btnDeposit5000);
            btnDepositCustom = FindViewById<ToggleButton>(Resource.Id.btnDepositCustom);
            eDepositCustom = FindViewById<EditText>(Resource.Id.eDepositCustom);
            btnSendOrder = FindViewById<Button>(Resource.Id.btnSendOrder);
            btnCardOnlineSelect = FindViewById<LinearLayout>(Resource.Id.btnCardOnlineSelect);
            var rlClient = FindViewById<RelativeLayout>(Resource.Id.rlClient);
            vBonusPayment = FindViewById<LinearLayout>(Resource.Id.vBonusPayment);
            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(lblGooglePay, lblCard, lblCash, lblCardCourier, btnDeposit500, btnDeposit1000, btnDeposit2000, btnDeposit5000, btnDepositCustom, lblDeposit,
                btnSendOrder, lblCardOnlinePan, lblCardOnlineSave);
            Util.SetTextFontBold(AppConfig.FontSizeMedium, lblCardOnlinePan);
            
            // Данные для отображения списка выбора оплаты
            _isSelfService = Intent.GetBooleanExtra("paramIsSelfService", false);
            _phone = Intent.GetStringExtra("paramPhone") ?? string.Empty;
            _name = Intent.GetStringExtra("paramName") ?? string.Empty;
            if (!_isSelfService)
            {
                // The raw string is sent with the error report, so a malformed address can be
                // inspected. The checkout then goes on with an empty Address instead of failing.
                string addressStr = Intent.GetStringExtra("paramAddress") ?? string.Empty;
                try
                {
                    _address = JsonConvert.DeserializeObject<Address>(addressStr);
                }
                catch (Exception ex)
                {
                    ApiDeliveryWorker.SendError("Ошибка десереализации <Address> при создании заказа",
                        _className, nameof(OnCreate), "str:" + addressStr, "ex.Message: " + ex.Message);
                }
                if (_address == null) _address = new Address();
            }
            try
            {
                // A missing or invalid terminal leaves _terminal null. InitPaymentTypeList then
                // falls back to the active terminal list to decide which payment kinds are
                // allowed.
                _terminal = JsonConvert.DeserializeObject<DeliveryTerminal>(Intent.GetStringExtra("paramTerminal") ?? string.Empty);
            }
            catch
            {
                _terminal = null;
            }
            _comment = Intent.GetStringExtra("paramComment");
            // Defaults to one person when the extra is absent.
            _personCount = Intent.GetIntExtra("paramPersonsCount", 1);
            _isManualDeliveryDate = Intent.GetBooleanExtra("paramIsManualDeliveryDate", false);
            // The date string is parsed with the en-US culture, so the sending screen must format
            // it the same way. A missing extra passes null, which Convert.ToDateTime turns into
            // DateTime.MinValue.
            _deliveryDate = Convert.ToDateTime(Intent.GetStringExtra("paramDeliveryDate"), CultureInfo.GetCultureInfo("en-US"));
            try
            {
                _deliveryServiceProduct = JsonConvert.DeserializeObject<DeliveryServiceProductInfo>(Intent.GetStringExtra("paramDeliveryServiceProduct") ?? string.Empty);
            }
            catch
            {
                _deliveryServiceProduct = null;
            }
            try
            {
                _serviceFeeProduct = JsonConvert.DeserializeObject<DeliveryServiceProductInfo>(Intent.GetStringExtra("paramServiceFeeProduct") ?? string.Empty);
            }
            catch
            {
                _deliveryServiceProduct = null;
            }
            // The sum arrives as a double and is converted to decimal once. _sumPay starts equal
            // to it, because no bonus is checked yet.
            _sum = Convert.ToDecimal(Intent.GetDoubleExtra("paramSum", 0));
            _sumPay = _sum;
            _promoCodeApplied = Intent.GetBooleanExtra("paramPromoCodeApplied", false);
            _googlePayGateway = Intent.GetStringExtra("paramGooglePayGateway") ?? null;
            _googlePayMerchantId = Intent.GetStringExtra("paramGooglePayMerchantId") ?? null;
            var jOnlinePaySubtypeAvailableList = Intent.GetStringExtra("paramOnlinePaySubtypeAvailableList");
            // This list is iterated directly when the online pay type row is built in
            // InitPaymentTypeList.
            _onlinePaySubtypeAvailableList = jOnlinePaySubtypeAvailableList.DeserializeJson<List<OnlinePaySubtypeEnum>>();
            _onlinePayTest = Intent.GetBooleanExtra("paramOnlinePayTest", false);
            try
            {
                _checkinResult = JsonConvert.DeserializeObject<CheckinResultResponse>(Intent.GetStringExtra("paramCheckinResult") ?? string.Empty);
            }
            catch
            {
                _checkinResult = null;
            }
            _noCall = Intent.GetBooleanExtra("paramNoCall", false);
            _isSelfInside = Intent.GetBooleanExtra("paramIsSelfInside", false);
            _contactlessDescription = Intent.GetStringExtra("paramContactlessDescription") ?? null;
            _bookTable = Intent.GetStringExtra("paramBookTable") ?? null;
            Intent.GetIntExtra("paramOrderDuration", 5);
            _customCheckFirst = Intent.GetStringExtra("paramCustomCheckFirst") ?? string.Empty;
            _customCheckSecond = Intent.GetStringExtra("paramCustomCheckSecond") ?? string.Empty;
            // настройка визуальных элементов
            rlClient.Click += (_, _) =>
            {
                Util.HideKeyboard(this);
                rlClient.FindFocus()?.ClearFocus();
            };
            btnBack.Click += (_, _) =>
            {
                CloseForm();
            };
            vCash.Click += btnCash_Click;

            // Редактирование карты онлайн-оплаты
            btnCardOnlineSelect.SetAlphaOnClick(ShowBankCardListForm);

            // Определяем варианты сдачи
            InitDepositSwitcher();

            // Обработчики событий выбора вариантов сдачи
            chkDeposit.Click += chkDeposit_Click;
            btnDeposit500.Click += btnDeposit500_Click;
            btnDeposit1000.Click += btnDeposit1000_Click;
            btnDeposit2000.Click += btnDeposit2000_Click;
            btnDeposit5000.Click += btnDeposit5000_Click;
            btnDepositCustom.Click += btnDepositCustom_Click;
            // The length filter takes the Int16 value 3, so the custom change field accepts at
            // most three characters, for example "999".
            eDepositCustom.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(Convert.ToInt16("3")) });

            // Обработчики событий выбора вариантов оплаты
            vCard.Click += btnCard_Click;
            vCardSbp.Click += btnCardSbp_Click;
            btnCardOnlineSave.Click += btnCardOnlineSave_Click;
            vGooglePay.Click += BtnCardGooglePayClick;
            // The link is opened fire-and-forget. OpenUrlAsync returns when the configured URL
            // fails IsNull and shows a toast when no app can open it.
            btnCardAgreement.SetAlphaOnClick(() =>
            {
                _ = OpenUrlAsync(_configExternal.OnlinePayAgreementUrl);
            });
            btnPrivacyPolicy.SetAlphaOnClick(() =>
            {
                _ = OpenUrlAsync(_configExternal.PrivacyPolicyUrl);
            });
            btnContractOffer.SetAlphaOnClick(() =>
            {
                _ = OpenUrlAsync(_configExternal.ContractOfferUrl);
            });
            vCardCourier.Click += btnCardCourier_Click;
            // The checkbox image toggles the in-memory flag only for a real tap, where sender is
            // non-null, and it does not persist the choice. The btnCardOnlineSave row handler
            // toggles and also saves it to AppSettings.
            imgCardOnlineSave.Click += (sender, _) =>
            {
                if (sender != null)
                    _isCardOnlineSave = !_isCardOnlineSave;
                imgCardOnlineSave.SetImage(_isCardOnlineSave ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
            };
            // The stored preference wins. When none is stored, saving defaults to on unless the
            // external config disables it by default.
            _isCardOnlineSave = AppSettings.GetCardOnlineSave(!_configExternal.OnlinePaySaveCardDefaultDisable);
            CardOnlineSaveSetMarker();

            // Обработчик отправки заказа
            btnSendOrder.Click += (_, _) => { _ = BtnSendOrderClick(); };

            // Кнопка на всю длину формы
            if (AppConfig.ButtonFullWidth)
            {
                // The existing layout params are cast to RelativeLayout params and widened to
                // MatchParent, so the button spans the form when the app config asks for it.
                var lp = (RelativeLayout.LayoutParams) btnSendOrder.LayoutParameters;
                lp.Width = ViewGroup.LayoutParams.MatchParent;
                btnSendOrder.LayoutParameters = lp;
                btnSendOrder.RequestLayout();
            }
            // The payment type and bonus lists must exist before the check below, which reads
            // their visibility.
            await OnCreateViewAsync();

            // When both lists are hidden there is nothing to pay with. The dialog closes the
            // screen on OK; removing the handler before adding it keeps CloseForm subscribed once.
            _forceCloseForm = !vPaymentType.IsVisible() && !vBonusPayment.IsVisible();
            if (_forceCloseForm)
            {
                var dialog = new PopupSimpleDialog(this, "Оплата",
                    "Отсутствуют доступные типы оплаты. Выберите другой тип заказа", "OK");
                dialog.OkClick -= CloseForm;
                dialog.OkClick += CloseForm;
                dialog.Show();
            }
        }

        /// <summary>
        /// Re-entry guard: the button is disabled while SendOrder starts dialogs or other screens
        /// and is enabled again after two seconds. A second tap within those two seconds returns at
        /// the IsEnabled check. OnActivityResult also enables it again when a launched screen
        /// returns.
        /// </summary>
        private async Task BtnSendOrderClick()
        {
            if (!btnSendOrder.IsEnabled()) return;
            btnSendOrder.SetEnabled(false);
            SendOrder();
            await Task.Delay(2000);
            btnSendOrder.SetEnabled();
        }

        /// <summary>
        /// Opens the saved card list in selectable mode. The chosen card, or a cancellation, comes
        /// back to OnActivityResult under RequestCodeBankcardList.
        /// </summary>
        private void ShowBankCardListForm(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(BankCardListForm));
            intent.PutExtra("paramIsSelectable", true);
            StartActivityForResult(intent, RequestCodeBankcardList);
            this.SlideClose(Resource.Animation.pull_in_left, Resource.Animation.push_out_right);
        }

        /// <summary>
        /// Sets the captions of the preset change buttons and shows each button whose caption
        /// passes IsNotNull. For example, 20000 / 1000 is integer division giving 20, formatted
        /// with n0 as "20" and followed by the suffix. Only the first visible button is then drawn
        /// as selected. No _isDeposit* flag is set here; chkDeposit_Click sets _isDeposit500 once
        /// change is switched on.
        /// </summary>
        private void InitDepositSwitcher()
        {
            try
            {
                btnDeposit500.SetText($"{20000 / 1000:n0}{"р"}");
            }
            catch
            {
                btnDeposit500.SetText("20{0}");
            }

            try
            {
                btnDeposit1000.SetText($"{50000 / 1000:n0}{"р"}");
            }
            catch
            {
                btnDeposit1000.SetText("50{0}");
            }

            try
            {
                btnDeposit2000.SetText($"{100000 / 1000:n0}{"р"}");
            }
            catch
            {
                btnDeposit2000.SetText("100{0}");
            }

            try
            {
                btnDeposit5000.SetText("уточнить сдачу у оператора");
            }
            catch
            {
                btnDeposit5000.SetText("уточнить сдачу у оператора");
            }
            btnDepositCustom.SetText("Другое");

            btnDeposit500.SetVisible(btnDeposit500.GetText().IsNotNull());
            btnDeposit1000.SetVisible(btnDeposit1000.GetText().IsNotNull());
            btnDeposit2000.SetVisible(btnDeposit2000.GetText().IsNotNull());
            btnDeposit5000.SetVisible(btnDeposit5000.GetText().IsNotNull());
            btnDepositCustom.SetVisible(btnDepositCustom.GetText().IsNotNull());

            // The first visible button in the order 500, 1000, 2000, 5000, custom is drawn as
            // selected. Each Selected call with true also clears the others, and their calls with
            // false do not cascade, so the mutual calls end.
            if (btnDeposit500.IsVisible())
            {
                BtnDeposit500Selected(true);
            }
            else if (btnDeposit1000.IsVisible())
            {
                BtnDeposit1000Selected(true);
            }
            else if (btnDeposit2000.IsVisible())
            {
                BtnDeposit2000Selected(true);
            }
            else if (btnDeposit5000.IsVisible())
            {
                BtnDeposit5000Selected(true);
            }
            else if (btnDepositCustom.IsVisible())
            {
                BtnDepositCustomSelected(true);
            }
        }

        /// <summary>
        /// Rebuilds the payment options and the bonus rows. Payment types come from the local
        /// database and are filtered by what the terminal allows and by order type. The reusable
        /// option views are then re-added to vPaymentType in the database order, and the first one
        /// added is auto-selected by calling its click handler with a null sender. Bonus rows are
        /// generated from the check-in result and wired to local handlers that keep
        /// _bonusPaymentList and _sumPay in step.
        /// </summary>
        private async Task InitPaymentTypeList()
        {
            var tPaymentType = await DatabaseHelper.GetPaymentTypeListAsync();
            bool isTerminalCash = true;
            bool isTerminalCard = true;
            bool isTerminalCardCourier = true;
            _isBonusAvailable = false;
            // Compared with the upper-cased database code below, so the online pay row matches
            // only when this configured code is upper case.
            var mCardCode = _configExternal.OnlinePayTypeCode;
            // An inside-the-venue order takes precedence over self-service, and delivery is used
            // when neither flag is set.
            var mOrderType = (_isSelfInside ? OrderTypeEnum.SelfInside : _isSelfService ? OrderTypeEnum.SelfService : OrderTypeEnum.Delivery);
            var mTerminalPaymentListAvailable = _terminal?.GetPaymentTypeList(mOrderType);
            // When the terminal gives no payment list, an option is allowed if any active terminal
            // allows it. If there are no active terminal ids, or none of them is found in the
            // database, all three flags stay true and nothing is restricted by terminal.
            if (mTerminalPaymentListAvailable == null || mTerminalPaymentListAvailable.Count == 0)
            {
                var tTerminalIdList = AppSettings.TerminalIdActiveList;
                if (tTerminalIdList != null && tTerminalIdList.Any())
                {
                    var tTerminalList = (await DatabaseHelper.GetTerminalListAsync()).Join(
                        tTerminalIdList, x => x.Id, t => t, (x, _) => x)?.ToList();
                    if (tTerminalList != null && tTerminalList.Count > 0)
                    {
                        isTerminalCash = tTerminalList.Exists(x => x.AllowsPayment("CASH", mOrderType));
                        isTerminalCard = tTerminalList.Exists(x => x.AllowsPayment(mCardCode, mOrderType));
                        isTerminalCardCourier = tTerminalList.Exists(x => x.AllowsPayment("CARD", mOrderType));
                    }
                }
            }
            else
            {
                // With a terminal list present, the three flags come from this terminal alone.
                isTerminalCash = _terminal.AllowsPayment("CASH", mOrderType);
                isTerminalCard = _terminal.AllowsPayment(mCardCode, mOrderType);
                isTerminalCardCourier = _terminal.AllowsPayment("CARD", mOrderType);
            }

            // Payment types are kept when they have no order type list, which means all order
            // types, or when their list contains the current order type's string.
            if (_isSelfInside)
                tPaymentType = tPaymentType.Where(p => p.OrderTypeList == null || p.OrderTypeList.Any(o => o == "selfinside")).ToList();
            else
                tPaymentType = _isSelfService
                    ? tPaymentType.Where(p => p.OrderTypeList == null || p.OrderTypeList.Any(o => o == "selfservice")).ToList()
                    : tPaymentType.Where(p => p.OrderTypeList == null || p.OrderTypeList.Any(o => o == "delivery")).ToList();

            // The option views come from the layout. Removing all views detaches them, and each is
            // re-added only when its payment type survives the filters, so a view that is not
            // added stays off screen.
            vPaymentType.RemoveAllViews();
            foreach (var paymentType in tPaymentType)
            {
                string paySystem = paymentType.Code.ToUpper();
                // The single online pay type row becomes up to three rows, one for each available
                // subtype. It is shown only when the terminal allows the code and an online pay
                // type is configured, or in the bank review build.
                if (paySystem == mCardCode && isTerminalCard && (_configExternal.OnlinePayType != OnlinePayType.None || AppConfig.IsBankReviewBuild))
                {
                    foreach (var onlinePaySubtype in _onlinePaySubtypeAvailableList)
                    {
                        switch (onlinePaySubtype)
                        {
                            case OnlinePaySubtypeEnum.BankCard:
                                vPaymentType.AddView(vCard);
                                lblCard.SetText(paymentType.Name);
                                // ChildCount == 1 means this is the first option added, so it
                                // becomes the default selection. The null sender skips vibration
                                // and scrolling in the handler.
                                if (vPaymentType.ChildCount == 1)
                                    btnCard_Click(null, null);
                                imgCard.SetImage(_configExternal.OnlinePayType == OnlinePayType.Payme ? Resource.Drawable.icon_payme : Resource.Drawable.icon_payment_card);
                                break;

                            case OnlinePaySubtypeEnum.GooglePay:
                                // Google Pay is skipped silently when the gateway or merchant id
                                // is missing, so the next option added may become the default
                                // instead.
                                if (_googlePayGateway.IsNotNull() && _googlePayMerchantId.IsNotNull())
                                {
                                    vPaymentType.AddView(vGooglePay);
                                    lblGooglePay.SetText("Google Pay");
                                    if (vPaymentType.ChildCount == 1)
                                        BtnCardGooglePayClick(null, null);
                                }
                                break;

                            case OnlinePaySubtypeEnum.Sbp:
                                vPaymentType.AddView(vCardSbp);
                                lblCardSbp.SetText("Система быстрых платежей");
                                if (vPaymentType.ChildCount == 1)
                                    btnCardSbp_Click(null, null);
                                break;
                        }
                    }
                }
                else if (paySystem == "CASH" && isTerminalCash)
                {
                    vPaymentType.AddView(vCash);
                    lblCash.SetText(paymentType.Name);
                    if (vPaymentType.ChildCount == 1)
                        btnCash_Click(null, null);
                }
                else if (paySystem == "CARD" && isTerminalCardCourier)
                {
                    vPaymentType.AddView(vCardCourier);
                    lblCardCourier.SetText(paymentType.Name);
                    if (vPaymentType.ChildCount == 1)
                        btnCardCourier_Click(null, null);
                }
            }

            // When no option survives, the whole list is hidden. OnCreate then closes the screen
            // if the bonus list is hidden too.
            vPaymentType.SetVisible(vPaymentType.ChildCount > 0);

            // A check-in wallet code is offered when the terminal allows it and it also appears
            // among the filtered payment types, with case-insensitive matching. A null terminal
            // list means no terminal restriction, while an empty list excludes every code.
            _bonusAvailableList = _checkinResult?.AvailablePaymentList?.Where(ap => (mTerminalPaymentListAvailable == null ||
                        mTerminalPaymentListAvailable.Exists(tpl => tpl.Equals(ap.Code, StringComparison.InvariantCultureIgnoreCase))) &&
                    tPaymentType.Any(pt => pt.Code.Equals(ap.Code, StringComparison.InvariantCultureIgnoreCase)))?.ToList();
            if (_bonusAvailableList != null && _bonusAvailableList.Count > 0)
            {
                _isBonusAvailable = true;
                while (vBonusPayment.ChildCount > 1) vBonusPayment.RemoveViewAt(vBonusPayment.GetChildAt(0)?.Tag == null ? 1 : 0);
                _bonusPaymentList = new List<BonusPayment>();
                // Sizes are given in dp and converted to pixels with the screen density. At
                // density 2.0, the 40 dp check image becomes 80 px and the 90 dp minimum price
                // width becomes 180 px.
                var d = Resources.DisplayMetrics.Density;
                var imageSize = (int) (40f * d);
                var imageMargin = (int) (5f * d);
                var priceWidth = (int) (90f * d);

                List<WalletCodeInfo> localWalletCodeInfoList;
                try
                {
                    // Locally stored wallet balances are preferred for the Balance field. If they
                    // cannot be deserialized the list is null, and every row falls back to the sum
                    // from the check-in result.
                    localWalletCodeInfoList = JsonConvert.DeserializeObject<List<WalletCodeInfo>>(AppSettings.BonusSystem.WalletBalanceList);
                }
                catch
                {
                    localWalletCodeInfoList = null;
                }

                _bonusPaymentList.Clear();
                for (var i = 0; i < _bonusAvailableList.Count; i++)
                {
                    //Добавляем в соответствующий список
                    var paymentBalance = localWalletCodeInfoList?.FirstOrDefault(w => w.Code == _bonusAvailableList[i].Code)?.Sum ?? _bonusAvailableList[i].Sum;
                    _bonusPaymentList.Add(new BonusPayment {Checked = false, Sum = _bonusAvailableList[i].Sum, Balance = paymentBalance});

                    var linearLayout = new LinearLayout(this) {Orientation = Orientation.Horizontal, Focusable = false};
                    linearLayout.SetGravity(GravityFlags.CenterVertical);
                    var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    linearLayout.LayoutParameters = layoutParams;
                    linearLayout.RequestLayout();
                    // Each row and each of its children carry the index i. BtnBonusClick reads it
                    // from the parent row, and BtnSumClick reads it from the button itself.
                    linearLayout.SetIdentity(i);
                    vBonusPayment.AddView(linearLayout);

                    var imageView = new ImageView(this) {Focusable = true};
                    imageView.SetScaleType(ImageView.ScaleType.Center);
                    imageView.SetImage(Util.ResourceCheckButtonBonusOff);
                    imageView.SetIdentity(i);
                    layoutParams = new LinearLayout.LayoutParams(imageSize, imageSize);
                    layoutParams.SetMargins(0, 0, imageMargin, 0);
                    imageView.LayoutParameters = layoutParams;
                    imageView.RequestLayout();
                    imageView.Click -= BtnBonusClick;
                    imageView.Click += BtnBonusClick;
                    linearLayout.AddView(imageView);

                    var textView = new TextView(this) {Gravity = GravityFlags.CenterVertical, Focusable = true};
                    Util.SetTextFont(AppConfig.FontSizeMedium, textView);
                    Util.SetTextColor(AppColor.Bonus, textView);
                    textView.SetLines(1);
                    textView.SetText(_bonusAvailableList[i].Name);
                    layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) {Weight = 1f};
                    textView.LayoutParameters = layoutParams;
                    textView.RequestLayout();
                    textView.SetIdentity(i);
                    textView.Click -= BtnBonusClick;
                    textView.Click += BtnBonusClick;
                    linearLayout.AddView(textView);

                    var button = new Button(this) {Gravity = GravityFlags.Center, Text = _bonusAvailableList[i].Sum.ToCurrencyStr()};
                    button.SetMinHeight(0);
                    button.SetMinimumHeight(0);
                    button.SetMinWidth(priceWidth);
                    button.SetMaxLines(1);
                    button.SetBackgroundResource(Android.Resource.Color.Transparent);
                    button.SetTextColor(AppColor.Bonus);
                    Util.SetTextFont(AppConfig.FontSizeMedium, button);
                    layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    button.LayoutParameters = layoutParams;
                    // This padding is in raw pixels, not dp.
                    button.SetPadding(0, 13, 0, 13);
                    button.RequestLayout();
                    button.SetIdentity(i);
                    button.Click -= BtnSumClick;
                    button.Click += BtnSumClick;
                    linearLayout.AddView(button);
                }
                vBonusPayment.SetVisible();
            }
            else
            {
                vBonusPayment.SetHidden();
            }

            // Кнопка оплаты наличными
            chkDeposit.SetVisible(_isCash);

            // Recomputes the payable amount from the checked bonuses. Example: _sum 1000 with
            // checked write-offs of 150 and 50 gives _sumPay 800. The send button is restyled
            // afterwards, because its text and Google Pay look depend on whether _sumPay is
            // positive.
            void SetAmountToPay()
            {
                _sumPay = _sum - _bonusPaymentList.Where(b => b.Checked).ToList().Sum(b => b.Sum);
                lblSumPay.SetText(_sumPay.ToCurrencyStr());
                UpdateButtonSendOrderStyle();
            }

            // Toggles the whole row through its Selected state. The image whose identity matches
            // the row's tag writes the new state into _bonusPaymentList[index].Checked. The sum
            // button is restyled as editable only when bonus sums may be changed. Taps from views
            // that are not an ImageView or TextView, or from rows without a numeric tag, are
            // ignored.
            void BtnBonusClick(object sender, EventArgs e)
            {
                if (sender is not View view) return;
                if (view is not (ImageView or TextView))
                    return;
                if (view.Parent is not LinearLayout ll) return;

                var tag = ll.GetIdentity();
                if (tag.IsNull()) return;
                if (!int.TryParse(tag, out var index)) return;
                ll.Selected = !ll.Selected;
                for (var j = 0; j < ll.ChildCount; j++)
                {
                    // Маркер-изображение списанного бонуса
                    if (ll.GetChildAt(j) is ImageView imgView && imgView.GetIdentity() == tag)
                    {
                        _bonusPaymentList[index].Checked = ll.Selected;
                        imgView.SetImage(!ll.Selected ? Util.ResourceCheckButtonBonusOff : Util.ResourceCheckButtonBonusOn);
                    }
                    // Кнопка выбора суммы бонусного списания
                    else if (_configExternal.BonusSumIsChange && ll.GetChildAt(j) is Button sumButton && sumButton.GetIdentity() == tag)
                    {
                        Util.SetTextFont(ll.Selected, sumButton);
                        sumButton.SetBackgroundResource(ll.Selected ? Resource.Drawable.ripple_button_minus : Android.Resource.Color.Transparent);
                        sumButton.SetTextColor(Resources?.GetColorStateList(
                            ll.Selected ? Resource.Drawable.ripple_text : Resource.Color.FormText));
                    }
                }
                SetAmountToPay();
            }

            // When the bonus is off, or sums may not be changed, tapping the amount just toggles
            // the row like tapping its label. Otherwise the dialog is given the amount still
            // payable without this bonus. Example: _sum 1000, this bonus 200 and another 100 both
            // checked gives 1000 - 300 + 200 = 900.
            void BtnSumClick(object sender, EventArgs e)
            {
                if (sender is not Button button) return;
                var tag = button.GetIdentity();
                if (tag.IsNull()) return;
                if (!int.TryParse(tag, out var index))
                    return;

                //Включаем бонус если выключен
                if (!_bonusPaymentList[index].Checked || !_configExternal.BonusSumIsChange)
                {
                    BtnBonusClick(sender, null);
                    return;
                }

                var tAmountToPay = _sum - _bonusPaymentList.Where(b => b.Checked).Sum(b => b.Sum) + _bonusPaymentList[index].Sum;
                var dialog = new PopupBonusSumChangeDialog(this, _bonusAvailableList[index].Name, _bonusAvailableList[index].ProgramType,
                    _bonusAvailableList[index].Sum, tAmountToPay, _bonusPaymentList[index], (decimal) _configExternal.BonusRoundSumUnit);
                dialog.OkClick -= SetBonusPayment;
                dialog.OkClick += SetBonusPayment;
                dialog.Show();

                // The amount picked in the dialog replaces this bonus's Sum, updates the button
                // caption and recomputes _sumPay.
                void SetBonusPayment(decimal sum)
                {
                    _bonusPaymentList[index].Sum = sum;
                    button.SetText(sum.ToCurrencyStr());
                    SetAmountToPay();
                }
            }
        }

        /// <summary>
        /// Validation runs first. When the app was started without internet, the user must confirm
        /// a notice that the operator may adjust the order before it is sent.
        /// </summary>
        private void SendOrder()
        {
            if (!CheckForm()) return;
            if (AppSettings.StartAppWithoutInternet)
            {
                var dialog = new PopupSimpleDialog(this, "Оформление", "В случае изменения заказа с вами свяжется оператор колл-центра", "OK");
                dialog.OkClick -= ProceedSendOrder;
                dialog.OkClick += ProceedSendOrder;
                dialog.Show();
            }
            else
            {
                ProceedSendOrder();
            }
        }

        /// <summary>
        /// The comment is re-read from the intent on every attempt, so the change note is added to
        /// the original comment only once even after repeated sends. The custom change amount is
        /// taken as the raw text of the edit field.
        /// </summary>
        private async void ProceedSendOrder()
        {
            // Определение типа сдачи
            var cashDepositType = string.Empty;
            _comment = Intent.GetStringExtra("paramComment");
            if (_isCash && _isDeposit)
            {
                if (_isDeposit500) cashDepositType = $"Подготовить сдачу с {20000 / 1000:N0} {"руб"}";
                else
                {
                    if (_isDeposit1000) cashDepositType = $"Подготовить сдачу с {50000 / 1000:N0} {"руб"}";
                    else
                    {
                        if (_isDeposit2000) cashDepositType = $"Подготовить сдачу с {100000 / 1000:N0} {"руб"}";
                        else
                        {
                            if (_isDeposit5000) cashDepositType = $"Уточнить сдачу у оператора";
                            else
                            {
                                if (_isDepositCustom)
                                    cashDepositType = $"Подготовить сдачу с {eDepositCustom.GetText()} {"руб"}";
                            }
                        }
                    }
                }
            }
            if (cashDepositType.IsNotNull())
            {
                // The change note is appended to the customer's comment. Example: the comment
                // "Ring twice" becomes "Ring twice. Подготовить сдачу с 20 руб". Each call starts
                // again from the comment passed to this screen.
                _comment = _comment + (_comment.IsNotNull() ? ". " : "") + cashDepositType;
            }

            // For the two listed online pay types, when asynchronous sending is off, the older
            // OrderSendForm flow is used, driven by intent extras. All other cases build the
            // request here.
            if (!_configExternal.SendOrderAsync && _configExternal.OnlinePayType is OnlinePayType.CloudPayments or OnlinePayType.Paysera)
            {
                ShowSendOrderForm();
            }
            else
            {
                await CreateOrderAsync();
            }
        }

        /// <summary>
        /// Picks the payment code and display name from the selected flags and builds the bonus
        /// wallet list. It then prepares the OrderRequest, reuses or issues its ExternalId, lets
        /// the server check it, and opens the online pay screen when the request has payment items
        /// under the online code. Otherwise the order send screen is opened.
        /// </summary>
        private async Task CreateOrderAsync()
        {
            string paymentTypeCode;
            string paymentTypeName;
            if (_isCard)
            {
                paymentTypeCode = _configExternal.OnlinePayTypeCode;
                paymentTypeName = lblCard.Text;
            }
            else
            {
                if (_isCardGooglePay)
                {
                    paymentTypeCode = _configExternal.OnlinePayTypeCode;
                    paymentTypeName = "Google Pay";
                }
                else
                {
                    if (_isCardApplePay)
                    {
                        paymentTypeCode = _configExternal.OnlinePayTypeCode;
                        paymentTypeName = "Apple Pay";
                    }
                    else
                    {
                        if (_isCardSbp)
                        {
                            paymentTypeCode = _configExternal.OnlinePayTypeCode;
                            paymentTypeName = "Система быстрых платежей";
                        }
                        else
                        {
                            if (_isCardCourier)
                            {
                                paymentTypeCode = "CARD";
                                paymentTypeName = lblCardCourier.Text;
                            }
                            else
                            {
                                paymentTypeCode = "CASH";
                                paymentTypeName = lblCash.Text;
                            }
                        }
                    }
                }
            }

            List<WalletCodeInfo> walletCodeInfoList = null;
            // Only checked bonuses go into the request. When none is checked, the list stays null
            // rather than empty.
            if (_bonusPaymentList != null && _bonusPaymentList.Any())
            {
                if (_bonusPaymentList.Any(x => x.Checked))
                {
                    walletCodeInfoList = new List<WalletCodeInfo>();
                    for (var i = 0; i < _bonusPaymentList.Count; i++)
                    {
                        if (!_bonusPaymentList[i].Checked) continue;
                        var wci = new WalletCodeInfo
                        {
                            Code = _bonusAvailableList[i].Code,
                            HoldCode = _bonusAvailableList[i].HoldCode,
                            Name = _bonusAvailableList[i].Name,
                            ProgramType = _bonusAvailableList[i].ProgramType,
                            WalletList = _bonusAvailableList[i].WalletList,
                            Sum = _bonusPaymentList[i].Sum
                        };
                        // When the chosen sum differs from the total of the wallets, the wallets
                        // are consumed in order, taking each whole while it fits and the rest from
                        // the next. Example: wallets 100, 50 and 30 with a chosen sum of 120 give
                        // 100, then 20, and stop. When the sums are equal, the original wallet
                        // list is kept.
                        if (_bonusAvailableList[i].WalletList != null)
                        {
                            var totalWalletSum = _bonusAvailableList[i].WalletList.Sum(w => w.Sum);
                            if (wci.Sum != totalWalletSum)
                            {
                                wci.WalletList = new List<WalletInfo>();
                                var remainSum = wci.Sum;
                                foreach (var walletInfo in _bonusAvailableList[i].WalletList)
                                {
                                    var ci = new WalletInfo
                                    {
                                        Sum = walletInfo.Sum,
                                        WalletId = walletInfo.WalletId
                                    };
                                    if (ci.Sum <= remainSum)
                                        remainSum -= ci.Sum;
                                    else
                                    {
                                        ci.Sum = remainSum;
                                        remainSum = 0;
                                    }
                                    wci.WalletList.Add(ci);
                                    if (remainSum <= 0) break;
                                }
                            }
                        }
                        walletCodeInfoList.Add(wci);
                    }
                }
            }

            try
            {
                _orderRequest = await new CreateOrderHelper
                {
                    Phone = _phone,
                    Name = _name,
                    IsSelfService = _isSelfService,
                    IsSelfInside = _isSelfInside,
                    Address = _address,
                    Terminal = _terminal,
                    PersonsCount = _personCount,
                    Comment = _comment,
                    IsManualDeliveryDate = _isManualDeliveryDate,
                    DeliveryDate = _deliveryDate,
                    PaymentTypeCode = paymentTypeCode,
                    PaymentTypeName = paymentTypeName,
                    PromoCodeApplied = _promoCodeApplied,
                    NoCall = _noCall,
                    ContactlessDescription = _contactlessDescription,
                    BookTable = _bookTable,
                    DeliveryServiceProduct = _deliveryServiceProduct,
                    ServiceFeeProduct = _serviceFeeProduct,
                    CheckinResult = _checkinResult,
                    BonusPaymentList = walletCodeInfoList,
                    RequestSource = RequestSourceEnum.OrderSend,
                    CustomCheckFirst = _customCheckFirst,
                    CustomCheckSecond = _customCheckSecond
                }.PrepareOrderRequestAsync();
            }
            catch (Exception ex)
            {
                // Any failure while preparing is shown to the user, and the null request stops the
                // method below.
                Util.ShowPopupDialog(this, "Отправка заказа", ex.Message);
                _orderRequest = null;
            }

            if (_orderRequest == null) return;

            if (_orderRequestList == null)
                _orderRequestList = new Dictionary<Guid, string>();
            // The creation time and client time are blanked before serializing, so two requests
            // that differ only in those times serialize the same. A match reuses that entry's key
            // as the ExternalId, and the times are restored afterwards.
            var dateCreate = _orderRequest.Order.DateCreate;
            var clientDateNow = _orderRequest.ClientDateNow;
            _orderRequest.Order.DateCreate = DateTime.MinValue;
            _orderRequest.ClientDateNow = null;
            var str = _orderRequest.Serialized();
            if (_orderRequestList.Count > 0)
            {
                foreach (var kp in _orderRequestList)
                {
                    if (kp.Value != str) continue;
                    _orderRequest.Order.ExternalId = kp.Key;
                    break;
                }
            }
            // A request seen for the first time gets a new Guid, which is recorded with its
            // serialized form for later comparison.
            if (!_orderRequest.Order.ExternalId.HasValue)
            {
                _orderRequest.Order.ExternalId = Guid.NewGuid();
                _orderRequestList.Add(_orderRequest.Order.ExternalId.Value, str);
            }
            _orderRequest.Order.DateCreate = dateCreate;
            _orderRequest.ClientDateNow = clientDateNow;
            // For an online payment with payment items, an unconfirmed email stops the send here.
            // The confirmation dialog's success callback runs CreateOrderAsync again from the
            // start.
            if (paymentTypeCode == AppConfig.External.OnlinePayTypeCode && _orderRequest.Order.PaymentItems!= null &&
                _orderRequest.Order.PaymentItems.Any() && !CheckEmailConfirmIfNeeded(() => { CreateOrderAsync(); }))
                return;

            // The wait popup is hidden in finally, so it closes even if the check throws; the
            // exception itself still propagates.
            var popupWait = new PopupWaitDialog(this, "Оформление");
            popupWait.Show();
            CheckCreateOrderResult checkOrderResult;
            try
            {
                checkOrderResult = await ApiDeliveryWorker.CheckCreateOrderAsync(_orderRequest);
            }
            finally
            {
                popupWait.Hide();
            }

            if (checkOrderResult != null)
            {
                // A non-empty problem text from the server is shown, and the order is not sent.
                if (checkOrderResult.Problem.IsNotNull())
                {
                    Util.ShowPopupDialog(this, "Отправка заказа", checkOrderResult.Problem);
                    return;
                }

                // The server's customer and order type replace the prepared ones only when it
                // returns them.
                if (checkOrderResult.Customer != null)
                    _orderRequest.Customer = checkOrderResult.Customer;
                if (checkOrderResult.OrderTypeId != null)
                    _orderRequest.Order.OrderTypeId = checkOrderResult.OrderTypeId;
            }

            // When the server assigns a different delivery terminal, the request is moved to it.
            // The restaurant name is updated only if that terminal is found in the local database.
            if (checkOrderResult?.DeliveryRestriction?.DeliveryTerminalId != null && checkOrderResult.DeliveryRestriction.DeliveryTerminalId != _orderRequest.DeliveryTerminalId)
            {
                _orderRequest.DeliveryTerminalId = checkOrderResult.DeliveryRestriction.DeliveryTerminalId;
                var terminalList = (await DatabaseHelper.GetTerminalListAsync())
                    .Where(x => x.Id == _orderRequest.DeliveryTerminalId).ToList();
                if (terminalList.Count > 0)
                    _orderRequest.DeliveryRestaurantName = terminalList.First().Name;
            }

            if (paymentTypeCode == AppConfig.External.OnlinePayTypeCode && _orderRequest.Order.PaymentItems != null &&
                _orderRequest.Order.PaymentItems.Any())
            {
                // For the online pay type named in this condition, the required payment app must
                // be installed on the device, or the order is stopped with a message.
                if (_configExternal.OnlinePayType == OnlinePayType.Payme &&
                    !Util.PaymentApplicationAvailable(_configExternal.OnlinePayType, this))
                {
                    Util.ShowPopupDialog(this, "Отправка заказа", "Выбранный тип оплаты недоступен");
                    return;
                }
                ShowOnlinePayForm();
            }
            else
            {
                ShowSendOrderNewForm();
            }
        }

        /// <summary>
        /// Returns false, and opens the email confirmation sheet with the callback, when the config
        /// requires a confirmed email for online payment and the bonus system reports it
        /// unconfirmed. Otherwise it returns true and the caller goes on.
        /// </summary>
        private bool CheckEmailConfirmIfNeeded(Action callback)
        {
            if (_configExternal.UserEmailByOnlinePayNeedConfirm && !AppSettings.BonusSystem.IsEmailConfirmed)
            {
                ShowEmailConfirmDialog(callback);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The sheet is seeded with the owner's phone and stored email, and the callback is
        /// attached to its success event only once.
        /// </summary>
        private void ShowEmailConfirmDialog(Action callback)
        {
            var emailConfirmView = new EmailVerificationView(this);
            emailConfirmView.Init(AppSettings.OwnerPhone, AppSettings.BonusSystem.Email);
            var dialog = new Dialogs.BottomSheet.BottomSheetDialog<EmailVerificationView>(this, emailConfirmView, false);
            dialog.OnSuccess -= callback;
            dialog.OnSuccess += callback;
            dialog.Show();
        }
        
        /// <summary>
        /// Results without data skip every branch and only enable the send button again. A
        /// successful online payment restores the order send screen with the returned request, and
        /// a returned bank card selects that card; both return before the button is enabled.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (data != null)
            {
                switch (requestCode)
                {
                    case RequestCodeOnlinePay:
                        if (resultCode == Result.Ok)
                        {
                            var orderRequestSerialized = data.GetStringExtra("paramOrderRequest");
                            var orderRequest = JsonConvert.DeserializeObject<OrderRequest>(orderRequestSerialized ?? string.Empty);
                            if (orderRequest != null)
                            {
                                OrderSendNewForm.Restore(this, RequestCodeOrderSendNew, orderRequest);
                                return;
                            }
                        }
                        else
                        {
                            // After a failed online payment, the remembered requests and the
                            // current ExternalId are cleared, so the next attempt is given a new
                            // id.
                            var message = data.GetStringExtra("paramMessage");
                            if (message.IsNull())
                                message = "Не удалось отправить заказ";
                            Util.ShowPopupDialog(this, "Отправка заказа", message, data.GetBooleanExtra("paramIsCall", false));
                            _orderRequestList.Clear();
                            _orderRequest.Order.ExternalId = null;
                        }
                        break;

                    case RequestCodeOrderSend:
                    case RequestCodeOrderSendNew:
                        if (resultCode == Result.Canceled)
                            Util.ShowPopupDialog(this, "Отправка заказа", data.GetStringExtra("paramMessage"), data.GetBooleanExtra("paramIsCall", false));
                        break;

                    case RequestCodeBankcardList:
                        if (resultCode == Result.Ok)
                        {
                            var bankCardSerialized = data.GetStringExtra("paramBankCard");
                            // A result that deserializes to null selects "new card" through
                            // CardOnlineSelected.
                            var bankCard = JsonConvert.DeserializeObject<BankCard>(bankCardSerialized ?? string.Empty);
                            CardOnlineSelected(bankCard);
                            return;
                        }
                        else if (resultCode == Result.Canceled)
                        {
                            // After cancelling the card list, the current token is checked against
                            // the saved cards. If it is no longer among them, the form falls back
                            // to a new card.
                            CardOnlineChanged();
                        }
                        break;
                }
            }
            btnSendOrder.SetEnabled();
        }

        /// <summary>
        /// All incoming extras are copied, then the comment and payment extras are overridden. The
        /// Google Pay extras are reset to empty and set again only when Google Pay is selected.
        /// Saving the card is requested only with the panel visible, saving on and no saved token
        /// chosen. The bonus wallet list is split across wallets the same way as in
        /// CreateOrderAsync.
        /// </summary>
        private void ShowSendOrderForm()
        {
            var intent = new Intent(this, typeof(OrderSendForm));
            if (Intent?.Extras != null)
                intent.PutExtras(Intent.Extras);
            intent.PutExtra("paramComment", _comment);
            intent.PutExtra("paramGooglePayGateway", string.Empty);
            intent.PutExtra("paramGooglePayMerchantId", string.Empty);
            intent.PutExtra("paramOnlinePayTest", false);
            if (_isCard)
            {
                intent.PutExtra("paramPaymentType", _configExternal.OnlinePayTypeCode);
                intent.PutExtra("paramPaymentName", lblCard.Text);
                intent.PutExtra("paramSaveCardOnline", vCardOnline.IsVisible() && _isCardOnlineSave && _cardOnlineToken.IsNull());
                intent.PutExtra("paramCardOnlineRebillId", _cardOnlineToken);
            }
            else
            {
                if (_isCardGooglePay)
                {
                    intent.PutExtra("paramPaymentType", _configExternal.OnlinePayTypeCode);
                    intent.PutExtra("paramPaymentName", "Google Pay");
                    intent.PutExtra("paramGooglePayGateway", _googlePayGateway);
                    intent.PutExtra("paramGooglePayMerchantId", _googlePayMerchantId);
                    intent.PutExtra("paramOnlinePayTest", _onlinePayTest);
                }
                else if (_isCardSbp)
                {
                    intent.PutExtra("paramPaymentType", _configExternal.OnlinePayTypeCode);
                    intent.PutExtra("paramPaymentName", "Система быстрых платежей");
                }
                else
                {
                    if (_isCardCourier)
                    {
                        intent.PutExtra("paramPaymentType", "CARD");
                        intent.PutExtra("paramPaymentName", lblCardCourier.Text);
                    }
                    else
                    {
                        intent.PutExtra("paramPaymentType", "CASH");
                        intent.PutExtra("paramPaymentName", lblCash.Text);
                    }
                }
            }
            if (_bonusPaymentList != null && _bonusPaymentList.Any())
            {
                if (_bonusPaymentList.Any(x => x.Checked))
                {
                    var walletCodeInfoList = new List<WalletCodeInfo>();
                    for (var i = 0; i < _bonusPaymentList.Count; i++)
                    {
                        if (!_bonusPaymentList[i].Checked) continue;
                        var wci = new WalletCodeInfo
                        {
                            Code = _bonusAvailableList[i].Code,
                            HoldCode = _bonusAvailableList[i].HoldCode,
                            Name = _bonusAvailableList[i].Name,
                            ProgramType = _bonusAvailableList[i].ProgramType,
                            WalletList = _bonusAvailableList[i].WalletList,
                            Sum = _bonusPaymentList[i].Sum
                        };
                        if (_bonusAvailableList[i].WalletList != null)
                        {
                            var totalWalletSum = _bonusAvailableList[i].WalletList.Sum(w => w.Sum);
                            if (wci.Sum != totalWalletSum)
                            {
                                wci.WalletList = new List<WalletInfo>();
                                var remainSum = wci.Sum;
                                foreach (var walletInfo in _bonusAvailableList[i].WalletList)
                                {
                                    var ci = new WalletInfo
                                    {
                                        Sum = walletInfo.Sum,
                                        WalletId = walletInfo.WalletId
                                    };
                                    if (ci.Sum <= remainSum)
                                        remainSum -= ci.Sum;
                                    else
                                    {
                                        ci.Sum = remainSum;
                                        remainSum = 0;
                                    }
                                    wci.WalletList.Add(ci);
                                    if (remainSum <= 0) break;
                                }
                            }
                        }
                        walletCodeInfoList.Add(wci);
                    }

                    intent.PutExtra("paramBonusPaymentList", walletCodeInfoList.Serialized());
                }
            }
            intent.PutExtra("paramCheckinResult", _checkinResult.Serialized());
            StartActivityForResult(intent, RequestCodeOrderSend);
            this.SlideClose(Resource.Animation.pull_in_left, Resource.Animation.push_out_right);
        }

        /// <summary>
        /// Bank card is the default subtype. Google Pay adds the gateway, merchant id and test
        /// flag, and SBP changes only the subtype. Card saving applies only to the bank card option
        /// and follows the same rule as ShowSendOrderForm.
        /// </summary>
        private void ShowOnlinePayForm()
        {
            var googlePayGateway = string.Empty;
            var googlePayMerchantId = string.Empty;
            var onlinePayTest = false;
            var saveCardOnline = false;
            var saveCardOnlineToken = string.Empty;
            var onlinePaySubtype = OnlinePaySubtypeEnum.BankCard;
            if (_isCard)
            {
                saveCardOnline = vCardOnline.IsVisible() && _isCardOnlineSave && _cardOnlineToken.IsNull();
                saveCardOnlineToken = _cardOnlineToken;
            }
            else
            {
                if (_isCardGooglePay)
                {
                    googlePayGateway = _googlePayGateway;
                    googlePayMerchantId = _googlePayMerchantId;
                    onlinePaySubtype = OnlinePaySubtypeEnum.GooglePay;
                    onlinePayTest = _onlinePayTest;
                }
                else
                {
                    if (_isCardSbp)
                    {
                        onlinePaySubtype = OnlinePaySubtypeEnum.Sbp;
                    }
                }
            }
            OnlinePayForm.Show(this, RequestCodeOnlinePay, _orderRequest, saveCardOnline, saveCardOnlineToken, onlinePaySubtype, googlePayGateway,
                googlePayMerchantId, onlinePayTest);
        }

        private void ShowSendOrderNewForm()
        {
            OrderSendNewForm.Show(this, RequestCodeOrderSendNew, _orderRequest);
        }

        /// <summary>
        /// The back button's caption serves as the form title.
        /// </summary>
        private void SetFormTitle(string title)
        {
            btnBack.SetText(title);
        }

        /// <summary>
        /// This and the other *Selected methods change only the look of an option, never the _is*
        /// flags. A hidden option is left alone. Selecting one clears the look of the others, and
        /// those calls with false do not cascade, which ends the mutual calls.
        /// </summary>
        private void BtnCashSelected(bool isSelected = true)
        {
            if (!vCash.IsVisible()) return;
            vCash.Background = isSelected ? Resources?.GetDrawable(Resource.Drawable.button_select) : null;
            Util.SetTextFont(isSelected, lblCash);
            if (isSelected)
            {
                BtnCardSelected(false);
                BtnCardGooglePaySelected(false);
                BtnCardSbpSelected(false);
                BtnCardCourierSelected(false);
                UpdateButtonSendOrderStyle();
            }
        }

        private void BtnCardSelected(bool isSelected = true)
        {
            if (!vCard.IsVisible()) return;
            vCard.Background = isSelected ? Resources?.GetDrawable(Resource.Drawable.button_select) : null;
            Util.SetTextFont(isSelected, lblCard);
            if (isSelected)
            {
                BtnCashSelected(false);
                BtnCardGooglePaySelected(false);
                BtnCardSbpSelected(false);
                BtnCardCourierSelected(false);
                UpdateButtonSendOrderStyle();
            }
        }

        /// <summary>
        /// Выбор оплаты картой через ApplePay
        /// </summary>
        /// <param name="isSelected"></param>
        private void BtnCardApplePaySelected(bool isSelected = true)
        {
        }
        
        /// <summary>
        /// Makes Google Pay the only payment flag and shows the payment agreement link when it is
        /// configured for checkout. It hides the change picker and the saved-card panel. The button
        /// text is empty while an amount is due, because UpdateButtonSendOrderStyle shows the
        /// Google Pay mark instead. The card-online promo image is loaded when one is configured.
        /// </summary>
        private void BtnCardGooglePayClick(object sender, EventArgs e)
        {
            _isCardGooglePay = true;
            _isCard = _isCardApplePay = _isCardCourier = _isCardSbp = _isCash = false;
            btnCardAgreement.SetVisible(_configExternal.OnlinePayAgreementInOrderCheckout && _configExternal.OnlinePayAgreementUrl.IsNotNull() &&
                                        (AppConfig.IsBankReviewBuild || _configExternal.OnlinePayType != OnlinePayType.None));
            AgreementButtonAnalise();
            chkDeposit.SetHidden();
            vDeposit.SetHidden();
            BtnCardGooglePaySelected(true);
            BtnCardSelected(false);
            BtnCardApplePaySelected(false);
            BtnCardSbpSelected(false);
            BtnCashSelected(false);
            BtnCardCourierSelected(false);
            // Empty text while an amount is due; "Отправить" (send) when bonuses cover the whole
            // sum.
            btnSendOrder.SetText(_sumPay > 0 ? string.Empty : "Отправить".ToUpper());
            vCardOnline.SetHidden();

            if (AppSettings.PaymentCardOnlinePromoImageUrl.IsNotNull())
            {
                if (_organization == null)
                    _organization = AppSettings.OrganizationInfo;
                LoadImage(imgPromo, DatabaseHelper.GetPhotoFileName("paymentCardOnlinePromoImageUrl", _organization.Id));
            }
            else
            {
                imgPromo.SetHidden();
            }

            if (sender != null)
                ScrollGoDown();
        }

        private void BtnCardGooglePaySelected(bool isSelected = true)
        {
            if (!vGooglePay.IsVisible()) return;
            vGooglePay.Background = isSelected ? Resources?.GetDrawable(Resource.Drawable.button_select) : null;
            Util.SetTextFont(isSelected, lblGooglePay);
            if (isSelected)
            {
                BtnCashSelected(false);
                BtnCardSelected(false);
                BtnCardSbpSelected(false);
                BtnCardCourierSelected(false);
                UpdateButtonSendOrderStyle();
            }
        }

        private void BtnCardSbpSelected(bool isSelected = true)
        {
            if (!vCardSbp.IsVisible()) return;
            vCardSbp.Background = isSelected ? Resources?.GetDrawable(Resource.Drawable.button_select) : null;
            Util.SetTextFont(isSelected, lblCardSbp);
            if (isSelected)
            {
                BtnCashSelected(false);
                BtnCardSelected(false);
                BtnCardGooglePaySelected(false);
                BtnCardCourierSelected(false);
                UpdateButtonSendOrderStyle();
            }
        }

        /// <summary>
        /// With Google Pay and an amount due, the button shows a Google Pay drawable whose variant
        /// follows the bottom panel colour: a light panel gets the black style. Otherwise the plain
        /// ripple background is used, with "Далее" (next) for a card payment with an amount due and
        /// "Отправить" (send) in every other case.
        /// </summary>
        private void UpdateButtonSendOrderStyle()
        {
            if (_isCardGooglePay && _sumPay > 0)
            {
                btnSendOrder.SetText(string.Empty);
                if (AppColor.ListItemBottomPanelBG.IsLight())
                {
                    btnSendOrder.Background = Resources?.GetDrawable(Resource.Drawable.button_background_state_google_pay_black);
                    btnSendOrder.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, Resources?.GetDrawable(Resource.Drawable.icon_google_pay_dark), null, null);
                }
                else
                {
                    btnSendOrder.Background = Resources?.GetDrawable(Resource.Drawable.button_background_state_google_pay_white);
                    btnSendOrder.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, Resources?.GetDrawable(Resource.Drawable.icon_google_pay_light), null, null);
                }
            }
            else
            {
                if (_sumPay > 0 && _isCard)
                    btnSendOrder.SetText("Далее".ToUpper());
                else
                    btnSendOrder.SetText("Отправить".ToUpper());
                btnSendOrder.Background = Resources?.GetDrawable(Resource.Drawable.ripple_button);
                btnSendOrder.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            }
        }

        private void CardOnlineSaverVisible(bool isVisible)
        {
            btnCardOnlineSave.SetVisible(isVisible);
        }

        private void BtnCardCourierSelected(bool isSelected = true)
        {
            if (!vCardCourier.IsVisible()) return;
            vCardCourier.Background = isSelected ? Resources?.GetDrawable(Resource.Drawable.button_select) : null;
            Util.SetTextFont(isSelected, lblCardCourier);
            if (isSelected)
            {
                BtnCashSelected(false);
                BtnCardSelected(false);
                BtnCardGooglePaySelected(false);
                UpdateButtonSendOrderStyle();
            }
        }

        /// <summary>
        /// A saved card shows its name, brand icon and token, and hides the save toggle. Null means
        /// a new card: a warning-coloured placeholder, the row of accepted brand logos, the save
        /// toggle shown, and a null token, so saving can be requested.
        /// </summary>
        private void CardOnlineSelected(BankCard bankCard)
        {
            if (bankCard != null)
            {
                lblCardOnlinePan.SetText(bankCard.Name);
                lblCardOnlinePan.SetTextColor(AppColor.FormText);
                CardOnlineTypeSet(bankCard.Type);
                CardOnlineSaverVisible(false);
                _cardOnlineToken = bankCard.Token;
            }
            else
            {
                lblCardOnlinePan.SetText("Новая карта ****");
                lblCardOnlinePan.SetTextColor(AppColor.WarningText);
                CardOnlineTypeSet(null);
                CardOnlineSaverVisible(true);
                _cardOnlineToken = null;
            }
        }

        /// <summary>
        /// Falls back to a new card when no saved cards exist for the online pay type or none of
        /// them has the current token.
        /// </summary>
        private void CardOnlineChanged()
        {
            var bankCardList = AppSettings.GetBankCardList(_configExternal.OnlinePayType);
            if (bankCardList == null || bankCardList.All(x => x.Token != _cardOnlineToken))
                CardOnlineSelected(null);
        }

        private void CardOnlineSaveSetMarker()
        {
            imgCardOnlineSave.SetImage(_isCardOnlineSave ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
        }

        /// <summary>
        /// Unlike the checkbox image handler, this row toggle also stores the choice, so it becomes
        /// the default next time.
        /// </summary>
        private void btnCardOnlineSave_Click(object sender, EventArgs e)
        {
            _isCardOnlineSave = !_isCardOnlineSave;
            AppSettings.SetCardOnlineSave(_isCardOnlineSave);
            CardOnlineSaveSetMarker();
        }

        /// <summary>
        /// The selector arrow and the tap target are shown and enabled only when saved cards exist.
        /// </summary>
        private void CardOnlineSelectorVisible(bool isVisible)
        {
            imgCardOnlineSelect.SetVisible(isVisible);
            btnCardOnlineSelect.SetEnabled(isVisible);
        }

        /// <summary>
        /// A known card type shows its own icon, and any other value shows the generic card icon.
        /// Without a type, the accepted brand logos are shown and depend on the locale. Example:
        /// locale "ru" shows MasterCard, Visa and Mir and hides Maestro and Belkart, which appear
        /// only for "by".
        /// </summary>
        private void CardOnlineTypeSet(BankCardTypeEnum? bankCardType)
        {
            if (bankCardType != null)
                switch (bankCardType)
                {
                    case BankCardTypeEnum.MasterCard:
                        imgCardOnlineType.SetImage(Util.ResourcePayMasterCard);
                        break;
                    case BankCardTypeEnum.Visa:
                        imgCardOnlineType.SetImage(Util.ResourcePayVisa);
                        break;
                    case BankCardTypeEnum.Maestro:
                        imgCardOnlineType.SetImage(Util.ResourcePayMaestro);
                        break;
                    case BankCardTypeEnum.Belkart:
                        imgCardOnlineType.SetImage(Util.ResourcePayBelkart);
                        break;
                    case BankCardTypeEnum.Mir:
                        imgCardOnlineType.SetImage(Util.ResourcePayMir);
                        break;
                    default:
                        imgCardOnlineType.SetImage(Util.ResourcePayMCard);
                        break;
                }
            imgCardOnlineType.SetVisible(bankCardType != null);

            imgMasterCard.SetVisible(bankCardType == null);
            imgVisa.SetVisible(bankCardType == null);
            imgMaestro.SetVisible(bankCardType == null && AppConfig.LocaleCode.Equals("by", StringComparison.InvariantCultureIgnoreCase));
            imgBelkart.SetVisible(imgMaestro.IsVisible());
            imgMir.SetVisible(bankCardType == null && new[] { "ru", "by" }.Contains(AppConfig.LocaleCode, StringComparer.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// A null sender marks a call made from code, which skips vibration and scrolling. Cash
        /// makes the change checkbox visible, and chkDeposit_Click(null, null) refreshes the change
        /// panel without toggling it.
        /// </summary>
        private void btnCash_Click(object sender, EventArgs e)
        {
            if (sender != null)
                Util.VibrateLight(this);
            _isCash = true;
            _isCard = _isCardApplePay = _isCardGooglePay = _isCardSbp = _isCardCourier = false;
            BtnCashSelected(true);
            BtnCardSelected(false);
            BtnCardApplePaySelected(false);
            BtnCardGooglePaySelected(false);
            BtnCardSbpSelected(false);
            BtnCardCourierSelected(false);
            btnCardAgreement.SetHidden();
            AgreementButtonAnalise();
            chkDeposit.SetVisible();
            chkDeposit_Click(null, null);
            btnSendOrder.SetText("Отправить".ToUpper());
            Util.SetTextFont(AppConfig.FontSizeSmall, btnSendOrder);
            vCardOnline.SetHidden();

            if (AppSettings.PaymentCashPromoImageUrl.IsNotNull())
            {
                if (_organization == null)
                    _organization = AppSettings.OrganizationInfo;
                LoadImage(imgPromo, DatabaseHelper.GetPhotoFileName("paymentCashPromoImageUrl", _organization.Id));
            }
            else
            {
                imgPromo.SetHidden();
            }

            if (sender != null)
                ScrollGoDown();
        }

        /// <summary>
        /// Makes the online bank card the only payment flag. The saved-card panel is shown only
        /// when the config profile list contains "bankcard", saving is not hidden, and the bonus
        /// system is active. It then preselects the default saved card, falling back to a new card
        /// when there is none or it is not found.
        /// </summary>
        private void btnCard_Click(object sender, EventArgs e)
        {
            if (sender != null)
                Util.VibrateLight(this);
            _isCard = true;
            _isCash = _isCardApplePay = _isCardGooglePay = _isCardSbp = _isCardCourier = false;
            btnCardAgreement.SetVisible(_configExternal.OnlinePayAgreementInOrderCheckout && _configExternal.OnlinePayAgreementUrl.IsNotNull() &&
                                        (AppConfig.IsBankReviewBuild || _configExternal.OnlinePayType != OnlinePayType.None));
            AgreementButtonAnalise();
            chkDeposit.SetHidden();
            vDeposit.SetHidden();
            BtnCardSelected(true);
            BtnCardApplePaySelected(false);
            BtnCardGooglePaySelected(false);
            BtnCardSbpSelected(false);
            BtnCashSelected(false);
            BtnCardCourierSelected(false);
            btnSendOrder.SetText(_sumPay > 0 ? "Далее".ToUpper() : "Отправить".ToUpper());
            Util.SetTextFont(AppConfig.FontSizeSmall, btnSendOrder);
            vCardOnline.SetHidden();

            var profileList = _configExternal.GetProfileList();
            var isBankCardProfile = profileList != null && profileList.Any(x => x == "bankcard");
            if (isBankCardProfile && !AppConfig.External.OnlinePaySaveCardHidden && AppSettings.BonusSystem.IsActive)
            {
                vCardOnline.SetVisible();
                BankCard bankCard = null;
                var bankCardList = AppSettings.GetBankCardList(_configExternal.OnlinePayType);
                if (bankCardList != null && bankCardList.Any())
                {
                    var bankCardDefault = AppSettings.GetBankCardDefault();
                    if (bankCardDefault.HasValue)
                        bankCard = AppSettings.GetBankCard(bankCardDefault.Value, _configExternal.OnlinePayType);
                }
                CardOnlineSelectorVisible(bankCardList != null && bankCardList.Any());
                CardOnlineSelected(bankCard);
            }

            if (AppSettings.PaymentCardOnlinePromoImageUrl.IsNotNull())
            {
                if (_organization == null)
                    _organization = AppSettings.OrganizationInfo;
                LoadImage(imgPromo, DatabaseHelper.GetPhotoFileName("paymentCardOnlinePromoImageUrl", _organization.Id));
            }
            else
            {
                imgPromo.SetHidden();
            }

            if (sender != null)
                ScrollGoDown();
        }

        /// <summary>
        /// Same flow as the bank card option, but the saved-card panel is always hidden.
        /// </summary>
        private void btnCardSbp_Click(object sender, EventArgs e)
        {
            if (sender != null)
                Util.VibrateLight(this);
            _isCardSbp = true;
            _isCard = _isCardApplePay = _isCardGooglePay = _isCardCourier = _isCash = false;
            btnCardAgreement.SetVisible(_configExternal.OnlinePayAgreementInOrderCheckout && _configExternal.OnlinePayAgreementUrl.IsNotNull() &&
                                        (AppConfig.IsBankReviewBuild || _configExternal.OnlinePayType != OnlinePayType.None));
            AgreementButtonAnalise();
            chkDeposit.SetHidden();
            vDeposit.SetHidden();
            BtnCardSbpSelected(true);
            BtnCardApplePaySelected(false);
            BtnCardSelected(false);
            BtnCardGooglePaySelected(false);
            BtnCashSelected(false);
            BtnCardCourierSelected(false);
            btnSendOrder.SetText(_sumPay > 0 ? "Далее".ToUpper() : "Отправить".ToUpper());
            Util.SetTextFont(AppConfig.FontSizeSmall, btnSendOrder);
            vCardOnline.SetHidden();

            if (AppSettings.PaymentCardOnlinePromoImageUrl.IsNotNull())
            {
                if (_organization == null)
                    _organization = AppSettings.OrganizationInfo;
                LoadImage(imgPromo, DatabaseHelper.GetPhotoFileName("paymentCardOnlinePromoImageUrl", _organization.Id));
            }
            else
            {
                imgPromo.SetHidden();
            }

            if (sender != null)
                ScrollGoDown();
        }

        /// <summary>
        /// Card payment to the courier sends immediately, so the button always reads send. The
        /// agreement link and the change picker are hidden, and the courier promo image is used.
        /// </summary>
        private void btnCardCourier_Click(object sender, EventArgs e)
        {
            if (sender != null)
                Util.VibrateLight(this);
            _isCardCourier = true;
            _isCard = _isCardApplePay = _isCardGooglePay = _isCardSbp = _isCash = false;
            btnCardAgreement.SetHidden();
            AgreementButtonAnalise();
            chkDeposit.SetHidden();
            vDeposit.SetHidden();
            BtnCardCourierSelected(true);
            BtnCashSelected(false);
            BtnCardSelected(false);
            BtnCardSbpSelected(false);
            BtnCardApplePaySelected(false);
            BtnCardGooglePaySelected(false);
            btnSendOrder.SetText("Отправить".ToUpper());
            Util.SetTextFont(AppConfig.FontSizeSmall, btnSendOrder);
            vCardOnline.SetHidden();

            if (AppSettings.PaymentCardCourierPromoImageUrl.IsNotNull())
            {
                if (_organization == null)
                    _organization = AppSettings.OrganizationInfo;
                LoadImage(imgPromo, DatabaseHelper.GetPhotoFileName("paymentCardCourierPromoImageUrl", _organization.Id));
            }
            else
            {
                imgPromo.SetHidden();
            }

            if (sender != null)
                ScrollGoDown();
        }

        /// <summary>
        /// Toggles only on a real tap. With a null sender it just redraws the panel from
        /// _isDeposit. Turning change on with no amount chosen sets the 500 flag, which matches the
        /// button InitDepositSwitcher drew as selected.
        /// </summary>
        private void chkDeposit_Click(object sender, EventArgs e)
        {
            if (sender != null)
                _isDeposit = !_isDeposit;
            vDeposit.SetVisible(_isDeposit);
            imgDeposit.SetImage(_isDeposit ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
            if (sender != null && _isDeposit)
                ScrollGoDown();
            if (_isDeposit && !(_isDeposit500 || _isDeposit1000 || _isDeposit2000 || _isDeposit5000 || _isDepositCustom))
                _isDeposit500 = true;
        }

        /// <summary>
        /// Each preset handler sets its own flag, clears the other four, and redraws all five
        /// buttons to match.
        /// </summary>
        private void btnDeposit500_Click(object sender, EventArgs e)
        {
            _isDeposit500 = true;
            _isDeposit1000 = _isDeposit2000 = _isDeposit5000 = _isDepositCustom = false;
            BtnDeposit500Selected(true);
            BtnDeposit1000Selected(false);
            BtnDeposit2000Selected(false);
            BtnDeposit5000Selected(false);
            BtnDepositCustomSelected(false);
        }

        private void btnDeposit1000_Click(object sender, EventArgs e)
        {
            _isDeposit1000 = true;
            _isDeposit500 = _isDeposit2000 = _isDeposit5000 = _isDepositCustom = false;
            BtnDeposit1000Selected(true);
            BtnDeposit500Selected(false);
            BtnDeposit2000Selected(false);
            BtnDeposit5000Selected(false);
            BtnDepositCustomSelected(false);
        }

        private void btnDeposit2000_Click(object sender, EventArgs e)
        {
            _isDeposit2000 = true;
            _isDeposit500 = _isDeposit1000 = _isDeposit5000 = _isDepositCustom = false;
            BtnDeposit2000Selected(true);
            BtnDeposit500Selected(false);
            BtnDeposit1000Selected(false);
            BtnDeposit5000Selected(false);
            BtnDepositCustomSelected(false);
        }

        private void btnDeposit5000_Click(object sender, EventArgs e)
        {
            _isDeposit5000 = true;
            _isDeposit500 = _isDeposit1000 = _isDeposit2000 = _isDepositCustom = false;
            BtnDeposit5000Selected(true);
            BtnDeposit500Selected(false);
            BtnDeposit1000Selected(false);
            BtnDeposit2000Selected(false);
            BtnDepositCustomSelected(false);
        }

        private void btnDepositCustom_Click(object sender, EventArgs e)
        {
            _isDepositCustom = true;
            _isDeposit500 = _isDeposit1000 = _isDeposit2000 = _isDeposit5000 = false;
            BtnDepositCustomSelected(true);
            BtnDeposit500Selected(false);
            BtnDeposit1000Selected(false);
            BtnDeposit2000Selected(false);
            BtnDeposit5000Selected(false);
        }

        /// <summary>
        /// Changes only the look of the button. Selecting any preset hides the custom amount field.
        /// </summary>
        private void BtnDeposit500Selected(bool isSelected)
        {
            if (!btnDeposit500.IsVisible()) return;
            btnDeposit500.Checked = isSelected;
            Util.SetTextFont(isSelected, btnDeposit500);
            if (isSelected)
            {
                BtnDeposit1000Selected(false);
                BtnDeposit2000Selected(false);
                BtnDeposit5000Selected(false);
                BtnDepositCustomSelected(false);
                eDepositCustom.SetHidden();
            }
        }

        private void BtnDeposit1000Selected(bool isSelected)
        {
            if (!btnDeposit1000.IsVisible()) return;
            btnDeposit1000.Checked = isSelected;
            Util.SetTextFont(isSelected, btnDeposit1000);
            if (isSelected)
            {
                BtnDeposit500Selected(false);
                BtnDeposit2000Selected(false);
                BtnDeposit5000Selected(false);
                BtnDepositCustomSelected(false);
                eDepositCustom.SetHidden();
            }
        }

        private void BtnDeposit2000Selected(bool isSelected)
        {
            if (!btnDeposit2000.IsVisible()) return;
            btnDeposit2000.Checked = isSelected;
            Util.SetTextFont(isSelected, btnDeposit2000);
            if (isSelected)
            {
                BtnDeposit500Selected(false);
                BtnDeposit1000Selected(false);
                BtnDeposit5000Selected(false);
                BtnDepositCustomSelected(false);
                eDepositCustom.SetHidden();
            }
        }

        private void BtnDeposit5000Selected(bool isSelected)
        {
            if (!btnDeposit5000.IsVisible()) return;
            btnDeposit5000.Checked = isSelected;
            Util.SetTextFont(isSelected, btnDeposit5000);
            if (isSelected)
            {
                BtnDeposit500Selected(false);
                BtnDeposit1000Selected(false);
                BtnDeposit2000Selected(false);
                BtnDepositCustomSelected(false);
                eDepositCustom.SetHidden();
            }
        }

        /// <summary>
        /// The custom amount field is visible exactly while the custom button is selected.
        /// </summary>
        private void BtnDepositCustomSelected(bool isSelected)
        {
            if (!btnDepositCustom.IsVisible()) return;
            btnDepositCustom.Checked = isSelected;
            eDepositCustom.SetVisible(isSelected);
            Util.SetTextFont(isSelected, btnDepositCustom);
            if (isSelected)
            {
                BtnDeposit500Selected(false);
                BtnDeposit1000Selected(false);
                BtnDeposit2000Selected(false);
                BtnDeposit5000Selected(false);
            }
        }

        /// <summary>
        /// A custom change amount must be non-empty before sending, and focus is moved to the field
        /// when it is empty. The device must also be online.
        /// </summary>
        private bool CheckForm()
        {
            // Проверка введенного кастомного значения сдачи
            if (_isDeposit && _isDepositCustom && string.IsNullOrEmpty(eDepositCustom.GetText()))
            {
                Util.ToastShow("Сумма сдачи указана некорректно", 0, this);
                eDepositCustom.SetFocus();
                return false;
            }
            if (!Util.IsOnline(this))
            {
                Util.ToastShow("Отсутствует подключение", 0, this);
                return false;
            }
            return true;
        }

        private void ScrollGoDown()
        {
        }

        private void CloseForm()
        {
            // The slide animation runs after Finish, so the screen leaves from left to right.
            Finish();
            this.SlideFromLeftToRight();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // OnResumeForm does nothing while the form is already marked visible.
            OnResumeForm();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Marks the form hidden and drops any pending promo image update.
            OnStopForm();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the image update handler so the shared sender no longer calls into a
            // destroyed activity.
            UnSubscribeEvent();
        }

        public override void OnBackPressed()
        {
            CloseForm();
        }

        /// <summary>
        /// Hides the view, then sizes it so the image fills ImageSizeFull in width, capped at that
        /// same height. Example: with 800 and a 400x300 bitmap the factor is 2 and the height 600;
        /// a 400x500 bitmap gives 1000, capped to 800. A missing file or a load error sets the
        /// placeholder colour at the maximum height, and only a successful Picasso load makes the
        /// view visible.
        /// </summary>
        private static void LoadImage(ImageView imageView, string fileName)
        {
            imageView.SetHidden();
            var bitmap = (Bitmap)DatabaseHelper.GetPhoto(fileName, AppSettings.ImageSizeFull);
            if (bitmap == null)
                return;
            var heightMax = AppSettings.ImageSizeFull;
            var coof = (float)AppSettings.ImageSizeFull / bitmap.Width;
            var height = bitmap.Height * coof;
            height = height > heightMax ? heightMax : height;
            var layout = imageView.LayoutParameters;
            if (layout != null)
            {
                layout.Height = (int)Math.Round(height);
                imageView.LayoutParameters = layout;
                imageView.RequestLayout();
            }

            if (!DatabaseHelper.CheckPhoto(fileName))
            {
                imageView.SetBackgroundColor(AppColor.ProductPhotoEmptyBG);
                imageView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int) heightMax);
                imageView.RequestLayout();
                return;
            }
            try
            {
                using (var file = new Java.IO.File(fileName))
                    Picasso.Get()
                        .Load(file)
                        .Into(imageView, OnSuccessAction, OnErrorAction);
            }
            catch
            {
                OnErrorAction(null);
            }

            void OnSuccessAction()
            {
                imageView.SetVisible();
                imageView.SetBackgroundResource(Android.Resource.Color.Transparent);
            }

            void OnErrorAction(Java.Lang.Exception exception)
            {
                imageView.SetBackgroundColor(AppColor.ProductPhotoEmptyBG);
                imageView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int) heightMax);
                imageView.RequestLayout();
            }
        }

        #endregion

        #region Event subscriptions

        private void SubscribeEvent()
        {
            // Unsubscribing first keeps the handler attached once even if this runs again.
            UnSubscribeEvent();
            AppDelegate.Sender.OnUpdateImage += UpdateImageIfNeeded;
            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnUpdateImage -= UpdateImageIfNeeded;
        }

        /// <summary>
        /// Only payment promo images are handled, and the reload is posted to the UI thread because
        /// the event may come from another thread.
        /// </summary>
        private void UpdateImageIfNeeded(TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
        {
            if (_isFormVisible && kind == TabHostForm.UpdateImageProgress.KindImage.PaymentPromo)
            {
                if (_isFormVisible)
                    RunOnUiThread(() => { UpdateImage(fileName); });
                else
                    _updateImage = new TabHostForm.UpdateImageProgress(kind, id, fileName);
                _isUpdateImage = !_isFormVisible;
            }
        }

        /// <summary>
        /// The new file is loaded only when its name matches the promo of the option now selected:
        /// cash, courier card, or the online bank card.
        /// </summary>
        private void UpdateImage(string fileName)
        {
            if (((fileName.Contains("paymentCashPromoImageUrl") && _isCash) ||
                  (fileName.Contains("paymentCardCourierPromoImageUrl") && _isCardCourier) ||
                   (fileName.Contains("paymentCardOnlinePromoImageUrl") && _isCard)))
                LoadImage(imgPromo, fileName);
        }

        /// <summary>
        /// Marks the form visible and replays a stored promo update when one was kept.
        /// </summary>
        private void OnResumeForm()
        {
            if (_isFormVisible)
                return;
            _isFormVisible = true;
            if (_isUpdateImage && _updateImage != null)
                UpdateImage(_updateImage.FileName);
        }

        private void OnStopForm()
        {
            _isFormVisible = false;
            _updateImage = null;
        }

        /// <summary>
        /// Sets the fixed captions, fonts and link visibility, then builds the payment lists. The
        /// bonus panel's visibility is set again after InitPaymentTypeList, because that method
        /// shows or hides the panel from the list alone, while this check also requires the bonus
        /// system to be active with wallets available. Event subscription starts only after the
        /// lists exist.
        /// </summary>
        private async Task OnCreateViewAsync()
        {
            imgCaptionBG.SetVisible(AppConfig.CaptionImageBG);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblCardOnlineSave);
            SetFormTitle("Оплата".ToUpper(AppConfig.CaptionTextUpper));
            lblSumPayTitle.SetText("К оплате".ToUpper());
            btnSendOrder.SetText("Отправить".ToUpper());
            lblDeposit.SetText("Сдача с...");
            lblAgreementTitle.SetText("Продолжая, Вы принимаете");
            btnCardAgreement.SetText("Соглашение об оплате");
            btnPrivacyPolicy.SetText("Политика конфиденциальности");
            btnContractOffer.SetText("Договор оферты");
            lblCardOnlineSave.SetText("Сохранить карту");
            Util.SetTextFont(AppConfig.FontSizeSmall, btnCardAgreement);
            Util.SetTextFont(AppConfig.FontSizeSmall, btnPrivacyPolicy);
            Util.SetTextFont(AppConfig.FontSizeSmall, btnContractOffer);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblAgreementTitle);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblSumPayTitle);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblSumPay);
            Util.SetTextColor(AppColor.FormText, lblSumPayTitle, lblSumPay);

            lblSumPay.SetText(_sum.ToCurrencyStr());
            vCardOnline.SetHidden();
            vDeposit.SetHidden();
            imgPromo.SetHidden();
            btnCardAgreement.SetHidden();
            btnPrivacyPolicy.SetVisible(_configExternal.PrivacyPolicyUrl.IsNotNull() && _configExternal.PrivacyPolicyUrlInOrderCheckout);
            btnContractOffer.SetVisible(_configExternal.ContractOfferUrl.IsNotNull() && _configExternal.ContractOfferUrlInOrderCheckout);
            AgreementButtonAnalise();
            vBonusPayment.SetVisible(_isBonusAvailable && AppSettings.BonusSystem.IsBonusWalletAvailable && AppSettings.BonusSystem.IsActive && _bonusAvailableList != null);
            vPaymentType.SetHidden();
            await InitPaymentTypeList();
            vBonusPayment.SetVisible(_isBonusAvailable && AppSettings.BonusSystem.IsBonusWalletAvailable && AppSettings.BonusSystem.IsActive && _bonusAvailableList != null);
            SubscribeEvent();
        }

        /// <summary>
        /// The agreement block is shown when at least one of its three links is visible. Callers
        /// run this after changing any link's visibility.
        /// </summary>
        private void AgreementButtonAnalise()
        {
            vAgreement.SetVisible(btnCardAgreement.IsVisible() || btnPrivacyPolicy.IsVisible() || btnContractOffer.IsVisible());
        }

        /// <summary>
        /// Returns when the URL fails IsNull. Otherwise it tells the user when no app could open
        /// the link.
        /// </summary>
        private async Task OpenUrlAsync(string url)
        {
            if (url.IsNull()) return;
            if (!await Util.OpenAppByUrlAsync(url, this))
                Util.ToastShow("Не удается открыть ссылку", 0, this);
        }

        #endregion
    }
}
