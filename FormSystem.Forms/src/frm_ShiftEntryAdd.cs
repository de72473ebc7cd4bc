/*
 * Adds time slots to the shift held in sm. On load it creates the two business objects, fills the
 * group list and caches the shift's existing slots in dtShiftEntry. Saving runs
 * ShiftEntryInfoCheck, which tests the name, then the times (through ShiftTimeCheck), then the
 * group, and returns the first error text. Only when that text is empty does it build a
 * ShiftsEntryModel, store it, queue six log entries, raise EndAddShiftEntry and reload the cache.
 * Both checks compare only against that cache, so GetShiftEntry must run after b_Shifts exists and
 * again after every save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Linq;
using FormSystem.Model;
using FormSystem.Forms.frmTemplates;
using Common;
using FormSystem.BLL.AWS;

namespace FormSystem.Forms
{
    public partial class frm_ShiftEntryAdd : FrmTemp4
    {
        /// <summary>
        /// The shift the new slots belong to. The first constructor keeps this fresh instance,
        /// while the second replaces it with the caller's shift, whose ShiftNo is shown and whose
        /// GUID is saved with every slot.
        /// </summary>
        private FormSystem.Model.ShiftsModel sm = new FormSystem.Model.ShiftsModel();
        /// <summary>
        /// Both business objects are assigned only in the Load handler, so the check and save
        /// methods need the form to have loaded first.
        /// </summary>
        private FormSystem.BLL.AWS.B_Shifts b_Shifts;
        private FormSystem.BLL.AWS.B_Groups b_Groups;
        private FormSystem.Model.ShiftsEntryModel sem = new FormSystem.Model.ShiftsEntryModel();

        /// <summary>
        /// Cached slots of the current shift, read through the int columns StartTimeMinutes and
        /// EndTimeMinutes and the string column GroupNo. Rows stored after the last GetShiftEntry
        /// call are not seen by the overlap, span or duplicate-group checks.
        /// </summary>
        DataTable dtShiftEntry = new DataTable() ;
        public frm_ShiftEntryAdd(Dictionary<string, string> dicConfig, Dictionary<string, System.Collections.Hashtable> dicFormLanguages, Dictionary<string, System.Collections.Hashtable> dicLanguages, Dictionary<string, string> dicLoginUser)
        {
            this.dicConfig = dicConfig;
            this.dicFormLanguages = dicFormLanguages;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            InitializeComponent();
            SetFormSize();
        }
        public frm_ShiftEntryAdd(FormSystem.Model.ShiftsModel _sm, Dictionary<string, string> dicConfig, Dictionary<string, System.Collections.Hashtable> dicFormLanguages, Dictionary<string, System.Collections.Hashtable> dicLanguages, Dictionary<string, string> dicLoginUser)
        {
            InitializeComponent();
            sm = _sm;
            this.dicConfig = dicConfig;
            this.dicFormLanguages = dicFormLanguages;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            SetFormSize();
        }

        private void frm_ShiftEntryAdd_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                // A connection string is built only when both keys exist with non-null values, by
                // filling the placeholders of dicConfig["connstring"] with DBIP and 15. Otherwise
                // the parameterless constructors are used.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                {
                    b_Shifts = new FormSystem.BLL.AWS.B_Shifts(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    b_Groups = new FormSystem.BLL.AWS.B_Groups(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    b_Shifts = new FormSystem.BLL.AWS.B_Shifts();
                    b_Groups = new FormSystem.BLL.AWS.B_Groups();
                }

                txtShiftNo.Text = sm.ShiftNo;
                // Both pickers start at the same minute, so saving without changing them fails
                // ShiftTimeCheck: for 11:23 to 11:23, 683 >= 683.
                dtpStartTime.Value = DateTime.Now;
                dtpEndTime.Value = DateTime.Now;
                DataTable dtGroups = b_Groups.GetGroups();
                // GroupNo serves as both text and value, so SelectedValue is the group number that
                // the duplicate-group check matches against the cached GroupNo column.
                cmbGroups.DisplayMember = "GroupNo";
                cmbGroups.ValueMember = "GroupNo";
                cmbGroups.DataSource = dtGroups;

                // Must come after b_Shifts is assigned above, since it is the first read of the
                // shift's slots.
                GetShiftEntry();
            }
            catch (Exception ex)
            {
                // Any failure during loading, including a failed connection, is only shown, and
                // the form stays open with whatever was filled in.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Raised with no arguments after each slot is stored, so subscribers learn only that a
        /// save happened.
        /// </summary>
        public event PopEventArgs EndAddShiftEntry;
        

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                int StartTimeMi=0;
                int EndTimeMi=0;
                // Returns empty text when every check passes, and fills both minute values through
                // ref. Those normalised values, with any next-day offset, are saved as they are
                // and are not computed again here.
                string msg = ShiftEntryInfoCheck(ref StartTimeMi, ref   EndTimeMi);
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    MessageBox.Show(msg);
                    return;
                }

                sem = new ShiftsEntryModel();
                sem.ShiftGuid = sm.GUID;
                sem.ShiftName = txtShiftName.Text.Trim();
                // The stored start and end are the pickers' HH:mm text, while the day offset lives
                // only in the minute fields and IsMorrow.
                sem.StartTime = dtpStartTime.Text;
                sem.EndTime = dtpEndTime.Text;
                sem.StartTimeMinutes = StartTimeMi;
                sem.EndTimeMinutes = EndTimeMi;
                sem.IsMorrow = chkIsMorrow.Checked;
                sem.GroupNo = cmbGroups.SelectedValue.ToString();

                // The slot is stored before anything is logged; if this call throws, the catch
                // shows the message and neither the log entries nor the event happen.
                b_Shifts.AddShiftEntry(sem);

                //记录操作日志                 
                OperationLog operLog = new OperationLog();
                // One entry per saved field pairs a field code with its new value, with the
                // next-day flag written as "1" or "0". The whole list then goes to
                // AddOperationLogs.
                operLog.Field = "W0915";
                operLog.NewValue = txtShiftNo.Text.Trim();
                listOper.Add(operLog);
                operLog = new OperationLog();
                operLog.Field = "W0918";
                operLog.NewValue = sem.ShiftName;
                listOper.Add(operLog);
                operLog = new OperationLog();
                operLog.Field = "W0860";
                operLog.NewValue = sem.StartTime;
                listOper.Add(operLog);
                operLog = new OperationLog();
                operLog.Field = "W0861";
                operLog.NewValue = sem.EndTime;
                listOper.Add(operLog);
                operLog = new OperationLog();
                operLog.Field = "W0919";
                operLog.NewValue = sem.IsMorrow ? "1" : "0";
                listOper.Add(operLog);
                operLog = new OperationLog();
                operLog.Field = "W0912";
                operLog.NewValue = sem.GroupNo;
                listOper.Add(operLog);
                AddOperationLogs("W0914", "W1229", "W0914", listOper);

                if (EndAddShiftEntry != null)
                    this.EndAddShiftEntry();

                // The form stays open for the next slot: only the name is cleared, while times and
                // group are kept. The cache is reloaded so the next check sees the slot just
                // saved.
                this.txtShiftName.Clear();
                this.txtShiftName.Focus();
                GetShiftEntry();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 检查班别信息是否正确
        /// </summary>
        public string ShiftEntryInfoCheck(ref  int StartTimeMi,ref   int EndTimeMi)
        {
            // Checks run in a fixed order and stop at the first failure. Each failure moves focus
            // to the offending control and returns its message.
            string msg = string.Empty;
            try
            {
                // Each message starts from the built-in text with a {0} slot, and is replaced by
                // GetWordByCode's result when dicFormLanguages has a non-null entry for this form
                // and code. {0} is then filled with a label's text or a value.
                if (string.IsNullOrWhiteSpace(this.txtShiftName.Text.Trim()))
                {
                    string brgmsg = "请输入{0}";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0801") && this.dicFormLanguages[this.Name]["W0801"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0801"].ToString(), "请输入{0}") != null)
                    {
                        brgmsg = GetWordByCode(this.dicFormLanguages[this.Name]["W0801"].ToString(), "请输入{0}");
                    }
                    msg = string.Format(brgmsg, this.lblShiftName.Text);
                    this.txtShiftName.Focus();
                    this.txtShiftName.SelectAll();
                    return msg;
                }

                // The name must be unique within this shift only, since the lookup is scoped by
                // sm.GUID.
                if (b_Shifts.isShiftNameExisting(sm.GUID, this.txtShiftName.Text.Trim()))
                {
                    string brgmsg = "该{0}已存在,无法重复增加!";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0802") && this.dicFormLanguages[this.Name]["W0802"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!") != null)
                    {
                        brgmsg = GetWordByCode(this.dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!");
                    }
                    msg = string.Format(brgmsg, this.lblShiftName.Text);
                    this.txtShiftName.Focus();
                    this.txtShiftName.SelectAll();
                    return msg;
                }


                // Sets the ref minute values even when a later group check fails, but the caller
                // uses them only when the result is empty.
                msg = ShiftTimeCheck(dtShiftEntry, dtpStartTime.Text, dtpEndTime.Text, ref  StartTimeMi,ref   EndTimeMi, chkIsMorrow.Checked);
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    return msg;
                }

                if (cmbGroups.SelectedValue == null)
                {
                    string brgmsg = "请输入{0}";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0801") && this.dicFormLanguages[this.Name]["W0801"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0801"].ToString(), "请输入{0}") != null)
                    {
                        brgmsg = GetWordByCode(this.dicFormLanguages[this.Name]["W0801"].ToString(), "请输入{0}");
                    }
                    msg = string.Format(brgmsg, this.lblGroups.Text);
                    this.cmbGroups.Focus();
                    return msg;
                }
                // A group may be used by at most one slot of the shift, judged against the cached
                // rows.
                EnumerableRowCollection<DataRow> result = dtShiftEntry.AsEnumerable().Where(q => q.Field<string>("GroupNo").Equals(cmbGroups.SelectedValue.ToString()));
                if (result != null && result.ToList().Count > 0)
                {
                    string brgmsg = "该{0}已存在,无法重复增加!";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0802") && this.dicFormLanguages[this.Name]["W0802"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!") != null)
                    {
                        brgmsg = GetWordByCode(this.dicFormLanguages[this.Name]["W0802"].ToString(), "该{0}已存在,无法重复增加!");
                    }
                    msg = string.Format(brgmsg, cmbGroups.SelectedValue.ToString());
                    this.cmbGroups.Focus();
                    return msg;
                }

                return msg;
            }
            catch
            {
                // Rethrows unchanged, so btnSave_Click's catch shows the message.
                throw;
            }
        }
        /// <summary>
        /// 检查班别时间
        /// </summary>
        public string ShiftTimeCheck(DataTable dtShiftEntrys, string StartTime, string EndTime, ref int StartTimeMi, ref int EndTimeMi, bool IsMorrow)
        {
            this.SetLanguage();
            string msg = string.Empty;
            try
            {
                // Converts "HH:mm" text to minutes after midnight, for example "08:30" gives
                // 8*60+30 = 510. Text without a colon or with non-numeric parts throws, and the
                // exception reaches the caller.
                StartTimeMi = (Convert.ToInt32(StartTime.Split(':')[0].ToString()) * 60 + Convert.ToInt32(StartTime.Split(':')[1].ToString()));
                EndTimeMi = (Convert.ToInt32(EndTime.Split(':')[0].ToString()) * 60 + Convert.ToInt32(EndTime.Split(':')[1].ToString()));

                // An end of 00:00 means the end of the same day, so 22:00 to 00:00 becomes 1320 to
                // 1440 and passes without the next-day box.
                if (EndTimeMi == 0)
                    EndTimeMi = 24 * 60;

                // The next day spans minutes 1440 to 2880. With start after end, the start stays
                // on day one and the slot crosses midnight: 22:00 to 06:00 gives 1320 to 1800.
                // Otherwise both move to day two: 01:00 to 05:00 gives 1500 to 1740.
                if (IsMorrow)
                {
                    if (StartTimeMi > EndTimeMi)
                    {
                        ;
                    }
                    else
                    {
                        StartTimeMi = 24 * 60 + StartTimeMi;
                    }
                    EndTimeMi = 24 * 60 + EndTimeMi;
                }

                // Zero-length and reversed slots get the overlap message too, for example 09:00 to
                // 08:00 without the next-day box gives 540 >= 480.
                if (StartTimeMi >= EndTimeMi)
                {
                    msg = "班次时间段有重复，请确认";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0923") && this.dicFormLanguages[this.Name]["W0923"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0923"].ToString(), "班次时间段有重复，请确认") != null)
                    {
                        msg = GetWordByCode(this.dicFormLanguages[this.Name]["W0923"].ToString(), "班次时间段有重复，请确认");
                    }
                    return msg;
                }

                // Local copies are needed because C# lambdas cannot capture ref parameters.
                int StartTimeM = StartTimeMi;
                int EndTimeM = EndTimeMi;
                // A clash exists when an existing slot holds the new start strictly inside, holds
                // the new end strictly inside, covers the new slot, or lies within it. Slots that
                // only touch pass: existing 480 to 960 and new 960 to 1200 match none of the four.
                EnumerableRowCollection<DataRow> result = dtShiftEntrys.AsEnumerable().Where(qy => qy.Field<int>("StartTimeMinutes") < StartTimeM && qy.Field<int>("EndTimeMinutes") > StartTimeM || qy.Field<int>("StartTimeMinutes") < EndTimeM && qy.Field<int>("EndTimeMinutes") > EndTimeM || qy.Field<int>("StartTimeMinutes") <= StartTimeM && qy.Field<int>("EndTimeMinutes") >= EndTimeM || qy.Field<int>("StartTimeMinutes") >= StartTimeM && qy.Field<int>("EndTimeMinutes") <= EndTimeM);
                if (result != null && result.ToList().Count > 0)
                {
                    msg = "班次时间段有重复，请确认";
                    if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0923") && this.dicFormLanguages[this.Name]["W0923"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0923"].ToString(), "班次时间段有重复，请确认") != null)
                    {
                        msg = GetWordByCode(this.dicFormLanguages[this.Name]["W0923"].ToString(), "班次时间段有重复，请确认");
                    }
                    return msg;
                }

                // The guard keeps Min from running on an empty sequence, which would throw. The
                // latest end may lie at most 1440 minutes after the earliest start, counting the
                // new slot: with the earliest start at 480, a next-day 06:00 to 09:00 slot (1800
                // to 1980) gives 1500 and is rejected.
                if (dtShiftEntrys.Rows.Count > 0)
                {
                    var MinS = Math.Min(StartTimeM, dtShiftEntrys.AsEnumerable().Min(a => a.Field<int>("StartTimeMinutes")));
                    var MaxE = Math.Max(EndTimeM, dtShiftEntrys.AsEnumerable().Max(a => a.Field<int>("EndTimeMinutes")));
                    if (MaxE - Convert.ToInt32(MinS) > 1440)
                    {
                        msg = "班次时间段已超出24小时";
                        if (this.dicFormLanguages.ContainsKey(this.Name) && this.dicFormLanguages[this.Name].ContainsKey("W0924") && this.dicFormLanguages[this.Name]["W0924"] != null && GetWordByCode(this.dicFormLanguages[this.Name]["W0924"].ToString(), "班次时间段已超出24小时") != null)
                        {
                            msg = GetWordByCode(this.dicFormLanguages[this.Name]["W0924"].ToString(), "班次时间段已超出24小时");
                        }
                        return msg;
                    }
                }

                return msg;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取班别明细数据
        /// </summary>
        public void GetShiftEntry()
        {
            try
            {
                // Replaces the whole cache with the rows returned for the current shift's GUID.
                dtShiftEntry = b_Shifts.GetShiftEntry(sm.GUID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Carries no parameters, so subscribers receive nothing about the saved slot.
        /// </summary>
        public delegate void PopEventArgs();
    }
}
