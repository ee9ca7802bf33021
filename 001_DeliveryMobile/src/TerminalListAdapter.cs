/*
 * Adapts a list of restaurants for a ListView: each row shows name, address, opening hours,
 * distance and an unavailability reason, and tapping a card raises OnItemClick with the
 * restaurant's Id. Rows are recycled through a ViewHolder stored in the view's Tag; the click
 * handler is attached once per inflated card, and each bind stores the current item's Id on the
 * card so the handler reports the row now shown. Distance appears only while the location manager
 * reports IsAvailable, and the reason text follows a fixed precedence.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	/// <summary>
	/// Список ресторанов (точек самовывоза): название, адрес, часы работы, расстояние от текущего
	/// местоположения (пока оно известно) и причина недоступности. Нажатие сообщает Id ресторана
	/// через OnItemClick.
	/// </summary>
	public class TerminalListAdapter : BaseAdapter<DeliveryTerminal>
	{
		/// <summary>
		/// Receives the Id parsed back from the tapped card; taps whose stored identity does not
		/// parse as a Guid are dropped.
		/// </summary>
		public event Action<Guid> OnItemClick;

		readonly List<DeliveryTerminal> _items;
		readonly Android.App.Activity _context;
		/// <summary>
		/// May be null, in which case distance is never shown.
		/// </summary>
		readonly CustomLocationManager _locationManager;

		public TerminalListAdapter(Android.App.Activity context, List<DeliveryTerminal> items, CustomLocationManager locationManager) : base()
		{
			_context = context;
			_items = items;
			_locationManager = locationManager;
		}

		public override long GetItemId(int position)
		{
			// The id is the row position, not the restaurant Id; OnItemClick is the way to get the
			// Id.
			return position;
		}

		public override DeliveryTerminal this[int position]
		{
			get { return _items[position]; }
		}

		/// <summary>
		/// Список может ещё не быть загружен.
		/// </summary>
		public override int Count
		{
			// A null list reports zero rows, so the ListView draws nothing and never calls
			// GetView.
			get { return _items?.Count ?? 0; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Styling and the click handler are set up only when a row is first inflated; binding
			// below runs for every row shown.
			if (convertView?.Tag is not ViewHolder viewHolder)
			{
				convertView = _context.LayoutInflater.Inflate(Resource.Layout.terminal_list_row, parent, false) ?? throw new NullReferenceException();
				viewHolder = new ViewHolder
				{
					vCard = convertView.FindViewById<LinearLayout>(Resource.Id.vCard) ?? throw new NullReferenceException(),
					lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException(),
					lblAddress = convertView.FindViewById<TextView>(Resource.Id.lblAddress) ?? throw new NullReferenceException(),
					lblOpeningHours = convertView.FindViewById<TextView>(Resource.Id.lblOpeningHours) ?? throw new NullReferenceException(),
					lblDistance = convertView.FindViewById<TextView>(Resource.Id.lblDistance) ?? throw new NullReferenceException(),
					lblNotAvailable = convertView.FindViewById<TextView>(Resource.Id.lblNotAvailable) ?? throw new NullReferenceException(),
					separator = convertView.FindViewById<TextView>(Resource.Id.separator) ?? throw new NullReferenceException()
				};

				Util.SetTextFontBold(AppConfig.FontSizeMedium, viewHolder.lblName);
				Util.SetTextFont(viewHolder.lblAddress, viewHolder.lblOpeningHours, viewHolder.lblDistance, viewHolder.lblNotAvailable);
				Util.SetTextColor(AppColor.FormTextListView, viewHolder.lblName, viewHolder.lblAddress);
				Util.SetTextColor(AppColor.FormGrayListView, viewHolder.lblOpeningHours, viewHolder.lblDistance, viewHolder.lblNotAvailable);

				// One handler per inflated card; because cards are recycled, the restaurant they
				// stand for is read back from SetIdentity at tap time.
				viewHolder.vCard.SetScaleOnClick(VCardClick, 95);

				convertView.Tag = viewHolder;
			}

			var item = _items[position];
			// Must be refreshed on every bind, or a recycled card would report the restaurant it
			// showed before.
			viewHolder.vCard.SetIdentity(item.Id);

			viewHolder.lblName.Text = item.Name;
			viewHolder.lblAddress.Text = item.Address;
			viewHolder.lblOpeningHours.Text = item.OpeningHoursStr;
			// Rows without opening hours hide the line instead of showing an empty gap.
			viewHolder.lblOpeningHours.SetVisible(item.OpeningHoursStr.IsNotNull());

			// Расстояние показываем, только пока местоположение определяется
			viewHolder.lblDistance.Text = item.DistanceStr;
			viewHolder.lblDistance.SetVisible((_locationManager?.IsAvailable ?? false) && item.DistanceStr.IsNotNull());

			// Work break wins over product availability, which wins over work time; for example, a
			// restaurant on break and also closed shows only the break message, and an empty
			// result means the restaurant is available.
			string notAvailable = item.IsWorkBreak
				? "Временно не принимает заказы"
				: !item.AvailableByProduct
					? item.NotAvailableDescription
					: !item.AvailableByWorkTime
						? "Закрыто"
						: string.Empty;
			viewHolder.lblNotAvailable.Text = notAvailable;
			// An empty reason hides the label.
			viewHolder.lblNotAvailable.SetVisible(notAvailable.IsNotNull());

			// Same rule as in the street list: no separator above the first row.
			viewHolder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

			return convertView;
		}

		private void VCardClick(object sender, EventArgs e)
		{
			// A Guid that fails to parse is ignored silently, and no event is raised.
			if (sender is View view && Guid.TryParse(view.GetIdentity(), out var id))
				OnItemClick?.Invoke(id);
		}

		private class ViewHolder : Java.Lang.Object
		{
			public LinearLayout vCard;
			public TextView lblName;
			public TextView lblAddress;
			public TextView lblOpeningHours;
			public TextView lblDistance;
			public TextView lblNotAvailable;
			public TextView separator;
		}
	}
}
