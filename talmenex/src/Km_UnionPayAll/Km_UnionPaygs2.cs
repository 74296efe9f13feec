/*
 * Handles bank-card and QR-code payments for a point-of-sale program through two channels: a
 * native terminal library called with fixed-width text records, and an HTTPS gateway called with
 * RSA-signed query strings. Each card operation checks that KeeperClient.dll is in the working
 * directory and builds a 1334-character request: a 2-character transaction code, 1292 characters
 * of code-specific fields, then the cash and operator numbers padded to 20 each. It calls
 * misposTrans and treats the 2 characters at response offset 77 as the answer code, "00" meaning
 * success. Sale and return may first show a channel chooser, and the QR option routes to SalePay
 * or ReturnPay. Those read app_id, mer_id and privatekey from kmjxc.ini, sign the sorted
 * parameters with ACSIISort and CreateSign, post them and parse a nested JSON reply. Entry points
 * store their Km_UnionPayParm in _auo_param and report through msg, sometimes PrintFile, and a
 * return value of 1 on success or -1 on failure.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override returns 1 on success and -1 on failure or cancellation, with the operator's
    /// message in the parameter object's msg. The card-terminal overrides follow the same sequence:
    /// check for the DLL, build the record, call the library, read the answer code. They differ
    /// mainly in the transaction code, in the fields placed inside the 1292-character middle
    /// section, and in whether a receipt file is attached.
    /// </summary>
    public class Km_UnionPaygs2 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the operation in progress. Every public entry point and every
        /// gateway helper overwrites it on entry, so helpers such as SearchPayState write their msg
        /// and PrintFile into whatever object the caller passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //DLL Import
        [DllImport("KeeperClient.dll", EntryPoint = "misposTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static int misposTrans(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Full path of kmjxc.ini in the working directory at construction time. It is handed to
        /// the configuration dialog in SalePay and ReturnPay, so that dialog is pointed at the same
        /// file that Ini reads the gateway settings from.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reader over the same kmjxc.ini. The gateway settings (mer_id, app_id, privatekey,
        /// unionprint_num) come from its UNIONPAY section and are read again at the start of every
        /// gateway call.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Gateway address of the current call. Each gateway method first assigns its base endpoint
        /// and then appends the query string. Resetting it first keeps one call's parameters from
        /// piling onto the previous call's URL.
        /// </summary>
        private string postUrl;
        /// <summary>
        /// Private key text last read from the INI file. It is passed to CreateSign, which converts
        /// it to the XML key form before signing.
        /// </summary>
        private string privatekey;

        //工商原出入参结构 //////////////////////////////////////////////////////////////////////

        //输出结构体
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct gs2OutputStruct
        {
            /* 前2byte交易码 */                   /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;

            /* 19byte卡号，不足部分右补空格 */    /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;

            /* 12byte交易金额，不足部分左补0, 可能含小数点! */	/* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;

            /* 12byte交易附加金额，不足部分左补0, 可能含小数点! */	/* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;

            /* 6byte交易POS流水号 */              /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes;

            /* 8byte交易日期，格式YYYYMMDD */     /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;

            /* 4byte卡有效期，格式YYYYMM,其中YYYY范	围为2000--2099 */	/* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;

            /* 8byte交易参考信息 */               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;

            /* 6byte交易授权码 */                 /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;

            /* 2byte应答码 */                     /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string rspcode;

            /* 15byte平台分配的终端ID */          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid;

            /* 12byte平台分配的商户号 */          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid;

            /* 15byte联盟商户号 */                /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string lymerchantid;

            /* 2byte分期付款期数 */               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;

            /* 256byte密文，POS不关心 */          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string tcdata;

            /* 50byte英文商户名，POS用于界面显示 */	/* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng;

            /* 40byte中文商户名，POS用于界面显示 */	/* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs;

            /* 6byte平台POS终端流水 */            /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminaltraceno;

            /* 6byte平台POS终端批次号 */          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminalbatchno;

            /* 4byte IC卡id号 */                  /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid;

            /* 20byte银行卡机构名称 */            /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bankname;

            /* 20byte交易类型名称 */              /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname;

            /* 20byte卡片类型 */                  /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype;

            /* 800byte签购单详细信息 */           /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public string totalinfo;

            /* 100byte响应码文本 */               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string rspmessage;

            /* 300byte应答码文本 */               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;

            /* 24byte微信流水 */                  /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string wtrace;

            /* 34byte应用数据 */                  /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string aiddat;

            /* 20byte应用标签 */              /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string applbl;

            /* 20byte应用名称 */              /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string appnam;

            /* 32byte电子现金余额 */              /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string electotal;


            /* 新增内容 */
            /* 12byte清算金额，不足部分左补0,可能含小数点 */       /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string SettleAmount;

            /* 50byte二维码[卡]号 */                               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;

            /* 50byte二维码交易订单号 */                           /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;

            /* 300byte商品描述（备注） */                          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string QRMemo;

            /* 23byte交易参考号，微信时返回微信参考方号 */          /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 23)]
            public string RefNum;

            /* 1byte渠道类型,0-银联,1-微信,2-支付宝,9-其它类型渠道 */ /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Channel;

            /* 20byte侧端订单的平台流水号(适用涉密） */            /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;

            /* 20byte一级收银员号 */                               /* 后1byte固定为分隔符<FS>(0x1c) */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;
        }

        /// <summary>
        /// Fills the inherited label and key arrays that are handed to Km_UnionPayMsgInfo when
        /// gateway settings are missing.
        /// </summary>
        public Km_UnionPaygs2()
        {
            // Labels that line up by position with the INI keys below. app_id, mer_id and
            // privatekey are the same three keys that SalePay and ReturnPay require to be
            // non-empty.
            str_name = new string[3] { "app_id", "商户号", "私钥" };
            str_ini = new string[3] { "app_id", "mer_id", "privatekey" };
        }

        /// <summary>
        /// Balance query on the card terminal: sends transaction code "10" with an empty body and
        /// succeeds when the answer code is "00". Unlike sale, recall, return, settle and reprint,
        /// it attaches no receipt file afterwards.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //POS查余额交易
            _auo_param = auo_param;

            // Checked before every terminal call because misposTrans is bound to KeeperClient.dll
            // by DllImport. Without the file the call would fail to load the library, so the
            // method returns -1 with a readable message instead.
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // Fixed-width request: the 2-character code plus 1292 spaces gives 1294 characters,
            // then the cash number and the operator number, each right-padded to 20, for 1334 in
            // all. A cash or operator number longer than 20 makes the space count negative, and
            // new string throws ArgumentOutOfRangeException. This happens before the try block, so
            // the exception leaves the method.
            System.Text.StringBuilder req_str
                = new System.Text.StringBuilder("10" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // Capacity of 5000 is the buffer the native call fills. The reads below need at least
            // 1445 characters of it.
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Balance 传入参数：" + req_str.ToString(), null);
                // The native return value is not used. Success is decided only from the answer
                // code inside the response text.
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Balance 传出参数：" + response.ToString(), null);
                // Offsets follow the widths of gs2OutputStruct laid end to end. transtype 2 +
                // cardno 19 + amount 12 + tipamount 12 + transtimes 6 + transdate 8 + expdate 4 +
                // referno 8 + authno 6 = 77, so rspcode is characters 77–78. Adding rspcode
                // through totalinfo (2+15+12+15+2+256+50+40+6+6+4+20+20+20+800 = 1268) gives 1345,
                // the start of the 100-character rspmessage. A response shorter than 1445
                // characters makes Substring throw, and the catch below turns that into -1.
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Balance 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);
                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("查余额成功!", "", null);
                }
                else
                {
                    // The failure message carries the raw answer code in brackets and the full
                    // 100-character description, trailing padding included.
                    Km_Log.WriteLog("查余额失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                    _auo_param.msg = "查余额失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                // Catches everything raised inside the try, including out-of-range Substring reads
                // on a short response, and reports it through msg as a -1 failure.
                string tempstr = "UnionPay_Balance 返回查询余额数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Sale. When MobilePay is 5 or more, the operator picks a channel, and the QR option goes
        /// to SalePay. Any other choice, or no chooser at all, sends transaction code "05" with the
        /// amount to the card terminal.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string strsale;
            _auo_param = auo_param; 
            string way="";
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // int.Parse throws on a non-numeric MobilePay and sits outside any try block, so such
            // a value propagates to the caller instead of becoming -1.
            if (int.Parse(_auo_param.MobilePay)>=5)
            {
                Km_UnionPayway payway = new Km_UnionPayway(_auo_param);
                payway.ShowDialog();
                way = payway.Returns;
            }
            // Only this exact string from the chooser selects the gateway. An empty or different
            // Returns falls through to the card terminal.
            if (way == "微信支付宝(F2)")
            {
                try
                {
                    // SalePay sets msg and PrintFile itself, so only its 1 or -1 result is passed
                    // on here.
                    if (SalePay(_auo_param) == 1)
                    {
                        return 1;
                    }
                    return -1;

                }
                catch (System.Exception e)
                {
                    string tempstr = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                    Km_Log.WriteLog(tempstr, "", null);
                    _auo_param.msg = "提示:" + tempstr;
                    return -1;
                }
            }
            else
            {
                // Amount in cents as 12 zero-padded digits: SaleMoney 12.34 becomes 1234, then
                // "000000001234". Convert.ToInt32 rounds to the nearest integer rather than
                // truncating.
                strsale = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // Layout: code "05" at offset 0, 4 spaces, the 12-digit amount at offsets 6–17,
                // then 1276 spaces. 2+4+12+1276 = 1294, the same prefix length as the other
                // requests, before the cash and operator numbers.
                System.Text.StringBuilder req_str
                    = new System.Text.StringBuilder("05" + new string(' ', 4) + strsale + new string(' ', 1276) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

                try
                {
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Sale 传入参数：" + req_str.ToString(), null);
                    misposTrans(req_str, response);
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Sale 传入参数：" + req_str.ToString(), null);
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Sale 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",描述 rspmessage=" + response.ToString().Substring(1345, 100), null);
                    //交易是否成功
                    if (response.ToString().Substring(77, 2) == "00")
                    {
                        Km_Log.WriteLog("消费成功!", "", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("消费失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                        _auo_param.msg = "消费失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                        return -1;
                    }
                }
                catch (System.Exception e)
                {
                    string tempstr = "UnionPay_Sale 返回数据异常:" + e.Message.ToString();
                    Km_Log.WriteLog("UnionPay", tempstr, null);
                    _auo_param.msg = "提示:" + tempstr;
                    return -1;
                }

                // After a successful terminal call, ICBCPRTTKT.txt under AppDir is attached for
                // printing if it exists. If it does not, PrintFile is left as it was and the call
                // still succeeds.
                String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (System.IO.File.Exists(IcbcfileStr))
                {
                    auo_param.PrintFile = IcbcfileStr;
                }
                _auo_param.msg = "消费成功!";
                return 1;
            }
        }
    

        /// <summary>
        /// Recall of a card payment. It asks for the original serial number, places it zero-padded
        /// into a record with transaction code "04" and the current SaleMoney, and attaches the
        /// terminal's receipt file on success.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //POS撤销交易
            string strsale, strmoney, orgSerialNo, orgRefNo, orgOrderNo;
            _auo_param = auo_param;
            string way = "";
            string orgAuthId = "";
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            //递交原检索参考号

            if (way == "微信支付宝(F2)")
            {
                strsale = "47";
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new memoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_4/");
                memoBankForm.ShowDialog();
                if (memoBankForm.OrgSerialNo == "")
                {
                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }
                Km_UnionPaywayInfo order_id = new Km_UnionPaywayInfo("N1");
                order_id.ShowDialog();
                orgAuthId = order_id.Returns;

                if (order_id.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }
                orgRefNo = memoBankForm.OrgSerialNo + new string(' ', 50 - memoBankForm.OrgSerialNo.Length);
                orgOrderNo = orgAuthId + new string(' ', 50 - orgAuthId.Length);
                orgSerialNo = new string(' ', 8);

            }
            else
            {
                //撤消交易
                strsale = "04";
                // RetType is set only while the entry form is open and is cleared as soon as it
                // closes, so later code sees it empty.
                _auo_param.RetType = "撤消交易";
                // The value entered in this form comes back in OrgSerialNo, which is padded and
                // sent below.
                Km_UnionRetMemoBankForm_new memoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
                memoBankForm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns is treated as the operator cancelling, and the recall stops
                // before anything is sent to the terminal.
                if (memoBankForm.Returns == "")
                {
                    _auo_param.msg = "取消银行卡撤消交易操作！";
                    return -1;
                }
                // For a card recall the two 50-character order fields are sent blank; only the
                // 8-character serial number carries data.
                orgRefNo = new string(' ', 50);
                orgOrderNo = new string(' ', 50);
                // Left-pads with zeros to 8 characters: "1234" becomes "00001234". An entry longer
                // than 8 characters makes the pad count negative and throws outside the try block.
                orgSerialNo = new string('0', 8 - memoBankForm.OrgSerialNo.Length) + memoBankForm.OrgSerialNo;
            }
            // Same cents conversion as the sale, taken from whatever amount is in SaleMoney at
            // this point.
            strmoney = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Offsets: code at 0, amount at 6–17, serial at 67–74, the two 50-character order
            // fields at 622 and 672. 2+4+12+49+8+547+50+50+572 = 1294, the same prefix length as
            // every other terminal request.
            System.Text.StringBuilder req_str
                = new System.Text.StringBuilder(strsale + new string(' ', 4) + strmoney
                                                + new string(' ', 49) + orgSerialNo
                                                + new string(' ', 547) + orgRefNo + orgOrderNo + new string(' ', 572)
                                                + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Recall 传入参数：" + req_str.ToString(), null);
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Recall 传出参数：" + response.ToString(), null);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Recall 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);
                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("撤销成功!", "", null);
                }
                else
                {
                    Km_Log.WriteLog("撤销失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                    _auo_param.msg = "撤销失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string tempstr = "UnionPay_Recall 返回数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
            String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(IcbcfileStr))
            {
                auo_param.PrintFile = IcbcfileStr;
            }
            _auo_param.msg = "撤销成功!";
            return 1;
        }

        /// <summary>
        /// Return (refund). As in sale, a channel chooser may send it to ReturnPay. Otherwise the
        /// card terminal gets a record carrying the original serial, auth and reference values
        /// entered by the operator.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //POS退货交易
            string strsale, strmoney;
            _auo_param = auo_param;
            string way = "";
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            // Same MobilePay threshold and unguarded int.Parse as in UnionPay_Sale.
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway payway = new Km_UnionPayway(_auo_param);
                payway.ShowDialog();
                way = payway.Returns;
            }
            if (way == "微信支付宝(F2)")
            {
                try
                {
                    // ReturnPay writes msg and PrintFile itself; only its 1 or -1 result is passed
                    // on.
                    if (ReturnPay(_auo_param) == 1)
                    {
                        return 1;
                    }
                    return -1;

                }
                catch (System.Exception e)
                {

                    string tempstr = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                    Km_Log.WriteLog(tempstr, "", null);
                    _auo_param.msg = "提示:" + tempstr;
                    return -1;
                }
            }
            else
            {

                //退货
                strsale = "04";
                _auo_param.RetType = "退货";
                // This form returns three values, read below as OrgSerialNo, OrgAuthId and
                // OrgReferNo.
                Km_UnionRetMemoBankForm_new memoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原交易日期_8/原终端号_15");
                memoBankForm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns is treated as cancellation, and nothing is sent.
                if (memoBankForm.Returns == "")
                {
                    _auo_param.msg = "取消银行卡退货操作！";
                    return -1;
                }
                // The merchant and terminal fields go out blank, 50 spaces each.
                string OrgMerchantId = new string(' ', 50);
                string OrgTerminalId = new string(' ', 50);
                // Original serial, zero-padded on the left to 8: "567" becomes "00000567".
                string OrgSerialNo = new string('0', 8 - memoBankForm.OrgSerialNo.Length) + memoBankForm.OrgSerialNo;
                // OrgAuthId is right-padded with spaces to 8 characters, while OrgReferNo below is
                // zero-padded on the left to 15. An entry longer than its width throws, because
                // the pad count goes negative.
                string OrgAuthId = memoBankForm.OrgAuthId + new string(' ', 8 - memoBankForm.OrgAuthId.Length);
                string OrgReferNo = new string('0', 15 - memoBankForm.OrgReferNo.Length) + memoBankForm.OrgReferNo;
                strmoney = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // Offsets: code at 0, amount at 6, OrgAuthId at 30, serial at 67, OrgReferNo at
                // 93–107, blank merchant and terminal fields at 622 and 672.
                // 2+4+12+12+8+29+8+18+15+514+50+50+572 = 1294.
                System.Text.StringBuilder req_str
                    = new System.Text.StringBuilder(strsale + new string(' ', 4) + strmoney + new string(' ', 12) + OrgAuthId
                                                    + new string(' ', 29) + OrgSerialNo + new string(' ', 18) + OrgReferNo + new string(' ', 514)
                                                       + OrgMerchantId + OrgTerminalId + new string(' ', 572)
                                                    + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

                try
                {
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Return 传入参数：" + req_str.ToString(), null);
                    misposTrans(req_str, response);
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Return 传出参数：" + response.ToString(), null);
                    Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Return 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);


                    //交易是否成功
                    if (response.ToString().Substring(77, 2) == "00")
                    {
                        Km_Log.WriteLog("退货成功!", "", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("退货失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                        _auo_param.msg = "退货失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                        return -1;
                    }
                }
                catch (System.Exception e)
                {

                    string tempstr = "UnionPay_Return 返回数据异常:" + e.Message.ToString();
                    Km_Log.WriteLog("UnionPay", tempstr, null);
                    _auo_param.msg = "提示:" + tempstr;
                    return -1;
                }

                String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (System.IO.File.Exists(IcbcfileStr))
                {
                    auo_param.PrintFile = IcbcfileStr;
                }
                _auo_param.msg = "退货成功!";
                return 1;
            }
        }

        /// <summary>
        /// Settlement: transaction code "15" with an empty body. Its failure text includes only the
        /// answer code, not the description.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            System.Text.StringBuilder req_str
                = new System.Text.StringBuilder("15" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);
           
            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Settle 传入参数：" + req_str.ToString(), null);
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Settle 传出参数：" + response.ToString(), null);
                // Only the 2-character answer code is read on this path, so 79 characters of
                // response are enough here rather than 1445.
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Settle 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2), null);

                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("结算成功!", "", null);
                }
                else
                {
                    Km_Log.WriteLog("结算失败：[" + response.ToString().Substring(77, 2) + "]", "", null);
                    _auo_param.msg = "结算失败：[" + response.ToString().Substring(77, 2) + "]";
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string tempstr = "UnionPay_Settle 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
            String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(IcbcfileStr))
            {
                auo_param.PrintFile = IcbcfileStr;
            }
            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Sign-in: transaction code "09" with an empty body. No receipt file is attached on
        /// success.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            System.Text.StringBuilder req_str
                = new System.Text.StringBuilder("09" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Signin 传入参数：" + req_str.ToString(), null);
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Signin 传出参数：" + response.ToString(), null);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Signin 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);
                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("签到成功!", "", null);
                }
                else
                {
                    Km_Log.WriteLog("签到失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                    _auo_param.msg = "签到失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string tempstr = "UnionPay_Signin 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }

            _auo_param.msg = "签到成功!";
            return 1;
        }

        /// <summary>
        /// Reprint with transaction code "13" and an empty body, which leaves the serial field
        /// blank. UnionPay_Reprint_Anyone sends the same code with a serial filled in.
        /// </summary>
        public override int UnionPay_Reprint( Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            System.Text.StringBuilder req_str
               = new System.Text.StringBuilder("13" + new string(' ', 1292) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint 传入参数：" + req_str.ToString(), null);
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint 传出参数：" + response.ToString(), null);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);

                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("重打印成功!", "", null);
                }
                else
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                    _auo_param.msg = "重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string tempstr = "UnionPay_Reprint 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }

            String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(IcbcfileStr))
            {
                auo_param.PrintFile = IcbcfileStr;
            }
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Reprint of a chosen transaction: the same code "13" as UnionPay_Reprint, but with the
        /// operator-entered serial placed at offset 67.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            //递交原检索参考号
            _auo_param.RetType = "重打印";
            string OrgSerialNo;
            Km_UnionRetMemoBankForm_new memoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            memoBankForm.ShowDialog();
            // An empty Returns is treated as cancellation.
            if (memoBankForm.Returns == "")
            {
                _auo_param.msg = "取消重打印操作！";
                return -1;
            }

            // Zero-padded to 8 as in recall: "89" becomes "00000089".
            OrgSerialNo = new string('0',8 - memoBankForm.OrgSerialNo.Length) + memoBankForm.OrgSerialNo;

            // 2 + 65 spaces puts the serial at offset 67, the same position recall and return use.
            // 2+65+8+1219 = 1294.
            System.Text.StringBuilder req_str
               = new System.Text.StringBuilder("13" + new string(' ', 65) + OrgSerialNo + new string(' ', 1219) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            System.Text.StringBuilder response = new System.Text.StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint_Anyone 传入参数：" + req_str.ToString(), null);
                misposTrans(req_str, response);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint_Anyone 传入参数：" + response.ToString(), null);
                Km_Log.WriteLog("UnionPay", "GS2.UnionPay_Reprint_Anyone 传出参数：响应代码 rspcode=" + response.ToString().Substring(77, 2) + ",，描述 rspmessage=" + response.ToString().Substring(1345, 100), null);

                //交易是否成功
                if (response.ToString().Substring(77, 2) == "00")
                {
                    Km_Log.WriteLog("重打印成功!", "", null);
                }
                else
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100), "", null);
                    _auo_param.msg = "重打印失败：[" + response.ToString().Substring(77, 2) + "],描述:" + response.ToString().Substring(1345, 100);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string tempstr = "UnionPay_Reprint_Anyone 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tempstr, null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }

            String IcbcfileStr = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(IcbcfileStr))
            {
                auo_param.PrintFile = IcbcfileStr;
            }
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// QR-code payment through the HTTPS gateway. It builds an order number, makes sure the
        /// settings exist and reads the scanned code from a dialog. It then signs and posts the pay
        /// request, and either succeeds, fails, or polls SearchPayState while the status is
        /// pending. On success it writes msg and a receipt file path into the parameter object; it
        /// returns 1 or -1.
        /// </summary>
        public int SalePay(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The base endpoint. The string CreateSign signs is "/api" plus the path passed to it
            // below, which matches this URL's path.
            const String postUrl_consume = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/pay/V1";
            postUrl = postUrl_consume;
            string out_trade_no;
            // Settings come from the UNIONPAY section of kmjxc.ini. The empty default lets the
            // check below detect a missing value.
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            // Order number: trimmed cash number + trimmed operator number + 14-digit local time +
            // last 6 characters of "000000" + FlowNo. With CashNo "01", OperNo "7" and FlowNo
            // "42", this is "017", then the timestamp, then "000042". A FlowNo longer than 6 keeps
            // only its last 6 characters.
            out_trade_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The same value is the msg_id here and is reused by every status query for this
            // order.
            var msg_id = out_trade_no;//消息id
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string timestamp = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Any missing setting opens the configuration dialog. A non-empty ReTurn from it ends
            // the sale with that text as msg; otherwise the method carries on with the values
            // already read above.
            if (app_id == "" || mer_id == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo UnionPayMsg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini,"");
                UnionPayMsg.ShowDialog();
                if (UnionPayMsg.ReTurn != "")
                {
                    _auo_param.msg = UnionPayMsg.ReTurn;
                    return -1;
                }

            }
            //选择微信或支付宝
            string qty;
            // The "W" dialog collects the scanned payment code. An empty result is treated as
            // cancellation.
            Km_UnionPaywayInfo UnionPayMsgInfo = new Km_UnionPaywayInfo("W");
            UnionPayMsgInfo.ShowDialog();
            qty = UnionPayMsgInfo.Returns;
            if (qty == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            //请求业务数据json
            Dictionary<string, object> Dictionary = new Dictionary<string, object>();
            Dictionary.Add("mer_id", mer_id);//商户代号
            Dictionary.Add("qr_code", qty.Trim());//二维码
            Dictionary.Add("out_trade_no", out_trade_no);//商户订单号
            Dictionary.Add("trade_date", System.DateTime.Today.ToString("yyyyMMdd"));//交易日期
            Dictionary.Add("trade_time", System.DateTime.Now.ToString("HHmmss"));//交易时间
            // order_amt is SaleMoney times 100 formatted by its own ToString, without the integer
            // rounding and zero padding used for the card-terminal amount.
            Dictionary.Add("order_amt", (_auo_param.SaleMoney * 100).ToString());//金额
            // attach joins the cash and operator numbers around a dash character.
            Dictionary.Add("attach", _auo_param.CashNo + "—" + _auo_param.OperNo);
            System.Web.Script.Serialization.JavaScriptSerializer _auo_ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            // biz_content is the JSON text of the fields above. It is signed as a plain string
            // value and appended to the URL as is.
            string biz_content = _auo_ser.Serialize(Dictionary).ToString();
            Km_Log.WriteLog("消费 业务数据json串：" + biz_content, "", null);
            //对所有字段进行排序
            Dictionary<string, object> paremeterMap = new Dictionary<string, object>();
            // The seven common request parameters. ACSIISort orders them as app_id, biz_content,
            // charset, format, msg_id, sign_type, timestamp.
            paremeterMap.Add("app_id", app_id);
            paremeterMap.Add("msg_id", msg_id);
            paremeterMap.Add("format", "json");
            paremeterMap.Add("charset", "UTF-8");
            paremeterMap.Add("sign_type", "RSA2");
            paremeterMap.Add("timestamp", timestamp);
            paremeterMap.Add("biz_content", biz_content);


            // All values in this map are strings, which ACSIISort needs because it casts each
            // value to String.
            string str = ACSIISort(paremeterMap);
            Km_Log.WriteLog("消费 排序后的字符串：" + str, "", null);
            // Signs "/api/mybank/pay/qrcode/scanned/pay/V1?" followed by the sorted string. The
            // signature comes back already URL-encoded for the query.
            string sign = CreateSign(privatekey, "/mybank/pay/qrcode/scanned/pay/V1", str);
            Km_Log.WriteLog("消费 得到签名数据：" + sign, "", null);
            //5.拼接请求地址
            string reqAddress = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            // The query lists the parameters in a fixed order that differs from the sorted order
            // that was signed, adds sign, and carries biz_content as raw JSON text.
            postUrl += "?" + reqAddress;
            Km_Log.WriteLog("消费 请求地址：" + postUrl, "", null);

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                // The parameters travel in the URL query; the body argument is empty.
                string ret = requestHelper.SendDataByPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");
                
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + ret, "", null);

                // The reply is JSON whose response_biz_content member holds the business result;
                // that member is turned into text and parsed a second time. If the member is
                // missing, the indexer yields null and ToString throws, which lands in the catch
                // below.
                ret = (Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret)["response_biz_content"].ToString()); 

                JObject jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret);
                string return_code = jsonObject["return_code"].ToString();
                string return_msg = jsonObject["return_msg"].ToString();
                // return_code "0" means the request was accepted, and the outcome is then in
                // pay_status: "1" paid, "0" still pending, anything else a failure.
                if (return_code.Trim() == "0")
                {
                    string pay_status = jsonObject["pay_status"].ToString();
                    string order_id = jsonObject["order_id"].ToString();
                    Km_Log.WriteLog("系统订单号:" + order_id + "  消费返回码：" + return_code + ";返回码说明:" + return_msg +
                    ";交易状态：" + pay_status +
                    "(1:下单失败，0：支付中，1：支付成功，2：支付失败)", "", null);
                    // 通过 return_code 和 pay_status 的值去判断交易是否成功

                    if (pay_status.Trim()== "1")
                    {
                        _auo_param.msg = " 消费成功！";

                        //生成打印文件
                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        // Same 6-character flow number as in the order number: FlowNo "42" gives
                        // "000042".
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The receipt goes to " kmprintfile.txt" in the working directory (the
                        // name begins with a space) and replaces any earlier one. PrintFile is set
                        // only if the file exists afterwards.
                        WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", order_id);

                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // Pending payments are polled. Each pass waits 5 seconds before querying,
                        // for 12 passes, so the method gives up after at least 60 seconds of
                        // waiting. The calling thread is blocked the whole time.
                        for (int i = 1; i < 13; i++)
                        {
                            System.Threading.Thread.Sleep(5000);
                            // SearchPayState returns 1 for paid, -1 for failed or error, and 0 for
                            // still pending. Only 0 keeps the loop going.
                            int a = SearchPayState(i.ToString(), _auo_param, out_trade_no);
                            if (a == 1)
                            {
                                return 1;
                            }
                            if (a == -1)
                            {
                                return -1;
                            }

                           
                        }
                        // Reached only when all 12 queries reported pending. The second assignment
                        // is the text the caller sees.
                        _auo_param.msg = "消费超时60S，消费失败！";
                        _auo_param.msg = "消费失败：消费超时60S，消费失败！";
                        return -1;

                    }
                    else
                    {
                        // A pay_status other than "0" or "1" ends the sale with the code, text and
                        // status in msg.
                        _auo_param.msg = "消费失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)";
                            Km_Log.WriteLog("消费失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)", "", null);
                        return -1;
                    }
                }
                else
                {
                    // A non-zero return_code means the gateway refused the request, and pay_status
                    // is not read.
                    _auo_param.msg = "消费失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("消费失败！返回码:" + return_code + ";返回码说明:" + return_msg, "", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Network errors, non-JSON replies and missing members all end here as -1.
                String tempstr = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(tempstr, "", null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
        }

        /// <summary>
        /// One status query for a pending QR sale, numbered i in the log and in messages. Returns 1
        /// when paid (writing the receipt as SalePay does), 0 while pending, and -1 on failure,
        /// refusal or any exception.
        /// </summary>
        private int SearchPayState(string i, Km_UnionPayParm auo_param,string out_trade_no)
        {
            _auo_param = auo_param;
            const String postUrl_search = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/paystatus/V1";
            // Resets postUrl to the status endpoint so the query string below is appended to a
            // fresh base.
            postUrl = postUrl_search;
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            // msg_id is the order number from SalePay; out_trade_no in biz_content names the same
            // order.
            var msg_id = out_trade_no;
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string timestamp = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //请求业务数据json
            Dictionary<string, object> Dictionary = new Dictionary<string, object>();
            Dictionary.Add("mer_id", mer_id);//商户代号
            Dictionary.Add("out_trade_no", out_trade_no);//商户订单号
            System.Web.Script.Serialization.JavaScriptSerializer _auo_ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Only mer_id and out_trade_no go into biz_content for the query.
            string biz_content = _auo_ser.Serialize(Dictionary).ToString();
            Km_Log.WriteLog("第" + i+ "次支付查询 业务数据json串：" + biz_content, "", null);
            //对所有字段进行排序
            Dictionary<string, object> paremeterMap = new Dictionary<string, object>();
            paremeterMap.Add("app_id", app_id);
            paremeterMap.Add("msg_id", msg_id);
            paremeterMap.Add("format", "json");
            paremeterMap.Add("charset", "UTF-8");
            paremeterMap.Add("sign_type", "RSA2");
            paremeterMap.Add("timestamp", timestamp);
            paremeterMap.Add("biz_content", biz_content);
            // Same sorting and signing as SalePay, with the status path signed instead.
            string str = ACSIISort(paremeterMap);
            Km_Log.WriteLog("第" + i + "次支付查询 排序后的字符串：" + str, "", null);
            string sign = CreateSign(privatekey, "/mybank/pay/qrcode/scanned/paystatus/V1", str);
            Km_Log.WriteLog("第" + i + "次支付查询 得到签名数据：" + sign, "", null);
            //5.拼接请求地址
            string reqAddress = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign="  + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl += "?" + reqAddress;
            Km_Log.WriteLog("第" + i+ "次支付查询 请求地址：" + postUrl, "", null);

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                // Posts with application/json as the content type, whereas SalePay uses
                // application/x-www-form-urlencoded. The data still travels in the query.
                string ret = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("第"+ i+ "次支付查询 银行返回=====>：" + ret, "", null);
                // Same two-level parse as SalePay. Errors here are caught and returned as -1,
                // which stops the polling loop.
                ret = (Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret)["response_biz_content"].ToString());
                JObject jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret);
                string return_code = jsonObject["return_code"].ToString();
                string return_msg = jsonObject["return_msg"].ToString();
                if (return_code.Trim() == "0")
                {
                    string pay_status = jsonObject["pay_status"].ToString();
                    string order_id = jsonObject["order_id"].ToString();
                    Km_Log.WriteLog("第" + i + "次支付查询   系统订单号:" + order_id+"  "+"返回码：" + return_code + ";返回码说明:" + return_msg +
                            ";交易状态：" + pay_status + "(1:下单失败，0：支付中，1：支付成功，2：支付失败)", "", null);
                    // 通过 return_code 和 pay_status 的值去判断交易是否成功
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";
                        //生成打印文件
                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        // Same last-6 flow number as in SalePay, used on the receipt.
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", order_id);
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // Pending: no msg is written, so the caller's loop waits and asks again.
                        return 0;
                    }
                    else
                    {
                        // A status other than "0" or "1" is final, and the loop in SalePay stops
                        // on this -1.
                        _auo_param.msg = "第"+i+"次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)";
                        Km_Log.WriteLog("第"+i+"次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)", "", null);
                        return -1;

                    }
                }
                else
                {
                    _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg ;
                    Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg, "", null);
                    return -1;

                }

            }
            catch (Exception e)
            {
                // The message includes the attempt number so a failed poll can be matched to its
                // log entries.
                String tempstr = "第"+ i+"次支付查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(tempstr, "", null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }

            
        }
        
        /// <summary>
        /// QR refund through the gateway. It reads the original platform order id from a dialog and
        /// posts a signed return request for SaleMoney. return_code "0" alone counts as success,
        /// and there is no status polling.
        /// </summary>
        public int ReturnPay(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            const String postUrl_return = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/return/V1";
            postUrl = postUrl_return;
            string reject_no;
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            // Refund number built like SalePay's order number: cash + operator + 14-digit time +
            // last 6 of the zero-padded FlowNo. It also serves as msg_id.
            reject_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            var msg_id = reject_no;//消息id
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string timestamp = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Same missing-settings check and dialog as in SalePay.
            if (app_id == "" || mer_id == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo UnionPayMsg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                UnionPayMsg.ShowDialog();
                if (UnionPayMsg.ReTurn != "")
                {
                    _auo_param.msg = UnionPayMsg.ReTurn;
                    return -1;
                }

            }
            string order_id;
            // The "M" dialog collects the original order id. An empty result is treated as
            // cancellation.
            Km_UnionPaywayInfo UnionPayMsgInfo = new Km_UnionPaywayInfo("M");
            UnionPayMsgInfo.ShowDialog();
            order_id = UnionPayMsgInfo.Returns;
            if (order_id == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            //请求业务数据json
            Dictionary<string, object> Dictionary = new Dictionary<string, object>();
            Dictionary.Add("mer_id", mer_id);//商户代号
            Dictionary.Add("order_id", order_id);//原平台订单号
            Dictionary.Add("reject_no", reject_no);//退货订单号
            // reject_amt uses the same unpadded SaleMoney × 100 text as order_amt in SalePay.
            Dictionary.Add("reject_amt", (_auo_param.SaleMoney * 100).ToString());//金额
            // oper_id is the operator number untrimmed, unlike the trimmed copy inside reject_no.
            Dictionary.Add("oper_id", _auo_param.OperNo);

            System.Web.Script.Serialization.JavaScriptSerializer _auo_ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            string biz_content = _auo_ser.Serialize(Dictionary).ToString();
            Km_Log.WriteLog("退货 业务数据json串：" + biz_content, "", null);
            //对所有字段进行排序
            Dictionary<string, object> paremeterMap = new Dictionary<string, object>();
            paremeterMap.Add("app_id", app_id);
            paremeterMap.Add("msg_id", msg_id);
            paremeterMap.Add("format", "json");
            paremeterMap.Add("charset", "UTF-8");
            paremeterMap.Add("sign_type", "RSA2");
            paremeterMap.Add("timestamp", timestamp);
            paremeterMap.Add("biz_content", biz_content);


            string str = ACSIISort(paremeterMap);
            Km_Log.WriteLog("退货 排序后的字符串：" + str, "", null);
            // The signed path is the return endpoint's path. It has to change together with the
            // URL constant above for the signed path to match the posted one.
            string sign = CreateSign(privatekey, "/mybank/pay/qrcode/scanned/return/V1", str);
            Km_Log.WriteLog("退货 得到签名数据：" + sign, "", null);
            //5.拼接请求地址
            string reqAddress = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl += "?" + reqAddress;
            Km_Log.WriteLog("退货 请求地址：" + postUrl, "", null);

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                // Parameters travel in the query, with an empty body, as in the other gateway
                // calls.
                string ret = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回=====>：" + ret, "", null);
                ret = (Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret)["response_biz_content"].ToString());
                JObject jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret);
                string return_code = jsonObject["return_code"].ToString();
                string return_msg = jsonObject["return_msg"].ToString();
                Km_Log.WriteLog("退货返回码：" + return_code + ";返回码说明:" + return_msg, "", null);
                // Success needs only return_code "0"; no pay_status is checked for a refund.
                if (return_code.Trim() == "0")
                {
                    _auo_param.msg = " 退货成功！";
                    //生成打印文件
                    string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The receipt is written with an empty order id, so WritePrintFile leaves out
                    // the order line.
                    WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "");
                    if (System.IO.File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    return 1;

                }
                else
                {
                    // A non-zero return_code is final; the code and its text go to msg.
                    _auo_param.msg = "退货失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("退货失败！返回码:" + return_code + ";返回码说明:" + return_msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Network errors, non-JSON replies and missing members all end here as -1.
                String tempstr = "退货 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(tempstr, "", null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
        }

        private int SearchReturnState(string i, Km_UnionPayParm auo_param, string order_id)
        {
            _auo_param = auo_param;
            const String postUrl_searchreturn = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/returnstatus/V1";
            postUrl = postUrl_searchreturn;
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            var msg_id = order_id;
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            DateTime time = System.DateTime.Now;
            string timestamp = time.ToString("yyyy-MM-dd HH:mm:ss");
            //请求业务数据json
            Dictionary<string, object> Dictionary = new Dictionary<string, object>();
            Dictionary.Add("mer_id", mer_id);//商户代号
            Dictionary.Add("out_trade_no", order_id);//商户订单号
            System.Web.Script.Serialization.JavaScriptSerializer _auo_ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            string biz_content = _auo_ser.Serialize(Dictionary).ToString();
            Km_Log.WriteLog("第" + i + "次支付查询 业务数据json串：" + biz_content, "", null);
            //对所有字段进行排序
            Dictionary<string, object> paremeterMap = new Dictionary<string, object>();
            paremeterMap.Add("app_id", app_id);
            paremeterMap.Add("msg_id", msg_id);
            paremeterMap.Add("format", "json");
            paremeterMap.Add("charset", "utf-8");
            paremeterMap.Add("sign_type", "RSA2");
            paremeterMap.Add("timestamp", timestamp);
            paremeterMap.Add("biz_content", biz_content);
            string str = ACSIISort(paremeterMap);
            Km_Log.WriteLog("第" + i + "次支付查询 排序后的字符串：" + str, "", null);
            string sign = CreateSign(privatekey, "/mybank/pay/qrcode/scanned/returnstatus/V1", str);
            Km_Log.WriteLog("第" + i + "次支付查询 得到签名数据：" + sign, "", null);
            //5.拼接请求地址
            string reqAddress = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=utf-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl += "?" + reqAddress;
            Km_Log.WriteLog("第" + i + "次支付查询 请求地址：" + postUrl, "", null);

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                string ret = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + ret, "", null);
                ret = (Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret)["response_biz_content"].ToString());
                JObject jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(ret);
                string return_code = jsonObject["return_code"].ToString();
                string return_msg = jsonObject["return_msg"].ToString();
                if (return_code.Trim() == "0")
                {
                    string pay_status = jsonObject["pay_status"].ToString();
                    Km_Log.WriteLog("第"+i+"次支付查询 返回码：" + return_code + ";返回码说明:" + return_msg +
                                ";交易状态：" + pay_status + "(1:下单失败，0：支付中，1：支付成功，2：支付失败)", "", null);
                    // 通过 return_code 和 pay_status 的值去判断交易是否成功
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";
                        //生成打印文件
                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)";
                        Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)", "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("第"+i+ "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String tempstr = "第" + i + "次支付查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(tempstr, "", null);
                _auo_param.msg = "提示:" + tempstr;
                return -1;
            }
        }
        //生成验签
        private string CreateSign(String privatekey, String url, String parameter)
        {
            // The text signed is "/api" + path + "?" + sorted parameters, for example
            // "/api/mybank/pay/qrcode/scanned/pay/V1?app_id=…&biz_content=…". That is the request
            // URL's path and query, with the parameters in sorted form.
            parameter = $"/api{url}?{parameter}";//url跟有些类型的参数进行签名的时候要加上工行网关域名
            Km_Log.WriteLog("待签名字符串：" + parameter, "", null);
            // PayUtils converts the stored private key text into the XML form that FromXmlString
            // loads.
            var javakey = PayUtils.RSAPrivateKeyJava2DotNet(privatekey);
            var private_key = new RSACryptoServiceProvider();
            var data = Encoding.UTF8.GetBytes(parameter);
            private_key.FromXmlString(javakey);
            var RSA = new RSACryptoServiceProvider();
            // The key is exported together with its private parts and imported into a second
            // provider, which does the signing.
            var RSAKeyInfo = private_key.ExportParameters(true);
            RSA.ImportParameters(RSAKeyInfo);
            using (SHA256 sha256 = new SHA256CryptoServiceProvider())
            {
                // Signs the UTF-8 bytes with RSA over SHA-256 (PKCS#1 v1.5 padding, as
                // RSACryptoServiceProvider.SignData uses) and Base64-encodes the signature.
                // UrlEncode then turns characters such as '+', '/' and '=' into percent escapes
                // for the query.
                return UrlEncode(Convert.ToBase64String(RSA.SignData(data, CryptoConfig.MapNameToOID("SHA256"))));
            }

        }

        //将请求所有字段按照ASCII排序
        private String ACSIISort(Dictionary<string, object> strsign)
        {
            Dictionary<string, object> signsortmap = new Dictionary<string, object>();
            // Keys are sorted with string.CompareOrdinal, by character code. Uppercase letters
            // sort before '_', and '_' sorts before lowercase letters.
            var keyarry = strsign.Keys.ToArray();
            Array.Sort(keyarry, string.CompareOrdinal);
            StringBuilder _auo_sb = new StringBuilder();
            foreach (var key in keyarry)
            {
                // Each value is cast to String, so a non-string value throws InvalidCastException.
                // Values are appended as they are, without encoding.
                var value = (String)strsign[key];
                _auo_sb.Append(key + "=" + value + "&");
              
            }
            // Builds key=value pairs joined by '&' and trims the trailing '&' left by the last
            // pair. An empty map gives an empty string.
            return _auo_sb.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Percent-encodes one character at a time: '+' becomes "%2B", '/' becomes "%2F" and '='
        /// becomes "%3D", while letters and digits pass through. A character whose encoding is a
        /// single character, such as a space (encoded as '+'), is appended unchanged.
        /// </summary>
        public static string UrlEncode(string str)
        {
            //参考HttpUtility.UrlEncode()源码
            StringBuilder sb = new StringBuilder();
            string strSpUnicode = str;
            for (int i = 0; i < strSpUnicode.Length; i++)
            {
                char t = strSpUnicode[i];
                if (System.Web.HttpUtility.UrlEncode(t.ToString()).Length > 1)
                {
                    // ToUpper only affects the hex digits of the escape, since HttpUtility
                    // produces lowercase hex. A multi-byte character yields several escapes, all
                    // upper-cased.
                    sb.Append(System.Web.HttpUtility.UrlEncode(t.ToString()).ToUpper());
                }
                else
                {
                    sb.Append(t);
                }
            }
            return sb.ToString();
        }
      
        /// <summary>
        /// Writes a plain-text receipt with the flow number, operator, time, amount, transaction
        /// type and an optional order id. The receipt is repeated unionprint_num times and written
        /// to path, replacing any existing file.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string order_id)
        {
            //生成打印文件
            int print_num = 1;
            StringBuilder sb = new StringBuilder();

            // unionprint_num defaults to "1". A non-numeric value makes Convert.ToInt32 throw, and
            // a value of 0 or less writes an empty file.
            print_num = Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));

            for (int i = 1; i <= print_num; i++)
            {
                sb.Append("           POS签购单           \r\n");
                sb.Append("-------------------------------\r\n");
                sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
                sb.Append("日期时间: " + datetime + "\r\n");
                sb.Append("金额: RMB " + money + "\r\n");
                sb.Append("交易类型: " + trade_type + "\r\n");
                // An empty order_id, as ReturnPay passes, leaves out the order line.
                if (order_id!="")
                {
                    sb.Append("系统订单号：" + order_id + "\r\n");
                }              
                sb.Append("-------------------------------\r\n");
                sb.Append("            仅供参考             \r\n");
                // With more than one copy, six blank lines follow each copy: a setting of 2 writes
                // two receipts, each followed by six blank lines. A single copy gets none.
                if (print_num > 1)
                {
                    for (int j = 1; j < 7; j++)
                    {
                        sb.Append("                              \r\n");
                    }
                }


            }
            // Encoding.Default is the system's ANSI code page, so the Chinese labels are stored in
            // that encoding rather than UTF-8.
            byte[] m_Byte = System.Text.Encoding.Default.GetBytes(sb.ToString());
            // FileMode.Create truncates an existing file, so each receipt replaces the previous
            // one at the same path.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(m_Byte, 0, m_Byte.Length);
            fs.Close();

        }

        /// <summary>
        /// Descriptor string joining a label with this class's name after the '*'.
        /// </summary>
        public static string UnionType = "GS2:工商银行MIS及API开放平台5*" + "Km_UnionPaygs2";
    }
}
