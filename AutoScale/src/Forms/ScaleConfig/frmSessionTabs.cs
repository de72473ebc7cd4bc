/*
 * Shared frame of the parameter dialogs MI0503, MI0514 and MI0515: on load it opens one ZJ or OPC UA session on the Name "1", Num 100 server entry
 * (as frm_FeedingParameterSetting does), lets the dialog add its tab pages, and refreshes the
 * selected page when the session connects and when the page changes. Closing disposes the session.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AutoScale.Forms.Share;
using AutoScale.SystemConfig;
using Common;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.ScaleConfig
{
    public class frmSessionTabs : frmTemp
    {
        protected IOpcuaSession OpcuaSession;
        private IOpcuaConfig OpcConfig;
        protected TabControl tabControl1 = new TabControl() { Name = "tabControl1", Dock = DockStyle.Fill };
        private int CommType = 0;

        public frmSessionTabs()
        {
            ClientSize = new System.Drawing.Size(560, 420);
            Controls.Add(tabControl1);
            tabControl1.BringToFront();
            tabControl1.SelectedIndexChanged += (s, e) => RefreshTab();
            Load += frmSessionTabs_Load;
            FormClosing += (s, e) =>
            {
                if (OpcConfig != null) OpcConfig.Dispose();
                if (OpcuaSession != null) OpcuaSession.Dispose();
            };
        }

        /// <summary>
        /// 按编号取服务(Name "1")
        /// </summary>
        protected Server GetServer(int num)
        {
            return OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == CommType && g.Num == num).FirstOrDefault();
        }

        /// <summary>
        /// 是否有副磅(ScaleType两个字符以上)
        /// </summary>
        protected bool HasDeputyScale
        {
            get { return dicConfig.ContainsKey("ScaleType") && dicConfig["ScaleType"] != null && dicConfig["ScaleType"].Length >= 2; }
        }

        private void frmSessionTabs_Load(object sender, EventArgs e)
        {
            try
            {
                setForm();
                if (dicConfig.ContainsKey("CommType")) int.TryParse(dicConfig["CommType"], out CommType);
                Server server = GetServer(100);
                if (server.CommType == 0)
                {
                    OpcConfig = new ZJConfig(server);
                    OpcuaSession = new ZJSession(OpcConfig, server);
                }
                else
                {
                    OpcuaConfig config = new OpcuaConfig(server);
                    OpcConfig = config;
                    OpcuaSession = new OpcuaSession(config, server, Name);
                }
                OpcuaSession.ConnectComplete += s => BeginInvoke(new Action(RefreshTab));
                OpcuaSession.Create();
                AddTabs();
                FontSizeChange(this);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FormScaleSet);
            }
        }

        /// <summary>
        /// 添加界面页
        /// </summary>
        protected virtual void AddTabs()
        {
        }

        protected void AddTab(string name, string text, Control control)
        {
            TabPage page = new TabPage(text) { Name = name };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabControl1.TabPages.Add(page);
        }

        private void RefreshTab()
        {
            if (tabControl1.SelectedTab != null && tabControl1.SelectedTab.Controls.Count > 0 && tabControl1.SelectedTab.Controls[0] is UCTemp)
                ((UCTemp)tabControl1.SelectedTab.Controls[0]).OnRefresh();
        }
    }
}
