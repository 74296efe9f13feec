namespace BravoVo.FuctionForm
{
    partial class itemPickUpinfo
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
            this.labItemName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labpickupName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RadPickUpType0 = new System.Windows.Forms.RadioButton();
            this.RadPickUpType1 = new System.Windows.Forms.RadioButton();
            this.RadPickUpType2 = new System.Windows.Forms.RadioButton();
            this.RadPickUpType3 = new System.Windows.Forms.RadioButton();
            this.btn_all_ok = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.enterCon();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.enterConSelectBranch = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "提货方式";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.enterConSelectBranch);
            this.panCon.Controls.Add(this.btn_all_ok);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(398, 223);
            // 
            // labItemName
            // 
            this.labItemName.AutoSize = true;
            this.labItemName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.labItemName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labItemName.Location = new System.Drawing.Point(94, 50);
            this.labItemName.Name = "labItemName";
            this.labItemName.Size = new System.Drawing.Size(49, 14);
            this.labItemName.TabIndex = 82;
            this.labItemName.Text = "商品A:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(23, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 14);
            this.label1.TabIndex = 81;
            this.label1.Text = "商品名称:";
            // 
            // labpickupName
            // 
            this.labpickupName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.labpickupName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labpickupName.Location = new System.Drawing.Point(94, 82);
            this.labpickupName.Name = "labpickupName";
            this.labpickupName.Size = new System.Drawing.Size(187, 16);
            this.labpickupName.TabIndex = 84;
            this.labpickupName.Text = "商品A:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(23, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 14);
            this.label3.TabIndex = 83;
            this.label3.Text = "送货门店:";
            // 
            // RadPickUpType0
            // 
            this.RadPickUpType0.AutoCheck = false;
            this.RadPickUpType0.AutoSize = true;
            this.RadPickUpType0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.RadPickUpType0.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadPickUpType0.Location = new System.Drawing.Point(69, 126);
            this.RadPickUpType0.Name = "RadPickUpType0";
            this.RadPickUpType0.Size = new System.Drawing.Size(122, 20);
            this.RadPickUpType0.TabIndex = 9999;
            this.RadPickUpType0.Text = "现场取货(F1)";
            this.RadPickUpType0.UseVisualStyleBackColor = false;
            // 
            // RadPickUpType1
            // 
            this.RadPickUpType1.AutoCheck = false;
            this.RadPickUpType1.AutoSize = true;
            this.RadPickUpType1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.RadPickUpType1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadPickUpType1.Location = new System.Drawing.Point(211, 126);
            this.RadPickUpType1.Name = "RadPickUpType1";
            this.RadPickUpType1.Size = new System.Drawing.Size(122, 20);
            this.RadPickUpType1.TabIndex = 9999;
            this.RadPickUpType1.Text = "货到自提(F2)";
            this.RadPickUpType1.UseVisualStyleBackColor = false;
            // 
            // RadPickUpType2
            // 
            this.RadPickUpType2.AutoCheck = false;
            this.RadPickUpType2.AutoSize = true;
            this.RadPickUpType2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.RadPickUpType2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadPickUpType2.Location = new System.Drawing.Point(69, 172);
            this.RadPickUpType2.Name = "RadPickUpType2";
            this.RadPickUpType2.Size = new System.Drawing.Size(122, 20);
            this.RadPickUpType2.TabIndex = 9999;
            this.RadPickUpType2.Text = "仓库配送(F3)";
            this.RadPickUpType2.UseVisualStyleBackColor = false;
            // 
            // RadPickUpType3
            // 
            this.RadPickUpType3.AutoCheck = false;
            this.RadPickUpType3.AutoSize = true;
            this.RadPickUpType3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.RadPickUpType3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadPickUpType3.Location = new System.Drawing.Point(211, 172);
            this.RadPickUpType3.Name = "RadPickUpType3";
            this.RadPickUpType3.Size = new System.Drawing.Size(122, 20);
            this.RadPickUpType3.TabIndex = 9999;
            this.RadPickUpType3.Text = "门店配送(F4)";
            this.RadPickUpType3.UseVisualStyleBackColor = false;
            // 
            // btn_all_ok
            // 
            this.btn_all_ok.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_all_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_all_ok.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_all_ok.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_all_ok.labColor = System.Drawing.Color.White;
            this.btn_all_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_all_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_all_ok.labStrText = "应用所有(F5)";
            this.btn_all_ok.Location = new System.Drawing.Point(14, 183);
            this.btn_all_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_all_ok.Name = "btn_all_ok";
            this.btn_all_ok.Size = new System.Drawing.Size(90, 33);
            this.btn_all_ok.TabIndex = 10000;
            this.btn_all_ok.Click += new System.EventHandler(this.btn_all_ok_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.labColor = System.Drawing.Color.White;
            this.btn_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.labStrText = "确定(Enter)";
            this.btn_ok.Location = new System.Drawing.Point(220, 183);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(84, 33);
            this.btn_ok.TabIndex = 183;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(308, 183);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(84, 33);
            this.btn_close.TabIndex = 182;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // enterConSelectBranch
            // 
            this.enterConSelectBranch.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterConSelectBranch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConSelectBranch.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterConSelectBranch.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.enterConSelectBranch.labColor = System.Drawing.Color.White;
            this.enterConSelectBranch.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterConSelectBranch.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConSelectBranch.labStrText = "选择机构(F6)";
            this.enterConSelectBranch.Location = new System.Drawing.Point(296, 46);
            this.enterConSelectBranch.Margin = new System.Windows.Forms.Padding(0);
            this.enterConSelectBranch.Name = "enterConSelectBranch";
            this.enterConSelectBranch.Size = new System.Drawing.Size(91, 25);
            this.enterConSelectBranch.TabIndex = 10001;
            this.enterConSelectBranch.Click += new System.EventHandler(this.enterConSelectBranch_Click);
            // 
            // itemPickUpinfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(400, 254);
            this.Controls.Add(this.RadPickUpType3);
            this.Controls.Add(this.RadPickUpType2);
            this.Controls.Add(this.RadPickUpType1);
            this.Controls.Add(this.RadPickUpType0);
            this.Controls.Add(this.labpickupName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labItemName);
            this.Controls.Add(this.label1);
            this.Name = "itemPickUpinfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "itemPickUpinfo";
            this.Load += new System.EventHandler(this.itemPickUpinfo_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labItemName, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.labpickupName, 0);
            this.Controls.SetChildIndex(this.RadPickUpType0, 0);
            this.Controls.SetChildIndex(this.RadPickUpType1, 0);
            this.Controls.SetChildIndex(this.RadPickUpType2, 0);
            this.Controls.SetChildIndex(this.RadPickUpType3, 0);
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labItemName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labpickupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton RadPickUpType0;
        private System.Windows.Forms.RadioButton RadPickUpType1;
        private System.Windows.Forms.RadioButton RadPickUpType2;
        private System.Windows.Forms.RadioButton RadPickUpType3;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.enterCon btn_ok;
        private BravoVo.UserControls.enterCon btn_all_ok;
        private BravoVo.UserControls.enterCon enterConSelectBranch;
    }
}
