using System.Windows.Forms;
namespace BravoVo.UserControls.UserControlPay
{
    partial class PayUnionPay
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BaseText baseText2;
        private System.Windows.Forms.Label lb_Card;
        private System.Windows.Forms.TextBox txtCardNumber;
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
            this.baseText2 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.lb_Card = new System.Windows.Forms.Label();
            this.txtCardNumber = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 51);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 56);
            this.txtpayAmt.Size = new System.Drawing.Size(330, 34);
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 105);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 7;
            // 
            // lb_Card
            // 
            this.lb_Card.AutoSize = true;
            this.lb_Card.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Card.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.lb_Card.Location = new System.Drawing.Point(5, 114);
            this.lb_Card.Name = "lb_Card";
            this.lb_Card.Size = new System.Drawing.Size(72, 27);
            this.lb_Card.TabIndex = 8;
            this.lb_Card.Text = "凭证号";
            // 
            // txtCardNumber
            // 
            this.txtCardNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardNumber.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtCardNumber.Location = new System.Drawing.Point(83, 109);
            this.txtCardNumber.Name = "txtCardNumber";
            this.txtCardNumber.Size = new System.Drawing.Size(254, 37);
            this.txtCardNumber.TabIndex = 9;
            // 
            // PayUnionPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.txtCardNumber);
            this.Controls.Add(this.lb_Card);
            this.Controls.Add(this.baseText2);
            this.Name = "PayUnionPay";
            this.Load += new System.EventHandler(this.PayUnionPay_Load);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.lb_Card, 0);
            this.Controls.SetChildIndex(this.txtCardNumber, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
