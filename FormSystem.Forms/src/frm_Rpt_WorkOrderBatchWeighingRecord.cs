/*
 * Shows the weighing record report for a batch, with process and alarm data bound beside the main
 * table, inside a form built on FrmTemp3. The constructor stores the three tables, the header
 * model and the inherited configuration and language dictionaries. Load then builds the word bank
 * connection from the configuration, loads the report definition from a file next to the assembly,
 * and binds three datasets. Captions are set only when the language is not zh-CN. A reflection
 * loop then sends every header property as a report parameter before rendering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.BLL;
using Common;
using FormSystem.BLL.Forms;
using Microsoft.Reporting.WinForms;
using FormSystem.Forms.frmTemplates;

namespace FormSystem.Forms
{
    /// <summary>
    /// 组合称重工单批次称量记录报表
    /// </summary>
    public class frm_Rpt_WorkOrderBatchWeighingRecord : FrmTemp3
    {
        /// <summary>
        /// Assigned in Load rather than at construction, because its connection depends on
        /// dicConfig.
        /// </summary>
        B_WordBank bw;
        private DataTable dtRpt=null;
        /// <summary>
        /// Bound as DataSetProcess whatever its content; only dtRpt decides whether the no-data
        /// page is shown.
        /// </summary>
        private DataTable dtProcess = null;
        private DataTable dtAlarm = null;
        private RdlcParameterProcessModel parameters = null;
        private ReportViewer reportViewer1;
        private System.ComponentModel.IContainer components = null;
        public frm_Rpt_WorkOrderBatchWeighingRecord()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The dictionaries are assigned to inherited fields before SetFormSize is called.
        /// </summary>
        public frm_Rpt_WorkOrderBatchWeighingRecord(DataTable pDtRpt, RdlcParameterProcessModel pParameters,DataTable pDtProcess,DataTable pDtAlarm, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            this.dtRpt = pDtRpt;
            this.parameters = pParameters;
            this.dtProcess = pDtProcess;
            this.dtAlarm = pDtAlarm;

            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();

        }

        private void frm_Rpt_WorkOrderBatchWeighingRecord_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);

                // Both keys must be present and non-null. The connstring value is used as a format
                // template: DBIP fills placeholder {0} and 15 fills {1}. Otherwise the word bank's
                // default constructor is used.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null){
                    bw = new B_WordBank(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    bw = new B_WordBank();
                }

                if (this.dtRpt == null || this.dtRpt.Rows.Count < 1)
                {
                    reportViewer1.LocalReport.ReportEmbeddedResource = "FormSystem.Forms.Reports.NoData.rdlc";

                    // Under zh-CN no caption parameters are passed. For other languages, each key
                    // of the rdlc_NoData entry in dicFormLanguages becomes a parameter name whose
                    // value comes from LanguageTips. A missing entry throws KeyNotFoundException
                    // into the catch.
                    if (Common.Veltevex.Language != "zh-CN")
                    {
                        foreach (string sLang in dicFormLanguages["rdlc_NoData"].Keys)
                        {
                            ReportParameter rptPar = new ReportParameter(sLang, LanguageTips("rdlc_NoData", sLang, sLang));
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }
                }
                else
                {
                    
                    // The main report is loaded from disk, unlike the embedded no-data page, so
                    // both rdlc files must sit under Forms/Reports beside the assembly. The
                    // UseAutomaticControl flag picks between them.
                    if (Common.Veltevex.UseAutomaticControl)
                    {
                        reportViewer1.LocalReport.ReportPath = Common.Veltevex.AssemblyDirectory + "/Forms/Reports/WorkOrderBatchWeighingRecord.rdlc";
                    }
                    else
                    {
                        reportViewer1.LocalReport.ReportPath = Common.Veltevex.AssemblyDirectory + "/Forms/Reports/WorkOrderBatchWeighingRecord2.rdlc";
                    }
                    // Replaces the viewer's built-in interface strings with this
                    // IReportViewerMessages implementation.
                    reportViewer1.Messages = new ReportsForms.ReportViewMessageClass();

                    reportViewer1.LocalReport.DataSources.Clear();
                    // These three names must match the dataset names declared in both report
                    // files.
                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", dtRpt));
                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSetProcess", dtProcess));
                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("DataSetAlarm", dtAlarm));

                    reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
                    reportViewer1.ZoomMode = ZoomMode.Percent;
                    reportViewer1.ZoomPercent = 100;


                    if (Common.Veltevex.Language != "zh-CN")
                    {
                        foreach (string sLang in dicFormLanguages["rdlc_WorkOrderBatchWeighingRecord"].Keys)
                        {
                            ReportParameter rptPar = new ReportParameter(sLang, LanguageTips("rdlc_WorkOrderBatchWeighingRecord", sLang, sLang));
                            reportViewer1.LocalReport.SetParameters(rptPar);

                        }
                    }

                    Type type = parameters.GetType();
                    object oValue = null;
                    string sValue = "";
                    string sName = "";
                    ReportParameter rp = null;
                    // Every public property becomes a parameter of the same name, and a null value
                    // is sent as an empty string. For example, BatchUseTime null gives parameter
                    // BatchUseTime = "". Each property name must be declared in both report files
                    // or SetParameters throws. Property order does not matter because each
                    // parameter is set by name.
                    foreach (var p in type.GetProperties())
                    {
                        oValue = p.GetValue(parameters, null);
                        sName = p.Name;
                        sValue = oValue == null ? "" : oValue.ToString();
                        rp = new ReportParameter(sName, sValue);
                        reportViewer1.LocalReport.SetParameters(rp);

                    }
                    
                }
                // Renders only after the definition, all three sources and all parameters are set.
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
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
            this.reportViewer1.Location = new System.Drawing.Point(0, 25);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(858, 533);
            this.reportViewer1.TabIndex = 1;
            // 
            // frm_Rpt_WorkOrderBatchWeighingRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_Rpt_WorkOrderBatchWeighingRecord";
            this.ShowIcon = false;
            this.Text = "批次称量记录报表";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_WorkOrderBatchWeighingRecord_Load);
            this.Controls.SetChildIndex(this.reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
        #endregion
    }
}
