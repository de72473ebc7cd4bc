/*
 * The station's live display. It sets MachineAttribute from the configuration, builds the machine
 * that the configuration names (ProcessMachine when the mixer is under automatic control,
 * RubberMachine when a rubber scale exists, PCMachine otherwise) on the servers of OPCServers, and
 * binds its state, current work order, schedule, stock and alarms (texts in the current language).
 * The run-state tile starts and pauses the machine, its buttons switch auto/manual and reset it (and,
 * on a ProcessMachine, start the mixer on the order in production and reset it); the
 * current work order is published as global event RealTimeWorkOrder. It answers the shell's actions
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
using ControllerLib.Business;
using ControllerLib.Business.Component;
using ControllerLib.Business.Component.AttributeNotify;
using ControllerLib.Business.Model;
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
        /// <summary>
        /// 报警文字(文字编号→当前语言的文字),各报警分组共用,切换语言时就地刷新
        /// </summary>
        Dictionary<string, string> alarmWords = new Dictionary<string, string>();

        public ControllerDisplay()
        {
            InitializeComponent();
            try
            {
                Dictionary<string, string> cfg = GlobalParams.dicConfig;
                SetMachineAttribute(cfg);
                SetAlarmWords();
                // 报警分组:1000 工控机、100 机台PLC、10 密炼机
                Dictionary<int, Dictionary<string, string>> alarmLanguage = new Dictionary<int, Dictionary<string, string>>
                {
                    { DefinitionEnum.PCGroup, alarmWords }, { DefinitionEnum.AlarmScale1Group, alarmWords }, { Alarm.MessageLevel.Critical, alarmWords }
                };
                if (MachineAttribute.UseAutomaticControl)
                    machine = new ProcessMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, alarmLanguage, GlobalParams.dicLanguages);
                else if (MachineAttribute.ExistRubberScale)
                    machine = new RubberMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, alarmLanguage, GlobalParams.dicLanguages);
                else
                    machine = new PCMachine(cfg, OPCServers.opcServices, OPCServers.RedisServices, alarmLanguage, GlobalParams.dicLanguages);
                machine.ManualWinShow += Machine_ManualWinShow;
                machine.RefreshWorkOrder += Machine_RefreshWorkOrder;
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
            MachineAttribute.RubberOnlyScan = get("RubberOnlyScan") == "Y";
            MachineAttribute.ManualScaleUse = get("ManualScaleUse") == "Y";
            if (int.TryParse(get("ManualScaleCommType"), out value)) MachineAttribute.ManualScaleCommType = value;
            MachineAttribute.ScaleCOM = get("ScaleCOM");
            if (cfg.ContainsKey("ExistRubberConveyor")) MachineAttribute.ExistRubberConveyor = get("ExistRubberConveyor") == "Y";
            if (get("Lines") != "") MachineAttribute.Lines = get("Lines").Split(',');
            MachineAttribute.IsContinuousBatch = get("ContinuousBatch") == "Y";
            MachineAttribute.SendMQTT = get("SendMQTT") == "Y";
            // 防呆防错:启用-料桶校验类型-原材料需要有效期-料桶库存量警戒值-(保留),同005 FrmTemp4
            string[] foolProofing = get("FoolProofing").Split('-');
            MachineAttribute.FoolProofing = foolProofing[0] == "Y";
            if (foolProofing.Length == 5)
            {
                MachineAttribute.BarcodeCheckingType = foolProofing[1];
                MachineAttribute.MaterialNeedExpDate = foolProofing[2] == "Y";
                int.TryParse(foolProofing[3], out value);
                MachineAttribute.BucketLowGaugeValue = value;
            }
            MachineAttribute.BucketLock = get("BucketLock") == "Y";
            // 防呆扫码模块(RS232转网口)
            MachineAttribute.RemoteIP = get("RemoteIP");
            if (int.TryParse(get("RemotePort"), out value)) MachineAttribute.RemotePort = value;
            MachineAttribute.UseModbusInterface = get("UseModbusInterface") == "Y";
            string blankingWay = get("BlankingWay"), middleBucket = get("MiddleBucket"), samePipeline = get("SamePipeline");
            string[] digits = get("DecimalDigit").Split('-');
            MachineAttribute.HostScaleType = MachineAttribute.ScaleType.Select((c, i) => new ScaleSettingType
            {
                ScaleNo = i + 1,
                PL = c == 'P',
                BlankingWay = i < blankingWay.Length && blankingWay[i] == 'Y',
                MiddleBucket = i < middleBucket.Length && middleBucket[i] == 'Y',
                SamePipeline = i < samePipeline.Length && samePipeline[i] == 'Y',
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
                        sRun.IsEnabled = btnAM.IsEnabled = btnReset.IsEnabled = btnManual.IsEnabled = btnMonitor.IsEnabled = login;
                        btnRubber.IsEnabled = login && machine != null && machine.RubberScale != null;
                        btnMixerStart.IsEnabled = btnMixerReset.IsEnabled = login && machine is ProcessMachine;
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
            SetAlarmWords();
            if (machine != null) machine.ChangeLanguage();
        }

        /// <summary>
        /// 报警文字取当前语言的文字
        /// </summary>
        private void SetAlarmWords()
        {
            string language = GlobalParams.dicConfig.ContainsKey("Language") ? GlobalParams.dicConfig["Language"] : "";
            alarmWords.Clear();
            if (GlobalParams.dicLanguages != null && GlobalParams.dicLanguages.ContainsKey(language) && GlobalParams.dicLanguages[language] != null)
                foreach (DictionaryEntry word in GlobalParams.dicLanguages[language])
                    alarmWords[word.Key.ToString()] = Convert.ToString(word.Value);
        }

        /// <summary>
        /// 当前工单改变:写入全局事件RealTimeWorkOrder(生产中的工单不可结案、删除,在线调整工艺默认选中)
        /// </summary>
        private void Machine_RefreshWorkOrder(WorkOrderModel CurrentWorkOrder)
        {
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add("WorkOrderNo", CurrentWorkOrder != null ? CurrentWorkOrder.WorkOrderNo : "");
                ht.Add("WorkOrderNos", string.Join(",", machine.listWorkOrders.ToList().Select(w => w.WorkOrderNo)));
                if (GlobalParams.dicGlobalEvent.ContainsKey("RealTimeWorkOrder"))
                    GlobalParams.dicGlobalEvent["RealTimeWorkOrder"] = ht;
                else
                    GlobalParams.dicGlobalEvent.Add("RealTimeWorkOrder", ht);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
        }

        private void sRun_ccRunStateChange(SRunEnum sRun)
        {
            MachineAttribute.SystemButtonRun = sRun;
        }

        /// <summary>
        /// 运行状态单击:待机/准备时启动,运行时暂停,暂停时继续
        /// </summary>
        private void sRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (machine == null) return;
                switch (sRun)
                {
                    case SRunEnum.SysRun:
                    case SRunEnum.Run:
                        machine.SystemState.Loading = true;
                        machine.SystemStart();
                        break;
                    case SRunEnum.STARTED:
                        machine.Pause(true);
                        break;
                    case SRunEnum.PAUSED:
                        machine.Pause(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
        }

        /// <summary>
        /// 自动/手动切换
        /// </summary>
        private void btnAM_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null) machine.AM();
        }

        /// <summary>
        /// 复归
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null) machine.Restart();
        }

        /// <summary>
        /// 配料完成开始混炼
        /// </summary>
        private void btnMixerStart_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null) machine.MixerStart();
        }

        /// <summary>
        /// 复位条件
        /// </summary>
        private void btnMixerReset_Click(object sender, RoutedEventArgs e)
        {
            if (machine != null) machine.MixerReset();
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
