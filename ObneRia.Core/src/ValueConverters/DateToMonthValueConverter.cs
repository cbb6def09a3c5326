/*
 * Shows a bound DateTime as its upper-cased month abbreviation; converting back throws.
 */
using System;
using MvvmCross.Platform.Converters;

namespace ObneRia.Core.ValueConverters
{
    public class DateToMonthValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            date = date.Date;
            // The current culture supplies the name; under English, any date in March gives "MAR".
            return date.ToString("MMM").ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
