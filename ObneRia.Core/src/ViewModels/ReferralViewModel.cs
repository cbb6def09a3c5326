/*
 * Loads the user's referral link and reward once when the screen starts, and closes the screen if
 * that fails. On success it fills the link, the message and the button labels. The copy and invite
 * commands can run before the fetch finishes, so each first waits until a link exists or the fetch
 * has returned. The service call sets the link and the referralInfoFetched flag, and the commands
 * poll both.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// Referral screen: fetches the user's referral link and reward and offers copy and invite
    /// actions.
    /// </summary>
    public class ReferralViewModel : MvxViewModelExtended
    {
        readonly IReferralService referralService;

        string referralLink;
        bool isSelectingContact;
        bool isCopyingLink;
        /// <summary>
        /// Becomes true once the service call in GetReferralInfo has returned, whether or not it
        /// produced a result. It never goes back to false, and it lets the wait loops in CopyLink
        /// and InviteFromContact end when no link will ever arrive.
        /// </summary>
        bool referralInfoFetched;
        string referralMessage;
        string inviteButtonText;
        string copyButtonText;

        public MvxAsyncCommand InviteFromContactCommand { get; set; }
        public MvxAsyncCommand CopyLinkCommand { get; set; }
        public IMvxAsyncCommand BackCommand { get; }
        public IMvxAsyncCommand ShowTermsCommand { get; }

        public ReferralViewModel(IReferralService referralService)
        {
            BackCommand = new MvxAsyncCommand(Back);

            this.referralService = referralService;
            InviteFromContactCommand = new MvxAsyncCommand(InviteFromContact);
            CopyLinkCommand = new MvxAsyncCommand(CopyLink);
            ShowTermsCommand = new MvxAsyncCommand(ShowTerms);

            // Placeholder labels until GetReferralInfo succeeds and replaces them.
            CopyButtonText = "Loading...";
            InviteButtonText = "Loading...";
        }
		
        /// <summary>
        /// The screen can already be shown and its commands used while this await is pending, which
        /// is why the commands poll instead of assuming the link is set.
        /// </summary>
        public override async Task Initialize()
        {
            await GetReferralInfo();
        }

        async Task Back()
        {
			await navigationService.Close(this);
        }

        async Task ShowTerms()
        {
            TrackEvent("ShowTerms");
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject("https://www."+ServiceUtility.WebBaseUrl+"/policies", "Terms & Policies"));
        }

        async Task GetReferralInfo()
        {
            var referral = await ServiceUtility.ExecuteAsync<ReferralObject>(false, "", "", "", null, null,
                                                                             "", "", "Sorry something went wrong", "Please try again later", "", "", "", "", "", "", null, null,
                                                                             "", "", "", "", "", "", null, () => referralService.GetReferralInfo());
            // This is set before the null check so both outcomes release any command waiting in
            // its loop. If it came after the early return, a failed fetch would leave those loops
            // waiting.
            referralInfoFetched = true;

            // Without referral info the screen closes itself, after the error message given above
            // has been shown.
            if (referral == null)
            {
				await navigationService.Close(this);
                return;
            }
            else
            {
                // The lowercase url and rewardPrice members come from the service's ReferralObject
                // as they are. The link is what the wait loops watch for.
                ReferralLink = referral.url;
                // The reward is put after a literal "$"; "$" before "{" in an interpolated string
                // is plain text, so this yields e.g. "earn $10".
                ReferralMessage = $"Refer a friend and earn ${referral.rewardPrice} when they join Ticket Club";
                CopyButtonText = "Copy Link";
                InviteButtonText = "Invite From Contact";
            }
        }

		async Task CopyLink()
		{
            TrackEvent("CopyLink");
            // Blocks in 100 ms steps until the link is loaded or loading has finished without one.
            if (string.IsNullOrEmpty(ReferralLink))
            {
                await DialogsUtility.ShowLoadingAsync();
                // The loop stops as soon as either a link appears or the fetch is reported done,
                // and it checks again every 100 ms.
                while (string.IsNullOrEmpty(ReferralLink) && !referralInfoFetched)
                {
	                await Task.Delay(100).ConfigureAwait(true);
                }
                await DialogsUtility.HideLoadingAsync();
                // After a finished fetch that brought no link, the command returns without a
                // toast. In that case GetReferralInfo is already closing the screen.
                if (string.IsNullOrEmpty(ReferralLink))
                    return;
            }

            IsCopyingLink = true;
            // A failing toast is logged and swallowed, so IsCopyingLink is always reset.
            try
            {
                DialogsUtility.Toast("Copied", 2);
            }
            catch (Exception ex)
            {
                ex.Log("DialogsUtility.Toast bug");
            }
            IsCopyingLink = false;
		}

        async Task InviteFromContact()
		{
            TrackEvent("InviteFromContact");

            // This uses the same wait-and-recheck sequence as CopyLink and leaves on the same
            // condition when no link arrives.
            if (string.IsNullOrEmpty(ReferralLink))
            {
                await DialogsUtility.ShowLoadingAsync();
                while (string.IsNullOrEmpty(ReferralLink) && !referralInfoFetched)
                {
	                await Task.Delay(100).ConfigureAwait(true);
                }
                await DialogsUtility.HideLoadingAsync();
                if (string.IsNullOrEmpty(ReferralLink))
                    return;
            }

            IsSelectingContact = true;

			IsSelectingContact = false;
		}

        public string ReferralLink
        {
            get { return referralLink; }
            set { SetProperty(ref referralLink, value); }
        }

        public bool IsSelectingContact
        {
            get { return isSelectingContact; }
            set { SetProperty(ref isSelectingContact, value); }
        }

        public bool IsCopyingLink
        {
            get { return isCopyingLink; }
            set { SetProperty(ref isCopyingLink, value); }
        }

        public string ReferralMessage
        {
            get { return referralMessage; }
            set { SetProperty(ref referralMessage, value); }
        }

        /// <summary>
        /// It shows "Loading..." from the constructor until a successful fetch, and it keeps that
        /// text if the fetch fails.
        /// </summary>
        public string InviteButtonText
        {
            get { return inviteButtonText; }
            set { SetProperty(ref inviteButtonText, value); }
        }

        public string CopyButtonText
        {
            get { return copyButtonText; }
            set { SetProperty(ref copyButtonText, value); }
        }

        /// <summary>
        /// {0} takes the referral link when the invitation text is built.
        /// </summary>
        public string InvitationTextTemplate => "Check out this app {0}";
    }
}
