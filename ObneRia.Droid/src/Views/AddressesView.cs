/*
 * Shows a portrait screen listing addresses, binding a recycler view, back and add buttons, an
 * empty-list label and a loading indicator to AddressesViewModel. OnCreate inflates the layout,
 * sets up the adapter, then declares one binding set and applies it. The adapter builds an
 * AddressViewHolder for each row with its own binding context. Each holder binds its label and row
 * click to that row's AddressViewModel once it receives a data context. The empty-list label's
 * visibility goes through IsAddressIndicatorHidden, which relies on OnCreate having found the
 * label first.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.enter_from_right,
                                        ExitAnimation = Resource.Animation.exit_from_left)]
    [Activity(Label = "AddressesView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddressesView : MvxAppCompatActivityExtended
    {
        TextView noAddressIndicator;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.addresses_layout);

            ImageButton backButton = FindViewById<ImageButton>(Resource.Id.BackButton);
            ImageButton addNewAddressButton = FindViewById<ImageButton>(Resource.Id.AddNewAddressButton);

            //recycler view
            MvxRecyclerViewExtended recyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.AddressesRecyclerView);
            // Assigned before the bindings are applied, because applying them can call the
            // IsAddressIndicatorHidden setter, which uses this field.
            noAddressIndicator = FindViewById<TextView>(Resource.Id.NoAddressIndicator);
            recyclerView.name = "AddressesRecyclerView";
            recyclerView.isDebug = false;
            recyclerView.HasFixedSize = true;
            recyclerView.NestedScrollingEnabled = false;
            // The adapter shares the activity's binding context, so OnCreateViewHolder can reuse
            // its layout inflater holder for each row.
            AddressesAdapter addressesAdapter = new AddressesAdapter((IMvxAndroidBindingContext)BindingContext, "AddressesAdapter", false);
            recyclerView.Adapter = addressesAdapter;

            LoadingIndicator loadingIndicatator = new LoadingIndicator(this);

            var set = this.CreateBindingSet<AddressesView, AddressesViewModel>();

            // Each element of Addresses becomes the data context of one row holder.
            set.Bind(addressesAdapter).For(a => a.ItemsSource).To(viewModel => viewModel.Addresses);
            set.Bind(addNewAddressButton).For("Click").To(viewModel => viewModel.AddNewAddressCommand);
            set.Bind(backButton).For("Click").To(viewModel => viewModel.BackCommand);
            set.Bind(noAddressIndicator).For(t=>t.Text).To(viewModel=>viewModel.NoAddressesLabelText);
            // Binding to the activity itself routes HideNoAddressesLabel through the
            // IsAddressIndicatorHidden setter below.
            set.Bind(this).For(v => v.IsAddressIndicatorHidden).To(viewModel => viewModel.HideNoAddressesLabel);
            set.Bind(loadingIndicatator).For(v=>v.IsLoading).To(viewModel=>viewModel.IsInitializing);

            // The bindings declared above take effect only when this runs.
            set.Apply();
        }

        public bool IsAddressIndicatorHidden
        {
            get { return isAddressIndicatorHidden; }
            set
            {
                isAddressIndicatorHidden = value;
                // true sets Gone, so the label takes no space; false sets Visible.
                noAddressIndicator.Visibility = isAddressIndicatorHidden ? ViewStates.Gone : ViewStates.Visible;
            }
        }

 
        bool isAddressIndicatorHidden;
    }
    public class AddressesAdapter : MvxRecyclerAdapterExtended
    {
        public AddressesAdapter(IMvxAndroidBindingContext bindingContext, string name = "AddressesAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each row gets a fresh binding context on the parent's Android context, sharing the
            // adapter's layout inflater holder.
            IMvxAndroidBindingContext bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            View itemView = InflateViewForHolder(parent, viewType, bindingContext);
            return new AddressViewHolder(itemView, bindingContext);
        }
    }



    public class AddressViewHolder : MvxRecyclerViewHolderExtended
    {
        public AddressViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            TextView addressInfo = itemView.FindViewById<TextView>(Resource.Id.AddressInfoLabel);
            // Binding is deferred until the holder receives its data context, which is an
            // AddressViewModel.
            this.DelayBind(() => 
            {
                var set = this.CreateBindingSet<AddressViewHolder, AddressViewModel>();
                set.Bind(addressInfo).For(t => t.Text).To(viewModel => viewModel.AddressBasicInfo);
                // A click anywhere on the row runs that row's EditAddressCommand.
                set.Bind(itemView).For("Click").To(a => a.EditAddressCommand);
                set.Apply();
            });
        }
    }
}
