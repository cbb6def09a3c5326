/*
 * Gives every IMvxViewModelExtended shared customizable-UI behaviour, keyed by the view model's
 * runtime type name in UIUtility's page cache. The constructor seeds the view model from the
 * cache. OnCustomizableUIObjectsCreated loads from the cache or the service and, when updates are
 * on, subscribes so that pushed changes rewrite both the cache and the view model.
 * UnsubscribeUIUpdate undoes that subscription.
 */
using System;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.ViewModels
{
    public static class IMvxViewModelExtendedExtensions
    {
        internal static void CommonConstructor(this IMvxViewModelExtended self)
        {
            self.IsUpdatingUI = UIUtility.isUpdatingUI;
            // The key is the class name without its namespace. When there is no entry,
            // CustomizedUIObjects keeps its default value.
            if (UIUtility.PagesCustomizableObjects.TryGetValue(self.GetType().Name, out var customizableObjects))
            {
                self.CustomizedUIObjects = new CustomizedUIObjects(customizableObjects);
            }
        }

        internal async static Task OnCustomizableUIObjectsCreated(this IMvxViewModelExtended self)
        {
            await self.GetCustomizedUIObjects();
            if (self.IsUpdatingUI)
            {
                // Each pushed update replaces the cached dictionary with GetAll() of the new
                // objects, or adds one if the page is new, and then assigns the view model's
                // property.
                await self.UIService.SubscribeToViewModelUpdate(self.GetType().Name, _customizedUIObject =>
                {
                    if (UIUtility.PagesCustomizableObjects.ContainsKey(self.GetType().Name))
                    {
                        UIUtility.PagesCustomizableObjects[self.GetType().Name] = _customizedUIObject.GetAll();
                        self.CustomizedUIObjects = _customizedUIObject;
                    }
                    else 
                    {
                        self.CustomizedUIObjects = _customizedUIObject;
                        UIUtility.PagesCustomizableObjects.Add(self.GetType().Name, self.CustomizedUIObjects.GetAll());
                    }

                });
            }
        }

        /// <summary>
        /// Unsubscribes only when IsUpdatingUI is true, which mirrors the condition used for
        /// subscribing.
        /// </summary>
        internal async static Task UnsubscribeUIUpdate(this IMvxViewModelExtended self)
        {
            if (self.IsUpdatingUI)
            {
                await self.UIService.UnsubscribeToViewModelUpdate(self.GetType().Name);
            }
        }

        /// <summary>
        /// A cache hit wraps the stored dictionary in a new CustomizedUIObjects. A miss asks the
        /// service for the page and caches GetAll() of the result, so later instances of the same
        /// type find it in the cache.
        /// </summary>
        internal async static Task GetCustomizedUIObjects(this IMvxViewModelExtended self)
        {
            if (UIUtility.PagesCustomizableObjects.ContainsKey(self.GetType().Name))
            {
                UIUtility.PagesCustomizableObjects.TryGetValue(self.GetType().Name, out var customizationsFound);
                self.CustomizedUIObjects = new CustomizedUIObjects(customizationsFound);
            }
            else
            {
                self.CustomizedUIObjects = await self.UIService.GetPageCustomizedUIObjects(self.GetType().Name);
                UIUtility.PagesCustomizableObjects.Add(self.GetType().Name, self.CustomizedUIObjects.GetAll());
            }
        }

        /// <summary>
        /// Sends the given objects to the service under this view model's type name.
        /// </summary>
        internal async static Task CreateCustomizableUIProperties(this IMvxViewModelExtended self, CustomizedUIObjects _customizableObjects)
        {
            await self.UIService.CreatePageCustomizedUIObjects(self.GetType().Name, _customizableObjects);
        }
    }
}
