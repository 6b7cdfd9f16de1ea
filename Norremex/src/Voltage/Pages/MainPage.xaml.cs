/*
 * Main page that binds a connection indicator and two status texts to the shared configuration's
 * OnConnected flag. Its page frame gets its content from a multi-binding over the selected page
 * number and the single hosted page. Selection changes in the navigator list only log the current
 * page number.
 */
using Norremex.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norremex.Controls;

namespace Norremex.Voltage.Pages
{
    /// <summary>
    /// MainPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainPage : Page
    {
        /// <summary>
        /// Holds one page; index 0 is the object passed to the frame's multi-binding below.
        /// </summary>
        private Page[] page = new Page[] { new Page0()};

        public MainPage()
        {
            InitializeComponent();

            // 연결 상태 IndicatorLight
            Global.setBinding(flgConnState, FlagLabel.OnSettedProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            // The two status texts get converters built with opposite arguments, true for the
            // connected text and false for the disconnected one.
            Global.setBinding(txtConnected, TextBlock.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(true));
            Global.setBinding(txtDisconnected, TextBlock.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(false));
            
            // SwitchConverter receives the selected page number first and the page object second,
            // in the order the bindings are added, and its result becomes the frame content.
            MultiBinding mb = new MultiBinding() { Mode = BindingMode.OneWay, Converter = new SwitchConverter() };
            mb.Bindings.Add(new Binding("SelectedPageNo") { Source = Global.Config });
            mb.Bindings.Add(new Binding() { Source = page[0], Mode = BindingMode.OneWay });

            PageFrame.SetBinding(ContentControl.ContentProperty, mb);

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "SettingPage Loaded");
        }

        private void lbPageNavigatorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, " ********************* " + Global.Config.SelectedPageNo);
        }
    }
}
