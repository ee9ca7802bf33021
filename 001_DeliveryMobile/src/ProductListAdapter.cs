/*
 * Turns a list of ProductEx entries into product cards or per-category footer rows, and provides
 * static image helpers that NewsListAdapter also calls. The constructor derives pixel sizes from
 * config and screen density and reads the tab bar height once. GetView inflates and styles a row
 * only when it is given no recycled view, and caches the row's child views in a ViewHolder kept in
 * the view's Tag. It rebinds the item data on every call. Taps on a card or a price button are
 * resolved back to a list position and forwarded through the OnItemClick and OnBasketClick
 * delegates, which callers assign.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Square.Picasso;
using System.Collections.Generic;
using System.Linq;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;
using AndroidX.Core.Content;

namespace DeliveryMobile
{
	public class ProductListAdapter : BaseAdapter<ProductEx>
	{
		/// <summary>
		/// Holds the child views of one inflated row so that recycled rows skip FindViewById. It
		/// derives from Java.Lang.Object because View.Tag only holds Java objects.
		/// </summary>
		class ViewHolder : Java.Lang.Object
		{
			public RelativeLayout vCard;
			public TextView lblCategory;
			public ImageView imgPhoto;
			public LinearLayout vSticker;
			public ImageView imgSticker;
			public TextView lblName;
			public TextView lblDescription;
			public TextView lblWeight;
			public TextView lblOrderTypeTag;
			public Button btnPrice;
			public TextView lblUnavailable;
			public ImageView imgFeedback;
			public TextView lblOrderTimeTag;
			public LinearLayout vCardFooterByCategory;
			public TextView lblFooterTitle, lblFooterKkalTitle, lblFooterKkal;
			public TextView lblFooterBelkiTitle, lblFooterBelki;
			public TextView lblFooterJiryTitle, lblFooterJiry;
			public TextView lblFooterUglevodyTitle, lblFooterUglevody;
			public TextView vPaddingBottom;
            public TextView separator;
		}

		/// <summary>
		/// The caller's list is stored by reference. It stays null when the constructor returns
		/// early for a null context.
		/// </summary>
		readonly List<ProductEx> _items;
		readonly int _imageWidth;
		readonly int _imageHeight;
		readonly int _cardHeight;
		readonly bool _isHideBasketButton;
        readonly bool _isShowFeedback;
        /// <summary>
        /// Density turns config dp values into pixels. It falls back to 0 when resources are
        /// unavailable, which makes every size derived from it 0.
        /// </summary>
        readonly float _density;
        readonly string _selfServiceInsideText;

        /// <summary>
        /// Both delegates are called with the row's product and its list index. Unassigned
        /// delegates are skipped through ?.Invoke.
        /// </summary>
        public Action<Product, int> OnItemClick;
        public Action<Product, int> OnBasketClick;
		readonly int _tabWidgetHeight;
		readonly int _orderTimeTagMaxWidth;

		private readonly OrderTypeEnum _orderType;

		public ProductListAdapter(Activity context, List<ProductEx> items, OrderTypeEnum orderType, bool isShowFeedback = false, int imageWidth = -1, int imageHeight = -1)
		{
			// A null context leaves every field at its default value, including a null _items.
			if (context == null)
			{
				return;
			}

			_items = items;
			_imageWidth = imageWidth;
			_imageHeight = imageHeight;
			_isShowFeedback = isShowFeedback;
            _density = context.Resources?.DisplayMetrics?.Density ?? 0f;

            // With imageHeight -1 the card height comes from config. For example, photo height 100
            // with margins 8 and 8 at density 2 gives (100+8+8)*2 = 232 px. A given imageHeight is
            // already in pixels, so only the margins are scaled: 300 + 16*2 = 332.
            if (imageHeight == -1)
			   	_cardHeight = (int)((AppConfig.ListItemPhotoHeight + AppConfig.ListItemPhotoMarginTop + AppConfig.ListItemPhotoMarginBottom) * _density);
            else
                _cardHeight = imageHeight + (int)( (AppConfig.ListItemPhotoMarginTop + AppConfig.ListItemPhotoMarginBottom) * _density);

            var external = AppConfig.External;

            // Price buttons are disabled when config hides them or when the tab list has no "menu"
            // entry.
            _isHideBasketButton = external.ButtonProductListToBasketHidden || (!external.TabList.Exists(t => t == "menu"));

        	_tabWidgetHeight = 0;

		    // Walks up the activity parents to the TabHostForm so the last row can be padded by
		    // the tab bar height. If no such parent exists, the padding stays 0.
		    var parent = context.Parent;
		    if (parent != null)
		    {
		        while (!(parent is TabHostForm))
		        {
		            parent = parent.Parent;
				    if(parent == null)
				    { 
		            break;
                    }
                }

		        // If the walk ended on null, parent is null here and the height stays 0. Otherwise
		        // the TabWidget's measured height is read once, at construction.
		        var tabHost = (TabHost) parent?.FindViewById(Android.Resource.Id.TabHost);
                _tabWidgetHeight = tabHost?.TabWidget?.MeasuredHeight ?? 0;
		    }

            _selfServiceInsideText = AppConfig.External.SelfServiceInsideText;

            // Sets the order-time tag's maximum width. Photo width 100 plus margins 8 and 8, minus
            // 20, gives 96 dp, which is 192 px at density 2.
            var rightMarginSum = AppConfig.ListItemPhotoWidth + AppConfig.ListItemPhotoMarginLeft + AppConfig.ListItemPhotoMarginRight;
            rightMarginSum -= 20f;
            _orderTimeTagMaxWidth = (int)(rightMarginSum * _density);

            _orderType = orderType;
        }


		public override long GetItemId(int position)
		{
			return position;
		}

		public override ProductEx this [int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
            get { return _items.Count; }
		}

		/// <summary>
		/// Returns an empty list instead of null, which only happens after the constructor returned
		/// early.
		/// </summary>
		public List<ProductEx> GetSource()
		{
			return _items ?? new List<ProductEx>();
		}

		/// <summary>
		/// The convertView == null branch runs once per inflated row and applies config styling and
		/// listeners. The code after it runs on every bind, so it must reset any state a previously
		/// bound item may have left on the recycled row.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder;

            if (convertView == null)
			{
				holder = new ViewHolder();
				// A missing service, inflater or child view throws here rather than during
				// binding. lblOrderTypeTag is the only child lookup without this check.
				convertView = ((LayoutInflater)parent?.Context?.GetSystemService(Context.LayoutInflaterService))?.Inflate(Resource.Layout.row_item_product, null)
							  ?? throw new NullReferenceException();

                holder.vCard = convertView.FindViewById<RelativeLayout>(Resource.Id.vCard) ?? throw new NullReferenceException();
				holder.lblCategory = convertView.FindViewById<TextView>(Resource.Id.lblCategory) ?? throw new NullReferenceException();
				holder.imgPhoto = convertView.FindViewById<ImageView>(Resource.Id.imgPhoto) ?? throw new NullReferenceException();
                holder.vSticker = convertView.FindViewById<LinearLayout>(Resource.Id.vSticker) ?? throw new NullReferenceException();
                holder.imgSticker = convertView.FindViewById<ImageView>(Resource.Id.imgSticker) ?? throw new NullReferenceException();
                holder.lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException();
                Util.SetTextFont(AppConfig.ProductTextBold, AppConfig.ProductTextFont, holder.lblName);
                // The line cap is at most 2: a config value of 5 becomes 2, 1 stays 1, and 0 or
                // less keeps the layout's setting.
                if (AppConfig.ProductTextMaxLines > 0)
				    holder.lblName.SetMaxLines(AppConfig.ProductTextMaxLines > 2 ? 2 : AppConfig.ProductTextMaxLines);
				holder.lblDescription = convertView.FindViewById<TextView>(Resource.Id.lblDescription) ?? throw new NullReferenceException();
				holder.lblDescription.SetTextColor(AppColor.DescriptionText);
				holder.lblWeight = convertView.FindViewById<TextView>(Resource.Id.lblWeight) ?? throw new NullReferenceException();
				holder.lblOrderTypeTag = convertView.FindViewById<TextView>(Resource.Id.lblOrderTypeTag);
				Util.SetTextFontBold(holder.lblOrderTypeTag);
				holder.btnPrice = convertView.FindViewById<Button>(Resource.Id.btnPrice) ?? throw new NullReferenceException();
                // Removing the handler before adding it keeps at most one BasketClick subscription
                // on this button.
                holder.btnPrice.Click -= BasketClick;
                holder.btnPrice.Click += BasketClick;
                holder.lblUnavailable = convertView.FindViewById<TextView>(Resource.Id.lblUnavailable) ?? throw new NullReferenceException();
                holder.lblUnavailable.SetText("Нет в наличии".ToUpper());
                Util.SetTextFontBold(holder.lblUnavailable);
                holder.imgFeedback = convertView.FindViewById<ImageView>(Resource.Id.imgFeedback) ?? throw new NullReferenceException();
                holder.imgFeedback.SetHidden(true);
                holder.lblOrderTimeTag = convertView.FindViewById<TextView>(Resource.Id.lblOrderTimeTag) ?? throw new NullReferenceException();
                Util.SetTextFontBold(holder.lblOrderTimeTag);
                holder.lblOrderTimeTag.SetHidden(true);
                holder.lblOrderTimeTag.SetMaxWidth(_orderTimeTagMaxWidth);
                holder.vCardFooterByCategory = convertView.FindViewById<LinearLayout>(Resource.Id.vCardFooterByCategory) ?? throw new NullReferenceException();
				holder.lblFooterTitle = convertView.FindViewById<TextView>(Resource.Id.lblFooterTitle) ?? throw new NullReferenceException();
				holder.lblFooterKkalTitle = convertView.FindViewById<TextView>(Resource.Id.lblFooterKkalTitle) ?? throw new NullReferenceException();
				holder.lblFooterKkal = convertView.FindViewById<TextView>(Resource.Id.lblFooterKkal) ?? throw new NullReferenceException();
				holder.lblFooterBelkiTitle = convertView.FindViewById<TextView>(Resource.Id.lblFooterBelkiTitle) ?? throw new NullReferenceException();
				holder.lblFooterBelki = convertView.FindViewById<TextView>(Resource.Id.lblFooterBelki) ?? throw new NullReferenceException();
				holder.lblFooterJiryTitle = convertView.FindViewById<TextView>(Resource.Id.lblFooterJiryTitle) ?? throw new NullReferenceException();
				holder.lblFooterJiry = convertView.FindViewById<TextView>(Resource.Id.lblFooterJiry) ?? throw new NullReferenceException();
				holder.lblFooterUglevodyTitle = convertView.FindViewById<TextView>(Resource.Id.lblFooterUglevodyTitle) ?? throw new NullReferenceException();
				holder.lblFooterUglevody = convertView.FindViewById<TextView>(Resource.Id.lblFooterUglevody) ?? throw new NullReferenceException();
				holder.vPaddingBottom = convertView.FindViewById<TextView>(Resource.Id.paddingBottom) ?? throw new NullReferenceException();
                holder.separator = convertView.FindViewById<TextView>(Resource.Id.separator) ?? throw new NullReferenceException();

                Util.SetTextFont(AppConfig.ProductTextFont, AppConfig.ProductCategoryTextBold, holder.lblCategory);
				Util.SetTextFont(AppConfig.PriceTextBold, holder.btnPrice);
				Util.SetTextFont(AppConfig.WeightTextBold, holder.lblWeight);
				Util.SetTextFont(holder.lblDescription);
				Util.SetTextFont(holder.lblFooterTitle, holder.lblFooterKkalTitle, holder.lblFooterKkal, holder.lblFooterBelkiTitle, holder.lblFooterBelki,
											 holder.lblFooterJiryTitle, holder.lblFooterJiry, holder.lblFooterUglevodyTitle, holder.lblFooterUglevody);

                // In full-screen photo mode the photo takes the constructor's image size with no
                // margins. The default -1 equals MATCH_PARENT. The text labels and feedback icon
                // are hidden while the price button stays.
                if (AppConfig.ListItemPhotoWidthFullScreen)
				{
					var photoLayoutParams = new RelativeLayout.LayoutParams(_imageWidth, _imageHeight);
					photoLayoutParams.SetMargins(0, 0, 0, 0);
					holder.imgPhoto.LayoutParameters = photoLayoutParams;

					holder.lblName.SetHidden(true);
					holder.lblDescription.SetHidden(true);
					holder.btnPrice.SetHidden(false);
					holder.lblUnavailable.SetHidden(true);
					holder.lblWeight.SetHidden(true);
					holder.lblOrderTypeTag.SetHidden(true);
					holder.imgFeedback.SetHidden(true);
				}
				else
				{
					holder.btnPrice.SetVisible(true, false);
					if (holder.btnPrice.IsVisible())
					{
						holder.btnPrice.SetEnabled(!_isHideBasketButton);
                        if (_isHideBasketButton)
							holder.btnPrice.SetTextColor(AppColor.Price);

						// An enabled button gets (padding + 5) dp on each side, so horizontal
						// config 10 at density 2 gives 30 px. A disabled button gets no horizontal
						// padding and 10 dp vertical padding, and its minimum width shrinks by
						// that same 30 px.
						var padding = (int)(holder.btnPrice.IsEnabled() ? (AppConfig.ButtonListCellHorizontalPadding + 5) * _density : 0);
						var paddingVertical = (int)(holder.btnPrice.IsEnabled() ? (AppConfig.ButtonListCellVerticalPadding + 5) * _density : 10 * _density);
						if (!holder.btnPrice.IsEnabled())
						{
							var minWidth = (int)(holder.btnPrice.MinWidth - (AppConfig.ButtonListCellHorizontalPadding + 5) * _density);
							holder.btnPrice.SetMinWidth(minWidth);
							holder.btnPrice.SetMinimumWidth(minWidth);
						}
						holder.btnPrice.SetPadding(padding, paddingVertical, padding, paddingVertical);
						holder.lblWeight.SetVisible(AppConfig.WeightVisible, true);
					}
					else
					{
						holder.lblUnavailable.SetHidden(true);
						holder.lblWeight.SetHidden(true);
						holder.lblOrderTypeTag.SetHidden(true);
					}
				}

				var vStickerParams = (RelativeLayout.LayoutParams)holder.vSticker.LayoutParameters ?? throw new NullReferenceException();
                // Only "right" aligns the sticker's right edge with the photo. Any other value
                // removes that rule.
                if (AppConfig.ListItemStickerHorizontalAlign == "right")
                    vStickerParams.AddRule(LayoutRules.AlignRight, holder.imgPhoto.Id);
                else
                    vStickerParams.RemoveRule(LayoutRules.AlignRight);
                holder.vSticker.LayoutParameters = vStickerParams;

                // Gives every card the height computed in the constructor, at the full width of
                // the list.
                holder.vCard.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, _cardHeight);

				holder.imgPhoto.RequestLayout();
				holder.vCard.RequestLayout();

                // Card taps arrive through this touch listener's OnClick. VCardClick then finds
                // the item by the product id stored on the card.
                var scaleTouchListener = new ScaleTouchListener(holder.vCard, 95);
                scaleTouchListener.OnClick -= VCardClick;
                scaleTouchListener.OnClick += VCardClick;
                holder.vCard.SetOnTouchListener(scaleTouchListener);

				// Center is read from ProductCategoryAlignHorizontal, but right is read from
				// ListItemCaptionTextAlign. Anything else aligns left.
				if (AppConfig.ProductCategoryAlignHorizontal.ToLower() == "center")
					holder.lblCategory.Gravity = GravityFlags.CenterHorizontal;
				else if (AppConfig.ListItemCaptionTextAlign.ToLower() == "right")
					holder.lblCategory.Gravity = GravityFlags.Right;
				else
					holder.lblCategory.Gravity = GravityFlags.Left;

				// The spacer's bottom margin is the tab bar height read in the constructor. Only
				// the last row shows this spacer.
				var vPaddingBottomParams = (LinearLayout.LayoutParams)holder.vPaddingBottom.LayoutParameters ?? throw new NullReferenceException();
				vPaddingBottomParams.BottomMargin = _tabWidgetHeight;
				holder.vPaddingBottom.LayoutParameters = vPaddingBottomParams;
				holder.vPaddingBottom.RequestLayout();

				convertView.Tag = holder;
			}
			else
			{
				// A recycled view must carry a ViewHolder in its Tag, otherwise this line throws.
				holder = (ViewHolder)convertView.Tag ?? throw new NullReferenceException();
			}

			var item = _items[position];

			// The product id stored here is what VCardClick looks up. Footer rows get it too, but
			// their card is hidden.
			holder.vCard.SetIdentity(item.Product.Id);
			if (item.Kind != ProductEx.ItemType.FooterByCategory)
			{
				holder.vCard.Visibility = ViewStates.Visible;
				holder.vCardFooterByCategory.Visibility = ViewStates.Gone;

				// BasketClick maps a price-button tap back to the item through this position.
				holder.btnPrice.Tag = position;
				holder.btnPrice.SetText((item.Product.WithModifierSwitcher || item.Product.OpenCardBeforeBasket ? "Выбрать" : "В корзину").ToUpper());
				// Unavailable products are dimmed to 70% opacity and show the unavailable label.
				// Further down they also lose the price button and, when feedback is enabled, the
				// feedback icon.
				holder.vCard.Alpha = item.Product.Unavailable ? 0.7f : 1;

                holder.lblUnavailable.SetVisible(item.Product.Unavailable, true);

                if (_isShowFeedback)
                {
                    holder.imgFeedback.SetVisible(!item.Product.Unavailable, false);
                    holder.imgFeedback.Tag = position;
                }

                holder = (ViewHolder)convertView.Tag;

                holder.imgPhoto.Tag = item.Product.Name;
				// The photo is loaded from disk only if the file exists. Otherwise, and when there
				// is no image at all, the default picture is shown. The scale type is set here
				// because LoadImage may have left CenterCrop on this recycled view.
				if (item.Product.IsImageExist)
				{
					var fileName = DatabaseHelper.GetPhotoFileName(item.Product.Id, item.Product.ImageId, 0);

					if (DatabaseHelper.CheckPhoto(fileName))
						LoadImage(holder.imgPhoto, fileName, _imageWidth, _imageHeight);
					else
					{
                        if (AppConfig.ListItemPhotoCenterCrop)
                            holder.imgPhoto.SetScaleType(ImageView.ScaleType.FitCenter);
                        holder.imgPhoto.SetImageResource(Resource.Mipmap.default_standard);
                    }
                }
				else
				{
                    holder.imgPhoto.SetScaleType(ImageView.ScaleType.FitCenter);
                    holder.imgPhoto.SetImageResource(Resource.Mipmap.default_standard);
                }

				// The sticker view is shown only for products with a sticker, and its file is
				// loaded only if it is present on disk.
				holder.imgSticker.SetVisible(item.Product.IsStickerImageExist);
				if (item.Product.IsStickerImageExist)
				{
					var fileName = DatabaseHelper.GetPhotoFileName("stickerList", item.Product.StickerImageId, 0);

					if (DatabaseHelper.CheckPhoto(fileName))
						LoadSticker(holder.imgSticker, fileName);
				}

				holder.lblName.Text = AppConfig.ProductTextUpper ? item.Product.Name?.ToUpper() : item.Product.Name;
                if (!string.IsNullOrEmpty(item.Product.Description))
                {
                    holder.lblDescription.Visibility = ViewStates.Visible;
                    holder.lblDescription.EllipsizedText(item.Product.Description);
                }
                else
                    holder.lblDescription.Visibility = ViewStates.Gone;

                // Only the first product of a group shows the category header. The header text is
                // the group name, upper-cased when configured.
                if (item.IsFirstInGroup)
				{
					holder.lblCategory.Visibility = ViewStates.Visible;
					holder.lblCategory.Text = item.Product.ParentGroupName;
					if (AppConfig.CategoryTextUpper)
						holder.lblCategory.Text = holder.lblCategory.Text?.ToUpper();
				}
				else
					holder.lblCategory.Visibility = ViewStates.Gone;

				holder.btnPrice.SetVisible(!item.Product.Unavailable, false);
                // The price is (base price + default modifier sum) for the adapter's order type,
                // times the weight scale. For example, 200 + 50 at scale 1 shows 250 formatted by
                // ToCurrencyStr. A prefix is added for modifier-priced products unless config
                // hides it.
                var priceDecimal = (item.Product.PriceByTerminalCalc(_orderType) + item.Product.ModifierDefaultSumByTerminalCalc(_orderType)) * item.Product.WeightScale;
                var priceStr = priceDecimal.ToCurrencyStr(true);
                holder.btnPrice.SetText((item.Product.IsPriceModifier && !AppConfig.ProductPricePrefixHidden ? "от " : string.Empty) + priceStr);

                // The tag text follows a fixed order: Delivery, then SelfService, then SelfInside,
                // whose text comes from config. A null list, or one holding only None, hides the
                // tag.
                if (item.Product.OrderTypeTagList?.Any(x => x != OrderTypeEnum.None) == true)
                {
                    if (item.Product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.Delivery) == true)
                        holder.lblOrderTypeTag.SetText("С+ДОСТАВКОЙ".ToUpper());
                    else if (item.Product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.SelfService) == true)
                        holder.lblOrderTypeTag.SetText("С+СОБОЙ".ToUpper());
                    else if (item.Product.OrderTypeTagList?.Any(x => x == OrderTypeEnum.SelfInside) == true)
                        holder.lblOrderTypeTag.SetText(_selfServiceInsideText.ToUpper());

                    holder.lblOrderTypeTag.SetVisible(true);
                }
                else
                    holder.lblOrderTypeTag.SetHidden(true);

				// The weight appears only when no order-type tag is shown and the text does not
				// start with "0 ".
				if (!holder.lblOrderTypeTag.IsVisible() &&
				    !string.IsNullOrEmpty(item.Product.WeightWithModifier) &&
				    item.Product.WeightWithModifier.Length >= 1 &&
					!(item.Product.WeightWithModifier[0] == '0' && item.Product.WeightWithModifier.Length > 1 && item.Product.WeightWithModifier[1] == ' '))
				{
					// For example, "250 g" and "0" pass the check above and "0 g" does not. A
					// weight that passes can still be hidden by config or by the product's
					// WeightHidden flag.
					holder.lblWeight.SetVisible(AppConfig.WeightVisible && !item.Product.WeightHidden, true);
					holder.lblWeight.Text = item.Product.WeightWithModifier;
				}
				else
				{
					holder.lblWeight.SetHidden(true);
				}

                // The time tag uses the clock at bind time, so its text only changes when the row
                // is rebound. A null string hides the tag.
                var orderTimeAvailableStr = item.Product.GetOrderTimeAvailableStr(DateTime.Now);
                holder.lblOrderTimeTag.SetVisible(orderTimeAvailableStr.IsNotNull(), true);
                if (holder.lblOrderTimeTag.IsVisible())
                {
                    holder.lblOrderTimeTag.SetText(orderTimeAvailableStr);
                }

                // Separators appear only between products of the same group, and never above the
                // first row.
                holder.separator.SetVisible(AppConfig.ListItemSeparatorShow && !item.IsFirstInGroup && position > 0);
            }
            else
            {
				// Footer rows only switch which of the two layouts is visible. The footer labels
				// are not filled in this method.
				holder.vCard.Visibility = ViewStates.Gone;
				holder.vCardFooterByCategory.Visibility = ViewStates.Visible;
            }

			// Only the last row shows the bottom spacer whose margin was set in the inflate
			// branch.
			if (position == _items.Count - 1)
				holder.vPaddingBottom.SetVisible(true, true);
			else
				holder.vPaddingBottom.SetHidden(true);

			return convertView;
		}

        /// <summary>
        /// Parses the card's stored identity as a Guid and takes the first item with that product
        /// id. An id with no match raises nothing.
        /// </summary>
        private void VCardClick(object sender, EventArgs e)
        {
            var rowIdentity = ((View)sender).GetIdentity();
            if (rowIdentity.IsNotNull())
            {
                var position = _items.FindIndex(x => x.Product.Id == new Guid(rowIdentity!));
                if (position < 0)
                    return;
                OnItemClick?.Invoke(_items[position].Product, position);
            }
        }

        /// <summary>
        /// Picks the placeholder drawable that matches the photo's rounded-corner side. Any other
        /// value, null included, gives the all-corners drawable.
        /// </summary>
        public static int GetListPhotoEmptyDrawable()
        {
            switch (AppConfig.ListItemPhotoRoundType)
            {
                case "left":    return Resource.Drawable.default_standard_left;
                case "right":   return Resource.Drawable.default_standard_right;
                case "top":     return Resource.Drawable.default_standard_top;
                case "bottom":  return Resource.Drawable.default_standard_bottom;
                default:        return Resource.Drawable.default_standard_all;
            }
        }

        /// <summary>
        /// Static so that NewsListAdapter can reuse it. A width or height of -1 falls back to the
        /// list_item_photo dimension resources, in pixels. Picasso resizes to that box, either
        /// cropping or fitting inside by the center-crop setting, and adds a RoundTransform when
        /// the corner radius is above 0.
        /// </summary>
        public static void LoadImage(ImageView imageView, string fileName, int width = -1, int height = -1)
        {
            if (imageView?.Context?.Resources == null)
                return;

            if (width == -1)
                width = (int)imageView.Context.Resources.GetDimension(Resource.Dimension.list_item_photo_width);

            if (height == -1)
                height = (int)imageView.Context.Resources.GetDimension(Resource.Dimension.list_item_photo_height);

            if (AppConfig.ListItemPhotoCenterCrop)
                imageView.SetScaleType(ImageView.ScaleType.CenterCrop);

            if (AppConfig.ListItemPhotoRound > 0)
            {
                if (AppConfig.ListItemPhotoCenterCrop)
                    Picasso.Get().Load(new Java.IO.File(fileName)).CenterCrop().Resize(width, height).Transform(new RoundTransform(AppConfig.ListItemPhotoRound, AppConfig.ListItemPhotoRoundType)).Into(imageView);
                else
                    Picasso.Get().Load(new Java.IO.File(fileName)).CenterInside().Resize(width, height).Transform(new RoundTransform(AppConfig.ListItemPhotoRound, AppConfig.ListItemPhotoRoundType)).Into(imageView);
                // Returning here keeps the unrounded load below from also running on the same
                // view.
                return;
            }

            if (AppConfig.ListItemPhotoCenterCrop)
                Picasso.Get().Load(new Java.IO.File(fileName)).CenterCrop().Resize(width, height).Into(imageView);
            else
                Picasso.Get().Load(new Java.IO.File(fileName)).CenterInside().Resize(width, height).Into(imageView);
        }

        /// <summary>
        /// Every sticker is requested center-cropped at a fixed 60 by 60 size. A view with no
        /// parent is skipped.
        /// </summary>
        public static void LoadSticker(ImageView imageView, string fileName)
        {
            if (imageView?.Parent == null)
                return;
            
            var width = 60;
            var height = 60; 
            
            Picasso.Get().Load(new Java.IO.File(fileName))
                .CenterCrop()
				.Resize(width, height)
                .Into(imageView);
        }

		/// <summary>
		/// The sender's Tag holds the row position set in GetView. Only a Button or LinearLayout
		/// sender is read; any other leaves -1, and nothing is raised.
		/// </summary>
		private void BasketClick(object sender, EventArgs e)
		{
			var position = -1;

            var buyButton = sender as Button;
            if (buyButton != null)
                position = Convert.ToInt16(buyButton.Tag);
           	else
            {
                var buyButtonView = sender as LinearLayout;
                if (buyButtonView != null)
                    position = Convert.ToInt16(buyButtonView.Tag);
            }

            if (position == -1)
				return;

			var item = _items[position];

            OnBasketClick?.Invoke(item.Product, position);
        }
	}
}
