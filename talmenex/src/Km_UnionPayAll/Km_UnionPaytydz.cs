/*
 * Drives a bank card terminal through the native tymispos entry point for balance query, void,
 * reprint, refund, sale, settlement and sign-in. Each public method follows the same path: store
 * the parameter object, check that tybankpos.dll exists, optionally collect original-transaction
 * data and an amount through modal forms, then build a fixed-width request whose first two
 * characters select the operation. It then calls the device, logs both request and response,
 * writes a result text into the parameter's msg, and returns 1 when the response begins with "00".
 * A missing library, a cancelled dialog, any other response code, or an exception during the call
 * or response parsing all give -1.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaytydz : Km_UnionPayClass
    {
        /// <summary>
        /// Colon- and asterisk-separated descriptor whose last segment is this class's own name.
        /// </summary>
        public static string UnionType = "TYDZ:拓银mispos_v1.2.1*Km_UnionPaytydz";
        /// <summary>
        /// Shared by every method: each public method overwrites it on entry, and results are
        /// reported back to the caller through its msg field rather than through the return value
        /// alone.
        /// </summary>
        private Km_UnionPayParm _auo_param; 
        /// <summary>
        /// The response buffer comes first and the request second, passed as ANSI strings with
        /// stdcall. The marshaler sizes the native output buffer from the StringBuilder's capacity,
        /// so the 32 used below bounds what the device can write back. Every caller ignores the
        /// returned pointer and reads only the response text.
        /// </summary>
        [DllImport("tybankpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr tymispos(StringBuilder response, StringBuilder request);

        #region 查询余额
        /// <summary>
        /// Balance inquiry, operation code "04". It sends a zero amount and blank
        /// original-transaction fields, and no dialog is shown.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The relative name is resolved against the current working directory, which is why
            // the error text reports Environment.CurrentDirectory. DllImport loading uses the
            // normal DLL search instead, so this check is a separate precondition.
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            // Request layout in order: code 2, amount 12, original reference 12, original date 4,
            // authorization or voucher 6, cashier 15, operator 15, then blank fields of 20, 4 and
            // 20. That totals 2+12+12+4+6+15+15+20+4+20 = 110 characters when every slot has its
            // nominal width.
            string Str_CashNo;
            string Str_OperNo;
            // Twelve zero digits; amounts are sent as integer cents, left-padded with zeros.
            string Amount = new string('0', 12);//交易金额
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            string OldCardAuId = new string(' ', 6);//原授权码

            // Right-pads to 15 characters, e.g. "A01" becomes "A01" plus 12 spaces. A value longer
            // than 15 gives a negative count, and the resulting exception is thrown here, outside
            // the try, so it reaches the caller instead of becoming -1.
            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //查询余额
            StringBuilder sbRequest = new StringBuilder("04" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Balance_tydz传入参数:" + sbRequest, null);
            try
            {
                // The call blocks until the native routine returns.
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Balance_tydz传出参数:" + sbResponse, null);
                // The first two response characters are the result code, and only "00" counts as
                // success. A response shorter than 2 characters throws, and the catch below turns
                // that into -1.
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    // Characters 2 to 31 are shown as the failure text. This needs a response of
                    // at least 32 characters; a shorter one throws and is reported through the
                    // catch instead.
                    _auo_param.msg = "查询余额失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "查询余额成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, from the native call or from the substring parsing,
                // is logged and copied into msg with a prefix.
                string strMsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Void, operation code "02". It first prompts for the original voucher number, then for
        /// the amount, and each prompt can cancel the operation.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            //撤销前填原交易凭证号
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form means the operator cancelled, and no request is sent.
            if (unionform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The money form is given this instance and leaves the entered amount in is_money. An
            // empty string means the operator cancelled.
            Km_UnionMoneyForm mainform = new Km_UnionMoneyForm(this);//收费提示画面
            mainform.ShowDialog();
            string Amount = is_money;//金额
            if (Amount == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            string Str_CashNo;
            string Str_OperNo;

            // Converts the amount text to cents: "12.34" parses to 12.34, times 100 gives 1234,
            // and formatting yields "000000001234". Text that is not a number throws here, outside
            // the try, so it propagates to the caller.
            int mon = Convert.ToInt32(Convert.ToDouble(Amount) * 100);
            Amount = mon.ToString("000000000000");
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            // The voucher number entered in the dialog fills the 6-character slot. It is not
            // padded, so a length other than 6 shifts every later field in the request.
            string OldCardAuId = unionform.OrgSerialNo;//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //撤销
            StringBuilder sbRequest = new StringBuilder("02" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Recall_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Recall_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销交易失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "撤销交易成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 本行重打印
        /// <summary>
        /// Reprint of the last transaction, operation code "07". It takes no dialog, with a zero
        /// amount and "000000" in the 6-character slot.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            string Str_CashNo;
            string Str_OperNo;
            string Amount = "000000000000";//金额
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            // Zeros rather than blanks, unlike sale and refund. Reprint_Anyone puts an entered
            // voucher number in this same slot.
            string OldCardAuId = "000000";//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //重打印 
            StringBuilder sbRequest = new StringBuilder("07" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Reprint_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 重打印
        /// <summary>
        /// Reprint of a chosen transaction, also operation code "07". It differs from
        /// UnionPay_Reprint only in prompting for a voucher number to place in the 6-character
        /// slot.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            //重打印 
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled the prompt.
            if (unionform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }

            string Str_CashNo;
            string Str_OperNo;
            string Amount = "000000000000";//金额
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            // Unpadded, like the void path, so the entered value must be exactly 6 characters to
            // keep the later fields aligned.
            string OldCardAuId = unionform.OrgSerialNo;//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            //重打印 
            StringBuilder sbRequest = new StringBuilder("07" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Reprint_Anyone_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint_Anyone_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Reprint_Anyone 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 退货
        /// <summary>
        /// Refund, operation code "03". It prompts for the original reference and date, then for
        /// the amount, and either prompt can cancel.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            //退货前填参考号  
            _auo_param.RetType = "退货";
            // The numbers in this prompt spec, 12 and 4, match the widths of the two request slots
            // the entered values fill.
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_4/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            if (unionform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            Km_UnionMoneyForm mainform = new Km_UnionMoneyForm(this);//收费提示画面
            mainform.ShowDialog();
            string Amount = is_money;//金额
            if (Amount == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            string Str_CashNo;
            string Str_OperNo;

            int mon = Convert.ToInt32(Convert.ToDouble(Amount) * 100);
            Amount = mon.ToString("000000000000");
            // The first dialog value fills the 12-character reference slot. OrgAuthId, despite its
            // name, fills the 4-character date slot, and neither is padded.
            string OutOfData = unionform.OrgSerialNo;//原系统参考号
            string YCardTxmNo = unionform.OrgAuthId;//原交易日期
            // For refunds the authorization slot stays blank; the original transaction is
            // identified by reference and date instead.
            string OldCardAuId = new string(' ', 6);//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //退货 
            StringBuilder sbRequest = new StringBuilder("03" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Return_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Return_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货交易失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "退货交易成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 消费交易
        /// <summary>
        /// Sale, operation code "01". The amount comes from SaleMoney with no dialog, and all
        /// original-transaction slots are blank.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            string Str_CashNo;
            string Str_OperNo;

            // Same cents conversion as the dialog paths, e.g. 25.5 becomes 2550 and then
            // "000000002550". A value whose cents exceed int range makes Convert throw outside the
            // try.
            int mon = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Amount = mon.ToString("000000000000");
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            string OldCardAuId = new string(' ', 6);//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            
            StringBuilder sbRequest = new StringBuilder("01" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Sale_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费交易失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "消费交易成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 结算
        /// <summary>
        /// Settlement, operation code "06". It still encodes SaleMoney into the amount slot,
        /// exactly as the sale path does.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            string Str_CashNo;
            string Str_OperNo;

            int mon = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Amount = mon.ToString("000000000000");
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            string OldCardAuId = new string(' ', 6);//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //结算 
            StringBuilder sbRequest = new StringBuilder("06" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Settle_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Settle_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算交易失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "结算交易成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion

        #region 签到 保留
        /// <summary>
        /// Sign-in, operation code "05". It builds its request the same way as settlement,
        /// including the SaleMoney amount.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("tybankpos.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件tybankpos.dll!";
                return -1;
            }
            string Str_CashNo;
            string Str_OperNo;

            int mon = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Amount = mon.ToString("000000000000");
            string OutOfData = new string(' ', 12);//原交易凭证号
            string YCardTxmNo = new string(' ', 4);//原日期
            string OldCardAuId = new string(' ', 6);//授权码

            Str_CashNo = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            Str_OperNo = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //签到
            StringBuilder sbRequest = new StringBuilder("05" + Amount + OutOfData + YCardTxmNo + OldCardAuId + Str_CashNo + Str_OperNo + new string(' ', 20) + new string(' ', 4) + new string(' ', 20));
            //接收POS返回报文 二进制?
            StringBuilder sbResponse = new StringBuilder(32);
            Km_Log.WriteLog("UnionPay", "UnionPay_Signin_tydz传入参数:" + sbRequest, null);
            try
            {
                Km_UnionPaytydz.tymispos(sbResponse, sbRequest);
                Km_Log.WriteLog("UnionPay", "UnionPay_Signin_tydz传出参数:" + sbResponse, null);
                if (sbResponse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到交易失败：" + sbResponse.ToString().Substring(2, 30);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "签到交易成功！";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
        }
        #endregion 
    }
}
