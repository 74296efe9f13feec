/*
 * Handles bank card payments and refunds. The constructor reads the UnionPay settings, decides
 * whether the card or voucher field is shown, and sets isNewUnionPay when the shared ppc's type
 * appears in the factory's type list. After_Save either skips the device and continues the
 * payment, or runs a sale (non-batch) or a refund (batch) through a dialog, ppc.Refund or
 * UnionPayAgent. Only on success does it block exit and call OnEnterPayKeyAction.
 */
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using DorraVik;
using Factoty_PayUnionPay;
using JalnoVo;
using Quanerel.Core;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Factoty_PayUnionPay;
namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayUnionPay : PayBase
    {
        /// <summary>
        /// Shared instance taken from MainMenuForm when this control is constructed; its
        /// UnionPay_Type and Refund are used below.
        /// </summary>
        PayUnionPayClass ppc = MainMenuForm.ppc;
        private string Pay_UnionPay_Type;
        private string openUnionFlag = "";
        private bool isNewUnionPay;//是否新的银联交易记录

        public PayUnionPay(PayMentForm payMentForm, string IsShowNo)
            : base(payMentForm)
        {
            InitializeComponent();
            Pay_UnionPay_Type = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pay_UnionPay_Type").Value);//银联交易类型--General，MerchantLink，DcuinfoRtLogin
            openUnionFlag = new SysSettingBLL().Load("OpenUnionPayFlag").Value;
            // These early returns leave the card field visible with its designer label and leave
            // isNewUnionPay false; After_Save checks openUnionFlag again on its own.
            if (openUnionFlag != "1")
            {
                thePaymentForm.ShowMessage("未设置银联，请到【系统设置-外接设备设置】开启配置");
                return;
            }
            // A UnionPayFlag of "0" is the only value that lets construction continue, matching
            // haveUnionFlag in After_Save.
            if (MainMenuForm.UnionPayFlag != "0")
            {
                thePaymentForm.ShowMessage("后台没有配置本机构银联权限");
                return;
            }
            if (IsShowNo == "1")//是否哔叽
            {
                lb_Card.Text = "卡号";
            }
            else
            {
                baseText2.Visible = false;
                lb_Card.Visible = false;
                txtCardNumber.Visible = false;
            }

            /*一下为重构后的银联支付类型*/
            string unionPay_Type = ppc.UnionPay_Type;
            DataTable unionPayTypeList = PayUnionPayFactory.GetUnionPayTypeList();
            // isNewUnionPay is set only when some row's UnionPayType column equals
            // ppc.UnionPay_Type exactly.
            if (unionPayTypeList.AsEnumerable().Where(w => w.Field<string>("UnionPayType") == unionPay_Type).Select(d => d).Count() > 0)
            {
                isNewUnionPay = true;
            }
            // For batch sales with a configured type the field is relabelled as a voucher number
            // and shown; the text box stays hidden on the new path, whose refund uses
            // SaveRetail.VoucherId instead of typed input.
            if (Pay_UnionPay_Type != "0" && !string.IsNullOrEmpty(Pay_UnionPay_Type) && thePaymentForm.theSellway == eSellway.Batch)
            {
                lb_Card.Text = "凭证号";
                baseText2.Visible = true;
                lb_Card.Visible = true;
                if (isNewUnionPay)
                {
                    txtCardNumber.Visible = false;
                }
                else
                {
                    txtCardNumber.Visible = true;
                }
            }
        }
        public override string GetCardId()
        {
            return txtCardNumber.Text;
        }
        public override void DefaultFocus()
        {
            txtpayAmt.SelectAll();
            txtpayAmt.SetFocus();
        }
        public override bool After_Save()
        {
            if (openUnionFlag != "1")
            {
                thePaymentForm.ShowMessage("未设置银联，请到【系统设置-外接设备设置】开启配置");
                return false;
            }
            double payAmt = BaseUtil.VarToFloat(Money);
            if (payAmt <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }
            bool haveUnionFlag = MainMenuForm.UnionPayFlag == "0";
            // Without a configured type or the permission, the device step is skipped and the
            // payment continues directly, returning true.
            if (Pay_UnionPay_Type == "0" || string.IsNullOrEmpty(Pay_UnionPay_Type) || string.IsNullOrEmpty(openUnionFlag) || openUnionFlag == "0" || !haveUnionFlag)
            {
                thePaymentForm.OnEnterPayKeyAction();
                return true;
            }
            bool isSuccess = false;
            try
            {
                // A non-empty gs_bank_errtext blocks any device call and is shown as it is.
                if (!string.IsNullOrEmpty(BufferList.gs_bank_errtext))
                {
                    thePaymentForm.ShowMessage(BufferList.gs_bank_errtext);
                    return false;
                }
                UnionPayResult result = new UnionPayResult();//建行处理的结果
                if (thePaymentForm.theSellway != eSellway.Batch)
                {
                    // New-path sales go through a dialog, UnionPay_SM with "C" for the
                    // UnionPay_YLSWT type and UnionPay_YL otherwise, and count as successful only
                    // when the dialog reports isPaySuccess; the older path calls UnionPayFunc with
                    // "A" and the entered amount.
                    if (isNewUnionPay)
                    {
                        if (Pay_UnionPay_Type == "UnionPay_YLSWT" && openUnionFlag == "1")
                        {
                            UnionPay_SM frm = new UnionPay_SM(thePaymentForm, "C");
                            frm.ShowDialog();
                            if (frm.isPaySuccess)
                            {
                                result.Status = 1;//交易成功
                            }
                        }
                        else
                        {
                            UnionPay_YL frm = new UnionPay_YL(thePaymentForm, "");
                            frm.ShowDialog();
                            if (frm.isPaySuccess)
                            {
                                result.Status = 1;//交易成功
                            }
                        }
                    }
                    else
                    {
                        result = UnionPayAgent.UnionPayFunc("A", Money, "");
                    }
                    isSuccess = result.Status == 1;
                    Share.Log("银联支付--银联支付金额:" + Money + " 状态：" + isSuccess.ToString(), false);
                }
                else
                {
                    if (isNewUnionPay)
                    {
                        if (!string.IsNullOrEmpty(BufferList.gs_bank_errtext))
                        {
                            thePaymentForm.ShowMessage(BufferList.gs_bank_errtext);
                            return false;
                        }
                        // With an empty VoucherId no refund request is made, so result keeps its
                        // constructed values and success depends only on its Status being 1.
                        if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))//源零售单的凭证号。银联反写数据库不成功的情况有可能为空
                        {
                            string voucherid = thePaymentForm.SaveRetail.VoucherId;
                            string sourceSheetId = thePaymentForm.SaveRetail.Id;
                            // The refund receives the voucher id, "C", the amount and the source
                            // sheet id. Status "0" shows the returned message, "1" opens
                            // UnionPayReturn with the returned model and its txnAmt, and "2"
                            // counts as success only for the hfst and ylswt modules, compared in
                            // lower case.
                            OtherPayResult res = ppc.Refund(new object[] { voucherid, "C", payAmt, sourceSheetId });
                            if (res.Status == "0")
                            {
                                thePaymentForm.ShowMessage(res.Msg);
                                result.Msg = res.Msg;
                            }
                            else if (res.Status == "1")
                            {
                                UnionPayModel model = (UnionPayModel)res.Data;
                                model.sheetId = sourceSheetId;
                                UnionPayReturn frm = new UnionPayReturn(model, model.txnAmt);
                                frm.ShowDialog();
                                if (frm.isPaySuccess)
                                {
                                    result.Status = 1;
                                }
                            }
                            else if (res.Status == "2")
                            {
                                string module = ppc.UnionPay_Type.ToLower();
                                switch (module)
                                {
                                    case "unionpay_hfst":
                                        result.Status = 1;
                                        break;
                                    case "unionpay_ylswt":
                                        result.Status = 1;
                                        break;
                                }

                            }
                        }
                    }
                    else
                    {
                        // The older refund path passes "B", the amount and the voucher number
                        // typed into txtCardNumber.
                        result = UnionPayAgent.UnionPayFunc("B", Money, txtCardNumber.Text);
                    }
                    isSuccess = result.Status == 1;
                    Share.Log("银联退款--银联退款金额:" + Money + "银联退款凭证号:" + txtCardNumber.Text + " 状态：" + isSuccess.ToString(), false);//退款对象成功后后面会退款
                }
                if (isSuccess)//通过银联校验后，才会退款
                {
                    // Exit is blocked before continuing, so the form cannot be closed while the
                    // refund runs.
                    thePaymentForm.IsCanExit = false;//退款中不允许退出
                    thePaymentForm.OnEnterPayKeyAction();
                }
                else
                {
                    thePaymentForm.ShowMessage("失败：" + result.Msg);
                    DefaultFocus();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialogs or device calls is reported, logged and returned
                // as a failure, with focus back on the amount.
                MessageHelper.ShowInfo("银联异常:" + ex.Message + ",请检查设备是否正常连接");
                Share.Log("银联交易--银联交易异常:" + ex.Message, false);
                thePaymentForm.ShowMessage("交易失败");
                DefaultFocus();
                return false;
            }
            return true;

        }

        private void PayUnionPay_Load(object sender, EventArgs e)
        {
            // A lookRealAmount of 1 clears the amount when the control loads, as the other payment
            // controls do in Control_Load.
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
            }
        }
    }
}
