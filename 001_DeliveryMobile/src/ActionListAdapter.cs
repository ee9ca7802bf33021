/*
 * Binds a list of marketing actions to Android list rows, each showing a photo card, a date range,
 * a name and an optional description. The constructor fixes the card height from the configured
 * photo size and margins scaled by screen density. It also reads the parent's tab widget height,
 * which GetView later applies as a bottom margin on the last row. GetView inflates a row once,
 * caches its child views in a ViewHolder on the view's Tag, and rebinds those views to the item at
 * that position on every call. A tap on a card is mapped back to a list index through the action
 * id stored on the card, then reported via OnItemClick.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;

namespace DeliveryMobile;

public class ActionListAdapter : BaseAdapter<MarketingAction>
{

	/// <summary>
	/// Receives the index in _items of the tapped card; it may stay null, in which case taps are
	/// ignored.
	/// </summary>
	public Action<int>? OnItemClick;

	private readonly List<MarketingAction> _items;
	private readonly Activity _context;
	private readonly int _imageWidth;
	private readonly int _imageHeight;
	private readonly int _cardHeight;
	private readonly int _tabWidgetHeight;

	private const int ActionListLayoutId = 2131427360;
	private const int ProductImageDefaultId = 2131623985;
	private const int ListItemPhotoWidthId = 2131099888;
	private const int ListItemPhotoHeightId = 2131099882;

	/// <summary>
	/// An imageWidth or imageHeight of -1 means the configured photo size is used. The constructor
	/// throws when the activity's parent has no TabHost.
	/// </summary>
	public ActionListAdapter(Activity context, List<MarketingAction> items, int imageWidth = -1, int imageHeight = -1)
	{
		_context = context;
		_items = items;
		_imageWidth = imageWidth;
		_imageHeight = imageHeight;

		var density = context.Resources!.DisplayMetrics!.Density;

		if (imageHeight == -1)
		{
			// Example: a photo height of 100 with margins of 8 and 8 at density 2 gives a card of
			// (100+8+8)*2 = 232 pixels.
			_cardHeight = (int)((AppConfig.ListItemPhotoHeight + AppConfig.ListItemPhotoMarginTop + AppConfig.ListItemPhotoMarginBottom) * density);
		} else
		{
			// A supplied height is taken as pixels already, so only the margins are scaled by
			// density.
			_cardHeight = imageHeight + (int)((AppConfig.ListItemPhotoMarginTop + AppConfig.ListItemPhotoMarginBottom) * density);
		}

		var tabWidget = context.Parent?.FindViewById<TabHost>(Android.Resource.Id.TabHost);

		if (tabWidget == null)
		{
			throw new NullReferenceException();
		}

		// This is zero if the tab widget is missing or has not been measured yet.
		_tabWidgetHeight = tabWidget.TabWidget?.MeasuredHeight ?? 0;
	}

	/// <summary>
	/// Row ids are the positions themselves, so an item's id changes if the list is reordered.
	/// </summary>
	public override long GetItemId(int position)
	{
		return position;
	}

	public override MarketingAction this[int position] => _items[position];

	public override int Count => _items.Count;

	public override View GetView(int position, View? convertView, ViewGroup parent)
	{
		ViewHolder holder;

		// For a new row, the view is inflated and its children are looked up and styled once;
		// recycled rows skip all of this.
		if (convertView == null)
		{
			convertView = _context.LayoutInflater.Inflate(ActionListLayoutId, null)!;
			holder = new ViewHolder();
			holder.vCard = convertView.FindViewById<RelativeLayout>(Resource.Id.vCard);
			holder.imgPhoto = convertView.FindViewById<ImageView>(Resource.Id.imgPhoto);
			if (AppConfig.ListItemPhotoCenterCrop)
			{
				holder.imgPhoto!.SetScaleType(ImageView.ScaleType.CenterCrop);
			}
			holder.lblDate = convertView.FindViewById<TextView>(Resource.Id.lblDate)!;
			Util.SetTextFont(holder.lblDate);
			holder.lblDate.SetTextColor(AppColor.DescriptionText);
			holder.lblName = convertView.FindViewById<TextView>(Resource.Id.lblName)!;
			Util.SetTextFont(AppConfig.ProductTextBold, AppConfig.ProductTextFont, holder.lblName);
			holder.lblDescription = convertView.FindViewById<TextView>(Resource.Id.lblDescription)!;
			Util.SetTextFont(holder.lblDescription);
			holder.vPaddingBottom = convertView.FindViewById<TextView>(Resource.Id.vPaddingBottom)!;
			holder.separator = convertView.FindViewById<TextView>(Resource.Id.separator)!;
			holder.vCard!.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, _cardHeight);
			holder.imgPhoto!.RequestLayout();
			holder.vCard!.RequestLayout();

			// The listener detects taps on the card. Removing the handler before adding it keeps
			// VCardClick attached only once.
			var listener = new ScaleTouchListener(holder.vCard!);
			listener.OnClick -= VCardClick;
			listener.OnClick += VCardClick;
			holder.vCard!.SetOnTouchListener(listener);

			// The bottom margin equals the tab bar height, so the last row is not hidden under the
			// tabs.
			var vPaddingBottomParams = (LinearLayout.LayoutParams)holder.vPaddingBottom.LayoutParameters!;
			vPaddingBottomParams.BottomMargin = _tabWidgetHeight;
			holder.vPaddingBottom.LayoutParameters = vPaddingBottomParams;

			convertView.Tag = holder;
		} else
		{
			holder = (ViewHolder)convertView.Tag!;
		}

		var action = _items[position];

		// The card carries the action id, so VCardClick can find the item whatever position the
		// recycled view last held.
		holder.vCard!.SetIdentity(action.Id);
		holder.vCard.Visibility = ViewStates.Visible;
		holder.vCard.SetIdentity(action.Id);
		holder = (ViewHolder)convertView.Tag!;
		holder.imgPhoto!.Tag = action.Name;
		if (action.IsImageExist)
		{
			var fileName = DatabaseHelper.GetPhotoFileName(action.Id, action.ImageId, 0);
			if (DatabaseHelper.CheckPhoto(fileName))
			{
				LoadImage(holder.imgPhoto, fileName, _imageWidth, _imageHeight);
			} else
			{
				// When the photo file is missing on disk, the default image is scaled to fit
				// rather than cropped.
				if (AppConfig.ListItemPhotoCenterCrop)
				{
					holder.imgPhoto.SetScaleType(ImageView.ScaleType.FitCenter);
				}
				holder.imgPhoto.SetImageResource(ProductImageDefaultId);
			}
		} else
		{
			// Cancels any Picasso load still pending for this recycled view, so an earlier item's
			// photo does not land on this row.
			Picasso.Get().CancelRequest(holder.imgPhoto);
			if (AppConfig.ListItemPhotoCenterCrop)
			{
				holder.imgPhoto.SetScaleType(ImageView.ScaleType.FitCenter);
			}
			holder.imgPhoto.SetImageResource(ProductImageDefaultId);
		}

		// The result is "from - to" when both ends exist, or just the one present; an empty result
		// hides the label.
		var actionDate = string.Empty;
		if (action.PeriodFrom.HasValue)
			actionDate += action.PeriodFrom.Value.ToString("dd.MM.yyyy");
		if (action.PeriodTo.HasValue)
			actionDate = $"{(actionDate.IsNotNull() ? actionDate + " - " : string.Empty)}{action.PeriodTo.Value.ToString("dd.MM.yyyy")}";

		holder.lblDate.SetVisible(actionDate.IsNotNull());
		holder.lblDate.SetText(actionDate);

		// With a description, the name is capped at two lines and the description is shown.
		// Without one, the name gets the ellipsized space and the description is removed from the
		// layout.
		if (!string.IsNullOrEmpty(action.Description))
		{
			holder.lblName.SetMaxLines(2);
			holder.lblName.SetText(AppConfig.ProductTextUpper ? action.Name?.ToUpper() : action.Name);
			holder.lblDescription.Visibility = ViewStates.Visible;
			holder.lblDescription.EllipsizedText(action.Description);
		} else
		{
			holder.lblName.EllipsizedText(AppConfig.ProductTextUpper ? action.Name?.ToUpper() : action.Name);
			holder.lblDescription.Visibility = ViewStates.Gone;
		}

		// Only the last row shows the tab-height padding, and the separator is never shown above
		// the first row.
		holder.vPaddingBottom.SetVisible(position == _items.Count - 1);
		holder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

		return convertView;
	}

	/// <summary>
	/// Reads the id from the tapped card and looks up its current index, dropping taps whose item
	/// is no longer in the list.
	/// </summary>
	private void VCardClick(object? sender, EventArgs e)
	{
		var vId = ((View)sender!).GetIdentity();
		if (vId.IsNotNull())
		{
			var pos = _items.FindIndex(x => x.Id == new Guid(vId));
			if (pos < 0)
				return;

			OnItemClick?.Invoke(pos);
		}
	}

	/// <summary>
	/// Loads the photo from a local file through Picasso, resized to width by height. A value of -1
	/// falls back to the dimension resources. Crop or fit follows AppConfig, and a RoundTransform
	/// is added when a corner radius is set.
	/// </summary>
	private static void LoadImage(ImageView imageView, string fileName, int width = -1, int height = -1)
	{
		if (imageView == null!)
			return;

		if (width == -1)
		{
			width = (int)imageView.Context!.Resources!.GetDimension(ListItemPhotoWidthId);
		}

		if (height == -1)
		{
			height = (int)imageView.Context!.Resources!.GetDimension(ListItemPhotoHeightId);
		}

		if (AppConfig.ListItemPhotoCenterCrop)
			imageView.SetScaleType(ImageView.ScaleType.CenterCrop);

		if (AppConfig.ListItemPhotoRound > 0)
		{
			if (AppConfig.ListItemPhotoCenterCrop)
				Picasso.Get().Load(new Java.IO.File(fileName)).CenterCrop().Resize(width, height).Transform(new RoundTransform(AppConfig.ListItemPhotoRound, AppConfig.ListItemPhotoRoundType)).Into(imageView);
			else
				Picasso.Get().Load(new Java.IO.File(fileName)).CenterInside().Resize(width, height).Transform(new RoundTransform(AppConfig.ListItemPhotoRound, AppConfig.ListItemPhotoRoundType)).Into(imageView);
		} else
		{
			if (AppConfig.ListItemPhotoCenterCrop)
				Picasso.Get().Load(new Java.IO.File(fileName)).CenterCrop().Resize(width, height).Into(imageView);
			else
				Picasso.Get().Load(new Java.IO.File(fileName)).CenterInside().Resize(width, height).Into(imageView);
		}
	}

	/// <summary>
	/// Holds the cached child views of one row and is stored on the row's Tag. It derives from
	/// Java.Lang.Object because View.Tag takes a Java object.
	/// </summary>
	private class ViewHolder : Java.Lang.Object
	{
		public RelativeLayout? vCard;
		public ImageView? imgPhoto;
		public TextView lblDate = null!;
		public TextView lblName = null!;
		public TextView lblDescription = null!;
		public TextView vPaddingBottom = null!;
		public TextView separator = null!;
	}
}
