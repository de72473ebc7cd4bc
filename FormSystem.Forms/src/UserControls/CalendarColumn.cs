using System;
using System.Windows.Forms;

namespace FormSystem.UserControls
{
    /// <summary>
    /// 时间（HH:mm）列：编辑时显示时间选择控件，值为 "HH:mm" 字符串
    /// </summary>
    public class CalendarColumn : DataGridViewColumn
    {
        public CalendarColumn() : base(new CalendarCell()) { }
    }

    public class CalendarCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(CalendarEditingControl); } }

        public override Type ValueType { get { return typeof(string); } }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            CalendarEditingControl ctl = (CalendarEditingControl)DataGridView.EditingControl;
            DateTime t;
            ctl.Value = DateTime.TryParse(Convert.ToString(initialFormattedValue), out t) ? t : DateTime.Today;
        }
    }

    internal class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        public CalendarEditingControl()
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = "HH:mm";
            ShowUpDown = true;
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor { get { return base.Cursor; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public object EditingControlFormattedValue
        {
            get { return Value.ToString("HH:mm"); }
            set { DateTime t; if (DateTime.TryParse(Convert.ToString(value), out t)) Value = t; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return EditingControlFormattedValue; }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { Font = style.Font; }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Up: case Keys.Down: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageDown: case Keys.PageUp:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll) { }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null) EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }
}
