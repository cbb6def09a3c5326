/*
 * Toolbar that inflates a layout with left and right buttons, a center image and a center title,
 * and shows each one only when it has content. The images and title come from the NavbarToolbar
 * XML attributes in the two-argument constructor. The customizable background color and blur
 * strength are exposed through "_UI_" properties for the reflection-based customization, and both
 * apply to the nested navbar view and its frame.
 */
using System;

using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using static Android.Views.ViewGroup;
using Android.OS;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace ObneRia.Droid
{
    public class NavbarToolbar : Toolbar, IUICustomizable
    {
        /// <summary>
        /// Looked up by id in this view's inflated hierarchy; together with navFrame it receives
        /// the color and alpha changes.
        /// </summary>
        NavbarToolbar navbar;
        FrameLayout navFrame;
        Drawable leftButtonImageSrc;
        Drawable rightButtonImageSrc;
        Drawable centerImageSrc;
        string centerNavTitle;

        public NavbarToolbar(Context context) : base(context)
        {
            Init(context);
        }

        public NavbarToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
            // Init must run first because the attribute setters below write to the child views it
            // finds.
            var styledAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.NavbarToolbar);
            LeftButtonImageSrc = styledAttributes.GetDrawable(Resource.Styleable.NavbarToolbar_leftButtonSrc);
            RightButtonImageSrc = styledAttributes.GetDrawable(Resource.Styleable.NavbarToolbar_rightButtonSrc);
            CenterImageSrc = styledAttributes.GetDrawable(Resource.Styleable.NavbarToolbar_centerImageSrc);
            CenterNavTitle = styledAttributes.GetString(Resource.Styleable.NavbarToolbar_centerNavTitle);
            // Recycle releases the TypedArray once all four attributes are read.
            styledAttributes.Recycle();
        }

        /// <summary>
        /// This constructor does not call Init, so the child views and their properties stay
        /// unassigned.
        /// </summary>
        public NavbarToolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {

        }

        protected NavbarToolbar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public void Init(Context context)
        {
            // Inflate with this as root returns this toolbar, so view and this search the same
            // tree.
            var view = Inflate(context, Resource.Layout.navbar_customizable_toolbar, this);
            navbar = FindViewById<NavbarToolbar>(Resource.Id.navbar_navigation);
            navFrame = FindViewById<FrameLayout>(Resource.Id.navbar_navigation_frame);
            LeftButton = view.FindViewById<UINavButtonCustomizable>(Resource.Id.navbar_left_button);
            RightButton = view.FindViewById<UINavButtonCustomizable>(Resource.Id.navbar_right_button);
            CenterTitle = view.FindViewById<TextView>(Resource.Id.navbar_center_title);
            CenterNavImage = view.FindViewById<NavigationLogoImageView>(Resource.Id.navigation_center_image);


        }
        public UINavButtonCustomizable LeftButton { get; private set; }

        public UINavButtonCustomizable RightButton { get; private set; }

        public NavigationLogoImageView CenterNavImage { get; private set; }

        public TextView CenterTitle { get; private set; }

        public Drawable LeftButtonImageSrc
        {
            get => leftButtonImageSrc;
            private set
            {
                leftButtonImageSrc = value;
                // A null drawable, as when the attribute is absent, hides the button with Gone so
                // it takes no space, and the stored field still becomes null.
                if (value != null)
                {
                    LeftButton.ImageSrc = value;
                    LeftButton.Visibility = ViewStates.Visible;
                }
                else
                {
                    LeftButton.Visibility = ViewStates.Gone;
                }
            }
        }

        public Drawable RightButtonImageSrc
        {
            get => rightButtonImageSrc;
            private set
            {
                rightButtonImageSrc = value;
                if (value != null)
                {
                    RightButton.ImageSrc = value;
                    RightButton.Visibility = ViewStates.Visible;
                }
                else
                {
                    RightButton.Visibility = ViewStates.Gone;
                }
            }
        }

        public Drawable CenterImageSrc
        {
            get => centerImageSrc;
            private set
            {
                centerImageSrc = value;
                if (value != null)
                {
                    CenterNavImage.SetImageDrawable(value);
                    CenterNavImage.Visibility = ViewStates.Visible;
                }
                else
                {
                    CenterNavImage.Visibility = ViewStates.Gone;
                }
            }
        }

        public string CenterNavTitle
        {
            get => centerNavTitle;
            private set
            {
                centerNavTitle = value;
                // A null or empty title hides the TextView, and its old text stays set.
                if (string.IsNullOrEmpty(centerNavTitle))
                {
                    CenterTitle.Visibility = ViewStates.Gone;
                }
                else
                {
                    CenterTitle.Text = value;
                    CenterTitle.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// The backing field starts null, so reading Color before it is set reports null.
        /// </summary>
        string _UI_color;
        public string _UI_Color
        {
            get => _UI_color;
            set
            {
                _UI_color = value;
                // Color.ParseColor accepts forms such as "#RRGGBB" and throws on anything else;
                // the same color goes to both views.
                navbar.SetBackgroundColor(Color.ParseColor(_UI_color));
                navFrame.SetBackgroundColor(Color.ParseColor(_UI_color));
            }
        }
        /// <summary>
        /// The default only shapes the getter's first value; no alpha is applied until the setter
        /// runs.
        /// </summary>
        double _UI_blur_Effect_Strength = 0.5;
        public double _UI_Blur_Effect_Strength
        {
            get => _UI_blur_Effect_Strength;
            set
            {
                // Values above 1 are ignored. The stored value and the alpha are 1 minus the
                // input: 0.2 gives alpha 0.8, and the getter then returns 0.8.
                if (value <= 1)
                {
                    _UI_blur_Effect_Strength = 1 - value;
                    navbar.Alpha = (float)_UI_blur_Effect_Strength;
                    navFrame.Alpha = (float)_UI_blur_Effect_Strength;
                }
            }
        }
    }
}
