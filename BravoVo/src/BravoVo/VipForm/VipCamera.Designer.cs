namespace BravoVo.VipForm
{
    partial class VipCamera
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VipCamera));
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.panel7 = new BravoVo.UserControls.VipManage.PanerFlower();
            this.picVipPhoto = new System.Windows.Forms.PictureBox();
            this.btnEnter = new BravoVo.UserControls.UButton();
            this.btnCamera = new BravoVo.UserControls.UButton();
            this.vipphone = new BravoVo.UserControls.UButton();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVipPhoto)).BeginInit();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(369, 54);
            this.lableTitle.Text = "会员照片";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.vipphone);
            this.panCon.Controls.Add(this.btnCamera);
            this.panCon.Controls.Add(this.btnEnter);
            this.panCon.Controls.Add(this.panel7);
            this.panCon.Size = new System.Drawing.Size(381, 388);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(320, 0);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.picVipPhoto);
            this.panel7.Location = new System.Drawing.Point(77, 37);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(222, 158);
            this.panel7.TabIndex = 176;
            // 
            // picVipPhoto
            // 
            this.picVipPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picVipPhoto.Location = new System.Drawing.Point(0, 0);
            this.picVipPhoto.Name = "picVipPhoto";
            this.picVipPhoto.Size = new System.Drawing.Size(222, 158);
            this.picVipPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picVipPhoto.TabIndex = 120;
            this.picVipPhoto.TabStop = false;
            // 
            // btnEnter
            // 
            this.btnEnter.BackColor = System.Drawing.Color.White;
            this.btnEnter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.BackgroundImage")));
            this.btnEnter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.defaultBackImage")));
            this.btnEnter.IsActive = 1;
            this.btnEnter.labColor = System.Drawing.Color.White;
            this.btnEnter.labFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnEnter.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.labStrText = "确定(Enter)";
            this.btnEnter.Location = new System.Drawing.Point(134, 297);
            this.btnEnter.Margin = new System.Windows.Forms.Padding(0);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(113, 46);
            this.btnEnter.TabIndex = 178;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnCamera
            // 
            this.btnCamera.BackColor = System.Drawing.Color.White;
            this.btnCamera.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCamera.BackgroundImage")));
            this.btnCamera.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnCamera.defaultBackImage")));
            this.btnCamera.IsActive = 2;
            this.btnCamera.labColor = System.Drawing.Color.Black;
            this.btnCamera.labFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnCamera.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera.labStrText = "会员拍照";
            this.btnCamera.Location = new System.Drawing.Point(195, 216);
            this.btnCamera.Margin = new System.Windows.Forms.Padding(0);
            this.btnCamera.Name = "btnCamera";
            this.btnCamera.Size = new System.Drawing.Size(113, 46);
            this.btnCamera.TabIndex = 178;
            // 
            // vipphone
            // 
            this.vipphone.BackColor = System.Drawing.Color.White;
            this.vipphone.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("vipphone.BackgroundImage")));
            this.vipphone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.vipphone.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("vipphone.defaultBackImage")));
            this.vipphone.IsActive = 2;
            this.vipphone.labColor = System.Drawing.Color.Black;
            this.vipphone.labFont = new System.Drawing.Font("微软雅黑", 13F);
            this.vipphone.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.vipphone.labStrText = "本地照片";
            this.vipphone.Location = new System.Drawing.Point(65, 216);
            this.vipphone.Margin = new System.Windows.Forms.Padding(0);
            this.vipphone.Name = "vipphone";
            this.vipphone.Size = new System.Drawing.Size(113, 46);
            this.vipphone.TabIndex = 178;
            // 
            // VipCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(383, 445);
            this.Name = "VipCamera";
            this.TitleSize = new System.Drawing.Size(381, 54);
            this.Load += new System.EventHandler(this.VipCamera_Load);
            this.panCon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picVipPhoto)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource bindingSource1;
        private BravoVo.UserControls.VipManage.PanerFlower panel7;
        private System.Windows.Forms.PictureBox picVipPhoto;
        private UserControls.UButton btnEnter;
        private UserControls.UButton btnCamera;
        private UserControls.UButton vipphone;


    }
}
