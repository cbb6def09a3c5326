using System;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using MvvmCross.Platform;
using MvvmCross.Plugins.Location;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// What the app knows about the device location. The chosen location mode is kept in the
    /// credential repository so it outlives a restart; the rest lives in memory.
    /// </summary>
    public static class MobileLocationInfo
    {
        static IBackendCredentialRepository CredentialRepository => Mvx.Resolve<IBackendCredentialRepository>();

        /// <summary>
        /// The last device fix; null until one arrives.
        /// </summary>
        public static MvxGeoLocation CurrentGeoLocation { get; set; }

        /// <summary>
        /// The place resolved for the last fix.
        /// </summary>
        public static Location CurrentLocation { get; set; }

        public static bool CurrentLocationDetectionFailed { get; set; }

        public static MvxLocationPermission CurrentLocationPermission { get; set; }

        /// <summary>
        /// Stored as the mode name; text that is not a mode name reads as NotSelected.
        /// </summary>
        public static LocationMode SelectedLocationMode
        {
            get
            {
                if (Enum.TryParse(CredentialRepository.SelectedLocationMode, out LocationMode mode))
                {
                    return mode;
                }
                return LocationMode.NotSelected;
            }
            set
            {
                CredentialRepository.SelectedLocationMode = value.ToString();
            }
        }
    }
}
