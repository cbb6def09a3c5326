/*
 * Toolbar wrapping a support SearchView whose background, field tint, text, hint and icon colors,
 * and hint text, can be customized through "_UI_" properties. Init inflates the layout, finds the
 * search view, its icon and its text field, and applies default colors from resources. It writes
 * their hex forms straight into the backing fields, so the getters report the defaults without the
 * setters running. Each color setter parses its string with Color.ParseColor and applies it to one
 * child view.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Util;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace ObneRia.Droid
{
    public class SearchBarCustomizable : Toolbar, IUICustomizable
    {
        public SearchBarCustomizable(Context context) : base(context)
        {
            Init(context);
        }

        public SearchBarCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// Init is not called here or in the JNI constructor, so SearchView and the other children
        /// stay unassigned.
        /// </summary>
        public SearchBarCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {

        }

        protected SearchBarCustomizable(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        private void Init(Context context)
        {
            var view = Inflate(context, Resource.Layout.search_bar_customizable_toolbar, this);
            SearchView = view.FindViewById<SearchView>(Resource.Id.search_view);
            SearchIcon = SearchView.FindViewById<ImageView>(Resource.Id.search_button);
            SearchEditText = SearchView.FindViewById<EditText>(Resource.Id.search_src_text);

            // The default background comes from the lightgrey resource and is applied to the
            // inflated root, which is this toolbar.
            var backgroundColor = new Color(Android.Support.V4.Content.ContextCompat.GetColor(context, Resource.Color.lightgrey));
            _UI_background_Color = backgroundColor.ToHexString();
            view.SetBackgroundColor(backgroundColor);

            var mainColor = new Color(Android.Support.V4.Content.ContextCompat.GetColor(context, Resource.Color.white));
            _UI_color = mainColor.ToHexString();
            // The field color tints the SearchView's background drawable.
            SearchView.Background.SetTint(mainColor);

            // Keeps the query field expanded instead of collapsed to an icon.
            SearchView.SetIconifiedByDefault(false);

            SearchIcon.SetImageResource(Resource.Mipmap.SearchIconWhite);

            // Icon, text and hint all start with the whiteOpaque color, read through the
            // application context.
            var iconColor = new Color(Android.Support.V4.Content.ContextCompat.GetColor(Application.Context, Resource.Color.whiteOpaque));
            _UI_search_Icon_Color = iconColor.ToHexString();
            SearchIcon.SetColorFilter(iconColor);

            // The hint color is applied here, but _UI_placeholder_Text_Color stays null, so its
            // getter reports null until it is set.
            _UI_text_Color = iconColor.ToHexString();
            SearchEditText.SetHintTextColor(iconColor);
            SearchEditText.SetTextColor(iconColor);


        }


        public SearchView SearchView { get; private set; }

        public ImageView SearchIcon { get; private set; }


        public EditText SearchEditText { get; private set; }

        public Android.Graphics.Drawables.Drawable SearchHintIcon { get; private set; }

        string _UI_color;
        public string _UI_Color
        {
            get => _UI_color;
            set
            {
                _UI_color = value;
                // Unlike Background_Color, this tints the query field, not the toolbar.
                SearchView.Background.SetTint(Color.ParseColor(_UI_color));
            }
        }
        string _UI_text_Color;
        public string _UI_Text_Color
        {
            get => _UI_text_Color;
            set
            {
                _UI_text_Color = value;
                SearchEditText.SetTextColor(Color.ParseColor(_UI_text_Color));

            }
        }
        // Customize: _UI_placeholder_Text_Color    
        string _UI_placeholder_Text_Color;
        public string _UI_Placeholder_Text_Color
        {
            get => _UI_placeholder_Text_Color;
            set
            {
                _UI_placeholder_Text_Color = value;
                SearchEditText.SetHintTextColor(Color.ParseColor(_UI_placeholder_Text_Color));
            }
        }

        string _UI_background_Color;
        public string _UI_Background_Color
        {
            get => _UI_background_Color;
            set
            {
                _UI_background_Color = value;
                // Applied to this toolbar itself, the same view that Init colored.
                this.SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        string _UI_search_Icon_Color;
        public string _UI_Search_Icon_Color
        {
            get => _UI_search_Icon_Color;
            set
            {
                _UI_search_Icon_Color = value;
                SearchIcon.SetColorFilter(Color.ParseColor(_UI_search_Icon_Color));
            }
        }

        // Customize: _UI_placeholder_Text
        public string _UI_Placeholder_Text
        {
            // The placeholder text lives only in the SearchView's QueryHint, with no backing
            // field.
            get => SearchView.QueryHint;
            set
            {
                SearchView.QueryHint = value;
            }
        }
    }
}
