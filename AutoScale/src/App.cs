/*
 * The program's start. Before MainWindow is built it fills GlobalParams: the settings (connstring
 * decrypted) through MenuRole's ConfigSetting, the word tables and form mappings through
 * MultilingualSetting, the menu tree through MenuData; it merges the WPF strings of
 * Xml\Resources.<Language>.xml into the application resources, shows the Loading splash (closed
 * once the login form is up) and then the main window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Markup;
using AutoScale.CommonClass;
using ComponentParts;
using MenuRole.Config;
using MenuRole.Menu;
using MenuRole.MultiLanguage;

namespace AutoScale
{
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            System.Windows.Forms.Application.EnableVisualStyles();
            WindowsFormsHost.EnableWindowsFormsInterop();
            try
            {
                ConfigSetting configSetting = new ConfigSetting();
                GlobalParams.dicConfig = configSetting.GetAppSettings();
                configSetting.ClearLogs(GlobalParams.dicConfig);
                MultilingualSetting multilingual = new MultilingualSetting();
                GlobalParams.dicLanguages = multilingual.GetMultilingual() ?? new Dictionary<string, Hashtable>();
                GlobalParams.dicFormLanguages = (Dictionary<string, Hashtable>)multilingual.Action("");
                GlobalParams.xmlMenuList = (List<MenuParamModel>)new MenuData(GlobalParams.dicConfig).Action("");
                string language = GlobalParams.dicConfig.ContainsKey("Language") ? GlobalParams.dicConfig["Language"] : "";
                string resources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "Resources." + language + ".xml");
                if (File.Exists(resources))
                {
                    using (FileStream stream = File.OpenRead(resources))
                        Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(stream));
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
            GlobalParams.loading = new Loading();
            GlobalParams.loading.Show();
            new MainWindow().Show();
        }
    }
}
