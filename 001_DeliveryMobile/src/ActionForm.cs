/*
 * Supplies the pages of a ViewPager that shows marketing actions one per page. The action list
 * arrives as JSON in shared storage and is read once in the constructor. Each page is inflated on
 * demand with its image, name, period, description, link buttons and an add-to-basket button. A
 * ViewHolder on each page's Tag links the view back to its action, which is how the static
 * UpdateImage finds pages to refresh. Adding to the basket puts simple products straight in and
 * opens a product card for those that need modifier choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using Object = Java.Lang.Object;

namespace DeliveryMobile
{
    /// <summary>
    /// Страницы маркетинговых акций для ActionPageForm: картинка, название, период, описание,
    /// ссылки и добавление товаров акции в корзину.
    /// </summary>
    public class ActionForm : PagerAdapter
    {
        private readonly Activity _context;
        private readonly List<MarketingAction> _actionList;

        public ActionForm(Activity context, Intent intent)
        {
            _context = context;

            try
            {
                // Список акций передаётся через общее хранилище; ключ удаляется даже при ошибке разбора
                _actionList = JsonConvert.DeserializeObject<List<MarketingAction>>(Util.GetSharedString("paramActionList", string.Empty));
            }
            catch
            {
                // A parse failure ends up as an empty list below, so the pager shows no pages
                // instead of failing.
                _actionList = null;
            }
            finally
            {
                Util.RemoveKey("paramActionList");
            }

            // Deserializing an empty string also gives null, so this line makes sure Count and the
            // indexer never read a null list.
            _actionList ??= new List<MarketingAction>();
        }

        public override int Count => _actionList.Count;

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            var action = _actionList[position];
            var view = LayoutInflater.From(_context)?.Inflate(Resource.Layout.action_page, container, false) ?? throw new NullReferenceException();
            var holder = new ViewHolder
            {
                Action = action,
                imgPhoto = view.FindViewById<ImageView>(Resource.Id.imgPhoto) ?? throw new NullReferenceException()
            };
            // The holder keeps the action and its image view so UpdateImage can match this page by
            // action Id later.
            view.Tag = holder;

            var btnBack = view.FindViewById<Button>(Resource.Id.btnBack) ?? throw new NullReferenceException();
            var lblName = view.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException();
            var lblDate = view.FindViewById<TextView>(Resource.Id.lblDate) ?? throw new NullReferenceException();
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription) ?? throw new NullReferenceException();
            var vLinkList = view.FindViewById<LinearLayout>(Resource.Id.vLinkList) ?? throw new NullReferenceException();
            var btnToBasket = view.FindViewById<Button>(Resource.Id.btnToBasket) ?? throw new NullReferenceException();

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(AppConfig.ProductTextFont, AppConfig.ProductOnCardTextBold, lblName);
            Util.SetTextFont(lblDate, lblDescription, btnToBasket);
            lblDate.SetTextColor(AppColor.DescriptionText);

            btnBack.Text = AppLocalization.ActionForm.btnBack.ToUpper(AppConfig.CaptionTextUpper);
            btnBack.SetScaleOnClick(CloseForm);

            // The name is upper-cased only when the product text setting asks for it, and a null
            // name stays null.
            lblName.SetText(AppConfig.ProductTextUpper ? action.Name?.ToUpper() : action.Name);
            lblDescription.SetVisible(action.Description.IsNotNull());
            lblDescription.SetText(action.Description);

            // Период: "с 01.01.2024 до 31.12.2024", любая из границ может отсутствовать
            var period = string.Empty;
            if (action.PeriodFrom.HasValue)
                period = $"{AppLocalization.Common.PeriodFromPrefix} {action.PeriodFrom.Value:dd.MM.yyyy}";
            // The "to" part follows a space only when a "from" part exists. With neither bound the
            // text stays empty and the date row is hidden.
            if (action.PeriodTo.HasValue)
                period = $"{(period.IsNotNull() ? period + " " : string.Empty)}{AppLocalization.Common.PeriodToPrefix} {action.PeriodTo.Value:dd.MM.yyyy}";
            lblDate.SetVisible(period.IsNotNull());
            lblDate.SetText(AppLocalization.ActionForm.lblDate.ToFormat(period));

            LoadImage(holder.imgPhoto, action);

            if (action.LinkList != null)
            {
                // A button is added for each non-empty link, and the link text serves both as the
                // caption and as the URL opened.
                foreach (var link in action.LinkList.Where(l => l.IsNotNull()))
                {
                    var btnLink = new Button(_context) { Text = link };
                    Util.SetTextFont(btnLink);
                    btnLink.SetScaleOnClick(() => OpenLink(link));
                    vLinkList.AddView(btnLink);
                }
            }

            // Кнопка "В корзину" видна, только когда у акции есть товары
            btnToBasket.SetVisible(action.ProductIdList is { Count: > 0 });
            // The price is added to the caption only when it is positive, and the whole caption is
            // upper-cased.
            btnToBasket.Text = (action.Price > 0 ? $"В корзину {action.Price.ToCurrencyStr()}" : "В корзину").ToUpper();
            btnToBasket.SetScaleOnClick(async () => await AddBasketAsync(action));

            // The pager expects InstantiateItem to add the page to the container itself and to
            // return its key object, which here is the view.
            container.AddView(view);
            return view;
        }

        private static void LoadImage(ImageView imageView, MarketingAction action)
        {
            // Actions without an image leave the ImageView as it was inflated.
            if (!action.IsImageExist)
                return;

            var fileName = DatabaseHelper.GetPhotoFileName(action.Id, action.ImageId);
            // If the file is not on the device yet the view is cleared, and UpdateImage can draw
            // it later.
            if (DatabaseHelper.CheckPhoto(fileName))
                ProductListAdapter.LoadImage(imageView, fileName);
            else
                imageView.ClearImage();
        }

        /// <summary>
        /// Перерисовывает картинку акции на страницах пейджера после её загрузки.
        /// </summary>
        public static void UpdateImage(ViewGroup vPager, Guid actionId, string fileName)
        {
            // Only pages currently attached to the pager are visited. Pages created later pick the
            // file up through LoadImage.
            for (var i = 0; i < vPager.ChildCount; i++)
            {
                if (vPager.GetChildAt(i)?.Tag is ViewHolder holder && holder.Action?.Id == actionId)
                    ProductListAdapter.LoadImage(holder.imgPhoto, fileName);
            }
        }

        private async Task AddBasketAsync(MarketingAction action)
        {
            Util.VibrateLight(_context);

            var productList = new List<Product>();
            // Products are looked up one by one and missing ids are skipped. The error is shown
            // only when none of them is found.
            foreach (var productId in action.ProductIdList)
            {
                var product = await DatabaseHelper.GetProductAsync(productId);
                if (product != null)
                    productList.Add(product);
            }

            if (productList.Count == 0)
            {
                Util.ToastShow(AppLocalization.ActionForm.AddBasketError, ToastLength.Short, _context);
                return;
            }

            // Товар, которому нужен выбор модификаторов, открывается карточкой, как в списке блюд
            var productWithCard = new List<Product>();
            foreach (var product in productList)
            {
                // Prices and default modifier sums are recalculated for the active order type
                // before the product is checked or added.
                product.PriceByTerminalUpdate(AppSettings.OrderTypeActive);
                product.ModifierDefaultSumByTerminalUpdate(AppSettings.OrderTypeActive);

                if (await ProductListForm.IsShowProductForm(product))
                {
                    productWithCard.Add(product);
                    continue;
                }

                try
                {
                    // Passing null makes BasketForm.AddBasketAsync load the product's modifier
                    // list itself.
                    await BasketForm.AddBasketAsync(null, product);
                }
                catch (Exception ex)
                {
                    // BasketForm.AddBasketAsync carries the reason in the inner exception. At the
                    // first failure the loop stops, so the remaining products are not added.
                    Util.ToastShow(ex.InnerException?.Message ?? AppLocalization.ActionForm.AddBasketError, ToastLength.Short, _context);
                    return;
                }

                Util.ToastShow(AppLocalization.ActionForm.AddBasketOk.ToFormat(product.Name), ToastLength.Short, _context);
            }

            // The basket event is raised only if at least one product went straight into the
            // basket.
            if (productWithCard.Count < productList.Count)
                _context.RaiseEventChangeBasket();

            if (productWithCard.Count > 0)
            {
                // The card products travel through shared storage. The intent opens the first of
                // them with count 1 as a new line, not as an edit of a basket line.
                Util.SetSharedValue("paramProductList", productWithCard.Serialized());
                var intent = new Intent(_context, typeof(ProductPageForm));
                intent.PutExtra("paramPosition", 0);
                intent.PutExtra("paramProductId", productWithCard[0].Id + "");
                intent.PutExtra("paramIsFromBasket", false);
                intent.PutExtra("paramCount", 1);
                _context.StartActivity(intent);
            }
        }

        private void OpenLink(string link)
        {
            try
            {
                // Any failure to start the view intent, such as no app able to open the link, ends
                // in a toast.
                _context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(link)));
            }
            catch
            {
                Util.ToastShow(AppLocalization.ActionForm.LinkOpenError, ToastLength.Short, _context);
            }
        }

        private void CloseForm()
        {
            (_context as ActionPageForm)?.CloseForm();
        }

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            container.RemoveView(@object as View);
        }

        public override bool IsViewFromObject(View view, Object @object)
        {
            // The page object is the view itself, so a reference comparison is enough.
            return view == @object;
        }

        private class ViewHolder : Object
        {
            public MarketingAction Action;
            public ImageView imgPhoto;
        }
    }
}
