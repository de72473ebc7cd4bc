/*
 * Shows the controller's on/off mixer options from the "FactoryParameter" OPC UA group as check
 * boxes in a grid, and writes edited values back. The constructor creates the group, hooks its
 * read and write callbacks, and fills the grid from copies of the group's items. It then sends a
 * read, and the read callback copies the returned values into those copies and rebinds the grid.
 * Saving copies the grid's check states into the group's own items and writes the whole group; the
 * write callback reads again, so the grid ends up showing what the controller returned.
 */
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.ScaleConfig
{
    public partial class UCFactoryMixer : UCTemp
    {
        /// <summary>
        /// Only the parameterised constructor sets this, so a panel built with the parameterless
        /// one never gets a group, and every later read or save throws and is only logged.
        /// </summary>
        private IOpcuaSession OpcuaSession;
        protected Server OpcServer { get; set; }
        protected IOpcuaGroup OpcGroup { get; set; }
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        protected Dictionary<string, System.Collections.Hashtable> dicLanguages = new Dictionary<string, System.Collections.Hashtable>();

        /// <summary>
        /// These are display copies bound to the grid. They are kept apart from OpcGroup.Items, so
        /// ticking a box changes nothing on the controller until the panel is saved.
        /// </summary>
        private List<Item> listIOConfig = new List<Item>();

        /// <summary>
        /// Lets SetDgvDataSource call itself again on the grid's UI thread.
        /// </summary>
        private delegate void dgvDelegate(List<Item> listConfig);

        public UCFactoryMixer()
        {
            InitializeComponent();
        }

        public UCFactoryMixer(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, System.Collections.Hashtable> dicLanguages)
        {
            InitializeComponent();
            this.OpcuaSession = OpcuaSession;
            this.OpcServer = OpcServer;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            // Session and server must already be set, because InitOpcGroup uses them straight
            // away.
            InitOpcGroup();
        }

        /// <summary>
        /// 初始化OPC组
        /// </summary>
        private void InitOpcGroup()
        {
            try
            {
                if (OpcServer != null)
                {
                    // Only a group named exactly "FactoryParameter" is used. If there is none, or
                    // it has no items, OpcGroup stays null and the grid stays empty.
                    Group g = OpcServer.Groups.Where(n => n.Name == "FactoryParameter").FirstOrDefault();
                    if (g != null && g.Items != null)
                    {
                        // The handlers are attached before LoadData, because LoadData ends with a
                        // read whose completion must be caught.
                        OpcGroup = OpcuaSession.CreateGroup(g);
                        OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                        OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                        //加载数据
                        LoadData();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 加载显示数据
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (OpcGroup.Items == null)
                    return;
                listIOConfig.Clear();
                foreach (var item in OpcGroup.Items)
                {
                    Item m = new Item();
                    m.Path = item.Path;
                    m.NodeId = item.NodeId;
                    m.LanguageCode = item.LanguageCode;
                    m.Name = item.Name;
                    m.SamplingInterval = item.SamplingInterval;
                    m.ServerHandle = item.ServerHandle;
                    m.Type = item.Type;
                    m.Byte = item.Byte;
                    m.ClientHandle = item.ClientHandle;
                    m.DecimalDigit = item.DecimalDigit;
                    m.Description = item.Description;
                    // A null value shows as unchecked. Any other value must be a boxed bool; if it
                    // is not, the cast throws, the error is logged and the grid is left unbound.
                    m.Value = (item.Value != null ? (bool)item.Value : false);
                    listIOConfig.Add(m);
                }
                // The copies are bound first with their current values, and the read then fetches
                // live values from the controller.
                SetDgvDataSource(listIOConfig);
                OnRefresh();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 读数据
        /// </summary>
        public override void OnRefresh()
        {
            try
            {
                List<Item> listItem = OpcGroup.Items;
                // Reads every item in the group, with request handle 0. If no group was created,
                // this throws and is logged.
                OpcGroup.AsyncRead(listItem.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 读回调事件
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Values are applied only when every returned item has ResultID true. A single
                // failed item discards the whole batch, and the grid keeps its previous values.
                if (ItemValues != null && (ItemValues.Where(v => !v.ResultID)).Count() == 0)
                {
                    foreach (var g in listIOConfig)
                    {
                        foreach (var t in ItemValues)
                        {
                            // Each copy takes the value of the first returned item with the same
                            // ClientHandle. Copies with no match keep their old value.
                            if (g.ClientHandle == t.ClientHandle)
                            {
                                g.Value = t.Value;
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfig);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="listConfig"></param>
        private void SetDgvDataSource(List<Item> listConfig)
        {
            try
            {
                // An empty list leaves the grid's current data source in place.
                if (listConfig.Count > 0)
                {
                    if (dgv.InvokeRequired)
                    {
                        dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig });
                    }
                    else
                    {
                        dgv.AutoGenerateColumns = false;
                        // A new array is bound every time, so the grid re-reads all values.
                        // Columns come from the designer's DataPropertyName settings, not from
                        // auto-generation.
                        dgv.DataSource = listConfig.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                SaveSystemParameter();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 存储系统设置参数
        /// </summary>
        private void SaveSystemParameter()
        {
            try
            {
                // Commits a check box that is still being edited, so that its state is in the cell
                // before it is read.
                dgv.EndEdit();
                List<Item> listItem = OpcGroup.Items;
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    foreach (var item in listItem)
                    {
                        // The hidden ClientHandle column links each row to the group item it came
                        // from. The cast assumes the cell holds a boxed int.
                        if (item.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                        {
                            // bool.Parse reads the cell's "True"/"False" text. If the cell is
                            // null, this throws, the error is logged and nothing is written.
                            item.Value = bool.Parse(row.Cells["IOValue"].Value.ToString());
                        }
                    }
                }
                if (listItem.Count > 0)
                {
                    // Every item in the group is written, not just the rows that changed.
                    OpcGroup.AsyncWrite(listItem.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// 写回调事件
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reads again after any write completes, whatever the write results, so the grid
                // reflects the controller rather than what was ticked.
                OnRefresh();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }
    }
}
