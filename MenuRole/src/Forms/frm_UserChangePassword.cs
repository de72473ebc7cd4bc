/*
 * Change password (MI0501): the logged-in user gives the old password and the new one twice; the
 * stored MD5 must match the old one.
 */
using ComponentParts;
using MenuRole.BLL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0501")]
    public class frm_UserChangePassword : frm_template
    {
        private readonly TextBox txtOldPassword, txtNewPassword, txtConfirmPassword;

        [ImportingConstructor]
        public frm_UserChangePassword(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            Name = "frm_UserChangePassword";
            Text = "用户密码修改";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            txtOldPassword = AddField("txtOldPassword", "旧密码", new TextBox { UseSystemPasswordChar = true });
            txtNewPassword = AddField("txtNewPassword", "新密码", new TextBox { UseSystemPasswordChar = true });
            txtConfirmPassword = AddField("txtConfirmPassword", "确认密码", new TextBox { UseSystemPasswordChar = true });
            AcceptButton = AddButton("btnSave", "保存", btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (txtNewPassword.Text == "" || txtNewPassword.Text != txtConfirmPassword.Text)
            {
                MessageBox.Show(GetWordByCode("W1181", "两次输入的新密码不一致"));
                return;
            }
            bool ok = ChangePassword(txtOldPassword.Text, txtNewPassword.Text);
            MessageBox.Show(ok ? GetWordByCode("W0140", "保存成功") : GetWordByCode("W1182", "旧密码错误"));
            if (ok) Close();
        }

        /// <summary>
        /// 修改登录用户的密码，旧密码不符时返回 false
        /// </summary>
        public bool ChangePassword(string oldPassword, string newPassword)
        {
            string userName = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : "";
            return new B_Login(dicConfig).ChangePassword(userName, CryptionCommon.MD5(newPassword), CryptionCommon.MD5(oldPassword));
        }
    }
}
