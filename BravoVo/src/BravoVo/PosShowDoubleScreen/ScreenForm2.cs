/*
 * Drives a borderless, maximized second-screen form that mirrors a point-of-sale sale. The form
 * splits into a left panel and a right panel: the left has a title strip for the highlighted item
 * above a fill area, and the right has payment title and details controls. A system setting, read
 * once in the constructor, decides whether the fill area holds a featured-products control or an
 * item-image control. Callers push state in: Exec reads a leftList's entries, rounds the total
 * under configured rules and refreshes totals, the highlighted item and the image. ExecTotalMoney
 * overwrites only the totals, and SetVipId shows a masked member id and phone and reloads
 * recommendations. Resize re-runs the layout, and update methods log exceptions instead of
 * throwing.
 */
namespace BravoVo.PosShowDoubleScreen
{
    using BravoVo.App_Code;
    using BravoVo.PosShowDoubleScreen.UserCtrl;
    using BravoVo.UserControls.RetailPos;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Quanerel.Core;
    using JalnoVo;

    public class ScreenForm2 : Form
    {
        /// <summary>
        /// When true, weighed items show the unit "斤" instead of "kg" in the title strip.
        /// </summary>
        private bool chkKGtoG;
        /// <summary>
        /// Replaced in the constructor by the POS_ScreenRightWidth setting, or by 0x16d when that
        /// converts to 0.
        /// </summary>
        private int ItemWidth = 0xec;
        /// <summary>
        /// Decides which fill control exists, so exactly one of fProdCtrl and fImageCtrl is
        /// non-null after construction.
        /// </summary>
        private bool IsProductsFeatured;
        private ProductsFeaturedCtrl fProdCtrl;
        private SecondaryScreenImage fImageCtrl;
        private IContainer components;
        private Panel RightPanel;
        private PaymentDetailsCtrl PaymentDetailsCtrl;
        private PaymentTitleCtrl PaymentTitleCtrl;
        private Panel panel1;
        private Panel SecondaryScreenCtrl;
        private DataShowCtrl TitleCtrl;

        public ScreenForm2()
        {
            // Must run first, because SecondaryScreenCtrl, which receives the fill control below,
            // is created there.
            this.InitializeComponent();
            this.chkKGtoG = BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1";
            this.ItemWidth = BaseUtil.VarToInt(BufferList.GetSysSettingById("POS_ScreenRightWidth").Value);
            if (this.ItemWidth == 0)
            {
                this.ItemWidth = 0x16d;
            }
            this.IsProductsFeatured = "1".Equals(BufferList.GetSysSettingById("ItemCommendFlag").Value);
            if (this.IsProductsFeatured)
            {
                this.fProdCtrl = new ProductsFeaturedCtrl();
                this.fProdCtrl.Dock = DockStyle.Fill;
                this.SecondaryScreenCtrl.Controls.Add(this.fProdCtrl);
            }
            else
            {
                this.fImageCtrl = new SecondaryScreenImage();
                this.fImageCtrl.Dock = DockStyle.Fill;
                this.SecondaryScreenCtrl.Controls.Add(this.fImageCtrl);
            }
        }

        public void Exec(leftList leftList1)
        {
            try
            {
                // Assumes every child of ItemListPanel is an ItemSellDetailEntry, since Cast
                // throws otherwise and the catch skips the rest of the update. With entries
                // present the title strip and right panel open. With none they shrink to 1 pixel,
                // which hides them while the widths stay positive.
                if (leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Any<ItemSellDetailEntry>())
                {
                    this.TitleCtrl.Height = 130;
                    if (!this.IsProductsFeatured)
                    {
                        this.RightPanel.Width = this.ItemWidth;
                        this.panel1.Width = this.Width - this.ItemWidth;
                    }
                }
                else
                {
                    this.TitleCtrl.Height = 1;
                    if (!this.IsProductsFeatured)
                    {
                        this.RightPanel.Width = 1;
                        this.panel1.Width = this.Width - 1;
                    }
                }
                // Parses the label text as-is, so non-numeric text throws here and leaves the
                // totals from the previous call on screen.
                this.PaymentDetailsCtrl.ItemsDiscount = float.Parse(leftList1.PromtionPricelabel.Text);
                double itemsSum = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum<ItemSellDetailEntry>(a => a.ItemPriceSum);
                itemsSum = BaseUtil.VarToFloat(itemsSum, 2);
                double itemsCount = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum<ItemSellDetailEntry>(a => a.ItemQuantity);
                itemsCount = BaseUtil.VarToFloat(itemsCount, 2);
                // Rounds the payable total by mode. "1" truncates to one decimal (12.37 to 12.3).
                // "2" truncates to whole units (12.97 to 12). "3" rounds to one decimal away from
                // zero (12.36 to 12.4). "4" rounds to whole units (12.5 to 13). "5" is handled
                // below. Any other value leaves the sum unchanged.
                switch (BufferList.GetSysSettingById(SysSettingEnum.Retail_ReceivableAmt_ValueRound.ToString()).Value)
                {
                    case "1":
                        itemsSum = ((int)(itemsSum * 10.0)) / 10.0;
                        break;

                    case "2":
                        itemsSum = (int)itemsSum;
                        break;

                    case "3":
                        itemsSum = Math.Round(itemsSum, 1, MidpointRounding.AwayFromZero);
                        break;

                    case "4":
                        itemsSum = Math.Round(itemsSum, 0, MidpointRounding.AwayFromZero);
                        break;

                    // Rounds down to the nearest half unit. For 12.7, floor is 12 and halfUp is
                    // 12.5, and 12.7 is at least 12.5, so the result is 12.5. For 12.3 the result
                    // is 12.
                    case "5":
                    {
                        double floor = Math.Floor(itemsSum);
                        double halfUp = Math.Round(floor + 0.5, 1, MidpointRounding.AwayFromZero);
                        if (itemsSum < halfUp)
                        {
                            itemsSum = floor;
                        }
                        else
                        {
                            itemsSum = halfUp;
                        }
                        break;
                    }
                }
                // Applied after the mode above. The setting is read as tenths of a unit, and both
                // sides are formatted to two decimals before comparing. With "3" the threshold is
                // 0.30, so 12.25 drops to 12 but 12.40 stays. Abs keeps the fractional part
                // positive for negative sums.
                string jiaoRound = BufferList.GetSysSettingById("Retail_ReceivableAmt_JiaoRound").Value;
                if (!string.IsNullOrEmpty(jiaoRound))
                {
                    if (BaseUtil.VarToFloat(Math.Abs(itemsSum - ((int)itemsSum)).ToString("f2")) <= BaseUtil.VarToFloat((BaseUtil.VarToFloat(jiaoRound) / 10.0).ToString("f2")))
                    {
                        itemsSum = (int)itemsSum;
                    }
                }
                this.PaymentDetailsCtrl.ItemsSum = itemsSum;
                this.PaymentTitleCtrl.TotalPrice = itemsSum;
                this.PaymentDetailsCtrl.ItemsCount = itemsCount;
                IEnumerable<ItemSellDetailEntry> source = from a in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                    where a.IsHighLight
                    select a;
                // Only the first highlighted entry feeds the title strip. With none highlighted
                // the name is cleared and the price, unit and amount fields keep their last
                // values.
                this.TitleCtrl.ItemName = ((source != null) && (source.Count<ItemSellDetailEntry>() > 0)) ? source.First<ItemSellDetailEntry>().ItemName : "";
                bool showPrice = BufferList.GetSysSettingById("IsShowPrice").Value == "1";
                bool showSubAmt = BufferList.GetSysSettingById("IsShowSubAmt").Value == "1";
                ItemSellDetailEntry entry = ((source != null) && (source.Count<ItemSellDetailEntry>() > 0)) ? source.First<ItemSellDetailEntry>() : null;
                if (entry != null)
                {
                    // Falls back to "件" when the entry has no unit name. Entries with
                    // ValuationFlag "1" always get the weight unit chosen by chkKGtoG.
                    string unitName = string.IsNullOrEmpty(entry.UnitName) ? "件" : entry.UnitName;
                    if (entry.ValuationFlag == "1")
                    {
                        if (this.chkKGtoG)
                        {
                            unitName = "斤";
                        }
                        else
                        {
                            unitName = "kg";
                        }
                    }
                    this.TitleCtrl.PriceMoney = entry.ItemSellprice;
                    this.TitleCtrl.UnitName = unitName;
                    this.TitleCtrl.TotalMoney = entry.ItemPriceSum;
                    // Weighed items set Weight and counted items set NumberData, so the field not
                    // set keeps its previous value.
                    if (entry.ValuationFlag == "1")
                    {
                        this.TitleCtrl.Weight = entry.ItemQuantity;
                    }
                    else
                    {
                        this.TitleCtrl.NumberData = entry.ItemQuantity;
                    }
                }
                List<ItemSellDetailEntry> details = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList<ItemSellDetailEntry>();
                this.PaymentDetailsCtrl.ShowDetails(details);
                if (!this.IsProductsFeatured)
                {
                    // A non-empty list shows the highlighted entry's image, and an empty list
                    // passes an empty id.
                    if ((leftList1 != null) && (leftList1.ItemListPanel.Controls.Count != 0))
                    {
                        this.fImageCtrl.ShowItemImage(BaseUtil.VarToStr(entry.ItemId));
                    }
                    else
                    {
                        this.fImageCtrl.ShowItemImage("");
                    }
                }
            }
            catch (Exception exception)
            {
                Share.Log(exception.Message.ToString(), false);
            }
        }

        /// <summary>
        /// Sets the two total displays directly, without rounding and without changing the item
        /// count or details.
        /// </summary>
        public void ExecTotalMoney(double totalMoney)
        {
            try
            {
                this.PaymentDetailsCtrl.ItemsSum = totalMoney;
                this.PaymentTitleCtrl.TotalPrice = totalMoney;
            }
            catch (Exception exception)
            {
                Share.Log(exception.Message.ToString(), false);
            }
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
            this.RightPanel = new Panel();
            this.PaymentDetailsCtrl = new PaymentDetailsCtrl();
            this.PaymentTitleCtrl = new PaymentTitleCtrl();
            this.panel1 = new Panel();
            this.SecondaryScreenCtrl = new Panel();
            this.TitleCtrl = new DataShowCtrl();
            this.RightPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.RightPanel.Controls.Add(this.PaymentDetailsCtrl);
            this.RightPanel.Controls.Add(this.PaymentTitleCtrl);
            this.RightPanel.Dock = DockStyle.Right;
            this.RightPanel.Location = new Point(0x35f, 0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new Size(0x16b, 0x2ff);
            this.RightPanel.TabIndex = 0;
            this.PaymentDetailsCtrl.Dock = DockStyle.Top;
            this.PaymentDetailsCtrl.Location = new Point(0, 0xaf);
            this.PaymentDetailsCtrl.Name = "PaymentDetailsCtrl";
            this.PaymentDetailsCtrl.Size = new Size(0x16b, 0x24d);
            this.PaymentDetailsCtrl.TabIndex = 1;
            this.PaymentTitleCtrl.Dock = DockStyle.Top;
            this.PaymentTitleCtrl.Location = new Point(0, 0);
            this.PaymentTitleCtrl.Name = "PaymentTitleCtrl";
            this.PaymentTitleCtrl.Size = new Size(0x16b, 0xaf);
            this.PaymentTitleCtrl.TabIndex = 0;
            this.panel1.Controls.Add(this.SecondaryScreenCtrl);
            this.panel1.Controls.Add(this.TitleCtrl);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x359, 0x2ff);
            this.panel1.TabIndex = 1;
            this.SecondaryScreenCtrl.Dock = DockStyle.Fill;
            this.SecondaryScreenCtrl.Location = new Point(0, 130);
            this.SecondaryScreenCtrl.Name = "SecondaryScreenCtrl";
            this.SecondaryScreenCtrl.Size = new Size(0x359, 0x27d);
            this.SecondaryScreenCtrl.TabIndex = 1;
            this.TitleCtrl.BackColor = Color.FromArgb(0x43, 0xab, 0x41);
            this.TitleCtrl.Dock = DockStyle.Top;
            this.TitleCtrl.Location = new Point(0, 0);
            this.TitleCtrl.Name = "TitleCtrl";
            this.TitleCtrl.PriceMoney = 0;
            this.TitleCtrl.Size = new Size(0x359, 130);
            this.TitleCtrl.TabIndex = 0;
            this.TitleCtrl.UnitName = "";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x4ca, 0x2ff);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.RightPanel);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "ScreenForm2";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ScreenForm2";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.ScreenForm2_Load);
            base.Resize += new EventHandler(this.ScreenForm2_Resize);
            this.RightPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Called on every Resize. The panels fill the form height, and PaymentDetailsCtrl takes
        /// whatever height is left below PaymentTitleCtrl. The right panel starts at 1 pixel wide
        /// and is widened to ItemWidth only when IsProductsFeatured is true.
        /// </summary>
        private void LayOutCtrl()
        {
            this.RightPanel.Width = 1;
            this.RightPanel.Height = base.Height;
            this.PaymentDetailsCtrl.Height = this.RightPanel.Height - this.PaymentTitleCtrl.Height;
            this.panel1.Width = base.Width - 1;
            this.panel1.Height = base.Height;
            if (this.IsProductsFeatured)
            {
                this.RightPanel.Width = this.ItemWidth;
                this.panel1.Width = base.Width - this.ItemWidth;
            }
        }

        private void ScreenForm2_Load(object sender, EventArgs e)
        {
            // Starts with the title strip collapsed until the first Exec call reports entries.
            // Init_Load runs only in image mode, because fImageCtrl is null otherwise.
            this.TitleCtrl.Height = 1;
            if (this.fImageCtrl != null)
            {
                this.fImageCtrl.Init_Load();
            }
        }

        private void ScreenForm2_Resize(object sender, EventArgs e)
        {
            this.LayOutCtrl();
        }

        /// <summary>
        /// A null vip clears both fields.
        /// </summary>
        public void SetVipId(Vip vip, List<ItemRecommend> commendList)
        {
            string Id = "";
            string Mobile = "";
            if (vip != null)
            {
                Id = vip.Id;
                Mobile = vip.Mobile;
            }
            if (BaseUtil.IsEmpty(Id))
            {
                this.PaymentTitleCtrl.VipId = "";
            }
            else
            {
                // Masks the id by length. Longer than 5 keeps 3 characters ("1234567" becomes
                // "123****"). Lengths 3 to 5 keep 2 ("12345" becomes "12***"). Lengths 1 to 2 keep
                // 1 and append two stars ("12" becomes "1**").
                if (Id.Length > 5)
                {
                    Id = Id.Substring(0, 3) + new string('*', Id.Length - 3);
                }
                else if (Id.Length > 2)
                {
                    Id = Id.Substring(0, 2) + new string('*', Id.Length - 2);
                }
                else
                {
                    Id = Id.Substring(0, 1) + "**";
                }
                this.PaymentTitleCtrl.VipId = BaseUtil.VarToStr(Id);
            }
            if (BaseUtil.IsEmpty(Mobile))
            {
                this.PaymentTitleCtrl.VipPhone = "";
            }
            else
            {
                // Longer than 7 masks positions 3 to 6 and keeps the tail ("12345678901" becomes
                // "123****8901"). Lengths 4 to 7 keep 3 and star the rest ("12345" becomes
                // "123**"). Up to 3 keeps 1 plus "**".
                if (Mobile.Length > 7)
                {
                    Mobile = Mobile.Substring(0, 3) + "****" + Mobile.Substring(7);
                }
                else if (Mobile.Length > 3)
                {
                    Mobile = Mobile.Substring(0, 3) + new string('*', Mobile.Length - 3);
                }
                else
                {
                    Mobile = Mobile.Substring(0, 1) + "**";
                }
                this.PaymentTitleCtrl.VipPhone = BaseUtil.VarToStr(Mobile);
            }
            // In featured-products mode the old list is always cleared, and it is refilled only
            // when a non-null list is supplied.
            if (this.fProdCtrl != null)
            {
                this.fProdCtrl.ClearItem();
                if (commendList != null)
                {
                    this.fProdCtrl.InitItemList(commendList);
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Sets an extended window style bit on every window creation. When the IsXpOr2003
                // setting is the string "true", a second bit is added as well.
                createParams.ExStyle |= 0x2000000;
                if (BravoVo.App_Code._SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 0x80000;
                    return createParams;
                }
                createParams.ExStyle |= 0x2000000;
                return createParams;
            }
        }
    }
}
