namespace BravoVo.OnlineOrder
{
    partial class ErrorEvtatixOnlineOrder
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorEvtatixOnlineOrder));
            this.OrderListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.enterEsc = new BravoVo.UserControls.enterCon();
            this.txtFilter = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.baseText1 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.SuspendLayout();
            // 
            // OrderListBox
            // 
            this.OrderListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.OrderListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.OrderListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrderListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.ItemHeight = 35;
            this.OrderListBox.Location = new System.Drawing.Point(17, 62);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.Size = new System.Drawing.Size(199, 420);
            this.OrderListBox.TabIndex = 128;
            this.OrderListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OrderListBox_DrawItem);
            this.OrderListBox.SelectedIndexChanged += new System.EventHandler(this.OrderListBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.label1.Location = new System.Drawing.Point(28, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 21);
            this.label1.TabIndex = 132;
            this.label1.Text = "订单号:";
            // 
            // txtMsg
            // 
            this.txtMsg.Location = new System.Drawing.Point(234, 99);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.ReadOnly = true;
            this.txtMsg.Size = new System.Drawing.Size(523, 358);
            this.txtMsg.TabIndex = 159;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(231, 62);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 17);
            this.label3.TabIndex = 157;
            this.label3.Text = "异常原因：";
            // 
            // enterEsc
            // 
            this.enterEsc.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.ForeColor = System.Drawing.SystemColors.Desktop;
            this.enterEsc.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.enterEsc.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.labStrText = "退出 Esc";
            this.enterEsc.Location = new System.Drawing.Point(662, 481);
            this.enterEsc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.enterEsc.Name = "enterEsc";
            this.enterEsc.Size = new System.Drawing.Size(95, 32);
            this.enterEsc.TabIndex = 147;
            this.enterEsc.Click += new System.EventHandler(this.enterEsc_Click);
            // 
            // txtFilter
            // 
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtFilter.Location = new System.Drawing.Point(109, 16);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(396, 30);
            this.txtFilter.TabIndex = 130;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询 Enter";
            this.btn_search.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(537, 16);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 32);
            this.btn_search.TabIndex = 131;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(99, 11);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(416, 42);
            this.baseText1.TabIndex = 161;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(274, 159);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 178;
            // 
            // ErrorEvtatixOnlineOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(239)))), ((int)(((byte)(241)))));
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.enterEsc);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OrderListBox);
            this.Controls.Add(this.baseText1);
            this.Name = "ErrorEvtatixOnlineOrder";
            this.Size = new System.Drawing.Size(798, 519);
            this.Load += new System.EventHandler(this.ErrorEvtatixOnlineOrder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox OrderListBox;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtFilter;
        private BravoVo.UserControls.ImageButton btn_search;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.enterCon enterEsc;
        private System.Windows.Forms.TextBox txtMsg;
        private System.Windows.Forms.Label label3;
        private BravoVo.UserControls.UserControlPay.BaseText baseText1;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
    }
}
