/*
 * Range control made of two sliders, LowerSlider and UpperSlider, which keep at least
 * MinimumDifference between them and report each accepted change to the main window. SetMainWindow
 * must be called before the sliders change after loading, because both ValueChanged handlers,
 * attached in Slider_Loaded, use mainWindow. When a shot sound is being added, the range is
 * clamped to mlSoundTime. When effect adding is on with a non-normal effect, the range is passed
 * to MainWindowView.setEffectInfo. The dependency properties hold the range settings, and setting
 * Maximum also sets UpperValue.
 */
using System.Windows;
using System.Windows.Controls;


namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    /// RangeSlider.xaml の相互作用ロジック
    /// </summary>
    public partial class RangeSlider : UserControl
    {
        private MainWindowView mainWindow;
        public RangeSlider()
        {
            this.InitializeComponent();

            // The value handlers are attached only once the control has loaded, so slider values
            // set while the XAML initializes don't reach them.
            this.Loaded += new RoutedEventHandler(Slider_Loaded);
        }

        protected void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            LowerSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(LowerSlider_ValueChanged);
            UpperSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(UpperSlider_ValueChanged);
        }

        private void LowerSlider_ValueChanged(
           object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // If the track is no longer than the required gap, no valid pair of values exists, so
            // the lower thumb is reset to 0 and nothing else runs.
            if (LowerSlider.Maximum <= MinimumDifference)
            {
                this.LowerSlider.Value = 0;
                return;
            }
            else
            {
                // With MinimumDifference 1000 and Upper at 5500, dragging Lower to 5000 pushes
                // Upper to 6000. If Upper already sits at its Maximum, Lower is pulled back to
                // Maximum − 1000 instead. Each of these assignments runs the other slider's
                // handler in turn.
                if (UpperSlider.Value < (LowerSlider.Value + MinimumDifference))
                {
                    if (UpperSlider.Value != UpperSlider.Maximum)
                    {
                        UpperSlider.Value = LowerSlider.Value + MinimumDifference;
                    }
                    else
                    {
                        LowerSlider.Value = UpperSlider.Value - MinimumDifference;
                    }
                }
                else
                {
                    // Only a move that keeps the required gap is reported through
                    // DragUpdateSlider.
                    mainWindow.DragUpdateSlider();
                }
            }

            // For a shot sound the range may not be longer than the sound. With mlSoundTime 3000,
            // Lower 1000 and Upper 6000, Upper is set to 4000.
            if (mainWindow.isSoundAddSelected == true && mainWindow.Soundtype == (int)SoundPlayType.SoundPlay_Shot)
            {
                double start, end, temp;
                start = this.LowerSlider.Value;
                end = this.UpperSlider.Value;
                temp = 0;

                if (mainWindow.mlSoundTime < (long)(end - start))
                {
                    temp = start + mainWindow.mlSoundTime;
                    this.UpperSlider.Value = temp;
                }
            }
            
            // The start is read from the main window's rangeSlider1, and the end is read from this
            // control.
            long vstart = (long)mainWindow.rangeSlider1.LowerSlider.Value;
            long vend = (long)this.UpperSlider.Value;

            // The effect range is updated only in effect-add mode, when an effect kind is named
            // and the type is not EFFECT_NORMAL.
            if (mainWindow.rbtnEffectAdd.IsChecked == true)
            {
                if (!string.IsNullOrEmpty(mainWindow.txbEffectAddKind.Text) &&
                    mainWindow.Effecttype != (int)EffectType.EFFECT_NORMAL)
                {
                    MainWindowView.setEffectInfo(mainWindow.Effecttype, vstart, vend, mainWindow.lPos);
                }
            }
        }

        private void UpperSlider_ValueChanged(
           object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirrors the lower handler: when the track is no longer than the gap, Upper is pinned
            // to its Maximum.
            if (UpperSlider.Maximum <= MinimumDifference)
            {
                UpperSlider.Value = UpperSlider.Maximum;
                return;
            }
            else
            {
                // With gap 1000 and Lower at 4000, dragging Upper to 4500 moves Lower to 3500 and
                // reassigns Upper to 4500, so the lower thumb follows. When Upper is at 0, Upper
                // is raised to Lower + 1000 instead.
                if (UpperSlider.Value < (LowerSlider.Value + MinimumDifference))
                {
                    if (UpperSlider.Value != 0)
                    {
                        LowerSlider.Value = UpperSlider.Value - MinimumDifference;
                        UpperSlider.Value = LowerSlider.Value + MinimumDifference;
                    }
                    else
                    {
                        UpperSlider.Value = LowerSlider.Value + MinimumDifference;
                    }
                }
                else
                {
                    mainWindow.DragUpdateSlider();
                }
            }

            if (mainWindow.isSoundAddSelected == true && mainWindow.Soundtype == (int)SoundPlayType.SoundPlay_Shot)
            {
                double start, end, temp;
                start = this.LowerSlider.Value;
                end = this.UpperSlider.Value;
                temp = 0;

                // In this handler the start is moved. With mlSoundTime 3000, Lower 1000 and Upper
                // 6000, Lower becomes 3000, which keeps the end the user dragged.
                if (mainWindow.mlSoundTime < (long)(end - start))
                {
                    temp = end - mainWindow.mlSoundTime;
                    this.LowerSlider.Value = temp;
                }
            }

            long vstart = (long)this.LowerSlider.Value;
            long vend = (long)this.UpperSlider.Value;

            if (mainWindow.rbtnEffectAdd.IsChecked == true)
            {
                if (!string.IsNullOrEmpty(mainWindow.txbEffectAddKind.Text) &&
                    mainWindow.Effecttype != (int)EffectType.EFFECT_NORMAL)
                {
                    MainWindowView.setEffectInfo(mainWindow.Effecttype, vstart, vend, mainWindow.lPos);
                }
            }
        }
        /// <summary>
        /// Stores the window whose state both handlers read and whose effect info they update.
        /// </summary>
        public void SetMainWindow(MainWindowView main)
        {
            mainWindow = main;
        }
        #region Properties
        /// <summary>
        /// This is a plain CLR property defaulting to 0, so it has no change notification and
        /// cannot be a binding target.
        /// </summary>
        public double MinimumDifference { get; set; }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Minimum, LowerValue, UpperValue and Maximum all default to 0.0.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0));

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public static readonly DependencyProperty LowerValueProperty =
            DependencyProperty.Register("LowerValue",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0));

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        public static readonly DependencyProperty UpperValueProperty =
            DependencyProperty.Register("UpperValue",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0, OnUpperValueChanged));

        public static void OnUpperValueChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0, OnMaximumChanged));

        /// <summary>
        /// Changing Maximum also moves UpperValue to the new maximum; for example, setting Maximum
        /// to 60000 makes UpperValue 60000.
        /// </summary>
        public static void OnMaximumChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeSlider slider = (RangeSlider)d;
            slider.UpperValue = (double)e.NewValue;
        }

        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        public static readonly DependencyProperty SmallChangeProperty =
            DependencyProperty.Register("SmallChange",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(0.0, OnSmallChangePropertyChanged));

        protected static void OnSmallChangePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        /// <summary>
        /// LargeChange defaults to 10000, unlike the other properties here, which default to 0.
        /// </summary>
        public static readonly DependencyProperty LargeChangeProperty =
            DependencyProperty.Register("LargeChange",
                typeof(double), typeof(RangeSlider),
                new UIPropertyMetadata(10000.0, OnLargeChangePropertyChanged));

        protected static void OnLargeChangePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Bubbling routed event whose handlers are added and removed through the LowerValueChanged
        /// wrapper below; UpperValueChangedEvent follows the same pattern.
        /// </summary>
        public static readonly RoutedEvent LowerValueChangedEvent =
                EventManager.RegisterRoutedEvent(
                    "LowerValueChanged", RoutingStrategy.Bubble,
                    typeof(RoutedPropertyChangedEventHandler<double>),
                    typeof(RangeSlider));

        public event RoutedPropertyChangedEventHandler<double> LowerValueChanged
        {
            add { AddHandler(LowerValueChangedEvent, value); }
            remove { RemoveHandler(LowerValueChangedEvent, value); }
        }

        public static readonly RoutedEvent UpperValueChangedEvent =
                EventManager.RegisterRoutedEvent(
                    "UpperValueChanged", RoutingStrategy.Bubble,
                    typeof(RoutedPropertyChangedEventHandler<double>),
                    typeof(RangeSlider));

        public event RoutedPropertyChangedEventHandler<double> UpperValueChanged
        {
            add { AddHandler(UpperValueChangedEvent, value); }
            remove { RemoveHandler(UpperValueChangedEvent, value); }
        }
        #endregion
    }
}
