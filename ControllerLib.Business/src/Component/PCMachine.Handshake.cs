/*
 * Runs the PC side of bit-level OPC UA handshakes with a PLC, together with the reset, stop, mode,
 * ready, pause and indicator-light writes for a PCMachine. Each handshake raises one completion
 * event per stage, and the handler here logs and starts the next stage. Restart clears state and
 * writes the reset group. The handler for that write picks the stop or restart handshake, and that
 * handshake's completion sets SystemState.ResetComplete. WriteLight loops every 1.5 seconds and
 * writes only the lights whose cached SystemState value differs from the wanted one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// PC握手类
    /// </summary>
    public partial class PCMachine : CustomMachine
    {
        /// <summary>
        /// A_Call上升沿完成交握
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeA_Call_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            // Runs once the PC-side A_Call point has been written ON. Call_A runs before
            // GetRequestOFF, so it starts while both sides are still ON. Both calls sit in one try
            // block, so if Call_A throws, GetRequestOFF is skipped and the exchange does not move
            // to its OFF stage.
            try
            {
                // arrLog is a shared field. Each entry builds a new list so that only this message
                // reaches WriteReadmeLog.
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC ACall信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "ACALL");
                Call_A();
                //开始执行PLCAOFF
                PLCRequestHandshakeA_Call.GetRequestOFF();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged and are not passed back to the handshake object that
                // raised the event.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// A_Call触发OFF交握
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeA_Call_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // Third A_Call stage: the PLC request has dropped, so the PC clears its own point with
            // ReceiveCompleteOFF.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("获取PLC ACall Requst OFF Complete,开始写入PC ACall OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "ACALL");
                // ReceiveCompleteOFF comes only after the PLC side reports OFF, which keeps the PC
                // point from dropping while the PLC still holds its request.
                PLCRequestHandshakeA_Call.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// ACall收到了PLC的下降沿触发
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeA_Call_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // Final A_Call stage, which only logs; nothing else depends on the PC point reaching
            // OFF.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC ACall信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "ACALL");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }


        /// <summary>
        /// 初始化上料交握B
        /// </summary>
        private void InitLoadHandshakeB_Call()
        {
            // Builds the B_Call handshake and attaches its four stage handlers. The group is found
            // by the exact name "B_Call". If no group has that name, FirstOrDefault gives null and
            // that null is passed to the constructor.
            try
            {
                // A CommType of 0 selects ZJPLCRepuestHandshake and any other value selects
                // PLCRepuestHandshake. Both take the same session and group and go into the same
                // field, so the event wiring below covers both.
                if (MachineOpcServer.CommType == 0)
                {
                    this.PLCRequestHandshakeB_Call = new Opc.Ua.Reference.Client.Handshake.ZJPLCRepuestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(n => n.Name == "B_Call").FirstOrDefault());
                }
                else
                {
                    this.PLCRequestHandshakeB_Call = new Opc.Ua.Reference.Client.Handshake.PLCRepuestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(n => n.Name == "B_Call").FirstOrDefault());
                }

                // The stages chain in this order: DeviceActionComplete replies with
                // ReceiveCompleteON, ReceiveONComplete calls Call_B and then GetRequestOFF,
                // RequestOFFComplete replies with ReceiveCompleteOFF, and ReceiveOFFComplete only
                // logs.
                this.PLCRequestHandshakeB_Call.DeviceActionComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.DeviceActionEventArgs(PLCRequestHandshakeB_Call_DeviceActionComplete);
                this.PLCRequestHandshakeB_Call.ReceiveONComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.DeviceActionEventArgs(PLCRequestHandshakeB_Call_ReceiveONComplete);
                this.PLCRequestHandshakeB_Call.RequestOFFComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.DeviceActionEventArgs(PLCRequestHandshakeB_Call_RequestOFFComplete);
                this.PLCRequestHandshakeB_Call.ReceiveOFFComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.DeviceActionEventArgs(PLCRequestHandshakeB_Call_ReceiveOFFComplete);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// B 上料信号 接受到外触发后 开始写入交握 收到交握成功回调函数
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeB_Call_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // First B_Call stage: the PLC points are reported ON, and the PC answers by writing
            // its own point ON.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PLC B_Call点位同时ON");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "B_Call");

                arrLog = new System.Collections.ArrayList();
                arrLog.Add("开始写入PC B_Call TRUE");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "B_Call");
                //开始执行PLCBON
                this.PLCRequestHandshakeB_Call.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// B_Call开始写入PLC True成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeB_Call_ReceiveONComplete(object ActionEventArgs, object requestHandle)
        {
            // Same order as the A side: Call_B runs first and GetRequestOFF second. If Call_B
            // throws, GetRequestOFF is skipped and the exchange stays in its ON stage.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC B_Call信号开始写入 True 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "B_Call");
                Call_B();
                //开始执行PLCBOFF
                this.PLCRequestHandshakeB_Call.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// B_Call收到了PLC的下降沿触发完成，正常开始上料了  回复PLC
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeB_Call_RequestOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // The PLC has dropped its B_Call request, so the PC clears its point in reply.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("获取PLC B_Call Requst OFF Complete,开始写入PC B_Call OFF");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "B_Call");
                PLCRequestHandshakeB_Call.ReceiveCompleteOFF();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// B_Call开始写入PLC False成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeB_Call_ReceiveOFFComplete(object ActionEventArgs, object requestHandle)
        {
            // Final B_Call stage, which only logs.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC B_Call信号开始写入 False 成功");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "B_Call");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// B排料完成通知8800
        /// </summary>
        private void B_DischargeComplete()
        {
            // Starts a one-shot PC-to-PLC handshake with argument 0. The follow-up work happens in
            // the matching DeviceActionComplete handler below, not here.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("开始执行远端排料完成交握");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "BCALL");
                PCRequestHandshakeB_DischargeComplete.DeviceAction(0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// B排料拨出到8800交握成功执行回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeB_DischargeComplete_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // The A and B discharge completions both end in RemoteSectionDischargeComplete, so the
            // follow-up is the same whichever side finished.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("远端排料完成交握完成");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "BCALL");
                RemoteSectionDischargeComplete();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// A排料完成通知8800
        /// </summary>
        private void A_DischargeComplete()
        {
            // Same as B_DischargeComplete, but on the A handshake and logged under ACALL.
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("开始执行远端排料完成交握");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "ACALL");
                PCRequestHandshakeA_DischargeComplete.DeviceAction(0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// A排料拨出到8800交握成功执行回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeA_DischargeComplete_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("远端排料完成交握完成");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "ACALL");
                RemoteSectionDischargeComplete();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 远端排料完成
        /// </summary>
        private void RemoteSectionDischargeComplete()
        {
            // Takes the first work order whose state is InProduction. If several are in
            // production, list order decides which one is used. If none is, wo is null and is
            // still passed on.
            try
            {
                Business.Model.WorkOrderModel wo = this.listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == Business.Enum.WorkOrderProductionEnum.InProduction).FirstOrDefault();
                this.HostScaleALLSectionDischargeComplete(wo);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 停止系统
        /// </summary>
        private void SystemStop()
        {
            // Reached from the reset write handler when Restart ran with Stop true. This method
            // only starts the stop handshake; ResetComplete is set later by that handshake's
            // completion handler.
            try
            {
                //开始写入计量停止
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("执行计量停止交握");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                // Uses DeviceAction(0), the same call that starts the discharge and restart
                // handshakes.
                PCRequestHandshakeStop.DeviceAction(0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 停止信号完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeStop_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            // End of the stop path. It sets the same ResetComplete flag as the restart path, so a
            // reader of that flag cannot tell which path ran.
            try
            {
                //停止成功
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("计量停止交握完成");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                this.SystemState.ResetComplete = true;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 复归
        /// </summary>
        public override void Restart(bool Stop = false)
        {
            // First part of the reset sequence. ResetComplete is cleared here and only a later
            // handshake completion sets it again, so it stays false for the whole sequence,
            // including any retries.
            try
            {
                //复归状态变量
                this.SystemState.Loading = false;
                this.SystemState.ResetComplete = false;
                //终止区域所有料车
                listWorkOrders.Clear();
                //终止所有产区产品
                CurrentWorkOrder.Dispose();
                //终止区域内所有计量流程
                if (HostScales != null)
                {
                    // Null entries are skipped. Disposed scales stay in HostScales, because
                    // nothing here removes them.
                    for (int i = 0; i < HostScales.Count(); i++)
                    {
                        if (HostScales[i] != null)
                        {
                            HostScales[i].Dispose();
                        }
                    }
                }
                // OnScaleMetering runs after the scales are disposed and before the reset group is
                // written.
                OnScaleMetering();
                // Every reset item is set false and the whole group is written. The Stop flag
                // travels as the request handle, 1 for stop and 0 for restart, and the completion
                // handler casts it back to int, so it must stay an int.
                OpcGroupReset.Items.ForEach(v => v.Value = false);
                OpcGroupReset.AsyncWrite(OpcGroupReset.Items.ToArray(), Stop ? 1 : 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 复归写入成功
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroupReset_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // This cast relies on Restart passing an int. Any other type throws, the exception
                // is logged, and the sequence ends with ResetComplete still false.
                int Stop = (int)requestHandle;
                // The write counts as successful only when no item has ResultID false. For
                // example, items with ResultID true, true, false give a count of 1, so the reset
                // runs again.
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC 点位复归成功");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                    //复归后需要写入计量复归
                    if (Stop == 1)
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("执行计量停止交握");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                        // Stop path: ResetComplete will be set by
                        // PCRequestHandshakeStop_DeviceActionComplete.
                        SystemStop();
                    }
                    else
                    {
                        //开始写入计量复位
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("执行计量复位交握");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                        // OnUpdateWorkOrderState is called with an empty string and 1 before the
                        // restart handshake starts.
                        OnUpdateWorkOrderState("", 1);
                        // Starts the restart handshake with argument 0. Its completion handler
                        // sets ResetComplete.
                        PCRequestHandshakeRestart.DeviceAction(0);
                    }
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC 点位复归失败");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");

                    // On failure the whole Restart runs again with the same Stop flag: it clears
                    // state, disposes scales and rewrites the group. This repeats for as long as a
                    // write reports a failed item.
                    Restart(Stop == 1);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 复归交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PCRequestHandshakeRestart_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                // End of the restart path: ResetComplete becomes true before the log entry is
                // written.
                this.SystemState.ResetComplete = true;
                //复归成功
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("复位交握完成");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 亮灭控制线程方法
        /// </summary>
        private void WriteLight()
        {
            // Never returns, so it needs its own thread. The inner try keeps one failed cycle from
            // ending the loop, and the outer catch is reached only if something outside the inner
            // try throws.
            try
            {
                while (true)
                {
                    try
                    {
                        List<Opc.Ua.Reference.Client.Device.Item> writeItems = new List<Opc.Ua.Reference.Client.Device.Item>();
                        // Picks the light builder. With at least one work order, DoubleLight is
                        // used for more than one line and SingleLight for exactly one. With no
                        // work orders, ClearLight is used. With orders but Lines null or empty,
                        // the list stays empty and nothing is written.
                        if (listWorkOrders.Count > 0)
                        {
                            if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                            {
                                writeItems = DoubleLight();
                            }
                            else if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1)
                            {
                                writeItems = SingleLight();
                            }
                        }
                        else
                        {
                            writeItems = ClearLight();
                        }
                        // An empty list skips the write, so when every light already matches, no
                        // OPC write happens. The request handle is 0 and the completion handler is
                        // empty, so a failed light write is only compared again on the next cycle.
                        if (writeItems.Count > 0)
                        {
                            OpcGroupLight.AsyncWrite(writeItems.ToArray(), 0);
                        }
                        // TestDBConn runs on every cycle after the light write, so the database
                        // check shares the 1500 ms period.
                        TestDBConn();
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
                    }
                    // The sleep is outside the inner try, so the 1.5 second pause also follows a
                    // cycle that threw.
                    System.Threading.Thread.Sleep(1500);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
            finally
            {

            }
        }

        /// <summary>
        /// 双线灯光写入
        /// </summary>
        private List<Opc.Ua.Reference.Client.Device.Item> DoubleLight()
        {
            // Lights are matched by ClientHandle. Handles 1, 3, 5 and 7 use Lines[0] and the A
            // fields of SystemState; handles 2, 4, 6 and 8 use Lines[1] and the B fields. Other
            // handles are ignored. A write is queued only when the cached value differs from the
            // wanted one, and the queued value is the negation of the cached value.
            List<Opc.Ua.Reference.Client.Device.Item> writeItems = new List<Opc.Ua.Reference.Client.Device.Item>();
            try
            {
                foreach (var item in OpcGroupLight.Items)
                {
                    switch (item.ClientHandle)
                    {
                        case 3:
                            #region
                            {
                                Business.Model.WorkOrderModel wo = this.listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[0] && wps.WorkOrderProductionEnum == Business.Enum.WorkOrderProductionEnum.InProduction).FirstOrDefault();
                                if (wo != null)
                                {
                                    // MeteringJudge() takes no line argument, so handles 3 and 4
                                    // are compared against the same result.
                                    if (SystemState.AMeteringlLight != this.MeteringJudge())
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.AMeteringlLight });
                                    }
                                }
                                else
                                {
                                    if (SystemState.AMeteringlLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                                    }
                                }
                            }
                            #endregion
                            break;
                        case 4:
                            #region
                            {
                                // Same as handle 3, but for Lines[1] and BMeteringlLight, still
                                // using the argument-free MeteringJudge().
                                Business.Model.WorkOrderModel wo = this.listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[1] && wps.WorkOrderProductionEnum == Business.Enum.WorkOrderProductionEnum.InProduction).FirstOrDefault();
                                if (wo != null)
                                {
                                    if (SystemState.BMeteringlLight != this.MeteringJudge())
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.BMeteringlLight });
                                    }
                                }
                                else
                                {
                                    if (SystemState.BMeteringlLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                                    }
                                }
                            }
                            #endregion
                            break;
                        case 5:
                            #region
                            if (SystemState.AReadyLight != this.ButtonDischargeJudge(MachineAttribute.Lines[0], false, false))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.AReadyLight });
                            }
                            #endregion
                            break;
                        case 6:
                            #region
                            // Handle 6 applies the same judge to Lines[1] and BReadyLight.
                            if (SystemState.BReadyLight != this.ButtonDischargeJudge(MachineAttribute.Lines[1], false, false))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.BReadyLight });
                            }
                            #endregion
                            break;
                        case 7:
                            #region
                            if (SystemState.ADischargeLight != this.DischargingJudge(MachineAttribute.Lines[0]))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.ADischargeLight });
                            }
                            #endregion
                            break;
                        case 8:
                            #region
                            if (SystemState.BDischargeLight != this.DischargingJudge(MachineAttribute.Lines[1]))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.BDischargeLight });
                            }
                            #endregion
                            break;
                        case 1:
                            #region
                            {
                                Business.Model.WorkOrderModel wo = this.listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[0]).FirstOrDefault();
                                if (wo != null && wo.Call)
                                {
                                    if (!SystemState.ACallLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.ACallLight });
                                    }
                                }
                                else
                                {
                                    if (SystemState.ACallLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                                    }
                                }
                            }
                            #endregion
                            break;
                        case 2:
                            #region
                            {
                                // Handle 2 applies the same Call check to the first order on
                                // Lines[1] and to BCallLight.
                                Business.Model.WorkOrderModel wo = this.listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[1]).FirstOrDefault();
                                if (wo != null && wo.Call)
                                {
                                    if (!SystemState.BCallLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.BCallLight });
                                    }
                                }
                                else
                                {
                                    if (SystemState.BCallLight)
                                    {
                                        writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                                    }
                                }
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
            return writeItems;
        }

        /// <summary>
        /// 单线灯光写入
        /// </summary>
        private List<Opc.Ua.Reference.Client.Device.Item> SingleLight()
        {
            // Only the line-0 lights on handles 3, 5 and 7 follow a judge here. Handles 1, 2, 4, 6
            // and 8 can only be turned off.
            List<Opc.Ua.Reference.Client.Device.Item> writeItems = new List<Opc.Ua.Reference.Client.Device.Item>();
            try
            {
                foreach (var item in OpcGroupLight.Items)
                {
                    switch (item.ClientHandle)
                    {
                        case 3:
                            #region
                            // Unlike DoubleLight, handle 3 follows MeteringJudge() without
                            // checking for an InProduction order.
                            if (SystemState.AMeteringlLight != this.MeteringJudge())
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.AMeteringlLight });
                            }
                            #endregion
                            break;
                        case 5:
                            #region
                            if (SystemState.AReadyLight != this.ButtonDischargeJudge(MachineAttribute.Lines[0], false, false))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.AReadyLight });
                            }
                            #endregion
                            break;
                        case 7:
                            #region
                            if (SystemState.ADischargeLight != this.DischargingJudge(MachineAttribute.Lines[0]))
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = !SystemState.ADischargeLight });
                            }
                            #endregion
                            break;
                        case 1:
                            #region
                            // Handle 1 is turned off in single-line mode even when an order has
                            // Call set, so no call light is lit on this path.
                            if (SystemState.ACallLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 2:
                            #region
                            if (SystemState.BCallLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 4:
                            #region
                            if (SystemState.BMeteringlLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 6:
                            #region
                            if (SystemState.BReadyLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 8:
                            #region
                            if (SystemState.BDischargeLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
            return writeItems;
        }

        /// <summary>
        /// 无工单时灯光熄灭
        /// </summary>
        private List<Opc.Ua.Reference.Client.Device.Item> ClearLight()
        {
            // Used when listWorkOrders is empty. Each of handles 1 to 8 whose cached value is true
            // gets a false write. Lights already off are left out, so later cycles write nothing
            // once every light is off.
            List<Opc.Ua.Reference.Client.Device.Item> writeItems = new List<Opc.Ua.Reference.Client.Device.Item>();
            try
            {
                foreach (var item in OpcGroupLight.Items)
                {
                    switch (item.ClientHandle)
                    {
                        case 1:
                            #region
                            if (SystemState.ACallLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 2:
                            #region
                            if (SystemState.BCallLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 3:
                            #region
                            if (SystemState.AMeteringlLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 4:
                            #region
                            if (SystemState.BMeteringlLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 5:
                            #region
                            if (SystemState.AReadyLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 6:
                            #region
                            if (SystemState.BReadyLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 7:
                            #region
                            if (SystemState.ADischargeLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        case 8:
                            #region
                            if (SystemState.BDischargeLight)
                            {
                                writeItems.Add(new Opc.Ua.Reference.Client.Device.Item { ClientHandle = item.ClientHandle, NodeId = item.NodeId, Value = false });
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
            return writeItems;
        }

        /// <summary>
        /// Empty completion for light writes: failed items are neither logged nor retried here.
        /// </summary>
        private void OpcGroupLight_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
        }

        /// <summary>
        /// 自动手动切换
        /// </summary>
        public override void AM()
        {
            // Sets two complementary outputs from SystemState.Auto: handle 1 gets !Auto and handle
            // 2 gets Auto. For example, Auto true writes false to handle 1 and true to handle 2.
            // Items with any other handle keep their current Value but are written as well.
            try
            {
                // Auto is read once, so both items are set from the same value.
                var auto = this.SystemState.Auto;
                foreach (var item in OpcGroupAM.Items)
                {
                    if (item.ClientHandle == 1)
                    {
                        item.Value = !auto;
                    }
                    else if (item.ClientHandle == 2)
                    {
                        item.Value = auto;
                    }
                }
                OpcGroupAM.AsyncWrite(OpcGroupAM.Items.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// The result of the mode write is not checked, so a failed item is not reported.
        /// </summary>
        private void OpcGroupAM_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 表ok信号
        /// </summary>
        /// <param name="Value"></param>
        private void Ready(bool Value)
        {
            // Writes Value to every ready item and passes the bool itself as the request handle.
            // OpcGroupReady_AsyncWriteComplete casts that handle back to bool so it can rewrite
            // the same value.
            try
            {
                this.OpcGroupReady.Items.ForEach(v => v.Value = Value);
                this.OpcGroupReady.AsyncWrite(this.OpcGroupReady.Items.ToArray(), Value);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        private void OpcGroupReady_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // This cast must match the bool handle that Ready passes.
                bool Value = (bool)requestHandle;
                if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("Ready写入成功 ");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC 写入Ready失败,重写");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.DEBUG, "Station");
                    // Any item with ResultID false causes the whole group to be rewritten with the
                    // same value. This repeats for as long as a write reports a failed item.
                    Ready(Value);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 写PC暂停信号
        /// </summary>
        /// <param name="Value"></param>
        public override void Pause(bool Value)
        {
            // Sets every pause item to Value and writes them all with handle 0. Because the
            // completion handler is empty, a failed pause write is not retried.
            try
            {
                this.OpcGroupPause.Items.ForEach(v => v.Value = Value);
                this.OpcGroupPause.AsyncWrite(this.OpcGroupPause.Items.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        private void OpcGroupPause_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
    }
}
