/*
 * A Windows Forms control that shows the items of the OPC group named "FoolProofing" in a grid and
 * writes edited values back to the controller. The controller holds each value as a whole number:
 * the grid shows it divided by 10^DecimalDigit, and saving multiplies it back. The constructor
 * stores its arguments, applies the labels, builds D_AppConfig, creates the OPC group, hooks the
 * read and write callbacks and loads the rows. Reads finish in OpcGroup_AsyncReadComplete, which
 * updates listIOConfig and rebinds the grid. Each finished write starts a new read, so after a
 * save the grid shows what the controller holds.
 */
using ControllerDAL;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.ScaleConfig
{
    /// <summary>
    /// 其他参数设定
    /// </summary>
    public class UCDeviceOther : UCTemp
    {
        #region 自定义委托
        /// <summary>
        /// Lets SetDgvDataSource call itself again through Invoke on the grid's UI thread.
        /// </summary>
        delegate void dgvDelegate(List<Item> listConfig);
        #endregion
        #region 变量
        /// <summary>
        /// 整机参数集合（Key小数点第一位代表数据类型，后面所代表参数名称，Value代表参数值）
        /// </summary>
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// langCode,语言code;Hashtable,key为控件Name，Value为语言
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// Creates OpcGroup; the parameterless constructor leaves it null and never calls
        /// InitOpcGroup.
        /// </summary>
        private IOpcuaSession OpcuaSession;
        /// <summary>
        /// Assigned only when dicConfig has entries; reset uses it to load stored values into the
        /// grid.
        /// </summary>
        private D_AppConfig d_AppConfig;
        /// <summary>
        /// OPC Server
        /// </summary>
        protected Server OpcServer { get; set; }
        /// <summary>
        /// OPC Group
        /// </summary>
        protected IOpcuaGroup OpcGroup { get; set; }

        /// <summary>
        /// Copies of the group's items with scaled double values; the grid binds to these, and read
        /// results are matched into them by ClientHandle.
        /// </summary>
        List<Item> listIOConfig = new List<Item>();

        /// <summary>
        /// Passed unchanged to ReadXmlTodgv, along with the parameter file path, on reset.
        /// </summary>
        private string Flag = "";
        #endregion

        #region 控件
        private IContainer components = null;
        private DataGridView dgv;
        private DataGridViewTextBoxColumn ClientHandle;
        private DataGridViewTextBoxColumn IOName;
        private DataGridViewTextBoxColumn DecimalDigit;
        private DataGridViewTextBoxColumn IOValue;
        private ContextMenuStrip cms;
        private ToolStripMenuItem tsmiSave;
        private ToolStripMenuItem tsmiReset;
        #endregion

        public UCDeviceOther()
        {
            InitializeComponent();
        }
        /// <summary>
        /// InitOpcGroup reads dicConfig, dicLanguages, OpcServer and OpcuaSession, so all fields
        /// must be assigned before it runs.
        /// </summary>
        public UCDeviceOther(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, string Flag)
        {
            InitializeComponent();
            this.OpcuaSession = OpcuaSession;
            this.OpcServer = OpcServer;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.Flag = Flag;
            InitOpcGroup();
        }

        /// <summary>
        /// 初始化Opc组
        /// </summary>
        void InitOpcGroup()
        {
            try
            {
                SetLanguage();
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    if (dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                    {
                        // The connstring entry is a format template: placeholder {0} receives DBIP
                        // and {1} receives 15.
                        d_AppConfig = new D_AppConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    }
                    else
                    {
                        d_AppConfig = new D_AppConfig();
                    }
                }
                if (OpcServer != null)
                {
                    // Null when no group has that name; CreateGroup still gets the result, but the
                    // callbacks are attached and rows loaded only when the group exists and has
                    // items.
                    var Group = OpcServer.Groups.Where(n => n.Name == "FoolProofing").FirstOrDefault();
                    OpcGroup = OpcuaSession.CreateGroup(Group);
                    if (Group != null && Group.Items != null)
                    {
                        // Attached before LoadData, because LoadData starts the first AsyncRead
                        // and its completion must be caught.
                        OpcGroup.AsyncReadComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.AsyncReadCompleteEventHandler(OpcGroup_AsyncReadComplete);
                        OpcGroup.AsyncWriteComplete += new Opc.Ua.Reference.Client.Event.ReceiveEvent.AsyncWriteCompleteEventHandler(OpcGroup_AsyncWriteComplete);
                        LoadData();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }
        void LoadData()
        {
            try
            {
                // With no items the grid stays empty and no read is issued.
                if (OpcGroup.Items == null)
                    return;
                listIOConfig.Clear();
                foreach (Item item in OpcGroup.Items)
                {
                    // Each row is a new Item, so values edited in the grid stay apart from the
                    // group's items until SaveSystemParameter copies them back by ClientHandle.
                    Item item1 = new Item();
                    item1.Path = item.Path;
                    item1.NodeId = item.NodeId;
                    item1.LanguageCode = item.LanguageCode;
                    item1.Name = item.Name;
                    item1.SamplingInterval = item.SamplingInterval;
                    item1.ServerHandle = item.ServerHandle;
                    item1.Type = item.Type;
                    item1.Byte = item.Byte;
                    item1.ClientHandle = item.ClientHandle;
                    item1.DecimalDigit = item.DecimalDigit;
                    item1.Description = Common.Veltevex.LanguageTips(item.LanguageCode, item.Description);
                    if (item.Value != null)
                    {
                        // Byte 2 means a 32-bit register and anything else a 16-bit one. Example:
                        // raw 1234 with DecimalDigit 2 shows as 12.34. A raw value above 32767
                        // makes Convert.ToInt16 throw, and the whole load is logged and dropped.
                        if (item.Byte == 2)
                            item1.Value = Convert.ToDouble(Convert.ToInt32(item.Value)) / Math.Pow(10, item.DecimalDigit);
                        else
                            item1.Value = Convert.ToDouble(Convert.ToInt16(item.Value)) / Math.Pow(10, item.DecimalDigit);
                    }
                    else
                    {
                        item1.Value = 0;
                    }
                    listIOConfig.Add(item1);
                }

                SetDgvDataSource(listIOConfig);
                // The cached item values shown so far are replaced once this read completes.
                OnRefresh();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }

        /// <summary>
        /// 刷新IO读取参数显示值
        /// </summary>
        public override void OnRefresh()
        {
            try
            {
                var group = OpcGroup.Items;
                // Reads every item in the group in one request, with request handle 0.
                OpcGroup.AsyncRead(group.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }
        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, Object requestHandle)
        {
            try
            {
                // All or nothing: if any item's ResultID is false, the whole batch is ignored and
                // the grid keeps its old values.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    foreach (Item item in listIOConfig)
                    {
                        foreach (Item item1 in ItemValues)
                        {
                            if (item.ClientHandle == item1.ClientHandle)
                            {
                                // Takes Byte from the read result but DecimalDigit from the stored
                                // copy.
                                if (item1.Byte == 2)
                                    item.Value = Convert.ToDouble(Convert.ToInt32(item1.Value)) / Math.Pow(10, item.DecimalDigit);
                                else
                                    item.Value = Convert.ToDouble(Convert.ToInt16(item1.Value)) / Math.Pow(10, item.DecimalDigit);
                                break;
                            }
                        }
                    }
                    // Assigning a new array makes the grid show the values changed in place above.
                    SetDgvDataSource(listIOConfig);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }

        /// <summary>
        /// 设置DGV值
        /// </summary>
        /// <param name="listConfig">明细</param>
        private void SetDgvDataSource(List<Item> listConfig)
        {
            try
            {
                // An empty list leaves the current binding as it is.
                if (listConfig.Count <= 0)
                    return;
                if (dgv.InvokeRequired)
                {
                    // Invoke blocks until the UI thread has run this method with the same list;
                    // read callbacks may arrive on another thread.
                    dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig });
                }
                else
                {
                    dgv.AutoGenerateColumns = false;
                    // With AutoGenerateColumns off, only the four designed columns show, filled
                    // through their DataPropertyName.
                    dgv.DataSource = listConfig.ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Validate commits the cell being edited, so CellValidated rounds it before the values
            // are read.
            this.Validate();
            SaveSystemParameter();
        }

        /// <summary>
        /// 保存系统参数
        /// </summary>
        private void SaveSystemParameter()
        {
            try
            {
                ///确定编辑序列
                dgv.EndEdit();
                // The values are written into the group's own items, not into listIOConfig.
                var group = OpcGroup.Items;
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    foreach (Item item in group)
                    {
                        // The hidden ClientHandle column ties each row to its item.
                        if (item.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                        {
                            // Reverses the display scaling and floors the result. Example: 12.345
                            // with DecimalDigit 2 gives 1234.5, stored as 1234; -1.5 with 0 digits
                            // gives -2. An empty cell is written as 0.
                            if (item.Byte == 2)
                                item.Value = Convert.ToInt32(Math.Floor(Convert.ToDecimal(double.Parse(row.Cells["IOValue"].Value == null ? "0" : row.Cells["IOValue"].Value.ToString())) * (decimal)Math.Pow(10, item.DecimalDigit)));
                            else
                                item.Value = Convert.ToInt16(Math.Floor(Convert.ToDecimal(double.Parse(row.Cells["IOValue"].Value == null ? "0" : row.Cells["IOValue"].Value.ToString())) * (decimal)Math.Pow(10, item.DecimalDigit)));
                        }
                    }
                }
                // Every item in the group is written, whether it was edited or not.
                if (group.Count > 0)
                {
                    OpcGroup.AsyncWrite(group.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }

        private void btnReSet_Click(object sender, EventArgs e)
        {
            this.Validate();
            // Loads the stored values into the grid and then saves them at once, so reset writes
            // them to the controller without a separate save.
            d_AppConfig.ReadXmlTodgv(Flag, Common.Veltevex.FilePathDeviceParameters, dgv);
            dgv.EndEdit();
            SaveSystemParameter();
        }
        private void OpcGroup_AsyncWriteComplete(Item[] ItemValues, Object requestHandle)
        {
            try
            {
                // Reads again after the write, so the grid shows the values the controller now
                // holds.
                OnRefresh();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Raised, for example, when text typed into the Value column cannot be turned into the
            // bound type.
            MessageBox.Show(e.Exception.Message);
        }

        private void dgv_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dgv.Rows[e.RowIndex].Cells["DecimalDigit"].Value == null)
                    return;
                // Rounds the edited value to DecimalDigit places using Math.Round on a decimal,
                // which rounds halves to even: 3.14159 becomes 3.14 and 2.345 becomes 2.34. Saving
                // then floors after scaling.
                int Decimal = int.Parse(dgv.Rows[e.RowIndex].Cells["DecimalDigit"].Value.ToString());
                dgv.Rows[e.RowIndex].Cells["IOValue"].Value = dgv.Rows[e.RowIndex].Cells["IOValue"].Value == null ? 0 : Math.Round(decimal.Parse(dgv.Rows[e.RowIndex].Cells["IOValue"].Value.ToString()), Decimal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
        }

        public void SetLanguage()
        {
            // Starts empty, so the Count check below always passes and the mapping is always
            // loaded from the file.
            var dicWordLangMapping = new List<FrmTemp.WordLangMappingModel>();

            var frmpub = new FrmTemp.PublicFrmTemp();
            if (dicWordLangMapping.Count <= 0)
                dicWordLangMapping = LoadFormWordMapping();
            // The shared language table is filled from this control only when it is empty;
            // otherwise the table already there is used.
            if (Common.Veltevex.dicLanguages.Count <= 0)
                Common.Veltevex.dicLanguages = this.dicLanguages;

            frmpub.SetFormLanguage(this, Common.Veltevex.Language, dicWordLangMapping, Common.Veltevex.dicLanguages);
        }

        public List<FrmTemp.WordLangMappingModel> LoadFormWordMapping()
        {
            List<FrmTemp.WordLangMappingModel> list = new List<FrmTemp.WordLangMappingModel>();
            try
            {
                string xmlPath = Common.Veltevex.WordLangMapping;


                if (System.IO.File.Exists(xmlPath))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With no resolver, the document loads without fetching any external resource
                    // it refers to.
                    doc.XmlResolver = null;
                    doc.Load(xmlPath);
                    System.Xml.XmlNode root = doc.SelectSingleNode("Root");
                    list.Clear();
                    // The file must have a Root element holding form nodes with a Name attribute,
                    // each holding control nodes with ControlName and WordCode. A missing element
                    // or attribute throws; the error is logged, and the rows read so far are
                    // returned.
                    foreach (System.Xml.XmlNode node in root.ChildNodes)
                    {

                        foreach (System.Xml.XmlNode xn in node.ChildNodes)
                        {
                            FrmTemp.WordLangMappingModel model = new FrmTemp.WordLangMappingModel();
                            model.FormName = node.Attributes["Name"].Value;
                            model.ControlName = xn.Attributes["ControlName"].Value;
                            model.WordCode = xn.Attributes["WordCode"].Value;
                            list.Add(model);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.T001_STA);
            }
            // Empty when the file does not exist.
            return list;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns the context menu, so disposing it also disposes cms.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// Lays out the grid with its hidden ClientHandle column and read-only name and digits
        /// columns; only the Value column can be edited. Save and reset are reached only through
        /// the grid's context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle ioValueStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.ClientHandle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReset = new System.Windows.Forms.ToolStripMenuItem();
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
            this.DecimalDigit,
            this.IOValue});
            this.dgv.ContextMenuStrip = this.cms;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(0, 0);
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            this.dgv.RowTemplate.Height = 23;
            this.dgv.Size = new System.Drawing.Size(518, 600);
            this.dgv.TabIndex = 4;
            this.dgv.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellValidated);
            this.dgv.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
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
            this.IOName.DataPropertyName = "Description";
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 172;
            // 
            // DecimalDigit
            // 
            this.DecimalDigit.DataPropertyName = "DecimalDigit";
            this.DecimalDigit.HeaderText = "小数位数";
            this.DecimalDigit.Name = "DecimalDigit";
            this.DecimalDigit.ReadOnly = true;
            this.DecimalDigit.Width = 171;
            // 
            // IOValue
            // 
            this.IOValue.DataPropertyName = "Value";
            ioValueStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue.DefaultCellStyle = ioValueStyle;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Width = 172;
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave,
            this.tsmiReset});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(137, 48);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(136, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tsmiReset
            // 
            this.tsmiReset.Name = "tsmiReset";
            this.tsmiReset.Size = new System.Drawing.Size(136, 22);
            this.tsmiReset.Tag = "SR";
            this.tsmiReset.Text = "复归设定值";
            this.tsmiReset.Click += new System.EventHandler(this.btnReSet_Click);
            // 
            // UCDeviceOther
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Name = "UCDeviceOther";
            this.Size = new System.Drawing.Size(518, 600);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
