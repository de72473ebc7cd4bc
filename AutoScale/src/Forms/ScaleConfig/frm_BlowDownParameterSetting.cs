/*
 * Loads the discharge-mode switch group from the controller, shows it as a checkbox grid and
 * writes edited values back. On load it picks the server entry with Name "1", the configured
 * CommType and Num 100, then opens a ZJ or OPC UA session on it. When the connection completes,
 * the "BlowDownParameter" group is created and LoadData binds copies of its items to the grid
 * before starting an asynchronous read that refreshes them. Saving copies the checkbox states into
 * the group's items by ClientHandle and writes the whole group; the write callback reloads and
 * rereads, so the grid then shows what the controller holds.
 */
using AutoScale.Forms.Share;
using AutoScale.SystemConfig;
using Common;
using ComponentParts;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// 排料参数设置界面
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0511")]
    public partial class frm_BlowDownParameterSetting : frmTemp
    {
        //主磅
        private OpcuaConfig OPCConfig { get; set; }
        /// <summary>
        /// Only one of ZJConfig and OPCConfig is set, depending on the selected server entry's
        /// CommType.
        /// </summary>
        private ZJConfig ZJConfig { get; set; }
        protected Server OpcServer { get; set; }//服务器
        protected IOpcuaSession OpcuaSession;

        /// <summary>
        /// Created in OpcuaSession_ConnectComplete and shared by LoadData, SaveSystemParameter and
        /// both async callbacks, so none of them can run before the session connects.
        /// </summary>
        protected IOpcuaGroup OpcGroup { get; set; }
        /// <summary>
        /// 公共IO列表
        /// </summary>
        private List<Item> listIOConfig = new List<Item>();
        /// <summary>
        /// 组件类型0 ZJ组件，1opcua
        /// </summary>
        int CommType = 0;
        #region 窗体初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public frm_BlowDownParameterSetting()
        {
            try
            {
                InitializeComponent();

                // Copies every appSettings entry into dicConfig, so dicConfig must already exist
                // and the keys must be new to it, or Add throws and the catch shows the message.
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
        /// MEF uses this constructor: the configuration and language tables come from the container
        /// instead of appSettings, and only this path calls SetFormSize.
        /// </summary>
        [ImportingConstructor]
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dicConfig"></param>
        /// <param name="dicLanguages"></param>
        /// <param name="dicFormLanguages"></param>
        public frm_BlowDownParameterSetting([Import("SystemConfig")]Dictionary<string, string> dicConfig, [Import("Languages")]Dictionary<string, System.Collections.Hashtable> dicLanguages, [Import("FormLanguages")]Dictionary<string, System.Collections.Hashtable> dicFormLanguages)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.SetFormSize();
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
        private void frm_BlowDownParameterSetting_Load(object sender, EventArgs e)
        {
            try
            {
                this.setForm(); 

                // If the key is missing or not an integer, CommType stays 0 (TryParse writes 0 on
                // failure), which selects the ZJ branch below.
                if (dicConfig != null && dicConfig.ContainsKey("CommType"))
                {
                    int.TryParse(dicConfig["CommType"], out CommType);
                }

                //主磅
                OpcServer = OPCServers.opcServices.Where(g => g.Name == "1" && g.CommType == this.CommType && g.Num == 100).FirstOrDefault();
                // Because the query filters on this.CommType, the entry's own CommType equals the
                // configured value, so this branch follows the setting.
                if (OpcServer.CommType == 0)
                {
                    ZJConfig = new ZJConfig(OpcServer);
                    this.OpcuaSession = new ZJSession(this.ZJConfig, OpcServer);
                    // The handler is attached before Create, so a completion raised during Create
                    // still reaches it.
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
                else
                {
                    OPCConfig = new OpcuaConfig(OpcServer);
                    // "BlowDownParameter" is passed to the session here; the ZJ branch passes no
                    // name.
                    this.OpcuaSession = new OpcuaSession(this.OPCConfig, OpcServer, "BlowDownParameter");
                    OpcuaSession.ConnectComplete += OpcuaSession_ConnectComplete;
                    OpcuaSession.Create();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }

        private void OpcuaSession_ConnectComplete(bool Status)
        {
            try
            {
                if (OpcServer != null)
                {
                    //系统参数
                    var g = OpcServer.Groups.Where(n => n.Name == "BlowDownParameter").FirstOrDefault();
                    if (g != null && g.Items != null)
                    {
                        // Both async handlers are attached before LoadData, whose AsyncRead must
                        // report back through OpcGroup_AsyncReadComplete.
                        OpcGroup = this.OpcuaSession.CreateGroup(g);
                        OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                        OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                        this.LoadData("BlowDownParameter");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 加载界面数据
        /// </summary>
        /// <param name="GroupName"></param>
        private void LoadData(string GroupName)
        {
            try
            {
                switch (GroupName)
                {
                    case "BlowDownParameter":
                        // Items are copied rather than bound directly, so the grid edits its own
                        // objects, and SaveSystemParameter later reads values from the grid rows,
                        // not from these copies.
                        if (this.OpcGroup.Items == null)
                        {
                            return;
                        }
                        this.listIOConfig.Clear();
                        foreach (var item in OpcGroup.Items)
                        {
                            Item model = new Item();
                            model.Path = item.Path;
                            model.NodeId = item.NodeId;
                            model.LanguageCode = item.LanguageCode;
                            model.Name = item.Name;
                            model.SamplingInterval = item.SamplingInterval;
                            model.ServerHandle = item.ServerHandle;
                            model.Type = item.Type;
                            model.Byte = item.Byte;
                            model.ClientHandle = item.ClientHandle;
                            model.DecimalDigit = item.DecimalDigit;
                            model.Description = LanguageTips(item.LanguageCode, item.Description);
                            // A null value shows as unchecked; any other value must be a boxed
                            // bool, otherwise the cast throws, the catch logs it and the list
                            // stays partly filled.
                            model.Value = item.Value != null ? (bool)(item.Value) : false;
                            this.listIOConfig.Add(model);
                        }
                        // The first binding shows the cached item values at once; the read started
                        // below replaces them with values from the controller.
                        this.SetDgvDataSource(listIOConfig, GroupName);

                        List<Item> listConfigs = OpcGroup.Items;
                        OpcGroup.AsyncRead(listConfigs.ToArray(), 0);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }
        #endregion
        #region opc通讯
        /// <summary>
        /// 接收异步读取的值
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // All-or-nothing: if even one item has ResultID false, the whole batch is dropped
                // and the grid keeps its old values. For example, with 6 items and 1 failed read,
                // nothing is updated.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    foreach (var item in listIOConfig)
                    {
                        // Rows are matched to read results by ClientHandle; the first match wins,
                        // and a row with no match keeps its earlier value.
                        foreach (var read in ItemValues)
                        {
                            if (item.ClientHandle == read.ClientHandle)
                            {
                                item.Value = read.Value;
                                break;
                            }
                        }
                    }
                    // The callback may arrive off the UI thread; SetDgvDataSource marshals the
                    // rebinding itself.
                    this.SetDgvDataSource(listIOConfig, "BlowDownParameter");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }
        #endregion
        #region 界面赋值
        /// <summary>
        /// Its signature matches SetDgvDataSource so that method can invoke itself on the grid's
        /// thread.
        /// </summary>
        private delegate void dgvDelegate(List<Item> listConfig, string groupName);

        /// <summary>
        /// 向界面datagridview中加入集合
        /// </summary>
        /// <param name="listConfig"></param>
        private void SetDgvDataSource(List<Item> listConfig, string groupName)
        {
            try
            {
                // An empty list leaves the grid as it was instead of clearing it.
                if (listConfig.Count > 0)
                {
                    switch (groupName)
                    {
                        case "BlowDownParameter":
                            if (dgv.InvokeRequired)
                            {
                                // Invoke reruns this method on the UI thread, where InvokeRequired
                                // is false, and waits for it to finish.
                                dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                            }
                            else
                            {
                                // With column generation off, only the designer columns show:
                                // Description, the checkbox Value and the hidden ClientHandle used
                                // when saving.
                                dgv.AutoGenerateColumns = false;
                                dgv.DataSource = listConfig.ToArray();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region 参数存储
        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                // The selected tab's name picks the group to save; only "tabBlowDown" is handled,
                // and Validate first commits edits pending in the focused control.
                this.SaveSystemParameter(tabControl1.SelectedTab.Name);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="groupName"></param>
        private void SaveSystemParameter(string groupName)
        {
            try
            {
                switch (groupName)
                {
                    case "tabBlowDown":
                        // Commits a checkbox the user is still editing, so its row cell holds the
                        // new value before it is read.
                        this.dgv.EndEdit();
                        // The edited values go into the group's own items, which are what
                        // AsyncWrite sends, not into listIOConfig.
                        List<Item> OpcListConfigs = OpcGroup.Items;
                        foreach (DataGridViewRow row in this.dgv.Rows)
                        {
                            foreach (var opc in OpcListConfigs)
                            {
                                // The hidden ClientHandle column links each row to its item; the
                                // cell must hold a boxed int for this cast.
                                if (opc.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                                {
                                    // Bound cells hold bools, so ToString gives "True" or "False",
                                    // which bool.Parse accepts.
                                    opc.Value = bool.Parse(row.Cells["IOValue"].Value.ToString());
                                }
                            }
                        }
                        if (OpcListConfigs.Count > 0)
                        {
                            // Every item in the group is written, changed or not.
                            OpcGroup.AsyncWrite(OpcListConfigs.ToArray(), 0);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 收到写完成回调
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Runs after every write whatever its results: it rebuilds the list and issues a
                // new read, so the grid ends up showing the controller's values.
                LoadData("BlowDownParameter");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }
        #endregion

        /// <summary>
        /// 关闭窗口解除订阅
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_BlowDownParameterSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Configs are disposed before the session; only the one created in Load is
                // non-null.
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
    }
}
