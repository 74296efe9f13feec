/*
 * Drives card transactions through the native sldll.dll by building one fixed-width text request
 * per operation and parsing fixed offsets of the text reply. Each method right-aligns the cashier
 * and operator numbers in 10-character fields and encodes the amount as 12 digits of cents. It
 * calls CardTrans with a reply buffer of capacity 234, logs both request and reply, and on success
 * copies the card number from reply offset 64. Recall and return first ask Km_UnionRetMemoBankForm
 * for the original transaction's references. Sale asks by message box whether to pay outright or
 * by instalments, and it hands parameters with SellWay "B" to recall.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayl : Km_UnionPayClass
    {
        public static string UnionType = "L:忻州农行*Km_UnionPayl";
        /// <summary>
        /// The request goes in as an ANSI string, and the native side writes its reply into a
        /// buffer sized by the StringBuilder's capacity. Every caller here allocates 234
        /// characters.
        /// </summary>
        [DllImport("sldll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static private extern int CardTrans(string InStr, StringBuilder OutStr);
        /// <summary>
        /// Only recall and return store the parameter here, for the shared reference dialog and for
        /// the exception message.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 银联通方法（传入 余额查询到重打印）
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //cashier为10位收银机号
            //operid为10位操作员号
            string buf = "03" + //交易类型区域（2位,03=查余）
                        new string(' ', 12) +//有卡必填消费金额或者查余0，刷卡后回填
                        new string(' ', 6) +//有卡不填，查余数量限制（默认为0即为不限制。）
                        new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo +//POS终端编号(S11；一笔交易请不要变更该值。)
                        new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo +//钱箱号
                        new string(' ', 15) + //交易参考号,退货填原交易返回的主机流水R看cet返回
                        new string(' ', 6) + //人工授权号 退货填原交易返回的授权号
                        new string(' ', 8) +//操作人员 惯例为8位操作员号
                        "H" +//操作类型码 惯例为'H'
                        new string(' ', 76) + //授权号+空格+主管密码+系统批次号
                        new string(' ', 37) + //金额+空格+分体机型号
                        new string(' ', 104);//EXT1048 特殊交易金额+空格+重打印标识+EXT1029卡号


            StringBuilder OutputData = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "l.UnionPay_Balance传入参数：" + buf, null);
            try
            {
                long retCode = CardTrans(buf, OutputData);
                Km_Log.WriteLog("UnionPay", "l.UnionPay_Balance返回参数：" + OutputData.ToString(), null);
                // A nonzero return yields -1 without setting msg, so the reason is only in the
                // logged reply.
                if (retCode != 0)
                {
                    return -1;
                }
                else
                {
                    //查询余额返回数据处理
                    auo_param.CardNo = OutputData.ToString().Substring(64, 19);                //卡号
                    // Reply characters 64–82 hold the card number and 131–142 the amount in cents:
                    // "000000012345" becomes 123.45 in SaleMoney. A reply too short for these
                    // offsets makes Substring throw, which the catch turns into -1.
                    auo_param.SaleMoney = Convert.ToDouble(OutputData.ToString().Substring(131, 12)) / 100; //余额
                    return 1;
                }

            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Balance 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            int iMoney;
            string buf;
            string mTraceNo;
            // The amount comes from SaleMoney rather than a dialog: 12.34 → 1234 → "000000001234".
            iMoney = Convert.ToInt32(auo_param.SaleMoney * 100);
            string scash = iMoney.ToString("000000000000");
            _auo_param = auo_param;
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm bancloserForm = new Km_UnionRetMemoBankForm(_auo_param);
            bancloserForm.ShowDialog();
            _auo_param.RetType = "";
            if (bancloserForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The original serial number fills the 6-character trace field, right-aligned. A value
            // longer than 6 throws before the try block.
            mTraceNo = bancloserForm.OrgSerialNo;

            buf = "02" + //交易类型区域（2位,02=撤销）
            scash +//金额
            new string(' ', 6 - mTraceNo.Length) + mTraceNo +
            new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo +
            new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo +
            new string(' ', 15) + //交易参考号,退货填原交易返回的主机流水R看cet返回
            new string(' ', 6) + //人工授权号 退货填原交易返回的授权号
            new string(' ', 8) +//操作人员 惯例为8位操作员号
            "H" +//操作类型码 惯例为'H'
            new string(' ', 76) + //授权号+空格+主管密码+系统批次号
            new string(' ', 37) + //金额+空格+分体机型号
            new string(' ', 104);//EXT1048 特殊交易金额+空格+重打印标识+EXT1029卡号

            StringBuilder OutputData = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "l.UnionPay_Recall传入参数：" + buf, null);
            try
            {
                long retCode = CardTrans(buf, OutputData);
                Km_Log.WriteLog("UnionPay", "l.UnionPay_Recall返回参数：" + OutputData.ToString(), null);
                if (retCode != 0)
                {
                    // As in the balance query, failure returns -1 without a message.
                    return -1;
                }
                else
                {
                    //返回数据处理
                    auo_param.CardNo = OutputData.ToString().Substring(64, 19);                //卡号
                    return 1;
                }

            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                _auo_param.msg = strLog;
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            int iMoney;
            string buf;
            iMoney = Convert.ToInt32(auo_param.SaleMoney * 100);
            string scash = iMoney.ToString("000000000000");

            // Reprint shows no dialog and sends six zeros in the trace field.
            buf = "12" + //交易类型区域（2位,12=重打印）
                scash +//金额
                "000000" +
                new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo +
                new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo +
                new string(' ', 15) + //交易参考号,退货填原交易返回的主机流水R看cet返回
                new string(' ', 6) + //人工授权号 退货填原交易返回的授权号
                new string(' ', 8) +//操作人员 惯例为8位操作员号
                "H" +//操作类型码 惯例为'H'
                new string(' ', 76) + //授权号+空格+主管密码+系统批次号
                new string(' ', 37) + //金额+空格+分体机型号
                new string(' ', 104);//EXT1048 特殊交易金额+空格+重打印标识+EXT1029卡号

            StringBuilder OutputData = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "l.UnionPay_Reprint传入参数：" + buf, null);
            try
            {
                long retCode = CardTrans(buf, OutputData);
                Km_Log.WriteLog("UnionPay", "l.UnionPay_Reprint返回参数：" + OutputData.ToString(), null);
                if (retCode != 0)
                {
                    return -1;
                }
                else
                {
                    //返回数据处理
                    auo_param.CardNo = OutputData.ToString().Substring(64, 19);                //卡号
                    return 1;
                }

            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                // Catch blocks in recall, reprint, return and sale also put the exception text
                // into msg. The balance query only logs it.
                auo_param.msg = strLog;
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int iMoney;
            string buf;
            string sAuthNo;
            string sOrgReferNo;
            iMoney = Convert.ToInt32(auo_param.SaleMoney * 100);
            string scash = iMoney.ToString("000000000000");
            _auo_param = auo_param;
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm bancloserForm = new Km_UnionRetMemoBankForm(_auo_param);
            bancloserForm.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the dialog returns -1 without setting msg.
            if (bancloserForm.Returns == "")
            {
                return -1;
            }

            // OrgSerialNo goes into the 15-character reference field and OrgAuthId into the
            // 6-character field that recall uses for the trace number. Both are right-aligned.
            sOrgReferNo = bancloserForm.OrgSerialNo;
            sAuthNo = bancloserForm.OrgAuthId;

            buf = "09" + //交易类型区域（2位,09=退货）
                scash +//金额
                new string(' ', 6 - sAuthNo.Length) + sAuthNo +
                new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo +
                new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo +
                new string(' ', 15 - sOrgReferNo.Length) + sOrgReferNo + //交易参考号
                new string(' ', 6) + //人工授权号 退货填原交易返回的授权号
                new string(' ', 8) +//操作人员 惯例为8位操作员号
                "H" +//操作类型码 惯例为'H'
                new string(' ', 76) + //授权号+空格+主管密码+系统批次号
                new string(' ', 37) + //金额+空格+分体机型号
                new string(' ', 104);//EXT1048 特殊交易金额+空格+重打印标识+EXT1029卡号

            StringBuilder OutputData = new StringBuilder(234);
            Km_Log.WriteLog("UnionPay", "l.UnionPay_Return传入参数：" + buf, null);
            try
            {
                long retCode = CardTrans(buf, OutputData);
                Km_Log.WriteLog("UnionPay", "l.UnionPay_Return返回参数：" + OutputData.ToString(), null);
                if (retCode != 0)
                {
                    // A nonzero return code from CardTrans ends the return with -1, as in the
                    // other operations.
                    return -1;
                }
                else
                {
                    //返回数据处理
                    auo_param.CardNo = OutputData.ToString().Substring(64, 19);                //卡号
                    return 1;
                }

            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                _auo_param.msg = strLog;
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // A parameter with SellWay "B" goes to recall instead, including recall's reference
            // dialog.
            if (auo_param.SellWay == "B")
            {
                return UnionPay_Recall(auo_param);
            }
            int iMoney;
            string buf;
            string sale_money;
            string sstr;
            iMoney = Convert.ToInt32(auo_param.SaleMoney * 100);
            sale_money = iMoney.ToString("000000000000");

            // Two prompts: Yes sends type "01". No asks for confirmation, where Yes sends
            // instalment type "19" and No cancels with -1.
            if (System.Windows.Forms.MessageBox.Show("选择“是”为消费；选择“否”为分期支付", "选择消费/分期支付", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
            {
                sstr = "01";//消费
            }
            else if (System.Windows.Forms.MessageBox.Show("确定是否选择分期支付？", "提醒", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
            {
                sstr = "19";//分期支付
            }
            else
            {
                auo_param.msg = "取消银联卡消费操作!";
                return -1;
            }

            buf = sstr + //交易类型区域（2位,01=消费，19=分期）
                sale_money +//金额
                new string(' ', 6) + //查余数量限制
                new string(' ', 10 - auo_param.CashNo.Length) + auo_param.CashNo +//POS终端号
                new string(' ', 10 - auo_param.OperNo.Length) + auo_param.OperNo +//钱箱号
                new string(' ', 15) + //交易参考号,退货填原交易返回的主机流水R看cet返回
                new string(' ', 6) + //人工授权号 退货填原交易返回的授权号
                new string(' ', 8) +//操作人员 惯例为8位操作员号
                "H" +//操作类型码 惯例为'H'
                new string(' ', 76) + //授权号+空格+主管密码+系统批次号
                new string(' ', 37) + //金额+空格+分体机型号
                new string(' ', 104);//EXT1048 特殊交易金额+空格+重打印标识+EXT1029卡号

            StringBuilder OutputData = new StringBuilder(234);

            Km_Log.WriteLog("UnionPay", "l.UnionPay_Sale传入参数：" + buf, null);
            try
            {
                // On success only the card number is copied back. No receipt path is set by this
                // class.
                long retCode = CardTrans(buf, OutputData);
                Km_Log.WriteLog("UnionPay", "l.UnionPay_Sale返回参数：" + OutputData.ToString(), null);
                if (retCode != 0)
                {
                    return -1;
                }
                else
                {
                    //返回数据处理
                    auo_param.CardNo = OutputData.ToString().Substring(64, 19);                //卡号
                    return 1;
                }

            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                auo_param.msg = strLog;
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        #endregion

    }
}
