/*
 * Runs the rubber-scale side of a mixing machine controller by putting sections of the
 * in-production work order onto one of three scale front ends and moving on as each section
 * finishes. The constructor picks the front end from MachineAttribute flags: a barcode-scan-only
 * scale, a manual-entry scale, or a weighed scale, and wires that scale's events. RubberWeighRun
 * loads the lowest waiting section into the scale's MeasuringSection. Each completion event calls
 * RubberWeighComplete, then discharge or flag logic, then RubberNextWeighRun, which moves to the
 * next section or batch or ends metering. WorkOrderEnd drops the order from listWorkOrders once
 * its batches and discharges are done. Work-order lists, the scale objects and their RemoteCall
 * and StaySection state are shared with a background task that publishes scale status over MQTT
 * once a second.
 */
using ControllerLib.Business.Convert;
using ControllerLib.Business.Enum;
using ControllerLib.Business.Model;
using ControllerLib.Business.Scales;
using Common;
using ControllerModel;
using MonitorJsonFormat;
using Newtonsoft.Json;
using Opc.Ua.Reference.Client.Device;
using RedisService.DeviceItem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MQTTnet.Protocol;
using ICMQTT;
using FormulaDetailModel = ControllerLib.Business.Model.FormulaDetailModel;
using WorkOrderModel = ControllerLib.Business.Model.WorkOrderModel;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// Extends PCMachine; listWorkOrders, MachineAttribute, CurrentWorkOrder, SystemState, the
    /// three scale fields, icmqttRealTime and arrLog are not declared here, so they come from the
    /// base chain and are shared with its logic.
    /// </summary>
    public class RubberMachine : PCMachine
    {
        /// <summary>
        /// Second MQTT client, used only for the HMI monitor topic; it stays null unless the HMI
        /// rubber MQTT config is enabled, and SendRubberHMIRealTime returns at once while it is
        /// null.
        /// </summary>
        private ICMQTT.ICClient Rubber_MQTT_icmqttRealTime = null;

        /// <summary>
        /// The base constructor runs first, and this body then reads MachineAttribute, OpcuaConfig
        /// and MQTTSetting to choose and build the rubber scale.
        /// </summary>
        public RubberMachine(Dictionary<string, string> systemConfig, List<Server> OpcServers, List<DeviceService> RedisServices, Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, System.Collections.Hashtable> LanguageDic)
            : base(systemConfig, OpcServers, RedisServices, AlarmLanguage, LanguageDic)
        {
            // Any exception here is logged and swallowed, so construction can stop part way, for
            // example with a scale created but no MQTT client and no publishing task.
            try
            {
                if (MachineAttribute.ExistRubberScale)
                {
                    // Uses the first OPC server whose CommType matches the machine and whose Num
                    // is 0; if none matches, FirstOrDefault yields null and that null goes
                    // straight to the scale constructor.
                    Server opcServer = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == 0).FirstOrDefault();
                    // The three modes are exclusive and checked in order: RubberOnlyScan wins over
                    // ManualScaleUse, and the weighed RubberScale is built only when neither flag
                    // is set, so the constructor assigns just one of the three scale fields.
                    if (MachineAttribute.RubberOnlyScan)
                    {
                        // Scan mode reports a finished section through OnSectionComplete and the
                        // later flag handshake through OnSectionFlagOffComplete; these two events
                        // drive the whole scan cycle in this class.
                        RubberScaleScan = new RubberScaleScanEx(systemConfig, new RubberScaleAttribute() { ScaleType = ScaleTypeEnum.RubberScale }, this.OpcuaConfig, opcServer);
                        RubberScaleScan.OnSectionComplete += new RubberScaleScanEx.ScaleActionEventArgs(RubberScaleScan_OnSectionComplete);
                        RubberScaleScan.OnSectionFlagOffComplete += new RubberScaleScanEx.ScaleActionEventArgs(RubberScaleScan_OnSectionFlagOffComplete);
                    }
                    else if (MachineAttribute.ManualScaleUse)
                    {
                        // Manual mode has the same two-event cycle as scan mode, handled by the
                        // ManualScale handlers further down.
                        ManualScale = new ManualScaleEx(systemConfig, new RubberScaleAttribute() { ScaleType = ScaleTypeEnum.RubberScale }, this.OpcuaConfig, opcServer);
                        ManualScale.OnSectionComplete += new ManualScaleEx.ScaleActionEventArgs(ManualScale_OnSectionComplete);
                        ManualScale.OnSectionFlagOffComplete += new ManualScaleEx.ScaleActionEventArgs(ManualScale_OnSectionFlagOffComplete);
                    }
                    else
                    {
                        // The weighed scale raises four events: weighing done, scale discharge
                        // done, discharge from the middle bin done, and a call for material, each
                        // routed to a RubberScale_ handler below.
                        RubberScale = new RubberScale(systemConfig, new RubberScaleAttribute() { ScaleType = ScaleTypeEnum.RubberScale }, this.OpcuaConfig, opcServer);
                        RubberScale.OnReceiveData += new RubberScale.ScaleActionEventArgs(RubberScale_OnReceiveData);
                        RubberScale.OnDischargeComplete += new RubberScale.ScaleActionEventArgs(RubberScale_OnDischargeComplete);
                        RubberScale.OnMiddleDischargeComplete += new RubberScale.ScaleActionEventArgs(RubberScale_OnMiddleDischargeComplete);
                        RubberScale.OnCall += new RubberScale.ScaleActionEventArgs(RubberScale_OnCall);
                    }
                }

                // The extra client is built only when the HMI rubber MQTT settings are switched
                // on; otherwise only the inherited icmqttRealTime, if any, publishes.
                if (MQTTSetting.HMI_Rubber_MQTT_Config.IsUse)
                {
                    // A fresh GUID is used as the client id, so two controller instances never
                    // send the broker the same id.
                    Rubber_MQTT_icmqttRealTime = new ICClient(new ClientOptions { clientId = Guid.NewGuid().ToString(), IP = MQTTSetting.HMI_Rubber_MQTT_Config.IP, port = MQTTSetting.HMI_Rubber_MQTT_Config.port, pwd = MQTTSetting.HMI_Rubber_MQTT_Config.pwd, uid = MQTTSetting.HMI_Rubber_MQTT_Config.uid });
                    // Both handlers only write a line to the detail log.
                    Rubber_MQTT_icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    Rubber_MQTT_icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                // Publishing starts here even when no rubber scale exists; SendThread itself
                // returns without a task when both MQTT clients are null.
                SendThread();

            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        #region 设备启动相关

        /// <summary>
        /// Start-up order matters: the base system starts first, and only then is the first rubber
        /// section loaded, so the work-order list the base prepares is in place.
        /// </summary>
        public override void SystemRunning()
        {
            base.SystemRunning();

            // 称量系统启动
            if (MachineAttribute.ExistRubberScale)
            {
                RubberWeighRun();
            }
        }

        /// <summary>
        /// 查询需要计量的工单
        /// </summary>
        public void RubberWeighRun()
        {
            // Finds the first InProduction work order, its RubberScale formula and that formula's
            // lowest-numbered WaitingMeasuring section. It marks the section InMeasurement, fills
            // the active scale's MeasuringSection from it, and starts measuring. Each missing link
            // is logged to the scale log and the method returns with no further change. When there
            // is no in-production order, nothing is logged at all.
            try
            {
                //1.查询当前执行中的磅秤配方信息
                var currentWordOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                // A work order with no scale formulas is treated like no work order, so no rubber
                // metering starts.
                if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null)
                {
                    //查询胶料磅秤批次信息
                    ScaleFormulaModel currentScaleModel = currentWordOrder.ScaleFormulaModels.Where(st => st.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                    if (currentScaleModel != null && currentScaleModel.SectionFormulaModels != null)
                    {
                        //查询下一段需要计量的段
                        SectionFormulaModel sectionFormulaModel = currentScaleModel.SectionFormulaModels.Where(scs => scs.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring).OrderBy(se => se.Section).FirstOrDefault();
                        // OrderBy makes the lowest section go first; with sections 1, 2 and 3
                        // where 1 is Complete, section 2 is picked even if the list stores 3
                        // before 2.
                        if (sectionFormulaModel != null)
                        {
                            // The section takes the scale formula's Batch and CurrentBatch so its
                            // copy into MeasuringSection carries the batch it belongs to.
                            sectionFormulaModel.Batch = currentScaleModel.Batch;
                            sectionFormulaModel.CurrentBatch = currentScaleModel.CurrentBatch;
                            // The state is set before any scale is checked, so the section stays
                            // InMeasurement even when the scale is absent or has no materials;
                            // RubberWeighComplete later looks it up by this state.
                            sectionFormulaModel.SectionProductionEnum = SectionProductionEnum.InMeasurement;
                            //计量下一段料后检查旧料完成批次与当前批次
                            if (currentWordOrder.ScaleFormulaModels.Count(ft => ft.ScaleType > ScaleTypeEnum.None) > 0)
                            {
                                //有胶料、补充胶料料，两种秤（按胶补秤批次） 
                                if (currentScaleModel.CurrentBatch > currentWordOrder.CurrentBatch)
                                {
                                    // Passes the order number, the scale's batch and true to the
                                    // inherited batch-change hook.
                                    this.OnWorkOrderBatchChange(currentWordOrder.WorkOrderNo, currentScaleModel.CurrentBatch, true);
                                }
                            }

                            //磅秤计量下一段胶料(传数据给机台)
                            if (MachineAttribute.RubberOnlyScan)
                            {
                                //扫码段胶
                                if (MachineAttribute.ExistRubberScale && this.RubberScaleScan != null)
                                {
                                    // MeasuringSection is the scale's own working copy; each field
                                    // is assigned from the order and formula, and later code reads
                                    // these values rather than the work-order models.
                                    RubberScaleScan.MeasuringSection.SectionProductionEnum = SectionProductionEnum.InMeasurement;
                                    RubberScaleScan.MeasuringSection.FormulaName = currentWordOrder.FormulaName;
                                    RubberScaleScan.MeasuringSection.FormulaNo = currentWordOrder.FormulaNo;
                                    RubberScaleScan.MeasuringSection.WorkOrderNo = currentWordOrder.WorkOrderNo;
                                    RubberScaleScan.MeasuringSection.CurrentBatch = currentScaleModel.CurrentBatch;
                                    RubberScaleScan.MeasuringSection.Batch = currentScaleModel.Batch;
                                    RubberScaleScan.MeasuringSection.Section = sectionFormulaModel.Section;
                                    // MaxSection is the highest section number, not a count; for
                                    // sections 1, 2 and 4 it is 4. Completion checks compare
                                    // Section with it to spot the last section of a batch.
                                    RubberScaleScan.MeasuringSection.MaxSection = currentScaleModel.SectionFormulaModels.Max(s => s.Section);

                                    // The existing collection is cleared when present and created
                                    // when not, so the section always starts with no materials
                                    // from the previous section.
                                    if (RubberScaleScan.MeasuringSection.FormulaDetailModels != null) RubberScaleScan.MeasuringSection.FormulaDetailModels.Clear();
                                    else RubberScaleScan.MeasuringSection.FormulaDetailModels = new AsyncObservableCollection<RubberFormulaDetailModel>();
                                    //读取胶料组件有效信号，有效组件扫码计量
                                    foreach (FormulaDetailModel formulaDetail in sectionFormulaModel.FormulaDetailModels)
                                    {
                                        // In scan mode a material is included only when
                                        // RubberChecks has an entry for its MaterialType with
                                        // exactly four values and the fourth is "Y"; other
                                        // materials are skipped. Set value, drop and tolerance are
                                        // not copied in this mode.
                                        if (RubberScaleScan.ScaleProperty.RubberChecks.ContainsKey(formulaDetail.MaterialType) &&
                                            RubberScaleScan.ScaleProperty.RubberChecks[formulaDetail.MaterialType].Count() == 4 &&
                                            RubberScaleScan.ScaleProperty.RubberChecks[formulaDetail.MaterialType][3] == "Y")
                                        {
                                            RubberScaleScan.MeasuringSection.FormulaDetailModels.Add(new RubberFormulaDetailModel
                                            {
                                                Section = formulaDetail.Section,
                                                MaterialNo = formulaDetail.MaterialNo,
                                                MaterialName = formulaDetail.MaterialName,
                                                RubberBarcodeScanEnum = RubberBarcodeScanEnum.NotScanning,
                                                MeteringEnum = MeteringEnum.WaitMetering,
                                                MaterialType = formulaDetail.MaterialType
                                            });
                                        }
                                    }

                                    // The first listed material becomes the active one and the
                                    // rest wait. With nothing to scan, the scale is not started
                                    // and the section is left InMeasurement.
                                    if (RubberScaleScan.MeasuringSection.FormulaDetailModels.Count > 0)
                                    {
                                        RubberScaleScan.MeasuringSection.FormulaDetailModels[0].MeteringEnum = MeteringEnum.Metering;
                                        // Scan and manual scales are started with
                                        // MeasurementStart; the weighed scale is started
                                        // differently further down.
                                        RubberScaleScan.MeasurementStart();
                                    }
                                    else
                                    {
                                        // Reached when every material of the section was filtered
                                        // out, so nothing new will happen for this section until
                                        // other code changes its state.
                                        arrLog = new ArrayList();
                                        arrLog.Add("没有原料需要计量RubberMachine_RubberWeighRun");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                    }
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("未查询到当前磅秤信息RubberMachine_RubberWeighRun");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                }
                            }
                            else if (MachineAttribute.ManualScaleUse)
                            {
                                //手动录入条码
                                if (MachineAttribute.ExistRubberScale && this.ManualScale != null)
                                {
                                    ManualScale.MeasuringSection.SectionProductionEnum = SectionProductionEnum.InMeasurement;
                                    ManualScale.MeasuringSection.FormulaName = currentWordOrder.FormulaName;
                                    ManualScale.MeasuringSection.FormulaNo = currentWordOrder.FormulaNo;
                                    ManualScale.MeasuringSection.WorkOrderNo = currentWordOrder.WorkOrderNo;
                                    ManualScale.MeasuringSection.CurrentBatch = currentScaleModel.CurrentBatch;
                                    ManualScale.MeasuringSection.Batch = currentScaleModel.Batch;
                                    ManualScale.MeasuringSection.Section = sectionFormulaModel.Section;
                                    ManualScale.MeasuringSection.MaxSection = currentScaleModel.SectionFormulaModels.Max(s => s.Section);

                                    if (ManualScale.MeasuringSection.FormulaDetailModels != null) ManualScale.MeasuringSection.FormulaDetailModels.Clear();
                                    else ManualScale.MeasuringSection.FormulaDetailModels = new AsyncObservableCollection<RubberFormulaDetailModel>();

                                    // Manual mode copies every material with no RubberChecks
                                    // filter, including set value, drop and both tolerances, each
                                    // cast to double.
                                    foreach (FormulaDetailModel formulaDetail in sectionFormulaModel.FormulaDetailModels)
                                    {
                                        ManualScale.MeasuringSection.FormulaDetailModels.Add(new RubberFormulaDetailModel
                                        {
                                            Section = formulaDetail.Section,
                                            MaterialNo = formulaDetail.MaterialNo,
                                            MaterialName = formulaDetail.MaterialName,
                                            SetValue = (double)formulaDetail.SetValue,
                                            RubberBarcodeScanEnum = RubberBarcodeScanEnum.NotScanning,
                                            MeteringEnum = MeteringEnum.WaitMetering,
                                            Drop = (double)formulaDetail.Drop,
                                            OverproofDown = (double)formulaDetail.OverproofDown,
                                            OverproofUp = (double)formulaDetail.OverproofUp,
                                            MaterialType = formulaDetail.MaterialType
                                        });
                                    }

                                    // Same start rule as scan mode: the first material is marked
                                    // Metering and the manual scale is started only when the list
                                    // is not empty.
                                    if (ManualScale.MeasuringSection.FormulaDetailModels.Count > 0)
                                    {
                                        ManualScale.MeasuringSection.FormulaDetailModels[0].MeteringEnum = MeteringEnum.Metering;
                                        ManualScale.MeasurementStart();
                                    }
                                    else
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("没有原料需要计量RubberMachine_RubberWeighRun");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                    }
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("未查询到当前磅秤信息RubberMachine_RubberWeighRun");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                }
                            }
                            else
                            {
                                //扫码、称量系统
                                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                                {
                                    // The weighed scale's section is filled the same way as in the
                                    // other two modes, so all three publish and finish with the
                                    // same fields.
                                    RubberScale.MeasuringSection.SectionProductionEnum = SectionProductionEnum.InMeasurement;
                                    RubberScale.MeasuringSection.FormulaName = currentWordOrder.FormulaName;
                                    RubberScale.MeasuringSection.FormulaNo = currentWordOrder.FormulaNo;
                                    RubberScale.MeasuringSection.WorkOrderNo = currentWordOrder.WorkOrderNo;
                                    RubberScale.MeasuringSection.CurrentBatch = currentScaleModel.CurrentBatch;
                                    RubberScale.MeasuringSection.Batch = currentScaleModel.Batch;
                                    RubberScale.MeasuringSection.Section = sectionFormulaModel.Section;
                                    RubberScale.MeasuringSection.MaxSection = currentScaleModel.SectionFormulaModels.Max(s => s.Section);

                                    if (RubberScale.MeasuringSection.FormulaDetailModels != null) RubberScale.MeasuringSection.FormulaDetailModels.Clear();
                                    else RubberScale.MeasuringSection.FormulaDetailModels = new AsyncObservableCollection<RubberFormulaDetailModel>();

                                    foreach (FormulaDetailModel formulaDetail in sectionFormulaModel.FormulaDetailModels)
                                    {
                                        RubberScale.MeasuringSection.FormulaDetailModels.Add(new RubberFormulaDetailModel
                                        {
                                            Section = formulaDetail.Section,
                                            MaterialNo = formulaDetail.MaterialNo,
                                            MaterialName = formulaDetail.MaterialName,
                                            SetValue = (double)formulaDetail.SetValue,
                                            RubberBarcodeScanEnum = RubberBarcodeScanEnum.NotScanning,
                                            MeteringEnum = MeteringEnum.WaitMetering,
                                            Drop = (double)formulaDetail.Drop,
                                            OverproofDown = (double)formulaDetail.OverproofDown,
                                            OverproofUp = (double)formulaDetail.OverproofUp,
                                            MaterialType = formulaDetail.MaterialType
                                        });
                                    }

                                    // The first material becomes active and the weighed scale is
                                    // started by writing the formula to it.
                                    if (RubberScale.MeasuringSection.FormulaDetailModels.Count > 0)
                                    {
                                        RubberScale.MeasuringSection.FormulaDetailModels[0].MeteringEnum = MeteringEnum.Metering;
                                        // FormulaWrite is called with 1; the other modes call
                                        // MeasurementStart instead.
                                        RubberScale.FormulaWrite(1);
                                    }
                                    else
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("没有原料需要计量RubberMachine_RubberWeighRun");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                    }
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("未查询到当前磅秤信息RubberMachine_RubberWeighRun");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                }
                            }
                        }
                        else
                        {
                            // No WaitingMeasuring section is left; RubberNextWeighRun handles this
                            // case itself before calling here, so this log appears mainly on a
                            // direct call such as start-up.
                            arrLog = new ArrayList();
                            arrLog.Add("未查询到需要下载段配方RubberMachine_RubberWeighRun");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                        }
                    }
                    else
                    {
                        // The order is in production but has no rubber-scale formula or no
                        // sections.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("工单{0}未查询到需要下载段配方RubberMachine_RubberWeighRun", currentWordOrder.WorkOrderNo));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void RubberNextWeighRun()
        {
            // Decides what follows a finished section. If any section is still WaitingMeasuring,
            // RubberWeighRun picks the lowest one. If none is left, every section is reset to
            // WaitingMeasuring and the batch count moves on, or metering ends after the last
            // batch. Example: Batch 3, CurrentBatch 2, sections 1 and 2 Complete gives a reset,
            // CurrentBatch 3 and section 1 of batch 3.
            try
            {
                //1.查询当前执行中的磅秤配方信息
                var currentWordOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null)
                {
                    //查询胶号磅秤批次信息
                    ScaleFormulaModel currentScaleModel = currentWordOrder.ScaleFormulaModels.Where(st => st.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                    if (currentScaleModel != null && currentScaleModel.SectionFormulaModels != null)
                    {
                        //查询下一段需要计量的段
                        SectionFormulaModel sectionFormulaModel = currentScaleModel.SectionFormulaModels.Where(kr => kr.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring).FirstOrDefault();
                        // This lookup has no ordering; it only tests that a waiting section
                        // exists, and RubberWeighRun then picks the lowest one.
                        if (sectionFormulaModel != null)
                        {
                            RubberWeighRun();
                        }
                        else
                        {
                            //没有需要下载的配方，检查是否继续计量
                            //修改为待计量
                            currentScaleModel.SectionFormulaModels.ForEach(sds => sds.SectionProductionEnum = SectionProductionEnum.WaitingMeasuring);
                            // The reset to WaitingMeasuring happens before this test, so after the
                            // final batch every section is back to WaitingMeasuring; the HostScale
                            // branch of WorkOrderEnd checks for exactly that state.
                            if (currentScaleModel.CurrentBatch < currentScaleModel.Batch)
                            {
                                // The batch counter lives on the scale formula; RubberWeighRun
                                // copies it into the section and may then raise a batch change on
                                // the order.
                                currentScaleModel.CurrentBatch++;
                                RubberWeighRun();
                            }
                            else
                            {
                                // Past the last batch the rubber scale is flagged as finished, and
                                // the inherited OnScaleMetering hook is raised.
                                currentScaleModel.MeteringEnd = true;
                                OnScaleMetering();
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        #endregion
        #region 常规胶料秤相关事件
        /// <summary>
        /// 收到称量完成信号
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void RubberScale_OnReceiveData(RubberScaleAttribute ScaleProperty)
        {
            // Runs when the weighed scale reports a section weighed. RubberWeighComplete first
            // records the section as Complete in the work-order model. Then, with a conveyor, the
            // scale discharges only while StaySection has room. Without a conveyor,
            // ProcessRubberDischarge discharges the scale once its own section reads Complete.
            try
            {
                //写入数据库
                RubberWeighComplete();
                //称量系统
                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                {
                    //1.检查是否有输送机
                    if (MachineAttribute.ExistRubberConveyor)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("存在输送机");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                        // StaySection holds discharged sections waiting downstream; once it
                        // reaches RubberSNum entries the scale keeps its load. Example: with
                        // RubberSNum 2 and two entries queued, nothing happens here, and
                        // OnMiddleDischargeComplete later frees a slot and discharges.
                        if (RubberScale.StaySection.Count >= ScaleProperty.RubberSNum)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("输送机有料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                            //有料不排放
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("输送机没有料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                            //没料判断是否叫料信号
                            if (this.RubberScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("执行磅秤排料");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                                RubberScale.DischargeRun();
                            }
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有输送机");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                        // With no conveyor the virtual hook is used, so a subclass can change this
                        // step; by default it runs RubberCall.
                        ProcessRubberDischarge();
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 完成段工单称量
        /// </summary>
        private void RubberWeighComplete()
        {
            // Marks the lowest InMeasurement rubber section Complete. It then records a finished
            // batch when CurrentWorkOrder has no formula details of its own and no rubber section
            // remains incomplete. When that batch is the last one, it reports the order state. All
            // three scale modes call it first on section completion.
            try
            {
                //1.查询当前执行中的磅秤配方信息
                WorkOrderModel currentWordOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null)
                {
                    //查询胶号磅秤批次信息
                    ScaleFormulaModel currentScaleModel = currentWordOrder.ScaleFormulaModels.Where(st => st.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                    if (currentScaleModel != null && currentScaleModel.SectionFormulaModels != null)
                    {
                        //改变段批次状态及批次
                        SectionFormulaModel sectionFormulaModel = currentScaleModel.SectionFormulaModels.Where(scs => scs.SectionProductionEnum == SectionProductionEnum.InMeasurement).OrderBy(se => se.Section).FirstOrDefault();
                        // If no section is InMeasurement, nothing is marked, but the completion
                        // check below still runs.
                        if (sectionFormulaModel != null)
                        {
                            //完成段
                            sectionFormulaModel.SectionProductionEnum = SectionProductionEnum.Complete;
                        }

                        // The first test reads CurrentWorkOrder, the inherited property, not the
                        // local order found in listWorkOrders; the two are separate references.
                        if(CurrentWorkOrder.FormulaDetailModels.Count==0 && currentScaleModel.SectionFormulaModels.Count(kr => kr.SectionProductionEnum != SectionProductionEnum.Complete) == 0)
                        {
                            WorkOrderCompletionModel finish = new WorkOrderCompletionModel();
                            finish.WorkOrderNo = currentWordOrder.WorkOrderNo;
                            finish.Batch = currentScaleModel.CurrentBatch;
                            // FinishBatch keeps a batch from being recorded twice: with
                            // FinishBatch 2, a repeat for batch 2 does nothing, while batch 3 is
                            // added as a completion, stored and saved through
                            // UpdateWorkOrderFinishBatch.
                            if (finish.Batch > currentWordOrder.FinishBatch)
                            {
                                currentWordOrder.FinishBatch = finish.Batch;
                                AddWorkOrderCompletion(finish);
                                UpdateWorkOrderFinishBatch(finish.WorkOrderNo, finish.Batch);
                            }
                            //判断工单是否完成，判断所有段是否完成
                            if (currentScaleModel.CurrentBatch >= currentScaleModel.Batch)
                            {
                                // The state code is 1 when TargetBatch is below Batch and 3
                                // otherwise; for example TargetBatch 4 with Batch 5 gives 1, and 5
                                // with 5 gives 3. The same rule is used in every state update in
                                // this class.
                                this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentScaleModel.TargetBatch < currentScaleModel.Batch ? 1 : 3);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 磅秤排料
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void RubberScale_OnDischargeComplete(RubberScaleAttribute ScaleProperty)
        {
            // Runs after the weighed scale has emptied. With a conveyor, the section is queued on
            // StaySection and the discharge logic runs again, which may empty the middle bin at
            // once. Without a conveyor, the pending call flag is cleared and the order is ended if
            // this was the last section of the last batch. Either way the scale section is
            // disposed and the next section or batch is started.
            try
            {
                //称量系统
                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                {
                    //1.检查是否有输送机
                    if (MachineAttribute.ExistRubberConveyor)
                    {
                        //将本次投掷到输送机上
                        RubberScale.StaySection.Add(XMLConvert.DeepCopy(this.RubberScale.MeasuringSection));
                        // Queueing comes before ProcessRubberDischarge, so RubberCall counts the
                        // new entry when it compares StaySection with RubberSNum.
                        ProcessRubberDischarge();
                    }
                    else
                    {
                        //没有输送机需要叫料小料
                        this.RubberScale.ScaleProperty.RemoteCall = false;
                        //num计算是否完成
                        //写入工单完成旗标
                        if (RubberScale.MeasuringSection.CurrentBatch >= RubberScale.MeasuringSection.Batch && this.RubberScale.MeasuringSection.Section == this.RubberScale.MeasuringSection.MaxSection)
                        {
                            this.WorkOrderEnd(false, RubberScale.MeasuringSection.WorkOrderNo);
                        }
                    }

                    // The end-of-order check reads MeasuringSection before this Dispose, and
                    // RubberNextWeighRun then refills the same object through RubberWeighRun, so
                    // this order must stay.
                    this.RubberScale.MeasuringSection.Dispose();
                    //进行下一段计量
                    RubberNextWeighRun();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        /// <summary>
        /// 中间仓排料
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void RubberScale_OnMiddleDischargeComplete(RubberScaleAttribute ScaleProperty)
        {
            // Runs when the middle bin has emptied. If StaySection was full, its oldest entry at
            // index 0 is removed in first-in, first-out order; if that entry was the last section
            // of its last batch, the order is ended. Then, if the scale already holds a completed
            // section, it discharges into the freed slot.
            try
            {
                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                {
                    // Only a full queue is popped, since the middle discharge is only started by
                    // RubberCall when StaySection has at least RubberSNum entries.
                    if (RubberScale.StaySection.Count >= RubberScale.ScaleProperty.RubberSNum)
                    {
                        // The oldest queued section is checked because it is the one the middle
                        // bin just passed on, not the section now on the scale.
                        RubberSectionFormulaModel StaySectionNow = this.RubberScale.StaySection.FirstOrDefault();
                        if (StaySectionNow.CurrentBatch >= StaySectionNow.Batch && StaySectionNow.Section == StaySectionNow.MaxSection)
                        {
                            this.WorkOrderEnd(false, StaySectionNow.WorkOrderNo);
                        }
                        // The pending mixer call is cleared after the middle bin has delivered.
                        RubberScale.ScaleProperty.RemoteCall = false;
                        //写入排料完成所有值
                        RubberScale.StaySection.RemoveAt(0);
                    }
                    //中间仓有位置
                    if (RubberScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                    {
                        // This resumes a discharge that OnReceiveData held back while the queue
                        // was full.
                        RubberScale.DischargeRun();
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 磅秤结束工单
        /// </summary>
        /// <param name="HostScale"></param>
        public override void WorkOrderEnd(bool HostScale, string WorkOrderNo)
        {
            // Closes a work order by its number; the order used for the checks is the first
            // InProduction one, and RemoveAll uses the WorkOrderNo argument. With HostScale true,
            // every typed scale is marked finished and the order is removed only once the rubber
            // scale is past its last batch and idle. With false, as every call in this class
            // passes, only the rubber scale is marked finished and removal waits for the order's
            // own batch and discharge state. OnScaleMetering is raised on every path.
            try
            {
                //1.查询当前执行中的磅秤配方信息
                WorkOrderModel currentWordOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                // True means another scale reports its end for the whole order; false is the
                // rubber scale's own end.
                if (HostScale)
                {
                    //判断所有磅秤完成，胶料秤完成
                    if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null)
                    {
                        // Scales of type None are left as they are; all others get MeteringEnd.
                        foreach (ScaleFormulaModel scaleFormulaModel in currentWordOrder.ScaleFormulaModels)
                        {
                            if (scaleFormulaModel.ScaleType != ScaleTypeEnum.None)
                            {
                                scaleFormulaModel.MeteringEnd = true;
                            }
                        }
                        // When the order has no rubber-scale formula, it is dropped at once by the
                        // else branch below.
                        ScaleFormulaModel currentScaleModel = currentWordOrder.ScaleFormulaModels.Where(st => st.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                        if (currentScaleModel != null && currentScaleModel.SectionFormulaModels != null)
                        {
                            // Requires the rubber batch count to be reached and no section
                            // Complete or InMeasurement, which is the all-WaitingMeasuring state
                            // RubberNextWeighRun leaves after the final batch.
                            if (currentScaleModel.CurrentBatch >= currentScaleModel.Batch
                                && currentScaleModel.SectionFormulaModels.Count(ss => ss.SectionProductionEnum == SectionProductionEnum.Complete || ss.SectionProductionEnum == SectionProductionEnum.InMeasurement) == 0)
                            {
                                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                                {
                                    //4.1有输送机检查中间料仓中是否有料，检查输送机是否有料，检查是否叫料
                                    if (MachineAttribute.ExistRubberConveyor)
                                    {
                                        // With a conveyor the order is kept while anything is
                                        // queued or the scale section is not WaitingMeasuring; a
                                        // later WorkOrderEnd call has to finish it.
                                        if (this.RubberScale.StaySection.Count == 0 && this.RubberScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.WaitingMeasuring)
                                        {
                                            // The state update runs only once TargetBatch is
                                            // reached, but removal below happens either way.
                                            if (currentScaleModel.CurrentBatch >= currentScaleModel.TargetBatch)
                                            {
                                                this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentScaleModel.TargetBatch < currentScaleModel.Batch ? 1 : 3);
                                            }
                                            // Removal goes by the passed number; the batch-change
                                            // hook is then given an empty order number and batch
                                            // 0.
                                            listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                                            this.OnWorkOrderBatchChange("", 0, true);
                                        }
                                    }
                                    //没有输送机直接完成
                                    else
                                    {
                                        if (currentScaleModel.CurrentBatch >= currentScaleModel.TargetBatch)
                                        {
                                            this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentScaleModel.TargetBatch < currentScaleModel.Batch ? 1 : 3);
                                        }
                                        listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                                        this.OnWorkOrderBatchChange("", 0, true);
                                    }
                                }

                                // Scan and manual modes finish here without any conveyor or queue
                                // check.
                                if (MachineAttribute.RubberOnlyScan || MachineAttribute.ManualScaleUse)
                                {
                                    if (currentScaleModel.CurrentBatch >= currentScaleModel.TargetBatch)
                                    {
                                        this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentScaleModel.TargetBatch < currentScaleModel.Batch ? 1 : 3);
                                    }
                                    listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                                    this.OnWorkOrderBatchChange("", 0, true);
                                }
                            }
                        }
                        else
                        {
                            // No rubber-scale formula or no sections: the order is removed with no
                            // state update.
                            listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                            this.OnWorkOrderBatchChange("", 0, true);
                        }
                    }
                }
                else
                {
                    // Only the rubber scale's flag is set on this path; other scales keep their
                    // own MeteringEnd.
                    if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null)
                    {
                        ScaleFormulaModel currentScaleModel = currentWordOrder.ScaleFormulaModels.Where(st => st.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                        if (currentScaleModel != null)
                        {
                            currentScaleModel.MeteringEnd = true;
                        }
                    }

                    // When the order has typed scales, removal waits until the order's
                    // CurrentBatch reaches TargetBatch and no SectionDischarges entry is
                    // WaitingDischarge or Discharging; otherwise this call changes nothing
                    // further.
                    if (currentWordOrder != null && currentWordOrder.ScaleFormulaModels != null && currentWordOrder.ScaleFormulaModels.Count(st => st.ScaleType != ScaleTypeEnum.None) > 0)
                    {
                        if (currentWordOrder.CurrentBatch >= currentWordOrder.TargetBatch)
                        {
                            // Example: CurrentBatch 5, TargetBatch 5 and one section still
                            // Discharging leaves the order in the list.
                            if (currentWordOrder.SectionDischarges.Count(kr => kr.SectionDischargeStatus == SectionDischargeEnum.WaitingDischarge || kr.SectionDischargeStatus == SectionDischargeEnum.Discharging) == 0)
                            {
                                this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentWordOrder.TargetBatch < currentWordOrder.Batch ? 1 : 3);
                                listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                                this.OnWorkOrderBatchChange("", 0, true);
                            }
                        }
                    }
                    else
                    {
                        // With no typed scales the order is updated and removed at once, with the
                        // same 1-or-3 state rule using the order's own Batch and TargetBatch.
                        this.OnUpdateWorkOrderState(currentWordOrder.WorkOrderNo, currentWordOrder.TargetBatch < currentWordOrder.Batch ? 1 : 3);
                        listWorkOrders.RemoveAll(w => w.WorkOrderNo == WorkOrderNo);
                        this.OnWorkOrderBatchChange("", 0, true);
                    }
                }
                // Raised whether or not the order was removed, so listeners are told after every
                // call.
                OnScaleMetering();
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 磅秤叫料事件
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void RubberScale_OnCall(RubberScaleAttribute ScaleProperty)
        {
            // The return value is not used here; the mixer call is handled only if RubberCall can
            // discharge now.
            RubberCall();
        }

        /// <summary>
        /// 磅秤叫料
        /// </summary>
        /// <returns></returns>
        private bool RubberCall()
        {
            // Returns true only when a discharge was started. With a conveyor, a full StaySection
            // (count at least RubberSNum) starts the middle-bin discharge. Without one, a Complete
            // scale section starts a scale discharge. In any other state nothing moves and false
            // is returned.
            bool IsDischarge = false;
            try
            {
                if (MachineAttribute.ExistRubberScale && this.RubberScale != null)
                {
                    // With a conveyor, the mixer is fed from the middle bin, not straight from the
                    // scale.
                    if (MachineAttribute.ExistRubberConveyor)
                    {
                        // Example: RubberSNum 1 and one queued section gives a middle discharge;
                        // an empty queue gives false.
                        if (this.RubberScale.StaySection.Count >= this.RubberScale.ScaleProperty.RubberSNum)
                        {
                            this.RubberScale.MiddleDischargeRun();
                            IsDischarge = true;
                        }
                    }
                    else
                    {
                        //1.磅秤小料完成 排料松料门
                        if (this.RubberScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                        {
                            RubberScale.DischargeRun();
                            IsDischarge = true;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
            // A caught exception also gives false, so the caller treats it as nothing discharged.
            return IsDischarge;
        }

        /// <summary>
        /// 处理胶料秤排料
        /// </summary>
        protected virtual void ProcessRubberDischarge()
        {
            // Virtual hook used after weighing and after scale discharge; the default just calls
            // RubberCall and ignores its result.
            try
            {
                RubberCall();
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 获取胶料秤的批次数 
        /// </summary>
        public override int UpdateWorkOrderBatch(bool WorkOrderEnd, int EndBatch = 0)
        {
            // Works out the batch count the order now aims at and pushes it to every copy that
            // holds one. The order's CurrentBatch is raised to EndBatch when ending, then compared
            // with the rubber scale's CurrentBatch, and the larger wins. Example: order at 3,
            // WorkOrderEnd true, EndBatch 4, rubber scale at 5 gives 5. It returns 0 when no order
            // is in production or an exception occurs.
            try
            {
                int CurrentBatch = 0;
                //1.查询当前工单。如果没有胶料秤，批次已补秤为准。
                WorkOrderModel currentWorkOrder = listWorkOrders.Where(wps => wps.WorkOrderProductionEnum == WorkOrderProductionEnum.InProduction).FirstOrDefault();
                if (currentWorkOrder != null)
                {
                    int workOrderBatch = currentWorkOrder.CurrentBatch;
                    // EndBatch is used only when ending and only if above the order's
                    // CurrentBatch; EndBatch 2 with CurrentBatch 3 keeps 3.
                    if (WorkOrderEnd && EndBatch > currentWorkOrder.CurrentBatch)
                    {
                        workOrderBatch = EndBatch;
                    }

                    //2.查询工单的胶料秤，取胶料秤批次为准
                    if (currentWorkOrder.ScaleFormulaModels.Count(s => s.ScaleType == ScaleTypeEnum.RubberScale) > 0)
                    {
                        var scaleFormulaModel = currentWorkOrder.ScaleFormulaModels.Where(s => s.ScaleType == ScaleTypeEnum.RubberScale).FirstOrDefault();
                        // The scale's CurrentBatch is the count it has reached, so the result is
                        // never below the rubber scale's progress.
                        int rubberBatch = scaleFormulaModel.CurrentBatch;

                        //3.工单批次与胶料秤批次选择较大的值
                        if (workOrderBatch > rubberBatch) { CurrentBatch = workOrderBatch; }
                        else { CurrentBatch = rubberBatch; }

                        //修改磅秤批次
                        if (this.RubberScale != null && this.RubberScale.MeasuringSection.WorkOrderNo == currentWorkOrder.WorkOrderNo)
                        {
                            // Each scale section is changed only if it belongs to this order, so a
                            // section still holding another order's data keeps its count.
                            this.RubberScale.MeasuringSection.Batch = CurrentBatch;
                        }
                        if (this.RubberScaleScan != null && this.RubberScaleScan.MeasuringSection.WorkOrderNo == currentWorkOrder.WorkOrderNo)
                        {
                            this.RubberScaleScan.MeasuringSection.Batch = CurrentBatch;
                        }
                        if (this.ManualScale != null && this.ManualScale.MeasuringSection.WorkOrderNo == currentWorkOrder.WorkOrderNo)
                        {
                            this.ManualScale.MeasuringSection.Batch = CurrentBatch;
                        }
                        // The order's Batch is overwritten only when ending; TargetBatch below is
                        // updated on every call.
                        if (WorkOrderEnd)
                        {
                            currentWorkOrder.Batch = CurrentBatch;
                        }
                        // WorkOrderEnd and RubberWeighComplete compare CurrentBatch with
                        // TargetBatch and Batch, so this value decides when the order counts as
                        // finished and whether its state code is 1 or 3.
                        currentWorkOrder.TargetBatch = CurrentBatch;
                        // CurrentWorkOrder is a separate reference from the list entry, so its
                        // Batch is updated on its own when the numbers match.
                        if (this.CurrentWorkOrder.WorkOrderNo == currentWorkOrder.WorkOrderNo)
                        {
                            this.CurrentWorkOrder.Batch = CurrentBatch;
                        }
                        if (currentWorkOrder.ScaleFormulaModels != null)
                        {
                            // Every scale formula of the order gets the same Batch and
                            // TargetBatch, not only the rubber one.
                            currentWorkOrder.ScaleFormulaModels.ForEach(fb => fb.Batch = CurrentBatch);
                            currentWorkOrder.ScaleFormulaModels.ForEach(fb => fb.TargetBatch = CurrentBatch);
                        }
                    }
                    else
                    {
                        // Without a rubber scale the base class decides the batch, and its result
                        // is returned unchanged.
                        CurrentBatch = base.UpdateWorkOrderBatch(WorkOrderEnd, EndBatch);
                    }
                    return CurrentBatch;
                }
                return 0;
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
                return 0;
            }
        }
        #endregion
        /// <summary>
        /// 密炼机入胶料
        /// </summary>
        protected virtual void OnMixerCallRubber()
        {
            // Handles the mixer's call for rubber in weighed mode, and only while
            // SystemState.Remote is set. If RubberCall starts a discharge, nothing more is needed.
            // Otherwise the call is remembered in RemoteCall.
            try
            {
                // Outside remote mode the call is ignored entirely.
                if (this.SystemState.Remote)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机叫胶料信号，胶料秤远端");
                    if (RubberCall())
                    {
                    }
                    else
                    {
                        // This class sets and clears RemoteCall but never reads it; it is cleared
                        // again after a scale or middle-bin discharge.
                        RubberScale.ScaleProperty.RemoteCall = true;
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        public override void Restart(bool Stop = false)
        {
            // Each scale that exists is disposed before the base restart runs.
            if (RubberScale != null) { RubberScale.Dispose(); }
            if (RubberScaleScan != null) RubberScaleScan.Dispose();
            if (ManualScale != null) ManualScale.Dispose();
            base.Restart(false);
        }

        #region MQTT相关

        /// <summary>
        /// 发送实时数据
        /// </summary>
        private void SendThread()
        {
            // Starts one long-running task that publishes four messages and then sleeps a second,
            // forever. Each publisher checks its own client and catches its own errors, so a
            // failed message is skipped only for that second. The loop ends only if an exception
            // escapes those calls; it is then logged and publishing stops for the process.
            try
            {
                // Without either client there is nothing to publish, so no task is created.
                if (icmqttRealTime == null && Rubber_MQTT_icmqttRealTime == null) return;
                // The task is created and started by hand on the default scheduler, and the
                // one-second Sleep blocks its thread between rounds.
                Task GetRealV = new Task(() =>
                {
                    try
                    {

                        // The four publishers run in this fixed order on each pass; the HMI one
                        // uses the second client and the other three use icmqttRealTime.
                        while (true)
                        {
                            SendRubberHMIRealTime();
                            SendRubberList();
                            SendRubberRealTime();
                            SendCurrentProduction();
                            // The one-second pause sets the publishing rate; the messages carry
                            // current state, not a history.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception error)
                    {
                        Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
                    }
                });
                GetRealV.Start();

            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void SendRubberHMIRealTime()
        {
            try
            {
                // Needs only the HMI client; the other publishers check icmqttRealTime instead.
                if (Rubber_MQTT_icmqttRealTime == null) return;
                // Fixed topic with no machine id, unlike the monitor topics below.
                string Topic = "cmd/RubberHMI/RubberMonitor/1";
                RubberHMIHW payload = new RubberHMIHW();
                payload.payload = new MonitorJsonFormat.RubberHMI();
                // Only the weighed scale is read; in scan or manual mode an empty payload is still
                // published every second.
                if (this.RubberScale != null)
                {
                    payload.payload.RealValue_ScaleValue = this.RubberScale.ScaleProperty.ScaleValue.ToString();
                    payload.payload.RealValue_Barcode = this.RubberScale.ScaleProperty.ScanGeneralBarcode;
                    payload.payload.RealValue_ScaleSensor = this.RubberScale.ScaleProperty.ScaleSensor ? "1" : "0";
                    payload.payload.RealValue_ConveyorSensor = this.RubberScale.ScaleProperty.ConveyorSensor ? "1" : "0";
                    payload.payload.RealValue_ScaleRun = this.RubberScale.ScaleProperty.ScaleRun ? "1" : "0";
                    payload.payload.RealValue_ConveyorRun = this.RubberScale.ScaleProperty.ConveyorRun ? "1" : "0";
                    payload.payload.RealValue_Discharge = this.RubberScale.ScaleProperty.Discharge ? "1" : "0";

                    // Flags are sent as the strings "1" and "0", and numbers as their ToString
                    // text.
                    if (this.RubberScale != null && this.RubberScale.MeasuringSection != null && this.RubberScale.MeasuringSection.FormulaDetailModels != null)
                    {
                        for (int i = 0; i < this.RubberScale.MeasuringSection.FormulaDetailModels.Count; i++)
                        {
                            // The HMI format has ten numbered material slots, so index 0 fills
                            // slot 1 and so on; materials beyond the tenth are not sent.
                            switch (i)
                            {
                                case 0:
                                    payload.payload.MaterialList_Material_NO_1 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_1 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_1 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_1 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_1 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_1 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 1:
                                    payload.payload.MaterialList_Material_NO_2 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_2 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_2 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_2 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_2 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_2 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 2:
                                    payload.payload.MaterialList_Material_NO_3 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_3 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_3 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_3 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_3 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_3 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 3:
                                    payload.payload.MaterialList_Material_NO_4 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_4 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_4 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_4 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_4 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_4 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 4:
                                    payload.payload.MaterialList_Material_NO_5 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_5 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_5 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_5 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_5 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_5 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 5:
                                    payload.payload.MaterialList_Material_NO_6 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_6 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_6 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_6 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_6 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_6 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 6:
                                    payload.payload.MaterialList_Material_NO_7 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_7 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_7 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_7 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_7 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_7 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 7:
                                    payload.payload.MaterialList_Material_NO_8 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_8 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_8 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_8 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_8 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_8 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 8:
                                    payload.payload.MaterialList_Material_NO_9 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_9 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_9 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_9 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_9 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_9 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                                case 9:
                                    payload.payload.MaterialList_Material_NO_10 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialNo;
                                    payload.payload.MaterialList_Set_10 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].SetValue.ToString();
                                    payload.payload.MaterialList_Weigh_10 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].ActualValue.ToString();
                                    payload.payload.MaterialList_Status_10 = ((int)this.RubberScale.MeasuringSection.FormulaDetailModels[i].MeteringEnum).ToString();
                                    payload.payload.MaterialList_Section_10 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].Section.ToString();
                                    payload.payload.MaterialList_Barcode_10 = this.RubberScale.MeasuringSection.FormulaDetailModels[i].MaterialBarcode;
                                    break;
                            }
                        }

                        // Section, batch and formula fields are filled only when the material list
                        // exists; otherwise they keep the payload's defaults.
                        payload.payload.RealValue_Section = this.RubberScale.MeasuringSection.Section.ToString(); ;
                        payload.payload.RealValue_CurrentBatch = this.RubberScale.MeasuringSection.CurrentBatch.ToString(); ;
                        payload.payload.RealValue_Batch = this.RubberScale.MeasuringSection.Batch.ToString();
                        payload.payload.RealValue_Formula_NO = this.RubberScale.MeasuringSection.FormulaNo;
                    }
                }
                // Newtonsoft.Json serializes the wrapper, with the fields inside its payload
                // property.
                string content = JsonConvert.SerializeObject(payload);
                this.Rubber_MQTT_icmqttRealTime.Publish(Topic, content);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void SendRubberList()
        {
            try
            {
                // Publishes the material list on the inherited client under the machine's id; with
                // no weighed scale, the message still goes out with an empty list.
                if (icmqttRealTime == null) return;
                //物料列表
                string Topic = string.Format("monitor/json/M/{0}/RubberList", MachineAttribute.MachineID);
                MonitorJsonFormat.RubberModel payload = new MonitorJsonFormat.RubberModel();
                payload.rubberMaterials = new List<MonitorJsonFormat.RubberMaterial>();
                List<MonitorJsonFormat.RubberMaterial> rubbers = new List<MonitorJsonFormat.RubberMaterial>();
                // Both scan and manual modes leave RubberScale unset by the constructor, so this
                // list is filled only in weighed mode.
                if (this.RubberScale != null && this.RubberScale.MeasuringSection != null && this.RubberScale.MeasuringSection.FormulaDetailModels != null)
                {
                    foreach (RubberFormulaDetailModel rubberFormula in this.RubberScale.MeasuringSection.FormulaDetailModels)
                    {
                        MonitorJsonFormat.RubberMaterial rubber = new MonitorJsonFormat.RubberMaterial();
                        rubber.MaterialNo = rubberFormula.MaterialNo;
                        rubber.PlanValue = rubberFormula.SetValue.ToString();
                        rubber.ActualValue = rubberFormula.ActualValue.ToString();
                        rubber.MeteringState = (int)rubberFormula.MeteringEnum;
                        rubber.FeedingStep = rubberFormula.Section;
                        rubber.Barcode = rubberFormula.MaterialBarcode;
                        rubbers.Add(rubber);
                    }
                    // The header fields come from the scale section, not from the work-order list.
                    payload.rubberMaterials = rubbers;
                    payload.CurrentSection = this.RubberScale.MeasuringSection.Section;
                    payload.CurrentBatch = this.RubberScale.MeasuringSection.CurrentBatch;
                    payload.WorkOrderNo = this.RubberScale.MeasuringSection.WorkOrderNo;
                    payload.Batch = this.RubberScale.MeasuringSection.Batch;
                    payload.FormulaName = this.RubberScale.MeasuringSection.FormulaName;
                    payload.FormulaNo = this.RubberScale.MeasuringSection.FormulaNo;
                }
                string content = JsonConvert.SerializeObject(payload);
                this.icmqttRealTime.Publish(Topic, content);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void SendRubberRealTime()
        {
            try
            {
                // Publishes live scale readings and the barcode state of the material being
                // metered.
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/RubberRealTime", MachineAttribute.MachineID);
                MonitorJsonFormat.RubberRealTime payload = new MonitorJsonFormat.RubberRealTime();
                if (this.RubberScale != null)
                {
                    // The scale value is cast to decimal for the payload; the flags pass through
                    // as booleans, unlike the HMI message's "1"/"0" strings.
                    payload.ScaleValue = (decimal)this.RubberScale.ScaleProperty.ScaleValue;
                    payload.ScaleSensor = this.RubberScale.ScaleProperty.ScaleSensor;
                    payload.ConveyorSensor = this.RubberScale.ScaleProperty.ConveyorSensor;
                    payload.ScaleRun = this.RubberScale.ScaleProperty.ScaleRun;
                    payload.ConveyorRun = this.RubberScale.ScaleProperty.ConveyorRun;
                    payload.Discharge = this.RubberScale.ScaleProperty.Discharge;

                    if (this.RubberScale.MeasuringSection != null && this.RubberScale.MeasuringSection.FormulaDetailModels != null)
                    {
                        // The first material in Metering state supplies the barcode and its error
                        // text; when none is metering, both stay at their defaults.
                        RubberFormulaDetailModel currentRubber = this.RubberScale.MeasuringSection.FormulaDetailModels.Where(s => s.MeteringEnum == MeteringEnum.Metering).FirstOrDefault();
                        if (currentRubber != null)
                        {
                            payload.RubberBarcode = currentRubber.MaterialBarcode;
                            payload.BarcodeErrorMessage = currentRubber.BarcodeErrorMessage;
                        }
                    }
                }

                string content = JsonConvert.SerializeObject(payload);
                this.icmqttRealTime.Publish(Topic, content);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }


        private void SendCurrentProduction()
        {
            try
            {
                // Unlike the other monitors, this one publishes nothing when there is no weighed
                // scale or no section.
                if (icmqttRealTime == null || this.RubberScale == null || this.RubberScale.MeasuringSection == null) return;
                string Topic = string.Format("monitor/json/M/{0}/CurrentProductionR", MachineAttribute.MachineID);
                MonitorJsonFormat.CurrentProductionR payload = new MonitorJsonFormat.CurrentProductionR();
                payload.WorkOrderNo = this.RubberScale.MeasuringSection.WorkOrderNo;
                payload.Batch = this.RubberScale.MeasuringSection.Batch;
                payload.CurrentBatch = this.RubberScale.MeasuringSection.CurrentBatch;
                payload.FormulaName = this.RubberScale.MeasuringSection.FormulaName;
                payload.FormulaNo = this.RubberScale.MeasuringSection.FormulaNo;
                string content = JsonConvert.SerializeObject(payload);
                this.icmqttRealTime.Publish(Topic, content);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void icmqttSystem_Connected()
        {
            try
            {
                // Wired only to the HMI client in the constructor; it just logs.
                Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接成功" }, Log.LogType.DetailLog);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        private void icmqttSystem_Disconnected()
        {
            try
            {
                // Wired only to the HMI client; it logs and does not reconnect.
                Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接失败" }, Log.LogType.DetailLog);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        #endregion

        #region 条码称量相关
        /// <summary>
        /// 密炼机入胶料
        /// </summary>
        protected virtual void OnMixerRubberProcessEnd()
        {
            // Handles the mixer's signal that its rubber step is done, only in remote mode, for
            // scan and manual modes. It sets RubberProcessEnd and forces the completion routine
            // with true, so the section closes and the next one starts even if the scale has not
            // reported its section Complete. Weighed mode takes no action here.
            try
            {
                if (this.SystemState.Remote)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机入胶小料工艺完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    // Scan mode is checked before manual mode, in the same order the constructor
                    // used.
                    if (MachineAttribute.RubberOnlyScan)
                    {
                        if (RubberScaleScan != null)
                        {
                            // The flag is set here and cleared again at the start of
                            // RubberScaleScanComplete.
                            RubberScaleScan.ScaleProperty.RubberProcessEnd = true;
                            //判断依旧是胶料称扫码完成
                            RubberScaleScanComplete(true);
                        }
                    }
                    else if (MachineAttribute.ManualScaleUse)
                    {
                        if (ManualScale != null)
                        {
                            ManualScale.ScaleProperty.RubberProcessEnd = true;
                            //判断依旧是胶料称扫码完成
                            ManualScaleComplete(true);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 密炼机入胶料
        /// </summary>
        protected virtual void OnMixerCallRubberScan()
        {
            try
            {
                // Scan-mode version of the mixer call: if RubberScanCall can write the scan-end
                // flag now, that answers the call; otherwise RemoteCall is set true and a note is
                // logged.
                if (this.SystemState.Remote)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机叫胶料信号，胶料秤远端");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    // The true branch is empty because RubberScanCall has already written the flag
                    // and cleared RemoteCall.
                    if (RubberScanCall())
                    {
                    }
                    else
                    {
                        //没有下发扫码完成旗标，等待段扫码完成写入扫码完成旗标
                        RubberScaleScan.ScaleProperty.RemoteCall = true;
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段未完成，标记远端叫料信号 RemoteCall-true");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void RubberScaleScan_OnSectionComplete(RubberScaleAttribute ScaleProperty)
        {
            // Step one of the scan cycle: the work-order section is marked Complete, then the
            // scan-end flag is written if the scale's own section is Complete. The scale then
            // raises OnSectionFlagOffComplete, which leads to RubberScaleScanComplete.
            try
            {
                //写入数据库
                RubberWeighComplete();
                //称量系统
                if (MachineAttribute.ExistRubberScale && this.RubberScaleScan != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段扫码完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    //判断是否要写入扫码完成旗标
                    ProcessRubberScanDischarge();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 处理段扫码完成
        /// </summary>
        protected virtual void ProcessRubberScanDischarge()
        {
            try
            {
                // Virtual hook; the default calls RubberScanCall and ignores its result.
                RubberScanCall();
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 写入扫码完成旗标 
        /// </summary>
        /// <returns></returns>
        private bool RubberScanCall()
        {
            bool IsDischarge = false;
            // Writes the section scan-end flag only when the scan scale's section is Complete; it
            // clears RemoteCall first and returns true. In any other state it only logs and
            // returns false.
            try
            {
                if (MachineAttribute.ExistRubberScale && this.RubberScaleScan != null)
                {
                    //段扫码称量完成
                    if (this.RubberScaleScan.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段完成状态，准备写扫码完成旗标");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                        // The pending call is cleared before the flag is written, matching the
                        // weighed-scale discharge path.
                        RubberScaleScan.ScaleProperty.RemoteCall = false;
                        // Writing the flag leads the scale to raise OnSectionFlagOffComplete,
                        // which moves on to the next section.
                        RubberScaleScan.WriteSectionScanEndFlag(true);
                        IsDischarge = true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段非完成状态");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
            // False also covers a missing scan scale and a caught exception.
            return IsDischarge;
        }

        /// <summary>
        /// 写入段扫码完成旗标成功
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void RubberScaleScan_OnSectionFlagOffComplete(RubberScaleAttribute ScaleProperty)
        {
            // Step two of the scan cycle: after the flag handshake, the virtual completion hook
            // runs.
            try
            {
                if (MachineAttribute.ExistRubberScale && this.RubberScaleScan != null)
                {
                    ProcessRubberScanComplete();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 处理段扫码完成
        /// </summary>
        protected virtual void ProcessRubberScanComplete()
        {
            // Virtual hook so a subclass can change what happens after the handshake; by default
            // the section closes only if it is Complete.
            RubberScaleScanComplete();
        }

        public void RubberScaleScanComplete(bool isProcessEnd = false)
        {
            // Closes the current scan section and starts the next. It ends the work order first
            // when this was the last section of the last batch. Then it disposes the scale section
            // and calls RubberNextWeighRun, which reloads it.
            try
            {
                // The single bar evaluates both operands; since both are plain reads it gives the
                // same result as ||. Example: state InMeasurement with isProcessEnd true still
                // closes the section.
                if (this.RubberScaleScan.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete | isProcessEnd)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶小料段完成状态，准备下一段计量");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    // Cleared whenever a section closes, whether the mixer signal or the scale's
                    // own completion triggered it.
                    RubberScaleScan.ScaleProperty.RubberProcessEnd = false;
                    //写入工单完成旗标
                    if (RubberScaleScan.MeasuringSection.CurrentBatch >= RubberScaleScan.MeasuringSection.Batch && this.RubberScaleScan.MeasuringSection.Section == this.RubberScaleScan.MeasuringSection.MaxSection)
                    {
                        // Example: Batch 3, CurrentBatch 3, Section 2 and MaxSection 2 ends the
                        // order before the reset and batch check in RubberNextWeighRun.
                        this.WorkOrderEnd(false, RubberScaleScan.MeasuringSection.WorkOrderNo);
                    }

                    // The section is read for the end check first, then disposed and refilled by
                    // RubberNextWeighRun; this order must stay.
                    RubberScaleScan.MeasuringSection.Dispose();
                    //进行下一段计量
                    RubberNextWeighRun();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶小料段非完成状态");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        #endregion
        #region 手动录入条码相关
        /// <summary>
        /// 密炼机入胶料
        /// </summary>
        protected virtual void OnMixerCallManualScale()
        {
            try
            {
                // Manual-mode version of the mixer call, only in remote mode: if the completion
                // flag can be written now, the call is answered; otherwise RemoteCall is set true
                // and logged.
                if (this.SystemState.Remote)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机叫胶料信号，胶料秤远端");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    // The true branch is empty because ManualScaleCall has already written the
                    // flag and cleared RemoteCall.
                    if (ManualScaleCall())
                    {
                    }
                    else
                    {
                        //没有下发扫码完成旗标，等待段扫码完成写入扫码完成旗标
                        ManualScale.ScaleProperty.RemoteCall = true;
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段未完成，标记远端叫料信号 RemoteCall-true");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        private void ManualScale_OnSectionComplete(RubberScaleAttribute ScaleProperty)
        {
            // Step one of the manual cycle, same as scan mode: mark the work-order section
            // Complete, then write the completion flag if the manual scale's section is Complete.
            try
            {
                //写入数据库
                RubberWeighComplete();
                //称量系统
                if (MachineAttribute.ExistRubberScale && this.ManualScale != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段扫码完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    //判断是否要写入扫码完成旗标
                    ProcessManualScaleDischarge();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 处理段扫码完成
        /// </summary>
        protected virtual void ProcessManualScaleDischarge()
        {
            try
            {
                // Virtual hook; the default calls ManualScaleCall and ignores whether the flag was
                // written.
                ManualScaleCall();
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 写入扫码完成旗标 
        /// </summary>
        /// <returns></returns>
        private bool ManualScaleCall()
        {
            bool IsDischarge = false;
            // Writes the manual scale's completion flag only when its section is Complete; it
            // clears RemoteCall and returns true. In any other state, or with no manual scale, it
            // returns false.
            try
            {
                if (MachineAttribute.ExistRubberScale && this.ManualScale != null)
                {
                    //段扫码称量完成
                    if (this.ManualScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段完成状态，准备写扫码完成旗标");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                        // RemoteCall is cleared before the flag write, as in RubberScanCall.
                        ManualScale.ScaleProperty.RemoteCall = false;
                        // The manual scale uses WriteMScaleCompleteFlag where the scan scale uses
                        // WriteSectionScanEndFlag; the flag-off event that follows drives
                        // ManualScaleComplete.
                        ManualScale.WriteMScaleCompleteFlag(true);
                        IsDischarge = true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶小料段非完成状态");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
            return IsDischarge;
        }

        /// <summary>
        /// 写入段扫码完成旗标成功
        /// </summary>
        /// <param name="ScaleProperty"></param>
        private void ManualScale_OnSectionFlagOffComplete(RubberScaleAttribute ScaleProperty)
        {
            try
            {
                // Step two of the manual cycle, reached after the completion flag handshake.
                if (MachineAttribute.ExistRubberScale && this.ManualScale != null)
                {
                    ProcessManualScaleComplete();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }

        /// <summary>
        /// 处理段扫码完成
        /// </summary>
        protected virtual void ProcessManualScaleComplete()
        {
            // Virtual hook; the default closes the section only when the manual scale reports it
            // Complete.
            ManualScaleComplete();
        }

        public void ManualScaleComplete(bool isProcessEnd = false)
        {
            // Same flow as RubberScaleScanComplete for the manual scale: close the section when it
            // is Complete or the mixer forced it, end the order after the last section of the last
            // batch, then dispose and load the next section.
            try
            {
                // With isProcessEnd false, a section not yet Complete is only logged and stays
                // loaded.
                if (this.ManualScale.MeasuringSection.SectionProductionEnum == SectionProductionEnum.Complete | isProcessEnd)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶小料段完成状态，准备下一段计量");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                    ManualScale.ScaleProperty.RubberProcessEnd = false;
                    //写入工单完成旗标
                    if (ManualScale.MeasuringSection.CurrentBatch >= ManualScale.MeasuringSection.Batch && this.ManualScale.MeasuringSection.Section == this.ManualScale.MeasuringSection.MaxSection)
                    {
                        this.WorkOrderEnd(false, ManualScale.MeasuringSection.WorkOrderNo);
                    }

                    // Disposal comes after the end-of-order check because that check reads this
                    // section's batch and section numbers.
                    ManualScale.MeasuringSection.Dispose();
                    //进行下一段计量
                    RubberNextWeighRun();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶小料段非完成状态");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ScaleLog, ScaleTypeEnum.RubberScale.ToString());
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.DetailLog);
            }
        }
        #endregion
    }
}
