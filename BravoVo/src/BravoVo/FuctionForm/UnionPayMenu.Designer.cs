namespace BravoVo.FuctionForm
{
    partial class UnionPayMenu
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btnDeviceBinding = new BravoVo.UserControls.enterCon();
            this.btnDeviceUnBinding = new BravoVo.UserControls.enterCon();
            this.btnDeviceTest = new BravoVo.UserControls.enterCon();
            this.btnCheckIn = new BravoVo.UserControls.enterCon();
            this.btnBalanceQuery = new BravoVo.UserControls.enterCon();
            this.btnSigningReprint = new BravoVo.UserControls.enterCon();
            this.btnSettlement = new BravoVo.UserControls.enterCon();
            this.btnDailySummary = new BravoVo.UserControls.enterCon();
            this.btnScanCodeQuery = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "银联支付";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btnScanCodeQuery);
            this.panCon.Controls.Add(this.btnDailySummary);
            this.panCon.Controls.Add(this.btnSettlement);
            this.panCon.Controls.Add(this.btnSigningReprint);
            this.panCon.Controls.Add(this.btnBalanceQuery);
            this.panCon.Controls.Add(this.btnCheckIn);
            this.panCon.Controls.Add(this.btnDeviceTest);
            this.panCon.Controls.Add(this.btnDeviceUnBinding);
            this.panCon.Controls.Add(this.btnDeviceBinding);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(511, 255);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(215, 212);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 79;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btnDeviceBinding
            // 
            this.btnDeviceBinding.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnDeviceBinding.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceBinding.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceBinding.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceBinding.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnDeviceBinding.IsActive = 0;
            this.btnDeviceBinding.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnDeviceBinding.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeviceBinding.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceBinding.labStrText = "设备绑定";
            this.btnDeviceBinding.Location = new System.Drawing.Point(14, 16);
            this.btnDeviceBinding.Margin = new System.Windows.Forms.Padding(0);
            this.btnDeviceBinding.Name = "btnDeviceBinding";
            this.btnDeviceBinding.Size = new System.Drawing.Size(90, 35);
            this.btnDeviceBinding.TabIndex = 79;
            this.btnDeviceBinding.Click += new System.EventHandler(this.btnDeviceBinding_Click);
            // 
            // btnDeviceUnBinding
            // 
            this.btnDeviceUnBinding.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnDeviceUnBinding.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceUnBinding.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceUnBinding.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceUnBinding.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnDeviceUnBinding.IsActive = 0;
            this.btnDeviceUnBinding.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnDeviceUnBinding.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeviceUnBinding.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceUnBinding.labStrText = "设备解绑";
            this.btnDeviceUnBinding.Location = new System.Drawing.Point(113, 16);
            this.btnDeviceUnBinding.Margin = new System.Windows.Forms.Padding(0);
            this.btnDeviceUnBinding.Name = "btnDeviceUnBinding";
            this.btnDeviceUnBinding.Size = new System.Drawing.Size(90, 35);
            this.btnDeviceUnBinding.TabIndex = 79;
            this.btnDeviceUnBinding.Click += new System.EventHandler(this.btnDeviceUnBinding_Click);
            // 
            // btnDeviceTest
            // 
            this.btnDeviceTest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnDeviceTest.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceTest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceTest.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDeviceTest.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnDeviceTest.IsActive = 0;
            this.btnDeviceTest.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnDeviceTest.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeviceTest.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeviceTest.labStrText = "设备测试";
            this.btnDeviceTest.Location = new System.Drawing.Point(215, 16);
            this.btnDeviceTest.Margin = new System.Windows.Forms.Padding(0);
            this.btnDeviceTest.Name = "btnDeviceTest";
            this.btnDeviceTest.Size = new System.Drawing.Size(90, 35);
            this.btnDeviceTest.TabIndex = 79;
            this.btnDeviceTest.Click += new System.EventHandler(this.btnDeviceTest_Click);
            // 
            // btnCheckIn
            // 
            this.btnCheckIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnCheckIn.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnCheckIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCheckIn.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnCheckIn.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnCheckIn.IsActive = 0;
            this.btnCheckIn.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnCheckIn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCheckIn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCheckIn.labStrText = "签到";
            this.btnCheckIn.Location = new System.Drawing.Point(314, 16);
            this.btnCheckIn.Margin = new System.Windows.Forms.Padding(0);
            this.btnCheckIn.Name = "btnCheckIn";
            this.btnCheckIn.Size = new System.Drawing.Size(90, 35);
            this.btnCheckIn.TabIndex = 79;
            this.btnCheckIn.Click += new System.EventHandler(this.btnCheckIn_Click_1);
            // 
            // btnBalanceQuery
            // 
            this.btnBalanceQuery.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnBalanceQuery.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnBalanceQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnBalanceQuery.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnBalanceQuery.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnBalanceQuery.IsActive = 0;
            this.btnBalanceQuery.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnBalanceQuery.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBalanceQuery.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnBalanceQuery.labStrText = "余额查询";
            this.btnBalanceQuery.Location = new System.Drawing.Point(413, 16);
            this.btnBalanceQuery.Margin = new System.Windows.Forms.Padding(0);
            this.btnBalanceQuery.Name = "btnBalanceQuery";
            this.btnBalanceQuery.Size = new System.Drawing.Size(90, 35);
            this.btnBalanceQuery.TabIndex = 79;
            this.btnBalanceQuery.Click += new System.EventHandler(this.btnBalanceQuery_Click);
            // 
            // btnSigningReprint
            // 
            this.btnSigningReprint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnSigningReprint.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnSigningReprint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSigningReprint.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnSigningReprint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSigningReprint.IsActive = 0;
            this.btnSigningReprint.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSigningReprint.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSigningReprint.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSigningReprint.labStrText = "签购重打印";
            this.btnSigningReprint.Location = new System.Drawing.Point(14, 68);
            this.btnSigningReprint.Margin = new System.Windows.Forms.Padding(0);
            this.btnSigningReprint.Name = "btnSigningReprint";
            this.btnSigningReprint.Size = new System.Drawing.Size(90, 35);
            this.btnSigningReprint.TabIndex = 79;
            this.btnSigningReprint.Click += new System.EventHandler(this.btnSigningReprint_Click);
            // 
            // btnSettlement
            // 
            this.btnSettlement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnSettlement.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnSettlement.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSettlement.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnSettlement.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSettlement.IsActive = 0;
            this.btnSettlement.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSettlement.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSettlement.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSettlement.labStrText = "结算";
            this.btnSettlement.Location = new System.Drawing.Point(116, 68);
            this.btnSettlement.Margin = new System.Windows.Forms.Padding(0);
            this.btnSettlement.Name = "btnSettlement";
            this.btnSettlement.Size = new System.Drawing.Size(90, 35);
            this.btnSettlement.TabIndex = 79;
            this.btnSettlement.Click += new System.EventHandler(this.btnSettlement_Click);
            // 
            // btnDailySummary
            // 
            this.btnDailySummary.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnDailySummary.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDailySummary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDailySummary.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnDailySummary.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnDailySummary.IsActive = 0;
            this.btnDailySummary.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnDailySummary.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDailySummary.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDailySummary.labStrText = "日结汇总";
            this.btnDailySummary.Location = new System.Drawing.Point(215, 68);
            this.btnDailySummary.Margin = new System.Windows.Forms.Padding(0);
            this.btnDailySummary.Name = "btnDailySummary";
            this.btnDailySummary.Size = new System.Drawing.Size(90, 35);
            this.btnDailySummary.TabIndex = 79;
            this.btnDailySummary.Click += new System.EventHandler(this.btnDailySummary_Click);
            // 
            // btnScanCodeQuery
            // 
            this.btnScanCodeQuery.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.btnScanCodeQuery.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnScanCodeQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnScanCodeQuery.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnScanCodeQuery.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnScanCodeQuery.IsActive = 0;
            this.btnScanCodeQuery.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnScanCodeQuery.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnScanCodeQuery.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnScanCodeQuery.labStrText = "扫码查询";
            this.btnScanCodeQuery.Location = new System.Drawing.Point(314, 68);
            this.btnScanCodeQuery.Margin = new System.Windows.Forms.Padding(0);
            this.btnScanCodeQuery.Name = "btnScanCodeQuery";
            this.btnScanCodeQuery.Size = new System.Drawing.Size(90, 35);
            this.btnScanCodeQuery.TabIndex = 79;
            this.btnScanCodeQuery.Click += new System.EventHandler(this.btnScanCodeQuery_Click);
            // 
            // UnionPayMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(513, 286);
            this.Name = "UnionPayMenu";
            this.ShowIcon = false;
            this.Text = "便民服务";
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.enterCon btnDeviceUnBinding;
        private BravoVo.UserControls.enterCon btnDeviceBinding;
        private BravoVo.UserControls.enterCon btnDeviceTest;
        private BravoVo.UserControls.enterCon btnCheckIn;
        private BravoVo.UserControls.enterCon btnScanCodeQuery;
        private BravoVo.UserControls.enterCon btnDailySummary;
        private BravoVo.UserControls.enterCon btnSettlement;
        private BravoVo.UserControls.enterCon btnSigningReprint;
        private BravoVo.UserControls.enterCon btnBalanceQuery;
    }
}
