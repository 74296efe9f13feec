/*
 * Drives a card and QR-code payment terminal through one native entry point, CARDPAY in
 * sPosdll.dll, for balance query, sale, void, refund, settlement, sign-in and reprint. Every
 * operation first stores the caller's parameter object, checks that the DLL exists under the
 * current directory, builds a fixed-width text request, logs the request and the response, and
 * treats the response as successful only when it starts with "00". Results go back through the
 * same parameter object: msg always carries a message, and after a successful sale, void, refund,
 * settlement or reprint PrintFile points at toprint.txt if that file exists. Sale and refund may
 * first show a payment-way dialog, and void and refund show a form that collects the original
 * transaction's reference numbers. Methods return 1 on success and -1 on any handled failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaycs1 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object from the latest call. Each public method overwrites it on
        /// entry and writes msg (and sometimes PrintFile, RetType, CardType) into it, so the caller
        /// reads its results from the object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        public static string UnionType = "CS1:创识软POS_V4.5(南昌)*Km_UnionPaycs1";
        /// <summary>
        /// ANSI string marshalling with stdcall. The native side writes its reply into the
        /// StringBuilder, and every caller here allocates it with a capacity of 1024.
        /// </summary>
        [DllImport("sPosdll.dll", EntryPoint = "CARDPAY", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int CARDPAY(string request, StringBuilder response);

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            StringBuilder out_param = new StringBuilder(1024);

            // The existence check uses Environment.CurrentDirectory, so its outcome depends on the
            // process working directory at the moment of the call.
            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // Request layout: a 15-char head ("B01" plus twelve zero amount digits), 18 spaces,
            // CardNo padded or cut to 10 chars, OperNo padded or cut to 6, then 60 spaces, giving
            // 109 chars. For example, CardNo "123" becomes "123" followed by seven spaces, and a
            // null CardNo becomes ten spaces.
            param = "B01000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);


            try
            {
                Km_Log.WriteLog("cs1.uf_balance传入参数：" + param, "", null);
                // Success is judged only from the response text, not from the integer the call
                // returns.
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_balance返回参数：" + out_param, "", null);
                // A response shorter than 2 chars makes Substring throw, and the catch below
                // reports that as an exception message.
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }

                // The failure text quotes the first 42 response chars. A shorter response throws
                // here and ends in the catch branch instead.
                _auo_param.msg = "查余额失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                // Any exception inside the try, from the native call or from the Substring calls,
                // becomes a -1 result with a logged and prefixed message.
                string x = "UnionPay_Balance 返回查余数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }
        }
        /// <summary>
        /// 消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string param = "";
            int i;
            string mobilepayType = "";
            string TransType = "";
            string TransType2 = "";
            string yuanjiaoyiid = "";
            StringBuilder out_param = new StringBuilder(1024);


            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // int.Parse runs outside the try, so a null or non-numeric MobilePay throws to the
            // caller instead of returning -1. With a value below 2 no dialog appears and the
            // bank-card path is used.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                var jksale = new Km_UnionPayway(_auo_param);
                // Modal dialog; execution waits here until the user closes it, and its Returns
                // text picks the payment way.
                jksale.ShowDialog();
                mobilepayType = jksale.Returns;
            }


            // Only an exact match of the dialog's return text selects the QR path. Any other
            // value, including the empty default, falls through to the bank-card code S01.
            if (mobilepayType == "微信支付宝(F2)")
            {
                //扫码微信
                var jksaleInfo = new Km_UnionPaywayInfo("W");
                jksaleInfo.ShowDialog();
                yuanjiaoyiid = jksaleInfo.Returns;
                // An empty return from the scan dialog means the user cancelled, so nothing is
                // sent to the terminal.
                if (jksaleInfo.Returns == "")
                {
                    _auo_param.msg = "取消银联消费交易操作";
                    return -1;
                }
                // For QR sales "00" fills the first two chars of the 18-char field that follows
                // the amount, and the scanned code goes into the trailing 40-char field.
                TransType = "S21";
                TransType2 = "00";
            }
            else
            {
                TransType = "S01";
                TransType2 = "";
            }

            // Amount is SaleMoney times 100, rounded by Convert.ToInt32 and zero-padded to 12
            // digits; 12.34 gives "000000001234". The layout is 3 + 12 + 18 + 10 + 6 + 20 + 40 =
            // 109 chars. This line is outside the try, so a scanned code longer than 40 chars
            // makes new string throw to the caller.
            param = TransType + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") +
                    TransType2 + new string(' ', 18 - TransType2.Length) +
                    (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) +
                    (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 20) +
                    yuanjiaoyiid + new string(' ', 40 - yuanjiaoyiid.Length);
            try
            {
                Km_Log.WriteLog("cs1.uf_sale传入参数：" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_sale返回参数：" + out_param, "", null);
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // The receipt file is expected in the working directory after a successful
                    // call. If it is absent, PrintFile keeps whatever value it already had.
                    var subJkwjm = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(subJkwjm))
                    {
                        _auo_param.PrintFile = subJkwjm;
                    }

                    return 1;
                }

                _auo_param.msg = "消费失败！返回信息:" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Sale 返回消费数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }


        }
        /// <summary>
        /// 撤消交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            string orgReferNo;
            StringBuilder out_param = new StringBuilder(1024);

            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // RetType and CardType are set before the form is built because the form receives
            // _auo_param. RetType is cleared once the dialog closes, while CardType stays "CS".
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "CS";
            var mbForm = new Km_UnionRetMemoBankForm(_auo_param);
            mbForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the user cancelled the form.
            if (mbForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            orgReferNo = mbForm.OrgReferNo;

            // Void request: "V01", the 12-digit amount, the original reference number padded to 18
            // chars, card and operator fields, then 60 spaces. A reference longer than 18 chars
            // throws here, outside the try.
            param = "V01" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + orgReferNo +
                    new string(' ', 18 - orgReferNo.Length) +
                    (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) +
                    (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("cs1.uf_recall传入参数：" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_recall返回参数：" + out_param, "", null);
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    var subJkwjm = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(subJkwjm))
                    {
                        _auo_param.PrintFile = subJkwjm;
                    }

                    return 1;
                }

                _auo_param.msg = "撤消失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Recall 返回撤消数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }

        }
        /// <summary>
        /// 退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            string mobilepayType = "";
            string lg_orgSerialNo = "";
            string lg_byYhkNo = "";
            string TransType = "";
            string orgReferNo = "";
            string cusQrcode = "";
            StringBuilder out_param = new StringBuilder(1024);

            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                var jksale = new Km_UnionPayway(_auo_param);
                jksale.ShowDialog();
                mobilepayType = jksale.Returns;
            }


            if (mobilepayType == "微信支付宝(F2)")
            {
                //微信消费退货
                _auo_param.RetType = "退货";
                // The refund form gets an extra label argument, and its OrgSerialNo is used as the
                // customer QR code placed in the trailing 40-char field.
                var mbformNew = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易订单号_30/");
                mbformNew.ShowDialog();
                _auo_param.RetType = "";
                // Cancelling either refund form returns -1 before any request is built.
                if (mbformNew.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                cusQrcode = mbformNew.OrgSerialNo;
                TransType = "S21";
            }
            else
            {
                //银行卡退货

                TransType = "R01";
                _auo_param.RetType = "退货交易";
                _auo_param.CardType = "CS";
                var mbForm = new Km_UnionRetMemoBankForm(_auo_param);
                mbForm.ShowDialog();
                _auo_param.RetType = "";
                if (mbForm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                orgReferNo = mbForm.OrgReferNo;
                lg_orgSerialNo = mbForm.OrgSerialNo;
                // For bank-card refunds the serial number and reference number are joined into the
                // single 18-char field. For example, a 6-char serial plus a 12-char reference
                // fills it exactly, and anything longer makes the padding count negative and
                // throws.
                lg_byYhkNo = lg_orgSerialNo + orgReferNo;
            }

            // In the QR path lg_byYhkNo is empty, so the 18-char field is all spaces and the code
            // from the form fills the last 40. In the card path cusQrcode is empty and those 40
            // chars are spaces. The QR refund is sent with code S21, the same code the QR sale
            // uses.
            param = TransType + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + lg_byYhkNo + new string(' ', 18 - lg_byYhkNo.Length) +
                    (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) +
                    (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 20) + 
                    cusQrcode + new string(' ', 40-cusQrcode.Length) ;
            try
            {
                Km_Log.WriteLog("cs.uf_recall传入参数：=" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs.uf_recall返回参数：=" + out_param, "", null);
                // Same "00" prefix rule as the other operations; a successful refund also picks up
                // toprint.txt.
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    var subJkwjm = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(subJkwjm))
                    {
                        _auo_param.PrintFile = subJkwjm;
                    }

                    return 1;
                }

                _auo_param.msg = "退货交易失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Return 返回退货数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }

        }
        /// <summary>
        /// 结算交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            StringBuilder out_param = new StringBuilder(1024);

            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // Settlement uses the same 109-char fixed layout as the balance query, with head
            // "ST1000000000000".
            param = "ST1000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("cs1.uf_settle传入参数：=" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_settle返回参数：=" + out_param, "", null);
                // After a successful settlement the receipt file, if present, is handed back
                // through PrintFile.
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "结算成功";
                    var subJkwjm = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(subJkwjm))
                    {
                        _auo_param.PrintFile = subJkwjm;
                    }

                    return 1;
                }

                _auo_param.msg = "结算失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Settle 返回结算数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }

        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            StringBuilder out_param = new StringBuilder(1024);

            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // Sign-in uses head "C02000000000000" and the same card and operator padding as the
            // other fixed-head requests.
            param = "C02000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("cs1.uf_signin传入参数：=" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_signin返回参数：=" + out_param, "", null);
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    // Sign-in success does not look for toprint.txt, so PrintFile is left
                    // unchanged.
                    _auo_param.msg = "签到成功";

                    return 1;
                }

                _auo_param.msg = "签到失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Signin 返回签到数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }

        }
        /// <summary>
        /// 重打印交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            var param = "";
            int i;
            StringBuilder out_param = new StringBuilder(1024);

            var jkwjm = Environment.CurrentDirectory + "\\sPosdll.dll";

            if (!File.Exists(jkwjm))
            {
                _auo_param.msg = "接口文件" + jkwjm + "不存在";
                return -1;
            }
            // Reprint uses head "P01000000000000" and the same fixed layout.
            param = "P01000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);


            try
            {
                Km_Log.WriteLog("cs1.uf_reprint传入参数：=" + param, "", null);
                i = CARDPAY(param, out_param);
                Km_Log.WriteLog("cs1.uf_reprint返回参数：=" + out_param, "", null);
                if (out_param.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    var subJkwjm = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(subJkwjm))
                    {
                        // A successful reprint hands back the receipt file path, which lets the
                        // caller print it again.
                        _auo_param.PrintFile = subJkwjm;
                    }

                    return 1;
                }

                _auo_param.msg = "重打印失败！返回信息：" + out_param.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception error)
            {
                string x = "UnionPay_Reprint 返回重打印数据异常:" + error.Message;
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }

        }
    }
     
}
