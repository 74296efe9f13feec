namespace BravoVo.MainMenu
{
    partial class FrmPicDownLoad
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPicDownLoad));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtImagePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkBigPicture = new System.Windows.Forms.CheckBox();
            this.txtFail = new System.Windows.Forms.TextBox();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();
            this.lblFaile = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl1 = new System.Windows.Forms.Label();
            this.lblMemo = new System.Windows.Forms.Label();
            this.btnExit = new BravoVo.UserControls.UButton();
            this.btnReLoad = new BravoVo.UserControls.UButton();
            this.btnDownLoad = new BravoVo.UserControls.UButton();
            this.proDownLoad = new System.Windows.Forms.ProgressBar();
            this.panCon.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(622, 54);
            this.lableTitle.Text = "商品图片下载";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.panel1);
            this.panCon.Size = new System.Drawing.Size(633, 491);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(561, 0);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.chkBigPicture);
            this.panel1.Controls.Add(this.txtFail);
            this.panel1.Controls.Add(this.txtInfo);
            this.panel1.Controls.Add(this.lblCount);
            this.panel1.Controls.Add(this.lblResult);
            this.panel1.Controls.Add(this.lblFaile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lbl1);
            this.panel1.Controls.Add(this.lblMemo);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.btnReLoad);
            this.panel1.Controls.Add(this.btnDownLoad);
            this.panel1.Controls.Add(this.proDownLoad);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(633, 491);
            this.panel1.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtImagePath);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(33, 361);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(565, 74);
            this.groupBox1.TabIndex = 195;
            this.groupBox1.TabStop = false;
            // 
            // txtImagePath
            // 
            this.txtImagePath.BackColor = System.Drawing.Color.White;
            this.txtImagePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtImagePath.Font = new System.Drawing.Font("黑体", 10F);
            this.txtImagePath.Location = new System.Drawing.Point(111, 19);
            this.txtImagePath.Multiline = true;
            this.txtImagePath.Name = "txtImagePath";
            this.txtImagePath.ReadOnly = true;
            this.txtImagePath.Size = new System.Drawing.Size(448, 49);
            this.txtImagePath.TabIndex = 193;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("黑体", 10F);
            this.label2.Location = new System.Drawing.Point(11, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 14);
            this.label2.TabIndex = 192;
            this.label2.Text = "图片存储路径：";
            // 
            // chkBigPicture
            // 
            this.chkBigPicture.AutoSize = true;
            this.chkBigPicture.Font = new System.Drawing.Font("黑体", 10F);
            this.chkBigPicture.Location = new System.Drawing.Point(168, 41);
            this.chkBigPicture.Name = "chkBigPicture";
            this.chkBigPicture.Size = new System.Drawing.Size(124, 18);
            this.chkBigPicture.TabIndex = 194;
            this.chkBigPicture.Text = "下载商品大图片";
            this.chkBigPicture.UseVisualStyleBackColor = true;
            this.chkBigPicture.Visible = false;
            // 
            // txtFail
            // 
            this.txtFail.BackColor = System.Drawing.Color.White;
            this.txtFail.Font = new System.Drawing.Font("黑体", 10F);
            this.txtFail.Location = new System.Drawing.Point(320, 138);
            this.txtFail.Multiline = true;
            this.txtFail.Name = "txtFail";
            this.txtFail.ReadOnly = true;
            this.txtFail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFail.Size = new System.Drawing.Size(278, 220);
            this.txtFail.TabIndex = 193;
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.White;
            this.txtInfo.Font = new System.Drawing.Font("黑体", 10F);
            this.txtInfo.Location = new System.Drawing.Point(33, 138);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(281, 220);
            this.txtInfo.TabIndex = 193;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Font = new System.Drawing.Font("黑体", 12F);
            this.lblCount.Location = new System.Drawing.Point(117, 15);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(16, 16);
            this.lblCount.TabIndex = 192;
            this.lblCount.Text = "0";
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("黑体", 12F);
            this.lblResult.Location = new System.Drawing.Point(103, 40);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(24, 16);
            this.lblResult.TabIndex = 192;
            this.lblResult.Text = "0%";
            // 
            // lblFaile
            // 
            this.lblFaile.AutoSize = true;
            this.lblFaile.Font = new System.Drawing.Font("黑体", 10F);
            this.lblFaile.Location = new System.Drawing.Point(317, 119);
            this.lblFaile.Name = "lblFaile";
            this.lblFaile.Size = new System.Drawing.Size(105, 14);
            this.lblFaile.TabIndex = 192;
            this.lblFaile.Text = "下载失败结果：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("黑体", 10F);
            this.label1.Location = new System.Drawing.Point(36, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 14);
            this.label1.TabIndex = 192;
            this.label1.Text = "下载成功结果：";
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Font = new System.Drawing.Font("黑体", 10F);
            this.lbl1.Location = new System.Drawing.Point(31, 15);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(91, 14);
            this.lbl1.TabIndex = 192;
            this.lbl1.Text = "待下载图片：";
            // 
            // lblMemo
            // 
            this.lblMemo.AutoSize = true;
            this.lblMemo.Font = new System.Drawing.Font("黑体", 10F);
            this.lblMemo.Location = new System.Drawing.Point(31, 42);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(77, 14);
            this.lblMemo.TabIndex = 192;
            this.lblMemo.Text = "下载进度：";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnExit.defaultBackImage")));
            this.btnExit.IsActive = 2;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(327, 447);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 191;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnReLoad
            // 
            this.btnReLoad.BackColor = System.Drawing.Color.White;
            this.btnReLoad.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReLoad.BackgroundImage")));
            this.btnReLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReLoad.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnReLoad.defaultBackImage")));
            this.btnReLoad.IsActive = 1;
            this.btnReLoad.labColor = System.Drawing.Color.White;
            this.btnReLoad.labFont = new System.Drawing.Font("微软雅黑", 9F);
            this.btnReLoad.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReLoad.labStrText = "重新加载(F2)";
            this.btnReLoad.Location = new System.Drawing.Point(168, 12);
            this.btnReLoad.Margin = new System.Windows.Forms.Padding(0);
            this.btnReLoad.Name = "btnReLoad";
            this.btnReLoad.Size = new System.Drawing.Size(90, 25);
            this.btnReLoad.TabIndex = 190;
            this.btnReLoad.Click += new System.EventHandler(this.btnReLoad_Click);
            // 
            // btnDownLoad
            // 
            this.btnDownLoad.BackColor = System.Drawing.Color.White;
            this.btnDownLoad.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDownLoad.BackgroundImage")));
            this.btnDownLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDownLoad.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnDownLoad.defaultBackImage")));
            this.btnDownLoad.IsActive = 1;
            this.btnDownLoad.labColor = System.Drawing.Color.White;
            this.btnDownLoad.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDownLoad.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDownLoad.labStrText = "下载(F1)";
            this.btnDownLoad.Location = new System.Drawing.Point(219, 447);
            this.btnDownLoad.Margin = new System.Windows.Forms.Padding(0);
            this.btnDownLoad.Name = "btnDownLoad";
            this.btnDownLoad.Size = new System.Drawing.Size(95, 35);
            this.btnDownLoad.TabIndex = 190;
            this.btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // proDownLoad
            // 
            this.proDownLoad.Location = new System.Drawing.Point(33, 71);
            this.proDownLoad.Name = "proDownLoad";
            this.proDownLoad.Size = new System.Drawing.Size(565, 33);
            this.proDownLoad.TabIndex = 0;
            // 
            // FrmPicDownLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 550);
            this.Name = "FrmPicDownLoad";
            this.Text = "商品图片下载";
            this.TitleSize = new System.Drawing.Size(622, 54);
            this.Load += new System.EventHandler(this.FrmPicDownLoad_Load);
            this.panCon.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ProgressBar proDownLoad;
        private BravoVo.UserControls.UButton btnExit;
        private System.Windows.Forms.Label lblMemo;
        private System.Windows.Forms.Label lblResult;
        private BravoVo.UserControls.UButton btnDownLoad;
        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkBigPicture;
        private BravoVo.UserControls.UButton btnReLoad;
        private System.Windows.Forms.TextBox txtFail;
        private System.Windows.Forms.Label lblFaile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtImagePath;
    }
}
