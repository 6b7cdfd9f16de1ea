/*
 * A Label that carries a numeric Value and a [MinSetValue, MaxSetValue) range, and keeps its
 * OnSetted flag true while the value lies inside that range. The constructor binds OnSetted to the
 * other three properties through a private multi-value converter. Any change to Value or to either
 * bound therefore re-evaluates the flag without further code. Source, CornerRadius and the two
 * OnSet brushes are plain dependency properties with no logic here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Globalization;

namespace Norremex.Controls
{
    /// <summary>
    /// Interaction logic for FlagLabel.xaml
    /// </summary>
    public partial class FlagLabel : System.Windows.Controls.Label
    {
        /// <summary>
        /// Defaults to true, which matches the default range: a Value of 0 lies between
        /// double.MinValue and double.MaxValue.
        /// </summary>
        public static readonly DependencyProperty OnSettedProperty = DependencyProperty.Register("OnSetted", typeof(bool), typeof(FlagLabel), new PropertyMetadata(true));
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(String), typeof(FlagLabel), new PropertyMetadata(""));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(FlagLabel), new PropertyMetadata(0.0));
        /// <summary>
        /// The extreme defaults leave the range effectively open until a bound is set.
        /// </summary>
        public static readonly DependencyProperty MinSetValueProperty = DependencyProperty.Register("MinSetValue", typeof(double), typeof(FlagLabel), new PropertyMetadata((double.MinValue)));
        public static readonly DependencyProperty MaxSetValueProperty = DependencyProperty.Register("MaxSetValue", typeof(double), typeof(FlagLabel), new PropertyMetadata((double.MaxValue)));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(int), typeof(FlagLabel));
        public static readonly DependencyProperty OnSetForegroundProperty = DependencyProperty.Register("OnSetForeground", typeof(Brush), typeof(FlagLabel));
        public static readonly DependencyProperty OnSetBackgroundProperty = DependencyProperty.Register("OnSetBackground", typeof(Brush), typeof(FlagLabel));


        public FlagLabel()
        {
            InitializeComponent();

            // Binding order matters: the converter reads values[0] as Value, values[1] as the
            // lower bound and values[2] as the upper bound.
            MultiBinding OnSettedBinding = new MultiBinding();
            OnSettedBinding.Bindings.Add(new Binding("Value") { Source = this });
            OnSettedBinding.Bindings.Add(new Binding("MinSetValue") { Source = this });
            OnSettedBinding.Bindings.Add(new Binding("MaxSetValue") { Source = this });
            OnSettedBinding.Converter = new ComparedConverter();
            // Assigning OnSetted locally afterwards would replace this one-way binding and stop
            // the flag from tracking the range.
            this.SetBinding(OnSettedProperty, OnSettedBinding);
        }

        public Boolean OnSetted
        {
            get { return (Boolean)GetValue(OnSettedProperty); }
            set { SetValue(OnSettedProperty, value); }
        }
        public String Source
        {
            get { return (String)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        [Category("輸入設置")]
        [Description("數值")]
        [DefaultValue(0)]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public double MinSetValue
        {
            get { return (double)GetValue(MinSetValueProperty); }
            set { SetValue(MinSetValueProperty, value); }
        }
        public double MaxSetValue
        {
            get { return (double)GetValue(MaxSetValueProperty); }
            set { SetValue(MaxSetValueProperty, value); }
        }
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public Brush OnSetForeground
        {
            get { return (Brush)GetValue(OnSetForegroundProperty); }
            set { SetValue(OnSetForegroundProperty, value); }
        }
        public Brush OnSetBackground
        {
            get { return (Brush)GetValue(OnSetBackgroundProperty); }
            set { SetValue(OnSetBackgroundProperty, value); }
        }

        private class ComparedConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Any non-double input is logged and treated as outside the range rather than
                // reaching the casts below.
                if (!(values[0] is double & values[1] is double & values[2] is double))
                {
                    Log.ToConsole(LogMsgType.Error, "Norremex.Controls.FlagLabel.ComparedConverter: Error values type");
                    return false;
                }
                // The lower bound is inclusive and the upper bound exclusive: with Min 3 and Max
                // 5, a Value of 3 gives true and a Value of 5 gives false.
                return (((double)values[0] >= (double)values[1]) && ((double)values[0] < (double)values[2]));
            }

            /// <summary>
            /// Only reached if the binding pushes back. It returns Value 0 with both bounds at -1,
            /// which the comparison above reads as false because 0 &lt; -1 fails.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                object[] returnValue = new object[3];
                returnValue[0] = 0.0d;
                returnValue[1] = -1.0d;
                returnValue[2] = -1.0d;
                return returnValue;
            }
        }
    }

}
