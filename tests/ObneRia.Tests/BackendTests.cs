using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Platform;
using ObneRia.Backend;
using ObneRia.Core;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using ObneRia.Core.ViewModels;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>The app's own services against the backend stand-in.</summary>
    [Collection("Backend")]
    public class BackendTests
    {
        /// <summary>
        /// Shared with every test in the collection; ExpiredTokenIsRenewedByTheRetry overwrites its
        /// stored auth token directly.
        /// </summary>
        readonly BackendFixture fixture;

        public BackendTests(BackendFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The "N" format prints the Guid as 32 hex digits without hyphens, so each call gives an
        /// address that no earlier test has registered.
        /// </summary>
        static string NewEmail() => $"user{Guid.NewGuid():N}@example.com";

        /// <summary>
        /// Callers register a user first, so the address is added under that session; the Address
        /// that comes back carries the Id the tests rely on later.
        /// </summary>
        internal static async Task<Address> AddAddress()
        {
            return await Mvx.Resolve<IAddressService>().AddUserAddress(new Address
            {
                AddresseeName = "Ann Lee",
                Address1 = "1 Main St",
                City = "Austin",
                PostalCode = "78701",
                Country = new Country { Id = 1, CountryISOCode = "US", CountryName = "United States" },
                StateProvince = new StateProvince { Id = 44, StateProvinceAbbreviation = "TX", StateProvinceName = "Texas" },
                IsActive = true,
            });
        }

        [Fact]
        public async Task RegisterThenLoginThenGetCurrentUser()
        {
            var users = Mvx.Resolve<IUserService>();
            var email = NewEmail();

            var registered = await users.Register(email, "secret1");
            // Logging out before Login makes the second call a real sign-in rather than reuse of
            // the session that Register opened.
            await users.Logout();
            var loggedIn = await users.Login(email, "secret1");
            var current = await users.GetCurrentUser(true);

            Assert.Equal(registered.Id, loggedIn.Id);
            Assert.Equal(email, current.EmailAddress);
            // Checks that the static UserUtility follows the signed-in account and not just the
            // value the service returned.
            Assert.Equal(registered.Id, UserUtility.CurrentUserId);
            Assert.False(UserUtility.IsMember);
        }

        [Fact]
        public async Task LoginChecksThePasswordAndTheEmail()
        {
            var users = Mvx.Resolve<IUserService>();
            var email = NewEmail();
            await users.Register(email, "secret1");

            // A known address with the wrong password and an unknown address give two different
            // exception types.
            await Assert.ThrowsAsync<UnAuthorizedServiceException>(() => users.Login(email, "wrong"));
            await Assert.ThrowsAsync<NotFoundServiceException>(() => users.Login(NewEmail(), "secret1"));
        }

        [Fact]
        public async Task SecondRegisterShowsTheAlreadyCreatedAlert()
        {
            var users = Mvx.Resolve<IUserService>();
            var email = NewEmail();
            await users.Register(email, "secret1");
            var dialogs = (UserDialogsStandIn)DialogsUtility.UserDialogs;

            // The call is started without being awaited, so the test can find the alert it raises
            // and dismiss it while the call is still running.
            var second = ServiceUtility.ExecuteAsync<User>(alertAlreadyCreatedExceptionTitle: "Account exists",
                func: () => users.Register(email, "secret2"));
            // Polls every 50 ms, up to 200 times (about 10 s), until the alert with the given
            // title is on screen.
            for (var i = 0; i < 200 && !(dialogs.Current is AlertConfig shown && shown.Title == "Account exists"); i++)
                await Task.Delay(50);
            Assert.True(dialogs.Dismiss());

            // Once the alert is dismissed, the failed register ends with null instead of throwing.
            Assert.Null(await second);
        }

        [Fact]
        public async Task FacebookTokenSignsInItsLinkedAccountUntilUnlinked()
        {
            var users = Mvx.Resolve<IUserService>();
            var facebook = new FacebookLoginPayload { AccessToken = Guid.NewGuid().ToString("N") };

            // A token the backend has not seen before creates an account; the same token after
            // Logout must sign that account in again.
            var created = await users.ContinueWithFacebook(facebook);
            await users.Logout();
            var again = await users.ContinueWithFacebook(facebook);
            var linked = await users.GetConnectedAccounts();
            await users.UnLinkAccountWithFacebook();

            Assert.Equal(created.Id, again.Id);
            Assert.Equal("facebook", linked.Single().IdentityProvider);
            Assert.Equal(created.EmailAddress, linked.Single().IdentityEmail);
            Assert.Empty(await users.GetConnectedAccounts());
            // Unlinked, the token no longer reaches the account, whose e-mail is taken.
            await Assert.ThrowsAsync<AlreadyCreatedServiceException>(() => users.ContinueWithFacebook(facebook));
        }

        [Fact]
        public async Task ExpiredTokenIsRenewedByTheRetry()
        {
            // A stale token forces ExecuteAsync to take its renew-and-retry path.
            fixture.Credentials.AuthToken = "expired-token";

            var segments = await ServiceUtility.ExecuteAsync(() => Mvx.Resolve<IFeedTypeService>().GetFeedSegments());

            Assert.NotEmpty(segments);
            Assert.NotEqual("expired-token", fixture.Credentials.AuthToken);
            Assert.False(string.IsNullOrEmpty(fixture.Credentials.AuthToken));

            // A call refused again on the new session is retried once, not without end.
            int calls = 0, voidCalls = 0;
            // Worked trace: call 1 throws, the session is renewed, call 2 throws again, and the
            // helper gives up with null. The threshold of 50 is never reached, so calls ends at 2,
            // which shows exactly one retry.
            var refused = await ServiceUtility.ExecuteAsync(async () => ++calls < 50 ? throw new AuthorizationTokenErrorServiceException() : "answered");
            // The same check for the overload that returns no value, counted separately in
            // voidCalls.
            await ServiceUtility.ExecuteAsync(func: async () => { if (++voidCalls < 50) throw new AuthorizationTokenErrorServiceException(); });
            Assert.Null(refused);
            Assert.Equal(new[] { 2, 2 }, new[] { calls, voidCalls });
        }

        [Fact]
        public async Task OrderWhoseDetailFailsStillShowsItsVenueAndNotes()
        {
            await Mvx.Resolve<IUserService>().Register(NewEmail(), "secret1");
            // IocConstruct builds the view model with its constructor dependencies taken from the
            // container.
            var order = Mvx.IocConstruct<OrderItemViewModel>();
            order.Prepare(new Order { orderId = 1, venueName = "Riverside Arena", venueAddress = "1 River Rd, Austin, TX" });
            // The new user has no order 1, so the detail request fails.
            await order.Initialize();
            var dialogs = (UserDialogsStandIn)DialogsUtility.UserDialogs;

            // One alert takes its title from the order's venue name and the other has a fixed
            // title, so both must still work when the order detail could not be loaded.
            foreach (var (command, title) in new[] { (order.ShowLocationCommand, "Riverside Arena"), (order.ShowTicketNotesCommand, "Important Notes") })
            {
                var shown = command.ExecuteAsync();
                // Polls for up to 100 × 50 ms (5 s) before dismissing.
                for (var i = 0; i < 100 && !(dialogs.Current is AlertConfig alert && alert.Title == title); i++)
                    await Task.Delay(50);
                Assert.True(dialogs.Dismiss(), title);
                await shown;
                // After the command finishes, the loading indicator must be cleared, even on this
                // failure path.
                Assert.False(dialogs.IsLoading);
            }
        }

        [Fact]
        public async Task CheckoutOrdersTheChosenTicket()
        {
            var checkout = Mvx.IocConstruct<CheckoutViewModel>();
            // The ticket offers splits of 1, 2 and 4.
            checkout.Prepare(new CheckoutViewModelInput(new TicketData { Id = 5001, Splits = new List<int> { 1, 2, 4 } }, new Event(), false));

            await checkout.Initialize();

            // The first cart line carries the id of the ticket that was passed in.
            Assert.Equal(5001, checkout.CurrentCheckoutOrder.Cart.LineItems[0].productId);
            Assert.Equal("$85", checkout.TotalText);
        }

        [Fact]
        public async Task AddEditAndRemoveAnAddress()
        {
            await Mvx.Resolve<IUserService>().Register(NewEmail(), "secret1");
            var addresses = Mvx.Resolve<IAddressService>();

            var added = await AddAddress();
            added.Address1 = "2 Oak Ave";
            await addresses.UpdateUserAddress(added);
            // Passing true asks for the list again after the update, so the edited street shows up
            // in what is returned.
            var listed = await addresses.GetUserAddresses(true);
            await addresses.RemoveUserAddress(listed.Single());

            Assert.True(added.Id > 0);
            Assert.Equal("2 Oak Ave", listed.Single().Address1);
            // After the removal, a fresh list is empty.
            Assert.Empty(await addresses.GetUserAddresses(true));
        }

        [Fact]
        public async Task AddACreditCard()
        {
            await Mvx.Resolve<IUserService>().Register(NewEmail(), "secret1");
            var address = await AddAddress();
            var cards = Mvx.Resolve<ICreditCardService>();

            // 4111111111111111 is the well-known Visa test number. Setting the expiry two years
            // after the current year keeps the card unexpired whenever the test runs.
            var card = await cards.AddCreditCard(new CreditCard
            {
                CardHolderName = "Ann Lee",
                CardNumber = "4111111111111111",
                ExpirationYear = DateTime.Today.Year + 2,
                ExpirationMonth = 3,
                BillingAddress = address,
            });

            Assert.Equal("Visa", card.Type);
            Assert.EndsWith("1111", card.MaskedCardNumber);
            // The saved card keeps the billing address that was added just before it.
            Assert.Equal(address.Id, card.BillingAddress.Id);
            Assert.Single(await cards.GetUserCreditCards(true));
        }

        [Fact]
        public async Task SearchSuggestionsMatchEventsPerformersAndVenues()
        {
            var suggestions = Mvx.Resolve<ISearchSuggestionService>();

            // The same call, with no location, matches a band, a venue name and a city.
            var owls = await suggestions.GetSuggestions("midnight owls", 0, null);
            var hall = await suggestions.GetSuggestions("lakeshore", 0, null);
            var austin = await suggestions.GetSuggestions("austin", 0, null);

            // The band's past show is not offered.
            Assert.Equal(new[] { 101, 102 }, owls.Events.Results.Select(e => e.Id));
            Assert.Equal("The Midnight Owls", owls.Performers.Results.Single().name);
            Assert.Equal(2, owls.Performers.Results.Single().eventCount);
            Assert.Empty(owls.Venues.Results);
            Assert.Equal("Lakeshore Hall", hall.Venues.Results.Single().name);
            Assert.Equal("Chicago", hall.Events.Results.Single().City.Text.Name);
            // A city keeps its position to the fraction of a degree.
            Assert.Equal(30.2672, austin.Cities.Results.Single().latitude);

            // On a phone whose language writes decimals with a comma, the location still narrows
            // the events to the nearby one.
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes 41.8781 as "41,8781", so any place that formats the location with the
            // current culture would send a different value.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var chicago = new Location { latitude = 41.8781, longitude = -87.6298 };
                var near = await suggestions.GetSuggestions("midnight owls", 0, chicago);
                Assert.Equal(new[] { 102 }, near.Events.Results.Select(e => e.Id));
            }
            finally
            {
                // Restores the caller's culture so later code on this flow formats numbers as
                // before.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task FeedSegmentsThenFeedItems()
        {
            var segments = await Mvx.Resolve<IFeedTypeService>().GetFeedSegments();
            // Picks the first sub-segment of the first segment under "Sports".
            var baseball = segments.Single(s => s.Name == "Sports").Segments[0].SubSegments[0];

            var items = await Mvx.Resolve<IFeedItemService>().GetFeedItemsFromFeedSubsegment(baseball);

            Assert.Equal("Event", items.Type);
            // The single feed item is turned into an Event to read its id.
            Assert.Equal(103, new Event(items.FeedItems.Single()).Id);
        }

        [Fact]
        public async Task MembershipCheckoutDeclinesWhileUnpaid()
        {
            var users = Mvx.Resolve<IUserService>();
            await users.Register(NewEmail(), "secret1");
            var membership = Mvx.Resolve<IMembershipService>();

            await Assert.ThrowsAsync<BadRequestServiceException>(() => membership.CheckoutMembership("nonce"));
            // Reloading the user makes UserUtility.IsMember reflect the backend's record after the
            // declined checkout.
            await users.GetCurrentUser(true);
            Assert.False(UserUtility.IsMember);

            Billing.Paid = true;
            try
            {
                await membership.CheckoutMembership("nonce");
            }
            finally
            {
                // Billing.Paid is static and shared by the whole collection, so it is reset even
                // when the checkout throws.
                Billing.Paid = false;
            }
            await users.GetCurrentUser(true);
            Assert.True(UserUtility.IsMember);
        }
    }
}
