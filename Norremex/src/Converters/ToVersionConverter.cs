/*
 * Formats a three-part int array as a version string with an optional prefix for display in WPF
 * bindings, falling back to "N/A".
 */
using System;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class ToVersionConverter : IValueConverter
    {
        public ToVersionConverter() : this(""){ }

        string preText = "";
        public ToVersionConverter(string preText)
        {
            this.preText = preText;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other type, including null, is logged as a warning to the console and shown as
            // "N/A" instead of throwing.
            if (!(value is int[])){
                Log.ToConsole(LogMsgType.Warning, "Norremex.Converters.ToVersionConverter: Error values type");
                return "N/A";
            }
            var val = (int[])value;
            // An all-zero version counts as unknown; the array needs at least three elements or
            // this indexing throws.
            if (val[0] == 0 && val[1] == 0 && val[2] == 0)
                return "N/A";

            // With preText "v" and [1, 2, 3], this returns "v1.2.3"; any elements after the third
            // are ignored.
            return preText + val[0] + "." + val[1] + "." + val[2];
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string))
                return 0;
            return 1;
        }
    }
}
