/*
 * Runs card payments and terminal tasks through the native posinf.dll: sale, void, refund, balance
 * query, reprint, sign-in and settlement. Every public method first stores the caller's parameter
 * object in _auo_param and checks for the DLL in the current directory. It then calls initApp and
 * goes on only when the returned codes contain "00", and calls getTransMode for its own
 * transaction code, logging the result. Next it builds a pipe-delimited request, passes it to
 * bankall_standard with a 2048-character reply buffer, and reads success from the first two
 * characters of the reply. Void and refund first show a modal form to collect the original
 * transaction details, and stop with -1 if it is cancelled. Results reach the caller only through
 * the returned 1 or -1 and the msg text on the parameter object.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Bank terminal channel that works through the native posinf.dll. Each operation runs the same
    /// steps: it checks for the DLL, calls initApp, then getTransMode, then sends one
    /// pipe-delimited request through bankall_standard.
    /// </summary>
    public class Km_UnionPaybc : Km_UnionPayClass
    {
        #region 共用属性

        /// <summary>
        /// The DLL writes its replies into the caller's StringBuilder buffers, so each buffer must
        /// be created with enough capacity before the call.
        /// </summary>
        [DllImport("posinf.dll", EntryPoint = "bankall_standard")]
        public static extern int bankall_standard(StringBuilder str1, StringBuilder str2);
        /// <summary>
        /// After this call the methods read appCode as text, and they need the substring "00"
        /// somewhere in it to continue.
        /// </summary>
        [DllImport("posinf.dll", EntryPoint = "initApp")]
        public static extern int initApp(StringBuilder appCode, StringBuilder appName);
        /// <summary>
        /// The methods always pass "00" first, with their own code second: "00" in UnionPay_Sale,
        /// "01" in UnionPay_Recall, "02" in UnionPay_Return, "03" in UnionPay_Balance, "04" in
        /// UnionPay_Reprint, "05" in UnionPay_Signin and "06" in UnionPay_Settle.
        /// </summary>
        [DllImport("posinf.dll", EntryPoint = "getTransMode")]
        public static extern int getTransMode(StringBuilder appType, StringBuilder transType);

        /// <summary>
        /// Each operation reassigns this field at its start, so every msg it writes lands in the
        /// object the caller passed. The field still points to the last caller's object after the
        /// method returns.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// The text after "*" names this class, and the same pattern appears in
        /// Km_UnionPaysge.UnionType.
        /// </summary>
        public static string UnionType = "BC:北京创新易通*Km_UnionPaybc";
        #endregion

        #region 交易API
        /// <summary>
        /// 查余交易方法，用于返回终端卡号账户余额信息，若终端开通多账户功能，可查询全部账户余额信息，新增账户类型、可用余额、冻结通道三个信息域
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {

            int ret;
            // CurrentDirectory is the process working directory, which can differ from the folder
            // of the executable. The check therefore depends on whatever directory is current when
            // the operation is called.
            string path = System.Environment.CurrentDirectory;
            // This assignment comes before the DLL check, so even that early failure message
            // reaches the caller's object.
            _auo_param = auo_param;
            // The DLL is looked for in the current working directory. Checking first gives a clear
            // message instead of a DllNotFoundException.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                // The message includes the full directory that was searched, so the user can see
                // where the DLL was expected.
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                // No native function has been touched yet. -1 is the failure value used by every
                // method in this class, and 1 is the only success value.
                return -1;
            }
            // Everything from initApp onward sits inside this try. A failure to load the DLL or
            // find an entry point, or a reply too short for the substring reads, therefore ends as
            // -1 with the exception text in msg.
            try
            {
                // These capacities, 32 and 128, set how much initApp can write into each buffer.
                StringBuilder appCode = new StringBuilder(32);//应用类型（appType）为按币种分账户时appCode=1；为按交易类型分账户时appCode=2；

                // appName is only written to the log and never affects the flow.
                StringBuilder appName = new StringBuilder(128);
                // The native call writes into appCode and appName in place, and the next lines
                // read their text.
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                // The operation goes ahead only when "00" appears in the app codes.
                // Otherwise it stops with -1 before the terminal is called.
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // The arguments are app type "00" and transaction type "03", which is the
                    // balance query. The mode this returns is only written to the log, and the
                    // request below always uses the fixed pipe format.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("03"));
                    // The mode is logged so the value the terminal expects can be compared with
                    // the fixed request format used below.
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    // This branch is reached when appCode does not contain "00", and that includes
                    // an empty appCode.
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }

                //商户自主确定传参方式，transMode=1
                StringBuilder data = new StringBuilder("00|03");//应用类型（appType）为按币种分账户（比如人民币），交易类型（transType）为查余
                // This is the reply buffer. Its first two characters are the result code, and "00"
                // means success.
                StringBuilder responseData = new StringBuilder(2048);
                // The request is logged before the native call and the reply after it. If
                // bankall_standard throws, the request line is logged but the reply line is not,
                // and the catch logs the exception instead.
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Balance 传入参数：" + data.ToString(), null);
                // The int returned by bankall_standard is not read. Success is judged only from
                // the reply text.
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Balance 传出参数：" + responseData.ToString(), null);
                // On failure, the error text is read from characters 44 to 83 of the reply. A
                // reply shorter than 84 characters makes Substring throw, and the catch turns that
                // into -1.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    // For example, a reply that starts "51" and is at least 84 characters long
                    // gives msg "查余失败：51错误描述：" followed by characters 44 to 83. A reply shorter
                    // than two characters already throws at the code check above.
                    _auo_param.msg = "查余失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    // The log gets the same text as msg, without the operation's own prefix.
                    Km_Log.WriteLog("UnionPay", "查余失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // No other part of the reply is copied into the parameter object, so the caller
                // learns only success or failure.
                _auo_param.msg = "查余成功";
                return 1;
            }
            catch (Exception e)
            {
                // The "提示:" prefix goes only into msg, not into the log line.
                string err = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 撤销交易方法
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            int ret;
            // This is the same working-directory DLL check as in UnionPay_Balance.
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                // The app-code rule matches UnionPay_Balance, where "00" must appear somewhere in
                // appCode.
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // "01" also starts the request string below, so the two codes have to change
                    // together.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("01"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }
                // The amount is turned into fen and padded with zeros to 12 digits. For example,
                // 12.34 gives 1234, which becomes "000000001234". Convert.ToInt32 rounds to the
                // nearest whole number and throws on amounts beyond the Int32 range.
                string money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                //商户自主确定传参方式，transMode=1

                _auo_param.RetType = "撤消交易";
                // The prompt string lists the fields the form should ask for, here the original
                // trace number with length 6.
                Km_UnionRetMemoBankForm_new kr = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
                // ShowDialog blocks until the user closes the form. The amount has already been
                // converted above, so an amount outside the Int32 range fails before the form ever
                // appears.
                kr.ShowDialog();
                // RetType is cleared straight after the form closes, so later operations that
                // share this parameter object do not carry the label over.
                _auo_param.RetType = "";
                // An empty Returns is treated as a cancel. In that case no request is sent and
                // RetType has already been cleared.
                if (kr.Returns == "")
                {
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }
                // The trace number goes into the request exactly as entered in the form, after the
                // amount.
                string orgTrasNo = kr.OrgSerialNo;   //原交流水号
                // The void request layout is 00|01|amount|original trace number.
                StringBuilder data = new StringBuilder("00|01|" + money + "|" + orgTrasNo + "");//撤销业务传参：撤销金额（金额以分为单位）、原交易流水号（必填）

                // The reply buffer has the same 2048 capacity as in every other operation, so the
                // reply is read the same way.
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Recall 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Recall 传出参数：" + responseData.ToString(), null);
                // The result check and error-text layout are the same as in UnionPay_Balance,
                // including the exception when a failure reply is shorter than 84 characters.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "撤销失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // On success the caller gets only this message. The trace number and reply fields
                // are not stored back.
                _auo_param.msg = "撤销成功";
                return 1;
            }
            catch (Exception e)
            {
                // As in the other methods, the exception text is logged and copied into msg with a
                // "提示:" prefix.
                string err = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 重打印方法, 重新打印上一笔小票
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            int ret;
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            // Reprint needs no amount and no form, so the steps are the same as for the balance
            // query apart from the transaction code.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // "04" here matches the "00|04" request below.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("04"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }
                //商户自主确定传参方式，transMode=1
                StringBuilder data = new StringBuilder("00|04");//应用类型（appType）为按币种分账户（比如人民币），交易类型（transType）为重打印
                // The reply buffer is checked like the other replies, with the code in characters
                // 0 and 1 and the error text from 44.
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Reprint 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Reprint 传出参数：" + responseData.ToString(), null);
                // A failure code here means the terminal reported that the reprint did not
                // succeed, and the text at 44 to 83 is shown to the user.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "重打印失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // A successful reprint only sets this message, and nothing else on the parameter
                // object changes.
                _auo_param.msg = "重打印成功";
                return 1;
            }
            catch (Exception e)
            {
                // Any exception from the native calls or substring reads ends here as -1.
                string err = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 退货交易方法, 该交易用于给指定的卡片账户入卡片账户退货入账的交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            int ret;
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            // This is the same working-directory DLL check as the other operations.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // "02" here matches the "00|02" prefix of the refund request built below.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("02"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }
                // RetType holds this label only while the form is open, and it is cleared straight
                // after, as in UnionPay_Recall.
                _auo_param.RetType = "退货";
                // This form asks for the original reference number (12 characters) and the
                // original date (8 characters).
                Km_UnionRetMemoBankForm_new kr = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_8/");
                // The form blocks until closed. Its fields are read before Returns is checked, but
                // they are only used once the cancel check has passed.
                kr.ShowDialog();
                _auo_param.RetType = "";

                // The form's OrgSerialNo holds the date and OrgAuthId holds the reference number
                // on this path. This is the reverse of what the names suggest, so keep the mapping
                // when editing.
                string orgDate = kr.OrgSerialNo;   //原交易的日期，8位长度
                // The reference number goes into the request before the date, so the request is
                // 00|02|amount|reference|date.
                string orgRefNo = kr.OrgAuthId;   //原系统的参考号，12位长度
                // An empty Returns means the form was cancelled.
                if (kr.Returns == "")
                {
                    // Unlike the void's cancel message, this one carries the "提示:" prefix.
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                // Here the amount is converted after the form, so an amount outside the Int32
                // range throws only after the user has entered data. A negative amount such as -5
                // gives "-000000000500", because the custom format keeps the sign.
                string money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

                //商户自主确定传参方式，transMode=1
                StringBuilder data = new StringBuilder("00|02|" + money + "|" + orgRefNo + "|" + orgDate + "");

                // The reply is read the same way as for a sale, with the code first and the error
                // text at 44 to 83.
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Return 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Return 传出参数：" + responseData.ToString(), null);
                // Any code other than "00" counts as a failed refund, and the error text is taken
                // from characters 44 to 83.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "退货失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // Only this message is set on success. The reference number and date are not kept.
                _auo_param.msg = ("退货成功");
                return 1;
            }
            catch (Exception e)
            {
                // A cancel returns before this point, so this path covers exceptions from the
                // native call, the amount conversion and the substring reads.
                string err = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 消费交易方法，客户交易时调用
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1成功；-1失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            int ret;
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            // This is the same DLL check as in the other operations, done before any amount
            // conversion.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // Both codes are "00" here, for the app type and for the transaction, and they
                    // match the "00|00" request prefix.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("00"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }

                //商户自主确定传参方式，transMode=1
                string money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // The sale request layout is 00|00|amount in fen, padded to 12 digits. The
                // terminal handles reading the card itself.
                StringBuilder data = new StringBuilder("00|00|" + money);
                // A sale with no card or a declined card is still reported only through the reply
                // code checked below.
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Sale 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Sale 传出参数：" + responseData.ToString(), null);
                // Characters 0 and 1 decide the result. For example, "00" gives 1 and any other
                // code gives -1 with the terminal's text.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "消费失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // Only the message is set. The reply is kept in the log and not in the parameter
                // object.
                _auo_param.msg = "消费成功";
                return 1;
            }
            catch (Exception e)
            {
                // Exceptions here include an amount outside the Int32 range. For example,
                // SaleMoney 0.125 gives 12.5, which rounds to the even value 12 and does not
                // throw.
                string err = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 结算交易方法
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            int ret;
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            // Settlement uses the same DLL check and initApp rule as every other operation.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // Transaction type "06" is settlement. It takes no further fields.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("06"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }
                //商户自主确定传参方式，transMode=1
                StringBuilder data = new StringBuilder("00|06");
                // The reply buffer is the same size as for the other operations, and the
                // settlement request carries only "00|06".
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Settle 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Settle 传出参数：" + responseData.ToString(), null);
                // The failure check and error-text slice match the other operations.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "结算失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // Success sets only this message, and no settlement totals are copied out of the
                // reply.
                _auo_param.msg = "结算成功";
                return 1;
            }
            catch (Exception e)
            {
                // The exception text is logged and returned to the caller in msg, as in the other
                // methods.
                string err = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        /// <summary>
        /// 签到交易方法
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {

            int ret;
            string path = System.Environment.CurrentDirectory;
            _auo_param = auo_param;
            // This is the same DLL check as the other methods, with the same message.
            if (!File.Exists(path + "\\posinf.dll"))
            {
                _auo_param.msg = path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            try
            {
                StringBuilder appCode = new StringBuilder(32);
                StringBuilder appName = new StringBuilder(128);
                ret = initApp(appCode, appName);//初始化函数，用于获取当前版本支持的应用类型，取得结果后选择应用类型和交易类型传入getTransMode函数获取该业务所需传参模式
                Km_Log.WriteLog("UnionPay", "initApp 获取当前所有应用类型：appCode=" + appCode.ToString() + ";appName=" + appName.ToString(), null);
                if (appCode.ToString().IndexOf("00") >= 0)
                {
                    // Transaction type "05" is sign-in. It takes no further fields.
                    ret = getTransMode(new StringBuilder("00"), new StringBuilder("05"));
                    Km_Log.WriteLog("UnionPay", "getTransMode 获取具体应用和交易所对应的传参模式：transMode=" + ret.ToString(), null);
                }
                else
                {
                    _auo_param.msg = "初始化函数获取当前版本支持的所有应用类型失败！";
                    return -1;
                }
                //商户自主确定传参方式，transMode=1
                StringBuilder data = new StringBuilder("00|05");
                // Sign-in sends only "00|05" and reads the reply the same way as the other
                // operations.
                StringBuilder responseData = new StringBuilder(2048);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Signin 传入参数：" + data.ToString(), null);
                bankall_standard(data, responseData);
                Km_Log.WriteLog("UnionPay", "BC.UnionPay_Signin 传出参数：" + responseData.ToString(), null);
                // A failed sign-in is reported with the terminal's code and the text from
                // characters 44 to 83.
                if (responseData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40);
                    Km_Log.WriteLog("UnionPay", "签到失败：" + responseData.ToString().Substring(0, 2) + "错误描述：" + responseData.ToString().Substring(44, 40), null);
                    return -1;
                }
                // Sign-in success sets only this message.
                _auo_param.msg = "签到成功";
                return 1;
            }
            catch (Exception e)
            {
                // The catch matches the other operations: the exception is logged, msg gets "提示:"
                // plus the error text, and the method returns -1.
                string err = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", err, null);
                _auo_param.msg = ("提示:" + err);
                return -1;
            }
        }
        #endregion

    }
}
