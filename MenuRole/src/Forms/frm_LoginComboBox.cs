/*
 * Login dialog (MI0106): picks a user from the valid users, checks the password through B_Login.ChkLogin
 * (which also writes the remember-me file Conf.dat), fills the login-user dictionary, keeps the permitted
 * menu numbers in FrmAutoList and hands the permitted menu tree to the host with the "Login" callback.
 */
using ComponentParts;
using MenuRole.BLL;
using MenuRole.Menu;
using MenuRole.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0106")]
    public class frm_LoginComboBox : frm_template
    {
        private readonly ComboBox cbxUser;
        private readonly TextBox txtPassword;
        private readonly CheckBox chkRememberUser;
        private readonly CheckBox chkRememberPwd;
        private B_Login b_Login;

        [ImportingConstructor]
        public frm_LoginComboBox(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            Name = "frm_LoginComboBox";
            Text = "用户登录";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            this.backEvent = backEvent;
            cbxUser = AddField("cbxUser", "用户名", new ComboBox());
            txtPassword = AddField("txtPassword", "密码", new TextBox { UseSystemPasswordChar = true });
            chkRememberUser = AddField("chkRememberUser", "", new CheckBox { Text = "记住用户" });
            chkRememberPwd = AddField("chkRememberPwd", "", new CheckBox { Text = "记住密码" });
            AcceptButton = AddButton("btnLogin", "登录", btnLogin_Click);
            CancelButton = AddButton("btnCancel", "取消", (s, e) => Close());
            Load += frm_LoginComboBox_Load;
        }

        private void frm_LoginComboBox_Load(object sender, EventArgs e)
        {
            try
            {
                b_Login = new B_Login(dicConfig);
                foreach (DataRow row in b_Login.GetUser().Rows) cbxUser.Items.Add(row["UserName"].ToString());
                // 记住的用户和密码：Conf.dat 内容为 "用户|加密密码"
                string conf = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\PYMES.AWS_V5\Conf.dat";
                string[] saved = File.Exists(conf) ? File.ReadAllText(conf).Split('|') : new string[0];
                if (saved.Length > 0 && saved[0] != "")
                {
                    cbxUser.Text = saved[0];
                    chkRememberUser.Checked = true;
                }
                if (saved.Length > 1 && saved[1] != "")
                {
                    txtPassword.Text = CryptionCommon.Decrypt("<encryption-key>", saved[1]);
                    chkRememberPwd.Checked = true;
                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.UserBehavior);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (Login(cbxUser.Text.Trim(), txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(GetWordByCode("W1173", "用户名或密码错误"));
            }
        }

        /// <summary>
        /// 登录：密码正确时记下登录用户、可用菜单，并回调 "Login"
        /// </summary>
        public bool Login(string userName, string password)
        {
            if (b_Login == null) b_Login = new B_Login(dicConfig);
            LoginUserModel user = b_Login.ChkLogin(userName, password, chkRememberUser.Checked, chkRememberPwd.Checked);
            if (user.ResultVal != 1) return false;
            if (dicLoginUser != null)
            {
                dicLoginUser["UserName"] = user.UserName;
                dicLoginUser["UserNo"] = user.UserNo;
                dicLoginUser["UserGroupNo"] = user.UserGroupNo;
                dicLoginUser["UserNickName"] = user.UserNickName;
            }
            DataTable dtMenu = new B_Menu(dicConfig).GetAuthorityMenu(user.UserName);
            FrmAutoList = dtMenu.Rows.Cast<DataRow>().Where(r => r["IsDisplay"].ToString() == "1").Select(r => r["AuthNo"].ToString()).ToList();
            List<MenuParamModel> menus = new MenuCommon().GetLoginAuthMenuList(dtMenu);
            backEvent?.Invoke("Login", menus);
            return true;
        }
    }
}
