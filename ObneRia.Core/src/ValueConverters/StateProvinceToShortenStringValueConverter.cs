using System;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    /// <summary>
    /// Shows the state or province abbreviation, or "None" when there is no state or province.
    /// </summary>
    public class StateProvinceToShortenStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A value that is not a StateProvince throws an invalid cast exception.
                var stateProvince = (StateProvince)value;
                if (stateProvince != null)
                    return stateProvince.StateProvinceAbbreviation;
            }

            return "None";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
