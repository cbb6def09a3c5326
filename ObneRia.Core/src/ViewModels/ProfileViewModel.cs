/*
 * Drives a user profile screen that loads the current user, shows their name, initials and email,
 * and lists their orders filtered by SelectedOrderType. Initialize loads the user from the server,
 * and later appearances reload it unless that first load is still running; the user's orders are
 * fetched only when their email is verified. loadOrders clears the list and fetches the first
 * batch, and LoadMoreOrders appends further batches using LoadCount. A version counter drops
 * results from an order fetch that a newer fetch has replaced.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Core.ViewModels;
using Plugin.ExternalMaps.Abstractions;

namespace ObneRia.Core.ViewModels
{
    public class ProfileViewModel : MvxViewModelExtended
    {
        readonly IOrderService orderService;
        readonly IUserService userService;
        readonly IExternalMaps externalMaps;

        private User currentUser;
        public User CurrentUser
        {
            get => this.currentUser;
            set
            {
                this.currentUser = value;
                // Both names empty gives "", otherwise they are joined with one space, so
                // FirstName "Ada" with an empty LastName gives "Ada ".
                Name = (string.IsNullOrEmpty(this.currentUser.FirstName) && string.IsNullOrEmpty(this.currentUser.LastName)) ? "" : this.currentUser.FirstName + " " + this.currentUser.LastName;
                EmailAddress = this.currentUser.EmailAddress;
                // Membership comes from UserUtility, not from the assigned user object.
                IsMember = UserUtility.IsMember;

                // Initials use the first letter of each non-empty name: "Ada" "Lovelace" gives
                // "AL", only "Lovelace" gives "L", and with no names the first character of the
                // email address is used.
                if (!string.IsNullOrEmpty(this.currentUser.FirstName) && !string.IsNullOrEmpty(this.currentUser.LastName))
                    NameInitial = $"{this.currentUser.FirstName[0]}{currentUser.LastName[0]}";
                else if (!string.IsNullOrEmpty(this.currentUser.FirstName))
                    NameInitial = $"{this.currentUser.FirstName[0]}";
                else if (!string.IsNullOrEmpty(this.currentUser.LastName))
                    NameInitial = $"{this.currentUser.LastName[0]}";
                else
                    NameInitial = $"{this.currentUser.EmailAddress[0]}";
            }
        }

        /// <summary>
        /// loadOrders clears and refills this collection, and LoadMoreOrders appends to it.
        /// </summary>
        public MvxObservableCollection<OrderItemViewModel> Orders { get; }

        public IMvxAsyncCommand BackCommand { get; set; }
        public IMvxAsyncCommand LoadMoreOrdersCommand { get; }
        public IMvxAsyncCommand ShowSettingCommand { get; }
        public IMvxAsyncCommand LogOutCommand { get; }
        public IMvxAsyncCommand ReloadCommand { get; }
        public IMvxAsyncCommand ShowMembershipInfoCommand { get; }

        public ProfileViewModel(IOrderService orderService, IUserService userService, IExternalMaps externalMaps)
        {
            this.orderService = orderService;
            this.userService = userService;
            this.externalMaps = externalMaps;
            this.Orders = new MvxObservableCollection<OrderItemViewModel>();

            ReloadCommand = new MvxAsyncCommand(Reload);
            LoadMoreOrdersCommand = new MvxAsyncCommand(LoadMoreOrders);
            ShowSettingCommand = new MvxAsyncCommand(ShowSetting);
            LogOutCommand = new MvxAsyncCommand(LogOut);
            ShowMembershipInfoCommand = new MvxAsyncCommand(ShowMembershipInfo);
            BackCommand = new MvxAsyncCommand(Back);

            IsMember = true;
            HaveMoreOrders = true;

            SelectedOrderType = ProfileOrderType.OngoingOrder;
        }

        /// <summary>
        /// True only while Initialize runs its first load; ViewAppearing and ShowSetting read it.
        /// </summary>
        bool isLoadingUser = false;
        public override async Task Initialize()
        {
            isLoadingUser = true;
            // The first load passes fromServer true; later loads from ViewAppearing use the
            // default false.
            await LoadCurrentUser(true);
            isLoadingUser = false;
            // Runs after the load, so OrdersCount and HasName describe the loaded state.
            TrackEvent("Initialized", new Dictionary<string, string>()
            {
                { "OrdersCount", Orders.Count.ToString() },
                { "HasName", (!string.IsNullOrEmpty(Name)).ToString() }
            });
        }
        public override void ViewAppearing()
        {
            // Skipped while Initialize is still loading, so the view's first appearance does not
            // start a second load; the call is not awaited.
            if (!isLoadingUser)
                LoadCurrentUser().ConfigureAwait(true);
        }

        async Task ShowMembershipInfo()
        {
            TrackEvent("ShowMembershipInfo");
	        await navigationService.Navigate(typeof(MembershipViewModel));
        }
        async Task Back()
        {
            TrackEvent("Close");
            await navigationService.Close(this);
        }

        public async Task LoadCurrentUser(bool fromServer = false)
        {
            IsInitializing = true;
            // ServiceUtility.ExecuteAsync runs the user service call, and a null result is treated
            // as a failed fetch.
            var getUser = await ServiceUtility.ExecuteAsync<User>(false, "", "", "", null, null,
                                                                  "", "", "", "", "", "", "", "", "", "", null, null,
                                                                  "", "", "", "", "", "", null, () => userService.GetCurrentUser(fromServer));
			
            // On a failed fetch IsInitializing is cleared before returning.
            if (getUser == null)
            {
                IsInitializing = false;
				return;
            }

			CurrentUser = getUser;

	        // An unverified user gets no order fetch, so Orders keeps whatever it already held.
	        if (getUser.EmailVerified)
	        {
		         await LoadOrders();
	        }

	        IsInitializing = false;
        }

        /// <summary>
        /// Counts order batches fetched since the last reset and is passed as the first argument of
        /// GetUserOrders; loadOrders resets it to 0 and each successful fetch adds one.
        /// </summary>
        public int LoadCount { get; set; } = 0;
        bool HaveMoreOrders { get; set; }
        /// <summary>
        /// Each loadOrders call takes a new number, for example: switching quickly to one order
        /// type and then another starts loads 1 and 2, and when load 1 returns late it sees 2 and
        /// discards its results.
        /// </summary>
        int ordersLoadVersion;
        public async Task LoadOrders()
        {
            // When called from LoadCurrentUser this clears IsInitializing first, and
            // LoadCurrentUser clears it again afterwards.
            IsInitializing = true;

            await loadOrders();
            
            IsInitializing = false;
        }

        async Task loadOrders()
        {
            TrackEvent("LoadOrders", new Dictionary<string, string>()
            {
                { "SelectedOrderType", SelectedOrderType.ToString() }
            });

            this.LoadCount = 0;
            // Set true before fetching so the no-orders message stays hidden while the new list
            // loads.
            HaveOrderToDisplay = true;
            HaveMoreOrders = true;
            Orders.Clear();
            var loadVersion = ++ordersLoadVersion;

            var orders = await ServiceUtility.ExecuteAsync<List<Order>>(false, "", "", "", null, null,
                                                                         "", "", "", "", "", "", "", "", "", "", null, null,
                                                                         "", "", "", "", "", "", null, () => orderService.GetUserOrders(LoadCount, SelectedOrderType));

            // Dropped results leave the list and counters as the newer load sets them.
            if (loadVersion != ordersLoadVersion)
                return;

            if(orders == null)
            {
				return;
            }

            // An empty batch marks that no more orders are available.
            HaveMoreOrders = orders.Count > 0 ;

            foreach (var order in orders)
            {
                var orderVM = new OrderItemViewModel(orderService, externalMaps, userService);
                orderVM.Prepare(order);
                Orders.Add(orderVM);
            }

            this.LoadCount++;

            // Reached only after a successful fetch, so a failed fetch leaves this true from the
            // reset above.
            HaveOrderToDisplay = Orders.Count > 0;
        }

        public async Task LogOut()
		{
            // Logs out before navigating away, so the next screen opens with no user signed in.
            await userService.Logout();
            await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
        }
        public async Task ShowSetting()
        {
            TrackEvent("ShowSetting");

	        // Waits for the initial user load by polling every 100 ms behind a loading dialog, so
	        // settings open only after that load ends.
	        if (isLoadingUser)
	        {
		        await DialogsUtility.ShowLoadingAsync();
		        while (isLoadingUser)
		        {
			        await Task.Delay(100).ConfigureAwait(true);
		        }
		        await DialogsUtility.HideLoadingAsync();
	        }

            await navigationService.Navigate(typeof(SettingViewModel));
        }

        public async Task LoadMoreOrders()
        {
            // Unlike loadOrders, this neither clears the list nor resets LoadCount, and it
            // requests the batch after the ones already shown.
            var orders = await ServiceUtility.ExecuteAsync<List<Order>>(false, "", "", "", null, null,
                                                                         "", "", "", "", "", "", "", "", "", "", null, null,
                                                                         "", "", "", "", "", "", null, () => orderService.GetUserOrders(LoadCount, SelectedOrderType));

            if (orders == null)
            {
                return;
            }

            HaveMoreOrders = orders.Count > 0;

            foreach (var order in orders)
            {
                var orderVM = new OrderItemViewModel(orderService, externalMaps, userService);
                orderVM.Prepare(order);
                Orders.Add(orderVM);
            }

            this.LoadCount++;
        }

        public async Task Reload()
        {
            // Sets IsBusy instead of IsInitializing, so a manual reload can be shown apart from
            // the initial load.
            IsBusy = true;
            await loadOrders();
            IsBusy = false;
        }

        private ProfileOrderType selectedOrderType;
        public ProfileOrderType SelectedOrderType
        {
            get { return selectedOrderType; }
            set
            {
                // Setting the same value returns early and neither reloads nor raises a change
                // notification.
                if (this.selectedOrderType == value)
                    return;

                this.selectedOrderType = value;

                // The new type is already stored, so the reload fetches orders of that type.
                if(CurrentUser.EmailVerified)
                LoadOrders().ConfigureAwait(true);

                RaisePropertyChanged(() => SelectedOrderType);
            }
        }

        private bool haveOrderToDisplay;
        public bool HaveOrderToDisplay
        {
            get { return haveOrderToDisplay; }
            set
            {
                haveOrderToDisplay = value;

                // The message is picked from the order type current when the flag is cleared;
                // setting the flag true leaves the old text in place.
                if (!haveOrderToDisplay)
                    this.NoOrderIndicatorText = this.SelectedOrderType == ProfileOrderType.PastOrder ?  "You have no past orders" : "You currently have no tickets for an upcoming event" ;

                RaisePropertyChanged(() => HaveOrderToDisplay);
            }
        }

        private string noOrderIndicatorText;
        public string NoOrderIndicatorText
        {
            get { return noOrderIndicatorText; }
            set
            {
                SetProperty(ref noOrderIndicatorText, value);
            }
        }

        private bool isInitializing;
        public bool IsInitializing
        {
            get { return isInitializing; }
            set
            {
                SetProperty(ref isInitializing, value);
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                SetProperty(ref name, value);
            }
        }

        private string nameInitial;
        public string NameInitial
        {
            get { return nameInitial; }
            set
            {
                SetProperty(ref nameInitial, value);
            }
        }

        string emailAdress;
        public string EmailAddress
        {
            get { return emailAdress; }
            set { SetProperty(ref emailAdress, value); }
        }

        bool isMember;
        public bool IsMember
        {
            get { return isMember; }
            set { SetProperty(ref isMember, value); }
        }
    }
}
