/*
 * Records a discount against the order, bounded by the current operator's limits. Before_Save adds
 * the entered amount to earlier "Y" pay rows and checks the absolute value of that sum against a
 * fixed amount cap and a sheet-rate cap. On either breach it reselects the text and returns false.
 * The Load handler may blank the suggested amount.
 */
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using TalleNia_Controls;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public class PayOrderLessMoney : PayBase
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 让利支付
        /// </summary>
        /// <param name="payMentForm"></param>
        public PayOrderLessMoney(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
        }
        public override bool Before_Save()
        {
            // Input of 16 or more characters is treated as a scanned code and handed to posPayEvtatix
            // instead of a discount amount.
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)
            {
                return posPayEvtatix();
            }
            #region 检查权限
            double thePayAmt = BaseUtil.VarToFloat(Money);
            double YhAmt = 0;
            // Earlier discounts on this sale are the sum of "Y" rows, and both limits apply to
            // that total plus the new amount, not to the new amount alone.
            YhAmt = thePaymentForm.RetailPayList.Where(t => t.PayWay == "Y").Sum(t => t.PayAmt);

            // A DiscountAmt of 0 or less switches this cap off. Example: cap 10 and earlier 6;
            // entering 5 gives |11| > 10, which is refused with a note that 6 was already given.
            if (User.oper.DiscountAmt > 0 && Math.Abs(thePayAmt + YhAmt) > User.oper.DiscountAmt)
            {
                string warning = "";
                if (Math.Abs(YhAmt) > 0)
                {
                    warning = ",已折让" + YhAmt.ToString() + "元";
                }
                thePaymentForm.ShowMessage("当前收银员最多只能折让" + User.oper.DiscountAmt.ToString() + "元" + warning);
                SelectTxt();
                return false;
            }

            if (User.oper.SheetDiscountAmtRate > 0)
            {
                // The allowed discount is the part of the sheet amount above the rate share,
                // rounded to two places. Example: Amount 200 with rate 0.9 gives 200 - 180 =
                // 20.00, so earlier 15 plus 10 (25) is refused. A rate of 0 or less skips this
                // check.
                double k = BaseUtil.VarToFloat((thePaymentForm.SaveRetail.Amount - User.oper.SheetDiscountAmtRate * thePaymentForm.SaveRetail.Amount).ToString("f2"));
                if (Math.Abs(thePayAmt + YhAmt) > k)
                {
                    string warning = "";
                    if (Math.Abs(YhAmt) > 0)
                    {
                        warning = ",已折让" + YhAmt.ToString() + "元";
                    }
                    thePaymentForm.ShowMessage("当前收银员最多折让比例为" + (User.oper.SheetDiscountAmtRate * 100).ToString() + "折" + warning);
                    SelectTxt();
                    return false;
                }
            }

            #endregion
            return true;
        }

        /// <summary>
        /// Blanks the suggested amount when the lookRealAmount switch is 1.
        /// </summary>
        private void PayOrderLessMoney_Load(object sender, EventArgs e)
        {
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // txtPayMent
            // 
            this.txtPayMent.ForeColor = System.Drawing.Color.Black;
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(45, 49, 59);
            this.baseText1.Location = new System.Drawing.Point(0, 69);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.BackColor = System.Drawing.Color.FromArgb(19, 20, 23);
            this.txtpayAmt.Location = new System.Drawing.Point(8, 74);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // PayOrderLessMoney
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "PayOrderLessMoney";
            this.Load += new System.EventHandler(this.PayOrderLessMoney_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
