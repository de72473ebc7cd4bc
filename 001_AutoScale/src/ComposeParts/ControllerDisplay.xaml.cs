/*
 * The station's live display. It sets MachineAttribute from the configuration, builds the machine
 * that the configuration names (ProcessMachine when the mixer is under automatic control,
 * RubberMachine when a rubber scale exists, PCMachine otherwise) on the servers of OPCServers, and
 * binds its state, current work order, schedule, stock and alarms. It answers the shell's actions
 * and the global events by calling the machine, and opens the manual, rubber and monitor windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AutoScale.CommonClass;
using AutoScale.Forms.Manual;
using AutoScale.SystemConfig;
using CommonControl;
using ControllerLib.Business.Component;
using ControllerLib.Business.Component.AttributeNotify;
using Opc.Ua.Reference.Client;
using ControllerLib.Business.Scales;

namespace AutoScale.ComposeParts
{
    public partial class ControllerDisplay : ControllerCompose
    {
        /// <summary>
        /// 机台
        /// </summary>
        CustomMachine machine;

        public ControllerDisplay()
        {
            InitializeComponent();
            try
            {
                Dictionary<string, string> cfg = GlobalParams.dicConfig;
                SetMachineAttribute(cfg);
                if (MachineAttribute.UseAutomaticControl)
                    machine = new ProcessMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, new Dictionary<int, Dictionary<string, string>>(), GlobalParams.dicLanguages);
                else if (MachineAttribute.ExistRubberScale)
                    machine = new RubberMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, new Dictionary<int, Dictionary<string, string>>(), GlobalParams.dicLanguages);
                else
                    machine = new PCMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, new Dictionary<int, Dictionary<string, string>>(), GlobalParams.dicLanguages);
                machine.ManualWinShow += Machine_ManualWinShow;
                DataContext = machine;
                machine.UpdateWorkOrderSchedule();
                machine.UpdateBucketStockList();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
        }

        /// <summary>
        /// 按配置设置机台属性
        /// </summary>
        public static void SetMachineAttribute(Dictionary<string, string> cfg)
        {
            Func<string, string> get = k => cfg.ContainsKey(k) && cfg[k] != null ? cfg[k] : "";
            int value;
            if (int.TryParse(get("CommType"), out value)) MachineAttribute.CommType = value;
            if (int.TryParse(get("MachineID"), out value)) MachineAttribute.MachineID = value;
            MachineAttribute.ScaleType = get("ScaleType");
            MachineAttribute.UseAutomaticControl = get("UseAutomaticControl") == "Y";
            MachineAttribute.ExistRubberScale = get("RubberScaleExist") == "Y";
            MachineAttribute.FoolProofing = get("FoolProofing").Split('-')[0] == "Y";
            MachineAttribute.UseModbusInterface = get("UseModbusInterface") == "Y";
            string blankingWay = get("BlankingWay"), middleBucket = get("MiddleBucket");
            string[] digits = get("DecimalDigit").Split('-');
            MachineAttribute.HostScaleType = MachineAttribute.ScaleType.Select((c, i) => new ScaleSettingType
            {
                ScaleNo = i + 1,
                PL = c == 'P',
                BlankingWay = i < blankingWay.Length && blankingWay[i] == 'Y',
                MiddleBucket = i < middleBucket.Length && middleBucket[i] == 'Y',
                DecimalDigit = i < digits.Length && int.TryParse(digits[i], out value) ? value : 0
            }).ToList();
        }

        public override object Action(params object[] args)
        {
            try
            {
                switch (args != null && args.Length > 0 ? args[0] as string : null)
                {
                    case "Login":
                    case "Logout":
                        bool login = (string)args[0] == "Login";
                        MachineAttribute.UserName = login && GlobalParams.dicLoginUser.ContainsKey("UserName") ? GlobalParams.dicLoginUser["UserName"] : null;
                        btnManual.IsEnabled = btnMonitor.IsEnabled = login;
                        btnRubber.IsEnabled = login && machine != null && machine.RubberScale != null;
                        break;
                    case "Exit":
                        PCMachine pc = machine as PCMachine;
                        if (pc != null)
                        {
                            if (pc.MachineSystemSession != null) pc.MachineSystemSession.Dispose();
                            if (pc.SystemZJConfig != null) pc.SystemZJConfig.Dispose();
                            if (pc.OpcuaConfig != null) pc.OpcuaConfig.Dispose();
                        }
                        break;
                    case "InputBarcode":
                        if (machine == null) break;
                        if (machine.RubberScale != null) machine.RubberScale.ShowManualInputBarcode();
                        else if (machine.RubberScaleScan != null) machine.RubberScaleScan.ShowManualInputBarcode();
                        else if (machine.ManualScale != null) machine.ManualScale.ShowManualInputBarcode();
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
            return null;
        }

        public override void Event_ValueChanged(string name)
        {
            // 事件可能来自其他线程
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (machine == null) return;
                    switch (name)
                    {
                        case "WorkingParameter":
                            Hashtable ht = GlobalParams.dicGlobalEvent[name];
                            if (ht != null && ht["WorkOrderNo"] != null) machine.UpdateFormulaDetail(ht["WorkOrderNo"].ToString());
                            break;
                        case "BucketStock":
                            machine.UpdateBucketStockList();
                            break;
                        case "RefreshWorkOrderList":
                            machine.UpdateWorkOrderSchedule();
                            break;
                        case "UpdateWorkOrderBatch":
                            machine.UpdateWorkOrderBatch(false);
                            break;
                        case "RefreshManualScaleConfig":
                            if (machine.ManualScale != null) machine.ManualScale.GetManualScaleConfigs();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
                }
            }));
        }

        public override void IChangeLanguage()
        {
            if (machine != null) machine.ChangeLanguage();
        }

        private void sRun_ccRunStateChange(SRunEnum sRun)
        {
            MachineAttribute.SystemButtonRun = sRun;
        }

        private void Machine_ManualWinShow(IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
        {
            Dispatcher.BeginInvoke(new Action(() => new winManual(GlobalParams.dicConfig, OpcuaConfig, ScaleChannelController, machine.HostScales.Select(s => s == null ? null : s.ScaleProperty).ToArray()).ShowDialog()));
        }

        private void btnManual_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null) machine.OnManualShow();
        }

        private void btnRubber_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null && machine.RubberScale != null)
                new RubberMonitor(machine.RubberScale.ScaleProperty, machine.RubberScale.MeasuringSection).Show();
        }

        private void btnMonitor_Click(object sender, RoutedEventArgs e)
        {
            new WinMonitorF().Show();
        }
    }
}
