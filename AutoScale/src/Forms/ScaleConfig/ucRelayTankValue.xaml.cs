/*
 * Shows three relay tank scale readings. The array passed to the constructor is kept, and once the
 * control has loaded it becomes the data context of the grid holding the three text blocks.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// ucRelayTankValue.xaml 的交互逻辑
    /// </summary>
    public partial class ucRelayTankValue : UserControl
    {
        /// <summary>
        /// 继电器识别结果
        /// </summary>
        protected RealValueNotify[] realValueNotifies { get; set; }

        public ucRelayTankValue(RealValueNotify[] realValueNotifies)
        {
            InitializeComponent();

            this.realValueNotifies = realValueNotifies;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RelayScaleValueGrid.DataContext = realValueNotifies;
        }
    }
}
