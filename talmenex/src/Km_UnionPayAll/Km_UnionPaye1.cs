/*
 * Drives a bank card terminal through the native BankTrans routine, with one public method per
 * operation: balance, sign-in, settle, sale, recall, return and reprint. Each method stores the
 * caller's parameter object and builds a fixed-width request from the cash number, the operator
 * number, a two-character operation code and any operation fields. It logs the request, calls
 * BankTrans, logs the reply, and counts the call as successful only when the reply starts with
 * "00". Results and messages go back into the same parameter object, and the method returns 1 on
 * success, or -1 on failure, cancellation or a caught exception. Recall, return and reprint first
 * ask for the original transaction in a modal dialog.
 */
namespace talmenex.Km_UnionPayAll
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Callers check the returned 1 or -1, then read msg, CardNo, SaleMoney, RetType and PrintFile
    /// from the object they passed in.
    /// </summary>
    public class Km_UnionPaye1 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the latest call. Each method assigns it first, so it is
        /// the same object as that method's argument, and every write through it reaches the
        /// caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Holds a label, then '*', then the name of this class.
        /// </summary>
        public static string UnionType = "E1:联迪建行MisPos - V1.0.2（山西）*Km_UnionPaye1";

        /// <summary>
        /// The native routine writes the reply text into response. Its int return value is never
        /// read, so success is judged only from the reply's first two characters.
        /// </summary>
        [DllImport("MisPos.dll", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Ansi)]
        public static extern int BankTrans(string request, StringBuilder response);
        /// <summary>
        /// Sends code 03 with no operation fields. A success sets only msg; no print file is set.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // CashNo and OperNo are each right-padded with spaces to 8 characters, so "12" becomes
            // "12" plus six spaces. A value longer than 8 gives a negative space count and throws
            // here, before the try, so the exception reaches the caller. With 538 trailing spaces
            // the request is 8+8+2+538 = 556 characters, the same total the other operations
            // reach.
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "03" + new string(' ', 0x21a);

            bool succeeded;
            // The reply is written into this builder's buffer of capacity 200. The later reads end
            // at offset 51 for the amount and 177 for the failure text, both inside 200.
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_balance传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_balance返回参数：=" + response.ToString(), "", null);
                // A reply shorter than two characters makes Substring throw. The catch turns that
                // into -1, with the exception text in msg.
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "查余额成功";
                }
            }
            catch (Exception exception)
            {
                // Catches exceptions from the native call, the logging and the parsing. Only msg
                // is changed before -1 is returned.
                string content = "UnionPay_Banlance 返回查余数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                // On failure the text at offset 127, up to 50 characters long, is appended; a
                // shorter reply contributes only what it holds past that offset.
                string reply = response.ToString();
                this._auo_param.msg = "查余额失败" + (reply.Length > 0x7f ? reply.Substring(0x7f, Math.Min(50, reply.Length - 0x7f)) : "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sends code 01 with the sale amount and the original serial number entered in the dialog.
        /// On success the terminal's card number and amount replace the caller's values.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // RetType is set before the dialog is built. Unlike in UnionPay_Return, it is still
            // set when this method returns.
            this._auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            retForm.ShowDialog();
            // An empty Returns means the operator cancelled, so no request is sent.
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string orgSerialNo = retForm.OrgSerialNo;
            // Amount is sent in cents as 12 zero-padded digits, so 12.34 becomes "000000001234".
            // Convert.ToInt32 rounds the product, and amounts above
            // int.MaxValue cents overflow. The serial number follows 20 spaces.
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "01" + Convert.ToInt32(this._auo_param.SaleMoney * 100.0).ToString("000000000000") + new string(' ', 20) + orgSerialNo + new string(' ', 500);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_recall传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_recall返回参数：=" + response.ToString(), "", null);
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "撤消成功";
                    // The card number is the 30 characters at offset 6, kept with any padding.
                    // These offsets are read only after the "00" check passes.
                    auo_param.CardNo = response.ToString().Substring(6, 30);
                    // The 12 digits at offset 40 are cents, so "000000001234" becomes 12.34, and
                    // this overwrites the amount that was sent. If that text is not a number, the
                    // parse throws and the method returns -1 even though the reply began with
                    // "00".
                    this._auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(40, 12)) / 100.0;
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Recall 返回撤消数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "撤消失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            // A missing slip file is only logged. PrintFile is still set and 1 is still returned.
            string path = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(path))
            {
                Km_Log.WriteLog("打印文件" + path + "不存在!", "", null);
            }
            this._auo_param.PrintFile = path;
            return 1;
        }

        /// <summary>
        /// Sends code 02 with the amount and two values from the original transaction entered in
        /// the dialog. On success the card number and amount are read back the same way as in a
        /// sale.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            this._auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易参考号_12/原交易日期_8");
            retForm.ShowDialog();
            // RetType is cleared as soon as the dialog closes, whether or not the operator
            // cancelled.
            this._auo_param.RetType = "";
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            string orgSerialNo = retForm.OrgSerialNo;
            string orgAuthId = retForm.OrgAuthId;
            // The two dialog values follow the 12-digit amount back to back, with no padding.
            // Their lengths therefore decide where the 506 trailing spaces start. With 12 + 8
            // characters the request totals 556; other lengths shift every later position and
            // change the total.
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "02" + Convert.ToInt32(this._auo_param.SaleMoney * 100.0).ToString("000000000000") + orgAuthId + orgSerialNo + new string(' ', 0x1fa);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_return传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_return返回参数：=" + response.ToString(), "", null);
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "退货交易成功";
                    auo_param.CardNo = response.ToString().Substring(6, 30);
                    this._auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(40, 12)) / 100.0;
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Return 返回退货数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "退货交易失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            string path = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(path))
            {
                Km_Log.WriteLog("打印文件" + path + "不存在!", "", null);
            }
            this._auo_param.PrintFile = path;
            return 1;
        }

        /// <summary>
        /// Sends code 00 with the amount in cents, so 12.34 becomes "000000001234". On success the
        /// reply's card number and amount replace the caller's values.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // The request is 8+8+2+12 characters plus 526 spaces, 556 in total.
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "00" + Convert.ToInt32(this._auo_param.SaleMoney * 100.0).ToString("000000000000") + new string(' ', 0x20e);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_sale传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_sale返回参数：=" + response.ToString(), "", null);
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "消费成功";
                    this._auo_param.CardNo = response.ToString().Substring(6, 30);
                    // The amount the terminal reports replaces the one sent, so the caller sees
                    // the charged value.
                    this._auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(40, 12)) / 100.0;
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Sale 返回消费数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "消费失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            string path = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(path))
            {
                Km_Log.WriteLog("打印文件" + path + "不存在!", "", null);
            }
            this._auo_param.PrintFile = path;
            return 1;
        }

        /// <summary>
        /// Sends code 06 with no operation fields. On success msg is set and PrintFile points at
        /// the slip file.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "06" + new string(' ', 0x21a);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_settle传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_settle返回参数：=" + response.ToString(), "", null);
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "结算成功";
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Settle 返回结算数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "结算失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            // Settle, sale, recall, return and reprint all set the same slip path. The caller
            // reads PrintFile to find it.
            string path = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(path))
            {
                Km_Log.WriteLog("打印文件" + path + "不存在!", "", null);
            }
            this._auo_param.PrintFile = path;
            return 1;
        }

        /// <summary>
        /// Sends code 05 with no operation fields. Like the balance query, it returns 1 on success
        /// without setting PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "05" + new string(' ', 0x21a);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_signin传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_signin返回参数：=" + response, "", null);
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "签到成功";
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Signin 返回签到数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "签到失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sends code 04 with the original serial number entered in the dialog. Only the reply's
        /// status is checked, and RetType is still set when this method returns.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            this._auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            retForm.ShowDialog();
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            string orgSerialNo = retForm.OrgSerialNo;
            // The 32 spaces after the code take the place of the recall's 12-digit amount plus its
            // 20 spaces, so the serial starts at offset 50 in both requests. With a 6-character
            // serial the request is 8+8+2+32+6+500 = 556 characters.
            string request = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length) + this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length) + "04" + new string(' ', 0x20) + orgSerialNo + new string(' ', 500);

            bool succeeded;
            StringBuilder response = new StringBuilder(200);
            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + request, "", null);
                BankTrans(request, response);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + response, "", null);
                // The status check alone decides success; nothing else is taken from the reply.
                succeeded = response.ToString().Substring(0, 2) == "00";
                if (succeeded)
                {
                    this._auo_param.msg = "重打印成功";
                }
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Reprint 返回重打印数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            if (!succeeded)
            {
                this._auo_param.msg = "重打印失败" + (response.Length > 0x7f ? response.ToString().Substring(0x7f, Math.Min(50, response.Length - 0x7f)) : "");
                return -1;
            }
            string path = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(path))
            {
                Km_Log.WriteLog("打印文件" + path + "不存在!", "", null);
            }
            // Reprint points the caller at the same slip file as a sale, and a missing file is
            // only logged.
            this._auo_param.PrintFile = path;
            return 1;
        }
    }
}
