/*
 * Lets an operator view and change the boolean parameters in the controller group named
 * FactoryParameter. Construction finds that group on the server and creates a session group from
 * it. It then hooks the read and write completion events, copies the group's items into a local
 * list bound to the grid, and starts an asynchronous read. Read results are matched to the local
 * copies by ClientHandle and rebound to the grid. Saving copies the grid's tick values onto the
 * session group's items by ClientHandle and writes them all, and the write completion starts
 * another read so the grid shows what the controller now holds.
 */
using Common;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.ScaleConfig
{
    public class UCFactoryDevices : UCTemp
    {
        /// <summary>
        /// Session that OpcGroup is created from; only the full constructor sets it.
        /// </summary>
        IOpcuaSession OpcuaSession;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.ContextMenuStrip cms;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandle;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValue;
        protected Server OpcServer { get; set; }
        /// <summary>
        /// Created from the server group in InitOpcGroup and left null when that group is missing;
        /// later reads and saves then fail inside their try blocks and are only logged.
        /// </summary>
        protected IOpcuaGroup OpcGroup { get; set; }
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// Copies of the group's items that back the grid, kept apart from OpcGroup.Items, which
        /// are the objects actually written to the controller on save.
        /// </summary>
        private List<Item> listIOConfig = new List<Item>();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Builds only the controls, with no session or group.
        /// </summary>
        public UCFactoryDevices()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// The fields must be assigned before InitOpcGroup, which uses the session and server and
        /// at once loads data and starts a read.
        /// </summary>
        public UCFactoryDevices(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages)
        {
            this.InitializeComponent();
            this.OpcuaSession = OpcuaSession;
            this.OpcServer = OpcServer;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.InitOpcGroup();
        }
        /// <summary>
        /// 初始化OPCGroup信息并注册读、写完成事件
        /// </summary>
        private void InitOpcGroup()
        {
            try
            {
                if (this.OpcServer != null)
                {
                    // Only the first group with this exact name is used; if there is none, nothing
                    // is loaded and the grid stays empty.
                    Group group = this.OpcServer.Groups.Where(n => n.Name == "FactoryParameter").FirstOrDefault();
                    if (group != null && group.Items != null)
                    {
                        // The handlers are attached before LoadData because LoadData starts the
                        // first read, whose completion must find them registered.
                        this.OpcGroup = this.OpcuaSession.CreateGroup(group);
                        this.OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                        this.OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                        this.LoadData();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
        /// <summary>
        /// 加载Group.Item数据
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (this.OpcGroup.Items == null) return;
                this.listIOConfig.Clear();
                foreach (Item item in this.OpcGroup.Items)
                {
                    Item cloneItem = new Item();
                    cloneItem.Path = item.Path;
                    cloneItem.NodeId = item.NodeId;
                    cloneItem.LanguageCode = item.LanguageCode;
                    cloneItem.Name = item.Name;
                    cloneItem.SamplingInterval = item.SamplingInterval;
                    cloneItem.ServerHandle = item.ServerHandle;
                    cloneItem.Type = item.Type;
                    cloneItem.Byte = item.Byte;
                    cloneItem.ClientHandle = item.ClientHandle;
                    cloneItem.DecimalDigit = item.DecimalDigit;
                    cloneItem.Description = item.Description;
                    // A null value shows as unticked. A non-bool value makes the cast throw, so
                    // the load stops and the error is logged.
                    cloneItem.Value = item.Value != null ? (bool)item.Value : false;
                    this.listIOConfig.Add(cloneItem);
                }
                // Shows the copies at once with their current values; the read started next
                // replaces them with live values when it completes.
                this.SetDgvDataSource(this.listIOConfig);
                //默认刷新数据
                this.OnRefresh();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public override void OnRefresh()
        {
            try
            {
                //异步读
                List<Item> listItem = this.OpcGroup.Items;
                // Reads every item in the group; the values arrive later through
                // OpcGroup_AsyncReadComplete, not as a return value.
                this.OpcGroup.AsyncRead(listItem.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }

        #region 通讯响应
        /// <summary>
        /// 异步读组响应
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The batch is used only when every item reports success in ResultID; a single
                // failed item discards all values, and the grid keeps its previous contents.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    foreach (Item item in this.listIOConfig)
                    {
                        foreach (Item readItem in ItemValues)
                        {
                            // Matching is by ClientHandle, so the order of returned items does not
                            // matter, and a local item with no match keeps its old value. For
                            // example, with local handles 1, 2, 3 and a reply holding 3 and 1,
                            // items 1 and 3 update and item 2 does not.
                            if (item.ClientHandle == readItem.ClientHandle)
                            {
                                item.Value = readItem.Value;
                                break;
                            }
                        }
                    }
                    // Rebinding is needed because the grid shows an array snapshot and does not
                    // see changes made to the list.
                    this.SetDgvDataSource(this.listIOConfig);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
        #endregion
        #region Datagridview绑定
        /// <summary>
        /// Signature used to marshal SetDgvDataSource back onto the grid's thread.
        /// </summary>
        private delegate void dgvDelegate(List<Item> listConfig);
        /// <summary>
        /// 设置Datagridview值
        /// </summary>
        /// <param name="listConfig"></param>
        private void SetDgvDataSource(List<Item> listConfig)
        {
            try
            {
                // An empty list leaves the grid untouched instead of clearing it.
                if (listConfig.Count <= 0) return;
                // Read completions may arrive off the UI thread, so the call is sent to the
                // control's thread and re-enters this method there.
                if (this.dgv.InvokeRequired)
                {
                    this.dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig });
                }
                else
                {
                    // The columns come from the designer and bind by DataPropertyName, so
                    // automatic columns are turned off to avoid duplicates.
                    this.dgv.AutoGenerateColumns = false;
                    // A new array on each call gives the grid a different source object, so it
                    // rebinds and repaints every row.
                    this.dgv.DataSource = listConfig.ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        /// <summary>
        /// 保存Group.Item信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the focused control's pending value before the grid is read.
                this.Validate();
                this.SaveSystemParameter();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }

        /// <summary>
        /// 保存Group.Item信息
        /// </summary>
        private void SaveSystemParameter()
        {
            try
            {
                // Pushes an unfinished checkbox edit into its cell so that a tick just clicked is
                // included.
                this.dgv.EndEdit();
                List<Item> listItem = this.OpcGroup.Items;
                foreach (DataGridViewRow row in this.dgv.Rows)
                {
                    foreach (Item item in listItem)
                    {
                        // The hidden ClientHandle column links each row to its group item; the
                        // cast needs the cell to hold an int.
                        if (item.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                        {
                            // The cell's bool prints as True or False, which bool.Parse reads
                            // back. A null cell throws, and the whole save is logged and abandoned
                            // before anything is written.
                            item.Value = bool.Parse(row.Cells["IOValue"].Value.ToString());
                        }
                    }
                }
                if (listItem.Count > 0)
                {
                    // All items are written, changed or not, and it is OpcGroup.Items, not the
                    // displayed copies, that goes to the controller.
                    this.OpcGroup.AsyncWrite(listItem.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }

        /// <summary>
        /// 异步写组响应
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Rereads after each write so the grid shows the controller's stored values rather
                // than the operator's ticks.
                this.OnRefresh();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
        /// <summary>
        /// Releases the component container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.ClientHandle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.cms.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv.BackgroundColor = System.Drawing.Color.White;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ClientHandle,
            this.IOName,
            this.IOValue});
            this.dgv.ContextMenuStrip = this.cms;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(0, 0);
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            this.dgv.RowTemplate.Height = 23;
            this.dgv.Size = new System.Drawing.Size(525, 340);
            this.dgv.TabIndex = 3;
            // 
            // ClientHandle
            // 
            this.ClientHandle.DataPropertyName = "ClientHandle";
            this.ClientHandle.HeaderText = "ClientHandle";
            this.ClientHandle.Name = "ClientHandle";
            this.ClientHandle.ReadOnly = true;
            this.ClientHandle.Visible = false;
            // 
            // IOName
            // 
            this.IOName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IOName.DataPropertyName = "Description";
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 370;
            // 
            // IOValue
            // 
            this.IOValue.DataPropertyName = "Value";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle4.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle4;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.IOValue.Width = 152;
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // UCFactoryDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Name = "UCFactoryDevices";
            this.Size = new System.Drawing.Size(525, 340);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
