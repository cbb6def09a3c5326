/*
 * Describes a customizable Android view. It combines native view members with string, long and
 * double style properties that name a background, corner, border and shadow, extending the shared
 * IUICustomizable contract.
 */
using Android.Animation;
using Android.Graphics.Drawables;
using MvvmCross.Binding.Droid.Views;
using ObneRia.Core.HelperClasses;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid
{
    public interface IUIViewCustomizable : IUICustomizable
    {
        /// <summary>
        /// These four members match Android View's own members, so a View subclass that implements
        /// the interface gets them from its base class.
        /// </summary>
        Drawable Background { get; set; }
        StateListAnimator StateListAnimator { get; set; }
        bool ClipToOutline { get; set; }
        void SetPadding(int left, int top, int right, int bottom);
        string _UI_Background_Color { get; set; }
        long _UI_Corner_Radius { get; set; }
        long _UI_Border_Width { get; set; }
        string _UI_Border_Color { get; set; }
        double _UI_Background_Color_Opacity { get; set; }
        long _UI_Shadow_Radius { get; set; }
        string _UI_Shadow_Color { get; set; }
        double _UI_Shadow_Opacity { get; set; }
    }
}
