/*
 * Drives a batching machine over OPC UA and a separate system server. The constructor picks
 * servers from the list by number: 1000 is the system server, 100 is the machine server with the
 * machine's comm type, and 1..n are the scales. It then builds one scale object per configured
 * slot, wires their events and opens both sessions. Most setup runs later, in the connect-complete
 * callbacks: handshakes, groups, subscriptions, data loading and the control thread.
 * Scale_OnSendFormula moves the next waiting section of the in-production work order into
 * measurement and hands a copy to that scale. Every method here catches and logs its own
 * exceptions instead of throwing.
 */
using ControllerLib.Business.Convert;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using ControllerLib.Business.Scales;
using Opc.Ua.Reference.Client;
using System.Data;

using ICMQTT;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Handshake;
using Opc.Ua.Reference.Client.Event;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// 投料机
    /// </summary>
    public partial class PCMachine : CustomMachine
    {
        #region MQTT

  
       /// <summary>
       /// MQTT client for real-time data; it is only created when MachineAttribute.SendMQTT is set,
       /// so it stays null otherwise.
       /// </summary>
       protected ICClient icmqttRealTime;
     
        #endregion 

        /// <summary>
        /// Config and session for the system server (Num 1000); both are always the ZJ variants,
        /// whatever the machine's comm type.
        /// </summary>
        public IOpcuaConfig SystemZJConfig;
        public IOpcuaSession MachineSystemSession;
        //ZJ系统服务
        Server MachineZJServer;
        IOpcuaSubscription PCAlarmScalesSubscription;

        /// <summary>
        /// Config for the machine server, chosen by CommType in the constructor; the same instance
        /// is passed to every scale and to the machine session.
        /// </summary>
        public IOpcuaConfig OpcuaConfig;
        IOpcuaSession MachineOpcuaSession;
        //Scale_A与Scale_B共用OPCUA数据结构体--气动过线的数据结构
        IOpcuaSubscription OpcuaHandshakeScalesSubscription;
        IOpcuaSubscription[] OpcuaAlarmScalesSubscription;
        //PC服务
        Server MachineOpcServer;

        ConvertHelper<FormulaDetailModel> chFormulaDetailModel = new ConvertHelper<FormulaDetailModel>();

        private object lockReceiveData = new object();
        private object lockDischargeComplete = new object();
        private object lockCheckComplete = new object();
        private object lockMiddleDischargeComplete = new object();
        private object lockScaleReadyJudge = new object();
        private object lockScaleSectionDischargeCompleteJudge = new object();
        private object lockScaleALLSectionDischargeComplete = new object();
        private object lockStart = new object();

        #region Handshake
        /// <summary>
        /// Handshake endpoints; they are null until the machine session's connect-complete callback
        /// builds them.
        /// </summary>
        public IPLCRepuestHandshake PLCRequestHandshakeA_Call;
        public IPLCRepuestHandshake PLCRequestHandshakeB_Call;

        /// <summary>
        /// Each PC-requested handshake is built from the machine-server group of the same name,
        /// using the ZJ type when CommType is 0.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeRestart;
        public IPCRequestHandshake PCRequestHandshakeStop;
        public IPCRequestHandshake PCRequestHandshakeA_DischargeComplete;
        public IPCRequestHandshake PCRequestHandshakeB_DischargeComplete;
        /// <summary>
        /// Recreated on every machine-session connect completion; a change to true calls
        /// SystemRunning.
        /// </summary>
        public HandshakeValue RunningHandshakeValue;


        #endregion

        #region OpcGroup

        /// <summary>
        /// Write groups created by name from the machine server's group list once the machine
        /// session connects, so they are null before that.
        /// </summary>
        IOpcuaGroup OpcGroupReady;
        IOpcuaGroup OpcGroupPause;
        IOpcuaGroup OpcGroupReset;
        IOpcuaGroup OpcGroupAM;
        IOpcuaGroup OpcGroupLight;
        IOpcuaGroup ZJGroupAlarm;

        #endregion

        /// <summary>
        /// Assigned and started in the machine-session connect callback, which makes a new thread
        /// each time that callback fires.
        /// </summary>
        System.Threading.Thread threadControl;

        /// <summary>
        /// The base constructor runs first, so MachineAttribute, HostScales, CurrentWorkOrder,
        /// MQTTSetting and the bucket stock members are already set when this body starts.
        /// </summary>
        public PCMachine(Dictionary<string, string> systemConfig, List<Server> OpcServers, List<RedisService.DeviceItem.DeviceService> RedisServices, Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, Hashtable> LanguageDic) : base (systemConfig, OpcServers, RedisServices, AlarmLanguage, LanguageDic)
        {
            try
            {
                MachineZJServer = OpcServers.Where(nn => nn.Num == 1000).FirstOrDefault();
                SystemZJConfig = new ZJConfig(MachineZJServer);

                // The machine server must match both the machine's comm type and Num 100. If none
                // matches, the dereference on the next line throws and the catch below logs it, so
                // no scales or sessions are created.
                MachineOpcServer = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == 100).FirstOrDefault();
                // CommType 0 selects the ZJ config; any other value selects the standard OPC UA
                // config.
                if (MachineOpcServer.CommType == 0)
                {
                    OpcuaConfig = new ZJConfig(MachineOpcServer);
                }
                else
                {
                    OpcuaConfig = new OpcuaConfig(MachineOpcServer);
                }

                //初始化磅秤
                for (int i = 0; i < HostScales.Count(); i++)
                {
                    // Scale slot i is served by the server numbered i + 1. For example, index 0
                    // uses server 1 and ScaleType (ScaleTypeEnum)1. A slot with no matching server
                    // is left as the base set it, and none of its events are wired.
                    var mc = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == (i + 1)).FirstOrDefault();
                    if (mc != null)
                    {
                        // Scales on a shared pipeline get the ScaleSharedPipeline type, which also
                        // receives SystemState and ScaleChannelController. Other scales get
                        // ScalePCEx with the same attributes.
                        if (MachineAttribute.HostScaleType[i].SamePipeline)
                        {
                            HostScales[i] = new ScaleSharedPipeline(CurrentWorkOrder, systemConfig, new ScaleAttribute()
                            {
                                ScaleType = (ScaleTypeEnum)(i + 1),
                                PORL = MachineAttribute.HostScaleType[i].PL,
                                BlankingWay = MachineAttribute.HostScaleType[i].BlankingWay,
                                IsMiddleScale = MachineAttribute.HostScaleType[i].MiddleBucket,
                                SharedPipeline = MachineAttribute.HostScaleType[i].SamePipeline,
                                DecimalDigit = MachineAttribute.HostScaleType[i].DecimalDigit
                            }, OpcuaConfig, mc, this.SystemState, ScaleChannelController);
                        }
                        else
                        {
                            HostScales[i] = new ScalePCEx(CurrentWorkOrder, systemConfig, new ScaleAttribute()
                            {
                                ScaleType = (ScaleTypeEnum)(i + 1),
                                PORL = MachineAttribute.HostScaleType[i].PL,
                                BlankingWay = MachineAttribute.HostScaleType[i].BlankingWay,
                                IsMiddleScale = MachineAttribute.HostScaleType[i].MiddleBucket,
                                SharedPipeline = MachineAttribute.HostScaleType[i].SamePipeline,
                                DecimalDigit = MachineAttribute.HostScaleType[i].DecimalDigit
                            }, OpcuaConfig, mc);
                        }
                        
                        // Events are attached once per scale here, so each scale reports formula
                        // requests, data, discharge, check and stock changes back to this machine.
                        HostScales[i].OnSendFormula += Scale_OnSendFormula;
                        HostScales[i].OnReceiveData += Scale_OnReceiveData;
                        HostScales[i].OnDischargeFlagComplete += CustomMachine_OnDischargeFlagComplete;
                        HostScales[i].OnDischargeComplete += Scale_OnDischargeComplete;
                        HostScales[i].OnCheckComplete += CustomMachine_OnCheckComplete;
                        HostScales[i].OnMiddleDischargeComplete += Scale_OnMiddleDischargeComplete;
                        HostScales[i].OnBucketStockChangeComplete += CustomMachine_OnBucketStockChangeComplete;
                    }
                }
                
                // The session type matches the config chosen above. ConnectComplete is attached
                // before Create, so a completion raised during Create still reaches the handler.
                if (MachineOpcServer.CommType == 0)
                {
                    MachineOpcuaSession = new ZJSession(OpcuaConfig, MachineOpcServer);
                    MachineOpcuaSession.ConnectComplete += MachineOpcuaSession_ConnectComplete;
                    MachineOpcuaSession.Create();
                }
                else
                {
                    MachineOpcuaSession = new OpcuaSession(OpcuaConfig, MachineOpcServer, "");
                    MachineOpcuaSession.ConnectComplete += MachineOpcuaSession_ConnectComplete;
                    MachineOpcuaSession.Create();
                }
                // The system session is created after the machine session and completes
                // independently; its callback only sets up the PC alarm subscription.
                MachineSystemSession = new ZJSession(SystemZJConfig, MachineZJServer);
                MachineSystemSession.ConnectComplete += MachineSystemSession_ConnectComplete;
                MachineSystemSession.Create();

                // The FoolProofing instance is kept only in a local after its barcode scan setup
                // runs.
                if (MachineAttribute.FoolProofing)
                {
                    FoolProofing foolProofing = new FoolProofing(systemConfig, MachineOpcServer, MachineOpcuaSession, dboBucketStock, HostScales, BucketStockModels);
                    foolProofing.InitLoadBarcodeScan();
                }

                #region 初始化MQTT

                // Each construction gets a new GUID client id, so two machines never share one.
                if (MachineAttribute.SendMQTT)
                {
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = MQTTSetting.IP,
                        port = MQTTSetting.port,
                        pwd = MQTTSetting.pwd,
                        uid = MQTTSetting.uid,
                    });
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;

                    SendThread();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception stops construction at that point, so scales, sessions or MQTT set
                // up after the failing step are left unset.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }

        /// <summary>
        /// Any scale's stock change triggers a full refresh of the bucket stock list; the scale
        /// passed in is not used.
        /// </summary>
        private void CustomMachine_OnBucketStockChangeComplete(ScaleAttribute ScaleProperty)
        {
            try
            {
                UpdateBucketStockList();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }

        /// <summary>
        /// SystemSession 连接完成回调
        /// </summary>
        /// <param name="Status"></param>
        private void MachineSystemSession_ConnectComplete(bool Status)
        {
            try
            {
                InitPCAlarmSubscription();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }

        /// <summary>
        /// OPCUASession 连接完成回调
        /// </summary>
        /// <param name="Status">是否连接成功</param>
        private void MachineOpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                //初始化握手
                RunningHandshakeValue = new HandshakeValue();
                // SystemRunning fires through this handler whenever the running handshake value
                // turns true.
                RunningHandshakeValue.ValueChange += RunningHandshakeValue_ValueChange;

                InitLoadHandshakeACALL();

                InitLoadHandshakeB_Call();

                if (MachineOpcServer.CommType == 0)
                {
                    // If the machine server has no group with this name, FirstOrDefault returns
                    // null and reading Items throws. The catch then logs it, and all later steps,
                    // including the control thread and Restart, are skipped.
                    PCRequestHandshakeRestart = new ZJPCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "Restart").FirstOrDefault().Items, "Restart");
                }
                else
                {
                    PCRequestHandshakeRestart = new PCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "Restart").FirstOrDefault().Items, "Restart");
                }
                PCRequestHandshakeRestart.DeviceActionComplete += PCRequestHandshakeRestart_DeviceActionComplete; ;
                if (MachineOpcServer.CommType == 0)
                {
                    PCRequestHandshakeStop = new ZJPCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "Stop").FirstOrDefault().Items, "Stop");
                }
                else
                {
                    PCRequestHandshakeStop = new PCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "Stop").FirstOrDefault().Items, "Stop");
                }
                PCRequestHandshakeStop.DeviceActionComplete += PCRequestHandshakeStop_DeviceActionComplete; ;

                if (MachineOpcServer.CommType == 0)
                {
                    PCRequestHandshakeA_DischargeComplete = new ZJPCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "A_DischargeComplete").FirstOrDefault().Items, "A_DischargeComplete");
                }
                else
                {
                    PCRequestHandshakeA_DischargeComplete = new PCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "A_DischargeComplete").FirstOrDefault().Items, "A_DischargeComplete");
                }
                PCRequestHandshakeA_DischargeComplete.DeviceActionComplete += PCRequestHandshakeA_DischargeComplete_DeviceActionComplete;

                if (MachineOpcServer.CommType == 0)
                {
                    PCRequestHandshakeB_DischargeComplete = new ZJPCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "B_DischargeComplete").FirstOrDefault().Items, "B_DischargeComplete");
                }
                else
                {
                    PCRequestHandshakeB_DischargeComplete = new PCRequestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(g => g.Name == "B_DischargeComplete").FirstOrDefault().Items, "B_DischargeComplete");
                }
                PCRequestHandshakeB_DischargeComplete.DeviceActionComplete += PCRequestHandshakeB_DischargeComplete_DeviceActionComplete;

                // Each plain write group is looked up by name and given its own async-write
                // handler; a missing name fails like the handshakes above.
                OpcGroupPause = MachineOpcuaSession.CreateGroup(MachineOpcServer.Groups.Where(g => g.Name == "Pause").FirstOrDefault().Items, "Pause");
                OpcGroupPause.AsyncWriteComplete += OpcGroupPause_AsyncWriteComplete;
                OpcGroupReady = MachineOpcuaSession.CreateGroup(MachineOpcServer.Groups.Where(g => g.Name == "Ready").FirstOrDefault().Items, "Ready");
                OpcGroupReady.AsyncWriteComplete += OpcGroupReady_AsyncWriteComplete;
                OpcGroupAM = MachineOpcuaSession.CreateGroup(MachineOpcServer.Groups.Where(g => g.Name == "AM").FirstOrDefault().Items, "AM");
                OpcGroupAM.AsyncWriteComplete += OpcGroupAM_AsyncWriteComplete;
                OpcGroupLight = MachineOpcuaSession.CreateGroup(MachineOpcServer.Groups.Where(g => g.Name == "Light").FirstOrDefault().Items, "Light");
                OpcGroupLight.AsyncWriteComplete += OpcGroupLight_AsyncWriteComplete;
                OpcGroupReset = MachineOpcuaSession.CreateGroup(MachineOpcServer.Groups.Where(g => g.Name == "Reset").FirstOrDefault().Items, "Reset");
                OpcGroupReset.AsyncWriteComplete += OpcGroupReset_AsyncWriteComplete;

                InitHandshakeSubscription();

                InitAlarmSubscription();

                // The work order schedule and bucket stock are loaded only once the PLC session is
                // up.
                UpdateWorkOrderSchedule();

                UpdateBucketStockList();

                // ControlThread runs WriteLight on this dedicated thread. A second connect
                // completion would start another thread alongside the first.
                threadControl = new Thread(new ParameterizedThreadStart(ControlThread));
                threadControl.Start();

                //发送一次PLC重启，避免系统重启后重复进入运行中，重新触发记录日志操作
                Restart(false);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }

        /// <summary>
        /// AttributeIndex is ignored; only a change to true acts, and a change to false does
        /// nothing.
        /// </summary>
        private void RunningHandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                if (Value == true)
                {
                    SystemRunning();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
            
        }

        /// <summary>
        /// The thread parameter is not used.
        /// </summary>
        private void ControlThread(object obj)
        {
            try
            {
                WriteLight();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }

        /// <summary>
        /// A scale raises this event to ask for its next formula. The handler looks up the matching
        /// scale and the first work order in InProduction in list order. It takes that order's
        /// formula for the scale and picks the lowest-numbered section still WaitingMeasuring. For
        /// example, with section 1 measured and sections 2 and 3 waiting, section 2 is chosen. Each
        /// missing level is written to the formula download log instead.
        /// </summary>
        private void Scale_OnSendFormula(ScaleAttribute ScaleProperty)
        {
            try
            {
                var ScaleEx = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                var workOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                    .FirstOrDefault();
                if (workOrder != null && workOrder.ScaleFormulaModels != null)
                {
                    var ScaleFormulaModel = workOrder.ScaleFormulaModels
                        .Where(st => st.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                    if (ScaleFormulaModel != null && ScaleFormulaModel.SectionFormulaModels != null)
                    {
                        var SectionFormulaModel = ScaleFormulaModel.SectionFormulaModels
                            .Where(scs => scs.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring).OrderBy(se => se.Section).FirstOrDefault();
                        if (SectionFormulaModel != null)
                        {
                            // Batch counters come from the scale-level formula, so the section
                            // sent to the scale carries the current batch position.
                            SectionFormulaModel.Batch = ScaleFormulaModel.Batch;
                            SectionFormulaModel.CurrentBatch = ScaleFormulaModel.CurrentBatch;
                            // The shared model is marked InMeasurement before copying, so the copy
                            // carries that state and the next request moves on to the following
                            // section.
                            SectionFormulaModel.SectionProductionEnum = SectionProductionEnum.InMeasurement;

                            // If no scale matches, the section stays marked InMeasurement even
                            // though nothing is written to a scale.
                            if (ScaleEx != null)
                            {
                                // The scale gets a deep copy, so its changes to MeasuringSection
                                // do not alter the work order's own section model; FormulaWrite
                                // then sends it.
                                ScaleEx.MeasuringSection = XMLConvert.DeepCopy<SectionFormulaModel>(SectionFormulaModel);
                                ScaleEx.FormulaWrite();
                            }
                            else
                            {
                                // arrLog is reused as a new list for each message before it is
                                // written.
                                arrLog = new ArrayList();
                                arrLog.Add("未查询到当前磅秤信息" + "CustomMachine_OnSendFormula");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleFormulaDownload, ScaleProperty.ScaleType.ToString());
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("未查询到需要下载段配方" + "CustomMachine_OnSendFormula 段没有等待计量的配方");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleFormulaDownload, ScaleProperty.ScaleType.ToString());
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("未查询到需要下载磅秤配方" + "CustomMachine_OnSendFormula 当前秤没有配方需要下载");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleFormulaDownload, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("未查询到正在下载的工单" + "CustomMachine_OnSendFormula 不存在生产的工单");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleFormulaDownload, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WriteFile);
            }
        }
    }
}
