/*
 * Picks one of several bound values using a selector taken from the first binding value, for WPF
 * multi-bindings; conversion back yields an empty array.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.Converters 
{
    public class SwitchConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int index = 0;

            // A bool selects 0 or 1; float and double are truncated toward zero by the int cast,
            // so 1.9 becomes 1.
            if (values[0] is bool)
                index = (bool)values[0] ? 1 : 0;
            else if (values[0] is int)
                index = (int)values[0];
            else if (values[0] is float)
                index = (int)(float)values[0];
            else if (values[0] is double)
                index = (int)(double)values[0];
            else
            {
                // Any other selector type, including null, is logged and the string "NULL" is
                // returned.
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Error values type");
                return "NULL";
            }

            // This skips past the selector: a selector of 0 returns values[1]. With three values,
            // a selector of 2 is out of range and gives null.
            index++;
            if (index > 0 & index < values.Length) return values[index];

            Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Array Index Out Of Bound");
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[0];
        }
    }
}
