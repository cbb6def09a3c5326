/*
 * Drives the Android screens end to end. Each test starts the app with AndroidHost.Launch and
 * waits for the splash to hand over to the intro or the main feed. It then acts on views by their
 * id names, or opens a view model through the MvvmCross navigation service and checks the screen
 * bound to it. AndroidHost.Describe() dumps the current screen as text; it serves as the failure
 * message and, in several tests, as the text being searched. The signed-in state carries over
 * between tests, so a test that needs a given state sets it first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using Microsoft.AppCenter.Push;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Services;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.Views;
using ObneRia.Droid.Views.Others;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>The app's screens, started from its launcher through the Android stand-in and bound to their view models.</summary>
    [Collection("Android")]
    public class DroidViewTests : IClassFixture<BackendFixture>
    {
        /// <summary>
        /// Waits until the foremost activity is a T and returns it, or returns null when the wait
        /// gives up, so a caller's Assert.NotNull reports a screen that never appeared. The cast
        /// goes through object because C# allows no direct cast from the activity's type to T.
        /// </summary>
        static T Screen<T>() where T : class => AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is T) ? (T)(object)AndroidHost.CurrentActivity : null;

        /// <summary>
        /// Reads inside AndroidHost.Invoke, like the other view accesses here. The cast throws if
        /// the view with that id is not a TextView.
        /// </summary>
        static string Text(string idName) => AndroidHost.Invoke(() => ((TextView)AndroidHost.FindView(idName)).Text);

        [Fact]
        public void LauncherRunsSetupAndShowsTheSplashSetUpScreen()
        {
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));

            // Searches every activity, not only the current one, because the splash may already
            // have moved on by the time the wait first checks.
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.Activities.OfType<SplashSetUpView>().Any()), AndroidHost.Describe());
            var splash = AndroidHost.Activities.OfType<SplashSetUpView>().First();
            Assert.IsType<SplashSetUpViewModel>(((IMvxView)splash).ViewModel);
            // App.Initialize registered the services, and the splash's view model moves on to the intro or the feed.
            Assert.True(Mvx.CanResolve<IUserService>());
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is SplashIntroScreen || AndroidHost.CurrentActivity is MainFeedCustomizableView), AndroidHost.Describe());
        }

        [Fact]
        public async Task LoginRegisterScreenBindsBothWays()
        {
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is SplashIntroScreen || AndroidHost.CurrentActivity is MainFeedCustomizableView), AndroidHost.Describe());
            // The signed-in state outlives earlier tests, so it is cleared to make the screen open
            // in its signed-out form.
            if (UserUtility.IsLoggedIn)
                await Mvx.Resolve<IUserService>().Logout();
            // What the feed's profile button does for a signed-out user.
            await Mvx.Resolve<IMvxNavigationService>().Navigate<bool>(typeof(LoginRegisterViewModel), false);
            var screen = Screen<LoginRegisterView>();
            Assert.NotNull(screen);
            var viewModel = (LoginRegisterViewModel)((IMvxView)screen).ViewModel;

            // Focus goes to the email field, text is entered, then focus moves to the password
            // field. The email error is expected only after that move, and it is waited for
            // because it may not show at once.
            AndroidHost.Invoke(() => AndroidHost.FindView("SignUpEmailAddressTextField").RequestFocus());
            AndroidHost.EnterText("SignUpEmailAddressTextField", "not-an-email");
            AndroidHost.Invoke(() => AndroidHost.FindView("SignUpPasswordTextField").RequestFocus());

            // This checks the view-to-model direction; the label, its text and the disabled button
            // check the model-to-view direction.
            Assert.Equal("not-an-email", viewModel.EmailAddress);
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.FindView("EmailAddressDetailLabel").Visibility == ViewStates.Visible));
            Assert.Equal("Please enter a valid Email Address", Text("EmailAddressDetailLabel"));
            Assert.False(AndroidHost.Invoke(() => AndroidHost.FindView("SignUpButton").Enabled));
        }

        [Fact]
        public async Task AddressesScreenListsTheAddressesAndOpensTheTappedOne()
        {
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is SplashIntroScreen || AndroidHost.CurrentActivity is MainFeedCustomizableView), AndroidHost.Describe());
            // The GUID gives a new e-mail on every run, so a new account is registered each time.
            await Mvx.Resolve<IUserService>().Register($"user{Guid.NewGuid():N}@example.com", "secret1");
            await BackendTests.AddAddress();
            await Mvx.Resolve<IMvxNavigationService>().Navigate(typeof(SettingViewModel));
            Assert.NotNull(Screen<SettingView>());

            AndroidHost.Click("setting_shipping_add_");
            Assert.NotNull(Screen<AddressesView>());
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.FindView("AddressInfoLabel") != null), AndroidHost.Describe());
            Assert.StartsWith("Ann Lee", Text("AddressInfoLabel"));

            AndroidHost.ClickListItem("addresses_recyclerview", 0);
            Assert.NotNull(Screen<AddressView>());
            // The state name is waited for before the street is checked, since the address screen
            // may fill in after it appears.
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.Describe().Contains("\"Texas\"")), AndroidHost.Describe());
            Assert.Contains("\"1 Main St\"", AndroidHost.Describe());
        }

        [Fact]
        public void APushOpensAPageWhoseViewModelTakesServices()
        {
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is SplashIntroScreen || AndroidHost.CurrentActivity is MainFeedCustomizableView), AndroidHost.Describe());

            // The push's CustomData names a view model under "page", and that model's screen is
            // what should open.
            AndroidHost.Invoke(() => Push.Deliver(new PushNotificationReceivedEventArgs { CustomData = { ["page"] = "ReferralViewModel" } }));

            Assert.IsType<ReferralViewModel>(((IMvxView)Screen<ReferralView>()).ViewModel);
        }

        [Fact]
        public async Task TypingASearchShowsPerformerVenueAndEventRows()
        {
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.CurrentActivity is SplashIntroScreen || AndroidHost.CurrentActivity is MainFeedCustomizableView), AndroidHost.Describe());
            // What the feed's search bar does.
            await Mvx.Resolve<IMvxNavigationService>().Navigate(typeof(SuggestionsViewModel));
            Assert.NotNull(Screen<SuggestionsView>());

            AndroidHost.EnterText("search_src_text", "Austin");

            // The first event row is the one with the header, the next ones are plain rows.
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.Describe().Contains("(layout search_textv1)")), AndroidHost.Describe());
            var screen = AndroidHost.Describe();
            Assert.Contains("\"Austin Armadillos\"", screen);
            Assert.Contains("\"Riverside Arena\"", screen);
            // The closing parenthesis keeps "(layout search_textv1)" from matching inside "(layout
            // search_textv1_header)". That way the two IndexOf calls find different rows, and the
            // header row must come first.
            Assert.True(screen.IndexOf("(layout search_textv1_header)") < screen.IndexOf("(layout search_textv1)"), screen);
            // An event row's layout has no nested list, so the row shows its event.
            Assert.True(AndroidHost.WaitUntil(() => AndroidHost.Describe().Contains("#feed_item_name \"The Midnight Owls\"")), AndroidHost.Describe());
        }
    }
}
