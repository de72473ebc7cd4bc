/*
 * Lets operators edit the dosing parameters of the current work order's steps in a grid and write
 * the changed rows back through B_MainForm. On load the form builds its B_MainForm, decides
 * whether the Inch column is shown, then fills the grid via bindDgv. bindDgv reads the work order
 * number from the shared GlobalEvent dictionary and keeps an untouched copy of the loaded table.
 * On save, only rows whose state is Modified are turned into FormulaEntryModel objects and sent.
 * The copy and the edited table then go to the operation log, the WorkingParameter entry in
 * GlobalEvent is set, and the grid is reloaded.
 */
using Common;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Forms.frmTemplates;
using FormSystem.Model.AWS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0303")]
    public partial class frm_WorkingParameterModify : FrmTemp4
    {
        /// <summary>
        /// Created in the Load handler, so bindDgv relies on Load having run first.
        /// </summary>
        private B_MainForm bm;
        /// <summary>工序参数表</summary>
        DataTable dtWorkingParameter = new DataTable();
        /// <summary>工序参数备份表</summary>
        DataTable OldtPara = new DataTable();
        /// <summary>
        /// Kept from the last bindDgv call that found a work order. Stays empty if none was ever
        /// found, and then no global event is raised on save.
        /// </summary>
        private string wo = string.Empty;

        [ImportingConstructor]
        public frm_WorkingParameterModify([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser, [Import("GlobalEvent")] DictionaryEx<string, Hashtable> dicGlobalEvent)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.dicLoginUser = dicLoginUser;
                this.GlobalEvent = dicGlobalEvent;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        public frm_WorkingParameterModify()
        {
            InitializeComponent();
            SetLanguage();
        }

        private void frm_WorkingParameterModify_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);
            //实例化
            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP")
               && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                // Fills the placeholders of the configured connection string with the DBIP value
                // and 15.
                bm = new B_MainForm(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
            }
            else
            {
                bm = new B_MainForm();
            }
            //如果按料槽则暴露出来
            if (dicConfig != null && dicConfig.Count > 0)
            {
                if (dicConfig.ContainsKey("BlankingWay") && dicConfig["BlankingWay"] != null)
                {
                    // Inch stays visible when the value contains a 'Y' anywhere, for example "NY",
                    // and is hidden for "NN". It also stays visible when the key is absent.
                    if (!dicConfig["BlankingWay"].ToCharArray().Contains('Y'))
                    {
                        Inch.Visible = false;
                    }
                }
            }



            bindDgv();
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        void bindDgv()
        {
            try
            {
                if (GlobalEvent.ContainsKey("RealTimeWorkOrder") && GlobalEvent["RealTimeWorkOrder"] != null
              && GlobalEvent["RealTimeWorkOrder"].ContainsKey("WorkOrderNo") && GlobalEvent["RealTimeWorkOrder"]["WorkOrderNo"] != null)
                {
                    // If the key is missing, wo keeps its previous value rather than being
                    // cleared.
                    wo = GlobalEvent["RealTimeWorkOrder"]["WorkOrderNo"].ToString();
                }

                dtWorkingParameter = bm.GetWorkingParameter(wo);

                dgvWorkingParameter.AutoGenerateColumns = false;
                dgvWorkingParameter.DataSource = dtWorkingParameter;

                // A copy taken before any edits, so the operation log can compare old and new
                // values. It is retaken on each reload, so every save is compared against the
                // state just after the last load.
                OldtPara = ((DataTable)(dgvWorkingParameter.DataSource)).Copy();

                this.SetDecimalDigit(this);

            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvWorkingParameter.Rows.Count > 0)
                {
                    // Commits the cell being edited into the bound table, so that the change
                    // counts in the row-state filter below.
                    this.Validate();
                    List<FormulaEntryModel> _list = new List<FormulaEntryModel>();
                    DataView _dv = new DataView(dtWorkingParameter);
                    // Picks only rows changed since the table was loaded. For example, if 2 of 10
                    // rows were edited, 2 models are sent.
                    _dv.RowStateFilter = DataViewRowState.ModifiedCurrent;
                    foreach (DataRowView row in _dv)
                    {
                        FormulaEntryModel model = new FormulaEntryModel();
                        // The Parse calls throw on blank or non-numeric text. CellValidating
                        // blocks blanks only for Speed1, DropDiff and Tolerance, so an empty Inch
                        // value is not parsed and the model keeps its default Inch.
                        model.id = int.Parse(row["id"].ToString());
                        model.MFormulaGUID = row["FormulaGUID"].ToString();
                        model.Speed1 = decimal.Parse(row["Speed1"].ToString());
                        model.DropDiff = decimal.Parse(row["DropDiff"].ToString());
                        model.Tolerance = decimal.Parse(row["Tolerance"].ToString());
                        if (!string.IsNullOrWhiteSpace(row["Inch"].ToString()))
                            model.Inch = decimal.Parse(row["Inch"].ToString());
                        model.MaterialNo = row["MaterialNo"].ToString();
                        model.StepNo = int.Parse(row["StepNo"].ToString());

                        _list.Add(model);
                    }
                    bm.UpdateWorkingParameter(_list);

                    try
                    {
                        // Kept in its own try so that a logging failure is only written to the
                        // error log. The global event and the reload still happen.
                        this.AddtOperationLog(OldtPara, dtWorkingParameter, dgvWorkingParameter, "W0163", "WorkOrderNo");
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                    }

                    //工艺参数修改后要发送全局事件
                    if (wo != string.Empty)
                    {
                        Hashtable _hashtableValue = new Hashtable();
                        _hashtableValue.Add("WorkOrderNo", wo);
                        // Overwrites any earlier value, so listeners only see the latest work
                        // order number.
                        if (GlobalEvent.ContainsKey("WorkingParameter"))
                            GlobalEvent["WorkingParameter"] = _hashtableValue;
                        else
                        {
                            GlobalEvent.Add("WorkingParameter", _hashtableValue);
                        }
                    }

                    // Loads a fresh table, which clears the Modified states and renews the backup
                    // copy, so the same rows are not sent twice.
                    bindDgv();
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Raised when a cell value can't be stored, for example text typed into a decimal column.
        /// </summary>
        private void dgvWorkingParameter_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { MessageBox.Show(e.Exception.Message); }

        /// <summary>
        /// 验证非空
        /// </summary>
        private void dgvWorkingParameter_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                string _cell = this.dgvWorkingParameter.Columns[e.ColumnIndex].Name;
                if (_cell == "Speed1" || _cell == "DropDiff" || _cell == "Tolerance")
                {
                    // Cancelling keeps the cursor in the cell until a value is entered. Inch is
                    // not checked here.
                    if (string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
