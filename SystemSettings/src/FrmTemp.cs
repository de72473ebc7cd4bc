/*
 * Provides a base form that, once fromInitialize is called, copies database and language settings
 * from _systemConfig into the shared Veltevex statics, applies mapped language text through
 * publicFrmTemp, and then resizes fonts. Font size lives in the Form section of Setting.ini. The
 * A+ and A- toolbar labels step it by one within MinSize and MaxSize, write it back and run
 * FontSizeChange over all child controls. Window size and state are written to a section named
 * after the form's Name when WndProc sees certain messages, and SetFormSize reads the same keys
 * back. Both skip a form still named FrmTemp.
 */
using ComponentParts;
using FilesOperation;
using SystemSettings.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FrmTempClass = FrmTemp.PublicFrmTemp;

namespace SystemSettings
{
    /// <summary>
    /// 窗体模板
    /// </summary>
    public class FrmTemp : IFormManageCompose
    {
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripAdd;
        private ToolStripLabel toolStripDel;

        /// <summary>
        /// 系统配置信息
        /// </summary>
        public Dictionary<string, string> _systemConfig = new Dictionary<string, string>();

        /// <summary>
        /// 登录用户信息
        /// </summary>
        public Dictionary<string, string> _loginUser = new Dictionary<string, string>();

        /// <summary>
        /// 语言包
        /// </summary>
        public Dictionary<string, Hashtable> _languageDic = new Dictionary<string, Hashtable>();

        /// <summary>
        /// 系统Ini文件名
        /// </summary>
        public static string path = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";


        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 公用窗体类
        /// </summary>
        protected FrmTempClass publicFrmTemp = new FrmTempClass();

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmTemp()
        {
            InitializeComponent();
            // Subscribed here so that AfterLoad runs on every derived form's Load, after that
            // form's own designer code has set its values.
            Load += new EventHandler(AfterLoad);
        }

        /// <summary>
        /// 窗体先行必须方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void AfterLoad(object sender, EventArgs e)
        {
            // Applied at Load, these override whatever a derived form set earlier, so every form
            // opens centred on its parent with no auto sizing, no scrolling and no maximize box.
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = false;
            AutoScroll = false;
            MaximizeBox = false;
        }


        /// <summary>
        /// 根据控件名称查找映射的语言文字
        /// </summary>
        /// <param name="ctrlName"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        protected string GetFrmMappingCtrlName(string ctrlName, string msg)
        {
            // Matches the control name case-insensitively and takes the first match, so a control
            // named "btnSave" finds a row for "BTNSAVE"; msg comes back unchanged when the shared
            // mapping is empty or no word code is found.
            if (Veltevex.listWordLangMapping.Count > 0)
            {
                var wordCode =
                    Veltevex.listWordLangMapping.Where(w => w.ControlName.ToLower() == ctrlName.ToLower()).Select(s => s.WordCode).FirstOrDefault();
                if (!string.IsNullOrEmpty(wordCode))
                {
                    return Veltevex.GetWordByCode(wordCode, msg);
                }
                else
                {
                    return msg;
                }

            }
            return msg;
        }

        /// <summary>
        /// 系统菜单中初始化窗体
        /// <item>数据库连接字符串</item>
        /// <item>语言包配置信息及窗体文字映射配置信息</item>
        /// </summary>
        public void fromInitialize()
        {
            //初始化数据库及其他
            if (_systemConfig.Count > 0)
            {
                // Keys are matched by the dictionary's default case-sensitive comparer, so a
                // "ConnString" entry counts as missing; a missing key shows a message box and
                // leaves the Veltevex value as it was.
                if (KeyTips(_systemConfig, "connstring")) Veltevex.ConnString = _systemConfig["connstring"];
                if (KeyTips(_systemConfig, "DBIP")) Veltevex.DBIP = _systemConfig["DBIP"];
                if (KeyTips(_systemConfig, "Language")) Veltevex.Language = _systemConfig["Language"];
            }
            // The mapping and language dictionary are shared statics filled only while empty, so
            // the first form initialized supplies them and later forms' _languageDic is not used;
            // _systemConfig and _languageDic must be filled before this call.
            if (Veltevex.listWordLangMapping.Count <= 0) Veltevex.listWordLangMapping = publicFrmTemp.LoadFormWordMapping(Veltevex.AssemblyDirectory);
            if (Veltevex.languageDic.Count <= 0) Veltevex.languageDic = _languageDic;
            publicFrmTemp.SetFormLanguage(this, Veltevex.Language, Veltevex.listWordLangMapping, Veltevex.languageDic);

            //设置窗体样式
            FontSizeChange(this);

        }

        /// <summary>
        /// 提示是否待存在key的relative配置项
        /// </summary>
        /// <param name="keyValues"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool KeyTips(Dictionary<string, string> keyValues, string key)
        {
            // Returns true only when the key exists; each missing key gets its own message box
            // naming it.
            bool tips = false;
            if (!keyValues.ContainsKey(key))
            {
                MessageBox.Show("缺少系统配置项【" + key + "】");
            }
            else
            {
                tips = true;
            }
            return tips;
        }

        /// <summary>
        /// 增加字符事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripAdd_Click(object sender, EventArgs e)
        {
            addAndDelChar(Controls, "add");
        }

        /// <summary>
        /// 删除字符事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripDel_Click(object sender, EventArgs e)
        {
            addAndDelChar(Controls, "del");
        }


        /// <summary>
        /// 增减控件上的字符
        /// </summary>
        private void addAndDelChar(Control.ControlCollection controls, string status)
        {
            try
            {
                // Anything missing or unparsable falls back to MinSize 12, MaxSize 25 and FontSize
                // 12.
                string minSize = INIHelper.Read("Form", "MinSize", path);
                string maxSize = INIHelper.Read("Form", "MaxSize", path);
                string fontSize = INIHelper.Read("Form", "FontSize", path);

                float size, minF, maxF;
                if (!float.TryParse(minSize, out minF))
                {
                    minF = 12;
                }
                if (!float.TryParse(maxSize, out maxF))
                {
                    maxF = 25;
                }
                if (!float.TryParse(fontSize, out size))
                {
                    size = 12;
                }
                // Any status other than "add" shrinks. The bound is tested before the one-point
                // step: FontSize 14 with MaxSize 25 becomes 15, 25 stays 25, and 12 with MinSize
                // 12 cannot shrink.
                if (status == "add")
                {
                    if (size < maxF)
                    {
                        size += 1;
                    }
                }
                else
                {
                    if (size > minF)
                    {
                        size -= 1;
                    }
                }

                // Written back before FontSizeChange runs because that method reads FontSize from
                // the file, not from this local; blank limits are seeded with the defaults just
                // used.
                INIHelper.Write("Form", "FontSize", size.ToString(), path);
                if (string.IsNullOrWhiteSpace(minSize))
                {
                    INIHelper.Write("Form", "MinSize", "12", path);
                }
                if (string.IsNullOrWhiteSpace(maxSize))
                {
                    INIHelper.Write("Form", "MaxSize", "25", path);
                }
                FontSizeChange(this);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FRM);
            }
        }


        /// <summary>
        /// 控件字符长度改变，参考递归执行停止事件，也可以修改其他窗体
        /// </summary>
        protected void FontSizeChange(Control control)
        {
            try
            {
                // Falls back to this form's font size, not the passed control's, so every
                // recursive call uses the same value.
                string fontSize = INIHelper.Read("Form", "FontSize", path);
                float size;
                if (!float.TryParse(fontSize, out size))
                {
                    size = Font.Size;
                }
                // A ContextMenuStrip held in a field is not in the Controls collection walked
                // below, so menu and status strips are also found among the non-public instance
                // fields of the control's runtime type; the match is on the exact type name, so
                // subclasses of either are skipped.
                var fieldnfos = control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                if (fieldnfos.Length > 0)
                {
                    for (int i = 0; i < fieldnfos.Length; i++)
                    {
                        switch (fieldnfos[i].FieldType.Name)
                        {
                            case "ContextMenuStrip":
                                ContextMenuStrip cms = (ContextMenuStrip)fieldnfos[i].GetValue(control);
                                cms.Font = new Font(control.Font.Name, size);
                                break;
                            case "StatusStrip":
                                StatusStrip ss = (StatusStrip)fieldnfos[i].GetValue(control);
                                ss.Font = new Font(control.Font.Name, size);
                                break;
                        }
                    }
                }
                if (control.Controls.Count > 0)
                {
                    // Each child's descendants are resized first, then the child keeps its font
                    // name and takes the new size; the control passed in never gets the new font
                    // itself, only everything beneath it.
                    foreach (Control con in control.Controls)
                    {
                        FontSizeChange(con);
                        con.Font = new Font(con.Font.Name, size);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FRM);
            }
        }

        /// <summary>
        /// 控件显示样式
        /// </summary>
        /// <param name="controls"></param>
        public void showStyle(Control.ControlCollection controls)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FRM);
            }

        }
        #region 窗体大小设置

        protected void SetFormSize()
        {
            try
            {
                // Each derived form gets its own ini section named after its Name. Width and
                // height must both parse before Size is set, and the "Heigth" key must stay
                // spelled exactly as WndProc writes it.
                string programName = this.Name;
                if (programName != "FrmTemp")
                {
                    string heigth = INIHelper.Read(programName, "Heigth", path);
                    string width = INIHelper.Read(programName, "Width", path);
                    string winState = INIHelper.Read(programName, "WindowState", path);
                    int h, w;
                    if (int.TryParse(heigth, out h) && int.TryParse(width, out w))
                    {
                        this.Size = new Size(w, h);
                    }

                    int swinState;
                    // The state is stored as the integer value of FormWindowState, the form
                    // WndProc writes it in.
                    if (int.TryParse(winState, out swinState))
                    {
                        this.WindowState = (FormWindowState)swinState;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FRM);
            }

        }
        #endregion

        #region 处理监控关闭和最大化事件

        protected override void WndProc(ref Message m)
        {
            try
            {
                // For messages 112 and 5 the normal Size and a non-minimized WindowState are saved under the
                // form's Name before the message is passed to the base handler.
                if (m.Msg == 112 || m.Msg == 5)
                {
                    #region 保存窗体名称，位置，以及上一次的大小
                    string programName = this.Name;
                    if (programName != "FrmTemp")
                    {
                        int heigth = this.Size.Height;
                        int width = this.Size.Width;
                        if (this.WindowState == FormWindowState.Normal)
                        {
                            INIHelper.Write(programName, "Heigth", heigth.ToString(), path);
                            INIHelper.Write(programName, "Width", width.ToString(), path);
                        }
                        if (this.WindowState != FormWindowState.Minimized)
                            INIHelper.Write(programName, "WindowState", ((int)this.WindowState).ToString(), path);

                    }
                    #endregion

                    if (m.Msg == 274)
                    {
                        int command = (int)m.WParam;
                        if (command == 61730)
                        {
                            m.WParam = IntPtr.Zero;
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FRM);
            }

            // Outside the try, so the message always reaches the base handler, even when saving to
            // the ini file throws.
            base.WndProc(ref m);
        }
        #endregion



        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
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
            this.toolStrip1.Size = new System.Drawing.Size(800, 25);
            this.toolStrip1.TabIndex = 2;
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
            // FrmTemp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.toolStrip1);
            this.MinimizeBox = false;
            this.Name = "FrmTemp";
            this.ShowIcon = false;
            this.Text = "FrmTemp";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
