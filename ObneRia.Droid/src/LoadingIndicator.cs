/*
 * Loading overlay built on a Lottie animation that can be declared in an XML layout or created in
 * code. Init inflates the overlay layout into this FrameLayout, loads the animation asset and
 * hides the wrapper. Setting IsLoading to true shows the wrapper and plays the animation; setting
 * it to false cancels the animation and hides the wrapper again. Setting _UI_Color tints the
 * animation.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ObneRia.Droid
{
    [Android.Runtime.Register("obneria.droid.LoadingIndicator")]
    public class LoadingIndicator : FrameLayout, IUICustomizable
	{
		bool inflatedFromLayout;

		public LoadingIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Set before Init because Init reads it. A view inflated from XML is already placed by
			// its parent layout, so it skips attaching itself to the activity's root view.
			inflatedFromLayout = true;
			Init(context);
		}

		public LoadingIndicator(Context context) : base(context)
		{
			Init(context);
		}

		void Init(Context context)
		{
			// When created in code, the context must be an Activity whose current layout contains a root_view
			// FrameLayout. The inflated overlay is added to it as the last child, so it draws over
			// the screen's other children.
			FrameLayout rootView = inflatedFromLayout ? null : ((Android.App.Activity) context).FindViewById<FrameLayout>(Resource.Id.root_view);
			var root = View.Inflate(context, Resource.Layout.loading_layout, this);
			ViewWrapper = root.FindViewById<FrameLayout>(Resource.Id.alert_view_wrapper);
			AnimationView = root.FindViewById<Com.Airbnb.Lottie.LottieAnimationView>(Resource.Id.animation_view);
			AnimationView.SetAnimation("animation_loading_indicator.json");
			// The wrapper starts as Gone, so the overlay takes no space and stays invisible until
			// IsLoading is set to true.
			ViewWrapper.Visibility = ViewStates.Gone;
			if (!inflatedFromLayout)
				rootView.AddView(root);
		}

		public FrameLayout ViewWrapper { get; set; }
		public Com.Airbnb.Lottie.LottieAnimationView AnimationView { get; set; }

		bool isLoading = false;

		public bool IsLoading
		{
			get => isLoading;
			set
			{
				isLoading = value;

				if (isLoading)
				{
					ViewWrapper.Visibility = ViewStates.Visible;
					AnimationView.PlayAnimation();
				}
				else
				{
					AnimationView.CancelAnimation();
					ViewWrapper.Visibility = ViewStates.Gone;
				}
			}
		}

		string _color;
		
		public string _UI_Color
		{
			get => _color;
			set
			{
				_color = value;
				var filter = new Com.Airbnb.Lottie.SimpleColorFilter(_color.ToColor());
				// The "**" key path matches every layer, so the color filter covers the whole
				// animation.
				var keyPath = new Com.Airbnb.Lottie.Model.KeyPath("**");
				var callback = new Com.Airbnb.Lottie.Value.LottieValueCallback(filter);
				AnimationView.AddValueCallback(keyPath, Com.Airbnb.Lottie.LottieProperty.ColorFilter, callback);
			}
			
		}
	}
}
