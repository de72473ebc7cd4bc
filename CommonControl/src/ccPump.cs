/*
 * Represents one clickable pump tile. A left-button press on the PART_Pump grid raises ccClick
 * with the control's ClientHandle and BlowerNo, so a single handler can tell which of many tiles
 * was pressed. The other flags, SuctionState and the bitmap properties are dependency properties
 * without change callbacks, and no code here reads them; they drive the display only through the
 * default style. Clicks are reported only after OnApplyTemplate has wired the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    [TemplatePart(Name = "PART_Pump", Type = typeof(Grid))]
    public class ccPump : Control
    {
        /// <summary>
        /// The first argument receives ClientHandle and the second receives BlowerNo, both read at
        /// the moment of the click.
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle, int BlowerNo);
        public event OnClickEventArgs ccClick;

        /// <summary>
        /// Both default to 0, so an instance whose values were never set reports (0, 0), and a
        /// subscriber cannot tell that apart from a tile explicitly given those values.
        /// </summary>
        public static readonly DependencyProperty ClientHandleProperty
            = DependencyProperty.Register("ClientHandle", typeof(int), typeof(ccPump), new UIPropertyMetadata(0));
        public static readonly DependencyProperty BlowerNoProperty
            = DependencyProperty.Register("BlowerNo", typeof(int), typeof(ccPump), new UIPropertyMetadata(0));

        public int ClientHandle
        {
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }

        public int BlowerNo
        {
            get { return (int)GetValue(BlowerNoProperty); }
            set { SetValue(BlowerNoProperty, value); }
        }

        public static readonly DependencyProperty AbsorbStateProperty
            = DependencyProperty.Register("AbsorbState", typeof(bool), typeof(ccPump), new UIPropertyMetadata(false));

        public bool AbsorbState
        {
            get { return (bool)GetValue(AbsorbStateProperty); }
            set { SetValue(AbsorbStateProperty, value); }
        }

        /// <summary>
        /// This Pause is a bool defaulting to false, although ccPumpDiagram registers a BitmapImage
        /// under the same name.
        /// </summary>
        public static readonly DependencyProperty PauseProperty
            = DependencyProperty.Register("Pause", typeof(bool), typeof(ccPump), new UIPropertyMetadata(false));
        public bool Pause
        {
            get { return (bool)GetValue(PauseProperty); }
            set { SetValue(PauseProperty, value); }
        }

        /// <summary>
        /// This SuctionState is an int defaulting to 0, while ccPumpDiagram registers a BitmapImage
        /// with the same name, so the two cannot bind to the same source value without a converter.
        /// </summary>
        public static readonly DependencyProperty SuctionStateProperty
            = DependencyProperty.Register("SuctionState", typeof(int), typeof(ccPump), new UIPropertyMetadata(0));

        public int SuctionState {
            get { return (int)GetValue(SuctionStateProperty); }
            set { SetValue(SuctionStateProperty, value); }
        }

        public static readonly DependencyProperty AcrossProperty
            = DependencyProperty.Register("Across", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage Across {
            get { return (BitmapImage)GetValue(AcrossProperty); }
            set { SetValue(AcrossProperty, value); }
        }

        public static readonly DependencyProperty SuctionStopProperty
            = DependencyProperty.Register("SuctionStop", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage SuctionStop {
            get { return (BitmapImage)GetValue(SuctionStopProperty); }
            set { SetValue(SuctionStopProperty, value); }
        }

        public static readonly DependencyProperty SuctionStartProperty
            = DependencyProperty.Register("SuctionStart", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage SuctionStart {
            get { return (BitmapImage)GetValue(SuctionStartProperty); }
            set { SetValue(SuctionStartProperty, value); }
        }

        public static readonly DependencyProperty SuctionRunningProperty
            = DependencyProperty.Register("SuctionRunning", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage SuctionRunning {
            get { return (BitmapImage)GetValue(SuctionRunningProperty); }
            set { SetValue(SuctionRunningProperty, value); }
        }

        public static readonly DependencyProperty SuctionClearProperty
            = DependencyProperty.Register("SuctionClear", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage SuctionClear {
            get { return (BitmapImage)GetValue(SuctionClearProperty); }
            set { SetValue(SuctionClearProperty, value); }
        }

        public static readonly DependencyProperty EmptyProperty
            = DependencyProperty.Register("Empty", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage Empty {
            get { return (BitmapImage)GetValue(EmptyProperty); }
            set { SetValue(EmptyProperty, value); }
        }

        public static readonly DependencyProperty SuctionPauseProperty
            = DependencyProperty.Register("SuctionPause", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage SuctionPause {
            get { return (BitmapImage)GetValue(SuctionPauseProperty); }
            set { SetValue(SuctionPauseProperty, value); }
        }

        /// <summary>
        /// Nothing in this class picks between CoolPump_T and CoolPump_F; any such choice has to be
        /// made by the style.
        /// </summary>
        public static readonly DependencyProperty CoolPump_TProperty
            = DependencyProperty.Register("CoolPump_T", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage CoolPump_T {
            get { return (BitmapImage)GetValue(CoolPump_TProperty); }
            set { SetValue(CoolPump_TProperty, value); }
        }

        public static readonly DependencyProperty CoolPump_FProperty
            = DependencyProperty.Register("CoolPump_F", typeof(BitmapImage), typeof(ccPump), new UIPropertyMetadata(null));

        public BitmapImage CoolPump_F {
            get { return (BitmapImage)GetValue(CoolPump_FProperty); }
            set { SetValue(CoolPump_FProperty, value); }
        }

        static ccPump() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPump), new FrameworkPropertyMetadata(typeof(ccPump)));
        }

        /// <summary>
        /// Holds the template grid found by OnApplyTemplate. It stays null when the template has no
        /// Grid named PART_Pump, and in that case clicks raise nothing.
        /// </summary>
        private Grid gPump { get; set; }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The bare catch swallows any exception from finding or wiring the part, so the
            // control ends up without click reporting instead of failing template application.
            try {
                gPump = this.GetTemplateChild("PART_Pump") as Grid;
                if (gPump != null) {
                    // The handler runs on button down, so the event fires on the press. A Grid
                    // receives mouse input only where it is hit-testable, which in WPF needs a
                    // non-null Background or content under the pointer.
                    gPump.MouseLeftButtonDown += new MouseButtonEventHandler(gPump_MouseLeftButtonDown);
                }
            } catch { }
        }

        void gPump_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // With no subscribers the press does nothing; otherwise every subscriber gets the same
            // two values.
            if (ccClick != null) ccClick(ClientHandle, BlowerNo);
        }
    }
}
