/*
 * User groups (MI051302): lists the groups, adds one (it starts with the default group's permissions),
 * edits and deletes the selected group through B_Login.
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
    [ExportMetadata("name", "MI051302")]
    public class frm_UserGroup : frm_template
    {
        private readonly DataGridView dgvGroup;
        private readonly TextBox txtGroupNo, txtGroupName, txtGroupNameText, txtNotes;
        private readonly CheckBox chkValid;
        private B_Login b_Login;

        [ImportingConstructor]
        public frm_UserGroup(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            Name = "frm_UserGroup";
            Text = "用户组设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            this.backEvent = backEvent;
            txtGroupNo = AddField("txtGroupNo", "用户组编号", new TextBox());
            txtGroupName = AddField("txtGroupName", "用户组名称", new TextBox());
            txtGroupNameText = AddField("txtGroupNameText", "显示名称", new TextBox());
            txtNotes = AddField("txtNotes", "备注", new TextBox());
            chkValid = AddField("chkValid", "", new CheckBox { Text = "启用", Checked = true });
            AddButton("btnAdd", "新增", (s, e) => Save(true));
            AddButton("btnEdit", "修改", (s, e) => Save(false));
            AddButton("btnDelete", "删除", btnDelete_Click);
            dgvGroup = AddGrid("dgvGroup");
            dgvGroup.SelectionChanged += dgvGroup_SelectionChanged;
            Load += (s, e) => BindData();
        }

        private void BindData()
        {
            b_Login = new B_Login(dicConfig);
            dgvGroup.DataSource = b_Login.GetAllUserGroup();
        }

        private void dgvGroup_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvGroup.CurrentRow == null) return;
            DataRowView row = (DataRowView)dgvGroup.CurrentRow.DataBoundItem;
            txtGroupNo.Text = row["UserGroupNo"].ToString();
            txtGroupName.Text = row["UserGroupName"].ToString();
            txtGroupNameText.Text = row["UserGroupNameText"].ToString();
            txtNotes.Text = row["Notes"].ToString();
            chkValid.Checked = row["IsValid"].ToString() == "1" || row["IsValid"].ToString() == "True";
        }

        private void Save(bool isNew)
        {
            string groupNo = txtGroupNo.Text.Trim();
            if (groupNo == "") return;
            if (isNew && b_Login.CheckGroupNoIfExists(groupNo))
            {
                MessageBox.Show(GetWordByCode("W1180", "用户组编号已存在"));
                return;
            }
            UserGroupModel group = new UserGroupModel
            {
                GroupNo = groupNo,
                GroupName = txtGroupName.Text.Trim(),
                GroupNameText = txtGroupNameText.Text.Trim(),
                Notes = txtNotes.Text.Trim(),
                IsValid = chkValid.Checked ? 1 : 0
            };
            bool ok = isNew ? b_Login.AddGroup(group) : b_Login.UpdateGroup(group);
            MessageBox.Show(ok ? GetWordByCode("W0140", "保存成功") : GetWordByCode("W0172", "保存失败"));
            BindData();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (txtGroupNo.Text.Trim() == "") return;
            if (MessageBox.Show(GetWordByCode("W0895", "确定删除?"), "", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            bool ok = b_Login.DeleteGroup(txtGroupNo.Text.Trim());
            MessageBox.Show(ok ? GetWordByCode("W0896", "删除成功") : GetWordByCode("W0172", "保存失败"));
            BindData();
        }
    }
}
