/*
 * A static front for the dialog service. Every method goes through one IUserDialogs instance,
 * which is resolved from the MvvmCross container on first use and which App.Initialize registers.
 * Methods build alert and action-sheet configurations from plain arguments: an empty button label
 * becomes "OK" and empty options are skipped. Most methods catch and log any dialog error instead
 * of throwing. The async forms let callers await an alert or a chosen option before going on.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Platform;

namespace ObneRia.Core
{
    public static class DialogsUtility
    {
		private static IUserDialogs userDialogs;
		/// <summary>
		/// Resolves the service once and caches it, so every call after the first uses the same
		/// instance; the first access needs the container already set up.
		/// </summary>
		public static IUserDialogs UserDialogs {
			get{
				if (userDialogs == null)
				{
					userDialogs = Mvx.Resolve<IUserDialogs>();
				}
				return userDialogs;
			}
		}

        public static bool HasInit { get;set;}
		/// <summary>
		/// Shows a loading mask of the black mask type; HideLoading removes it.
		/// </summary>
		public static void ShowLoading()
		{
            
            UserDialogs.ShowLoading(maskType: MaskType.Black);
		}

        /// <summary>
        /// Makes the same call from a thread-pool task and completes when that call returns.
        /// </summary>
        public async static Task ShowLoadingAsync()
        {
            await Task.Run(() =>
            {
                UserDialogs.ShowLoading(maskType: MaskType.Black);
            });
        }

		/// <summary>
		/// Up to two options are added, each only when its label is non-empty. The cancel button is
		/// always added with a fixed label, so if both labels are empty the sheet shows only
		/// cancel. Each option carries its own action, which may be null.
		/// </summary>
		public static void ShowActionSheet(string title = "", string message = "", string optionOne = "", Action optionOneAction = null, string optionTwo = "", Action optionTwoAction = null)
        {
            try
            {
				var actionSheetConfig = new ActionSheetConfig();
                actionSheetConfig.SetTitle(title);
				actionSheetConfig.SetMessage(message);
                actionSheetConfig.SetCancel("cancel");
                actionSheetConfig.Options = new System.Collections.Generic.List<ActionSheetOption>();

                if (!string.IsNullOrEmpty(optionOne))
					actionSheetConfig.Options.Add(new ActionSheetOption(optionOne, optionOneAction));
				
                if (!string.IsNullOrEmpty(optionTwo))
					actionSheetConfig.Options.Add(new ActionSheetOption(optionTwo, optionTwoAction));

				UserDialogs.ActionSheet(actionSheetConfig);
			}
            catch(Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

        /// <summary>
        /// Returns the text of the chosen entry as the library reports it, or an empty string if
        /// showing the sheet throws.
        /// </summary>
        public async static Task<string> ShowActionSheetAsync(string title = null, params string[] options)
		{
            try
			{
                // The two nulls leave out the destructive button and the cancellation token;
                // options become the buttons in the order given.
                return await UserDialogs.ActionSheetAsync(title, "cancel", null, null, options);
			}
            catch (Exception e)
			{
				e.Log("User Dialog Issue");
                return "";
			}
		}

		public static void HideLoading()
		{
            try
			{
				UserDialogs.HideLoading();
			}
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

        public async static Task HideLoadingAsync()
        {
            try
            {
                await Task.Run(() =>
                {
                    UserDialogs.HideLoading();
                });
            }
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
        }

        /// <summary>
        /// Shows only the message, with the library's default title and button; the default text is
        /// used when the caller passes no message.
        /// </summary>
        public static void AlertException(string message = "Oops, Something didn't happened correctly")
		{
            try
			{
				UserDialogs.Alert(message);
			}
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

		public static void Alert(string title = "", string message = "", string okText = "", Action okAction = null)
		{
            try
			{
				var AlertConfig = new AlertConfig();
				AlertConfig.SetTitle(title);
				AlertConfig.SetMessage(message);
				// A null or empty okText falls back to "OK".
				AlertConfig.SetOkText(string.IsNullOrEmpty(okText) ? "OK" : okText);
				AlertConfig.SetAction(okAction);
				UserDialogs.Alert(AlertConfig);
			}
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

        /// <summary>
        /// Builds the same configuration as Alert but awaits the returned task, so callers such as
        /// ServiceUtility.ExecuteAsync continue only after it completes.
        /// </summary>
        public async static Task AlertAsync(string title = "", string message = "", string okText = "", Action okAction = null)
		{
            try
            {
				var AlertConfig = new AlertConfig();
				AlertConfig.SetTitle(title);
				AlertConfig.SetMessage(message);
				AlertConfig.SetOkText(string.IsNullOrEmpty(okText) ? "OK" : okText);
				AlertConfig.SetAction(okAction);
				await UserDialogs.AlertAsync(AlertConfig);
			}
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

        /// <summary>
        /// seconds becomes the display duration; for example the default 2 gives a two-second
        /// TimeSpan.
        /// </summary>
        public static void Toast(string message, int seconds = 2)
		{
            try
			{
				UserDialogs.Toast(message, TimeSpan.FromSeconds(seconds));
			}
            catch (Exception e)
            {
                e.Log("User Dialog Issue");
            }
		}

    }
}
