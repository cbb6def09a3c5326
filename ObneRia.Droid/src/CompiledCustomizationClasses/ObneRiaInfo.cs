/*
 * Holds compile-time constants for app identity, keys, hosts, branding colour and launch flags.
 * Because they are const, their values are copied into any assembly that uses them, so changing
 * one means rebuilding those callers.
 */
namespace ObneRia.Droid.CompiledCustomizationClasses
{
    public static class ObneRiaInfo
    {
        public const string AppId = "YOUR_APP_ID";
        public const string BuildId = "YOUR_BUILD_ID";
        /// <summary>
        /// Hex colour string in #RRGGBB form.
        /// </summary>
        public const string AppSplashBGColor = "#0077ff";
        public const string AppToken = "YOUR_APP_TOKEN";
        public const string CheckoutBaseUrl = "checkout.showpass.example";
        public const int Wcid = 3551;
        public const string AppName = "ShowPass";
        public const string AppCenterAppKey = "YOUR_APPCENTER_APP_KEY";
        public const string BranchKey = "YOUR_BRANCH_KEY";
        public const string BranchLink = "showpass.example";
        public const string BranchAltLink = "showpass-alternate.example";
        public const string BranchDataScheme = "showpass";
        public const string HostBaseUrl = "https://appbuilder.example";
        public const string PhoneNumber = "+15555550100";
        public const bool RequestPNOnLaunch = false;
        public const bool RequestLocationOnLaunch = false;
        public const bool ShowStartupViews = true;
    }
}
