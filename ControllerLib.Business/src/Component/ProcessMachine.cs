/*
 * Drives a mixer PLC on top of the rubber-weighing machine base and decides when the base class's
 * call, discharge and batch routines are allowed to run. The constructor finds server Num 10,
 * builds the mixer object, subscribes to its events, and may start an MQTT loop that publishes
 * mixer data every second. It then starts a background job that creates half-year history
 * databases. Most overrides pass through to the base only when MixerValveState.MixerControlMode
 * and SystemState.Remote are both set and the relevant scale has raised its flag. The local state
 * (SystemState.Loacl) passes straight through, and other combinations do nothing. MixerMachine,
 * listWorkOrders and the isAdd flags are shared between the event handlers, the publishing task
 * and the database task.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using ControllerLib.Business.Scales;
using ControllerLib.Business.Enum;
using Common;
using System.Threading;
using ControllerModel;
using RedisService.DeviceItem;
using ControllerLib.Business.Model;

namespace ControllerLib.Business.Component
{
    public class ProcessMachine : RubberMachine
    {
        /// <summary>
        /// 密炼机PLC服务信息
        /// </summary>
        private Opc.Ua.Reference.Client.Device.Server MixerMachineOpcServer;
        /// <summary>
        /// 密炼机PLC配置
        /// </summary>
        public IOpcuaConfig MixerOpcuaConfig;

        /// <summary>
        /// Set from the return value of database creation, so a false result lets a later call
        /// retry. Once true, that half-year database is not requested again by this instance.
        /// </summary>
        private bool isAdd01 = false;
        private bool isAdd07 = false;
        /// <summary>
        /// Holds the name of the last database requested; both branches of CreateProcessDataBase
        /// overwrite it.
        /// </summary>
        private string dbName = string.Empty;
        public ProcessMachine(Dictionary<string, string> systemConfig, List<Opc.Ua.Reference.Client.Device.Server> OpcServers,
            List<DeviceService> RedisServices, Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, Hashtable> LanguageDic)
            : base(systemConfig, OpcServers, RedisServices, AlarmLanguage, LanguageDic)
        {
            try
            {
                // The mixer PLC is the server with this machine's communication type and Num 10.
                MixerMachineOpcServer = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == 10).FirstOrDefault();
                // Communication type 0 builds a dedicated ZJConfig for the mixer. Any other type
                // reuses the inherited OpcuaConfig, and MixerOpcuaConfig stays null.
                if (MixerMachineOpcServer.CommType == 0)
                {
                    MixerOpcuaConfig = new ZJConfig(MixerMachineOpcServer);
                    MixerMachine = new MixerEx(systemConfig, MixerOpcuaConfig, MixerMachineOpcServer, LanguageDic);
                }
                else
                {
                    MixerMachine = new MixerEx(systemConfig, OpcuaConfig, MixerMachineOpcServer, LanguageDic);
                }

                //密炼机事件
                MixerMachine.OnReceiveData += MixerMachine_OnReceiveData;

                //主秤叫料（提前叫料、启动排料）
                MixerMachine.OnHostCALL += MixerMachine_OnHostCALL;
                //小料秤叫料(小料秤不一定有，有的话，希望他能够在上交的时候也和密炼机同步)
                MixerMachine.OnRubberCALL += MixerMachine_OnRubberCALL;
                MixerMachine.OnAlarm += MixerMachine_OnAlarm;
                MixerMachine.OnRubberProcessEnd += MixerMachine_OnRubberProcessEnd;
                // The MQTT client and publishing loop exist only when SendMQTT is set. Every
                // publish method returns early on a null client.
                if (MachineAttribute.SendMQTT)
                {
                    // A fresh GUID client id per instance keeps two running controllers from
                    // colliding on the broker.
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions() { 
                        clientId = Guid.NewGuid().ToString(),
                        IP = MQTTSetting.IP, 
                        port= MQTTSetting.port, 
                        pwd= MQTTSetting.pwd, 
                        uid= MQTTSetting.uid
                    });
                    icmqttRealTime.Disconnected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICMQTT.ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                    SendThreads();
                }
                // Runs last, after all event wiring. Any exception thrown earlier in the
                // constructor skips it, because the single catch below covers the whole body.
                CreateProcessDataBase();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 密炼机数据接收
        /// </summary>
        private void MixerMachine_OnReceiveData(MixerAttribute MixerProperty)
        {
            try
            {
                // Starts at 1 and becomes 3 when the work order has reached its last batch. The
                // chosen value is written to the PLC in both cases. For example, with Batch 5:
                // CurrentBatch 3 becomes 4 and 1 is written; CurrentBatch 5 disposes the work
                // order and 3 is written.
                Int16 SinalValue = 1;
                if (MixerMachine.CurrentWorkOrder.CurrentBatch >= MixerMachine.CurrentWorkOrder.Batch)//排完终端工单等于第二次出现空炼工单
                {
                    MixerMachine.CurrentWorkOrder.Dispose();
                    SinalValue = 3;
                }
                else
                {
                    MixerMachine.CurrentWorkOrder.CurrentBatch++;//途径为扫描枪扫描时候，切换工单当前批次
                    MixerMachine.RefreshCurrentBatchProcess(false);
                }
                //写PLC信号
                MixerMachine.NextFlagWrite(SinalValue);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 排完料后下一次小料秤叫料
        /// </summary>
        private void MixerMachine_OnRubberCALL(MixerAttribute MixerProperty)
        {
            // The mixer's call is acted on only while MixerControlMode is set.
            if (MixerMachine.MixerValveState.MixerControlMode)
            {
                OnMixerCallRubber();
            }
        }

        /// <summary>
        /// 主秤叫料（提前叫料、启动排料）
        /// </summary>
        protected override void OnMixerCallRubber()
        {
            // RubberOnlyScan wins over ManualScaleUse. Only when neither is set does the plain
            // base rubber-call routine run.
            if (MachineAttribute.RubberOnlyScan)//扫描小料
            {
                base.OnMixerCallRubberScan();
            }
            else
            {
                if (MachineAttribute.ManualScaleUse)
                {
                    base.OnMixerCallManualScale();
                }
                else
                {
                    base.OnMixerCallRubber();
                }
            }
        }

        /// <summary>
        /// 小料称全部出料完成Varible，排料启动
        /// </summary>
        protected override void ProcessRubberDischarge()
        {
            try
            {
                // Unlike the scan and manual-scale variants below, this override has no local
                // branch. Outside remote control mode, the rubber scale discharge is never passed
                // on to the base.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    if (RubberScale != null && RubberScale.ScaleProperty.RemoteCall)
                    {
                        base.ProcessRubberDischarge();
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }

        /// <summary>
        /// 主秤叫料（提前叫料、启动排料）
        /// </summary>
        private void MixerMachine_OnHostCALL(MixerAttribute MixerProperty)
        {
            if (MixerMachine.MixerValveState.MixerControlMode)
            {
                OnMixerCallHost();
            }
        }

        /// <summary>
        /// 主秤段启动排料
        /// </summary>
        protected override void ProcessHostDischarge()
        {
            try
            {
                // Host discharge starts only in remote control mode. It runs when
                // ButtonDischargeJudge approves the first entry of MachineAttribute.Lines;
                // otherwise only a log line is written.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工控执行自动排料判断，主磅远端");
                    bool Dischargeflag = ButtonDischargeJudge(MachineAttribute.Lines[0], true, false);

                    if (Dischargeflag)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("主磅备妥,密炼机已提前叫料，执行排料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Process, "Process");
                        DischargeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("密炼机已提前叫料，没有段可以排料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Process, "Process");
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 主秤是否可以排料
        /// </summary>
        /// <param name="SectionDischargeRemoteCall"></param>
        /// <param name="RemoteCall"></param>
        /// <returns></returns>
        protected override bool HostReadyDischargeJudge(bool SectionDischargeRemoteCall, bool RemoteCall)
        {
            try
            {
                // Non-short-circuit OR over three already-evaluated booleans, so the result is
                // simply true if any one is set. Local mode therefore always allows host discharge
                // regardless of the call flags.
                if (SystemState.Loacl | SectionDischargeRemoteCall | RemoteCall)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
                return false;
            }
        }
        /// <summary>
        /// 主秤叫料处理（提前叫料、启动排料）
        /// </summary>
        protected override void OnMixerCallHost()
        {
            base.OnMixerCallHost();
        }

        /// <summary>
        /// 密炼机称段CPL启动(系统称启用使用)
        /// </summary>
        public override void MixerStart()
        {
            try
            {
                // Only the first work order in InProduction state is started. The mixer receives
                // its number and current batch, and nothing is sent when none is in production.
                var startWorkOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (startWorkOrder != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("主磅工单号" + startWorkOrder.WorkOrderNo);
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Process, "Mixer");

                    if (MixerMachine != null) MixerMachine.MixerStart(startWorkOrder.WorkOrderNo, startWorkOrder.CurrentBatch);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("没有正在生产的工单");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Process, "Mixer");
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 密炼机会话、订阅、远控配方下发初始化
        /// </summary>
        public override void MixerReset()
        {
            try
            {
                #region 清除上次生产数据
                // Remote call flags from the previous run are cleared before the mixer restarts,
                // so an old call cannot trigger a discharge right after reset.
                if (RubberScale != null)
                {
                    RubberScale.ScaleProperty.RemoteCall = false;
                }
                if (listWorkOrders != null && listWorkOrders.Count > 0)
                {
                    foreach (var workorder in listWorkOrders)
                    {
                        // Only in-production work orders have their section discharge flags
                        // cleared; other orders keep theirs.
                        if (workorder != null && workorder.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                        {
                            if (workorder.SectionDischarges != null)
                                workorder.SectionDischarges.ForEach(rc => rc.RemoteCall = false);
                        }
                    }
                }
                #endregion

                // Dispose runs before Restart, so the mixer releases its current connection before
                // opening a new one.
                if (MixerMachine != null)
                {
                    MixerMachine.Dispose();
                    MixerMachine.Restart();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 语言切换
        /// </summary>
        public override void ChangeLanguage()
        {
            try
            {
                // The base machine switches language first, then the mixer, so both end up on the
                // same language.
                base.ChangeLanguage();
                if (MixerMachine != null) MixerMachine.ChangeLanguage();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 记录上一工单和批次号
        /// </summary>
        protected override void OnWorkOrderBatchChange(string WorkOrderNo, int Batch, bool IsHost = true)
        {
            try
            {
                // In mixer control mode, batch changes reported by the host scale (IsHost true)
                // are dropped and only small-scale reports reach the base. Outside control mode
                // every report is passed on.
                if (MixerMachine.MixerValveState.MixerControlMode)
                {
                    if (!IsHost)//小料称过来的排料反馈
                        base.OnWorkOrderBatchChange(WorkOrderNo, Batch, IsHost);
                }
                else
                {
                    base.OnWorkOrderBatchChange(WorkOrderNo, Batch, IsHost);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        private void MixerMachine_OnAlarm(Opc.Ua.Reference.Client.Device.Item AlarmItem)
        {
            try
            {
                SysAlarmModel SysAlarmModel = new SysAlarmModel();
                SysAlarmModel.AlarmGroup = AlarmItem.Name;
                SysAlarmModel.AlarmCode = AlarmItem.LanguageCode;
                SysAlarmModel.MachineID = MachineAttribute.MachineID;

                // The alarm display is updated for both raising and clearing. The machine alarm
                // record is added only when the item's value equals boxed true, so cleared or
                // non-boolean values add nothing.
                AlarmMsg.AlarmChange(Alarm.MessageLevel.Critical, AlarmItem);
                if (Equals(AlarmItem.Value, true))
                {
                    AddMachineAlarm(SysAlarmModel);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }

        /// <summary>
        /// 工单批次更新(历史数据这里无主键，只能为空数据)
        /// </summary>
        /// <param name="WorkOrderEnd"></param>
        /// <param name="EndBatch"></param>
        public override int UpdateWorkOrderBatch(bool WorkOrderEnd, int EndBatch = 0)
        {
            try
            {
                //InProductionState
                var inWorkOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (inWorkOrder != null)
                {
                    int Batch = base.UpdateWorkOrderBatch(WorkOrderEnd, EndBatch);
                    // The new batch count is copied to the mixer's own work order only when it is
                    // the same order. This keeps MixerMachine_OnReceiveData's end-of-order
                    // comparison in step with the base count.
                    if (inWorkOrder.WorkOrderNo == MixerMachine.CurrentWorkOrder.WorkOrderNo)//如果当前称量工单是密炼机当前投入称量工单时，刷新批次号
                    {
                        MixerMachine.CurrentWorkOrder.Batch = Batch;
                    }
                    return Batch;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
                return 0;
            }
        }
        /// <summary>
        /// 创建历史数据库
        /// </summary>
        public void CreateProcessDataBase()
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Picks databases by half-year. In mid-December of year Y it requests
                        // AMMWS(Y+1)0101 and then AMMWS Y0701. In March of Y it requests AMMWS
                        // Y0101 only. In August of Y it requests AMMWS Y0701 only. June after the
                        // 1st requests both Y0101 and Y0701.
                        DateTime NowDateTime = DateTime.Now;

                        // Strict comparison against midnight, so any time on or after the first
                        // moment of 1 December counts, while exactly midnight does not.
                        if (NowDateTime > new DateTime(NowDateTime.Year, 12, 1))
                        {
                            if (!isAdd01)
                            {
                                dbName = "AMMWS" + (NowDateTime.Year + 1).ToString() + "0101";
                                isAdd01 = dboCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else if (NowDateTime < new DateTime(NowDateTime.Year, 7, 1))
                        {
                            if (!isAdd01)
                            {
                                dbName = "AMMWS" + NowDateTime.Year.ToString() + "0101";
                                isAdd01 = dboCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else
                        {
                            //未在复查日期，不做处理
                        }

                        // The upper bound is midnight on 1 January of the next year, which every
                        // time within the current year satisfies. The effective test is only
                        // "after 1 June".
                        if (NowDateTime > new DateTime(NowDateTime.Year, 6, 1) && NowDateTime <= new DateTime(NowDateTime.Year + 1, 1, 1))
                        {
                            if (!isAdd07)
                            {
                                dbName = "AMMWS" + NowDateTime.Year.ToString() + "0701";
                                isAdd07 = dboCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else
                        {
                            //未在复查日期，不做处理
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Registration);
                    }
                });
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }

        #region MQTT发布实时生产数据
        /// <summary>
        /// MQTT发布数据
        /// </summary>
        private void SendThreads()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // The task loops forever on a thread that sleeps between rounds. Each Send method
                // catches its own exceptions, so one failed publish does not end the loop.
                Task taskth = new Task(new Action(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // Each round publishes production, process and valve state in that
                            // order, about once per second plus the time the three publishes take.
                            SendMixerCurrentProduction();
                            SendMixerProcessRealTime();
                            SendMixerState();

                            //更新线程间隔
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
                    }
                }));
                taskth.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 发送密炼机信息
        /// </summary>
        private void SendMixerProcessRealTime()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Topic carries the machine ID. For example, MachineID 3 gives
                // "monitor/json/M/3/ProcessRealTime".
                string topic = string.Format("monitor/json/M/{0}/ProcessRealTime", MachineAttribute.MachineID);

                MonitorJsonFormat.MixerMonitor _MixerMonitor = new MonitorJsonFormat.MixerMonitor();
                _MixerMonitor.SetTemp = MixerMachine.MixerRealTimeProcess.Temperature;
                _MixerMonitor.ActTemp = MixerMachine.MixerRealTimeProcess.ActualTemperature;
                _MixerMonitor.SetPressure = MixerMachine.MixerRealTimeProcess.Pressure;
                _MixerMonitor.ActPressure = MixerMachine.MixerRealTimeProcess.ActualPressure;
                _MixerMonitor.SetSpeed = MixerMachine.MixerRealTimeProcess.Speed;
                _MixerMonitor.ActSpeed = MixerMachine.MixerRealTimeProcess.ActualSpeed;
                _MixerMonitor.SetTime = MixerMachine.MixerRealTimeProcess.MixingTime;
                _MixerMonitor.ActTime = MixerMachine.MixerRealTimeProcess.ActualMixingTime;
                _MixerMonitor.ActCurrent = MixerMachine.MixerRealTimeProcess.ActualCurrent;
                _MixerMonitor.ActPower = MixerMachine.MixerRealTimeProcess.ActualPower;
                string msg = Newtonsoft.Json.JsonConvert.SerializeObject(_MixerMonitor);
                // At-most-once QoS: a message lost on the way is not resent. The next round, a
                // second later, sends fresh values instead.
                icmqttRealTime.Publish(topic, msg, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }

        /// <summary>
        /// 发送当前生产数据
        /// </summary>
        private void SendMixerCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/CurrentProductions", MachineAttribute.MachineID);
                MonitorJsonFormat.RubberModel _RubberModel = new MonitorJsonFormat.RubberModel();
                // Reads the mixer's current work order on the publishing thread while event
                // handlers may be changing the same order.
                _RubberModel.CurrentBatch = MixerMachine.CurrentWorkOrder.CurrentBatch;
                _RubberModel.CurrentSection = MixerMachine.MixerRealTimeProcess.SN;
                _RubberModel.WorkOrderNo = MixerMachine.CurrentWorkOrder.WorkOrderNo;
                _RubberModel.Batch = MixerMachine.CurrentWorkOrder.Batch;
                _RubberModel.FormulaName = MixerMachine.CurrentWorkOrder.FormulaName;
                _RubberModel.FormulaNo = MixerMachine.CurrentWorkOrder.FormulaNo;
                string msg = Newtonsoft.Json.JsonConvert.SerializeObject(_RubberModel);
                icmqttRealTime.Publish(topic, msg, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }

        /// <summary>
        /// 发送实时状态数据
        /// </summary>
        private void SendMixerState()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/MixerState", MachineAttribute.MachineID);
                MonitorJsonFormat.MixerState _MixerState = new MonitorJsonFormat.MixerState();
                // Only three valve state flags are published, serialized as a JSON object with
                // these property names.
                _MixerState.TopRamUpEnough = MixerMachine.MixerValveState.TopRamUpEnough;
                _MixerState.FeedingDoorOpenEnough = MixerMachine.MixerValveState.FeedingDoorOpenEnough;
                _MixerState.OpenDischargeDoorEnough = MixerMachine.MixerValveState.OpenDischargeDoorEnough;
                string msg = Newtonsoft.Json.JsonConvert.SerializeObject(_MixerState);

                icmqttRealTime.Publish(topic, msg, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }

        /// <summary>
        /// mqtt连接成功
        /// </summary>
        private void icmqttSystem_Connected()
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new List<string> { "MQTT连接成功" }, Log.LogType.Host);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }

        /// <summary>
        /// mqtt断开连接
        /// </summary>
        private void icmqttSystem_Disconnected()
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new List<string> { "MQTT连接失败" }, Log.LogType.Host);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }
        #endregion
        #region 小料称入胶后工艺结束信号
        /// <summary>
        /// 入胶后小料称段PLC记录的总时间
        /// </summary>
        /// <param name="MixerProperty"></param>
        private void MixerMachine_OnRubberProcessEnd(MixerAttribute MixerProperty)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("入胶小料工艺完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Process, "Process");
                // The end-of-process signal is always logged. The base routine runs only in remote
                // control mode.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    //给PAC发小料锁信息总时间
                    OnMixerRubberProcessEnd();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        /// <summary>
        /// 入胶后小料工艺结束处理
        /// </summary>
        protected override void OnMixerRubberProcessEnd()
        {
            base.OnMixerRubberProcessEnd();
        }
        #endregion
        #region 扫描小料启动排料信号
        /// <summary>
        /// 扫描小料统一等待排料
        /// </summary>
        protected override void ProcessRubberScanDischarge()
        {
            try
            {
                // Remote control mode needs the scan scale to exist and to have raised RemoteCall.
                // Local mode passes straight through. Any other combination, for example remote
                // without control mode, does nothing.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    if (RubberScaleScan != null && RubberScaleScan.ScaleProperty.RemoteCall)
                    {
                        base.ProcessRubberScanDischarge();
                    }
                }
                else if (SystemState.Loacl)
                {
                    base.ProcessRubberScanDischarge();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }

        protected override void ProcessRubberScanComplete()
        {
            try
            {
                // Same gate as the scan discharge, but completion checks the scan scale's
                // RubberProcessEnd flag instead of RemoteCall.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    if (RubberScaleScan != null && RubberScaleScan.ScaleProperty.RubberProcessEnd)
                    {
                        base.ProcessRubberScanComplete();
                    }
                }
                else if (SystemState.Loacl)
                {
                    base.ProcessRubberScanComplete();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        #endregion
        #region 手动秤启动排料信号
        protected override void ProcessManualScaleDischarge()
        {
            try
            {
                // Manual scale discharge follows the scan-scale rule: in remote control mode
                // RemoteCall must be set, and local mode always proceeds.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    if (ManualScale != null && ManualScale.ScaleProperty.RemoteCall)
                    {
                        base.ProcessManualScaleDischarge();
                    }
                }
                else if (SystemState.Loacl)
                {
                    base.ProcessManualScaleDischarge();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }

        protected override void ProcessManualScaleComplete()
        {
            try
            {
                // Completion in remote control mode requires the manual scale's RubberProcessEnd
                // flag. Local mode completes unconditionally.
                if (MixerMachine.MixerValveState.MixerControlMode && SystemState.Remote)//远控
                {
                    if (ManualScale != null && ManualScale.ScaleProperty.RubberProcessEnd)
                    {
                        base.ProcessManualScaleComplete();
                    }
                }
                else if (SystemState.Loacl)
                {
                    base.ProcessManualScaleComplete();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Host);
            }
        }
        #endregion
    }
}
