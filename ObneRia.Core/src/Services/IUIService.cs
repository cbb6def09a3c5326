/*
 * Contract for customizable UI objects keyed by page name: read and create them, list them from
 * the service or from JSON, read startup views from JSON, and register or remove a per-page
 * callback that receives CustomizedUIObjects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IUIService
    {
		Task<CustomizedUIObjects> GetPageCustomizedUIObjects(string pageName);
		Task CreatePageCustomizedUIObjects(string pageName, CustomizedUIObjects _customizableObjects);
        Task<List<CustomizableUIObjectsResponse>> GetAllCustomizedUIObjects();
        Task<List<CustomizableUIObjectsResponse>> GetAllCustomizedUIObjectsFromJson();
        Task<List<StartupView>> GetStartupViewsFromJson();
        Task SubscribeToViewModelUpdate(string pageName, Action<CustomizedUIObjects> action);
        Task UnsubscribeToViewModelUpdate(string pageName);
    }
}
