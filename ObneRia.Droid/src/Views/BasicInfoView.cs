/*
 * Shows a form for editing a first and last name and connects it to BasicInfoViewModel through
 * MvvmCross bindings. OnCreate inflates the layout, finds the back and done buttons and two text
 * inputs, then binds the button clicks to the view model's commands and the inner edit texts to
 * FirstName and LastName. The view model's IsDoneEnabled flows into this activity's IsDoneEnabled
 * property, which enables or greys out the done button.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Text;
using Java.IO;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using Object = Java.Lang.Object;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Droid.HelperClasses;
using Newtonsoft.Json.Linq;
using Android.Webkit;
using Android.Runtime;
using Android.Content.PM;
using Android.Graphics;
using MvvmCross.Droid.Support.V4;
using System;
using Com.Braintreepayments.Api;


namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_in_left, ExitAnimation = Resource.Animation.fade_out)]
	[Activity(Label = "BasicInfoView",
	ScreenOrientation = ScreenOrientation.Portrait
	)]
	public class BasicInfoView : MvxAppCompatActivityExtended
	{

		/// <summary>
		/// Assigned in OnCreate before the bindings are applied; the IsDoneEnabled setter
		/// dereferences it, so setting IsDoneEnabled any earlier would throw.
		/// </summary>
		Button doneButton;
		private bool isDoneEnabled;
		public bool IsDoneEnabled
		{
			get
			{
				return isDoneEnabled;
			}
			// Binding target for the view model's flag: it stores the value, toggles the button's
			// Enabled state and swaps its text color between colorAccent when enabled and nobel
			// when disabled.
			set
			{
				isDoneEnabled = value;
				doneButton.Enabled = value;
				if (isDoneEnabled)
				{
					doneButton.SetTextColor(GetColorStateList(Resource.Color.colorAccent));
				}
				else
				{
					doneButton.SetTextColor(GetColorStateList(Resource.Color.nobel));
				}
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.BasicInfoView);
			doneButton = (Android.Widget.Button)FindViewById(Resource.Id.topAppBarDoneButton);

			ImageButton backButton = (ImageButton)FindViewById(Resource.Id.topAppBarBackButton);
			SettingSelectorTextInput firstNameInput = (SettingSelectorTextInput)FindViewById(Resource.Id.first_name_setting);
			SettingSelectorTextInput lastNameInput = (SettingSelectorTextInput)FindViewById(Resource.Id.last_name_setting);

			var bindingSet1 = this.CreateBindingSet<BasicInfoView, BasicInfoViewModel>();
			bindingSet1.Bind(backButton).For("Click").To((BasicInfoViewModel ViewModel) => ViewModel.BackCommand);
			bindingSet1.Bind(doneButton).For("Click").To((BasicInfoViewModel ViewModel) => ViewModel.DoneCommand);
			bindingSet1.Bind(this).For(v => v.IsDoneEnabled).To((BasicInfoViewModel ViewModel) => ViewModel.IsDoneEnabled);
			bindingSet1.Bind(firstNameInput.SettingTextInputEditText).For(i => i.Text).To(vm => vm.FirstName);
			bindingSet1.Bind(lastNameInput.SettingTextInputEditText).For(i => i.Text).To(vm => vm.LastName);

			// Until Apply runs nothing is connected; Apply then pushes the current view model
			// values into the targets, which is why doneButton must already be found above.
			bindingSet1.Apply();
		}
	}
}
