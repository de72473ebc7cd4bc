/*
 * Holds the display state of a templated control as six bitmap properties and five flags, all
 * dependency properties with null or false defaults and no change callbacks. The class has no
 * template parts, events or method overrides, so it never reacts to input. Any visual effect of
 * these values comes from bindings or triggers in the default style, and setting them runs no code
 * here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace CommonControl
{
    public class ccRubber : Control
    {
        /// <summary>
        /// Typed BitmapSource rather than BitmapImage as in the sibling controls, so any
        /// BitmapSource subclass can be assigned, such as a WriteableBitmap or CroppedBitmap as
        /// well as a BitmapImage.
        /// </summary>
        public static readonly DependencyProperty ScaleImageProperty
            = DependencyProperty.Register("ScaleImage", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource ScaleImage
        {
            get { return (BitmapSource)GetValue(ScaleImageProperty); }
            set { SetValue(ScaleImageProperty, value); }
        }

        public static readonly DependencyProperty ConveyorImageProperty
            = DependencyProperty.Register("ConveyorImage", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource ConveyorImage
        {
            get { return (BitmapSource)GetValue(ConveyorImageProperty); }
            set { SetValue(ConveyorImageProperty, value); }
        }

        /// <summary>
        /// No code pairs RunImage or StopImage with ScaleRunValue or ConveyorRunValue. Two run
        /// flags share this one pair of images, so any choice made per flag has to be made in the
        /// style.
        /// </summary>
        public static readonly DependencyProperty RunImageProperty
            = DependencyProperty.Register("RunImage", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource RunImage
        {
            get { return (BitmapSource)GetValue(RunImageProperty); }
            set { SetValue(RunImageProperty, value); }
        }

        public static readonly DependencyProperty StopImageProperty
            = DependencyProperty.Register("StopImage", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource StopImage
        {
            get { return (BitmapSource)GetValue(StopImageProperty); }
            set { SetValue(StopImageProperty, value); }
        }

        /// <summary>
        /// The Sensor_T_Image and Sensor_F_Image pair is likewise not tied by any code to
        /// ScaleSensorValue or ConveyorSensorValue.
        /// </summary>
        public static readonly DependencyProperty Sensor_T_ImageProperty
            = DependencyProperty.Register("Sensor_T_Image", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource Sensor_T_Image
        {
            get { return (BitmapSource)GetValue(Sensor_T_ImageProperty); }
            set { SetValue(Sensor_T_ImageProperty, value); }
        }

        public static readonly DependencyProperty Sensor_F_ImageProperty
            = DependencyProperty.Register("Sensor_F_Image", typeof(BitmapSource), typeof(ccRubber), new UIPropertyMetadata(null));

        public BitmapSource Sensor_F_Image
        {
            get { return (BitmapSource)GetValue(Sensor_F_ImageProperty); }
            set { SetValue(Sensor_F_ImageProperty, value); }
        }

        /// <summary>
        /// All five flags default to false, so an instance that is never given values shows the
        /// style's false state for each flag, the same as a value explicitly set to false.
        /// </summary>
        public static readonly DependencyProperty ScaleRunValueProperty
            = DependencyProperty.Register("ScaleRunValue", typeof(bool), typeof(ccRubber), new UIPropertyMetadata(false));
        public bool ScaleRunValue
        {
            get { return (bool)GetValue(ScaleRunValueProperty); }
            set { SetValue(ScaleRunValueProperty, value); }
        }

        public static readonly DependencyProperty ConveyorRunValueProperty
            = DependencyProperty.Register("ConveyorRunValue", typeof(bool), typeof(ccRubber), new UIPropertyMetadata(false));
        public bool ConveyorRunValue
        {
            get { return (bool)GetValue(ConveyorRunValueProperty); }
            set { SetValue(ConveyorRunValueProperty, value); }
        }

        public static readonly DependencyProperty ScaleSensorValueProperty
            = DependencyProperty.Register("ScaleSensorValue", typeof(bool), typeof(ccRubber), new UIPropertyMetadata(false));
        public bool ScaleSensorValue
        {
            get { return (bool)GetValue(ScaleSensorValueProperty); }
            set { SetValue(ScaleSensorValueProperty, value); }
        }

        public static readonly DependencyProperty ConveyorSensorValueProperty
            = DependencyProperty.Register("ConveyorSensorValue", typeof(bool), typeof(ccRubber), new UIPropertyMetadata(false));
        public bool ConveyorSensorValue
        {
            get { return (bool)GetValue(ConveyorSensorValueProperty); }
            set { SetValue(ConveyorSensorValueProperty, value); }
        }

        /// <summary>
        /// Unlike the run and sensor flags, DischargeValue has no bitmap properties of its own
        /// here.
        /// </summary>
        public static readonly DependencyProperty DischargeValueProperty
            = DependencyProperty.Register("DischargeValue", typeof(bool), typeof(ccRubber), new UIPropertyMetadata(false));
        public bool DischargeValue
        {
            get { return (bool)GetValue(DischargeValueProperty); }
            set { SetValue(DischargeValueProperty, value); }
        }

        /// <summary>
        /// Overriding the default style key makes WPF look up the style keyed by ccRubber instead
        /// of inheriting Control's. Without a matching style the control renders nothing, because
        /// Control has no template of its own.
        /// </summary>
        static ccRubber() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRubber), new FrameworkPropertyMetadata(typeof(ccRubber)));
        }
    }
}
