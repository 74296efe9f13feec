/*
 * Drives a card terminal through the native Abmcs call, which takes a pipe-delimited ANSI request
 * and writes its reply into a 500-character StringBuilder. Each override builds the request from a
 * one-character transaction code, an optional 12-digit amount in cents and an id left-padded with
 * '0' to 8 characters, logs the request and the reply, then reads the reply through the inherited
 * UnionPay_Xsubs with '|' as separator. Item 1 equal to "00" means success; otherwise item 9 is
 * appended to msg and -1 is returned. Sale, Recall, Return and Settle also set PrintFile, and
 * Recall and Return first collect the original serial number through a modal form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayd: Km_UnionPayClass
    {
        /// <summary>
        /// Descriptor text for this implementation; the part after the asterisk equals this class's
        /// name.
        /// </summary>
        public static string UnionType = "D:北京创识*Km_UnionPayd";
        /// <summary>
        /// Parameter object of the current call, assigned on entry by every override and used to
        /// return msg and PrintFile.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// The request is marshaled as an ANSI string, and the DLL writes into a buffer sized by
        /// the StringBuilder's capacity. The result is stored in ret but never used to decide
        /// success.
        /// </summary>
        [DllImport("ChaseInterface.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long Abmcs(string request, StringBuilder response);
        /// <summary>
        /// 查询余额
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);

            // For CashNo "12" this builds "7||00000012||||\0": field 0 is the code, field 1
            // (amount) is empty, and field 2 is CashNo left-padded with '0'. The trailing
            // separators keep the empty fields in place. A CashNo longer than 8 or a null one
            // throws here, before the try.
            SendBuf = "7" + "|" + "|" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" + "|" + "|" + "|" + "\0";
                                                                       //(未填充字段仍然需要竖线标记占位置,\0表示结束,长度自动计算)

            try
            {
                Km_Log.WriteLog("d.uf_balance传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_balance返回参数：=" + ReceiveBuf.ToString(), "", null);


                // UnionPay_Xsubs is called on the reply string again each time an item is needed,
                // once for the code and once more for the failure text.
                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查余额失败"+ UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        /// <summary>
        /// 消费自动打印小票
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            // Convert.ToInt32 rounds the cent value to the nearest integer; an amount outside the
            // int range throws before the try.
            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // For SaleMoney 12.34 and OperNo "5" this gives "0|000000001234|00000005||||". Sale
            // identifies by OperNo rather than CashNo and has no explicit "\0"; ANSI string
            // marshaling appends a terminator itself.
            SendBuf = "0" + "|" + Int_Money.ToString("000000000000") + "|" + new string('0', 8 - _auo_param.OperNo.Length) + _auo_param.OperNo + "|" + "|" + "|" + "|";//金额以分为单位
                                                                                                                                                                             //(未填充字段仍然需要竖线标记占位置,长度自动计算)
            try
            {
                Km_Log.WriteLog("d.uf_sale传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_sale返回参数：=" + ReceiveBuf.ToString(), "", null);

                // On success, control falls out of the try so that PrintFile is set after it.
                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "消费成功";
                }
                else
                {
                    _auo_param.msg = "消费失败"+ UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
            // Reached only on success. The path comes from the process's current directory and is
            // set without checking that the file exists, unlike the AppDir path used by
            // UnionPay_Settle.
            _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
            return 1;
        }

        /// <summary>
        /// 撤消
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string v_fluno;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            _auo_param.RetType = "撤消交易";
            // CardType "D" and RetType are set before the form is shown, and RetType is cleared
            // right after it closes.
            _auo_param.CardType = "D";
            Km_UnionRetMemoBankForm new_ret = new Km_UnionRetMemoBankForm(_auo_param);
            new_ret.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form counts as cancellation and ends with -1 before any
            // request is sent.
            if (new_ret.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            v_fluno = new_ret.OrgSerialNo;
            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The serial is right-padded with '0' to 12 characters, so "123456" becomes
            // "123456000000" in field 4, after an empty field 3. A serial longer than 12
            // characters, a null serial or an OperNo longer than 8 throws here, outside the try.
            SendBuf = "5" + "|" + Int_Money.ToString("000000000000") + "|" + new string('0', 8 - _auo_param.OperNo.Length) + _auo_param.OperNo + "|" + "|" + v_fluno + new string('0', 12 - v_fluno.Length) + "|" + "|" + "\0";//金额以分为单位
                                                                                                                                                                                                                   //(未填充字段仍然需要竖线标记占位置,\0表示结束,长度自动计算)
            try
            {
                Km_Log.WriteLog("d.uf_recall传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_recall返回参数：=" + ReceiveBuf.ToString(), "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "撤消成功";
                }
                else
                {
                    _auo_param.msg = "撤消失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
            _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
            return 1;
        }

        /// <summary>
        /// 退货：
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string v_fluno;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            _auo_param.RetType = "退货交易";
            _auo_param.CardType = "D";
            Km_UnionRetMemoBankForm new_ret = new Km_UnionRetMemoBankForm(_auo_param);
            new_ret.ShowDialog();
            _auo_param.RetType = "";
            // Same cancellation rule as UnionPay_Recall: an empty Returns ends the call with -1
            // and no request is sent.
            if (new_ret.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }


            v_fluno = new_ret.OrgSerialNo;

            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Same layout and padding as the recall request, differing only in the leading code.
            SendBuf = "4" + "|" + Int_Money.ToString("000000000000") + "|" + new string('0', 8 - _auo_param.OperNo.Length) + _auo_param.OperNo + "|" + "|" + v_fluno + new string('0', 12 - v_fluno.Length) + "|" + "|" + "\0";//金额以分为单位
                                                                                                                                                                                                                   //(未填充字段仍然需要竖线标记占位置,\0表示结束,长度自动计算)
            try
            {
                Km_Log.WriteLog("d.uf_return传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_return返回参数：=" + ReceiveBuf.ToString(), "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                }
                else
                {
                    _auo_param.msg = "退货交易失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
            _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";
            return 1;
        }

        /// <summary>
        /// 结算
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            // Settlement sends no amount and identifies by OperNo, like the card transactions.
            SendBuf = "9" + "|" + "|" + new string('0', 8 - _auo_param.OperNo.Length) + _auo_param.OperNo + "|" + "|" + "|" + "|" + "\0";
            try
            {
                Km_Log.WriteLog("d.uf_settle传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_settle返回参数：=" + ReceiveBuf.ToString(), "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "结算成功";
                    // Settlement's receipt path is under AppDir and is set only inside the success
                    // branch.
                    _auo_param.PrintFile = _auo_param.AppDir + "\\print.txt";
                }
                else
                {
                    _auo_param.msg = "结算失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 签到
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            // Same empty-amount layout as balance inquiry, with CashNo in field 2; no receipt file
            // is set on success.
            SendBuf = "L" + "|" + "|" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" + "|" + "|" + "|" + "\0";
            try
            {
                Km_Log.WriteLog("d.uf_signin传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                // ReceiveBuf is concatenated directly; string concatenation calls its ToString, so
                // the log line matches the other methods.
                Km_Log.WriteLog("d.uf_signin返回参数：=" + ReceiveBuf, "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "签到成功";
                }
                else
                {
                    _auo_param.msg = "签到失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Siginin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
            return 1;
        }

        /// <summary>
        /// 手动配置
        /// </summary>
        public override int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            // Only the leading code differs from the sign-in request.
            SendBuf = "Y" + "|" + "|" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" + "|" + "|" + "|" + "\0";
            try
            {
                Km_Log.WriteLog("d.uf_config传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_config返回参数：=" + ReceiveBuf, "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "参数设置成功";
                }
                else
                {
                    _auo_param.msg = "参数设置失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Config 返回配置数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
            return 1;
        }

        //***控制器用: 重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            // Same layout as sign-in; UnionPay_Reprint_Anyone differs from this method only in the
            // code it sends and its failure message.
            SendBuf = "D" + "|" + "|" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" + "|" + "|" + "|" + "\0";
            try
            {
                Km_Log.WriteLog("d.uf_reprint传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_reprint返回参数：=" + ReceiveBuf, "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "重打印成功";
                }
                else
                {
                    _auo_param.msg = "重打印失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
            return 1;
        }

        //***收银用：任意交易统一重打印
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string SendBuf;
            StringBuilder ReceiveBuf = new StringBuilder(500);
            SendBuf = "8" + "|" + "|" + new string('0', 8 - _auo_param.CashNo.Length) + _auo_param.CashNo + "|" + "|" + "|" + "|" + "\0";
            try
            {
                Km_Log.WriteLog("d.uf_reprint传入参数：=" + SendBuf, "", null);
                long ret = Abmcs(SendBuf, ReceiveBuf);
                Km_Log.WriteLog("d.uf_reprint返回参数：=" + ReceiveBuf, "", null);

                if (UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "重打印成功";
                }
                else
                {
                    // FlowNo is not set anywhere in this class, so the message shows whatever the
                    // caller placed in it.
                    _auo_param.msg = "重打印系统参考号为:" + _auo_param.FlowNo + "重打印失败" + UnionPay_Xsubs(ReceiveBuf.ToString(), '|', 9);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
            return 1;
        }
    }
}
