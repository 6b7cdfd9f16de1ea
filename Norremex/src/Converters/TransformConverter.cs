/*
 * Maps a bound value to one of two fixed results by comparing it with a value given at
 * construction; conversion back returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.Converters 
{
    public class TransformConverter : IValueConverter
    {
        public TransformConverter(object Value, object TrueReturn, object FalseReturn)
        {
            this.Value = Value;
            this.TrueReturn = TrueReturn;
            this.FalseReturn = FalseReturn;
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Equals is called on the stored Value, so a null Value throws here, while a null
            // bound value just gives FalseReturn.
            return Value.Equals(value) ? TrueReturn : FalseReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private object Value;
        private object TrueReturn;
        private object FalseReturn;
    }
}
