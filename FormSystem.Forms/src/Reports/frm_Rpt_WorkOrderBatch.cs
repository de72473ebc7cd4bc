/*
 * MI0405 生产批次日志: the work orders with completed batches (B_Rpt_WorkOrderBatch.GetWorkOrder) by
 * work order, formula and, when no text filter is given, completion time, each with its planned
 * and weighed totals. Print opens frm_Rpt_WorkOrderBatchWeighingRecord for the selected work order
 * and the batch given, with that batch's weighing record, process, alarms and header; the other
 * buttons open that batch's curves, process and alarm viewers, and the comparison of its curve of
 * the chosen type with the second batch given.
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
        NumericUpDown nudBatch2 = new NumericUpDown { Name = "nudBatch2", Minimum = 1, Maximum = 99999, Width = 70 };
        ComboBox cboCurveType;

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
            AddButton("btnCurve", "曲线", (s, e) => Open(p => new frm_BatchCurveGraph(p.WorkOrderNo, int.Parse(p.Batch), p.FormulaNo, p.FormulaName, dicConfig, dicLanguages, dicFormLanguages)));
            AddButton("btnProcess", "工艺", (s, e) => Open(p => new frm_Rpt_WorkOrderBatchProcess(Bll().GetProcess(p.WorkOrderNo, int.Parse(p.Batch)), p)));
            AddButton("btnAlarm", "报警", (s, e) => Open(p => new frm_Rpt_WorkOrderBatchAlarm(Bll().GetAlarm(p.WorkOrderNo, int.Parse(p.Batch)), p)));
            cboCurveType = AddCombo("cboCurveType", "曲线类型", "Pressure", "Speed", "Temperature", "Power", "Current");
            pnlFilter.Controls.Add(new Label { Name = "lblBatch2", Text = "对比批次", AutoSize = true, Anchor = AnchorStyles.Left });
            pnlFilter.Controls.Add(nudBatch2);
            AddButton("btnCompare", "曲线对比", (s, e) => Open(p => new frm_BatchCurveComparison(p.WorkOrderNo, p.WorkOrderNo, int.Parse(p.Batch), (int)nudBatch2.Value, cboCurveType.Text, dicConfig, dicLanguages, dicFormLanguages)));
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

        /// <summary>
        /// The header of the selected work order's batch; null when no row is selected.
        /// </summary>
        RdlcParameterProcessModel Param()
        {
            if (dgv.CurrentRow == null) return null;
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
            return p;
        }

        protected override void Print(DataTable dtPrint)
        {
            Open(p => new frm_Rpt_WorkOrderBatchWeighingRecord(Bll().GetWeighingRecord(p.WorkOrderNo, int.Parse(p.Batch)), p,
                Bll().GetProcess(p.WorkOrderNo, int.Parse(p.Batch)), Bll().GetAlarm(p.WorkOrderNo, int.Parse(p.Batch)), dicConfig, dicLanguages, dicFormLanguages));
        }

        /// <summary>
        /// Opens the viewer of the selected work order's batch; the curve forms show their curves
        /// only where the batch has recorded data.
        /// </summary>
        void Open(Func<RdlcParameterProcessModel, Form> viewer)
        {
            try
            {
                RdlcParameterProcessModel p = dt.Rows.Count > 0 ? Param() : null;
                if (p == null) { MessageBox.Show(LanguageTips(Name, "W0850", "缺少可打印的数据")); return; }
                Form f = viewer(p);
                if (f is frm_BatchCurveGraph && !((frm_BatchCurveGraph)f).HasDataSource()
                    || f is frm_BatchCurveComparison && !((frm_BatchCurveComparison)f).HasDataSource(cboCurveType.Text))
                    MessageBox.Show(LanguageTips(Name, "W0850", "缺少可打印的数据"));
                else
                    f.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Runtime);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
