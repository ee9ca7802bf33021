/*
 * Runs the basket tab and holds the add-to-basket logic shared with other screens. The activity
 * reloads basket lines from DatabaseHelper, shows them through BasketListAdapter and keeps the
 * footer totals in step with the loyalty result. It listens to AppDelegate basket and loyalty
 * events, acting at once while visible and otherwise setting flags that OnResumeForm replays.
 * Count changes, removals and clearing write the whole basket list back and then call
 * RaiseEventChangeBasket. The static members add or merge lines, check order types and turn
 * loyalty program results into footer totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Вкладка корзины: строки корзины с модификаторами, количеством и суммами, результат расчёта
    /// лояльности и переход к оформлению заказа.
    /// </summary>
    [Activity(Label = "Корзина", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BasketForm : Activity
    {
        #region Ui

        private ListView lvBasket;
        private TextView lblEmptyList;
        private TextView lblNotification;
        private LinearLayout vFooter;
        private LinearLayout vCountFooter;
        private LinearLayout vDiscountFooter;
        private LinearLayout vMarkupFooter;
        private TextView lblCountFooter;
        private TextView lblSumFooter;
        private TextView lblDiscountFooterTitle;
        private TextView lblDiscountFooter;
        private TextView lblMarkupFooterTitle;
        private TextView lblMarkupFooter;
        private TextView lblPayFooter;
        private TextView lblHint;
        private ImageView pbLoyalty;
        private Button btnClear;
        private Button btnOrder;
        private Activity _context;
        #endregion

        #region Attribute

        /// <summary>
        /// These are the product lines currently shown. Lines of other item types or without a
        /// product are filtered out on load.
        /// </summary>
        private List<Basket> _basketList = new List<Basket>();
        /// <summary>
        /// Discount and markup from the last loyalty result; UpdateFooter uses them to work out the
        /// amount to pay.
        /// </summary>
        private decimal _discount;
        private decimal _markup;
        /// <summary>
        /// While this is false, incoming events only set the deferred flags below instead of
        /// redrawing the screen.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Set when a basket or loyalty event arrived while the form was hidden. OnResumeForm
        /// clears each flag and handles its update.
        /// </summary>
        private bool _isUpdateBasket;
        private bool _isUpdateLoyalty;
        /// <summary>
        /// Keeps a second product card from opening while one is starting.
        /// </summary>
        private bool _isChildFormVisible;
        #endregion

        #region Override

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.BasketForm);
            // Inside a tab group the parent activity is used for dialogs, toasts and starting
            // child screens.
            _context = Parent ?? this;
            Util.UtilContext = _context;

            var lblTitle = FindViewById<Button>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            btnClear = FindViewById<Button>(Resource.Id.btnClear) ?? throw new NullReferenceException();
            lblNotification = FindViewById<TextView>(Resource.Id.lblNotification) ?? throw new NullReferenceException();
            lvBasket = FindViewById<ListView>(Resource.Id.lvBasket) ?? throw new NullReferenceException();
            lblEmptyList = FindViewById<TextView>(Resource.Id.lblEmptyList) ?? throw new NullReferenceException();
            vFooter = FindViewById<LinearLayout>(Resource.Id.vFooter) ?? throw new NullReferenceException();
            vCountFooter = FindViewById<LinearLayout>(Resource.Id.vCountFooter) ?? throw new NullReferenceException();
            vDiscountFooter = FindViewById<LinearLayout>(Resource.Id.vDiscountFooter) ?? throw new NullReferenceException();
            vMarkupFooter = FindViewById<LinearLayout>(Resource.Id.vMarkupFooter) ?? throw new NullReferenceException();
            var lblCountFooterTitle = FindViewById<TextView>(Resource.Id.lblCountFooterTitle) ?? throw new NullReferenceException();
            lblCountFooter = FindViewById<TextView>(Resource.Id.lblCountFooter) ?? throw new NullReferenceException();
            var lblSumFooterTitle = FindViewById<TextView>(Resource.Id.lblSumFooterTitle) ?? throw new NullReferenceException();
            lblSumFooter = FindViewById<TextView>(Resource.Id.lblSumFooter) ?? throw new NullReferenceException();
            lblDiscountFooterTitle = FindViewById<TextView>(Resource.Id.lblDiscountFooterTitle) ?? throw new NullReferenceException();
            lblDiscountFooter = FindViewById<TextView>(Resource.Id.lblDiscountFooter) ?? throw new NullReferenceException();
            lblMarkupFooterTitle = FindViewById<TextView>(Resource.Id.lblMarkupFooterTitle) ?? throw new NullReferenceException();
            lblMarkupFooter = FindViewById<TextView>(Resource.Id.lblMarkupFooter) ?? throw new NullReferenceException();
            var lblPayFooterTitle = FindViewById<TextView>(Resource.Id.lblPayFooterTitle) ?? throw new NullReferenceException();
            lblPayFooter = FindViewById<TextView>(Resource.Id.lblPayFooter) ?? throw new NullReferenceException();
            lblHint = FindViewById<TextView>(Resource.Id.lblHint) ?? throw new NullReferenceException();
            pbLoyalty = FindViewById<ImageView>(Resource.Id.pbLoyalty) ?? throw new NullReferenceException();
            btnOrder = FindViewById<Button>(Resource.Id.btnOrder) ?? throw new NullReferenceException();

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            Util.SetTextFont(btnClear, lblNotification, lblEmptyList, lblCountFooterTitle, lblCountFooter, lblSumFooterTitle, lblSumFooter, lblDiscountFooterTitle, lblDiscountFooter,
                lblMarkupFooterTitle, lblMarkupFooter, lblHint, btnOrder);
            Util.SetTextFontBold(lblPayFooterTitle);
            Util.SetTextFontBold(lblPayFooter);
            Util.SetTextColor(AppColor.Discount, lblDiscountFooterTitle, lblDiscountFooter);
            pbLoyalty.SetColor(AppColor.FormText);

            lblTitle.Text = AppLocalization.BasketForm.btnBack.ToUpper(AppConfig.CaptionTextUpper);
            btnClear.Text = AppLocalization.BasketForm.PopupMenuRemoveAll;
            lblEmptyList.Text = AppLocalization.BasketForm.lblEmptyList;
            lblCountFooterTitle.Text = AppLocalization.BasketForm.lblCountFooterTitle;
            lblSumFooterTitle.Text = AppLocalization.BasketForm.lblSumFooterTitle;
            lblDiscountFooterTitle.Text = AppLocalization.BasketForm.lblDiscountFooterTitle;
            lblMarkupFooterTitle.Text = AppLocalization.BasketForm.lblMarkupFooterTitle;
            lblPayFooterTitle.Text = AppLocalization.BasketForm.lblPayFooterTitle;
            btnOrder.Text = AppLocalization.BasketForm.btnOrder.ToUpper();

            // Статичное оповещение из настроек сервера
            lblNotification.SetVisible(AppConfig.External.TextStaticBasketNotification.IsNotNull());
            lblNotification.SetText(AppConfig.External.TextStaticBasketNotification);
            // The count row is shown only when the setting enables it.
            vCountFooter.SetVisible(AppConfig.BasketCountFooterVisible);

            btnClear.SetScaleOnClick(ClearBasket);
            btnOrder.SetScaleOnClick(ShowOrderCheckoutForm);

            // The list is loaded before the loyalty result is read, because UpdateLoyalty uses the
            // saved result only when _basketList is not empty. Events are subscribed last.
            await UpdateListAsync();
            UpdateLoyalty(null);
            SubscribeEvent();
        }

        protected override void OnResume()
        {
            base.OnResume();
            OnResumeForm();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Marking the form hidden makes later events set the deferred flags instead of
            // redrawing a paused screen.
            _isFormVisible = false;
        }

        protected override void OnDestroy()
        {
            // Unsubscribing keeps the shared sender from holding on to this destroyed activity and
            // calling into it.
            UnSubscribeEvent();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // Корзина - вкладка, назад обрабатывает TabHostForm (двойное нажатие для выхода)
            (Parent as TabHostForm)?.OnBackPressed();
        }
        #endregion

        #region Events

        private void SubscribeEvent()
        {
            // Removing the handlers first keeps them from being added twice if this runs again.
            UnSubscribeEvent();
            AppDelegate.Sender.OnChangeBasket += UpdateBasketIfNeeded;
            AppDelegate.Sender.OnChangeOrderLoyalty += UpdateLoyaltyIfNeeded;
            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnChangeBasket -= UpdateBasketIfNeeded;
            AppDelegate.Sender.OnChangeOrderLoyalty -= UpdateLoyaltyIfNeeded;
        }

        private void UpdateBasketIfNeeded(bool isUpdateOnlyFooter)
        {
            // RunOnUiThread lets the event come from any thread while the views are still touched
            // only on the UI thread.
            if (_isFormVisible)
                RunOnUiThread(async () => await UpdateListAsync());

            // The flag is cleared when the update runs now and set when it has to wait for
            // OnResumeForm.
            _isUpdateBasket = !_isFormVisible;
        }

        private void UpdateLoyaltyIfNeeded(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty)
        {
            if (_isFormVisible)
                RunOnUiThread(() => UpdateLoyalty(loyalty));

            // Скрытая форма при показе читает сохранённый результат расчёта
            _isUpdateLoyalty = !_isFormVisible;
        }

        private async void OnResumeForm()
        {
            // A resume while the form is already visible does nothing.
            if (_isFormVisible)
                return;

            _isFormVisible = true;
            // The status bar colour is set again each time the tab returns, because other tabs set
            // their own.
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);
            if (_isUpdateBasket)
            {
                _isUpdateBasket = false;
                await UpdateListAsync();
            }

            if (_isUpdateLoyalty)
            {
                _isUpdateLoyalty = false;
                // Passing null makes UpdateLoyalty read the last saved result, since the event's
                // payload was not kept.
                UpdateLoyalty(null);
            }
        }
        #endregion

        #region Method

        private async Task UpdateListAsync()
        {
            // Lines are reloaded from storage every time, and only product lines with a loaded
            // product reach the adapter.
            _basketList = (await DatabaseHelper.GetBasketListAsync()).Where(x => x.ItemType == BasketItemType.Product && x.Product != null).ToList();

            // Handlers are taken off the old adapter before it is replaced, so it no longer calls
            // back into the form.
            if (lvBasket.Adapter is BasketListAdapter oldAdapter)
            {
                oldAdapter.OnItemClick -= ShowProductForm;
                oldAdapter.OnCountClick -= ChangeCount;
                oldAdapter.OnRemoveClick -= RemoveBasket;
            }

            var adapter = new BasketListAdapter(_context, _basketList);
            adapter.OnItemClick += ShowProductForm;
            adapter.OnCountClick += ChangeCount;
            adapter.OnRemoveClick += RemoveBasket;
            lvBasket.Adapter = adapter;

            // An empty basket shows the empty text and hides the clear button, the footer and the
            // order button.
            var isEmpty = _basketList.Count == 0;
            lblEmptyList.SetVisible(isEmpty);
            btnClear.SetVisible(!isEmpty);
            vFooter.SetVisible(!isEmpty);
            btnOrder.SetVisible(!isEmpty);

            UpdateFooter();
        }

        private void UpdateFooter()
        {
            // Count and sum come from AppSettings, not from the shown list. The amount to pay is
            // sum minus discount plus markup: 1000 - 150 + 30 = 880.
            var sum = AppSettings.BasketSum;
            lblCountFooter.SetText(AppSettings.BasketCount.ToString());
            lblSumFooter.SetText(sum.ToCurrencyStr());
            lblPayFooter.SetText((sum - _discount + _markup).ToCurrencyStr());
        }

        /// <summary>
        /// Показывает результат расчёта лояльности (AppDelegate.OnChangeOrderLoyalty): скидки,
        /// наценки и подсказки. null - взять последний сохранённый результат.
        /// </summary>
        private void UpdateLoyalty(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty)
        {
            // While a calculation is running the spinner turns and the hints stay hidden, since
            // they would belong to the previous result.
            var isProcessing = AppDelegate.Sender?.CalculateOrderLoyaltyStatus == AppProcessStatusType.Processing;
            if (isProcessing)
                pbLoyalty.StartProgressBar();
            else
                pbLoyalty.StopProgressBar();

            // With no result passed in, the saved one is read, but only for a non-empty basket, so
            // an empty basket ends with zero discount and markup.
            loyalty ??= _basketList.Count > 0 ? AppSettings.GetOrderLoyalty()?.Response : null;

            // Totals are reset first so that an absent result leaves no old amounts in the footer.
            _discount = 0;
            _markup = 0;
            var programResults = loyalty?.CheckinResult?.LoyaltyResult?.ProgramResults;
            if (programResults != null)
            {
                // The promo code discount is rounded down the same way as the totals, so
                // GetDiscountMarkupInfo can compare the two exactly.
                var promoCodeDiscount = loyalty.CheckinResult.PromoCode.IsNotNull() ? loyalty.CheckinResult.DiscountSumByPromoCode.RoundFloor(AppConfig.External.BonusDecimalPlaces) : 0;
                var info = GetDiscountMarkupInfo(programResults, _basketList, AppConfig.External.BonusDecimalPlaces, AppConfig.External.LoyaltyDiscountNameVisible, promoCodeDiscount);
                _discount = info.DiscountSum;
                _markup = info.MarkupSum;
                lblDiscountFooterTitle.SetText(info.DiscountTitle);
                lblDiscountFooter.SetText(info.DiscountSumStr);
                lblMarkupFooterTitle.SetText(info.MarkupTitle);
                lblMarkupFooter.SetText(info.MarkupSumStr);
            }

            // Each row appears only for a positive total.
            vDiscountFooter.SetVisible(_discount > 0);
            vMarkupFooter.SetVisible(_markup > 0);

            // Подсказки программы лояльности и проблема проверки заказа
            var hintList = new List<string>();
            if (loyalty?.CheckinResult?.HintList != null)
                hintList.AddRange(loyalty.CheckinResult.HintList.Where(h => h.IsNotNull()));
            if (loyalty?.CheckCreateOrderResult?.Problem.IsNotNull() == true)
                hintList.Add(loyalty.CheckCreateOrderResult.Problem);
            lblHint.SetVisible(!isProcessing && hintList.Count > 0);
            lblHint.SetText(string.Join("\n", hintList));

            UpdateFooter();
        }

        private async void ChangeCount(Basket basket, int delta)
        {
            try
            {
                // Exceptions from the async work become a toast, because an unhandled exception in
                // an async void handler would take down the app.
                await ChangeCountAsync(basket.Id, delta);
            }
            catch
            {
                Util.ToastShow("Не удалось изменить корзину", ToastLength.Short, _context);
            }
        }

        private async Task ChangeCountAsync(Guid basketId, int delta)
        {
            Util.VibrateLight(_context);

            // The full list is reloaded from storage so the change applies to current data rather
            // than the adapter's copy. An id that is no longer present is ignored.
            var baskets = await DatabaseHelper.GetBasketListAsync();
            var item = baskets.Find(x => x.Id == basketId);
            if (item == null)
                return;

            var count = item.Count + delta;
            // Dropping to zero or below removes the line instead of saving a zero count.
            if (count <= 0)
            {
                await RemoveBasketAsync(basketId);
                return;
            }

            // Ограничение на товар считается по всем строкам этого товара
            var maxCountPerOrder = item.Product.MaxCountInOrder;
            // Only increases are checked: the counts of all lines of this product plus delta must
            // stay within the limit. With a limit of 5 and lines of 2 and 3, a +1 is refused while
            // a -1 is allowed.
            if (delta > 0 && maxCountPerOrder > 0 && baskets.Where(x => x.Product != null && x.Product.Id == item.Product.Id).Sum(x => x.Count) + delta > maxCountPerOrder)
            {
                Util.ToastShow($"Максимальное количество {maxCountPerOrder} шт", ToastLength.Short, _context);
                return;
            }

            // Сумма строки пропорциональна количеству: цена единицы вместе с модификаторами
            item.Sum = item.Sum / item.Count * count;
            // Count is updated after Sum because the unit amount comes from the old count: Sum 600
            // at Count 2 going to 3 gives 600 / 2 * 3 = 900.
            item.Count = count;

            // The event is raised only when the save succeeds. A failed save leaves the screen
            // unchanged and shows no message.
            if (await DatabaseHelper.SaveBasketAsync(baskets))
                this.RaiseEventChangeBasket(baskets);
        }

        private async void RemoveBasket(Basket basket)
        {
            try
            {
                await RemoveBasketAsync(basket.Id);
            }
            catch
            {
                // This works the same way as ChangeCount: any failure becomes a short toast.
                Util.ToastShow("Не удалось изменить корзину", ToastLength.Short, _context);
            }
        }

        private async Task RemoveBasketAsync(Guid basketId)
        {
            var baskets = await DatabaseHelper.GetBasketListAsync();
            var item = baskets.Find(x => x.Id == basketId);
            if (item == null)
                return;

            baskets.Remove(item);
            // Пустая корзина очищается вместе с результатом расчёта лояльности
            var isSaved = baskets.Count == 0 ? await DatabaseHelper.ClearBasketAsync() : await DatabaseHelper.SaveBasketAsync(baskets);
            if (!isSaved)
                return;

            // An emptied basket is reported as null, and a non-empty one with the saved list.
            this.RaiseEventChangeBasket(baskets.Count == 0 ? null : baskets);
            Util.ToastShow($"{item.Product?.Name} удален из корзины", ToastLength.Short, _context);
        }

        private void ClearBasket()
        {
            // The basket is cleared only after the user confirms, and the change event follows
            // only a successful clear.
            var popup = new PopupSimpleDialog(_context, AppLocalization.BasketForm.PopupMenuRemoveAll, "Удалить все товары из корзины?", "Да", "Нет");
            popup.OkClick += async () =>
            {
                if (await DatabaseHelper.ClearBasketAsync())
                    this.RaiseEventChangeBasket();
            };
            popup.Show();
        }

        /// <summary>
        /// Открывает карточку товара для изменения строки корзины (ProductForm с paramIsFromBasket).
        /// </summary>
        private async void ShowProductForm(Basket basket)
        {
            // Guards against double taps: while a card is opening, further taps are ignored.
            if (_isChildFormVisible || basket?.Product == null)
                return;

            _isChildFormVisible = true;
            try
            {
                // Отмечаем в списке модификаторов товара выбранные в строке корзины
                var modifierExList = await ProductForm.GetModifierExListAsync(basket.Product.Id) ?? new List<ModifierEx>();
                foreach (var modifierEx in modifierExList)
                {
                    // A group modifier matches only within the same group, and a standalone one
                    // matches by id alone. A match sets the preselected count to its Amount; every
                    // other modifier is unchecked with count 0.
                    var modifier = basket.ModifierList?.Find(m => m.Id == modifierEx.Modifier.Id && (!modifierEx.IsGroup || m.GroupId == modifierEx.GroupId));
                    modifierEx.IsChecked = modifier != null;
                    modifierEx.Count = modifier?.Amount ?? 0;
                }

                // The product and the preset modifiers go through shared storage. The intent
                // carries the basket line id and count so that the card edits this line.
                Util.SetSharedValue("paramProductList", new List<Product> { basket.Product }.Serialized());
                Util.SetSharedValue("paramModifierExList", modifierExList.Serialized());
                var intent = new Intent(_context, typeof(ProductPageForm));
                intent.PutExtra("paramPosition", 0);
                intent.PutExtra("paramProductId", basket.Product.Id + "");
                intent.PutExtra("paramIsFromBasket", true);
                intent.PutExtra("paramBasketId", basket.Id.ToString());
                intent.PutExtra("paramCount", basket.Count);
                // The card slides in from the right while the basket stays in place.
                _context.StartActivity(intent, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_in_right, Resource.Animation.hold)?.ToBundle());
                // The short delay keeps the guard set while the card starts opening, so a quick
                // second tap cannot open another card.
                await Task.Delay(300);
            }
            finally
            {
                _isChildFormVisible = false;
            }
        }

        private void ShowOrderCheckoutForm()
        {
            // Both the stored count and the shown list must be non-empty.
            if (AppSettings.BasketCount == 0 || _basketList.Count == 0)
            {
                Util.ToastShow(AppLocalization.BasketForm.lblEmptyList, ToastLength.Short, _context);
                return;
            }

            // Недоступные в текущей точке позиции нужно убрать до оформления
            if (_basketList.Any(b => !b.IsSaleByTerminal))
            {
                Util.ToastShow(AppLocalization.BasketForm.lblIsSaleByTerminalPart, ToastLength.Short, _context);
                return;
            }

            // Способы получения, общие для всех позиций с метками; без меток доступны все
            List<OrderTypeEnum> orderTypeTagList = null;
            foreach (var basket in _basketList.Where(b => b.Product.OrderTypeTagList is { Count: > 0 }))
            {
                // Products with no tags add no limit. The first tagged product starts the set and
                // each following one narrows it: [Delivery, SelfService] and [SelfService] give
                // [SelfService]. With no tagged product the set stays null.
                orderTypeTagList = orderTypeTagList == null ? basket.Product.OrderTypeTagList.ToList() : orderTypeTagList.Intersect(basket.Product.OrderTypeTagList).ToList();
            }

            // Only an empty intersection blocks checkout. null means no restriction, and then no
            // tag list is passed on.
            if (orderTypeTagList is { Count: 0 })
            {
                Util.ToastShow(AppLocalization.BasketForm.OrderTypeUnionFail, ToastLength.Long, _context);
                return;
            }

            var intent = new Intent(_context, typeof(OrderCheckoutForm));
            if (orderTypeTagList != null)
                intent.PutExtra("paramOrderTypeTagList", JsonConvert.SerializeObject(orderTypeTagList));
            // The sum is passed as a double because intent extras have no decimal type.
            intent.PutExtra("paramSum", Convert.ToDouble(AppSettings.BasketSum));
            _context.StartActivity(intent, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_from_bottom, Resource.Animation.hold)?.ToBundle());
        }
        #endregion

        #region Static

        /// <summary>
        /// Быстрое добавление товара в корзину (без карточки). Модификаторы: переданные или
        /// выбранные по умолчанию. Одинаковая строка (тот же товар и модификаторы) увеличивается на 1.
        /// Ошибки бросаются с причиной во внутреннем исключении.
        /// </summary>
        public static async Task AddBasketAsync(List<ModifierEx> modifierExList, Product product)
        {
            if (product == null)
                throw new ArgumentNullException(nameof(product));

            var orderType = AppSettings.OrderTypeActive;
            // When an order type is required, a product not sold for the active type is refused,
            // with the reason in the inner exception. CheckOrderTypeAvailable returns null when
            // the product is allowed.
            if (AppConfig.External.OrderTypeRequired && CheckOrderTypeAvailable(product) is { } orderTypeMessage && orderTypeMessage.IsNotNull())
                throw new InvalidOperationException(nameof(AddBasketAsync), new Exception(orderTypeMessage));

            // Without a list passed in, the product's modifier list is loaded, and only checked
            // entries become line modifiers.
            modifierExList ??= await ProductForm.GetModifierExListAsync(product.Id);

            // Сумма как в карточке: цена товара и платных сверх бесплатного количества модификаторов
            var sum = product.GetPriceByTerminal(orderType) * product.WeightScale;
            // The list stays null when no modifier is checked. IsSameModifierList treats a null
            // list as equal only to another null list.
            List<OrderItemModifier> orderItemModifierList = null;
            foreach (var modifierEx in modifierExList?.Where(m => m.IsChecked) ?? Enumerable.Empty<ModifierEx>())
            {
                orderItemModifierList ??= new List<OrderItemModifier>();
                var orderItemModifier = new OrderItemModifier
                {
                    Id = modifierEx.Modifier.Id,
                    Name = modifierEx.Modifier.Name,
                    Code = modifierEx.Modifier.Code,
                    Category = modifierEx.Modifier.Category,
                    OrderItemId = Guid.NewGuid(),
                    Amount = modifierEx.Count
                };

                // Group fields are copied only for modifiers chosen inside a group.
                if (modifierEx.IsGroup)
                {
                    orderItemModifier.GroupId = modifierEx.Modifier.GroupId;
                    orderItemModifier.GroupName = modifierEx.GroupName;
                }

                var price = modifierEx.Modifier.GetPriceByTerminal(orderType);
                // Free modifiers are kept on the line without price fields, and paid ones are
                // charged only above FreeQuantity. With price 50, Count 3 and FreeQuantity 1 the
                // modifier sum is 50 * 2 = 100, so at a product price of 300 and WeightScale 1 the
                // line gains 400.
                if (price != 0)
                {
                    orderItemModifier.FreeQuantity = modifierEx.FreeQuantity;
                    orderItemModifier.Price = price;
                    orderItemModifier.Sum = price * Math.Max(0, modifierEx.Count - modifierEx.FreeQuantity);
                    if (modifierEx.Modifier.VatCode != null)
                        orderItemModifier.VatCode = modifierEx.Modifier.VatCode;
                    sum += orderItemModifier.Sum * product.WeightScale;
                }

                orderItemModifierList.Add(orderItemModifier);
            }

            var baskets = await DatabaseHelper.GetBasketListAsync();

            // Строка с тем же товаром и теми же модификаторами (по порядку) объединяется, кроме акцизных
            var basket = Product.IsExcise ? null : baskets.Find(b => b.ItemType == BasketItemType.Product && b.Product != null && b.Product.Id == product.Id && IsSameModifierList(b.ModifierList, orderItemModifierList));
            // With no matching line, a new one is created with the modifier list built above.
            if (basket == null)
            {
                // A new line goes to the end, with its Order set to the current number of lines.
                basket = new Basket { Order = baskets.Count, Product = product, ModifierList = orderItemModifierList };
                baskets.Add(basket);
            }

            // Each call adds exactly one unit and that unit's sum.
            basket.Count += 1;
            basket.Sum += sum;
            // The product object is replaced so that a merged line carries the current price data.
            basket.Product = product;

            var maxCountPerOrder = product.MaxCountInOrder;
            // The limit is checked on the in-memory list after the increment and before saving, so
            // a refused add leaves storage unchanged.
            if (maxCountPerOrder > 0 && baskets.Where(b => b.Product != null && b.Product.Id == product.Id).Sum(b => b.Count) > maxCountPerOrder)
                throw new InvalidOperationException(nameof(AddBasketAsync), new Exception($"Максимальное количество {maxCountPerOrder} шт"));

            // The metric is sent only when the bonus system is active and the setting turns it on.
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListAddBasket)
                Metrics.EventAddBasket(AppSettings.OwnerPhone, product.Name, sum);

            // A failed save is reported like the other errors, with the message in the inner
            // exception.
            if (!await DatabaseHelper.SaveBasketAsync(baskets))
                throw new InvalidOperationException(nameof(AddBasketAsync), new Exception(AppLocalization.ActionForm.AddBasketError));
        }

        private static bool IsSameModifierList(List<OrderItemModifier> first, List<OrderItemModifier> second)
        {
            // Two null lists match, but null against any list, even an empty one, does not.
            if (first == null || second == null)
                return first == null && second == null;

            if (first.Count != second.Count)
                return false;

            // Lists are compared by position, so the same modifiers in a different order count as
            // different. Id, group, amount and sum must all match.
            for (var i = 0; i < first.Count; i++)
            {
                if (first[i].Id != second[i].Id || first[i].GroupId != second[i].GroupId || first[i].Amount != second[i].Amount || first[i].Sum != second[i].Sum)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Проверка, можно ли заказать товар выбранным способом получения.
        /// null - можно, иначе текст причины.
        /// </summary>
        public static string CheckOrderTypeAvailable(Product product)
        {
            var orderType = AppSettings.OrderTypeActive;
            // Способ ещё не выбран - ограничение проверится при его выборе
            if (product == null || orderType == OrderTypeEnum.None)
                return null;

            // A product with no order type list is allowed for every type. Otherwise the active
            // type must be in its list.
            if (product.OrderTypeList is { Count: > 0 } && !product.OrderTypeList.Contains(orderType))
                return $"{product.Name}: {AppLocalization.BasketForm.ProductByOrderTypeUnavailable.ToLower()} ({OrderTypeName(orderType)})";

            return null;
        }

        private static string OrderTypeName(OrderTypeEnum orderType)
        {
            // Any other order type gives an empty name.
            return orderType switch
            {
                OrderTypeEnum.Delivery => "с доставкой",
                OrderTypeEnum.SelfService => "с собой",
                OrderTypeEnum.SelfInside => AppConfig.External.SelfServiceInsideText ?? "на месте",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Итоги скидок и наценок по результату программ лояльности для строк корзины.
        /// Положительная сумма операции - скидка, отрицательная - наценка (сервисный сбор).
        /// Возвращает строку-итог корзины (ItemType = Footer).
        /// </summary>
        public static Basket GetDiscountMarkupInfo(List<ApiDeliveryWorker.Bonus.LoyaltyProgramResult> programResults, List<Basket> basketList, int decimalPlaces, bool isDiscountNameVisible, decimal promoCodeDiscount)
        {
            // The default titles are set up front and replaced below only when program names or a
            // promo code apply.
            var result = new Basket { ItemType = BasketItemType.Footer, DiscountTitle = AppLocalization.BasketForm.lblDiscountFooterTitle, MarkupTitle = AppLocalization.BasketForm.lblMarkupFooterTitle };
            // These are the ids of the shown lines; operations tied to any other line are left
            // out.
            var basketIdList = basketList?.Select(b => b.Id).ToList() ?? new List<Guid>();
            var discountNameList = new List<string>();
            var markupNameList = new List<string>();

            foreach (var program in programResults ?? new List<ApiDeliveryWorker.Bonus.LoyaltyProgramResult>())
            {
                // Операции без привязки к строке относятся ко всему заказу
                var discounts = program?.Discounts?.Where(d => d.OrderItemId == null || basketIdList.Contains(d.OrderItemId.Value)).ToList();
                // A program with nothing for this basket adds neither sums nor names.
                if (discounts == null || discounts.Count == 0)
                    continue;

                // The sign splits each program's operations. With sums 100, 50 and -30, the
                // program adds 150 to the discount with count 2 and 30 to the markup with count 1.
                var discountSum = discounts.Where(d => d.DiscountSum > 0).Sum(d => d.DiscountSum);
                var markupSum = -discounts.Where(d => d.DiscountSum < 0).Sum(d => d.DiscountSum);

                if (discountSum > 0)
                {
                    result.DiscountSum += discountSum;
                    result.DiscountCount += discounts.Count(d => d.DiscountSum > 0);
                    // A program's name is recorded only on the side where it has operations, so
                    // one program can name both a discount and a markup.
                    if (program.Name.IsNotNull())
                        discountNameList.Add(program.Name);
                }

                if (markupSum > 0)
                {
                    result.MarkupSum += markupSum;
                    result.MarkupCount += discounts.Count(d => d.DiscountSum < 0);
                    if (program.Name.IsNotNull())
                        markupNameList.Add(program.Name);
                }
            }

            // Totals are rounded down to the configured decimal places after summing, not for each
            // operation.
            result.DiscountSum = result.DiscountSum.RoundFloor(decimalPlaces);
            result.MarkupSum = result.MarkupSum.RoundFloor(decimalPlaces);

            // Скидка только по промокоду подписывается как промокод, иначе - названиями программ (по настройке)
            if (promoCodeDiscount > 0 && result.DiscountSum == promoCodeDiscount)
                result.DiscountTitle = AppLocalization.BasketForm.lblDiscountByPromoCodeFooterTitle;
            else if (isDiscountNameVisible && discountNameList.Count > 0)
                result.DiscountTitle = string.Join(", ", discountNameList.Distinct());

            // Markup names replace the default title only when the setting allows it.
            if (isDiscountNameVisible && markupNameList.Count > 0)
                result.MarkupTitle = string.Join(", ", markupNameList.Distinct());

            // The discount string has a leading minus and the markup string has none.
            result.DiscountSumStr = $"-{result.DiscountSum.ToCurrencyStr()}";
            result.MarkupSumStr = result.MarkupSum.ToCurrencyStr();
            return result;
        }
        #endregion
    }
}
