/*
 * Shows and edits the IP addresses of two PLC devices kept as Device elements in SubView.xml,
 * which sits in the application's base folder. Load and Save each reopen that file independently.
 * A Device whose DeviceNo is 1 feeds the line PLC box and one whose DeviceNo is 2 feeds the mixer
 * PLC box. The line number comes from the caller's dictionary and is shown read-only. Save writes
 * it into device 1's StationNo. Any exception is shown in a message box instead of closing the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace AutoScale.Forms.MachineConfig
{
    public partial class PLCConfig : Form
    {
        /// <summary>
        /// Only read, for MachineID; this dialog never writes back to it.
        /// </summary>
        Dictionary<string, string> dicConfig;

        /// <summary>
        /// 保存的对象
        /// </summary>
        public ConfigModel ConfigModel;

        /// <summary>
        /// Stores the references only; the file is read when the form loads.
        /// </summary>
        public PLCConfig(Dictionary<string, string> dicConfig, ConfigModel ConfigModel)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.ConfigModel = ConfigModel;
        }

        #region 事件
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PLCConfig_Load(object sender, EventArgs e)
        {
            try
            {
                // The box is disabled in the designer, so this value can only come from the
                // dictionary.
                if (dicConfig.ContainsKey("MachineID"))
                {
                    txtMachinID.Text = dicConfig["MachineID"];
                }
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Comments are dropped from the loaded document, so a file saved from such a
                // document no longer contains them.
                settings.IgnoreComments = true;

                XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\SubView.xml", settings);
                using (reader) doc.Load(reader);
                XmlElement root = doc.DocumentElement;
                XmlNodeList Devicelist = root.GetElementsByTagName("Device");
                // The document is already fully loaded, so closing the reader here leaves the
                // device list usable.
                reader.Close();
                foreach (XmlNode xn in Devicelist)
                {
                    XmlElement Device = (XmlElement)xn;
                    // A missing or non-numeric DeviceType or DeviceNo throws. The catch below then
                    // stops the loop, so later devices are left unread while boxes filled earlier
                    // keep their values.
                    if (Device.GetAttributeNode("DeviceType") != null)
                    {
                        int deviceType = int.Parse(Device.GetAttribute("DeviceType"));
                        byte deviceNo = byte.Parse(Device.GetAttribute("DeviceNo"));
                        // If several devices share number 1 or 2, the last one in document order
                        // wins.
                        if (deviceNo == 1)
                        {
                            if (Device.GetAttributeNode("RemoteIP") != null)
                                txtHostIP.Text = Device.GetAttribute("RemoteIP");
                        }
                        if(deviceNo == 2)
                        {
                            if (Device.GetAttributeNode("RemoteIP") != null)
                                txtMixerIP.Text = Device.GetAttribute("RemoteIP");
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // A missing or malformed SubView.xml ends up here, and the form stays open with
                // whatever was filled so far.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is reloaded rather than reusing the Load handler's document, so
                // attributes and devices this dialog does not show are written back unchanged.
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\SubView.xml", settings);
                using (reader) doc.Load(reader);
                XmlElement root = doc.DocumentElement;
                XmlNodeList Devicelist = root.GetElementsByTagName("Device");
                reader.Close();
                foreach (XmlNode xn in Devicelist)
                {
                    XmlElement Device = (XmlElement)xn;
                    if (Device.GetAttributeNode("DeviceNo") != null)
                    {
                        byte deviceNo = byte.Parse(Device.GetAttribute("DeviceNo"));
                        if (deviceNo == 1)
                        {
                            // Attributes are only overwritten when already present, so a device
                            // lacking RemoteIP or StationNo gains none.
                            if (Device.GetAttributeNode("RemoteIP") != null)
                            {
                                Device.SetAttribute("RemoteIP", txtHostIP.Text);
                            }
                            if (Device.GetAttributeNode("StationNo") != null)
                            {
                                Device.SetAttribute("StationNo", txtMachinID.Text);
                            }
                        }
                       if(deviceNo==2)
                        {
                            if (Device.GetAttributeNode("RemoteIP") != null)
                                Device.SetAttribute("RemoteIP", txtMixerIP.Text);
                        }
                    }
                }
                // Close runs only after a successful save; on failure the message is shown and the
                // dialog stays open with the entered values.
                doc.Save(AppDomain.CurrentDomain.BaseDirectory + "\\SubView.xml");
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
