namespace BravoVo.RetailPos
{
    partial class RetailPages
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetailPages));
            this.retailLeftPan = new System.Windows.Forms.TableLayoutPanel();
            this.leftList1 = new BravoVo.UserControls.RetailPos.leftList();
            this.retailFunSelect1 = new BravoVo.RetailFunSelect();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tabRightCon = new System.Windows.Forms.TableLayoutPanel();
            this.tabKeyCon = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panKey = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.InputItemTxt = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.retailPaySelect1 = new BravoVo.RetailPaySelect();
            this.itemBox1 = new BravoVo.ItemBox();
            this.retailVip1 = new BravoVo.UserControls.RetailPos.RetailVip();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.retailLeftPan.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tabRightCon.SuspendLayout();
            this.tabKeyCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Padding = new System.Windows.Forms.Padding(2, 0, 2, 2);
            // 
            // retailLeftPan
            // 
            this.retailLeftPan.BackColor = System.Drawing.Color.White;
            this.retailLeftPan.ColumnCount = 1;
            this.retailLeftPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.Controls.Add(this.leftList1, 0, 0);
            this.retailLeftPan.Controls.Add(this.retailFunSelect1, 0, 1);
            this.retailLeftPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailLeftPan.Location = new System.Drawing.Point(0, 0);
            this.retailLeftPan.Margin = new System.Windows.Forms.Padding(0);
            this.retailLeftPan.Name = "retailLeftPan";
            this.retailLeftPan.RowCount = 2;
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.retailLeftPan.Size = new System.Drawing.Size(320, 542);
            this.retailLeftPan.TabIndex = 1;
            // 
            // leftList1
            // 
            this.leftList1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(242)))), ((int)(((byte)(246)))));
            this.leftList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftList1.Location = new System.Drawing.Point(0, 0);
            this.leftList1.Margin = new System.Windows.Forms.Padding(0);
            this.leftList1.Name = "leftList1";
            this.leftList1.Size = new System.Drawing.Size(320, 477);
            this.leftList1.TabIndex = 2;
            this.leftList1.ItemSumEvent += new System.EventHandler(this.leftList1_ItemSumEvent);
            this.leftList1.ItemManagerEvent += new System.EventHandler(this.leftList1_ItemManagerEvent);
            // 
            // retailFunSelect1
            // 
            this.retailFunSelect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.retailFunSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailFunSelect1.Location = new System.Drawing.Point(3, 480);
            this.retailFunSelect1.Name = "retailFunSelect1";
            this.retailFunSelect1.Size = new System.Drawing.Size(314, 59);
            this.retailFunSelect1.TabIndex = 3;
            this.retailFunSelect1.eleFunsClick += new System.EventHandler(this.retailFunSelect1_eleFunsClick);
            this.retailFunSelect1.eleFunsMore += new System.EventHandler(this.retailFunSelect1_eleFunsMore);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.retailLeftPan, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tabRightCon, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel10, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(2, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(794, 542);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tabRightCon
            // 
            this.tabRightCon.ColumnCount = 2;
            this.tabRightCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tabRightCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.Controls.Add(this.tabKeyCon, 0, 1);
            this.tabRightCon.Controls.Add(this.retailPaySelect1, 1, 2);
            this.tabRightCon.Controls.Add(this.itemBox1, 0, 0);
            this.tabRightCon.Controls.Add(this.retailVip1, 0, 2);
            this.tabRightCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRightCon.Location = new System.Drawing.Point(321, 0);
            this.tabRightCon.Margin = new System.Windows.Forms.Padding(0);
            this.tabRightCon.Name = "tabRightCon";
            this.tabRightCon.RowCount = 3;
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tabRightCon.Size = new System.Drawing.Size(473, 542);
            this.tabRightCon.TabIndex = 2;
            // 
            // tabKeyCon
            // 
            this.tabKeyCon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(228)))), ((int)(((byte)(239)))));
            this.tabKeyCon.ColumnCount = 6;
            this.tabRightCon.SetColumnSpan(this.tabKeyCon, 2);
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tabKeyCon.Controls.Add(this.panel6, 1, 1);
            this.tabKeyCon.Controls.Add(this.panKey, 4, 1);
            this.tabKeyCon.Controls.Add(this.panel8, 2, 1);
            this.tabKeyCon.Controls.Add(this.panel9, 2, 3);
            this.tabKeyCon.Controls.Add(this.InputItemTxt, 3, 2);
            this.tabKeyCon.Controls.Add(this.panel7, 2, 2);
            this.tabKeyCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabKeyCon.Location = new System.Drawing.Point(0, 425);
            this.tabKeyCon.Margin = new System.Windows.Forms.Padding(0);
            this.tabKeyCon.Name = "tabKeyCon";
            this.tabKeyCon.RowCount = 5;
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.Size = new System.Drawing.Size(473, 52);
            this.tabKeyCon.TabIndex = 2;
            // 
            // panel6
            // 
            this.panel6.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderLeft;
            this.panel6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(10, 5);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.tabKeyCon.SetRowSpan(this.panel6, 3);
            this.panel6.Size = new System.Drawing.Size(3, 42);
            this.panel6.TabIndex = 0;
            // 
            // panKey
            // 
            this.panKey.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderRight;
            this.panKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panKey.Location = new System.Drawing.Point(427, 5);
            this.panKey.Margin = new System.Windows.Forms.Padding(0);
            this.panKey.Name = "panKey";
            this.tabKeyCon.SetRowSpan(this.panKey, 3);
            this.panKey.Size = new System.Drawing.Size(36, 42);
            this.panKey.TabIndex = 1;
            this.panKey.Click += new System.EventHandler(this.panKey_Click);
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.tabKeyCon.SetColumnSpan(this.panel8, 2);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(13, 5);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(414, 1);
            this.panel8.TabIndex = 2;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.tabKeyCon.SetColumnSpan(this.panel9, 2);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(13, 46);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(414, 1);
            this.panel9.TabIndex = 3;
            // 
            // InputItemTxt
            // 
            this.InputItemTxt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InputItemTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InputItemTxt.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.InputItemTxt.Location = new System.Drawing.Point(53, 6);
            this.InputItemTxt.Margin = new System.Windows.Forms.Padding(0);
            this.InputItemTxt.MaxLength = 0;
            this.InputItemTxt.Name = "InputItemTxt";
            this.InputItemTxt.Size = new System.Drawing.Size(374, 39);
            this.InputItemTxt.TabIndex = 4;
            this.InputItemTxt.TextChanged += new System.EventHandler(this.InputItemTxt_TextChanged);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.BackgroundImage = global::BravoVo.Properties.Resources.logo_scan;
            this.panel7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel7.Location = new System.Drawing.Point(13, 6);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(40, 40);
            this.panel7.TabIndex = 5;
            // 
            // retailPaySelect1
            // 
            this.retailPaySelect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.retailPaySelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailPaySelect1.Location = new System.Drawing.Point(180, 477);
            this.retailPaySelect1.Margin = new System.Windows.Forms.Padding(0);
            this.retailPaySelect1.Name = "retailPaySelect1";
            this.retailPaySelect1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.retailPaySelect1.Size = new System.Drawing.Size(293, 65);
            this.retailPaySelect1.TabIndex = 3;
            this.retailPaySelect1.elePayClick += new System.EventHandler(this.retailPaySelect1_elePayClick);
            // 
            // itemBox1
            // 
            this.tabRightCon.SetColumnSpan(this.itemBox1, 2);
            this.itemBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemBox1.Location = new System.Drawing.Point(0, 0);
            this.itemBox1.Margin = new System.Windows.Forms.Padding(0);
            this.itemBox1.Name = "itemBox1";
            this.itemBox1.Size = new System.Drawing.Size(473, 425);
            this.itemBox1.TabIndex = 4;
            this.itemBox1.itemClick += new System.EventHandler(this.itemBox1_itemClick);
            // 
            // retailVip1
            // 
            this.retailVip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.retailVip1.BalanceAmt = "00.00";
            this.retailVip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailVip1.Integral = "0.00";
            this.retailVip1.Location = new System.Drawing.Point(0, 477);
            this.retailVip1.LogoBackImage = ((System.Drawing.Image)(resources.GetObject("retailVip1.LogoBackImage")));
            this.retailVip1.Margin = new System.Windows.Forms.Padding(0);
            this.retailVip1.Name = "retailVip1";
            this.retailVip1.Size = new System.Drawing.Size(180, 65);
            this.retailVip1.TabIndex = 5;
            this.retailVip1.VipClick += new System.EventHandler(this.retailVip1_VipClick);
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(201)))));
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(320, 0);
            this.panel10.Margin = new System.Windows.Forms.Padding(0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(1, 542);
            this.panel10.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderLeft;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(10, 7);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(3, 35);
            this.panel2.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderRight;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(439, 7);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(36, 35);
            this.panel3.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(13, 7);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(426, 1);
            this.panel5.TabIndex = 2;
            // 
            // RetailPages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RetailPages";
            this.Load += new System.EventHandler(this.RetailPages_Load);
            this.Shown += new System.EventHandler(this.RetailPages_Shown);
            this.panel1.ResumeLayout(false);
            this.retailLeftPan.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tabRightCon.ResumeLayout(false);
            this.tabKeyCon.ResumeLayout(false);
            this.tabKeyCon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel retailLeftPan;
        public BravoVo.UserControls.RetailPos.leftList leftList1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        private RetailFunSelect retailFunSelect1;
        private System.Windows.Forms.TableLayoutPanel tabRightCon;
        private System.Windows.Forms.TableLayoutPanel tabKeyCon;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panKey;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TextBox InputItemTxt;
        private RetailPaySelect retailPaySelect1;
        private ItemBox itemBox1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel7;
        private BravoVo.UserControls.RetailPos.RetailVip retailVip1;
    }
}
