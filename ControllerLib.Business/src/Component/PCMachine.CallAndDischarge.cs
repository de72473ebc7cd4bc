/*
 * Handles the call signals of the A and B lines, and the discharge and batch-completion steps that
 * follow them. All of these work on the shared listWorkOrders list and write through the shared
 * arrLog field. A call takes the work order held for its line, fetching one through GetWorkOrder
 * when none is held. The order is started with RefreshCurrentBatchFormula and WeighRun only when
 * no order is InProduction; otherwise it is just flagged as called. A later call on a started
 * order asks ButtonDischargeJudge and then DischargeRun, which opens the first waiting section and
 * starts each of its scales on its own background worker after a delay. HostScaleReadyJudge, under
 * a lock, records a finished batch once the last waiting section's scales all report ready, then
 * calls ProcessHostDischarge.
 */
using System;
using System.Linq;
using CommonControl;
using ControllerLib.Business.Scales;
using Common;
using System.Collections;
using System.ComponentModel;
using ControllerLib.Business.Model;
using ControllerLib.Business.Enum;
using ControllerModel;
using System.Threading;
using System.Data.SqlClient;
using ControllerDAL;
using System.Data;
using Newtonsoft.Json;
using ICMQTT;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// 胶片的PC自动误差控制扫、呼叫、下料，小料，校正
    /// </summary>
    public partial class PCMachine : CustomMachine
    {
        #region PC相关方法
        /// <summary>
        /// 叫料A
        /// </summary>
        private void Call_A()
        {
            // Any exception from the steps below is only written to the error log, so a failing
            // call signal is dropped without retry.
            try
            {
                //PLC A线叫料信号-进料信号
                //根据机台运行状态执行不同动作
                //自动生产，判断是否有条码进入或手动触发进行排料，计量运行
                //自动维护，判断是否有条码进入或手动触发进行排料运行
                //手动维护，跳过
                //自动运行，多线在A下料排料，单线判断排料
                arrLog = new ArrayList();
                arrLog.Add("A 叫料信号 执行判断");
                arrLog.Add("机台状态" + MachineAttribute.SystemButtonRun.ToString());
                arrLog.Add(string.Format("机台本地{0}", SystemState.Loacl));
                arrLog.Add(string.Format("机台远端{0}", SystemState.Remote));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                // Only the Run state reacts. In any other state, and also when Lines is null or
                // empty, the signal ends after the log entry above.
                if (MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.Run)
                {
                    // With two or more lines, the A signal always serves the first entry of Lines;
                    // entries after the second are never read in this file.
                    if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                    {
                        //多线
                        arrLog = new ArrayList();
                        arrLog.Add("多线");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                        // Only the first order in the list for this line is taken, so other orders
                        // for the same line are not looked at while this one remains in
                        // listWorkOrders.
                        WorkOrderModel workOrderModel = listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[0]).FirstOrDefault();
                        if (workOrderModel != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("存在下料的工单");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                            // Call marks an order that has already been called once; a further
                            // signal on it is treated as a request to discharge rather than to
                            // start.
                            if (workOrderModel.Call)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("已经叫料，执行判断判断");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                //已经叫料了，判断可不可以排料
                                bool isDischarge = ButtonDischargeJudge(MachineAttribute.Lines[0], true, false);
                                // A called order that is not InProduction was queued behind
                                // another running order; it logs and waits instead of discharging.
                                if (workOrderModel.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                                {
                                    if (isDischarge == true)
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("可以排料，执行排料动作");
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                        //可以排料
                                        DischargeRun();
                                    }
                                    else
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("不可以可以排料");
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                    }
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前工单还未生产，不可以可以排料");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                    //当前工单还未生产一个批次
                                }
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("未叫料");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                //未叫料
                                //没有正在生产的工单就叫料，有的话提示
                                if (listWorkOrders.Count(ps => ps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction) == 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("叫料成功，执行计量动作");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                    // State 2 is reported in both the start and the queue
                                    // branches, so a queued order reports the same state as a
                                    // started one.
                                    OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, 2);
                                    workOrderModel.Call = true;
                                    // Setting InProduction is what later lets DischargeRun and
                                    // HostScaleReadyJudge find this order, since both search for
                                    // the first InProduction order.
                                    workOrderModel.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction;
                                    RefreshCurrentBatchFormula();
                                    WeighRun();
                                }
                                else
                                {
                                    // Queued: Call is set but the production state is left
                                    // unchanged, so the next A signal reaches the called branch
                                    // and logs that the order has not started yet.
                                    OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, 2);
                                    workOrderModel.Call = true;
                                    arrLog = new ArrayList();
                                    arrLog.Add("有正在生产的工单");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                }
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("不存在下料的工单,执行获取数据库工单");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                            //没有只需要下料的工单
                            //从接口获取工单
                            GetWorkOrder(new string[] { MachineAttribute.Lines[0] }, false);
                            WorkOrderModel workOrder = listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[0]).FirstOrDefault();
                            if (workOrder != null)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("有需要生产的工单");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                //有需要生产的工单
                                //下发呼叫并且执行小料，有2个工单生产的时候提示
                                if (listWorkOrders.Count(ps => ps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction) == 0)
                                {
                                    OnUpdateWorkOrderState(workOrder.WorkOrderNo, 2);
                                    workOrder.Call = true;
                                    workOrder.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction;
                                    RefreshCurrentBatchFormula();
                                    WeighRun();
                                }
                                else
                                {
                                    OnUpdateWorkOrderState(workOrder.WorkOrderNo, 2);
                                    workOrder.Call = true;
                                    arrLog = new ArrayList();
                                    arrLog.Add("有正在生产的工单");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                                }
                            }
                            else
                            {
                                // When no order is found after the fetch, the signal ends with
                                // only this log entry.
                                arrLog = new ArrayList();
                                arrLog.Add("没有需要生产的工单");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                            }
                        }
                    }
                    else if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("单线,执行排料判断");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                        //单线
                        //判断排料
                        bool isDischarge = ButtonDischargeJudge(MachineAttribute.Lines[0], true, false);
                        //已经叫料了，判断可不可以排料
                        if (isDischarge)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("可以排料,执行排料");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                            //可以排料
                            DischargeRun();
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("不可以排料");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "ACALL");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch above, including those thrown inside GetWorkOrder,
                // WeighRun or DischargeRun, end up here.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 叫料B
        /// </summary>
        private void Call_B()
        {
            // Mirrors Call_A for the second entry of Lines, and writes its log under the BCALL
            // tag.
            try
            {
                //PLC B线叫料信号-下料信号
                //根据机台运行状态执行不同动作
                //自动生产，判断是否有条码进入或手动触发进行排料，计量运行
                //自动维护，判断是否有条码进入或手动触发进行排料运行
                //手动维护，跳过
                //自动运行，多线在A下料排料，单线不处理
                arrLog = new ArrayList();
                arrLog.Add("A 叫料信号 执行判断");
                arrLog.Add("机台状态" + MachineAttribute.SystemButtonRun.ToString());
                arrLog.Add(string.Format("机台本地{0}", SystemState.Loacl));
                arrLog.Add(string.Format("机台远端{0}", SystemState.Remote));
                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                // Outside the Run state the B signal only leaves the log entry above.
                if (MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.Run)
                {
                    if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("多线");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                        //多线
                        WorkOrderModel workOrderModel = listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[1]).FirstOrDefault();
                        if (workOrderModel != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("存在生产的工单");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                            if (workOrderModel.Call)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("已经叫料，判断是否排料");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                //已经叫料了，判断可不可以排料
                                bool isDischarge = ButtonDischargeJudge(MachineAttribute.Lines[1], true, false);
                                // A called order that is not InProduction stays queued, and this
                                // signal only logs.
                                if (workOrderModel.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction)
                                {
                                    if (isDischarge == true)
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("可以排料，执行排料");
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                        //可以排料
                                        DischargeRun();
                                    }
                                    else
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("不可以可以排料");
                                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                    }
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前工单还未生产,不可以可以排料");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                    //当前工单还未生产一个批次
                                }
                            }
                            else
                            {
                                //未叫料
                                //没有正在生产的工单就叫料，有的话提示
                                if (listWorkOrders.Count(ps => ps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction) == 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("无正在生产的工单，执行生产");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                    // State 2 is reported whether the order is started or only
                                    // queued.
                                    OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, 2);
                                    workOrderModel.Call = true;
                                    workOrderModel.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction;
                                    RefreshCurrentBatchFormula();
                                    WeighRun();
                                }
                                else
                                {
                                    // Queued: the order is marked as called but not InProduction,
                                    // so its next B signal goes to the called branch.
                                    OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, 2);
                                    workOrderModel.Call = true;
                                    arrLog = new ArrayList();
                                    arrLog.Add("有正在生产的工单");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                }


                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("不存在生产的工单，获取数据库所需要的工单");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                            //没有需要的工单
                            //从接口获取工单
                            GetWorkOrder(new string[] { MachineAttribute.Lines[1] }, false);
                            WorkOrderModel workOrder = listWorkOrders.Where(wps => wps.LineNo == MachineAttribute.Lines[1]).FirstOrDefault();
                            if (workOrder != null)
                            {
                                // Same start-or-queue rule as for an order that was already held.
                                if (listWorkOrders.Count(ps => ps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction) == 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("获取到工单，执行生产");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                    OnUpdateWorkOrderState(workOrder.WorkOrderNo, 2);
                                    workOrder.Call = true;
                                    workOrder.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction;
                                    RefreshCurrentBatchFormula();
                                    WeighRun();
                                }
                                else
                                {
                                    // The fetched order is flagged as called and reported with
                                    // state 2, but it waits behind the running order.
                                    OnUpdateWorkOrderState(workOrder.WorkOrderNo, 2);
                                    workOrder.Call = true;
                                    arrLog = new ArrayList();
                                    arrLog.Add("获取到工单，有工单正在生产");
                                    Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                                }
                            }
                            else
                            {
                                // When no order is found after the fetch, the signal ends with
                                // only this log entry.
                                arrLog = new ArrayList();
                                arrLog.Add("没有获取到工单，执行生产");
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                            }
                        }
                    }
                    else
                    {
                        // This else branch also catches a null or empty Lines, so the B signal
                        // only logs on any machine without a second line.
                        arrLog = new ArrayList();
                        arrLog.Add("单线,B线不存在单线叫料");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "BCALL");
                        //单线

                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料启动 计量和排料启动
        /// </summary>
        protected void DischargeRun()
        {
            //排料动作先查询工单是否可以排料
            //计量站是启动工单计量，排料站是排料
            try
            {
                // arrLog collects the whole discharge record and is written once at the end, even
                // when no order or section is found.
                arrLog = new ArrayList();
                arrLog.Add("开始排料");
                // The order is chosen by production state alone, regardless of which line's signal
                // led here.
                WorkOrderModel workOrderModel = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (workOrderModel != null && workOrderModel.SectionDischarges != null)
                {
                    //批次段排料计量
                    SectionDischargeModel itemSection = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge).FirstOrDefault();
                    if (itemSection != null && itemSection.ScaleDischarges != null)
                    {
                        //排料站
                        arrLog.Add(string.Format("工单号{0},批次{1}，排料段{2}", itemSection.WorkOrderNo, itemSection.CurrentBatch, itemSection.Section));
                        arrLog.Add(string.Format("排料磅秤{0}", string.Join(",", itemSection.ScaleDischarges.Select(sn => sn.ScaleType.ToString()))));
                        arrLog.Add("修改为正在排料");
                        // The status changes before any scale starts, so a repeat call during the
                        // delays below opens the next section rather than this one again.
                        itemSection.SectionDischargeStatus = ControllerLib.Business.Enum.SectionDischargeEnum.Discharging;
                        // Each scale of the section gets its own worker, so the delays all run
                        // from the same start. Intervals 0 and 3 start the first scale at once and
                        // the second about 3 s later, not 3 s after the first.
                        foreach (ScaleDischargeModel ItemDischarge in itemSection.ScaleDischarges)
                        {
                            //延时
                            using (BackgroundWorker backgroundWorkerDischarge = new BackgroundWorker())
                            {
                                // The lambda captures ItemDischarge; since C# 5 each foreach
                                // iteration has its own variable, so each worker sees its own
                                // scale entry.
                                backgroundWorkerDischarge.DoWork += (send, args) =>
                                {
                                    try
                                    {
                                        // The scale is matched by ScaleType among HostScales. When
                                        // no scale matches, the worker sleeps and then does
                                        // nothing else.
                                        ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ItemDischarge.ScaleType).FirstOrDefault();
                                        short sideNO = 0;
                                        // Interval is in seconds, and the sleep blocks only this
                                        // worker's thread, not the caller.
                                        System.Threading.Thread.Sleep(ItemDischarge.Interval * 1000);
                                        // Side number: 1 when the order's line is the first entry
                                        // of Lines, 2 when it is the second, 0 on a single-line
                                        // machine. An order whose line matches neither entry also
                                        // keeps 0.
                                        if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                                        {
                                            //两面
                                            if (workOrderModel.LineNo == MachineAttribute.Lines[0])
                                            {
                                                sideNO = 1;
                                            }
                                            else if (workOrderModel.LineNo == MachineAttribute.Lines[1])
                                            {
                                                sideNO = 2;
                                            }
                                        }
                                        else if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1)
                                        {
                                            sideNO = 0;
                                        }
                                        //物料正在输送动作标志信号写true
                                        if (scale != null)
                                        {
                                            // The computed side is passed to DischargeStart on the
                                            // matched scale.
                                            scale.DischargeStart(sideNO);
                                        }
                                        // Result is set only when no exception occurs, and the
                                        // completion handler below does not read it.
                                        args.Result = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        Common.Log.GetIns().WriteErrorLog(ex);
                                    }
                                };
                                // The completion handler only disposes the worker.
                                backgroundWorkerDischarge.RunWorkerCompleted += (send, args) =>
                                {
                                    backgroundWorkerDischarge.Dispose();
                                };
                                backgroundWorkerDischarge.RunWorkerAsync();
                            }
                        }
                    }
                }
                // The discharge record is logged under the Station tag, separately from the ACALL
                // and BCALL entries.
                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "Station");
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 磅秤计量是否完成判断
        /// </summary>
        private void HostScaleReadyJudge()
        {
            try
            {
                // The lock keeps concurrent calls from interleaving the check-then-update of
                // FinishBatch and the completion records below.
                lock (lockScaleReadyJudge)
                {
                    //排料同段中的磅秤是否完成
                    WorkOrderModel workOrderModel = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                    if (workOrderModel != null && workOrderModel.SectionDischarges != null)
                    {
                        //批次段排料计量
                        int discharge = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge).Count();
                        if (discharge > 0)
                        {
                            SectionDischargeModel itemSection = workOrderModel.SectionDischarges.Where(s => s.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge).FirstOrDefault();
                            if (itemSection != null && itemSection.ScaleDischarges != null)
                            {
                                //排料判断
                                if (itemSection.ScaleDischarges.Count(kr => kr.KeepReady == false) == 0)
                                {
                                    // Completion is recorded only for the last waiting section;
                                    // earlier ready sections go straight to ProcessHostDischarge.
                                    if (discharge == 1)
                                    {
                                        WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                                        workOrderCompletionModel.WorkOrderNo = workOrderModel.WorkOrderNo;
                                        workOrderCompletionModel.Batch = workOrderModel.CurrentBatch;
                                        //工单批次
                                        if (workOrderCompletionModel.Batch > workOrderModel.FinishBatch)
                                        {
                                            // FinishBatch is raised in memory before the two
                                            // writes. If either write throws, the catch below only
                                            // logs, and later calls for the same batch skip this
                                            // block.
                                            workOrderModel.FinishBatch = workOrderCompletionModel.Batch;
                                            //实绩表
                                            AddWorkOrderCompletion(workOrderCompletionModel);
                                            //完成批次
                                            UpdateWorkOrderFinishBatch(workOrderCompletionModel.WorkOrderNo, workOrderCompletionModel.Batch);
                                        }
                                        //工单状态更新
                                        if (workOrderModel.CurrentBatch >= workOrderModel.TargetBatch)
                                        {
                                            OnUpdateWorkOrderState(workOrderModel.WorkOrderNo, workOrderModel.TargetBatch < workOrderModel.Batch ? 1 : 3);
                                        }
                                    }
                                    // ProcessHostDischarge is called for every ready section, last
                                    // or not, after any completion record.
                                    ProcessHostDischarge();
                                }
                                // This entry is logged whenever a waiting section exists, ready or
                                // not, and lists each scale's type together with its KeepReady
                                // value.
                                arrLog = new ArrayList();
                                arrLog.Add("磅秤计量和排完完成 备妥判断");
                                arrLog.Add(string.Format("工单号{0},批次{1}，段{2}备妥", itemSection.WorkOrderNo, itemSection.CurrentBatch, itemSection.Section));
                                arrLog.Add(string.Format("排料磅秤{0}", string.Join(",", itemSection.ScaleDischarges.Select(sn => sn.ScaleType.ToString() + sn.KeepReady.ToString()))));
                                Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Station, "Station");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the completion writes, the state update or ProcessHostDischarge
                // are only logged here, and the lock is released on the way out.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
       
        #endregion
    }
}
