/*
 * Drives a card-payment terminal through one native entry point, ccbDoTradeSingle in Proxydll.dll,
 * for balance query, sale, void, refund, reprint, lookup, settlement and sign-in. Every operation
 * first stores the caller's parameter object in _auo_param, may show dialogs to collect extra
 * input, then builds a request of fields separated by the ASCII file-separator character (28). The
 * first field of each request is a two-character trade code. After the call, the first two
 * characters of the response decide the outcome: "00" is success, and anything else puts the
 * second response field into msg. Results go back only by changing the parameter object (msg,
 * CardNo, PrintFile), with 1 for success and -1 for failure or cancel.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Terminal-specific implementation of the Km_UnionPayClass operations. Each override
    /// overwrites _auo_param on entry, so the field only reflects the most recent call.
    /// </summary>
    public class Km_UnionPaybf3 : Km_UnionPayClass
    {

        /// <summary>
        /// Parameter object of the call in progress. It is the source of all input (SaleMoney,
        /// MobilePay) and the target of all output (msg, CardNo, PrintFile, RetType, CardType).
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Identifier for this terminal type: a code before the colon, a description, and the name
        /// of this class after '*'.
        /// </summary>
        public static string UnionType = "BF3:深圳百富建行MIS_v2.5.9*Km_UnionPaybf3";

        #region "POS处理"

        /// <summary>
        /// 百富前置机动态库接口说明(通信部分)
        /// </summary>
        /// <param name="configfile">
        /// 配置文件路径名
        /// </param>
        /// <param name="request">
        /// 请求串
        /// </param>
        /// <param name="response">
        /// 输出的响应串
        /// </param>
        /// <returns>
        /// 0----成功
        /// !0----失败
        /// </returns>
        [DllImport("Proxydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "ccbDoTradeSingle", SetLastError = false)]
        extern public static Int32 ccbDoTradeSingle(String configfile, StringBuilder request, StringBuilder response);

        /// <summary>
        /// No setup is done here; all state arrives per call through the parameter object.
        /// </summary>
        public Km_UnionPaybf3()
        {
            
        }

        /// <summary>
        /// 银联余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand;
            string strRetCode="";
            // ASCII 28, the file-separator control character, delimits every request and response
            // field in this class.
            char fs = (char)28;
            // The config path is resolved against the process's current working directory at each
            // call, not against the executable's location.
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";

            // Balance request: trade code 04, the two fixed "1" fields, and every remaining field
            // left empty; no amount is sent.
            strCommand = "04" + fs + "1" + fs + "1" + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            // Capacity 4096 sets the size of the buffer the native call writes its reply into,
            // because a StringBuilder argument is marshalled as an in/out ANSI buffer.
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("查询余额传入:" + strCommand );
                // The native return value is ignored; success or failure is read from the response
                // text instead.
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("查询余额返回:" + response );

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                // A response shorter than two characters makes Substring throw, and the catch
                // below then turns that into -1.
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    // On failure the second field becomes the error text; UnionPay_Xsubs yields an
                    // empty string if the response has no second field.
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);


                    Km_Log.WriteLog("查询余额失败:" + strRetCode);

                    _auo_param.msg = "查询余额失败:" + strRetCode;
                    return -1;
                }

                // On success the eleventh field is stored as CardNo; a balance query sets no
                // PrintFile.
                _auo_param.CardNo = UnionPay_Xsubs((response.ToString()), fs, 11);
            }
            catch (Exception ex)
            {
                // Any exception from the native call, a short response or field parsing ends here,
                // and its message goes to both the log and msg.
                string ErrPlace = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

            Km_Log.WriteLog("查询余额成功");
            return 1;
        }

        /// <summary>
        /// 银联消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strRetCode = "";
            string strPayCode = "";
            string strReferNo = "";
            string lsMobilePayType = "";
            string lsTradeCode ="01";
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";

            // Converts the amount to hundredths: SaleMoney 12.34 gives 1234, formatted to twelve
            // digits as "000000001234". Convert.ToInt32 rounds rather than truncates, and a value
            // outside Int32 range throws here, outside the try block. Despite its name, strReferNo
            // holds this amount.
            int saleMey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            strReferNo = saleMey.ToString("000000000000");

            lsTradeCode = "01";

            // int.Parse throws when MobilePay is not an integer, and because this runs outside the
            // try, the exception reaches the caller. A value of 2 or more lets the cashier pick a
            // payment way; below 2 the sale goes straight to the card path.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unpayway = new Km_UnionPayway(_auo_param);
                unpayway.ShowDialog();
                lsMobilePayType = unpayway.Returns;
            }
            
            // Only the exact dialog text "微信支付宝(F2)" selects the wallet path. Any other choice,
            // including an empty one, keeps trade code 01 with an empty pay code.
            if (lsMobilePayType == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo unpayway = new Km_UnionPaywayInfo("W");
                unpayway.ShowDialog();
                strPayCode = unpayway.Returns;
                // An empty code from the input dialog counts as a cancel, so nothing is sent to
                // the terminal.
                if (strPayCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
                // Trade code 92 replaces 01 only after a non-empty pay code has been entered.
                lsTradeCode = "92";
            }

            // Field layout: trade code, two fixed "1" fields, two empty fields, the twelve-digit
            // amount in field 6, and the pay code in field 15; all other fields stay empty.
            StringBuilder request = new StringBuilder(lsTradeCode + fs + "1" + fs + "1" + fs + fs + fs + strReferNo + fs + fs + fs + fs + fs + fs + fs + fs + fs + strPayCode + fs + fs + fs + fs + fs + fs + fs);

            StringBuilder response = new StringBuilder(4096);
            try
            {
                Km_Log.WriteLog("bf3 消费传入:" + request.ToString());
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("bf3 消费返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }

                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs(response.ToString(), fs, 2);
                    Km_Log.WriteLog("消费失败:" + strRetCode);
                    _auo_param.msg = "消费失败:" + strRetCode;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs((response.ToString()), fs, 11);
                
                // The receipt path is set after every successful sale. A missing file is only
                // logged, and PrintFile still points at that path.
                string strFile = Environment.CurrentDirectory + "\\template_print.txt";

                if (!System.IO.File.Exists(strFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在");
                }
                _auo_param.PrintFile = strFile;

                Km_Log.WriteLog("消费成功");
                return 1;
            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Sale 返回销售数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }
        }

        /// <summary>
        /// 银联撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            string strReferNo = null;
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";

            // Void uses trade code 02 and sends only the amount, built as in UnionPay_Sale. It
            // shows no dialog and collects no original serial, which is why UnionPay_Return can
            // hand its parameter object straight here.
            int saleMey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            strReferNo = saleMey.ToString("000000000000");

            strCommand = "02" + fs + "1" + fs + "1" + fs + fs + fs + strReferNo + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("撤消传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("撤消返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }

                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);
                    Km_Log.WriteLog("撤消失败:" + strRetCode);
                    _auo_param.msg = "撤消失败:" + strRetCode;
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = UnionPay_Xsubs((response.ToString()), fs, 11);
                    
                    string strFile = Environment.CurrentDirectory + "\\template_print.txt";

                    if (!System.IO.File.Exists(strFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在");
                    }
                    _auo_param.PrintFile = strFile;

                    Km_Log.WriteLog("撤消成功");
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

        }

        /// <summary>
        /// 银联退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            string strOldSerial = "";
            string strReferNo = "";
            string strMobilePayType = "";
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";


            // The cashier first chooses between void and refund. Choosing "撤消交易" passes the same
            // parameter object to UnionPay_Recall and returns its result, so none of the refund
            // dialogs run.
            Km_UnionRetTypeSelect typeselect = new Km_UnionRetTypeSelect();
            typeselect.ShowDialog();

            if (typeselect.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            // Same payment-way choice as in UnionPay_Sale, with the same int.Parse behaviour on
            // MobilePay.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unpayway = new Km_UnionPayway(_auo_param);
                unpayway.ShowDialog();
                strMobilePayType = unpayway.Returns;
            }

            string lsTradeCode;
            string lsOrgSerial;
            if (strMobilePayType == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo unpayway = new Km_UnionPaywayInfo("W1");
                unpayway.ShowDialog();

                // On the wallet path strReferNo holds the code typed into the dialog, not an
                // amount; the amount is built separately below.
                strReferNo = unpayway.Returns;

                if (strReferNo == "")
                {
                    _auo_param.msg = "取消微信支付宝退货交易操作";
                    return -1;
                }
                // Wallet refund: trade code 94 with both original-transaction fields sent empty.
                lsTradeCode = "94";
                lsOrgSerial = "";
                strOldSerial = "";
            }
            else
            {
                // Card refund: trade code 03. RetType is set only while the bank form is open, but
                // CardType stays "BF1" on the parameter object after the method returns.
                lsTradeCode = "03";
                _auo_param.RetType = "退货交易";
                _auo_param.CardType = "BF1";
                Km_UnionRetMemoBankForm retmemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
                retmemoBankForm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns counts as a cancel. This check runs after RetType has been
                // cleared, so a cancel never leaves RetType set.
                if (retmemoBankForm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // The form's OrgReferNo and OrgSerialNo supply the original reference and serial
                // for the request.
                lsOrgSerial = retmemoBankForm.OrgReferNo;
                strOldSerial = retmemoBankForm.OrgSerialNo;
            }

            int saleMey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // strCommand first holds the twelve-digit amount and is then overwritten with the full
            // request that contains it.
            strCommand = saleMey.ToString("000000000000");

            // Layout: amount in field 6, original serial in field 9, original reference in field
            // 11, and the wallet code in field 15. On the card path field 15 is empty; on the
            // wallet path fields 9 and 11 are empty.
            strCommand = lsTradeCode + fs + "1" + fs + "1" + fs + fs + fs + strCommand + fs + fs + fs + strOldSerial + fs + fs + lsOrgSerial + fs + fs + fs + fs + strReferNo + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("退货传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("退货返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }

                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);
                    Km_Log.WriteLog("退货失败:" + strRetCode);
                    _auo_param.msg = "退货失败:" + strRetCode;
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = UnionPay_Xsubs((response.ToString()), fs, 11);

                    string strFile = Environment.CurrentDirectory + "\\template_print.txt";

                    if (!System.IO.File.Exists(strFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在");
                    }

                    _auo_param.PrintFile = strFile;

                    Km_Log.WriteLog("退货成功");
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

        }

        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            string strReferNo = "";
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";

            // Sends the constant "000000" in field 7, where UnionPay_Reprint_Anyone sends a serial
            // typed in by the cashier.
            strReferNo = "000000";


            //交易码61 | 账户类型(可选) | 原交易批次号 | 原交易流水号 | MAC
            strCommand = "61" + fs + "1" + fs + "1" + fs + fs + fs + fs + strReferNo + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("重打印传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("重打印返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);


                    Km_Log.WriteLog("重打印失败:" + strRetCode);

                    _auo_param.msg = "重打印失败:" + strRetCode;
                    return -1;
                }

                // PrintFile is set only after a "00" reply; a reprint never changes CardNo.
                string strFile2 = Environment.CurrentDirectory + "\\template_print.txt";

                if (!System.IO.File.Exists(strFile2))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strFile2 + "不存在");
                }
                _auo_param.PrintFile = strFile2;

            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Reprint 返回查询消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

            Km_Log.WriteLog("重打印成功");
            return 1;
        }

        /// <summary>
        /// 重打印任意一笔
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            string strReferNo = "";
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";
            
            // RetType stays "重打印" on the parameter object after this method returns, whether the
            // form is cancelled or not.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new OrgReferForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            OrgReferForm.ShowDialog();
            // An empty OrgSerialNo counts as a cancel. Otherwise the value fills field 7 of the
            // same trade-code-61 request used by UnionPay_Reprint.
            if (OrgReferForm.OrgSerialNo == "")
            {
                _auo_param.msg = "取消重打印操作";
                return -1;
            }
            strReferNo = OrgReferForm.OrgSerialNo;

            //交易码61 | 账户类型(可选) | 原交易批次号 | 原交易流水号 | MAC
            strCommand = "61" + fs + "1" + fs + "1" + fs + fs + fs + fs + strReferNo + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("UnionPay_Reprint_Anyone 重打印传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("UnionPay_Reprint_Anyone 重打印返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);
                    Km_Log.WriteLog("重打印失败:" + strRetCode);
                    _auo_param.msg = "重打印失败:" + strRetCode;
                    return -1;
                }

                string strFile2 = Environment.CurrentDirectory + "\\template_print.txt";

                if (!System.IO.File.Exists(strFile2))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strFile2 + "不存在");
                }
                _auo_param.PrintFile = strFile2;

            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Reprint_Anyone 返回查询消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

            Km_Log.WriteLog("重打印成功");
            return 1;
        }

        /// <summary>
        /// 银联 查询包括微信支付宝交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            string strReferNo = "";
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";

            // Lookups are offered only when MobilePay is 2 or more. The form asks for a merchant
            // order number; cancel is judged by Returns, while the value actually sent is
            // OrgSerialNo.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                _auo_param.RetType = "查流水";
                Km_UnionRetMemoBankForm_new orgreferno = new Km_UnionRetMemoBankForm_new(_auo_param, "商户订单号_21/");
                orgreferno.ShowDialog();
                _auo_param.RetType = "";

                if (orgreferno.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝查询交易操作";
                    return -1;
                }
                strReferNo = orgreferno.OrgSerialNo;
            }
            else
            {
                // Card-only setups get 1, not -1, together with a message, and no terminal call is
                // made, so a caller that tests only the return code sees success.
                _auo_param.msg = "银行卡不支持查询！";
                return 1;
            }


            // Trade code 95, with every field empty except the two fixed "1" fields and the order
            // number in the second-to-last position.
            strCommand = "95" + fs + "1" + fs + "1" + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + strReferNo + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("查询流水传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("查询流水返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);


                    Km_Log.WriteLog("查询流水失败:" + strRetCode);

                    _auo_param.msg = "查询流水失败:" + strRetCode;
                    return -1;
                }

                string strFile2 = Environment.CurrentDirectory + "\\template_print.txt";

                if (!System.IO.File.Exists(strFile2))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strFile2 + "不存在");
                }
                _auo_param.PrintFile = strFile2;

            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Search_Sale 返回查询消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

            Km_Log.WriteLog("查询流水成功");
            return 1;
        }

        /// <summary>
        /// 银联结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand = null;
            string strRetCode = null;
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";


            // Settlement request: trade code 52 with no amount or reference. A "00" reply sets the
            // receipt path the same way a sale does.
            strCommand = "52" + fs + "1" + fs + "1" + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("结算传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("结算返回:" + response );
                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);
                    Km_Log.WriteLog("结算失败:" + strRetCode );
                    _auo_param.msg = "结算失败:" + strRetCode;
                    return -1;
                }

                string strFile = Environment.CurrentDirectory + "\\template_print.txt";

                if (!System.IO.File.Exists(strFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在");
                }
                _auo_param.PrintFile = strFile;

                Km_Log.WriteLog("结算成功");
                return 1;

            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }
        }

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string strCommand;
            string strRetCode;
            char fs = (char)28;
            string strConfigFile = Environment.CurrentDirectory + "\\config.ini";


            // Sign-in uses trade code 51 with the same empty layout as settlement. It sets no card
            // number and no receipt path.
            strCommand = "51" + fs + "1" + fs + "1" + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs + fs;

            StringBuilder request = new StringBuilder(strCommand);
            StringBuilder response = new StringBuilder(4096);

            try
            {
                Km_Log.WriteLog("签到传入:" + strCommand );
                ccbDoTradeSingle(strConfigFile, request, response);
                Km_Log.WriteLog("签到返回:" + response);

                if (response.ToString() == null)
                {
                    response.Append("ERROR");
                }
                strRetCode = "";
                strRetCode = response.ToString().Substring(0, 2);
                if (strRetCode != "00")
                {
                    strRetCode = UnionPay_Xsubs((response.ToString()), fs, 2);
                    Km_Log.WriteLog("签到失败:" + strRetCode);
                    _auo_param.msg = "签到失败:" + strRetCode;
                    return -1;
                }

                Km_Log.WriteLog("签到成功");
                return 1;
            }
            catch (Exception ex)
            {
                string ErrPlace = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrPlace);
                _auo_param.msg = "提示:" + ErrPlace;
                return -1;
            }

        }

        #endregion "POS处理"

        #region "POS交易公用类"

        /// <summary>
        /// Returns the n-th field of s split on c, counting from 1, or "" when s has fewer than n
        /// fields. Split keeps empty entries, so adjacent separators still count as fields and
        /// positions match the request layouts. For "00|A||B" split on '|', n = 2 gives "A", n = 3
        /// gives "" and n = 5 gives "". The callers here pass only 2 and 11.
        /// </summary>
        public override string UnionPay_Xsubs(string s, char c, int n)
        {
            string[] strArray = s.Split(new char[] { c });
            if (strArray.Length < n)
            {
                return "";
            }

            return strArray[n - 1];
        }

        #endregion "POS交易公用类"

    }
}
