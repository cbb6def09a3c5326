/*
 * Defines the Android test collection and checks the Drop-in flow: a PayingActivity starts the
 * request for a result and records what comes back. With no payment set up, the result is
 * Canceled; after DropInActivity.PayWith, it is Ok and carries that nonce.
 */
using Android.App;
using Android.Content;
using Android.Gms.Wallet;
using AndroidStandIn;
using Com.Braintreepayments.Api.Dropin;
using Com.Braintreepayments.Api.Dropin.Utils;
using Com.Braintreepayments.Api.Models;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>
    /// Classes in this collection never run in parallel with each other, since all of them drive
    /// the one static AndroidHost.
    /// </summary>
    [CollectionDefinition("Android", DisableParallelization = true)]
    public class AndroidCollection
    {
    }

    /// <summary>The Drop-in request the membership screens build (the ComBraintreepaymentsApiDropin binding) and the payment it brings back.</summary>
    [Collection("Android")]
    public class DropInTests
    {
        sealed class PayingActivity : Activity
        {
            /// <summary>
            /// Stays null until OnActivityResult runs, which is what Pay waits for.
            /// </summary>
            public Result? Answer;
            public Intent Data;

            protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
            {
                Answer = resultCode;
                Data = data;
            }
        }

        static PayingActivity Pay()
        {
            var screen = new PayingActivity();
            AndroidHost.Invoke(() =>
            {
                var googlePayment = new GooglePaymentRequest().InvokeTransactionInfo(TransactionInfo.NewBuilder()
                    .SetTotalPrice("19.99").SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal).SetCurrencyCode("USD").Build());
                // PayPal and Venmo are turned off, leaving the Google payment request set on the
                // next line, for a final total of 19.99 USD.
                var request = new DropInRequest().ClientToken("client-token").DisablePayPal().DisableVenmo();
                request.InvokeGooglePaymentRequest(googlePayment);
                screen.StartActivityForResult(request.GetIntent(screen), 1);
            });
            Assert.True(AndroidHost.WaitUntil(() => screen.Answer != null));
            return screen;
        }

        [Fact]
        public void DropInIsCancelledUnlessATestPays()
        {
            Assert.Equal(Result.Canceled, Pay().Answer);

            DropInActivity.PayWith("nonce-from-test", PaymentMethodType.GooglePayment);
            var paid = Pay();
            Assert.Equal(Result.Ok, paid.Answer);
            var result = (DropInResult)paid.Data.GetParcelableExtra(DropInResult.ExtraDropInResult);
            Assert.Equal("nonce-from-test", result.PaymentMethodNonce.Nonce);
        }
    }
}
