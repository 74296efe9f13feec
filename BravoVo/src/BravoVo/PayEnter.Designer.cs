using BravoVo.UserControls;
namespace BravoVo
{
    partial class PayEnter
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
            this.enterCon2 = new enterCon();
            this.enterCon0 = new enterCon();
            this.enterCon1 = new enterCon();
            this.SuspendLayout();
            // 
            // enterCon2
            // 
            this.enterCon2.BackgroundImage = global::BravoVo.Properties.Resources.repay_new;
            this.enterCon2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.defaultBackImage = global::BravoVo.Properties.Resources.repay_new;
            this.enterCon2.labColor = System.Drawing.Color.White;
            this.enterCon2.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon2.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.labStrText = "";
            this.enterCon2.Location = new System.Drawing.Point(545, 312);
            this.enterCon2.Name = "enterCon2";
            this.enterCon2.Size = new System.Drawing.Size(188, 172);
            this.enterCon2.TabIndex = 1;
            this.enterCon2.Click += new System.EventHandler(this.enterCon2_Click);
            // 
            // enterCon0
            // 
            this.enterCon0.BackgroundImage = global::BravoVo.Properties.Resources.query;
            this.enterCon0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon0.defaultBackImage = global::BravoVo.Properties.Resources.query;
            this.enterCon0.labColor = System.Drawing.Color.White;
            this.enterCon0.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon0.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon0.labStrText = "";
            this.enterCon0.Location = new System.Drawing.Point(41, 312);
            this.enterCon0.Name = "enterCon0";
            this.enterCon0.Size = new System.Drawing.Size(194, 172);
            this.enterCon0.TabIndex = 0;
            this.enterCon0.Click += new System.EventHandler(this.enterCon0_Click);
            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.pay_new;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.pay_new;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "";
            this.enterCon1.Location = new System.Drawing.Point(296, 312);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(194, 172);
            this.enterCon1.TabIndex = 0;
            this.enterCon1.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // PayEnter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::BravoVo.Properties.Resources.confirmbackgroud;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(802, 600);
            this.Controls.Add(this.enterCon2);
            this.Controls.Add(this.enterCon0);
            this.Controls.Add(this.enterCon1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "PayEnter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PayEnter";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PayEnter_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
        
        private enterCon enterCon1;
        private enterCon enterCon2;
        private enterCon enterCon0;

    }
}
