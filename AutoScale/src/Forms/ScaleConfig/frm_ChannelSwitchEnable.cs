/*
 * Hosts the feed-channel enable settings for the main scale and, when the configured scale type
 * allows, the secondary scale. On load it opens one ZJ or OPC UA session on the server entry with
 * Name "1" and Num 100, and hands it to a UCChannelSwitchEnable for each scale, each with its own
 * server entry (Num 1 or Num 2) and scale number. When the session connects, and when a tab is
 * selected, the selected tab's control is refreshed. Closing disposes the config and the
 * shared session.
 */
using AutoScale.Forms.Share;
using AutoScale.SystemConfig;
using Common;
using ComponentParts;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// 送料启停界面
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0519")]
    public partial class frm_ChannelSwitchEnable : frmTemp
    {
        //主磅
        private OpcuaConfig OPCConfig { get; set; }
        /// <summary>
        /// Only one of ZJConfig and OPCConfig is set, following the selected server entry's
        /// CommType.
        /// </summary>
        private ZJConfig ZJConfig { get; set; }
        protected Server OpcServer { get; set; }//服务器
        protected IOpcuaSession OpcuaSession;
        /// <summary>
        /// 组件类型0 ZJ组件，1opcua
        /// </summary>
        int CommType = 0;
        #region 窗口初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public frm_ChannelSwitchEnable()
        {
            // Copies each appSettings entry into dicConfig; a duplicate key or a missing
            // dictionary makes Add throw, and the catch shows the message.
            try
            {
                InitializeComponent();

                string[] allkeys = ConfigurationManager.AppSettings.AllKeys;
                foreach (string key in allkeys)
                {
                    dicConfig.Add(key, ConfigurationManager.AppSettings[key]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// MEF uses this constructor and injects the configuration and language tables that are
        /// passed on to the child controls.
        /// </summary>
        [ImportingConstructor]
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dicConfig"></param>
        /// <param name="dicLanguages"></param>
        /// <param name="dicFormLanguages"></param>
        public frm_ChannelSwitchEnable([Import("SystemConfig")]Dictionary<string, string> dicConfig, [Import("Languages")]Dictionary<string, System.Collections.Hashtable> dicLanguages, [Import("FormLanguages")]Dictionary<string, System.Collections.Hashtable> dicFormLanguages)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 界面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_ChannelSwitchEnable_Load(object sender, EventArgs e)
        {
            try
            {
                if (dicConfig != null && dicConfig.ContainsKey("CommType"))
                {
                    // A missing or non-integer value leaves CommType at 0, which selects the ZJ
                    // branch.
                    int.TryParse(dicConfig["CommType"], out CommType);
                }

                //主磅
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == this.CommType && g.Num == 100).FirstOrDefault();
                if (OpcServer.CommType == 0)
                {
                    // Unlike the OPC UA branch, ZJConfig is built here without the server entry.
                    ZJConfig = new ZJConfig();
                    this.OpcuaSession = new ZJSession(this.ZJConfig, OpcServer);
                    // Subscribing before Create means a completion raised during Create still
                    // reaches the handler.
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OPCConfig = new OpcuaConfig(OpcServer);
                    this.OpcuaSession = new OpcuaSession(this.OPCConfig, OpcServer, "ChannelSwitchEnable");
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }

                //判断当前秤的类型是否需要副磅，判断现场秤型是否带'H'字母.如果不带则只有主磅该界面也只显示主磅
                if (dicConfig != null && dicConfig.Count > 0 && dicConfig.ContainsKey("ScaleType") && dicConfig["ScaleType"] != null)
                {
                    // The code tests only the length: a one-character ScaleType removes the
                    // secondary tab, while any value of two or more characters adds the secondary
                    // control.
                    if (dicConfig["ScaleType"].ToCharArray().Count() < 2)
                    {
                        // Clearing Parent detaches the page from tabControl1, so its tab no longer
                        // shows.
                        tabDeputyScale.Parent = null;
                    }
                    else
                    {
                        // Reassigning OpcServer does not change the session, which keeps the Num
                        // 100 entry it received when it was built.
                        OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == this.CommType && g.Num == 2).FirstOrDefault();
                        // The control shares this form's session and gets the Num 2 server entry
                        // and scale number "2".
                        this.DeputyScalepanel.Controls.Add(new UCChannelSwitchEnable(this.OpcuaSession, OpcServer, dicConfig, dicLanguages, "2") { Dock = DockStyle.Fill });
                    }
                }

                // Runs whether or not the secondary branch ran, so OpcServer always ends as the
                // Num 1 entry.
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == this.CommType && g.Num == 1).FirstOrDefault();
                this.HostScalepanel.Controls.Add(new UCChannelSwitchEnable(this.OpcuaSession, OpcServer, dicConfig, dicLanguages, "1") { Dock = DockStyle.Fill });
            }
            catch (Exception) { throw; }
        }
        private void OpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                // ConnectComplete may fire off the UI thread; Invoke runs the tab lookup and
                // refresh on the form's thread and waits for it.
                this.Invoke(new Action(() =>
                {
                    if (this.tabControl1.SelectedTab != null)
                    {
                        this.GetParameter(this.tabControl1.SelectedTab.Name);
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 获取参数
        /// <summary>
        /// 获取工控机或者PLC系统参数
        /// </summary>
        private void GetParameter(string name)
        {
            try
            {
                // Refreshes the control of the named tab.
                switch (name)
                {
                    case "tabHostScale":
                        if (this.HostScalepanel.Controls.Count > 0)
                        {
                            // The first control in the panel is the UCChannelSwitchEnable added in
                            // Load, cast to UCTemp so OnRefresh can be called.
                            UCTemp uc = (UCTemp)this.HostScalepanel.Controls[0];
                            uc.OnRefresh();
                        }
                        break;
                    case "tabDeputyScale":
                        if (this.DeputyScalepanel.Controls.Count > 0)
                        {
                            ((UCTemp)this.DeputyScalepanel.Controls[0]).OnRefresh();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }
        #endregion
        /// <summary>
        /// 界面切换时读取该界面参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab != null)
            {
                this.GetParameter(this.tabControl1.SelectedTab.Name);
            }

        }
        #region 窗口关闭
        /// <summary>
        /// 关闭窗口解除订阅
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_ChannelSwitchEnable_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Configs are disposed before the session that the child controls share.
                if (ZJConfig != null)
                {
                    ZJConfig.Dispose();
                }
                if (OPCConfig != null)
                {
                    OPCConfig.Dispose();
                }
                if (OpcuaSession != null)
                {
                    OpcuaSession.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
