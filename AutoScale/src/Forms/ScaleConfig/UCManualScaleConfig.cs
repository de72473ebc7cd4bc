/*
 * Edits the manual weighing settings. On construction it applies translated control texts, then
 * fills the text boxes and the check box from the first row of the ManualScaleConfig XML table.
 * The save item of the right-click menu parses the four numeric fields in order and stops at the
 * first one that is blank or not a decimal. It then writes all five values back and posts a
 * timestamped RefreshManualScaleConfig entry to the global event dictionary so other code can
 * reload. Load, save and mapping-file errors are logged rather than thrown.
 */
using Common;
using FrmTemp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ComponentParts;
using FilesOperation;
using System.Data;

namespace AutoScale.Forms.ScaleConfig
{
    public partial class UCManualScaleConfig : UCTemp
    {
        /// <summary>
        /// Leaves both dictionaries empty and skips translation and loading, so the caller must
        /// call SetLanguage and OnRefresh itself.
        /// </summary>
        public UCManualScaleConfig()
        {
            InitializeComponent();
        }

        //字典配置
        protected Dictionary<string, string> dicConfig = new Dictionary<string, string>();
        /// <summary>
        /// These are language tables keyed by language; SetLanguage hands them to Veltevex only when Veltevex
        /// has none yet.
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();
        /// <summary>
        /// 全局事件(部件容器导出的GlobalEvent)
        /// </summary>
        protected DictionaryEx<string, Hashtable> dicGlobalEvent = new DictionaryEx<string, Hashtable>();
        /// <summary>
        /// 初始化（加载数据配置，和多语言）
        /// </summary>
        /// <param name="dicConfig"></param>
        /// <param name="dicLanguages"></param>
        public UCManualScaleConfig(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, DictionaryEx<string, Hashtable> dicGlobalEvent)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicGlobalEvent = dicGlobalEvent;
            // Translation needs InitializeComponent and the fields assigned above. OnRefresh runs
            // after it and only sets the input boxes and the check state, so it does not undo
            // translated captions.
            this.SetLanguage();
            this.OnRefresh();
        }

        /// <summary>
        /// 数据刷新
        /// </summary>
        public override void OnRefresh()
        {
            try
            {
                // Only the first row is read, and a missing or empty table leaves the current
                // field values unchanged.
                DataTable dtManualScaleConfig = XMLHelper.GetXmlToDataTable("ManualScaleConfig");
                if (dtManualScaleConfig != null && dtManualScaleConfig.Rows.Count > 0)
                {
                    this.tbZeroUpperlimit.Text = dtManualScaleConfig.Rows[0]["ZeroUpperlimit"].ToString();
                    this.tbZeroLowerlimit.Text = dtManualScaleConfig.Rows[0]["ZeroLowerlimit"].ToString();
                    this.tbZeroStableTimes.Text = dtManualScaleConfig.Rows[0]["ZeroStableTimes"].ToString();
                    this.tbWeightStableTimes.Text = dtManualScaleConfig.Rows[0]["WeightStableTimes"].ToString();
                    // Any value other than exactly "Y", such as "y" or an empty cell, unchecks the
                    // box; this matches the Y/N written on save.
                    this.ManualTareCheckBox.Checked = (dtManualScaleConfig.Rows[0]["IsManualTare"].ToString() == "Y");
                }
            }
            catch (Exception ex)
            {
                // A missing column also lands here, and any fields already filled before it stay
                // filled.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                decimal zeroUpperlimit = 0;
                decimal zeroLowerlimit = 0;
                decimal zeroStableTimes = 0;
                decimal weightStableTimes = 0;

                // The template's {0} is filled with the caption of the first field that fails, so
                // a single save shows at most one message.
                string errtips = Veltevex.LanguageTips("W1263", "{0} 必须为数字格式");
                if (string.IsNullOrWhiteSpace(tbZeroUpperlimit.Text) || !decimal.TryParse(tbZeroUpperlimit.Text, out zeroUpperlimit))
                {
                    // Both ASCII and full-width colons are stripped, so a caption ending in "："
                    // appears in the message without it.
                    errtips = string.Format(errtips, lbZeroUpper.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(errtips);
                    this.tbZeroUpperlimit.SelectAll();
                    return;
                }
                else if (string.IsNullOrWhiteSpace(tbZeroLowerlimit.Text) || !decimal.TryParse(tbZeroLowerlimit.Text, out zeroLowerlimit))
                {
                    errtips = string.Format(errtips, lbZeroLower.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(errtips);
                    this.tbZeroLowerlimit.SelectAll();
                    return;
                }
                else if (string.IsNullOrWhiteSpace(tbZeroStableTimes.Text) || !decimal.TryParse(tbZeroStableTimes.Text, out zeroStableTimes))
                {
                    errtips = string.Format(errtips, lbZeroStableTimes.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(errtips);
                    this.tbZeroStableTimes.SelectAll();
                    return;
                }
                else if (string.IsNullOrWhiteSpace(tbWeightStableTimes.Text) || !decimal.TryParse(tbWeightStableTimes.Text, out weightStableTimes))
                {
                    errtips = string.Format(errtips, lbWeightStableTimes.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(errtips);
                    this.tbWeightStableTimes.SelectAll();
                    return;
                }

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                // Values are written from the parsed decimals rather than the raw text, so " 5.0 "
                // is saved as "5.0" without the spaces.
                dicParams.Add("ZeroUpperlimit", zeroUpperlimit.ToString());
                dicParams.Add("ZeroLowerlimit", zeroLowerlimit.ToString());
                dicParams.Add("ZeroStableTimes", zeroStableTimes.ToString());
                dicParams.Add("WeightStableTimes", weightStableTimes.ToString());
                dicParams.Add("IsManualTare", this.ManualTareCheckBox.Checked ? "Y" : "N");
                // This line is reached only when all four fields parsed; any earlier return leaves
                // the stored configuration untouched.
                XMLHelper.SaveXMLNodesValue("ManualScaleConfig", dicParams);
                MessageBox.Show(Veltevex.LanguageTips("A599", "执行成功"));

                //执行后，尝试将配置加载到内存中
                Hashtable htbl = new Hashtable();
                // A fresh timestamp gives every save a new value even when the key already exists.
                // The indexer then replaces the old entry, where Add would throw on the duplicate
                // key.
                htbl.Add("Refresh", DateTime.Now);
                if (dicGlobalEvent.ContainsKey("RefreshManualScaleConfig"))
                    dicGlobalEvent["RefreshManualScaleConfig"] = htbl;
                else
                    dicGlobalEvent.Add("RefreshManualScaleConfig", htbl);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }
        }


        /// <summary>
        /// 右键菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCManualScaleConfig_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // MousePosition is in screen coordinates, which this Show overload expects; the
                // save command is reached only through this menu.
                this.cms.Show(MousePosition.X, MousePosition.Y);
            }
        }

        #region 多语言处理

        /// <summary>
        /// 当前窗体中的控件多语言处理
        /// </summary>
        public void SetLanguage()
        {
            //1、加载Form-Word语言映射列表，这个可以在窗体中缓存起来。
            List<WordLangMappingModel> modelList = new List<WordLangMappingModel>();
            PublicFrmTemp publicFrmTemp = new PublicFrmTemp();

            // modelList was just created empty, so the mapping file is read again on every call.
            if (modelList.Count <= 0) modelList = LoadFormWordMapping();
            // Veltevex's shared tables are replaced only when they are empty, so tables already set
            // there take precedence over the ones passed in.
            if (Veltevex.dicLanguages.Count <= 0) Veltevex.dicLanguages = dicLanguages;

            //窗体多语言处理
            publicFrmTemp.SetFormLanguage(this, Veltevex.Language, modelList, Veltevex.dicLanguages);
        }

        /// <summary>
        /// 加载Form-Word语言映射列表
        /// </summary>
        public List<WordLangMappingModel> LoadFormWordMapping()
        {
            List<WordLangMappingModel> modelList = new List<WordLangMappingModel>();
            try
            {
                string filePath = Veltevex.WordLangMapping;
                // A missing file is not treated as an error; an empty list is returned.
                if (System.IO.File.Exists(filePath))
                {
                    System.Xml.XmlDocument doc = new XmlDocument();
                    doc.Load(filePath);
                    XmlNode xmlList = doc.SelectSingleNode("Root");

                    modelList.Clear();
                    WordLangMappingModel model;
                    // Expected layout: Root holds one element per form with a Name attribute, and
                    // each form holds one element per control with ControlName and WordCode. Every
                    // control entry records the name of its parent form.
                    foreach (XmlNode xnl in xmlList.ChildNodes)
                    {
                        foreach (XmlNode xnl1 in xnl.ChildNodes)
                        {
                            model = new WordLangMappingModel();
                            model.FormName = xnl.Attributes["Name"].Value;
                            model.ControlName = xnl1.Attributes["ControlName"].Value;
                            model.WordCode = xnl1.Attributes["WordCode"].Value;
                            modelList.Add(model);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing Root node or attribute ends reading here, and the entries gathered so
                // far are still returned.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.AutoScale);
            }

            return modelList;
        }

        #endregion
    }
}
