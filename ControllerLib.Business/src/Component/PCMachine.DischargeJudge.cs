/*
 * Coordinates the discharge stage of the in-production work order for the host scales: it judges
 * when a discharging section has emptied, moves sections and batches forward, restarts weighing,
 * and ends the order after its target batch. HostScaleSectionDischargeCompleteJudge is the entry
 * point; once every scale in the discharging section reports DischargeComplete, it marks the
 * section Complete and passes control to RemoteDischargeJudge in remote mode or to
 * HostScaleALLSectionDischargeComplete otherwise. That second method either resets every section
 * for the next batch and calls WeighRun, or calls WorkOrderEnd to drop the order.
 * ButtonDischargeJudge, DischargingJudge and MeteringJudge read the same listWorkOrders,
 * SectionDischarges and HostScales state to answer UI and start-up questions. The shared arrLog
 * field is replaced by a new list before each log block.
 */
using System;
using System.Linq;
using Common;
using CommonControl;
using Newtonsoft.Json;
using System.Data;
using System.Collections;
using ControllerLib.Business.Model;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Scales;
using System.Windows;
using Opc.Ua.Reference.Client.Handshake;
using Opc.Ua.Reference.Client.Event;

namespace ControllerLib.Business.Component
{
    public partial class PCMachine : CustomMachine
    {
        /// <summary>
        /// Judges whether the first Discharging section of the first InProduction order has
        /// finished, after writing a snapshot of every section to the log. Example: a section whose
        /// scales report DischargeComplete as true,true is set to Complete and handed on; with
        /// true,false nothing changes and a later call judges it again.
        /// </summary>
        private void HostScaleSectionDischargeCompleteJudge()
        {
            try
            {
                // Serializes callers so that one section can be switched to Complete, and the
                // batch advance that follows, only once; HostScaleALLSectionDischargeComplete
                // takes its own separate lock inside this one.
                lock (lockScaleSectionDischargeCompleteJudge)
                {
                    // Only the first InProduction order is judged; when there is none, or it has
                    // no sections, the call does nothing.
                    WorkOrderModel workOrderModel = this.listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                    if (workOrderModel != null && workOrderModel.SectionDischarges != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("所有排料段状态_Start");
                        foreach (SectionDischargeModel item in workOrderModel.SectionDischarges)
                        {
                            arrLog.Add(string.Format("工单号{0},批次{1}，当前排料段{2}", item.WorkOrderNo, item.CurrentBatch, item.Section));
                            arrLog.Add(string.Format("段排料状态{0}", item.SectionDischargeStatus.ToString()));
                            arrLog.Add(string.Format("磅秤{0}", string.Join(",", item.ScaleDischarges.Select(sn => sn.ScaleType.ToString()))));
                            arrLog.Add(string.Format("备妥{0}", string.Join(",", item.ScaleDischarges.Select(sn => sn.KeepReady))));
                            arrLog.Add(string.Format("排料{0}", string.Join(",", item.ScaleDischarges.Select(sn => sn.DischargeComplete))));
                        }
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                        // Only one section is judged per call, the first one found in Discharging
                        // state.
                        SectionDischargeModel SectionDischargeModel = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.Discharging).FirstOrDefault();
                        if (SectionDischargeModel != null && SectionDischargeModel.ScaleDischarges != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("段排料完成判断");
                            arrLog.Add(string.Format("工单号{0},批次{1}，当前排料段{2}", SectionDischargeModel.WorkOrderNo, SectionDischargeModel.CurrentBatch, SectionDischargeModel.Section));
                            arrLog.Add(string.Format("段排料状态{0}", SectionDischargeModel.SectionDischargeStatus.ToString()));
                            arrLog.Add(string.Format("磅秤{0}", string.Join(",", SectionDischargeModel.ScaleDischarges.Select(sn => sn.ScaleType.ToString()))));
                            arrLog.Add(string.Format("备妥{0}", string.Join(",", SectionDischargeModel.ScaleDischarges.Select(sn => sn.KeepReady))));
                            arrLog.Add(string.Format("排料{0}", string.Join(",", SectionDischargeModel.ScaleDischarges.Select(sn => sn.DischargeComplete))));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                            // Counting scales that are not yet complete and comparing with zero
                            // also succeeds when ScaleDischarges is empty, so a section with no
                            // scales completes straight away.
                            if (SectionDischargeModel.ScaleDischarges.Count(kr => kr.DischargeComplete == false) == 0)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("修改为排料完成");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                                //排料段Complete
                                SectionDischargeModel.SectionDischargeStatus = SectionDischargeEnum.Complete;
                                // Clears the remote-call flag that ButtonDischargeJudge stored on
                                // this section.
                                SectionDischargeModel.RemoteCall = false;
                                // Resets the per-scale completion flags so they start false for
                                // the next batch; KeepReady is left as it is.
                                foreach (ScaleDischargeModel scaleDischargeModel in SectionDischargeModel.ScaleDischarges)
                                {
                                    scaleDischargeModel.DischargeComplete = false;
                                }

                                // Runs after the status change, so HostScaleReadyJudge already
                                // sees this section as Complete.
                                HostScaleReadyJudge();

                                // In remote mode completion is reported per line, and the batch
                                // and section advance of HostScaleALLSectionDischargeComplete is
                                // not run from here.
                                if (SystemState.Remote == true)
                                {
                                    RemoteDischargeJudge(workOrderModel);
                                }
                                else
                                {
                                    HostScaleALLSectionDischargeComplete(workOrderModel);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure part-way can leave the section
                // Complete with its follow-up steps not run.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }

        }

        /// <summary>
        /// Maps the order's LineNo to the configured lines: the first line calls
        /// A_DischargeComplete and the second calls B_DischargeComplete. Example: with Lines =
        /// L1,L2, an order on L2 calls B_DischargeComplete; with only L1 configured, B is never
        /// reached. When Lines is null or nothing matches, nothing is called.
        /// </summary>
        private void RemoteDischargeJudge(WorkOrderModel workOrderModel)
        {
            try
            {
                if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1)
                {
                    if (workOrderModel.LineNo == MachineAttribute.Lines[0])
                    {
                        A_DischargeComplete();
                    }
                }
                else if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                {
                    if (workOrderModel.LineNo == MachineAttribute.Lines[0])
                    {
                        A_DischargeComplete();
                    }
                    else if (workOrderModel.LineNo == MachineAttribute.Lines[1])
                    {
                        B_DischargeComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs only once no section is WaitingDischarge or Discharging, meaning the whole batch
        /// has been discharged. It then either starts the next batch or ends the order, and on a
        /// multi-line machine it hands production to the order flagged Call.
        /// </summary>
        private void HostScaleALLSectionDischargeComplete(WorkOrderModel workOrderModel)
        {
            try
            {
                lock (lockScaleALLSectionDischargeComplete)
                {
                    //判断段排料队列是否都排完
                    if (workOrderModel.SectionDischarges.Count(kr => kr.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge || kr.SectionDischargeStatus == SectionDischargeEnum.Discharging) == 0)
                    {
                        //排料完成
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("排料完成：{0}，当前批次：{1}，目标批次{2}", workOrderModel.WorkOrderNo, workOrderModel.CurrentBatch, workOrderModel.TargetBatch));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                        // On a multi-line machine the finished order is released: Call is cleared
                        // and it goes back to WaitProduction. Because Call is false, the lookup at
                        // the end of this method does not pick the same order again.
                        if (MachineAttribute.Lines.Count() > 1)
                        {
                            workOrderModel.Call = false;
                            workOrderModel.WorkOrderProductionEnum = WorkOrderProductionEnum.WaitProduction;
                            this.CurrentWorkOrder.Dispose();
                            OnRefreshWorkOrder(null);
                        }

                        //判断下一批次是否计量完
                        if (workOrderModel.CurrentBatch < workOrderModel.TargetBatch)
                        {
                            //初始化段排料
                            arrLog = new ArrayList();
                            arrLog.Add("初始化所有排料段为等待排料");
                            // Every section goes back to WaitingDischarge with its completion
                            // flags cleared, so the section judges start fresh for the new batch.
                            foreach (SectionDischargeModel SectionDischargeItem in workOrderModel.SectionDischarges)
                            {
                                SectionDischargeItem.SectionDischargeStatus = SectionDischargeEnum.WaitingDischarge;
                                foreach (ScaleDischargeModel scaleDischargeModel in SectionDischargeItem.ScaleDischarges)
                                {
                                    scaleDischargeModel.DischargeComplete = false;
                                }

                                arrLog.Add(string.Format("工单号{0},批次{1}，当前排料段{2}", workOrderModel.WorkOrderNo, workOrderModel.CurrentBatch, SectionDischargeItem.Section));
                                arrLog.Add(string.Format("段排料状态{0}", SectionDischargeItem.SectionDischargeStatus.ToString()));
                                arrLog.Add(string.Format("磅秤{0}", string.Join(",", SectionDischargeItem.ScaleDischarges.Select(sn => sn.ScaleType.ToString()))));
                                arrLog.Add(string.Format("备妥{0}", string.Join(",", SectionDischargeItem.ScaleDischarges.Select(sn => sn.KeepReady))));
                                arrLog.Add(string.Format("排料{0}", string.Join(",", SectionDischargeItem.ScaleDischarges.Select(sn => sn.DischargeComplete))));
                            }

                            //增加计量批次数+1
                            workOrderModel.CurrentBatch += 1;

                            arrLog.Add(string.Format("工单号{0},下一个批次{1}", workOrderModel.WorkOrderNo, workOrderModel.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                            // On a multi-line machine the section formulas are only set back to
                            // WaitingMeasuring here; weighing is restarted at the end of the
                            // method for whichever order is flagged Call.
                            if (MachineAttribute.Lines.Count() > 1)
                            {
                                foreach (ScaleFormulaModel scaleFormula in workOrderModel.ScaleFormulaModels.Where(st => st.ScaleType != ScaleTypeEnum.AllPool))
                                {
                                    if (scaleFormula.SectionFormulaModels != null)
                                    {
                                        foreach (SectionFormulaModel sectionFormulaModel in scaleFormula.SectionFormulaModels)
                                        {
                                            sectionFormulaModel.Batch = scaleFormula.Batch;
                                            sectionFormulaModel.CurrentBatch = scaleFormula.CurrentBatch;
                                            sectionFormulaModel.SectionProductionEnum = SectionProductionEnum.WaitingMeasuring;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On a single line the current batch formula is refreshed first,
                                // and the reset and restart follow only when continuous batching
                                // is off. In continuous mode this method starts no weighing.
                                RefreshCurrentBatchFormula();

                                if (MachineAttribute.IsContinuousBatch == false)
                                {
                                    //还原备妥状态
                                    foreach (ScaleFormulaModel scaleFormula in workOrderModel.ScaleFormulaModels.Where(st => st.ScaleType != ScaleTypeEnum.AllPool))
                                    {
                                        if (scaleFormula.SectionFormulaModels != null)
                                        {
                                            foreach (SectionFormulaModel sectionFormulaModel in scaleFormula.SectionFormulaModels)
                                            {
                                                sectionFormulaModel.Batch = scaleFormula.Batch;
                                                sectionFormulaModel.CurrentBatch = scaleFormula.CurrentBatch;
                                                sectionFormulaModel.SectionProductionEnum = SectionProductionEnum.WaitingMeasuring;
                                            }
                                        }
                                    }

                                    // Starts measurement on the host scales for the InProduction
                                    // order, which is still this order on a single-line machine.
                                    WeighRun();
                                }
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("{0}计量结束", workOrderModel.WorkOrderNo));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                            // Clears the formula details of the current order before it is ended.
                            this.CurrentWorkOrder.FormulaDetailModels.Clear();

                            // This branch is reached only when CurrentBatch is not below
                            // TargetBatch, so the state update always runs. Example: Batch 5 with
                            // TargetBatch 3 reports Fail, while TargetBatch 5 with Batch 5 reports
                            // Complete.
                            if (workOrderModel.CurrentBatch >= workOrderModel.TargetBatch)
                            {
                                OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, workOrderModel.TargetBatch < workOrderModel.Batch ? (int)WorkOrderStateEnum.Fail : (int)WorkOrderStateEnum.Complete);
                            }

                            // Removes the order from listWorkOrders, so later lookups for an
                            // InProduction order no longer find it.
                            WorkOrderEnd(true, workOrderModel.WorkOrderNo);
                        }

                        if (MachineAttribute.Lines.Count() > 1)
                        {
                            // The first order flagged Call becomes InProduction. WeighRun then
                            // works on it, because the finished order has already been set to
                            // WaitProduction or removed.
                            WorkOrderModel WaitProductionWorkOrder = this.listWorkOrders.Where(wc => wc.Call == true).FirstOrDefault();
                            if (WaitProductionWorkOrder != null)
                            {
                                WaitProductionWorkOrder.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction;
                                RefreshCurrentBatchFormula();
                                WeighRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 正在排料中工单  按钮是否可操作判断
        /// </summary>
        /// <param name="LineNo"></param>
        /// <returns></returns>
        protected bool ButtonDischargeJudge(string LineNo, bool IsDischarge = true, bool RemoteCall = false)
        {
            // Decides whether the discharge button may be enabled for the order on LineNo. With
            // IsDischarge it refuses while any section is discharging. Otherwise it takes the
            // first WaitingDischarge section and, if every scale is KeepReady, asks
            // HostReadyDischargeJudge. Without IsDischarge it only reports whether that section is
            // fully ready and changes no state.
            try
            {
                bool Switch = false;
                // Only the first order on the line is checked, and only while it is InProduction
                // with sections present.
                WorkOrderModel workOrderModel = this.listWorkOrders.Where(wps => wps.LineNo == LineNo).FirstOrDefault();
                if (workOrderModel != null && workOrderModel.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction && workOrderModel.SectionDischarges != null)
                {
                    if (IsDischarge)
                    {
                        //判断其他磅秤是否都处于排料中，若存在，该换新工单按钮不可操作
                        if (workOrderModel.SectionDischarges.Count(s => s.SectionDischargeStatus == SectionDischargeEnum.Discharging) > 0)
                        {
                            return false;
                        }

                        SectionDischargeModel SectionDischargeModel = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge).FirstOrDefault();
                        if (SectionDischargeModel != null && SectionDischargeModel.ScaleDischarges != null)
                        {
                            //判断是所有排料磅秤都已备妥
                            if (SectionDischargeModel.ScaleDischarges.Count(kr => kr.KeepReady == false) == 0)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("执行备妥判断");
                                arrLog.Add(string.Format("工单号{0},批次{1}，段{2}备妥", SectionDischargeModel.WorkOrderNo, SectionDischargeModel.CurrentBatch, SectionDischargeModel.Section));
                                arrLog.Add(string.Format("排料磅秤{0}", string.Join(",", SectionDischargeModel.ScaleDischarges.Select(sn => sn.ScaleType.ToString() + sn.KeepReady.ToString()))));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                                // Passes the section's previously stored remote flag together with
                                // this call's flag; the new flag is stored only afterwards.
                                Switch = HostReadyDischargeJudge(SectionDischargeModel.RemoteCall, RemoteCall);
                            }

                            // A remote request is remembered on the section even when not every
                            // scale is ready yet. It stays set until
                            // HostScaleSectionDischargeCompleteJudge clears it on completion.
                            if (RemoteCall)
                            {
                                SectionDischargeModel.RemoteCall = RemoteCall;
                            }
                        }
                        else
                        {
                            Switch = false;
                        }
                    }
                    else
                    {
                        // Read-only variant: reports readiness of the first waiting section
                        // without calling HostReadyDischargeJudge or touching RemoteCall.
                        SectionDischargeModel SectionDischargeModel = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge).FirstOrDefault();
                        if (SectionDischargeModel != null && SectionDischargeModel.ScaleDischarges != null)
                        {
                            //判断是所有排料磅秤都已备妥
                            if (SectionDischargeModel.ScaleDischarges.Count(kr => kr.KeepReady == false) == 0)
                            {
                                Switch = true;
                            }
                        }
                        else
                        {
                            Switch = false;
                        }
                    }
                }
                else
                {
                    Switch = false;
                }

                return Switch;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                // Any exception reports false, so the button stays disabled on error.
                return false;
            }
        }

        /// <summary>
        /// 判断是否有磅秤开始投料
        /// </summary>
        /// <returns></returns>
        private bool MeteringJudge()
        {
            // Reports true as soon as any host scale has at least one conduit state set true. A
            // null HostScales or no active conduit gives false.
            try
            {
                bool Switch = false;
                if (this.HostScales != null)
                {
                    int Count = this.HostScales.Count(se => se.ConduitStateValues.Any(v => v.Value == true));
                    if (Count > 0)
                    {
                        return true;
                    }
                }

                return Switch;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }

        }

        /// <summary>
        /// Reports whether the order on LineNo is InProduction and has at least one section in
        /// Discharging state. A missing order, another production state, or null sections gives
        /// false.
        /// </summary>
        private bool DischargingJudge(string LineNo)
        {
            try
            {
                bool Switch = false;
                WorkOrderModel workOrderModel = this.listWorkOrders.Where(wps => wps.LineNo == LineNo).FirstOrDefault();
                if (workOrderModel != null && workOrderModel.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction && workOrderModel.SectionDischarges != null)
                {
                    int count = workOrderModel.SectionDischarges.Count(s => s.SectionDischargeStatus == SectionDischargeEnum.Discharging);
                    if (count > 0)
                    {
                        Switch = true;
                    }
                    else
                    {
                        Switch = false;
                    }
                }
                else
                {
                    Switch = false;
                }

                return Switch;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Restarts weighing for the first InProduction order. Each scale formula gets the order's
        /// CurrentBatch and TargetBatch, and the host scale of the same type is told to start
        /// measuring.
        /// </summary>
        private void WeighRun()
        {
            try
            {
                WorkOrderModel workOrderModel = this.listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (workOrderModel != null && workOrderModel.ScaleFormulaModels != null)
                {
                    // The numeric comparison skips formulas whose ScaleType has an underlying
                    // value of zero or less.
                    foreach (ScaleFormulaModel ItemScaleFormula in workOrderModel.ScaleFormulaModels.Where(s => s.ScaleType > 0))
                    {
                        ItemScaleFormula.CurrentBatch = workOrderModel.CurrentBatch;
                        ItemScaleFormula.Batch = workOrderModel.TargetBatch;
                        ScaleEx ScaleEx = this.HostScales.Where(sp => sp.ScaleProperty.ScaleType == ItemScaleFormula.ScaleType).FirstOrDefault();
                        // Formulas whose scale type has no matching host scale are skipped without
                        // a log entry.
                        if (ScaleEx != null)
                        {
                            ScaleEx.MeasurementStart(1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工单结束
        /// </summary>
        public override void WorkOrderEnd(bool HostScale, string WorkOrderNo)
        {
            try
            {
                // Ends an order by dropping it from the metering queue and then signalling a batch
                // change with an empty order number and batch 0.
                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0},计量结束移除计量队列", WorkOrderNo));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");

                // RemoveAll drops every entry with this order number, including duplicates.
                this.listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                OnWorkOrderBatchChange("", 0, true);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }

        public override void SystemStart()
        {
            try
            {
                // Loads the work orders for the configured lines and runs Ready only when loading
                // succeeds.
                arrLog = new ArrayList();
                arrLog.Add("执行系统启动前");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                arrLog = new ArrayList();
                arrLog.Add("执行系统启动");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                if (GetWorkOrder(MachineAttribute.Lines, true) == true)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("Ready方法执行前");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                    Ready(true);
                    arrLog = new ArrayList();
                    arrLog.Add("Ready方法执行后");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("系统启动失败");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "Station");
                    // Clears the loading flag on a failed start so the machine does not stay in
                    // the loading state.
                    this.SystemState.Loading = false;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }

        }

        /// <summary>
        ///初始化PLC引导握手程序类  
        /// </summary>
        private void InitLoadHandshakeACALL()
        {
            // CommType 0 selects ZJPLCRepuestHandshake, and any other value selects
            // PLCRepuestHandshake. Both are bound to the OPC UA group named A_Call on the machine
            // session.
            try
            {
                if (MachineOpcServer.CommType == 0)
                {
                    PLCRequestHandshakeA_Call = new ZJPLCRepuestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(n => n.Name == "A_Call").FirstOrDefault());
                }
                else
                {
                    PLCRequestHandshakeA_Call = new PLCRepuestHandshake(MachineOpcuaSession, MachineOpcServer.Groups.Where(n => n.Name == "A_Call").FirstOrDefault());
                }
                // The four handshake stages are wired here; only the device-action stage's handler
                // is shown below, and it drives the next step.
                PLCRequestHandshakeA_Call.DeviceActionComplete += PLCRequestHandshakeA_Call_DeviceActionComplete;
                PLCRequestHandshakeA_Call.ReceiveONComplete += PLCRequestHandshakeA_Call_ReceiveONComplete;
                PLCRequestHandshakeA_Call.RequestOFFComplete += PLCRequestHandshakeA_Call_RequestOFFComplete;
                PLCRequestHandshakeA_Call.ReceiveOFFComplete += PLCRequestHandshakeA_Call_ReceiveOFFComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// PLC 写入true
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        /// <param name="requestHandle"></param>
        private void PLCRequestHandshakeA_Call_DeviceActionComplete(object ActionEventArgs, object requestHandle)
        {
            try
            {
                // The PLC side of the A_Call handshake has switched on, so the PC answers by
                // writing its own receive signal through ReceiveCompleteON.
                arrLog = new ArrayList();
                arrLog.Add("PLC ACall点位同时ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "ACALL");

                arrLog = new ArrayList();
                arrLog.Add("开始写入PC ACall TRUE");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Formula, "ACALL");

                PLCRequestHandshakeA_Call.ReceiveCompleteON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
    }
}
