/*
 * Handles the signed-in user's account calls against the backend customer RPCs and keeps three
 * local stores in step with the replies. These are the static UserUtility session fields, the user
 * record in userRepository, and the saved user name and password in the credential repository.
 * Login and Register set all three, Logout clears them, and GetCurrentUser refreshes the first two
 * from the server or reads the record back by the current id. Saved credentials are cleared by
 * writing empty strings, which GetTNCredential treats as absent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Location;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.SecureStorage.Abstractions;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;

namespace ObneRia.Core.Services
{
    public class UserService : BaseService<User>, IUserService
    {
        readonly IBackendCredentialRepository credentialRepository;
		readonly IUserRepository userRepository;

        public UserService(IBackendService backendService,
            IBackendCredentialRepository credentialRepository,
                           IUserRepository userRepository
        ) : base(backendService)
        {
            this.credentialRepository = credentialRepository;
            this.userRepository = userRepository;
        }

        public override string BasePath
        {
            get
            {
                return "rpc/";
            }
        }
        public override string CollectionName
        {
            get
            {
                return "customer";
            }
        }

        // Login
        public async Task<User> Login(string Username, string Password)
        {
            // If PostAsync throws, nothing below runs and the previous session state stays. A
            // non-null Membership is what marks the user as a member.
            var user = await PostAsync<User>(nameof(Login), new
            {
                Username,
                Password,
            });

            UserUtility.CurrentUserId = user.Id;
            UserUtility.IsEmailVerified = user.EmailVerified;
            UserUtility.IsMember = user.Membership != null;
            StoreTNCredential(Username.ToLower(), Password);
            await userRepository.Save(user);
            return user;
        }

        // Register
        public async Task<User> Register(string Username, string Password)
        {
            var user = await PostAsync<User>(nameof(Register), new
            {
                Username,
                Password,
            });

            // Same session, credential and local-record updates as Login.
            UserUtility.CurrentUserId = user.Id;
            UserUtility.IsEmailVerified = user.EmailVerified;
            UserUtility.IsMember = user.Membership != null;
            StoreTNCredential(Username.ToLower(), Password);
            await userRepository.Save(user);
            return user;
        }

        // Logout
        public async Task Logout()
        {
            // The server is told first. If that call throws, the local database, session fields
            // and saved credentials are left untouched.
            await PostAsync(nameof(Logout), null);
            await userRepository.PurgeDB();
            UserUtility.CurrentUserId = UserUtility.USERID_NOT_LOGGED_IN;
            UserUtility.IsMember = false;
            UserUtility.IsEmailVerified = false;
            RemoveTNCredential();
        }

        // Forgot Password
        public async Task ForgotPassword(string EmailAddress)
        {
            await PostAsync(nameof(ForgotPassword), new
            {
                EmailAddress
            });
        }

        // Retrieve User Details
        public async Task<User> GetCurrentUser(bool fromServer = true)
        {
            // With fromServer false no request is made; the record stored under
            // UserUtility.CurrentUserId is looked up in the local repository instead.
            if(fromServer) {
                var user = await PostAsync<User>(nameof(GetCurrentUser));
                UserUtility.IsMember = user.Membership != null;
                UserUtility.CurrentUserId = user.Id;
                UserUtility.IsEmailVerified = user.EmailVerified;
                await userRepository.Save(user);
                return user;
            }
            return await userRepository.GetById(UserUtility.CurrentUserId);
        }

        public async Task VerifyEmail()
        {
            await PostAsync("VerifyUserEmail", null);
        }

        public void StoreTNCredential(string EmailAddress, string Password)
        {
            // Empty arguments are skipped, which lets ChangeCurrentUserPassword pass "" to update
            // only the password.
            if (!string.IsNullOrEmpty(EmailAddress))
            {
                credentialRepository.TNUserName = EmailAddress;
            }
            if (!string.IsNullOrEmpty(Password))
            {
                credentialRepository.TNPassword = Password;
            }
        }
        // Remove TNCredental
        public void RemoveTNCredential()
        {
            // Writes empty strings instead of deleting keys; GetTNCredential reads both values as
            // missing.
            credentialRepository.TNUserName = "";
            credentialRepository.TNPassword = "";
        }

        //Retrieve TNCredential
        public TNCredential GetTNCredential()
        {
            var TNUserName = credentialRepository.TNUserName;
            var TNPassword = credentialRepository.TNPassword;
            // Returns null unless both parts are present, so a half-saved pair is never returned.
            if (string.IsNullOrEmpty(TNUserName) || string.IsNullOrEmpty(TNPassword))
            {
                return null;
            }
            return new TNCredential(TNUserName, TNPassword);
        }

        public async Task<User> UpdateCurrentUser(User user)
        {
            var updatedUser = await PostAsync<User>(nameof(UpdateCurrentUser), user);
            // The local copy and session fields are taken from the user argument, not from
            // updatedUser, and only when that argument has an EmailAddress. The server's reply is
            // what is returned.
            if (user.EmailAddress != null)
            {
                await userRepository.Save(user);
                UserUtility.IsMember = user.Membership != null;
                UserUtility.CurrentUserId = user.Id;
                UserUtility.IsEmailVerified = user.EmailVerified;
            }
			return updatedUser;
        }

        // Change Password
        public async Task ChangeCurrentUserPassword(string OldPassword, string NewPassword)
        {
            await PostAsync("ChangeUserPassword", new
            {
                OldPassword,
                NewPassword
            });
            // After the server accepts the change, this keeps the saved password matching the new
            // one and leaves the saved user name as it is.
            StoreTNCredential("", NewPassword);
        }

        public async Task OrderSuccessful(int orderId, double orderTotal) {
            await PostAsync(nameof(OrderSuccessful), new
            {
                orderId = orderId,
                orderTotal = orderTotal
            });
        }

        public async Task<List<ConnectedAccount>> GetConnectedAccounts()
        {
            return await PostAsync<List<ConnectedAccount>>(nameof(GetConnectedAccounts));
        }

        // Signs in with Facebook, creating the account on first use, and keeps the user as Login does.
        public async Task<User> ContinueWithFacebook(FacebookLoginPayload loginPayload)
        {
            var user = await PostAsync<User>(nameof(ContinueWithFacebook), loginPayload);
            UserUtility.CurrentUserId = user.Id;
            UserUtility.IsEmailVerified = user.EmailVerified;
            UserUtility.IsMember = user.Membership != null;
            await userRepository.Save(user);
            return user;
        }

        /// <summary>
        /// Returns the server's user without saving it or changing session fields, as does
        /// UnLinkAccountWithFacebook.
        /// </summary>
        public async Task<User> LinkAccountWithFacebook(FacebookLoginPayload loginPayload)
        {
            return await PostAsync<User>(nameof(LinkAccountWithFacebook), loginPayload);
        }

        public async Task<User> UnLinkAccountWithFacebook()
        {
            return await PostAsync<User>(nameof(UnLinkAccountWithFacebook));
        }
    }
    /// <summary>
    /// The user name and password pair returned by GetTNCredential.
    /// </summary>
    public class TNCredential
    {
        public TNCredential(string EmailAddress, string Password)
        {
            this.EmailAddress = EmailAddress;
            this.Password = Password;
        }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
    }
}
