/*
 * A text box paired with a "..." button for picking a record of the kind set in CodeType. The
 * button opens FrmSearchCode modally, copies back any SelectValue, then raises ButtonClickAfter.
 * Leaving the editable text box searches for the typed text through SysClient when IsServer is
 * true, or CommonBll otherwise. A single match is written as "[id]name", while several matches or
 * none open the same dialog seeded with the decoded text. Any accepted value makes the text box
 * read-only.
 */
namespace BravoVo.MainMenu
{
	using CybeLix;
	using DorraVik;
	using MiraRen;
	using Quanerel.Core;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	public class UCSearchCode : UserControl
	{
		private TableType _codeType;
		/// <summary>
		/// Default true matches the ReadOnly = true that InitializeComponent gives txtValue.
		/// </summary>
		private bool _isJustSelect = true;
		private bool _isServer = true;
		private IContainer components;
		private TextBox txtValue;
		private TableLayoutPanel tableLayoutPanel1;
		private Button btnSearch;

		[DefaultValue(TableType.Category), Description("类型")]
		public TableType CodeType
		{
			get
			{
				return this._codeType;
			}
			set
			{
				this._codeType = value;
			}
		}

		public event UCSearchCode.ButtonClickAftertHandler ButtonClickAfter;

		[DefaultValue(true), Description("只允许选择 默认：true")]
		public bool IsJustSelect
		{
			get
			{
				return this._isJustSelect;
			}
			set
			{
				this._isJustSelect = value;
				// Every accepted selection later sets ReadOnly true again, so a false value here
				// allows typing only until something is picked.
				this.txtValue.ReadOnly = this._isJustSelect;
			}
		}

		[DefaultValue(true), Description("联网查询 默认：true")]
		public bool IsServer
		{
			get
			{
				return this._isServer;
			}
			set
			{
				this._isServer = value;
			}
		}

		[DefaultValue(""), Description("控件值")]
		public string Value
		{
			get
			{
				return this.txtValue.Text;
			}
			set
			{
				this.txtValue.Text = value;
			}
		}

		public Font ControlTxtFont
		{
			get
			{
				return this.txtValue.Font;
			}
			set
			{
				this.txtValue.Font = value;
			}
		}

		public Font ControlButtonFont
		{
			get
			{
				return this.btnSearch.Font;
			}
			set
			{
				this.btnSearch.Font = value;
			}
		}

		public UCSearchCode()
		{
			this.InitializeComponent();
			// Sizes the button to the height of the text box after layout is built.
			this.btnSearch.Height = this.txtValue.Height;
		}

		private void btnSearch_Click(object sender, EventArgs e)
		{
			FrmSearchCode frmSearchCode = new FrmSearchCode(this._codeType, "", this.IsServer, false);
			frmSearchCode.ShowDialog();
			// An empty SelectValue, such as after closing the dialog without picking, leaves the
			// current text unchanged.
			if (!string.IsNullOrEmpty(frmSearchCode.SelectValue))
			{
				this.txtValue.Text = frmSearchCode.SelectValue;
				this.txtValue.ReadOnly = true;
			}
			// Raised even when nothing was selected.
			if (this.ButtonClickAfter != null)
			{
				this.ButtonClickAfter(sender, e);
			}
		}

		private void txtValue_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter moves focus to the button, which fires txtValue_Leave and starts the lookup.
			if (this.txtValue.Focused && e.KeyCode == Keys.Return)
			{
				this.btnSearch.Focus();
			}
		}

		private void txtValue_Leave(object sender, EventArgs e)
		{
			// Blank or read-only text is skipped, so a value that was already accepted is never
			// searched again.
			if (!string.IsNullOrEmpty(this.txtValue.Text.Trim()) && !this.txtValue.ReadOnly)
			{
				string code = BaseUtil.DecodeKeyAsStr(this.txtValue.Text.Trim());
				SysClient sysClient = new SysClient();
				CommonBll commonBll = new CommonBll();
				DataTable dataTable = null;
				if (this.IsServer)
				{
					DataSet baseInfoByIdOrName = sysClient.GetBaseInfoByIdOrName(this._codeType.ToString(), code, "1");
					// A null or empty DataSet leaves dataTable null and falls through to the
					// dialog branch.
					if (baseInfoByIdOrName != null && baseInfoByIdOrName.Tables.Count > 0)
					{
						dataTable = baseInfoByIdOrName.Tables[0];
					}
				}
				else
				{
					dataTable = commonBll.GetBaseInfoByIdOrName(this._codeType, code, "1");
				}
				if (dataTable != null && dataTable.Rows.Count > 0)
				{
					if (dataTable.Rows.Count == 1)
					{
						// Example: BrandId " 12 " and BrandName "Foo" become "[12]Foo"; a
						// TableType with no case keeps the typed text but still locks it.
						switch (this._codeType)
						{
						case TableType.Category:
							this.txtValue.Text = "[" + dataTable.Rows[0]["ClsId"].ToString().Trim() + "]" + dataTable.Rows[0]["ClsName"].ToString();
							break;
						case TableType.Brand:
							this.txtValue.Text = "[" + dataTable.Rows[0]["BrandId"].ToString().Trim() + "]" + dataTable.Rows[0]["BrandName"].ToString();
							break;
						case TableType.Supplier:
							this.txtValue.Text = "[" + dataTable.Rows[0]["SupplierId"].ToString().Trim() + "]" + dataTable.Rows[0]["SupplierName"].ToString();
							break;
						case TableType.Unit:
							this.txtValue.Text = "[" + dataTable.Rows[0]["UnitId"].ToString().Trim() + "]" + dataTable.Rows[0]["UnitName"].ToString();
							break;
						case TableType.VipCategory:
							this.txtValue.Text = "[" + dataTable.Rows[0]["VipClsId"].ToString().Trim() + "]" + dataTable.Rows[0]["VipClsName"].ToString();
							break;
						}
						this.txtValue.ReadOnly = true;
						return;
					}
					// For several matches, the dialog is seeded with the decoded code so the user
					// can pick one.
					FrmSearchCode frmSearchCode = new FrmSearchCode(this._codeType, code, this.IsServer, false);
					frmSearchCode.ShowDialog();
					if (!string.IsNullOrEmpty(frmSearchCode.SelectValue))
					{
						this.txtValue.Text = frmSearchCode.SelectValue;
						this.txtValue.ReadOnly = true;
						return;
					}
					// Cancelling clears the text so an unresolved entry does not stay, and the box
					// remains editable.
					this.txtValue.Text = string.Empty;
					return;
				}
				else
				{
					// For no matches, the same dialog is opened instead of rejecting the text.
					FrmSearchCode frmSearchCode = new FrmSearchCode(this._codeType, code, this.IsServer, false);
					frmSearchCode.ShowDialog();
					if (!string.IsNullOrEmpty(frmSearchCode.SelectValue))
					{
						this.txtValue.Text = frmSearchCode.SelectValue;
						this.txtValue.ReadOnly = true;
						return;
					}
					this.txtValue.Text = string.Empty;
				}
			}
		}

		public void GetFocus()
		{
			// In select-only mode, focus goes to the button; otherwise the text is selected so
			// typing replaces it.
			if (this.IsJustSelect)
			{
				this.btnSearch.Focus();
				return;
			}
			this.txtValue.Focus();
			this.txtValue.SelectAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.txtValue = new TextBox();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.btnSearch = new Button();
			this.tableLayoutPanel1.SuspendLayout();
			base.SuspendLayout();
			this.txtValue.Dock = DockStyle.Fill;
			this.txtValue.Font = new Font("微软雅黑", 9f);
			this.txtValue.Location = new Point(3, 3);
			this.txtValue.Name = "txtValue";
			this.txtValue.ReadOnly = true;
			this.txtValue.Size = new Size(136, 23);
			this.txtValue.TabIndex = 0;
			this.txtValue.KeyDown += new KeyEventHandler(this.txtValue_KeyDown);
			this.txtValue.Leave += new EventHandler(this.txtValue_Leave);
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
			this.tableLayoutPanel1.Controls.Add(this.txtValue, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnSearch, 1, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Margin = new Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new Size(182, 30);
			this.tableLayoutPanel1.TabIndex = 1;
			this.btnSearch.BackColor = Color.FromArgb(68, 144, 200);
			this.btnSearch.Dock = DockStyle.Fill;
			this.btnSearch.FlatStyle = FlatStyle.System;
			this.btnSearch.Location = new Point(145, 3);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size(34, 24);
			this.btnSearch.TabIndex = 1;
			this.btnSearch.Text = "...";
			this.btnSearch.UseVisualStyleBackColor = false;
			this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			base.Controls.Add(this.tableLayoutPanel1);
			base.Name = "UCSearchCode";
			base.Size = new Size(182, 30);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// The signature matches EventHandler, so btnSearch_Click's sender and arguments are passed
		/// straight on.
		/// </summary>
		public delegate void ButtonClickAftertHandler(object sender, EventArgs e);
	}
}
