/*
 * Shows material stock as a printable report. When the form loads, it rounds the numeric cells of
 * the caller's table in place to two decimals and fetches the title and five column captions
 * through LanguageTips. It then binds the table to MaterialStoring.rdlc beside the assembly and
 * refreshes the viewer.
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
    public class frm_Rpt_RdlcMaterialStoring : FrmTemp4
    {
        private ReportViewer reportViewer1;
        private DataTable dtMStoring = null;
        ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcMaterialStoring()
        {
            InitializeComponent();
        }

        public frm_Rpt_RdlcMaterialStoring(DataTable pDtMStoring, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            dtMStoring = pDtMStoring;
            SetFormSize();
        }

        private void frm_Rpt_RdlcMaterialStoring_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);

            // Cells that reportViewCommon.IsNumber accepts become decimals rounded to two places
            // with ties to even, so 7.125 becomes 7.12 and 7.135 becomes 7.14. DBNull cells are
            // left unchanged. The loop runs before binding so the report shows the rounded values.
            for (int i = 0; i < dtMStoring.Rows.Count; i++)
            {
                for (int j = 0; j < dtMStoring.Columns.Count; j++)
                {
                    if (dtMStoring.Rows[i][j] == DBNull.Value)
                    {
                        continue;
                    }

                    if (reportViewCommon.IsNumber(dtMStoring.Rows[i][j].ToString()))
                    {
                        dtMStoring.Rows[i][j] = System.Math.Round(Convert.ToDecimal(dtMStoring.Rows[i][j]), 2);
                    }
                }
            }


            // The title is read before the display name and the PTitle parameter, which both use
            // it. The display name adds a 12-digit yyMMddHHmmss stamp.
            this.Text = LanguageTips("frm_Rpt_MaterialStoring", "frm_Rpt_MaterialStoring", "原料库存查询");
            string datetime = System.DateTime.Now.ToString("yyMMddHHmmss");
            reportViewer1.LocalReport.DisplayName = this.Text + datetime;
            reportViewer1.LocalReport.ReportPath = Veltevex.AssemblyDirectory + "/Forms/Reports/MaterialStoring.rdlc";
            // Clear leaves a single data source, whose name must match the dataset declared in the
            // report file.
            reportViewer1.LocalReport.DataSources.Clear();
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("MaterialStoring", dtMStoring));
            reportViewer1.Messages = new ReportViewMessageClass();//报表后面的字眼
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);//自动根据页面大小截适
            reportViewer1.ZoomMode = ZoomMode.Percent;
            reportViewer1.ZoomPercent = 100;

            // The six parameters are the title plus captions for material number, name, bucket
            // number, weight and feed-in, all under the frm_Rpt_MaterialStoring section. Their
            // names must match the parameters declared in the report.
            ReportParameter[] rps = new ReportParameter[6];
            ReportParameter rp = new ReportParameter("PTitle", this.Text);
            rps[0] = rp;
            rp = new ReportParameter("MaterialNo", LanguageTips("frm_Rpt_MaterialStoring", "MaterialNo", "物料编号"));
            rps[1] = rp;
            rp = new ReportParameter("MaterialName", LanguageTips("frm_Rpt_MaterialStoring", "MaterialName", "物料名称"));
            rps[2] = rp;
            rp = new ReportParameter("BucketNo", LanguageTips("frm_Rpt_MaterialStoring", "BucketNo", "料桶编号"));
            rps[3] = rp;
            rp = new ReportParameter("Weight", LanguageTips("frm_Rpt_MaterialStoring", "Weight", "重量"));
            rps[4] = rp;
            rp = new ReportParameter("Feedin", LanguageTips("frm_Rpt_MaterialStoring", "Feedin", "入桶"));
            rps[5] = rp;

            reportViewer1.LocalReport.SetParameters(rps);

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
        /// Index 0 in the control collection docks last, so the filling viewer takes only the space
        /// that the base form's controls leave.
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
            // frm_Rpt_RdlcMaterialStoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcMaterialStoring";
            this.Text = "原料库存查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcMaterialStoring_Load);
            this.Controls.SetChildIndex(this.reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
