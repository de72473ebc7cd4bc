/*
 * User settings (MI051301): lists the users, adds, edits (password blank = unchanged), resets the
 * password of and deletes the selected user through B_Login. A new user is also mapped to its group.
 * Passwords are stored as MD5; card and face numbers must be unique.
 */
using ComponentParts;
using MenuRole.BLL;
using MenuRole.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI051301")]
    public class frm_User : frm_template
    {
        private readonly DataGridView dgvUser;
        private readonly TextBox txtUserName, txtNickName, txtPassword, txtCardNo, txtFaceNo, txtNotes;
        private readonly ComboBox cbxGroup;
        private readonly CheckBox chkValid;
        private B_Login b_Login;

        [ImportingConstructor]
        public frm_User(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            Name = "frm_User";
            Text = "用户设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            this.backEvent = backEvent;
            txtUserName = AddField("txtUserName", "用户名", new TextBox());
            txtNickName = AddField("txtNickName", "昵称", new TextBox());
            txtPassword = AddField("txtPassword", "密码", new TextBox { UseSystemPasswordChar = true });
            cbxGroup = AddField("cbxGroup", "用户组", new ComboBox());
            txtCardNo = AddField("txtCardNo", "卡号", new TextBox());
            txtFaceNo = AddField("txtFaceNo", "人脸编号", new TextBox());
            txtNotes = AddField("txtNotes", "备注", new TextBox());
            chkValid = AddField("chkValid", "", new CheckBox { Text = "启用", Checked = true });
            AddButton("btnAdd", "新增", (s, e) => Save(true));
            AddButton("btnEdit", "修改", (s, e) => Save(false));
            AddButton("btnResetPwd", "重置密码", btnResetPwd_Click);
            AddButton("btnDelete", "删除", btnDelete_Click);
            dgvUser = AddGrid("dgvUser");
            dgvUser.SelectionChanged += dgvUser_SelectionChanged;
            Load += (s, e) => BindData();
        }

        private void BindData()
        {
            b_Login = new B_Login(dicConfig);
            BindCombo(cbxGroup, b_Login.GetUserGroupNotSa(), "UserGroupNo", "UserGroupName");
            dgvUser.DataSource = b_Login.GetAllUser();
            if (dgvUser.Columns.Contains("Password")) dgvUser.Columns["Password"].Visible = false;
        }

        private void dgvUser_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvUser.CurrentRow == null) return;
            DataRowView row = (DataRowView)dgvUser.CurrentRow.DataBoundItem;
            txtUserName.Text = row["UserName"].ToString();
            txtNickName.Text = row["UserNickName"].ToString();
            txtPassword.Text = "";
            cbxGroup.SelectedValue = row["UserGroupNo"].ToString();
            txtCardNo.Text = row["CardNo"].ToString();
            txtFaceNo.Text = row["FaceNo"].ToString();
            txtNotes.Text = row["Notes"].ToString();
            chkValid.Checked = row["IsValid"].ToString() == "1" || row["IsValid"].ToString() == "True";
        }

        private void Save(bool isNew)
        {
            string userName = txtUserName.Text.Trim();
            if (userName == "" || (isNew && txtPassword.Text == ""))
            {
                MessageBox.Show(GetWordByCode("W1177", "请输入用户名和密码"));
                return;
            }
            if (isNew && b_Login.CheckUserNameIfExists(userName))
            {
                MessageBox.Show(GetWordByCode("W1178", "用户名已存在"));
                return;
            }
            string cardNo = txtCardNo.Text.Trim(), faceNo = txtFaceNo.Text.Trim();
            DataTable users = (DataTable)dgvUser.DataSource;
            if ((cardNo != "" && users.Select("UserName <> '" + userName.Replace("'", "''") + "' and CardNo = '" + cardNo.Replace("'", "''") + "'").Length > 0)
                || (faceNo != "" && users.Select("UserName <> '" + userName.Replace("'", "''") + "' and FaceNo = '" + faceNo.Replace("'", "''") + "'").Length > 0))
            {
                MessageBox.Show(GetWordByCode("W1179", "卡号或人脸编号已被使用"));
                return;
            }
            UserModel user = new UserModel
            {
                UserNo = userName,
                UserName = userName,
                UserNickName = txtNickName.Text.Trim(),
                Password = txtPassword.Text == "" ? "" : CryptionCommon.MD5(txtPassword.Text),
                UserGroupNo = Convert.ToString(cbxGroup.SelectedValue),
                CardNo = cardNo,
                FaceNo = faceNo,
                Notes = txtNotes.Text.Trim(),
                IsValid = chkValid.Checked ? 1 : 0
            };
            bool ok = isNew ? b_Login.AddUser(user) && b_Login.AddUserGroupMapping(userName, user.UserGroupNo) : b_Login.UpdateUser(user);
            MessageBox.Show(ok ? GetWordByCode("W0140", "保存成功") : GetWordByCode("W0172", "保存失败"));
            BindData();
        }

        private void btnResetPwd_Click(object sender, EventArgs e)
        {
            if (txtUserName.Text.Trim() == "" || txtPassword.Text == "") return;
            bool ok = b_Login.ResetPassword(txtUserName.Text.Trim(), CryptionCommon.MD5(txtPassword.Text));
            MessageBox.Show(ok ? GetWordByCode("W0140", "保存成功") : GetWordByCode("W0172", "保存失败"));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (txtUserName.Text.Trim() == "") return;
            if (MessageBox.Show(GetWordByCode("W0895", "确定删除?"), "", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            bool ok = b_Login.DeleteUser(txtUserName.Text.Trim());
            MessageBox.Show(ok ? GetWordByCode("W0896", "删除成功") : GetWordByCode("W0172", "保存失败"));
            BindData();
        }
    }
}
