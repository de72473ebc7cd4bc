using FormSystem.Forms.frmTemplates;
namespace FormSystem.Forms
{
    partial class frm_TankStorageAdd : FrmTemp4
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblBarcode = new System.Windows.Forms.Label();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.dgvTanks = new System.Windows.Forms.DataGridView();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTanks)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblBarcode);
            this.pnlTop.Controls.Add(this.txtBarcode);
            this.pnlTop.Controls.Add(this.btnAdd);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(800, 45);
            // 
            // lblBarcode
            // 
            this.lblBarcode.AutoSize = true;
            this.lblBarcode.Location = new System.Drawing.Point(12, 15);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Text = "物料条码";
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(80, 12);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(250, 21);
            this.txtBarcode.TabIndex = 0;
            this.txtBarcode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBarcode_KeyDown);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(345, 9);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 27);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "入库";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dgvTanks
            // 
            this.dgvTanks.AllowUserToAddRows = false;
            this.dgvTanks.AllowUserToDeleteRows = false;
            this.dgvTanks.BackgroundColor = System.Drawing.Color.White;
            this.dgvTanks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTanks.Name = "dgvTanks";
            this.dgvTanks.ReadOnly = true;
            this.dgvTanks.RowHeadersVisible = false;
            // 
            // frm_TankStorageAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.dgvTanks);
            this.Controls.Add(this.pnlTop);
            this.Controls.SetChildIndex(this.dgvTanks, 0);   // docked last: below the inherited A+/A- toolstrip
            this.Name = "frm_TankStorageAdd";
            this.ShowIcon = false;
            this.Text = "入库处理";
            this.Load += new System.EventHandler(this.frm_TankStorageAdd_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTanks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.TextBox txtBarcode;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.DataGridView dgvTanks;
    }
}
