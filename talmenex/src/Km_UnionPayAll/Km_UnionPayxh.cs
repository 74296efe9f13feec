/*
 * Drives sale and reversal of scan-code payments through the native misDLL.dll entry point
 * BankMis_Call, and reports the outcome back into the shared Km_UnionPayParm object. Each public
 * operation checks that the library file exists and that MobilePay is "2", collects a code from a
 * Km_UnionPaywayInfo dialog, then makes one native call and reads the two-character orderStatus it
 * fills. "02" means success, "00" or "01" means pending, and anything else means failure. A
 * pending order is polled with transType 3 every 5 seconds for up to 12 attempts. Callers get 1 or
 * -1 and read msg and PrintFile from the parameter object, which WritePrintFile's receipt file
 * feeds.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 信合支付
    /// </summary>
    public class Km_UnionPayxh : Km_UnionPayClass
    {
        public static string UnionType = "XH:信合网关支付移动MIS_V1.0.3*Km_UnionPayxh";

        /// <summary>
        /// Holds the parameter object of the call in progress; both UnionPay_Sale and
        /// UnionPay_Return reassign it first, and all error text and the receipt path are written
        /// back through it for the caller to read.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 输入参数： 
        /// transType - 交易类型，1位数字
        /// authcode - 授权码
        /// operatorNo-操作员号
        /// transAmount - 交易金额
        /// szOrderID - 交易订单号
        /// 输出参数：
        /// orderStatus –订单状态
        /// Message –信息
        /// 交易类型 – transType = 1 
        /// 银联二维码消费
        /// MIS_CALLBACKCONSUMEQRC
        /// 交易类型 - transType = 2
        /// 银联二维码撤销
        /// MIS_CALLBACKREVERSALQRC
        /// 交易类型 - transType = 3
        /// 查询当日银联二维码交易
        /// MIS_CALLBACKQUERYQRC
        /// 订单状态：00-下单中,01-交易待支付,02-支付成功
        /// </summary>
        [DllImport(@"misDLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankMis_Call(int transType, StringBuilder authcode, StringBuilder operatorNo, StringBuilder transAmount, StringBuilder szOrderID, StringBuilder orderStatus, StringBuilder message);

        /// <summary>
        /// Returns 1 on a confirmed payment and -1 otherwise, with the reason in msg; a pending
        /// result blocks the calling thread for up to about 60 seconds while polling.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // Only the working directory is checked, so the call fails here with -1 before any
            // dialog is shown if the library is not beside the current directory.
            if (!File.Exists(Environment.CurrentDirectory + "\\misDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件misDLL.dll!";
                return -1;
            }
            // Any value other than the exact string "2" rejects the operation without touching the
            // native library.
            if (_auo_param.MobilePay != "2")
            {
                _auo_param.msg = "请联系商务授权移动支付2!";
                return -1;
            }
            // The order ID built next is CashNo + OperNo + a 14-digit yyyyMMddHHmmss timestamp +
            // FlowNo padded to six digits; e.g. FlowNo "42" gives "00000042", whose last six
            // characters are "000042", and a FlowNo longer than six digits keeps only its last
            // six.
            string scan;
            //外部订单号
            StringBuilder szOrderID = new StringBuilder(_auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6));
            //订单状态
            StringBuilder orderStatus = new StringBuilder(2);
            //返回信息
            StringBuilder outmsg = new StringBuilder(100);

            // An empty Returns string is treated as cancellation, so the native call is only
            // reached with a non-empty scanned code.
            Km_UnionPaywayInfo form = new Km_UnionPaywayInfo("W");
            form.ShowDialog();
            scan = form.Returns;
            if (scan == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            try
            {
                Km_Log.WriteLog("UnionPay", "XH.UnionPay_Sale 传入参数：授权码:" + scan.ToString() + ";外部订单号:" + szOrderID.ToString() + ";金额：" + _auo_param.SaleMoney.ToString());
                // The integer result of BankMis_Call is not read; the outcome is taken solely from
                // the text the library writes into orderStatus, with outmsg as the description.
                BankMis_Call(1, new StringBuilder(scan), new StringBuilder(_auo_param.OperNo), new StringBuilder(_auo_param.SaleMoney.ToString()), szOrderID, orderStatus, outmsg);

                Km_Log.WriteLog("UnionPay", "XH.UnionPay_Sale 传出参数：订单状态=" + orderStatus.ToString() + ",返回信息=" + outmsg.ToString());

                #region 交易成功
                if (orderStatus.ToString() == "02") //交易成功，退出
                {
                    Km_Log.WriteLog("消费成功!", "");
                    //保存小票
                    string PrintFile = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    // Same six-digit padding as the order ID, so the receipt's flow number matches
                    // the tail of the order ID.
                    string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // A receipt write failure is only logged; the sale still returns 1, and
                    // PrintFile is set only if the file actually exists afterwards.
                    try
                    {
                        WritePrintFile(PrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", szOrderID.ToString());
                    }
                    catch (Exception ex)
                    {
                        Km_Log.WriteLog("UnionPay", "XH.UnionPay_Sale 保存小票异常:" + ex.Message);
                    }
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }
                #endregion

                #region 交易中(未知)
                else if (orderStatus.ToString() == "00" || orderStatus.ToString() == "01") //交易未知，循环查询60s
                {
                    // Twelve iterations at 5000 ms each give the 60-second limit; the query reuses
                    // the same szOrderID so it looks up the order just submitted.
                    for (int i = 1; i < 13; i++)
                    {
                        //间隔5000ms
                        System.Threading.Thread.Sleep(5000);

                        Km_Log.WriteLog("UnionPay", "第" + i.ToString() + "次查询 传入参数:原始订单号:" + szOrderID);
                        // The query passes an empty authcode buffer, and orderStatus and outmsg
                        // are reused, so each poll overwrites the previous status before it is
                        // tested below.
                        BankMis_Call(3, new StringBuilder(24), new StringBuilder(_auo_param.OperNo), new StringBuilder(_auo_param.SaleMoney.ToString()), szOrderID, orderStatus, outmsg);

                        Km_Log.WriteLog("UnionPay", "第" + i.ToString() + "次查询  传出参数：订单状态=" + orderStatus.ToString() + ",返回信息=" + outmsg.ToString());

                        #region 交易成功
                        if (orderStatus.ToString() == "02")//交易成功
                        {
                            Km_Log.WriteLog("第" + i.ToString() + "次查询消费成功!", "");
                            //保存小票
                            string PrintFile = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                            string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            try
                            {
                                WritePrintFile(PrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", szOrderID.ToString());
                            }
                            catch (Exception ex)
                            {
                                Km_Log.WriteLog("UnionPay", "XH.UnionPay_Sale 保存小票异常:" + ex.Message);
                            }
                            if (File.Exists(PrintFile))
                            {
                                _auo_param.PrintFile = PrintFile;
                            }
                            return 1;
                        }
                        #endregion

                        #region 交易失败
                        else if (orderStatus.ToString() != "00" && orderStatus.ToString() != "01")//交易失败
                        {
                            _auo_param.msg = "第" + i.ToString() + "次查询 消费失败：" + orderStatus.ToString() + "; 错误描述："+outmsg.ToString();
                            Km_Log.WriteLog("第" + i.ToString() + "次查询 消费失败：" + orderStatus.ToString() + "; 错误描述："+outmsg.ToString(), "");
                            return -1;
                        }
                        #endregion
                    }

                    //12次超过60s查询
                    _auo_param.msg = "消费失败：消费超时60s,请重新交易！";
                    Km_Log.WriteLog("消费失败：消费超时60s,请重新交易！", "");
                    return -1;
                }
                #endregion

                #region 交易失败
                else
                {
                    _auo_param.msg = "消费失败：" + orderStatus.ToString() + ";错误描述："+outmsg.ToString();
                    Km_Log.WriteLog("消费失败：" + orderStatus.ToString() + ";错误描述：" + outmsg.ToString(), "");
                    return -1;
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception from logging, string building or the native call itself lands here
                // and yields -1 with the exception text in msg.
                string Ret_String = "UnionPay_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Ret_String);
                _auo_param.msg = "提示:" + Ret_String;
                return -1;
            }
        }

        /// <summary>
        /// Mirrors UnionPay_Sale but uses transType 2, and the dialog input is the original order
        /// ID rather than an authorisation code.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\misDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件misDLL.dll!";
                return -1;
            }
            if (_auo_param.MobilePay != "2")
            {
                _auo_param.msg = "请联系商务授权移动支付2!";
                return -1;
            }

            //订单状态
            StringBuilder orderStatus = new StringBuilder(2);
            //返回信息
            StringBuilder outmsg = new StringBuilder(100);

            // The value entered here is passed as szOrderID in both the reversal and the follow-up
            // queries, so it must be the order ID generated by the earlier sale.
            Km_UnionPaywayInfo form = new Km_UnionPaywayInfo("M");
            form.ShowDialog();
            string scan = form.Returns;
            if (scan == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            try
            {
                Km_Log.WriteLog("UnionPay", "XH.UnionPay_Return 传入参数：原始订单号:" + scan + ";金额：" + _auo_param.SaleMoney.ToString());
                BankMis_Call(2, new StringBuilder(24), new StringBuilder(_auo_param.OperNo), new StringBuilder(_auo_param.SaleMoney.ToString()), new StringBuilder(scan), orderStatus, outmsg);

                Km_Log.WriteLog("UnionPay", "XH.UnionPay_Return 传出参数：订单状态=" + orderStatus.ToString() + ",返回信息=" + outmsg.ToString());

                #region 交易成功
                if (orderStatus.ToString() == "02") //交易成功，退出
                {
                    Km_Log.WriteLog("退货成功!", "");
                    //保存小票
                    string PrintFile = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // This write is not wrapped in its own try, so an exception from it reaches
                    // the outer catch and the method returns -1 after the library reported "02";
                    // the empty order_id leaves the order line off the receipt.
                    WritePrintFile(PrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "");
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }
                #endregion

                #region 交易中(未知)
                else if (orderStatus.ToString() == "00" || orderStatus.ToString() == "01") //交易未知，循环查询60s
                {
                    for (int i = 1; i < 13; i++)
                    {
                        //间隔5000ms
                        System.Threading.Thread.Sleep(5000);

                        Km_Log.WriteLog("UnionPay", "第" + i.ToString() + "次查询 传入参数:原始订单号:" + scan);
                        // Polls by the entered original order ID with the same 5-second,
                        // 12-attempt schedule as the sale path.
                        BankMis_Call(3, new StringBuilder(""), new StringBuilder(_auo_param.OperNo), new StringBuilder(_auo_param.SaleMoney.ToString()), new StringBuilder(scan), orderStatus, outmsg);

                        Km_Log.WriteLog("UnionPay", "第" + i.ToString() + "次查询  传出参数：订单状态=" + orderStatus.ToString() + ",返回信息=" + outmsg.ToString());

                        #region 交易成功
                        // A success found by polling returns 1 without writing a receipt, so
                        // PrintFile keeps whatever value it already had.
                        if (orderStatus.ToString() == "02")//交易成功
                        {
                            Km_Log.WriteLog("第" + i.ToString() + "次查询退货成功!", "");
                            return 1;
                        }
                        #endregion

                        #region 交易失败
                        else if (orderStatus.ToString() != "00" && orderStatus.ToString() != "01")//交易失败
                        {
                            _auo_param.msg = "第" + i.ToString() + "次查询 退货失败：" + orderStatus.ToString() + ";错误描述："+outmsg.ToString();
                            Km_Log.WriteLog("第" + i.ToString() + "次查询 退货失败：" + orderStatus.ToString() + ";错误描述：" + outmsg.ToString(), "");
                            return -1;
                        }
                        #endregion
                    }

                    //12次超过60s查询
                    _auo_param.msg = "退货失败：退货超时60s,请重新交易！";
                    Km_Log.WriteLog("退货失败：退货超时60s,请重新交易！", "");
                    return -1;
                }
                #endregion

                #region 交易失败
                else
                {
                    _auo_param.msg = "退货失败：" + orderStatus.ToString() + ";错误描述："+outmsg.ToString();
                    Km_Log.WriteLog("退货失败：" + orderStatus.ToString() + ";错误描述：" + outmsg.ToString(), "");
                    return -1;
                }
                #endregion

            }
            catch (Exception ex)
            {
                string Ret_String = "UnionPay_Return 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Ret_String);
                _auo_param.msg = "提示:" + Ret_String;
                return -1;
            }
        }

        //交易成功打印小票
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string order_id)
        {
            // Builds a fixed-layout receipt with CRLF line endings; the order-ID line is added
            // only when order_id is non-empty, which is how reversal receipts drop it.
            StringBuilder PrintContent = new StringBuilder();
            PrintContent.Append("           POS签购单           \r\n");
            PrintContent.Append("-------------------------------\r\n");
            PrintContent.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            PrintContent.Append("日期时间: " + datetime + "\r\n");
            PrintContent.Append("金额: RMB " + money + "\r\n");
            PrintContent.Append("交易类型: " + trade_type + "\r\n");
            if (order_id != "")
            {
                PrintContent.Append("外部订单号：" + order_id + "\r\n");
            }
            PrintContent.Append("-------------------------------\r\n");
            PrintContent.Append("            仅供参考             \r\n");
            //写入打印文本
            byte[] bytes = Encoding.Default.GetBytes(PrintContent.ToString());
            // FileMode.Create overwrites any existing file, so each successful transaction
            // replaces the previous receipt at the same path.
            FileStream tx = new FileStream(path, FileMode.Create, FileAccess.Write);
            tx.Write(bytes, 0, bytes.Length);
            tx.Close();
        }

    }
}
