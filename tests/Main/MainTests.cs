using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AutoScale.ComposeParts;
using AutoScale.Forms.MachineConfig;
using AutoScale.Forms.ScaleConfig;
using AutoScale.SystemConfig;
using ComponentParts;
using ControllerLib.Business.Component;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Xunit;

namespace Tests.Main
{
    [CollectionDefinition("Main", DisableParallelization = true)]
    public class MainCollection { }

    /// <summary>
    /// 001's WinForms dialogs on the shipped OPCUADeviceService.xml / SubView.xml, through the ZJ
    /// board stand-in (CommType 0). An empty configuration keeps FrmTemp4 from reading the database.
    /// </summary>
    [Collection("Main")]
    public class ParameterDialogTests
    {
        static readonly Dictionary<string, string> cfg = new Dictionary<string, string>();
        static readonly Dictionary<string, Hashtable> langs = new Dictionary<string, Hashtable>();

        internal static void Pump(Func<bool> done, string what = "")
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 30000) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.True(done(), what);
        }

        internal static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, all);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(name);
        }

        internal static void Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Posts to the message loop of the thread that made it (pumped by Pump), as the program's
        /// WinForms context posts the ZJ completions to its UI thread. Mono's own context posts to the
        /// first thread that used WinForms, another test's thread here.
        /// </summary>
        class UiContext : SynchronizationContext
        {
            readonly Control marshal = new Control();
            public UiContext() { marshal.CreateControl(); }
            public override void Post(SendOrPostCallback d, object state) => marshal.BeginInvoke(d, state);
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Opens the dialog, enters value in the first row of the panel's grid, saves through the
        /// panel and reads the PLC node back on the dialog's own session until it holds expected.
        /// </summary>
        static void SavesToThePlc<TPanel>(Form form, object value, object expected, Action<object> save = null, int row = 0) where TPanel : Control
        {
            OnUiThread(form, () =>
            {
                object panel = null;
                Pump(() => (panel = typeof(TPanel) == form.GetType() ? form : All(form).OfType<TPanel>().FirstOrDefault()) != null, "panel");
                DataGridView dgv = Get<DataGridView>(panel, "dgv");
                Pump(() => dgv.Rows.Count > 0, "rows");
                dgv.Rows[row].Cells["IOValue"].Value = value;
                if (save != null) save(panel); else Call(panel, "SaveSystemParameter");
                Item node = Get<IOpcuaGroup>(panel, "OpcGroup").Items[row];
                IOpcuaGroup check = Get<IOpcuaSession>(form, "OpcuaSession").CreateGroup(new List<Item> { node }, "Check");
                object read = null;
                check.AsyncReadComplete += (values, handle) => read = values.Single().Value;
                Pump(() =>
                {
                    check.AsyncRead(new[] { new Item { NodeId = node.NodeId, ClientHandle = node.ClientHandle } }, 0);
                    return Equals(expected, read);
                }, "read");
            });
        }

        /// <summary>
        /// Shows the dialog and runs body with the ZJ group completions on this thread.
        /// </summary>
        static void OnUiThread(Form form, Action body)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            form.Show();
            try { body(); }
            finally
            {
                form.Close();
                SynchronizationContext.SetSynchronizationContext(context);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
        }

        [Fact]
        public void FactoryParametersMI0504()
        {
            SavesToThePlc<UCFactoryDevices>(new frm_FactoryParameterSetting(cfg, langs, langs), true, true);
        }

        [Fact]
        public void BlowDownParametersMI0511()
        {
            SavesToThePlc<frm_BlowDownParameterSetting>(new frm_BlowDownParameterSetting(cfg, langs, langs), true, true,
                f => Call(f, "SaveSystemParameter", "tabBlowDown"));
        }

        [Fact]
        public void FeedingParametersMI0518ScaleByDecimalDigit()
        {
            SavesToThePlc<UCFeedingScale>(new frm_FeedingParameterSetting(cfg, langs, langs), "12.3", (short)123);
        }

        [Fact]
        public void ChannelSwitchEnableMI0519()
        {
            SavesToThePlc<UCChannelSwitchEnable>(new frm_ChannelSwitchEnable(cfg, langs, langs), true, true, p => Call(p, "Save"));
        }

        [Fact]
        public void DeviceParametersMI0503()
        {
            SavesToThePlc<UCDeviceOther>(new frm_DeviceParameterSetting(cfg, langs, langs, new DictionaryEx<string, Hashtable>()), "4.5", (short)45);
        }

        [Fact]
        public void DeviceParametersMI0503TwoDigitsWriteTheValueEntered()
        {
            SavesToThePlc<UCDeviceOther>(new frm_DeviceParameterSetting(cfg, langs, langs, new DictionaryEx<string, Hashtable>()), "0.29", 29, row: 1);
        }

        [Fact]
        public void DeviceParametersMI0503ResetWritesTheDefaultsFile()
        {
            // the program's full settings give the panel its D_AppConfig
            Tests.Db.Catalog.Fresh();
            SavesToThePlc<UCDeviceOther>(new frm_DeviceParameterSetting(Tests.Forms.FormsTestBase.Settings(), langs, langs, new DictionaryEx<string, Hashtable>()), "4.5", (short)100,
                p => Call(p, "btnReSet_Click", p, EventArgs.Empty));
        }

        [Fact]
        public void DeviceParametersMI0503ManualScaleTabSavesItsSettings()
        {
            string file = Common.XMLHelper.ConfigFile;
            Common.XMLHelper.ConfigFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Config.xml");
            var events = new DictionaryEx<string, Hashtable>();
            Form form = new frm_DeviceParameterSetting(cfg, langs, langs, events);
            try
            {
                OnUiThread(form, () =>
                {
                    UCManualScaleConfig panel = null;
                    Pump(() => (panel = All(form).OfType<UCManualScaleConfig>().FirstOrDefault()) != null, "panel");
                    TextBox[] boxes = new[] { "tbZeroUpperlimit", "tbZeroLowerlimit", "tbZeroStableTimes", "tbWeightStableTimes" }.Select(n => Get<TextBox>(panel, n)).ToArray();
                    boxes[0].Text = "0.5"; boxes[1].Text = " "; boxes[2].Text = "3"; boxes[3].Text = "4";
                    Get<CheckBox>(panel, "ManualTareCheckBox").Checked = true;
                    Assert.Single(Tests.MenuRole.Dialogs.Run(() => Call(panel, "tsmiSave_Click", panel, EventArgs.Empty)));
                    Assert.False(File.Exists(Common.XMLHelper.ConfigFile));
                    Assert.False(events.ContainsKey("RefreshManualScaleConfig"));

                    boxes[1].Text = "-0.5";
                    Tests.MenuRole.Dialogs.Run(() => Call(panel, "tsmiSave_Click", panel, EventArgs.Empty));
                    Assert.True(events.ContainsKey("RefreshManualScaleConfig"));
                    var reread = new UCManualScaleConfig(cfg, langs, events);
                    Assert.Equal(new[] { "0.5", "-0.5", "3", "4" }, new[] { "tbZeroUpperlimit", "tbZeroLowerlimit", "tbZeroStableTimes", "tbWeightStableTimes" }.Select(n => Get<TextBox>(reread, n).Text));
                    Assert.True(Get<CheckBox>(reread, "ManualTareCheckBox").Checked);
                });
            }
            finally
            {
                Common.XMLHelper.ConfigFile = file;
            }
        }

        [Fact]
        public void ScrewParametersMI0515()
        {
            SavesToThePlc<UCScrewScale>(new frm_ScrewParameterSetting(cfg, langs, langs), "7.5", (short)75);
        }

        [Fact]
        public void CheckScaleMI0514ShowsEachScalesWeight()
        {
            // the program's settings with two scales (a main and a deputy powder scale)
            Tests.Db.Catalog.Fresh();
            Dictionary<string, string> settings = Tests.Forms.FormsTestBase.Settings();
            settings["ScaleType"] = "PP";
            var form = new frmCheckScale(settings);
            OnUiThread(form, () =>
            {
                // the PLC holds the check weights of scales 1 and 2 (nodes 231 and 331, two decimals)
                IOpcuaGroup plc = Get<IOpcuaSession>(form, "OpcuaSession").CreateGroup(new List<Item>(), "PLC");
                bool written = false;
                plc.AsyncWriteComplete += (values, handle) => written = values.All(v => v.ResultID);
                plc.AsyncWrite(new[] { new Item { NodeId = "231", ClientHandle = 1, Value = 1234 }, new Item { NodeId = "331", ClientHandle = 2, Value = 5678 } }, 0);
                Pump(() => written, "write");
                TabControl tabs = Get<TabControl>(form, "tabControl1");
                foreach (var scale in new[] { Tuple.Create(0, 12.34), Tuple.Create(1, 56.78) })
                {
                    tabs.SelectedIndex = scale.Item1;
                    var panel = (UCTemp)tabs.SelectedTab.Controls[0];
                    DataGridView dgv = Get<DataGridView>(panel, "dgv");
                    Pump(() =>
                    {
                        panel.OnRefresh();
                        return dgv.Rows.Count == 1 && Equals(scale.Item2, dgv.Rows[0].Cells["Value"].Value);
                    }, "scale " + (scale.Item1 + 1));
                }
            });
        }
    }

    [Collection("Main")]
    public class MachineConfigTests
    {
        [Fact]
        public void OtherConfigSavesIntoTheSettingsAndKeepsTheThirdCheckField()
        {
            var cfg = new Dictionary<string, string> { { "AutoCheckScaleParam", "Y-50,60-0.2" }, { "LEDboard", "N" } };
            var model = new ConfigModel();
            var form = new OtherConfig(cfg, model);
            form.Show();
            ParameterDialogTests.Get<TextBox>(form, "txtAutoCheckScaleSet").Text = "55";
            ParameterDialogTests.Get<CheckBox>(form, "cbLEDboard").Checked = true;
            ParameterDialogTests.Call(form, "btnSave_Click", null, EventArgs.Empty);
            Assert.Equal("Y-55,60-0.2", cfg["AutoCheckScaleParam"]);
            Assert.Equal("Y", cfg["LEDboard"]);
            Assert.True(model.IsSave);
        }

        [Fact]
        public void PLCConfigSavesTheDevicesOfSubView()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SubView.xml");
            string original = File.ReadAllText(path);
            try
            {
                var form = new PLCConfig(new Dictionary<string, string> { { "MachineID", "3" } }, new ConfigModel());
                form.Show();
                ParameterDialogTests.Get<TextBox>(form, "txtMixerIP").Text = "127.0.0.2";
                ParameterDialogTests.Call(form, "btnSave_Click", null, EventArgs.Empty);
                var doc = new XmlDocument();
                doc.Load(path);
                Assert.Equal("3", ((XmlElement)doc.SelectSingleNode("//Device[@DeviceNo='1']")).GetAttribute("StationNo"));
                Assert.Equal("127.0.0.2", ((XmlElement)doc.SelectSingleNode("//Device[@DeviceNo='2']")).GetAttribute("RemoteIP"));
            }
            finally { File.WriteAllText(path, original); }
        }
    }

    /// <summary>
    /// 001's machine configuration (MI0517) hosting both pages: what they save is read back by a new dialog
    /// on the settings reloaded from the program's .config.
    /// </summary>
    [Collection("Main")]
    public class AppConfigTests
    {
        /// <summary>
        /// Selects the page's tab, as a user does (the page loads when first shown), and returns the page.
        /// </summary>
        static Form Page(AppConfig form, int index)
        {
            TabControl tab = (TabControl)form.Controls[0];
            tab.SelectedIndex = index;
            Application.DoEvents();
            return (Form)tab.TabPages[index].Controls[0];
        }

        /// <summary>
        /// The appSettings saved in the program's .config file.
        /// </summary>
        static Dictionary<string, string> Saved()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var settings = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings;
            return settings.AllKeys.ToDictionary(k => k, k => settings[k].Value);
        }

        [Fact]
        public void AppConfigSavesAPlcIpAndAStationOptionAndReadsThemBack()
        {
            string subView = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SubView.xml");
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            string subViewText = File.ReadAllText(subView), configText = File.ReadAllText(config);
            try
            {
                // the settings as the shell loads them (connstring decrypted)
                var cfg = new global::MenuRole.Config.ConfigSetting().GetAppSettings();
                cfg["MachineID"] = "1";
                cfg["LEDboard"] = "N";
                var form = new AppConfig(cfg);
                form.Show();
                ParameterDialogTests.Get<TextBox>(Page(form, 0), "txtHostIP").Text = "127.0.0.3";
                ParameterDialogTests.Call(Page(form, 0), "btnSave_Click", null, EventArgs.Empty);
                Assert.True(form.IsDisposed || !form.Visible, "closed");

                form = new AppConfig(cfg);
                form.Show();
                ParameterDialogTests.Get<CheckBox>(Page(form, 1), "cbLEDboard").Checked = true;
                ParameterDialogTests.Call(Page(form, 1), "btnSave_Click", null, EventArgs.Empty);

                form = new AppConfig(Saved());
                form.Show();
                Assert.Equal("127.0.0.3", ParameterDialogTests.Get<TextBox>(Page(form, 0), "txtHostIP").Text);
                Assert.True(ParameterDialogTests.Get<CheckBox>(Page(form, 1), "cbLEDboard").Checked, "LEDboard");
                form.Close();
                // only what the pages changed is written: connstring stays encrypted
                Assert.Equal(ConfigurationManager.AppSettings["connstring"], Saved()["connstring"]);
            }
            finally
            {
                File.WriteAllText(subView, subViewText);
                File.WriteAllText(config, configText);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
    }

    [Collection("Main")]
    public class ShellTests
    {
        [Fact]
        public void OPCServersLoadsTheServersMqttAndRedisFiles()
        {
            Server line = OPCServers.opcServices.Single(s => s.Num == 100 && s.CommType == 0);
            Assert.Equal("101", line.Groups.Single(g => g.Name == "FactoryParameter").Items[0].NodeId);
            Assert.Equal(1, OPCServers.opcServices.Single(s => s.Num == 1 && s.CommType == 0).Groups.Single(g => g.Name == "FeedingMotorParameter").Items[0].DecimalDigit);
            Assert.Equal("127.0.0.1", MQTTSetting.IP);
            Assert.Equal(1883, MQTTSetting.port);
            Assert.Equal("Scale_1", OPCServers.RedisServices[0].Groups[0].Items[0].Key);
        }

        [Fact]
        public void AddInFormPartsFindsAPartByMenuNumber()
        {
            var parts = new AddInFormParts(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("AutoScale.exe", 1) },
                new Dictionary<string, string>(), new Dictionary<string, Hashtable>(), new Dictionary<string, Hashtable>(), new Dictionary<string, string>(),
                new List<MenuParamModel>(), null, new DictionaryEx<string, Hashtable>(), null);
            Assert.Contains(parts.ext_FormPartLists, p => Equals(p.Metadata["name"], "MI0519"));
        }

        [Fact]
        public void AddInClassPartsFindsTheLoginAndDbSizePartsInAssembliesOfFormRows()
        {
            // MI9901/MI9902 and MI9904 have no menu row: the menu names their assemblies for its forms (type 1)
            var parts = new AddInClassParts(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("MenuRole.exe", 1), new KeyValuePair<string, int>("SystemSettings.exe", 1) },
                new Dictionary<string, string>(), new Dictionary<string, Hashtable>(), new Dictionary<string, Hashtable>(), new Dictionary<string, string>(),
                new List<MenuParamModel>(), null, new DictionaryEx<string, Hashtable>());
            Assert.Contains(parts.ext_ConfigPartLists, p => Equals(p.Metadata["name"], "MI9904"));
            Assert.Contains(parts.ext_ConfigPartLists, p => p.Metadata["name"] is string[] && ((string[])p.Metadata["name"]).Contains("MI9902"));
        }
    }
}
