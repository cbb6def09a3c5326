/*
 * Shows a bound Country as its ISO code, or the text "None" when the bound value is null;
 * converting back throws.
 */
using System;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    public class CountryToISOStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value of another type throws at this cast instead of falling back to
                // "None".
                var country = (Country)value;
                if (country != null)
                    return country.CountryISOCode;
            }

            return "None";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
