/*
 * Code-behind for a settings page whose controls edit device parameters, each identified by its
 * control name. The constructor hands each selector, slider and flag label to Global helpers and
 * ties the page's enabled state to the connection flag. The event handlers then map the sending
 * control's Name to a Param value and ask Global.commProcess to send the update. The binding
 * button and the fail-safe list items wrap their commProcess calls in confirmation dialogs.
 */
using System;
using Norremex.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Norremex.Converters;
using Norremex.Voltage.Struct;

namespace Norremex.Voltage.Pages
{
    /// <summary>
    /// Interaction logic for page0.xaml
    /// </summary>
    public partial class Page0 : Page
    {
        public Page0()
        {
            InitializeComponent();

            // The page stays disabled whenever Global.Config.OnConnected is false.
            Global.setBinding(this, Page.IsEnabledProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            Global.setSelector(Receiver_Type);
            Global.setSelector(Fail_Safe_Mode);
            Global.setParameterSlider(Gain1);
            Global.setParameterSlider(Gain2);
            Global.setParameterSlider(Gain3);
            var valueIsEqualConverter = new ComparedConverter(2, Visibility.Visible, Visibility.Hidden, 3);
            // BindingMode_Panel's visibility follows the Receiver_Type parameter's UIValue through
            // the converter built above, so it updates whenever that value changes.
            var binding = new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.Receiver_Type), Mode = BindingMode.OneWay, Converter = valueIsEqualConverter };
            BindingMode_Panel.SetBinding(Page.VisibilityProperty, binding);
            Global.setRadioSlider(Thr);
            Global.setRadioSlider(Ale);
            Global.setRadioSlider(Ele);
            Global.setRadioSlider(Rud);
            Global.setRadioSlider(Mode);
            Global.setRadioFlagLabel(Mode_1);
            Global.setRadioFlagLabel(Mode_2);
            Global.setRadioFlagLabel(Mode_3);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "Page0 Loaded");
            // Stores 2 in the shared Informations.Page every time the page loads.
            Global.Informations.Page = 2;
        }

        #region Selector & Slider Changed
        private void Selector_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.Primitives.Selector CurrSelector = (System.Windows.Controls.Primitives.Selector)sender;
            // The control's Name must match a Param member exactly, or Enum.Parse throws. This
            // happens before the commProcess check below.
            Param name = (Param)Enum.Parse(typeof(Param), CurrSelector.Name);
            if (Global.commProcess == null) { return; }
            // SelectedValue must box a Single for this cast. The update is sent only when the
            // selection already equals the parameter's UIValue; any mismatch returns without
            // sending.
            if ((Single)CurrSelector.SelectedValue != Global.Informations.GetParameterProperty(name).UIValue) { return; }
            Log.ToConsole(LogMsgType.Incoming, "Selector_SelectionChanged " + CurrSelector.Name + " : " + CurrSelector.SelectedValue );
            Global.commProcess.UpdateParameter(name);
        }

        private void Slider_UserValueChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Slider CurrSlider = (System.Windows.Controls.Slider)sender;
            Param name = (Param)Enum.Parse(typeof(Param), CurrSlider.Name);
            // Logging happens before the guard, so slider moves are logged even while
            // disconnected.
            Log.ToConsole(LogMsgType.Incoming, "Slider_UserValueChanged " + CurrSlider.Name + " : " + CurrSlider.Value);
            // Unlike the selector handler, this also requires OnConnected before sending.
            if (Global.commProcess == null || !Global.Config.OnConnected) { return; }
            Global.commProcess.UpdateParameter(name);
        }
        #endregion

        private void btnBinding_Click(object sender, RoutedEventArgs e)
        {
            if (Global.commProcess != null && Global.Config.OnConnected)
            {
                // A false result shows nothing; on success the user is told to restart to enter
                // binding mode.
                if (Global.commProcess.sendBinding() == true)
                {
                    string caption = "Information"; string messageBoxText = "Please restart Voltage and it will enter binding mode.";
                    MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
        {
            Norremex.Controls.ListBoxItem currListBoxItem = (Norremex.Controls.ListBoxItem)sender;
            if (Global.commProcess != null && Global.Config.OnConnected)
            {
                // Re-selecting the mode already held in Fail_Safe_Mode does nothing, so no prompt
                // appears.
                if (Global.Informations.GetParameterProperty(Param.Fail_Safe_Mode).UIValue != currListBoxItem.Value)
                {
                    string caption = "Information"; string messageBoxText = "Please move the all sticks to the position you want to keep as failsafe value and then press \"OK\". ";
                    MessageBoxResult result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    if (result == MessageBoxResult.Cancel)
                    {
                        // Deselecting undoes the click, and setting Handled stops the routed
                        // Selected event from reaching later handlers.
                        currListBoxItem.IsSelected = false;
                        e.Handled = true;
                    }
                    else
                    {
                        // Called right after the OK press that the dialog asks for once the sticks
                        // are in place; a false result takes the warning branch.
                        if (Global.commProcess.sendCustomFailSafe() == true)
                        {
                            caption = "Information"; messageBoxText = "Failsafe setting success. \n\nYou can check the failsafe setting by powering off the transmitter and checking values of the each channel. ";
                            MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            caption = "Warning"; messageBoxText = "Please make sure that your transmitter is turned on and successfully binding with satellite receivers. ";
                            MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                            // On failure the item is deselected, just as on Cancel.
                            currListBoxItem.IsSelected = false;
                            e.Handled = true;
                        }
                    }
                }
            }
        }


    }
}
