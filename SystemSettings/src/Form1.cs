/*
 * This main window loads the application settings into _systemConfig, decrypting only
 * "connstring", and sets a default login user. It then runs the login check through LoginFrom and
 * shows only the menu items that the login's permission list grants. Each menu item opens a tool
 * form as a modal dialog and passes it the same three dictionary instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using SystemSettings.dbHelper;
using ComponentParts;
using SystemSettings;
using SystemSettings.BLL;

namespace SystemSettings
{
    public partial class Form1 : Form
    {
        public Dictionary<string, string> _systemConfig = new Dictionary<string, string>();		//系统配置信息		
        public Dictionary<string, string> _loginUser = new Dictionary<string, string>();		//登录用户信息		
        private Dictionary<string, Hashtable> _languageDic = new Dictionary<string, Hashtable>();//多国语言		
        List<string> roleList = new List<string>();
        /// <summary>
        /// After LoadLogin, LoginFrm.FrmAutoList holds the menu Tags this login may use.
        /// </summary>
        SystemSettings.Common.LoginFrom frm = new SystemSettings.Common.LoginFrom();
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (string key in ConfigurationManager.AppSettings.AllKeys)
                {
                    if (key == "connstring")
                    {
						_systemConfig.Add(key, SystemSettings.Common.Veltevex.Decrypt("AWSKEY26", ConfigurationManager.AppSettings[key]));
                    }
                    else
                        _systemConfig.Add(key, ConfigurationManager.AppSettings[key]);
                }
                _loginUser.Add("UserName", "default");
                _loginUser.Add("UserNo", "default");
				// This runs after the loop, so it overrides any "ComponentName" entry in the
				// config file.
				_systemConfig["ComponentName"] = "Component";
                frm.LoadLogin(_systemConfig, _languageDic);
                // A missing or empty permission list closes the window before any menu can be
                // used.
                if (frm.LoginFrm != null && frm.LoginFrm.FrmAutoList != null && frm.LoginFrm.FrmAutoList.Count > 0)
                {
                    foreach (ToolStripMenuItem m in menuStrip1.Items)
                    {
                        // A menu item is visible only when its Tag, such as "MI0508" or "MI0509",
                        // appears in FrmAutoList.
                        m.Visible = frm.LoginFrm.FrmAutoList.Where(w => w == m.Tag.ToString()).Count() > 0;
                    }
                }
                else
                {
                    MessageBox.Show("没有权限操作");
                    Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Any failure while loading settings or logging in exits the whole application.
                System.Windows.Forms.Application.Exit();
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using (PCDataBackRestore pCDataBackRestore = new PCDataBackRestore(_systemConfig, _loginUser, _languageDic))
                pCDataBackRestore.ShowDialog();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // The dialog receives references to this form's dictionaries, not copies.
            using (DBDataClear dBDataClear = new DBDataClear(_systemConfig, _loginUser, _languageDic))
                dBDataClear.ShowDialog();
        }
    }
}
