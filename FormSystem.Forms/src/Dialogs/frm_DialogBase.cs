using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using FormSystem.Forms.frmTemplates;

namespace FormSystem.Forms
{
    /// <summary>
    /// 弹出对话框的共同部分：配置、语言、登录用户，字段表格布局与确定/取消按钮
    /// </summary>
    public class frm_DialogBase : FrmTemp4
    {
        protected readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        protected readonly Button btnOK = new Button { Name = "btnOK", Text = "确定" };
        protected readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消" };

        public frm_DialogBase() { }

        protected frm_DialogBase(string name, string title, Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, Dictionary<string, string> loginUser = null)
        {
            Name = name;
            Text = title;
            dicConfig = cfg;
            dicFormLanguages = formLangs;
            dicLanguages = langs;
            if (loginUser != null) dicLoginUser = loginUser;
            StartPosition = FormStartPosition.CenterParent;
            Width = 420; Height = 320;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(fields);
            Controls.Add(buttons);
            Controls.SetChildIndex(fields, 0);   // docked last: below the inherited A+/A- toolstrip
            btnOK.Click += (s, e) => { try { if (Save()) DialogResult = DialogResult.OK; } catch (Exception ex) { MessageBox.Show(ex.Message); } };
            btnCancel.Click += (s, e) => Close();
        }

        /// <summary>数据库连接串（dicConfig 未配置时为程序配置的默认连接）</summary>
        protected string ConnectionString
        {
            get
            {
                return dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP")
                    ? string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15)
                    : dbHelper.DB.DefaultConnectionString(System.Configuration.ConfigurationManager.AppSettings["DBIP"]);
            }
        }

        /// <summary>加一行：标签 + 控件</summary>
        protected T AddField<T>(string label, T control) where T : Control
        {
            fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Width = 220;
            fields.Controls.Add(control);
            return control;
        }

        /// <summary>确定：校验并保存，返回 true 时关闭对话框</summary>
        public virtual bool Save() { return true; }

        /// <summary>提示（按当前窗体的多语言词码翻译）</summary>
        protected bool Refuse(string wordCode, string text)
        {
            MessageBox.Show(LanguageTips(Name, wordCode, text));
            return false;
        }
    }
}
