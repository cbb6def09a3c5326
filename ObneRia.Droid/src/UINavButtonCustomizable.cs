/*
 * A navigation bar button built from an inflated layout that holds an image and a label, usually
 * with only one of them shown. Init inflates the layout into this view and caches both children,
 * and every other member works on those two cached views, so Init must have run first; the
 * Java-wrapping constructor skips it. The image, text and URL setters each switch which child is
 * visible, so the last one set decides what shows. The width and height setters hide the whole
 * button when it would have nothing to show.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UINavButtonCustomizable")]
    public class UINavButtonCustomizable : LinearLayout, IUICustomizable
    {
        /// <summary>
        /// The resource ids come from Resource, so they follow it when the resources are
        /// regenerated.
        /// </summary>
        private const int NavButtonLayoutId = Resource.Layout.navbutton_view;
        private const int ButtonImageId = Resource.Id.nav_image;
        private const int ButtonLabelId = Resource.Id.nav_label;

        private Drawable imagesrc;
        private string buttontext;
        private string _UI_color;
        private string _UI_text;
        private string _UI_text_Color;
        private string _UI_imageUrl = "";

        public UINavButtonCustomizable(Context context) : base(context)
        {
            Init(context);
        }

        public UINavButtonCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
            // Index 1 is read as the drawable and index 0 as the text. Because ImageSrc is set
            // before ButtonText, a non-empty text attribute wins and hides the image. With neither
            // attribute, ImageSrc(null) first shows the label and ButtonText(null) then shows the
            // empty image.
            TypedArray attributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.UINavBarCustomizable);
            ImageSrc = attributes.GetDrawable(1);
            ButtonText = attributes.GetString(0);
            // Recycling returns the typed array to the framework's pool, so it must come after
            // both reads.
            attributes.Recycle();
        }

        public UINavButtonCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
            TypedArray attributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.UINavBarCustomizable);
            ImageSrc = attributes.GetDrawable(1);
            ButtonText = attributes.GetString(0);
            attributes.Recycle();
        }

        protected UINavButtonCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void Init(Context context)
        {
            Clickable = true;
            // The root argument attaches the inflated children to this layout. The returned view
            // is therefore this button itself, and the lookups search its new children.
            View view = View.Inflate(context, NavButtonLayoutId, this);
            ButtonImage = view.FindViewById<ImageView>(ButtonImageId);
            ButtonLabel = view.FindViewById<TextView>(ButtonLabelId);
        }

        public ImageView ButtonImage { get; private set; }

        public TextView ButtonLabel { get; private set; }

        public Drawable ImageSrc
        {
            get { return imagesrc; }
            set
            {
                imagesrc = value;
                // A null drawable switches back to the label but leaves the previous image on the
                // ImageView.
                if (value != null)
                {
                    ButtonImage.SetImageDrawable(value);
                    ButtonImage.Visibility = ViewStates.Visible;
                    ButtonLabel.Visibility = ViewStates.Gone;
                    return;
                }
                ButtonImage.Visibility = ViewStates.Gone;
                ButtonLabel.Visibility = ViewStates.Visible;
            }
        }

        public string ButtonText
        {
            get { return buttontext; }
            set
            {
                buttontext = value;
                // Null or empty text shows the image again without changing the label's text, even
                // when no image has been set.
                if (string.IsNullOrEmpty(buttontext))
                {
                    ButtonImage.Visibility = ViewStates.Visible;
                    ButtonLabel.Visibility = ViewStates.Gone;
                    return;
                }
                ButtonLabel.Text = buttontext;
                ButtonImage.Visibility = ViewStates.Gone;
                ButtonLabel.Visibility = ViewStates.Visible;
            }
        }

        public string _UI_Color
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                // SrcIn keeps the image's shape and transparency but replaces its colours with
                // this one.
                ButtonImage.ClearColorFilter();
                ButtonImage.SetColorFilter(ColorExtensions.ToColor(_UI_color), PorterDuff.Mode.SrcIn);
            }
        }

        public string _UI_Text
        {
            get { return _UI_text; }
            set
            {
                _UI_text = value;
                // Null or empty text is stored but changes nothing on screen. Unlike ButtonText,
                // it never switches back to the image.
                if (!string.IsNullOrEmpty(_UI_text))
                {
                    ButtonLabel.Text = _UI_text;
                    ButtonLabel.Visibility = ViewStates.Visible;
                    ButtonImage.Visibility = ViewStates.Gone;
                }
            }
        }

        public string _UI_Text_Color
        {
            get { return _UI_text_Color; }
            set
            {
                _UI_text_Color = value;
                ButtonLabel.SetTextColor(ColorExtensions.ToColor(_UI_text_Color));
            }
        }

        public string _UI_ImageUrl
        {
            get { return _UI_imageUrl; }
            set
            {
                _UI_imageUrl = value;
                // The string is parsed as a URI and loaded by the ImageView itself; an empty value
                // is stored but leaves the current image.
                if (!string.IsNullOrEmpty(_UI_imageUrl))
                {
                    ButtonImage.SetImageURI(Android.Net.Uri.Parse(_UI_imageUrl));
                    ButtonImage.Visibility = ViewStates.Visible;
                    ButtonLabel.Visibility = ViewStates.Gone;
                }
            }
        }

        public long _UI_Width
        {
            // Derived from the image's current layout width rather than a stored field, so a width
            // set any other way shows up here too.
            get { return SizeUtils.ConvertPixelsToDp(ButtonImage.LayoutParameters.Width); }
            set
            {
                ViewGroup.LayoutParams layoutParams = ButtonImage.LayoutParameters;
                layoutParams.Width = SizeUtils.ConvertDpToPixel(value);
                ButtonImage.LayoutParameters = layoutParams;
                // The whole button is hidden only when both image sizes are 0 and both text
                // properties are empty. For example, width 0 with height 24 keeps it visible.
                if (_UI_Width == 0L && _UI_Height == 0L && string.IsNullOrEmpty(_UI_Text) && string.IsNullOrEmpty(ButtonText))
                {
                    Visibility = ViewStates.Gone;
                    return;
                }
                Visibility = ViewStates.Visible;
            }
        }

        public long _UI_Height
        {
            get { return SizeUtils.ConvertPixelsToDp(ButtonImage.LayoutParameters.Height); }
            set
            {
                ViewGroup.LayoutParams layoutParams = ButtonImage.LayoutParameters;
                layoutParams.Height = SizeUtils.ConvertDpToPixel(value);
                ButtonImage.LayoutParameters = layoutParams;
                if (_UI_Width == 0L && _UI_Height == 0L && string.IsNullOrEmpty(_UI_Text) && string.IsNullOrEmpty(ButtonText))
                {
                    Visibility = ViewStates.Gone;
                    return;
                }
                Visibility = ViewStates.Visible;
            }
        }
    }
}
