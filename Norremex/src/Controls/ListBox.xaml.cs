/*
 * Extends the WPF ListBox with two layout values, a row height and a column width, stored as
 * dependency properties so the control's XAML markup or styles can bind to them. The constructor
 * only loads the paired markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norremex.Controls
{
    /// <summary>
    /// ListBox.xaml 的交互逻辑
    /// </summary>
    public partial class ListBox : System.Windows.Controls.ListBox
    {
        /// <summary>
        /// Defaults to GridLength.Auto, so a row that reads this value sizes to its content until a
        /// caller sets a fixed or star height.
        /// </summary>
        public static readonly DependencyProperty RowDefinitionHeightProperty = DependencyProperty.Register("RowDefinitionHeight", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));
        public GridLength RowDefinitionHeight
        {
            get { return (GridLength)GetValue(RowDefinitionHeightProperty); }
            set { SetValue(RowDefinitionHeightProperty, value); }
        }

        /// <summary>
        /// Also defaults to GridLength.Auto; this must be a GridLength because WPF rejects a
        /// default whose type differs from the registered property type.
        /// </summary>
        public static readonly DependencyProperty ColumnDefinitionWidthProperty = DependencyProperty.Register("ColumnDefinitionWidth", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));
        public GridLength ColumnDefinitionWidth
        {
            get { return (GridLength)GetValue(ColumnDefinitionWidthProperty); }
            set { SetValue(ColumnDefinitionWidthProperty, value); }
        }

        public ListBox()
        {
            // Loads the paired XAML part, so any named elements and resources from the markup
            // exist only after this call returns.
            InitializeComponent();
        }
    }
}
