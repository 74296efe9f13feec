/*
 * Drives a payment terminal through one native call, misposTrans in KeeperClient.dll, for the
 * Balance, Sale, Recall, Return, Settle, Signin, Reprint, Reprint_Anyone and Search_Sale
 * overrides. Each override stores the caller's parameter object and fills a fixed-width
 * InputStruct with a transaction type code, cashier and operator ids, and any amount or
 * original-transaction data, often gathered first through modal forms. It then calls the native
 * function with an OutputStruct that the call fills. Only an rspcode of "00" counts as success.
 * The outcome goes back through the parameter object's msg, CardNo and PrintFile, with 1 or -1 as
 * the return value. Exceptions raised inside each try are reported as -1, but those raised while
 * the request is built reach the caller.
 */
using System;
using System.Runtime.InteropServices;

using talmenex.Km_UnionPayAll;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override keeps the same order: store the parameter, build the request, call
    /// misposTrans, test rspcode, then set msg and, for some methods, CardNo and PrintFile. The
    /// parameter object is the only way results reach the caller besides the 1 or -1 return value.
    /// </summary>
    public class Km_UnionPayh4 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static identifier text. The part after the asterisk is this class's name.
        /// </summary>
        public static string UnionType = "H4:北京捷文_V3.10*Km_UnionPayh4";
        /// <summary>
        /// Every override assigns this at entry, so it always refers to the argument of the most
        /// recent call. Within a call, auo_param and _auo_param are the same object, which is why
        /// PrintFile can be set through one and msg through the other.
        /// </summary>
        Km_UnionPayParm _auo_param = null;

            #region 银行卡接口
        /// <summary>
        /// The layout must match the native library byte for byte. Fields are packed with no gaps,
        /// strings are ANSI, and each SizeConst is the fixed buffer width. Reordering fields or
        /// changing any width shifts every later field. The native fields hold no terminator, while
        /// a ByValTStr keeps its last slot for one, so the fields the requests fill to their full
        /// width are fixed char arrays behind a string property.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private char[] _transtype;
            /// <summary>
            /// Codes set below: 10 in Balance, 05 in Sale, 46 on Sale's scan path, 04 and 47 in
            /// Recall and Return, 15 in Settle, 09 in Signin, 13 in both reprint methods, and 33 or
            /// 48 in Search_Sale.
            /// </summary>
            public string transtype { get { return FixedChars.Text(_transtype); } set { _transtype = FixedChars.Chars(value, 2); } }//交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string funcid;//功能号
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] _transamount;
            /// <summary>
            /// Sale, Recall and Return fill this with the amount in cents as 12 zero-padded digits.
            /// For example, 1234 cents is sent as "000000001234".
            /// </summary>
            public string transamount { get { return FixedChars.Text(_transamount); } set { _transamount = FixedChars.Chars(value, 12); } }//交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;//小费金额
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _transdate;
            /// <summary>
            /// Recall and Return put the original transaction date from the form here, zero-padded
            /// to 8. On the scan paths the date variable stays empty, so this becomes eight zeros.
            /// </summary>
            public string transdate { get { return FixedChars.Text(_transdate); } set { _transdate = FixedChars.Chars(value, 8); } }//交易日期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string mistraceno;//MIS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;//卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;//卡有效期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;//二磁道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;//三磁道
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _referno;
            /// <summary>
            /// Recall and Return store the form's first value here, which on the scan paths is the
            /// original card's last four digits. Reprint_Anyone stores the entered reference
            /// number, and Reprint assigns an empty string.
            /// </summary>
            public string referno { get { return FixedChars.Text(_referno); } set { _referno = FixedChars.Chars(value, 8); } }//检索参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;//授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string MultiId;//商户号
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            private char[] _terminalid;
            /// <summary>
            /// Recall and Return place the original voucher number here, zero-padded to 15, in
            /// place of a terminal id.
            /// </summary>
            public string terminalid { get { return FixedChars.Text(_terminalid); } set { _terminalid = FixedChars.Chars(value, 15); } }//终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;//分期付款期数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string preinput;//人行入参数据
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string adddatas;//附加数据域
            /// <summary>
            /// The scan paths of Sale, Recall and Return fill QRCardNo, and those of Recall, Return
            /// and Search_Sale fill QROrderNo. Each value is trimmed and then right-padded with
            /// spaces to 50, and a value longer than 50 makes the padding throw.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;//二维码交易卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;//二维码交易订单号
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _platid;
            /// <summary>
            /// Every method fills platid from CashNo and operid from OperNo, padded to 20 with
            /// spaces. Whether the padding goes before or after the value depends on the method.
            /// </summary>
            public string platid { get { return FixedChars.Text(_platid); } set { _platid = FixedChars.Chars(value, 20); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _operid;
            public string operid { get { return FixedChars.Text(_operid); } set { _operid = FixedChars.Chars(value, 20); } }
        }
        /// <summary>
        /// The native call fills this through the ref parameter, and each string is read from a
        /// fixed offset, so the field order and widths must match the native output record exactly,
        /// as with InputStruct. The methods here read only rspcode, rspmessage and cardno.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;//交易类型
            /// <summary>
            /// Copied into the caller's CardNo after a successful Sale, Recall or Return. The card
            /// number therefore comes from the terminal's reply, not from the request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;//卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;//实际交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;//小费金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes;//交易时间
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;//交易日期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;//卡有效期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;//二磁道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;//三磁道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;//检索参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;//授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string rspcode;//响应码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid;//POS终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid;//商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string lymerchantid;//联盟商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;//分期付款期数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string tcdata;//TC数据
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng;//英文签购单标题
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs;//中文签购单标题
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminaltraceno;//POS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminalbatchno;//POS批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid;//IC卡序列号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bankname;//发卡行名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname;//交易名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype;//卡类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public string totalinfo;//消费累计信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string rspmessage;//返回信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;//备注
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string wtrace;//无线pos交易凭证号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string aiddat;//交易使用应用AID
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string applbl;//交易使用应用标签
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string appnam;//交易使用应用名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string electotal;//脱机电子现金余额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string SettleAmount;//账户金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;//二维码交易卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;//二维码交易订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string QRMemo;//备注
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;
        }


        #endregion

        /// <summary>
        /// The request is passed by value, so the native side works on a copy and any change it
        /// makes does not come back. The response is passed by ref so the marshaller copies the
        /// filled record back after the call. The int result is stored in a long by the callers and
        /// only logged.
        /// </summary>
        [DllImport("KeeperClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int misposTrans(InputStruct request, ref OutputStruct response);//Mis交易响应接口

        /// <summary>
        /// Sends type 10 with only the cashier and operator ids, both left-justified. Unlike most
        /// methods, it logs the request after the native call returns, and on success it sets no
        /// print file.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;
            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            pIstru.transtype = "10";

            // A null CashNo or OperNo throws NullReferenceException here, before the try, so it
            // reaches the caller instead of returning -1.
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            try
            {
                // Success is decided only by rspcode, so a nonzero retno paired with rspcode "00"
                // still counts as success.
                retno = misposTrans(pIstru, ref pOstru);

                Km_Log.WriteLog("UnionPay", "g.uf_balance传入参数：transtype=" + pIstru.transtype + ",platid=" + pIstru.platid + ",operid=" + pIstru.operid, null);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "查余额失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                // This catch handles failures of the native call itself, such as a missing library
                // or entry point, and failures of the logging calls inside the try. Both become
                // -1, with the exception message placed in msg.
                string tmpStr = "UnionPay_Balance 返回查询余额数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }
            // msg is set here only on the success path, because each failure path has already
            // returned with its own text.
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Builds a type 05 card sale, or a type 46 scan sale when MobilePay is 2 or more and the
        /// cashier picks the aggregate-payment entry in the payment-way form. Any other choice,
        /// including closing that form, keeps the card sale.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long retno;
            string paystr = "";

            string cardnores;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            pIstru.transtype = "05";

            // Convert.ToInt32 rounds to the nearest whole cent instead of truncating. An amount
            // whose cent value exceeds the Int32 range throws OverflowException here, before the
            // try.
            int tmpint = Convert.ToInt32(_auo_param.SaleMoney * 100);
            pIstru.transamount = tmpint.ToString("000000000000");
            // Sale, Recall and Return left-pad platid and operid with spaces, while Balance,
            // Settle, Signin, Reprint and Search left-justify them. Each value must fit the
            // 20-char field. A CashNo or OperNo longer than 20 makes the pad count
            // negative, and new string then throws ArgumentOutOfRangeException. That happens
            // outside the try block, so it reaches the caller instead of being turned into -1.
            pIstru.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            pIstru.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            //0:不打印 1:不启用 2:启用只打银联 3:启用只打二维码 4:启用两个都打印
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fway = new Km_UnionPayway(_auo_param);
                fway.ShowDialog();
                paystr = fway.Returns;
            }

            // On the scan path, the code entered in the info form becomes QRCardNo. An empty
            // result cancels before anything is sent to the terminal.
            if (paystr == "聚合支付(F2)")
            {
                pIstru.transtype = "46";//扫码消费

                Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("N");
                frm4.ShowDialog();
                cardnores = frm4.Returns;
                if (frm4.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // For example, an entry of " 6222 " is trimmed to four characters and followed by
                // 46 spaces.
                pIstru.QRCardNo = cardnores.Trim() + new string(' ', 50 - cardnores.Trim().Length);
            }




            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sale传入参数：transtype=" + pIstru.transtype + ",transamount=" + pIstru.transamount, null);

                // Only fields that were set carry data. The rest of the fresh struct holds default
                // values when it is marshalled.
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "消费失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("消费成功!---[" + retno + "]", "", null);
                    _auo_param.CardNo = pOstru.cardno;
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Sale 返回消费数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            // The receipt file name is fixed under AppDir. A missing file is only logged:
            // PrintFile is still set and the method still returns 1.
            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "消费成功!";
            return 1;
        }
        /// <summary>
        /// RetType is set to the void label before any form opens, and each form is given the
        /// parameter object. The scan path sends type 47 with the original card's last four digits
        /// and the order number. The card path sends type 04 with the original reference, date and
        /// voucher number.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;
            string orgserialno;
            string orgauthid = "";
            string orgreferno = "";
            string paystr = "";

            string cardnores;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            _auo_param.RetType = "撤消";

            //0:不打印 1:不启用 2:启用只打银联 3:启用只打二维码 4:启用两个都打印
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fway = new Km_UnionPayway(_auo_param);
                fway.ShowDialog();
                paystr = fway.Returns;

            }

            if (paystr == "聚合支付(F2)")
            {
                pIstru.transtype = "47";//扫码消费撤销

                Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号(后四位)_4/");
                frm1.ShowDialog();
                // On the scan path, RetType is cleared as soon as the first form closes, whether
                // or not the cashier cancelled. The card path leaves it set.
                _auo_param.RetType = "";
                if (frm1.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消聚合支付撤消交易操作";
                    }
                    _auo_param.msg = "取消聚合支付撤消交易操作";
                    return -1;
                }

                orgserialno = frm1.OrgSerialNo;
                // The last four digits go into QRCardNo here and, further down, into referno as
                // well, zero-padded to 8.
                pIstru.QRCardNo = orgserialno.Trim() + new string(' ', 50 - orgserialno.Trim().Length);

                Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("N1");
                frm4.ShowDialog();
                cardnores = frm4.Returns;
                if (frm4.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消聚合支付撤消交易操作";
                    }
                    _auo_param.msg = "取消聚合支付撤消交易操作";
                    return -1;
                }
                // The order number comes from a second form. An empty result cancels without
                // calling the terminal.
                pIstru.QROrderNo = cardnores.Trim() + new string(' ', 50 - cardnores.Trim().Length);
            }
            else
            {
                // An empty card-path form result means the cashier cancelled, and no request is sent.
                Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
                frm1.ShowDialog();
                if (frm1.Returns == "")
                {
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }

                orgserialno = frm1.OrgSerialNo;
                orgauthid = frm1.OrgAuthId;
                orgreferno = frm1.OrgReferNo;

                pIstru.transtype = "04";
            }

            // The amount is sent on both paths and is converted the same way as in Sale.
            int tmpint = Convert.ToInt32(_auo_param.SaleMoney * 100);
            pIstru.transamount = tmpint.ToString("000000000000");

            pIstru.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            pIstru.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;


            // In the card branch the three values from the form go into fields named for other
            // data: the reference goes into referno (8 chars), the date into transdate (8 chars),
            // and the voucher number into terminalid (15 chars). Each is
            // left-padded with '0' to the width the form asks for. For example, "1234" becomes
            // "00001234". A value longer than its width makes the count negative, and new string
            // throws before the try block.
            pIstru.referno = new string('0', 8 - orgserialno.Length) + orgserialno;
            pIstru.transdate = new string('0', 8 - orgauthid.Length) + orgauthid;
            pIstru.terminalid = new string('0', 15 - orgreferno.Length) + orgreferno;

            // The request is logged before the native call. The cashierNum label shows the
            // terminalid field, which holds the voucher number.
            Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + pIstru.transtype + ",transamount=" + pIstru.transamount + ",referno=" + pIstru.referno + ",transdate=" + pIstru.transdate
                                                            + ",cashierNum=" + pIstru.terminalid, null);

            try
            {
                retno = misposTrans(pIstru, ref pOstru);

                // After a failure the caller's CardNo is left as it was. It changes only on
                // success.
                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "撤消失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + retno + "]", "", null);
                    _auo_param.CardNo = pOstru.cardno;
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Recall 返回撤消数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            // As in Sale, a missing receipt file is only logged, and the method still succeeds.
            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "撤消成功!";

            return 1;
        }
        /// <summary>
        /// The first form decides the whole flow. Choosing the void option hands the call to
        /// UnionPay_Recall, and that result is returned as is. Any other answer, including closing
        /// the form, continues as a refund.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;

            string orgserialno = "";
            string orgauthid = "";
            string orgreferno = "";
            string paystr = "";

            string cardnores;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            Km_UnionRetTypeSelect frm2 = new Km_UnionRetTypeSelect();
            frm2.ShowDialog();
            if (frm2.Returns == "撤消交易")
            {
                // UnionPay_Recall assigns _auo_param again and does all of its own logging,
                // messaging and print-file work.
                return UnionPay_Recall(_auo_param);
            }

            // The refund label is set only after the void choice has been ruled out, so a
            // delegated call sees the void label instead.
            _auo_param.RetType = "退货";

            //0:不打印 1:不启用 2:启用只打银联 3:启用只打二维码 4:启用两个都打印
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fway = new Km_UnionPayway(_auo_param);
                fway.ShowDialog();
                paystr = fway.Returns;
            }


            // This uses the same two paths as Recall, with the same codes 47 and 04 and the same
            // field placement. Only the labels, messages and result text differ.
            if (paystr == "聚合支付(F2)")
            {
                pIstru.transtype = "47";//扫码退货

                Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号(后四位)_4/");
                frm1.ShowDialog();
                _auo_param.RetType = "";
                if (frm1.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消聚合支付退货交易操作";
                    }
                    _auo_param.msg = "取消聚合支付退货交易操作";
                    return -1;
                }
                orgserialno = frm1.OrgSerialNo;
                // As in Recall, the last four digits go into QRCardNo padded with spaces to 50,
                // and later into referno padded with zeros to 8.
                pIstru.QRCardNo = orgserialno.Trim() + new string(' ', 50 - orgserialno.Trim().Length);

                Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("N1");
                frm4.ShowDialog();
                cardnores = frm4.Returns;
                if (frm4.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消聚合支付退货交易操作";
                    }
                    _auo_param.msg = "取消聚合支付退货交易操作";
                    return -1;
                }
                pIstru.QROrderNo = cardnores.Trim() + new string(' ', 50 - cardnores.Trim().Length);
            }
            else
            {
                Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
                frm1.ShowDialog();
                if (frm1.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                orgserialno = frm1.OrgSerialNo;
                orgauthid = frm1.OrgAuthId;
                orgreferno = frm1.OrgReferNo;

                pIstru.transtype = "04";
            }

            int tmpint = Convert.ToInt32(_auo_param.SaleMoney * 100);
            pIstru.transamount = tmpint.ToString("000000000000");

            pIstru.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            pIstru.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;


            // On the scan path, orgauthid and orgreferno stay empty, so transdate becomes eight
            // zeros and terminalid becomes fifteen zeros.
            pIstru.referno = new string('0', 8 - orgserialno.Length) + orgserialno;
            pIstru.transdate = new string('0', 8 - orgauthid.Length) + orgauthid;
            pIstru.terminalid = new string('0', 15 - orgreferno.Length) + orgreferno;

            // The log label is the same one Recall uses, so refund requests appear under that
            // label in the log.
            Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + pIstru.transtype + ",transamount=" + pIstru.transamount + ",referno=" + pIstru.referno + ",transdate=" + pIstru.transdate
                                                            + ",cashierNum=" + pIstru.terminalid, null); 

            try
            {
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "退货失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + retno + "]", "", null);
                    // As in Sale, the card number stored for the caller is the one returned by the
                    // terminal.
                    _auo_param.CardNo = pOstru.cardno;
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Return 返回退货数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "退货成功!";

            return 1;
        }

        /// <summary>
        /// Sends type 15 with only the left-justified ids and logs the request before the call. On
        /// success, PrintFile is set to the receipt file even if that file does not exist.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            pIstru.transtype = "15";
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            Km_Log.WriteLog("UnionPay", "g.uf_settle传入参数：transtype=" + pIstru.transtype + ",platid=" + pIstru.platid + ",operid=" + pIstru.operid, null);


            try
            {
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "结算失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Settle 返回结算数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Sends type 09 with only the left-justified ids. On success it sets only msg and no print
        /// file.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            pIstru.transtype = "09";
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            Km_Log.WriteLog("UnionPay", "g.uf_reprint传入参数：transtype=" + pIstru.transtype+",platid=" + pIstru.platid + ",operid=" + pIstru.operid, null);


            try
            {
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "签到失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Signin 返回签到数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            _auo_param.msg = "签到成功!";

            return 1;
        }

        /// <summary>
        /// Shows the reference form with RetType set to the reprint label, then sends type 13 with
        /// an empty referno and the left-justified ids.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            _auo_param.RetType = "重打印";

            Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_8");
            frm1.ShowDialog();

            // With an empty referno, the type 13 request differs from Reprint_Anyone's only in
            // this field.
            pIstru.referno = "";

            pIstru.transtype = "13";
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            Km_Log.WriteLog("UnionPay", "g.uf_reprint传入参数：transtype=" + pIstru.transtype+",platid=" + pIstru.platid + ",operid=" + pIstru.operid, null);

            try
            {
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "重打印失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Builds the same type 13 request as UnionPay_Reprint, except that referno carries the
        /// number entered in the form.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long retno;

            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            _auo_param.RetType = "重打印";

            Km_UnionRetMemoBankForm_new frm1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            frm1.ShowDialog();

            // The entry is zero-padded to 8, so "5678" becomes "00005678", and an empty entry
            // becomes eight zeros that are still sent. An entry longer than 8 throws here, before
            // the try.
            pIstru.referno = new string('0', 8 - frm1.Returns.Length) + frm1.Returns;

            pIstru.transtype = "13";
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            Km_Log.WriteLog("UnionPay", "g.uf_reprint_anyone传入参数：transtype=" + pIstru.transtype+",platid=" + pIstru.platid + ",operid=" + pIstru.operid+",referno="+pIstru.referno, null);

            try
            {
                // The reprint result, like the others, depends only on rspcode. On success,
                // PrintFile is set to the same fixed receipt file.
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "重打印失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            string fname = _auo_param.AppDir + "\\ICBCPRTTKT.txt";

            if (!System.IO.File.Exists(fname))
            {
                Km_Log.WriteLog("打印文件" + fname + "不存在!", "", null);
            }
            auo_param.PrintFile = fname;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Sends a type 33 query with only the ids. It switches to type 48 with an order number
        /// when MobilePay is 2 or more and the aggregate-payment entry is chosen. On success it
        /// sets only msg, with no print file or card number.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long retno;

            string cardnores;
            string paystr = "";
            InputStruct pIstru = new InputStruct();
            OutputStruct pOstru = new OutputStruct();

            pIstru.transtype = "33";
            pIstru.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            pIstru.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);

            // This uses the same MobilePay gate as Sale, with the same parse failure outside the
            // try.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fway = new Km_UnionPayway(_auo_param);
                fway.ShowDialog();
                paystr = fway.Returns;

            }

            if (paystr == "聚合支付(F2)")
            {
                pIstru.transtype = "48";//扫码交易查询

                Km_UnionPaywayInfo frm4 = new Km_UnionPaywayInfo("N1");
                frm4.ShowDialog();
                cardnores = frm4.Returns;
                if (frm4.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // Only QROrderNo is filled on the scan query. QRCardNo and the amount keep their
                // defaults.
                pIstru.QROrderNo = cardnores.Trim() + new string(' ', 50 - cardnores.Trim().Length);
            }

            Km_Log.WriteLog("UnionPay", "g.uf_search_sale传入参数：transtype=" + pIstru.transtype+",platid=" + pIstru.platid + ",operid=" + pIstru.operid, null);

            try
            {
                // The native call fills pOstru, but only rspcode and rspmessage are read from it
                // in this method.
                retno = misposTrans(pIstru, ref pOstru);

                if (pOstru.rspcode != "00")
                {
                    Km_Log.WriteLog("交易查询失败：[" + pOstru.rspcode + "],描述" + pOstru.rspmessage + "!---[" + retno + "]", "", null);
                    _auo_param.msg = "交易查询失败!~r~n" + pOstru.rspmessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("交易查询成功!---[" + retno + "]", "", null);
                }
            }
            catch (Exception er)
            {
                string tmpStr = "UnionPay_SearchSale 返回查询流水数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpStr, null);
                _auo_param.msg = "提示:" + tmpStr;
                return -1;
            }

            _auo_param.msg = "交易查询成功!";

            return 1;
        }

 
    }
}
