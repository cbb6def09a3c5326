using ObneRia.Core.Repositories;
using MvvmCross.Platform;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Where the app install came from, kept in the credential repository so it outlives the first
    /// session; an install not from a link has "Organic" as source and link.
    /// </summary>
    public static class InstallInfo
    {
        static IBackendCredentialRepository CredentialRepository => Mvx.Resolve<IBackendCredentialRepository>();

        public static string Source
        {
            get => CredentialRepository.InstallSource;
            set => CredentialRepository.InstallSource = value;
        }

        public static string SourceLink
        {
            get => CredentialRepository.InstallSourceLink;
            set => CredentialRepository.InstallSourceLink = value;
        }

        /// <summary>
        /// True when the install came through a referral link, i.e. a link other than "Organic".
        /// </summary>
        public static bool IsReferred
        {
            get => !string.IsNullOrEmpty(SourceLink) && SourceLink != "Organic";
        }
    }
}
