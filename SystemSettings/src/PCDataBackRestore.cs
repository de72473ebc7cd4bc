/*
 * Single-PC data backup and restore (MI0508): backs up the ticked databases to a folder, restores a
 * backup file into a database, and keeps the automatic-backup settings (t_SYS_DBBackupConfig) through
 * B_PCDataBackRestore.
 */
using ComponentParts;
using SystemSettings.BLL;
using SystemSettings.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace SystemSettings
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0508")]
    public class PCDataBackRestore : FrmTemp
    {
        private readonly B_PCDataBackRestore bll = new B_PCDataBackRestore();
        private readonly CheckedListBox clbDataBase = new CheckedListBox { Name = "clbDataBase", Dock = DockStyle.Fill };
        private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3 };
        private readonly TextBox txtBackupPath = new TextBox { Name = "txtBackupPath", Width = 260 };
        private readonly TextBox txtBakFile = new TextBox { Name = "txtBakFile", Width = 260 };
        private readonly TextBox txtRestoreDB = new TextBox { Name = "txtRestoreDB", Width = 260 };
        private readonly TextBox txtRestorePath = new TextBox { Name = "txtRestorePath", Width = 260 };
        private readonly CheckBox chkAutoBackup = new CheckBox { Name = "chkAutoBackup", Text = "自动备份" };
        private readonly TextBox txtBackupTime = new TextBox { Name = "txtBackupTime", Width = 260, Text = "02:00:00" };
        private readonly NumericUpDown numDeleteFileWeeks = new NumericUpDown { Name = "numDeleteFileWeeks", Value = 4 };
        private int configId;

        public PCDataBackRestore()
        {
        }

        [ImportingConstructor]
        public PCDataBackRestore(
            [Import("SystemConfig")] Dictionary<string, string> systemConfig,
            [Import("LoginUser")] Dictionary<string, string> loginUser,
            [Import("Languages")] Dictionary<string, Hashtable> languages)
        {
            Name = "PCDataBackRestore";
            Text = "单机数据备份还原";
            _systemConfig = systemConfig;
            _loginUser = loginUser;
            _languageDic = languages;
            Controls.Add(clbDataBase);
            Controls.Add(fields);
            // docked from the last child on: the base form's tool strip on top, then the fields, the list fills the rest
            Controls.SetChildIndex(clbDataBase, 0);
            Controls.SetChildIndex(fields, 1);
            AddRow("lblBackupPath", "备份目录", txtBackupPath, "btnBackup", "备份", btnBackup_Click);
            AddRow("lblBakFile", "备份文件", txtBakFile, null, null, null);
            AddRow("lblRestoreDB", "还原数据库", txtRestoreDB, null, null, null);
            AddRow("lblRestorePath", "数据文件目录", txtRestorePath, "btnRestore", "还原", btnRestore_Click);
            AddRow("lblAutoBackup", "", chkAutoBackup, null, null, null);
            AddRow("lblBackupTime", "备份时间", txtBackupTime, null, null, null);
            AddRow("lblDeleteFileWeeks", "保留周数", numDeleteFileWeeks, "btnSaveConfig", "保存设置", btnSaveConfig_Click);
            Width = 620;
            Height = 480;
            Load += PCDataBackRestore_Load;
            SetFormSize();
        }

        private void AddRow(string labelName, string caption, Control ctl, string buttonName, string buttonText, EventHandler click)
        {
            fields.Controls.Add(new Label { Name = labelName, Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(ctl);
            Button btn = new Button { Name = buttonName ?? "", Text = buttonText ?? "", Visible = click != null, AutoSize = true };
            if (click != null) btn.Click += click;
            fields.Controls.Add(btn);
        }

        private void PCDataBackRestore_Load(object sender, EventArgs e)
        {
            try
            {
                fromInitialize();
                foreach (DataRow row in bll.GetSysDataBase().Rows) clbDataBase.Items.Add(row["DBName"].ToString());
                if (!bll.isExistDBBackupConfig()) bll.CreateDBConfigTable();
                DataTable config = bll.GetDBBackupConfig();
                if (config.Rows.Count > 0)
                {
                    DataRow row = config.Rows[0];
                    configId = Convert.ToInt32(row["id"]);
                    chkAutoBackup.Checked = Convert.ToBoolean(row["AutoBackup"]);
                    txtBackupTime.Text = row["BackupTime"].ToString();
                    txtBackupPath.Text = row["BackupPath"].ToString();
                    numDeleteFileWeeks.Value = Convert.ToDecimal(row["DeleteFileWeeks"]);
                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.System);
                MessageBox.Show(ex.Message);
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            ArrayList names = new ArrayList(), done = new ArrayList();
            foreach (object item in clbDataBase.CheckedItems) names.Add(item.ToString());
            if (names.Count == 0 || txtBackupPath.Text.Trim() == "") return;
            bool ok = bll.DataBaseBackup(names, txtBackupPath.Text.Trim(), DateTime.Now, ref done);
            MessageBox.Show(ok ? "备份成功" : "备份失败");
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (txtBakFile.Text.Trim() == "" || txtRestoreDB.Text.Trim() == "") return;
            bool ok = bll.DataBaseRestore(txtBakFile.Text.Trim(), txtRestoreDB.Text.Trim(), txtRestorePath.Text.Trim());
            MessageBox.Show(ok ? "还原成功" : "还原失败");
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            DBAutoBackupConfigModel model = new DBAutoBackupConfigModel
            {
                id = configId,
                AutoBackup = chkAutoBackup.Checked,
                ScaleType = "",
                BackupTime = txtBackupTime.Text.Trim(),
                BackupPath = txtBackupPath.Text.Trim(),
                NetworkRootPath = "",
                NetworkSubPath = "",
                NetworkUserName = "",
                NetworkPwd = "",
                DeleteFileWeeks = (int)numDeleteFileWeeks.Value
            };
            int result = configId > 0 ? bll.UptDBBackupConfig(model) : bll.AddDBBackupConfig(model);
            if (result > 0 && configId == 0) configId = Convert.ToInt32(bll.GetDBBackupConfig().Rows[0]["id"]);
            MessageBox.Show(result > 0 ? "保存成功" : "保存失败");
        }
    }
}
