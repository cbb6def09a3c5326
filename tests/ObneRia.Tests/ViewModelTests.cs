/*
 * Exercises the core view models without any screen. They are opened through the container's
 * MvxNavigationService, whose Requests list records each navigation with its view model instance,
 * and dialogs are read from UserDialogsStandIn. Open navigates and then picks the newest request
 * holding a T, Top gives the newest request of all, and WaitUntil polls for effects that land
 * after an await. All tests share one container and one database, so tests that count stored rows
 * clear them first or use their own ids, and each test that raises an alert dismisses it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Core;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ObneRia.Core;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using ObneRia.Core.ViewModels;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>
    /// Sets up Mvx as a device would and runs App.Initialize, with the app's data in a temp folder.
    /// No test here reaches the backend: the form rules stop before any call, and the lists the
    /// address form needs are read from the local repositories.
    /// </summary>
    public sealed class AppFixture
    {
        public AppFixture()
        {
            // The first fixture to run picks the folder and the others reuse it.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("OBNERIA_DATA_DIR")))
            {
                var dir = Path.Combine(Path.GetTempPath(), "obneria-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("OBNERIA_DATA_DIR", dir);
            }
            MvxSimpleSetup.Initialize(new App());
        }
    }

    /// <summary>
    /// These tests never run in parallel with each other, since they share the static Mvx container
    /// and UserDialogs.Instance.
    /// </summary>
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    [Collection("App")]
    public class ViewModelTests
    {
        /// <summary>
        /// The cast throws unless the container holds an MvxNavigationService itself; the concrete
        /// type is needed to reach Requests.
        /// </summary>
        static MvxNavigationService Navigation => (MvxNavigationService)Mvx.Resolve<IMvxNavigationService>();
        static UserDialogsStandIn Dialogs => (UserDialogsStandIn)UserDialogs.Instance;

        static IMvxViewModel Top => Navigation.Requests.LastOrDefault()?.ViewModelInstance;

        /// <summary>
        /// Last with a predicate throws when no request holds a T, so a screen that never opened
        /// fails here.
        /// </summary>
        static T Shown<T>() => (T)Navigation.Requests.Last(r => r.ViewModelInstance is T).ViewModelInstance;

        static async Task<T> Open<T>()
        {
            await Navigation.Navigate(typeof(T));
            return Shown<T>();
        }

        static async Task<T> Open<T, TParameter>(TParameter parameter)
        {
            await Navigation.Navigate(typeof(T), parameter);
            return Shown<T>();
        }

        /// <summary>
        /// Checks up to 100 times, 50 ms apart, about five seconds in all. It then asserts once
        /// more, so a condition that turns true during the last delay still passes.
        /// </summary>
        static async Task WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public void ContainerResolvesEveryInterfaceTheViewModelsTake()
        {
            // Collects every interface type taken by a constructor of a concrete view model in the
            // app assembly, each listed once.
            var taken = typeof(App).Assembly.GetTypes()
                .Where(t => typeof(IMvxViewModel).IsAssignableFrom(t) && !t.IsAbstract)
                .SelectMany(t => t.GetConstructors()).SelectMany(c => c.GetParameters())
                .Select(p => p.ParameterType).Where(t => t.IsInterface).Distinct().ToList();

            // These two guard against a scan that finds nothing, which would let the loop below
            // pass without checking anything.
            Assert.Contains(typeof(ObneRia.Core.Services.IUserService), taken);
            Assert.Contains(typeof(IRecentSearchHistoryRepository), taken);
            foreach (var type in taken)
                Assert.IsAssignableFrom(type, Mvx.Resolve(type));
        }

        [Fact]
        public async Task LoginNeedsAnEmailAndAPassword()
        {
            var login = await Open<LoginRegisterViewModel, bool>(false);

            login.EmailAddress = "ann@example";
            login.Password = "secret";
            Assert.False(login.IsButtonEnabled);
            // The return command is what marks the email Invalid; afterwards, assigning a valid
            // email alone turns it Valid.
            login.EmailAddressReturnCommand.Execute();
            Assert.Equal(FormStatus.Invalid, login.EmailFormStatus);

            login.EmailAddress = "ann@example.com";
            Assert.Equal(FormStatus.Valid, login.EmailFormStatus);
            Assert.True(login.IsButtonEnabled);

            login.Password = "";
            Assert.False(login.IsButtonEnabled);
            login.PasswordReturnCommand.Execute();
            Assert.Equal(FormStatus.Invalid, login.PasswordFormStatus);
            Assert.Equal("Please enter your password", login.PasswordInvalidString);
        }

        [Fact]
        public async Task RegisterNeedsAPasswordOf8To24WithALetterAndANumber()
        {
            var register = await Open<RegisterViewModel, bool>(false);
            register.EmailAddress = "ann@example.com";

            // Each is refused: "abc1234" has 7 characters, "abcdefgh" has no number, "12345678"
            // has no letter, and 24 'a's plus "1" make 25 characters.
            foreach (var password in new[] { "abc1234", "abcdefgh", "12345678", new string('a', 24) + "1" })
            {
                register.Password = password;
                Assert.False(register.IsButtonEnabled, password);
            }
            register.PasswordReturnCommand.Execute();
            Assert.Equal(FormStatus.Invalid, register.PasswordFormStatus);

            register.Password = "abcdefg1";
            Assert.Equal(FormStatus.Valid, register.PasswordFormStatus);
            Assert.True(register.IsButtonEnabled);
        }

        [Fact]
        public async Task ForgotPasswordRefusesABadEmailWithoutCallingTheService()
        {
            var forgot = await Open<ForgotPasswordViewModel, bool>(false);
            forgot.EmailAddress = "ann.example.com";

            await forgot.ForgotPasswordCommand.ExecuteAsync();

            // The alert, the cleared email and the absence of a loading indicator show that the
            // form stopped before the service call. Dismiss clears the dialog so later tests start
            // without it.
            var alert = Assert.IsType<AlertConfig>(Dialogs.Current);
            Assert.Equal("Please check that the email you entered is correct", alert.Title);
            Assert.Equal("", forgot.EmailAddress);
            Assert.False(Dialogs.IsLoading);
            Dialogs.Dismiss();
        }

        [Fact]
        public async Task ChangePasswordRefusesAWeakNewPassword()
        {
            var change = await Open<ChangePasswordViewModel>();
            change.OldPassword = "oldpassword1";
            change.NewPassword = "newpass";
            Assert.True(change.IsDoneEnabled);

            // Not awaited at once: the alert is waited for and dismissed first, and then the
            // command is left to finish.
            var done = change.DoneCommand.ExecuteAsync();
            await WaitUntil(() => (Dialogs.Current as AlertConfig)?.Title == "Invalid New Password");
            Dialogs.Dismiss();
            await done;

            // The refused "newpass" has 7 characters; it is cleared, focus returns to its field,
            // and Done turns off.
            Assert.Equal("", change.NewPassword);
            Assert.True(change.IsNewPasswordFocussed);
            Assert.False(change.IsDoneEnabled);
        }

        static readonly Country US = new Country { Id = 1, CountryISOCode = "US", CountryName = "United States" };
        static readonly StateProvince Texas = new StateProvince { Id = 44, StateProvinceAbbreviation = "TX", StateProvinceName = "Texas", Country = US };

        /// <summary>
        /// Texas is the only state saved, so a SelectedStateProvinceIndex of 0 picks it. Canada
        /// gives the country list a second entry.
        /// </summary>
        static async Task StoreCountriesAndStates()
        {
            await Mvx.Resolve<ICountryRepository>().SaveAll(new List<Country> { US, new Country { Id = 2, CountryISOCode = "CA", CountryName = "Canada" } });
            await Mvx.Resolve<IStateProvincesRepository>().SaveAll(new List<StateProvince> { Texas });
        }

        [Fact]
        public async Task NewAddressNeedsEveryRequiredField()
        {
            await StoreCountriesAndStates();
            var form = await Open<AddressViewModel, AddressViewModelInput>(new AddressViewModelInput { Address = new Address() });
            // The state list fills in after the form opens, so it is waited for before any field
            // is set.
            await WaitUntil(() => form.StateProvinces != null);

            Assert.Equal("Add Address", form.Title);
            Assert.Equal("US", form.Country.CountryISOCode);
            form.AddresseeName = "Ann Lee";
            form.AddressLineOne = "1 Main St";
            form.City = "Austin";
            form.PostalCode = "78701";
            // Every text field is filled but no state is chosen yet, so Done stays off until the
            // index is set.
            Assert.False(form.IsDoneEnabled);

            form.SelectedStateProvinceIndex = 0;
            Assert.True(form.IsDoneEnabled);

            form.City = "";
            Assert.False(form.IsDoneEnabled);
        }

        [Fact]
        public async Task EditedAddressNeedsAChange()
        {
            await StoreCountriesAndStates();
            await Mvx.Resolve<IAddressRepository>().Save(new Address
            {
                Id = 4711, AddresseeName = "Ann Lee", Address1 = "1 Main St", City = "Austin", PostalCode = "78701",
                Country = US, StateProvince = Texas, IsActive = true,
            });
            // Only the Id is passed; the title and City show that the form loads the rest of
            // address 4711 from the local repository.
            var form = await Open<AddressViewModel, AddressViewModelInput>(new AddressViewModelInput { Address = new Address { Id = 4711 } });
            await WaitUntil(() => form.StateProvinces != null);

            Assert.Equal("Edit Address", form.Title);
            Assert.Equal("Austin", form.City);
            Assert.False(form.IsDoneEnabled);

            form.City = "Dallas";
            Assert.True(form.IsDoneEnabled);
            // Setting City back to its stored value turns Done off again, so the form compares
            // against the stored address rather than tracking whether anything was edited.
            form.City = "Austin";
            Assert.False(form.IsDoneEnabled);
        }

        /// <summary>
        /// Sets the prefixes of lengths 1, 2, 4 and 5, as a user types "12/34". It skips the slash,
        /// which the view model adds itself, as "7" becoming "07/" below shows.
        /// </summary>
        static void TypeExpiry(CreditCardViewModel card, string text)
        {
            foreach (var length in new[] { 1, 2, 4, 5 })
                card.ExpirationDateText = text.Substring(0, length);
        }

        [Fact]
        public async Task CardExpiryIsMMSlashYYInAFutureMonth()
        {
            var card = await Open<CreditCardViewModel, CreditCard>(new CreditCard());
            card.CardHolderName = "Ann Lee";
            card.FullCardNumber = "4111111111111111";
            card.BillingAddress = new Address { City = "Austin" };

            card.ExpirationDateText = "7";
            Assert.Equal("07/", card.ExpirationDateText);

            var past = await Open<CreditCardViewModel, CreditCard>(new CreditCard());
            // The last key of "01/20" is refused as a past month, so the text stops at "01/2" and
            // ExpirationMonth stays -1.
            TypeExpiry(past, "01/20");
            Assert.Equal("01/2", past.ExpirationDateText);
            Assert.Equal(-1, past.ExpirationMonth);

            var thisMonth = DateTime.Now.ToString("MM/yy");
            var current = await Open<CreditCardViewModel, CreditCard>(new CreditCard());
            TypeExpiry(current, thisMonth);
            // The current month does not complete a date either.
            Assert.NotEqual(thisMonth, current.ExpirationDateText);

            // A month of "00" is refused as it is typed, so the year never completes a date that
            // cannot be read.
            var zero = await Open<CreditCardViewModel, CreditCard>(new CreditCard());
            foreach (var key in "0034")
                zero.ExpirationDateText += key;
            // Trace: the first "0" is kept, the second is refused, "3" makes month 03 and adds the
            // slash, and "4" follows it.
            Assert.Equal("03/4", zero.ExpirationDateText);

            Assert.False(card.IsDoneEnabled);
            TypeExpiry(card, "12/34");
            Assert.Equal("12/34", card.ExpirationDateText);
            Assert.Equal(12, card.ExpirationMonth);
            // The two-digit 34 becomes a four-digit ExpirationYear. With the expiry set, the card
            // is complete and Done turns on.
            Assert.Equal(2034, card.ExpirationYear);
            Assert.True(card.IsDoneEnabled);
        }

        [Fact]
        public async Task RecentSearchesAreStoredOnce()
        {
            var history = Mvx.Resolve<IRecentSearchHistoryRepository>();
            // The history is shared with other tests, so it is emptied first to make the expected
            // list exact.
            await history.DeleteAll();
            var suggestions = await Open<SuggestionsViewModel>();

            await suggestions.SaveRecentSearchHistory("Rock");
            await suggestions.SaveRecentSearchHistory("Rock");
            await suggestions.SaveRecentSearchHistory("rock");
            await suggestions.SaveRecentSearchHistory("");

            // The repeated "Rock" is stored once, "rock" is kept as a separate entry, and the
            // empty text is not stored. Entries come back in the order they were saved.
            Assert.Equal(new[] { "Rock", "rock" }, (await history.GetAll()).Select(h => h.RecentSearchText));
        }

        [Fact]
        public void OrderShowsTheEventsTimeOfDay()
        {
            var order = Mvx.IocConstruct<OrderItemViewModel>();
            order.Prepare(new Order { eventDate = new DateTime(2027, 2, 12, 20, 0, 0), venueName = "Riverside Arena" });

            // 20:00 reads as "8:00 PM", and the venue name follows after " - ".
            Assert.Equal("8:00 PM", order.EventTime);
            Assert.Equal("8:00 PM - Riverside Arena", order.EventTimeAndLocation);
        }

        [Fact]
        public async Task LoginRegisterHandsItsCloseTypeBackToTheCaller()
        {
            // Not awaited here: the task completes only when the login screen closes with its
            // result.
            var result = Navigation.Navigate<LoginRegisterViewModel, bool, RegisterAndLoginCloseType>(true);
            var login = Shown<LoginRegisterViewModel>();

            await login.ShowRegisterCommand.ExecuteAsync();

            Assert.Equal(RegisterAndLoginCloseType.SwitchToRegister, await result);
            Assert.DoesNotContain(Navigation.Requests, r => r.ViewModelInstance == login);

            // The ticket checkout loop reopens the screen each switch asks for and stops at Close.
            UserUtility.CurrentUserId = UserUtility.USERID_NOT_LOGGED_IN;
            var eventDetail = Mvx.IocConstruct<EventDetailViewModel>();
            eventDetail.Prepare(new Event());
            eventDetail.RequireLogin = true;
            // The ticket model is built on that event detail, which requires login while no user
            // is signed in.
            var ticket = new TicketDataViewModel(eventDetail, Mvx.Resolve<ObneRia.Core.Services.IUserService>());
            ticket.Prepare(new TicketData { UserSection = "101", UserRow = "5", Price = 45, DeliveryOptions = new DeliveryOptions() });

            var checkout = ticket.CheckoutSelectedTicket();
            await WaitUntil(() => Top is LoginRegisterViewModel);
            var first = (LoginRegisterViewModel)Top;
            await first.ShowRegisterCommand.ExecuteAsync();
            // Asking to register reopens the login screen as a new instance, so the wait looks for
            // one other than the first.
            await WaitUntil(() => Top is LoginRegisterViewModel again && again != first);
            await ((LoginRegisterViewModel)Top).ForgotPasswordCommand.ExecuteAsync();
            await WaitUntil(() => Top is ForgotPasswordViewModel);
            var forgot = Shown<ForgotPasswordViewModel>();
            await forgot.CloseCommand.ExecuteAsync();
            await checkout;

            // Closing the forgot-password screen ends the loop, and no checkout page was ever
            // opened.
            Assert.DoesNotContain(Navigation.Requests, r => r.ViewModelInstance == forgot);
            Assert.DoesNotContain(Navigation.Requests, r => r.ViewModelInstance is CheckoutWebViewModel);
        }
    }
}
