/*
 * Runs card and QR payments through the native itlgpos.dll library: balance, void, refund, sale,
 * last-transaction query and sign-in. Every override stores the parameter object, checks for the
 * library in the current directory and calls one export with a 1024-character reply buffer. It
 * logs the raw reply and judges success only by whether that reply starts with "00", never by the
 * native return value. On failure the text after those two characters goes into msg; on success
 * msg shows just the code. Sale can first show dialogs to choose a payment channel and scan
 * direction, which set the transaction type sent with the amount in cents.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayzn1 : Km_UnionPayClass
    {

        /// <summary>
        /// Pairs a type code with this class's name after the asterisk.
        /// </summary>
        public static string UnionType = "ZN1:浙江农信智能POS_v1.3.1*Km_UnionPayzn1";
        /// <summary>
        /// Assigned on entry by every public method; results go back through its msg field.
        /// </summary>
        private Km_UnionPayParm _auo_param;


        #region 银联智能POS版 itlgpos.dll (包含：消费、退货、撤销、查询、余额查询)
        /// <summary>
        /// Each export fills pchRet with a reply whose first two characters are the status code
        /// that the callers test.
        /// </summary>
        [DllImport("itlgpos.dll", EntryPoint = "DoGetBalance", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoGetBalance(System.Text.StringBuilder pchRet);

        /// <summary>
        /// Called by UnionPay_Recall, the void operation.
        /// </summary>
        [DllImport("itlgpos.dll", EntryPoint = "DoRefund", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoRefund(System.Text.StringBuilder pchRet);

        /// <summary>
        /// Called by UnionPay_Return, the refund operation.
        /// </summary>
        [DllImport("itlgpos.dll", EntryPoint = "DoReturnGoods", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoReturnGoods(System.Text.StringBuilder pchRet);

        [DllImport("itlgpos.dll", EntryPoint = "DoSearchLastTrans", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoSearchLastTrans(System.Text.StringBuilder pchRet);

        [DllImport("itlgpos.dll", EntryPoint = "DoCheckLink", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoCheckLink(System.Text.StringBuilder pchRet);       

        [DllImport("itlgpos.dll", EntryPoint = "DoSignIn", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoSignIn(System.Text.StringBuilder pchRet);

        /// <summary>
        /// chTranType is a two-character code ("01" by default, "02" to "05" for QR payments) and
        /// chAmt is the amount in cents with no padding.
        /// </summary>
        [DllImport("itlgpos.dll", EntryPoint = "DoConsume", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoConsume(System.Text.StringBuilder chTranType, System.Text.StringBuilder chAmt, System.Text.StringBuilder pchRet);
               
               
        #endregion


        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The path is built from the current directory, which is the same place the relative
            // check in the epos2 class uses.
            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }

            try
            {
                // The buffer holds 1024 characters of reply; the capacity is the room the
                // marshaler gives the native side.
                System.Text.StringBuilder pchRet = new System.Text.StringBuilder(1024);
                DoGetBalance(pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Balance返回参数：" + pchRet, null);
                // A reply shorter than two characters makes Substring throw, which the catch below
                // reports as an exception. A reply such as "00…" succeeds, and any other prefix
                // fails.
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    // Substring(2) drops the status code, so the bracket shows only the text the
                    // library returned after it.
                    _auo_param.msg = "查余失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "查余失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    return -1;
                }

                // On success only the two-character code is shown, and the rest of the reply is
                // only in the log written above.
                _auo_param.msg = "查余成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "查余成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Balance 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }

            try
            {
                System.Text.StringBuilder pchRet = new System.Text.StringBuilder(1024);
                // DoRefund is the export used for voiding; the outcome is decided by the reply
                // prefix, not by the ignored return value.
                DoRefund(pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Recall 返回参数：" + pchRet, null);
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销交易失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    return -1;
                }

                _auo_param.msg = "撤销交易成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Recall 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }


            try
            {
                System.Text.StringBuilder pchRet = new System.Text.StringBuilder(1024);
                // Refund goes through DoReturnGoods with no amount or original-transaction input
                // from this side.
                DoReturnGoods(pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Return 返回参数：" + pchRet,  null);
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货交易失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "退货交易失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    return -1;
                }

                _auo_param.msg = "退货交易成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "退货交易成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Return 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string payWay = "";
            string Scanway = "";
            _auo_param = auo_param;
            string strSaleMoney;
            // "01" is kept when no QR channel is chosen, including when the pay-way dialog is
            // skipped or returns another label.
            string TranType = "01";

            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }

            // int.Parse runs outside the try, so a null or non-numeric MobilePay throws to the
            // caller. Values of 2 or more show the channel dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayFrom = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayFrom.ShowDialog();
                payWay = Km_UnionPaywayFrom.Returns;
            }
            // Only the exact label "微信(F2)" picks this channel, and the scan-direction dialog then
            // picks "02" (terminal scans phone) or "03" (phone scans terminal).
            if (payWay == "微信(F2)")
            {
                Km_UnionPayChooseSao C_Km_UnionPayChooseSao = new Km_UnionPayChooseSao(_auo_param);
                C_Km_UnionPayChooseSao.ShowDialog();
                Scanway = C_Km_UnionPayChooseSao.Returns;

                if (Scanway == "终端扫手机(F1)")
                {
                    TranType = "02";
                }
                else if (Scanway == "手机扫终端(F2)")
                {
                    TranType = "03";
                }
                else
                {
                    _auo_param.msg = "消费失败：取消扫码方式选择！";
                    return -1;
                }
            }
            // The "支付宝(F3)" label maps the same two scan directions to "04" and "05".
            if (payWay == "支付宝(F3)")
            {
                Km_UnionPayChooseSao C_Km_UnionPayChooseSao = new Km_UnionPayChooseSao(_auo_param);
                C_Km_UnionPayChooseSao.ShowDialog();
                Scanway = C_Km_UnionPayChooseSao.Returns;
                if (Scanway == "终端扫手机(F1)")
                {
                    TranType = "04";
                }
                else if (Scanway == "手机扫终端(F2)")
                {
                    TranType = "05";
                }
                else
                {
                    _auo_param.msg = "消费失败：取消扫码方式选择！";
                    return -1;
                }
            }


            System.Text.StringBuilder pchRet;
            // Converts to cents without padding, unlike the epos2 class: 12.34 becomes 1234 and is
            // sent as "1234". Values halfway between cents round to even.
            int retCode = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);

            strSaleMoney = retCode.ToString();
            pchRet = new System.Text.StringBuilder(1024);

            try
            {
                // The string inputs are wrapped in new StringBuilders to match the import's
                // signature. The input log line is written only after the native call returns.
                DoConsume(new System.Text.StringBuilder(TranType), new System.Text.StringBuilder(strSaleMoney), pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Sale 传入参数：" + TranType + ";" + strSaleMoney, null);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Sale 返回参数：" + pchRet, null);
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费交易失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "消费交易失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    retCode = -1;
                    return retCode;
                }

                _auo_param.msg = "消费交易成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "消费交易成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                retCode = 1;

            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                retCode = -1;
            }

            return retCode;
        }

        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }


            try
            {
                System.Text.StringBuilder pchRet = new System.Text.StringBuilder(1024);
                // The reply to the last-transaction query is checked by the same "00" prefix rule
                // as the other operations.
                DoSearchLastTrans(pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Search_Sale 返回参数：" + pchRet,  null);
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "末笔交易查询失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "末笔交易查询失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    return -1;
                }

                _auo_param.msg = "末笔交易查询成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "末笔交易查询成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Search_Sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\itlgpos.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件itlgpos.dll!";
                return -1;
            }


            try
            {
                System.Text.StringBuilder pchRet = new System.Text.StringBuilder(1024);
                // Sign-in sends no operator number; the library's reply alone decides the result.
                DoSignIn(pchRet);
                Km_Log.WriteLog("UnionPay", "zn1_UnionPay_Signin 返回参数：" + pchRet, null);
                if (pchRet.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败!\r\n[" + pchRet.ToString().Substring(2) + "]";
                    Km_Log.WriteLog("UnionPay", "签到失败!---[" + pchRet.ToString().Substring(2) + "]", null);
                    return -1;
                }

                _auo_param.msg = "签到成功!\r\n[" + pchRet.ToString().Substring(0, 2) + "]";
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + pchRet.ToString().Substring(0, 2) + "]", null);
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Signin 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }
    }
}
