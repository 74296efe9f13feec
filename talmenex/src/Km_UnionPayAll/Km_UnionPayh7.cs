/*
 * Drives a card and wallet payment terminal through the native misposTrans entry point in
 * KeeperClient.dll, which it imports with the StdCall convention and ANSI strings. Each public
 * override follows the same path. It checks that the DLL file exists in the working directory and
 * may show dialogs to collect a scanned code or details of the original transaction. It then
 * builds a 1334-character space-padded request whose offsets follow InputStruct, calls the DLL,
 * and logs the response. The outcome is judged by the two-character response code at offset 77:
 * "00" returns 1, and anything else, or any exception in that block, returns -1 with the reason in
 * msg. Most successful operations also point PrintFile at a ticket file in AppDir when that file
 * exists.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override returns 1 on success and -1 on failure or cancel, and always leaves a
    /// human-readable result in the parameter's msg. Callers should read msg instead of expecting
    /// exceptions, except for the input problems noted below, which throw before the try block.
    /// </summary>
    public class Km_UnionPayh7 : Km_UnionPayClass
    {
        /// <summary>
        /// Static label for this implementation. Its parts are separated by ':' and '*', and the
        /// text after '*' equals the class name.
        /// </summary>
        public static string UnionType = "H7:北京捷文_v3.2.5*Km_UnionPayh7";
        /// <summary>
        /// Fixed-width record the request strings are laid out against. The widths add up to
        /// 2+4+12+12+8+6+19+4+8+6+12+15+2+256+256+50+50+512+60+20+20 = 1334, which is exactly the
        /// length of every request built below. Useful start offsets are transamount 6, transdate
        /// 30, referno 67, terminalid 93, QRCardNo 622, QROrderNo 672, platid 1294 and operid 1314.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;//2,交易类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string funcid;   //4,功能代码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string transamount;//12,交易金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;   //12,小费金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;     //8,交易日期

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string mistraceno;    //6,POS流水号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;     //19,刷卡卡号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;    //4,卡片失效日期

            /// <summary>
            /// Starts at offset 67 (2+4+12+12+8+6+19+4). The recall, return and
            /// reprint-by-reference requests place their zero-padded 8-digit value here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;   //8,检索参考号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;     //6,授权号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string MultiId;   //12   //预留的传统银行卡号

            /// <summary>
            /// Starts at offset 93. The return request places its 15-character zero-padded value
            /// here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid;  //15,终端代号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;//2,分期付款期数

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string preinput;     //256,分期信息

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string adddatas;     //256,备用数据

            /// <summary>
            /// Starts at offset 622. Wallet requests place the scanned code (sale) or the first
            /// dialog value (recall and return) here, right-padded to 50.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;    //50,二维码交易虚拟卡号 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;   //50,二维码交易订单号 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string PrnFeatureData; //特性数据 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string BillInfo; //账单信息，原交易大写PAN(16)+大写EXPDATE(4)+交易日期(8)，以/分隔 扩充字段

            /// <summary>
            /// Starts at offset 1294. Every request places CashNo here and OperNo in the next 20
            /// characters, both right-padded with spaces.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;      //POS厂商编号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;      //操作员工号

        }
        /// <summary>
        /// Fixed-width layout of the response text. The methods read it by raw offsets instead of
        /// unmarshalling this struct.
        /// </summary>
        public struct OutputStruct
        {

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;      //2,交易类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;      //19,卡号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;    //12,交易金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;   //12,小费金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes;  //6,交易次数

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;   //8,交易日期

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;    //4,卡片有效期

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;   //8,检索参考号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;   //6,授权号

            /// <summary>
            /// Starts at offset 77 (2+19+12+12+6+8+4+8+6). This is the Substring(77, 2) each method
            /// compares with "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string rspcode;    //2,响应码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid; //15,终端代码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid;   //12,商户代码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string lymerchantid; //15,32交易源代码(目前用于建行龙支付，商户在POS上的编码)

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes; //2,分期付款期数(目前用于建行龙支付的分期付款期数)

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string tcdata;     //256,建行银联IC交易TC值报文

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng; //50,商户英文名

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs; //40,商户中文名

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminaltraceno; //6,终端流水号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminalbatchno; //6,终端批次号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid;    //4,ICCARDID:IC卡判断临时用 1 判断使用中行借记卡磁条交易 2 IC卡联机交易 3 IC卡脱机交易

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bankname;    //20,银行名称

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname;   //20,交易类型名称

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype;    //20,卡类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public string totalinfo;     //800,银联金融机构显示流程，新疆农行等个别金融机构使用

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string rspmessage; //100,交易响应吗描述 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;      //300,备注 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string wtrace;      //24,批次号 扩充字段
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string aiddat;      //34,AID 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string applbl;      //20,应用名称 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string appnam;      //20,应用首选名称 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string electotal;      //32,电子签名 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string SettleAmount;   //12,清算金额 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;   //50,二维码交易虚拟卡号 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;   //50,二维码交易订单号 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string QRMemo;   //300,二维码交易备注 扩充字段

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 23)]
            public string RefNum;   //23,参考号 扩充字段

            //百度钱包
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Channel;   //1,渠道类型 扩充字段
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;      //POS厂商编号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;      //操作员工号


        }

        /// <summary>
        /// Parameter of the most recent call. Every public method assigns it first, and it carries
        /// both input (amounts, cashier and operator numbers, AppDir) and the output msg.
        /// </summary>
        Km_UnionPayParm _auo_param;

        //首先声明dll
        [DllImport("KeeperClient.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 misposTrans(StringBuilder request, StringBuilder response);
        
        /// <summary>
        /// Balance inquiry, sent with transaction type "10". No dialog is shown and PrintFile is
        /// not set.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The DllImport loads the library at call time, so checking for the file first turns a
            // missing library into a -1 with a message instead of a load exception. The check only
            // looks in the current working directory.
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg=Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            ///余额查询
            StringBuilder request = new StringBuilder("10" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The request just built is "10" plus 1292 spaces, which fills offsets 0 to 1293, then
            // CashNo and OperNo padded to 20 each: 1334 characters in total. A CashNo or OperNo
            // longer than 20 gives a negative count to new string and throws before the try block,
            // as does a null value. The response capacity of 5000 is the buffer the native side
            // writes into; the code reads at most up to offset 1425.
            StringBuilder response=new StringBuilder(5000);
            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Balance 传入参数：" + request.ToString(),null);
                // The integer returned by misposTrans is not consulted. Success is decided only
                // from the response text.
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Balance 传出参数：" + response.ToString(),null);
                // Reading 100 characters at offset 1325 needs a response of at least 1425
                // characters. A shorter one makes Substring throw here, and the catch below
                // reports it as -1.
                Km_Log.WriteLog("UnionPay", "响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                // Any code other than "00", including blanks, is a failure. The code and the
                // 100-character description are copied into msg for the caller.
                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100), "",null);
                    _auo_param.msg = "查余额失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!", "",null);
            }
            catch(Exception ex) 
            {
                // Catches the Substring range errors and anything thrown during the DLL call, so
                // the method still returns -1 with a readable msg.
                string msg = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Purchase. It sends type "05" for a bank card, or "46" after a wallet code has been
        /// scanned, then offers the ticket file for printing.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string wtransType, rmb;
            string wsMobilePayType = "";
            string wsFormCode = "";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            // MobilePay is parsed as an integer, so a non-numeric value throws outside the try.
            // Only values of 2 or more offer the payment-way chooser. Otherwise wsMobilePayType
            // stays empty and the card path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayForm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayForm.ShowDialog();
                wsMobilePayType = Km_UnionPaywayForm.Returns;
            }
            // Only the exact label "微信支付宝(F2)" returned by the chooser selects the wallet path.
            // Any other return, including a closed dialog, falls through to a card sale.
            if (wsMobilePayType == "微信支付宝(F2)")
            {
                wtransType = "46";
                Km_UnionPaywayInfo km_UPWInfoForm = new Km_UnionPaywayInfo("W");
                km_UPWInfoForm.ShowDialog();
                wsFormCode = km_UPWInfoForm.Returns;
                // An empty scanned code means the operator cancelled, so no request is sent.
                if (wsFormCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
            }
            else
            {
                wtransType = "05";
            }
            // Convert.ToInt32 rounds rather than truncates, and "000000000000" left-pads with
            // zeros. For example, 12.34 becomes 1234 and then "000000001234". A negative amount
            // would gain a leading minus, making the field one character longer.
            int allms = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
            rmb = allms.ToString("000000000000");
            // Pads the code to the 50-character QRCardNo field. On the card path it is empty and
            // becomes 50 spaces. A code longer than 50 throws here, before the try.
            wsFormCode = wsFormCode + new string(' ', 50 - wsFormCode.Length);
            ///消费交易
            StringBuilder request = new StringBuilder(wtransType + new string(' ', 4) + rmb + new string(' ', 604) + wsFormCode + new string(' ', 622) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The request above is type (2), 4 blanks, amount (12, offsets 6 to 17), 604 blanks up
            // to offset 622, the 50-character code in QRCardNo, then 622 blanks to 1294 and the
            // two 20-character ids: 1334 characters in total.
            StringBuilder response = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Sale 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Sale 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Sale 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "消费失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("消费成功!", "",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // The ticket path is built from AppDir, not the working directory. PrintFile is set
            // only when the file exists after a successful call and is otherwise left as it was.
            string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(sFile))
            {
                auo_param.PrintFile = sFile;
            }

            _auo_param.msg = "消费成功!";
            return 1;
        }

        /// <summary>
        /// Void of an earlier sale. It uses type "04" with the original reference entered in a
        /// dialog, or "47" on the wallet path, where two values are collected in dialogs.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string wtransType, rmb,orgsn;
            string wsMobilePayType = "";
            string wsOrgSerialNo = "",wsFormCode="";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            // Same chooser rule as in the sale: MobilePay must parse as an integer, and only 2 or
            // more shows the chooser.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayForm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayForm.ShowDialog();
                wsMobilePayType = Km_UnionPaywayForm.Returns;
            }
            // Wallet void. RetType is set before the dialog is created with the parameter, and the
            // prompt asks for one 4-character value.
            if (wsMobilePayType == "微信支付宝(F2)")
            {
                wtransType = "47";
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new smu = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_4/");
                smu.ShowDialog();
                // The wallet branch detects cancel from an empty OrgSerialNo, while the card
                // branch below checks the dialog's Returns.
                if (smu.OrgSerialNo == "")
                {
                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }
                // The second dialog supplies the value that goes into the QROrderNo slot. An empty
                // return cancels the void.
                Km_UnionPaywayInfo km_UPWInfoForm = new Km_UnionPaywayInfo("N1");
                km_UPWInfoForm.ShowDialog();
                wsFormCode = km_UPWInfoForm.Returns;
                if (km_UPWInfoForm.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }
                // Both wallet values are right-padded to 50 and land at offsets 622 and 672
                // (QRCardNo, QROrderNo). A value longer than 50 throws before the try.
                wsOrgSerialNo = smu.OrgSerialNo + new string(' ', 50 - smu.OrgSerialNo.Length);
                wsFormCode = wsFormCode + new string(' ', 50 - wsFormCode.Length);
                // The wallet void carries no reference number, so the 8-character referno slot is
                // blank.
                orgsn = new string(' ',8 );
            }
            else
            {
                // Card void. The dialog prompt asks for one 8-character original reference.
                wtransType = "04";
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
                form.ShowDialog();
                // RetType is cleared as soon as the dialog closes, before the cancel check, so it
                // is empty on both the cancel and continue paths of this branch.
                _auo_param.RetType = "";
                if (form.Returns == "")
                {
                    _auo_param.msg = "取消银行卡撤消交易操作！";
                    return -1;
                }
                wsOrgSerialNo = new string(' ', 50);
                wsFormCode = new string(' ', 50);
                // Left-pads with zeros to 8. For example, "1234" becomes "00001234". A value
                // longer than 8 makes the count negative and throws before the try.
                orgsn = new string('0', 8 - form.OrgSerialNo.Length) + form.OrgSerialNo;
            }            
            // The amount is encoded as in the sale, for example 56.00 becomes "000000005600".
            int allms = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
            rmb = allms.ToString("000000000000");            
            ///撤销交易
            StringBuilder request = new StringBuilder(wtransType + new string(' ', 4) + rmb + new string(' ', 49) + orgsn + new string(' ', 547) + wsOrgSerialNo + wsFormCode + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The request above is type, 4 blanks, amount (to offset 18), 49 blanks, orgsn at
            // offsets 67 to 74 (referno), 547 blanks to 622, the two 50-character wallet fields,
            // 572 blanks to 1294, then the ids. The total is 2+4+12+49+8+547+50+50+572+40 = 1334.
            StringBuilder response = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Recall 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Recall 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Recall 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("撤销失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "撤销失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("撤销成功!","",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // On success the ticket file is offered the same way as after a sale.
            string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(sFile))
            {
                auo_param.PrintFile = sFile;
            }
            _auo_param.msg = "撤销成功!";
            return 1;
        }

        /// <summary>
        /// Refund entry point. It first asks whether to void or refund. A void is handed to
        /// UnionPay_Recall unchanged; a refund builds a type "04" or "47" request of its own.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string wtransType, rmb,orgSerial,orgTrace,orgAuth,orgRefer;
            string wsMobilePayType = "", wsFormCode = "";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            // An empty choice means the operator closed the selector, so nothing else is shown.
            Km_UnionRetTypeSelect RetTypeSelectForm = new Km_UnionRetTypeSelect();
            RetTypeSelectForm.ShowDialog();
            if (RetTypeSelectForm.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // UnionPay_Recall repeats the DLL check and its own dialogs and returns its result
            // directly.
            if (RetTypeSelectForm.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            else
            {
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway Km_UnionPaywayForm = new Km_UnionPayway(_auo_param);
                    Km_UnionPaywayForm.ShowDialog();
                    wsMobilePayType = Km_UnionPaywayForm.Returns;
                }
                // The chooser and its label comparison work as in the sale. Here the wallet path
                // reuses type "47" with RetType "退货".
                if (wsMobilePayType == "微信支付宝(F2)")
                {
                    wtransType = "47";
                    _auo_param.RetType = "退货";
                    Km_UnionRetMemoBankForm_new bsu = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_4/");
                    bsu.ShowDialog();
                    // As in the void, an empty OrgSerialNo from the first dialog means cancel.
                    if (bsu.OrgSerialNo == "")
                    {
                        _auo_param.msg = "取消微信支付宝退货交易操作";
                        return -1;
                    }
                    Km_UnionPaywayInfo km_UPWInfoForm = new Km_UnionPaywayInfo("N1");
                    km_UPWInfoForm.ShowDialog();
                    wsFormCode = km_UPWInfoForm.Returns;
                    if (km_UPWInfoForm.Returns == "")
                    {
                        _auo_param.msg = "取消微信支付宝退货交易操作";
                        return -1;
                    }
                    // The wallet refund fills the two 50-character slots at offsets 622 and 672
                    // and leaves the card fields blank.
                    orgSerial = bsu.OrgSerialNo  + new string(' ', 50 - bsu.OrgSerialNo.Length);
                    wsFormCode = wsFormCode + new string (' ',50-wsFormCode.Length);
                    // These blanks keep every later offset in place. Each width must match the one
                    // used on the card path, because the same concatenation follows.
                    orgTrace = new string(' ', 8);
                    orgAuth = new string(' ', 8);                    
                    orgRefer = new string(' ', 15);
                }
                else
                {
                    // Card refund. The dialog prompt lists three values of widths 8, 8 and 3.
                    wtransType = "04";
                    _auo_param.RetType = "退货";
                    Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原交易日期_8/原终端号_3");
                    form.ShowDialog();
                    _auo_param.RetType = "";
                    // As in the card void, cancel is detected from Returns, and RetType has
                    // already been cleared.
                    if (form.Returns == "")
                    {
                        _auo_param.msg = "取消银行卡退货操作！";
                        return -1;
                    }
                    orgSerial = new string (' ',50);
                    wsFormCode = new string (' ',50);
                    // OrgSerialNo is zero-padded to 8 and lands at offset 67 (referno). For
                    // example, "5678" becomes "00005678". A value longer than 8 throws before the
                    // try.
                    orgTrace = new string('0', 8 - form.OrgSerialNo.Length) + form.OrgSerialNo;
                    // OrgAuthId is right-padded with spaces to 8 and lands at offsets 30 to 37,
                    // the slot InputStruct gives to transdate.
                    orgAuth = form.OrgAuthId + new string(' ', 8 - form.OrgAuthId.Length);
                    // OrgReferNo is zero-padded to 15 and lands at offset 93 (terminalid). For
                    // example, "123" becomes twelve zeros followed by "123".
                    orgRefer = new string('0', 15 - form.OrgReferNo.Length) + form.OrgReferNo;
                }
                // The amount is encoded exactly as in the sale, rounded to whole cents and
                // zero-padded to 12.
                int allms = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
                rmb = allms.ToString("000000000000");
                ///退货交易
                StringBuilder request = new StringBuilder(wtransType + new string(' ', 4) + rmb + new string(' ', 12) + orgAuth + new string(' ', 29) + orgTrace + new string(' ', 18) + orgRefer + new string(' ', 514) + orgSerial + wsFormCode + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                // The request above is 2+4+12, then 12 blanks, orgAuth 8 (offset 30), 29 blanks,
                // orgTrace 8 (offset 67), 18 blanks, orgRefer 15 (offset 93), 514 blanks to 622,
                // the two 50-character fields, 572 blanks to 1294, then the ids: 1334 characters
                // in total.
                StringBuilder response = new StringBuilder(5000);

                try
                {
                    Km_Log.WriteLog("UnionPay", "H7.UnionPay_Return 传入参数：" + request.ToString(),null);
                    misposTrans(request, response);
                    Km_Log.WriteLog("UnionPay", "H7.UnionPay_Return 传出参数：" + response.ToString(),null);
                    Km_Log.WriteLog("UnionPay", "H7.UnionPay_Return 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                    if (response.ToString().Substring(77, 2) != "00")
                    {
                        Km_Log.WriteLog("退货失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                        _auo_param.msg = "退货失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                        return -1;
                    }
                    Km_Log.WriteLog("退货成功!","",null);
                }
                catch (Exception ex)
                {
                    string msg = "UnionPay_Return 返回数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", msg,null);
                    _auo_param.msg = "提示:" + msg;
                    return -1;
                }
                // The ticket file is offered only after a successful refund. The delegated void
                // path handles its own ticket.
                string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
                if (System.IO.File.Exists(sFile))
                {
                    auo_param.PrintFile = sFile;
                }
                _auo_param.msg = "退货成功!";
                return 1;
            }
        }

        /// <summary>
        /// Settlement, sent as type "15" with every other field blank except the ids. It offers the
        /// ticket file afterwards.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            ///结算
            StringBuilder request = new StringBuilder("15" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // As with the balance request, the layout is 2 + 1292 + 20 + 20 = 1334. Only the type
            // code differs between these fixed requests.
            StringBuilder response = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Settle 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Settle 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Settle 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "结算失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("结算成功!", "",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // Unlike the balance inquiry and sign-in, settlement points PrintFile at the ticket
            // file when that file exists.
            string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(sFile))
            {
                auo_param.PrintFile = sFile;
            }
            _auo_param.msg = "结算成功!";
            return 1;

        }

        /// <summary>
        /// Sign-in, sent as type "09" with all fields blank except the ids. No dialog is shown and
        /// PrintFile is not set.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            ///签到
            StringBuilder request = new StringBuilder("09" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The same 1334-character layout as the balance and settlement requests, differing
            // only in the leading "09".
            StringBuilder response = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Signin 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Signin 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Signin 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "签到失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("签到成功!","",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Signin 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;

        }

        /// <summary>
        /// Reprint, sent as type "13" with no transaction reference. The reference-based variant is
        /// UnionPay_Reprint_Anyone.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            ///重打印
            StringBuilder request = new StringBuilder("13" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The request is "13" plus 1292 blanks and the ids. Leaving the referno slot blank is
            // all that distinguishes it from the targeted reprint below.
            StringBuilder response = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!", "",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // After a successful reprint, the ticket file, if it exists, is handed back for
            // printing.
            string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(sFile))
            {
                auo_param.PrintFile = sFile;
            }
            _auo_param.msg = "重打印成功!";
            return 1;

        }
        /// <summary>
        /// Reprint of a chosen transaction, also type "13". The original reference is entered in a
        /// dialog and placed in the referno slot.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\KeeperClient.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";
            // RetType "重打印" is set before the dialog is created with the parameter, and it is not
            // cleared afterwards. The prompt asks for one 8-character value.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            form.ShowDialog();
            if (form.Returns == "")
            {
                _auo_param.msg = "取消重打印操作！";
                return -1;
            }
            // Zero-pads to 8, so "42" becomes "00000042". A value longer than 8 throws before the
            // try.
            string posno = new string('0', 8 - form.OrgSerialNo.Length) + form.OrgSerialNo;
            ///重打印指定交易
            StringBuilder request = new StringBuilder("13" + new string(' ', 65) + posno + new string(' ', 1219) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The request is "13" plus 65 blanks, posno at offsets 67 to 74, 1219 blanks to 1294,
            // then the ids: 2+65+8+1219+40 = 1334.
            StringBuilder response = new StringBuilder(5000);
            try
            {
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint_Anyone 传入参数：" + request.ToString(),null);
                misposTrans(request, response);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint_Anyone 传出参数：" + response.ToString(),null);
                Km_Log.WriteLog("UnionPay", "H7.UnionPay_Reprint_Anyone 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1325, 100),null);

                if (response.ToString().Substring(77, 2) != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100),"",null);
                    _auo_param.msg = "重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1325, 100);
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!","",null);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint_Anyone 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg,null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // As in the other printing operations, PrintFile is set only when the ticket file
            // exists after a "00" response.
            string sFile = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(sFile))
            {
                auo_param.PrintFile = sFile;
            }
            _auo_param.msg = "重打印成功!";
            return 1;

        }   
    }
}
