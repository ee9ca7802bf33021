/*
 * Builds one product detail page per product in a JSON list passed through shared preferences, and
 * lets the user choose a quantity and modifiers, then add the product to the basket or save the
 * basket line being edited. The constructor reads the list and the intent extras. InstantiateItem
 * inflates and wires each page and stores a ViewHolder in the page's Tag. SetPrimaryItem finds the
 * current page's holder, points the shared view fields and _product at it through UpdateHolder,
 * resets the count and loads modifiers. UpdateSumAndCount writes through those shared fields, so
 * it must run after UpdateHolder has aimed them at a page. The basket button validates modifiers,
 * merges the choice into the stored basket list or adds a new line, and saves the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.AccessibilityServices;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.ViewPager.Widget;

using AndroidX.Core.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;
using Java.IO;
using Java.Lang;
using Newtonsoft.Json;
using Square.Picasso;
using static Android.Views.ViewGroup.LayoutParams;
using Exception = System.Exception;
using MathF = System.MathF;
using Orientation = Android.Widget.Orientation;
using String = System.String;
using Math = System.Math;
using Object = Java.Lang.Object;
using File = Java.IO.File;

namespace DeliveryMobile
{
    /// <summary>
    /// Pages are keyed by their position in _productList. Quantity, sum and _product are single
    /// fields shared by all pages, and they reflect whichever page was last passed to UpdateHolder.
    /// </summary>
    public class ProductForm : PagerAdapter
    {
        private readonly Activity _context;
        /// <summary>
        /// Stays null when deserialization throws; Count then reports zero pages.
        /// </summary>
        private readonly List<Product> _productList;
        /// <summary>
        /// True when an existing basket line is being edited: the button saves instead of adding,
        /// the minus button can delete the line at count 1, and the save step replaces that line's
        /// count instead of adding to it.
        /// </summary>
        private readonly bool _isFromBasket;
        /// <summary>
        /// Id of the basket line being edited; Guid.Empty when the extra is missing.
        /// </summary>
        private readonly Guid _basketId;
        /// <summary>
        /// Product of the page last passed to UpdateHolder; the pricing, switcher and basket code
        /// read this rather than a holder.
        /// </summary>
        private Product _product;
        /// <summary>
        /// Quantity shown on the current page; the plus and minus handlers keep it between 1 and
        /// 99.
        /// </summary>
        private int _count;
        /// <summary>
        /// Starting quantity from the intent, kept so SetPrimaryItem can reset _count when the user
        /// swipes to another page.
        /// </summary>
        private readonly int _initCount;
        /// <summary>
        /// Total from the last UpdateSumAndCount run (base price plus paid modifier portions); it
        /// is what gets written into the basket line.
        /// </summary>
        private decimal _sum;

        /// <summary>
        /// The view fields below belong to the current page only; UpdateHolder copies them from a
        /// ViewHolder, and the update methods write through them.
        /// </summary>
        private Button btnToBasket;
        private Button btnTemplate;
        private Button btnFoodInfo;
        private TextView lblCount;
        private TextView lblSumDetail;
        private TextView lblSum;
        private TextView lblWeight;
        private TextView lblFoodBelki;
        private TextView lblFoodJiry;
        private TextView lblFoodUglevody;
        private TextView lblFoodKKal;
        private TextView lblFoodBelki100;
        private TextView lblFoodJiry100;
        private TextView lblFoodUglevody100;
        private TextView lblFoodKKal100;
        private ImageView imgPhoto;
        private ImageView imgSticker;
        private Button btnPlus;
        private Button btnMinus;
        private ListView lvModifier;
        private LinearLayout llFood;
        private LinearLayout llModifier;
        private LinearLayout vSwitcherList;
        private NestedScrollView sv;

        /// <summary>
        /// Modifier selections of the basket line being edited; when set, LoadModifierAsync shows
        /// these instead of loading fresh modifiers from the database.
        /// </summary>
        private readonly List<ModifierEx> _basketModifierExList;
        /// <summary>
        /// Lower bound, as a fraction of the small font size, for shrinking switcher button text;
        /// btnSwitch_Click uses the same factor when it measures text.
        /// </summary>
        private const float SwitcherButtonTextMinScaleFactor = 0.8f;
        /// <summary>
        /// Products from the intent; for one specific AppType value, both must be present for the
        /// basket button to show.
        /// </summary>
        private Product _changeBasketProductFirst;
        private Product _changeBasketProductSecond;
        /// <summary>
        /// Position of the page set up by the last SetPrimaryItem; -1 until then. It lets repeated
        /// SetPrimaryItem calls be skipped and is passed to the host activity on close.
        /// </summary>
        private int _position = -1;
        private ConfigExternal _configExternal;


        /// <summary>
        /// Reads the product list from shared preferences and the remaining parameters from the
        /// intent; on a basket edit it also reads the stored modifier selections.
        /// </summary>
        public ProductForm(Activity context, Intent intent)
        {
            _context = context;
            _configExternal = AppConfig.External;

            // If the list can't be deserialized, the host activity is asked to close, and
            // _productList stays null.
            try
            {
                _productList = JsonConvert.DeserializeObject<List<Product>>(Util.GetSharedString("paramProductList", String.Empty));
            }
            catch
            {
                CloseForm();
            }
            finally
            {
                // The key is removed in every case, so a later form never picks up this list.
                Util.RemoveKey("paramProductList");
            }

            // Both extras are optional; they are only checked against null when deciding whether
            // the basket button is visible.
            _changeBasketProductFirst = JsonConvert.DeserializeObject<Product>(intent.GetStringExtra("paramChangeBasketProductFirst") ?? String.Empty);
            _changeBasketProductSecond = JsonConvert.DeserializeObject<Product>(intent.GetStringExtra("paramChangeBasketProductSecond") ?? String.Empty);
            // The same extra feeds two fields: _count changes with the buttons, while _initCount
            // stays fixed for page resets.
            _count = intent.GetIntExtra("paramCount", 0);
            _initCount = intent.GetIntExtra("paramCount", 0);
            _isFromBasket = intent.GetBooleanExtra("paramIsFromBasket", false);
            // A missing extra becomes Guid.Empty; a present but malformed value makes the Guid
            // constructor throw.
            _basketId = new Guid(intent.GetStringExtra("paramBasketId") ?? Guid.Empty.ToString());

            // Only basket edits restore earlier modifier selections; otherwise
            // _basketModifierExList stays null and modifiers come from the database.
            if (_isFromBasket)
            {
                var modifierExList = Util.GetSharedString("paramModifierExList", String.Empty);
                
                if (!String.IsNullOrEmpty(modifierExList))
                {
                    try
                    {
                        // Only JsonSerializationException is caught here; the raw string is
                        // reported along with the error, and the form is closed.
                        _basketModifierExList = JsonConvert.DeserializeObject<List<ModifierEx>>(modifierExList);
                    }
                    catch (JsonSerializationException ex)
                    {
                        ApiDeliveryWorker.SendError("Ошибка десереализации List<ModifierEx>", new[] {"OnCreate", modifierExList, ex.Message});
                        CloseForm();
                    }
                }
            }
        }

        /// <summary>
        /// Zero pages when the product list failed to load.
        /// </summary>
        public override int Count => _productList?.Count ?? 0;

        /// <summary>
        /// Inflates one product page, fills the parts that don't depend on quantity, and wires the
        /// handlers. The ViewHolder goes into view.Tag so SetPrimaryItem and UpdateImage can find
        /// the page later. The returned object is the view itself, which is what IsViewFromObject
        /// compares against.
        /// </summary>
        public override Object InstantiateItem(ViewGroup container, int position)
        {
            #region View

            // Position is how SetPrimaryItem matches a child view back to its pager position.
            var holder = new ViewHolder
            {
                Position = position
            };
            var product = _productList[position];

            // Inflated without attaching to the container; the view is added to the pager
            // explicitly at the end of this method.
            var productPageView = LayoutInflater.From(_context)?.Inflate(Resource.Layout.product_page, container, false);
                if (productPageView == null) { throw new System.NullReferenceException(); }
            View view = productPageView;

            Util.UtilContext = _context;

            var vCaption = view.FindViewById<RelativeLayout>(Resource.Id.vCaption);
            var btnBack = view.FindViewById<ImageView>(Resource.Id.btnBack);
            var lblProductCaption = view.FindViewById<TextView>(Resource.Id.lblProductCaption);
            var lblOrderType = view.FindViewById<TextView>(Resource.Id.lblProductOrderType);
            holder.lblSumDetail = view.FindViewById<TextView>(Resource.Id.lblSumDetail);
            holder.btnMinus = view.FindViewById<Button>(Resource.Id.btnMinus);
            holder.btnPlus = view.FindViewById<Button>(Resource.Id.btnPlus);
            holder.lblCount = view.FindViewById<TextView>(Resource.Id.lblCount);
            var lblSumCaption = view.FindViewById<TextView>(Resource.Id.lblSumCaption);
            holder.lblSum = view.FindViewById<TextView>(Resource.Id.lblSum);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblProductDescription);
            holder.lblWeight = view.FindViewById<TextView>(Resource.Id.lblWeight);
            holder.btnFoodInfo = view.FindViewById<Button>(Resource.Id.btnFoodInfo);
            var lblFoodBelkiTag = view.FindViewById<TextView>(Resource.Id.lblFoodBelkiTag);
            var lblFoodJiryTag = view.FindViewById<TextView>(Resource.Id.lblFoodJiryTag);
            var lblFoodUglevodyTag = view.FindViewById<TextView>(Resource.Id.lblFoodUglevodyTag);
            var lblFoodKKalTag = view.FindViewById<TextView>(Resource.Id.lblFoodKKalTag);
            holder.lblFoodBelki = view.FindViewById<TextView>(Resource.Id.lblFoodBelki);
            holder.lblFoodJiry = view.FindViewById<TextView>(Resource.Id.lblFoodJiry);
            holder.lblFoodUglevody = view.FindViewById<TextView>(Resource.Id.lblFoodUglevody);
            holder.lblFoodKKal = view.FindViewById<TextView>(Resource.Id.lblFoodKKal);
            var foodTag = view.FindViewById<TextView>(Resource.Id.lblFoodTag);
            holder.lblFoodBelki100 = view.FindViewById<TextView>(Resource.Id.lblFoodBelki100);
            holder.lblFoodJiry100 = view.FindViewById<TextView>(Resource.Id.lblFoodJiry100);
            holder.lblFoodUglevody100 = view.FindViewById<TextView>(Resource.Id.lblFoodUglevody100);
            holder.lblFoodKKal100 = view.FindViewById<TextView>(Resource.Id.lblFoodKKal100);
            var lbl100g = view.FindViewById<TextView>(Resource.Id.lblFood100);
            holder.btnToBasket = view.FindViewById<Button>(Resource.Id.btnToBasket);
            holder.imgPhoto = view.FindViewById<ImageView>(Resource.Id.imgPhoto);
            holder.imgSticker = view.FindViewById<ImageView>(Resource.Id.imgSticker);
            holder.llFood = view.FindViewById<LinearLayout>(Resource.Id.llFood);
            holder.lvModifier = view.FindViewById<ListView>(Resource.Id.lvModifier);
            holder.sv = view.FindViewById<NestedScrollView>(Resource.Id.sv);
            holder.sv.Tag = product.Name;
            holder.llModifier = view.FindViewById<LinearLayout>(Resource.Id.llModifier);
            holder.vSwitcherList = view.FindViewById<LinearLayout>(Resource.Id.vSwitcherList);
                var containerView = view.FindViewById<RelativeLayout>(Resource.Id.productContainer);
            // This toggle is used only as a style source: its text colors are copied onto the
            // switcher buttons built in LoadModifierAsync.
            holder.btnTemplate = view.FindViewById<ToggleButton>(Resource.Id.btnTemplate);
            holder.lblOrderTimeTag = view.FindViewById<TextView>(Resource.Id.lblOrderTimeTag);

            Util.SetTextFont(AppConfig.ProductTextFont, AppConfig.ProductOnCardTextBold, lblProductCaption);
            Util.SetTextFont(AppConfig.WeightOnCardTextBold, holder.lblWeight);
            Util.SetTextFont(holder.lblCount, lblSumCaption, holder.lblSum, lblDescription, lblFoodBelkiTag, lblFoodJiryTag, lblFoodUglevodyTag, 
                lblFoodKKalTag, holder.lblFoodBelki, holder.lblFoodJiry, holder.lblFoodUglevody, holder.lblFoodKKal, foodTag, holder.lblFoodBelki100, 
                holder.lblFoodJiry100, holder.lblFoodUglevody100, holder.lblFoodKKal100, lbl100g, holder.btnToBasket);
            Util.SetTextFont(holder.btnFoodInfo);
            Util.SetTextFontBold(lblOrderType);
            Util.SetTextFontBold(holder.lblOrderTimeTag);
            Util.SetTextFont(AppConfig.PriceTextFont, AppConfig.PriceTextBold, holder.lblSum, holder.lblSumDetail);

            #endregion

            holder.product = _productList[position];

            // A null entry in the list closes the form, and no page is created.
            if (holder.product == null)
            {
                CloseForm();
                return null;
            }

            // Aims the shared fields and _product at this page, so the order-type tag and
            // UpdateSumAndCount below fill this page. Because every instantiated page does this,
            // the fields point at the most recently built page until SetPrimaryItem retargets
            // them.
            UpdateHolder(holder);

            if (AppConfig.CaptionImageBG)
            {
                view.FindViewById<ImageView>(Resource.Id.imgCaptionBG).Visibility = ViewStates.Visible;
            }

            #region Первоначальная установка объектов, не требующие обновления


            // Fixed captions for the weight label and the nutrition table headers; they are set
            // once because UpdateSumAndCount only changes the values.
            holder.lblWeight.Text = "Вес".ToUpper();
            lblFoodBelkiTag.Text = "Белки";
            lblFoodJiryTag.Text = "Жиры";
            lblFoodUglevodyTag.Text = "Углеводы";
            lblFoodKKalTag.Text = "кКал";
            foodTag.Text = "Порция";
            lbl100g.Text = "100г";


            // Tapping the caption bar closes the form.
            var listener = new ScaleTouchListener(vCaption, 90);
            listener.OnClick -= (a, e) => { CloseForm(); };
            listener.OnClick += (a, e) => { CloseForm(); };
            vCaption.SetOnTouchListener(listener);
            // The back arrow is tinted only when the configured color isn't transparent; otherwise
            // the layout's own color stays.
            if (!AppColor.BackButtonProductText.IsTransparent())
            {
                btnBack.SetColor(AppColor.BackButtonProductText);
            }
            var lp = (RelativeLayout.LayoutParams)vCaption.LayoutParameters;
            // Pushes the caption bar down by the status bar height so it sits below the status
            // bar.
            lp.SetMargins(lp.LeftMargin, TabHostForm.WindowsInsetsInfo.Instance.StatusBarHeight, lp.RightMargin,
                lp.BottomMargin);
            vCaption.LayoutParameters = lp;
            vCaption.RequestLayout();

            // Tapping the button toggles the nutrition panel.
            holder.btnFoodInfo.Click -= OnFoodInfo;
            holder.btnFoodInfo.Click += OnFoodInfo;
            // The identity holds the collapsed state: "1" collapsed and "0" expanded. It starts
            // collapsed only when ViewFoodIsHidden is set, and that same setting is the only case
            // in which the toggle button shows.
            holder.btnFoodInfo.SetVisible(AppConfig.ViewFoodIsHidden);
            holder.btnFoodInfo.SetIdentity(AppConfig.ViewFoodIsHidden ? 1.ToString() : 0.ToString());
            // Because && binds tighter than ||, the button shows either when the app isn't the
            // special AppType and has a basket tab, or when it is that AppType and both change
            // products were passed in.
            holder.btnToBasket.SetVisible(AppConfig.External.TabList.Any(t => t == "basket") && AppConfig.AppType != "befit" || AppConfig.AppType == "befit" && _changeBasketProductFirst != null && _changeBasketProductSecond != null);
            // The quantity container is hidden for that AppType; the plus, minus and count views
            // show only when both the container and the basket button are visible.
            containerView.SetVisible(AppConfig.AppType != "befit");
            holder.btnMinus.SetVisible(containerView.IsVisible() && holder.btnToBasket.IsVisible());
            holder.btnPlus.SetVisible(containerView.IsVisible() && holder.btnToBasket.IsVisible());
            holder.lblCount.SetVisible(containerView.IsVisible() && holder.btnToBasket.IsVisible());

            // When the container is hidden, the basket button is moved from the right edge to the
            // horizontal center.
            if (!containerView.IsVisible())
            {
                var btnParams = (RelativeLayout.LayoutParams)holder.btnToBasket.LayoutParameters;
                btnParams.RemoveRule(LayoutRules.AlignParentRight);
                btnParams.AddRule(LayoutRules.CenterHorizontal);
            }

            // The per-100 g column and the portion header follow the container's visibility.
            lbl100g.SetVisible(containerView.IsVisible());
            holder.lblFoodJiry100.SetVisible(containerView.IsVisible());
            holder.lblFoodKKal100.SetVisible(containerView.IsVisible());
            holder.lblFoodBelki100.SetVisible(containerView.IsVisible());
            holder.lblFoodUglevody100.SetVisible(containerView.IsVisible());
            foodTag.SetVisible(containerView.IsVisible());

            holder.imgPhoto.Click -= imgPhoto_Click;
            holder.imgPhoto.Click += imgPhoto_Click;

            // The full-size file name is stored on the view so imgPhoto_Click can open that file
            // in the zoom activity.
            var serverFileNameFull = DatabaseHelper.GetPhotoFileName(holder.product.Id, holder.product.ImageId, AppSettings.ImageSizeFull);
            holder.imgPhoto.SetIdentity(serverFileNameFull);

            LoadImage(holder.imgPhoto, serverFileNameFull);

            // Pages without a sticker hide the sticker view.
            if (holder.product.IsStickerImageExist)
            {
                LoadSticker(holder.imgSticker, DatabaseHelper.GetPhotoFileName("stickerList", holder.product.StickerImageId));
            }
            else
            {
                holder.imgSticker.SetHidden(true);
            }

            lblDescription.Text = holder.product.Description;
            // The description view is hidden when the text fails the IsNotNull check.
            lblDescription.SetVisible(holder.product.Description.IsNotNull());

            lblProductCaption.Text = (holder.product.Name ?? String.Empty).Trim().ToUpper(AppConfig.ProductTextUpper);

            // The tag is shown when any order type other than None is present. Delivery takes
            // precedence, then SelfService, then SelfInside, whose text comes from the external
            // config.
            lblOrderType.SetVisible(_product.OrderTypeTagList?.Any(x => x != OrderTypeEnum.None) == true);
            if (lblOrderType.IsVisible())
            {
                if (_product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.Delivery) == true)
                {
                    lblOrderType.SetText("С+ДОСТАВКОЙ".ToUpper());
                }
                else if (_product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.SelfService) == true)
                {
                    lblOrderType.SetText("С+СОБОЙ".ToUpper());
                }
                else if (_product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.SelfInside) == true)
                {
                    lblOrderType.SetText(_configExternal.SelfServiceInsideText.ToUpper());
                }
            }

            // The availability time label is shown only when the product returns a non-empty time
            // string for the current moment.
            var orderTimeAvailableStr = product.GetOrderTimeAvailableStr(DateTime.Now);
            holder.lblOrderTimeTag.SetVisible(orderTimeAvailableStr.IsNotNull());
            if (holder.lblOrderTimeTag.IsVisible())
            {
                holder.lblOrderTimeTag.SetText(_product.GetOrderTimeAvailableStr(DateTime.Now));
            }

            // The label depends on the mode: one label for adding a product, another for saving an
            // edited basket line.
            holder.btnToBasket.Text = (!_isFromBasket ? "В корзину" : "Сохранить").ToUpper();

            #endregion


            // Fills count, sum, weight and nutrition for the starting quantity before any
            // modifiers are loaded.
            UpdateSumAndCount();

            // Обработка события click по кнопкам увелич/убавления
            holder.btnPlus.Click -= btnPlus_Click;
            // The handlers are local functions, so each page's handlers capture that page's
            // holder.
            holder.btnPlus.Click += btnPlus_Click;
            holder.btnMinus.Click -= btnMinus_Click;
            holder.btnMinus.Click += btnMinus_Click;

            // Обработка события click по кнопке в корзину
            var clickItem = false;
            // clickItem is captured per page by btnToBasket_Click, so the double-tap guard works
            // per page.
            holder.btnToBasket.Click -= btnToBasket_Click;
            holder.btnToBasket.Click += btnToBasket_Click;

            // Установка кнопки на всю ширину
            if (AppConfig.AppType == "befit" && AppConfig.ButtonFullWidth)
            {
                // For the special AppType with ButtonFullWidth set, the basket button spans the
                // parent's width.
                var btnParams = (RelativeLayout.LayoutParams)holder.btnToBasket.LayoutParameters;
                btnParams.Width = ViewGroup.LayoutParams.MatchParent;
                holder.btnToBasket.LayoutParameters = btnParams;
                holder.btnToBasket.RequestLayout();
            }

            // The list doesn't scroll by itself; the outer NestedScrollView scrolls, and
            // LoadModifierAsync sizes the list to its children. BlockDescendants stops child views
            // from taking focus.
            holder.lvModifier.NestedScrollingEnabled = false;
            holder.sv.DescendantFocusability = DescendantFocusability.BlockDescendants;
            
            // This Tag is what SetPrimaryItem and UpdateImage search for among the pager's
            // children.
            view.Tag = holder;
            ((ViewPager)container.JavaCast<ViewPager>()).AddView(view);

            return view;

            // Flips the collapsed flag and shows the panel only in the expanded state ("0").
            void OnFoodInfo(object sender, EventArgs e)
            {
                holder.btnFoodInfo.SetIdentity(holder.btnFoodInfo.GetIdentity() == 1.ToString() ? 0.ToString() : 1.ToString());
                holder.llFood.SetVisible(holder.btnFoodInfo.GetIdentity() == 0.ToString());
            }

            // Above 1, the minus button lowers the count. At 1 on a basket edit, it deletes the
            // edited line from the stored basket, saves, notifies listeners, returns an Ok result
            // to the caller and closes the form. At 1 when adding a new product, it does nothing.
            async void btnMinus_Click(object sender, EventArgs e)
            {
                if (_count > 1)
                {
                    Util.VibrateLight(_context);
                    _count--;
                    UpdateSumAndCount();
                }
                else if (_isFromBasket)
                {
                    Util.VibrateLight(_context);

                    var baskets = await DatabaseHelper.GetBasketListAsync();
                    var index = baskets.FindIndex(x => x.Id == _basketId);

                    baskets.RemoveAt(index);
                    await DatabaseHelper.SaveBasketAsync(baskets);

                    _context.RaiseEventChangeBasket(baskets);

                    // The result extra tells the calling activity which screen produced the
                    // change.
                    _context.SetResult(Result.Ok, new Intent().PutExtra("ResultFromActivity", "Product"));
                    CloseForm();
                    Util.ToastShow($"{holder.product.Name} удален из корзины", ToastLength.Short, _context);
                }
            }

            // The Enabled check enforces the 99 cap that UpdateSumAndCount sets: at 99, the button
            // is disabled and the tap is ignored.
            void btnPlus_Click(object sender, EventArgs e)
            {
                if (holder.btnPlus.Enabled)
                {
                    Util.VibrateLight(_context);
                    _count++;
                    UpdateSumAndCount();
                }
            }

            // Ignores taps while an add is in progress. The flag is cleared 1.5 s after
            // BtnToBasketClickAsync returns or throws; for example, if the add takes 0.3 s, taps
            // are ignored until about 1.8 s after the first one.
            async void btnToBasket_Click(object sender, EventArgs e)
            {
                // не делаем двойной клик по кнопке, флаг сбрасываем в главном процессе
                if (clickItem)
                {
                    return;
                }
                clickItem = true;

                try
                {
                    await BtnToBasketClickAsync();
                }
                finally
                {
                    // метод отвалится через 1.5 сек
                    await Task.Delay(1500);
                    clickItem = false;
                }
            }
        }

        /// <summary>
        /// Opens the photo full screen, unless that is disabled, the current product has no image,
        /// or the photo isn't stored locally. The checks read _product (the current page), while
        /// the file name comes from the tapped view's identity.
        /// </summary>
        private void imgPhoto_Click(object sender, EventArgs e)
        {
            if (AppConfig.PhotoFullscreenDisable || !_product.IsImageExist ||
                !DatabaseHelper.CheckPhoto(_product.Id.ToString(), _product.ImageId))
            {
                return;
            }

            var fileName = (sender as ImageView).GetIdentity();

            if (fileName == null)
            {
                return;
            }

            var intent = new Intent(_context, typeof(PhotoZoomActivity));
            intent.PutExtra("paramPhotoFileName", fileName as string);
            // The zoom animations are passed as activity options; if MakeCustomAnimation returns
            // null, the activity starts with no options bundle.
            _context.StartActivity(intent, ActivityOptions.MakeCustomAnimation(_context, Resource.Animation.zoom_in, Resource.Animation.zoom_out)?.ToBundle());
        }


        /// <summary>
        /// Makes the given page the target of every shared field and of _product. All later count,
        /// sum, switcher and basket work applies to this page until the next call.
        /// </summary>
        private void UpdateHolder(ViewHolder holder)
        {
            _product = holder.product;
            btnToBasket = holder.btnToBasket;
            btnTemplate = holder.btnTemplate;
            btnFoodInfo = holder.btnFoodInfo;
            lblCount = holder.lblCount;
            lblSumDetail = holder.lblSumDetail;
            lblSum = holder.lblSum;
            lblWeight = holder.lblWeight;
            lblFoodBelki = holder.lblFoodBelki;
            lblFoodJiry = holder.lblFoodJiry;
            lblFoodUglevody = holder.lblFoodUglevody;
            lblFoodKKal = holder.lblFoodKKal;
            lblFoodBelki100 = holder.lblFoodBelki100;
            lblFoodJiry100 = holder.lblFoodJiry100;
            lblFoodUglevody100 = holder.lblFoodUglevody100;
            lblFoodKKal100 = holder.lblFoodKKal100;
            imgPhoto = holder.imgPhoto;
            imgSticker = holder.imgSticker;
            btnPlus = holder.btnPlus;
            btnMinus = holder.btnMinus;
            lvModifier = holder.lvModifier;
            llFood = holder.llFood;
            llModifier = holder.llModifier;
            vSwitcherList = holder.vSwitcherList;
            sv = holder.sv;
        }


        /// <summary>
        /// The ViewPager calls this often, including for the page that is already current. Work
        /// runs only when the position changes and the page's view has already been added. If the
        /// view isn't found, _position stays unchanged, so a later call for the same position tries
        /// again.
        /// </summary>
        public override void SetPrimaryItem(ViewGroup container, int position, Object @object)
        {
            base.SetPrimaryItem(container, position, @object);

            if (_position == position || position > _productList.Count)
            {
                return;
            }

            ViewHolder viewHolder = null;
            
            // The page is found by the Position stored in its ViewHolder tag, not by child index,
            // because the pager's children don't follow page order.
            for (var i = 0; i < container.ChildCount; i++)
            {
                var productView = container.GetChildAt(i);
                if (productView != null && productView.Tag is ViewHolder holder && holder.Position == position)
                {
                    viewHolder = holder;
                }
            }

            if (viewHolder == null)
            {
                return;
            }

            _position = position;

            UpdateHolder(viewHolder);
            // Each page starts from the intent's quantity, so a count picked on one page doesn't
            // carry over to the next.
            _count = _initCount;

            // Not awaited: modifiers load in the background, and the page updates its panels when
            // loading finishes.
            LoadModifierAsync(viewHolder);
        }

        /// <summary>
        /// Loads the current product's modifiers and builds two UI parts: rows of toggle buttons
        /// for switcher modifiers, and a list adapter for everything else. It then recomputes the
        /// sum.
        /// </summary>
        private async void LoadModifierAsync(ViewHolder holder)
        {
            // The panel is hidden and the old switcher rows are cleared first, so rows from a
            // previously shown page don't stay visible.
            holder.llModifier.SetHidden(true);
            holder.vSwitcherList.RemoveAllViews();

            // On a basket edit, the restored selections replace the product's modifiers, so
            // earlier choices appear as checked.
            if (_basketModifierExList != null)
            {
                _product.ModifierExList = _basketModifierExList;
            }
            else
            {
                // Otherwise modifiers come from the database, with availability already applied by
                // GetModifierExListAsync.
                _product.ModifierExList = await GetModifierExListAsync(_product.Id);
            }

            if (holder.product.ModifierExList != null && holder.product.ModifierExList.Count > 0)
            {
                // Recalculates each modifier's default sum for the active order type before
                // anything is displayed or priced.
                holder.product.ModifierExList.ForEach(x => x.Modifier.ModifierDefaultSumByTerminalUpdate(AppSettings.OrderTypeActive));

                var productListSwitcher =
                    holder.product.ModifierExList.Where(x => x.Type == ModifierType.Switcher).ToList();
                var modSwitcherGroupIdUnavailable = new List<Guid>();

                if (productListSwitcher.Count > 0)
                {
                    var density = _context?.ApplicationContext?.Resources?.DisplayMetrics?.Density ?? 1;
                    Android.Widget.LinearLayout linearLayout = null;
                    var groupId = Guid.Empty;
                    // Heights and paddings are config values in dp, converted with the screen
                    // density; for example, with density 2.75, p4 is 11 px and p6 is 16 px after
                    // truncation.
                    var buttonHeight = Convert.ToInt16(AppConfig.ButtonSwitcherHeight * density);
                    var p4 = (int)(4 * density);
                    var p6 = (int)(6 * density);
                    var hideSwitcherModifierPrice = AppConfig.External.SwitcherModifierPriceHidden;

                    // A new row starts whenever the GroupId differs from the previous switcher's,
                    // so only consecutive switchers of the same group share a row. For example,
                    // switchers A1 and A2 in group A, then B1 in group B, give one row with two
                    // buttons and one row with one button.
                    for (var i = 0; i < productListSwitcher.Count; i++)
                    {
                        if (groupId != productListSwitcher[i].GroupId || linearLayout == null)
                        {
                            // A group with any unavailable member gets no row. groupId is left
                            // unchanged, so each later member of that group fails the same check
                            // and is skipped too. Those groups are turned into radio lists further
                            // down.
                            if (productListSwitcher.Any(pg => pg.GroupId == productListSwitcher[i].GroupId && pg.Modifier.Unavailable))
                            {
                                modSwitcherGroupIdUnavailable.Add(productListSwitcher[i].GroupId);
                                continue;
                            }

                            linearLayout = new Android.Widget.LinearLayout(_context)
                            {
                                Orientation = Orientation.Horizontal,
                                Background = _context?.Resources?.GetDrawable(Resource.Drawable.switcher_list_bg, null)
                            };
                            linearLayout.SetPadding(p4, p4, p4, p4);
                            var layoutParamsParent = new Android.Widget.LinearLayout.LayoutParams(MatchParent, WrapContent);
                            // The bottom margin uses the configured switcher height as a raw pixel
                            // value, without the density factor.
                            layoutParamsParent.SetMargins(0, 0, 0,
                                (int)Convert.ToInt16(AppConfig.ButtonSwitcherHeight * 1));
                            linearLayout.LayoutParameters = layoutParamsParent;
                            linearLayout.RequestLayout();

                            holder.vSwitcherList.AddView(linearLayout);

                            groupId = productListSwitcher[i].GroupId;
                        }

                        var toggleButton = new ToggleButton(_context);
                        var layoutParams = new Android.Widget.LinearLayout.LayoutParams(MatchParent, buttonHeight) {Weight = 1};
                        // Every button after the first in a row gets a left margin of minus one
                        // density-scaled pixel, so it overlaps the previous button by that amount.
                        if (linearLayout.ChildCount > 0)
                        {
                            layoutParams.SetMargins(Convert.ToInt16(-1 * density), 0, 0, 0);
                        }

                        toggleButton.LayoutParameters = layoutParams;
                        toggleButton.RequestLayout();
                        Util.SetTextFont(toggleButton);
                        // Text shrinks on each layout to fit the button width, between
                        // SwitcherButtonTextMinScaleFactor times the small font size and the full
                        // small font size.
                        toggleButton.AddOnLayoutChangeListener(new OnLayoutChangeListener(toggleButton.Context, AppConfig.FontSizeSmall * SwitcherButtonTextMinScaleFactor, AppConfig.FontSizeSmall));
                        toggleButton.Background = _context?.Resources?.GetDrawable(Resource.Drawable.switcher_button_bg, null)
                            ;
                        toggleButton.SetTextColor(holder.btnTemplate.TextColors);
                        toggleButton.SetLines(1);
                        toggleButton.SetSingleLine();
                        toggleButton.SetPadding(p6, 0, p6, 0);
                        toggleButton.Ellipsize = TextUtils.TruncateAt.Middle;
                        toggleButton.Click -= btnSwitch_Click;
                        toggleButton.Click += btnSwitch_Click;
                        // The modifier Id string is the only link from a button back to its
                        // ModifierEx; btnSwitch_Click and RefreshSwitcherList both look modifiers
                        // up by it.
                        toggleButton.SetIdentity(productListSwitcher[i].Modifier.Id.ToString());
                        var textOn = productListSwitcher[i].Name ?? String.Empty;
                        // The price suffix is the terminal price times the product's WeightScale,
                        // added only when positive. For example, price 50 and scale 1 give the
                        // name followed by " + " and 50 in currency format.
                        if (AppConfig.ModifierSumVisible && !hideSwitcherModifierPrice)
                        {
                            var sum = productListSwitcher[i].Modifier.GetPriceByTerminal(AppSettings.OrderTypeActive) *
                                      _product.WeightScale;
                            if (sum > 0)
                            {
                                textOn += " + " + sum.ToCurrencyStr();
                            }
                        }
                        // TextOn and TextOff are the same, so the label doesn't change when the
                        // button is toggled.
                        toggleButton.TextOn = textOn;
                        toggleButton.TextOff = textOn;
                        linearLayout.AddView(toggleButton);
                    }

                    holder.vSwitcherList.RequestLayout();
                    // Sets each button's checked state from the model and recomputes the sum.
                    RefreshSwitcherList();
                    holder.vSwitcherList.SetVisible(true, true);
                }
                else
                {
                    holder.vSwitcherList.SetHidden(true);
                }

                // Switchers in groups that got no row become Radio modifiers, so the filter below
                // passes them to the list adapter instead of dropping them.
                _product.ModifierExList.Where(p => p.Type == ModifierType.Switcher).ToList()
                    .Where(p => p.Modifier.GroupId.HasValue && modSwitcherGroupIdUnavailable.Contains(p.Modifier.GroupId.Value))
                    .ToList().ForEach(m => m.Type = ModifierType.Radio);

                var items = _product.ModifierExList.Where(x => x.Type != ModifierType.Switcher).ToList();

                // Activity.RunOnUiThread runs the action at once when the caller is already on the
                // UI thread; otherwise the action is queued.
                _context?.RunOnUiThread(() =>
                {
                    holder.lvModifier.Adapter = new ModifierListAdapter(_context, items,
                        holder.product.WeightScale, _configExternal.ProductModifierGroupHidden,
                        AppSettings.OrderTypeActive);
                    Util.SetListViewHeightBasedOnChildren(holder.lvModifier);
                    holder.llModifier.SetVisible(true, true);
                });

                // The adapter is read back right away; if the action above has already run, the
                // sum is hooked to modifier changes made in the list.
                var adapter = holder.lvModifier.Adapter as ModifierListAdapter;
                if (adapter != null)
                {
                    adapter.OnUpdateModifierSum -= UpdateSumAndCount;
                    adapter.OnUpdateModifierSum += UpdateSumAndCount;
                }
            }

            // Runs in every case, so the totals reflect the loaded modifiers, or just the base
            // product when there are none.
            UpdateSumAndCount();
        }

        /// <summary>
        /// Selects the tapped switcher in its group: it becomes checked with Count 1, and every
        /// other switcher in that group is unchecked with Count 0. Tapping the selected switcher
        /// keeps it selected, so a switcher group can't be left empty.
        /// </summary>
        private void btnSwitch_Click(object sender, EventArgs e)
        {
            var btn = sender as ToggleButton;
            // Selected still holds the state from before this tap, because RefreshSwitcherList
            // sets it and a click doesn't change it. A second tap on a truncated label shows the
            // full text as a toast; for example, text measuring 200 px gives 200 × 0.8 + 10 = 170,
            // which exceeds a 150 px content width.
            if (btn?.Selected == true)
            {
                var textPaint = new Paint { TextSize = btn.TextSize };
                textPaint.SetTypeface(btn.Typeface);
                var textWidth = textPaint.MeasureText(btn.Text) * SwitcherButtonTextMinScaleFactor + 10;
                var buttonWidth = btn.Width - btn.PaddingLeft - btn.PaddingRight;
                if (textWidth > buttonWidth)
                {
                    Toast.MakeText(_context, btn.Text, ToastLength.Short)?.Show();
                }
            }
            var modifierExList = _product.ModifierExList.Where(x => x.Type == ModifierType.Switcher).ToList();
            var prod = modifierExList.Find(x => x.Modifier.Id.ToString() == btn.GetIdentity());
            foreach (var o in modifierExList.Where(x => x.GroupId == prod.GroupId))
            {
                o.IsChecked = o.Modifier.Id.ToString() == btn.GetIdentity();
                o.Count = o.IsChecked ? 1 : 0;
            }

            RefreshSwitcherList();
        }

        /// <summary>
        /// Copies each switcher's IsChecked state onto its button (checked, selected and font
        /// style), using the shared vSwitcherList of the current page, then recomputes the totals.
        /// </summary>
        private void RefreshSwitcherList()
        {
            var modifierExList = _product.ModifierExList.Where(x => x.Type == ModifierType.Switcher).ToList();
            for (var i = 0; i < vSwitcherList.ChildCount; i++)
            {
                var view = (Android.Widget.LinearLayout)vSwitcherList.GetChildAt(i);
                if (view != null)
                {
                    for (var j = 0; j < view.ChildCount; j++)
                    {
                        if (view.GetChildAt(j) is ToggleButton tb)
                        {
                            var prod = modifierExList.Find(x => x.Modifier.Id.ToString() == (view.GetChildAt(j) as ToggleButton).GetIdentity());
                            tb.Checked = prod.IsChecked;
                            tb.Selected = prod.IsChecked;
                            Util.SetTextFont(prod.IsChecked, view.GetChildAt(j) as ToggleButton);
                        }
                    }
                }
            }

            UpdateSumAndCount();
        }



        /// <summary>
        /// Sizes the view to the image's aspect ratio at full width, capped at ImageSizeFull /
        /// ProductFullImageMaxHeightAspect, then loads the file with Picasso. For example, with
        /// ImageSizeFull 1080 and aspect 2 the cap is 540: an 800×600 image would need 810 and is
        /// capped at 540, while a 1200×400 image gets 360.
        /// </summary>
        public static void LoadImage(ImageView imageView, string fileName)
        {
            var image = (Bitmap)DatabaseHelper.GetPhoto(fileName, AppSettings.ImageSizeFull);
            var heightMax = AppSettings.ImageSizeFull / AppConfig.ProductFullImageMaxHeightAspect;

            float height;

            if (image != null && image.Width > 0 && image.Height > 0)
            {
                var w = (float) image.Width;
                var h = (float) image.Height;
                var ratio = w / h;

                height = AppSettings.ImageSizeFull / ratio;
                if (height > heightMax)
                {
                    height = heightMax;
                }
            }
            else
            {
                // With no decodable stored image, the page reserves the maximum height.
                height = heightMax;
            }

            var imageLp = imageView.LayoutParameters;

            // A view without layout params is left unchanged, and no image is loaded.
            if (imageLp == null) return;

            imageLp.Height = (int) Math.Round(height);
            imageView.LayoutParameters = imageLp;
            imageView.RequestLayout();

            if (AppConfig.ProductPhotoCenterCrop)
            {
                imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            }

            // A missing file shows the placeholder background at maximum height instead of an
            // image.
            if (!DatabaseHelper.CheckPhoto(fileName))
            {
                OnImageError(null);
                return;
            }

            try
            {
                using var file = new File(fileName);
                // The image is resized to the full width and the computed height and fitted inside
                // that box. On success, the placeholder background is cleared.
                Picasso.Get()
                    .Load(file)
                    .Resize(AppSettings.ImageSizeFull, imageLp.Height)
                    .CenterInside()
                    .Into(imageView, () => { imageView.SetBackgroundResource(Android.Resource.Color.Transparent); },
                        OnImageError);
            }
            catch
            {
                OnImageError(null);
            }

            // Paints the empty-photo background and replaces the layout params with new ones of
            // the parent's layout type, at full width and maximum height.
            void OnImageError(Java.Lang.Exception exception)
            {
                imageView.SetBackgroundColor(AppColor.ProductPhotoEmptyBG);
                if (imageView.Parent is Android.Widget.LinearLayout)
                {
                    imageView.LayoutParameters =
                        new Android.Widget.LinearLayout.LayoutParams(MatchParent, (int) heightMax);
                }
                else
                {
                    imageView.LayoutParameters =
                        new Android.Widget.RelativeLayout.LayoutParams(MatchParent, (int) heightMax);
                }

                imageView.RequestLayout();
            }
        }

        /// <summary>
        /// Loads a sticker file into the view as a 60×60 pixel center crop; a null view is skipped.
        /// </summary>
        private static void LoadSticker(ImageView imageView, string fileName)
        {
            if (imageView == null)
            {
                return;
            }

            Picasso.Get()
                .Load(new File(fileName))
                .CenterCrop()
                .Resize(60, 60)
                .Into(imageView);
        }


        /// <summary>
        /// Refreshes pages already in the pager when an image for a product arrives. Pages are
        /// matched by the product Id in their holder. A sticker update reloads only the sticker. A
        /// photo update resets the photo view to wrap content, lets LoadImage recompute its height,
        /// and reloads the sticker if its file is present.
        /// </summary>
        public static void UpdateImage(ViewGroup vPager, Guid productId, string fileName, TabHostForm.UpdateImageProgress.KindImage kind)
        {
            for (var i = 0; i < vPager.ChildCount; i++)
            {
                var productView = vPager.GetChildAt(i);
                if (productView?.Tag is ViewHolder &&
                    vPager.GetChildAt(i)?.Tag is ViewHolder holder && holder.product?.Id == productId)
                {
                    if (kind == TabHostForm.UpdateImageProgress.KindImage.Sticker)
                    {
                        LoadSticker(productView.FindViewById<ImageView>(Resource.Id.imgSticker), 
                            DatabaseHelper.GetPhotoFileName("stickerList", ((ViewHolder)productView.Tag).product.StickerImageId));
                    }
                    else
                    {
                        var imageView = productView.FindViewById<ImageView>(Resource.Id.imgPhoto);
                        if (imageView != null)
                        {
                            imageView.LayoutParameters =
                                new RelativeLayout.LayoutParams(MatchParent, WrapContent);
                            imageView.RequestLayout();
                            LoadImage(imageView, fileName);

                            if (((ViewHolder)productView.Tag).product.IsStickerImageExist)
                            {
                                var file = DatabaseHelper.GetPhotoFileName("stickerList", ((ViewHolder)productView.Tag).product.StickerImageId);
                                if (DatabaseHelper.CheckPhoto(file))
                                {
                                    ProductListAdapter.LoadSticker(productView.FindViewById<ImageView>(Resource.Id.imgSticker), file);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands closing to the host activity along with the current page position, which is -1 if
        /// no page has become current yet.
        /// </summary>
        private void CloseForm()
        {
            (_context as ProductPageForm).CloseForm(_position);
        }

        /// <summary>
        /// Removing the view also discards its ViewHolder tag, so SetPrimaryItem and UpdateImage
        /// can no longer find that page.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            ((ViewPager)container.JavaCast<ViewPager>()).RemoveView(@object as View);
        }

        /// <summary>
        /// InstantiateItem returns the page view itself, so a reference comparison is enough.
        /// </summary>
        public override bool IsViewFromObject(View view, Object @object)
        {
            return view == @object;
        }

        /// <summary>
        /// Checks quantities in list order and returns the first violation as a message. Group
        /// entries add their counts until the last entry of a run with the same GroupId; that total
        /// is then checked against the group's min and max. For example, counts 2 and 1 in a group
        /// with max 2 give 3 and fail. A null or empty list passes.
        /// </summary>
        public static (bool result, string message) ValidateModifiers(List<ModifierEx> modifierExList)
        {
            if (modifierExList == null || !modifierExList.Any())
            {
                return (true, String.Empty);
            }

            decimal sum = default;
            var index = 0;
            do
            {
                var currentModifierEx = modifierExList[index];
                // Only group entries add to the running sum; single items are checked on their own.
                sum += currentModifierEx.IsGroup ? currentModifierEx.Count : 0;

                // The last entry has no next entry, which closes any group still open.
                var nextModifierEx = index == modifierExList.Count - 1 ? null : modifierExList[index + 1];
                var message = String.Empty;

                // A group boundary is reached when the next entry is missing, isn't a group entry,
                // or belongs to another group.
                if (currentModifierEx.IsGroup && (nextModifierEx == null || !nextModifierEx.IsGroup || currentModifierEx.GroupId != nextModifierEx.GroupId))
                {
                    // Если радиокнопка или переключатель, то делаем min =1
                    var minAmountInGoup = currentModifierEx.Type == ModifierType.Radio || currentModifierEx.Type == ModifierType.Switcher ? 1 : currentModifierEx.MinAmountInGroup;
                    // Radio and switcher groups must add up to exactly 1; for example, a radio
                    // group with nothing picked totals 0 and fails the minimum.
                    if (sum < minAmountInGoup)
                    {
                        message = "Минимальное количество дополнений в разделе \"{0}\" {1} шт.".ToFormat(currentModifierEx.GroupName.ToUpper(AppConfig.FieldCaptionTextUpper), minAmountInGoup);
                        return (false, message);
                    }

                    // Если радиокнопка или переключатель, то делаем max =1
                    var maxAmountInGoup = currentModifierEx.Type == ModifierType.Radio || currentModifierEx.Type == ModifierType.Switcher ? 1 : currentModifierEx.MaxAmountInGroup;
                    if (sum > maxAmountInGoup)
                    {
                        message = "Максимальное количество дополнений в разделе \"{0}\" {1} шт.".ToFormat(currentModifierEx.GroupName.ToUpper(AppConfig.FieldCaptionTextUpper), maxAmountInGoup);
                        return (false, message);
                    }

                    // The total is reset only at a boundary, so each group is checked on its own
                    // total.
                    sum = default;
                }

                if (!currentModifierEx.IsGroup)
                {
                    // A required checkbox must have at least 1; other single items use their own
                    // MinAmount.
                    var minAmount = currentModifierEx.Type == ModifierType.Check && currentModifierEx.Required ? 1 : currentModifierEx.MinAmount;
                    if (currentModifierEx.Count < minAmount)
                    {
                        message = "Минимальное количество дополнения \"{0}\" в разделе \"{1}\" {2} шт.".ToFormat(currentModifierEx.Modifier.Name, currentModifierEx.GroupName.ToUpper(AppConfig.FieldCaptionTextUpper), minAmount);
                    }
                }

                if (!currentModifierEx.IsGroup)
                {
                    // A required checkbox allows at most 1; other single items are capped by
                    // MaxAmountInGroup.
                    var maxAmount = currentModifierEx.Type == ModifierType.Check && currentModifierEx.Required ? 1 : currentModifierEx.MaxAmountInGroup;
                    if (currentModifierEx.Count > maxAmount)
                    {
                        message = "Максимальное количество дополнения \"{0}\" в разделе \"{1}\" {2} шт.".ToFormat(currentModifierEx.Modifier.Name, currentModifierEx.GroupName.ToUpper(AppConfig.FieldCaptionTextUpper), maxAmount);
                    }
                }

                // A failed check on a single item ends validation with that message.
                if (message.IsNotNull())
                {
                    return (false, message);
                }

                index++;
            } while (index < modifierExList.Count);

            return (true, String.Empty);
        }

        /// <summary>
        /// Shows the first validation error in a popup and reports whether the product may go into
        /// the basket.
        /// </summary>
        private bool ValidateProductForm(Product product)
        {
            var (result, message) = ValidateModifiers(product.ModifierExList);

            if (!result)
            {
                new PopupSimpleDialog(_context, "Ошибка добавления", message, "OK").Show();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads a product's modifiers and marks stop-listed or prohibited ones as unavailable,
        /// clearing their count and checked state. A modifier counts as stop-listed when it appears
        /// with balance ≤ 0 on at least as many stop-list entries as there are active terminals.
        /// For example, with two terminals it needs zero balance on both, unless a
        /// ProhibitedToSaleOn entry matches an active terminal.
        /// </summary>
        public static async Task<List<ModifierEx>> GetModifierExListAsync(Guid productId)
        {
            var modifierExList = await DatabaseHelper.GetModifierExListAsync(productId);

            if (modifierExList != null && modifierExList.Count > 0)
            {
                var terminalIdList = AppSettings.TerminalIdActiveList;
                var stopListData = await DatabaseHelper.GetStopListByTerminalAsync(terminalIdList);
                var stopList = stopListData.Where(s => s.Balance <= 0).Select(s => s.ProductId).ToList();

                // With no active terminals, no availability marks are applied.
                if (terminalIdList != null && terminalIdList.Count > 0)
                {
                    modifierExList.ForEach(modifierEx =>
                    {
                        if (modifierEx?.Modifier != null)
                        {
                            if (stopList.Count(s => s == modifierEx.Modifier.Id) >= terminalIdList.Count ||
                                modifierEx.Modifier.ProhibitedToSaleOn != null &&
                                modifierEx.Modifier.ProhibitedToSaleOn.Select(pt => pt.TerminalId).Intersect(terminalIdList).Any())
                            {
                                modifierEx.Modifier.Unavailable = true;
                                modifierEx.Count = 0;
                                modifierEx.IsChecked = false;
                            }
                        }
                    });
                }
            }
            return modifierExList;
        }


        /// <summary>
        /// Runs the checks before adding, in order: order type (when required), then modifier
        /// validation, then order time. If the order time fails on an empty basket, the user is
        /// told and the product is added after OK; otherwise it is added right away.
        /// </summary>
        private async Task BtnToBasketClickAsync()
        {
            Util.VibrateLight(_context);

            if (_configExternal.OrderTypeRequired)
            {
                var orderTypeAvailable = BasketForm.CheckOrderTypeAvailable(_product);
                if (orderTypeAvailable.IsNotNull())
                {
                    Util.ToastShow(orderTypeAvailable, ToastLength.Short, _context);
                    return;
                }
            }

            if (!ValidateProductForm(_product))
            {
                return;
            }

            // The time check applies only when the basket is empty; when other items are already
            // in the basket, no time popup is shown.
            if (AppSettings.BasketCount == 0 && !_product.IsOrderTimeAvailable(DateTime.Now))
            {
                ShowOrderTimeUnavailablePopup(async () =>
                {
                    await AddBasketHandlerAsync();
                });
            }
            else
            {
                await AddBasketHandlerAsync();
            }
        }

        /// <summary>
        /// Shows a popup that can't be dismissed by back or outside taps and runs the given action
        /// when OK is pressed. When the time string equals the marker literal checked here, a fixed
        /// message is used; otherwise the product's reject template is formatted with the time
        /// string.
        /// </summary>
        private void ShowOrderTimeUnavailablePopup(Func<Task> action)
        {
            var orderTimeMessage = _product.GetOrderTimeAvailableStr(DateTime.Now);
            orderTimeMessage = orderTimeMessage == "недоступно" ? "Недоступно на данный момент" :
                _product.OrderTimeRejectMessage.ToFormat(orderTimeMessage);
            var popup = new PopupSimpleDialog(_context, _product.Name, orderTimeMessage, "OK");
            popup.SetCancelable(false);
            popup.OkClick += () =>
            {
                // The action's task is discarded, so any exception it throws isn't observed here.
                _ = RunActionAsync();
            };
            popup.Show();

            async Task RunActionAsync()
            {
                await action();
            }
        }

        /// <summary>
        /// Turns the checked modifiers into order item modifiers, then merges them into the stored
        /// basket. It adds to a matching line or creates a new one; on a basket edit it updates the
        /// edited line, or folds it into an identical line. It saves only if the per-order limit
        /// holds, then reports the result and may close the form.
        /// </summary>
        private async Task AddBasketHandlerAsync()
        {
            var orderItemModifierList = (List<OrderItemModifier>) null;
            var modifierExList = _product.ModifierExList;
            if (modifierExList?.Count > 0)
            {
                foreach (var modifierEx in modifierExList)
                {
                    if (!modifierEx.IsChecked)
                    {
                        continue;
                    }

                    orderItemModifierList ??= new List<OrderItemModifier>();

                    var orderItemModifier = new OrderItemModifier
                    {
                        Id = modifierEx.Modifier.Id,
                        Name = modifierEx.Modifier.Name,
                        Code = modifierEx.Modifier.Code,
                        Category = modifierEx.Modifier.Category,
                        OrderItemId = Guid.NewGuid()
                    };

                    // Only group entries carry group details; the GroupId is copied by parsing its
                    // string form.
                    if (modifierEx.IsGroup)
                    {
                        orderItemModifier.GroupId = new Guid(modifierEx.Modifier.GroupId.ToString());
                        orderItemModifier.GroupName = modifierEx.GroupName;
                    }

                    var price = modifierEx.Modifier.GetPriceByTerminal(AppSettings.OrderTypeActive);
                    orderItemModifier.Amount = modifierEx.Count;
                    // Zero-price modifiers keep only the amount. Otherwise Sum is the price times
                    // the paid count for one unit of the product; for example, price 30, count 3
                    // and one free give 60.
                    if (price != 0)
                    {
                        orderItemModifier.FreeQuantity = modifierEx.FreeQuantity;
                        orderItemModifier.Price = price;
                        orderItemModifier.Sum =  price * Math.Max(0, modifierEx.Count - modifierEx.FreeQuantity);
                        if (modifierEx.Modifier?.VatCode != null)
                        {
                            orderItemModifier.VatCode = modifierEx.Modifier.VatCode;
                        }
                    }

                    orderItemModifierList.Add(orderItemModifier);
                }
            }

            var baskets = await DatabaseHelper.GetBasketListAsync();

            // i is the line to update, j is the line being edited, and -1 means none.
            var i = -1;
            var j = -1;

            if (_isFromBasket)
            {
                j = baskets.FindIndex(x => x.Id == _basketId);
            }

            // When Product.IsExcise is set, the matching below is skipped, so an add creates a new
            // line unless a line is being edited.
            if (!Product.IsExcise)
            {
                if (orderItemModifierList == null)
                {
                    // Without modifiers, a line matches only if it is the same product and also
                    // has no modifier list.
                    i = baskets.FindIndex(x => x.Product != null && x.Product.Id == _product.Id &&
                                               x.ModifierList == null);
                }
                else
                {
                    // With modifiers, candidates must hold the same product and the same number of
                    // modifiers. They are then compared position by position on amount, sum,
                    // group, group name, id and name. The same modifiers in a different order
                    // don't match, and the first full match wins.
                    var tempList = baskets.FindAll(x => x.Product != null && x.Product.Id == _product.Id &&
                                                        x.ModifierList != null &&
                                                        x.ModifierList.Count == orderItemModifierList.Count);
                    foreach (var basket in tempList)
                    {
                        var flag = true;
                        for (var ii = 0; ii <= basket.ModifierList.Count - 1; ii++)
                        {
                            if (basket.ModifierList[ii].Amount != orderItemModifierList[ii].Amount ||
                                basket.ModifierList[ii].Sum != orderItemModifierList[ii].Sum ||
                                basket.ModifierList[ii].GroupId != orderItemModifierList[ii].GroupId ||
                                basket.ModifierList[ii].GroupName != orderItemModifierList[ii].GroupName ||
                                basket.ModifierList[ii].Id != orderItemModifierList[ii].Id ||
                                basket.ModifierList[ii].Name != orderItemModifierList[ii].Name) flag = false;
                        }

                        if (flag)
                        {
                            i = baskets.FindIndex(x => x.Id == basket.Id);
                            break;
                        }
                    }
                }

                // When an edited line now matches another line, the two are merged: the other
                // line's count and sum are added, and the edited line is removed. For example,
                // editing index 1 (count 2) to match index 3 (count 1) gives _count 3; after the
                // removal the target moves to index 2.
                if (i >= 0 && _isFromBasket && baskets[i].Id != _basketId)
                {
                    _count += baskets[i].Count;
                    _sum += baskets[i].Sum;
                    var index = baskets.FindIndex(x => x.Id == _basketId);
                    baskets.RemoveAt(index);

                    if (i > index)
                    {
                        i--;
                    }
                }
            }

            // An edit with no merge target updates the edited line in place.
            if (i == -1 && j >= 0)
            {
                i = j;
            }

            if (i < 0)
            {
                // A new line goes at the end, with Order equal to the number of lines already in
                // the list.
                var item = new Basket
                {
                    Order = baskets.Count,
                    Product = _product,
                    Count = _count,
                    Sum = _sum
                };

                if (orderItemModifierList != null)
                {
                    item.ModifierList = orderItemModifierList;
                }

                baskets.Add(item);
            }
            else if (_count > 0)
            {
                // Adding increases the existing line's count and sum; an edit replaces them with
                // the form's values.
                if (!_isFromBasket)
                {
                    baskets[i].Count += _count;
                    baskets[i].Sum += _sum;
                }
                else
                {
                    baskets[i].Count = _count;
                    baskets[i].Sum = _sum;
                }

                baskets[i].Product = _product;
                baskets[i].ModifierList = orderItemModifierList;
            }
            else
            {
                // A count of zero removes the matched line.
                baskets.RemoveAt(i);
            }

            if (_count > 0)
            {
                // The limit applies to the product's count across all its basket lines. For
                // example, with limit 5, an existing line of 3 and an add of 3, the total is 6 and
                // nothing is saved.
                var maxCountPerOrder = _product.MaxCountInOrder;
                if (maxCountPerOrder > 0)
                {
                    var count = baskets.Where(x => x.Product != null && x.Product.Id == _product.Id)
                        .Sum(b => b.Count);
                    if (count > maxCountPerOrder)
                    {
                        Util.ToastShow($"Максимальное количество {maxCountPerOrder} шт", ToastLength.Short, _context);
                        return;
                    }
                }
            }

            if (AppSettings.BonusSystem.IsActive && AppConfig.External.MetricEventListAddBasket)
            {
                Metrics.EventAddBasket(AppSettings.OwnerPhone, _product.Name, _sum);
            }

            // Listeners are notified and the form may close only after a successful save; a failed
            // save shows a toast and leaves the form open.
            if (await DatabaseHelper.SaveBasketAsync(baskets))
            {
                _context.RaiseEventChangeBasket(baskets);

                if (_isFromBasket)
                {
                    Util.ToastShow("Изменения сохранены", ToastLength.Short, _context);
                }
                else if (_count > 0)
                {
                    Util.ToastShow($"{_product.Name} в корзине", ToastLength.Short, _context);
                }
                else
                {
                    Util.ToastShow($"{_product.Name} удален из корзины", ToastLength.Short, _context);
                }

                // Editing a line always closes the form after saving; adding closes it only when
                // configured to.
                if (AppConfig.ProductFormCloseAfterToBasket || _isFromBasket)
                {
                    CloseForm();
                }
            }
            else
            {
                Util.ToastShow("Не удалось добавить товар в корзину", ToastLength.Short, _context);
            }
        }

        /// <summary>
        /// Recomputes the total price, the weight and the nutrition for the current quantity and
        /// checked modifiers, and writes them into the current page's views. For example, price 200
        /// × count 2 × scale 1 gives 400; a checked modifier at 30 with count 3 and one free adds
        /// (3 − 1) × 30 × 1 × 2 = 120, so the total is 520 and the detail line shows 400 + 120.
        /// </summary>
        private void UpdateSumAndCount()
        {
            _sum = _product.GetPriceByTerminal(AppSettings.OrderTypeActive) * _count * _product.WeightScale;
            var weight = GetWeight(_product);
            var weightGram = weight.gram * _count;
            var weightMilliliter = weight.milliliter * _count;

            // Grams and milliliters are scaled by WeightScale only when it differs from 1, which
            // gives the same result as always multiplying.
            if (_product.WeightScale != 1)
            {
                weightGram *= _product.WeightScale;
                weightMilliliter *= _product.WeightScale;
            }

            var tkalFiberAmount = _product.FiberFullAmount * _product.WeightScale * _count;
            var tkalFatAmount = _product.FatFullAmount * _product.WeightScale * _count;
            var tkalCarbohydrateAmount = _product.CarbohydrateFullAmount * _product.WeightScale * _count;
            var tkalEnergyAmount = _product.EnergyFullAmount * _product.WeightScale * _count;
            // This holds the base price for all units, before modifiers; it becomes the first part
            // of the detail line.
            var unitPrice = _sum;

            var modifierExList = _product.ModifierExList;
            if (modifierExList != null && modifierExList.Count > 0)
            {
                foreach (var modifierEx in _product.ModifierExList)
                {
                    if (modifierEx.IsChecked)
                    {
                        var priceStep = decimal.Zero;
                        // считаем бесплатное кол-во бонусами
                        if (modifierEx.Count > modifierEx.FreeQuantity)
                        {
                            // Only the count above FreeQuantity is charged, scaled by WeightScale
                            // and by the number of product units.
                            priceStep = (modifierEx.Count - modifierEx.FreeQuantity) * modifierEx
                                                .Modifier.GetPriceByTerminal(AppSettings.OrderTypeActive) *
                                        _product.WeightScale *
                                        _count;
                        }

                        var modifierWeight = GetWeight(modifierEx.Modifier);
                        // Modifier weight and nutrients count once per modifier unit per product
                        // unit.
                        var modifierWeightValue = modifierWeight.gram * modifierEx.Count * _count;
                        var modifierWeightMilliliter = modifierWeight.milliliter * modifierEx.Count * _count;
                        if (_product.WeightScale != 1)
                        {
                            modifierWeightValue *= _product.WeightScale;
                            modifierWeightMilliliter *= _product.WeightScale;
                        }

                        _sum += priceStep;
                        weightGram += modifierWeightValue;
                        weightMilliliter += modifierWeightMilliliter;
                        tkalFiberAmount += modifierEx.Modifier.FiberFullAmount * _product.WeightScale *
                                           modifierEx.Count * _count;
                        tkalFatAmount += modifierEx.Modifier.FatFullAmount * _product.WeightScale * modifierEx.Count *
                                         _count;
                        tkalCarbohydrateAmount += modifierEx.Modifier.CarbohydrateFullAmount * _product.WeightScale *
                                                  modifierEx.Count * _count;
                        tkalEnergyAmount += modifierEx.Modifier.EnergyFullAmount * _product.WeightScale *
                                            modifierEx.Count * _count;
                    }
                }
            }

            var tkalFiberAmount100 = 0m;
            var tkalFatAmount100 = 0m;
            var tkalCarbohydrateAmount100 = 0m;
            var tkalEnergyAmount100 = 0m;

            // Per-100 values are relative to grams and milliliters added together; for example,
            // energy 600 over 400 g gives 150. With no weight, they stay 0 and the nutrition panel
            // stays hidden.
            if (weightGram + weightMilliliter > 0)
            {
                tkalFiberAmount100 = Math.Round(tkalFiberAmount * 100 / (weightGram + weightMilliliter), 1);
                tkalFatAmount100 = Math.Round(tkalFatAmount * 100 / (weightGram + weightMilliliter), 1);
                tkalCarbohydrateAmount100 = Math.Round(tkalCarbohydrateAmount * 100 / (weightGram + weightMilliliter), 1);
                tkalEnergyAmount100 = Math.Round(tkalEnergyAmount * 100 / (weightGram + weightMilliliter), 1);
            }

            tkalFiberAmount = Math.Round(tkalFiberAmount, 1);
            tkalFatAmount = Math.Round(tkalFatAmount, 1);
            tkalCarbohydrateAmount = Math.Round(tkalCarbohydrateAmount, 1);
            tkalEnergyAmount = Math.Round(tkalEnergyAmount, 1);

            lblCount.SetText(_count.ToString("0"));
            lblSum.SetText(_sum.ToCurrencyStr());

            // The difference is the part of the sum that comes from paid modifiers.
            var modificatorSum = _sum - (_product.GetPriceByTerminal(AppSettings.OrderTypeActive) * _count *
                                         _product.WeightScale);
            // The detail line is hidden when the product has no base price or no modifier
            // surcharge.
            if (_product.GetPriceByTerminal(AppSettings.OrderTypeActive) == decimal.Zero || modificatorSum == decimal.Zero)
            {
                lblSumDetail.SetHidden(true);
            }
            else
            {
                lblSumDetail.SetVisible(true, true);
                lblSumDetail.SetText(unitPrice.ToCurrencyStr() + " + " +
                                     modificatorSum.ToCurrencyStr());
            }

            // The plus button is disabled at 99. The minus button works above 1, or at any count
            // on an edit, where it deletes the line at 1.
            btnPlus.SetEnabled(_count < 99);
            btnMinus.SetEnabled(_count > 1 || _isFromBasket);

            // Weights of 1000 or more show in kg or liters with up to three decimals, with
            // trailing zeros and the separator trimmed and comma turned into a dot; for example,
            // 1250 g becomes 1.25 and 1000 g becomes 1. Smaller values are rounded to whole grams
            // or milliliters. Mass and volume are joined with " / " when both exist.
            lblWeight.SetText(String.Empty);
            if (AppConfig.WeightVisible && !_product.WeightHidden)
            {
                var weightMassText = "";
                var weightVolumeText = "";
                if (weightGram > 0)
                {
                    if (weightGram >= 1000)
                    {
                        weightMassText = (Math.Round(weightGram / 1000, 3))
                            .ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0').TrimEnd(',').TrimEnd('.')
                            .Replace(',', '.');
                        weightMassText = $"{"Вес"} {weightMassText} {"кг"}";
                    }
                    else
                    {
                        weightMassText = Math
                            .Round(weightGram)
                            .ToString("0");
                        weightMassText = $"{"Вес"} {weightMassText} {"г"}";
                    }
                }

                if (weightMilliliter > 0)
                {
                    if (weightMilliliter >= 1000)
                    {
                        weightVolumeText = (Math.Round(weightMilliliter / 1000, 3))
                            .ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0').TrimEnd(',').TrimEnd('.')
                            .Replace(',', '.');
                        weightVolumeText = $"{"Объем"} {weightVolumeText} {"л"}";
                    }
                    else
                    {
                        weightVolumeText = Math
                            .Round(weightMilliliter)
                            .ToString("0");
                        weightVolumeText = $"{"Объем"} {weightVolumeText} {"мл"}";
                    }
                }

                lblWeight.SetText(weightMassText + (weightMassText.IsNotNull() && weightVolumeText.IsNotNull() ? " / " : "") + weightVolumeText);
            }

            // The weight label is hidden whenever the text above stayed empty.
            lblWeight.SetVisible(lblWeight.GetText().IsNotNull(), true);

            // The panel shows only when a per-100 value is positive, and then only while the
            // food-info toggle is expanded.
            llFood.SetVisible(tkalFiberAmount100 > 0 || tkalFatAmount100 > 0 || tkalCarbohydrateAmount100 > 0 || tkalEnergyAmount100 > 0, true);
            btnFoodInfo.SetVisible(llFood.IsVisible(), true);

            if (llFood.IsVisible())
            {
                llFood.SetVisible(btnFoodInfo.GetIdentity() == 0.ToString(), true);
                btnFoodInfo.SetVisible(AppConfig.ViewFoodIsHidden, true);
                // Values are formatted with one decimal, and a trailing zero and separator are
                // trimmed; for example, 12.0 becomes 12 and 12.5 stays 12.5.
                lblFoodBelki100.SetText(tkalFiberAmount100.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                lblFoodJiry100.SetText(tkalFatAmount100.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                lblFoodUglevody100.SetText(tkalCarbohydrateAmount100.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                lblFoodKKal100.SetText(tkalEnergyAmount100.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));

                // Portion labels are updated only when the value is positive; otherwise they keep
                // their earlier text.
                if (tkalFiberAmount > 0)
                {
                    lblFoodBelki.SetText(tkalFiberAmount.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                }

                if (tkalFatAmount > 0)
                {
                    lblFoodJiry.SetText(tkalFatAmount.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                }

                if (tkalCarbohydrateAmount > 0)
                {
                    lblFoodUglevody.SetText(tkalCarbohydrateAmount.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                }

                if (tkalEnergyAmount > 0)
                {
                    lblFoodKKal.SetText(tkalEnergyAmount.ToString("0.0").TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.'));
                }
            }
        }


        /// <summary>
        /// Converts an item's weight to grams or milliliters. No measure type or Kilogram
        /// multiplies by 1000 into grams (0.25 becomes 250 g). Liter multiplies by 1000 into
        /// milliliters, Milliliter is taken as is, and any other type is taken as grams. A weight
        /// of 0 gives nothing.
        /// </summary>
        private static (decimal gram, decimal milliliter) GetWeight(Product item)
        {
            if (item.Weight == 0)
            {
                return (0, 0);
            }

            if (item.MeasureType == null)
            {
                return (item.Weight * 1000, 0);
            }

            switch (item.MeasureType)
            {
                case MeasureTypeEnum.Liter:
                    return (0, (item.Weight * 1000));
                case MeasureTypeEnum.Milliliter:
                    return (0, item.Weight);
                case MeasureTypeEnum.Kilogram:
                    return (item.Weight * 1000, 0);
            }

            return (item.Weight, 0);
        }

        /// <summary>
        /// Derives from Java.Lang.Object so an instance can be stored in View.Tag; it holds one
        /// page's position, product and the views the shared fields get copied from.
        /// </summary>
        public class ViewHolder : Object
        {
            public int Position;
            public Product product;
            public Button btnToBasket;
            public Button btnTemplate;
            public Button btnFoodInfo;
            public TextView lblCount;
            public TextView lblSumDetail;
            public TextView lblSum;
            public TextView lblWeight;
            public TextView lblFoodBelki;
            public TextView lblFoodJiry;
            public TextView lblFoodUglevody;
            public TextView lblFoodKKal;
            public TextView lblFoodBelki100;
            public TextView lblFoodJiry100;
            public TextView lblFoodUglevody100;
            public TextView lblFoodKKal100;
            public TextView lblOrderTimeTag;
            public ImageView imgPhoto;
            public ImageView imgSticker;
            public Button btnPlus;
            public Button btnMinus;
            public ListView lvModifier;
            public LinearLayout llFood;
            public LinearLayout llModifier;
            public LinearLayout vSwitcherList;
            public NestedScrollView sv;
        }

        /// <summary>
        /// Shrinks a button's text on each layout so it fits on one line within the padded width.
        /// </summary>
        private class OnLayoutChangeListener : Object, View.IOnLayoutChangeListener
        {
            private readonly float _minTextSizeSp;
            private readonly float _maxTextSizeSp;

            /// <summary>
            /// The bounds are given in dp and converted to sp once, using the button's context.
            /// </summary>
            public OnLayoutChangeListener(Context context, float minTextSizeDp, float maxTextSizeDp)
            {
                _minTextSizeSp = Util.ConvertDpToSp(minTextSizeDp, context);
                _maxTextSizeSp = Util.ConvertDpToSp(maxTextSizeDp, context);
            }

            public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop,
                int oldRight, int oldBottom)
            {
                if (!(v is Button b))
                {
                    return;
                }

                // Each layout starts again from the maximum size, so text can grow back when the
                // button gets wider.
                var appliedMinTextSizeSp = _maxTextSizeSp;
                b.SetTextSize(ComplexUnitType.Sp, appliedMinTextSizeSp);
                var p = new Paint() { TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, appliedMinTextSizeSp, v.Resources?.DisplayMetrics) };
                {
                    p.SetTypeface(b.Typeface);
                }
                var buttonWidth = v.Width - v.PaddingLeft - v.PaddingRight;
                // Shrinks 1 sp at a time while the text is too wide and the size is above the
                // minimum; the final size can land up to 1 sp below the minimum.
                while (p.MeasureText(b.Text) > buttonWidth && appliedMinTextSizeSp > _minTextSizeSp)
                {
                    appliedMinTextSizeSp--;
                    p.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, appliedMinTextSizeSp, v.Resources?.DisplayMetrics);
                }

                b.SetTextSize(ComplexUnitType.Sp, appliedMinTextSizeSp);
            }
        }
    }
}
