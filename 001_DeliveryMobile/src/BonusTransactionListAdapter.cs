/*
 * Binds a list of BonusTransaction records to rows of an Android list and reuses row views through
 * a ViewHolder stored in each view's Tag. GetView inflates a row and looks up its child views only
 * when convertView is null. It then fills every field on each call, so a recycled row never keeps
 * values from its previous item. Items with a WalletName also show a header block with their
 * increase and decrease totals, and the last row gets a bottom spacer. The adapter keeps the
 * caller's list by reference, so callers change that list and then call NotifyDataSetChanged.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using Java.Lang;
using System;
using System.Collections.Generic;
using static Android.Views.ViewGroup;

namespace DeliveryMobile {
    public class BonusTransactionListAdapter : BaseAdapter<BonusTransaction> {
        /// <summary>
        /// Held by reference, not copied; Count, the indexer and GetView all read it live.
        /// </summary>
        private readonly List<BonusTransaction> items;
        private readonly Activity context;

        public BonusTransactionListAdapter(Activity context, List<BonusTransaction> items) : base() {
            this.context = context;
            this.items = items;
        }

        /// <summary>
        /// Ids are plain positions, so an item's id changes when earlier items are inserted or
        /// removed.
        /// </summary>
        public override long GetItemId(int position) {
            return position;
        }

        public override BonusTransaction this[int position] {
            get { return items[position]; }
        }

        public override int Count {
            get { return items.Count; }
        }

        public override void NotifyDataSetChanged() {
            base.NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            ViewHolder holder = null;
            var item = items[position];

            // Fonts and the fixed header titles depend on no item, so they are set only once for
            // each newly inflated row.
            if (convertView == null) {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.View_ListView_BonusTransaction_List_Item, null);

                holder                   = new ViewHolder();
                holder.vHeader           = convertView.FindViewById<LinearLayout>(Resource.Id.vBonusDay);
                holder.lblWallet         = convertView.FindViewById<TextView>(Resource.Id.lblBonusDay);
                holder.lblHeaderIncTitle = convertView.FindViewById<TextView>(Resource.Id.lblHeaderIncTitle);
                holder.lblHeaderInc      = convertView.FindViewById<TextView>(Resource.Id.lblHeaderInc);
                holder.lblHeaderDecTitle = convertView.FindViewById<TextView>(Resource.Id.lblHeaderDecTitle);
                holder.lblHeaderDec      = convertView.FindViewById<TextView>(Resource.Id.lblHeaderDec);
                holder.lblName           = convertView.FindViewById<TextView>(Resource.Id.lblName);
                holder.lblDescription    = convertView.FindViewById<TextView>(Resource.Id.lblDescription);
                holder.lblSum            = convertView.FindViewById<TextView>(Resource.Id.lblSum);
                holder.lblDate           = convertView.FindViewById<TextView>(Resource.Id.lblDate);
                holder.vPaddingBottom    = convertView.FindViewById<TextView>(Resource.Id.vActionBarPaddingBottom);

              Util.SetTextFontBold(holder.lblWallet, holder.lblHeaderIncTitle, holder.lblHeaderDecTitle, holder.lblHeaderInc, holder.lblHeaderDec);
              Util.SetTextFont(holder.lblName, holder.lblDescription, holder.lblDate);
              Util.SetTextFont(AppConfig.PriceTextBold, holder.lblSum);

              holder.lblHeaderIncTitle.SetText("Начислено".ToUpper());
              holder.lblHeaderDecTitle.SetText("Списано".ToUpper());

              // Storing the holder in Tag lets later calls with a recycled view skip all the
              // FindViewById lookups.
              convertView.Tag = holder;
            } else {
                holder = convertView.Tag as ViewHolder;
            }

            // Only items with a WalletName show the header; for all others it is hidden
            // explicitly, so a recycled row cannot keep a header from an earlier item.
            if (item.WalletName.IsNotNull()) {
                holder.lblWallet.SetText(item.WalletName.ToUpper());

                // The increase total gets an explicit "+", and Trim drops the trailing space when
                // Measure is empty. Its title follows the value's visibility, so both disappear
                // when FooterSumInc is zero or below.
                holder.lblHeaderInc.SetText(string.Format("+{0} {1}", item.FooterSumInc.ToCurrencyStr(false), item.Measure).Trim());
                holder.lblHeaderInc.SetVisible(item.FooterSumInc > 0, true);
                holder.lblHeaderIncTitle.SetVisible(holder.lblHeaderInc.IsVisible(), true);

                // No sign is prefixed here, unlike the increase line, and this line is shown only
                // for a negative FooterSumDec.
                holder.lblHeaderDec.SetText(string.Format("{0} {1}", item.FooterSumDec.ToCurrencyStr(false), item.Measure).Trim());
                holder.lblHeaderDec.SetVisible(item.FooterSumDec < 0, true);
                holder.lblHeaderDecTitle.SetVisible(holder.lblHeaderDec.IsVisible(), true);

                holder.vHeader.SetVisible(true, true);
            }
            else {
                holder.vHeader.SetHidden(true);
            }

            holder.lblName.SetText(item.Name);
            holder.lblDescription.SetText(item.Description);
            // "+" is prefixed only for positive sums. The colour has three cases: for example, Sum
            // -20 gives the warning colour, 35 the bonus colour, and 0 the form text colour.
            holder.lblSum.SetText(string.Format("{0}{1} {2}", item.Sum > 0 ? "+" : "", item.Sum.ToCurrencyStr(false), item.Measure).Trim());
            holder.lblSum.SetTextColor(item.Sum < 0 ? AppColor.WarningText : item.Sum > 0 ? AppColor.Bonus : AppColor.FormText);

            if (item.Date.HasValue) {
                holder.lblDate.SetText(item.Date.Value.ToString("dd.MM.yyyy HH:mm"));
                holder.lblDate.SetVisible(true, true);
            }
            else {
                holder.lblDate.SetHidden(true);
            }

            holder.lblDate.SetVisible(item.Date.HasValue, true);
            // The spacer is visible only in the row at index Count - 1, so only the last item gets
            // extra bottom space.
            holder.vPaddingBottom.SetVisible(position == items.Count - 1, true);

            return convertView;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be assigned to View.Tag, which takes a Java
        /// object.
        /// </summary>
        public class ViewHolder : Java.Lang.Object {
            public LinearLayout   vHeader;
            public TextView       lblWallet;
            public TextView       lblHeaderIncTitle;
            public TextView       lblHeaderInc;
            public TextView       lblHeaderDecTitle;
            public TextView       lblHeaderDec;
            public TextView       lblName;
            public TextView       lblDescription;
            public TextView       lblSum;
            public TextView       lblDate;
            public TextView       vPaddingBottom;
        }
    }
}
