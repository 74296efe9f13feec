namespace BravoVo.FuctionForm
{
    partial class SelectUnionPayType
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
            this.bankCard = new System.Windows.Forms.RadioButton();
            this.UnionPayBurse = new System.Windows.Forms.RadioButton();
            this.MarketingUnion = new System.Windows.Forms.RadioButton();
            this.Pos = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.postCode = new System.Windows.Forms.TextBox();
            this.PosCodeDesc = new System.Windows.Forms.Label();
            this.btnCancel = new BravoVo.UserControls.Btn.BtnTwo();
            this.btnConfirm = new BravoVo.UserControls.Btn.BtnTwo();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bankCard
            // 
            this.bankCard.AutoSize = true;
            this.bankCard.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bankCard.Location = new System.Drawing.Point(9, 10);
            this.bankCard.Name = "bankCard";
            this.bankCard.Size = new System.Drawing.Size(106, 20);
            this.bankCard.TabIndex = 10;
            this.bankCard.TabStop = true;
            this.bankCard.Text = "银行卡(F1)";
            this.bankCard.UseVisualStyleBackColor = true;
            // 
            // UnionPayBurse
            // 
            this.UnionPayBurse.AutoSize = true;
            this.UnionPayBurse.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.UnionPayBurse.Location = new System.Drawing.Point(137, 10);
            this.UnionPayBurse.Name = "UnionPayBurse";
            this.UnionPayBurse.Size = new System.Drawing.Size(122, 20);
            this.UnionPayBurse.TabIndex = 11;
            this.UnionPayBurse.TabStop = true;
            this.UnionPayBurse.Text = "银联钱包(F2)";
            this.UnionPayBurse.UseVisualStyleBackColor = true;
            // 
            // MarketingUnion
            // 
            this.MarketingUnion.AutoSize = true;
            this.MarketingUnion.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MarketingUnion.Location = new System.Drawing.Point(279, 10);
            this.MarketingUnion.Name = "MarketingUnion";
            this.MarketingUnion.Size = new System.Drawing.Size(122, 20);
            this.MarketingUnion.TabIndex = 12;
            this.MarketingUnion.TabStop = true;
            this.MarketingUnion.Text = "营销联盟(F3)";
            this.MarketingUnion.UseVisualStyleBackColor = true;
            // 
            // Pos
            // 
            this.Pos.AutoSize = true;
            this.Pos.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Pos.Location = new System.Drawing.Point(421, 10);
            this.Pos.Name = "Pos";
            this.Pos.Size = new System.Drawing.Size(98, 20);
            this.Pos.TabIndex = 13;
            this.Pos.TabStop = true;
            this.Pos.Text = "POS通(F4)";
            this.Pos.UseVisualStyleBackColor = true;
            this.Pos.CheckedChanged += new System.EventHandler(this.Pos_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.UnionPayBurse);
            this.panel1.Controls.Add(this.bankCard);
            this.panel1.Controls.Add(this.MarketingUnion);
            this.panel1.Controls.Add(this.Pos);
            this.panel1.Location = new System.Drawing.Point(39, 47);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(524, 42);
            this.panel1.TabIndex = 16;
            // 
            // postCode
            // 
            this.postCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.postCode.Location = new System.Drawing.Point(168, 101);
            this.postCode.Name = "postCode";
            this.postCode.Size = new System.Drawing.Size(380, 26);
            this.postCode.TabIndex = 17;
            // 
            // PosCodeDesc
            // 
            this.PosCodeDesc.AutoSize = true;
            this.PosCodeDesc.BackColor = System.Drawing.Color.WhiteSmoke;
            this.PosCodeDesc.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PosCodeDesc.Location = new System.Drawing.Point(39, 106);
            this.PosCodeDesc.Name = "PosCodeDesc";
            this.PosCodeDesc.Size = new System.Drawing.Size(128, 16);
            this.PosCodeDesc.TabIndex = 18;
            this.PosCodeDesc.Text = "POS通业务串码：";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(114)))), ((int)(((byte)(95)))));
            this.btnCancel.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12.8F);
            this.btnCancel.BtnForeColor = System.Drawing.Color.Black;
            this.btnCancel.BtnId = null;
            this.btnCancel.BtnText = "退出 ( Esc )";
            this.btnCancel.defaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(114)))), ((int)(((byte)(95)))));
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(114)))), ((int)(((byte)(95)))));
            this.btnCancel.Location = new System.Drawing.Point(453, 147);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 40);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.eleClick += new System.EventHandler(this.btnCancel_eleClick);
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.Transparent;
            this.btnConfirm.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnConfirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnConfirm.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12.8F);
            this.btnConfirm.BtnForeColor = System.Drawing.Color.White;
            this.btnConfirm.BtnId = null;
            this.btnConfirm.BtnText = "确定 ( Enter )";
            this.btnConfirm.defaultBackColor = System.Drawing.Color.Transparent;
            this.btnConfirm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(114)))), ((int)(((byte)(95)))));
            this.btnConfirm.Location = new System.Drawing.Point(314, 147);
            this.btnConfirm.Margin = new System.Windows.Forms.Padding(0);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(122, 40);
            this.btnConfirm.TabIndex = 14;
            this.btnConfirm.eleClick += new System.EventHandler(this.btnConfirm_eleClick);
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "银联交易方式";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(604, 206);
            this.pageBorder1.TabIndex = 0;
            // 
            // SelectUnionPayType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 206);
            this.Controls.Add(this.PosCodeDesc);
            this.Controls.Add(this.postCode);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectUnionPayType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelectUnionPayType";
            this.Load += new System.EventHandler(this.SelectUnionPayType_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private System.Windows.Forms.RadioButton bankCard;
        private System.Windows.Forms.RadioButton UnionPayBurse;
        private System.Windows.Forms.RadioButton MarketingUnion;
        private System.Windows.Forms.RadioButton Pos;
        private BravoVo.UserControls.Btn.BtnTwo btnCancel;
        private BravoVo.UserControls.Btn.BtnTwo btnConfirm;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox postCode;
        private System.Windows.Forms.Label PosCodeDesc;
    }
}
