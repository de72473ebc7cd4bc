using System;
using System.Data;
using System.Windows.Forms;

namespace MenuRole.Forms
{
    public partial class frm_template
    {
        private TableLayoutPanel fieldPanel;
        private FlowLayoutPanel buttonPanel;

        /// <summary>
        /// 在字段区加一行：标签和控件（控件名 name，标签名 lbl+name）
        /// </summary>
        protected T AddField<T>(string name, string caption, T ctl) where T : Control
        {
            if (fieldPanel == null)
            {
                fieldPanel = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
                Controls.Add(fieldPanel);
                fieldPanel.BringToFront();
            }
            fieldPanel.Controls.Add(new Label { Name = "lbl" + name, Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            ctl.Name = name;
            ctl.Width = 220;
            fieldPanel.Controls.Add(ctl);
            return ctl;
        }

        /// <summary>
        /// 在按钮区加一个按钮
        /// </summary>
        protected Button AddButton(string name, string caption, EventHandler click)
        {
            if (buttonPanel == null)
            {
                buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
                Controls.Add(buttonPanel);
                buttonPanel.BringToFront();
            }
            Button btn = new Button { Name = name, Text = caption, AutoSize = true };
            btn.Click += (s, e) =>
            {
                try { click(s, e); }
                catch (Exception ex) { FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.MENU); MessageBox.Show(ex.Message); }
            };
            buttonPanel.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// 填满其余区域的只读表格
        /// </summary>
        protected DataGridView AddGrid(string name)
        {
            DataGridView dgv = new DataGridView { Name = name, Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            Controls.Add(dgv);
            dgv.BringToFront();
            return dgv;
        }

        /// <summary>
        /// 下拉框绑定表的两列
        /// </summary>
        protected static void BindCombo(ComboBox cbx, DataTable dt, string value, string text)
        {
            cbx.DropDownStyle = ComboBoxStyle.DropDownList;
            cbx.DisplayMember = text;
            cbx.ValueMember = value;
            cbx.DataSource = dt;
        }
    }
}
