/*
 * Shift-plan maintenance screen, exported through MEF under the name MI0105 and built from four
 * imported dictionaries. On load it creates the business objects, fills the work-group drop-down
 * and lists all plans. Selecting a plan row caches that plan's Guid, number and flags in fields
 * and loads its time slots into the lower grid, along with a snapshot copy for change logging.
 * Every menu handler reads those cached fields, calls B_Shifts, appends entries to listOper for
 * AddOperationLogs, and ends with BindShifts, which reloads the plan list and reselects a row by
 * number. b_Shifts and b_Groups exist only after frm_Shifts_Load, so every other handler depends
 * on the load having run first.
 */
using FormSystem.BLL;
using FormSystem.BLL.AWS;
using FormSystem.Forms.frmTemplates;
using FormSystem.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FormSystem.Forms
{
    /// <summary>
    /// 班次
    /// </summary>
    [Export(typeof(ComponentParts.IFormManageCompose))]
    [ExportMetadata("name", "MI0105")]
    public partial class frm_Shifts : FrmTemp3
    {
        #region 变量
        /// <summary>
        /// Created in frm_Shifts_Load and null before it; any handler reached earlier would throw a
        /// NullReferenceException, which its own catch would then show.
        /// </summary>
        B_Shifts b_Shifts;
        B_Groups b_Groups;
        /// <summary>
        /// Full plan list from the last BindShifts; the filter box always filters this table in
        /// memory and never queries again.
        /// </summary>
        DataTable dtShifts = new DataTable();
        /// <summary>
        /// Time slots of the selected plan, bound to dgvShiftEntry; the save handler clones its
        /// schema to collect the rows that pass validation.
        /// </summary>
        DataTable dtShiftEntry = new DataTable();
        /// <summary>
        /// Snapshot taken right after the slots are bound; because Copy duplicates the data, later
        /// grid edits do not reach it, so the save handler can compare it with the new rows to log
        /// what changed.
        /// </summary>
        DataTable oldtShiftEntry = new DataTable();
        /// <summary>班次Guid</summary>
        string sShiftGuid = string.Empty;
        /// <summary>班次</summary>
        string sShiftNo = string.Empty;
        /// <summary>此班次是否默认</summary>
        bool isDefault = false;
        /// <summary>此班次是否生效</summary>
        bool isEffect = false;
        #endregion

        /// <summary>
        /// Builds the controls only; dicConfig stays null here, so frm_Shifts_Load takes the branch
        /// with the parameterless business-object constructors.
        /// </summary>
        public frm_Shifts()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// MEF calls this constructor and supplies the four named exports; an exception is logged
        /// and shown, but the instance is still returned to the container.
        /// </summary>
        [ImportingConstructor]
        public frm_Shifts([Import("SystemConfig")]Dictionary<string, string> dicConfig, [Import("Languages")]Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")]Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")]Dictionary<string, string> dicLoginUser)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;/*系统配置*/
                this.dicLanguages = dicLanguages;/*当前系统语言包*/
                this.dicFormLanguages = dicFormLanguages;/*当前窗体语言包*/
                this.dicLoginUser = dicLoginUser;/*用户登录信息*/
                this.SetFormSize();/*窗体大小设置*/
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
                MessageBox.Show(ex.Message);
            }
        }
        #region 班别管理
        /// <summary>
        /// 窗体加载初始化数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Shifts_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(Controls);//显示窗体控件语言
                //数据库连接
                if ((dicConfig != null && dicConfig.ContainsKey("connstring")) && (dicConfig.ContainsKey("DBIP"))
                    && (dicConfig["connstring"] != null && dicConfig["DBIP"] != null))
                {
                    // The configured string is a format template: {0} receives the DBIP value and
                    // {1} receives 15.
                    string connectionString = string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15);
                    b_Shifts = new B_Shifts(connectionString);
                    b_Groups = new B_Groups(connectionString);
                }
                else
                {
                    b_Shifts = new B_Shifts();
                    b_Groups = new B_Groups();
                }
                // The group list is bound to the combo column before any slot row is bound, so
                // GroupNo values in the slot rows can be found in the column's items.
                DataTable dt = b_Groups.GetGroups();
                this.GroupNo.DataSource = dt;
                this.GroupNo.ValueMember = "GroupNo";
                this.GroupNo.DisplayMember = "GroupNo";
                // An empty number matches a row only if a plan has an empty number, so normally no
                // row is selected explicitly.
                BindShifts(string.Empty);
            }
            catch (Exception ex)
            {
                // Load errors are only shown, not written to the error log as they are in the
                // constructor.
                MessageBox.Show(ex.Message);
            }
        }

        #region 班别区域
        /// <summary>
        /// 班别编号查询，过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtShiftNoQuery_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // This local shadows the sShiftNo field, so filtering never changes the plan that
                // the other handlers act on.
                string sShiftNo = txtShiftNoQuery.Text.Trim().ToString();
                if (string.IsNullOrEmpty(sShiftNo))/*查询条件为空，查询所有班别*/
                {
                    // Empty or blank text rebinds the unfiltered table.
                    dgvShift.DataSource = dtShifts;
                }
                else
                {
                    // Escapes the text for a DataView LIKE filter: * % [ ] are wrapped in brackets
                    // so they match literally, and a single quote is doubled so it stays inside
                    // the literal, e.g. input A*1 gives the filter ShiftNo like '%A[*]1%'.
                    StringBuilder sbFilter = new StringBuilder();
                    foreach (char c in sShiftNo)
                    {
                        if (c == '*' || c == '%' || c == '[' || c == ']')
                            sbFilter.Append('[').Append(c).Append(']');
                        else if (c == '\'')
                            sbFilter.Append("''");
                        else
                            sbFilter.Append(c);
                    }
                    DataView dv = new DataView(dtShifts);
                    dv.RowFilter = "ShiftNo like '%" + sbFilter.ToString() + "%'";
                    // Replacing the DataSource rebinds dgvShift, which can raise SelectionChanged
                    // and reload the slot grid for whichever row ends up selected.
                    dgvShift.DataSource = dv;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 选中班别刷新班次资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvShift_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // With no selected row (for example, when the filter matches nothing), the fields
                // and the slot grid keep the previous plan's values.
                if (dgvShift.SelectedRows.Count > 0)
                {
                    sShiftGuid = dgvShift.SelectedRows[0].Cells["Guid"].Value.ToString();
                    sShiftNo = dgvShift.SelectedRows[0].Cells["ShiftNo"].Value.ToString();
                    // The cell text must parse as "True" or "False"; an empty value throws a
                    // FormatException, which the catch below shows.
                    isDefault = Convert.ToBoolean(dgvShift.SelectedRows[0].Cells["IsDefaults"].Value.ToString());
                    isEffect = Convert.ToBoolean(dgvShift.SelectedRows[0].Cells["IsEffects"].Value.ToString());
                    // The slot menu and the plan delete item are enabled only for plans that are
                    // not in effect; tsmiDelete stays disabled until another plan that is not in
                    // effect is selected.
                    cms_ShiftEntry.Enabled = !isEffect;//若班次已生效，不允许增删
                    tsmiDelete.Enabled = !isEffect;//若班次已生效，不允许增删
                    dtShiftEntry = b_Shifts.GetShiftEntry(sShiftGuid);
                    dgvShiftEntry.AutoGenerateColumns = false;
                    dgvShiftEntry.DataSource = dtShiftEntry;
                    // Taken from the same table as dtShiftEntry before any edit is made;
                    // tsmiEntrySave_Click uses it as the old values for the change log.
                    oldtShiftEntry = ((DataTable)dgvShiftEntry.DataSource).Copy();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 新增班别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frm_ShiftsA fsA = new frm_ShiftsA(dicConfig, dicFormLanguages, dicLanguages, dicLoginUser);
                // The dialog reports the new plan number, which BindShifts uses to reselect that
                // row after reloading.
                fsA.EndAddShifts += delegate (string ShiftNo)
                {
                    BindShifts(ShiftNo);
                };
                fsA.ShowDialog();
                fsA.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 删除班别 -- 班次同步删除 -- 若班别已存在生产资料，则无法删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvShift.SelectedRows.Count > 0)
                {
                    // The number is read from the selected row for the prompt and log, while the
                    // delete itself uses sShiftGuid, which dgvShift_SelectionChanged set from that
                    // same row.
                    sShiftNo = dgvShift.SelectedRows[0].Cells["ShiftNo"].Value.ToString();
                    String msg = "确定删除?";
                    // The default text is replaced only if the form's dictionary has W0237, its
                    // value is non-null, and GetWordByCode returns non-null; the same lookup chain
                    // is used for W0910 and W0802 below.
                    if (this.dicFormLanguages.ContainsKey(this.Name))
                    {
                        if (dicFormLanguages[this.Name].ContainsKey("W0237"))
                        {
                            if (dicFormLanguages[this.Name]["W0237"] != null)
                            {
                                if (GetWordByCode(dicFormLanguages[this.Name]["W0237"].ToString(), "确定删除?") != null)
                                {
                                    msg = GetWordByCode(dicFormLanguages[this.Name]["W0237"].ToString(), "确定删除?");      
                                }
                            }
                        }
                    }
                    if (MessageBox.Show(sShiftNo + " " + msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    // The check is made by plan number; when it fails, nothing is deleted and {0}
                    // in the message is filled with the ShiftNo column header.
                    if (b_Shifts.CanBeDeleteShifts(sShiftNo))
                    {
                        b_Shifts.DeleteShifts(sShiftGuid);
                        OperationLog ol = new OperationLog();
                        ol.Field = "W0915";
                        ol.NewValue = sShiftNo;
                        listOper.Add(ol);
                        // The log records the plan number under field W0915, added to listOper
                        // before AddOperationLogs is called.
                        AddOperationLogs("W0914", "W1230", "W0914", listOper);
                        // The deleted number no longer matches any row, so after the reload no row
                        // is selected explicitly.
                        BindShifts(sShiftNo);
                    }
                    else
                    {
                        string msg1 = "该{0}已关联生产资料,无法删除!";
                        if (this.dicFormLanguages.ContainsKey(this.Name))//窗体包含
                        {
                            if (dicFormLanguages[this.Name].ContainsKey("W0910"))
                            {
                                if (dicFormLanguages[this.Name]["W0910"] != null)
                                {
                                    if (GetWordByCode(dicFormLanguages[this.Name]["W0910"].ToString(), "该{0}已关联生产资料,无法删除!") != null)
                                    {
                                        msg1 = GetWordByCode(dicFormLanguages[this.Name]["W0910"].ToString(), "该{0}已关联生产资料,无法删除!");
                                    }
                                }
                            }
                        }
                        MessageBox.Show(string.Format(msg1, dgvShift.Columns["ShiftNo"].HeaderText));
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 设置默认班别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSetDefault_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvShift.SelectedRows.Count > 0)
                {
                    // Passes the flag cached at selection time; the log below records {W1393} when
                    // that cached value is true and {W1392} when it is false.
                    b_Shifts.SetShiftDefault(sShiftGuid, isDefault);
                    OperationLog ol = new OperationLog();
                    ol.Field = "W0915";
                    ol.NewValue = sShiftNo;
                    listOper.Add(ol);

                    ol = new OperationLog();
                    ol.Field = "W0925";
                    ol.NewValue = isDefault ? "{W1393}" : "{W1392}";
                    listOper.Add(ol);
                    AddOperationLogs("W0914", "W0925", "W0914", listOper);
                    // Reloading rebinds the grid and reselects the same plan, so the cached flags
                    // are read again from the refreshed row.
                    BindShifts(sShiftNo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 设置启用班别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiEffect_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvShift.SelectedRows.Count > 0)
                {
                    // Works like the default toggle, using the cached isEffect value; after the
                    // reload, dgvShift_SelectionChanged enables or disables slot editing again
                    // based on the new flag.
                    b_Shifts.SetShiftEffect(sShiftGuid, isEffect); //isEffect若为false ，则可以修改班次内容
                    OperationLog ol = new OperationLog();
                    ol.Field = "W0915";
                    ol.NewValue = sShiftNo;
                    listOper.Add(ol);

                    ol = new OperationLog();
                    ol.Field = "W0926";
                    ol.NewValue = isEffect ? "{W1393}" : "{W1392}";
                    listOper.Add(ol);
                    AddOperationLogs("W0914", "W0926", "W0914", listOper);
                    BindShifts(sShiftNo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #endregion

        #region 班次区域
        /// <summary>
        /// 右击菜单选中当前节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvShiftEntry_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Acts only on right-clicks on a data cell; header clicks have an index of -1 and
                // are ignored.
                if (e.Button == MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        // A row that is already selected keeps its selection; otherwise the
                        // clicked row becomes the only selected row, so delete acts on the row
                        // under the mouse.
                        if (!dgvShiftEntry.Rows[e.RowIndex].Selected)
                        {
                            dgvShiftEntry.ClearSelection();
                            dgvShiftEntry.Rows[e.RowIndex].Selected = true;
                        }
                        if (dgvShiftEntry.SelectedRows.Count == 1)
                        {
                            // With EditOnEnter, moving CurrentCell also starts editing the clicked
                            // cell.
                            dgvShiftEntry.CurrentCell = dgvShiftEntry.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                        //显示当前菜单
                        cms_ShiftEntry.Show(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 新增班次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiEntryAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // No plan has been selected yet, so there is no plan to attach a slot to.
                if (string.IsNullOrEmpty(sShiftGuid))/*班别用可能表格漫游，因此需判空*/
                    return;
                // The dialog receives only the plan's GUID and number.
                ShiftsModel ShiftModle = new ShiftsModel();
                ShiftModle.GUID = sShiftGuid;
                ShiftModle.ShiftNo = sShiftNo;

                frm_ShiftEntryAdd fsEAdd = new frm_ShiftEntryAdd(ShiftModle, dicConfig, dicFormLanguages, dicLanguages, dicLoginUser);
                // Reloading and reselecting the plan goes through dgvShift_SelectionChanged, which
                // reloads the slot grid with the new row.
                fsEAdd.EndAddShiftEntry += delegate ()
                {
                    BindShifts(sShiftNo);
                };
                fsEAdd.ShowDialog();
                fsEAdd.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 删除班次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiEntryDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvShiftEntry.SelectedRows.Count > 0)
                {
                    // EntryID is the hidden column bound to the data field "id".
                    string id = dgvShiftEntry.SelectedRows[0].Cells["EntryID"].Value.ToString();
                    string ShiftName = dgvShiftEntry.SelectedRows[0].Cells["ShiftName"].Value.ToString();
                    String msg = "确定删除?";
                    if (this.dicFormLanguages.ContainsKey(this.Name))
                    {
                        if (dicFormLanguages[this.Name].ContainsKey("W0237"))
                        {
                            if (dicFormLanguages[this.Name]["W0237"] != null)
                            {
                                if (GetWordByCode(dicFormLanguages[this.Name]["W0237"].ToString(), "确定删除?") != null)
                                {
                                    msg = GetWordByCode(dicFormLanguages[this.Name]["W0237"].ToString(), "确定删除?");
                                }
                            }
                        }
                    }
                    if (MessageBox.Show(ShiftName  + " " + msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    // The slot is deleted immediately by id; apart from the disabled menu, nothing
                    // here checks the plan's in-effect flag.
                    b_Shifts.DeleteShiftEntry(id);
                    OperationLog ol = new OperationLog();
                    ol.Field = "W0915";
                    ol.NewValue = sShiftNo;
                    listOper.Add(ol);

                    ol = new OperationLog();
                    ol.Field = "W0918";
                    ol.NewValue = ShiftName;
                    listOper.Add(ol);
                    AddOperationLogs("W0914", "W1230", "W0914", listOper);
                    BindShifts(sShiftNo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 班次存档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiEntrySave_Click(object sender, EventArgs e)
        {
            // Rows are validated in grid order against the rows already accepted in dt; the first
            // failure shows a message and stops, and nothing is saved, so saving is
            // all-or-nothing.
            try
            {
                int StartTime = 0;//班次开始时间
                int EndTime = 0;//班次结束时间
                string msg = string.Empty;
                List<ShiftsEntryModel> lstribe = new List<ShiftsEntryModel>();
                ShiftsEntryModel sem = new ShiftsEntryModel();
                // Clone copies only the schema, so dt starts empty and fills up with rows as they
                // pass validation.
                DataTable dt = dtShiftEntry.Clone();
                //班次时间小于上个班次，且开始时间小于结束时间
                foreach (DataGridViewRow row in dgvShiftEntry.Rows)
                {
                    //时间转换为分钟，
                    sem = new ShiftsEntryModel();
                    // Throws if the id cell is null or not an integer; the outer catch then shows
                    // the message and nothing is saved.
                    sem.ID = Convert.ToInt32(row.Cells["EntryID"].Value.ToString());
                    sem.ShiftGuid = row.Cells["ShiftGuid"].Value.ToString();
                    sem.ShiftName = row.Cells["ShiftName"].Value.ToString();
                    // EditedFormattedValue includes an edit still open in the current cell, so the
                    // user does not have to leave the cell before saving.
                    sem.StartTime = row.Cells["StartTime"].EditedFormattedValue.ToString();
                    sem.EndTime = row.Cells["EndTime"].EditedFormattedValue.ToString();
                    sem.IsMorrow = Convert.ToBoolean(row.Cells["IsMorrow"].EditedFormattedValue.ToString());
                    sem.GroupNo = row.Cells["GroupNo"].EditedFormattedValue.ToString();
                    // A new dialog instance is created just to call ShiftTimeCheck, which checks
                    // this row's times against the earlier rows in dt and returns the minute
                    // values through the ref parameters; any non-blank result means the row is
                    // rejected.
                    msg = new frm_ShiftEntryAdd(dicConfig, dicFormLanguages, dicLanguages, dicLoginUser).ShiftTimeCheck(dt, sem.StartTime, sem.EndTime, ref StartTime, ref EndTime, sem.IsMorrow);
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        MessageBox.Show(msg);
                        break;
                    }
                    //防止班次班组重复
                    var listGrp = from r in dt.AsEnumerable()
                                  where r.Field<string>("GroupNo").Equals(sem.GroupNo)
                                  select r;
                    // The query is never null; any match means an earlier row already uses this
                    // group, e.g. for groups A, B, A the third row is rejected.
                    if (listGrp != null && listGrp.ToList().Count > 0)
                    {
                        String msg1 = "该{0}已存在,无法重复增加!";
                        if (this.dicFormLanguages.ContainsKey(this.Name))//窗体包含
                        {
                            if (dicFormLanguages[this.Name].ContainsKey("W0802"))
                            {
                                if (dicFormLanguages[this.Name]["W0802"] != null)
                                {
                                    if (GetWordByCode(dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!") != null)
                                    {
                                        msg1 = GetWordByCode(dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!");
                                    }
                                }
                            }
                        }
                        // Leaving msg non-blank after the break is what makes the return below
                        // skip the save.
                        msg = string.Format(msg1, sem.GroupNo);
                        MessageBox.Show(msg);
                        break;
                    }
                    // The minute values come from the ShiftTimeCheck ref outputs for this row, not
                    // from the hidden grid columns.
                    sem.StartTimeMinutes = StartTime;
                    sem.EndTimeMinutes = EndTime;
                    DataRow dr = dt.NewRow();
                    // Column names follow the bound table's schema, which is why the id goes into
                    // "id" and not "EntryID".
                    dr["id"] = sem.ID;
                    dr["ShiftGuid"] = sem.ShiftGuid;
                    dr["ShiftName"] = sem.ShiftName;
                    dr["StartTime"] = sem.StartTime;
                    dr["EndTime"] = sem.EndTime;
                    dr["StartTimeMinutes"] = sem.StartTimeMinutes;
                    dr["EndTimeMinutes"] = sem.EndTimeMinutes;
                    dr["IsMorrow"] = sem.IsMorrow;
                    dr["GroupNo"] = sem.GroupNo;
                    dt.Rows.Add(dr);
                    lstribe.Add(sem);
                }
                // Any rejection leaves msg non-blank; with zero grid rows, msg stays empty and an
                // empty list is passed to SaveShiftEntry.
                if (!string.IsNullOrWhiteSpace(msg))
                    return;

                b_Shifts.SaveShiftEntry(lstribe);

                ///刷新后写入传入的班次的操作log  哪个班次修改了什么数据和修改人  
                try
                {
                    // The change log compares the snapshot taken at selection time with the
                    // validated rows, keyed to this plan's number.
                    AddtOperationLog(oldtShiftEntry, dt, dgvShiftEntry, "W0914", "ShiftName", this.sShiftNo, "W0915");
                }
                catch (Exception ex)
                {
                    // Logging errors are only written to the error log, so a save that succeeded
                    // is not reported as a failure and the list still reloads.
                    Common.Log.GetIns().WriteErrorLog(ex);
                }
                BindShifts(sShiftNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region other methods
        /// <summary>
        /// 刷新班别列表
        /// </summary>
        /// <param name="sShiftNo"></param>
        public void BindShifts(string sShiftNo)
        {
            try
            {
                // Rebinds the full table regardless of the text in txtShiftNoQuery, so any filter
                // shown before is cleared until the text changes again.
                dtShifts = b_Shifts.GetShifts();
                this.dgvShift.AutoGenerateColumns = false;
                this.dgvShift.DataSource = dtShifts;
                //班次编号定位
                foreach (DataGridViewRow item in this.dgvShift.Rows)
                {
                    // Exact string comparison; only the first matching row is selected, and a null
                    // ShiftNo cell would throw here.
                    if (item.Cells["ShiftNo"].Value.ToString() == sShiftNo)//选中该行
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
            catch
            {

                // The exception is rethrown so the calling handler's catch shows the message.
                throw;
            }
        }


        #endregion



        #endregion
    }
}
