/*
 * Turns a bound float, bool or other object into a Visibility by comparing it with a target set at
 * construction, returning TrueFor on a match and FalseFor otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.Converters 
{
    public class VisibilityConverter : IValueConverter
    {
        public VisibilityConverter(float VisibleValue)
        {
            VisiblefloatValue = VisibleValue;
        }
        public VisibilityConverter(object VisibleValue)
        {
            VisibleobjectValue = VisibleValue;
        }
        public VisibilityConverter(float VisibleValue, Visibility TrueFor, Visibility FalseFor)
        {
            VisiblefloatValue = VisibleValue;
            this.TrueFor = TrueFor;
            this.FalseFor = FalseFor;
        }
        public VisibilityConverter(bool VisibleboolValue)
        {
            this.VisibleboolValue = VisibleboolValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The branch follows the runtime type of the bound value, not the constructor used. A
            // float is always compared with VisiblefloatValue, which stays 1 unless set. A bool is
            // compared with VisibleboolValue, which stays true unless set.
            if (value is float)
                return (float)value == VisiblefloatValue ? TrueFor : FalseFor;
            else if (value is bool)
                return (bool)value == VisibleboolValue ? TrueFor : FalseFor;
            else
                return Equals(value, VisibleobjectValue) ? TrueFor : FalseFor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private object VisibleobjectValue;
        private float VisiblefloatValue = 1;
        private bool VisibleboolValue = true;
        /// <summary>
        /// This keeps the default enum value, Visibility.Visible, unless the three-argument
        /// constructor sets it.
        /// </summary>
        private Visibility TrueFor; //is visible
        private Visibility FalseFor = Visibility.Collapsed;// is hiden
    }
}
