/*
 * Drives a card-payment terminal through one native export, Mis_Jhzf_Trade in TydMisJhzf.dll, for
 * the overrides named for balance query, void, reprint, return, sale, settlement and sign-in. Each
 * override follows the same path: it stores the caller's Km_UnionPayParm in _auo_param, checks
 * that the DLL file exists, and builds a fixed-width request of space-padded fields. It then calls
 * the export with a reply buffer of capacity 789 and judges the outcome only from a two-character
 * code at offset 194 of the reply. Results go back through the parameter object's msg, CardNo and
 * PrintFile, with 1 returned on success and -1 otherwise. Only the void path opens dialogs before
 * the call, and every method logs the raw request and reply through Km_Log.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;//dll动态链接库

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 类名：Km_UnionPaytyd2
    /// 功能：动态调用POS，实现银行交易的功能
    /// 版本：1.0
    /// </summary>
    public class Km_UnionPaytyd2 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor; the text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "TYD2:新国都农商行支付V1.0*Km_UnionPaytyd2";//类型

        /// <summary>
        /// Overwritten at the start of every override, so the most recent call's parameter object
        /// is what this field holds; two calls on one instance share it.
        /// </summary>
        private Km_UnionPayParm _auo_param;//用于异步线程

        /// <summary>
        /// POS设备交易函数
        /// </summary>
        /// <param name="inputData"></param>
        /// <param name="outputData"></param>
        /// <returns></returns>
        [DllImport(@"C:\TYD_MIS_POS\TydMisJhzf.dll", EntryPoint = "Mis_Jhzf_Trade", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern Int32 Mis_Jhzf_Trade(StringBuilder inputData, StringBuilder outputData);

        /// <summary>
        /// 查余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The caller's object is kept and mutated in place; msg, CardNo and PrintFile written
            // below are how results reach the caller.
            _auo_param = auo_param;
            // Holds the native return value, which is only written to the log; success is decided
            // by the reply's code field, not by this number.
            long j;

            // The DllImport above binds to the same absolute path, so this check turns a missing
            // library into a readable msg and -1 instead of a load exception at the call.
            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Left-justifies each id in 30 characters. An id longer than 30 makes the repeat count
            // negative and throws, and a null id throws too; both happen outside the try, so the
            // exception reaches the caller.
            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo2;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Amount in cents as 12 zero-padded digits, e.g. SaleMoney 12.34 gives 1234 and
            // "000000001234". A negative amount gains a leading minus and makes the field 13
            // characters wide, shifting every later field.
            jymoneyNo = intret.ToString("000000000000");
            // Unlike the other methods, this slot starts with a NewPayOrderNo(0) value and then
            // adds 30 blanks, so its width depends on that value.
            serPayNo2 = NewPayOrderNo(0) + new string(' ', 30);
            // Request layout: one leading code character, one blank, 12-digit amount, 30-character
            // OperNo, 30-character CashNo, the serial slot, then 466 blanks. The leading character
            // here is "1".
            POSReqData = new StringBuilder("1" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo2 + new string(' ', 466));
            // Empty builder with capacity 789; the native call writes the reply into this buffer,
            // and the Substring offsets below assume a reply at least that long.
            POSRetData = new StringBuilder("", 789);

            //********************
            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Balance 传入参数:" + POSReqData.ToString());
                // Blocks until the native library returns; the request builder is passed as an
                // in/out ANSI buffer.
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Balance 传出参数:" + POSRetData.ToString());

                // Reply characters 194 and 195 hold the result code; only "00" is treated as
                // success. A reply shorter than 316 characters makes a Substring throw, which
                // lands in the catch below.
                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    // The 120 characters after the code, offsets 196 to 315, are used as the
                    // failure description in both the log and msg.
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "查余失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }

                Km_Log.WriteLog("UnionPay", "查余成功!---[" + j.ToString() + "]");
                intret = 1;
            }
            catch (Exception err)
            {
                // Any exception inside the try, including a failed DLL load or a short reply, ends
                // here with -1 and the exception text prefixed to msg.
                string mymessage = "UnionPay_Balance 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // The file-existence check must pass before any dialog opens, so a missing DLL fails
            // without prompting the operator.
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            //**************扣款流水
            _auo_param.RetType = "撤销交易";
            // RetType is set before the dialog is built with _auo_param, so the form can see it;
            // it is cleared right after so later calls do not carry it.
            Km_UnionRetMemoBankForm_new ff_flow = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            ff_flow.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns value is treated as the operator cancelling, and no native call is
            // made.
            if (ff_flow.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // The original serial number entered in the dialog; it goes into the first
            // 30-character serial slot of the request.
            string old_money = ff_flow.OrgSerialNo;


            //撤销凭证打开金额输入窗体
            Km_UnionMoneyForm fr_m = new Km_UnionMoneyForm(this);
            // The money form receives this instance, and is_money is read after it closes.
            fr_m.ShowDialog();

            // An empty is_money counts as cancellation; the amount sent below still comes from
            // SaleMoney, not from is_money.
            if (is_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            // Same 30-character padding as the other methods; an oversized id throws here, after
            // both dialogs have already closed.
            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1, serPayNo2;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            // A serial number longer than 30 characters throws here, outside the try.
            serPayNo1 = old_money + new string(' ', 30 - old_money.Length);
            serPayNo2 = "" + new string(' ', 30);

            // Same layout as the other requests with the two 30-character slots filled by the
            // original serial and blanks, for a total of 600 characters; the leading character is
            // "1".
            POSReqData = new StringBuilder("1" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + serPayNo2 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);
            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Recall 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Recall 传出参数:" + POSRetData.ToString());

                // Same success rule as every method: only "00" at offsets 194 to 195 counts.
                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "撤销交易失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }

                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + j.ToString() + "]");

                // In this reply layout, the card field is read from offsets 422 to 441 and the
                // receipt file path from offsets 302 to 421.
                _auo_param.CardNo = POSRetData.ToString().Substring(422, 20);
                string myprintfile = POSRetData.ToString().Substring(302, 120);

                // A missing print file is only logged; PrintFile is still set to the path, so the
                // caller receives it either way.
                if (!System.IO.File.Exists(myprintfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + myprintfile + "不存在!");
                }
                _auo_param.PrintFile = myprintfile;

                _auo_param.msg = "撤销交易完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                string mymessage = "UnionPay_Recall 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 重新打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Reprint pads OperNo and CashNo the same way, so an id longer than 30 characters
            // throws before the try.
            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            // 60 blanks fill both serial slots, since no original number is passed for this
            // request.
            serPayNo1 = "" + new string(' ', 60);
            // Same 600-character layout as the others; the leading character is "5".
            POSReqData = new StringBuilder("5" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);

            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Reprint 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Reprint 传出参数:" + POSRetData.ToString());

                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "重打印失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }

                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + j.ToString() + "]");
                // Reads the card field and receipt path at the same offsets as the void path.
                _auo_param.CardNo = POSRetData.ToString().Substring(422, 20);
                string myprintfile = POSRetData.ToString().Substring(302, 120);
                if (!System.IO.File.Exists(myprintfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + myprintfile + "不存在!");
                }
                // Set even when the file was not found above.
                _auo_param.PrintFile = myprintfile;

                _auo_param.msg = "重打印完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                string mymessage = "UnionPay_Reprint 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Same padding rule as the other methods.
            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            serPayNo1 = "" + new string(' ', 60);
            // Same layout with both serial slots blank; the leading character is "3".
            POSReqData = new StringBuilder("3" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);

            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Return 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Return 传出参数:" + POSRetData.ToString());

                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "退货失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + j.ToString() + "]");
                // Uses the same reply offsets as the void and reprint paths: card field at 422 and
                // receipt path at 302.
                _auo_param.CardNo = POSRetData.ToString().Substring(422, 20);

                string myprintfile = POSRetData.ToString().Substring(302, 120);

                if (!System.IO.File.Exists(myprintfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + myprintfile + "不存在!");
                }
                // Set regardless of the existence check above.
                _auo_param.PrintFile = myprintfile;

                _auo_param.msg = "退货完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                string mymessage = "UnionPay_Return 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale stores the parameter object and checks the DLL exactly as the other overrides
            // do.
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            serPayNo1 = "" + new string(' ', 60);
            // Same 600-character layout; the leading character is "2".
            POSReqData = new StringBuilder("2" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);

            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Sale 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Sale 传出参数:" + POSRetData.ToString());

                // Only a "00" reply code continues to the result fields below.
                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "消费交易失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }
                // Sale reads a different reply layout: 60 characters from offset 134 go into
                // CardNo and are logged as the pay order number.
                _auo_param.CardNo = POSRetData.ToString().Substring(134, 60);
                Km_Log.WriteLog("UnionPay", "消费成功!---支付订单号:" + _auo_param.CardNo);

                // The receipt path sits at offset 330 here, not 302, so the reply must be at least
                // 450 characters or this Substring throws into the catch.
                string myprintfile = POSRetData.ToString().Substring(330, 120);//报文内返回打印留单路径和文件名
                // Unlike the void, reprint and return paths, PrintFile is assigned only when the
                // file exists, so a missing file leaves its earlier value unchanged.
                if (System.IO.File.Exists(myprintfile))
                {
                    _auo_param.PrintFile = myprintfile;
                }

                _auo_param.msg = "消费交易完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                string mymessage = "UnionPay_Sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement follows the same sequence but reads no result fields from the reply
            // besides the code and description.
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            serPayNo1 = "" + new string(' ', 60);
            // Settlement sends the leading character "1" with both serial slots blank.
            POSReqData = new StringBuilder("1" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);

            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Settle 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS交易
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Settle 传出参数:" + POSRetData.ToString());

                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "结算交易失败!" + POSRetData.ToString().Substring(196, 120);
                    intret = -1;
                    return intret;
                }

                // On success only msg is set; CardNo and PrintFile are left untouched.
                Km_Log.WriteLog("UnionPay", "结算交易成功!---[" + j.ToString() + "]");


                _auo_param.msg = "结算交易完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                string mymessage = "UnionPay_Settle 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in writes nothing back but msg, like settlement.
            _auo_param = auo_param;
            long j;

            string dllPath = @"C:\TYD_MIS_POS";
            if (!System.IO.File.Exists(dllPath + @"\TydMisJhzf.dll"))
            {
                _auo_param.msg = dllPath + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }
            
            string CashNo = _auo_param.CashNo + new string(' ', 30 - _auo_param.CashNo.Length);
            string OperNo = _auo_param.OperNo + new string(' ', 30 - _auo_param.OperNo.Length);
            //********************
            string jymoneyNo;
            string serPayNo1;
            StringBuilder POSReqData, POSRetData;

            int intret;
            //********************

            intret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            jymoneyNo = intret.ToString("000000000000");
            serPayNo1 = "" + new string(' ', 60);
            // Sign-in also sends the leading character "1" with both serial slots blank, the
            // amount still taken from SaleMoney.
            POSReqData = new StringBuilder("1" + new string(' ', 1) + jymoneyNo + OperNo + CashNo + serPayNo1 + new string(' ', 466));
            POSRetData = new StringBuilder("", 789);

            //********************

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Signin 传入参数:" + POSReqData.ToString());
                j = Mis_Jhzf_Trade(POSReqData, POSRetData);//调用POS签到
                Km_Log.WriteLog("UnionPay", "TYD2.UnionPay_Signin 传出参数:" + POSRetData.ToString());

                // A reply code other than "00" returns -1 with the description from offsets 196 to
                // 315.
                if (POSRetData.ToString().Substring(194, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + POSRetData.ToString().Substring(194, 2) + "],描述" + POSRetData.ToString().Substring(196, 120) + "!---[" + j.ToString() + "]");
                    _auo_param.msg = "签到失败!" + POSRetData.ToString().Substring(196,120);
                    intret = -1;
                    return intret;
                }

                Km_Log.WriteLog("UnionPay", "签到成功!---[" + j.ToString() + "]");

                _auo_param.msg = "签到完成!";
                intret = 1;
            }
            catch (Exception err)
            {
                // A thrown exception, such as a reply too short for the Substrings, is reported
                // through msg with a -1 result.
                string mymessage = "UnionPay_Signin 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", mymessage);
                _auo_param.msg = "提示:" + mymessage;
                intret = -1;
            }

            return intret;
        }
    }
}
