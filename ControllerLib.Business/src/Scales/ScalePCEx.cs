/*
 * Drives one scale that talks to a PLC over an OPC UA session. The constructor opens the session,
 * and when it reports connected, every item group, handshake object, countdown and the real-time
 * subscription is built from the server's named groups. The subscription callback copies weights,
 * fan, valve, conduit and handshake bits into shared state. Work then runs as chained asynchronous
 * steps: flag write then run handshake, formula handshake then formula write, upload handshake
 * then weight read and records, discharge flag write then read-back, and discharge handshake then
 * an optional check-weigh. Each step has a busy flag and a countdown, and retries on failure or
 * timeout.
 */
using ControllerLib.Business.Component;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using ControllerModel;
using FormulaDetailModel = ControllerLib.Business.Model.FormulaDetailModel;
using Opc.Ua.Reference.Client;
using Device = Opc.Ua.Reference.Client.Device;
using static Opc.Ua.Reference.Client.Event.ReceiveEvent;
using Opc.Ua.Reference.Client.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// Specialises ScaleEx for a scale driven over OPC UA. Most members come in sets of an item
    /// group or handshake, a countdown and a busy flag, all created in
    /// OpcuaSession_ConnectComplete. Any public operation called before the session has connected
    /// meets null groups or handshakes; the resulting exception is caught and logged, and nothing
    /// is written to the PLC.
    /// </summary>
    public class ScalePCEx : ScaleEx
    {
        /// <summary>
        /// Created once in the constructor and shared by every group, handshake and subscription
        /// built later. Its concrete type depends on OpcServer.CommType.
        /// </summary>
        protected IOpcuaSession OpcuaSession;
        /// <summary>
        /// Holds the subscription on the "RealTime" group, whose data changes arrive in
        /// DataChangeHandshakeSubscription. It stays null if that group is missing or has no items.
        /// </summary>
        private IOpcuaSubscription OpcuaHandshakeScalesSubscription;


        #region Scale

        /// <summary>
        /// Items of the "WeighFlag" group; MeasurementStart writes every item in it with the same
        /// value.
        /// </summary>
        private IOpcuaGroup OpcuaGroupMeasurementFlag;
        /// <summary>
        /// Started just before the measurement flag write and stopped by its completion handler; if
        /// it elapses first, DountdownMeasurementFlag_TimeElapsedComplete retries the write.
        /// </summary>
        private Dountdown DountdownMeasurementFlag;
        /// <summary>
        /// PC-initiated handshake on the "StartHandshake" group. It is triggered by MeasurementRun
        /// after a successful flag write, and its Start, Request, Receive and Complete bits are
        /// refreshed from subscription handles 401 to 404.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeMeasurementRun;


        /// <summary>
        /// Items of the "DischargeFlag" group. They are written by DischargeStart and then read
        /// back by ReadDischargeFlag to confirm that the PLC holds the same value.
        /// </summary>
        private IOpcuaGroup OpcuaGroupDischargeFlag;

        /// <summary>
        /// Guards the discharge flag write. It is started with the flag value so that the timeout
        /// handler can get the value back from its first event argument and retry with it.
        /// </summary>
        private Dountdown DountdownDischargeFlag;

        /// <summary>
        /// Guards the read-back of the discharge flag and carries the expected value the same way
        /// DountdownDischargeFlag does.
        /// </summary>
        private Dountdown DountdownReadDischargeFlag;
        /// <summary>
        /// PC-initiated handshake on the "DischargeHandshake" group, mirrored from subscription
        /// handles 501 to 504.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeDischargeRun;
        /// <summary>
        /// PC-initiated handshake on the "MiddleDischargeHandshake" group, mirrored from
        /// subscription handles 601 to 604.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeMiddleDischargeRun;


        /// <summary>
        /// PLC-initiated handshake on the "FormulaHandshake" group. Its four event handlers chain
        /// the formula download: request seen, receive ON, formula written, request OFF, receive
        /// OFF. Its bits come from handles 201 to 204.
        /// </summary>
        public IPLCRepuestHandshake PLCRequestHandshakeFormula;
        /// <summary>
        /// PLC-initiated handshake on the "DataUpload" group, which drives reading the weighing
        /// results. Its bits are mirrored from handles 301 to 304.
        /// </summary>
        public IPLCRepuestHandshake PLCRequestHandshakeDataUpload;
        /// <summary>
        /// Never assigned in this class; the subscription handler checks it for null before
        /// mirroring handles 701 to 704, so a subclass may or may not create it.
        /// </summary>
        protected IPLCRepuestHandshake PLCRequestHandshakeScaleAsk;
        /// <summary>
        /// Items of the "Formula" group. FormulaWrite clears them and then fills them per formula
        /// row, matching each item's ServerHandle to the row's Sequence.
        /// </summary>
        private IOpcuaGroup OpcuaGroupFormula;

        /// <summary>
        /// Guards the formula write; when it elapses, the formula is written again from scratch.
        /// </summary>
        private Dountdown DountdownFormula;

        /// <summary>
        /// Items read by GetWeighing for the upload step. Both this group and
        /// OpcuaGroupConduitWeighing are created from the same "ConduitWeighing" configuration
        /// group, but each has its own read-complete handler.
        /// </summary>
        private IOpcuaGroup OpcuaGroupDataUpload;
        /// <summary>
        /// Guards the upload weight read. It is protected so that a subclass can override its
        /// timeout handler, which is virtual.
        /// </summary>
        protected Dountdown DountdownWeighing;


        /// <summary>
        /// Items of the "CheckScale" group. Check reads them after a discharge when the scale has a
        /// middle bucket; only the first item supplies the recheck weight.
        /// </summary>
        private IOpcuaGroup OpcuaGroupCheckScale;
        /// <summary>
        /// Guards the check-weigh read; on timeout Check is called again.
        /// </summary>
        private Dountdown DountdownCheckScale;
        /// <summary>
        /// Used for single-conduit weight reads in GetConduitWeighing. Each read is narrowed to the
        /// "Weight" item whose ServerHandle equals the conduit number.
        /// </summary>
        protected IOpcuaGroup OpcuaGroupConduitWeighing;

        /// <summary>
        /// Kept from the constructor argument; the session constructors receive it directly.
        /// </summary>
        private IOpcuaConfig OPCConfig { get; set; }

        /// <summary>
        /// Server configuration whose CommType selects the session, subscription and handshake
        /// implementations and whose Groups are looked up by name in every InitLoad method.
        /// </summary>
        protected Device.Server OpcServer { get; set; }
        #endregion

        /// <summary>
        /// Both arguments are stored before the session is created, because the connect callback
        /// reads OpcServer to build all groups. Create is called only after ConnectComplete is
        /// subscribed, so a connection that completes during Create is still handled. Any
        /// exception, such as a null OpcServer, is only logged, and the object is left without a
        /// session.
        /// </summary>
        public ScalePCEx(WorkOrderModel CurrentWorkOrder, Dictionary<string, string> systemConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OPCConfig, Device.Server OpcServer) : base(CurrentWorkOrder, systemConfig, ScaleProperty, OPCConfig, OpcServer)
        {
            try
            {
                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;
                // CommType 0 selects the ZJ session; any other value selects OpcuaSession, which
                // also receives the scale type name.
                if (OpcServer.CommType == 0)
                {
                    OpcuaSession = new ZJSession(OPCConfig, OpcServer);
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, this.ScaleProperty.ScaleType.ToString());
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
            }
            catch (Exception ex)
            {
                // Construction never throws to the caller; a failed setup shows up only in the OPC
                // error log and as null fields later.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Runs whatever Status is, so the groups are built even when the reported connection
        /// failed. The order matters only in part: each InitLoad method looks up its own named
        /// group. Because all twelve calls share one try block, an exception in one call skips
        /// every later call. For example, a missing "WeighFlag" group would leave the formula,
        /// upload, discharge and check members null as well. The subscription is created last, so
        /// handshake objects exist before data changes try to update their bits.
        /// </summary>
        protected virtual void OpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                InitLoadMeasurementFlag();
                InitLoadFormula();
                InitLoadHandshakeFormula();
                InitLoadHandshakeDataUpload();
                InitLoadDataUpload();
                InitLoadConduitWeighing();
                InitLoadDischargeFlag();
                InitLoadMeasurementRun();
                InitLoadDischargeRun();
                InitLoadMiddleDischargeRun();
                InitLoadCheckScale();
                // Subscribing last means the first data changes find PLCRequestHandshakeFormula
                // and the other handshake objects already assigned; an earlier subscription could
                // hit null references in the switch below.
                InitHandshakeSubscription();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Builds the live-value subscription from the "RealTime" group. Its name is the scale type
        /// plus "Handshake", and every change is routed to DataChangeHandshakeSubscription. If the
        /// group is missing or has no items, no subscription exists and none of the mirrored state
        /// below is ever updated.
        /// </summary>
        private void InitHandshakeSubscription()
        {
            try
            {
                if (OpcServer != null)
                {
                    // FirstOrDefault returns null for a missing group, which the next check turns
                    // into "no subscription" rather than an exception.
                    Device.Group OpcGroup = OpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    if (OpcGroup != null && OpcGroup.Items != null)
                    {
                        // Same CommType choice as for the session, so that the subscription type
                        // matches the session type.
                        if (OpcServer.CommType == 0)
                        {
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(OpcuaSession, OpcGroup.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription = new OpcuaSubscription(OpcuaSession, OpcGroup.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }


        /// <summary>
        /// Dispatches each changed item by its ClientHandle: 1 and 2 are weights, 10 to 12 are fan
        /// and valve states, 101 to 112 are conduit states, and the 200 to 700 ranges each carry
        /// one handshake's Start, Request, Receive and Complete bits. Items with ResultID false are
        /// skipped, and unknown handles are ignored. The try block wraps the whole loop, so one bad
        /// cast drops the remaining items of that notification.
        /// </summary>
        private void DataChangeHandshakeSubscription(Device.Item[] values, object requestHandle)
        {
            try
            {
                foreach (Device.Item item in values)
                {
                    // Only items whose ResultID is true are applied; a failed item leaves the
                    // previous mirrored value in place.
                    if (item.ResultID)
                    {
                        // The handle numbers are the contract with the "RealTime" group
                        // configuration; changing a case here without changing that configuration
                        // silently stops the matching update.
                        switch (item.ClientHandle)
                        {
                            //称量数据
                            case 1:
                                // Byte 1 marks a 16-bit value and anything else a 32-bit value.
                                // The casts are unboxing conversions, so the boxed value must be
                                // exactly short or int, or an InvalidCastException is thrown.
                                if (item.Byte == 1)
                                {
                                    // Scales the raw integer by the configured decimal digits. For
                                    // example, raw 12345 with DecimalDigit 2 gives 12345 / 100 =
                                    // 123.45. The result is converted to text and parsed back into
                                    // a double.
                                    ScaleProperty.ScaleValue = double.Parse(((short)item.Value / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                }
                                else
                                {
                                    // Same scaling for a 32-bit reading; for example, raw 250000
                                    // with DecimalDigit 1 gives 25000.0.
                                    ScaleProperty.ScaleValue = double.Parse(((int)item.Value / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                }
                                break;

                            //中间桶读数,中间桶数据
                            case 2:
                                // Middle bucket reading, scaled exactly like handle 1 but stored
                                // in MiddleScaleValue, which the middle discharge completion later
                                // logs.
                                if (item.Byte == 1)
                                {
                                    ScaleProperty.MiddleScaleValue = double.Parse(((short)item.Value / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                }
                                else
                                {
                                    ScaleProperty.MiddleScaleValue = double.Parse(((int)item.Value / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                }
                                break;


                            //风机运行状态
                            case 10:
                                // Boolean items are unboxed directly; a non-bool value here throws
                                // and ends processing of this notification.
                                ScaleProperty.FanRun = (bool)item.Value;
                                break;
                            //排料阀
                            case 11:
                                ScaleProperty.DischargeValve = (bool)item.Value;
                                break;
                            //中间桶排料阀排料阀
                            case 12:
                                ScaleProperty.MiddleDischargeValve = (bool)item.Value;
                                break;


                            //管道风机开启状态
                            case 101:
                                // Handles 101 to 112 map in order onto ConduitStateValues indexes
                                // 0 to 11. For example, handle 105 writes index 4.
                                // ConduitStateValues must therefore hold at least twelve entries,
                                // or an index exception stops the loop.
                                ConduitStateValues[0].Value = (bool)item.Value;
                                break;
                            case 102:
                                ConduitStateValues[1].Value = (bool)item.Value;
                                break;
                            case 103:
                                ConduitStateValues[2].Value = (bool)item.Value;
                                break;
                            case 104:
                                ConduitStateValues[3].Value = (bool)item.Value;
                                break;
                            case 105:
                                ConduitStateValues[4].Value = (bool)item.Value;
                                break;
                            case 106:
                                ConduitStateValues[5].Value = (bool)item.Value;
                                break;
                            case 107:
                                ConduitStateValues[6].Value = (bool)item.Value;
                                break;
                            case 108:
                                ConduitStateValues[7].Value = (bool)item.Value;
                                break;
                            case 109:
                                ConduitStateValues[8].Value = (bool)item.Value;
                                break;
                            case 110:
                                ConduitStateValues[9].Value = (bool)item.Value;
                                break;
                            case 111:
                                ConduitStateValues[10].Value = (bool)item.Value;
                                break;
                            case 112:
                                ConduitStateValues[11].Value = (bool)item.Value;
                                break;

                            // Handles 201 to 204 keep the formula handshake object's view of the
                            // PLC bits current. The handshake object itself decides, from these
                            // values, when to raise its events.
                            case 201:
                                PLCRequestHandshakeFormula.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 202:
                                PLCRequestHandshakeFormula.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 203:
                                PLCRequestHandshakeFormula.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 204:
                                PLCRequestHandshakeFormula.handshakeValue.Complete = (bool)item.Value;
                                break;


                            // Handles 301 to 304 feed the data upload handshake in the same Start,
                            // Request, Receive, Complete order.
                            case 301:
                                PLCRequestHandshakeDataUpload.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 302:
                                PLCRequestHandshakeDataUpload.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 303:
                                PLCRequestHandshakeDataUpload.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 304:
                                PLCRequestHandshakeDataUpload.handshakeValue.Complete = (bool)item.Value;
                                break;


                            // Handles 401 to 404 feed the measurement run handshake that
                            // MeasurementRun triggers.
                            case 401:
                                PCRequestHandshakeMeasurementRun.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 402:
                                PCRequestHandshakeMeasurementRun.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 403:
                                PCRequestHandshakeMeasurementRun.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 404:
                                PCRequestHandshakeMeasurementRun.handshakeValue.Complete = (bool)item.Value;
                                break;


                            // Handles 501 to 504 feed the discharge run handshake that
                            // DischargeRun triggers.
                            case 501:
                                PCRequestHandshakeDischargeRun.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 502:
                                PCRequestHandshakeDischargeRun.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 503:
                                PCRequestHandshakeDischargeRun.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 504:
                                PCRequestHandshakeDischargeRun.handshakeValue.Complete = (bool)item.Value;
                                break;


                            // Handles 601 to 604 feed the middle bucket discharge handshake.
                            case 601:
                                PCRequestHandshakeMiddleDischargeRun.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 602:
                                PCRequestHandshakeMiddleDischargeRun.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 603:
                                PCRequestHandshakeMiddleDischargeRun.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 604:
                                PCRequestHandshakeMiddleDischargeRun.handshakeValue.Complete = (bool)item.Value;
                                break;

                            // Unlike the other handshakes, the 700 series is null-checked, because
                            // this class never creates PLCRequestHandshakeScaleAsk.
                            case 701:
                                if (PLCRequestHandshakeScaleAsk!=null)PLCRequestHandshakeScaleAsk.handshakeValue.Start = (bool)item.Value;
                                break;
                            case 702:
                                if (PLCRequestHandshakeScaleAsk != null) PLCRequestHandshakeScaleAsk.handshakeValue.Request = (bool)item.Value;
                                break;
                            case 703:
                                if (PLCRequestHandshakeScaleAsk != null) PLCRequestHandshakeScaleAsk.handshakeValue.Receive = (bool)item.Value;
                                break;
                            case 704:
                                if (PLCRequestHandshakeScaleAsk != null) PLCRequestHandshakeScaleAsk.handshakeValue.Complete = (bool)item.Value;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);

            }
        }


        #region 计量启动交握

        /// <summary>
        /// Creates the PC-initiated run handshake on "StartHandshake". Its completion only logs;
        /// nothing else in this class waits on it.
        /// </summary>
        private void InitLoadMeasurementRun()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    // A missing "StartHandshake" group passes null to the handshake constructor;
                    // what happens then is up to that constructor.
                    PCRequestHandshakeMeasurementRun = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "StartHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeMeasurementRun = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "StartHandshake").FirstOrDefault());
                }
                // If construction threw, this line is skipped and MeasurementRun's null check
                // keeps the handshake from running.
                PCRequestHandshakeMeasurementRun.DeviceActionComplete += PCRequestHandshakeMeasurementRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 执行计量运行交握
        /// </summary>
        public void MeasurementRun()
        {
            // Starts the PC-side run handshake after a successful measurement flag write. The log
            // entry is written even when the handshake object is null and nothing is sent.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行计量启动交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                if (PCRequestHandshakeMeasurementRun != null)
                {
                    // The argument 0 is the request handle passed to DeviceAction; this class does
                    // not read it back in the completion handler.
                    PCRequestHandshakeMeasurementRun.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Only logs completion of the run handshake; the next measurement step is driven by the
        /// PLC through other handshakes.
        /// </summary>
        private void PCRequestHandshakeMeasurementRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行计量启动交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        #endregion


        #region 写入计量旗标

        /// <summary>
        /// Creates the "WeighFlag" group with its write-complete handler and the countdown that
        /// retries the flag write if no completion arrives in time.
        /// </summary>
        private void InitLoadMeasurementFlag()
        {
            try
            {
                OpcuaGroupMeasurementFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "WeighFlag").FirstOrDefault());
                OpcuaGroupMeasurementFlag.AsyncWriteComplete += OpcuaGroupMeasurementFlag_AsyncWriteComplete;

                // The countdown is constructed with 5 and started separately for each write;
                // completion stops it.
                DountdownMeasurementFlag = new Dountdown(5);
                DountdownMeasurementFlag.TimeElapsedComplete += DountdownMeasurementFlag_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// True means idle. It is cleared before a write starts and set again by the write
        /// completion or the countdown timeout.
        /// </summary>
        private bool isMeasurementFlag = true;
        /// <summary>
        /// Serialises the idle check and the claim in MeasurementStart, so that two concurrent
        /// callers cannot both start a write. The handlers that set the flag back do not take this
        /// lock.
        /// </summary>
        private readonly object measurementFlagLock = new object();
        /// <summary>
        /// Writes the same value to every "WeighFlag" item on a background task and returns at
        /// once. A call made while a write is in progress is only logged and dropped, not queued.
        /// The value is also passed as the write's request handle, so the failure path in
        /// OpcuaGroupMeasurementFlag_AsyncWriteComplete can retry with it.
        /// </summary>
        public override void MeasurementStart(short value)
        {
            try
            {
                // The check and the claim happen together under the lock; releasing the lock
                // before the task starts is fine because the flag already reads busy.
                lock (measurementFlagLock)
                {
                    if (!isMeasurementFlag)
                    {

                        arrLog = new ArrayList();
                        arrLog.Add("写入计量旗标过程中........");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        return;
                    }
                    // Marking busy here, before the task exists, closes the window in which a
                    // second call could pass the check while the task is still queued.
                    isMeasurementFlag = false;
                }
                // A new Task followed by Start runs the write on the thread pool; exceptions
                // inside it are logged there and never reach the caller.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入计量旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // Repeats the busy mark already made under the lock; the flag is already
                        // false at this point.
                        isMeasurementFlag = false;
                        // The countdown starts before AsyncWrite, so a write that never completes
                        // still ends in a timeout retry.
                        DountdownMeasurementFlag.Start();
                        // Mutates the shared group items in place before writing them, so every
                        // item carries the same flag value.
                        foreach (var item in OpcuaGroupMeasurementFlag.Items)
                        {
                            // Byte 2 items take an Int32; all other items keep the short, so that
                            // the boxed type matches the item's width.
                            if (item.Byte == 2)
                            {
                                item.Value = System.Convert.ToInt32(value);
                            }
                            else
                            {
                                item.Value = value;
                            }

                        }
                        // The value is passed as the request handle and comes back in the
                        // completion handler, where a failed write parses it from its string form
                        // to retry.
                        OpcuaGroupMeasurementFlag.AsyncWrite(OpcuaGroupMeasurementFlag.Items.ToArray(), value);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入计量旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }


        /// <summary>
        /// Releases the busy flag and stops the countdown before looking at the result, so the
        /// retry below can claim the flag again. Success moves on to MeasurementRun. Failure logs
        /// each item's NodeId and StatusCode and writes again with the value from the request
        /// handle. There is no retry limit, so a write that keeps failing repeats until it
        /// succeeds.
        /// </summary>
        private void OpcuaGroupMeasurementFlag_AsyncWriteComplete(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Set before the retry on failure; otherwise the recursive MeasurementStart call
                // would see busy and drop the retry.
                isMeasurementFlag = true;
                DountdownMeasurementFlag.Stop();
                // Succeeds only if no item reports ResultID false; an empty array therefore also
                // counts as success.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入计量旗标完成");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // A successful flag write always triggers the PC run handshake.
                    MeasurementRun();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入计量旗标 失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (Device.Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.OPC, ScaleProperty.ScaleType.ToString());
                    // A null handle skips the retry. TryParse leaves value at 0 when the text does
                    // not parse, so an odd handle would retry with 0.
                    if (requestHandle != null)
                    {
                        short value;
                        short.TryParse(requestHandle.ToString(), out value);
                        MeasurementStart(value);
                    }

                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Runs when no write completion arrived in time. It frees the busy flag and writes again.
        /// The retry always writes 1; the value of the call that timed out is not carried over,
        /// because this countdown is started without arguments.
        /// </summary>
        private void DountdownMeasurementFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 写入计量旗标超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // Freed before MeasurementStart, so the new call is accepted rather than logged as
                // "in progress".
                isMeasurementFlag = true;
                DountdownMeasurementFlag.Stop();
                // The retried flag value is fixed at 1.
                MeasurementStart(1);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        #endregion


        #region 配方下载交握

        //配方
        private void InitLoadHandshakeFormula()
        {
            // Creates the PLC-initiated formula handshake and wires the four events that chain the
            // download: PLC request seen, then PC receive ON, then formula write, then PLC request
            // OFF, then PC receive OFF.
            try
            {
                // Same CommType choice as the session: ZJ classes for 0, the generic classes
                // otherwise.
                if (OpcServer.CommType == 0)
                {
                    PLCRequestHandshakeFormula = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "FormulaHandshake").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeFormula = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "FormulaHandshake").FirstOrDefault());
                }
                // If the "FormulaHandshake" group is missing or construction fails, none of these
                // events are wired and the formula download never starts.
                PLCRequestHandshakeFormula.DeviceActionComplete += PLCRequestHandshakeFormula_DeviceActionComplete;
                PLCRequestHandshakeFormula.ReceiveONComplete += PLCRequestHandshakeFormula_ReceiveONComplete;
                PLCRequestHandshakeFormula.RequestOFFComplete += PLCRequestHandshakeFormula_RequestOFFComplete;
                PLCRequestHandshakeFormula.ReceiveOFFComplete += PLCRequestHandshakeFormula_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Raised by the handshake when the PLC's request bits are all set. The reply is to raise
        /// the PC receive bit; the formula itself is not written until that write is confirmed in
        /// PLCRequestHandshakeFormula_ReceiveONComplete.
        /// </summary>
        private void PLCRequestHandshakeFormula_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 配方下载点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 配方交握 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());

                // Raises the PC-side receive bit; its confirmation arrives as ReceiveONComplete.
                PLCRequestHandshakeFormula.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Second step of the formula download: once the receive bit is confirmed ON, the base
        /// class is notified with On_SendFormula. The formula write itself is the public
        /// FormulaWrite override, and this class does not call it from here.
        /// </summary>
        private void PLCRequestHandshakeFormula_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 配方下载信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // Passes the shared ScaleProperty, whose state is current as of this moment.
                On_SendFormula(this.ScaleProperty);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }


        /// <summary>
        /// Fourth step: the PLC has dropped its request after the formula was written, so the PC
        /// receive bit is dropped too.
        /// </summary>
        private void PLCRequestHandshakeFormula_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 配方下载 Requst OFF Complete,开始写入PC 配方交握OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // Its confirmation arrives as ReceiveOFFComplete, which ends the download.
                PLCRequestHandshakeFormula.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Last step of the formula handshake. It calls the virtual hook so that subclasses can
        /// react once the PLC has taken the formula.
        /// </summary>
        private void PLCRequestHandshakeFormula_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 配方下载信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // Empty in this class; a subclass override receives control here.
                ONFormulaWriteComplete();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        #endregion

        /// <summary>
        /// 配方下载
        /// </summary>
        private void InitLoadFormula()
        {
            // Creates the "Formula" item group and its countdown; the write-complete handler
            // drives the next handshake step or a rewrite.
            try
            {
                // Every formula field is an item in this one group. Items are told apart by Name
                // and tied to a formula row by ServerHandle.
                OpcuaGroupFormula = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "Formula").FirstOrDefault());
                OpcuaGroupFormula.AsyncWriteComplete += OpcuaGroupFormula_AsyncWriteComplete;

                // Constructed with 5, like the other countdowns; started only inside the write
                // task.
                DountdownFormula = new Dountdown(5);
                DountdownFormula.TimeElapsedComplete += DountdownFormula_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// True means idle. Unlike the measurement flag, this flag is checked without a lock and is
        /// cleared only inside the write task, so two quick calls can both pass the check.
        /// </summary>
        private bool isFormulaWrite = true;

        /// <summary>
        /// Builds the whole formula image in the shared "Formula" items and then writes all items
        /// in one asynchronous call. First every 16-bit and 32-bit item is reset to zero, so slots
        /// with no matching formula row go out as 0. Then, for each row of the measuring section in
        /// Sequence order, the item whose Name is the field and whose ServerHandle equals the row's
        /// Sequence gets that row's value, scaled by DecimalDigit where it is a weight. A call
        /// while a write is in progress is dropped.
        /// </summary>
        public override void FormulaWrite()
        {
            try
            {
                // A drop here is only logged; the caller is not told that the formula was not
                // rewritten.
                if (!isFormulaWrite)
                {

                    arrLog = new ArrayList();
                    arrLog.Add("写入配方过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    return;
                }
                // Typed zeros keep the boxed type equal to each item's width: short for Byte 1,
                // int for Byte 2.
                short clear = 0;
                int clear2 = 0;
                // Items whose Byte is neither 1 nor 2 are left with their previous value and
                // priority.
                foreach (Device.Item item in OpcuaGroupFormula.Items)
                {
                    switch (item.Byte)
                    {
                        case 1:
                            item.Value = clear;
                            item.WritePriority = 1;
                            break;
                        case 2:
                            item.Value = clear2;
                            item.WritePriority = 1;
                            break;
                    }
                }

                // Without a measuring section or detail rows, only the zeroed image is written,
                // which clears the PLC's formula slots.
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    // Sorting by Sequence only orders the log entries, because each row targets
                    // its own item by ServerHandle. Rows with a Sequence that matches no item are
                    // logged but not sent.
                    foreach (FormulaDetailModel formulaDetailModel in MeasuringSection.FormulaDetailModels.OrderBy(s => s.Sequence))
                    {
                        // The write time is recorded as each row's start time; the upload step
                        // later copies it into the weighing record.
                        formulaDetailModel.StartTime = DateTime.Now;
                        // Each field loop stops at the first matching item, so a duplicate
                        // ServerHandle within one Name receives nothing after the first.
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Channel"))
                        {
                            // ServerHandle is compared numerically with Sequence. For example, row
                            // Sequence 3 goes to the "Channel" item with ServerHandle 3.
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)formulaDetailModel.ChannelNo;
                                }
                                else
                                {
                                    item.Value = formulaDetailModel.ChannelNo;
                                }
                                // Byte 1 items get the channel number narrowed to short; larger
                                // values would wrap when narrowed.
                                break;
                            }
                        }
                        // BlankingWay false sends area and bucket numbers; BlankingWay true sends
                        // the inch value below instead, so exactly one of the two sets is filled
                        // per call.
                        if (!ScaleProperty.BlankingWay)
                        {
                            foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Area"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 1)
                                    {
                                        item.Value = (short)formulaDetailModel.AreaNo;
                                    }
                                    else
                                    {
                                        item.Value = formulaDetailModel.AreaNo;
                                    }
                                    break;
                                }
                            }
                            foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Bucket"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 1)
                                    {
                                        item.Value = (short)formulaDetailModel.BarrelNo;
                                    }
                                    else
                                    {
                                        item.Value = formulaDetailModel.BarrelNo;
                                    }
                                    break;
                                }
                            }
                        }

                        // Weight fields are scaled up to integers and truncated toward negative
                        // infinity.
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "SetValue"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    // For example, SetValue 12.345 with DecimalDigit 2 gives
                                    // 12.345 × 100 = 1234.5, which Math.Floor makes 1234. The
                                    // division in the subscription handler turns that back into
                                    // 12.34. The same scaling is used for Speed, Drop, Stop,
                                    // OverproofDown, OverproofUp and Inch.
                                    item.Value = (short)Math.Floor(formulaDetailModel.SetValue * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.SetValue * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Speed"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)Math.Floor(formulaDetailModel.Speed * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.Speed * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Drop"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)Math.Floor(formulaDetailModel.Drop * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.Drop * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Stop"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)Math.Floor(formulaDetailModel.StopValue * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.StopValue * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "OverproofDown"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)Math.Floor(formulaDetailModel.OverproofDown * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.OverproofDown * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }
                        foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "OverproofUp"))
                        {
                            if (formulaDetailModel.Sequence == item.ServerHandle)
                            {
                                if (item.Byte == 1)
                                {
                                    item.Value = (short)Math.Floor(formulaDetailModel.OverproofUp * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                else
                                {
                                    item.Value = (int)Math.Floor(formulaDetailModel.OverproofUp * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                }
                                break;
                            }
                        }

                        // The inch value is only sent in blanking mode; otherwise its item stays
                        // at the cleared 0.
                        if (ScaleProperty.BlankingWay)
                        {
                            foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "Inch"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 1)
                                    {
                                        item.Value = (short)Math.Floor(formulaDetailModel.Inch * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                    }
                                    else
                                    {
                                        item.Value = (int)Math.Floor(formulaDetailModel.Inch * (decimal)Math.Pow(10, ScaleProperty.DecimalDigit));
                                    }
                                    break;
                                }
                            }
                            
                        }

                        // Shared pipeline fields are written only when the scale is configured for
                        // it. The per-row flag is sent as 1 or 0, and the bucket channel number
                        // goes to the "BacketChannel" items, named as in the configuration.
                        if (ScaleProperty.SharedPipeline)
                        {
                            foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "SharedPipeline"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 1)
                                    {
                                        item.Value = formulaDetailModel.SharedPipeline ? (short)1 : (short)0;
                                    }
                                    else
                                    {
                                        item.Value = formulaDetailModel.SharedPipeline ? 1 : 0;
                                    }
                                    break;
                                }
                            }

                            #region 共管

                            // These items are matched by the configured name "BacketChannel";
                            // renaming either the name here or the configured name breaks the
                            // match.
                            foreach (Device.Item item in OpcuaGroupFormula.Items.Where(t => t.Name == "BacketChannel"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 1)
                                    {
                                        short itemvalue = (short)formulaDetailModel.BucketChannelNO;
                                        item.Value = itemvalue;
                                    }
                                    else
                                    {
                                        item.Value = formulaDetailModel.BucketChannelNO;
                                    }
                                    break;
                                }
                            }

                            #endregion
                        }



                        // One formula log entry per row, with the scale, sequence, pipeline
                        // fields, weights, area, bucket (the display bucket number and the PLC
                        // barrel number joined with "PLC:"), work order and batch.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("磅秤:{0},下料顺序号：{12},共管:{14},桶管道号{15},管道号:{1},设置值:{2}，一段变速:{3},落差:{4}，停止重量:{5},允差下限:{6},允差上限:{7},寸动:{13},原料区号:{8},桶号:{9},工单编号:{10},批次:{11} send", ScaleProperty.ScaleType.ToString(), formulaDetailModel.ConduitNo, formulaDetailModel.SetValue, formulaDetailModel.Speed, formulaDetailModel.Drop, formulaDetailModel.StopValue, formulaDetailModel.OverproofDown, formulaDetailModel.OverproofUp, formulaDetailModel.AreaNo, formulaDetailModel.BucketNo + "PLC:" + formulaDetailModel.BarrelNo, MeasuringSection.WorkOrderNo, MeasuringSection.CurrentBatch, formulaDetailModel.Sequence, formulaDetailModel.Inch, formulaDetailModel.SharedPipeline, formulaDetailModel.BucketChannelNO));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Formula, ScaleProperty.ScaleType.ToString());
                    }
                }
                // The write runs on the thread pool; the busy flag is cleared inside the task, so
                // FormulaWrite returns before the formula counts as in progress.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始写入配方数据");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // Marked busy only here; until the task reaches this line, another
                        // FormulaWrite call still sees the idle state.
                        isFormulaWrite = false;
                        DountdownFormula.Start();
                        // All items go in one write with request handle 0; success or failure
                        // arrives in OpcuaGroupFormula_AsyncWriteComplete.
                        OpcuaGroupFormula.AsyncWrite(OpcuaGroupFormula.Items.ToArray(), 0);
                        arrLog = new ArrayList();
                        arrLog.Add("写入配方数据结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Frees the busy flag and stops the countdown. If every item succeeded, it asks the
        /// handshake to wait for the PLC to drop its request, which is the fourth step of the
        /// download. Otherwise it logs each item's status and rebuilds and rewrites the whole
        /// formula, with no retry limit.
        /// </summary>
        private void OpcuaGroupFormula_AsyncWriteComplete(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Must be freed before FormulaWrite below, or the rewrite would be dropped as "in
                // progress".
                isFormulaWrite = true;
                DountdownFormula.Stop();

                // An empty result array also counts as success here, since no item reports
                // failure.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("配方写入成功,开始获取配方下载 PLC Request OFF");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // Next step: the handshake watches for the PLC request going OFF and raises
                    // RequestOFFComplete.
                    PLCRequestHandshakeFormula.GetRequestOFF();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入配方详细资料失败,重写写配方");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (Device.Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.OPC, ScaleProperty.ScaleType.ToString());

                    // The rewrite rebuilds the image from the current MeasuringSection, so changes
                    // made to it in the meantime are sent too.
                    FormulaWrite();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// No write completion arrived in time: free the busy flag and rebuild and rewrite the
        /// formula. The countdown itself is not stopped here.
        /// </summary>
        private void DountdownFormula_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Freed first, so the rewrite below is not rejected by its own busy check.
                isFormulaWrite = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 写入配方详细资料失败,重写写配方,写入超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                FormulaWrite();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Empty hook called when the formula handshake fully finishes; override it to start the
        /// next step.
        /// </summary>
        protected virtual void ONFormulaWriteComplete()
        {
        }
        #region 数据上传交握

        private void InitLoadHandshakeDataUpload()
        {
            // Creates the PLC-initiated upload handshake on "DataUpload" with the same four-step
            // event chain as the formula handshake. Here the receive-ON step triggers a weight
            // read instead of a formula write.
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
                // The order of events at run time is DeviceActionComplete, ReceiveONComplete,
                // RequestOFFComplete, ReceiveOFFComplete; each handler below starts the action
                // that causes the next event.
                PLCRequestHandshakeDataUpload.DeviceActionComplete += PLCRequestHandshakeDataUpload_DeviceActionComplete;
                PLCRequestHandshakeDataUpload.ReceiveONComplete += PLCRequestHandshakeDataUpload_ReceiveONComplete;
                PLCRequestHandshakeDataUpload.RequestOFFComplete += PLCRequestHandshakeDataUpload_RequestOFFComplete;
                PLCRequestHandshakeDataUpload.ReceiveOFFComplete += PLCRequestHandshakeDataUpload_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The PLC has raised its upload request; the PC answers by raising its receive bit and
        /// waits for that write to be confirmed.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 数据上传交握点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 数据上传 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeDataUpload.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The receive bit is confirmed ON, so the results are read. The request OFF wait starts
        /// later, from the read completion, once the data has been read and stored.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                GetDataUpload();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The PLC dropped its upload request after the PC read the data, so the PC drops its
        /// receive bit too.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeDataUpload.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// End of the upload handshake. Unlike the formula handshake, nothing is called here; the
        /// upload was already reported in OnReceiveUpLoadData.
        /// </summary>
        private void PLCRequestHandshakeDataUpload_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        #endregion


        #region 数据上传

        /// <summary>
        /// Creates the upload read group from the "ConduitWeighing" configuration and its
        /// countdown.
        /// </summary>
        private void InitLoadDataUpload()
        {
            try
            {
                // The same configuration group also backs OpcuaGroupConduitWeighing; the two
                // session groups are separate objects with separate read handlers.
                OpcuaGroupDataUpload = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "ConduitWeighing").FirstOrDefault());
                OpcuaGroupDataUpload.AsyncReadComplete += OpcuaGroupDataUpload_AsyncReadComplete;

                DountdownWeighing = new Dountdown(5);
                DountdownWeighing.TimeElapsedComplete += DountdownWeighing_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Clears the live display fields of the scale before reading the results, then starts the
        /// read. A subclass may override this and replace the read.
        /// </summary>
        protected virtual void GetDataUpload()
        {
            try
            {
                // Clears what Conduit_ValueChange filled in when a conduit started, so that stale
                // material data does not remain during upload.
                ScaleProperty.TankNo = "";
                ScaleProperty.MaterialNo = "";
                ScaleProperty.MaterialName = "";
                ScaleProperty.SetValue = 0;
                GetWeighing();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// True means idle. It is protected so that subclasses overriding the timeout handler can
        /// free it.
        /// </summary>
        protected bool isWeighingRead = true;
        /// <summary>
        /// Reads every upload item on a background task. A call made while a read is in progress is
        /// logged and dropped. The read result arrives in OpcuaGroupDataUpload_AsyncReadComplete.
        /// </summary>
        private void GetWeighing()
        {
            try
            {
                if (!isWeighingRead)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取称量数据过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    return;
                }

                // The busy flag is cleared inside the task, like in FormulaWrite, so a second
                // caller can pass the check before the task runs.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始读取称量数据");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        isWeighingRead = false;
                        DountdownWeighing.Start();
                        // Reads all items with request handle 0; the handle is not used on
                        // completion.
                        OpcuaGroupDataUpload.AsyncRead(OpcuaGroupDataUpload.Items.ToArray(), 0);
                        arrLog = new ArrayList();
                        arrLog.Add("读取称量数据结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Frees the busy flag and stops the countdown. On full success it builds weighing records
        /// from the section's formula rows, saves them, tells the handshake to wait for the PLC
        /// request to go OFF, and raises the upload event. A null array or any failed item triggers
        /// a new read with no retry limit.
        /// </summary>
        private void OpcuaGroupDataUpload_AsyncReadComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Freed before the possible GetWeighing retry, which would otherwise be rejected.
                isWeighingRead = true;
                DountdownWeighing.Stop();
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取重量成功");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // Without a section or rows, no records are saved, but the handshake still
                    // continues below so that the PLC is not left waiting.
                    if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                    {
                        List<WeighingRecordModel> weighingRecordModels = new List<WeighingRecordModel>();
                        WeighingRecordModel weighingRecordModel;
                        // For each row, the "Weight", "HighSpeed" and "LowSpeed" items are found
                        // by ServerHandle equal to the row's Sequence; a row without a matching
                        // item keeps its earlier values.
                        foreach (FormulaDetailModel formulaDetailModel in MeasuringSection.FormulaDetailModels.OrderBy(s => s.Sequence))
                        {
                            foreach (Device.Item item in ItemValues.Where(t => t.Name == "Weight"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    // Byte 2 unboxes an int and anything else a short. For
                                    // example, raw 1500 with DecimalDigit 1 gives ActualValue 150.
                                    formulaDetailModel.ActualValue = decimal.Parse(((item.Byte == 2 ? (int)item.Value : (short)item.Value) / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                    break;
                                }

                            }
                            foreach (Device.Item item in ItemValues.Where(t => t.Name == "HighSpeed"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 2)
                                    {
                                        // Times are scaled by the item's own DecimalDigit, not the
                                        // scale's, and truncated to whole units by the int cast.
                                        // For example, raw 125 with item DecimalDigit 1 gives
                                        // 12.5, stored as 12.
                                        formulaDetailModel.HighSpeedTime = (int)((int)item.Value / Math.Pow(10, item.DecimalDigit));
                                    }
                                    else
                                    {
                                        formulaDetailModel.HighSpeedTime = (int)((short)item.Value / Math.Pow(10, item.DecimalDigit));
                                    }
                                    break;
                                }

                            }
                            foreach (Device.Item item in ItemValues.Where(t => t.Name == "LowSpeed"))
                            {
                                if (formulaDetailModel.Sequence == item.ServerHandle)
                                {
                                    if (item.Byte == 2)
                                    {
                                        formulaDetailModel.LowSpeedTime = (int)((int)item.Value / Math.Pow(10, item.DecimalDigit));
                                    }
                                    else
                                    {
                                        formulaDetailModel.LowSpeedTime = (int)((short)item.Value / Math.Pow(10, item.DecimalDigit));
                                    }
                                    break;
                                }
                            }
                            // Rows whose actual weight is 0 or less produce no record, so
                            // unmetered materials are skipped.
                            if (formulaDetailModel.ActualValue > 0)
                            {
                                weighingRecordModel = new WeighingRecordModel();
                                weighingRecordModel.WorkOrderNo = formulaDetailModel.WorkOrderNo;
                                weighingRecordModel.WeighingValue = (double)formulaDetailModel.ActualValue;
                                // The record's area number is one higher than the formula's; for
                                // example, formula AreaNo 0 is stored as 1. The conduit path
                                // stores AreaNo unchanged.
                                weighingRecordModel.AreaNo = formulaDetailModel.AreaNo + 1;
                                weighingRecordModel.Batch = MeasuringSection.CurrentBatch;
                                weighingRecordModel.BucketNo = formulaDetailModel.BarrelNo;
                                weighingRecordModel.ChannelNo = formulaDetailModel.ChannelNo;
                                weighingRecordModel.MaterialNo = formulaDetailModel.MaterialNo;
                                // The scale number is the numeric value of the ScaleType enum,
                                // written as text.
                                weighingRecordModel.ScaleNo = ((int)ScaleProperty.ScaleType).ToString();
                                weighingRecordModel.StepNo = MeasuringSection.Section;
                                // Start time as text with milliseconds, taken from the time set in
                                // FormulaWrite or Conduit_ValueChange.
                                weighingRecordModel.StartTime = formulaDetailModel.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                weighingRecordModel.HighSpeedTime = formulaDetailModel.HighSpeedTime;
                                weighingRecordModel.LowSpeedTime = formulaDetailModel.LowSpeedTime;
                                // A null user name is stored as an empty string.
                                weighingRecordModel.OperatorID = MachineAttribute.UserName==null?"":MachineAttribute.UserName;
                                weighingRecordModels.Add(weighingRecordModel);
                            }
                        }
                        arrLog = new ArrayList();
                        arrLog.Add("保存称量纪录");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // The list may be empty when no row has a positive weight; it is passed on
                        // anyway.
                        AddWeighingRecord(weighingRecordModels);
                    }

                    // Starts the wait for the PLC request to go OFF, which continues the handshake
                    // in PLCRequestHandshakeDataUpload_RequestOFFComplete.
                    PLCRequestHandshakeDataUpload.GetRequestOFF();
                    // Raises the upload event through the virtual hook after the records have been
                    // saved.
                    OnReceiveUpLoadData();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取重量失败，重新获取");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // The read is repeated; the handshake stays at the receive-ON step until a
                    // read succeeds.
                    GetWeighing();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// No read completion arrived in time: free the busy flag and read again. It is virtual, so
        /// subclasses can change the retry.
        /// </summary>
        protected virtual void DountdownWeighing_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                isWeighingRead = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 读取称量纪录失败,重写读取称量纪录,读取超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                GetWeighing();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        #endregion


        #region 水磅


        /// <summary>
        /// Called with a conduit's sequence number and its new running state. It first recomputes
        /// the combined state as "any conduit on". A conduit turning ON marks the start of that
        /// row: its material and set value are shown on the scale, its start time is taken, the
        /// subclass hook runs, and the matching work-order row is marked Metering. A conduit
        /// turning OFF reads that conduit's weight.
        /// </summary>
        protected override void Conduit_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                // The combined state is rebuilt from all entries on every change, not just the one
                // that changed.
                bool[] states = ConduitStateValues.Select(v => v.Value).ToArray();
                // True when at least one conduit is on; for example, states {false, true, false}
                // give true.
                ConduitStateValue.Value = states.Count(s => s == true) > 0;
                if (Value)
                {

                    if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                    {
                        foreach (FormulaDetailModel formulaDetailModel in MeasuringSection.FormulaDetailModels.OrderBy(s => s.Sequence))
                        {
                            // The row is chosen by its Sequence equal to the conduit index; only
                            // the first match is used, because of the break.
                            if (formulaDetailModel.Sequence == AttributeIndex)
                            {
                                formulaDetailModel.StartTime = DateTime.Now;
                                ScaleProperty.TankNo = formulaDetailModel.BucketNo;
                                ScaleProperty.MaterialNo = formulaDetailModel.MaterialNo;
                                ScaleProperty.MaterialName = formulaDetailModel.MaterialName;
                                ScaleProperty.SetValue = (double)formulaDetailModel.SetValue;
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("桶{0}开始计量", formulaDetailModel.BucketNo));
                                arrLog.Add(string.Format("计量顺序{0}", AttributeIndex));
                                arrLog.Add(string.Format("计量原料编号{0}", formulaDetailModel.MaterialNo));
                                arrLog.Add(string.Format("计量原料名称{0}", formulaDetailModel.MaterialName));
                                arrLog.Add(string.Format("计量设定值{0}", formulaDetailModel.SetValue));
                                arrLog.Add(string.Format("开始时间{0}", formulaDetailModel.StartTime));
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                                // The hook runs after the display fields are set, so an override
                                // can read them from ScaleProperty.
                                ConduitMeasuring(formulaDetailModel);
                                break;
                            }
                        }
                    }
                    // The work-order row must match the scale, the current section and the
                    // sequence. MeasuringSection is read here without the null check used above,
                    // so a null section with a work order present throws and is logged.
                    if (CurrentWorkOrder != null && CurrentWorkOrder.FormulaDetailModels != null)
                    {
                        foreach (FormulaDetailModel formulaDetailModel in CurrentWorkOrder.FormulaDetailModels.OrderBy(s => s.Sequence))
                        {
                            // Compares the work-order row's scale number with the numeric
                            // ScaleType value.
                            if (formulaDetailModel.ScaleNo == (int)ScaleProperty.ScaleType && formulaDetailModel.Section == MeasuringSection.Section)
                            {
                                if (formulaDetailModel.Sequence == AttributeIndex)
                                {
                                    formulaDetailModel.MeteringEnum = Enum.MeteringEnum.Metering;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Without a section or rows, a conduit turning OFF reads nothing.
                    if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                    {
                        // The index is widened to long and boxed as the read's request handle; the
                        // completion handler unboxes it as long.
                        GetConduitWeighing((int)AttributeIndex);
                    }
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Empty hook called when a conduit starts metering; override it to act on the selected
        /// formula row.
        /// </summary>
        protected virtual void ConduitMeasuring(FormulaDetailModel formulaDetailModel)
        {

        }
        #endregion


        #region 管道秤计量

        /// <summary>
        /// Creates the per-conduit read group; it has no countdown, so a read that never completes
        /// is not retried.
        /// </summary>
        private void InitLoadConduitWeighing()
        {
            try
            {
                OpcuaGroupConduitWeighing = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "ConduitWeighing").FirstOrDefault());
                OpcuaGroupConduitWeighing.AsyncReadComplete += OpcuaGroupConduitWeighing_AsyncReadComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Reads only the "Weight" item whose ServerHandle equals the conduit number. If none
        /// matches, an empty array is read, and the completion skips the record, because it needs
        /// exactly one item.
        /// </summary>
        protected override void GetConduitWeighing(long ConduitNo)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("开始读取{0}称量数据", ConduitNo));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                List<Device.Item> items = OpcuaGroupConduitWeighing.Items.Where(c => c.ServerHandle == ConduitNo && c.Name == "Weight").ToList();
                // Passing the long parameter boxes a long, which is the type the completion
                // handler's unboxing cast requires.
                OpcuaGroupConduitWeighing.AsyncRead(items.ToArray(), ConduitNo);
                arrLog = new ArrayList();
                arrLog.Add(string.Format("读取{0}称量数据结束", ConduitNo));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Turns one conduit's weight into a real-time weighing record and marks the matching
        /// work-order rows complete. Nothing happens unless the read returned exactly one item, all
        /// items succeeded, and a section row has the conduit's sequence. Failures are only logged
        /// and are not retried.
        /// </summary>
        protected virtual void OpcuaGroupConduitWeighing_AsyncReadComplete(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Unboxing needs the handle to be a boxed long; any other type throws
                // InvalidCastException, which is caught and logged.
                long AttributeIndex = (long)requestHandle;
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("读取{0}称量数据成功", AttributeIndex));
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // Exactly one item is expected, because the request asked for one "Weight"
                    // item.
                    if (ItemValues.Count() == 1)
                    {
                        if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                        {
                            foreach (FormulaDetailModel formulaDetailModel in MeasuringSection.FormulaDetailModels.OrderBy(s => s.Sequence))
                            {
                                // The first section row whose Sequence equals the conduit index is
                                // used; the break below stops the search.
                                if (formulaDetailModel.Sequence == AttributeIndex)
                                {
                                    // The weight is scaled by the scale's DecimalDigit; for
                                    // example, raw 3200 with DecimalDigit 2 gives 32.00. The area
                                    // number is stored unchanged here.
                                    WeighingRecordModel weighingRecordModel = new WeighingRecordModel
                                    {
                                        WorkOrderNo = MeasuringSection.WorkOrderNo,
                                        ChannelNo = formulaDetailModel.ChannelNo,
                                        Batch = MeasuringSection.CurrentBatch,
                                        StepNo = MeasuringSection.Section,
                                        WeighingValue = double.Parse(((ItemValues[0].Byte == 2 ? (int)ItemValues[0].Value : (short)ItemValues[0].Value) / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString()),
                                        BucketNo = formulaDetailModel.BarrelNo,
                                        AreaNo = formulaDetailModel.AreaNo,
                                        MaterialNo = formulaDetailModel.MaterialNo,
                                        BucketGroupNo = formulaDetailModel.BucketGroupNo
                                    };
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("{0}称量重量{1}", AttributeIndex, weighingRecordModel.WeighingValue));
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                                    // Stores the real-time record through the base class.
                                    AddWeighingRealTimeValue(weighingRecordModel);

                                    if (CurrentWorkOrder != null && CurrentWorkOrder.FormulaDetailModels != null)
                                    {
                                        foreach (FormulaDetailModel workFormulaDetailModel in CurrentWorkOrder.FormulaDetailModels.OrderBy(s => s.Sequence))
                                        {
                                            // Matches by scale, section and material number rather
                                            // than by sequence, so every work-order row with the
                                            // same material on this scale and section is marked
                                            // complete with the same weight.
                                            if (workFormulaDetailModel.ScaleNo == (int)ScaleProperty.ScaleType && workFormulaDetailModel.Section == MeasuringSection.Section && workFormulaDetailModel.MaterialNo == formulaDetailModel.MaterialNo)
                                            {
                                                workFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                                // The same weight as the record, converted to
                                                // decimal for the work-order row.
                                                workFormulaDetailModel.ActualValue = decimal.Parse(((ItemValues[0].Byte == 2 ? (int)ItemValues[0].Value : (short)ItemValues[0].Value) / Math.Pow(10, ScaleProperty.DecimalDigit)).ToString());
                                            }
                                        }
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("读取{0}称量数据失败", AttributeIndex));
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// Raises the base class upload event with the current scale state; subclasses may override
        /// it to change what is reported.
        /// </summary>
        protected virtual void OnReceiveUpLoadData()
        {
            On_ReceiveData(ScaleProperty);
        }
        #endregion


        #region 排料旗标

        /// <summary>
        /// Creates the "DischargeFlag" group, used for both writing and reading back, with separate
        /// countdowns for the write and the read.
        /// </summary>
        private void InitLoadDischargeFlag()
        {
            try
            {
                OpcuaGroupDischargeFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "DischargeFlag").FirstOrDefault());
                OpcuaGroupDischargeFlag.AsyncWriteComplete += OpcuaGroupDischargeFlag_AsyncWriteComplete;
                OpcuaGroupDischargeFlag.AsyncReadComplete += OpcuaGroupDischargeFlag_AsyncReadComplete;

                // Both countdowns are started with the flag value, and their timeout handlers read
                // it back from the first event argument to retry with the same value.
                DountdownDischargeFlag = new Dountdown(5);
                DountdownDischargeFlag.TimeElapsedComplete += DountdownDischargeFlag_TimeElapsedComplete;
                DountdownReadDischargeFlag = new Dountdown(5);
                DountdownReadDischargeFlag.TimeElapsedComplete += DountdownReadDischargeFlag_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// True means idle; cleared inside the write task and freed by the write completion or its
        /// timeout.
        /// </summary>
        private bool isDischargeFlag = true;
        /// <summary>
        /// Writes the value to every discharge flag item on a background task. It is then confirmed
        /// by a read-back, and only a matching read raises On_DischargeFlagComplete. A call made
        /// while a write is in progress is dropped. Unlike MeasurementStart, the idle check is not
        /// locked and the flag is cleared only inside the task.
        /// </summary>
        public override void DischargeStart(short value)
        {
            try
            {
                if (!isDischargeFlag)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入排料旗标过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    return;
                }
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入排料旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // Marked busy only once the task runs, so calls before that point still
                        // pass the check.
                        isDischargeFlag = false;
                        // The value is handed to the countdown so a timeout can retry with the
                        // same value instead of a fixed one.
                        DountdownDischargeFlag.Start(value);
                        foreach (var item in OpcuaGroupDischargeFlag.Items)
                        {
                            if (item.Byte == 2)
                            {
                                item.Value = System.Convert.ToInt32(value);
                            }
                            else
                            {
                                item.Value = value;
                            }
                        }
                        // The value is also the request handle, which the completion handler
                        // parses to pass on to the read-back or the retry.
                        OpcuaGroupDischargeFlag.AsyncWrite(OpcuaGroupDischargeFlag.Items.ToArray(), value);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入排料旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }



        /// <summary>
        /// Frees the busy flag, stops the countdown and recovers the value from the request handle
        /// (0 if it is null or does not parse). Success moves on to reading the flag back; failure
        /// logs each item's status and writes again with the same value.
        /// </summary>
        private void OpcuaGroupDischargeFlag_AsyncWriteComplete(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                isDischargeFlag = true;
                DountdownDischargeFlag.Stop();
                // Defaults to 0 when no handle is present, so the read-back would then expect 0.
                short value = 0;
                if (requestHandle != null)
                {
                    short.TryParse(requestHandle.ToString(), out value);
                }
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入排料旗标 成功");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // The written value becomes the expected value of the read-back.
                    ReadDischargeFlag(value);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入排料旗标 失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (Device.Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.OPC, ScaleProperty.ScaleType.ToString());
                    // The retry uses the recovered value. The busy flag is already free, so the
                    // retry is accepted. There is no retry limit.
                    DischargeStart(value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The write did not complete in time: free the busy flag and write again with the value
        /// carried by the countdown. With no event arguments, nothing is retried. The countdown is
        /// not stopped here.
        /// </summary>
        private void DountdownDischargeFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 写入排料旗标超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                isDischargeFlag = true;
                short value;
                // The value comes from the first countdown argument, so DischargeStart must keep
                // passing the value to Start.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    short.TryParse(ActionEventArgs[0].ToString(), out value);
                    DischargeStart(value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// True means idle for the discharge flag read-back; it is cleared inside the read task.
        /// </summary>
        private bool isReadDischargeFlag = true;
        /// <summary>
        /// Reads all discharge flag items back on a background task, with the expected value as the
        /// request handle. A call made while a read is in progress is dropped.
        /// </summary>
        private void ReadDischargeFlag(short value)
        {
            try
            {
                if (!isReadDischargeFlag)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取排料旗标中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    return;
                }
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始读排料旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // Busy is marked inside the task, as in the other read methods.
                        isReadDischargeFlag = false;
                        // The countdown carries the expected value, so a timeout can retry the
                        // read with it.
                        DountdownReadDischargeFlag.Start(value);
                        // Reads every item, but only the first item's value is compared on
                        // completion.
                        OpcuaGroupDischargeFlag.AsyncRead(OpcuaGroupDischargeFlag.Items.ToArray(), value);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 读排料旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }


        /// <summary>
        /// Frees the busy flag, stops the countdown and recovers the expected value from the
        /// handle. A successful read compares the first item with it. On a match, the discharge
        /// flag step is finished and the base event is raised. On a mismatch, the flag is written
        /// again. A failed read reads again.
        /// </summary>
        private void OpcuaGroupDischargeFlag_AsyncReadComplete(Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                isReadDischargeFlag = true;
                DountdownReadDischargeFlag.Stop();
                short value = 0;
                if (requestHandle != null)
                {
                    short.TryParse(requestHandle.ToString(), out value);
                }

                // At least one item is required, because only ItemValues[0] is compared; an empty
                // array goes to the failure branch.
                if (ItemValues != null && ItemValues.Count() >= 1 && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    int readvalue;
                    // Byte 2 unboxes an int; any other width unboxes a short, widened to int for
                    // the comparison.
                    if (ItemValues[0].Byte == 2)
                    {
                        readvalue = (ItemValues[0].Byte == 2 ? (int)ItemValues[0].Value : (short)ItemValues[0].Value);
                    }
                    else
                    {
                        readvalue = (short)ItemValues[0].Value;
                    }
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("PC 读排料旗标 成功 {0}", readvalue));
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    // For example, writing 3 and reading back 3 completes the step; reading 0
                    // sends the value 3 again through DischargeStart.
                    if (readvalue == value)
                    {
                        On_DischargeFlagComplete(ScaleProperty);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 读排料旗标 错误");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        // A mismatch restarts the whole write-then-read cycle, not just the read.
                        DischargeStart(value);
                    }

                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 读排料旗标 失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (Device.Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.OPC, ScaleProperty.ScaleType.ToString());
                    // A failed read only retries the read, because the write itself was confirmed.
                    ReadDischargeFlag(value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The read-back did not complete in time: free the busy flag and read again with the
        /// expected value carried by the countdown.
        /// </summary>
        private void DountdownReadDischargeFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 读排料旗标超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                isReadDischargeFlag = true;
                short value;
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    short.TryParse(ActionEventArgs[0].ToString(), out value);
                    ReadDischargeFlag(value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        #endregion


        #region 排料启动交握


        private void InitLoadDischargeRun()
        {
            // Creates the PC-initiated discharge handshake on "DischargeHandshake"; its completion
            // either starts the check-weigh or reports the discharge as complete.
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeDischargeRun = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "DischargeHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeDischargeRun = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "DischargeHandshake").FirstOrDefault());
                }
                PCRequestHandshakeDischargeRun.DeviceActionComplete += PCRequestHandshakeDischargeRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 执行排料运行交握
        /// </summary>
        public override void DischargeRun()
        {
            // Triggers the discharge handshake and marks the scale as discharging. If the
            // handshake object is null, only the start is logged and Discharge stays unchanged.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行排料启动交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                if (PCRequestHandshakeDischargeRun != null)
                {
                    // Request handle 0; the completion handler does not use it.
                    PCRequestHandshakeDischargeRun.DeviceAction(0);
                    // Set after the trigger call returns; the completion handler clears it again.
                    ScaleProperty.Discharge = true;
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Ends a discharge: clears the discharging state and the shown material fields. Then, with
        /// a middle bucket, the contents are check-weighed first, and On_CheckComplete is raised
        /// later by the check. Without one, On_DischargeComplete is raised right away.
        /// </summary>
        private void PCRequestHandshakeDischargeRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                ScaleProperty.Discharge = false;
                ScaleProperty.TankNo = "";
                ScaleProperty.MaterialNo = "";
                ScaleProperty.MaterialName = "";
                ScaleProperty.SetValue = 0;
                arrLog = new ArrayList();
                arrLog.Add("PC 执行排料启动交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // Only scales with a middle bucket go through Check; the others report completion
                // directly.
                if (ScaleProperty.IsMiddleScale)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("有中间桶，执行检重");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    Check();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("无中间桶，执行排料完成");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    On_DischargeComplete(ScaleProperty);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        #endregion


        #region 检重重量

        /// <summary>
        /// Creates the "CheckScale" group and its countdown for the check-weigh after a discharge.
        /// </summary>
        private void InitLoadCheckScale()
        {
            try
            {
                OpcuaGroupCheckScale = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "CheckScale").FirstOrDefault());
                OpcuaGroupCheckScale.AsyncReadComplete += OpcuaGroupCheckScale_AsyncReadComplete;

                DountdownCheckScale = new Dountdown(5);
                DountdownCheckScale.TimeElapsedComplete += DountdownCheckScale_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// True means idle; cleared inside the read task, and freed by the completion or the
        /// timeout.
        /// </summary>
        private bool isCheckScale = true;
        /// <summary>
        /// Reads the check-scale items on a background task. A call made while a read is in
        /// progress is logged and dropped. Completion or timeout decides what happens next.
        /// </summary>
        public void Check()
        {
            try
            {
                if (!isCheckScale)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取检重重量过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    return;
                }

                // As with the other reads, the busy mark is set inside the task, not at the check
                // above.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始读取检重重量");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                        isCheckScale = false;
                        DountdownCheckScale.Start();
                        OpcuaGroupCheckScale.AsyncRead(OpcuaGroupCheckScale.Items.ToArray(), 0);
                        arrLog = new ArrayList();
                        arrLog.Add("读取检重重量结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Frees the busy flag and stops the countdown. On success it sums the section's actual and
        /// set weights, stores a recheck record with the first item's reading, and raises
        /// On_CheckComplete. The event is raised even when there is no section to record. A failed
        /// read is repeated with no retry limit.
        /// </summary>
        private void OpcuaGroupCheckScale_AsyncReadComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                isCheckScale = true;
                DountdownCheckScale.Stop();
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取检重重量成功");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                    {
                        // The total metered weight is the sum of ActualValue over all section
                        // rows, including rows that were never metered and so add their current
                        // value, usually 0.
                        ScaleProperty.TotalMeteringValue = (double)MeasuringSection.FormulaDetailModels.Sum(w => w.ActualValue);
                        // The recheck reading uses the first item's own DecimalDigit. For example,
                        // raw 4560 with item DecimalDigit 2 gives 45.6. The setting value is the
                        // sum of SetValue over the same rows.
                        WeighingRecheckRecordModel weighingRecheckRecord = new WeighingRecheckRecordModel
                        {
                            WorkOrderNo = MeasuringSection.WorkOrderNo,
                            Batch = MeasuringSection.CurrentBatch,
                            ScaleNo = (int)ScaleProperty.ScaleType,
                            StepNo = MeasuringSection.Section,
                            SettingValue = (double)MeasuringSection.FormulaDetailModels.Sum(w => w.SetValue),
                            WeighingValue = ScaleProperty.TotalMeteringValue,
                            RecheckingValue = double.Parse(((ItemValues[0].Byte == 2 ? (int)ItemValues[0].Value : (short)ItemValues[0].Value) / Math.Pow(10, ItemValues[0].DecimalDigit)).ToString())
                        };
                        // Stored through the base class before the completion event is raised.
                        AddWeighingRecheckRecord(weighingRecheckRecord);
                    }
                    // Raised after any successful read, whether or not a record was written.
                    On_CheckComplete(ScaleProperty);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取检重重量失败，重新获取");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                    Check();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }


        /// <summary>
        /// The check read did not complete in time: free the busy flag and read again.
        /// </summary>
        private void DountdownCheckScale_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                isCheckScale = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 读取检重重量失败,重写读取检重重量,读取超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                Check();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        #endregion

        #region 中间桶排料启动交握


        private void InitLoadMiddleDischargeRun()
        {
            // Creates the PC-initiated handshake that empties the middle bucket; its completion
            // clears the bucket's totals and reports completion.
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeMiddleDischargeRun = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "MiddleDischargeHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeMiddleDischargeRun = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "MiddleDischargeHandshake").FirstOrDefault());
                }
                PCRequestHandshakeMiddleDischargeRun.DeviceActionComplete += PCRequestHandshakeMiddleDischargeRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 执行中间桶排料运行交握
        /// </summary>
        public override void MiddleDischargeRun()
        {
            // Triggers the middle bucket discharge handshake and marks it as running. A null
            // handshake only logs the start.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行中间桶排料交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                if (PCRequestHandshakeMiddleDischargeRun != null)
                {
                    // Request handle 0, not used by the completion handler.
                    PCRequestHandshakeMiddleDischargeRun.DeviceAction(0);
                    ScaleProperty.MiddleDischarge = true;
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// Ends the middle bucket discharge: clears the total metered weight and the running state,
        /// logs the current middle reading against the configured zero, and raises the base
        /// completion event.
        /// </summary>
        private void PCRequestHandshakeMiddleDischargeRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                // The total is reset here because the middle bucket has been emptied; the next
                // check-weigh recomputes it from the section rows.
                ScaleProperty.TotalMeteringValue = 0;
                ScaleProperty.MiddleDischarge = false;
                arrLog = new ArrayList();
                arrLog.Add("PC 执行中间桶排料交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                arrLog = new ArrayList();
                arrLog.Add(string.Format("中间桶读数:{0},中间桶零点设定值为:{1}", ScaleProperty.MiddleScaleValue.ToString(), ScaleProperty.MiddleScaleZero.ToString()));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SCALE, ScaleProperty.ScaleType.ToString());
                // The event is raised after the log, so handlers see the cleared total and running
                // state.
                On_MiddleDischargeComplete(ScaleProperty);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
        #endregion

        /// <summary>
        /// Frees every busy flag so that a reset cannot leave a step stuck as "in progress", then
        /// lets the base class do its own reset. Running countdowns are not stopped here, so one
        /// that elapses later still runs its retry.
        /// </summary>
        protected override void ResetDispose()
        {
            try
            {
                isCheckScale = true;
                isDischargeFlag = true;
                isFormulaWrite = true;
                isMeasurementFlag = true;
                isReadDischargeFlag = true;
                isWeighingRead = true;
                // The base reset runs after the flags are freed; if freeing threw, the base reset
                // would be skipped.
                base.ResetDispose();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPC);
            }
        }
    }
}
