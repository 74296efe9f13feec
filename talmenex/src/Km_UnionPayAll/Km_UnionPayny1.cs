/*
 * Drives a native card-terminal library through its single export, CardTrans, for a balance query,
 * a void, a refund, a sale, a reprint, a settlement and an order query. Each override stores its
 * parameter object in _auo_param and checks that sldll.dll is in the working directory. It then
 * builds a request from CashNo, OperNo, FlowNo, SaleMoney and the current time, and passes it to
 * CardTrans with a reply buffer of capacity 500. Card requests are fixed-width records whose reply
 * begins with a six-character code, while wallet requests are short XML documents read back
 * through XMLDeserialize. Each override returns 1 or -1 with text in msg, and every success except
 * the balance query also needs bank\receipt.txt, whose path is placed in PrintFile.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Card-terminal adapter over Km_UnionPayClass. Apart from _auo_param, which every override
    /// reassigns before use, nothing here carries state from one call to the next: each request is
    /// rebuilt from the parameter object and the clock.
    /// </summary>
    public class Km_UnionPayny1:Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the most recent call. The overrides read CashNo, OperNo, FlowNo,
        /// SaleMoney and MobilePay from it and write their outcome back through msg, PrintFile and
        /// RetType.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Descriptor text whose part after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "NY1:农信银款机接口*Km_UnionPayny1";

        /// <param name="instr">输入串</param>
        /// <param name="outstr">输出串的头 ，用来存放联机命令的返回数据，需要调用者给予足够大的空间</param>
        /// <returns>0：表示函数执行成功，其它：执行失败！用户可根据此值构建相应的错误信息</returns>
   
        [System.Runtime.InteropServices.DllImport("sldll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int CardTrans(System.Text.StringBuilder instr, System.Text.StringBuilder outstr);

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Holds CardTrans's integer result only so it can be logged. Success or failure is
            // decided from the reply text.
            int iret = 0;
            string instr = "";
            string sCashNo = "";
            string sFlowNo = "";
            string sReqSn = "";
            _auo_param = auo_param;
            // The relative name resolves against the current working directory, so the library
            // must be there even though DllImport's loader search could find it elsewhere. Without
            // it the method returns -1 before any request is built.
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // Start of the request serial: the cash register number followed by a 14-digit local
            // timestamp. For example, CashNo "01" gives 16 characters.
            sCashNo = _auo_param.CashNo+DateTime.Now.ToString("yyyyMMddHHmmss");
            // Keeps the last six characters of FlowNo after left-padding with zeros. "123" becomes
            // "000000123" and then "000123", while "1234567" becomes "234567".
            sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Fixes the serial at 76 characters. With CashNo "01", 2 + 14 + 6 = 22 characters are
            // followed by 54 spaces. A CashNo longer than 56 characters pushes the flow digits
            // past 76, and they are cut off.
            sReqSn = (sCashNo + sFlowNo + new string(' ', 76)).Substring(0, 76);
            // Balance record, type code 03, with an all-zero 12-digit amount. The fields that
            // carry values in other records are left blank here, giving 2 + 12 + 6 + 10 + 10 = 40
            // characters so far.
            instr = "03" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            // Adds 29 blanks, which puts the detail flag H at offset 69. The 76-character serial
            // follows at offsets 70 to 145, then 141 blanks, for 287 characters.
            instr = instr + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sReqSn + new string(' ', 37) + new string(' ', 104);
            // Adds seven blank fields totalling 91 characters, reaching 378.
            instr = instr + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            // The final 24 blanks bring the record to 402 characters, the same length and offsets
            // used by the sale, refund, reprint and settlement records.
            instr = instr + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder InStr = new StringBuilder(instr);
            // Capacity 500 is the space handed to the native side for its reply.
            StringBuilder OutStr = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Balance传入参数：" + InStr, null);
                iret = CardTrans(InStr, OutStr);
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Balance传出参数：" + iret + "**" + OutStr, null);
                // Only the first six reply characters being 000000 count as success. An empty
                // reply goes to the else branch, where Substring(0, 6) throws and the catch
                // returns -1. A non-empty reply shorter than six characters throws inside this
                // condition instead, with the same result.
                if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查余成功!";
                    Km_Log.WriteLog("UnionPay", "查余成功！", null);
                    return 1;
                }
                else
                {
                    // Takes at most 40 characters of description after the code. A 30-character
                    // reply gives Substring(6, 24), and a 100-character reply gives Substring(6,
                    // 40).
                    _auo_param.msg = "查询余额失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                    Km_Log.WriteLog("UnionPay", "查询余额失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                    return -1;
                }
            }
            catch (System.Exception exce)
            {
                // Exceptions from the native call or from slicing the reply end here. The
                // exception text goes into both the log and msg, and the method returns -1.
                string strErrMessage = "UnionPay_Balance 返回数据：异常:" + exce.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMessage, null);
                _auo_param.msg = "提示:" + strErrMessage;
                return -1;
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Overwritten by CardTrans and then by the outcome, so the method's result is always 1
            // or -1.
            int iret = 0;
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // RetType holds this text only while the dialog runs and is cleared as soon as the
            // dialog closes, whatever the operator did.
            _auo_param.RetType = "撤消交易";
            
            // The form gets the parameter object and a field-spec string. After it closes, an
            // empty Returns is treated as a cancel, and otherwise OrgSerialNo supplies the
            // original serial.
            Km_UnionRetMemoBankForm_new frm10 = new Km_UnionRetMemoBankForm_new(_auo_param, "POS流水号_6");
            frm10.ShowDialog();
            _auo_param.RetType = "";
            if (frm10.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            else
            {
                string instr, sMoney, sCashNo, sOperNo;
                // Converts the amount to hundredths and zero-pads it to 12 digits, so "12.34"
                // becomes 1234 and then 000000001234. Convert.ToInt32 rounds rather than
                // truncates. A non-numeric value, or one above int.MaxValue hundredths, throws
                // here outside the try, and the exception reaches the caller.
                sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                // Same serial seed as in the balance query: CashNo followed by the 14-digit
                // timestamp.
                string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
                // Right-aligns CashNo in 10 characters, so "01" becomes eight spaces then 01. A
                // longer value keeps only its last 10 characters.
                sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
                // Right-aligns OperNo the same way, in 10 characters.
                sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
                string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                string sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);
                // Void record, type 02. The original serial from the dialog goes unpadded into the
                // six-character slot that the other records leave blank. The 402-character layout,
                // with the flag at offset 69, therefore holds only when OrgSerialNo is exactly six
                // characters; any other length shifts every later field.
                instr = "02" + sMoney + frm10.OrgSerialNo + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sReqSn + new string(' ', 37) + new string(' ', 104)
                             + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15)
                             + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
                StringBuilder InStr = new StringBuilder(instr);
                StringBuilder OutStr = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Recall 传入参数：" + InStr.ToString(), null);
                    iret = CardTrans(InStr, OutStr);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Recall 传出参数：" + iret + "**" + OutStr, null);
                    // Same six-character success test as the balance query, with the same outcome
                    // for empty or short replies.
                    if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                    {
                        // The receipt is looked for under the current directory after a success
                        // reply. If the file is missing, the result is still -1 and msg names the
                        // missing path, so PrintFile is set only after the existence check passes.
                        string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(sfilename))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                            _auo_param.msg = "打印文件" + sfilename + "不存在!";
                            iret = -1;
                            goto exitDtl;
                        }
                        _auo_param.PrintFile = sfilename;
                        _auo_param.msg = "撤销成功!";
                        iret = 1;
                        goto exitDtl;
                    }
                    else
                    {
                        // Failure text is built like the balance query's: the code plus up to 40
                        // characters of description.
                        _auo_param.msg = "撤消交易失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                        Km_Log.WriteLog("UnionPay", "撤消交易失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                        iret = -1;
                    }
                }
                catch (System.Exception exce)
                {
                    string strErrMessage = "UnionPay_Recall 返回数据：异常:" + exce.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strErrMessage, null);
                    _auo_param.msg = "提示:" + strErrMessage;
                    iret = -1;
                }
            // The label sits inside the else block, so only paths after a non-cancelled dialog
            // reach it. The earlier cancel and missing-library returns exit directly.
            exitDtl:
                return iret;
            }
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int iret;
            // Stored before the library check so that msg can report a missing library.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            #region 变量定义
            string instr, sMoney, sRecSerNo, sCashNo,sOperNo,sAuthId,sReqSn;
            // Refund-only fields. On the card path they stay empty and are padded to blanks below.
            string sVoidNo  = "";
            string srm = "";
            string smm = "";
            string sResv = "";
            string sStat = "";
            // Detail flag placed at offset 69 of the card refund record, the same value the other
            // card records use.
            string sDtlFlag = "H";
            #endregion

            #region 获取支付方式
            // int.Parse runs before any try, so a non-numeric MobilePay throws to the caller. A
            // value of 2 or more opens the payment-way dialog; otherwise sStat stays empty and the
            // card refund path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway way = new Km_UnionPayway(_auo_param);
                way.ShowDialog();
                sStat = way.Returns;
            }
            #endregion
            // Only this exact choice text selects the XML path. Any other Returns value, including
            // an empty one, falls through to the card refund.
            if (sStat == "微信支付宝(F2)")
            {
                // Info dialog in mode W1 supplies srm, which is sent as Track3. An empty value
                // cancels before anything is sent.
                Km_UnionPaywayInfo wechat = new Km_UnionPaywayInfo("W1");
                wechat.ShowDialog();
                srm = wechat.Returns;
                if (srm == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                // Amount, serial seed, flow number and 76-character serial are derived exactly as
                // in the other requests.
                sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
                string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);

                // Wallet refund request with TransId 73, carrying the 12-digit amount, the
                // 76-character serial as TranSerial and the dialog value. The reply is expected as
                // XML with RetCode and RetCodeDesc under Singlee.
                StringBuilder InStr1 = new StringBuilder("<?xml version=\"1.0\" encoding=\"GBK\" ?><Singlee><TransId>73</TransId><Tramt>" + sMoney + "</Tramt><CardType>V</CardType><TranSerial>" + sReqSn + "</TranSerial><Track3>" + srm + "</Track3></Singlee>");
                StringBuilder OutStr1 = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Return 传入参数：" + InStr1, null);
                    // CardTrans's integer result is logged only. The outcome is taken from
                    // RetCode.
                    iret = CardTrans(InStr1, OutStr1);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Return 传出参数：" + iret + "**" + OutStr1, null);
                    // XMLDeserialize throws on a reply that is not well-formed XML, including an
                    // empty one, and the catch below turns that into -1.
                    string sRetCode = XMLDeserialize(OutStr1.ToString(), "/Singlee/RetCode");
                    string sRetCodeDesc = XMLDeserialize(OutStr1.ToString(), "/Singlee/RetCodeDesc");
                    // RetCode 000000 is the only success. A missing element yields an empty
                    // string, which fails this test and produces a failure message with an empty
                    // code.
                    if (sRetCode != string.Empty && sRetCode == "000000")
                    {
                        // As in the card paths, a missing receipt file turns a success reply into
                        // -1.
                        string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(sfilename))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                            _auo_param.msg = "打印文件" + sfilename + "不存在!";
                            iret = -1;
                            goto exitDtl;
                        }
                        _auo_param.PrintFile = sfilename;
                        _auo_param.msg = "退货成功!";
                        Km_Log.WriteLog("UnionPay", "退货成功!", null);
                        iret = 1;
                        goto exitDtl;
                    }
                    else
                    {
                        // The XML branches use RetCodeDesc whole, without the 40-character cap
                        // applied to card replies.
                        _auo_param.msg = "退货失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc;
                        Km_Log.WriteLog("UnionPay", "退货失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc, null);
                        iret = -1;
                    }
                }
                catch (System.Exception exce)
                {
                    string strErrMessage = "UnionPay_Return 返回数据：异常:" + exce.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strErrMessage, null);
                    _auo_param.msg = "提示:" + strErrMessage;
                    iret = -1;
                }
            }
            else
            {
                // RetType holds "退货" only while the refund dialog is open and is cleared
                // afterwards.
                _auo_param.RetType = "退货";
                // Card refund dialog. A non-empty Returns lets the code read OrgSerialNo and
                // OrgAuthId from the form, and an empty one ends the call with -1.
                Km_UnionRetMemoBankForm_new frm10 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                frm10.ShowDialog();
                _auo_param.RetType = "";
                if (frm10.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                
                // Right-aligns the original serial in 15 characters and OrgAuthId in 8. For
                // example, a 12-character serial gets three leading spaces, and longer values keep
                // only their rightmost characters.
                sRecSerNo = (new string(' ', 15) + frm10.OrgSerialNo).Substring((new string(' ', 15) + frm10.OrgSerialNo).Length - 15, 15);
                sAuthId = (new string(' ', 8) + frm10.OrgAuthId).Substring((new string(' ', 8) + frm10.OrgAuthId).Length - 8, 8);
                sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
                sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
                // Same 12-digit conversion as elsewhere. It runs outside any try, so bad or
                // oversized amounts throw to the caller.
                sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
                string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);

                // These fields are always empty here, so after padding sVoidNo and smm are six
                // spaces each and sResv is fifteen.
                sVoidNo = "";
                smm = "";
                sResv = "";
                sVoidNo = (new string(' ', 6) + sVoidNo).Substring((new string(' ', 6) + sVoidNo).Length - 6, 6);
                sResv = (new string(' ', 15) + sResv).Substring((new string(' ', 15) + sResv).Length - 15, 15);
                smm =  (new string(' ', 6) + smm).Substring((new string(' ', 6) + smm).Length - 6, 6);
                // Refund record, type 09: amount, blank void field, cash and operator numbers, the
                // original serial at offset 40, six blanks, OrgAuthId at 61, and the flag at 69.
                // srm is always empty on this branch, so 104 - srm.Length is 104 and the record
                // totals 402 characters, like the others.
                instr = "09" + sMoney + sVoidNo + sCashNo + sOperNo + sRecSerNo + new string(' ', 6) + sAuthId + sDtlFlag + sReqSn + new string(' ', 37) + srm + 
                        new string(' ', 104 - srm.Length) + new string(' ', 2) + sResv +
                             new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15)
                             + smm + new string(' ', 6) + new string(' ', 12);
                StringBuilder InStr = new StringBuilder(instr);
                StringBuilder OutStr = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Return 传入参数：" + InStr, null);
                    iret = CardTrans(InStr, OutStr);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Return 传出参数：" + iret + "**" + OutStr, null);
                    // Six-character code test. Empty or very short replies throw while being
                    // sliced and end in the catch.
                    if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                    {
                        string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(sfilename))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                            _auo_param.msg = "打印文件" + sfilename + "不存在!";
                            iret = -1;
                            goto exitDtl;
                        }
                        auo_param.PrintFile = sfilename;
                        _auo_param.msg = "退货成功!";
                        Km_Log.WriteLog("UnionPay", "退货成功!", null);
                        iret = 1;
                        goto exitDtl;
                    }
                    else
                    {
                        // Same code-plus-40-character description as the other card replies.
                        _auo_param.msg = "退货失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                        Km_Log.WriteLog("UnionPay", "退货失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                        iret = -1;
                    }
                }
                catch (System.Exception exce)
                {
                    string strErrMessage = "UnionPay_Return 返回数据：异常:" + exce.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strErrMessage, null);
                    _auo_param.msg = "提示:" + strErrMessage;
                    iret = -1;
                }
            }
        // Shared exit for both refund branches. Every path that reaches it has assigned iret.
        exitDtl:
            return iret;
        }
        /// <summary>
        /// 交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int iret;
            #region 变量定义
            string instr;
            string sMoney;
            string sCashNo = "";
            string sOperNo="";
            // Set to H before the card head is built, and reset in the wallet branch.
            string sDtlFlag = "";
            string srm = "";
            string sStat = "";
            string sfilename = "";
            string sReqSn = "";
            #endregion

            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // Field preparation and the payment-way dialog share one try. A bad SaleMoney or
            // MobilePay therefore ends the sale with -1 and a message instead of an exception.
            try
            {
                // Right-aligns CashNo and OperNo in 10 characters each, keeping the last 10
                // characters of longer values.
                sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale参数处理cashno", null);
                sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale参数处理operno", null);
                // "12.34" becomes 000000001234. An amount too large for Int32 after multiplying by
                // 100 throws OverflowException, which this try catches.
                sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale参数处理money", null);
                string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
                string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                // Serial built as in every other request: CashNo, 14-digit timestamp and six-digit
                // flow number, fixed at 76 characters.
                sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);
                sDtlFlag = "H";
                // Head of the card sale record, 183 characters long: type 01, amount, six blanks,
                // cash and operator numbers, 29 blanks, the flag at offset 69, the serial, and 37
                // blanks. The card branch appends the rest.
                instr = "01" + sMoney + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + sDtlFlag + sReqSn + new string(' ', 37);
                // A MobilePay of 2 or more lets the operator pick the payment way. Below 2, sStat
                // stays empty and the card path runs.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_Log.WriteLog("UnionPay", "创建 Km_UnionPayway对象", null);
                    Km_UnionPayway way = new Km_UnionPayway(_auo_param);
                    way.ShowDialog();
                    sStat = way.Returns;
                }
                Km_Log.WriteLog("UnionPay", "选择方式：" + sStat, null);
                
            }
            catch (System.Exception exce)
            {
                string strErrMessage = "UnionPay_Sale 返回数据：异常:" + exce.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMessage, null);
                _auo_param.msg = "提示:" + strErrMessage;
                iret = -1;
                goto exitDtl;
            }
            // Only this exact choice text sends the sale as XML. Anything else, including a closed
            // dialog's empty Returns, goes to the card path.
            if (sStat == "微信支付宝(F2)")
            {
                try
                {
                    sDtlFlag = "U";
                    // Mode W here, whereas the refund and order-query paths open the info dialog
                    // with W1.
                    Km_UnionPaywayInfo wechat = new Km_UnionPaywayInfo("W");
                    wechat.ShowDialog();
                    srm = wechat.Returns;
                    // An empty dialog result ends the sale with -1 before CardTrans is called.
                    if (srm == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        iret = -1;
                        goto exitDtl;
                    }

                    // Wallet sale request with TransId 72. It has the same element layout as the
                    // refund's XML: amount, 76-character serial, and the dialog value as Track3.
                    StringBuilder InStr1 = new StringBuilder("<?xml version=\"1.0\" encoding=\"GBK\" ?><Singlee><TransId>72</TransId><Tramt>" + sMoney + "</Tramt><CardType>V</CardType><TranSerial>" + sReqSn + "</TranSerial><Track3>" + srm + "</Track3></Singlee>");
                    StringBuilder OutStr1 = new StringBuilder(500);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Sale 传入参数：" + InStr1, null);
                    iret = CardTrans(InStr1, OutStr1);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Sale 传出参数：" + iret + "**" + OutStr1, null);
                    // RetCode and RetCodeDesc are read separately. Each read reparses the whole
                    // reply and throws if it is not well-formed.
                    string sRetCode = XMLDeserialize(OutStr1.ToString(), "/Singlee/RetCode");
                    string sRetCodeDesc = XMLDeserialize(OutStr1.ToString(), "/Singlee/RetCodeDesc");
                    // Only RetCode 000000 counts as success. A missing element reads as empty and
                    // fails.
                    if (sRetCode != string.Empty && sRetCode == "000000")
                    {
                        sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        // A success reply without bank\receipt.txt still returns -1, and PrintFile
                        // stays unset.
                        if (!File.Exists(sfilename))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                            _auo_param.msg = "打印文件" + sfilename + "不存在!";
                            iret = -1;
                            goto exitDtl;
                        }
                        _auo_param.PrintFile = sfilename;
                        _auo_param.msg = "消费成功!";
                        Km_Log.WriteLog("UnionPay", "消费成功!", null);
                        iret = 1;
                        goto exitDtl;
                    }
                    else
                    {
                        _auo_param.msg = "消费失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc;
                        Km_Log.WriteLog("UnionPay", "消费失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc, null);
                        iret = -1;
                    }

                }
                catch (System.Exception exce)
                {
                    string strErrMessage = "UnionPay_Sale 返回数据：异常:" + exce.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strErrMessage, null);
                    _auo_param.msg = "提示:" + strErrMessage;
                    iret = -1;
                }
            }
            else
            {
                // Completes the card record from the 183-character head. srm is empty on this
                // path, so 104 blanks follow, then 91 and 24 more, for 402 in total.
                instr = instr + srm + new string(' ', 104 - srm.Length) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15)
                        + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
                StringBuilder InStr = new StringBuilder(instr);
                StringBuilder OutStr = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Sale 传入参数：" + InStr, null);
                    iret = CardTrans(InStr, OutStr);
                    Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Sale 传出参数：" + iret + "**" + OutStr, null);
                    // Success requires 000000 as the first six reply characters. A shorter reply
                    // throws while being sliced and is caught.
                    if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                    {
                        sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(sfilename))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                            _auo_param.msg = "打印文件" + sfilename + "不存在!";
                            iret = -1;
                            goto exitDtl;
                        }
                        _auo_param.PrintFile = sfilename;
                        _auo_param.msg = "消费成功!";
                        Km_Log.WriteLog("UnionPay", "消费成功!", null);
                        iret = 1;
                        goto exitDtl;
                    }
                    else
                    {
                        // The description is capped at 40 characters, as in the other card
                        // replies.
                        _auo_param.msg = "消费失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                        Km_Log.WriteLog("UnionPay", "消费失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                        iret = -1;
                    }

                }
                catch (System.Exception exce)
                {
                    string strErrMessage = "UnionPay_Sale 返回数据：异常:" + exce.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strErrMessage, null);
                    _auo_param.msg = "提示:" + strErrMessage;
                    iret = -1;
                }
            }
        // Every branch above, including the cancel inside the wallet path, sets iret before
        // jumping here.
        exitDtl:
            return iret;
        }
        /// <summary>
        /// 打印上一笔
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sMoney;
            // The amount is sent in the same 12-digit form for a reprint. This conversion is
            // outside the try, so a non-numeric or oversized SaleMoney throws to the caller.
            sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            string sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // Serial derived as elsewhere, so each reprint request carries a fresh timestamp.
            string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
            string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);
            int iret;
            string instr;
            // Reprint record, type 12. It has the 402-character layout of the balance record but
            // carries the real amount and the padded cash and operator numbers.
            instr = "12" + sMoney + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sReqSn + new string(' ', 37) + new string(' ', 104)
                        + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15)
                        + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder InStr = new StringBuilder(instr);
            StringBuilder OutStr = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Reprint 传入参数：" + InStr, null);
                iret = CardTrans(InStr, OutStr);
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Reprint 传出参数：" + iret + "**" + OutStr, null);
                // Same six-character success test. Empty or short replies are handled by the
                // catch.
                if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                {
                    // On success the receipt file must exist; its path is returned through
                    // PrintFile, or the result is -1.
                    string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(sfilename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                        _auo_param.msg = "打印文件" + sfilename + "不存在!";
                        iret = -1;
                        goto exitDtl;
                    }
                    _auo_param.PrintFile = sfilename;
                    _auo_param.msg = "重打印成功!";
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    iret = 1;
                    goto exitDtl;
                }
                else
                {
                    _auo_param.msg = "重打印失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                    Km_Log.WriteLog("UnionPay", "重打印失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                    iret = -1;
                }
            }
            catch (System.Exception exce)
            {
                string strErrMessage = "UnionPay_Reprint 返回数据：异常:" + exce.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMessage, null);
                _auo_param.msg = "提示:" + strErrMessage;
                iret = -1;
            }
        exitDtl:
            return iret;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sMoney;
            // Converts the amount as in the other card records, outside the try, so conversion
            // errors reach the caller.
            sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            string sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
            string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);
            int iret;
            string instr;
            // Settlement record, type 14. Its layout is identical to the reprint record, and only
            // the type code differs.
            instr = "14" + sMoney + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sReqSn + new string(' ', 37) + new string(' ', 104)
                        + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15)
                        + new string(' ', 6) + new      string(' ', 6) + new string(' ', 12);
            StringBuilder InStr = new StringBuilder(instr);
            StringBuilder OutStr = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Settle 传入参数：" + InStr, null);
                iret = CardTrans(InStr, OutStr);
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Settle 传出参数：" + iret + "**" + OutStr, null);
                // Success requires 000000 at the start of the reply. Shorter replies fall into the
                // catch.
                if (OutStr.ToString() != string.Empty && OutStr.ToString().Substring(0, 6) == "000000")
                {
                    // A success reply still returns -1 if bank\receipt.txt is missing.
                    string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(sfilename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                        _auo_param.msg = "打印文件" + sfilename + "不存在!";
                        iret = -1;
                        goto exitDtl;
                    }
                    _auo_param.PrintFile = sfilename;
                    _auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("UnionPay", "结算成功!", null);
                    iret = 1;
                    goto exitDtl;
                }
                else
                {
                    // Code plus up to 40 characters of description go into msg and the log.
                    _auo_param.msg = "结算失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6);
                    Km_Log.WriteLog("UnionPay", "结算失败!返回码：" + OutStr.ToString().Substring(0, 6) + "返回码描述：" + OutStr.ToString().Substring(6, (OutStr.ToString().Length - 6) >= 40 ? 40 : OutStr.ToString().Length - 6), null);
                    iret = -1;
                }
            }
            catch (System.Exception exce)
            {
                string strErrMessage = "UnionPay_Settle 返回数据：异常:" + exce.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMessage, null);
                _auo_param.msg = "提示:" + strErrMessage;
                iret = -1;
            }
        exitDtl:
            return iret;
        }
        /// <summary>
        /// Order query over the XML interface with TransId 74. Unlike the sale and refund, it
        /// refuses outright when MobilePay is below 2 instead of falling back to a card request.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param){
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string sMoney;
            // Converts the amount to 12 digits of hundredths, outside the try, so a bad value
            // throws to the caller.
            sMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            string sCashNo1 = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss");
            string sFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string sReqSn = (sCashNo1 + sFlowNo + new string(' ', 76)).Substring(0, 76);
            int iret;
            string srm = "";
            // int.Parse also runs outside the try here, so a non-numeric MobilePay throws. A value
            // below 2 returns -1 before any dialog opens.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            // The mode W1 dialog must yield a non-empty value, which is sent as Track3. An empty
            // value returns -1.
            Km_UnionPaywayInfo wechat = new Km_UnionPaywayInfo("W1");
            wechat.ShowDialog();
            srm = wechat.Returns;
            if (srm == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作";
                return -1;
            }
            // Query request with TransId 74, built from the same amount, serial and Track3
            // elements as the wallet sale and refund.
            StringBuilder InStr = new StringBuilder("<?xml version=\"1.0\" encoding=\"GBK\" ?><Singlee><TransId>74</TransId><Tramt>" + sMoney + "</Tramt><CardType>V</CardType><TranSerial>" + sReqSn + "</TranSerial><Track3>" + srm + "</Track3></Singlee>");
            StringBuilder OutStr = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Search_Sale 传入参数：" + InStr, null);
                iret = CardTrans(InStr, OutStr);
                Km_Log.WriteLog("UnionPay", "NY1.UnionPay_Search_Sale 传出参数：" + iret + "**" + OutStr, null);
                string sRetCode = XMLDeserialize(OutStr.ToString(), "/Singlee/RetCode");
                string sRetCodeDesc = XMLDeserialize(OutStr.ToString(), "/Singlee/RetCodeDesc");
                // RetCode 000000 is success. A missing or different code gives -1 with the code
                // and description in msg.
                if (sRetCode != string.Empty && sRetCode == "000000")
                {
                    // A successful query also needs the receipt file before PrintFile is set and 1
                    // is returned.
                    string sfilename = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(sfilename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + sfilename + "不存在!", null);
                        _auo_param.msg = "打印文件" + sfilename + "不存在!";
                        iret = -1;
                        goto exitDtl;
                    }
                    _auo_param.PrintFile = sfilename;
                    _auo_param.msg = "查询订单成功!";
                    Km_Log.WriteLog("UnionPay", "查询订单成功!", null);
                    iret = 1;
                    goto exitDtl;
                }
                else
                {
                    _auo_param.msg = "查询订单失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc;
                    Km_Log.WriteLog("UnionPay", "查询订单失败!返回码：" + sRetCode + "返回码描述：" + sRetCodeDesc, null);
                    iret = -1;
                }
            }
            catch (System.Exception exce)
            {
                string strErrMessage = "UnionPay_Sale 返回数据：异常:" + exce.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMessage, null);
                _auo_param.msg = "提示:" + strErrMessage;
                iret = -1;
            }
        // Reached from both the success and failure paths after CardTrans. The early returns above
        // leave directly.
        exitDtl:
            return iret;
        }

        #region XML解析:通过传入路径在XML文档中取值
        /// <summary>
        /// Returns the inner text at an XPath in an XML string, or an empty string when the text
        /// guard below finds no match.
        /// </summary>
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            string strChiefComplaint = "";
            //创建xml文档
            System.Xml.XmlDocument xmlDoc_ = new System.Xml.XmlDocument();
            // With a null XmlResolver, loading does not fetch any external DTD or entity the reply
            // refers to. LoadXml then throws XmlException on empty or malformed input, and every
            // caller catches that.
            xmlDoc_.XmlResolver = null;
            //加载xml字符串
            xmlDoc_.LoadXml(xml);
            //防止获取不到报错
            string strTemp = "";
            // UnionPay_Xsubs is given the path, '/' and 3. Its result is searched for as plain
            // text in the raw reply before any XPath lookup.
            strTemp = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            // The test is greater than 0, so a match at position 0 counts as absent. If the text
            // is found but the path selects no node, SelectSingleNode returns null and reading
            // InnerText throws; the callers' catch turns that into -1.
            if (xml.IndexOf(strTemp) > 0)
            {
                strChiefComplaint = xmlDoc_.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            // Returns an empty string when the guard finds no match, which the callers treat as a
            // failed or missing code.
            return strChiefComplaint;

        }
        #endregion
    }
}
