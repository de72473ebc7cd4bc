/*
 * Shows operator activity as a printable report. Load sets the title through LanguageTips and
 * binds the caller's table, unchanged, to OperationLog.rdlc beside the assembly under the source
 * name OperationLog. It then passes the title and five column captions as parameters and refreshes
 * the viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Common;
using FormSystem.Forms.frmTemplates;
using Microsoft.Reporting.WinForms;

namespace FormSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcOperationLog : FrmTemp4
    {
        private ReportViewer reportViewer1;
        private DataTable dtOperationLog = null;
        ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcOperationLog()
        {
            InitializeComponent();
        }

        public frm_Rpt_RdlcOperationLog(DataTable pDtLog, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            dtOperationLog = pDtLog;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        private void frm_Rpt_RdlcOperationLog_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);
            this.Text = LanguageTips("frm_Rpt_OperationLog", "frm_Rpt_OperationLog", "操作日志查询");
            // The display name is the title plus a 12-digit yyMMddHHmmss stamp.
            string datetime = System.DateTime.Now.ToString("yyMMddHHmmss");
            reportViewer1.LocalReport.DisplayName = this.Text + datetime;
            reportViewer1.Messages = new ReportViewMessageClass();//报表后面的字眼
            reportViewer1.LocalReport.ReportPath = Veltevex.AssemblyDirectory + "/Forms/Reports/OperationLog.rdlc";//不指定路径会报未将对象引用设置到对象的实例问题，是因为找不到地址
            // Clearing first leaves a single source, whose name must match the dataset declared in
            // the report file.
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("OperationLog", dtOperationLog));
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);//自动根据页面大小截适
            reportViewer1.ZoomMode = ZoomMode.Percent;
            reportViewer1.ZoomPercent = 100;

            // Parameter names must match the report's declared parameters. OperatingForm takes its
            // caption from the OperatingObject key, so the parameter name and the language key
            // differ there.
            ReportParameter[] rps = new ReportParameter[6];
            ReportParameter rp = new ReportParameter("PTitle", this.Text);
            rps[0] = rp;
            rp = new ReportParameter("OperatingForm", LanguageTips("frm_Rpt_OperationLog", "OperatingObject", "操作内容"));
            rps[1] = rp;
            rp = new ReportParameter("OperatingType", LanguageTips("frm_Rpt_OperationLog", "OperatingType", "操作功能"));
            rps[2] = rp;
            rp = new ReportParameter("Field", LanguageTips("frm_Rpt_OperationLog", "Field", "内容详细"));
            rps[3] = rp;
            rp = new ReportParameter("Operator", LanguageTips("frm_Rpt_OperationLog", "Operator", "操作人员"));
            rps[4] = rp;
            rp = new ReportParameter("OperatingTime", LanguageTips("frm_Rpt_OperationLog", "OperatingTime", "操作时间"));
            rps[5] = rp;

            reportViewer1.LocalReport.SetParameters(rps);

            // Refresh runs after the data source and parameters are set, so the first render uses
            // them.
            reportViewer1.RefreshReport();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SetChildIndex moves the viewer to index 0, which docks last, so its Fill uses only the
        /// area that the base form's controls leave. This designer size is 800 by 450.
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
            // frm_Rpt_RdlcOperationLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcOperationLog";
            this.Text = "操作日志查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcOperationLog_Load);
            this.Controls.SetChildIndex(this.reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
