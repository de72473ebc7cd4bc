using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Model;

namespace FormSystem.Forms
{
    /// <summary>新增工单：配方、产品、批数、线别、日期</summary>
    public class frm_WorkOrderAdd : frm_DialogBase
    {
        public event Action EndAddWorkOrder;
        public readonly ComboBox cmbFormula;
        public readonly TextBox txtProductNo, txtLineID;
        public readonly NumericUpDown numBatch;
        public readonly DateTimePicker dtpFormDate;

        public frm_WorkOrderAdd(Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, List<MenuParamModel> authList, Dictionary<string, string> loginUser)
            : base("frm_WorkOrderAdd", "工单", cfg, formLangs, langs, loginUser)
        {
            this.authList = authList;
            cmbFormula = AddField("配方", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            txtProductNo = AddField("产品", new TextBox());
            numBatch = AddField("批数", new NumericUpDown { Minimum = 1, Maximum = 9999 });
            txtLineID = AddField("线别", new TextBox { Text = "A" });
            dtpFormDate = AddField("日期", new DateTimePicker());
            DataTable dt = new B_Formula(ConnectionString).GetFormula();
            cmbFormula.DisplayMember = "FormulaCode";
            cmbFormula.ValueMember = "GUID";
            cmbFormula.DataSource = dt;
        }

        public override bool Save()
        {
            DataRowView formula = cmbFormula.SelectedItem as DataRowView;
            if (formula == null) return Refuse("W0103", "请选择配方!");
            decimal total;
            decimal.TryParse(formula["MaterialTotalWeight"].ToString(), out total);
            WorkOrderModel wom = new WorkOrderModel
            {
                FormulaGUID = formula["GUID"].ToString(),
                ProductNo = txtProductNo.Text.Trim(),
                OrderBatchNum = (int)numBatch.Value,
                OrderWeight = total * numBatch.Value,
                LineID = txtLineID.Text.Trim(),
                FormDate2 = dtpFormDate.Value
            };
            B_WorkOrder b = new B_WorkOrder(ConnectionString);
            if (b.CheckBucketMaterial(wom)) return Refuse("W0418", "配方中有物料未放置料罐!");
            b.AddWorkOrder(wom);
            EndAddWorkOrder?.Invoke();
            return true;
        }
    }

    /// <summary>工单查询条件：写回所属 frm_WorkOrder 的 strProductNo, DateF, DateT, ltState</summary>
    public class frm_WorkOrderQuery : frm_DialogBase
    {
        public event Action EndQuery;
        public readonly TextBox txtProductNo;
        public readonly DateTimePicker dtpFrom, dtpTo;
        public readonly CheckedListBox chkStates;

        public frm_WorkOrderQuery(Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs)
            : base("frm_WorkOrderQuery", "查询", cfg, formLangs, langs)
        {
            Height = 380;
            txtProductNo = AddField("产品", new TextBox());
            dtpFrom = AddField("开始日期", new DateTimePicker { ShowCheckBox = true, Checked = false });
            dtpTo = AddField("结束日期", new DateTimePicker { ShowCheckBox = true, Checked = false });
            chkStates = AddField("状态", new CheckedListBox { Height = 90 });
            chkStates.Items.AddRange(new object[] { "0", "1", "2", "3" });
        }

        public override bool Save()
        {
            frm_WorkOrder owner = (frm_WorkOrder)Owner;
            owner.strProductNo = txtProductNo.Text.Trim();
            owner.DateF = dtpFrom.Checked ? dtpFrom.Value.Date : (DateTime?)null;
            owner.DateT = dtpTo.Checked ? dtpTo.Value.Date.AddDays(1) : (DateTime?)null;
            List<string> states = new List<string>();
            foreach (object o in chkStates.CheckedItems) states.Add(o.ToString());
            owner.ltState = states;
            EndQuery?.Invoke();
            return true;
        }
    }

    /// <summary>修改工单目标批数，不得小于已完成批数</summary>
    public class frm_WorkOrderModBatch : frm_DialogBase
    {
        public event frm_WorkOrder.PopEventArgs2 ChangeTargetBatch;
        public event Action EndModifyWorkOrder;
        public readonly NumericUpDown numTarget;
        private readonly WorkOrderModel wom;

        public frm_WorkOrderModBatch(WorkOrderModel wom, Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, DictionaryEx<string, Hashtable> GlobalEvent, Dictionary<string, string> loginUser)
            : base("frm_WorkOrderModBatch", wom.WorkOrderNo, cfg, formLangs, langs, loginUser)
        {
            this.wom = wom;
            this.GlobalEvent = GlobalEvent;
            numTarget = AddField("目标批数", new NumericUpDown { Minimum = 1, Maximum = 9999, Value = Math.Max(1, wom.TargetBatchNum) });
        }

        public override bool Save()
        {
            wom.TargetBatchNum = (int)numTarget.Value;
            B_WorkOrder b = new B_WorkOrder(ConnectionString);
            if (!b.isTargetBatchNumOK(wom)) return Refuse("W0420", "目标批数不能小于已完成批数!");
            b.UpdateWorkOrder(wom);
            ChangeTargetBatch?.Invoke(wom);
            EndModifyWorkOrder?.Invoke();
            return true;
        }
    }

    /// <summary>调整未完成工单的生产顺序（上移/下移交换 SortID）</summary>
    public class frm_WorkOrderModSort : frm_DialogBase
    {
        public event Action EndModifyWorkOrderSort;
        public readonly DataGridView dgvSort = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AllowUserToAddRows = false };
        private readonly B_WorkOrder b;

        public frm_WorkOrderModSort(Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, Dictionary<string, string> loginUser)
            : base("frm_WorkOrderModSort", "工单排序", cfg, formLangs, langs, loginUser)
        {
            Height = 420;
            fields.Visible = false;
            Controls.Add(dgvSort);
            dgvSort.BringToFront();
            btnOK.Text = "上移";
            Button btnDown = new Button { Text = "下移" };
            btnOK.Parent.Controls.Add(btnDown);
            btnDown.Click += (s, e) => Move(1);
            b = new B_WorkOrder(ConnectionString);
            Bind();
        }

        private void Bind()
        {
            DataView dv = b.GetWorkOrder("", null, null, new List<string> { "0", "1", "2" }, false).DefaultView;
            dv.Sort = "SortID";
            dgvSort.DataSource = dv.ToTable();
        }

        /// <summary>与上一行(-1)或下一行(1)交换顺序</summary>
        public bool Move(int step)
        {
            if (dgvSort.CurrentRow == null) return false;
            int i = dgvSort.CurrentRow.Index, j = i + step;
            if (j < 0 || j >= dgvSort.Rows.Count) return false;
            DataTable dt = (DataTable)dgvSort.DataSource;
            int sort1 = dt.Rows[i]["SortID"] == DBNull.Value ? i : Convert.ToInt32(dt.Rows[i]["SortID"]);
            int sort2 = dt.Rows[j]["SortID"] == DBNull.Value ? j : Convert.ToInt32(dt.Rows[j]["SortID"]);
            if (sort1 == sort2) sort2 = sort1 + step;
            b.UpdateWorkOrderSort(Convert.ToInt32(dt.Rows[i]["id"]), Convert.ToInt32(dt.Rows[j]["id"]), sort1, sort2);
            Bind();
            dgvSort.CurrentCell = dgvSort.Rows[j].Cells[0];
            EndModifyWorkOrderSort?.Invoke();
            return true;
        }

        public override bool Save() { Move(-1); return false; }
    }

    /// <summary>工单配方及称量参数（只读）</summary>
    public class frm_WorkOrderFormula : frm_DialogBase
    {
        public readonly DataGridView dgvFormula = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public frm_WorkOrderFormula(string workOrderNo, Dictionary<string, string> cfg, Dictionary<string, Hashtable> langs, Dictionary<string, Hashtable> formLangs)
            : base("frm_WorkOrderFormula", workOrderNo, cfg, formLangs, langs)
        {
            Width = 760; Height = 420;
            fields.Visible = false;
            btnOK.Visible = false;
            Controls.Add(dgvFormula);
            dgvFormula.BringToFront();
            dgvFormula.DataSource = new B_WorkOrder(ConnectionString).GetWorkOrderFormula(workOrderNo);
        }
    }
}
