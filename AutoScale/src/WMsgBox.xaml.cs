/*
 * Shows a titled message, red in alarm mode, that closes itself after a countdown. Loaded applies
 * the stored text and starts a background task that relabels the close button each second and then
 * closes the window; isClose, shared with the button handler, stops that task after a manual
 * close.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoScale
{
    public partial class WMsgBox : Window
    {
        /// <summary>
        /// Held until Loaded, which writes them into the title and text block.
        /// </summary>
        string MsgTitle = string.Empty;
        string MsgContent = string.Empty;

        //是否弹出报警
        bool isAlarm = false;

        //是否关闭
        bool isClose = true;

        public WMsgBox(string msgTitle, string msgContent)
        {
            InitializeComponent();

            MsgTitle = msgTitle;
            MsgContent = msgContent;
        }

        /// <summary>
        /// The two-argument constructor leaves isAlarm false, so the text keeps its default color.
        /// </summary>
        public WMsgBox(string msgTitle, string msgContent, bool isAlarm)
        {
            InitializeComponent();

            MsgTitle = msgTitle;
            MsgContent = msgContent;
            this.isAlarm = isAlarm;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = MsgTitle;
                tbMsg.Text = MsgContent;
                if (isAlarm)
                {
                    tbMsg.Foreground = new SolidColorBrush(Colors.Red);
                }

                FunctionClose();
            }
            catch (Exception ex)
            {
            }
        }

        //关闭
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting isClose first makes the countdown task return at its next check instead
                // of closing the window again.
                isClose = true;
                this.Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 关闭窗体功能
        /// </summary>
        private void FunctionClose()
        {
            try
            {
                // Cleared before the task starts, otherwise its first check would see the initial
                // true and return at once.
                isClose = false;

                System.Threading.Tasks.Task t1 = new System.Threading.Tasks.Task(new Action(() =>
                {
                    try
                    {
                        int Time = 5;

                        // The test is just Time >= 0, so the label runs Close(5) down to Close(0),
                        // about six seconds, before closing.
                        while (Time * 1000 >= 0)
                        {
                            if (isClose) return;

                            // Invoke runs on the UI thread and waits, so the label shows Time
                            // before the decrement below.
                            this.btnClose.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    this.btnClose.Content = "Close(" + Time.ToString() + ")";
                                }
                                catch (Exception ex)
                                {
                                }
                            }));
                            Thread.Sleep(1000);
                            Time = Time - 1;
                        }
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                this.Close();
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    catch { }
                }));
                t1.Start();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
