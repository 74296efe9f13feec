namespace BravoVo.VipManage
{
    partial class CardDeposit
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.PresentBalance = new System.Windows.Forms.Label();
            this.lblBalanceAfter = new System.Windows.Forms.Label();
            this.lblDepositAmt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblBalanceAmt = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.panelKeyBoard = new System.Windows.Forms.Panel();
            this.ck_ReturnDeposit = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pl_PresentType = new System.Windows.Forms.Panel();
            this.lb_PresentType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblBranch = new System.Windows.Forms.Label();
            this.lblPhoneNumber = new System.Windows.Forms.Label();
            this.labVipCls = new System.Windows.Forms.Label();
            this.lblCardName = new System.Windows.Forms.Label();
            this.lblVipId = new System.Windows.Forms.Label();
            this.lblVipName = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblPhoneNum = new System.Windows.Forms.Label();
            this.lblBranchId = new System.Windows.Forms.Label();
            this.lblCardId = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxIntegral = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.txtVipIdOrPhoneNum = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.txtDepositWay = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.txtSalesMan = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.btnSelectSalesMan = new BravoVo.UserControls.Btn.BtnTwo();
            this.btnSelect = new BravoVo.UserControls.Btn.BtnTwo();
            this.btnFace = new BravoVo.UserControls.Btn.BtnTwo();
            this.btnReadCard = new BravoVo.UserControls.Btn.BtnTwo();
            this.txtActualAmt = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.txtPresentAmt = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.txtPresentIntegral = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panelKeyBoard.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pl_PresentType.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.64516F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 63.35484F));
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(25, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 252F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 168F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(775, 430);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.tableLayoutPanel3);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 255);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(277, 172);
            this.panel4.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.26715F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.73285F));
            this.tableLayoutPanel3.Controls.Add(this.PresentBalance, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.lblBalanceAfter, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.lblDepositAmt, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.lblBalanceAmt, 1, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 5;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(277, 172);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // PresentBalance
            // 
            this.PresentBalance.AutoSize = true;
            this.PresentBalance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PresentBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PresentBalance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.PresentBalance.Location = new System.Drawing.Point(109, 50);
            this.PresentBalance.Name = "PresentBalance";
            this.PresentBalance.Size = new System.Drawing.Size(165, 20);
            this.PresentBalance.TabIndex = 3;
            // 
            // lblBalanceAfter
            // 
            this.lblBalanceAfter.AutoSize = true;
            this.lblBalanceAfter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBalanceAfter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblBalanceAfter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblBalanceAfter.Location = new System.Drawing.Point(109, 105);
            this.lblBalanceAfter.Name = "lblBalanceAfter";
            this.lblBalanceAfter.Size = new System.Drawing.Size(165, 67);
            this.lblBalanceAfter.TabIndex = 10;
            this.lblBalanceAfter.Text = "lblBalanceAfter";
            this.lblBalanceAfter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDepositAmt
            // 
            this.lblDepositAmt.AutoSize = true;
            this.lblDepositAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDepositAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblDepositAmt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblDepositAmt.Location = new System.Drawing.Point(109, 70);
            this.lblDepositAmt.Name = "lblDepositAmt";
            this.lblDepositAmt.Size = new System.Drawing.Size(165, 35);
            this.lblDepositAmt.TabIndex = 9;
            this.lblDepositAmt.Text = "label10";
            this.lblDepositAmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(0, 105);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 67);
            this.label1.TabIndex = 7;
            this.label1.Text = "充值后余额：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label3.Location = new System.Drawing.Point(0, 20);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(106, 30);
            this.label3.TabIndex = 5;
            this.label3.Text = "充值前余额：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label2.Location = new System.Drawing.Point(3, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 35);
            this.label2.TabIndex = 6;
            this.label2.Text = "充值金额：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBalanceAmt
            // 
            this.lblBalanceAmt.AutoSize = true;
            this.lblBalanceAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBalanceAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblBalanceAmt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblBalanceAmt.Location = new System.Drawing.Point(109, 20);
            this.lblBalanceAmt.Name = "lblBalanceAmt";
            this.lblBalanceAmt.Size = new System.Drawing.Size(165, 30);
            this.lblBalanceAmt.TabIndex = 8;
            this.lblBalanceAmt.Text = "label8";
            this.lblBalanceAmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tableLayoutPanel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(286, 3);
            this.panel3.Name = "panel3";
            this.tableLayoutPanel1.SetRowSpan(this.panel3, 2);
            this.panel3.Size = new System.Drawing.Size(486, 424);
            this.panel3.TabIndex = 1;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.31276F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.12757F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.55967F));
            this.tableLayoutPanel4.Controls.Add(this.panel8, 2, 2);
            this.tableLayoutPanel4.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.panelKeyBoard, 0, 5);
            this.tableLayoutPanel4.Controls.Add(this.txtVipIdOrPhoneNum, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.txtDepositWay, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.ck_ReturnDeposit, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this.label6, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.label7, 0, 4);
            this.tableLayoutPanel4.Controls.Add(this.label8, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.txtSalesMan, 1, 3);
            this.tableLayoutPanel4.Controls.Add(this.panel1, 2, 3);
            this.tableLayoutPanel4.Controls.Add(this.panel5, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.panel6, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.txtActualAmt, 1, 4);
            this.tableLayoutPanel4.Controls.Add(this.panel7, 2, 4);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 6;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.473684F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.473684F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.473684F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.473684F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.473684F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 52.63157F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(486, 424);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 40);
            this.label4.TabIndex = 124;
            this.label4.Text = "卡 号：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelKeyBoard
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.panelKeyBoard, 3);
            this.panelKeyBoard.Controls.Add(this.fullBoardNum1);
            this.panelKeyBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelKeyBoard.Location = new System.Drawing.Point(3, 203);
            this.panelKeyBoard.Name = "panelKeyBoard";
            this.panelKeyBoard.Size = new System.Drawing.Size(480, 218);
            this.panelKeyBoard.TabIndex = 0;
            // 
            // ck_ReturnDeposit
            // 
            this.ck_ReturnDeposit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ck_ReturnDeposit.AutoSize = true;
            this.ck_ReturnDeposit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.ck_ReturnDeposit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ck_ReturnDeposit.Location = new System.Drawing.Point(102, 89);
            this.ck_ReturnDeposit.Margin = new System.Windows.Forms.Padding(13, 3, 3, 3);
            this.ck_ReturnDeposit.Name = "ck_ReturnDeposit";
            this.ck_ReturnDeposit.Size = new System.Drawing.Size(102, 21);
            this.ck_ReturnDeposit.TabIndex = 122;
            this.ck_ReturnDeposit.Text = "反充(Ctrl+F)";
            this.ck_ReturnDeposit.UseVisualStyleBackColor = true;
            this.ck_ReturnDeposit.CheckedChanged += new System.EventHandler(this.ck_ReturnDeposit_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label6.Location = new System.Drawing.Point(3, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 40);
            this.label6.TabIndex = 125;
            this.label6.Text = "充值套餐：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label7.Location = new System.Drawing.Point(3, 160);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 40);
            this.label7.TabIndex = 126;
            this.label7.Text = "充值金额：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label8.Location = new System.Drawing.Point(3, 120);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 40);
            this.label8.TabIndex = 132;
            this.label8.Text = "业 务 员：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSelectSalesMan);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(249, 120);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(237, 40);
            this.panel1.TabIndex = 135;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnSelect);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(249, 40);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(237, 40);
            this.panel5.TabIndex = 136;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnFace);
            this.panel6.Controls.Add(this.btnReadCard);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(249, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(237, 40);
            this.panel6.TabIndex = 136;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pl_PresentType);
            this.panel7.Controls.Add(this.label5);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(249, 160);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(237, 40);
            this.panel7.TabIndex = 137;
            // 
            // pl_PresentType
            // 
            this.pl_PresentType.Controls.Add(this.lb_PresentType);
            this.pl_PresentType.Controls.Add(this.txtPresentAmt);
            this.pl_PresentType.Controls.Add(this.txtPresentIntegral);
            this.pl_PresentType.Location = new System.Drawing.Point(77, 3);
            this.pl_PresentType.Name = "pl_PresentType";
            this.pl_PresentType.Size = new System.Drawing.Size(154, 30);
            this.pl_PresentType.TabIndex = 132;
            // 
            // lb_PresentType
            // 
            this.lb_PresentType.AutoSize = true;
            this.lb_PresentType.Font = new System.Drawing.Font("宋体", 12F);
            this.lb_PresentType.Location = new System.Drawing.Point(7, 8);
            this.lb_PresentType.Name = "lb_PresentType";
            this.lb_PresentType.Size = new System.Drawing.Size(56, 16);
            this.lb_PresentType.TabIndex = 124;
            this.lb_PresentType.Text = "label8";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label5.Location = new System.Drawing.Point(6, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 17);
            this.label5.TabIndex = 128;
            this.label5.Text = "赠送金额：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(283, 252);
            this.panel2.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.5159F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.4841F));
            this.tableLayoutPanel2.Controls.Add(this.lblBranch, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.lblPhoneNumber, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.labVipCls, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblCardName, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblVipId, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblVipName, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblPhoneNum, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.lblBranchId, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.lblCardId, 1, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 6;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(283, 252);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // lblBranch
            // 
            this.lblBranch.AutoSize = true;
            this.lblBranch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBranch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblBranch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblBranch.Location = new System.Drawing.Point(111, 192);
            this.lblBranch.Name = "lblBranch";
            this.lblBranch.Size = new System.Drawing.Size(169, 60);
            this.lblBranch.TabIndex = 24;
            this.lblBranch.Text = "label10";
            this.lblBranch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPhoneNumber
            // 
            this.lblPhoneNumber.AutoSize = true;
            this.lblPhoneNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPhoneNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblPhoneNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblPhoneNumber.Location = new System.Drawing.Point(111, 149);
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            this.lblPhoneNumber.Size = new System.Drawing.Size(169, 43);
            this.lblPhoneNumber.TabIndex = 23;
            this.lblPhoneNumber.Text = "label10";
            this.lblPhoneNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labVipCls
            // 
            this.labVipCls.AutoSize = true;
            this.labVipCls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labVipCls.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labVipCls.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labVipCls.Location = new System.Drawing.Point(111, 106);
            this.labVipCls.Name = "labVipCls";
            this.labVipCls.Size = new System.Drawing.Size(169, 43);
            this.labVipCls.TabIndex = 22;
            this.labVipCls.Text = "label8";
            this.labVipCls.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCardName
            // 
            this.lblCardName.AutoSize = true;
            this.lblCardName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCardName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCardName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblCardName.Location = new System.Drawing.Point(111, 63);
            this.lblCardName.Name = "lblCardName";
            this.lblCardName.Size = new System.Drawing.Size(169, 43);
            this.lblCardName.TabIndex = 21;
            this.lblCardName.Text = "label8";
            this.lblCardName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVipId
            // 
            this.lblVipId.AutoSize = true;
            this.lblVipId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVipId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVipId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblVipId.Location = new System.Drawing.Point(3, 20);
            this.lblVipId.Name = "lblVipId";
            this.lblVipId.Size = new System.Drawing.Size(102, 43);
            this.lblVipId.TabIndex = 1;
            this.lblVipId.Text = "卡 号：";
            this.lblVipId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblVipName
            // 
            this.lblVipName.AutoSize = true;
            this.lblVipName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVipName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVipName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblVipName.Location = new System.Drawing.Point(3, 63);
            this.lblVipName.Name = "lblVipName";
            this.lblVipName.Size = new System.Drawing.Size(102, 43);
            this.lblVipName.TabIndex = 2;
            this.lblVipName.Text = "姓 名：";
            this.lblVipName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label9.Location = new System.Drawing.Point(3, 106);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(102, 43);
            this.label9.TabIndex = 17;
            this.label9.Text = "类 别：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPhoneNum
            // 
            this.lblPhoneNum.AutoSize = true;
            this.lblPhoneNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPhoneNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblPhoneNum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblPhoneNum.Location = new System.Drawing.Point(3, 149);
            this.lblPhoneNum.Name = "lblPhoneNum";
            this.lblPhoneNum.Size = new System.Drawing.Size(102, 43);
            this.lblPhoneNum.TabIndex = 18;
            this.lblPhoneNum.Text = "手 机：";
            this.lblPhoneNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBranchId
            // 
            this.lblBranchId.AutoSize = true;
            this.lblBranchId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBranchId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblBranchId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblBranchId.Location = new System.Drawing.Point(3, 192);
            this.lblBranchId.Name = "lblBranchId";
            this.lblBranchId.Size = new System.Drawing.Size(102, 60);
            this.lblBranchId.TabIndex = 19;
            this.lblBranchId.Text = "发卡机构：";
            this.lblBranchId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCardId
            // 
            this.lblCardId.AutoSize = true;
            this.lblCardId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCardId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCardId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblCardId.Location = new System.Drawing.Point(111, 20);
            this.lblCardId.Name = "lblCardId";
            this.lblCardId.Size = new System.Drawing.Size(169, 43);
            this.lblCardId.TabIndex = 20;
            this.lblCardId.Text = "label8";
            this.lblCardId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCardId.UseCompatibleTextRendering = true;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel9);
            this.panel8.Controls.Add(this.label12);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(249, 80);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(237, 40);
            this.panel8.TabIndex = 139;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.textBoxIntegral);
            this.panel9.Location = new System.Drawing.Point(77, 3);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(154, 30);
            this.panel9.TabIndex = 132;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label12.Location = new System.Drawing.Point(6, 10);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(78, 17);
            this.label12.TabIndex = 128;
            this.label12.Text = "赠送积分：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxIntegral
            // 
            this.textBoxIntegral.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.textBoxIntegral.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.textBoxIntegral.Location = new System.Drawing.Point(0, 0);
            this.textBoxIntegral.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxIntegral.MaxLength = 32767;
            this.textBoxIntegral.Multiline = false;
            this.textBoxIntegral.Name = "textBoxIntegral";
            this.textBoxIntegral.PasswordChar = '\0';
            this.textBoxIntegral.ReadOnly = true;
            this.textBoxIntegral.Size = new System.Drawing.Size(153, 28);
            this.textBoxIntegral.TabIndex = 123;
            this.textBoxIntegral.UseSystemPasswordChar = false;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(93, 2);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 2;
            // 
            // txtVipIdOrPhoneNum
            // 
            this.txtVipIdOrPhoneNum.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtVipIdOrPhoneNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.txtVipIdOrPhoneNum.Location = new System.Drawing.Point(92, 6);
            this.txtVipIdOrPhoneNum.Margin = new System.Windows.Forms.Padding(0);
            this.txtVipIdOrPhoneNum.MaxLength = 32767;
            this.txtVipIdOrPhoneNum.Multiline = false;
            this.txtVipIdOrPhoneNum.Name = "txtVipIdOrPhoneNum";
            this.txtVipIdOrPhoneNum.PasswordChar = '\0';
            this.txtVipIdOrPhoneNum.ReadOnly = false;
            this.txtVipIdOrPhoneNum.Size = new System.Drawing.Size(153, 28);
            this.txtVipIdOrPhoneNum.TabIndex = 2;
            this.txtVipIdOrPhoneNum.UseSystemPasswordChar = false;
            // 
            // txtDepositWay
            // 
            this.txtDepositWay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtDepositWay.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtDepositWay.Location = new System.Drawing.Point(92, 46);
            this.txtDepositWay.Margin = new System.Windows.Forms.Padding(0);
            this.txtDepositWay.MaxLength = 32767;
            this.txtDepositWay.Multiline = false;
            this.txtDepositWay.Name = "txtDepositWay";
            this.txtDepositWay.PasswordChar = '\0';
            this.txtDepositWay.ReadOnly = true;
            this.txtDepositWay.Size = new System.Drawing.Size(153, 28);
            this.txtDepositWay.TabIndex = 120;
            this.txtDepositWay.UseSystemPasswordChar = false;
            // 
            // txtSalesMan
            // 
            this.txtSalesMan.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtSalesMan.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtSalesMan.Location = new System.Drawing.Point(92, 126);
            this.txtSalesMan.Margin = new System.Windows.Forms.Padding(0);
            this.txtSalesMan.MaxLength = 32767;
            this.txtSalesMan.Multiline = false;
            this.txtSalesMan.Name = "txtSalesMan";
            this.txtSalesMan.PasswordChar = '\0';
            this.txtSalesMan.ReadOnly = true;
            this.txtSalesMan.Size = new System.Drawing.Size(153, 28);
            this.txtSalesMan.TabIndex = 133;
            this.txtSalesMan.UseSystemPasswordChar = false;
            // 
            // btnSelectSalesMan
            // 
            this.btnSelectSalesMan.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSelectSalesMan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnSelectSalesMan.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectSalesMan.BtnForeColor = System.Drawing.Color.Black;
            this.btnSelectSalesMan.BtnId = null;
            this.btnSelectSalesMan.BtnText = "选择(Ctrl+Q)";
            this.btnSelectSalesMan.defaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnSelectSalesMan.Location = new System.Drawing.Point(15, 5);
            this.btnSelectSalesMan.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelectSalesMan.Name = "btnSelectSalesMan";
            this.btnSelectSalesMan.Size = new System.Drawing.Size(100, 32);
            this.btnSelectSalesMan.TabIndex = 134;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnSelect.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelect.BtnForeColor = System.Drawing.Color.Black;
            this.btnSelect.BtnId = null;
            this.btnSelect.BtnText = "选择(F2)";
            this.btnSelect.defaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnSelect.Location = new System.Drawing.Point(15, 5);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(100, 32);
            this.btnSelect.TabIndex = 129;
            // 
            // btnFace
            // 
            this.btnFace.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnFace.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFace.BtnForeColor = System.Drawing.Color.Black;
            this.btnFace.BtnId = null;
            this.btnFace.BtnText = "人脸识别(Ctrl+W)";
            this.btnFace.defaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnFace.Location = new System.Drawing.Point(125, 3);
            this.btnFace.Margin = new System.Windows.Forms.Padding(0);
            this.btnFace.Name = "btnFace";
            this.btnFace.Size = new System.Drawing.Size(90, 32);
            this.btnFace.TabIndex = 131;
            this.btnFace.eleClick += new System.EventHandler(this.btnFace_eleClick);
            // 
            // btnReadCard
            // 
            this.btnReadCard.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnReadCard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnReadCard.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCard.BtnForeColor = System.Drawing.Color.Black;
            this.btnReadCard.BtnId = null;
            this.btnReadCard.BtnText = "读IC卡(F3)";
            this.btnReadCard.defaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.btnReadCard.Location = new System.Drawing.Point(15, 3);
            this.btnReadCard.Margin = new System.Windows.Forms.Padding(0);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new System.Drawing.Size(100, 32);
            this.btnReadCard.TabIndex = 130;
            // 
            // txtActualAmt
            // 
            this.txtActualAmt.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtActualAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.txtActualAmt.Location = new System.Drawing.Point(92, 166);
            this.txtActualAmt.Margin = new System.Windows.Forms.Padding(0);
            this.txtActualAmt.MaxLength = 32767;
            this.txtActualAmt.Multiline = false;
            this.txtActualAmt.Name = "txtActualAmt";
            this.txtActualAmt.PasswordChar = '\0';
            this.txtActualAmt.ReadOnly = false;
            this.txtActualAmt.Size = new System.Drawing.Size(153, 28);
            this.txtActualAmt.TabIndex = 121;
            this.txtActualAmt.UseSystemPasswordChar = false;
            // 
            // txtPresentAmt
            // 
            this.txtPresentAmt.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPresentAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.txtPresentAmt.Location = new System.Drawing.Point(0, 0);
            this.txtPresentAmt.Margin = new System.Windows.Forms.Padding(0);
            this.txtPresentAmt.MaxLength = 32767;
            this.txtPresentAmt.Multiline = false;
            this.txtPresentAmt.Name = "txtPresentAmt";
            this.txtPresentAmt.PasswordChar = '\0';
            this.txtPresentAmt.ReadOnly = false;
            this.txtPresentAmt.Size = new System.Drawing.Size(153, 28);
            this.txtPresentAmt.TabIndex = 123;
            this.txtPresentAmt.UseSystemPasswordChar = false;
            // 
            // txtPresentIntegral
            // 
            this.txtPresentIntegral.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPresentIntegral.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.txtPresentIntegral.Location = new System.Drawing.Point(-2, 0);
            this.txtPresentIntegral.Margin = new System.Windows.Forms.Padding(0);
            this.txtPresentIntegral.MaxLength = 32767;
            this.txtPresentIntegral.Multiline = false;
            this.txtPresentIntegral.Name = "txtPresentIntegral";
            this.txtPresentIntegral.PasswordChar = '\0';
            this.txtPresentIntegral.ReadOnly = false;
            this.txtPresentIntegral.Size = new System.Drawing.Size(150, 28);
            this.txtPresentIntegral.TabIndex = 125;
            this.txtPresentIntegral.UseSystemPasswordChar = false;
            // 
            // CardDeposit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CardDeposit";
            this.Size = new System.Drawing.Size(800, 430);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CardDeposit_KeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.panelKeyBoard.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pl_PresentType.ResumeLayout(false);
            this.pl_PresentType.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblVipId;
        private System.Windows.Forms.Label lblVipName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblPhoneNum;
        private System.Windows.Forms.Label lblBranchId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Panel panelKeyBoard;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtVipIdOrPhoneNum;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtDepositWay;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtActualAmt;
        public System.Windows.Forms.CheckBox ck_ReturnDeposit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private BravoVo.UserControls.Btn.BtnTwo btnReadCard;
        private BravoVo.UserControls.Btn.BtnTwo btnSelect;
        private System.Windows.Forms.Label lblCardId;
        private System.Windows.Forms.Label lblCardName;
        private System.Windows.Forms.Label labVipCls;
        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.Label lblBranch;
        private System.Windows.Forms.Label lblBalanceAfter;
        private System.Windows.Forms.Label lblDepositAmt;
        private System.Windows.Forms.Label lblBalanceAmt;
        private System.Windows.Forms.Label PresentBalance;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private System.Windows.Forms.Label label8;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtSalesMan;
        private BravoVo.UserControls.Btn.BtnTwo btnSelectSalesMan;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private BravoVo.UserControls.Btn.BtnTwo btnFace;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel pl_PresentType;
        private System.Windows.Forms.Label lb_PresentType;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtPresentAmt;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtPresentIntegral;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private BravoVo.UserControls.VipManage.TextBoxFlower textBoxIntegral;
        private System.Windows.Forms.Label label12;
    }
}
