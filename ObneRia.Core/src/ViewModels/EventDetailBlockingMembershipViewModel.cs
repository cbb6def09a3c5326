using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// The membership prompt that lets the user through either by buying the membership or by
    /// inviting friends with the referral link. Primary joins, secondary picks contacts to text,
    /// decline closes with Decline; a sent invitation closes with Accept like a purchase.
    /// </summary>
    public class EventDetailBlockingMembershipViewModel : EventDetailMembershipViewModel
    {
        private readonly MvxInteraction joinMembership = new MvxInteraction();
        private readonly MvxInteraction<FacebookShareStatus> checkShareOnFacebookStatus = new MvxInteraction<FacebookShareStatus>();
        private ExplanationView currentExplanation;
        private string referralLink;
        private string referralMessage;
        private int shareNumberRequirement;
        private bool isSelectingContact;
        private bool isSharingViaFacebook;

        public EventDetailBlockingMembershipViewModel(IUserService userService, IMembershipService membershipService)
            : base(userService, membershipService)
        {
            ButtonPrimaryCommand = new MvxCommand(joinMembership.Raise);
            // Raising and lowering the flag makes the view open the contact picker once.
            ButtonSecondaryCommand = new MvxCommand(() => { IsSelectingContact = true; IsSelectingContact = false; });
            ButtonDeclineCommand = CloseCommand;
            AlertCommand = new MvxCommand(() => DialogsUtility.Alert($"Please select {ShareNumberRequirement} or more friends", "", "Ok"));
            SentReferralSMSCommand = new MvxAsyncCommand<SMSShareStatus>(status => SentReferral("SentReferralSMS", status == SMSShareStatus.Success));
            SentReferralFacebookCommand = new MvxAsyncCommand<FBShareStatus>(status => SentReferral("SentReferralFacebook", status == FBShareStatus.Success));
        }

        /// <summary>
        /// Asks the view whether the Facebook share dialog can be shown; the view answers through
        /// StatusCallback.
        /// </summary>
        public class FacebookShareStatus
        {
            public Action<bool> StatusCallback { get; set; }
        }

        public IMvxCommand ButtonPrimaryCommand { get; }
        public IMvxCommand ButtonSecondaryCommand { get; }
        public IMvxCommand ButtonDeclineCommand { get; }
        public MvxCommand AlertCommand { get; }
        public MvxAsyncCommand<SMSShareStatus> SentReferralSMSCommand { get; }
        public MvxAsyncCommand<FBShareStatus> SentReferralFacebookCommand { get; }
        public IMvxInteraction JoinMembership => joinMembership;
        public IMvxInteraction<FacebookShareStatus> CheckShareOnFacebookStatus => checkShareOnFacebookStatus;

        public ExplanationView CurrentExplanation { get { return currentExplanation; } set { SetProperty(ref currentExplanation, value); } }
        public string ReferralLink { get { return referralLink; } set { SetProperty(ref referralLink, value); } }
        public string ReferralMessage { get { return referralMessage; } set { SetProperty(ref referralMessage, value); } }
        public int ShareNumberRequirement { get { return shareNumberRequirement; } set { SetProperty(ref shareNumberRequirement, value); } }
        public bool IsSelectingContact { get { return isSelectingContact; } set { SetProperty(ref isSelectingContact, value); } }
        public bool IsSharingViaFacebook { get { return isSharingViaFacebook; } set { SetProperty(ref isSharingViaFacebook, value); } }

        private async Task SentReferral(string eventName, bool success)
        {
            TrackEvent(eventName, new Dictionary<string, string> { { "Success", success.ToString() } });
            if (success)
            {
                await navigationService.Close(this, MembershipReturnType.Accept);
            }
        }
    }
}
