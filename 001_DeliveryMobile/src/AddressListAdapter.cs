/*
 * Adapter for the saved delivery address list. It inflates or reuses row views, fills in the name
 * and description, and reports taps as address LocalId values through its two events. Click
 * handlers are attached once per inflated row, so each tap reads the address id stored on the
 * tapped view rather than a captured position.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	/// <summary>
	/// Список сохранённых адресов доставки. Нажатие на адрес сообщает его LocalId через
	/// OnItemClick, кнопка удаления - через OnRemoveItemClick.
	/// </summary>
	public class AddressListAdapter : BaseAdapter<Address>
	{
		public event Action<Guid> OnItemClick;
		public event Action<Guid> OnRemoveItemClick;

		readonly List<Address> _items;
		readonly Android.App.Activity _context;

		public AddressListAdapter(Android.App.Activity context, List<Address> items) : base()
		{
			_context = context;
			_items = items;
		}

		public override long GetItemId(int position)
		{
			// Item ids are row positions, not address ids; callers get the address id through the
			// events.
			return position;
		}

		public override Address this[int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
			// A null list counts as empty.
			get { return _items?.Count ?? 0; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A row is reused only when its Tag already holds a ViewHolder. Otherwise a fresh row
			// is inflated and styled once.
			if (convertView?.Tag is not ViewHolder viewHolder)
			{
				convertView = _context.LayoutInflater.Inflate(Resource.Layout.address_list_row, parent, false) ?? throw new NullReferenceException();
				viewHolder = new ViewHolder
				{
					vCard = convertView.FindViewById<LinearLayout>(Resource.Id.vCard) ?? throw new NullReferenceException(),
					lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException(),
					lblDescription = convertView.FindViewById<TextView>(Resource.Id.lblDescription) ?? throw new NullReferenceException(),
					btnRemove = convertView.FindViewById<LinearLayout>(Resource.Id.btnRemove) ?? throw new NullReferenceException(),
					separator = convertView.FindViewById<TextView>(Resource.Id.separator) ?? throw new NullReferenceException()
				};

				Util.SetTextFontBold(AppConfig.FontSizeMedium, viewHolder.lblName);
				Util.SetTextFont(viewHolder.lblDescription);
				Util.SetTextColor(AppColor.FormTextListView, viewHolder.lblName);
				Util.SetTextColor(AppColor.FormGrayListView, viewHolder.lblDescription);

				// Handlers are added only when a row is inflated, so a recycled row never gets a
				// second copy of them.
				viewHolder.vCard.SetScaleOnClick(VCardClick, 95);
				viewHolder.btnRemove.SetAlphaOnClick(BtnRemoveClick);

				convertView.Tag = viewHolder;
			}

			var item = _items[position];
			// Id адреса хранится на самих view, чтобы переиспользованная строка сообщала свой адрес
			viewHolder.vCard.SetIdentity(item.LocalId);
			viewHolder.btnRemove.SetIdentity(item.LocalId);

			viewHolder.lblName.Text = item.GetNameForList();
			var description = item.GetDescriptionForList();
			viewHolder.lblDescription.Text = description;
			// An empty description hides its line, leaving the name on its own.
			viewHolder.lblDescription.SetVisible(description.IsNotNull());

			// The separator is drawn above every row except the first, and only when the setting
			// is on.
			viewHolder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

			return convertView;
		}

		private void VCardClick(object sender, EventArgs e)
		{
			// A tag that does not parse as a Guid is ignored, as is a tap when no handler is
			// subscribed.
			if (sender is View view && Guid.TryParse(view.GetIdentity(), out var id))
				OnItemClick?.Invoke(id);
		}

		private void BtnRemoveClick(object sender, EventArgs e)
		{
			if (sender is View view && Guid.TryParse(view.GetIdentity(), out var id))
				OnRemoveItemClick?.Invoke(id);
		}

		private class ViewHolder : Java.Lang.Object
		{
			public LinearLayout vCard;
			public TextView lblName;
			public TextView lblDescription;
			public LinearLayout btnRemove;
			public TextView separator;
		}
	}
}
