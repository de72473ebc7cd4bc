/*
 * Defines a WPF control with no markup of its own that shows a storage tank. It holds text for
 * tank, material, stock, barrel type and channel, a lock indicator's visibility and an unlock
 * flag, and a low-level flag with its alarm brush. It also holds border, corner, row-width and
 * row-background values for styling. Everything lives in dependency properties that callers or
 * bindings set and that the template of the style keyed to this type reads; nothing is derived
 * from one value to another.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;


namespace CommonControl
{
    /// <summary>
    /// These attributes only describe, for designers and tools, the named Grid parts a template is
    /// expected to contain. They add no runtime check by themselves.
    /// </summary>
    [TemplatePart(Name = "PART_BucketTitle", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_BucketType", Type = typeof(Grid))]
    public class ccFTank : System.Windows.Controls.Control
    {

        /// <summary>
        /// The outer frame has zero corner radius and zero thickness by default, so when used as a
        /// border nothing shows until a thickness is set. The black default brush is one instance
        /// shared as the default by every tank.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty = DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccFTank), new UIPropertyMetadata(new CornerRadius(0)));
        public static readonly DependencyProperty OutsideThicknessProperty = DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccFTank), new UIPropertyMetadata(new Thickness(0)));
        public static readonly DependencyProperty OutsideBrushProperty = DependencyProperty.Register("OutsideBrush", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// The inner frame properties mirror the outer ones, so a template can draw two nested
        /// frames. Only the inner brush default differs: an RGB value fixed when the type loads.
        /// </summary>
        public static readonly DependencyProperty InsideCornerRadiusProperty = DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccFTank), new UIPropertyMetadata(new CornerRadius(0)));
        public static readonly DependencyProperty InsideThicknessProperty = DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccFTank), new UIPropertyMetadata(new Thickness(0)));
        public static readonly DependencyProperty InsideBrushProperty = DependencyProperty.Register("InsideBrush", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(170, 170, 170))));

        /// <summary>
        /// A default value must match the registered type exactly. The literals 1.0 and 0.0 are
        /// doubles; writing 1 or 0 would box an int, make Register throw, and make the type
        /// initializer fail on first use of ccFTank.
        /// </summary>
        public static readonly DependencyProperty RowLineWidthProperty = DependencyProperty.Register("RowLineWidth", typeof(double), typeof(ccFTank), new UIPropertyMetadata(1.0));
        /// <summary>
        /// RowLineWidth3 and RowContentWidth4 start at zero, so anything sized by them has no width
        /// until a style or caller sets a positive value.
        /// </summary>
        public static readonly DependencyProperty RowLineWidth3Property = DependencyProperty.Register("RowLineWidth3", typeof(double), typeof(ccFTank), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty RowContentWidth4Property = DependencyProperty.Register("RowContentWidth4", typeof(double), typeof(ccFTank), new UIPropertyMetadata(0.0));
        /// <summary>
        /// Four separate row backgrounds let each row be tinted on its own. The last three share
        /// the same RGB default but are distinct brush objects, so replacing one leaves the others
        /// unchanged.
        /// </summary>
        public static readonly DependencyProperty BackgroundRowProperty = DependencyProperty.Register("BackgroundRow", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68, 77, 86))));
        public static readonly DependencyProperty BackgroundRow2Property = DependencyProperty.Register("BackgroundRow2", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));
        public static readonly DependencyProperty BackgroundRow3Property = DependencyProperty.Register("BackgroundRow3", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));
        public static readonly DependencyProperty BackgroundRow4Property = DependencyProperty.Register("BackgroundRow4", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));
        /// <summary>
        /// Defaults to 60.0. No validation callback is registered, so any double, including a
        /// negative value or NaN, is stored as given.
        /// </summary>
        public static readonly DependencyProperty ViewContentWidthProperty = DependencyProperty.Register("ViewContentWidth", typeof(double), typeof(ccFTank), new UIPropertyMetadata(60.0));
        public static readonly DependencyProperty TankNoProperty = DependencyProperty.Register("TankNo", typeof(string), typeof(ccFTank), new UIPropertyMetadata(""));
        /// <summary>
        /// Registered under the same name as the row control's MaterialNo, but each owner type gets
        /// its own property, so the two never share values or metadata.
        /// </summary>
        public static readonly DependencyProperty MaterialNoProperty = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccFTank), new UIPropertyMetadata(""));
        /// <summary>
        /// Stock is text, so the control cannot compare it with any threshold. The low-level state
        /// arrives separately through LowLevel and is never derived from this value.
        /// </summary>
        public static readonly DependencyProperty MaterialStockProperty = DependencyProperty.Register("MaterialStock", typeof(string), typeof(ccFTank), new UIPropertyMetadata(""));
        public static readonly DependencyProperty BarrelTypeProperty = DependencyProperty.Register("BarrelType", typeof(string), typeof(ccFTank), new UIPropertyMetadata(""));
        public static readonly DependencyProperty ChannelNoProperty = DependencyProperty.Register("ChannelNo", typeof(string), typeof(ccFTank), new UIPropertyMetadata(""));
        /// <summary>
        /// Typed as Visibility rather than bool, so callers pass Visible, Hidden or Collapsed
        /// directly. The Collapsed default hides the lock indicator and frees its layout space,
        /// whereas Hidden would keep that space.
        /// </summary>
        public static readonly DependencyProperty ShowBucketLockProperty = DependencyProperty.Register("ShowBucketLock", typeof(Visibility), typeof(ccFTank), new UIPropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Independent of ShowBucketLock. The flag can change while the indicator is collapsed, and
        /// nothing here keeps the two in step.
        /// </summary>
        public static readonly DependencyProperty BucketUnLockProperty = DependencyProperty.Register("BucketUnLock", typeof(bool), typeof(ccFTank), new UIPropertyMetadata(false));
        /// <summary>
        /// The alarm brush defaults to red and is kept separate from LowLevel, so the alarm color
        /// can be restyled without touching the flag.
        /// </summary>
        public static readonly DependencyProperty LowLevelBrushProperty = DependencyProperty.Register("LowLevelBrush", typeof(Brush), typeof(ccFTank), new UIPropertyMetadata(new SolidColorBrush(Colors.Red)));
        /// <summary>
        /// Defaults to false, so a new tank shows no alarm until a caller sets it. As a bool
        /// dependency property it can drive a template trigger.
        /// </summary>
        public static readonly DependencyProperty LowLevelProperty = DependencyProperty.Register("LowLevel", typeof(bool), typeof(ccFTank), new UIPropertyMetadata(false));

        /// <summary>
        /// Runs once per type and keys the default style lookup to ccFTank, so WPF applies the
        /// tank's theme style instead of plain Control's, which has no template.
        /// </summary>
        static ccFTank()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccFTank), new FrameworkPropertyMetadata(typeof(ccFTank)));
        }

        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set { SetValue(OutsideCornerRadiusProperty, value); }
        }

        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set { SetValue(OutsideThicknessProperty, value); }
        }

        public Brush OutsideBrush
        {
            get { return (Brush)GetValue(OutsideBrushProperty); }
            set { SetValue(OutsideBrushProperty, value); }
        }

        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set { SetValue(InsideCornerRadiusProperty, value); }
        }

        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set { SetValue(InsideThicknessProperty, value); }
        }

        public Brush InsideBrush
        {
            get { return (Brush)GetValue(InsideBrushProperty); }
            set { SetValue(InsideBrushProperty, value); }
        }

        public double RowLineWidth
        {
            get { return (double)GetValue(RowLineWidthProperty); }
            set { SetValue(RowLineWidthProperty, value); }
        }

        public double RowLineWidth3
        {
            get { return (double)GetValue(RowLineWidth3Property); }
            set { SetValue(RowLineWidth3Property, value); }
        }

        public double RowContentWidth4
        {
            get { return (double)GetValue(RowContentWidth4Property); }
            set { SetValue(RowContentWidth4Property, value); }
        }

        public Brush BackgroundRow
        {
            get { return (Brush)GetValue(BackgroundRowProperty); }
            set { SetValue(BackgroundRowProperty, value); }
        }

        public Brush BackgroundRow2
        {
            get { return (Brush)GetValue(BackgroundRow2Property); }
            set { SetValue(BackgroundRow2Property, value); }
        }

        public Brush BackgroundRow3
        {
            get { return (Brush)GetValue(BackgroundRow3Property); }
            set { SetValue(BackgroundRow3Property, value); }
        }

        public Brush BackgroundRow4
        {
            get { return (Brush)GetValue(BackgroundRow4Property); }
            set { SetValue(BackgroundRow4Property, value); }
        }

        public double ViewContentWidth
        {
            get { return (double)GetValue(ViewContentWidthProperty); }
            set { SetValue(ViewContentWidthProperty, value); }
        }

        public string TankNo
        {
            get { return (string)GetValue(TankNoProperty); }
            set { SetValue(TankNoProperty, value); }
        }

        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public string MaterialStock
        {
            get { return (string)GetValue(MaterialStockProperty); }
            set { SetValue(MaterialStockProperty, value); }
        }

        public string BarrelType
        {
            get { return (string)GetValue(BarrelTypeProperty); }
            set { SetValue(BarrelTypeProperty, value); }
        }

        public string ChannelNo
        {
            get { return (string)GetValue(ChannelNoProperty); }
            set { SetValue(ChannelNoProperty, value); }
        }

        public Visibility ShowBucketLock
        {
            get { return (Visibility)GetValue(ShowBucketLockProperty); }
            set { SetValue(ShowBucketLockProperty, value); }
        }

        public bool BucketUnLock
        {
            get { return (bool)GetValue(BucketUnLockProperty); }
            set { SetValue(BucketUnLockProperty, value); }
        }

        public Brush LowLevelBrush
        {
            get { return (Brush)GetValue(LowLevelBrushProperty); }
            set { SetValue(LowLevelBrushProperty, value); }
        }

        public bool LowLevel
        {
            get { return (bool)GetValue(LowLevelProperty); }
            set { SetValue(LowLevelProperty, value); }
        }
    }
}
