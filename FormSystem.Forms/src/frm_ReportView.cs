/*
 * Lets users pick a report and switch each of its columns on or off. The settings live in an XML
 * file loaded into a DataSet, where each table is one report and each row is one of its columns.
 * On load the form reads that file, then fills the report list with only those tables whose name
 * has a matching entry in the form's language texts. Choosing a report builds a new grid table
 * from its rows. A click on the visibility cell flips the stored "Y"/"N" flag, rewrites the whole
 * file and rebuilds the grid, so the DataSet is the only place the state is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using FormSystem.BLL;
using ComponentParts;
using Common;
using System.IO;
using FormSystem.Forms.frmTemplates;

namespace FormSystem.Forms
{

    /// <summary>
    /// Exported as a MEF form part under the metadata name "MI0510"; the container creates it
    /// through the importing constructor below.
    /// </summary>
    [Export(typeof(ComponentParts.IFormManageCompose))]
    [ExportMetadata("name", "MI0510")]
    public class frm_ReportView : FrmTemp3
    {
        /// <summary>
        /// One DataTable per report, named by its word code, with ColumnName, ColumnCaption and
        /// Visible columns and possibly one caption column per language code; it stays empty when
        /// the file is missing.
        /// </summary>
        private DataSet dsReportColumnDisplay = new DataSet();
        private B_WordBank bw;
        [ImportingConstructor]
        public frm_ReportView([Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")]Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")]Dictionary<string, Hashtable> dicFormLanguages)
        {
            // A failure here is logged and shown instead of thrown, so construction still
            // completes and the container gets a form instance.
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Leaves dicConfig and the language dictionaries unset, so Load builds B_WordBank with no
        /// connection string.
        /// </summary>
        public frm_ReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The XML must be loaded before SetcmbReportNames, because the report list is built from
        /// the DataSet's tables.
        /// </summary>
        private void frm_ReportView_Load(object sender, EventArgs e)
        {
            showStyle(Controls);
            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                // The configured connection string is a format template: the DB address is
                // argument 0 and 15 is argument 1.
                bw = new B_WordBank(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
            }
            else
            {
                bw = new B_WordBank();
            }
            GetReportColumnDisplayDataSet();
            SetcmbReportNames();
        }

        private void GetReportColumnDisplayDataSet()
        {
            try
            {
                // A missing file is not treated as an error; the DataSet simply has no tables.
                if (File.Exists(Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml"))
                {
                    dsReportColumnDisplay.ReadXml(Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
            }
        }

        private void SetcmbReportNames()
        {
            try
            {
                // With no tables the combo box never gets a data source, so no report can be
                // selected.
                if (dsReportColumnDisplay.Tables.Count > 0)
                {
                    DataTable dtLanguage = new DataTable();
                    dtLanguage.Columns.Add("ControlName");
                    dtLanguage.Columns.Add("ControlText");
                    dtLanguage.Columns.Add("WordCode");
                    // dtLanguage maps each control name of this form to its text, which
                    // GetWordByCode resolves from the word code stored as the hashtable value; the
                    // form's Name is the lookup key.
                    if (dicFormLanguages.ContainsKey(Name))
                    {
                        Hashtable htControlLng = dicFormLanguages[Name];
                        foreach (DictionaryEntry de in htControlLng)
                        {
                            dtLanguage.Rows.Add(de.Key, GetWordByCode(de.Value.ToString(), de.Key.ToString()), de.Value);
                        }
                    }

                    DataTable dtReportNames = new DataTable();
                    dtReportNames.Columns.Add("WordCode");
                    dtReportNames.Columns.Add("ReportName");
                    foreach (DataTable dtColumnVisible in dsReportColumnDisplay.Tables)
                    {
                        DataRow dr = dtReportNames.NewRow();
                        dr["WordCode"] = dtColumnVisible.TableName;
                        // A report is listed only if a language entry uses its table name as
                        // ControlName; for example, a table "R01" with no such entry hits the
                        // continue below and never appears.
                        DataRow[] drs = dtLanguage.Select("ControlName='" + dtColumnVisible.TableName + "'");
                        if (drs.Length > 0)
                        {
                            StringBuilder strBuilder = new StringBuilder(drs[0]["ControlText"].ToString());
                            strBuilder.Replace(@"\r\n", "\r\n");
                            dr["ReportName"] = strBuilder.ToString();//注意从文件中读取的字符串里面换行符是字符串形式的"\r\n",需要转换
                        }
                        else
                        {
                            continue;
                        }
                        dtReportNames.Rows.Add(dr);
                    }
                    // ValueMember is the table name, which later code uses to find the table
                    // again. DataSource is set last because binding raises SelectedIndexChanged
                    // for the first item, which fills the grid straight away.
                    cmbReportNames.DisplayMember = "ReportName";
                    cmbReportNames.ValueMember = "WordCode";
                    cmbReportNames.DataSource = dtReportNames;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
            }
        }

        private void cmbReportNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips events raised while the list is empty or has no selection, when
                // SelectedValue is not a table name.
                if (cmbReportNames.Items.Count > 0 && cmbReportNames.SelectedIndex >= 0)
                {
                    SetdgvReportColumnVisible();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
            }
        }

        /// <summary>
        /// Rebuilds the grid source on every call and turns the stored text flag into a bool so the
        /// checkbox column can bind to it; the DataSet is not changed here.
        /// </summary>
        private void SetdgvReportColumnVisible()
        {
            try
            {
                string wordCode = cmbReportNames.SelectedValue.ToString();
                DataTable dtWordCode = dsReportColumnDisplay.Tables[wordCode];
                DataTable dtSet = new DataTable();
                dtSet.Columns.Add("ColumnName", typeof(string));
                dtSet.Columns.Add("ColumnCaption", typeof(string));
                dtSet.Columns.Add("Visible", typeof(bool));

                if (dtWordCode != null && dtWordCode.Rows.Count > 0)
                {
                    foreach (DataRow dtRow in dtWordCode.Rows)
                    {
                        var dr = dtSet.NewRow();
                        dr["ColumnName"] = dtRow["ColumnName"];
                        // Uses a caption column named after the current language code when the XML
                        // has one, otherwise ColumnCaption; for example, with Veltevex.Language "en"
                        // and an "en" column present, that text is shown.
                        if (dtWordCode.Columns.Contains(Veltevex.Language))
                            dr["ColumnCaption"] = dtRow[Veltevex.Language];
                        else
                            dr["ColumnCaption"] = dtRow["ColumnCaption"];
                        // Only the exact text "Y" counts as visible; "N", "y" or an empty value
                        // all show unticked.
                        dr["Visible"] = (dtRow["Visible"] != null && dtRow["Visible"].ToString() == "Y") ? true : false;
                        dtSet.Rows.Add(dr);
                    }
                }

                // Keeps the grid from adding its own columns, so only the three designer columns,
                // bound by DataPropertyName, appear.
                dgvReportColumnVisible.AutoGenerateColumns = false;
                dgvReportColumnVisible.DataSource = dtSet;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
            }
        }

        /// <summary>
        /// The grid and the checkbox column are read-only, so a click never changes the cell; the
        /// handler reads the current value and stores its opposite.
        /// </summary>
        private void dgvReportColumnVisible_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0 && dgvReportColumnVisible.Columns[e.ColumnIndex].Name == "ColumnVisible")
                {
                    DataGridViewRow row = this.dgvReportColumnVisible.Rows[e.RowIndex];
                    DataGridViewCell checkValue = row.Cells["ColumnName"];
                    string nameValue = checkValue.Value.ToString();
                    string ColumnName = dgvReportColumnVisible.Rows[e.RowIndex].Cells["ColumnName"].Value.ToString();
                    bool ColumnVisible = (bool)dgvReportColumnVisible.Rows[e.RowIndex].Cells["ColumnVisible"].Value;

                    string wordCode = cmbReportNames.SelectedValue.ToString();
                    DataTable dtWordCode = dsReportColumnDisplay.Tables[wordCode];
                    dtWordCode.AsEnumerable().ToList().ForEach(r =>
                    {
                        // A ticked cell (true) is stored as "N" and an unticked one as "Y"; every
                        // row whose ColumnName matches is changed.
                        if (r["ColumnName"].ToString() == ColumnName) r["Visible"] = ColumnVisible ? "N" : "Y";
                    });

                    // All reports are written back after each click, then the grid is rebuilt so
                    // the checkbox shows the new flag.
                    dsReportColumnDisplay.WriteXml(Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml");

                    SetdgvReportColumnVisible();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainProcess);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when disposing, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a top panel holding the report combo box and a grid that fills the rest; the
        /// grid's hidden ColumnName column carries the key the click handler reads back.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbReportNames = new System.Windows.Forms.ComboBox();
            this.lblReportName = new System.Windows.Forms.Label();
            this.dgvReportColumnVisible = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReportColumnVisible)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.cmbReportNames);
            this.panel1.Controls.Add(this.lblReportName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(517, 33);
            this.panel1.TabIndex = 5;
            // 
            // cmbReportNames
            // 
            this.cmbReportNames.DropDownHeight = 200;
            this.cmbReportNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportNames.FormattingEnabled = true;
            this.cmbReportNames.IntegralHeight = false;
            this.cmbReportNames.Location = new System.Drawing.Point(205, 10);
            this.cmbReportNames.Name = "cmbReportNames";
            this.cmbReportNames.Size = new System.Drawing.Size(278, 20);
            this.cmbReportNames.TabIndex = 1;
            this.cmbReportNames.SelectedIndexChanged += new System.EventHandler(this.cmbReportNames_SelectedIndexChanged);
            // 
            // lblReportName
            // 
            this.lblReportName.AutoSize = true;
            this.lblReportName.Location = new System.Drawing.Point(13, 15);
            this.lblReportName.Name = "lblReportName";
            this.lblReportName.Size = new System.Drawing.Size(59, 12);
            this.lblReportName.TabIndex = 0;
            this.lblReportName.Text = "报表选择:";
            this.lblReportName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvReportColumnVisible
            // 
            this.dgvReportColumnVisible.AllowUserToAddRows = false;
            this.dgvReportColumnVisible.AllowUserToDeleteRows = false;
            this.dgvReportColumnVisible.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvReportColumnVisible.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvReportColumnVisible.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvReportColumnVisible.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvReportColumnVisible.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvReportColumnVisible.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnCaption,
            this.ColumnVisible});
            this.dgvReportColumnVisible.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvReportColumnVisible.Location = new System.Drawing.Point(0, 58);
            this.dgvReportColumnVisible.Name = "dgvReportColumnVisible";
            this.dgvReportColumnVisible.ReadOnly = true;
            this.dgvReportColumnVisible.RowHeadersVisible = false;
            this.dgvReportColumnVisible.RowTemplate.Height = 23;
            this.dgvReportColumnVisible.Size = new System.Drawing.Size(517, 617);
            this.dgvReportColumnVisible.TabIndex = 6;
            this.dgvReportColumnVisible.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvReportColumnVisible_CellClick);
            // 
            // ColumnName
            // 
            this.ColumnName.DataPropertyName = "ColumnName";
            this.ColumnName.HeaderText = "ColumnName";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.Visible = false;
            this.ColumnName.Width = 71;
            // 
            // ColumnCaption
            // 
            this.ColumnCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnCaption.DataPropertyName = "ColumnCaption";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnCaption.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColumnCaption.HeaderText = "列名";
            this.ColumnCaption.MinimumWidth = 300;
            this.ColumnCaption.Name = "ColumnCaption";
            this.ColumnCaption.ReadOnly = true;
            // 
            // ColumnVisible
            // 
            this.ColumnVisible.DataPropertyName = "Visible";
            this.ColumnVisible.HeaderText = "列名可见";
            this.ColumnVisible.MinimumWidth = 200;
            this.ColumnVisible.Name = "ColumnVisible";
            this.ColumnVisible.ReadOnly = true;
            this.ColumnVisible.Width = 200;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "ColumnName";
            this.dataGridViewTextBoxColumn1.HeaderText = "ColumnName";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 71;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "ColumnCaption";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn2.HeaderText = "列名";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 300;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // frm_ReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 675);
            this.Controls.Add(this.dgvReportColumnVisible);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_ReportView";
            this.ShowIcon = false;
            this.Text = "报表列名配置";
            this.Load += new System.EventHandler(this.frm_ReportView_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.dgvReportColumnVisible, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReportColumnVisible)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbReportNames;
        private System.Windows.Forms.Label lblReportName;
        private System.Windows.Forms.DataGridView dgvReportColumnVisible;
        /// <summary>
        /// Hidden column whose Name is the key the click handler looks up in row.Cells.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCaption;
        /// <summary>
        /// The click handler compares column names against "ColumnVisible" to detect clicks on this
        /// column, so renaming it stops the toggle.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    }
}
