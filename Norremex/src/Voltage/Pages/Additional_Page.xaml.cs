/*
 * Page that stores its latest constructed instance in a static field so static code can reach it;
 * ShowUpdate uses that instance to navigate the page's inner frame to a new Update_Page.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norremex.Voltage.Pages
{
    /// <summary>
    /// Additional_Page.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Additional_Page : Page
    {
        public static Additional_Page Addition;
        public Additional_Page()
        {
            InitializeComponent();
            Addition = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "Additional Page Loaded");
        }

        public static void ShowUpdate()
        {
            // Needs a page to have been constructed first; otherwise Addition is null and this
            // call throws.
            Addition.Additional_Frame.Navigate(new Update_Page());
        }
    }
}
