/*
 * Fingerprint management (MI051305): lists the fingerprints of the chosen user, opens frm_FingerRegister
 * to enroll a new one (the list refreshes on its EAddUserFinger event) and deletes the selected row.
 */
using ComponentParts;
using MenuRole.BLL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI051305")]
    public class frm_UserFingerManage : frm_template
    {
        private readonly ComboBox cbxUser;
        private readonly DataGridView dgvFinger;
        private B_Login b_Login;

        [ImportingConstructor]
        public frm_UserFingerManage(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            Name = "frm_UserFingerManage";
            Text = "用户指纹管理";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            cbxUser = AddField("cbxUser", "用户", new ComboBox());
            AddButton("btnAdd", "登记指纹", btnAdd_Click);
            AddButton("btnDelete", "删除", btnDelete_Click);
            dgvFinger = AddGrid("dgvFinger");
            cbxUser.SelectedIndexChanged += (s, e) => BindFingers();
            Load += (s, e) =>
            {
                b_Login = new B_Login(dicConfig);
                BindCombo(cbxUser, b_Login.GetUserNotSa(), "UserNo", "UserName");
            };
        }

        private void BindFingers()
        {
            if (b_Login == null || cbxUser.SelectedValue == null) return;
            dgvFinger.DataSource = b_Login.GetUserFingers(cbxUser.SelectedValue.ToString());
            if (dgvFinger.Columns.Contains("FingerTemplate")) dgvFinger.Columns["FingerTemplate"].Visible = false;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (cbxUser.SelectedValue == null) return;
            frm_FingerRegister register = new frm_FingerRegister(dicConfig, dicLanguages, cbxUser.SelectedValue.ToString(), cbxUser.Text);
            register.EAddUserFinger += BindFingers;
            register.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvFinger.CurrentRow == null) return;
            int id = Convert.ToInt32(((DataRowView)dgvFinger.CurrentRow.DataBoundItem)["id"]);
            if (!b_Login.DelUserFinger(id)) MessageBox.Show(GetWordByCode("W0172", "保存失败"));
            BindFingers();
        }
    }
}
