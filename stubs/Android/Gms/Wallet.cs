// Stand-in of Google Pay (Android.Gms.Wallet; no Android runs here). Google Pay is billing: the
// stand-in is never ready to pay and a payment request never succeeds (it ends in ResultError).
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;

namespace Android.Gms.Wallet
{
    public static class WalletConstants
    {
        public const int EnvironmentProduction = 1;
        public const int EnvironmentTest = 3;
        public const int PaymentMethodCard = 1;
        public const int PaymentMethodTokenizedCard = 2;
        public const int CardNetworkVisa = 5;
        public const int CardNetworkMastercard = 4;
        public const int PaymentMethodTokenizationTypePaymentGateway = 1;
        public const int TotalPriceStatusFinal = 3;
    }

    public sealed class WalletClass
    {
        public static PaymentsClient GetPaymentsClient(Activity activity, WalletOptions options) => new PaymentsClient(activity, options);

        public sealed class WalletOptions : Java.Lang.Object
        {
            public int Environment { get; private set; }

            public sealed class Builder : Java.Lang.Object
            {
                readonly WalletOptions _options = new WalletOptions();
                public Builder SetEnvironment(int environment) { _options.Environment = environment; return this; }
                public WalletOptions Build() => _options;
            }
        }
    }

    public class PaymentsClient : Java.Lang.Object
    {
        /// <summary>
        /// The activity and options are ignored in this stub, unlike Android, whose client uses the
        /// options' environment (test or production) for its requests.
        /// </summary>
        internal PaymentsClient(Activity activity, WalletClass.WalletOptions options) { }

        // No card is set up in Google Pay on the stand-in device.
        public System.Threading.Tasks.Task<Java.Lang.Boolean> IsReadyToPayAsync(IsReadyToPayRequest request)
            => System.Threading.Tasks.Task.FromResult(new Java.Lang.Boolean(false));

        /// <summary>
        /// The request is not looked at and no payment sheet is shown, unlike Android, which shows
        /// the Google Pay sheet and completes the task with the user's choice.
        /// </summary>
        public Android.Gms.Tasks.Task LoadPaymentData(PaymentDataRequest request)
            => Android.Gms.Tasks.Tasks.ForException(new ApiException(new Statuses(InternalError, "Google Pay is not available on this device")));

        internal const int InternalError = 8;
    }

    public static class AutoResolveHelper
    {
        public const int ResultError = 1;
        const string StatusCodeExtra = "com.google.android.gms.common.api.AutoResolveHelper.status";
        const string StatusMessageExtra = "com.google.android.gms.common.api.AutoResolveHelper.statusMessage";

        // Hands the task's outcome to the activity's OnActivityResult on the UI loop: Ok with the
        // payment data, or ResultError with the failure's status in the intent.
        public static void ResolveTask(Android.Gms.Tasks.Task task, Activity activity, int requestCode)
        {
            task.AddOnCompleteListener(new CompleteListener(t =>
            {
                var data = new Intent();
                Result result;
                if (t.IsSuccessful)
                {
                    result = Result.Ok;
                    // Only the token string goes into the result intent in this stub, whereas
                    // Android puts the whole PaymentData there, so PaymentData.GetFromIntent can
                    // rebuild nothing but the token.
                    if (t.Result is PaymentData paymentData)
                        data.PutExtra(PaymentData.TokenExtra, paymentData.PaymentMethodToken?.Token);
                }
                else
                {
                    result = (Result)ResultError;
                    var status = (t.Exception as ApiException)?.Status ?? new Statuses(PaymentsClient.InternalError, t.Exception?.Message);
                    data.PutExtra(StatusCodeExtra, status.StatusCode);
                    data.PutExtra(StatusMessageExtra, status.StatusMessage);
                }
                activity.DispatchActivityResult(requestCode, result, data);
            }));
        }

        public static Statuses GetStatusFromIntent(Intent data)
            => data == null ? null : new Statuses(data.GetIntExtra(StatusCodeExtra, PaymentsClient.InternalError), data.GetStringExtra(StatusMessageExtra));

        sealed class CompleteListener : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
        {
            readonly System.Action<Android.Gms.Tasks.Task> _onComplete;
            public CompleteListener(System.Action<Android.Gms.Tasks.Task> onComplete) => _onComplete = onComplete;
            public void OnComplete(Android.Gms.Tasks.Task task) => _onComplete(task);
        }
    }

    public sealed class PaymentData : Java.Lang.Object
    {
        internal const string TokenExtra = "com.google.android.gms.wallet.PaymentData.token";

        public PaymentMethodToken PaymentMethodToken { get; private set; }

        public static PaymentData GetFromIntent(Intent data)
        {
            var token = data?.GetStringExtra(TokenExtra);
            return token == null ? null : new PaymentData { PaymentMethodToken = new PaymentMethodToken(token) };
        }
    }

    public sealed class PaymentMethodToken : Java.Lang.Object
    {
        internal PaymentMethodToken(string token) => Token = token;
        public string Token { get; }
    }

    public sealed class IsReadyToPayRequest : Java.Lang.Object
    {
        readonly List<int> _allowedPaymentMethods = new List<int>();

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly IsReadyToPayRequest _request = new IsReadyToPayRequest();
            public Builder AddAllowedPaymentMethod(int method) { _request._allowedPaymentMethods.Add(method); return this; }
            public IsReadyToPayRequest Build() => _request;
        }
    }

    public sealed class PaymentDataRequest : Java.Lang.Object
    {
        readonly List<int> _allowedPaymentMethods = new List<int>();
        CardRequirements _cardRequirements;
        TransactionInfo _transactionInfo;
        PaymentMethodTokenizationParameters _tokenizationParameters;

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly PaymentDataRequest _request = new PaymentDataRequest();
            public Builder AddAllowedPaymentMethod(int method) { _request._allowedPaymentMethods.Add(method); return this; }
            public Builder SetCardRequirements(CardRequirements req) { _request._cardRequirements = req; return this; }
            public Builder SetTransactionInfo(TransactionInfo info) { _request._transactionInfo = info; return this; }
            public Builder SetPaymentMethodTokenizationParameters(PaymentMethodTokenizationParameters p) { _request._tokenizationParameters = p; return this; }
            public PaymentDataRequest Build() => _request;
        }
    }

    public sealed class CardRequirements : Java.Lang.Object
    {
        readonly List<int> _allowedCardNetworks = new List<int>();

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly CardRequirements _requirements = new CardRequirements();

            public Builder AddAllowedCardNetworks(ICollection<Java.Lang.Integer> networks)
            {
                foreach (var network in networks)
                    _requirements._allowedCardNetworks.Add((int)network);
                return this;
            }

            public CardRequirements Build() => _requirements;
        }
    }

    public sealed class TransactionInfo : Java.Lang.Object
    {
        int _totalPriceStatus;
        string _totalPrice;
        string _currencyCode;

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly TransactionInfo _info = new TransactionInfo();
            public Builder SetTotalPriceStatus(int status) { _info._totalPriceStatus = status; return this; }
            public Builder SetTotalPrice(string price) { _info._totalPrice = price; return this; }
            public Builder SetCurrencyCode(string code) { _info._currencyCode = code; return this; }
            public TransactionInfo Build() => _info;
        }
    }

    public sealed class PaymentMethodTokenizationParameters : Java.Lang.Object
    {
        int _tokenizationType;
        readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly PaymentMethodTokenizationParameters _parameters = new PaymentMethodTokenizationParameters();
            public Builder SetPaymentMethodTokenizationType(int type) { _parameters._tokenizationType = type; return this; }
            public Builder AddParameter(string name, string value) { _parameters._parameters[name] = value; return this; }
            public PaymentMethodTokenizationParameters Build() => _parameters;
        }
    }
}
