/*
 * Defines a templated WPF control for a bucket tile that reports left clicks back to its owner.
 * Its look is driven entirely by dependency properties that a theme style binds to. The static
 * constructor points the control at its type-keyed default style. OnApplyTemplate then finds the
 * grid named PART_GridSetting in that template and hooks its MouseLeftButtonDown. A press on that
 * grid raises ccClick with the current BucketNo and Handle, which both default to 0, so callers
 * set them before the user can click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace CommonControl
{

    /// <summary>
    /// The attribute only declares to tools and style authors that the template should contain a
    /// Grid named PART_GridSetting. The class finds that part by name in OnApplyTemplate, and a
    /// template without it still renders but never raises ccClick.
    /// </summary>
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(Grid))]     //盛料桶

    public class ccSuctionBucket: System.Windows.Controls.Control
    {
        /// <summary>
        /// Integer exposed for binding, defaulting to 0; unlike Handle it is not passed with
        /// ccClick.
        /// </summary>
        public static readonly DependencyProperty ClientHandleProperty =
                                     DependencyProperty.Register("ClientHandle",
                                     typeof(int), typeof(ccSuctionBucket),
                                     new UIPropertyMetadata(0));

        /// <summary>
        /// The Outside properties default to square corners, zero thickness and a black brush, so a
        /// border drawn from them shows no outline until OutsideThickness is set.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty =
                                     DependencyProperty.Register("OutsideCornerRadius",typeof(CornerRadius),typeof(ccSuctionBucket),
                                     new UIPropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty OutsideThicknessProperty =
                                       DependencyProperty.Register("OutsideThickness",typeof(Thickness),typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(new Thickness(0)));

        /// <summary>
        /// The default brush object is created once when the metadata is registered, so every
        /// instance that leaves OutsideBrush unset shares that same brush.
        /// </summary>
        public static readonly DependencyProperty OutsideBrushProperty =
                                     DependencyProperty.Register("OutsideBrush",typeof(Brush),typeof(ccSuctionBucket),
                                     new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// The Inside properties mirror the Outside ones: square corners and zero thickness by
        /// default, with their own brush.
        /// </summary>
        public static readonly DependencyProperty InsideCornerRadiusProperty =
                                    DependencyProperty.Register("InsideCornerRadius",typeof(CornerRadius),typeof(ccSuctionBucket),
                                    new UIPropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty InsideThicknessProperty =
                                       DependencyProperty.Register("InsideThickness",typeof(Thickness),typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(new Thickness(0)));

        /// <summary>
        /// The default inside brush is RGB 170,170,170, a mid grey, and it is shared by every
        /// instance that does not set its own.
        /// </summary>
        public static readonly DependencyProperty InsideBrushProperty =
                                    DependencyProperty.Register("InsideBrush",typeof(Brush),typeof(ccSuctionBucket),
                                    new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(170, 170, 170))));

        /// <summary>
        /// BackgroundRow defaults to RGB 68,77,86, while BackgroundRow2 and BackgroundRow3 both
        /// default to RGB 43,52,61, so the second and third look identical until one of them is
        /// set.
        /// </summary>
        public static readonly DependencyProperty BackgroundRowProperty =
                                  DependencyProperty.Register("BackgroundRow",typeof(Brush),typeof(ccSuctionBucket),
                                  new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68, 77, 86))));

       public static readonly DependencyProperty BackgroundRow2Property =
                                  DependencyProperty.Register("BackgroundRow2",typeof(Brush),typeof(ccSuctionBucket),
                                  new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));

       public static readonly DependencyProperty BackgroundRow3Property =
                                 DependencyProperty.Register("BackgroundRow3",typeof(Brush),typeof(ccSuctionBucket),
                                 new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));

       /// <summary>
       /// TitleNo is a string that defaults to empty and is independent of the integer BucketNo;
       /// setting one does not update the other.
       /// </summary>
       public static readonly DependencyProperty TitleNoProperty =
                         DependencyProperty.Register("TitleNo",typeof(string),typeof(ccSuctionBucket),new UIPropertyMetadata( ""));

        public static readonly DependencyProperty SettingFlagProperty =
                         DependencyProperty.Register("SettingFlag", 
                         typeof(bool), typeof(ccSuctionBucket),
                         new UIPropertyMetadata(false));

        /// <summary>
        /// BucketNo and Handle are read from the property system at click time rather than cached,
        /// so changing them after the template is applied still changes what ccClick reports.
        /// </summary>
        public static readonly DependencyProperty BucketNoProperty =
                        DependencyProperty.Register("BucketNo", 
                        typeof(Int32), typeof(ccSuctionBucket),
                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty HandleProperty =
                       DependencyProperty.Register("Handle", 
                       typeof(int), typeof(ccSuctionBucket),
                       new UIPropertyMetadata(0));

        /// <summary>
        /// Both image properties default to null and are typed BitmapImage, so only that bitmap
        /// class, not any BitmapSource, can be assigned.
        /// </summary>
        public static readonly DependencyProperty True_ImageProperty =
                        DependencyProperty.Register("True_Image", 
                        typeof(BitmapImage), typeof(ccSuctionBucket),
                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty False_ImageProperty =
                        DependencyProperty.Register("False_Image", 
                        typeof(BitmapImage), typeof(ccSuctionBucket),
                       new UIPropertyMetadata(null));

        #region 事件
        /// <summary>
        /// 点击事件处理程序
        /// </summary>
        public delegate void OnClickEventArgs(int BucketNo,int Handle);

        /// <summary>
        /// 点击事件响应程序
        /// </summary>
        public event OnClickEventArgs ccClick;
        #endregion

        static ccSuctionBucket()
        {
            // Overriding DefaultStyleKey makes WPF look up the style keyed by this type in the
            // theme resources. Without a matching style the control has no template, so
            // PART_GridSetting is never found and clicks are never reported.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSuctionBucket), new FrameworkPropertyMetadata(typeof(ccSuctionBucket)));
        }

        #region 控件加载
        /// <summary>
        /// Holds the grid found in the current template; it stays null when the template has no
        /// element with that name.
        /// </summary>
        private Grid buttonGrid = null;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The direct cast throws if an element named PART_GridSetting exists but is not a
            // Grid. The empty catch absorbs that, so template application completes, just without
            // the click hookup.
            try
            {
                buttonGrid = (Grid)this.GetTemplateChild("PART_GridSetting");
                // GetTemplateChild returns null when no element has that name, so the subscription
                // is skipped instead of throwing.
                if (buttonGrid != null)
                {
                    buttonGrid.MouseLeftButtonDown += new MouseButtonEventHandler(buttonGrid_MouseLeftButtonDown);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Runs on the left button press, not the release, anywhere inside the grid unless a child
        /// marks the event handled first. It passes the values of the two properties at that
        /// moment.
        /// </summary>
        private void buttonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the click is ignored.
            if (ccClick != null)
            {
                ccClick(BucketNo,Handle);
            }
        }
        #endregion

        /// <summary>
        /// usercontrol窗口句柄
        /// </summary>
        public int ClientHandle
        {
            // The CLR wrappers only call GetValue and SetValue. XAML and bindings set the
            // dependency property directly and bypass these accessors, so logic added here would
            // not run for them.
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }

        /// <summary>
        /// 按钮四个角的角度
        /// </summary>
        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set { SetValue(OutsideCornerRadiusProperty, value); }
        }

        /// <summary>
        /// 按钮外边框厚度
        /// </summary>
        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set { SetValue(OutsideThicknessProperty, value); }
        }

        /// <summary>
        /// 按钮外边框颜色
        /// </summary>
        public Brush OutsideBrush
        {
            get { return (Brush)GetValue(OutsideBrushProperty); }
            set { SetValue(OutsideBrushProperty, value); }
        }

        /// <summary>
        /// 按钮内边框四个角的角度
        /// </summary>
        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set { SetValue(InsideCornerRadiusProperty, value); }
        }

        /// <summary>
        /// 按钮内边框厚度
        /// </summary>
        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set { SetValue(InsideThicknessProperty, value); }
        }

        /// <summary>
        /// 按钮内边框颜色
        /// </summary>
        public Brush InsideBrush
        {
            get { return (Brush)GetValue(InsideBrushProperty); }
            set { SetValue(InsideBrushProperty, value); }
        }

        /// <summary>
        /// 底层背景
        /// </summary>
        public Brush BackgroundRow
        {
            get { return (Brush)GetValue(BackgroundRowProperty); }
            set { SetValue(BackgroundRowProperty, value); }
        }

        /// <summary>
        /// 底层背景
        /// </summary>
        public Brush BackgroundRow2
        {
            get { return (Brush)GetValue(BackgroundRow2Property); }
            set { SetValue(BackgroundRow2Property, value); }
        }

        /// <summary>
        /// 底层背景
        /// </summary>
        public Brush BackgroundRow3
        {
            get { return (Brush)GetValue(BackgroundRow3Property); }
            set { SetValue(BackgroundRow3Property, value); }
        }

        /// <summary>
        /// 标题编号背景
        /// </summary>
        public string TitleNo
        {
            get { return (string)GetValue(TitleNoProperty); }
            set { SetValue(TitleNoProperty, value); }
        }
        /// <summary>
        /// 边框闪烁
        /// </summary>
        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }
        /// <summary>
        /// 桶号
        /// </summary>
        public Int32 BucketNo
        {
            get { return (Int32)GetValue(BucketNoProperty); }
            set { SetValue(BucketNoProperty, value); }
        }

        /// <summary>
        /// 句柄
        /// </summary>
        public int Handle
        {
            get { return (int)GetValue(HandleProperty); }
            set { SetValue(HandleProperty, value); }
        }
        /// <summary>
        /// 真图
        /// </summary>
        public BitmapImage True_Image
        {
            get { return (BitmapImage)GetValue(True_ImageProperty); }
            set { SetValue(True_ImageProperty, value); }
        }

        /// <summary>
        /// 假图
        /// </summary>
        public BitmapImage False_Image
        {
            get { return (BitmapImage)GetValue(False_ImageProperty); }
            set { SetValue(False_ImageProperty, value); }
        }
    }
}
