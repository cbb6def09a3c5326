using System;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    /// <summary>
    /// Shows the state or province name, or the "Select State/Province" prompt when nothing is
    /// selected.
    /// </summary>
    public class StateProvinceToStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A value that is not a StateProvince throws an invalid cast exception.
                var stateProvince = (StateProvince)value;
                if (stateProvince != null)
                    return stateProvince.StateProvinceName;
            }

            return "Select State/Province";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
