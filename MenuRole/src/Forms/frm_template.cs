/*
 * Base screen for the module's child forms, giving them translated captions, adjustable font size
 * and remembered window geometry. On Load it reads an XML table that maps form and control names
 * to word codes, then walks the controls and replaces captions with the text for the configured
 * language, then applies the stored font size. The A+ and A- labels step a FontSize value in
 * Setting.ini between bounds and reapply it. Window size and state are saved per form name on
 * certain window messages and read back by SetFormSize. Permission lookup over authList and number
 * formatting for grids are also offered to derived forms.
 */
using ComponentParts;
using MenuRole.Common;
using MenuRole.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Linq.Expressions;
using FilesOperation;

namespace MenuRole.Forms
{
    /// <summary>
    /// 子画面模板
    /// </summary>
    public partial class frm_template : IFormManageCompose
    {
        #region 全局变量

        /// <summary>
        /// 系统设定
        /// </summary>
        protected Dictionary<string, string> dicConfig = null;

        /// <summary>
        /// 语言
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages;

        /// <summary>
        /// 用户信息
        /// </summary>
        protected Dictionary<string, string> dicLoginUser = null;

        /// <summary>
        /// 多语言名称
        /// </summary>
        protected List<WordLangMappingModel> listWordLangMapping;

        /// <summary>
        /// 功能列表
        /// </summary>
        protected List<MenuParamModel> authList = null;

        protected IComposeEvent.ActionParamsEventArgs backEvent;

        /// <summary>
        /// Shared by every form; all INI reads and writes in this class go to this one Setting.ini
        /// beside the application.
        /// </summary>
        public static string path = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";

        #endregion
        #region 初始化

        /// <summary>
        /// 构造函数
        /// </summary>
        public frm_template()
        {
            // Adds the toolbar with the A+ and A- labels; a derived form's own InitializeComponent
            // runs after this and overwrites Name.
            InitializeComponent();
        }

        /// <summary>
        /// 画面载入事件
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="e">参数</param>
        private void frm_template_Load(object sender, EventArgs e)
        {
            try
            {
                // A new empty list is made on each Load, so LoadFormWordMapping's early return
                // does not apply here and the XML is read again.
                listWordLangMapping = new List<WordLangMappingModel>();
                //数据获取
                LoadFormWordMapping();
                //画面初始化-语言设置
                SetLanguage();
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }
        /// <summary>
        /// 获取画面控件名称和多语言区分的
        /// </summary>
        protected void LoadFormWordMapping()
        {
            try
            {
                // Returns early when entries are already present, so a repeated call reuses them.
                if (listWordLangMapping != null && listWordLangMapping.Count > 0) return;

                // When this file is absent the list stays empty, every lookup returns an empty
                // string and all captions keep their designer text.
                string filePath = FingerprintSettings.AssemblyDirectory + @"\Xml\FormWordLanguageMapping.xml";

                if (File.Exists(filePath))
                {
                    #region 加载画面控件多语言对应表

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);
                    XmlNode root = xmlDoc.SelectSingleNode("Root");
                    listWordLangMapping.Clear();
                    WordLangMappingModel model;
                    // Expects Root, then one node per form with a Name attribute, then one node
                    // per control with ControlName and WordCode; a missing attribute throws, is
                    // logged, and keeps only the entries added before it.
                    foreach (XmlNode formNode in root.ChildNodes)
                    {
                        foreach (XmlNode controlNode in formNode.ChildNodes)
                        {
                            // One entry per control node, each paired with its form's name, so the
                            // same control name can map differently on different forms.
                            model = new WordLangMappingModel();
                            model.FormName = formNode.Attributes["Name"].Value;
                            model.ControlName = controlNode.Attributes["ControlName"].Value;
                            model.WordCode = controlNode.Attributes["WordCode"].Value;
                            listWordLangMapping.Add(model);
                        }
                    }
                    #endregion

                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }
        /// <summary>
        /// 设定语言
        /// </summary>
        protected void SetLanguage()
        {
            try
            {
                // Captions are set first, then menu and status items, then fonts.
                ChgLang(this);
                ChgLang2();//动态创建的controls语言切换
                FontSizeChange(this);//字体大小

            }
            catch (Exception ex)
            {
                // Errors in this path are shown to the user instead of logged.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 语言转换
        /// </summary>
        /// <param name="ctl"></param>
        private void ChgLang(Control ctl)
        {

            //直接使用
            string wordCode = string.Empty;
            string msg = string.Empty;

            ///画面上的Control
            wordCode = ctl.Name;
            // The control's own Name is the key and this.Name is always the form, so on the first
            // call the form title is translated; with no translation the text is kept.
            msg = GetWordTextByFormControlName(this.Name, wordCode);
            ctl.Text = string.IsNullOrEmpty(msg) ? ctl.Text : msg.Replace(@"\r\n", "\r\n");

            // 各个控件
            foreach (Control childCtl in ctl.Controls)
            {
                // Each child also goes to the recursive call below, whose first step sets its Text
                // from the same lookup without line-break handling; these exact-type branches add
                // the line-break replacement and, for DataGridView, column headers. Subclasses of
                // these types do not match the type checks.
                if (childCtl.GetType() == typeof(Label))
                {
                    ///Label的控件
                    wordCode = ((Label)childCtl).Name;
                    msg = GetWordTextByFormControlName(this.Name, wordCode);
                    // The verbatim pattern matches a backslash-r-backslash-n written as text in
                    // the translation, turning it into a real line break.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        //支持换行
                        msg = msg.Replace(@"\r\n", "\r\n");
                        ((Label)childCtl).Text = msg;
                    }
                }
                else if (childCtl.GetType() == typeof(Button))
                {
                    ///Button的控件
                    wordCode = ((Button)childCtl).Name;
                    msg = GetWordTextByFormControlName(this.Name, wordCode);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        //支持换行
                        msg = msg.Replace(@"\r\n", "\r\n");
                        ((Button)childCtl).Text = msg;
                    }
                }
                else if (childCtl.GetType() == typeof(DataGridView))
                {
                    ///DataGridView的控件
                    foreach (DataGridViewColumn dgvc in ((DataGridView)childCtl).Columns)
                    {
                        // Columns are looked up by their Name, not their header text.
                        wordCode = dgvc.Name;
                        msg = GetWordTextByFormControlName(this.Name, wordCode);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            //支持换行
                            msg = msg.Replace(@"\r\n", "\r\n");
                            dgvc.HeaderText = msg;
                        }
                    }
                }
                else if (childCtl.GetType() == typeof(CheckBox))
                {
                    ///CheckBox的控件
                    wordCode = ((CheckBox)childCtl).Name;
                    msg = GetWordTextByFormControlName(this.Name, wordCode);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        //支持换行
                        msg = msg.Replace(@"\r\n", "\r\n");
                        ((CheckBox)childCtl).Text = msg;
                    }
                }
                ///递归调用
                ChgLang(childCtl);
            }
        }

        /// <summary>
        /// 多语言补充
        /// </summary>
        private void ChgLang2()
        {
            //右键菜单处理
            var fs = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            string wordCode;
            string msg;
            // Reflection returns non-public instance fields of the runtime form type, so designer
            // fields of the derived form are found; private fields of base classes are not
            // returned.
            for (int i = 0; i < fs.Length; i++)
            {
                //右键菜单的项目
                switch (fs[i].FieldType.Name)
                {
                    // Matched by exact type name, so only fields declared as ContextMenuStrip or
                    // StatusStrip are handled.
                    case "ContextMenuStrip":
                        var c = (ContextMenuStrip)fs[i].GetValue(this);
                        foreach (ToolStripItem cc in c.Items)
                        {
                            // Items are keyed by their Name under this form's name.
                            msg = GetWordTextByFormControlName(this.Name, cc.Name);

                            if (!string.IsNullOrEmpty(msg))
                            {
                                cc.Text = msg.Replace(@"\r\n", "\r\n");
                            }
                        }
                        break;
                    case "StatusStrip":
                        var cs = (StatusStrip)fs[i].GetValue(this);
                        foreach (var csi in cs.Items)
                        {
                            // Only status labels are translated, and their text gets no line-break
                            // replacement.
                            if (csi.GetType() == typeof(ToolStripStatusLabel))
                            {
                                ToolStripStatusLabel tssl = (ToolStripStatusLabel)csi;
                                wordCode = GetWordTextByFormControlName(this.Name, tssl.Name);
                                tssl.Text = string.IsNullOrEmpty(wordCode) ? tssl.Text : wordCode;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 取得指定Word的翻訳文
        /// </summary>
        /// <param name="wordCode">多言語Code</param>
        /// <param name="msg">翻訳出来ない場合にメッセージ</param>
        public string GetWordByCode(string wordCode, string msg)
        {
            // Resolves in steps: language from dicConfig["Language"], then that language's table
            // in dicLanguages, then wordCode in it; any step that is empty or missing returns msg
            // unchanged.
            try
            {
                string language = dicConfig != null && dicConfig.ContainsKey("Language") ? dicConfig["Language"] : string.Empty;

                if (!string.IsNullOrEmpty(language) && dicLanguages != null && dicLanguages.Count > 0)
                {
                    if (!dicLanguages.ContainsKey(language)) return msg;
                    Hashtable hashtable = dicLanguages[language];
                    if (hashtable == null || hashtable.Count <= 0) return msg;

                    return hashtable.ContainsKey(wordCode) && hashtable[wordCode] != null
                            ? hashtable[wordCode].ToString() : msg;
                }
                return msg;
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);

                return msg;
            }
        }

        protected string GetWordTextByFormControlName(string formName, string ControlName)
        {
            try
            {
                if (listWordLangMapping == null) return string.Empty;

                // Find returns the first match, so duplicate entries after it are ignored.
                WordLangMappingModel model = listWordLangMapping.Find(o => o.FormName == formName && o.ControlName == ControlName);

                // A mapped control without a translation gets its word code as text, since the
                // code is the fallback; an unmapped control gets an empty string and its text is
                // kept by the callers.
                return model != null ? GetWordByCode(model.WordCode, model.WordCode) : string.Empty;
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);

                return string.Empty;
            }
        }

        /// <summary>
        /// 设置DataGridView等Decimal类型的数据的小数位显示方式 
        /// </summary>
        /// <param name="ctl"></param>
        public void SetDecimalDigit(Control ctl)
        {
            try
            {
                int DecimalDigit = 0;

                // The value is split on hyphens and only a four-part value supplies the digit
                // count from its last part; for example "a-b-c-2" gives format "N2", any other
                // count gives "N0", and a non-number last part throws, is logged and shown.
                if (!dicConfig.ContainsKey("DecimalDigit")) return;

                List<string> digetDigit = dicConfig["DecimalDigit"].Split('-').ToList();

                if (digetDigit.Count == 4)
                {
                    DecimalDigit = int.Parse(digetDigit[3]);
                }

                // 各个控件
                foreach (Control childCtl in ctl.Controls)
                {
                    if (childCtl is DataGridView)
                    {
                        var dgv = (DataGridView)childCtl;
                        foreach (DataGridViewColumn column in dgv.Columns)
                        {
                            // Type names are compared, so only decimal and double columns are
                            // formatted.
                            if (column.ValueType != null && (column.ValueType.ToString() == typeof(decimal).ToString() || column.ValueType.ToString() == typeof(double).ToString()))
                            {
                                //数值类型的予以处理
                                column.DefaultCellStyle.Format = "N" + DecimalDigit;
                            }
                        }
                    }

                    ///递归调用
                    SetDecimalDigit(childCtl);
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 功能实现

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="menuNo">菜单编号</param>
        public List<String> GetAuthList(string menuNo)
        {
            // An empty list is returned when authList is null or empty or nothing matches.
            List<String> roleList = new List<String>();
            try
            {
                if (authList != null && authList.Count > 0)
                {
                    GetRoleList(authList, menuNo, ref roleList);
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }

            return roleList;
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="menuParams"></param>
        /// <param name="menuNo"></param>
        /// <param name="roleList"></param>
        private void GetRoleList(List<MenuParamModel> menuParams, string menuNo, ref List<String> roleList)
        {
            try
            {
                foreach (MenuParamModel menuModel in menuParams)
                {
                    // A node that matches menuNo and is displayed and enabled has its children's
                    // roles collected and is not searched further; any other node with children is
                    // searched recursively, so several matches add to the same list.
                    if (menuModel.MenuNo == menuNo && menuModel.IsDisplay == "1" 
                        && menuModel.IsEnable == "1")
                    {
                        AddRoleList(menuModel.menuParamModels, ref roleList);
                    }
                    else if (menuModel.menuParamModels != null && menuModel.menuParamModels.Count > 0)
                        GetRoleList(menuModel.menuParamModels, menuNo, ref roleList);
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }

        /// <summary>
        /// 添加权限
        /// </summary>
        /// <param name="menuParams"></param>
        private void AddRoleList(List<MenuParamModel> menuParams, ref List<String> roleList)
        {
            try
            {
                foreach (MenuParamModel menuModel in menuParams)
                {
                    // A hidden or disabled node excludes its whole subtree.
                    if (menuModel.IsDisplay == "1" && menuModel.IsEnable == "1")
                    {
                        // Children are added before the node's own role, so a ROLE node R1 with
                        // ROLE child R2 yields R2 then R1.
                        if (menuModel.menuParamModels != null && menuModel.menuParamModels.Count > 0)
                            AddRoleList(menuModel.menuParamModels, ref roleList);

                        if (menuModel.Type == MenuType.ROLE)
                            roleList.Add(menuModel.RoleNo);
                    }
                }
            }
            catch (Exception ex)
            {
                //异常记录
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }

        private void toolStripAdd_Click(object sender, EventArgs e)
        {

            addAndDelChar(this.Controls, "add");
        }

        private void toolStripDel_Click(object sender, EventArgs e)
        {
            addAndDelChar(this.Controls, "del");
        }

        //添加和减少字体
        private void addAndDelChar(Control.ControlCollection controls, string status)
        {
            try {

                // Reads the bounds and current size from the Form section; a missing or
                // non-numeric value falls back to 12, 25 and 12.
                string minveluestr = INIHelper.Read("Form", "MinSize", path);
                string maxveluestr = INIHelper.Read("Form", "MaxSize", path);
                string getvaluestr = INIHelper.Read("Form", "FontSize", path);
                float minvelue, maxvelue,getvalue;
                if (!float.TryParse(minveluestr, out minvelue))
                {
                    minvelue = 12.0f; //默认最小值12
                }
                if (!float.TryParse(maxveluestr, out maxvelue))
                {
                    maxvelue = 25f;  //默认最大值25
                }
                if (!float.TryParse(getvaluestr, out getvalue))
                {
                     getvalue = 12.0f;//默认12
                }
                if (status == "add")
                {
                   
                    // Grows by one point only while below the maximum; with the defaults, 24
                    // becomes 25 and further clicks leave it at 25.
                    if (getvalue < maxvelue)
                    {
                        getvalue = getvalue + 1f;
                    }
                }

                else
                {
                 
                    // Shrinks by one point only while above the minimum, so 13 becomes 12 and then
                    // stays.
                    if (getvalue > minvelue)
                    {
                        getvalue = getvalue - 1f;
                    }
                }

                // The size is written even when unchanged; the bounds are written only when their
                // keys are empty, not when they hold non-numeric text.
                INIHelper.Write("Form", "FontSize", getvalue.ToString(), path);
                if (string.IsNullOrWhiteSpace(minveluestr))
                {
                    INIHelper.Write("Form", "MinSize", "12", path);
                }
                if (string.IsNullOrWhiteSpace(maxveluestr))
                {
                    INIHelper.Write("Form", "MaxSize", "25", path);
                }
                // Reapplies the stored size to the whole form right away.
                FontSizeChange(this);
            } catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }

        /// <summary>
        /// 字体大小改变
        /// </summary>
        /// <param name="control"></param>
        protected void FontSizeChange(Control control)
        {
            try
            {
                string fontvaluestr = INIHelper.Read("Form", "FontSize", path);
                float fontvalue;
                if (!float.TryParse(fontvaluestr, out fontvalue))
                {
                    // Without a stored value the form's current font size is used.
                    fontvalue = this.Font.Size; //默认字体
                }
                // Reflection on each control's runtime type; for the form this finds its
                // ContextMenuStrip and StatusStrip fields, which are not reached by the Controls
                // walk.
                var fs = control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fs.Length > 0)
                {
                    for (int i = 0; i < fs.Length; i++)
                    {
                        //右键菜单和状态栏
                        switch (fs[i].FieldType.Name)
                        {
                            case "ContextMenuStrip":
                                var c = (ContextMenuStrip)fs[i].GetValue(control);
                                // Takes the font family of the owning control; the Font(name,
                                // size) constructor gives regular style.
                                c.Font = new System.Drawing.Font(control.Font.Name, fontvalue);

                                break;
                            case "StatusStrip":
                                var cs = (StatusStrip)fs[i].GetValue(control);
                                cs.Font = new System.Drawing.Font(control.Font.Name, fontvalue);

                                break;

                        }
                    }
                }
                if (control.Controls.Count > 0)
                {
                    foreach (Control childCtl in control.Controls)
                    {
                        // Descendants are resized before the child itself; each keeps its font
                        // family and gets the stored size in regular style.
                        FontSizeChange(childCtl);//字体大小改变
                        childCtl.Font = new System.Drawing.Font(childCtl.Font.Name, fontvalue);
                    }
                }
            } catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
        }

        /// <summary>
        /// 开始界面宽度，高度设置
        /// </summary>
        protected void SetFormSize()
        {
            try
            {
                string fromName = this.Name;

                // The template's own name is skipped so it never reads or writes a section of its
                // own.
                if (fromName != nameof(frm_template))
                {
                    string heigth = INIHelper.Read(fromName, "Heigth", path);
                    string width = INIHelper.Read(fromName, "Width", path);
                    string windowState = INIHelper.Read(fromName, "WindowState", path);
                    
                    int formHeigth;
                    int formWidth;

                    // The size is applied only when both height and width parse; the "Heigth" key
                    // must match the one written in WndProc.
                    if (Int32.TryParse(heigth, out formHeigth) && Int32.TryParse(width, out formWidth))
                    {
                        this.Size = new Size(formWidth, formHeigth);
                    }

                    int state;
                    if (Int32.TryParse(windowState, out state))
                    {
                        // The stored value is the integer of FormWindowState, as written in
                        // WndProc.
                        this.WindowState = (FormWindowState)state;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            } 
        }

        /// <summary>
        /// 窗体操作时候进行缓存操作
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // On either message code tested, the normal size and a non-minimized state are
                // saved under the form's name, which SetFormSize reads at the next construction.
                if (m.Msg == 0x70 || m.Msg == 0x5)
                {
                    string fromName = this.Name;

                    if (fromName != nameof(frm_template))
                    {
                        int heigth = this.Size.Height;
                        int width = this.Size.Width;
                        
                        if (this.WindowState == FormWindowState.Normal)
                        {
                            INIHelper.Write(fromName, "Heigth", heigth.ToString(), path);
                            INIHelper.Write(fromName, "Width", width.ToString(), path);
                        }
                        if (this.WindowState != FormWindowState.Minimized)
                            INIHelper.Write(fromName, "WindowState", ((int)this.WindowState).ToString(), path);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MENU);
            }
            

            // Runs whether or not saving failed, so window message handling always continues.
            base.WndProc(ref m);
        }
        #endregion

    }
}
