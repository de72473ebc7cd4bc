/*
 * Defines a WPF lookless control for a weighing scale panel. A long set of dependency properties
 * carries titles, numbers, weight texts, images, brushes and on/off flags that the control's
 * template binds to and draws. None of these properties has a change callback, so the class itself
 * reacts to no value; every visual change driven by them lives in the template. After the template
 * is applied, the class finds the grid named PART_Body, listens for a left-button press on it, and
 * raises ScaleClick with the current ScaleNo, so a host holding several of these controls can tell
 * them apart by number.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace CommonControl
{
    /// <summary>
    /// These attributes tell designers and tools which named elements a template for this control
    /// is expected to contain and what type each should be. WPF does not enforce them, so a
    /// template may omit any of them without error. Only PART_Body is looked up by name in this
    /// class.
    /// </summary>
    [TemplatePart(Name = "PART_WS", Type = typeof(ImageDrawing))]
    [TemplatePart(Name = "PART_TB", Type = typeof(ImageDrawing))]
    [TemplatePart(Name = "PART_TMB", Type = typeof(ImageDrawing))]
    [TemplatePart(Name = "PART_RS", Type = typeof(ImageDrawing))]
    [TemplatePart(Name = "PART_TM", Type = typeof(ImageDrawing))]
    [TemplatePart(Name = "PART_RDFMiddleScale", Type = typeof(RowDefinition))]
    [TemplatePart(Name = "PART_Body", Type = typeof(Grid))]
    public class ccPLScale : Control
    {
        #region 依賴屬性

        /// <summary>
        /// Each property in this region follows the same pattern: a static DependencyProperty
        /// registered once per type with its name, value type, owner type and a default in
        /// UIPropertyMetadata. No property here passes a change callback or a coerce callback, so
        /// setting one only stores the value and notifies bindings. Text properties such as this
        /// one default to an empty string rather than null, so a template binding shows nothing
        /// until a host sets them.
        /// </summary>
        public static readonly DependencyProperty TankTitleProperty =
            DependencyProperty.Register("TankTitle", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        /// <summary>
        /// The CLR wrapper only forwards to GetValue and SetValue. XAML and data bindings call
        /// those directly and skip this getter and setter, so any logic added here would not run
        /// when the value arrives through a binding or a style.
        /// </summary>
        public string TankTitle
        {
            get
            {
                return (string)GetValue(TankTitleProperty);
            }
            set
            {
                SetValue(TankTitleProperty, value);
            }
        }

        /// <summary>
        /// Held as a string, so any number shown here is formatted by whoever sets it; the control
        /// does no parsing.
        /// </summary>
        public static readonly DependencyProperty TankNoProperty =
            DependencyProperty.Register("TankNo", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string TankNo
        {
            get
            {
                return (string)GetValue(TankNoProperty);
            }
            set
            {
                SetValue(TankNoProperty, value);
            }
        }

        /// <summary>
        /// Material title, number and name are three separate strings with no link between them in
        /// this class; setting one leaves the others unchanged.
        /// </summary>
        public static readonly DependencyProperty MaterialTitleProperty =
            DependencyProperty.Register("MaterialTitle", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string MaterialTitle
        {
            get
            {
                return (string)GetValue(MaterialTitleProperty);
            }
            set
            {
                SetValue(MaterialTitleProperty, value);
            }
        }

        public static readonly DependencyProperty MaterialNoProperty =
            DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string MaterialNo
        {
            get
            {
                return (string)GetValue(MaterialNoProperty);
            }
            set
            {
                SetValue(MaterialNoProperty, value);
            }
        }

        public static readonly DependencyProperty MaterialNameProperty =
            DependencyProperty.Register("MaterialName", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string MaterialName
        {
            get
            {
                return (string)GetValue(MaterialNameProperty);
            }
            set
            {
                SetValue(MaterialNameProperty, value);
            }
        }

        /// <summary>
        /// The stock label and its value are both plain strings, so units and formatting come from
        /// the caller.
        /// </summary>
        public static readonly DependencyProperty StockTitleProperty =
            DependencyProperty.Register("StockTitle", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string StockTitle
        {
            get
            {
                return (string)GetValue(StockTitleProperty);
            }
            set
            {
                SetValue(StockTitleProperty, value);
            }
        }

        /// <summary>
        /// Default is an empty string, not "0", unlike the weighing and setting values further
        /// down.
        /// </summary>
        public static readonly DependencyProperty StockProperty =
            DependencyProperty.Register("Stock", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string Stock
        {
            get
            {
                return (string)GetValue(StockProperty);
            }
            set
            {
                SetValue(StockProperty, value);
            }
        }

        /// <summary>
        /// ScaleNo is the only property the class itself reads: the click handler passes its
        /// current value to ScaleClick. It defaults to 0, so a host that places several controls
        /// without setting it gets 0 from each one's click.
        /// </summary>
        public static readonly DependencyProperty ScaleNoProperty =
            DependencyProperty.Register("ScaleNo", typeof(int), typeof(ccPLScale), new UIPropertyMetadata(0));
        public int ScaleNo
        {
            get
            {
                return (int)GetValue(ScaleNoProperty);
            }
            set
            {
                SetValue(ScaleNoProperty, value);
            }
        }

        /// <summary>
        /// Stored as a Visibility rather than a bool, so a template can bind an element's
        /// Visibility to it with no converter. The default is Visible.
        /// </summary>
        public static readonly DependencyProperty MiddleScaleProperty =
            DependencyProperty.Register("MiddleScale", typeof(Visibility), typeof(ccPLScale), new UIPropertyMetadata(Visibility.Visible));
        public Visibility MiddleScale
        {
            get
            {
                return (Visibility)GetValue(MiddleScaleProperty);
            }
            set
            {
                SetValue(MiddleScaleProperty, value);
            }
        }

        /// <summary>
        /// Kept apart from MiddleScale; nothing in this class syncs the two, so setting one to hide
        /// the middle scale leaves the other at its old value.
        /// </summary>
        public static readonly DependencyProperty BMiddleScaleProperty =
            DependencyProperty.Register("BMiddleScale", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(true));
        public bool BMiddleScale
        {
            get
            {
                return (bool)GetValue(BMiddleScaleProperty);
            }
            set
            {
                SetValue(BMiddleScaleProperty, value);
            }
        }

        /// <summary>
        /// Weighing and reweighing states default to false and are independent flags; both can be
        /// true at once, since the class checks no combination.
        /// </summary>
        public static readonly DependencyProperty WeighingStateProperty =
            DependencyProperty.Register("WeighingState", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool WeighingState
        {
            get
            {
                return (bool)GetValue(WeighingStateProperty);
            }
            set
            {
                SetValue(WeighingStateProperty, value);
            }
        }

        public static readonly DependencyProperty ReweighingStateProperty =
            DependencyProperty.Register("ReweighingState", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool ReweighingState
        {
            get
            {
                return (bool)GetValue(ReweighingStateProperty);
            }
            set
            {
                SetValue(ReweighingStateProperty, value);
            }
        }

        /// <summary>
        /// Images come in _T and _F pairs next to bool state properties. Nothing in this class
        /// chooses between the two images of a pair, and all of them default to null, so an image
        /// element bound to an unset one draws nothing.
        /// </summary>
        public static readonly DependencyProperty PScaleImage_TProperty =
            DependencyProperty.Register("PScaleImage_T", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource PScaleImage_T
        {
            get
            {
                return (BitmapSource)GetValue(PScaleImage_TProperty);
            }
            set
            {
                SetValue(PScaleImage_TProperty, value);
            }
        }
        public static readonly DependencyProperty PScaleImage_FProperty =
            DependencyProperty.Register("PScaleImage_F", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource PScaleImage_F
        {
            get
            {
                return (BitmapSource)GetValue(PScaleImage_FProperty);
            }
            set
            {
                SetValue(PScaleImage_FProperty, value);
            }
        }

        /// <summary>
        /// Same pair layout as PScaleImage_T and PScaleImage_F, with null defaults.
        /// </summary>
        public static readonly DependencyProperty LScaleImage_TProperty =
            DependencyProperty.Register("LScaleImage_T", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource LScaleImage_T
        {
            get
            {
                return (BitmapSource)GetValue(LScaleImage_TProperty);
            }
            set
            {
                SetValue(LScaleImage_TProperty, value);
            }
        }
        public static readonly DependencyProperty LScaleImage_FProperty =
            DependencyProperty.Register("LScaleImage_F", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource LScaleImage_F
        {
            get
            {
                return (BitmapSource)GetValue(LScaleImage_FProperty);
            }
            set
            {
                SetValue(LScaleImage_FProperty, value);
            }
        }

        /// <summary>
        /// Middle-scale image pair; null until a host sets it.
        /// </summary>
        public static readonly DependencyProperty PMiddleScaleImage_TProperty =
            DependencyProperty.Register("PMiddleScaleImage_T", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource PMiddleScaleImage_T
        {
            get
            {
                return (BitmapSource)GetValue(PMiddleScaleImage_TProperty);
            }
            set
            {
                SetValue(PMiddleScaleImage_TProperty, value);
            }
        }
        public static readonly DependencyProperty PMiddleScaleImage_FProperty =
            DependencyProperty.Register("PMiddleScaleImage_F", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource PMiddleScaleImage_F
        {
            get
            {
                return (BitmapSource)GetValue(PMiddleScaleImage_FProperty);
            }
            set
            {
                SetValue(PMiddleScaleImage_FProperty, value);
            }
        }

        /// <summary>
        /// Same pair layout for the other middle-scale images; null until set.
        /// </summary>
        public static readonly DependencyProperty LMiddleScaleImage_TProperty =
            DependencyProperty.Register("LMiddleScaleImage_T", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource LMiddleScaleImage_T
        {
            get
            {
                return (BitmapSource)GetValue(LMiddleScaleImage_TProperty);
            }
            set
            {
                SetValue(LMiddleScaleImage_TProperty, value);
            }
        }
        public static readonly DependencyProperty LMiddleScaleImage_FProperty =
            DependencyProperty.Register("LMiddleScaleImage_F", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource LMiddleScaleImage_F
        {
            get
            {
                return (BitmapSource)GetValue(LMiddleScaleImage_FProperty);
            }
            set
            {
                SetValue(LMiddleScaleImage_FProperty, value);
            }
        }

        /// <summary>
        /// Arrow image pair, both null by default.
        /// </summary>
        public static readonly DependencyProperty ArrowImage_TProperty =
            DependencyProperty.Register("ArrowImage_T", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource ArrowImage_T
        {
            get
            {
                return (BitmapSource)GetValue(ArrowImage_TProperty);
            }
            set
            {
                SetValue(ArrowImage_TProperty, value);
            }
        }

        public static readonly DependencyProperty ArrowImage_FProperty =
            DependencyProperty.Register("ArrowImage_F", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource ArrowImage_F
        {
            get
            {
                return (BitmapSource)GetValue(ArrowImage_FProperty);
            }
            set
            {
                SetValue(ArrowImage_FProperty, value);
            }
        }

        /// <summary>
        /// A single blower image with no _F partner; the on/off flag is kept separately in
        /// BlowerState.
        /// </summary>
        public static readonly DependencyProperty BlowerImageProperty =
            DependencyProperty.Register("BlowerImage", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource BlowerImage
        {
            get
            {
                return (BitmapSource)GetValue(BlowerImageProperty);
            }
            set
            {
                SetValue(BlowerImageProperty, value);
            }
        }

        /// <summary>
        /// Plain flag, default false; the class does not swap BlowerImage or any brush when it
        /// changes.
        /// </summary>
        public static readonly DependencyProperty BlowerStateProperty =
            DependencyProperty.Register("BlowerState", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool BlowerState
        {
            get
            {
                return (bool)GetValue(BlowerStateProperty);
            }
            set
            {
                SetValue(BlowerStateProperty, value);
            }
        }

        /// <summary>
        /// A single valve image, null by default, paired with the ValveState flag below.
        /// </summary>
        public static readonly DependencyProperty ValveImageProperty =
            DependencyProperty.Register("ValveImage", typeof(BitmapSource), typeof(ccPLScale), new UIPropertyMetadata(null));
        public BitmapSource ValveImage
        {
            get
            {
                return (BitmapSource)GetValue(ValveImageProperty);
            }
            set
            {
                SetValue(ValveImageProperty, value);
            }
        }

        /// <summary>
        /// Valve and middle-valve states are separate flags, both false by default.
        /// </summary>
        public static readonly DependencyProperty ValveStateProperty =
            DependencyProperty.Register("ValveState", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool ValveState
        {
            get
            {
                return (bool)GetValue(ValveStateProperty);
            }
            set
            {
                SetValue(ValveStateProperty, value);
            }
        }

        public static readonly DependencyProperty MiddleValveStateProperty =
            DependencyProperty.Register("MiddleValveState", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool MiddleValveState
        {
            get
            {
                return (bool)GetValue(MiddleValveStateProperty);
            }
            set
            {
                SetValue(MiddleValveStateProperty, value);
            }
        }

        /// <summary>
        /// The default brush is built once when the type is initialized and stored in the metadata,
        /// so every instance that never sets OnBrush shares that same brush object (red 121, green
        /// 242, blue 0).
        /// </summary>
        public static readonly DependencyProperty OnBrushProperty =
            DependencyProperty.Register("OnBrush", typeof(Brush), typeof(ccPLScale), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(121, 242, 0))));
        public Brush OnBrush
        {
            get
            {
                return (Brush)GetValue(OnBrushProperty);
            }
            set
            {
                SetValue(OnBrushProperty, value);
            }
        }

        /// <summary>
        /// Shared default like OnBrush, with all three channels at 204. A host that sets either
        /// brush replaces it only on that one instance.
        /// </summary>
        public static readonly DependencyProperty OffBrushProperty =
            DependencyProperty.Register("OffBrush", typeof(Brush), typeof(ccPLScale), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(204, 204, 204))));
        public Brush OffBrush
        {
            get
            {
                return (Brush)GetValue(OffBrushProperty);
            }
            set
            {
                SetValue(OffBrushProperty, value);
            }
        }

        /// <summary>
        /// One of only two bool properties here that default to true; the other is BMiddleScale.
        /// </summary>
        public static readonly DependencyProperty PORLProperty =
            DependencyProperty.Register("PORL", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(true));
        public bool PORL
        {
            get
            {
                return (bool)GetValue(PORLProperty);
            }
            set
            {
                SetValue(PORLProperty, value);
            }
        }

        /// <summary>
        /// Blanking way, bucket asking and the three arrow flags that follow are separate bools,
        /// each false by default, with no rule in this class tying them together.
        /// </summary>
        public static readonly DependencyProperty BlankingWayProperty =
            DependencyProperty.Register("BlankingWay", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool BlankingWay
        {
            get
            {
                return (bool)GetValue(BlankingWayProperty);
            }
            set
            {
                SetValue(BlankingWayProperty, value);
            }
        }
        public static readonly DependencyProperty BucketAskingProperty =
            DependencyProperty.Register("BucketAsking", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool BucketAsking
        {
            get
            {
                return (bool)GetValue(BucketAskingProperty);
            }
            set
            {
                SetValue(BucketAskingProperty, value);
            }
        }

        /// <summary>
        /// Each arrow flag stands alone; nothing stops ArrowToBucket, ArrowToMiddleBucket and
        /// ArrowToMixer from all being true at once.
        /// </summary>
        public static readonly DependencyProperty ArrowToBucketProperty =
            DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool ArrowToBucket
        {
            get
            {
                return (bool)GetValue(ArrowToBucketProperty);
            }
            set
            {
                SetValue(ArrowToBucketProperty, value);
            }
        }

        public static readonly DependencyProperty ArrowToMiddleBucketProperty =
            DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool ArrowToMiddleBucket
        {
            get
            {
                return (bool)GetValue(ArrowToMiddleBucketProperty);
            }
            set
            {
                SetValue(ArrowToMiddleBucketProperty, value);
            }
        }

        public static readonly DependencyProperty ArrowToMixerProperty =
           DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool ArrowToMixer
        {
            get
            {
                return (bool)GetValue(ArrowToMixerProperty);
            }
            set
            {
                SetValue(ArrowToMixerProperty, value);
            }
        }

        /// <summary>
        /// Default false, like the other flags in this group.
        /// </summary>
        public static readonly DependencyProperty MiddleScaleTableProperty =
            DependencyProperty.Register("MiddleScaleTable", typeof(bool), typeof(ccPLScale), new UIPropertyMetadata(false));
        public bool MiddleScaleTable
        {
            get
            {
                return (bool)GetValue(MiddleScaleTableProperty);
            }
            set
            {
                SetValue(MiddleScaleTableProperty, value);
            }
        }

        /// <summary>
        /// Caption text for the weighing value; empty by default, so the label area is blank until
        /// a host sets it.
        /// </summary>
        public static readonly DependencyProperty LableWeighingProperty =
            DependencyProperty.Register("LableWeighing", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string LableWeighing
        {
            get
            {
                return (string)GetValue(LableWeighingProperty);
            }
            set
            {
                SetValue(LableWeighingProperty, value);
            }
        }

        /// <summary>
        /// Caption for SettingValue, kept as its own string so the caption and the number can
        /// change independently.
        /// </summary>
        public static readonly DependencyProperty LableSettingProperty =
            DependencyProperty.Register("LableSetting", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string LableSetting
        {
            get
            {
                return (string)GetValue(LableSettingProperty);
            }
            set
            {
                SetValue(LableSettingProperty, value);
            }
        }

        /// <summary>
        /// The value is a string whose default is the text "0", so a template shows 0 before any
        /// data arrives. The control never converts it to a number, so a value such as "12.50" is
        /// shown exactly as given.
        /// </summary>
        public static readonly DependencyProperty SettingValueProperty =
            DependencyProperty.Register("SettingValue", typeof(string), typeof(ccPLScale), new UIPropertyMetadata("0"));
        public string SettingValue
        {
            get
            {
                return (string)GetValue(SettingValueProperty);
            }
            set
            {
                SetValue(SettingValueProperty, value);
            }
        }

        /// <summary>
        /// Same string-with-"0" default as SettingValue; the host formats the live weight.
        /// </summary>
        public static readonly DependencyProperty WeighingValueProperty =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(ccPLScale), new UIPropertyMetadata("0"));
        public string WeighingValue
        {
            get
            {
                return (string)GetValue(WeighingValueProperty);
            }
            set
            {
                SetValue(WeighingValueProperty, value);
            }
        }

        /// <summary>
        /// Caption for RecordedValue, empty by default.
        /// </summary>
        public static readonly DependencyProperty LableRecordedProperty =
            DependencyProperty.Register("LableRecorded", typeof(string), typeof(ccPLScale), new UIPropertyMetadata(""));
        public string LableRecorded
        {
            get
            {
                return (string)GetValue(LableRecordedProperty);
            }
            set
            {
                SetValue(LableRecordedProperty, value);
            }
        }

        /// <summary>
        /// Recorded value, also the text "0" by default.
        /// </summary>
        public static readonly DependencyProperty RecordedValueProperty =
            DependencyProperty.Register("RecordedValue", typeof(string), typeof(ccPLScale), new UIPropertyMetadata("0"));
        public string RecordedValue
        {
            get
            {
                return (string)GetValue(RecordedValueProperty);
            }
            set
            {
                SetValue(RecordedValueProperty, value);
            }
        }

        /// <summary>
        /// Relay weighing value defaults to the text "0" and is shown or hidden through
        /// ShowRelayWeighingValue below.
        /// </summary>
        public static readonly DependencyProperty RelayWeighingValueProperty =
            DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ccPLScale), new UIPropertyMetadata("0"));
        public string RelayWeighingValue
        {
            get
            {
                return (string)GetValue(RelayWeighingValueProperty);
            }
            set
            {
                SetValue(RelayWeighingValueProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Collapsed, so the relay value takes up no layout space until a host sets
        /// this to Visible. Setting RelayWeighingValue does not change it.
        /// </summary>
        public static readonly DependencyProperty ShowRelayWeighingValueProperty =
            DependencyProperty.Register("ShowRelayWeighingValue", typeof(Visibility), typeof(ccPLScale), new UIPropertyMetadata(Visibility.Collapsed));
        public Visibility ShowRelayWeighingValue
        {
            get
            {
                return (Visibility)GetValue(ShowRelayWeighingValueProperty);
            }
            set
            {
                SetValue(ShowRelayWeighingValueProperty, value);
            }
        }

        /// <summary>
        /// The default must be the double literal 100.0, not 100. A dependency property's default
        /// has to match its registered type exactly, and an int default for a double property
        /// throws when the type is initialized.
        /// </summary>
        public static readonly DependencyProperty SCWidthProperty =
            DependencyProperty.Register("SCWidth", typeof(double), typeof(ccPLScale), new UIPropertyMetadata(100.0));
        public double SCWidth
        {
            get
            {
                return (double)GetValue(SCWidthProperty);
            }
            set
            {
                SetValue(SCWidthProperty, value);
            }
        }

        /// <summary>
        /// Default height 200.0, written as a double for the same reason as SCWidth.
        /// </summary>
        public static readonly DependencyProperty SCHeightProperty =
            DependencyProperty.Register("SCHeight", typeof(double), typeof(ccPLScale), new UIPropertyMetadata(200.0));
        public double SCHeight
        {
            get
            {
                return (double)GetValue(SCHeightProperty);
            }
            set
            {
                SetValue(SCHeightProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// The click delegate carries only the scale number, not the sender or the mouse arguments.
        /// </summary>
        public delegate void ScaleClickArgs(int ScaleNo);
        /// <summary>
        /// Raised from the PART_Body mouse handler. It is a plain CLR event, not a routed event, so
        /// only direct subscribers on this instance receive it.
        /// </summary>
        public event ScaleClickArgs ScaleClick;

        /// <summary>
        /// Pointing the default style key at this type makes WPF look for a style keyed by
        /// ccPLScale in the theme resources. Without it the control would keep Control's default
        /// look, with no template and so no PART_Body to click.
        /// </summary>
        static ccPLScale()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPLScale), new FrameworkPropertyMetadata(typeof(ccPLScale)));
        }

        /// <summary>
        /// Holds the grid found in the applied template. It stays null when the template has no
        /// element named PART_Body.
        /// </summary>
        private Grid pBody;
        /// <summary>
        /// WPF calls this each time a template is applied. The base call runs first so the
        /// template's visual tree exists before GetTemplateChild looks in it. The cast and the
        /// subscription are inside a try with an empty catch. If PART_Body exists but is not a
        /// Grid, the cast throws, the exception is swallowed, and the control shows without click
        /// handling.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null when no element by that name exists, which the
                // null check below handles without throwing.
                pBody = (Grid)this.GetTemplateChild("PART_Body");
                if (pBody != null)
                {
                    // A Grid is hit-tested only where it or a child draws something. If the
                    // template leaves the grid's Background null, clicks on its empty areas do not
                    // reach this handler; clicks on child elements still do.
                    pBody.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(pBody_MouseLeftButtonDown);
                }
            }
            catch
            {

            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs on a left-button press, not on release. It does not set e.Handled, so the press
        /// keeps routing to the control's ancestors after ScaleClick is raised.
        /// </summary>
        private void pBody_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no subscribers the event field is null, and calling it would throw, so the
            // click is ignored.
            if (ScaleClick != null)
            {
                ScaleClick(ScaleNo);
            }
        }
    }
}
