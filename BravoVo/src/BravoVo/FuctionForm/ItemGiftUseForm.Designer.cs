namespace BravoVo.FuctionForm
{
    partial class ItemGiftUseForm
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

        private void InitializeComponent()
        {
            this.textGift = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.uFullBoardNum1 = new TalleNia_Controls.CustomControls.UFullBoardNum();
            this.chkOnline = new System.Windows.Forms.CheckBox();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(79, 20);
            this.labtit.Text = "商品券兑换";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.chkOnline);
            this.panCon.Controls.Add(this.uFullBoardNum1);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.textGift);
            this.panCon.Size = new System.Drawing.Size(588, 293);
            // 
            // textGift
            // 
            this.textGift.Font = new System.Drawing.Font("微软雅黑", 12.5F);
            this.textGift.Location = new System.Drawing.Point(87, 24);
            this.textGift.Name = "textGift";
            this.textGift.Size = new System.Drawing.Size(289, 29);
            this.textGift.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(19, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "券号：";
            // 
            // uFullBoardNum1
            // 
            this.uFullBoardNum1.Location = new System.Drawing.Point(10, 63);
            this.uFullBoardNum1.Margin = new System.Windows.Forms.Padding(0);
            this.uFullBoardNum1.Name = "uFullBoardNum1";
            this.uFullBoardNum1.ShowType = "1";
            this.uFullBoardNum1.Size = new System.Drawing.Size(570, 220);
            this.uFullBoardNum1.TabIndex = 150;
            this.uFullBoardNum1.eleClearClick += new System.EventHandler(this.uFullBoardNum1_eleClearClick);
            this.uFullBoardNum1.elecloseClick += new System.EventHandler(this.uFullBoardNum1_elecloseClick);
            // 
            // chkOnline
            // 
            this.chkOnline.AutoSize = true;
            this.chkOnline.Location = new System.Drawing.Point(416, 37);
            this.chkOnline.Name = "chkOnline";
            this.chkOnline.Size = new System.Drawing.Size(108, 16);
            this.chkOnline.TabIndex = 151;
            this.chkOnline.Text = "微信礼品券 F12";
            this.chkOnline.UseVisualStyleBackColor = true;
            this.chkOnline.CheckedChanged += new System.EventHandler(this.chkOnline_CheckedChanged);
            // 
            // ItemGiftUseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(590, 324);
            this.Name = "ItemGiftUseForm";
            this.Text = "ItemGiftUseForm";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox textGift;
        private System.Windows.Forms.Label label1;
        private TalleNia_Controls.CustomControls.UFullBoardNum uFullBoardNum1;
        private System.Windows.Forms.CheckBox chkOnline;
    }
}
