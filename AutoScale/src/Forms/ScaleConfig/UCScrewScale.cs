/*
 * Shows the controller's feeder screw parameters in a grid, lets the operator edit them, and
 * writes them back over OPC UA. The constructor finds the server group named ScaleScrewParameter,
 * opens it on the session and hooks the read and write callbacks. LoadData then fills listIOConfig
 * with scaled copies of the group's items and starts an async read. Each read result divides the
 * raw Int16 values by 10^DecimalDigit and rebinds the grid. Saving, or restoring the stored
 * defaults, scales the grid values back to Int16 and writes every item; the write callback then
 * reads them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using Common;
using ControllerDAL;
using ControllerModel;
namespace AutoScale.Forms.ScaleConfig
{
    public partial class UCScrewScale : UCTemp
    {
        /// <summary>
        /// Session that opens OpcGroup; it must be non-null whenever OpcServer has the
        /// ScaleScrewParameter group, or InitOpcGroup throws.
        /// </summary>
        private Opc.Ua.Reference.Client.IOpcuaSession OpcuaSession;
        /// <summary>
        /// OPC服务
        /// </summary>
        protected Opc.Ua.Reference.Client.Device.Server OpcServer { get; set; }
        /// <summary>
        /// OPC组
        /// </summary>
        protected Opc.Ua.Reference.Client.IOpcuaGroup OpcGroup { get; set; }
        /// <summary>
        /// Config字典
        /// </summary>
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// 语言字典
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();

        /// <summary>
        /// Display copies of the group's items that hold scaled values. The grid binds to these,
        /// while OpcGroup.Items keep the raw Int16 values that are written out.
        /// </summary>
        private List<Opc.Ua.Reference.Client.Device.Item> listIOConfig = new List<Opc.Ua.Reference.Client.Device.Item>();
        ControllerDAL.D_AppConfig d_AppConfig;
        /// <summary>
        /// Handed to ReadXmlTodgv together with the parameter file path when defaults are restored.
        /// </summary>
        string ScaleFlag = "";

        public UCScrewScale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the shared session, server and dictionaries, then connects at once, so the grid
        /// is filled during construction.
        /// </summary>
        public UCScrewScale(Opc.Ua.Reference.Client.IOpcuaSession OpcuaSession,Opc.Ua.Reference.Client.Device.Server OpcServer, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, string ScaleFlag)
        {
            InitializeComponent();
            this.OpcuaSession = OpcuaSession;
            this.OpcServer = OpcServer;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.ScaleFlag = ScaleFlag;
            InitOpcGroup();
        }
        private void InitOpcGroup()
        {
            try
            {
                // The configured connection string, with DBIP and 15 filled in, is used only when
                // both keys are present; otherwise the parameterless D_AppConfig is built.
                if (dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                {
                    d_AppConfig = new D_AppConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    d_AppConfig = new D_AppConfig();
                }
                if (OpcServer != null)
                {
                    // Only a group named ScaleScrewParameter with a non-null item list is opened.
                    // Without it, OpcGroup stays null and the grid stays empty.
                    var Group = OpcServer.Groups.Where(n => n.Name == "ScaleScrewParameter").FirstOrDefault();
                    if (Group != null && Group.Items != null)
                    {
                        OpcGroup = OpcuaSession.CreateGroup(Group);
                        // Handlers are attached before LoadData, whose OnRefresh call starts the
                        // first read, so that read's result is not missed.
                        OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                        OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                        LoadData();
                    }
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        private void LoadData()
        {
            try
            {
                if(OpcGroup != null)
                {
                    if (OpcGroup.Items != null)
                    {
                        listIOConfig.Clear();
                        foreach (Opc.Ua.Reference.Client.Device.Item OpcItem in OpcGroup.Items)
                        {
                            Opc.Ua.Reference.Client.Device.Item Item = new Opc.Ua.Reference.Client.Device.Item();
                            Item.Path = OpcItem.Path;
                            Item.NodeId = OpcItem.NodeId;
                            Item.LanguageCode = OpcItem.LanguageCode;
                            Item.Name = OpcItem.Name;
                            Item.SamplingInterval = OpcItem.SamplingInterval;
                            Item.ServerHandle = OpcItem.ServerHandle;
                            Item.Type = OpcItem.Type;
                            Item.Byte = OpcItem.Byte;
                            Item.ClientHandle = OpcItem.ClientHandle;
                            Item.DecimalDigit = OpcItem.DecimalDigit;
                            Item.Description = OpcItem.Description;
                            // Unboxes the raw value as Int16 and divides it by 10^DecimalDigit;
                            // for example, raw 1234 with 2 digits shows 12.34. A null value shows
                            // 0. A value boxed as another type throws and is logged, and the grid
                            // is then not bound.
                            Item.Value = OpcItem.Value != null ? (Int16)OpcItem.Value / Math.Pow(10, OpcItem.DecimalDigit) : 0;

                            listIOConfig.Add(Item);
                        }
                        SetDgvDataSource(listIOConfig);
                        OnRefresh();
                    }
                }
               
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Requests every item of the group in one call, and the results arrive in
        /// OpcGroup_AsyncReadComplete. With a null OpcGroup this throws and is only logged.
        /// </summary>
        public override void OnRefresh()
        {
            try
            {
                var ItemList = OpcGroup.Items;
                OpcGroup.AsyncRead(ItemList.ToArray(), 0);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void OpcGroup_AsyncReadComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Applies the batch only when no item has ResultID false, so a partly failed read
                // changes nothing instead of mixing old and new values.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    foreach (var item in listIOConfig)
                    {
                        foreach (Opc.Ua.Reference.Client.Device.Item ItemValue in ItemValues)
                        {
                            // Items are matched by the ClientHandle that LoadData copied, and each
                            // is scaled with its copy's DecimalDigit.
                            if (item.ClientHandle == ItemValue.ClientHandle)
                            {
                                item.Value = (Int16)ItemValue.Value / Math.Pow(10, item.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfig);
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private delegate void dgvDelegate(List<Opc.Ua.Reference.Client.Device.Item> listConfig);

        private void SetDgvDataSource(List<Opc.Ua.Reference.Client.Device.Item> listConfig)
        {
            try
            {
                // An empty list leaves the previous binding in place.
                if (listConfig.Count > 0)
                {
                    // Read callbacks may arrive off the UI thread; in that case the method calls
                    // itself again on the grid's thread.
                    if (dgv.InvokeRequired)
                    {
                        dgv.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig});
                    }
                    else
                    {
                        dgv.AutoGenerateColumns = false;
                        // A fresh array each time makes the grid rebind and show changed values.
                        // With AutoGenerateColumns off, only the designer columns bound to
                        // ClientHandle, Description, DecimalDigit and Value appear.
                        dgv.DataSource = listConfig.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                Validate();
                SaveSystemParameter();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        private void SaveSystemParameter()
        {
            try
            {
                // EndEdit commits an open cell edit so that the typed value is read below.
                dgv.EndEdit();

                var ItemList = OpcGroup.Items;
                foreach (DataGridViewRow Row in dgv.Rows)
                {
                    foreach (var item in ItemList)
                    {
                        // Each grid row is matched by ClientHandle to the group's own item,
                        // because the write goes through OpcGroup.Items and not through the
                        // display copies.
                        if (item.ClientHandle == (Int32)Row.Cells["ClientHandle"].Value)
                        {
                            // Scales back and takes the floor: 12.5 with 1 digit becomes 125, and
                            // 12.57 becomes 125 as well. An empty cell writes 0. The raw value
                            // must fit Int16, -32768 to 32767, so with 2 digits the range is
                            // -327.68 to 327.67.
                            item.Value = (Int16)Math.Floor((decimal)double.Parse(Row.Cells["IOValue"].Value == null ? "0" : Row.Cells["IOValue"].Value.ToString()) * (decimal)Math.Pow(10,item.DecimalDigit));
                        }
                    }
                }
                if (ItemList.Count > 0)
                {
                    // Every item is written, whether changed or not, and the result arrives in
                    // OpcGroup_AsyncWriteComplete.
                    OpcGroup.AsyncWrite(ItemList.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void OpcGroup_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Re-reads after each write so the grid shows what the controller now holds.
                OnRefresh();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void btnReSet_Click(object sender, EventArgs e)
        {
            try
            {
                Validate();
                //加载参数文件到界面列表
                d_AppConfig.ReadXmlTodgv(ScaleFlag, Veltevex.FilePathScrewParameters, dgv);
                // Once ReadXmlTodgv has filled the grid, EndEdit and SaveSystemParameter push
                // those values to the controller, so a restore both shows and writes them.
                dgv.EndEdit();
                SaveSystemParameter();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void dgv_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Runs after any cell of the row is validated and rounds that row's IOValue to
                // DecimalDigit places, using Math.Round's default to-even rule: with 2 digits,
                // 1.235 becomes 1.24 and 1.225 becomes 1.22. A blank cell becomes 0, and an
                // unparsable one shows the error message.
                int decimalDigit = int.Parse(dgv.Rows[e.RowIndex].Cells["DecimalDigit"].Value.ToString());

                dgv.Rows[e.RowIndex].Cells["IOValue"].Value = dgv.Rows[e.RowIndex].Cells["IOValue"].Value == null ? 0 : Math.Round(decimal.Parse(dgv.Rows[e.RowIndex].Cells["IOValue"].Value.ToString()), decimalDigit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError shows just the exception message in place of the grid's default
            // error dialog.
            MessageBox.Show(e.Exception.Message);
        }
    }
}
