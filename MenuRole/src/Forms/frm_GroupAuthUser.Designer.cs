namespace MenuRole.Forms
{
    partial class frm_GroupAuthUser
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvAuth = new System.Windows.Forms.TreeView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.atMenu = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveXml = new System.Windows.Forms.Button();
            this.lblUserGroup = new System.Windows.Forms.Label();
            this.cbRoles = new System.Windows.Forms.ComboBox();
            this.msRole = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveEnable = new System.Windows.Forms.ToolStripMenuItem();
            this.msFormRole = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveFEnable = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.msRole.SuspendLayout();
            this.msFormRole.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvAuth
            // 
            this.tvAuth.CheckBoxes = true;
            this.tvAuth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAuth.Location = new System.Drawing.Point(0, 0);
            this.tvAuth.Name = "tvAuth";
            this.tvAuth.Size = new System.Drawing.Size(358, 681);
            this.tvAuth.TabIndex = 1;
            this.tvAuth.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAuth_AfterCheck);
            this.tvAuth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvAuth_MouseDown);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.atMenu);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.tvAuth);
            this.splitContainer1.Size = new System.Drawing.Size(683, 681);
            this.splitContainer1.SplitterDistance = 321;
            this.splitContainer1.TabIndex = 2;
            // 
            // atMenu
            // 
            this.atMenu.CheckBoxes = true;
            this.atMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.atMenu.Location = new System.Drawing.Point(0, 105);
            this.atMenu.Name = "atMenu";
            this.atMenu.Size = new System.Drawing.Size(321, 576);
            this.atMenu.TabIndex = 1;
            this.atMenu.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.atMenu_AfterCheck);
            this.atMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.atMenu_AfterSelect);
            this.atMenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.atMenu_MouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveXml);
            this.panel1.Controls.Add(this.lblUserGroup);
            this.panel1.Controls.Add(this.cbRoles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(321, 105);
            this.panel1.TabIndex = 0;
            // 
            // btnSaveXml
            // 
            this.btnSaveXml.AutoSize = true;
            this.btnSaveXml.Location = new System.Drawing.Point(102, 56);
            this.btnSaveXml.Name = "btnSaveXml";
            this.btnSaveXml.Size = new System.Drawing.Size(92, 22);
            this.btnSaveXml.TabIndex = 2;
            this.btnSaveXml.Text = "存档XML";
            this.btnSaveXml.UseVisualStyleBackColor = true;
            this.btnSaveXml.Click += new System.EventHandler(this.btnSaveXml_Click);
            // 
            // lblUserGroup
            // 
            this.lblUserGroup.AutoSize = true;
            this.lblUserGroup.Location = new System.Drawing.Point(3, 17);
            this.lblUserGroup.Name = "lblUserGroup";
            this.lblUserGroup.Size = new System.Drawing.Size(29, 12);
            this.lblUserGroup.TabIndex = 1;
            this.lblUserGroup.Text = "角色";
            this.lblUserGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbRoles
            // 
            this.cbRoles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoles.FormattingEnabled = true;
            this.cbRoles.Location = new System.Drawing.Point(102, 14);
            this.cbRoles.Name = "cbRoles";
            this.cbRoles.Size = new System.Drawing.Size(193, 20);
            this.cbRoles.TabIndex = 0;
            this.cbRoles.SelectedIndexChanged += new System.EventHandler(this.cbRoles_SelectedIndexChanged);
            // 
            // msRole
            // 
            this.msRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveEnable});
            this.msRole.Name = "msRole";
            this.msRole.Size = new System.Drawing.Size(101, 26);
            // 
            // saveEnable
            // 
            this.saveEnable.Name = "saveEnable";
            this.saveEnable.Size = new System.Drawing.Size(100, 22);
            this.saveEnable.Text = "停用";
            this.saveEnable.Click += new System.EventHandler(this.saveEnable_Click);
            // 
            // msFormRole
            // 
            this.msFormRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveFEnable});
            this.msFormRole.Name = "msRole";
            this.msFormRole.Size = new System.Drawing.Size(101, 26);
            // 
            // saveFEnable
            // 
            this.saveFEnable.Name = "saveFEnable";
            this.saveFEnable.Size = new System.Drawing.Size(100, 22);
            this.saveFEnable.Text = "停用";
            this.saveFEnable.Click += new System.EventHandler(this.saveFEnable_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(683, 681);
            this.panel2.TabIndex = 4;
            // 
            // frm_GroupAuthUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(683, 706);
            this.Controls.Add(this.panel2);
            this.MinimizeBox = false;
            this.Name = "frm_GroupAuthUser";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "角色权限管理";
            this.Load += new System.EventHandler(this.frm_GroupAuthUser_Load);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.msRole.ResumeLayout(false);
            this.msFormRole.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView tvAuth;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView atMenu;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblUserGroup;
        private System.Windows.Forms.ComboBox cbRoles;
        private System.Windows.Forms.ContextMenuStrip msRole;
        private System.Windows.Forms.ToolStripMenuItem saveEnable;
        private System.Windows.Forms.ContextMenuStrip msFormRole;
        private System.Windows.Forms.ToolStripMenuItem saveFEnable;
        private System.Windows.Forms.Button btnSaveXml;
        private System.Windows.Forms.Panel panel2;
    }
}
