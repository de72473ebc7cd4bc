/*
 * MI0405 生产批次日志: the work orders with completed batches (B_Rpt_WorkOrderBatch.GetWorkOrder) by
 * work order, formula and, when no text filter is given, completion time, each with its planned
 * and weighed totals. Print opens frm_Rpt_WorkOrderBatchWeighingRecord for the selected work order
 * and the batch given, with that batch's weighing record, process, alarms and header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.BLL.Forms;

namespace FormSystem.Forms
{
    [ExportMetadata("name", "MI0405")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_WorkOrderBatch : frm_Rpt_Query
    {
        TextBox txtWorkOrderNo, txtFormulaCode, txtFormulaName;
        NumericUpDown nudBatch = new NumericUpDown { Name = "nudBatch", Minimum = 1, Maximum = 99999, Width = 70 };

        [ImportingConstructor]
        public frm_Rpt_WorkOrderBatch([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages,
                                [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            txtWorkOrderNo = AddText("txtWorkOrderNo", "工单号");
            txtFormulaCode = AddText("txtFormulaCode", "配方编号");
            txtFormulaName = AddText("txtFormulaName", "配方名称");
            pnlFilter.Controls.Add(new Label { Name = "lblBatch", Text = "批次", AutoSize = true, Anchor = AnchorStyles.Left });
            pnlFilter.Controls.Add(nudBatch);
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_WorkOrderBatch", "生产批次日志");
            this.dicLoginUser = dicLoginUser;
        }

        B_Rpt_WorkOrderBatch Bll()
        {
            return ConnectionString == null ? new B_Rpt_WorkOrderBatch() : new B_Rpt_WorkOrderBatch(ConnectionString);
        }

        protected override DataTable GetData()
        {
            return Bll().GetWorkOrder(txtWorkOrderNo.Text.Trim(), txtFormulaCode.Text.Trim(), txtFormulaName.Text.Trim(), dtpFrom.Value, dtpTo.Value);
        }

        protected override void Print(DataTable dtPrint)
        {
            if (dgv.CurrentRow == null) return;
            DataRow row = dt.Rows[dgv.CurrentRow.Index];
            string wo = row["WorkOrderNo"].ToString();
            int batch = (int)nudBatch.Value;
            B_Rpt_WorkOrderBatch bb = Bll();
            string start = "", finish = "", weight = "";
            int useTime = 0, mixTime = 0;
            bb.GetBatchInfo(wo, batch, ref start, ref finish, ref useTime, ref mixTime, ref weight);
            RdlcParameterProcessModel p = new RdlcParameterProcessModel
            {
                WorkOrderNo = wo,
                LineID = row["LineID"].ToString(),
                Batch = batch.ToString(),
                BatchSetValue = row["MaterialTotalWeight"].ToString(),
                FormulaNo = row["FormulaCode"].ToString(),
                FormulaName = row["FormulaName"].ToString(),
                BatchStartTime = start,
                BatchFinishTime = finish,
                BatchUseTime = useTime.ToString(),
                ActualWeight = weight,
                MachineID = Common.Veltevex.MachineID,
                PrintTime = DateTime.Now.ToString(Common.DateFormatConst.DBDateTimeFormat),
                LoginUser = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : ""
            };
            new frm_Rpt_WorkOrderBatchWeighingRecord(bb.GetWeighingRecord(wo, batch), p, bb.GetProcess(wo, batch), bb.GetAlarm(wo, batch),
                dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
