using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Model;

namespace FormSystem.Forms
{
    /// <summary>新增物料（料号、品名、类别、单位、条码重量、有效期）</summary>
    public class frm_MaterialsAdd : frm_DialogBase
    {
        public event Action<string> EndAddPart;
        public readonly TextBox txtPartNo, txtPartName, txtUnits, txtUnitBarcodeWeight, txtUsefulLife, txtNotes;
        public readonly ComboBox cmbPartClass;

        public frm_MaterialsAdd(string title, string addText, Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, Dictionary<string, string> loginUser)
            : base("frm_MaterialsAdd", title + " - " + addText, cfg, formLangs, langs, loginUser)
        {
            txtPartNo = AddField("料号", new TextBox());
            txtPartName = AddField("品名", new TextBox());
            cmbPartClass = AddField("物料类别", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            cmbPartClass.Items.AddRange(new object[] { "5", "2" });
            cmbPartClass.SelectedIndex = 0;
            txtUnits = AddField("单位", new TextBox());
            txtUnitBarcodeWeight = AddField("条码重量", new TextBox { Text = "0" });
            txtUsefulLife = AddField("有效期(天)", new TextBox { Text = "0" });
            txtNotes = AddField("备注", new TextBox());
        }

        public override bool Save()
        {
            decimal weight; int life;
            if (string.IsNullOrWhiteSpace(txtPartNo.Text) || string.IsNullOrWhiteSpace(txtPartName.Text))
                return Refuse("W0001", "料号和品名不能为空!");
            if (!decimal.TryParse(txtUnitBarcodeWeight.Text, out weight) || !int.TryParse(txtUsefulLife.Text, out life))
                return Refuse("W1263", "必须为数字格式");
            B_MaterialAndTanks b = new B_MaterialAndTanks(ConnectionString);
            if (b.IsPartNoExist(txtPartNo.Text.Trim()))
                return Refuse("W0002", "料号已存在!");
            string user = dicLoginUser != null && dicLoginUser.ContainsKey("UserName") ? dicLoginUser["UserName"] : Common.Veltevex.UserName;
            b.AddPart(txtPartNo.Text.Trim(), txtPartName.Text.Trim(), cmbPartClass.Text, txtUnits.Text, weight, life, txtNotes.Text, user);
            EndAddPart?.Invoke(txtPartNo.Text.Trim());
            return true;
        }
    }

    /// <summary>选择物料：按类别列出物料，同组料罐须为同一物料</summary>
    public class frm_PartsSearch : frm_DialogBase
    {
        public event Action<string> FinishSearch;
        public readonly TextBox txtFilter;
        public readonly DataGridView dgvParts = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AllowUserToAddRows = false };
        private readonly string id, group;
        private B_MaterialAndTanks b;

        public frm_PartsSearch(List<string> types, string id, string group, Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs)
            : base("frm_PartsSearch", "物料", cfg, formLangs, langs)
        {
            this.id = id;
            this.group = group;
            Height = 480;
            txtFilter = AddField("料号/品名", new TextBox());
            fields.Dock = DockStyle.Top; fields.Height = 36;
            Controls.Add(dgvParts);
            dgvParts.BringToFront();
            b = new B_MaterialAndTanks(ConnectionString);
            DataTable dt = b.GetMaterials(types);
            dgvParts.DataSource = dt;
            txtFilter.TextChanged += (s, e) => dt.DefaultView.RowFilter = string.Format("PartNo like '%{0}%' or PartName like '%{0}%'", txtFilter.Text.Replace("'", "''"));
            dgvParts.CellDoubleClick += (s, e) => btnOK.PerformClick();
        }

        public override bool Save()
        {
            if (dgvParts.CurrentRow == null) return false;
            DataRowView row = (DataRowView)dgvParts.CurrentRow.DataBoundItem;
            string partNo = row["PartNo"].ToString();
            if (!string.IsNullOrEmpty(group) && b.IsBucketGroupExist(id, group, partNo + "-" + row["PartName"]))
                return Refuse("W0556", "同一料罐组只能放同一种物料!");
            FinishSearch?.Invoke(partNo);
            return true;
        }
    }

    /// <summary>修改料罐组别，同组料罐须为同一物料</summary>
    public class frm_BucketGroupModify : frm_DialogBase
    {
        public event Action<string> FinishModify;
        public readonly TextBox txtGroup;
        private readonly string id, partNo;

        public frm_BucketGroupModify(string id, string partNo, Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs)
            : base("frm_BucketGroupModify", "料罐组别", cfg, formLangs, langs)
        {
            this.id = id;
            this.partNo = partNo;
            txtGroup = AddField("组别", new TextBox());
        }

        public override bool Save()
        {
            if (string.IsNullOrWhiteSpace(txtGroup.Text)) return Refuse("W0555", "组别不能为空!");
            if (new B_MaterialAndTanks(ConnectionString).IsBucketGroupExist(id, txtGroup.Text.Trim(), partNo))
                return Refuse("W0556", "同一料罐组只能放同一种物料!");
            FinishModify?.Invoke(txtGroup.Text.Trim());
            return true;
        }
    }

    /// <summary>新增班次方案</summary>
    public class frm_ShiftsA : frm_DialogBase
    {
        public event Action<string> EndAddShifts;
        public readonly TextBox txtShiftNo, txtNotes;

        public frm_ShiftsA(Dictionary<string, string> cfg, Dictionary<string, Hashtable> formLangs, Dictionary<string, Hashtable> langs, Dictionary<string, string> loginUser)
            : base("frm_ShiftsA", "班次", cfg, formLangs, langs, loginUser)
        {
            txtShiftNo = AddField("班次方案", new TextBox());
            txtNotes = AddField("备注", new TextBox());
        }

        public override bool Save()
        {
            if (string.IsNullOrWhiteSpace(txtShiftNo.Text)) return Refuse("W0580", "班次方案不能为空!");
            B_Shifts b = new B_Shifts(ConnectionString);
            if (b.isShiftExisting(txtShiftNo.Text.Trim())) return Refuse("W0581", "班次方案已存在!");
            b.AddShifts(new ShiftsModel { ShiftNo = txtShiftNo.Text.Trim(), Notes = txtNotes.Text });
            EndAddShifts?.Invoke(txtShiftNo.Text.Trim());
            return true;
        }
    }

    /// <summary>新增料罐</summary>
    public class frm_TanksConfigAdd : frm_DialogBase
    {
        public event Action AfterAdd;
        public readonly NumericUpDown numAreaNo, numPlcBucketNo, numChannelNum;
        public readonly TextBox txtBucketGroup, txtBucketNo;

        public frm_TanksConfigAdd(Dictionary<string, string> cfg, Dictionary<string, Hashtable> langs, Dictionary<string, Hashtable> formLangs)
            : base("frm_TanksConfigAdd", "料罐", cfg, formLangs, langs)
        {
            numAreaNo = AddField("区域", new NumericUpDown { Minimum = 1, Maximum = 99 });
            txtBucketGroup = AddField("组别", new TextBox());
            txtBucketNo = AddField("料罐编号", new TextBox());
            numPlcBucketNo = AddField("PLC料罐号", new NumericUpDown { Minimum = 0, Maximum = 9999 });
            numChannelNum = AddField("通道数", new NumericUpDown { Minimum = 1, Maximum = 99 });
        }

        public override bool Save()
        {
            if (string.IsNullOrWhiteSpace(txtBucketNo.Text)) return Refuse("W0013", "料罐编号不能为空!");
            BucketsModel bm = new BucketsModel { AreaNo = (int)numAreaNo.Value, BucketGroup = txtBucketGroup.Text.Trim(), BucketNo = txtBucketNo.Text.Trim(), PlcBucketNo = (int)numPlcBucketNo.Value, ChannelNum = (int)numChannelNum.Value };
            B_TanksConfig b = new B_TanksConfig(ConnectionString);
            if (b.IsBucketNoExist(bm)) return Refuse("W0557", "料罐编号已存在!");
            b.AddBucketNo(bm);
            AfterAdd?.Invoke();
            return true;
        }
    }

    /// <summary>选择料罐的出料通道（1..通道数）</summary>
    public class frm_TanksChannelSelect : frm_DialogBase
    {
        public event Action<int> AfterAdd;
        public readonly ComboBox cmbChannel;

        public frm_TanksChannelSelect(int channelNum, Dictionary<string, string> cfg, Dictionary<string, Hashtable> langs, Dictionary<string, Hashtable> formLangs)
            : base("frm_TanksChannelSelect", "通道", cfg, formLangs, langs)
        {
            cmbChannel = AddField("通道", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            for (int i = 1; i <= channelNum; i++) cmbChannel.Items.Add(i);
            if (channelNum > 0) cmbChannel.SelectedIndex = 0;
        }

        public override bool Save()
        {
            if (cmbChannel.SelectedItem == null) return false;
            AfterAdd?.Invoke((int)cmbChannel.SelectedItem);
            return true;
        }
    }
}
