/*
 * Binds a RecyclerView item to a view model through MvvmCross and adds two extras: applying stored
 * UI customisations, and forwarding analytics requests from the view model to App Center with
 * common parameters added. Binding waits until a data context exists. The customisation and
 * background-colour members act on the item's root view.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform.Core;
using ObneRia.Core;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid
{
    public class MvxRecyclerViewHolderExtended : MvxRecyclerViewHolder, IViewControllerExtended, IUICustomizable
    {

		private CustomizedUIObjects customizedUIObjects;

		public MvxRecyclerViewHolderExtended(Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
            CustomizableUIObjects = new CustomizableUIObjects();
			CustomizedUIObjects = new CustomizedUIObjects();

            // DelayBind holds the binding set back until a data context is attached, since the
            // holder is built before any item is bound.
            this.DelayBind(() =>
			{
				this.CreateBindingSetCommon<MvxRecyclerViewHolderExtended, MvxViewModelExtended>(this);
			});
		}
        #region IUICustomizable
        public CustomizableUIObjects CustomizableUIObjects { get; }
		public CustomizedUIObjects CustomizedUIObjects
		{
			get { return customizedUIObjects; }
			set
			{
				// A null assignment keeps the previous value rather than clearing it.
				if (value == null)
				{
					return;
				}

				customizedUIObjects = value;

                // Customisation is applied only when there is something to apply and the objects
                // are flagged as created; otherwise the value is only stored.
                if (!customizedUIObjects.IsEmpty() && IsCustomizableUIObjectsCreated)
                {
                    CustomizableUIObjects.Customize(customizedUIObjects);
                }
            }
		}
        public IMvxAsyncCommand OnCustomizableUIObjectAddedCommand { get; set; }
		public bool IsCustomizableUIObjectsCreated { get; set; }

        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; set; }
        #endregion

        #region Analytics
        IMvxInteraction<AnalyticsObject> sendAnalytics;
		public IMvxInteraction<AnalyticsObject> SendAnalytics
		{
			get => sendAnalytics;
			// A non-null value replaces the current interaction. Any previous one is unsubscribed
			// and the new one is subscribed.
			set
			{
				if (value == null)
					return;
				if (sendAnalytics != null)
					sendAnalytics.Requested -= OnInteractionRequested;
				sendAnalytics = value;
				sendAnalytics.Requested += OnInteractionRequested;
			}
		}

		void OnInteractionRequested(object sender, MvxValueEventArgs<AnalyticsObject> eventArgs)
		{
			TrackEvent(eventArgs.Value.EventName, eventArgs.Value.EventProperties);
		}

		public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, string> eventProperties = null)
		{
			// Adding Common analytics variables
			eventProperties = AnalyticsUtility.AddCommonAnalyticsParameters(eventProperties);

			// The event name is prefixed with the runtime type name, so a subclass named
			// CardHolder logging "Tap" sends "CardHolder Tap".
			Microsoft.AppCenter.Analytics.Analytics.TrackEvent($"{GetType().Name} {eventName}", eventProperties);
		}


        #endregion

        #region View Controller Properties
        /// <summary>
        /// Returns a hex string only for a plain colour background; with no background, or any
        /// other drawable type, it returns an empty string.
        /// </summary>
        public virtual string _UI_Background_Color
		{
			get
			{
				if (ItemView.Background == null)
				{
					return "";
				}
				if (ItemView.Background is ColorDrawable backgroundColorDrawable)
				{
					return (backgroundColorDrawable.Color.ToHexString());
				}
				return "";
			}
			set
			{
				// With no background a new colour background is set; an existing colour or
				// gradient drawable is recoloured in place, and any other drawable is left as it
				// was.
				if (ItemView.Background == null)
				{
					ItemView.SetBackgroundColor(value.ToColor());
				}
				else
				{
					if (ItemView.Background is ColorDrawable backgroundColorDrawable)
					{
						backgroundColorDrawable.Color = value.ToColor();
					}
					else if (ItemView.Background is GradientDrawable _background)
					{
						_background.SetColor(value.ToColor());
					}
				}
			}
		}
		#endregion
	}
}
