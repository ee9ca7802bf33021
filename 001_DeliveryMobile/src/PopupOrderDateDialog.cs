/*
 * Shows a centred, dimmed date picker dialog that returns the picked day through OnOk, keeping the
 * hour and minute of the starting DateTime. Callers construct it, optionally set MinDate, MaxDate
 * and SetCancelable, subscribe to OnOk and OnClear, and then show it. The bounds and the Clear
 * button's visibility are read only in OnCreate, so they must be in place before the dialog is
 * first shown. The MinValue and MaxValue defaults of the bound fields mean that no limit is
 * applied.
 */
using DeliveryMobile.Extensions;
using System;


namespace DeliveryMobile
{
    public class PopupOrderDateDialog : Android.App.Dialog
    {
        public delegate void eOnOk(DateTime dateTime);
        public event eOnOk OnOk;

        public delegate void eOnClear();
        public event eOnClear OnClear;

        private readonly string cancelText;
        private readonly string clearText;
        private readonly DateTime dateTime;
        /// <summary>
        /// The DateTime.MinValue and DateTime.MaxValue defaults act as "no bound"; OnCreate skips a
        /// limit still at its default.
        /// </summary>
        private DateTime minDate = DateTime.MinValue;
        private DateTime maxDate = DateTime.MaxValue;
        private bool isCancelable = true;

        public PopupOrderDateDialog(Android.Content.Context context, string cancelText, string clearText, DateTime dateTime) : base(context, AppConfig.AppThemeLight ? Resource.Style.DialogTheme : Resource.Style.DialogThemeDark)
        {
            this.cancelText = cancelText;
            this.clearText = clearText;
            this.dateTime = dateTime;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.OrderDateDialog);
            Window.SetGravity(Android.Views.GravityFlags.Center);
            SetCanceledOnTouchOutside(isCancelable);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(Android.Views.WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            var datePicker = FindViewById<Android.Widget.DatePicker>(Resource.Id.datePicker);
            var buttonCancel = FindViewById<Android.Widget.Button>(Resource.Id.ButtonCancel);
            var buttonOk = FindViewById<Android.Widget.Button>(Resource.Id.ButtonOk);
            var buttonClear = FindViewById<Android.Widget.Button>(Resource.Id.ButtonClear);
            // This check runs only once, in OnCreate. Subscribing to OnClear after the first show
            // does not reveal the Clear button.
            buttonClear.SetVisible(clearText.IsNotNull() && OnClear != null);

            Util.SetTextFont(buttonOk, buttonCancel, buttonClear);
            // cancelText must be non-null, because ToUpper is called on it directly. clearText may
            // be null.
            buttonCancel.Text = cancelText.ToUpper();
            buttonClear.Text = clearText?.ToUpper();

            // The starting day is set before the bounds are applied.
            datePicker.DateTime = dateTime;

            // DatePicker bounds take milliseconds since the Unix base. For example, a minDate one
            // day after the base converts to 86,400,000. The subtraction ignores DateTime.Kind.
            var unixBaseTime = new DateTime(1970, 1, 1);
            if (minDate > DateTime.MinValue)
            {
                long maxTmp = Convert.ToInt64(((minDate - unixBaseTime).TotalMilliseconds));
                datePicker.MinDate = maxTmp;
            }

            if (maxDate < DateTime.MaxValue)
            {
                long maxTmp = Convert.ToInt64(((maxDate - unixBaseTime).TotalMilliseconds));
                datePicker.MaxDate = maxTmp;
            }

            buttonOk.Click += (sender, e) =>
            {
                // Uses the picked calendar day and re-applies the original dateTime's hour and
                // minute, dropping seconds. So picking another day after starting at 09:15 yields
                // that day at 09:15:00.
                OnOk?.Invoke(datePicker.DateTime.Date.AddHours(dateTime.Hour).AddMinutes(dateTime.Minute));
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
        /// Swallows the back key while the dialog is not cancelable. Otherwise it falls through to
        /// the normal dialog handling.
        /// </summary>
        public override void OnBackPressed()
        {
            if (isCancelable == false)
                return;

            base.OnBackPressed();
        }

        /// <summary>
        /// Can be called before or after showing. The touch-outside setting applies at once, and
        /// OnBackPressed reads the field each time.
        /// </summary>
        public void SetCancelable(bool isCancelable)
        {
            this.isCancelable = isCancelable;
            SetCanceledOnTouchOutside(isCancelable);
        }

        /// <summary>
        /// Must be set before the dialog is first shown, because OnCreate copies it into the picker
        /// only once.
        /// </summary>
        public DateTime MinDate
        {
            get { return minDate; }
            set { minDate = value; }
        }

        /// <summary>
        /// Must be set before the dialog is first shown. Leaving it at DateTime.MaxValue means no
        /// upper limit is set.
        /// </summary>
        public DateTime MaxDate
        {
            get { return maxDate; }
            set { maxDate = value; }
        }
    }
}
