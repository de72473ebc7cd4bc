/*
 * 称重桶参数设置（MI0516）：列出本机台已配置料桶的管道的停止参数（t_BAS_MachineParameter 中
 * ScaleNo 为 "管道类型-管道号" 的行），修改后存档。
 */
using ComponentParts;
using FormSystem.BLL.AWS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0516")]
    public partial class frm_BucketParamSetting : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_Config bc;
        /// <summary>称重桶参数表</summary>
        private DataTable dtParameter = new DataTable();

        [ImportingConstructor]
        public frm_BucketParamSetting([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_BucketParamSetting_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bc = new B_Config(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bc = new B_Config();
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        private void BindDgv()
        {
            dtParameter = bc.GetBucketParameter();
            dgvParameter.DataSource = dtParameter;
            foreach (string col in new[] { "id", "Corp", "MachineID" })
                dgvParameter.Columns[col].Visible = false;
            dgvParameter.Columns["ScaleNo"].ReadOnly = true;
        }

        /// <summary>
        /// 存档
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bc.SaveDefaultParameter(dtParameter, dgvParameter);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void dgvParameter_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { MessageBox.Show(e.Exception.Message); }
    }
}
