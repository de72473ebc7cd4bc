/*
 * Machine configuration (MI0517): hosts the PLCConfig and OtherConfig pages in two tabs, on the
 * shell's settings and one ConfigModel. PLCConfig saves SubView.xml itself; when a page's Save sets
 * ConfigModel.IsSave, the settings it changed are written into the program's .config appSettings.
 * A page closes itself after saving, and the dialog closes with it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using AutoScale.CommonClass;

namespace AutoScale.Forms.MachineConfig
{
    public class AppConfig : Form
    {
        /// <summary>
        /// 系统配置(页面直接修改)
        /// </summary>
        Dictionary<string, string> dicConfig;
        /// <summary>
        /// 打开时的配置,保存时只写入改变的项
        /// </summary>
        Dictionary<string, string> dicOriginal;
        /// <summary>
        /// 保存的对象
        /// </summary>
        public ConfigModel ConfigModel = new ConfigModel();

        public AppConfig() : this(GlobalParams.dicConfig)
        {
        }

        public AppConfig(Dictionary<string, string> dicConfig)
        {
            this.dicConfig = dicConfig;
            dicOriginal = new Dictionary<string, string>(dicConfig);
            Text = "机台配置";
            Name = "AppConfig";
            StartPosition = FormStartPosition.CenterScreen;
            TabControl tabConfig = new TabControl() { Name = "tabConfig", Dock = DockStyle.Fill };
            Controls.Add(tabConfig);
            AddPage(tabConfig, new PLCConfig(dicConfig, ConfigModel));
            AddPage(tabConfig, new OtherConfig(dicConfig, ConfigModel));
        }

        /// <summary>
        /// 页面放入选项卡
        /// </summary>
        private void AddPage(TabControl tabConfig, Form page)
        {
            TabPage tabPage = new TabPage(page.Text) { Name = "tab" + page.Name };
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            tabPage.Controls.Add(page);
            tabConfig.TabPages.Add(tabPage);
            ClientSize = new System.Drawing.Size(Math.Max(ClientSize.Width, page.Width + 10), Math.Max(ClientSize.Height, page.Height + 30));
            page.FormClosed += Page_FormClosed;
            page.Show();
        }

        /// <summary>
        /// 页面保存后关闭
        /// </summary>
        private void Page_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (ConfigModel.IsSave) SaveAppSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            Close();
        }

        /// <summary>
        /// 改变的配置写入程序的配置文件(appSettings)
        /// </summary>
        private void SaveAppSettings()
        {
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap() { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
            foreach (string key in dicConfig.Keys.Where(k => !dicOriginal.ContainsKey(k) || dicOriginal[k] != dicConfig[k]))
            {
                if (config.AppSettings.Settings[key] == null)
                    config.AppSettings.Settings.Add(key, dicConfig[key]);
                else
                    config.AppSettings.Settings[key].Value = dicConfig[key];
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            ConfigModel.IsSave = false;
            dicOriginal = new Dictionary<string, string>(dicConfig);
        }
    }
}
