using BravoVo.UserControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    partial class UploadLocalFile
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadLocalFile));
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.enterCon = new BravoVo.UserControls.enterCon();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(93, 20);
            this.labtit.Text = "上传日志文件";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.progressBar);
            this.panCon.Controls.Add(this.enterCon);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(740, 266);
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
            this.btn_close.Location = new System.Drawing.Point(620, 211);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(84, 33);
            this.btn_close.TabIndex = 185;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // enterCon
            // 
            this.enterCon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterCon.BackgroundImage")));
            this.enterCon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterCon.defaultBackImage")));
            this.enterCon.labColor = System.Drawing.Color.White;
            this.enterCon.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon.labStrText = "上传";
            this.enterCon.Location = new System.Drawing.Point(517, 211);
            this.enterCon.Name = "enterCon";
            this.enterCon.Size = new System.Drawing.Size(84, 33);
            this.enterCon.TabIndex = 187;
            this.enterCon.Click += new System.EventHandler(this.enterCon_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(90, 77);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(554, 24);
            this.progressBar.TabIndex = 188;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(95, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 17);
            this.label1.TabIndex = 189;
            this.label1.Text = "label1";
            // 
            // UploadLocalFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 297);
            this.Name = "UploadLocalFile";
            this.Text = "UploadLocalFile";
            this.Load += new System.EventHandler(this.UploadLocalFile_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private enterCon btn_close;
        private enterCon enterCon;
        private ProgressBar progressBar;
        private Label label1;
    }
}
