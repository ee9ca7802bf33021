/*
 * Drives the checkout screen. It collects the recipient, the order type (delivery, takeaway or
 * eat-in), the address or pickup point, the time, the guest count, the comment and extra options,
 * then hands them to OrderCheckoutPayForm. OnCreate binds views and handlers, then
 * OnCreateViewAsync loads terminals, fills defaults, picks the initial order type and shows the
 * cached loyalty result. Changes to order type, address, terminal, time or promo code call
 * AppDelegate.Sender.CalculateOrderLoyalty, and results return through OnChangeOrderLoyalty into
 * UpdateLoyaltyAsync, which rebuilds totals, duration, terminal and payment data. Events arriving
 * while the screen is stopped are deferred by flags and replayed on resume.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Runtime;
using static DeliveryMobile.ApiDeliveryWorker;
using static DeliveryMobile.ApiDeliveryWorker.Bonus;
using Android.App;
using Android.OS;
using Android.Graphics;
using Square.Picasso;
using Android.Util;
using Android.Provider;
using Newtonsoft.Json;
using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs;
using Android.Content.PM;
using Android.Gms.Wallet;
using Java.Util;
using System.Linq;
using Android.AppsFlyer;

namespace DeliveryMobile
{
    [Activity(Label = "Оформление заказа", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OrderCheckoutForm : Activity
    {
        public bool IsCloseForm;
        /// <summary>
        /// Result of IsReadyToGooglePay, set only at the very end of OnCreate; while it is still
        /// false ShowOrderCheckoutPayForm passes no Google Pay extras.
        /// </summary>
        bool _isReadyToGooglePay;
        RelativeLayout btnAddress;
        RelativeLayout btnTerminal;
        RelativeLayout vTime;
        RelativeLayout vDeliveryType;
        RelativeLayout vContactless;
        LinearLayout llPerson;
        LinearLayout vBookTable;
        LinearLayout vAddress;
        LinearLayout vTerminal;
        LinearLayout vNoCall;
        LinearLayout vCustomCheckFirst;
        LinearLayout vCustomCheckSecond;
        ImageView imgCaptionBG;
        ImageView imgNoCall;
        ImageView imgCustomCheckFirst;
        ImageView imgCustomCheckSecond;
        ImageView imgContactless;
        ImageView imgTime;
        ImageView imgDate;
        ImageView imgAddress;
        ImageView imgTerminal;
        ImageButton btnClose;
        EditText eName;
        EditText ePhone;
        EditText eCustomCheckFirst;
        EditText eContactless;
        EditText eBookTable;
        EditText eComm;
        TextView lblTitle;
        TextView lblIsSelfServiceOnlyMarker;
        TextView lblRecipientCaption;
        TextView lblTypeCaption;
        TextView lblCustomCheckFirst;
        TextView lblCustomCheckSecond;
        TextView lblContactless;
        TextView btnDeliveryInfo;
        TextView lblPersonCaption;
        TextView lblBookTableCaption;
        TextView lblCommentCaption;
        TextView lblPerson;
        TextView lblAddressCaption;
        TextView lblAddressName;
        TextView lblAddressDetail;
        TextView lblTerminalCaption;
        TextView lblTerminalName;
        TextView lblTerminalDetail;
        TextView lblNoCall;
        TextView lblPayDivider;
        TextView lblSumTitle;
        TextView lblSum;
        TextView lblSumWithDiscount;
        TextView lblSumDiscountTitle;
        TextView lblSumDiscount;
        TextView lblSumMarkupTitle;
        TextView lblSumMarkup;
        TextView lblPromoCodeApplied;
        TextView lblServiceFeeTitle;
        TextView lblServiceFee;
        TextView lblSumDeliveryTitle;
        TextView lblSumDelivery;
        TextView lblSumPayTitle;
        TextView lblSumPay;
        TextView lblCheckCreateMessage;
        Button btnPromoCode;
        Button btnProfile;
        Button btnUpdateLoyalty;
        Button btnSendOrder;
        Button btnTime;
        Button btnDate;
        Button btnMinus;
        Button btnPlus;
        Button btnShowContactList;
        ToggleButton btnDelivery;
        ToggleButton btnSelfService;
        ToggleButton btnSelfInside;
        ToggleButton btnTimeNow;
        ToggleButton btnTimeManual;
        ScrollView svMain;
        ImageView pbUpdateLoyalty;
        RelativeLayout vBusy;
        RelativeLayout vCommentCaption;
        ImageView pbBusy;
        /// <summary>
        /// Google Pay gateway and merchant id from the last loyalty result; both are cleared at the
        /// start of each UpdateLoyaltyAsync, and both must be non-empty for the pay form to receive
        /// them.
        /// </summary>
        String _googlePayGateway;
        String _googlePayMerchantId;
        /// <summary>
        /// Online payment subtypes from the last loyalty result, forwarded serialized to the pay
        /// form.
        /// </summary>
        List<OnlinePaySubtypeEnum> _onlinePaySubtypeAvailableList;
        /// <summary>
        /// Re-entrancy guard for the phone TextChanged handler: it is set while the handler
        /// rewrites the text itself, so the nested TextChanged raised by that assignment returns at
        /// once.
        /// </summary>
        bool _isPhoneManualChange;
        /// <summary>
        /// _isUpdateProfile and _isUpdateLoyalty record that a profile or loyalty event arrived
        /// while the screen was stopped; OnResumeForm replays them and they are cleared again once
        /// the form is visible.
        /// </summary>
        bool _isUpdateProfile;
        bool _isUpdateLoyalty;
        /// <summary>
        /// True from SubscribeEvent or OnResumeForm until OnStopForm; loyalty and profile events
        /// only touch the views while it is set.
        /// </summary>
        bool _isFormVisible;
        /// <summary>
        /// Copied from the external config; the promo code button is shown only when this and the
        /// bonus system are both on.
        /// </summary>
        bool _isPromoCodeAvailable;
        /// <summary>
        /// Whether the date button is enabled in manual time mode; it starts from the config and is
        /// forced to false when none of the loaded terminals allows a date change.
        /// </summary>
        bool _orderDateIsChange;
        /// <summary>
        /// Makes the nomenclature revision warning appear at most once per form instance; on the
        /// next tap of Next the pay form opens directly.
        /// </summary>
        bool _isShowNomenclatureRevisionWarning;
        /// <summary>
        /// Terminals from the database whose ids are in AppSettings.TerminalIdActiveList; it stays
        /// null when that id list is null, and then InitDeliveryTypeSwitcher skips its
        /// terminal-based filtering.
        /// </summary>
        List<DeliveryTerminal> _terminalList;
        Address _address;
        /// <summary>
        /// _terminal is the kitchen for delivery orders and _terminalSelfService the pickup point
        /// for takeaway and eat-in; with CheckoutOrderShowAlwaysDeliveryTerminal, UpdateTerminal
        /// sets both to the same terminal.
        /// </summary>
        DeliveryTerminal _terminal;
        DeliveryTerminal _terminalSelfService;
        /// <summary>
        /// Final comment text built in BtnNextClick from the comment field plus the ticked options;
        /// it is only meaningful after that method has run.
        /// </summary>
        String _comm;
        /// <summary>
        /// _customOrderTime is the requested delivery or ready time.
        /// _customOrderTimeWithoutDeliveryDuration is the moment CheckForm uses for product
        /// time-window checks: "now" in automatic mode, or the picked value in manual mode.
        /// </summary>
        DateTime _customOrderTime;
        DateTime _customOrderTimeWithoutDeliveryDuration;
        /// <summary>
        /// Minutes of preparation (and delivery), taken from the loyalty delivery restriction or
        /// the configured maximums; it sets the earliest allowed order time.
        /// </summary>
        int _orderDurationInMinutes;
        /// <summary>
        /// True in manual time mode; it decides whether deliveryDateTime is sent with loyalty
        /// recalculations and whether CheckForm validates the time range.
        /// </summary>
        bool _isManualDeliveryDate;
        /// <summary>
        /// Order types offered on this screen, rebuilt by InitDeliveryTypeSwitcher; when it is
        /// empty, sending is disabled.
        /// </summary>
        readonly List<OrderTypeEnum> _orderTypeList = new List<OrderTypeEnum>();
        /// <summary>
        /// Optional restriction passed in by the calling screen as JSON; null means every
        /// configured type may be offered.
        /// </summary>
        List<OrderTypeEnum> _orderTypeTagList;
        /// <summary>
        /// Basket sum, first read from the intent and then replaced by AppSettings.BasketSum
        /// whenever a loyalty result is applied.
        /// </summary>
        decimal _sum;
        /// <summary>
        /// Guest count, kept within 1..30 by the plus and minus buttons.
        /// </summary>
        int _person = 1;
        /// <summary>
        /// Decimal places used to floor the promo code discount.
        /// </summary>
        int _decimalPlaces;
        ConfigExternal _configExternal;
        /// <summary>
        /// _paymentTypeList is loaded from the database on first use in CheckForm and reused
        /// afterwards; _basketList is reloaded only while it is null or empty.
        /// </summary>
        List<PaymentType> _paymentTypeList;
        List<Basket> _basketList;
        /// <summary>
        /// The order type is encoded by two flags: delivery has both false, takeaway has only
        /// _isSelfService set, and eat-in has both set.
        /// </summary>
        bool _isSelfService;
        bool _isSelfInside;
        bool _isNoCall;
        bool _isCustomCheckFirst;
        bool _isCustomCheckSecond;
        bool _isContactless;
        /// <summary>
        /// Default pickup captions captured in OnCreateViewAsync, so BtnSelfServiceAndInside can
        /// restore them after BtnDeliveryClick has put the kitchen texts in their place.
        /// </summary>
        String _defTerminalCaption;
        String _defTerminalName;
        String _defTerminalDetail;
        /// <summary>
        /// Loyalty check-in result, forwarded serialized to the pay form; it is null until a result
        /// containing CheckinResult arrives.
        /// </summary>
        CheckinResultResponse _checkinResult;
        /// <summary>
        /// _discount and _markup come from BasketForm.GetDiscountMarkupInfo and feed both the
        /// displayed total and paramSum.
        /// </summary>
        decimal _discount;
        decimal _markup;
        /// <summary>
        /// Delivery and service fee products from the loyalty check; each is set only when its
        /// ProductSum is positive, otherwise it stays null and counts as 0 in totals.
        /// </summary>
        DeliveryServiceProductInfo _deliveryServiceProduct;
        DeliveryServiceProductInfo _serviceFeeProduct;
        bool _onlinePayTest;
        /// <summary>
        /// _promoCode mirrors AppSettings.PromoCode; _promoCodeApplied becomes true when the
        /// loyalty result echoes a promo code back.
        /// </summary>
        string _promoCode;
        bool _promoCodeApplied;


        /// <summary>
        /// Builds the screen in a fixed order: bind views, read intent parameters, attach handlers,
        /// await OnCreateViewAsync, clear focus, and finally run the Google Pay check. Being async
        /// void, it returns to Android at the first incomplete await, so the lifecycle carries on
        /// while the awaited parts run.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Everything, including setting the layout, is skipped when the activity has no
            // window.
            if (this.Window != null)
            {
                this.SetContentView(Resource.Layout.OrderCheckoutForm);

                // Adds the light-status-bar flag on top of the existing flags when the bar colour
                // is light, so the system draws dark icons. The navigation bar gets the same
                // treatment only behind the version check and only for a light bottom-panel
                // colour.
                if (AppColor.StatusBarBG.IsLight())
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightStatusBar);
                if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightNavigationBar);

                this.SetStatusBarColor(AppColor.StatusBarBG);
                this.Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);

                var svMainContent = this.FindViewById<LinearLayout>(Resource.Id.svMainContent);
                // Tapping empty space in the scroll content hides the keyboard and drops focus
                // from any field; the same handler is invoked directly after OnCreateViewAsync so
                // the screen starts with nothing focused.
                EventHandler svMainContentClick = (sender, e) =>
                    {
                        Util.HideKeyboard(this);
                        var viewCurrentFocused = svMainContent.FindFocus();

                        if (viewCurrentFocused != null)
                            viewCurrentFocused.ClearFocus();
                    };
                svMainContent.Click += svMainContentClick;

                this.ApplyInsetsWithStatusAndNavigationBar();

                // Util keeps this activity as its current context; it is assigned before the Util
                // calls below and those in the handlers.
                Util.UtilContext = this;

                this.lblTitle = this.FindViewById<TextView>(Resource.Id.lblTitle);
                this.btnPromoCode = this.FindViewById<Button>(Resource.Id.btnPromoCode);
                this.btnClose = this.FindViewById<ImageButton>(Resource.Id.btnClose);
                this.svMain = this.FindViewById<ScrollView>(Resource.Id.svMain);
                this.imgCaptionBG = this.FindViewById<ImageView>(Resource.Id.imgCaptionBG);
                this.lblTypeCaption = this.FindViewById<TextView>(Resource.Id.lblTypeCaption);
                this.vDeliveryType = this.FindViewById<RelativeLayout>(Resource.Id.vDeliveryType);
                this.btnDelivery = this.FindViewById<ToggleButton>(Resource.Id.btnDelivery);
                this.btnSelfService = this.FindViewById<ToggleButton>(Resource.Id.btnSelfService);
                this.btnSelfInside = this.FindViewById<ToggleButton>(Resource.Id.btnSelfInside);
                this.vTime = this.FindViewById<RelativeLayout>(Resource.Id.vTime);
                this.lblIsSelfServiceOnlyMarker = this.FindViewById<TextView>(Resource.Id.lblIsSelfServiceOnlyMarker);
                this.lblRecipientCaption = this.FindViewById<TextView>(Resource.Id.lblRecipientCaption);
                this.eName = this.FindViewById<EditText>(Resource.Id.eName);
                this.btnProfile = this.FindViewById<Button>(Resource.Id.btnProfile);
                this.ePhone = this.FindViewById<EditText>(Resource.Id.ePhone);
                this.vAddress = this.FindViewById<LinearLayout>(Resource.Id.vAddress);
                this.lblAddressCaption = this.FindViewById<TextView>(Resource.Id.lblAddressCaption);
                this.btnDeliveryInfo = this.FindViewById<TextView>(Resource.Id.btnDeliveryInfo);
                this.btnAddress = this.FindViewById<RelativeLayout>(Resource.Id.btnAddress);
                this.imgAddress = this.FindViewById<ImageView>(Resource.Id.imgAddress);
                this.vTerminal = this.FindViewById<LinearLayout>(Resource.Id.vTerminal);
                this.lblTerminalCaption = this.FindViewById<TextView>(Resource.Id.lblTerminalCaption);
                this.btnTerminal = this.FindViewById<RelativeLayout>(Resource.Id.btnTerminal);
                this.imgTerminal = this.FindViewById<ImageView>(Resource.Id.imgTerminal);
                this.lblAddressName = this.FindViewById<TextView>(Resource.Id.lblAddressName);
                this.lblTerminalName = this.FindViewById<TextView>(Resource.Id.lblTerminalName);
                this.lblAddressDetail = this.FindViewById<TextView>(Resource.Id.lblAddressDetail);
                this.lblTerminalDetail = this.FindViewById<TextView>(Resource.Id.lblTerminalDetail);
                this.btnTime = this.FindViewById<Button>(Resource.Id.btnTime);
                this.btnDate = this.FindViewById<Button>(Resource.Id.btnDate);
                this.imgTime = this.FindViewById<ImageView>(Resource.Id.imgTime);
                this.imgDate = this.FindViewById<ImageView>(Resource.Id.imgDate);
                this.vBookTable = this.FindViewById<LinearLayout>(Resource.Id.vBookTable);
                this.lblBookTableCaption = this.FindViewById<TextView>(Resource.Id.lblBookTableCaption);
                this.eBookTable = this.FindViewById<EditText>(Resource.Id.eBookTable);
                this.vCommentCaption = this.FindViewById<RelativeLayout>(Resource.Id.vCommentCaption);
                this.vCommentCaption = this.FindViewById<RelativeLayout>(Resource.Id.vCommentCaption);
                this.lblCommentCaption = this.FindViewById<TextView>(Resource.Id.lblCommentCaption);
                this.eComm = this.FindViewById<EditText>(Resource.Id.eComm);
                this.llPerson = this.FindViewById<LinearLayout>(Resource.Id.llPerson);
                this.lblPersonCaption = this.FindViewById<TextView>(Resource.Id.lblPersonCaption);
                this.lblPerson = this.FindViewById<TextView>(Resource.Id.lblPerson);
                this.btnMinus = this.FindViewById<Button>(Resource.Id.btnMinus);
                this.btnPlus = this.FindViewById<Button>(Resource.Id.btnPlus);
                this.btnTimeNow = this.FindViewById<ToggleButton>(Resource.Id.btnTimeNow);
                this.btnTimeManual = this.FindViewById<ToggleButton>(Resource.Id.btnTimeManual);
                this.vCustomCheckFirst = this.FindViewById<LinearLayout>(Resource.Id.vCustomCheckFirst);
                this.lblCustomCheckFirst = this.FindViewById<TextView>(Resource.Id.lblCustomCheckFirst);
                this.imgCustomCheckFirst = this.FindViewById<ImageView>(Resource.Id.imgCustomCheckFirst);
                this.eCustomCheckFirst = this.FindViewById<EditText>(Resource.Id.eCustomCheckFirst);
                this.btnShowContactList = this.FindViewById<Button>(Resource.Id.btnShowContactList);
                this.vCustomCheckSecond = this.FindViewById<LinearLayout>(Resource.Id.vCustomCheckSecond);
                this.lblCustomCheckSecond = this.FindViewById<TextView>(Resource.Id.lblCustomCheckSecond);
                this.imgCustomCheckSecond = this.FindViewById<ImageView>(Resource.Id.imgCustomCheckSecond);
                this.vContactless = this.FindViewById<RelativeLayout>(Resource.Id.vContactless);
                this.lblContactless = this.FindViewById<TextView>(Resource.Id.lblContactless);
                this.imgContactless = this.FindViewById<ImageView>(Resource.Id.imgContactless);
                this.eContactless = this.FindViewById<EditText>(Resource.Id.eContactless);
                this.lblPayDivider = this.FindViewById<TextView>(Resource.Id.lblPayDivider);
                this.lblSumTitle = this.FindViewById<TextView>(Resource.Id.lblSumTitle);
                this.lblSum = this.FindViewById<TextView>(Resource.Id.lblSum);
                this.lblSumWithDiscount = this.FindViewById<TextView>(Resource.Id.lblSumWithDiscount);
                this.lblSumDiscountTitle = this.FindViewById<TextView>(Resource.Id.lblSumDiscountTitle);
                this.lblSumDiscount = this.FindViewById<TextView>(Resource.Id.lblSumDiscount);
                this.lblSumMarkupTitle = this.FindViewById<TextView>(Resource.Id.lblSumMarkupTitle);
                this.lblSumMarkup = this.FindViewById<TextView>(Resource.Id.lblSumMarkup);
                this.lblPromoCodeApplied = this.FindViewById<TextView>(Resource.Id.lblPromoCodeApplied);
                this.lblServiceFeeTitle = this.FindViewById<TextView>(Resource.Id.lblServiceFeeTitle);
                this.lblServiceFee = this.FindViewById<TextView>(Resource.Id.lblServiceFee);
                this.lblSumDeliveryTitle = this.FindViewById<TextView>(Resource.Id.lblSumDeliveryTitle);
                this.lblSumDelivery = this.FindViewById<TextView>(Resource.Id.lblSumDelivery);
                this.lblSumPayTitle = this.FindViewById<TextView>(Resource.Id.lblSumPayTitle);
                this.lblSumPay = this.FindViewById<TextView>(Resource.Id.lblSumPay);
                this.FindViewById<TextView>(Resource.Id.lblForYou);
                this.FindViewById<TextView>(Resource.Id.lblServiceFeeSoon);
                this.lblCheckCreateMessage = this.FindViewById<TextView>(Resource.Id.lblCheckCreateMessage);
                this.btnSendOrder = this.FindViewById<Button>(Resource.Id.btnSendOrder);
                this.btnUpdateLoyalty = this.FindViewById<Button>(Resource.Id.btnUpdateLoyalty);
                this.pbUpdateLoyalty = this.FindViewById<ImageView>(Resource.Id.pbUpdateLoyalty);
                this.vNoCall = this.FindViewById<LinearLayout>(Resource.Id.vNoCall);
                this.imgNoCall = this.FindViewById<ImageView>(Resource.Id.imgNoCall);
                this.lblNoCall = this.FindViewById<TextView>(Resource.Id.lblNoCall);
                this.vBusy = this.FindViewById<RelativeLayout>(Resource.Id.vBusy);
                this.pbBusy = this.FindViewById<ImageView>(Resource.Id.pbBusy);

                Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, this.lblTitle);
                Util.SetTextFont(AppConfig.FieldCaptionTextBold, this.lblTypeCaption, this.lblRecipientCaption, this.lblAddressCaption, this.lblTerminalCaption, this.lblCommentCaption, this.lblPersonCaption, this.lblBookTableCaption);
                Util.SetTextFont(this.eName, this.ePhone, this.eCustomCheckFirst, this.btnShowContactList, this.eContactless, this.btnDelivery, this.btnSelfService, this.btnSelfInside, this.lblCustomCheckFirst, this.lblCustomCheckSecond, this.lblContactless, this.lblIsSelfServiceOnlyMarker, this.lblAddressName, this.lblAddressDetail, this.lblTerminalName, this.lblTerminalDetail, this.btnTime, this.btnDate, this.btnDeliveryInfo, this.btnTimeNow, this.btnTimeManual, this.lblPerson, this.eBookTable, this.eComm, this.lblNoCall, this.btnSendOrder, this.btnUpdateLoyalty, this.btnPromoCode);
                this.lblPayDivider.SetBackgroundColor(AppColor.FormText);

                this._configExternal = AppConfig.External;

                // A missing extra becomes an empty string, and any parse failure leaves
                // _orderTypeTagList null, which InitDeliveryTypeSwitcher treats as "all configured
                // types allowed".
                var jsonOrderTypeTagList = this.Intent.GetStringExtra("paramOrderTypeTagList") ?? string.Empty;
                try { _orderTypeTagList = JsonConvert.DeserializeObject<List<OrderTypeEnum>>(jsonOrderTypeTagList); } catch { _orderTypeTagList = null; }
                // The basket sum arrives as a double and is converted to decimal;
                // UpdateLoyaltyAsync later overwrites it with AppSettings.BasketSum.
                this._sum = Convert.ToDecimal(this.Intent.GetDoubleExtra("paramSum", 0.0));

                // The promo code click handler is attached only when promo codes and the bonus
                // system are both enabled, but the button is hidden either way here;
                // SetPromoCodeButton at the end of UpdateLoyaltyAsync decides whether it appears.
                this._isPromoCodeAvailable = _configExternal.PromoCodeAvailable;
                if (_isPromoCodeAvailable && AppSettings.BonusSystem.IsActive)
                {
                    this._promoCode = AppSettings.PromoCode ?? string.Empty;
                    this.btnPromoCode.SetScaleOnClick(ChangePromoCode);
                }
                this.btnPromoCode.SetHidden(true);

                this.pbUpdateLoyalty.SetColor(AppColor.FormText);

                #region ==================== Обработчики событий ====================
                // With phone-only authorization the phone field cannot take focus, so the stored
                // phone is sent as is.
                this.ePhone.Focusable = !AppConfig.External.PhoneNumberOnlyAuth;
                this.ePhone.TextChanged += (sender, e) =>
                    {
                        // Returns for the TextChanged event raised by the handler's own Text
                        // assignment below.
                        if (this._isPhoneManualChange)
                        {
                            return;
                        }

                        var txt = e.Text?.ToString() ?? "";
                        if (txt.IsNotNull() || txt.Contains('+'))
                        {
                            // The text is rewritten with exactly one leading "+", whatever the
                            // user typed or pasted, and the cursor is moved to the end of it.
                            this._isPhoneManualChange = true;
                            ((EditText)sender).Text = "+" + txt.Replace("+", "");
                            this._isPhoneManualChange = false;
                            ((EditText)sender).SetSelection(((EditText)sender).Text.Length);
                        }

                        // Hides the keyboard once the field reaches 13 characters, for example the
                        // default "+375" prefix plus nine more digits.
                        if (((EditText)sender).GetText().Length == Convert.ToInt16("13"))
                        {
                            Util.HideKeyboard(this);
                        }
                    };
                // Caps input at 16 characters, the same upper bound CheckForm accepts.
                this.ePhone.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(Convert.ToInt16("16")) });
                this.btnShowContactList.Click += this.ShowContact;
                // When takeaway or eat-in is selected and delivery is one of the configured types,
                // it requests a loyalty recalculation with default arguments before closing.
                this.btnClose.Click += (sender, e) =>
                {
                    if (this._isSelfService && this._configExternal.OrderTypeListAvailable.Any(x => x == OrderTypeEnum.Delivery))
                        AppDelegate.Sender.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout);
                    this.CloseForm();
                };
                // The profile button is wired only when visible, that is, when the bonus system is
                // active; it opens ProfileForm with request code 2 and marks the call as coming
                // from checkout.
                this.btnProfile.SetVisible(AppSettings.BonusSystem.IsActive);
                if (this.btnProfile.IsVisible())
                    this.btnProfile.Click += (sender, e) =>
                    {
                        Intent i = new Intent(this, typeof(ProfileForm));
                        i.PutExtra("paramIsFromOrderCheckout", true);
                        this.StartActivityForResult(i, 2, ActivityOptions.MakeCustomAnimation(this, 2130771981, 2130771980)?.ToBundle());
                    };

                btnDelivery.SetText("С+ДОСТАВКОЙ");
                btnSelfService.SetText("С+СОБОЙ");
                btnSelfInside.SetText(_configExternal.SelfServiceInsideText);
                btnDelivery.Click += BtnDeliveryClick;
                btnSelfService.Click += BtnSelfServiceClick;
                btnSelfInside.Click += BtnSelfInsideClick;
                btnAddress.SetScaleOnClick(BtnAddressClick, 95);
                btnTerminal.SetScaleOnClick(BtnTerminalClick, 95);
                // The delivery-info link is opened only when a URL is configured; if no app can
                // open it, a toast is shown.
                btnDeliveryInfo.SetAlphaOnClick(() =>
                {
                    if (_configExternal.DeliveryInfoUrl.IsNotNull())
                        if (!Util.OpenAppByUrl(_configExternal.DeliveryInfoUrl, this))
                            Util.ToastShow("Не удается открыть ссылку", ToastLength.Short, this);
                });

                this.btnTimeNow.SetText("Сейчас");
                this.btnTimeManual.SetText("Ко времени");
                this.btnTimeNow.Click += this.BtnTimeNowClick;
                this.btnTimeManual.Click += this.BtnTimeManualClick;
                // Starts in "now" mode, matching _isManualDeliveryDate, which is false by default;
                // this runs after _configExternal is set because BtnTimeNowSelected reads it.
                this.BtnTimeNowSelected();

                this.btnTime.Click += this.btnTime_Click;
                this.btnDate.Click += this.btnDate_Click;

                this.vCustomCheckFirst.Click += this.ChkCustomCheckFirstClick;
                // The focus handlers on the text fields scroll, 400 ms later, to the field's
                // bottom edge (container top + field top + field height) so the focused field
                // comes into view.
                this.eCustomCheckFirst.FocusChange += (sender, e) =>
                    {
                        if (e.HasFocus)
                            this.svMain.PostDelayed(() => { this.svMain.SmoothScrollTo(0, this.vCustomCheckFirst.Top + this.eCustomCheckFirst.Top + this.eCustomCheckFirst.Height); }, 400);
                    };
                this.vCustomCheckSecond.Click += this.ChkCustomCheckSecondClick;
                this.vContactless.Click += this.ChkContactlessClick;

                this.eBookTable.FocusChange += (sender, e) =>
                    {
                        if (e.HasFocus)
                            this.svMain.PostDelayed(() => { this.svMain.SmoothScrollTo(0, this.vBookTable.Top + this.eBookTable.Top + this.eBookTable.Height); }, 400);
                    };
                this.eBookTable.SetHint("№ стола");
                this.eComm.FocusChange += (sender, e) =>
                    {
                        if (e.HasFocus)
                            this.svMain.PostDelayed(() => { this.svMain.SmoothScrollTo(0, this.vCommentCaption.Top + this.eComm.Top + this.eComm.Height); }, 400);
                    };
                this.eComm.SetHint("Введите текст…");

                this.btnUpdateLoyalty.Click += this.BtnUpdateLoyaltyClick;
                this.btnMinus.Click += this.BtnMinusClick;
                this.btnPlus.Click += this.BtnPlusClick;
                this.vNoCall.Click += this.VNoCallClick;
                this.eContactless.FocusChange += (sender, e) =>
                {
                    if (e.HasFocus)
                        this.svMain.PostDelayed(() => { this.svMain.SmoothScrollTo(0, this.vContactless.Top + this.eContactless.Top + this.eContactless.Height); }, 400);
                };
                // Next runs BtnNextClick: validation, then comment assembly, then the pay form.
                this.btnSendOrder.Click += this.BtnNextClick;
                // With the full-width option the send button's width is switched to MatchParent
                // and a new layout is requested.
                if (AppConfig.ButtonFullWidth)
                {
                    var lp = btnSendOrder.LayoutParameters;
                    lp.Width = ViewGroup.LayoutParams.MatchParent;
                    btnSendOrder.LayoutParameters = lp;
                    btnSendOrder.RequestLayout();
                }
                #endregion

                // The rest of the setup needs _configExternal and the views bound above; clearing
                // focus and the Google Pay check only run after it completes.
                await this.OnCreateViewAsync();

                svMainContentClick(null, null);

                this._isReadyToGooglePay = await this.IsReadyToGooglePay();
            }
        }

        /// <summary>
        /// Reports whether Google Pay can be offered. It returns false without Google Play
        /// services; otherwise it asks a payments client, created with the test wallet environment,
        /// whether card or tokenized-card payments are possible.
        /// </summary>
        async Task<bool> IsReadyToGooglePay()
        {
            if (!Util.isGooglePlayServiceAvailability(this))
            {
                return false;
            }

            var isReadyToPayJson = IsReadyToPayRequest.NewBuilder()
                    .AddAllowedPaymentMethod(WalletConstants.PaymentMethodCard)
                    .AddAllowedPaymentMethod(WalletConstants.PaymentMethodTokenizedCard)
                    .Build();

            var result = await WalletClass.GetPaymentsClient(this, new WalletClass.WalletOptions.Builder().SetEnvironment(WalletConstants.EnvironmentTest).Build()).IsReadyToPayAsync(isReadyToPayJson);

            return (bool)result;
        }

        /// <summary>
        /// Opens the system phone-contact picker with request code 1; OnActivityResult copies the
        /// picked number into the first custom-check phone field.
        /// </summary>
        private void ShowContact(object sender, EventArgs e)
        {
            Intent contactPickerIntent = new Intent(Intent.ActionPick, Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri);
            StartActivityForResult(contactPickerIntent, 1);
        }
        /// <summary>
        /// Builds _orderTypeList and selects the initial order type. Without OrderTypeRequired, a
        /// type is offered when the config lists it, the tag list (if any) contains it and, when
        /// terminals are loaded, some terminal supports it. For example, a config with Delivery and
        /// SelfService plus tags [SelfService] offers only takeaway. With OrderTypeRequired, only
        /// AppSettings.OrderTypeActive is offered and the type row is hidden.
        /// </summary>
        void InitDeliveryTypeSwitcher()
        {
            _orderTypeList.Clear();
            if (!_configExternal.OrderTypeRequired)
            {
                if (_configExternal.OrderTypeListAvailable.Any(x => x == OrderTypeEnum.Delivery && (_orderTypeTagList?.Any(t => t == OrderTypeEnum.Delivery) ?? true)))
                    _orderTypeList.Add(OrderTypeEnum.Delivery);
                if (_configExternal.OrderTypeListAvailable.Any(x => x == OrderTypeEnum.SelfService && (_orderTypeTagList?.Any(t => t == OrderTypeEnum.SelfService) ?? true)))
                    _orderTypeList.Add(OrderTypeEnum.SelfService);
                if (_configExternal.OrderTypeListAvailable.Any(x => x == OrderTypeEnum.SelfInside && (_orderTypeTagList?.Any(t => t == OrderTypeEnum.SelfInside) ?? true)))
                    _orderTypeList.Add(OrderTypeEnum.SelfInside);

                if (_terminalList != null) //Если есть терминалы
                {
                    if (!_terminalList.Any(x => x.OrderTypeList.Any(y => y == OrderTypeEnum.Delivery)))
                        _orderTypeList.Remove(OrderTypeEnum.Delivery); //Убираем доставку если нет терминала с доставкой

                    if (!_terminalList.Any(x => x.OrderTypeList.Any(y => y == OrderTypeEnum.SelfService)))
                        _orderTypeList.Remove(OrderTypeEnum.SelfService); //Убираем самовывоз если нет терминала с самовывозом

                    if (!_terminalList.Any(x => x.OrderTypeList.Any(y => y == OrderTypeEnum.SelfInside)))
                        _orderTypeList.Remove(OrderTypeEnum.SelfInside);
                }
            }
            else
            {
                _orderTypeList.Add(AppSettings.OrderTypeActive);
            }

            // Buttons for types not offered are hidden; the *Selected helpers return early for
            // hidden buttons, so selection calls leave them unchanged.
            if (!_orderTypeList.Exists(x => x == OrderTypeEnum.SelfInside))
                btnSelfInside.SetHidden();
            if (!_orderTypeList.Exists(x => x == OrderTypeEnum.SelfService))
                btnSelfService.SetHidden();
            if (!_orderTypeList.Exists(x => x == OrderTypeEnum.Delivery))
                btnDelivery.SetHidden();

            // Selection goes through the click handlers so that address, terminal and visibility
            // state are set up the same way as for a user tap.
            if (_configExternal.OrderTypeRequired)
            {
                if (AppSettings.OrderTypeActive == OrderTypeEnum.Delivery)
                    BtnDeliveryClick(btnDelivery, null);
                else if (AppSettings.OrderTypeActive == OrderTypeEnum.SelfService)
                    BtnSelfServiceClick(btnSelfService, null);
                else if (AppSettings.OrderTypeActive == OrderTypeEnum.SelfInside)
                    BtnSelfInsideClick(btnSelfInside, null);

                vDeliveryType.SetHidden();
            }
            else
            {
                // Default choice: eat-in when it is the only type or the config prefers it,
                // otherwise delivery, otherwise takeaway.
                if (_orderTypeList.Any(x => x == OrderTypeEnum.SelfInside) && (_orderTypeList.Count == 1 || _configExternal.SelfServiceInsideDefaultValue))
                    BtnSelfInsideClick(btnSelfInside, null);
                else if (_orderTypeList.Any(x => x == OrderTypeEnum.Delivery))
                    BtnDeliveryClick(btnDelivery, null);
                else if (_orderTypeList.Any(x => x == OrderTypeEnum.SelfService))
                    BtnSelfServiceClick(btnSelfService, null);

                vDeliveryType.SetVisible();
            }

            // With no type available, the "no order types" marker is shown and Next is disabled.
            if (!_orderTypeList.Any())
            {
                this.lblIsSelfServiceOnlyMarker.SetVisible();
                BtnDeliverySelected(false);
                BtnSelfServiceSelected(false);
                BtnSelfInsideSelected(false);
                this.btnSendOrder.SetEnabled(false);
            }
            else
            {
                this.lblIsSelfServiceOnlyMarker.SetHidden();
            }
        }
        /// <summary>
        /// Checks or unchecks the delivery toggle and sets its font; checking it unchecks the other
        /// two. Those nested calls pass false, so the recursion stops there. Nothing happens while
        /// the button is hidden.
        /// </summary>
        void BtnDeliverySelected(bool isSelected = true)
        {
            if (!this.btnDelivery.IsVisible())
                return;

            this.btnDelivery.Checked = isSelected;
            Util.SetTextFont(isSelected, btnDelivery);

            if (isSelected)
            {
                this.BtnSelfServiceSelected(false);
                this.BtnSelfInsideSelected(false);
            }
        }
        /// <summary>
        /// Same pattern for the takeaway toggle: checking it unchecks delivery and eat-in.
        /// </summary>
        void BtnSelfServiceSelected(bool isSelected = true)
        {
            if (!this.btnSelfService.IsVisible())
                return;

            this.btnSelfService.Checked = isSelected;
            Util.SetTextFont(isSelected, btnSelfService);

            if (isSelected)
            {
                this.BtnDeliverySelected(false);
                this.BtnSelfInsideSelected(false);
            }
        }
        /// <summary>
        /// Same pattern for the eat-in toggle: checking it unchecks delivery and takeaway.
        /// </summary>
        void BtnSelfInsideSelected(bool isSelected = true)
        {
            if (!this.btnSelfInside.IsVisible())
                return;

            this.btnSelfInside.Checked = isSelected;
            Util.SetTextFont(isSelected, btnSelfInside);

            if (isSelected)
            {
                this.BtnDeliverySelected(false);
                this.BtnSelfServiceSelected(false);
            }
        }
        /// <summary>
        /// Switches the time row to "now" mode. Time and date buttons become read-only displays,
        /// shown only when the config does not hide the calculated time, and both icons follow the
        /// time button's visibility.
        /// </summary>
        void BtnTimeNowSelected(bool isSelected = true)
        {
            if (!btnTimeNow.IsVisible())
                return;

            btnTimeNow.Checked = isSelected;
            if (isSelected)
                BtnTimeManualSelected(false);

            Util.SetTextFont(isSelected, btnTimeNow);
            Util.SetTextFont(!isSelected, btnTimeManual);

            btnTime.SetEnabled(false);
            btnDate.SetEnabled(false);
            btnDate.Alpha = 1.0f;
            this.btnTime.SetVisible(!_configExternal.OrderDateTimeCalcHidden);
            this.btnDate.SetVisible(this.btnTime.IsVisible());
            this.imgDate.SetVisible(this.btnTime.IsVisible());
            this.imgTime.SetVisible(this.btnTime.IsVisible());
        }
        /// <summary>
        /// Switches the time row to manual mode: time is editable and visible, while the date is
        /// editable only when _orderDateIsChange allows it.
        /// </summary>
        void BtnTimeManualSelected(bool isSelected = true)
        {
            if (!btnTimeManual.IsVisible())
                return;

            btnTimeManual.Checked = isSelected;
            if (isSelected)
                BtnTimeNowSelected(false);

            Util.SetTextFont(isSelected, btnTimeManual);
            Util.SetTextFont(!isSelected, btnTimeNow);

            btnTime.SetEnabled(true);
            btnDate.SetEnabled(_orderDateIsChange);
            btnTime.SetVisible(true);
            btnDate.SetVisible(true);
            this.imgDate.SetVisible(true);
            this.imgTime.SetVisible(true);
        }
        void SetFormTitle(String title)
        {
            this.lblTitle.SetText(title);
        }
        /// <summary>
        /// Opens the saved-address list, passing the current address when there is one, or the
        /// street list when saving addresses is disabled. Both use request code 0 and come back
        /// through OnActivityResult, identified by their ResultFromActivity value.
        /// </summary>
        void BtnAddressClick()
        {
            if (!AppConfig.External.SaveAddressDisable)
            {
                Intent i = new Intent(this, typeof(AddressListForm));
                if (_address != null)
                    i.PutExtra("paramInAddress", _address.Serialized());
                i.PutExtra("paramOwnerName", "OrderCheckoutForm");
                StartActivityForResult(i, 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.right_to_left, 2130771986)?.ToBundle());
            }
            else
            {
                this.StartActivityForResult(new Intent(this, typeof(StreetListForm)), 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.right_to_left, 2130771986)?.ToBundle());
            }
        }
        /// <summary>
        /// Opens the terminal list. A visible address block means delivery, which gets the "where
        /// to bring from" caption; otherwise the default pickup caption is used. The order type,
        /// derived from the two flags, and the active department id go along for the list to use.
        /// </summary>
        void BtnTerminalClick()
        {
            Intent i = new Intent(this, typeof(TerminalListForm));
            if (vAddress.IsVisible())
            {
                i.PutExtra("paramCaption", "Откуда привезти");
                i.PutExtra("paramIsSelfService", false);
            }
            else
            {
                i.PutExtra("paramCaption", _defTerminalCaption);
                i.PutExtra("paramIsSelfService", true);
            }
            if (_isSelfInside)
                i.PutExtra("paramOrderType", (int)OrderTypeEnum.SelfInside);
            else if (_isSelfService)
                i.PutExtra("paramOrderType", (int)OrderTypeEnum.SelfService);
            else
                i.PutExtra("paramOrderType", (int)OrderTypeEnum.Delivery);
            i.PutExtra("paramDepartmentId", AppSettings.DepartmentIdActive.ToString());
            i.PutExtra("paramOwnerName", "OrderCheckoutForm");
            StartActivityForResult(i, 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.right_to_left, 2130771980)?.ToBundle());
        }
        /// <summary>
        /// Opens the time picker only in manual mode; OK goes to BtnTimeChange, and clearing resets
        /// to the earliest time through BtnTimeOrDateClear.
        /// </summary>
        protected void btnTime_Click(object sender, EventArgs e)
        {
            void dialogOnClear()
            {
                BtnTimeOrDateClear();
            }

            if (!_isManualDeliveryDate)
                return;

            var dateDialog = new PopupOrderTimeDialog(this, "Отмена", "Сейчас", _customOrderTime);
            dateDialog.OnOk -= this.BtnTimeChange;
            dateDialog.OnOk += this.BtnTimeChange;
            dateDialog.OnClear -= dialogOnClear;
            dateDialog.OnClear += dialogOnClear;
            dateDialog.Show();
        }

        /// <summary>
        /// Same for the date picker, whose minimum is today.
        /// </summary>
        protected void btnDate_Click(object sender, EventArgs e)
        {
            void dialogOnClear()
            {
                BtnTimeOrDateClear();
            }

            if (!_isManualDeliveryDate)
                return;

            var dateDialog = new PopupOrderDateDialog(this, "Отмена", "Сейчас", _customOrderTime);
            dateDialog.OnOk -= this.BtnDateChange;
            dateDialog.OnOk += this.BtnDateChange;
            dateDialog.OnClear -= dialogOnClear;
            dateDialog.OnClear += dialogOnClear;
            dateDialog.MinDate = DateTime.Now.Date;
            dateDialog.Show();
        }

        /// <summary>
        /// Asks whether to move the order to the earliest possible time; answering yes resets the
        /// time using the current _orderDurationInMinutes. The dialog is not cancelable, so one of
        /// its buttons must be pressed.
        /// </summary>
        void DialogMinTimeShow(string message)
        {
            void dialogOkClick()
            {
                BtnTimeOrDateClear(_orderDurationInMinutes);
            }
            var dlg = new PopupSimpleDialog(this, "Оформление", message, "Да", "Нет", "");
            dlg.OkClick -= dialogOkClick;
            dlg.OkClick += dialogOkClick;
            dlg.SetCancelable(false);
            dlg.Show();
        }

        /// <summary>
        /// Packs the validated order into extras and opens OrderCheckoutPayForm with request code
        /// 0. Delivery passes the address, which CheckForm has ensured is set, plus the kitchen
        /// terminal if any; takeaway and eat-in pass the pickup terminal.
        /// </summary>
        void ShowOrderCheckoutPayForm(object a)
        {
            Intent i = new Intent(this, typeof(OrderCheckoutPayForm));
            i.PutExtra("paramIsSelfService", _isSelfService);
            i.PutExtra("paramPhone", ePhone.Text);
            i.PutExtra("paramName", this.eName.GetText().Trim());
            if (!_isSelfService)
            {
                i.PutExtra("paramAddress", _address.Serialized());
                if (_terminal != null)
                    i.PutExtra("paramTerminal", _terminal.Serialized());
                i.PutExtra("paramIsTerminal", _terminal != null);
            }
            else
            {
                if (_terminalSelfService != null)
                    i.PutExtra("paramTerminal", _terminalSelfService.Serialized());
                i.PutExtra("paramIsTerminal", _terminalSelfService != null);
            }
            i.PutExtra("paramComment", _comm);
            i.PutExtra("paramPersonsCount", _person);
            i.PutExtra("paramIsManualDeliveryDate", _isManualDeliveryDate);
            // In "now" mode the date is recomputed at send time as now plus the duration, rounded
            // by RoundTo5Minute. The en-US culture keeps the string format independent of the
            // device locale.
            var deliveryDate = _isManualDeliveryDate ? _customOrderTime : DateTime.Now.AddMinutes(this._orderDurationInMinutes).RoundTo5Minute();
            i.PutExtra("paramDeliveryDate", deliveryDate.ToString(CultureInfo.GetCultureInfo("en-US")));
            i.PutExtra("paramDeliveryServiceProduct", JsonConvert.SerializeObject(_deliveryServiceProduct));
            i.PutExtra("paramServiceFeeProduct", JsonConvert.SerializeObject(_serviceFeeProduct));
            // Same amount as shown in lblSumPay: basket − discount + markup + service fee +
            // delivery fee, for example 50 − 5 + 0 + 2 + 3 = 50.
            i.PutExtra("paramSum", Convert.ToDouble(_sum - _discount + _markup + (_serviceFeeProduct?.ProductSum ?? 0) + (_deliveryServiceProduct?.ProductSum ?? 0)));
            i.PutExtra("paramPromoCodeApplied", _promoCodeApplied);
            // Google Pay data is passed only when the device check succeeded and the loyalty
            // result supplied both a gateway and a merchant id.
            if (_isReadyToGooglePay && _googlePayGateway.IsNotNull() && _googlePayMerchantId.IsNotNull())
            {
                i.PutExtra("paramGooglePayGateway", _googlePayGateway);
                i.PutExtra("paramGooglePayMerchantId", _googlePayMerchantId);
                i.PutExtra("paramOnlinePayTest", _onlinePayTest);
            }
            i.PutExtra("paramOnlinePaySubtypeAvailableList", _onlinePaySubtypeAvailableList.Serialized());
            i.PutExtra("paramCheckinResult", _checkinResult.Serialized());
            i.PutExtra("paramNoCall", this._isNoCall);
            i.PutExtra("paramIsSelfInside", this._isSelfInside);
            // Optional extras are sent only when their row is visible and ticked or filled; an
            // empty contactless note falls back to the standard contactless text.
            if (this.vContactless.IsVisible() && this._isContactless)
                i.PutExtra("paramContactlessDescription", string.IsNullOrEmpty(this.eContactless.Text?.Trim()) ? "Бесконтактная доставка" : this.eContactless.Text);
            if (this.vBookTable.IsVisible() && this.eBookTable.Text.IsNotNull())
                i.PutExtra("paramBookTable", this.eBookTable.Text?.Trim());
            if (this.vCustomCheckFirst.IsVisible() && _isCustomCheckFirst)
                i.PutExtra("paramCustomCheckFirst", this.eCustomCheckFirst.Text);
            // The second custom check is sent as the text of the boolean, which the preceding test
            // has just confirmed is true.
            if (this.vCustomCheckSecond.IsVisible() && _isCustomCheckSecond)
                i.PutExtra("paramCustomCheckSecond", _isCustomCheckSecond.ToString());
            StartActivityForResult(i, 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.right_to_left, 2130771980)?.ToBundle());
        }

        void ScrollGoDown()
        {
        }
        /// <summary>
        /// Routes results by request code and by the ResultFromActivity extra; any result that is
        /// not Ok, or has no data, is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode != Result.Ok || data == null)
            {
                return;
            }

            // Request code 1 is the contact picker; the picked row's "data1" column, the phone
            // number column of the contacts provider, is copied into the first custom-check field.
            if (requestCode == 1 && data.Data != null) //Выбор номера телефона из контактов
            {
                var cursor = ContentResolver?.Query(data.Data, null, null, null, null);
                if (cursor == null || cursor.Count <= 0)
                {
                    return;
                }

                cursor.MoveToFirst();
                String number = cursor.GetString(cursor.GetColumnIndexOrThrow("data1"));
                this.eCustomCheckFirst.Text = number;
                return;
            }

            // Other results identify themselves by ResultFromActivity rather than by request code.
            String resultFromActivity = data.GetStringExtra("ResultFromActivity");

            if (resultFromActivity == "Address" || resultFromActivity == "AddressList")
            {
                // A bad or missing address JSON is swallowed and the current address stays; a good
                // one goes through UpdateAddress, which also recalculates loyalty.
                String strAddr = data.GetStringExtra("paramAddress") ?? string.Empty;
                try
                {
                    UpdateAddress(JsonConvert.DeserializeObject<Address>(strAddr), true);
                }
                catch
                {

                }
            }
            else if (resultFromActivity == "TerminalList")
            {
                // On a bad terminal JSON the method returns without scrolling; otherwise the view
                // scrolls to the bottom after UpdateTerminal.
                String strTerm = data.GetStringExtra("paramTerminal") ?? string.Empty;
                try
                {
                    UpdateTerminal(JsonConvert.DeserializeObject<DeliveryTerminal>(strTerm));
                }
                catch
                {
                    return;
                }
                this.svMain.SmoothScrollTo(0, this.svMain.Height);
            }
            else if (resultFromActivity == "StreetList")
            {
                // The street list returns only a street, so a new Address is built from the stored
                // city and that street.
                String strStreet = data.GetStringExtra("paramStreet") ?? string.Empty;
                Street s;
                try
                {
                    s = strStreet.DeserializeJson<Street>();
                }
                catch
                {
                    s = null;
                }
                if (s == null) return;
                try
                {
                    UpdateAddress(new Address() { City = AppSettings.CityName, CityAlias = AppSettings.CityAlias, StreetId = s.Id, Street = s.Name }, true);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Finishes the activity with a slide-down transition; OnBackPressed does the same.
        /// </summary>
        void CloseForm()
        {
            this.Finish();
            this.SlideDownClose();
        }
        /// <summary>
        /// OnResume and OnStop drive _isFormVisible through OnResumeForm and OnStopForm, so
        /// deferred loyalty and profile updates are replayed on return.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            this.OnResumeForm();
        }
        protected override void OnStop()
        {
            base.OnStop();

            this.OnStopForm();
        }
        protected override void OnPause()
        {
            base.OnPause();

            // Keeps the typed comment while the basket is not empty; OnCreateViewAsync fills the
            // comment field from AppSettings.OrderComment next time.
            if (this.eComm != null && AppSettings.BasketCount > 0)
            {
                AppSettings.OrderComment = Extensions.ViewExtensions.GetText(this.eComm);
            }
        }
        /// <summary>
        /// Unsubscribes from the AppDelegate.Sender events so they no longer call into this
        /// activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            this.UnSubscribeEvent();
        }
        public override void OnBackPressed()
        {
            this.Finish();
            this.SlideDownClose();
        }

        /// <summary>
        /// Needs connectivity and a passing CheckForm, then builds _comm from the typed comment and
        /// the ticked options, joining parts with ". ". For example, "Ring twice" with the
        /// call-back option ticked becomes "Ring twice. Перезвоните мне"; with an empty comment the
        /// first part gets no separator.
        /// </summary>
        async void BtnNextClick(object sender, EventArgs a)
        {

            if (!Util.IsOnline(this))
            {
                Util.ToastShow("Отсутствует подключение", ToastLength.Short, this);
                return;
            }

            if (!await CheckForm())
            {
                return;
            }

            _comm = eComm.Text?.Trim() ?? "";

            if (this._isNoCall)
                this._comm += (_comm.IsNotNull() ? ". " : "") + this.lblNoCall.GetText();
            // For eat-in orders the configured eat-in text is added to the comment.
            if (this._isSelfService && this._isSelfInside)
                this._comm += (_comm.IsNotNull() ? ". " : "") + (this._isSelfInside ? this._configExternal.SelfServiceInsideText : "С+СОБОЙ");
            if (this.vCustomCheckFirst.IsVisible() && this._isCustomCheckFirst)
                this._comm += (_comm.IsNotNull() ? ". " : "") + this.lblCustomCheckFirst.GetText() + " " + this.eCustomCheckFirst.Text;
            if (this.vCustomCheckSecond.IsVisible() && this._isCustomCheckSecond)
                this._comm += (_comm.IsNotNull() ? ". " : "") + this.lblCustomCheckSecond.GetText();
            if (this.vContactless.IsVisible() && this._isContactless)
                this._comm += (_comm.IsNotNull() ? ". " : "") + (string.IsNullOrEmpty(this.eContactless.Text?.Trim()) ? "Бесконтактная доставка" : this.eContactless.Text);
            if (this.vBookTable.IsVisible() && this.eBookTable.GetText().IsNotNull())
                this._comm += (_comm.IsNotNull() ? ". " : "") + "№ стола " + this.eBookTable.GetText()?.Trim();
            // When the local menu revision needs an update and a warning text is configured, the
            // warning is shown once. Its OK opens the pay form, and the early return keeps the
            // form from opening twice.
            if (!_isShowNomenclatureRevisionWarning && _configExternal.NomenclatureRevisionWarning.IsNotNull() && AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.Nomenclature))
            {
                _isShowNomenclatureRevisionWarning = true;
                var dlg = new PopupSimpleDialog(this, "Обновление", _configExternal.NomenclatureRevisionWarning, "OK", "", "");
                dlg.OkClick -= () => { ShowOrderCheckoutPayForm(sender); };
                dlg.OkClick += () => { ShowOrderCheckoutPayForm(sender); };
                dlg.SetCancelable(false);
                dlg.Show();
                return;
            }

            ShowOrderCheckoutPayForm(sender);
        }

        /// <summary>
        /// Validates the form in sequence and stops at the first failure, showing a toast or dialog
        /// and returning false. Cheap field checks come first, then payment types (loaded from the
        /// database), manual time limits, working hours, product time windows and finally the
        /// optional server address check.
        /// </summary>
        async Task<Boolean> CheckForm()
        {
            if (string.IsNullOrEmpty(((TextView)this.eName).Text))
            {
                Util.ToastShow("Необходимо ввести имя получателя", ToastLength.Short, this);
                this.eName.SetFocus();
                return false;
            }
            else if (String.IsNullOrEmpty(ePhone.Text))
            {
                Util.ToastShow("Необходимо ввести телефон получателя", ToastLength.Short, this);
                ePhone.SetFocus();
                return false;
            }
            else if (ePhone.Text.Length < Convert.ToInt16("12") || ePhone.Text.Length > Convert.ToInt16("16"))
            {
                Util.ToastShow("Неверно введен номер телефона получателя", ToastLength.Short, this);
                ePhone.SetFocus();
                return false;
            }
            else if (!this._isSelfService && this._address == null)
            {
                Util.ToastShow("Необходимо ввести адрес доставки", ToastLength.Short, this);
                return false;
            }
            else if (this._isSelfService ? this._terminalSelfService == null : this._configExternal.CheckoutOrderShowAlwaysDeliveryTerminal && this._terminal == null)
            {
                Util.ToastShow(this._isSelfService ? "Необходимо выбрать точку для самовывоза" : "Необходимо выбрать место приготовления", ToastLength.Short, this);
                return false;
            }
            else if (this.vBookTable.IsVisible() && this.eBookTable.GetText().IsNull())
            {
                Util.ToastShow("Необходимо указать № стола", ToastLength.Short, this);
                return false;
            }

            // The order passes only if some payment type that is not the bonus wallet allows the
            // current order type, either through a null OrderTypeList (all types) or by listing
            // the type's lowercased enum name.
            this._paymentTypeList ??= await DatabaseHelper.GetPaymentTypeListAsync();
            if ((_paymentTypeList == null || _paymentTypeList.Count == 0) ||
                ((this._isSelfInside ? !this._paymentTypeList.Any(p => !p.IsBonusWallet && (p.OrderTypeList == null || p.OrderTypeList.Any(o => o == OrderTypeEnum.SelfInside.ToString().ToLower()))) :
                    (this._isSelfService ? !this._paymentTypeList.Any(p => !p.IsBonusWallet && (p.OrderTypeList == null || p.OrderTypeList.Any(o => o == OrderTypeEnum.SelfService.ToString().ToLower()))) :    //Самовывоз
                    !this._paymentTypeList.Any(p => !p.IsBonusWallet && (p.OrderTypeList == null || p.OrderTypeList.Any(o => o == OrderTypeEnum.Delivery.ToString().ToLower())))))))   //Доставка
            {
                Util.ToastShow("Отсутствуют доступные типы оплаты. Выберите другой тип заказа", ToastLength.Short, this);
                return false;
            }

            if (this._isManualDeliveryDate)
            {
                // A manual time must be at least now plus the duration, rounded by RoundTo5Minute;
                // otherwise DialogMinTimeShow offers to set the minimum.
                var deliveryDuration = DateTime.Now.AddMinutes(_orderDurationInMinutes).RoundTo5Minute();
                if (_customOrderTime < deliveryDuration)
                {
                    DialogMinTimeShow(this._isSelfService ? $"Минимальное время приготовления {$"{this._orderDurationInMinutes} {"мин"}"}. Установить минимальное время?" : $"Минимальное время приготовления и доставки {$"{this._orderDurationInMinutes} {"мин"}"}. Установить минимальное время?");
                    return false;
                }

                // The latest accepted moment is the start of day PreorderDeliveryMaxDay + 1 after
                // today. With 3, an order at 23:55 on the third day after today passes, while one
                // later than midnight into the fourth day is rejected.
                var maxDate = DateTime.Now.Date.AddDays(_configExternal.PreorderDeliveryMaxDay);
                if (_customOrderTime > maxDate.AddDays(1))
                {
                    Util.ToastShow($"Заказ можно оформить максимум за {_configExternal.PreorderDeliveryMaxDay} дн от текущей даты", ToastLength.Short, this);
                    return false;
                }
            }

            // Working hours come from the chosen terminal for the order time, or from an average
            // over the loaded terminals when no terminal is chosen or the chosen one returns no
            // entry.
            if (this._configExternal.CheckWorkTimeBeforeSend)
            {
                OpeningHour openingHour = null;

                if ((this._isSelfService ? this._terminalSelfService : this._terminal) != null)
                    openingHour = (this._isSelfService ? this._terminalSelfService : this._terminal).OpeningHour(this._customOrderTime);
                if (openingHour == null || (_isSelfService ? _terminalSelfService : _terminal) == null)
                    openingHour = DeliveryTerminal.GetOpenHourAverage(_terminalList, _customOrderTime);

                if (openingHour != null)
                {
                    if (openingHour.Closed)
                    {
                        Util.ToastShow("К сожалению в указанное время заведение не работает", ToastLength.Short, this);
                        return false;
                    }

                    if (!openingHour.AllDay)
                    {
                        int min1 = openingHour.From;
                        int max1 = openingHour.To;
                        // min2 is the order time in minutes since midnight. Hours past midnight
                        // are stored as To above 1440, so a second test adds a day. With From 600
                        // and To 1500, 01:00 gives 60, which is before From, but 60 + 1440 = 1500
                        // still fits; 01:30 gives 1530 and is rejected.
                        double min2 = (_customOrderTime - _customOrderTime.Date).TotalMinutes;
                        if (min2 < min1 || min2 > max1)
                        {
                            if (min2 + 1440 < min1 || min2 + 1440 > max1) //Ночная смена
                            {
                                Util.ToastShow("К сожалению в указанное время заведение не работает", ToastLength.Short, this);
                                return false;
                            }
                        }
                    }
                }
            }

            // A ticked first custom check requires its phone field to be filled.
            if (this._isCustomCheckFirst && this.eCustomCheckFirst.Text.IsNull())
            {
                Util.ToastShow("Необходимо заполнить номер телефона друга, порекомендовавшего Вам Vitaro", ToastLength.Short, this);
                this.eCustomCheckFirst.SetFocus();
                return false;
            }

            //Проверка ответа от локтал
            var loyalty = AppSettings.GetOrderLoyalty()?.Response;

            // A problem text in the cached loyalty check blocks sending and is shown in a dialog.
            if (loyalty?.CheckCreateOrderResult?.Problem?.IsNotNull() == true)
            {
                this.OrderSendMessageShow(loyalty.CheckCreateOrderResult?.Problem);
                return false;
            }

            // Products limited to certain order times are checked against
            // _customOrderTimeWithoutDeliveryDuration. Sorting by reject message groups products
            // that share a message: if A and B share message M1 and C has M2, the text becomes
            // "M1\n(A, B)\n\nM2\n(C)".
            if (_basketList == null || _basketList.Count == 0)
                _basketList = await DatabaseHelper.GetBasketListAsync();
            var orderTimeBasketList = this._basketList?.Where(b => b.ItemType == BasketItemType.Product && 
                                                            (b.Product?.OrderTimeAvailable?.Count ?? 0) > 0)
                                               .OrderBy(b => b.Product.OrderTimeRejectMessage).ToList();
            if (orderTimeBasketList?.Count > 0)
            {
                string result = string.Empty;
                string prevTimeRejectMessage = string.Empty;

                foreach (Basket b in orderTimeBasketList)
                {
                    if (b.ItemType == BasketItemType.Product)
                    {
                        if (b.Product?.OrderTimeAvailable?.Count > 0 && !b.Product.IsOrderTimeAvailable(_customOrderTimeWithoutDeliveryDuration))
                        {
                            string timeAvailableStr = b.Product.GetOrderTimeAvailableStr(this._customOrderTimeWithoutDeliveryDuration);
                            // Products that are unavailable altogether get a fixed text instead of
                            // their formatted reject message.
                            var timeRejectMessage = timeAvailableStr == "недоступно" ? "Недоступно на данный момент" : b.Product.OrderTimeRejectMessage.ToFormat(timeAvailableStr);
                            bool flag = timeRejectMessage != prevTimeRejectMessage;
                            if (flag)
                            {
                                result += (result.IsNotNull() ? ")\n\n" : "") + timeRejectMessage + "\n";
                                prevTimeRejectMessage = timeRejectMessage;
                            }
                            result += (flag ? "(" : ", ") + b.Product.Name;
                        }
                    }
                }

                if (result.IsNotNull())
                {
                    result += ")";
                    OrderSendMessageShow(result);
                    return false;
                }
            }

            // Optional server check of the delivery address. A null response lets the order
            // through, while an error code or an empty allowed-items list blocks it. The finally
            // block hides the busy overlay even when the call throws.
            if (_configExternal.CheckOrderAddressBeforeSend && !_isSelfService && _address != null)
            {
                ShowBusy();
                try
                {
                    var checkAddressResponse = await ApiDeliveryWorker.CheckAddressAsync(_address);
                    if (checkAddressResponse != null)
                    {
                        if (checkAddressResponse.ErrorCode != ErrorCode.Success || checkAddressResponse.AllowedItems == null || checkAddressResponse.AllowedItems.Count == 0)
                        {
                            OrderSendMessageShow(checkAddressResponse.DisplayMessage.IsNotNull() ? checkAddressResponse.DisplayMessage : "Заказ не может быть доставлен по указанному адресу");
                            return false;
                        }
                    }
                }
                finally
                {
                    HideBusy();
                }
            }

            return true;
        }
        /// <summary>
        /// Shows a non-cancelable dialog with the message; empty messages are ignored.
        /// </summary>
        void OrderSendMessageShow(string message)
        {
            if (message.IsNull())
                return;

            var dlg = new PopupSimpleDialog(this, "Отправка заказа", message, "OK", "", "");
            dlg.SetCancelable(false);
            dlg.Show();
        }

        /// <summary>
        /// Rebuilds the totals from a loyalty result, or from the cached
        /// AppSettings.GetOrderLoyalty result when null. It first clears all sum labels and derived
        /// fields, then follows CalculateOrderLoyaltyStatus: Processing shows the spinner and
        /// disables Next, while Success and Error apply the available result and re-enable Next.
        /// Without a status only the reset and the promo button refresh happen.
        /// </summary>
        async Task UpdateLoyaltyAsync(CheckinAndCheckCreateOrderResult loyalty)
        {
            var status = AppDelegate.Sender?.CalculateOrderLoyaltyStatus;
            this.lblSumTitle.SetHidden();
            this.lblSum.SetHidden();
            this.lblSumWithDiscount.SetHidden();
            this.lblSumDiscountTitle.SetHidden();
            this.lblSumDiscount.SetHidden();
            this.lblSumMarkupTitle.SetHidden();
            this.lblSumMarkup.SetHidden();
            this.lblServiceFeeTitle.SetHidden();
            this.lblServiceFee.SetHidden();
            this.lblPromoCodeApplied.SetHidden();
            this.lblSumDeliveryTitle.SetHidden();
            this.lblSumDelivery.SetHidden();
            this.lblSumPayTitle.SetVisible();
            this.lblSumPay.SetHidden();
            _googlePayGateway = null;
            _googlePayMerchantId = null;
            _promoCode = AppSettings.PromoCode;
            this.btnPromoCode.SetHidden();
            _checkinResult = null;
            _discount = 0;
            _markup = 0;
            _promoCodeApplied = false;
            _deliveryServiceProduct = null;
            _serviceFeeProduct = null;

            if (status.HasValue)
            {
                switch (status.GetValueOrDefault())
                {
                    case AppProcessStatusType.Processing:
                        {
                            pbUpdateLoyalty.SetColor(AppColor.FormText);
                            pbUpdateLoyalty.StartProgressBar();
                            pbUpdateLoyalty.SetVisible();
                            btnUpdateLoyalty.SetHidden();
                            pbUpdateLoyalty.SetVisible();
                            // Next stays disabled while a calculation runs, so an order cannot be
                            // sent with totals that are still being recalculated.
                            btnSendOrder.Alpha = 0.5f;
                            btnSendOrder.SetEnabled(false);
                        }
                        break;
                    // Error shares the Success path and uses whatever result is available; the
                    // only difference is the refresh button shown below.
                    case AppProcessStatusType.Success:
                    case AppProcessStatusType.Error:
                        {
                            pbUpdateLoyalty.StopProgressBar();
                            pbUpdateLoyalty.SetHidden();
                            _sum = AppSettings.BasketSum;

                            loyalty ??= AppSettings.GetOrderLoyalty()?.Response;

                            if (loyalty != null && loyalty.CheckinResult != null)
                            {
                                this._checkinResult = loyalty.CheckinResult;
                                if (_basketList == null || _basketList.Count == 0)
                                    _basketList = await DatabaseHelper.GetBasketListAsync();

                                this._promoCodeApplied = false;
                                decimal promoCodeDiscount = 0;

                                this.lblPromoCodeApplied.SetHidden();
                                // If the user entered a promo code but the result carries none,
                                // the "not found" label is shown; a returned code marks the promo
                                // as applied, and its discount is floored to _decimalPlaces.
                                if (AppSettings.PromoCode.IsNotNull())
                                {
                                    if (loyalty.CheckinResult.PromoCode.IsNull())
                                    {
                                        this.lblPromoCodeApplied.SetVisible();
                                        this.lblPromoCodeApplied.SetText("Промокод не найден");
                                        this.lblPromoCodeApplied.SetTextColor(!AppColor.DiscountListView.IsTransparent()? AppColor.DiscountListView : AppColor.Discount);
                                    }
                                    else
                                    {
                                        this._promoCodeApplied = true;
                                        promoCodeDiscount = loyalty.CheckinResult.DiscountSumByPromoCode.RoundFloor(_decimalPlaces);
                                        if (promoCodeDiscount.Equals(0))
                                        {
                                            this.lblPromoCodeApplied.SetVisible();
                                            this.lblPromoCodeApplied.SetText("Промокод применен");
                                            this.lblPromoCodeApplied.SetTextColor(AppColor.FormTextListView);
                                        }
                                    }
                                }

                                // Discount and markup lines come from
                                // BasketForm.GetDiscountMarkupInfo over the program results, the
                                // basket and the promo discount; each line appears only when its
                                // sum is positive.
                                var info = BasketForm.GetDiscountMarkupInfo(loyalty.CheckinResult.LoyaltyResult.ProgramResults, this._basketList ?? new List<Basket>(), this._configExternal.BonusDecimalPlaces, this._configExternal.LoyaltyDiscountNameVisible, promoCodeDiscount);
                                this.lblSumDiscountTitle.SetVisible(info.DiscountSum > 0);
                                this.lblSumDiscountTitle.SetText(info.DiscountTitle);
                                this.lblSumDiscount.SetVisible(this.lblSumDiscountTitle.IsVisible());
                                this.lblSumDiscount.SetText(info.DiscountSumStr);
                                this.lblSumMarkupTitle.SetVisible(info.MarkupSum > 0);
                                this.lblSumMarkupTitle.SetText(info.MarkupTitle);
                                this.lblSumMarkup.SetVisible(this.lblSumMarkupTitle.IsVisible());
                                this.lblSumMarkup.SetText(info.MarkupSumStr);
                                this._discount = info.DiscountSum;
                                this._markup = info.MarkupSum;
                            }

                            // Service-fee and delivery-fee lines appear only for positive amounts;
                            // their products are kept for the total and the pay form.
                            if (loyalty?.CheckCreateOrderResult?.ServiceFeeProductInfo?.ProductSum > 0)
                            {
                                _serviceFeeProduct = loyalty.CheckCreateOrderResult.ServiceFeeProductInfo;
                                lblServiceFee.SetVisible(loyalty.CheckCreateOrderResult.ServiceFeeProductInfo.ProductSum > 0);
                                lblServiceFeeTitle.SetVisible(lblServiceFee.IsVisible());
                                lblServiceFee.SetText(loyalty.CheckCreateOrderResult.ServiceFeeProductInfo.ProductSum.ToCurrencyStr());
                                lblServiceFeeTitle.SetText(loyalty.CheckCreateOrderResult.ServiceFeeProductInfo.ProductName);
                            }

                            if (loyalty?.CheckCreateOrderResult?.DeliveryServiceProductInfo is { ProductSum: > 0 })
                            {
                                _deliveryServiceProduct = loyalty.CheckCreateOrderResult.DeliveryServiceProductInfo;
                                lblSumDelivery.SetVisible(_deliveryServiceProduct.ProductSum > 0);
                                lblSumDeliveryTitle.SetVisible(lblSumDelivery.IsVisible());
                                lblSumDelivery.SetText(_deliveryServiceProduct.ProductSum.ToCurrencyStr());
                            }

                            // For delivery, the kitchen follows the server: the restriction's
                            // terminal id is looked up in _terminalList. Without an id, the pickup
                            // terminal is used when CheckoutOrderShowAlwaysDeliveryTerminal is
                            // set, and null otherwise. Takeaway and eat-in keep their terminal.
                            if (loyalty?.CheckCreateOrderResult?.DeliveryRestriction?.DeliveryTerminalId != null)
                            {
                                if (!this._isSelfService)
                                {
                                    _terminal = _terminalList?.Find(x => x.Id == loyalty.CheckCreateOrderResult.DeliveryRestriction.DeliveryTerminalId);
                                }
                            }
                            else
                            {
                                if (!this._isSelfService)
                                {
                                    _terminal = _configExternal.CheckoutOrderShowAlwaysDeliveryTerminal ? _terminalSelfService : null;
                                }
                            }

                            // The duration comes from the delivery restriction, falling back to
                            // the configured maximum for the current mode.
                            if (loyalty?.CheckCreateOrderResult?.DeliveryRestriction != null)
                                this._orderDurationInMinutes = loyalty.CheckCreateOrderResult.DeliveryRestriction.DeliveryDurationInMinutes;
                            else
                                this._orderDurationInMinutes = this._isSelfService ? AppSettings.SelfServiceDurationInMinuteMax : AppSettings.DeliveryDurationInMinuteMax;
                            lblCheckCreateMessage.SetHidden();
                            _googlePayGateway = loyalty?.CheckCreateOrderResult?.GooglePayGateway;
                            _googlePayMerchantId = loyalty?.CheckCreateOrderResult?.GooglePayMerchantId;
                            _onlinePaySubtypeAvailableList = loyalty?.CheckCreateOrderResult?.OnlinePaySubtypeAvailableList;
                            _onlinePayTest = loyalty?.CheckCreateOrderResult?.OnlinePayTest ?? false;

                            // In "now" mode the displayed time is refreshed as now plus the
                            // duration. The date shows "Сегодня" unless rounding crosses midnight;
                            // for example, 23:40 plus 45 minutes lands after midnight and the
                            // label switches to dd.MM.yyyy.
                            if (!this._isManualDeliveryDate)
                            {
                                _customOrderTimeWithoutDeliveryDuration = DateTime.Now;
                                var date = this._customOrderTimeWithoutDeliveryDuration.AddMinutes(this._orderDurationInMinutes).RoundTo5Minute();
                                var s = date.Date > this._customOrderTimeWithoutDeliveryDuration.Date ? date.Date.ToString("dd.MM.yyyy") : "Сегодня";
                                btnDate.SetText(s);
                                btnTime.SetText(date.ToString("HH:mm"));
                                this._customOrderTime = date;
                            }

                            // The pre-discount sum is shown only when some adjustment line is
                            // visible; the payable amount is sum − discount + markup + fees.
                            this.lblSumWithDiscount.SetVisible(this.lblSumDiscount.IsVisible() || this.lblSumMarkup.IsVisible() || this.lblServiceFee.IsVisible() || this.lblSumDelivery.IsVisible());
                            this.lblSumWithDiscount.SetText(_sum.ToCurrencyStr());
                            Util.SetTextColor(AppColor.Gray, this.lblSumTitle, this.lblSumWithDiscount);
                            this.lblSumTitle.SetVisible(this.lblSumWithDiscount.IsVisible());
                            this.lblSum.SetHidden();
                            this.lblSumPay.SetVisible();
                            this.lblSumPay.SetText((_sum - _discount + _markup + (_serviceFeeProduct?.ProductSum ?? 0) + (_deliveryServiceProduct?.ProductSum ?? 0)).ToCurrencyStr());

                            // The refresh button appears only after a failed calculation.
                            btnUpdateLoyalty.SetVisible(status == AppProcessStatusType.Error);
                            btnSendOrder.Alpha = 1.0f;
                            btnSendOrder.SetEnabled(true);
                        }
                        break;
                }
            }

            SetPromoCodeButton(_promoCode);
        }

        /// <summary>
        /// Second phase of creation. It loads active terminals, subscribes to the sender's events,
        /// sets texts, fonts and colours, restores name, phone and comment, sets the initial times,
        /// picks the order type and shows the cached loyalty result.
        /// </summary>
        async Task OnCreateViewAsync()
        {
            var termIdList = AppSettings.TerminalIdActiveList;

            _orderDateIsChange = _configExternal.OrderDateIsChange;
            if(termIdList != null)
            {
                // Keeps the database terminals whose id is in the active id list; ids with no
                // terminal in the database drop out.
                _terminalList = (from ta in DatabaseHelper.GetTerminalList()
                                 join t in termIdList on ta.Id equals t
                                 select ta).ToList();
            }
            if (_terminalList != null)
            {
                if (!_terminalList.Any(x => x.OrderDateIsChange))
                    _orderDateIsChange = false;
            }

            // Subscribing also marks the form visible, before OnCreate returns, so the first
            // OnResume finds the flag already set and replays nothing.
            SubscribeEvent();

            this.imgCaptionBG.SetVisible(AppConfig.CaptionImageBG);
            SetFormTitle("Оформление".ToUpper(AppConfig.CaptionTextUpper));
            this.btnPromoCode.SetText("Промокод".ToUpper());
            this.btnSendOrder.SetText("Далее".ToUpper());
            this.eName.SetHint("Имя*");
            this.ePhone.SetHint("375**********");
            this.lblIsSelfServiceOnlyMarker.SetText("Отсутствуют доступные типы заказа");
            this.lblAddressCaption.SetText("Адрес доставки".ToUpper(AppConfig.FieldCaptionTextUpper));
            this.btnDeliveryInfo.SetText("Информация о доставке");
            this.lblAddressName.SetText("Адрес не выбран");
            this.lblAddressDetail.SetText("Нажмите для выбора адреса");

            _defTerminalCaption = "Где забрать";
            this.lblTerminalCaption.SetText(_defTerminalCaption.ToUpper(AppConfig.FieldCaptionTextUpper));
            this.lblTerminalName.SetText("Точка самовывоза не выбрана");
            _defTerminalName = this.lblTerminalName.Text;
            this.lblTerminalDetail.SetText("Нажмите для выбора точки самовывоза");
            _defTerminalDetail = this.lblTerminalDetail.Text;

            this.lblCustomCheckFirst.SetText("Vitaro мне порекомендовал друг");
            this.eCustomCheckFirst.SetHint("Телефон*");
            this.lblCustomCheckSecond.SetText("Мне нужен комплект столовых приборов");
            this.lblContactless.SetText("Бесконтактная доставка");
            this.eContactless.SetHint("Укажите где оставить (не обязательно)");

            this.btnTime.SetText("Сейчас");
            this.btnDate.SetText("Сегодня");
            this.lblPersonCaption.SetText("Сколько вас".ToUpper(AppConfig.FieldCaptionTextUpper));
            this.lblBookTableCaption.SetText("№ стола".ToUpper(AppConfig.FieldCaptionTextUpper));
            this.lblCommentCaption.SetText("Комментарий".ToUpper(AppConfig.FieldCaptionTextUpper));
            this.lblNoCall.SetText("Перезвоните мне");

            this.lblSumTitle.SetText("Сумма заказа");
            this.lblSumDiscountTitle.SetText("Скидка");
            this.lblSumMarkupTitle.SetText("Сервисный сбор");
            this.lblPromoCodeApplied.SetText("Промокод применен");
            this.lblSumDeliveryTitle.SetText("Стоимость доставки");
            this.lblSumPayTitle.SetText("Итого к оплате".ToUpper());
            this.btnUpdateLoyalty.SetText("Обновить".ToUpper());
            Util.SetTextFont(AppConfig.FontSizeLarge, this.lblSumTitle);
            Util.SetTextFont(AppConfig.PriceTextFont, AppConfig.FontSizeLarge, this.lblSum, this.lblSumWithDiscount);
            Util.SetTextFont(AppConfig.FontSizeSmall, this.lblSumDiscountTitle, this.lblSumMarkupTitle, this.lblPromoCodeApplied);
            Util.SetTextFont(AppConfig.PriceTextFont, AppConfig.FontSizeSmall, this.lblSumDiscount, this.lblSumMarkup, this.lblSumDelivery);
            Util.SetTextFont(AppConfig.FontSizeMedium, this.lblSumDeliveryTitle);
            Util.SetTextFont(AppConfig.PriceTextFont, AppConfig.FontSizeMedium, this.lblSumDelivery);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, this.lblSumPayTitle);
            Util.SetTextFontBold(AppConfig.PriceTextFont, AppConfig.FontSizeLarge, this.lblSumPay);
            Util.SetTextFont(AppConfig.FontSizeButtonListCell, this.btnUpdateLoyalty, this.btnPromoCode);
            Util.SetTextFont(AppConfig.FontSizeSmall, this.btnDeliveryInfo);
            Util.SetTextColor(AppColor.FormText, this.lblSumTitle);
            Util.SetTextColor(AppColor.Discount, this.lblSumWithDiscount, this.lblSumDiscountTitle, this.lblSumDiscount);
            Util.SetTextColor(AppColor.FormText, this.lblPerson, this.lblSumMarkupTitle, this.lblSumMarkup, this.lblSumDeliveryTitle, this.lblSumDelivery, this.lblSumPayTitle, this.lblSumPay);

            this.lblServiceFeeTitle.SetHidden();
            this.lblServiceFee.SetHidden();
            this.lblSumDeliveryTitle.SetHidden();
            this.lblSumDelivery.SetHidden();

            this.btnDeliveryInfo.SetVisible(this._configExternal.DeliveryInfoUrl.IsNotNull());

            if (AppSettings.OwnerName.IsNotNull())
                this.eName.SetText(AppSettings.OwnerName);
            // Without a stored phone the field starts with "+375"; the TextChanged handler keeps a
            // single leading "+".
            this.ePhone.SetText(AppSettings.OwnerPhone.IsNotNull() ? AppSettings.OwnerPhone : "+375");
            this.eComm.SetText(AppSettings.OrderComment);

            this.vTime.SetVisible(!this._configExternal.OrderDateTimeHidden);           

            this.vNoCall.SetVisible(!this._configExternal.NoCallLayoutHidden);
            this._isNoCall = _configExternal.NoCallLayoutDefault;
            if (this.vNoCall.IsVisible())
                this.imgNoCall.SetImage(this._isNoCall ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);

            this.lblIsSelfServiceOnlyMarker.SetHidden();

            this._customOrderTimeWithoutDeliveryDuration = DateTime.Now;
            // Initial duration: the delivery maximum when no order type is active, otherwise the
            // cached loyalty restriction's duration with the same fallback.
            this._orderDurationInMinutes = AppSettings.OrderTypeActive switch
            {
                OrderTypeEnum.None => AppSettings.DeliveryDurationInMinuteMax,
                _ => AppSettings.GetOrderLoyalty()?.Response?.CheckCreateOrderResult?.DeliveryRestriction?.DeliveryDurationInMinutes ?? AppSettings.DeliveryDurationInMinuteMax
            };

            this._customOrderTime = this._customOrderTimeWithoutDeliveryDuration.AddMinutes(this._orderDurationInMinutes).RoundTo5Minute();

            this.pbUpdateLoyalty.SetHidden();

            // The click handlers it calls may already request a loyalty recalculation; for
            // example, selecting takeaway first counts as a change from the delivery default of
            // the flags.
            this.InitDeliveryTypeSwitcher();

            this.llPerson.SetVisible(!_configExternal.PersonCountHidden);
            // The 1..30 bounds match BtnMinusClick and BtnPlusClick.
            this.btnMinus.SetEnabled(this._person > 1);
            this.btnPlus.SetEnabled(this._person < 30);

            this.vCustomCheckFirst.SetHidden();
            this.eCustomCheckFirst.SetHidden();
            this.btnShowContactList.SetVisible(this.eCustomCheckFirst.IsVisible());
            this.vCustomCheckSecond.SetVisible(this._configExternal.NeedCutleryVisible);
            this._isCustomCheckSecond = _configExternal.NeedCutleryDefault;
            if (this.vCustomCheckFirst.IsVisible())
                this.imgCustomCheckFirst.SetImage(Util.ResourceCheckButtonOff);
            if (this.vCustomCheckSecond.IsVisible())
                this.imgCustomCheckSecond.SetImage(this._isCustomCheckSecond ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
            // The contactless option needs delivery to be offered and not hidden by the config;
            // BtnDeliveryClick applies the same rule again.
            this.vContactless.SetVisible(_orderTypeList.Any(x => x == OrderTypeEnum.Delivery) && !this._configExternal.ContactlessDeliveryHidden);
            this.eContactless.SetHidden();

            _decimalPlaces = _configExternal.BonusDecimalPlaces;

            // With a required order type, the address row stays editable only when no type is
            // active or no address is saved, and the terminal row only when no type is active; a
            // locked row loses its arrow and hint.
            if (_configExternal.OrderTypeRequired)
            {
                this.btnAddress.SetEnabled(AppSettings.OrderTypeActive == OrderTypeEnum.None || AppSettings.AddressId == Guid.Empty || AppSettings.AddressName.IsNull());
                this.btnTerminal.SetEnabled(AppSettings.OrderTypeActive == OrderTypeEnum.None);

                this.imgAddress.SetVisible(this.btnAddress.IsEnabled(), true);
                this.lblAddressDetail.SetVisible(this.imgAddress.IsVisible(), false);
                this.imgTerminal.SetVisible(this.btnTerminal.IsEnabled(), true);
                this.lblTerminalDetail.SetVisible(this.imgTerminal.IsVisible(), false);
            }

            // Shows the cached loyalty result at once; fresh results arrive later through
            // UpdateLoyaltyIfNeeded.
            await UpdateLoyaltyAsync(null);

            // Sends the checkout metric with phone and sum when the bonus system is active and the
            // config asks for it.
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListCheckoutOrder)
                Metrics.EventCheckoutOrder(AppSettings.OwnerPhone, _sum);
        }
        /// <summary>
        /// Switches to delivery: it shows the address block and, when configured, the kitchen row,
        /// and hides the table row. A saved address may be loaded without its own recalculation. A
        /// recalculation is requested only when coming from takeaway or eat-in, and includes the
        /// time in manual mode.
        /// </summary>
        async void BtnDeliveryClick(object sender, EventArgs e)
        {
            var change = this._isSelfService;

            _isSelfService = _isSelfInside = false;
            BtnDeliverySelected(true);
            BtnSelfServiceSelected(false);
            BtnSelfInsideSelected(false);
            vAddress.SetVisible(true);
            if (_configExternal.CheckoutOrderShowAlwaysDeliveryTerminal)
            {
                vTerminal.SetVisible(true);
                lblTerminalCaption.SetText("Откуда привезти".ToUpper(AppConfig.FieldCaptionTextUpper));
                if (_terminal == null)
                {
                    this.lblTerminalName.SetText("Место приготовления не выбрано");
                    this.lblTerminalDetail.SetText("Нажмите для выбора места приготовления");
                }
                Util.SetTextColor(_terminal == null ? AppColor.WarningText : AppColor.FormText, lblTerminalName);
            }
            else
            {
                vTerminal.SetHidden();
            }
            vBookTable.SetHidden();
            vContactless.SetVisible(_orderTypeList.Any(x => x == OrderTypeEnum.Delivery) && !this._configExternal.ContactlessDeliveryHidden);

            // Restores the last used address only if none is chosen yet and both the saved id and
            // the saved name are set.
            if (this._address == null && AppSettings.AddressId != Guid.Empty && AppSettings.AddressName.IsNotNull())
            {
                Address a = await DatabaseHelper.GetAddressAsync(AppSettings.AddressId);
                if (a != null)
                {
                    lblAddressName.SetText(AppSettings.AddressName);
                    Util.SetTextColor(AppColor.FormText, lblAddressName);

                    this.UpdateAddress(a, false, false);
                }
            }
            Util.SetTextColor(_address == null ? AppColor.WarningText : AppColor.FormText, lblAddressName);

            if (change)
            {
                // _isSelfService was just cleared, so this yields 1; elsewhere the same expression
                // gives 3 for eat-in and 2 for takeaway.
                var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
                if (!_isManualDeliveryDate)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: this._address, deliveryTerminalId: this._terminal?.Id, deliveryGroupName: this._terminal?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: this._address, deliveryTerminalId: this._terminal?.Id, deliveryDateTime: this._customOrderTime, deliveryGroupName: this._terminal?.DeliveryGroupName);
            }
        }

        /// <summary>
        /// Switches to takeaway. Coming from delivery or eat-in counts as a change, which requests
        /// a recalculation for the pickup terminal; the type is computed after
        /// BtnSelfServiceAndInside has set _isSelfService.
        /// </summary>
        void BtnSelfServiceClick(object sender, EventArgs e)
        {
            bool change = this._isSelfService == false || this._isSelfInside == true;
            _isSelfInside = false;
            BtnSelfServiceSelected(true);
            BtnDeliverySelected(false);
            BtnSelfInsideSelected(false);
            BtnSelfServiceAndInside();
            vBookTable.SetHidden();
            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (change)
            {
                if (!_isManualDeliveryDate)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryDateTime: this._customOrderTime, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
            }
            vContactless.SetHidden();
        }
        /// <summary>
        /// Switches to eat-in. The table-number row follows the chosen pickup terminal's
        /// IsSelfInsideBookTable or, without a terminal, the config default.
        /// </summary>
        void BtnSelfInsideClick(object sender, EventArgs e)
        {
            bool change = this._isSelfService == false || this._isSelfInside == false;
            _isSelfInside = true;
            BtnSelfInsideSelected(true);
            BtnDeliverySelected(false);
            BtnSelfServiceSelected(false);
            BtnSelfServiceAndInside();
            vBookTable.SetVisible(_isSelfInside ? (_terminalSelfService == null ? _configExternal.SelfInsideBookTableVisible : _terminalSelfService.IsSelfInsideBookTable) : false, true);
            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (change)
            {
                if (!_isManualDeliveryDate)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryDateTime: this._customOrderTime, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
            }
            vContactless.SetHidden();
        }

        /// <summary>
        /// Shared part of takeaway and eat-in: sets _isSelfService and shows the terminal row
        /// instead of the address. Callers set _isSelfInside first because the caption depends on
        /// it. With a required pickup or eat-in type, the first loaded terminal is selected
        /// automatically through UpdateTerminal, which recalculates loyalty.
        /// </summary>
        void BtnSelfServiceAndInside()
        {
            _isSelfService = true;
            BtnDeliverySelected(false);
            vTerminal.SetVisible(true);
            vAddress.SetHidden();

            if (_configExternal.OrderTypeRequired)
                if (AppSettings.OrderTypeActive == OrderTypeEnum.SelfService || AppSettings.OrderTypeActive == OrderTypeEnum.SelfInside)
                    UpdateTerminal(this._terminalList?.FirstOrDefault());

            lblTerminalCaption.SetText((_isSelfInside ? _configExternal.SelfServiceInsideText : _defTerminalCaption)?.ToUpper(AppConfig.FieldCaptionTextUpper));
            if (_terminalSelfService == null)
            {
                lblTerminalName.SetText(_defTerminalName);
                lblTerminalDetail.SetText(_defTerminalDetail);
            }
            Util.SetTextColor(_terminalSelfService == null ? AppColor.WarningText : AppColor.FormText, lblTerminalName);
        }
        /// <summary>
        /// Back to "now" mode; a recalculation happens only when leaving manual mode through a real
        /// click, that is, when e is not null.
        /// </summary>
        void BtnTimeNowClick(object sender, EventArgs e)
        {
            var change = _isManualDeliveryDate;
            _isManualDeliveryDate = false;
            BtnTimeNowSelected();

            if (!change || e == null)
                return;

            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (this._isSelfService)
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: this._terminalSelfService?.Id, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
            else
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: this._terminal?.Id, deliveryGroupName: this._terminal?.DeliveryGroupName);
        }
        /// <summary>
        /// Only unlocks the pickers; the loyalty recalculation waits until a time or date is
        /// actually chosen.
        /// </summary>
        void BtnTimeManualClick(object sender, EventArgs e)
        {
            this._isManualDeliveryDate = true;
            BtnTimeManualSelected();
        }

        /// <summary>
        /// Recalculates loyalty for the current state: the address only for delivery, the terminal
        /// chosen by mode, and the time only in manual mode. It is also invoked by UpdatePromoCode.
        /// </summary>
        void BtnUpdateLoyaltyClick(object sender, EventArgs a)
        {
            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (!_isManualDeliveryDate)
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: !this._isSelfService ? _address : null, deliveryTerminalId: (this._isSelfService ? _terminalSelfService : _terminal)?.Id, deliveryGroupName: (this._isSelfService ? _terminalSelfService : _terminal)?.DeliveryGroupName);
            else
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: !this._isSelfService ? _address : null, deliveryTerminalId: (this._isSelfService ? _terminalSelfService : _terminal)?.Id, deliveryDateTime: this._customOrderTime, deliveryGroupName: (this._isSelfService ? _terminalSelfService : _terminal)?.DeliveryGroupName);
        }

        /// <summary>
        /// Applies a chosen address. With an empty basket it opens the product groups instead and
        /// stores nothing. Otherwise it stores the address, remembers its id and name in
        /// AppSettings for next time and, unless isUpdateLoyalty is false, recalculates loyalty.
        /// </summary>
        void UpdateAddress(Address addr, bool isScroll = true, bool isUpdateLoyalty = true)
        {
            if (addr == null)
            {
                return;
            }

            if (AppSettings.BasketCount == 0)
            {
                this.ShowGroupListForm();
                return;
            }

            _address = addr;
            lblAddressName.SetText(_address.Name);
            Util.SetTextColor(_address == null ? AppColor.WarningText : AppColor.FormText, lblAddressName);
            AppSettings.AddressId = new Guid(addr.LocalId.ToString());
            AppSettings.AddressName = addr.GetName(true, true);

            if (isScroll)
                ScrollGoDown();
            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (isUpdateLoyalty)
            {
                if (!_isManualDeliveryDate)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: _terminal?.Id, deliveryGroupName: _terminal?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: _terminal?.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: _terminal?.DeliveryGroupName);
            }
        }

        /// <summary>
        /// Applies a chosen terminal to the field or fields for the current mode, shows its address
        /// (or its name when the address is empty), updates the table row for eat-in and requests a
        /// recalculation with this terminal.
        /// </summary>
        void UpdateTerminal(DeliveryTerminal term, bool isScroll = true)
        {
            if (term == null)
                return;

            if (_configExternal.CheckoutOrderShowAlwaysDeliveryTerminal)
                _terminal = _terminalSelfService = term;
            else if (this._isSelfService)
                _terminalSelfService = term;
            else
                _terminal = term;

            lblTerminalName.SetText(term.Address.IsNull() ? (term.Name ?? term.Name ?? string.Empty) : term.Address);
            Util.SetTextColor(AppColor.FormText, lblTerminalName);
            vBookTable.SetVisible(_isSelfInside ? term.IsSelfInsideBookTable : false, true);
            if (isScroll)
                ScrollGoDown();

            var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
            if (!_isManualDeliveryDate)
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: !this._isSelfService ? _address : null, deliveryTerminalId: term.Id, deliveryGroupName: term.DeliveryGroupName);
            else
                AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: !this._isSelfService ? _address : null, deliveryTerminalId: term.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: term.DeliveryGroupName);
        }

        /// <summary>
        /// Keeps the current date and takes the picked hour and minute; a time already past moves
        /// to the next day with a notice. For example, at 22:00 picking 09:30 gives 09:30 tomorrow,
        /// and the date label shows that date. Only a real change updates both stored times and
        /// recalculates loyalty.
        /// </summary>
        void BtnTimeChange(DateTime newDate)
        {
            newDate = new DateTime(this._customOrderTime.Date.Year, this._customOrderTime.Date.Month, this._customOrderTime.Date.Day, newDate.Hour, newDate.Minute, 0);
            if (newDate < DateTime.Now)
            {
                newDate = newDate.AddDays(1);
                (new PopupSimpleDialog(this, "Оформление", "Внимание! Изменилась дата вашего заказа", "OK", "", "")).Show();

                var s = newDate.Date > DateTime.Now.Date ? newDate.Date.ToString("dd.MM.yyyy") : "Сегодня";
                btnDate.SetText(s);
            }

            this.btnTime.SetText(newDate.ToString("HH:mm"));

            if (_customOrderTime != newDate)
            {
                _customOrderTimeWithoutDeliveryDuration = _customOrderTime = newDate;
                var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
                if (this._isSelfService)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: this._terminal?.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: this._terminal?.DeliveryGroupName);
            }
        }
        /// <summary>
        /// Resets the time to now plus a duration (the one passed in, or the mode's configured
        /// maximum); when the value changed, it recalculates loyalty without sending a time.
        /// </summary>
        void BtnTimeOrDateClear(int? duration = null)
        {
            DateTime now = DateTime.Now;
            this._orderDurationInMinutes = duration ?? (_isSelfService ? AppSettings.SelfServiceDurationInMinuteMax : AppSettings.DeliveryDurationInMinuteMax);
            var date = now.AddMinutes(this._orderDurationInMinutes).RoundTo5Minute();
            this.btnTime.SetText(date.ToString("HH:mm"));
            this.btnDate.SetText(date.Date > now.Date ? date.Date.ToString("dd.MM.yyyy") : "Сегодня");

            if (_customOrderTime != date)
            {
                _customOrderTimeWithoutDeliveryDuration = now;
                _customOrderTime = date;
                var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
                if (this._isSelfService)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: this._terminal?.Id, deliveryGroupName: this._terminal?.DeliveryGroupName);
            }
        }

        /// <summary>
        /// Keeps the current hour and minute on the picked date, and a result in the past moves one
        /// day ahead. _customOrderTimeWithoutDeliveryDuration takes the picker's value as returned.
        /// </summary>
        void BtnDateChange(DateTime dtm)
        {
            var newDate = dtm.Date;
            newDate = new DateTime(newDate.Year, newDate.Month, newDate.Day, this._customOrderTime.Hour, this._customOrderTime.Minute, 0);
            if (newDate < DateTime.Now)
            {
                newDate = newDate.AddDays(1);
                (new PopupSimpleDialog(this, "Оформление", "Внимание! Изменилась дата вашего заказа", "OK", "", "")).Show();
            }
            this.btnTime.SetText(newDate.ToString("HH:mm"));
            this.btnDate.SetText(newDate.Date > DateTime.Now.Date ? newDate.Date.ToString("dd.MM.yyyy") : "Сегодня");

            if (_customOrderTime != newDate)
            {
                _customOrderTimeWithoutDeliveryDuration = dtm;
                _customOrderTime = newDate;
                var orderType = (OrderTypeEnum)(this._isSelfService ? this._isSelfInside ? 3 : 2 : 1);
                if (this._isSelfService)
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryTerminalId: this._terminalSelfService?.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: this._terminalSelfService?.DeliveryGroupName);
                else
                    AppDelegate.Sender?.CalculateOrderLoyalty(RequestSourceEnum.OrderCheckout, orderType: orderType, deliveryAddress: _address, deliveryTerminalId: this._terminal?.Id, deliveryDateTime: _customOrderTime, deliveryGroupName: this._terminal?.DeliveryGroupName);
            }
        }
        /// <summary>
        /// The checkbox handlers toggle only on a real click (sender not null); a call with null
        /// just redraws from the flag.
        /// </summary>
        void ChkCustomCheckFirstClick(object sender, EventArgs e)
        {
            if (sender != null) this._isCustomCheckFirst = !this._isCustomCheckFirst;
            this.imgCustomCheckFirst.SetImage(this._isCustomCheckFirst ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
            // The phone field and contact button appear only while the box is ticked; unticking
            // also hides the keyboard.
            this.eCustomCheckFirst.SetVisible(this._isCustomCheckFirst);
            this.btnShowContactList.SetVisible(this.eCustomCheckFirst.IsVisible());
            if (!this._isCustomCheckFirst)
                Util.HideKeyboard(this);
        }
        void ChkCustomCheckSecondClick(object sender, EventArgs e)
        {
            if (sender != null) this._isCustomCheckSecond = !this._isCustomCheckSecond;
            this.imgCustomCheckSecond.SetImage(this._isCustomCheckSecond ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
        }

        void ChkContactlessClick(object sender, EventArgs e)
        {
            if (sender != null) this._isContactless = !this._isContactless;
            this.imgContactless.SetImage(this._isContactless ? Util.ResourceCheckButtonOn : Util.ResourceCheckButtonOff);
            this.eContactless.SetVisible(this._isContactless);
            if (!this._isContactless)
                Util.HideKeyboard(this);
        }

        /// <summary>
        /// Toggles the call-back option, whose label text BtnNextClick appends to the comment.
        /// </summary>
        void VNoCallClick(object sender, EventArgs e)
        {
            this._isNoCall = !this._isNoCall;
            this.imgNoCall.SetImage(!this._isNoCall ? Util.ResourceCheckButtonOff : Util.ResourceCheckButtonOn);
        }

        /// <summary>
        /// The enabled state is checked again so the count stays within 1..30; for example, at 2 a
        /// tap gives 1 and disables minus.
        /// </summary>
        void BtnMinusClick(object sender, EventArgs a)
        {
            if (btnMinus.IsEnabled())
            {
                _person--;
                lblPerson.SetText(_person.ToString());
                btnMinus.SetEnabled(_person > 1);
                btnPlus.SetEnabled(_person < 30);
            }
        }

        void BtnPlusClick(object sender, EventArgs a)
        {
            if (btnPlus.IsEnabled())
            {
                _person++;
                lblPerson.SetText(_person.ToString());
                btnMinus.SetEnabled(_person > 1);
                btnPlus.SetEnabled(_person < 30);
            }
        }

        /// <summary>
        /// Unsubscribes first so repeated calls do not add the handlers twice, then subscribes and
        /// marks the form visible.
        /// </summary>
        void SubscribeEvent()
        {
            UnSubscribeEvent();
            AppDelegate.Sender.OnChangeOrderLoyalty += UpdateLoyaltyIfNeeded;
            AppDelegate.Sender.OnChangeProfile += UpdateProfileIfNeeded;
            _isFormVisible = true;
        }

        void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnChangeOrderLoyalty -= UpdateLoyaltyIfNeeded;
            AppDelegate.Sender.OnChangeProfile -= this.UpdateProfileIfNeeded;
        }

        /// <summary>
        /// Posts the update to the UI thread while visible. While stopped, only _isUpdateLoyalty is
        /// set and the passed result is dropped; OnResumeForm later passes null, so the cached
        /// result is used.
        /// </summary>
        void UpdateLoyaltyIfNeeded(CheckinAndCheckCreateOrderResult loyalty)
        {
            if (_isFormVisible)
                RunOnUiThread(async () => await this.UpdateLoyaltyAsync(loyalty));
            _isUpdateLoyalty = !_isFormVisible;
        }

        /// <summary>
        /// Same deferral for profile changes: applied at once while visible, otherwise flagged for
        /// OnResumeForm.
        /// </summary>
        void UpdateProfileIfNeeded()
        {
            if (_isFormVisible)
                RunOnUiThread(() => { this.UpdateProfile(); });
            _isUpdateProfile = !_isFormVisible;
        }

        /// <summary>
        /// Replays deferred updates on return to the screen; when the form is already marked
        /// visible, it does nothing.
        /// </summary>
        void OnResumeForm()
        {
            if (_isFormVisible)
                return;

            _isFormVisible = true;

            if (_isUpdateLoyalty)
            {
                UpdateLoyaltyIfNeeded(null);
            }
            if (_isUpdateProfile)
            {
                UpdateProfileIfNeeded();
            }
        }

        void OnStopForm()
        {
            _isFormVisible = false;
        }

        /// <summary>
        /// Refreshes the name from the stored profile and re-applies the profile button's
        /// visibility.
        /// </summary>
        void UpdateProfile()
        {
            this.eName.SetText(AppSettings.OwnerName);
            this.btnProfile.SetVisible(AppSettings.BonusSystem.IsActive);
        }
        /// <summary>
        /// Opens the promo code dialog prefilled with the current code; OK goes to UpdatePromoCode.
        /// </summary>
        void ChangePromoCode(object sender, EventArgs e)
        {
            var promoCodeDialog = new PopupPromoCodeDialog(this, "Промокод", _promoCode, "Отмена");
            promoCodeDialog.OnOk -= this.UpdatePromoCode;
            promoCodeDialog.OnOk += this.UpdatePromoCode;
            promoCodeDialog.Show();
        }
        /// <summary>
        /// Ignores an unchanged code. Otherwise it stores the code in AppSettings and recalculates
        /// loyalty, whose result decides between "applied" and "not found".
        /// </summary>
        void UpdatePromoCode(String text)
        {
            if (text == this._promoCode)
                return;

            _promoCode = text;
            this.SetPromoCodeButton(text);

            AppSettings.PromoCode = _promoCode;
            BtnUpdateLoyaltyClick(btnUpdateLoyalty, null);
        }

        /// <summary>
        /// Runs on the UI thread. The button is hidden unless the bonus system and promo codes are
        /// both on; an empty code shows the default label, and any other code is shown as is.
        /// </summary>
        void SetPromoCodeButton(string text)
        {
            RunOnUiThread(() =>
            {
                if (!AppSettings.BonusSystem.IsActive || !_isPromoCodeAvailable)
                {
                    this.btnPromoCode.SetHidden();
                    return;
                }
                this.btnPromoCode.SetVisible(_isPromoCodeAvailable && AppSettings.BonusSystem.IsActive);
                this.btnPromoCode.SetText(text == string.Empty ? "Промокод".ToUpper() : text);
            });
        }

        /// <summary>
        /// Busy overlay used around the server address check in CheckForm.
        /// </summary>
        void ShowBusy()
        {
            this.pbBusy.StartProgressBar();
            vBusy.SetVisible(true, true);
        }

        void HideBusy()
        {
            this.vBusy.SetHidden();
            this.pbBusy.StopProgressBar();
        }

        /// <summary>
        /// Used when an address is chosen with an empty basket, sending the user to the product
        /// groups.
        /// </summary>
        void ShowGroupListForm()
        {
            TabHostForm.PushActivity(typeof(GroupListActivityGroup), this);
        }
    }
}
