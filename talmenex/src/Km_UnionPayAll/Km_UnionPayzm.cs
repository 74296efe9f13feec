/*
 * Drives a card terminal through the PosTradeS export of XGD_DLL.dll for six operations: balance
 * query, sale, refund, void, reprint and settlement. Each override first stores its parameter
 * object in _auo_param and returns -1 at once if XGD_DLL.dll is not in the current directory. It
 * then gathers any extra input through modal dialogs and builds one pipe-separated request of
 * eleven fields, whose first field selects the operation (1 sale, 2 void, 3 refund, 4 balance, 7
 * reprint, 9 settlement). The reply comes back in a 300-character buffer and is logged together
 * with the request. A call succeeds only when the value UnionPay_Xsubs extracts from the reply at
 * position 2 with '|' equals "00". Results go back through the parameter object (msg, PrintFile
 * and, for a sale, CardNo), and the methods return 1 on success and -1 on failure, cancellation or
 * any exception caught inside the try.
 */
using System;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 乱七八糟支付业务集成类
    /// </summary>
    public class Km_UnionPayzm : Km_UnionPayClass
    {
        /// <summary>
        /// Holds a code before the colon, a description, and this class's name after the asterisk;
        /// nothing in this class reads it.
        /// </summary>
        public static string UnionType = "ZM:郑州银行mis接口*Km_UnionPayzm";  //银联厂家类型标志

        #region 当前参数

        /// <summary>
        /// Each public method overwrites this with its argument before doing anything else, and
        /// every message and result is written through it; after a call it still refers to the last
        /// caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        #endregion

        #region 自定义方法
        // -------------------------------------
        //     调用郑州银行动态库XGD_DLL.dll，需加载命名空间using System.Runtime.InteropServices;
        //     动态库typedef long (FAR PASCAL *ACSERIALIZEPOSTRADES)(char far *din,int nin,char far *dout,int nout);
        //     动态链接库函数名称: PosTradeS
        //     函数形式(Int )Int PosTradeS(string lpMisSendData,int nMisSendLen,StringBuilder lpMisRevData); 
        //                返回：错误码 
        //     lpMisSendData :消息主体-MIS，不包括消息长度
        //     nMisSendLen :消息主体-MIS 长度 
        //     lpMisRevData: 返回系统之消息主体 -MIS，不包括消息长度

        /// <summary>
        /// 调用郑州银行动态库函数
        /// </summary>
        /// <param name="lpMisSendData">输入的字符集</param>
        /// <param name="nMisSendLen">待发送数据区长度</param>
        /// <param name="lpMisRevData">返回的字符集</param>
        /// <param name="nMisRevDataSize">返回数据区长度</param>
        /// <returns></returns>
        [DllImport("XGD_DLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long PosTradeS(StringBuilder lpMisSendData, int nMisSendLen,
            StringBuilder lpMisRevData, int nMisRevDataSize);


        //-------------------------------------
        #endregion

        #region 接口函数

        /// <summary>
        /// 【查余】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //当前参数
            _auo_param = auo_param;

            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                // The library is looked up in the process's current working directory, not
                // necessarily the executable's folder, so a different startup directory makes the
                // call fail here before any dialog appears.
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            // Balance query: uses no amount and no original-transaction fields, so no dialog is
            // shown and PrintFile is not set.
            try
            {
                //mis协议内容
                //查余
                string dateTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");
                // Produces code 4, four empty fields, the 14-digit timestamp, CashNo, OperNo and
                // three empty fields, eleven in all. Its Length is passed as nMisSendLen; with
                // CharSet.Ansi marshalling that char count equals the bytes sent only while every
                // field holds single-byte characters.
                string Authentication = "4|||||" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "|||";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Balance传入参数：" + lpMisSendData.ToString() + ";返回参数：" + lpMisRevData.ToString(), null);

                //查询成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    // The verbatim literal contains a line break, so the bracketed status code
                    // appears on its own line in msg.
                    _auo_param.msg = "查余失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    // The status is extracted from the reply a second time here, for the log line,
                    // rather than reused from the message above.
                    Km_Log.WriteLog("UnionPay", "查余失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                // Success sets only msg; a balance query leaves PrintFile and CardNo untouched.
                _auo_param.msg = "查余成功!";

                return 1;
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try ends here with -1, for example a
                // DllNotFoundException or EntryPointNotFoundException when PosTradeS cannot be
                // bound, or a failure while logging.
                string notes = "UnionPay_Balance " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        /// <summary>
        /// 【撤销】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //当前参数
            _auo_param = auo_param;

            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            // Void: asks for the original transaction in Km_UnionRetMemoBankForm_new, then sends
            // code 2 with the current amount plus the original serial, reference and authorisation
            // values. UnionPay_Return also ends up here when the operator picks the void option
            // there.
            try
            {
                //mis协议内容
                //消费撤销
                DateTime s = DateTime.Now;
                string dateTimeStr = s.ToString("yyyyMMddHHmmss");                                                         //日期时间（yyyyMMddHHmmss）
                // Converts the amount to cents: a SaleMoney of 12.5 becomes 1250 and is sent as
                // 000000001250. The format pads any non-negative int to exactly 12 digits, and
                // Convert.ToInt32 rounds rather than truncates any fraction that remains.
                int dMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                string amt = dMoney.ToString("000000000000");                                                              //交易金额   
                string Authentication = "";                                                                                //报文
                // RetType is set only while the dialog is open and is cleared right after it
                // closes. The parameter object therefore leaves with an empty RetType whether the
                // user confirms or cancels.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/原交易日期_4/原交易参考号_12");
                form.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns is treated as the user cancelling, and nothing is sent to the
                // terminal.
                if (form.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                string orgSerialNo = form.OrgSerialNo;                                                                 //原交易流水号
                string orgReferNo = form.OrgReferNo;                                                                   //原交易参考号
                string orgAuthId = form.OrgAuthId;                                                                     //原交易授权码               
                // Field order follows the layout noted in UnionPay_Reprint: code, amount, the
                // three original values, timestamp, CashNo as terminal, OperNo as operator, then
                // three empty fields.
                Authentication = "2|" + amt + "|" + orgSerialNo + "|" + orgReferNo + "|" + orgAuthId + "|" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "|||";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Recall传入参数：" + lpMisSendData.ToString() + ";返回参数：" + lpMisRevData.ToString(), null);

                //成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    _auo_param.msg = "撤销失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    Km_Log.WriteLog("UnionPay", "撤销失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                // This success message stays in msg even if the print file turns out to be
                // missing.
                _auo_param.msg = "撤销成功!";
                //打印文件名
                string fileStr = Environment.CurrentDirectory + @"\print.txt";
                // A missing print.txt is only logged. PrintFile still gets the path and the method
                // still returns 1, so whoever prints must check that the file exists.
                if (!File.Exists(fileStr))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + fileStr + "不存在!", null);
                }
                _auo_param.PrintFile = fileStr;


                return 1;
            }
            catch (Exception ex)
            {
                string notes = "UnionPay_Recall " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        /// <summary>
        /// 【重打印上笔操作票据】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            //当前参数
            _auo_param = auo_param;
            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            // Reprint: same dialog and same field layout as a void, but with code 7. The request
            // therefore also carries the current SaleMoney alongside the original transaction
            // values the user enters.
            try
            {
                //mis接口内容
                //重打印上笔  
                //7|消费金额|原交易流水号|原交易参考号|原交易授权码|写入交易日期时间|终端号|操作员工号|||
                DateTime s = DateTime.Now;
                // Each call takes a fresh timestamp, so repeated reprints send different requests.
                string dateTimeStr = s.ToString("yyyyMMddHHmmss");                                                         //日期时间（yyyyMMddHHmmss）
                int dMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                string amt = dMoney.ToString("000000000000");                                                              //交易金额   
                string Authentication = "";                                                                                //报文
                _auo_param.RetType = "重打印";
                Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/原交易日期_4/原交易参考号_12");
                form.ShowDialog();
                _auo_param.RetType = "";
                // Cancelling the dialog returns before the terminal is called, and PrintFile is
                // left as it was.
                if (form.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联重打印操作";
                    return -1;
                }
                string orgSerialNo = form.OrgSerialNo;                                                                 //原交易流水号
                string orgReferNo = form.OrgReferNo;                                                                   //原交易参考号
                string orgAuthId = form.OrgAuthId;                                                                     //原交易授权码         
                Authentication = "7|" + amt + "|" + orgSerialNo + "|" + orgReferNo + "|" + orgAuthId + "|" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "|||";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Reprint传入参数：" + lpMisSendData.ToString() + ";返回参数："
                    + lpMisRevData.ToString(), null);

                //成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    _auo_param.msg = "重打印失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    Km_Log.WriteLog("UnionPay", "重打印失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                _auo_param.msg = "重打印成功!";

                //打印文件名
                string fileStr = Environment.CurrentDirectory + @"\print.txt";
                // The same print.txt path is used by every printing operation, so a reprint points
                // at whatever file is there at that moment.
                if (!File.Exists(fileStr))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + fileStr + "不存在!", null);
                }
                _auo_param.PrintFile = fileStr;
                return 1;
            }
            catch (Exception ex)
            {
                string notes = "UnionPay_Reprint " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        /// <summary>
        /// 【退货】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund: the operator first chooses between a refund and a void, and a void choice
            // hands the whole call to UnionPay_Recall. Otherwise the payment method is mapped to a
            // flag, the original transaction is requested, and code 3 is sent.
            string transType = "";
            string transType2 = "";
            //当前参数
            _auo_param = auo_param;

            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            try
            {
                //选择交易类型（消费/撤消）
                Km_UnionRetTypeSelect selForm = new Km_UnionRetTypeSelect();
                // Km_UnionRetTypeSelect must be closed with a choice; an empty Returns aborts the
                // call before any other dialog appears.
                selForm.ShowDialog();
                Km_Log.WriteLog("UnionPay", "交易选择：" + selForm.Returns, null);
                if (selForm.Returns == "")
                {
                    _auo_param.msg = "取消交易选择";
                    return -1;
                }
                // Delegating passes the same parameter object, so UnionPay_Recall repeats the
                // library check and shows its own original-transaction dialog. Its result and msg
                // become this call's result.
                if (selForm.Returns == "撤消交易")
                {
                    return UnionPay_Recall(_auo_param);
                }
                // MobilePay must hold an integer. A value of 2 or more opens the payment-method
                // dialog, while a null or non-numeric value makes int.Parse throw into the catch,
                // returning -1.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway pay = new Km_UnionPayway(_auo_param);
                    pay.ShowDialog();
                    transType = pay.Returns;
                }
                // Maps the chosen method to the flag for the tenth field: WeChat gives 1, Alipay
                // gives 2, and anything else gives 0. That includes the case where no dialog was
                // shown and transType is still empty.
                if (transType == "微信(F2)")
                {
                    transType2 = "1";
                }
                else if (transType == "支付宝(F3)")
                {
                    transType2 = "2";
                }
                else
                {
                    transType2 = "0";
                }

                //mis接口内容
                //消费退货  
                string dateTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");    //日期时间（yyyyMMddHHmmss）

                //mis协议内容
                int dMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                string amt = dMoney.ToString("000000000000");                                                              //交易金额   
                string Authentication = "";                                                                                //报文
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/原交易日期_4/原交易参考号_12");
                form.ShowDialog();
                _auo_param.RetType = "";
                if (form.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货操作";
                    return -1;
                }
                string orgSerialNo = form.OrgSerialNo;                                                                 //原交易流水号
                string orgReferNo = form.OrgReferNo;                                                                   //原交易参考号
                string orgAuthId = form.OrgAuthId;                                                                     //原交易授权码
                // Unlike the sale, the method flag sits in the tenth field and the ninth stays
                // empty. A WeChat refund, for example, ends with |CashNo|OperNo||1|.
                Authentication = "3|" + amt + "|" + orgSerialNo + "|" + orgReferNo + "|" + orgAuthId + "|" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "||" + transType2 + "|";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Return传入参数：" + lpMisSendData.ToString() + ";返回参数："
                    + lpMisRevData.ToString(), null);

                //成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    _auo_param.msg = "退货失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    Km_Log.WriteLog("UnionPay", "退货失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                // The refund reports success from the status code alone and, unlike a sale, reads
                // no card number from the reply.
                _auo_param.msg = "退货成功!";
                //打印文件名
                string fileStr = Environment.CurrentDirectory + @"\print.txt";
                if (!File.Exists(fileStr))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + fileStr + "不存在!", null);
                }
                _auo_param.PrintFile = fileStr;


                return 1;
            }
            catch (Exception ex)
            {
                string notes = "UnionPay_Return " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        /// <summary>
        /// 【消费】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale: optionally picks a payment method and, for WeChat or Alipay, a code from the
            // info dialog. It then sends code 1 with only the amount, timestamp, terminal,
            // operator and that code.
            string Authentication = "";
            string transType = "";
            string payType = "";
            //当前参数
            _auo_param = auo_param;

            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            try
            {
                // The same MobilePay parsing rule as the refund applies: a non-numeric value ends
                // in the catch before any dialog is shown.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway pay = new Km_UnionPayway(_auo_param);
                    pay.ShowDialog();
                    payType = pay.Returns;
                }
                // Only a WeChat or Alipay choice (the dialog's labels for ZM, which the return
                // reads too) opens the code-entry dialog. Its result goes into the payment field of
                // the sale message. Cancelling that dialog aborts the sale before the terminal is
                // called; every other choice sends an empty field.
                if (payType == "微信(F2)" || payType == "支付宝(F3)")
                {
                    // The W1 argument is handed to Km_UnionPaywayInfo unchanged; its Returns
                    // becomes the ninth request field as entered.
                    Km_UnionPaywayInfo payInfo = new Km_UnionPaywayInfo("W1");
                    payInfo.ShowDialog();
                    transType = payInfo.Returns;
                    if (transType == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                }

                //mis协议内容
                //消费
                DateTime s = DateTime.Now;
                string dateTimeStr = s.ToString("yyyyMMddHHmmss");                                                         //日期时间（yyyyMMddHHmmss）
                // Amount encoding matches the other operations; 0.01 becomes 1 and is sent as
                // 000000000001.
                int dMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                string amt = dMoney.ToString("000000000000");                                                              //交易金额   
                // For a card sale transType is empty, so the ninth field is blank. For example,
                // 12.5 produces 1|000000001250||||, then the timestamp, then |CashNo|OperNo|||.
                Authentication = "1|" + amt + "||||" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "|" + transType + "||";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Sale传入参数：" + lpMisSendData.ToString() + ";返回参数："
                    + lpMisRevData.ToString(), null);

                //成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    _auo_param.msg = "消费失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    Km_Log.WriteLog("UnionPay", "消费失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                _auo_param.msg = "消费成功!";
                // Reads the card number from position 6 of the same reply with the helper that
                // reads the status, and only after the status check has passed.
                _auo_param.CardNo = UnionPay_Xsubs(lpMisRevData.ToString(), '|', 6);
                //打印文件名
                string fileStr = Environment.CurrentDirectory + @"\print.txt";
                if (!File.Exists(fileStr))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + fileStr + "不存在!", null);
                }
                // PrintFile is written after CardNo, so a caller seeing a path from a sale can
                // also rely on CardNo having been refreshed.
                _auo_param.PrintFile = fileStr;


                return 1;
            }
            catch (Exception ex)
            {
                string notes = "UnionPay_Sale " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        /// <summary>
        /// 【结算】
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            //当前参数
            _auo_param = auo_param;

            //判断目录下是否有动态库文件
            if (!File.Exists(Environment.CurrentDirectory + @"\XGD_DLL.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件XGD_DLL.dll!";
                return -1;
            }

            // Settlement: uses code 9 with the same empty-amount layout as the balance query, but
            // on success it also points PrintFile at print.txt.
            try
            {

                //mis协议内容
                //结算 
                string dateTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");
                // Has no amount and no original values, so the request carries only the code,
                // timestamp, CashNo and OperNo among eleven fields.
                string Authentication = "9|||||" + dateTimeStr + "|" + _auo_param.CashNo + "|" + _auo_param.OperNo + "|||";

                //输入的字符集
                StringBuilder lpMisSendData = new StringBuilder(Authentication);

                //返回的字符集
                StringBuilder lpMisRevData = new StringBuilder(300);

                //调用函数
                PosTradeS(lpMisSendData, Authentication.Length, lpMisRevData, 300);

                //写log
                Km_Log.WriteLog("UnionPay", "zm.UnionPay_Settle传入参数：" + lpMisSendData.ToString() + ";返回参数："
                    + lpMisRevData.ToString(), null);

                //成功
                if (UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) != "00")
                {
                    _auo_param.msg = "结算失败!" + @"
" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]";

                    Km_Log.WriteLog("UnionPay", "结算失败!" + "---" + "[" + UnionPay_Xsubs(lpMisRevData.ToString(), '|', 2) + "]", null);

                    return -1;
                }

                // The reply's other fields are not read; only the status decides the outcome.
                _auo_param.msg = "结算成功!";

                //打印文件名
                string fileStr = Environment.CurrentDirectory + @"\print.txt";
                if (!File.Exists(fileStr))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + fileStr + "不存在!", null);
                }
                _auo_param.PrintFile = fileStr;

                return 1;
            }
            catch (Exception ex)
            {
                string notes = "UnionPay_Settle " + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", notes, null);
                _auo_param.msg = "提示:" + notes;
                return -1;
            }
        }

        #endregion
    }

}
