/*
 * Base dialog fragment for view models that adds UI customization and analytics hooks. Both
 * constructors create the CustomizableUIObjects container and an empty set of customizations.
 * Customizations assigned later are applied at once only if IsCustomizableUIObjectsCreated is
 * already true. After the view is created, the common bindings are set up and a Loaded event is
 * tracked. Cancelling or dismissing the dialog calls ViewDestroy on the view model.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Droid.Views.Fragments;

using ObneRia.Core.ViewModels;

namespace ObneRia.Droid
{
    [MvxDialogFragmentPresentation]
    public class MvxDialogFragmentExtended<TViewModel> : MvxDialogFragment<TViewModel>, IViewControllerExtended, IUICustomizable
        where TViewModel : class, IMvxViewModelExtended
    {
        private ObneRia.Core.HelperClasses.CustomizedUIObjects customizedUIObjects;
        private IMvxInteraction<AnalyticsObject> sendAnalytics;

        public MvxDialogFragmentExtended()
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new ObneRia.Core.HelperClasses.CustomizedUIObjects();
        }

        protected MvxDialogFragmentExtended(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new ObneRia.Core.HelperClasses.CustomizedUIObjects();
        }

        public CustomizableUIObjects CustomizableUIObjects { get; }

        public ObneRia.Core.HelperClasses.CustomizedUIObjects CustomizedUIObjects
        {
            get => customizedUIObjects;
            set
            {
                // Null is ignored and the previous value is kept; an empty set, or one assigned
                // before the UI objects are created, is stored without calling Customize.
                if (value == null) return;
                customizedUIObjects = value;
                if (!customizedUIObjects.IsEmpty() && IsCustomizableUIObjectsCreated)
                {
                    CustomizableUIObjects.Customize(customizedUIObjects);
                }
            }
        }

        public IMvxAsyncCommand OnCustomizableUIObjectAddedCommand { get; set; }

        public bool IsCustomizableUIObjectsCreated { get; set; }

        public IMvxAsyncCommand<ObneRia.Core.HelperClasses.CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; set; }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Runs after base.OnViewCreated, and the Loaded event is tracked only once the common
            // bindings are set up.
            this.CreateBindingSetCommon<MvxDialogFragmentExtended<TViewModel>, MvxViewModelExtended>(this);
            this.TrackEvent("Loaded", null);
        }

        public IMvxInteraction<AnalyticsObject> SendAnalytics { get => sendAnalytics; set => sendAnalytics = value; }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            // ViewDestroy runs after the base call; a null ViewModel is skipped.
            ViewModel?.ViewDestroy();
        }

        public override void DismissAllowingStateLoss()
        {
            base.DismissAllowingStateLoss();
            ViewModel?.ViewDestroy();

        }

        public override void Dismiss()
        {
            base.Dismiss();
            ViewModel?.ViewDestroy();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Called after base.OnStart, when the Dialog and its window exist; the dialog then
            // spans the full width and is as tall as its content.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }
        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
