/*
 * Drives a card payment terminal through one native entry point, misposTrans in KeeperClient.dll,
 * for balance queries, sales, voids, refunds, settlement, sign-in, reprints and transaction
 * queries. Each override builds a fresh request ICBCStruct, sets a two-digit transaction type and
 * the cashier and operator numbers padded to 20 characters, calls the native function, and treats
 * any returncode other than "00" as failure. Results go back through the caller's Km_UnionPayParm:
 * msg gets a status text on each handled outcome, sales, voids and refunds copy the card number,
 * and printing operations point PrintFile at ICBCPRTTKT.txt under AppDir. Voids, refunds and
 * reprints first show a modal dialog to collect the original transaction's references, and a
 * refund can hand off to the void path. The connection test is not overridden, so it keeps the
 * base class's constant 1.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each method first stores its argument in _auo_param and then works on that same object, so
    /// every result lands on the caller's parameter; the field only keeps the most recent call's
    /// object between calls.
    /// </summary>
    public class Km_UnionPayh2 : Km_UnionPayClass
    {
        /// <summary>
        /// 传入参数
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// 银联交易类型
        /// </summary>
        public static string UnionType = "H2:北京捷文(河南工行2)*Km_UnionPayh2";

        /// <summary>
        /// Fields marshal in declaration order, so the order and every SizeConst must match the
        /// native record exactly; moving or resizing one field shifts every field after it. With no
        /// StructLayout charset given, strings and chars marshal as one-byte ANSI characters.
        /// </summary>
        public struct ICBCStruct
        {
            /// <summary>
            /// The native fields hold no terminator, while a ByValTStr keeps its last slot for one,
            /// so the fields the requests fill to their full width are fixed char arrays behind a
            /// string property: a full value reaches native code whole, a shorter one ends in '\0'.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private char[] _transtype;
            /// <summary>
            /// Two-digit transaction type; the methods here send 10 for balance, 05 for sale, 04
            /// for void and refund, 15 for settlement, 09 for sign-in, 13 for both reprints and 33
            /// for transaction query.
            /// </summary>
            public string transtype { get { return FixedChars.Text(_transtype); } set { _transtype = FixedChars.Chars(value, 2); } }
            /// <summary>
            /// Read back into CardNo after a sale, void or refund; 19 slots leave room for 18
            /// characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] _amount;
            /// <summary>
            /// Amount in cents as exactly 12 digits, for example 12.34 becomes "000000001234",
            /// which fills the array with no slot left over.
            /// </summary>
            public string amount { get { return FixedChars.Text(_amount); } set { _amount = FixedChars.Chars(value, 12); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tip;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string misbatchno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string mistraceno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _transdate;
            /// <summary>
            /// Carries the original transaction date entered in the void or refund dialog,
            /// left-padded with zeros to 8.
            /// </summary>
            public string transdate { get { return FixedChars.Text(_transdate); } set { _transdate = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _referno;
            /// <summary>
            /// Original retrieval reference for voids, refunds and the reprint of a chosen receipt,
            /// left-padded with zeros to 8.
            /// </summary>
            public string referno { get { return FixedChars.Text(_referno); } set { _referno = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;
            /// <summary>
            /// The only success test: every method compares this with "00", and the native call's
            /// return value appears only in log text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string returncode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            private char[] _terminalid;
            /// <summary>
            /// Filled with the original voucher number from the void or refund dialog, left-padded
            /// with zeros to 15; the log lines label it cashierNum.
            /// </summary>
            public string terminalid { get { return FixedChars.Text(_terminalid); } set { _terminalid = FixedChars.Chars(value, 15); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string ylmerchantid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string tc;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string oldauthdate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminaltraceno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminalbatchno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public string totalinfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string deviceinitflag;
            /// <summary>
            /// The terminal's description, appended to msg and to the log whenever returncode is
            /// not "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string message;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string foreigncardtraceno;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _platid;
            /// <summary>
            /// Cashier number padded to 20 characters: zeros on the left for sale, void and refund,
            /// spaces on the right for every other request.
            /// </summary>
            public string platid { get { return FixedChars.Text(_platid); } set { _platid = FixedChars.Chars(value, 20); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _operid;
            /// <summary>
            /// Operator number, padded to 20 the same way as platid in each method.
            /// </summary>
            public string operid { get { return FixedChars.Text(_operid); } set { _operid = FixedChars.Chars(value, 20); } }
        }

        /// <summary>
        /// Request passes by value, so the native side gets a copy, while response passes by
        /// reference and its fields are read back after the call returns. Every call sits inside a
        /// try, so a missing DLL or entry point surfaces as an exception that the method's catch
        /// turns into -1.
        /// </summary>
        [DllImport("KeeperClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int misposTrans(ICBCStruct request, ref ICBCStruct response);

        /// <summary>
        /// 余额查询
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Both records start with every field unset; a balance query fills only transtype,
            // platid and operid.
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();            
            _auo_param = auo_param;
            request.transtype = "10";
            // Pads on the right with spaces: "01" becomes "01" followed by 18 spaces. A CashNo
            // longer than 20 characters makes the count negative, so new string throws
            // ArgumentOutOfRangeException here, before the try, and the exception leaves the
            // method instead of becoming -1; a null CashNo throws likewise.
            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                // The int result widens to long and is used only in the log lines below.
                long tradeRet = misposTrans(request, ref response);
                // Logged after the call, unlike the sale, so nothing is written if misposTrans
                // throws.
                Km_Log.WriteLog("UnionPay", "g.uf_balance传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                + ",operid=" + request.operid, null);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "查余额失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            // No balance figure is copied out of response; the caller receives only msg.
            _auo_param.msg = "查询余额成功!";
            return 1;
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();                        
            _auo_param = auo_param;
            request.transtype = "05";

            // Converts yuan to cents and formats 12 digits: SaleMoney 12.34 gives 1234 and then
            // "000000001234". Convert.ToInt32 rounds to the nearest integer, halves to even, which
            // absorbs small binary error such as a product just under 1234. Above int.MaxValue
            // cents, 21,474,836.47, it throws OverflowException here, outside the try.
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Pads with zeros on the left, unlike the balance query: "12" becomes 18 zeros then
            // "12".
            request.platid = new string ('0',20 -_auo_param.CashNo.Length)   + _auo_param.CashNo;
            request.operid = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            try
            {
                // Logged before the call, so the request is recorded even when the native call
                // throws.
                Km_Log.WriteLog("UnionPay", "g.uf_sale传入参数：transtype=" + request.transtype + ",amount=" + request.amount
                    , null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "消费失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + tradeRet + "]", "", null);
                // On success the terminal's card number and amount overwrite the caller's values;
                // "000000001234" parses to 1234 and divides back to 12.34. A non-numeric amount
                // throws FormatException, which the catch below turns into -1 after CardNo has
                // already been changed.
                _auo_param.CardNo = response.cardno;
                _auo_param.SaleMoney = Convert.ToDouble(response.amount) / 100;
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            // A missing receipt file is only logged; the sale still succeeds and PrintFile gets
            // the path regardless.
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            // auo_param and _auo_param refer to the same object here, so either name writes to the
            // caller's parameter.
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "消费成功!";
            return 1;
        }
        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();                       
            _auo_param = auo_param;
            // RetType is set before the parameter object is handed to the dialog below.
            _auo_param.RetType = "撤消";
            // The dialog collects the original reference, date and voucher number. A closed or
            // cancelled dialog ends the operation.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
            if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                _auo_param.msg = "撤消已取消!";
                return -1;
            }
            // The property names don't follow the fields they feed: OrgSerialNo goes to referno,
            // OrgAuthId to transdate and OrgReferNo to terminalid, matching the widths 8, 8 and 15
            // in the dialog spec.
            string OrgSerialNo = form.OrgSerialNo;
            string OrgAuthId = form.OrgAuthId;
            string OrgReferNo = form.OrgReferNo;
            request.transtype = "04";
            // The amount comes from the caller's SaleMoney, in the same 12-digit cent format as a
            // sale.
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            request.platid = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.operid = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // Zero-padding example: "1234" becomes "00001234". An entry longer than its width
            // makes the count negative, and new string throws before the try is reached.
            request.referno = new string('0', 8 - OrgSerialNo.Length)+ OrgSerialNo;//原检索参考号
            request.transdate = new string('0', 8 - OrgAuthId.Length) + OrgAuthId;//原交易日期
            request.terminalid = new string('0', 15 - OrgReferNo.Length) + OrgReferNo;//原凭证号
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype="
                    + request.transtype 
                    + ",amount=" + request.amount 
                    + ",referno=" + request.referno
                    + ",transdate=" + request.transdate
                    + ",cashierNum=" + request.terminalid
                    , null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "撤消失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + tradeRet + "]", "", null);
                // As in a sale, the terminal's card number and amount replace the caller's values.
                _auo_param.CardNo = response.cardno;
                _auo_param.SaleMoney = Convert.ToDouble(response.amount) / 100;
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Balance 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "撤消成功!";
            return 1;
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();                        
            _auo_param = auo_param;
            // Shown modally; only its Returns text decides the path, the dialog result itself is
            // not read.
            Km_UnionRetTypeSelect typeForm = new Km_UnionRetTypeSelect();
            typeForm.ShowDialog();
            // The void choice hands the whole call to UnionPay_Recall, which shows its own dialog
            // and sets RetType to 撤消; any other text, null included, continues as a refund.
            if (typeForm.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
            form.ShowDialog();

            string OrgSerialNo = form.OrgSerialNo;//原检索参考号
            string OrgAuthId = form.OrgAuthId;//原交易日期
            string OrgReferNo = form.OrgReferNo;//原凭证号
                
            // Same transaction type and request fields as a void; only RetType, the log and msg
            // texts differ.
            request.transtype = "04";

            // Same 12-digit cent conversion as a sale, with the same OverflowException outside the
            // try for very large amounts.
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            request.platid = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.operid = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            request.referno =new string('0', 8 - OrgSerialNo.Length)+ OrgSerialNo;//原检索参考号
            request.transdate =new string('0', 8 - OrgAuthId.Length)+ OrgAuthId;//原交易日期
            request.terminalid = new string('0', 15 - OrgReferNo.Length)+ OrgReferNo;//原凭证号
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype="
                    + request.transtype
                    + ",amount=" + request.amount
                    + ",referno=" + request.referno
                    + ",transdate=" + request.transdate
                    + ",cashierNum=" + request.terminalid
                    , null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "退货失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + tradeRet + "]", "", null);
                // Only the card number is copied back; SaleMoney keeps the caller's value, unlike
                // in a sale or void.
                _auo_param.CardNo = response.cardno;
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "退货成功!";
            return 1;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();                        
            _auo_param = auo_param;
            // Settlement sends only the type and the padded cashier and operator numbers, and on
            // success points PrintFile at the receipt file.
            request.transtype = "15";

            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_settle传入参数：transtype="
                    + request.transtype + ",platid=" + request.platid
                + ",operid=" + request.operid, null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "结算失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "结算成功!";
            return 1;
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();
            _auo_param = auo_param;
            // Sign-in reads nothing from response beyond returncode and message, and leaves
            // PrintFile untouched.
            request.transtype = "09";
            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype="
                    + request.transtype + ",platid=" + request.platid
                + ",operid=" + request.operid, null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "签到失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();            
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            // The dialog spec asks for one entry 8 characters wide.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_8");
            form.ShowDialog();
            // referno is sent empty, so this reprint request carries only type, cashier and
            // operator.
            request.referno = "" ;
            request.transtype = "13";
            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype="
                    + request.transtype + ",platid=" + request.platid
                    + ",operid=" + request.operid, null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "重打印失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "重打印成功!";
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            // The dialog spec asks for one reference 8 characters wide, which the next line reads
            // from Returns.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            form.ShowDialog();
            // Left-pads the entered reference with zeros to 8: "567" becomes "00000567". A longer
            // entry makes the count negative and throws before the try.
            request.referno = new string('0', 8 - form.Returns.Length)+ form.Returns;
            request.transtype = "13";
            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype="
                    + request.transtype + ",platid=" + request.platid
                    + ",operid=" + request.operid + ",referno=" + request.referno, null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "重打印失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印信息
            string myFilePath = _auo_param.AppDir + @"\ICBCPRTTKT.txt";
            if (File.Exists(myFilePath) == false)
            {
                Km_Log.WriteLog("打印文件" + myFilePath + "不存在!", "", null);
            }
            auo_param.PrintFile = myFilePath;
            _auo_param.msg = "重打印成功!";
            return 1;
        }
        /// <summary>
        /// 交易查询
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            ICBCStruct request = new ICBCStruct();
            ICBCStruct response = new ICBCStruct();            
            _auo_param = auo_param;
            // Type 33; as in the balance query, nothing is read from response beyond returncode
            // and message, and PrintFile stays unchanged.
            request.transtype = "33";
            request.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_search_sale传入参数：transtype="
                    + request.transtype + ",platid=" + request.platid
                + ",operid=" + request.operid, null);
                long tradeRet = misposTrans(request, ref response);
                if (response.returncode != "00")
                {
                    Km_Log.WriteLog("交易查询失败：[" + response.returncode + "],描述" + response.message + "!---[" + tradeRet + "]", "", null);
                    _auo_param.msg = "交易查询失败!~r~n" + response.message;
                    return -1;
                }
                Km_Log.WriteLog("交易查询成功!---[" + tradeRet + "]", "", null);
            }
            catch (Exception ex)
            {
                string s_msg = "UnionPay_Search_sale 返回查询流水数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            _auo_param.msg = "交易查询成功!";
            return 1;
        }
    }
}
