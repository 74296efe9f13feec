/*
 * Handles scan-code payments through the OtherPayGant instance. On a sale, After_Save lets the
 * cashier pick a payment type, stores it in the static payType and opens the OtherScanCodePay
 * dialog. On a return it asks ReturnAmt to refund against the saved voucher. The form advances
 * only after a confirmed payment or refund.
 */
#region

using System;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;

#endregion

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayOtherScanCode : PayBase
    {
        /// <summary>
        /// Static, so the chosen type is shared by all instances and stays set after the dialog
        /// closes.
        /// </summary>
        public static int payType;

        public PayOtherScanCode(PayMentForm payMentForm) : base(payMentForm)
        {
            InitializeComponent();
            thePaymentForm = payMentForm;
            // The amount cannot be typed into this control.
            this.txtpayAmt.ReadOnly = true;
        }

        public override void DefaultFocus()
        {
            SelectTxt();
        }

        public override string GetCardId()
        {
            return "";
        }

        public override bool After_Save()
        {
            var succeeded = false;
            if (thePaymentForm.theSellway != eSellway.Return)//销售
            {
                //先选择支付方式
                var otherPayTypeFrom = new OtherScanCodePayType(OtherPay.OtherPayGant.OtherPayInstance.GetOtherPayType());
                DialogResult ret = DialogResult.None;
                // If the type picker reports isClose as soon as it is built, it is not shown and
                // the flow goes straight to payment.
                if (otherPayTypeFrom.isClose == false)
                {
                    ret = otherPayTypeFrom.ShowDialog();
                }
                if (otherPayTypeFrom.isClose || ret == DialogResult.OK)
                {
                    //传递支付类型
                    payType = otherPayTypeFrom.payType;
                    var otherPayForm = new OtherScanCodePay(thePaymentForm);
                    // Success needs both an OK dialog result and isPaySuccess; anything else falls
                    // through and returns false.
                    if (otherPayForm.ShowDialog() == DialogResult.OK)
                    {
                        if (otherPayForm.isPaySuccess)
                        {
                            thePaymentForm.OnEnterPayKeyAction();
                            return true;
                        }
                    }

                }
            }
            else //退货
            {
                #region 退款
                // Without a voucher id no refund is tried and the method returns false. The text
                // of txtpayAmt is passed as payTypeId.
                if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))//付款单
                {
                    var payTypeId = txtpayAmt.Text;
                    succeeded = OtherPay.OtherPayGant.OtherPayInstance.ReturnAmt(new object[] { thePaymentForm, payTypeId});
                }
                #endregion

            }
            return succeeded;
        }

        private void PayOtherScanCode_Load(object sender, EventArgs e)
        {
            if (App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)//设置不自动带出未付金额到付款中
            {
                Money = "";
            }
        }
    }
}
