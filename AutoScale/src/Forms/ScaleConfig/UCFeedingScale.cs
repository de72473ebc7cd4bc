/*
 * Shows the numeric feeder settings of the "FeedingMotorParameter" OPC UA group in an editable
 * grid. Each value is converted between the controller's raw Int16 and a decimal figure using the
 * item's DecimalDigit. Construction first translates the panel's labels, then opens the
 * D_AppConfig used for stored defaults, then creates the group, binds display copies of its items
 * and sends a read. Read callbacks divide the raw values by 10^DecimalDigit into those copies.
 * Edited cells are rounded on validation, and saving scales them back and writes the whole group;
 * the write callback reads again. Reset loads the stored defaults for ScaleFlag into the grid and
 * saves them the same way.
 */
using Common;
using ControllerDAL;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FrmTemp;

namespace AutoScale.Forms.ScaleConfig
{
    public partial class UCFeedingScale : UCTemp
    {
        private IOpcuaSession OpcuaSession;
        private D_AppConfig d_AppConfig;

        protected Server OpcServer { get; set; }
        protected IOpcuaGroup OpcGroup { get; set; }
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        protected Dictionary<string, System.Collections.Hashtable> dicLanguages = new Dictionary<string, System.Collections.Hashtable>();

        /// <summary>
        /// These are display copies holding scaled doubles, while OpcGroup.Items keeps the raw
        /// values. Edits reach the controller only through SaveSystemParameter.
        /// </summary>
        private List<Item> listIOConfig = new List<Item>();
        /// <summary>
        /// Passed unchanged to ReadXmlTodgv, where it picks which stored set a reset loads.
        /// </summary>
        private string ScaleFlag = "";

        private delegate void dgvDelegate(List<Item> listConfig);

        public UCFeedingScale()
        {
            InitializeComponent();
        }

        public UCFeedingScale(IOpcuaSession OpcuaSession, Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, System.Collections.Hashtable> dicLanguages, string ScaleFlag)
        {
            InitializeComponent();
            this.OpcuaSession = OpcuaSession;
            this.OpcServer = OpcServer;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.ScaleFlag = ScaleFlag;

            InitOpcGroup();
        }

        /// <summary>
        /// 初始化OPC组
        /// </summary>
        private void InitOpcGroup()
        {
            try
            {
                // Runs first, so labels are translated even when no OPC group is found.
                SetLanguage();
                if (dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                {
                    // "connstring" is a format template, filled here with DBIP and a fixed second
                    // argument. If either key is missing, the parameterless D_AppConfig
                    // constructor is used instead.
                    d_AppConfig = new D_AppConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    d_AppConfig = new D_AppConfig();
                }
                if (OpcServer != null)
                {
                    // Only a group named exactly "FeedingMotorParameter" is used. If there is
                    // none, or it has no items, OpcGroup stays null.
                    Group g = OpcServer.Groups.Where(n => n.Name == "FeedingMotorParameter").FirstOrDefault();
                    if (g != null && g.Items != null)
                    {
                        OpcGroup = OpcuaSession.CreateGroup(g);
                        OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                        OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                        //加载数据
                        LoadData();
                    }
                }
            }
            catch (Exception)
            {
                // This rethrows, so a failure during setup reaches whoever constructs the panel,
                // unlike the other methods here, which only log.
                throw;
            }
        }

        /// <summary>
        /// 加载显示数据
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (OpcGroup != null)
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
                        // The label shown is the item's Description passed through
                        // Common.Veltevex.LanguageTips with the item's LanguageCode.
                        m.Description = Common.Veltevex.LanguageTips(item.LanguageCode, item.Description);
                        // The raw value must be a boxed Int16. It is divided by 10^DecimalDigit:
                        // raw 1234 with DecimalDigit 2 shows as 12.34. A null value shows as 0.
                        m.Value = (item.Value != null ? (Int16)item.Value / Math.Pow(10, item.DecimalDigit) : 0);
                        listIOConfig.Add(m);
                    }
                    SetDgvDataSource(listIOConfig);
                    OnRefresh();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        public override void OnRefresh()
        {
            try
            {
                List<Item> listItem = OpcGroup.Items;
                // Reads the raw values of all group items. If no group exists, this throws and is
                // logged.
                OpcGroup.AsyncRead(listItem.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // All or nothing: if any returned item has ResultID false, the whole batch is
                // ignored and the grid keeps its previous values.
                if (ItemValues != null && (ItemValues.Where(v => !v.ResultID)).Count() == 0)
                {
                    foreach (var g in listIOConfig)
                    {
                        foreach (var t in ItemValues)
                        {
                            if (g.ClientHandle == t.ClientHandle)
                            {
                                // Scales with the copy's DecimalDigit, as LoadData does. A value
                                // that is not a boxed Int16 throws, and the rest of the batch is
                                // neither applied nor shown.
                                g.Value = ((Int16)t.Value / Math.Pow(10, g.DecimalDigit));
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

        private void SetDgvDataSource(List<Item> listConfig)
        {
            try
            {
                if (listConfig.Count > 0)
                {
                    if (dgv.InvokeRequired)
                    {
                        // Read callbacks can arrive off the UI thread, so the grid is updated only
                        // through Invoke.
                        dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig });
                    }
                    else
                    {
                        dgv.AutoGenerateColumns = false;
                        // Binds a new array each time, so the grid picks up the updated values.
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
                // Commits the cell being edited, so that its text is in the row before it is
                // parsed.
                dgv.EndEdit();
                List<Item> listItem = OpcGroup.Items;
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    foreach (var item in listItem)
                    {
                        if (item.ClientHandle == (int)row.Cells["ClientHandle"].Value)
                        {
                            // Reverses the display scaling: 2.5 with DecimalDigit 1 becomes 25.0,
                            // then 25. Math.Floor drops any fraction toward negative infinity. An
                            // empty cell is written as 0, and text that does not parse throws, so
                            // nothing is written. A scaled figure outside the Int16 range throws too.
                            item.Value = (Int16)Math.Floor((decimal)double.Parse(row.Cells["IOValue"].Value == null ? "0" : row.Cells["IOValue"].Value.ToString()) * (decimal)Math.Pow(10, item.DecimalDigit));
                        }
                    }
                }
                if (listItem.Count > 0)
                {
                    // Every item in the group is written, including rows that were not edited.
                    OpcGroup.AsyncWrite(listItem.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        private void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reads again after the write completes, so the grid shows what the controller now
                // holds.
                OnRefresh();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        private void btnReSet_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                // ReadXmlTodgv is given ScaleFlag, the feeding-parameters file path and the grid
                // itself. EndEdit and SaveSystemParameter then read the grid rows, so whatever
                // ends up in the grid is what gets written.
                d_AppConfig.ReadXmlTodgv(ScaleFlag, Veltevex.FilePathFeedingParameters, dgv);
                dgv.EndEdit();
                SaveSystemParameter();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        private void dgv_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int DecimalDigit = int.Parse(dgv.Rows[e.RowIndex].Cells["DecimalDigit"].Value.ToString());
                // Runs after any cell in the row loses focus. It rounds IOValue to the row's
                // DecimalDigit places using decimal.Round's default to-even rule, so 2.57 with 1
                // digit becomes 2.6 and 2.45 becomes 2.4. Non-numeric text throws and is reported
                // in a message box.
                dgv.Rows[e.RowIndex].Cells["IOValue"].Value = (dgv.Rows[e.RowIndex].Cells["IOValue"].Value == null ? decimal.Zero : decimal.Round(decimal.Parse(dgv.Rows[e.RowIndex].Cells["IOValue"].Value.ToString()), DecimalDigit));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Raised when the grid cannot convert or commit a cell's value, for example text typed
            // into the double-bound IOValue column.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// 设置关联语言
        /// </summary>
        public void SetLanguage()
        {
            // The list starts empty, so the mapping file is read on every call.
            List<WordLangMappingModel> listWordLangMapping = new List<WordLangMappingModel>();
            PublicFrmTemp publicFrmTemp = new PublicFrmTemp();
            if (listWordLangMapping.Count <= 0)
            {
                listWordLangMapping = LoadFormWordMapping();
            }
            // The shared Common.Veltevex.dicLanguages is filled from this panel's dictionary only while
            // it is empty, so a dictionary set earlier is kept.
            if (Common.Veltevex.dicLanguages.Count <= 0)
            {
                Common.Veltevex.dicLanguages = dicLanguages;
            }
            publicFrmTemp.SetFormLanguage(this, Common.Veltevex.Language, listWordLangMapping, Common.Veltevex.dicLanguages);
        }

        /// <summary>
        /// 加载表单语言关联配置
        /// </summary>
        public List<WordLangMappingModel> LoadFormWordMapping()
        {
            List<WordLangMappingModel> ListWordLangMapping = new List<WordLangMappingModel>();
            try
            {
                string path = Common.Veltevex.WordLangMapping;//文件路径

                if (System.IO.File.Exists(path))
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(path);
                    // Expects a Root element whose children carry a Name attribute, each with
                    // child elements carrying ControlName and WordCode attributes. One model is
                    // built per grandchild.
                    XmlNode node = xmldoc.SelectSingleNode("Root");
                    ListWordLangMapping.Clear();
                    for (int j = 0; j < node.ChildNodes.Count; j++)
                    {
                        for (int i = 0; i < node.ChildNodes[j].ChildNodes.Count; i++)
                        {
                            WordLangMappingModel wordLangMappingModel = new WordLangMappingModel();
                            wordLangMappingModel.FormName = node.ChildNodes[j].Attributes["Name"].Value;
                            wordLangMappingModel.ControlName = node.ChildNodes[j].ChildNodes[i].Attributes["ControlName"].Value;
                            wordLangMappingModel.WordCode = node.ChildNodes[j].ChildNodes[i].Attributes["WordCode"].Value;
                            ListWordLangMapping.Add(wordLangMappingModel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
            // A missing file gives an empty list. A missing Root or attribute throws, is logged,
            // and the entries read so far are returned.
            return ListWordLangMapping;
        }
    }
}
