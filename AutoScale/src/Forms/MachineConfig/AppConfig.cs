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
using System.Xml;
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
            Load += AppConfig_Load;
        }

        /// <summary>
        /// 加载页面(对话框打开后,页面不随模态对话框以外的窗体禁用)
        /// </summary>
        private void AppConfig_Load(object sender, EventArgs e)
        {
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
            ClientSize = new System.Drawing.Size(Math.Max(ClientSize.Width, page.Width + 10), Math.Max(ClientSize.Height, page.Height + 40));
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            tabPage.Controls.Add(page);
            tabConfig.TabPages.Add(tabPage);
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
            string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);
            XmlElement appSettings = (XmlElement)doc.DocumentElement.SelectSingleNode("appSettings");
            foreach (string key in dicConfig.Keys.Where(k => !dicOriginal.ContainsKey(k) || dicOriginal[k] != dicConfig[k]))
            {
                XmlElement add = appSettings.SelectNodes("add").Cast<XmlElement>().FirstOrDefault(x => x.GetAttribute("key") == key);
                if (add == null)
                {
                    add = (XmlElement)appSettings.AppendChild(doc.CreateElement("add"));
                    add.SetAttribute("key", key);
                }
                add.SetAttribute("value", dicConfig[key]);
            }
            doc.Save(configFile);
            ConfigurationManager.RefreshSection("appSettings");
            ConfigModel.IsSave = false;
            dicOriginal = new Dictionary<string, string>(dicConfig);
        }
    }
}
