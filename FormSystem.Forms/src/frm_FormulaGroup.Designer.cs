using FormSystem.Forms.frmTemplates;
namespace FormSystem.Forms
{
    partial class frm_FormulaGroup : FrmTemp4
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
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblGroupNo = new System.Windows.Forms.Label();
            this.txtGroupNo = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.cmsGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFormula = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSetGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvGroups = new System.Windows.Forms.DataGridView();
            this.dgvFormula = new System.Windows.Forms.DataGridView();
            this.pnlTop.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.cmsGroup.SuspendLayout();
            this.cmsFormula.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblGroupNo);
            this.pnlTop.Controls.Add(this.txtGroupNo);
            this.pnlTop.Controls.Add(this.btnAdd);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(800, 45);
            // 
            // lblGroupNo
            // 
            this.lblGroupNo.AutoSize = true;
            this.lblGroupNo.Location = new System.Drawing.Point(12, 15);
            this.lblGroupNo.Name = "lblGroupNo";
            this.lblGroupNo.Text = "配方组";
            // 
            // txtGroupNo
            // 
            this.txtGroupNo.Location = new System.Drawing.Point(70, 12);
            this.txtGroupNo.Name = "txtGroupNo";
            this.txtGroupNo.Size = new System.Drawing.Size(180, 21);
            this.txtGroupNo.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(265, 9);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 27);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "新增";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Name = "scMain";
            this.scMain.Panel1.Controls.Add(this.dgvGroups);
            this.scMain.Panel2.Controls.Add(this.dgvFormula);
            this.scMain.SplitterDistance = 300;
            // 
            // cmsGroup
            // 
            this.cmsGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelete});
            this.cmsGroup.Name = "cmsGroup";
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // cmsFormula
            // 
            this.cmsFormula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSetGroup});
            this.cmsFormula.Name = "cmsFormula";
            // 
            // tsmiSetGroup
            // 
            this.tsmiSetGroup.Name = "tsmiSetGroup";
            this.tsmiSetGroup.Text = "设为所选配方组";
            this.tsmiSetGroup.Click += new System.EventHandler(this.tsmiSetGroup_Click);
            // 
            // dgvGroups
            // 
            this.dgvGroups.AllowUserToAddRows = false;
            this.dgvGroups.AllowUserToDeleteRows = false;
            this.dgvGroups.BackgroundColor = System.Drawing.Color.White;
            this.dgvGroups.ContextMenuStrip = this.cmsGroup;
            this.dgvGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGroups.Name = "dgvGroups";
            this.dgvGroups.ReadOnly = true;
            this.dgvGroups.RowHeadersVisible = false;
            this.dgvGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dgvFormula
            // 
            this.dgvFormula.AllowUserToAddRows = false;
            this.dgvFormula.AllowUserToDeleteRows = false;
            this.dgvFormula.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormula.ContextMenuStrip = this.cmsFormula;
            this.dgvFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormula.Name = "dgvFormula";
            this.dgvFormula.ReadOnly = true;
            this.dgvFormula.RowHeadersVisible = false;
            this.dgvFormula.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // frm_FormulaGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.pnlTop);
            this.Controls.SetChildIndex(this.scMain, 0);   // docked last: below the inherited A+/A- toolstrip
            this.Name = "frm_FormulaGroup";
            this.ShowIcon = false;
            this.Text = "配方组设置";
            this.Load += new System.EventHandler(this.frm_FormulaGroup_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.cmsGroup.ResumeLayout(false);
            this.cmsFormula.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblGroupNo;
        private System.Windows.Forms.TextBox txtGroupNo;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.ContextMenuStrip cmsGroup;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ContextMenuStrip cmsFormula;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetGroup;
        private System.Windows.Forms.DataGridView dgvGroups;
        private System.Windows.Forms.DataGridView dgvFormula;
    }
}
