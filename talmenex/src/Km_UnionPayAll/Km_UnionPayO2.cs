/*
 * Runs payment operations through the native CreditTrans function of C:\bankpos\bankpos.dll:
 * balance query, void, reprint, refund, sale, query, settlement and sign-in. Each override first
 * stores the caller's parameter object and checks that the library file exists. It then builds one
 * fixed-width, space-padded request from the cashier number, operator number, a one-letter
 * transaction code, a 12-digit amount in cents and a command type, and calls CreditTrans with a
 * 512-character response buffer. Results go back only through that parameter object (msg, CardNo,
 * PrintFile) and a return value of 1 for success or -1 for failure. Void and refund first collect
 * original-transaction details through modal dialogs, and a refund can hand off to the void path.
 */
using System;

using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override returns 1 on success and -1 on failure. On failure a readable message is left
    /// in msg, and the same message is also written to the "UnionPay" log when the cause is a
    /// nonzero library result, a non-"00" response code or an exception.
    /// </summary>
    public class Km_UnionPayo2 : Km_UnionPayClass
    {

     

        /// <summary>
        /// Public static label whose text after the asterisk is this class's own name, so it can be
        /// read without creating an instance.
        /// </summary>
        public static string UnionType = "O2:BANKPOS银联接口*Km_UnionPayo2";

        /// <summary>
        /// Each public method overwrites this with its argument before doing anything else, so it
        /// always refers to the object passed to the most recent call. All output is written into
        /// that shared object rather than returned.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Binds to a fixed absolute path using ANSI marshaling and stdcall. The request and
        /// response buffers are both StringBuilders, so the native side writes its reply into the
        /// response buffer's capacity.
        /// </summary>
        [DllImport("C:\\bankpos\\bankpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreditTrans")]
        static extern int CreditTrans(StringBuilder request, StringBuilder response);
        /// <summary>
        /// Sends transaction code "I" with command type "001". Success here depends only on the
        /// native return value, because the response text is logged but never parsed.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";
            // Checking the same hard-coded path as the DllImport lets a missing library end with a
            // specific message and -1 instead of a load failure at the first call.
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            // Converts the amount to cents. Convert.ToInt32 rounds instead of truncating, so
            // 12.345 becomes 1234 or 1235 depending on midpoint rounding. Because this runs before
            // the try block, an amount above the int range throws to the caller.
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            // The twelve-zero format left-pads with zeros, for example 1234 cents becomes
            // "000000001234". A negative amount gains a leading minus sign and so becomes 13
            // characters wide.
            inTransAmount = (sale_money).ToString("000000000000");
            // Pads the cashier and operator numbers to 10 characters each. Precondition: both must
            // be non-null and at most 10 characters long, otherwise new string throws outside the
            // try block and the exception reaches the caller.
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            // The command type always occupies 6 characters, so "001" is sent as "001" followed by
            // three spaces.
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            // inTransAmount2 starts empty, so this field is always 30 spaces in every request this
            // class builds.
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            // Layout is 10 cashier + 10 operator + 1 code + 12 amount + 6 command + 50 spaces + 30
            // spaces + 40 spaces, 159 characters in total. The position of each field depends on
            // the widths of the fields before it.
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "I" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            // The 512 capacity sets the size of the buffer handed to native code for its reply.
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Balance 传入参数:" + request.ToString());
                // Logging the raw request and response around the call gives the only record of
                // the exchange. Exceptions thrown by the call, including a failure to load the
                // library, are caught below and turned into -1.
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Balance 传出参数:" + response.ToString());

                // A zero native result is mapped to this class's success value of 1. Any other
                // value is reported verbatim in msg and the log.
                if (ret == 0)//DLL返回的是执行状态
                {
                    _auo_param.msg = "查询余额成功!";
                    
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception inside the try, including marshaling or load errors, becomes a
                // "提示:"-prefixed message in msg and a return of -1.
                string word = "UnionPay_Balance 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }


        /// <summary>
        /// Void flow. It asks the operator for the original slip number in a dialog, then sends
        /// code "D" with that number placed in the request. The response code and card number are
        /// read from the reply.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";

            // RetType holds the "撤消交易" label only while the dialog is open and is reset to empty
            // once it closes. The dialog receives the same parameter object, so it can read this
            // label.
            _auo_param.RetType = "撤消交易";

            string org_support;

            int ret;
            // The field spec "原票据号_6/" is handed to the dialog, which is modal: execution waits
            // here until the operator closes it.
            Km_UnionRetMemoBankForm_new trade_rm = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            trade_rm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled. The method stops with -1 before any
            // native call is made.
            if (trade_rm.Returns == "")
            {
                _auo_param.msg = "取消银联撤销操作";
                return -1;
            }
            org_support = trade_rm.OrgSerialNo;

            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            // org_support takes the place of the first characters of the 50-space block; with a
            // 6-character number, 44 spaces keep the total at 159. A longer or shorter entry
            // shifts every later field.
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "D" + inTransAmount + commandtype + org_support + new string(' ', 44) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {
                    // The first two response characters are the response code; anything other than
                    // "00" is a rejection. If the reply is shorter than 2 characters, Substring
                    // throws and the catch block reports it as an exception.
                    if (response.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "撤销交易失败！响应码：" + response.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "撤销交易失败！响应码：" + response.ToString().Substring(0, 2));
                        ret = -1;
                        return ret;
                    }
                    // Characters 2 through 20 (19 characters) are copied into CardNo, so the reply
                    // must be at least 21 characters long. A shorter reply throws and is handled
                    // by the catch block.
                    _auo_param.CardNo = response.ToString().Substring(2, 19);
                    string  printname;
                    printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                    // PrintFile is assigned only when the receipt file exists. If it does not
                    // exist, any earlier value on the parameter object is left unchanged rather
                    // than cleared.
                    if (System.IO.File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sends code "P". Like balance, success is decided by the native return value alone. The
        /// receipt file path is attached when the file is present.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "P" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {
 
                     string printname;
                     printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                     if (System.IO.File.Exists(printname))
                     {
                         _auo_param.PrintFile = printname;
                     }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Builds exactly the same "P" request as UnionPay_Reprint and handles the result the same
        /// way, so both methods produce identical native calls.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "P" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                // Log entries use the UnionPay_Reprint label, so calls from this method cannot be
                // told apart from UnionPay_Reprint in the log.
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {

                    string printname;
                    printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                    if (System.IO.File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Refund flow. A type-selection dialog runs first, and choosing "撤消交易" sends control to
        /// UnionPay_Recall with the same parameter object. Otherwise three original-transaction
        /// values are collected and code "R" is sent.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            int ret;
            // The selection dialog appears before the library check, so the operator can pick a
            // type even when the library is absent.
            Km_UnionRetTypeSelect rettype = new Km_UnionRetTypeSelect();
            rettype.ShowDialog();
            if (rettype.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (rettype.Returns == "撤消交易")
            {
                // The void path does its own library check and RetType handling, so nothing from
                // this method needs to be set up before the hand-off.
                return UnionPay_Recall(auo_param);
            }

            // Runs only on the refund path, after the void branch has already returned.
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";

            _auo_param.RetType = "退货";

            //原流水号，
            //原参考号后6位
            //原交易日期时间
            Km_UnionRetMemoBankForm_new trade_rm = new Km_UnionRetMemoBankForm_new(_auo_param, "原流水号_6/原参考号后6位_6/原交易日期时间_14/");
            // The spec string asks for three fields: a 6-character original serial number, the
            // last 6 characters of the reference number, and a 14-character original date-time.
            trade_rm.ShowDialog();
            _auo_param.RetType = "";
            if (trade_rm.Returns == "")
            {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }


            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            // The original values replace parts of the 50-space block: 12 spaces, then
            // OrgSerialNo, 6 spaces, OrgReferNo, OrgAuthId, and 6 spaces. With lengths 6, 6 and 14
            // this spans 50 characters and the total stays at 159.
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "R" + inTransAmount + commandtype + new string(' ', 12) + trade_rm.OrgSerialNo + new string(' ', 6) + trade_rm.OrgReferNo + trade_rm.OrgAuthId + new string(' ', 6) + inTransAmount2 + new string(' ', 40));
            
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {
                    // The reply is checked the same way as in the void path: code "00" is
                    // required, and the card number comes from characters 2 to 20.
                    if (response.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "退货交易失败！响应码：" + response.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "退货交易失败！响应码：" + response.ToString().Substring(0, 2));
                        ret = -1;
                        return ret;
                    }
                    _auo_param.CardNo = response.ToString().Substring(2, 19);
                    string printname;
                    printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                    if (System.IO.File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sale flow. It sends code "C", and the command type can change from "001" according to
        /// the pay-way dialog. Response code and card number handling match the void and refund
        /// paths.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";
            string auoFlag = "";
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            // MobilePay must be an integer string, otherwise int.Parse throws before the try
            // block. At 2 or above the pay-way dialog is shown; below that, auoFlag stays empty.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway payway_ui = new Km_UnionPayway(_auo_param);
                payway_ui.ShowDialog();
                auoFlag = payway_ui.Returns;
            }
            // Only these two exact labels change the command type: "微信支付宝(F2)" gives "005" and
            // "银联二维码(F3)" gives "007". Any other result, including a cancelled dialog, keeps
            // "001".
            if (auoFlag == "微信支付宝(F2)")
            {
                commandtype = "005";
            }
            else if (auoFlag == "银联二维码(F3)")
            {
                commandtype = "007";
            }
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "C" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {
                    if (response.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "消费交易失败！响应码：" + response.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "消费交易失败！响应码：" + response.ToString().Substring(0, 2));
                        ret = -1;
                        return ret;
                    }
                    _auo_param.CardNo = response.ToString().Substring(2, 19);
                    string printname;
                    printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                    if (System.IO.File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sends code "0" (the digit zero) with the amount field filled. As with balance, the reply
        /// is logged but not parsed.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            // The transaction code here is the digit zero, not the letter O.
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "0" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传出参数:" + response.ToString());
                if (ret == 0)//DLL返回的是执行状态
                {
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sends code "S". It succeeds on a zero native result and attaches the receipt file path
        /// when the file exists.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "S" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传出参数:" + response.ToString());

                // The reply contents are ignored for settlement. Only the native return value and
                // the presence of the receipt file affect the result.
                if (ret == 0)//DLL返回的是执行状态
                {

                     string printname;
                     printname = "C:\\bankpos\\bankpos_data\\REPRINT.txt";
                     if (System.IO.File.Exists(printname))
                     {
                         _auo_param.PrintFile = printname;
                     }
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sends code "N" with the same fixed layout, including the amount taken from SaleMoney.
        /// SaleMoney must therefore still hold a value that converts to int.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string commandtype;
            string inTransAmount;//IC卡转入金额,传00IC卡转出交易
            string inTransAmount2 = "";

            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }
            commandtype = "001";
            int ret;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);

            inTransAmount = (sale_money).ToString("000000000000");
            string inIcCash = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            string inIcOper = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            commandtype = commandtype + new string(' ', 6 - commandtype.Length);
            inTransAmount2 = inTransAmount2 + new string(' ', 30 - inTransAmount2.Length);
            StringBuilder request = new StringBuilder(inIcCash + inIcOper + "N" + inTransAmount + commandtype + new string(' ', 50) + inTransAmount2 + new string(' ', 40));
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传入参数:" + request.ToString());
                ret = CreditTrans(request, response);
                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传出参数:" + response.ToString());
                // Only the native return value is checked here. No response code is parsed and
                // nothing other than msg is written back.
                if (ret == 0)//DLL返回的是执行状态
                {
                    ret = 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + ret.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + ret.ToString());
                    ret = -1;
                }
            }
            catch (System.Exception ex)
            {
                string word = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", word);
                _auo_param.msg = "提示:" + word;
                ret = -1;
            }
            return ret;
        }

    }
}
