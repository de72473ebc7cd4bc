/*
 * A WPF control whose only state is three image dependency properties, AbsorbState, HighLevel and
 * LowLevel, each defaulting to null. It has no events or template parts, and OnApplyTemplate only
 * calls the base. How the images appear is therefore decided entirely by the default style that
 * the static constructor selects.
 */
namespace CommonControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    /// <summary>
    /// ccHopperDiagram - 氤壺示意圖
    /// </summary>
    public class ccHopperDiagram : Control
    {
        /// <summary>
        /// This shares its name with ccHopper's bool AbsorbState but is typed BitmapImage, so
        /// assigning a bool through the wrapper does not compile.
        /// </summary>
        public static readonly DependencyProperty AbsorbStateProperty = DependencyProperty.Register(
         "AbsorbState", typeof(BitmapImage), typeof(ccHopperDiagram), new UIPropertyMetadata(null));

        public BitmapImage AbsorbState
        {
            get { return (BitmapImage)this.GetValue(AbsorbStateProperty); }
            set { this.SetValue(AbsorbStateProperty, value); }
        }
        public static readonly DependencyProperty HighLevelProperty = DependencyProperty.Register(
     "HighLevel", typeof(BitmapImage), typeof(ccHopperDiagram), new UIPropertyMetadata(null));

        public BitmapImage HighLevel
        {
            get { return (BitmapImage)this.GetValue(HighLevelProperty); }
            set { this.SetValue(HighLevelProperty, value); }
        }
        public static readonly DependencyProperty LowLevelProperty = DependencyProperty.Register(
  "LowLevel", typeof(BitmapImage), typeof(ccHopperDiagram), new UIPropertyMetadata(null));

        public BitmapImage LowLevel
        {
            get { return (BitmapImage)this.GetValue(LowLevelProperty); }
            set { this.SetValue(LowLevelProperty, value); }
        }

        static ccHopperDiagram()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccHopperDiagram),
                                                     new FrameworkPropertyMetadata(typeof(ccHopperDiagram)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

        }
    }
}
