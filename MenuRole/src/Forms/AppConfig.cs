/*
 * System settings (MI0517): the rows of t_SYS_AppConfig in a grid; edited values are saved back.
 */
using ComponentParts;
using MenuRole.DBHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0517")]
    public class AppConfig : frm_template
    {
        private const string selectSql = "select id,GroupCode,ConfigItem,ConfigValue,ConfigTitle,SerialNumber,LanguageWordCode from t_SYS_AppConfig";
        private readonly DataGridView dgvConfig;
        private DB db;

        [ImportingConstructor]
        public AppConfig(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages)
        {
            Name = "AppConfig";
            Text = "系統配置设置";
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicLoginUser = dicLoginUser;
            AddButton("btnSave", "保存", (s, e) =>
            {
                db.SaveDgvChg(selectSql, (DataTable)dgvConfig.DataSource, dgvConfig);
                MessageBox.Show(GetWordByCode("W0140", "保存成功"));
            });
            dgvConfig = AddGrid("dgvConfig");
            dgvConfig.ReadOnly = false;
            Load += (s, e) =>
            {
                db = new DB(dicConfig["connstring"], dicConfig["DBIP"]);
                dgvConfig.DataSource = db.ExecuteDataTable(selectSql);
                foreach (DataGridViewColumn c in dgvConfig.Columns) c.ReadOnly = c.Name != "ConfigValue";
            };
        }
    }
}
