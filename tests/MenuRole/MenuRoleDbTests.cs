using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ComponentParts;
using MenuRole.BLL;
using MenuRole.Class;
using MenuRole.Config;
using MenuRole.Forms;
using SystemSettings;
using SystemSettings.BLL;
using Xunit;

namespace Tests.MenuRole
{
    [Collection("Db")]
    public class MenuRoleDbTests
    {
        readonly Dictionary<string, string> cfg = new ConfigSetting().GetAppSettings();
        readonly Dictionary<string, Hashtable> langs = new Dictionary<string, Hashtable>();
        readonly Dictionary<string, string> user = new Dictionary<string, string> { { "UserName", "level-1" }, { "UserNo", "level-1" } };

        /// <summary>The settings as 014 reads them and a new catalog (db/AMMWS.sql seeds the groups and users).</summary>
        public MenuRoleDbTests()
        {
            Tests.Db.Catalog.Fresh();
        }

        List<string> ResetRoles()
        {
            var form = new frm_RoleInit(cfg, user, langs);
            form.Show();
            var messages = Dialogs.Run(() => Dialogs.Call(form, "btnReset_Click", null, EventArgs.Empty));
            form.Close();
            return messages;
        }

        static IEnumerable<MenuParamModel> Flatten(IEnumerable<MenuParamModel> menus) =>
            menus.SelectMany(m => new[] { m }.Concat(Flatten(m.menuParamModels ?? new List<MenuParamModel>())));

        [Fact]
        public void LoginGivesThePermittedMenuAndRefusesAWrongPassword()
        {
            var login = new Dictionary<string, string>();
            List<MenuParamModel> menus = null;
            var form = new frm_LoginComboBox(cfg, langs, login, args => menus = (List<MenuParamModel>)args[1]);
            Assert.False(form.Login("level-3", "4321"));
            Assert.Null(menus);
            Assert.True(form.Login("level-3", "1234"));
            Assert.Equal("level-3", login["UserName"]);
            var numbers = Flatten(menus).Select(m => m.MenuNo).ToList();
            Assert.Contains("MI0501", numbers);
            Assert.DoesNotContain("MI051301", numbers);
            Assert.Contains("MI0501", form.FrmAutoList);
        }

        [Fact]
        public void UserIsAddedEditedGivenANewPasswordAndDeleted()
        {
            var form = new frm_User(cfg, langs, user, null);
            form.Show();
            var login = new B_Login(cfg);
            Action<string, string> field = (name, text) => Dialogs.Get<Control>(form, name).Text = text;
            field("txtUserName", "op1"); field("txtPassword", "1111"); field("txtCardNo", "C1");
            Assert.Equal(new[] { "保存成功" }, Dialogs.Run(() => Dialogs.Call(form, "Save", true)).Select(m => m.Split('|').First(t => t != "")));
            Assert.Equal(1, login.ChkLogin("op1", "1111", false, false).ResultVal);

            field("txtUserName", "level-2"); field("txtPassword", ""); field("txtNickName", "Shift 2"); field("txtCardNo", "");
            Assert.Contains(Dialogs.Run(() => Dialogs.Call(form, "Save", false)), m => m.Contains("保存成功"));
            Assert.Contains(login.GetAllUser().Rows.Cast<DataRow>(), r => r["UserName"].ToString() == "level-2" && r["UserNickName"].ToString() == "Shift 2");

            field("txtUserName", "op1"); field("txtPassword", "2222");
            Dialogs.Run(() => Dialogs.Call(form, "btnResetPwd_Click", null, EventArgs.Empty));
            Assert.Equal(1, login.ChkLogin("op1", "2222", false, false).ResultVal);

            Dialogs.Run(() => Dialogs.Call(form, "btnDelete_Click", null, EventArgs.Empty));
            form.Close();
            Assert.False(login.CheckUserNameIfExists("op1"));
        }

        [Fact]
        public void NewGroupStartsWithTheDefaultMenuAndTakesAUser()
        {
            var groups = new frm_UserGroup(cfg, langs, user, null);
            groups.Show();
            Dialogs.Get<Control>(groups, "txtGroupNo").Text = "packer";
            Dialogs.Get<Control>(groups, "txtGroupName").Text = "Packer";
            Dialogs.Run(() => Dialogs.Call(groups, "Save", true));
            groups.Close();

            var mapping = new frm_UserGroupMapping(cfg, langs, user);
            mapping.Show();
            Dialogs.Get<ComboBox>(mapping, "cbxUser").SelectedValue = "level-3";
            Dialogs.Get<ComboBox>(mapping, "cbxGroup").SelectedValue = "packer";
            Dialogs.Call(mapping, "Map", true);
            mapping.Close();

            Assert.Contains(new B_Login(cfg).GetUserGroupByUserName("level-3").Rows.Cast<DataRow>(), r => r["UserGroupNo"].ToString() == "packer");
            Assert.Contains(new B_Menu(cfg).GetAuthMenu("packer").Rows.Cast<DataRow>(), r => r["AuthNo"].ToString() == "MI0106");
        }

        [Fact]
        public void PasswordChangeNeedsTheOldPassword()
        {
            var form = new frm_UserChangePassword(cfg, langs, user);
            Assert.False(form.ChangePassword("9999", "4321"));
            Assert.True(form.ChangePassword("1234", "4321"));
            Assert.Equal(1, new B_Login(cfg).ChkLogin("level-1", "4321", false, false).ResultVal);
        }

        [Fact]
        public void GroupPermissionTickedInTheTreeIsSavedAndReadBack()
        {
            var form = new frm_GroupAuthUser(cfg, langs, user);
            form.Show();
            Dialogs.Get<ComboBox>(form, "cbRoles").SelectedValue = "level-3";
            var tree = Dialogs.Get<TreeView>(form, "atMenu");
            tree.Nodes.Find("MI0508", true).Single().Checked = true;
            form.Close();
            var rows = new B_Menu(cfg).GetAuthMenu("level-3").Rows.Cast<DataRow>();
            Assert.Contains(rows, r => r["AuthNo"].ToString() == "MI0508" && r["ParentAuthNo"].ToString() == "MI05");
        }

        [Fact]
        public void RoleResetRestoresTheSeededGroupsAndUsers()
        {
            var login = new B_Login(cfg);
            Func<bool> listed = () => login.GetUser().Rows.Cast<DataRow>().Any(r => r["UserName"].ToString() == "level-2");
            Assert.True(login.DeleteGroup("level-2"));
            Assert.False(listed());
            Assert.Contains(ResetRoles(), m => m.Contains("恢复出厂设置成功"));
            Assert.True(listed());
        }

        [Fact]
        public void AppConfigSavesAChangedValue()
        {
            var db = new global::MenuRole.DBHelper.DB(cfg["connstring"], cfg["DBIP"]);
            db.ExecuteNonQuery("insert into t_SYS_AppConfig(GroupCode,ConfigItem,ConfigValue,ConfigTitle,SerialNumber) values('System','LEDboard','N','LED',1),('System','MESExist','N','MES',2)");
            var form = new AppConfig(cfg, user, langs);
            form.Show();
            var grid = Dialogs.Get<DataGridView>(form, "dgvConfig");
            grid.Rows[0].Cells["ConfigValue"].Value = "Y";
            grid.CurrentCell = grid.Rows[1].Cells["ConfigValue"];   // the user leaves the edited row
            var save = form.Controls.Find("btnSave", true).Single();
            var messages = Dialogs.Run(() => ((Button)save).PerformClick());
            form.Close();
            Assert.Contains(messages, m => m.Contains("保存成功"));
            Assert.Equal("Y", db.ExecuteScalar("select ConfigValue from t_SYS_AppConfig where ConfigItem='LEDboard'"));
        }

        [Fact]
        public void LogOutGivesTheDefaultGroupsMenu()
        {
            List<MenuParamModel> menus = null;
            new LogOutParts(cfg, user, args => menus = (List<MenuParamModel>)args[1]).Action("");
            Assert.Equal("", user["UserName"]);
            var numbers = Flatten(menus).Select(m => m.MenuNo).ToList();
            Assert.Contains("MI0106", numbers);
            Assert.DoesNotContain("MI0501", numbers);
        }

        [Fact]
        public void SystemSettingsWindowShowsOnlyThePermittedMenus()
        {
            var main = new Form1();
            Dialogs.Run(main.Show, login => ((frm_LoginComboBox)login).Login("level-2", "1234"));
            var items = Dialogs.Get<MenuStrip>(main, "menuStrip1").Items.Cast<ToolStripItem>();
            Assert.Equal("MI0508=False,MI0509=True", string.Join(",", items.Select(i => i.Tag + "=" + i.Available)));
            main.Close();
        }

        /// <summary>009's data maintenance as MI0508/MI0509 join it: SystemSettings' DB on the code's connection string, no catalog chosen yet.</summary>
        static void UseSystemSettingsDb(Dictionary<string, string> cfg)
        {
            SystemSettings.Common.Veltevex.ConnString = cfg["connstring"];
            SystemSettings.Common.Veltevex.DBIP = "127.0.0.1";
            SystemSettings.dbHelper.DB.DBIP = null;
            SystemSettings.dbHelper.DB.DBName = null;
        }

        [Fact]
        public void DbSizeWatchComposedWithOnlyItsSettingsReadsTheCatalogSize()
        {
            SystemSettings.Common.Veltevex.ConnString = SystemSettings.Common.Veltevex.DBIP = null;
            SystemSettings.dbHelper.DB.DBIP = SystemSettings.dbHelper.DB.DBName = null;
            // MI9904 as the 001 shell composes it after login (StartDataClear), no 009 form opened before
            var parts = new AutoScale.ComposeParts.AddInClassParts(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("SystemSettings.exe", 1) },
                cfg, langs, langs, user, new List<MenuParamModel>(), null, new DictionaryEx<string, Hashtable>());
            Assert.NotNull(parts.ext_ConfigPartLists.Single(p => Equals(p.Metadata["name"], "MI9904")).Value);
            Assert.Contains(new B_DBDataClear().getAMMWSSize().Rows.Cast<DataRow>(), r => r["name"].ToString() == "AMMWS");
        }

        [Fact]
        public void WaitingBoxHandsTheJobsFailureToItsCaller()
        {
            var ex = Assert.Throws<InvalidOperationException>(() => new frmWaitingBox((o, a) => { throw new InvalidOperationException("job failed"); }));
            Assert.Equal("job failed", ex.Message);
        }

        [Fact]
        public void DataClearingBacksUpThenDeletesOnlyRowsOlderThanTheKeptMonths()
        {
            UseSystemSettingsDb(cfg);
            var db = new dbHelper.DB(Tests.Db.Catalog.Fresh());
            db.ExecuteNonQuery(@"insert into AWS_V5.dbo.t_MFG_WorkOrder (WorkOrderNo, CreateTime) values ('OLD', '2000-01-01 08:00:00'), ('NEW', getdate())
                insert into AWS_V5.dbo.t_MFG_WeighingRecord (WorkOrderNo, WeighingValue) values ('OLD', 1), ('NEW', 2)
                insert into AWS_V5.dbo.t_SYS_AlarmLog (AlarmTime) values ('2000-01-01'), (dateadd(month, -2, getdate()))");
            const string backups = @"D:\Program Files\DataAndDebugBackup";
            var before = System.IO.Directory.Exists(backups) ? System.IO.Directory.GetFiles(backups, "AWS_V5_*.BAK") : new string[0];
            var form = new DBDataClear(cfg, user, langs);
            form.Show();
            var grid = Dialogs.Get<DataGridView>(form, "dgvClearDataBase");
            var aws = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["DBName"].Value.ToString() == "AWS_V5");
            Assert.Contains("\\", aws.Cells["DBFileName"].Value.ToString());
            aws.Cells["chkChoose"].Value = true;
            Dialogs.Get<ComboBox>(form, "cmbClearDate").SelectedValue = "03";
            var messages = Dialogs.Run(() => Dialogs.Call(form, "btnClear_Click", null, EventArgs.Empty));
            form.Close();
            Assert.Contains(messages, m => m.Contains("执行成功"));
            var made = System.IO.Directory.GetFiles(backups, "AWS_V5_*.BAK").Except(before).Single();
            System.IO.File.Delete(made);
            Func<string, string> left = table => string.Join(",", db.ExecuteDataTable("select WorkOrderNo from AWS_V5.dbo." + table).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            Assert.Equal("NEW", left("t_MFG_WorkOrder"));
            Assert.Equal("NEW", left("t_MFG_WeighingRecord"));
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("select count(*) from AWS_V5.dbo.t_SYS_AlarmLog")));
        }

        [Fact]
        public void BackupThenRestoreUnderANewNameGivesACatalogWithTheRows()
        {
            UseSystemSettingsDb(cfg);
            string cs = Tests.Db.Catalog.Fresh();
            new dbHelper.DB(cs).ExecuteNonQuery("insert into t_SYS_AlarmLog (AlarmCode) values ('BACKED-UP')");
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bak" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            var form = new PCDataBackRestore(cfg, user, langs);
            form.Show();
            var list = Dialogs.Get<CheckedListBox>(form, "clbDataBase");
            list.SetItemChecked(list.Items.IndexOf("AMMWS"), true);
            Dialogs.Get<TextBox>(form, "txtBackupPath").Text = folder + System.IO.Path.DirectorySeparatorChar;
            Assert.Contains(Dialogs.Run(() => Dialogs.Call(form, "btnBackup_Click", null, EventArgs.Empty)), m => m.Contains("备份成功"));
            new dbHelper.DB(cs).ExecuteNonQuery("insert into t_SYS_AlarmLog (AlarmCode) values ('LATER')");
            Dialogs.Get<TextBox>(form, "txtBakFile").Text = System.IO.Directory.GetFiles(folder, "AMMWS_*.BAK").Single();
            Dialogs.Get<TextBox>(form, "txtRestoreDB").Text = "AMMWS_Copy";
            Dialogs.Get<TextBox>(form, "txtRestorePath").Text = folder + System.IO.Path.DirectorySeparatorChar;
            Assert.Contains(Dialogs.Run(() => Dialogs.Call(form, "btnRestore_Click", null, EventArgs.Empty)), m => m.Contains("还原成功"));
            form.Close();
            Assert.Contains(new B_PCDataBackRestore().GetSysDataBase().Rows.Cast<DataRow>(), r => r["DBName"].ToString() == "AMMWS_Copy");
            var copy = new dbHelper.DB(cs.Replace("Initial Catalog=AMMWS", "Initial Catalog=AMMWS_Copy"));
            Assert.Equal(new[] { "BACKED-UP" }, copy.ExecuteDataTable("select AlarmCode from t_SYS_AlarmLog").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void AutoBackupSettingsSavedTwiceStayOneRowAndReopenWithTheLastValues()
        {
            UseSystemSettingsDb(cfg);
            Tests.Db.Catalog.Fresh();
            var form = new PCDataBackRestore(cfg, user, langs);
            form.Show();
            Dialogs.Get<TextBox>(form, "txtBackupPath").Text = @"D:\Bak1\";
            Assert.Contains(Dialogs.Run(() => Dialogs.Call(form, "btnSaveConfig_Click", null, EventArgs.Empty)), m => m.Contains("保存成功"));
            Dialogs.Get<TextBox>(form, "txtBackupPath").Text = @"D:\Bak2\";
            Assert.Contains(Dialogs.Run(() => Dialogs.Call(form, "btnSaveConfig_Click", null, EventArgs.Empty)), m => m.Contains("保存成功"));
            form.Close();
            Assert.Equal(1, new B_PCDataBackRestore().GetDBBackupConfig().Rows.Count);
            var reopened = new PCDataBackRestore(cfg, user, langs);
            reopened.Show();
            Assert.Equal(@"D:\Bak2\", Dialogs.Get<TextBox>(reopened, "txtBackupPath").Text);
            reopened.Close();
        }
    }
}
