namespace MenuRole.Forms
{
    partial class frm_MenuAMenu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.txtRoleNo = new System.Windows.Forms.TextBox();
            this.cbxParentNo = new System.Windows.Forms.ComboBox();
            this.txtWordCode = new System.Windows.Forms.TextBox();
            this.txtSort = new System.Windows.Forms.TextBox();
            this.txtMenuPath = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblRoleNo = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ckbIsValid = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblMenuNo = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.txtMenuNo = new System.Windows.Forms.TextBox();
            this.txtMenuText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.Controls.Add(this.label7, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtRoleNo, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.cbxParentNo, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtWordCode, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.txtSort, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.txtMenuPath, 2, 15);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 19);
            this.tableLayoutPanel1.Controls.Add(this.lblRoleNo, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 19);
            this.tableLayoutPanel1.Controls.Add(this.label6, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.ckbIsValid, 2, 17);
            this.tableLayoutPanel1.Controls.Add(this.label5, 1, 15);
            this.tableLayoutPanel1.Controls.Add(this.label4, 1, 17);
            this.tableLayoutPanel1.Controls.Add(this.lblMenuNo, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbxType, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtMenuNo, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtMenuText, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 11);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 21;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(433, 337);
            this.tableLayoutPanel1.TabIndex = 35;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Right;
            this.label7.Location = new System.Drawing.Point(116, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 26);
            this.label7.TabIndex = 26;
            this.label7.Text = "上级菜单";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtRoleNo
            // 
            this.txtRoleNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtRoleNo.Location = new System.Drawing.Point(175, 139);
            this.txtRoleNo.Name = "txtRoleNo";
            this.txtRoleNo.Size = new System.Drawing.Size(210, 21);
            this.txtRoleNo.TabIndex = 33;
            // 
            // cbxParentNo
            // 
            this.cbxParentNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxParentNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParentNo.FormattingEnabled = true;
            this.cbxParentNo.Location = new System.Drawing.Point(175, 9);
            this.cbxParentNo.Name = "cbxParentNo";
            this.cbxParentNo.Size = new System.Drawing.Size(210, 20);
            this.cbxParentNo.TabIndex = 31;
            // 
            // txtWordCode
            // 
            this.txtWordCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWordCode.Location = new System.Drawing.Point(175, 172);
            this.txtWordCode.Name = "txtWordCode";
            this.txtWordCode.Size = new System.Drawing.Size(210, 21);
            this.txtWordCode.TabIndex = 17;
            // 
            // txtSort
            // 
            this.txtSort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSort.Location = new System.Drawing.Point(175, 205);
            this.txtSort.Name = "txtSort";
            this.txtSort.Size = new System.Drawing.Size(210, 21);
            this.txtSort.TabIndex = 19;
            // 
            // txtMenuPath
            // 
            this.txtMenuPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMenuPath.Location = new System.Drawing.Point(175, 238);
            this.txtMenuPath.Name = "txtMenuPath";
            this.txtMenuPath.Size = new System.Drawing.Size(210, 21);
            this.txtMenuPath.TabIndex = 23;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(296, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblRoleNo
            // 
            this.lblRoleNo.AutoSize = true;
            this.lblRoleNo.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblRoleNo.Location = new System.Drawing.Point(116, 136);
            this.lblRoleNo.Name = "lblRoleNo";
            this.lblRoleNo.Size = new System.Drawing.Size(53, 27);
            this.lblRoleNo.TabIndex = 32;
            this.lblRoleNo.Text = "权限编号";
            this.lblRoleNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.Location = new System.Drawing.Point(80, 297);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(89, 23);
            this.btnSave.TabIndex = 29;
            this.btnSave.Text = "确定";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Right;
            this.label6.Location = new System.Drawing.Point(140, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 26);
            this.label6.TabIndex = 24;
            this.label6.Text = "类型";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Right;
            this.label1.Location = new System.Drawing.Point(140, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 27);
            this.label1.TabIndex = 14;
            this.label1.Text = "名称";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ckbIsValid
            // 
            this.ckbIsValid.AutoSize = true;
            this.ckbIsValid.Dock = System.Windows.Forms.DockStyle.Left;
            this.ckbIsValid.Location = new System.Drawing.Point(175, 271);
            this.ckbIsValid.Name = "ckbIsValid";
            this.ckbIsValid.Size = new System.Drawing.Size(15, 14);
            this.ckbIsValid.TabIndex = 21;
            this.ckbIsValid.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Right;
            this.label5.Location = new System.Drawing.Point(116, 235);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 27);
            this.label5.TabIndex = 22;
            this.label5.Text = "组件地址";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Right;
            this.label4.Location = new System.Drawing.Point(116, 268);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 20);
            this.label4.TabIndex = 20;
            this.label4.Text = "是否启用";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMenuNo
            // 
            this.lblMenuNo.AutoSize = true;
            this.lblMenuNo.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblMenuNo.Location = new System.Drawing.Point(140, 70);
            this.lblMenuNo.Name = "lblMenuNo";
            this.lblMenuNo.Size = new System.Drawing.Size(29, 27);
            this.lblMenuNo.TabIndex = 12;
            this.lblMenuNo.Text = "编号";
            this.lblMenuNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxType
            // 
            this.cbxType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new System.Drawing.Point(175, 41);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(210, 20);
            this.cbxType.TabIndex = 28;
            // 
            // txtMenuNo
            // 
            this.txtMenuNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMenuNo.Location = new System.Drawing.Point(175, 73);
            this.txtMenuNo.Name = "txtMenuNo";
            this.txtMenuNo.ReadOnly = true;
            this.txtMenuNo.Size = new System.Drawing.Size(210, 21);
            this.txtMenuNo.TabIndex = 13;
            // 
            // txtMenuText
            // 
            this.txtMenuText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMenuText.Location = new System.Drawing.Point(175, 106);
            this.txtMenuText.Name = "txtMenuText";
            this.txtMenuText.Size = new System.Drawing.Size(210, 21);
            this.txtMenuText.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Right;
            this.label3.Location = new System.Drawing.Point(140, 202);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 27);
            this.label3.TabIndex = 18;
            this.label3.Text = "排序";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Right;
            this.label2.Location = new System.Drawing.Point(104, 169);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 27);
            this.label2.TabIndex = 16;
            this.label2.Text = "多语言编码";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frm_MenuAMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 362);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimizeBox = false;
            this.Name = "frm_MenuAMenu";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "菜单数据";
            this.Load += new System.EventHandler(this.frm_MenuAMenu_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtRoleNo;
        private System.Windows.Forms.ComboBox cbxParentNo;
        private System.Windows.Forms.TextBox txtWordCode;
        private System.Windows.Forms.TextBox txtSort;
        private System.Windows.Forms.TextBox txtMenuPath;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblRoleNo;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckbIsValid;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblMenuNo;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.TextBox txtMenuNo;
        private System.Windows.Forms.TextBox txtMenuText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
