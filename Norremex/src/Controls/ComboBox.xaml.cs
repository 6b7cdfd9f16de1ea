/*
 * A ComboBox subclass that adds two dependency properties for styles and templates to use:
 * ArrowVisibility, which defaults to Visible, and MouseOverBackground, which has no default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// ComboBox.xaml 的互動邏輯
    /// </summary>
    public partial class ComboBox : System.Windows.Controls.ComboBox
    {

        #region Dependency Property

        /// <summary>
        /// Registered as dependency properties so that bindings, styles and triggers can set them;
        /// the CLR wrappers below only call GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty ArrowVisibilityProperty =
                                    DependencyProperty.Register("ArrowVisibility",
                                    typeof(Visibility), typeof(ComboBox),
                                    new PropertyMetadata(Visibility.Visible));
        public Visibility ArrowVisibility
        {
            get { return (Visibility)GetValue(ArrowVisibilityProperty); }
            set { SetValue(ArrowVisibilityProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBackgroundProperty =
                                            DependencyProperty.Register("MouseOverBackground",
                                            typeof(Brush), typeof(ComboBox));

        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        #endregion Dependency Property



        public ComboBox()
        {
            // Loads the control's XAML markup.
            InitializeComponent();
        }

    }
}
