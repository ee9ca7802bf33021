/*
 * Adapts a list of profile menu items to item_menu_list rows for an Android list view. GetView
 * inflates a row only once: it styles the row, wires its touch listeners and keeps its view holder
 * in the row's Tag. Every call then rebinds that holder to the item at the given position. A
 * history item that has order data shows an order card on the left. When the bonus system is
 * active, the last row replaces its card with a footer holding logout and delete-account buttons.
 * Touches reach the owner through OnItemClick with the item code, OnOrderClick with the order id,
 * and the two button handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content.PM;
using AndroidX.Fragment.App;
using Java.Lang;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;

namespace DeliveryMobile
{
    public class MenuListAdapter : BaseAdapter<ProfileItem>
    {
        /// <summary>
        /// Count and the indexer read this list directly, so it must not be null.
        /// </summary>
        private readonly List<ProfileItem> _items;
        private readonly Activity _context;

        public Action<string> OnItemClick;

        public Action<Guid> OnOrderClick;

        public EventHandler OnLogoutClick;

        public EventHandler OnDeleteAccountClick;

        public MenuListAdapter(Activity context, List<ProfileItem> items)
        {
            _context = context;
            _items = items;
        }

        public override long GetItemId(int position)
        {
            // Ids are plain positions, so they do not follow an item if the list is reordered.
            return position;
        }

        public override ProfileItem this[int position] => _items[position];

        public override int Count => _items.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            ViewHolder holder;
            if (convertView == null)
            {
                // The row is inflated without a parent, so the layout root's params are not
                // applied.
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.item_menu_list, null);

                holder = new ViewHolder()
                {
                    separator = convertView.FindViewById<TextView>(Resource.Id.separator),

                    vCard = convertView.FindViewById<RelativeLayout>(Resource.Id.vCard),

                    vCardLeft = convertView.FindViewById<RelativeLayout>(Resource.Id.vCardLeft),
                    lblSelectorOrder = convertView.FindViewById<TextView>(Resource.Id.lblSelectorOrder),
                    lblNumber = convertView.FindViewById<TextView>(Resource.Id.lblNumber),
                    lblStatus = convertView.FindViewById<TextView>(Resource.Id.lblStatus),
                    lblDate = convertView.FindViewById<TextView>(Resource.Id.lblDate),
                    lblSum = convertView.FindViewById<TextView>(Resource.Id.lblSum),
                    lblPayed = convertView.FindViewById<TextView>(Resource.Id.lblPayed),
                    lblPayNeedTitle = convertView.FindViewById<TextView>(Resource.Id.lblPayNeedTitle),
                    lblPayNeed = convertView.FindViewById<TextView>(Resource.Id.lblPayNeed),

                    vCardSplit = convertView.FindViewById<TextView>(Resource.Id.vCardSplit),

                    vCardRight = convertView.FindViewById<RelativeLayout>(Resource.Id.vCardRight),
                    lblSelector = convertView.FindViewById<TextView>(Resource.Id.lblSelector),
                    lblName = convertView.FindViewById<TextView>(Resource.Id.lblName),
                    lblDescription = convertView.FindViewById<TextView>(Resource.Id.lblDescription),

                    vCardFooter = convertView.FindViewById<LinearLayout>(Resource.Id.vCardFooter),

                    btnLogout = convertView.FindViewById<Button>(Resource.Id.btnLogout),
                    btnDeleteAccount = convertView.FindViewById<Button>(Resource.Id.btnDeleteAccount)
                };

                //Main
                Util.SetTextFontBold(holder.lblNumber,
                                     holder.lblStatus,
                                     holder.lblSum);

                Util.SetTextFont(holder.lblDate,
                                 holder.lblPayNeedTitle,
                                 holder.lblPayNeed,
                                 holder.lblPayed);

                Util.SetTextFont(AppConfig.ProductTextBold,
                                 AppConfig.ProductTextFont,
                                 holder.lblName);

                Util.SetTextFont(holder.lblDescription);

                Util.SetTextFont(AppConfig.FontSizeMedium,
                                 holder.btnLogout,
                                 holder.btnDeleteAccount);


                //Выход
                //Цвет текста
                holder.btnLogout.SetTextColor(AppColor.Link);

                //Заголовок
                holder.btnLogout.SetText("Выйти");

                //Фон
                if (!AppColor.ListViewBG.IsTransparent())
                    holder.btnLogout.SetBgColor(AppColor.ListViewBG.IsLight() ? AppColor.ListViewBG.DarkenColor(5) : AppColor.ListViewBG.LightenColor(20));
                else if (!AppColor.ListItemBG.IsTransparent())
                    holder.btnLogout.SetBgColor(AppColor.ListItemBG.IsLight() ? AppColor.ListItemBG.DarkenColor(5) : AppColor.ListItemBG.LightenColor(20));
                else
                    holder.btnLogout.SetBgColor(AppColor.ButtonBG);
                //Фон

                //Событие
                var listener2 = new ScaleTouchListener(holder.btnLogout);
                // Removing before adding keeps a single subscription. The handler captured is
                // whatever OnLogoutClick holds when the row is first built, so the owner must set
                // it before the list is shown. If it is null at that moment, the button never
                // reports clicks for that row.
                listener2.OnClick -= OnLogoutClick;
                listener2.OnClick += OnLogoutClick;
                holder.btnLogout.SetOnTouchListener(listener2);
                //Событие

                //Выход конец

                //Удалить аккаунт
                //Цвет текста
                holder.btnDeleteAccount.SetTextColor(AppColor.WarningText);

                //Заголовок
                holder.btnDeleteAccount.SetText("Удалить аккаунт");

                //Фон
                if (!AppColor.ListViewBG.IsTransparent())
                    holder.btnDeleteAccount.SetBgColor(AppColor.ListViewBG.IsLight() ? AppColor.ListViewBG.DarkenColor(5) : AppColor.ListViewBG.LightenColor(20));
                else if (!AppColor.ListItemBG.IsTransparent())
                    holder.btnDeleteAccount.SetBgColor(AppColor.ListItemBG.IsLight() ? AppColor.ListItemBG.DarkenColor(5) : AppColor.ListItemBG.LightenColor(20));
                else
                    holder.btnDeleteAccount.SetBgColor(AppColor.ButtonBG);
                //Фон

                //Событие
                var listener3 = new ScaleTouchListener(holder.btnDeleteAccount);
                // Same capture rule for OnDeleteAccountClick: it is read only when the row is
                // inflated.
                listener3.OnClick -= OnDeleteAccountClick;
                listener3.OnClick += OnDeleteAccountClick;
                holder.btnDeleteAccount.SetOnTouchListener(listener3);
                //Событие

                //Удалить аккаунт конец

                holder.vCardLeft.SetHidden();
                // This is the initial state of a fresh row. The bind code below sets each of these
                // visibilities again on every call.
                holder.vCard.SetVisible();
                holder.vCardFooter.SetHidden();

                // The right card carries the item code set by SetIdentity on each bind, and
                // vCard_Click reads it back. One listener per inflated row is enough for this
                // reason.
                var listener1 = new ScaleTouchListener(holder.vCardRight);
                listener1.OnClick -= vCard_Click;
                listener1.OnClick += vCard_Click;
                holder.vCardRight.SetOnTouchListener(listener1);

                // Static label text, so it is set only once per row.
                holder.lblPayed.SetText("Оплачено");

                // The Tag keeps the holder, so a recycled convertView skips inflation, view
                // lookups and styling.
                convertView.Tag = holder;
            }
            else
                holder = (ViewHolder)convertView.Tag;

            // Only history items with order data show the left order card. Every bind sets its
            // visibility both ways, because a recycled row keeps its last state.
            if (item.Code == "history" && item.History != null)
            {
                holder.vCardLeft.SetVisible();
                holder.vCardSplit.SetVisible();

                holder.vCardLeft.SetIdentity(item.History.LocalId);

                // A new listener is attached on each bind. SetOnTouchListener replaces the
                // previous one, so only the latest listener fires.
                var listener1 = new ScaleTouchListener(holder.vCardLeft);
                listener1.OnClick -= vCardOrder_Click;
                listener1.OnClick += vCardOrder_Click;
                holder.vCardLeft.SetOnTouchListener(listener1);

                // A missing number shows a "no number" label instead of "№ " with the number.
                holder.lblNumber.SetText(string.IsNullOrEmpty(item.History.Number) ? "Без номера" : $"№ {item.History.Number}");
                holder.lblStatus.SetText(item.History.Status);
                holder.lblStatus.SetTextColor(HistoryForm.GetColor(item.History.State));

                holder.lblDate.SetText(item.History.DateDeliveryStr);

                //k оплате 
                var lblPayNeedValue = item.History.PaymentItemList == null ? 0 :
                                                                             item.History.PaymentItemList.Where(x => x.PaymentType.Code == "CASH" ||
                                                                                                                     x.PaymentType.Code == "CARD")
                                                                                                         .Sum(y => y.Sum);


                // The amount due sums only the CASH and CARD payment entries, and a null payment
                // list counts as 0. For example, CASH 300 plus CARD 200 plus another type at 100
                // gives 500, which is shown as due. A total of 0 hides the due amount and shows
                // the paid label instead.
                holder.lblSum.SetText(item.History.SumWithDiscount.ToCurrencyStr());
                holder.lblPayNeed.SetVisible(lblPayNeedValue > 0);
                // The due title and the paid label follow the visibility of lblPayNeed, so exactly
                // one of due and paid is shown.
                holder.lblPayNeedTitle.SetVisible(holder.lblPayNeed.IsVisible());

                holder.lblPayed.SetVisible(!holder.lblPayNeed.IsVisible());
                holder.lblPayNeedTitle.SetText("К оплате");

                holder.lblPayNeed.SetText(lblPayNeedValue.ToCurrencyStr());

                holder.lblDescription.SetMinLines(2);
                holder.lblDescription.SetMaxLines(2);
            }
            else
            {
                holder.vCardLeft.SetHidden();
                holder.vCardSplit.SetHidden();

                // Other rows allow up to five description lines. The minimum line count is not
                // reset here, so a recycled history row keeps its minimum of two.
                holder.lblDescription.SetMaxLines(5);
            }

            // Any history item, even one without order data, ends with exactly two description
            // lines.
            if (item.Code == "history")
            {
                holder.lblDescription.SetMinLines(2);
                holder.lblDescription.SetMaxLines(2);
            }

            holder.vCardRight.SetIdentity(item.Code);

            holder.lblName.Text = item.Title.ToUpper(AppConfig.MenuItemNameTextUpper);
            holder.lblDescription.Text = item.Description;
            // The description is visible only when IsNotNull holds for it.
            holder.lblDescription.SetVisible(item.Description.IsNotNull());

            // The last row shows the footer instead of the card when the bonus system is active.
            // For example, with 6 items, position 5 hides the card and shows the logout and delete
            // buttons.
            holder.vCard.SetVisible(position < _items.Count - 1 || !AppSettings.BonusSystem.IsActive, true);
            holder.vCardFooter.SetVisible(!holder.vCard.IsVisible(), true);

            // When enabled, separators appear only on rows strictly between the first and the
            // last. With 6 items, these are positions 1 to 4.
            holder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0 && position < _items.Count - 1, true);

            return convertView;
        }

        private void vCard_Click(object sender, EventArgs e)
        {
            // The code is the identity that the bind set on vCardRight.
            var code = (sender as RelativeLayout).GetIdentity();

            OnItemClick?.Invoke(code);
        }

        private void vCardOrder_Click(object sender, EventArgs e)
        {
            var id = (sender as RelativeLayout).GetIdentity();

            // The id is the order LocalId stored on vCardLeft. The Guid constructor throws
            // FormatException if that text isn't in a GUID format.
            OnOrderClick?.Invoke(new Guid(id));
        }

        /// <summary>
        /// Caches the row's subviews. It extends Java.Lang.Object so that it can be stored in the
        /// view's Tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView separator;

            public RelativeLayout vCard;

            public RelativeLayout vCardLeft;
            public TextView lblSelectorOrder;
            public TextView lblNumber;
            public TextView lblStatus;
            public TextView lblDate;
            public TextView lblSum;
            public TextView lblPayed;
            public TextView lblPayNeedTitle;
            public TextView lblPayNeed;

            public TextView vCardSplit;

            public RelativeLayout vCardRight;
            public TextView lblSelector;
            public TextView lblName;
            public TextView lblDescription;

            public LinearLayout vCardFooter;

            public Button btnLogout;
            public Button btnDeleteAccount;

        }
    }
}
