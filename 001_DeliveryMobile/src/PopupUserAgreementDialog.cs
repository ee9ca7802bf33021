/*
 * Shows a modal agreement dialog with a title, a message and a single accept button, and reports
 * acceptance through OnAccept. The constructor stores the texts, reads the screen density and
 * turns off cancelling, so the accept button is the only way out. OnCreate builds the dimmed,
 * rounded window, substitutes localized defaults for a missing title or button text, and wires the
 * button. Accepting raises OnAccept first and then dismisses.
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
    /// Пользовательское соглашение при первом запуске: заголовок, текст соглашения и одна кнопка
    /// согласия. Закрыть его, не согласившись, нельзя (назад и касание вне окна не действуют).
    /// </summary>
    public class PopupUserAgreementDialog : SafeDialog
    {
        /// <summary>
        /// Вызывается при нажатии кнопки согласия, перед закрытием окна.
        /// </summary>
        public event Action OnAccept;

        /// <summary>
        /// Any of these may be null; OnCreate falls back to localized texts for the title and the
        /// button, while the message is shown as passed.
        /// </summary>
        readonly string _title, _message, _acceptText;
        readonly float _density;

        public PopupUserAgreementDialog(object context, string title, string message, string acceptText) : base((Context)context)
        {
            _title = title;
            _message = message;
            _acceptText = acceptText;

            // Used only to convert the 20 dp corner radius to pixels; 1 when display metrics are
            // unavailable.
            _density = ((Context)context).Resources?.DisplayMetrics?.Density ?? 1f;

            // Turns off dismissal by the back key and by touching outside, so the window stays
            // until the accept button is pressed.
            SetCancelable(false);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With no window the layout is never set and the accept handler is never attached.
            if (Window == null) return;

            // The feature request has to precede SetContentView, or Android throws.
            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.popup_user_agreement_dialog);

            Window.SetGravity(GravityFlags.Center);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            var main = FindViewById<LinearLayout>(Resource.Id.layoutMain) ?? throw new NullReferenceException();
            var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            var lblMessage = FindViewById<TextView>(Resource.Id.lblMessage) ?? throw new NullReferenceException();
            var btnAccept = FindViewById<Button>(Resource.Id.btnAccept) ?? throw new NullReferenceException();

            main.Background = Util.GetCornerRadiusShape(AppColor.PopupBG, 20 * _density);
            main.ClipToOutline = true;

            Util.SetTextFontBold(lblTitle);
            Util.SetTextFont(lblMessage, btnAccept);

            // A title that fails IsNull is shown as given; otherwise the localized default title
            // is used.
            lblTitle.Text = _title.IsNull() ? AppLocalization.PopupUserAgreement.lblTitle : _title;
            lblMessage.Text = _message;
            btnAccept.Text = _acceptText.IsNull() ? AppLocalization.PopupUserAgreement.btnAccept : _acceptText;

            // Remove-then-add leaves exactly one handler attached even if OnCreate runs more than
            // once on this button.
            btnAccept.Click -= OnAcceptClick;
            btnAccept.Click += OnAcceptClick;
        }

        void OnAcceptClick(object sender, EventArgs e)
        {
            // Subscribers run before Dismiss, while the dialog is still showing.
            OnAccept?.Invoke();
            Dismiss();
        }

        /// <summary>
        /// Без согласия окно не закрывается.
        /// </summary>
        protected override void OnBackNotAllowed()
        {
        }
    }
}
