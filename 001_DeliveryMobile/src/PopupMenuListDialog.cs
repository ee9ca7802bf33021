/*
 * Shows a bottom-anchored dialog that lists strings as buttons and reports the chosen index
 * through OnItemClick. The constructor only stores the title, items and the index to highlight.
 * OnCreate builds the window, appends an "Отмена" entry while ShowCancel is true, and adds a
 * divider and a button for each item. Every button dismisses the dialog, but only non-cancel
 * buttons invoke the callback. ShowCancel is read in OnCreate, so it must be set before the dialog
 * is shown; SetCancelable and OnBackPressed share the _isCancelable flag.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using System;
using System.Collections.Generic;

namespace DeliveryMobile {
    public class PopupMenuListDialog : Dialog {
        private string _title;
        private List<string> _items;
        private int _selectIndex;
        public Action<int> OnItemClick;
        private readonly Context _context;
        private bool _showCancel;
        private bool _isCancelable;

        /// <summary>
        /// The context arrives as object and is cast with "as", so a non-Context argument becomes
        /// null. A selectIndex of -1 matches no item.
        /// </summary>
        public PopupMenuListDialog(object context, string title, List<string> menuList , int selectIndex = -1) : base(context as Context) {
            this._title       = title;
            this._items       = menuList;
            this._selectIndex = selectIndex;
            this._context     = context as Context;
            this._showCancel = true;
            this._isCancelable = true;
        }

        public bool ShowCancel { set { _showCancel = value; } }

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            if (Window == null)
                return;

            // Android requires RequestFeature to be called before SetContentView adds content.
            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.View_Popup_MenuList_Dialog); // Установить файл разметки для данного Dialog

            Window.SetGravity(GravityFlags.Bottom);
            // Uses _isCancelable, which SetCancelable may have changed before the dialog was
            // created.
            SetCanceledOnTouchOutside(this._isCancelable);

            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);

            Window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25F);

          // A missing view id fails here at once instead of later on first use.
          var vRootView = FindViewById<LinearLayout>(Resource.Id.vMenu_Items)          ?? throw new NullReferenceException();
          var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle)                  ?? throw new NullReferenceException();
          var vContent = FindViewById<LinearLayout>(Resource.Id.vContent)              ?? throw new NullReferenceException();
          var btnClose = FindViewById<Button>(Resource.Id.btnCancel)                   ?? throw new NullReferenceException();
          var vPaddingY = FindViewById<TextView>(Resource.Id.vPaddingY)                ?? throw new NullReferenceException();

        vRootView.ClipToOutline = true;

        Util.SetTextFont(lblTitle);
          lblTitle.SetText(this._title);

            // The entry is added to the caller's own list, and only when it is absent, so showing
            // the same list again does not duplicate it.
            if (this._showCancel) {
                if (!this._items.Exists(x => x == "Отмена")) {
                    this._items.Add("Отмена");
                }
            }

            // Each button is preceded by a faint divider that copies vPaddingY's layout params and
            // horizontal margins.
            for (var i = 0; i < this._items.Count; i++) {
                var line = new TextView(this._context);
                line.SetBackgroundResource(Resource.Color.colorBorderGray);
                line.Alpha = 0.05F;
                line.LayoutParameters = new LinearLayout.LayoutParams((LinearLayout.LayoutParams)vPaddingY.LayoutParameters) {
                    LeftMargin = ((LinearLayout.LayoutParams)vPaddingY.LayoutParameters).LeftMargin,
                    RightMargin = ((LinearLayout.LayoutParams)vPaddingY.LayoutParameters).RightMargin
                };
                line.RequestLayout();
                vContent.AddView(line);

                var btnItem = new Button(this._context);
                Util.SetTextFont(16, this._selectIndex == i, btnItem);
                // While cancel is shown, the last entry is treated as the cancel button and gets
                // the warning colour.
                btnItem.SetTextColor((this._showCancel && i == this._items.Count - 1) ? AppColor.WarningText : AppColor.Link);
                btnItem.Background = this._context.Resources?.GetDrawable(Resource.Drawable.SelectableItemBackgroundGray, null);
                btnItem.Gravity = GravityFlags.Center;
                btnItem.LayoutParameters = new LinearLayout.LayoutParams(btnClose.LayoutParameters);
                btnItem.RequestLayout();
                btnItem.SetSingleLine();
                btnItem.SetText(this._items[i]);
                // The identity is the item's index, or -1 for the cancel entry, so ButtonClick can
                // tell the two apart.
                btnItem.SetIdentity(this._showCancel && i == this._items.Count - 1 ? -1 : i);

                // Removing the handler before adding it keeps exactly one subscription per button.
                btnItem.Click -= ButtonClick;
                btnItem.Click += ButtonClick;

                vContent.AddView(btnItem);
            }
        }

        public override void OnBackPressed() {
            if (!this._isCancelable) {
                return;
            }

            base.OnBackPressed();
        }

        /// <summary>
        /// Dismiss runs for every button, including cancel; the -1 identity then stops the
        /// callback. Convert.ToInt16 throws OverflowException for an index above 32767.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e) {
            Dismiss();
            short id = Convert.ToInt16((sender as Button).GetIdentity());
            if (id >= 0) {
                this.OnItemClick?.Invoke(id);
            }
        }

        /// <summary>
        /// Updates the flag and the outside-touch setting together; if this is called before
        /// creation, OnCreate applies the flag again.
        /// </summary>
        public override void SetCancelable(bool isCancelable)
        {
            this._isCancelable = isCancelable;
            SetCanceledOnTouchOutside(isCancelable);
        }
    }
}
