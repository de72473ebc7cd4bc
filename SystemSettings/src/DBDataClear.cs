/*
 * Lets a user pick databases on a local SQL Server instance and purge their old records. On load,
 * the server name comes from the "DBIP" setting, the month choices are bound, and the grid is
 * filled from bm.GetSysDataBase. The button checks that the server is local, collects the ticked
 * rows and asks for confirmation. It then runs DataBaseClear, which backs up the databases to a
 * fixed folder and then calls bm to delete old records and clear files. The fields ClearMonth and
 * msg are shared between the click handler and DataBaseClear.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SystemSettings.BLL;
using SystemSettings.dbHelper;
using ComponentParts;
using FilesOperation;

namespace SystemSettings
{
	/// <summary>
	/// MEF exposes the form under IFormManageCompose with "MI0509" as its name metadata, and the
	/// importing constructor supplies its dictionaries.
	/// </summary>
	[Export(typeof(IFormManageCompose))]
	[ExportMetadata("name", "MI0509")]
	public class DBDataClear : FrmTemp
	{
		#region 成员变量
		private System.Data.DataRow[] dr;
		
		private System.Windows.Forms.GroupBox grpClearDB;
		private System.Windows.Forms.DataGridView dgvClearDataBase;
		private TextBox txtClearDBIP;
		private Label lblClearDBIP;
		private Label lblClearDate;
		private ComboBox cmbClearDate;
		private Button btnClear;
		/// <summary>
		/// Supplies the database list and performs the backup, record clearing and file clearing
		/// for the chosen names.
		/// </summary>
		private B_DBDataClear bm = new B_DBDataClear();
		private Label lblDate;
		private DataGridViewCheckBoxColumn chkChoose;
		private DataGridViewTextBoxColumn DBName;
		private DataGridViewTextBoxColumn DBFileName;
		private TableLayoutPanel tableLayoutPanel1;
		/// <summary>
		/// Holds the folder part of the data file path of the row whose checkbox cell was last
		/// clicked.
		/// </summary>
		String DBFilePath = String.Empty;
		string msg = string.Empty;
		/// <summary>
		/// Read from the combo box when the user confirms, then passed to bm.DBDataClear inside the
		/// worker lambda.
		/// </summary>
		int ClearMonth = 0;
		/// <summary>
		/// Keeps the original lblDate text as a format template with a {0} slot, because
		/// lblDate.Text is overwritten on every selection.
		/// </summary>
		String lblClearDateText = String.Empty;
		private System.ComponentModel.IContainer components = null;
		#endregion

		public DBDataClear()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Form1 calls this directly. The dictionaries must be assigned before Load runs, because
		/// the Load handler reads _systemConfig.
		/// </summary>
		[ImportingConstructor]
		public DBDataClear(
			[Import("SystemConfig")]System.Collections.Generic.Dictionary<string, string> systemConfig,
			[Import("LoginUser")]System.Collections.Generic.Dictionary<string, string> loginUser,
			[Import("Languages")]System.Collections.Generic.Dictionary<string, System.Collections.Hashtable> languages
			)
		{
			InitializeComponent();
			this._systemConfig = systemConfig;
			this._loginUser = loginUser;
			this._languageDic = languages; 

			SetFormSize();
		}

		private void DBDataClear_Load(object sender, EventArgs e)
		{
			try
			{
				this.fromInitialize();
                // Falls back to the local SQLEXPRESS instance when there is no "DBIP" setting,
                // which matches the designer default.
                txtClearDBIP.Text = _systemConfig.ContainsKey("DBIP") ? _systemConfig["DBIP"] : "127.0.0.1\\SQLEXPRESS";
				// The template must be captured before ClearDateBind, because setting
				// SelectedValue there raises SelectedIndexChanged, and that handler formats with
				// lblClearDateText.
				lblClearDateText = lblDate.Text;
				ClearDateBind();
				dgvClearDataBaseBind();
			}
			catch (Exception ex)
			{
				FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.System);
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// A right click unlocks the read-only server box for editing.
		/// </summary>
		private void txtClearDBIP_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				txtClearDBIP.ReadOnly = false;
			}
		}

		private void txtClearDBIP_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
                // A double click on a box that is already locked does nothing. Only a double click
                // after editing relocks the box and reloads the list.
                if (!txtClearDBIP.ReadOnly)
                {
                    txtClearDBIP.ReadOnly = true;
                    dgvClearDataBaseBind();
                }
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void dgvClearDataBase_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (e.RowIndex == -1 || e.ColumnIndex == -1)
					return;
				if (e.ColumnIndex == 0)
				{
					// Column 0 is the checkbox column. For example, "C:\Data\Pos.mdf" yields
					// "C:\Data". A value with no backslash gives LastIndexOf -1, so Substring
					// throws and the catch shows the message.
					DBFilePath = dgvClearDataBase.Rows[e.RowIndex].Cells["DBFileName"].Value.ToString();
					DBFilePath = DBFilePath.Substring(0, DBFilePath.LastIndexOf("\\"));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void cmbClearDate_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cmbClearDate.SelectedValue == null)
					return;
				// Selecting "06", for example, fills the template as "（06个月之前数据将被清理）".
				lblDate.Text = String.Format(lblClearDateText, cmbClearDate.SelectedValue.ToString());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				msg = string.Empty;
				if (!isLocalSer(txtClearDBIP.Text.Trim()))
				{
					msg = GetFrmMappingCtrlName("W0815", "{0},非本地服务名");
					msg=string.Format(msg,lblClearDBIP.Text);
					MessageBox.Show(msg);
					return;
				}
				ArrayList DataBaseNameList = GetDataBaseBackupList();
				if (DataBaseNameList.Count == 0)
				{
					msg=GetFrmMappingCtrlName("W0895", "请选择待清理数据库");
					MessageBox.Show(msg);
					return;
				}
				msg=GetFrmMappingCtrlName("W0896", "数据库清理操作不可逆，是否确定清理?");
				if (MessageBox.Show(msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;
				// The values are zero-padded strings, so "06" converts to 6.
				ClearMonth = Convert.ToInt32(cmbClearDate.SelectedValue.ToString());
				bool isDataSuc = true;
				// The lambda writes the result of DataBaseClear into the captured isDataSuc, which
				// the check below reads.
				frmWaitingBox frm = new frmWaitingBox((obj, args) =>
				{
					isDataSuc = DataBaseClear(DataBaseNameList);
				});
				if (isDataSuc)
				{
					msg=GetFrmMappingCtrlName("W0140", "执行成功");
					MessageBox.Show(msg);
				}
				else
				{
					msg=GetFrmMappingCtrlName("W0172", "执行失败");
					MessageBox.Show(msg);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Builds 14 string choices: 36, 24, then 12 down to 1, with single digits padded as in
		/// "09".
		/// </summary>
		public void ClearDateBind()
		{
			try
			{
				DataTable dt = new DataTable();
				dt.Columns.Add("ClearDate", typeof(string));
				DataRow dr = dt.NewRow();
				dr["ClearDate"] = "36";
				dt.Rows.Add(dr);
				dr = dt.NewRow();
				dr["ClearDate"] = "24";
				dt.Rows.Add(dr);
				for (int i = 12; i >= 1; i--)
				{
					dr = dt.NewRow();
					if (i < 10)
						dr["ClearDate"] = "0" + i.ToString();
					else
						dr["ClearDate"] = i.ToString();
					dt.Rows.Add(dr);
				}
				cmbClearDate.DataSource = dt;
				cmbClearDate.ValueMember = "ClearDate";
				cmbClearDate.DisplayMember = "ClearDate";
				// This must be the string "12", because the ValueMember column holds strings.
				cmbClearDate.SelectedValue = "12";
			}
			catch (Exception ex)
			{
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
			}
		}

		private void dgvClearDataBaseBind()
		{
			var oldDBIP = DB.DBIP;
			try
			{
                // A blank server name leaves the current grid unchanged.
                if (string.IsNullOrWhiteSpace(txtClearDBIP.Text.Trim()))
                    return;
				DB.DBIP = txtClearDBIP.Text.Trim();
				DataTable dtClear = bm.GetSysDataBase();

				// Only the three designer columns are shown. DBName and DBFileName bind through
				// the DataPropertyNames "DBName" and "FileName".
				dgvClearDataBase.AutoGenerateColumns = false;
				dgvClearDataBase.DataSource = dtClear;
			}
			catch (Exception ex)
			{
				DB.DBIP = oldDBIP;
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
				MessageBox.Show(ex.Message);
			}
		}

		private bool isLocalSer(String DBIP)
		{
			bool result = false;
			try
			{
				if (DBIP.Contains("127.0.0.1"))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			catch (Exception ex)
			{
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
			}
			return result;
		}

		private ArrayList GetDataBaseBackupList()
		{
			try
			{
				ArrayList DataBaseNameList = new ArrayList();
				foreach (DataGridViewRow dr in dgvClearDataBase.Rows)
				{
					// A checkbox cell holds null until the user toggles it. After that its text is
					// "True" or "False".
					if (dr.Cells["chkChoose"].Value != null && Convert.ToBoolean(dr.Cells["chkChoose"].Value.ToString()))
					{
						DataBaseNameList.Add(dr.Cells["DBName"].Value.ToString());
					}
				}
				return DataBaseNameList;
			}
			catch (Exception ex)
			{
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
				// On error this returns an empty list, so the click handler reports that nothing
				// was selected.
				return new ArrayList();
			}
		}

		private bool DataBaseClear(ArrayList DataBaseNameList)
		{
			try
			{
				bool isBackUp = false;
				bool isDataClear = false;
				bool isFileClear = false;
				// An empty list leaves all three flags false, so the method returns false.
				if (DataBaseNameList.Count > 0)
				{
					String MyDocuments = @"D:\Program Files\DataAndDebugBackup";
					// Creates the folder if it is missing and returns "D:\Program
					// Files\DataAndDebugBackup\" with a trailing separator.
					MyDocuments = GetFilePath(MyDocuments);
					isBackUp = bm.DBBackup(DataBaseNameList, MyDocuments);
					// Records are deleted only after the backup reports success. File clearing
					// still runs even when data clearing returns false.
					if (isBackUp)
					{
						isDataClear = bm.DBDataClear(DataBaseNameList, ClearMonth);
						isFileClear = bm.DBFileClear(DataBaseNameList);
					}
				}
				if (isBackUp && isDataClear && isFileClear)
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				// Keeps the exception text in msg, logs it, and reports failure.
				msg = ex.Message;
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
				return false;
			}
		}

		private string GetFilePath(string filePath)
		{
			string _filePath = filePath;

			try
			{
				// If creation fails, the error is logged and the path is still returned and used
				// for the backup.
				if (!System.IO.Directory.Exists(_filePath))
					System.IO.Directory.CreateDirectory(_filePath);
				//自动加文件分隔符
				if (_filePath[_filePath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
					_filePath += System.IO.Path.DirectorySeparatorChar;
			}
			catch (Exception ex)
			{
				Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
			}
			return _filePath;
		}

		#region Dispose
		/// <summary>
		/// 释放所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region 自动生成代码
		/// <summary>
		/// The handlers rely on the column layout set here: chkChoose must stay at index 0 and keep
		/// its name, and DBName and DBFileName are looked up by name.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBDataClear));
			this.grpClearDB = new System.Windows.Forms.GroupBox();
			this.dgvClearDataBase = new System.Windows.Forms.DataGridView();
			this.chkChoose = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DBName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DBFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.txtClearDBIP = new System.Windows.Forms.TextBox();
			this.lblClearDBIP = new System.Windows.Forms.Label();
			this.lblClearDate = new System.Windows.Forms.Label();
			this.cmbClearDate = new System.Windows.Forms.ComboBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.lblDate = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.grpClearDB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvClearDataBase)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpClearDB
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.grpClearDB, 6);
			this.grpClearDB.Controls.Add(this.dgvClearDataBase);
			this.grpClearDB.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpClearDB.Location = new System.Drawing.Point(3, 56);
			this.grpClearDB.Name = "grpClearDB";
			this.grpClearDB.Size = new System.Drawing.Size(656, 233);
			this.grpClearDB.TabIndex = 25;
			this.grpClearDB.TabStop = false;
			this.grpClearDB.Text = "待清理数据库选择";
			// 
			// dgvClearDataBase
			// 
			this.dgvClearDataBase.AllowUserToAddRows = false;
			this.dgvClearDataBase.AllowUserToDeleteRows = false;
			this.dgvClearDataBase.AllowUserToResizeRows = false;
			this.dgvClearDataBase.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgvClearDataBase.BackgroundColor = System.Drawing.Color.White;
			this.dgvClearDataBase.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvClearDataBase.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.chkChoose,
            this.DBName,
            this.DBFileName});
			this.dgvClearDataBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvClearDataBase.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dgvClearDataBase.Location = new System.Drawing.Point(3, 17);
			this.dgvClearDataBase.MultiSelect = false;
			this.dgvClearDataBase.Name = "dgvClearDataBase";
			this.dgvClearDataBase.RowHeadersVisible = false;
			this.dgvClearDataBase.RowHeadersWidth = 65;
			this.dgvClearDataBase.RowTemplate.Height = 23;
			this.dgvClearDataBase.Size = new System.Drawing.Size(650, 213);
			this.dgvClearDataBase.TabIndex = 1;
			this.dgvClearDataBase.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvClearDataBase_CellClick);
			// 
			// chkChoose
			// 
			this.chkChoose.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.chkChoose.HeaderText = "选择";
			this.chkChoose.Name = "chkChoose";
			this.chkChoose.Width = 60;
			// 
			// DBName
			// 
			this.DBName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.DBName.DataPropertyName = "DBName";
			this.DBName.HeaderText = "数据库";
			this.DBName.Name = "DBName";
			this.DBName.ReadOnly = true;
			this.DBName.Width = 110;
			// 
			// DBFileName
			// 
			this.DBFileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.DBFileName.DataPropertyName = "FileName";
			this.DBFileName.HeaderText = "数据库路径";
			this.DBFileName.Name = "DBFileName";
			this.DBFileName.ReadOnly = true;
			this.DBFileName.Width = 260;
			// 
			// txtClearDBIP
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.txtClearDBIP, 6);
			this.txtClearDBIP.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtClearDBIP.Location = new System.Drawing.Point(3, 15);
			this.txtClearDBIP.Name = "txtClearDBIP";
			this.txtClearDBIP.ReadOnly = true;
			this.txtClearDBIP.Size = new System.Drawing.Size(656, 21);
			this.txtClearDBIP.TabIndex = 27;
			this.txtClearDBIP.Text = "127.0.0.1\\SQLEXPRESS";
			this.txtClearDBIP.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtClearDBIP_MouseDoubleClick);
			this.txtClearDBIP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtClearDBIP_MouseDown);
			// 
			// lblClearDBIP
			// 
			this.lblClearDBIP.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblClearDBIP, 6);
			this.lblClearDBIP.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblClearDBIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblClearDBIP.Location = new System.Drawing.Point(3, 0);
			this.lblClearDBIP.Name = "lblClearDBIP";
			this.lblClearDBIP.Size = new System.Drawing.Size(656, 12);
			this.lblClearDBIP.TabIndex = 26;
			this.lblClearDBIP.Text = "本地数据库服务名";
			this.lblClearDBIP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClearDate
			// 
			this.lblClearDate.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblClearDate, 6);
			this.lblClearDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblClearDate.Location = new System.Drawing.Point(3, 306);
			this.lblClearDate.Name = "lblClearDate";
			this.lblClearDate.Size = new System.Drawing.Size(656, 12);
			this.lblClearDate.TabIndex = 28;
			this.lblClearDate.Text = "数据清理日期范围(月)";
			this.lblClearDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbClearDate
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.cmbClearDate, 2);
			this.cmbClearDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbClearDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbClearDate.FormattingEnabled = true;
			this.cmbClearDate.Location = new System.Drawing.Point(3, 321);
			this.cmbClearDate.Name = "cmbClearDate";
			this.cmbClearDate.Size = new System.Drawing.Size(214, 20);
			this.cmbClearDate.TabIndex = 29;
			this.cmbClearDate.SelectedIndexChanged += new System.EventHandler(this.cmbClearDate_SelectedIndexChanged);
			// 
			// btnClear
			// 
			this.btnClear.AutoSize = true;
			this.btnClear.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnClear.Location = new System.Drawing.Point(443, 347);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(104, 23);
			this.btnClear.TabIndex = 30;
			this.btnClear.Text = "确定(&O)";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// lblDate
			// 
			this.lblDate.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblDate, 4);
			this.lblDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblDate.Location = new System.Drawing.Point(223, 318);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(436, 26);
			this.lblDate.TabIndex = 31;
			this.lblDate.Text = "（{0}个月之前数据将被清理）";
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
			this.tableLayoutPanel1.Controls.Add(this.lblClearDBIP, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.txtClearDBIP, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnClear, 4, 7);
			this.tableLayoutPanel1.Controls.Add(this.grpClearDB, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblClearDate, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.cmbClearDate, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.lblDate, 2, 6);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 25);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 9;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 85F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(662, 388);
			this.tableLayoutPanel1.TabIndex = 32;
			// 
			// DBDataClear
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(662, 413);
			this.Controls.Add(this.tableLayoutPanel1);
			this.MaximizeBox = false;
			this.Name = "DBDataClear";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "单机数据库数据清理";
			this.Load += new System.EventHandler(this.DBDataClear_Load);
			this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
			this.grpClearDB.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvClearDataBase)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
