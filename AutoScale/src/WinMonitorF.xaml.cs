/*
 * On load, fills the screen's work area and, when MonitorSetting.monitorScaleF.num is "1", adds
 * one monitor control built from the first configured scale entry, so that setting must be filled
 * before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MonitorSetting = ScreenMonitor.Common.MonitorSetting;

namespace AutoScale
{
    public partial class WinMonitorF : Window
    {
        public WinMonitorF()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Placing it at 0,0 with the WorkArea size keeps it off the taskbar; NoResize stops
            // users undoing that.
            this.ResizeMode = ResizeMode.NoResize;
            this.Left = 0;
            this.Top = 0;
            this.Width = SystemParameters.WorkArea.Width;
            this.Height = SystemParameters.WorkArea.Height;
            string num = MonitorSetting.monitorScaleF.num;
            string a = num;
            // Any value other than exactly "1", null included, leaves the grid empty.
            if (a != "1")
            {
                return;
            }
            ScreenMonitor.MModule.cControl.ccMonitorScales element = getProValue(0);
            mainGrid.Children.Add(element);
        }

        /// <summary>
        /// Copies entry i's connection and topic fields into a new control and passes the whole
        /// entry too; an empty list or an unconvertible lineNo throws here, inside Loaded.
        /// </summary>
        private ScreenMonitor.MModule.cControl.ccMonitorScales getProValue(int i)
        {
            ScreenMonitor.MModule.cControl.ccMonitorScales ccMonitorScales = new ScreenMonitor.MModule.cControl.ccMonitorScales();
            ccMonitorScales.LineNo = Convert.ToInt32(MonitorSetting.monitorScaleF.monitorScales[i].lineNo);
            ccMonitorScales.IP = MonitorSetting.monitorScaleF.monitorScales[i].IP;
            ccMonitorScales.port = MonitorSetting.monitorScaleF.monitorScales[i].port;
            ccMonitorScales.pwd = MonitorSetting.monitorScaleF.monitorScales[i].pwd;
            ccMonitorScales.uid = MonitorSetting.monitorScaleF.monitorScales[i].uid;
            ccMonitorScales.format = MonitorSetting.monitorScaleF.monitorScales[i].format;
            ccMonitorScales.SubTopic = MonitorSetting.monitorScaleF.monitorScales[i].SubTopic;
            ccMonitorScales.MonitorScale = MonitorSetting.monitorScaleF.monitorScales[i];
            return ccMonitorScales;
        }
    }
}
