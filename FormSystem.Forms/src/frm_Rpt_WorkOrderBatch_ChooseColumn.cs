/*
 * A dialog that lists the columns passed in as checkable items and hands back the ticked ones
 * through the ChooseColumnCompleted event. Load builds a B_Rpt_WorkOrderBatch from the
 * configuration and fills the list with GenCheckBox, which shows each entry as caption then key.
 * OK parses the ticked item texts back into a key-to-caption dictionary, raises the event and
 * closes with DialogResult.OK. Cancel closes through the DialogResult set on the button in the
 * designer.
 */
using FormSystem.BLL.Forms;
using FormSystem.Forms.frmTemplates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    /// <summary>
    /// 选择打印列
    /// </summary>
    public class frm_Rpt_WorkOrderBatch_ChooseColumn : FrmTemp4
    {
        /// <summary>
        /// 选择打印列完成委托
        /// </summary>
        /// <param name="pDicColumnsPrint"></param>
        public delegate void DelegChooseColumnCompleted(Dictionary<string, string> pDicColumnsPrint);
        /// <summary>
        /// 选择打印列完成事件
        /// </summary>
        public event DelegChooseColumnCompleted ChooseColumnCompleted;
        /// <summary>
        /// Built in Load, with the same configuration rules as the connection choice there.
        /// </summary>
        B_Rpt_WorkOrderBatch brw;
        /// <summary>
        /// Maps column key to caption as given by the caller; the list items are built from it.
        /// </summary>
        Dictionary<string, string> DicAllColumns = null;
        /// <summary>
        /// Null until the first OK; after that, the same instance is cleared and refilled on each
        /// OK.
        /// </summary>
        Dictionary<string, string> DicColumnsPrint = null;
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_WorkOrderBatch_ChooseColumn(Dictionary<string, string> pDicAllColumns, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages,
            Dictionary<string, Hashtable> dicFormLanguages) 
        {
            InitializeComponent();

            DicAllColumns = pDicAllColumns;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        private void frm_Rpt_WorkOrderBatch_ChooseColumn_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                // Needs both keys present and non-null. The connstring template receives DBIP as
                // {0} and 15 as {1}; otherwise the default constructor is used.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                {
                    brw = new B_Rpt_WorkOrderBatch(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    brw = new B_Rpt_WorkOrderBatch();
                }
                GenCheckBox(DicAllColumns);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
        /// <summary>
        /// 动态生成在checkbox
        /// </summary>
        void GenCheckBox(Dictionary<string,string> pDicAllColumns)
        {
            try
            {
                // With no columns the list stays empty, and OK then sends an empty dictionary.
                if (pDicAllColumns == null)
                {
                    return;
                }
                DataTable dt = new DataTable();
                dt.Columns.Add("name");
                dt.Columns.Add("value");
                foreach (KeyValuePair<string,string> kvp in DicAllColumns)
                {
                    // For example, key ActualWeight with caption Weight shows as "Weight  -
                    // ActualWeight". Items follow the dictionary's enumeration order and start
                    // unticked.
                    chkListPrintColumn.Items.Add(kvp.Value + "  -  " + kvp.Key);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 记住用户传入字典中打印的列
        /// </summary>
        void _ReadCheckedListBox()
        {
            try
            {
                // Subscribers receive this same instance every time, so its contents change on the
                // next OK unless they copy it.
                if (DicColumnsPrint == null)
                {
                    DicColumnsPrint = new Dictionary<string, string>();
                }
                else
                {
                    DicColumnsPrint.Clear();
                }
                for (int i = 0; i < chkListPrintColumn.CheckedItems.Count; i++)
                {
                    string sValue = chkListPrintColumn.GetItemText(chkListPrintColumn.CheckedItems[i]);
                    // Splits on the "  -  " separator written above: "Weight  -  ActualWeight"
                    // gives caption "Weight" and key "ActualWeight".
                    string[] sTemp = sValue.Split(new[] { "  -  " }, StringSplitOptions.None);
                    if (sTemp != null && sTemp.Length >= 2)
                    {
                        // Restores the key-to-caption direction of DicAllColumns. A duplicate key
                        // throws ArgumentException, which is rethrown and shown by btnOK_Click.
                        DicColumnsPrint.Add(sTemp[1], sTemp[0]);
                    }
                   
                }
            }
            catch
            {
                throw;
            }
           
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                _ReadCheckedListBox();
                // With no subscriber, nothing is raised and the dialog stays open.
                if (ChooseColumnCompleted != null)
                {
                    ChooseColumnCompleted(DicColumnsPrint);
                    // On a modal dialog, setting DialogResult closes it and returns OK to the
                    // caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 清理使用过的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkListPrintColumn = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.Location = new System.Drawing.Point(320, 406);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(461, 406);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkListPrintColumn
            // 
            this.chkListPrintColumn.CheckOnClick = true;
            this.chkListPrintColumn.FormattingEnabled = true;
            this.chkListPrintColumn.Location = new System.Drawing.Point(33, 51);
            this.chkListPrintColumn.Name = "chkListPrintColumn";
            this.chkListPrintColumn.Size = new System.Drawing.Size(511, 340);
            this.chkListPrintColumn.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "选择列印的项目";
            // 
            // frm_Rpt_WorkOrderBatch_ChooseColumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 442);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkListPrintColumn);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_WorkOrderBatch_ChooseColumn";
            this.ShowIcon = false;
            this.Text = "打印/导出设置";
            this.Load += new System.EventHandler(this.frm_Rpt_WorkOrderBatch_ChooseColumn_Load);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.chkListPrintColumn, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// CheckOnClick is set in the designer, so a single click toggles an item.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chkListPrintColumn;
        private System.Windows.Forms.Label label1;
    }
}
