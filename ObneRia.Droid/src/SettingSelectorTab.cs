/*
 * Settings row view that combines a title, an optional detail line, an optional right-side text,
 * top and bottom borders and a right arrow. Init inflates the row layout into this LinearLayout
 * and caches its child views. The public properties write straight to those views, and the XML
 * constructor applies its custom attributes through the same properties. Empty texts hide their
 * label, and each Hides flag hides its border or the arrow.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using View = Android.Views.View;

namespace ObneRia.Droid
{
    [Register("obneria.droid.SettingSelectorTab")]
    public class SettingSelectorTab : Android.Widget.LinearLayout
    {
        private bool hidesTopBorder;
        private bool hidesBottomBorder;
        private bool hidesArrowRight;

        /// <summary>
        /// Init must run before the attributes are read, because every property setter below writes
        /// to a view that Init looks up.
        /// </summary>
        public SettingSelectorTab(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);

            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.SettingSelectorTab);

            // Absent string attributes come back as null: the title label gets null text, and the
            // detail and right-text labels are hidden.
            SettingTitle = a.GetString(Resource.Styleable.SettingSelectorTab_SettingTitle);
            SettingTitleDetail = a.GetString(Resource.Styleable.SettingSelectorTab_SettingTitleDetail);
            SettingRightText = a.GetString(Resource.Styleable.SettingSelectorTab_SettingRightText);
            // Absent flags default to false, so both borders and the arrow are shown.
            HidesTopBorder = a.GetBoolean(Resource.Styleable.SettingSelectorTab_hidesTopBorder, false);
            HidesBottomBorder = a.GetBoolean(Resource.Styleable.SettingSelectorTab_hidesBottomBorder, false);
            HidesArrowRight = a.GetBoolean(Resource.Styleable.SettingSelectorTab_hidesArrowRight, false);
                
            // Recycle returns the TypedArray for reuse; it must not be read after this.
            a.Recycle();
        }

        /// <summary>
        /// Rows created in code get no attributes, so their views keep the text and visibility the
        /// inflated layout gives them.
        /// </summary>
        public SettingSelectorTab(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            var root = View.Inflate(context, Resource.Layout.setting_selector_tab, this);

            SettingTitleTextView = root.FindViewById<LabelCustomizable>(Resource.Id.SettingTitle);
            SettingTitleTextDetailView = root.FindViewById<LabelCustomizable>(Resource.Id.SettingTitleDetail);
            SettingRightTextView = root.FindViewById<LabelCustomizable>(Resource.Id.SettingRightText);

            SettingTabTopBorder = root.FindViewById<Android.Widget.FrameLayout>(Resource.Id.SettingTabTopBorder);
            SettingTabBottomBorder = root.FindViewById<Android.Widget.FrameLayout>(Resource.Id.SettingTabBottomBorder);
            SettingArrowRight = root.FindViewById<Android.Widget.ImageView>(Resource.Id.right_icon);
        }

        public LabelCustomizable SettingTitleTextView { get; set; }
        public LabelCustomizable SettingTitleTextDetailView { get; set; }
        public LabelCustomizable SettingRightTextView { get; set; }
        public Android.Widget.ImageView SettingArrowRight { get; set; }
        public Android.Widget.FrameLayout SettingTabTopBorder { get; set; }
        public Android.Widget.FrameLayout SettingTabBottomBorder { get; set; }

        public string SettingTitle
        {
            get => SettingTitleTextView.Text;
            set
            {
                SettingTitleTextView.Text = value;
            }
        }

        public string SettingTitleDetail
        {
            get => SettingTitleTextDetailView.Text;
            set
            {
                // Null or empty hides the label and returns early, leaving its old text in place,
                // so the getter still returns that old text. A non-empty value shows the label and
                // then sets the text.
                if (String.IsNullOrEmpty(value))
                {
                    SettingTitleTextDetailView.Visibility = ViewStates.Gone;
                    return;
                }
                
                SettingTitleTextDetailView.Visibility = ViewStates.Visible;
                SettingTitleTextDetailView.Text = value;
            }
        }

        public string SettingRightText
        {
            get => SettingRightTextView.Text;
            set
            {
                // Same rule as SettingTitleDetail: null or empty hides the right-side label
                // without clearing its text.
                if (String.IsNullOrEmpty(value))
                {
                    SettingRightTextView.Visibility = ViewStates.Gone;
                    return;
                }
                
                SettingRightTextView.Visibility = ViewStates.Visible;
                SettingRightTextView.Text = value;
            }
        }
        
        public bool HidesTopBorder
        {
            get => hidesTopBorder;
            set
            {
                hidesTopBorder = value;
                // The field and the view's visibility change together. True maps to Gone, so the
                // border takes no space, and false maps to Visible.
                SettingTabTopBorder.Visibility = hidesTopBorder ? ViewStates.Gone : ViewStates.Visible;
            }
        }
        public bool HidesBottomBorder
        {
            get => hidesBottomBorder;
            set
            {
                hidesBottomBorder = value;
                SettingTabBottomBorder.Visibility = hidesBottomBorder ? ViewStates.Gone : ViewStates.Visible;
            }
        }
        public bool HidesArrowRight
        {
            get => hidesArrowRight;
            set
            {
                hidesArrowRight = value;
                SettingArrowRight.Visibility =
                    hidesArrowRight ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
