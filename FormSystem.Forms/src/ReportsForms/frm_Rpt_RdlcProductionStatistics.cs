/*
 * Shows production statistics as a printable local report. The constructor stores the statistics
 * table and the configuration and language dictionaries in base-form fields, then sizes the form.
 * The Load handler localizes the title, points the viewer at ProductionStatis.rdlc beside the
 * assembly, binds the table unchanged as the report's dataset and passes the localized column
 * captions in as report parameters before rendering. Nothing here reads or reshapes the table, so
 * its columns must already match the fields the report file expects.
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
    public class frm_Rpt_RdlcProductionStatistics : FrmTemp4
    {
        #region 控件
        private ReportViewer reportViewer1;
        #endregion
        #region 变量
        private DataTable dtProStatis = null;
        private System.ComponentModel.IContainer components = null;
        #endregion
        public frm_Rpt_RdlcProductionStatistics(DataTable pDtProStatis, Dictionary<string, string> dicConfig,
            Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            dtProStatis = pDtProStatis;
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
        private void frm_Rpt_RdlcProductionStatistics_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);
            // The title is set first because it feeds both the display name and the PTitle
            // parameter below.
            this.Text = LanguageTips("frm_Rpt_ProductionStatistics", "frm_Rpt_ProductionStatistics", "产量统计功能");
            // Appending the current time as yyMMddHHmmss gives each opened report its own display
            // name, which the viewer also offers as the default file name on export.
            string ctime = DateTime.Now.ToString("yyMMddHHmmss");
            this.reportViewer1.LocalReport.DisplayName = this.Text + ctime;
            this.reportViewer1.LocalReport.ReportPath = Common.Veltevex.AssemblyDirectory + "/Forms/Reports/ProductionStatis.rdlc";
            // The source name ProductionStatis must match the dataset name declared in the report
            // file, or rendering stops with a missing data source error.
            this.reportViewer1.LocalReport.DataSources.Clear();
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("ProductionStatis", this.dtProStatis));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = ZoomMode.PageWidth;
            this.reportViewer1.ZoomPercent = 100;
            // Each parameter carries only a caption text. The report must declare every one of
            // these names, because SetParameters rejects a name the definition does not contain.
            ReportParameter[] rptParams = new ReportParameter[]
            {
                new ReportParameter("PTitle", this.Text),
                new ReportParameter("FormulaCode", LanguageTips("frm_Rpt_ProductionStatistics", "FormulaCode", "配方编号")),
                new ReportParameter("FormulaName", LanguageTips("frm_Rpt_ProductionStatistics", "FormulaName", "配方名称")),
                new ReportParameter("FromTime", LanguageTips("frm_Rpt_ProductionStatistics", "FromTime", "起始日期")),
                new ReportParameter("ToTime", LanguageTips("frm_Rpt_ProductionStatistics", "ToTime", "终止日期")),
                new ReportParameter("TotalBatch", LanguageTips("frm_Rpt_ProductionStatistics", "TotalBatch", "总计批次")),
                new ReportParameter("NGBatch", LanguageTips("frm_Rpt_ProductionStatistics", "NGBatch", "不合格批次")),
                new ReportParameter("NGRate", LanguageTips("frm_Rpt_ProductionStatistics", "NGRate", "不合格率(%)"))
            };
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
            // base.Dispose also disposes the form's child controls, the report viewer among them.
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
            this.reportViewer1.Size = new System.Drawing.Size(858, 533);
            this.reportViewer1.TabIndex = 2;
            //
            //frm_Rpt_RdlcProductionStatistics
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(reportViewer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_RdlcProductionStatistics";
            this.Text = "frm_Rpt_RdlcProductionStatistics";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new EventHandler(frm_Rpt_RdlcProductionStatistics_Load);
            this.Controls.SetChildIndex(reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
