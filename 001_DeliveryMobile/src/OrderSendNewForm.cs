/*
 * Runs an Android screen that submits an order and then shows its result. Show or Restore starts
 * the activity with a serialized OrderRequest, and OnCreate deserializes it and binds the views.
 * OnCreateView then styles them, switches to the processing view, subscribes to the order sender's
 * status and feedback events, and asks the sender either to create the order or to restore its
 * state. While the form is paused, status and feedback events are kept in fields and replayed on
 * the next resume. A success status fills in the order summary, and a cancel or fail status
 * returns a Canceled result with a message to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Renderscripts;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs;



namespace DeliveryMobile
{
    /// <summary>
    /// Locked to portrait. The caller gets its result through the requestCode passed to Show or
    /// Restore.
    /// </summary>
    [Activity(Label = "Отправка заказа", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OrderSendNewForm : Activity
    {
        /// <summary>
        /// Type name plus a dot. It prefixes the error report sent when the order request cannot be
        /// deserialized.
        /// </summary>
        private string _className;

        private ImageView imgCaptionBG;

        private TextView lblCaption;

        private RelativeLayout vProcessing;
        private RelativeLayout vFinish;
        private RelativeLayout vBefitProgram;

        private TextView lblProcessingTitle;
        private ImageView pbSend;

        private TextView lblFinishTitle;

        private TextView lblNumber;
        private TextView lblDate;
        private TextView lblType;
        private TextView lblDateDelivery;

        private TextView lblAddressTitle;
        private TextView lblAddress;

        private TextView lblSumTitle;
        private TextView lblSum;

        private TextView lblSumBonusTitle;
        private TextView lblSumBonus;
        private TextView bonusDivider;

        private TextView lblSumCardTitle;
        private TextView lblSumCard;
        private TextView cardDivider;

        private TextView lblSumCashTitle;
        private TextView lblSumCash;

        private TextView lblPayed;

        private TextView lblOrderIsChanged;

        private TextView lblComm;

        private TextView lblBefitProgramTitle;
        private TextView lblBefitProgram;

        private LinearLayout llGoOrder;

        private Button btnMain;
        private Button btnGoOrder;

        /// <summary>
        /// Set only by StateToComplete. After that, Back leads to the main form instead of closing
        /// this screen.
        /// </summary>
        private bool _isStateComplete = false;
        /// <summary>
        /// Starts true, so Back does nothing while the order is being sent. StateToComplete clears
        /// it.
        /// </summary>
        private bool _isBackDisabled = true;

        /// <summary>
        /// Request code for ReviewForm. OnActivityResult matches it to read the rating.
        /// </summary>
        private const int RequestCodeFeedback = 2;

        private OrderRequest _orderRequest;
        /// <summary>
        /// Read from the "paramIsRestoreState" extra that only Restore sets. When it is true, the
        /// sender's RestoreState is called instead of Create.
        /// </summary>
        private bool _isRestoreState = false;
        private ConfigExternal _configExternal;
        /// <summary>
        /// True when a status event arrived while the form was not visible. The four _orderCreate*
        /// fields below then hold that event's arguments for OnResumeForm to replay.
        /// </summary>
        private bool _isUpdateOrderCreateStatus;
        /// <summary>
        /// True when a feedback event arrived while the form was not visible. The prompt is shown
        /// on the next resume.
        /// </summary>
        private bool _isOrderShowFeedback;
        /// <summary>
        /// Set true by SubscribeEvent and OnResumeForm, and false by OnPause. It decides whether an
        /// event is handled at once or kept for later.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Holds only the latest status received while paused. A later status overwrites an earlier
        /// one.
        /// </summary>
        private ApiDeliveryWorker.State _orderCreateStatus;
        private string _orderCreateMessage;
        private double? _orderCreateTStamp;
        private OrderInfo _orderCreateOrderInfo;

        /// <summary>
        /// Opens the form for a new order. Restore differs only in the extra flag, which makes the
        /// sender restore a saved send instead of creating the order.
        /// </summary>
        public static void Show(Activity context, int requestCode, OrderRequest orderRequest)
        {
            var intent = new Intent(context, typeof(OrderSendNewForm));
            intent.PutExtra("paramOrderRequest", orderRequest.Serialized());
            context.StartActivityForResult(intent, requestCode);
            context.OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadeout_fast);
        }

        public static void Restore(Activity context, int requestCode, OrderRequest orderRequest)
        {
            var intent = new Intent(context, typeof(OrderSendNewForm));
            intent.PutExtra("paramOrderRequest", orderRequest.Serialized());
            intent.PutExtra("paramIsRestoreState", true);
            context.StartActivityForResult(intent, requestCode);
            context.OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadeout_fast);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With no window there is nothing to style or bind, so the rest of setup is skipped.
            if (Window == null) return;

            _className = this.GetType().Name + ".";
            Util.UtilContext = this;

            _configExternal = AppConfig.External;

            SetContentView(Resource.Layout.order_send);

            // A light status bar background needs dark icons, so the LightStatusBar flag is added
            // to the current flags without clearing the others.
            if (AppColor.StatusBarBG.IsLight())
            {
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)StatusBarVisibility.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            // The light navigation bar flag is set only on API 27 and later, and only when the
            // bottom panel colour is light.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            imgCaptionBG = FindViewById<ImageView>(Resource.Id.imgCaptionBG);

            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);

            vProcessing = FindViewById<RelativeLayout>(Resource.Id.vProcessing);
            lblProcessingTitle = FindViewById<TextView>(Resource.Id.lblProcessingTitle);
            pbSend = FindViewById<ImageView>(Resource.Id.pbSend);

            vFinish = FindViewById<RelativeLayout>(Resource.Id.vFinish);
            lblFinishTitle = FindViewById<TextView>(Resource.Id.lblFinishTitle);

            lblNumber = FindViewById<TextView>(Resource.Id.lblNumber);
            lblDate = FindViewById<TextView>(Resource.Id.lblDate);
            lblType = FindViewById<TextView>(Resource.Id.lblType);
            lblDateDelivery = FindViewById<TextView>(Resource.Id.lblDateDelivery);

            lblAddressTitle = FindViewById<TextView>(Resource.Id.lblAddressTitle);
            lblAddress = FindViewById<TextView>(Resource.Id.lblAddress);
            lblType = FindViewById<TextView>(Resource.Id.lblType);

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

            // Both buttons get click handlers right away, so a missing view fails here rather than
            // at subscription.
            btnMain = FindViewById<Button>(Resource.Id.btnMain) ?? throw new NullReferenceException();
            btnGoOrder = FindViewById<Button>(Resource.Id.btnGoOrder) ?? throw new NullReferenceException();
            llGoOrder = FindViewById<LinearLayout>(Resource.Id.llGoOrder);

            // set color
            pbSend.SetColor(AppColor.FormText);

            // events
            btnMain.Click -= ShowMainForm;
            btnMain.Click += ShowMainForm;

            btnGoOrder.Click -= ShowHistoryForm;
            btnGoOrder.Click += ShowHistoryForm;

            // When the extra is missing, an empty string is used, so the JSON parse below is
            // attempted only for what IsNotNull accepts.
            var strOrderRequest = Intent?.GetStringExtra("paramOrderRequest") ?? string.Empty;
            if (strOrderRequest.IsNotNull())
            {
                try
                {
                    _orderRequest = JsonConvert.DeserializeObject<OrderRequest>(strOrderRequest);
                }
                catch (Exception ex)
                {
                    ApiDeliveryWorker.SendError("Ошибка десереализации <OrderRequest> при создании заказа", [_className, nameof(OnCreate), "str:" + strOrderRequest, "ex.Message: " + ex.Message]);
                    // On a failed parse the method returns before OnCreateView. No views are
                    // styled, no events are subscribed, and no order is sent.
                    return;
                }
            }
            _isRestoreState = Intent?.GetBooleanExtra("paramIsRestoreState", false) ?? false;

            _isStateComplete = false;

            // This must run last, because it reads _orderRequest and _isRestoreState and then
            // starts the send.
            OnCreateView();
        }

        /// <summary>
        /// Shows the spinner view and blocks Back. It runs both at start-up and on a Register
        /// status.
        /// </summary>
        private void StateToProcess()
        {
            _isBackDisabled = true;

            pbSend.StartProgressBar();
            vProcessing.SetVisible(true);
            vFinish.SetVisible(false, false);
        }

        /// <summary>
        /// Switches to the result view and re-enables Back. The "К заказу" button row appears only
        /// when the bonus system is active.
        /// </summary>
        private void StateToComplete()
        {
            _isStateComplete = true;

            Util.HideKeyboard(this);
            _isBackDisabled = false;

            vProcessing.SetVisible(false, false);
            pbSend.StopProgressBar();
            vFinish.SetVisible(true);

            llGoOrder.SetVisible(AppSettings.BonusSystem.IsActive);
        }

        /// <summary>
        /// An async void wrapper so the method can serve as a click handler. Any exception from the
        /// history lookup or navigation is swallowed.
        /// </summary>
        private async void ShowHistoryForm(object sender, EventArgs e)
        {
            try
            {
                await ShowHistoryFormAsync();
            }
            catch
            {
                // ignored
            }
        }

        private async Task ShowHistoryFormAsync()
        {
            // Without the order's ExternalId there is no history record to open, so nothing
            // happens.
            if (_orderRequest?.Order?.ExternalId is not { } externalId) return;

            var intent = new Intent(this, typeof(TabHostForm));
            intent.PutExtra("paramShowActivity", "HistoryForm");
            // The history record is looked up by ExternalId. If none is found, TabHostForm still
            // opens HistoryForm, but without the "paramHistory" extra.
            var history = await DatabaseHelper.GetHistoryAsync(externalId);
            if (history != null)
            {
                intent.PutExtra("paramHistory", history.Serialized());
            }
            // ClearTop brings back an existing TabHostForm and removes the activities above it,
            // this form included.
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            CloseForm();
        }

        private void ShowMainForm(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(TabHostForm));
            intent.PutExtra("paramShowActivity", "GroupListActivityGroup");
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            CloseForm();
        }

        /// <summary>
        /// Reports failure to the caller. An empty or null message becomes the default text, and
        /// the result is Canceled with the message, the call flag and the "OrderSend" origin tag.
        /// </summary>
        private void SendError(string message = null, bool isCall = false)
        {
            if (string.IsNullOrEmpty(message)) message = "Не удалось отправить заказ";

            var intent = new Intent();
            intent.PutExtra("ResultFromActivity", "OrderSend");
            intent.PutExtra("paramMessage", message);
            intent.PutExtra("paramIsCall", isCall);
            SetResult(Result.Canceled, intent);
            CloseForm();
        }
        private void ShowFeedbackForm()
        {
            var intent = new Intent(this, typeof(ReviewForm));
            // Opens ReviewForm for a result, so the rating comes back through OnActivityResult.
            StartActivityForResult(intent, RequestCodeFeedback, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.fadein_slow, Resource.Animation.fadeout_fast)?.ToBundle());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == RequestCodeFeedback)
            {
                // A cancelled review or one with no data is ignored.
                if (resultCode != Result.Ok || data == null) return;
                // A rating of 0, which is also the default when "paramRate" is absent, is treated
                // as no rating.
                if (data.GetIntExtra("paramRate", 0) == 0) return;
                ShowFeedbackMarket(data.GetIntExtra("paramRate", 0));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Replays any status or feedback event that arrived while the form was paused.
            OnResumeForm();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Marks the form hidden from the moment it pauses. Later sender events are stored
            // rather than applied to the UI.
            OnStopForm();
        }

        private void CloseForm()
        {
            Finish();
            // Passing 0 as the enter animation leaves the incoming screen without its own
            // animation, while this form fades out slowly.
            OverridePendingTransition(0, Resource.Animation.fadeout_slow);
        }

        public override void OnBackPressed()
        {
            // Back is ignored until the send has finished.
            if (_isBackDisabled) return;

            if (_isStateComplete)
                ShowMainForm(null, null);
            else
                base.OnBackPressed();

            OverridePendingTransition(0, Resource.Animation.fadeout_slow);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes from the sender so it stops calling into a destroyed activity.
            UnSubscribeEvent();
        }

        private void SubscribeEvent()
        {
            // Unsubscribing first keeps each handler attached at most once.
            UnSubscribeEvent();

            if (AppDelegate.Sender?.Order != null)
                AppDelegate.Sender.Order.OnStatusChanged += UpdateOrdersStatusIfNeeded;

            if (AppDelegate.Sender?.Order != null)
                AppDelegate.Sender.Order.OnShowFeedback += ShowFeedbackIfNeeded;

            // Set here so the first OnResume after creation finds the form already visible and
            // does not replay anything.
            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            if (AppDelegate.Sender?.Order != null)
                AppDelegate.Sender.Order.OnStatusChanged -= UpdateOrdersStatusIfNeeded;

            if (AppDelegate.Sender?.Order != null)
                AppDelegate.Sender.Order.OnShowFeedback -= ShowFeedbackIfNeeded;
        }

        /// <summary>
        /// May be raised off the UI thread, so visible updates go through RunOnUiThread. When
        /// hidden, the arguments are stored and the pending flag is set. When visible, the flag is
        /// cleared.
        /// </summary>
        private void UpdateOrdersStatusIfNeeded(ApiDeliveryWorker.State status, string message, double? tStamp, OrderInfo orderInfo)
        {
            if (_isFormVisible)
                RunOnUiThread(() =>
                {
                    UpdateOrderStatus(status, message, tStamp, orderInfo);
                });
            else
            {
                _orderCreateStatus = status;
                _orderCreateMessage = message;
                _orderCreateTStamp = tStamp;
                _orderCreateOrderInfo = orderInfo;
            }

            // The pending flag equals the inverse of visibility: true means replay on resume, and
            // false clears any earlier pending status.
            _isUpdateOrderCreateStatus = !_isFormVisible;
        }

        private void ShowFeedbackIfNeeded()
        {
            if (_isFormVisible)
                RunOnUiThread(ShowFeedback);

            // Same pattern as status updates: a hidden form records the request and shows the
            // prompt on resume.
            _isOrderShowFeedback = !_isFormVisible;
        }

        private void OnResumeForm()
        {
            // An already-visible form has nothing pending, so a second resume without a pause does
            // nothing.
            if (_isFormVisible) return;

            // Visibility is set before replaying, so the replayed calls take the immediate
            // RunOnUiThread path and clear their pending flags.
            _isFormVisible = true;

            if (_isUpdateOrderCreateStatus)
                UpdateOrdersStatusIfNeeded(_orderCreateStatus, _orderCreateMessage, _orderCreateTStamp, _orderCreateOrderInfo);

            if (_isOrderShowFeedback)
                ShowFeedbackIfNeeded();
        }

        private void OnStopForm()
        {
            _isFormVisible = false;
        }

        private void OnCreateView()
        {
            // text visible
            imgCaptionBG.SetVisible(AppConfig.CaptionImageBG);

            // text
            lblCaption.Text = "Отправка заказа".ToUpper(AppConfig.CaptionTextUpper);

            lblProcessingTitle.Text = "Подождите, идет отправка заказа…";
            lblFinishTitle.Text = "Ваш заказ успешно принят";
            lblAddressTitle.Text = "Адрес";
            lblSumTitle.Text = "Сумма заказа";
            lblSumBonusTitle.Text = "Оплачено бонусами";
            lblSumCardTitle.Text = "Оплачено картой";
            if (_orderRequest.IsApplePay)
            {
                // The suffix is a literal escape character followed by "Pay". Google Pay gets a
                // plain text label.
                lblSumCardTitle.Text += " (\uF8FFPay)";
            }
            else if (_orderRequest.IsGooglePay)
            {
                lblSumCardTitle.Text += " (Google Pay)";
            }
            lblSumCashTitle.Text = "К оплате";
            lblPayed.Text = "Заказ оплачен";
            lblOrderIsChanged.Text = "В заказе произошли изменения. Для просмотра изменений пройдите в карточку заказа";
            btnMain.SetText("На главную".ToUpper());
            btnGoOrder.SetText("К заказу".ToUpper());
            lblBefitProgramTitle.SetText("Состав");

            // font
            // order
            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, lblCaption);
            Util.SetTextFontBold(lblNumber);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblSumCash);
            Util.SetTextFontBold(AppConfig.FontSizeMedium, lblSumCashTitle, lblPayed);

            Util.SetTextFont(AppConfig.FontSizeLarge, lblProcessingTitle, lblFinishTitle, lblSum, lblPayed);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblAddressTitle, lblDateDelivery, lblAddress, lblSumTitle, lblSumBonus, lblSumCard, lblType, lblBefitProgramTitle, lblBefitProgram);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblSumBonusTitle, lblSumCardTitle, lblComm, btnMain, btnGoOrder);
            Util.SetTextFont(AppConfig.FontSizeListItemDesc, lblDate);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblOrderIsChanged);

            // color
            Util.SetTextColor(AppColor.CaptionText, lblCaption);
            Util.SetTextColor(AppColor.FormText, lblProcessingTitle, lblFinishTitle, lblNumber, lblAddressTitle,
                                                 lblDateDelivery, lblDate, lblType, lblAddress, lblBefitProgramTitle,
                                                 lblBefitProgram, lblComm, lblSumTitle);
            Util.SetTextColor(AppColor.Price, lblSum);
            Util.SetTextColor(AppColor.Bonus, lblSumBonusTitle, lblSumBonus);
            Util.SetTextColor(AppColor.Card, lblSumCardTitle, lblSumCard);
            Util.SetTextColor(AppColor.Discount, lblSumCashTitle, lblSumCash);
            Util.SetTextColor(AppColor.WarningText, lblOrderIsChanged);

            // The processing state is shown before the send starts, so Back stays disabled until a
            // final status arrives.
            StateToProcess();

            // Handlers are attached before Create or RestoreState is called, so a status raised
            // during the call is not missed.
            SubscribeEvent();

            if (_isRestoreState)
            {
                // On restore the sender resumes a send already in progress for this request.
                // Otherwise it starts a new one.
                AppDelegate.Sender?.Order?.RestoreState(_orderRequest);
            }
            else
            {
                AppDelegate.Sender?.Order?.Create(_orderRequest);
            }
        }

        private void UpdateOrderStatus(ApiDeliveryWorker.State status, string message, double? tStamp, OrderInfo orderInfo)
        {
            // Register keeps the spinner, Canceled and Fail return an error to the caller, and
            // every other status is treated as success.
            switch (status)
            {
                case ApiDeliveryWorker.State.Register:
                    StateToProcess();
                    break;

                case ApiDeliveryWorker.State.Canceled:
                case ApiDeliveryWorker.State.Fail:
                    // The saved send state is cleared on both failure and success, so the send is
                    // not restored again later.
                    AppSettings.OrderSendSavedState = null;

                    SendError(message);
                    break;

                default:
                    AppSettings.OrderSendSavedState = null;

                    OrderCreateComplete(orderInfo);
                    break;
            }

            // A non-null timestamp is kept in _orderCreateTStamp, including on statuses handled
            // immediately.
            if (tStamp != null)
                _orderCreateTStamp = tStamp;
        }

        private void OrderCreateComplete(OrderInfo orderInfo)
        {
            // Without an order there is nothing to summarize, and the form stays in the processing
            // state.
            if (_orderRequest?.Order == null) return;

            // The metric reports only the first payment item's type code, or null if there are no
            // items.
            var paymentMethod = _orderRequest.Order.PaymentItems?.FirstOrDefault()?.PaymentType?.Code;

            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListOrderSend)
            {
                Metrics.EventSendOrder(AppSettings.OwnerPhone,
                                       orderInfo?.Number ?? string.Empty,
                                       _orderRequest.Order.FullSum,
                                       _orderRequest.Discount,
                                       _orderRequest.Bonus,
                                       _orderRequest.Order.IsSelfService,
                                       paymentMethod, _orderRequest.IsBonus
                                      );
            }

            if (_orderRequest.Order.IsSelfService)
            {
                // For self service, the message depends on whether a delivery date was picked
                // manually.
                lblFinishTitle.Text = !_orderRequest.IsManualDeliveryDate
                                      ? AppConfig.External.CreateOrderResultSelfServiceConfirmedMessage
                                      : AppConfig.External.CreatePrepareOrderResultSelfServiceConfirmedMessage;
            }
            else
            {
                // When orderInfo or its duration is missing, 60 minutes is assumed, which shows "1
                // ч".
                var durationInMinutes = orderInfo?.DurationInMinutes ?? 60;
                var durationText = string.Empty;
                // Under an hour gives minutes only, for example 45 gives "45 мин". Zero or
                // negative values leave the text empty.
                if (durationInMinutes > 0 && durationInMinutes < 60)
                {
                    durationText = durationInMinutes + " " + "мин".ToLower();
                }
                else if (durationInMinutes >= 60)
                {
                    // The minutes are added to DateTime.MinValue to split them into hours and
                    // minutes. For example, 90 becomes Hour 1 and Minute 30, which gives "1 ч 30
                    // мин". Only Hour and Minute are read, so 1500 gives "1 ч".
                    var ts = DateTime.MinValue.AddMinutes(durationInMinutes);
                    durationText = ts.Hour + " " + "ч".ToLower();
                    if (ts.Minute > 0)
                        durationText = durationText + " " + ts.Minute + " " + "мин".ToLower();
                }

                if (!_orderRequest.IsManualDeliveryDate)
                {
                    // The "{Time}" placeholder in the configured message is replaced with the
                    // duration text.
                    lblFinishTitle.Text = _configExternal.CreateOrderResultConfirmedMessage.Replace("{Time}", durationText);
                }
                else
                {
                    // For a manual date on delivery, the prepare message is used. When it IsNull,
                    // the self-service confirmed message is used instead.
                    lblFinishTitle.Text = _configExternal.CreatePrepareOrderResultConfirmedMessage.IsNull()
                                          ? _configExternal.CreateOrderResultSelfServiceConfirmedMessage
                                          : _configExternal.CreatePrepareOrderResultConfirmedMessage;
                }
            }

            var numberErp = orderInfo?.Number ?? string.Empty;

            // The number label is hidden when orderInfo has no number.
            lblNumber.SetVisible(!numberErp.IsNull());
            lblNumber.Text = numberErp;

            lblDate.Text = _orderRequest.Order.DateCreate.ToString("dd.MM.yyyy HH:mm");

            // Delivery orders show a fixed text. Self service shows the configured inside text
            // when IsSelfInside is set, and the takeaway text otherwise.
            lblType.Text = !_orderRequest.Order.IsSelfService
                           ? "С+ДОСТАВКОЙ"
                           : _orderRequest.IsSelfInside
                             ? _configExternal.SelfServiceInsideText
                             : "С+СОБОЙ";

            // Date source in order of preference: the server's DeliveryDate, then Order.Date if it
            // parses, then the creation time. When DeliveryDate exists, the parse is skipped by
            // short-circuit.
            if (!(orderInfo?.DeliveryDate is { } deliveryDate) && !DateTime.TryParse(_orderRequest.Order.Date, out deliveryDate))
                deliveryDate = _orderRequest.Order.DateCreate;

            // Date on the first line, then the time on the second. The time is prefixed with "~"
            // when the approximate-time setting is on, or a space otherwise.
            lblDateDelivery.Text = $"{deliveryDate:dd.MM.yyyy}\n{(AppConfig.OrderSendFormDeliveryTimeApproximately ? "~" : " ")}{deliveryDate:HH:mm}";

            lblAddressTitle.Text = _orderRequest.Order.IsSelfService ? "Точка" : "Адрес";
            if (_orderRequest.Order.IsSelfService)
            {
                lblAddress.SetText(_orderRequest.DeliveryRestaurantName);
            }
            else
            {
                // With no delivery address, the label keeps its previous text.
                if (_orderRequest.Order.Address != null) lblAddress.Text = _orderRequest.Order.Address.Name;
            }
            // The title follows the visibility of the address label.
            lblAddressTitle.SetVisible(lblAddress.IsVisible());

            // sum
            lblSum.Text = (_orderRequest.Order.FullSum - _orderRequest.Discount).ToCurrencyStr();

            // sum bonus
            if (_orderRequest.IsBonus && (_orderRequest.Bonus > decimal.Zero))
            {
                lblSumBonusTitle.SetVisible(true);
                lblSumBonus.SetVisible(true);
                lblSumBonus.Text = _orderRequest.Bonus.ToCurrencyStr();
                bonusDivider.SetVisible(true);
            }
            else
            {
                lblSumBonusTitle.SetVisible(false);
                lblSumBonus.SetVisible(false);
                bonusDivider.SetVisible(false);
            }

            // sum card
            if (_orderRequest.Order.PaymentItems != null && _orderRequest.Order.PaymentItems.Count > 0)
            {
                // The card row needs both a payment item with the configured online pay code and a
                // non-empty online payment order id. It shows the total of all such items.
                if (_orderRequest.Order.PaymentItems.FindIndex(x => x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode) >= 0 &&
                    !_orderRequest.OnlinePayOrderId.IsNull())
                {
                    lblSumCard.Text = _orderRequest.Order.PaymentItems.Where(x => x.PaymentType.Code == AppConfig.External.OnlinePayTypeCode)
                                          .Sum(y => y.Sum).ToCurrencyStr();
                    lblSumCardTitle.SetVisible(true);
                    lblSumCard.SetVisible(true);
                    cardDivider.SetVisible(true);
                }
                else
                {
                    lblSumCardTitle.SetVisible(false);
                    lblSumCard.SetVisible(false);
                    cardDivider.SetVisible(false);
                }
            }
            else
            {
                lblSumCardTitle.SetVisible(false);
                lblSumCard.SetVisible(false);
                cardDivider.SetVisible(false);
            }

            // sum cash
            var sumCash = _orderRequest.Order.PaymentItems?.Where(x => x.PaymentType.Code is "CASH" or "CARD").Sum(y => y.Sum) ?? 0;
            if (sumCash > decimal.Zero)
                lblSumCash.Text = (_orderRequest.Order.FullSum - _orderRequest.Discount - _orderRequest.Bonus).ToCurrencyStr();
            lblSumCashTitle.SetVisible(sumCash > decimal.Zero);
            lblSumCash.SetVisible(lblSumCashTitle.IsVisible());
            // When nothing is due in cash or card, "Заказ оплачен" is shown in place of the amount
            // due.
            lblPayed.SetVisible(!lblSumCashTitle.IsVisible());

            // befit program
            vBefitProgram.SetVisible(AppConfig.AppType == "befit");
            // Shows the name of the first order item, or null when there are no items.
            lblBefitProgram.Text = _orderRequest?.Order?.Items?.FirstOrDefault()?.Name;

            // comment
            lblComm.SetVisible(!_orderRequest.Order.CommentOriginal.IsNull(), false);
            lblComm.Text = _orderRequest.Order.CommentOriginal;

            // is change
            lblOrderIsChanged.SetHidden(true);

            lblDate.SetVisible(AppConfig.OrderSendFormShowCreateDate, true);
            // With the bonus system active but no OrderId from the server, the order is still in
            // progress. The title is hidden and a non-cancelable popup offers to open the order
            // card.
            if (AppSettings.BonusSystem.IsActive && (orderInfo == null || orderInfo.OrderId == null))
            {
                void popupOkClick()
                {
                    // Reuses the button handler, so confirming opens HistoryForm for this order
                    // and closes this form.
                    ShowHistoryForm(btnGoOrder, null);
                }

                lblFinishTitle.SetHidden(true);
                lblCaption.SetText("Заказ обрабатывается".ToUpper());
                var popup = new PopupSimpleDialog(this,
                    "Отправка заказа",
                    "Мы пытаемся отправить Ваш заказ. Вы можете перейти в карточку заказа для отслеживания актуального статуса.\nПерейти в карточку заказа?",
                    "Да", "Нет",
                    "");
                popup.OkClick -= popupOkClick;
                popup.OkClick += popupOkClick;
                popup.SetCancelable(false);
                popup.Show();
            }
            else
            {
                lblCaption.Text = "Заказ отправлен".ToUpper(AppConfig.CaptionTextUpper);
            }

            // Called on every path, so the result view appears and Back works again even while the
            // popup is shown.
            StateToComplete();
        }

        private async void ShowFeedback()
        {
            // Async void: the pause comes from the external config in seconds. If the activity has
            // finished by then, no dialog is shown.
            await Task.Delay(TimeSpan.FromSeconds(_configExternal.FeedbackAfterOrderSendPause));
            if (IsFinishing || IsDestroyed) return;

            var dialog = new PopupSimpleDialog(this, "Оценить приложение", "Оцените наше приложение. Нам важно ваше мнение", "Оценить", "Нет, спасибо", "Напомнить позже");
            dialog.OkClick -= ShowFeedbackForm;
            dialog.OkClick += ShowFeedbackForm;
            dialog.CancelClick -= DisableFeedbackAfterOrderSend;
            dialog.CancelClick += DisableFeedbackAfterOrderSend;
            dialog.Show();
        }

        /// <summary>
        /// Any rating sets IsFeedbackAfterOrderSend to true. Only ratings above 3, that is 4 or 5,
        /// go on to offer a store review.
        /// </summary>
        private void ShowFeedbackMarket(int rate)
        {
            AppSettings.IsFeedbackAfterOrderSend = true;

            if (rate <= 3) return;

            // The store name depends on AppConstant.IsOs: "App Store" when it is set, "Google
            // Play" otherwise.
            var dialog = new PopupSimpleDialog(this, "Оставить отзыв", "Благодарим за вашу оценку! Оставьте отзыв в {0}".ToFormat(AppConstant.IsOs ? "App Store" : "Google Play"),
                "Оставить отзыв", "Нет, спасибо", "");
            dialog.OkClick -= OpenStoreReview;
            dialog.OkClick += OpenStoreReview;
            dialog.Show();
        }

        /// <summary>
        /// Attached to the cancel button of the rating prompt in ShowFeedback. It sets
        /// IsFeedbackAfterOrderSend to false.
        /// </summary>
        internal static void DisableFeedbackAfterOrderSend()
        {
            AppSettings.IsFeedbackAfterOrderSend = false;
        }

        private async void OpenStoreReview()
        {
            // The link comes from the store Util.GetAppStore reports. If no link is returned,
            // nothing opens.
            var url = UtilShared.GetUpdateLink(Util.GetAppStore(this));
            if (url.IsNull()) return;

            await Util.OpenAppByUrlAsync(url, this);
        }
    }
}
