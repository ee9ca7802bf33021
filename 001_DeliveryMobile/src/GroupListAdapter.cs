/*
 * Binds GroupEx items to rows inflated from row_item_group, showing each group's name and its
 * picture when the picture file already exists locally. Rows follow the view-holder pattern: a
 * holder with the two views is created once per inflated row and stored in the row's Tag for
 * reuse. The list is held by reference, so a NotifyDataSetChanged call (as the menu form makes
 * after an image download) redraws rows from the current files.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    /// <summary>
    /// Список групп меню выбранного заведения: картинка и название.
    /// </summary>
    public class GroupListAdapter : BaseAdapter<GroupEx>
    {
        private readonly Activity _context;
        private readonly List<GroupEx> _items;

        public GroupListAdapter(Activity context, List<GroupEx> items)
        {
            _context = context;
            // A null list becomes an empty one, so Count is 0 instead of throwing.
            _items = items ?? new List<GroupEx>();
        }

        public override GroupEx this[int position] => _items[position];

        public override int Count => _items.Count;

        public override long GetItemId(int position)
        {
            // The position serves as the id, so ids change whenever the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.row_item_group, null) ?? throw new NullReferenceException();
                holder = new ViewHolder
                {
                    imgPhoto = convertView.FindViewById<ImageView>(Resource.Id.imgPhoto) ?? throw new NullReferenceException(),
                    lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException()
                };
                // The font is applied only when a row is inflated; recycled rows keep it.
                Util.SetTextFont(AppConfig.ProductTextBold, AppConfig.ProductTextFont, holder.lblName);
                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            var group = _items[position].Group;
            holder.lblName.SetVisible(!AppConfig.External.GroupNameHidden);
            holder.lblName.SetText(AppConfig.ProductTextUpper ? group.Name?.ToUpper() : group.Name);
            // Clearing first stops a recycled row from still showing the previous group's picture
            // when this group has none or its file is not downloaded yet.
            holder.imgPhoto.ClearImage();

            // Картинка показывается, когда она уже скачана; иначе остаётся заглушка до события OnUpdateImage
            if (_items[position].IsExistPicture)
            {
                var fileName = DatabaseHelper.GetPhotoFileName(group.Id, group.ImageId);
                if (DatabaseHelper.CheckPhoto(fileName))
                    ProductListAdapter.LoadImage(holder.imgPhoto, fileName);
            }

            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public ImageView imgPhoto;
            public TextView lblName;
        }
    }
}
