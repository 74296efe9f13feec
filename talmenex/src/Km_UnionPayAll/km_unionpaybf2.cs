/*
 * Drives a card terminal through a native BankTrans export for balance query, sale, recall,
 * refund, two kinds of reprint, settlement and sign-in, each an override of Km_UnionPayClass that
 * takes a Km_UnionPayParm. Every operation follows one path: store the parameter object in
 * _auo_param, check that the library file exists, optionally collect details through modal
 * dialogs, build one fixed-width request string, log it, call the native function, log the reply
 * and read its first two characters as the status. The outcome is reported twice: the method
 * returns 1 or -1, and a readable message is written to _auo_param.msg, with CardNo also filled on
 * a successful sale, recall or refund. Exceptions raised while building the request, calling the
 * library or parsing the reply are caught, logged and turned into -1.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Keeps no state between calls except _auo_param, which each public method overwrites on
    /// entry; the two native imports differ only in the directory they load from.
    /// </summary>
    public class Km_UnionPaybf2 : Km_UnionPayClass
    {
        /// <summary>
        /// Descriptor string whose text after the '*' is this class's own name.
        /// </summary>
        public static string UnionType = "BF2:深圳百富PAX-MIS-POS*Km_UnionPaybf2";

        /// <summary>
        /// Parameter object of the call in progress: inputs such as SaleMoney, CashNo, OperNo and
        /// MobilePay are read from it, and msg and sometimes CardNo are written back, so the caller
        /// sees results through the same instance it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Both imports bind the same BankTrans entry point with ANSI marshaling and stdcall; every
        /// call site passes the request as the first argument and a preallocated StringBuilder as
        /// the second to receive the reply. The library is loaded at first call, so a missing or
        /// unloadable DLL surfaces as an exception inside the callers' try blocks.
        /// </summary>
        [DllImport(@"C:\PaxMis\Proxydll.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTransC(StringBuilder ptraderep, StringBuilder ptradereq);
        /// <summary>
        /// Same export loaded from the second directory; used only by UnionPay_Sale and
        /// UnionPay_Recall when the request prefix is ZSXL.
        /// </summary>
        [DllImport(@"C:\PaxMis2\Proxydll.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTransS(StringBuilder ptraderep, StringBuilder ptradereq);

        /// <summary>
        /// 银联余额查询
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored first so that every msg assignment below, including those on the early-return
            // paths, lands on the caller's object.
            _auo_param = auo_param;

            // Only this path is tested here; when the file is absent the method returns -1 without
            // building a request or calling the terminal.
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            int x_Return;
            try
            {
                String x_Bytemoney;
                String x_SerialNo;
                // Amount becomes an integer count of hundredths: a SaleMoney of 12.34 gives 1234,
                // which the next line formats as "000000001234". A value too large for Int32
                // throws and is reported through the catch block.
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                // Fresh order number from NewPayOrderNo(1), appended as the last field of the
                // request.
                x_SerialNo = NewPayOrderNo(1);
                // Fixed-width request: 4-char prefix, CashNo and OperNo each left-aligned and
                // space-padded to 8, 2-char code, 12-digit amount, 8-char date, 12 spaces, three
                // 6-zero blocks, 8 and 37 spaces, then the serial, for 117 characters before the
                // serial. A CashNo or OperNo longer than 8 makes the pad count negative, which
                // throws and ends in the catch.
                StringBuilder x_Input = new StringBuilder("ZSYL" + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + "12" + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + new String('0', 6) + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                // Reply buffer with capacity 300 for the native call to fill.
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.uf_balance 传入参数: " + x_Input.ToString());
                // The integer returned by the native call is ignored; success or failure is judged
                // from the reply text alone.
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.uf_balance 传出参数:" + x_Output.ToString());

                // Status is the first two characters, with "00" meaning success; a reply shorter
                // than two characters makes Substring throw and the catch reports it.
                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    // The description is the 50 characters at offset 119, so a failed reply must
                    // be at least 169 characters long; otherwise this Substring throws and the
                    // catch message replaces this one.
                    _auo_param.msg = "查余失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("查余失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "查余成功！";
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                // Reached for errors in padding, conversion, the native call or reply parsing; the
                // text is logged, copied into msg with a prefix, and -1 is returned at once.
                string exStr = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联撤消
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String x_Bytemoney;
            String x_BackBytemoney = ""; //选择的支付方式
            String x_SerialNo;
            String x_Threestr = ""; //第一次发卡机的移动交易类型
            String x_Threestr3 = ""; //第一次发卡机的发送指令
            String x_sub = ""; //第一次返回参考号
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            // MobilePay is parsed before the try block, so a non-numeric value throws to the
            // caller; at 2 or above the payment-way dialog is shown and its Returns text selects
            // the branch below.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway FormKm_UnionPayway = new Km_UnionPayway(_auo_param);
                FormKm_UnionPayway.ShowDialog();
                x_BackBytemoney = FormKm_UnionPayway.Returns;
            }
            // Only the exact text 微信支付宝(F2) selects code 98 with prefix ZSXL; any other text,
            // including the empty string left when the dialog is not shown, selects 03 with ZSYL.
            if (x_BackBytemoney == "微信支付宝(F2)")
            {
                x_Threestr = "98";
                x_Threestr3 = "ZSXL";
            }
            else
            {
                x_Threestr = "03";
                x_Threestr3 = "ZSYL";
            }
            // RetType holds a value only while the lookup dialog is open and is reset right after,
            // so later calls on the same parameter object start with an empty RetType.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new FRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "POS流水号_6/");
            FRetMemoBank.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was dismissed; the method stops before any request
            // is built or sent.
            if (FRetMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // OrgSerialNo replaces the first of the three 6-zero blocks used in the balance
            // layout, so later fields keep their offsets only if it is exactly six characters
            // long.
            x_sub = FRetMemoBank.OrgSerialNo;//第一次返回参考号;
            int x_Return;
            try
            {
                StringBuilder x_Output;
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                // Same layout as the balance request, with the chosen prefix and code and the
                // entered serial in the fourth-from-last fixed block.
                StringBuilder x_Input = new StringBuilder(x_Threestr3 + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + x_Threestr + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + x_sub + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                x_Output = new StringBuilder(300);   //拷贝串长度要大于300
                Km_Log.WriteLog("bf2.UnionPay_Recall 传入参数: " + x_Input.ToString());
                // The library follows the prefix: ZSXL goes through BankTransS, every other
                // request through BankTransC.
                if (x_Threestr3 == "ZSXL")
                {
                    BankTransS(x_Input, x_Output); //调用动态库函数
                }
                else
                {
                    BankTransC(x_Input, x_Output); //调用动态库函数
                }
                Km_Log.WriteLog("bf2.UnionPay_Recall 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("撤销失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "撤销成功！";
                    // Masked card number of 17 characters: four characters from offset 6, nine
                    // asterisks, four from offset 33. A successful reply shorter than 37
                    // characters throws here and turns into -1 through the catch.
                    _auo_param.CardNo = x_Output.ToString().Substring(6, 4) + "*********" + x_Output.ToString().Substring(33, 4);
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Recall 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String x_Bytemoney;
            String x_SerialNo;
            String x_Threestr = ""; //发送指令
            String x_Threestr3 = ""; //交易类型
            String x_sub = ""; //交易流水号
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            // Fixed code 10 with prefix ZSYL and no dialogs; this request matches
            // UnionPay_Reprint_Anyone's except that six zeros fill the block where that method
            // puts a user-entered serial.
            x_Threestr = "10";
            x_Threestr3 = "ZSYL";
            x_sub = "000000";
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                StringBuilder x_Input = new StringBuilder(x_Threestr3 + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + x_Threestr + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + x_sub + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);   //拷贝串长度要大于300
                Km_Log.WriteLog("bf2.UnionPay_Reprint 传入参数: " + x_Input.ToString());
                // Reprint always goes through BankTransC, whatever MobilePay holds.
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.UnionPay_Reprint 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("重打印失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功！";
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Reprint 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        ///  银联重打印
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String x_Bytemoney;
            String x_SerialNo;
            String x_Threestr = ""; //发送指令
            String x_Threestr3 = ""; //交易类型
            String u_sub = ""; //交易流水号
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            x_Threestr = "10";
            x_Threestr3 = "ZSYL";

            // Dialog label set only for the lookup and cleared straight after, as in
            // UnionPay_Recall.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new FRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "POS流水号_6/");
            FRetMemoBank.ShowDialog();
            _auo_param.RetType = "";
            // Dismissing the dialog cancels the reprint with -1 before any request is built.
            if (FRetMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            // The entered serial fills the same six-character block that UnionPay_Reprint fills
            // with zeros, so it must be six characters to keep the layout aligned.
            u_sub = FRetMemoBank.OrgSerialNo;   //交易流水号
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                StringBuilder x_Input = new StringBuilder(x_Threestr3 + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + x_Threestr + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + u_sub + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.UnionPay_Reprint_Anyone 传入参数: " + x_Input.ToString());
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.UnionPay_Reprint_Anyone 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("重打印失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功！";
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Reprint_Anyone 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联退货
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String x_Bytemoney;
            String x_SerialNo;
            String x_Threestr = ""; //发送指令
            String x_Threestr3 = ""; //交易类型
            String x_sub = "";  //交易流水号
            String x_authid = "";//交易授权号
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            // The first dialog chooses between recall and refund: an empty choice cancels, and the
            // text 撤消交易 hands the whole call to UnionPay_Recall, which repeats the library check
            // and shows its own dialogs.
            Km_UnionRetTypeSelect frm_together = new Km_UnionRetTypeSelect();
            frm_together.ShowDialog();
            Km_Log.WriteLog("UnionPay", "交易选择：" + frm_together.Returns, null);
            if (frm_together.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (frm_together.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            // Refunds always use code 04, prefix ZSYL and BankTransC; no payment-way dialog is
            // shown on this path.
            x_Threestr = "04";
            x_Threestr3 = "ZSYL";

            _auo_param.RetType = "退货";
            // The lookup dialog here is opened with a different field description from the one
            // recall and reprint use, and yields both OrgSerialNo and OrgAuthId.
            Km_UnionRetMemoBankForm_new FRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易日期_8/原交易参考号_12/");
            FRetMemoBank.ShowDialog();
            _auo_param.RetType = "";
            if (FRetMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }

            x_sub = FRetMemoBank.OrgSerialNo;   //原交易参考号
            x_authid = FRetMemoBank.OrgAuthId;    //原交易授权码
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                // The 12 spaces and the first 6-zero block of the balance layout are replaced by
                // x_sub followed by x_authid, so the two must total 18 characters for later fields
                // to stay at their offsets; with 18 the part before the serial is again 117
                // characters.
                StringBuilder x_Input = new StringBuilder(x_Threestr3 + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + x_Threestr + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + x_sub + x_authid + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.UnionPay_Return 传入参数: " + x_Input.ToString());
                // Refunds are sent only through BankTransC.
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.UnionPay_Return 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("退货失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "退货成功！";
                    // Same masking as in UnionPay_Recall, taken from offsets 6 and 33 of the
                    // reply.
                    _auo_param.CardNo = x_Output.ToString().Substring(6, 4) + "*********" + x_Output.ToString().Substring(33, 4);
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Return 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联销售
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String x_Bytemoney;
            String x_SerialNo;
            String x_Threestr = "";
            String x_Threestr3 = "";
            String x_sub = ""; //选择的支付方式
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            // As in UnionPay_Recall, a MobilePay of 2 or more shows the payment-way dialog, and a
            // non-numeric MobilePay throws to the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway FormKm_UnionPayway = new Km_UnionPayway(_auo_param);
                FormKm_UnionPayway.ShowDialog();
                x_sub = FormKm_UnionPayway.Returns;
            }
            // The exact text 微信支付宝(F2) selects code 95 with ZSXL; anything else selects 02 with
            // ZSYL.
            if (x_sub == "微信支付宝(F2)")
            {
                x_Threestr = "95";
                x_Threestr3 = "ZSXL";
            }
            else
            {
                x_Threestr = "02";
                x_Threestr3 = "ZSYL";
            }
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                // Same layout as the balance request, differing only in prefix and code.
                StringBuilder x_Input = new StringBuilder(x_Threestr3 + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + x_Threestr + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + new String('0', 6) + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.UnionPay_Sale 传入参数: " + x_Input.ToString());
                // ZSXL requests go to BankTransS, all others to BankTransC.
                if (x_Threestr3 == "ZSXL")
                {
                    BankTransS(x_Input, x_Output); //调用动态库函数
                }
                else
                {
                    BankTransC(x_Input, x_Output); //调用动态库函数
                }
                Km_Log.WriteLog("bf2.UnionPay_Sale 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("消费失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    _auo_param.msg = "消费成功！";
                    // Masked card number built as in UnionPay_Recall; a successful reply shorter
                    // than 37 characters throws here and ends as -1.
                    _auo_param.CardNo = x_Output.ToString().Substring(6, 4) + "*********" + x_Output.ToString().Substring(33, 4);
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联日终结算
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            String x_Bytemoney;
            String x_SerialNo;
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                // Code 0E with prefix ZSYL in the balance layout; the amount field is still taken
                // from SaleMoney and encoded like every other request.
                StringBuilder x_Input = new StringBuilder("ZSYL" + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + "0E" + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + new String('0', 6) + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.UnionPay_Settle 传入参数: " + x_Input.ToString());
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.UnionPay_Settle 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("结算失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    // Settlement fills no CardNo; only msg and the return value carry the result.
                    _auo_param.msg = "结算成功！";
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Settle 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param">银联交易参数</param>
        /// <returns>
        /// 返回 -1  操作异常
        ///      1   操作成功
        /// </returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\PaxMis\Proxydll.dll") || (!File.Exists(@"C:\PaxMis\Proxydll.dll")))
            {
                _auo_param.msg = "目录 C:\\PaxMis 和 C:\\PaxMis2 下未找到动态库文件Proxydll.dll!";
                return -1;
            }
            String x_Bytemoney;
            String x_SerialNo;
            int x_Return;
            try
            {
                Int32 OK_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                x_Bytemoney = OK_Money.ToString("000000000000");
                x_SerialNo = NewPayOrderNo(1);
                // Code 01 with prefix ZSYL in the balance layout; a SaleMoney of zero yields
                // twelve zeros in the amount field.
                StringBuilder x_Input = new StringBuilder("ZSYL" + _auo_param.CashNo.ToString() + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo.ToString() + new String(' ', 8 - _auo_param.OperNo.Length) + "01" + x_Bytemoney + DateTime.Now.ToString("yyyyMMdd") + new String(' ', 12) + new String('0', 6) + new String('0', 6) + new String('0', 6) + new String(' ', 8) + new String(' ', 37) + x_SerialNo);
                StringBuilder x_Output = new StringBuilder(300);
                Km_Log.WriteLog("bf2.UnionPay_Signin 传入参数: " + x_Input.ToString());
                BankTransC(x_Input, x_Output); //调用动态库函数
                Km_Log.WriteLog("bf2.UnionPay_Signin 传出参数:" + x_Output.ToString());

                if (x_Output.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50);
                    Km_Log.WriteLog("签到失败:" + x_Output.ToString().Substring(0, 2) + "错误描述：" + x_Output.ToString().Substring(119, 50));
                    x_Return = -1;
                }
                else
                {
                    // Like settlement and balance query, sign-in reports only through msg and the
                    // return value.
                    _auo_param.msg = "签到成功！";
                    x_Return = 1;
                }
            }
            catch (Exception ex)
            {
                string exStr = "UnionPay_Signin 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", exStr, null);
                _auo_param.msg = "提示:" + exStr;
                return -1;
            }
            return x_Return;
        }
    }
}
