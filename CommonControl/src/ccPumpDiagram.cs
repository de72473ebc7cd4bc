/*
 * Exposes three bitmaps, SuctionState, Pause and CoolPump, as dependency properties with null
 * defaults and no change callbacks, to be displayed by the default style. The control raises no
 * events and wires no template parts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace CommonControl
{
    public class ccPumpDiagram : Control
    {
        
        /// <summary>
        /// Typed BitmapImage, unlike the int SuctionState and bool Pause of ccPump, so values bound
        /// to a ccPump cannot feed these properties directly.
        /// </summary>
        public static readonly DependencyProperty SuctionStateProperty
            = DependencyProperty.Register("SuctionState", typeof(BitmapImage), typeof(ccPumpDiagram), new UIPropertyMetadata(null));

        public BitmapImage SuctionState
        {
            get { return (BitmapImage)GetValue(SuctionStateProperty); }
            set { SetValue(SuctionStateProperty, value); }
        }

        public static readonly DependencyProperty PauseProperty
            = DependencyProperty.Register("Pause", typeof(BitmapImage), typeof(ccPumpDiagram), new UIPropertyMetadata(null));

        public BitmapImage Pause
        {
            get { return (BitmapImage)GetValue(PauseProperty); }
            set { SetValue(PauseProperty, value); }
        }

        public static readonly DependencyProperty CoolPumpProperty
            = DependencyProperty.Register("CoolPump", typeof(BitmapImage), typeof(ccPumpDiagram), new UIPropertyMetadata(null));

        public BitmapImage CoolPump
        {
            get { return (BitmapImage)GetValue(CoolPumpProperty); }
            set { SetValue(CoolPumpProperty, value); }
        }

        static ccPumpDiagram()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPumpDiagram), new FrameworkPropertyMetadata(typeof(ccPumpDiagram)));
        }
        /// <summary>
        /// Only the base call does any work. The try block holds no statements, so nothing here
        /// depends on what the template contains.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
               
            }
            catch { }
        }
    }
}
