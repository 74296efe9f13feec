/*
 * Drives a card-payment terminal through the native bankall entry point in C:\gmc\posinf.dll. Each
 * public override first checks that the folder and the DLL exist, then builds a fixed-width
 * 110-character request, calls bankall and turns the reply into 1 or -1. The caller's
 * Km_UnionPayParm is stored in _auo_param and serves both ways: CashNo, OperNo and SaleMoney are
 * read from it, and msg, PrintFile and CardNo are written back to it. Recall, Reprint and Return
 * first collect original-transaction details through modal dialogs, and Recall and Return also ask
 * for an amount. A reply counts as success only when its first two characters are "00".
 */
using System;
using System.Text;
using System.Runtime.InteropServices; //调用dll
using System.IO.Ports;   
using System.IO;

using Microsoft.Win32;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every operation returns 1 on success and -1 on failure, with the reason in _auo_param.msg.
    /// The request's transaction code is 000 for UnionPay_Sale, 001 for Recall, 002 for Return, 003
    /// for Balance, 004 for Reprint, 005 for Signin and 006 for Settle.
    /// </summary>
    public class Km_UnionPaysd : Km_UnionPayClass
    {

        /// <summary>
        /// The string has three parts: a short code before ':', a display label, and the class name
        /// after '*'.
        /// </summary>
        public static string UnionType = "SD:银联商务(山东)*Km_UnionPaysd";

        /// <summary>
        /// Set to the caller's parameter object at the start of every operation, so results written
        /// here are visible to the caller through the same reference. Calls on one instance share
        /// this field.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Bound by absolute path with ANSI marshalling and stdcall. inputData carries the request
        /// and outputData receives the reply text. The int result is ignored except in
        /// UnionPay_Return, where it is only logged.
        /// </summary>
        [DllImport("C:\\gmc\\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        extern static int bankall(StringBuilder inputData, StringBuilder outputData);

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // Twelve zeros fill the amount field for requests that carry no amount.
            string headstroke = "000000000000";

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            string strTranAmt = headstroke;
            // Layout: CashNo left-aligned in 8, OperNo left-aligned in 8, the code "003", the
            // 12-digit amount, then 8 + 12 + 6 blank slots for original-transaction data, then
            // "000" and 50 spaces, for 110 characters. For example, CashNo "01" becomes "01"
            // followed by six spaces. A CashNo or OperNo longer than 8 makes the pad count
            // negative, and the string constructor throws outside the try block.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "003" + strTranAmt + new string(' ', 8) + new string(' ', 12) + new string(' ', 6) + "000" + new string(' ', 50));

            // The reply is read at offsets up to 84. A shorter reply makes Substring throw, and
            // the catch below turns that into -1.
            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Balance 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                // Restores the process working directory to Km_Log.AppDir after the native call,
                // so later relative paths resolve from the application folder whatever the DLL
                // left as current.
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Balance 传出参数：" + outputData.ToString());
                // "00" in the first two reply characters means success. Otherwise the 40
                // characters starting at offset 44 are appended to the message.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "查余成功!";
                    Km_Log.WriteLog("UnionPay", "查余成功!");

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;
            }
        }
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)  //撤消
        {

            _auo_param = auo_param;
            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set before the form is built because the form receives _auo_param. It is
            // cleared right after the dialog closes, whether or not the user confirmed.
            _auo_param.RetType = "撤消交易";
            string OrgSerialNo;

            //输入原交易凭证号
            Km_UnionRetMemoBankForm_new aa = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            aa.ShowDialog();

            _auo_param.RetType = "";

            // An empty Returns means the dialog was cancelled, so nothing is sent to the terminal.
            if (aa.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            OrgSerialNo = aa.OrgSerialNo;

            // New screen, input money.
            Km_UnionMoneyForm bb = new Km_UnionMoneyForm(this);
            // The money form is given this instance, and the entered amount is read back
            // afterwards from the inherited is_money. An empty value means cancel.
            bb.ShowDialog();
            string xx = is_money;

            if (xx == "")
            {
                _auo_param.msg = "取消银联卡撤消交易操作!";
                return -1;
            }


            // Converts yuan to cents. Convert.ToInt32 rounds rather than truncates, so "12.34"
            // becomes 1234 even if the double product is 1233.9999…; the format then gives
            // "000000001234". Non-numeric text or an amount beyond int range throws here, outside
            // the try block.
            int strTran = Convert.ToInt32((Convert.ToDouble(xx) * 100));
            string strTranAmt = strTran.ToString("000000000000");

            // Same 110-character layout with code 001 and the entered amount. OrgSerialNo is
            // right-aligned in the six-character slot, so "123" becomes three spaces plus "123". A
            // serial longer than 6 throws before the try block.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "001" + strTranAmt + new string(' ', 8) + new string(' ', 12) + new string(' ', 6 - OrgSerialNo.Length) + OrgSerialNo + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {

                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Recall 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Recall 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!");

                // Receipt text is expected beside the DLL. PrintFile is set to this path even when
                // the file is missing.
                string banksrcfile = banksrc + "\\receipt.txt";
                if (File.Exists(banksrcfile) == false)
                {
                    _auo_param.msg = "打印文件" + banksrcfile + "不存在!";
                }
                _auo_param.PrintFile = banksrcfile;

                _auo_param.msg = "撤销交易完成!";

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;
            }
        }
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)  //重打印
        {
            _auo_param = auo_param;

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // Reprint sends no amount. It only needs the original serial, collected with the same
            // dialog and cancel rule as UnionPay_Recall.
            _auo_param.RetType = "重打印";

            string headstroke = "000000000000";

            //输入原交易凭证号
            string OrgSerialNo;
            Km_UnionRetMemoBankForm_new aa = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            aa.ShowDialog();

            _auo_param.RetType = "";

            if (aa.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            OrgSerialNo = aa.OrgSerialNo;

            string strTranAmt = headstroke;

            // Code 004 with a zero amount, and the serial right-aligned in the six-character slot,
            // as in the recall request.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "004" + strTranAmt + new string(' ', 8) + new string(' ', 12) + new string(' ', 6 - OrgSerialNo.Length) + OrgSerialNo + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Reprint 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Reprint 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");

                    string banksrcfile = banksrc + "\\receipt.txt";
                    if (File.Exists(banksrcfile) == false)
                    {
                        _auo_param.msg = "打印文件" + banksrcfile + "不存在!";
                    }
                    _auo_param.PrintFile = banksrcfile;


                    _auo_param.msg = "重打印完成!";

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }

        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)  //退货
        {


            _auo_param = auo_param;

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            //新建窗口，输入原交易参考号及日期，再输入金额
            _auo_param.RetType = "退货";

            string OrgSerialNo, OrgAuthId;

            // The spec asks for two values, 12 and 8 characters wide. They are read back as
            // OrgSerialNo and OrgAuthId and fill the 12- and 8-character request slots.
            Km_UnionRetMemoBankForm_new aa = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            aa.ShowDialog();

            _auo_param.RetType = "";

            if (aa.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }

            OrgSerialNo = aa.OrgSerialNo;
            OrgAuthId = aa.OrgAuthId;

            Km_UnionMoneyForm bb = new Km_UnionMoneyForm(this);
            bb.ShowDialog();
            string xx = is_money;

            if (xx == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }


            int strTran = Convert.ToInt32((Convert.ToDouble(xx) * 100));
            string strTranAmt = strTran.ToString("000000000000");

            // Code 002 with the entered amount. OrgAuthId is left-aligned in the 8-character slot,
            // OrgSerialNo is left-aligned in the 12-character slot, and the six-character slot
            // stays blank. The total is still 110 characters.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "002" + strTranAmt + OrgAuthId + new string(' ', 8 - OrgAuthId.Length) + OrgSerialNo + new string(' ', 12 - OrgSerialNo.Length) + new string(' ', 6) + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Return 传入参数：" + inputData.ToString());
                // The native return value is kept here only so it can appear in the success log
                // line.
                long x = bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Return 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + x.ToString() + "]");

                    string banksrcfile = banksrc + "\\receipt.txt";
                    if (File.Exists(banksrcfile) == false)
                    {
                        _auo_param.msg = "打印文件" + banksrcfile + "不存在!";
                    }
                    _auo_param.PrintFile = banksrcfile;

                    _auo_param.msg = "退货完成!";

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }
        }
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)   //消费
        {

            _auo_param = auo_param;

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // SaleMoney is in yuan. For example, 25.5 × 100 = 2550, which is sent as
            // "000000002550".
            string strTranAmt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // Code 000 and the amount. The three original-transaction slots (8 + 12 + 6) are sent
            // as 26 blanks.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)  +_auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "000" + strTranAmt + new string(' ', 26) + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Sale 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Sale 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!");

                    // After a successful sale, CardNo is set to the 20 reply characters
                    // starting at offset 6.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    string banksrcfile = banksrc + "\\receipt.txt";
                    if (File.Exists(banksrcfile) == false)
                    {
                        _auo_param.msg = "打印文件" + banksrcfile + "不存在!";
                    }
                    _auo_param.PrintFile = banksrcfile;
                    _auo_param.msg = "消费完成!";

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;
            }
        }
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)  //结算
        {

            _auo_param = auo_param;

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            string headstroke = "000000000000";

            // Settlement carries the zero amount and blank original-transaction slots.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "006" + headstroke  + new string(' ', 26) + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Settle 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Settle 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!");

                    string banksrcfile = banksrc + "\\receipt.txt";
                    if (File.Exists(banksrcfile) == false)
                    {
                        _auo_param.msg = "打印文件" + banksrcfile + "不存在!";
                    }
                    _auo_param.PrintFile = banksrcfile;

                    _auo_param.msg = "结算完成!";

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;
            }
        }
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)   //签到
        {

            _auo_param = auo_param;

            string banksrc = "c:\\gmc";

            //銀聯商務在此路徑下放置動態庫以及配置文件
            if (System.IO.Directory.Exists(banksrc) == false)
            {
                _auo_param.msg = "请先在" + banksrc + "目录下安装银联商务系统!";
                return -1;
            }

            if (System.IO.File.Exists(banksrc + "\\posinf.dll") == false)
            {
                _auo_param.msg = banksrc + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The amount field is filled from SaleMoney, in the same way as in UnionPay_Sale.
            string strTranAmt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // Code 005, with the 26 original-transaction characters left blank.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "005" + strTranAmt + new string(' ', 26) + "000" + new string(' ', 50));

            StringBuilder outputData = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Signin 传入参数：" + inputData.ToString());
                bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "SD.UnionPay_Signin 传出参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    // Sign-in sets no PrintFile; only the message is updated.
                    Km_Log.WriteLog("UnionPay", "签到成功!");

                    _auo_param.msg = "签到完成!";

                    return 1;
                }
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;
            }
        }
    }
}
