/*
 * Runs sales, refunds and voids through the native SCPayFix entry of MISCIL.DLL, which takes one
 * fixed-width, space-padded request string and fills a reply buffer. Each public operation first
 * stores its parameter object in _auo_param and checks for the library file and the MobilePay
 * level. It then gathers input through a dialog, builds the request, and reads the two-character
 * status at reply offset 76 and the 512-character message at offset 78. Only the sale path treats
 * status "09" as pending: it polls with SearchOrder and may cancel with CancelOrder, and both read
 * and write the same _auo_param. Results come back as 1 or -1, with the text in msg and the
 * receipt path in PrintFile.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using talmenex.Properties;
using System.Threading;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the sale, return and recall hooks of Km_UnionPayClass, and keeps the parameter
    /// object of the call in progress for the private helpers.
    /// </summary>
    public class Km_UnionPaynsh : Km_UnionPayClass
    {
        #region  MIS支付环境Dll函数申明  SCPayFix.dll
        //POS消费
        [DllImport("MISCIL.DLL", EntryPoint = "SCPayFix", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SCPayFix(
           StringBuilder inStr,
           StringBuilder outStr
        );
        #endregion
        /// <summary>
        /// Text of the form label*class name, where the part after the asterisk equals this class's
        /// name.
        /// </summary>
        public static string UnionType = "NSH:农商行MIS支付" + "*" + "Km_UnionPaynsh";
        /// <summary>
        /// A static initializer, so the path is fixed once from the process's current directory
        /// when the class is first used; a later directory change does not move it.
        /// </summary>
        public static string IniFileStr = System.Environment.CurrentDirectory + "\\" + "kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// Assigned at the start of each public operation and read by SearchOrder and CancelOrder,
        /// so those helpers only work inside a call that has already set it; every failure path
        /// leaves its text in msg.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            #region 检测MISCIL.dll
            // The relative name is checked against the process's current directory, and this exit
            // happens before any window is shown.
            if (!File.Exists("MISCIL.DLL"))
            {
                _auo_param.msg = "目录下未找到动态库文件MISCIL.DLL!";
                return -1;
            }
            #endregion
            // MobilePay is a numeric string and must be at least 2; a null or non-numeric value
            // makes int.Parse throw here, outside the try, so the exception reaches the caller.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            // a holds each native or helper result code, and again tells the polling loop whether
            // to run another round.
            int i, a;
            bool again;
            string b, c, d, e, f, g;
            // Non-modal progress window; every return statement below this point closes it.
            Km_UnionPayMessage p_Msg = new Km_UnionPayMessage("正在进行银联支付...");
            p_Msg.Show();

            // The text this dialog returns fills the 32-character field of the request, and an
            // empty result means the operator backed out.
            Km_UnionPaywayInfo b_Pwd = new Km_UnionPaywayInfo("W");
            b_Pwd.ShowDialog();
            f = b_Pwd.Returns;
            if (f == "")
            {
                p_Msg.Close();
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            //MISPay    100 商户站点流水号   订单号
            //STAGSSO   100 平台交易订单号   系统分配
            //TXNAMT    12  交易金额	 金额
            //MERID     8   预授权管理机构 收款机构 柜台注册的MERID	  {固定}
            //TERID     8   操作员	产品系统传入的OPERNO
            //BACKURL   512 交易成功异步接受消息URL	  产品系统

            //STACODE   2   返回编码	  
            //MSG       512 交易信息	  描述信息描述
            //FORMCODE  1   三方系统报文	  原样返回
            //RESPONSE  32  银行返回信息	  描述信息描述
            //ISSBID    4.8 银行代码	   原样返回

            b = _auo_param.CashNo + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);   //订单号零售交易时传入客户流水号
            // b, built just above, is CashNo, a yyyyMMddHHmmss timestamp and the last six
            // characters of "000000"+FlowNo; FlowNo "123" gives "000000123" and then "000123", and
            // a longer FlowNo keeps only its last six. c is the amount text left-aligned in 12
            // characters; a longer text makes the padding count negative and the string
            // constructor throw before the try.
            c = _auo_param.SaleMoney.ToString() + new string(' ', 12 - _auo_param.SaleMoney.ToString().Length);
            // CashNo and OperNo (next line) are each padded to 8 characters, and a value over 8
            // throws for the same reason.
            d = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);  //收款机构号补足8位
            e = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            //传入参数
            StringBuilder inStr = new StringBuilder(
                 b + new string(' ', 64 - b.Length) +  //商户站点流水号   订单号
                 new string(' ', 64) +
                 "PURC" + new string(' ', 4) + new string(' ', 5) +
                 c +
                 f + new string(' ', 32 - f.Length) +
                 e + d + new string(' ', 512) + "CNY" +
                 new string(' ', 7168) +
                 new string(' ', 64)
            );

            //传出参数
            StringBuilder outStr = new StringBuilder(4096);
            // The request above is 7948 characters: order number at 0-63, a blank original order
            // at 64-127, "PURC" padded to 8 at 128-135, five blanks, amount at 141-152, dialog
            // value at 153-184, operator at 185-192, CashNo at 193-200, 512 blanks, "CNY" at
            // 713-715, then 7232 blanks. The offsets only hold because each field is padded to its
            // exact width.
            try
            {
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Sale传入参数：" + inStr.ToString());
                // outStr is marshalled as an ANSI buffer with 4096 characters of capacity; a
                // non-zero return means the call itself failed, and the reply is then not parsed.
                a = SCPayFix(inStr, outStr);
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Sale传出参数：" + outStr.ToString());
                if (a == 0)
                {
                    // A reply shorter than 78 characters makes Substring throw, and the catch
                    // below turns that into a message.
                    if (outStr.ToString().Substring(76, 2) == "00")   //返回编码 00成功 09处理中
                    {
                        p_Msg.Close();
                        Km_Log.WriteLog("UnionPay", "消费成功");
                        // PrintFile is set even when the file is missing; the miss is only logged,
                        // so the caller may get a path that does not exist.
                        string _configFile = _auo_param.AppDir + "\\SCprint.txt";
                        if (!File.Exists(_configFile))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + _configFile + "不存在!");
                        }
                        _auo_param.PrintFile = _configFile;
                        _auo_param.msg = "消费成功";
                        return 1;
                    }
                    else if (outStr.ToString().Substring(76, 2) == "09")
                    {
                        // Each round resets again to false, so the loop ends unless the operator
                        // asks for another round at the prompt below.
                        do
                        {
                            again = false;
                            // i advances only on a pending reply, so it reaches 11 after ten of
                            // them, which is 10 × 3000 ms = 30 s of waiting.
                            for (i = 1; i < 11; )//时间间隔3秒，次数为10次
                            {
                                System.Threading.Thread.Sleep(3000);//线程挂起3s
                                // b, the order number of the sale, is sent as the original order;
                                // the string form of i only labels the log lines.
                                a = SearchOrder(i.ToString(), b);    //第i次查询
                                if (a == 1)
                                {
                                    p_Msg.Close();
                                    string _configFile = _auo_param.AppDir + "\\SCprint.txt";
                                    if (!File.Exists(_configFile))
                                    {
                                        Km_Log.WriteLog("UnionPay", "打印文件" + _configFile + "不存在!");
                                    }
                                    _auo_param.PrintFile = _configFile;
                                    _auo_param.msg = "消费成功";
                                    return 1;
                                }
                                else if (a == 0)
                                {
                                    i++; //交易处理中
                                }
                                else
                                {
                                    // SearchOrder has already put its failure text into msg, so
                                    // nothing is set here.
                                    p_Msg.Close();
                                    return -1;    //-1 查询失败
                                }
                                // Reached only after the tenth pending reply of the current round.
                                if (i == 11)  //询问是否继续
                                {
                                    Km_UnionPayInfo F_Prompt = new Km_UnionPayInfo("");
                                    F_Prompt.ShowDialog();
                                    // 确定 starts a new round of ten queries with i back at 1; any
                                    // other answer leads to the cancel question.
                                    if (F_Prompt.Returns == "确定") //重新查询
                                    {
                                        again = true;
                                    }
                                    else
                                    {
                                        Km_UnionPayInfo F_Prom = new Km_UnionPayInfo("消费超时30S，是否取消本笔交易?");
                                        F_Prom.ShowDialog();
                                        if (F_Prom.Returns == "确定")
                                        {
                                            // Cancels the same order number b; either result ends
                                            // the sale with -1 and keeps the msg that CancelOrder
                                            // set.
                                            a = CancelOrder(b);
                                            if (a == 1)
                                            {
                                                // A successful cancel returns -1 with msg "取消订单成功"
                                                // from CancelOrder and PrintFile left unchanged.
                                                p_Msg.Close();
                                                return -1;
                                            }
                                            else
                                            {
                                                p_Msg.Close();
                                                return -1;
                                            }
                                        }
                                    }
                                }
                            }

                        } while (again);
                        // Reached when the operator declines both another round and the cancel, so
                        // the for loop has ended with i at 11 and again false.
                        p_Msg.Close();
                        _auo_param.msg = "消费失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "消费失败:交易订单返回异常！");
                        return -1;
                    }
                    else
                    {
                        p_Msg.Close();
                        // Any status other than 00 or 09 lands here; a reply shorter than 590
                        // characters throws inside Substring(78, 512) and goes to the catch
                        // instead.
                        _auo_param.msg = "消费失败！返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512);
                        Km_Log.WriteLog("UnionPay", "消费失败！返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512));
                        return -1;
                    }
                }
                else
                {
                    // Non-zero native return; outStr is logged above but not read.
                    p_Msg.Close();
                    _auo_param.msg = "消费失败！函数返回值：" + a;
                    Km_Log.WriteLog("UnionPay", "消费失败！函数返回值：" + a);
                    return -1;
                }
            }
            catch (Exception e2)
            {
                // Catches exceptions from the native call, from Substring on a short reply, and
                // from padding inside the helpers; the text goes to msg with the prefix 提示:.
                p_Msg.Close();
                string a2 = "UnionPay_Sale 返回数据：" + "异常:" + e2.Message.ToString();
                Km_Log.WriteLog(a2, "");
                _auo_param.msg = "提示:" + a2;
                return -1;
            }
        }
        /// <summary>
        /// Sends one INQYPURC query for Orgorderno and maps its status to 1 for 00, 0 for 09, and
        /// -1 for any other code, a non-zero return or an exception, setting msg on each -1 path.
        /// Each query gets a fresh order number with a new timestamp, while the sale's number goes
        /// in the 64-character slot at offset 64.
        /// </summary>
        private int SearchOrder(string i, string Orgorderno)
        {
            int a;
            string b, c, d, e;
            //MISPay    100 商户站点流水号   订单号
            //STAGSSO   100 平台交易订单号   系统分配
            //TXNAMT    12  交易金额	 金额
            //MERID     8   预授权管理机构 收款机构 柜台注册的MERID	  {固定}
            //TERID     8   操作员	产品系统传入的OPERNO
            //BACKURL   512 交易成功异步接受消息URL	  产品系统

            //STACODE   2   返回编码	  
            //MSG       512 交易信息	  描述信息描述
            //FORMCODE  1   三方系统报文	  原样返回
            //RESPONSE  32  银行返回信息	  描述信息描述
            //ISSBID    4.8 银行代码	   原样返回

            b = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);   //订单号零售交易时传入客户流水号
            // Same widths and limits as the sale request, so the query carries the same amount,
            // operator and CashNo.
            c = _auo_param.SaleMoney.ToString() + new string(' ', 12 - _auo_param.SaleMoney.ToString().Length);
            d = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);  //收款机构号补足8位
            e = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            //传入参数
            StringBuilder inStr = new StringBuilder(
                 b + new string(' ', 64 - b.Length) +  //商户站点流水号   订单号
                 Orgorderno + new string(' ', 64 - Orgorderno.Length) +  //原交易订单号
                 "INQYPURC" + new string(' ', 5) + //查询消费交易
                 c + //交易金额
                 new string(' ', 32) +
                 e + d + new string(' ', 512) +   //操作员 收款机构
                 "CNY" + new string(' ', 7168) +//交易币种
                 new string(' ', 64)
            );

            //传出参数
            StringBuilder outStr = new StringBuilder(4096);
            // "INQYPURC" is 8 characters plus five blanks, the same 13 as "PURC" with its padding,
            // so the amount still starts at offset 141. An Orgorderno over 64 characters throws
            // above this try, and when called from UnionPay_Sale that exception ends in the sale's
            // catch.
            try
            {
                Km_Log.WriteLog("UnionPay", "nsh.第" + i + "次查询传入参数：" + inStr.ToString());
                a = SCPayFix(inStr, outStr);
                Km_Log.WriteLog("UnionPay", "nsh.第" + i + "次查询传出参数：" + outStr.ToString());
                if (a == 0)
                {
                    if (outStr.ToString().Substring(76, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "第" + i + "次查询消费交易成功");
                        return 1;
                    }
                    else if (outStr.ToString().Substring(76, 2) == "09")
                    {
                        // Still pending, so no msg is set and the caller counts the query as one
                        // attempt.
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "消费失败！查询返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512);
                        Km_Log.WriteLog("UnionPay", "消费失败！查询返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512));
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "消费失败！查询函数返回值：" + a;
                    Km_Log.WriteLog("UnionPay", "消费失败！查询函数返回值：" + a);
                    return -1;
                }
            }
            catch (Exception e2)
            {
                string a2 = "SearchOrder 返回数据：" + "异常:" + e2.Message.ToString();
                Km_Log.WriteLog(a2, "");
                _auo_param.msg = "提示:" + a2;
                return -1;
            }
        }
        /// <summary>
        /// Sends a CANC request naming Orgorderno in the original-order slot, laid out like the
        /// query. It returns 1 and sets msg to 取消订单成功 only for status 00, and -1 with msg set for
        /// any other code, a non-zero return or an exception. It has no pending case, so 09 counts
        /// as failure here.
        /// </summary>
        private int CancelOrder(string Orgorderno)
        {
            int a;
            string b, c, d, e;
            b = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);   //订单号零售交易时传入客户流水号
            c = _auo_param.SaleMoney.ToString() + new string(' ', 12 - _auo_param.SaleMoney.ToString().Length);
            d = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);  //收款机构号补足8位
            e = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            //传入参数
            StringBuilder inStr = new StringBuilder(
                 b + new string(' ', 64 - b.Length) +  //商户站点流水号   订单号
                 Orgorderno + new string(' ', 64 - Orgorderno.Length) +  //原交易订单号
                 "CANC" + new string(' ', 4) + new string(' ', 5) + //取消订单
                 c + //交易金额
                 new string(' ', 32) +
                 e + d + new string(' ', 512) +   //操作员 收款机构
                 "CNY" + new string(' ', 7168) +//交易币种
                 new string(' ', 64)
            );
            //传出参数
            StringBuilder outStr = new StringBuilder(4096);
            try
            {
                Km_Log.WriteLog("UnionPay", "nsh.取消订单传入参数：" + inStr.ToString());
                a = SCPayFix(inStr, outStr);
                Km_Log.WriteLog("UnionPay", "nsh.取消订单传出参数：" + outStr.ToString());
                if (a == 0) 
                {
                    // Substring(78, 512) in the failure branch needs a reply of at least 590
                    // characters, or the catch takes over.
                    if (outStr.ToString().Substring(76, 2) == "00")   //返回编码 00成功 09处理中
                    {
                        _auo_param.msg = "取消订单成功";
                        Km_Log.WriteLog("UnionPay", "取消订单消费交易成功");
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "消费失败！取消订单返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512);
                        Km_Log.WriteLog("UnionPay", "消费失败！取消订单返回信息：" + a + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512));
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "消费失败！取消订单函数返回值：" + a;
                    Km_Log.WriteLog("UnionPay", "消费失败！取消订单函数返回值：" + a);
                    return -1;
                }
            }
            catch (Exception e2)
            {
                string a2 = "CancelOrder 返回数据：" + "异常:" + e2.Message.ToString();
                Km_Log.WriteLog(a2, "");
                _auo_param.msg = "提示:" + a2;
                return -1;
            }



        }
        /// <summary>
        /// Refund flow: the operator enters the original order number in
        /// Km_UnionRetMemoBankForm_new, and it is sent in the original-order slot with code REFD
        /// and the amount from SaleMoney. There is no polling.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            #region 检测MISCIL.dll
            if (!File.Exists("MISCIL.DLL"))
            {
                _auo_param.msg = "目录下未找到动态库文件MISCIL.DLL!";
                return -1;
            }
            #endregion
            // Same MobilePay rule as the sale, and a non-numeric value throws to the caller here
            // as well.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            int i;
            string b, c, d, e, f;
            Km_UnionPayMessage b_Msg = new Km_UnionPayMessage("正在进行银联退货...");
            b_Msg.Show();
            //退货
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new b_Ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易订单号_23/");
            b_Ret.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was dismissed, and the progress window is closed
            // before leaving.
            if (b_Ret.Returns == "")
            {
                b_Msg.Close();
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }

            //REFD - 退款    INQYREFD - 退款查询
            //DSPO 券实际核销或分期交易

            //MISPay    100 商户站点流水号   订单号
            //STAGSSO   100 平台交易订单号   系统分配
            //MERID     8   预授权管理机构 收款机构 柜台注册的MERID    {固定}
            //TERID     8   操作员   产品系统传入的OPERNO
            //TXNAMT    12  交易金额   金额
            //BACKURL   512 交易成功异步接受消息URL    产品系统
            //CURCODE   3   交易币种   {固定}'CNY'
            //ORGMISPAY 100 被撤销交易流水  被撤销交易流水

            //ORGSTAG    100 被撤销订单流水
            //STACODE    2   返回编码   
            //MSG        512 交易信息   描述信息描述
            //FORMCODE   1   三方系统报文   原样返回
            //RESPONSE   32  银行返回信息   描述信息描述
            //ISSBID     4、8 银行代码    原样返回
            //TXNCURR    3   交易币种   实际返回时值
            //EXRATE     12  汇率   小数点前一位数字，小数点后两位数字。例如如果实际汇率为129793 则返回值为 1.2

            f = b_Ret.OrgSerialNo + new string(' ', 64 - b_Ret.OrgSerialNo.Length);
            // f, just above, pads the entered original order number to 64, and a longer entry
            // throws outside the try. b is a fresh order number built as in the sale.
            b = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);   //订单号零售交易时传入客户流水号      
            c = _auo_param.SaleMoney.ToString() + new string(' ', 12 - _auo_param.SaleMoney.ToString().Length);
            d = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);  //收款机构号补足8位
            e = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            //传入参数
            StringBuilder inStr = new StringBuilder(
                 b + new string(' ', 64 - b.Length) +  //商户站点流水号   订单号
                 f +  //被撤销交易流水
                 "REFD" + new string(' ', 4) + new string(' ', 5) +//退货
                 c +  //交易金额
                 new string(' ', 32) +
                 e + d + new string(' ', 512) + "CNY" + //操作员 收款机构 交易币种
                 new string(' ', 7168) +
                 new string(' ', 64)
            );

            //传出参数
            StringBuilder outStr = new StringBuilder(4096);
            try
            {
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Return传入参数：" + inStr.ToString());
                i = SCPayFix(inStr, outStr);
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Return传出参数：" + outStr.ToString());

                if (i == 0)
                {
                    // Only 00 counts as success; a 09 reply is reported as a failure like any
                    // other code.
                    if (outStr.ToString().Substring(76, 2) == "00")
                    {
                        b_Msg.Close();
                        Km_Log.WriteLog("UnionPay", "退货成功");
                        string _configFile = _auo_param.AppDir + "\\SCprint.txt";
                        if (!File.Exists(_configFile))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + _configFile + "不存在!");
                        }
                        _auo_param.PrintFile = _configFile;
                        _auo_param.msg = "退货成功";
                        return 1;
                    }
                    else
                    {
                        b_Msg.Close();
                        _auo_param.msg = "退货失败！返回信息：" + i + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512);
                        Km_Log.WriteLog("UnionPay", "退货失败！返回信息：" + i + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512));
                        return -1;
                    }
                }
                else
                {
                    // Non-zero native return; the reply is not parsed.
                    b_Msg.Close();
                    _auo_param.msg = "退货失败！函数返回值：" + i;
                    Km_Log.WriteLog("UnionPay", "退货失败！函数返回值：" + i);
                    return -1;
                }
            }
            catch (Exception e2)
            {
                // Also catches a reply too short for Substring(76, 2) or Substring(78, 512).
                b_Msg.Close();
                string a = "UnionPay_Return 返回数据：" + "异常:" + e2.Message.ToString();
                Km_Log.WriteLog(a, "");
                _auo_param.msg = "提示:" + a;
                return -1;
            }
        }
        /// <summary>
        /// Void flow: the same as the refund but with code VOID and RetType 撤消交易. No progress
        /// window is shown, so no path here has one to close.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            #region 检测MISCIL.dll
            if (!File.Exists("MISCIL.DLL"))
            {
                _auo_param.msg = "目录下未找到动态库文件MISCIL.DLL!";
                return -1;
            }
            #endregion
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            //撤销
            _auo_param.RetType = "撤消交易";
            int i;
            string b, c, d, e, f;
            // The dialog receives _auo_param while RetType holds 撤消交易; RetType is cleared right
            // after it closes.
            Km_UnionRetMemoBankForm_new b_Ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易订单号_23/");
            b_Ret.ShowDialog();
            _auo_param.RetType = "";
            if (b_Ret.Returns == "")
            {
                _auo_param.msg = "取消银联撤销交易操作";
                return -1;
            }
            // Pads the entered original order number to 64 for offsets 64-127; a longer entry
            // throws before the try.
            f = b_Ret.OrgSerialNo + new string(' ', 64 - b_Ret.OrgSerialNo.Length); ;
            b = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);   //订单号零售交易时传入客户流水号
            c = _auo_param.SaleMoney.ToString() + new string(' ', 12 - _auo_param.SaleMoney.ToString().Length);
            d = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);  //收款机构号补足8位
            e = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            //传入参数
            StringBuilder inStr = new StringBuilder(
                 b + new string(' ', 64 - b.Length) +  //商户站点流水号   订单号
                 f +  //被撤销交易流水
                 "VOID" + new string(' ', 4) + new string(' ', 5) +//撤销
                 c +  //交易金额
                 new string(' ', 32) +
                 e + d + new string(' ', 512) + "CNY" + //操作员 收款机构 交易币种
                 new string(' ', 7168) +
                 new string(' ', 64)
            );

            //传出参数
            StringBuilder outStr = new StringBuilder(4096);
            try
            {
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Recall传入参数：" + inStr.ToString());
                i = SCPayFix(inStr, outStr);
                Km_Log.WriteLog("UnionPay", "nsh.UnionPay_Recall传出参数：" + outStr.ToString());
                if (i == 0)
                {
                    // Only 00 succeeds; on success PrintFile is set as for a sale even if the file
                    // is missing.
                    if (outStr.ToString().Substring(76, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销成功");
                        string _configFile = _auo_param.AppDir + "\\SCprint.txt";
                        if (!File.Exists(_configFile))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + _configFile + "不存在!");
                        }
                        _auo_param.PrintFile = _configFile;
                        _auo_param.msg = "撤销成功";
                        return 1;
                    }
                    else
                    {
                        // A reply under 590 characters throws in Substring here and is reported by
                        // the catch instead.
                        _auo_param.msg = "撤销失败！返回信息：" + i + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512);
                        Km_Log.WriteLog("UnionPay", "撤销失败！返回信息：" + i + ";错误代码：" + outStr.ToString().Substring(76, 2) + ";错误描述:" + outStr.ToString().Substring(78, 512));
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "撤销失败！函数返回值：" + i;
                    Km_Log.WriteLog("UnionPay", "撤销失败！函数返回值：" + i);
                    return -1;
                }
            }
            catch (Exception e2)
            {
                // Catches exceptions from the native call and from parsing the reply, and puts the
                // text in msg with the prefix 提示:.
                string a = "UnionPay_Recall 返回数据：" + "异常:" + e2.Message.ToString();
                Km_Log.WriteLog(a, "");
                _auo_param.msg = "提示:" + a;
                return -1;
            }
        }
    }
}
