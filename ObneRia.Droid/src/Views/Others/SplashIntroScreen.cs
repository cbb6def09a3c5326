/*
 * Shows startup intro pages supplied by a StartUpViewModel. Each time the bound CurrentView
 * changes, the headline, subtext, two action buttons, image, close button and background colour
 * cross-fade from their old content to the new page's values. Text and button changes go through a
 * shared fade-and-slide helper with staggered delays, so the elements update one after another.
 * The background colour animates from the previous page's colour to the new one. Button taps go
 * back to the view model as commands, and a view-model interaction starts App Center push.
 */
using System;
using System.Linq.Expressions;
using Acr.UserDialogs;
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using Java.Lang;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.CompiledCustomizationClasses;
using ObneRia.Droid.HelperClasses;
using ObneRia.Droid.Views.Others;
using Math = System.Math;
using Type = System.Type;

namespace ObneRia.Droid.Views.Others
{
    /// <summary>
    /// Opens with the fadein_up enter animation and the fadeout exit animation, and is locked to
    /// portrait.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(
        EnterAnimation = Resource.Animation.fadein_up,
        ExitAnimation = Resource.Animation.fadeout)]    
    [Activity(Label = "StartUpView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashIntroScreen : MvxAppCompatActivityExtended<StartUpViewModel>
    {
        /// <summary>
        /// Looked up in OnCreate before the binding set is applied, which matters because the bound
        /// setters below use these views as soon as they run.
        /// </summary>
        private LinearLayout BGView;
        private MvxImageView StartupImage;
        private LabelCustomizable BigText;
        private LabelCustomizable SmallText;
        private UIButtonCustomizable ButtonHighlighted;
        private UIButtonCustomizable ButtonSecondary;
        private UIButtonCustomizable CloseButton;
        /// <summary>
        /// Colour the background animation starts from. It is black until the first page is shown,
        /// then the last page's colour.
        /// </summary>
        private Color previousBgColor { get; set; }
        
        /// <summary>
        /// Finds the layout's views, puts them in an empty, hidden starting state, then binds. The
        /// binding set is applied last so that an initial CurrentView reaching the setter finds
        /// every view already found and blanked.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.viewSplashIntroScreen);

            BGView = FindViewById<LinearLayout>(Resource.Id.bg_view);
            StartupImage = FindViewById<MvxImageView>(Resource.Id.startpage_image);
            BigText = FindViewById<LabelCustomizable>(Resource.Id.startpage_primary_textview);
            SmallText = FindViewById<LabelCustomizable>(Resource.Id.startpage_secondary_textview);
            ButtonHighlighted = FindViewById<UIButtonCustomizable>(Resource.Id.start_highlighted_button);
            ButtonSecondary = FindViewById<UIButtonCustomizable>(Resource.Id.start_secondary_button);
            CloseButton = FindViewById<UIButtonCustomizable>(Resource.Id.start_close_button);

            // Blank text and invisible buttons mean the first page's fade-out pass shows nothing,
            // so its content appears simply to fade in. Invisible, unlike Gone, keeps the buttons'
            // layout space.
            BigText.Text = string.Empty;
            SmallText.Text = string.Empty;
            ButtonHighlighted.Visibility = ViewStates.Invisible;
            ButtonSecondary.Visibility = ViewStates.Invisible;
            CloseButton.Visibility = ViewStates.Invisible;

            previousBgColor = Color.Black;
            
            var set = this.CreateBindingSet<SplashIntroScreen, StartUpViewModel>();

            // One-way, so the page object flows only from the view model, and the CurrentView
            // setter then drives every animation.
            set.Bind(this).For(view => view.CurrentView).To(vm => vm.CurrentView).OneWay();
            // Binds the interaction object so its setter can subscribe to the Requested event.
            set.Bind(this).For(view => view.RequestPushNotification).To(vm => vm.RequestPushNotification);
            // Each button's Click is bound to its command: primary, secondary, and decline for the
            // close button.
            set.Bind(ButtonHighlighted).For("Click").To(vm => vm.ButtonPrimaryCommand);
            set.Bind(ButtonSecondary).For("Click").To(vm => vm.ButtonSecondaryCommand);
            set.Bind(CloseButton).For("Click").To(vm => vm.ButtonDeclineCommand);
            
            set.Apply();
        }

        /// <summary>
        /// Non-empty text cross-fades BigText to the page's styling and text, while null or empty
        /// fades it out and leaves it invisible. The lambda reads CurrentView, not the assigned
        /// value, so it shows whatever CurrentView holds when the fade-out ends.
        /// </summary>
        public string PrimaryText
        {
            get => primaryText;
            set
            {
                primaryText = value;
                if (!string.IsNullOrEmpty(primaryText))
                {
                    animateFadeOutFadeIn(BigText, preFadeInAssignment: () =>
                    {
                        BigText._UI_Text_Size = CurrentView.PrimaryTextSize;
                        BigText._UI_Text_Color = CurrentView.PrimaryTextColor;
                        BigText._UI_Text_Weight = CurrentView.PrimaryTextWeight;
                        BigText._UI_Text_Alignment = CurrentView.PrimaryTextAlignment;
                        BigText.Text = CurrentView.PrimaryText;
                    });
                }
                else
                {
                    animateFadeOut(BigText);
                }
            }
        }

        public string SecondaryText
        {
            get => secondaryText;
            set
            {
                secondaryText = value;
                if (!string.IsNullOrEmpty(secondaryText))
                {
                    // The 200 ms delay starts the subtext after the headline. The buttons follow
                    // at 300 and 400 ms, and the close button also at 300 ms.
                    animateFadeOutFadeIn(SmallText, delay: 200, preFadeInAssignment: () =>
                    {
                        SmallText._UI_Text_Size = CurrentView.SecondaryTextSize;
                        SmallText._UI_Text_Color = CurrentView.SecondaryTextColor;
                        SmallText._UI_Text_Weight = CurrentView.SecondaryTextWeight;
                        SmallText._UI_Text_Alignment = CurrentView.SecondaryTextAlignment;
                        SmallText.Text = CurrentView.SecondaryText;
                    });
                }
                else
                {
                    animateFadeOut(SmallText);
                }
            }
        }

        public string PrimaryButtonText
        {
            get => primaryButtonText;
            set
            {
                primaryButtonText = value;
                if (!string.IsNullOrEmpty(primaryButtonText))
                {
                    animateFadeOutFadeIn(ButtonHighlighted, delay: 300, preFadeInAssignment: () =>
                    {
                        ButtonHighlighted._UI_Text_Color = CurrentView.PrimaryButtonTextColor;
                        ButtonHighlighted._UI_Border_Color = CurrentView.PrimaryButtonBorderColor;
                        ButtonHighlighted._UI_Border_Width = CurrentView.PrimaryButtonBorderWidth;
                        ButtonHighlighted._UI_Background_Color = CurrentView.PrimaryButtonColor;
                        ButtonHighlighted._UI_Corner_Radius = CurrentView.PrimaryButtonCornerRadius;
                        ButtonHighlighted.Text = CurrentView.PrimaryButtonText;
                    });
                }
                else
                {
                    animateFadeOut(ButtonHighlighted);
                }
            }
        }
        public string SecondaryButtonText
        {
            get => secondaryButtonText;
            set
            {
                secondaryButtonText = value;
                if (!string.IsNullOrEmpty(CurrentView.SecondaryButtonText))
                {
                    animateFadeOutFadeIn(ButtonSecondary, delay: 400, preFadeInAssignment: () =>
                    {
                        ButtonSecondary._UI_Text_Color = CurrentView.SecondaryButtonTextColor;
                        ButtonSecondary._UI_Border_Color = CurrentView.SecondaryButtonBorderColor;
                        ButtonSecondary._UI_Border_Width = CurrentView.SecondaryButtonBorderWidth;
                        ButtonSecondary._UI_Background_Color = CurrentView.SecondaryButtonColor;
                        ButtonSecondary._UI_Corner_Radius = CurrentView.SecondaryButtonCornerRadius;
                        ButtonSecondary.Text = CurrentView.SecondaryButtonText;
                    });
                }
                else
                {
                    animateFadeOut(ButtonSecondary);
                }
            }
        }
        /// <summary>
        /// An empty URL leaves the current image untouched. A non-empty one fades the image out,
        /// swaps its ImageUrl from CurrentView, then fades it in over 600 ms.
        /// </summary>
        public string StartupImageUrl
        {
            get => startupImageUrl;
            set
            {
                startupImageUrl = value;
                if (!string.IsNullOrEmpty(startupImageUrl))
                {
                    // A Gone image gets a 0 ms fade-out and goes straight to being shown.
                    // Otherwise the old image fades for 600 ms.
                    long duration = StartupImage.Visibility == ViewStates.Gone ? 0 : 600;
                    ValueAnimator fadeOutAnimation = ValueAnimator.OfObject(new FloatEvaluator(), 1f, 0f);
                    fadeOutAnimation.SetDuration(duration);
                    ValueAnimator fadeInAnimation = ValueAnimator.OfObject(new FloatEvaluator(), 0f, 1f);
                    fadeInAnimation.SetDuration(600);
                    // Alpha is set by hand from each Update event, unboxing the animated float,
                    // rather than through an ObjectAnimator.
                    fadeOutAnimation.Update += (sender, e) =>
                    {
                        StartupImage.Alpha = (float) e.Animation.AnimatedValue;
                    };
                    fadeOutAnimation.AnimationEnd += (sender, e) =>
                    {
                        // Made visible before loading so that an image that was Gone joins the
                        // layout for the fade-in.
                        StartupImage.Visibility = ViewStates.Visible;
                        StartupImage.ImageUrl = CurrentView.ImageUrl;
                        fadeInAnimation.Update += (s, ev) =>
                        {
                            StartupImage.Alpha = (float) ev.Animation.AnimatedValue;
                        };
                        fadeInAnimation.Start();
                    };
                    fadeOutAnimation.Start();
                }
            }
        }

        /// <summary>
        /// Unlike the other elements, an empty value hides the close button at once with Gone, with
        /// no animation, so it stops taking layout space.
        /// </summary>
        public string CloseButtonText
        {
            get => closeButtonText;
            set
            {
                closeButtonText = value;
                if (!string.IsNullOrEmpty(closeButtonText))
                {
                    // Made visible at alpha 0 before the shared helper runs. Its styling, text and
                    // full alpha are applied only once the fade-out pass ends.
                    CloseButton.Visibility = ViewStates.Visible;
                    CloseButton.Alpha = 0f;
                    animateFadeOutFadeIn(CloseButton, delay: 300, preFadeInAssignment: () =>
                    {
                        CloseButton._UI_Text_Color = CurrentView.CloseButtonTextColor;
                        CloseButton.Text = CurrentView.CloseButtonText;
                        CloseButton.Alpha = 1f;
                    });
                }
                else
                {
                    CloseButton.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Shared cross-fade: after the delay, the view fades to transparent while sliding 50 px
        /// left over the duration. On completion it is made visible, receives new content through
        /// preFadeInAssignment, and fades in while sliding from 40 px right back to 0 over 600 ms.
        /// Example: SmallText with delay 200 starts fading at 200 ms, is hidden at 800 ms, and gets
        /// its new text then.
        /// </summary>
        private void animateFadeOutFadeIn(View view, long duration = 600, long delay = 0, Action preFadeInAssignment = null)
        {
            long animationDuration = view.Visibility == ViewStates.Invisible ? 0 : duration;
            Animator fadeOutAnimation = ObjectAnimator.OfFloat(view, "Alpha", 1f, 0f)
                .SetDuration(duration);
            fadeOutAnimation.StartDelay = delay;
            Animator slideOutAnimator = ObjectAnimator.OfFloat(view, "TranslationX", 0, -50)
                .SetDuration(duration);
            slideOutAnimator.StartDelay = delay;
                    
            // No explicit duration is set here, so the fade-in uses the animator default while the
            // slide beside it runs 600 ms.
            ObjectAnimator fadeInAnimation = ObjectAnimator.OfFloat(view, "Alpha", 0f, 1f);
            Animator slideInAnimation = ObjectAnimator.OfFloat(view, "TranslationX", 40, 0)
                .SetDuration(600);


            AnimatorSet fadeOutGroup = new AnimatorSet();
            fadeOutGroup.PlayTogether(fadeOutAnimation, slideOutAnimator);
            // Content is swapped only in the completion handler, so new text never appears while
            // the old text is still fading.
            fadeOutGroup.AnimationEnd += GroupOnAnimationEnd;
            fadeOutGroup.Start();

            // A local function that captures this call's view, assignment and fade-in animators,
            // so each call's handler works only on its own AnimatorSet.
            void GroupOnAnimationEnd(object sender, EventArgs e)
            {
                view.Visibility = ViewStates.Visible;
                // A null assignment is allowed; the view then fades back in with its content
                // unchanged.
                preFadeInAssignment?.Invoke();
                AnimatorSet fadeInGroup = new AnimatorSet();
                fadeInGroup.PlayTogether(fadeInAnimation, slideInAnimation);
                fadeInGroup.Start();
            }
        }
        /// <summary>
        /// The same fade-and-slide as the first half of animateFadeOutFadeIn, but it ends with the
        /// view Invisible, so it keeps its layout space and takes no touches.
        /// </summary>
        private void animateFadeOut(View view, long duration = 600, long delay = 0)
        {
            long animationDuration = view.Visibility == ViewStates.Invisible ? 0 : duration;
            Animator fadeOutAnimation = ObjectAnimator.OfFloat(view, "Alpha", 1f, 0f)
                .SetDuration(duration);
            fadeOutAnimation.StartDelay = delay;
            Animator slideOutAnimator = ObjectAnimator.OfFloat(view, "TranslationX", 0, -50)
                .SetDuration(duration);
            slideOutAnimator.StartDelay = delay;
                    
            AnimatorSet fadeOutGroup = new AnimatorSet();
            fadeOutGroup.PlayTogether(fadeOutAnimation, slideOutAnimator);
            fadeOutGroup.AnimationEnd += GroupOnAnimationEnd;
            fadeOutGroup.Start();

            void GroupOnAnimationEnd(object sender, EventArgs e)
            {
                // TranslationX is left at -50. The next fade-out starts its slide from 0 again,
                // and a fade-in slides from 40 to 0.
                view.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Backing fields returned by the getters. The animations themselves read their content
        /// from CurrentView.
        /// </summary>
        private string primaryText;
        private string secondaryText;
        private string primaryButtonText;
        private string secondaryButtonText;
        private string startupImageUrl;
        private string closeButtonText;
        private StartupView currentView;
        private IMvxInteraction requestPushNotification;

        /// <summary>
        /// Setting a page fans out into the element setters, starts the background animation, then
        /// sets the close button. A null page is stored but changes nothing on screen.
        /// </summary>
        public StartupView CurrentView
        {
            get => currentView;
            set
            {
                currentView = value;
                if (currentView != null)
                {
                    try
                    {
                        // These assignments start the staggered element animations. Each setter
                        // reads styling from the already stored currentView, which is why that
                        // field is assigned first.
                        PrimaryText = currentView.PrimaryText;
                        SecondaryText = currentView.SecondaryText;
                        PrimaryButtonText = currentView.PrimaryButtonText;
                        SecondaryButtonText = currentView.SecondaryButtonText;
                        StartupImageUrl = currentView.ImageUrl;
                        // Animates from previousBgColor to the page colour over 600 ms after a 200
                        // ms delay. Each frame paints both the status bar and the root layout with
                        // the interpolated ARGB int.
                        ValueAnimator bgColorAnimation = ValueAnimator.OfObject(new ArgbEvaluator(), previousBgColor.ToArgb(), currentView.BackgroundColor.ToColor().ToArgb());
                        bgColorAnimation.SetDuration(600);
                        bgColorAnimation.StartDelay = 200;
                        bgColorAnimation.Update += (sender, e) =>
                        {
                            ViewUtils.SetStatusBarColor(this, new Color((int) e.Animation.AnimatedValue));
                            BGView.SetBackgroundColor(new Color((int) e.Animation.AnimatedValue));
                        };
                        bgColorAnimation.Start();
                        // Updated right after the start, because the animator already holds its
                        // start and end values. Example: the first page goes from black to its
                        // colour, and the second page starts from the first page's colour.
                        previousBgColor = currentView.BackgroundColor.ToColor();
                        CloseButtonText = currentView.CloseButtonText;
                    }
                    catch(System.Exception e)
                    {
                        System.Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the Requested subscription from the old interaction to the new one, so rebinding
        /// neither leaves a handler on the previous object nor subscribes twice.
        /// </summary>
        public IMvxInteraction RequestPushNotification
        {
            get => requestPushNotification;
            set
            {
                if (requestPushNotification != null)
                    requestPushNotification.Requested -= OnPushNotificationRequested;
                requestPushNotification = value;
                requestPushNotification.Requested += OnPushNotificationRequested;
            }
        }
        
        private void OnPushNotificationRequested(object sender, EventArgs eventArgs)
        {
            InitPushNotificationRequest();
        }
        
        /// <summary>
        /// Starts App Center with the Push service type. It runs on every Requested raise, not only
        /// the first.
        /// </summary>
        public void InitPushNotificationRequest()
        {
            AppCenter.Start(typeof(Microsoft.AppCenter.Push.Push));
        }
    }
}
