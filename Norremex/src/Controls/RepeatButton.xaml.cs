/*
 * Extends the WPF RepeatButton with appearance values held as dependency properties: an image
 * source given as a string, plus brushes for the mouse-over and pressed states and for a pressed
 * shadow. The control's markup, triggers or styles can bind to these and update when they change.
 * None has metadata, so each is null until set.
 */
using System.Windows;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// RepeatButton.xaml 的交互逻辑
    /// </summary>
    public partial class RepeatButton : System.Windows.Controls.Primitives.RepeatButton
    {
        /// <summary>
        /// Held as a plain string; nothing in this class turns it into an image, so the text must
        /// be in whatever form its consumer expects.
        /// </summary>
        public static readonly DependencyProperty ImageBrushSourceProperty = DependencyProperty.Register("ImageBrushSource", typeof(string), typeof(RepeatButton));
        public string ImageBrushSource
        {
            get { return (string)GetValue(ImageBrushSourceProperty); }
            set { SetValue(ImageBrushSourceProperty, value); }
        }

        /// <summary>
        /// Null by default, as are the brushes that follow.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(RepeatButton));
        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(RepeatButton));
        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// Separate from PressedBackground, so the border and the fill of a pressed button can
        /// differ.
        /// </summary>
        public static readonly DependencyProperty PressedBorderBrushProperty = DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(RepeatButton));
        public Brush PressedBorderBrush
        {
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(RepeatButton));
        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        /// <summary>
        /// Typed as Brush rather than an effect, so it is set to a colour or gradient.
        /// </summary>
        public static readonly DependencyProperty PressedBorderShadowProperty = DependencyProperty.Register("PressedBorderShadow", typeof(Brush), typeof(RepeatButton));
        public Brush PressedBorderShadow
        {
            get { return (Brush)GetValue(PressedBorderShadowProperty); }
            set { SetValue(PressedBorderShadowProperty, value); }
        }

        public RepeatButton()
        {
            // Loads the paired XAML part before any markup-defined element is used.
            InitializeComponent();
        }
    }
}
