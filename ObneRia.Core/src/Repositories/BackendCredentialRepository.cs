/*
 * Keeps account tokens, credentials, install data, location-permission state and startup flags as
 * text entries in the platform secure storage. There is one entry per property, keyed by that
 * property's name through nameof. Every property reads and writes its entry straight through to
 * storage with no caching, so values survive restarts and a write is seen by the next read
 * anywhere. Typed properties convert to and from strings and fall back to a default when the entry
 * is missing or unparseable. DeleteAllCredentials walks a static key list to wipe them together.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Plugins.Location;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.SecureStorage;
using Plugin.SecureStorage.Abstractions;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.Repositories
{
    public class BackendCredentialRepository : IBackendCredentialRepository
    {
        /// <summary>
        /// Set once from CrossSecureStorage.Current in the constructor; every property below goes
        /// through it.
        /// </summary>
        readonly ISecureStorage secureStorage;
        public BackendCredentialRepository()
        {
            secureStorage = CrossSecureStorage.Current;
        }

        /// <summary>
        /// Keys that DeleteAllCredentials removes. It holds all nineteen property names below, so a
        /// new stored property must add its nameof here or it will survive a wipe. Because keys are
        /// property names, renaming a property also leaves whatever was stored under the old name
        /// unreachable.
        /// </summary>
        static List<string> credentials = new List<string> {
                nameof(Username),
                nameof(Password),
                nameof(AuthToken),
                nameof(Id),
                nameof(CustomerId),
                nameof(TNUserId),
                nameof(TNUserName),
                nameof(TNPassword),
                nameof(PNToken),
                nameof(TNEmailVerified),
                nameof(TNIsMember),
                nameof(InstallSource),
			    nameof(InstallSourceLink),
                nameof(SelectedLocationMode),
                nameof(AndroidLocationPermission),
				nameof(iOSLocationPermission),
                nameof(CustomizableUIVersion),
                nameof(BuildId),
                nameof(StartupComplete)
            };
        /// <summary>
        /// HasKey is checked before each DeleteKey so keys never written are skipped. After the
        /// loop every getter returns its fallback, for example null for Username and -1 for
        /// CustomizableUIVersion.
        /// </summary>
        public void DeleteAllCredentials()
        {
            foreach (var credential in credentials)
            {
                if (secureStorage.HasKey(credential))
                {
                    secureStorage.DeleteKey(credential);
                }
            }
        }

        /// <summary>
        /// Like the other plain string properties, the getter passes null as the default, so a key
        /// never written reads back as null rather than an empty string.
        /// </summary>
        public string Username
        {
            get
            {
                return secureStorage.GetValue(nameof(Username), null);
            }

            set
            {
                secureStorage.SetValue(nameof(Username), value);
            }
        }

        public string Password
        {
            get
            {
                return secureStorage.GetValue(nameof(Password), null);
            }

            set
            {
                secureStorage.SetValue(nameof(Password), value);
            }
        }

        public string AuthToken
        {
            get
            {
                return secureStorage.GetValue(nameof(AuthToken), null);
            }

            set
            {
                secureStorage.SetValue(nameof(AuthToken), value);
            }
        }

        public string Id
        {
            get
            {
                return secureStorage.GetValue(nameof(Id), null);
            }

            set
            {
                secureStorage.SetValue(nameof(Id), value);
            }
        }

        public string CustomerId
        {
            get
            {
                return secureStorage.GetValue(nameof(CustomerId), null);
            }

            set
            {
                secureStorage.SetValue(nameof(CustomerId), value);
            }
        }

        public string TNUserId
        {
            get
            {
                return secureStorage.GetValue(nameof(TNUserId), null);
            }

            set
            {
                secureStorage.SetValue(nameof(TNUserId), value);
            }
        }

        public string TNUserName
        {
            get
            {
                return secureStorage.GetValue(nameof(TNUserName), null);
            }

            set
            {
                secureStorage.SetValue(nameof(TNUserName), value);
            }
        }

        public string TNPassword
        {
            get
            {
                return secureStorage.GetValue(nameof(TNPassword), null);
            }

            set
            {
                secureStorage.SetValue(nameof(TNPassword), value);
            }
        }

        public string PNToken
        {
            get
            {
                return secureStorage.GetValue(nameof(PNToken), null);
            }

            set
            {
                secureStorage.SetValue(nameof(PNToken), value);
            }
        }

        /// <summary>
        /// Booleans kept as text: a missing or empty entry reads as false.ToString(), which is
        /// "False", so callers always get a parseable string. The setter stores whatever string it
        /// is given.
        /// </summary>
        public string TNEmailVerified
        {
            get
            {
                var isEmailVerified = secureStorage.GetValue(nameof(TNEmailVerified), null);
                if (string.IsNullOrEmpty(isEmailVerified))
                {
                    return false.ToString();
                }
                return isEmailVerified;
            }

            set
            {
                secureStorage.SetValue(nameof(TNEmailVerified), value);
            }
        }

        /// <summary>
        /// Same fallback as TNEmailVerified: a missing or empty entry gives "False".
        /// </summary>
        public string TNIsMember
        {
            get
            {
                var isMember = secureStorage.GetValue(nameof(TNIsMember), null);

                if (string.IsNullOrEmpty(isMember))
                {
                    return false.ToString();
                }
                return isMember;
            }

            set
            {
                secureStorage.SetValue(nameof(TNIsMember), value);
            }
        }

        public string InstallSource
        {
            get
            {
                return secureStorage.GetValue(nameof(InstallSource), null);
            }

            set
            {
                secureStorage.SetValue(nameof(InstallSource), value);
            }
        }

		public string InstallSourceLink
		{
			get
			{
				return secureStorage.GetValue(nameof(InstallSourceLink), null);
			}

			set
			{
                secureStorage.SetValue(nameof(InstallSourceLink), value);
			}
		}
        /// <summary>
        /// A missing or empty entry reads as the name of LocationMode.NotSelected; otherwise the
        /// stored text comes back unchanged and unvalidated. When a value is present the getter
        /// reads storage twice.
        /// </summary>
        public string SelectedLocationMode
		{
			get
			{
                if(string.IsNullOrEmpty(secureStorage.GetValue(nameof(SelectedLocationMode), null))) {
                    return LocationMode.NotSelected.ToString();
                }
				return secureStorage.GetValue(nameof(SelectedLocationMode), null);
			}

			set
			{
				secureStorage.SetValue(nameof(SelectedLocationMode), value);
			}
		}
        /// <summary>
        /// Kept as free text; a missing or empty entry yields PermissionStatus.Unknown as a string.
        /// </summary>
        public string AndroidLocationPermission
		{
			get
			{
                var storedString = secureStorage.GetValue(nameof(AndroidLocationPermission), null);
                if(string.IsNullOrEmpty(storedString)) {
                    return PermissionStatus.Unknown.ToString();
                }
                return storedString;
			}

			set
			{
                secureStorage.SetValue(nameof(AndroidLocationPermission), value);
			}
		}
		/// <summary>
		/// Unlike AndroidLocationPermission this one is typed. The setter stores the enum name, and
		/// the getter parses it back with Enum.TryParse, returning Unknown for a missing entry or
		/// for text that names no member.
		/// </summary>
		public MvxLocationPermission iOSLocationPermission
		{
			get
			{
                var storedString = secureStorage.GetValue(nameof(iOSLocationPermission), null);
                if(string.IsNullOrEmpty(storedString)) {
                    return MvxLocationPermission.Unknown;
                }
                MvxLocationPermission result;
                if(Enum.TryParse(storedString, out result)) {
                    return result;
                }
                return MvxLocationPermission.Unknown;
			}

			set
			{
				secureStorage.SetValue(nameof(iOSLocationPermission), value.ToString());
			}
		}

		/// <summary>
		/// Uses -1 to mean no version. The getter returns -1 for a missing, empty or non-numeric
		/// entry and the parsed number otherwise.
		/// </summary>
		public int CustomizableUIVersion
		{
			get
			{
				var isMember = secureStorage.GetValue(nameof(CustomizableUIVersion), null);

				if (string.IsNullOrEmpty(isMember))
				{
					return -1;
				}
                int result;
                if (int.TryParse(isMember, out result))
                {
                    return result;
                }
				return -1;
			}

			set
			{
				// Any negative value is stored as an empty string, which the getter maps back to
				// -1. Setting -5 then reading gives -1, while setting 3 stores "3" and reads 3.
				if (value < 0)
				{
					secureStorage.SetValue(nameof(CustomizableUIVersion), "");
				}
				else
				{
					var strCustomizableUIVersion = value.ToString();
					secureStorage.SetValue(nameof(CustomizableUIVersion), strCustomizableUIVersion);
				}
			}
		}

		public string BuildId
		{
			get
			{
				return secureStorage.GetValue(nameof(BuildId), null);
			}

			set
			{
				secureStorage.SetValue(nameof(BuildId), value);
			}
		}

		/// <summary>
		/// The setter writes "True" or "False". The getter treats a missing or unparseable entry as
		/// false, so a fresh install or a wiped store reports startup as not complete.
		/// </summary>
		public bool StartupComplete
		{
			get
			{
				var storedString = secureStorage.GetValue(nameof(StartupComplete), null);
				bool result;
				if (string.IsNullOrEmpty(storedString) || !bool.TryParse(storedString, out result))
				{
					return false;
				}
				return result;
			}

			set
			{
				secureStorage.SetValue(nameof(StartupComplete), value.ToString());
			}
		}
	}
}
