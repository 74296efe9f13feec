using System.ComponentModel;
using System.Windows.Forms;
namespace BravoVo.UserControls
{
	public partial class ItemDetailShowEntry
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
			this.lblItemSum = new System.Windows.Forms.Label();
			this.lblItemQty = new System.Windows.Forms.Label();
			this.lblItemitemPromPrice = new System.Windows.Forms.Label();
			this.lblItemOriPrice = new System.Windows.Forms.Label();
			this.lblItemName = new System.Windows.Forms.Label();
			this.lblItemNum = new System.Windows.Forms.Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
			this.tableLayoutPanel1.Controls.Add(this.lblItemSum, 5, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblItemQty, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblItemitemPromPrice, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblItemOriPrice, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblItemName, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblItemNum, 0, 0);
			this.tableLayoutPanel1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(355, 41);
			this.tableLayoutPanel1.TabIndex = 1;
			this.tableLayoutPanel1.Layout += new System.Windows.Forms.LayoutEventHandler(this.tableLayoutPanel1_Layout);
			// 
			// lblItemSum
			// 
			this.lblItemSum.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemSum.AutoSize = true;
			this.lblItemSum.Location = new System.Drawing.Point(299, 14);
			this.lblItemSum.Name = "lblItemSum";
			this.lblItemSum.Size = new System.Drawing.Size(41, 12);
			this.lblItemSum.TabIndex = 5;
			this.lblItemSum.Text = "200.00";
			// 
			// lblItemQty
			// 
			this.lblItemQty.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemQty.AutoSize = true;
			this.lblItemQty.Location = new System.Drawing.Point(241, 14);
			this.lblItemQty.Name = "lblItemQty";
			this.lblItemQty.Size = new System.Drawing.Size(23, 12);
			this.lblItemQty.TabIndex = 4;
			this.lblItemQty.Text = "2.5";
			// 
			// lblItemitemPromPrice
			// 
			this.lblItemitemPromPrice.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemitemPromPrice.AutoSize = true;
			this.lblItemitemPromPrice.Location = new System.Drawing.Point(183, 14);
			this.lblItemitemPromPrice.Name = "lblItemitemPromPrice";
			this.lblItemitemPromPrice.Size = new System.Drawing.Size(41, 12);
			this.lblItemitemPromPrice.TabIndex = 3;
			this.lblItemitemPromPrice.Text = "200.00";
			// 
			// lblItemOriPrice
			// 
			this.lblItemOriPrice.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemOriPrice.AutoSize = true;
			this.lblItemOriPrice.Location = new System.Drawing.Point(125, 14);
			this.lblItemOriPrice.Name = "lblItemOriPrice";
			this.lblItemOriPrice.Size = new System.Drawing.Size(41, 12);
			this.lblItemOriPrice.TabIndex = 2;
			this.lblItemOriPrice.Text = "200.00";
			// 
			// lblItemName
			// 
			this.lblItemName.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemName.AutoSize = true;
			this.lblItemName.Location = new System.Drawing.Point(26, 14);
			this.lblItemName.Name = "lblItemName";
			this.lblItemName.Size = new System.Drawing.Size(65, 12);
			this.lblItemName.TabIndex = 1;
			this.lblItemName.Text = "妃子笑荔枝";
			// 
			// lblItemNum
			// 
			this.lblItemNum.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblItemNum.AutoSize = true;
			this.lblItemNum.Location = new System.Drawing.Point(3, 14);
			this.lblItemNum.Name = "lblItemNum";
			this.lblItemNum.Size = new System.Drawing.Size(17, 12);
			this.lblItemNum.TabIndex = 0;
			this.lblItemNum.Text = "99";
			// 
			// ItemDetailShowEntry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ItemDetailShowEntry";
			this.Size = new System.Drawing.Size(355, 41);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		protected TableLayoutPanel tableLayoutPanel1;
		private Label lblItemSum;
		private Label lblItemQty;
		private Label lblItemitemPromPrice;
		private Label lblItemOriPrice;
		public Label lblItemName;
		private Label lblItemNum;
	}
}
