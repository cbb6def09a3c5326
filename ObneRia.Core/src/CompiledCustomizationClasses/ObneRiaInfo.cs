/*
 * Compile-time settings for one app build: the target OS, app and build identifiers, tokens and
 * keys, hosts used for checkout, links and the app-maker site, a phone number, splash colour, and
 * flags for creator mode and for which prompts and views appear at launch. Because every member is
 * const, its value is copied into each calling assembly when that assembly compiles, so a change
 * takes effect only after the code that reads it is rebuilt.
 */
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.CompiledCustomizationClasses{

    public static class ObneRiaInfo{
        public const OS CurrentOS = OS.Android;
        public const string AppId = "YOUR_APP_ID";
        public const string BuildId = "YOUR_BUILD_ID";
        public const string AppSplashBGColor = "#0077ff";
        public const string AppToken = "YOUR_APP_TOKEN";
        public const string CheckoutBaseUrl = "checkout.eventpass.example";
        public const int Wcid = 3551;
        public const string AppName = "EventPass";
        public const string AppCenterAppKey = "YOUR_APPCENTER_APP_KEY";
        public const string BranchKey = "YOUR_BRANCH_KEY";
        public const string BranchLink = "links.eventpass.example";
        public const string BranchAltLink = "links-alternate.eventpass.example";
        public const string BranchDataScheme = "eventpass";
        public const string HostBaseUrl = "https://appmaker.eventpass.example";
        public const string PhoneNumber = "+15555550100";
        public const string CreatorToken = "";
        public const bool IsCreator = false;
        public const string AppMakerVersion = "";
        public const bool IsCreating = false;
        public const bool RequestPNOnLaunch = false;
        public const bool RequestLocationOnLaunch = false;
        public const bool ShowStartupViews = true;
    }
}
