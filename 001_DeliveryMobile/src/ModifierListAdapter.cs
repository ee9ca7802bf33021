/*
 * Shows a list of modifier entries as Android list rows, where each row gets a count stepper, a
 * radio image or a check image by its modifier type, or an unavailable label instead. GetView
 * reuses inflated rows through a ViewHolder kept in the row's Tag. It fills in the text, price and
 * group header, and stores the row position in each control's Tag so the click handlers can find
 * the entry. The handlers change the shared list in place, setting IsChecked and Count on the
 * entry and on others in its group. They then redraw with NotifyDataSetChanged and raise
 * OnUpdateModifierSum so the owner can recompute totals. The list passed to the constructor is
 * held by reference, so the caller sees every change.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    public class ModifierListAdapter : BaseAdapter<ModifierEx>
    {

        Activity context;
        List<ModifierEx> modifiers;
        /// <summary>
        /// Multiplies every shown modifier price; the constructor always overwrites the default of
        /// 1.
        /// </summary>
        private decimal _productWeightScale = 1;
        /// <summary>
        /// When true, no row shows a group header.
        /// </summary>
        private bool _productModifierGroupHidden = false;
        OrderTypeEnum _orderType;

        /// <summary>
        /// Raised at the end of each click handler, after the list has been changed and
        /// NotifyDataSetChanged has been called.
        /// </summary>
        public event Action OnUpdateModifierSum;


        public ModifierListAdapter(Activity context, List<ModifierEx> items, decimal productWeightScale, bool productModifierGroupHidden, OrderTypeEnum orderType) 
            : base()
        {
            this.context = context;
            // The caller's list itself is kept, not a copy, so click handlers mutate the caller's
            // entries.
            this.modifiers = items;
            this._productWeightScale = productWeightScale;
            this._productModifierGroupHidden = productModifierGroupHidden;
            _orderType = orderType;
        }

        /// <summary>
        /// The row position is used as the id, so ids are not stable when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ModifierEx this[int position]
        {
            get { return modifiers[position]; }
        }

        public override int Count
        {
            get { return modifiers.Count; }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public LinearLayout llCount;
            public TextView lblGroup;
            public TextView lblCount;
            public TextView lblName;
            public TextView lblDescription;
            public TextView lblPriceModifier;
            public LinearLayout llRb;
            public ImageView rb;
            public LinearLayout llChk;
            public ImageView chk;
            public TextView lblUnavailable;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;

            // Inflation, view lookup, font setup and hiding lblName happen only for a new row;
            // recycled rows skip all of this.
            if (convertView is null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.ModifierCellView, null)
                    ?? throw new NullReferenceException();

                viewHolder = new ViewHolder();
                viewHolder.llCount = convertView.FindViewById<LinearLayout>(Resource.Id.llCount);
                viewHolder.lblGroup = convertView.FindViewById<TextView>(Resource.Id.lblGroup);
                viewHolder.lblCount = convertView.FindViewById<TextView>(Resource.Id.lblCount);
                viewHolder.lblName = convertView.FindViewById<TextView>(Resource.Id.lblName);
                viewHolder.lblDescription = convertView.FindViewById<TextView>(Resource.Id.lblDescription);
                viewHolder.lblPriceModifier = convertView.FindViewById<TextView>(Resource.Id.lblPriceModifier);
                viewHolder.llRb = convertView.FindViewById<LinearLayout>(Resource.Id.llRb);
                viewHolder.rb = convertView.FindViewById<ImageView>(Resource.Id.rb);
                viewHolder.llChk = convertView.FindViewById<LinearLayout>(Resource.Id.llChk);
                viewHolder.chk = convertView.FindViewById<ImageView>(Resource.Id.chk);
                viewHolder.lblUnavailable = convertView.FindViewById<TextView>(Resource.Id.lblUnavailable);

                Util.SetTextFont(AppConfig.FieldCaptionTextBold, viewHolder.lblGroup);
                Util.SetTextFont(viewHolder.lblName, viewHolder.lblDescription, viewHolder.lblCount, viewHolder.lblPriceModifier);
                Util.SetTextFontBold(viewHolder.lblUnavailable);

                // Nothing in GetView makes lblName visible again, although its text and alpha are
                // still updated.
                viewHolder.lblName.SetVisible(isGone: true);

                convertView.Tag = viewHolder;
            }
            else
            {
                // A recycled row may still show state from another position, so every visibility,
                // alpha and image below is set on each call.
                viewHolder = (ViewHolder)convertView.Tag;
            }
            var modifierEx = modifiers[position];

            viewHolder.lblName.Text = modifierEx.Name?.Trim();

            // For count modifiers the description shows the limits. MinAmount 1 and MaxAmount 3
            // give "min 1 / max 3", while MinAmount 0 and MaxAmount 99 give an empty string, and
            // the modifier's own description is shown instead. A maximum of 99 or more is treated
            // as no limit.
            string count = "";
            if (modifierEx.Type == ModifierType.Count)
            {
                if (modifierEx.MinAmount > 0)
                {
                    count = $"min {modifierEx.MinAmount}";
                }
                if (modifierEx.MaxAmount < 99)
                {
                    if (count.IsNotNull()) count += " / ";
                    count += $"max {modifierEx.MaxAmount}";
                }
            }
            viewHolder.lblDescription.SetText(count.IsNotNull() ? count : modifierEx.Modifier.Description);
            // The description label is hidden when its final text is empty.
            viewHolder.lblDescription.SetVisible(viewHolder.lblDescription.GetText().IsNotNull(), true);

            // Only units above the free quantity are charged, and Math.Max keeps the factor from
            // going negative. For example, a price of 50, a scale of 0.5, Count 3 and FreeQuantity
            // 1 give 50 × 0.5 × 2 = 50. A result of 0 hides the label.
            decimal priceModifier = modifierEx.Modifier.PriceByTerminalCalc(_orderType) * _productWeightScale * Math.Max(0, modifierEx.Count - modifierEx.FreeQuantity);

            if (priceModifier != 0)
            {
                viewHolder.lblPriceModifier.Text = priceModifier.ToCurrencyStr();
                viewHolder.lblPriceModifier.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.lblPriceModifier.Visibility = ViewStates.Gone;
            }
            // The header shows on the first row and wherever GroupId differs from the previous
            // row. Entries of one group must therefore be adjacent, or the header repeats for each
            // run.
            if (!_productModifierGroupHidden && (position == 0 || (modifiers[position].GroupId != modifiers[position - 1].GroupId)))
            {
                viewHolder.lblGroup.Visibility = ViewStates.Visible;
                string groupName = (modifierEx.GroupName ?? "").ToUpper(AppConfig.FieldCaptionTextUpper);
                // Group-wide limits are appended in the same format, e.g. "SAUCES (min 1 / max
                // 2)".
                if (modifierEx.IsGroup && modifierEx.Type == ModifierType.Count)
                {
                    string countInGroup = "";
                    if (modifierEx.MinAmountInGroup > 0)
                    {
                        countInGroup = $"min {modifierEx.MinAmountInGroup}";
                    }
                    if (modifierEx.MaxAmountInGroup < 99)
                    {
                        if (countInGroup.IsNotNull()) countInGroup += " / ";
                        countInGroup += $"max {modifierEx.MaxAmountInGroup}";
                    }
                    if (countInGroup.IsNotNull())
                    {
                        groupName += $" ({countInGroup})";
                    }
                }
                viewHolder.lblGroup.SetText(groupName);
            }
            else
            {
                viewHolder.lblGroup.Visibility = ViewStates.Gone;
            }
            // Unavailable entries are dimmed to 0.3. The else branch restores 1 because the
            // recycled row may have been dimmed before.
            if (modifierEx.Modifier.Unavailable)
            {
                viewHolder.lblName.Alpha = 0.3F;
                viewHolder.lblDescription.Alpha = viewHolder.lblName.Alpha;
                viewHolder.lblPriceModifier.Alpha = viewHolder.lblName.Alpha;
            }
            else
            {
                viewHolder.lblName.Alpha = 1;
                viewHolder.lblDescription.Alpha = viewHolder.lblName.Alpha;
                viewHolder.lblPriceModifier.Alpha = viewHolder.lblName.Alpha;
            }
            // Unavailability takes priority over the type: every control is hidden and only the
            // unavailable label shows.
            if (modifierEx.Modifier.Unavailable)
            {
                viewHolder.llCount.Visibility = ViewStates.Gone;
                viewHolder.llRb.Visibility = ViewStates.Gone;
                viewHolder.llChk.Visibility = ViewStates.Gone;
                viewHolder.lblUnavailable.Visibility = ViewStates.Visible;
            }
            else if (modifierEx.Type == ModifierType.Count)
            {
                viewHolder.llRb.Visibility = ViewStates.Gone;
                viewHolder.llChk.Visibility = ViewStates.Gone;
                viewHolder.lblUnavailable.Visibility = ViewStates.Gone;
                viewHolder.lblCount.Visibility = ViewStates.Visible;
                viewHolder.llCount.Visibility = ViewStates.Visible;

                viewHolder.lblCount.Text = modifierEx.Count.ToString("0");
                // The buttons are looked up on every bind rather than cached in the holder.
                // Removing the handler before adding it keeps a recycled row from firing
                // MinusClick more than once per tap.
                Button butLessProductModifier = convertView.FindViewById<Button>(Resource.Id.butLessProductModifier);
                butLessProductModifier.Tag = position;
                butLessProductModifier.Click -= MinusClick;
                butLessProductModifier.Click += MinusClick;
                // Minus is disabled once Count reaches MinAmount, and both minus and the count
                // label are hidden at Count 0.
                butLessProductModifier.Enabled = modifierEx.Count > modifierEx.MinAmount;
                butLessProductModifier.Visibility = modifierEx.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
                viewHolder.lblCount.Visibility = butLessProductModifier.Visibility;

                Button butPlusProductModifier = convertView.FindViewById<Button>(Resource.Id.butPlusProductModifier);
                butPlusProductModifier.Tag = position;
                butPlusProductModifier.Click -= PlusClick;
                butPlusProductModifier.Click += PlusClick;
                // For a group entry, plus also needs the group's total to be below
                // MaxAmountInGroup. For example, with MaxAmountInGroup 3 and members summing to 3,
                // plus is disabled on every member.
                if (!modifierEx.IsGroup)
                {
                    butPlusProductModifier.Enabled = modifierEx.Count < modifierEx.MaxAmount;
                }
                else
                {
                    butPlusProductModifier.Enabled = modifierEx.Count < modifierEx.MaxAmount && modifierEx.MaxAmountInGroup > GetGroupCount(modifierEx.Modifier.GroupId);
                }
            }
            else if (modifierEx.Type == ModifierType.Radio)
            {
                viewHolder.llCount.Visibility = ViewStates.Gone;
                viewHolder.llChk.Visibility = ViewStates.Gone;
                viewHolder.lblUnavailable.Visibility = ViewStates.Gone;
                viewHolder.llRb.Visibility = ViewStates.Visible;
                if (modifierEx.IsChecked)
                {
                    viewHolder.rb.SetImageResource(Resource.Drawable.radiobutton_on);
                    viewHolder.llRb.Tag = 1;
                }
                else
                {
                    viewHolder.rb.SetImageResource(Resource.Drawable.radiobutton_off);
                    viewHolder.llRb.Tag = 0;
                }

                // The position goes in the image's Tag because RBClick reads it back from the
                // sender.
                viewHolder.rb.Tag = position;
                viewHolder.rb.Click -= RBClick;
                viewHolder.rb.Click += RBClick;
            }
            else if (modifierEx.Type == ModifierType.Check)
            {
                viewHolder.llCount.Visibility = ViewStates.Gone;
                viewHolder.llRb.Visibility = ViewStates.Gone;
                viewHolder.lblUnavailable.Visibility = ViewStates.Gone;
                viewHolder.llChk.Visibility = ViewStates.Visible;
                // A required check that is not part of a group loses its click handler and is
                // dimmed to 0.5, so the user cannot toggle it. The else branch re-attaches the
                // handler because the row may be recycled.
                if (modifierEx.Required && !modifierEx.IsGroup)
                {
                    viewHolder.chk.Click -= ChkClick;
                    viewHolder.chk.Alpha = 0.5F;
                }
                else
                {
                    viewHolder.chk.Click -= ChkClick;
                    viewHolder.chk.Click += ChkClick;
                    viewHolder.chk.Alpha = 1;
                }
                if (modifierEx.IsChecked)
                {
                    viewHolder.chk.SetImageResource(Resource.Drawable.ic_check_green);
                    viewHolder.llChk.Tag = 1;
                }
                else
                {
                    viewHolder.chk.SetImageResource(Resource.Drawable.ic_check_gray);
                    viewHolder.llChk.Tag = 0;
                }
                // ChkClick reads this position from the sender.
                viewHolder.chk.Tag = position;
            }
            return convertView;
        }

        /// <summary>
        /// Sums Count over entries flagged IsGroup whose modifier GroupId equals idGroup; two null
        /// group ids count as equal. Each call scans the whole list.
        /// </summary>
        private decimal GetGroupCount(Guid? idGroup)
        {
            decimal res = 0;
            foreach (var m in modifiers)
            {
                if (m.IsGroup && m.Modifier.GroupId == idGroup)
                {
                    res += m.Count;
                }
            }
            return res;
        }


        /// <summary>
        /// Selects the tapped entry with Count 1 and clears every other checked group member
        /// sharing its GroupId. Entries without IsGroup are never cleared, and tapping an entry
        /// that is already selected only sets it again.
        /// </summary>
        void RBClick(object sender, EventArgs e)
        {
            int positionInList = Convert.ToInt16((sender as ImageView).Tag);
            ModifierEx mod = modifiers[positionInList];
            mod.IsChecked = true;
            mod.Count = 1;
            foreach (var m in modifiers)
            {
                if (m.IsGroup
                    && m.Modifier.GroupId == mod.Modifier.GroupId
                    && m.Modifier.Id != mod.Modifier.Id
                    && m.IsChecked)
                {
                    m.IsChecked = false;
                    m.Count = 0;
                }
            }
            NotifyDataSetChanged();
            OnUpdateModifierSum?.Invoke();
        }

        /// <summary>
        /// Toggles the tapped entry, and Count follows as 1 or 0.
        /// </summary>
        void ChkClick(object sender, EventArgs e)
        {
            int positionInList = Convert.ToInt16((sender as ImageView).Tag);
            ModifierEx mod = modifiers[positionInList];
            mod.IsChecked = !mod.IsChecked;
            mod.Count = mod.IsChecked ? 1 : 0;
            // When a group entry allows at most one, every other member of its group is cleared,
            // whether the tapped entry was just checked or unchecked, so it behaves like a radio
            // set that can also be emptied.
            if (mod.IsGroup && mod.MaxAmount == 1)
            {
                foreach (var m in modifiers)
                {
                    if (m.IsGroup
                        && m.Modifier.GroupId == mod.Modifier.GroupId
                        && m.Modifier.Id != mod.Modifier.Id)
                    {
                        m.IsChecked = false;
                        m.Count = 0;
                    }
                }
            }
            NotifyDataSetChanged();
            OnUpdateModifierSum?.Invoke();
        }

        /// <summary>
        /// Does no bound check of its own and relies on GetView disabling the button at MinAmount.
        /// IsChecked is kept in step with Count &gt; 0.
        /// </summary>
        void MinusClick(object sender, EventArgs e)
        {
            int positionInList = Convert.ToInt16((sender as Button).Tag);
            ModifierEx productModifier = modifiers[positionInList];
            productModifier.Count--;
            productModifier.IsChecked = productModifier.Count > 0;
            NotifyDataSetChanged();
            OnUpdateModifierSum?.Invoke();
        }

        /// <summary>
        /// Relies on GetView disabling the button at MaxAmount, or at the group limit for group
        /// entries. The entry becomes checked once Count is above 0.
        /// </summary>
        void PlusClick(object sender, EventArgs e)
        {
            int positionInList = Convert.ToInt16((sender as Button).Tag);
            ModifierEx productModifier = modifiers[positionInList];
            productModifier.Count++;
            productModifier.IsChecked = productModifier.Count > 0;
            NotifyDataSetChanged();
            OnUpdateModifierSum?.Invoke();
        }
    }
}
