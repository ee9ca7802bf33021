/*
 * Shows one past delivery order, passed in as JSON through the launching intent, and keeps it
 * current. OnCreate deserializes the order, wires the buttons and calls RefreshOrderInfo, which
 * redraws every label, the product list and the button visibility from _history. Updates for the
 * same order arrive through AppDelegate.Sender.OnChangeOrder. ChangeOrderIfNeeded applies them at
 * once while the form is visible, or flags them for OnResumeForm if it is not. The repeat button
 * goes through ShowOrderPointConfirmDialog, RepeatOrderAsync, InitBasketList and AddBasket to
 * rebuild, save and open a basket. When an auto-update interval is configured, each redraw
 * schedules one delayed status request.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DeliveryMobile
{
    [Activity(Label = "Заказ", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HistoryForm : Activity
    {
        /// <summary>
        /// Type name, sent with error reports so they show which form failed.
        /// </summary>
        private string _className;
        /// <summary>
        /// The order on display. ChangeOrderIfNeeded replaces it whole whenever an update carries
        /// the same LocalId.
        /// </summary>
        private History _history;
        private ListView lvOrder;
        private TextView lblNumber, lblStatusCaption, lblStatus, lblDateDelivery, lblAddress, lblAddressCaption, lblPay, lblPayCaption, lblDeliverySum, lblSumWithoutDiscount, lblSumCaption, lblSum, lblReciepient, lblComm, lblOrderCaption, lblDurationCaption, lblDuration;
		private ImageView btnRefresh;
		private Button btnBack, btnRepeat, btnFeedback, btnCall, btnLocationCourier;
		private ImageView pbStatus;
        private LinearLayout vCall, vRepeat, llBottom, vComment;
        private RelativeLayout vDeliverySum, vSumWithoutDiscount;
        private ScrollView svClient;

		/// <summary>
		/// The activity that hosts the parent MenuActivityGroup. Activities, dialogs, toasts and
		/// the order update call all go through it, not through this child activity.
		/// </summary>
		private Activity _context;
		/// <summary>
		/// Set when an update for this order arrived while the form was hidden. OnResumeForm reads
		/// and clears it to redraw once.
		/// </summary>
		private bool _isChangeHistory;
        /// <summary>
        /// Last status reported for this order. Processing shows the progress indicator, and any
        /// other value hides it.
        /// </summary>
        private AppProcessStatusType _historyStatus;
        /// <summary>
        /// True between SubscribeEvent or OnResumeForm and the next OnPause. It decides whether an
        /// incoming update is drawn now or deferred.
        /// </summary>
        private bool _isFormVisible;
        private Message _message;
        private ConfigExternal _configExternal;
        private OrganizationInfo _organization;
        /// <summary>
        /// Written into lblOrderCaption in OnCreate and in every RefreshOrderInfo, so it replaces
        /// the caption text set earlier in OnCreate.
        /// </summary>
        private string _lblOrderCaptionHint = string.Empty;

        /// <summary>
        /// Basket being built for a repeat order. InitBasketList recreates it on every repeat, and
        /// AddBasket adds lines or merges into existing ones.
        /// </summary>
        private List<Basket> _basketList;
		/// <summary>
		/// Cancels the pending auto-update delay. It is null when no delay is pending.
		/// </summary>
		private CancellationTokenSource _ctsUpdate;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_className = this.GetType().Name;
			// The form must be hosted inside a MenuActivityGroup whose own Parent is the activity
			// used for navigation.
			_context = (this.Parent as MenuActivityGroup).Parent;
			Util.UtilContext = this;
			this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);
            SetContentView(Resource.Layout.HistoryForm);
            
            this.SetStatusBarColor(AppColor.StatusBarBG);

			_configExternal = AppConfig.External;
			btnBack = FindViewById<Button>(Resource.Id.btnBack);
			lblNumber = FindViewById<TextView>(Resource.Id.lblNumber);
			lblStatusCaption = FindViewById<TextView>(Resource.Id.lblStatusCaption);
			lblStatus = FindViewById<TextView>(Resource.Id.lblStatus);
			lblDateDelivery = FindViewById<TextView>(Resource.Id.lblDateDelivery);
			lblAddressCaption = FindViewById<TextView>(Resource.Id.lblAddressCaption);
			lblAddress = FindViewById<TextView>(Resource.Id.lblAddress);
			lblPayCaption = FindViewById<TextView>(Resource.Id.lblPayCaption);
			lblPay = FindViewById<TextView>(Resource.Id.lblPay);
			lblDurationCaption = FindViewById<TextView>(Resource.Id.lblDurationCaption);
			lblDuration = FindViewById<TextView>(Resource.Id.lblDuration);
            vDeliverySum = FindViewById<RelativeLayout>(Resource.Id.vDeliverySum);
			var lblDeliverySumCaption = FindViewById<TextView>(Resource.Id.lblDeliverySumCaption);
			lblDeliverySum = FindViewById<TextView>(Resource.Id.lblDeliverySum);
			vSumWithoutDiscount = FindViewById<RelativeLayout>(Resource.Id.vSumWithoutDiscount);
			var lblSumWithoutDiscountCaption = FindViewById<TextView>(Resource.Id.lblSumWithoutDiscountCaption);
			lblSumWithoutDiscount = FindViewById<TextView>(Resource.Id.lblSumWithoutDiscount);
			FindViewById<TextView>(Resource.Id.lblAllSumHintWithoutDiscount);
			lblSumCaption = FindViewById<TextView>(Resource.Id.lblSumCaption);
			lblSum = FindViewById<TextView>(Resource.Id.lblSum);
            btnLocationCourier = FindViewById<Button>(Resource.Id.btnLocationCourier);
			var lblReciepientCaption = FindViewById<TextView>(Resource.Id.lblReciepientCaption);
			lblReciepient = FindViewById<TextView>(Resource.Id.lblReciepient);
			var lblCommCaption = FindViewById<TextView>(Resource.Id.lblCommCaption);
			lblComm = FindViewById<TextView>(Resource.Id.lblComm);
			lblOrderCaption = FindViewById<TextView>(Resource.Id.lblOrderCaption);
			btnCall = FindViewById<Button>(Resource.Id.btnCall);
			btnRepeat = FindViewById<Button>(Resource.Id.btnRepeat);
			btnFeedback = FindViewById<Button>(Resource.Id.btnFeedback);
			btnRefresh = FindViewById<ImageView>(Resource.Id.btnRefresh);
			lvOrder = FindViewById<ListView>(Resource.Id.lvOrder);
			llBottom = FindViewById<LinearLayout>(Resource.Id.llBottom);
			vCall = FindViewById<LinearLayout>(Resource.Id.vCall);
			vRepeat = FindViewById<LinearLayout>(Resource.Id.vRepeat);
			svClient = FindViewById<ScrollView>(Resource.Id.svClient);
			vComment = FindViewById<LinearLayout>(Resource.Id.vComment);
			pbStatus = FindViewById<ImageView>(Resource.Id.pbStatus);
            
			Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
			Util.SetTextFont(AppConfig.FieldCaptionTextBold, lblReciepientCaption, lblCommCaption, lblOrderCaption);
			Util.SetTextFontBold(lblNumber, lblStatus);
			Util.SetTextFont(lblStatusCaption, lblAddress, lblAddressCaption, lblPayCaption, lblPay, lblDeliverySumCaption, lblDeliverySum, lblSumCaption, lblSum, lblSumWithoutDiscountCaption, lblSumWithoutDiscount, btnLocationCourier, lblReciepient, lblComm, btnCall, btnRepeat, btnFeedback);

			if (AppConfig.CaptionImageBG)
				FindViewById<ImageView>(Resource.Id.lblCaptionBG).Visibility = ViewStates.Visible;

			btnBack.Text = "Заказ".ToUpper(AppConfig.CaptionTextUpper);
			lblStatusCaption.Text = "Статус";
			lblPayCaption.Text = "Способ оплаты";
			lblSumCaption.Text = "Итого (со скидкой)";
            lblSumWithoutDiscountCaption.Text = "Итого";
			lblReciepientCaption.Text = "Получатель".ToUpper(AppConfig.FieldCaptionTextUpper);
			lblCommCaption.Text = "Комментарий".ToUpper(AppConfig.FieldCaptionTextUpper);
			lblOrderCaption.Text = "Блюда в заказе".ToUpper(AppConfig.FieldCaptionTextUpper);
			btnLocationCourier.Text = "Отследить курьера".ToUpper();
			btnCall.Text = "Позвонить".ToUpper();
			btnRepeat.Text = "Повторить".ToUpper();
			btnFeedback.Text = "Оставить отзыв";

            // The delivery sum row starts hidden, and the status indicator stays hidden until
            // RefreshOrderInfo decides from _historyStatus.
            vDeliverySum.SetHidden();
			lblOrderCaption.Text = _lblOrderCaptionHint;
            pbStatus.Visibility = ViewStates.Gone;
            ImageViewExtensions.SetColor(pbStatus, AppColor.ButtonOnTitleSelectBG);

			// A missing extra becomes an empty string, so the deserializer always gets a non-null
			// argument.
			string jsonHistory = Intent.GetStringExtra("paramHistory") ?? string.Empty;
            try
            {
                _history = JsonConvert.DeserializeObject<History>(jsonHistory);
            }
            catch (JsonSerializationException ex)
            {
                // Only a serialization failure is handled here. The raw JSON goes into the error
                // report, then the form closes before any handler is wired or any view is filled.
                ApiDeliveryWorker.SendError("Ошибка десереализации List<History>", new string[] { _className, "OnCreate", jsonHistory, ex.Message });
                Util.ToastShow("Информация о заказе недоступна", ToastLength.Long, this);
                CloseForm();
				return;
            }
            try
            {
                // The message extra is optional. Any failure, including a missing extra, just
                // leaves _message null.
                _message = JsonConvert.DeserializeObject<Message>(Intent.GetStringExtra("paramMessage") ?? string.Empty);
			}
            catch
            {
                _message = null;
			}
            // Removing before adding keeps the handler attached once, even if this code runs again
            // on the same button.
            btnBack.Click -= btnBackClick;
			btnBack.Click += btnBackClick;
			btnRefresh.SetScaleOnClick(
                new EventHandler((object sender, EventArgs e) =>
					{
                        // The returned task is not awaited, so the tap returns at once.
                        UpdateOrderInfoAsync();
					}));

            // The dialog answer turns into the isSameOrderPoint flag: "yes" passes true, "no"
            // passes false, and cancel does nothing.
            void btnRepeatClick(object sender, EventArgs e) => ShowOrderPointConfirmDialog(RepeatOrder);
            btnRepeat.Click -= btnRepeatClick;
            btnRepeat.Click += btnRepeatClick;

            btnFeedback.SetScaleOnClick(
                new EventHandler((object sender, EventArgs e) =>
					{
                        // The review form gets the order id, number and existing opinion. It is
                        // started from the host activity with request code 0, so the result goes
                        // to that activity.
                        Intent newActivity = new Intent(this, typeof(ReviewOrderForm));
						newActivity.PutExtra("paramOrderId", _history.OrderId.ToString());
						newActivity.PutExtra("paramOrderNumber", _history.Number);
                        newActivity.PutExtra("paramOpinion", JsonConvert.SerializeObject(_history.Opinion));
                        _context.StartActivityForResult(newActivity, 0, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_in_right, Resource.Animation.slide_out_left)?.ToBundle());
					}));

            async void btnLocationCourierClick(object s, EventArgs a)
            {
                // A button drawn translucent (Alpha below 1) ignores taps.
                if (btnLocationCourier.Alpha < 1)
                {
                    return;
				}

                // The order is refreshed first, without a message, so the courier position is as
                // current as the server can give.
                await UpdateOrderInfoAsync(false);

                var location = _history.OrderInfo?.CourierInfo?.Location;
                // Both coordinates must be strictly positive. Zero, a negative value or a missing
                // location shows the "cannot track" toast instead of opening maps.
                if (location != null && location.Latitude > 0 && location.Longitude > 0)
                {
                    CallMaps(_history.OrderInfo?.CourierInfo?.Location?.Latitude ?? 0, _history.OrderInfo?.CourierInfo?.Location?.Longitude ?? 0);
                }
                else
                {
                    Util.ToastShow("Не удается отследить курьера. Попробуйте повторить позднее", ToastLength.Short, this);
                }
            }
            btnLocationCourier.Click -= btnLocationCourierClick;
			btnLocationCourier.Click += btnLocationCourierClick;

            void btnCallClick(object sender, EventArgs e)
            {
                // Organization info is read from settings on the first tap and reused after that.
                _organization ??= AppSettings.OrganizationInfo;
                Util.OpenPhoneList(_organization?.PhoneList, _organization?.PhoneOriginalList, _context);
            }
            // The call section and its handler exist only when an organization phone is
            // configured.
            if (!string.IsNullOrEmpty(AppSettings.OrganizationPhone))
            {
				vCall.Visibility = ViewStates.Visible;
                btnCall.Click -= btnCallClick;
                btnCall.Click += btnCallClick;
			}
			else
			{
				vCall.Visibility = ViewStates.Gone;
			}

            // If the app is updating this very order right now (ChangeOrderId equals LocalId), its
            // in-progress status is adopted, so the indicator shows at once. Otherwise the order
            // counts as settled.
            _historyStatus = AppDelegate.Sender?.ChangeOrderId == _history.LocalId ? AppDelegate.Sender.ChangeOrderStatus : AppProcessStatusType.Success;
            // Posted so it runs after layout, when the tab widget has a measured height. The
            // bottom bar margin grows by that height, so the buttons sit above the tabs; with no
            // tab host it grows by 0.
            svClient.Post(() =>
            {
                int height = _context?.FindViewById<TabHost>(Android.Resource.Id.Tabhost)?.TabWidget?.MeasuredHeight ?? 0;
                LinearLayout.LayoutParams param = (LinearLayout.LayoutParams)llBottom.LayoutParameters;
                param.BottomMargin += height;
                llBottom.LayoutParameters = param;
            });
			// The first redraw comes before subscribing. SubscribeEvent then marks the form
			// visible, so the first OnResume does not redraw again.
			RefreshOrderInfo();
            SubscribeEvent();
            // The default state applies only when the extra is absent.
            ApiDeliveryWorker.State orderState = (ApiDeliveryWorker.State)Intent.Extras.GetInt("orderState", 6);
            string orderStatus = Intent.Extras.GetString("orderStatus");
            // A status passed with the intent overrides the deserialized one on the order, its
            // OrderInfo and the status label, and then a silent server update is requested.
            if (orderStatus.IsNotNull() && _history.OrderInfo != null)
            {
				_history.OrderInfo.Status = orderStatus;
				_history.State = orderState;
				_history.Status = orderStatus;
                SetStatus(orderState, orderStatus);
                UpdateOrderInfo(false);
			}

            // The configuration can ask for one more silent update each time the form opens.
            if (AppConfig.External.OrderStatusUpdateAfterOpenForm)
			{
                UpdateOrderInfo(false);
			}

            // A message with a non-empty URL is shown in the URL dialog over the host activity.
            if (_message?.Url != null && _message.Url.IsNotNull())
            {
                MessageListForm.ShowUrlDialog(_context, _message);
            }


			void btnBackClick(object sender, EventArgs e)
			{
				CloseForm();
			}
		}

		/// <summary>
		/// Maps an order state to its status text colour. New and Register share a colour, as do
		/// Completed and Canceled, and any other state uses the normal form text colour.
		/// </summary>
		public static Color GetColor(ApiDeliveryWorker.State state)
		{
			return state switch
			{
				ApiDeliveryWorker.State.Fail => AppColor.OrderStatusNotSent,
				ApiDeliveryWorker.State.New => AppColor.OrderStatusNew,
				ApiDeliveryWorker.State.Register => AppColor.OrderStatusNew,
				ApiDeliveryWorker.State.Cooking => AppColor.OrderStatusCook,
				ApiDeliveryWorker.State.OnWay => AppColor.OrderStatusTransferred,
				ApiDeliveryWorker.State.Completed => AppColor.OrderStatusClosed,
				ApiDeliveryWorker.State.Canceled => AppColor.OrderStatusClosed,
                _ => AppColor.FormText,
			};
		}

		/// <summary>
		/// The list sits inside a ScrollView, so its height is set from its children after the
		/// adapter swap. The view then scrolls back to the top.
		/// </summary>
		private void UpdateProductListSource(List<Basket> productList)
		{
			lvOrder.Adapter = new HistoryProductListAdapter(this, productList);
			Util.SetListViewHeightBasedOnChildren(lvOrder);
			svClient.SmoothScrollTo(0, 0);
		}

		/// <summary>
		/// Recomputes which buttons show from the configuration and _history. Refresh shows only
		/// for orders that are neither Completed nor Canceled, that have a non-empty OrderId, and
		/// only while the status indicator is hidden. Feedback needs a Completed order with no
		/// opinion or an unsent one. Courier tracking needs a delivery (not self-service) order in
		/// OnWay with OrderInfo present.
		/// </summary>
		private void RefreshButton()
		{
			// Repeat needs the button enabled and no required order type. With the "only closed"
			// option it also needs a Completed order.
			vRepeat.SetVisible(!_configExternal.HistoryOrderRepeatButtonHidden && !_configExternal.OrderTypeRequired && (!_configExternal.HistoryOrderRepeatButtonOnlyClosed || _history.State == ApiDeliveryWorker.State.Completed));
            if (_history.State != ApiDeliveryWorker.State.Completed && _history.State != ApiDeliveryWorker.State.Canceled)
            {
                if (_history.OrderId != null && _history.OrderId != Guid.Empty)
                {
                    btnRefresh.SetVisible(!pbStatus.IsVisible());
				}
				else
				{
					btnRefresh.Visibility = ViewStates.Gone;
				}
			}
			else
			{
                btnRefresh.Visibility = ViewStates.Gone;
			}
            btnFeedback.SetVisible(!AppConfig.External.FeedbackButtonHidden && (_history.State == ApiDeliveryWorker.State.Completed && (_history.Opinion == null || !_history.Opinion.IsSend)));
			// The bottom bar is hidden when none of the call button, repeat section or call
			// section is visible.
			llBottom.SetVisible(btnCall.IsVisible() || vRepeat.IsVisible() || vCall.IsVisible());
            btnLocationCourier.SetVisible(AppConfig.External.CourierLocationButtonVisible && _history != null && !_history.IsSelfService && _history.OrderInfo != null && _history.State == ApiDeliveryWorker.State.OnWay);
		}

        private void CallMaps(double latitude, double longitude)
        {
            try
            {
                // Any exception from opening the maps app becomes a toast, so a missing maps
                // handler does not crash the form.
                Util.OpenMapsApp(latitude, longitude, _context);
            }
            catch
            {
                Util.ToastShow("Не удается отследить курьера. Попробуйте повторить позднее", ToastLength.Short, _context);
            }
        }

		protected override void OnResume()
		{
			base.OnResume();
            // Resume and pause only switch the visibility flag and replay a missed update. The
            // subscription itself lasts until OnDestroy.
            OnResumeForm();
        }

		protected override void OnPause()
		{
			base.OnPause();
            OnStopForm();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // After this ChangeOrderIfNeeded is no longer called for a destroyed form.
            UnSubscribeEvent();
        }

        private void StartUpdateStatusAnimation()
		{
            // The refresh icon and the progress indicator take turns, so refresh is hidden while
            // the indicator runs.
            pbStatus.Visibility = ViewStates.Visible;
            pbStatus.StartProgressBar();
            btnRefresh.Visibility = ViewStates.Gone;
		}

        private void StopUpdateStatusAnimation()
		{
            // The indicator is hidden before RefreshButton runs, because RefreshButton shows
            // refresh only when the indicator is invisible.
            pbStatus.Visibility = ViewStates.Gone;
            pbStatus.StopProgressBar();
            RefreshButton();
		}

        private void ShowBasketForm()
        {
            Intent activity = new Intent(this, typeof(TabHostForm));
            activity.PutExtra("paramShowActivity", nameof(BasketForm));
            // ClearTop returns to an existing tab host instance, which is asked to open the basket
            // tab.
            activity.AddFlags(ActivityFlags.ClearTop);
            _context.StartActivity(activity);
        }

		private void CloseForm()
		{
            // The pending auto-update is cancelled first, so no status request fires after the
            // form is gone.
            CancelTimerUpdate();
            (this.Parent as MenuActivityGroup)?.OnBackPressed();
		}

        private void SubscribeEvent()
		{
            // Unsubscribing first leaves exactly one subscription however often this runs.
            UnSubscribeEvent();
			AppDelegate.Sender.OnChangeOrder += ChangeOrderIfNeeded;
            _isFormVisible = true;
		}

		private void UnSubscribeEvent()
		{
			AppDelegate.Sender.OnChangeOrder -= ChangeOrderIfNeeded;
		}

        private void ChangeOrderIfNeeded(History newHistory, AppProcessStatusType newHistoryStatus)
        {
            // Updates for any other order are ignored.
            if (newHistory.LocalId != _history.LocalId)
            {
                return;
            }
            _history = newHistory;
            _historyStatus = newHistoryStatus;

            if (_isFormVisible && _historyStatus == AppProcessStatusType.Processing)
            {
                // UI work is sent to the UI thread because the event may be raised elsewhere.
                // Processing only starts the indicator, while Success redraws everything, which
                // also stops it.
                RunOnUiThread(StartUpdateStatusAnimation);
            }
            if (_isFormVisible && _historyStatus == AppProcessStatusType.Success)
            {
                RunOnUiThread(RefreshOrderInfo);
            }
            // A hidden form records that it missed an update; a visible one clears the flag.
            // Statuses other than Processing and Success are stored but not drawn.
            _isChangeHistory = !_isFormVisible;
        }

        private void OnResumeForm()
        {
            // The first resume after OnCreate finds the flag already set by SubscribeEvent and
            // does nothing.
            if (_isFormVisible)
            {
                return;
            }
            _isFormVisible = true;

			if (_isChangeHistory)
			{
				_isChangeHistory = false;
				RefreshOrderInfo();
			}
		}

		private void OnStopForm()
        {
            _isFormVisible = false;
		}

        /// <summary>
        /// An async void wrapper, so the Action&lt;bool&gt; the dialog expects can start the async
        /// repeat.
        /// </summary>
        private async void RepeatOrder(bool isSameOrderPoint)
        {
            await RepeatOrderAsync(isSameOrderPoint);
		}

		private async Task RepeatOrderAsync(bool isSameOrderPoint)
        {
			// An order with no items, or no order at all, cannot be repeated.
			if ((_history?.OrderItemList?.Count ?? 0) == 0)
			{
				Util.ToastShow("Заказ не может быть продублирован", ToastLength.Short, _context);
				return;
			}

            List<Guid> terminalIdList;
            // "Same point" reuses the order's delivery terminal when it is known. Otherwise the
            // department is switched to one in the current region that sells the first ordered
            // item, and the active terminals are used.
            if (isSameOrderPoint && _history.OrderInfo?.DeliveryTerminal != null)
			{
				terminalIdList = new List<Guid> { _history.OrderInfo.DeliveryTerminal.DeliveryTerminalId };
			}
			else
			{
                await ChangeDepartmentAsync(AppSettings.Region, _history.OrderItemList.First().Id);
				terminalIdList = AppSettings.TerminalIdActiveList;
			}

            // The result is true when at least one ordered product no longer exists in the
            // catalogue.
            bool isNotFindSomeProduct = await InitBasketList(terminalIdList, isSameOrderPoint);

			if (_basketList.Count == 0)
			{
				Util.ToastShow("Данный заказ не может быть продублирован. Ни один из товаров не доступен для заказа", ToastLength.Short, _context);
				return;
			}

            // For the same point the region and department are restored to match the old terminal.
            // Only multi-region or multi-department setups need this.
            if (isSameOrderPoint)
			{
                // восстанавливаем город и подразделение
                if (AppSettings.IsRegionMulti || AppSettings.IsDepartmentMulti)
                {
                    await ChangeRegionAsync();
                    // The department chosen is the highest-ordered one of that terminal that sells
                    // the first basket product.
                    await ChangeDepartmentAsync(terminalIdList.First(), _basketList.First().Product.Id);
                }
            }			

            {
                // The basket is saved before listeners are told of the change. A failed save stops
                // here, without opening the basket.
                bool isSaveSuccess = await DatabaseHelper.SaveBasketAsync(_basketList);
                if (!isSaveSuccess)
                {
                    Util.ToastShow("Заказ не может быть продублирован", ToastLength.Long, _context);
                    return;
                }

                this.RaiseEventChangeBasket(_basketList);
            }

            if (isNotFindSomeProduct)
            {
                Util.ToastShow("Заказ изменен, некоторые позиции на данный момент недоступны для заказа", ToastLength.Short, _context);
            }

            ShowBasketForm();
		}

		/// <summary>
		/// Builds _basketList from the order items and returns true only if some item's product was
		/// not found. Service and delivery items, items not in the menu, items banned at every
		/// terminal and items stopped everywhere are skipped silently.
		/// </summary>
		private async Task<bool> InitBasketList(List<Guid> terminalIdList, bool isSameOrderPoint)
		{
            _basketList = new List<Basket>();

            bool isNotFind = false;
            List<StopListItem> stopListByTerminal = await DatabaseHelper.GetStopListByTerminalAsync(terminalIdList);
            // The stop list holds one product id per terminal entry whose balance is zero or
            // below. Null means no stop data.
            List<Guid> stopList = stopListByTerminal?.Where(s => s.Balance <= 0).Select(s => s.ProductId).ToList();
            foreach (OrderItem orderItem in _history.OrderItemList)
			{
                Product product;
                if (isSameOrderPoint)
				{
					product = await DatabaseHelper.GetProductAsync(orderItem.Id);
				}
				else
				{
					// For another point the product must be in the active department's list for
					// the current region. This list is loaded again for every item.
					List<Product> list = await DatabaseHelper.GetProductListByDepartmentAsync(AppSettings.Region, AppSettings.DepartmentIdActive);
					product = list.FirstOrDefault(p => p.Id == orderItem.Id);
				}

				if (product == null)
				{
					isNotFind = true;
					continue;
				}
				if (product.IsDeliveryService || product.IsServiceFee)
				{
					continue;
				}
                if (!product.IsIncludedInMenu)
                {
                    continue;
                }
				// Example: terminals [A, B] with the product banned only at A leaves [B], so the
				// product is kept. Banned at both leaves nothing, so it is skipped.
				if (terminalIdList != null && product.ProhibitedToSaleOn != null)
				{
					var prohibitedTerminalIdList = product.ProhibitedToSaleOn.Select(pt => pt.TerminalId);
					var diff = terminalIdList.Except(prohibitedTerminalIdList);
					if (!diff.Any())
					{
						continue;
					}
				}
				// The product stays unless it is stopped at as many terminals as are being used.
				// For example, with 2 terminals, stopped at one gives 1 < 2 and it is kept;
				// stopped at both gives 2 and it is skipped.
				if (stopList == null || stopList.Count == 0 || terminalIdList == null || terminalIdList.Count == 0 || stopList.Count(s => s == product.Id) < terminalIdList.Count)
				{
					// A scale of 1 truncates the amount. Another positive scale divides by it, so
					// amount 1.5 at scale 0.5 gives 3. A scale of zero or less gives 1. The count
					// is then capped at MaxCountInOrder when that is positive.
					int count = product.WeightScale > 0 ? (product.WeightScale == 1 ? (int)orderItem.Amount : (int)(orderItem.Amount / product.WeightScale)) : 1;
					if (product.MaxCountInOrder > 0 && count > product.MaxCountInOrder)
					{
						count = product.MaxCountInOrder;
					}
                    await AddBasket(product, count);
				}
			}

            return isNotFind;
		}

		private async Task ChangeRegionAsync()
		{
            // With no delivery terminal on the order, or a terminal no longer stored, the region
            // stays as it is.
            if (_history.DeliveryTerminalId == null)
			{
                return;
			}

            var terminalList = await DatabaseHelper.GetTerminalListAsync();
			var terminal = terminalList?.FirstOrDefault(t => t.Id == _history.DeliveryTerminalId);

			if (terminal == null)
			{
				return;
			}

            if (AppSettings.IsRegionMulti)
			{
				// In multi-region mode the region becomes the first one listed for the terminal. A
				// terminal with no region leaves it unchanged.
				string region = terminal.RegionList.FirstOrDefault();
				if (region.IsNull())
				{
					return;
                }

                await UpdateRegionAsync(region);
			}
		}

		private static async Task ChangeDepartmentAsync(Guid terminalId, Guid productId)
		{
            var terminalList = await DatabaseHelper.GetTerminalListAsync();
			var terminal = terminalList?.FirstOrDefault(t => t.Id == terminalId);
			if (terminal == null)
			{
				return;
			}
			List<Group> list = (await DatabaseHelper.GetDepartmentListAsync()).Where(d => terminal.DepartmentIdList.Contains(d.Id)).ToList();
			// Sorted by Order, highest first, so Orders 1, 5, 3 are searched as 5, 3, 1.
			list.Sort((x, y) => y.Order.CompareTo(x.Order));
            List<Guid> departmentIdList = list.Select(d => d.Id).ToList();
            await ChangeDepartmentAsync(departmentIdList, productId);
        }

		private static async Task ChangeDepartmentAsync(string region, Guid productId)
		{
            List<Group> list = await DatabaseHelper.GetDepartmentListAsync(region);
			list.Sort((x, y) => y.Order.CompareTo(x.Order));
            List<Guid> departmentIdList = list.Select(d => d.Id).ToList();
            await ChangeDepartmentAsync(departmentIdList, productId);
        }

        private static async Task ChangeDepartmentAsync(List<Guid> departmentIdList, Guid productId)
		{
            // An empty list, single-department mode or no department that sells the product all
            // leave the active department unchanged.
            if (departmentIdList == null || departmentIdList.Count == 0)
			{
				return;
			}

			if (AppSettings.IsDepartmentMulti)
			{
                Guid departmentId = await GetDepartmentAsync(departmentIdList, productId);
				
				if (departmentId == Guid.Empty)
				{
					return;
				}
				await UpdateDepartmentAsync(departmentId);
			}
		}

		private static async Task<Guid> GetDepartmentAsync(List<Guid> departmentIdList, Guid productId)
		{
			// Returns the first department, in list order, whose product list for the current
			// region contains the product, or Guid.Empty if none does.
			foreach (var departmentId in departmentIdList)
			{
				List<Product> list = await DatabaseHelper.GetProductListByDepartmentAsync(AppSettings.Region, departmentId);
				if (list != null)
				{
					if (list.Exists(p => p.Id == productId))
					{
						return departmentId;
					}
				}
			}

			return Guid.Empty;
		}

		private static async Task UpdateRegionAsync(string region)
		{
            // The new value is stored before listeners are told, so handlers read the updated
            // setting.
            await AppSettings.UpdateRegion(region);
            AppDelegate.Sender?.RaiseEventRegionChanged();
		}

		private static async Task UpdateDepartmentAsync(Guid departmentId)
		{
			await AppSettings.UpdateDepartmentAsync(departmentId);
            AppDelegate.Sender?.RaiseEventChangeDepartment(departmentId);
        }

        private void ShowOrderPointConfirmDialog(Action<bool> action)
        {
            // Index 0 means yes, 1 means no, and 2 (cancel) or any other index falls to the
            // default and does nothing.
            var optionList = new List<string> { "Да", "Нет", "Отмена" };
            string message = _history.IsSelfService
                ? "Вы хотите забрать заказ на той же точке?"
                : "Вы хотите повторить заказ на тот же адрес?";
            PopupMenuListDialog popupMenuListDialog = new PopupMenuListDialog(_context, message, optionList, -1);
            popupMenuListDialog.OnItemClick -= OnClickPopupMenu;
            popupMenuListDialog.OnItemClick += OnClickPopupMenu;
            popupMenuListDialog.Show();

            void OnClickPopupMenu(int index)
            {
                switch (index)
                {
                    case 0:
                        action(true);
                        break;

                    case 1:
                        action(false);
                        break;

                    default:
                        break;
                }
            }
        }

        private async Task AddBasket(Product product, int count)
        {
			// When an order type is required and the availability check returns a value, the
			// product is left out of the basket.
			if (_configExternal.OrderTypeRequired && BasketForm.CheckOrderTypeAvailable(product).IsNotNull())
			{
                return;
			}

            List<OrderItemModifier> orderItemModifierList = null;

			// Only checked modifiers become order modifiers. The list stays null when none are
			// checked, and a null list is what the merge step below looks for.
			product.ModifierExList = await DatabaseHelper.GetModifierExListAsync(product.Id);
            if (product.ModifierExList != null && product.ModifierExList.Count > 0)
			{
                foreach (ModifierEx item in product.ModifierExList?.Where(m => m.IsChecked))
				{
					orderItemModifierList ??= new List<OrderItemModifier>();
					OrderItemModifier orderItemModifier = new OrderItemModifier
					{
						Id = item.Modifier.Id,
						Name = item.Modifier.Name,
						Code = item.Modifier.Code,
						Category = item.Modifier.Category,
						OrderItemId = Guid.NewGuid()
					};
					if (item.IsGroup)
					{
						orderItemModifier.GroupId = new Guid(item.Modifier.GroupId.ToString());
						orderItemModifier.GroupName = item.GroupName;
					}
                    decimal price = item.Modifier.GetPriceByTerminal(AppSettings.OrderTypeActive);
					orderItemModifier.Amount = item.Count;
                    // Free modifiers keep only their amount. Paid ones charge only the count above
                    // the free quantity: price 50, count 3 and 1 free give 100, and a count below
                    // the free quantity gives 0.
                    if (price != 0)
					{
                        orderItemModifier.FreeQuantity = item.FreeQuantity;
	                    orderItemModifier.Price = price;
	                    orderItemModifier.Sum = price * (Math.Max(0, item.Count - item.FreeQuantity));
	                    if (item.Modifier?.VatCode is not null)
	                    {
		                    orderItemModifier.VatCode = item.Modifier.VatCode;
	                    }
					}
                    orderItemModifierList.Add(orderItemModifier);
				}
			}

			// -1 means "add a new line". Lines can merge only for non-excise products: with a line
			// of the same product and no modifiers, or with one whose modifiers match one by one
			// on amount, sum, group, name and id.
			int index = -1;
            if (!Product.IsExcise)
            {
                if (orderItemModifierList == null)
                {
                    index = _basketList.FindIndex(x => x.Product.Id == product.Id && x.ModifierList == null);
                }
                else
                {
                    List<Basket> findList = _basketList.FindAll(x => x.Product.Id == product.Id && x.ModifierList != null && x.ModifierList.Count == orderItemModifierList.Count);
                    foreach (Basket bas in findList)
                    {
                        bool isDiff = true;
                        for (int i = 0; i <= bas.ModifierList.Count - 1; i++)
                        {
                            if (bas.ModifierList[i].Amount != orderItemModifierList[i].Amount
                                || bas.ModifierList[i].Sum != orderItemModifierList[i].Sum
                                || bas.ModifierList[i].GroupId != orderItemModifierList[i].GroupId
                                || bas.ModifierList[i].GroupName != orderItemModifierList[i].GroupName
                                || bas.ModifierList[i].Id != orderItemModifierList[i].Id
                                || bas.ModifierList[i].Name != orderItemModifierList[i].Name)
                            {
                                isDiff = false;
                                break;
                            }
                        }

                        if (isDiff)
                        {
                            index = _basketList.FindIndex(x => x.Id == bas.Id);
                            break;
                        }
                    }
                }
            }
			OrderTypeEnum orderType = AppSettings.OrderTypeActive;
			// Unit price is the base price, plus the default modifier sum for price-modifier
			// products, times the weight scale. Base 200 plus 20 at scale 0.5 gives 110, and the
			// line sum is that times the count.
			decimal itemPrice = (product.GetPriceByTerminal(orderType) + (product.IsPriceModifier ? product.GetModifierDefaultSumByTerminal(orderType) : 0)) * product.WeightScale;
			if (index < 0)
			{
				// Order takes the current line count, so lines keep the order they were added in.
				_basketList.Add(new Basket { Order = _basketList.Count, Product = product, Count = count, Sum = itemPrice * count, ModifierList = orderItemModifierList });
			}
			else
			{
				// A merge adds the counts, recomputes the sum from the new total, and takes the
				// newly built modifier list.
				_basketList[index].Count += count;
				_basketList[index].Sum = itemPrice * _basketList[index].Count;
				_basketList[index].ModifierList = orderItemModifierList;
			}
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListAddBasket)
			{
                Metrics.EventAddBasket(AppSettings.OwnerPhone, product.Name, itemPrice);
            }
        }

        private void RefreshOrderInfo()
        {
            // The indicator is set first so RefreshButton, called near the end, sees its final
            // visibility.
            if (_historyStatus == AppProcessStatusType.Processing)
            {
                StartUpdateStatusAnimation();
            }
            else
            {
                StopUpdateStatusAnimation();
            }

            lblNumber.Text = _history.Number.IsNull() ? "Без номера" : $"{"№"} {_history.Number}";
            string text = "Заказ".ToUpper(AppConfig.CaptionTextUpper);
			// The creation date is added to the title only when one is set.
			if (_history.DateCreate > DateTime.MinValue)
			{
				text += $" ({_history.DateCreateStr})";
			}
            btnBack.SetText(text);
            lblDateDelivery.Text = _history.DateDeliveryStr;

            lblAddressCaption.Text = _history.IsSelfService ? "Точка" : "Адрес";
			lblAddress.Text = _history.IsSelfService ? _history.DeliveryTerminalName : _history.AddressName;
			if (_history.PaymentTypeString.IsNotNull())
			{
				lblPay.SetVisible(true, true);
				lblPay.Text = _history.PaymentTypeString;
			}
			else
			{
                lblPay.SetHidden();
			}
            lblPayCaption.SetVisible(lblPay.IsVisible(), true);
            lblDurationCaption.SetHidden();
            lblDuration.SetHidden();

			// With a discount, the plain total shows the undiscounted Sum and the final line uses
			// the discount colour. Without one, only the final total shows.
			if (_history.Discount > 0)
			{
				vSumWithoutDiscount.SetVisible(true, true);
				lblSumCaption.SetHidden(false);
				lblSumCaption.SetTextColor(AppColor.Discount);
				lblSum.SetTextColor(AppColor.Discount);
				lblSumCaption.SetText("Итого (со скидкой)");
				lblSumWithoutDiscount.Text = _history.Sum.ToCurrencyStr();
			}
			else
			{
				lblSumCaption.SetTextColor(AppColor.Price);
                lblSumCaption.SetVisible(true, true);
				lblSum.SetTextColor(AppColor.Price);
				lblSumCaption.SetText("Итого");
				vSumWithoutDiscount.SetHidden();
			}
            lblSum.Text = _history.SumWithDiscount.ToCurrencyStr();
            lblReciepient.Text = _history.Recipient;
            lblComm.Text = _history.Comment;
			vComment.SetVisible(lblComm.Text.IsNotNull());

			// Display-only basket lines. Count is the amount truncated to Int16, and a fractional
			// amount is also kept as Weight: 2.5 gives Count 2 and Weight 2.5, while 3 gives Count
			// 3 and Weight -1.
			List<Basket> basketList = new List<Basket>();
            if (_history?.OrderItemList?.Any() == true)
			{
				foreach (OrderItem item in _history.OrderItemList)
				{
					Basket basket = new Basket
					{
						Count = decimal.ToInt16(item.Amount),
						Sum = item.Sum,
						Product = new Product { Name = item.Name }
					};
                    if (item.Amount - Math.Truncate(item.Amount) > 0)
                    {
                        basket.Product.Weight = item.Amount;
                    }
                    else
                    {
                        basket.Product.Weight = -1;
                    }
					basketList.Add(basket);
				}
			}
            UpdateProductListSource(basketList);
			lblOrderCaption.SetText(_lblOrderCaptionHint);
            if (_history != null)
            {
                SetStatus(_history.State, _history.Status);
            }
			RefreshButton();
            // Each redraw schedules the next single delayed update, so an order keeps being polled
            // while the form is redrawn.
            if (AppConfig.External.OrderStatusAutoUpdateInterval > 0)
            {
                RunTimerUpdate();
            }
		}

        /// <summary>
        /// A fire-and-forget wrapper that swallows every exception from the update.
        /// </summary>
        private async void UpdateOrderInfo(bool isShowMessage = true)
        {
            try
            {
                await UpdateOrderInfoAsync(isShowMessage);
            }
            catch 
            { }
        }

        private async Task UpdateOrderInfoAsync(bool isShowMessage = true)
        {
            // Skipped while the archive is loading or another order update is running. The actual
            // request and any messages are handled by AppDelegate.Sender.
            if (AppDelegate.Sender == null
                || AppDelegate.Sender.ArchiveLoadingStatus == AppProcessStatusType.Processing
                || AppDelegate.Sender.ChangeHistoryUpdatingStatus == AppProcessStatusType.Processing)
            {
                return;
            }

            await AppDelegate.Sender.UpdateOrderInfoAsync(_history, isShowMessage, _context);
        }
                
        private void SetStatus(ApiDeliveryWorker.State state, string status)
        {
            lblStatus.SetText(status);
            lblStatus.SetTextColor(GetColor(state));
            // The caption is hidden when the status is empty, and nothing here shows it again.
            if (status.IsNull())
            {
                lblStatusCaption.SetHidden();
            }
		}

        /// <summary>
        /// A fire-and-forget wrapper, so a failed timed update cannot crash the form.
        /// </summary>
        private async void RunTimerUpdate()
        {
            try
            {
                await RunTimerUpdateAsync();
			}
            catch
            {
            }
		}

        private async Task RunTimerUpdateAsync()
        {
            // Any earlier delay is cancelled, so only one timed update is ever pending.
            CancelTimerUpdate();

            using (_ctsUpdate = new CancellationTokenSource())
            {
                try
                {
                    // Waits the configured number of seconds. Cancellation, or any other failure
                    // of the wait, ends the run without updating.
                    await Task.Delay(TimeSpan.FromSeconds(AppConfig.External.OrderStatusAutoUpdateInterval), _ctsUpdate.Token);
                }
                catch
                {
                    return;
                }
            }

            // The token source is disposed once the wait ends. The update that follows shows
            // messages, unlike the silent ones in OnCreate.
            await UpdateOrderInfoAsync();
        }

        private void CancelTimerUpdate()
        {
            try
            {
                // Cancels and disposes any pending delay, and always leaves the field null, even
                // if the calls throw.
                _ctsUpdate?.Cancel();
                _ctsUpdate?.Dispose();
            }
            catch 
            {
                _ctsUpdate = null;
            }
            _ctsUpdate = null;
        }
    }
}
