/*
 * Handles scale events for PCMachine: measurement finished, discharge flag done, discharge
 * finished, check-weigh finished and middle-bucket discharge finished. Each handler finds the host
 * scale in HostScales by ScaleType. Most handlers also find the work order in listWorkOrders by
 * the order number of the scale's current or held section. They update section states in the
 * order's ScaleFormulaModels and the KeepReady/DischargeComplete flags in its SectionDischarges,
 * then call into the scale (DischargeRun, MiddleDischargeRun, MeasurementStart) or the
 * machine-level judges. Four handlers each take their own lock object, but all of them share the
 * arrLog field, and exceptions are logged and not rethrown.
 */
using Common;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using System;
using System.Collections;
using System.Linq;

namespace ControllerLib.Business.Component
{
    public partial class PCMachine : CustomMachine
    {
        /// <summary>
        /// Runs when a scale reports its measurement finished. It marks the scale's
        /// MeasuringSection Complete, then marks the lowest-numbered InMeasurement section formula
        /// of that scale Complete. A middle scale then discharges only if its StaySection is
        /// waiting. Any other scale flags its discharge entries for that section as ready and lets
        /// HostScaleReadyJudge decide whether the host can go on.
        /// </summary>
        void Scale_OnReceiveData(ScaleAttribute ScaleProperty)
        {
            try
            {
                //防止连续添加 注意顺序
                lock (lockReceiveData)
                {
                    // arrLog is a shared field, so it is replaced with a fresh list before each
                    // write and earlier messages are not logged again.
                    arrLog = new ArrayList();
                    arrLog.Add("称量结束，数据上传");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                    // FirstOrDefault takes the first scale whose ScaleType matches, so any later
                    // duplicates are ignored; with no match, the else branch below only logs.
                    ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                    // A section whose order number is empty or whitespace counts as no measurement
                    // in progress.
                    if (scale != null && scale.MeasuringSection != null && !string.IsNullOrWhiteSpace(scale.MeasuringSection.WorkOrderNo))
                    {
                        // The measuring section is marked Complete even if the order or formula
                        // lookups below find nothing.
                        scale.MeasuringSection.SectionProductionEnum = SectionProductionEnum.Complete;
                        WorkOrderModel model = listWorkOrders.Where(wps => wps.WorkOrderNo == scale.MeasuringSection.WorkOrderNo).FirstOrDefault();

                        if (model != null && model.ScaleFormulaModels != null)
                        {
                            // A scale with no formula in this order stops here without any log
                            // entry.
                            ScaleFormulaModel scaleModel = model.ScaleFormulaModels.Where(st => st.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                            if (scaleModel != null && scaleModel.SectionFormulaModels != null)
                            {
                                // Sections are completed in ascending Section order: with sections
                                // 1 and 2 both InMeasurement, section 1 becomes Complete first. If
                                // no section is InMeasurement, nothing more happens.
                                SectionFormulaModel sectionFormula = scaleModel.SectionFormulaModels.Where(scs => scs.SectionProductionEnum == SectionProductionEnum.InMeasurement).OrderBy(se => se.Section).FirstOrDefault();
                                if (sectionFormula != null)
                                {
                                    sectionFormula.SectionProductionEnum = SectionProductionEnum.Complete;
                                    // A middle scale discharges at this point only when its
                                    // StaySection exists and is WaitingMeasuring; otherwise the
                                    // discharge starts later from Scale_OnMiddleDischargeComplete.
                                    if (scale.ScaleProperty.IsMiddleScale)
                                    {
                                        if (scale.StaySection != null && scale.StaySection.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring)
                                        {
                                            //还能继续排料 则判断
                                            scale.DischargeRun();
                                        }
                                    }
                                    else
                                    {
                                        // For a scale without a middle bucket, the end of
                                        // measurement already means its material for the section
                                        // is ready.
                                        if (model.SectionDischarges != null)
                                        {
                                            // Discharge entries are matched by the formula's
                                            // section number, not by MeasuringSection.Section.
                                            SectionDischargeModel sectionDischarge = model.SectionDischarges.Where(s => s.Section == sectionFormula.Section).FirstOrDefault();
                                            if (sectionDischarge != null && sectionDischarge.ScaleDischarges != null)
                                            {
                                                //排料状态重置
                                                foreach (ScaleDischargeModel item in sectionDischarge.ScaleDischarges)
                                                {
                                                    if (item.ScaleType == ScaleProperty.ScaleType)
                                                    {
                                                        // KeepReady stays true until
                                                        // Scale_OnDischargeComplete clears it and sets
                                                        // DischargeComplete.
                                                        item.KeepReady = true;
                                                        arrLog = new ArrayList();
                                                        // The placeholders are out of order: {0} is the work
                                                        // order, {1} the batch, {2} the section and {3} the
                                                        // scale type.
                                                        arrLog.Add(string.Format("计量完成，不存在中间桶磅秤{3} 工单号{0},批次{1}，段{2}备妥", sectionDischarge.WorkOrderNo, scale.MeasuringSection.CurrentBatch, sectionDischarge.Section, ScaleProperty.ScaleType.ToString()));
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, "Station");

                                                    }
                                                }

                                            }

                                        }
                                        // Called even when no entry was flagged, so readiness is
                                        // judged again after every completed non-middle
                                        // measurement.
                                        HostScaleReadyJudge();
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("未查询到当前磅秤信息或正在计量的工单 CustomMachine_OnReceiveData");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());
                    }



                }

            }
            catch (Exception exc)
            {
                // The exception is logged and not rethrown, so the code that raised the event
                // never sees it.
                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);

            }
        }


        /// <summary>
        /// Sends a finished discharge flag to MiddleDischargeRun for a middle scale and to
        /// DischargeRun otherwise. If no scale matches, the exception that follows is logged by the
        /// catch.
        /// </summary>
        void CustomMachine_OnDischargeFlagComplete(ScaleAttribute ScaleProperty)
        {
            try
            {
                ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                if (scale.ScaleProperty.IsMiddleScale)
                {
                    scale.MiddleDischargeRun();
                }
                else
                {
                    scale.DischargeRun();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.工控机拓展);
            }

        }


        /// <summary>
        /// Runs when a measuring scale has emptied. It sets this scale's discharge entries for the
        /// current section to not ready and complete, then disposes MeasuringSection. If every
        /// section formula is Complete, it may advance the batch. If any section is still waiting,
        /// it restarts measurement. Last, HostScaleSectionDischargeCompleteJudge evaluates the
        /// section.
        /// </summary>
        void Scale_OnDischargeComplete(ScaleAttribute ScaleProperty)
        {
            try
            {
                lock (lockDischargeComplete)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("计量磅秤排料完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                    ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                    if (scale != null && scale.MeasuringSection != null && !string.IsNullOrWhiteSpace(scale.MeasuringSection.WorkOrderNo))
                    {
                        WorkOrderModel model = listWorkOrders.Where(wps => wps.WorkOrderNo == scale.MeasuringSection.WorkOrderNo).FirstOrDefault();
                        if (model != null && model.SectionDischarges != null)
                        {
                            // The section is read from MeasuringSection here, before that section
                            // is disposed below.
                            SectionDischargeModel sectionDischarge = model.SectionDischarges.Where(s => s.Section == scale.MeasuringSection.Section).FirstOrDefault();
                            if (sectionDischarge != null && sectionDischarge.ScaleDischarges != null)
                            {
                                //排料状态重置
                                foreach (ScaleDischargeModel item in sectionDischarge.ScaleDischarges)
                                {
                                    if (item.ScaleType == ScaleProperty.ScaleType)
                                    {
                                        // These are the final flags for a finished discharge: no
                                        // longer waiting and marked done.
                                        item.KeepReady = false;
                                        item.DischargeComplete = true;
                                    }
                                }

                            }

                        }
                        // This must come after the flag reset, because the lookups above read
                        // MeasuringSection's WorkOrderNo and Section.
                        scale.MeasuringSection.Dispose();


                        if (model != null && model.ScaleFormulaModels != null)
                        {
                            ScaleFormulaModel scaleModel = model.ScaleFormulaModels.Where(st => st.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                            if (scaleModel != null && scaleModel.SectionFormulaModels != null)
                            {
                                // The batch rolls over only when the Complete count equals the
                                // total, so every section of this scale is finished; an empty
                                // section list also passes (0 == 0).
                                if (scaleModel.SectionFormulaModels.Count(scs => scs.SectionProductionEnum == SectionProductionEnum.Complete) == scaleModel.SectionFormulaModels.Count)
                                {

                                    //完成计量后推加批次号处理
                                    arrLog = new ArrayList();
                                    arrLog.Add("所有段计量完成");

                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                                    // Continuous batching here applies only to a machine with
                                    // exactly one line.
                                    if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1 && MachineAttribute.IsContinuousBatch)
                                    {

                                        arrLog = new ArrayList();
                                        arrLog.Add("当前为连续生产");

                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                                        // Example: with Batch 3 and CurrentBatch 2, CurrentBatch
                                        // becomes 3 and all sections go back to WaitingMeasuring;
                                        // at CurrentBatch 3, MeteringEnd is set and
                                        // OnScaleMetering is raised instead.
                                        if (scaleModel.CurrentBatch < scaleModel.Batch)
                                        {

                                            scaleModel.CurrentBatch++;

                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("磅秤批次加 1 ,当前批次{0}", scaleModel.CurrentBatch));
                                            arrLog.Add("段计量状态修改为等待计量中");

                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                                            // Resetting to WaitingMeasuring makes the check below
                                            // true, so the next batch's measurement starts at
                                            // once.
                                            scaleModel.SectionFormulaModels.ForEach((scs) => scs.SectionProductionEnum = SectionProductionEnum.WaitingMeasuring);

                                        }
                                        else
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("连续计量，磅秤计量已结束");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());
                                            // The flag is set before the event is raised, so
                                            // listeners see it already set.
                                            scaleModel.MeteringEnd = true;
                                            OnScaleMetering();
                                        }


                                    }



                                }

                                // This is checked after the rollover, so both a freshly reset
                                // batch and the unfinished sections of the current batch trigger
                                // MeasurementStart.
                                if (scaleModel.SectionFormulaModels.Count(scs => scs.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring) > 0)
                                {
                                    //还没完成完成的段 则执行写入
                                    arrLog = new ArrayList();
                                    arrLog.Add("有待计量的段，执行写入计量旗标");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                                    scale.MeasurementStart(1);
                                }



                            }

                        }

                        // Runs whenever the scale and its order number were found, even if the
                        // work order lookup failed.
                        HostScaleSectionDischargeCompleteJudge();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("未查询到当前磅秤信息或正在计量的工单 CustomMachine_OnDischargeComplete");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);

            }
        }





        /// <summary>
        /// Runs when check-weigh finishes. It flags this scale's discharge entries for the section
        /// as ready and keeps a Complete copy of the section as StaySection. It then disposes
        /// MeasuringSection so the scale can measure again and judges host readiness before the
        /// batch handling.
        /// </summary>
        void CustomMachine_OnCheckComplete(ScaleAttribute ScaleProperty)
        {
            try
            {
                lock (lockCheckComplete)
                {

                    arrLog = new ArrayList();
                    arrLog.Add("检重完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());

                    ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                    if (scale != null && scale.MeasuringSection != null && !string.IsNullOrWhiteSpace(scale.MeasuringSection.WorkOrderNo))
                    {
                        WorkOrderModel model = listWorkOrders.Where(wps => wps.WorkOrderNo == scale.MeasuringSection.WorkOrderNo).FirstOrDefault();
                        if (model != null && model.SectionDischarges != null)
                        {
                            SectionDischargeModel sectionDischarge = model.SectionDischarges.Where(s => s.Section == scale.MeasuringSection.Section).FirstOrDefault();
                            if (sectionDischarge != null && sectionDischarge.ScaleDischarges != null)
                            {
                                //排料状态重置
                                foreach (ScaleDischargeModel item in sectionDischarge.ScaleDischarges)
                                {
                                    if (item.ScaleType == ScaleProperty.ScaleType)
                                    {
                                        // On this path, the end of check-weigh is what marks this
                                        // scale's part of the section ready.
                                        item.KeepReady = true;
                                        arrLog = new ArrayList();
                                        arrLog.Add(string.Format("检重完成，磅秤{3} 工单号{0},批次{1}，段{2}备妥", sectionDischarge.WorkOrderNo, scale.MeasuringSection.CurrentBatch, sectionDischarge.Section, ScaleProperty.ScaleType.ToString()));
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, "Station");

                                    }
                                }

                            }

                        }

                        // A deep copy is needed because MeasuringSection is disposed on the next
                        // lines; Scale_OnMiddleDischargeComplete later uses the copy's WorkOrderNo
                        // and Section to find its discharge entries.
                        scale.StaySection = Convert.XMLConvert.DeepCopy(scale.MeasuringSection);
                        scale.StaySection.SectionProductionEnum = SectionProductionEnum.Complete;
                        scale.MeasuringSection.Dispose();
                        // Readiness is judged before the next measurement is started below.
                        HostScaleReadyJudge();



                        if (model != null && model.ScaleFormulaModels != null)
                        {
                            ScaleFormulaModel scaleModel = model.ScaleFormulaModels.Where(st => st.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();
                            if (scaleModel != null && scaleModel.SectionFormulaModels != null)
                            {
                                // The rollover works like the one in Scale_OnDischargeComplete,
                                // but it tests only IsContinuousBatch without the line count, and
                                // at the last batch it sets no MeteringEnd and raises no event.
                                if (scaleModel.SectionFormulaModels.Count(scs => scs.SectionProductionEnum == SectionProductionEnum.Complete) == scaleModel.SectionFormulaModels.Count)
                                {
                                    //完成计量后推加批次号处理

                                    if (MachineAttribute.IsContinuousBatch)
                                    {
                                        if (scaleModel.CurrentBatch < scaleModel.Batch)
                                        {
                                            scaleModel.CurrentBatch++;
                                            scaleModel.SectionFormulaModels.ForEach((scs) => scs.SectionProductionEnum = SectionProductionEnum.WaitingMeasuring);
                                        }
                                    }



                                }

                                // Any waiting section restarts measurement, so the scale can
                                // refill while StaySection waits for its middle discharge.
                                if (scaleModel.SectionFormulaModels.Count(scs => scs.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring) > 0)
                                {
                                    scale.MeasurementStart(1);
                                }
                            }

                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("未查询到当前磅秤信息或正在计量的工单 CustomMachine_OnDischargeComplete");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);

            }
        }





        /// <summary>
        /// 中间磅秤完成
        /// </summary>
        private void Scale_OnMiddleDischargeComplete(ScaleAttribute ScaleProperty)
        {
            try
            {
                // Runs when the middle bucket has discharged. It marks the held StaySection's
                // entries for this scale complete, disposes StaySection and runs the
                // section-discharge judge. If a measurement already finished while the bucket was
                // busy, it starts that measurement's discharge into the now-empty bucket.
                lock (lockMiddleDischargeComplete)
                {
                  
                    ScaleEx scale = HostScales.Where(sp => sp.ScaleProperty.ScaleType == ScaleProperty.ScaleType).FirstOrDefault();

                    if (scale != null)
                    {
                        // Without a held section that has an order number, the flag reset is
                        // skipped, but the judge and the discharge check below still run.
                        if (scale.StaySection != null && !string.IsNullOrWhiteSpace(scale.StaySection.WorkOrderNo))
                        {
                            WorkOrderModel model = listWorkOrders.Where(wps => wps.WorkOrderNo == scale.StaySection.WorkOrderNo).FirstOrDefault();

                            if (model != null && model.SectionDischarges != null)
                            {
                                SectionDischargeModel sectionDischarge = model.SectionDischarges.Where(s => s.Section == scale.StaySection.Section).FirstOrDefault();
                                if (sectionDischarge != null && sectionDischarge.ScaleDischarges != null)
                                {
                                    //排料状态重置
                                    foreach (ScaleDischargeModel item in sectionDischarge.ScaleDischarges)
                                    {
                                        if (item.ScaleType == ScaleProperty.ScaleType)
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("修改排料状态为排料完成");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.磅秤检查步骤, ScaleProperty.ScaleType.ToString());
                                            // This leaves the same final flags as a direct
                                            // discharge in Scale_OnDischargeComplete.
                                            item.KeepReady = false;
                                            item.DischargeComplete = true;

                                        }
                                    }
                                }


                            }


                            // The section is disposed only after the flags are set, because the
                            // lookups above read StaySection's WorkOrderNo and Section.
                            scale.StaySection.Dispose();



                        }

                        // Runs whenever the scale was found, even if there was no held section.
                        HostScaleSectionDischargeCompleteJudge();
                        // A measurement that ended while StaySection was still held is not
                        // discharged in Scale_OnReceiveData; it is discharged here instead.
                        if (scale.MeasuringSection != null && !string.IsNullOrWhiteSpace(scale.MeasuringSection.WorkOrderNo) && scale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                        {
                            scale.DischargeRun();
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);

            }
        }



        /// <summary>
        /// Starts production on a single-line machine with orders queued. It passes the first
        /// order's number and 2 to OnUpdateWorkOrderState, marks every queued order InProduction,
        /// rebuilds CurrentWorkOrder and then calls WeighRun. The method is virtual, so a derived
        /// machine can replace it.
        /// </summary>
        public virtual void SystemRunning()
        {
            try
            {

                if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() > 1)
                {

                }
                else if (MachineAttribute.Lines != null && MachineAttribute.Lines.Count() == 1)
                {
                    if (listWorkOrders.Count > 0)
                    {
                        // The Count > 0 check keeps index 0 in range.
                        OnUpdateWorkOrderState(listWorkOrders[0].WorkOrderNo, 2);
                        // Every order is set InProduction, not just the first;
                        // RefreshCurrentBatchFormula then picks the first InProduction order,
                        // which is listWorkOrders[0].
                        listWorkOrders.ForEach(ps => ps.WorkOrderProductionEnum = WorkOrderProductionEnum.InProduction);
                        // This must run after the state change, because it selects orders by
                        // InProduction.
                        RefreshCurrentBatchFormula();
                        // Weighing starts only after CurrentWorkOrder holds the new formula
                        // details.
                        WeighRun();
                    }
                }


            }
            catch (Exception exc)
            {

                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);


            }
        }




        /// <summary>
        /// Rebuilds CurrentWorkOrder from the first InProduction order. It copies the header fields
        /// and SectionDischarges, and flattens the section formula details of every non-rubber
        /// scale into one list, each tagged with scale number, section and the order's batch. It
        /// may raise a batch-change event for the rubber scale and refreshes the schedule.
        /// </summary>
        protected void RefreshCurrentBatchFormula()
        {
            try
            {
                // Clearing first keeps details from piling up across refreshes. If no order
                // qualifies, the list stays empty, but the header fields keep their old values.
                CurrentWorkOrder.FormulaDetailModels.Clear();
                WorkOrderModel model = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();//获取第一个工单号
                // An order qualifies only if at least one scale formula has a ScaleType whose
                // integer value is above zero.
                if (model != null && model.ScaleFormulaModels != null && model.ScaleFormulaModels.Count(ft => (int)ft.ScaleType > 0) > 0)
                {
                    CurrentWorkOrder.WorkOrderNo = model.WorkOrderNo;
                    CurrentWorkOrder.FormulaNo = model.FormulaNo;
                    CurrentWorkOrder.FormulaName = model.FormulaName;
                    CurrentWorkOrder.Batch = model.Batch;
                    CurrentWorkOrder.CurrentBatch = model.CurrentBatch;
                    CurrentWorkOrder.LineNo = model.LineNo;
                    // Assigns the model's SectionDischarges collection itself, so flag changes the
                    // handlers make on the model also show through CurrentWorkOrder.
                    CurrentWorkOrder.SectionDischarges = model.SectionDischarges;

                    // After the loop this holds the CurrentBatch of the last rubber-scale formula,
                    // or 0 if there is none.
                    int RubberCode = 0;
                    foreach (ScaleFormulaModel scaleModel in model.ScaleFormulaModels)
                    {
                        if (scaleModel.ScaleType != ScaleTypeEnum.RubberScale && scaleModel.SectionFormulaModels != null)
                        {
                            foreach (SectionFormulaModel sectionformulaMolde in scaleModel.SectionFormulaModels)
                            {
                                if (sectionformulaMolde.FormulaDetailModels != null)
                                {
                                    foreach (FormulaDetailModel fdm in sectionformulaMolde.FormulaDetailModels)
                                    {
                                        // Each copy takes the order's CurrentBatch, not the
                                        // scale's own batch, and ScaleNo is the integer value of
                                        // ScaleType.
                                        CurrentWorkOrder.FormulaDetailModels.Add(new FormulaDetailModel
                                        {
                                            Sequence = fdm.Sequence,
                                            WorkOrderNo = model.WorkOrderNo,
                                            CurrentBatch = model.CurrentBatch,
                                            ScaleNo = (int)scaleModel.ScaleType,
                                            Section = sectionformulaMolde.Section,
                                            MaterialNo = fdm.MaterialNo,
                                            MaterialName = fdm.MaterialName,
                                            SetValue = fdm.SetValue
                                        });
                                    }
                                }

                            }
                        }

                        // Rubber-scale details are left out of the flat list; only that scale's
                        // batch counter is recorded.
                        if (scaleModel.ScaleType == ScaleTypeEnum.RubberScale)
                        {
                            RubberCode = scaleModel.CurrentBatch;
                        }
                    }



                    //切换工单排序的问题

                    if (model.ScaleFormulaModels.Count(ft => ft.ScaleType == ScaleTypeEnum.RubberScale) > 0)
                    {
                        // 胶
                        if (RubberCode < model.CurrentBatch)
                        {
                            // Example: with the order at batch 4 and the rubber scale at 3,
                            // OnWorkOrderBatchChange(order, 4, true) is raised; with the rubber
                            // scale at 4 or higher, nothing is raised.
                            OnWorkOrderBatchChange(model.WorkOrderNo, model.CurrentBatch, true);
                        }

                    }

                    // The schedule is updated only when an order qualified.
                    UpdateWorkOrderSchedule();


                }
                // Raised with CurrentWorkOrder whether or not an order qualified, unless an
                // exception was thrown above.
                OnRefreshWorkOrder(CurrentWorkOrder);

            }
            catch (Exception exc)
            {

                // Any failure during the rebuild is logged, and CurrentWorkOrder may be left
                // partly filled.
                Log.GetIns().WriteErrorLog(exc, Log.LogType.工控机拓展);

            }
        }

    }
}
