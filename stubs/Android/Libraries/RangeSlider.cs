// Stands in for Xamarin.RangeSlider: a two-thumb slider over [AbsoluteMinValue, AbsoluteMaxValue]; moving a
// thumb (by the app or the user) clamps it to the range and raises LowerValueChanged/UpperValueChanged.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Xamarin.RangeSlider
{
    public class RangeSliderControl : View
    {
        float selectedMin, selectedMax;

        public RangeSliderControl(Context context) : base(context) { }
        public RangeSliderControl(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RangeSliderControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public float AbsoluteMinValue { get; private set; }
        public float AbsoluteMaxValue { get; private set; } = 100;

        public event EventHandler LowerValueChanged;
        public event EventHandler UpperValueChanged;

        public void SetRangeValues(float minValue, float maxValue)
        {
            AbsoluteMinValue = minValue;
            AbsoluteMaxValue = maxValue;
            SetSelectedMinValue(selectedMin, false);
            SetSelectedMaxValue(selectedMax == 0 ? maxValue : selectedMax, false);
        }

        public float GetSelectedMinValue() => selectedMin;
        public float GetSelectedMaxValue() => selectedMax;

        public void SetSelectedMinValue(float value, bool fromUser = true)
        {
            var clamped = Math.Max(AbsoluteMinValue, Math.Min(value, selectedMax == 0 ? AbsoluteMaxValue : selectedMax));
            if (clamped == selectedMin)
                return;
            selectedMin = clamped;
            LowerValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetSelectedMaxValue(float value, bool fromUser = true)
        {
            var clamped = Math.Min(AbsoluteMaxValue, Math.Max(value, selectedMin));
            if (clamped == selectedMax)
                return;
            selectedMax = clamped;
            UpperValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
