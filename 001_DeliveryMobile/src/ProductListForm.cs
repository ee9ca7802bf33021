/*
 * Shows a scrollable product list in one of three modes: one menu group, the first promotional
 * group, or the free gifts granted by a loyalty result. OnCreate reads the intent extras to choose
 * the mode and binds the views, then OnCreateActivityAsync loads the products from the local
 * database. The loaded products are filtered by menu inclusion, prohibited terminals and stop
 * lists, then bound to a ProductListAdapter whose item and basket clicks open the product page or
 * add to the basket. Global loyalty and image events update the screen at once while it is
 * visible, or are deferred through flags and a queue that OnResumeForm replays. The product page's
 * result scrolls the list back to the last product viewed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Portrait is locked, so the full-width image size computed in OnCreate from the screen width
    /// stays valid for the life of the activity.
    /// </summary>
    [Activity(Label = "Раздел", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ProductListForm : Activity
    {
        #region Ui

        private ListView lvProduct;
        private TextView lblMessage;
        private TextView lblEmptyList;
        private LinearLayout vToast;
        private LinearLayout vFilter;
        private Button btnBack;
        private Button btnCancel;
        private Button btnOrder;
        private ImageView pbRefresh;
        /// <summary>
        /// Both properties throw instead of returning null, so UpdateImage fails immediately rather
        /// than computing sizes from missing metrics.
        /// </summary>
        private Resources AppResources => Resources ?? throw new InvalidOperationException();
        private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();
        /// <summary>
        /// Stays -1 unless ListItemPhotoWidthFullScreen is set; in that case the adapter receives
        /// -1 for both dimensions.
        /// </summary>
        private int _imageWidth = -1;
        private int _imageHeight = -1;
        /// <summary>
        /// The host activity when this form runs inside an activity group, otherwise this activity.
        /// It is used to start child activities, build the adapter and show dialogs.
        /// </summary>
        private Activity _context;

        /// <summary>
        /// Image updates that arrive while the form is hidden. They are replayed by
        /// UpdateResumeImageList on resume and cleared on pause.
        /// </summary>
        private readonly List<TabHostForm.UpdateImageProgress> _updateImageList = new List<TabHostForm.UpdateImageProgress>();
        /// <summary>
        /// Set while the product page is being opened and cleared 300 ms later, so a quick second
        /// tap does not start a second page.
        /// </summary>
        private bool _isChildFormVisible;
        #endregion

        #region Const

        #region Codes

        private const int RequestCodeProductForm = 1;
        #endregion
        #endregion

        #region Attribute

        /// <summary>
        /// True when the intent carries paramIsMenuFormFrom; the list then shows loyalty free
        /// products instead of group products.
        /// </summary>
        private bool _isFreeProductList;

        /// <summary>
        /// True from SubscribeEvent or OnResumeForm until OnPause. It decides whether global events
        /// redraw the screen now or are deferred.
        /// </summary>
        private bool _isFormVisible;
        /// <summary>
        /// Records a loyalty change that arrived while hidden, so OnResumeForm reloads the gift
        /// list.
        /// </summary>
        private bool _isUpdateFreeProduct;
        private bool _isUpdateImage;
        /// <summary>
        /// Null in free mode, and in action mode until LoadProductListAsync assigns the first
        /// action group.
        /// </summary>
        private Group _group;
        /// <summary>
        /// Action mode means neither free mode nor a usable group, which includes a paramGroup that
        /// failed to deserialize.
        /// </summary>
        private bool _isActionList;
        /// <summary>
        /// Replaced on every load and read by the click handlers, UpdateImage,
        /// ScrollToProductPosition and HideBusy.
        /// </summary>
        private List<ProductEx> _productExList;
        #endregion

        #region Override

        /// <summary>
        /// The mode fields and views must be set before OnCreateActivityAsync runs, because it
        /// reads both.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.product_list);
            _context = Parent ?? this;
            // Util.UtilContext is shared static state; each form that opens overwrites it with its
            // own host context.
            Util.UtilContext = _context;
            _isFreeProductList = Intent?.GetBooleanExtra("paramIsMenuFormFrom", false) ?? false;
            if (!_isFreeProductList)
            {
                var paramGroup = Intent?.GetStringExtra("paramGroup");
                // A JSON value that cannot be parsed leaves _group null, and the form then falls
                // through to action mode.
                if (paramGroup != null && paramGroup.IsNotNull())
                {
                    try
                    {
                        _group = JsonConvert.DeserializeObject<Group>(paramGroup);
                    }
                    catch
                    {
                        _group = null;
                    }
                }
            }
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG, _isFreeProductList);
            btnBack = FindViewById<Button>(Resource.Id.iListViewTitleBtnBack);
            lvProduct = FindViewById<ListView>(Resource.Id.iProductLv);
            vToast = FindViewById<LinearLayout>(Resource.Id.iToast);
            btnCancel = FindViewById<Button>(Resource.Id.iToastBtnCancel);
            lblMessage = FindViewById<TextView>(Resource.Id.iToastLblMessage);
            pbRefresh = FindViewById<ImageView>(Resource.Id.iBusyImage);
            lblEmptyList = FindViewById<TextView>(Resource.Id.iProductLblEmptyList);
            vFilter = FindViewById<LinearLayout>(Resource.Id.iFilter);
            FindViewById<Button>(Resource.Id.iFilterBtnClear);
            btnOrder = FindViewById<Button>(Resource.Id.productListOrderButton);

            pbRefresh.SetColor(AppColor.FormTextListView);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(lblMessage, btnCancel);

            if (AppConfig.CaptionImageBG)
                FindViewById<ImageView>(Resource.Id.iTopImage).Visibility = ViewStates.Visible;

            // Removing the handler before adding it keeps a single subscription if this code runs
            // again on the same button.
            btnBack.Click -= BtnBackClickHandler;
            btnBack.Click += BtnBackClickHandler;

            // The toast stays Invisible so it keeps its space, while the filter bar is Gone and
            // takes none.
            vToast.Visibility = ViewStates.Invisible;
            vFilter.Visibility = ViewStates.Gone;

            if (AppConfig.ListItemPhotoWidthFullScreen)
            {
                // Example: 1080 px width, margins 16+16 dp and density 3 give 1080 - 96 = 984 px;
                // an aspect of 1.5 then gives a height of 656 px.
                var d = Resources.DisplayMetrics.Density;
                _imageWidth = (int)(Resources.DisplayMetrics.WidthPixels - ((AppConfig.ListItemMarginLeft + AppConfig.ListItemMarginRight) * d));
                _imageHeight = (int)(_imageWidth / AppConfig.ListItemPhotoAspect);
            }

            await OnCreateActivityAsync();
        }

        /// <summary>
        /// Hides the empty-list label while the spinner runs, so the label does not flash during
        /// loading.
        /// </summary>
        private void ShowBusy()
        {
            RunOnUiThread(() =>
            {
                lblEmptyList.SetHidden(true);
                pbRefresh.StartProgressBar();
            });
        }

        private void HideBusy()
        {
            RunOnUiThread(() =>
            {
                pbRefresh.StopProgressBar();
                // The empty label appears only when the load produced no list or an empty one.
                lblEmptyList.SetVisible(_productExList == null || _productExList.Count == 0, true);
            });
        }
        /// <summary>
        /// Detaches this form's handlers from the old adapter so it no longer calls back into the
        /// form. The ListView is cleared and then given the new adapter, both on the UI thread.
        /// </summary>
        private void SetAdapter()
        {
            if (lvProduct.Adapter is ProductListAdapter adapterForUnsubscribe)
            {
                adapterForUnsubscribe.OnItemClick -= ShowProductForm;
                adapterForUnsubscribe.OnBasketClick -= OnBasketClick;
            }
            RunOnUiThread(() => { lvProduct.Adapter = null; });
            var adapter = new ProductListAdapter(_context, _productExList, AppSettings.OrderTypeActive, false, _imageWidth, _imageHeight);
            adapter.OnItemClick += ShowProductForm;
            adapter.OnBasketClick += OnBasketClick;
            RunOnUiThread(() => { lvProduct.Adapter = adapter; });
        }
        /// <summary>
        /// This event handler wraps the async method and swallows its exceptions, so a failure
        /// while opening a product does not propagate out of the adapter event.
        /// </summary>
        private async void ShowProductForm(Product product, int position)
        {
            try
            {
                await ShowProductFormAsync(product, position);
            }
            catch { }
        }
        /// <summary>
        /// Products flagged Unavailable by the stop-list filter cannot be opened.
        /// </summary>
        private async Task ShowProductFormAsync(Product product, int position)
        {
            if (_isChildFormVisible || product == null || product.Unavailable)
            {
                return;
            }
            _isChildFormVisible = true;
            
            var productDetailIntent = new Intent(_context, typeof(ProductPageForm));
            // The whole list is stored as a shared value so the product page can page through it;
            // paramPosition indexes into that list.
            Util.SetSharedValue("paramProductList", _productExList.Select(x => x.Product).Serialized());
            productDetailIntent.PutExtra("paramPosition", position);
            productDetailIntent.PutExtra("paramProductId", product.Id + "");
            productDetailIntent.PutExtra("paramIsFromBasket", false);
            productDetailIntent.PutExtra("paramCount", 1);
            // RequestCodeProductForm is the code that OnActivityResult checks before scrolling to
            // the returned position.
            _context.StartActivityForResult(productDetailIntent, RequestCodeProductForm, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.slide_in_right, Resource.Animation.hold)?.ToBundle());
            await Task.Delay(300);
            _isChildFormVisible = false;
        }

        /// <summary>
        /// Maps the product id to its list index, then to an on-screen row through
        /// FirstVisiblePosition. For example, index 12 with first visible 10 gives child 2.
        /// Off-screen rows return null and are skipped; the adapter draws them when they scroll
        /// into view.
        /// </summary>
        private void UpdateImage(Guid productId, string fileName, TabHostForm.UpdateImageProgress.KindImage kind)
        {
            if (_productExList == null || _productExList.Count <= 0)
                return;
            var index = _productExList.FindIndex(x => x.Product != null && x.Product.Id == productId);
            if (index < 0)
                return;

            var view = lvProduct.GetChildAt(index - lvProduct.FirstVisiblePosition);
            if (view == null)
                return;
            // Entries whose Group is set are left unchanged.
            if (_productExList[index].Group != null)
                return;

            // A sticker update reloads only the sticker, from the stickerList file for the
            // product's StickerImageId. The fileName argument is not used in this branch.
            if (kind == TabHostForm.UpdateImageProgress.KindImage.Sticker)
            {
                var lblImageSticker = view.FindViewById<ImageView>(Resource.Id.iProductListViewItemImageSticker);
                ProductListAdapter.LoadSticker(lblImageSticker, DatabaseHelper.GetPhotoFileName("stickerList", _productExList[index].Product.StickerImageId, 0));
                return;
            }

            // Uses the same size rule as OnCreate, so reloaded photos match the ones the adapter
            // drew.
            var imageWidth = -1;
            var imageHeight = -1;
            if (AppConfig.ListItemPhotoWidthFullScreen)
            {
                var d = AppDisplayMetrics.Density;
                imageWidth = (int)(AppDisplayMetrics.WidthPixels - (AppConfig.ListItemMarginLeft + AppConfig.ListItemMarginRight) * d);
                imageHeight = (int)(imageWidth / AppConfig.ListItemPhotoAspect);
            }

            var lblImage = view.FindViewById<ImageView>(Resource.Id.iProductListViewItemImage);
            ProductListAdapter.LoadImage(lblImage, fileName, imageWidth, imageHeight);
            // After the photo reloads, the sticker is redrawn only when the product has one and
            // its file is present locally.
            if (!_productExList[index].Product.IsStickerImageExist)
                return;
            var stickerFileName = DatabaseHelper.GetPhotoFileName("stickerList", _productExList[index].Product.StickerImageId, 0);
            if (!DatabaseHelper.CheckPhoto(stickerFileName))
                return;
            var lblSticker = view.FindViewById<ImageView>(Resource.Id.iProductListViewItemImageSticker);
            ProductListAdapter.LoadSticker(lblSticker, stickerFileName);
        }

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
        /// AppDelegate.Sender holds these handlers, so they are detached here to stop events
        /// reaching a destroyed form.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnSubscribeEvent();
        }

        /// <summary>
        /// Back is routed to the parent activity group instead of finishing this activity directly.
        /// </summary>
        public override void OnBackPressed()
        {
            CloseForm();
        }

        #endregion

        #region Method

        private void BtnBackClickHandler(object sender, EventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Unsubscribes first so no global events arrive after leaving. Back handling then goes to
        /// the MenuActivityGroup in free mode, or to the GroupListActivityGroup otherwise. If the
        /// parent is neither, nothing happens.
        /// </summary>
        private void CloseForm()
        {
            UnSubscribeEvent();
            if (_isFreeProductList)
            {
                (Parent as MenuActivityGroup)?.OnBackPressed();
                return;
            }
            (Parent as GroupListActivityGroup)?.OnBackPressed();
        }

        /// <summary>
        /// Smooth scrolling can stop short of the target, so this retries every 100 ms, up to 10
        /// attempts (about one second), until the first visible row equals index. Once it reaches
        /// the target or gives up, index 0 is snapped exactly with SetSelection.
        /// </summary>
        public static void DeterminedScrollTo(ListView listView, int index, int offset, int attempts = 0)
        {
            if (listView.FirstVisiblePosition != index && attempts < 10)
            {
                attempts++;
                listView.SmoothScrollToPositionFromTop(index, offset, 100);
                listView.PostDelayed(() => DeterminedScrollTo(listView, index, offset, attempts), 100);
                return;
            }
            if (index == 0)
            {
                listView.SetSelection(0);
            }
        }

        /// <summary>
        /// Плавно проскролить список к позиции элемента
        /// </summary>
        /// <param name="position">Позиция в списке</param>
        private void ScrollToProductPosition(int position)
        {
            // Returns without scrolling when there is no adapter or list, or when the position is
            // negative.
            if (lvProduct?.Adapter == null || _productExList == null || position < 0 || _productExList.Count < position)
            {
                return;
            }

            var index = position;
            var setSelection = -1;
            // Far targets are jumped to first so the smooth scroll covers about ten rows. Example:
            // first visible 3 and target 40 give 37 > 10, so SetSelection(30) runs before
            // scrolling from 30 to 40.
            if (index - lvProduct.FirstVisiblePosition > 10)
                setSelection = index - 10;
            else if (lvProduct.FirstVisiblePosition - index > 10)
                setSelection = index + 10;
            if (setSelection >= 0)
                lvProduct.SetSelection(setSelection);
            // The offset is the top item margin in pixels minus one. Example: 8 dp at density 2.75
            // truncates to 22, giving an offset of 21.
            var offset = Convert.ToInt16(Math.Truncate(AppConfig.ListItemMarginTop * AppDisplayMetrics.Density)) - 1;
            DeterminedScrollTo(lvProduct, index, offset);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled results and results without data are ignored.
            if (data == null || resultCode != Result.Ok)
                return;

            if (requestCode == RequestCodeProductForm)
            {
                ProductFormCallback(data);
                return;
            }
        }

        private void ProductFormCallback(Intent data)
        {
            // The product page returns the position of the product last viewed; -1 means the extra
            // is missing.
            var position = data.GetIntExtra("paramPosition", -1);
            if (position < 0)
                return;
            ScrollToProductPosition(position);
        }

        /// <summary>
        /// Unsubscribing first stops repeated calls from attaching each handler twice, which would
        /// otherwise run every event twice.
        /// </summary>
        private void SubscribeEvent()
        {
            // Снимаем если ранее был подписан
            UnSubscribeEvent();

            #region Subscribe to global AppDelegate events

            AppDelegate.Sender.OnChangeOrderLoyalty += UpdateFreeProductIfNeeded;
            AppDelegate.Sender.OnUpdateImage += UpdateImageIfNeeded;

            #endregion

            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            #region Unsubscribe from global AppDelegate events 

            AppDelegate.Sender.OnChangeOrderLoyalty -= UpdateFreeProductIfNeeded;
            AppDelegate.Sender.OnUpdateImage -= UpdateImageIfNeeded;
            #endregion
        }

        /// <summary>
        /// Acts only in free mode. When visible, it reloads the gift list with the new loyalty
        /// result on the UI thread. When hidden, it sets the flag, and OnResumeForm later calls it
        /// with null so the stored loyalty result is used.
        /// </summary>
        private void UpdateFreeProductIfNeeded(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty)
        {
            if (!_isFreeProductList)
                return;
            if (_isFormVisible)
            {
                #region Сделать обновление представления

                RunOnUiThread(async () => { await UpdateListAsync(loyalty); });

                #endregion
            }

            _isUpdateFreeProduct = !_isFormVisible;
        }

        /// <summary>
        /// Only Product and Sticker kinds are handled; other kinds are ignored.
        /// </summary>
        private void UpdateImageIfNeeded(TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
        {
            switch (kind)
            {
                case TabHostForm.UpdateImageProgress.KindImage.Product:
                case TabHostForm.UpdateImageProgress.KindImage.Sticker:
                    {
                        if (_isFormVisible)
                        {
                            #region Сделать обновление представления

                            RunOnUiThread(() => { UpdateImage(id, fileName, kind); });

                            #endregion
                        }
                        else
                        {
                            _updateImageList.Add(new TabHostForm.UpdateImageProgress(kind, id, fileName));
                        }

                        _isUpdateImage = !_isFormVisible;
                        break;
                    }
            }
        }

        /// <summary>
        /// Replays queued updates from last to first, removing each one after it is applied, until
        /// the queue is empty.
        /// </summary>
        private void UpdateResumeImageList()
        {
            if (_updateImageList == null)
                return;
            var i = _updateImageList.Count - 1;

            while (_updateImageList.Count > 0)
            {
                UpdateImage(_updateImageList[i].ItemId, _updateImageList[i].FileName, _updateImageList[i].Kind);
                _updateImageList.RemoveAt(i);
                i--;
            }
        }

        /// <summary>
        /// Returns at once when already visible, so a resume that follows no pause replays nothing.
        /// </summary>
        private void OnResumeForm()
        {
            if (_isFormVisible)
                return;
            _isFormVisible = true;
            if (_isUpdateFreeProduct)
                UpdateFreeProductIfNeeded(null);
            if (_isUpdateImage)
                UpdateResumeImageList();
        }

        /// <summary>
        /// Clears the queue at pause; the queue then collects only updates that arrive until the
        /// next resume.
        /// </summary>
        private void OnStopForm()
        {
            _isFormVisible = false;
            _updateImageList.Clear();
        }

        #region Activity

        /// <summary>
        /// Sets the empty-list text and title for the mode, loads the list, and only then
        /// subscribes to global events. The group-select metric is sent only when the bonus system
        /// is active and the external config enables it.
        /// </summary>
        private async Task OnCreateActivityAsync()
        {
            #region Init UI

            lblEmptyList.SetText(_isFreeProductList ? "Список подарков пуст" : "Список блюд пуст");

            btnOrder.SetHidden(true);
            #endregion

            #region Init after UI

            _isActionList = !_isFreeProductList && _group == null;

            if (_isActionList)
                btnBack.SetText("Акции".ToUpper(AppConfig.CaptionTextUpper));

            if (_isFreeProductList)
                btnBack.SetText("Мои подарки".ToUpper(AppConfig.CaptionTextUpper));
            else if (_group != null)
                btnBack.SetText(_group.Name?.ToUpper(AppConfig.CaptionTextUpper));

            #endregion

            btnOrder.SetHidden(true);
            await UpdateListAsync();
            SubscribeEvent();
            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListGroupSelect)
            {
                Metrics.EventGroupSelect(AppSettings.OwnerPhone, _group?.Name, _group?.Code);
            }
        }

        /// <summary>
        /// In free mode a reload is skipped while the loyalty calculation is still Processing.
        /// Otherwise the steps are: show busy, load, wait 300 ms, bind the adapter, hide busy.
        /// </summary>
        private async Task UpdateListAsync(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty = null)
        {
            if (_isFreeProductList &&
                AppDelegate.Sender.CalculateOrderLoyaltyStatus == AppProcessStatusType.Processing)
                return;
            ShowBusy();
            await LoadProductListAsync(loyalty);
            // Задержка для визуального отображения обновления
            await Task.Delay(300);
            SetAdapter();
            HideBusy();
        }

        /// <summary>
        /// In action mode the first group marked IsActionList is used. If there is none, the form
        /// closes and the list is left unchanged.
        /// </summary>
        private async Task LoadProductListAsync(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty = null)
        {
            if (_isActionList)
            {
                var actionGroup = (await DatabaseHelper.GetGroupListAsync()).Where(x => x.IsActionList)
                    .ToList();
                if (actionGroup.Count == 0)
                {
                    CloseForm();
                    return;
                }
                _group = actionGroup.First();
            }

            if (_isFreeProductList)
            {
                _productExList = await GetFreeProductExListAsync(loyalty);
            }
            else
            {
                _productExList = await DatabaseHelper.GetProductExListByGroupAsync(_group.Id, AppSettings.OrderTypeActive);
            }

            #region Фильтр по списку запрещённых терминалов

            // A product is kept if it is included in the menu and its prohibited list is null or
            // misses at least one active terminal. Example: active {A,B} with prohibited {A} keeps
            // the product; prohibited {A,B} drops it. With no active terminals, Except yields
            // nothing, so every product with a prohibited list is dropped.
            var terminalIdList = AppSettings.TerminalIdActiveList ?? new List<Guid>();

            var stopListItemList = (await DatabaseHelper.GetStopListByTerminalAsync(terminalIdList)).ToList();
            // Stop-list rows with a balance of 0 or less yield one product id per terminal. A
            // product counts as stopped only when its id appears at least as often as there are
            // active terminals. For example, stopped at 1 of 2 terminals, it stays available.
            var stopList = stopListItemList.Where(s => s.Balance <= 0).Select(s => s.ProductId).ToList();
            _productExList = _productExList.Where(p =>
                p.Product.IsIncludedInMenu &&
                (p.Product.ProhibitedToSaleOn == null ||
                terminalIdList.Except(p.Product.ProhibitedToSaleOn.Select(pt => pt.TerminalId)).Any()))
                .ToList();
            if (stopList.Count != 0 && terminalIdList.Count != 0)
            {
                // Config decides whether stopped products are shown as Unavailable (they can be
                // seen but not opened) or removed from the list.
                if (AppConfig.External.ProductInStopListVisible)
                {
                    _productExList.ForEach(productEx =>
                    {
                        if (productEx?.Product != null && stopList.Count(s => s == productEx.Product.Id) >= terminalIdList.Count)
                        {
                            productEx.Product.Unavailable = true;
                        }
                    });
                }
                else
                {
                    _productExList = _productExList?.Where(p => stopList.Count(s => s == p.Product.Id) < terminalIdList.Count)
                        .ToList();
                }
            }

            #endregion
            // Prices and default modifier sums are refreshed for the active order type after
            // filtering.
            var orderType = AppSettings.OrderTypeActive;
            _productExList?.ForEach(productEx =>
            {
                if (productEx?.Product != null)
                {
                    productEx.Product.PriceByTerminalUpdate(orderType);
                    productEx.Product.ModifierDefaultSumByTerminalUpdate(orderType);
                }
            });
        }

        /// <summary>
        /// Uses the given loyalty result, or the stored one when null. It walks program results,
        /// then free product groups, then product codes, looking up each code in the local database
        /// and skipping codes that are not found. The first product found in each program gets the
        /// program name as ParentGroupName and IsFirstInGroup. programName is then nulled, so for
        /// codes [a, missing, b] only a is marked.
        /// </summary>
        private static async Task<List<ProductEx>> GetFreeProductExListAsync(ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty)
        {
            var result = new List<ProductEx>();
            if (loyalty == null)
            {
                loyalty = AppSettings.GetOrderLoyalty()?.Response;
            }

            if (loyalty?.CheckinResult?.LoyaltyResult?.ProgramResults == null)
            {
                return result;
            }
            

            foreach (var res in loyalty.CheckinResult.LoyaltyResult.ProgramResults)
            {
                if (res.FreeProducts == null || res.FreeProducts.Count == 0)
                {
                    continue;
                }

                var programName = res.Name;
                foreach (var productGroup in res.FreeProducts)
                {
                    if (productGroup.ProductCodes == null)
                    {
                        continue;
                    }

                    foreach (var productCode in productGroup.ProductCodes)
                    {
                        Product product;
                        
                        if (productCode != null && (product = await DatabaseHelper.GetProductAsync(productCode)) != null)
                        {
                            var productEx = new ProductEx(product);
                            if (programName.IsNotNull())
                            {
                                productEx.Product.ParentGroupName = programName;
                                productEx.IsFirstInGroup = true;
                                programName = null;
                            }
                            result.Add(productEx);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This event handler swallows exceptions from the basket flow so they do not propagate out
        /// of the adapter event.
        /// </summary>
        private async void OnBasketClick(Product product, int position)
        {
            try
            {
                await OnBasketClickAsync(product, position);
            }
            catch { }
        }

        /// <summary>
        /// Gives light vibration feedback first. Products that need the product page are opened
        /// there instead of being added. The order-time popup appears only when the basket is empty
        /// and the product cannot be ordered now.
        /// </summary>
        private async Task OnBasketClickAsync(Product product, int position)
        {
            Util.VibrateLight(_context);

            if (await IsShowProductForm(product))
            {
                ShowProductForm(product, position);
                return;
            }

            if (AppSettings.BasketCount == 0 && !product.IsOrderTimeAvailable(DateTime.Now))
            {
                ShowOrderTimeUnavailablePopup(product, async () =>
                {
                    await AddBasketHandlerAsync(product);
                });
                return;
            }
            await AddBasketHandlerAsync(product);
        }

        private void ShowOrderTimeUnavailablePopup(Product product, Func<Task> action)
        {
            var message = product.GetOrderTimeAvailableStr(DateTime.Now);
            // When the availability text equals that literal a fixed message is shown; otherwise
            // the product's OrderTimeRejectMessage is formatted with the text.
            message = message == "недоступно" ? "Недоступно на данный момент" : product.OrderTimeRejectMessage.ToFormat(message);
            var popup = new PopupSimpleDialog(_context, product.Name, message);
            // The popup is not cancelable, so only OK dismisses it, and OK goes on to add the
            // product.
            popup.SetCancelable(false);
            popup.OkClick += () =>
            {
                action.Invoke();
            };
            popup.Show();
        }

        /// <summary>
        /// On failure it shows the inner exception's message or a fallback and returns without
        /// raising the basket change. On success it raises the change and shows a toast.
        /// </summary>
        private async Task AddBasketHandlerAsync(Product product)
        {
            try
            {
                await BasketForm.AddBasketAsync(null, product);
            }
            catch (Exception ex)
            {
                Util.ToastShow(ex.InnerException?.Message ?? "Не удалось добавить товар в корзину", context: _context);
                return;
            }
            this.RaiseEventChangeBasket();
            Util.ToastShow($"{product.Name} добавлен в корзину", context: this);
        }

        /// <summary>
        /// Opens the page for a modifier switcher, for the card-before-basket flag, or when
        /// modifiers fail validation. Because of short-circuiting, validation loads modifiers only
        /// when the first two checks are false.
        /// </summary>
        public static async Task<bool> IsShowProductForm(Product product)
        {
            return product.WithModifierSwitcher || product.OpenCardBeforeBasket || !await ValidateProduct(product);
        }

        /// <summary>
        /// Only the validation flag from ValidateModifiers is used; the second tuple element is
        /// discarded.
        /// </summary>
        private static async Task<bool> ValidateProduct(Product product)
        {
            var modifierExList = await ProductForm.GetModifierExListAsync(product.Id);
            var (isValidated, _) = ProductForm.ValidateModifiers(modifierExList);
            return isValidated;
        }
        #endregion

        #endregion
    }
}
