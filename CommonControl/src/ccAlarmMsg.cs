/*
 * A templated WPF control shows one line of alarm text and scrolls it sideways when the text is
 * wider than its bar. A click on the body pauses or resumes the scroll. OnApplyTemplate looks up
 * the named parts and hooks SizeChanged on the text block and MouseDown on the body grid. Each
 * size change measures the text with FormattedText and compares it with the bar's ActualWidth. If
 * the text is wider, it builds and starts a repeating animation of the message panel's
 * RenderTransform.X; either way it flips the msgRolling and msgFixed visibilities. The two
 * handlers share the Flag field and p_Story.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
//模板部分是一组在ControlTemplate中预期的命名和类型化的模板元素

namespace CommonControl
{
    /// <summary>
    /// These are the named parts the template is expected to supply. OnApplyTemplate casts each
    /// lookup directly, so a missing part comes back as null, while an element with one of these
    /// names but another type throws InvalidCastException.
    /// </summary>
    [TemplatePart(Name = "PART_TXT", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Bar", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Story", Type = typeof(Storyboard))]  //故事版
    [TemplatePart(Name = "Message", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_GridBody", Type = typeof(Grid))]

    public class ccAlarmMsg : Control
    {
        /// <summary>
        /// These are identifiers for the public properties below; the static constructor assigns
        /// all of them and gives each its default value.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty;
        public static readonly DependencyProperty OutsideThicknessProperty;
        public static readonly DependencyProperty OutsideBrushProperty;
        public static readonly DependencyProperty InsideCornerRadiusProperty;
        public static readonly DependencyProperty InsideThicknessProperty;
        public static readonly DependencyProperty InsideBrushProperty;
        public static readonly DependencyProperty BackgroundRowProperty;
        public static readonly DependencyProperty ForegroundRowProperty;
        public static readonly DependencyProperty ContentNoProperty;
        public static readonly DependencyProperty SCWidthProperty;
        public static readonly DependencyProperty SCHeightProperty;
        public static readonly DependencyProperty msgRollingProperty;
        public static readonly DependencyProperty msgFixedProperty;
        public static readonly DependencyProperty FromStationProperty;
        public static readonly DependencyProperty WidthSpeedProperty;
        /// <summary>
        /// Registers each property with its default, then overrides DefaultStyleKey so WPF finds
        /// the control's default style by the ccAlarmMsg type instead of by Control.
        /// </summary>
        static ccAlarmMsg()
        {

            OutsideCornerRadiusProperty = DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccAlarmMsg), new UIPropertyMetadata(new CornerRadius(2)));
            OutsideThicknessProperty = DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccAlarmMsg), new UIPropertyMetadata(new Thickness(2)));
            OutsideBrushProperty = DependencyProperty.Register("OutsideBrush", typeof(Brush), typeof(ccAlarmMsg), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            InsideCornerRadiusProperty = DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccAlarmMsg), new UIPropertyMetadata(new CornerRadius(1)));
            InsideThicknessProperty = DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccAlarmMsg), new UIPropertyMetadata(new Thickness(1)));
            InsideBrushProperty = DependencyProperty.Register("InsideBrush", typeof(Brush), typeof(ccAlarmMsg), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(170, 170, 170))));
            BackgroundRowProperty = DependencyProperty.Register("BackgroundRow", typeof(Brush), typeof(ccAlarmMsg), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68, 77, 86))));
            ForegroundRowProperty = DependencyProperty.Register("ForegroundRow", typeof(Brush), typeof(ccAlarmMsg), new UIPropertyMetadata(new SolidColorBrush(Colors.White)));
            ContentNoProperty = DependencyProperty.Register("ContentNo", typeof(string), typeof(ccAlarmMsg), new UIPropertyMetadata(""));
            SCWidthProperty = DependencyProperty.Register("SCWidth", typeof(Double), typeof(ccAlarmMsg), new UIPropertyMetadata((double)100));
            SCHeightProperty = DependencyProperty.Register("SCHeight", typeof(Double), typeof(ccAlarmMsg), new UIPropertyMetadata((double)16));
            // Fixed mode is shown at start; the pair only swaps once a size change finds the text
            // wider than the bar.
            msgRollingProperty = DependencyProperty.Register("msgRolling", typeof(Visibility), typeof(ccAlarmMsg), new UIPropertyMetadata(Visibility.Collapsed));
            msgFixedProperty = DependencyProperty.Register("msgFixed", typeof(Visibility), typeof(ccAlarmMsg), new UIPropertyMetadata(Visibility.Visible));
            // This is the start X of each scroll cycle; with the default 1920 every cycle begins
            // at that offset and moves toward the end value computed in p_TXT_SizeChanged.
            FromStationProperty = DependencyProperty.Register("FromStation", typeof(double), typeof(ccAlarmMsg), new UIPropertyMetadata((double)1920));  //维持正常速度的情况下,X轴滚动站位的初始位置
            // This is the divisor that turns text width into cycle time, so 960 px of text at 96
            // gives a 10 s cycle. A value of 0 makes the quotient infinite, and
            // TimeSpan.FromSeconds then throws.
            WidthSpeedProperty = DependencyProperty.Register("WidthSpeed", typeof(int), typeof(ccAlarmMsg), new UIPropertyMetadata(96)); //文本滚动速度除数

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccAlarmMsg), new FrameworkPropertyMetadata(typeof(ccAlarmMsg)));

        }


        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)this.GetValue(OutsideCornerRadiusProperty); }
            set { this.SetValue(OutsideCornerRadiusProperty, value); }
        }
        public Thickness OutsideThickness
        {
            get { return (Thickness)this.GetValue(OutsideThicknessProperty); }
            set { this.SetValue(OutsideThicknessProperty, value); }
        }
        public Brush OutsideBrush
        {
            get { return (Brush)this.GetValue(OutsideBrushProperty); }
            set { this.SetValue(OutsideBrushProperty, value); }
        }


        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)this.GetValue(InsideCornerRadiusProperty); }
            set { this.SetValue(InsideCornerRadiusProperty, value); }
        }
        public Thickness InsideThickness
        {
            get { return (Thickness)this.GetValue(InsideThicknessProperty); }
            set { this.SetValue(InsideThicknessProperty, value); }
        }
        public Brush InsideBrush
        {
            get { return (Brush)this.GetValue(InsideBrushProperty); }
            set { this.SetValue(InsideBrushProperty, value); }
        }


        public Brush BackgroundRow
        {
            get { return (Brush)this.GetValue(BackgroundRowProperty); }
            set { this.SetValue(BackgroundRowProperty, value); }
        }
        public Brush ForegroundRow
        {
            get { return (Brush)this.GetValue(ForegroundRowProperty); }
            set { this.SetValue(ForegroundRowProperty, value); }
        }
        public string ContentNo
        {
            get { return (string)this.GetValue(ContentNoProperty); }
            set { this.SetValue(ContentNoProperty, value); }
        }
        public Double SCWidth
        {
            get { return (double)this.GetValue(SCWidthProperty); }
            set { this.SetValue(SCWidthProperty, value); }
        }
        public Double SCHeight
        {
            get { return (double)this.GetValue(SCHeightProperty); }
            set { this.SetValue(SCHeightProperty, value); }
        }

        /// <summary>
        /// p_TXT_SizeChanged sets msgRolling and msgFixed as an opposite pair; setting one by hand
        /// leaves the other unchanged until the next size change.
        /// </summary>
        public Visibility msgRolling
        {
            get { return (Visibility)this.GetValue(msgRollingProperty); }
            set { this.SetValue(msgRollingProperty, value); }
        }
        public Visibility msgFixed
        {
            get { return (Visibility)this.GetValue(msgFixedProperty); }
            set { this.SetValue(msgFixedProperty, value); }
        }
        public  double FromStation
        {
            get { return (double)this.GetValue(FromStationProperty); }
            set { this.SetValue(FromStationProperty, value); }
        }
        public int WidthSpeed
        {
            get { return (int)this.GetValue(WidthSpeedProperty); }
            set { this.SetValue(WidthSpeedProperty, value); }
        }


        /// <summary>
        /// OnApplyTemplate caches these template parts; p_Story may later be replaced by the
        /// storyboard that p_TXT_SizeChanged builds.
        /// </summary>
        private System.Windows.Controls.TextBlock p_TXT;
        private System.Windows.Controls.Grid p_Bar;
        private System.Windows.Media.Animation.Storyboard p_Story;
        private System.Windows.Controls.StackPanel p_Message;
        private System.Windows.Controls.Grid p_GridBody;

     

        /// <summary>
        /// Calls the base first, then caches the parts and attaches handlers only to parts that
        /// exist, so a template without PART_TXT never measures its text and one without
        /// PART_GridBody ignores clicks. The catch rethrows the exception unchanged.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();


            try
            {
                p_TXT = (System.Windows.Controls.TextBlock)GetTemplateChild("PART_TXT");
                p_Bar = (System.Windows.Controls.Grid)GetTemplateChild("PART_Bar");
                p_Story = (System.Windows.Media.Animation.Storyboard)GetTemplateChild("PART_Story");
                p_Message = (System.Windows.Controls.StackPanel)GetTemplateChild("Message");
                p_GridBody = (System.Windows.Controls.Grid)GetTemplateChild("PART_GridBody");

                if (p_TXT != null)
                {
                    p_TXT.SizeChanged += new SizeChangedEventHandler(p_TXT_SizeChanged);
                }

                if (p_GridBody != null)
                {
                    p_GridBody.MouseDown += new MouseButtonEventHandler(p_GridBody_MouseDown);
                }
            }

            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This is true while a click has paused the storyboard; it starts false so the first click
        /// pauses and the next one resumes.
        /// </summary>
        bool Flag = false;
        void p_GridBody_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // With no PART_Story in the template and no overflowing text yet, there is no
                // storyboard and the click does nothing.
                if (p_Story == null) return;

                if (Flag)
                {
                    p_Story.Resume();   //对暂停的storyboard的恢复提供支持
                    Flag = false;
                }
                else
                {
                    p_Story.Pause();//对运行中storyboard的暂停提供支持
                    Flag = true;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        //文本尺寸改变事件
        void p_TXT_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            try
            {
                // Builds a typeface from the text block's own font settings so the measured width
                // matches what it renders. FormattedText gets no maximum width, so long text is
                // not wrapped and Text.Width is its full length.
                Typeface Tf = new Typeface(p_TXT.FontFamily, p_TXT.FontStyle, p_TXT.FontWeight, p_TXT.FontStretch);
                FormattedText Text = new FormattedText(p_TXT.Text, System.Threading.Thread.CurrentThread.CurrentCulture , p_TXT.FlowDirection, Tf, p_TXT.FontSize, p_TXT.Foreground);


                // Without PART_Bar there is nothing to compare against, so neither the animation
                // nor the visibilities change.
                if (p_Bar != null)
                {
                    //文本宽度>容器宽度 --滚动文字
                    if (Text.Width > p_Bar.ActualWidth)
                    {
                        // Duration in seconds is text width over WidthSpeed, e.g. 1920 px / 96 =
                        // 20 s. The distance moved is FromStation minus the end value, so the
                        // actual speed also depends on FromStation and the bar width.
                        double TimerIC = Text.Width / WidthSpeed;
                        // A new storyboard is built on every overflowing size change and stored in
                        // p_Story, so the click handler pauses and resumes the latest one.
                        p_Story = new Storyboard();
                        DoubleAnimation MessageStoryX = new DoubleAnimation();
                        MessageStoryX.From = FromStation;   //指定动画开始位置
                        //指定动画结束位置
                        MessageStoryX.To = p_Bar.ActualWidth - Text.Width - 50;
                        MessageStoryX.RepeatBehavior = RepeatBehavior.Forever;    //“.”后面的 “RepeatBehavior.Forever”重复设定“永远”
                        MessageStoryX.Duration = new Duration(TimeSpan.FromSeconds(TimerIC));//画面持续的时间 和TimerIC关联
                        Storyboard.SetTarget(MessageStoryX, p_Message);      //指定故事板动画的目标Story
                        // The path needs the Message panel to carry a RenderTransform with an X
                        // property, such as a TranslateTransform set in the template.
                        Storyboard.SetTargetProperty(MessageStoryX, new PropertyPath("RenderTransform.X"));   //要图形化或动画化（即 Freezable）的属性的路径，该属性在 Target 中设置。
                        p_Story.Children.Add(MessageStoryX);
                        p_Story.Begin();

                        // Switches the template to its rolling presentation; the else branch sets
                        // the opposite pair.
                        msgFixed = Visibility.Collapsed;
                        msgRolling = Visibility.Visible;
                    }
                    else
                    {
                        msgRolling = Visibility.Collapsed;
                        msgFixed = Visibility.Visible;
                    }

                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
