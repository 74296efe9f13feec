/*
 * Supplies the card for choosing no coupon: one centered label whose clicks reach the card through
 * Lable_Click. GetSelectData returns null for this card.
 */
namespace BravoVo.YSOrder.YsCoupon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class YsCouponUserNoCtrl : YsCouponUserChildBaseCtrl
    {
        private Label label1;

        public YsCouponUserNoCtrl()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            base.SuspendLayout();
            this.label1.Font = new Font("微软雅黑", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(1, 0x1f);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xdf, 0x17);
            this.label1.TabIndex = 2;
            this.label1.Text = "不使用优惠券";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.Click += new EventHandler(this.Lable_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.Controls.Add(this.label1);
            base.Name = "YsCouponUserNoCtrl";
            base.Controls.SetChildIndex(this.label1, 0);
            base.ResumeLayout(false);
        }
    }
}
