/*
 * Builds fixed-width text requests for a card payment terminal and sends them through the native
 * card_trans entry point. There is one overridden method per operation: balance query, void,
 * refund, sale, transaction lookup, settlement and sign-in. Each method stores the caller's
 * Km_UnionPayParm in _auo_param, reads merchant and terminal IDs from c:\DAT\config.ini,
 * right-aligns the cashier and flow numbers, concatenates the request, calls card_trans and reads
 * the two reply characters at offset 4 as the result code, where "00" means success. Void, refund
 * and lookup first show a modal form to collect original transaction references, and refund can
 * hand off to the void path from a type-selection dialog. Results go back through the parameter
 * object, and each method returns 1 on success and -1 on failure, cancellation or a caught
 * exception.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Net.Sockets;




namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 弘毅POS终端 版本2.1.2
    /// </summary>
    public class Km_UnionPayhy : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor for this terminal implementation: a short code, a display label and,
        /// after the asterisk, the class name.
        /// </summary>
        public static string  UnionType="HY:弘毅MIS_v2.1.2*Km_UnionPayhy";
        /// <summary>
        /// Shared by all methods and overwritten on entry to each operation, so it always refers to
        /// the parameter object of the most recent call.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Native entry point taking the request text and writing the reply into outputData. With
        /// CharSet.Ansi each StringBuilder is marshalled as an ANSI character buffer, so
        /// outputData's capacity limits how much reply can come back. The returned int is only
        /// logged and never decides success.
        /// </summary>
        [DllImport("DLL_Mis_PRJ.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]

        static extern int card_trans(StringBuilder inputData,  StringBuilder outputData);
        /// <summary>
        /// 银联查询余额
        /// </summary>
        /// <returns>交易结果</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The configuration path is fixed, and a new reader is created on every call, so edits
            // to the file take effect on the next operation.
            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            // The blank third arguments are 15 and 8 characters wide, matching the merchant and
            // terminal ID field widths in the request.
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            // One-character area code, always "0" in every request built here.
            String AdmDiv = "0";

            // Left-pads to 6 characters with spaces, so cashier "12" becomes "    12". A value
            // longer than 6 gives PadRight a negative width, which throws outside the try block,
            // so that exception reaches the caller instead of becoming -1.
            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号
            // The yyyyMMddHHmmss pattern gives 14 digits of local time.
            String RequestTime = DateTime.Now.ToString("yyyyMMddHHmmss");

            // Field order and widths are 4-char type code, 38 and 108 blanks, a 12-digit amount
            // (all zeros for balance), blank 6/12/6 original-reference slots, 14-char time, 6-char
            // cashier, 6-char flow, 6-char contact code, merchant ID, terminal ID, 1-char area and
            // 40 blanks. With 15- and 8-char IDs the total is 282 characters. Every later method
            // uses this same layout, changing only the type code and which slots are filled.
            StringBuilder cmd = new StringBuilder("0180" +  //交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              "000000000000" + //交易金额
                                              " ".PadRight(6, ' ') + //原交易凭证号
                                              " ".PadRight(12, ' ') + //原参考号
                                              " ".PadRight(6, ' ') + //原授权号
                                              RequestTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A
            // Capacity of 500 is the reply buffer size handed to the native call.
            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                // Runs synchronously; the reply text is parsed only after this returns.
                long flag = card_trans(cmd, outData);
                // Only reply characters 4 and 5 decide the outcome. A reply shorter than 6
                // characters makes Substring throw, and the catch below turns that into -1.
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    // The error description is read as 40 characters from offset 6, so it needs a
                    // reply of at least 46 characters; shorter replies throw into the catch.
                    Km_Log.WriteLog("UnionPay", "查余失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    _auo_param.msg = "查余失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查余成功!---[" + flag.ToString() + "]");
                // The comparison is case-sensitive, so only exactly "YES" shows the dialog.
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("查余成功", "提示");
                }
                // Only a status text is set; no field of the reply, not even the card number, is
                // copied into the parameter object on this path.
                _auo_param.msg = "查余成功！";
            }
            catch (Exception ex)
            {
                // Any exception inside the try, including short-reply Substring failures, ends
                // here with its message prefixed by the method name.
                string Errmsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                // The catch checks the global payment parameters' Debug flag, not the one on the
                // passed parameter object as the success path does.
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg ;
                return -1;
            }
            // Reached only when the result code was "00".
            return 1;

        }
        /// <summary>
        /// 银联撤消交易
        /// </summary>
        /// <returns>交易结果</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";

            // RetType is set only while the form is open and cleared right after, whether or not
            // the user confirms.
            _auo_param.RetType = "撤销交易";
            // The form receives the parameter object and a field spec string, and blocks until
            // closed.
            Km_UnionRetMemoBankForm_new bankform = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            bankform.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form means the user cancelled; nothing is sent to the
            // terminal.
            if (bankform.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联撤销交易操作", "提示");
                }
                _auo_param.msg = "提示:取消银联撤销交易操作";
                return -1;
            }

            // Goes into the first 6-character reference slot after the amount; if its length
            // differs from 6, every later field in the request shifts.
            string OrgReferNo = bankform.OrgReferNo;  //原参考号
            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号


            String TransTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Money is scaled to cents and rounded, then zero-padded to 12 digits, so 12.34
            // becomes "000000001234". An amount beyond int range makes Convert throw outside the
            // try block.
            int DealSum=Convert.ToInt32(_auo_param.SaleMoney * 100);
            String TransSum = DealSum.ToString("000000000000");
            // Type code 0140. Apart from the amount and the original reference, the layout matches
            // the balance request.
            StringBuilder cmd = new StringBuilder("0140" +  //交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              TransSum + //交易金额
                                              OrgReferNo +//原参考号
                                              " ".PadRight(12, ' ') +//原授权号
                                              " ".PadRight(6, ' ') +//原交易批次号
                                              TransTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //终端联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A

            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                // The same reply checks follow: result code at offset 4, description at offset 6.
                long flag = card_trans(cmd, outData);
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("撤销失败", "提示");
                    }
                    _auo_param.msg = "撤销失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]" ;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("撤销成功", "提示");
                }
                // Card number is read as 19 characters from offset 69, which needs a reply of at
                // least 88 characters; a shorter one throws into the catch.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "撤销成功！";

                // Receipt text is looked for at a fixed path after a successful void.
                string PrintFilename = "c:\\DAT\\PrintReceipt.txt"; //打印文件名
                // A missing file only replaces msg with a notice; PrintFile is still set and the
                // method still returns 1, so callers must check the file themselves.
                if (!System.IO.File.Exists(PrintFilename))
                {
                    if (_auo_param.Debug == "YES")     //显示调试信息
                    {
                        // Logged only in debug mode; without it the missing file shows up only in
                        // msg.
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFilename + "不存在!");     //日志
                    }
                    _auo_param.msg = "打印文件" + PrintFilename + "不存在!"; 
                }
                _auo_param.PrintFile = PrintFilename;
            }
            catch (Exception ex)
            {
                // Same exception handling as the balance query, with this method's name in the
                // message.
                string Errmsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg ;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 银联退货交易
        /// </summary>
        /// <returns>交易结果</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // The refund path starts with a type choice before reading configuration or touching
            // the parameter object.
            Km_UnionRetTypeSelect rettype = new Km_UnionRetTypeSelect();
            rettype.ShowDialog();
            // On cancel the message is written to auo_param directly, because _auo_param has not
            // been assigned yet at this point.
            if (rettype.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("取消交易选择！", "提示");
                }
                auo_param.msg = "取消交易选择！";
                return -1;
            }

            // Choosing void hands the whole operation to UnionPay_Recall, which shows its own
            // reference form and returns its result unchanged.
            if (rettype.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";
            // Set for the form's lifetime and cleared after it closes, as on the void path.
            _auo_param.RetType = "退货";
            // This spec string lists two fields, and the form supplies both the reference and
            // serial values used below.
            Km_UnionRetMemoBankForm_new bankform = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/原交易日期_6/");
            bankform.ShowDialog();
            _auo_param.RetType = "";
            if (bankform.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联退货操作", "提示");
                }
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }

            string OrgReferNo = bankform.OrgReferNo;  //原参考号
            // Fills the last 6-character slot, which stays blank for void and sale.
            string OrgSerialNo = bankform.OrgSerialNo;  //原票据号

            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号


            String TransTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Same cents conversion as void, for example 5.00 becomes "000000000500".
            int DealSum=Convert.ToInt32(_auo_param.SaleMoney * 100);
            String TransSum = DealSum.ToString("000000000000");
            // Type code 0160, with both original-reference slots filled from the form.
            StringBuilder cmd = new StringBuilder("0160" +  //北综前置交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              TransSum + //交易金额
                                              OrgReferNo + //原参考号
                                              " ".PadRight(12, ' ') + //原授权号
                                              OrgSerialNo + //原交易批次号
                                              TransTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //终端联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' '));   //N/A

            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                 // From here the reply handling matches the void path.
                 long flag = card_trans(cmd, outData);
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("退货失败", "提示");
                    }
                    _auo_param.msg = "退货失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]" ;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("退货成功", "提示");
                }
                // Same 19-character card number at offset 69 as the other successful paths.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "退货成功！";

                string PrintFilename = "c:\\DAT\\PrintReceipt.txt"; //打印文件名
                // As with void, a missing receipt file changes msg but not the return value.
                if (!System.IO.File.Exists(PrintFilename))
                {
                    if (_auo_param.Debug == "YES")     //显示调试信息
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFilename + "不存在!");     //日志
                    }
                    _auo_param.msg = "打印文件" + PrintFilename + "不存在!"; 
                }
                _auo_param.PrintFile = PrintFilename;
            }
            catch (Exception ex)
            {
                // The exception message names this method, which makes refund failures distinct in
                // the log.
                string Errmsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg ;
                return -1;
            }

            return 1;
        }
        /// <summary>
        /// 银联消费交易
        /// </summary>
        /// <returns>交易结果</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            // Sale needs no form; the amount and cashier data come straight from the parameter
            // object.
            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";

            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号



            String RequestTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The amount is rounded to whole cents, so 19.999 becomes 2000.
            int DealSum=Convert.ToInt32(_auo_param.SaleMoney * 100);
            String TransSum = DealSum.ToString("000000000000");
            // Type code 0130; all three original-reference slots are blank.
            StringBuilder cmd = new StringBuilder("0130" +  //北综前置交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              TransSum +  //交易金额
                                              " ".PadRight(6, ' ') + //原交易凭证号
                                              " ".PadRight(12, ' ') + //原参考号
                                              " ".PadRight(6, ' ') + //原授权号
                                              RequestTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A
            StringBuilder outData = new StringBuilder(500);      //输出信息


            try
            {
                long flag = card_trans(cmd, outData);
                // A non-"00" code returns -1 without touching CardNo or PrintFile.
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("消费失败", "提示");
                    }
                    _auo_param.msg = "消费失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]" ;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("消费成功", "提示");
                }
                // Card number from reply offset 69, 19 characters long.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "消费成功！";

                string PrintFilename = "c:\\DAT\\PrintReceipt.txt"; //打印文件名
                // A missing receipt file leaves the sale successful with return value 1; only msg
                // changes.
                if (!System.IO.File.Exists(PrintFilename))
                {
                    if (_auo_param.Debug == "YES")     //显示调试信息
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFilename + "不存在!");     //日志
                    }
                    _auo_param.msg = "打印文件" + PrintFilename + "不存在!" ;
                }
                _auo_param.PrintFile = PrintFilename;
            }
            catch (Exception ex)
            {
                // Errors from the native call or from reply parsing are logged and returned as -1.
                string Errmsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg ;
                return -1;
            }
            return 1;
        }


        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)             //联机查询交易
        {
            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";

            // RetType labels the form as a lookup while it is open.
            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new bankform = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            bankform.ShowDialog();
            _auo_param.RetType = "";
            if (bankform.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联查流水操作", "提示");
                }
                _auo_param.msg = "提示:取消银联查流水操作";
                return -1;
            }

            // The form's OrgReferNo is placed in the first 6-character reference slot, the same
            // slot void uses.
            string OrgSerialNo = bankform.OrgReferNo;  //原验证码

            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号

            String RequestTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Type code 0170, with the amount sent as 12 blanks instead of digits.
            StringBuilder cmd = new StringBuilder("0170" +  //交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              " ".PadRight(12, ' ') + //交易金额
                                              OrgSerialNo + //外部参考号
                                              " ".PadRight(12, ' ') + //授权号
                                              " ".PadRight(6, ' ') + //原交易批次号
                                              RequestTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //终端联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A
            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                long flag = card_trans(cmd, outData);
                // Success is judged by the same two-character code.
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询流水失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("查询流水失败", "提示");
                    }
                    _auo_param.msg = "查询流水失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]" ;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查询流水成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {    
                    MessageBox.Show("查询流水成功", "提示");
                }
                // A successful lookup returns the card number but no other reply field.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "查询流水成功！";
            }
            catch (Exception ex)
            {
                // Same handling as the other catches, with this method's name.
                string Errmsg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg ;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 银联结算交易
        /// </summary>
        /// <returns>交易结果</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)                     //结算交易
        {
            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";

            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号

            String RequestTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Type code 0192, with amount and all reference slots blank; only time, cashier, flow
            // and IDs are filled.
            StringBuilder cmd = new StringBuilder("0192" +   //交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A
                                              " ".PadRight(12, ' ') + //交易金额
                                              " ".PadRight(6, ' ') + //外部参考号
                                              " ".PadRight(12, ' ') + //授权号
                                              " ".PadRight(6, ' ') + //原交易批次号
                                              RequestTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //终端联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A
            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                long flag = card_trans(cmd, outData);
                // A failed settlement returns -1 with the terminal's 40-character description in
                // msg.
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("结算失败", "提示");
                    }
                    _auo_param.msg = "结算失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("结算成功", "提示");
                }
                // Reads the same 19-character span at offset 69 as the card-based operations.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "结算成功！";
            }
            catch (Exception ex)
            {
                // The catch reports through the global Debug flag, like the others.
                string Errmsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg;
                return -1;
            }
            return 1;
        }
       /// <summary>
        /// 银联签到交易
       /// </summary>
       /// <returns>交易结果</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param) 
        {
            _auo_param = auo_param;

            Km_IniFile auj_mainfile = new Km_IniFile("c:\\DAT\\config.ini");
            String Merld = auj_mainfile.ReadString("EPS", "MERID", " ".PadRight(15));            //商户号
            String Termld = auj_mainfile.ReadString("EPS", "TERMID", " ".PadRight(8));           //终端号
            String AdmDiv = "0";

            string CashNo = "".PadRight(6 - _auo_param.CashNo.Length) + _auo_param.CashNo; //柜员号
            string FlowNo = "".PadRight(6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo; //流水号

            String RequestTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Type code 0191, with the same blank layout as settlement.
            StringBuilder cmd = new StringBuilder("0191" +  //交易类型
                                              " ".PadRight(38, ' ') + //N/A
                                              " ".PadRight(108, ' ') + //N/A                                          
                                              " ".PadRight(12, ' ') + //交易金额
                                              " ".PadRight(6, ' ') + //外部参考号
                                              " ".PadRight(12, ' ') + //授权号
                                              " ".PadRight(6, ' ') + //原交易批次号
                                              RequestTime +  //交易时间
                                              CashNo + //柜员号
                                              FlowNo + //流水号
                                              "010000" + //终端联系方式
                                              Merld +  //银联商户号
                                              Termld +     //银联终端号
                                              AdmDiv +  //管理区域代码
                                              " ".PadRight(40, ' ')); //N/A
            StringBuilder outData = new StringBuilder(500);      //输出信息

            try
            {
                long flag = card_trans(cmd, outData);
                // The result code check is identical to the other operations.
                if (outData.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]");
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show("签到失败", "提示");
                    }
                    _auo_param.msg = "签到失败,描述" + outData.ToString().Substring(6, 40) + "!---[" + flag.ToString() + "]";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + flag.ToString() + "]");
                if (_auo_param.Debug == "YES")
                {
                    MessageBox.Show("签到成功", "提示");
                }
                // The same offset-69 read is applied to the sign-in reply.
                _auo_param.CardNo = outData.ToString(69, 19);
                _auo_param.msg = "签到成功！";
            }
            catch (Exception ex)
            {
                // Exceptions are logged with this method's name and return -1.
                string Errmsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Errmsg);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + Errmsg, "提示");
                }
                _auo_param.msg = "提示:" + Errmsg;
                return -1;
            }
            // Returns 1 only when the terminal answered "00".
            return 1;
        }
    }
}
