/*
 * Shows re-weighing check records as a printable local report after rounding the data in place.
 * The constructor keeps a reference to the caller's table and the configuration and language
 * dictionaries. The Load handler walks every cell and rewrites numeric-looking values to two
 * decimals. It then binds that same table to WeighingRecheckRecord.rdlc and passes localized
 * captions as report parameters. Because the table is edited in place, the caller also sees the
 * rounded values afterwards.
 */
using FormSystem.Forms.frmTemplates;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace FormSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcWeighingRecheckRecord : FrmTemp4
    {
        #region 控件
        private ReportViewer reportViewer1;
        #endregion
        #region 变量
        private DataTable dtWeighing = null;
        /// <summary>
        /// Used in this form only for its IsNumber check in the Load handler.
        /// </summary>
        ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// Leaves dtWeighing null. The Load handler reads its rows, so a form that is shown must be
        /// built through the constructor below.
        /// </summary>
        public frm_Rpt_RdlcWeighingRecheckRecord()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcWeighingRecheckRecord(DataTable pDtWeighing, Dictionary<string, string> dicConfig,
             Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            dtWeighing = pDtWeighing;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        #region 加载报表信息
        /// <summary>
        /// 加载报表信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Rpt_RdlcWeighingRecheckRecord_Load(object sender, EventArgs e)
        {
            this.showStyle(this.Controls);
            for (int intRow = 0; intRow < this.dtWeighing.Rows.Count; intRow++)
            {
                for (int intCol = 0; intCol < dtWeighing.Columns.Count; intCol++)
                {
                    // DBNull cells are skipped, so they stay null rather than being tested or
                    // converted.
                    if (this.dtWeighing.Rows[intRow][intCol] == System.DBNull.Value)
                        continue;
                    // The test runs on the text form of the value. A cell is rounded only when it
                    // reads as digits with an optional minus sign and fraction, so dates and words
                    // stay as they are.
                    if (reportViewCommon.IsNumber(this.dtWeighing.Rows[intRow][intCol].ToString()))
                    {
                        // Math.Round on a decimal rounds half to even, so 12.345 becomes 12.34 and
                        // 12.355 becomes 12.36. The result is stored back through the column's own
                        // type, so a string column ends up holding the rounded text.
                        this.dtWeighing.Rows[intRow][intCol] = Math.Round(Convert.ToDecimal(this.dtWeighing.Rows[intRow][intCol]), 2);
                    }

                }
            }
            this.Text = LanguageTips("frm_Rpt_WeighingRecheckRecord", "frm_Rpt_WeighingRecheckRecord", "复称记录查询");
            string ctime = DateTime.Now.ToString("yyMMddHHmmss");
            //报表
            this.reportViewer1.LocalReport.DisplayName = this.Text + ctime;
            this.reportViewer1.LocalReport.ReportPath = Common.Veltevex.AssemblyDirectory + "/Forms/Reports/WeighingRecheckRecord.rdlc";
            this.reportViewer1.LocalReport.DataSources.Clear();
            // The name WeighingRecheckRecord must match the dataset declared in the report file.
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("WeighingRecheckRecord", this.dtWeighing));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = ZoomMode.PageWidth;
            this.reportViewer1.ZoomPercent = 100;
            ReportParameter[] rptParams = new ReportParameter[] {
                new ReportParameter("PTitle", this.Text),
                new ReportParameter("WorkOrderNo", LanguageTips("frm_Rpt_WeighingRecheckRecord", "WorkOrderNo", "工单编号")),
                new ReportParameter("FormulaCode", LanguageTips("frm_Rpt_WeighingRecheckRecord", "FormulaCode", "配方编号")),
                new ReportParameter("Batch", LanguageTips("frm_Rpt_WeighingRecheckRecord", "Batch", "批次")),
                new ReportParameter("ScaleNo", LanguageTips("frm_Rpt_WeighingRecheckRecord", "ScaleNo", "磅称序号")),
                new ReportParameter("StepNo", LanguageTips("frm_Rpt_WeighingRecheckRecord", "StepNo", "排料段序")),
                new ReportParameter("SettingValue", LanguageTips("frm_Rpt_WeighingRecheckRecord", "SettingValue", "设定值")),
                new ReportParameter("Tolerance", LanguageTips("frm_Rpt_WeighingRecheckRecord", "Tolerance", "允差")),
                new ReportParameter("WeighingValue", LanguageTips("frm_Rpt_WeighingRecheckRecord", "WeighingValue", "称量值"))
           };
            // SetParameters runs after ReportPath is set, because parameter names are checked
            // against the loaded definition.
            this.reportViewer1.LocalReport.SetParameters(rptParams);
            this.reportViewer1.RefreshReport();

        }
        #endregion
        #region 释放资源。
        /// <summary>
        /// 释放资源。
        /// </summary>
        /// <param name="disposing"></param>
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器产生的代码，初始化报表视图控件
        /// <summary>
        /// 设计器产生的代码，初始化报表视图控件
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.AutoSize = true;
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 25);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(800, 425);
            this.reportViewer1.TabIndex = 1;
            //
            //frm_Rpt_RdlcWeighingRecheckRecord
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcWeighingRecheckRecord";
            this.Text = "复称记录查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new EventHandler(frm_Rpt_RdlcWeighingRecheckRecord_Load);
            this.Controls.SetChildIndex(reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
