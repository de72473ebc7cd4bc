/*
 * Fills the usable screen with line panels when the window loads, choosing a layout from the
 * configured panel count. Window_Loaded reads MonitorSetting.monitorScaleF.num, adds star-sized
 * rows or columns split by 5-pixel black dividers, and asks getProValue for each panel.
 * getProValue builds a panel from the matching entry of the configured monitorScales list. Layout
 * runs only in the Loaded handler, so the grid starts empty until then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ScreenMonitor.Common;
using ScreenMonitor.MModule.cControl;

namespace ScreenMonitor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Position and size are set here rather than in XAML, so the window is pinned to the
        /// top-left corner and cannot be resized by the user.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ResizeMode = ResizeMode.NoResize;
            this.Left = 0;
            this.Top = 0;

            // WorkArea is the desktop minus the taskbar, so the window covers the usable area and
            // leaves the taskbar visible.
            this.Width = System.Windows.SystemParameters.WorkArea.Width;
            this.Height = System.Windows.SystemParameters.WorkArea.Height;

            ccMonitorScales ms;

            // num is matched as a string; a value other than the listed cases adds nothing to
            // mainGrid.
            switch (MonitorSetting.monitorScaleF.num)
            {
                case "1":
                    ms = getProValue(0);
                    mainGrid.Children.Add(ms);
                    break;
                case "2":
                    // The two star columns split whatever width is left after the fixed 5-pixel
                    // middle column. For example, a 1925-pixel work area gives 960 + 5 + 960.
                    ColumnDefinition c1 = new ColumnDefinition();
                    c1.Width = new GridLength(1, GridUnitType.Star);
                    mainGrid.ColumnDefinitions.Add(c1);
                    ColumnDefinition c2 = new ColumnDefinition();
                    c2.Width = new GridLength(5, GridUnitType.Pixel);
                    mainGrid.ColumnDefinitions.Add(c2);
                    ColumnDefinition c3 = new ColumnDefinition();
                    c3.Width = new GridLength(1, GridUnitType.Star);
                    mainGrid.ColumnDefinitions.Add(c3);

                    ms = getProValue(0);
                    mainGrid.Children.Add(ms);
                    Grid.SetColumn(ms, 0);

                    // A black Grid in the 5-pixel column draws the dividing line between the two
                    // panels.
                    Grid gcutline = new Grid();
                    gcutline.Background = new SolidColorBrush(Colors.Black);
                    mainGrid.Children.Add(gcutline);
                    Grid.SetColumn(gcutline, 1);

                    // ms is reused for the second panel; the first one stays in the grid because
                    // it was already added as a child.
                    ms = getProValue(1);
                    mainGrid.Children.Add(ms);
                    Grid.SetColumn(ms, 2);
                    break;
                case "3":

                    break;
                case "4":
                    // Builds a 3×3 grid with star, 5-pixel and star sizes in both directions,
                    // leaving thin divider tracks between the four star cells.
                    RowDefinition r1 = new RowDefinition();
                    r1.Height = new GridLength(1, GridUnitType.Star);
                    mainGrid.RowDefinitions.Add(r1);
                    RowDefinition r2 = new RowDefinition();
                    r2.Height = new GridLength(5, GridUnitType.Pixel);
                    mainGrid.RowDefinitions.Add(r2);
                    RowDefinition r3 = new RowDefinition();
                    r3.Height = new GridLength(1, GridUnitType.Star);
                    mainGrid.RowDefinitions.Add(r3);
                    ColumnDefinition c4 = new ColumnDefinition();
                    c4.Width = new GridLength(1, GridUnitType.Star);
                    mainGrid.ColumnDefinitions.Add(c4);
                    ColumnDefinition c5 = new ColumnDefinition();
                    c5.Width = new GridLength(5, GridUnitType.Pixel);
                    mainGrid.ColumnDefinitions.Add(c5);
                    ColumnDefinition c6 = new ColumnDefinition();
                    c6.Width = new GridLength(1, GridUnitType.Star);
                    mainGrid.ColumnDefinitions.Add(c6);

                    ms = getProValue(0);
                    mainGrid.Children.Add(ms);
                    Grid.SetRow(ms, 0);
                    Grid.SetColumn(ms, 0);

                    Grid gcutline2 = new Grid();
                    gcutline2.Background = new SolidColorBrush(Colors.Black);
                    mainGrid.Children.Add(gcutline2);
                    Grid.SetRow(gcutline2, 0);
                    Grid.SetColumn(gcutline2, 1);

                    ms = getProValue(1);
                    mainGrid.Children.Add(ms);
                    Grid.SetRow(ms, 0);
                    Grid.SetColumn(ms, 2);

                    // The 5-pixel row is one black line across all three columns.
                    Grid gcutline3 = new Grid();
                    gcutline3.Background = new SolidColorBrush(Colors.Black);
                    mainGrid.Children.Add(gcutline3);
                    Grid.SetRow(gcutline3, 1);
                    Grid.SetColumnSpan(gcutline3, 3);

                    ms = getProValue(2);
                    mainGrid.Children.Add(ms);
                    Grid.SetRow(ms, 2);
                    Grid.SetColumn(ms, 0);

                    Grid gcutline4 = new Grid();
                    gcutline4.Background = new SolidColorBrush(Colors.Black);
                    mainGrid.Children.Add(gcutline4);
                    Grid.SetRow(gcutline4, 2);
                    Grid.SetColumn(gcutline4, 1);

                    ms = getProValue(3);
                    mainGrid.Children.Add(ms);
                    Grid.SetRow(ms, 2);
                    Grid.SetColumn(ms, 2);
                    break;
            }
        }

        /// <summary>
        /// Creates a panel from entry i of monitorScales. i must be within the list, or the indexer
        /// throws. Nothing here catches that exception, so it leaves Window_Loaded.
        /// </summary>
        private ccMonitorScales getProValue(int i)
        {
            ccMonitorScales ms = new ccMonitorScales();
            // lineNo must be convertible by Convert.ToInt32, or this throws.
            ms.LineNo = Convert.ToInt32(MonitorSetting.monitorScaleF.monitorScales[i].lineNo);
            ms.IP = MonitorSetting.monitorScaleF.monitorScales[i].IP;
            ms.port = MonitorSetting.monitorScaleF.monitorScales[i].port;
            ms.pwd = MonitorSetting.monitorScaleF.monitorScales[i].pwd;
            ms.uid = MonitorSetting.monitorScaleF.monitorScales[i].uid;
            ms.format = MonitorSetting.monitorScaleF.monitorScales[i].format;
            ms.SubTopic = MonitorSetting.monitorScaleF.monitorScales[i].SubTopic;
            // The whole configuration entry is kept as well as the copied fields.
            ms.MonitorScale = MonitorSetting.monitorScaleF.monitorScales[i];
            return ms;
        }

    }
}
