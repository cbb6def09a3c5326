/*
 * Connects views to their MvvmCross view models for analytics and UI customization, sends
 * analytics to App Center and Firebase, and registers customizable UI objects.
 * CreateBindingSetCommon binds the view's analytics and customization members.
 * AddCustomizableUIObjects then fills the view's collection and applies any saved customizations;
 * on a background task it may export the current properties before invoking the view model's
 * created command. Tracking methods catch and print every exception, so analytics failures do not
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Firebase.Analytics;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform.Core;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.ViewModels;
using static System.String;

namespace ObneRia.Droid
{
    public static class IViewControllerExtendedExtensions
    {
        internal static void CreateBindingSetCommon<TViewController, TViewModel>(
            this IViewControllerExtended viewControllerExtended,
            TViewController self) where TViewController : class, IMvxBindingContextOwner, IViewControllerExtended
            where TViewModel : class, IMvxViewModelExtended {

            // All four bindings are registered on one set and only take effect when Apply runs at
            // the end.
            var basicBindings = self.CreateBindingSet<TViewController, TViewModel>();
            basicBindings.Bind(self).For(v => v.SendAnalytics).To(viewModel => viewModel.SendAnalytics).OneWay();
            basicBindings.Bind(self).For(v => v.CreateCustomizableUIPropertiesCommand).
                To(viewModel => viewModel.CreateCustomizableUIPropertiesCommand).OneWay();
            basicBindings.Bind(self).For(v => v.CustomizedUIObjects).
                To(viewModel => viewModel.CustomizedUIObjects);
            // The view's added command is bound to the view model's created command, which
            // AddCustomizableUIObjects runs after registering objects.
            basicBindings.Bind(self).For(v => v.OnCustomizableUIObjectAddedCommand).
                To(viewModel => viewModel.OnCustomizableUIObjectsCreatedCommand);
            basicBindings.Apply ();
        }

        /// <summary>
        /// Shared by all views; while it is null the Firebase half of each tracking call is skipped
        /// and only App Center receives events.
        /// </summary>
        private static FirebaseAnalytics _mFirebaseAnalytics;

        public static FirebaseAnalytics MFirebaseAnalytics
        {
            get => _mFirebaseAnalytics;
            set => _mFirebaseAnalytics = value;
        }

        internal static void OnInteractionRequested(
            this IViewControllerExtended viewControllerExtended, 
            object sender, 
            MvxValueEventArgs<AnalyticsObject> eventArgs) {
            // Forwards a view-model analytics request to TrackEvent with its name and properties.
            viewControllerExtended.TrackEvent (eventArgs.Value.EventName, eventArgs.Value.EventProperties);
        }

        // Post Event with name eventName (example: eventName = Show or ShowProduct)
        internal static void TrackEvent(
            this IViewControllerExtended viewControllerExtended,
            string eventName, Dictionary<string, string> eventProperties = null) {

            try {
                // Common parameters are added first so both services get the same set.
                eventProperties = AnalyticsUtility.AddCommonAnalyticsParameters (eventProperties);
                // The App Center name is the view's type name plus the event name, e.g. "ShopView
                // ShowProduct".
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent (viewControllerExtended.GetType().Name + " " + eventName, eventProperties);
                // FIREBASE 
                var parameters = new Bundle();

                if (eventProperties != null) {
                    foreach (KeyValuePair<string, string> kvp in eventProperties) {
                        // Values that parse as int go in as ints and others as strings: "3"
                        // becomes 3, while "3.5" stays text.
                        if (int.TryParse (kvp.Value, out var result)) {
                            parameters.PutInt (kvp.Key, result);
                        } else {
                            parameters.PutString (kvp.Key, kvp.Value);
                        }
                    }
                }

                if (MFirebaseAnalytics != null) {
                    parameters.PutString ("action", eventName);
                    // Firebase logs under the type name with every "View" removed, e.g. "ShopView"
                    // becomes "Shop", and the event name travels in the "action" parameter.
                    MFirebaseAnalytics.LogEvent (viewControllerExtended.GetType().Name.Replace("View",""), parameters);
                }
            } catch (Exception ex) {
                Console.WriteLine (ex);
            }
        }

        internal static void TrackPurchase(
            this IViewControllerExtended viewControllerExtended,
            double orderValue) {

            try {
                /////AppCenter//////
                const string eventName = "PurchaseOrder";
                // Only the common parameters go to App Center; the order value is sent to Firebase
                // alone, as VALUE with currency USD.
                var eventProperties = AnalyticsUtility.
                    AddCommonAnalyticsParameters (null);
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent (eventName, eventProperties);

                /////Firebase///////
                var paramsFirebase = new Bundle ();
                paramsFirebase.PutDouble ("VALUE", orderValue);
                paramsFirebase.PutString ("CURRENCY", "USD");

                if (MFirebaseAnalytics != null) {
                    MFirebaseAnalytics.LogEvent (eventName, paramsFirebase);
                }
            } catch (Exception ex) {
                Console.WriteLine (ex);
            }
        }

        internal static void TrackEventCustomName(this IViewControllerExtended viewControllerExtended,
            string eventName, Dictionary<string, string> eventProperties = null) {
            try {
                eventProperties = AnalyticsUtility.AddCommonAnalyticsParameters (eventProperties);
                // Unlike TrackEvent, the given name is used unchanged for both services and no
                // "action" parameter is added.
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent (eventName, eventProperties);
                var parameters = new Bundle ();

                if (eventProperties != null) {
                    foreach (KeyValuePair<string, string> kvp in eventProperties) {
                        if (int.TryParse (kvp.Value, out var result)) {
                            parameters.PutInt (kvp.Key, result);
                        } else {
                            parameters.PutString (kvp.Key, kvp.Value);
                        }
                    }
                }

                if (MFirebaseAnalytics != null) {
                    MFirebaseAnalytics.LogEvent (eventName, parameters);
                }
            } catch (Exception ex) {
                Console.WriteLine (ex);
            }
        }

        internal static void AddCustomizableUIObjects(this IViewControllerExtended self, List<CustomizableUIObject> customizableUIObjects)
        {
            // With no saved customizations, objects are only registered; otherwise each one is
            // registered and then given its saved values, if any, under its Name.
            if (self.CustomizedUIObjects.IsEmpty())
            {
                foreach (var obj in customizableUIObjects)
                {
                    // Add throws on a duplicate Name, and that exception is not caught here.
                    self.CustomizableUIObjects.Add(obj);
                }
            }
            else
            {
                foreach (var obj in customizableUIObjects)
                {
                    self.CustomizableUIObjects.Add(obj);
                    if (self.CustomizedUIObjects.TryGet(obj.Name, out var customizedUIProperties))
                    {
                        obj.SetCustomizedUIProperties(customizedUIProperties);
                    }
                }

            }
            // The flag is set before the background task so that CreateCustomizableUIProperties,
            // which checks it, can export.
            self.IsCustomizableUIObjectsCreated = true;
            // Runs on a thread pool thread and is not awaited; when UIUtility.isCreatingUI is set,
            // the current properties are sent before the created command runs.
            Task.Run(async () => {
                if (self.OnCustomizableUIObjectAddedCommand != null)
                {
                    if (UIUtility.isCreatingUI)
                    {
                        await self.CreateCustomizableUIProperties();
                    }

                    await self.OnCustomizableUIObjectAddedCommand.ExecuteAsync();
                }
            });
        }

        internal static async Task CreateCustomizableUIProperties(this IViewControllerExtended self)
        {
            // Nothing is exported until AddCustomizableUIObjects has registered objects.
            if (!self.IsCustomizableUIObjectsCreated)
            {
                return;
            }

            if (self.CreateCustomizableUIPropertiesCommand != null)
            {
                // Sends every registered object's current property dictionaries, keyed by object
                // name.
                await self.CreateCustomizableUIPropertiesCommand.ExecuteAsync(self.CustomizableUIObjects.GenerateCustomizedUIProperties());
            }
        }
    }
}
