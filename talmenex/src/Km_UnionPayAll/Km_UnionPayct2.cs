/*
 * Drives a bank MIS POS terminal through the native BankTrans entry point of ICBCMIS.dll. Each
 * override first stores its parameter object in _auo_param. It may then show dialogs to collect
 * original-transaction data or a QR code. Next it concatenates space-padded fields, in a set
 * order, into one fixed-width request string and passes it to BankTrans with an OutputStruct that
 * the native side fills. A resp_code of "00" returns 1. Any other code, or an exception inside the
 * try block, returns -1 with the reason in msg. Sale, void, refund and reprint also hand back the
 * slip file path through PrintFile.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 工行CT2 MISPOS接口
    /// </summary>
    public class Km_UnionPayct2:Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the call in progress. Every public method assigns it
        /// before anything else, so msg, CardNo, RetType and PrintFile written through it land on
        /// the caller's object. The reference stays here after the call returns.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Descriptor string whose text after the asterisk equals this class's name.
        /// </summary>
        public static string UnionType = "CT2:工行MisPos接口*Km_UnionPayct2";

        /// <summary>
        /// Fixed-length ANSI record layout. Each ByValTStr field is marshalled as an inline
        /// character array of SizeConst length. The field order matches the order in which the
        /// methods below concatenate their request strings.
        /// </summary>
        public struct LinputData
        {
            /**终端号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string posid;
            /**收银员号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string operid;
            /**交易代码**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;
            /**交易金额**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /**小费金额**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string TipsAmount;
            /**撤销上一笔交易的日期**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_date;
            /**撤销上一笔交易的参考号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_reference;
            /**原预授权交易授权号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string PreAuthNo;
            /**原交易的终端号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string TerNo;
            /// <summary>
            /// Two-character field with no label. Every request built in this class fills it with
            /// two spaces.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string PayNo;
            /**2磁道**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;
            /** 3磁道**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;

            /**微信、支付宝付款码**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRCode;
            /**查询微信、支付宝交易流水号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;
            /**指定四位卡标识**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string QRCardNo;
            /**微信、支付宝ECR原流水报送**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string Order;
            /**交易通讯说明**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string SendMemo;
        }

        /// <summary>
        /// Reply record that BankTrans fills in place through its ref parameter. Every method reads
        /// resp_code for the outcome and resp_chin for the failure text. Sale, void and refund also
        /// read bank_code as the card number handed back to the caller.
        /// </summary>
        public struct OutputStruct
        {
            /**响应码**/ 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string resp_code;
            /**银行卡号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bank_code;
            /**银联卡号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            /**卡有效期**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            /**参考号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string reference;
            /**终端流水号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            /**交易金额**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /**发卡行简称**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string resp_chin;
            /**交易流水号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;
            /**商户号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string UserNo;
            /**终端号**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TerNo;
            /**交易类型**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string TransType;
            /**授权码**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szAuthNo;
            /**交易时间**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string szDateTime;
            /**实际交易金额**/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string realAmount;
        }

        /**
        * 业务处理函数
        * 功能:终端与主机交互， 收发联机报文
        * 入口参数:
        *	request: 输入报文(交易请求内容)
        *	response: 输出报文
        **/
        [DllImport(@"C:\icbcmis\ICBCMIS.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(StringBuilder request, ref OutputStruct response);

        /// <summary>
        /// 工行卡查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored before the library check so that the failure message below reaches the
            // caller's object.
            _auo_param = auo_param;
            // The library is loaded from this fixed path. Checking for the file here turns its
            // absence into an ordinary -1 result with a readable message, instead of an exception
            // at the first BankTrans call.
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // Receives BankTrans's int return code. That code is only written to the log; success
            // or failure is judged by resp_code alone.
            long a;

            // A balance query sends type "10" and carries no amount, so the amount and tip slots
            // are sent as blanks.
            string tran = "10";     //交易类型  
            // The variable names do not match the slots: to_acct fills the 12-character amount
            // slot and bank_no the 12-character tip slot, both blank here.
            string to_acct = new string(' ', 12);   //交易金额
            string bank_no = new string(' ', 12);   //小费金额
            string old_date = new string(' ', 8);   //撤销上一笔交易的日期
            string old_reference = new string(' ', 8);   //撤销上一笔交易的参考号
            string PreAuthNo = new string(' ', 6);   // 原预授权交易授权号
            string TerNo = new string(' ', 15);   //原交易的终端号
            string PayNo = new string(' ', 2);
            string Trk2 = new string(' ', 37);   // 2磁道
            string Trk3 = new string(' ', 104);   // 3磁道
            string QRCode = new string(' ', 100);   // 微信支付宝付款码
            string QRTradeNo = new string(' ', 100);   // 微信支付宝交易流水号
            string QRCardNo = new string(' ', 4);   // 指定4位卡标识
            string Order = new string(' ', 50);   // 微信支付宝ECR原流水报送
            string SendMemo = new string(' ', 60);   // 交易通讯说明
            // Terminal and cashier numbers are left-justified and right-padded to 8 characters;
            // for example, CashNo "12" becomes "12" followed by six spaces. A value longer than 8
            // makes the count negative, and the string constructor throws
            // ArgumentOutOfRangeException. That happens before the try block, so it reaches the
            // caller. A null value throws on Length in the same way.
            string cashNo = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            // The record has no delimiters, so position alone identifies each field. A segment of
            // the wrong width would shift every field after it. The order is terminal, cashier,
            // type, amount, tip, original date, original reference, pre-auth number, original
            // terminal, PayNo, track 2, track 3, QR code, QR trade number, card tag, order, memo.
            StringBuilder input = new StringBuilder(cashNo + operNo + tran + to_acct + bank_no + old_date + old_reference + PreAuthNo + TerNo + PayNo + Trk2 + Trk3 + QRCode + QRTradeNo + QRCardNo + Order + SendMemo);

            // Starts with null strings; BankTrans overwrites the fields through the ref parameter.
            OutputStruct outputs = new OutputStruct();
            try
            {
                // The full request is logged before the native call, so the sent record is in the
                // log even if the call throws or never returns.
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_balance传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                // Only the exact string "00" counts as success. A null resp_code also fails this
                // test and is reported with an empty description.
                if (outputs.resp_code != "00")
                {
                    // Logs the response code, the bank's description and BankTrans's return value
                    // together, so a failure can be matched to the terminal's reply.
                    Km_Log.WriteLog(String.Format("查余额失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "查余额失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + a + "]", "");
            }
            catch (Exception ex)
            {
                // Any exception from marshalling or the native call, such as a missing library or
                // entry point, ends the request with -1 and the exception text in msg.
                string Err_Msg = String.Format("UnionPay_Balance 返回查余数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;
            }

            // No balance figure is copied back to the caller; success only sets the message.
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// 银联卡消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // No file check precedes this request. If the library is absent, BankTrans throws
            // inside the try block and the catch returns -1.
            _auo_param = auo_param;
          

            long a;

            string buttonType = "";
            string buttonText = "";
            // MobilePay is parsed as an integer outside any try block, so an empty or non-numeric
            // value throws FormatException to the caller. A value of 2 or more opens the dialog
            // where the cashier picks the payment way.
            if (int.Parse(_auo_param.MobilePay )>= 2)
            {//1、是2- 微信 [F2]；3- 支付宝 [F3]；[END]取消
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                buttonType = frm.Returns;
                // RetType is cleared after the dialog closes, so whatever it held does not remain
                // on the parameter object during this sale.
                _auo_param.RetType = "";
            }
            string TransCode;
            string QRCode;
            string OrderNo;
            // Only this exact return text selects the QR branch. Any other value, including the
            // empty default when the dialog was never shown, falls through to a card sale.
            if (buttonType == "微信支付宝(F2)")
            {//N 微信拼接字符串:Y支付宝拼接字符
                // An empty Returns value from this input dialog is treated as cancellation, and no
                // request is sent.
                Km_UnionPaywayInfo frm1 = new Km_UnionPaywayInfo("N");
                frm1.ShowDialog();
                buttonText = frm1.Returns;
                if (buttonText == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                // Type "20" sends a QR sale. The scanned code fills the 100-character QR slot, and
                // the 50-character order slot stays blank.
                TransCode = "20";
                // A scanned code longer than 100 characters makes the pad count negative and
                // throws ArgumentOutOfRangeException before the try block.
                QRCode = buttonText + new string(' ', 100 - buttonText.Length); //微信支付宝付款码;
                OrderNo = new string(' ', 50);   // 微信支付宝流水号
                
            }
            else
            {
                // Type "05" sends a card sale. Here the QR slot stays blank and a generated order
                // number fills the order slot instead.
                TransCode = "05";

                DateTime dt = DateTime.Now;
                string Stime = dt.ToString("yyyyMMddHHmmss");//年月日时分秒
                // The order number is the 14-digit yyyyMMddHHmmss stamp followed by the last six
                // digits of FlowNo, zero-filled on the left. FlowNo "123" gives "000000123", and
                // Substring(3, 6) takes "000123". FlowNo "1234567" keeps "234567".
                string sFlowNo = Stime + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                // The 20-character order number is padded to the 50-character order slot.
                sFlowNo = sFlowNo + new string(' ', 50 - sFlowNo.Length);

                QRCode = new string(' ', 100);

                OrderNo = sFlowNo;   // ECR订单号/微信支付宝ECR原流水报送
            }

            string to_acct = new string(' ', 12);   //小费金额
            string old_date = new string(' ', 8);   //撤销上一笔交易的日期
            string old_reference = new string(' ', 8);   //撤销上一笔交易的参考号
            string PreAuthNo = new string(' ', 6);   // 原预授权交易授权号
            string TerNo = new string(' ', 15);   //原交易的终端号
            string PayNo = new string(' ', 2);
            string Trk2 = new string(' ', 37);   //银联卡2磁道  
            string Trk3 = new string(' ', 104);   //银联卡3磁道 
            string QRTradeNo = new string(' ', 100);   // 微信支付宝交易流水号
            string QRCardNo = new string(' ', 4);   // 指定4位卡标识
            
            string SendMemo = new string(' ', 60);   // 交易通讯说明

            string cashNo = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            // SaleMoney is scaled to cents, and Convert.ToInt32 rounds to the nearest integer,
            // with halves going to the even neighbour. For example, 12.345 yields 1234. An amount
            // from 21474836.48 upward throws OverflowException before the try block.
            int intAmount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Zero-pads the cents to 12 digits: 1234 becomes "000000001234".
            string saleMoney = intAmount.ToString("000000000000");

            // Here to_acct is the blank tip slot that follows the amount. Either QRCode or OrderNo
            // carries content, depending on the branch taken above.
            StringBuilder input = new StringBuilder(cashNo + operNo + TransCode + saleMoney + to_acct + old_date + old_reference + PreAuthNo + TerNo + PayNo + Trk2 + Trk3 + QRCode + 
                QRTradeNo + QRCardNo + OrderNo + SendMemo);

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_sale传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("消费失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "消费失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + a + "]", "");
                // The card number is copied back only after a "00" reply.
                _auo_param.CardNo = outputs.bank_code;
                
            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Sale 返回消费数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;

            }

            // The library writes the transaction slip to this file. If the file is missing, that
            // is only logged and does not fail the sale.
            string strThermalPrintFile = @"C:\icbcmis\P_TackSingle.txt";
            if (!(File.Exists(strThermalPrintFile)))
            {
                Km_Log.WriteLog("打印文件" + strThermalPrintFile + "不存在!");
            }
            // The sale assigns PrintFile whether or not the file exists. Void, refund and reprint
            // assign it only when the file is present.
            auo_param.PrintFile = strThermalPrintFile;
            _auo_param.msg = "消费成功!";
            return 1;

        

        }

        /// <summary>
        /// 银联卡撤销交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // RetType is set on the parameter object before that object is passed to the form.
            _auo_param.RetType ="撤消交易";
            // The second argument tells the form to collect only the original reference number, 8
            // characters long.
            Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            frm1.ShowDialog();

            long a;
            string to_acct;
            string bank_no;
            string TransCode;
            string sref;
            string express;
            string saleMoney;
            //撤销上一笔交易信息
            string OrgSerialNo = frm1.OrgSerialNo;
            // An empty OrgSerialNo is read as the cashier cancelling, and nothing is sent.
            if (OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡撤销操作";
                return -1;
            }

            // Type "03" sends a void of an earlier card transaction.
            TransCode = "03";

            // Here to_acct and bank_no hold the padded terminal and cashier numbers for the first
            // two 8-character slots, not amounts.
            to_acct = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            bank_no = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            DateTime dt = DateTime.Now;
            string Stime = dt.ToString("yyyyMMddHHmmss");//年月日时分秒
            // Builds the same stamp-plus-six-digit order number as the card sale, padded to 50
            // characters.
            sref = Stime + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            sref = sref + new string(' ', 50 - sref.Length);

            // Same cents conversion and 12-digit zero fill as the sale; for example, 8.5 becomes
            // "000000000850".
            int intAmount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = intAmount.ToString("000000000000");
          
           

            // The original reference is left-justified in 8 characters. A longer value throws
            // ArgumentOutOfRangeException before the try block.
            express = OrgSerialNo + new string(' ', 8 - OrgSerialNo.Length);

            // The void record is terminal, cashier, "03", amount, blank tip and date, then the
            // original reference. Blanks follow up to the order slot, which carries sref, and the
            // blank memo ends the record.
            StringBuilder input = new StringBuilder(to_acct + bank_no + TransCode + saleMoney + new string(' ', 12) + new string(' ', 8) + express  + new string(' ', 6) + new string(' ', 15) + new string(' ', 2) + new string(' ', 37) +
                                                    new string(' ', 104) + new string(' ', 100) + new string(' ', 100) + new string(' ', 4) + sref + new string(' ', 60));

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Recall传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("撤消失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "撤消失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + a + "]", "");
                // As with the sale, the card number from the reply is copied back only on success.
                _auo_param.CardNo = outputs.bank_code;

            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Recall 返回撤消数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;

            }

            // PrintFile is assigned only when the slip file exists; otherwise the caller's
            // previous value stays.
            string strThermalPrintFile = @"C:\icbcmis\P_TackSingle.txt";
            if (!(File.Exists(strThermalPrintFile)))
            {
                Km_Log.WriteLog("打印文件" + strThermalPrintFile + "不存在!");
            }
            else
                auo_param.PrintFile = strThermalPrintFile;
            _auo_param.msg = "撤消成功!";
            return 1;
        }


        /// <summary>
        /// Asks first whether the cashier wants a void or a refund, and hands voids to
        /// UnionPay_Recall. Otherwise it builds a QR refund ("21") or a card refund ("04") and
        /// sends it through the same BankTrans and resp_code flow.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            long a;
            string to_acct;
            string bank_no;
            string TransCode;
            string sref;
            string express;
            string old_date;   //撤销上一笔交易的日期
            string old_reference;   //撤销上一笔交易的参考号
            string QRTradeNo;   // 微信支付宝交易流水号

            int intAmount;
            string saleMoney;

            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // The cashier chooses between void and refund here, before any payment-way dialog
            // opens.
            Km_UnionRetTypeSelect frm = new Km_UnionRetTypeSelect();
            frm.ShowDialog();
            string retType = frm.Returns;
            string buttonType = "";
            string buttonText = "";
            // Only the exact text "撤消交易" reroutes the call to the void. A null or any other text
            // continues as a refund.
            if (retType != null && retType == "撤消交易")//1：撤消交易,   2:退货
            {
                // UnionPay_Recall repeats the library check and reassigns _auo_param, and its
                // result is returned unchanged.
                return UnionPay_Recall(_auo_param);
            }
            // Same integer parse of MobilePay as the sale. A non-numeric value throws
            // FormatException to the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//1、是2- 微信 [F2]；3- 支付宝 [F3]；[END]取消
                Km_UnionPayway frm1 = new Km_UnionPayway(_auo_param);
                frm1.ShowDialog();
                buttonType = frm1.Returns;
            }
           

            if (buttonType == "微信支付宝(F2)")//微信支付宝(F2)
            {//N 微信拼接字符串:Y支付宝拼接字符
                // An empty return from this input dialog cancels the QR refund before any request
                // is built.
                Km_UnionPaywayInfo frm2 = new Km_UnionPaywayInfo("N1");
                frm2.ShowDialog();
                buttonText = frm2.Returns;
                if (buttonText == "")
                {
                    _auo_param.msg = "取消二维码退货操作";
                    return -1;
                }

                // Type "21" sends the QR refund. The original date, reference and terminal slots
                // stay blank, and the trade number carries the reference instead.
                TransCode = "21";

                old_date = new string(' ', 8);
                old_reference = new string(' ', 8);
                express = new string(' ', 15);
                // The scanned trade number is placed at the start of the QR trade-number position,
                // followed by spaces.
                QRTradeNo = buttonText + new string(' ', 100); //微信支付宝交易流水号
                sref = new string(' ', 50);
            }
            else
            {
                // RetType is set on the parameter object before it is passed to the form below.
                _auo_param.RetType ="退货";
                // The form is asked for the original reference (8 characters), original date (8)
                // and original terminal number (15).
                Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/原终端号_15");
                frm1.ShowDialog();
                //撤销上一笔交易信息
                string OrgSerialNo = frm1.OrgSerialNo;
                // OrgAuthId fills the original-date slot and OrgReferNo the original-terminal slot
                // below; OrgSerialNo becomes the original reference.
                string StrAuthId = frm1.OrgAuthId;
                string StrReferNo = frm1.OrgReferNo;
                // An empty OrgSerialNo is read as cancellation. OrgAuthId and OrgReferNo are not
                // checked here.
                if (OrgSerialNo == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }

                // Type "04" sends a card refund against the original reference, date and terminal
                // collected above.
                TransCode = "04";

                // Unlike the void, these three values are right-justified with leading spaces; for
                // example, a 6-character OrgAuthId becomes two spaces plus the value. A value
                // longer than its slot throws ArgumentOutOfRangeException before the try block.
                old_date = new string(' ', 8 - StrAuthId.Length) + StrAuthId;
                old_reference = new string(' ', 8 - OrgSerialNo.Length) + OrgSerialNo;
                express = new string(' ', 15 - StrReferNo.Length) + StrReferNo;
                QRTradeNo = new string(' ', 100);
                DateTime dt = DateTime.Now;
                string Stime = dt.ToString("yyyyMMddHHmmss");//年月日时分秒
                // Same stamp-plus-six-digit order number as the sale, placed in the order slot for
                // the card refund.
                sref = Stime + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                sref = sref + new string(' ', 50 - sref.Length);
            }

           
            // Terminal and cashier numbers fill the first two 8-character slots, as in the void.
            to_acct = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            bank_no = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            // Same cents conversion and 12-digit zero fill as the sale.
            intAmount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = intAmount.ToString("000000000000");

            // The refund record is terminal, cashier, type, amount, blank tip, old_date,
            // old_reference, blank pre-auth, then express in the original-terminal position.
            // Blanks follow through the tracks and the QR code, then come QRTradeNo, the blank
            // card tag, sref, and finally 50 and 60 blanks.
            StringBuilder input = new StringBuilder(to_acct + bank_no + TransCode + saleMoney + new string(' ', 12) + old_date + old_reference + new string(' ', 6) + express + new string(' ', 2) + new string(' ', 37) +
                                                     new string(' ', 104) + new string(' ', 100) + QRTradeNo + new string(' ', 4) + sref + new string(' ', 50)+new string(' ', 60));

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Return传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("退货失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "退货失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + a + "]", "");
                // The card number from the reply is copied back only after a "00" reply.
                _auo_param.CardNo = outputs.bank_code;

            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Return 返回退货数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;

            }

            // PrintFile is assigned only when the slip file exists.
            string strThermalPrintFile = @"C:\icbcmis\P_TackSingle.txt";
            if (!(File.Exists(strThermalPrintFile)))
            {
                Km_Log.WriteLog("打印文件" + strThermalPrintFile + "不存在!");
            }
            else
                auo_param.PrintFile = strThermalPrintFile;
            _auo_param.msg = "退货成功!";
            return 1;
        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in follows the same shape as the balance query. Only the type code and the log
            // and message texts differ.
            _auo_param = auo_param;
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long a;

            // Type "09" sends the sign-in. Every slot except terminal and cashier is blank.
            string tran = "09";     //交易类型  
            string to_acct = new string(' ', 12);   //交易金额
            string bank_no = new string(' ', 12);   //小费金额
            string old_date = new string(' ', 8);   //撤销上一笔交易的日期
            string old_reference = new string(' ', 8);   //撤销上一笔交易的参考号
            string PreAuthNo = new string(' ', 6);   // 原预授权交易授权号
            string TerNo = new string(' ', 15);   //原交易的终端号
            string PayNo = new string(' ', 2);
            string Trk2 = new string(' ', 37);   // 2磁道
            string Trk3 = new string(' ', 104);   // 3磁道
            string QRCode = new string(' ', 100);   // 微信支付宝付款码
            string QRTradeNo = new string(' ', 100);   // 微信支付宝交易流水号
            string QRCardNo = new string(' ', 4);   // 指定4位卡标识
            string Order = new string(' ', 50);   // 微信支付宝原流水报送
            string SendMemo = new string(' ', 60);   // 交易通讯说明
            // A terminal or cashier number longer than 8 characters throws before the try block,
            // as in the balance query.
            string cashNo = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            StringBuilder input = new StringBuilder(cashNo + operNo + tran + to_acct + bank_no + old_date + old_reference + PreAuthNo + TerNo + PayNo + Trk2 + Trk3 + QRCode + QRTradeNo + QRCardNo + Order + SendMemo);

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Signin传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("签到失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "签到失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + a + "]", "");
            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Signin 返回签到数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;
            }

            // Sign-in returns nothing to the caller but this message and the result code.
            _auo_param.msg = "签到成功!";
            return 1;
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprint asks for an original reference and returns the slip file; no amount is sent.
            _auo_param = auo_param;
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            // RetType is set on the parameter object before it is passed to the form below.
            _auo_param.RetType ="重打印";
            // As in the void, the form is asked only for the 8-character original reference.
            Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            frm1.ShowDialog();

            long a;
            string to_acct;
            string bank_no;
            string TransCode;
            string express;
            //撤销上一笔交易信息
            string OrgSerialNo = frm1.OrgSerialNo;
            // An empty reference is read as the cashier cancelling the reprint.
            if (OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡重打印操作";
                return -1;
            }
            // Type "13" sends the reprint, with blank amount and tip slots.
            TransCode = "13";
            to_acct = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            bank_no = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            // The reference is left-justified in 8 characters and placed in the original-reference
            // position. A longer value throws before the try block.
            express = OrgSerialNo + new string(' ', 8 - OrgSerialNo.Length);


            // Record: terminal, cashier, "13", 12 blank amount characters, 12 blank tip
            // characters, 8 blank date characters, the reference, then blanks through the memo.
            StringBuilder input = new StringBuilder(to_acct + bank_no + TransCode + new string(' ', 12) + new string(' ', 12) + new string(' ', 8) + express + new string(' ', 6) + new string(' ', 15) + new string(' ', 2) + new string(' ', 37) +
                                                    new string(' ', 104) + new string(' ', 100) + new string(' ', 100) + new string(' ', 4) + new string(' ', 50) + new string(' ', 60));

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Reprint传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("重打印失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "重打印失败!" + outputs.resp_chin;
                    return -1;
                }
                // Unlike the sale, the void and the refund, the reprint does not copy a card
                // number back.
                Km_Log.WriteLog("重打印成功!---[" + a + "]", "");

            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Reprint 返回重打印数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;

            }

            // PrintFile is assigned only when the slip file exists.
            string strThermalPrintFile = @"C:\icbcmis\P_TackSingle.txt";
            if (!(File.Exists(strThermalPrintFile)))
            {
                Km_Log.WriteLog("打印文件" + strThermalPrintFile + "不存在!");
            }
            else
                auo_param.PrintFile = strThermalPrintFile;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement follows the same shape as the balance query and the sign-in.
            _auo_param = auo_param;
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long a;

            // Type "14" sends the settlement. Only terminal and cashier are filled.
            string tran = "14";     //交易类型  
            string to_acct = new string(' ', 12);   //交易金额
            string bank_no = new string(' ', 12);   //小费金额
            string old_date = new string(' ', 8);   //撤销上一笔交易的日期
            string old_reference = new string(' ', 8);   //撤销上一笔交易的参考号
            string PreAuthNo = new string(' ', 6);   // 原预授权交易授权号
            string TerNo = new string(' ', 15);   //原交易的终端号
            string PayNo = new string(' ', 2);
            string Trk2 = new string(' ', 37);   // 2磁道
            string Trk3 = new string(' ', 104);   // 3磁道
            string QRCode = new string(' ', 100);   // 微信支付宝付款码
            string QRTradeNo = new string(' ', 100);   // 微信支付宝交易流水号
            string QRCardNo = new string(' ', 4);   // 指定4位卡标识
            string Order = new string(' ', 50);   // 微信支付宝原流水报送
            string SendMemo = new string(' ', 60);   // 交易通讯说明

            string cashNo = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            StringBuilder input = new StringBuilder(cashNo + operNo + tran + to_acct + bank_no + old_date + old_reference + PreAuthNo + TerNo + PayNo + Trk2 + Trk3 + QRCode + QRTradeNo + QRCardNo + Order + SendMemo);

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Settle传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("结算失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "结算失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + a + "]", "");
            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Settle 返回结算数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;
            }

            // No settlement totals are copied back; success only sets the message.
            _auo_param.msg = "结算成功!";
            return 1;
        }


        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // Queries a QR transaction by its trade number after the library check.
            _auo_param = auo_param;
            if (!(File.Exists(@"C:\icbcmis\ICBCMIS.dll")))
            {
                _auo_param.msg = @"C:\icbcmis 目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // Collects the trade number in the same "N1" mode used by the QR refund. An empty
            // return cancels the query.
            Km_UnionPaywayInfo frm1 = new Km_UnionPaywayInfo("N1");
            frm1.ShowDialog();

            long a;
            string to_acct;
            string bank_no;
            string TransCode;
            string saleMoney;
            string orderNo;
            string buttonText = frm1.Returns;
            if (buttonText == "")
            {
                _auo_param.msg = "取消二维码查询操作";
                return -1;
            }

            // The query sends type "21", the same code the QR refund sends, along with the sale
            // amount.
            TransCode = "21";

            to_acct = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            bank_no = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);

            // Same cents conversion and 12-digit zero fill as the sale.
            int intAmount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = intAmount.ToString("000000000000");
            // The trade number, followed by spaces, is placed in the QR trade-number position of
            // the record.
            orderNo = buttonText + new string(' ', 100);

            // Record: terminal, cashier, "21", amount, then blank tip, date, reference, pre-auth,
            // terminal, PayNo, tracks and QR code. Next come orderNo, the blank card tag, the
            // blank order and the blank memo.
            StringBuilder input = new StringBuilder(to_acct + bank_no + TransCode + saleMoney + new string(' ', 12) + new string(' ', 8) + new string(' ', 8)  + new string(' ', 6) + new string(' ', 15) + new string(' ', 2) + new string(' ', 37) +
                                                    new string(' ', 104) + new string(' ', 100) + orderNo + new string(' ', 4) + new string(' ', 50) + new string(' ', 60));

            OutputStruct outputs = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", string.Format("ct2.uf_Search_Sale传入参数：{0}", input.ToString()));
                a = BankTrans(input, ref outputs);

                if (outputs.resp_code != "00")
                {
                    Km_Log.WriteLog(String.Format("二维码查询失败：[{0}],描述{1}!---[{2}]", outputs.resp_code, outputs.resp_chin, a), "");
                    _auo_param.msg = "二维码查询失败!" + outputs.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("二维码查询成功!---[" + a + "]", "");

            }
            catch (Exception ex)
            {
                string Err_Msg = String.Format("UnionPay_Search_Sale 返回二维码查询数据异常:{0}", ex.Message.ToString());
                Km_Log.WriteLog("UnionPay", Err_Msg);
                _auo_param.msg = "提示:" + Err_Msg;
                return -1;

            }

            // The query result is not copied back; the caller only receives the message and the
            // result code.
            _auo_param.msg = "二维码查询成功!";
            return 1;
        }
    }
}
