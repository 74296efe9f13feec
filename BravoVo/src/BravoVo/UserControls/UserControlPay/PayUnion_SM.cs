/*
 * Handles bank-card scan payments and refunds through the PayUnionPayClass held by MainMenuForm.
 * After_Save does nothing unless a union pay type is set. On a sale it lets the cashier pick a
 * payment type, stores it in the static payType and opens UnionPay_SM. On a return it calls Refund
 * and acts on the returned status. UnionPay is a shorter sale path that opens UnionPay_SM directly
 * with this control's PayTypeId, and each success path calls OnEnterPayKeyAction so the payment
 * form moves on.
 */
using System;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using Factoty_PayUnionPay;
using BravoVo.Common;
using Newtonsoft.Json;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayUnion_SM : PayBase
    {
        public string PayTypeId = "";
        /// <summary>
        /// Captured when the control is built. After_Save reads MainMenuForm.ppc again into a local
        /// of the same name.
        /// </summary>
        PayUnionPayClass ppc = MainMenuForm.ppc;
        public static int payType;
        /// <summary>
        /// 支付选择
        /// </summary>
        /// <param name="payMentForm"></param> 
        public PayUnion_SM(PayMentForm payMentForm, string payTypeId)
            : base(payMentForm)
        {
            InitializeComponent();
            thePaymentForm = payMentForm;
            PayTypeId = payTypeId;
            this.txtpayAmt.ReadOnly = true;

        }

        public bool UnionPay()
        {

            bool paid = false;
            UnionPay_SM unionPayForm = new UnionPay_SM(thePaymentForm, PayTypeId);
            // The dialog result is ignored; only isPaySuccess decides the outcome.
            unionPayForm.ShowDialog();
            paid = unionPayForm.isPaySuccess;
            if (paid)
            {
                thePaymentForm.OnEnterPayKeyAction();
                return true;
            }
            else
            {
                return paid;
            }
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
            bool succeeded = false;
            PayUnionPayClass ppc = MainMenuForm.ppc;
            // With no type set, the method returns false without showing anything.
            if (ppc.UnionPay_Type == null)
            {
                return succeeded;
            }
            if (thePaymentForm.theSellway != eSellway.Return)//销售
            {
                //先选择支付方式
                OtherScanCodePayType otherPayTypeFrom = new OtherScanCodePayType(ppc.GetUnionPayType());

                DialogResult ret = DialogResult.None;
                if (otherPayTypeFrom.isClose == false)
                {
                    ret = otherPayTypeFrom.ShowDialog();
                }
                if (otherPayTypeFrom.isClose || ret == DialogResult.OK)
                {
                    //传递支付类型
                    payType = otherPayTypeFrom.payType;
                    // Unlike UnionPay, the sale path passes an empty payTypeId and requires an OK
                    // result as well as isPaySuccess.
                    var unionPayForm = new UnionPay_SM(thePaymentForm, "");
                    if (unionPayForm.ShowDialog() == DialogResult.OK)
                    {
                        if (unionPayForm.isPaySuccess)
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
                if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))//付款单
                {
                    string voucherId = thePaymentForm.SaveRetail.VoucherId;
                    string txtpayAmt = this.txtpayAmt.Text;
                    string sheetId = thePaymentForm.SaveRetail.Id;
                    // Refund receives, in this order, the voucher id, this control's PayTypeId,
                    // the amount text, the sheet id, and the current POS and user ids.
                    OtherPayResult result = ppc.Refund(new object[] { voucherId, PayTypeId, txtpayAmt, sheetId, User.posId, User.userId });
                    //  退款失败
                    if (result.Status == "0")
                    {
                        thePaymentForm.ShowMessage(result.Msg);
                    }
                    //  退款成功
                    else if (result.Status == "1")
                    {
                        //银联退单成功
                        UnionPayModel model = (UnionPayModel)result.Data;
                        //加上单据Id
                        model.sheetId = sheetId;
                        // The refund is confirmed in a second dialog, and success depends on that
                        // dialog's isPaySuccess.
                        var ret = new UnionPayReturn(model, model.txnAmt);
                        ret.ShowDialog();
                        if (ret.isPaySuccess)
                        {
                            thePaymentForm.OnEnterPayKeyAction();
                            succeeded = true;
                        }
                    }
                    //  银行退款成功，修改PhP失败 特殊处理
                    else if (result.Status == "2" && ppc.UnionPay_Type.ToLower() == "unionpay_hfst")
                    {
                        // Status "2" counts as success only for type "unionpay_hfst", compared
                        // case-insensitively. For other types, and for any status other than "0",
                        // "1" or "2", the method returns false without a message.
                        thePaymentForm.OnEnterPayKeyAction();
                        succeeded = true;
                    }
                }
                #endregion

            }
            return succeeded;
        }

        private void PayUnion_SM_Load(object sender, EventArgs e)
        {
            if (App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)//设置不自动带出未付金额到付款中
            {
                Money = "";
            }
        }
    }
}
