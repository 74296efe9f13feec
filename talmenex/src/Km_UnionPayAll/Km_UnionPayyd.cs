/*
 * Drives a bank card terminal through one native entry point, Yada_Mpos, for sale, void, refund,
 * reprint, balance query, transaction query and settlement. Each override stores its parameter
 * object in _auo_param and checks that libmpos.dll is in the current directory. It then builds one
 * fixed-width, space-padded request that starts with a two-digit transaction code and is 202
 * characters long when every field fits its width, and passes it with an empty YDOutputStruct.
 * Success needs both a zero return from the native call and "00" in szResult; anything else sets
 * msg and returns -1. Void, refund, sale and chosen-voucher reprint can first show modal dialogs,
 * and the printing operations point PrintFile at print.txt when that file exists.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Management;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// 亚大中国银行
    public class Km_UnionPayyd : Km_UnionPayClass
    {
        /// ----------------------------------2.签购单信息----------------------------------每笔交易的签购单信息
        public struct YDOutputStruct
        {        
            /// <summary>
            /// Fields are marshalled in declaration order as inline ANSI buffers, and ByValTStr
            /// keeps one of the SizeConst bytes for the terminating null, so szPackType holds at
            /// most 2 characters. The sizes add up to 389 bytes, and any change in order or size
            /// shifts every later field the native call writes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szPackType;     /// 3 返回值 应答报文类别

            /// <summary>
            /// Every method treats "00" here as success, once the native call has returned 0. With
            /// SizeConst 3 the code is two characters plus the null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szResult;       /// 返回值 应答码
            
            /// <summary>
            /// This text goes into msg and the log after a failure. The buffer is 41 bytes
            /// including the null, so multi-byte characters fit fewer than 40.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szCHNResult;    /// 返回值 中文返回吗

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szCardNo;        /// 20 交易银行卡号

            /// <summary>
            /// Four YYMM digits plus the null terminator make the 5.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szExpr;          /// 5 持卡人帐户的有效期 YYMM

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szMerchantName;  /// 41 商户名 固定字符串：其他地区/广州市支行YL

            /// <summary>
            /// Fifteen characters plus the null make the 16.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szMerchant;      /// 16 商户号 自动生成（15位）

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTermId;        /// 控制台的演示终端号
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szBankName;      /// 发卡银行 发卡银行名称，如未知交易请显示“境外卡”，若没收到该字段则此处为空

            /// <summary>
            /// A two-letter code plus the null fills the 3.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szCardType;      ///3 CO:贷记卡 DE:借记卡 RE充值卡

            /// <summary>
            /// Fourteen digits of yyyymmddhhmmss plus the null make the 15.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string szChargeDateTime;/// 15 交易时间 yyyymmddhhmmss

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;     /// 13 检索参考号/交易参考号 交易不成功此字段为空

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szAuthId;    /// 7 授权码 crtl+F查询返回中无该字段，保险批单号，交易不成功此字段无内容

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;  /// 7 交易流水号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szSeqNo;          /// 7
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szBatchNo;   /// 7 交易批次号

            /// <summary>
            /// Twelve digits plus the null, the same width as the amount field written into every
            /// request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szAmount;           /// 13 交易金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szDesktopNo;   /// 9 桌台号（收银台号）

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string szOperator;      /// 10 收银员号

            /// <summary>
            /// Only one character fits before the null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTranFlag;      /// 2 交易种类

            /// <summary>
            /// Three 49-byte reserved buffers end the layout; they still count toward the struct
            /// size the library writes into.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string szAppend1;       /// 保留

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string szAppend2;       /// 保留

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string szAppend3;       /// 保留
        }

        /// <summary>
        /// Every operation goes through this single call. The StringBuilder carries the request as
        /// ANSI text, and the struct is passed by reference so the library fills it in place. A
        /// return of 0 only means the call itself completed; szResult still decides the transaction
        /// outcome.
        /// </summary>
        [DllImport("libmpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Yada_Mpos(StringBuilder inputData, ref YDOutputStruct outputData);

        /// <summary>
        /// Parameter object of the current call. Each public method assigns it first, and results
        /// are written back through its msg and PrintFile members.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Static descriptor string; the text after the asterisk is this class's name.
        /// </summary>
        public static string UnionType = "YD:亚大中国银行mispos_V1.63*Km_UnionPayyd"; // 组件说明
        /// 银联余额
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Balance request: "02", a space, twelve zeros, a space, 68 blanks, cashier padded to
            // 9, operator padded to 10 and 99 blanks, so 2+1+12+1+68+9+10+99 = 202 characters.
            // CashNo must be at most 9 and OperNo at most 10 characters. A longer value makes the
            // pad count negative, and new string throws before the try is entered.
            _auo_param = auo_param;
            // The library is looked for in the process's current directory, which need not be the
            // executable's folder. If it is missing, the method returns -1 before any dialog or
            // native call.
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            //余额查询的结构为:交易代码(2)+金额(12固定000000000000)+商户订单号(无效用68个空格)+收银台(9)+操作员(10)+预留字段(99个空格)
            StringBuilder sb = new StringBuilder("02" + " " + "000000000000" + " " + new string(' ', 68) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            // The native call fills this struct in place, and szResult is read on both the success
            // and the failure branch.
            YDOutputStruct YD = new YDOutputStruct(); ;

            try
            {
                // Only the request text and the response code are logged, not the rest of YD.
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Balance 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Balance 传出参数：" + YD.szResult.ToString(), null);
                // There are two failure levels. A nonzero rtn means the native call failed, while
                // rtn 0 with a code other than "00" is a declined transaction. Both return -1 with
                // the code and the Chinese description in msg.
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "查询余额失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询余额失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }
                // No balance amount is read from YD, so the caller gets only this message and the
                // value 1.
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                // Any exception from the native call or from reading YD ends here. It is logged
                // and turned into msg, and the method returns -1.
                string Returns = "UnionPay_Balance 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联撤消交易
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Void: a modal dialog first asks for the original voucher number, then code 01 is
            // sent with the current amount and that number.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            // RetType is set only while the dialog is open; the form receives _auo_param, and the
            // value is cleared as soon as ShowDialog returns.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new tmp_ckfrom = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            tmp_ckfrom.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns is taken as the user cancelling, and nothing is sent to the
            // terminal.
            if (tmp_ckfrom.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // Yuan to fen: "12.34" gives 1233.9999999999998, and Convert.ToInt32 rounds to the
            // nearest integer, so the amount is 1234 and the field is "000000001234". Amounts
            // above 21474836.47 overflow Int32. This conversion and the padding run before the
            // try, so a bad SaleMoney or an overlong field throws to the caller.
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            // The format zero-pads to 12 digits. A non-negative Int32 has at most 10 digits, so
            // the field is always exactly 12 wide.
            String strMoney = Money.ToString("000000000000");
            // The voucher number is padded to 7 characters, so "123456" becomes "123456 ", and it
            // may be at most 7 long. The 25 blanks, these 7 and the 36 blanks that follow fill the
            // same 68-character block that Balance leaves blank, which keeps the request at 202
            // characters.
            string LsNos = tmp_ckfrom.OrgSerialNo + new string(' ', (7 - tmp_ckfrom.OrgSerialNo.Length));
            StringBuilder sb = new StringBuilder("01" + " " + strMoney + " " + new string(' ', 25) + LsNos + new string(' ', 36) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Recall 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                // Void, refund, sale, settlement and both reprints call UnionPay_Delay(500) after
                // the native call; Balance and Search_Sale do not.
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Recall 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "撤销交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                    _auo_param.msg = "撤销交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }

                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                // print.txt is looked for in the current directory only after a success. If it is
                // absent, PrintFile is not touched here and the method still returns 1.
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;

                Km_Log.WriteLog("UnionPay", "撤销成功!", null);
                _auo_param.msg = "撤消交易完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Recall 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprint without a dialog: code 15 is sent with the fixed voucher field "000000 "
            // instead of a number typed by the user as in UnionPay_Reprint_Anyone.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            //重打印的结构为:交易代码(2)+金额(12)+商户订单号(25个空格)+原票据号(6)+原参考号(12个空格)
            //+需要打印的商户订单号(36个空格)+收银台控制台号(9)+收银员(10)+交易类型(29个空格)+扩展(36个空格)
            string LsNo = "";

            // The amount is converted the same way as in UnionPay_Recall, so the same limits on
            // SaleMoney apply.
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            // Six zeros plus a space keep the field 7 characters wide, the width the dialog paths
            // pad to.
            LsNo = "000000 ";
            StringBuilder sb = new StringBuilder("15" + " " + strMoney + " " + new string(' ', 25) + LsNo + new string(' ', 36) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Reprint 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Reprint 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "重打印失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }

                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                // Same print.txt rule as in UnionPay_Recall.
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;

                Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                _auo_param.msg = "重打印操作完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Reprint 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联任意重打印
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Reprint of a chosen voucher: the dialog supplies OrgSerialNo, which goes under code
            // 15 into the same 7-character slot that a void uses.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            // RetType marks the dialog as a reprint and is cleared once it closes, as in
            // UnionPay_Recall.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new tmp_ckfrom = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            tmp_ckfrom.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled, and the method returns -1 without
            // calling the library.
            if (tmp_ckfrom.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }

            //重打印的结构为:交易代码(2)+金额(12)+商户订单号(25个空格)+原票据号(6)+原参考号(12个空格)
            //+需要打印的商户订单号(36个空格)+收银台控制台号(9)+收银员(10)+交易类型(29个空格)+扩展(36个空格)
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            // A voucher number longer than 7 characters makes the pad count negative and throws
            // outside the try.
            string LsNos = tmp_ckfrom.OrgSerialNo + new string(' ', (7 - tmp_ckfrom.OrgSerialNo.Length));
            StringBuilder sb = new StringBuilder("15" + " " + strMoney + " " + new string(' ', 25) + LsNos + new string(' ', 36) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Reprint_Anyone 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Reprint_Anyone 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "重打印失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }
                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;

                Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                _auo_param.msg = "重打印操作完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Reprint_Anyone 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联退款交易
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund: a type dialog first chooses between void and refund, and a void is handed to
            // UnionPay_Recall. Otherwise original card data, or a wallet or QR entry, is gathered,
            // and code 05 is sent.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            // All original-transaction values start empty so the padding below works on every
            // path. On the wallet and QR paths they stay empty and become blocks of spaces.
            string PayWay = "";
            string Bef_YFS_OrgTraceNo = "";
            string Bef_OrgSerialNo = "";
            string Bef_OrgAuthId = "";
            string Bef_OrgChargeDate = "";
            string Bef_OrgTime = "";
            string WXType = "";

            Km_UnionRetTypeSelect tmp_type = new Km_UnionRetTypeSelect();
            tmp_type.ShowDialog();
            // An empty Returns means the selection dialog was cancelled.
            if (tmp_type.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (tmp_type.Returns == "撤消交易")
            {
                // UnionPay_Recall repeats the library check and shows its own voucher dialog; its
                // result is returned unchanged.
                return UnionPay_Recall(_auo_param);
            }
            else
            {
                // MobilePay must parse as an integer or int.Parse throws to the caller. Below 2 no
                // payment-way dialog appears, PayWay stays empty and the card refund dialog in the
                // final else is used.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway tmp = new Km_UnionPayway(_auo_param);
                    tmp.ShowDialog();
                    PayWay = tmp.Returns;
                }
                // The exact button captions select the branch. The info forms get "W1" or "N1"
                // here, while UnionPay_Sale passes "W" and "N".
                if (PayWay == "微信支付宝(F2)")
                {
                    Km_UnionPaywayInfo tmp_file = new Km_UnionPaywayInfo("W1");
                    tmp_file.ShowDialog();
                    WXType = tmp_file.Returns;
                }
                else if (PayWay == "银联二维码(F3)")
                {
                    Km_UnionPaywayInfo tmp_file = new Km_UnionPaywayInfo("N1");
                    tmp_file.ShowDialog();
                    WXType = tmp_file.Returns;
                }
                else
                {
                    //选择了重复的发票号，需要从之前的交易取得：原流水号、原授权号、原参考号、原交易日期
                    _auo_param.RetType = "退货";
                    Km_UnionRetMemoBankForm_new tmp_ckfrom = new Km_UnionRetMemoBankForm_new(_auo_param, "原流水号_6/原授权号_6/原交易日期_14/");
                    tmp_ckfrom.ShowDialog();
                    _auo_param.RetType = "";
                    if (tmp_ckfrom.Returns == "")
                    {
                        _auo_param.msg = "取消银联退货交易操作";
                        return -1;
                    }
                    // The serial number and authorization id are copied as typed and must each be
                    // at most 7 characters for the padding below.
                    Bef_OrgSerialNo = tmp_ckfrom.OrgSerialNo;
                    Bef_OrgAuthId = tmp_ckfrom.OrgAuthId;
                    // OrgReferNo is split into its first 8 and next 6 characters, so it must be at
                    // least 14 long or Substring throws outside the try. For example,
                    // "12345678901234" gives "12345678" and "901234".
                    Bef_YFS_OrgTraceNo = tmp_ckfrom.OrgReferNo.Substring(0, 8);
                    Bef_OrgChargeDate = tmp_ckfrom.OrgReferNo.Substring(8, 6);
                }
            }

            // The widths are serial 7, auth 7, then 13 blanks, trace 9 and date 7; with the 25
            // leading blanks they fill the 68-character block (25+7+7+13+9+7). WXType gets 34 and
            // the trailing 65 blanks complete the 99-character tail, keeping the request at 202
            // characters. Any value longer than its width makes new string throw.
            Bef_OrgSerialNo += new string(' ', (7 - Bef_OrgSerialNo.Length));
            Bef_OrgAuthId += new string(' ', (7 - Bef_OrgAuthId.Length));
            Bef_YFS_OrgTraceNo += new string(' ', (9 - Bef_YFS_OrgTraceNo.Length));
            Bef_OrgChargeDate += new string(' ', (7 - Bef_OrgChargeDate.Length));
            WXType += new string(' ', (34 - WXType.Length));

            //退货的结构为:交易代码(2)+金额(12)+商户订单号(25个空格)+原票据号(6)+原参考号(12个空格) +需要打印的商户订单号(36个空格)
            //+收银台控制台号(9)+收银员(10)+外卡时为授权号(7)，需要打印的外卡商户订单号(36)+需要打印的备注(29)+扩展预留字段(35个空格)
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            StringBuilder sb = new StringBuilder("05" + " " + strMoney + " " + new string(' ', 25) + Bef_OrgSerialNo + Bef_OrgAuthId +
                new string(' ', 13) + Bef_YFS_OrgTraceNo + Bef_OrgChargeDate + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + WXType + new string(' ', 65));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Return 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Return 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败：" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "退货失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败：" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }

                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                // Same print.txt rule as in UnionPay_Recall; on failure or exception PrintFile is
                // not set.
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;

                Km_Log.WriteLog("UnionPay", "退货成功!", null);
                _auo_param.msg = "退货操作完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Return 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联消费交易
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale: code 00 is sent with the amount. When MobilePay is 2 or more, a payment-way
            // dialog can add a wallet or QR entry in the last 65 characters of the request.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string WXType = "";
            string PayWay = "";
            // 如果是移动支付，并且要进入支付方式界面选择
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // If the choice is neither the wallet nor the QR caption, WXType stays empty and
                // the request goes out with a blank tail.
                Km_UnionPayway tmp = new Km_UnionPayway(_auo_param);
                tmp.ShowDialog();
                PayWay = tmp.Returns;

                if (PayWay == "微信支付宝(F2)")
                {
                    Km_UnionPaywayInfo tmp_file = new Km_UnionPaywayInfo("W");
                    tmp_file.ShowDialog();
                    WXType = tmp_file.Returns;
                }
                else if (PayWay == "银联二维码(F3)")
                {
                    Km_UnionPaywayInfo tmp_file = new Km_UnionPaywayInfo("N");
                    tmp_file.ShowDialog();
                    WXType = tmp_file.Returns;
                }
            }

            // WXType is padded to 65 and comes after 34 blanks, so the tail is 99 wide as in the
            // other requests; an entry longer than 65 characters throws.
            WXType += new string(' ', (65 - WXType.Length));

            //消费的结构为:交易代码(2)+金额(12)+商户订单号(30)+需要打印的商户订单号(36)+收银台(9)+操作员(10)+备注(29)+二维码(35)
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            // The 68 blanks sit where void and refund carry original data, so
            // 2+1+12+1+68+9+10+34+65 = 202 characters.
            StringBuilder sb = new StringBuilder("00" + " " + strMoney + " " + new string(' ', 68) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 34) + WXType);

            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Sale 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Sale 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败：" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "消费失败：" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败：" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }
                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                // Same print.txt rule as in UnionPay_Recall.
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;

                Km_Log.WriteLog("UnionPay", "消费成功!", null);
                _auo_param.msg = "刷卡消费完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Sale 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联查询 检查以前有没有消费，没有不能退货和撤消
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // Transaction query with code 17 and the current amount. Like Balance, it calls no
            // delay, sets no PrintFile and reads only szResult and szCHNResult.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            //查询的结构为:交易代码(2)+金额(12)+商户订单号(30)+收银台(9)+操作员(10)+备注(29)+二维码(35)
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            // The layout matches Balance except for the code and the real amount, so the same
            // length limits on CashNo and OperNo apply.
            StringBuilder sb = new StringBuilder("17" + " " + strMoney + " " + new string(' ', 68) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Search_Sale 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Search_Sale 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "交易查询失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "交易查询失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "交易查询成功!", null);
                _auo_param.msg = "查询操作完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Search_Sale 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
        /// 银联结算 
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement with code 18: the amount from SaleMoney is sent as in the other requests,
            // and a success points PrintFile at print.txt when that file exists.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }

            //结算的结构为:交易代码(2)+金额(12)+商户订单号(30)+需要打印的商户订单号(36)+收银台(9)+操作员(10)+备注(29)+二维码(35)
            int Money = System.Convert.ToInt32(System.Convert.ToDouble(_auo_param.SaleMoney) * 100);
            String strMoney = Money.ToString("000000000000");
            // The same 202-character layout as Balance, with code 18 and the converted amount.
            StringBuilder sb = new StringBuilder("18" + " " + strMoney + " " + new string(' ', 68) + _auo_param.CashNo +
                new string(' ', 9 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + new string(' ', 99));
            YDOutputStruct YD = new YDOutputStruct(); ;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Settle 传入参数：" + sb.ToString(), null);
                int rtn = Yada_Mpos(sb, ref YD);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd.UnionPay_Settle 传出参数：" + YD.szResult.ToString(), null);
                if (rtn == 0)
                {
                    if (YD.szResult.ToString() != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                        _auo_param.msg = "结算失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString();
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + YD.szResult.ToString() + ";描述：" + YD.szCHNResult.ToString(), null);
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                //生成打印文件;
                string Filename = System.Environment.CurrentDirectory + "\\print.txt";
                // On success PrintFile is set only when print.txt exists, and the method returns 1
                // either way.
                if (System.IO.File.Exists(Filename))
                    _auo_param.PrintFile = Filename;
                _auo_param.msg = "结算完成!";
                return 1;
            }
            catch (Exception Exp)
            {
                string Returns = "UnionPay_Settle 返回数据：异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returns, null);
                _auo_param.msg = "提示:" + Returns;
                return -1;
            }
        }
    }

}
