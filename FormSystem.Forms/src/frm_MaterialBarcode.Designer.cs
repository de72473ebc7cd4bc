using FormSystem.Forms.frmTemplates;
namespace FormSystem.Forms
{
    partial class frm_MaterialBarcode : FrmTemp4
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
            this.lblBarcode = new System.Windows.Forms.Label();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.lblBucketNo = new System.Windows.Forms.Label();
            this.cboBucketNo = new System.Windows.Forms.ComboBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblBarcode
            // 
            this.lblBarcode.AutoSize = true;
            this.lblBarcode.Location = new System.Drawing.Point(20, 58);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Text = "条码";
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(80, 55);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(220, 21);
            this.txtBarcode.TabIndex = 0;
            // 
            // lblBucketNo
            // 
            this.lblBucketNo.AutoSize = true;
            this.lblBucketNo.Location = new System.Drawing.Point(20, 93);
            this.lblBucketNo.Name = "lblBucketNo";
            this.lblBucketNo.Text = "桶号";
            // 
            // cboBucketNo
            // 
            this.cboBucketNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBucketNo.Location = new System.Drawing.Point(80, 90);
            this.cboBucketNo.Name = "cboBucketNo";
            this.cboBucketNo.Size = new System.Drawing.Size(220, 20);
            this.cboBucketNo.TabIndex = 1;
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(80, 125);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(100, 28);
            this.btnCheck.TabIndex = 2;
            this.btnCheck.Text = "检查";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(200, 125);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 28);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "入桶";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(20, 170);
            this.lblResult.Name = "lblResult";
            // 
            // frm_MaterialBarcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 205);
            this.Controls.Add(this.lblBarcode);
            this.Controls.Add(this.txtBarcode);
            this.Controls.Add(this.lblBucketNo);
            this.Controls.Add(this.cboBucketNo);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblResult);
            this.Name = "frm_MaterialBarcode";
            this.ShowIcon = false;
            this.Text = "物料条码";
            this.Load += new System.EventHandler(this.frm_MaterialBarcode_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.TextBox txtBarcode;
        private System.Windows.Forms.Label lblBucketNo;
        private System.Windows.Forms.ComboBox cboBucketNo;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblResult;
    }
}
