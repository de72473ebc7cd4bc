/*
 * The common part of the report query forms (MI0401..MI0413), laid out like frm_Rpt_MaterialStoring:
 * a row of filter fields with Query, Export and Print, and a grid below. Query asks the derived form
 * for the rows of the filter; Export copies the grid's visible columns with their header texts to a
 * time-stamped CSV file under Veltevex.ImportPath\Export, as MI0408 does; Print hands the same copy
 * to the derived form's report viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Common;
using FormSystem.Forms.frmTemplates;

namespace FormSystem.Forms
{
    /// <summary>
    /// 报表查询窗体：条件、查询、导出、打印
    /// </summary>
    public class frm_Rpt_Query : FrmTemp3
    {
        protected FlowLayoutPanel pnlFilter = new FlowLayoutPanel();
        protected DataGridView dgv = new DataGridView();
        protected DateTimePicker dtpFrom, dtpTo;
        protected Button btnQuery, btnExport, btnPrint;

        /// <summary>
        /// The rows of the last query; empty until Query is clicked.
        /// </summary>
        protected DataTable dt = new DataTable();

        public frm_Rpt_Query() { }

        /// <summary>
        /// Builds the layout and keeps the dictionaries; name is the form Name that the language
        /// tables and the grid's column display use, text its caption.
        /// </summary>
        protected void Init(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages, string name, string text, bool print = true)
        {
            SuspendLayout();
            Name = name;
            Text = text;
            ClientSize = new System.Drawing.Size(1000, 600);
            WindowState = FormWindowState.Maximized;
            pnlFilter.Name = "pnlFilter";
            pnlFilter.Dock = DockStyle.Top;
            pnlFilter.AutoSize = true;
            dgv.Name = "dgv" + name.Substring(name.IndexOf("Rpt_") + 4);
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            Controls.Add(pnlFilter);
            Controls.Add(dgv);
            Controls.SetChildIndex(dgv, 0);
            dtpFrom = AddDate("dtpFrom", "开始时间", DateTime.Today);
            dtpTo = AddDate("dtpTo", "结束时间", DateTime.Today.AddDays(1).AddSeconds(-1));
            btnQuery = AddButton("btnQuery", "查询", btnQuery_Click);
            btnExport = AddButton("btnExport", "导出", btnExport_Click);
            btnPrint = AddButton("btnPrint", "打印", btnPrint_Click);
            btnPrint.Visible = print;
            ResumeLayout(false);
            PerformLayout();

            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        /// <summary>
        /// The connection string from the configuration (DBIP into {0}, 15 into {1}); null when a
        /// key is missing, and the B_ class then takes its default connection.
        /// </summary>
        protected string ConnectionString
        {
            get
            {
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP")
                    && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                    return string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15);
                return null;
            }
        }

        private Label AddLabel(string name, string text)
        {
            Label lbl = new Label { Name = "lbl" + name.Substring(3), Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
            pnlFilter.Controls.Add(lbl);
            return lbl;
        }

        protected TextBox AddText(string name, string caption)
        {
            AddLabel(name, caption);
            TextBox txt = new TextBox { Name = name, Width = 120 };
            pnlFilter.Controls.Add(txt);
            return txt;
        }

        protected DateTimePicker AddDate(string name, string caption, DateTime value)
        {
            AddLabel(name, caption);
            DateTimePicker dtp = new DateTimePicker { Name = name, Width = 150, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Value = value };
            pnlFilter.Controls.Add(dtp);
            return dtp;
        }

        protected CheckBox AddCheck(string name, string caption)
        {
            CheckBox chk = new CheckBox { Name = name, Text = caption, AutoSize = true };
            pnlFilter.Controls.Add(chk);
            return chk;
        }

        protected ComboBox AddCombo(string name, string caption, params string[] items)
        {
            AddLabel(name, caption);
            ComboBox cbo = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList };
            cbo.Items.AddRange(items);
            cbo.SelectedIndex = 0;
            pnlFilter.Controls.Add(cbo);
            return cbo;
        }

        protected Button AddButton(string name, string text, EventHandler click)
        {
            Button btn = new Button { Name = name, Text = text, AutoSize = true };
            btn.Click += click;
            pnlFilter.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// The rows of the current filter.
        /// </summary>
        protected virtual DataTable GetData() { return new DataTable(); }

        /// <summary>
        /// Opens the report viewer with the rows shown (visible columns, header texts as captions).
        /// </summary>
        protected virtual void Print(DataTable dtPrint) { }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                dt = GetData();
                dgv.DataSource = dt;
                SetDecimalDigit(this);
                SetReportColumnDisplay(dgv);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Runtime);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A copy of the rows with only the grid's visible columns, each captioned with its header.
        /// </summary>
        protected DataTable GridTable()
        {
            DataTable copy = dt.Copy();
            for (int i = copy.Columns.Count; i > 0; i--)
            {
                DataColumn col = copy.Columns[i - 1];
                if (dgv.Columns.Contains(col.ColumnName) && dgv.Columns[col.ColumnName].Visible)
                    col.Caption = dgv.Columns[col.ColumnName].HeaderText;
                else
                    copy.Columns.Remove(col);
            }
            return copy;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string tetime = DateTime.Now.ToString("yyMMddHHmmss");
                if (dt.Rows.Count > 0)
                {
                    new CSVFileHelper().SaveCSV_EncodingDefault(GridTable(), Veltevex.ImportPath + "\\Export\\" + Text + tetime + ".csv");
                    MessageBox.Show(LanguageTips(Name, "W0140", "Export Success!"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (dt.Rows.Count > 0)
                    Print(GridTable());
                else
                    MessageBox.Show(LanguageTips(Name, "W0850", "缺少可打印的数据"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
