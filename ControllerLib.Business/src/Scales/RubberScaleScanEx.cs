/*
 * Runs a rubber scale where each formula material is confirmed by scanning its barcode rather than
 * by weighing it, linking a serial scanner, a manual-entry window, an OPC UA session to the
 * controller and database writers. The constructor reads the configuration and opens the session,
 * and the session's connect callback builds the handshake, the flag groups and the data-change
 * subscription. MeasurementStart marks the material in Metering state as awaiting a scan. Each
 * scan is split on commas and checked in UpdateBarcode, which sends accept or reject to the
 * controller through ScanStart as 0 or 1. Accepted scans move on to the next material until none
 * are waiting; the records are then saved in the background and OnSectionComplete fires.
 */
using ControllerLib.Business.Component;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ControllerModel;
using ControllerDAL;
using System.Windows;
using LogType = Common.Log.LogType;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// 胶料振动秤（扫码）
    /// 这是一种新型设计
    /// 将动态数据同步到硬件秤模块
    /// 将数据同步减小，将复杂的逻辑转移到计算机，方便管理和调式
    /// 2016年10月31日
    /// </summary>
    public class RubberScaleScanEx : IDisposable
    {
        /// <summary>
        /// 添加程序运行日志
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// 计量结束
        /// </summary>
        public delegate void ScaleActionEventArgs(RubberScaleAttribute ScaleProperty);
        /// <summary>
        /// Raised from NextMaterialMeteringJudge when no material is left in WaitMetering, after
        /// the section has been set to Complete and its weighing records have been handed to the
        /// background writer. It receives this scale's attribute object.
        /// </summary>
        public event ScaleActionEventArgs OnSectionComplete;
        /// <summary>
        /// Raised from ScaleProperty_ScanCompleteFlagChange, and only when the section is already
        /// Complete, right after SectionCompleteFlag has been set on it.
        /// </summary>
        public event ScaleActionEventArgs OnSectionFlagOffComplete;
        /// <summary>
        /// 计量段
        /// </summary>
        public RubberSectionFormulaModel MeasuringSection { get; set; }
        /// <summary>
        /// 硬件计量秤基本属性
        /// </summary>
        public RubberScaleAttribute ScaleProperty { get; set; }
        /// <summary>
        /// 扫描枪
        /// </summary>
        ZJRs232 netBarcode;
        /// <summary>
        /// OPC连接会话
        /// </summary>
        public IOpcuaSession OpcuaSession;
        /// <summary>
        /// opcUa配置信息
        /// </summary>
        private IOpcuaConfig OPCConfig { get; set; }
        /// <summary>
        /// 订阅Handshake
        /// </summary>
        private IOpcuaSubscription OpcuaHandshakeScalesSubscription;
        /// <summary>
        /// 扫码是否进行标志
        /// </summary>
        private IOpcuaGroup OpcuaGroupScanFlag;
        /// <summary>
        /// 扫码交握
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeScanBarcode;
        /// <summary>
        /// 扫码结束标志
        /// </summary>
        private IOpcuaGroup OpcuaGroupScanCompleteFlag;
        /// <summary>
        /// OPCServer
        /// </summary>
        public Server OpcServer { get; set; }

        /// <summary>
        /// 数据库天平记量记录
        /// </summary>
        WeighingRecord dboWeighingRecord;
        /// <summary>
        /// 数据库条码记录
        /// </summary>
        MaterialBarcode dboMaterialBarcode;
        /// <summary>
        /// 终炼条码
        /// </summary>
        MaterialBarcode dboRubberMaterialBarcode;

        /// <summary>
        /// 数据库 裁断投料条码
        /// </summary>
        MaterialBarcode dboCuttingMaterialBarcode;
        /// <summary>
        /// 手工录入条码窗体
        /// </summary>
        MsgBox.ManualInputBarcode manualInputBarcode;
        /// <summary>
        /// 扫描枪计量秤
        /// </summary>
        public RubberScaleScanEx(Dictionary<string, string> systemConfig,RubberScaleAttribute ScaleProperty, IOpcuaConfig OPCConfig, Server OpcServer)
        {
            // All setup runs inside one try. An exception at any step, such as int.Parse on a
            // malformed COM entry, is only logged, and every later step is skipped. Fields set
            // further down, such as the DAL objects and manualInputBarcode, then stay null.
            try
            {
                // The caller's attribute object is kept as is, and the scan flags, rules and
                // RubberSNum below are written onto that same object, so anyone else holding it
                // sees them.
                this.ScaleProperty = ScaleProperty;
                // The change handler is attached before the session is created, so it is already
                // in place when the connect callback builds the subscription that feeds
                // ScanCompleteFlag.
                this.ScaleProperty.ScanCompleteFlagChange += new RubberScaleAttribute.ValueChangeEventArgs(ScaleProperty_ScanCompleteFlagChange);
                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;
                #region 初始化OPC
                // Ethernet uses the ZJSession type, and every other CommType uses the generic
                // OpcuaSession, which also receives the scale type name. Both branches attach
                // ConnectComplete before Create, so the callback exists before any connect attempt
                // starts.
                if (OpcServer.CommType == Station.Enum.OpcuaCommEnum.Ethernet)
                {
                    OpcuaSession = new ZJSession(OPCConfig, OpcServer);
                    OpcuaSession.ConnectComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.SessionEventArgs(OpcuaSession_ConnectComplete);
                    OpcuaSession.Create();

                }
                else
                {
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, ScaleProperty.ScaleType.ToString());
                    OpcuaSession.ConnectComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.SessionEventArgs(OpcuaSession_ConnectComplete);
                    OpcuaSession.Create();
                }
                #endregion

                // Starts with an empty section model, so MeasurementStart and the scan handlers
                // find an object before a caller assigns the real section through the public
                // setter.
                MeasuringSection = new RubberSectionFormulaModel();
                #region 获取混炼机配置文件
                // Scanning is enabled only when all four keys exist and ScanRubberBarcode is
                // exactly "Y", which is case-sensitive. In every other case the else branch
                // installs an empty rule set and turns scanning off. Both scan handlers then only
                // log the input and drop it.
                if (systemConfig.ContainsKey("ScanRubberBarcode") && systemConfig.ContainsKey("ScanBarcodeCOM") && systemConfig.ContainsKey("ScanGeneralBarcode") && systemConfig.ContainsKey("RubberCheck") && systemConfig["ScanRubberBarcode"] == "Y")
                {
                    this.ScaleProperty.ScanRubberBarcode = true;
                    // ScanBarcodeCOM must have exactly five comma-separated parts: a port name, an
                    // integer, a Parity value, an integer and a StopBits value. For example,
                    // "COM3,9600,0,8,1" gives Parity.None and StopBits.One. With any other count
                    // no scanner is opened, but ScanRubberBarcode stays true, so manual entry
                    // still reaches UpdateBarcode.
                    string[] strCom = systemConfig["ScanBarcodeCOM"].ToString().Split(',');
                    if (strCom.Count() == 5)
                    {
                        // The third and fifth parts are cast straight to the Parity and StopBits
                        // enums. A non-numeric part throws here, which ends the constructor in its
                        // catch.
                        netBarcode = new ZJRs232(strCom[0],int.Parse(strCom[1]), (Parity)int.Parse(strCom[2]), int.Parse(strCom[3]), (StopBits)int.Parse(strCom[4]));
                        // Subscribing before Open means data that arrives right after the port
                        // opens already has a handler.
                        netBarcode.stringReceived += new Opc.Ua.Reference.Client.Event.ReceiveEvent.stringReceivedHandler(netBarcode_DataReceived);
                        netBarcode.Open();
                    }
                    // RubberCheck is a comma list of colon-separated entries. For example,
                    // "T1:Y:N:N:Y" is stored under key "T1" with the value {"Y","N","N","Y"}.
                    // UpdateBarcode validates a type only when its array has exactly four items
                    // and the fourth is "Y". Item 0 selects the shelf-life check in QrcodeJudge,
                    // and item 1 selects the duplicate-barcode check in UpdateBarcode.
                    this.ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                    // This prefix marks a general-purpose barcode. UpdateBarcode compares it,
                    // ignoring case, against the start of the first scanned field.
                    this.ScaleProperty.ScanGeneralBarcode = systemConfig["ScanGeneralBarcode"];
                    string[] RubberChecks = systemConfig["RubberCheck"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in RubberChecks)
                    {
                        string[] ss = s.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        // Count() > 4 drops entries with fewer than four flags after the type.
                        // Because RemoveEmptyEntries drops empty parts first, "T1::Y" counts as
                        // two parts and is skipped.
                        if (ss.Count() > 4)
                        {
                            // A type that appears twice keeps its first entry; later duplicates
                            // are ignored.
                            if (!this.ScaleProperty.RubberChecks.ContainsKey(ss[0]))
                            {
                                this.ScaleProperty.RubberChecks.Add(ss[0], ss.Skip(1).ToArray());
                            }
                        }
                    }
                }
                else
                {
                    this.ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                    this.ScaleProperty.ScanRubberBarcode = false;
                }
                #endregion
                #region 胶片块数
                // RubberSNum falls back to 1 only when the key is absent. If the key is present
                // but not an integer, TryParse fails and the property is left as it was, not set
                // to the 0 the failed parse produces.
                if (systemConfig.ContainsKey("RubberSNum"))
                {
                    int RubberSNum = 1;
                    bool bl = int.TryParse(systemConfig["RubberSNum"], out RubberSNum);
                    if (bl)
                    {
                        this.ScaleProperty.RubberSNum = RubberSNum;
                    }
                }
                else
                {
                    this.ScaleProperty.RubberSNum = 1;
                }
                #endregion
                #region 初始化记量数据
                // Both connstring and DBIP are required. connstring is a format string whose {0}
                // receives DBIP and whose {1} receives 15. The same string feeds all three DAL
                // objects, and without the keys their parameterless constructors are used.
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    dboWeighingRecord = new ControllerDAL.WeighingRecord(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboRubberMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                }
                else
                {
                    dboWeighingRecord = new ControllerDAL.WeighingRecord();
                    dboMaterialBarcode = new ControllerDAL.MaterialBarcode();
                    dboRubberMaterialBarcode = new ControllerDAL.MaterialBarcode();
                }

                // The cutting-stage barcode DAL is built the same way from its own
                // Previousconnstring and PreviousDBIP keys.
                if (systemConfig.ContainsKey("Previousconnstring") && systemConfig.ContainsKey("PreviousDBIP"))
                {
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["Previousconnstring"], systemConfig["PreviousDBIP"], 15));
                }
                else
                {
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode();
                }
                #region 手工输入窗口
                // The manual-entry window is created once, here, and only shown later by
                // ShowManualInputBarcode. Its Dispatcher belongs to the thread that runs this
                // constructor.
                manualInputBarcode = new ControllerLib.MsgBox.ManualInputBarcode();
                // Text entered in the window takes the same split-then-UpdateBarcode path as
                // serial scans.
                manualInputBarcode.BarcodeReceived += new MsgBox.ManualInputBarcode.WindowEventArgs(manualInputBarcode_BarcodeReceived);
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        
        /// <summary>
        /// 手工录入条码
        /// </summary>
        /// <param name="Barcode"></param>
        private bool manualInputBarcode_BarcodeReceived(string Barcode)
        {
            // Mirrors netBarcode_DataReceived, minus the raw-barcode log: when scanning is enabled
            // the text is split and passed to UpdateBarcode. Returns true even when the barcode
            // was rejected or ignored, and false only if an exception reached the catch.
            try
            {
                if (ScaleProperty.ScanRubberBarcode)
                {
                    // StringSplitOptions.None keeps empty fields, so the positions read later (5,
                    // 8 and 11) are counted from the raw text. A string with no comma gives a
                    // single part, which UpdateBarcode treats as a database barcode.
                    string[] strBarocde = Barcode.Split(new char[] { ',' }, StringSplitOptions.None);
                    //,2,1026140,20170814,500001,240,2017/10/8 15:45:07
                    //,PRID,MATERIAL,PRODATE,ORDINAL,WEIGHT,SHELFLIFE
                    if (strBarocde.Count() > 0)
                    {
                        UpdateBarcode(strBarocde);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料扫条码内容非标准二维码");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料不带扫条码");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                return false;
            }
        }
        /// <summary>
        /// 连接成功
        /// </summary>
        /// <param name="Status"></param>
        private void OpcuaSession_ConnectComplete(bool Status)
        {
            // The Status argument is not examined, so setup runs on every ConnectComplete. The
            // handshake must be created before the subscription, because the subscription callback
            // writes into PCRequestHandshakeScanBarcode for handles 701-704.
            try
            {
                #region 扫描条码
                InitLoadScanBarcode();
                #endregion
                #region 条码扫描交握信号标志
                InitLoadScanFlag();
                #endregion
                #region 监控吨位变化
                InitHandshakeSubscription();
                #endregion

                #region 扫描结束标志
                // The group is looked up by name. If no group is called ScanCompleteFlag,
                // FirstOrDefault passes null to CreateGroup. The write handler attached here
                // resends failed end-flag writes.
                OpcuaGroupScanCompleteFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "ScanCompleteFlag").FirstOrDefault());
                OpcuaGroupScanCompleteFlag.AsyncWriteComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.AsyncWriteCompleteEventHandler(OpcuaGroupScanCompleteFlag_AsyncWriteComplete);
                #endregion
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 初始话请求硬件交握
        /// </summary>
        private void InitHandshakeSubscription()
        {
            try
            {
                // Subscribes to the items of the RealTime group under the scale type name followed
                // by "Handshake". Nothing is subscribed when OpcServer is null or when that group
                // or its item list is missing.
                if (OpcServer != null)
                {
                    Group group = OpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    if (group != null && group.Items != null)
                    {
                        // Uses the same transport split as the session: ZJSubscription for
                        // Ethernet and OpcuaSubscription otherwise. Both route item changes to
                        // DataChangeHandshakeSubscription.
                        if (OpcServer.CommType == Station.Enum.OpcuaCommEnum.Ethernet)
                        {
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(OpcuaSession, group.Items, ScaleProperty.ScaleType.ToString() + "Handshake", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeHandshakeSubscription));
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription =new OpcuaSubscription(OpcuaSession, group.Items, ScaleProperty.ScaleType.ToString() + "Handshake", new Opc.Ua.Reference.Client.Event.ReceiveEvent.DataChangeEventHandler(DataChangeHandshakeSubscription));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 请求硬件数据返回值
        /// </summary>
        /// <param name="values"></param>
        /// <param name="requestHandle"></param>
        private void DataChangeHandshakeSubscription(Item[] values, Object requestHandle)
        {
            // Each changed item is dispatched by its ClientHandle: 90 feeds
            // ScaleProperty.ScanCompleteFlag, 701-704 feed the four handshake bits, and any other
            // handle is ignored. Every value is unboxed as bool, so a non-bool value throws and
            // the rest of that batch is skipped.
            try
            {
                foreach (var ss in values)
                {
                    switch (ss.ClientHandle)
                    {
                        case 90://扫码完成
                            // This is the controller's scan-complete signal. The constructor
                            // attached ScaleProperty_ScanCompleteFlagChange to the attribute's
                            // ScanCompleteFlagChange event, which completes a finished section.
                            ScaleProperty.ScanCompleteFlag = (bool)ss.Value; ; break;
                        case 701://启动
                            // These are the controller's side of the handshake that ScanBarcode
                            // starts with DeviceAction(0). They rely on
                            // PCRequestHandshakeScanBarcode having been created earlier in the
                            // connect callback.
                            PCRequestHandshakeScanBarcode.handshakeValue.Start = (bool)ss.Value; ; break;
                        case 702://请求
                            PCRequestHandshakeScanBarcode.handshakeValue.Request = (bool)ss.Value; ; break;
                        case 703://接收
                            PCRequestHandshakeScanBarcode.handshakeValue.Receive = (bool)ss.Value; ; break;
                        case 704://完成
                            PCRequestHandshakeScanBarcode.handshakeValue.Complete = (bool)ss.Value; ; break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }

        /// <summary>
        /// Creates the ScanFlag group that ScanStart writes accept and reject values into. It also
        /// attaches the completion handler, which moves on to the scan handshake on success and
        /// writes again on failure. A ScanStart call made before this runs finds the group null,
        /// and the exception is only logged inside its task.
        /// </summary>
        private void InitLoadScanFlag()
        {
            try
            {
                //load scan flag
                OpcuaGroupScanFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "ScanFlag").FirstOrDefault());
                OpcuaGroupScanFlag.AsyncWriteComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.AsyncWriteCompleteEventHandler(OpcuaGroupScanFlag_AsyncWriteComplete);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }

        #region 扫描枪
        /// <summary>
        /// 写入扫描标志
        /// </summary>
        public void ScanStart(short value)
        {
            // A value of 0 means the barcode was accepted and 1 means it was rejected.
            // ScanBarcodeOk is set on the caller's thread before the task starts, so it is already
            // current when this method returns: true for 0, false for 1.
            try
            {
                //表示已经扫码完成，可以接收硬件信号继续放胶
                MeasuringSection.ScanBarcodeOk = value == 0;

                // The OPC write runs on its own Task, so UpdateBarcode goes on marking the
                // material and advancing the section without waiting for the controller.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入扫描旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                        // Every item in the group gets the same value. The value is also passed as
                        // the request handle, so the completion handler can recover it and write
                        // it again.
                        OpcuaGroupScanFlag.Items.ForEach(v => v.Value = value);
                        OpcuaGroupScanFlag.AsyncWrite(OpcuaGroupScanFlag.Items.ToArray(), value);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入扫描旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                    }
                });
                task.Start();

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 写入ThreadParameter参数回调
        /// </summary>
        /// <param name="ItemValues"></param>
        private void OpcuaGroupScanFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // A write counts as successful only when no item has a false ResultID; an empty
                // item array also passes. On success the scan handshake starts whether the value
                // written was 0 or 1.
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入扫描旗标完成");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    //////硬件写入完成，触发扫码
                    ScanBarcode();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入扫描旗标 失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    short value;
                    foreach (Item sItem in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", sItem.NodeId, sItem.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.App, ScaleProperty.ScaleType.ToString());
                    // On failure the value is recovered by parsing the request handle's text: a
                    // boxed short 1 gives "1", then 1. The same write is then issued again through
                    // ScanStart, which also sets ScanBarcodeOk again. If parsing fails, value
                    // becomes 0, so the retry writes an accept.
                    if (requestHandle != null)
                    {
                        short.TryParse(requestHandle.ToString(), out value);
                        ScanStart(value);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion

        #region 扫描交握
        /// <summary>
        /// 加载扫描交握
        /// </summary>
        private void InitLoadScanBarcode()
        {
            // Wraps the ScanBarcodeHandshake group in the handshake type that matches the
            // transport. The group is found by name, so a missing group hands null to the
            // constructor.
            try
            {

                //load scan handshake
                if (OpcServer.CommType == Station.Enum.OpcuaCommEnum.Ethernet)
                {
                    PCRequestHandshakeScanBarcode = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ScanBarcodeHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeScanBarcode = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ScanBarcodeHandshake").FirstOrDefault());
                }
                // The completion event is only logged, so a finished handshake changes no material
                // state.
                PCRequestHandshakeScanBarcode.DeviceActionComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.DeviceActionEventArgs(PCRequestHandshakeScanBarcode_DeviceActionComplete);

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 写入扫码交握
        /// </summary>
        public void ScanBarcode()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行条码扫描交握 Start");
                Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());

                // If the handshake was never created, only the start log above is written and no
                // action is sent.
                if (PCRequestHandshakeScanBarcode != null)
                {
                    // Sends action 0. The controller's Start, Request, Receive and Complete bits
                    // then arrive through DataChangeHandshakeSubscription.
                    PCRequestHandshakeScanBarcode.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 扫码交握
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeScanBarcode_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Logging only: the accept or reject decision was made before the handshake began.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行条码扫描交握 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion

        #region 计量开始
        /// <summary>
        /// 计量开启
        /// </summary>
        public void MeasurementStart()
        {
            // Entry point once a section is loaded. It needs MeasuringSection and its
            // FormulaDetailModels to be non-null, and otherwise only logs. It does not check
            // whether any material is in Metering state; MaterialMeasurementStart handles that.
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段计量开始");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    //计量开始
                    MaterialMeasurementStart();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段无原料待计量");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// Prepares the material currently in Metering state for scanning. It is called by
        /// MeasurementStart and by NextMaterialMeteringJudge right after that method promotes the
        /// next waiting material.
        /// </summary>
        public void MaterialMeasurementStart()
        {
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    // The list is refreshed before the selection. Only an item already in Metering
                    // is chosen, and this method never promotes one itself. With no such item
                    // nothing is marked and nothing is logged.
                    MeasuringSection.RefreshCurrentMaterialList();
                    RubberFormulaDetailModel SelectMaterial = MeasuringSection.FormulaDetailModels.Where(rs => rs.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                    if (SelectMaterial != null)
                    {
                        //记录开始时间
                        SelectMaterial.StartTime = DateTime.Now;
                        // StartTime becomes the base for HighSpeedTime when the scan is accepted.
                        // WaitScanning is the only state in which UpdateBarcode will accept a
                        // scan; every other state is refused as already scanned.
                        SelectMaterial.RubberBarcodeScanEnum = RubberBarcodeScanEnum.WaitScanning;
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段无原料待计量");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion
        #region 条码扫描
        /// <summary>
        /// 扫描枪数据接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
                // Raised by the serial scanner for each string it receives. UpdateBarcode, its
                // database calls and any message box from DBCheckRubberScaleBarcode run on
                // whichever thread raises this event.
                if (ScaleProperty.ScanRubberBarcode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("条码：" + data);
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    //,2,1026140,20170814,500001,240,2017/10/8 15:45:07
                    //,PRID,MATERIAL,PRODATE,ORDINAL,WEIGHT,SHELFLIFE
                    string[] strBarocde = data.Split(new char[] { ',' }, StringSplitOptions.None);
                    // The parts go to UpdateBarcode unchanged; no field count is enforced here,
                    // and each validation branch checks the count it needs.
                    if (strBarocde.Count() > 0)
                    {
                        UpdateBarcode(strBarocde);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料扫条码内容非标准二维码");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料不带扫条码");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 分析条码信息
        /// </summary>
        /// <param name="Barcode"></param>
        private void UpdateBarcode(string[] Barcode)
        {
            try
            {
                // Checks a scan against the material in Metering state and its type's RubberCheck
                // rules. A type without active rules is only logged: the material is unchanged and
                // no flag is written to the controller, so the controller receives neither accept
                // nor reject.
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    RubberFormulaDetailModel SelectMaterial = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                    if (SelectMaterial != null)
                    {
                        #region 判断条码是否需要验证
                        // For example, rules {"Y","N","N","Y"} for the material's type pass this
                        // test. Rules {"Y","N","N","N"}, or a type missing from RubberChecks, skip
                        // validation.
                        if (ScaleProperty.RubberChecks.ContainsKey(SelectMaterial.MaterialType) && ScaleProperty.RubberChecks[SelectMaterial.MaterialType].Count() == 4 && ScaleProperty.RubberChecks[SelectMaterial.MaterialType][3] == "Y")
                        {
                            #region 判断扫描条码是否正确 20171109
                            // In WaitScanning the scan is tested in order: general prefix, then a
                            // single-field database barcode, then a multi-field QR code. Any other
                            // state refuses the scan.
                            switch (SelectMaterial.RubberBarcodeScanEnum)
                            {
                                #region 未完成
                                case RubberBarcodeScanEnum.WaitScanning:
                                    {
                                        // General-code test: the first field must be at least as
                                        // long as ScanGeneralBarcode and start with it, ignoring
                                        // case. For example, prefix "gen" matches "GEN0042" but
                                        // not "GE". A match is accepted without any database or QR
                                        // check.
                                        if ((Barcode[0].Length >= ScaleProperty.ScanGeneralBarcode.Length) && (Barcode[0].Substring(0, ScaleProperty.ScanGeneralBarcode.Length).ToUpper() == ScaleProperty.ScanGeneralBarcode.ToUpper()))
                                        {
                                            #region 通用码
                                            // Acceptance is written before the state changes, but
                                            // the write runs on a task, so it may finish after the
                                            // steps below.
                                            ScanStart(0);
                                            //扫描完成
                                            SelectMaterial.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                            SelectMaterial.MaterialBarcode = Barcode[0];
                                            DateTime dtStartTime = SelectMaterial.StartTime;
                                            // Whole seconds from MaterialMeasurementStart to the
                                            // scan, truncated: a start at 08:00:00 and a scan at
                                            // 08:00:42.7 give 42. This path leaves ActualValue
                                            // unchanged, so the saved WeighingValue is whatever
                                            // that field already held.
                                            SelectMaterial.HighSpeedTime = (int)(DateTime.Now - dtStartTime).TotalSeconds;
                                            SelectMaterial.LowSpeedTime = 0;
                                            // The counter goes up on both accepted and rejected
                                            // scans, so it changes even when only an error text
                                            // was set.
                                            MeasuringSection.UpdateBarcode++;

                                            arrLog = new ArrayList();
                                            arrLog.Add("计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成");
                                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());

                                            // MeteringComplete must be set before
                                            // NextMaterialMeteringJudge runs, because that method
                                            // looks for the next WaitMetering item or finishes the
                                            // section. The refresh comes last, so it sees the
                                            // advanced state.
                                            SelectMaterial.MeteringEnum = MeteringEnum.MeteringComplete;

                                            //配方下一种原料计量开始
                                            NextMaterialMeteringJudge();

                                            //刷新计量数据
                                            MeasuringSection.RefreshCurrentMaterialList();
                                            #endregion
                                        }
                                        else
                                        {
                                            // A scan with no comma splits into one field and is
                                            // checked in the database. Anything with commas goes
                                            // to QR-code validation along with the full rule
                                            // array.
                                            if (Barcode.Count() == 1)
                                            {
                                                //DB验证
                                                if (DBCheckRubberScaleBarcode(Barcode[0], SelectMaterial.MaterialNo, ScaleProperty.RubberChecks[SelectMaterial.MaterialType]))
                                                {
                                                    // The database path records timing the same way as
                                                    // the general path but writes ScanStart(0) after the
                                                    // counter rather than before. It takes no weight
                                                    // from the barcode, so ActualValue is left
                                                    // unchanged.
                                                    SelectMaterial.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                    SelectMaterial.MaterialBarcode = Barcode[0];
                                                    DateTime dtStartTime = SelectMaterial.StartTime;
                                                    SelectMaterial.HighSpeedTime = (int)(DateTime.Now - dtStartTime).TotalSeconds;
                                                    SelectMaterial.LowSpeedTime = 0;
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(0);

                                                    SelectMaterial.MeteringEnum = MeteringEnum.MeteringComplete;
                                                    //配方下一种原料计量开始
                                                    NextMaterialMeteringJudge();
                                                    //刷新计量数据
                                                    MeasuringSection.RefreshCurrentMaterialList();
                                                }
                                                else
                                                {
                                                    // A rejected scan keeps the material in
                                                    // WaitScanning, with an error text and the scanned
                                                    // code shown. A later scan is therefore evaluated
                                                    // from scratch.
                                                    SelectMaterial.BarcodeErrorMessage = "条码不匹配！";
                                                    SelectMaterial.MaterialBarcode = Barcode[0];
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(1);
                                                }

                                            }
                                            else
                                            {
                                                //二维码验证
                                                if (QrcodeJudge(Barcode, SelectMaterial.MaterialNo, ScaleProperty.RubberChecks[SelectMaterial.MaterialType]))
                                                {
                                                    // QR check passed. When rule item 1 is "Y", the code
                                                    // must not already exist in the weighing records.
                                                    // Otherwise reuse is allowed and the code is
                                                    // accepted directly.
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("扫码完成，二维码配方编号与当前计量原料编号一致，继续判断条码是否存在");
                                                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                                                    //是否重复使用扫描
                                                    if (ScaleProperty.RubberChecks[SelectMaterial.MaterialType][1] == "Y")
                                                    {
                                                        //验证条码是否在天平库里存在
                                                        if (dboWeighingRecord.CheckScanBarcode(Barcode[0]))
                                                        {
                                                            // A code already present in the weighing records is
                                                            // rejected the same way as a mismatch. It stays in
                                                            // WaitScanning with its own error text.
                                                            arrLog = new ArrayList();
                                                            arrLog.Add("条码已存在，不能重复使用");
                                                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                                                            SelectMaterial.BarcodeErrorMessage = "条码已存在！";
                                                            SelectMaterial.MaterialBarcode = Barcode[0];
                                                            MeasuringSection.UpdateBarcode++;
                                                            ScanStart(1);
                                                        }
                                                        else
                                                        {
                                                            SelectMaterial.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                            SelectMaterial.MaterialBarcode = Barcode[0];
                                                            // The weight is field 8 divided by 1000 when there
                                                            // are at least nine fields: "25000" gives "25", and
                                                            // fewer fields give "0". ActualValue is parsed back
                                                            // from that string, so the saved section record uses
                                                            // the barcode's weight.
                                                            SelectMaterial.BarcodeWeight = Barcode.Length >= 9 ? (System.Convert.ToDouble(Barcode[8]) / 1000).ToString() : "0";
                                                            SelectMaterial.ActualValue = System.Convert.ToDouble(SelectMaterial.BarcodeWeight);
                                                            DateTime dtStartTime = SelectMaterial.StartTime;
                                                            SelectMaterial.HighSpeedTime = (int)(DateTime.Now - dtStartTime).TotalSeconds;
                                                            SelectMaterial.LowSpeedTime = 0;
                                                            MeasuringSection.UpdateBarcode++;
                                                            ScanStart(0);

                                                            SelectMaterial.MeteringEnum = MeteringEnum.MeteringComplete;
                                                            //配方下一种原料计量开始
                                                            NextMaterialMeteringJudge();
                                                            //刷新计量数据
                                                            MeasuringSection.RefreshCurrentMaterialList();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Same acceptance as the branch above, without the
                                                        // duplicate check.
                                                        SelectMaterial.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                        SelectMaterial.MaterialBarcode = Barcode[0];
                                                        SelectMaterial.BarcodeWeight = Barcode.Length >= 9 ? (System.Convert.ToDouble(Barcode[8]) / 1000).ToString() : "0";
                                                        SelectMaterial.ActualValue = System.Convert.ToDouble(SelectMaterial.BarcodeWeight);
                                                        DateTime dtStartTime = SelectMaterial.StartTime;
                                                        SelectMaterial.HighSpeedTime = (int)(DateTime.Now - dtStartTime).TotalSeconds;
                                                        SelectMaterial.LowSpeedTime = 0;
                                                        MeasuringSection.UpdateBarcode++;
                                                        ScanStart(0);

                                                        SelectMaterial.MeteringEnum = MeteringEnum.MeteringComplete;
                                                        //配方下一种原料计量开始
                                                        NextMaterialMeteringJudge();
                                                        //刷新计量数据
                                                        MeasuringSection.RefreshCurrentMaterialList();
                                                    }
                                                }
                                                else
                                                {
                                                    // Covers a QR mismatch, too few fields, a bad date
                                                    // or malformed rules, since QrcodeJudge returns
                                                    // false for all of them. Each is logged, shown as an
                                                    // error and written as a reject.
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("条码不匹配");
                                                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                                                    SelectMaterial.BarcodeErrorMessage = "条码不匹配！";
                                                    SelectMaterial.MaterialBarcode = Barcode[0];
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(1);
                                                }
                                            }

                                        }
                                        break;
                                    }
                                #endregion
                                #region 完成
                                // ScanComplete and any other state share this branch. The scan is
                                // refused with ScanStart(1), and the material and its stored
                                // barcode are left as they are.
                                case RubberBarcodeScanEnum.ScanComplete:
                                default:
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add(string.Format("计量完成，条码已扫描成功:{0},原料编号：{1}", Barcode[0], SelectMaterial.MaterialNo));
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                                        ScanStart(1);

                                        arrLog = new ArrayList();
                                        arrLog.Add("该原料已扫描完成");
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                                        break;
                                    }
                                #endregion
                            }
                            #endregion
                        }
                        else
                        {
                            // The material's type has no active rule, so the scan is logged and
                            // has no other effect.
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("原料类别{0}，配置了不带扫条码", SelectMaterial.MaterialType));
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        // No material is in Metering state, for example before MeasurementStart or
                        // after the section has completed. The scan is logged and dropped.
                        arrLog = new ArrayList();
                        arrLog.Add("条码扫描不存在计量的料");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("条码扫描不存在计量的段");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }

        /// <summary>
        /// DB验证
        /// </summary>
        /// <param name="Barcode"></param>
        /// <param name="Marterial"></param>
        /// <param name="Checks"></param>
        /// <returns></returns>
        private bool DBCheckRubberScaleBarcode(string Barcode, string Marterial, string[] Checks)
        {
            // Returns true when the database confirms the barcode for this material and rules,
            // after which the code is marked as used. The update's result is ignored and a failure
            // is only logged, so it cannot turn an accepted result into false.
            bool bl = false;
            try
            {
                bool bl_temp = false;
                try
                {
                    // If the check itself throws, a Yes/No message box lets the operator decide
                    // the result, and Yes gives true. The mismatch log further down is still
                    // written in that case, because bl_temp stays false.
                    bl_temp = dboMaterialBarcode.CheckRubberScaleBarcode(Barcode, Marterial, Checks);
                }
                catch
                {
                    try
                    {
                        // The message and caption are WPF application resources looked up by key.
                        // FindResource throws when a key is missing; the inner catch logs it and
                        // the result stays false.
                        if (System.Windows.MessageBox.Show(System.Windows.Application.Current.FindResource("A558").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                        {
                            bl = true;
                            arrLog = new ArrayList();
                            arrLog.Add("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择继续生产，当前料号扫描状态修改为扫描完成");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                        }
                        else
                        {
                            bl = false;
                            arrLog = new ArrayList();
                            arrLog.Add("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择不继续生产");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                        }
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                    }
                }

                if (bl_temp)
                {
                    //数据库验证
                    try
                    {
                        try
                        {
                            bool IsScanBarcode = dboMaterialBarcode.UpdateRubberScaleBarcode(Barcode, Marterial);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, LogType.Database);
                        }
                        bl = true;
                        arrLog = new ArrayList();
                        arrLog.Add("计量完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("计量完成，扫描的条码为数据库条码,条码不匹配");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }

            return bl;
        }
        /// <summary>
        /// 二维码验证
        /// </summary>
        /// <param name="Barcode"></param>
        /// <param name="MaterialNo"></param>
        /// <param name="Checks"></param>
        /// <returns></returns>
        private bool QrcodeJudge(string[] Barcode, string MaterialNo, string[] Checks)
        {
            // Needs a four-item rule array, and otherwise logs and returns false. When item 0 is
            // "Y", the barcode needs at least twelve fields, field 11 is parsed as a date and
            // field 5 must equal the material number. Any other item 0 needs only six fields and
            // the field 5 match.
            bool bl = false;
            try
            {
                if (Checks.Count() == 4)
                {
                    if (Checks[0] == "Y")
                    {
                        if (Barcode.Count() >= 12)
                        {
                            // A date that fails to parse throws. The exception is logged by the
                            // outer catch and the method returns false.
                            DateTime dt = System.DateTime.Parse(Barcode[11]);
                            // The span runs from now to the expiry. For example, an expiry 3 days
                            // and 2 hours ahead gives Days 3 and passes, while one 2 days past
                            // gives -2 and fails.
                            TimeSpan t1 = dt.Subtract(DateTime.Now);
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("验证保质期和料号 条码料号{0},原料料号{1},保质期{2}", Barcode[5], MaterialNo, dt.ToString()));
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                            if ((t1.Days >= 0) && (Barcode[5] == MaterialNo))
                            {
                                bl = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("二维码格式不正确");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                        }


                    }
                    else
                    {
                        if (Barcode.Count() >= 6)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("单独验证料号 条码料号{0},原料料号{1}", Barcode[5], MaterialNo));
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                            // String equality is ordinal and case-sensitive, so "M100" does not
                            // match "m100".
                            if (Barcode[5] == MaterialNo)
                            {
                                bl = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("二维码格式不正确");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                        }

                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("验证配置不正确");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, "Barcode");
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
            return bl;
        }
        /// <summary>
        /// 下一种物料计量开始
        /// </summary>
        private void NextMaterialMeteringJudge()
        {
            try
            {

                // Picks the first WaitMetering item in list order, promotes it to Metering and
                // hands it to MaterialMeasurementStart, which stamps StartTime and sets
                // WaitScanning. When none is left, the section is finished and saved.
                RubberFormulaDetailModel SelectMaterial = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.WaitMetering).FirstOrDefault();
                if (SelectMaterial != null)
                {
                    SelectMaterial.MeteringEnum = MeteringEnum.Metering;
                    MaterialMeasurementStart();
                }
                else
                {
                    // Complete is set before the records are saved and before OnSectionComplete
                    // fires. A later scan-complete flag change can therefore close the section
                    // through ScaleProperty_ScanCompleteFlagChange.
                    MeasuringSection.SectionProductionEnum = SectionProductionEnum.Complete;

                    // One record is built for every formula line, not just the material scanned
                    // last. ScaleNo is the numeric value of the scale type, and area, bucket and
                    // channel are set to 1, 0 and 0.
                    List<WeighingRecordModel> lTempWeighingRecordModel = new List<WeighingRecordModel>();
                    foreach (RubberFormulaDetailModel _DispenDetailModel in MeasuringSection.FormulaDetailModels)
                    {
                        WeighingRecordModel TempWeighingRecordModel = new WeighingRecordModel();
                        TempWeighingRecordModel.WorkOrderNo = MeasuringSection.WorkOrderNo;
                        TempWeighingRecordModel.WeighingValue = _DispenDetailModel.ActualValue;
                        TempWeighingRecordModel.AreaNo = 1;
                        TempWeighingRecordModel.Batch = MeasuringSection.CurrentBatch;
                        TempWeighingRecordModel.BucketNo = 0;
                        TempWeighingRecordModel.ChannelNo = 0;
                        TempWeighingRecordModel.MaterialNo = _DispenDetailModel.MaterialNo;
                        TempWeighingRecordModel.ScaleNo = ((int)ScaleProperty.ScaleType).ToString();
                        TempWeighingRecordModel.StepNo = MeasuringSection.Section;
                        TempWeighingRecordModel.StartTime = _DispenDetailModel.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        TempWeighingRecordModel.HighSpeedTime = _DispenDetailModel.HighSpeedTime;
                        TempWeighingRecordModel.LowSpeedTime = _DispenDetailModel.LowSpeedTime;
                        // An unset user name is stored as an empty string rather than null.
                        TempWeighingRecordModel.OperatorID = MachineAttribute.UserName??"";
                        TempWeighingRecordModel.Barcode = _DispenDetailModel.MaterialBarcode;
                        lTempWeighingRecordModel.Add(TempWeighingRecordModel);
                    }
                    //计量数据写入数据库
                    AddWeighingRecord(lTempWeighingRecordModel);

                    arrLog = new ArrayList();
                    arrLog.Add("段扫码结束");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    #region 触发计量结束
                    // The null check skips raising the event when nothing has subscribed. Handlers
                    // run synchronously on the thread that delivered the final scan.
                    if (OnSectionComplete != null)
                    {
                        OnSectionComplete(ScaleProperty);
                    }
                    #endregion

                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion
        #region 保存数据库
        /// <summary>
        /// 正常计量数据保存
        /// </summary>
        /// <param name="WeighingRecordModels"></param>
        protected void AddWeighingRecord(List<WeighingRecordModel> WeighingRecordModels)
        {
            try
            {
                // An empty list is skipped. Otherwise both inserts run on a BackgroundWorker
                // thread, so the scan handler is not held up by the database. The worker uses the
                // list passed in after this method returns.
                if (WeighingRecordModels.Count > 0)
                {
                    using (BackgroundWorker WeighingRecordWork = new BackgroundWorker())
                    {
                        WeighingRecordWork.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            try
                            {
                                // The barcode insert runs only if the weighing insert did not
                                // throw. Either failure is only logged under the database log
                                // type.
                                dboWeighingRecord.AddWeighingRecord(WeighingRecordModels, true);
                                dboWeighingRecord.AddRubberBarcode(WeighingRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, LogType.Database);
                            }
                        });
                        WeighingRecordWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            WeighingRecordWork.Dispose();
                        });
                        WeighingRecordWork.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion
        #region //计量开始|结束和更新,通过条码扫描枪
        /// <summary>
        /// 分拣记量数据保存
        /// </summary>
        /// <param name="rubberFormulaDetailModel"></param>
        protected void AddWeighingRecordBarcode(RubberFormulaDetailModel rubberFormulaDetailModel)
        {
            try
            {
                WeighingRecordModel weighingRecordModel = new WeighingRecordModel();
                weighingRecordModel.WorkOrderNo = MeasuringSection.WorkOrderNo;
                weighingRecordModel.Batch = MeasuringSection.CurrentBatch;
                weighingRecordModel.BucketNo = 0;
                weighingRecordModel.ChannelNo = 0;
                weighingRecordModel.MaterialNo = rubberFormulaDetailModel.MaterialNo;
                weighingRecordModel.ScaleNo = ((int)ScaleProperty.ScaleType).ToString();
                weighingRecordModel.StepNo = MeasuringSection.Section;
                weighingRecordModel.StartTime = rubberFormulaDetailModel.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                weighingRecordModel.OperatorID = MachineAttribute.UserName ?? "";
                weighingRecordModel.Barcode = rubberFormulaDetailModel.MaterialBarcode;
                weighingRecordModel.WeighingValue = System.Convert.ToDouble(rubberFormulaDetailModel.BarcodeWeight);

                // As in AddWeighingRecord, the insert runs on a BackgroundWorker and its failures
                // are only logged.
                using (BackgroundWorker WeighingRecordWork = new BackgroundWorker())
                {
                    WeighingRecordWork.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        try
                        {
                            dboWeighingRecord.AddRubberRealTimeWeighingRecord(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, LogType.Database);
                        }
                    });
                    WeighingRecordWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        WeighingRecordWork.Dispose();
                    });
                    WeighingRecordWork.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion

        #region 扫码结束旗标

        /// <summary>
        /// 写入扫码结束标志
        /// </summary>
        public void WriteSectionScanEndFlag(bool value)
        {
            try
            {
                // Writes the same bool to every item in the ScanCompleteFlag group on a separate
                // Task, passing it as the request handle. Until the connect callback has created
                // that group, the write throws inside the task and is only logged.
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入扫描完成旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                        OpcuaGroupScanCompleteFlag.Items.ForEach(v => v.Value = value);
                        OpcuaGroupScanCompleteFlag.AsyncWrite(OpcuaGroupScanCompleteFlag.Items.ToArray(), value);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入扫描完成旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        /// <summary>
        /// 写入ThreadParameter参数回调
        /// 写入ScanEndFlag标志
        /// </summary>
        /// <param name="ItemValues"></param>
        private void OpcuaGroupScanCompleteFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The request handle is the boxed bool passed to AsyncWrite, so this direct cast
                // holds for writes issued by WriteSectionScanEndFlag. It is read before the result
                // test so a retry can reuse it.
                bool bl = (bool)requestHandle;
                // A single item with a false ResultID makes the whole write count as failed, and
                // the entire group is written again with the same value.
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫码完成旗标写入成功 ");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫码完成旗标失败,重写");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                    WriteSectionScanEndFlag(bl);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }

        #endregion

        #region 扫描完成，手动触发完成

        /// <summary>
        /// Runs when ScaleProperty raises ScanCompleteFlagChange, which the constructor attached.
        /// It closes only a section that NextMaterialMeteringJudge has already marked Complete:
        /// SectionCompleteFlag is set, then OnSectionFlagOffComplete is raised. In any other state
        /// the change is logged and ignored.
        /// </summary>
        private void ScaleProperty_ScanCompleteFlagChange()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫码完成旗标On->Off");
                Common.Log.GetIns().WriteReadmeLog(arrLog, LogType.Assay, ScaleProperty.ScaleType.ToString());
                if (MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                {
                    MeasuringSection.SectionCompleteFlag = true;
                    if (OnSectionFlagOffComplete != null)
                    {
                        OnSectionFlagOffComplete(ScaleProperty);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion

        #region 手动输入条码
        /// <summary>
        /// 手工录入条码
        /// </summary>
        public void ShowManualInputBarcode()
        {
            try
            {
                // Dispatcher.Invoke runs the body on the window's own thread and blocks until it
                // finishes, so scanner or OPC threads can call this. The window is shown modeless,
                // owned by the application's main window.
                manualInputBarcode.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        manualInputBarcode.Owner = System.Windows.Application.Current.MainWindow;
                        manualInputBarcode.Show();
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
                    }
                }));
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, LogType.App);
            }
        }
        #endregion
        /// <summary>
        /// 释放计量段数据
        /// </summary>
        public void Dispose()
        {
            // Clears the scale's discharge flag and releases the current section's data. It then
            // zeroes the section's scan counter, so the next changes to that counter start from 0.
            ScaleProperty.Discharge = false;
            MeasuringSection.Dispose();
            MeasuringSection.UpdateBarcode = 0;
        }
    }
}
