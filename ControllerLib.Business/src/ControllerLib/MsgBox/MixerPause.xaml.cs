using System.ComponentModel;
using System.Windows;

namespace ControllerLib.MsgBox
{
    /// <summary>
    /// 密炼机工艺暂停窗口：继续、跳过或取消当前工艺，订阅者接受后隐藏（窗口可反复 Show）
    /// </summary>
    public partial class MixerPause : Window
    {
        public delegate bool WindowEventArgs(object EventArgs);

        public event WindowEventArgs ProcessContinue;
        public event WindowEventArgs ProcessSkip;
        public event WindowEventArgs ProcessCancel;

        public MixerPause()
        {
            InitializeComponent();
        }

        private void Raise(WindowEventArgs handler)
        {
            if (handler != null && handler(null)) Hide();
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e) { Raise(ProcessContinue); }

        private void btnSkip_Click(object sender, RoutedEventArgs e) { Raise(ProcessSkip); }

        private void btnCancel_Click(object sender, RoutedEventArgs e) { Raise(ProcessCancel); }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
