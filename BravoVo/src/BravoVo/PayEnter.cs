/*
 * A dialog for a payment whose outcome is unclear, keyed by the offline trade number given to the
 * constructor. The cashier can confirm the payment was made, confirm it was not, or query the
 * payment back end. F1, F2 and F3 trigger the same three handlers. A query uses one of two back
 * ends, chosen by User.Retail_OpenYs, and copies the payment id, method name and discount into the
 * public fields. A successful query closes the form with OK. A failed query shows a message chosen
 * from the result code and leaves the form open for another try.
 */
using System;
using System.Windows.Forms;
using JalnoVo;
using DorraVik;
using Quanerel.Core;
using BravoVo.UserControls;
using PelroTor;

namespace BravoVo
{
    public partial class PayEnter : Form
    {
        #region 属性

        /// <summary>
        /// Only a successful query sets this to true, and nothing in this class sets it back.
        /// </summary>
        private bool _querryPayStatus;

        /// <summary>
        /// Set by a successful query. In the first back end it is coupon_amount plus
        /// shop_coupon_amount, each converted with VarToFloat(2), so 1.50 and 0.30 give 1.80. In
        /// the second back end it is the couponAmount returned by the query.
        /// </summary>
        public double _payYhAmt = 0;
        public double ShopCouponAmt = 0;
        /// <summary>
        /// 查询中标志
        /// </summary>
        private bool _isQyerry = false;

        /// <summary>
        /// Used as the key for every event log entry and for both query calls.
        /// </summary>
        private string _offLineTradeNo = string.Empty;
        /// <summary>
        /// Holds "type,no" built from PayEnterForType; a type "A" and a number "12" give "A,12".
        /// </summary>
        public string ReturnStr = "";
        public string _evtatixId = "";
        public string _evtatixRetailPayName = "";
        public string ShopCouponAmtMemo = "";
        /// <summary>
        /// 返回线下支付查询成功的 标志
        /// </summary>
        public bool QuerryPayStatus
        {
            get
            {
                return _querryPayStatus;
            }
            set
            {
                _querryPayStatus = value;
            }
        }


        #endregion
        #region  初使化

        public PayEnter(string offLineTradeNo)
        {
            InitializeComponent();
            _offLineTradeNo = offLineTradeNo;
        }


        #endregion 初使化

        #region  用户操作

        /// <summary>
        /// Confirmed paid. Only an OK from PayEnterForType fills ReturnStr and closes this form
        /// with OK. Cancelling that dialog leaves this form open.
        /// </summary>
        private void enterCon1_Click(object sender, EventArgs e)
        {
            InterfaceLog.AddEventRec("支付失败【确认已支付】", _offLineTradeNo, false, "人工操作");
            MenuSetting.MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#享钱支付失败【人工确认已支付】", "Func");
            PayEnterForType frm = new PayEnterForType();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                ReturnStr = frm.ReturnType + "," + frm.ReturnNo;
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Confirmed unpaid. Close is called without setting DialogResult, so a caller using
        /// ShowDialog gets Cancel.
        /// </summary>
        private void enterCon2_Click(object sender, EventArgs e)
        {
            InterfaceLog.AddEventRec("支付失败【确认未支付】", _offLineTradeNo, false, "人工操作");
            MenuSetting.MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#享钱支付失败【人工确认未支付】", "Func");
            Close();
        }
        /// <summary>
        /// KeyPreview is on, so these keys reach the form even when a child control has focus. The
        /// handlers ignore their arguments, which is why null is passed.
        /// </summary>
        private void PayEnter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    enterCon1_Click(null, null);
                    break;
                case Keys.F2:
                    enterCon2_Click(null, null);
                    break;
                case Keys.F3:
                    enterCon0_Click(null, null);
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 方法

        private void enterCon0_Click(object sender, EventArgs e)
        {
            #region [-- 享钱回调--]
            if (_isQyerry)
            {
                System.Windows.Forms.MessageBox.Show("正在查询中请稍后.....");
            }
            InterfaceLog.AddEventRec("支付失败【查询】", _offLineTradeNo, false, "人工操作");
            _isQyerry = true;
            // Both branches below overwrite this value before it is tested.
            int result = 1;
            string statusInfo = "";
            if (!User.Retail_OpenYs)
            {
                EvtatixQuerryResultReturnInfo model = new EvtatixQuerryResultReturnInfo();
                EvtatixPayBLL.query(_offLineTradeNo, "", ref model);
                // Failure path. The error text is read into a 512-byte buffer, decoded with the
                // system default encoding, and trailing NULs are trimmed. The code 666 is a local
                // marker that routes to showing this text.
                if (model == null || model.code != 0)
                {
                    byte[] bMessage = new byte[512];
                    int bMessageLenth = 512;
                    LibEvtatixAPI.GetErrorMessage_s(bMessage, bMessageLenth);
                    statusInfo = System.Text.Encoding.Default.GetString(bMessage).TrimEnd('\0');
                    statusInfo = string.IsNullOrEmpty(statusInfo) ? "支付异常。" : "支付异常：" + statusInfo;
                    result = 666;
                }
                else if (model.data == null || string.IsNullOrEmpty(model.data.payment_method_name) || string.IsNullOrEmpty(model.data.sn))
                {
                    statusInfo = "支付异常：未获取到完整的支付信息";
                    result = 666;
                    Share.Log("异常：支付失败，【人工确认】查询成功，获取查询结果信息不完整", true);
                }
                else
                {
                    result = 0;
                    _evtatixId = model.data.sn.VarToStr().Trim();
                    _evtatixRetailPayName = model.data.payment_method_name.VarToStr().Trim();
                    _payYhAmt = model.data.coupon_amount.VarToFloat(2) + model.data.shop_coupon_amount.VarToFloat(2);
                    // Unlike the shop coupon part of _payYhAmt, this conversion passes no
                    // precision argument.
                    ShopCouponAmt = model.data.shop_coupon_amount.VarToFloat();
                }
            }
            else
            {
                string outTradeNo = "";
                string paymentMethod = "";
                double couponAmount = 0;

                // The return value of this back end is used directly as the result code.
                result = EvtatixPayBLL_YS.query(_offLineTradeNo, "", ref outTradeNo, ref paymentMethod, ref couponAmount);
                _evtatixId = outTradeNo;
                _evtatixRetailPayName = paymentMethod;
                _payYhAmt = couponAmount;
            }
            if (result == 0)
            {
                // Callers read QuerryPayStatus, _evtatixId, _evtatixRetailPayName and _payYhAmt after an
                // OK result to tell a confirmed query apart from a manual confirmation.
                QuerryPayStatus = true;
                _isQyerry = false;
                DialogResult = DialogResult.OK;
                return;
            }
            else
            {
                // Messages are chosen per back end because the codes are read differently. For
                // example, 1013 has different text in each list.
                if (!User.Retail_OpenYs)
                {
                    if (result == 1011)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单已经取消]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 1013)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单未支付]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 1007)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单不存在]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 1014)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单已退]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 10000)
                    {
                        MessageHelper.ShowInfo("当查询结果为[系统异常]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 666)
                    {
                        MessageHelper.ShowInfo(statusInfo);
                    }
                    else
                    {

                        MessageHelper.ShowInfo("当查询结果为[其他异常]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                }
                else
                {
                    if (result == -10038)
                    {
                        MessageHelper.ShowInfo("当查询结果为网络通信超时]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == -10041)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单未支付]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else if (result == 1013)
                    {
                        MessageHelper.ShowInfo("当查询结果为[订单未支付，查询中]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                    else
                    {
                        MessageHelper.ShowInfo("当查询结果为[网络异常]，请继续查询或核对顾客的支付信息进行人工确认。");
                    }
                }
            }
            // Failure paths clear the flag here. The success path clears it before returning.
            _isQyerry = false;
            #endregion
        }
        #endregion
    }
}
