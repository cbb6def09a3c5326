/*
 * Shows a bound DateTime as an upper-cased month abbreviation and two-digit day; converting back
 * throws.
 */
using System;
using MvvmCross.Platform.Converters;

namespace ObneRia.Core.ValueConverters
{
    public class DateToMonthDateValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            date = date.Date;
            // The current culture supplies the month name; under English, the 5th of March gives
            // "MAR 05".
            return date.ToString("MMM dd").ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
