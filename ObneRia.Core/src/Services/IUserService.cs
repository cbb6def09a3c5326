/*
 * Account contract that mixes async calls with synchronous credential storage: login, register,
 * logout, reading and updating the profile, changing and resetting the password, email
 * verification, order reporting, connected accounts and Facebook linking.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IUserService
    {
        Task<User> Login(string Username, string Password);
		Task Logout();
		Task<User> Register(string Username, string Password);
		Task<User> GetCurrentUser(bool fromServer);
		Task<User> UpdateCurrentUser(User user);
		Task ChangeCurrentUserPassword(string OldPassword, string NewPassword);
		Task ForgotPassword(string EmailAddress);
		Task VerifyEmail();
		/// <summary>
		/// These three members are synchronous, unlike the rest, and store, read and remove a
		/// TNCredential together.
		/// </summary>
		void StoreTNCredential(string EmailAddress, string Password);
		TNCredential GetTNCredential();
		void RemoveTNCredential();
        Task OrderSuccessful(int orderId, double orderTotal);
        Task<List<ConnectedAccount>> GetConnectedAccounts();
        Task<User> ContinueWithFacebook(FacebookLoginPayload loginPayload);
        Task<User> LinkAccountWithFacebook(FacebookLoginPayload loginPayload);
        Task<User> UnLinkAccountWithFacebook();
    }
}
