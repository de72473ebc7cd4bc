/*
 * Checks each scanned material barcode against the database and against the bucket lids reported
 * over OPC UA, then writes a bucket number and a scan-OK flag back to the machine.
 * InitLoadBarcodeScan starts four pieces: a background tank stock load into TanksRealTime, a
 * subscription that copies lid signals into TanksRealTime.TankNotify, the write group with its two
 * reset timers, and a TCP client whose received bytes become barcode strings.
 * netBarcode_DataReceived turns each barcode into a bucket number or an error code in the 90s, may
 * show an alarm and record the barcode into its bucket, then passes the result to
 * BarcodeCodeScanningWrite. Writes are asynchronous and tagged with a type number. The completion
 * callback uses that number to start the timers that later write zeros back, or to retry a failed
 * write.
 */
using Common;
using ControllerDAL;
using ControllerLib.Business.Convert;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using ControllerLib.MsgBox;
using ControllerModel;
using NetModule.Operation;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// Holds the shared state for one machine's scan check. TanksRealTime is written by the stock
    /// loader and the lid subscription and read by OpenBucketJudge. isBarcodeCodeScanning and
    /// isScanComplete gate overlapping writes and scans.
    /// </summary>
    public class FoolProofing
    {
        #region 变量
        /// <summary>
        /// Configuration read once in BarcodeScanning; only the "connstring" and "DBIP" keys are
        /// used, to build the database connection string.
        /// </summary>
        private Dictionary<string, string> systemConfig;
        /// <summary>
        /// Shared log buffer that every method replaces with a new ArrayList before adding one line
        /// and handing it to the logger.
        /// </summary>
        protected ArrayList arrLog;

        /// <summary>
        /// Source of the OPC groups "ProofingBucketsSignal" and "ScanBarcodeProofing"; its CommType
        /// picks the subscription class for lid signals.
        /// </summary>
        private Opc.Ua.Reference.Client.Device.Server MachineOpcServer;
        private IOpcuaSession MachineOpcuaSession;
        /// <summary>
        /// Write group for the scan flags. It is created in InitLoadBarcodeCodeScanning and must
        /// exist before BarcodeCodeScanningWrite runs, because that method looks up items by name
        /// in it.
        /// </summary>
        private IOpcuaGroup OpcGroupBarcodeScanning;
        /// <summary>
        /// Lid-signal subscription; kept in a field so it stays referenced while its data-change
        /// callback keeps firing.
        /// </summary>
        private IOpcuaSubscription ISubGroupBSMaterialBuckets;
        /// <summary>
        /// Data access used for tank quantities (GetTanksAndQty) and the bucket stock list
        /// (GetBucketStock).
        /// </summary>
        protected BucketStock dboBucketStock;

        //扫描旗标复位倒计时
        private System.Timers.Timer ScanBarcodeOKTimer;
        //桶号复位倒计时
        private System.Timers.Timer BucketNOTimer;

        /// <summary>
        /// 数据库
        /// </summary>
        private D_BarcodeScanning bm;

        /// <summary>
        /// File name passed to WriteReadmeLog, so all scan and write steps log to the same work
        /// log.
        /// </summary>
        private string LogName = "BarcodeScanning";
        /// <summary>
        /// True when no asynchronous write is outstanding. It is set false just before AsyncWrite
        /// and set true again in the write-complete callback or when the write throws. While it is
        /// false, new write requests are logged and discarded.
        /// </summary>
        private bool isBarcodeCodeScanning = true;
        /// <summary>
        /// False while netBarcode_DataReceived is processing a barcode; a barcode that arrives then
        /// is logged and dropped.
        /// </summary>
        private bool isScanComplete = true;//上一次扫描完成

        /// <summary>
        /// 与监控模块通讯类
        /// </summary>
        private NetServer netServer;
        /// <summary>
        /// 与监控模块通讯类
        /// </summary>
        private NetCallback netCallback;
        /// <summary>
        /// 与监控模块通讯类
        /// </summary>
        private NetTCPClient netTCPClient;
        /// <summary>
        /// Candidates returned by the database check for the last scanned barcode; replaced on
        /// every scan.
        /// </summary>
        private List<BarcodeScanningModel> BarcodeScanningModelList;
        #endregion

        #region 属性
        /// <summary>
        /// Real-time tank view. TankNotify is indexed by array position, and FoolProofingOpen
        /// decides whether scan results raise alarm dialogs.
        /// </summary>
        public TanksNotify TanksRealTime { get; set; } 

        /// <summary>
        /// Scales indexed by channel: element 0 is consulted for rows with ChannelType 1 and
        /// element 1 for ChannelType 2.
        /// </summary>
        public ScaleEx[] HostScales { get; }
        /// <summary>
        /// Stock list shared with other code; it is cleared and refilled under
        /// MachineAttribute.ListLock.
        /// </summary>
        public AsyncObservableCollection<BucketStockModel> BucketStockModels { get; }
        #endregion

        #region 构造
        /// <summary>
        /// Only stores the dependencies and creates an empty TanksNotify; nothing starts until
        /// InitLoadBarcodeScan is called. Any exception here is logged and swallowed, so the object
        /// can exist with fields left unset.
        /// </summary>
        public FoolProofing(Dictionary<string, string> systemConfig,
            Opc.Ua.Reference.Client.Device.Server MachineOpcServer,
            Opc.Ua.Reference.Client.IOpcuaSession MachineOpcuaSession,
            BucketStock dboBucketStock,
            ScaleEx[] HostScales, 
            AsyncObservableCollection<BucketStockModel> BucketStockModels)
        {
            try
            {
                TanksRealTime = new TanksNotify();
                this.systemConfig = systemConfig;
                this.MachineOpcServer = MachineOpcServer;
                this.MachineOpcuaSession = MachineOpcuaSession;
                this.dboBucketStock = dboBucketStock;
                this.HostScales = HostScales;
                this.BucketStockModels = BucketStockModels;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        #endregion


        #region 初始化
        /// <summary>
        /// Entry point that must be called once after construction. The stock load, the lid
        /// subscription and the scanner client run on background workers. The scan write group and
        /// timers are set up on the calling thread, so they exist before the scanner client starts
        /// and delivers barcodes.
        /// </summary>
        public  void InitLoadBarcodeScan()
        {
            try
            {
                // The first tank fill runs in the background and may finish after the later steps;
                // until it does, TankNotify holds no quantities.
                GetMaterialBucketsStock(true);
                InitLoadMaterialBuckets();
                // Must precede InitBarcodeScans: a barcode arriving before OpcGroupBarcodeScanning
                // exists would fail inside BarcodeCodeScanningWrite.
                InitLoadBarcodeCodeScanning();
                InitBarcodeScans();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }

        #region 材料桶数据
        /// <summary>
        /// 异步获取材料桶剩余量数据
        /// </summary>
        public void GetMaterialBucketsStock(bool isInitLoad = false)
        {
            // Reloads quantity and low-level state for every tank row on a background worker and
            // returns at once. Callers cannot wait for the result. A row that throws, for example
            // through a bad index or an unparsable Qty, ends the loop, and later rows stay
            // unchanged until the next call.
            try
            {
                using (BackgroundWorker bg = new BackgroundWorker())
                {
                    bg.DoWork += (object send, DoWorkEventArgs args) =>{
                        try
                        {
                            DataTable DtTanks = new DataTable();
                            // Rows are filtered by machine and by the number of configured scale
                            // types; each row needs the columns ChannelType, PlcBucketNo and Qty.
                            DtTanks = dboBucketStock.GetTanksAndQty(MachineAttribute.MachineID, MachineAttribute.ScaleType.Length);

                            bool LowLevels = false;
                            #region 料罐实时状态
                            foreach (DataRow dr in DtTanks.Rows)
                            {
                                // A channel counts as three-channel only when its scale exists and
                                // PORL is false. Any other ChannelType value, or a missing scale,
                                // keeps the count at one.
                                int ScaleChannelCount = 1;
                                if (System.Convert.ToInt32(dr["ChannelType"].ToString()) == 1)
                                {
                                    if (HostScales.Count() > 0)
                                    {
                                        if (!HostScales[0].ScaleProperty.PORL)
                                            ScaleChannelCount = 3;
                                    }
                                }
                                else if (System.Convert.ToInt32(dr["ChannelType"].ToString()) == 2)
                                {
                                    if (HostScales.Count() > 1)
                                    {
                                        if (!HostScales[1].ScaleProperty.PORL)
                                            ScaleChannelCount = 3;
                                    }
                                }

                                // 99 is the marker for "no slot"; with the count fixed at 1 or 3
                                // above, one of the two branches always replaces it.
                                int BucketArrayIndex = 99;
                                if (ScaleChannelCount == 1)
                                {
                                    // Single-channel buckets map to slots from 0: PlcBucketNo 1
                                    // goes to TankNotify[0], and PlcBucketNo 4 goes to slot 3.
                                    BucketArrayIndex = System.Convert.ToInt32(dr["PlcBucketNo"].ToString()) - 1;
                                }
                                else if (ScaleChannelCount == 3)
                                {
                                    // Three-channel buckets are placed from slot 12 onward:
                                    // PlcBucketNo 1 goes to slot 12, and PlcBucketNo 4 goes to
                                    // slot 15.
                                    BucketArrayIndex = System.Convert.ToInt32(dr["PlcBucketNo"].ToString()) + 11;
                                }
                                if (BucketArrayIndex < 99)
                                {
                                    if (TanksRealTime.TankNotify[BucketArrayIndex] != null)
                                    {
                                        // Parsing and reformatting normalises the quantity text,
                                        // so "12.50" is shown as "12.5".
                                        TanksRealTime.TankNotify[BucketArrayIndex].BucketStock = double.Parse(dr["Qty"].ToString()).ToString();
                                        // A tank is low when its quantity is strictly below
                                        // MachineAttribute.BucketLowGaugeValue. With a threshold
                                        // of 10, a Qty of 9.9 is low and a Qty of 10 is not.
                                        TanksRealTime.TankNotify[BucketArrayIndex].LowLevel = (MachineAttribute.BucketLowGaugeValue > double.Parse(dr["Qty"].ToString()));
                                        LowLevels = (LowLevels || TanksRealTime.TankNotify[BucketArrayIndex].LowLevel ? true : false);
                                    }
                                }
                            }
                            #endregion
                        }
                        catch(Exception e) 
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
                        }
                    };
                    bg.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => { bg.Dispose(); };
                    bg.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        #endregion


        #region 桶盖锁
        /// <summary>
        /// 桶盖订阅
        /// </summary>
        private void InitLoadMaterialBuckets()
        {
            // Creates the lid-signal subscription on a background worker. If the server is missing
            // or has no "ProofingBucketsSignal" group with items, nothing is subscribed and
            // TankNotify.BucketLock values stay at whatever they already hold.
            try
            {
                using (BackgroundWorker bg = new BackgroundWorker())
                {
                    bg.DoWork += (object send, DoWorkEventArgs args) => {
                        try
                        {
                            if (MachineOpcServer != null)
                            {
                                Group MaterialBucketsGroup = MachineOpcServer.Groups.Where(n => n.Name == "ProofingBucketsSignal").FirstOrDefault();
                                if (MaterialBucketsGroup != null && MaterialBucketsGroup.Items != null)
                                {
                                    // Both subscription classes receive the same session, items,
                                    // name and callback; only the transport class changes with the
                                    // server's CommType.
                                    if (MachineOpcServer.CommType == DiscoveryType.ZJCYPC)
                                    {
                                        ISubGroupBSMaterialBuckets = new ZJSubscription(MachineOpcuaSession, MaterialBucketsGroup.Items, "ProofingBucketsSignal"
                                           , new ReceiveEvent.DataChangeEventHandler(ProofingBucketsSignalDataChangeEventHandler));
                                    }
                                    else
                                    {
                                        ISubGroupBSMaterialBuckets = new OpcuaSubscription(MachineOpcuaSession, MaterialBucketsGroup.Items, "ProofingBucketsSignal"
                                            , new ReceiveEvent.DataChangeEventHandler(ProofingBucketsSignalDataChangeEventHandler));
                                    }

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
                        }
                    };
                    bg.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => { bg.Dispose(); };
                    bg.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// 桶盖信号，回调
        /// </summary> 
        /// <param name="values"></param>
        /// <param name="requestHandle"></param>
        private void ProofingBucketsSignalDataChangeEventHandler(Item[] values, object requestHandle)
        {
            // Copies each lid signal into TankNotify.BucketLock. ClientHandle is treated as a
            // 1-based slot number, so handle 1 updates TankNotify[0]. Items whose ResultID is
            // false or whose status is not "good" (compared in lower case) are skipped. A value
            // that is not a bool, or a handle outside the array, throws, and the remaining items
            // in that batch are not applied.
            try
            {
                if (values != null)
                {
                    foreach (var value in values)
                    {
                        if (value.ResultID && value.StatusCode.ToLower() == "good")
                        {
                            if (TanksRealTime.TankNotify[value.ClientHandle - 1] != null)
                            {
                                TanksRealTime.TankNotify[value.ClientHandle - 1].BucketLock = (bool)value.Value;
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }
        #endregion


        #region 扫描信号
        /// <summary>
        /// 加载PLC 扫描入桶信号
        /// </summary>
        private void InitLoadBarcodeCodeScanning()
        {
            // Sets up the write path for scan results. The group is created from the server's
            // "ScanBarcodeProofing" definition. Its AsyncWrite completion is routed to
            // OpcGroupBarcodeScanning_AsyncWriteComplete, which reads back the type number given
            // to each write.
            try
            {
                Group MaterialBucketsGroup = MachineOpcServer.Groups.Where(n => n.Name == "ScanBarcodeProofing").FirstOrDefault();
                OpcGroupBarcodeScanning = MachineOpcuaSession.CreateGroup(MaterialBucketsGroup);
                OpcGroupBarcodeScanning.AsyncWriteComplete += new ReceiveEvent.AsyncWriteCompleteEventHandler(OpcGroupBarcodeScanning_AsyncWriteComplete);

                //扫描桶号复位倒计时8000
                BucketNOTimer = new System.Timers.Timer();
                // Both timers start disabled; only the write-complete callback starts them,
                // through the two countdown methods.
                BucketNOTimer.Enabled = false;
                // 8000 ms after a successful bucket-number write, BucketNOTimer_Elapsed writes
                // BucketNo 0.
                BucketNOTimer.Interval = 8000;
                BucketNOTimer.Elapsed += new System.Timers.ElapsedEventHandler(BucketNOTimer_Elapsed);
                //扫描完成复位倒计时2000
                ScanBarcodeOKTimer = new System.Timers.Timer();
                ScanBarcodeOKTimer.Enabled = false;
                // 2000 ms after a successful combined write, ScanBarcodeOKTimer_Elapsed writes
                // BarcodeScanningOK 0, so the flag drops well before the bucket number does.
                ScanBarcodeOKTimer.Interval = 2000;
                ScanBarcodeOKTimer.Elapsed += new System.Timers.ElapsedEventHandler(ScanBarcodeOKTimer_Elapsed);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// Called only from the write-complete callback, after a successful write that included
        /// BarcodeScanningOK (type 0 or 10 and above).
        /// </summary>
        void ScanBarcodeOKCountdown()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫描旗标复位倒计时开始 Scan");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                // Close, Stop and Start run in this order on each call; the Elapsed handler then
                // resets the flag.
                ScanBarcodeOKTimer.Close();
                ScanBarcodeOKTimer.Stop();
                ScanBarcodeOKTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        /// <summary>
        /// 扫码完成复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanBarcodeOKTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stops the timer first so the reset is requested once per countdown, then asks for
            // BarcodeScanningOK = 0. That single-key write carries type 2, so a failed reset is
            // retried from the completion callback.
            try
            {
                ScanBarcodeOKTimer.Close();
                ScanBarcodeOKTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add("扫描旗标复位倒计时结束 Scan 复位==================================");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                Dictionary<string, int> dic = new Dictionary<string, int>();
                dic.Add("BarcodeScanningOK", 0);
                BarcodeCodeScanningWrite(dic);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// Called after a successful write of a non-zero bucket number, alone (type 3) or together
        /// with the flag (type 0 or 10 and above).
        /// </summary>
        void BucketNOTimerCountdown()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫描桶号复位倒计时开始 Bucket");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                BucketNOTimer.Close();
                BucketNOTimer.Stop();
                BucketNOTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        /// <summary>
        /// 桶号复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BucketNOTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Requests BucketNo = 0 as a single-key write of type 1; a failure of that write
            // triggers another BucketNo 0 request from the completion callback.
            try
            {
                BucketNOTimer.Close();
                BucketNOTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add("扫描桶号倒计时结束 Bucket 复位==================================");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                Dictionary<string, int> dic = new Dictionary<string, int>();
                dic.Add("BucketNo", 0);
                BarcodeCodeScanningWrite(dic);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        /// <summary>
        /// 写入信号
        /// </summary>
        /// <param name="dicValue"></param>
        private void BarcodeCodeScanningWrite(Dictionary<string, int> dicValue)
        {
            // Turns the name-to-value map into group items and starts one AsyncWrite on a task, so
            // the caller is not blocked. The map holds "BarcodeScanningOK", "BucketNo" or both. A
            // type number is passed as the request handle and comes back to the completion
            // callback, which picks the follow-up from it.
            try
            {
                // A write is still outstanding, so this request is discarded rather than queued.
                // The timers and retries that would have followed it do not happen.
                if (!isBarcodeCodeScanning)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入扫描旗标过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    return;
                }

                Task task = new Task(() => {
                    try
                    {
                        // The array is sized from the map; a key with no same-named item in the
                        // group leaves its slot null.
                        Item[] items = new Item[dicValue.Count];
                        for (int i = 0; i < dicValue.Keys.Count; i++)
                        {
                            // The item is taken from the group itself and its Value is set in
                            // place, so the group's item carries the last value written.
                            foreach (Item it in OpcGroupBarcodeScanning.Items)
                            {
                                if (dicValue.Keys.ElementAt(i) == it.Name.ToString())
                                {
                                    items[i] = new Item();
                                    items[i] = it;
                                    // The flag item takes a bool, so the integer 1 becomes true
                                    // and any other value becomes false; BucketNo is written as
                                    // the integer itself.
                                    if (dicValue.Keys.ElementAt(i) == "BarcodeScanningOK")
                                    {
                                        if (dicValue.Values.ElementAt(i) == 1)
                                            items[i].Value = true;
                                        else
                                            items[i].Value = false;
                                    }
                                    else
                                    {
                                        items[i].Value = dicValue.Values.ElementAt(i);
                                    }
                                    break;
                                }
                            }
                        }

                        // Builds the log text and the type number that the completion callback
                        // switches on.
                        string ShowStr = "";
                        int iType = 0;
                        // Combined write: the type is BucketNo + 10, so the bucket can be
                        // recovered on failure. Writing flag 1 with bucket 7 gives type 17, and a
                        // retry writes bucket 17 - 10 = 7 again. Without BucketNo the type is 0.
                        if (dicValue.Count > 1)
                        {
                            ShowStr = "Scan Bucket";
                            if (dicValue.ContainsKey("BucketNo"))
                            {
                                iType = dicValue["BucketNo"] + 10;
                            }
                            else
                            {
                                iType = 0;
                            }
                        }
                        else
                        {
                            // Single BucketNo write: a non-zero bucket is type 3, and the reset to
                            // 0 is type 1.
                            if (dicValue.ContainsKey("BucketNo"))
                            {
                                if (dicValue["BucketNo"] > 0)
                                {
                                    ShowStr = "Bucket：" + dicValue["BucketNo"];
                                    iType = 3;
                                }
                                else
                                {
                                    ShowStr = "Bucket 0";
                                    iType = 1;
                                }
                            }
                            else if (dicValue.ContainsKey("BarcodeScanningOK"))
                            {
                                // Single flag write, used by the timer reset, is type 2.
                                ShowStr = "Scan";
                                iType = 2;
                            }
                        }


                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("开始写入扫描旗标{0}", ShowStr));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                        // Closes the write gate before the call; only the completion callback or
                        // an exception opens it again. If the completion never arrives, every
                        // later write is dropped.
                        isBarcodeCodeScanning = false;
                        // The type number travels as the request handle and is parsed back with
                        // int.TryParse in the callback.
                        OpcGroupBarcodeScanning.AsyncWrite(items, iType);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("写入扫描旗标{0}结束", ShowStr));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    }
                    catch (Exception e)
                    {
                        // A failure while building items or starting the write reopens the gate so
                        // later requests are not blocked.
                        isBarcodeCodeScanning = true;
                        Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                isBarcodeCodeScanning = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// 写入结果回调
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroupBarcodeScanning_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Runs when the machine acknowledges a write. It reopens the write gate first, so the
            // follow-up writes it issues are accepted. Success means a non-null result set with no
            // ResultID false. An unparsable handle leaves the type at 0, which takes the
            // combined-write branches.
            try
            {
                isBarcodeCodeScanning = true;
                int iType = 0;
                int.TryParse(requestHandle.ToString(), out iType);

                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入扫描旗标成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                    // Type 1: the bucket number reset to 0 is done; nothing further is scheduled.
                    if (iType == 1)
                    {
                        //扫描桶号复位倒计时
                        arrLog = new ArrayList();
                        arrLog.Add("桶号复位成功  Bucket");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    }
                    else if (iType == 2)
                    {
                        //扫描完成复位倒计时
                        arrLog = new ArrayList();
                        arrLog.Add("扫描完成旗标复位成功 Scan");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    }
                    else if (iType == 3)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("桶号写入成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                        // Type 3: a bucket number was written without the flag, as for a rejected
                        // or lid-matched scan, so only the bucket reset countdown starts.
                        BucketNOTimerCountdown();
                    }
                    else 
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("扫描成功，写入桶号和扫描完成旗标成功 Scan Bucket");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                        // Type 0 or 10 and above: flag and bucket were written together, so both
                        // resets are scheduled, the flag after 2000 ms and the bucket after 8000
                        // ms.
                        ScanBarcodeOKCountdown();
                        BucketNOTimerCountdown();
                    }


                }
                else//失败操作
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入扫描旗标失败");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    // Failed resets (types 1 and 2) are requested again. Because each retry uses
                    // the same type, a write that keeps failing keeps being reissued.
                    if (iType == 1)
                    {
                        Dictionary<string, int> dic = new Dictionary<string, int>();
                        dic.Add("BucketNo", 0);
                        BarcodeCodeScanningWrite(dic);
                    }
                    else if (iType == 2)
                    {
                        Dictionary<string, int> dic = new Dictionary<string, int>();
                        dic.Add("BarcodeScanningOK", 0);
                        BarcodeCodeScanningWrite(dic);
                    }
                    else if (iType == 3)
                    {
                        // A failed type 3 bucket write is only logged and not retried.
                        arrLog = new ArrayList();
                        arrLog.Add("桶号写入失败");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    }
                    else
                    {
                        // A failed combined write is reissued with the flag set and the bucket
                        // recovered from the type. Type 17 resends bucket 7.
                        Dictionary<string, int> dic = new Dictionary<string, int>();
                        dic.Add("BarcodeScanningOK", 1);
                        dic.Add("BucketNo", iType - 10);
                        BarcodeCodeScanningWrite(dic);
                    }

                }
            }
            catch (Exception ex)
            {
                isBarcodeCodeScanning = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        #endregion


        #region 扫描助手
        /// <summary>
        /// 启动扫描助手
        /// </summary>
        private void InitBarcodeScans()
        {
            // Starts the scanner connection on a background worker; BarcodeScanning returns after
            // subscribing, and barcodes then arrive through NetTCPClient_NetComplete.
            try
            {
                using (BackgroundWorker bg = new BackgroundWorker())
                {
                    bg.DoWork += (object send, DoWorkEventArgs args) => {
                        try
                        { 
                            BarcodeScanning();
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
                        }
                    };
                    bg.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => { bg.Dispose(); };
                    bg.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// Runs after a barcode has been stored into a bucket. It refreshes the stock list
        /// synchronously and starts a background tank quantity reload; the arguments are not used.
        /// </summary>
        private void BarcodeScanning_AddBarcodeComplete(string ChannelType, string BucketNO, object obj)
        {
            try
            {
                UpdateBucketStockList();
                GetMaterialBucketsStock(false);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }
        #endregion


        #region 机台 1
        /// <summary>
        /// 扫描结束后，通知PLC写入桶信息
        /// </summary>
        /// <param name="BucketNO"></param>
        /// <param name="obj"></param>
        private void BarcodeScanning_ScanBarcodeComplete(int BucketNO, object obj)
        {
            // Adapts the boxed CanWrite value from netBarcode_DataReceived. A null obj keeps
            // ScanOK true, and a boxed bool turns into "True" or "False", which bool.TryParse
            // reads back.
            try
            {
                bool ScanOK = true;
                if (obj != null)
                {
                    bool IsConvert = true;
                    IsConvert = bool.TryParse(obj.ToString(), out ScanOK);
                }

                ArrayList arrLog = new ArrayList();
                arrLog.Add(string.Format("机台1->桶号{0},扫描完成信号{1}", BucketNO, ScanOK));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                 
                // BucketNO here is either a bucket number or an error code in the 90s, already
                // reduced below 100 by the caller.
                MScanBarcodeComplete(BucketNO, ScanOK);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }
        /// <summary>
        /// Public so the result can also be written without a barcode scan. With ScanOK true the
        /// map holds the flag 1 and the bucket, giving a combined write of type BucketNO + 10. With
        /// ScanOK false only BucketNo is written, as type 3 when non-zero and type 1 when 0. A
        /// rejected barcode with code 91 therefore sends BucketNo 91 with no flag.
        /// </summary>
        public void MScanBarcodeComplete(int BucketNO, bool ScanOK)
        {
            try
            {
                Dictionary<string, int> dic = new Dictionary<string, int>();
                if (ScanOK)
                {
                    dic.Add("BarcodeScanningOK", 1);
                }
                dic.Add("BucketNo", BucketNO);

                arrLog = new ArrayList();
                arrLog.Add(string.Format(" 扫描完成写入旗标和桶号{0},扫描完成旗标{1}============================================================", BucketNO, ScanOK));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                BarcodeCodeScanningWrite(dic);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// 库存实时更新(扫码成功，新增条码，定时刷新)
        /// </summary>
        public void UpdateBucketStockList()
        {
            // Rebuilds BucketStockModels from the database. The lock is held while the list is
            // cleared and refilled, so other code locking MachineAttribute.ListLock sees the whole
            // list and never one half-built. Errors go to the print log type, not the operate log.
            try
            {
                DataTable DtTanks = dboBucketStock.GetBucketStock();
                lock (MachineAttribute.ListLock)
                {
                    BucketStockModels.Clear();
                    if (DtTanks.Rows.Count > 0)
                    {
                        foreach (DataRow dr in DtTanks.Rows)
                        {
                            // Null checks give "" or "0" for missing values; PartName fills
                            // MaterialName and Qty2 is parsed and reformatted like the tank
                            // quantities.
                            BucketStockModel vBucketStockModel = new BucketStockModel
                            {
                                AreaNo = dr["AreaNo"] != null ? dr["AreaNo"].ToString() : ""
                                , BucketNo = dr["BucketNo"] != null ? dr["BucketNo"].ToString() : ""
                                , MaterialNo = dr["MaterialNo"] != null ? dr["MaterialNo"].ToString() : ""
                                , MaterialName = dr["PartName"] != null ? dr["PartName"].ToString() : ""
                                , MaterialStock = double.Parse(dr["Qty2"] != null ? dr["Qty2"].ToString() : "0").ToString()
                            };
                            BucketStockModels.Add(vBucketStockModel);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.jktRMPrintLog);
            }
        }

        #region 校验桶号
        /// <summary>
        /// 通讯模块监控条码扫描器消息事件处理
        /// </summary>
        public void BarcodeScanning()
        {
            // Builds the database helper and the scanner TCP client. When both config keys exist,
            // the connection string is the "connstring" template filled with DBIP and 15;
            // otherwise the helper's default constructor is used. The client reports its
            // connection through NetTCPClient_NetConnect and the received data through
            // NetTCPClient_NetComplete.
            try
            {
                if (systemConfig.ContainsKey("connstring") && systemConfig.ContainsKey("DBIP"))
                {
                    bm = new D_BarcodeScanning(string.Format(systemConfig["connstring"], systemConfig["DBIP"], 15));
                }
                else
                {
                    bm = new D_BarcodeScanning();
                }
                netServer = new NetServer();
                netServer.RemoteIP = MachineAttribute.RemoteIP;
                netServer.RemotePort = MachineAttribute.RemotePort;
                netCallback = new NetCallback();
                ////网口模块
                netTCPClient = new NetTCPClient(netServer);
                netTCPClient.NetConnect += NetTCPClient_NetConnect;
                netTCPClient.NetComplete += NetTCPClient_NetComplete;
                // Starts the client; connection results come back through NetConnect.
                netTCPClient.GetRealTimeSignal();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// obj is cast to bool for both the log and the check, so a non-bool value throws here,
        /// outside any try.
        /// </summary>
        private void NetTCPClient_NetConnect(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add(string.Format("RS232toNet模块连接状态：{0}", (bool)obj));
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
            // Reading starts only on a successful connection, on its own task so the connection
            // callback returns at once.
            if ((bool)obj)
            {
                Task task = new Task(() => {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("TcpRead Start");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                        netTCPClient.TcpRead(netCallback);
                    }
                    catch (Exception ex)
                    { Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog); }
                } );
                task.Start();
            }
        }

        /// <summary>
        /// Converts a received byte block into barcode text. The bytes go through Common.Function's
        /// byteToHexString and then ConvertASCIIToString, carriage returns are removed, and the
        /// string is handled as one barcode. An empty or partial block is passed on as it is.
        /// </summary>
        private void NetTCPClient_NetComplete(object sender, NetCallback netCallback, byte[] data)
        {
            try
            {
                string hexStr = Common.Function.GetIns().byteToHexString(data, data.Length);
                hexStr = Common.Function.GetIns().ConvertASCIIToString(hexStr);
                hexStr = hexStr.Replace("\r", "");

                netBarcode_DataReceived(null, hexStr);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// 条码扫描器消息事件处理，通知PLC写入扫描开始信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public void netBarcode_DataReceived(object sender, string data)
        {
            // Handles one barcode from start to end: checks the lids, asks the database to
            // validate the barcode, chooses a result code, may alarm, may store the barcode into
            // its bucket, and writes the result to the machine.
            try
            {
                try
                {
                    BarcodeScanningModelList = new List<BarcodeScanningModel>();

                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("扫描条码：{0}", data));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);

                    if (!isScanComplete)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("正在扫描验证中...{0}", data));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                        return;
                    }
                    // Closes the scan gate for the duration of this barcode.
                    isScanComplete = false;
                    int ChannelType = 0;
                    int BucketNo = 0;
                    // With lid checking off, BucketNo stays 0 and the barcode is judged only by
                    // the database result. With it on, BucketNo becomes the single open lid's
                    // bucket, 0 for none, or 100 for several.
                    if(MachineAttribute.BucketLock)
                        OpenBucketJudge(ref ChannelType, ref BucketNo);

                    int ErrorNo = 0;
                    // ErrorNo is set by the data layer; the list holds the buckets this barcode
                    // may go into, each with ChannelType, BucketNo and BucketNo2.
                    BarcodeScanningModelList = IsValidBarcode(data, ref ErrorNo);

                    #region 1.检查异常错误条码
                    bool CanWrite = false;
                    // No lid open, or lid checking off: the first candidate's bucket becomes the
                    // code. The write goes ahead with the flag set only when that code is below
                    // 90. If the database returns bucket 7, ErrorNo becomes 7 and CanWrite is
                    // true.
                    if (BucketNo == 0)
                    {
                        if (BarcodeScanningModelList.Count > 0)
                        {
                            ErrorNo = BarcodeScanningModelList.FirstOrDefault().BucketNo;
                            ChannelType = BarcodeScanningModelList.FirstOrDefault().ChannelType;
                        }

                        // Codes 90 and above are rejections; 91 to 94 are logged with their own
                        // text, and others are not logged here.
                        CanWrite = ErrorNo<90;
                        if (!CanWrite)
                        { 
                            switch (ErrorNo)
                            {
                                case 91:
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("91-无效条码");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                                    }
                                    break;
                                case 92:
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("92-无对应桶号或无对应管道号");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                                    }
                                    break;
                                case 93:
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("93-条码重复");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                                    }
                                    break;
                                case 94:
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("94-条码过期");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                                    }
                                    break;
                            }
                        }
                    }
                    else if (BucketNo == 100)
                    {
                        // Several lids are open, so the barcode is rejected with code 96 and no
                        // database candidate is used.
                        ErrorNo = 96;
                        arrLog = new ArrayList();
                        arrLog.Add("96-多个桶盖被打开");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                    }
                    else
                    {
                        // Exactly one lid is open: the barcode is accepted only if a candidate has
                        // that lid's channel type and bucket number.
                        BarcodeScanningModel barcodeScanningModel = BarcodeScanningModelList.Where(w => w.ChannelType == ChannelType && w.BucketNo == BucketNo).FirstOrDefault();
                        if (barcodeScanningModel != null)
                        {
                            // Code 100 + bucket marks a lid match. Bucket 5 gives 105, which shows
                            // alarm 100 and is written as bucket 5. CanWrite stays false, so the
                            // flag is not set for this path.
                            ErrorNo = 100 + BucketNo;
                            CanWrite = false;
                            // Stores the barcode under the candidate's BucketNo2 text, not the
                            // numeric bucket, on a background worker.
                            AddBarcodeToBucket(data, barcodeScanningModel.BucketNo2);
                        }
                        else
                        {
                            // No candidate matches the open lid. Database codes 91 to 94 are kept,
                            // and anything else, including a valid bucket such as 7, becomes 95.
                            if (ErrorNo <= 90 || ErrorNo >= 95)
                            {
                                ErrorNo = 95;
                                arrLog = new ArrayList();
                                arrLog.Add("95-原料与打开的桶号不匹配");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                            }
                        }
                    }

                    // Alarms are shown only when fool-proofing is switched on. Any code above 100
                    // is shown as the single lid-match dialog 100, and codes below 90 show
                    // nothing.
                    if (TanksRealTime.FoolProofingOpen)
                        ShowALARM(ErrorNo>100? 100: ErrorNo, data);
                    // Removes the 100 offset so the machine receives the plain bucket number, so
                    // 105 is written as 5.
                    ErrorNo = ErrorNo<100? ErrorNo : ErrorNo-100;
                    #endregion

                    BarcodeScanning_ScanBarcodeComplete(ErrorNo, (object)CanWrite);
                    isScanComplete = true;
                }
                catch (Exception ex)
                {
                    isScanComplete = true;
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
                }
            }
            finally
            {
                isScanComplete = true;
            }
        }

        /// <summary>
        /// 判断打开的桶盖
        /// </summary>
        /// <param name="ChannelType"></param>
        /// <param name="BucketNo"></param>
        private void OpenBucketJudge(ref int ChannelType, ref int BucketNo)
        {
            // Counts the tanks whose BucketLock is true. One such tank returns its channel type
            // and bucket number, none returns 0 and 0, and two or more return 100 and 100. If the
            // scan throws, the ref values keep what the caller passed in, which is 0 for both.
            try
            {
                int OpenNum = 0;
                int ChannelType2 = 0;
                int BucketNo2 = 0;

                foreach (var buckets in TanksRealTime.TankNotify)
                {
                    if (buckets.BucketLock)
                    {
                        OpenNum++;
                        ChannelType2 = buckets.ChannelType;
                        // With several locked tanks these end up holding the last one seen, but
                        // that value is replaced by 100 below.
                        BucketNo2 = buckets.BucketNo;
                    }
                }

                if (OpenNum == 1)
                {
                    ChannelType = ChannelType2;
                    BucketNo = BucketNo2;
                }
                else if (OpenNum == 0)
                {
                    ChannelType = 0;
                    BucketNo = 0;

                }
                else
                {
                    ChannelType = 100;
                    BucketNo = 100;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }

        /// <summary>
        /// 防呆告警
        /// </summary>
        /// <param name="AlarmCode"></param>
        /// <param name="data"></param>
        private void ShowALARM(int AlarmCode, string data)
        {
            // Shows an alarm for codes 90 and above and records it. The work runs on a background
            // worker that waits on the UI thread while the modal dialog is open. The alarm log
            // entry is written only after the dialog closes.
            try
            {
                if(AlarmCode<90)
                    return;
                using (BackgroundWorker bg = new BackgroundWorker())
                {
                    bg.DoWork += (object send, DoWorkEventArgs args) => {
                        try
                        {
                            // The alarm record carries the barcode as its note, group "40", and
                            // the numeric code as text.
                            SysAlarmModel am = new SysAlarmModel();
                            am.AlarmNote = data;
                            am.AlarmGroup = "40";
                            am.AlarmCode = AlarmCode.ToString();

                            // Dispatcher.Invoke runs the dialog on the UI thread and returns only
                            // when the switch finishes, so AlarmMsg is set before the record is
                            // saved below.
                            Application.Current.Dispatcher.Invoke(new Action(() => {
                                try
                                {
                                    switch (AlarmCode)
                                    {
                                        // Codes 91 to 96 each show a message from the resource
                                        // dictionary and store that resource key as AlarmMsg;
                                        // codes without a case, such as 90 or 97, show no dialog.
                                        case 91:
                                            new WMsgBox("ALARM", "91: " + Application.Current.FindResource("A080").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A080";
                                            break;

                                        case 92:
                                            new WMsgBox("ALARM", "92: " + Application.Current.FindResource("A081").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A081";
                                            break;

                                        case 93:
                                            new WMsgBox("ALARM", "93: " + Application.Current.FindResource("A082").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A082";
                                            break;

                                        case 94:
                                            new WMsgBox("ALARM", "94: " + Application.Current.FindResource("A083").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A083";
                                            break;

                                        case 95:
                                            new WMsgBox("ALARM", "95: " + Application.Current.FindResource("A084").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A084";
                                            break;

                                        case 96:
                                            new WMsgBox("ALARM", "96: " + Application.Current.FindResource("A605").ToString(), true).ShowDialog();
                                            am.AlarmMsg = "A605";
                                            break;

                                        // A lid match shows the barcode itself under resource A599
                                        // and sets no AlarmMsg; it is not saved as an alarm
                                        // because of the check below.
                                        case 100:
                                            new WMsgBox(Application.Current.FindResource("A599").ToString(), data).ShowDialog();
                                            break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
                                }
                            }));

                            // Only rejection codes from 90 to 99 reach the alarm log.
                            if(AlarmCode<100)
                                bm.AddAlarmLog(am);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
                        }
                    };
                    bg.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => { bg.Dispose(); };
                    bg.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.OperateLog);
            }
        }


        /// <summary>
        /// 判断条码是否原料条码
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<BarcodeScanningModel> IsValidBarcode(string data, ref int ErrorNo)
        {
            // Wraps the data layer check. Any exception there yields an empty list, and ErrorNo
            // keeps whatever the call had set before failing, or its incoming 0.
            List<BarcodeScanningModel> barcodeScanningModels = new List<BarcodeScanningModel>();
            try
            {
                // Validation depends on the machine, its scale types, the barcode checking mode
                // and whether materials need an expiry date, all read from MachineAttribute at
                // scan time.
                barcodeScanningModels = bm.IsValidBarcode(data, ref ErrorNo, MachineAttribute.MachineID, MachineAttribute.ScaleType, MachineAttribute.BarcodeCheckingType, MachineAttribute.MaterialNeedExpDate);
            }
            catch (Exception ex)
            {
                barcodeScanningModels = new List<BarcodeScanningModel>();
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OperateLog);
            }
            return barcodeScanningModels;
        }

        /// <summary>
        /// 条码入料桶
        /// </summary>
        /// <param name="data"></param>
        private void AddBarcodeToBucket(string data, string BucketNo)
        {
            // Stores the barcode into a bucket on a background worker. On success it refreshes the
            // stock list and tank quantities through BarcodeScanning_AddBarcodeComplete. The scan
            // result has already been written by then, because netBarcode_DataReceived does not
            // wait for this.
            try
            {
                using (BackgroundWorker bg = new BackgroundWorker())
                {
                    bg.DoWork += (object send, DoWorkEventArgs args) => {
                        try
                        {
                            MaterialBarcodeModel mbm = new MaterialBarcodeModel();
                            mbm.Barcode = data;
                            // op1 receives the current user name, or "" when none is set.
                            mbm.op1 = MachineAttribute.UserName != null ? MachineAttribute.UserName : "";
                            mbm.BucketNo = BucketNo.ToString();
                            bm.AddBarcodeToBucket(mbm, MachineAttribute.MachineID);
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("条码{0} 入桶", data));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                        }
                        catch(Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.jktRMPrintLog); 
                            // Rethrowing sets args.Error, which stops the completion handler from
                            // refreshing stock or logging success for a failed insert.
                            throw;
                        }
                    };
                    bg.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => {
                        if (args.Error == null)
                        {
                            // The channel argument is passed empty; the refresh it triggers does
                            // not use its arguments.
                            BarcodeScanning_AddBarcodeComplete("", BucketNo, null);
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format(" 料桶{0}入料成功", BucketNo));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Work, LogName);
                        }
                        bg.Dispose(); 
                    };
                    bg.RunWorkerAsync();
                }

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.jktRMPrintLog);
            }
        }
        #endregion

        #endregion
        #endregion

    }
}
