/*
 * Shows error records as a printable report. The constructor stores the caller's table and the
 * config and language dictionaries in base-class fields. When the form loads, it looks up the
 * title and five column captions through LanguageTips, binds the table unchanged to
 * ErrorLogRecord.rdlc beside the assembly, and refreshes the viewer.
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
    public class frm_Rpt_RdlcErrorLog : FrmTemp3
    {
        private ReportViewer reportViewer1;
        private DataTable dtErrorLog = null;
        private DataTable dtLang = null;
        ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcErrorLog()
        {
            InitializeComponent();
        }

        public frm_Rpt_RdlcErrorLog(DataTable pDtErrorLog, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            dtErrorLog = pDtErrorLog;
            SetFormSize();
        }

        private void frm_Rpt_RdlcErrorLog_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);
            // The title is set first because both the display name and the PTitle parameter use
            // it.
            this.Text = LanguageTips("frm_Rpt_ErrorLog", "frm_Rpt_ErrorLog", "异常记录查询");
            string datetime = System.DateTime.Now.ToString("yyMMddHHmmss");
            // The display name is the title followed by a 12-digit yyMMddHHmmss stamp, so each
            // opening gets a distinct name.
            reportViewer1.LocalReport.DisplayName = this.Text + datetime;
            reportViewer1.LocalReport.ReportPath = Veltevex.AssemblyDirectory + "/Forms/Reports/ErrorLogRecord.rdlc";
            // Clearing first leaves exactly one data source, and its name must match the dataset
            // declared in the report file.
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("ErrorLogRecord", dtErrorLog));
            reportViewer1.Messages = new ReportViewMessageClass();//报表后面的字眼
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);//自动根据页面大小截适
            reportViewer1.ZoomMode = ZoomMode.Percent;
            reportViewer1.ZoomPercent = 100;

            // The six parameter names must match those declared in ErrorLogRecord.rdlc, and each
            // caption is looked up under the frm_Rpt_ErrorLog section.
            ReportParameter[] rps = new ReportParameter[6];
            ReportParameter rp = new ReportParameter("PTitle", this.Text);
            rps[0] = rp;
            rp = new ReportParameter("AlarmGroup", LanguageTips("frm_Rpt_ErrorLog", "AlarmGroup", "异常类别"));
            rps[1] = rp;
            rp = new ReportParameter("AlarmTime", LanguageTips("frm_Rpt_ErrorLog", "AlarmTime", "异常时间"));
            rps[2] = rp;
            rp = new ReportParameter("AlarmCode", LanguageTips("frm_Rpt_ErrorLog", "AlarmCode", "异常代码"));
            rps[3] = rp;
            rp = new ReportParameter("AlarmMsg", LanguageTips("frm_Rpt_ErrorLog", "AlarmMsg", "异常内容"));
            rps[4] = rp;
            rp = new ReportParameter("Notes", LanguageTips("frm_Rpt_ErrorLog", "Notes", "备注"));
            rps[5] = rp;

            reportViewer1.LocalReport.SetParameters(rps);

            // Refresh comes last so that rendering sees the data source and all parameters.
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
        /// SetChildIndex puts the viewer at index 0, which docks last, so its Fill takes only the
        /// space left by the controls the base form adds.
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
            this.reportViewer1.TabIndex = 1;
            // 
            // frm_Rpt_RdlcErrorLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcErrorLog";
            this.Text = "异常记录查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcErrorLog_Load);
            this.Controls.SetChildIndex(this.reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
