/*
 * Labeled text field for settings screens: a title TextView above an EditText wrapped in a
 * TextInputLayout. Init inflates the layout into this LinearLayout and caches the three views. The
 * properties read and write the title and the EditText directly, and the XML constructor fills
 * them from custom attributes.
 */
using System;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Util;
using View = Android.Views.View;

namespace ObneRia.Droid
{
    [Android.Runtime.Register("obneria.droid.SettingSelectorTextInput")]
    public class SettingSelectorTextInput : Android.Widget.LinearLayout
    {
        public SettingSelectorTextInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
            
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.SettingSelectorTextInput);
            // The name is applied before the hint because it also sets the hint, and a later
            // non-empty hint replaces it. Example: name "Email" with no hint leaves the hint as
            // "Email"; adding hint "Required" makes the hint "Required" while the title stays
            // "Email".
            TextInputName = a.GetString(Resource.Styleable.SettingSelectorTextInput_TextInputName);
            TextInputText = a.GetString(Resource.Styleable.SettingSelectorTextInput_TextInputText);
            TextInputHint = a.GetString(Resource.Styleable.SettingSelectorTextInput_TextInputHint);
            // The input type is read as the integer value of the InputTypes flags. It falls back
            // to the field's current input type when the attribute is absent.
            TextInputTypes = (InputTypes)a.GetInt(Resource.Styleable.SettingSelectorTextInput_TextInputType,
                (int) TextInputTypes);
            a.Recycle();
        }

        public SettingSelectorTextInput(Context context) : base(context)
        {
            Init(context);
        }
        void Init(Context context)
        {
            var root = View.Inflate(context, Resource.Layout.setting_selector_textinput, this);
            SettingTextInputTitleTextView = root.FindViewById<Android.Widget.TextView>(Resource.Id.TextInputName);
            SettingTextInputLayout = root.FindViewById<TextInputLayout>(Resource.Id.TextInputLayout);
            SettingTextInputEditText = root.FindViewById<Android.Widget.EditText>(Resource.Id.TextInputField);
        }
        
        public Android.Widget.TextView SettingTextInputTitleTextView { get; set; }
        public TextInputLayout SettingTextInputLayout { get; set; }
        public Android.Widget.EditText SettingTextInputEditText { get; set; }
       

        /// <summary>
        /// Sets the hint too, so a name set after TextInputHint overwrites that hint.
        /// </summary>
        public string TextInputName
        {
            get => SettingTextInputTitleTextView.Text;
            set
            {
                SettingTextInputTitleTextView.Text = value;
                SettingTextInputEditText.Hint = value;
            }
        }

        public InputTypes TextInputTypes
        {
            get => SettingTextInputEditText.InputType;
            set => SettingTextInputEditText.InputType = value;
        }

        public string TextInputText
        {
            get => SettingTextInputEditText.Text;
            set => SettingTextInputEditText.Text = value;
        }

        public string TextInputHint
        {
            get => SettingTextInputEditText.Hint;
            set
            {
                // Null or empty is ignored, so this property cannot clear the hint, which keeps
                // its previous value, such as the name.
                if (!String.IsNullOrEmpty(value))
                    SettingTextInputEditText.Hint = value;
            }
        }
    }
}
