/*
 * A popup that lets the user choose how many bonus points to spend. The constructor computes the
 * balance, the current sum, the maximum and the rounded sum once. OnCreate builds the view, shows
 * those values, and wires two rows that only fill the edit field. OK reads the field, parses it,
 * clamps it to between 0 and the maximum, passes the result to OkClick and closes the dialog. The
 * dismiss listener unhooks the button handlers and clears OkClick.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs.Abstractions;
using Localization = DeliveryMobile.AppLocalization.OrderCheckoutPayForm;

namespace DeliveryMobile.Dialogs
{
    /// <summary>
    /// Изменение суммы списания бонусов. Сумма не больше доступной к списанию и не больше суммы к
    /// оплате. Предлагаются полная сумма и сумма, после списания которой остаток к оплате кратен
    /// единице округления. OkClick получает выбранную сумму.
    /// </summary>
    public class PopupBonusSumChangeDialog : SafeDialog
    {
        /// <summary>
        /// The caller sets OkClick before showing the dialog. It is cleared when the dialog is
        /// dismissed, so it must be set again for each new dialog.
        /// </summary>
        public Action<decimal> OkClick;

        readonly string _title;
        /// <summary>
        /// These values are fixed in the constructor and are not recomputed when the view is built.
        /// </summary>
        readonly decimal _maxSum, _roundSum, _balance, _sum;
        readonly float _density;

        /// <summary>
        /// eSum is assigned only in OnCreate, and the OK handler reads it, so OK works only after
        /// the view has been built.
        /// </summary>
        EditText eSum;

        /// <summary>
        /// programType - тип бонусной программы кошелька (на выбор сумм не влияет).
        /// </summary>
        public PopupBonusSumChangeDialog(object context, string title, int programType, decimal availableSum, decimal amountToPay,
            OrderCheckoutPayForm.BonusPayment bonusPayment, decimal roundSumUnit) : base((Context)context)
        {
            _title = title;
            // Without a bonusPayment, the balance shown is availableSum and the field starts at 0.
            _balance = bonusPayment?.Balance ?? availableSum;
            _sum = bonusPayment?.Sum ?? 0;
            // The maximum is the smaller of the available sum and the amount to pay, and never
            // below zero. For example, 300 available with 200 to pay gives 200, and a negative
            // value gives 0.
            _maxSum = Math.Max(0, Math.Min(availableSum, amountToPay));

            // Остаток к оплате округляем вверх до единицы округления, списываем разницу.
            // Пример: к оплате 950, доступно 300, единица 100: остаток 650 -> 700, списать 250.
            if (roundSumUnit > 0)
            {
                var rest = Math.Ceiling((amountToPay - _maxSum) / roundSumUnit) * roundSumUnit;
                // The result is clamped at zero. Example: 950 to pay, 30 available, unit 100: 920
                // rounds up to 1000, 950 - 1000 = -50, which becomes 0, so the round row is
                // hidden.
                _roundSum = Math.Max(0, amountToPay - rest);
            }
            else
                _roundSum = _maxSum;

            // Density converts dp to pixels for the 20dp corner radius. It falls back to 1 when
            // the metrics are not available.
            _density = ((Context)context).Resources?.DisplayMetrics?.Density ?? 1f;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without a window, nothing is built and eSum stays null.
            if (Window == null) return;

            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.popup_bonus_sum_change_dialog);

            Window.SetGravity(GravityFlags.Center);
            Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            Window.AddFlags(WindowManagerFlags.DimBehind);
            Window.SetDimAmount(0.25f);

            // Each view is required. A layout missing any of these ids throws here instead of
            // failing later.
            var main = FindViewById<LinearLayout>(Resource.Id.layoutMain) ?? throw new NullReferenceException();
            var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            var lblBalance = FindViewById<TextView>(Resource.Id.lblBalance) ?? throw new NullReferenceException();
            eSum = FindViewById<EditText>(Resource.Id.eSum) ?? throw new NullReferenceException();
            var vFullSum = FindViewById<LinearLayout>(Resource.Id.vFullSum) ?? throw new NullReferenceException();
            var lblFullSumTitle = FindViewById<TextView>(Resource.Id.lblFullSumTitle) ?? throw new NullReferenceException();
            var lblFullSumDetail = FindViewById<TextView>(Resource.Id.lblFullSumDetail) ?? throw new NullReferenceException();
            var vRoundSum = FindViewById<LinearLayout>(Resource.Id.vRoundSum) ?? throw new NullReferenceException();
            var lblRoundSumTitle = FindViewById<TextView>(Resource.Id.lblRoundSumTitle) ?? throw new NullReferenceException();
            var lblRoundSumDetail = FindViewById<TextView>(Resource.Id.lblRoundSumDetail) ?? throw new NullReferenceException();
            var btnCancel = FindViewById<Button>(Resource.Id.btnCancel) ?? throw new NullReferenceException();
            var btnOk = FindViewById<Button>(Resource.Id.btnOk) ?? throw new NullReferenceException();

            main.Background = Util.GetCornerRadiusShape(AppColor.PopupBG, 20 * _density);
            main.ClipToOutline = true;

            Util.SetTextFontBold(lblTitle, lblFullSumTitle, lblRoundSumTitle);
            Util.SetTextFont(lblBalance, eSum, lblFullSumDetail, lblRoundSumDetail, btnCancel, btnOk);

            lblTitle.Text = _title;
            lblBalance.Text = Localization.lblBalance.ToFormat(_balance.ToCurrencyStr());
            eSum.Hint = Localization.eSumHint;
            // The field starts at the current bonus sum, for example 150.50 shown as "150.5".
            eSum.Text = SumText(_sum);

            lblFullSumTitle.Text = Localization.lblFullSumTitle + " " + _maxSum.ToCurrencyStr();
            lblFullSumDetail.Text = Localization.lblFullSumDetail;
            lblRoundSumTitle.Text = Localization.lblRoundSumTitle;
            lblRoundSumDetail.Text = Localization.lblRoundSumDetail.ToFormat(_roundSum.ToCurrencyStr());
            // Округление предлагаем, только если оно даёт другую, ненулевую сумму
            vRoundSum.SetVisible(_roundSum > 0 && _roundSum != _maxSum);

            // Tapping a row only fills the field. The value is taken only when OK is pressed, and
            // there it is clamped again.
            vFullSum.SetAlphaOnClick(() => eSum.Text = SumText(_maxSum));
            vRoundSum.SetAlphaOnClick(() => eSum.Text = SumText(_roundSum));

            btnCancel.Text = "Отмена";
            btnOk.Text = "OK";
            // Unsubscribing before subscribing keeps exactly one handler attached if OnCreate runs
            // more than once.
            btnCancel.Click -= OnCancelClick;
            btnCancel.Click += OnCancelClick;
            btnOk.Click -= OnOkClick;
            btnOk.Click += OnOkClick;

            SetOnDismissListener(new DeliveryMobile.Listeners.DialogDismissListener(() =>
            {
                btnCancel.Click -= OnCancelClick;
                btnOk.Click -= OnOkClick;
                OkClick = null;
            }));
        }

        /// <summary>
        /// Uses the invariant culture, so the separator is always a dot and at most two decimals
        /// are shown. For example, 123.456 becomes "123.46" and 200 becomes "200".
        /// </summary>
        static string SumText(decimal sum) => sum.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// Введённая сумма (запятая или точка) ограничивается нулём и максимумом; нечисло - ноль.
        /// </summary>
        void OnOkClick(object sender, EventArgs e)
        {
            // Commas become dots before parsing, so "12,5" reads as 12.5, but "1,000" becomes
            // "1.000", which reads as 1. If parsing fails, sum stays 0.
            decimal.TryParse((eSum.Text ?? string.Empty).Replace(',', '.').Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out var sum);
            // Clamping happens here. With a maximum of 250, an entry of "999" returns 250 and "-5"
            // returns 0.
            OkClick?.Invoke(Math.Min(Math.Max(sum, 0), _maxSum));
            Dismiss();
        }

        void OnCancelClick(object sender, EventArgs e)
        {
            Dismiss();
        }

        protected override void OnBackNotAllowed()
        {
        }
    }
}
