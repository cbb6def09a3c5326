/*
 * An Android activity screen for editing a postal address, backed by AddressViewModel. OnCreate
 * inflates the layout, looks up the text inputs and selector tabs, and creates two dialog
 * spinners, one for country and one for state or province. It then binds all of these to the view
 * model through one MvvmCross binding set, which is applied at the end. The view model also drives
 * two properties on the activity itself: IsDoneEnabled restyles the done button, and
 * IsStateSelectedUsingField swaps which state/province control is visible. Both setters use fields
 * assigned earlier in OnCreate, so the lookups must come before the bindings are applied.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using System;
using ObneRia.Core.ValueConverters;
using ObneRia.Droid.HelperClasses;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.enter_bottom, ExitAnimation = Resource.Animation.exit_bottom)]
    [Activity(Label = "AddressView", ScreenOrientation = ScreenOrientation.Portrait)]

    public class AddressView : MvxAppCompatActivityExtended
    {
        /// <summary>
        /// Kept as a field because the IsDoneEnabled setter changes it whenever the bound view
        /// model value changes.
        /// </summary>
        Button doneButton;

        /// <summary>
        /// Both state/province controls are held as fields so that IsStateSelectedUsingField can
        /// show exactly one of them and hide the other.
        /// </summary>
        SettingSelectorTextInput stateProvinceTextInput;
        SettingSelectorTabWithHeader stateProvinceSelector;

        /// <summary>
        /// Its DialogItemLists and SelectedIndex are bound below to the view model's Countries and
        /// SelectedCountryIndex.
        /// </summary>
        ObneRia.Droid.HelperClasses.DialogSpinnerSelector countrySpinnerSelector;

        ObneRia.Droid.HelperClasses.DialogSpinnerSelector stateProvinceSpinnerSelector; 


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddressView);

            //FindViews
            var addressScrollView = FindViewById<ScrollView>(Resource.Id.addressScrollView);
            var title = FindViewById<TextView>(Resource.Id.addressViewTitle);
            doneButton = FindViewById<Button>(Resource.Id.addressViewDoneButton);
            var backButton = FindViewById<ImageButton>(Resource.Id.addressViewBackButton);

            var addresseeName = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewAddresseeName);
            var addressLine1 = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewAddressLine1);
            var addressLine2 = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewAddressLine2);
            var city = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewCity);
            var postalCode = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewPostalCode);
            stateProvinceTextInput = FindViewById<SettingSelectorTextInput>(Resource.Id.addressViewStateProvinceTextInput);
            stateProvinceSelector = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.addressViewStateProvinceSelector);


            var country = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.addressViewCountry);
            
            countrySpinnerSelector = new ObneRia.Droid.HelperClasses.DialogSpinnerSelector(this, this, Resource.Style.DialogTheme, "Select Country");
            stateProvinceSpinnerSelector = new HelperClasses.DialogSpinnerSelector(this, this, Resource.Style.DialogTheme, "Select State/Province");

            // Tapping the country tab only opens the dialog; the chosen item reaches the view
            // model through the SelectedIndex binding.
            country.Click += delegate
            {
                countrySpinnerSelector.Show();
            };

            stateProvinceSelector.Click += delegate
            {
                stateProvinceSpinnerSelector.Show();
            };

            // The scroll view takes focus before its children and can be focused by touch. The
            // touch listener asks for focus on every touch, so tapping outside a field pulls focus
            // away from an edit text. It returns false so the touch is not consumed and scrolling
            // still works.
            addressScrollView.DescendantFocusability = DescendantFocusability.BeforeDescendants;
            addressScrollView.Focusable = true;
            addressScrollView.FocusableInTouchMode = true;
            addressScrollView.SetOnTouchListener(new OnTouchListener((view, e) =>
            {
                view.RequestFocusFromTouch();
                return false;
            }));

            var bindings = this.CreateBindingSet<AddressView, AddressViewModel>();

            //Bind Title
            bindings.Bind(title).For(t => t.Text).To(vm => vm.Title);

            //Bind Action Buttons
            bindings.Bind(backButton).For("Click").To(vm => vm.BackCommand);
            bindings.Bind(doneButton).For("Click").To(vm => vm.DoneCommand);
            // Binding targets the activity itself, so the IsDoneEnabled setter runs on view model
            // changes; doneButton must already be assigned by then.
            bindings.Bind(this).For(v => v.IsDoneEnabled).To(vm => vm.IsDoneEnabled);

            bindings.Bind(addresseeName.SettingTextInputEditText).For(v => v.Text).To(vm => vm.AddresseeName);
            bindings.Bind(addressLine1.SettingTextInputEditText).For(v => v.Text).To(vm => vm.AddressLineOne);
            bindings.Bind(addressLine2.SettingTextInputEditText).For(v => v.Text).To(vm => vm.AddressLineTwo);
            bindings.Bind(city.SettingTextInputEditText).For(v => v.Text).To(vm => vm.City);
            bindings.Bind(postalCode.SettingTextInputEditText).For(v => v.Text).To(vm => vm.PostalCode);
            bindings.Bind(this).For(v => v.IsStateSelectedUsingField).To(vm => vm.IsStateSelectedUsingField);
            // The same Country value feeds two text views through different converters, one for
            // the title text and one for the right-hand text.
            bindings.Bind(country.SelectorTab.SettingTitleTextView).For(v => v.Text).To(vm => vm.Country).WithConversion<CountryToStringValueConverter>();
            bindings.Bind(country.SelectorTab.SettingRightTextView).For(v => v.Text).To(vm => vm.Country).WithConversion<CountryToISOStringValueConverter>();

            //Country Dialog Spinner Bindings
            bindings.Bind(countrySpinnerSelector).For(s => s.DialogItemLists).To(vm => vm.Countries).WithConversion<CountriesToListOfStringValueConverter>();
            // SelectedIndex is bound by its string name rather than by a lambda.
            bindings.Bind(countrySpinnerSelector).For("SelectedIndex").To(vm => vm.SelectedCountryIndex);

            bindings.Bind(stateProvinceTextInput.SettingTextInputEditText).For(v => v.Text).To(vm => vm.StateProvinceText);
            bindings.Bind(stateProvinceSelector.SelectorTab.SettingTitleTextView).For(v => v.Text).To(vm => vm.StateProvince).WithConversion<StateProvinceToStringValueConverter>();
            bindings.Bind(stateProvinceSelector.SelectorTab.SettingRightTextView).For(v => v.Text).To(vm => vm.StateProvince).WithConversion<StateProvinceToShortenStringValueConverter>();

            //State / Province Spinner Bindings
            bindings.Bind(stateProvinceSpinnerSelector).For(s => s.DialogItemLists).To(vm => vm.StateProvinces).WithConversion<StateProvincesToListOfStringValueConverter>();
            bindings.Bind(stateProvinceSpinnerSelector).For("SelectedIndex").To(vm => vm.SelectedStateProvinceIndex);

            // Nothing set up by the Bind calls above takes effect until Apply runs, so it must
            // stay last.
            bindings.Apply();
        }

        public bool IsDoneEnabled
        {
            get
            {
                return isDoneEnabled;
            }
            set
            {
                isDoneEnabled = value;
                // Enabled state and text color are set together, so a disabled button is also
                // shown with the grey color list.
                doneButton.Enabled = value;
                if (isDoneEnabled == true)
                {
                    doneButton.SetTextColor(GetColorStateList(Resource.Color.tnLaunchGreenDarkColorList));
                }
                else
                {
                    doneButton.SetTextColor(GetColorStateList(Resource.Color.tnLightGreyColorList));
                }
            }
        }
         
        public bool IsStateSelectedUsingField
        {
            get
            {
                return isStateSelectedUsingField;
            }

            set
            {
                isStateSelectedUsingField = value;
                // When true, the free-text input is shown and the selector is hidden; when false,
                // the reverse. Gone also removes the hidden control's layout space, so the two
                // never both take room.
                if (isStateSelectedUsingField == true)
                {
                    stateProvinceSelector.Visibility = ViewStates.Gone;
                    stateProvinceTextInput.Visibility = ViewStates.Visible;
                }
                else
                {
                    stateProvinceSelector.Visibility = ViewStates.Visible;
                    stateProvinceTextInput.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Backing fields start false and change only through the property setters.
        /// </summary>
        bool isDoneEnabled;
        bool isStateSelectedUsingField;

    }
}
