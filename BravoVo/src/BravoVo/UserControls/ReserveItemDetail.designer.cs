using System.ComponentModel;
using System.Windows.Forms;
namespace BravoVo.UserControls
{
	public partial class ReserveItemDetail
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private IContainer components = null;

		#region 组件设计器生成的代码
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

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labseq = new System.Windows.Forms.Label();
			this.labbarcode = new System.Windows.Forms.Label();
			this.labitemId = new System.Windows.Forms.Label();
			this.labitemName = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.labMove0 = new System.Windows.Forms.LinkLabel();
			this.labMove2 = new System.Windows.Forms.LinkLabel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 8;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel1.Controls.Add(this.labseq, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labitemName, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.linkLabel1, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.linkLabel2, 7, 0);
			this.tableLayoutPanel1.Controls.Add(this.labMove0, 5, 0);
			this.tableLayoutPanel1.Controls.Add(this.labMove2, 6, 0);
			this.tableLayoutPanel1.Controls.Add(this.labitemId, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labbarcode, 2, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(727, 46);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// labseq
			// 
			this.labseq.AutoSize = true;
			this.labseq.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labseq.Location = new System.Drawing.Point(3, 0);
			this.labseq.Name = "labseq";
			this.labseq.Size = new System.Drawing.Size(24, 45);
			this.labseq.TabIndex = 0;
			this.labseq.Text = "1";
			this.labseq.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labbarcode
			// 
			this.labbarcode.AutoSize = true;
			this.labbarcode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labbarcode.Location = new System.Drawing.Point(133, 0);
			this.labbarcode.Name = "labbarcode";
			this.labbarcode.Size = new System.Drawing.Size(94, 45);
			this.labbarcode.TabIndex = 1;
			this.labbarcode.Text = "00001";
			this.labbarcode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labitemId
			// 
			this.labitemId.AutoSize = true;
			this.labitemId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labitemId.Location = new System.Drawing.Point(33, 0);
			this.labitemId.Name = "labitemId";
			this.labitemId.Size = new System.Drawing.Size(94, 45);
			this.labitemId.TabIndex = 2;
			this.labitemId.Text = "123456789123";
			this.labitemId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labitemName
			// 
			this.labitemName.AutoSize = true;
			this.labitemName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labitemName.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labitemName.Location = new System.Drawing.Point(233, 0);
			this.labitemName.Name = "labitemName";
			this.labitemName.Size = new System.Drawing.Size(251, 45);
			this.labitemName.TabIndex = 3;
			this.labitemName.Text = "商品名称";
			this.labitemName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.tableLayoutPanel1.SetColumnSpan(this.panel1, 8);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 45);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(727, 1);
			this.panel1.TabIndex = 7;
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.linkLabel1.Location = new System.Drawing.Point(490, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(74, 45);
			this.linkLabel1.TabIndex = 10;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "插入";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InserClick);
			// 
			// linkLabel2
			// 
			this.linkLabel2.AutoSize = true;
			this.linkLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.linkLabel2.Location = new System.Drawing.Point(650, 0);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(74, 45);
			this.linkLabel2.TabIndex = 11;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "删除";
			this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.deleteClick);
			// 
			// labMove0
			// 
			this.labMove0.AutoSize = true;
			this.labMove0.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labMove0.Location = new System.Drawing.Point(570, 0);
			this.labMove0.Name = "labMove0";
			this.labMove0.Size = new System.Drawing.Size(34, 45);
			this.labMove0.TabIndex = 12;
			this.labMove0.TabStop = true;
			this.labMove0.Text = "上移";
			this.labMove0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labMove0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.moveClick);
			// 
			// labMove2
			// 
			this.labMove2.AutoSize = true;
			this.labMove2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labMove2.Location = new System.Drawing.Point(610, 0);
			this.labMove2.Name = "labMove2";
			this.labMove2.Size = new System.Drawing.Size(34, 45);
			this.labMove2.TabIndex = 13;
			this.labMove2.TabStop = true;
			this.labMove2.Text = "下移";
			this.labMove2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labMove2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.moveClick);
			// 
			// ReserveItemDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ReserveItemDetail";
			this.Size = new System.Drawing.Size(727, 46);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private TableLayoutPanel tableLayoutPanel1;
		private Label labseq;
		public Label labbarcode;
		public Label labitemId;
		public Label labitemName;
		public Panel panel1;
		private LinkLabel linkLabel1;
		private LinkLabel linkLabel2;
		private LinkLabel labMove0;
		private LinkLabel labMove2;
	}
}
