/*
 * Describes a screen that sends analytics objects through an MvvmCross interaction and passes
 * customizable UI object sets to and from its view model through async commands.
 */
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Droid
{
    public interface IViewControllerExtended
    {
        IMvxInteraction<ObneRia.Core.ViewModels.AnalyticsObject> SendAnalytics { get; set; }
        CustomizedUIObjects CustomizedUIObjects { get; set; }
        /// <summary>
        /// Getter only, unlike CustomizedUIObjects, so consumers cannot replace the collection.
        /// </summary>
        CustomizableUIObjects CustomizableUIObjects { get; }
        IMvxAsyncCommand OnCustomizableUIObjectAddedCommand { get; set; }
        bool IsCustomizableUIObjectsCreated { get; set; }
        IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; set; }
    }
}
