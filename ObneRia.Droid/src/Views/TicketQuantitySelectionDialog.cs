/*
 * Shows a full-screen dialog asking for a ticket quantity, backed by
 * PopupQuantityListFilterViewModel. OnCreate picks a theme without an action bar, OnCreateView
 * inflates the bound layout, and OnViewCreated wires a horizontal list of quantity rows plus the
 * close and skip buttons. OnStart then stretches the window to the screen. The dialog closes
 * itself when the view model sets IsDismiss to true.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

using Android.OS;
using MvvmCross.Droid.Support.V7.RecyclerView;

using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.BindingContext;
using Android.Support.V4.Content;
using MvvmCross.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class TicketQuantitySelectionDialog : MvxDialogFragmentExtended<PopupQuantityListFilterViewModel>



    {
        private bool isDismiss;

        public TicketQuantitySelectionDialog() { }

        /// <summary>
        /// JNI constructor that Xamarin.Android uses to wrap an existing Java-side instance.
        /// </summary>
        protected TicketQuantitySelectionDialog(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Together with the MatchParent window size in OnStart, this makes the dialog cover
            // the whole screen.
            SetStyle(DialogFragmentStyle.Normal, Resource.Style.AppTheme_NoActionBar);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate attaches the layout's bindings to this fragment's binding context.
            // The base result is not used, and the null root means no parent layout params are
            // applied.
            var ignore = this.BindingInflate(Resource.Layout.fragment_popup_quantity_selection, null);
            return ignore;
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);


            var _backgroundWrapperView = View.FindViewById<UILinearLayoutCustomizable>(Resource.Id.background_wrapper_view);

            var _popupWrapperView = View.FindViewById<UILinearLayoutCustomizable>(Resource.Id.popup_wrapper_view);

            ImageViewCustomizable _closeButton = View.FindViewById<ImageViewCustomizable>(Resource.Id.close_button);
            UIButtonCustomizable _skipQ = View.FindViewById<UIButtonCustomizable>(Resource.Id.skipButton);
            LabelTextCustomizable _question = View.FindViewById<LabelTextCustomizable>(Resource.Id.quantity_question_label);

            MvxRecyclerViewExtended mRecycleView = View.FindViewById<MvxRecyclerViewExtended>(Resource.Id.recyclerView1);

            // HasFixedSize lets the list skip re-measuring itself when its items change. With
            // nested scrolling off, it does not pass its scrolls to parent views.
            mRecycleView.Layoutmanager.Orientation = (int)Android.Support.V7.Widget.RecyclerView.Horizontal;
            mRecycleView.HasFixedSize = true;

            mRecycleView.NestedScrollingEnabled = false;

            int spaceHeight = Resource.Dimension.padding_14;
            RecyclerViewHorizontalSpacing itemDecorationVertical = new RecyclerViewHorizontalSpacing((int)spaceHeight, true);
            mRecycleView.AddItemDecoration(itemDecorationVertical);

            // Shares the dialog's binding context, from which each holder derives its own; debug
            // is switched off here, unlike the adapter's default.
            var mSocialAdapter = new PopupQuantityFilterAdapter((IMvxAndroidBindingContext)this.BindingContext, "PopupQuantityFilterAdapter", false);
            mRecycleView.Adapter = mSocialAdapter;


            var set = this.CreateBindingSet<TicketQuantitySelectionDialog, PopupQuantityListFilterViewModel>();

            var uiObjects = new List<CustomizableUIObject>(){
new CustomizableUIObject(this, "general_setting"),
new CustomizableUIObject(_popupWrapperView,"popup_wrapper_view"),
new CustomizableUIObject(_closeButton, "close_button"),
new CustomizableUIObject(_skipQ, "skip_button"),
new CustomizableUIObject(_backgroundWrapperView, "background_wrapper_view"),
new CustomizableUIObject(_question, "quantity_question_label")
};

            this.AddCustomizableUIObjects(uiObjects);

            // Each item of PopupQuantityFilters becomes the DataContext of one
            // PopupQuantityFilterViewHolder.
            set.Bind(mSocialAdapter).For(a => a.ItemsSource).To(vm => vm.PopupQuantityFilters);

            ////overlay view close button click
            set.Bind(_closeButton).For("Click").To(x => x.CustomCloseCommand);

            ////overlay skip button click
            set.Bind(_skipQ).For("Click").To(x => x.CustomCloseCommand);

            // Lets the view model close the dialog by raising IsDismiss.
            set.Bind(this).For(v => v.IsDismiss).To(vm => vm.IsDismiss);
            set.Apply();

        }
        public bool IsDismiss
        {
            get
            {
                return isDismiss;
            }
            set
            {
                // False only stores the flag; each time true is set, Dismiss is called.
                isDismiss = value;
                if (isDismiss)
                {
                    Dismiss();
                }
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            // Must follow base.OnStart, when the dialog's window exists and can be resized to fill
            // the screen in both directions.
            Dialog.Window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.MatchParent);
        }
    }
}
