/*
 * Binds a list of History orders to rows of an Android list and reuses inflated rows through a
 * ViewHolder stored in each row's Tag. GetView fills the name, status, price, date and ordered
 * item names, and puts a spacer under the last row sized to a parent tab bar. Each row's card
 * carries its order's LocalId. Taps and long presses are parsed back into a Guid and raised
 * through OnItemClick or OnLongItemClick.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Graphics.Drawables;
using Android.Graphics;
using static Android.Widget.ExpandableListView;
using Android.Content;
using static Android.Views.View;
using Android.Animation;
using Android.Content.Res;
using Android.Util;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using Task = System.Threading.Tasks.Task;

namespace DeliveryMobile
{
	public class HistoryListAdapter : BaseAdapter<History>
	{
		/// <summary>
		/// Receives the Guid parsed from the tapped card's identity; it is not invoked when that
		/// identity fails to parse.
		/// </summary>
		public Action<Guid> OnItemClick;
		public Action<Guid> OnLongItemClick;

		readonly List<History> _items;
		readonly Android.App.Activity _context;
		/// <summary>
		/// Read once in the constructor and applied as the last row's spacer margin. It stays 0
		/// when the activity's grandparent has no TabHost or the widget is missing.
		/// </summary>
		readonly int _tabWidgetHeight;

		public HistoryListAdapter(Android.App.Activity context, List<History> items) : base()
		{
			_context = context;
			_items = items;

			if (context.Parent?.Parent?.FindViewById(Android.Resource.Id.TabHost) is TabHost parentTabHost)
				_tabWidgetHeight = parentTabHost.TabWidget?.MeasuredHeight ?? 0;
		}

		/// <summary>
		/// The id is just the position, so ids are not stable when the list changes.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override History this[int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = _items[position];

			// A recycled row is reused only when its Tag holds a ViewHolder; otherwise a new row
			// is inflated and every child lookup must succeed or it throws.
			if (convertView?.Tag is not ViewHolder viewHolder)
			{
				convertView = _context.LayoutInflater.Inflate(Resource.Layout.history_list_row, null) ?? throw new NullReferenceException();
				viewHolder = new ViewHolder
				{
					vCard = convertView.FindViewById<LinearLayout>(Resource.Id.vCard) ?? throw new NullReferenceException(),
					lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException(),
					lblPrice = convertView.FindViewById<TextView>(Resource.Id.lblPrice) ?? throw new NullReferenceException(),
					lblStatus = convertView.FindViewById<TextView>(Resource.Id.lblStatus) ?? throw new NullReferenceException(),
					lblDate = convertView.FindViewById<TextView>(Resource.Id.lblDate) ?? throw new NullReferenceException(),
					lblOrder = convertView.FindViewById<TextView>(Resource.Id.lblOrder) ?? throw new NullReferenceException(),
					pbStatus = convertView.FindViewById<ImageView>(Resource.Id.pbStatus) ?? throw new NullReferenceException(),
					vPaddingBottom = convertView.FindViewById<TextView>(Resource.Id.vPaddingBottom) ?? throw new NullReferenceException(),
					separator = convertView.FindViewById<TextView>(Resource.Id.separator) ?? throw new NullReferenceException()
				};

				Util.SetTextFont(AppConfig.ProductTextFont, AppConfig.ProductTextBold, viewHolder.lblName);
				Util.SetTextFont(viewHolder.lblDate, viewHolder.lblOrder);
				Util.SetTextFontBold(viewHolder.lblStatus);
				Util.SetTextFont(AppConfig.PriceTextBold, AppConfig.PriceTextFont, viewHolder.lblPrice);

				Util.SetTextColor(AppColor.ProductText, viewHolder.lblName);

				viewHolder.pbStatus.StopProgressBar();

				// Each inflated card gets its own listener. Removing the handlers before adding
				// them keeps exactly one subscription per event.
				var touchListener = new ScaleTouchListener(viewHolder.vCard);
				touchListener.OnClick -= VCardClick;
				touchListener.OnClick += VCardClick;
				touchListener.OnLongClick -= VCardLongClick;
				touchListener.OnLongClick += VCardLongClick;
				viewHolder.vCard.SetOnTouchListener(touchListener);

				convertView.Tag = viewHolder;
			}

			// This is set on every bind because recycled cards move between orders. The click
			// handlers read it back, so it must match the current item.
			viewHolder.vCard.SetIdentity(item.LocalId);

			ChangeStatus(viewHolder.lblName, viewHolder.lblStatus, viewHolder.lblPrice, item);

			viewHolder.lblDate.SetText(item.DateCreateStr);
			var orderStr = string.Empty;
			// Joins item names with newlines. No separator is added before the first name while
			// orderStr still counts as IsNull, so names A and B give "A\nB".
			foreach (var i in item.OrderItemList)
			{
				orderStr += (orderStr.IsNull() ? "" : "\n") + i.Name;
			}
			viewHolder.lblOrder.SetText(orderStr);

			// Only the last row shows the spacer. Its top margin becomes the tab widget height,
			// and every other row hides it.
			if (position == _items.Count - 1)
			{
				if (viewHolder.vPaddingBottom.LayoutParameters is LinearLayout.LayoutParams layoutParams)
				{
					layoutParams.TopMargin = _tabWidgetHeight;
					viewHolder.vPaddingBottom.LayoutParameters = layoutParams;
				}
				viewHolder.vPaddingBottom.SetVisible();
			}
			else
				viewHolder.vPaddingBottom.SetHidden();

			// No separator is drawn above the first row, and none at all unless the config enables
			// it.
			viewHolder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

			return convertView;
		}

		/// <summary>
		/// Static, so other code can refresh these three labels for an order without an adapter.
		/// When Number is null or empty, fixed placeholder text replaces Name.
		/// </summary>
		public static void ChangeStatus(TextView lblName, TextView lblStatus, TextView lblPrice, History item)
		{
			lblName.SetText(string.IsNullOrEmpty(item.Number) ? "Без номера": item.Name);
			lblStatus.SetText(item.Status);
			lblStatus.SetTextColor(HistoryForm.GetColor(item.State));

			lblPrice.SetText(item.SumWithDiscount.ToCurrencyStr());
		}

		private void VCardClick(object sender, EventArgs e)
		{
			if (sender == null) return;
			Guid orderId;
			// An identity that is not a valid Guid string is ignored silently, and no event fires.
			try
			{
				orderId = new Guid(((View)sender).GetIdentity());
			}
			catch
			{
				return;
			}
			
			OnItemClick?.Invoke(orderId);
		}

		private void VCardLongClick(object sender, EventArgs e)
		{
			if (sender == null) return;
			Guid orderId;
			try
			{
				orderId = new Guid(((View)sender).GetIdentity());
			}
			catch
			{
				return;
			}

			OnLongItemClick?.Invoke(orderId);
		}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag.
		/// </summary>
		private class ViewHolder : Java.Lang.Object
		{
			public required LinearLayout vCard;
			public required TextView lblName;
			public required TextView lblPrice;
			public required TextView lblStatus;
			public required TextView lblDate;
			public required TextView lblOrder;
			public required ImageView pbStatus;
			public required TextView vPaddingBottom;
			public required TextView separator;
		}
	}
}
