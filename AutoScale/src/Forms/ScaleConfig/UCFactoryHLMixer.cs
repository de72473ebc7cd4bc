/*
 * Lets an operator view and change the boolean parameters in the controller group named
 * HighLowMixerParameter. The constructor locates that group on the server, builds a session group
 * from it, and subscribes to its read and write completions. It then copies the items into a
 * grid-bound list and requests their live values. Incoming values are matched to the copies by
 * ClientHandle and the grid is rebound. The save menu writes the grid's ticks onto the session
 * group's items by ClientHandle and sends them all, and each write completion triggers a fresh
 * read.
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
    public class UCFactoryHLMixer : UCTemp
    {
        /// <summary>
        /// Session that the group is created from; unset when the parameterless constructor is
        /// used.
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
        /// Stays null if the named group is absent, in which case every refresh and save throws
        /// inside its try block and is only logged.
        /// </summary>
        protected IOpcuaGroup OpcGroup { get; set; }
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// Grid-backed copies of the items; saving writes OpcGroup.Items instead, so the two sets
        /// must share ClientHandle values.
        /// </summary>
        private List<Item> listIOConfig = new List<Item>();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Creates the controls only; without a session or group the panel never loads or reads
        /// anything.
        /// </summary>
        public UCFactoryHLMixer()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Assigns the collaborators first because InitOpcGroup reads them and immediately loads
        /// and reads the group.
        /// </summary>
        public UCFactoryHLMixer(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages)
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
                    // Picks the first group with exactly this name; a missing group or one without
                    // items leaves the panel empty.
                    Group group = this.OpcServer.Groups.Where(n => n.Name == "HighLowMixerParameter").FirstOrDefault();
                    if (group != null && group.Items != null)
                    {
                        // Events are wired before LoadData, since LoadData issues the first read
                        // and its completion must reach these handlers.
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
                    // Missing values display as unticked; any value that is not a bool makes the
                    // cast fail, and loading ends with a logged error.
                    cloneItem.Value = item.Value != null ? (bool)item.Value : false;
                    this.listIOConfig.Add(cloneItem);
                }
                // The grid first shows the copied values, which the pending read then overwrites.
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
                // Requests all items at once; nothing is returned here, and the values come back
                // in OpcGroup_AsyncReadComplete.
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
                // All-or-nothing: the values are applied only if no item reports a failed
                // ResultID; otherwise the grid is left as it was.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    foreach (Item item in this.listIOConfig)
                    {
                        foreach (Item readItem in ItemValues)
                        {
                            // Pairs items by ClientHandle regardless of reply order, stopping at
                            // the first match. For example, with a reply holding only handle 5,
                            // just the local item with handle 5 changes.
                            if (item.ClientHandle == readItem.ClientHandle)
                            {
                                item.Value = readItem.Value;
                                break;
                            }
                        }
                    }
                    // Rebinds so the grid picks up the updated values, since it shows an array
                    // copy rather than the list itself.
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
        /// Delegate type for re-invoking SetDgvDataSource on the grid's thread.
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
                // With nothing to show, the grid keeps its current rows.
                if (listConfig.Count <= 0) return;
                // Completions can come from a worker thread, so the call is marshalled to the
                // grid's own thread and this method runs again there.
                if (this.dgv.InvokeRequired)
                {
                    this.dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig });
                }
                else
                {
                    // Turning off automatic columns keeps only the designer's three columns, which
                    // bind by DataPropertyName.
                    this.dgv.AutoGenerateColumns = false;
                    // Assigning a fresh array each time makes the grid treat it as a new source
                    // and rebind all rows.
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
                // Commits the focused control's pending input before the grid is read.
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
                // Ends any checkbox edit in progress so its value is in the cell before it is
                // read.
                this.dgv.EndEdit();
                List<Item> listItem = this.OpcGroup.Items;
                foreach (DataGridViewRow row in this.dgv.Rows)
                {
                    foreach (Item item in listItem)
                    {
                        // Each row finds its group item through the hidden ClientHandle cell,
                        // which must hold an int for the cast.
                        if (item.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                        {
                            // The bool cell value becomes True or False as text and is parsed
                            // back. A null cell throws, and nothing is written.
                            item.Value = bool.Parse(row.Cells["IOValue"].Value.ToString());
                        }
                    }
                }
                if (listItem.Count > 0)
                {
                    // Every item in the group is sent, not only the ticks that changed.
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
                // Reading back after the write shows the values the controller actually kept.
                this.OnRefresh();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SCALELOG);
            }
        }
        /// <summary>
        /// Disposes the component container and with it the context menu.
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
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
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
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv.BackgroundColor = System.Drawing.Color.White;
            this.dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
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
            this.dgv.TabIndex = 5;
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
            this.IOValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue.DataPropertyName = "Value";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle5.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle5;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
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
            // UCFactoryHLMixer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Name = "UCFactoryHLMixer";
            this.Size = new System.Drawing.Size(525, 340);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
