/*
 * Provides three abstract view-model bases: one with no parameter, one with a parameter, and one
 * with a parameter and a result. Each carries the same customizable-UI wiring and analytics hook,
 * because each derives from a different MvvmCross base. Constructors resolve the services, bind
 * commands to the extension methods, and seed CustomizedUIObjects from UIUtility's cache. The
 * parameter-taking bases store Parameter as JSON in the saved-state bundle. On reload they
 * deserialize it, call Prepare, and then run InitializeFromReload without awaiting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Services;
namespace ObneRia.Core.ViewModels
{
    public abstract class MvxViewModelExtended : MvxViewModel, IMvxViewModelExtended
    {
        #region Protected properties
        public IMvxNavigationService navigationService { get; }
        public IUIService UIService { get; }

        #endregion
        #region Public Property

        /// <summary>
        /// Execution sends the given objects to UIService for this page.
        /// </summary>
        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; }

        /// <summary>
        /// Loads this page's objects and, when IsUpdatingUI is set, subscribes to live updates.
        /// </summary>
        public IMvxAsyncCommand OnCustomizableUIObjectsCreatedCommand { get; }
        /// <summary>
        /// Copied from UIUtility.isUpdatingUI by CommonConstructor. It decides whether to subscribe
        /// and unsubscribe.
        /// </summary>
        public bool IsUpdatingUI { get; set; }

        /// <summary>
        /// Takes the navigation and UI services from the container and wires the customizable-UI
        /// commands.
        /// </summary>
        protected MvxViewModelExtended()
        {
            navigationService = Mvx.Resolve<IMvxNavigationService>();
            UIService = Mvx.Resolve<IUIService>();
            CreateCustomizableUIPropertiesCommand = new MvxAsyncCommand<CustomizedUIObjects>(this.CreateCustomizableUIProperties);
            OnCustomizableUIObjectsCreatedCommand = new MvxAsyncCommand(this.OnCustomizableUIObjectsCreated);
            // GetType() already returns the concrete subclass here, so the cache lookup uses the
            // subclass name, and derived constructors run after this seeding.
            this.CommonConstructor();
        }

        CustomizedUIObjects customizedUIObjects;
        /// <summary>
        /// SetProperty raises a change notification when the value changes, so bound views refresh.
        /// </summary>
        public CustomizedUIObjects CustomizedUIObjects { get => customizedUIObjects; set => SetProperty(ref customizedUIObjects, value); }

        #endregion 

        #region -- Analytics --
        /// <summary>
        /// The view subscribes to this interaction, and TrackEvent raises it.
        /// </summary>
        private MvxInteraction<AnalyticsObject> sendAnalytics = new MvxInteraction<AnalyticsObject>();

        public IMvxInteraction<AnalyticsObject> SendAnalytics { get => sendAnalytics; }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // The unsubscribe runs on the thread pool and is not awaited, so ViewDisappeared
            // returns at once and never sees its exceptions.
            Task.Run(async () =>
            {
                await IMvxViewModelExtendedExtensions.UnsubscribeUIUpdate(this);
            });
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // This base has no parameter, so it always stores an empty string under the
            // "parameter" key.
            bundle.Data["parameter"] = "";
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            try
            {
                // RunAsyncTaskInVoid catches everything itself, so errors inside
                // InitializeFromReload never reach the catch below.
                RunAsyncTaskInVoid(InitializeFromReload);
            }
            catch (Exception )
            {
                navigationService.Navigate(typeof(MainFeedViewModel));
            }
        }

        /// <summary>
        /// Subclasses can override this to rebuild differently after a restore. By default it
        /// reruns Initialize.
        /// </summary>
        public virtual async Task InitializeFromReload()
        {
            await Initialize();
        }

        /// <summary>
        /// The caller returns immediately. Task.Yield makes myTask start only after the current
        /// call stack unwinds, and any exception it throws is discarded.
        /// </summary>
        protected async void RunAsyncTaskInVoid(Func<Task> myTask)
        {
            try
            {
                await Task.Yield();
                await myTask();
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// eventProperties may be null and is passed on as given.
        /// </summary>
        public void TrackEvent(string eventName, Dictionary<string, string> eventProperties = null)
        {
            sendAnalytics.Raise(new AnalyticsObject(eventName, eventProperties));
        }
        #endregion

        #region -- parameter Type --
        /// <summary>
        /// Always null, because this base takes no parameter.
        /// </summary>
        public Type ViewModelParameterType
        { get { return null; } }
        #endregion                    
    }

    /// <summary>
    /// Adds a typed parameter that is kept in Parameter and saved with the view state.
    /// </summary>
    public abstract class MvxViewModelExtended<TParameter> : MvxViewModel<TParameter>, IMvxViewModelExtended
    {
        #region Protected properties
        public IMvxNavigationService navigationService { get; }
        /// <summary>
        /// Set by Prepare, both on normal navigation and when restoring.
        /// </summary>
        protected TParameter Parameter { get; set; }
        public IUIService UIService { get; }

        #endregion
        #region Public Property

        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; }

        public IMvxAsyncCommand OnCustomizableUIObjectsCreatedCommand { get; }
        public bool IsUpdatingUI { get; set; }

        /// <summary>
        /// Takes the navigation and UI services from the container and wires the customizable-UI
        /// commands.
        /// </summary>
        protected MvxViewModelExtended()
        {
            navigationService = Mvx.Resolve<IMvxNavigationService>();
            UIService = Mvx.Resolve<IUIService>();
            CreateCustomizableUIPropertiesCommand = new MvxAsyncCommand<CustomizedUIObjects>(this.CreateCustomizableUIProperties);
            OnCustomizableUIObjectsCreatedCommand = new MvxAsyncCommand(this.OnCustomizableUIObjectsCreated);
            this.CommonConstructor();
        }

        CustomizedUIObjects customizedUIObjects;
        public CustomizedUIObjects CustomizedUIObjects { get => customizedUIObjects; set => SetProperty(ref customizedUIObjects, value); }

        #endregion

        #region -- Analytics --
        private MvxInteraction<AnalyticsObject> sendAnalytics = new MvxInteraction<AnalyticsObject>();

        public IMvxInteraction<AnalyticsObject> SendAnalytics { get => sendAnalytics; }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            Task.Run(async () =>
            {
                await IMvxViewModelExtendedExtensions.UnsubscribeUIUpdate(this);
            });
        }

        public override void Prepare(TParameter parameter)
        {
            Parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // A null Parameter writes nothing, so a later reload finds no key and skips
            // reinitialization.
            if (Parameter != null)
            {
                // Null members are left out of the JSON. MissingMemberHandling only matters when
                // reading.
                var serialisedParameter = JsonConvert.SerializeObject(Parameter, new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore,
                });
                bundle.Data["parameter"] = serialisedParameter;
            }
        }

        public virtual async Task InitializeFromReload()
        {
            await Initialize();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            try
            {
                string serialisedParameter;
                // The chain of conditions stops on the first failure. A missing bundle, data or
                // key does nothing at all, without Prepare, initialization or navigation.
                if (state != null && state.Data != null && state.Data.Any() && state.Data.TryGetValue("parameter", out serialisedParameter))
                {
                    // Malformed JSON throws here, synchronously, so the catch below navigates to
                    // MainFeedViewModel.
                    var parameter = JsonConvert.DeserializeObject<TParameter>(serialisedParameter, new JsonSerializerSettings
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                    // Prepare runs first so that InitializeFromReload sees the restored Parameter.
                    Prepare(parameter);
                    RunAsyncTaskInVoid(InitializeFromReload);
                }
            }
            catch (Exception )
            {
                navigationService.Navigate(typeof(MainFeedViewModel));
            }
        }

        protected async void RunAsyncTaskInVoid(Func<Task> myTask)
        {
            try
            {
                await Task.Yield();
                await myTask();
            }
            catch (Exception )
            {
            }
        }

        public void TrackEvent(string eventName, Dictionary<string, string> eventProperties = null)
        {
            sendAnalytics.Raise(new AnalyticsObject(eventName, eventProperties));
        }
        #endregion

        #region -- parameter Type --
        /// <summary>
        /// Reports the concrete parameter type, for example typeof(int) for
        /// MvxViewModelExtended&lt;int&gt;.
        /// </summary>
        public Type ViewModelParameterType
        { get { return typeof(TParameter); } }

        #endregion               
    }

    /// <summary>
    /// Has the same behaviour as the one-parameter base, and adds the MvvmCross result type.
    /// </summary>
    public abstract class MvxViewModelExtended<TParameter, TResult> : MvxViewModel<TParameter, TResult>, IMvxViewModelExtended
    {
        #region Protected properties
        public IMvxNavigationService navigationService { get; }
        public IUIService UIService { get; }

        protected TParameter Parameter { get; set; }

        #endregion

        #region Public Property

        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; }

        public IMvxAsyncCommand OnCustomizableUIObjectsCreatedCommand { get; }
        public bool IsUpdatingUI { get; set; }

        /// <summary>
        /// Takes the navigation and UI services from the container and wires the customizable-UI
        /// commands.
        /// </summary>
        protected MvxViewModelExtended()
        {
            navigationService = Mvx.Resolve<IMvxNavigationService>();
            UIService = Mvx.Resolve<IUIService>();
            CreateCustomizableUIPropertiesCommand = new MvxAsyncCommand<CustomizedUIObjects>(this.CreateCustomizableUIProperties);
            OnCustomizableUIObjectsCreatedCommand = new MvxAsyncCommand(this.OnCustomizableUIObjectsCreated);
            this.CommonConstructor();
        }

        CustomizedUIObjects customizedUIObjects;
        public CustomizedUIObjects CustomizedUIObjects { get => customizedUIObjects; set => SetProperty(ref customizedUIObjects, value); }

        #endregion

        #region -- Analytics --
        /// <summary>
        /// SendAnalytics for this class is declared at the end of the class.
        /// </summary>
        private MvxInteraction<AnalyticsObject> sendAnalytics = new MvxInteraction<AnalyticsObject>();
        
        public override void Prepare(TParameter parameter)
        {
            Parameter = parameter;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            Task.Run(async () =>
            {
                await IMvxViewModelExtendedExtensions.UnsubscribeUIUpdate(this);
            });
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            if (Parameter != null)
            {
                var serialisedParameter = JsonConvert.SerializeObject(Parameter, new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore,
                });
                bundle.Data["parameter"] = serialisedParameter;
            }
        }

        public virtual async Task InitializeFromReload()
        {
            await Initialize();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            try
            {
                string serialisedParameter;
                if (state != null && state.Data != null && state.Data.Any() && state.Data.TryGetValue("parameter", out serialisedParameter))
                {
                    // The same restore sequence applies: an exception from deserializing or
                    // Prepare leads to MainFeedViewModel.
                    var parameter = JsonConvert.DeserializeObject<TParameter>(serialisedParameter, new JsonSerializerSettings
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                    Prepare(parameter);
                    RunAsyncTaskInVoid(InitializeFromReload);
                }
            }
            catch (Exception )
            {
                navigationService.Navigate(typeof(MainFeedViewModel));
            }
        }

        protected async void RunAsyncTaskInVoid(Func<Task> myTask)
        {
            try
            {
                await Task.Yield();
                await myTask();
            }
            catch (Exception )
            {
            }
        }

        public void TrackEvent(string eventName, Dictionary<string, string> eventProperties = null)
        {
            sendAnalytics.Raise(new AnalyticsObject(eventName, eventProperties));
        }
        #endregion

        #region -- parameter Type --
        public Type ViewModelParameterType
        { get { return typeof(TParameter); } }

        /// <summary>
        /// Exposes the interaction that TrackEvent raises.
        /// </summary>
        public IMvxInteraction<AnalyticsObject> SendAnalytics => sendAnalytics;
        #endregion
    }


    /// <summary>
    /// Carries one analytics event from TrackEvent to whatever handles the SendAnalytics
    /// interaction. EventProperties may be null.
    /// </summary>
    public class AnalyticsObject
    {
        public AnalyticsObject(string eventName, Dictionary<string,string> eventProperties = null)
        {
            this.EventName = eventName;
            this.EventProperties = eventProperties;
        }

        public string EventName { get; set; }
        public Dictionary<string, string> EventProperties { get; set; }
    }
}
