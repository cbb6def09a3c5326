/*
 * Turns a bound list of Country objects into a list of their names for display, in the same order;
 * converting back throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    public class CountriesToListOfStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a List<Country>; a value of any other type fails this cast.
            return ((List<Country>)value).Select(c => c.CountryName).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
