/*
 * Shows the alarm report for one work-order batch in a full-window ReportViewer, or a no-data page
 * when the given table is empty. The constructor only stores the table and header model. The Load
 * handler does all the report setup: it picks the embedded report definition, binds the table as
 * DataSet1, sets caption parameters from the word bank's translation rows and then the batch
 * header from the model, and renders. The header model declared here is also used by the other
 * batch report forms.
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
    /// Every property is a string so it can go straight into a ReportParameter. The weighing record
    /// form turns each public property into a report parameter of the same name, so a new property
    /// needs a matching parameter in that form's report definitions.
    /// </summary>
    public class RdlcParameterProcessModel
    {
        public string WorkOrderNo { get; set; }
        public string LineID { get; set; }        
        public string Batch { get; set; }
        public string BatchSetValue { get; set; }
        public string FormulaNo { get; set; }
        public string FormulaName { get; set; }
        public string BatchStartTime { get; set; }
        public string BatchFinishTime { get; set; }
        public string BatchUseTime { get; set; }
        public string ActualWeight { get; set; }

        /// <summary>
        /// These, like LineID and BatchSetValue, are not sent by the alarm and process forms, which
        /// set eight header fields by name.
        /// </summary>
        public string MachineID { get; set; }
        public string PrintTime { get; set; }
        public string LoginUser { get; set; }
    }
    /// <summary>
    /// 组合称重工单批次异常报表
    /// </summary>
    public class frm_Rpt_WorkOrderBatchAlarm : Form
    {
        /// <summary>
        /// Built with the default constructor when the form is created and used only in Load for
        /// caption translations.
        /// </summary>
        B_WordBank bw = new B_WordBank();
        private DataTable dtRpt=null;
        /// <summary>
        /// Read only when dtRpt has rows. With a null model and a filled table, the first property
        /// read throws and the catch in Load shows it.
        /// </summary>
        private RdlcParameterProcessModel parameters = null;
        private ReportViewer reportViewer1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Leaves dtRpt null, so Load always shows the no-data page.
        /// </summary>
        public frm_Rpt_WorkOrderBatchAlarm()
        {
            InitializeComponent();
        }

        public frm_Rpt_WorkOrderBatchAlarm(DataTable pDtRpt, RdlcParameterProcessModel pParameters)
        {
            InitializeComponent();            
            this.dtRpt = pDtRpt;
            this.parameters = pParameters;
        }

        private void frm_Rpt_WorkOrderBatchAlarm_Load(object sender, EventArgs e)
        {
            try
            {

                // A null table and a table with zero rows are handled the same way, and the model
                // is not read in this branch.
                if (this.dtRpt == null || this.dtRpt.Rows.Count < 1)
                {
                    reportViewer1.LocalReport.ReportEmbeddedResource = "FormSystem.Forms.Reports.NoData.rdlc";

                    // If the lookup returns null, no caption parameters are set.
                    DataTable dt = bw.GetMultiLanguageWords("rdlc_NoData");
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each row names a report parameter in ControlName and gives its text
                            // in ControlText; for example, a row with ControlName Title sets
                            // parameter Title. A DBNull cell becomes an empty string. A name the
                            // report does not declare makes SetParameters throw, which lands in
                            // the catch.
                            ReportParameter rptPar = new ReportParameter(dr["ControlName"].ToString(), dr["ControlText"].ToString());
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }
                }
                else
                {
                    reportViewer1.LocalReport.ReportEmbeddedResource = "FormSystem.Forms.Reports.WorkOrderBatchAlarm.rdlc";

                    // Cleared first so that DataSet1 is the only source, matching the dataset name
                    // the report definition binds to.
                    reportViewer1.LocalReport.DataSources.Clear();
                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", dtRpt));
                    reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
                    reportViewer1.ZoomMode = ZoomMode.Percent;
                    reportViewer1.ZoomPercent = 100;

                    DataTable dt = bw.GetMultiLanguageWords("rdlc_WorkOrderBatchAlarm");
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ReportParameter rptPar = new ReportParameter(dr["ControlName"].ToString(), dr["ControlText"].ToString());
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }
                    // The header is set after the captions by fixed parameter names, each of which
                    // the report must declare.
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
                // Renders the chosen definition, so the definition, sources and parameters must
                // all be set before this call.
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                // Shows the full exception text with its stack trace, and the form still opens.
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
            this.reportViewer1.Size = new System.Drawing.Size(950, 649);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_WorkOrderBatchAlarm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(950, 649);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_WorkOrderBatchAlarm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批次异常报表";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(frm_Rpt_WorkOrderBatchAlarm_Load);
            this.ResumeLayout(false);
        } 
        #endregion
    }
}
