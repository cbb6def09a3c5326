/*
 * Shows a bound DateTime as its day of the month; converting back throws.
 */
using System;
using MvvmCross.Platform.Converters;

namespace ObneRia.Core.ValueConverters
{
    public class DateToDayOfTheMonthValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            date = date.Date;
            // The day number has no padding, so the 5th of a month gives "5" and the 25th gives
            // "25".
            return date.Day.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
