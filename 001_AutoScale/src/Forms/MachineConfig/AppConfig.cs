/*
 * Machine configuration (MI0517): hosts the PLC page (SubView.xml) and the other-options page on
 * the program's appSettings. When a page was saved, the edited settings are written back to the
 * program's .config file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;

namespace AutoScale.Forms.MachineConfig
{
    public class AppConfig : Form
    {
        Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        ConfigModel ConfigModel = new ConfigModel();
        TabControl tabControl1 = new TabControl() { Dock = DockStyle.Fill };

        public AppConfig()
        {
            Text = "机台配置";
            ClientSize = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
                dicConfig[key] = ConfigurationManager.AppSettings[key];
            Controls.Add(tabControl1);
            AddPage("PLC", new PLCConfig(dicConfig, ConfigModel));
            AddPage("其他", new OtherConfig(dicConfig, ConfigModel));
        }

        private void AddPage(string text, Form page)
        {
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            page.FormClosed += Page_FormClosed;
            TabPage tab = new TabPage(text);
            tab.Controls.Add(page);
            tabControl1.TabPages.Add(tab);
            page.Show();
        }

        private void Page_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (ConfigModel.IsSave)
                {
                    Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    foreach (KeyValuePair<string, string> kv in dicConfig)
                    {
                        if (config.AppSettings.Settings[kv.Key] != null) config.AppSettings.Settings[kv.Key].Value = kv.Value;
                    }
                    config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            Close();
        }
    }
}
