namespace AutoScale.Forms.ScaleConfig
{
    partial class frm_BlowDownParameterSetting
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabBlowDown = new System.Windows.Forms.TabPage();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ClientHandle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabBlowDown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.SuspendLayout();
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(515, 362);
            this.panel2.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabBlowDown);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(515, 362);
            this.tabControl1.TabIndex = 4;
            // 
            // tabBlowDown
            // 
            this.tabBlowDown.Controls.Add(this.dgv);
            this.tabBlowDown.Location = new System.Drawing.Point(4, 22);
            this.tabBlowDown.Name = "tabBlowDown";
            this.tabBlowDown.Padding = new System.Windows.Forms.Padding(3);
            this.tabBlowDown.Size = new System.Drawing.Size(507, 336);
            this.tabBlowDown.TabIndex = 0;
            this.tabBlowDown.Text = "排料方式";
            this.tabBlowDown.UseVisualStyleBackColor = true;
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv.BackgroundColor = System.Drawing.Color.White;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IOName,
            this.IOValue,
            this.ClientHandle});
            this.dgv.ContextMenuStrip = this.cms;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(3, 3);
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            this.dgv.RowTemplate.Height = 23;
            this.dgv.Size = new System.Drawing.Size(501, 330);
            this.dgv.TabIndex = 1;
            // 
            // IOName
            // 
            this.IOName.DataPropertyName = "Description";
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 249;
            // 
            // IOValue
            // 
            this.IOValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue.DataPropertyName = "Value";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle2.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ClientHandle
            // 
            this.ClientHandle.DataPropertyName = "ClientHandle";
            this.ClientHandle.HeaderText = "ClientHandle";
            this.ClientHandle.Name = "ClientHandle";
            this.ClientHandle.ReadOnly = true;
            this.ClientHandle.Visible = false;
            // 
            // frm_BlowDownParameterSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 387);
            this.Controls.Add(this.panel2);
            this.Name = "frm_BlowDownParameterSetting";
            this.ShowIcon = false;
            this.Text = "排料参数设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_BlowDownParameterSetting_FormClosing);
            this.Load += new System.EventHandler(this.frm_BlowDownParameterSetting_Load);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.cms.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabBlowDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private System.Windows.Forms.ContextMenuStrip cms;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabBlowDown;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandle;
    }
}
