/*
 * Shows a centred, dimmed dialog with a title, a text field prefilled with the current promo code,
 * an OK button and an optional cancel button. The constructor stores the texts and the screen
 * density, and OnCreate builds the window and wires the buttons from them. OK raises OnOk with the
 * trimmed field text and then dismisses; cancel only dismisses. The cancel button is hidden when
 * no cancel text is passed.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs.Abstractions;

namespace DeliveryMobile.Dialogs
{
    /// <summary>
    /// Ввод промокода: поле с текущим кодом, кнопки "OK" и отмены. OnOk получает введённый код без
    /// пробелов по краям; пустая строка означает, что промокод убран.
    /// </summary>
    public class PopupPromoCodeDialog : SafeDialog
    {
        /// <summary>
        /// Raised before Dismiss, so handlers run while the dialog is still on screen.
        /// </summary>
        public event Action<string> OnOk;

        readonly string _title, _promoCode, _cancelText;
        readonly float _density;

        EditText ePromoCode;

        public PopupPromoCodeDialog(object context, string title, string promoCode, string cancelText) : base((Context)context)
        {
            _title = title;
            // A null code becomes empty, so the field starts blank rather than failing on
            // assignment.
            _promoCode = promoCode ?? string.Empty;
            _cancelText = cancelText;

            // Density turns the 20 dp corner radius into pixels; it falls back to 1 when resources
            // or display metrics are missing.
            _density = ((Context)context).Resources?.DisplayMetrics?.Density ?? 1f;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without a window nothing is inflated or wired, so neither button can raise OnOk.
            if (Window == null) return;

            // RequestFeature must come before SetContentView; Android throws if a window feature
            // is requested after content is set.
            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.popup_promo_code_dialog);

            Window.SetGravity(GravityFlags.Center);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            var main = FindViewById<LinearLayout>(Resource.Id.layoutMain) ?? throw new NullReferenceException();
            var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            ePromoCode = FindViewById<EditText>(Resource.Id.ePromoCode) ?? throw new NullReferenceException();
            var btnCancel = FindViewById<Button>(Resource.Id.btnCancel) ?? throw new NullReferenceException();
            var btnOk = FindViewById<Button>(Resource.Id.btnOk) ?? throw new NullReferenceException();

            // For example, density 2.0 gives a 40 px radius; ClipToOutline makes child views
            // follow the rounded corners.
            main.Background = Util.GetCornerRadiusShape(AppColor.PopupBG, 20 * _density);
            main.ClipToOutline = true;

            Util.SetTextFontBold(lblTitle);
            Util.SetTextFont(ePromoCode, btnCancel, btnOk);

            lblTitle.Text = _title;
            ePromoCode.Text = _promoCode;
            btnCancel.Text = _cancelText;
            // Passing no cancel text leaves only the OK button visible.
            btnCancel.SetVisible(_cancelText.IsNotNull());
            btnOk.Text = "OK";

            // Removing before adding keeps a handler from being attached twice if OnCreate runs
            // again on the same buttons.
            btnCancel.Click -= OnCancelClick;
            btnCancel.Click += OnCancelClick;
            btnOk.Click -= OnOkClick;
            btnOk.Click += OnOkClick;
        }

        void OnOkClick(object sender, EventArgs e)
        {
            // For example, "  SALE10 " arrives as "SALE10", and a blank or null field arrives as
            // an empty string.
            OnOk?.Invoke((ePromoCode.Text ?? string.Empty).Trim());
            Dismiss();
        }

        void OnCancelClick(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// Empty body: nothing happens on this SafeDialog callback.
        /// </summary>
        protected override void OnBackNotAllowed()
        {
        }
    }
}
