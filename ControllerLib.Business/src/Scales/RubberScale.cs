/*
 * Runs one rubber weighing scale against a PLC. The constructor reads settings and opens the
 * session and the optional serial barcode reader. Once the session reports completion, the point
 * groups, the handshakes and the real-time subscription are built. A formula write with flag 0
 * starts metering. Each PLC data-upload handshake then triggers a weight read, and the weight
 * lands on the current Metering detail. Flag 1 then loads the next material, or flag 2 ends the
 * batch and saves the records. Barcode-checked materials wait for an accepted scan before they
 * complete. Discharge routines poll sensor values that the subscription keeps current.
 */
using ControllerDAL;
using ControllerLib.Business.Model;
using ControllerLib.Business.Component;
using ControllerLib.MsgBox;
using ControllerModel;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using static Opc.Ua.Reference.Client.Event.ReceiveEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;
using Opc.Ua.Reference.Client.Handshake;
using System.Data;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// 胶料磅秤实体
    /// </summary>
    public class RubberScale : IDisposable
    {
        /// <summary>
        /// Scratch list for log text. Each method assigns a fresh list right before writing a log
        /// entry, so the list carries no state from one call to the next.
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// 排料完成事件委派
        /// </summary>
        /// <param name="ScaleProperty"></param>
        public delegate void ScaleActionEventArgs(RubberScaleAttribute ScaleProperty);

        /// <summary>
        /// 接收数据更新事件，非空事件
        /// </summary>
        public event ScaleActionEventArgs OnReceiveData;

        /// <summary>
        /// 排料完成事件
        /// </summary>
        public event ScaleActionEventArgs OnDischargeComplete;

        /// <summary>
        /// 中桶排料完成事件
        /// </summary>
        public event ScaleActionEventArgs OnMiddleDischargeComplete;

        /// <summary>
        /// 投胶完成事件
        /// </summary>
        public event ScaleActionEventArgs OnCall;

        /// <summary>
        /// 条码枪扫描实体
        /// </summary>
        private ZJRs232 netBarcode;

        /// <summary>
        /// 磅秤属性
        /// </summary>
        public RubberScaleAttribute ScaleProperty { get; set; }

        /// <summary>
        /// Opc连接配置
        /// </summary>
        private IOpcuaConfig OPCConfig { get; set; }

        /// <summary>
        /// Opc服务器信息
        /// </summary>
        public Server OpcServer { get; set; }

        /// <summary>
        /// 当前称量配方
        /// </summary>
        public RubberSectionFormulaModel MeasuringSection { get; set; }

        /// <summary>
        /// 滞留配方
        /// </summary>
        public List<RubberSectionFormulaModel> StaySection { get; set; }

        /// <summary>
        /// Opc连接实体
        /// </summary>
        public IOpcuaSession OpcuaSession;

        /// <summary>
        /// 握手讯号数据变化订阅实体
        /// </summary>
        private IOpcuaSubscription OpcuaHandshakeScalesSubscription;

        /// <summary>
        /// 扫描旗标点位组
        /// </summary>
        private IOpcuaGroup OpcuaGroupScanFlag;

        /// <summary>
        /// Handshakes that the PC starts. MeasurementRun, ScanBarcode, DischargeRun and
        /// MiddleDischargeRun call DeviceAction(0) on these. Their Start, Request, Receive and
        /// Complete values are fed by subscription handles 401-404, 701-704, 501-504 and 601-604
        /// respectively.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeMeasurementRun;
        public IPCRequestHandshake PCRequestHandshakeScanBarcode;
        public IPCRequestHandshake PCRequestHandshakeDischargeRun;
        public IPCRequestHandshake PCRequestHandshakeMiddleDischargeRun;
        /// <summary>
        /// Handshakes that the PLC starts: data upload (handles 301-304) and call (handles
        /// 801-804). This class answers them with ReceiveCompleteON, GetRequestOFF and
        /// ReceiveCompleteOFF. All six handshake fields stay null until
        /// OpcuaSession_ConnectComplete builds them.
        /// </summary>
        public IPLCRepuestHandshake PLCRequestHandshakeDataUpload;
        public IPLCRepuestHandshake PLCRequestHandshakeCall;

        /// <summary>
        /// 发送配方点位组
        /// </summary>
        private IOpcuaGroup OpcuaGroupFormula;

        /// <summary>
        /// 配方发送超时定时器
        /// </summary>
        Dountdown DountdownFormula;

        /// <summary>
        /// 称量数据点位组
        /// </summary>
        private IOpcuaGroup OpcuaGroupDataUpload;

        /// <summary>
        /// 称量超时定时器
        /// </summary>
        Dountdown DountdownWeighing;


        /// <summary>
        /// 配方写入允许旗标，当前状态不可写入为FALSE,可写入为TURE
        /// </summary>
        private bool isFormulaWrite = true;

        /// <summary>
        /// 读取称量数据允许旗标，当前状态不可读取为FALSE,可读取为TURE
        /// </summary>
        private bool isWeighingRead = true;

        /// <summary>
        /// 排料线程退出标志FALSE正常启动线程，TRUE停止线程
        /// </summary>
        private bool isRubberDischarge = false;

        /// <summary>
        /// 中间桶排料线程退出标志FALSE正常启动线程，TRUE停止线程
        /// </summary>
        private bool isRubberMiddleDischarge = false;

        /// <summary>
        /// 手动输入条码窗体
        /// </summary>
        private ManualInputBarcode manualInputBarcode;

        /// <summary>
        /// 称量日志数据层
        /// </summary>
        private WeighingRecord dboWeighingRecord;

        /// <summary>
        /// 原料条码记录数据层
        /// </summary>
        private MaterialBarcode dboMaterialBarcode;

        /// <summary>
        /// 投胶机条码记录数据层
        /// </summary>
        private MaterialBarcode dboRubberMaterialBarcode;

        /// <summary>
        /// 切胶机上游条码记录数据层
        /// </summary>
        private MaterialBarcode dboCuttingMaterialBarcode;

        /// <summary>
        /// 构建函数
        /// </summary>
        public RubberScale(Dictionary<string, string> systemConfig, RubberScaleAttribute ScaleProperty, IOpcuaConfig OPCConfig, Server OpcServer)
        {
            // Any exception here is only logged, so the caller can get back a half-built scale.
            // For example, a non-numeric part in ScanBarcodeCOM makes int.Parse throw. That skips
            // the RubberSNum setup, the data layers and the manual window below, and those fields
            // stay null.
            try
            {
                this.ScaleProperty = ScaleProperty;
                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;
                //建立连接
                if (OpcServer.CommType == 0)
                {
                    // CommType 0 selects ZJSession here and the ZJ handshake and subscription
                    // classes in every Init method; any other value selects the OpcuaSession
                    // family. ConnectComplete is hooked before Create, so a completion raised
                    // during Create already has a handler.
                    OpcuaSession = new ZJSession(OPCConfig, OpcServer);
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, ScaleProperty.ScaleType.ToString());
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                MeasuringSection = new RubberSectionFormulaModel();
                StaySection = new List<RubberSectionFormulaModel>();
                //初始化条码枪信息
                if (systemConfig.ContainsKey("ScanRubberBarcode") && systemConfig.ContainsKey("ScanBarcodeCOM") && systemConfig.ContainsKey("ScanGeneralBarcode") && systemConfig.ContainsKey("RubberCheck"))
                {
                    // Barcode settings are used only when all four keys exist; if any key is
                    // missing, scanning is off and RubberChecks is set to an empty dictionary. A
                    // ScanRubberBarcode value other than exactly "Y" (case-sensitive) turns
                    // scanning off.
                    if (systemConfig["ScanRubberBarcode"] == "Y")
                    {
                        this.ScaleProperty.ScanRubberBarcode = true;
                        //初始胶料条码枪链接
                        string[] CommInfor = systemConfig["ScanBarcodeCOM"].ToString().Split(',');
                        // ScanBarcodeCOM needs exactly five comma parts. They are a port name, an
                        // int, a Parity enum number, an int and a StopBits enum number. For
                        // example, "COM3,9600,0,8,1" gives Parity.None and StopBits.One. Any other
                        // count leaves netBarcode null, so only the manual input window can supply
                        // barcodes.
                        if (CommInfor.Count() == 5)
                        {
                            netBarcode = new ZJRs232(CommInfor[0], int.Parse(CommInfor[1]), (System.IO.Ports.Parity)int.Parse(CommInfor[2]), int.Parse(CommInfor[3]), (System.IO.Ports.StopBits)int.Parse(CommInfor[4]));
                            // Serial scans arrive at netBarcode_DataReceived, which hands them to
                            // UpdateBarcode, the same path manual input takes.
                            netBarcode.stringReceived += new Opc.Ua.Reference.Client.Event.ReceiveEvent.stringReceivedHandler(netBarcode_DataReceived);
                            netBarcode.Open();
                        }
                        // RubberChecks is rebuilt only on this branch. When ScanRubberBarcode is
                        // not "Y", the dictionary is left as it was on the incoming ScaleProperty.
                        // The scan paths read it only when ScanRubberBarcode is true.
                        this.ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                        // ScanGeneralBarcode is the prefix that UpdateBarcode accepts without any
                        // database or QR check.
                        this.ScaleProperty.ScanGeneralBarcode = systemConfig["ScanGeneralBarcode"];
                        //初始化胶料条码验证方式
                        string[] strRubberChecks = systemConfig["RubberCheck"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // RubberCheck is a comma list of colon-separated entries. An entry needs
                        // at least five non-empty parts: the first is the material type key and
                        // the rest become the check array. For example, "A:Y:x:y:Y" stores key "A"
                        // with four values. Later checks require exactly four values with the
                        // fourth equal to "Y", and QrcodeJudge reads the first value to decide on
                        // the expiry test. An entry with six parts is stored but never passes the
                        // four-value checks. A repeated key keeps its first entry.
                        foreach (var strRubberCheck in strRubberChecks)
                        {
                            string[] Check = strRubberCheck.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (Check.Count() > 4)
                            {
                                if (!this.ScaleProperty.RubberChecks.ContainsKey(Check[0]))
                                {
                                    this.ScaleProperty.RubberChecks.Add(Check[0], Check.Skip(1).ToArray());
                                }
                            }
                        }
                    }
                    else
                    {
                        this.ScaleProperty.ScanRubberBarcode = false;
                    }
                }
                else
                {
                    this.ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                    this.ScaleProperty.ScanRubberBarcode = false;
                }
                //初始化机台胶料码数
                if (systemConfig.ContainsKey("RubberSNum"))
                {
                    // RubberSNum falls back to 1 only when the key is absent. If the key is
                    // present but non-numeric, TryParse fails and the property is left unchanged.
                    int SNum = 1;
                    bool res = int.TryParse(systemConfig["RubberSNum"], out SNum);
                    if (res)
                    {
                        this.ScaleProperty.RubberSNum = SNum;
                    }
                }
                else
                {
                    this.ScaleProperty.RubberSNum = 1;
                }
                // 初始数据层
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    // connstring is a format string filled with DBIP and a third value fixed at
                    // 15. Without both keys, each data layer uses its parameterless constructor.
                    dboWeighingRecord = new WeighingRecord(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                    dboRubberMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                }
                else
                {
                    dboWeighingRecord = new WeighingRecord();
                    dboMaterialBarcode = new ControllerDAL.MaterialBarcode();
                    dboRubberMaterialBarcode = new ControllerDAL.MaterialBarcode();
                }
                // 初始化前工序数据层
                if (systemConfig.ContainsKey("Previousconnstring") && systemConfig.ContainsKey("PreviousDBIP"))
                {
                    // The previous-process data layer is configured the same way from its own pair
                    // of keys.
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["Previousconnstring"], systemConfig["PreviousDBIP"], 15));
                }
                else
                {
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode();
                }
                // One manual-input window is created here and reused by every
                // ShowManualInputBarcode call. Typed codes come back through BarcodeReceived.
                manualInputBarcode = new MsgBox.ManualInputBarcode();
                manualInputBarcode.BarcodeReceived += ManualInputBarcode_BarcodeReceived;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 手动扫条码逻辑
        /// </summary>
        /// <param name="Barcode"></param>
        /// <returns></returns>
        private bool ManualInputBarcode_BarcodeReceived(string Barcode)
        {
            // Typed text takes the same path as serial scans. It is split on commas, so QR data
            // becomes several fields and a plain code becomes one. Split always returns at least
            // one element, so the count check lets every input through. The method returns true
            // whenever no exception occurs, even when scanning is off and the text is ignored. It
            // returns false only after a logged exception.
            try
            {
                if (ScaleProperty.ScanRubberBarcode)
                {
                    string[] BarcodeList = Barcode.Split(new char[] { ',' }, StringSplitOptions.None);
                    if (BarcodeList.Count() > 0) UpdateBarcode(BarcodeList);
                }
                else
                {
                    arrLog = new ArrayList() { "胶料不带扫条码" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                return false;
            }
        }

        /// <summary>
        /// 建立连接成功
        /// </summary>
        /// <param name="Status"></param>
        private void OpcuaSession_ConnectComplete(bool Status)
        {
            // The Status argument is not examined, so setup runs on any completion. Each Init
            // method catches and logs its own failure, so the next one still runs. The
            // subscription is created last because DataChangeHandshakeSubscription writes into the
            // handshake objects built above. A value arriving before those objects exist would
            // throw, and the catch there would drop the rest of that batch.
            try
            {
                //写入配方点位
                InitLoadFormula();
                //数据上传交握点位组
                InitLoadHandshakeDataUpload();
                //数据上传点位组
                InitLoadDataUpload();
                //投胶机开机点位组
                InitLoadMeasurementRun();
                //投胶机排料点位组
                InitLoadDischargeRun();
                //投胶机中桶排料点位组
                InitLoadMiddleDischargeRun();
                //投胶交握点位
                InitLoadHandshakeCall();
                //扫描交握点位
                InitLoadScanBarcode();
                //扫描旗标
                InitLoadScanFlag();
                //绑定交握点位订阅事件
                InitHandshakeSubscription();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        #region 扫描初始化

        /// <summary>
        /// 初始化条码扫描点位
        /// </summary>
        private void InitLoadScanFlag()
        {
            try
            {
                // If CreateGroup or the handler hookup throws, the error is logged and
                // OpcuaGroupScanFlag stays null. Later ScanStart calls then fail inside their task
                // and are only logged.
                OpcuaGroupScanFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "ScanFlag").FirstOrDefault());
                OpcuaGroupScanFlag.AsyncWriteComplete += OpcuaGroupScanFlag_AsyncWriteComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 更改条码扫描旗标
        /// </summary>
        /// <param name="value">0条码正常返回;1条码异常返回超时重扫;2条码异常直接放行</param>
        public void ScanStart(Int16 value)
        {
            // Returns at once, because the write runs in a new task. Every item in the group
            // receives the same flag value. The flag is also passed as the request handle, so the
            // completion handler can resend it on failure. UpdateBarcode calls this with 0 after
            // an accepted code and 1 after a rejected or repeated one.
            try
            {
                Task Scanowrite = new Task(() => {
                    try
                    {
                        arrLog = new ArrayList() { string.Format("PC 开始写入扫描旗标值{0}", value) };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        OpcuaGroupScanFlag.Items.ForEach(v => v.Value = value);
                        OpcuaGroupScanFlag.AsyncWrite(OpcuaGroupScanFlag.Items.ToArray(), value);
                        arrLog = new ArrayList() { string.Format("PC 写入扫描旗标值{0}结束", value) };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }
                });
                Scanowrite.Start();               
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        /// <summary>
        /// A write counts as good only when every item's ResultID is true. On success, ScanBarcode
        /// starts the PC-side scan handshake, so the PLC already holds the new flag when the
        /// handshake begins. On failure, each node's status is logged and ScanStart is called again
        /// with no retry limit. The handle is a boxed Int16, so ToString followed by TryParse
        /// restores the same number, for example 1 becomes "1" and then 1 again. A null handle ends
        /// the retries.
        /// </summary>
        private void OpcuaGroupScanFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList() { "PC 写入扫描旗标完成" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    ScanBarcode();
                }
                else
                {
                    arrLog = new ArrayList() { "PC 写入扫描旗标 失败" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (var pikedItem in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", pikedItem.NodeId, pikedItem.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.PLCDataHandling, ScaleProperty.ScaleType.ToString());
                    if (requestHandle != null)
                    {
                        Int16 Flag;
                        Int16.TryParse(requestHandle.ToString(), out Flag);
                        ScanStart(Flag);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
            try
            {

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        #endregion

        #region 磅秤状态更新

        /// <summary>
        /// 初始化绑定交握点位订阅事件
        /// </summary>
        private void InitHandshakeSubscription()
        {
            // Subscribes to every item of the RealTime group, and DataChangeHandshakeSubscription
            // receives the changes. If that group is missing or its Items is null, no subscription
            // is made. Then no sensor, state or handshake value ever updates, and the discharge
            // pollers keep waiting until Dispose stops them.
            try
            {
                if (OpcServer != null)
                {
                    Group g = OpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    if (g != null && g.Items != null)
                    {
                        if (OpcServer.CommType == 0)
                        {
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(OpcuaSession, g.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription = new OpcuaSubscription(OpcuaSession, g.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 监控握手讯号值变化,更新JSON窗体内容
        /// </summary>
        /// <param name="values"></param>
        /// <param name="requestHandle"></param>
        private void DataChangeHandshakeSubscription(Item[] values, object requestHandle)
        {
            // Each changed item is routed by its ClientHandle. Handles 1-7 update scale readings
            // and states. Each hundred block from 301 to 804 feeds one handshake's Start, Request,
            // Receive and Complete values, chosen by the last digit 1-4. Unknown handles are
            // ignored. A value that is not the cast type throws, and the single catch drops the
            // remaining items of the batch.
            try
            {
                foreach (var item in values)
                {
                    switch (item.ClientHandle)
                    {
                        // Weight arrives as a scaled integer. It is unboxed as int and divided by
                        // 10^DecimalDigit, so 12345 with DecimalDigit 2 gives 123.45. The ToString
                        // and double.Parse round trip uses the current culture both ways, so it
                        // yields the same number.
                        case 1:
                            //磅秤重量
                            ScaleProperty.ScaleValue = double.Parse((((int)item.Value) / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        case 2:
                            //自动状态
                            ScaleProperty.Auto = (bool)item.Value;
                            break;
                        case 3:
                            //手动状态
                            ScaleProperty.Manual = (bool)item.Value;
                            break;
                        // ScaleSensor is the value DischargeRun polls before it starts the
                        // discharge handshake.
                        case 4:
                            //磅秤下料位
                            ScaleProperty.ScaleSensor = (bool)item.Value;
                            break;
                        // ConveyorSensor is the value MiddleDischargeRun polls before it starts
                        // the middle-bucket handshake.
                        case 5:
                            //皮带秤下料位
                            ScaleProperty.ConveyorSensor = (bool)item.Value;
                            break;
                        case 6:
                            //磅秤运转状态
                            ScaleProperty.ScaleRun = (bool)item.Value;
                            break;
                        case 7:
                            //皮带秤运转状态
                            ScaleProperty.ConveyorRun = (bool)item.Value;
                            break;
                        // These values are how the data-upload handshake object gets the PLC
                        // side's point states; the other handshake blocks below work the same way.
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
                        case 701:
                            PCRequestHandshakeScanBarcode.handshakeValue.Start = (bool)item.Value;
                            break;
                        case 702:
                            PCRequestHandshakeScanBarcode.handshakeValue.Request = (bool)item.Value;
                            break;
                        case 703:
                            PCRequestHandshakeScanBarcode.handshakeValue.Receive = (bool)item.Value;
                            break;
                        case 704:
                            PCRequestHandshakeScanBarcode.handshakeValue.Complete = (bool)item.Value;
                            break;
                        case 801:
                            PLCRequestHandshakeCall.handshakeValue.Start = (bool)item.Value;
                            break;
                        case 802:
                            PLCRequestHandshakeCall.handshakeValue.Request = (bool)item.Value;
                            break;
                        case 803:
                            PLCRequestHandshakeCall.handshakeValue.Receive = (bool)item.Value;
                            break;
                        case 804:
                            PLCRequestHandshakeCall.handshakeValue.Complete = (bool)item.Value;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        #region 写入当前配方初始化
        /// <summary>
        /// 初始化写入配方点位
        /// </summary>
        private void InitLoadFormula()
        {
            // The Formula group and its countdown are set up together. FormulaWrite starts the
            // countdown with the flag as its argument, and the completion handler stops it. A
            // write that never completes is therefore redone by
            // DountdownFormula_TimeElapsedComplete.
            try
            {
                OpcuaGroupFormula = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "Formula").FirstOrDefault());
                OpcuaGroupFormula.AsyncWriteComplete += OpcuaGroupFormula_AsyncWriteComplete;
                DountdownFormula = new Dountdown(5);
                DountdownFormula.TimeElapsedComplete += DountdownFormula_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 写入当前配方详细资料
        /// </summary>
        /// <returns></returns>
        public void FormulaWrite(Int16 Flag)
        {
            // Builds the Formula group values and writes them asynchronously. Flag 0 starts a
            // section's first material, flag 1 loads the next material and flag 2 marks the batch
            // done, as the completion handler's branches show. While a previous write is in
            // flight, isFormulaWrite is false and this call is dropped, not queued. The rewrite
            // then comes from the countdown or a later call.
            try
            {
                //等待上次请求配方点位组写入完成
                if (!isFormulaWrite)
                {
                    arrLog = new ArrayList() { string.Format("写入配方过程中........") };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    return;
                }
                // Every item is reset to zero first. Any field not set below goes out as 0, and so
                // does every field when no Metering detail exists. UseRubber is never set
                // afterwards, so it is always written as 0. The Flag item is boxed as Int32 when
                // its Byte is 2 and as Int16 otherwise, matching the boxing used below.
                Int16 Falg = 0;
                Int32 Default = 0;
                Int32 UserRubber = 0;
                foreach (Item itemSCA in OpcuaGroupFormula.Items)
                {
                    switch (itemSCA.Name)
                    {
                        case "SetValue":
                            itemSCA.Value = Default;
                            break;
                        case "Flag":
                            if (itemSCA.Byte == 2)
                            {
                                itemSCA.Value = Default;
                            }
                            else
                            {
                                itemSCA.Value = Falg;
                            }
                            break;
                        case "Drop":
                            itemSCA.Value = Default;
                            break;
                        case "OverproofDown":
                            itemSCA.Value = Default;
                            break;
                        case "OverproofUp":
                            itemSCA.Value = Default;
                            break;
                        case "UseRubber":
                            itemSCA.Value = Default;
                            break;
                    }
                }
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    // Flags 0 and 1 both load the first Metering detail. The material list is
                    // refreshed before the lookup. Any flag other than 0, 1 or 2 sends the
                    // all-zero values with a zero Flag item.
                    if (Flag == 1 || Flag == 0)
                    {
                        MeasuringSection.RefreshCurrentMaterialList();
                        RubberFormulaDetailModel rubberFormulaDetailModel = MeasuringSection.FormulaDetailModels.Where(rs => rs.MeteringEnum == Enum.MeteringEnum.Metering).FirstOrDefault();
                        if (rubberFormulaDetailModel != null)
                        {
                            // The StartTime set here is what UpdateWeight subtracts from to get
                            // HighSpeedTime.
                            rubberFormulaDetailModel.StartTime = DateTime.Now;
                            //写入配方点位
                            foreach (Item item in OpcuaGroupFormula.Items)
                            {
                                switch (item.Name)
                                {
                                    case "SetValue":
                                        // Decimal values become scaled integers, rounded down.
                                        // SetValue 25.678 with DecimalDigit 2 gives floor(2567.8)
                                        // = 2567. Drop and both tolerance limits follow the same
                                        // rule.
                                        item.Value = (int)Math.Floor((decimal)rubberFormulaDetailModel.SetValue * (decimal)Math.Pow(10, item.DecimalDigit));
                                        break;
                                    case "Flag":
                                        if (item.Byte == 2)
                                        {
                                            item.Value = (int)Flag;
                                        }
                                        else
                                        {
                                            item.Value = Flag;
                                        }
                                        break;
                                    case "Drop":
                                        item.Value = (int)Math.Floor((decimal)rubberFormulaDetailModel.Drop * (decimal)Math.Pow(10, item.DecimalDigit));
                                        break;
                                    case "OverproofDown":
                                        item.Value = (int)Math.Floor((decimal)rubberFormulaDetailModel.OverproofDown * (decimal)Math.Pow(10, item.DecimalDigit));
                                        break;
                                    case "OverproofUp":
                                        item.Value = (int)Math.Floor((decimal)rubberFormulaDetailModel.OverproofUp * (decimal)Math.Pow(10, item.DecimalDigit));
                                        break;
                                }
                            }
                            arrLog = new ArrayList() { string.Format("磅秤:{0},设定值：{1},落差:{2}，允差下限:{3},允差上限:{4},旗标:{5},是否是切胶机的胶:{8},工单编号:{6},批次:{7} send", ScaleProperty.ScaleType.ToString(), rubberFormulaDetailModel.SetValue, rubberFormulaDetailModel.Drop, rubberFormulaDetailModel.OverproofDown, rubberFormulaDetailModel.OverproofUp, Flag, MeasuringSection.WorkOrderNo, MeasuringSection.CurrentBatch,UserRubber) };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SendFormulaService, ScaleProperty.ScaleType.ToString());
                        }
                    }
                    else if (Flag == 2)
                    {
                        //批次生产完成
                        foreach (Item item in OpcuaGroupFormula.Items)
                        {
                            // For flag 2 only the Flag item changes; the set value and limits keep
                            // the zeros written above.
                            switch (item.Name)
                            {
                                case "Flag":
                                    if (item.Byte == 2)
                                    {
                                        item.Value = (int)Flag;
                                    }
                                    else
                                    {
                                        item.Value = Flag;
                                    }
                                    break;
                            }
                        }
                        arrLog = new ArrayList() { string.Format("磅秤:{0},旗标:{1},工单编号:{2},批次:{3} send", ScaleProperty.ScaleType.ToString(), Flag, MeasuringSection.WorkOrderNo, MeasuringSection.CurrentBatch) };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.SendFormulaService, ScaleProperty.ScaleType.ToString());
                    }
                }
                // The lock is taken inside the task, just before the countdown starts and the
                // write is issued. Flag goes to both the countdown and the request handle, so both
                // the timeout handler and the completion handler know which step to redo or
                // continue.
                Task Formulawrite = new Task(() => {
                    try {
                        arrLog = new ArrayList() { string.Format("开始写入配方数据") };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        //消息互斥
                        isFormulaWrite = false;
                        DountdownFormula.Start(Flag);
                        OpcuaGroupFormula.AsyncWrite(OpcuaGroupFormula.Items.ToArray(), Flag);
                        arrLog = new ArrayList() { string.Format("写入配方数据结束") };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex) {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }               
                });
                Formulawrite.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }


        /// <summary>
        /// requestHandle is unboxed as Int16, matching the Flag that FormulaWrite passed to
        /// AsyncWrite. On success, the lock is cleared and the countdown stopped before branching.
        /// Flags 1 and 2 release the PLC's held data-upload request with GetRequestOFF, which moves
        /// that handshake on to ReceiveCompleteOFF. Flag 2 also raises OnReceiveData. Flag 0 starts
        /// the measurement handshake.
        /// </summary>
        private void OpcuaGroupFormula_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                Int16 Flag = (Int16)requestHandle;
                if (ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    isFormulaWrite = true;
                    DountdownFormula.Stop();
                    arrLog = new ArrayList() { "配方写入成功" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());

                    if (Flag == 1)//写入下个原料数据
                    {
                        arrLog = new ArrayList() { "下一个原料，下载配方成功" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        arrLog = new ArrayList() { "获取上传数据讯号 OFF" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        PLCRequestHandshakeDataUpload.GetRequestOFF();
                    }
                    else if (Flag == 2)//批次生产完成
                    {
                        arrLog = new ArrayList() { "段计量结束" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        arrLog = new ArrayList() { "获取上传数据讯号 OFF" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        PLCRequestHandshakeDataUpload.GetRequestOFF();
                        OnReceiveData?.Invoke(ScaleProperty);
                    }
                    else//段第一个原料
                    {
                        arrLog = new ArrayList() { "段原料启动，下载配方成功" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        //执行计量启动交握讯号
                        arrLog = new ArrayList() { "执行计量启动交握讯号" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        MeasurementRun();
                    }
                }
                else//配方发送失败
                {
                    // At this point isFormulaWrite is still false and the countdown is still
                    // running. The FormulaWrite call below therefore only logs that a write is in
                    // progress and returns. The real rewrite happens when DountdownFormula elapses
                    // and clears the lock.
                    arrLog = new ArrayList() { "PC 写入配方详细资料失败,重写写配方" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    arrLog = new ArrayList();
                    foreach (var pikedItem in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", pikedItem.NodeId, pikedItem.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.PLCDataHandling, ScaleProperty.ScaleType.ToString());
                    FormulaWrite(Flag);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// The countdown hands back the Flag given to Start as its first argument. The lock is
        /// cleared before FormulaWrite so that its own guard does not reject the rewrite. There is
        /// no retry limit.
        /// </summary>
        private void DountdownFormula_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                Int16 Flag = (Int16)ActionEventArgs[0];
                isFormulaWrite = true;//消除操作锁定状态
                arrLog = new ArrayList() { "PC 写入配方详细资料失败,重写写配方,写入超时" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                FormulaWrite(Flag);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        #endregion

        #region 数据上传交握初始化
        /// <summary>
        /// 初始化数据上传交握点位
        /// </summary>
        private void InitLoadHandshakeDataUpload()
        {
            // This handshake is started by the PLC. Its events run in this order.
            // DeviceActionComplete acknowledges with ReceiveCompleteON. ReceiveONComplete then
            // reads the weight. After the next formula write, GetRequestOFF is called.
            // RequestOFFComplete then clears the receive point, and ReceiveOFFComplete ends the
            // cycle.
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
                PLCRequestHandshakeDataUpload.DeviceActionComplete += PLCRequestHandshakeDataUpload_DeviceActionComplete;
                PLCRequestHandshakeDataUpload.ReceiveONComplete += PLCRequestHandshakeDataUpload_ReceiveONComplete;
                PLCRequestHandshakeDataUpload.RequestOFFComplete += PLCRequestHandshakeDataUpload_RequestOFFComplete;
                PLCRequestHandshakeDataUpload.ReceiveOFFComplete += PLCRequestHandshakeDataUpload_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 响应数据上传交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Acknowledges the PLC's upload request by setting the PC receive point. The weight is
            // read only after that write is confirmed in ReceiveONComplete.
            try
            {
                arrLog = new ArrayList() { "PLC 数据上传交握点位同时ON" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                arrLog = new ArrayList() { "开始获取重量" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeDataUpload.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 准备接收数据上传成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeDataUpload_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            // Starting the read here ties each weight read to one PLC upload request. The request
            // is not released here. GetRequestOFF runs only from the formula completion for flags
            // 1 and 2, so the PLC waits until the next material is loaded. When metering waits for
            // a barcode, the PLC waits until that barcode is accepted.
            try
            {
                arrLog = new ArrayList() { "PC 数据上传信号开始写入 True 成功" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                GetWeighing();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 获取发送数据成功，关闭数据上传交握讯号
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeDataUpload_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // Runs after the PLC has dropped its request; clearing the PC receive point closes
            // this upload cycle.
            try
            {
                arrLog = new ArrayList() { "获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeDataUpload.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 关闭数据上传信号成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeDataUpload_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // End of the upload cycle; nothing else happens here.
            try
            {
                arrLog = new ArrayList() { "PC 数据上传信号开始写入 False 成功" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        #endregion

        #region 数据上传初始化
        /// <summary>
        /// 初始化数据上传点位
        /// </summary>
        private void InitLoadDataUpload()
        {
            // The completion handler reads the Weighing group's first item as the weight, so the
            // item order in the configuration matters. The countdown retries reads the same way
            // DountdownFormula retries writes.
            try
            {
                OpcuaGroupDataUpload = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "Weighing").FirstOrDefault());
                OpcuaGroupDataUpload.AsyncReadComplete += OpcuaGroupDataUpload_AsyncReadComplete;
                DountdownWeighing = new Dountdown(5);
                DountdownWeighing.TimeElapsedComplete += DountdownWeighing_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 获取称量
        /// </summary>
        /// <returns></returns>
        private void GetWeighing()
        {
            // Uses the same guard pattern as FormulaWrite: a call during an in-flight read is
            // logged and dropped. The read is issued with handle 0. The countdown started just
            // before it re-issues the read if no completion clears the lock in time.
            try
            {
                //等待上次读取称量数据完成
                if (!isWeighingRead)
                {
                    arrLog = new ArrayList() { string.Format("读取称量数据过程中........") };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    return;
                }
                Task Weighing = new Task(() => {
                    try
                    {
                        arrLog = new ArrayList() { string.Format("开始读取称量数据") };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        //消息互斥
                        isWeighingRead = false;
                        DountdownWeighing.Start();
                        OpcuaGroupDataUpload.AsyncRead(OpcuaGroupDataUpload.Items.ToArray(), 0);
                        arrLog = new ArrayList() { string.Format("读取称量数据结束") };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }
                });
                Weighing.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 获取称量数据完成回调
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcuaGroupDataUpload_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            // A completion that finds isWeighingRead already true belongs to a read that finished
            // earlier or was given up by the timeout, so it is ignored. Otherwise the lock is
            // cleared and the countdown stopped first, which lets the retry below pass the guard.
            try
            {
                //读取已完成或已超时重读时，迟到的回调不再处理
                if (isWeighingRead) return;
                isWeighingRead = true;
                DountdownWeighing.Stop();
                // A null ItemValues counts as a failed read and leads to an immediate new read.
                if (ItemValues != null && ItemValues.Where(b => !b.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList() { string.Format("获取重量成功") };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    // Only the first item is used, scaled like the subscription weight: 5000 with
                    // DecimalDigit 1 gives 500.0.
                    double Value = double.Parse(((int)ItemValues[0].Value / Math.Pow(10, ItemValues[0].DecimalDigit)).ToString());
                    UpdateWeight(Value);
                }
                else
                {
                    //文件日志
                    arrLog = new ArrayList() { string.Format("获取重量失败，重新获取") };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    // Failed reads are retried at once, with no limit.
                    GetWeighing();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 获取称量超时
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void DountdownWeighing_TimeElapsedComplete(object[] ActionEventArgs)
        {
            // Clears the lock first so the GetWeighing retry passes its guard.
            try
            {
                isWeighingRead = true;//消除操作锁定状态
                arrLog = new ArrayList() { "PC 读取称量纪录失败,重写读取称量纪录,读取超时" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                GetWeighing();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        #region 扫描条码相关逻辑

        /// <summary>
        /// 当前胶料条码枪获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        private void netBarcode_DataReceived(object sender, string data)
        {
            // Serial scans are logged and split on commas like manual input. Split always returns
            // at least one element, so even empty data reaches UpdateBarcode as a single empty
            // code.
            try
            {
                if (ScaleProperty.ScanRubberBarcode)
                {
                    //文件日志
                    arrLog = new ArrayList { "条码：" + data };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                    string[] BarcodeList = data.Split(new char[] { ',' }, StringSplitOptions.None);
                    if (BarcodeList.Count() > 0) UpdateBarcode(BarcodeList);
                }
                else
                {
                    arrLog = new ArrayList() { "胶料不带扫条码" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }

        }

        /// <summary>
        /// 下一个原料计量判断
        /// </summary>
        private void NextMaterialMeteringJudge()
        {
            // Called after the current detail is marked MeteringComplete. It picks the first
            // detail still in WaitMetering, in list order. When none remain, it saves one weighing
            // record for every detail of the section, whatever that detail's state, marks the
            // section Complete and writes flag 2. A null MeasuringSection or detail list throws,
            // and the exception is only logged.
            try
            {
                RubberFormulaDetailModel NextrubberFormulaDetailModel = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == Enum.MeteringEnum.WaitMetering).FirstOrDefault();
                if (NextrubberFormulaDetailModel != null)
                {
                    // Marking the detail Metering before the write matters, because FormulaWrite
                    // looks up the first Metering detail to fill the set value and limits.
                    NextrubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.Metering;
                    FormulaWrite(1);
                }
                else
                {
                    //批次生产完成
                    //记录权重
                    List<WeighingRecordModel> WeighingRecordModels = new List<WeighingRecordModel>();
                    // Records reuse values stored on the details. ActualValue and the two times
                    // come from UpdateWeight, StartTime from FormulaWrite, and MaterialBarcode
                    // from an accepted scan when there was one. ScaleNo is the scale type's
                    // numeric value as text, and the StartTime string keeps milliseconds.
                    foreach (RubberFormulaDetailModel item in MeasuringSection.FormulaDetailModels)
                    {
                        WeighingRecordModel WeighingRecordModelitem = new WeighingRecordModel();
                        WeighingRecordModelitem.WorkOrderNo = MeasuringSection.WorkOrderNo;
                        WeighingRecordModelitem.WeighingValue = item.ActualValue;
                        WeighingRecordModelitem.AreaNo = 1;
                        WeighingRecordModelitem.Batch = MeasuringSection.CurrentBatch;
                        WeighingRecordModelitem.BucketNo = 0;
                        WeighingRecordModelitem.ChannelNo = 0;
                        WeighingRecordModelitem.MaterialNo = item.MaterialNo;
                        WeighingRecordModelitem.ScaleNo = ((int)ScaleProperty.ScaleType).ToString();
                        WeighingRecordModelitem.StepNo = MeasuringSection.Section;
                        WeighingRecordModelitem.StartTime = item.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff"); ;
                        WeighingRecordModelitem.HighSpeedTime = item.HighSpeedTime;
                        WeighingRecordModelitem.LowSpeedTime = item.LowSpeedTime;
                        // A null UserName is stored as an empty operator ID.
                        WeighingRecordModelitem.OperatorID = MachineAttribute.UserName ?? "";
                        WeighingRecordModelitem.Barcode = item.MaterialBarcode;
                        WeighingRecordModels.Add(WeighingRecordModelitem);
                    }
                    // The save runs in the background and is not awaited, so FormulaWrite(2) goes
                    // out even if the save fails later.
                    AddWeighingRecord(WeighingRecordModels);
                    //修改料段状态
                    MeasuringSection.SectionProductionEnum = Enum.SectionProductionEnum.Complete;

                    FormulaWrite(2);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }


        /// <summary>
        /// 称量更新
        /// </summary>
        private void UpdateWeight(double Value)
        {
            // Records a weight on the Metering detail and decides whether metering can complete
            // now. It completes at once unless scanning is on and the material type's entry has
            // four values with the fourth equal to "Y". In that case it completes only if the
            // barcode was already accepted. Otherwise the detail waits in WaitScanning.
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    RubberFormulaDetailModel rubberFormulaDetailModel = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == Enum.MeteringEnum.Metering).FirstOrDefault();
                    if (rubberFormulaDetailModel != null)
                    {
                        DateTime StartTime = rubberFormulaDetailModel.StartTime;
                        // HighSpeedTime is the whole number of seconds since FormulaWrite set
                        // StartTime, truncated, so a start 37.8 s earlier gives 37. LowSpeedTime
                        // is always recorded as 0.
                        rubberFormulaDetailModel.HighSpeedTime = (int)(DateTime.Now - StartTime).TotalSeconds;
                        rubberFormulaDetailModel.LowSpeedTime = 0;
                        rubberFormulaDetailModel.ActualValue = Value;
                        if (ScaleProperty.ScanRubberBarcode)
                        {
                            if (ScaleProperty.RubberChecks.ContainsKey(rubberFormulaDetailModel.MaterialType) && ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType].Count() == 4 && ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType][3] == "Y")
                            {
                                // ScanComplete here means the code was accepted while the material
                                // was still weighing, through the NotScanning branch of
                                // UpdateBarcode.
                                if (rubberFormulaDetailModel.RubberBarcodeScanEnum == Enum.RubberBarcodeScanEnum.ScanComplete)
                                {
                                    rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                    arrLog = new ArrayList() { "条码已扫描，开始写入PC 数据上传 TRUE" };
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                                    NextMaterialMeteringJudge();
                                }
                                else
                                {
                                    // The weight stays recorded but metering does not finish.
                                    // NextMaterialMeteringJudge is not called, so no formula write
                                    // releases the PLC's upload request until a valid scan arrives
                                    // in the WaitScanning branch of UpdateBarcode.
                                    rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.WaitScanning;
                                    arrLog = new ArrayList() { "等待条码扫描" };
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                                }
                            }
                            else
                            {
                                // A type with no entry, or with an entry that does not have four
                                // values ending in "Y", completes at once, as when scanning is
                                // off. UpdateCutterRubberBarcode is called only on this path.
                                rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                arrLog = new ArrayList() { string.Format("原料类别{0}，配置了不带扫条码，开始写入PC 数据上传 TRUE", rubberFormulaDetailModel.MaterialType) };
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                                UpdateCutterRubberBarcode(rubberFormulaDetailModel);
                                NextMaterialMeteringJudge();
                            }
                        }
                        else
                        {
                            rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                            arrLog = new ArrayList() { "胶料不带扫条码，开始写入PC 数据上传 TRUE" };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                            NextMaterialMeteringJudge();
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList() { "重量上报不存在计量的料" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    }
                    // The refresh runs after any change made above, including the next detail that
                    // NextMaterialMeteringJudge switched to Metering.
                    MeasuringSection.RefreshCurrentMaterialList();
                }
                else
                {
                    arrLog = new ArrayList() { "重量上报不存在计量的段" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 更新切胶前工序条码信息
        /// </summary>
        /// <param name="rubberFormulaDetailModel"></param>
        private void UpdateCutterRubberBarcode(RubberFormulaDetailModel rubberFormulaDetailModel)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorPLCDataHandling);
            }
        }

        /// <summary>
        /// 称量条码更新
        /// </summary>
        /// <param name="Barcode"></param>
        private void UpdateBarcode(string[] Barcode)
        {
            // Applies a scan to the Metering detail. Only material types whose entry has four
            // values ending in "Y" are checked; other types are only logged. NotScanning means the
            // scan came before the weight, so success only marks the scan done and UpdateWeight
            // completes the material later. WaitScanning means the weight already arrived, so
            // success also completes metering and moves on. ScanComplete rejects any further scan.
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    RubberFormulaDetailModel rubberFormulaDetailModel = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == Enum.MeteringEnum.Metering).FirstOrDefault();
                    if (rubberFormulaDetailModel != null)
                    {
                        if (ScaleProperty.RubberChecks.ContainsKey(rubberFormulaDetailModel.MaterialType) && ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType].Count() == 4 && ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType][3] == "Y")
                        {
                            switch (rubberFormulaDetailModel.RubberBarcodeScanEnum)
                            {
                                case Enum.RubberBarcodeScanEnum.NotScanning:
                                    // A general barcode is accepted by a case-insensitive prefix
                                    // match against ScanGeneralBarcode, with no database or QR
                                    // check. With a prefix "GEN", the code "gen0042" matches,
                                    // while "GE" is too short.
                                    if (Barcode[0].Length >= ScaleProperty.ScanGeneralBarcode.Length && Barcode[0].Substring(0, ScaleProperty.ScanGeneralBarcode.Length).ToUpper() == ScaleProperty.ScanGeneralBarcode.ToUpper())
                                    {
                                        rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                        rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                        // UpdateBarcode on the section counts accepted scans;
                                        // Dispose resets it to 0.
                                        MeasuringSection.UpdateBarcode++;
                                        //ScanFlag
                                        ScanStart(0);                                 
                                        arrLog = new ArrayList() { "计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成" };
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                                    }
                                    else
                                    {
                                        // A single field is treated as a plain code and checked in
                                        // the database, and several fields are treated as QR data.
                                        // A rejection stores the message on the detail and writes
                                        // scan flag 1.
                                        if (Barcode.Count() == 1)
                                        {
                                            // The database check receives the code, the material
                                            // number and the type's full four-value check array.
                                            bool BarcodeCheck = DBCheckRubberScaleBarcode(Barcode[0], rubberFormulaDetailModel.MaterialNo, ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType]);
                                            if (BarcodeCheck)
                                            {
                                                rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                                rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(0);
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else { rubberFormulaDetailModel.BarcodeErrorMessage = "条码不匹配！"; ScanStart(1); }
                                        }
                                        else
                                        {
                                            bool BarcodeCheck = QrcodeJudge(Barcode, rubberFormulaDetailModel.MaterialNo, ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType]);
                                            if (BarcodeCheck)
                                            {
                                                rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                                rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(0);
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else { rubberFormulaDetailModel.BarcodeErrorMessage = "条码不匹配！"; ScanStart(1); }
                                        }
                                    }
                                    break;
                                // A second scan for a material already accepted changes nothing
                                // except writing scan flag 1.
                                case Enum.RubberBarcodeScanEnum.ScanComplete:
                                    arrLog = new ArrayList() { string.Format("计量完成，条码已扫描成功:{0},原料编号：{1}", Barcode[0], rubberFormulaDetailModel.MaterialNo) };
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                                    //解除扫码等待点
                                    ScanStart(1);
                                    arrLog = new ArrayList() { "该原料已扫描完成" };
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                                    break;
                                case Enum.RubberBarcodeScanEnum.WaitScanning:
                                    // Unlike NotScanning, success here also sets MeteringComplete
                                    // and calls NextMaterialMeteringJudge. The formula write that
                                    // follows releases the PLC's held upload request.
                                    if (Barcode[0].Length >= ScaleProperty.ScanGeneralBarcode.Length && Barcode[0].Substring(0, ScaleProperty.ScanGeneralBarcode.Length).ToUpper() == ScaleProperty.ScanGeneralBarcode.ToUpper())
                                    {
                                        rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                        rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                        rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                        //解除扫码等待点
                                        ScanStart(0);
                                        arrLog = new ArrayList() { "计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成" };
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                                        NextMaterialMeteringJudge();
                                    }
                                    else
                                    {
                                        if (Barcode.Count() == 1)
                                        {
                                            bool BarcodeCheck = DBCheckRubberScaleBarcode(Barcode[0], rubberFormulaDetailModel.MaterialNo, ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType]);
                                            if (BarcodeCheck)
                                            {
                                                //解除扫码等待点
                                                ScanStart(0);
                                                rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                                rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                                rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                                MeasuringSection.UpdateBarcode++;
                                                //磅秤进行下一个原料流程切换
                                                NextMaterialMeteringJudge();
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else { rubberFormulaDetailModel.BarcodeErrorMessage = "条码不匹配！"; ScanStart(1); }
                                        }
                                        else
                                        {
                                            bool BarcodeCheck = QrcodeJudge(Barcode, rubberFormulaDetailModel.MaterialNo, ScaleProperty.RubberChecks[rubberFormulaDetailModel.MaterialType]);
                                            if (BarcodeCheck)
                                            {
                                                //解除扫码等待点
                                                ScanStart(0);
                                                rubberFormulaDetailModel.RubberBarcodeScanEnum = Enum.RubberBarcodeScanEnum.ScanComplete;
                                                rubberFormulaDetailModel.MaterialBarcode = Barcode[0];
                                                rubberFormulaDetailModel.MeteringEnum = Enum.MeteringEnum.MeteringComplete;
                                                MeasuringSection.UpdateBarcode++;
                                                //磅秤进行下一个原料流程切换
                                                NextMaterialMeteringJudge();
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else { rubberFormulaDetailModel.BarcodeErrorMessage = "条码不匹配！"; ScanStart(1); }
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList() { string.Format("原料类别{0}，配置了不带扫条码", rubberFormulaDetailModel.MaterialType) };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList() { "条码扫描不存在计量的料" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList() { "条码扫描不存在计量的段" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 数据库验证扫描条码
        /// </summary>
        /// <param name="Barcode">当前扫描条码</param>
        /// <param name="Marterial">对应料号</param>
        /// <returns></returns>
        private bool DBCheckRubberScaleBarcode(string Barcode, string Marterial, string[] Checks)
        {
            // Returns true when the database check passes. It also returns true when the check
            // throws and the operator answers Yes in the message box. The box blocks the thread
            // that delivered the scan until it is answered. After a passing check, the barcode is
            // updated in the database. A failure of that update is logged and does not change the
            // result.
            bool ResultBarcode = false;
            try
            {
                bool BarcodeCheck = false;
                //数据库验证
                try
                {
                    //入库条码验证
                    BarcodeCheck = dboMaterialBarcode.CheckRubberScaleBarcode(Barcode, Marterial, Checks);
                }
                catch
                {
                    try//异常提示
                    {
                        // The message and title come from application resources by key, and "?" is
                        // appended to the message.
                        if (MessageBox.Show(Application.Current.FindResource("A558").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            ResultBarcode = true;
                            //文件日志
                            arrLog = new ArrayList() { "计量未完成，扫描的条码为数据库条码,数据库连接异常,选择继续生产，当前料号扫描状态修改为扫描完成" };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                        }
                        else
                        {
                            ResultBarcode = false;
                            //文件日志
                            arrLog = new ArrayList() { "计量未完成，扫描的条码为数据库条码,数据库连接异常,选择不继续生产" };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }
                }
                if (BarcodeCheck)
                {
                    try
                    {
                        try
                        {
                            bool indb = dboMaterialBarcode.UpdateRubberScaleBarcode(Barcode, Marterial);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorPLCDataHandling);
                        }
                        ResultBarcode = true;
                        arrLog = new ArrayList() { "计量完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成" };
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }
                }
                else
                {
                    arrLog = new ArrayList() { "计量完成，扫描的条码为数据库条码,条码不匹配" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
            return ResultBarcode;
        }

        /// <summary>
        /// Checks comma-separated QR fields against the material. Field 5 must equal MaterialNo
        /// exactly, which is case-sensitive. When the first check value is "Y", field 11 must also
        /// parse as a date that is not past expiry. Any exception, such as a date that cannot be
        /// parsed, is logged and the method returns false.
        /// </summary>
        private bool QrcodeJudge(string[] Barcode, string MaterialNo, string[] Checks)
        {
            bool ResultCheck = false;
            try
            {
                // Exactly four check values are expected, as stored from RubberCheck entries of
                // five parts.
                if (Checks.Count() == 4)
                {
                    if (Checks[0] == "Y")
                    {
                        // Field 11 is the highest index read, so at least twelve fields are
                        // required.
                        if (Barcode.Count() >= 12)
                        {
                            // DateTime.Parse uses the current culture, so the date layout it
                            // accepts depends on the machine's settings.
                            DateTime DateCheck = DateTime.Parse(Barcode[11]);
                            TimeSpan span = DateCheck.Subtract(DateTime.Now);

                            arrLog = new ArrayList() { string.Format("验证保质期和料号 条码料号{0},原料料号{1},保质期{2}", Barcode[5], MaterialNo, DateCheck.ToString()) };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                            // span.Days truncates toward zero. An expiry 10 hours in the past
                            // gives Days 0 and still passes. An expiry 30 hours in the past gives
                            // Days -1 and fails.
                            if (span.Days >= 0 && Barcode[5] == MaterialNo)
                            {
                                ResultCheck = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList() { "二维码格式不正确" };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                        }
                    }
                    else
                    {
                        // Without the expiry test, only six fields are needed, since field 5 is
                        // the highest one read.
                        if (Barcode.Count() >= 6)
                        {
                            arrLog = new ArrayList() { string.Format("单独验证料号 条码料号{0},原料料号{1}", Barcode[5], MaterialNo) };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                            if (Barcode[5] == MaterialNo)
                            {
                                ResultCheck = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList() { "二维码格式不正确" };
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList() { "验证配置不正确" };
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, Enum.AlarmTypeEnum.Barcode.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
            return ResultCheck;
        }
        #endregion

        #region 投胶交握
        /// <summary>
        /// The call handshake is started by the PLC, like data upload, but its cycle never waits on
        /// other work. OnCall is raised and the receive point is set. The request is released right
        /// away, and the receive point is cleared once the PLC drops its request.
        /// </summary>
        private void InitLoadHandshakeCall()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PLCRequestHandshakeCall = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "Call").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeCall = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "Call").FirstOrDefault());
                }
                PLCRequestHandshakeCall.DeviceActionComplete += PLCRequestHandshakeCall_DeviceActionComplete;
                PLCRequestHandshakeCall.ReceiveONComplete += PLCRequestHandshakeCall_ReceiveONComplete;
                PLCRequestHandshakeCall.RequestOFFComplete += PLCRequestHandshakeCall_RequestOFFComplete;
                PLCRequestHandshakeCall.ReceiveOFFComplete += PLCRequestHandshakeCall_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        /// <summary>
        /// OnCall is raised before the acknowledgment is written. Subscribers run first on this
        /// thread, and an exception from one of them skips ReceiveCompleteON.
        /// </summary>
        private void PLCRequestHandshakeCall_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList() { "PLC 投胶交握点位同时ON" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                OnCall?.Invoke(ScaleProperty);
                PLCRequestHandshakeCall.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// Unlike the data-upload cycle, GetRequestOFF follows immediately once the receive point
        /// is set.
        /// </summary>
        private void PLCRequestHandshakeCall_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList() { "PC 投胶信号开始写入 True 成功" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeCall.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// Clears the PC receive point after the PLC has dropped its request.
        /// </summary>
        private void PLCRequestHandshakeCall_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {

            try
            {
                arrLog = new ArrayList() { "获取PLC 投胶 Requst OFF Complete,开始写入PC 投胶OFF" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                PLCRequestHandshakeCall.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// End of the call cycle; only logs.
        /// </summary>
        private void PLCRequestHandshakeCall_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList() { "PC 投胶信号开始写入 False 成功" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        #region 计量操作
        /// <summary>
        /// A PC-started handshake on the StartHandshake group, and only its completion is handled.
        /// Within this class, MeasurementRun runs from the flag-0 formula completion, after a
        /// section's first material has been written.
        /// </summary>
        private void InitLoadMeasurementRun()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeMeasurementRun = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "StartHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeMeasurementRun = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "StartHandshake").FirstOrDefault());
                }
                PCRequestHandshakeMeasurementRun.DeviceActionComplete += PCRequestHandshakeMeasurementRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 执行计量启动交握
        /// </summary>
        public void MeasurementRun()
        {
            // Does nothing beyond the start log when the handshake has not been built, for example
            // before the session has connected.
            try
            {
                arrLog = new ArrayList() { "PC 执行计量启动交握 Start" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                if (PCRequestHandshakeMeasurementRun != null)
                {
                    PCRequestHandshakeMeasurementRun.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 启动信号操作交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeMeasurementRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Completion only logs; the next step comes from the PLC's data-upload request.
            try
            {
                arrLog = new ArrayList() { "PC 执行计量启动交握 Complete" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        #region 扫描操作
        /// <summary>
        /// A PC-started handshake on the ScanBarcodeHandshake group. ScanBarcode starts it after
        /// each successful scan-flag write.
        /// </summary>
        private void InitLoadScanBarcode()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeScanBarcode = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ScanBarcodeHandshake").FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeScanBarcode = new PCRequestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "ScanBarcodeHandshake").FirstOrDefault());
                }
                PCRequestHandshakeScanBarcode.DeviceActionComplete += PCRequestHandshakeScanBarcode_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 扫描交握启动
        /// </summary>
        public void ScanBarcode()
        {
            // Within this class it is called only from the scan-flag write completion, so the PLC
            // already holds the new flag when the handshake starts. It only logs when the
            // handshake is null.
            try
            {
                arrLog = new ArrayList() { "PC 执行条码扫描交握 Start" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                if (PCRequestHandshakeScanBarcode != null)
                {
                    PCRequestHandshakeScanBarcode.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 扫描完成，解除卡住。
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeScanBarcode_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Completion only logs.
            try
            {
                arrLog = new ArrayList() { "PC 执行条码扫描交握 Complete" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        #endregion

        #region 排料开机
        /// <summary>
        /// A PC-started handshake on the DischargeHandshake group; its completion clears Discharge
        /// and raises OnDischargeComplete.
        /// </summary>
        private void InitLoadDischargeRun()
        {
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 执行排料启动交握
        /// </summary>
        public void DischargeRun()
        {
            // Returns at once while a background worker polls ScaleSensor every 500 ms. Once the
            // sensor is true, it starts the discharge handshake and exits. Resetting
            // isRubberDischarge first lets a call after Dispose poll again, and Dispose sets it to
            // end the loop within one sleep. Calling this twice starts two pollers, and both act
            // when the sensor turns on.
            try
            {
                isRubberDischarge = false;
                arrLog = new ArrayList() { "PC 执行排料启动交握 Start" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                // The worker is disposed again when it completes. Leaving the using block right
                // after RunWorkerAsync does not stop the DoWork loop.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            while (true)
                            {
                                if (isRubberDischarge) return;
                                if (ScaleProperty.ScaleSensor)
                                {
                                    // Discharge is set here only when no rubber conveyor exists;
                                    // the completion handler clears it in either case.
                                    if(!MachineAttribute.ExistRubberConveyor) ScaleProperty.Discharge = true;
                                    if (PCRequestHandshakeDischargeRun != null)
                                    {
                                        PCRequestHandshakeDischargeRun.DeviceAction(0);
                                    }
                                    return;
                                }
                                else
                                {
                                    // ScaleSensor changes only through subscription handle 4, so
                                    // without a working subscription the loop runs until Dispose.
                                    System.Threading.Thread.Sleep(500);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 排料启动交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeDischargeRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Clears Discharge and notifies listeners with the same ScaleProperty instance.
            try
            {
                arrLog = new ArrayList() { "PC 执行排料启动交握 Complete" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                ScaleProperty.Discharge = false;
                OnDischargeComplete?.Invoke(ScaleProperty);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        #region 中间桶排料
        private void InitLoadMiddleDischargeRun()
        {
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 执行中间桶排料
        /// </summary>
        public void MiddleDischargeRun()
        {
            // Follows the same pattern as DischargeRun, but waits on ConveyorSensor (handle 5) and
            // always sets Discharge, with no conveyor check. Dispose stops the poll through
            // isRubberMiddleDischarge.
            try
            {
                arrLog = new ArrayList() { "PC 执行中间桶排料交握 Start" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                isRubberMiddleDischarge = false;
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            while (true)
                            {
                                if (isRubberMiddleDischarge) return;
                                if (ScaleProperty.ConveyorSensor)
                                {
                                    ScaleProperty.Discharge = true;
                                    if (PCRequestHandshakeMiddleDischargeRun != null)
                                    {
                                        PCRequestHandshakeMiddleDischargeRun.DeviceAction(0);
                                    }
                                    return;
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(500);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 中间桶排料启动交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeMiddleDischargeRun_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // MiddleScaleValue and MiddleScaleZero are only logged here; neither is set in this
            // class. Discharge is cleared before OnMiddleDischargeComplete is raised.
            try
            {
                arrLog = new ArrayList() { "PC 执行中间桶排料交握 Complete" };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                //记录中介桶重量
                arrLog = new ArrayList() { string.Format("中间桶读数:{0},中间桶零点设定值为:{1}", ScaleProperty.MiddleScaleValue, ScaleProperty.MiddleScaleZero) };
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.RubberScaleService, ScaleProperty.ScaleType.ToString());
                ScaleProperty.Discharge = false;
                OnMiddleDischargeComplete?.Invoke(ScaleProperty);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }
        #endregion

        /// <summary>
        /// 显示输入条码窗体
        /// </summary>
        public void ShowManualInputBarcode()
        {
            // Dispatcher.Invoke runs the body on the window's own thread and waits for it, so any
            // thread can call this. Show is modeless, the same window instance is reused, and the
            // owner is set to the main window on each call.
            try
            {
                manualInputBarcode.Dispatcher.Invoke(new Action(() => {
                    try
                    {
                        manualInputBarcode.Owner = Application.Current.MainWindow;
                        manualInputBarcode.Show();
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
                    }
                }));
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 保存称量日志
        /// </summary>
        /// <param name="WeighingRecordModels"></param>
        protected void AddWeighingRecord(List<WeighingRecordModel> WeighingRecordModels)
        {
            // An empty list is skipped. The insert runs on a background worker and the caller does
            // not wait. A failure is only logged under the error category, so the records are not
            // retried.
            try
            {
                if (WeighingRecordModels.Count > 0)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            try
                            {
                                dboWeighingRecord.AddWeighingRecord(WeighingRecordModels, true);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorPLCDataHandling);
                            }
                        };
                        backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCDataHandling);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            //关闭线程循环
            isRubberDischarge = true;
            // Both exit flags stop any discharge poller at its next check, within one 500 ms
            // sleep. The guards are cleared so a later FormulaWrite or GetWeighing is not blocked
            // by an abandoned request.
            isRubberMiddleDischarge = true;
            //关闭点位操作限制
            isFormulaWrite = true;
            isWeighingRead = true;
            ScaleProperty.Discharge = false;

            //清除配方
            MeasuringSection.Dispose();
            // This method has no try/catch. A null MeasuringSection makes the Dispose call above
            // throw to the caller, and the clearing of StaySection and the barcode counter is then
            // skipped.
            StaySection.Clear();
            MeasuringSection.UpdateBarcode = 0;
        }
    }
}
