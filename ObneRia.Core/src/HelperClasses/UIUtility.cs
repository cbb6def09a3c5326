/*
 * Keeps one process-wide cache of customizable UI objects, keyed first by page name and then by
 * two more levels of string-keyed dictionaries. SetUp fills this cache from a repository, and the
 * view-model extension methods read and write the same dictionary through
 * PagesCustomizableObjects. The repository and UI service are resolved from the MvvmCross
 * container on first use, so they must be registered before SetUp or LoadFromJson runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using ObneRia.Core.Services;
using MvvmCross.Platform;

namespace ObneRia.Core.HelperClasses
{
    public static class UIUtility
    {
        #region -- Private members --
        /// <summary>
        /// When true, SetUp asks UIService to refresh every customized object before it reads the
        /// repository. Nothing in this class changes it.
        /// </summary>
        private static bool _forcedUpdate = true;
        private static bool _isUpdatingUI = false;
        private static bool _isCreatingUI = false;
        private static int _wcid = 3551;
        private static String _appId = "YOUR_APP_ID";
        private static String _splashBGColor = "#0077ff";

        static ICustomizedUIObjectsRepository _customizedUIObjectsRepository;
        static IUIService _UIService;

        #endregion
        #region -- Public properties --
        public static bool forcedUpdate { get => _forcedUpdate; }
        public static bool isUpdatingUI { get => _isUpdatingUI; }

        public static bool isCreatingUI { get => _isCreatingUI;}

        public static int wcid { get => _wcid;}
        public static String appId { get => _appId;}
        public static String splashBGColor { get => _splashBGColor;}

        /// <summary>
        /// Resolved once on first access and then reused. Mvx.Resolve needs the interface to be
        /// registered by then.
        /// </summary>
        static ICustomizedUIObjectsRepository customizedUIObjectsRepository
        {
            get
            {
                if (_customizedUIObjectsRepository == null)
                {
                    _customizedUIObjectsRepository = Mvx.Resolve<ICustomizedUIObjectsRepository>();
                }

                return _customizedUIObjectsRepository;
            }
        }

        static IUIService UIService
        {
            get
            {
                if (_UIService == null)
                {
                    _UIService = Mvx.Resolve<IUIService>();
                }

                return _UIService;
            }
        }

        /// <summary>
        /// Returns the shared dictionary itself rather than a copy, so entries that callers add or
        /// replace are seen by every view model.
        /// </summary>
        public static Dictionary<string, Dictionary<String, Dictionary<string, object>>> PagesCustomizableObjects
        {
            get
            {
                return pagesCustomizableObjects;
            }
        }
        public static async Task LoadFromJson()
        {
            await UIService.GetAllCustomizedUIObjectsFromJson();
        }

        
        public static async Task SetUp()
        {
            // While the creating flag is set, SetUp returns at once and leaves the cache as it is.
            if (isCreatingUI)
            {
                return;
            }

            if (forcedUpdate)
            {
                // A failed refresh is only written to the console, and SetUp goes on with whatever
                // the repository already holds.
                try {
                    await UIService.GetAllCustomizedUIObjects();
                } catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }

            var allCustomizableObjects = await customizedUIObjectsRepository.GetAll();

            // If the repository is still empty, SetUp fills it from JSON and reads it again. A
            // second empty read adds nothing to the cache.
            if (allCustomizableObjects.Count == 0)
            {
                await UIService.GetAllCustomizedUIObjectsFromJson();
                allCustomizableObjects = await customizedUIObjectsRepository.GetAll();
            }

            foreach (CustomizableUIObjectsResponse customPage in allCustomizableObjects)
            {
                // The first entry for each page name wins. Pages that are already cached, or that
                // repeat in the list, are skipped, so calling SetUp again never overwrites an
                // entry.
                if (!PagesCustomizableObjects.ContainsKey(customPage.PageName))
                {
                    PagesCustomizableObjects.Add(customPage.PageName, customPage.CustomizableObjects);
                }
            }
        }
        #endregion

        #region -- Private Property --

        /// <summary>
        /// Created when the type is initialized, so PagesCustomizableObjects is never null.
        /// </summary>
        static Dictionary<string, Dictionary<string, Dictionary<string, object>>> pagesCustomizableObjects = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();

        #endregion
    }
}
