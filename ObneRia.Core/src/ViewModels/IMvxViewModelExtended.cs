/*
 * Extends the MvvmCross view model with navigation, the UI service, an analytics interaction,
 * commands for creating and reacting to customizable UI objects, an IsUpdatingUI flag and the view
 * model's parameter Type.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using System;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public interface IMvxViewModelExtended : IMvxViewModel
    {
        IMvxNavigationService navigationService { get; }
        IUIService UIService { get; }
        IMvxInteraction<AnalyticsObject> SendAnalytics { get; }
        IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; }
        CustomizedUIObjects CustomizedUIObjects { get; set; }
        IMvxAsyncCommand OnCustomizableUIObjectsCreatedCommand { get; }
        bool IsUpdatingUI { get; set; }
        Type ViewModelParameterType { get; }
    }
}
