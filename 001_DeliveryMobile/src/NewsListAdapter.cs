/*
 * Shows a list of News items as rows inflated from row_item_news, filling name, date, description
 * and a small photo on every call. It takes the photo placeholder and image loading from
 * ProductListAdapter's static helpers.
 */
using System.Collections.Generic;
using Android.App;                  
using Android.Views;                
using Android.Widget;               
using Android.Graphics;             
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	public class NewsListAdapter : BaseAdapter<News> 
	{
		readonly List<News> items;
		Activity context;

		public NewsListAdapter(Activity context, List<News> items)
		{
			this.context = context;
			this.items = items;
		}

		/// <summary>
		/// Row ids are just positions, so an id changes when items are inserted or removed.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override News this[int position]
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
			var item = items[position];

			var view = convertView; 

			if (view == null)
			{ 
				// No ViewHolder is kept, so the child views are looked up again on every bind.
				view = context.LayoutInflater.Inflate(Resource.Layout.row_item_news, null);
			}

			var lblName = view.FindViewById<TextView>(Resource.Id.lblName);
			var lblDate = view.FindViewById<TextView>(Resource.Id.lblDate);
			var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
			var imgPhoto = view.FindViewById<ImageView>(Resource.Id.imgPhoto);

			// Clearing the bitmap first means a recycled row does not keep the previous item's
			// photo.
			imgPhoto.SetImageBitmap(null);
			imgPhoto.SetBackgroundResource(ProductListAdapter.GetListPhotoEmptyDrawable());
			if (item.IsImageExist)
			{
				// ImageId.Value is read only after IsImageExist has been checked.
				var fileName = DatabaseHelper.GetPhotoFileName("news", item.ImageId.Value, AppSettings.ImageSizeSmall);
				ProductListAdapter.LoadImage(imgPhoto, fileName);
			}
			else
				imgPhoto.SetBackgroundResource(ProductListAdapter.GetListPhotoEmptyDrawable());

			Util.SetTextFont(false, AppConfig.ProductTextFont, lblName);
			Util.SetTextFont(lblDate, lblDescription);

			lblName.Text = item.Name;
			lblDate.Text = item.Date;
			lblDescription.Text = item.Description;

			// The bottom spacer shows only on the last row. The separator shows on every row but
			// the first, and only when config enables it.
			view.FindViewById<TextView>(Resource.Id.paddingBottom).SetVisible(position == items.Count-1);
			view.FindViewById<TextView>(Resource.Id.separator).SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

			return view;
		}
	}
}
