/*
 * Hosts up to three tabs of factory parameters for a weighing line, each filled with a user
 * control that reads and writes values through a controller session. On load, the CommType setting
 * picks the server entries and whether each session is a ZJSession or an OpcuaSession. One session
 * serves the devices and high/low mixer tabs, and a second serves the internal mixer tab. Config
 * switches decide whether the two mixer tabs are built or removed. When a session connects or the
 * user changes tab, the selected tab's control is told to refresh, and closing the form disposes
 * every config and session.
 */
using Common;
using ComponentParts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoScale.Forms.Share;
using System.ComponentModel.Composition;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using AutoScale.SystemConfig;


namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// MEF exports the form as IFormManageCompose, tagged with a "name" metadata value, so a host
    /// can pick it out of the composed set.
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0504")]
    public class frm_FactoryParameterSetting : frmTemp
    {

        /// <summary>
        /// Session opened on the Num 100 server entry; the devices control and the high/low mixer
        /// control both share it.
        /// </summary>
        protected IOpcuaSession OpcuaSession;
        /// <summary>
        /// Separate session opened on the Num 10 server entry, used only by the internal mixer
        /// control.
        /// </summary>
        protected IOpcuaSession OpcuaSession_Mixer;

        private OpcuaConfig OPCConfig { get; set; }

        private ZJConfig ZJConfig { get; set; }

        protected Server OpcServer { get; set; }

        /// <summary>
        /// Typed as the interface so it can hold either a ZJConfig or an OpcuaConfig, depending on
        /// the mixer server's CommType.
        /// </summary>
        private IOpcuaConfig MixerOpcuaConfig { get; set; }

        protected Server MixerOpcServer { get; set; }
        /// <summary>
        /// Used outside MEF composition: copies every appSettings key and value into dicConfig, and
        /// a key already present makes Add throw, which is shown in a message box.
        /// </summary>
        public frm_FactoryParameterSetting()
        {
            try
            {
                InitializeComponent();
                foreach (var k in System.Configuration.ConfigurationManager.AppSettings.AllKeys)
                {
                    dicConfig.Add(k, System.Configuration.ConfigurationManager.AppSettings[k]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// MEF calls this constructor and supplies the three dictionaries by contract name; the
        /// configuration dictionary drives all tab and protocol choices in Load.
        /// </summary>
        [ImportingConstructor]
        public frm_FactoryParameterSetting([Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            try
            {


                InitializeComponent();

                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                //组态宽度及字号设置
                SetFormSize();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FormScaleSet);
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// Stays 0 when the setting is missing or not a number, since int.TryParse writes 0 on
        /// failure; e.g. "abc" gives 0.
        /// </summary>
        private int CommType = 0;
        private void frm_FactoryParameterSetting_Load(object sender, EventArgs e)
        {
            try
            {
                //界面语言设置
                setForm();

                if (dicConfig != null && dicConfig.ContainsKey("CommType"))
                {
                    int.TryParse(dicConfig["CommType"], out CommType);
                }

                // Takes the first server entry with name "1", the current CommType and Num 100.
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == 100).FirstOrDefault();//基础参数

                // CommType 0 builds a ZJSession and any other value builds an OpcuaSession; the
                // connect handler is attached before Create so a connect report raised by creation
                // reaches it.
                if (OpcServer.CommType == 0)
                {
                    ZJConfig = new ZJConfig();
                    OpcuaSession = new ZJSession(ZJConfig, OpcServer);
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OPCConfig = new OpcuaConfig(OpcServer);
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, "FactoryParameter");
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();

                }

                // Same selection as above but with Num 10, giving the mixer its own server entry
                // and session.
                MixerOpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == 10).FirstOrDefault();

                if (MixerOpcServer.CommType == 0)
                {
                    MixerOpcuaConfig = new ZJConfig(MixerOpcServer);
                    OpcuaSession_Mixer = new ZJSession(MixerOpcuaConfig, MixerOpcServer);
                    OpcuaSession_Mixer.ConnectComplete += OpcuaSession_Mixer_ConnectComplete;
                    OpcuaSession_Mixer.Create();
                }
                else
                {
                    MixerOpcuaConfig = new OpcuaConfig(MixerOpcServer);
                    OpcuaSession_Mixer = new OpcuaSession(MixerOpcuaConfig, MixerOpcServer, "MixerParameter");
                    OpcuaSession_Mixer.ConnectComplete += OpcuaSession_Mixer_ConnectComplete;
                    OpcuaSession_Mixer.Create();

                }
                // Only the exact value "Y" builds the mixer control; anything else detaches
                // tabMixer from the tab control, so it can never be selected and GetParameter
                // never sees its name.
                if (dicConfig != null && dicConfig.ContainsKey("UseAutomaticControl")
                    && dicConfig["UseAutomaticControl"] != null
                    && dicConfig["UseAutomaticControl"] == "Y")
                {
                    UCFactoryMixer ucFactoryMixer = new UCFactoryMixer(OpcuaSession_Mixer, MixerOpcServer, dicConfig, dicLanguages);
                    ucFactoryMixer.Dock = DockStyle.Fill;
                    Mixerpanel.Controls.Add(ucFactoryMixer);
                }
                else
                {
                    tabMixer.Parent = null;
                }


                // The setting is split on '-' and only the first part is checked: "Y-3" builds the
                // high/low mixer control, while "N-3" removes the tab. If the key is absent the
                // tab stays but its panel is empty, so refreshing it does nothing.
                if (dicConfig != null && dicConfig.ContainsKey("HighLowMixerConfig"))
                {
                    string[] arr = dicConfig["HighLowMixerConfig"].ToString().Split('-');
                    if (arr.Count() > 0 && arr[0] != "Y")
                        tabHLMixer.Parent = null;
                    else
                    {
                        // Uses the shared Num 100 session, not the mixer session.
                        UCFactoryHLMixer ucFactoryHLMixer = new UCFactoryHLMixer(OpcuaSession, OpcServer, dicConfig, dicLanguages);
                        ucFactoryHLMixer.Dock = DockStyle.Fill;
                        HLMixerpanel.Controls.Add(ucFactoryHLMixer);
                    }
                }
                // The devices tab is always built, whatever the settings say.
                UCFactoryDevices ucFactoryPLC = new UCFactoryDevices(OpcuaSession, OpcServer, dicConfig, dicLanguages);
                ucFactoryPLC.Dock = DockStyle.Fill;
                Factorypanel.Controls.Add(ucFactoryPLC);
                // Runs last, once all user controls have been added.
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FormScaleSet);
                MessageBox.Show(ex.Message);
            }

        }

       
        /// <summary>
        /// A connect report may arrive off the UI thread, so Invoke moves the refresh onto it
        /// before any control is touched; only the tab now shown is refreshed, and the others load
        /// when selected.
        /// </summary>
        private void OpcuaSession_ConnectComplete(bool Status)
        {

            try
            {
                this.Invoke(new Action(() =>
                {
                    if (tabControl1.SelectedTab != null)
                    {
                        GetParameter(tabControl1.SelectedTab.Name);
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Either session connecting refreshes the selected tab, whichever session that tab's
        /// control actually uses.
        /// </summary>
        private void OpcuaSession_Mixer_ConnectComplete(bool Status)
        {
            this.Invoke(new Action(() =>
            {
                if (tabControl1.SelectedTab != null)
                {
                    GetParameter(tabControl1.SelectedTab.Name);
                }
            }));
        }


        /// <summary>
        /// Maps a tab name to its panel and refreshes the single control Load put there. The Count
        /// &gt; 0 checks turn a tab whose control was never added into a no-op, and an unknown name
        /// does nothing.
        /// </summary>
        private void GetParameter(string name)
        {
            try
            {
                switch (name)
                {
                    case "tabFactory":
                        if (Factorypanel.Controls.Count > 0)
                        {
                            // Each panel holds at most one control, handled through the UCTemp
                            // base; a failed cast is logged, not shown.
                            UCTemp uc = (UCTemp)Factorypanel.Controls[0];
                            uc.OnRefresh();
                        }
                        break;
                    case "tabMixer":
                        if (Mixerpanel.Controls.Count > 0)
                        {
                            UCTemp uc = (UCTemp)Mixerpanel.Controls[0];
                            uc.OnRefresh();
                        }
                        break;
                    case "tabHLMixer":
                        if (HLMixerpanel.Controls.Count > 0)
                        {
                            UCTemp uc = (UCTemp)HLMixerpanel.Controls[0];
                            uc.OnRefresh();
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FormScaleSet);
            }


        }

        /// <summary>
        /// Selecting a tab reloads its values from the controller, so a page shows current data
        /// each time it is opened.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.Invoke(new Action(() =>
                {
                    if (tabControl1.SelectedTab != null)
                    {
                        GetParameter(tabControl1.SelectedTab.Name);
                    }
                }));
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the configs first and then the sessions; each is null-checked because only one
        /// of ZJConfig and OPCConfig is set, and Load may have stopped part way.
        /// </summary>
        private void frm_FactoryParameterSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (ZJConfig != null)
                    ZJConfig.Dispose();
                if (OPCConfig != null)
                    OPCConfig.Dispose();
                if (MixerOpcuaConfig != null)
                    MixerOpcuaConfig.Dispose();
                if (OpcuaSession != null)
                    OpcuaSession.Dispose();
                if (OpcuaSession_Mixer != null)
                    OpcuaSession_Mixer.Dispose();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer pattern: components is released only on explicit disposal, then the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabMixer = new System.Windows.Forms.TabPage();
            this.Mixerpanel = new System.Windows.Forms.Panel();
            this.tabFactory = new System.Windows.Forms.TabPage();
            this.Factorypanel = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabHLMixer = new System.Windows.Forms.TabPage();
            this.HLMixerpanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabMixer.SuspendLayout();
            this.tabFactory.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabHLMixer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMixer
            // 
            this.tabMixer.Controls.Add(this.Mixerpanel);
            this.tabMixer.Location = new System.Drawing.Point(4, 22);
            this.tabMixer.Name = "tabMixer";
            this.tabMixer.Padding = new System.Windows.Forms.Padding(3);
            this.tabMixer.Size = new System.Drawing.Size(531, 321);
            this.tabMixer.TabIndex = 4;
            this.tabMixer.Text = "密炼机配置";
            this.tabMixer.UseVisualStyleBackColor = true;
            // 
            // Mixerpanel
            // 
            this.Mixerpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Mixerpanel.Location = new System.Drawing.Point(3, 3);
            this.Mixerpanel.Name = "Mixerpanel";
            this.Mixerpanel.Size = new System.Drawing.Size(525, 315);
            this.Mixerpanel.TabIndex = 0;
            // 
            // tabFactory
            // 
            this.tabFactory.Controls.Add(this.Factorypanel);
            this.tabFactory.Location = new System.Drawing.Point(4, 22);
            this.tabFactory.Name = "tabFactory";
            this.tabFactory.Padding = new System.Windows.Forms.Padding(3);
            this.tabFactory.Size = new System.Drawing.Size(531, 321);
            this.tabFactory.TabIndex = 0;
            this.tabFactory.Text = "设备出厂配置";
            this.tabFactory.UseVisualStyleBackColor = true;
            // 
            // Factorypanel
            // 
            this.Factorypanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Factorypanel.Location = new System.Drawing.Point(3, 3);
            this.Factorypanel.Name = "Factorypanel";
            this.Factorypanel.Size = new System.Drawing.Size(525, 315);
            this.Factorypanel.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFactory);
            this.tabControl1.Controls.Add(this.tabMixer);
            this.tabControl1.Controls.Add(this.tabHLMixer);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 347);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabHLMixer
            // 
            this.tabHLMixer.Controls.Add(this.HLMixerpanel);
            this.tabHLMixer.Location = new System.Drawing.Point(4, 22);
            this.tabHLMixer.Name = "tabHLMixer";
            this.tabHLMixer.Size = new System.Drawing.Size(531, 321);
            this.tabHLMixer.TabIndex = 5;
            this.tabHLMixer.Text = "混合机配置";
            this.tabHLMixer.UseVisualStyleBackColor = true;
            // 
            // HLMixerpanel
            // 
            this.HLMixerpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HLMixerpanel.Location = new System.Drawing.Point(0, 0);
            this.HLMixerpanel.Name = "HLMixerpanel";
            this.HLMixerpanel.Size = new System.Drawing.Size(531, 321);
            this.HLMixerpanel.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(539, 347);
            this.panel1.TabIndex = 4;
            // 
            // frm_FactoryParameterSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 372);
            this.Controls.Add(this.panel1);
            this.Name = "frm_FactoryParameterSetting";
            this.ShowIcon = false;
            this.Text = "出厂参数设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_FactoryParameterSetting_FormClosing);
            this.Load += new System.EventHandler(this.frm_FactoryParameterSetting_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.tabMixer.ResumeLayout(false);
            this.tabFactory.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabHLMixer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabPage tabMixer;
        private System.Windows.Forms.TabPage tabFactory;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabHLMixer;
        private System.Windows.Forms.Panel Factorypanel;
        private System.Windows.Forms.Panel Mixerpanel;
        private System.Windows.Forms.Panel HLMixerpanel;
        private System.Windows.Forms.Panel panel1;
    }
}
