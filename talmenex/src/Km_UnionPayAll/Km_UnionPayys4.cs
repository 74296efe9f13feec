/*
 * Drives a bank card terminal through the bankall entry of posinf.dll in C:\gmc, with one override
 * per transaction kind: balance query, sale, void, refund, settlement, sign-in, last-slip reprint
 * and reprint by trace number. Each method first stores its argument in _auo_param and checks that
 * the directory and the library file exist. It then collects any extra input through modal dialogs
 * and builds a fixed-width request of 243 characters. It calls bankall once and judges the reply
 * only by its first two characters. Success returns 1; failure, cancellation or a caught exception
 * returns -1, with the reason written to the UnionPay log and to _auo_param.msg.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every request begins with the same 20-character header: a two-character auth field, CashNo
    /// and OperNo each right-padded with spaces to 8, then a two-character transaction code. The
    /// methods use 00 for sale, 01 for void, 02 for refund, 03 for balance, 04 for reprint, 05 for
    /// sign-in and 06 for settlement. The rest of each request is padded so that the total is
    /// always 243 characters.
    /// </summary>
    public class Km_UnionPayys4 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor string; the text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "YS4:标准银联商务v3.3.0*Km_UnionPayys4";

        /// <summary>
        /// Holds the parameter object of the most recent call. Each method writes its outcome text
        /// to msg here, and void and refund also write SaleMoney and CardNo.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Fixed absolute path. With ANSI marshalling each request character is sent in the system
        /// code page, and the capacity of the output StringBuilder sets the size of the buffer the
        /// library may fill.
        /// </summary>
        [DllImport("C:\\gmc\\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int bankall(StringBuilder inputData, StringBuilder outputData);
        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The native return value is only logged. Success is decided by the reply text, not by
            // this number.
            int lngreturn;
            // Both file checks run before any dialog or native call, so a missing install is
            // reported through msg and -1 rather than as a load failure when bankall is first
            // called.
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Balance request: the header with code 03 followed by 223 spaces, 243 characters in
            // total. The padding is computed as 8 - Length, so a CashNo or OperNo longer than 8
            // throws ArgumentOutOfRangeException here, outside the try, and reaches the caller.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "03" + new String(' ', 223)); //定义参数
            // The capacity of 1024 becomes the size of the reply buffer. Every offset read from
            // the reply below lies well inside it.
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //查询余额信息 12:卡号 余额长度 2:标志位 返回值10 余额 8做余额
            //保留域 余额长度保留域总长度 31-长度
            try
            {
                // The reply is overwritten in place in returnData; inputData is only read by the
                // library.
                lngreturn = bankall(inputData, returnData);
                // Only the first two characters decide the result, so any code other than 00,
                // including 01 or S3 from the list above, counts as failure. If the reply is
                // shorter than an offset read here or below, Substring throws
                // ArgumentOutOfRangeException, and the catch turns that into -1.
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    // The failure text is taken as the 40 characters starting at offset 44 of the
                    // reply, and the same slice is appended to msg.
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]传入参数: trans = 03,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo, null);
                    _auo_param.msg = "查余失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    // On success no field of the reply is read; only a fixed message is set.
                    Km_Log.WriteLog("UnionPay", "查余成功!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                // This catch handles exceptions from the native call and from the reply slicing.
                // Exceptions from building the request happen before the try and are not caught
                // here.
                string exceptionMessage = "UnionPay_Balance 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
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
            int lngreturn;
            string serialno, money;
            string wxfree = "";
            string authid = "";
            string returnmoney = "";
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // int.Parse runs outside the try, so a non-numeric MobilePay throws FormatException to
            // the caller. A value of 2 or more lets the user pick a payment way. Below 2,
            // returnmoney stays empty and the card path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f4_select = new Km_UnionPayway(_auo_param);
                f4_select.ShowDialog();
                returnmoney = f4_select.Returns;
            }
            // authid becomes the first two characters of the request. It is 00 for a card, and 02
            // when the wallet way is picked, in which case wxfree holds the text returned by the
            // W1 dialog.
            authid = "00";
            if (returnmoney == "微信支付宝(F2)")
            {
                //获取audo码
                Km_UnionPaywayInfo wxset = new Km_UnionPaywayInfo("W1");
                wxset.ShowDialog();
                wxfree = wxset.Returns;
                authid = "02";
            }

            // RetType is set only while the dialog is open and is reset to empty afterwards, so
            // the label does not remain on the parameter object for later calls.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            serialno = unionform.OrgSerialNo;
            // An empty Returns means the dialog was dismissed. The method then stops before asking
            // for an amount or calling the library.
            if (unionform.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            //读取金额
            Km_UnionMoneyForm smoney = new Km_UnionMoneyForm(this);
            smoney.ShowDialog();
            // The money dialog is given this instance, and the amount is read from the inherited
            // is_money after the dialog closes. An empty string cancels the void.
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            _auo_param.SaleMoney = Convert.ToDouble(money);
            // Void layout: the header with code 01, a 12-digit amount in cents, 20 spaces, the
            // 6-digit original trace, 3 spaces, wxfree padded to 50 and 132 spaces. For example,
            // 12.34 gives 1233.99… after multiplying by 100, and Convert.ToInt32 rounds that to
            // 1234, which becomes "000000001234". A trace of "123" becomes "000000123", whose last
            // six characters are "000123"; a trace longer than six keeps only its last six. A
            // wxfree longer than 50 throws here, before the try.
            string str = authid + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "01" + Convert.ToInt32((_auo_param.SaleMoney * 100)).ToString("000000000000") + new string(' ', 20) + ("000000" + serialno.Trim()).Substring(("000000" + serialno.Trim()).Length - 6, 6) + new string(' ', 3) + wxfree + new string(' ', 50 - wxfree.Length) + new String(' ', 132);
            StringBuilder inputData = new StringBuilder(str); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //卡的授权号(1...6) 如果交易成功以返回卡的授权标识应答码，否则返回消息说明
            //凭证号
            //收单行
            //交易日期 格式MMDDhhmm
            //交易参考号
            //交易应答码
            //20个字节卡号+12保留域
            try
            {
                // The logged amount and trace are formatted in exactly the same way as the values
                // placed in the request.
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 01,amount = " + Convert.ToInt32((_auo_param.SaleMoney * 100)).ToString("000000000000") + ",old_trace =" + ("000000" + serialno.Trim()).Substring(("000000" + serialno.Trim()).Length - 6, 6) + ",posid = " + _auo_param.CashNo + ",Payinfo=" + wxfree + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "撤销交易失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + lngreturn.ToString() + "]", null);
                    // On success the card number is taken as the 20 characters starting at offset
                    // 6 of the reply.
                    _auo_param.CardNo = returnData.ToString().Substring(6, 20);
                    _auo_param.msg = "撤销交易完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Recall 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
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
            int lngreturn;
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Last-slip reprint: code 04, then 32 spaces covering the amount slot and the
            // 20-character gap, then the trace 000000 at offset 52, the same position the void
            // request uses for its original trace. The 185 trailing spaces bring the total to 243.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "04" + new String(' ', 32) + "000000" + new String(' ', 185)); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //36保留域
            try
            {
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 04,old_trace = 000000,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "重打印失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    // As with the balance query, success sets only a message and reads no reply
                    // field.
                    Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "重打结算单完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Reprint 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
                return -1;
            }
        }
        /// <summary>
        /// 任意重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            int lngreturn;
            string serialno;
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Reprint by trace: the trace number is asked for first, and dismissing the dialog
            // stops the method before any native call.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            serialno = unionform.OrgSerialNo;
            if (unionform.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // serialno is zero-padded to 6, as for voids, so the fields after it keep their place.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "04" + new String(' ', 32) + ("000000" + serialno.Trim()).Substring(("000000" + serialno.Trim()).Length - 6, 6) + new String(' ', 185)); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //36保留域
            try
            {
                // The log shows serialno as entered, not the zero-padded six characters that are
                // sent.
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 04,old_trace = " + serialno + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "重打印失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "重打印完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Reprint_Anyone 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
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
            int lngreturn;
            string money, serialno,  authno;
            string dir = "c:\\gmc";
            string wxfree = "";
            string authid = "";
            string returnmoney = "";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // This is the same payment-way choice as in the void, and the wallet path uses the
            // same W1 dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f4_select = new Km_UnionPayway(_auo_param);
                f4_select.ShowDialog();
                returnmoney = f4_select.Returns;
            }
            authid = "00";
            if (returnmoney == "微信支付宝(F2)")
            {
                //获取audo码
                Km_UnionPaywayInfo wxset = new Km_UnionPaywayInfo("W1");
                wxset.ShowDialog();
                wxfree = wxset.Returns;
                authid = "02";
            }
            _auo_param.RetType = "退货";
            // The form is given two labelled fields of 12 and 8 characters. Their values are read
            // from OrgSerialNo and OrgAuthId only after the amount dialog below.
            Km_UnionRetMemoBankForm_new unionform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            unionform.ShowDialog();
            _auo_param.RetType = "";
            if (unionform.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            //读取金额
            Km_UnionMoneyForm smoney = new Km_UnionMoneyForm(this);
            smoney.ShowDialog();
            // The amount comes from is_money as in the void, and an empty value cancels the
            // refund.
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            // Both values go into the request through PadRight, which pads but never truncates. A
            // value longer than 8 or 12 characters therefore lengthens the request and shifts
            // every field after it.
            serialno = unionform.OrgSerialNo;
            authno = unionform.OrgAuthId;
            // SaleMoney is overwritten with the entered refund amount before the request is built.
            _auo_param.SaleMoney = Convert.ToDouble(money);
            // Layout: header, 12-digit amount in cents, then authno padded to 8 and serialno padded
            // to 12, an empty 6-char voucher slot, 3 spaces, wxfree padded to 50, and 132 spaces,
            // for 243 characters in total.
            string str = authid + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "02" + Convert.ToInt32((_auo_param.SaleMoney * 100)).ToString("000000000000") + authno.PadRight(8) + serialno.PadRight(12) + new string(' ', 6) + new string(' ', 3) + wxfree + new string(' ', 50 - wxfree.Length) + new String(' ', 132);
            StringBuilder inputData = new StringBuilder(str); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //卡的授权号(1...6) 如果交易成功以返回卡的授权标识应答码，否则返回消息说明
            //凭证号
            //收单行
            //交易日期 格式MMDDhhmm
            //交易参考号
            //交易应答码
            //20个字节卡号+12保留
            try
            {
                // The log calls authno old_date and serialno old_reference, in the same order they
                // take in the request. It reads auo_param, which is the same object as _auo_param.
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 02,amount = " + Convert.ToInt32((auo_param.SaleMoney * 100)).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo + ",old_date = " + authno + ",old_reference = " + serialno, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "退货失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + lngreturn.ToString() + "]", null);
                    // The card number is read from the same 20 characters at offset 6 as in the
                    // void.
                    _auo_param.CardNo = returnData.ToString().Substring(6, 20);
                    _auo_param.msg = "退货交易完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Return 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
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
            int lngreturn;
            string dir = "c:\\gmc";
            string wxfree = "";
            string authid = "";
            string returnmoney = "";
            _auo_param = auo_param;
            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            //用户选择功能按钮
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f4_select = new Km_UnionPayway(_auo_param);
                f4_select.ShowDialog();
                returnmoney = f4_select.Returns;
            }
            authid = "00";
            // The sale passes "W" to the wallet dialog, while void and refund pass "W1"; in both
            // cases the result becomes wxfree and authid becomes 02.
            if (returnmoney == "微信支付宝(F2)")
            {
                //获取audo码
                Km_UnionPaywayInfo wxset = new Km_UnionPaywayInfo("W");
                wxset.ShowDialog();
                wxfree = wxset.Returns;
                authid = "02";
            }

            //交易信息
            string str = authid + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "00" + Convert.ToInt32((_auo_param.SaleMoney * 100)).ToString("000000000000") + new string(' ', 29) + wxfree + new string(' ', 50 - wxfree.Length) + new String(' ', 132);
            // Sale layout: the header with code 00, a 12-digit amount in cents, 29 spaces, wxfree
            // padded to 50 and 132 spaces. The 29 spaces fill the slots where void and refund put
            // their original-transaction data, so wxfree starts at offset 61 in sale, void and
            // refund alike. SaleMoney is used as the caller set it; no amount dialog is shown
            // here.
            StringBuilder inputData = new StringBuilder(str); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //卡的授权号(1...6) 如果交易成功以返回卡的授权标识应答码，否则返回消息说明
            //凭证号
            //收单行
            //交易日期 格式MMDDhhmm
            //交易参考号
            //交易应答码
            //20个字节卡号
            try
            {
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 00,amount = " + Convert.ToInt32((_auo_param.SaleMoney * 100)).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",Payinfo=" + wxfree + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "消费失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "消费交易完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Sale 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
                return -1;
            }
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            int lngreturn;
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Settlement request: the header with code 06 followed by 223 spaces, no amount or
            // trace.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "06" + new String(' ', 223)); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //36保留域
            try
            {
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 06,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "结算失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "消费交易完成!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Settle 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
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
            int lngreturn;
            string dir = "c:\\gmc";
            _auo_param = auo_param;

            //判断路径是否存在
            if (System.IO.Directory.Exists(dir) == false)
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (System.IO.File.Exists(dir + "\\posinf.dll") == false)
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Sign-in request: the header with code 05 followed by 223 spaces, in the same shape
            // as balance and settlement.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "05" + new String(' ', 223)); //定义参数
            StringBuilder returnData = new StringBuilder(1024);//定义返回数据
            //返回字段内容
            //返回码 2 00:成功 01:冲正 W1：不允许 S3：重打印
            //提示信息 40
            //发卡行
            //36保留域
            try
            {
                Km_Log.WriteLog("UnionPay", "传入参数: trans = 05,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo, null);
                lngreturn = bankall(inputData, returnData);
                if (returnData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + returnData.ToString().Substring(0, 2) + "],描述" + returnData.ToString().Substring(44, 40).ToString() + "!---[" + lngreturn.ToString() + "]", null);
                    _auo_param.msg = "签到失败!" + returnData.ToString().Substring(44, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到成功!---[" + lngreturn.ToString() + "]", null);
                    // The sign-in reply carries no field that is stored; only the message is set.
                    _auo_param.msg = "签到成功!";
                    return 1;
                }
            }
            catch (Exception err)
            {
                string exceptionMessage = "UnionPay_Signin 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", exceptionMessage, null);
                _auo_param.msg = "提示:" + exceptionMessage;
                return -1;
            }
        }
    }
}
