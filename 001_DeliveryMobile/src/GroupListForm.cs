/*
 * Drives the menu tab's root screen. It loads departments, active marketing actions and menu
 * groups for the active department from the local database, switches into a search mode that
 * filters the department's products by name, and hosts the order-type picker as an overlay view.
 * OnCreate builds the UI, awaits the first load, then subscribes to app-wide image and order-type
 * events. While the form is hidden, those events only set _isUpdateList, and OnResumeForm reloads
 * on return. Screens are started through the parent activity group or _context, and results from
 * screens opened by the picker come back through OnActivityResult to the overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Корневая форма вкладки меню (внутри GroupListActivityGroup): группы выбранного заведения,
    /// акции, поиск блюд, смена заведения и способа получения заказа.
    /// </summary>
    [Activity(Label = "Меню", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class GroupListForm : Activity
    {
        #region Ui

        private FrameLayout vRoot;
        private Button lblTitle;
        private Button btnSearch;
        private EditText eSearch;
        private Button btnOrderType;
        private LinearLayout vDepartment;
        private TextView lblDepartment;
        private TextView lblActionListCaption;
        private ListView lvAction;
        private ListView lvGroup;
        private ListView lvSearch;
        private TextView lblEmptyList;
        private ImageView pbRefresh;
        private OrderTypeForm _orderTypeForm;
        private Activity _context;
        #endregion

        #region Attribute

        private List<Group> _departmentList = new List<Group>();
        private List<GroupEx> _groupList = new List<GroupEx>();
        private List<MarketingAction> _actionList = new List<MarketingAction>();
        private List<ProductEx> _searchList = new List<ProductEx>();
        /// <summary>
        /// True while the search field and result list replace the group and action lists; most
        /// visibility decisions read it.
        /// </summary>
        private bool _isSearch;
        /// <summary>
        /// Set on resume and in SubscribeEvent, cleared in OnPause. Event handlers redraw or reload
        /// only while it is true.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Set by event handlers while the form is hidden; OnResumeForm resets it before reloading.
        /// </summary>
        private bool _isUpdateList;
        /// <summary>
        /// Set for 300 ms while a product card starts. Both the action and product item handlers
        /// ignore taps while it is set.
        /// </summary>
        private bool _isChildFormVisible;
        #endregion

        #region Override

        /// <summary>
        /// Being async void, this returns to Android at the first await, so OnResume can run while
        /// the first UpdateListAsync is still pending.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.GroupListForm);
            // Внутри группы окном владеет родитель, поэтому диалоги и дочерние формы запускаются от него
            _context = Parent ?? this;
            // Util.UtilContext is shared static state; this form points it at the window owner.
            Util.UtilContext = _context;
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            vRoot = FindViewById<FrameLayout>(Resource.Id.vRoot) ?? throw new NullReferenceException();
            lblTitle = FindViewById<Button>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            btnSearch = FindViewById<Button>(Resource.Id.btnSearch) ?? throw new NullReferenceException();
            eSearch = FindViewById<EditText>(Resource.Id.eSearch) ?? throw new NullReferenceException();
            btnOrderType = FindViewById<Button>(Resource.Id.btnOrderType) ?? throw new NullReferenceException();
            vDepartment = FindViewById<LinearLayout>(Resource.Id.vDepartment) ?? throw new NullReferenceException();
            var lblDepartmentTitle = FindViewById<TextView>(Resource.Id.lblDepartmentTitle) ?? throw new NullReferenceException();
            lblDepartment = FindViewById<TextView>(Resource.Id.lblDepartment) ?? throw new NullReferenceException();
            var btnDepartment = FindViewById<Button>(Resource.Id.btnDepartment) ?? throw new NullReferenceException();
            lblActionListCaption = FindViewById<TextView>(Resource.Id.lblActionListCaption) ?? throw new NullReferenceException();
            lvAction = FindViewById<ListView>(Resource.Id.lvAction) ?? throw new NullReferenceException();
            lvGroup = FindViewById<ListView>(Resource.Id.lvGroup) ?? throw new NullReferenceException();
            lvSearch = FindViewById<ListView>(Resource.Id.lvSearch) ?? throw new NullReferenceException();
            lblEmptyList = FindViewById<TextView>(Resource.Id.lblEmptyList) ?? throw new NullReferenceException();
            pbRefresh = FindViewById<ImageView>(Resource.Id.pbRefresh) ?? throw new NullReferenceException();

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            Util.SetTextFont(lblDepartmentTitle, lblDepartment, btnDepartment, lblActionListCaption, lblEmptyList, eSearch, btnSearch, btnOrderType);
            pbRefresh.SetColor(AppColor.FormTextListView);

            lblTitle.Text = AppLocalization.GroupListForm.btnBack.ToUpper(AppConfig.CaptionTextUpper);
            lblDepartmentTitle.Text = AppLocalization.GroupListForm.lblDepartmentTitle;
            btnDepartment.Text = AppLocalization.GroupListForm.btnDepartment;
            lblActionListCaption.Text = AppLocalization.GroupListForm.ActionListCaption;
            btnSearch.Text = AppLocalization.ProductSearch.eSearchHint;
            eSearch.SetHint(AppLocalization.ProductSearch.eSearchHint);

            btnSearch.SetVisible(AppConfig.SearchVisible && !AppConfig.External.SearchButtonHidden);
            btnSearch.SetScaleOnClick(SearchSwitch);
            // Every keystroke refilters the cached products. UpdateSearch returns at once outside
            // search mode.
            eSearch.TextChanged += (sender, e) => UpdateSearch();
            btnDepartment.SetScaleOnClick(ShowDepartmentList);
            btnOrderType.SetVisible(AppConfig.External.OrderTypeRequired);
            btnOrderType.SetScaleOnClick(ShowOrderTypeForm);

            lvGroup.ItemClick += (sender, e) => ShowProductListForm(e.Position);
            lvAction.ItemClick += (sender, e) => ShowActionPageForm(e.Position);

            // Events are subscribed only after the first load completes, so image or order-type
            // events raised during it do not reach this form.
            await UpdateListAsync();
            SubscribeEvent();

            // Способ получения заказа обязателен и ещё не выбран: сразу показываем выбор
            if (AppConfig.External.OrderTypeRequired && AppSettings.OrderTypeActive == OrderTypeEnum.None)
                ShowOrderTypeForm();
        }

        protected override void OnResume()
        {
            base.OnResume();
            OnResumeForm();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Cleared so that events arriving while another tab or screen is in front are deferred
            // instead of redrawing hidden lists.
            _isFormVisible = false;
        }

        protected override void OnDestroy()
        {
            // AppDelegate.Sender is static; removing the handlers takes this activity out of its
            // handler lists.
            UnSubscribeEvent();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // Сначала закрываем выбор способа получения и поиск, затем уже передаём нажатие группе
            if (_orderTypeForm != null)
            {
                CloseOrderTypeForm();
                return;
            }

            if (_isSearch)
            {
                SearchSwitch();
                return;
            }

            (Parent as GroupListActivityGroup)?.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results are used only while the picker overlay is open. A missing Intent or a non-OK
            // result ends here.
            if (data == null || resultCode != Result.Ok || _orderTypeForm == null)
                return;

            // Результаты форм, открытых из OrderTypeForm (через группу приходят сюда)
            try
            {
                if (requestCode == (int)Util.FormType.AddressList)
                {
                    // Malformed JSON throws a JsonException, caught below; a null result skips the
                    // callback.
                    var address = JsonConvert.DeserializeObject<Address>(data.GetStringExtra("paramAddress") ?? string.Empty);
                    var terminalByDepartmentList = JsonConvert.DeserializeObject<List<AppSettings.TerminalByDepartmentType>>(data.GetStringExtra("paramTerminalByDepartmentList") ?? string.Empty);
                    if (address != null)
                        _orderTypeForm.AddressListFormCallback(address, terminalByDepartmentList);
                }
                else if (requestCode == (int)Util.FormType.TerminalList)
                {
                    var terminal = JsonConvert.DeserializeObject<DeliveryTerminal>(data.GetStringExtra("paramTerminal") ?? string.Empty);
                    // A missing order-type extra defaults to SelfService.
                    var orderType = (OrderTypeEnum)data.GetIntExtra("paramOrderType", (int)OrderTypeEnum.SelfService);
                    if (terminal != null)
                        _orderTypeForm.TerminalListFormCallback(terminal, orderType);
                }
            }
            catch (JsonException)
            {
                // ignored
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Вызывается группой при повторном нажатии на вкладку меню.
        /// </summary>
        public void ScrollToTop()
        {
            // With no adapter or an empty list there is no row to scroll to.
            if (lvGroup?.Adapter == null || lvGroup.Adapter.Count == 0)
                return;

            lvGroup.SetSelection(0);
        }

        private void ShowBusy()
        {
            lblEmptyList.SetHidden();
            pbRefresh.StartProgressBar();
        }

        private void HideBusy()
        {
            pbRefresh.StopProgressBar();
            // In search mode the empty label shows when no product matches; otherwise it shows
            // only when both groups and actions are empty. For example, 0 groups with 2 actions
            // keeps it hidden.
            lblEmptyList.SetVisible(_isSearch ? _searchList.Count == 0 : _groupList.Count == 0 && _actionList.Count == 0);
        }

        private async Task UpdateListAsync()
        {
            ShowBusy();

            // Region and department are read once, so all three queries use the same values even
            // if settings change during the awaits.
            var region = AppSettings.Region;
            var departmentId = AppSettings.DepartmentIdActive;

            #region Заведения

            _departmentList = await DatabaseHelper.GetDepartmentListAsync(region);
            var department = _departmentList.Find(d => d.Id == departmentId);
            // The department row appears only when there is a choice, that is, two or more
            // departments.
            vDepartment.SetVisible(_departmentList.Count > 1);
            lblDepartment.SetText(department?.Name);
            #endregion

            #region Акции

            _actionList = new List<MarketingAction>();
            if (AppConfig.External.MarketingActionAvailable && !AppConfig.External.MarketingActionMainHidden)
            {
                var now = DateTime.Now;
                // A single now is used for every action, so all are judged at the same moment.
                _actionList = (await DatabaseHelper.GetActionListAsync(region, departmentId, AppSettings.TerminalIdActiveList)).Where(a => a.IsActive(now)).ToList();
            }

            lblActionListCaption.SetVisible(_actionList.Count > 0 && !_isSearch);
            lvAction.SetVisible(_actionList.Count > 0 && !_isSearch);
            // With no actions the adapter is removed rather than left pointing at an old list.
            lvAction.Adapter = _actionList.Count > 0 ? new ActionListAdapter(_context, _actionList) : null;
            #endregion

            #region Группы

            // Закрытое меню видно только авторизованному клиенту
            var isOnlyPublicMenu = AppConfig.External.PrivateMenuEnabled && !AppSettings.BonusSystem.IsActive;
            var groupList = await DatabaseHelper.GetGroupListByDepartmentAsync(region, departmentId, AppSettings.OrderTypeActive, isOnlyPublicMenu);
            // Groups not included in the menu are dropped, and the rest are sorted by Order before
            // wrapping.
            _groupList = groupList.Where(g => g.IsIncludedInMenu).OrderBy(g => g.Order).Select(g => new GroupEx(g, null)).ToList();
            // Есть группа акций (IsActionList): первая строка «Акции» открывает её в ProductListForm без группы
            if (AppSettings.IsMenuWithAction)
                _groupList.Insert(0, new GroupEx(new Group { Name = AppLocalization.SlidingMenu.btnAction }, null));

            lvGroup.SetVisible(!AppConfig.External.GroupListHidden && !_isSearch);
            // A new adapter is created on every load because _groupList is replaced, not changed
            // in place.
            lvGroup.Adapter = new GroupListAdapter(_context, _groupList);
            #endregion

            lblEmptyList.Text = AppLocalization.ProductSearch.lblEmptyList;
            HideBusy();
        }

        private void ShowProductListForm(int position)
        {
            // Positions outside the current group list are ignored.
            if (position < 0 || position >= _groupList.Count)
                return;

            var group = _groupList[position].Group;
            var intent = new Intent(_context, typeof(ProductListForm));
            // Строка «Акции» без Id: форма сама находит группу акций
            if (group.Id != Guid.Empty)
                intent.PutExtra("paramGroup", JsonConvert.SerializeObject(group));
            (Parent as GroupListActivityGroup)?.StartChildActivity(nameof(ProductListForm), intent);
        }

        private void ShowActionPageForm(int position)
        {
            // Taps are ignored while a product card is starting, and for positions outside the
            // action list.
            if (_isChildFormVisible || position < 0 || position >= _actionList.Count)
                return;

            var action = _actionList[position];
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListActionSelect)
                Metrics.EventActionSelect(AppSettings.OwnerPhone, action.Name);

            // Список акций передаётся через общее хранилище, как список товаров в ProductPageForm
            Util.SetSharedValue("paramActionList", _actionList.Serialized());
            var intent = new Intent(_context, typeof(ActionPageForm));
            intent.PutExtra("paramPosition", position);
            // Started from _context (the group when present), sliding in from the right while this
            // screen holds still.
            _context.StartActivity(intent, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_in_right, Resource.Animation.hold)?.ToBundle());
        }

        #region Поиск

        private async void SearchSwitch()
        {
            // One method both enters and leaves search. ChangeDepartmentAsync calls it only when
            // _isSearch is true, so that call always leaves search.
            _isSearch = !_isSearch;

            eSearch.SetVisible(_isSearch);
            lvSearch.SetVisible(_isSearch);
            lvGroup.SetVisible(!_isSearch && !AppConfig.External.GroupListHidden);
            lvAction.SetVisible(!_isSearch && _actionList.Count > 0);
            // The caption follows the action list's visibility computed on the line above.
            lblActionListCaption.SetVisible(lvAction.IsVisible());

            if (_isSearch)
            {
                // Clearing the text fires TextChanged with an empty query, so results are emptied
                // and the hint is shown before products load.
                eSearch.Text = string.Empty;
                eSearch.SetFocus();
                // Products are read from the database on every entry into search, so department or
                // order-type changes made since the last search are picked up.
                var productList = await DatabaseHelper.GetProductExListByDepartmentAsync(AppSettings.Region, AppSettings.DepartmentIdActive, AppSettings.OrderTypeActive);
                _allProductList = productList.Where(p => p.Product != null && p.Product.IsIncludedInMenu).ToList();
                _allProductList.ForEach(p =>
                {
                    // Each cached product is updated for the active order type before it is shown
                    // or added to the basket.
                    p.Product.PriceByTerminalUpdate(AppSettings.OrderTypeActive);
                    p.Product.ModifierDefaultSumByTerminalUpdate(AppSettings.OrderTypeActive);
                });
                // This reruns the filter with whatever was typed while the products loaded.
                UpdateSearch();
            }
            else
            {
                // Leaving search hides the keyboard, restores the normal empty text and recomputes
                // the empty label for groups and actions.
                Util.HideKeyboard(_context);
                lblEmptyList.Text = AppLocalization.ProductSearch.lblEmptyList;
                HideBusy();
            }
        }

        /// <summary>
        /// Holds the department's in-menu products; it is refilled on each entry into search and
        /// filtered by UpdateSearch.
        /// </summary>
        private List<ProductEx> _allProductList = new List<ProductEx>();

        private void UpdateSearch()
        {
            if (!_isSearch)
                return;

            // The query is trimmed, so " pizza " becomes "pizza", which matches "Pizza Margherita"
            // in any letter case.
            var text = eSearch.Text?.Trim() ?? string.Empty;
            // Пустой запрос: подсказка вместо списка
            _searchList = text.IsNull()
                ? new List<ProductEx>()
                : _allProductList.Where(p => p.Product.Name != null && p.Product.Name.Contains(text, StringComparison.InvariantCultureIgnoreCase)).ToList();

            // Handlers are detached from the replaced adapter so its clicks no longer reach this
            // form.
            if (lvSearch.Adapter is ProductListAdapter oldAdapter)
            {
                oldAdapter.OnItemClick -= ShowProductForm;
                oldAdapter.OnBasketClick -= OnBasketClick;
            }

            // A fresh adapter is built for every query over the new _searchList.
            var adapter = new ProductListAdapter(_context, _searchList, AppSettings.OrderTypeActive, false);
            adapter.OnItemClick += ShowProductForm;
            adapter.OnBasketClick += OnBasketClick;
            lvSearch.Adapter = adapter;

            // An empty query shows the search description; a non-empty query with no match shows
            // the empty-list text.
            lblEmptyList.Text = text.IsNull() ? AppLocalization.ProductSearch.lblSearchDescription : AppLocalization.ProductSearch.lblEmptyList;
            lblEmptyList.SetVisible(_searchList.Count == 0);
        }

        private async void ShowProductForm(Product product, int position)
        {
            // Unavailable products do not open a card, and a second tap is ignored until the delay
            // below ends.
            if (_isChildFormVisible || product == null || product.Unavailable)
                return;

            _isChildFormVisible = true;
            // The whole result list goes through shared storage so the card can page through
            // results; position indexes into it and matches _searchList order.
            Util.SetSharedValue("paramProductList", _searchList.Select(x => x.Product).Serialized());
            var intent = new Intent(_context, typeof(ProductPageForm));
            intent.PutExtra("paramPosition", position);
            intent.PutExtra("paramProductId", product.Id + "");
            intent.PutExtra("paramIsFromBasket", false);
            intent.PutExtra("paramCount", 1);
            _context.StartActivity(intent, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_in_right, Resource.Animation.hold)?.ToBundle());
            // After 300 ms the flag is cleared whether or not the card has appeared.
            await Task.Delay(300);
            _isChildFormVisible = false;
        }

        private async void OnBasketClick(Product product, int position)
        {
            Util.VibrateLight(_context);

            try
            {
                // Товары с выбором модификаторов добавляются только из карточки
                if (await ProductListForm.IsShowProductForm(product))
                {
                    // Products needing a modifier choice are sent to the card instead;
                    // ShowProductForm still skips unavailable ones.
                    ShowProductForm(product, position);
                    return;
                }

                await BasketForm.AddBasketAsync(null, product);
            }
            catch (Exception ex)
            {
                // The message uses the inner exception's text when present, otherwise the generic
                // add-to-basket error. The return skips the basket-changed event and the success
                // toast.
                Util.ToastShow(ex.InnerException?.Message ?? AppLocalization.ActionForm.AddBasketError, ToastLength.Short, _context);
                return;
            }

            // Only after a successful add are other screens told that the basket changed; the
            // toast then names the product.
            this.RaiseEventChangeBasket();
            Util.ToastShow(AppLocalization.ActionForm.AddBasketOk.ToFormat(product.Name), ToastLength.Short, _context);
        }
        #endregion

        #region Заведения

        private void ShowDepartmentList()
        {
            // With no departments loaded there is nothing to choose from.
            if (_departmentList.Count == 0)
                return;

            // The index is -1 when the active department is not in the list; it is passed as the
            // preselected item unchanged.
            var index = _departmentList.FindIndex(d => d.Id == AppSettings.DepartmentIdActive);
            var popup = new PopupMenuListDialog(_context, AppLocalization.GroupListForm.lblDepartmentTitle, _departmentList.Select(d => d.Name).ToList(), index);
            popup.OnItemClick += DepartmentSelect;
            popup.Show();
        }

        private void DepartmentSelect(int index)
        {
            // Picks out of range and re-picking the current department do nothing.
            if (index < 0 || index >= _departmentList.Count || _departmentList[index].Id == AppSettings.DepartmentIdActive)
                return;

            var department = _departmentList[index];

            // Корзину другого заведения по настройке очищаем, спросив клиента
            if (AppConfig.External.ClearBasketAfterChangeDepartment && AppSettings.BasketCount > 0)
            {
                var popup = new PopupSimpleDialog(_context, department.Name, AppLocalization.GroupListForm.ClearBasketAfterChangeDepartment, "Да", "Нет");
                // Only on confirmation is the basket cleared and the department switched;
                // otherwise the current department stays.
                popup.OkClick += async () =>
                {
                    await DatabaseHelper.ClearBasketAsync();
                    this.RaiseEventChangeBasket();
                    await ChangeDepartmentAsync(department.Id);
                };
                popup.Show();
                return;
            }

            // The task is discarded, so DepartmentSelect returns without waiting for the reload.
            _ = ChangeDepartmentAsync(department.Id);
        }

        private async Task ChangeDepartmentAsync(Guid departmentId)
        {
            // Settings are updated and other screens notified before the reload, so
            // UpdateListAsync reads the new DepartmentIdActive.
            await AppSettings.UpdateDepartmentAsync(departmentId);
            this.RaiseEventChangeDepartment(departmentId);
            // Search is left first because its product cache belongs to the previous department.
            if (_isSearch)
                SearchSwitch();
            await UpdateListAsync();
        }
        #endregion

        #region Способ получения заказа

        private void UpdateOrderTypeButton()
        {
            // For delivery the button shows the saved address name when there is one, otherwise a
            // generic label. Eating in uses the configured text when set. With no type chosen yet,
            // the neutral prompt is shown.
            btnOrderType.Text = AppSettings.OrderTypeActive switch
            {
                OrderTypeEnum.Delivery => AppSettings.AddressName.IsNotNull() ? AppSettings.AddressName : "С доставкой",
                OrderTypeEnum.SelfService => "С собой",
                OrderTypeEnum.SelfInside => AppConfig.External.SelfServiceInsideText ?? "На месте",
                _ => "Способ получения"
            };
        }

        private async void ShowOrderTypeForm()
        {
            // Only one picker overlay exists at a time.
            if (_orderTypeForm != null)
                return;

            // Формы адресов и точек открываются от группы, её результат возвращается в OnActivityResult
            _orderTypeForm = new OrderTypeForm(_context);
            // The overlay closes through CloseOrderTypeForm, so the field is cleared and the
            // button text refreshed.
            _orderTypeForm.SetOnClose(CloseOrderTypeForm);
            // Added to the root FrameLayout, the overlay covers the form, and back presses close
            // it first.
            vRoot.AddView(_orderTypeForm);
            await _orderTypeForm.InitViewAsync();
        }

        private void CloseOrderTypeForm()
        {
            if (_orderTypeForm == null)
                return;

            vRoot.RemoveView(_orderTypeForm);
            // Null marks the overlay as closed; OnActivityResult, OnBackPressed and
            // ShowOrderTypeForm test this.
            _orderTypeForm = null;
            UpdateOrderTypeButton();
        }
        #endregion

        #region Events

        private void SubscribeEvent()
        {
            // Removing the handlers first keeps a repeated call from attaching them twice.
            UnSubscribeEvent();
            AppDelegate.Sender.OnUpdateImage += UpdateImageIfNeeded;
            AppDelegate.Sender.OnChangeOrderType += UpdateListIfNeeded;
            _isFormVisible = true;
            UpdateOrderTypeButton();
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnUpdateImage -= UpdateImageIfNeeded;
            AppDelegate.Sender.OnChangeOrderType -= UpdateListIfNeeded;
        }

        private void UpdateImageIfNeeded(TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
        {
            // Only group and marketing-action images concern this form; other kinds are ignored.
            if (kind != TabHostForm.UpdateImageProgress.KindImage.Group && kind != TabHostForm.UpdateImageProgress.KindImage.MarketingAction)
                return;

            // When visible, the redraw is posted to the UI thread because adapters must be touched
            // from it. When hidden, only the flag is set and OnResumeForm reloads later.
            if (_isFormVisible)
                RunOnUiThread(() =>
                {
                    (lvGroup.Adapter as BaseAdapter)?.NotifyDataSetChanged();
                    (lvAction.Adapter as BaseAdapter)?.NotifyDataSetChanged();
                });
            else
                _isUpdateList = true;
        }

        private void UpdateListIfNeeded()
        {
            // RunOnUiThread returns before the awaited reload inside the lambda finishes.
            if (_isFormVisible)
                RunOnUiThread(async () =>
                {
                    UpdateOrderTypeButton();
                    await UpdateListAsync();
                });
            else
                _isUpdateList = true;
        }

        private async void OnResumeForm()
        {
            // Already visible, for example after SubscribeEvent has run: no second reload.
            if (_isFormVisible)
                return;

            _isFormVisible = true;
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);
            // Данные меню и акций обновляются в фоне (TabHostForm), поэтому при возврате список перечитывается
            _isUpdateList = false;
            UpdateOrderTypeButton();
            // In search mode the lists are not rebuilt, so the current results stay in place.
            if (!_isSearch)
                await UpdateListAsync();
        }
        #endregion

        #endregion
    }
}
