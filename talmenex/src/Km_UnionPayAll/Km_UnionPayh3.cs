/*
 * Drives a card terminal through the native bankall entry point for balance, sale, void, refund,
 * settlement, sign-in and reprint. Each override checks that the c:\gmc folder and its posinf.dll
 * exist, builds a 159-character fixed-width request and logs it. It then calls bankall, logs the
 * response and reads fixed offsets of the response into the parameter object's msg and sometimes
 * CardNo. Void, refund and reprint first show a modal form to collect the original transaction
 * reference. Every method returns 1 on success and -1 on any failure, with the reason left in msg.
 */
using System;
using System.Text;

using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayh3 : Km_UnionPayClass
    {

        public static string UnionType = "H3:银联商务(郑州)*Km_UnionPayh3";
        /// <summary>
        /// Holds the parameter object from the most recent call; every method overwrites it on
        /// entry and writes msg and other results into it, so the caller reads results from the
        /// object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// The library path is fixed and the call uses stdcall with ANSI strings; the native side
        /// writes its reply into the StringBuilder, whose capacity each caller sets to 200.
        /// </summary>
        [DllImport("C:\\gmc\\posinf.dll",EntryPoint = "bankall", 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int bankall(string request, StringBuilder response);
 
        /// <summary>
        /// Sends a request with code "03", twelve '0' characters in the amount slot and no original
        /// reference; only the two-character status of the reply is used, plus the error text on
        /// failure.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            // The folder and library checks run before any native call so that a missing install
            // produces a readable message in msg instead of an exception.
            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            //组织数据
            String ls_ref = new String('0', 12);
            // Layout: CashNo and OperNo each padded with spaces to 8, the 2-character code, a
            // 12-character amount, a 26-character reference area, "000" and 100 spaces, 159
            // characters in all. CashNo and OperNo must be at most 8 characters, or the negative
            // padding count makes the String constructor throw before the try block is entered.
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "03" + ls_ref + new String(' ', 26) +
                      "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_balance传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_balance返回参数：=" + ls_result.ToString(), "");
                // Only the first two characters decide the outcome: "00" counts as success and
                // anything else as failure. A reply shorter than the offsets read here makes
                // Substring throw, which the catch below turns into a "提示:" message.
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "查余额成功";
                }
                else
                {
                    // On failure, characters 44 to 83 of the reply (40 characters) are appended to
                    // the message.
                    _auo_param.msg = "查余额失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Balance 返回查询余额数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sale request with code "00" and the amount in whole cents; on success the card number
        /// area of the reply is copied to CardNo.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            //组织数据
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "00" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + new String(' ', 26) +
                      "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_sale传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_sale返回参数：=" + ls_result.ToString(), "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // Characters 6 to 25 of the reply (20 characters) go into CardNo; this is
                    // written to the caller's object only on success.
                    auo_param.CardNo = (ls_result.ToString()).Substring(6, 20);
                }
                else
                {
                    _auo_param.msg = "消费失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Sale 返回消费数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Void request with code "01"; the original transaction voucher number comes from a modal
        /// form rather than from the parameter object.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_OrgSerialNo;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set before the form is built and, unlike the refund path, is not cleared
            // afterwards.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new fbriboks = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6");
            fbriboks.ShowDialog();
            // An empty Returns from the form is treated as the user cancelling; no request is sent
            // and -1 is returned.
            if (fbriboks.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            ls_OrgSerialNo = fbriboks.OrgSerialNo;

            //组织数据
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "01" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + new String(' ', 20) + ls_OrgSerialNo + new String(' ', 6 - ls_OrgSerialNo.Length) +
                      "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_recall传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_recall返回参数：=" + ls_result.ToString(), "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    // As in the sale, characters 6 to 25 of a successful reply are copied to
                    // CardNo.
                    auo_param.CardNo = (ls_result.ToString()).Substring(6, 20);
                }
                else
                {
                    _auo_param.msg = "撤消失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Recall 返回撤消数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Refund request with code "02"; the form collects two original values, which fill the
        /// reference area in place of the empty 26 characters.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_OrgSerialNo;
            String ls_OrgAuthId;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new fbriboks = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8");
            fbriboks.ShowDialog();
            // RetType is cleared right after the form closes, whether or not the user cancelled.
            _auo_param.RetType = "";
            if (fbriboks.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            ls_OrgSerialNo = fbriboks.OrgSerialNo;
            ls_OrgAuthId = fbriboks.OrgAuthId;

            //组织数据
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "02" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + ls_OrgAuthId + new String(' ', 12 - ls_OrgAuthId.Length) +
                      ls_OrgSerialNo + new String(' ', 8 - ls_OrgSerialNo.Length) + new String(' ', 6) + "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_return传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_return返回参数：=" + ls_result.ToString(), "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    // On success the same 20-character span at offset 6 is copied to CardNo.
                    auo_param.CardNo = (ls_result.ToString()).Substring(6, 20);
                }
                else
                {
                    _auo_param.msg = "退货交易失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Return 返回退货数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Settlement request with code "06" and the same zero amount and empty reference layout as
        /// the balance query; nothing but msg is set from the reply.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            //组织数据
            String ls_ref = new String('0', 12);
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "06" + ls_ref + new String(' ', 26) +
                      "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_settle传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_settle返回参数：=" + ls_result.ToString(), "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "结算成功";
                }
                else
                {
                    _auo_param.msg = "结算失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Settle 返回结算数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sign-in request with code "05", built and checked the same way as the settlement
        /// request.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            //组织数据
            String ls_ref = new String('0', 12);
            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "05" + ls_ref + new String(' ', 26) +
                      "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_signin传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                // Concatenating the StringBuilder directly calls its ToString, so the log matches
                // the other methods.
                Km_Log.WriteLog("dl.uf_signin返回参数：=" + ls_result, "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到成功";
                }
                else
                {
                    _auo_param.msg = "签到失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Signin 返回签到数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Reprint request with code "04": the amount slot is twelve '0' characters and the
        /// original number from the form fills the last 6 characters of the reference area.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String ls_param;
            String ls_ref;
            String ls_OrgSerialNo;
            String ls_path = "c:\\gmc";
            StringBuilder ls_result = new StringBuilder(200);

            if (!System.IO.Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set to the reprint label before the form opens and is not cleared
            // afterwards.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new fbriboks = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            fbriboks.ShowDialog();
            if (fbriboks.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            ls_OrgSerialNo = fbriboks.OrgSerialNo;

            //组织数据
            ls_ref = new String('0', 12);

            ls_param = _auo_param.CashNo +
                      (new String(' ', 8 - _auo_param.CashNo.Length)) +
                       _auo_param.OperNo +
                      (new String(' ', 8 - _auo_param.OperNo.Length)) +
                       "04" + ls_ref + new String(' ', 20) + ls_OrgSerialNo +
                      new String(' ', 6 - ls_OrgSerialNo.Length) + "000" + new String(' ', 100);
            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + ls_param, "");
                bankall(ls_param, ls_result);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + ls_result, "");
                if (ls_result.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                }
                else
                {
                    // The failure message also includes FlowNo from the parameter object, which
                    // this method does not set, so it shows whatever value the caller left there.
                    _auo_param.msg = "重打印系统参考号为:" + _auo_param.FlowNo + "重打印失败" + ls_result.ToString().Substring(44, 40);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String str = "UnionPay_Reprint 返回重打印数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            return 1;
        }
    }
}
