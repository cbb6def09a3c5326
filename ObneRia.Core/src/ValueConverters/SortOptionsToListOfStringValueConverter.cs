using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    /// <summary>
    /// Turns the sort options into their names for binding, in the same order.
    /// </summary>
    public class SortOptionsToListOfStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a non-List<SortType> value throws here.
            return ((List<SortType>)value).Select(s => s.Name).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
