/*
 * Drives a card payment terminal through the native bankall entry point in c:\gmc\posinf.dll, one
 * method per operation: balance query, sale, void, refund, reprint, settlement and sign-in. Each
 * method stores the caller's parameter object in _auo_param, checks that the folder and DLL exist,
 * and may show dialogs to collect original-transaction data or choose between card and QR
 * (WeChat/Alipay) payment. It then builds a fixed-width, space-padded request string and calls
 * bankall. It resets the working directory and logs both strings. Finally it parses fixed offsets
 * of the reply back into the same parameter object. Results reach the caller only through that
 * object's fields and the 1 / -1 return value.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override returns 1 on success and -1 on failure or user cancel; in every -1 case the
    /// reason text is left in msg of the passed parameter object.
    /// </summary>
    public class Km_UnionPayys : Km_UnionPayClass 
    {
        /// <summary>
        /// Static descriptor string; the part after the asterisk matches this class name.
        /// </summary>
        public static string UnionType = "YS:银联商务TComPos_v1.3*Km_UnionPayys";
        /// <summary>
        /// Holds the parameter object of the operation in progress; every public method reassigns
        /// it first, and all results (msg, CardNo, SaleMoney, PrintFile) are written into it, so
        /// the caller sees them on its own reference.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Bound to an absolute path, so the DLL is looked up in c:\gmc regardless of the working
        /// directory; inputData carries the request and outputData is the buffer the DLL writes the
        /// reply into.
        /// </summary>
        [DllImport(@"C:\gmc\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int bankall(StringBuilder inputData, StringBuilder outputData);

        //查询余额
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            int rtn;
            // Same folder as the DllImport path; the two checks below turn a missing install into
            // a message instead of an exception at the first bankall call.
            string proPath = @"c:\gmc";
            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }
            // Fixed-width request: CashNo padded to 8, OperNo padded to 8, a 3-character code plus
            // a 12-digit amount (here zero), then 8-, 15- and 6-space fields, "000" and 125
            // spaces, 188 characters in all. CashNo or OperNo longer than 8 makes the pad count
            // negative and the string constructor throws here, outside the try, so the exception
            // reaches the caller.
            StringBuilder strIn = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "003000000000000" + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125));
            // Reply buffer of capacity 500; the parsing below reads up to offset 84, so shorter
            // replies make Substring throw into the catch.
            StringBuilder strOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Balance 传入参数:" + strIn.ToString());

                // rtn is only written to the log on success; success or failure is decided from
                // the reply text, not from this value.
                rtn = bankall(strIn, strOut);
     
                // Puts the process working directory back to the application folder right after
                // the native call, so later relative paths resolve there whatever directory the
                // call left current. It is skipped if bankall throws.
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Balance 传出参数:" + strOut.ToString());

                // A reply is successful only when its first two characters are "00"; anything else
                // is treated as a failure.
                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    // Characters 44–83 of the reply are used as the failure text shown to the
                    // user.
                    Km_Log.WriteLog("UnionPay", "查余失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "查余失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    // Characters 6–25 of the reply are taken as the card number.
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);
                    // Characters 32–43 hold the amount in cents, e.g. "000000012345" becomes
                    // 123.45; a non-numeric field throws into the catch.
                    _auo_param.SaleMoney = Convert.ToDouble(strOut.ToString().Substring(32, 12)) / 100;
                    Km_Log.WriteLog("UnionPay", "查余成功!---[" + rtn.ToString() + "]");
                    _auo_param.msg = "查询余额完成!";
                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Balance 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联撤消功能
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            int rtn;
            string CashOperMoney, OrgSerialNo;
            string proPath = @"c:\gmc";
            string strCatBody;
            string WQAOrgRefNum = "";

            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }

            // RetType is set only while the dialog is open so the form can show which operation it
            // serves, then cleared again.
            string strRetType = "撤消交易";
            _auo_param.RetType = strRetType;
            // The second argument is the prompt spec for the form; an empty Returns after closing
            // means the user cancelled.
            Km_UnionRetMemoBankForm_new frm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            frm2.ShowDialog();
            _auo_param.RetType = "";

            if (frm2.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return (-1);
            }
            //输入消费金额
            Km_UnionMoneyForm frm = new Km_UnionMoneyForm(this);
            frm.ShowDialog();
            CashOperMoney = this.is_money;
            if (CashOperMoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return (-1);
            }
            else
            {
                // Overwrites the caller's SaleMoney with the amount typed for the void.
                _auo_param.SaleMoney = Convert.ToDouble(CashOperMoney);
            }
   
            //选择交易方式
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm3 = new Km_UnionPayway(_auo_param);
                frm3.ShowDialog();
                // Only this exact label selects the QR path; any other result, including a closed
                // dialog, keeps the card path.
                if(frm3.Returns== "微信支付宝(F2)")
                {
                    // An empty reference from this form cancels the whole void.
                    Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("W1");
                    frm4.ShowDialog();
                    WQAOrgRefNum = frm4.Returns;
                    if (WQAOrgRefNum == "")
                    {
                        _auo_param.msg = "取消微信支付宝撤销操作!";
                        return (-1);
                    }
                }
            }
        
            // Converts yuan to cents; Convert.ToInt32 rounds to nearest, so 12.34 (stored as
            // 1233.999…) becomes 1234 and "000000001234".
            int money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            CashOperMoney = money.ToString("000000000000");
            // The original serial goes into the 6-character field; a value longer than 6 makes the
            // pad count negative and throws outside the try.
            OrgSerialNo = frm2.OrgSerialNo;

            // QR variant uses code "013" and splits the 125-character tail into 15 spaces, the
            // reference padded to 50 and 60 spaces, so the total length stays 188; a reference
            // over 50 characters throws.
            if (WQAOrgRefNum != "")
            {
                strCatBody = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                        + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                        + "013" + CashOperMoney
                        + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length) + "000" 
                        + new string(' ', 15) + WQAOrgRefNum + new string(' ', 50 - WQAOrgRefNum.Length)
                        + new string(' ', 60);
            }
            else
            {
                // Card variant uses code "001" with the entered amount and the original serial,
                // tail left as 125 spaces.
                strCatBody = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                        + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                        + "001" + CashOperMoney
                        + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length) + "000" + new string(' ', 125);
            }

            StringBuilder strIn = new StringBuilder(strCatBody);
            StringBuilder strOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Recall 传入参数:" + strIn.ToString());

                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Recall 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "撤销交易失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!---[" + rtn.ToString() + "]");
                    // Card number is read from the same offsets as in every other operation.
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);

                    // The receipt file is only offered for the card path; QR voids never set
                    // PrintFile.
                    if (WQAOrgRefNum == "")
                    {
                        //打印二维码
                        string strFile = proPath + "\\receipt.txt";
                        // PrintFile is only assigned when the file exists and is never cleared, so
                        // a value left from an earlier call stays in place.
                        if (File.Exists(strFile))
                        {
                            _auo_param.PrintFile = strFile;
                        }
                    }

                    _auo_param.msg = "撤销交易完成!";
                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Recall 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            int rtn;
            string strFile;
            string proPath = @"c:\gmc";

            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }

            string strRetType = "重打印";
            _auo_param.RetType = strRetType;
            // Same form as the void, but asks for the original voucher number.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            frm.ShowDialog();
            _auo_param.RetType = "";

            // OrgSerialNo is read before the cancel check; on cancel it is simply unused.
            string OrgSerialNo = frm.OrgSerialNo;
       
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return (-1);
            }
            // Code "004" with a zero amount and the original voucher number in the 6-character
            // field; a voucher number longer than 6 throws before the try.
            string str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                   + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                    + "004000000000000" + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length) + "000" + new string(' ', 125);
            StringBuilder strIn = new StringBuilder(str);
            StringBuilder strOut = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Reprint 传入参数:" + strIn.ToString());

                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Reprint 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "重打印失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    _auo_param.msg = "重打结算单成功!";
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);
                    Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + rtn.ToString() + "]");
                    //打印二维码
                    strFile = proPath + "\\receipt.txt";
                    if (File.Exists(strFile))
                    {
                        _auo_param.PrintFile = strFile;
                    }

                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Reprint 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int rtn;
            string proPath = @"c:\gmc";
            string WQASaleMoney, WQAOrgRefNum = "";
            string strOp = "";
            string strOrgRefNum = "";
            string ToDate = "";
            string str;
            string strFile;

            _auo_param = auo_param;

            // The user first picks the kind of return; closing the picker cancels before any DLL
            // checks.
            Km_UnionRetTypeSelect frm1 = new Km_UnionRetTypeSelect();
            frm1.ShowDialog();
            if (frm1.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return (-1);
            }
            // A void choice is handed to UnionPay_Recall, which runs its own checks, dialogs and
            // request, and its result is returned unchanged.
            if (frm1.Returns == "撤消交易")
            {            
                return UnionPay_Recall(_auo_param);
            }

            // The install checks come after the type selection, so the void branch relies on
            // UnionPay_Recall's copy of them.
            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }

            // Unlike the void, the refund amount is not prompted for; it comes from the SaleMoney
            // the caller passed in.
            int money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            WQASaleMoney = money.ToString("000000000000");

            // strOp stays empty when MobilePay is below 2, which forces the card branch.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm3 = new Km_UnionPayway(_auo_param);
                frm3.ShowDialog();
                strOp = frm3.Returns;
            }
            // QR refund uses the "W1" form, and an empty reference cancels.
            if (strOp== "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("W1");
                frm4.ShowDialog();
                WQAOrgRefNum = frm4.Returns;
                if (WQAOrgRefNum == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return (-1);
                }
            }
            else
            {
                //需要显示订单信息  销售单
                string strRetType = "退货";
                _auo_param.RetType = strRetType;
                // The prompt spec asks for a 12-character reference number and an 8-character
                // original date.
                Km_UnionRetMemoBankForm_new frm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_8/");
                frm2.ShowDialog();
                _auo_param.RetType = "";

                // The form's OrgSerialNo is used as the reference number and its OrgAuthId as the
                // date; both are read before the cancel check.
                strOrgRefNum = frm2.OrgSerialNo;
                ToDate = frm2.OrgAuthId;


                // Cancel is detected after the values were copied, so nothing is sent when Returns
                // is empty.
                if (frm2.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return (-1);
                }
            }

            // QR refund uses code "014"; on this path ToDate and strOrgRefNum are still empty, so
            // the date and reference fields go out as spaces and only the QR reference in the tail
            // is filled.
            if (WQAOrgRefNum != "")
            {
                str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                   + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                   + "014" + WQASaleMoney + ToDate + new string(' ', 8 - ToDate.Length) + strOrgRefNum + new string(' ', 15 - strOrgRefNum.Length)
                    + new string(' ', 6) + "000" + new string(' ', 15)
                    + WQAOrgRefNum + new string(' ', 50 - WQAOrgRefNum.Length) + new string(' ', 60);
            }
            else
            {
                // Card refund uses code "002" with the date padded to 8 and the reference padded
                // to 15; values longer than those widths throw before the try.
                str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                    + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                    + "002" + WQASaleMoney + ToDate + new string(' ', 8 - ToDate.Length) + strOrgRefNum + new string(' ', 15 - strOrgRefNum.Length)
                    + new string(' ', 6) + "000" + new string(' ', 15)
                    + new string(' ', 125);

            }
            StringBuilder strIn = new StringBuilder(str);
            StringBuilder strOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Return 传入参数:" + strIn.ToString());

                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Return 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "退货失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + rtn.ToString() + "]");
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);

                    _auo_param.msg = "退货交易完成!";


                    // As in the void, only a card refund offers the receipt file for printing.
                    if (WQAOrgRefNum == "")
                    {
                        //打印二维码
                        strFile = proPath + "\\receipt.txt";
                        if (File.Exists(strFile))
                        {
                            _auo_param.PrintFile = strFile;
                        }
                    }
                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Return 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int rtn;
            string proPath = @"c:\gmc";
            string WQASaleMoney, WQAOrgRefNum = "";
            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }
            // Same MobilePay gate as in the void; a non-numeric value throws outside the try.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                if (frm.Returns == "微信支付宝(F2)")
                {
                    // A sale opens the QR form with "W" rather than the "W1" used for void and
                    // refund.
                    Km_UnionPaywayInfo frm1 = new Km_UnionPaywayInfo("W");
                    frm1.ShowDialog();
                    WQAOrgRefNum = frm1.Returns;
                    if (WQAOrgRefNum == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作!";
                        return (-1);
                    }
                }
            }
            string str;
            // Both branches compute the amount the same way; they differ only in the code ("012"
            // for QR, "000" for card) and in whether the QR reference fills the tail.
            if (WQAOrgRefNum != "")
            {
                // Reads SaleMoney through auo_param, which is the same object as _auo_param at
                // this point.
                int money = Convert.ToInt32(auo_param.SaleMoney * 100);
                WQASaleMoney = money.ToString("000000000000");
                str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                   + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                   + "012" + WQASaleMoney + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 15)
                   + WQAOrgRefNum + new string(' ', 50 - WQAOrgRefNum.Length)
                    + new string(' ', 60);
            }
            else
            {
                int money = Convert.ToInt32(auo_param.SaleMoney * 100);
                WQASaleMoney = money.ToString("000000000000");
                str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                    + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                    + "000" + WQASaleMoney + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
            }

            StringBuilder strIn = new StringBuilder(str);
            StringBuilder strOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Sale 传入参数:" + strIn.ToString());
                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Sale 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "消费失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + rtn.ToString() + "]");
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);

                    _auo_param.msg = "消费交易完成!";

                    if (WQAOrgRefNum == "")
                    {
                        //打印二维码
                        string strFile = proPath + "\\receipt.txt";
                        if (File.Exists(strFile))
                        {
                            _auo_param.PrintFile = strFile;
                        }
                    }

                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Sale 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            int rtn;
            string strFile;
            string proPath = @"c:\gmc";

            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }
            // Code "006" with a zero amount and no original-transaction fields.
            string str = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                    + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                    + "006000000000000" + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
            StringBuilder strIn = new StringBuilder(str);
            StringBuilder strOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Settle 传入参数:" + strIn.ToString());

                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Settle 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "结算失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!---[" + rtn.ToString() + "]");
                    _auo_param.CardNo = strOut.ToString().Substring(6, 20);
                    // On settlement the reply's amount field is written back into SaleMoney,
                    // replacing whatever the caller passed.
                    _auo_param.SaleMoney = Convert.ToDouble(strOut.ToString().Substring(32, 12)) / 100;
                    _auo_param.msg = "结算交易完成!";

                    //打印二维码
                    strFile = proPath + "\\receipt.txt";
                    if (File.Exists(strFile))
                    {
                        _auo_param.PrintFile = strFile;
                    }

                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Settle 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }

        //银联签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            int rtn;
            string proPath = @"c:\gmc";
            _auo_param = auo_param;

            if (!Directory.Exists(proPath))
            {
                _auo_param.msg = "请先在" + proPath + "目录下安装银联商务系统!";
                return (-1);
            }
            if (!File.Exists(proPath + "\\" + "posinf.dll"))
            {
                _auo_param.msg = proPath + "目录下未找到动态库文件posinf.dll!";
                return (-1);
            }
            // Unlike settlement, sign-in sends the caller's SaleMoney as the amount field,
            // converted to 12 digits of cents.
            int money = Convert.ToInt32(auo_param.SaleMoney * 100);
            string pszin = money.ToString("000000000000");
            // Built from auo_param directly; same 188-character layout with code "005".
            string str = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length)
               + auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length)
                + "005" + pszin + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
            StringBuilder strIn = new StringBuilder(str);
            StringBuilder strOut = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Signin 传入参数:" + strIn.ToString());

                rtn = bankall(strIn, strOut);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "ys.UnionPay_Signin 传出参数:" + strOut.ToString());

                if (strOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败!" + strOut.ToString().Substring(44, 40));
                    _auo_param.msg = "签到失败!" + strOut.ToString().Substring(44, 40);
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到成功!---[" + rtn.ToString() + "]");
                    // Sign-in sets only msg on success; CardNo, SaleMoney and PrintFile are left
                    // untouched.
                    _auo_param.msg = "签到成功!";
                    return (1);
                }
            }
            catch (Exception exc)
            {
                string errMsg = "UnionPay_Signin 返回数据：异常:" + exc.Message.ToString();
                Km_Log.WriteLog("UnionPay", errMsg);
                _auo_param.msg = "提示:" + errMsg;
                return (-1);
            }
        }
    }
}
