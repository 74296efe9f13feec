using System.Windows.Forms;
namespace BravoVo.UserControls.UserControlPay
{
    partial class PayRmb
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BaseBtn baseNum4;
        private BaseBtn baseNum3;
        private BaseBtn baseNum2;
        public BaseBtn baseNum1;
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
        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.baseNum4 = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.baseNum3 = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.baseNum2 = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.baseNum1 = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 61);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(66)))), ((int)(((byte)(26)))));
            this.txtpayAmt.Location = new System.Drawing.Point(8, 67);
            this.txtpayAmt.Size = new System.Drawing.Size(335, 34);
            this.txtpayAmt.TabIndex = 0;
            // 
            // baseNum4
            // 
            this.baseNum4.BackColor = System.Drawing.Color.Transparent;
            this.baseNum4.BackgroundImage = global::BravoVo.Properties.Resources._50;
            this.baseNum4.Key = "50";
            this.baseNum4.KeyName = "";
            this.baseNum4.Location = new System.Drawing.Point(181, 111);
            this.baseNum4.Name = "baseNum4";
            this.baseNum4.NewBackColor = System.Drawing.Color.Transparent;
            this.baseNum4.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseNum4.Size = new System.Drawing.Size(73, 41);
            this.baseNum4.TabIndex = 9;
            this.baseNum4.Visible = false;
            // 
            // baseNum3
            // 
            this.baseNum3.BackColor = System.Drawing.Color.Transparent;
            this.baseNum3.BackgroundImage = global::BravoVo.Properties.Resources._100;
            this.baseNum3.Key = "100";
            this.baseNum3.KeyName = "";
            this.baseNum3.Location = new System.Drawing.Point(264, 111);
            this.baseNum3.Name = "baseNum3";
            this.baseNum3.NewBackColor = System.Drawing.Color.Transparent;
            this.baseNum3.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseNum3.Size = new System.Drawing.Size(73, 41);
            this.baseNum3.TabIndex = 8;
            this.baseNum3.Visible = false;
            // 
            // baseNum2
            // 
            this.baseNum2.BackColor = System.Drawing.Color.Transparent;
            this.baseNum2.BackgroundImage = global::BravoVo.Properties.Resources._20;
            this.baseNum2.Key = "20";
            this.baseNum2.KeyName = "";
            this.baseNum2.Location = new System.Drawing.Point(94, 111);
            this.baseNum2.Name = "baseNum2";
            this.baseNum2.NewBackColor = System.Drawing.Color.Transparent;
            this.baseNum2.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseNum2.Size = new System.Drawing.Size(73, 41);
            this.baseNum2.TabIndex = 7;
            this.baseNum2.Visible = false;
            // 
            // baseNum1
            // 
            this.baseNum1.BackColor = System.Drawing.Color.Transparent;
            this.baseNum1.BackgroundImage = global::BravoVo.Properties.Resources._10;
            this.baseNum1.Key = "10";
            this.baseNum1.KeyName = "";
            this.baseNum1.Location = new System.Drawing.Point(5, 112);
            this.baseNum1.Name = "baseNum1";
            this.baseNum1.NewBackColor = System.Drawing.Color.Transparent;
            this.baseNum1.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseNum1.Size = new System.Drawing.Size(73, 41);
            this.baseNum1.TabIndex = 6;
            this.baseNum1.Visible = false;
            // 
            // PayRmb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.baseNum4);
            this.Controls.Add(this.baseNum3);
            this.Controls.Add(this.baseNum2);
            this.Controls.Add(this.baseNum1);
            this.Name = "PayRmb";
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.baseNum1, 0);
            this.Controls.SetChildIndex(this.baseNum2, 0);
            this.Controls.SetChildIndex(this.baseNum3, 0);
            this.Controls.SetChildIndex(this.baseNum4, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
