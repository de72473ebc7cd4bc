using System.ComponentModel;
using System.Windows;

namespace ControllerLib.MsgBox
{
    /// <summary>
    /// 手工录入条码窗口：确定时把条码交给订阅者，订阅者接受后清空并隐藏（窗口可反复 Show）
    /// </summary>
    public partial class ManualInputBarcode : Window
    {
        public delegate bool WindowEventArgs(string Barcode);

        /// <summary>
        /// 录入条码
        /// </summary>
        public event WindowEventArgs BarcodeReceived;

        public ManualInputBarcode()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string barcode = tbBarcode.Text.Trim();
            if (barcode.Length == 0 || BarcodeReceived == null || !BarcodeReceived(barcode)) return;
            tbBarcode.Clear();
            Hide();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
