/*
 * Drives a checkout that runs in a web view. Prepare stores the ticket input, picks a starting
 * quantity and reads the saved credential. Initialize loads the bootstrap script for the login or
 * no-login checkout page and fills its placeholders. It then sets WebViewUrl to the checkout
 * address and, when login is required, checks membership pricing. That check can set a savings
 * button and open a membership prompt. The LoginFailed and IsLoggedInWebview setters rebuild the
 * script from the kept template. ShowOrder reports a completed order once. The commands go back,
 * reopen the membership prompt, open links in a modal over https and call support.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Plugins.PhoneCall;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.ViewModels {
    public class CheckoutWebViewModel : MvxViewModelExtended<CheckoutViewModelInput> {
        CheckoutViewModelInput checkoutViewModelInput;
        TicketData ticketData;
        Event currentEvent;
        /// <summary>
        /// Read once in Prepare; EmailAddress and Password read from it whenever the script
        /// placeholders are filled.
        /// </summary>
        TNCredential tnCredential;
        
        private readonly IUserService userService;
        private readonly IWebviewService webviewService;
        private readonly IMembershipService membershipService;
        private readonly IMvxPhoneCallTask phoneCallTask;

        public IMvxAsyncCommand BackCommand { get; private set; }
        public IMvxAsyncCommand ShowMembershipPromptCommand { get; private set; }
        public IMvxAsyncCommand<string> ShowWebViewPromptCommand { get; private set; }
        public IMvxCommand ContactSupportCommand { get; private set; }

        /// <summary>
        /// Set on the first ShowOrder call, so an order is reported at most once per instance.
        /// </summary>
        private bool sentOrderSuccess;

        //Bindable data
        private bool loginFailed = false;
        private bool isLoggedInWebview = false;
        /// <summary>
        /// The script as received, with its placeholders still in place; later flag changes start
        /// from this copy, because BootstrapScript no longer has them.
        /// </summary>
        private string originalBootstrapScript;
        private bool requireLogin;

        private bool shouldPromptMembership = false;
        private int quantitySelected;
        private bool isShowMembershipPromptButton;
        private string membershipPromptButtonText = "";
        private string webViewUrl;
        private string bootstrapScript;
        private bool isInitializing;
        private bool shouldDestroyWebView;

        public CheckoutWebViewModel(IUserService userService, IWebviewService webviewService, IMembershipService membershipService, IMvxPhoneCallTask phoneCallTask)
        {
            this.userService = userService;
            this.webviewService = webviewService;
            this.membershipService = membershipService;
            this.phoneCallTask = phoneCallTask;

            BackCommand = new MvxAsyncCommand(Back);
            ShowMembershipPromptCommand = new MvxAsyncCommand(ShowMembershipPrompt);
            ShowWebViewPromptCommand = new MvxAsyncCommand<string>(ShowWebViewPrompt);
            ContactSupportCommand = new MvxCommand(ContactSupport);
        }

        public override async Task Initialize()
        {
            IsInitializing = true;

            // requireLogin has to be set before LoadBootstrapScript, because both the page name
            // and the placeholder filling depend on it.
            requireLogin = checkoutViewModelInput.RequireLogin;

            await LoadBootstrapScript();
            // WebViewUrl is set even when no script came back.
            WebViewUrl = Url;
            if (requireLogin) {
                await LoadMembershipInfo();
            }
        }

        public override void ViewDestroy()
        {
            // The flag is raised before the base teardown so a bound view can release its web
            // view.
            ShouldDestroyWebView = true;
            base.ViewDestroy();
        }

        public override async Task InitializeFromReload()
        {
            // After a reload this screen closes itself instead of rebuilding its state.
            await navigationService.Close(this);
        }

        private async Task ShowMembershipPrompt()
        {
            TrackEvent("ShowMembershipPrompt", new Dictionary<string, string>() { { "MembershipPromptButtonText", MembershipPromptButtonText } });
            await DialogsUtility.ShowLoadingAsync();
            MembershipInfoResponse membershipInfo = await ServiceUtility.ExecuteAsync(
                false, "", "", "", null, null,
                "", "", "", "", "", "", "", "", "", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => membershipService.GetMembershipInfo());
            // When the membership info is null, the loading dialog is hidden and this returns.
            if (membershipInfo == null)
            {
                await DialogsUtility.HideLoadingAsync();
                return;
            }
            var precheckoutMembershipInput = new PreCheckoutMembershipPromptInput() {
                checkoutViewModelInput = checkoutViewModelInput,
                membershipInfo = membershipInfo
            };
            await DialogsUtility.HideLoadingAsync();
            MembershipReturnType returnType = await navigationService.Navigate<EventDetailMembershipViewModel, PreCheckoutMembershipPromptInput, MembershipReturnType>(precheckoutMembershipInput);

            if (returnType == MembershipReturnType.Accept)
            {
                // After Accept, this screen is closed and a new checkout is opened with the same
                // input, so Initialize, LoadMembershipInfo included, runs again.
                await Task.Delay(100);
                await navigationService.Close(this);
                await navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), checkoutViewModelInput);
            }
        }

        private async Task ShowWebViewPrompt(string url)
        {
            TrackEvent("To " + url);
            string secureUrl = url.Replace("http://", "https://");

            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject(secureUrl, ""));
        }

        private async Task LoadMembershipInfo()
        {
            // The current user is awaited before UserUtility.IsMember is read; members get no
            // membership pricing.
            await userService.GetCurrentUser(false);

            if (UserUtility.IsMember) {
                return;
            }

            MembershipInfoResponse membershipInfo = null;
            membershipInfo = await ServiceUtility.ExecuteAsync(
                false, "", "", "", null, null,
                "", "", "", "", "", "", "", "", "", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => membershipService.GetMembershipInfo());


            if (membershipInfo == null)
            {
                return;
            }
            double membershipPrice = membershipInfo.MembershipPrice;
            // Tier bounds are inclusive and only the first tier that holds the price is used,
            // because of the break below. If no tier matches, the button state is left unchanged.
            foreach(TierPrice tierPrice in membershipInfo.TierPrices)
            {
                if (ticketData.Price >= tierPrice.StartPrice && ticketData.Price <= tierPrice.EndPrice)
                {
                    double serviceFee = tierPrice.ServiceFee;
                    double originalPrice = ticketData.Price * QuantitySelected;
                    // ServiceFee is a percentage. Example: price 50, quantity 2, fee 10 and
                    // membership 5 give an original of 100 and 110 after the fee. Savings are 110
                    // - (100 + 5) = 5.
                    double finalPriceAfterFee = ticketData.Price * (1 + serviceFee/100) * QuantitySelected;
                    double savings = finalPriceAfterFee - (originalPrice + membershipPrice);
                    if (savings > 1)
                    {
                        // Savings are floored, so 5.8 shows as "Save $5"; savings of 1 or less
                        // hide the button instead.
                        MembershipPromptButtonText = string.Format("Save ${0}", Convert.ToInt32(Math.Floor(savings)));
                        IsShowMembershipPromptButton = true;
                        var precheckoutMembershipInput = new PreCheckoutMembershipPromptInput() {
                            checkoutViewModelInput = checkoutViewModelInput,
                            membershipInfo = membershipInfo
                        };
                        // During Initialize the prompt opens without a tap whenever the savings
                        // exceed 1.
                        MembershipReturnType returnType = await navigationService.Navigate<EventDetailMembershipViewModel, PreCheckoutMembershipPromptInput, MembershipReturnType>(precheckoutMembershipInput);

                        if (returnType == MembershipReturnType.Accept)
                        {
                            await Task.Delay(100);
                            await navigationService.Close(this);
                            await navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), checkoutViewModelInput);
                        }
                    } else
                    {
                        MembershipPromptButtonText = "";
                        IsShowMembershipPromptButton = false;
                    }
                    break;
                }
            }
        }

        private async Task Back()
        {
            await navigationService.Close(this);
        }

        public override void Prepare(CheckoutViewModelInput parameter)
        {
            base.Prepare(parameter);
            checkoutViewModelInput = parameter;
            ticketData = parameter.TicketData;
            currentEvent = parameter.TicketEvent;
            // -1 means no quantity was chosen, so the first split is used; for example, splits 2
            // and 4 give 2.
            QuantitySelected = ticketData.QuantitySelected != -1 ? ticketData.QuantitySelected : ticketData.Splits[0];
            // The credential is read here so it is ready when Initialize fills the script
            // placeholders.
            GetTNCredential();
        }

        public async Task ShowOrder(int OrderNumber, string OrderTotal)
        {
            try
            {
                if(!sentOrderSuccess) {
                    // The flag is set before parsing and the service call, so a failed first
                    // attempt still blocks later calls; exceptions are only logged.
                    sentOrderSuccess = true;
                    // The current culture's currency rules apply, so under en-US "$1,234.50"
                    // becomes 1234.5.
                    var orderTotal = Double.Parse(OrderTotal, System.Globalization.NumberStyles.Currency);
                    await ServiceUtility.ExecuteAsync(
                        false, "", "", "", null, null,
                        "", "", "", "", "", "", "", "", "", "",
                        null, null,
                        "", "", "", "", "", "",
                        null,
                        () => userService.OrderSuccessful(OrderNumber, orderTotal)
                    );
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public void ContactSupport()
        {
            TrackEvent("ContactSupport");
            // With no support number configured, nothing happens beyond tracking.
            if (!string.IsNullOrEmpty(ServiceUtility.SupportPhoneNumber)) {
                phoneCallTask.MakePhoneCall("Support", ServiceUtility.SupportPhoneNumber);
            }
        }

        private async Task LoadBootstrapScript()
        {
            string pageName = requireLogin ? "Checkout" : "CheckoutNoLogin";
            // The null-conditional keeps a null result from throwing; the script is then null.
            string script = (await ServiceUtility.ExecuteAsync(
                false, "", "", "", null, null,
                "", "", "", "", "", "", "", "", "", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => webviewService.GetBootstrapScript(pageName, -1)
            ))?.Script;
            // When no script comes back, neither BootstrapScript nor originalBootstrapScript is
            // set.
            if (script == null) {
                return;
            }

            originalBootstrapScript = script;
            if (requireLogin) {
                // bool.ToString gives "True" or "False"; lowercasing gives the literal true or
                // false the script expects.
                script = script.Replace("{isLoggedIn}", isLoggedInWebview.ToString().ToLower());
                script = script.Replace("{loginFailed}", LoginFailed.ToString().ToLower());
                script = script.Replace("{emailaddress}", EscapeForScript(EmailAddress));
                script = script.Replace("{password}", EscapeForScript(Password));
            }

            BootstrapScript = script;
        }

        private static string EscapeForScript(string value)
        {
            if (value == null) {
                // A null value makes String.Replace remove the placeholder entirely.
                return null;
            }
            // JsonConvert quotes the value and escapes quotes, backslashes, control characters and
            // HTML-sensitive characters. Substring then removes the outer quotes, so the result
            // fits inside a string literal in the template; for example, a"b becomes a\"b.
            string quoted = JsonConvert.ToString(value, '"', StringEscapeHandling.EscapeHtml);
            return quoted.Substring(1, quoted.Length - 2);
        }

        private void GetTNCredential()
        {
            tnCredential = userService.GetTNCredential();
        }


        public bool LoginFailed
        {
            get { return loginFailed; }
            set
            {
                // Only true is acted on; assigning false leaves the flag and the script unchanged,
                // so the flag can only go from false to true.
                if(value) {
                loginFailed = value;
                string script = originalBootstrapScript;
                script = script.Replace("{isLoggedIn}", isLoggedInWebview.ToString().ToLower());
                script = script.Replace("{loginFailed}", loginFailed.ToString().ToLower());
                // Credentials are filled here only in the login flow. The IsLoggedInWebview setter
                // fills them whatever requireLogin is.
                if (requireLogin) {
                    script = script.Replace("{emailaddress}", EscapeForScript(EmailAddress));
                    script = script.Replace("{password}", EscapeForScript(Password));
                }
                BootstrapScript = script;
                }
            }
        }

        public bool IsLoggedInWebview
        {
            get { return isLoggedInWebview; }
            set
            {
                if(value) {
                    isLoggedInWebview = value;
                    string script = originalBootstrapScript;
                    script = script.Replace("{isLoggedIn}", isLoggedInWebview.ToString().ToLower());
                    script = script.Replace("{loginFailed}", loginFailed.ToString().ToLower());
                    script = script.Replace("{emailaddress}", EscapeForScript(EmailAddress));
                    script = script.Replace("{password}", EscapeForScript(Password));
                    BootstrapScript = script;
                }
            }
        }

        public bool ShouldPromptMembership
        {
            // Always false in the no-login flow, whatever was stored.
            get { return requireLogin ? shouldPromptMembership : false; }
            set { SetProperty(ref shouldPromptMembership, value); }
        }

        public int QuantitySelected
        {
            get { return quantitySelected; }
            set { SetProperty(ref quantitySelected, value); }
        }

        public bool IsShowMembershipPromptButton
        {
            get { return isShowMembershipPromptButton; }
            set { SetProperty(ref isShowMembershipPromptButton, value); }
        }

        public string MembershipPromptButtonText
        {
            get { return membershipPromptButtonText; }
            set { SetProperty(ref membershipPromptButtonText, value); }
        }

        public string WebViewUrl
        {
            get { return webViewUrl; }
            set { SetProperty(ref webViewUrl, value); }
        }

        public string BootstrapScript
        {
            get { return bootstrapScript; }
            set { SetProperty(ref bootstrapScript, value); }
        }

        public bool IsInitializing
        {
            get { return isInitializing; }
            set { SetProperty(ref isInitializing, value); }
        }

        public string EmailAddress {
            // Comes from the credential read in Prepare, so it is available only after Prepare has
            // run.
            get { return tnCredential.EmailAddress; }
        }

        public string Password
        {
            get { return tnCredential.Password; }
        }

        public string Url {
            get {
                // Uses ticketData.QuantitySelected directly, so a value of -1 is sent as is, not
                // the fallback stored in QuantitySelected. The price is formatted with the
                // invariant culture and URL-encoded; the other values are not URL-encoded.
                return String.Format("{0}/checkout?ticketGroupId={1}&unitPrice={2}&quantity={3}&wcid={4}&weburl={5}",
                                     ServiceUtility.hostBaseUrl,
                                     ticketData.Id,
                                     Uri.EscapeDataString(ticketData.Price.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                                     ticketData.QuantitySelected,
                                     UIUtility.wcid,
                                     ServiceUtility.CheckoutBaseUrl
                                    );
            }
        }

        public bool ShouldDestroyWebView
        {
            get { return shouldDestroyWebView; }
            set { SetProperty(ref shouldDestroyWebView, value); }
        }
    }
}
