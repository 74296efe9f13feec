/*
 * Shows a modal picker over a list of usable coupons, nine per page, plus one extra no-coupon card
 * after the last coupon. The constructor stores the list and counts the pages. On Load,
 * CalcCurrentPageData slices the current page, and InitCtrlData rebuilds the cards in
 * ItemListPanel and selects the first one. Clicks, numeric keys and arrow keys all route through
 * SetCtrolActive, which keeps SelectCtrl pointing at the single active card. Enter or the confirm
 * button closes with DialogResult.OK, after which the caller reads GetSelectData; Escape or cancel
 * closes with DialogResult.Cancel.
 */
namespace BravoVo.YSOrder.YsCoupon
{
    using CybeLix;
    using BravoVo.FuctionForm;
    using BravoVo.UserControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    public class YsCouponUserForm : Pageborder
    {
        private List<YsCanUseCoupon> CouponList = new List<YsCanUseCoupon>();
        /// <summary>
        /// The active card. The arrow-key handlers navigate relative to its Index, and
        /// GetSelectData reads its Tag.
        /// </summary>
        private YsCouponUserChildBaseCtrl SelectCtrl;
        /// <summary>
        /// Horizontal gap in pixels between cards and from the panel's left edge. Vinterval below
        /// is the vertical counterpart.
        /// </summary>
        private int Hinterval = 15;
        private int Vinterval = 20;
        /// <summary>
        /// Zero-based page number.
        /// </summary>
        private int PageIndex;
        /// <summary>
        /// Nine cards per page, one for each of the NumPad1 to NumPad9 keys.
        /// </summary>
        private int PageSize = 9;
        private int TotlePage = 1;
        private List<YsCanUseCoupon> PageCouponList = new List<YsCanUseCoupon>();
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel TitlePanel;
        private Label label1;
        private Panel ItemListPanel;
        private Panel panel8;
        private enterCon btnCancel;
        private enterCon btnConfirm;

        public YsCouponUserForm(List<YsCanUseCoupon> listData)
        {
            this.InitializeComponent();
            // The list is kept as passed. Pages are built from it on Load, not here.
            this.CouponList = listData;
            this.CalcPageData();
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
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.TitlePanel = new Panel();
            this.label1 = new Label();
            this.ItemListPanel = new Panel();
            this.panel8 = new Panel();
            this.btnCancel = new enterCon();
            this.btnConfirm = new enterCon();
            base.panCon.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.TitlePanel.SuspendLayout();
            this.panel8.SuspendLayout();
            base.SuspendLayout();
            base.labtit.Size = new Size(0x4f, 20);
            base.labtit.Text = "优惠券核销";
            base.panCon.Controls.Add(this.tableLayoutPanel2);
            base.panCon.Size = new Size(0x2e8, 0x1b3);
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Controls.Add(this.TitlePanel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ItemListPanel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel8, 0, 2);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50f));
            this.tableLayoutPanel2.Size = new Size(0x2e8, 0x1b3);
            this.tableLayoutPanel2.TabIndex = 0;
            this.TitlePanel.BackColor = Color.FromArgb(0xec, 0xf6, 0xfd);
            this.TitlePanel.Controls.Add(this.label1);
            this.TitlePanel.Dock = DockStyle.Fill;
            this.TitlePanel.Location = new Point(3, 3);
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Padding = new Padding(5);
            this.TitlePanel.Size = new Size(0x2e2, 0x1d);
            this.TitlePanel.TabIndex = 0;
            this.TitlePanel.Paint += new PaintEventHandler(this.TitlePanel_Paint);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = Color.FromArgb(0x5d, 0xb8, 0xfd);
            this.label1.Location = new Point(0x29, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(420, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "按数字键可选中对应优惠券，“Tab”键下一页，“0”键翻上一页";
            this.ItemListPanel.Dock = DockStyle.Fill;
            this.ItemListPanel.Location = new Point(3, 0x26);
            this.ItemListPanel.Name = "ItemListPanel";
            this.ItemListPanel.Size = new Size(0x2e2, 0x158);
            this.ItemListPanel.TabIndex = 1;
            this.panel8.Controls.Add(this.btnCancel);
            this.panel8.Controls.Add(this.btnConfirm);
            this.panel8.Dock = DockStyle.Fill;
            this.panel8.Location = new Point(3, 0x184);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(0x2e2, 0x2c);
            this.panel8.TabIndex = 2;
            this.btnCancel.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btnCancel.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnCancel.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btnCancel.IsActive = 0;
            this.btnCancel.labColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnCancel.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnCancel.labImageLayout = ImageLayout.Stretch;
            this.btnCancel.labStrText = "退出(Esc)";
            this.btnCancel.Location = new Point(0x26f, 3);
            this.btnCancel.Margin = new Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x5f, 0x25);
            this.btnCancel.TabIndex = 0x83;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnConfirm.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnConfirm.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnConfirm.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnConfirm.IsActive = 0;
            this.btnConfirm.labColor = Color.White;
            this.btnConfirm.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnConfirm.labImageLayout = ImageLayout.Stretch;
            this.btnConfirm.labStrText = "确定(Enter)";
            this.btnConfirm.Location = new Point(0x204, 3);
            this.btnConfirm.Margin = new Padding(0);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(0x5f, 0x25);
            this.btnConfirm.TabIndex = 130;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x2ea, 0x1d2);
            base.Name = "YsCouponUserForm";
            base.Load += new EventHandler(this.YsCouponUserControl_Load);
            base.panCon.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.TitlePanel.ResumeLayout(false);
            this.TitlePanel.PerformLayout();
            this.panel8.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private YsCouponUserChildBaseCtrl CreateChildCtrl(YsCanUseCoupon coupon, int index)
        {
            YsCouponUserChildCtrl ctrl = new YsCouponUserChildCtrl();
            ctrl.Index = index;
            ctrl.CouponName = coupon.couponName;
            // A missing type becomes -1. That value formats as a currency amount and falls to the
            // default branch of GetCouponTypeName.
            ctrl.CouponTypeInt = coupon.couponType.HasValue ? ((int)coupon.couponType) : -1;
            ctrl.CouponType = this.GetCouponTypeName(ctrl.CouponTypeInt);
            ctrl.CouponTime = coupon.endTime.HasValue ? coupon.endTime.Value.ToString("yyyy-MM-dd") : "";
            // Tag carries the source coupon so GetSelectData can hand it back after the dialog
            // closes.
            ctrl.Tag = coupon;
            long? couponType = coupon.couponType;
            long discountCouponType = 0L;
            // Discount-rate coupons store the rate in tenths, so 85 becomes 8.5. Other coupons
            // store an amount in hundredths, so 1250 becomes 12.5. A missing discount shows 0.
            if (couponType.HasValue && (couponType.Value == discountCouponType))
            {
                ctrl.DiscountedPrice = coupon.discount.HasValue ? (((double) coupon.discount.Value) / 10.0) : 0.0;
            }
            else
            {
                ctrl.DiscountedPrice = coupon.discount.HasValue ? (((double) coupon.discount.Value) / 100.0) : 0.0;
            }
            // The threshold is stored in hundredths, and integer division truncates it, so 2050
            // becomes 20. A missing value becomes 0, which the card shows as having no threshold.
            ctrl.Threshold = coupon.lessCustomer.HasValue ? ((int) (coupon.lessCustomer.Value / 100L)) : 0;
            return ctrl;
        }

        private void CalcCurrentPageData()
        {
            // Positions are found through IndexOf, so the page holds the coupons whose list
            // position falls in [startIndex, startIndex + 9). For example, page 1 takes positions
            // 9 to 17.
            int startIndex = this.PageIndex * this.PageSize;
            this.PageCouponList = (from s in this.CouponList
                where (this.CouponList.IndexOf(s) >= startIndex) && (this.CouponList.IndexOf(s) < (startIndex + 9))
                select s).ToList<YsCanUseCoupon>();
        }

        private void CalcPageData()
        {
            // Count + 1 reserves a slot for the no-coupon card. So 8 coupons give ceil(9 / 9) = 1
            // page, 9 coupons give ceil(10 / 9) = 2 with the second page holding only that card,
            // and an empty list still gives 1 page.
            this.TotlePage = (int) Math.Ceiling(((double) (this.CouponList.Count + 1)) / ((double) this.PageSize));
        }

        private void ctrl_Click(object sender, EventArgs e)
        {
            this.SetCtrolActive((YsCouponUserChildBaseCtrl) sender);
        }

        private void DowmBtn()
        {
            // Moving down skips three slots, matching three cards per row. Index + 2 is the
            // zero-based slot of the card three ahead, so the move happens only when that slot
            // exists.
            if ((this.SelectCtrl.Index + 2) < this.ItemListPanel.Controls.Count)
            {
                YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[this.SelectCtrl.Index + 2];
                this.SetCtrolActive(bactrl);
            }
        }

        private void InitCtrlData()
        {
            this.ItemListPanel.Controls.Clear();
            int left = this.Hinterval;
            int top = this.Vinterval;
            for (int i = 0; i < this.PageCouponList.Count; i++)
            {
                YsCouponUserChildBaseCtrl cctrl = this.CreateChildCtrl(this.PageCouponList[i], i + 1);
                cctrl.Click += new EventHandler(this.ctrl_Click);
                cctrl.Location = new Point(left, top);
                this.ItemListPanel.Controls.Add(cctrl);
                // Wraps when another card plus its gap would not fit after this one. With the
                // designer sizes (panel 738, card 225, gap 15), cards land at left 15, 255 and
                // 495. For the third card the check gives 720 + 225 + 15, which exceeds 738, so
                // each row holds three cards.
                if ((cctrl.Right + cctrl.Width) + this.Hinterval >= this.ItemListPanel.Width)
                {
                    left = this.Hinterval;
                    top += this.Vinterval + cctrl.Height;
                }
                else
                {
                    left += this.Hinterval + cctrl.Width;
                }
            }
            // Only the last page gets the no-coupon card. It is numbered just after the page's
            // coupons, so its slot in Controls is PageCouponList.Count.
            if ((this.PageIndex + 1) == this.TotlePage)
            {
                YsCouponUserNoCtrl control = new YsCouponUserNoCtrl();
                control.Click += new EventHandler(this.ctrl_Click);
                control.Index = this.PageCouponList.Count + 1;
                control.Location = new Point(left, top);
                this.ItemListPanel.Controls.Add(control);
            }
            // Selects the first card after every rebuild, so SelectCtrl always refers to a card on
            // the visible page.
            YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[0];
            this.SetCtrolActive(bactrl);
        }

        private void LeftBtn()
        {
            // Index is one-based and equals slot + 1, so Index - 2 is the slot to the left. The
            // first card has nothing before it.
            if (this.SelectCtrl.Index > 1)
            {
                YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[this.SelectCtrl.Index - 2];
                this.SetCtrolActive(bactrl);
            }
        }

        private void NumberBtn(int index)
        {
            // index is zero-based from the key, so NumPad1 gives 0. It may equal
            // PageCouponList.Count because on the last page the no-coupon card sits in that slot.
            if ((index >= 0) && (index <= this.PageCouponList.Count))
            {
                YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[index];
                this.SetCtrolActive(bactrl);
            }
        }

        private void NextPageData()
        {
            // Stops on the last page. Otherwise it advances and rebuilds the cards, which resets
            // the selection to the first card.
            if ((this.PageIndex + 1) != this.TotlePage)
            {
                this.PageIndex++;
                this.CalcCurrentPageData();
                this.InitCtrlData();
            }
        }

        private void OkBtn()
        {
            // The caller reads the choice through GetSelectData after this result.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void PrePageData()
        {
            if (this.PageIndex != 0)
            {
                this.PageIndex--;
                this.CalcCurrentPageData();
                this.InitCtrlData();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // The left Windows key returns false directly and skips base processing.
                if (keyData == Keys.LWin)
                {
                    return false;
                }
                switch (keyData)
                {
                    case Keys.NumPad1:
                    case Keys.NumPad2:
                    case Keys.NumPad3:
                    case Keys.NumPad4:
                    case Keys.NumPad5:
                    case Keys.NumPad6:
                    case Keys.NumPad7:
                    case Keys.NumPad8:
                    case Keys.NumPad9:
                        // Maps NumPad1 to NumPad9 onto slots 0 to 8 through their consecutive key
                        // codes.
                        this.NumberBtn(((int) keyData) - ((int) Keys.NumPad1));
                        break;

                    case Keys.NumPad0:
                        this.PrePageData();
                        break;

                    case Keys.Escape:
                        this.CancelBtn();
                        break;

                    case Keys.Tab:
                        this.NextPageData();
                        break;

                    case Keys.Return:
                        this.OkBtn();
                        break;

                    case Keys.Left:
                        this.LeftBtn();
                        break;

                    case Keys.Up:
                        this.UpBtn();
                        break;

                    case Keys.Right:
                        this.RightBtn();
                        break;

                    case Keys.Down:
                        this.DowmBtn();
                        break;
                }
            }
            // Handled keys still fall through to base processing rather than being consumed here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void RightBtn()
        {
            // Index equals the next card's slot, so the move is valid only while Index is below
            // the card count.
            if (this.SelectCtrl.Index < this.ItemListPanel.Controls.Count)
            {
                YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[this.SelectCtrl.Index];
                this.SetCtrolActive(bactrl);
            }
        }

        private void SetCtrolActive(YsCouponUserChildBaseCtrl bactrl)
        {
            // Every control in ItemListPanel is a card, so the cast holds. Clearing every flag
            // first leaves exactly one card active.
            foreach (Control ctrl in this.ItemListPanel.Controls)
            {
                ((YsCouponUserChildBaseCtrl) ctrl).Active = false;
            }
            bactrl.Active = true;
            this.SelectCtrl = bactrl;
        }

        private void TitlePanel_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.FromArgb(0x19, 0x92, 0xfd), 1f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            e.Graphics.DrawRectangle(pen, 0, 0, this.TitlePanel.Width - 1, this.TitlePanel.Height - 1);
        }

        private void UpBtn()
        {
            // Moves up one row of three. Index - 4 is the slot three before the current one, which
            // exists only from the second row on, where Index is 4 or more.
            if (this.SelectCtrl.Index > 3)
            {
                YsCouponUserChildBaseCtrl bactrl = (YsCouponUserChildBaseCtrl) this.ItemListPanel.Controls[this.SelectCtrl.Index - 4];
                this.SetCtrolActive(bactrl);
            }
        }

        private void YsCouponUserControl_Load(object sender, EventArgs e)
        {
            // The page slice must be computed before InitCtrlData, which builds cards from
            // PageCouponList.
            this.CalcCurrentPageData();
            this.InitCtrlData();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.CancelBtn();
        }

        private void CancelBtn()
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            this.OkBtn();
        }

        public YsCanUseCoupon GetSelectData()
        {
            // Returns null when nothing is selected or when the no-coupon card is selected. In the
            // second case the caller gets null for "use no coupon".
            if (this.SelectCtrl == null)
            {
                return null;
            }
            if (this.SelectCtrl is YsCouponUserChildCtrl)
            {
                return (YsCanUseCoupon) this.SelectCtrl.Tag;
            }
            return null;
        }

        private string GetCouponTypeName(int type)
        {
            // Type 0 gets the discount-rate name and 1 the amount-off name. Anything else,
            // including -1 for a missing type, takes the fallback name.
            switch (type)
            {
                case 0:
                    return "折扣券";
                case 1:
                    return "满减券";
            }
            return "其他";
        }
    }
}
