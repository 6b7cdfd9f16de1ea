/*
 * Holds state shared across the voltage screens and helpers that bind controls to parameter or
 * radio data. Each binding helper maps a control's name (or a FlagLabel's Source) to an enum
 * member, looks up the matching property object in the shared Informations, and binds the control
 * to that object's UIValue. The overloads of setBinding all funnel into one method that builds the
 * Binding. The slider helpers also copy the allowed range and place a flag at the default value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using Norremex.Communication;
using Norremex.Voltage.Struct;

namespace Norremex.Voltage
{
    internal class Global
    {
        /// <summary>
        /// Created once when the class is first used and shared by every helper below.
        /// </summary>
        public static readonly Informations Informations = new Informations();
        public static readonly Configuration Config = new Configuration();

        /// <summary>
        /// The XML provider, communicator and process stay null until assigned, so callers must set
        /// them before use.
        /// </summary>
        public static XmlDataProvider xmlDocument = null;

        public static Communicator comm = null;

        public static CommunicationProcess commProcess = null;

        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path)
        {
            setBinding(element, dp, source, path, BindingMode.Default, null);
        }
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            setBinding(element, dp, source, path, BindingMode.Default, converter);
        }
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode)
        {
            setBinding(element, dp, source, path, mode, null);
        }
        /// <summary>
        /// The mode and converter pass through unchanged, so a null converter binds the raw value
        /// and Default mode takes the target property's own default.
        /// </summary>
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode, IValueConverter converter)
        {
            Binding binding = new Binding(path);
            binding.Source = source;
            binding.Mode = mode;
            binding.Converter = converter;
            element.SetBinding(dp, binding);
        }

        public static void setSelector(Selector selector)
        {
            // The selector's Name must exactly match a Param member, or Enum.Parse throws
            // ArgumentException.
            var t = Informations.GetParameterProperty((Param)System.Enum.Parse(typeof(Param), selector.Name));
            setBinding(selector, Selector.SelectedValueProperty, t, "UIValue");
        }

        public static void setRadioFlagLabel(Norremex.Controls.FlagLabel flagLabel)
        {
            // Here the lookup key is the label's Source text, which must name a Radio member.
            var t = Informations.GetRadioProperty((Radio)System.Enum.Parse(typeof(Radio), flagLabel.Source));
            setBinding(flagLabel, Norremex.Controls.FlagLabel.ValueProperty, t, "UIValue");
        }

        public static void setComboBox(ComboBox comboBox, float[] ChNumberList)
        {
            // Items are set before binding, so the bound SelectedValue can match one of these
            // numbers.
            comboBox.ItemsSource = ChNumberList;
            var t = Informations.GetParameterProperty((Param)System.Enum.Parse(typeof(Param), comboBox.Name));
            setBinding(comboBox, Selector.SelectedValueProperty, t, "UIValue");
        }
        
        public static void setSlider(Norremex.Controls.Slider slider)
        {
            var t = Informations.GetParameterProperty((Param)System.Enum.Parse(typeof(Param), slider.Name));

            // Two-way, so dragging writes back through the converter; the displayed value is
            // rounded to a whole number.
            setBinding(slider, Slider.ValueProperty, t, "UIValue", BindingMode.TwoWay, new Converters.FloatToDoubleConverter());
            setBinding(slider, Norremex.Controls.Slider.UIValueProperty, t, "UIValue", BindingMode.OneWay, new Converters.FloatToDoubleConverter());

            slider.Minimum = t.UIMinValue;
            slider.Maximum = t.UIMaxValue;

            // Places the flag at the default's fraction of the raw range: min 0, max 200, default
            // 50 gives 0.25; with max equal to min the double division gives NaN or infinity
            // rather than throwing.
            slider.FlagPercent = ((double)t.defaultValue - t.minValue) / ((double)t.maxValue - t.minValue);
        }
        public static void setRadioSlider(Norremex.Controls.Slider slider)
        {
            var t = Informations.GetRadioProperty((Radio)System.Enum.Parse(typeof(Radio), slider.Name));

            // One-way only, so moving this slider never writes back to the radio property.
            setBinding(slider, Controls.Slider.ValueProperty, t, "UIValue", BindingMode.OneWay);
            setBinding(slider, Norremex.Controls.Slider.UIValueProperty, t, "UIValue", BindingMode.OneWay);

            // The displayed value gets a percent suffix.
            slider.BehindUIValueText = "%";

            slider.Minimum = t.UIMinValue;
            slider.Maximum = t.UIMaxValue;
        }

        public static void setParameterSlider(Norremex.Controls.Slider slider)
        {
            var t = Informations.GetParameterProperty((Param)System.Enum.Parse(typeof(Param), slider.Name));

            // Binds the same way as setSlider, including the rounding converter and two-way value.
            setBinding(slider, Slider.ValueProperty, t, "UIValue", BindingMode.TwoWay, new Converters.FloatToDoubleConverter());
            setBinding(slider, Norremex.Controls.Slider.UIValueProperty, t, "UIValue", BindingMode.OneWay, new Converters.FloatToDoubleConverter());

            slider.Minimum = t.UIMinValue;
            slider.Maximum = t.UIMaxValue;

            // Same flag placement as setSlider, using the raw min, max and default rather than the
            // UI range.
            slider.FlagPercent = ((double)t.defaultValue - t.minValue) / ((double)t.maxValue - t.minValue);
        }

    }
}
