/*
 * A modal message dialog with an optional title and message and up to three buttons; each button
 * calls the public OkClick, CancelClick or OtherClick action and then dismisses. OnCreate inflates
 * the layout and styles the window. It then picks one of two button rows: the plain cancel/OK row
 * when no other-button text is given, otherwise the multiple row with a third button. Click
 * handlers are removed before they are added, so none is attached twice. They are detached
 * together with the three actions on dismiss and attached again in OnStart. Blank texts hide their
 * label or button.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs.Abstractions;
using DeliveryMobile.Listeners;

namespace DeliveryMobile.Dialogs
{
    public class PopupSimpleDialog : SafeDialog
    {
        /// <summary>
        /// Set by the caller; each action runs before the dialog dismisses, and all three are set
        /// to null when it is dismissed.
        /// </summary>
        public Action OkClick;
        public Action CancelClick;
        public Action OtherClick;

        readonly string _title, _message, _otherText, _cancelText, _okText;
        readonly float _density;

        /// <summary>
        /// The context is typed as object and cast to Context, so any other object throws
        /// InvalidCastException. The default empty strings count as missing and hide the matching
        /// label or button.
        /// </summary>
        public PopupSimpleDialog(object context, string title = "", string message = "", string okText = "", string cancelText = "", string otherText = "") : base((Context)context)
        {
            _title = title;
            _message = message;
            _okText = okText;
            _cancelText = cancelText;
            _otherText = otherText;

            // Turns the 20 dp corner radius into pixels, with 1 as the fallback when metrics are
            // unavailable.
            _density = ((Context)context).Resources?.DisplayMetrics?.Density ?? 1f;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Window == null) return;

            // NoTitle has to be requested before SetContentView, because Android rejects feature
            // requests once content has been added.
            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.custom_dialog_popup);

            Window.SetGravity(GravityFlags.Center);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            // Each lookup throws if the layout lacks the id, so a mismatched layout fails here
            // rather than later.
            var main = FindViewById<LinearLayout>(Resource.Id.layoutMain) ?? throw new NullReferenceException();

            TextView lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            TextView lblMessage = FindViewById<TextView>(Resource.Id.lblMessage) ?? throw new NullReferenceException();

            LinearLayout layoutButton = FindViewById<LinearLayout>(Resource.Id.layoutButton) ?? throw new NullReferenceException();
            var btnCancel = FindViewById<Button>(Resource.Id.btnCancel) ?? throw new NullReferenceException();
            var btnOk = FindViewById<Button>(Resource.Id.btnOk) ?? throw new NullReferenceException();

            LinearLayout layoutButtonMultiple = FindViewById<LinearLayout>(Resource.Id.layoutButtonMultiple) ?? throw new NullReferenceException();
            TextView lblMiddleBtn1 = FindViewById<TextView>(Resource.Id.lblMiddleBtn1) ?? throw new NullReferenceException();
            var btnOtherMultiple = FindViewById<Button>(Resource.Id.btnOtherMultiple) ?? throw new NullReferenceException();
            TextView lblMiddleBtn2 = FindViewById<TextView>(Resource.Id.lblMiddleBtn2) ?? throw new NullReferenceException();
            var btnCancelMultiple = FindViewById<Button>(Resource.Id.btnCancelMultiple) ?? throw new NullReferenceException();
            var btnOkMultiple = FindViewById<Button>(Resource.Id.btnOkMultiple) ?? throw new NullReferenceException();
            TextView lblMiddleBtn3 = FindViewById<TextView>(Resource.Id.lblMiddleBtn3) ?? throw new NullReferenceException();

            main.Background = Util.GetCornerRadiusShape(AppColor.PopupBG, 20 * _density);
            // Clips the children to the rounded background so the button backgrounds stay inside
            // the corners.
            main.ClipToOutline = true;

            Util.SetTextFontBold(lblTitle);
            Util.SetTextFont(lblMessage, btnCancel, btnOk, btnOtherMultiple, btnCancelMultiple, btnOkMultiple);

            lblTitle.Text = _title;
            lblMessage.Text = _message;

            lblTitle.SetVisible(!_title.IsNull());
            lblMessage.SetVisible(!_message.IsNull());

            // For example, okText "OK", cancelText "Cancel" and otherText "" show the two-button
            // row; any otherText that is not blank switches to the three-button row.
            if (_otherText.IsNull())
            {
                layoutButton.SetVisible(true);
                layoutButtonMultiple.SetHidden(true);

                btnCancel.Text = _cancelText;
                btnOk.Text = _okText;

                btnCancel.Click -= OnCancelClick;
                btnCancel.Click += OnCancelClick;
                btnOk.Click -= OnOkClick;
                btnOk.Click += OnOkClick;

                btnOk.SetVisible(_okText.IsNotNull());
                btnCancel.SetVisible(_cancelText.IsNotNull());
            }
            else
            {
                layoutButtonMultiple.SetVisible(true);
                layoutButton.SetHidden(true);

                btnOtherMultiple.Text = _otherText;
                btnCancelMultiple.Text = _cancelText;
                btnOkMultiple.Text = _okText;

                btnOtherMultiple.SetVisible(!_otherText.IsNull());
                // Each middle label is shown only when the button just before it is visible.
                lblMiddleBtn1.SetVisible(btnOtherMultiple.IsVisible());
                btnCancelMultiple.SetVisible(!_cancelText.IsNull());
                lblMiddleBtn2.SetVisible(btnCancelMultiple.IsVisible());
                btnOkMultiple.SetVisible(!_okText.IsNull());
                lblMiddleBtn3.SetVisible(btnOkMultiple.IsVisible());

                btnCancelMultiple.Click -= OnCancelClick;
                btnCancelMultiple.Click += OnCancelClick;
                btnOkMultiple.Click -= OnOkClick;
                btnOkMultiple.Click += OnOkClick;
                btnOtherMultiple.Click -= OnOtherClick;
                btnOtherMultiple.Click += OnOtherClick;
            }

            // On dismiss every handler is detached and the actions are cleared, so a dialog shown
            // again calls nothing until the caller assigns the actions anew.
            SetOnDismissListener(new DialogDismissListener(() =>
            {
                btnCancel.Click -= OnCancelClick;
                btnOk.Click -= OnOkClick;
                btnCancelMultiple.Click -= OnCancelClick;
                btnOkMultiple.Click -= OnOkClick;
                btnOtherMultiple.Click -= OnOtherClick;

                OkClick = null;
                CancelClick = null;
                OtherClick = null;
            }));
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Handlers detached on dismiss are attached again each time the dialog is shown.
            if (_otherText.IsNull())
            {
                AttachClick(Resource.Id.btnCancel, OnCancelClick);
                AttachClick(Resource.Id.btnOk, OnOkClick);
            }
            else
            {
                AttachClick(Resource.Id.btnCancelMultiple, OnCancelClick);
                AttachClick(Resource.Id.btnOkMultiple, OnOkClick);
                AttachClick(Resource.Id.btnOtherMultiple, OnOtherClick);
            }
        }

        /// <summary>
        /// Looks the button up again because the views found in OnCreate are locals. The
        /// remove-then-add pair keeps a single subscription even when OnCreate has already attached
        /// the handler.
        /// </summary>
        void AttachClick(int id, EventHandler handler)
        {
            var button = FindViewById<Button>(id);
            button.Click -= handler;
            button.Click += handler;
        }

        /// <summary>
        /// The action runs before Dismiss; Dismiss then triggers the listener that clears the
        /// actions.
        /// </summary>
        void OnOkClick(object sender, EventArgs e)
        {
            OkClick?.Invoke();
            Dismiss();
        }

        void OnCancelClick(object sender, EventArgs e)
        {
            CancelClick?.Invoke();
            Dismiss();
        }

        void OnOtherClick(object sender, EventArgs e)
        {
            OtherClick?.Invoke();
            Dismiss();
        }

        /// <summary>
        /// A back press only reports cancel, and only when a cancel label exists; this override
        /// does not dismiss the dialog.
        /// </summary>
        protected override void OnBackNotAllowed()
        {
            if (_cancelText.IsNotNull())
                CancelClick?.Invoke();
        }
    }
}
