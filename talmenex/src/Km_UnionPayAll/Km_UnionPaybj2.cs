/*
 * Drives a card and QR payment terminal through the native misposTrans entry point of
 * KeeperClient.dll, implementing the Km_UnionPayClass operations for balance query, sale, revoke,
 * refund, settlement, sign-in and reprint. Each operation stores the caller's Km_UnionPayParm and
 * may show dialogs to pick the payment way and collect keys of an original transaction. It then
 * builds one fixed-width 4363-character request whose segments follow the field order and widths
 * of InputStruct. The DLL fills a 5000-character response buffer, which is read by position using
 * the OutputStruct layout: the two-character response code at offset 77 and the 100-character
 * message at 1359. Results return as 1 or -1 with text in msg, plus a PrintFile path on several
 * successful operations when the receipt file exists.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 北京捷文银联接口类
    /// </summary>
    public class Km_UnionPaybj2 : Km_UnionPayClass
    {
        /// <summary>
        /// Each public operation assigns this from its argument first, and every result (msg,
        /// PrintFile, RetType) is written into that same object, so the caller reads outcomes from
        /// the instance it passed in; between calls it still refers to the last argument.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Static descriptor string; the text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "BJ2:北京捷文建行_v3.27*Km_UnionPaybj2";


        /// <summary>
        /// 捷文接口结构
        /// </summary>
        //--------------------------捷文拿来的------------------
        //输入数据缓冲区 
        public struct InputStruct
        {
            /// <summary> 
            /// 交易类型： 
            ///        "00" 请求返回版本号
            ///       "01" 登陆和签退操作
            ///       "02" 税控机自检操作 
            ///       "03" 结算操作
            ///       "04" 退货操作
            ///       "05" 消费操作
            ///       "06" 预授权操作
            ///       "14" 预授权完成请求操作
            ///       "34" 预授权完成通知操作
            ///       "13" 重打印上一笔交易
            /// </summary> 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String TransType;

            /// <summary> 
            ///  功能控制字符串，每个控制字符或者为"0" 或者为 "1"  
            ///  第1个字符表示是否要输入交易金额: '0' 不要输入; '1' 要输入 
            ///  第2个字符表示是否要输入小费金额: '0' 不要输入; '1' 要输入 
            ///  第3个字符表示是否要输入交易日期: '0' 不要输入; '1' 要输入 
            ///  第4个字符表示是否要输入交易流水: '0' 不要输入; '1' 要输入 
            ///  第5个字符表示是否要输入卡号:     '0' 不要输入; '1' 要输入 
            ///  第6个字符表示是否要输入有效期:   '0' 不要输入; '1' 要输入 
            /// </summary> 
            public String FuncID;

            /// <summary> 
            /// 交易金额:  FuncID第1个字符为'1'时才需要输入 
            /// </summary> 
            public String TransAmount;

            /// <summary> 
            /// 小费金额 
            /// </summary> 
            public String TipAmount;

            /// <summary> 
            /// 交易日期:  '0'表示为今日;   其他日期用8个字符来表示, 比如2013年4月5日 --> "20130405" 
            /// </summary> 
            public String TransDate;

            /// <summary> 
            /// 业务流水号(供调用前台时做业务流水号使用)
            /// </summary> 
            public String MisTraceNo;

            /// <summary> 
            /// 交易卡号
            /// </summary>  
            public String CardNo;

            /// <summary> 
            /// 有效期: 4个字符 
            /// </summary>  
            public String ExpDate;

            /// <summary> 
            /// 调用前台查询前台的参考号: 8个字符 ，当为"00000000"  时需要输入 
            /// </summary> 
            public String ReferNo;

            /// <summary> 
            /// 授权号: 6个字符, 当为"000000"  时需要输入 
            /// </summary> 
            public String AuthNo;

            /// <summary> 
            /// 跨行时POS提供给BMS生成查询到账时间的编号
            /// </summary> 
            public String MultiId;

            /// <summary> 
            /// 终端号
            /// </summary> 
            public String TerminalId;

            /// <summary> 
            /// 分期付款
            /// </summary> 
            public String InstallmentTimes;

            /// <summary> 
            /// 预输入: 256个字符, 没有使用的时候填256空格 
            /// </summary>  
            public String PreInput;

            /// <summary> 
            /// 附加数据: 256个字符,没有使用的时候填256空格 
            /// </summary> 
            public String AddDatas;

            /// <summary> 
            /// 二维码卡号:  50字符,没有使用的时候填50空格 
            /// </summary>    
            public String QRCardNO;

            /// <summary> 
            /// 二维码订单号:   50字符, 终端必须要求顾客在手机上确认订单详情的情况下, 才需要提供此数据 
            /// </summary>   
            public String QROrderNo;

            /// <summary> 
            /// 特征数据:     512个字符
            /// </summary>
            public String PrnFeatureData;

            /// <summary> 
            /// 移机支付需要账单信息 
            /// </summary>
            public String BillInfo;

            /// <summary> 
            /// WX subAppId
            /// </summary>
            public String subAppId;

            /// <summary> 
            /// 商品详情字段：2997
            /// </summary>
            public String goodsDetail;

            /// <summary> 
            /// 产品代号：20
            /// </summary>
            public String platId;
            
            /// <summary> 
            /// 操作员号：20
            /// </summary>
            public String operId;

        };

        //输出数据缓冲区 
        public struct OutputStruct
        {
            /// <summary> 
            /// 交易类型
            /// </summary> 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String TransType;

            /// <summary> 
            /// 交易卡号 
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public String CardNo;

            /// <summary> 
            /// 交易金额 
            /// </summary> 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String Amount;

            /// <summary> 
            ///  小费金额
            /// </summary> 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String TipAmount;

            /// <summary> 
            ///  交易时间
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String TransTime;

            /// <summary> 
            ///  交易日期
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String TransDate;

            /// <summary> 
            ///  有效期
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public String ExpDate;

            /// <summary> 
            ///  参考号
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String ReferNo;

            /// <summary> 
            ///  授权码
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String AuthNo;
            /// <summary> 
            /// 应答码
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String RspCode;

            /// <summary> 
            /// 终端号
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public String TerminalId;

            /// <summary> 
            ///  商户号
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String MerchantId;

            /// <summary> 
            ///  银联商户号
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public String YLMerchantId;

            /// <summary> 
            ///  分期付款信息
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String InstallmentTimes;

            /// <summary> 
            /// 分期付款以及插入IC卡时的特定数据
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String TCData;

            /// <summary> 
            /// 商户英文名称
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public String MerchantNameEng;

            /// <summary> 
            /// 商户中文名称
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public String MerchantNameChs;

            /// <summary> 
            ///  终端交易流水号
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String TerminalTraceNo;

            /// <summary> 
            ///  IC卡序列号(4字节)，使用IC卡结算的时候使用
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public String IcCardId;

            /// <summary> 
            ///  银行名称
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public String BankName;

            /// <summary> 
            ///  交易名称
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String TransName;

            /// <summary> 
            ///  卡类型
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String CardType;

            /// <summary> 
            ///  用于打印小票信息
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public String TotalInfo;

            /// <summary> 
            ///   应答信息
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public String RspMessage;

            /// <summary> 
            ///  备注（用于电子签名）
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public String Remark;

            /// <summary> 
            ///  微信交易号(24字节)
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public String WTrace;

            /// <summary> 
            ///  应用标识符,IC交易使用
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public String AIDDAT;

            /// <summary> 
            ///  应用名称,IC交易使用
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String APPLBL;

            /// <summary> 
            ///  应用首选名称,IC交易使用
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String APPNAM;

            /// <summary> 
            ///  电子现金余额,IC交易使用
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String ElecTotal;

            /// <summary> 
            /// 结算金额
            /// </summary>             
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String SettleAmount;

            /// <summary> 
            /// 二维码订单号：50字符
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public String QROrderNo;

            /// <summary> 
            /// 二维码备注信息:300
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public String QRMemo;

            /// <summary> 
            /// 银联系统参考号：23字符
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 23)]
            public String RefNum;

            /// <summary> 
            /// 支付渠道  1 银联 2 微信 3 支付宝
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public String Channel;

            /// <summary> 
            /// 二维码交易流水号：128字符
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String QRTradeNO;

            /// <summary> 
            /// 微信openid，微信消费之前由条码扫描串中图取的。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String OpenID;

            /// <summary> 
            /// 支付宝账户id，支付宝消费之前由条码扫描串中图取的。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String AlipayID;

            /// <summary> 
            /// WX子商户支付时返回的sub_openID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String SubOpenID;

            /// <summary> 
            /// WX交易退款返回的机构号。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String WXOrgCode;

            /// <summary> 
            /// WX交易产品号。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String platId;

            /// <summary> 
            /// WX，操作员号。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String operId;

        };

        #region DLL导入
        /// <summary>
        /// Single native entry point used by all seven operations. With CharSet.Ansi each
        /// StringBuilder is marshaled as a character buffer the DLL can read and write; the
        /// response builders are created with capacity 5000, above the 2987 characters OutputStruct
        /// lays out. The int result is only ever stored in a long named time and written into log
        /// text, and success is decided from the response code in the buffer instead.
        /// </summary>
        [DllImport("KeeperClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int misposTrans(StringBuilder request, StringBuilder response);
        #endregion

        public Km_UnionPaybj2()
        {
            // Of the codes in the trailing key, only 1 (sale) and 2 (sale revoke) go into funType;
            // refund, settlement, sign-in, balance and reprint are overridden below but are not
            // among them.
            this.funType = "1,2";  //1消费2消费撤销3退货4结算5签到6余额查询7小票重印扩展操作98刷卡读取卡状态99控件状态
        }

        /// <summary>
        /// Balance query: sends type 10 with every other segment blank and reports only success or
        /// failure in msg; no balance figure is taken from the reply and PrintFile is not touched.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            try
            {
                // The DLL writes its fixed-layout reply here; the reads below assume at least 1459
                // characters (offset 1359 plus 100).
                StringBuilder Outstruct = new StringBuilder(5000);

                // Holds the 1 or -1 returned to the caller.
                int nret;
                long time;

                //余额查询指令：10
                string str = "10" + "".PadRight(4) + "".PadRight(12) + "".PadRight(12) + "".PadRight(8) + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + "".PadRight(8) + "".PadRight(6) + "".PadRight(12) + "".PadRight(15) + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + "".PadRight(50)
                                + "".PadRight(50) + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
                // The request is the code 10 followed by 22 blank segments of widths 4, 12, 12, 8,
                // 6, 19, 4, 8, 6, 12, 15, 2, 256, 256, 50, 50, 512, 60, 32, 2997, 20 and 20,
                // giving 2 + 4361 = 4363 characters; changing any width shifts every later field
                // the DLL reads.
                StringBuilder str__con = new StringBuilder(str);
                // The whole request goes to the log before the call and the whole reply after it,
                // so every field the terminal returned can be inspected there.
                Km_Log.WriteLog("UnionPay_Balance传入参数：=" + str__con);
                // Blocking native call; its int result lands in time and appears only in the log
                // lines below.
                time = misposTrans(str__con, Outstruct);
                Km_Log.WriteLog("UnionPay_Balance返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode = "";
                string msg = "";
                // Offset 77 is where RspCode begins once the OutputStruct widths before it are
                // summed: 2 + 19 + 12 + 12 + 6 + 8 + 4 + 8 + 6 = 77. A reply shorter than 79
                // characters makes Substring throw, and the catch turns that into -1.
                strRCode = Outstruct.ToString().Substring(77, 2);
                // Offset 1359 is the start of RspMessage: RspCode ends at 79, followed by 15 + 12
                // + 15 + 2 + 256 + 50 + 40 + 6 + 4 + 40 + 20 + 20 + 800 = 1280 characters. Because
                // this read comes before the code check, a reply shorter than 1459 characters ends
                // in the catch even when the code is 00.
                msg = Outstruct.ToString().Substring(1359, 100).Trim();

 
                // Only the exact text 00 counts as success; any other pair, blanks included, gives
                // -1 with the trimmed terminal message appended to msg.
                if (strRCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + strRCode + "],描述" + msg + "!---[" + time + "]", "", null);
                    // The caller's msg combines a fixed failure prefix with the terminal's own
                    // message text.
                    _auo_param.msg = "查余额失败!" + msg;
                    nret = -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + time + "]", "", null);
                    _auo_param.msg = "查询余额成功!";
                    nret = 1;
                }
                // 1 means success and -1 failure; failures are told apart only through msg.
                return nret;
            }
            catch (Exception err)
            {
                // Any exception from the native call or from Substring on a short reply ends here;
                // its text goes into msg behind a prefix and -1 is returned, the same value as a
                // declined transaction.
                string msg = "UnionPay_Balance 返回查余数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Sale: may ask for the payment way, then sends either a card sale (type 05) or a QR sale
        /// (type 46) carrying the amount, and on success attaches the receipt file if one exists in
        /// AppDir.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;
            string p1, p2;
            string strstyle = "";
            string strWXPay = "";
            // MobilePay is parsed outside any try block, so a non-numeric value raises
            // FormatException to the caller instead of returning -1. A value of 2 or more shows
            // the payment-way chooser; smaller values go straight to a card sale.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();
                strstyle = fm.Returns;
                // RetType is cleared only on the chooser path; with MobilePay below 2 it keeps
                // whatever value the caller left in it.
                _auo_param.RetType = "";
            }
            // Exact comparison with the chooser's returned label; any other text falls through to
            // the card sale branch.
            if (strstyle == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W");
                fm.ShowDialog();
                // Text entered in the info dialog; an empty string is treated as a cancel and
                // nothing is sent to the terminal.
                strWXPay = fm.Returns;
                if (strWXPay == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                // Type 46 selects the QR sale. The entered text is right-padded to 50 characters
                // for the QRCardNO slot; text longer than 50 gives PadRight a negative width,
                // which throws ArgumentOutOfRangeException outside the try block.
                p1 = "46";
                p2 = strWXPay + "".PadRight(50 - strWXPay.Length);
            }
            else
            {
                // Card sale: type 05 with the QRCardNO slot left as 50 blanks.
                p1 = "05";
                p2 = "".PadRight(50);
            }

            //消费参数定义:
            string TXNAMT = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");   //这块转换得注意 
            // TXNAMT is the amount in cents zero-padded to 12 digits, e.g. SaleMoney 12.34 gives
            // 1234 and then 000000001234. It fills the TransAmount slot after the 4-character
            // function field, p2 goes in the QRCardNO slot and QROrderNo stays blank. The
            // conversion runs before the try, so an amount too large for Int32 throws
            // OverflowException to the caller.
            string inParam = p1 + "".PadRight(4) + TXNAMT + "".PadRight(12)
                            + "".PadRight(8) + "".PadRight(6) + "".PadRight(19)
                            + "".PadRight(4) + "".PadRight(8) + "".PadRight(6) + "".PadRight(12) + "".PadRight(15) + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + p2 + "".PadRight(50)
                            + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                            + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
            StringBuilder str_Cons1 = new StringBuilder(inParam);

            // Same 5000-character reply buffer as the other operations, read at the same offsets
            // 77 and 1359.
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                int n;

                Km_Log.WriteLog("UnionPay_Sale传入参数：=" + str_Cons1);
                time = misposTrans(str_Cons1, Outstruct);
                Km_Log.WriteLog("UnionPay_Sale返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode = "";
                string msg = "";
                // Same fixed offsets as the balance query: response code at 77, message at 1359.
                strRCode = Outstruct.ToString().Substring(77, 2);
                msg = Outstruct.ToString().Substring(1359, 100).Trim();
                if (strRCode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + strRCode + "],描述" + msg + "!---[" + time + "]", "", null);
                    _auo_param.msg = "消费失败" + msg;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("消费成功!---[" + time + "]", "", null);
                    // The receipt is looked up under a fixed file name in AppDir; PrintFile is
                    // assigned only when that file exists, so if it is missing PrintFile keeps its
                    // previous value.
                    string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                    if (System.IO.File.Exists(printFile))
                    {
                        _auo_param.PrintFile = printFile;
                    }
                    _auo_param.msg = "消费成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                // The exception text becomes msg and -1 is returned, as in the balance query.
                string msg = "UnionPay_Sale 返回消费数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Revoke: may ask for the payment way, then collects keys of the original transaction
        /// through Km_UnionRetMemoBankForm_new and sends type 47 for QR or 04 for card. The request
        /// matches UnionPay_Return's except that the amount field stays blank here.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;
            string strstyle = "";
            // Same MobilePay rule as the sale: parsed outside the try, 2 or more shows the
            // chooser. RetType is not cleared because each branch below sets it.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();
                strstyle = fm.Returns;
            }
            // p1 is the type code and p2/p3 fill the two 50-character QR slots. p4, p5 and p9 fill
            // the 8-character reference slot, the 8-character date slot and the 15-character
            // terminal slot.
            string p1, p2, p3, p4, p5, p9;
            //撤销交易用到的参数有:
            if (strstyle == "微信支付宝(F2)")
            {
                // RetType is set before the form is built from the same parameter object; the
                // prompt passed as the second argument names the values the form asks for.
                _auo_param.RetType = "二维码撤销交易";
                Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_4/订单号_50");
                fm.ShowDialog();
                string BefStmpNo = fm.OrgSerialNo;  //卡号后4位
                string OldVoucherNo = fm.OrgAuthId; //订单号
                // Only the first value is checked: empty card digits count as a cancel, while an
                // empty order number is sent as 50 blanks.
                if (BefStmpNo == "")
                {
                    _auo_param.msg = "取消银联卡撤销操作";
                    return -1;
                }
                // For the QR revoke, the card digits and the order number are each padded to 50
                // and fill the QRCardNO and QROrderNo slots, while the reference, date and
                // terminal slots stay blank.
                p1 = "47";//二维码撤销
                p4 = "".PadRight(8);//原交易凭证号_8
                p5 = "".PadRight(8);
                p9 = "".PadRight(15);//原交易终端号
                // An entry longer than 50 characters gives PadRight a negative width and throws
                // before the try block is reached.
                p2 = BefStmpNo + "".PadRight(50 - BefStmpNo.Length);//原交易卡号后4位_4
                p3 = OldVoucherNo + "".PadRight(50 - OldVoucherNo.Length);//原交易凭证号_4/订单号_50
            }
            else
            {
                _auo_param.RetType = "撤销交易";
                // The prompt lists reference number (8), original date (8) and original terminal
                // (15); the three returned properties feed p4, p5 and p9 in that order, whatever
                // their names and trailing comments say.
                Km_UnionRetMemoBankForm_new fm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "检索参考号_8/原交易日期_8/原终端号_15");
                fm2.ShowDialog();
                string orgsysserino = fm2.OrgSerialNo;  //检索参考号
                string oldOperNo = fm2.OrgAuthId;  //原交易凭证号
                string oldterminno = fm2.OrgReferNo;  //原终端号
                // An empty reference number counts as a cancel; the date and terminal values are
                // not checked and may go out as blanks.
                if (orgsysserino == "")
                {
                    _auo_param.msg = "取消银联卡撤销操作";
                    return -1;
                }
                // Card revoke uses type 04 and leaves both QR slots blank.
                p1 = "04";
                p2 = "".PadRight(50);      //原交易卡号后4位_4
                p3 = "".PadRight(50);     //原交易凭证号_4/订单号_50
                // p4 fills the ReferNo slot, p5 the TransDate slot and p9 the TerminalId slot.
                // Each is right-padded to its width, so input longer than 8, 8 or 15 characters
                // throws from PadRight outside the try.
                p4 = orgsysserino + "".PadRight(8 - orgsysserino.Length);
                p5 = oldOperNo + "".PadRight(8 - oldOperNo.Length);    //原授权
                p9 = oldterminno + "".PadRight(15 - oldterminno.Length);  //原交易终端号
            }

            //撤销指令
            string inParam = p1 + "".PadRight(4) + "".PadRight(12) + "".PadRight(12) + p5 + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + p4 + "".PadRight(6) + "".PadRight(12) + p9 + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + p2 + p3
                                + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);

            // The request is p1, blank function, amount and tip fields, p5 in the date slot, p4 in
            // the reference slot, p9 in the terminal slot, and p2 and p3 in place of the two
            // 50-character QR slots. Its length stays 4363 only while each piece keeps its width.
            StringBuilder str_Cons1 = new StringBuilder(inParam);
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                ///1、交易报文处理
                int n;

                //此处调用接口
                Km_Log.WriteLog("UnionPay_Recall传入参数：=" + str_Cons1);
                // Same native call and offsets as the other operations; success again rests only
                // on the code 00.
                time = misposTrans(str_Cons1, Outstruct);
                Km_Log.WriteLog("UnionPay_Recall返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode1 = "";
                string msg1 = "";
                strRCode1 = Outstruct.ToString().Substring(77, 2);
                msg1 = Outstruct.ToString().Substring(1359, 100).Trim();
                if (strRCode1 != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + strRCode1 + "],描述" + msg1 + "!---[" + time + "]", "", null);
                    _auo_param.msg = "撤消失败" + msg1;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + time + "]", "", null);
                    // Same receipt lookup as the sale: PrintFile is set only if the fixed-name
                    // file exists.
                    string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                    if (System.IO.File.Exists(printFile))
                    {
                        _auo_param.PrintFile = printFile;
                    }
                    _auo_param.msg = "撤消成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                string msg = "UnionPay_Recall 返回撤消数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Refund: the dialogs and slot filling match UnionPay_Recall, with type 47 for QR and 04
        /// for card, but the current SaleMoney is also sent as the 12-digit amount.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;
            string p1, p2, p3, p4, p5, p9;
            string strstyle = "";
            // MobilePay is parsed outside the try as in the sale and revoke, so a non-numeric
            // value throws to the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();
                strstyle = fm.Returns;
            }
            if (strstyle == "微信支付宝(F2)")
            {
                _auo_param.RetType = "二维码退货";
                Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_4/订单号_50");
                fm.ShowDialog();
                string BefStmpNo = fm.OrgSerialNo;  //卡号后4位
                string OldVoucherNo = fm.OrgAuthId; //订单号
                // Empty card digits count as a cancelled refund; the order number is not checked.
                if (BefStmpNo == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }

                // QR refund: card digits and order number go into the two 50-character QR slots,
                // and the reference, date and terminal slots are blanks.
                p1 = "47";
                p4 = "".PadRight(8);//原交易凭证号_8
                p5 = "".PadRight(8);
                p9 = "".PadRight(15);//原交易终端号
                p3 = OldVoucherNo + "".PadRight(50 - OldVoucherNo.Length);//原交易凭证号_4/订单号_50
                p2 = BefStmpNo + "".PadRight(50 - BefStmpNo.Length);//原交易卡号后4位_4
            }
            else
            {
                // RetType labels the card refund before the form built from the same parameter
                // object is shown.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new fm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "检索参考号_8/原交易日期_8/原终端号_15");
                fm2.ShowDialog();
                string orgsysserino = fm2.OrgSerialNo;  //检索参考号
                string oldOperNo = fm2.OrgAuthId;  //原授权号
                string oldterminno = fm2.OrgReferNo;  //原终端号
                // An empty reference number cancels before any amount is converted or anything is
                // sent.
                if (orgsysserino == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }

                p1 = "04";
                p2 = "".PadRight(50);      //原交易卡号后4位_4
                p3 = "".PadRight(50);     //原交易凭证号_4/订单号_50
                // Right-padded to 8, 8 and 15 characters for the reference, date and terminal
                // slots; longer entries throw from PadRight before the try.
                p4 = orgsysserino + "".PadRight(8 - orgsysserino.Length);
                p5 = oldOperNo + "".PadRight(8 - oldOperNo.Length);    //原授权
                p9 = oldterminno + "".PadRight(15 - oldterminno.Length);  //原交易终端号
            }

            //退货指令
            string TXNAMT = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");   //这块转换得注意

            // TXNAMT is computed as in the sale (12.34 gives 000000001234), and its Int32 overflow
            // also throws outside the try. The rest of the layout is identical to the revoke
            // request, so on the wire the two operations differ only by this amount field.
            string inParam = p1 + "".PadRight(4) + TXNAMT + "".PadRight(12) + p5 + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + p4 + "".PadRight(6) + "".PadRight(12) + p9 + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + p2 + p3
                                + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
            StringBuilder str_Cons1 = new StringBuilder(inParam);
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                ///1、交易报文处理
                int n;

                //此处调用接口
                Km_Log.WriteLog("UnionPay_Sale传入参数：=" + str_Cons1);
                // The log lines on either side of this call carry the UnionPay_Sale label, so
                // refund requests and replies appear under that tag in the log.
                time = misposTrans(str_Cons1, Outstruct);
                Km_Log.WriteLog("UnionPay_Sale返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode1 = "";
                string msg1 = "";
                strRCode1 = Outstruct.ToString().Substring(77, 2);
                msg1 = Outstruct.ToString().Substring(1359, 100).Trim();
                if (strRCode1 != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + strRCode1 + "],描述" + msg1 + "!---[" + time + "]", "", null);
                    _auo_param.msg = "退货失败" + msg1;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + time + "]", "", null);
                    // Same receipt lookup as the sale.
                    string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                    if (System.IO.File.Exists(printFile))
                    {
                        _auo_param.PrintFile = printFile;
                    }
                    _auo_param.msg = "退货成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                string msg = "UnionPay_Return 返回退货数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Settlement: sends type 15 with every other segment blank; on success it attaches the
        /// receipt file when present.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;

            //结算指令：15
            string str = "15" + "".PadRight(4) + "".PadRight(12) + "".PadRight(12) + "".PadRight(8) + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + "".PadRight(8) + "".PadRight(6) + "".PadRight(12) + "".PadRight(15) + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + "".PadRight(50)
                                + "".PadRight(50) + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
            StringBuilder str_con = new StringBuilder(str);
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                ///1、交易报文处理
                int n;

                //此处调用接口
                Km_Log.WriteLog("UnionPay_Settle传入参数：=" + str_con);
                // Same blocking native call; its result appears only in the failure log line here.
                time = misposTrans(str_con, Outstruct);
                Km_Log.WriteLog("UnionPay_Settle返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode1 = "";
                string msg1 = "";
                // Unlike the other operations, the message is read only when the code is not 00,
                // so a successful reply needs to reach only 79 characters.
                strRCode1 = Outstruct.ToString().Substring(77, 2);
                if (strRCode1 != "00")
                {
                    msg1 = Outstruct.ToString().Substring(1359, 100).Trim();
                    Km_Log.WriteLog("结算失败：[" + strRCode1 + "],描述" + msg1 + "!---[" + time + "]", "", null);
                    _auo_param.msg = "结算失败" + msg1;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!", "", null);
                    // Same fixed-name receipt lookup as the sale, revoke and refund.
                    string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                    if (System.IO.File.Exists(printFile))
                    {
                        _auo_param.PrintFile = printFile;
                    }
                    _auo_param.msg = "结算成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                string msg = "UnionPay_Settle 返回结算数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            finally
            {

            }

        }

        /// <summary>
        /// Sign-in: type 09 with every other segment blank; it reports through msg only and never
        /// sets PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;

            //签到指令：09
            string str = "09" + "".PadRight(4) + "".PadRight(12) + "".PadRight(12) + "".PadRight(8) + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + "".PadRight(8) + "".PadRight(6) + "".PadRight(12) + "".PadRight(15) + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + "".PadRight(50)
                                + "".PadRight(50) + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
            StringBuilder str_con = new StringBuilder(str);
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                ///1、交易报文处理
                int n;

                //此处调用接口
                Km_Log.WriteLog("UnionPay_Signin传入参数：=" + str_con);
                time = misposTrans(str_con, Outstruct);
                Km_Log.WriteLog("UnionPay_Signin返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode1 = "";
                string msg1 = "";
                // Code and message are read before the check, so a reply shorter than 1459
                // characters goes to the catch even when it signals success.
                strRCode1 = Outstruct.ToString().Substring(77, 2);
                msg1 = Outstruct.ToString().Substring(1359, 100).Trim();
                if (strRCode1 != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + strRCode1 + "],描述" + msg1 + "!---[" + time + "]", "", null);
                    _auo_param.msg = "签到失败" + msg1;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + time + "]", "", null);
                    _auo_param.msg = "签到成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                string msg = "UnionPay_Signin 返回签到数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            finally
            {

            }
        }
        #region
        /// <summary>
        /// Reprint: type 13 with every other segment blank; on success PrintFile is set when the
        /// fixed-name receipt file exists, as for a sale.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long time;

            //重打印指令：13
            string str = "13" + "".PadRight(4) + "".PadRight(12) + "".PadRight(12) + "".PadRight(8) + "".PadRight(6) + "".PadRight(19)
                                + "".PadRight(4) + "".PadRight(8) + "".PadRight(6) + "".PadRight(12) + "".PadRight(15) + "".PadRight(2) + "".PadRight(256) + "".PadRight(256) + "".PadRight(50)
                                + "".PadRight(50) + "".PadRight(512) + "".PadRight(60) + "".PadRight(32)
                                + "".PadRight(2997) + "".PadRight(20) + "".PadRight(20);
            StringBuilder str_con = new StringBuilder(str);
            StringBuilder Outstruct = new StringBuilder(5000);
            try
            {
                ///1、交易报文处理
                int n;

                //此处调用接口
                Km_Log.WriteLog("UnionPay_Reprint传入参数：=" + str_con);
                time = misposTrans(str_con, Outstruct);
                Km_Log.WriteLog("UnionPay_Reprint返回参数：=" + Outstruct);
                //-------------先接对应的字段，再处理逻辑-----------
                string strRCode1 = "";
                string msg1 = "";
                // Same offsets 77 and 1359 as the other operations.
                strRCode1 = Outstruct.ToString().Substring(77, 2);
                msg1 = Outstruct.ToString().Substring(1359, 100).Trim();
                if (strRCode1 != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + strRCode1 + "],描述" + msg1 + "!---[" + time + "]", "", null);
                    _auo_param.msg = "重打印失败" + msg1;
                    n = -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + time + "]", "", null);
                    // The receipt path is built from AppDir and the same fixed name; a missing
                    // file leaves PrintFile unchanged.
                    string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                    if (System.IO.File.Exists(printFile))
                    {
                        _auo_param.PrintFile = printFile;
                    }
                    _auo_param.msg = "重打印成功!";
                    n = 1;
                }
                return n;
            }
            catch (Exception err)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            finally
            {

            }
        }
        #endregion 
    }

    /// <summary>
    /// Holder for result fields kept as strings; every property is an auto-property with no
    /// validation or conversion, so each stays null until assigned.
    /// </summary>
    public class BPC_RESULT
    {
        /// <summary>
        /// Kept as raw text; no mapping of codes to success or failure happens in this class.
        /// </summary>
        public string respCode
        {
            get;
            set;
        }
        public string respMsg
        {
            get;
            set;
        }
        public string tranType
        {
            get;
            set;
        }
        /// <summary>
        /// The amount stays as text, so any numeric parsing or scaling falls to the code that reads
        /// it.
        /// </summary>
        public string txnAmt
        {
            get;
            set;
        }
        public string payType
        {
            get;
            set;
        }
        public string traceNo
        {
            get;
            set;
        }
        /// <summary>
        /// Time is stored as text with no format enforced here.
        /// </summary>
        public string txnTime
        {
            get;
            set;
        }
        public string tradeNo
        {
            get;
            set;
        }
        public string transNo
        {
            get;
            set;
        }
        public string mid
        {
            get;
            set;
        }
        public string merName
        {
            get;
            set;
        }
        public string tid
        {
            get;
            set;
        }
        public string merTradeNo
        {
            get;
            set;
        }
        public string vfTradeNo
        {
            get;
            set;
        }
        /// <summary>
        /// Like txnAmt, a string with no numeric checking.
        /// </summary>
        public string discountAmt
        {
            get;
            set;
        }
    }
}
