/*
 * User-group mapping (MI051303): shows the groups of the chosen user and adds or removes the chosen
 * group for that user through B_Login.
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
    [ExportMetadata("name", "MI051303")]
    public class frm_UserGroupMapping : frm_template
    {
        private readonly ComboBox cbxUser, cbxGroup;
        private readonly DataGridView dgvUserGroup;
        private B_Login b_Login;

        [ImportingConstructor]
        public frm_UserGroupMapping(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            Name = "frm_UserGroupMapping";
            Text = "用户组和用户关系设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            cbxUser = AddField("cbxUser", "用户", new ComboBox());
            cbxGroup = AddField("cbxGroup", "用户组", new ComboBox());
            AddButton("btnAdd", "加入", (s, e) => Map(true));
            AddButton("btnDelete", "移除", (s, e) => Map(false));
            dgvUserGroup = AddGrid("dgvUserGroup");
            cbxUser.SelectedIndexChanged += (s, e) => BindUserGroups();
            Load += (s, e) =>
            {
                b_Login = new B_Login(dicConfig);
                BindCombo(cbxGroup, b_Login.GetUserGroupNotSa(), "UserGroupNo", "UserGroupName");
                BindCombo(cbxUser, b_Login.GetUserNotSa(), "UserName", "UserName");
            };
        }

        private void BindUserGroups()
        {
            if (b_Login != null && cbxUser.SelectedValue != null)
                dgvUserGroup.DataSource = b_Login.GetUserGroupByUserName(cbxUser.SelectedValue.ToString());
        }

        private void Map(bool add)
        {
            if (cbxUser.SelectedValue == null || cbxGroup.SelectedValue == null) return;
            string user = cbxUser.SelectedValue.ToString(), group = cbxGroup.SelectedValue.ToString();
            bool ok = add ? b_Login.AddUserGroupMapping(user, group) : b_Login.DeleteGroupMapping(user, group);
            if (!ok) MessageBox.Show(GetWordByCode("W0172", "保存失败"));
            BindUserGroups();
        }
    }
}
