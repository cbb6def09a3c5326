using System;
using MvvmCross.Platform.Converters;

namespace ObneRia.Core.ValueConverters
{
    /// <summary>
    /// Pads a label with spaces on both sides, so a category chip's text does not touch its edges;
    /// null gives an empty label.
    /// </summary>
    public class IndentationStringValueConverter : IMvxValueConverter
    {
        const string Indentation = "   ";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? "" : Indentation + value + Indentation;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
