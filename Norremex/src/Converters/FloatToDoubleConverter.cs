/*
 * Converts between a bound float and a double for WPF bindings, rounding to a whole number on the
 * way to the target.
 */
using System;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class FloatToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing cast: throws InvalidCastException unless the value is a boxed float.
            float val = (float)value;
            decimal dec = new decimal(val);
            // Math.Round with 0 digits rounds halves to even: 2.5 becomes 2, 3.5 becomes 4, 3.6
            // becomes 4.
            return Math.Round(decimal.ToDouble(dec), 0);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing cast: the value must be a boxed double.
            double val = (double)value;
            decimal dec = new decimal(val);
            return decimal.ToSingle(dec);
        }
    }
}
