/*
 * Drives a card terminal through the native CardTrans call, implementing balance, sale or
 * installment, void, refund and reprint for Km_UnionPayClass. Every operation builds the same
 * 287-character fixed-width request. It starts with a two-character transaction code and a
 * 12-digit amount in cents, followed by a 6-character receipt number, right-aligned cash and
 * operator numbers of 10 characters each, a 15-character reference, and blank padding. Each method
 * reads the reply at fixed offsets of a 234-character buffer and returns 1 on success or -1 on
 * failure or cancel. Void and refund first ask the operator for the original transaction in a
 * modal dialog.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    //F：是可用的接口，X：是历史的接口，Z：最前面的要是ZL52取前二位为Z会被前面的遍历到，
    /// <summary>
    /// 银联接口
    /// </summary>
    //F:晋城农行*Km_UnionPayf
    public class Km_UnionPayf : Km_UnionPayClass
    {
        /// <summary>
        /// 此银联不支持在收银机上的操作，取消必须是加油机才能调用到
        /// </summary>
        public static string UnionType = "F:晋城农行*Km_UnionPayf";

        #region 私有属性
        /// <summary>
        /// Refers to the parameter object of the latest void or refund; it is the same object the
        /// caller passed, so RetType and msg written through it reach the caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        
        #endregion

        //声明要调用的方法
        [DllImport("sldll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CardTrans(string InStr, System.Text.StringBuilder OutStr);

        #region  入口方法
        
        /// <summary>
        /// 银联余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Balance enquiry sends code "03" with the 12-character amount left blank, since no
            // money moves.
            string inpara;

            inpara = "03" + new string(' ', 12);
            inpara += new string(' ', 6);                            //6位银联卡印刷小票号不处理
            // Left-pads to width 10; a CashNo or OperNo longer than 10 characters makes new string
            // throw before the try block, so the exception reaches the caller instead of a -1.
            inpara += new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo;        //收银流水号
            inpara += new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo;        //10位操作员号
            inpara += new string(' ', 15);                            //原参考号
            inpara += new string(' ', 6);                            //交易代码SDP
            // The date field is sent as eight blanks followed by "H"; the fields after it, up to
            // the total of 287 characters, are all blank.
            inpara += new string(' ', 8) + "H";                            //日期
            inpara += new string(' ', 76);                            //控制位
            inpara += new string(' ', 37);                            //POS保留
            inpara += new string(' ', 104);                            //对话防篡改防重放锁

            // The native side writes its reply into this buffer; every field read back below lies
            // within its 234 characters, the last one (the balance) ending at offset 143.
            StringBuilder outpara = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "f.UnionPay_Balance传入参数：" + inpara);

            try
            {
                //调用交易函数并将返回值赋给transRes 
                long transRes = CardTrans(inpara, outpara);

                // Request and reply are both logged in full before the result code is checked, so
                // a failed call still leaves the raw reply in the log.
                Km_Log.WriteLog("UnionPay", "f.UnionPay_Balance返回参数：" + outpara.ToString());
                //0 为成功返回，否则交易都是失败
                if (transRes != 0)
                {
                    return -1;
                }

                // The 19 characters at offset 64 of the reply overwrite CashNo, so after a
                // successful call CashNo no longer holds the cashier serial number that was sent.
                auo_param.CashNo = outpara.ToString().Substring(64, 19);                //银联商户授权号
                // The balance comes back in cents: "000000012345" at offset 131 becomes 123.45. A
                // non-numeric field makes Convert throw, and the catch returns -1.
                auo_param.SaleMoney = Convert.ToDouble(outpara.ToString().Substring(131, 12))/100;      //卡余额

                return 1;
            }
            catch (System.Exception ex)
            {
                string rea = "UnionPay_Balance 返回查询余额数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", rea);
                return -1;
            }
        }

        /// <summary>
        /// 银联撤消交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string inpara;
            // Amount in cents, rounded to the nearest integer and zero-padded to 12 digits: 12.5
            // gives 1250 and "000000001250".
            int imonery = Convert.ToInt32(auo_param.SaleMoney * 100);     //撤消交易金额
            string smonery = imonery.ToString("000000000000");

            _auo_param = auo_param;
            _auo_param.RetType = "撤消交易";
            // The dialog is told which operation it serves through RetType, which is cleared again
            // as soon as it closes; an empty Returns from the dialog means the operator cancelled.
            Km_UnionRetMemoBankForm km_UnionRet = new Km_UnionRetMemoBankForm(_auo_param);
            km_UnionRet.ShowDialog();
            _auo_param.RetType = "";
            if (km_UnionRet.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // orgSerialNo must be at most 6 characters, or the padding below throws outside the
            // try.
            string orgSerialNo = km_UnionRet.OrgSerialNo;               //原交易流水号

            inpara = "02" + smonery;
            // For a void, the 6-character original number the dialog asks for goes into the
            // receipt-number slot, and the 15-character reference field stays blank.
            inpara += new string(' ', 6 - orgSerialNo.Length) + orgSerialNo;                      //6位银联卡印刷小票号
            inpara += new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo;        //收银流水号
            inpara += new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo;        //10位操作员号
            inpara += new string(' ', 15);                            //原参考号
            inpara += new string(' ', 6);                            //交易代码SDP
            inpara += new string(' ', 8) + "H";                            //日期
            inpara += new string(' ', 76);                            //控制位
            inpara += new string(' ', 37);                            //POS保留
            inpara += new string(' ', 104);                            //对话防篡改防重放锁

            StringBuilder outpara = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "f.UnionPay_Recall传入参数：" + inpara);

            try
            {
                //调用交易函数并将返回值赋给transRes 
                long transRes = CardTrans(inpara, outpara);

                Km_Log.WriteLog("UnionPay", "f.UnionPay_Recall返回参数：" + outpara.ToString());
                //0 为成功返回，否则交易都是失败
                if (transRes != 0)
                {
                    // Any nonzero code from CardTrans is a failure; msg is not set on this path,
                    // so only the log holds the reply.
                    return -1;
                }

                auo_param.CashNo= outpara.ToString().Substring(64, 19);                //银联商户授权号

                return 1;
            }
            catch (System.Exception ex)
            {
                string rea = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                // The exception text is recorded on msg so the caller can show why the void
                // failed.
                _auo_param.msg = rea;
                Km_Log.WriteLog("UnionPay", rea);
                return -1;
            }
        }

        /// <summary>
        /// 银联交易重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string inpara;
            int imonery = Convert.ToInt32(auo_param.SaleMoney * 100);     //交易金额
            string smonery = imonery.ToString("000000000000");

            // Reprint sends code "12" with the amount and fills the 6-character receipt slot with
            // "000000" instead of a receipt number.
            inpara = "12" + smonery + "000000";
            inpara += new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo;        //收银流水号
            inpara += new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo;        //10位操作员号
            inpara += new string(' ', 15);                            //原参考号
            inpara += new string(' ', 6);                            //交易代码SDP
            inpara += new string(' ', 8) + "H";                            //日期
            inpara += new string(' ', 76);                            //控制位
            inpara += new string(' ', 37);                            //POS保留
            inpara += new string(' ', 104);                            //对话防篡改防重放锁

            StringBuilder outpara = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "f.UnionPay_Reprint传入参数：" + inpara);

            try
            {
                //调用交易函数并将返回值赋给transRes 
                long transRes = CardTrans(inpara, outpara);

                Km_Log.WriteLog("UnionPay", "f.UnionPay_Reprint返回参数：" + outpara.ToString());
                //0 为成功返回，否则交易都是失败
                if (transRes != 0)
                {
                    return -1;
                }

                auo_param.CashNo = outpara.ToString().Substring(64, 19);                //银联商户授权号

                return 1;
            }
            catch (System.Exception ex)
            {
                string rea = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                auo_param.msg = rea;
                Km_Log.WriteLog("UnionPay", rea);
                return -1;
            }
        }

        /// <summary>
        /// 银联退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string inpara;
            int imonery = Convert.ToInt32(auo_param.SaleMoney * 100);     //退货交易金额
            string smonery = imonery.ToString("000000000000");

            _auo_param = auo_param;
            // Refund uses the same dialog as the void but, on cancel, returns -1 without setting
            // msg.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm km_UnionRet = new Km_UnionRetMemoBankForm(_auo_param);
            km_UnionRet.ShowDialog();
            _auo_param.RetType = "";
            if (km_UnionRet.Returns == "")
            {
                return -1;
            }

            string orgReferNo = km_UnionRet.OrgReferNo;                 //原参考号
            string orgSerialNo = km_UnionRet.OrgSerialNo;               //原凭证号

            inpara = "09" + smonery;
            // A refund sends both originals: the voucher number right-aligned in the 6-character
            // slot and the reference number right-aligned in the 15-character slot that sales and
            // voids leave blank.
            inpara += new string(' ', 6 - orgSerialNo.Length) + orgSerialNo;                    //6位银联卡印刷小票号
            inpara += new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo;        //收银流水号
            inpara += new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo;        //10位操作员号
            inpara += new string(' ', 15 - orgReferNo.Length) + orgReferNo;                        //原参考号
            inpara += new string(' ', 6);                            //交易代码SDP
            inpara += new string(' ', 8) + "H";                            //日期
            inpara += new string(' ', 76);                            //控制位
            inpara += new string(' ', 37);                            //POS保留
            inpara += new string(' ', 104);                            //对话防篡改防重放锁

            StringBuilder outpara = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "f.UnionPay_Return传入参数：" + inpara);

            try
            {
                //调用交易函数并将返回值赋给transRes 
                long transRes = CardTrans(inpara, outpara);

                Km_Log.WriteLog("UnionPay", "f.UnionPay_Return返回参数：" + outpara.ToString());
                //0 为成功返回，否则交易都是失败
                if (transRes != 0)
                {
                    return -1;
                }

                auo_param.CashNo = outpara.ToString().Substring(64, 19);                //银联商户授权号

                return 1;
            }
            catch (System.Exception ex)
            {
                string rea = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                _auo_param.msg = rea;
                Km_Log.WriteLog("UnionPay", rea);
                return -1;
            }
        }


        /// <summary>
        /// Starts a card sale or installment payment, or a void when SellWay is "B", and returns 1
        /// when the terminal reports success or -1 otherwise.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // SellWay "B" skips the choice dialogs and goes straight to the void flow with the
            // same parameter object.
            if (auo_param.SellWay == "B")
            {
                return UnionPay_Recall(auo_param);
            }

            string inpara;
            int imonery = Convert.ToInt32(auo_param.SaleMoney * 100);     //消费金额
            string smonery = imonery.ToString("000000000000");

            string tradeurl = "";

            // Yes sends code "01" for a sale; No asks once more, and only a second Yes sends "19"
            // for an installment payment, while a second No cancels with msg set.
            var r1 = System.Windows.Forms.MessageBox.Show("选择“是”为消费；选择“否”为分期支付", "选择消费/分期支付", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if (r1 == System.Windows.Forms.DialogResult.Yes) //如果选择消费
            {
                tradeurl = "01";
            }
            else
            {
                var r2 = System.Windows.Forms.MessageBox.Show("确定是否选择分期支付？", "提醒", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (r2 == System.Windows.Forms.DialogResult.Yes)//选择分期
                {
                    tradeurl = "19";
                }
                else
                {
                    auo_param.msg = "取消银联卡消费操作!";
                    return -1;
                }
            }

            inpara = tradeurl + smonery;
            // The 6-character receipt slot stays blank for a new sale or installment payment.
            inpara += new string(' ', 6);                    
            inpara += new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo;        //收银流水号
            inpara += new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo;        //10位操作员号
            inpara += new string(' ', 15);                    //原参考号
            inpara += new string(' ', 6);                            //交易代码SDP
            inpara += new string(' ', 8) + "H";                            //日期
            inpara += new string(' ', 76);                            //控制位
            inpara += new string(' ', 37);                            //POS保留
            inpara += new string(' ', 104);                            //对话防篡改防重放锁

            StringBuilder outpara = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "f.UnionPay_Sale传入参数：" + inpara);

            try
            {
                //调用交易函数并将返回值赋给transRes 
                long transRes = CardTrans(inpara, outpara);

                Km_Log.WriteLog("UnionPay", "f.UnionPay_Sale返回参数：" + outpara.ToString());
                //0 为成功返回，否则交易都是失败
                if (transRes != 0)
                {
                    return -1;
                }

                // As in the other operations, only a zero result reaches this point, and the
                // reply's 19 characters at offset 64 replace CashNo for the caller to read.
                auo_param.CashNo = outpara.ToString().Substring(64, 19);                //银联商户授权号

                return 1;
            }
            catch (System.Exception ex)
            {
                string rea = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                // The exception text goes to msg as well as the log, so the caller can report it.
                auo_param.msg = rea;
                Km_Log.WriteLog("UnionPay", rea);
                return -1;
            }
        }

        #endregion
    }
}
