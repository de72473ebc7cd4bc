/*
 * Runs one manual platform scale through the weighing of a recipe section, linking a serial
 * platform scale, an optional serial barcode reader and a manual barcode window to an OPC UA or ZJ
 * session that exchanges flags with the controller. When the session reports a connection, the
 * handler builds the write groups, the scan handshake and the RealTime subscription, then resets
 * section state and writes metering flag 0. MeasurementStart weighs the material marked Metering:
 * the scale's range events write metering flags, and its uploaded weight goes to UpdateWeight,
 * which works with barcode checks in UpdateBarcode to complete the material and move on through
 * NextMaterialMeteringJudge. When no material is waiting, the section's records are saved in the
 * background and OnSectionComplete is raised; a later completion-flag change raises
 * OnSectionFlagOffComplete. PreSumWeight carries the cumulative tare between materials, and
 * metering-flag writes are serialized by a lock plus a single pending slot.
 */
using Common;
using ControllerDAL;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using ControllerLib.MsgBox;
using ControllerModel;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Handshake;
using PCManualScale.CustomScale;
using PCManualScale.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LogType = Common.Log.LogType;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// 配方段页面计量控制类
    /// </summary>
    public class ManualScaleEx : IDisposable
    {
        /// <summary>
        /// Scratch list for log lines, shared by every method. Most paths assign a new ArrayList
        /// before writing; WeightConfirm instead clears and reuses whatever instance is current.
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// Settings passed to the constructor. Keys read here are ScanRubberBarcode,
        /// ScanBarcodeCOM, ScanGeneralBarcode, RubberCheck, RubberSNum, connstring, DBIP,
        /// Previousconnstring and PreviousDBIP.
        /// </summary>
        private Dictionary<string, string> systemConfig { get; set; }

        /// <summary>
        /// Serial barcode reader. It is created only when scanning is enabled and ScanBarcodeCOM
        /// has exactly five fields, and each string it receives goes to netBarcode_DataReceived.
        /// </summary>
        private ZJRs232 netBarcode;

        /// <summary>
        /// Holds the manual-scale settings that GetManualScaleConfigs loads and then copies onto
        /// the platform scale's model.
        /// </summary>
        private ManualScaleConfigModel MScaleConfigModel { get; set; }

        /// <summary>
        /// Shared state for this scale: the completion-flag event, the scanning switches, the
        /// RubberChecks table, the live net ScaleValue and the scale link state.
        /// </summary>
        public RubberScaleAttribute ScaleProperty { get; set; }
        /// <summary>
        /// Section being weighed. Its FormulaDetailModels are scanned by MeteringEnum, and the
        /// first entry marked Metering is treated as the active material everywhere in this class.
        /// </summary>
        public RubberSectionFormulaModel MeasuringSection { get; set; }

        /// <summary>
        /// Within this class it is only created and cleared; Dispose empties it.
        /// </summary>
        public List<RubberSectionFormulaModel> StaySection { get; set; }

        /// <summary>
        /// Connection settings passed through to the session and subscription constructors.
        /// </summary>
        private IOpcuaConfig OPCConfig { get; set; }
        public Server OpcServer { get; set; }
        /// <summary>
        /// Either a ZJSession or an OpcuaSession, chosen by OpcServer.CommType. Every group and
        /// subscription in this class is created from it.
        /// </summary>
        public IOpcuaSession OpcuaSession;

        /// <summary>
        /// Serial platform scale. It stays null when MachineAttribute.ManualScaleUse is false, and
        /// then the weighing paths that dereference it end in their logged catch blocks.
        /// </summary>
        public PCManualScale.CustomScale.PlatformScale platformScale;

        /// <summary>
        /// Subscription over the RealTime group's items, whose changes are dispatched by
        /// DataChangeHandshakeSubscription.
        /// </summary>
        private IOpcuaSubscription OpcuaHandshakeScalesSubscription;

        /// <summary>
        /// Group named ScanFlag. ScanStart writes the same value to all of its items.
        /// </summary>
        private IOpcuaGroup OpcuaGroupScanFlag;

        /// <summary>
        /// PC-side handshake for barcode scanning. Its Start, Request, Receive and Complete inputs
        /// are fed from client handles 701 to 704 of the RealTime subscription.
        /// </summary>
        public IPCRequestHandshake PCRequestHandshakeScanBarcode;

        /// <summary>
        /// Group named MScaleCompleteFlag, written by WriteMScaleCompleteFlag.
        /// </summary>
        private IOpcuaGroup OpcuaGroupMScaleCompleteFlag;
        /// <summary>
        /// Its SinglePoint is set from client handle 92, and a ValueChange carrying true runs
        /// WeightConfirm.
        /// </summary>
        public HandshakeValue HandshakeValueWeightConfirm;
        /// <summary>
        /// Group named MScaleMeteringFlag, written by WriteMeteringFlag. Items with Byte 2 receive
        /// an Int32, all others a short.
        /// </summary>
        private IOpcuaGroup OpcuaGroupMeteringFlag;
        /// <summary>
        /// Timer started for each metering-flag write; when it elapses, the flag is rewritten as if
        /// the write had failed.
        /// </summary>
        private Dountdown DountdownMeteringFlag;

        /// <summary>
        /// True while no metering-flag write is outstanding. WriteMeteringFlag sets it to false
        /// under meteringFlagLock, and the write-complete and timeout handlers set it back to true.
        /// </summary>
        private bool isMeasuringFlag = true;
        /// <summary>
        /// Guards the test-and-set of isMeasuringFlag together with pendingMeteringFlag, so two
        /// callers cannot both start a write.
        /// </summary>
        private readonly object meteringFlagLock = new object();
        /// <summary>
        /// Last value requested while a write was outstanding. Later requests overwrite earlier
        /// ones: asking for 2 and then 3 during one write leaves only 3 to be written afterwards.
        /// </summary>
        private short? pendingMeteringFlag;

        /// <summary>
        /// Weight already on the scale from earlier materials of the section. It is subtracted from
        /// raw readings so that ScaleValue and reported weights are net of it.
        /// </summary>
        private decimal _PreSumWeight = 0;
        private decimal PreSumWeight
        {
            get { return _PreSumWeight; }
            // Mirrors the value into the scale model when a scale exists, so the scale's own range
            // logic sees the same offset.
            set { _PreSumWeight = value; if (platformScale != null) platformScale.platformScaleModel.PreSumWeight = value; }
        }

        /// <summary>
        /// Stores the section's weighing records and answers the duplicate-barcode check used for
        /// QR codes.
        /// </summary>
        private ControllerDAL.WeighingRecord dboWeighingRecord;
        /// <summary>
        /// Used by DBCheckRubberScaleBarcode to validate a single-field barcode and then mark it as
        /// used.
        /// </summary>
        private ControllerDAL.MaterialBarcode dboMaterialBarcode;
        /// <summary>
        /// Built from the same connection string as dboMaterialBarcode.
        /// </summary>
        private ControllerDAL.MaterialBarcode dboRubberMaterialBarcode;
        /// <summary>
        /// Built from the Previousconnstring and PreviousDBIP keys rather than the main ones.
        /// </summary>
        private ControllerDAL.MaterialBarcode dboCuttingMaterialBarcode;

        /// <summary>
        /// 手工补码
        /// </summary>
        private ManualInputBarcode manualInputBarcode;

        /// <summary>
        /// 胶料磅秤计量完成事件
        /// </summary>
        public event ScaleActionEventArgs OnSectionComplete;
        /// <summary>
        /// Raised by ScaleProperty_MScaleCompleteFlagChange, and only when the section has already
        /// reached SectionProductionEnum.Complete.
        /// </summary>
        public event ScaleActionEventArgs OnSectionFlagOffComplete;
        /// <summary>
        /// Signature shared by both section events; handlers receive this scale's ScaleProperty.
        /// </summary>
        public delegate void ScaleActionEventArgs(RubberScaleAttribute ScaleProperty);
        /// <summary>
        /// Builds the session, barcode reader, DAL objects, manual window and platform scale in
        /// that order. An exception anywhere is only logged and skips the remaining steps, so later
        /// fields can be left null.
        /// </summary>
        public ManualScaleEx(Dictionary<string, string> systemConfig, RubberScaleAttribute ScaleProperty, IOpcuaConfig OPCConfig, Server OpcServer)
        {
            try
            {
                MScaleConfigModel = new ManualScaleConfigModel();

                this.systemConfig = systemConfig;
                this.ScaleProperty = ScaleProperty;
                // Changes of the controller's completion flag are routed to
                // ScaleProperty_MScaleCompleteFlagChange.
                this.ScaleProperty.MScaleCompleteFlagChange += ScaleProperty_MScaleCompleteFlagChange;

                this.OpcServer = OpcServer;
                this.OPCConfig = OPCConfig;

                // CommType 0 selects the ZJ session. In both branches ConnectComplete is attached
                // before Create is called, so a completion raised during Create still reaches the
                // handler that builds every OPC group.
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

                // The section starts with no detail list. The FormulaDetailModels null checks in
                // MeasurementStart, UpdateWeight and UpdateBarcode rely on this until a section is
                // loaded.
                MeasuringSection = new RubberSectionFormulaModel();
                StaySection = new List<RubberSectionFormulaModel>();
                // Scanning turns on only when all four keys exist and ScanRubberBarcode is exactly
                // "Y". Otherwise RubberChecks is left empty and ScanRubberBarcode false.
                if (systemConfig.ContainsKey("ScanRubberBarcode") && systemConfig.ContainsKey("ScanBarcodeCOM") && systemConfig.ContainsKey("ScanGeneralBarcode") && systemConfig.ContainsKey("RubberCheck") && systemConfig["ScanRubberBarcode"] == "Y")
                {
                    ScaleProperty.ScanRubberBarcode = true;
                    // Five comma-separated fields are passed in order to ZJRs232, with the third
                    // and fifth cast to Parity and StopBits; "COM3,9600,0,8,1" gives Parity.None
                    // and StopBits.One. With any other field count no reader opens, yet scanning
                    // stays enabled and the manual window still works. A non-numeric field throws
                    // into the outer catch and skips the rest of the constructor.
                    string[] netBarcodeConfig = systemConfig["ScanBarcodeCOM"].ToString().Split(',');
                    if (netBarcodeConfig.Count() == 5)
                    {
                        netBarcode = new ZJRs232(netBarcodeConfig[0], int.Parse(netBarcodeConfig[1]), (System.IO.Ports.Parity)int.Parse(netBarcodeConfig[2]), int.Parse(netBarcodeConfig[3]), (System.IO.Ports.StopBits)int.Parse(netBarcodeConfig[4]));
                        netBarcode.stringReceived += new Opc.Ua.Reference.Client.Event.ReceiveEvent.stringReceivedHandler(netBarcode_DataReceived);
                        netBarcode.Open();
                    }
                    ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                    ScaleProperty.ScanGeneralBarcode = systemConfig["ScanGeneralBarcode"];
                    // Each comma-separated entry is a colon-separated key plus flags. Entries with
                    // at least five parts are kept, and the first entry for a key wins.
                    // "R1:Y:N:x:Y" stores key "R1" with flags Y, N, x, Y. Later checks need
                    // exactly four flags, so a six-part entry is stored but counts as not
                    // requiring a scan.
                    string[] RubberCheckConfig = systemConfig["RubberCheck"].Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string r in RubberCheckConfig)
                    {
                        string[] RubberCheckConfigDetail = r.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (RubberCheckConfigDetail.Count() > 4)
                        {
                            if (!ScaleProperty.RubberChecks.ContainsKey(RubberCheckConfigDetail[0]))
                            {
                                // Flag positions as read later: index 3 "Y" requires a scan for
                                // the material type, index 1 "Y" adds the duplicate check for QR
                                // codes, index 0 "Y" adds the QR expiry check, and the whole array
                                // goes to CheckRubberScaleBarcode.
                                ScaleProperty.RubberChecks.Add(RubberCheckConfigDetail[0], RubberCheckConfigDetail.Skip(1).ToArray());
                            }
                        }
                    }
                }
                else
                {
                    ScaleProperty.RubberChecks = new Dictionary<string, string[]>();
                    ScaleProperty.ScanRubberBarcode = false;
                }

                //胶料扫码数量配置
                if (systemConfig.ContainsKey("RubberSNum"))
                {
                    // A missing key gives 1. A key that is not an integer leaves the property
                    // unchanged, because the parsed value is assigned only when TryParse succeeds.
                    int RubberSNum = 1;

                    bool flag = int.TryParse(systemConfig["RubberSNum"], out RubberSNum);
                    if (flag)
                    {
                        ScaleProperty.RubberSNum = RubberSNum;
                    }
                }
                else
                {
                    ScaleProperty.RubberSNum = 1;
                }


                //数据库链接
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    // connstring is a format string that receives DBIP as {0} and 15 as {1}.
                    // Without both keys the parameterless DAL constructors are used.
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
                // Same pattern with the Previous keys, applied only to dboCuttingMaterialBarcode.
                if (systemConfig.ContainsKey("Previousconnstring") && systemConfig.ContainsKey("PreviousDBIP"))
                {
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode(string.Format(systemConfig["Previousconnstring"], systemConfig["PreviousDBIP"], 15));
                }
                else
                {
                    dboCuttingMaterialBarcode = new ControllerDAL.MaterialBarcode();
                }

                manualInputBarcode = new ManualInputBarcode();
                // Barcodes typed into the manual window go through the same path as scanner input.
                manualInputBarcode.BarcodeReceived += manualInputBarcode_BarcodeReceived;

                // The scale is created before the configuration load because the load's worker
                // writes into platformScale.platformScaleModel.
                InitLoadPatformScale();
                GetManualScaleConfigs();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Splits the typed text on commas and passes it to UpdateBarcode when scanning is enabled.
        /// It returns true whenever no exception escapes, even when scanning is disabled and the
        /// text is ignored.
        /// </summary>
        private bool manualInputBarcode_BarcodeReceived(string Barcode)
        {
            try
            {

                if (ScaleProperty.ScanRubberBarcode)
                {
                    string[] code = Barcode.Split(',');
                    if (code.Count() > 0)
                    {
                        UpdateBarcode(code);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料扫条码内容非标准二维码");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料不带扫条码");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);

                return false;
            }
        }

        /// <summary>
        /// OPC 连接成功
        /// </summary>
        /// <param name="Status"></param>
        private void OpcuaSession_ConnectComplete(bool Status)
        {
            // Runs the full OPC setup on every call without reading Status. The order matters: the
            // weight-confirm handshake and the scan handshake must exist before the subscription,
            // whose handler writes into both.
            try
            {
                // Created first because client handle 92 in DataChangeHandshakeSubscription sets
                // SinglePoint on this object.
                HandshakeValueWeightConfirm = new HandshakeValue();
                HandshakeValueWeightConfirm.ValueChange += HandshakeValueWeightConfirm_ValueChange;


                // Handles 701 to 704 dereference PCRequestHandshakeScanBarcode, so it is built
                // before the subscription that delivers them.
                InitLoadScanBarcode();
                InitLoadScanFlag();
                InitHandshakeSubscription();
                // The metering group and countdown must exist before the Dispose call below, which
                // writes metering flag 0 through them.
                InitLoadMeasuringFlag();

                // Each group is looked up by name with FirstOrDefault and handed to CreateGroup;
                // its write completions are then routed to the matching handler in this class.
                OpcuaGroupMScaleCompleteFlag = OpcuaSession.CreateGroup(OpcServer.Groups
                    .Where(n => n.Name == "MScaleCompleteFlag")
                    .FirstOrDefault());
                OpcuaGroupMScaleCompleteFlag.AsyncWriteComplete += OpcuaGroupMScaleCompleteFlag_AsyncWriteComplete;


                // Resets section state and queues metering flag 0 after each connection. The OPC
                // objects built above are kept.
                Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        #region 握手信号

        /// <summary>
        /// 初始化 握手
        /// </summary>
        private void InitHandshakeSubscription()
        {
            // Subscribes only to the RealTime group. If that group is missing or has no items, no
            // subscription is made and no handshake input, completion flag or weight-confirm
            // signal arrives.
            try
            {
                if (OpcServer != null)
                {
                    Group OpcuaGroup = OpcServer.Groups.Where(n => n.Name == "RealTime").FirstOrDefault();
                    if (OpcuaGroup != null && OpcuaGroup.Items != null)
                    {
                        if (OpcServer.CommType == 0)
                        {
                            // The subscription is named after the scale type plus "Handshake", and
                            // its changes go to DataChangeHandshakeSubscription.
                            OpcuaHandshakeScalesSubscription = new ZJSubscription(OpcuaSession, OpcuaGroup.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                        else
                        {
                            OpcuaHandshakeScalesSubscription = new OpcuaSubscription(OpcuaSession, OpcuaGroup.Items, ScaleProperty.ScaleType.ToString() + "Handshake", DataChangeHandshakeSubscription);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }

        }

        /// <summary>
        /// Routes each changed item by ClientHandle and ignores unlisted handles. Every listed
        /// value is cast to bool, so a non-bool value throws, which stops the rest of the batch
        /// before the logged catch.
        /// </summary>
        private void DataChangeHandshakeSubscription(Item[] values, object requestHandle)
        {
            try
            {
                foreach (Item v in values)
                {
                    switch (v.ClientHandle)
                    {
                        case 91:
                            // Handle 91 sets ScaleProperty.MScaleCompleteFlag, the property whose
                            // change event this class handles in
                            // ScaleProperty_MScaleCompleteFlagChange.
                            ScaleProperty.MScaleCompleteFlag = (bool)v.Value;
                            break;
                        case 92:
                            HandshakeValueWeightConfirm.SinglePoint = (bool)v.Value;
                            break;
                        case 701:
                            PCRequestHandshakeScanBarcode.handshakeValue.Start = (bool)v.Value;
                            break;
                        case 702:
                            PCRequestHandshakeScanBarcode.handshakeValue.Request = (bool)v.Value;
                            break;
                        case 703:
                            PCRequestHandshakeScanBarcode.handshakeValue.Receive = (bool)v.Value;
                            break;
                        case 704:
                            PCRequestHandshakeScanBarcode.handshakeValue.Complete = (bool)v.Value;
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion


        #region 扫描旗标
        /// <summary>
        /// Binds the ScanFlag group and routes its write completions to
        /// OpcuaGroupScanFlag_AsyncWriteComplete.
        /// </summary>
        private void InitLoadScanFlag()
        {
            try
            {
                OpcuaGroupScanFlag = OpcuaSession.CreateGroup(OpcServer.Groups
                   .Where(n => n.Name == "ScanFlag")
                   .FirstOrDefault());
                OpcuaGroupScanFlag.AsyncWriteComplete += OpcuaGroupScanFlag_AsyncWriteComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Value 0 marks the section's scan as accepted and any other value as rejected;
        /// UpdateBarcode calls it with 0 after acceptance and 1 after rejection. The write runs on
        /// a new task so the calling thread does not wait for OPC.
        /// </summary>
        public void ScanStart(short value)
        {
            try
            {
                if (value == 0)
                {
                    MeasuringSection.ScanBarcodeOk = true;
                }
                else
                {
                    MeasuringSection.ScanBarcodeOk = false;
                }

                Task TW = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入扫描旗标值{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                        // Every item in the group receives the same value.
                        OpcuaGroupScanFlag.Items.ForEach(v => v.Value = value);
                        // The flag value is also passed as AsyncWrite's second argument, which the
                        // completion handler parses back to retry on failure.
                        OpcuaGroupScanFlag.AsyncWrite(OpcuaGroupScanFlag.Items.ToArray(), value);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入扫描旗标值{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                });
                TW.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Success means no item has ResultID false, and it starts the barcode handshake through
        /// ScanBarcode. This happens after writes of both 0 and 1. On failure each item's status is
        /// logged and the parsed value is rewritten; retries continue without a limit, and an
        /// unparsable handle falls back to 0.
        /// </summary>
        private void OpcuaGroupScanFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入扫描旗标完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    ScanBarcode();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入扫描旗标 失败");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    arrLog = new ArrayList();
                    foreach (Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.OPC, ScaleProperty.ScaleType.ToString());

                    if (requestHandle != null)
                    {
                        short Requestrevalue;
                        short.TryParse(requestHandle.ToString(), out Requestrevalue);

                        ScanStart(Requestrevalue);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion


        #region 扫描条码

        /// <summary>
        /// CommType 0 selects the ZJ handshake class. Both are built from the group named
        /// ScanBarcodeHandshake, and completion only logs.
        /// </summary>
        private void InitLoadScanBarcode()
        {
            try
            {
                if (OpcServer.CommType == 0)
                {
                    PCRequestHandshakeScanBarcode = new ZJPCRequestHandshake(OpcuaSession, OpcServer.Groups
                   .Where(n => n.Name == "ScanBarcodeHandshake")
                   .FirstOrDefault());
                }
                else
                {
                    PCRequestHandshakeScanBarcode = new PCRequestHandshake(OpcuaSession, OpcServer.Groups
                   .Where(n => n.Name == "ScanBarcodeHandshake")
                   .FirstOrDefault());
                }
                PCRequestHandshakeScanBarcode.DeviceActionComplete += PCRequestHandshakeScanBarcode_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Requests handshake action 0. It is skipped when the handshake was never built, for
        /// example when the connection callback has not run.
        /// </summary>
        public void ScanBarcode()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行条码扫描交握 Start");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                if (PCRequestHandshakeScanBarcode != null)
                {
                    PCRequestHandshakeScanBarcode.DeviceAction(0);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Only logs the end of the handshake; no state changes here.
        /// </summary>
        private void PCRequestHandshakeScanBarcode_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行条码扫描交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 计量旗标

        /// <summary>
        /// Binds the metering-flag group and creates the countdown with 5. The countdown's elapsed
        /// event triggers a rewrite of the flag.
        /// </summary>
        private void InitLoadMeasuringFlag()
        {
            try
            {
                OpcuaGroupMeteringFlag = OpcuaSession.CreateGroup(OpcServer.Groups
                    .Where(n => n.Name == "MScaleMeteringFlag")
                    .FirstOrDefault());
                OpcuaGroupMeteringFlag.AsyncWriteComplete += OpcuaGroupMeteringFlag_AsyncWriteComplete;

                DountdownMeteringFlag = new Dountdown(5);
                DountdownMeteringFlag.TimeElapsedComplete += DountdownMeteringFlag_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Keeps at most one metering-flag write outstanding. The first caller flips the idle flag
        /// under the lock and starts a task; callers that arrive while busy store their value and
        /// return. Trace: a write of 2 is running, 3 arrives and becomes pending, and when 2
        /// completes successfully 3 is written next.
        /// </summary>
        public void WriteMeteringFlag(short value)
        {
            try
            {
                bool busy;
                lock (meteringFlagLock)
                {
                    busy = !isMeasuringFlag;
                    if (busy)
                    {
                        pendingMeteringFlag = value;
                    }
                    isMeasuringFlag = false;
                }
                if (busy)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入计量旗标过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    return;
                }

                Task TW = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入计量旗标值{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                        // The countdown is started with the value so that its timeout handler can
                        // rewrite the same flag.
                        DountdownMeteringFlag.Start(value);

                        foreach (Item v in OpcuaGroupMeteringFlag.Items)
                        {
                            // Items whose Byte is 2 receive an Int32; all others receive the short
                            // as is.
                            if (v.Byte == 2)
                            {
                                v.Value = System.Convert.ToInt32(value);
                            }
                            else
                            {
                                v.Value = value;
                            }
                        }

                        // The value doubles as the request handle that the completion handler
                        // parses for retries.
                        OpcuaGroupMeteringFlag.AsyncWrite(OpcuaGroupMeteringFlag.Items.ToArray(), value);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入计量旗标值{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                });
                TW.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Marks the writer idle and stops the countdown first, so the retry or pending write below
        /// is not treated as busy. Success drains the pending slot. Failure rewrites the failed
        /// value and leaves any pending value for the next successful completion.
        /// </summary>
        private void OpcuaGroupMeteringFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                isMeasuringFlag = true;
                DountdownMeteringFlag.Stop();

                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入计量旗标完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    short? next;
                    lock (meteringFlagLock)
                    {
                        next = pendingMeteringFlag;
                        pendingMeteringFlag = null;
                    }
                    if (next.HasValue)
                    {
                        WriteMeteringFlag(next.Value);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入计量旗标 失败");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    arrLog = new ArrayList();
                    foreach (Item item in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", item.NodeId, item.StatusCode));
                    }
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.OPC, ScaleProperty.ScaleType.ToString());

                    if (requestHandle != null)
                    {
                        short Requestrevalue;
                        short.TryParse(requestHandle.ToString(), out Requestrevalue);

                        WriteMeteringFlag(Requestrevalue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// A timeout is handled like a failed write: the writer is marked idle, the countdown
        /// stopped, and the first argument parsed as a short and rewritten. When there is no
        /// argument, only the idle state is restored.
        /// </summary>
        private void DountdownMeteringFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 写入计量旗标超时");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                isMeasuringFlag = true;
                DountdownMeteringFlag.Stop();

                if (ActionEventArgs != null && ActionEventArgs.Length >= 1)
                {
                    short Requestrevalue;
                    short.TryParse(ActionEventArgs[0].ToString(), out Requestrevalue);

                    WriteMeteringFlag(Requestrevalue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 计量完成旗标

        /// <summary>
        /// Has no busy guard: every call starts its own write task. In this class it is called only
        /// by its own retry path.
        /// </summary>
        public void WriteMScaleCompleteFlag(bool value)
        {
            try
            {
                Task TW = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入手工秤计量完成旗标值{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                        OpcuaGroupMScaleCompleteFlag.Items.ForEach(v => v.Value = value);
                        OpcuaGroupMScaleCompleteFlag.AsyncWrite(OpcuaGroupMScaleCompleteFlag.Items.ToArray(), value);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入手工秤计量完成旗标值{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                });
                TW.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// The request handle is cast to bool to recover the written value. On failure the same
        /// value is rewritten without a limit; a non-bool handle throws before any retry.
        /// </summary>
        private void OpcuaGroupMScaleCompleteFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                bool value = (bool)requestHandle;
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手工秤计量完成旗标写入成功 ");

                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手工秤计量完成旗标失败,重写");

                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    WriteMScaleCompleteFlag(value);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 重量确认

        /// <summary>
        /// Only a true value runs WeightConfirm; false changes are ignored.
        /// </summary>
        private void HandshakeValueWeightConfirm_ValueChange(int AttributeIndex, bool Value)
        {
            try
            {
                if (Value)
                {
                    WeightConfirm();
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Confirms the current weight by hand. It requires an active material, a scale that is
        /// metering and linked, and a net ScaleValue within OverproofDown to OverproofUp inclusive.
        /// With limits 9.8 and 10.2, a value of 10.0 passes and 10.3 is refused. Only when the
        /// scale also reports IsZeroing is WeighingStop called; otherwise a modal alarm box is
        /// shown.
        /// </summary>
        public void WeightConfirm()
        {
            try
            {
                arrLog.Clear();
                arrLog.Add("重量手动确认信号接收完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                RubberFormulaDetailModel formulaDetailModel = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                if (formulaDetailModel != null)
                {
                    if (platformScale.ScaleMetering)
                    {
                        if (!ScaleProperty.MScaleLinkState)
                        {
                            arrLog.Clear();
                            arrLog.Add("磅秤连线异常，无法重量确认");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                            return;
                        }

                        // ScaleValue is already net of PreSumWeight through
                        // platformScale_ERealWeight, so the limits apply to this material alone.
                        if (ScaleProperty.ScaleValue < formulaDetailModel.OverproofDown || ScaleProperty.ScaleValue > formulaDetailModel.OverproofUp)
                        {
                            arrLog.Clear();
                            arrLog.Add("重量不在范围内，无法重量确认");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                            return;
                        }

                        if (platformScale.IsZeroing)
                        {

                            platformScale.WeighingStop();

                            arrLog.Clear();
                            arrLog.Add("重量手动确认成功");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                        }
                        else
                        {
                            arrLog.Clear();
                            arrLog.Add("未到零点范围称重，无法确认");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                            new WMsgBox("ALARM", Application.Current.FindResource("W1261").ToString(), true).ShowDialog();
                        }
                    }
                    else
                    {
                        arrLog.Clear();
                        arrLog.Add("磅秤未计量，无法重量确认");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog.Clear();
                    arrLog.Add("无原料在计量");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 磅秤数值
        /// <summary>
        /// ScaleCOM must have five comma-separated integers after the port name (baud, parity, data
        /// bits, stop bits); any other count keeps a default SerialPortModel. ManualScaleCommType 0
        /// builds PlatformScaleSmall and any other value PlatformScaleBig. No scale is built when
        /// ManualScaleUse is false.
        /// </summary>
        private void InitLoadPatformScale()
        {
            try
            {
                PCManualScale.Model.SerialPortModel serialPortModel = new PCManualScale.Model.SerialPortModel();
                if (!string.IsNullOrWhiteSpace(ControllerLib.Business.Component.MachineAttribute.ScaleCOM))
                {
                    string[] ScaleCOMconfig = ControllerLib.Business.Component.MachineAttribute.ScaleCOM.Split(',');
                    if (ScaleCOMconfig.Count() == 5)
                    {
                        serialPortModel = new PCManualScale.Model.SerialPortModel();
                        serialPortModel.PortName = ScaleCOMconfig[0];
                        serialPortModel.BaudRate = int.Parse(ScaleCOMconfig[1]);
                        serialPortModel.Parity = int.Parse(ScaleCOMconfig[2]);
                        serialPortModel.DataBits = int.Parse(ScaleCOMconfig[3]);
                        serialPortModel.StopBits = int.Parse(ScaleCOMconfig[4]);
                    }
                }
                if (ControllerLib.Business.Component.MachineAttribute.ManualScaleUse)
                {
                    if (ControllerLib.Business.Component.MachineAttribute.ManualScaleCommType == 0)
                        platformScale = new PlatformScaleSmall(serialPortModel);
                    else
                        platformScale = new PlatformScaleBig(serialPortModel);

                    if (platformScale != null)
                    {
                        // Event wiring: link state and live weight update ScaleProperty, the three
                        // range events write metering flags 3, 1 and 2, and the weight upload
                        // writes 0 and then calls UpdateWeight.
                        platformScale.ERealState += platformScale_ERealState;
                        platformScale.ERealWeight += platformScale_ERealWeight;
                        platformScale.EZeroingCompleted += platformScale_EZeroingCompleted;
                        platformScale.EWeightInRange += platformScale_EWeightInRange;
                        platformScale.EWeightOverRange += platformScale_EWeightOverRange;
                        platformScale.EWeightUnderRange += platformScale_EWeightUnderRange;
                        platformScale.EWeightUpLoadCompleted += platformScale_EWeightUpLoadCompleted;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Loads the manual-scale settings on a background worker and copies the zero limits,
        /// stable counts and IsManualTare onto the scale model. Until it finishes, the model keeps
        /// its earlier values. The worker is disposed when it completes.
        /// </summary>
        public void GetManualScaleConfigs()
        {
            try
            {
                BackgroundWorker BGWorker = new BackgroundWorker();
                BGWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                {
                    try
                    {
                        MScaleConfigModel.GetManualScaleConfigs();
                        platformScale.platformScaleModel.ZeroUpperlimit = MScaleConfigModel.ZeroUpperlimit;
                        platformScale.platformScaleModel.ZeroLowerlimit = MScaleConfigModel.ZeroLowerlimit;
                        platformScale.platformScaleModel.ZeroStableTimes = MScaleConfigModel.ZeroStableTimes;
                        platformScale.platformScaleModel.WeightStableTimes = MScaleConfigModel.WeightStableTimes;
                        platformScale.platformScaleModel.IsManualTare = MScaleConfigModel.IsManualTare;
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                };
                BGWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                {
                    BGWorker.Dispose();
                };
                BGWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        private void platformScale_ERealState(bool realstate)
        {
            try
            {
                ScaleProperty.MScaleLinkState = realstate;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Shows net weight: a raw reading of 25.4 with PreSumWeight 10 gives a ScaleValue of 15.4.
        /// </summary>
        private void platformScale_ERealWeight(decimal realweight)
        {
            try
            {
                ScaleProperty.ScaleValue = System.Convert.ToDouble(realweight - PreSumWeight);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Only logs the zeroing result; the result has no effect on state here.
        /// </summary>
        private void platformScale_EZeroingCompleted(bool zerostate)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量开始，零点判断结果-" + (zerostate ? "true" : "false"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// In range writes metering flag 3. It goes through the same single-write queue as the
        /// over-range value 1 and the under-range value 2.
        /// </summary>
        private void platformScale_EWeightInRange(bool weightstate)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("重量正常，亮绿灯");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                WriteMeteringFlag(3);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Over range writes metering flag 1.
        /// </summary>
        private void platformScale_EWeightOverRange(bool weightstate)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("重量超重，亮红灯");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                WriteMeteringFlag(1);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Under range writes metering flag 2.
        /// </summary>
        private void platformScale_EWeightUnderRange(bool weightstate)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("重量不足，亮黄灯");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                WriteMeteringFlag(2);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Writes metering flag 0, then reports the net weight. PreSumWeight is subtracted before
        /// UpdateWeight changes it: with PreSumWeight 10 and an upload of 25, UpdateWeight receives
        /// 15.
        /// </summary>
        private void platformScale_EWeightUpLoadCompleted(decimal weight)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取台秤上报重量：" + weight);
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                WriteMeteringFlag(0);

                UpdateWeight(System.Convert.ToDouble(weight - PreSumWeight));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }


        #endregion

        #region 计量
        /// <summary>
        /// Starts the section only when a detail list exists. The active material must already be
        /// marked Metering; if none is, nothing starts.
        /// </summary>
        public void MeasurementStart()
        {
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段计量开始");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    MaterialMeasurementStart();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段无原料待计量");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Refreshes the list, stamps StartTime on the active material and copies its tolerances to
        /// the scale model before WeighingStart, so the range events use this material's limits.
        /// NextMaterialMeteringJudge calls it again for each following material.
        /// </summary>
        public void MaterialMeasurementStart()
        {
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    MeasuringSection.RefreshCurrentMaterialList();
                    RubberFormulaDetailModel model = MeasuringSection.FormulaDetailModels.Where(rs => rs.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                    if (model != null)
                    {
                        model.StartTime = DateTime.Now;

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("工单编号：{0}，批次：{1}，段：{2}，计量开始", MeasuringSection.WorkOrderNo, MeasuringSection.CurrentBatch, MeasuringSection.Section));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("原料:{0},计量开始", model.MaterialNo));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                        platformScale.platformScaleModel.OverproofUp = (decimal)model.OverproofUp;
                        platformScale.platformScaleModel.OverproofDown = (decimal)model.OverproofDown;

                        platformScale.WeighingStart();
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段无原料待计量");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// Updates the tare first, then closes or defers the active material. For CommType 0
        /// without manual tare, the offset accumulates: uploads of 10, 25 and 30 give values of 10,
        /// 15 and 5, with PreSumWeight at 10, then 25, then reset to 0 because nothing waits after
        /// the last material. With manual tare, or the other scale type, the offset is always 0.
        /// </summary>
        private void UpdateWeight(double Value)
        {
            try
            {
                if (ControllerLib.Business.Component.MachineAttribute.ManualScaleCommType == 0)
                {
                    PreSumWeight = platformScale.platformScaleModel.IsManualTare ? 0 : PreSumWeight + System.Convert.ToDecimal(Value);
                }
                else
                {
                    PreSumWeight = 0M;
                }

                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    RubberFormulaDetailModel model = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();

                    if (model != null)
                    {
                        model.ActualValue = Value;

                        // When no material is waiting, this is the section's last one, so the
                        // offset is cleared before the section finishes.
                        if (MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.WaitMetering).Count() == 0)
                        {
                            PreSumWeight = 0M;
                        }

                        if (ScaleProperty.ScanRubberBarcode)
                        {
                            // A scan is required when the material type is in RubberChecks with
                            // exactly four flags and flag index 3 is "Y".
                            if (ScaleProperty.RubberChecks.ContainsKey(model.MaterialType) && ScaleProperty.RubberChecks[model.MaterialType].Count() == 4 && ScaleProperty.RubberChecks[model.MaterialType][3] == "Y")
                            {
                                // A barcode already accepted during weighing completes the
                                // material now. Otherwise it is marked WaitScanning, and
                                // UpdateBarcode completes it after a valid scan.
                                if (model.RubberBarcodeScanEnum == RubberBarcodeScanEnum.ScanComplete)
                                {
                                    DateTime Starttime = model.StartTime;

                                    // Whole seconds since StartTime, truncated: a material started
                                    // 12.7 s ago records 12.
                                    model.HighSpeedTime = (int)(DateTime.Now - Starttime).TotalSeconds;
                                    model.LowSpeedTime = 0;

                                    model.MeteringEnum = MeteringEnum.MeteringComplete;

                                    arrLog = new ArrayList();
                                    arrLog.Add("条码已扫描，开始写入PC 数据上传 TRUE");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                    NextMaterialMeteringJudge();
                                }
                                else
                                {
                                    model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.WaitScanning;

                                    arrLog = new ArrayList();
                                    arrLog.Add("等待条码扫描");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                                }
                            }
                            else
                            {
                                model.MeteringEnum = MeteringEnum.MeteringComplete;

                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("原料类别{0}，配置了不带扫条码", model.MaterialType));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                NextMaterialMeteringJudge();
                            }

                        }
                        else
                        {
                            model.MeteringEnum = MeteringEnum.MeteringComplete;

                            arrLog = new ArrayList();
                            arrLog.Add("胶料不带扫条码，开始写入PC 数据上传 TRUE");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                            NextMaterialMeteringJudge();
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("重量上报不存在计量的料");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                    // Runs after every outcome so the displayed list reflects the new states.
                    MeasuringSection.RefreshCurrentMaterialList();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("重量上报不存在计量的段");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Promotes the first WaitMetering detail in list order and starts it. When none is left,
        /// it writes one record for every detail in the section whatever its MeteringEnum, marks
        /// the section Complete and raises OnSectionComplete. The database write runs in the
        /// background, so the event can fire before the records are stored.
        /// </summary>
        private void NextMaterialMeteringJudge()
        {
            try
            {
                RubberFormulaDetailModel model = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.WaitMetering).FirstOrDefault();
                if (model != null)
                {
                    model.MeteringEnum = MeteringEnum.Metering;
                    MaterialMeasurementStart();
                }
                else
                {
                    PreSumWeight = 0M;
                    //段计量数据写入入数据库
                    List<WeighingRecordModel> weighingRecordModels = new List<WeighingRecordModel>();
                    WeighingRecordModel model1;
                    foreach (RubberFormulaDetailModel md in MeasuringSection.FormulaDetailModels)
                    {
                        model1 = new WeighingRecordModel();
                        model1.WorkOrderNo = MeasuringSection.WorkOrderNo;
                        model1.WeighingValue = md.ActualValue;
                        // AreaNo, BucketNo and ChannelNo are written as fixed values, and ScaleNo
                        // is the numeric value of the scale type as text.
                        model1.AreaNo = 1;
                        model1.Batch = MeasuringSection.CurrentBatch;
                        model1.BucketNo = 0;
                        model1.ChannelNo = 0;
                        model1.MaterialNo = md.MaterialNo;
                        model1.ScaleNo = ((int)ScaleProperty.ScaleType).ToString();
                        model1.StepNo = MeasuringSection.Section;
                        // Start time is stored as text with milliseconds.
                        model1.StartTime = md.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        model1.HighSpeedTime = md.HighSpeedTime;
                        model1.LowSpeedTime = md.LowSpeedTime;
                        // An absent user name is stored as an empty string.
                        model1.OperatorID = ControllerLib.Business.Component.MachineAttribute.UserName ?? "";
                        model1.Barcode = md.MaterialBarcode;

                        weighingRecordModels.Add(model1);
                    }
                    AddWeighingRecord(weighingRecordModels);

                    arrLog = new ArrayList();
                    arrLog.Add("段计量结束");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    MeasuringSection.SectionProductionEnum = SectionProductionEnum.Complete;
                    OnSectionComplete?.Invoke(ScaleProperty);
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 扫描条码

        /// <summary>
        /// Serial input follows the same rules as the manual window: one comma-free field is a
        /// plain barcode checked in the database, and several fields are read as QR fields.
        /// </summary>
        private void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
                if (ScaleProperty.ScanRubberBarcode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("条码：" + data);
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                    string[] code = data.Split(',');
                    if (code.Count() > 0)
                    {
                        UpdateBarcode(code);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料扫条码内容非标准二维码");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料不带扫条码");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        /// <summary>
        /// Applies a scan to the active material according to its RubberBarcodeScanEnum. Every
        /// outcome increments MeasuringSection.UpdateBarcode and records the code in
        /// MaterialBarcode. An accepted scan writes scan flag 0; a rejected one writes 1 and sets
        /// BarcodeErrorMessage.
        /// </summary>
        private void UpdateBarcode(string[] Barcode)
        {
            try
            {
                if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                {
                    RubberFormulaDetailModel model = MeasuringSection.FormulaDetailModels.Where(ms => ms.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                    if (model != null)
                    {
                        if (ScaleProperty.RubberChecks.ContainsKey(model.MaterialType) && ScaleProperty.RubberChecks[model.MaterialType].Count() == 4 && ScaleProperty.RubberChecks[model.MaterialType][3] == "Y")
                        {
                            switch (model.RubberBarcodeScanEnum)
                            {
                                // The scan arrived while the material is still being weighed.
                                // Acceptance only marks it ScanComplete, and UpdateWeight
                                // completes it when the weight arrives. A code whose first field
                                // starts with ScanGeneralBarcode, ignoring case, is accepted with
                                // no lookup; the length test keeps Substring from throwing on
                                // shorter codes.
                                case ControllerLib.Business.Enum.RubberBarcodeScanEnum.NotScanning:
                                    //判断是不是通用条码
                                    if (Barcode[0].Length >= ScaleProperty.ScanGeneralBarcode.Length && Barcode[0].Substring(0, ScaleProperty.ScanGeneralBarcode.Length).ToUpper() == ScaleProperty.ScanGeneralBarcode.ToUpper())
                                    {
                                        model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                        model.MaterialBarcode = Barcode[0];
                                        MeasuringSection.UpdateBarcode++;
                                        ScanStart(0);
                                        arrLog = new ArrayList();
                                        arrLog.Add("计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成");
                                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                                        return;
                                    }
                                    else
                                    {
                                        // A single field is checked in the database. The check may
                                        // ask the operator to continue when the lookup itself
                                        // throws.
                                        if (Barcode.Count() == 1)
                                        {
                                            //数据库验证
                                            bool result = DBCheckRubberScaleBarcode(Barcode[0], model.MaterialNo, ScaleProperty.RubberChecks[model.MaterialType]);
                                            if (result)
                                            {
                                                model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                model.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(0);
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else
                                            {
                                                model.BarcodeErrorMessage = "条码不匹配！";
                                                model.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(1);
                                            }
                                        }
                                        else
                                        {
                                            //二维码验证
                                            bool result = QrcodeJudge(Barcode, model.MaterialNo, ScaleProperty.RubberChecks[model.MaterialType]);
                                            // The QR fields matched. When flag index 1 is "Y", the
                                            // code is also rejected if CheckScanBarcode reports it
                                            // already in the weighing records, hence the negation.
                                            if (result)
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("扫码完成，二维码配方编号与当前计量原料编号一致，继续判断条码是否存在");
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                                //判断条码在数据是否存在
                                                if (ScaleProperty.RubberChecks[model.MaterialType][1] == "Y")
                                                {
                                                    result = !dboWeighingRecord.CheckScanBarcode(Barcode[0]);
                                                }

                                                if (result)
                                                {
                                                    model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                    model.MaterialBarcode = Barcode[0];
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(0);
                                                    MeasuringSection.RefreshCurrentMaterialList();
                                                }
                                                else
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("条码已存在，不能重复使用");
                                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                                    model.BarcodeErrorMessage = "条码已存在！";
                                                    model.MaterialBarcode = Barcode[0];
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(1);
                                                }
                                            }
                                            else
                                            {
                                                model.BarcodeErrorMessage = "条码不匹配！";
                                                model.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(1);
                                            }
                                        }
                                    }
                                    break;
                                // A further scan after acceptance is rejected with flag 1, and the
                                // material is left unchanged.
                                case ControllerLib.Business.Enum.RubberBarcodeScanEnum.ScanComplete:
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("计量完成，条码已扫描成功:{0},原料编号：{1}", Barcode[0], model.MaterialNo));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                    ScanStart(1);

                                    arrLog = new ArrayList();
                                    arrLog.Add("该原料已扫描完成");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                                    break;
                                // The weight is already reported, so acceptance here completes the
                                // material and advances through NextMaterialMeteringJudge.
                                // HighSpeedTime is taken at scan time, so it includes the wait for
                                // the scan.
                                case ControllerLib.Business.Enum.RubberBarcodeScanEnum.WaitScanning:
                                    if (Barcode[0].Length >= ScaleProperty.ScanGeneralBarcode.Length && Barcode[0].Substring(0, ScaleProperty.ScanGeneralBarcode.Length).ToUpper() == ScaleProperty.ScanGeneralBarcode.ToUpper())
                                    {
                                        DateTime Starttime = model.StartTime;

                                        model.HighSpeedTime = (int)(DateTime.Now - Starttime).TotalSeconds;
                                        model.LowSpeedTime = 0;
                                        model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                        model.MaterialBarcode = Barcode[0];
                                        model.MeteringEnum = MeteringEnum.MeteringComplete;

                                        arrLog = new ArrayList();
                                        arrLog.Add("计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成");
                                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");

                                        MeasuringSection.UpdateBarcode++;
                                        ScanStart(0);
                                        NextMaterialMeteringJudge();
                                        MeasuringSection.RefreshCurrentMaterialList();
                                        return;
                                    }
                                    else
                                    {
                                        if (Barcode.Count() == 1)
                                        {
                                            //数据库验证
                                            bool result = DBCheckRubberScaleBarcode(Barcode[0], model.MaterialNo, ScaleProperty.RubberChecks[model.MaterialType]);
                                            if (result)
                                            {
                                                DateTime Starttime = model.StartTime;

                                                model.HighSpeedTime = (int)(DateTime.Now - Starttime).TotalSeconds;
                                                model.LowSpeedTime = 0;
                                                model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                model.MaterialBarcode = Barcode[0];
                                                model.MeteringEnum = MeteringEnum.MeteringComplete;

                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(0);
                                                NextMaterialMeteringJudge();
                                                MeasuringSection.RefreshCurrentMaterialList();
                                            }
                                            else
                                            {
                                                model.BarcodeErrorMessage = "条码不匹配！";
                                                model.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(1);
                                            }
                                        }
                                        else
                                        {
                                            //二维码验证
                                            bool result = QrcodeJudge(Barcode, model.MaterialNo, ScaleProperty.RubberChecks[model.MaterialType]);
                                            // Same QR and duplicate checks as before weighing, but
                                            // success completes the material instead of only
                                            // marking the scan.
                                            if (result)
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("扫码完成，二维码配方编号与当前计量原料编号一致，继续判断条码是否存在");
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                                //判断条码在数据是否存在
                                                if (ScaleProperty.RubberChecks[model.MaterialType][1] == "Y")
                                                {
                                                    result = !dboWeighingRecord.CheckScanBarcode(Barcode[0]);
                                                }

                                                if (result)
                                                {
                                                    DateTime Starttime = model.StartTime;

                                                    model.HighSpeedTime = (int)(DateTime.Now - Starttime).TotalSeconds;
                                                    model.LowSpeedTime = 0;
                                                    model.RubberBarcodeScanEnum = RubberBarcodeScanEnum.ScanComplete;
                                                    model.MaterialBarcode = Barcode[0];
                                                    model.MeteringEnum = MeteringEnum.MeteringComplete;

                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(0);
                                                    NextMaterialMeteringJudge();
                                                    MeasuringSection.RefreshCurrentMaterialList();
                                                }
                                                else
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("条码已存在，不能重复使用");
                                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                                                    model.BarcodeErrorMessage = "条码已存在！";
                                                    model.MaterialBarcode = Barcode[0];
                                                    MeasuringSection.UpdateBarcode++;
                                                    ScanStart(1);
                                                }
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("条码不匹配");
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                                                model.BarcodeErrorMessage = "条码不匹配！";

                                                model.MaterialBarcode = Barcode[0];
                                                MeasuringSection.UpdateBarcode++;
                                                ScanStart(1);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The material type needs no scan, so the code is only logged and the
                            // material is untouched.
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("原料类别{0}，配置了不带扫条码", model.MaterialType));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("条码扫描不存在计量的料");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("条码扫描不存在计量的段");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        /// <summary>
        /// 条码是否合格
        /// </summary>
        /// <param name="Barcode">条码</param>
        /// <param name="Marterial">原材料</param>
        private bool DBCheckRubberScaleBarcode(string Barcode, string Marterial, string[] Checks)
        {
            // Returns true when the lookup accepts the code, or when the lookup throws and the
            // operator answers Yes. A failure of the follow-up update is only logged and still
            // returns true.
            bool result = false;
            try
            {
                bool isFalg = false;
                try
                {
                    isFalg = dboMaterialBarcode.CheckRubberScaleBarcode(Barcode, Marterial, Checks);
                }
                catch
                {
                    try
                    {
                        // A Yes sets result true without any database update. The else branch
                        // below then runs because the lookup flag stayed false; it only logs and
                        // leaves result unchanged.
                        if (MessageBox.Show(Application.Current.FindResource("A558").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                        {
                            result = true;
                            arrLog = new ArrayList();
                            arrLog.Add("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择继续生产，当前料号扫描状态修改为扫描完成");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                        }
                        else
                        {
                            result = false;
                            arrLog = new ArrayList();
                            arrLog.Add("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择不继续生产");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                }

                if (isFalg)
                {
                    //更新数据库
                    try
                    {
                        try
                        {
                            // Marks the barcode as used for this material; its return value is not
                            // examined.
                            bool flag = dboMaterialBarcode.UpdateRubberScaleBarcode(Barcode, Marterial);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.DB);
                        }

                        result = true;
                        arrLog = new ArrayList();
                        arrLog.Add("计量完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("计量完成，扫描的条码为数据库条码,条码不匹配");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
            return result;
        }

        /// <summary>
        /// Requires exactly four flags. With flag index 0 "Y", it needs at least 12 fields, with
        /// field 5 equal to MaterialNo and field 11 a date not expired by a whole day. An expiry at
        /// 10:00 today checked at 15:00 gives -5 hours, whose Days is 0, so it passes. Otherwise it
        /// needs at least 6 fields and compares field 5 only. Material numbers are compared with
        /// case-sensitive equality.
        /// </summary>
        private bool QrcodeJudge(string[] Barcode, string MaterialNo, string[] Checks)
        {
            bool result = false;
            try
            {
                if (Checks.Count() == 4)
                {
                    if (Checks[0] == "Y")
                    {
                        //通用条码前缀，长度+料号+保质期
                        if (Barcode.Count() >= 12)
                        {
                            // An unparsable date throws into the catch and the result stays false.
                            DateTime Timespan = DateTime.Parse(Barcode[11]);
                            TimeSpan time = Timespan.Subtract(System.DateTime.Now);

                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("验证保质期和料号 条码料号{0},原料料号{1},保质期{2}", Barcode[5], MaterialNo, Timespan.ToString()));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");

                            if (time.Days >= 0 && Barcode[5] == MaterialNo)
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("二维码格式不正确");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                        }
                    }
                    else
                    {
                        if (Barcode.Count() >= 6)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("单独验证料号 条码料号{0},原料料号{1}", Barcode[5], MaterialNo));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                            if (Barcode[5] == MaterialNo)
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("二维码格式不正确");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("验证配置不正确");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, "Barcode");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
            return result;
        }
        #endregion

        #region 计量完成

        /// <summary>
        /// Acts only when the section is already Complete: it sets SectionCompleteFlag and raises
        /// OnSectionFlagOffComplete. Otherwise the change is only logged.
        /// </summary>
        private void ScaleProperty_MScaleCompleteFlagChange()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量完成旗标改变 On->Off");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.BARCODE, ScaleProperty.ScaleType.ToString());

                if (MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                {
                    MeasuringSection.SectionCompleteFlag = true;

                    OnSectionFlagOffComplete?.Invoke(ScaleProperty);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }


        /// <summary>
        /// 添加称量记录
        /// </summary>
        /// <param name="WeighingRecordModels"></param>
        protected void AddWeighingRecord(List<WeighingRecordModel> WeighingRecordModels)
        {
            try
            {
                if (WeighingRecordModels.Count > 0)
                {
                    using (BackgroundWorker BGWorker = new BackgroundWorker())
                    {
                        BGWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            try
                            {
                                dboWeighingRecord.AddWeighingRecord(WeighingRecordModels, true);
                                dboWeighingRecord.AddRubberBarcode(WeighingRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.DB);
                            }
                        };
                        BGWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            BGWorker.Dispose();
                        };
                        BGWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }
        #endregion

        #region 手动补码

        /// <summary>
        /// Runs on the window's dispatcher so it can be called from any thread. It sets the main
        /// window as owner and shows the window without blocking.
        /// </summary>
        public void ShowManualInputBarcode()
        {
            try
            {
                manualInputBarcode.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        manualInputBarcode.Owner = Application.Current.MainWindow;
                        manualInputBarcode.Show();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.OPC);
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OPC);
            }
        }

        #endregion

        /// <summary>
        /// Resets the scale for another section: Discharge off, the section disposed and its
        /// barcode counter zeroed, the staged list cleared, the tare cleared and metering flag 0
        /// requested. The session, serial ports and event handlers stay in place, so the object
        /// stays usable, and ConnectComplete calls it after building the OPC groups.
        /// </summary>
        public void Dispose()
        {
            ScaleProperty.Discharge = false;
            MeasuringSection.Dispose();
            StaySection.Clear();
            MeasuringSection.UpdateBarcode = 0;
            PreSumWeight = 0M;
            // If a metering write is outstanding, 0 becomes the pending value instead of being
            // written at once.
            WriteMeteringFlag(0);
        }

    }
}
