/*
 * Shows a centred, dimmed 24-hour time picker dialog and reports the chosen time through events.
 * The caller builds PopupOrderTimeDialog with button texts and a starting DateTime, subscribes to
 * OnOk and optionally OnClear, and then shows it. OnCreate builds the view and wires three
 * buttons; each button raises at most one event and then dismisses the dialog. TimeChangedListener
 * is a separate adapter that turns the Java TimePicker time-changed callback into a C# event.
 */
using Android.Widget;
using DeliveryMobile.Extensions;
using System;


namespace DeliveryMobile
{
    public class PopupOrderTimeDialog : Android.App.Dialog
    {
        public delegate void eOnOk(DateTime dateTime);
        public event eOnOk OnOk;

        public delegate void eOnClear();
        public event eOnClear OnClear;

        private readonly string cancelText;
        private readonly string clearText;
        /// <summary>
        /// Supplies both the picker's starting time and the calendar day that the OK result is
        /// built on.
        /// </summary>
        private readonly DateTime dateTime;
        private bool isCancelable = true;

        /// <summary>
        /// The theme comes from AppConfig.AppThemeLight when the dialog is constructed, so changing
        /// that setting affects only dialogs created afterwards.
        /// </summary>
        public PopupOrderTimeDialog(Android.Content.Context context, string cancelText, string clearText, DateTime dateTime) : base(context, AppConfig.AppThemeLight ? Resource.Style.DialogTheme : Resource.Style.DialogThemeDark)
        {
            this.cancelText = cancelText;
            this.clearText = clearText;
            this.dateTime = dateTime;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.OrderTimeDialog);
            Window.SetGravity(Android.Views.GravityFlags.Center);
            SetCanceledOnTouchOutside(isCancelable);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(Android.Views.WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            var timePicker = FindViewById<Android.Widget.TimePicker>(Resource.Id.TimePicker);
            var buttonCancel = FindViewById<Android.Widget.Button>(Resource.Id.ButtonCancel);
            var buttonOk = FindViewById<Android.Widget.Button>(Resource.Id.ButtonOk);
            var buttonClear = FindViewById<Android.Widget.Button>(Resource.Id.ButtonClear);
            // OnCreate runs when the dialog is first shown, so OnClear must already have a
            // subscriber and clearText must pass IsNotNull by then. Otherwise the Clear button
            // stays hidden.
            buttonClear.SetVisible(clearText.IsNotNull() && OnClear != null);

            timePicker.SetIs24HourView(new Java.Lang.Boolean(true));

            Util.SetTextFont(buttonOk, buttonCancel, buttonClear);
            // cancelText is upper-cased without a null check, so it must not be null. clearText
            // may be null.
            buttonCancel.Text = cancelText.ToUpper();
            buttonClear.Text = clearText?.ToUpper();

            // The picker starts at dateTime passed through RoundTo5Minute, not at dateTime itself.
            var time = dateTime.RoundTo5Minute();

            timePicker.CurrentHour = Java.Lang.Integer.ValueOf(time.Hour);
            timePicker.CurrentMinute = Java.Lang.Integer.ValueOf(time.Minute);

            buttonOk.Click += (sender, e) =>
            {
                // Keeps the day of the original dateTime and replaces only the hour and minute;
                // seconds are dropped. For example, a start of 13:47 and a pick of 18:30 gives the
                // same day at 18:30:00.
                DateTime time = dateTime.Date.AddHours((int)timePicker.CurrentHour).AddMinutes((int)timePicker.CurrentMinute);
                OnOk?.Invoke(time);
                Dismiss();
            };

            buttonCancel.Click += (sender, e) =>
            {
                Dismiss();
            };

            buttonClear.Click += (sender, e) =>
            {
                if (OnClear != null)
                    OnClear();

                Dismiss();
            };

        }

        /// <summary>
        /// This only controls touch-outside dismissal. Unlike PopupOrderDateDialog, this class does
        /// not override OnBackPressed, so isCancelable has no effect on the back key.
        /// </summary>
        public void SetCancelable(bool isCancelable)
        {
            this.isCancelable = isCancelable;
            SetCanceledOnTouchOutside(isCancelable);
        }
    }
    /// <summary>
    /// Forwards each OnTimeChanged callback from the Java listener to TimeChanged, and does nothing
    /// when no handler is attached.
    /// </summary>
    public class TimeChangedListener : Java.Lang.Object, TimePicker.IOnTimeChangedListener
    {
        public delegate void eTimeChanged(TimePicker arg1, int arg2, int arg3);
        public event eTimeChanged TimeChanged;

        public void OnTimeChanged(TimePicker arg1, int arg2, int arg3)
        {
            if (TimeChanged != null)
                TimeChanged(arg1, arg2, arg3);
        }
    }

}
