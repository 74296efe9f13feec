#region

using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace BravoVo.UserControls.UserControlPay
{
    partial class PayCoupon
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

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
        /// 初始化窗体设计器支持所需的特性, 使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 116);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 121);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.label2.Location = new System.Drawing.Point(4, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "券号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(60, 62);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(270, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (207)))), ((int) (((byte) (214)))), ((int) (((byte) (226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 59);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 6;
            // 
            // PayCoupon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.baseText2);
            this.Name = "PayCoupon";
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Load += new System.EventHandler(this.PayGiftCertificate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BravoVo.UserControls.UserControlPay.BaseText baseText2;
    }
}
