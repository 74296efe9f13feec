namespace BravoVo.Base
{
    partial class CameraCapture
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
            this.panelPreview = new System.Windows.Forms.Panel();
            this.panelCamera = new System.Windows.Forms.Panel();
            this.picBoxCapture = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.imageButton3 = new BravoVo.UserControls.enterCon();
            this.btn_ReadCard = new BravoVo.UserControls.enterCon();
            this.imageButton1 = new BravoVo.UserControls.enterCon();
            this.panelPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCapture)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            this.panelPreview.BackColor = System.Drawing.Color.Silver;
            this.panelPreview.Controls.Add(this.panelCamera);
            this.panelPreview.Location = new System.Drawing.Point(7, 12);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(344, 265);
            this.panelPreview.TabIndex = 0;
            // 
            // panelCamera
            // 
            this.panelCamera.Location = new System.Drawing.Point(0, 0);
            this.panelCamera.Name = "panelCamera";
            this.panelCamera.Size = new System.Drawing.Size(344, 265);
            this.panelCamera.TabIndex = 8;
            // 
            // picBoxCapture
            // 
            this.picBoxCapture.Location = new System.Drawing.Point(356, 61);
            this.picBoxCapture.Name = "picBoxCapture";
            this.picBoxCapture.Size = new System.Drawing.Size(114, 73);
            this.picBoxCapture.TabIndex = 7;
            this.picBoxCapture.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.imageButton1);
            this.groupBox1.Controls.Add(this.panelPreview);
            this.groupBox1.Controls.Add(this.picBoxCapture);
            this.groupBox1.Location = new System.Drawing.Point(9, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(476, 282);
            this.groupBox1.TabIndex = 114;
            this.groupBox1.TabStop = false;
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "拍照";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(494, 353);
            this.pageBorder1.TabIndex = 115;
            // 
            // imageButton3
            // 
            this.imageButton3.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.imageButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton3.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.imageButton3.labColor = System.Drawing.Color.White;
            this.imageButton3.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.imageButton3.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton3.labStrText = "确定";
            this.imageButton3.Location = new System.Drawing.Point(165, 321);
            this.imageButton3.Margin = new System.Windows.Forms.Padding(0);
            this.imageButton3.Name = "imageButton3";
            this.imageButton3.Size = new System.Drawing.Size(77, 27);
            this.imageButton3.TabIndex = 116;
            this.imageButton3.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btn_ReadCard
            // 
            this.btn_ReadCard.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_ReadCard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ReadCard.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_ReadCard.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_ReadCard.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_ReadCard.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ReadCard.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ReadCard.labStrText = "取消";
            this.btn_ReadCard.Location = new System.Drawing.Point(267, 321);
            this.btn_ReadCard.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ReadCard.Name = "btn_ReadCard";
            this.btn_ReadCard.Size = new System.Drawing.Size(77, 27);
            this.btn_ReadCard.TabIndex = 117;
            this.btn_ReadCard.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageButton1
            // 
            this.imageButton1.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.imageButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.imageButton1.labColor = System.Drawing.Color.White;
            this.imageButton1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.imageButton1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.labStrText = "拍照";
            this.imageButton1.Location = new System.Drawing.Point(374, 173);
            this.imageButton1.Margin = new System.Windows.Forms.Padding(0);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(77, 27);
            this.imageButton1.TabIndex = 117;
            this.imageButton1.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // CameraCapture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(494, 353);
            this.Controls.Add(this.btn_ReadCard);
            this.Controls.Add(this.imageButton3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "CameraCapture";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Main_Load);
            this.panelPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCapture)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.PictureBox picBoxCapture;
        private System.Windows.Forms.Panel panelCamera;
        private System.Windows.Forms.GroupBox groupBox1;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.enterCon imageButton3;
        private BravoVo.UserControls.enterCon imageButton1;
        private BravoVo.UserControls.enterCon btn_ReadCard;
    }
}
