// Stands in for the Braintree Android libraries beside the Drop-in binding (ComBraintreepaymentsApiDropin): BraintreeFragment,
// the models (Configuration, PaymentMethodNonce, GooglePaymentRequest) and the Drop-in's result, activity
// and payment method types. The Drop-in activity takes no payment: it answers Result.Canceled (the customer
// backed out) unless a test's own call to DropInActivity.PayWith set the next answer; a request without
// a client token gets the error answer.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;

namespace Com.Braintreepayments.Api
{
    [Register("com/braintreepayments/api/BraintreeFragment", DoNotGenerateAcw = true)]
    public class BraintreeFragment : Java.Lang.Object
    {
        protected BraintreeFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Com.Braintreepayments.Api.Models
{
    [Register("com/braintreepayments/api/models/Configuration", DoNotGenerateAcw = true)]
    public class Configuration : Java.Lang.Object
    {
        protected Configuration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("com/braintreepayments/api/models/PaymentMethodNonce", DoNotGenerateAcw = true)]
    public class PaymentMethodNonce : Java.Lang.Object, IParcelable
    {
        internal PaymentMethodNonce(string nonce) { Nonce = nonce; }
        protected PaymentMethodNonce(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Nonce { get; }

        public int DescribeContents() => 0;
        /// <summary>
        /// Writes nothing into the parcel, unlike the Braintree class, which writes the nonce and
        /// its other fields.
        /// </summary>
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags) { }
    }

    [Register("com/braintreepayments/api/models/GooglePaymentRequest", DoNotGenerateAcw = true)]
    public class GooglePaymentRequest : Java.Lang.Object, IParcelable
    {
        public GooglePaymentRequest() { }
        protected GooglePaymentRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal Android.Gms.Wallet.TransactionInfo TransactionInfo { get; private set; }
        internal bool AllowPrepaidCards { get; private set; } = true;

        public GooglePaymentRequest InvokeTransactionInfo(Android.Gms.Wallet.TransactionInfo transactionInfo)
        {
            TransactionInfo = transactionInfo;
            return this;
        }

        public GooglePaymentRequest InvokeAllowPrepaidCards(bool allowPrepaidCards)
        {
            AllowPrepaidCards = allowPrepaidCards;
            return this;
        }

        public int DescribeContents() => 0;
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags) { }
    }
}

namespace Com.Braintreepayments.Api.Dropin.Utils
{
    [Register("com/braintreepayments/api/dropin/utils/PaymentMethodType", DoNotGenerateAcw = true)]
    public sealed class PaymentMethodType : Java.Lang.Object
    {
        PaymentMethodType(string name) { Name = name; }
        internal string Name { get; }

        /// <summary>
        /// Only these two of the Braintree enum's card and wallet types exist here.
        /// </summary>
        public static PaymentMethodType GooglePayment { get; } = new PaymentMethodType("GOOGLE_PAYMENT");
        public static PaymentMethodType Visa { get; } = new PaymentMethodType("VISA");

        public override string ToString() => Name;
    }
}

namespace Com.Braintreepayments.Api.Dropin
{
    [Register("com/braintreepayments/api/dropin/DropInResult", DoNotGenerateAcw = true)]
    public class DropInResult : Java.Lang.Object, IParcelable
    {
        public const string ExtraDropInResult = "com.braintreepayments.api.dropin.EXTRA_DROP_IN_RESULT";

        internal DropInResult(Models.PaymentMethodNonce nonce, Utils.PaymentMethodType type)
        {
            PaymentMethodNonce = nonce;
            PaymentMethodType = type;
        }

        public Models.PaymentMethodNonce PaymentMethodNonce { get; }
        public Utils.PaymentMethodType PaymentMethodType { get; }

        public int DescribeContents() => 0;
        /// <summary>
        /// Writes nothing into the parcel, while the Braintree result writes its payment method
        /// type and nonce.
        /// </summary>
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags) { }
    }

    [Register("com/braintreepayments/api/dropin/DropInActivity", DoNotGenerateAcw = true)]
    public class DropInActivity : AppCompatActivity
    {
        public const string ExtraError = "com.braintreepayments.api.dropin.EXTRA_ERROR";

        static readonly object gate = new object();
        static DropInResult next;

        // A test's own call: the next Drop-in shown returns this payment method instead of being cancelled.
        public static void PayWith(string nonce, Utils.PaymentMethodType type)
        {
            lock (gate)
                next = new DropInResult(new Models.PaymentMethodNonce(nonce), type);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var request = Intent?.GetParcelableExtra(DropInRequestJava.ExtraCheckoutRequest);
            DropInResult answer;
            // The queued answer is taken and cleared before the client token is checked, so a
            // request without a token uses up a PayWith answer and still gets the error result.
            lock (gate)
            {
                answer = next;
                next = null;
            }
            if (string.IsNullOrEmpty(DropInRequestJava.ClientTokenOf(request)))
                SetResult(Result.FirstUser, new Intent().PutExtra(ExtraError, new Java.Lang.Exception("com.braintreepayments.api.exceptions.InvalidArgumentException: A client token or tokenization key must be specified in the DropInRequest")));
            else if (answer == null)
                SetResult(Result.Canceled);
            else
                SetResult(Result.Ok, new Intent().PutExtra(DropInResult.ExtraDropInResult, answer));
            Finish();
        }
    }
}

namespace Android.Gms.Wallet
{
    [Register("com/google/android/gms/wallet/Cart", DoNotGenerateAcw = true)]
    public sealed class Cart : Java.Lang.Object
    {
        Cart(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public static class WalletConstants
    {
        public const int TotalPriceStatusNotCurrentlyKnown = 1;
        public const int TotalPriceStatusEstimated = 2;
        public const int TotalPriceStatusFinal = 3;
    }

    [Register("com/google/android/gms/wallet/TransactionInfo", DoNotGenerateAcw = true)]
    public sealed class TransactionInfo : Java.Lang.Object
    {
        TransactionInfo() { }

        internal string TotalPrice { get; private set; }
        internal int TotalPriceStatus { get; private set; }
        internal string CurrencyCode { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            readonly TransactionInfo info = new TransactionInfo();

            public Builder SetTotalPrice(string totalPrice)
            {
                info.TotalPrice = totalPrice;
                return this;
            }

            public Builder SetTotalPriceStatus(int status)
            {
                info.TotalPriceStatus = status;
                return this;
            }

            public Builder SetCurrencyCode(string currencyCode)
            {
                info.CurrencyCode = currencyCode;
                return this;
            }

            public TransactionInfo Build() => info;
        }
    }
}
