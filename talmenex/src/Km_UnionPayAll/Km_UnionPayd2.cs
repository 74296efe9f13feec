/*
 * Drives a bank-card terminal through a native library. Each override of Km_UnionPayClass stores
 * the caller's parameter object, builds a '|'-separated request string and passes it to the native
 * Abmcs entry point. It then judges the reply by the field UnionPay_Xsubs returns for index 1,
 * where "00" means success. Sale, recall and return can first ask the operator for a payment way;
 * when the wallet choice is made, they build a different request and send it through the second
 * library's entry point instead. Results reach the caller only through the shared parameter
 * object: every path sets msg, PrintFile is set after a successful sale, recall, return or settle,
 * and each method returns 1 on success and -1 otherwise.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// None of the overrides keeps anything between calls apart from the last parameter object held
    /// in _auo_param.
    /// </summary>
    public class Km_UnionPayd2:Km_UnionPayClass
    {
        /// <summary>
        /// Each public call sets this to the caller's object first, so the msg and PrintFile values
        /// written here are read back by the caller on that same object after the method returns.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Text tag for this provider: a code before the ':' and this class's name after the '*'.
        /// </summary>
        public static string UnionType = "D2:北京创识_v2.11*Km_UnionPayd2";

        #region 声明所有的DLL接口

        /// <summary>
        /// The request is marshalled as an ANSI string and the reply is written into the
        /// StringBuilder, whose capacity sets the size of the buffer offered to the native side.
        /// The methods below ignore the numeric result and read the reply text instead.
        /// </summary>
        [DllImport("ChaseInterface.dll", EntryPoint = "Abmcs", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        /// <summary>
        /// 与银联进行交易(完成、查询)
        /// </summary>
        /// <returns>
        /// <para>0: 交易成功;		-1: 银联通讯失败;	-2: 53域组报文失败</para>
        /// <para>-3：POS返回报文为空	-4：无此交易类型	-5：POS返回失败</para>
        /// <para>-9：串口不可用		-10：解析自己的报文错误</para>
        /// <para>-101:  自己传入参数错误</para>
        /// </returns>
         public static extern long Abmcs(string request, StringBuilder response);

        /// <summary>
        /// Same entry point name exported by a second library, imported under the C# name Abmcsqr;
        /// only the wallet branch of sale, recall and return calls it.
        /// </summary>
        [DllImport("chaseinterfaceqr.dll", EntryPoint = "Abmcs", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        /// <summary>
        /// 与银联进行交易(完成、查询)
        /// </summary>
        /// <returns>
        /// <para>0: 交易成功;		-1: 银联通讯失败;	-2: 53域组报文失败</para>
        /// <para>-3：POS返回报文为空	-4：无此交易类型	-5：POS返回失败</para>
        /// <para>-9：串口不可用		-10：解析自己的报文错误</para>
        /// <para>-101:  自己传入参数错误</para>
        /// </returns>
        public static extern long Abmcsqr(string request, StringBuilder response);

        #endregion
        #region 判断北京创识成功或者失败返回结果
        /// <summary>
        /// Request code 7 carries the operator and cashier numbers, each left-padded with zeros to
        /// 16 characters; for example OperNo "12" becomes fourteen zeros followed by "12".
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // A number longer than 16 characters makes the zero count negative, so new string
            // throws here, before the try, and the exception reaches the caller instead of
            // becoming a -1 result.
            strInput = "7||" + new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo +
                "|||" + new string('0', 16 - auo_param.CashNo.Length) + _auo_param.CashNo + "|";
            try
            {
                Km_Log.WriteLog("d.uf_balance传入参数：=" + strInput, "", null);
                // The native return code is discarded; the outcome is decided only from the reply
                // text below, so a reply without "00" in that field returns -1 whatever the native
                // code was.
                Abmcs(strInput, strOutput);
                Km_Log.WriteLog("d.uf_balance返回参数：=" + strOutput.ToString(), "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    // The text UnionPay_Xsubs returns for index 9 is appended to the failure
                    // message as the terminal's explanation.
                    _auo_param.msg = "查余额失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                // Any exception inside the try, from the native call or from reading the reply, is
                // logged and turned into msg with result -1 instead of propagating.
                string logContent = "UnionPay_Balance 返回查余数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            string logInfo = "";
            string addInput;
            StringBuilder strOutput = new StringBuilder(500);
            // int.Parse throws on a non-numeric MobilePay, outside the try. Values of 2 or more
            // let the operator pick a payment way; smaller values keep logInfo empty and go
            // straight to the card request.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway ss = new Km_UnionPayway(_auo_param);
                ss.ShowDialog();
                logInfo =ss.Returns ;
            }
            // Only an exact match with the wallet label returned by the dialog selects the wallet
            // path; any other result, including an empty one, falls through to the card request.
            if (logInfo == "微信支付宝(F2)")
            {
                // The code-entry dialog's text result is inserted unchanged as the field after the
                // ten zeros.
                Km_UnionPaywayInfo qq = new Km_UnionPaywayInfo("N");
                qq.ShowDialog();
                addInput = qq.Returns;
                // Wallet sale, request code 1: the amount is in cents as 12 digits (SaleMoney
                // 12.34 gives 1234 and then "000000001234"), followed by the 16-wide operator and
                // cashier numbers, ten zeros and the entered code.
                strInput = "1|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                 new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo + "|||" +
                 new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" +
                 new string('0', 10) + "|" + addInput + "|";
            }
            else
            {
                // Card sale, request code 0: same 12-digit amount, but the operator number is
                // padded only to 8 characters and no cashier number is sent, so an operator number
                // longer than 8 characters throws here.
                strInput = "0|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                           new string('0', 8 - _auo_param.OperNo.Length) + _auo_param.OperNo + "||||";
            }
            try
            {
                Km_Log.WriteLog("d.uf_sale传入参数：=" + strInput, "", null);
                // The same test as above picks the library, so the request always goes to the
                // entry point matching the layout it was built with.
                if (logInfo == "微信支付宝(F2)")
                {
                    Abmcsqr(strInput, strOutput);
                }
                else
                {
                    Abmcs(strInput, strOutput);
                }
                Km_Log.WriteLog("d.uf_sale返回参数：=" + strOutput.ToString(), "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // The receipt is taken from print.txt in the process's current working
                    // directory; settle builds the path from AppDir instead.
                    _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Sale 返回消费数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            string orgFlowNo;
            string logInfo = "";
            string addInput;
            StringBuilder strOutput = new StringBuilder(500);
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway ss = new Km_UnionPayway(_auo_param);
                ss.ShowDialog();
                logInfo =ss.Returns ;
            }
            if (logInfo == "微信支付宝(F2)")
            {
                // For a wallet recall the entered text fills the field after the operator number,
                // the place where the card path puts the original serial number.
                Km_UnionPaywayInfo qq = new Km_UnionPaywayInfo("N1");
                qq.ShowDialog();
                addInput = qq.Returns;
                // Wallet recall uses request code V and ends with an empty field after the ten
                // zeros.
                strInput = "V|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                 new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo + "||"+addInput+"|" +
                 new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" +
                 new string('0', 10) + "||";
            }
            else
            {
                // RetType and CardType are set on the shared object before it is handed to the
                // dialog; RetType is reset to empty after the dialog closes, whatever the outcome.
                _auo_param.RetType = "撤消交易";
                _auo_param.CardType = "D";
                Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
                frm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns means the operator cancelled; the method stops before any
                // native call and reports it through msg.
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                orgFlowNo = frm.OrgSerialNo;
                // Card recall, request code 5. The original serial number is padded on the right,
                // so "1234" becomes "123400000000"; a serial longer than 12 characters makes new
                // string throw before the try.
                strInput = "5|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                 new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo + "||" + orgFlowNo +
                    new string('0', 12 - orgFlowNo.Length) + "|" + new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|";
            }
            try
            {
                Km_Log.WriteLog("d.uf_recall传入参数：=" + strInput, "", null);
                if (logInfo == "微信支付宝(F2)")
                {
                    Abmcsqr(strInput, strOutput);
                }
                else
                {
                    Abmcs(strInput, strOutput);
                }
                Km_Log.WriteLog("d.uf_recall返回参数：=" + strOutput.ToString(), "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤消失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Recall 返回撤消数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            string orgFlowNo;
            string logInfo = "";
            string addInput;
            StringBuilder strOutput = new StringBuilder(500);
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway ss = new Km_UnionPayway(_auo_param);
                ss.ShowDialog();
                logInfo = ss.Returns;
            }
            if (logInfo == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo qq = new Km_UnionPaywayInfo("N1");
                qq.ShowDialog();
                addInput = qq.Returns;
                // Wallet return uses request code 5, the code the card recall path sends to the
                // first library; here it goes to the second library, with the same layout as the
                // wallet recall.
                strInput = "5|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                 new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo + "||" + addInput + "|" +
                 new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" +
                 new string('0', 10) + "||";
            }
            else
            {
                // Same dialog flow as card recall, with the return label, so only the wording of
                // the form setting and the cancel message differ.
                _auo_param.RetType = "退货交易";
                _auo_param.CardType = "D";
                Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                orgFlowNo = frm.OrgSerialNo;
                // Card return, request code 4, with the same right-padded 12-character original
                // serial and 16-wide operator and cashier numbers as card recall.
                strInput = "4|" + (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000") + "|" +
                 new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo + "||" + orgFlowNo +
                    new string('0', 12 - orgFlowNo.Length) + "|" + new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|";
            }
            try
            {
                Km_Log.WriteLog("d.uf_return传入参数：=" + strInput, "", null);
                if (logInfo == "微信支付宝(F2)")
                {
                    Abmcsqr(strInput, strOutput);
                }
                else
                {
                    Abmcs(strInput, strOutput);
                }
                Km_Log.WriteLog("d.uf_return返回参数：=" + strOutput.ToString(), "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货交易失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Return 返回退货数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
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
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // Request code 9 carries only the cashier number, zero-padded to 8 characters, and
            // ends with an explicit NUL character after the field separators.
            strInput = "9||" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "||||\0";
            try
            {
                Km_Log.WriteLog("d.uf_settle传入参数：=" + strInput, "", null);
                Abmcs(strInput, strOutput);
                Km_Log.WriteLog("d.uf_settle返回参数：=" + strOutput.ToString(), "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "结算成功";
                    // Unlike sale, recall and return, the receipt path here is built from AppDir.
                    _auo_param.PrintFile = _auo_param.AppDir + "\\print.txt";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Settle 返回结算数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        /// <summary>
        /// 签到交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // Request code L, with the same cashier-only layout as settle, including the trailing
            // NUL.
            strInput = "L||" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "||||\0";
            try
            {
                Km_Log.WriteLog("d.uf_signin传入参数：=" + strInput, "", null);
                Abmcs(strInput, strOutput);
                // The StringBuilder is concatenated directly; string concatenation calls its
                // ToString, so the log still gets the reply text.
                Km_Log.WriteLog("d.uf_signin返回参数：=" + strOutput, "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "签到成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "签到失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Siginin 返回签到数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        /// <summary>
        /// 配置功能
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // Request code Y, with the same layout as settle but without the trailing NUL;
            // PrintFile is not set on success.
            strInput = "Y||" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "||||";
            try
            {
                Km_Log.WriteLog("d.uf_config传入参数：=" + strInput, "", null);
                Abmcs(strInput, strOutput);
                Km_Log.WriteLog("d.uf_config返回参数：=" + strOutput, "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "参数设置成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "参数设置失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Config 返回配置数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }

        /// <summary>
        /// 打印最后一笔签购单
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // Request code D, cashier number only; no receipt path is set, so the caller gets only
            // msg back.
            strInput = "D||" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "||||";
            try
            {
                Km_Log.WriteLog("d.uf_reprint传入参数：=" + strInput, "", null);
                Abmcs(strInput, strOutput);
                Km_Log.WriteLog("d.uf_reprint返回参数：=" + strOutput, "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Reprint 返回重打印数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }
        /// <summary>
        /// 打印历史记录
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strInput;
            StringBuilder strOutput = new StringBuilder(500);
            // Request code 8 with the same cashier-only layout; FlowNo is not part of the request
            // and appears only in the failure message.
            strInput = "8||" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "||||";
            try
            {
                // The log labels match those of UnionPay_Reprint, so in the log the two calls are
                // told apart only by the request code in the logged input.
                Km_Log.WriteLog("d.uf_reprint传入参数：=" + strInput, "", null);
                Abmcs(strInput, strOutput);
                Km_Log.WriteLog("d.uf_reprint返回参数：=" + strOutput, "", null);
                if (UnionPay_Xsubs(strOutput.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印系统参考号为:" + _auo_param.FlowNo + "重打印失败" + UnionPay_Xsubs(strOutput.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception E)
            {
                string logContent = "UnionPay_Reprint 返回重打印数据异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", logContent, null);
                _auo_param.msg = "提示:" + logContent;
                return -1;
            }
        }
        #endregion
    }
}
