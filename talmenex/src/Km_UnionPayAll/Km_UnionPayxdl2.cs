/*
 * Drives a terminal through PortComm.dll's POSP_Chang, passing an empty first string and a
 * fixed-width command whose first two characters select the operation: "01"/"02" sale, "04"
 * recall, "05" return, "08" sign-in, "09" settlement. Each method stores the caller's
 * Km_UnionPayParm in _auo_param and logs command and reply. Two reply characters at offset 4 equal
 * to "00" mean success, and then 20 characters from offset 41 go into CardNo. On failure, 30
 * characters from offset 159 are logged. Return can hand the same parameter object to the recall
 * method. With full-width variable fields every command is 355 characters.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{   
    public class Km_UnionPayxdl2:Km_UnionPayClass
    {
        public static string UnionType = "XDL2:新大陆MisPosV3.6*Km_UnionPayxdl2";
        /// <summary>
        /// Parameter object of the current call; every method assigns it on entry.
        /// </summary>
        Km_UnionPayParm _auo_param;

         /// <summary>
         /// The methods here always pass an empty pszCmd and put the command in pszInData; the
         /// caller-sized 500-character builder receives the reply. The int result is only logged.
         /// </summary>
         [DllImport("PortComm.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
         private static extern int POSP_Chang(string pszCmd, string pszInData, StringBuilder pszOutData);

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string sCmd, sSaleMoney, sLoginFlag, sTraceNo, sDateTime;
            StringBuilder sOut = new StringBuilder(500);
            _auo_param = auo_param;
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new (_auo_param,"原交易凭证_6/");
            ret.ShowDialog();
            _auo_param.RetType = "";
            if (ret.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The trace number is inserted as typed, without padding, so a value shorter than six
            // characters shortens the command.
            sTraceNo = ret.OrgSerialNo;//6位流水
            // Amount in hundredths, rounded by Convert.ToInt32 to the nearest integer (midpoints
            // to even) and zero-padded to 12 digits. For 99.99 the product is 9998.99… and rounds
            // to 9999, giving "000000009999".
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sSaleMoney = i_money.ToString("000000000000");
            // yyMMddHHmmss always yields 12 digits, which fills the 12-character date-time slot.
            sDateTime = DateTime.Now.ToString("yyMMddHHmmss");
            sLoginFlag = "";
            // Recall layout: 2 + 12 + 12 + 6 + 323 = 355 characters with a six-character trace
            // number.
            sCmd = "04" + sSaleMoney + sDateTime + sTraceNo + new string(' ', 323);
            try
            {
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Recall 传入参数：" + sCmd, null);
                long rt = POSP_Chang(sLoginFlag, sCmd, sOut);
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Recall 返回值：" + sOut, null);
                // A reply shorter than 6 characters makes Substring throw, and the catch reports
                // it. The failure branch also needs at least 189 characters and the success branch
                // at least 61; otherwise the catch replaces the normal message with the exception
                // text.
                if (sOut.ToString().Substring(4, 2) != "00")//返回异常
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败,描述" + sOut.ToString().Substring(159, 30) + "!---[" + rt.ToString() + "]", null);
                    _auo_param.msg = "撤销失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!---[" + rt.ToString() + "]", null);
                    _auo_param.CardNo = sOut.ToString().Substring(41, 20);
                    _auo_param.msg = "撤销成功";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string sCmd, sSaleMoney, sDateTime, sTraceNo, sAuthID, sLoginFlag;
            StringBuilder sOut = new StringBuilder(500);
            _auo_param = auo_param;
            Km_UnionRetTypeSelect so = new Km_UnionRetTypeSelect();
            so.ShowDialog();
            // An empty Returns means the choice dialog was cancelled. "撤消交易" reroutes to
            // UnionPay_Recall, which shows its own form and sets msg itself. Every other choice is
            // treated as a return.
            if (so.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (so.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            else
            {
                _auo_param.RetType = "退货";
                // The form limits the reference or order number to 30 characters and the date to
                // 8. The number is padded to 30; the date is inserted unpadded, so a shorter date shortens the command.
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号或订单号_30/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                if (ret.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                // PadRight(30) left-aligns the reference by appending spaces and never truncates;
                // the form limit keeps it within 30.
                sTraceNo = ret.OrgSerialNo.PadRight(30);
                sAuthID = ret.OrgAuthId;
                DateTime dt = DateTime.Now;
                sDateTime = dt.ToString("yyMMddHHmmss");
                int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                sSaleMoney = i_money.ToString("000000000000");
                // Return layout: 2 + 12 + 12 + a blank 6-character trace slot + 30 + an
                // 8-character date + 285 = 355 characters.
                sCmd = "05" + sSaleMoney + sDateTime + new string(' ', 6) + sTraceNo + sAuthID + new string(' ', 285);
                sLoginFlag = "";
                try
                {
                    Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Return 传入参数：" + sCmd, null);
                    long rt = POSP_Chang(sLoginFlag, sCmd, sOut);
                    Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Return 返回值：" + sOut, null);
                    if (sOut.ToString().Substring(4, 2) != "00")//返回异常
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败,描述" + sOut.ToString().Substring(159, 30) + "!---[" + rt.ToString() + "]", null);
                        _auo_param.msg = "退货失败!";
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货成功!---[" + rt.ToString() + "]", null);
                        _auo_param.CardNo = sOut.ToString().Substring(41, 20);
                        _auo_param.msg = "退货成功!";
                        return 1;
                    }
                }
                catch (Exception ex)
                {
                    string str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", str, null);
                    _auo_param.msg = "提示:" + str;
                    return -1;
                }
            }
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string sCmd, sSaleMoney, sDateTime, sWeiXinOrderCode = "", sLoginFlag, sTYPE = "";
            StringBuilder sOut = new StringBuilder(500);
            _auo_param = auo_param;
            // Only the sale path checks for PortComm.dll. The other methods go straight to the
            // native call, where a missing library raises an exception that their catch blocks
            // report.
            if (!File.Exists("PortComm.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            string select = "";
            // MobilePay is compared as text here, so only exactly "2" opens the channel dialog.
            if (_auo_param.MobilePay == "2") //收到微信支付宝消费
            {
                Km_UnionPayway myway = new Km_UnionPayway(_auo_param);
                myway.ShowDialog();
                select =  myway.Returns;
            }
                // Only the combined mobile option asks for an order code and sets type "02". Every
                // other result, including a cancelled channel dialog, sends a card sale with "01".
                if (select == "微信支付宝(F2)")
                {
                    Km_UnionPaywayInfo unionPaywayInfowx = new Km_UnionPaywayInfo("W");
                    unionPaywayInfowx.ShowDialog();
                    sWeiXinOrderCode = unionPaywayInfowx.Returns;
                    if (sWeiXinOrderCode == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                    sTYPE = "02";
                }
                else
                {
                    sTYPE = "01";
                }//正常信用卡消费
           DateTime dt = DateTime.Now;
            sDateTime = dt.ToString("yyMMddHHmmss");
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sSaleMoney = i_money.ToString("000000000000");
            // Sale layout: 2 + 12 + 12 + 44 blanks, the order code padded to 30, then 255 blanks,
            // 355 in all. An order code longer than 30 characters makes the padding count
            // negative, so new string throws ArgumentOutOfRangeException before the try block.
            sCmd = sTYPE + sSaleMoney + sDateTime + new string(' ', 44) + sWeiXinOrderCode + new string(' ', 30 - sWeiXinOrderCode.Length) + new string(' ', 255);
            sLoginFlag = "";
            try
            {
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Sale 传入参数：" + sCmd, null);
                long rt = POSP_Chang(sLoginFlag, sCmd, sOut);
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Sale 返回值：" + sOut, null);
                if (sOut.ToString().Substring(4, 2) != "00")//返回异常
                {
                    Km_Log.WriteLog("UnionPay", "消费失败,描述" + sOut.ToString().Substring(159, 30) + "!---[" + rt.ToString() + "]", null);
                    _auo_param.msg = "消费失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + rt.ToString() + "]", null);
                    _auo_param.CardNo = sOut.ToString().Substring(41, 20);
                    _auo_param.msg = "消费成功";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string sCmd, sDateTime, sLoginFlag;
            StringBuilder sOut = new StringBuilder(500);
            _auo_param = auo_param;
            // Sign-in sends a zero date-time instead of the current time: 2 + 12 + 341 = 355
            // characters.
            sDateTime = "000000000000";
            sCmd = "08" + sDateTime + new string(' ', 341);
            sLoginFlag = "";
            try
            {
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Signin 传入参数：" + sCmd, null);
                long rt= POSP_Chang(sLoginFlag, sCmd, sOut);
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Signin 返回值：" + sOut, null);
                if (sOut.ToString().Substring(4, 2) != "00")//返回异常
                {
                    Km_Log.WriteLog("UnionPay", "签到失败,描述" + sOut.ToString().Substring(159, 30) + "!---[" + rt.ToString() + "]", null);
                    _auo_param.msg = "签到失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到成功!---[" + rt.ToString() + "]", null);
                    // CardNo is filled from the reply after every successful operation, including
                    // sign-in and settlement.
                    _auo_param.CardNo = sOut.ToString().Substring(41, 20);
                    _auo_param.msg = "签到成功";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }  
        }
        
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string sCmd, sDateTime, sLoginFlag;
            StringBuilder sOut = new StringBuilder(500);
            _auo_param = auo_param;
            sDateTime = "000000000000";
            // Settlement differs from sign-in only in its function code, "09".
            sCmd = "09" + sDateTime + new string(' ', 341);
            sLoginFlag = "";
            try
            {
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Settle 传入参数：" + sCmd, null);
                long rt = POSP_Chang(sLoginFlag, sCmd, sOut);
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Settle 返回值：" + sOut, null);
                if (sOut.ToString().Substring(4, 2) != "00")//返回异常
                {
                    Km_Log.WriteLog("UnionPay", "结算失败,描述" + sOut.ToString().Substring(159, 30) + "!---[" + rt.ToString() + "]", null);
                    _auo_param.msg = "结算失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!---[" + rt.ToString() + "]", null);
                    _auo_param.CardNo = sOut.ToString().Substring(41, 20);
                    _auo_param.msg = "结算成功";
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }



    }
}
