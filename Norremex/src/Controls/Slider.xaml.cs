using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Norremex.Controls
{
    /// <summary>
    /// Norremex에서 정의된 Slider Control
    /// 1. 상/좌측에 설명을 추가할 수 있고, 텍스트 style을 설정할 수 있다.
    /// 2. 현재 value를 출력할 수 있으며, format을 설정할 수 있다.
    /// 3. 하단에 오른쪽/왼쪽 텍스트를 출력할 수 있다.
    /// 4. Tick 간격을 설정할 수 있다.
    /// 5. 고유의 UserValueChanged 이벤트(드래그 및 Key 입력에 의한 값 변경)를 제공한다.
    /// </summary>
    /// 
    [System.Windows.Markup.RuntimeNameProperty("Name")]
    public partial class Slider : System.Windows.Controls.Slider
    {
        /// <summary>
        /// UserValueChanged fires once, when a thumb drag or a track press ends.
        /// RT_UserValueChanged fires on every value change while one of them is in progress. Both
        /// bubble.
        /// </summary>
        public static readonly RoutedEvent UserValueChangedEvent = EventManager.RegisterRoutedEvent("UserValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Slider));
        public static readonly RoutedEvent RT_UserValueChangedEvent = EventManager.RegisterRoutedEvent("RT_UserValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Slider));

        /// <summary>
        /// The IsEnabled property inherited from UIElement, so setting it disables the slider itself.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = UIElement.IsEnabledProperty;

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(string), typeof(Slider), new PropertyMetadata("Top"));
        public static readonly DependencyProperty TitleWidthProperty = DependencyProperty.Register("TitleWidth", typeof(Int32), typeof(Slider));
        public static readonly DependencyProperty TitleBrushProperty = DependencyProperty.Register("TitleBrush", typeof(Brush), typeof(Slider), new PropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty ValueBrushProperty = DependencyProperty.Register("ValueBrush", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register("TextBrush", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty ShowValueProperty = DependencyProperty.Register("ShowValue", typeof(string), typeof(Slider), new PropertyMetadata("None"));
        public static readonly DependencyProperty UIValueProperty = DependencyProperty.Register("UIValue", typeof(double), typeof(Slider));
        public static readonly DependencyProperty BehindUIValueTextProperty = DependencyProperty.Register("BehindUIValueText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty TopLeftTextProperty = DependencyProperty.Register("TopLeftText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty TopRightTextProperty = DependencyProperty.Register("TopRightText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty BottomLeftTextProperty = DependencyProperty.Register("BottomLeftText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty BottomRightTextProperty = DependencyProperty.Register("BottomRightText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty SmallTickFrequencyProperty = DependencyProperty.Register("SmallTickFrequency", typeof(double), typeof(Slider), new PropertyMetadata((double)1));
        public static readonly DependencyProperty LargeTickFrequencyProperty = DependencyProperty.Register("LargeTickFrequency", typeof(double), typeof(Slider), new PropertyMetadata((double)5));
        public static readonly DependencyProperty SmallTickLengthProperty = DependencyProperty.Register("SmallTickLength", typeof(int), typeof(Slider), new PropertyMetadata(4));
        public static readonly DependencyProperty LargeTickLengthProperty = DependencyProperty.Register("LargeTickLength", typeof(int), typeof(Slider), new PropertyMetadata(8));
        /// <summary>
        /// Registered under the name "ScrollBarForeground", so XAML bindings and styles must use
        /// that name, not TrackForeground.
        /// </summary>
        public static readonly DependencyProperty TrackForegroundProperty = DependencyProperty.Register("ScrollBarForeground", typeof(Brush), typeof(Slider), new PropertyMetadata(Brushes.Silver));
        /// <summary>
        /// The default of -1.0 is a value outside 0 to 100.
        /// </summary>
        public static readonly DependencyProperty FlagPercentProperty = DependencyProperty.Register("FlagPercent", typeof(Double), typeof(Slider), new PropertyMetadata(-1.0));


        public Slider()
        {
            InitializeComponent();

            // Every change to Value reaches this handler, including changes from code or bindings.
            // The handler filters them through OnDrag.
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ValueChanged_ThumbDragDelta);
        }

        #region IsEnabled : Enable/Disable State
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }
        #endregion

        #region Title : Scroll Title
        /// <summary>
        /// Scroll Bar의 상/좌측의 설명
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        #endregion

        #region ShowTitle : Title Show/Hide Property
        /// <summary>
        /// Scroll Bar의 상/좌측의 설명을 출력/숨김을 설정한다(string)
        /// </summary>
        public string ShowTitle
        {
            get { return (string)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        #endregion

        #region TitleWidth : ShowTitle Width
        /// <summary>
        /// 상/좌측의 설명 영역의 길이(기본=Auto) 
        /// </summary>
        public int TitleWidth
        {
            get { return (int)GetValue(TitleWidthProperty); }
            set { SetValue(TitleWidthProperty, value); }
        }
        #endregion

        #region TitleBrush : Scroll Title Text Brush
        /// <summary>
        /// Scroll Bar의 상/좌측 설명의 Foreground 색상
        /// </summary>
        public Brush TitleBrush
        {
            get { return (Brush)GetValue(TitleBrushProperty); }
            set { SetValue(TitleBrushProperty, value); }
        }
        #endregion

        #region ValueBrush : Thumb 및 Scroll Foreground Brush
        /// <summary>
        /// Thumb parent background 및 Scroll bar의 Forground 색상
        /// WPF의 SolidColorBrush 및 LinearGradientBrush 객체를 사용하여 색상을 설정한다.
        /// </summary>
        public Brush ValueBrush
        {
            get { return (Brush)GetValue(ValueBrushProperty); }
            set { SetValue(ValueBrushProperty, value); }
        }
        #endregion

        #region TextBrush : ShowValue Text Brush
        /// <summary>
        /// Scroll Bar의 Thumb Parent의 색상
        /// </summary>
        public Brush TextBrush
        {
            get { return (Brush)GetValue(TextBrushProperty); }
            set { SetValue(TextBrushProperty, value); }
        }
        #endregion

        #region ShowValue : Value Show/Hide Property
        /// <summary>
        /// "None", "Value", "Percet" 중 1개로 설정. 하난 영역에 표시될 값을 설정한다.
        /// </summary>
        public string ShowValue
        {
            get { return (string)GetValue(ShowValueProperty); }
            set { SetValue(ShowValueProperty, value); }
        }
        #endregion

        #region UIValue : 표시 슬라이드 바 값
        /// <summary>
        /// Scroll Bar의 Thumb 위치.
        /// Slider의 Value는 단위 환산 전 값으로 사용. 
        /// UIValue: 표시를 위한 단위가 환산된 값
        /// </summary>
        public double UIValue
        {
            get { return (double)GetValue(UIValueProperty); }
            set { SetValue(UIValueProperty, value); }
        }
        #endregion

        #region BehindUIValueText : UnitString 출력
        /// <summary>
        /// UIValue 뒤에 오는 단위 출력 문자열
        /// </summary>
        public string BehindUIValueText
        {
            get { return (string)GetValue(BehindUIValueTextProperty); }
            set { SetValue(BehindUIValueTextProperty, value); }
        }
        #endregion

        #region TopLeftText : 상단 Left 출력 설명
        /// <summary>
        /// Scroll Bar의 상단 Left에 출력
        /// </summary>
        public string TopLeftText
        {
            get { return (string)GetValue(TopLeftTextProperty); }
            set { SetValue(TopLeftTextProperty, value); }
        }
        #endregion

        #region TopRightText : 상단 Right 출력 설명
        /// <summary>
        /// Scroll Bar의 상단 Right에 출력
        /// </summary>
        public string TopRightText
        {
            get { return (string)GetValue(TopRightTextProperty); }
            set { SetValue(TopRightTextProperty, value); }
        }
        #endregion

        #region BottomLeftText : 하단 Left 출력 설명
        /// <summary>
        /// Scroll Bar의 하단 Left에 출력
        /// </summary>
        public string BottomLeftText
        {
            get { return (string)GetValue(BottomLeftTextProperty); }
            set { SetValue(BottomLeftTextProperty, value); }
        }
        #endregion

        #region BottomRightText : 하단 Right 출력 설명
        /// <summary>
        /// Scroll Bar의 하단 Right에 출력
        /// </summary>
        public string BottomRightText
        {
            get { return (string)GetValue(BottomRightTextProperty); }
            set { SetValue(BottomRightTextProperty, value); }
        }
        #endregion

        #region SmallTickFrequency : 작은 Tick 간격
        public double SmallTickFrequency
        {
            get { return (double)GetValue(SmallTickFrequencyProperty); }
            set { SetValue(SmallTickFrequencyProperty, value); }
        }
        #endregion

        #region LargeTickFrequency : 큰 Tick 간격
        public double LargeTickFrequency
        {
            get { return (double)GetValue(LargeTickFrequencyProperty); }
            set { SetValue(LargeTickFrequencyProperty, value); }
        }
        #endregion

        #region SmallTickLength : 일반 Tick 길이
        public int SmallTickLength
        {
            get { return (int)GetValue(SmallTickLengthProperty); }
            set { SetValue(SmallTickLengthProperty, value); }
        }
        #endregion

        #region LargeTickLength : 큰 Tick 길이
        public int LargeTickLength
        {
            get { return (int)GetValue(LargeTickLengthProperty); }
            set { SetValue(LargeTickLengthProperty, value); }
        }
        #endregion

        #region TrackForeground : 배경 색상
        public Brush TrackForeground
        {
            get { return (Brush)GetValue(TrackForegroundProperty); }
            set { SetValue(TrackForegroundProperty, value); }
        }
        #endregion

        #region FlagPercent : 게이지 배율
        public double FlagPercent
        {
            get { return (double)GetValue(FlagPercentProperty); }
            set { SetValue(FlagPercentProperty, value); }
        }
        #endregion



        #region UserValueChanged Event
        # region event handler
        public event RoutedEventHandler UserValueChanged
        {
            add { AddHandler(UserValueChangedEvent, value); }
            remove { RemoveHandler(UserValueChangedEvent, value); }
        }

        /// <summary>
        /// Raised on this slider and bubbles to its ancestors.
        /// </summary>
        private void RaiseUserValueChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Slider.UserValueChangedEvent);
            RaiseEvent(newEventArgs);
        }

        # endregion

        /// <summary>
        /// Thumb(Slide Bar의 마우스 드래그 부분)의 클릭이 완료될 때 발생할 이벤트
        /// Slider에서 마우스 클릭으로 Value가 변경시 설정한 이벤트가 발생한다.
        /// </summary>
        bool OnDrag = false;
        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The flag is cleared before raising, so a value change caused by a handler does not
            // raise RT_UserValueChanged.
            OnDrag = false;
            RaiseUserValueChangedEvent();
        }

        /// <summary>
        /// Repeat Button(Slide Bar의 마우스 드래그 부분 외 부분)의 클릭이 완료될 때 발생할 이벤트
        /// Slider에서 마우스 클릭으로 Value가 변경시 설정한 이벤트가 발생한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RepeatButton_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Ends a track press the same way a thumb drag ends: the flag is cleared and a single
            // final notification is sent.
            OnDrag = false;
            RaiseUserValueChangedEvent();
        }
        #endregion

        #region RT_UserValueChanged Event
        # region event handler
        /// <summary>
        /// 슬라이더에서 값의 변경이 발생시 이벤트 처리기
        /// </summary>
        public event RoutedEventHandler RT_UserValueChanged
        {
            add { AddHandler(RT_UserValueChangedEvent, value); }
            remove { RemoveHandler(RT_UserValueChangedEvent, value); }
        }

        private void RaiseRT_UserValueChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Slider.RT_UserValueChangedEvent);
            RaiseEvent(newEventArgs);
        }

        # endregion

        /// <summary>
        /// Thumb(Slide Bar의 마우스 드래그 부분)의 클릭이 시작될 때 발생할 이벤트
        /// 마우스로 드래그 시작
        /// </summary>
        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // While this flag is set, each value change is reported as RT_UserValueChanged.
            OnDrag = true;
        }

        /// <summary>
        /// Repeat Button에 Mouse Capture가 시작될 때 발생할 이벤트
        /// 마우스 드래그로 영역 변경 시작
        /// </summary>
        private void RepeatButton_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Holding a track button repeats value steps, and each step counts as user input until
            // capture is lost.
            OnDrag = true;
        }

        /// <summary>
        /// 값의 변경시 발생할 이벤트(실시간 반영)
        /// </summary>
        private void ValueChanged_ThumbDragDelta(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Changes made outside a drag or track press, such as from a binding, raise nothing
            // here.
            if (OnDrag)
            {
                RaiseRT_UserValueChangedEvent();
            }
        }
        #endregion
    }
}
