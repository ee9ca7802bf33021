/*
 * A wait dialog that covers the whole screen with a dimmed, transparent window, an animated image,
 * an optional title and message, and an optional cancel button. The constructor stores the texts
 * and turns off cancelling by back press or outside touch. OnCreate builds the views and keeps the
 * labels and the button in fields, so SetTitle, SetMessage and SetCancelButtonVisible can update
 * them while the dialog is shown. Calls to those setters before OnCreate has run do nothing.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using DeliveryMobile.Extensions;
using static DeliveryMobile.Extensions.ImageViewExtensions;
using static DeliveryMobile.Extensions.ViewExtensions;
using DeliveryMobile.Dialogs.Abstractions;

namespace DeliveryMobile.Dialogs.PopupWait
{
    public class PopupWaitDialog : SafeDialog
    {
        readonly string _title, _message;
        readonly bool _isCancelButton;

        /// <summary>
        /// Called after the cancel button dismisses the dialog; Hide does not call it.
        /// </summary>
        public System.Action OnCancel;
        TextView _lblTitle, _lblMessage;
        Button _btnCancel;

        public PopupWaitDialog(object context, string title = "", string message = "", bool isCancelButton = false) : base((Context)context)
        {
            _title = title;
            _message = message;
            // The isCancelButton argument sets the initial button visibility;
            // SetCancelButtonVisible can change it after OnCreate.
            _isCancelButton = isCancelButton;

            // Back presses and touches outside the dialog do not cancel it.
            SetCancelable(false);
        }

        public void Hide()
        {
            this.Dismiss();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Window == null) return;

            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.custom_dialog_popup_wait);

            // Drawing behind transparent system bars, together with the edge-to-edge setup below,
            // lets the MatchParent window and its dim cover the full screen.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(Android.Graphics.Color.Transparent);
            Window.SetNavigationBarColor(Android.Graphics.Color.Transparent);

            // Android 11 and later use WindowCompat; older versions fall back to the legacy layout
            // flags for the same edge-to-edge result.
            if (System.OperatingSystem.IsAndroidVersionAtLeast(11))
            {
                WindowCompat.SetDecorFitsSystemWindows(Window, false);
            }
            else
            {
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen);
            }

            Window.SetGravity(GravityFlags.Center);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            _lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new System.NullReferenceException();
            _lblMessage = FindViewById<TextView>(Resource.Id.lblMessage) ?? throw new System.NullReferenceException();

            ImageView animationImageView = FindViewById<ImageView>(Resource.Id.animationImageView) ?? throw new System.NullReferenceException();

            _btnCancel = FindViewById<Button>(Resource.Id.btnCancel) ?? throw new System.NullReferenceException();

            Util.SetTextFontBold(_lblTitle);
            Util.SetTextFont(_lblMessage);
            Util.SetTextFont(_btnCancel);

            _lblTitle.Text = _title;
            _lblMessage.Text = _message;

            _lblTitle.SetVisible(!_title.IsNull());
            _lblMessage.SetVisible(!_message.IsNull());

            animationImageView.SetColor(AppColor.FormText);
            animationImageView.StartProgressBar();

            _btnCancel.SetVisible(_isCancelButton);

            // Dismiss runs first, so OnCancel runs while the dialog is already closing.
            _btnCancel.Click += (_, _) =>
            {
                Dismiss();
                OnCancel?.Invoke();
            };
        }

        /// <summary>
        /// Does nothing until OnCreate has set the label.
        /// </summary>
        public void SetTitle(string title)
        {
            if (_lblTitle != null)
                ViewExtensions.SetText(_lblTitle, title);
        }

        public void SetMessage(string message)
        {
            if (_lblMessage != null)
                ViewExtensions.SetText(_lblMessage, message);
        }

        public void SetCancelButtonVisible(bool isCancelButton)
        {
            _btnCancel?.SetVisible(isCancelButton);
        }

        protected override void OnBackNotAllowed()
        {
            // do nothing
        }
    }
}
