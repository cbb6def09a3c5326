/*
 * A toolbar that hosts an inflated search layout and styles its parts through colour and text
 * properties. Init inflates the layout and finds the search view, its search icon and text field,
 * and a separate close label. It then applies colours from two colour resources and records them
 * as hex strings, so the matching getters report the starting colours. Every setter works on those
 * cached views, so Init must have run; the Java-wrapping constructor skips it. Setting the cursor
 * colour reaches private TextView fields through Java reflection, and any failure there is
 * swallowed.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Lang.Reflect;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UISearchBarCustomizable")]
    public class UISearchBarCustomizable : Android.Support.V7.Widget.Toolbar, IUICustomizable
    {
        /// <summary>
        /// The resource ids come from Resource, so they follow it when the resources are
        /// regenerated. The search icon's drawable has no Resource name and stays a literal.
        /// </summary>
        private const int SearchBarLayoutId = Resource.Layout.searchbar;
        private const int SearchViewId = Resource.Id.searchbar_search_view;
        private const int SearchIconId = Resource.Id.search_mag_icon;
        private const int SearchEditTextId = Resource.Id.search_src_text;
        private const int CloseButtonId = Resource.Id.close_label;
        private const int SearchViewColorId = Resource.Color.search_view_color;
        private const int SearchIconDrawableId = 2131230756;
        private const int SearchTextColorId = Resource.Color.search_text_color;

        private string _UI_color;
        private string _UI_text_Color;
        /// <summary>
        /// Placeholder, background, cancel and cursor colours start as null because Init sets no
        /// value for them.
        /// </summary>
        private string _UI_placeholder_Text_Color;
        private string _UI_background_Color;
        private string _UI_search_Icon_Color;
        private string _UI_cancel_Text_Color;
        private string _UI_cursor_Color;

        public UISearchBarCustomizable(Context context) : base(context)
        {
            Init(context);
        }

        public UISearchBarCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public UISearchBarCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        protected UISearchBarCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Init(Context context)
        {
            View view = View.Inflate(context, SearchBarLayoutId, this);
            SearchView = view.FindViewById<Android.Support.V7.Widget.SearchView>(SearchViewId);
            // The icon and the text field sit inside the SearchView, so they are looked up from it
            // rather than from the inflated root.
            SearchIcon = SearchView.FindViewById<ImageView>(SearchIconId);
            SearchEditText = SearchView.FindViewById<EditText>(SearchEditTextId);
            CloseButton = view.FindViewById<TextView>(CloseButtonId);
            // The close label starts hidden; _UI_Show_Cancel_Button is the only member here that
            // shows it.
            CloseButton.Visibility = ViewStates.Gone;

            Color searchViewColor = new Color(ContextCompat.GetColor(context, SearchViewColorId));
            _UI_color = ColorExtensions.ToHexString(searchViewColor);
            // Tints the search view's background drawable, the same drawable that _UI_Color later
            // re-tints.
            SearchView.Background.SetTint((int)searchViewColor);
            // Keeps the search field expanded instead of collapsing it to an icon.
            SearchView.SetIconifiedByDefault(false);
            SearchIcon.SetImageResource(SearchIconDrawableId);

            // This colour is resolved with the application context rather than the one passed in.
            // One value paints the icon, the hint and the typed text.
            Color textColor = new Color(ContextCompat.GetColor(Android.App.Application.Context, SearchTextColorId));
            _UI_search_Icon_Color = ColorExtensions.ToHexString(textColor);
            SearchIcon.SetColorFilter(textColor);
            _UI_text_Color = ColorExtensions.ToHexString(textColor);
            SearchEditText.SetHintTextColor(textColor);
            SearchEditText.SetTextColor(textColor);
        }

        public Android.Support.V7.Widget.SearchView SearchView { get; private set; }

        public TextView CloseButton { get; private set; }

        public ImageView SearchIcon { get; private set; }

        public EditText SearchEditText { get; private set; }

        public Drawable SearchHintIcon { get; private set; }

        public string _UI_Color
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                // Tinting changes the background drawable's colour without replacing the drawable,
                // so its shape is kept.
                SearchView.Background.SetTint((int)ColorExtensions.ToColor(_UI_color));
            }
        }

        public string _UI_Text_Color
        {
            get { return _UI_text_Color; }
            set
            {
                _UI_text_Color = value;
                SearchEditText.SetTextColor(ColorExtensions.ToColor(_UI_text_Color));
            }
        }

        public string _UI_Placeholder_Text_Color
        {
            get { return _UI_placeholder_Text_Color; }
            set
            {
                _UI_placeholder_Text_Color = value;
                SearchEditText.SetHintTextColor(ColorExtensions.ToColor(_UI_placeholder_Text_Color));
            }
        }

        public string _UI_Background_Color
        {
            get { return _UI_background_Color; }
            set
            {
                _UI_background_Color = value;
                // Paints the toolbar around the search view, not the search field itself, which
                // _UI_Color colours.
                SetBackgroundColor(ColorExtensions.ToColor(_UI_background_Color));
            }
        }

        public string _UI_Search_Icon_Color
        {
            get { return _UI_search_Icon_Color; }
            set
            {
                _UI_search_Icon_Color = value;
                SearchIcon.SetColorFilter(ColorExtensions.ToColor(_UI_search_Icon_Color));
            }
        }

        public string _UI_Placeholder_Text
        {
            // Passed straight to the SearchView's hint; no copy is kept here.
            get { return SearchView.QueryHint; }
            set { SearchView.QueryHint = value; }
        }

        public string _UI_Cancel_Text_Color
        {
            get { return _UI_cancel_Text_Color; }
            set
            {
                _UI_cancel_Text_Color = value;
                // Null or empty input is stored, but the label keeps its current text colour.
                if (!string.IsNullOrEmpty(_UI_cancel_Text_Color))
                {
                    CloseButton.SetTextColor(ColorExtensions.ToColor(_UI_cancel_Text_Color));
                }
            }
        }

        public bool _UI_Show_Cancel_Button
        {
            // Reads the live visibility, so the value also reflects changes made to CloseButton
            // from outside.
            get { return CloseButton.Visibility == ViewStates.Visible; }
            set
            {
                if (value)
                {
                    CloseButton.Visibility = ViewStates.Visible;
                    return;
                }
                CloseButton.Visibility = ViewStates.Gone;
            }
        }

        public bool _UI_Translucent { get; set; }

        public bool _UI_Style { get; set; }

        public string _UI_Cursor_Color
        {
            get { return _UI_cursor_Color; }
            set
            {
                _UI_cursor_Color = value;
                // Same guard as the cancel colour: empty input leaves the cursor as it is.
                if (!string.IsNullOrEmpty(_UI_cursor_Color))
                {
                    setCursorDrawableColor(SearchEditText, ColorExtensions.ToColor(_UI_cursor_Color));
                }
            }
        }

        /// <summary>
        /// Reads the resource id of the edit text's cursor drawable from TextView's private
        /// mCursorDrawableRes field and loads that drawable. It tints the drawable with SrcIn and
        /// stores it back as a two-element array in the private mCursorDrawable field.
        /// </summary>
        public void setCursorDrawableColor(EditText editText, Color color)
        {
            try
            {
                Class cls = Class.FromType(typeof(TextView));
                Field cursorDrawableResField = cls.GetDeclaredField("mCursorDrawableRes");
                cursorDrawableResField.Accessible = true;
                int cursorDrawableRes = cursorDrawableResField.GetInt(editText);
                Drawable drawable = ContextCompat.GetDrawable(editText.Context, cursorDrawableRes);
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                // Both slots hold the same tinted drawable.
                Drawable[] drawables = new Drawable[] { drawable, drawable };
                // Only API level 15 exactly keeps mCursorDrawable on TextView itself. Every other
                // level, older ones included, takes the branch that reads it from the object held
                // in mEditor.
                if (Build.VERSION.SdkInt == BuildVersionCodes.IceCreamSandwichMr1)
                {
                    Field cursorDrawableField = cls.GetDeclaredField("mCursorDrawable");
                    cursorDrawableField.Accessible = true;
                    cursorDrawableField.Set(editText, drawables);
                }
                else
                {
                    Field editorField = cls.GetDeclaredField("mEditor");
                    editorField.Accessible = true;
                    Java.Lang.Object editor = editorField.Get(editText);
                    Class editorClass = editor.Class;
                    Field cursorDrawableField = editorClass.GetDeclaredField("mCursorDrawable");
                    cursorDrawableField.Accessible = true;
                    cursorDrawableField.Set(editor, drawables);
                }
            }
            catch (System.Exception) { }
        }
    }
}
