/*
 * Defines a WPF control with no markup of its own that holds one row of the current material list
 * as dependency properties: material number and name, set and actual value, barcode and barcode
 * weight, plus a row text brush and three column widths. Callers or bindings set these properties,
 * and the theme style keyed to this type renders them through its template. The class does no
 * calculation or validation.
 */
using System.Windows;
using System.Windows.Media;

namespace CommonControl
{
    /// <summary>
    /// Derives from Control rather than UserControl, so all of its appearance comes from the
    /// template supplied by the applied style.
    /// </summary>
    public class ccCurrentRubberList : System.Windows.Controls.Control
    {
        /// <summary>
        /// Kept apart from the inherited Foreground so the row text color can be set on its own.
        /// The black default brush is created once when the type loads and is the default for every
        /// instance.
        /// </summary>
        public static readonly DependencyProperty ForegroundRowProperty = DependencyProperty.Register("ForegroundRow", typeof(Brush), typeof(ccCurrentRubberList), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// Text fields default to an empty string rather than null, so a template shows blank text
        /// until a value arrives. Assigning null through a setter is still accepted.
        /// </summary>
        public static readonly DependencyProperty MaterialNoProperty = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));
        public static readonly DependencyProperty MaterialNameProperty = DependencyProperty.Register("MaterialName", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));
        /// <summary>
        /// Set and actual weights are held as strings, so formatting, units and rounding must
        /// happen before assignment. The control never parses or compares them.
        /// </summary>
        public static readonly DependencyProperty SettingValueProperty = DependencyProperty.Register("SettingValue", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));
        public static readonly DependencyProperty ActualValueProperty = DependencyProperty.Register("ActualValue", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));
        public static readonly DependencyProperty MaterialBarcodeProperty = DependencyProperty.Register("MaterialBarcode", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));
        /// <summary>
        /// When used as column widths, star values split the leftover space in proportion to their
        /// factors. With the defaults of 1* for set, 1* for actual and 0* for barcode weight, a
        /// 200-pixel remainder gives 100 pixels to each value column and 0 to barcode weight.
        /// </summary>
        public static readonly DependencyProperty SetValueColWidthProperty = DependencyProperty.Register("SetValueColWidth", typeof(GridLength), typeof(ccCurrentRubberList), new UIPropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty ActValueColWidthProperty = DependencyProperty.Register("ActValueColWidth", typeof(GridLength), typeof(ccCurrentRubberList), new UIPropertyMetadata(new GridLength(1, GridUnitType.Star)));
        /// <summary>
        /// The 0* default keeps this column at zero width until a caller gives it a nonzero factor.
        /// Setting it to 1* while the other two stay at 1* gives three equal shares, so 300 pixels
        /// become 100 each.
        /// </summary>
        public static readonly DependencyProperty BarcodeWeightColWidthProperty = DependencyProperty.Register("BarcodeWeightColWidth", typeof(GridLength), typeof(ccCurrentRubberList), new UIPropertyMetadata(new GridLength(0, GridUnitType.Star)));
        public static readonly DependencyProperty BarcodeWeightProperty = DependencyProperty.Register("BarcodeWeight", typeof(string), typeof(ccCurrentRubberList), new UIPropertyMetadata(""));

        /// <summary>
        /// Runs once before the type is first used. Overriding DefaultStyleKey makes WPF look up
        /// the theme style keyed by this exact type; without it the control would fall back to
        /// Control's style, which has no template and draws nothing.
        /// </summary>
        static ccCurrentRubberList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCurrentRubberList), new FrameworkPropertyMetadata(typeof(ccCurrentRubberList)));
        }

        /// <summary>
        /// Each wrapper only forwards to GetValue and SetValue. Bindings, styles and animations go
        /// straight to the dependency property and bypass these accessors, so any logic added here
        /// would not run for them.
        /// </summary>
        public Brush ForegroundRow
        {
            get { return (Brush)GetValue(ForegroundRowProperty); }
            set { SetValue(ForegroundRowProperty, value); }
        }

        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public string MaterialName
        {
            get { return (string)GetValue(MaterialNameProperty); }
            set { SetValue(MaterialNameProperty, value); }
        }

        public string SettingValue
        {
            get { return (string)GetValue(SettingValueProperty); }
            set { SetValue(SettingValueProperty, value); }
        }

        public string ActualValue
        {
            get { return (string)GetValue(ActualValueProperty); }
            set { SetValue(ActualValueProperty, value); }
        }

        public string MaterialBarcode
        {
            get { return (string)GetValue(MaterialBarcodeProperty); }
            set { SetValue(MaterialBarcodeProperty, value); }
        }

        /// <summary>
        /// When nothing is set, GetValue returns the metadata default, so this cast always unboxes
        /// a GridLength and never meets null.
        /// </summary>
        public GridLength SetValueColWidth
        {
            get { return (GridLength)GetValue(SetValueColWidthProperty); }
            set { SetValue(SetValueColWidthProperty, value); }
        }

        public GridLength ActValueColWidth
        {
            get { return (GridLength)GetValue(ActValueColWidthProperty); }
            set { SetValue(ActValueColWidthProperty, value); }
        }

        public GridLength BarcodeWeightColWidth
        {
            get { return (GridLength)GetValue(BarcodeWeightColWidthProperty); }
            set { SetValue(BarcodeWeightColWidthProperty, value); }
        }

        public string BarcodeWeight
        {
            get { return (string)GetValue(BarcodeWeightProperty); }
            set { SetValue(BarcodeWeightProperty, value); }
        }
    }
}
