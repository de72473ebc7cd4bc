/*
 * Declares a templated control holding a true/false state and two bitmaps, one for run and one for
 * stop. The control draws nothing itself; any use of these values comes from the style selected in
 * its static constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    public class ccArrow : Control
    {
        /// <summary>
        /// 箭头状态(真,假)
        /// </summary>
        public static readonly DependencyProperty ArrowValueProperty = DependencyProperty.Register("ArrowValue", typeof(bool), typeof(ccArrow), new UIPropertyMetadata(false));
        public bool ArrowValue
        {
            get { return (bool)GetValue(ArrowValueProperty); }
            set { SetValue(ArrowValueProperty, value); }
        }
        /// <summary>
        /// 运行图片
        /// </summary>
        public static readonly DependencyProperty RunImageProperty = DependencyProperty.Register("RunImage", typeof(BitmapSource), typeof(ccArrow), new UIPropertyMetadata(null));
        public BitmapSource RunImage
        {
            get { return (BitmapSource)GetValue(RunImageProperty); }
            set { SetValue(RunImageProperty, value); }
        }
        /// <summary>
        /// 停止图片
        /// </summary>
        public static readonly DependencyProperty StopImageProperty = DependencyProperty.Register("StopImage", typeof(BitmapSource), typeof(ccArrow), new UIPropertyMetadata(null));
        public BitmapSource StopImage
        {
            get { return (BitmapSource)GetValue(StopImageProperty); }
            set { SetValue(StopImageProperty, value); }
        }

        static ccArrow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccArrow), new FrameworkPropertyMetadata(typeof(ccArrow)));
        }

    }
}
