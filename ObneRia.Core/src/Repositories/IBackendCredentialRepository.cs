/*
 * Declares a store for the app's credential and session settings: mostly string properties, plus
 * one location-permission enum, one integer and one boolean, and a method that clears the
 * credentials.
 */
namespace ObneRia.Core.Repositories
{
	public interface IBackendCredentialRepository
	{
		void DeleteAllCredentials();
		string Username { get; set; }
		string Password { get; set; }
		string TNUserName { get; set; }
		string TNPassword { get; set; }
		string AuthToken { get; set; }
		string Id { get; set; }
		string CustomerId { get; set; }
		string TNUserId { get; set; }
		string PNToken { get; set; }
		string TNEmailVerified { get; set; }
		string TNIsMember { get; set; }
		string InstallSource { get; set; }
		string InstallSourceLink { get; set; }
		string SelectedLocationMode { get; set; }
		string AndroidLocationPermission { get; set; }
		/// <summary>
		/// This one uses the MvvmCross location plugin's permission enum, while the Android
		/// permission above is a plain string.
		/// </summary>
		MvvmCross.Plugins.Location.MvxLocationPermission iOSLocationPermission { get; set; }
		int CustomizableUIVersion { get; set; }
		string BuildId { get; set; }
		bool StartupComplete { get; set; }
	}
}
