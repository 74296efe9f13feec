/*
 * Fills a base card with one coupon's details. A large discount figure and its spend threshold sit
 * on the left, and a one-pixel panel separates them from the name, type text and expiry on the
 * right. Each property setter stores its value and at once rewrites the matching label through
 * CtrlTool.SetLableText. The discount label depends on two fields, the numeric type and the value,
 * and both setters format it, so whichever is assigned last produces the final text regardless of
 * order. Every label forwards clicks to the base Lable_Click.
 */
namespace BravoVo.YSOrder.YsCoupon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class YsCouponUserChildCtrl : YsCouponUserChildBaseCtrl
    {
        private string fCouponName = string.Empty;
        private string fCouponTime = string.Empty;
        private string fCouponType = string.Empty;
        private Label CouponTimeLable;
        private Label CouponTypeLable;
        private Label CouponNameLable;
        private Label ThresholdLable;
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the discount label
        /// directly.
        /// </summary>
        internal Label DiscountedPriceLable;
        private Panel panel1;
        private double fDiscountedPrice;
        private double fThreshold;
        /// <summary>
        /// Numeric coupon kind: 0 selects the discount-rate format. Any other value, including the
        /// -1 the form uses for a missing type, selects the currency format.
        /// </summary>
        private int fcouponType;

        public YsCouponUserChildCtrl()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.CouponTimeLable = new Label();
            this.CouponTypeLable = new Label();
            this.CouponNameLable = new Label();
            this.ThresholdLable = new Label();
            this.DiscountedPriceLable = new Label();
            this.panel1 = new Panel();
            base.SuspendLayout();
            this.CouponTimeLable.AutoSize = true;
            this.CouponTimeLable.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.CouponTimeLable.ForeColor = Color.Gray;
            this.CouponTimeLable.Location = new Point(0x5d, 0x37);
            this.CouponTimeLable.Name = "CouponTimeLable";
            this.CouponTimeLable.Size = new Size(0x7a, 0x11);
            this.CouponTimeLable.TabIndex = 11;
            this.CouponTimeLable.Text = "有效期至2021-07-01";
            this.CouponTimeLable.Click += new EventHandler(this.Lable_Click);
            this.CouponTypeLable.AutoSize = true;
            this.CouponTypeLable.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.CouponTypeLable.ForeColor = Color.Gray;
            this.CouponTypeLable.Location = new Point(0x5d, 0x25);
            this.CouponTypeLable.Name = "CouponTypeLable";
            this.CouponTypeLable.Size = new Size(0x2c, 0x11);
            this.CouponTypeLable.TabIndex = 10;
            this.CouponTypeLable.Text = "满减券";
            this.CouponTypeLable.Click += new EventHandler(this.Lable_Click);
            this.CouponNameLable.AutoSize = true;
            this.CouponNameLable.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.CouponNameLable.ForeColor = Color.Black;
            this.CouponNameLable.Location = new Point(0x5d, 13);
            this.CouponNameLable.Name = "CouponNameLable";
            this.CouponNameLable.Size = new Size(0x4f, 0x13);
            this.CouponNameLable.TabIndex = 9;
            this.CouponNameLable.Text = "优惠券名称";
            this.CouponNameLable.Click += new EventHandler(this.Lable_Click);
            this.ThresholdLable.ForeColor = Color.Gray;
            this.ThresholdLable.Location = new Point(10, 0x2d);
            this.ThresholdLable.Name = "ThresholdLable";
            this.ThresholdLable.Size = new Size(0x49, 0x14);
            this.ThresholdLable.TabIndex = 8;
            this.ThresholdLable.Text = "满20可用";
            this.ThresholdLable.TextAlign = ContentAlignment.MiddleCenter;
            this.ThresholdLable.Click += new EventHandler(this.Lable_Click);
            this.DiscountedPriceLable.Font = new Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.DiscountedPriceLable.ForeColor = Color.Red;
            this.DiscountedPriceLable.Location = new Point(10, 14);
            this.DiscountedPriceLable.Name = "DiscountedPriceLable";
            this.DiscountedPriceLable.Size = new Size(0x49, 0x17);
            this.DiscountedPriceLable.TabIndex = 7;
            this.DiscountedPriceLable.Text = "￥12.5";
            this.DiscountedPriceLable.TextAlign = ContentAlignment.MiddleCenter;
            this.DiscountedPriceLable.Click += new EventHandler(this.Lable_Click);
            this.panel1.BackColor = Color.Silver;
            this.panel1.Location = new Point(0x55, 14);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1, 0x39);
            this.panel1.TabIndex = 12;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.CouponTimeLable);
            base.Controls.Add(this.CouponTypeLable);
            base.Controls.Add(this.CouponNameLable);
            base.Controls.Add(this.ThresholdLable);
            base.Controls.Add(this.DiscountedPriceLable);
            base.Name = "YsCouponUserChildCtrl";
            base.Controls.SetChildIndex(this.DiscountedPriceLable, 0);
            base.Controls.SetChildIndex(this.ThresholdLable, 0);
            base.Controls.SetChildIndex(this.CouponNameLable, 0);
            base.Controls.SetChildIndex(this.CouponTypeLable, 0);
            base.Controls.SetChildIndex(this.CouponTimeLable, 0);
            base.Controls.SetChildIndex(this.panel1, 0);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public int CouponTypeInt
        {
            get
            {
                return this.fcouponType;
            }
            set
            {
                this.fcouponType = value;
                // Type 0 shows the value as a rate followed by 折, so 8.5 gives 8.5折. Otherwise the
                // value is prefixed with ￥, so 12.5 gives ￥12.5. The 0.## format drops trailing
                // zeros, so 20.0 shows as 20.
                if (this.fcouponType == 0)
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.DiscountedPriceLable, string.Format("{0}折", this.fDiscountedPrice.ToString("0.##")));
                }
                else
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.DiscountedPriceLable, string.Format("￥{0}", this.fDiscountedPrice.ToString("0.##")));
                }
            }
        }

        public string CouponName
        {
            get
            {
                return this.fCouponName;
            }
            set
            {
                this.fCouponName = value;
                TalleNia_Controls.CtrlTool.SetLableText(this.CouponNameLable, this.fCouponName);
            }
        }

        public string CouponTime
        {
            get
            {
                return this.fCouponTime;
            }
            set
            {
                this.fCouponTime = value;
                // The date string is placed after a fixed validity prefix. An empty string leaves
                // only the prefix.
                TalleNia_Controls.CtrlTool.SetLableText(this.CouponTimeLable, string.Format("有效期至{0}", this.fCouponTime));
            }
        }

        public string CouponType
        {
            get
            {
                return this.fCouponType;
            }
            set
            {
                this.fCouponType = value;
                TalleNia_Controls.CtrlTool.SetLableText(this.CouponTypeLable, this.fCouponType);
            }
        }

        public double DiscountedPrice
        {
            get
            {
                return this.fDiscountedPrice;
            }
            set
            {
                this.fDiscountedPrice = value;
                // Same formatting as CouponTypeInt, repeated here so the label is correct when the
                // value is set after the type.
                if (this.fcouponType == 0)
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.DiscountedPriceLable, string.Format("{0}折", this.fDiscountedPrice.ToString("0.##")));
                }
                else
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.DiscountedPriceLable, string.Format("￥{0}", this.fDiscountedPrice.ToString("0.##")));
                }
            }
        }

        public double Threshold
        {
            get
            {
                return this.fThreshold;
            }
            set
            {
                this.fThreshold = value;
                // Zero or a negative value means no minimum spend and shows a fixed text instead
                // of a number. For example, 20 shows 满20可用.
                if (this.fThreshold <= 0.0)
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.ThresholdLable, "无门槛");
                }
                else
                {
                    TalleNia_Controls.CtrlTool.SetLableText(this.ThresholdLable, string.Format("满{0}可用", this.fThreshold.ToString("0.##")));
                }
            }
        }
    }
}
