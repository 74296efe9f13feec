/*
 * Provides the selectable card that the coupon picker lays out in a grid: a bordered panel with a
 * small index badge in its top-right corner. Setting Active recolors the badge and invalidates the
 * control, so the Paint handler redraws the one-pixel border in the matching blue or grey. Index
 * writes the number into the badge. Subclasses add their own labels and wire them to Lable_Click,
 * so a click anywhere on the card is raised as the card's own Click event.
 */
namespace BravoVo.YSOrder.YsCoupon
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class YsCouponUserChildBaseCtrl : UserControl
    {
        /// <summary>
        /// Both SwitchActive and the Paint handler read this flag. Change it through Active so the
        /// badge and the border stay in step.
        /// </summary>
        protected bool fActive;
        private IContainer components;
        private Label CouponIndexLable;
        /// <summary>
        /// One-based position of the card on its page. The picker form treats Index - 1 as the
        /// card's slot in its panel.
        /// </summary>
        protected int findex = 1;

        public YsCouponUserChildBaseCtrl()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CouponIndexLable = new Label();
            base.SuspendLayout();
            this.CouponIndexLable.BackColor = Color.Silver;
            this.CouponIndexLable.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.CouponIndexLable.ForeColor = Color.White;
            this.CouponIndexLable.Location = new Point(0xcb, 0);
            this.CouponIndexLable.Name = "CouponIndexLable";
            this.CouponIndexLable.Size = new Size(20, 20);
            this.CouponIndexLable.TabIndex = 0;
            this.CouponIndexLable.Text = "1";
            this.CouponIndexLable.TextAlign = ContentAlignment.MiddleCenter;
            this.CouponIndexLable.Click += new EventHandler(this.Lable_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.White;
            base.Controls.Add(this.CouponIndexLable);
            base.ForeColor = Color.White;
            base.Name = "YsCouponUserChildBaseCtrl";
            base.Size = new Size(0xe1, 0x55);
            base.Paint += new PaintEventHandler(this.YsCouponUserChildBaseCtrl_Paint);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Re-raises a child label's click as this control's Click, which is the event the form
        /// subscribes to.
        /// </summary>
        protected void Lable_Click(object sender, EventArgs e)
        {
            base.OnClick(e);
        }

        private void SwitchActive()
        {
            if (this.fActive)
            {
                this.CouponIndexLable.BackColor = Color.FromArgb(0x19, 0x92, 0xfd);
            }
            else
            {
                this.CouponIndexLable.BackColor = Color.FromArgb(0xd5, 0xd5, 0xd5);
            }
            // Forces a repaint so the border drawn in the Paint handler picks up the new state.
            base.Invalidate();
        }

        private void YsCouponUserChildBaseCtrl_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = null;
            if (this.fActive)
            {
                pen = new Pen(Color.FromArgb(0x19, 0x92, 0xfd), 1f);
            }
            else
            {
                pen = new Pen(Color.FromArgb(0xd5, 0xd5, 0xd5), 1f);
            }
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            // Width and height are reduced by one because DrawRectangle covers one pixel beyond
            // them. Without this, the right and bottom edges would be clipped.
            e.Graphics.DrawRectangle(pen, 0, 0, base.Width - 1, base.Height - 1);
        }

        public bool Active
        {
            get
            {
                return this.fActive;
            }
            set
            {
                this.fActive = value;
                this.SwitchActive();
            }
        }

        public int Index
        {
            get
            {
                return this.findex;
            }
            set
            {
                this.findex = value;
                TalleNia_Controls.CtrlTool.SetLableText(this.CouponIndexLable, this.findex.ToString());
                // Two-digit numbers do not fit the 20-pixel badge, so it is widened to 40 and
                // shifted left to stay flush with the right edge. For example, a card width of 225
                // puts the badge at 185.
                if (this.findex >= 10)
                {
                    this.CouponIndexLable.Width = 40;
                    this.CouponIndexLable.Left = base.Width - this.CouponIndexLable.Width;
                }
            }
        }
    }
}
