/*
 * Adapts a list of streets for a ListView, showing one name per row. Rows are recycled through a
 * ViewHolder kept in the view's Tag, and a separator shows above every row but the first when the
 * config enables it.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	/// <summary>
	/// Список улиц города; выбор строки обрабатывает сама форма через ListView.ItemClick, индексатор
	/// отдаёт улицу по позиции.
	/// </summary>
	public class StreetListAdapter : BaseAdapter<Street>
	{
		/// <summary>
		/// Held by reference, so later changes to the caller's list reach the ListView only after
		/// NotifyDataSetChanged.
		/// </summary>
		readonly List<Street> _items;
		readonly Android.App.Activity _context;

		public StreetListAdapter(Android.App.Activity context, List<Street> items) : base()
		{
			_context = context;
			_items = items;
		}

		public override long GetItemId(int position)
		{
			// The id is the row position, so ids move when items are inserted or removed.
			return position;
		}

		public override Street this[int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A recycled view with a ViewHolder in its Tag is reused; otherwise a row is inflated
			// and its font and colour are set once.
			if (convertView?.Tag is not ViewHolder viewHolder)
			{
				convertView = _context.LayoutInflater.Inflate(Resource.Layout.street_list_row, parent, false) ?? throw new NullReferenceException();
				viewHolder = new ViewHolder
				{
					lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException(),
					separator = convertView.FindViewById<TextView>(Resource.Id.separator) ?? throw new NullReferenceException()
				};

				Util.SetTextFont(viewHolder.lblName);
				viewHolder.lblName.SetTextColor(AppColor.FormTextListView);

				convertView.Tag = viewHolder;
			}

			// An index outside the list throws ArgumentOutOfRangeException from List.
			viewHolder.lblName.Text = _items[position].Name;
			// Разделитель только между строками
			viewHolder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

			return convertView;
		}

		/// <summary>
		/// Derives from Java.Lang.Object because View.Tag takes a Java object.
		/// </summary>
		private class ViewHolder : Java.Lang.Object
		{
			public TextView lblName;
			public TextView separator;
		}
	}
}
