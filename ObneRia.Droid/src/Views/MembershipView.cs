/*
 * Shows the membership offer and takes payment for it through the Braintree drop-in screen.
 * OnCreate binds the ticket examples, the close and join buttons and the client token to the
 * MembershipViewModel. Tapping join builds a Google Pay and drop-in request from that token and
 * starts the drop-in activity. OnActivityResult hands the returned nonce to the view model and
 * starts checkout, or logs a cancel or an error.
 */
using System;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Com.Braintreepayments.Api.Models;
using Com.Braintreepayments.Api.Dropin;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

using ObneRia.Core.ViewModels;
using Android.Gms.Wallet;
using Android.Graphics;
using Com.Braintreepayments.Api.Dropin.Utils;
using System.Threading.Tasks;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.fadein, ExitAnimation = Resource.Animation.fadeout)]
    [Activity(Label = "MembershipView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MembershipView : MvxAppCompatActivityExtended<MembershipViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before the FindViewById calls below, or they find nothing.
            SetContentView(Resource.Layout.view_membership);
            var closeButton = FindViewById<ImageButton>(Resource.Id.membership_close);
            var joinButton = FindViewById<Button>(Resource.Id.membership_join);
            var membershipTickets = FindViewById<MvxRecyclerViewExtended>(Resource.Id.membership_ticket_examples);
            var mTicketAdapter = new MembershipTicketAdapter(this.BindingContext as IMvxAndroidBindingContext, "MembershipTicketAdapter", false);
            membershipTickets.Adapter = mTicketAdapter;
            joinButton.Click += (a, e) =>
            {
                this.TrackEvent("JoinButtonClicked");
                // The Google Pay option carries a fixed total of 19.99 in USD, marked final, and
                // allows prepaid cards. PayPal and Venmo are turned off on the drop-in request.
                var googlePaymentOption = new GooglePaymentRequest()
                    .InvokeTransactionInfo(
                        TransactionInfo.NewBuilder().
                        SetTotalPrice("19.99").
                        SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal).
                        SetCurrencyCode("USD").
                        Build()
                    );
                // PurchaseClientToken is read when the button is tapped, so it holds whatever
                // value the view model last pushed through the binding made below.
                var dropInRequest = new DropInRequest()
                    .ClientToken(PurchaseClientToken)
                    .DisablePayPal()
                    .DisableVenmo();
                googlePaymentOption.InvokeAllowPrepaidCards(true);
                dropInRequest.InvokeGooglePaymentRequest(googlePaymentOption);
                StartActivityForResult(dropInRequest.GetIntent(this), REQUEST_CODE);
            };
            var set = this.CreateBindingSet<MembershipView, MembershipViewModel>();
            set.Bind(mTicketAdapter).For(a => a.ItemsSource).To(vm => vm.DiscountTicketExamples);
            set.Bind(closeButton).For("Click").To(vm => vm.CloseCommand);
            set.Bind(joinButton).For(b => b.Text).To(vm => vm.JoinButtonTitle);
            set.Bind(joinButton).For(b => b.Enabled).To(vm => vm.JoinButtonEnabled);
            // Copies the view model's token onto this activity's own property, which the join
            // handler reads.
            set.Bind(this).For(v => v.PurchaseClientToken).To(vm => vm.PurchaseClientToken);
            set.Apply();
        }
        /// <summary>
        /// The same code tags the drop-in launch and is checked in OnActivityResult to pick out
        /// that activity's answer.
        /// </summary>
        static int REQUEST_CODE = 1;
        public string PurchaseClientToken { get; set; }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    // The drop-in result carries the chosen payment method and its nonce. Google
                    // Pay and every other method are handled alike.
                    DropInResult result = (DropInResult)data.GetParcelableExtra("com.braintreepayments.api.dropin.EXTRA_DROP_IN_RESULT");
                    if (result.PaymentMethodType == PaymentMethodType.GooglePayment)
                    {
                        this.ViewModel.Nonce = result.PaymentMethodNonce.Nonce;
                        // The nonce must be stored before CheckoutMembership runs. Task.Run starts
                        // checkout off the UI thread, and this callback returns without waiting
                        // for it.
                        Task.Run(async () => await this.ViewModel.CheckoutMembership());
                    }
                    else
                    {
                        this.ViewModel.Nonce = result.PaymentMethodNonce.Nonce;
                        Task.Run(async () => await this.ViewModel.CheckoutMembership());
                    }
                }
                else if (resultCode == Result.Canceled)
                {
                    System.Console.WriteLine("Cancelled");
                    // the user cancelled
                }
                else
                {
                    // Any other result code counts as a failure, and the error that the drop-in
                    // put in the intent is written to the console.
                    var exception = data.GetSerializableExtra("com.braintreepayments.api.dropin.EXTRA_ERROR");
                    System.Console.WriteLine(exception);
                }
            }
        }
    }
}
