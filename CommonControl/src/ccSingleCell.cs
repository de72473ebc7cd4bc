/*
 * Defines a lookless templated cell made only of dependency properties: an outer and an inner
 * border, each with radius, thickness and brush, plus row background and foreground colours, a
 * text value ContentNo and a fixed size SCWidth by SCHeight. The class holds no logic and wires no
 * events. Everything it shows comes from the default style, which is found through the
 * DefaultStyleKey set in the static constructor and binds to these properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonControl
{
    /// <summary>
    /// 单元格控件
    /// 边框
    /// 背景色
    /// 前景色
    /// 内容
    /// 尺寸
    /// </summary>
    public class ccSingleCell : Control
    {
        /// <summary>
        /// Points default style lookup at typeof(ccSingleCell). Without it none of the properties
        /// below would be displayed.
        /// </summary>
        static ccSingleCell()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSingleCell), new FrameworkPropertyMetadata(typeof(ccSingleCell)));
        }


        /// <summary>
        /// Uniform radius of 2 on all four corners by default, larger than the inner radius of 1.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty =
          DependencyProperty.Register("OutsideCornerRadius",
          typeof(CornerRadius),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new CornerRadius(2)));

        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set {
                SetValue(OutsideCornerRadiusProperty, value);
            }
        }


        /// <summary>
        /// Thickness(2) applies 2 to all four sides.
        /// </summary>
        public static readonly DependencyProperty OutsideThicknessProperty =
          DependencyProperty.Register("OutsideThickness",
          typeof(Thickness),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new Thickness(2)));

        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set
            {
                SetValue(OutsideThicknessProperty, value);
            }
        }


        public static readonly DependencyProperty OutsideBrushProperty =
          DependencyProperty.Register("OutsideBrush",
          typeof(Brush),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush OutsideBrush
        {
            get { return (Brush)GetValue(OutsideBrushProperty); }
            set
            {
                SetValue(OutsideBrushProperty, value);
            }
        }




        /// <summary>
        /// Defaults to a uniform radius of 1, half the outer radius, so the inner edge follows the
        /// outer curve.
        /// </summary>
        public static readonly DependencyProperty InsideCornerRadiusProperty =
          DependencyProperty.Register("InsideCornerRadius",
          typeof(CornerRadius),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new CornerRadius(1)));

        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set
            {
                SetValue(InsideCornerRadiusProperty, value);
            }
        }


        /// <summary>
        /// Uniform thickness of 1 on every side by default.
        /// </summary>
        public static readonly DependencyProperty InsideThicknessProperty =
          DependencyProperty.Register("InsideThickness",
          typeof(Thickness),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new Thickness(1)));

        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set
            {
                SetValue(InsideThicknessProperty, value);
            }
        }


        /// <summary>
        /// Equal red, green and blue channels of 170 give a neutral grey for the inner border.
        /// </summary>
        public static readonly DependencyProperty InsideBrushProperty =
          DependencyProperty.Register("InsideBrush",
          typeof(Brush),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(170,170,170))));

        public Brush InsideBrush
        {
            get { return (Brush)GetValue(InsideBrushProperty); }
            set
            {
                SetValue(InsideBrushProperty, value);
            }
        }




        /// <summary>
        /// Default fill is the RGB colour 68, 77, 86. The brush is created once and shared by every
        /// cell that does not set its own.
        /// </summary>
        public static readonly DependencyProperty BackgroundRowProperty =
          DependencyProperty.Register("BackgroundRow",
          typeof(Brush),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68,77,86))));

        public Brush BackgroundRow
        {
            get { return (Brush)GetValue(BackgroundRowProperty); }
            set
            {
                SetValue(BackgroundRowProperty, value);
            }
        }


        /// <summary>
        /// White text by default, set against the dark BackgroundRow fill.
        /// </summary>
        public static readonly DependencyProperty ForegroundRowProperty =
          DependencyProperty.Register("ForegroundRow",
          typeof(Brush),
          typeof(ccSingleCell),
          new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush ForegroundRow
        {
            get { return (Brush)GetValue(ForegroundRowProperty); }
            set
            {
                SetValue(ForegroundRowProperty, value);
            }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so bindings on it start with text rather
        /// than with no value.
        /// </summary>
        public static readonly DependencyProperty ContentNoProperty =
          DependencyProperty.Register("ContentNo",
          typeof(string),
          typeof(ccSingleCell),
          new UIPropertyMetadata(""));


        public string ContentNo
        {
            get { return (string)GetValue(ContentNoProperty); }
            set
            {
                SetValue(ContentNoProperty, value);
            }
        }

        /// <summary>
        /// The default must be a double literal because WPF checks it against the registered type.
        /// An int 100 would make registration throw when the type is initialised.
        /// </summary>
        public static readonly DependencyProperty SCWidthProperty =
          DependencyProperty.Register("SCWidth",
          typeof(double),
          typeof(ccSingleCell),
          new UIPropertyMetadata(100.0d));

        public double SCWidth
        {
            get { return (double)GetValue(SCWidthProperty); }
            set
            {
                SetValue(SCWidthProperty, value);
            }
        }

        /// <summary>
        /// 16.00d for the same reason as SCWidth, a double default to match typeof(double).
        /// </summary>
        public static readonly DependencyProperty SCHeightProperty =
          DependencyProperty.Register("SCHeight",
          typeof(double),
          typeof(ccSingleCell),
          new UIPropertyMetadata(16.00d));

        public double SCHeight
        {
            get { return (double)GetValue(SCHeightProperty); }
            set
            {
                SetValue(SCHeightProperty, value);
            }
        }
    }
}
