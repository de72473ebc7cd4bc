/*
 * Builds a manual-operation window that holds one control panel per entry in
 * MachineAttribute.HostScaleType. The constructor sizes the window from the primary screen width
 * and the scale count, and derives each panel's size. Window_Loaded then chooses a panel class for
 * each scale from its PL, BlankingWay and MiddleBucket flags and places the panel in its own
 * equal-width grid column. Window_Closing calls OffButtonStatus on every panel that was created.
 * The sysConfig, OpcuaConfig and ScaleChannelController passed in are kept and handed unchanged to
 * each panel. Errors in each stage are logged and swallowed, so the window still opens or closes.
 */
using Opc.Ua.Reference.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AutoScale.Forms.Manual
{
    /// <summary>
    /// winManual.xaml 的交互逻辑
    /// </summary>
    public partial class winManual : Window
    {
        /// <summary>
        /// Initialized to "0" and not reassigned in this class, so the MachineType test in
        /// Window_Loaded always passes here.
        /// </summary>
        private string MachineType = "0";

        private IOpcuaConfig OpcuaConfig;
        private ControllerLib.Business.Scales.ScaleChannel ScaleChannelController;

        /// <summary>
        /// Holds one slot per configured scale, indexed like HostScaleType. A slot stays null when
        /// no panel type matches the scale, and every loop over the array checks for null.
        /// </summary>
        private ucBaseManual[] ucBaseManuals;

        private Dictionary<string, string> sysConfig;
        /// <summary>
        /// 机台各主磅的磅秤属性(其重量由机台的订阅刷新),按HostScaleType排列
        /// </summary>
        private ControllerLib.Business.Scales.ScaleAttribute[] ScaleProperties;

        /// <summary>
        /// These defaults stay in effect only if the constructor fails before recomputing them;
        /// each panel receives the values as its width and height.
        /// </summary>
        private double scaleWidth = 900;
        private double scaleHeight = 700;

        public winManual(Dictionary<string, string> sysConfig, IOpcuaConfig OpcuaConfig, ControllerLib.Business.Scales.ScaleChannel ScaleChannelController, ControllerLib.Business.Scales.ScaleAttribute[] ScaleProperties)
        {
            this.InitializeComponent();

            try
            {
                this.OpcuaConfig = OpcuaConfig;
                this.sysConfig = sysConfig;
                this.ScaleChannelController = ScaleChannelController;
                this.ScaleProperties = ScaleProperties;

                // Window width grows by a third of the screen per scale, minus a 100-pixel margin.
                // Example: a 1920-wide screen with 2 scales gives 1920*2/3-100 = 1180. Counts
                // other than 1, 2 or 3 leave Width unset here.
                switch (ControllerLib.Business.Component.MachineAttribute.HostScaleType.Count)
                {
                    case 1:
                        this.Width = SystemParameters.PrimaryScreenWidth / 3 - 100;
                        break;
                    case 2:
                        this.Width = SystemParameters.PrimaryScreenWidth * 2.0 / 3 - 100;
                        break;
                    case 3:
                        this.Width = SystemParameters.PrimaryScreenWidth - 100;
                        break;
                }
                // Each panel gets an equal share of the window width and a 1.28 width-to-height
                // ratio, and the window is made 100 higher than a panel. Continuing the example,
                // 1180/2 = 590 wide and 590/1.28 ≈ 460.9 high, giving a window height of about
                // 560.9.
                scaleWidth = this.Width / ControllerLib.Business.Component.MachineAttribute.HostScaleType.Count;
                scaleHeight = scaleWidth / 1.28;
                this.Height = scaleHeight + 100;
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the window is still created with whatever size
                // was set before the error.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Allocated in Loaded rather than in the constructor, so Window_Closing sees null
                // if loading never reached this line.
                ucBaseManuals = new ucBaseManual[ControllerLib.Business.Component.MachineAttribute.HostScaleType.Count];


                for (int i = 0; i < ControllerLib.Business.Component.MachineAttribute.HostScaleType.Count; i++)
                {
                    // Panel choice per scale: PL with BlankingWay picks ucManualPSM or ucManualPS,
                    // and PL without BlankingWay picks ucManualPM or ucManualP. Without PL it
                    // picks ucManualLM or ucManualL. In each pair the first is chosen when
                    // MiddleBucket is set.
                    if (ControllerLib.Business.Component.MachineAttribute.HostScaleType[i].PL)
                    {
                        if (ControllerLib.Business.Component.MachineAttribute.HostScaleType[i].BlankingWay)
                        {
                            if (ControllerLib.Business.Component.MachineAttribute.HostScaleType[i].MiddleBucket)
                            {
                                // Each panel gets the machine's attribute of scale i (ScaleType
                                // i+1), whose weight the machine's subscription keeps current.
                                ucBaseManuals[i] = new ucManualPSM(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                                ucBaseManuals[i].Width = scaleWidth;
                                ucBaseManuals[i].Height = scaleHeight;

                            }
                            else
                            {
                                ucBaseManuals[i] = new ucManualPS(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                                ucBaseManuals[i].Width = scaleWidth;
                                ucBaseManuals[i].Height = scaleHeight;
                            }
                        }
                        else
                        {
                            if (ControllerLib.Business.Component.MachineAttribute.HostScaleType[i].MiddleBucket)
                            {
                                ucBaseManuals[i] = new ucManualPM(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                                ucBaseManuals[i].Width = scaleWidth;
                                ucBaseManuals[i].Height = scaleHeight;

                            }
                            else
                            {
                                ucBaseManuals[i] = new ucManualP(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                                ucBaseManuals[i].Width = scaleWidth;
                                ucBaseManuals[i].Height = scaleHeight;
                            }
                        }
                    }
                    else
                    {
                        if (ControllerLib.Business.Component.MachineAttribute.HostScaleType[i].MiddleBucket)
                        {
                            ucBaseManuals[i] = new ucManualLM(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                            ucBaseManuals[i].Width = scaleWidth;
                            ucBaseManuals[i].Height = scaleHeight;
                        }
                        else if (MachineType == "0" || MachineType == "1")
                        {
                            // Reached only when the MachineType test passes; otherwise this slot
                            // stays null and the column added below remains empty.
                            ucBaseManuals[i] = new ucManualL(sysConfig, ScaleProperties[i], OpcuaConfig, ScaleChannelController);
                            ucBaseManuals[i].Width = scaleWidth;
                            ucBaseManuals[i].Height = scaleHeight;
                        }
                    }

                    // A star-width column is added for every scale, even when its slot is null, so
                    // column i always exists for panel i and all columns share the width equally.
                    ColumnDefinition gridcolumn1 = new ColumnDefinition();
                    gridcolumn1.Width = new GridLength(1, GridUnitType.Star);
                    spBody.ColumnDefinitions.Add(gridcolumn1);

                    // Only created panels are added; Grid.SetColumn places panel i in column i
                    // after it joins the grid.
                    if (ucBaseManuals[i] != null)
                    {
                        spBody.Children.Add(ucBaseManuals[i]);
                        Grid.SetColumn(ucBaseManuals[i], i);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so scales after the failing one get no panel or
                // column; the error is logged and the window stays open.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Null when Window_Loaded failed or did not get as far as allocating the array.
                if (ucBaseManuals != null)
                {
                    foreach (var manual in ucBaseManuals)
                    {
                        if (manual != null)
                        {
                            // Switches off the panel's buttons before the window goes away;
                            // e.Cancel is never set, so closing always proceeds.
                            manual.OffButtonStatus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the close is not cancelled.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
