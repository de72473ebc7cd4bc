using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 恒温斜率控制参数配置：编辑 XML\Config.xml 的 TRCConfig 节（C, Gn, 高/低速转速与时间, 间隔时间, 转速变化范围）
    /// </summary>
    public class TRCConfig : Form
    {
        public static readonly string[] Keys = { "C", "Gn", "HighSpeed", "HighTime", "LowSpeed", "LowTime", "IntervalTime", "RotateSpeedChangeRange" };
        private readonly DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly DataTable dt = new DataTable();

        public TRCConfig()
        {
            Text = "恒温斜率控制参数配置";
            Width = 400; Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            Button btnSave = new Button { Text = "保存", Dock = DockStyle.Bottom };
            btnSave.Click += (s, e) => Save();
            Controls.Add(dgv);
            Controls.Add(btnSave);
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            DataTable saved = XMLHelper.GetXmlToDataTable("TRCConfig");
            foreach (string key in Keys)
                dt.Rows.Add(key, saved != null && saved.Columns.Contains(key) ? saved.Rows[0][key] : "");
            dgv.DataSource = dt;
            dt.Columns["Name"].ReadOnly = true;
        }

        /// <summary>校验为数字后保存</summary>
        public void Save()
        {
            dgv.EndEdit();
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                decimal d;
                if (!decimal.TryParse(dr["Value"].ToString(), out d))
                {
                    MessageBox.Show(dr["Name"] + " 必须为数字格式");
                    return;
                }
                values[dr["Name"].ToString()] = dr["Value"].ToString();
            }
            XMLHelper.SaveXMLNodesValue("TRCConfig", values);
            DialogResult = DialogResult.OK;
        }
    }
}
