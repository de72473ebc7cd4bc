/*
 * Runs the shared-pipeline steps for one scale over OPC UA. When the PLC raises its ask handshake,
 * the PC answers with receive ON, reads the bucket number the PLC asks about and matches it to a
 * formula line. It then claims the pipeline channel through ScaleChannelController in a background
 * polling call. From the claim result it writes an occupancy flag of 1 or 0, and a successful
 * write leads the handshake through request OFF and receive OFF. Two gate flags allow one read and
 * one flag write in flight at a time. A countdown retries each operation when it does not
 * complete, and two loop flags stop the polling.
 */
using ControllerLib.Business.Model;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Handshake;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// Adds these steps to ScalePCEx. OpcuaSession, OpcServer, ScaleProperty, MeasuringSection,
    /// arrLog and PLCRequestHandshakeScaleAsk come from the base class.
    /// </summary>
    public class ScaleSharedPipeline : ScalePCEx, IDisposable
    {
        /// <summary>
        /// BucektJudgment reads AreaOk before any bucket is matched. AskBucketCompleteCallback
        /// reads Auto when deciding the result.
        /// </summary>
        protected Component.SystemState SystemState { get; }

        /// <summary>
        /// Holds the channel bucket status for each scale, keyed by (int)ScaleProperty.ScaleType.
        /// This class reads, sets and clears only its own key.
        /// </summary>
        protected ScaleChannel ScaleChannelController { get; }

        /// <summary>
        /// True while no bucket-number read is pending. GetAskPLCBucketNo sets it false, and the
        /// read-complete or timeout handler sets it back, so a trigger that arrives during a read
        /// is logged and dropped.
        /// </summary>
        protected bool isScaleAskPLCBucket = true;
        private IOpcuaGroup OpcuaGroupScaleAskPLCBucket;
        private Dountdown DountdownScaleAskPLCBucket;
        /// <summary>
        /// Loop conditions for the two polling stages in AskBucket. The completion callback and
        /// ResetDispose set them false, which ends any loop still running on another thread.
        /// </summary>
        private bool IsBucektJudgment = false;
        private bool IsBucektReturnJudgment = false;

        /// <summary>
        /// Gate for the occupancy flag write, working like isScaleAskPLCBucket. PLCBucketStart
        /// discards a call made while a write is pending; it does not queue the value.
        /// </summary>
        private bool isPLCBucketFlag = true;
        private IOpcuaGroup OpcuaGroupPLCBucketFlag;
        private Dountdown DountdownPLCBucketFlag;

        /// <summary>
        /// The base constructor runs first with the work order, configuration, scale attributes and
        /// OPC settings, and only then are the two collaborators stored.
        /// </summary>
        public ScaleSharedPipeline(WorkOrderModel CurrentWorkOrder, System.Collections.Generic.Dictionary<string, string> systemConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OPCConfig, Opc.Ua.Reference.Client.Device.Server OpcServer, Component.SystemState SystemState, ScaleChannel ScaleChannelController)
            : base(CurrentWorkOrder, systemConfig, ScaleProperty, OPCConfig, OpcServer)
        {
            try
            {
                this.SystemState = SystemState;
                this.ScaleChannelController = ScaleChannelController;
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// Sets up the handshake, the bucket-number read group and the flag write group before the
        /// base handling runs. Each setup step logs its own failure, and the base call runs even
        /// when setup here failed.
        /// </summary>
        protected override void OpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                InitLoadHandshakeScaleAsk();
                InitLoadAskPLCBucketNo();
                InitLoadSharedPipelineFlag();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }

            base.OpcuaSession_ConnectComplete(Status);
        }

        /// <summary>
        /// Before metering a formula line, releases this scale's channel claim when the channel
        /// recorded for the scale differs from the line's BucketChannel. For example, a recorded
        /// channel 3 against a line on 5 is cleared, while 5 against 5 is kept.
        /// </summary>
        protected override void ConduitMeasuring(FormulaDetailModel formulaDetailModel)
        {
            try
            {
                var res = ScaleChannelController.GetScaleBucketStatus((int)ScaleProperty.ScaleType, out var ChannelBucketNo);
                if (ChannelBucketNo != formulaDetailModel.BucketChannel)
                {
                    ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
                }
            }
            catch (Exception e)
            {
                Common.Log.GetIns().WriteErrorLog(e, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 初始化PLC-询问交握点位
        /// </summary>
        private void InitLoadHandshakeScaleAsk()
        {
            try
            {
                // CommType 0 selects ZJPLCRepuestHandshake and any other value selects
                // PLCRepuestHandshake. Both are bound to the server group named SharedPipelineAsk.
                if (OpcServer.CommType == 0)
                {
                    // 西门子PLC
                    PLCRequestHandshakeScaleAsk = new ZJPLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "SharedPipelineAsk").FirstOrDefault());
                }
                else
                {
                    // ABPLC
                    PLCRequestHandshakeScaleAsk = new PLCRepuestHandshake(OpcuaSession, OpcServer.Groups.Where(n => n.Name == "SharedPipelineAsk").FirstOrDefault());
                }

                // 交握-顺序流程 PLC数据上传
                PLCRequestHandshakeScaleAsk.DeviceActionComplete += PLCRequestHandshakeScaleAsk_DeviceActionComplete;
                // The events fire in this order: DeviceActionComplete, ReceiveONComplete (which
                // starts the bucket read), then later RequestOFFComplete and ReceiveOFFComplete,
                // which ends the cycle.
                PLCRequestHandshakeScaleAsk.ReceiveONComplete += PLCRequestHandshakeScaleAsk_ReceiveONComplete;
                PLCRequestHandshakeScaleAsk.RequestOFFComplete += PLCRequestHandshakeScaleAsk_RequestOFFComplete;
                PLCRequestHandshakeScaleAsk.ReceiveOFFComplete += PLCRequestHandshakeScaleAsk_ReceiveOFFComplete;
            }
            catch (Exception e)
            {
                Common.Log.GetIns().WriteErrorLog(e, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 监控到PLC询问上传数据同时ON
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeScaleAsk_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // Reached when the PLC's ask bits are both ON. The only action is to answer the PLC,
            // after two log entries.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 询问上传交握点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 询问上传 TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                // Writes the PC receive bit ON. ReceiveONComplete continues the cycle once that
                // write succeeds.
                PLCRequestHandshakeScaleAsk.ReceiveCompleteON();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 写入PC 询问上传 TRUE 成功
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeScaleAsk_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 True 成功Shared");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString());

                // The bucket number is read only after the receive-ON write is confirmed, so the
                // PLC has seen the PC take the request first.
                GetAskPLCBucketNo();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 获取PLC 数据上传 Requst OFF
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeScaleAsk_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                // Follows the PLC dropping its request by writing the PC receive bit OFF. This
                // point is reached after the flag write handler calls GetRequestOFF.
                PLCRequestHandshakeScaleAsk.ReceiveCompleteOFF();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 写入PC 询问上传 FALSE 成功
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeScaleAsk_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                // Last step of one handshake cycle. Only a log entry is written, and the next
                // cycle starts with DeviceActionComplete.
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 初始化PC询问PLC桶号
        /// </summary>
        private void InitLoadAskPLCBucketNo()
        {
            try
            {
                // Binds the read group to the server group named AskPLCBucketNo. Its
                // AsyncReadComplete handler takes the result and stops the countdown.
                OpcuaGroupScaleAskPLCBucket = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "AskPLCBucketNo").FirstOrDefault());
                OpcuaGroupScaleAskPLCBucket.AsyncReadComplete += OpcuaGroupScaleAskPLCBucket_AsyncReadComplete;

                // Started before each read. When it is not stopped in time it raises
                // TimeElapsedComplete, and that handler reopens the gate and reads again.
                DountdownScaleAskPLCBucket = new Dountdown(5);
                DountdownScaleAskPLCBucket.TimeElapsedComplete += DountdownScaleAskPLCBucket_TimeElapsedComplete;
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 读取询问桶号
        /// </summary>
        private void GetAskPLCBucketNo()
        {
            try
            {
                // Drops a call while a read is pending. The gate is set false here on the calling
                // thread, before the task starts, so a second caller arriving in between is
                // dropped as well.
                if (isScaleAskPLCBucket == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取询问PLC桶号过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    return;
                }
                isScaleAskPLCBucket = false;

                // The read is issued on a new task so the handshake event returns at once. The
                // countdown starts before AsyncRead, so a read that never reports back still ends
                // in a retry.
                Task Task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始读取询问PLC桶号");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                        isScaleAskPLCBucket = false;
                        DountdownScaleAskPLCBucket.Start();

                        // Reads every item in the group with request handle 0. The result arrives
                        // through OpcuaGroupScaleAskPLCBucket_AsyncReadComplete, so the end log
                        // below only marks that the request was sent.
                        OpcuaGroupScaleAskPLCBucket.AsyncRead(OpcuaGroupScaleAskPLCBucket.Items.ToArray(), 0);

                        arrLog = new ArrayList();
                        arrLog.Add("读取询问PLC桶号结束");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    }
                    catch (Exception Exp)
                    {
                        Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
                    }
                });
                Task.Start();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 监控到询问桶号读取完成
        /// </summary>
        /// <param name="ItemValues">值列表</param>
        /// <param name="requestHandle"></param>
        private void OpcuaGroupScaleAskPLCBucket_AsyncReadComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reopens the gate so the retry below can pass, and stops the countdown so it does
                // not also start a retry for this read.
                isScaleAskPLCBucket = true;
                DountdownScaleAskPLCBucket.Stop();

                // Success needs a non-null, non-empty array in which no item has ResultID false.
                // Otherwise the read is issued again at once.
                if (ItemValues != null && ItemValues.Count() >= 1 && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取询问PLC桶号成功");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                    int PlcBucketNo = 0;
                    // The bucket number is the item with ClientHandle 2; if there is none, the
                    // number stays 0. A DInt item is unboxed as int and any other as Int16, so the
                    // cast must match the boxed type or it throws and is only logged.
                    var _Item = ItemValues.Where(t => t.ClientHandle == 2).FirstOrDefault();
                    if (_Item != null)
                    {
                        if (_Item.Byte == (int)Model.PubEnum.Byte.DInt)
                        {
                            PlcBucketNo = (int)_Item.Value;
                        }
                        else
                        {
                            PlcBucketNo = (Int16)_Item.Value;
                        }
                    }

                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("PLC 桶号为{0}", PlcBucketNo));
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    // BucektJudgment either starts the channel claim or writes flag 0 directly.
                    BucektJudgment(PlcBucketNo);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取询问PLC桶号失败，重新获取");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    GetAskPLCBucketNo();
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 读取询问桶号--超时
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        protected virtual void DountdownScaleAskPLCBucket_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Reopens the gate before retrying; otherwise GetAskPLCBucketNo would see a read
                // still pending and drop the retry.
                isScaleAskPLCBucket = true;
                arrLog = new ArrayList();
                arrLog.Add("PC 读取询问PLC桶号失败,重写读取询问PLC桶号,读取超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString());

                GetAskPLCBucketNo();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 桶号判断
        /// </summary>
        /// <param name="PlcBucketNo">Plc桶号</param>
        private void BucektJudgment(int PlcBucketNo)
        {
            try
            {
                // Filled only when a formula line matches. It is then handed to the background
                // AskBucket call and returned from it to the callback.
                ControllerModel.BucketChannelModel BucketChannel = new ControllerModel.BucketChannelModel();

                // When AreaOk is false, no matching takes place and flag 0 is written without
                // clearing this scale's channel status, unlike the two no-match branches below.
                if (SystemState.AreaOk)
                {
                    if (MeasuringSection != null && MeasuringSection.FormulaDetailModels != null)
                    {
                        // Matches the PLC's number against BarrelNo and takes the first hit. For
                        // example, if the PLC asks for 12 and the lines have BarrelNo 5 and 12,
                        // the bucket, material and set value of the 12 line go into ScaleProperty
                        // until the callback clears them.
                        FormulaDetailModel formulaDetailModel = MeasuringSection.FormulaDetailModels.Where(s => s.BarrelNo == PlcBucketNo).FirstOrDefault();
                        if (formulaDetailModel != null)
                        {
                            ScaleProperty.TankNo = formulaDetailModel.BucketNo;
                            ScaleProperty.MaterialNo = formulaDetailModel.MaterialNo;
                            ScaleProperty.MaterialName = formulaDetailModel.MaterialName;
                            ScaleProperty.SetValue = (double)formulaDetailModel.SetValue;
                            ScaleProperty.BucketAsking = true;

                            // Blocks the read-complete thread for one second before the channel
                            // request is built.
                            Thread.Sleep(1000);

                            // The request carries the line's BucketNo, BarrelNo, AreaNo, ChannelNo
                            // and BucketChannel. AskBucket uses only BucketChannel when talking to
                            // ScaleChannelController.
                            BucketChannel.BucketNo = formulaDetailModel.BucketNo;
                            BucketChannel.PlcBucketNo = formulaDetailModel.BarrelNo;

                            BucketChannel.AreaNo = formulaDetailModel.AreaNo;
                            BucketChannel.ChannelNo = formulaDetailModel.ChannelNo;
                            BucketChannel.BucketChannel = formulaDetailModel.BucketChannel;

                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("PLC 桶号为{0},桶管道信息{1}", PlcBucketNo, BucketChannel.BucketChannel));
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                            // Runs AskBucket on a thread-pool thread through the delegate's
                            // BeginInvoke. AskBucketCompleteCallback later recovers the delegate
                            // and gets the returned model through EndInvoke.
                            AskBucketDelegate _AskBucketDelegate = new AskBucketDelegate(AskBucket);
                            IAsyncResult Result = _AskBucketDelegate.BeginInvoke(BucketChannel, new AsyncCallback(AskBucketCompleteCallback), null);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("没有计量相关信息,设置不可计量,没有计量的料");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                            // No line matches the PLC's number, so flag 0 is written and this
                            // scale's channel status is cleared.
                            PLCBucketStart(0);
                            ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有计量相关信息,设置不可计量,没有计量的断");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                        PLCBucketStart(0);
                        ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("Redis 原料区通讯异常");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    PLCBucketStart(0);
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        #region 桶号判断

        /// <summary>
        /// Has the same signature as AskBucket, so that method can be started with BeginInvoke and
        /// finished with EndInvoke in the callback.
        /// </summary>
        private delegate ControllerModel.BucketChannelModel AskBucketDelegate(ControllerModel.BucketChannelModel BucketChannel);

        /// <summary>
        /// 桶号判断
        /// </summary>
        /// <param name="BucketChannel">桶通道</param>
        private ControllerModel.BucketChannelModel AskBucket(ControllerModel.BucketChannelModel BucketChannel)
        {
            // Both loop flags are set on entry. The status checks below, or another thread
            // clearing the flags, are what end the loops; an exception inside a pass is only
            // logged and the loop continues.
            IsBucektJudgment = true;
            IsBucektReturnJudgment = true;

            try
            {
                if (BucketChannel != null)
                {
                    // Stage one polls every 50 ms. When this scale's status reads 0 or 100, it
                    // writes BucketChannel with status 10 and reads back, and it stops only when
                    // the read-back shows 10 and the same channel. For example, 100 leads to
                    // set(5, scale, 10); a read of 10 and 5 ends the stage, while 10 and 7 tries
                    // again.
                    while (IsBucektJudgment)
                    {
                        try
                        {
                            var res = ScaleChannelController.GetScaleBucketStatus((int)ScaleProperty.ScaleType, out var ChannelBucketNo);

                            if (res == 0 || res == 100)
                            {
                                var result = ScaleChannelController.SetScaleBucketStatus(BucketChannel.BucketChannel, (int)ScaleProperty.ScaleType, 10);
                                if (result == true)
                                {
                                    var ress = ScaleChannelController.GetScaleBucketStatus((int)ScaleProperty.ScaleType, out var retunBucketNo);

                                    if (retunBucketNo == BucketChannel.BucketChannel && ress == 10)
                                        IsBucektJudgment = false;
                                }
                            }
                            Thread.Sleep(50);
                        }
                        catch (Exception Exp)
                        {
                            Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
                        }
                    }

                    // Stage two polls every 50 ms until the status is 20 or 30. Each pass copies
                    // the latest status into BucketStatus, so the returned model carries the value
                    // that ended the loop.
                    while (IsBucektReturnJudgment)
                    {
                        try
                        {
                            var res = ScaleChannelController.GetScaleBucketStatus((int)ScaleProperty.ScaleType, out var ChannelBucketNo);
                            if (res == 20 || res == 30)
                            {
                                IsBucektReturnJudgment = false;
                            }

                            if (res == 20)
                            {
                                BucketChannel.BucketStatus = res;
                            }
                            else if (res == 30)
                            {
                                BucketChannel.BucketStatus = res;
                            }
                            else
                            {
                                BucketChannel.BucketStatus = res;
                            }

                            Thread.Sleep(50);
                        }
                        catch (Exception Exp)
                        {
                            Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("未找到对应料桶");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    BucketChannel.BucketStatus = 90;
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
            // Returns the same instance it received, with BucketStatus now holding the status from
            // stage two.
            return BucketChannel;
        }

        /// <summary>
        /// 桶判断结果状态回调
        /// </summary>
        /// <param name="ar">桶判断结束状态</param>
        private void AskBucketCompleteCallback(IAsyncResult ar)
        {
            try
            {
                // Clears the loop flags before anything else, so no polling loop keeps running
                // whatever happens further down.
                IsBucektJudgment = false;
                IsBucektReturnJudgment = false;

                if (ar == null) return;

                // Recovers the delegate that started the call from the remoting AsyncResult, so
                // that EndInvoke can return AskBucket's model.
                System.Runtime.Remoting.Messaging.AsyncResult Result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
                AskBucketDelegate AskBucketDelegate = (AskBucketDelegate)Result.AsyncDelegate;

                ControllerModel.BucketChannelModel BucketChannelModel = AskBucketDelegate.EndInvoke(ar);

                // Clears the bucket details that BucektJudgment set, whatever the outcome, so
                // BucketAsking is true only while a claim is being polled.
                ScaleProperty.TankNo = "";
                ScaleProperty.MaterialNo = "";
                ScaleProperty.MaterialName = "";
                ScaleProperty.SetValue = 0;
                ScaleProperty.BucketAsking = false;

                arrLog = new ArrayList();
                arrLog.Add(string.Format("桶判断结果状态{0}", BucketChannelModel.BucketStatus));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                // In Auto mode with final status 20, the channel is set to 100 and flag 1 is
                // written. Any other status writes flag 0 and clears the claim. Outside Auto the
                // claim is cleared and no flag is written, so GetRequestOFF is not reached from
                // this path.
                if (SystemState.Auto)
                {
                    if (BucketChannelModel.BucketStatus == 20)
                    {
                        ScaleChannelController.SetScaleBucketStatus(BucketChannelModel.BucketChannel, (int)ScaleProperty.ScaleType, 100);
                        PLCBucketStart(1/*泵放料启动*/);
                    }
                    else
                    {
                        PLCBucketStart(0);
                        ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
                    }
                }
                else
                {
                    ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }
        #endregion

        /// <summary>
        /// 初始化占用旗标写入
        /// </summary>
        private void InitLoadSharedPipelineFlag()
        {
            try
            {
                // Binds the write group to the server group named SharedPipelineFlag. Its
                // write-complete handler moves the handshake on toward request OFF.
                OpcuaGroupPLCBucketFlag = OpcuaSession.CreateGroup(OpcServer.Groups.Where(n => n.Name == "SharedPipelineFlag").FirstOrDefault());
                OpcuaGroupPLCBucketFlag.AsyncWriteComplete += OpcuaGroupPLCBucketFlag_AsyncWriteComplete;

                // Started with the value being written, so the timeout handler can read that value
                // from its arguments and write it again.
                DountdownPLCBucketFlag = new Dountdown(5);
                DountdownPLCBucketFlag.TimeElapsedComplete += DountdownPLCBucketFlag_TimeElapsedComplete;
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 写PLC占用旗标值
        /// </summary>
        /// <param name="value">占用数据（0/1）</param>
        public void PLCBucketStart(Int16 value)
        {
            try
            {
                // A call made while a write is pending is logged and discarded, not queued, so the
                // value it carried is not written.
                if (isPLCBucketFlag == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入占用旗标过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    return;
                }

                Task Task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入占用旗标值{0}", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                        isPLCBucketFlag = false;
                        // The gate closes and the countdown starts with value before the write is
                        // sent, so a write that never completes still leads to a retry of the same
                        // value.
                        DountdownPLCBucketFlag.Start(value);

                        // Each item gets the value in its own width: DInt items get an Int32 and
                        // all others get the Int16 as passed. For example, 1 becomes int 1 or
                        // short 1.
                        foreach (var item in OpcuaGroupPLCBucketFlag.Items)
                        {
                            if (item.Byte == (int)Model.PubEnum.Byte.DInt)
                            {
                                item.Value = System.Convert.ToInt32(value);
                            }
                            else
                            {
                                item.Value = value;
                            }
                        }
                        // value also serves as the request handle. The completion handler parses
                        // it back to rewrite the same value after a failure.
                        OpcuaGroupPLCBucketFlag.AsyncWrite(OpcuaGroupPLCBucketFlag.Items.ToArray(), value);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入占用旗标值{0}结束", value));
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                    }
                    catch (Exception Exp)
                    {
                        Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
                    }
                });
                Task.Start();
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// OPCUA组项异步写入结束通知
        /// </summary>
        /// <param name="ItemValues">写入后的读取值</param>
        /// <param name="requestHandle"></param>
        private void OpcuaGroupPLCBucketFlag_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reopens the gate and stops the countdown before deciding, so the retry on
                // failure can pass the gate.
                isPLCBucketFlag = true;
                DountdownPLCBucketFlag.Stop();

                short PLCBucketValue = 0;
                // Recovers the written value from the request handle. A null or unparsable handle
                // leaves 0, so a failed write would then be retried with 0.
                if (requestHandle != null)
                {
                    short.TryParse(requestHandle.ToString(), out PLCBucketValue);
                }

                // Every item must report ResultID true. On success GetRequestOFF is called, after
                // which RequestOFFComplete writes the PC receive bit OFF.
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入占用旗标完成");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                    PLCRequestHandshakeScaleAsk.GetRequestOFF();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 写入占用旗标失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");

                    arrLog = new ArrayList();
                    // Logs the node and status code of each item to the error log, then writes the
                    // same value again.
                    foreach (var ii in ItemValues)
                    {
                        arrLog.Add(string.Format("{0},{1}", ii.NodeId, ii.StatusCode));
                    }
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Error, ScaleProperty.ScaleType.ToString() + "Shared");

                    PLCBucketStart(PLCBucketValue);
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        /// <summary>
        /// 写入占用旗标超时
        /// </summary>
        /// <param name="ActionEventArgs">事件消息</param>
        private void DountdownPLCBucketFlag_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 写入占用旗标超时");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.Machine, ScaleProperty.ScaleType.ToString() + "Shared");
                // Reopens the gate; otherwise the retry below would be discarded as a write still
                // in progress.
                isPLCBucketFlag = true;
                DountdownPLCBucketFlag.Stop();

                // Retries only when the countdown passed arguments. The first one is parsed as
                // Int16, and 0 is used if it does not parse.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    Int16 Value = 0;
                    Int16.TryParse(ActionEventArgs[0].ToString(), out Value);

                    PLCBucketStart(Value);
                }
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        protected override void OnReceiveUpLoadData()
        {
            // The base upload handling runs first, and then this scale's channel status is
            // cleared.
            base.OnReceiveUpLoadData();

            try
            {
                ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }

        protected override void ResetDispose()
        {
            // After the base reset, ends any AskBucket polling still running by clearing both loop
            // flags, then clears this scale's channel status.
            base.ResetDispose();
            try
            {
                IsBucektJudgment = false;
                IsBucektReturnJudgment = false;
                ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
            }
            catch (Exception Exp)
            {
                Common.Log.GetIns().WriteErrorLog(Exp, Common.Log.LogType.Machine);
            }
        }
    }
}
