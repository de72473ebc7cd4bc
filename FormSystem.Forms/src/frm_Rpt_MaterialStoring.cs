/*
 * Loads the material-storing rows from B_Reports into the shared table field when the form loads,
 * and binds that table to the grid. Export and Print each copy the same table into a new
 * five-column table with the feed-in flag turned into text. Each then drops columns the grid lacks
 * or hides, and captions the rest with the grid's header text. Export writes the copy to a
 * time-stamped CSV file; Print hands it to frm_Rpt_RdlcMaterialStoring as a modal dialog. Both
 * handlers read the table that Load fetched, so Load must run before either button is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;
using Common;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Forms.frmTemplates;
using FormSystem.Forms.ReportsForms;
using Control = System.Windows.Forms.Control;
using DataGrid = System.Windows.Forms.DataGrid;

namespace FormSystem.Forms
{
    /// <summary>
    /// Frm_Rpt_MaterialStoring
    /// </summary>
    [ExportMetadata("name", "MI0408")]
    [Export(typeof(IFormManageCompose))]
    public partial class frm_Rpt_MaterialStoring : FormSystem.Forms.frmTemplates.FrmTemp3
    {

        /// <summary>
        /// Holds the rows from GetMaterialStoring. The importing constructor leaves it null until
        /// Load assigns it.
        /// </summary>
        DataTable dt;

        /// <summary>
        /// Created in Load, and used there only once to fetch the rows.
        /// </summary>
        B_Reports br;

        /// <summary>
        /// The three dictionaries are supplied by composition. Any exception during setup is logged
        /// and shown in a message box instead of propagating to the caller.
        /// </summary>
        [ImportingConstructor]
        public frm_Rpt_MaterialStoring([Import("SystemConfig")]Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Runtime);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts with an empty table so the field is not null before Load replaces it.
        /// </summary>
        public frm_Rpt_MaterialStoring()
        {
            this.dt = new DataTable();//定义一个空的dt
            InitializeComponent();
        }

        private void frm_Rpt_MaterialStoring_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);

            // The configured template is used only when both keys exist with non-null values. DBIP
            // fills {0} and 15 fills {1}; if the template has only {0}, the extra argument is
            // ignored.
            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP")
                        && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                this.br = new B_Reports(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
            }
            else
            {//注：默认连接参数中只有一个{0}，即只可替换ip地址；多个参数从配置文件获取
                this.br = new B_Reports();
            }

            // The grid and both handlers use this snapshot. Nothing in this form fetches the rows
            // again after Load.
            this.dt = this.br.GetMaterialStoring();


            // The designer columns pick their values by DataPropertyName, so the result must carry
            // columns with those names.
            this.dgvMaterialStoring.DataSource = this.dt;

            this.SetDecimalDigit(this);

            SetReportColumnDisplay(this.dgvMaterialStoring);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The stamp runs from a two-digit year down to seconds, so exports made in
                // different seconds get different file names.
                string tetime = DateTime.Now.ToString("yyMMddHHmmss");
                //判断是否显示的数据  
                if (this.dt.Rows.Count > 0)
                {

                    DataTable dtTempModel = new DataTable();
                    //新增显示的列名
                    dtTempModel.Columns.Add("MaterialNo", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("MaterialName", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("BucketNo", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("Weight", Type.GetType("System.Decimal"));
                    dtTempModel.Columns.Add("Feedin", Type.GetType("System.String"));
                    //给Txt中的dtTempModel赋值
                    foreach (DataRow conRow in this.dt.Rows)
                    {
                        DataRow conAddRow = dtTempModel.NewRow();
                        conAddRow["MaterialNo"] = conRow["MaterialNo"];
                        conAddRow["MaterialName"] = conRow["MaterialName"];
                        conAddRow["BucketNo"] = conRow["BucketNo"];
                        conAddRow["Weight"] = conRow["Weight"];


                        // Only the exact strings "False" and "True" are mapped. Any other value,
                        // such as DBNull, which gives an empty string, leaves the cell null in the
                        // CSV table.
                        if (conRow["Feedin"].ToString() == "False")
                        {
                            conAddRow["Feedin"] = "N";
                        }
                        else if (conRow["Feedin"].ToString() == "True")
                        {
                            conAddRow["Feedin"] = "Y";
                        }

                        dtTempModel.Rows.Add(conAddRow);
                    }
                    //给dtTempModel的列名赋值
                    int columnCount = dtTempModel.Columns.Count;
                    // Walks from the last column to the first, so removing a column does not shift
                    // the indexes of columns not yet visited. With five columns, removing index 4
                    // leaves indexes 0 to 3 unchanged.
                    for (int i = columnCount; i > 0; i--)
                    {
                        DataColumn conColumn = dtTempModel.Columns[i - 1];
                        // A column is kept only if the grid has a column of the same name and it
                        // is visible. Otherwise it is removed from the copy.
                        if (this.dgvMaterialStoring.Columns.Contains(conColumn.ColumnName) && this.dgvMaterialStoring.Columns[conColumn.ColumnName].Visible == true)
                        {
                            conColumn.Caption = this.dgvMaterialStoring.Columns[conColumn.ColumnName].HeaderText;
                        }
                        else
                        {
                            dtTempModel.Columns.Remove(conColumn);
                        }
                    }
                    CSVFileHelper csvHelp = new CSVFileHelper();
                    // The file lands in the Export folder under Veltevex.ImportPath and is named after
                    // the form's current Text plus the stamp.
                    csvHelp.SaveCSV_EncodingDefault(dtTempModel, Veltevex.ImportPath + "\\Export\\" + this.Text + tetime + ".csv");
                    // LanguageTips looks up W0140 for this form and uses the English text when no
                    // entry exists.
                    string strMessage = LanguageTips(this.Name, "W0140", "Export Success!");
                    MessageBox.Show(strMessage);
                }
            }
            catch (Exception ex)
            {
                // Unlike the constructor, failures here are only shown and not logged.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string tetime = DateTime.Now.ToString("yyMMddHHmmss");
                //判断是否显示的数据  
                if (this.dt.Rows.Count > 0)
                {
                    //用于显示报表头的数据的表
                    DataTable dtTempModel = new DataTable();
                    //新增显示的列名
                    dtTempModel.Columns.Add("MaterialNo", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("MaterialName", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("BucketNo", Type.GetType("System.String"));
                    dtTempModel.Columns.Add("Weight", Type.GetType("System.Decimal"));
                    dtTempModel.Columns.Add("Feedin", Type.GetType("System.String"));
                    //给Txt中的dtTempModel赋值
                    foreach (DataRow conRow in this.dt.Rows)
                    {
                        DataRow conAddRow = dtTempModel.NewRow();
                        conAddRow["MaterialNo"] = conRow["MaterialNo"];
                        conAddRow["MaterialName"] = conRow["MaterialName"];
                        conAddRow["BucketNo"] = conRow["BucketNo"];
                        conAddRow["Weight"] = conRow["Weight"];
                        // The comparison ignores case. Any value other than "TRUE", including
                        // DBNull, gets the W1169 text, so every row gets a label.
                        if (conRow["Feedin"].ToString().ToUpper() == "TRUE")
                        {
                            conAddRow["Feedin"] = LanguageTips(this.Name, "W1168", "W1168");
                        }
                        else
                        {
                            conAddRow["Feedin"] = LanguageTips(this.Name, "W1169", "W1169");
                        }
                        dtTempModel.Rows.Add(conAddRow);
                    }
                    //给dtTempModel的列名赋值
                    int columnCount = dtTempModel.Columns.Count;
                    for (int i = columnCount; i > 0; i--)
                    {
                        DataColumn conColumn = dtTempModel.Columns[i - 1];
                        if (this.dgvMaterialStoring.Columns.Contains(conColumn.ColumnName) && this.dgvMaterialStoring.Columns[conColumn.ColumnName].Visible == true)
                        {
                            conColumn.Caption = this.dgvMaterialStoring.Columns[conColumn.ColumnName].HeaderText;
                        }
                        else
                        {
                            dtTempModel.Columns.Remove(conColumn);
                        }
                    }
                    // The report form receives the reshaped table rather than the grid's source.
                    // The dictionaries are passed through so the report form can look up texts.
                    // ShowDialog blocks until the report closes.
                    using (frm_Rpt_RdlcMaterialStoring frm = new frm_Rpt_RdlcMaterialStoring(dtTempModel, dicConfig, dicLanguages, dicFormLanguages))
                    {
                        frm.ShowDialog();
                    }
                }
                else
                {

                    // Unlike Export, an empty table here produces a message.
                    string msg = LanguageTips(this.Name, "W0850", "缺少可打印的数据");
                    MessageBox.Show(msg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


    }
}
