using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Converters;
using ObneRia.Core.Models;

namespace ObneRia.Core.ValueConverters
{
    /// <summary>
    /// Turns a state or province list into its names for binding, in the same order.
    /// </summary>
    public class StateProvincesToListOfStringValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a non-List<StateProvince> value throws here.
            return ((List<StateProvince>)value).Select(s => s.StateProvinceName).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
