/*
 * Shows a message window that closes itself after a countdown. The three-argument constructor
 * fills the title and text at once, and the load handler does the same for either constructor;
 * both start the countdown. The countdown runs on a task that updates the close button through the
 * dispatcher. At the end it closes the window, unless the close button has set isClose first.
 */
using Common;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControllerLib.MsgBox
{
    /// <summary>
    /// WMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class WMsgBox : Window
    {
        /// <summary>
        /// 弹出窗口的标题
        /// </summary>
        private string MsgTitle = string.Empty;
        /// <summary>
        /// 弹出窗口内容
        /// </summary>
        private string MsgContent = string.Empty;
        /// <summary>
        /// 是否弹出报警窗口
        /// </summary>
        private bool isAlarm = false;
        /// <summary>
        /// Cleared when a countdown starts and set when the close button is pressed; the countdown
        /// task checks it once a second to stop early.
        /// </summary>
        private bool isClose = true;
        public WMsgBox(string msgTitle, string msgContent)
        {
            InitializeComponent();
            this.MsgTitle = msgTitle;
            this.MsgContent = msgContent;
        }
        public WMsgBox(string msgTitle, string msgContent,bool isAlarm)
        {
            InitializeComponent();
            this.MsgTitle = msgTitle;
            this.MsgContent = msgContent;
            this.isAlarm = isAlarm;
            try
            {
                this.Title = this.MsgTitle;
                this.tbMsg.Text = this.MsgContent;
                if (isAlarm==true) { this.tbMsg.Foreground = new SolidColorBrush(Colors.Red); }
                this.FunctionClose();
            }
            catch (Exception ex)
            {
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = this.MsgTitle;
                this.tbMsg.Text = this.MsgContent;
                if (isAlarm == true) { this.tbMsg.Foreground = new SolidColorBrush(Colors.Red); }
                this.FunctionClose();
            }
            catch (Exception ex)
            {
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting isClose first makes a running countdown return at its next check instead
                // of closing the window again.
                isClose = true;
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 倒计时关闭窗口
        /// </summary>
        private void FunctionClose()
        {
            try
            {
                isClose = false;
                Task closeTask = new Task(() =>
                {
                    try
                    {
                        int Time = 5;
                        // Time starts at 5 and the loop runs while Time is zero or more. The
                        // button therefore shows Close(5) down to Close(0) over about six seconds
                        // before the window closes.
                        while (Time * 1000 >= 0)
                        {
                            if (isClose == true) { return; }
                            // The button belongs to the UI thread, so its content is set through
                            // Dispatcher.Invoke from this task.
                            this.btnClose.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    this.btnClose.Content = "Close(" + Time.ToString() + ")";
                                }
                                catch (Exception ex)
                                { }
                            }));
                            Thread.Sleep(1000);
                            Time -= 1;
                        }
                        // Reaching here means isClose stayed false through every check, so the
                        // window is closed on the UI thread.
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                this.Close();
                            }
                            catch (Exception ex)
                            { }
                        }));
                    }
                    catch   {}
                });
                closeTask.Start();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
