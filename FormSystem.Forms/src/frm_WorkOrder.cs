/*
 * Lists batch work orders in a grid and runs every row action from a right-click menu. Load builds
 * the B_WorkOrder business object from the configuration and then binds the grid, and every other
 * method relies on that object, so Load must run first. Each editing action goes through a modal
 * dialog or a B_WorkOrder call, then rebinds the grid and increments a shared counter stored under
 * GlobalEvent["RefreshWorkOrderList"], which other screens can watch. Target-batch changes and
 * packing dispatch are not handled here; they are passed outward through the ChangeTargetBatch and
 * StartPacking events. The filter fields are read by BindWorkOrder on every refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using FormSystem.BLL;
using ComponentParts;
using System.ComponentModel.Composition;
using FormSystem.Model;
using System.Linq;
using FormSystem.BLL.AWS;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0301")]
    public partial class frm_WorkOrder : frmTemplates.FrmTemp3
    {
        /// <summary>
        /// Created in frm_WorkOrder_Load rather than in a constructor, so it stays null until Load
        /// has run; every data call below goes through it.
        /// </summary>
        B_WorkOrder b_WorkOrder;
        /// <summary>
        /// Backing fields for the product and date-range filters; both dates start null, and the
        /// strings and dates are passed unchanged to GetWorkOrder on each bind.
        /// </summary>
        string _strProductNo = string.Empty;
        DateTime? _DateF = null, _DateT = null;
        /// <summary>
        /// Passed to GetWorkOrder as its last argument; Load sets it true and the query dialog's
        /// EndQuery sets it false, so once a query has been run every later rebind uses the query
        /// filters.
        /// </summary>
        bool isDefaultLoad = true;

        /// <summary>
        /// Raised only by forwarding from the target-batch dialog and by tsmiPacking_Click, always
        /// with a null check first, so having no subscriber is allowed.
        /// </summary>
        public event PopEventArgs2 ChangeTargetBatch;
        public event PopEventArgs2 StartPacking;
        /// <summary>
        /// Carries the work order the action applies to; for packing only WorkOrderNo and
        /// OrderState are filled in.
        /// </summary>
        public delegate void PopEventArgs2(WorkOrderModel wom);

        public string strProductNo
        {
            get { return _strProductNo; }
            set
            {
                _strProductNo = value;
            }
        }
        public DateTime? DateF
        {
            get
            {
                return _DateF;
            }
            set
            {
                _DateF = value;
            }
        }
        public DateTime? DateT
        {
            get
            {
                return _DateT;
            }
            set
            {
                _DateT = value;
            }
        }
        /// <summary>
        /// State filter passed to GetWorkOrder together with the other filters; it is not assigned
        /// in this class, so it stays null unless outside code sets it.
        /// </summary>
        public List<string> ltState { get; set; }
        /// <summary>
        /// Parameterless path used when the form is built without MEF; the base configuration
        /// fields stay unset, which the null check in Load allows for.
        /// </summary>
        public frm_WorkOrder()
        {
            InitializeComponent();
        }
        /// <summary>
        /// MEF builds the form through this constructor and fills in the shared configuration,
        /// language tables, permissions, global event map and login user before the form loads; an
        /// error is logged and shown but does not stop construction.
        /// </summary>
        [ImportingConstructor]
        public frm_WorkOrder([Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [Import("Languages")]Dictionary<string, Hashtable> dicLanguages,
            [Import("FormLanguages")]Dictionary<string, Hashtable> dicFormLanguages,
            [Import("AuthList")]List<MenuParamModel> authList,
            [Import("GlobalEvent")]DictionaryEx<string,Hashtable> dicGlobalEvent,
           [Import("LoginUser")] Dictionary<string, string> dicLoginUser
            )
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.authList = authList;
                this.GlobalEvent = dicGlobalEvent;
                this.dicLoginUser = dicLoginUser;
                // Runs after the dictionaries are assigned, so the sizing logic can already see
                // them.
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Order matters here: the business object has to exist before BindWorkOrder, and language
        /// and permission settings are applied after the grid has its data.
        /// </summary>
        private void frm_WorkOrder_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                // Uses the configured connection string only when both the template and DBIP are
                // present and non-null; the template is formatted with DBIP and a fixed second
                // argument, and otherwise B_WorkOrder falls back to its own default constructor.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                    b_WorkOrder = new B_WorkOrder(string.Format(dicConfig["connstring"], dicConfig["DBIP"],15 ));
                else
                    b_WorkOrder = new B_WorkOrder();
                isDefaultLoad = true;
                // The packing menu item appears only when a packing scale is configured;
                // tsmiPacking_Click still does its own state check.
                tsmiPacking.Visible =Common .Veltevex . PackingScaleExist;
                BindWorkOrder();
                SetLanguage();
                SetAuth();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the whole grid from B_WorkOrder using the current filter fields, then colors
        /// each row by state; every action in this form calls it after a change.
        /// </summary>
        private void BindWorkOrder()
        {
            try
            {
                // Columns are defined in the designer and bound by DataPropertyName, so turning
                // auto-generation off keeps extra source fields from adding columns.
                dgvWorkOrder.AutoGenerateColumns = false;
                // On line "A" the LineID column is hidden; on any other line it keeps its designer
                // visibility.
                if (Common.Veltevex.LineNo == "A")
                    if (dgvWorkOrder.Columns.Contains("LineID"))
                        dgvWorkOrder.Columns["LineID"].Visible = false;
                dgvWorkOrder.DataSource = b_WorkOrder.GetWorkOrder(strProductNo, DateF, DateT, ltState, isDefaultLoad);
                this.SetDecimalDigit(this);
                // Rows whose hidden OrderState cell reads "2" get one fore color and rows reading
                // "1" get another; any other state keeps the default style. A null OrderState cell
                // throws here, and the catch shows the message after the data is already bound.
                for (int i = 0; i < dgvWorkOrder.Rows.Count; i++)
                {
                    if (dgvWorkOrder.Rows[i].Cells["OrderState"].Value.ToString()=="2")
                    {
                        dgvWorkOrder.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(18, 250, 177);
                    }
                    else if (dgvWorkOrder.Rows[i].Cells["OrderState"].Value.ToString()=="1")
                    {
                        dgvWorkOrder.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(230, 146, 4);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Numbers the row headers from 1: a row at index 0 shows "1" and index 4 shows "5"; this
        /// runs for each row whose state changes, which includes rows added by a rebind.
        /// </summary>
        private void dgvWorkOrder_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Right-clicking a row makes it the selection before the menu opens, so every menu action
        /// works on the row under the cursor; clicks on headers (index -1) are ignored.
        /// </summary>
        private void dgvWorkOrder_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    // A row that is already selected is left alone, so right-clicking it keeps the
                    // current selection instead of clearing and reselecting it.
                    if (!dgvWorkOrder.Rows[e.RowIndex].Selected)
                    {
                        dgvWorkOrder.ClearSelection();
                        dgvWorkOrder.Rows[e.RowIndex].Selected = true;
                    }
                    // The current cell is moved only when exactly one row is selected; with
                    // MultiSelect off in the designer this is the usual case.
                    if (dgvWorkOrder.SelectedRows.Count == 1)
                    {
                        dgvWorkOrder.CurrentCell = dgvWorkOrder.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    cms_WorkOrder.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }

        /// <summary>
        /// Opens the add dialog modally; the grid refresh and counter bump happen only if that
        /// dialog raises EndAddWorkOrder, so cancelling it changes nothing.
        /// </summary>
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frm_WorkOrderAdd frm_WorkOrderAdd = new frm_WorkOrderAdd(dicConfig, dicFormLanguages, dicLanguages,authList,dicLoginUser);
                frm_WorkOrderAdd.EndAddWorkOrder += () =>
                {
                    BindWorkOrder();
                    // The shared counter is kept as a string inside a Hashtable stored under the
                    // same key it holds; a missing entry, a missing inner key or a null value all
                    // count as "0".
                    string rowCount = "0";
                    if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                    {
                        Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                        if (ht.ContainsKey("RefreshWorkOrderList"))
                        {
                            if (ht["RefreshWorkOrderList"] != null)
                            {
                                rowCount = ht["RefreshWorkOrderList"].ToString();
                            }
                        }
                    }
                    // "0" becomes "1" and anything else is parsed and increased by one, so "3"
                    // becomes "4"; the result is the same as adding one in both cases, and a
                    // non-numeric value makes Convert.ToInt32 throw.
                    if (rowCount == "0")
                    {
                        rowCount = "1";
                    }
                    else
                    {
                        rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                    }
                    // A new Hashtable replaces the stored one instead of the old one being edited,
                    // so the entry's value object is different after every refresh; the same block
                    // is repeated after import, delete, batch change, reorder and close.
                    Hashtable htPara = new Hashtable();
                    htPara.Add("RefreshWorkOrderList", rowCount);
                    if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                    {
                        GlobalEvent["RefreshWorkOrderList"] = htPara;
                    }
                    else
                    {
                        GlobalEvent.Add("RefreshWorkOrderList", htPara);
                    }
                };
                frm_WorkOrderAdd.ShowDialog();
                frm_WorkOrderAdd.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Imports work orders from one CSV file picked by the user; a cancelled file dialog
        /// imports nothing and skips the refresh.
        /// </summary>
        private void tsmiImport_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "(*.csv)|*.csv";
                // The dialog opens in the configured folder when there is one; otherwise it uses
                // its default directory.
                if (dicConfig.ContainsKey("WorkOrderCompletionPath") && dicConfig["WorkOrderCompletionPath"] != null)
                {
                    openFileDialog1.InitialDirectory = dicConfig["WorkOrderCompletionPath"].ToString();
                }
                openFileDialog1.Multiselect = false;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    Common.CSVFileHelper c = new Common.CSVFileHelper();
                    // The CSV is read into a table first and then handed to the business object in
                    // one call, which returns how many records were saved.
                    var dt = c.OpenCSV(openFileDialog1.FileName);
                    int saveCount = b_WorkOrder.ImportWorkOrder(dt);
                    // The count and a localized tip are shown together, for example "5 " followed
                    // by the tip text; the grid and the shared counter are then refreshed even
                    // when the count is 0.
                    var str =LanguageTips(this.Name, "W0178", "条记录导入成功");
                    MessageBox.Show(saveCount + " " + str);

                    BindWorkOrder();
                    string rowCount = "0";
                    if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                    {
                        Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                        if (ht.ContainsKey("RefreshWorkOrderList"))
                        {
                            if (ht["RefreshWorkOrderList"] != null)
                            {
                                rowCount = ht["RefreshWorkOrderList"].ToString();
                            }
                        }
                    }
                    if (rowCount == "0")
                    {
                        rowCount = "1";
                    }
                    else
                    {
                        rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                    }
                    Hashtable htPara = new Hashtable();
                    htPara.Add("RefreshWorkOrderList", rowCount);
                    if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                    {
                        GlobalEvent["RefreshWorkOrderList"] = htPara;
                    }
                    else
                    {
                        GlobalEvent.Add("RefreshWorkOrderList", htPara);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The query dialog gets this form as its Owner; when it raises EndQuery, default loading
        /// is switched off and the grid is rebound with the current filter fields.
        /// </summary>
        private void tsmiQuery_Click(object sender, EventArgs e)
        {
            try
            {
                frm_WorkOrderQuery frm_WorkOrderQuery = new frm_WorkOrderQuery(dicConfig, dicFormLanguages, dicLanguages);
                frm_WorkOrderQuery.Owner = this;
                frm_WorkOrderQuery.EndQuery += () =>
                {
                    this.isDefaultLoad = false;
                    this.BindWorkOrder();
                };
                frm_WorkOrderQuery.ShowDialog();
                frm_WorkOrderQuery.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected order after a confirmation; the row's WorkOrderNo cell must hold a
        /// value or ToString throws, and that read happens before the try block.
        /// </summary>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count <= 0) return;
            string strWorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
            var str = LanguageTips(this.Name, "W0113", "确认删除该工单?");
            if (MessageBox.Show(str,
               "Message",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
                return;
            try
            {
                // The delete check runs only after the user confirms, so a refused order still
                // shows the confirmation first and then the "already produced" tip, and nothing is
                // deleted.
                if (!b_WorkOrder.CanBeDeleteWorkOrder(strWorkOrderNo))
                {
                    str = LanguageTips(this.Name, "W0114", "工单已生产,不可删除");
                    MessageBox.Show(str);
                    return;
                }
                b_WorkOrder.DeleteWorkOrder(strWorkOrderNo);
                //记录操作日志
                FormSystem.Model.OperationLog oper = new FormSystem.Model.OperationLog();
                // The order number is recorded as the new value of the logged field; the entry is
                // appended to the inherited listOper and written through AddOperationLogs together
                // with the action codes.
                oper.Field = "W0084";//工单编号
                oper.NewValue = strWorkOrderNo;
                listOper.Add(oper);
                AddOperationLogs("W0098", "W1230","W0098", listOper);
                BindWorkOrder();
                string rowCount = "0";
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                {
                    Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                    if (ht.ContainsKey("RefreshWorkOrderList"))
                    {
                        if (ht["RefreshWorkOrderList"] != null)
                        {
                            rowCount = ht["RefreshWorkOrderList"].ToString();
                        }
                    }
                }
                if (rowCount == "0")
                {
                    rowCount = "1";
                }
                else
                {
                    rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                }
                Hashtable htPara = new Hashtable();
                htPara.Add("RefreshWorkOrderList", rowCount);
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                {
                    GlobalEvent["RefreshWorkOrderList"] = htPara;
                }
                else
                {
                    GlobalEvent.Add("RefreshWorkOrderList", htPara);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Cell values from the selected row are parsed into a WorkOrderModel before the try block,
        /// so an empty or non-numeric id or batch cell throws int.Parse's exception from here.
        /// </summary>
        private void tsmiModifyBatch_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                WorkOrderModel wom = new WorkOrderModel();
                wom.id = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["id"].Value.ToString());
                wom.WorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                wom.ProductNo = dgvWorkOrder.SelectedRows[0].Cells["ProductNo"].Value.ToString();
                wom.OrderBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["OrderBatchNum"].Value.ToString());
                wom.TargetBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["TargetBatchNum"].Value.ToString());
                wom.FinishBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["FinishBatchNum"].Value.ToString());
                try
                {
                    // The check returns a number: below 3 the batch dialog opens; 3 or above shows
                    // the tip that the order is finished and its target batch can't be changed.
                    int state = b_WorkOrder.CanBeModifyTargetBatchNum(wom);
                    if (state < 3)
                    {
                        frm_WorkOrderModBatch frm_WorkOrderModBatch = new frm_WorkOrderModBatch(wom, dicConfig, dicFormLanguages, dicLanguages, GlobalEvent, this.dicLoginUser);
                        // The dialog's batch-change notice is passed on unchanged to this form's
                        // own ChangeTargetBatch subscribers, so the dialog itself never needs to
                        // know who is listening.
                        frm_WorkOrderModBatch.ChangeTargetBatch += (WorkOrderModel wo) =>
                        {
                            if (ChangeTargetBatch != null)
                                ChangeTargetBatch(wo);
                        };
                        // The refresh runs only when the dialog reports that it saved a change,
                        // not when it is simply closed.
                        frm_WorkOrderModBatch.EndModifyWorkOrder += () =>
                        {
                            BindWorkOrder();
                            string rowCount = "0";
                            if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                            {
                                Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                                if (ht.ContainsKey("RefreshWorkOrderList"))
                                {
                                    if (ht["RefreshWorkOrderList"] != null)
                                    {
                                        rowCount = ht["RefreshWorkOrderList"].ToString();
                                    }
                                }
                            }
                            if (rowCount == "0")
                            {
                                rowCount = "1";
                            }
                            else
                            {
                                rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                            }
                            Hashtable htPara = new Hashtable();
                            htPara.Add("RefreshWorkOrderList", rowCount);
                            if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                            {
                                GlobalEvent["RefreshWorkOrderList"] = htPara;
                            }
                            else
                            {
                                GlobalEvent.Add("RefreshWorkOrderList", htPara);
                            }
                        };

                        frm_WorkOrderModBatch.ShowDialog();
                        frm_WorkOrderModBatch.Dispose();
                    }
                    else
                    {
                        var str = LanguageTips(this.Name, "W0115", "工单已完工,无法修改目标批次");
                        MessageBox.Show(str);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the dispatch-order dialog with no row needed; the grid and shared counter are
        /// refreshed only if it raises EndModifyWorkOrderSort. There is no try block here.
        /// </summary>
        private void tsmiSort_Click(object sender, EventArgs e)
        {
            frm_WorkOrderModSort frm_WorkOrderModSort = new frm_WorkOrderModSort(dicConfig, dicFormLanguages, dicLanguages,dicLoginUser);
            frm_WorkOrderModSort.EndModifyWorkOrderSort += () =>
                 {
                     BindWorkOrder();
                     string rowCount = "0";
                     if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                     {
                         Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                         if (ht.ContainsKey("RefreshWorkOrderList"))
                         {
                             if (ht["RefreshWorkOrderList"] != null)
                             {
                                 rowCount = ht["RefreshWorkOrderList"].ToString();
                             }
                         }
                     }
                     if (rowCount == "0")
                     {
                         rowCount = "1";
                     }
                     else
                     {
                         rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                     }
                     Hashtable htPara = new Hashtable();
                     htPara.Add("RefreshWorkOrderList", rowCount);
                     if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                     {
                         GlobalEvent["RefreshWorkOrderList"] = htPara;
                     }
                     else
                     {
                         GlobalEvent.Add("RefreshWorkOrderList", htPara);
                     }
                 };
            frm_WorkOrderModSort.ShowDialog();
            frm_WorkOrderModSort.Dispose();
        }

        /// <summary>
        /// Opens a read-only formula and parameter view for the selected order's number; nothing is
        /// refreshed afterward.
        /// </summary>
        private void tsmiFormulaAndPara_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count <= 0) return;
            string workOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
            try
            {
                frm_WorkOrderFormula frm_WorkOrderFormula = new frm_WorkOrderFormula(workOrderNo, dicConfig, dicLanguages, dicFormLanguages);
                frm_WorkOrderFormula.ShowDialog();
                frm_WorkOrderFormula.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Closes the selected order only if the business object allows it and the order is not one
        /// that the live production data currently reports as running.
        /// </summary>
        private void tsmiEnd_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count <= 0) return;
          
            try
            {
                string str;

                string workOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                // Starts as true and is cleared when the order matches the single running order or
                // appears in the running list; both checks can clear it.
                bool IsProcessorWorkOrder = true;
                string realTimeWorkOrder = string.Empty;
                string[] realTimeWorkOrders = null;

                // Both keys must exist before either is read; if one is missing, both the single
                // order and the list stay empty and only CanBeEndWorkOrder decides.
                if (this.GlobalEvent.ContainsKey("RealTimeWorkOrder") && this.GlobalEvent["RealTimeWorkOrder"] != null
                    && this.GlobalEvent["RealTimeWorkOrder"].ContainsKey("WorkOrderNo") 
                    && this.GlobalEvent["RealTimeWorkOrder"].ContainsKey("WorkOrderNos"))
                {
                    realTimeWorkOrder = this.GlobalEvent["RealTimeWorkOrder"]["WorkOrderNo"].ToString();
                    // The running list is comma-separated and empty parts are dropped, so
                    // "WO1,,WO2," becomes ["WO1", "WO2"].
                    realTimeWorkOrders = this.GlobalEvent["RealTimeWorkOrder"]["WorkOrderNos"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                if (workOrderNo == realTimeWorkOrder)
                    IsProcessorWorkOrder = false;
                if (realTimeWorkOrders != null && realTimeWorkOrders.Contains(workOrderNo))
                {
                    IsProcessorWorkOrder = false;
                }
                // Either condition shows the same "current state cannot be closed" tip, so the
                // user is not told which check failed.
                if (!b_WorkOrder.CanBeEndWorkOrder(workOrderNo) || !IsProcessorWorkOrder)
                {
                    str =LanguageTips(this.Name, "W0116", "工单当前状态不可结案");
                    MessageBox.Show(str);
                    return;
                }
                // The confirmation text is built from a localized format string with the menu
                // item's own caption in place of {0}.
                str= LanguageTips(this.Name, "W0612", "确认{0}?");
                str = string.Format(str, tsmiEnd.Text);
                if (MessageBox.Show(str,
               "Message",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // The close is saved first and then logged, so a failing log write happens after
                // the order is already closed.
                b_WorkOrder.EndWorkOrder(workOrderNo);
                //记录操作日志
                FormSystem.Model.OperationLog oper = new FormSystem.Model.OperationLog();
                oper.Field = "W0084";//工单编号
                oper.NewValue = workOrderNo;
                listOper.Add(oper);
                AddOperationLogs("W0098","W0112", "W0098", listOper);
                BindWorkOrder();
                // Same counter update as after the other actions, so screens watching the counter
                // also see closed orders.
                string rowCount = "0";
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                {
                    Hashtable ht = GlobalEvent["RefreshWorkOrderList"];
                    if (ht.ContainsKey("RefreshWorkOrderList"))
                    {
                        if (ht["RefreshWorkOrderList"] != null)
                        {
                            rowCount = ht["RefreshWorkOrderList"].ToString();
                        }
                    }
                }
                if (rowCount == "0")
                {
                    rowCount = "1";
                }
                else
                {
                    rowCount = (Convert.ToInt32(rowCount) + 1).ToString();
                }
                Hashtable htPara = new Hashtable();
                htPara.Add("RefreshWorkOrderList", rowCount);
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                {
                    GlobalEvent["RefreshWorkOrderList"] = htPara;
                }
                else
                {
                    GlobalEvent.Add("RefreshWorkOrderList", htPara);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Dispatches the selected order to the packing scale by raising StartPacking; this form
        /// does not talk to the scale itself.
        /// </summary>
        private void tsmiPacking_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count <= 0) return;
            try
            {
                WorkOrderModel wo = new WorkOrderModel();
                wo.WorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                // OrderState is read from its hidden column and parsed, so an empty or non-numeric
                // cell throws and the catch shows the message.
                wo.OrderState = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["OrderState"].Value.ToString());
                // States 0 and 1 are refused with the tip that orders not yet in production cannot
                // be sent to the packing scale; only state 2 and above are passed on.
                if (wo.OrderState <= 1)
                {
                    var str=LanguageTips(this.Name, "W0419", "未生产的工单不可派工至包装秤");
                    MessageBox.Show(str);
                }
                else
                {
                    if (StartPacking != null) StartPacking(wo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens a read-only view of the formula process for the selected order; as with the
        /// formula view, nothing is refreshed after it closes.
        /// </summary>
        private void tsmiFormulaProcess_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count <= 0) return;
            string workOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();

            try
            {
                frm_WorkOrderProcess frm_WorkOrderProcess = new frm_WorkOrderProcess(workOrderNo, dicConfig, dicFormLanguages, dicLanguages);
                frm_WorkOrderProcess.ShowDialog();
                frm_WorkOrderProcess.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
