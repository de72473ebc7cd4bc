/*
 * Shows feeding-motor parameters for the main scale and, when configured, a secondary scale, each
 * tab holding a UCFeedingScale that works through one shared controller session. Load picks the
 * CommType and opens a ZJSession or OpcuaSession on the Num 100 server entry. It then builds the
 * scale controls, each with the server entry for its own scale number and a scale id string. Tab
 * changes and connect reports refresh only the selected tab's control, and closing the form
 * disposes the config and session.
 */
using Common;
using ComponentParts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoScale.Forms.Share;
using System.ComponentModel.Composition;
using AutoScale.SystemConfig;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// Exported to MEF like the factory form, under its own "name" metadata value.
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0518")]
    public class frm_FeedingParameterSetting : frmTemp
    {
        /// <summary>
        /// The one session for this form; both scale controls get it, although each gets a
        /// different server entry.
        /// </summary>
        protected IOpcuaSession OpcuaSession;

        private OpcuaConfig OPCConfig { get; set; }

        private ZJConfig ZJConfig { get; set; }

        /// <summary>
        /// Reassigned during Load: it first holds the Num 100 entry used to open the session, and
        /// ends up holding the main scale's Num 1 entry.
        /// </summary>
        protected Server OpcServer { get; set; }

        protected IOpcuaGroup OpcGroup { get; set; }
        /// <summary>
        /// Copies all appSettings entries into dicConfig when the form is built without MEF; a key
        /// already present makes Add throw, which is shown.
        /// </summary>
        public frm_FeedingParameterSetting()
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
        /// MEF constructor; the imported configuration dictionary later decides the protocol and
        /// whether the secondary scale tab exists.
        /// </summary>
        [ImportingConstructor]
        public frm_FeedingParameterSetting([Import("SystemConfig")] Dictionary<string, string> dicConfig,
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
        /// Defaults to 0 when CommType is missing or unparsable, because int.TryParse writes 0 on
        /// failure.
        /// </summary>
        private int CommType = 0;
        private void frm_FeedingParameterSetting_Load(object sender, EventArgs e)
        {
            try
            {
                setForm();

                if (dicConfig != null && dicConfig.ContainsKey("CommType"))
                {
                    int.TryParse(dicConfig["CommType"], out CommType);
                }
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == 100).FirstOrDefault();//基础参数

                // CommType 0 uses ZJConfig and ZJSession, otherwise OpcuaConfig and OpcuaSession;
                // the connect handler is attached before Create so it sees the first connect
                // report.
                if (OpcServer.CommType == 0)
                {
                    ZJConfig = new ZJConfig( OpcServer);
                    OpcuaSession = new ZJSession(ZJConfig, OpcServer);
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OPCConfig = new OpcuaConfig(OpcServer);
                    OpcuaSession = new OpcuaSession(OPCConfig, OpcServer, "FeedingMotorParameter");

                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;

                    OpcuaSession.Create();

                }

                // Only the length of ScaleType matters here: one character, e.g. "A", removes the
                // secondary tab, while two or more, e.g. "AB", build its control. If the key is
                // missing the tab stays with an empty panel, so refreshing it does nothing.
                if (dicConfig != null && dicConfig.Count > 0 && dicConfig.ContainsKey("ScaleType")
                    && dicConfig["ScaleType"] != null)
                {
                    if (dicConfig["ScaleType"].ToCharArray().Count() < 2)
                        tabDeputyScale.Parent = null;
                    else
                    {
                        // Overwrites OpcServer with the Num 2 entry just for this control; the
                        // session is still the one opened on Num 100.
                        OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == 2).FirstOrDefault();
                        UCFeedingScale ucDeputyFeedingScale = new UCFeedingScale(OpcuaSession, OpcServer, dicConfig, dicLanguages, "2");
                        ucDeputyFeedingScale.Dock = DockStyle.Fill;
                        DeputyScalepanel.Controls.Add(ucDeputyFeedingScale);

                    }

                }

                // The main scale control is always built, with the Num 1 entry and scale id "1".
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == 1).FirstOrDefault();
                UCFeedingScale ucHostFeedingScale = new UCFeedingScale(OpcuaSession, OpcServer, dicConfig, dicLanguages, "1");
                ucHostFeedingScale.Dock = DockStyle.Fill;
                HostScalepanel.Controls.Add(ucHostFeedingScale);
                // Applied after both scale controls are in place.
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FormScaleSet);
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 连接上服务器的时候获取界面参数
        /// </summary>
        /// <param name="Status"></param>
        private void OpcuaSession_ConnectComplete(bool Status)
        {

            try
            {
                // Invoke moves the refresh onto the UI thread, since a connect report may come
                // from another thread; only the visible tab is loaded.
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
        /// 获取配置页面参数
        /// </summary>
        /// <param name="name"></param>
        private void GetParameter(string name)
        {
            try
            {
                switch (name)
                {
                    case "tabHostScale":
                        if (HostScalepanel.Controls.Count > 0)
                        {
                            // Load puts at most one control in each panel, used through its UCTemp
                            // base; an empty panel, such as a secondary tab never filled, is
                            // skipped.
                            UCTemp uc = (UCTemp)HostScalepanel.Controls[0];
                            uc.OnRefresh();
                        }
                        break;
                    case "tabDeputyScale":
                        if (DeputyScalepanel.Controls.Count > 0)
                        {
                            UCTemp uc = (UCTemp)DeputyScalepanel.Controls[0];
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
        /// 选项发生变化重新读取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Reads only the newly selected tab, so the other scale is read again when its own
                // tab is opened.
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
        /// 关闭的时候要处置Opc对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_FeedingParameterSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The null checks are needed because only one of ZJConfig and OPCConfig is ever
                // set, and Load may have stopped early.
                if (ZJConfig != null)
                    ZJConfig.Dispose();
                if (OpcuaSession != null)
                    OpcuaSession.Dispose();
                if (OPCConfig != null)
                    OPCConfig.Dispose();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer disposal: components is released only on explicit disposal, before the base
        /// form cleans up.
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabHostScale = new System.Windows.Forms.TabPage();
            this.HostScalepanel = new System.Windows.Forms.Panel();
            this.tabDeputyScale = new System.Windows.Forms.TabPage();
            this.DeputyScalepanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tabHostScale.SuspendLayout();
            this.tabDeputyScale.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabHostScale);
            this.tabControl1.Controls.Add(this.tabDeputyScale);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(532, 609);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabHostScale
            // 
            this.tabHostScale.Controls.Add(this.HostScalepanel);
            this.tabHostScale.Location = new System.Drawing.Point(4, 22);
            this.tabHostScale.Name = "tabHostScale";
            this.tabHostScale.Padding = new System.Windows.Forms.Padding(3);
            this.tabHostScale.Size = new System.Drawing.Size(524, 583);
            this.tabHostScale.TabIndex = 0;
            this.tabHostScale.Text = "主磅";
            this.tabHostScale.UseVisualStyleBackColor = true;
            // 
            // HostScalepanel
            // 
            this.HostScalepanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HostScalepanel.Location = new System.Drawing.Point(3, 3);
            this.HostScalepanel.Name = "HostScalepanel";
            this.HostScalepanel.Size = new System.Drawing.Size(518, 577);
            this.HostScalepanel.TabIndex = 0;
            // 
            // tabDeputyScale
            // 
            this.tabDeputyScale.Controls.Add(this.DeputyScalepanel);
            this.tabDeputyScale.Location = new System.Drawing.Point(4, 22);
            this.tabDeputyScale.Name = "tabDeputyScale";
            this.tabDeputyScale.Padding = new System.Windows.Forms.Padding(3);
            this.tabDeputyScale.Size = new System.Drawing.Size(524, 608);
            this.tabDeputyScale.TabIndex = 1;
            this.tabDeputyScale.Text = "副磅";
            this.tabDeputyScale.UseVisualStyleBackColor = true;
            // 
            // DeputyScalepanel
            // 
            this.DeputyScalepanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeputyScalepanel.Location = new System.Drawing.Point(3, 3);
            this.DeputyScalepanel.Name = "DeputyScalepanel";
            this.DeputyScalepanel.Size = new System.Drawing.Size(518, 602);
            this.DeputyScalepanel.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(532, 609);
            this.panel1.TabIndex = 3;
            // 
            // frm_FeedingParameterSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 634);
            this.Controls.Add(this.panel1);
            this.Name = "frm_FeedingParameterSetting";
            this.ShowIcon = false;
            this.Text = "喂料马达参数设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_FeedingParameterSetting_FormClosing);
            this.Load += new System.EventHandler(this.frm_FeedingParameterSetting_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabHostScale.ResumeLayout(false);
            this.tabDeputyScale.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabHostScale;
        private System.Windows.Forms.TabPage tabDeputyScale;
        private System.Windows.Forms.Panel HostScalepanel;
        private System.Windows.Forms.Panel DeputyScalepanel;
        private System.Windows.Forms.Panel panel1;
    }
}
