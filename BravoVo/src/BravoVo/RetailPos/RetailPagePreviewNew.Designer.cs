namespace BravoVo.RetailPos {
    partial class RetailPagePreviewNew {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RetailFunSelect retailFunSelect1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel retailLeftPan;
        public BravoVo.UserControls.RetailPos.leftList leftList1;
        private System.Windows.Forms.TableLayoutPanel tabRightCon;
        private System.Windows.Forms.TableLayoutPanel tabKeyCon;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panKey;
        private System.Windows.Forms.TextBox InputItemTxt;
        private RetailPaySelect retailPaySelect1;
        private ItemBox itemBox1;
        private System.Windows.Forms.TableLayoutPanel tlpCenter;
        private BravoVo.UserControls.RetailPos.RetailVip headerVipInfo1;
        private System.Windows.Forms.Panel panel27;
        private BravoVo.UserControls.RetailPos.headers.Header header1;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.retailFunSelect1 = new BravoVo.RetailFunSelect();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.retailLeftPan = new System.Windows.Forms.TableLayoutPanel();
            this.leftList1 = new BravoVo.UserControls.RetailPos.leftList();
            this.tabRightCon = new System.Windows.Forms.TableLayoutPanel();
            this.tabKeyCon = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panKey = new System.Windows.Forms.Panel();
            this.InputItemTxt = new System.Windows.Forms.TextBox();
            this.retailPaySelect1 = new BravoVo.RetailPaySelect();
            this.itemBox1 = new BravoVo.ItemBox();
            this.tlpCenter = new System.Windows.Forms.TableLayoutPanel();
            this.headerVipInfo1 = new BravoVo.UserControls.RetailPos.RetailVip();
            this.panel27 = new System.Windows.Forms.Panel();
            this.header1 = new BravoVo.UserControls.RetailPos.headers.Header();
            this.tlpCenter.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel27.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.retailLeftPan.SuspendLayout();
            this.tabRightCon.SuspendLayout();
            this.tabKeyCon.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpCenter: member header, the body (panel1), the mixed-payment row, the function bar (panel27)
            // 
            this.tlpCenter.ColumnCount = 1;
            this.tlpCenter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCenter.Controls.Add(this.headerVipInfo1, 0, 0);
            this.tlpCenter.Controls.Add(this.panel1, 0, 1);
            this.tlpCenter.Controls.Add(this.panel27, 0, 3);
            this.tlpCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCenter.Margin = new System.Windows.Forms.Padding(0);
            this.tlpCenter.Name = "tlpCenter";
            this.tlpCenter.RowCount = 4;
            this.tlpCenter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpCenter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCenter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpCenter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpCenter.TabIndex = 0;
            this.headerVipInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerVipInfo1.Margin = new System.Windows.Forms.Padding(0);
            this.headerVipInfo1.Name = "headerVipInfo1";
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel27.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel27.Margin = new System.Windows.Forms.Padding(0);
            this.panel27.Name = "panel27";
            this.header1.Name = "header1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            // 
            // panel27
            // 
            this.panel27.Controls.Add(this.retailFunSelect1);
            // 
            // retailFunSelect1
            // 
            this.retailFunSelect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.retailFunSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailFunSelect1.Location = new System.Drawing.Point(0, 0);
            this.retailFunSelect1.Margin = new System.Windows.Forms.Padding(0);
            this.retailFunSelect1.Name = "retailFunSelect1";
            this.retailFunSelect1.Size = new System.Drawing.Size(569, 80);
            this.retailFunSelect1.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.retailLeftPan, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tabRightCon, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(788, 391);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // retailLeftPan
            // 
            this.retailLeftPan.BackColor = System.Drawing.Color.Transparent;
            this.retailLeftPan.ColumnCount = 1;
            this.retailLeftPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.Controls.Add(this.leftList1, 0, 1);
            this.retailLeftPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailLeftPan.Location = new System.Drawing.Point(0, 0);
            this.retailLeftPan.Margin = new System.Windows.Forms.Padding(0);
            this.retailLeftPan.Name = "retailLeftPan";
            this.retailLeftPan.RowCount = 2;
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.Size = new System.Drawing.Size(320, 391);
            this.retailLeftPan.TabIndex = 1;
            // 
            // leftList1
            // 
            this.leftList1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.leftList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftList1.Location = new System.Drawing.Point(0, 65);
            this.leftList1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.leftList1.Name = "leftList1";
            this.leftList1.Size = new System.Drawing.Size(320, 318);
            this.leftList1.TabIndex = 2;
            // 
            // tabRightCon
            // 
            this.tabRightCon.BackColor = System.Drawing.Color.Transparent;
            this.tabRightCon.ColumnCount = 1;
            this.tabRightCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.Controls.Add(this.tabKeyCon, 0, 1);
            this.tabRightCon.Controls.Add(this.retailPaySelect1, 0, 2);
            this.tabRightCon.Controls.Add(this.itemBox1, 0, 0);
            this.tabRightCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRightCon.Location = new System.Drawing.Point(320, 0);
            this.tabRightCon.Margin = new System.Windows.Forms.Padding(0);
            this.tabRightCon.Name = "tabRightCon";
            this.tabRightCon.RowCount = 3;
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabRightCon.Size = new System.Drawing.Size(468, 391);
            this.tabRightCon.TabIndex = 2;
            // 
            // tabKeyCon
            // 
            this.tabKeyCon.BackColor = System.Drawing.Color.Transparent;
            this.tabKeyCon.ColumnCount = 3;
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabKeyCon.Controls.Add(this.panel4, 1, 2);
            this.tabKeyCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabKeyCon.Location = new System.Drawing.Point(0, 259);
            this.tabKeyCon.Margin = new System.Windows.Forms.Padding(0);
            this.tabKeyCon.Name = "tabKeyCon";
            this.tabKeyCon.RowCount = 5;
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.Size = new System.Drawing.Size(468, 52);
            this.tabKeyCon.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panKey);
            this.panel4.Controls.Add(this.InputItemTxt);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(15, 9);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(438, 33);
            this.panel4.TabIndex = 5;
            // 
            // panKey
            // 
            this.panKey.BackColor = System.Drawing.Color.Transparent;
            this.panKey.BackgroundImage = global::BravoVo.Properties.Resources.newNumKeyBoard;
            this.panKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panKey.Dock = System.Windows.Forms.DockStyle.Right;
            this.panKey.Location = new System.Drawing.Point(402, 0);
            this.panKey.Margin = new System.Windows.Forms.Padding(0);
            this.panKey.Name = "panKey";
            this.panKey.Size = new System.Drawing.Size(36, 33);
            this.panKey.TabIndex = 1;
            // 
            // InputItemTxt
            // 
            this.InputItemTxt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(249)))), ((int)(((byte)(250)))));
            this.InputItemTxt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InputItemTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InputItemTxt.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.InputItemTxt.Location = new System.Drawing.Point(0, 0);
            this.InputItemTxt.Margin = new System.Windows.Forms.Padding(0);
            this.InputItemTxt.Name = "InputItemTxt";
            this.InputItemTxt.Size = new System.Drawing.Size(438, 32);
            this.InputItemTxt.TabIndex = 4;
            // 
            // retailPaySelect1
            // 
            this.retailPaySelect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.retailPaySelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailPaySelect1.Location = new System.Drawing.Point(1, 311);
            this.retailPaySelect1.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.retailPaySelect1.Name = "retailPaySelect1";
            this.retailPaySelect1.Size = new System.Drawing.Size(467, 80);
            this.retailPaySelect1.TabIndex = 3;
            // 
            // itemBox1
            // 
            this.itemBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.itemBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemBox1.IsSheet = false;
            this.itemBox1.Location = new System.Drawing.Point(0, 0);
            this.itemBox1.Margin = new System.Windows.Forms.Padding(0);
            this.itemBox1.Name = "itemBox1";
            this.itemBox1.Size = new System.Drawing.Size(468, 259);
            this.itemBox1.TabIndex = 4;
            // 
            // RetailPagePreviewNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RetailPagePreviewNew";
            this.Text = "RetailPagePreviewNew";
            this.Load += new System.EventHandler(this.RetailPagePreviewNew_Load);
            this.Controls.Add(this.tlpCenter);
            this.Controls.SetChildIndex(this.tlpCenter, 0);
            this.tlpCenter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel27.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.retailLeftPan.ResumeLayout(false);
            this.tabRightCon.ResumeLayout(false);
            this.tabKeyCon.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
