/*
 * Shows the process report for one work-order batch, or an embedded no-data page when the given
 * table has no rows. As in the alarm form, the constructor stores the table and the
 * RdlcParameterProcessModel header. Load then selects the report, binds the table as DataSet1,
 * applies captions from the word bank under the process report's key, sets eight header values by
 * name and renders. All setup errors end in one message box.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.BLL;
using Common;
using FormSystem.BLL.Forms;
using Microsoft.Reporting.WinForms;

namespace FormSystem.Forms
{
    /// <summary>
    /// 组合称重工单批次工艺报表
    /// </summary>
    public class frm_Rpt_WorkOrderBatchProcess : Form
    {
        /// <summary>
        /// Created with the form and used only in Load to read caption rows.
        /// </summary>
        B_WordBank bw = new B_WordBank();
        private DataTable dtRpt=null;
        /// <summary>
        /// Left unread when the table is empty, so a null model only matters when rows exist.
        /// </summary>
        private RdlcParameterProcessModel parameters = null;
        private ReportViewer reportViewer1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Without arguments dtRpt stays null, so the no-data page is always shown.
        /// </summary>
        public frm_Rpt_WorkOrderBatchProcess()
        {
            InitializeComponent();
        }
        public frm_Rpt_WorkOrderBatchProcess(DataTable pDtRpt, RdlcParameterProcessModel pParameters)
        {
            InitializeComponent();
            this.dtRpt = pDtRpt;
            this.parameters = pParameters;
        }

        private void frm_Rpt_WorkOrderBatchProcess_Load(object sender, EventArgs e)
        {
            try
            {

                // Zero rows and a null table both lead to the no-data definition.
                if (this.dtRpt == null || this.dtRpt.Rows.Count < 1)
                {
                    reportViewer1.LocalReport.ReportEmbeddedResource = "FormSystem.Forms.Reports.NoData.rdlc";

                    // A null result leaves the page without caption parameters.
                    DataTable dt = bw.GetMultiLanguageWords("rdlc_NoData");
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // ControlName must match a parameter declared in NoData.rdlc,
                            // otherwise SetParameters throws and the catch reports it. A DBNull
                            // text becomes an empty string.
                            ReportParameter rptPar = new ReportParameter(dr["ControlName"].ToString(), dr["ControlText"].ToString());
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }
                }
                else
                {
                    reportViewer1.LocalReport.ReportEmbeddedResource = "FormSystem.Forms.Reports.WorkOrderBatchProcess.rdlc";

                    // Clearing first keeps exactly one source under the name DataSet1, which the
                    // report's dataset expects.
                    reportViewer1.LocalReport.DataSources.Clear();
                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", dtRpt));
                    reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
                    reportViewer1.ZoomMode = ZoomMode.Percent;
                    reportViewer1.ZoomPercent = 100;

                    DataTable dt = bw.GetMultiLanguageWords("rdlc_WorkOrderBatchProcess");
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ReportParameter rptPar = new ReportParameter(dr["ControlName"].ToString(), dr["ControlText"].ToString());
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }

                    // Header values go in after the captions, one parameter per call. LineID,
                    // BatchSetValue, MachineID, PrintTime and LoginUser are not sent.
                    ReportParameter rpWorkOrderNo = new ReportParameter("WorkOrderNo", parameters.WorkOrderNo);
                    reportViewer1.LocalReport.SetParameters(rpWorkOrderNo);

                    ReportParameter rpBatch = new ReportParameter("Batch", parameters.Batch);
                    reportViewer1.LocalReport.SetParameters(rpBatch);

                    ReportParameter rpFormulaNo = new ReportParameter("FormulaNo", parameters.FormulaNo);
                    reportViewer1.LocalReport.SetParameters(rpFormulaNo);

                    ReportParameter rpFormulaName = new ReportParameter("FormulaName", parameters.FormulaName);
                    reportViewer1.LocalReport.SetParameters(rpFormulaName);

                    ReportParameter rpBatchStartTime = new ReportParameter("BatchStartTime", parameters.BatchStartTime);
                    reportViewer1.LocalReport.SetParameters(rpBatchStartTime);

                    ReportParameter rpBatchFinishTime = new ReportParameter("BatchFinishTime", parameters.BatchFinishTime);
                    reportViewer1.LocalReport.SetParameters(rpBatchFinishTime);

                    ReportParameter rpBatchUseTime = new ReportParameter("BatchUseTime", parameters.BatchUseTime);
                    reportViewer1.LocalReport.SetParameters(rpBatchUseTime);

                    ReportParameter rpActualWeight = new ReportParameter("ActualWeight", parameters.ActualWeight);
                    reportViewer1.LocalReport.SetParameters(rpActualWeight);

                }
                // Must run after the definition, sources and parameters are in place, because it
                // renders with whatever is set at that moment.
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                // The exception's full text is shown, and the viewer stays on the form.
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// 清理使用过的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components?.Dispose();
            }
            // Disposes the child controls, the viewer among them.
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(1113, 638);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_WorkOrderBatchProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1113, 638);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_WorkOrderBatchProcess";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批次工艺报表";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_WorkOrderBatchProcess_Load);
            this.ResumeLayout(false);
        } 
        #endregion
    }
}
