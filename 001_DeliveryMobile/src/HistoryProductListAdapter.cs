/*
 * Shows the products of a past order as list rows, each with a name and a quantity string. For
 * each Basket, GetView picks the quantity format by the product's Weight and MeasureType, and it
 * shows a separator under every row except the last.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace DeliveryMobile
{
	public class HistoryProductListAdapter : BaseAdapter<Basket>
	{
		private readonly List<Basket> items;
		private readonly Activity context;

		public HistoryProductListAdapter(Activity context, List<Basket> items) : base()
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Basket this[int position]
		{
			get { return items[position]; }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			Basket item = items[position];

			View view = convertView;
			// No holder is kept, so child views are looked up again on every bind.
			view ??= context.LayoutInflater.Inflate(Resource.Layout.history_products_row, null);

			var lblName = view.FindViewById<TextView>(Resource.Id.lblName);
			lblName.Text = item.Product.Name;

			var lblCount = view.FindViewById<TextView>(Resource.Id.lblCount);
			string countStr = string.Empty;
			// A Weight of -1 marks a counted item, and Count is printed with no decimals.
			if (item.Product.Weight == -1)
				countStr = $"{item.Count.ToString("0")} {"шт"}";
			else if (item.Product.MeasureType != null)
			{
				// Trailing zeros and a dangling decimal mark are stripped, and a comma is turned
				// into a dot. For example, 1.5 gives "1.500" and then "1.5", and 2 gives "2.000",
				// then "2.", then "2".
				string weigth = Math.Round(item.Product.Weight, 3).ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.');
				switch (item.Product.MeasureType)
				{
					// Undefined shares the gram label. Any other MeasureType value leaves countStr
					// empty.
					case MeasureTypeEnum.Undefined:
					case MeasureTypeEnum.Gram:
						countStr = $"{weigth} {"г"}";
						break;
					case MeasureTypeEnum.Kilogram:
						countStr = $"{weigth} {"кг"}";
						break;
					case MeasureTypeEnum.Milliliter:
						countStr = $"{weigth} {"мл"}";
						break;
					case MeasureTypeEnum.Liter:
						countStr = $"{weigth} {"л"}";
						break;
					default:
						break;
				}
			}
			else if (item.Product.Weight >= 1)
				countStr = Math.Round(item.Product.Weight, 3).ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0').TrimEnd(',').TrimEnd('.').Replace(',', '.') + " кг";
			else
				countStr = Math.Round(item.Product.Weight * 1000).ToString("0") + " г";
			lblCount.Text = countStr;

			Util.SetTextFont(new TextView[] { lblName, lblCount });

            // The separator is shown under every row but the last.
            if (position < this.items.Count - 1)
                view.FindViewById<LinearLayout>(Resource.Id.separator).Visibility = ViewStates.Visible;
            else
                view.FindViewById<LinearLayout>(Resource.Id.separator).Visibility = ViewStates.Gone;

            return view;
		}
	}
}
