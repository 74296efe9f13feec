/*
 * Lets the cashier record part of a sale as an amount still to be collected, limited to the value
 * of entries whose PickUpType is not "0". Control_Load suggests an amount, and Before_Save checks
 * the entered amount against the same total, refusing when a "P" pay row already exists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using DorraVik;
using JalnoVo;
using System.Drawing;
using BravoVo.App_Code;
using VelleVel;
using TalleNia_Controls;
using System.Data;

namespace BravoVo.UserControls.UserControlPay
{
    public class PayCashOnDelivery : PayBase
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 待收
        /// </summary>
        /// <param name="payMentForm"></param>
        public PayCashOnDelivery(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();

        }

        /// <summary>
        /// Suggests the SubAmt total of entries whose PickUpType is not "0", minus what "S" rows
        /// already cover, capped at the owed amount with its minus sign removed. Example: entries
        /// 100 and earlier "S" 30 give "70.00"; TheOweAmt "-50" becomes "50", and since 70 &gt; 50,
        /// Money is "50".
        /// </summary>
        public override void Control_Load()
        {
            var srsSubAmt = (thePaymentForm.SaveRetail.RetailEntryList.Where(a => a.PickUpType != "0").Sum(t => t.SubAmt)-thePaymentForm.RetailPayList.Where(t => t.PayWay == "S").Sum(t => t.PayAmt)).ToString("f2");
            string oweAmt = thePaymentForm.TheOweAmt.Replace("-", "");

            if (BaseUtil.VarToFloat(srsSubAmt) > BaseUtil.VarToFloat(oweAmt))
            {
                Money = oweAmt;
            }
            else
            {
                Money = srsSubAmt;
            }
            // When the lookRealAmount switch is 1, the suggestion is discarded and the box is left
            // empty.
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
            }
        }

        /// <summary>
        /// Rejects the amount when earlier "S" rows plus it exceed the same SubAmt total. Example:
        /// total 100 and earlier 30; entering 80 gives 110 and is refused, while 70 passes.
        /// </summary>
        public override bool Before_Save()
        {
            if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "P").Count() > 0)
            {
                thePaymentForm.ShowMessage("已经存在支付宝,不允许使用待收...");
                return false;
            }
            double sumSubAmt = thePaymentForm.SaveRetail.RetailEntryList.Where(a => a.PickUpType != "0").Sum(t => t.SubAmt);
            double sumDsAmt = thePaymentForm.RetailPayList.Where(t => t.PayWay == "S").Sum(t => t.PayAmt);
            double payAmt = BaseUtil.VarToFloat(Money);

            if ((sumDsAmt + payAmt) > sumSubAmt)
            {
                thePaymentForm.ShowMessage("待收金额最多为(" + sumSubAmt.ToString("f2") + ")...");
                return false;
            }
            return true;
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
            // txtpayAmt
            // 
            this.txtpayAmt.Size = new System.Drawing.Size(327, 34);
            // 
            // PayCashOnDelivery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "PayCashOnDelivery";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
