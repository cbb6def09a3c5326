/*
 * Extends the MvvmCross Android presenter so that views marked with
 * MvxActivityPresentationAttributeExtended open and close with custom activity transitions. The
 * show action builds an intent for the request, starts it, and then overrides the pending
 * transition on the current activity. The close action finishes the current activity only when its
 * bound view model is the one asked to close. An enter or exit value of zero on the attribute
 * falls back to the constants below.
 */
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views;
using MvvmCross.Core.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObneRia.Droid
{
    public class CustomPresenter : MvxAndroidViewPresenter
	{
		private const int DefaultEnterAnimation = 2130771968;
		private const int DefaultExitAnimation = 2130771969;

        public CustomPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
		{

		}

		protected override void RegisterAttributeTypes()
		{
			base.RegisterAttributeTypes();
			AttributeTypesToActionsDictionary.Add(typeof(MvxActivityPresentationAttributeExtended), new MvxPresentationAttributeAction
			{
				ShowAction = (type, attribute, request) =>
				{
					var extendedAttribute = attribute as MvxActivityPresentationAttributeExtended;
					var intent = CreateIntentForRequest(request);
					ShowIntent(intent);
					var activity = CurrentActivity;
					var enterAnimation = extendedAttribute.EnterAnimation == 0 ? DefaultEnterAnimation : extendedAttribute.EnterAnimation;
					// OverridePendingTransition acts on the transition that ShowIntent just
					// started, so it has to come after that call. The exit side of an opening
					// transition always uses DefaultExitAnimation.
					activity.OverridePendingTransition(enterAnimation, DefaultExitAnimation);
				},
				CloseAction = (viewModel, attribute) =>
				{
					var extendedAttribute = attribute as MvxActivityPresentationAttributeExtended;
					var view = CurrentActivity as IMvxView;
					if (view == null)
					{
						Mvx.Warning("Ignoring close for viewmodel - rootframe has no current page");
						return false;
					}
					if (view.ViewModel != viewModel)
					{
						Mvx.Warning("Ignoring close for viewmodel - rootframe's current page is not the view for the requested viewmodel");
						return false;
					}
					var activity = CurrentActivity;
					var exitAnimation = extendedAttribute.ExitAnimation == 0 ? DefaultExitAnimation : extendedAttribute.ExitAnimation;
					// Finish must run before the override so that the override applies to the
					// closing transition. For example, an ExitAnimation of 0 resolves to
					// DefaultExitAnimation.
					activity.Finish();
					activity.OverridePendingTransition(DefaultEnterAnimation, exitAnimation);
					return true;
				}
			});
		}
	}
}
