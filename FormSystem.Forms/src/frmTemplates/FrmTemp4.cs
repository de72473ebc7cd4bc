/*
 * Sets up shared behaviour for the windows that derive from FrmTemp4. On Load, it copies the
 * subclass's configuration dictionary into static Common.Veltevex settings and creates the
 * operation-log object. It then translates control texts, applies the saved font size, and hides
 * context-menu items the user has no permission for. The log methods need b_OperationLog, which is
 * only created during that load and only when dicConfig holds entries. Grid edits are logged by
 * comparing an old and a new DataTable on a background worker. Font size and window size are saved
 * in Setting.ini beside the executable, through the A+/A- labels and a WndProc override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Reporting.WinForms;
using System.Collections;
using ComponentParts;
using Common;
using FormSystem.BLL.AWS;
using FormSystem.Model;
using UserAuthority.Model;
using System.Drawing;
using System.Linq;
using System.IO;

namespace FormSystem.Forms.frmTemplates
{
    /// <summary>
    /// Subclasses fill dicConfig, dicFormLanguages, dicLanguages, dicLoginUser and listAuthModel
    /// before the first Load event, because AfterLoad reads them only once, at that moment.
    /// </summary>
    public class FrmTemp4 : IFormManageCompose
    {
        /// <summary>
        /// 加号或减号字体
        /// </summary>
        private ToolStrip toolStrip1;
        /// <summary>
        /// Clicking this label raises the shared font size by one point, up to MaxSize in
        /// Setting.ini.
        /// </summary>
        private ToolStripLabel toolStripAdd;
        /// <summary>
        /// Clicking this label lowers the shared font size by one point, down to MinSize in
        /// Setting.ini.
        /// </summary>
        private ToolStripLabel toolStripDel;
        /// <summary>
        /// 返回回调
        /// </summary>
        protected ComponentParts.IComposeEvent.ActionParamsEventArgs backEvent = null;
        /// <summary>
        /// 回调有返回值时执行的方法
        /// </summary>
        protected ComponentParts.IComposeEvent.ActionReturnEventArgs getExpiryDateDog = null;
        /// <summary>
        /// AppConfig配置
        /// </summary>
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// 窗体多语言
        /// </summary>
        protected Dictionary<string, Hashtable> dicFormLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// 多语言
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// 窗体权限
        /// </summary>
        protected List<MenuParamModel> authList = new List<MenuParamModel>();
        /// <summary>
        /// Only the "UserName" key is read. It is copied to Common.Veltevex.UserName, which both log
        /// methods stamp as the Operator of each log header.
        /// </summary>
        protected Dictionary<string, string> dicLoginUser = new Dictionary<string, string>();

        /// <summary>
        /// 全局事件
        /// </summary>
        protected DictionaryEx<string, Hashtable> GlobalEvent = new DictionaryEx<string, Hashtable>();

        /// <summary>
        /// Assigned only in AfterLoad, inside the branch that runs when dicConfig is non-empty.
        /// AddtOperationLog and AddOperationLogs call it without a null check, so they rely on that
        /// load having run.
        /// </summary>
        private BLL.AWS.B_OperationLog b_OperationLog;
        /// <summary>
        /// 页面布局
        /// </summary>
        private DataSet dsReportColumnDisplay = new DataSet();

        /// <summary>
        /// 操作日志列表
        /// </summary>
        public List<FormSystem.Model.OperationLog> listOper = new List<FormSystem.Model.OperationLog>();
        /// <summary>
        /// 操作回调 定义
        /// </summary>
        /// <param name="p"></param>
        public delegate void DelegCommon(string[] p);
        /// <summary>
        /// Raised through DoDelegCommon, so derived windows and outside subscribers share one
        /// string-array callback.
        /// </summary>
        public event DelegCommon doDelegCommon;

        /// <summary>
        /// When this stays null, SetAuth changes nothing and every menu item keeps its design-time
        /// visibility. When it is set, only tagged items whose Tag matches an AuthNo stay visible.
        /// </summary>
        public List<UserAuthority.Model.AuthModel> listAuthModel = null;

        /// <summary>
        /// Released in Dispose when non-null. InitializeComponent here never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 操作回调方法
        /// </summary>
        /// <param name="p"></param>
        public void DoDelegCommon(string[] p)
        {
            // The null check lets the call run with no subscribers. Any exception thrown by a
            // handler is rethrown with its original stack, so the caller sees it unchanged.
            try
            {
                if (doDelegCommon != null)
                {
                    doDelegCommon(p);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 设置权限(使用IComposeControl权限出错后，可替代此方法)
        /// </summary>
        protected void SetAuth()
        {
            try
            {
                // A null list means permissions were never supplied, so the whole menu filter is
                // skipped rather than hiding every tagged item.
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
        /// 设置权限
        /// </summary>
        private void _SetAuth()
        {
            try
            {
                //根据权限控制右键的显示与隐藏，Control的Tag属性存为权限编号
                FieldInfo[] fieldList = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                // GetFields with NonPublic | Instance on the runtime type returns the concrete
                // subclass's private fields, such as its ContextMenuStrip fields. Fields are
                // matched by type name, not by field name.
                for (int i = 0; i < fieldList.Length; i++)
                {
                    switch (fieldList[i].FieldType.Name)
                    {
                        case "ContextMenuStrip":
                            ContextMenuStrip menus = (ContextMenuStrip)fieldList[i].GetValue(this);
                            foreach (ToolStripMenuItem val in menus.Items.OfType<ToolStripMenuItem>())
                            {
                                // Items without a Tag, or with a blank one, are left untouched.
                                // Tags and AuthNo values are compared after trimming and are
                                // case-sensitive, so a Tag of " M01 " matches an AuthNo of "M01"
                                // but not "m01".
                                if (val.Tag != null && val.Tag.ToString().Trim() != "")
                                {
                                    bool isauth = false;
                                    foreach (AuthModel auth in listAuthModel)
                                    {
                                        if (auth.AuthNo.Trim() == val.Tag.ToString().Trim())
                                        {
                                            isauth = true;
                                            break;
                                        }
                                    }
                                    // Visibility is set in both directions, so an item hidden at
                                    // design time becomes visible when the user holds its
                                    // permission.
                                    val.Visible = isauth;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 添加操作日志
        /// </summary>
        /// <param name="olddt"></param>
        /// <param name="dt">只传入修改后的行</param>
        /// <param name="dgv">DataGridView控件</param>
        /// <param name="OpFormCode">日志格式代码</param>
        /// <param name="OpObjiect">操作对象字段</param>
        /// <param name="Value">操作对象主键值</param>
        /// <param name="ValueCode">操作对象字段代码</param>
        public void AddtOperationLog(DataTable olddt, DataTable dt, DataGridView dgv, string OpFormCode, string OpObjiect, string Value = null, string ValueCode = null)
        {
            // The comparison runs on a BackgroundWorker, and the method returns at once. olddt and
            // dt are read on the worker thread afterwards, so they should stay unchanged until
            // logging ends. The outer catch only sees errors raised while setting up the worker;
            // errors inside DoWork are logged there.
            try
            {
                using (BackgroundWorker bw2 = new BackgroundWorker())
                {
                    // 定义后台要做的事件
                    bw2.DoWork += (send, args) =>
                    {
                        try
                        {
                            List<FormSystem.Model.OperationLog> OperLog = new List<FormSystem.Model.OperationLog>();
                            // Each row of olddt is one logged object. Its OpObjiect key value is
                            // looked up in dt. A match means the row was edited; no match means
                            // the row is logged only by its key.
                            foreach (DataRow dr in olddt.Rows)
                            {
                                //排除第一条主键标记数量
                                bool isAddHeadLog = true;
                                FormSystem.Model.OperationLog ol = new FormSystem.Model.OperationLog();
                                ol.Operator = Common.Veltevex.UserName;
                                ol.OperatingForm = OpFormCode;
                                ol.OperatingContent = OpFormCode;
                                //获取操作对象指定字段值
                                DataRow[] drs = dt.Select(dt.Columns[OpObjiect].ColumnName + "= '" + dr[OpObjiect].ToString().Replace("'", "''") + "'");
                                // The two OperatingType codes tell apart a row that still exists
                                // in dt from one that is absent from it.
                                if (drs.Count() > 0)
                                {
                                    ol.OperatingType = "W1231";
                                    foreach (DataRow row in drs)
                                    {
                                        // Columns are compared by index i across olddt, dt and the
                                        // two rows, so both tables must share the same column
                                        // order. Only columns that exist in the grid and are not
                                        // ReadOnly there are compared.
                                        for (int i = 0; i < row.ItemArray.Count(); i++)
                                        {
                                            //排除不是可编辑字段
                                            if (dgv.Columns.Contains(dt.Columns[i].ColumnName) && dgv.Columns[dt.Columns[i].ColumnName].ReadOnly == false)
                                            {
                                                // The values are compared as plain strings. "5"
                                                // against "5" produces no entry, while "5" against
                                                // "5.0" counts as a change and is logged.
                                                if (!string.Equals(dr[i].ToString(), row[i].ToString()))
                                                {
                                                    FormSystem.Model.OperationLog oplog = new FormSystem.Model.OperationLog();

                                                    // Header entries are added once per row, just before
                                                    // its first changed field. First comes the optional
                                                    // Value/ValueCode pair, then the key column with its
                                                    // value. A row with no changed field gets no
                                                    // entries, but AddOperationLogs is still called for
                                                    // it with an empty list.
                                                    if (isAddHeadLog)
                                                    {
                                                        if (Value != null)
                                                        {
                                                            oplog.Field = ValueCode;
                                                            oplog.NewValue = Value;
                                                            OperLog.Add(oplog);
                                                        }

                                                        // The key entry's Field is set only when the form's
                                                        // language map has the key column. Otherwise Field
                                                        // keeps the model's default.
                                                        oplog = new FormSystem.Model.OperationLog();
                                                        if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[OpObjiect].ColumnName))
                                                        {
                                                            oplog.Field = dicFormLanguages[this.Name][dt.Columns[OpObjiect].ColumnName].ToString();
                                                        }
                                                        oplog.NewValue = dr[OpObjiect].ToString();
                                                        OperLog.Add(oplog);

                                                        isAddHeadLog = false;
                                                    }

                                                    // For the field label, the mapped language entry for
                                                    // the column is preferred; the grid header text is
                                                    // used when no entry exists. The mapped entry is
                                                    // stored as it is, without the GetWordByCode lookup
                                                    // that control texts go through.
                                                    oplog = new FormSystem.Model.OperationLog();
                                                    //用多语言替换

                                                    if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[i].ColumnName) && dicFormLanguages[this.Name][dt.Columns[i].ColumnName] != null)
                                                    {
                                                        oplog.Field = dicFormLanguages[this.Name][dt.Columns[i].ColumnName].ToString();
                                                    }
                                                    else
                                                    {
                                                        oplog.Field = dgv.Columns[dt.Columns[i].ColumnName].HeaderText;
                                                    }

                                                    // Values that Common.Veltevex.isFloat accepts are
                                                    // reformatted with "0.#", which keeps at most one
                                                    // decimal: "12.50" becomes "12.5", "3.00" becomes
                                                    // "3" and "2.46" becomes "2.5". An empty value is
                                                    // logged as "0".
                                                    oplog.OldValve = new Common.Veltevex().isFloat(dr[i].ToString()) ? Convert.ToDecimal(dr[i].ToString()).ToString("0.#") : (dr[i].ToString() != "" ? dr[i].ToString() : "0");
                                                    oplog.NewValue = new Common.Veltevex().isFloat(row[i].ToString()) ? Convert.ToDecimal(row[i].ToString()).ToString("0.#") : (row[i].ToString() != "" ? row[i].ToString() : "0");

                                                    OperLog.Add(oplog);
                                                }
                                            }
                                        }
                                    }
                                    System.Threading.Thread.Sleep(500);//.5秒签再添加日志（为了避免出现大于旧数据时，日志不显示的问题）
                                    ol.OperatingTime = DateTime.Now;
                                    // One header, with its detail list, is written per original
                                    // row. The same list is then cleared, so the next row starts
                                    // empty.
                                    b_OperationLog.AddOperationLogs(OperLog, ol);
                                    OperLog.Clear();
                                }
                                else
                                {
                                    // For a row missing from dt, only its key column and value are
                                    // recorded, with no field details.
                                    FormSystem.Model.OperationLog oplog = new FormSystem.Model.OperationLog();
                                    if (dicFormLanguages.ContainsKey(this.Name) && dicFormLanguages[this.Name].ContainsKey(dt.Columns[OpObjiect].ColumnName))
                                    {
                                        oplog.Field = dicFormLanguages[this.Name][dt.Columns[OpObjiect].ColumnName].ToString();
                                    }
                                    oplog.NewValue = dr[OpObjiect].ToString();
                                    OperLog.Add(oplog);

                                    ol.OperatingType = "W1230";
                                    ol.OperatingTime = DateTime.Now;
                                    b_OperationLog.AddOperationLogs(OperLog, ol);
                                    OperLog.Clear();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rows written before a failure stay written. The failing row and all
                            // later rows are skipped, and the error is only logged, never shown.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
                        }
                    };
                    bw2.RunWorkerCompleted += (send, args) =>
                    {
                        // Disposed again when the work finishes, in addition to the using block
                        // that ends right after RunWorkerAsync.
                        bw2.Dispose();
                    };
                    // 启动后台操作
                    bw2.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }

        /// <summary>
        /// 添加操作日志
        /// </summary>
        /// <param name="OperatingForm">操作窗体</param>
        /// <param name="OperatingType">操作类型</param>
        /// <param name="OperatingContent">操作内容</param>
        /// <param name="listOper">操作日志(此参数操作完成后，注意清楚)</param>
        public void AddOperationLogs(string OperatingForm, string OperatingType, string OperatingContent, List<FormSystem.Model.OperationLog> listOper)
        {
            // Unlike AddtOperationLog, this writes synchronously on the caller's thread. The
            // listOper parameter hides the public field of the same name, and the caller's list is
            // emptied after the write.
            FormSystem.Model.OperationLog ol = new FormSystem.Model.OperationLog();
            ol.Operator = Common.Veltevex.UserName;
            ol.OperatingForm = OperatingForm;
            ol.OperatingType = OperatingType;
            ol.OperatingContent = OperatingContent;
            ol.OperatingTime = DateTime.Now;
            b_OperationLog.AddOperationLogs(listOper, ol);

            listOper.Clear();
        }

        public FrmTemp4()
        {
            // AfterLoad runs when the first Load event fires, which is after subclass constructors
            // have filled the protected dictionaries.
            InitializeComponent();
            if (!this.DesignMode)
            {
                this.Load += new EventHandler(AfterLoad);
            }
        }

        /// <summary>
        /// 回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AfterLoad(object sender, EventArgs e)
        {
            try
            {
                #region 处理子类传入 多语言 公共配置 登录用户信息
                // 国际化语言
                // 全局配置
                // 登录用户信息
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    LoadSettings(dicConfig);

                    // The application configuration list is loaded only while
                    // Common.Veltevex.AppConfigList is empty, so it is fetched once per process rather
                    // than once per window.
                    if (!(Common.Veltevex.AppConfigList.Count > 0))
                    {
                        if (this.dicConfig != null && this.dicConfig.ContainsKey("connstring") && this.dicConfig.ContainsKey("DBIP") && this.dicConfig["connstring"] != null && this.dicConfig["DBIP"] != null)
                        {
                            // string.Format fills the connstring placeholders with DBIP and the
                            // number 15. When either key is missing or null, the business object's
                            // parameterless constructor is used instead.
                            BLL.AWS.B_AppConfig b_AppConfig = new BLL.AWS.B_AppConfig(string.Format(this.dicConfig["connstring"], this.dicConfig["DBIP"], 15));
                            b_AppConfig.GetAppConfigList();
                        }
                        else
                        {
                            BLL.AWS.B_AppConfig b_AppConfig = new BLL.AWS.B_AppConfig();
                            b_AppConfig.GetAppConfigList();
                        }
                    }

                    // The log object uses the same connection choice as the configuration list
                    // just above.
                    if (this.dicConfig != null && this.dicConfig.ContainsKey("connstring") && this.dicConfig.ContainsKey("DBIP") && this.dicConfig["connstring"] != null && this.dicConfig["DBIP"] != null)
                    {
                        b_OperationLog = new BLL.AWS.B_OperationLog(string.Format(this.dicConfig["connstring"], this.dicConfig["DBIP"], 15));
                    }
                    else
                    {
                        b_OperationLog = new BLL.AWS.B_OperationLog();
                    }
                }

                // The login dictionary is handled separately from dicConfig, so the user name is
                // still set when no configuration was supplied.
                if (dicLoginUser != null && dicLoginUser.Count > 0)
                {
                    if (KeyTips(dicLoginUser, "UserName")) { Common.Veltevex.UserName = dicLoginUser["UserName"]; }
                }
                #endregion

                // The order matters. Translation comes after the settings so the Language key is
                // in place, and the permission filter runs last, on the final menus.
                SetLanguage();
                //具体实例重写处理权限
                SetAuth();
            }
            catch (Exception ex)
            {
                // Any exception here stops the remaining load steps. It is both logged and shown
                // to the user.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.UI);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #region 初始化参数处理方法
        /// <summary>
        /// Sets Common.Veltevex from the settings; both templates call it when a form loads.
        /// </summary>
        internal static void LoadSettings(Dictionary<string, string> dicConfig)
        {
            if (KeyTips(dicConfig, "LineNo")) { Common.Veltevex.LineNo = dicConfig["LineNo"]; }
            // The first character selects the master scale and the second the assistant
            // scale. For example, "PL" gives master "P" and assistant "L". Characters
            // after the second are not split out, but the whole text is kept in ScaleType.
            if (KeyTips(dicConfig, "ScaleType"))
            {
                string value = dicConfig["ScaleType"];
                if (value.Length == 1)
                    Common.Veltevex.MasterScaleType = value.Substring(0, 1).ToString();
                else
                {
                    Common.Veltevex.MasterScaleType = value.Substring(0, 1).ToString();
                    Common.Veltevex.AssistantScaleType = value.Substring(1, 1).ToString();
                }
                Common.Veltevex.ScaleType = value;
            }
            if (KeyTips(dicConfig, "UseAutomaticControl"))
            {
                // Every Y/N flag in this block is true only for an exact, case-sensitive
                // "Y"; "y", "Yes" or a blank value all give false.
                bool isAuto = dicConfig["UseAutomaticControl"] == "Y";
                Common.Veltevex.UseAutomaticControl = isAuto;
            }
            if (KeyTips(dicConfig, "CommType")) { Common.Veltevex.CommType = dicConfig["CommType"]; }
            if (KeyTips(dicConfig, "Language")) { Common.Veltevex.Language = dicConfig["Language"]; }
            // A blank BU_Code falls back to "A1", and a blank MachineID falls back to "1".
            // Both keys must still be present, or KeyTips skips them.
            if (KeyTips(dicConfig, "BU_Code")) { Common.Veltevex.BU_Code = string.IsNullOrWhiteSpace(dicConfig["BU_Code"]) ? "A1" : dicConfig["BU_Code"]; }
            if (KeyTips(dicConfig, "MachineID")) { Common.Veltevex.MachineID = string.IsNullOrWhiteSpace(dicConfig["MachineID"]) ? "1" : dicConfig["MachineID"]; }
            if (KeyTips(dicConfig, "PackingScaleExist")) { Common.Veltevex.PackingScaleExist = dicConfig["PackingScaleExist"] == "Y"; }
            if (KeyTips(dicConfig, "RubberScaleExist")) { Common.Veltevex.RubberScaleExist = dicConfig["RubberScaleExist"] == "Y"; }
            if (KeyTips(dicConfig, "MESExist")) { Common.Veltevex.MESExist = dicConfig["MESExist"] == "Y"; }
            if (KeyTips(dicConfig, "FormulaNeedVerify")) { Common.Veltevex.FormulaNeedVerify = dicConfig["FormulaNeedVerify"] == "Y"; }
            if (KeyTips(dicConfig, "TransferDataToERP")) { Common.Veltevex.TransferDataToERP = dicConfig["TransferDataToERP"] == "Y"; }
            if (KeyTips(dicConfig, "DataCollectionUseMysql")) { Common.Veltevex.DataCollectionUseMysql = dicConfig["DataCollectionUseMysql"] == "Y"; }
            if (KeyTips(dicConfig, "ScaleType")) { Common.Veltevex.ScaleType = dicConfig["ScaleType"]; }
            if (KeyTips(dicConfig, "AllowDeleteFormula")) { Common.Veltevex.AllowDeleteFormula = dicConfig["AllowDeleteFormula"]; }
            if (KeyTips(dicConfig, "UseConstantTempMixing")) { Common.Veltevex.UseConstantTempMixing = dicConfig["UseConstantTempMixing"] == "Y"; }
            // int.Parse throws on non-numeric text. The exception reaches the outer catch
            // in AfterLoad, which skips every later setting as well as SetLanguage and
            // SetAuth.
            if (KeyTips(dicConfig, "HighMixerORBanburyMixer")) { Common.Veltevex.HighMixerORBanburyMixer = int.Parse(dicConfig["HighMixerORBanburyMixer"]); }
            if (KeyTips(dicConfig, "IntegratedDbMode")) { Common.Veltevex.IntegratedDbMode = dicConfig["IntegratedDbMode"] == "Y"; }
            // A missing, null or blank WorkOrderCompletionPath falls back to the literal
            // "D\\File". A present value is trimmed before use.
            Common.Veltevex.ImportPath = KeyTips(dicConfig, "WorkOrderCompletionPath") && dicConfig["WorkOrderCompletionPath"] != null && !string.IsNullOrWhiteSpace(dicConfig["WorkOrderCompletionPath"]) ? dicConfig["WorkOrderCompletionPath"].Trim() : "D\\File";
            if (KeyTips(dicConfig, "UseElectValvePosit")) { Common.Veltevex.UseElectValvePosit = dicConfig["UseElectValvePosit"] == "Y"; }

            if (KeyTips(dicConfig, "FoolProofing"))
            {
                if (dicConfig["FoolProofing"] != null)
                {
                    // Only the first dash-separated part is read here. The later
                    // FoolProofing block reads all parts and sets the same flag again.
                    string[] FoolProofing = dicConfig["FoolProofing"].Split('-');
                    Common.Veltevex.FoolProofing = FoolProofing[0] == "Y";
                }
            }
            if (KeyTips(dicConfig, "UseModbusInterface"))
            {
                if (dicConfig["UseModbusInterface"] != null)
                {
                    Common.Veltevex.UseModbusInterface = dicConfig["UseModbusInterface"] == "Y";
                }
            }

            if (KeyTips(dicConfig, "HighLowMixerConfig"))
            {
                if (dicConfig["HighLowMixerConfig"] != null)
                {
                    // The value is expected as four dash-separated parts: high mixer flag,
                    // low mixer flag, low mixer batch count and high-speed flag. For
                    // example, "Y-N-3-Y" gives true, false, 3 and true. Fewer parts throw
                    // into the outer catch.
                    string[] TowHighMixer = dicConfig["HighLowMixerConfig"].Split('-');
                    if (TowHighMixer.Count() > 0)
                    {
                        Common.Veltevex.UseHighMixerControl = TowHighMixer[0] == "Y";
                        Common.Veltevex.UseLowMixerControl = TowHighMixer[1] == "Y";
                        Common.Veltevex.LowMixerBatch = Convert.ToInt32(TowHighMixer[2]);
                        Common.Veltevex.isHighMixerSpeed = TowHighMixer[3] == "Y";
                    }
                }
            }
            if (KeyTips(dicConfig, "BasicInfoStoragePC"))
            {
                if (dicConfig["BasicInfoStoragePC"] != null)
                {
                    Common.Veltevex.BasicInfoStoragePC = dicConfig["BasicInfoStoragePC"] == "Y";
                }
            }
            if (KeyTips(dicConfig, "AutoCheckScaleParam"))
            {
                if (dicConfig["AutoCheckScaleParam"] != null)
                {
                    // The value is expected as "flag-powder,liquid-tolerance". For
                    // example, "Y-20,10-0.5" sets isAutoCheckScale true, the powder weight
                    // to 20, the liquid weight to 10 and the tolerance to 0.5. A weight
                    // list with only one number leaves the liquid weight unchanged.
                    List<string> ScaleParam = dicConfig["AutoCheckScaleParam"].Split('-').ToList();
                    Common.Veltevex.isAutoCheckScale = ScaleParam[0] == "Y";
                    string[] CalibrationWeight = ScaleParam[1].Split(',');
                    if (CalibrationWeight.Length > 0)
                        Common.Veltevex.PowderScaleCalibrationWeight = decimal.Parse(CalibrationWeight[0]);
                    if (CalibrationWeight.Length > 1)
                        Common.Veltevex.LiquidScaleCalibrationWeight = decimal.Parse(CalibrationWeight[1]);
                    Common.Veltevex.AutoCheckScaleTolerance = Convert.ToDecimal(ScaleParam[2]);
                }
            }
            if (KeyTips(dicConfig, "FingerConfig"))
            {
                if (dicConfig["FingerConfig"] != null)
                {
                    // This inner try shows a message for a bad value and lets loading
                    // continue. The value is applied only with exactly two parts: "Y-N"
                    // turns finger use on and finger login off.
                    try
                    {
                        List<string> FingerConfigList = dicConfig["FingerConfig"].Split('-').ToList();
                        if (FingerConfigList.Count == 2)
                        {
                            Common.Veltevex.IsUseFinger = FingerConfigList[0] == "Y";
                            Common.Veltevex.IsFingerLogin = FingerConfigList[1] == "Y";
                        }
                    }
                    catch
                    {
                        MessageBox.Show("AppConfig->FingerConfig Error!");
                    }
                }
            }
            if (KeyTips(dicConfig, "ShowFormulaName")) { Common.Veltevex.ShowFormulaName = dicConfig["ShowFormulaName"] == "Y"; }
            if (KeyTips(dicConfig, "ShowPartName")) { Common.Veltevex.ShowPartName = dicConfig["ShowPartName"] == "Y"; }
            if (KeyTips(dicConfig, "FanSupplySystem")) { Common.Veltevex.FanSupplySystem = dicConfig["FanSupplySystem"] == "Y"; }
            if (KeyTips(dicConfig, "LEDboard")) { Common.Veltevex.LEDboard = dicConfig["LEDboard"] == "Y"; }
            if (KeyTips(dicConfig, "LEDboardIP")) { Common.Veltevex.LEDboardIP = dicConfig["LEDboardIP"]; }
            if (KeyTips(dicConfig, "FoolProofing"))
            {
                if (dicConfig["FoolProofing"] != null)
                {
                    try
                    {
                        // Exactly five parts are required, though only the first four are
                        // used. The fourth part goes through TryParse, so text that is not
                        // a number sets BucketLowGaugeValue to 0 instead of failing.
                        List<string> FoolProofingList = dicConfig["FoolProofing"].Split('-').ToList();
                        if (FoolProofingList.Count == 5)
                        {
                            Common.Veltevex.FoolProofing = FoolProofingList[0] == "Y";
                            Common.Veltevex.BarcodeCheckingType = FoolProofingList[1].ToString();
                            Common.Veltevex.MaterialNeedExpDate = FoolProofingList[2] == "Y";
                            int Classificat = 0;
                            int.TryParse(FoolProofingList[3].ToString(), out Classificat);
                            Common.Veltevex.BucketLowGaugeValue = Classificat;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("AppConfig->FoolProofing Error!");
                    }
                }
            }
            if (KeyTips(dicConfig, "DecimalDigit"))
            {
                if (dicConfig["DecimalDigit"] != null)
                {
                    try
                    {
                        // Four dash-separated digit counts, in the order H, D, L, J. For
                        // example, "2-3-1-4" sets DecimalDigit_J to 4. A bad part throws
                        // only after the earlier parts were assigned, so the value is
                        // applied partially before the message appears.
                        List<string> DecimalDigitList = dicConfig["DecimalDigit"].Split('-').ToList();
                        if (DecimalDigitList.Count == 4)
                        {
                            Common.Veltevex.DecimalDigit_H = int.Parse(DecimalDigitList[0]);
                            Common.Veltevex.DecimalDigit_D = int.Parse(DecimalDigitList[1]);
                            Common.Veltevex.DecimalDigit_L = int.Parse(DecimalDigitList[2]);
                            Common.Veltevex.DecimalDigit_J = int.Parse(DecimalDigitList[3]);
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("AppConfig->DecimalDigit Error!");
                    }
                }
            }
            if (KeyTips(dicConfig, "LanguageDB"))
            {
                if (dicConfig["LanguageDB"] != null)
                {
                    Common.Veltevex.LanguageDB = dicConfig["LanguageDB"];
                }
            }
            if (KeyTips(dicConfig, "WeighingType"))
            {
                if (dicConfig["WeighingType"] != null)
                {
                    Common.Veltevex.WeighingType = dicConfig["WeighingType"];
                }
            }
            if (KeyTips(dicConfig, "MultiLanguageUseXml")) { Common.Veltevex.MultiLanguageUseXml = dicConfig["MultiLanguageUseXml"] == "Y"; }
        }
        /// <summary>
        /// 检查公共配置文件是否有值，如果没有则提示
        /// </summary>
        /// <param name="keyValues"></param>
        /// <param name="key"></param>
        private static bool KeyTips(Dictionary<string, string> keyValues, string key)
        {
            // Returns false for an absent key and shows one dialog per missing key, so a sparse
            // configuration can raise several dialogs while the window loads.
            if (!keyValues.ContainsKey(key))
            {
                MessageBox.Show("缺少系统配置项【" + key + "】");
                return false;
            }
            return true;
        }
        #endregion

        #region 多语言处理 根据父类定义的窗体多语言配置 、语言、窗体名称进行处理
        /// <summary>
        /// 窗体提示消息
        /// </summary>
        public string LanguageTips(string formName, string wordcode, string text)
        {
            // The form map gives a word code, and GetWordByCode turns it into text in the current
            // language, falling back to text. For example, if FrmX maps "msgSave" to "C1" and the
            // language table maps "C1" to "Saved", the result is "Saved".
            string msg = text;
            //formName 类名
            if (dicFormLanguages.ContainsKey(formName)
                && dicFormLanguages[formName].ContainsKey(wordcode)
                && dicFormLanguages[formName][wordcode] != null
                && GetWordByCode(dicFormLanguages[formName][wordcode].ToString(), text) != null)
            {
                msg = GetWordByCode(dicFormLanguages[formName][wordcode].ToString(), text);
            }
            return msg;
        }

        //ChgLang是改变窗体语言;
        //原来的方法是一个一个控件进行翻译，控件名称不固定，全文检索修改多语言，
        //修改为Control.Name查询翻译结果
        protected void SetLanguage()
        {
            try
            {
                // dic => Key WordCategory  Value 非空 
                if (dicFormLanguages != null && dicFormLanguages.Count > 0)
                {
                    // The report-column XML is loaded only when translations exist. FontSizeChange
                    // below runs either way.
                    GetReportColumnDisplayDataSet();
                    this.ChgLang(this);
                    this.ChgLang2();
                }
                //调整字体
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Works recursively. Every control's own Text is replaced first, then the loop handles
        /// exact Label, Button, DataGridView and CheckBox children before descending into each
        /// child. Subclasses of these types do not match GetType(), so they are translated only by
        /// the recursive call, without the line-break conversion.
        /// </summary>
        private void ChgLang(Control ctl)
        {
            string objName = string.Empty;
            string langTemp = string.Empty;
            objName = ctl.Name;
            langTemp = GetWordTextByFormControlName(this.Name, objName);
            ctl.Text = string.IsNullOrEmpty(langTemp) ? ctl.Text : langTemp.Replace(@"\r\n", "\r\n");
            foreach (Control childctl in ctl.Controls)
            {
                if (childctl.GetType() == typeof(Label))
                {
                    objName = ((Label)childctl).Name;
                    langTemp = GetWordTextByFormControlName(this.Name, objName);
                    if (!string.IsNullOrEmpty(langTemp))
                    {
                        // A literal backslash-r-backslash-n stored in the translation is turned
                        // into a real line break, so multi-line captions can be kept in
                        // single-line data.
                        langTemp = langTemp.Replace(@"\r\n", "\r\n");
                        ((Label)childctl).Text = langTemp;
                    }
                }
                else if (childctl.GetType() == typeof(Button))
                {
                    objName = ((Button)childctl).Name;
                    langTemp = GetWordTextByFormControlName(this.Name, objName);
                    if (!string.IsNullOrEmpty(langTemp))
                    {
                        langTemp = langTemp.Replace(@"\r\n", "\r\n");
                        ((Button)childctl).Text = langTemp;
                    }
                }
                else if (childctl.GetType() == typeof(DataGridView))
                {
                    foreach (DataGridViewColumn dgv in ((DataGridView)childctl).Columns)
                    {
                        objName = dgv.Name;
                        langTemp = GetWordTextByFormControlName(this.Name, objName);
                        if (!string.IsNullOrEmpty(langTemp))
                        {
                            langTemp = langTemp.Replace(@"\r\n", "\r\n");
                            dgv.HeaderText = langTemp;
                        }
                    }
                }
                else if (childctl.GetType() == typeof(CheckBox))
                {
                    objName = ((CheckBox)childctl).Name;
                    langTemp = GetWordTextByFormControlName(this.Name, objName);
                    if (!string.IsNullOrEmpty(langTemp))
                    {
                        langTemp = langTemp.Replace(@"\r\n", "\r\n");
                        ((CheckBox)childctl).Text = langTemp;
                    }
                }
                ChgLang(childctl);
            }
        }
        /// <summary>
        /// 改变窗体使用多语言
        /// </summary>
        private void ChgLang2()
        {
            // Context menu items and status strip labels are not reached through the Controls
            // tree. They are instead found through the concrete form's private fields, as in
            // _SetAuth.
            FieldInfo[] fieldList = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            string langTemp;
            for (int i = 0; i < fieldList.Length; i++)
            {
                switch (fieldList[i].FieldType.Name)
                {
                    case "ContextMenuStrip":
                        ContextMenuStrip menus = (ContextMenuStrip)fieldList[i].GetValue(this);
                        foreach (ToolStripMenuItem tsm in menus.Items.OfType<ToolStripMenuItem>())
                        {
                            //判断是否需要国际化
                            if (tsm.Tag != null && tsm.Tag.ToString().Trim() != "")
                            {
                            }
                            langTemp = GetWordTextByFormControlName(this.Name, tsm.Name);
                            if (!string.IsNullOrEmpty(langTemp))
                            {
                                tsm.Text = langTemp.Replace(@"\r\n", "\r\n");
                            }
                        }
                        break;
                    case "StatusStrip":
                        StatusStrip staStrip = (StatusStrip)fieldList[i].GetValue(this);
                        foreach (var tsl in staStrip.Items)
                        {
                            //判断是否是状态条上的标签
                            if (tsl.GetType() == typeof(ToolStripStatusLabel))
                            {
                                //判断是否需要国际化
                                ToolStripStatusLabel ts = (ToolStripStatusLabel)tsl;
                                langTemp = GetWordTextByFormControlName(this.Name, ts.Name);
                                // A status label with no translation keeps its current text
                                // instead of being blanked.
                                ts.Text = string.IsNullOrEmpty(langTemp) ? ts.Text : langTemp;
                            }
                        }
                        break;
                    default:
                        //属性名称在开发的时候应该有统一的规则(前缀、后缀、大小写等)
                        break;
                }
            }
        }
        /// <summary>
        /// 根据multiwordcode表的WordCode查询相应的语言，获取不到时返回msg
        /// </summary>
        public string GetWordByCode(string wordCode, string msg)
        {
            // The language comes from dicConfig["Language"], not from Common.Veltevex.Language. msg is
            // returned when that key is missing or empty, when no table exists for the language,
            // when the table is empty, or when the code is absent.
            try
            {
                //根据配置的语言计算需要显示的语言
                string language = dicConfig == null || !dicConfig.ContainsKey("Language") ? string.Empty : dicConfig["Language"];
                if (!string.IsNullOrEmpty(language) && dicLanguages != null && dicLanguages.Count > 0 && dicLanguages.ContainsKey(language))
                {
                    Hashtable ht = dicLanguages[language];
                    //如果取得的语言包为空或者语言包中不包含该对象国际化信息，则显式原文
                    if (ht != null && ht.Count > 0)
                    {
                        return ht.ContainsKey(wordCode) && ht[wordCode] != null ? ht[wordCode].ToString() : msg;
                    }
                }
                return msg;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
                return msg;
            }
        }
        /// <summary>
        /// 根据窗体名称，控件名称获取文本,获取不到时返回空字符
        /// </summary>
        protected string GetWordTextByFormControlName(string formName, string ControlName)
        {
            // Returns an empty string when the control has no mapping, so callers keep the
            // existing text. When the mapped code has no translation, the code itself is returned:
            // a control mapped to code "C1" with no "C1" entry displays "C1".
            try
            {
                //如果为空，返回空字符
                if (dicFormLanguages == null)
                {
                    return string.Empty;
                }
                if (dicFormLanguages.ContainsKey(formName) && dicFormLanguages[formName].ContainsKey(ControlName))
                {
                    //控件名称在窗体名称下加载的多语言编码配置
                    string wordCode = dicFormLanguages[formName][ControlName].ToString();
                    if (wordCode != null)
                    {
                        return GetWordByCode(wordCode.ToString(), wordCode);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
                return string.Empty;
            }
        }
        #endregion

        #region 处理自定义 动态显示 报表页面列方法
        /// <summary>
        /// 从XML文件获取列显示数据集
        /// </summary>
        private void GetReportColumnDisplayDataSet()
        {
            try
            {
                // The XML path is relative to the assembly directory. A missing file is not an
                // error, and SetReportColumnDisplay then finds no tables and changes nothing.
                if (System.IO.File.Exists(Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml"))
                {
                    this.dsReportColumnDisplay.ReadXml(Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }
        /// <summary>
        /// 设置页面控件显示列 传入DataGridView
        /// </summary>
        /// <param name="c">控件对象</param>
        public void SetReportColumnDisplay(DataGridView c)
        {
            try
            {
                // The table is looked up by the window name joined directly to the grid name. For
                // example, window "FrmOrder" with grid "dgvList" reads the table
                // "FrmOrderdgvList".
                if (dsReportColumnDisplay.Tables.Count > 0 && dsReportColumnDisplay.Tables.Contains(this.Name + c.Name))
                {
                    SetDataGridViewColumnDisplay(dsReportColumnDisplay.Tables[this.Name + c.Name], c);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.UI);
            }
        }
        /// <summary>
        /// 设置DataGridView列显示
        /// </summary>
        /// <param name="dt">包括窗体名称 + 模板名称</param>
        /// <param name="dgv">数据网格</param>
        private void SetDataGridViewColumnDisplay(DataTable dt, DataGridView dgv)
        {
            try
            {
                string colName = "";
                // Each row needs ColumnName and Visible fields. Only "Y" shows a column and any
                // other value hides it. Grid columns not listed keep their visibility, and listed
                // names missing from the grid are ignored.
                foreach (DataRow dr in dt.Rows)
                {
                    colName = dr["ColumnName"].ToString();
                    if (dgv.Columns.Contains(colName))
                    {
                        dgv.Columns[colName].Visible = (dr["Visible"].ToString() == "Y" ? true : false);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.UI);
            }
        }

        #endregion

        #region 对java绑定方法
        /// <summary>
        /// 文件地址
        /// </summary>
        public static string path = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";
        #endregion

        /// <summary>
        /// 物料的小数位数
        /// </summary>
        /// <param name="ctl"></param>
        public void SetDecimalDigit(Control ctl)
        {
            // Visits only the children of ctl, recursively, so a DataGridView passed in directly
            // is not formatted itself. Decimal and Double columns get "N" plus DecimalDigit_J:
            // with 3 digits, 1234.5 shows as 1,234.500 under a culture that uses those separators.
            try
            {
                foreach (Control t in ctl.Controls)
                {
                    if (t is DataGridView)
                    {
                        DataGridView _DataGridView = (DataGridView)t;
                        foreach (DataGridViewColumn r in _DataGridView.Columns)
                        {
                            //decimal 和double类型的(float类型数据丢失精度)
                            if (r.ValueType != null && (r.ValueType.ToString() == "System.Decimal" || r.ValueType.ToString() == "System.Double"))
                            {
                                r.DefaultCellStyle.Format = "N" + Common.Veltevex.DecimalDigit_J;
                            }
                        }
                    }
                    SetDecimalDigit(t);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 字体大小
        private void toolStripAdd_Click(object sender, EventArgs e)
        {
            addAndDelChar(this.Controls, "add");
        }

        private void toolStripDel_Click(object sender, EventArgs e)
        {
            addAndDelChar(this.Controls, "del");
        }

        /// <summary>
        /// 增大或减小字体
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="status">add 增大, 其他 减小</param>
        private void addAndDelChar(Control.ControlCollection controls, string status)
        {
            try
            {
                // Missing or unreadable bounds default to 12 and 25 points, and a missing size
                // defaults to 12. The size moves one point per click within those bounds: at 24
                // with a maximum of 25, A+ gives 25 and a second A+ leaves it at 25.
                string minSizeText = INIHelper.Read("Form", "MinSize", path);
                string maxSizeText = INIHelper.Read("Form", "MaxSize", path);
                string fontSizeText = INIHelper.Read("Form", "FontSize", path);
                float fontSize, minSize;
                if (!float.TryParse(minSizeText, out minSize))
                {
                    minSize = 12f;
                }
                float maxSize;
                if (!float.TryParse(maxSizeText, out maxSize))
                {
                    maxSize = 25f;
                }
                if (!float.TryParse(fontSizeText, out fontSize))
                {
                    fontSize = 12f;
                }
                if (status == "add")
                {
                    if (fontSize < maxSize)
                    {
                        fontSize++;
                    }
                }
                else
                {
                    if (fontSize > minSize)
                    {
                        fontSize--;
                    }
                }
                // The new size is always written back. MinSize and MaxSize are written only when
                // blank, so their default values appear in the file after the first click.
                INIHelper.Write("Form", "FontSize", fontSize.ToString(), path);
                if (string.IsNullOrWhiteSpace(minSizeText))
                {
                    INIHelper.Write("Form", "MinSize", "12", path);
                }
                if (string.IsNullOrWhiteSpace(maxSizeText))
                {
                    INIHelper.Write("Form", "MaxSize", "25", path);
                }
                // The whole window is refreshed from the file, not just the controls collection
                // that was passed in.
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }

        /// <summary>
        /// 按配置文件调整控件字体
        /// </summary>
        /// <param name="control"></param>
        protected void FontSizeChange(Control control)
        {
            try
            {
                // When Setting.ini has no readable size, the window's own font size is used. Each
                // control gets a new Font that keeps only the family name, so styles such as bold
                // are replaced by the regular style.
                string fontSizeText = INIHelper.Read("Form", "FontSize", path);
                float fontSize;
                if (!float.TryParse(fontSizeText, out fontSize))
                {
                    fontSize = this.Font.Size;
                }
                // Reflection on the given control reaches its private ContextMenuStrip and
                // StatusStrip fields, which are not part of its Controls tree.
                FieldInfo[] fieldList = control.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldList.Length > 0)
                {
                    for (int i = 0; i < fieldList.Length; i++)
                    {
                        switch (fieldList[i].FieldType.Name)
                        {
                            case "ContextMenuStrip":
                                ContextMenuStrip menus = (ContextMenuStrip)fieldList[i].GetValue(control);
                                menus.Font = new Font(control.Font.Name, fontSize);
                                break;
                            case "StatusStrip":
                                StatusStrip staStrip = (StatusStrip)fieldList[i].GetValue(control);
                                staStrip.Font = new Font(control.Font.Name, fontSize);
                                break;
                        }
                    }
                }
                if (control.Controls.Count > 0)
                {
                    // Descends into a child before setting that child's own font, so every nested
                    // control ends up with the configured size.
                    foreach (Control childctl in control.Controls)
                    {
                        FontSizeChange(childctl);
                        childctl.Font = new Font(childctl.Font.Name, fontSize);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }
        #endregion

        public void showStyle(Control.ControlCollection controls)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }

        #region 窗体大小
        /// <summary>
        /// 按配置文件恢复窗体大小和状态
        /// </summary>
        protected void SetFormSize()
        {
            try
            {
                string formName = this.Name;
                // A window named "FrmTemp" is neither restored here nor saved in WndProc. Sizes
                // are stored under the key spelled "Heigth", and that spelling must stay the same
                // in both methods to read back.
                if (formName != "FrmTemp")
                {
                    string heightText = INIHelper.Read(formName, "Heigth", path);
                    string widthText = INIHelper.Read(formName, "Width", path);
                    string stateText = INIHelper.Read(formName, "WindowState", path);
                    int height, width;
                    // The size is applied only when both numbers parse. The state is restored
                    // independently, by casting the stored number back to FormWindowState.
                    if (int.TryParse(heightText, out height) && int.TryParse(widthText, out width))
                    {
                        this.Size = new Size(width, height);
                    }
                    int state;
                    if (int.TryParse(stateText, out state))
                    {
                        this.WindowState = (FormWindowState)state;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }

        /// <summary>
        /// 窗体大小变化时保存到配置文件
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // For the two message ids checked here, a Normal window saves its size and state.
                // A Maximized window saves only its state, so the last normal size is kept. A
                // Minimized window writes nothing.
                if (m.Msg == 112 || m.Msg == 5)
                {
                    string formName = this.Name;
                    if (formName != "FrmTemp")
                    {
                        int height = this.Size.Height;
                        int width = this.Size.Width;
                        if (this.WindowState == FormWindowState.Normal)
                        {
                            INIHelper.Write(formName, "Heigth", height.ToString(), path);
                            INIHelper.Write(formName, "Width", width.ToString(), path);
                            INIHelper.Write(formName, "WindowState", ((int)this.WindowState).ToString(), path);
                        }
                        else if (this.WindowState == FormWindowState.Maximized)
                        {
                            INIHelper.Write(formName, "WindowState", ((int)this.WindowState).ToString(), path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
            // Runs after the try block even when writing Setting.ini failed, so normal message
            // handling always continues.
            base.WndProc(ref m);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the container before the base form disposes its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the A+ and A- font labels to a tool strip at the top of the window. It also sets
        /// the name "FrmTemp4", which translation lookups and Setting.ini sections use unless the
        /// name is changed later.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripAdd = new System.Windows.Forms.ToolStripLabel();
            this.toolStripDel = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripAdd,
            this.toolStripDel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(660, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripAdd
            // 
            this.toolStripAdd.Name = "toolStripAdd";
            this.toolStripAdd.Size = new System.Drawing.Size(25, 22);
            this.toolStripAdd.Text = "A+";
            this.toolStripAdd.Click += new System.EventHandler(this.toolStripAdd_Click);
            // 
            // toolStripDel
            // 
            this.toolStripDel.Name = "toolStripDel";
            this.toolStripDel.Size = new System.Drawing.Size(21, 22);
            this.toolStripDel.Text = "A-";
            this.toolStripDel.Click += new System.EventHandler(this.toolStripDel_Click);
            // 
            // FrmTemp4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 556);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmTemp4";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
