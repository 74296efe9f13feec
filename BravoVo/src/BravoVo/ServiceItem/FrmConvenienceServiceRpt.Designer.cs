namespace BravoVo.ServiceItem
{
    partial class FrmConvenienceServiceRpt
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel tabPage1;
        private BravoVo.UserControls.enterCon Btn_Search;
        private System.Windows.Forms.Panel panel1;
        private BravoVo.UserControls.DataGridViewCons View_ConvenceService;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker End_SaleDetail_date;
        private System.Windows.Forms.DateTimePicker Start_SaleDetail_date;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtAssistant;
        private System.Windows.Forms.Label lable_Assistant;
        private System.Windows.Forms.Panel panelBottom;
        private BravoVo.UserControls.enterCon btnPrint;
        private BravoVo.UserControls.enterCon btnClose;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPage1 = new System.Windows.Forms.Panel();
            this.txtAssistant = new System.Windows.Forms.TextBox();
            this.lable_Assistant = new System.Windows.Forms.Label();
            this.Btn_Search = new BravoVo.UserControls.enterCon();
            this.panel1 = new System.Windows.Forms.Panel();
            this.View_ConvenceService = new BravoVo.UserControls.DataGridViewCons();
            this.label3 = new System.Windows.Forms.Label();
            this.End_SaleDetail_date = new System.Windows.Forms.DateTimePicker();
            this.Start_SaleDetail_date = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnPrint = new BravoVo.UserControls.enterCon();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.txtAssistant);
            this.tabPage1.Controls.Add(this.lable_Assistant);
            this.tabPage1.Controls.Add(this.Btn_Search);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.End_SaleDetail_date);
            this.tabPage1.Controls.Add(this.Start_SaleDetail_date);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(0, 30);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(782, 450);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "销售流水（F2）";
            // 
            // txtAssistant
            // 
            this.txtAssistant.Font = new System.Drawing.Font("宋体", 10F);
            this.txtAssistant.ForeColor = System.Drawing.Color.LightGray;
            this.txtAssistant.Location = new System.Drawing.Point(567, 18);
            this.txtAssistant.MaxLength = 20;
            this.txtAssistant.Name = "txtAssistant";
            this.txtAssistant.Size = new System.Drawing.Size(208, 23);
            this.txtAssistant.TabIndex = 122;
            this.txtAssistant.Text = "按项目名称，子项目名称筛选";
            this.txtAssistant.Enter += new System.EventHandler(this.txtAssistant_Enter);
            this.txtAssistant.Leave += new System.EventHandler(this.txtAssistant_Leave);
            // 
            // lable_Assistant
            // 
            this.lable_Assistant.AutoSize = true;
            this.lable_Assistant.Font = new System.Drawing.Font("宋体", 10F);
            this.lable_Assistant.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lable_Assistant.Location = new System.Drawing.Point(522, 21);
            this.lable_Assistant.Name = "lable_Assistant";
            this.lable_Assistant.Size = new System.Drawing.Size(49, 14);
            this.lable_Assistant.TabIndex = 121;
            this.lable_Assistant.Text = "筛选：";
            this.lable_Assistant.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_Search
            // 
            this.Btn_Search.BackgroundImage = global::BravoVo.Properties.Resources.btnBlue;
            this.Btn_Search.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_Search.defaultBackImage = global::BravoVo.Properties.Resources.btnBlue;
            this.Btn_Search.labColor = System.Drawing.Color.White;
            this.Btn_Search.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_Search.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_Search.labStrText = "查询(F5)";
            this.Btn_Search.Location = new System.Drawing.Point(406, 10);
            this.Btn_Search.Name = "Btn_Search";
            this.Btn_Search.Size = new System.Drawing.Size(100, 35);
            this.Btn_Search.TabIndex = 8;
            this.Btn_Search.Click += new System.EventHandler(this.eleClick);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.View_ConvenceService);
            this.panel1.Location = new System.Drawing.Point(15, 53);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(752, 393);
            this.panel1.TabIndex = 30;
            // 
            // View_ConvenceService
            // 
            this.View_ConvenceService.BackColor = System.Drawing.Color.White;
            this.View_ConvenceService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View_ConvenceService.Location = new System.Drawing.Point(0, 0);
            this.View_ConvenceService.Margin = new System.Windows.Forms.Padding(0);
            this.View_ConvenceService.Name = "View_ConvenceService";
            this.View_ConvenceService.Size = new System.Drawing.Size(750, 391);
            this.View_ConvenceService.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 10F);
            this.label3.Location = new System.Drawing.Point(229, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(21, 14);
            this.label3.TabIndex = 29;
            this.label3.Text = "至";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // End_SaleDetail_date
            // 
            this.End_SaleDetail_date.CustomFormat = "yyyy-MM-dd";
            this.End_SaleDetail_date.Font = new System.Drawing.Font("宋体", 10F);
            this.End_SaleDetail_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.End_SaleDetail_date.Location = new System.Drawing.Point(253, 16);
            this.End_SaleDetail_date.Name = "End_SaleDetail_date";
            this.End_SaleDetail_date.Size = new System.Drawing.Size(123, 23);
            this.End_SaleDetail_date.TabIndex = 105;
            this.End_SaleDetail_date.Value = new System.DateTime(2012, 6, 19, 0, 0, 0, 0);
            // 
            // Start_SaleDetail_date
            // 
            this.Start_SaleDetail_date.CustomFormat = "yyyy-MM-dd";
            this.Start_SaleDetail_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_SaleDetail_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_SaleDetail_date.Location = new System.Drawing.Point(114, 16);
            this.Start_SaleDetail_date.Name = "Start_SaleDetail_date";
            this.Start_SaleDetail_date.Size = new System.Drawing.Size(109, 23);
            this.Start_SaleDetail_date.TabIndex = 105;
            this.Start_SaleDetail_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(37, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 14);
            this.label1.TabIndex = 26;
            this.label1.Text = "服务日期：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.White;
            this.panelBottom.Controls.Add(this.btnPrint);
            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 482);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(782, 64);
            this.panelBottom.TabIndex = 2;
            // 
            // btnPrint
            // 
            this.btnPrint.BackgroundImage = global::BravoVo.Properties.Resources.btnBlue;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrint.defaultBackImage = global::BravoVo.Properties.Resources.btnBlue;
            this.btnPrint.labColor = System.Drawing.Color.White;
            this.btnPrint.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPrint.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrint.labStrText = "打印(F1)";
            this.btnPrint.Location = new System.Drawing.Point(512, 7);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(120, 45);
            this.btnPrint.TabIndex = 10;
            this.btnPrint.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btnClose.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.labStrText = "退出(Esc)";
            this.btnClose.Location = new System.Drawing.Point(638, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(120, 45);
            this.btnClose.TabIndex = 9;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "查询门店收支";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(782, 546);
            this.pageBorder1.TabIndex = 123;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // FrmConvenienceServiceRpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(782, 546);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.tabPage1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmConvenienceServiceRpt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmConvenienceServiceRpt";
            this.Load += new System.EventHandler(this.FrmConvenienceServiceRpt_Load);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
