/*
 * Runs the password-reset screen: the entered email is checked locally, then handed to the user
 * service, and the screen closes with a RegisterAndLoginCloseType result for whoever awaited it.
 * The bool navigation parameter only feeds the IsFromCheckout value on the tracked events.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class ForgotPasswordViewModel : MvxViewModelExtended<bool,RegisterAndLoginCloseType>
    {
		private readonly IUserService userService;
		bool IsExpectingReturn { get; set; }
		public override void Prepare(bool parameter)
		{
			this.IsExpectingReturn = parameter;
			base.Prepare(parameter);
		}

		string emailAddress;
        public string EmailAddress
        {
            get { return this.emailAddress; }
            set { SetProperty(ref this.emailAddress, value, nameof(EmailAddress)); }
        }

        public ForgotPasswordViewModel(IUserService userService)
        {
            this.userService = userService;
            ForgotPasswordCommand = new MvxAsyncCommand(ForgotPassword);
            CloseCommand = new MvxAsyncCommand(Close);
        }

        public IMvxAsyncCommand ForgotPasswordCommand { get; private set; }
        public IMvxAsyncCommand CloseCommand { get; private set; }

        async Task Close()
        {
            await navigationService.Close(this,RegisterAndLoginCloseType.Close);
		}

		public override Task Initialize()
		{
			TrackEvent("Initialized", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			return base.Initialize();
		}

		async Task ForgotPassword()
        {
			TrackEvent("ForgotPassword", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			// An invalid address shows an alert and blanks the field so the user retypes it; no
			// request is sent in that case.
			if (!FormValidations.IsEmail(EmailAddress))
			{
				DialogsUtility.Alert("Please check that the email you entered is correct");
				EmailAddress = "";
				return;
			}
			// The strings and delegates go to ExecuteAsync by position. One delegate closes this
			// screen with Close. The last one asks the user service to send the reset for
			// EmailAddress, which is read when that delegate runs.
			await ServiceUtility.ExecuteAsync(true, "Success", "Please check your Email for further instruction", "", null, ()=>{
                return navigationService.Close(this,RegisterAndLoginCloseType.Close);
            }, "", "", "", "", "We did not find an account with that name", "Please make sure that your email is enterred correctly", "Please check that the email you entered is correct", "", "", "", null, null, "", "", "", "", "", "", null, () => {
                return userService.ForgotPassword(EmailAddress);
            });
        }
    }
}
