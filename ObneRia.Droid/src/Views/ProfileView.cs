/*
 * Builds the Android profile screen: the activity finds its widgets, wires them to the profile
 * view model through MvvmCross bindings, and keeps the widgets' look in step with bound values.
 * Tapping the Upcoming or Past label only writes ViewModel.SelectedOrderType; the binding then
 * pushes the value back into SelectedOrderType, which restyles both labels through
 * IsUpcomingOrderSelected and IsPastOrderSelected. The visibility of the empty-orders label and
 * the membership button follows bound booleans. The adapter gives each order row its own binding
 * context.
 */
using System.Collections.Generic;
using Android;
using Android.App;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.Services;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animator.activity_slide_from_left,
                                               ExitAnimation = Resource.Animator.activity_slide_to_left)]
                                               
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "ProfileView")]
    public class ProfileView : MvxAppCompatActivityExtended<Core.ViewModels.ProfileViewModel>
    {
        /// <summary>
        /// Text colours for the two order tabs, loaded in OnCreate. They must be set before the
        /// bindings are applied, because the selection setters use them.
        /// </summary>
        Android.Content.Res.ColorStateList notSelectedSegmentedControl;
        Android.Content.Res.ColorStateList selectedSegmentControl;

        /// <summary>
        /// Widgets looked up once in OnCreate and used later by the property setters. Each setter
        /// assumes OnCreate has already run.
        /// </summary>
        UIButtonCustomizable membershipButton;
        LabelCustomizable noOrderIndicator;
        LabelCustomizable upcomingSegmentedControl;
        LabelCustomizable pastSegmentedControl;
        MvxRecyclerViewExtended orderRecyclerView;
        /// <summary>
        /// Backing fields for the tab flags. Only their setters change the labels' colours.
        /// </summary>
        bool isUpcomingOrderSelected;
        bool isPastOrderSelected;

        ProfileOrderType selectedOrderType;

        /// <summary>
        /// Mirror the bound values. The setters also change the matching view's visibility.
        /// </summary>
        bool membershipInvitationViewIsHidden;
        bool noOrderIndicatorIsHidden;

        /// <summary>
        /// Gate for the membership button. While false, MembershipInvitationViewIsHidden stores its
        /// value but leaves the button's visibility as the layout set it.
        /// </summary>
        bool _UI_show_Membership_Option = false;

        /// <summary>
        /// The order of steps matters. The views and colour lists must exist before
        /// bindingSet.Apply, because applying the bindings can run the setters below straight away.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.mvx_profile_view);

            var backButton = FindViewById<ImageButtonCustomizable>(Resource.Id.back_button);
            var settingButton = FindViewById<ImageButtonCustomizable>(Resource.Id.setting_button);
            membershipButton = FindViewById<UIButtonCustomizable>(Resource.Id.member_button);
            var nameLabel = FindViewById<LabelCustomizable>(Resource.Id.name_label);
            var emailLabel = FindViewById<LabelCustomizable>(Resource.Id.emailaddress_label);
            var initialLabel = FindViewById<LabelCustomizable>(Resource.Id.circular_shape_label);
            upcomingSegmentedControl = FindViewById<LabelCustomizable>(Resource.Id.upcoming_button);
            pastSegmentedControl = FindViewById<LabelCustomizable>(Resource.Id.past_button);
            orderRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.order_recyclerview);
            noOrderIndicator = FindViewById<LabelCustomizable>(Resource.Id.no_order_indicator_label);

            notSelectedSegmentedControl = ContextCompat.GetColorStateList(Android.App.Application.Context, Resource.Color.blue);
            selectedSegmentControl = ContextCompat.GetColorStateList(Android.App.Application.Context, Resource.Color.black_primary);

            // The handlers change only the view model. The visual change arrives back through the
            // SelectedOrderType binding, so both tabs restyle the same way whatever the source.
            pastSegmentedControl.Click += (a, e) => ViewModel.SelectedOrderType = ProfileOrderType.Past;
            upcomingSegmentedControl.Click += (a,e) => ViewModel.SelectedOrderType = ProfileOrderType.Upcoming;


            // Passes isDebug as false, overriding the adapter's default of true.
            var adapter = new OrderItemAdapter(BindingContext, "OrderItemAdapter", false);
            orderRecyclerView.Adapter = adapter;

            var loadingIndicator = new LoadingIndicator(this);
            // Registers this activity and several widgets with string keys. The membership button,
            // the tab labels and the recycler view are not in this list.
            this.AddCustomizableUIObjects( new List<CustomizableUIObject>{
                new CustomizableUIObject(this, "general_setting"),
                new CustomizableUIObject(settingButton, "setting_button"),
                new CustomizableUIObject(emailLabel , "emailaddress_label"),
                new CustomizableUIObject(nameLabel , "name_label"),
                new CustomizableUIObject(initialLabel , "circular_shape_label"),
                new CustomizableUIObject(loadingIndicator , "loading_indicator"),
                new CustomizableUIObject(noOrderIndicator , "no_order_label"),
            });

            var bindingSet = this.CreateBindingSet<ProfileView, Core.ViewModels.ProfileViewModel>();
            bindingSet.Bind(adapter).For(a => a.ItemsSource).To(ViewModel => ViewModel.Orders);
            // Binding "Click" by name attaches the view model commands to the button tap events.
            bindingSet.Bind(backButton).For("Click").To(ViewModel => ViewModel.BackCommand);
            bindingSet.Bind(membershipButton).For("Click").To(ViewModel => ViewModel.ShowMembershipInfoCommand);
            bindingSet.Bind(settingButton).For("Click").To(ViewModel => ViewModel.ShowSettingCommand);
            bindingSet.Bind(initialLabel).For(t => t.Text).To(ViewModel => ViewModel.NameInitial);
            bindingSet.Bind(nameLabel).For(t => t.Text).To(ViewModel => ViewModel.Name);
            bindingSet.Bind(emailLabel).For(t => t.Text).To(ViewModel => ViewModel.EmailAddress);
            bindingSet.Bind(noOrderIndicator).For(t => t.Text).To(ViewModel => ViewModel.NoOrderIndicatorText);
            bindingSet.Bind(loadingIndicator).For(v => v.IsLoading).To(ViewModel => ViewModel.IsInitializing);
            bindingSet.Bind(this).For(v => v.SelectedOrderType).To(ViewModel => ViewModel.SelectedOrderType);
            // The bound value is HaveOrderToDisplay, so when orders exist the label is hidden
            // (Gone), and when none exist it is shown.
            bindingSet.Bind(this).For(v => v.NoOrderIndicatorIsHidden).To(ViewModel => ViewModel.HaveOrderToDisplay);
            // IsMember feeds the hidden flag, so members get the button set to Gone, though only
            // while _UI_Show_Membership_Option is true.
            bindingSet.Bind(this).For(v => v.MembershipInvitationViewIsHidden).To(ViewModel => ViewModel.IsMember);
            bindingSet.Apply();
        }

        /// <summary>
        /// Setting true gives the Upcoming label a black_primary background with text from
        /// notSelectedSegmentedControl (blue). Setting false gives it a blue background with
        /// black_primary text. The colours are reapplied even when the value does not change.
        /// </summary>
        public bool IsUpcomingOrderSelected
        {
            get
            {
                return isUpcomingOrderSelected;
            }
            set
            {

                isUpcomingOrderSelected = value;
                if (isUpcomingOrderSelected)
                {
                    upcomingSegmentedControl.SetBackgroundColor( new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.black_primary) ));
                    upcomingSegmentedControl.SetTextColor(notSelectedSegmentedControl);
                }
                else
                {
                    upcomingSegmentedControl.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.blue)));
                    upcomingSegmentedControl.SetTextColor(selectedSegmentControl);
                } 
            }
        }

        /// <summary>
        /// Same styling as IsUpcomingOrderSelected, applied to the Past label.
        /// </summary>
        public bool IsPastOrderSelected
        {
            get
            {
                return isPastOrderSelected;
            }
            set
            {
                isPastOrderSelected = value;
                if (isPastOrderSelected)
                {
                    pastSegmentedControl.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.black_primary)));
                    pastSegmentedControl.SetTextColor(notSelectedSegmentedControl);
                }
                else
                {
                    pastSegmentedControl.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.blue)));
                    pastSegmentedControl.SetTextColor(selectedSegmentControl);
                }

            }
        }

        /// <summary>
        /// Upcoming marks the Upcoming tab and clears Past, and Past does the reverse. Any other
        /// enum value is stored but leaves both tabs as they were.
        /// </summary>
        public ProfileOrderType SelectedOrderType
        {
            get 
            {
                return selectedOrderType;
            }

            set
            {
                selectedOrderType = value;
                if (selectedOrderType == ProfileOrderType.Upcoming)
                {
                    IsUpcomingOrderSelected = true;
                    IsPastOrderSelected = false;

                }
                else if (selectedOrderType == ProfileOrderType.Past)
                {
                    IsUpcomingOrderSelected = false;
                    IsPastOrderSelected = true;
                }

            }
        }

        /// <summary>
        /// The value is always stored. The button only changes, Gone for true and Visible for
        /// false, when _UI_Show_Membership_Option is true.
        /// </summary>
        public bool MembershipInvitationViewIsHidden
        {
            get
            {
                return membershipInvitationViewIsHidden;
            }
            set
            {
                membershipInvitationViewIsHidden = value;
                if(_UI_Show_Membership_Option)
                    membershipButton.Visibility = membershipInvitationViewIsHidden ? ViewStates.Gone : ViewStates.Visible;


            }
        }

        /// <summary>
        /// Gone when true and Visible when false. Gone also frees the label's layout space.
        /// </summary>
        public bool NoOrderIndicatorIsHidden
        {
            get
            {
                return noOrderIndicatorIsHidden;
            }
            set 
            {
                noOrderIndicatorIsHidden = value;
                noOrderIndicator.Visibility = noOrderIndicatorIsHidden ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Setting this also writes the same value into MembershipInvitationViewIsHidden, so it
        /// runs that visibility check again. For example, setting true hides the button (Gone)
        /// until a later IsMember update changes it.
        /// </summary>
        public bool _UI_Show_Membership_Option
        {
            get
            {
                return _UI_show_Membership_Option;
            }
            set
            {
                _UI_show_Membership_Option = value;
                MembershipInvitationViewIsHidden = value;
            }
        }


    }


    /// <summary>
    /// Recycler adapter for the order list; its ItemsSource is bound to ViewModel.Orders in
    /// OnCreate.
    /// </summary>
    public class OrderItemAdapter : MvxRecyclerAdapterExtended
    {
        public OrderItemAdapter(IMvxAndroidBindingContext bindingContext, string name = "OrderItemAdapter", bool isDebug = true) : base(bindingContext,name, isDebug)
        {
        }

        /// <summary>
        /// Each row gets a fresh MvxAndroidBindingContext built from the parent's context and the
        /// adapter's inflater holder. The row's view is inflated with that context and handed to
        /// OrderItemViewHolder, so each row's bindings are kept apart from the other rows.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var bindingContext = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, bindingContext);
            return new OrderItemViewHolder(itemView, bindingContext);
        }
    }
}
