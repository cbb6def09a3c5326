/*
 * Caches the current user's id, membership flag and email-verified flag in static fields, backed
 * by string values in the credential repository. Each getter reads the repository once and serves
 * later reads from memory. Each setter updates both the memory copy and the stored string, so the
 * two stay in step. The repositories are resolved lazily from the MvvmCross container.
 */
using System;
using ObneRia.Core.Repositories;
using MvvmCross.Platform;

namespace ObneRia.Core.HelperClasses
{
    public static class UserUtility
    {

        #region -- Private members --
        /// <summary>
        /// Both fields are filled on first access to their public properties.
        /// </summary>
        static IBackendCredentialRepository credentialRepository;
        static IUserRepository userRepository;
        #endregion

        #region -- Public properties --
        /// <summary>
        /// A sentinel id for "no user". It is never written to storage as "-1".
        /// </summary>
        public static int USERID_NOT_LOGGED_IN { get => -1; }


        public static IBackendCredentialRepository CredentialRepository
        {
            get
            {
                if (credentialRepository == null)
                {
                    credentialRepository = Mvx.Resolve<IBackendCredentialRepository>();
                }

                return credentialRepository;
            }
        }

        public static IUserRepository UserRepository 
        {
            get
            {
                if (userRepository == null)
                {
                    userRepository = Mvx.Resolve<IUserRepository>();
                }

                return userRepository;
            }
        }

        #endregion

        #region -- Private Property --
        /// <summary>
        /// Tells "not read yet" apart from a real id, because currentUserId starts at 0.
        /// </summary>
        private static bool isCurrentUserIdSet = false;

        private static int currentUserId = 0;
        #endregion

        #region -– Public Property --
        /// <summary>
        /// On the first read, a null or empty stored id becomes -1, and "42" becomes 42. A
        /// non-numeric string makes Convert.ToInt32 throw before the flag is set, so the next read
        /// tries the repository again.
        /// </summary>
        public static int CurrentUserId
        {
            get
            {
                // Save value in memory for performance
                if (isCurrentUserIdSet == false)
                {
                    string strId = CredentialRepository.TNUserId;
                    if (string.IsNullOrEmpty(strId))
                    {
                        currentUserId = USERID_NOT_LOGGED_IN;
                        isCurrentUserIdSet = true;
                    }
                    else
                    {
                        currentUserId = Convert.ToInt32(strId);
                        isCurrentUserIdSet = true;
                    }
                }
                return currentUserId;
            }
            // Setting -1 stores an empty string, which the getter maps back to -1 the next time
            // the id is loaded from storage.
            set
            {
                currentUserId = value;
                if (value != USERID_NOT_LOGGED_IN)
                {
                    CredentialRepository.TNUserId = value.ToString();
                    isCurrentUserIdSet = true;
                }
                else
                {
                    CredentialRepository.TNUserId = "";
                    isCurrentUserIdSet = true;
                }
            }
        }

        /// <summary>
        /// Reading this may trigger the lazy load of CurrentUserId.
        /// </summary>
        public static bool IsLoggedIn {
            get => CurrentUserId != USERID_NOT_LOGGED_IN;
        }

        

        private static bool isMemberSet = false;
        private static bool isMember = false;
        /// <summary>
        /// The first read converts the stored value. Null gives false, "True" or "false" parse
        /// without regard to case, and any other text throws. The setter stores bool.ToString(), so
        /// "True" or "False", which always parses back.
        /// </summary>
        public static bool IsMember
        {
            get
            {
                if (isMemberSet == false)
                {
                    isMember = Convert.ToBoolean(CredentialRepository.TNIsMember);
                    isMemberSet = true;
                }

                return isMember;
            }
            set
            {
                isMember = value;
                isMemberSet = true;
                CredentialRepository.TNIsMember = value.ToString();
            }
        }

        private static bool isEmailVerifiedSet = false;
        private static bool isEmailVerified = false;
        /// <summary>
        /// Uses the same lazy read and write-through pattern as IsMember, backed by the stored
        /// email-verified value.
        /// </summary>
        public static bool IsEmailVerified
        {
            get
            {
                if (isEmailVerifiedSet == false)
                {
                    isEmailVerified = Convert.ToBoolean(CredentialRepository.TNEmailVerified);
                    isEmailVerifiedSet = true;
                }

                return isEmailVerified;
            }
            set
            {
                isEmailVerified = value;
                isEmailVerifiedSet = true;
                CredentialRepository.TNEmailVerified = value.ToString();
            }
        }
        #endregion

    }
}
