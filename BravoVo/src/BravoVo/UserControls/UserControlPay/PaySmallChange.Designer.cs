using System.Windows.Forms;
namespace BravoVo.UserControls.UserControlPay
{
    partial class PaySmallChange
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblYeName;
        private System.Windows.Forms.Label lblBalance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;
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
            this.lblYeName = new System.Windows.Forms.Label();
            this.lblBalance = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 115);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 121);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // lblYeName
            // 
            this.lblYeName.AutoSize = true;
            this.lblYeName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblYeName.Location = new System.Drawing.Point(68, 97);
            this.lblYeName.Name = "lblYeName";
            this.lblYeName.Size = new System.Drawing.Size(35, 14);
            this.lblYeName.TabIndex = 5;
            this.lblYeName.Text = "余额";
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBalance.Location = new System.Drawing.Point(107, 97);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(35, 14);
            this.lblBalance.TabIndex = 6;
            this.lblBalance.Text = "0.00";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.label2.Location = new System.Drawing.Point(5, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "卡号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(63, 51);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(274, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 48);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 7;
            // 
            // PaySmallChange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.lblYeName);
            this.Controls.Add(this.baseText2);
            this.Name = "PaySmallChange";
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.lblYeName, 0);
            this.Controls.SetChildIndex(this.lblBalance, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
