/*
 * Defines a templated WPF control whose members, apart from its static constructor, are all
 * dependency properties. They cover corner radius, thickness and brush for an outer and an inner
 * frame, a row line width, two row backgrounds, and four number/title text pairs. The control has
 * no logic of its own. The static constructor points WPF at a style keyed by this type, and any
 * drawing of these values comes from that style's template. As dependency properties, each value
 * can be bound, styled or animated, and a change updates whatever in the template reads it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonControl
{
    /// <summary>
    /// Derives from Control rather than UserControl, so its whole look comes from the style chosen
    /// in the static constructor and can be replaced by restyling.
    /// </summary>
    public class ccAreaBucket : Control
    {
        /// <summary>
        /// 外边框圆角度
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty = DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccAreaBucket), new UIPropertyMetadata(new CornerRadius(5.0)));
        public CornerRadius OutsideCornerRadius
        {
            get => (CornerRadius)GetValue(OutsideCornerRadiusProperty);
            set => SetValue(OutsideCornerRadiusProperty, value);
        }
        /// <summary>
        /// 外边框厚度
        /// </summary>
        public static readonly DependencyProperty OutsideThicknessProperty = DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccAreaBucket), new UIPropertyMetadata(new Thickness(1)));
        public Thickness OutsideThickness
        {
            get => (Thickness)GetValue(OutsideThicknessProperty);
            set => SetValue(OutsideThicknessProperty, value);
        }
        /// <summary>
        /// 外边框Brush颜色
        /// </summary>
        public static readonly DependencyProperty OutsideBrushProperty = DependencyProperty.Register("OutsideBrush", typeof(Brush), typeof(ccAreaBucket), new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.Black)));
        public Brush OutsideBrush
        {
            get => (Brush)GetValue(OutsideBrushProperty);
            set => SetValue(OutsideBrushProperty, value);
        }
        /// <summary>
        /// 内边框圆角度
        /// </summary>
        public static readonly DependencyProperty InsideCornerRadiusProperty = DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccAreaBucket), new UIPropertyMetadata(new CornerRadius(1.5)));
        public CornerRadius InsideCornerRadius
        {
            get => (CornerRadius)GetValue(InsideCornerRadiusProperty);
            set => SetValue(InsideCornerRadiusProperty, value);
        }
        /// <summary>
        /// 内边框厚度
        /// </summary>
        public static readonly DependencyProperty InsideThicknessProperty = DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccAreaBucket), new UIPropertyMetadata(new Thickness(1)));
        public Thickness InsideThickness
        {
            get => (Thickness)GetValue(InsideThicknessProperty);
            set => SetValue(InsideThicknessProperty, value);
        }
        /// <summary>
        /// 内边框Brush颜色
        /// </summary>
        public static readonly DependencyProperty InsideBrushProperty = DependencyProperty.Register("InsideBrush", typeof(Brush), typeof(ccAreaBucket), new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 170, 170))));
        public Brush InsideBrush
        {
            get => (Brush)GetValue(InsideBrushProperty);
            set => SetValue(InsideBrushProperty, value);
        }
        /// <summary>
        /// 行线宽度 默认为1
        /// </summary>
        public static readonly DependencyProperty RowLineWidthProperty = DependencyProperty.Register("RowLineWidth", typeof(double), typeof(ccAreaBucket), new UIPropertyMetadata(1d));
        public double RowLineWidth
        {
            get => (double)GetValue(RowLineWidthProperty);
            set => SetValue(RowLineWidthProperty, value);
        }
        /// <summary>
        /// 行区域背景颜色 
        /// </summary>
        public static readonly DependencyProperty BackgroundRowProperty = DependencyProperty.Register("BackgroundRow", typeof(Brush), typeof(ccAreaBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68, 77, 86))));
        public Brush BackgroundRow
        {
            get => (Brush)GetValue(BackgroundRowProperty);
            set => SetValue(BackgroundRowProperty, value);
        }
        /// <summary>
        /// 标题行区域背景颜色 
        /// </summary>
        public static readonly DependencyProperty BackgroundTitleRowProperty = DependencyProperty.Register("BackgroundTitleRow", typeof(Brush), typeof(ccAreaBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));
        public Brush BackgroundTitleRow
        {
            get => (Brush)GetValue(BackgroundTitleRowProperty);
            set => SetValue(BackgroundTitleRowProperty, value);
        }

        /// <summary>
        /// 料仓编号
        /// </summary>
        public static readonly DependencyProperty BucketNoProperty = DependencyProperty.Register("BucketNo", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string BucketNo
        {
            get => (string)GetValue(BucketNoProperty);
            set => SetValue(BucketNoProperty, value);
        }
        /// <summary>
        /// 通道编号
        /// </summary>
        public static readonly DependencyProperty ChannelNoProperty = DependencyProperty.Register("ChannelNo", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string ChannelNo
        {
            get => (string)GetValue(ChannelNoProperty);
            set => SetValue(ChannelNoProperty, value);
        }
        /// <summary>
        /// 下料线编号
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string LineNo
        {
            get => (string)GetValue(LineNoProperty);
            set => SetValue(LineNoProperty, value);
        }
        /// <summary>
        /// 称重编号
        /// </summary>
        public static readonly DependencyProperty ScaleNoProperty = DependencyProperty.Register("ScaleNo", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string ScaleNo
        {
            get => (string)GetValue(ScaleNoProperty);
            set => SetValue(ScaleNoProperty, value);
        }

        /// <summary>
        /// 料仓标题
        /// </summary>
        public static readonly DependencyProperty BucketTitleProperty = DependencyProperty.Register("BucketTitle", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string BucketTitle
        {
            get => (string)GetValue(BucketTitleProperty);
            set => SetValue(BucketTitleProperty, value);
        }
        /// <summary>
        /// 通道标题
        /// </summary>
        public static readonly DependencyProperty ChannelTitleProperty = DependencyProperty.Register("ChannelTitle", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string ChannelTitle
        {
            get => (string)GetValue(ChannelTitleProperty);
            set => SetValue(ChannelTitleProperty, value);
        }
        /// <summary>
        /// 下料线标题
        /// </summary>
        public static readonly DependencyProperty LineTitleProperty = DependencyProperty.Register("LineTitle", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string LineTitle
        {
            get => (string)GetValue(LineTitleProperty);
            set => SetValue(LineTitleProperty, value);
        }
        /// <summary>
        /// 称重标题
        /// </summary>
        public static readonly DependencyProperty ScaleTitleProperty = DependencyProperty.Register("ScaleTitle", typeof(string), typeof(ccAreaBucket), new UIPropertyMetadata(""));
        public string ScaleTitle
        {
            get => (string)GetValue(ScaleTitleProperty);
            set => SetValue(ScaleTitleProperty, value);
        }

        /// <summary>
        /// Runs once per type, before first use. Overriding DefaultStyleKey makes WPF look up the
        /// theme style keyed by typeof(ccAreaBucket). Without it the control would keep Control's
        /// key and not pick up its own template, so none of these properties would appear.
        /// </summary>
        static ccAreaBucket()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccAreaBucket), new FrameworkPropertyMetadata(typeof(ccAreaBucket)));
        }
    }
}
