/*
 * Drives a card-payment terminal through the native CardTrans entry point: each public override
 * builds one fixed-width request string, passes it to the library with a 272-character reply
 * buffer, logs the return code, request and reply, and reports the outcome through the shared
 * parameter object. Every request starts with a two-character operation code and a 12-digit amount
 * in cents, and ends with the same tail: an "H" marker, 48 zeros plus NewPayOrderNo(0), and blank
 * padding. Success means the reply starts with "000000". Every method returns 1 or -1 and sets
 * msg. On success, every method except the balance query also sets PrintFile to bank\receipt.txt.
 * Each call first stores its argument in _auo_param, so all later messages land on the caller's
 * object.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.IO;
using System.Web;
using System.Xml.Schema;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 新利银联支付方式类
    /// </summary>
    public class Km_UnionPayx2 : Km_UnionPayClass
    {

        /// <summary>
        /// 支付方式
        /// </summary>
        public static string UnionType = "X2:新利RUNPOS - MISPOS*" + "Km_UnionPayx2";

        /// <summary>
        /// Km_UnionPayParm 类
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 调用动态库接口函数
        /// </summary>
        /// <param name="instr">输入字符串</param>
        /// <param name="outstr">输出字符串(272字节)</param>
        /// <returns>0 成功。其他继续看资料</returns>
        [DllImport("sldll.dll")]
        public static extern int CardTrans(string instr, StringBuilder outstr);
        /// <summary>
        /// [R - MISPOS][95]查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Keeps the caller's object so that msg, PrintFile and RetType written below are
            // visible to the caller after the return.
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                // File.Exists with a bare file name is resolved against the current working
                // directory, so the check passes or fails depending on where the process was
                // started; on failure CardTrans is never called.
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string instr, operCode;
            // The value sent after the "H" marker is 48 zeros followed by whatever
            // NewPayOrderNo(0) returns; the same construction appears in every method.
            string OrgSerialNo = new string('0', 48) + NewPayOrderNo(0);
            long ret;
            operCode = "03";
            // A balance query has no amount or cashier data, so operation code "03" is followed by
            // zero-filled fields: 2 + 12 + 6 + 10 + 10 = 40 characters so far.
            instr = operCode + new string('0', 12) + new string('0', 6) + new string('0', 10) + new string('0', 10);//操作码（2）+交易金额（12）+打印票据（6）+收银机流水号（10）+营业员编号（10）
            instr = instr + new string('0', 15);//原交易金额（15）
            instr = instr + new string('0', 6) + new string('0', 8);//磁道开关（6）+磁道类型（8）
            // Tail shared by all requests: "H", the generated number, then 37 and 104 filler
            // characters; this method and Sale use zeros here, while the others use spaces.
            instr = instr + "H" + OrgSerialNo + new string('0', 37) + new string('0', 104);
            instr = instr + new string('0', 2) + new string('0', 15) + new string('0', 6) + new string('0', 3) + new string('0', 20) + new string('0', 30) + new string('0', 15);//持卡人操作类型（2）+持卡人操作金额（15）+持卡人操作金额币种代码（6）+国家代码（3）+外部操作员ID（20）+备用（30）+备用（15）
            // The buffer capacity matches the 272-byte output size documented on CardTrans; the
            // native call writes the reply into it.
            StringBuilder outstr = new StringBuilder(272);
            try
            {
                // Because the P/Invoke call sits inside the try, a library that cannot be loaded
                // or an entry point that cannot be found surfaces as an exception and is reported
                // through the catch block below.
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                // This is the only method that checks the library's return code before inspecting
                // the reply text.
                if (ret == 0)
                {
                    // Substring(0, 6) throws if the reply is shorter than six characters; the
                    // catch block turns that into an exception message instead of a plain failure.
                    if (outstr.ToString().Substring(0, 6) == "000000")
                    {
                        _auo_param.msg = "查余成功!";
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "查余失败!";
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception objErr)
            {
                // The exception text is logged and also returned in msg with the "提示:" prefix, so
                // the operator sees the raw cause.
                string msg = "UnionPay_Balance 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// [R - MISPOS][01]消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string instr;
            string AMOUNT;
            // Right-aligns the cashier number in exactly 10 characters: "123" becomes seven spaces
            // followed by "123", and "ABCDEFGHIJKL" keeps only its last 10 characters,
            // "CDEFGHIJKL". A null value concatenates as empty and gives 10 spaces.
            string CashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string OperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            long ret;
            string prnFile;
            // The amount is sent in cents: 12.34 becomes 1234 and then "000000001234".
            // Convert.ToInt32 rounds to the nearest integer instead of truncating. This runs
            // outside the try, so an overflow exception reaches the caller instead of being
            // reported in msg.
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            AMOUNT = iret.ToString("000000000000");
            string OrgSerialNo = new string('0', 48) + NewPayOrderNo(0);
            // Sale layout: "01", the amount, a 6-zero print field, the cashier and operator
            // numbers, a 15-zero original-amount slot, 6 + 8 zero track fields, then the shared
            // tail.
            instr = "01" + AMOUNT + new string('0', 6) + CashNo
                + OperNo + new string('0', 15) + new string('0', 6) + new string('0', 8)
            + "H" + OrgSerialNo + new string('0', 37) + new string('0', 104)
            + new string('0', 2) + new string('0', 15) + new string('0', 6)
            + new string('0', 3) + new string('0', 20)
            + new string('0', 30) + new string('0', 15);
            StringBuilder outstr = new StringBuilder(272);
            try
            {
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                // The result depends only on the first six reply characters; the ret value is
                // logged but not tested.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    // The receipt is expected in a fixed file under the working directory. If the
                    // file is missing after a successful reply, the method returns -1, logs the
                    // event and puts the path in msg.
                    prnFile = Directory.GetCurrentDirectory() + @"\bank\receipt.txt";
                    if (!File.Exists(prnFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + prnFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + prnFile + "不存在!";
                        return -1;
                    }
                    // The caller uses PrintFile to print the receipt; it is set only on this
                    // success path.
                    _auo_param.PrintFile = prnFile;
                    _auo_param.msg = "消费成功!";
                    return 1;
                }
                _auo_param.msg = "消费失败!";
                return -1;
            }
            catch (Exception objErr)
            {
                string msg = "UnionPay_Sale 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// [R - MISPOS][09]消费撤消
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            _auo_param = auo_param;
            // The memo dialog receives the parameter object, and RetType tells it which operation
            // it serves. RetType is cleared as soon as the dialog closes, so later calls start
            // blank.
            _auo_param.RetType = "撤消交易";
            //撤消交易时手工输入
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns value means the operator cancelled the dialog, and nothing is sent
            // to the terminal.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The amount dialog is given this instance; after it closes, the amount entered is
            // read back from is_money as text, and empty text means cancel.
            Km_UnionMoneyForm frm1 = new Km_UnionMoneyForm(this);
            frm1.ShowDialog();
            string sAMOUNT = is_money;
            if (sAMOUNT == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            string instr;
            string AMOUNT;
            string CashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string OperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string OrgSerialNo = frm.OrgSerialNo;
            string RetrRef = new string('0', 48) + NewPayOrderNo(0);
            long ret;
            string prnFile;
            int iret = Convert.ToInt32(Convert.ToDouble(sAMOUNT) * 100);
            AMOUNT = iret.ToString("000000000000");
            // Void request "02": the original serial number from the dialog takes the place that
            // Sale uses for its 6-character print field, without padding to a fixed width, so its
            // length shifts every later field. The remaining slots are filled with spaces instead
            // of zeros.
            instr = "02" + AMOUNT + OrgSerialNo + CashNo
            + OperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8)
            + "H" + RetrRef + new string(' ', 37) + new string(' ', 104)
            + new string(' ', 2) + new string(' ', 15) + new string(' ', 6)
            + new string(' ', 3) + new string(' ', 20)
            + new string(' ', 30) + new string(' ', 15);
            StringBuilder outstr = new StringBuilder(272);
            try
            {
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    prnFile = Directory.GetCurrentDirectory() + @"\bank\receipt.txt";
                    if (!File.Exists(prnFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + prnFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + prnFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = prnFile;
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                _auo_param.msg = "撤消交易失败!";
                return -1;
            }
            catch (Exception objErr)
            {
                string msg = "UnionPay_Recall 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// [W - MISPOS][16]重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            _auo_param = auo_param;
            // RetType "重打印" tells the shared memo dialog which operation it is serving; it is
            // reset to empty once the dialog closes.
            _auo_param.RetType = "重打印";
            string instr;
            string AMOUNT;
            string CashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string OperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            long ret;
            string prnFile;
            //重打印时手工输入
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string OrgSerialNo = frm.OrgSerialNo;
            // A reprint sends the amount already held in SaleMoney, not one typed by the operator.
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            AMOUNT = iret.ToString("000000000000");
            string RetrRef = new string('0', 48) + NewPayOrderNo(0);
            // Reprint request "12" has the same layout as the void request: the original serial
            // number follows the amount unpadded.
            instr = "12" + AMOUNT + OrgSerialNo + CashNo + OperNo + new string(' ', 15)
            + new string(' ', 6) + new string(' ', 8) + "H"
            + RetrRef + new string(' ', 37) + new string(' ', 104) +
            new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20)
            + new string(' ', 30) + new string(' ', 15);
            StringBuilder outstr = new StringBuilder(272);
            //消费及退货的票据类型打印文件路径和重打印的一样
            try
            {
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                // A reprint is judged like the other operations: the six-character success prefix
                // and then the presence of the receipt file.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    prnFile = Directory.GetCurrentDirectory() + @"\bank\receipt.txt";
                    if (!File.Exists(prnFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + prnFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + prnFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = prnFile;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                _auo_param.msg = "重打印失败!";
                return -1;
            }
            catch (Exception objErr)
            {
                string msg = "UnionPay_Reprint 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// [R - MISPOS][09]消费撤消 [无卡][17]退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string instr;
            string AMOUNT;

            //退货类型选择
            Km_UnionRetTypeSelect frm_ret = new Km_UnionRetTypeSelect();
            // The operator first chooses the kind of refund; an empty choice cancels before any
            // request is built.
            frm_ret.ShowDialog();
            if (frm_ret.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (frm_ret.Returns == "撤消交易")
            {
                // Choosing "撤消交易" hands the whole call to UnionPay_Recall, which repeats the
                // library check and shows its own dialogs; its result is returned unchanged.
                return UnionPay_Recall(_auo_param);
            }
            _auo_param = auo_param;
            _auo_param.RetType = "退货";
            //退货交易时手工输入
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string CashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string OperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // The original reference is right-aligned to 15 characters and the authorization id to
            // 8, using the same pad-and-take-last approach as the cashier number: "12345" becomes
            // ten spaces followed by "12345".
            string OrgSerialNo = (new string(' ', 15) + frm.OrgSerialNo).Substring((new string(' ', 15) + frm.OrgSerialNo).Length - 15, 15);
            string AuthId = (new string(' ', 8) + frm.OrgAuthId).Substring((new string(' ', 8) + frm.OrgAuthId).Length - 8, 8);//授权标识号
            string RetrRef = new string('0', 48) + NewPayOrderNo(0);
            long ret;
            string prnFile;

            // Reads SaleMoney from the argument directly; it is the same object as _auo_param, so
            // the value is the same.
            int iret = Convert.ToInt32(auo_param.SaleMoney * 100);
            AMOUNT = iret.ToString("000000000000");

            // Refund request "09": the padded reference takes the 15-character original-amount
            // slot used by Sale, and the 8-character authorization id takes the track-type slot,
            // so the total length matches the sale layout.
            instr = "09" + AMOUNT + new string(' ', 6) + CashNo + OperNo + OrgSerialNo + new string(' ', 6)
            + AuthId + "H" + RetrRef + new string(' ', 37) + new string(' ', 104) +
            new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20)
            + new string(' ', 30) + new string(' ', 15);


            StringBuilder outstr = new StringBuilder(272);
            try
            {
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                // A successful refund has the same receipt requirement as a sale: the reply prefix
                // must be "000000" and bank\receipt.txt must exist.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    prnFile = Directory.GetCurrentDirectory() + @"\bank\receipt.txt";
                    if (!File.Exists(prnFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + prnFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + prnFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = prnFile;
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                _auo_param.msg = "退货失败!";
                return -1;
            }
            catch (Exception objErr)
            {
                string msg = "UnionPay_Return 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// [W - MISPOS][04]结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //验证动态库是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string instr;
            string AMOUNT;

            string CashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string OperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string retrRef;
            long ret;
            string prnFile;
            // Settlement still sends an amount: SaleMoney is converted to double and then to
            // cents, so 0 gives "000000000000".
            int iret = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            AMOUNT = iret.ToString("000000000000");
            retrRef = new string('0', 48) + NewPayOrderNo(0);
            // Settlement request "14" uses the sale layout with spaces in place of zeros and the
            // shared tail.
            instr = "14" + AMOUNT + new string(' ', 6) + CashNo + OperNo + new string(' ', 15)
            + new string(' ', 6) + new string(' ', 8) + "H"
            + retrRef + new string(' ', 37) + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20)
            + new string(' ', 30) + new string(' ', 15);
            StringBuilder outstr = new StringBuilder(272);
            try
            {
                ret = CardTrans(instr, outstr);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + instr + "**" + outstr, null);
                // As in the other methods, a settlement report counts as successful only if the
                // terminal's reply prefix is "000000" and the receipt file it is expected to write
                // exists.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    prnFile = Directory.GetCurrentDirectory() + @"\bank\receipt.txt";
                    if (!File.Exists(prnFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + prnFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + prnFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = prnFile;
                    _auo_param.msg = "结算成功!";
                    return 1;
                }
                _auo_param.msg = "结算失败!";
                return -1;
            }
            catch (Exception objErr)
            {
                string msg = "UnionPay_Settle 返回数据：" + "异常:" + objErr.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }

    }
}
