/*
 * Drives one mixer over OPC UA. It loads a work order's process steps from the database, writes
 * them to the controller, and runs PC-initiated and PLC-initiated handshakes for start, end,
 * continue, cancel, reset, data upload and material calls. The constructor opens a session. That
 * session's ConnectComplete callback builds every write group and handshake object before it
 * subscribes, because the subscription callback writes into those objects. Subscribed values
 * update MixerProperty, MixerValveState and MixerRealTimeProcess, and a change of step number
 * moves the on-screen step states. A background loop samples the live values once per pass for the
 * chart and stores them periodically.
 */
using ControllerLib.Business.Model;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// Holds the session, groups, handshakes and work-order state for one mixer. Callers read the
    /// public handshake fields and model properties. Dispose only resets the guard flags that mark
    /// a write or wait as in progress.
    /// </summary>
    public class MixerEx : IDisposable
    {
        #region 私有属性

        /// <summary>
        /// Scratch list for the readme log. It is replaced by a new ArrayList before each
        /// WriteReadmeLog call, so every log call receives only its own lines and never repeats
        /// earlier entries.
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// Translation tables keyed by language name. Each Hashtable maps a word code to display
        /// text, and UpdateShowProcessLanguage picks the table through systemConfig["Language"].
        /// </summary>
        Dictionary<string, Hashtable> LanguageDic;

        /// <summary>
        /// 系统设置
        /// </summary>
        private Dictionary<string, string> systemConfig;

        /// <summary>
        /// Configuration handed to the session constructor. The shown code uses it only when it
        /// creates the session.
        /// </summary>
        private IOpcuaConfig OPCConfig { get; set; }

        /// <summary>
        /// Server description holding CommType and the item groups. Every Init method looks a group
        /// up by name: Ready, Reset, RealTime, Alarm, Process, NextFlag and one group per
        /// handshake.
        /// </summary>
        private Server OpcServer { get; set; }

        /// <summary>
        /// OPCUA 客户端实现类
        /// </summary>
        IOpcuaSession OpcuaSession;

        /// <summary>
        /// The single subscription over the RealTime group. Its callback,
        /// DataChangeHandshakeSubscription, dispatches each item by ClientHandle into the property
        /// models and the handshake flags.
        /// </summary>
        IOpcuaSubscription OpcuaHandshakeScalesSubscription;

        /// <summary>
        /// One subscription per block of at most 100 alarm items; InitAlarmSubscription sizes and
        /// fills the array.
        /// </summary>
        IOpcuaSubscription[] OpcuaAlarmScalesSubscription;

        /// <summary>
        /// Group written by Ready. Every item in it receives the same bool.
        /// </summary>
        IOpcuaGroup OpcGroupReady;

        /// <summary>
        /// Countdown for the Ready write. It is started with the bool being written, so its elapsed
        /// handler can write that same value again.
        /// </summary>
        Dountdown DountdownReady;

        /// <summary>
        /// Group that Restart sets to all false before it starts the restart handshake.
        /// </summary>
        IOpcuaGroup OpcGroupReset;

        /// <summary>
        /// Group carrying the process-step parameters. Each item is matched to a step by
        /// ServerHandle and to a field by its Type code.
        /// </summary>
        IOpcuaGroup OpcuaGroupProcess;

        /// <summary>
        /// Countdown around a process write. It is stopped by the write-complete handler; if it
        /// elapses first, the write is released and repeated.
        /// </summary>
        Dountdown DountdownProcess;

        /// <summary>
        /// Group that receives the next-flag value, written as short or int according to each
        /// item's Byte width.
        /// </summary>
        IOpcuaGroup OpcuaGroupNextFlag;

        /// <summary>
        /// Countdown around a next-flag write. It is started with the flag value so its elapsed
        /// handler can rewrite the same flag.
        /// </summary>
        Dountdown DountdownNextFlag;

        /// <summary>
        /// PC-initiated handshakes. The PC starts each one with DeviceAction(0), and the completion
        /// handlers only log. Their handshakeValue flags are fed from subscription handles 401 to
        /// 804.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeRestart;

        public IPCRequestHandshake PCRequestHandshakeProcessRun;

        public IPCRequestHandshake PCRequestHandshakeProcessEnd;

        public IPCRequestHandshake PCRequestHandshakeProcessContinue;

        public IPCRequestHandshake PCRequestHandshakeProcessCancel;

        /// <summary>
        /// PC answers to a request raised by the PLC: ReceiveCompleteON, then GetRequestOFF and
        /// ReceiveCompleteOFF close the cycle. Their flags come from subscription handles 101 to
        /// 304.
        /// </summary>
        public IPLCRepuestHandshake PLCRequestHandshakeDataUpload;

        public IPLCRepuestHandshake PLCRequestHandshakeHostCALL;

        public IPLCRepuestHandshake PLCRequestHandshakeRubberCALL;

        /// <summary>
        /// Pause window, shown when the pause signal (handle 31) turns true. Its continue, skip and
        /// cancel callbacks lead back into this class.
        /// </summary>
        private MsgBox.MixerPause mixerPasuse;

        //工单参数
        public Model.MixerWorkOrderModel CurrentWorkOrder { get; set; }

        //密炼机属性
        public MixerAttribute MixerProperty { get; set; }

        //密炼机结果对象
        public Model.MixerProcessModel MixerRealTimeProcess { get; set; }

        //密炼机阀门实时状态
        public Model.MixerValveModel MixerValveState { get; set; }

        //工艺曲线数据
        public List<Model.MixerProcessModel> MixerProcessCharts { get; set; }

        /// <summary>
        /// Turns the first DataTable from the database layer into MixerProcessModel rows in
        /// GetWorkOrderProcess.
        /// </summary>
        Common.ConvertHelper<Model.MixerProcessModel> chMixerProcessModel = new Common.ConvertHelper<Model.MixerProcessModel>();

        /// <summary>
        /// Seventeen record templates keyed by attribute key, filled once by
        /// InitProcessAttributeTemp. OnMixerProcessParameter copies group, ID and name from each
        /// template into one record per step.
        /// </summary>
        Dictionary<string, ControllerModel.ProcessTypeRecordModel> ProcessTypeRecordAttributeTemp { get; set; }

        /// <summary>
        /// Database access built in the constructor. It serves reads of work-order steps and writes
        /// of curve samples and step records.
        /// </summary>
        private ControllerDAL.WorkOrderProcess dboWorkOrderProcess;

        #endregion

        #region 接口事件
        /// <summary>
        /// Signature for events that hand out MixerProperty. That object is the shared snapshot of
        /// PLCError, Running, Ready, Auto and Pause kept current by the subscription callback.
        /// </summary>
        public delegate void ScaleActionEventArgs(MixerAttribute MixerProperty);
        /// <summary>
        /// Raised from a background worker once the live step number falls to 0 after a data
        /// upload. It is invoked without a null check, so a subscriber is expected; if none is
        /// attached, the exception is caught and logged in that worker.
        /// </summary>
        public event ScaleActionEventArgs OnReceiveData;
        /// <summary>
        /// Raised after the PC answer to a host call has been written. It is invoked without a null
        /// check, so a subscriber is expected.
        /// </summary>
        public event ScaleActionEventArgs OnHostCALL;
        /// <summary>
        /// Raised after the PC answer to a rubber call has been written. Like OnHostCALL, it is
        /// invoked without a null check.
        /// </summary>
        public event ScaleActionEventArgs OnRubberCALL;
        /// <summary>
        /// Raised once per alarm item whose ResultID is true, in the order the items arrive in a
        /// subscription batch.
        /// </summary>
        public delegate void MixerAlarmEventArgs(Item AlarmItem);
        public event MixerAlarmEventArgs OnAlarm;
        /// <summary>
        /// Raised when a step of Type 1 or 22 ends, meaning the live step number has moved away
        /// from it. This event is null-checked before the call.
        /// </summary>
        public event ScaleActionEventArgs OnRubberProcessEnd;
        #endregion

        /// <summary>
        /// True while no process write is in flight. ProcessWrite claims the flag under
        /// processWriteLock. The write-complete and countdown handlers release it, as does
        /// ProcessWrite when it has nothing to write or fails.
        /// </summary>
        private bool isProcessWrite = true;

        /// <summary>
        /// Guards only the check-and-set at the start of ProcessWrite, so two callers cannot both
        /// claim isProcessWrite.
        /// </summary>
        private readonly object processWriteLock = new object();

        /// <summary>
        /// True while no next-flag write is in flight. The write task clears it, and the success
        /// path, the countdown handler and Dispose set it again.
        /// </summary>
        private bool isNextFlagWrite = true;

        /// <summary>
        /// Background sampling thread started by the constructor. Its loop never exits on its own.
        /// </summary>
        private Thread ThreadRealChart;

        /// <summary>
        /// Fed from subscription handle 1. Its ValueChange handler refreshes the displayed steps
        /// and writes the process when the value is true. It is created in
        /// OpcuaSession_ConnectComplete, so it stays null until the session connects.
        /// </summary>
        public HandshakeValue RunningHandshakeValue;

        /// <summary>
        /// Fed from subscription handle 31. Its ValueChange handler shows the pause window when the
        /// value is true. It is created alongside RunningHandshakeValue when the session connects.
        /// </summary>
        public HandshakeValue PauseHandshakeValue;

        /// <summary>
        /// Builds the models and the database access, starts the OPC UA session, starts the chart
        /// thread and creates the pause window. Any exception is logged and leaves the object
        /// partly built; for example, if session creation throws, neither the chart thread nor the
        /// pause window exists.
        /// </summary>
        public MixerEx(Dictionary<string, string> systemConfig, IOpcuaConfig OPCConfig, Server OpcServer, Dictionary<string, Hashtable> LanguageDic)
        {
            try
            {
                this.LanguageDic = LanguageDic;
                this.systemConfig = systemConfig;
                // The connstring entry is a format string, filled with DBIP and 15 as its
                // arguments. If either key is absent, the parameterless WorkOrderProcess
                // constructor is used instead.
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                    dboWorkOrderProcess = new ControllerDAL.WorkOrderProcess(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                else
                    dboWorkOrderProcess = new ControllerDAL.WorkOrderProcess();

                CurrentWorkOrder = new Model.MixerWorkOrderModel();
                MixerProperty = new MixerAttribute();
                MixerValveState = new Model.MixerValveModel();

                MixerProcessCharts = new List<Model.MixerProcessModel>();
                ProcessTypeRecordAttributeTemp = new Dictionary<string, ControllerModel.ProcessTypeRecordModel>();
                // Must run after the dictionary is created on the line above. Dictionary.Add would
                // throw on a second call with the same keys, so this happens once per instance.
                InitProcessAttributeTemp();

                MixerRealTimeProcess = new Model.MixerProcessModel();
                // Subscribed before the session starts, so step changes written into
                // MixerRealTimeProcess by the first subscription data already reach
                // MixerRealTimeProcess_IntValueChange.
                MixerRealTimeProcess.IntValueChange += MixerRealTimeProcess_IntValueChange;

                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;
                // CommType 0 selects ZJSession and any other value selects OpcuaSession. The same
                // split decides the subscription and handshake classes in every Init method.
                if (OpcServer.CommType == 0)
                {
                    OpcuaSession = new ZJSession(OPCConfig, OpcServer);
                    // The handler is attached before Create is called, so it is in place however
                    // soon Create completes the connection.
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, "Mixer");
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                
                // The thread reads CurrentWorkOrder and MixerRealTimeProcess, both created above,
                // so it must start after them. As a background thread it does not keep the process
                // alive at exit.
                ThreadRealChart = new Thread(ChartThread);
                ThreadRealChart.IsBackground = true;
                ThreadRealChart.Start();

                // Created on the constructor's thread. PauseHandshakeValue_ValueChange later
                // reaches the window through its Dispatcher, which belongs to that thread.
                mixerPasuse = new MsgBox.MixerPause();
                mixerPasuse.ProcessContinue += mixerPasuse_ProcessContinue;
                mixerPasuse.ProcessSkip += mixerPasuse_ProcessSkip;
                mixerPasuse.ProcessCancel += mixerPasuse_ProcessCancel;
                // Optional setting copied into the valve model. If the key is missing, the model
                // keeps its own default.
                if (systemConfig.ContainsKey("HighMixerORBanburyMixer"))
                {
                    MixerValveState.HighMixerORBanburyMixer = systemConfig["HighMixerORBanburyMixer"];
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Runs the whole group and handshake setup without inspecting Status, so every
        /// ConnectComplete callback repeats it. An exception stops the remaining steps, which are
        /// logged at the end.
        /// </summary>
        private void OpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                // The handshake value objects must exist before the subscription starts, because
                // handles 1 and 31 in DataChangeHandshakeSubscription write SinglePoint on them.
                PauseHandshakeValue = new HandshakeValue();
                PauseHandshakeValue.ValueChange += PauseHandshakeValue_ValueChange;
                RunningHandshakeValue = new HandshakeValue();
                RunningHandshakeValue.ValueChange += RunningHandshakeValue_ValueChange;

                // FirstOrDefault().Items throws if there is no group named Ready. The exception
                // lands in the catch below and skips every later step here, both subscriptions
                // included.
                OpcGroupReady = OpcuaSession.CreateGroup(OpcServer.Groups.Where(g => g.Name == "Ready").FirstOrDefault().Items, "Ready");
                OpcGroupReady.AsyncWriteComplete += OpcGroupReady_AsyncWriteComplete;
                // Countdown built with 5 as its argument. The process and next-flag countdowns use
                // the same argument.
                DountdownReady = new Dountdown(5);
                DountdownReady.TimeElapsedComplete += DountdownReady_TimeElapsedComplete;

                // The same lookup pattern as Ready: a missing Reset group throws and skips the
                // rest of this setup.
                OpcGroupReset = OpcuaSession.CreateGroup(OpcServer.Groups.Where(g => g.Name == "Reset").FirstOrDefault().Items, "Reset");
                OpcGroupReset.AsyncWriteComplete += OpcGroupReset_AsyncWriteComplete;

                // Each Init call below has its own try/catch, so a missing group leaves only that
                // object unset and does not stop the others.
                InitLoadProcess();
                InitLoadNextFlag();
                InitLoadRestart();
                InitLoadProcessRun();
                InitLoadProcessContinue();
                InitLoadProcessCancel();
                InitLoadProcessEnd();
                InitLoadHandshakeDataUpload();
                InitLoadHandshakeHostCALL();
                InitLoadHandshakeRubberCALL();

                // Both subscriptions are created last. Their callbacks dereference the handshake
                // objects built above; a value for handle 101 arriving while
                // PLCRequestHandshakeDataUpload is null would throw inside the callback and drop
                // the rest of that batch.
                InitHandshakeSubscription();

                InitAlarmSubscription();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Each pass takes about one second, because of the Sleep at the end. While an order is
        /// active, a pass appends one chart point copied from the live values. Every
        /// SaveCurveInterval passes it also stores one curve sample through
        /// AddProcessDataCollection.
        /// </summary>
        private void ChartThread(object obj)
        {
            try
            {
                // Pass counter used for the save interval. It is reset only when a save happens.
                int intSecond = 0;
                int intCurrentBatch = 0;
                int intRank = 0;
                while (true)
                {
                    try
                    {
                        // Samples only while an order with a positive CurrentBatch is loaded.
                        // Otherwise the chart is cleared and both counters are reset, so the next
                        // batch starts again at rank 0.
                        if (CurrentWorkOrder.WorkOrderNo != "" && CurrentWorkOrder.CurrentBatch > 0)
                        {
                            // A change of batch restarts the chart. For example, moving from batch
                            // 3 to batch 4 clears all points and the next point gets rank 0.
                            if (CurrentWorkOrder.CurrentBatch != intCurrentBatch)
                            {
                                intRank = 0;
                                intCurrentBatch = CurrentWorkOrder.CurrentBatch;
                                MixerProcessCharts.Clear();
                            }
                            // Removes one point before adding one, so the list settles at XLength
                            // plus one. With XLength 100: at 101 points, one is removed (100) and
                            // one added (101).
                            if (MixerProcessCharts.Count > Business.Component.MachineAttribute.XLength)
                            {
                                MixerProcessCharts.RemoveAt(0);
                            }
                            // The initializer runs in order, so OrderRank takes intRank before the
                            // increment and the TimeSpan takes it after. The first point has rank
                            // 0 and a span of 1 second, the second has rank 1 and 2 seconds.
                            MixerProcessCharts.Add(new Model.MixerProcessModel()
                            {
                                OrderRank = intRank++,
                                OrderRankTimeSpan = new TimeSpan(0, 0, intRank),
                                ActualCurrent = MixerRealTimeProcess.ActualCurrent,
                                ActualPower = MixerRealTimeProcess.ActualPower,
                                ActualPressure = MixerRealTimeProcess.ActualPressure,
                                ActualSpeed = MixerRealTimeProcess.ActualSpeed,
                                ActualTemperature = MixerRealTimeProcess.ActualTemperature
                            });
                        }
                        else
                        {
                            MixerProcessCharts.Clear();
                            intCurrentBatch = 0;
                            intRank = 0;
                        }
                        // With SaveCurveInterval 5 and intSecond starting at 0, the first save
                        // happens on the sixth pass. After it, intSecond goes 0 to 1, and the
                        // saves repeat every fifth pass.
                        if (intSecond >= Business.Component.MachineAttribute.SaveCurveInterval)
                        {
                            intSecond = 0;
                            AddProcessDataCollection();
                        }
                        intSecond++;
                    }
                    catch (Exception ex)
                    {
                        // The inner catch keeps the loop running after an error in one pass. The
                        // outer catch is reached only if something outside the loop throws.
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                    }
                    // Fixes the sampling pace; the chart's time axis and the save interval are
                    // both counted in these one-second passes.
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Reacts only to a true Running value: it rebuilds the displayed steps and starts the
        /// process write. A false value is ignored.
        /// </summary>
        private void RunningHandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                if (Value)
                {
                    // Passing true sends the loaded steps to the controller. The write happens
                    // only if an order is loaded with steps and a positive Batch.
                    RefreshCurrentBatchProcess(true);
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Shows the pause window on a true pause signal. The false case does nothing, so the
        /// window stays open until its own buttons or code close it.
        /// </summary>
        private void PauseHandshakeValue_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                if (Value)
                {
                    // Dispatcher.Invoke runs the show on the window's thread and blocks the
                    // subscription callback until the lambda returns.
                    mixerPasuse.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            // Sets the application's main window as owner, so the pause window
                            // stays attached to it.
                            mixerPasuse.Owner = System.Windows.Application.Current.MainWindow;
                            mixerPasuse.Show();
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// With isWriteProcess true and a loaded order, it rebuilds ShowProcessModels, resets their
        /// metering state and writes the process. With false, it only resets the metering state of
        /// the steps already displayed.
        /// </summary>
        public void RefreshCurrentBatchProcess(bool isWriteProcess)
        {
            try
            {
                if (isWriteProcess)
                {
                    if (!string.IsNullOrWhiteSpace(CurrentWorkOrder.WorkOrderNo) && CurrentWorkOrder.MixerProcessModels != null && CurrentWorkOrder.Batch > 0)
                    {
                        // The order matters: AddShowProcess creates fresh step copies,
                        // UpdateShowProcessMeteringState zeroes their actuals, and only then does
                        // ProcessWrite send the set-points.
                        AddShowProcess();    //current process
                        UpdateShowProcessMeteringState();
                        ProcessWrite();
                    }
                }
                else
                {
                    UpdateShowProcessMeteringState();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 刷新界面上的工艺
        /// </summary>
        private void UpdateShowProcessLanguage()
        {
            try
            {
                // Requires a Language key in systemConfig and a matching table. Otherwise all
                // messages keep their current text.
                if (systemConfig.ContainsKey("Language") && LanguageDic != null && LanguageDic.ContainsKey(systemConfig["Language"]))
                {
                    var lw = LanguageDic[systemConfig["Language"]];
                    if (CurrentWorkOrder != null && CurrentWorkOrder.ShowProcessModels != null && CurrentWorkOrder.ShowProcessModels.Count > 0)
                    {
                        foreach (var showItem in CurrentWorkOrder.ShowProcessModels)
                        {
                            // Logs the word code of every step each time the language is applied.
                            arrLog = new ArrayList();
                            arrLog.Add("多语言编号" + showItem.WordCode);
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");


                            // Steps with ConfigCode IN1 carry several comma-separated codes, and
                            // their texts are joined without a separator. For WordCode "A,B" with
                            // A→"x" and B→"y" the message becomes "xy"; unknown codes add nothing,
                            // and an all-unknown list leaves an empty message.
                            if (showItem.ConfigCode == "IN1")
                            {
                                string[] arrWordCode = showItem.WordCode.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                showItem.ProcessMassage = "";
                                foreach (string item in arrWordCode)
                                {
                                    if (lw.ContainsKey(item))
                                        showItem.ProcessMassage = showItem.ProcessMassage + lw[item];
                                }
                            }
                            else
                            {
                                // Other steps use one code. A missing translation leaves
                                // ProcessMassage as it came from the database copy.
                                if (lw.ContainsKey(showItem.WordCode))
                                {
                                    showItem.ProcessMassage = lw[showItem.WordCode].ToString();
                                }
                                else
                                {
                                    showItem.ProcessMassage = showItem.ProcessMassage;
                                }
                            }

                            // The condition text is translated only for steps with a positive
                            // Condition. A missing code keeps the existing text.
                            if (showItem.Condition > 0)
                            {
                                if (lw.ContainsKey(showItem.ConditionWordCode))
                                {
                                    showItem.ConditionMassage = lw[showItem.ConditionWordCode].ToString();
                                }
                                else
                                {
                                    showItem.ConditionMassage = showItem.ConditionMassage;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 当前批次重置
        /// </summary>
        private void UpdateShowProcessMeteringState()
        {
            try
            {
                // Puts every displayed step back to WaitMetering with all actual values zero.
                // MixerRealTimeProcess_IntValueChange later fills the actuals step by step.
                if (CurrentWorkOrder != null && CurrentWorkOrder.ShowProcessModels != null && CurrentWorkOrder.ShowProcessModels.Count > 0)
                {
                    foreach (var showItem in CurrentWorkOrder.ShowProcessModels)
                    {
                        showItem.ActualCurrent = 0;
                        showItem.ActualMixingTime = 0;
                        showItem.ActualPower = 0;
                        showItem.ActualPressure = 0;
                        showItem.ActualSpeed = 0;
                        showItem.ActualTemperature = 0;
                        showItem.MeteringEnum = Business.Enum.MeteringEnum.WaitMetering;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 向界面工艺写入工艺
        /// </summary>
        private void AddShowProcess()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(CurrentWorkOrder.WorkOrderNo) && CurrentWorkOrder.MixerProcessModels != null && CurrentWorkOrder.Batch > 0)
                {
                    // Expects ShowProcessModels to be non-null. It is cleared and refilled, so
                    // bindings to that list see a full rebuild.
                    CurrentWorkOrder.ShowProcessModels.Clear();
                    // Steps are copied in SN order into new objects. Live updates to the displayed
                    // steps therefore never change MixerProcessModels. StartTime, EndTime and the
                    // actual values are not copied and start at their defaults.
                    foreach (var item in CurrentWorkOrder.MixerProcessModels.OrderBy(sn => sn.SN))
                    {
                        CurrentWorkOrder.ShowProcessModels.Add(new Model.MixerProcessModel()
                        {
                            ArrDischargeScale = item.ArrDischargeScale,
                            Batch = item.Batch,
                            Condition = item.Condition,
                            ConfigCode = item.ConfigCode,
                            CurrentBatch = item.CurrentBatch,
                            D = item.D,
                            DischargeScale = item.DischargeScale,
                            DownTime = item.DownTime,
                            FinishBatch = item.FinishBatch,
                            FormulaName = item.FormulaName,
                            FormulaNo = item.FormulaNo,
                            HighLowSpeed = item.HighLowSpeed,
                            I = item.I,
                            IsLowMixer = item.IsLowMixer,
                            MaxRotatingSpeed = item.MaxRotatingSpeed,
                            MinRotatingSpeed = item.MinRotatingSpeed,
                            MixingTime = item.MixingTime,
                            P = item.P,
                            Pressure = item.Pressure,
                            ProcessMassage = item.ProcessMassage,
                            SN = item.SN,
                            Speed = item.Speed,
                            StepNo = item.StepNo,
                            Temperature = item.Temperature,
                            TippingBucketTime = item.TippingBucketTime,
                            Type = item.Type,
                            UpTime = item.UpTime,
                            WordCode = item.WordCode,
                            WorkOrderNo = item.WorkOrderNo,
                            ConditionWordCode = item.ConditionWordCode,
                            ConditionMassage = item.ConditionMassage,
                            MeteringEnum = Business.Enum.MeteringEnum.WaitMetering
                        });
                    }

                    //多语言
                    UpdateShowProcessLanguage();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #region 密炼机握手Opcua

        /// <summary>
        /// 密炼机握手
        /// </summary>
        private void InitHandshakeSubscription()
        {
            try
            {
                if (OpcServer != null)
                {
                    // If no RealTime group exists, no subscription is made and no error is logged.
                    // MixerProperty, the valve state and the handshake flags then never update.
                    var group = OpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    if (group != null && group.Items != null)
                    {
                        //创建订阅
                        if (OpcServer.CommType == 0)
                        {
                            // Both subscription classes receive the same items and callback.
                            // CommType decides which implementation is used.
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(OpcuaSession, group.Items, "MixerRealTime", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeHandshakeSubscription));
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription = new OpcuaSubscription(OpcuaSession, group.Items, "MixerRealTime", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeHandshakeSubscription));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 密炼机握手OPCUA回调函数
        /// </summary>
        /// <param name="values"></param>
        private void DataChangeHandshakeSubscription(Item[] values, object requestHandle)
        {
            try
            {
                // Handles each item of a batch in turn. An exception in one item ends the whole
                // batch at the catch below.
                foreach (var value in values)
                {
                    // Items whose ResultID is false are skipped and leave the previous value in
                    // place.
                    if (value.ResultID)
                    {
                        switch (value.ClientHandle)
                        {
                            // Handles 0 to 2 carry plain bools. The casts unbox directly, so the
                            // item value must be a boxed bool.
                            case 0:
                                MixerProperty.PLCError = (bool)value.Value;
                                break;
                            case 1:
                                MixerProperty.Running = (bool)value.Value;
                                // Writing SinglePoint feeds the running handshake value object,
                                // whose ValueChange handler starts the process write on true.
                                RunningHandshakeValue.SinglePoint = (bool)value.Value;
                                break;
                            case 2:
                                MixerProperty.Ready = (bool)value.Value;
                                break;
                            case 10: //工艺号
                                // Byte gives the register width: 1 means a boxed Int16 and 2 a
                                // boxed int. Unboxing requires that exact type, and any other Byte
                                // value leaves the field unchanged.
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.SN = (Int16)value.Value;
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.SN = (int)value.Value;
                                }
                                break;
                            case 11:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.Type = (Int16)value.Value;
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.Type = (int)value.Value;
                                }
                                break;
                            case 12:
                                if (value.Byte == 1)
                                {
                                    // Scales the raw integer by 10 to the power DecimalDigit
                                    // through double and string. Raw 1234 with DecimalDigit 1
                                    // gives 123.4, and with DecimalDigit 0 it stays 1234.
                                    MixerRealTimeProcess.ActualPressure = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualPressure = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            case 13:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.ActualSpeed = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualSpeed = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            case 14:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.ActualTemperature = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualTemperature = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            case 15:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.ActualCurrent = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualCurrent = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            case 16:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.ActualPower = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualPower = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            case 17:
                                if (value.Byte == 1)
                                {
                                    MixerRealTimeProcess.ActualMixingTime = decimal.Parse(((Int16)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                else if (value.Byte == 2)
                                {
                                    MixerRealTimeProcess.ActualMixingTime = decimal.Parse(((int)value.Value / Math.Pow(10, value.DecimalDigit)).ToString());
                                }
                                break;
                            // Handles 20 to 41 copy valve and motor bools into MixerValveState,
                            // which the pause handlers read through MixerControlMode.
                            case 20:
                                MixerValveState.FeedingDoorOpenEnough = (bool)value.Value;
                                break;
                            case 21:
                                MixerValveState.FeedingDoorCloseEnough = (bool)value.Value;
                                break;
                            case 22:
                                MixerValveState.TopRamUpEnough = (bool)value.Value;
                                break;
                            case 23:
                                MixerValveState.TopRamMiddleEnough = (bool)value.Value;
                                break;
                            case 24:
                                MixerValveState.OpenDischargeDoorEnough = (bool)value.Value;
                                break;
                            case 25:
                                MixerValveState.CloseDischargeDoorEnough = (bool)value.Value;
                                break;
                            case 26:
                                // Handle 26 drives both MixerControlMode and MixerProperty.Auto.
                                // The pause buttons act only while this value is true.
                                MixerValveState.MixerControlMode = (bool)value.Value;
                                MixerProperty.Auto = (bool)value.Value;
                                break;
                            case 27:
                                MixerValveState.DischargeDoorLockEnough = (bool)value.Value;
                                break;
                            case 28:
                                MixerValveState.DischargeDoorUnLockEnough = (bool)value.Value;
                                break;
                            case 29:
                                MixerValveState.HostMotorStop = (bool)value.Value;
                                break;
                            case 30:
                                MixerValveState.HostMotorRun = (bool)value.Value;
                                break;
                            case 31:
                                // Handle 31 updates three places. The last one,
                                // PauseHandshakeValue, shows the pause window when the value turns
                                // true.
                                MixerProperty.Pause = (bool)value.Value;
                                MixerValveState.MixerPause = (bool)value.Value;
                                PauseHandshakeValue.SinglePoint = (bool)value.Value;
                                break;
                            case 32:
                                MixerValveState.FeedingDoorOpen = (bool)value.Value;
                                break;
                            case 33:
                                MixerValveState.FeedingDoorClose = (bool)value.Value;
                                break;
                            case 34:
                                MixerValveState.TopRamUp = (bool)value.Value;
                                break;
                            case 35:
                                MixerValveState.TopRamDown = (bool)value.Value;
                                break;
                            case 36:
                                MixerValveState.OpenDischargeDoor = (bool)value.Value;
                                break;
                            case 37:
                                MixerValveState.CloseDischargeDoor = (bool)value.Value;
                                break;
                            case 38:
                                MixerValveState.DischargeDoorLock = (bool)value.Value;
                                break;
                            case 39:
                                MixerValveState.DischargeDoorUnLock = (bool)value.Value;
                                break;
                            case 40:
                                MixerValveState.ReverseOrFallen = (bool)value.Value;
                                break;
                            case 41:
                                MixerValveState.ExistLatch = (bool)value.Value;
                                break;
                            //数据上传
                            case 101:
                                // From here the hundreds digit selects the handshake and the units
                                // digit the flag: 1 Start, 2 Request, 3 Receive, 4 Complete. For
                                // example, 203 is the host call Receive flag.
                                PLCRequestHandshakeDataUpload.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 102:
                                PLCRequestHandshakeDataUpload.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 103:
                                PLCRequestHandshakeDataUpload.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 104:
                                PLCRequestHandshakeDataUpload.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //主磅叫料
                            case 201:
                                PLCRequestHandshakeHostCALL.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 202:
                                PLCRequestHandshakeHostCALL.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 203:
                                PLCRequestHandshakeHostCALL.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 204:
                                PLCRequestHandshakeHostCALL.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //胶料叫料
                            case 301:
                                PLCRequestHandshakeRubberCALL.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 302:
                                PLCRequestHandshakeRubberCALL.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 303:
                                PLCRequestHandshakeRubberCALL.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 304:
                                PLCRequestHandshakeRubberCALL.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //工序启动
                            case 401:
                                // Handles 401 to 804 feed the PC-initiated handshakes (run,
                                // restart, end, cancel, continue) in the same Start, Request,
                                // Receive, Complete pattern.
                                PCRequestHandshakeProcessRun.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 402:
                                PCRequestHandshakeProcessRun.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 403:
                                PCRequestHandshakeProcessRun.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 404:
                                PCRequestHandshakeProcessRun.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //设定复归
                            case 501:
                                PCRequestHandshakeRestart.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 502:
                                PCRequestHandshakeRestart.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 503:
                                PCRequestHandshakeRestart.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 504:
                                PCRequestHandshakeRestart.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //工序结束
                            case 601:
                                PCRequestHandshakeProcessEnd.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 602:
                                PCRequestHandshakeProcessEnd.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 603:
                                PCRequestHandshakeProcessEnd.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 604:
                                PCRequestHandshakeProcessEnd.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //工序取消
                            case 701:
                                PCRequestHandshakeProcessCancel.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 702:
                                PCRequestHandshakeProcessCancel.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 703:
                                PCRequestHandshakeProcessCancel.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 704:
                                PCRequestHandshakeProcessCancel.handshakeValue.Complete = (bool)value.Value;
                                break;

                            //工序继续
                            case 801:
                                PCRequestHandshakeProcessContinue.handshakeValue.Start = (bool)value.Value;
                                break;
                            case 802:
                                PCRequestHandshakeProcessContinue.handshakeValue.Request = (bool)value.Value;
                                break;
                            case 803:
                                PCRequestHandshakeProcessContinue.handshakeValue.Receive = (bool)value.Value;
                                break;
                            case 804:
                                PCRequestHandshakeProcessContinue.handshakeValue.Complete = (bool)value.Value;
                                break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region Alarm 下载开启订阅
        /// <summary>
        /// 下载开启订阅
        /// </summary>
        private void InitAlarmSubscription()
        {
            try
            {
                if (OpcServer != null)
                {
                    // Only the Alarm group with Num 1 is subscribed.
                    var group = OpcServer.Groups.Where(n => n.Name == "Alarm" && n.Num == 1).FirstOrDefault();
                    if (group != null && group.Items != null)
                    {
                        List<List<Item>> strOPCDChildTemp = new List<List<Item>>();
                        // Splits the items into blocks of 100 with a growing Take and a fixed
                        // Skip. With 250 items: Take(100).Skip(0) gives 0–99, Take(200).Skip(100)
                        // gives 100–199, and Take(300).Skip(200) gives 200–249, so three
                        // subscriptions are made.
                        int intTakeCount = 100;
                        for (int i = 0; i < group.Items.Count; i += 100)
                        {
                            strOPCDChildTemp.Add(group.Items.Take(intTakeCount).Skip(i).ToList());
                            intTakeCount += 100;
                        }
                        // Array length equals the number of blocks. An empty item list yields a
                        // zero-length array and no subscription.
                        OpcuaAlarmScalesSubscription = new IOpcuaSubscription[strOPCDChildTemp.Count()];
                        for (int i = 0; i < OpcuaAlarmScalesSubscription.Length; i++)
                        {
                            //创建订阅
                            if (OpcServer.CommType == 0)
                            {
                                OpcuaAlarmScalesSubscription[i] = new ZJSubscription(OpcuaSession, strOPCDChildTemp[i], "Alarm", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeAlarmSubscription));
                            }
                            else
                            {
                                OpcuaAlarmScalesSubscription[i] = new OpcuaSubscription(OpcuaSession, strOPCDChildTemp[i], "Alarm", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeAlarmSubscription));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// OPCUA订阅回调函数
        /// </summary>
        /// <param name="values"></param>
        private void DataChangeAlarmSubscription(Item[] values, object requestHandle)
        {
            try
            {
                foreach (var value in values)
                {
                    if (value.ResultID)
                    {
                        // Forwards each good alarm item individually. Bad items are dropped
                        // without logging.
                        if (OnAlarm != null)
                            OnAlarm.Invoke(value);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region Process 下载
        /// <summary>
        /// 加载ProcessOPCUA
        /// </summary>
        private void InitLoadProcess()
        {
            try
            {
                // Passes the whole group object, not just its items as for Ready and Reset. The
                // completion handler chains success into ProcessRun.
                OpcuaGroupProcess = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "Process").FirstOrDefault());
                OpcuaGroupProcess.AsyncWriteComplete += OpcuaGroupProcess_AsyncWriteComplete;
                DountdownProcess = new Dountdown(5);
                DountdownProcess.TimeElapsedComplete += DountdownProcess_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 发起工艺写入
        /// </summary>
        public void ProcessWrite()
        {
            // Records whether this call took the write flag, so the catch releases the flag only
            // for a write it owns.
            bool isClaimed = false;
            try
            {
                // The check and the claim happen together under the lock. A second caller arriving
                // during a write logs and returns without writing.
                lock (processWriteLock)
                {
                    if (!isProcessWrite)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("写入工艺过程中........");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                        return;
                    }
                    isProcessWrite = false;
                    isClaimed = true;
                }
                // Every item is zeroed first, with the width set by Byte. Items that match no step
                // SN are therefore sent as 0 rather than keeping values from an earlier order.
                short s1 = 0;
                int s2 = 0;
                foreach (var item in OpcuaGroupProcess.Items)
                {
                    switch (item.Byte)
                    {
                        case 1:
                            item.Value = s1;
                            break;
                        case 2:
                            item.Value = s2;
                            break;
                    }
                }

                // With no steps loaded, the zeroed values are not sent and the flag is released at
                // the else branch.
                if (CurrentWorkOrder.MixerProcessModels != null)
                {
                    // The task is created here but started only after the loop below has filled
                    // the item values, so AsyncWrite sends the complete set.
                    var ProcessWriteTask = new Task(() =>
                    {
                        try
                        {
                            var processLog = new ArrayList();
                            processLog.Add("开始写入工艺数据");
                            Common.Log.GetIns().WriteReadmeLog(processLog, Common.Log.LogType.Warning, "Mixer");
                            // The flag is cleared again inside the task. A handler that released
                            // it between the claim and this point does not leave a write
                            // unguarded.
                            isProcessWrite = false;

                            // The countdown starts before the asynchronous write, so a write whose
                            // completion never arrives is repeated by
                            // DountdownProcess_TimeElapsedComplete.
                            DountdownProcess.Start();

                            // The request handle 0 is not read by
                            // OpcuaGroupProcess_AsyncWriteComplete.
                            OpcuaGroupProcess.AsyncWrite(OpcuaGroupProcess.Items.ToArray(), (object)0);

                            processLog = new ArrayList();
                            processLog.Add("写入工艺数据结束");
                            Common.Log.GetIns().WriteReadmeLog(processLog, Common.Log.LogType.Warning, "Mixer");
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                        }
                    });
                    // Steps are processed in SN order. Later steps with a duplicate SN overwrite
                    // earlier values in the same items.
                    var WorkOrderProcessList = CurrentWorkOrder.MixerProcessModels.OrderBy(sn => sn.SN);
                    foreach (var item in WorkOrderProcessList)
                    {
                        // An item belongs to a step when its ServerHandle equals the step SN, and
                        // its Type string then picks which step field it carries.
                        foreach (var valueItem in OpcuaGroupProcess.Items.Where(sh => sh.ServerHandle == item.SN))
                        {
                            // Type codes map to fields: 1 step type, 2 mixing time, 3 temperature,
                            // 4 speed, 5 pressure, 6 condition, 7 tipping bucket time, 8 up time,
                            // 9 down time, 10 discharge scale, 11 SN. Unknown codes keep the zero
                            // set earlier.
                            switch (valueItem.Type)
                            {
                                case "1":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)item.Type;
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)item.Type;
                                    }
                                    break;
                                case "2":
                                    if (valueItem.Byte == 1)
                                    {
                                        // Scaled values are floored, not rounded. MixingTime 12.35
                                        // with DecimalDigit 1 gives 123.5, which floors to 123. A
                                        // result outside the short or int range throws
                                        // OverflowException, which the outer catch logs after
                                        // releasing the flag.
                                        valueItem.Value = (short)Math.Floor(item.MixingTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)Math.Floor(item.MixingTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    break;
                                case "3":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)Math.Floor(item.Temperature * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)Math.Floor(item.Temperature * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    break;
                                case "4":
                                    if (valueItem.Byte == 1)
                                    {
                                        // Speed, condition and tipping bucket time are sent
                                        // unscaled; DecimalDigit is ignored for these codes.
                                        valueItem.Value = (short)item.Speed;
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)item.Speed;
                                    }
                                    break;
                                case "5":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)Math.Floor(item.Pressure * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)Math.Floor(item.Pressure * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    break;
                                case "6":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)item.Condition;
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)item.Condition;
                                    }
                                    break;
                                case "7":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)item.TippingBucketTime;
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)item.TippingBucketTime;
                                    }
                                    break;
                                case "8":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)Math.Floor(item.UpTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)Math.Floor(item.UpTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    break;
                                case "9":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (short)Math.Floor(item.DownTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)Math.Floor(item.DownTime * (decimal)Math.Pow(10, valueItem.DecimalDigit));
                                    }
                                    break;
                                case "10":
                                    if (valueItem.Byte == 1)
                                    {
                                        // DischargeScale is a string and is parsed here. A
                                        // non-numeric value throws, and the write is abandoned
                                        // through the outer catch.
                                        valueItem.Value = (Int16.Parse(item.DischargeScale));
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int.Parse(item.DischargeScale));
                                    }
                                    break;
                                case "11":
                                    if (valueItem.Byte == 1)
                                    {
                                        valueItem.Value = (Int16)item.SN;
                                    }
                                    else if (valueItem.Byte == 2)
                                    {
                                        valueItem.Value = (int)item.SN;
                                    }
                                    break;
                            }
                        }
                    }
                    // Starts the write only now that every matching item holds its step value.
                    ProcessWriteTask.Start();
                }
                else
                {
                    // Releases the flag claimed above when there are no steps to write.
                    isProcessWrite = true;
                }
            }
            catch (Exception ex)
            {
                // The flag is released only if this call claimed it. A call that was turned away
                // at the guard must not free another call's write.
                if (isClaimed) isProcessWrite = true;
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工艺数据写入完成
        /// </summary>
        /// <param name="ItemValues"></param>
        private void OpcuaGroupProcess_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Success means no item reports ResultID false; an empty result array also counts
                // as success. Success stops the countdown and starts the process-run handshake.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    isProcessWrite = true;
                    DountdownProcess.Stop();
                    arrLog = new ArrayList();
                    arrLog.Add("工艺写入成功,发起工艺启动交握");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    // ProcessRun runs in this completion callback, so the PLC receives the run
                    // handshake only after every parameter write succeeded.
                    ProcessRun();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入工艺详细资料失败,重写写工艺");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    // On failure the flag is released and the countdown stopped before
                    // ProcessWrite claims them again. Each failure starts another full write with
                    // no retry count.
                    isProcessWrite = true;
                    DountdownProcess.Stop();
                    ProcessWrite();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工艺数据写入超时
        /// </summary>
        private void DountdownProcess_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // The flag is released first, because ProcessWrite would otherwise refuse the
                // rewrite at its guard.
                isProcessWrite = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 写入工艺详细资料失败,重写写工艺,写入超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                ProcessWrite();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 旗标下载订阅
        /// <summary>
        /// 加载NextFlagOPCUA
        /// </summary>
        private void InitLoadNextFlag()
        {
            try
            {
                // The completion handler unboxes the request handle as Int16, so every AsyncWrite
                // on this group must pass an Int16.
                OpcuaGroupNextFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "NextFlag").FirstOrDefault());
                OpcuaGroupNextFlag.AsyncWriteComplete += OpcuaGroupNextFlag_AsyncWriteComplete;
                DountdownNextFlag = new Dountdown(5);
                DountdownNextFlag.TimeElapsedComplete += DountdownNextFlag_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 下一次旗标
        /// </summary>
        public void NextFlagWrite(Int16 NextFlag)
        {
            try
            {
                // Without a lock, this guard only turns away calls made while an earlier write
                // task has already cleared the flag.
                if (!isNextFlagWrite)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入旗标过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    return;
                }

                // One value per register width: items with Byte 1 get the Int16, and items with
                // Byte 2 get the same number widened to int.
                Int16 NextFlag1 = NextFlag;
                int NextFlag2 = NextFlag;

                foreach (var item in OpcuaGroupNextFlag.Items)
                {
                    switch (item.Byte)
                    {
                        case 1:
                            item.Value = NextFlag1;
                            break;
                        case 2:
                            item.Value = NextFlag2;
                            break;
                    }
                }

                var WriteNextFlagTask = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始写入下一次旗标");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                        isNextFlagWrite = false;

                        // The flag value is passed to the countdown so its elapsed handler can
                        // write the same flag again.
                        DountdownNextFlag.Start(NextFlag);

                        // NextFlag is boxed as Int16, which the completion handler's cast depends
                        // on.
                        OpcuaGroupNextFlag.AsyncWrite(OpcuaGroupNextFlag.Items.ToArray(), (object)NextFlag);

                        arrLog = new ArrayList();
                        arrLog.Add("写入下一次旗标结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                    }
                });
                WriteNextFlagTask.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 下一次旗标写入完成
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcuaGroupNextFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Unboxes the Int16 passed as request handle. Any other boxed type would throw
                // here and end in the catch.
                var NextFlag = ((Int16)requestHandle);
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    isNextFlagWrite = true;
                    DountdownNextFlag.Stop();
                    arrLog = new ArrayList();
                    arrLog.Add("下一次旗标写入成功,结束数据上传交握");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    // A successful flag write is what releases the data upload handshake. Until a
                    // NextFlagWrite succeeds, the PLC's upload request stays answered ON.
                    PLCRequestHandshakeDataUpload.GetRequestOFF();
                    // Flag value 3 also writes Ready false after the upload handshake has been
                    // told to finish.
                    if (NextFlag == 3)
                    {
                        Ready(false);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入下一次旗标失败,重写下一次旗标");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    // isNextFlagWrite is still false on this path, so this call returns at its
                    // guard. The rewrite then comes from DountdownNextFlag, which was not stopped.
                    NextFlagWrite(NextFlag);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 下一次旗标写入超时
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void DountdownNextFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Without countdown arguments the rewrite sends 0. With them, the first argument
                // must be the boxed Int16 given to Start.
                Int16 writeNextFlag = 0;
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    writeNextFlag = ((Int16)ActionEventArgs[0]);
                }
                // Released first so NextFlagWrite passes its guard for the rewrite.
                isNextFlagWrite = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 写入下一次旗标失败,重写下一次旗标,写入超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                NextFlagWrite(writeNextFlag);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 设定复归下载

        /// <summary>
        /// 加载复归OPCUA
        /// </summary>
        private void InitLoadRestart()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    // Uses the Restart group. A missing group or a failing constructor leaves
                    // PCRequestHandshakeRestart null, which Restart's completion path checks.
                    PCRequestHandshakeRestart = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "Restart").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeRestart = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "Restart").FirstOrDefault());
                }
                PCRequestHandshakeRestart.DeviceActionComplete += PCRequestHandshakeRestart_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 复归
        /// </summary>
        public virtual void Restart()
        {
            try
            {
                // Clears the loaded work order before the reset points are written. A failed reset
                // write comes back here and clears it again.
                CurrentWorkOrder.Dispose();
                // All reset items are set to false in place and written as one asynchronous batch.
                // The handle 0 is not read by the completion handler.
                OpcGroupReset.Items.ForEach(v => v.Value = false);
                OpcGroupReset.AsyncWrite(OpcGroupReset.Items.ToArray(), (object)0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        private void OpcGroupReset_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Only a fully successful reset write starts the restart handshake. Any failed
                // item repeats Restart, with no retry count.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 点位复归成功");
                    arrLog.Add("PC 执行重启交握 Start");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                    if (PCRequestHandshakeRestart != null)
                    {
                        // DeviceAction(0) starts the PC-initiated restart handshake. Its
                        // completion only logs.
                        PCRequestHandshakeRestart.DeviceAction(0);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 点位复归失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    Restart();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Logs the end of the restart handshake and triggers nothing further.
        /// </summary>
        private void PCRequestHandshakeRestart_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行重启交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        #endregion

        #region 工序启动下载订阅

        /// <summary>
        /// 加载工序启动OPCUA
        /// </summary>
        private void InitLoadProcessRun()
        {
            try
            {
                // Built for the ProcessRun group. OpcuaGroupProcess_AsyncWriteComplete starts it
                // through ProcessRun after a successful process write.
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeProcessRun = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessRun").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeProcessRun = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessRun").FirstOrDefault());
                }
                PCRequestHandshakeProcessRun.DeviceActionComplete += PCRequestHandshakeProcessRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序启动
        /// </summary>
        public virtual void ProcessRun()
        {
            // Starts the run handshake. Callers include the process write success path and the
            // virtual override point for derived classes.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺启动交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                if (PCRequestHandshakeProcessRun != null)
                {
                    PCRequestHandshakeProcessRun.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序启动
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PCRequestHandshakeProcessRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Logs the end of the run handshake only. The step flow afterwards is driven by the
            // subscribed step number.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺启动交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 数据上传交握下载

        /// <summary>
        /// 加载数据上传
        /// </summary>
        private void InitLoadHandshakeDataUpload()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PLCRequestHandshakeDataUpload = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "DataUpload").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeDataUpload = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "DataUpload").FirstOrDefault());
                }
                // The four events below form the upload cycle in order: PLC request seen, PC
                // answer ON written, PLC request OFF seen, PC answer OFF written.
                PLCRequestHandshakeDataUpload.DeviceActionComplete += PLCRequestHandshakeDataUpload_DeviceActionComplete;
                PLCRequestHandshakeDataUpload.ReceiveONComplete += PLCRequestHandshakeDataUpload_ReceiveONComplete;
                PLCRequestHandshakeDataUpload.RequestOFFComplete += PLCRequestHandshakeDataUpload_RequestOFFComplete;
                PLCRequestHandshakeDataUpload.ReceiveOFFComplete += PLCRequestHandshakeDataUpload_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 数据上传交握 解析工艺 点位同时ON
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // The step records are saved before the PC answer ON is written. Saving uses
            // ShowProcessModels as they stand when the PLC raises the upload.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 数据上传交握点位同时ON,工艺完成，保存数据");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                OnMixerProcessParameter();
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 数据上传 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                // Writing the answer ON leads to PLCRequestHandshakeDataUpload_ReceiveONComplete,
                // which waits for the step number to return to 0.
                PLCRequestHandshakeDataUpload.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// False while a background wait for step number 0 is running. Setting it true, from the
        /// wait itself or from Dispose, ends the loop.
        /// </summary>
        bool IsDataUploadSN = true;

        private void PLCRequestHandshakeDataUpload_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                // Arms the wait loop below. A second upload before the first wait ends starts
                // another worker sharing the same flag.
                IsDataUploadSN = false;
                // Leaving the using block does not stop work already queued by RunWorkerAsync.
                // RunWorkerCompleted disposes the worker once more after the loop ends.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            while (true)
                            {
                                if (IsDataUploadSN)
                                    return;
                                // Polls every 500 ms until the live step number reads 0, then
                                // raises OnReceiveData once. A step number that never returns to 0
                                // keeps the worker polling until Dispose sets the flag.
                                if (MixerRealTimeProcess.SN == 0)
                                {
                                    IsDataUploadSN = true;
                                    OnReceiveData.Invoke(MixerProperty);

                                    return;
                                }
                                Thread.Sleep(500);
                            }
                        }
                        catch (Exception e)
                        {
                            Common.Log.GetIns().WriteErrorLog(e, Common.Log.LogType.Read);
                        }
                    };
                    bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// The PLC dropped its request, so the PC answer is turned OFF to close the upload cycle.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                PLCRequestHandshakeDataUpload.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Last step of the upload cycle; only logs.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 False 成功,执行数据上传完成事件，当前批次完成");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 保存工艺数据
        /// </summary>
        protected void OnMixerProcessParameter()
        {
            try
            {
                // Builds one record per displayed step per template key. With 4 steps, two of them
                // of Type 1, the list holds 4 × 16 + 2 = 66 records, because ProcessTime_C is
                // added only for Types 1 to 3.
                List<ControllerModel.ProcessTypeRecordModel> ListProcessTypeRecordModels = new List<ControllerModel.ProcessTypeRecordModel>();
                ControllerModel.ProcessTypeRecordModel ProcessTypeRecordModel;
                foreach (var item in CurrentWorkOrder.ShowProcessModels)
                {
                    foreach (var att in ProcessTypeRecordAttributeTemp.Keys)
                    {
                        ProcessTypeRecordModel = new ControllerModel.ProcessTypeRecordModel();
                        ProcessTypeRecordModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        ProcessTypeRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                        ProcessTypeRecordModel.ProcessType = item.Type;
                        ProcessTypeRecordModel.ProcessSN = item.SN;
                        ProcessTypeRecordModel.AttributeGroup = ProcessTypeRecordAttributeTemp[att].AttributeGroup;
                        ProcessTypeRecordModel.AttributeID = ProcessTypeRecordAttributeTemp[att].AttributeID;
                        ProcessTypeRecordModel.AttributeName = ProcessTypeRecordAttributeTemp[att].AttributeName;
                        // Start and Setting attributes take the step StartTime, while End,
                        // Complete and Actual take EndTime. Both times are set by
                        // MixerRealTimeProcess_IntValueChange.
                        if (ProcessTypeRecordAttributeTemp[att].AttributeID == "Start" || ProcessTypeRecordAttributeTemp[att].AttributeID == "Setting")
                        {
                            ProcessTypeRecordModel.AttributeTime = item.StartTime;
                        }
                        else if (ProcessTypeRecordAttributeTemp[att].AttributeID == "End" || ProcessTypeRecordAttributeTemp[att].AttributeID == "Complete" || ProcessTypeRecordAttributeTemp[att].AttributeID == "Actual")
                        {
                            ProcessTypeRecordModel.AttributeTime = item.EndTime;
                        }

                        switch (att)
                        {
                            case "ProcessTime_S":
                                ProcessTypeRecordModel.AttributeValue = item.StartTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "ProcessTime_E":
                                ProcessTypeRecordModel.AttributeValue = item.EndTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "ProcessTime_C":
                                // The completion time record exists only for step Types 1, 2 and
                                // 3, and it reuses EndTime as its value.
                                if (item.Type == 1 || item.Type == 2 || item.Type == 3)
                                {
                                    ProcessTypeRecordModel.AttributeValue = item.EndTime.ToString();
                                    ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                }
                                break;
                            case "Time_S":
                                ProcessTypeRecordModel.AttributeValue = item.MixingTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Time_E":
                                ProcessTypeRecordModel.AttributeValue = item.ActualMixingTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Speed_S":
                                ProcessTypeRecordModel.AttributeValue = item.Speed.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Speed_E":
                                ProcessTypeRecordModel.AttributeValue = item.ActualSpeed.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Pressure_S":
                                ProcessTypeRecordModel.AttributeValue = item.Pressure.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Pressure_E":
                                ProcessTypeRecordModel.AttributeValue = item.ActualPressure.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Temperature_S":
                                ProcessTypeRecordModel.AttributeValue = item.Temperature.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Temperature_E":
                                ProcessTypeRecordModel.AttributeValue = item.ActualTemperature.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Condition":
                                ProcessTypeRecordModel.AttributeValue = item.Condition.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "TippingBucketTime":
                                ProcessTypeRecordModel.AttributeValue = item.TippingBucketTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "DownTime":
                                ProcessTypeRecordModel.AttributeValue = item.DownTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "UpTime":
                                ProcessTypeRecordModel.AttributeValue = item.UpTime.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Current":
                                ProcessTypeRecordModel.AttributeValue = item.ActualCurrent.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                            case "Power":
                                ProcessTypeRecordModel.AttributeValue = item.ActualPower.ToString();
                                ListProcessTypeRecordModels.Add(ProcessTypeRecordModel);
                                break;
                        }
                    }
                }
                // The records are saved on a background worker, and an empty list skips the
                // database call.
                if (ListProcessTypeRecordModels.Count > 0) AddProcessTypeRecord(ListProcessTypeRecordModels);

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 工序结束下载订阅分布

        /// <summary>
        /// 加载工序结束OPCUA
        /// </summary>
        private void InitLoadProcessEnd()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    // Built for the ProcessEnd group. The pause window's cancel button starts it
                    // through ProcessEnd.
                    PCRequestHandshakeProcessEnd = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessEnd").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeProcessEnd = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessEnd").FirstOrDefault());
                }
                PCRequestHandshakeProcessEnd.DeviceActionComplete += PCRequestHandshakeProcessEnd_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序结束
        /// </summary>
        public void ProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺结束交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // The null check covers a missing ProcessEnd group or a session that never
                // connected.
                if (PCRequestHandshakeProcessEnd != null)
                {
                    PCRequestHandshakeProcessEnd.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序结束
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PCRequestHandshakeProcessEnd_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Logs the end of the process-end handshake only.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺结束交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 工序继续下载订阅

        /// <summary>
        /// 加载工序继续OPCUA
        /// </summary>
        private void InitLoadProcessContinue()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    // Built for the ProcessContinue group and started from the pause window's
                    // continue button.
                    PCRequestHandshakeProcessContinue = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessContinue").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeProcessContinue = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessContinue").FirstOrDefault());
                }
                PCRequestHandshakeProcessContinue.DeviceActionComplete += PCRequestHandshakeProcessContinue_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序继续
        /// </summary>
        public void ProcessContinue()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺继续交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // Does nothing beyond logging if the handshake was never built.
                if (PCRequestHandshakeProcessContinue != null)
                {
                    PCRequestHandshakeProcessContinue.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序继续
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PCRequestHandshakeProcessContinue_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Logs the end of the continue handshake only.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺继续交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 工序取消下载订阅

        /// <summary>
        /// 加载工序取消OPCUA
        /// </summary>
        private void InitLoadProcessCancel()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    // Built for the ProcessCancel group and started from the pause window's skip
                    // button.
                    PCRequestHandshakeProcessCancel = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessCancel").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeProcessCancel = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ProcessCancel").FirstOrDefault());
                }
                PCRequestHandshakeProcessCancel.DeviceActionComplete += PCRequestHandshakeProcessCancel_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序取消
        /// </summary>
        public void ProcessCancel()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺取消交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // Does nothing beyond logging if the handshake was never built.
                if (PCRequestHandshakeProcessCancel != null)
                {
                    PCRequestHandshakeProcessCancel.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 工序取消
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PCRequestHandshakeProcessCancel_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Logs the end of the cancel handshake only.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺取消交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        #region 主磅叫料下载

        /// <summary>
        /// 加载主磅叫料
        /// </summary>
        private void InitLoadHandshakeHostCALL()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PLCRequestHandshakeHostCALL = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "HostCALL").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeHostCALL = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "HostCALL").FirstOrDefault());
                }
                // Same four-step cycle as the data upload: the PLC requests, the PC answers ON,
                // the PLC drops its request and the PC answers OFF.
                PLCRequestHandshakeHostCALL.DeviceActionComplete += PLCRequestHandshakeHostCALL_DeviceActionComplete;
                PLCRequestHandshakeHostCALL.ReceiveONComplete += PLCRequestHandshakeHostCALL_ReceiveONComplete;
                PLCRequestHandshakeHostCALL.RequestOFFComplete += PLCRequestHandshakeHostCALL_RequestOFFComplete;
                PLCRequestHandshakeHostCALL.ReceiveOFFComplete += PLCRequestHandshakeHostCALL_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 主磅叫料交握 解析 点位同时ON
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeHostCALL_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 主磅叫料交握点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 主磅叫料 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                // Unlike the data upload, nothing is saved; the PC answers ON immediately.
                PLCRequestHandshakeHostCALL.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        private void PLCRequestHandshakeHostCALL_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 主磅叫料信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                arrLog = new ArrayList();
                arrLog.Add("执行主磅叫料事件");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // OnHostCALL is invoked without a null check, so a missing subscriber throws into
                // the catch and GetRequestOFF is not reached. Otherwise GetRequestOFF follows
                // immediately.
                OnHostCALL.Invoke(MixerProperty);

                //发起下一次请求
                PLCRequestHandshakeHostCALL.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// PLC request OFF seen, so the PC answer is turned OFF.
        /// </summary>
        private void PLCRequestHandshakeHostCALL_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 主磅叫料 Requst OFF Complete,开始写入PC 主磅叫料OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                PLCRequestHandshakeHostCALL.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Last step of the host call cycle; only logs.
        /// </summary>
        private void PLCRequestHandshakeHostCALL_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 主磅叫料信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }
        #endregion

        #region 胶料叫料下载
        /// <summary>
        /// 加载胶料叫料
        /// </summary>
        private void InitLoadHandshakeRubberCALL()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PLCRequestHandshakeRubberCALL = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "RubberCALL").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeRubberCALL = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "RubberCALL").FirstOrDefault());
                }
                // Same four-step cycle as the host call, on the RubberCALL group.
                PLCRequestHandshakeRubberCALL.DeviceActionComplete += PLCRequestHandshakeRubberCALL_DeviceActionComplete;
                PLCRequestHandshakeRubberCALL.ReceiveONComplete += PLCRequestHandshakeRubberCALL_ReceiveONComplete;
                PLCRequestHandshakeRubberCALL.RequestOFFComplete += PLCRequestHandshakeRubberCALL_RequestOFFComplete;
                PLCRequestHandshakeRubberCALL.ReceiveOFFComplete += PLCRequestHandshakeRubberCALL_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 胶料叫料交握 解析 点位同时ON
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeRubberCALL_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 胶料叫料交握点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 胶料叫料 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                // The PC answers ON immediately, with no data saved.
                PLCRequestHandshakeRubberCALL.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        private void PLCRequestHandshakeRubberCALL_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 胶料叫料信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                arrLog = new ArrayList();
                arrLog.Add("执行胶料叫料事件");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // A missing subscriber throws into the catch, so the wait and GetRequestOFF below
                // are skipped.
                OnRubberCALL.Invoke(MixerProperty);

                // Blocks this callback for two seconds after the event before asking for the PLC
                // request OFF, unlike the host call, which asks at once.
                System.Threading.Thread.Sleep(2000);
                PLCRequestHandshakeRubberCALL.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// PLC request OFF seen, so the PC answer is turned OFF.
        /// </summary>
        private void PLCRequestHandshakeRubberCALL_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 胶料叫料 Requst OFF Complete,开始写入PC 胶料叫料OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

                PLCRequestHandshakeRubberCALL.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// Last step of the rubber call cycle; only logs.
        /// </summary>
        private void PLCRequestHandshakeRubberCALL_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 胶料叫料信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }
        #endregion


        /// <summary>
        /// Treats its arguments as the previous and current step SN. The step that ended receives
        /// its end time and actuals, and every displayed step is re-marked around the new one. For
        /// a change from 2 to 3: step 2 is closed, steps below 3 become complete, step 3 starts,
        /// and later steps wait.
        /// </summary>
        private void MixerRealTimeProcess_IntValueChange(int OldValue, int Value)
        {
            try
            {
                if (CurrentWorkOrder.ShowProcessModels != null)
                {
                    // A previous value of 0 means no step was running, so nothing is closed.
                    if (OldValue > 0)
                    {
                        var ShowProcess = CurrentWorkOrder.ShowProcessModels.Where(sn => sn.SN == OldValue).FirstOrDefault();
                        if (ShowProcess != null)
                        {
                            // The actuals come from MixerRealTimeProcess at the moment of the
                            // change, so they are the last values subscribed before the step
                            // number moved.
                            ShowProcess.EndTime = DateTime.Now;
                            ShowProcess.ActualCurrent = MixerRealTimeProcess.ActualCurrent;
                            ShowProcess.ActualMixingTime = MixerRealTimeProcess.ActualMixingTime;
                            ShowProcess.ActualPower = MixerRealTimeProcess.ActualPower;
                            ShowProcess.ActualPressure = MixerRealTimeProcess.ActualPressure;
                            ShowProcess.ActualSpeed = MixerRealTimeProcess.ActualSpeed;
                            ShowProcess.ActualTemperature = MixerRealTimeProcess.ActualTemperature;
                            ShowProcess.MeteringEnum = Business.Enum.MeteringEnum.MeteringComplete;

                            // Types 1 and 22 also raise OnRubberProcessEnd when their step ends.
                            if (ShowProcess.Type == 1 || ShowProcess.Type == 22)
                            {
                                OnRubberProcessEnd?.Invoke(MixerProperty);
                            }
                        }
                    }
                    // A new value of 0 or less clears the live set-points instead of selecting a
                    // step.
                    if (Value > 0)
                    {
                        foreach (var item in CurrentWorkOrder.ShowProcessModels)
                        {
                            // Steps are compared by SN, not by list position. Duplicate SNs would
                            // all be marked as running.
                            if (item.SN < Value)
                            {
                                item.MeteringEnum = Business.Enum.MeteringEnum.MeteringComplete;
                            }
                            else if (item.SN > Value)
                            {
                                item.MeteringEnum = Business.Enum.MeteringEnum.WaitMetering;
                            }
                            else
                            {
                                item.StartTime = DateTime.Now;
                                item.MeteringEnum = Business.Enum.MeteringEnum.Metering;

                                // The running step's set-points are copied into the live model
                                // beside the actual values.
                                MixerRealTimeProcess.MixingTime = item.MixingTime;
                                MixerRealTimeProcess.Speed = item.Speed;
                                MixerRealTimeProcess.Temperature = item.Temperature;
                                MixerRealTimeProcess.Pressure = item.Pressure;
                            }
                        }
                    }
                    else
                    {
                        // The set-points are zeroed while no step is running. ChartThread keeps
                        // sampling only the actual values.
                        MixerRealTimeProcess.MixingTime = 0;
                        MixerRealTimeProcess.Speed = 0;
                        MixerRealTimeProcess.Temperature = 0;
                        MixerRealTimeProcess.Pressure = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        /// <summary>
        /// 初始化Process属性模板
        /// </summary>
        private void InitProcessAttributeTemp()
        {
            try
            {
                // Dictionary.Add throws on a repeated key, so this may run only once per
                // dictionary; the constructor is the only caller. The keys must match the case
                // labels in OnMixerProcessParameter.
                ProcessTypeRecordAttributeTemp.Add("ProcessTime_S", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "ProcessTime", AttributeName = "工艺开始时间", AttributeID = "Start" });
                ProcessTypeRecordAttributeTemp.Add("ProcessTime_E", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "ProcessTime", AttributeName = "工艺结束时间", AttributeID = "End" });
                ProcessTypeRecordAttributeTemp.Add("ProcessTime_C", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "ProcessTime", AttributeName = "工艺完成时间", AttributeID = "Complete" });
                ProcessTypeRecordAttributeTemp.Add("Time_S", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Time", AttributeName = "时间", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("Time_E", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Time", AttributeName = "时间", AttributeID = "Actual" });
                ProcessTypeRecordAttributeTemp.Add("Speed_S", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Speed", AttributeName = "转速", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("Speed_E", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Speed", AttributeName = "转速", AttributeID = "Actual" });
                ProcessTypeRecordAttributeTemp.Add("Pressure_S", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Pressure", AttributeName = "压力", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("Pressure_E", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Pressure", AttributeName = "压力", AttributeID = "Actual" });
                ProcessTypeRecordAttributeTemp.Add("Temperature_S", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Temperature", AttributeName = "温度", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("Temperature_E", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Temperature", AttributeName = "温度", AttributeID = "Actual" });
                ProcessTypeRecordAttributeTemp.Add("Condition", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Condition", AttributeName = "完成条件", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("TippingBucketTime", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "TippingBucketTime", AttributeName = "翻斗次数", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("DownTime", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "DownTime", AttributeName = "下降时间", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("UpTime", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "UpTime", AttributeName = "上升时间", AttributeID = "Setting" });
                ProcessTypeRecordAttributeTemp.Add("Current", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Current", AttributeName = "电流", AttributeID = "Actual" });
                ProcessTypeRecordAttributeTemp.Add("Power", new ControllerModel.ProcessTypeRecordModel() { AttributeGroup = "Power", AttributeName = "功率", AttributeID = "Actual" });
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }



        #region IPLC相关

        /// <summary>
        /// True while no Ready write is in flight. The write task clears it, and the success
        /// handler, the timeout handler and Dispose set it again.
        /// </summary>
        bool IsReadyWrite = true;

        private void Ready(bool Value)
        {
            try
            {
                // A call made while a Ready write is in flight is logged and dropped, not queued.
                if (!IsReadyWrite)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入Ready过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    return;
                }

                // The write runs on a task so the caller, often a completion callback, returns at
                // once.
                var ReadyTask = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("开始写入Ready{0}", Value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                        IsReadyWrite = false;

                        // The countdown gets the value so DountdownReady_TimeElapsedComplete can
                        // rewrite it.
                        DountdownReady.Start(Value);
                        // Every Ready item gets the same bool, and the bool is also the request
                        // handle that the completion handler unboxes.
                        OpcGroupReady.Items.ForEach(v => v.Value = Value);
                        OpcGroupReady.AsyncWrite(OpcGroupReady.Items.ToArray(), (object)Value);

                        arrLog = new ArrayList();
                        arrLog.Add("写入Ready结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                    }
                });
                ReadyTask.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// Ready写入完成
        /// </summary>
        /// <param name="ItemValues"></param>
        private void OpcGroupReady_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Unboxes the bool passed as request handle by Ready.
                bool value = (bool)requestHandle;
                // Only a fully successful write releases the guard and stops the countdown.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    IsReadyWrite = true;
                    DountdownReady.Stop();
                    arrLog = new ArrayList();
                    arrLog.Add("Ready写入成功 ");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入Ready失败,重写");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    // IsReadyWrite is still false here, so this call returns at its guard. The
                    // rewrite comes from DountdownReady, which keeps running.
                    Ready(value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// Ready写入超时
        /// </summary>
        private void DountdownReady_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Released first so the Ready call below passes its guard.
                IsReadyWrite = true;
                bool writeReady = false;
                arrLog = new ArrayList();
                arrLog.Add("PC 写入Ready失败,重写Ready旗标,写入超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // Without countdown arguments, the guard is released but nothing is rewritten.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    writeReady = ((bool)ActionEventArgs[0]);
                    Ready(writeReady);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion



        /// <summary>
        /// 启动密炼机
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        public void MixerStart(string WorkOrderNo, int CurrentBatch)
        {
            try
            {
                // Ready true is written only when at least one step group was loaded for the
                // order. Otherwise only a log line records the missing steps.
                if (GetWorkOrderProcess(WorkOrderNo, CurrentBatch))
                {
                    arrLog = new ArrayList();
                    arrLog.Add("包含工艺,执行ready");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                    Ready(true);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("不包含工艺");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// 密炼机工艺取消
        /// </summary>
        /// <param name="EventArgs"></param>
        private bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            try
            {
                // The pause buttons act only while the control-mode flag from handle 26 is true.
                // The returned bool reports to the window whether the action was taken.
                if (MixerValveState.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("点击密炼机工艺取消按钮");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Cross, "process");
                    // The window's cancel callback starts the ProcessEnd handshake.
                    ProcessEnd();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                return false;
            }
        }

        /// <summary>
        /// 密炼机工艺跳过
        /// </summary>
        /// <param name="EventArgs"></param>
        private bool mixerPasuse_ProcessSkip(object EventArgs)
        {
            try
            {
                if (MixerValveState.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("点击密炼机工艺跳过按钮");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Cross, "process");
                    // The window's skip callback starts the ProcessCancel handshake.
                    ProcessCancel();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                return false;
            }
        }

        /// <summary>
        /// 密炼机工艺继续
        /// </summary>
        /// <param name="EventArgs"></param>
        private bool mixerPasuse_ProcessContinue(object EventArgs)
        {
            try
            {
                if (MixerValveState.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("点击密炼机工艺继续按钮");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Cross, "process");
                    // The window's continue callback starts the ProcessContinue handshake.
                    ProcessContinue();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
                return false;
            }
        }

        #region 保存数据

        /// <summary>
        /// 保存工艺曲线相关参数
        /// </summary>
        protected void AddProcessDataCollection()
        {
            try
            {

                List<ControllerModel.ProcessDataCollectionModel> ListProcessDataCollectionModels = new List<ControllerModel.ProcessDataCollectionModel>();
                // Stores samples only while an order with a positive CurrentBatch is loaded, the
                // same condition ChartThread uses for the chart.
                if (CurrentWorkOrder.WorkOrderNo != "" && CurrentWorkOrder.CurrentBatch > 0)
                {
                    string strCreateTime = DateTime.Now.ToString();
                    // Uses the DBDateTimeFormat entry from the application configuration if
                    // present, otherwise the default DateTime string. All five rows share one
                    // timestamp.
                    var DBDateTimeFormat = Business.Component.MachineAttribute.AppConfigList.Where(s => s.ConfigItem.Equals("DBDateTimeFormat")).FirstOrDefault();
                    if (DBDateTimeFormat != null)
                    {
                        strCreateTime = DateTime.Now.ToString(DBDateTimeFormat.ConfigValue);
                    }
                    ListProcessDataCollectionModels.Clear();
                    // Five rows per call, one each for pressure, speed, temperature, power and
                    // current, with the live step Type. LineID and MachineType are fixed at 1.
                    ListProcessDataCollectionModels.Add(new ControllerModel.ProcessDataCollectionModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, LineID = 1, MachineID = Business.Component.MachineAttribute.MachineID, MachineType = 1, ProcessType = MixerRealTimeProcess.Type, AttributeID = "Pressure", AttributeName = "压力", AttributeValue = MixerRealTimeProcess.ActualPressure.ToString(), StrCreateTime = strCreateTime });
                    ListProcessDataCollectionModels.Add(new ControllerModel.ProcessDataCollectionModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, LineID = 1, MachineID = Business.Component.MachineAttribute.MachineID, MachineType = 1, ProcessType = MixerRealTimeProcess.Type, AttributeID = "Speed", AttributeName = "转速", AttributeValue = MixerRealTimeProcess.ActualSpeed.ToString(), StrCreateTime = strCreateTime });
                    ListProcessDataCollectionModels.Add(new ControllerModel.ProcessDataCollectionModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, LineID = 1, MachineID = Business.Component.MachineAttribute.MachineID, MachineType = 1, ProcessType = MixerRealTimeProcess.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = MixerRealTimeProcess.ActualTemperature.ToString(), StrCreateTime = strCreateTime });
                    ListProcessDataCollectionModels.Add(new ControllerModel.ProcessDataCollectionModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, LineID = 1, MachineID = Business.Component.MachineAttribute.MachineID, MachineType = 1, ProcessType = MixerRealTimeProcess.Type, AttributeID = "Power", AttributeName = "功率", AttributeValue = MixerRealTimeProcess.ActualPower.ToString(), StrCreateTime = strCreateTime });
                    ListProcessDataCollectionModels.Add(new ControllerModel.ProcessDataCollectionModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, LineID = 1, MachineID = Business.Component.MachineAttribute.MachineID, MachineType = 1, ProcessType = MixerRealTimeProcess.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = MixerRealTimeProcess.ActualCurrent.ToString(), StrCreateTime = strCreateTime });
                    dboWorkOrderProcess.AddProcessDataCollection(ListProcessDataCollectionModels);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }

        #endregion

        /// <summary>
        /// 多语言切换
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机多语言改变");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Warning, "Mixer");
                // Re-translates the displayed steps in place with the current Language setting.
                // Nothing is reloaded from the database.
                UpdateShowProcessLanguage();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }


        /// <summary>
        /// Loads the steps for WorkOrderNo and stores them in CurrentWorkOrder. It returns true
        /// only if at least one row group was found. Database errors are logged and return false.
        /// </summary>
        public bool GetWorkOrderProcess(string WorkOrderNo, int CurrentBatch)
        {
            bool result = false;
            try
            {
                //加载工序
                var ds = dboWorkOrderProcess.GetWorkOrderMixerProcess(WorkOrderNo);
                // A null result or a result with no tables leaves CurrentWorkOrder untouched.
                if (ds != null && ds.Tables.Count > 0)
                {
                    var LiWorkOrderProcess = chMixerProcessModel.ConvertToList(ds.Tables[0]);
                    // Rows are grouped by their shared header fields, so each group is one order
                    // and batch with its steps.
                    var WorkOrder = LiWorkOrderProcess.GroupBy(lw => new { lw.WorkOrderNo, lw.Batch, lw.CurrentBatch, lw.FormulaNo, lw.FormulaName, lw.P, lw.I, lw.D });
                    // The current order is cleared before reloading, even if the table turns out
                    // to have no rows.
                    CurrentWorkOrder.Dispose();
                    foreach (var item in WorkOrder)
                    {
                        // The step list is replaced for each group, so with more than one group
                        // only the last group's steps and header remain.
                        CurrentWorkOrder.MixerProcessModels = new List<Model.MixerProcessModel>();
                        CurrentWorkOrder.WorkOrderNo = item.Key.WorkOrderNo;
                        CurrentWorkOrder.FormulaNo = item.Key.FormulaNo;
                        CurrentWorkOrder.FormulaName = item.Key.FormulaName;
                        // FinishBatch comes from the database CurrentBatch, while CurrentBatch
                        // comes from the caller. With a stored CurrentBatch of 5 and an argument
                        // of 6, FinishBatch is 4 and CurrentBatch is 6.
                        CurrentWorkOrder.FinishBatch = item.Key.CurrentBatch - 1;
                        CurrentWorkOrder.Batch = item.Key.Batch;
                        CurrentWorkOrder.CurrentBatch = CurrentBatch;
                        CurrentWorkOrder.P = item.Key.P;
                        CurrentWorkOrder.I = item.Key.I;
                        CurrentWorkOrder.D = item.Key.D;
                        foreach (var process in item.ToList())
                        {
                            var workorderprocessitem = new Model.MixerProcessModel();
                            workorderprocessitem.ArrDischargeScale = process.ArrDischargeScale;
                            workorderprocessitem.Batch = process.Batch;
                            workorderprocessitem.Condition = process.Condition;
                            workorderprocessitem.ConfigCode = process.ConfigCode;
                            workorderprocessitem.CurrentBatch = process.CurrentBatch;
                            workorderprocessitem.D = process.D;
                            workorderprocessitem.DischargeScale = process.DischargeScale;
                            workorderprocessitem.DownTime = process.DownTime;
                            workorderprocessitem.FinishBatch = process.FinishBatch;
                            workorderprocessitem.FormulaName = process.FormulaName;
                            workorderprocessitem.FormulaNo = process.FormulaNo;
                            workorderprocessitem.HighLowSpeed = process.HighLowSpeed;
                            workorderprocessitem.I = process.I;
                            workorderprocessitem.IsLowMixer = process.IsLowMixer;
                            workorderprocessitem.MaxRotatingSpeed = process.MaxRotatingSpeed;
                            workorderprocessitem.MinRotatingSpeed = process.MinRotatingSpeed;
                            workorderprocessitem.MixingTime = process.MixingTime;
                            workorderprocessitem.P = process.P;
                            workorderprocessitem.Pressure = process.Pressure;
                            workorderprocessitem.WordCode = process.WordCode;
                            workorderprocessitem.ConditionWordCode = process.ConditionWordCode;
                            workorderprocessitem.ConditionMassage = process.ConditionMassage;
                            workorderprocessitem.ProcessMassage = process.ProcessMassage;
                            workorderprocessitem.SN = process.SN;
                            workorderprocessitem.Speed = process.Speed;
                            workorderprocessitem.StepNo = process.StepNo;
                            workorderprocessitem.Temperature = process.Temperature;
                            workorderprocessitem.TippingBucketTime = process.TippingBucketTime;
                            workorderprocessitem.Type = process.Type;
                            workorderprocessitem.UpTime = process.UpTime;
                            workorderprocessitem.WorkOrderNo = process.WorkOrderNo;
                            CurrentWorkOrder.MixerProcessModels.Add(workorderprocessitem);
                        }
                        // Set once per group, so any non-empty group makes the result true.
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
            return result;

        }

        /// <summary>
        /// 密炼工艺状态
        /// </summary>
        /// <param name="ListProcessTypeRecordModels"></param>
        protected void AddProcessTypeRecord(List<ControllerModel.ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            try
            {
                // The insert runs on a background worker so the handshake callback that called it
                // is not held up by the database. Errors in the worker are logged with the Process
                // log type.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            dboWorkOrderProcess.AddProcessTypeRecord(ListProcessTypeRecordModels);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Process);
                        }
                    };
                    bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Read);
            }
        }
        /// <summary>
        /// Only resets the four guard flags. Writes can start again, and a running upload wait loop
        /// sees IsDataUploadSN true and exits.
        /// </summary>
        public void Dispose()
        {
            isNextFlagWrite = true;
            isProcessWrite = true;
            IsReadyWrite = true;
            IsDataUploadSN = true;
        }
    }
}
