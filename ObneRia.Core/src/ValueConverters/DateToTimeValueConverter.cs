/*
 * Shows a bound DateTime as a weekday with a 12-hour time, upper-cased; converting back throws.
 */
using System;
using MvvmCross.Platform.Converters;

namespace ObneRia.Core.ValueConverters
{
    public class DateToTimeValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            // Under English, a Tuesday at 15:07 gives "TUE 3:07 PM"; the hour is not padded.
            return date.ToString("ddd h:mm tt").ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
