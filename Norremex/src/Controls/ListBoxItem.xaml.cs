/*
 * Extends the WPF ListBoxItem with dependency properties that style the item: a float value, an
 * optional check box with its size, a corner radius, border thicknesses, foregrounds and
 * backgrounds for mouse-over, selected and pressed states, and a content alignment. Because they
 * are dependency properties, the item's markup, triggers or styles can bind to them and react when
 * they change. Most are registered without metadata, so they start at the type's default until a
 * style or caller sets them. The constructor only loads the paired markup.
 */
using System.Windows;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// ListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class ListBoxItem : System.Windows.Controls.ListBoxItem
    {
        /// <summary>
        /// No metadata is given, so an unset Value reads as 0f.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(float), typeof(ListBoxItem));
        public float Value
        {
            get { return (float)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Collapsed by default, so the check box takes no layout space unless a caller sets it to
        /// Visible.
        /// </summary>
        public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility), typeof(ListBoxItem), new PropertyMetadata(Visibility.Collapsed));
        public Visibility CheckBoxVisibility
        {
            get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
            set { SetValue(CheckBoxVisibilityProperty, value); }
        }

        /// <summary>
        /// The default is written as 20.0 because the registered type is double; an int literal
        /// here would make registration throw at type load.
        /// </summary>
        public static readonly DependencyProperty CheckBoxWidthProperty = DependencyProperty.Register("CheckBoxWidth", typeof(double), typeof(ListBoxItem), new PropertyMetadata(20.0));
        public double CheckBoxWidth
        {
            get { return (double)GetValue(CheckBoxWidthProperty); }
            set { SetValue(CheckBoxWidthProperty, value); }
        }

        /// <summary>
        /// Same double default of 20.0 as the width, giving a square box unless either is changed.
        /// </summary>
        public static readonly DependencyProperty CheckBoxHeightProperty = DependencyProperty.Register("CheckBoxHeight", typeof(double), typeof(ListBoxItem), new PropertyMetadata(20.0));
        public double CheckBoxHeight
        {
            get { return (double)GetValue(CheckBoxHeightProperty); }
            set { SetValue(CheckBoxHeightProperty, value); }
        }

        /// <summary>
        /// Without metadata this starts as a CornerRadius of all zeros, meaning square corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ListBoxItem));
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Starts as a zero Thickness, so nothing changes on mouse-over until a value is set.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderThicknessProperty = DependencyProperty.Register("MouseOverBorderThickness", typeof(Thickness), typeof(ListBoxItem));
        public Thickness MouseOverBorderThickness
        {
            get { return (Thickness)GetValue(MouseOverBorderThicknessProperty); }
            set { SetValue(MouseOverBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Also starts as a zero Thickness until set.
        /// </summary>
        public static readonly DependencyProperty SelectedBorderThicknessProperty = DependencyProperty.Register("SelectedBorderThickness", typeof(Thickness), typeof(ListBoxItem));
        public Thickness SelectedBorderThickness
        {
            get { return (Thickness)GetValue(SelectedBorderThicknessProperty); }
            set { SetValue(SelectedBorderThicknessProperty, value); }
        }

        /// <summary>
        /// The Brush properties here and below have no metadata, so each reads as null until set.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ListBoxItem));
        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(ListBoxItem));
        public Brush SelectedForeground
        {
            get { return (Brush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ListBoxItem));
        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(ListBoxItem));
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Null by default like the other state brushes.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(ListBoxItem));
        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        /// <summary>
        /// Unset, this reads as HorizontalAlignment.Left, the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentProperty = DependencyProperty.Register("ContentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ListBoxItem));
        public HorizontalAlignment ContentHorizontalAlignment
        {
            set { SetValue(ContentHorizontalAlignmentProperty, value); }
            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }
        }

        public ListBoxItem()
        {
            // Loads the paired XAML part; named elements from the markup exist only after this
            // returns.
            InitializeComponent();
        }

    }
}
