/*
 * Shows a membership offer for an event and takes payment through the Braintree Drop-in screen,
 * with Google Pay offered. OnCreate inflates the layout, hooks the join button to launch Drop-in,
 * and binds the other views and two activity properties to the view model. The join handler reads
 * PurchaseClientToken when it is tapped, so the bound token has to be set by then. When Drop-in
 * returns, OnActivityResult puts the payment nonce on the view model and starts its checkout on a
 * background task. PriceSavingTextAttribute rebuilds the styled savings line each time the view
 * model's text changes.
 */
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.ViewModels;
using Com.Braintreepayments.Api.Dropin;
using Com.Braintreepayments.Api.Models;
using Android.Content;
using Android.Gms.Wallet;
using Android.Views;
using Android.Graphics;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.activity_one_slide_left_in, ExitAnimation = Resource.Animation.activity_one_slide_right_out)]
    [Activity(Label = "EventDetailMembershipView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EventDetailMembershipView : MvxAppCompatActivityExtended<EventDetailMembershipViewModel>
    {
        /// <summary>
        /// Identifies the Drop-in launch so OnActivityResult can tell its result apart from any
        /// other activity result.
        /// </summary>
        private static int REQUEST_CODE = 1;
        private TextView priceSavingText;
        string priceSavingTextAttribute;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.view_eventdetailmembership);
            var closeButton = FindViewById<ImageButton>(Resource.Id.closeButton);
            var joinButton = FindViewById<Button>(Resource.Id.joinButton);
            var returnButton = FindViewById<Button>(Resource.Id.returnButton);
            var quatityText = FindViewById<TextView>(Resource.Id.quantityText);
            var priceText = FindViewById<TextView>(Resource.Id.priceText);
            var joinText = FindViewById<TextView>(Resource.Id.joinText);
            // Held in a field because the PriceSavingTextAttribute setter writes to it, and the
            // binding applied later in this method can call that setter.
            priceSavingText = FindViewById<TextView>(Resource.Id.priceSavingText);
            priceSavingText.Text = "";
            var oldPriceText = FindViewById<TextView>(Resource.Id.oldPriceText);
            oldPriceText.Text = "";
            // Strike-through shows the bound Price as the old price next to the no-service-fee
            // price.
            oldPriceText.PaintFlags = PaintFlags.StrikeThruText;
            var noServicePriceText = FindViewById<TextView>(Resource.Id.noServicePriceText);

            joinButton.Click += (a, e) =>
            {
                this.TrackEvent("JoinButtonClicked", null);
                var googlePaymentRequest = new GooglePaymentRequest();
                // The total comes from membershipPrice.ToString() and is marked final, in US
                // dollars, for the Google Pay sheet.
                googlePaymentRequest.InvokeTransactionInfo(TransactionInfo.NewBuilder()
                   .SetTotalPrice(ViewModel.membershipPrice.ToString())
                   .SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal)
                   .SetCurrencyCode("USD")
                   .Build());

                // PayPal and Venmo are turned off. PurchaseClientToken must already hold the token
                // bound from the view model.
                var dropInRequest = new DropInRequest().ClientToken(PurchaseClientToken).DisablePayPal().DisableVenmo();
                googlePaymentRequest.InvokeAllowPrepaidCards(true);
                // The Google Pay request is fully configured before it is attached to the Drop-in
                // request.
                dropInRequest.InvokeGooglePaymentRequest(googlePaymentRequest);
                // The outcome comes back through OnActivityResult carrying REQUEST_CODE.
                StartActivityForResult(dropInRequest.GetIntent(this), REQUEST_CODE);
            };
            var set = this.CreateBindingSet<EventDetailMembershipView, EventDetailMembershipViewModel>();
            set.Bind(closeButton).For("Click").To(vm => vm.CloseCommand);
            set.Bind(joinButton).For(j => j.Text).To(vm => vm.JoinButtonTitle);
            set.Bind(joinButton).For(j => j.Enabled).To(vm => vm.JoinButtonEnabled);
            set.Bind(returnButton).For("Click").To(vm => vm.CloseCommand);
            set.Bind(returnButton).For(r => r.Text).To(vm => vm.DeclineButtonTitle);
            set.Bind(quatityText).For(t => t.Text).To(vm => vm.EventName);
            set.Bind(priceText).For(q => q.Text).To(vm => vm.EventTimeAndLocation);
            set.Bind(joinText).For(q => q.Text).To(vm => vm.QuantityText);
            set.Bind(oldPriceText).For(p => p.Text).To(vm => vm.Price);
            set.Bind(noServicePriceText).For(p => p.Text).To(vm => vm.NoServiceFeePrice);
            // These two bindings target the activity's own properties, so view model changes run
            // PriceSavingTextAttribute's setter and fill PurchaseClientToken.
            set.Bind(this).For(v => v.PriceSavingTextAttribute).To(vm => vm.PriceSavingText);
            set.Bind(this).For(v => v.PurchaseClientToken).To(vm => vm.PurchaseClientToken);
            set.Apply();
        }
        public string PriceSavingTextAttribute
        {
            get { return priceSavingTextAttribute; }
            set
            {
                priceSavingTextAttribute = value;
                // A null or empty value leaves the previous styled text on screen, because the
                // view is only cleared inside this branch.
                if (!string.IsNullOrEmpty(priceSavingTextAttribute))
                {
                    // Splits on single spaces. For example, "Save $5 now" gives three words. "$5"
                    // becomes coral orange, bold and twice the size, and the other words are dark
                    // gray. Every word gets a leading space, so the view shows " Save $5 now".
                    var pricingTexts = priceSavingTextAttribute.Split(' ');
                    var text = new Android.Text.SpannableString("");

                    priceSavingText.Text = "";
                    foreach (var eachText in pricingTexts)
                    {
                        if (eachText.Contains("$"))
                        {
                            var style1 = new Android.Text.SpannableString(" " + eachText);
                            style1.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.coral_orange)), 0, style1.Length(), Android.Text.SpanTypes.Composing);
                            style1.SetSpan(new Android.Text.Style.RelativeSizeSpan(2f), 0, style1.Length(), Android.Text.SpanTypes.Composing);
                            style1.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.Bold), 0, style1.Length(), Android.Text.SpanTypes.Composing);
                             priceSavingText.Append(style1);
                        }
                        else
                        {
                            var style2 = new Android.Text.SpannableString(" " + eachText);
                            style2.SetSpan(new Android.Text.Style.ForegroundColorSpan(Resources.GetColor(Resource.Color.dark_gray)), 0, style2.Length(), Android.Text.SpanTypes.Composing);
                            priceSavingText.Append(style2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Written by the binding and read by the join button handler as the Drop-in client token.
        /// </summary>
        public string PurchaseClientToken { get; set; }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results from any other request code are passed to the base class only.
            if (requestCode == REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    var result = (Com.Braintreepayments.Api.Dropin.DropInResult)data.GetParcelableExtra(DropInResult.ExtraDropInResult);
                    if (result.PaymentMethodType == Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType.GooglePayment)
                    {
                        // Both branches store the nonce and start checkout, whatever the payment
                        // method type.
                        ViewModel.Nonce = result.PaymentMethodNonce.Nonce;
                        // Task.Run moves CheckoutMembership off the UI thread without awaiting it,
                        // so this method returns at once and any exception from checkout is not
                        // observed here.
                        Task.Run(async () => await ViewModel.CheckoutMembership());
                    }
                    else
                    {
                        ViewModel.Nonce = result.PaymentMethodNonce.Nonce;
                        Task.Run(async () => await ViewModel.CheckoutMembership());
                    }
                }
                else if (resultCode == Result.Canceled)
                {
                    // The user backed out of Drop-in. The cancellation is only logged, and the
                    // view model is left as it was.
                    System.Console.WriteLine("Cancelled");
                }
                else
                {
                    // Any result other than Ok or Canceled is treated as a Drop-in failure: the
                    // serialized error is read from the intent and written to the console.
                    var error = data.GetSerializableExtra(DropInActivity.ExtraError);
                    System.Console.WriteLine(error);
                }
            }
        }
    }
}
