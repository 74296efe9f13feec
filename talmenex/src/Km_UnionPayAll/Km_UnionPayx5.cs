/*
 * Runs card and QR payment operations for the POS through the CardTrans export of sldll.dll. Each
 * public override builds one fixed-width, space-padded request string, passes it with a
 * 369-character reply buffer, and judges the result only by whether the reply starts with
 * "000000". Every operation first stores the caller's parameter object in _auo_param and checks
 * that sldll.dll exists in the current directory. Results go back through that same object's msg
 * and, for the printing operations, PrintFile pointing at bank\receipt.txt. Return, Sale and
 * Search_Sale may ask for a payment way, where "聚合支付(F2)" changes the request code and the mode
 * character from "H" to "U"; Return hands a void choice to UnionPay_Recall. Handled failures
 * return -1 and success returns 1.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 组装发送实体类
    /// </summary>
    public class Km_UnionPayx5 : Km_UnionPayClass
    {
        /// <summary>
        /// Static label for this implementation: a description, then '*', then the class name
        /// Km_UnionPayx5.
        /// </summary>
        public static string UnionType = "X5:新利MISPOS接口_v2.40*Km_UnionPayx5";
        /// <summary>
        /// Parameter object of the operation in progress. Every public method overwrites it on
        /// entry, so one instance should not run two operations at once. It is the caller's own
        /// object, so the msg and PrintFile written through it are what the caller reads back.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// 消费接口
        /// </summary>
        /// <param name="instr">发送字符串</param>
        /// <param name="outstr">返回消息</param>
        /// <returns></returns>
        [DllImport("sldll.dll", EntryPoint = "CardTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CardTrans(string instr, StringBuilder outstr);

        #region 余额消息
        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // File.Exists with a bare file name resolves against the process's current directory,
            // so this check depends on the working directory at call time.
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string send = "";
            // The order number from NewPayOrderNo plus 46 spaces is not cut to a fixed width, so
            // its length carries straight into the position of every later field.
            string _orderId = NewPayOrderNo(0) + new string(' ', 46);
            // Shared request layout used by all methods: a 2-character code, a 12-digit amount,
            // then blocks of 6, 10 (cashier), 10 (terminal), 15, 6 and 8, a mode character, the
            // order field, then 37, 104, 2, 15, 6, 3, 20, 30, 15, 6, 6 and 12. Here the code is
            // "03", the amount is twelve zeros, and the cashier and terminal slots stay blank.
            send = "03000000000000" + new String(' ', 6) + new String(' ', 10) + new String(' ', 10);
            send += new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + "H" + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15);
            send += new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            Int64 recv;
            // The native call writes its reply into this builder, whose capacity of 369 characters
            // is the same in every method.
            StringBuilder result = new StringBuilder(369);
            try
            {
                // The int returned by CardTrans is only logged; it never decides success or
                // failure.
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay" + recv.ToString() + "**" + send + "**" + result, "", null);
                // The empty check short-circuits before Substring. A non-empty reply shorter than
                // six characters makes Substring throw, and the catch below turns that into -1.
                // This method does not read any other part of the reply.
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 撤销
        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // Set before the dialog is built with the same object, so the dialog can see it while
            // open. It is cleared right after the dialog closes and before the cancel check, so a
            // cancel also leaves it empty.
            _auo_param.RetType = "撤消交易";  ///撤消交易标志
            string send, _amt, _orderId, _Reserve, _id, _refND;
            Km_UnionRetMemoBankForm_new getOrg = new Km_UnionRetMemoBankForm_new(_auo_param, "原始交易流水号_6/");
            getOrg.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the dialog means the user cancelled, and nothing is sent to
            // the terminal.
            if (getOrg.Returns == "")
            { _auo_param.msg = "提示:取消银联撤消交易操作"; return -1; }
            // Worked example: "123" becomes "   123", and "1234567" is padded then cut to its last
            // six characters, "234567".
            _refND = new string(' ', 6) + getOrg.OrgSerialNo;
            _refND = _refND.Substring(_refND.Length - 6, 6);
            Int64 recv;
            StringBuilder result;
            // Amount in cents: "12.34" gives 1234.0, which becomes "000000001234". Convert.ToInt32
            // rounds to nearest, so 0.29 * 100 = 28.999... still gives 29. This runs before the
            // try, so a non-numeric SaleMoney or an amount above 21474836.47 throws to the caller
            // instead of returning -1.
            _amt = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // Right-aligns the cashier number in 10 characters. "88" becomes eight spaces then
            // "88", and a longer value keeps only its last ten characters. The terminal number
            // below gets the same treatment.
            _Reserve = new string(' ', 10) + _auo_param.CashNo;
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;
            _id = _id.Substring(_id.Length - 10, 10);
            // Request type "02" is a void. The original serial number from the dialog goes
            // straight after the amount, right-aligned in 6 characters.
            send = "02" + _amt + _refND + _Reserve + _id + new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + "H" + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            result = new StringBuilder(369);
            try
            {
                // The try covers the native call and all reply parsing, so load or marshalling
                // exceptions from sldll.dll also end as -1 with the message in msg.
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印部分
                    string strPath = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";  //打印文件
                    // Success also requires the receipt file that the printing step reads. If it
                    // is missing, the method returns -1 even though the reply began with "000000".
                    if (!System.IO.File.Exists(strPath))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath + "不存在!";
                        return -1;
                    }
                    // Writes through auo_param, which is the same object as _auo_param, so the
                    // caller sees PrintFile set.
                    auo_param.PrintFile = strPath;
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                else
                {
                    // The error text is characters 6 to 45 of the reply, so the reply must be at
                    // least 46 characters long. A shorter or empty reply makes Substring throw
                    // here, and the catch reports that exception instead.
                    Km_Log.WriteLog("UnionPay", "撤销交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40), null);
                    _auo_param.msg = "撤销交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 重打印
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            _auo_param = auo_param;
            // Same flag-and-dialog sequence as the void, but the dialog sees "重打印". The field it
            // collects is then read from OrgSerialNo.
            _auo_param.RetType = "重打印";  ///重打印标志
            string send, _amt, _orderId, _Reserve, _id, _refND;
            Km_UnionRetMemoBankForm_new getOrg = new Km_UnionRetMemoBankForm_new(_auo_param, "原始交易流水号_6/");
            getOrg.ShowDialog();
            _auo_param.RetType = "";
            // A cancelled dialog ends the reprint before any request is built.
            if (getOrg.Returns == "")
            { _auo_param.msg = "提示:取消银联撤消交易操作"; return -1; }
            // The original serial number is inserted directly after the amount. The amount,
            // cashier and terminal fields are built the same way as in the void.
            _refND = getOrg.OrgSerialNo;
            _Reserve = new string(' ', 10) + _auo_param.CashNo;
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;
            _id = _id.Substring(_id.Length - 10, 10);
            Int64 recv;
            StringBuilder result;
            _amt = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // Code "12" uses the same field order as the void request. After a good reply, the
            // reprint only checks the receipt file and reports its path.
            send = "12" + _amt + _refND + _Reserve + _id + new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + "H" + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印部分
                    string strPath2 = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";  //签购单
                    if (!System.IO.File.Exists(strPath2))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath2 + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath2 + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = strPath2;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                else
                {
                    // A failed reprint reply only sets a fixed message. Unlike sale, void and
                    // refund, it does not read a return code or an error text from the reply.
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 退货
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // First dialog: an empty result cancels, and "撤消交易" turns the refund into a void. Any
            // other result continues as a refund.
            Km_UnionRetTypeSelect Sel_Auth = new Km_UnionRetTypeSelect();
            Sel_Auth.ShowDialog();
            if (Sel_Auth.Returns == "")
            { _auo_param.msg = "取消交易选择"; return -1; }
            else if (Sel_Auth.Returns == "撤消交易")
            {
                // Delegation passes the same parameter object. The void then opens its own
                // original-serial dialog and sets msg and PrintFile itself.
                return UnionPay_Recall(_auo_param);
            }
            string send, _amt, _orderId, _Reserve, _id, _refEc, _date, _authid, _Mode, _refND, _QRCode;
            // Defaults for a card refund: _date holds the request code "09", and mode is "H". The
            // reference slot holds 15 spaces and the auth slot holds 8 spaces until the dialog
            // fills them.
            _refEc = "";
            _authid = new string(' ', 8);
            _refND = new string(' ', 15);
            string MPay;   ///聚合支付标志 "" 正常退货 "聚合支付(F2)" 二维码退货
            MPay = "";
            _Mode = "H";
            _date = "09";
            Int64 recv;
            StringBuilder result;
            // int.Parse throws on a non-numeric MobilePay, and this sits outside the try, so the
            // exception reaches the caller. Values below 2 skip the payment-way dialog and keep a
            // normal refund.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway getnc = new Km_UnionPayway(_auo_param);
                getnc.ShowDialog();
                MPay = getnc.Returns;
            }
            if (MPay == "聚合支付(F2)")
            {
                // A QR refund skips the original-transaction dialog, so the reference and auth
                // fields stay blank.
                _Mode = "U";
                _date = "73";
            }
            else
            {
                // The flag is visible to the dialog only while it is open. The dialog is asked for
                // the original reference number and date.
                _auo_param.RetType = "退货";  ///退货交易标志
                Km_UnionRetMemoBankForm_new getOrg = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_15/原交易日期_8/");
                getOrg.ShowDialog();
                _auo_param.RetType = "";
                if (getOrg.Returns == "")
                { _auo_param.msg = "取消银联撤消交易操作"; return -1; }
                _refND = getOrg.OrgSerialNo;
                // Right-aligns the reference number into the 15-character slot. Example:
                // "123456789012" becomes three spaces then the number.
                _refND = new string(' ', 15) + _refND;
                _refND = _refND.Substring(_refND.Length - 15, 15);
                // Authorization code right-aligned in 8 characters, taken from the same dialog.
                _authid = new string(' ', 8) + getOrg.OrgAuthId;            //授权号
                _authid = _authid.Substring(_authid.Length - 8, 8);
            }
            _Reserve = new string(' ', 10) + _auo_param.CashNo;          //收银员号
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;               //pos终端号
            _id = _id.Substring(_id.Length - 10, 10);
            _amt = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // _QRCode and _refEc are always empty here, so padding turns them into 6 and 15
            // blanks, the same widths as in the shared layout.
            _QRCode = "";
            _QRCode = new string(' ', 6) + _QRCode;
            _QRCode = _QRCode.Substring(_QRCode.Length - 6, 6);
            _refEc = new string(' ', 15) + _refEc;
            _refEc = _refEc.Substring(_refEc.Length - 15, 15);
            // Compared with a sale, the refund puts the reference number in the 15-character slot
            // and the auth code in the 8-character slot. _refEc goes after the 2-space block. The
            // original serial and QR fields stay blank.
            send = _date + _amt + _QRCode + _Reserve + _id + _refND + new String(' ', 6) + _authid + _Mode + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + _refEc + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印部分
                    string strPath = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";  //返回打印文件
                    if (!System.IO.File.Exists(strPath))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath + "不存在!";
                        return -1;
                    }
                    auo_param.PrintFile = strPath;
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                else
                {
                    // Same reply layout as in the void: a six-character code, then a 40-character
                    // description.
                    Km_Log.WriteLog("UnionPay", "退货交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40), null);
                    _auo_param.msg = "退货交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 消费
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string send, _amt, _orderId, _Reserve, _id, _Mode;
            string PayWay = "";   ///支付方式
            string MPay;   ///交易类型 "01" 正常消费 "72" 聚合支付
            string MQRCode = "";  ///聚合支付二维码

            _Reserve = new string(' ', 10) + _auo_param.CashNo;          //收银员号
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;               //pos终端号
            _id = _id.Substring(_id.Length - 10, 10);
            Int64 recv;
            StringBuilder result;
            _amt = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // Defaults for a card sale: code "01", mode "H", and the 37-character QR slot left
            // blank.
            MPay = "01";
            _Mode = "H";
            // A MobilePay of 2 or more lets the cashier choose a payment way. Otherwise PayWay
            // stays empty and the card path is used. A non-numeric value throws outside the try.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway getnc = new Km_UnionPayway(_auo_param);
                getnc.ShowDialog();
                PayWay = getnc.Returns;
            }
            if (PayWay == "聚合支付(F2)")
            {
                // The QR content comes from a second dialog. An empty result cancels the sale
                // before anything is sent.
                Km_UnionPaywayInfo getinfor = new Km_UnionPaywayInfo("L");
                getinfor.ShowDialog();
                MQRCode = getinfor.Returns;
                if (MQRCode == "")
                {
                    _auo_param.msg = "取消聚合支付消费操作";
                    return -1;
                }
                // A QR sale switches the code to "72" and the mode to "U". The amount, cashier and
                // terminal fields do not change.
                MPay = "72";
                _Mode = "U";
            }
            // Right-aligns the QR content into 37 characters. On the card path the empty string
            // becomes 37 blanks, the same as other requests. A code longer than 37 characters
            // keeps only its last 37.
            MQRCode = new string(' ', 37) + MQRCode;
            MQRCode = MQRCode.Substring(MQRCode.Length - 37, 37);
            // The QR content takes the 37-character block that follows the order field. Everything
            // else follows the shared layout.
            send = MPay + _amt + new String(' ', 6) + _Reserve + _id + new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + _Mode + _orderId + MQRCode + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印纸质记录
                    string strPath = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!System.IO.File.Exists(strPath))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath + "不存在!";
                        return -1;
                    }
                    // PrintFile is set only on success. On any failure path this method leaves it
                    // unchanged.
                    _auo_param.PrintFile = strPath;
                    _auo_param.msg = "消费成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40), null);
                    _auo_param.msg = "消费交易失败! 返回码：" + result.ToString().Substring(0, 6) + "错误描述：" + result.ToString().Substring(6, 40);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 结算
        /// <summary>
        /// 结算表体
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string send, _amt, _orderId, _Reserve, _id;
            _Reserve = new string(' ', 10) + _auo_param.CashNo;          //收银员号
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;               //pos终端号
            _id = _id.Substring(_id.Length - 10, 10);
            Int64 recv;
            StringBuilder result;
            // Settlement sends the current SaleMoney as its amount, converted the same way as a
            // sale. A non-numeric value therefore throws before the try.
            _amt = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // Code "14" with the cashier and terminal filled. Only the leading reply code is
            // checked.
            send = "14" + _amt + new String(' ', 6) + _Reserve + _id + new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + "H" + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印纸质记录
                    string strPath = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!System.IO.File.Exists(strPath))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = strPath;
                    _auo_param.msg = "结算成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 签到
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string send, _orderId;
            string _Reserve = new string(' ', 10) + _auo_param.CashNo;          //收银员号
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            string _id = new string(' ', 10) + _auo_param.OperNo;               //pos终端号
            _id = _id.Substring(_id.Length - 10, 10);
            Int64 recv;
            _orderId = NewPayOrderNo(0) + new String(' ', 46);
            // Sign-in combines code "35" with a twelve-zero amount in one literal. The cashier and
            // terminal slots are filled, unlike the balance request.
            send = "35000000000000" + new String(' ', 6) + _Reserve + _id + new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + "H" + _orderId + new String(' ', 37) + new String(' ', 104);
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15) + new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            StringBuilder result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    //打印纸质记录
                    string strPath = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!System.IO.File.Exists(strPath))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strPath + "不存在!", null);
                        _auo_param.msg = "打印文件" + strPath + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = strPath;
                    _auo_param.msg = "手工签到成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "手工签到失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 查询(二维码交易)
        /// <summary>
        /// 查询(二维码交易)
        /// </summary>
        /// <param name="auo_param">配置参数</param>
        /// <returns>1-成功;-1:失败;</returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string send;
            Int64 recv;
            string MPay;
            string _Reserve, _id, _orderId, _amt, _Mode, _date, _YPorderID, _filler;
            MPay = "";
            _YPorderID = "";
            _filler = "";
            // Defaults for a card query: _date holds code "15", mode is "H", and the amount is
            // twelve zeros. A QR choice switches these to "74" and "U".
            _date = "15";
            _Mode = "H";
            _amt = "000000000000";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway getnc = new Km_UnionPayway(_auo_param);
                getnc.ShowDialog();
                MPay = getnc.Returns;
            }
            // Only the exact text "聚合支付(F2)" from the payment-way dialog selects the QR query. Any
            // other text, including a closed dialog, keeps the card query.
            if (MPay == "聚合支付(F2)")
            {
                _date = "74";
                _Mode = "U";
            }
            _Reserve = new string(' ', 10) + _auo_param.CashNo;          //收银员号
            _Reserve = _Reserve.Substring(_Reserve.Length - 10, 10);
            _id = new string(' ', 10) + _auo_param.OperNo;               //pos终端号
            _id = _id.Substring(_id.Length - 10, 10);
            _orderId = NewPayOrderNo(0) + new String(' ', 46); //提交时使用订单标号
            // _YPorderID is empty, so this yields 104 blanks in the block that holds the QR code
            // in a sale. The query therefore carries no original order reference.
            _YPorderID = new string(' ', 104) + _YPorderID;
            _YPorderID = _YPorderID.Substring(_YPorderID.Length - 104, 104);
            _filler = new string(' ', 2) + _filler;
            _filler = _filler.Substring(_filler.Length - 2, 2);
            // The cashier and terminal slots are sent blank here. The query is built in the same
            // four-part way as the balance request.
            send = _date + _amt + new String(' ', 6) + new String(' ', 10) + new String(' ', 10);
            send += new String(' ', 15) + new String(' ', 6) + new String(' ', 8) + _Mode + _orderId + new String(' ', 37) + _YPorderID;
            send += new String(' ', 2) + new String(' ', 15) + new String(' ', 6) + new String(' ', 3) + new String(' ', 20) + new String(' ', 30) + new String(' ', 15);
            send += new String(' ', 6) + new String(' ', 6) + new String(' ', 12);
            StringBuilder result = new StringBuilder(369);
            try
            {
                recv = CardTrans(send, result);
                Km_Log.WriteLog("UnionPay", recv.ToString() + "**" + send + "**" + result, null);
                // Success only sets a message. Nothing from the reply is copied back to the
                // parameter object.
                if (result.ToString() != string.Empty && result.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查询交易成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
    }
}
