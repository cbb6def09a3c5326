/*
 * Settings row with a header label above an embedded SettingSelectorTab. Init inflates the layout
 * into this LinearLayout and finds the header and the inner tab. The text properties and the arrow
 * flag then read and write the inner tab's views directly, bypassing that tab's own properties.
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
    [Register("obneria.droid.SettingSelectorTabWithHeader")]
    public class SettingSelectorTabWithHeader : Android.Widget.LinearLayout
    {
        private bool hidesArrowRight;

        /// <summary>
        /// Attributes are applied after Init because each setter reaches into TitleTextView or
        /// SelectorTab, which Init looks up; absent strings arrive as null.
        /// </summary>
        public SettingSelectorTabWithHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);

            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.SettingSelectorTabWithHeader);

            TitleDetailText = a.GetString(Resource.Styleable.SettingSelectorTabWithHeader_TitleDetailText);
            TitleText = a.GetString(Resource.Styleable.SettingSelectorTabWithHeader_TitleText);
            LeftText = a.GetString(Resource.Styleable.SettingSelectorTabWithHeader_LeftText);
            RightText = a.GetString(Resource.Styleable.SettingSelectorTabWithHeader_RightText);
            HidesArrowRight = a.GetBoolean(Resource.Styleable.SettingSelectorTabWithHeader_HidesArrowRight, false);
            a.Recycle();
        }

        public SettingSelectorTabWithHeader(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            var root = View.Inflate(context, Resource.Layout.setting_selector_tab_with_header, this);

            TitleTextView = root.FindViewById<LabelCustomizable>(Resource.Id.TitleText);
            SelectorTab = root.FindViewById<SettingSelectorTab>(Resource.Id.setting_tab);
        }

        public LabelCustomizable TitleTextView { get; set; }
        public SettingSelectorTab SelectorTab { get; set; }

        /// <summary>
        /// Mirrors the inner tab's SettingTitleDetail rule: null or empty hides the detail label
        /// and keeps its text, while anything else shows the label and sets the text.
        /// </summary>
        public string TitleDetailText
        {
            get => SelectorTab.SettingTitleTextDetailView.Text;
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    SelectorTab.SettingTitleTextDetailView.Visibility = ViewStates.Gone;
                    return;
                }

                SelectorTab.SettingTitleTextDetailView.Visibility = ViewStates.Visible;
                SelectorTab.SettingTitleTextDetailView.Text = value;
            }
        }

        public string TitleText
        {
            get => TitleTextView.Text;
            set
            {
                TitleTextView.Text = value;
            }
        }

        public string LeftText
        {
            get => SelectorTab.SettingTitleTextView.Text;
            set => SelectorTab.SettingTitleTextView.Text = value;
        }

        /// <summary>
        /// Writes only the label text and leaves its visibility unchanged, unlike the inner tab's
        /// SettingRightText. If that label is hidden, a new value stays hidden.
        /// </summary>
        public string RightText
        {
            get => SelectorTab.SettingRightTextView.Text;
            set => SelectorTab.SettingRightTextView.Text = value;
        }

        /// <summary>
        /// Keeps its own flag, separate from the inner tab's field, so the inner tab's
        /// HidesArrowRight getter does not reflect changes made here.
        /// </summary>
        public bool HidesArrowRight
        {
            get => hidesArrowRight;
            set
            {
                hidesArrowRight = value;
                SelectorTab.SettingArrowRight.Visibility =
                    hidesArrowRight ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
