/*
 * Edits the station's general options by reading string entries from the caller's dictionary into
 * checkboxes and text boxes on load, and writing them back into the same dictionary when Save is
 * clicked. Yes/no options are stored as "Y" or "N". The auto scale-check entry packs four fields
 * into one string. Nothing is written to disk here: the caller gets the edited dictionary back and
 * learns that Save was pressed through ConfigModel.IsSave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms.MachineConfig
{
    public partial class OtherConfig : Form
    {
        /// <summary>
        /// The caller's own dictionary instance, so every edit made in Save is seen by the caller;
        /// it is read on Load and written only on Save.
        /// </summary>
        Dictionary<string, string> dicConfig;

        /// <summary>
        /// 保存的对象
        /// </summary>
        public ConfigModel ConfigModel;

        /// <summary>
        /// AutoCheckScaleParam的第3段,界面不显示,保存时原样写回
        /// </summary>
        string autoCheckScaleField3;

        /// <summary>
        /// Only keeps the references; the controls are filled later, in the Load handler.
        /// </summary>
        public OtherConfig(Dictionary<string, string> dicConfig, ConfigModel ConfigModel)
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
        private void OtherConfig_Load(object sender, EventArgs e)
        {
            // Keys not named below are ignored, and a key that is absent leaves its control at the
            // designer default.
            foreach (string c in dicConfig.Keys)
            {
                switch (c)
                {
                    case "AutoCheckScaleParam":
                        // A stored value such as "Y-50,50-0.2" splits on '-' and ',' into Y, 50,
                        // 50 and 0.2, so the set value is read from part 1 and the tolerance from
                        // part 3.
                        string[] conf= dicConfig[c].Split(new char[] { '-', ',' });
                        // Any other count is skipped, for example a negative set value such as
                        // "-5", whose extra '-' gives five parts, leaving all three controls
                        // unfilled.
                        if(conf.Length == 4)
                        {
                            cbIsAutoCheck.Checked= conf[0]== "Y";
                            txtAutoCheckScaleSet.Text= conf[1];
                            autoCheckScaleField3 = conf[2];
                            txtAutoCheckScaleTolerance.Text= conf[3];
                        }
                        break;
                    case "UseModbusInterface":
                        chkUseModbusInterface.Checked = dicConfig[c] == "Y";
                        break;
                    case "WorkOrderCompletionPath":
                        txtWorkOrderCompletionPath.Text = dicConfig[c];
                        break;
                    case "LEDboard":
                        cbLEDboard.Checked = dicConfig[c] == "Y";
                        break;
                    case "LEDboardIP":
                        txtLEDboardIP.Text= dicConfig[c];
                        break;
                    case "PrintName":
                        txtPrintName.Text= dicConfig[c];
                        break;
                    case "PackingScaleExist":
                        cbPackingScaleExist.Checked = dicConfig[c] == "Y";
                        break;
                    case "PrintPackingLabel":
                        cbPrintPackingLabel.Checked = dicConfig[c] == "Y";
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Entries are only overwritten, never added, so a key the caller did not supply stays
            // absent; this one is written back in the same four-part format the Load handler
            // parses.
            if (dicConfig.Keys.Contains("AutoCheckScaleParam"))
                dicConfig["AutoCheckScaleParam"] = string.Format("{0}-{1},{2}-{3}",
                    cbIsAutoCheck.Checked ? "Y" : "N", txtAutoCheckScaleSet.Text, autoCheckScaleField3 ?? txtAutoCheckScaleSet.Text,
                    txtAutoCheckScaleTolerance.Text);
            if (dicConfig.Keys.Contains("UseModbusInterface"))
                dicConfig["UseModbusInterface"] = chkUseModbusInterface.Checked ? "Y" : "N";
            // A blank or whitespace-only path falls back to D:\File, and any other path is stored
            // trimmed.
            if (dicConfig.Keys.Contains("WorkOrderCompletionPath"))
                dicConfig["WorkOrderCompletionPath"] = string.IsNullOrEmpty(txtWorkOrderCompletionPath.Text.Trim())
                    ? "D:\\File" : txtWorkOrderCompletionPath.Text.Trim();
            if (dicConfig.Keys.Contains("LEDboard"))
                dicConfig["LEDboard"] = cbLEDboard.Checked ? "Y" : "N";
            if (dicConfig.Keys.Contains("LEDboardIP"))
                dicConfig["LEDboardIP"] = txtLEDboardIP.Text;
            if (dicConfig.Keys.Contains("PrintName"))
                dicConfig["PrintName"] = txtPrintName.Text;
            if (dicConfig.Keys.Contains("PackingScaleExist"))
                dicConfig["PackingScaleExist"] = cbPackingScaleExist.Checked ? "Y":"N";
            if(dicConfig.Keys.Contains("PrintPackingLabel"))
                dicConfig["PrintPackingLabel"] = cbPrintPackingLabel.Checked ? "Y" : "N";
            // Set only after every entry is written, so a dialog closed without Save leaves the
            // flag untouched.
            ConfigModel.IsSave = true;
            Close();
        }
        #endregion
    }
}
