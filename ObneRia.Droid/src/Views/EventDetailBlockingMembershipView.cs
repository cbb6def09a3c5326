/*
 * Shows a blocking membership prompt whose text, buttons, image and background come from an
 * ExplanationView published by EventDetailBlockingMembershipViewModel through MvvmCross bindings.
 * OnCreate hides every widget and then binds this activity's properties. Each new explanation
 * reaches the CurrentExplanation setter, which passes its fields to one setter per widget. Each of
 * those setters animates its widget out and back in with the new content. The JoinMembership
 * interaction opens a Braintree Drop-in payment sheet with Google Pay, and OnActivityResult hands
 * the returned nonce to the view model and starts checkout. The animation callbacks read the
 * shared currentExplanation field when they fire, not when they were scheduled.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Gms.Wallet;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics;
using Android.Views;
using Android.Widget;
using Com.Braintreepayments.Api;
using Com.Braintreepayments.Api.Dropin;
using Com.Braintreepayments.Api.Dropin.Utils;
using Com.Braintreepayments.Api.Models;
using ObneRia.Core.ViewModels;
using ObneRia.Core.Models;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using MvvmCross.Binding.Droid.Views;
using System;
using MvvmCross.Platform;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = 2131034122, ExitAnimation = 2131034123)]
    [Activity(Label = "EventDetailBlockingMembershipView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EventDetailBlockingMembershipView : AbstractMembershipInvitationView<EventDetailBlockingMembershipViewModel>
    {
        /// <summary>
        /// Passed to StartActivityForResult in InitPayment and matched in OnActivityResult, so only
        /// the Drop-in activity's result is handled there.
        /// </summary>
        static int REQUEST_CODE = 1;

        private FrameLayout BGView;
        Button primaryButton;
        Button secondaryButton;
        Button declineButton;
        MvxImageView explanationImage;
        TextView primaryTextView;
        TextView secondaryTextView;

        private string primaryText;
        private string secondaryText;
        private string primaryButtonText;
        private string secondaryButtonText;
        private string explanationImageUrl;
        private string declineButtonText;
        private string backgroundColor;

        /// <summary>
        /// Holds the latest explanation from the view model. The widget setters and their delayed
        /// animation callbacks read text and colors from it, so it has to be assigned before those
        /// setters run, which the CurrentExplanation setter does.
        /// </summary>
        private ExplanationView currentExplanation;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.eventDetailBlockingMembershipView);

            // Get fields
            BGView = FindViewById<FrameLayout>(Resource.Id.eventDetailMembershipBGView);
            primaryButton = FindViewById<Button>(Resource.Id.eventDetailMembershipPrimaryButton);
            secondaryButton = FindViewById<Button>(Resource.Id.eventDetailMembershipSecondaryButton);
            primaryTextView = FindViewById<TextView>(Resource.Id.eventDetailMembershipPrimaryTextView);
            secondaryTextView = FindViewById<TextView>(Resource.Id.eventDetailMembershipSecondaryTextView);
            declineButton = FindViewById<Button>(Resource.Id.eventDetailMembershipDeclineButton);
            explanationImage = FindViewById<MvxImageView>(Resource.Id.eventDetailMembershipExplanationImage);

            // Setup initial state
            primaryTextView.Visibility = ViewStates.Invisible;
            primaryTextView.Text = "";

            secondaryTextView.Visibility = ViewStates.Invisible;
            secondaryTextView.Text = "";

            primaryButton.Text = "";
            primaryButton.Visibility = ViewStates.Invisible;

            secondaryButton.Text = "";
            secondaryButton.Visibility = ViewStates.Invisible;

            declineButton.Text = "";
            declineButton.Visibility = ViewStates.Invisible;

            explanationImage.Visibility = ViewStates.Invisible;

            // Setup data bindings
            var set = this.CreateBindingSet<EventDetailBlockingMembershipView, EventDetailBlockingMembershipViewModel>();

            // OneWay: explanations flow only from the view model into CurrentExplanation, which
            // spreads them to the widget setters.
            set.Bind(this).For(v => v.CurrentExplanation).To(vm => vm.CurrentExplanation).OneWay();
            set.Bind(primaryButton).For("Click").To(vm => vm.ButtonPrimaryCommand);
            set.Bind(secondaryButton).For("Click").To(vm => vm.ButtonSecondaryCommand);
            set.Bind(declineButton).For("Click").To(vm => vm.ButtonDeclineCommand);
            set.Bind(this).For(v => v.PurchaseClientToken).To(vm => vm.PurchaseClientToken);
            set.Bind(this).For(v => v.ReferralLink).To(vm => vm.ReferralLink);
            set.Bind(this).For(v => v.ReferralMessage).To(vm => vm.ReferralMessage);
            set.Bind(this).For(v => v.SentReferralSMS).To(vm => vm.SentReferralSMSCommand);
            set.Bind(this).For(v => v.ShareNumberRequirement).To(vm => vm.ShareNumberRequirement).WithConversion("ShowNumberRequirementsConverter");
            set.Bind(this).For(v => v.AlertCommand).To(vm => vm.AlertCommand);
            set.Bind(this).For(v => v.IsSelectingContact).To(vm => vm.IsSelectingContact).WithConversion("TriggerShareSheetWithLinkConversion");
            // The interaction's Requested event opens the payment sheet. OneWay because the view
            // only listens to it.
            set.Bind(this).For(v => v.JoinMembership).To(vm => vm.JoinMembership).OneWay();
            set.Bind(this).For(v => v.CheckShareOnFacebookStatus).To(vm => vm.CheckShareOnFacebookStatus).OneWay();
            set.Bind(this).For(v => v.SentReferralFacebookCommand).To(vm => vm.SentReferralFacebookCommand);
            set.Bind(this).For(v => v.IsSharingViaFacebook).To(vm => vm.IsSharingViaFacebook).WithConversion("TriggerShareSheetWithLinkConversion");

            // Applying activates the bindings, so bound setters can fire here with the view
            // model's current values. That is why every FindViewById and the initial hiding come
            // before this call.
            set.Apply();
        }

        public string PrimaryText
        {
            get { return primaryText; }
            set
            {
                primaryText = value;

                // Non-empty text swaps the content with a fade and slide. Null or empty text fades
                // the view out and leaves it invisible.
                if (!string.IsNullOrEmpty(primaryText))
                {
                    this.animateFadeOutFadeIn(primaryTextView, 600, 0, () =>
                    {
                        // Reads from currentExplanation when the fade-out ends, not from the value
                        // passed in. If a newer explanation arrives within the 600 ms, the newer
                        // text is shown. This lambda runs in an animator callback, so a ParseColor
                        // exception here is outside the try block in CurrentExplanation.
                        primaryTextView.Text = currentExplanation.PrimaryText;
                        primaryTextView.SetTextColor(Color.ParseColor(currentExplanation.PrimaryTextColor));
                    });
                }
                else this.animateFadeOut(primaryTextView);
            }
        }
        public string SecondaryText
        {
            get { return secondaryText; }
            set
            {
                secondaryText = value;

                if (!string.IsNullOrEmpty(secondaryText))
                {
                    // The 200 ms delay makes the secondary text start fading after the primary
                    // text, which has no delay.
                    this.animateFadeOutFadeIn(secondaryTextView, 600, 200, () =>
                    {
                        secondaryTextView.Text = currentExplanation.SecondaryText;
                        secondaryTextView.SetTextColor(Color.ParseColor(currentExplanation.SecondaryTextColor));
                    });
                }
                else animateFadeOut(secondaryTextView);
            }
        }
        public string PrimaryButtonText
        {
            get { return primaryButtonText; }
            set
            {
                primaryButtonText = value;

                if (!string.IsNullOrEmpty(primaryButtonText))
                {
                    this.animateFadeOutFadeIn(primaryButton, 600, 0, () =>
                    {
                        primaryButton.Text = currentExplanation.PrimaryButtonText;
                        primaryButton.SetTextColor(Color.ParseColor(currentExplanation.PrimaryButtonTextColor));

                        // A colored button gets the rounded drawable tinted with SrcAtop, so only
                        // the drawable's opaque shape takes the color. An empty color gives a
                        // transparent, text-only button.
                        if (!string.IsNullOrEmpty(currentExplanation.PrimaryButtonColor))
                        {
                            primaryButton.Background = ContextCompat.GetDrawable(this, Resource.Drawable.rounded_background);
                            primaryButton.Background.SetColorFilter(Color.ParseColor(currentExplanation.PrimaryButtonColor), PorterDuff.Mode.SrcAtop);
                        }
                        else
                        {
                            primaryButton.Background = null;
                            primaryButton.SetBackgroundColor(Color.Transparent);
                        }
                    });
                }
                else this.animateFadeOut(primaryButton);
            }
        }
        public string SecondaryButtonText
        {
            get { return secondaryButtonText; }
            set
            {
                secondaryButtonText = value;

                // Tests the explanation's SecondaryButtonText rather than the stored value. When
                // set from CurrentExplanation, both come from the same field.
                if (!string.IsNullOrEmpty(currentExplanation.SecondaryButtonText))
                {
                    this.animateFadeOutFadeIn(secondaryButton, 600, 0, () =>
                    {
                        secondaryButton.Text = currentExplanation.SecondaryButtonText;
                        secondaryButton.SetTextColor(Color.ParseColor(currentExplanation.SecondaryButtonTextColor));

                        if (!string.IsNullOrEmpty(currentExplanation.SecondaryButtonColor))
                        {
                            secondaryButton.Background = ContextCompat.GetDrawable(this, Resource.Drawable.rounded_background);
                            secondaryButton.Background.SetColorFilter(Color.ParseColor(currentExplanation.SecondaryButtonColor), PorterDuff.Mode.SrcAtop);
                        }
                        else
                        {
                            secondaryButton.Background = null;
                            secondaryButton.SetBackgroundColor(Color.Transparent);
                        }
                    });
                }
                else this.animateFadeOut(secondaryButton);
            }
        }
        public string ExplanationImageUrl
        {
            get { return explanationImageUrl; }
            set
            {
                explanationImageUrl = value;

                // There is no else branch, so a null or empty URL leaves the current image in
                // place.
                if (!string.IsNullOrEmpty(explanationImageUrl))
                {
                    // A still-invisible image, as on the first explanation, gets a 0 ms fade-out,
                    // so the new image fades in at once over 600 ms. A later explanation takes 600
                    // ms to fade the old image out plus 600 ms to fade the new one in.
                    long imageAlphaDurationAmount = explanationImage.Visibility == ViewStates.Invisible ? 0 : 600;
                    AnimatorSet animationSet = new AnimatorSet();
                    Animator fadeOutAnimation = ObjectAnimator.OfFloat(explanationImage, "Alpha", 1f, 0).SetDuration(imageAlphaDurationAmount);
                    Animator fadeInAnimation = ObjectAnimator.OfFloat(explanationImage, "Alpha", 0, 1).SetDuration(600);

                    animationSet.Play(fadeOutAnimation);
                    animationSet.AddListener(new AnimatorListener(onEnd: (animator) =>
                    {
                        this.explanationImage.Visibility = ViewStates.Visible;
                        // The URL is taken from currentExplanation when the fade-out ends, so the
                        // newest explanation's image is loaded.
                        explanationImage.ImageUrl = this.currentExplanation.ImageUrl;
                        AnimatorSet fadeInAnimationSet = new AnimatorSet();
                        fadeInAnimationSet.Play(fadeInAnimation);
                        fadeInAnimationSet.Start();
                    }));

                    animationSet.Start();
                }
            }
        }
        public string DeclineButtonText
        {
            get { return declineButtonText; }
            set
            {
                declineButtonText = value;
                // Unlike the other widgets, the decline button has no fade-out. It becomes visible
                // at alpha 0 and fades in over 600 ms after a 300 ms delay. Empty text hides it
                // immediately.
                if (!string.IsNullOrEmpty(declineButtonText))
                {
                    declineButton.Visibility = ViewStates.Visible;
                    declineButton.Text = currentExplanation.DeclineButtonText;
                    declineButton.SetTextColor(Color.ParseColor(currentExplanation.DeclineButtonTextColor));

                    declineButton.Alpha = 0;
                    declineButton.Animate().Alpha(1).SetDuration(600).SetStartDelay(300).Start();
                }
                else declineButton.Visibility = ViewStates.Invisible;
            }
        }
        public string BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                // Captures the old color before it is overwritten, so the transition blends from
                // the previous explanation's background. On the first call, old is null and the
                // blend starts from white.
                var oldBackgroundColor = backgroundColor;
                backgroundColor = value;

                // A null or empty color keeps the current background.
                if (!string.IsNullOrEmpty(backgroundColor))
                {
                    ValueAnimator colorTransitionAnimator = ValueAnimator.OfFloat(0, 1);
                    colorTransitionAnimator.SetDuration(300);
                    colorTransitionAnimator.AddUpdateListener(new ValueAnimatorUpdateListener((animator) => {
                        var animatedValue = (float)animator.AnimatedValue;
                        Color previousColor = string.IsNullOrEmpty(oldBackgroundColor) ? Color.White : Color.ParseColor(oldBackgroundColor);
                        // The ratio runs from 0 to 1 over 300 ms. For example, blending white
                        // toward "#000000" at ratio 0.5 gives a mid grey. The target is read from
                        // currentExplanation on every frame.
                        BGView.SetBackgroundColor(new Color(ColorUtils.BlendARGB((int)previousColor, Color.ParseColor(currentExplanation.BackgroundColor), animatedValue)));
                    }));
                    colorTransitionAnimator.Start();
                }
            }
        }

        /// <summary>
        /// Fades the view out while sliding it 40 px left, both over duration after delay. When
        /// that ends, it makes the view visible, runs preFadeInAssignment while alpha is 0, then
        /// fades back in while sliding from +20 px to 0. The fade-in keeps the animator's default
        /// duration, while the slide-in is fixed at 600 ms.
        /// </summary>
        private void animateFadeOutFadeIn(View view, long duration = 600, long delay = 0, Action preFadeInAssignment = null)
        {
            AnimatorSet animationSet = new AnimatorSet();
            Animator fadeOutAnimation = ObjectAnimator.OfFloat(view, "Alpha", 1, 0).SetDuration(duration);
            fadeOutAnimation.StartDelay = delay;

            Animator slideOutAnimation = ObjectAnimator.OfFloat(view, "TranslationX", 0, -40).SetDuration(duration);
            slideOutAnimation.StartDelay = delay;

            ObjectAnimator fadeInAnimation = ObjectAnimator.OfFloat(view, "Alpha", 0, 1);
            Animator slideInAnimation = ObjectAnimator.OfFloat(view, "TranslationX", 20, 0).SetDuration(600);

            animationSet.PlayTogether(fadeOutAnimation, slideOutAnimation);
            animationSet.AddListener(new AnimatorListener(onEnd: (animator) =>
            {
                // Needed because the view may still be Invisible from OnCreate or an earlier
                // fade-out. Alpha is 0 here, so nothing flashes.
                view.Visibility = ViewStates.Visible;

                // Content and colors are swapped here, while the view is fully transparent.
                preFadeInAssignment?.Invoke();
                AnimatorSet fadeInAnimationSet = new AnimatorSet();
                fadeInAnimationSet.PlayTogether(fadeInAnimation, slideInAnimation);
                fadeInAnimationSet.Start();
            }));

            animationSet.Start();
        }
        /// <summary>
        /// Same fade and slide as above, but the view ends Invisible, so it is not drawn and takes
        /// no touches while keeping its layout space.
        /// </summary>
        private void animateFadeOut(View view, long duration = 600, long delay = 0)
        {
            AnimatorSet animationSet = new AnimatorSet();
            Animator fadeOutAnimation = ObjectAnimator.OfFloat(view, "Alpha", 1, 0).SetDuration(duration);
            fadeOutAnimation.StartDelay = delay;

            Animator slideOutAnimation = ObjectAnimator.OfFloat(view, "TranslationX", 0, -40).SetDuration(duration);
            slideOutAnimation.StartDelay = delay;
            animationSet.PlayTogether(fadeOutAnimation, slideOutAnimation);
            animationSet.AddListener(new AnimatorListener(onEnd: (animator) =>
            {
                view.Visibility = ViewStates.Invisible;
            }));

            animationSet.Start();
        }

        public ExplanationView CurrentExplanation
        {
            get { return currentExplanation; }
            set
            {
                currentExplanation = value;
                // A null explanation is ignored and the widgets keep their last content.
                if (currentExplanation != null)
                {
                    // Each setter starts its own animation. The catch only sees exceptions thrown
                    // while a setter runs synchronously, such as ParseColor in DeclineButtonText.
                    // Such an exception is written to the console and skips any setters after it.
                    // Code inside animation callbacks runs later and is not covered.
                    try
                    {
                        this.PrimaryText = currentExplanation.PrimaryText;
                        this.SecondaryText = currentExplanation.SecondaryText;
                        this.PrimaryButtonText = currentExplanation.PrimaryButtonText;
                        this.SecondaryButtonText = currentExplanation.SecondaryButtonText;
                        this.ExplanationImageUrl = currentExplanation.ImageUrl;
                        this.BackgroundColor = currentExplanation.BackgroundColor;
                        this.DeclineButtonText = currentExplanation.DeclineButtonText;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// Set through binding from the view model. InitPayment authorizes the Drop-in request with
        /// it, so it must hold a token before payment starts.
        /// </summary>
        public string PurchaseClientToken { get; set; }

        void OnPaymentRequested (object sender, EventArgs eventArgs)
        {
            InitPayment();
        }

        /// <summary>
        /// The backing field keeps the previous interaction so its handler can be removed when a
        /// new one is bound.
        /// </summary>
        IMvxInteraction joinMembership;
        public IMvxInteraction JoinMembership
        {
            get => joinMembership;
            set
            {
                // Detaches from the old interaction before replacing it, so a replaced interaction
                // no longer opens payment or keeps a reference to this activity.
                if (joinMembership != null)
                    joinMembership.Requested -= OnPaymentRequested;

                joinMembership = value;
                if (joinMembership != null)
                    joinMembership.Requested += OnPaymentRequested;
            }
        }

        public void InitPayment()
        {
            // Builds a Google Pay request with a final total from ViewModel.membershipPrice,
            // converted with ToString, in USD. Prepaid cards are allowed.
            GooglePaymentRequest googlePaymentRequest = new GooglePaymentRequest()
                        .InvokeTransactionInfo(
                            TransactionInfo.NewBuilder()
                            .SetTotalPrice(this.ViewModel.membershipPrice.ToString())
                            .SetTotalPriceStatus(WalletConstants.TotalPriceStatusFinal)
                            .SetCurrencyCode("USD")
                            .Build()
                        )
                        .InvokeAllowPrepaidCards(true);

            // PayPal and Venmo are disabled, so the Drop-in sheet offers the remaining methods,
            // including the Google Pay request attached below.
            DropInRequest dropInRequest = new DropInRequest()
                             .ClientToken(this.PurchaseClientToken)
                             .DisablePayPal()
                             .DisableVenmo();

            dropInRequest.InvokeGooglePaymentRequest(googlePaymentRequest);
            // The Drop-in result comes back through OnActivityResult tagged with REQUEST_CODE.
            StartActivityForResult(dropInRequest.GetIntent(this), REQUEST_CODE);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results for other request codes get only the base handling.
            if (requestCode == REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    // An Ok result carries the DropInResult as a parcelable extra under
                    // ExtraDropInResult.
                    var result = (DropInResult)data.GetParcelableExtra(DropInResult.ExtraDropInResult);
                    // use the result to update your UI and send the payment method nonce to your server
                    if (result.PaymentMethodType == PaymentMethodType.GooglePayment)
                    {
                        // Both payment types are handled the same way: the nonce is stored on the
                        // view model, then CheckoutMembership runs on a thread-pool task. The task
                        // is not awaited, so this method returns at once and checkout failures are
                        // not observed here.
                        ViewModel.Nonce = result.PaymentMethodNonce.Nonce;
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
                    // A cancelled sheet is only logged, and the view model is left unchanged.
                    Console.WriteLine("Cancelled");
                    // the user canceled
                }
                else
                {
                    // Any other result code is treated as an error: the serializable ExtraError is
                    // read and written to the console.
                    var error = data.GetSerializableExtra(DropInActivity.ExtraError);
                    Console.WriteLine(error);
                }
            }
        }
    }
}
