/*
 * Binds a list of basket entries to Android list rows and reuses each row view through a holder
 * kept in the view's Tag. GetView inflates and wires a row once, then on every call stamps the
 * current entry's Id onto its clickable views and fills the texts. A click reads that Id back,
 * looks the entry up in the list and raises one of the public callbacks. The adapter never changes
 * the list or the counts; the owner does that and refreshes the adapter.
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
    /// Строки корзины: товар, модификаторы, количество (+/-), сумма и удаление.
    /// </summary>
    public class BasketListAdapter : BaseAdapter<Basket>
    {
        /// <summary>
        /// Callbacks are plain fields and may be left null; every call uses ?. so an unset handler
        /// turns the click into a no-op.
        /// </summary>
        public Action<Basket> OnItemClick;
        /// <summary>
        /// The int is the requested change, -1 from the minus button and +1 from the plus button;
        /// the handler applies it.
        /// </summary>
        public Action<Basket, int> OnCountClick;
        public Action<Basket> OnRemoveClick;

        private readonly Activity _context;
        private readonly List<Basket> _items;

        public BasketListAdapter(Activity context, List<Basket> items)
        {
            _context = context;
            // A null list becomes an empty one, so Count is 0 instead of throwing.
            _items = items ?? new List<Basket>();
        }

        public override Basket this[int position] => _items[position];

        public override int Count => _items.Count;

        /// <summary>
        /// The position is used as the Id, so it does not follow an entry when the list changes;
        /// clicks match entries by Basket.Id in Find instead.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.basket_list_row, null) ?? throw new NullReferenceException();
                holder = new ViewHolder
                {
                    lblName = convertView.FindViewById<TextView>(Resource.Id.lblName) ?? throw new NullReferenceException(),
                    lblModifier = convertView.FindViewById<TextView>(Resource.Id.lblModifier) ?? throw new NullReferenceException(),
                    lblProblem = convertView.FindViewById<TextView>(Resource.Id.lblProblem) ?? throw new NullReferenceException(),
                    lblCount = convertView.FindViewById<TextView>(Resource.Id.lblCount) ?? throw new NullReferenceException(),
                    lblSum = convertView.FindViewById<TextView>(Resource.Id.lblSum) ?? throw new NullReferenceException(),
                    btnMinus = convertView.FindViewById<Button>(Resource.Id.btnMinus) ?? throw new NullReferenceException(),
                    btnPlus = convertView.FindViewById<Button>(Resource.Id.btnPlus) ?? throw new NullReferenceException(),
                    btnRemove = convertView.FindViewById<Button>(Resource.Id.btnRemove) ?? throw new NullReferenceException()
                };
                // Fonts and the modifier colour are set only when a row is first inflated, not on
                // each rebind.
                Util.SetTextFont(AppConfig.ProductTextBold, AppConfig.ProductTextFont, holder.lblName);
                Util.SetTextFont(holder.lblModifier, holder.lblProblem, holder.lblCount);
                Util.SetTextFont(AppConfig.PriceTextFont, AppConfig.PriceTextBold, holder.lblSum);
                holder.lblModifier.SetTextColor(AppColor.DescriptionText);

                // Строка берётся по Id из тега кнопки, поэтому переиспользованная строка списка
                // всегда относится к текущему товару
                holder.btnMinus.SetScaleOnClick(() => CountClick(holder.btnMinus, -1));
                holder.btnPlus.SetScaleOnClick(() => CountClick(holder.btnPlus, 1));
                holder.btnRemove.SetScaleOnClick(() => Find(holder.btnRemove, b => OnRemoveClick?.Invoke(b)));
                holder.lblName.SetAlphaOnClick(() => Find(holder.lblName, b => OnItemClick?.Invoke(b)));
                convertView.Tag = holder;
            }
            else
            {
                // A recycled row brings back the holder stored at creation, whose click handlers
                // are already wired.
                holder = (ViewHolder)convertView.Tag;
            }

            var basket = _items[position];
            holder.btnMinus.SetIdentity(basket.Id);
            holder.btnPlus.SetIdentity(basket.Id);
            holder.btnRemove.SetIdentity(basket.Id);
            holder.lblName.SetIdentity(basket.Id);

            // A missing product or name leaves the label with null text.
            holder.lblName.SetText(AppConfig.ProductTextUpper ? basket.Product?.Name?.ToUpper() : basket.Product?.Name);
            var modifierStr = basket.GetModifierStr(AppConfig.BasketModifierGroupNameVisible);
            // The modifier line is shown only when the built modifier string passes IsNotNull.
            holder.lblModifier.SetVisible(modifierStr.IsNotNull());
            holder.lblModifier.SetText(modifierStr);
            holder.lblCount.SetText(basket.Count.ToString());
            holder.lblSum.SetText(basket.Sum.ToCurrencyStr());

            // Недоступный в текущей точке товар не считается в сумме корзины и помечается
            var problem = !basket.IsSaleByTerminal ? AppLocalization.BasketForm.lblIsSaleByTerminalPart : basket.CheckinResultProblem ?? basket.CheckCreateOrderProblem;
            holder.lblProblem.SetVisible(problem.IsNotNull());
            holder.lblProblem.SetText(problem);
            holder.lblProblem.SetTextColor(AppColor.Discount);

            return convertView;
        }

        private void CountClick(View view, int delta)
        {
            Find(view, b => OnCountClick?.Invoke(b, delta));
        }

        private void Find(View view, Action<Basket> action)
        {
            // A view without a stored identity does nothing.
            var id = view.GetIdentity();
            if (id.IsNull())
                return;

            // The stored identity is parsed with new Guid, so it must be a valid Guid string. An
            // entry removed from the list since the row was bound is not found, and the action is
            // skipped.
            var basket = _items.Find(x => x.Id == new Guid(id));
            if (basket != null)
                action(basket);
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only holds Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView lblName;
            public TextView lblModifier;
            public TextView lblProblem;
            public TextView lblCount;
            public TextView lblSum;
            public Button btnMinus;
            public Button btnPlus;
            public Button btnRemove;
        }
    }
}
