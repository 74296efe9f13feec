namespace BravoVo.SheetInfo
{
    partial class Sheet_SalesTicketInfo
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
            this.txt_SalesManId = new System.Windows.Forms.TextBox();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.btn_SalesMan = new BravoVo.UserControls.enterCon();
            this.lb_DCBranchId = new System.Windows.Forms.Label();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.txt_CustomerId = new System.Windows.Forms.TextBox();
            this.btn_Customer = new BravoVo.UserControls.enterCon();
            this.btn_Memo = new BravoVo.UserControls.enterCon();
            this.lbl_SheetMemo = new System.Windows.Forms.Label();
            this.balanceUI = new BravoVo.UserControls.SheetInfo.BalanceUI();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.balanceUI);
            this.panel2.Controls.Add(this.lbl_SheetMemo);
            this.panel2.Controls.Add(this.btn_Memo);
            this.panel2.Controls.Add(this.btn_Customer);
            this.panel2.Controls.Add(this.txt_CustomerId);
            this.panel2.Controls.Add(this.txt_SalesManId);
            this.panel2.Controls.Add(this.txt_VoucherId);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.btn_VoucherId);
            this.panel2.Controls.Add(this.btn_SalesMan);
            this.panel2.Controls.Add(this.lb_DCBranchId);
            this.panel2.Controls.Add(this.lb_VoucherId);
            // 
            // txt_SalesManId
            // 
            this.txt_SalesManId.BackColor = System.Drawing.Color.White;
            this.txt_SalesManId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_SalesManId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_SalesManId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_SalesManId.Location = new System.Drawing.Point(367, 9);
            this.txt_SalesManId.Name = "txt_SalesManId";
            this.txt_SalesManId.ReadOnly = true;
            this.txt_SalesManId.Size = new System.Drawing.Size(124, 26);
            this.txt_SalesManId.TabIndex = 180;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(65, 9);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(134, 26);
            this.txt_VoucherId.TabIndex = 181;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(10, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 14);
            this.label2.TabIndex = 186;
            this.label2.Text = "客户：";
            // 
            // btn_VoucherId
            // 
            this.btn_VoucherId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.IsActive = 0;
            this.btn_VoucherId.labColor = System.Drawing.Color.White;
            this.btn_VoucherId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_VoucherId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.labStrText = "选择(F3)";
            this.btn_VoucherId.Location = new System.Drawing.Point(207, 7);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(95, 30);
            this.btn_VoucherId.TabIndex = 184;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // btn_SalesMan
            // 
            this.btn_SalesMan.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_SalesMan.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SalesMan.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_SalesMan.IsActive = 0;
            this.btn_SalesMan.labColor = System.Drawing.Color.White;
            this.btn_SalesMan.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_SalesMan.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SalesMan.labStrText = "选择(F4)";
            this.btn_SalesMan.Location = new System.Drawing.Point(499, 6);
            this.btn_SalesMan.Name = "btn_SalesMan";
            this.btn_SalesMan.Size = new System.Drawing.Size(95, 30);
            this.btn_SalesMan.TabIndex = 185;
            this.btn_SalesMan.Click += new System.EventHandler(this.btn_SalesMan_eleClick);
            // 
            // lb_DCBranchId
            // 
            this.lb_DCBranchId.AutoSize = true;
            this.lb_DCBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DCBranchId.Location = new System.Drawing.Point(311, 14);
            this.lb_DCBranchId.Name = "lb_DCBranchId";
            this.lb_DCBranchId.Size = new System.Drawing.Size(63, 14);
            this.lb_DCBranchId.TabIndex = 183;
            this.lb_DCBranchId.Text = "业务员：";
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(11, 14);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(63, 14);
            this.lb_VoucherId.TabIndex = 182;
            this.lb_VoucherId.Text = "订单号：";
            // 
            // txt_CustomerId
            // 
            this.txt_CustomerId.BackColor = System.Drawing.Color.White;
            this.txt_CustomerId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_CustomerId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_CustomerId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_CustomerId.Location = new System.Drawing.Point(64, 46);
            this.txt_CustomerId.Name = "txt_CustomerId";
            this.txt_CustomerId.ReadOnly = true;
            this.txt_CustomerId.Size = new System.Drawing.Size(134, 26);
            this.txt_CustomerId.TabIndex = 187;
            // 
            // btn_Customer
            // 
            this.btn_Customer.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Customer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Customer.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Customer.IsActive = 0;
            this.btn_Customer.labColor = System.Drawing.Color.White;
            this.btn_Customer.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Customer.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Customer.labStrText = "选择(F8)";
            this.btn_Customer.Location = new System.Drawing.Point(207, 43);
            this.btn_Customer.Name = "btn_Customer";
            this.btn_Customer.Size = new System.Drawing.Size(95, 30);
            this.btn_Customer.TabIndex = 188;
            this.btn_Customer.Click += new System.EventHandler(this.btn_Customer_eleClick);
            // 
            // btn_Memo
            // 
            this.btn_Memo.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Memo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Memo.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Memo.IsActive = 0;
            this.btn_Memo.labColor = System.Drawing.Color.White;
            this.btn_Memo.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Memo.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Memo.labStrText = "整单备注(F2)";
            this.btn_Memo.Location = new System.Drawing.Point(500, 40);
            this.btn_Memo.Name = "btn_Memo";
            this.btn_Memo.Size = new System.Drawing.Size(95, 30);
            this.btn_Memo.TabIndex = 189;
            this.btn_Memo.Click += new System.EventHandler(this.btn_SheetMemo_Click);
            // 
            // lbl_SheetMemo
            // 
            this.lbl_SheetMemo.AutoSize = true;
            this.lbl_SheetMemo.Location = new System.Drawing.Point(469, 51);
            this.lbl_SheetMemo.Name = "lbl_SheetMemo";
            this.lbl_SheetMemo.Size = new System.Drawing.Size(0, 12);
            this.lbl_SheetMemo.TabIndex = 190;
            this.lbl_SheetMemo.Visible = false;
            // 
            // balanceUI
            // 
            this.balanceUI.Location = new System.Drawing.Point(600, 3);
            this.balanceUI.Margin = new System.Windows.Forms.Padding(0);
            this.balanceUI.Name = "balanceUI";
            this.balanceUI.Size = new System.Drawing.Size(199, 70);
            this.balanceUI.TabIndex = 191;
            // 
            // Sheet_SalesTicketInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_SalesTicketInfo";
            this.Text = "Sheet_SalesTicketInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txt_SalesManId;
        private System.Windows.Forms.TextBox txt_VoucherId;
        private System.Windows.Forms.Label label2;
        private BravoVo.UserControls.enterCon btn_VoucherId;
        private BravoVo.UserControls.enterCon btn_SalesMan;
        private System.Windows.Forms.Label lb_DCBranchId;
        private System.Windows.Forms.Label lb_VoucherId;
        private BravoVo.UserControls.enterCon btn_Customer;
        private System.Windows.Forms.TextBox txt_CustomerId;
        private BravoVo.UserControls.enterCon btn_Memo;
        private System.Windows.Forms.Label lbl_SheetMemo;
        private BravoVo.UserControls.SheetInfo.BalanceUI balanceUI;
    }
}
