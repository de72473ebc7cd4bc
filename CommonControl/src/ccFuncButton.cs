/*
 * Hosts four clickable images and maps each one to a value of FuncButtonEnum: releasing the left
 * button over PART_Reset, PART_ZhongZhi, PART_ChaDan or PART_AM raises ccClick with Reset,
 * ZhongZhi, ChaDan or AM. OnApplyTemplate fills in the part references, so no click is reported
 * before it has run. The bitmap properties and the AM flag have no change callbacks and no code
 * here reads them, so they affect the display only through whatever the default style binds to
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace CommonControl
{
    [TemplatePart(Name = "PART_Reset", Type = typeof(Image))]
    [TemplatePart(Name = "PART_ZhongZhi", Type = typeof(Image))]
    [TemplatePart(Name = "PART_ChaDan", Type = typeof(Image))]
    [TemplatePart(Name = "PART_AM", Type = typeof(Image))]
    public class ccFuncButton : Control
    {
        /// <summary>
        /// Subscribers receive which part was clicked rather than the sender, so one handler can
        /// serve all four images.
        /// </summary>
        public delegate void OnClickEventArgs(FuncButtonEnum FuncButton);

        //声明点击事件
        public event OnClickEventArgs ccClick;

        //部件
        private Image p_Reset { get; set; }
        private Image p_ZhongZhi { get; set; }
        private Image p_ChaDan { get; set; }
        private Image p_AM { get; set; }
        
        /// <summary>
        /// Defaults to false. Clicking PART_AM reports FuncButtonEnum.AM whatever this holds, and
        /// the click does not change it.
        /// </summary>
        public static readonly DependencyProperty AMProperty
            = DependencyProperty.Register("AM", typeof(bool), typeof(ccFuncButton),
            new UIPropertyMetadata(false));

        public bool AM
        {
            get { return (bool)GetValue(AMProperty); }
            set { SetValue(AMProperty, value); }
        }


        public static readonly DependencyProperty ResetImageProperty
            = DependencyProperty.Register("ResetImage", typeof(BitmapImage), typeof(ccFuncButton),
            new UIPropertyMetadata(null));

        public BitmapImage ResetImage
        {
            get { return (BitmapImage)GetValue(ResetImageProperty); }
            set { SetValue(ResetImageProperty, value); }
        }

        public static readonly DependencyProperty ZhongZhiProperty
            = DependencyProperty.Register("ZhongZhi", typeof(BitmapImage), typeof(ccFuncButton),
            new UIPropertyMetadata(null));

        public BitmapImage ZhongZhi
        {
            get { return (BitmapImage)GetValue(ZhongZhiProperty); }
            set { SetValue(ZhongZhiProperty, value); }
        }

        public static readonly DependencyProperty ChaDanProperty
            = DependencyProperty.Register("ChaDan", typeof(BitmapImage), typeof(ccFuncButton),
            new UIPropertyMetadata(null));

        public BitmapImage ChaDan
        {
            get { return (BitmapImage)GetValue(ChaDanProperty); }
            set { SetValue(ChaDanProperty, value); }
        }

        /// <summary>
        /// Nothing in this class chooses between AUTO and MANUAL or ties either of them to the AM
        /// flag; any such choice is made in the style.
        /// </summary>
        public static readonly DependencyProperty AUTOProperty
            = DependencyProperty.Register("AUTO", typeof(BitmapImage), typeof(ccFuncButton),
            new UIPropertyMetadata(null));

        public BitmapImage AUTO
        {
            get { return (BitmapImage)GetValue(AUTOProperty); }
            set { SetValue(AUTOProperty, value); }
        }

        public static readonly DependencyProperty MANUALProperty
            = DependencyProperty.Register("MANUAL", typeof(BitmapImage), typeof(ccFuncButton),
            new UIPropertyMetadata(null));

        public BitmapImage MANUAL
        {
            get { return (BitmapImage)GetValue(MANUALProperty); }
            set { SetValue(MANUALProperty, value); }
        }

        static ccFuncButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccFuncButton),
            new FrameworkPropertyMetadata(typeof(ccFuncButton)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // An exception anywhere in this block is swallowed, so parts wired before it keep
            // working and parts after it stay silent.
            try
            {
                p_Reset = this.GetTemplateChild("PART_Reset") as Image;
                p_ZhongZhi= this.GetTemplateChild("PART_ZhongZhi") as Image;
                p_ChaDan = this.GetTemplateChild("PART_ChaDan") as Image;
                p_AM = this.GetTemplateChild("PART_AM") as Image;
                // Each part is checked on its own, so a template that leaves some out still
                // reports clicks for the rest. A part that is absent or is not an Image comes back
                // null from the as cast and is skipped.
                if(p_Reset!=null)
                {
                    // The handler runs on button up rather than down. The value reported therefore
                    // belongs to the image under the pointer when the button is released, which
                    // may not be the one that was pressed.
                    p_Reset.MouseLeftButtonUp += new MouseButtonEventHandler(P_Reset_MouseLeftButtonUp);
                }
                if(p_ZhongZhi!=null)
                {
                    p_ZhongZhi.MouseLeftButtonUp += new MouseButtonEventHandler(P_ZhongZhi_MouseLeftButtonUp);
                }
                if (p_ChaDan != null)
                {
                    p_ChaDan.MouseLeftButtonUp += new MouseButtonEventHandler(P_ChaDan_MouseLeftButtonUp);
                }
                if(p_AM!=null)
                {
                    p_AM.MouseLeftButtonUp += new MouseButtonEventHandler(P_AM_MouseLeftButtonUp);
                }
            }
            catch (Exception)
            {

            }
        }

        private void P_AM_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ccClick?.Invoke(FuncButtonEnum.AM);
        }

        private void P_ChaDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ccClick?.Invoke(FuncButtonEnum.ChaDan);
        }

        private void P_ZhongZhi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ccClick?.Invoke(FuncButtonEnum.ZhongZhi);
        }

        private void P_Reset_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ccClick?.Invoke(FuncButtonEnum.Reset);
        }
    }
}
