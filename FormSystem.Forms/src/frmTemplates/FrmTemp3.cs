/*
 * Gives every derived window the same setup: after Load it makes sure the shared application
 * configuration is loaded, records the login user name, then translates control texts, applies
 * report column visibility and applies the saved font size. Translation goes through two tables:
 * dicFormLanguages maps a form name and a control or column name to a word code, and dicLanguages
 * maps the language chosen in dicConfig["Language"] and that code to display text. Font size, the
 * minimum and maximum sizes and each form's size and window state are kept in the Setting.ini file
 * next to the executable. Menu permissions, decimal formats and audit logging are exposed as
 * methods for derived forms to call. Audit logs compare an old and a new DataTable on a background
 * worker and write the differences through B_OperationLog.
 */
using ComponentParts;
using FormSystem.BLL;
using FormSystem.BLL.AWS;
using FormSystem.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace FormSystem.Forms.frmTemplates
{
    public partial class FrmTemp3 : IFormManageCompose
    {
        #region 变量
        /// <summary>
        /// Static, so every form instance reads and writes the same Setting.ini; each form uses its
        /// own Name as the section for size data, and all forms share the "Form" section for font
        /// sizes.
        /// </summary>
        public static string path = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";
        protected IComposeEvent.ActionParamsEventArgs backEvent = null;
        /// <summary>
        /// Keys read here are "connstring", "DBIP", "Language" and those of FrmTemp4.LoadSettings. It starts empty, so whatever
        /// fills it must do so before Load fires; otherwise the default constructors of the
        /// business classes are used and no translation happens.
        /// </summary>
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// Form name, then control or grid column name, then word code. SetLanguage does nothing
        /// unless this holds at least one form.
        /// </summary>
        protected Dictionary<string, Hashtable> dicFormLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// Language key, then word code, then display text; GetWordByCode looks up only the table
        /// for dicConfig["Language"].
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        protected List<MenuParamModel> authList = new List<MenuParamModel>();
        /// <summary>
        /// Only the "UserName" key is read, in AfterLoad, where it is copied into
        /// Common.Veltevex.UserName; that value becomes the Operator of every audit log.
        /// </summary>
        protected Dictionary<string, string> dicLoginUser = new Dictionary<string, string>();
        /// <summary>
        /// Filled from XML/ReportColumnDisplay.xml each time SetLanguage runs with language data.
        /// Each table is named form name plus grid name and holds ColumnName and Visible rows.
        /// </summary>
        DataSet dsReportColumnDisplay = new DataSet();
        public List<OperationLog> listOper = new List<OperationLog>();
        protected DictionaryEx<string, Hashtable> GlobalEvent = new DictionaryEx<string, Hashtable>();
        /// <summary>
        /// While this is null, SetAuth leaves every menu item as it is. An empty list instead hides
        /// every tagged item.
        /// </summary>
        public List<UserAuthority.Model.AuthModel> listAuthModel = null;
        #endregion

        #region 生成

        public FrmTemp3()
        {
            InitializeComponent();
            // AfterLoad is hooked only outside design mode, so the designer never reaches the
            // database, the settings file or MessageBox calls.
            if (!DesignMode)
            {
                Load += AfterLoad;
            }
        }
        /// <summary>
        /// Runs once the form is loaded. Because dicConfig and dicLoginUser are read here and not
        /// in the constructor, a derived form can fill them after construction but before showing
        /// the form.
        /// </summary>
        private void AfterLoad(object sender, EventArgs e)
        {
            try
            {
                // The settings FrmTemp4 forms load (decimal digits, export path, flags, language).
                if (dicConfig != null && dicConfig.Count > 0) FrmTemp4.LoadSettings(dicConfig);
                // The application configuration list is shared, so only the first form to load
                // fetches it; later forms skip the query.
                if (Common.Veltevex.AppConfigList.Count <= 0)
                {
                    // string.Format puts DBIP into placeholder {0} and 15 into {1} of the
                    // configured connection string. If either key is missing or null, the
                    // parameterless B_AppConfig is used instead.
                    if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                    {
                        B_AppConfig bAppConfig = new B_AppConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                        bAppConfig.GetAppConfigList();
                    }
                    else
                    {
                        B_AppConfig bAppConfig = new B_AppConfig();
                        bAppConfig.GetAppConfigList();
                    }
                }
                // A missing "UserName" key pops up a missing-configuration message through KeyTips
                // and leaves Common.Veltevex.UserName unchanged. An empty dictionary is skipped
                // silently.
                if (dicLoginUser != null && dicLoginUser.Count > 0)
                {
                    if (KeyTips(dicLoginUser, "UserName"))
                    {
                        Common.Veltevex.UserName = dicLoginUser["UserName"];
                    }
                }
                // Any exception from configuration loading or translation is logged and shown, and
                // the form stays open.
                SetLanguage();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns whether the key exists, and tells the user about a missing configuration item as
        /// a side effect; callers only need to branch on the result.
        /// </summary>
        private bool KeyTips(Dictionary<string, string> keyValues, string key)
        {
            if (!keyValues.ContainsKey(key))
            {
                MessageBox.Show("缺少系统配置项【" + key + "】");
                return false;
            }
            return true;
        }

        #region 多语言

        /// <summary>
        /// Translates a message for code rather than for a control. The form's table turns wordcode
        /// into a word code, and that code is translated with text as the fallback; any missing
        /// step returns text unchanged.
        /// </summary>
        public string LanguageTips(string formName, string wordcode, string text)
        {
            string result = text;
            // The GetWordByCode null check never fails in practice, because GetWordByCode always
            // returns either a table entry or the fallback text.
            if (dicFormLanguages.ContainsKey(formName) && dicFormLanguages[formName].ContainsKey(wordcode) && dicFormLanguages[formName][wordcode] != null && GetWordByCode(dicFormLanguages[formName][wordcode].ToString(), text) != null)
            {
                result = GetWordByCode(dicFormLanguages[formName][wordcode].ToString(), text);
            }
            return result;
        }

        //设置控件文本语言
        protected void SetLanguage()
        {
            // Font size is applied even when no language data exists, so a form with no
            // translations still gets the saved size.
            try
            {
                // The column display XML is loaded before translating, so grids that a derived
                // form later passes to SetReportColumnDisplay can find their tables.
                if (dicFormLanguages != null && dicFormLanguages.Count > 0)
                {
                    GetReportColumnDisplayDataSet();
                    ChgLang(this);
                    ChgLang2();
                }
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Walks the control tree depth first, starting with the control passed in. Each control is
        /// looked up by its Name in the table for this form's Name; an empty result means no
        /// mapping, so the existing text is kept.
        /// </summary>
        private void ChgLang(Control ctl)
        {
            string ControlName = string.Empty;
            string msg = string.Empty;
            ControlName = ctl.Name;
            // The lookup uses the form's Name for every control at every depth, so all nested
            // controls share the single table for this form.
            msg = GetWordTextByFormControlName(Name, ControlName);
            // Sets the text of the control passed in, including the form itself on the first call,
            // so a form can translate its own title.
            ctl.Text = string.IsNullOrEmpty(msg) ? ctl.Text : msg.Replace("\\r\\n", "\r\n");
            foreach (Control c in ctl.Controls)
            {
                // The type checks compare exact types, so a class derived from Label, Button,
                // DataGridView or CheckBox does not take these branches.
                if (c.GetType() == typeof(Label))
                {
                    ControlName = ((Label)c).Name;
                    msg = GetWordTextByFormControlName(Name, ControlName);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        // The language data stores line breaks as the two-character escape
                        // backslash-r backslash-n; this turns them into real line breaks, so
                        // "A\r\nB" shows on two lines.
                        msg = msg.Replace("\\r\\n", "\r\n");
                        ((Label)c).Text = msg;
                    }
                }
                else if (c.GetType() == typeof(Button))
                {
                    ControlName = ((Button)c).Name;
                    msg = GetWordTextByFormControlName(Name, ControlName);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        msg = msg.Replace("\\r\\n", "\r\n");
                        ((Button)c).Text = msg;
                    }
                }
                else if (c.GetType() == typeof(DataGridView))
                {
                    foreach (DataGridViewColumn item in ((DataGridView)c).Columns)
                    {
                        ControlName = item.Name;
                        msg = GetWordTextByFormControlName(Name, ControlName);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            msg = msg.Replace("\\r\\n", "\r\n");
                            item.HeaderText = msg;
                        }
                    }
                }
                else if (c.GetType() == typeof(CheckBox))
                {
                    ControlName = ((CheckBox)c).Name;
                    msg = GetWordTextByFormControlName(Name, ControlName);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        msg = msg.Replace("\\r\\n", "\r\n");
                        ((CheckBox)c).Text = msg;
                    }
                }
                // Every child is visited whether or not it matched a type above, so controls
                // inside panels, group boxes and tab pages are reached.
                ChgLang(c);
            }
        }

        /// <summary>
        /// Handles strips that are not in the Controls tree. It looks them up among the non-public
        /// instance fields of the runtime form type, found by reflection, and translates context
        /// menu items and status labels by their Name.
        /// </summary>
        private void ChgLang2()
        {
            // Designer fields are private in the derived class, so reflection on GetType() is what
            // finds the strips a derived form declares.
            System.Reflection.FieldInfo[] fields = GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            string msg;
            for (int i = 0; i < fields.Length; i++)
            {
                switch (fields[i].FieldType.Name)
                {
                    case "ContextMenuStrip":
                        ContextMenuStrip cms = (ContextMenuStrip)fields[i].GetValue(this);
                        // Only the top-level items of each context menu are translated; submenu
                        // items are not visited.
                        foreach (ToolStripMenuItem item in cms.Items.OfType<ToolStripMenuItem>())
                        {
                            msg = GetWordTextByFormControlName(Name, item.Name);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                item.Text = msg.Replace("\\r\\n", "\r\n");
                            }
                        }
                        break;
                    case "StatusStrip":
                        StatusStrip statusStrip1 = (StatusStrip)fields[i].GetValue(this);
                        // Only ToolStripStatusLabel items are translated; other status strip items
                        // keep their text.
                        foreach (var item in statusStrip1.Items)
                        {
                            if (item.GetType() == typeof(ToolStripStatusLabel))
                            {
                                ToolStripStatusLabel toolStripStatusLabel = (ToolStripStatusLabel)item;
                                msg = GetWordTextByFormControlName(Name, toolStripStatusLabel.Name);
                                toolStripStatusLabel.Text = string.IsNullOrEmpty(msg) ? toolStripStatusLabel.Text : msg;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Translates a word code using the current language. For example, with Language "en" and
        /// dicLanguages["en"] mapping "K1" to "Save", the result is "Save". An unknown language, an
        /// empty table, a missing code or any exception returns msg.
        /// </summary>
        public string GetWordByCode(string wordCode, string msg)
        {
            try
            {
                // A missing or empty Language setting means no translation, and every call returns
                // the fallback.
                string lang = dicConfig != null && dicConfig.ContainsKey("Language") ? dicConfig["Language"] : string.Empty;
                if (!string.IsNullOrEmpty(lang) && dicLanguages != null && dicLanguages.Count > 0 && dicLanguages.ContainsKey(lang))
                {
                    Hashtable hashtable = dicLanguages[lang];
                    if (hashtable != null && hashtable.Count > 0)
                    {
                        // A key whose value is null counts as missing, so the fallback is returned
                        // instead of throwing on ToString.
                        if (hashtable.ContainsKey(wordCode) && hashtable[wordCode] != null)
                        {
                            return hashtable[wordCode].ToString();
                        }
                        else
                        {
                            return msg;
                        }
                    }
                }
                return msg;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
                return msg;
            }
        }

        /// <summary>
        /// Returns an empty string when the control has no mapping, which tells callers to keep the
        /// current text. Any exception is logged and also gives an empty string.
        /// </summary>
        protected string GetWordTextByFormControlName(string formName, string ControlName)
        {
            try
            {
                // A null table returns empty, leaving every control text as designed.
                if (dicFormLanguages == null) return string.Empty;
                if (dicFormLanguages.ContainsKey(formName) && dicFormLanguages[formName].ContainsKey(ControlName))
                {
                    string wordcode = dicFormLanguages[formName][ControlName].ToString();
                    if (wordcode != null)
                    {
                        // The word code itself is the fallback. A control mapped to code "K2" that
                        // has no entry in the current language therefore shows "K2" rather than
                        // its designed text.
                        return GetWordByCode(wordcode, wordcode);
                    }
                    return string.Empty;

                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
                return string.Empty;
            }
        }
        #endregion

        #region 获取列配置
        /// <summary>
        /// ReadXml adds to the existing DataSet, and any failure is shown and logged without
        /// stopping the rest of SetLanguage. A missing file leaves the DataSet empty, so
        /// SetReportColumnDisplay changes nothing.
        /// </summary>
        private void GetReportColumnDisplayDataSet()
        {
            try
            {

                if (File.Exists(Common.Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml"))
                {
                    // The path joins AssemblyDirectory with "/XML/ReportColumnDisplay.xml", so the
                    // file is expected in an XML folder next to the assembly.
                    this.dsReportColumnDisplay.ReadXml(Common.Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        //设置列显示
        public void SetReportColumnDisplay(DataGridView dgv)
        {
            try
            {
                // The table name is the form Name joined directly to the grid Name, so form "FrmA"
                // with grid "dgv1" uses table "FrmAdgv1". A grid with no table keeps its columns
                // as they are.
                if (dsReportColumnDisplay.Tables.Count > 0 && dsReportColumnDisplay.Tables.Contains(Name + dgv.Name))
                {
                    SetDataGridViewColumnDisplay(dsReportColumnDisplay.Tables[Name + dgv.Name], dgv);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        /// <summary>
        /// Each row names a column and its visibility. Only the exact value "Y" shows the column,
        /// and any other value, including "y" or an empty value, hides it. Rows naming columns the
        /// grid lacks are skipped, and columns not listed keep their visibility.
        /// </summary>
        private void SetDataGridViewColumnDisplay(DataTable dt, DataGridView dgv)
        {

            try
            {
                string s = "";
                foreach (DataRow item in dt.Rows)
                {
                    s = item["ColumnName"].ToString();
                    if (dgv.Columns.Contains(s))
                    {
                        dgv.Columns[s].Visible = (item["Visible"].ToString() == "Y");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }
        #endregion

        #region 控件事件
        public delegate void DelegCommon(string[] p);
        public event DelegCommon doDelegCommon;
        /// <summary>
        /// Raises doDelegCommon with the given strings when something has subscribed. Exceptions
        /// from a handler are rethrown unchanged to the caller.
        /// </summary>
        public void DoDelegCommon(string[] p)
        {
            try
            {
                if (doDelegCommon != null)
                {
                    doDelegCommon(p); //执行带参数的方法
                }

            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 设置菜单操作权限
        /// <summary>
        /// Call this after listAuthModel is filled. With a null list the method returns without
        /// touching any menu.
        /// </summary>
        protected void SetAuth()
        {
            try
            {
                if (listAuthModel != null)
                {
                    _SetAuth();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Applies permissions only to context menus found by reflection among the form's
        /// non-public fields. Each top-level item with a non-blank Tag is shown only if some
        /// AuthModel's AuthNo equals that Tag.
        /// </summary>
        private void _SetAuth()
        {
            try
            {
                System.Reflection.FieldInfo[] fields = GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                for (int i = 0; i < fields.Length; i++)
                { 
                    switch (fields[i].FieldType.Name)
                    {
                        case "ContextMenuStrip":
                            ContextMenuStrip cms = (ContextMenuStrip)fields[i].GetValue(this);
                            foreach (ToolStripMenuItem item in cms.Items.OfType<ToolStripMenuItem>())
                            {
                                // Items with no Tag or a blank Tag are not permission-controlled
                                // and keep their current visibility.
                                if (item.Tag != null && item.Tag.ToString().Trim() != "")
                                {
                                    bool bAuth = false;
                                    foreach (UserAuthority.Model.AuthModel auth in listAuthModel)
                                    {
                                        // Both sides are trimmed, so Tag " A01 " matches AuthNo
                                        // "A01". The comparison is case-sensitive.
                                        if (auth.AuthNo.Trim() == item.Tag.ToString().Trim())
                                        {
                                            bAuth = true;
                                            break; 
                                        }
                                    }
                                    // Visibility is set both ways, so running SetAuth again with a
                                    // different list can show items that an earlier run hid.
                                    item.Visible = bAuth;
                                }
                            }
                            break;
                         
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 操作日志
        /// <summary>
        /// Compares olddt against dt row by row, using the OpObjiect column as the key, and writes
        /// one audit entry per old row. Both tables must share the same column order, because
        /// values are compared by column index. Optional Value and ValueCode add an extra field to
        /// the first change of each row. All work happens on a background worker, and errors there
        /// are only logged.
        /// </summary>
        public void AddtOperationLog(DataTable olddt, DataTable dt, DataGridView dgv, string OpFormCode, string OpObjiect, string Value = null, string ValueCode = null)
        {
            try
            {
                // The worker runs the local function OpBgwHanlder, so this method returns at once
                // and the caller never waits for the database writes.
                using (BackgroundWorker bgw = new BackgroundWorker())
                {
                    bgw.DoWork += OpBgwHanlder;
                    bgw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args) { bgw.Dispose(); };
                    bgw.RunWorkerAsync();
                    void OpBgwHanlder(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            List<OperationLog> operationLogs = new List<OperationLog>();
                            // Old rows drive the comparison, so rows that exist only in dt are
                            // never logged.
                            foreach (DataRow oldRow in olddt.Rows)
                            {
                                bool flag = true;
                                OperationLog oplog = new OperationLog();
                                oplog.Operator = Common.Veltevex.UserName;
                                oplog.OperatingForm = OpFormCode;
                                oplog.OperatingContent = OpFormCode;
                                // Builds a filter such as ColumnName = 'O''Brien' for the key
                                // value O'Brien; single quotes are doubled so the value cannot end
                                // the string literal early.
                                DataRow[] drs = dt.Select(dt.Columns[OpObjiect].ColumnName + "= '" + oldRow[OpObjiect].ToString().Replace("'", "''") + "'");
                                // A matching new row gives an entry of the first operation type,
                                // listing the changed fields. No match gives the second type,
                                // listing just the key.
                                if (drs.Count() > 0)
                                {
                                    oplog.OperatingType = "W1231";
                                    foreach (DataRow dr in drs)
                                    {
                                        for (int i = 0; i < dr.ItemArray.Count(); i++)
                                        {
                                            // Only columns that the grid shows and that are
                                            // editable are compared. Hidden or read-only columns
                                            // never produce log lines, even if their values
                                            // differ.
                                            if (dgv.Columns.Contains(dt.Columns[i].ColumnName) && !dgv.Columns[dt.Columns[i].ColumnName].ReadOnly) //数据可显示的并且是可编辑的才记录操作日志
                                            {
                                                // Values are compared as strings, so 1 and 1.0 count
                                                // as a change here, even though the logged values
                                                // below may look the same.
                                                if (oldRow[i].ToString() != dr[i].ToString())
                                                {
                                                    OperationLog log = new OperationLog();
                                                    // Before the first changed field of a row, the
                                                    // optional Value field and then the key field are
                                                    // added, so the log shows which record the following
                                                    // changes belong to.
                                                    if (flag)
                                                    {
                                                        if (Value != null)
                                                        {
                                                            log.Field = ValueCode;
                                                            log.NewValue = Value;
                                                            operationLogs.Add(log);
                                                        }
                                                        log = new OperationLog();
                                                        if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[OpObjiect].ColumnName))
                                                        {
                                                            log.Field = dicFormLanguages[this.Name][dt.Columns[OpObjiect].ColumnName].ToString();
                                                        }
                                                        log.NewValue = oldRow[OpObjiect].ToString();
                                                        operationLogs.Add(log);
                                                        flag = false;
                                                    }
                                                    log = new OperationLog();
                                                    if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[i].ColumnName) && dicFormLanguages[this.Name][dt.Columns[i].ColumnName] != null)
                                                    {
                                                        log.Field = dicFormLanguages[this.Name][dt.Columns[i].ColumnName].ToString();
                                                    }
                                                    else
                                                    {
                                                        log.Field = dgv.Columns[dt.Columns[i].ColumnName].HeaderText;
                                                    }
                                                    // Text that isFloat accepts is logged as a decimal
                                                    // with at most one decimal place, so "12.50" becomes
                                                    // "12.5" and "3.46" becomes "3.5". Empty text is
                                                    // logged as "0", and anything else is logged as it
                                                    // is.
                                                    log.OldValve = new Common.Veltevex().isFloat(oldRow[i].ToString()) ? Convert.ToDecimal(oldRow[i].ToString()).ToString("0.#") : oldRow[i].ToString() != "" ? oldRow[i].ToString() : "0";
                                                    log.NewValue = new Common.Veltevex().isFloat(dr[i].ToString()) ? Convert.ToDecimal(dr[i].ToString()).ToString("0.#") : dr[i].ToString() != "" ? dr[i].ToString() : "0";
                                                    operationLogs.Add(log);
                                                }
                                            }
                                        }
                                    }
                                    // Waits half a second per matched row before stamping the
                                    // header time and writing, so each row's entry gets a later
                                    // timestamp than the one before.
                                    Thread.Sleep(500);
                                    oplog.OperatingTime = DateTime.Now;
                                    // Uses the same connection choice as AfterLoad: a formatted
                                    // configured connection string when both keys exist, otherwise
                                    // the parameterless B_OperationLog.
                                    if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                                    {
                                        B_OperationLog blog = new B_OperationLog(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                                        blog.AddOperationLogs(operationLogs, oplog);
                                    }
                                    else
                                    {
                                        B_OperationLog blog = new B_OperationLog();
                                        blog.AddOperationLogs(operationLogs, oplog);
                                    }
                                    operationLogs.Clear();
                                }
                                else
                                {
                                    // In the no-match branch only the key is recorded, with its
                                    // field name translated from the form's table when a mapping
                                    // exists.
                                    OperationLog log = new OperationLog();
                                    if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[OpObjiect].ColumnName))
                                    {
                                        log.Field = dicFormLanguages[this.Name][dt.Columns[OpObjiect].ColumnName].ToString();
                                    }
                                    log.NewValue = oldRow[OpObjiect].ToString();
                                    operationLogs.Add(log);
                                    // Each old row still gets its own header and database write,
                                    // so one call can produce many log entries.
                                    oplog.OperatingType = "W1230";
                                    oplog.OperatingTime = DateTime.Now;
                                    if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                                    {
                                        B_OperationLog blog = new B_OperationLog(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                                        blog.AddOperationLogs(operationLogs, oplog);
                                    }
                                    else
                                    {
                                        B_OperationLog blog = new B_OperationLog();
                                        blog.AddOperationLogs(operationLogs, oplog);
                                    }
                                    operationLogs.Clear();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        /// <summary>
        /// Writes one audit header together with detail entries the caller has already built.
        /// Operator comes from Common.Veltevex.UserName and the time is taken now.
        /// </summary>
        public void AddOperationLogs(string OperatingForm, string OperatingType, string OperatingContent, List<OperationLog> listOper)
        {
            OperationLog oplog = new OperationLog();
            oplog.Operator = Common.Veltevex.UserName;
            oplog.OperatingForm = OperatingForm;
            oplog.OperatingType = OperatingType;
            oplog.OperatingContent = OperatingContent;
            oplog.OperatingTime = DateTime.Now;
            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                B_OperationLog blog = new B_OperationLog(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                blog.AddOperationLogs(listOper, oplog);
            }
            else
            {
                B_OperationLog blog = new B_OperationLog();
                blog.AddOperationLogs(listOper, oplog);
            }
            // The caller's list is emptied after the write, so the same list can be reused for the
            // next operation; a caller that needs the entries must copy them first.
            listOper.Clear();
        }

        #region 计算小数保留位数
        /// <summary>
        /// Visits the children of ctl recursively and sets every Decimal or Double grid column to a
        /// numeric format. With DecimalDigit_J set to 2, for example, the format is "N2", which
        /// shows 1234.5 as 1,234.50 in the current culture. Any exception is shown in a message
        /// box.
        /// </summary>
        public void SetDecimalDigit(Control ctl)
        {
            try
            {
                foreach (Control c in ctl.Controls)
                {
                    if (c is DataGridView)
                    {
                        DataGridView dgv = (DataGridView)c;
                        foreach (DataGridViewColumn col in dgv.Columns)
                        {
                            if (col.ValueType != null)
                            {
                                if (col.ValueType.ToString() == "System.Decimal" || col.ValueType.ToString() == "System.Double")
                                {
                                    // Columns whose ValueType is null keep their existing format,
                                    // so grids bound before their types are known are unaffected.
                                    col.DefaultCellStyle.Format = "N" + Common.Veltevex.DecimalDigit_J;
                                }
                            }
                        }
                    }
                    // Recursing into every child reaches grids nested in panels or tab pages; the
                    // control passed in is never checked itself, only its descendants.
                    SetDecimalDigit(c);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #endregion

        #region 字体大小
        /// <summary>
        /// The A+ and A- tool strip labels both go through addAndDelChar, which saves the new size
        /// before applying it to the form.
        /// </summary>
        private void toolStripAdd_Click(object sender, EventArgs e)
        {
            addAndDelChar(Controls, "add");
        }

        private void toolStripDel_Click(object sender, EventArgs e)
        {
            addAndDelChar(Controls, "del");
        }

        /// <summary>
        /// Steps the shared font size by one point within the minimum and maximum. For example, a
        /// saved size of 12 becomes 13 on "add". A size already at 25 with maximum 25 stays 25, and
        /// a size of 12 with minimum 12 stays 12 on "del".
        /// </summary>
        private void addAndDelChar(Control.ControlCollection controls, string status)
        {
            try
            {
                string min = Common.INIHelper.Read("Form", "MinSize", path);
                string max = Common.INIHelper.Read("Form", "MaxSize", path);
                string fontsize = Common.INIHelper.Read("Form", "FontSize", path);
                // Values that are missing or not numbers fall back to a minimum of 12, a maximum
                // of 25 and a current size of 12.
                if (!float.TryParse(min, out float minsize))
                {
                    minsize = 12;
                }
                if (!float.TryParse(max, out float maxsize))
                {
                    maxsize = 25;
                }
                if (!float.TryParse(fontsize, out float newsize))
                {
                    newsize = 12;
                }
                // Any status other than "add" shrinks the font.
                if (status == "add")
                {
                    if (newsize < maxsize)
                    {
                        newsize += 1;
                    }
                }
                else
                {
                    if (newsize > minsize)
                    {
                        newsize -= 1;
                    }
                }
                // The size is saved before it is applied, so every form that later runs
                // FontSizeChange picks up the same size.
                Common.INIHelper.Write("Form", "FontSize", newsize.ToString(), path);
                // Missing limits are written back with their default values, so the settings file
                // shows what is in effect the next time.
                if (string.IsNullOrWhiteSpace(min))
                {
                    Common.INIHelper.Write("Form", "MinSize", "12", path);
                }
                if (string.IsNullOrWhiteSpace(max))
                {
                    Common.INIHelper.Write("Form", "MaxSize", "25", path);
                }
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        /// <summary>
        /// Reads the saved font size, falling back to the form's current size. It sets that size,
        /// keeping each font's family, on every descendant control and on any context menus or
        /// status strips held in non-public fields. Bold, italic and other styles are not kept.
        /// </summary>
        protected void FontSizeChange(Control control)
        {
            try
            {
                string fontsize = Common.INIHelper.Read("Form", "FontSize", path);
                if (!float.TryParse(fontsize, out float size))
                {
                    size = Font.Size;
                }
                // Reflection runs on every control in the tree, so user controls that hold their
                // own strips in fields are resized too.
                System.Reflection.FieldInfo[] fields = control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fields.Length > 0)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        switch (fields[i].FieldType.Name)
                        {
                            case "ContextMenuStrip":
                                ContextMenuStrip contextMenuStrip1 = (ContextMenuStrip)fields[i].GetValue(control);
                                contextMenuStrip1.Font = new Font(control.Font.Name, size);
                                break;
                            case "StatusStrip":
                                StatusStrip statusStrip1 = (StatusStrip)fields[i].GetValue(control);
                                statusStrip1.Font = new Font(control.Font.Name, size);
                                break;
                        }
                    }
                }
                if (control.Controls.Count > 0)
                {
                    // Each child's descendants are resized before the child itself. The control
                    // passed in keeps its own font, so the form's font is never changed here.
                    foreach (Control c in control.Controls)
                    {
                        FontSizeChange(c);
                        c.Font = new Font(c.Font.Name, size);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        #region 弃用方法
        public void showStyle(Control.ControlCollection controls)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }
        #endregion
        #endregion

        #region 记录窗口大小
        /// <summary>
        /// 加载指定窗口大小
        /// </summary>
        protected void SetFormSize()
        {
            // Restores the size and window state saved by WndProc for this form's Name. Values
            // that are missing or not numbers leave the designed size and state, and errors are
            // only logged.
            try
            {
                string formName = Name;
                // Forms named "FrmTemp" are skipped both here and in WndProc, so no size is saved
                // or restored for them.
                if (formName != "FrmTemp")
                {
                    string height = Common.INIHelper.Read(formName, "Heigth", path);
                    string width = Common.INIHelper.Read(formName, "Width", path);
                    string formState = Common.INIHelper.Read(formName, "WindowState", path);
                    // Size is applied only when both height and width parse, so a half-written
                    // entry is ignored.
                    if (int.TryParse(height, out int h) && int.TryParse(width, out int w))
                    {
                        Size = new Size(w, h);
                    }
                    if (int.TryParse(formState, out int state))
                    {
                        WindowState = (FormWindowState)state;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 记录窗口大小
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Saves the window size and state whenever one of the two checked window messages
            // arrives. Any error is logged so that message handling continues.
            try
            {
                // These are the only two message numbers that trigger saving; all other messages
                // pass straight through to the base handler.
                if (m.Msg == 0x0070 || m.Msg == 0x0005)
                {
                    string formName = Name;
                    if (formName != "FrmTemp")
                    {
                        int Heigth = Size.Height;
                        int Width = Size.Width;
                        // In normal state the size and the state are saved. When maximized, only
                        // the state is saved, which keeps the last normal size for the next
                        // restore. Nothing is saved while minimized.
                        if (WindowState == FormWindowState.Normal)
                        {
                            Common.INIHelper.Write(formName, "Heigth", Heigth.ToString(), path);
                            Common.INIHelper.Write(formName, "Width", Width.ToString(), path);
                            Common.INIHelper.Write(formName, "WindowState", ((int)WindowState).ToString(), path);
                        }
                        else if (WindowState == FormWindowState.Maximized)
                            Common.INIHelper.Write(formName, "WindowState", ((int)WindowState).ToString(), path);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
            // The base handler always runs, even after a logged exception, so the window keeps
            // handling its messages.
            base.WndProc(ref m);
        }
        #endregion
        #endregion
    }
}
