/*
 * Drives a payment terminal through the native BankTrans entry point of MisPos.dll. Each public
 * override builds one fixed-width request string, passes it with a 1024-character reply buffer,
 * and succeeds only when the reply starts with "00". Each call stores the caller's Km_UnionPayParm
 * in _auo_param and reports through it: msg is always set, and sale, recall, return and settle
 * also fill CardNo and PrintFile. Recall, return and the any-serial reprint first gather input in
 * modal dialogs, and an empty dialog result returns -1 before the DLL is called. Return can hand
 * over to UnionPay_Recall.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override returns 1 on success and -1 on a handled failure. Exceptions thrown outside
    /// the try blocks, such as from field padding or number parsing, propagate to the caller
    /// instead.
    /// </summary>
    public class Km_UnionPaye8: Km_UnionPayClass 
    {
        //动态库使用有两种DLLImports 或者 LoadLibrary
        [DllImport("MisPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int BankTrans(string inputData, StringBuilder outputData);
        //参数结构体 
        public static string UnionType = "E8:联迪MisPos_V1.0.8*Km_UnionPaye8";
        /// <summary>
        /// Holds the parameter object of the current call. Every public method assigns it on entry
        /// and then writes msg, CardNo, PrintFile or RetType through it, so between calls it
        /// reflects whichever operation ran last.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 查余
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>查余成功：1  失败：-1</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            // The path is relative, so the check looks in the process's current working directory.
            // When the file is missing the method returns before BankTrans is ever reached. The
            // same guard opens every method.
            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int rc;
            string CashNo, OperNo, int_money, val;
            StringBuilder retData = new StringBuilder(1024);

            // Left-justifies the POS number in an 8-character field by appending spaces, e.g. "12"
            // plus six spaces. A value longer than 8 gives a negative count, and the String
            // constructor throws outside the try.
            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            // Converts the amount to cents. Convert.ToInt32 rounds to nearest (half to even)
            // rather than truncating, so a product such as 1233.9999… from binary floating point
            // still becomes 1234.
            int monysize = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The custom format zero-pads to 12 digits: 1234 gives "000000001234". The balance
            // request sends whatever SaleMoney the caller supplied.
            int_money = monysize.ToString("000000000000"); //消费金额12位 

            // Request layout shared by every method: 8 POS + 8 operator + 2 transaction code ("03"
            // here) + 12 amount. Then come blank fields of 8, 12, 6, 6, 6, 8, 2, 2, 12, 37 and
            // 104, the literal "000", and blanks of 20, 50 and 300, for 606 characters in total.
            // Other methods place data in some of these slots, so their widths must stay fixed.
            val = CashNo + OperNo + "03" + int_money + new String(' ', 8) + new String(' ', 12)
             + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段

            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                // The reply is written into retData. Its first two characters are the response
                // code tested below.
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                // A reply shorter than two characters makes Substring throw, and the catch turns
                // that into -1. On a non-"00" code the whole reply is appended to msg so the
                // operator sees the terminal's text.
                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---;//[" + rc + "]传入参数: trans = 03,posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "查余失败!" + retData;
                    return -1;
                }
            }
            catch (Exception err)
            {
                string errstr;
                // Any exception from the native call, the logging or the reply parsing ends here;
                // its message goes into both the log and msg.
                errstr = "UnionPay_Balance 返回查询余额数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }
            //余额返回，最后整理 

            Km_Log.WriteLog("UnionPay", "查余成功!---;//[" + rc + "]");
            // Nothing beyond the response code is read from a balance reply; the full text appears
            // only in the log.
            _auo_param.msg = "查余成功";
            return 1;
        }
        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>撤消成功：1  失败：-1</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;
            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string val, CashNo, OperNo, RetMemo, int_money, output;
            string SerialNo = "";
            StringBuilder retData = new StringBuilder(1024);

            // RetType holds this value only while the serial-number dialog, which receives
            // _auo_param, is open, and it is cleared right after the dialog closes.
            _auo_param.RetType = "撤消交易";

            // Transaction code for this operation, the same "01" that the failure log prints.
            SerialNo = "01";
            // An empty Returns from this dialog means the operator cancelled. OrgSerialNo carries
            // the entered value.
            Km_UnionRetMemoBankForm_new obErtn = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            obErtn.ShowDialog();
            _auo_param.RetType = "";
            if (obErtn.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            //输入金额
            Km_UnionMoneyForm obKmMoney = new Km_UnionMoneyForm(this);
            // The money form is given this instance, and the typed amount is read back from the
            // inherited is_money after the form closes. An empty string means cancelled.
            obKmMoney.ShowDialog();
            output = is_money;

            //如果没有输入值，返回失败，并提示
            if (output == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            auo_param.SaleMoney = Convert.ToDouble(output);    //给参数结构传入消费金额 

            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            int monysize = Convert.ToInt32(_auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位 
            // Left-pads the original serial with zeros to 6 digits, e.g. "123" becomes "000123".
            // The result fills the first 6-wide slot after the 8 and 12 blanks.
            RetMemo = new String('0', 6 - obErtn.OrgSerialNo.Length) + obErtn.OrgSerialNo;


            // Same 606-character layout as the balance request, with "01" as the code and RetMemo
            // in place of the first 6-space slot.
            val = CashNo + OperNo + SerialNo + int_money + new String(' ', 8) + new String(' ', 12)
             + RetMemo + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段

            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 01,amount = " + int_money + ",posid = " + CashNo + ",operid = " + OperNo + ",param = " + RetMemo);
                    _auo_param.msg = "撤销交易失败!" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + rc + "]");
                // Copies reply characters 6 through 41 (36 characters) into CardNo for the
                // receipt. A reply under 42 characters makes Substring throw, so the method
                // returns -1 through the catch even though the terminal answered "00".
                _auo_param.CardNo = retData.ToString().Substring(6, 36);//卡号会返回打印

            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Recall 返回撤消数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }

            //存储打印路径文件弄出来
            String printtype;
            // The receipt path is fixed to P_TackSingle.txt under AppDir. A missing file is only
            // logged: PrintFile is still set and the method still returns 1.
            printtype = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!System.IO.File.Exists(printtype))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
            }
            _auo_param.PrintFile = printtype;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "撤销交易完成!";
            }
            // msg ends up with the same text whatever the Debug setting.
            _auo_param.msg = "撤销交易完成!";
            return 1;
        }
        /// <summary>
        /// 重打
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>重打成功：1  失败：-1</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string CashNo, OperNo, val, int_money;
            string ParmInt;
            StringBuilder retData = new StringBuilder(1024);

            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            //需清空,如果原先有值
            ParmInt = "000000";


            int monysize = Convert.ToInt32(_auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位                                                                 

            // Code "04" with six zeros in the original-serial slot. UnionPay_Reprint_Anyone puts
            // the operator's serial in that slot instead.
            val = CashNo + OperNo + "04" + int_money + new String(' ', 8) + new String(' ', 12)
             + ParmInt + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段

            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 04,param = " + ParmInt + ",posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "重打印失败!" + retData;
                    return -1;
                }
                // A reprint leaves CardNo untouched; only PrintFile and msg are set after success.
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + rc + "]");
            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Reprint 返回重打印数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }

            //存储打印路径文件弄出来
            String printtype;

            printtype = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!System.IO.File.Exists(printtype))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
            }
            _auo_param.PrintFile = printtype;
            _auo_param.msg = "重打印完成!";
            return 1;
        }
        /// <summary>
        /// 重打(此重打为任一流水号重打)
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>重打成功：1  失败：-1</returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string CashNo, OperNo, val, int_money;
            string ParmInt;
            StringBuilder retData = new StringBuilder(1024);
            _auo_param = auo_param;

            string vRetMemo;

            //交易页面
            _auo_param.RetType = "重打印";
            // The dialog fills OrgSerialNo. An empty Returns cancels before any request is built.
            Km_UnionRetMemoBankForm_new obErtn = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            obErtn.ShowDialog();
            _auo_param.RetType = "";
            if (obErtn.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            //输入值赋值
            vRetMemo = obErtn.OrgSerialNo;


            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            // Unlike UnionPay_Recall, the serial goes in as typed, without zero-padding. Its
            // length therefore sets the width of this slot and shifts every later field when it is
            // not 6 characters.
            ParmInt = vRetMemo;


            // No amount dialog runs here; the caller's SaleMoney is sent unchanged.
            int monysize = Convert.ToInt32(_auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位                                                                 

            val = CashNo + OperNo + "04" + int_money + new String(' ', 8) + new String(' ', 12)
             + ParmInt + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段

            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 04,param = " + ParmInt + ",posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "重打印失败!" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + rc + "]");
            }
            catch (Exception err)
            {
                string errstr;
                // The log text names UnionPay_Reprint, so exception entries from both reprint
                // methods read alike.
                errstr = "UnionPay_Reprint 返回重打印数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }

            //存储打印路径文件弄出来
            String printtype;

            printtype = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!System.IO.File.Exists(printtype))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
            }
            _auo_param.PrintFile = printtype;
            _auo_param.msg = "重打印完成!";
            return 1;
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>退货成功：1  失败：-1</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string val, CashNo, OperNo, T_RetMemo, AuthId, int_money, output;
            string SerialNo = "";
            StringBuilder retData = new StringBuilder(1024);

            T_RetMemo = "";
            AuthId = "";

            string paywayType;
            string paywayInfo;

            paywayType = "";
            paywayInfo = "";
            //退货方式
            Km_UnionRetTypeSelect obKmDstype = new Km_UnionRetTypeSelect();
            // The first dialog picks the return type, and an empty result cancels. "撤消交易"
            // delegates the whole operation to UnionPay_Recall, which repeats the DLL check and
            // runs its own dialogs and amount entry.
            obKmDstype.ShowDialog();
            if (obKmDstype.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (obKmDstype.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            else
            {
                _auo_param.RetType = "退货";
                // MobilePay must parse as an integer, since int.Parse throws otherwise outside the
                // try. At 2 or more a payment-method dialog chooses the path. Below 2, paywayType
                // stays empty and the card branch runs.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway obPayway = new Km_UnionPayway(_auo_param);
                    obPayway.ShowDialog();
                    paywayType = obPayway.Returns;
                }
                if (paywayType == "微信支付宝(F2)")
                {
                    // A wallet return uses code "62". The 8- and 12-wide slots are sent as spaces,
                    // and the dialog's text goes into the 300-character tail.
                    SerialNo = "62";
                    Km_UnionPaywayInfo obPaywayInfo = new Km_UnionPaywayInfo("W1");
                    obPaywayInfo.ShowDialog();
                    paywayInfo = obPaywayInfo.Returns;
                    AuthId = new String(' ', 12);
                     T_RetMemo = new String(' ', 8);
                }
                else
                {
                    // A card return uses code "02". RetType is cleared only on this path, after
                    // this dialog, so on the wallet path it still holds "退货" when the method
                    // returns.
                    SerialNo = "02";
                    //原交易参考号
                    Km_UnionRetMemoBankForm_new obErtn = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                    obErtn.ShowDialog();
                    _auo_param.RetType = "";
                    if (obErtn.Returns == "")
                    {
                        _auo_param.msg = "取消银联退货交易操作";
                        return -1;
                    }
                    //输入值赋值
                    AuthId = obErtn.OrgSerialNo;
                    // T_RetMemo (from OrgAuthId) fills the 8-wide slot after the amount, and
                    // AuthId (from OrgSerialNo) fills the 12-wide slot after it. Their lengths
                    // must match those widths for later fields to stay aligned.
                    T_RetMemo = obErtn.OrgAuthId;
                }
            }


            //输入金额
            Km_UnionMoneyForm obKmMoney = new Km_UnionMoneyForm(this);
            // The same money form as in recall; an empty is_money cancels.
            obKmMoney.ShowDialog();
            output = is_money;

            //如果没有输入值，返回失败，并提示
            if (output == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }



            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            // The amount is taken straight from the typed text, and SaleMoney is left unchanged.
            // "25.5" gives 2550, sent as "000000002550".
            int monysize = Convert.ToInt32(Convert.ToDouble(output) * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位                                                                 

            // paywayInfo fills the start of the 300-character tail, and spaces pad the rest. Text
            // longer than 300 gives a negative count and throws outside the try.
            val = CashNo + OperNo + SerialNo + int_money + T_RetMemo + AuthId
             + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + paywayInfo + new String(' ', 300 - paywayInfo.Length);


            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 02,amount = " + int_money + ",posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "退货失败!" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + rc + "]");
                // As in recall, reply characters 6–41 become CardNo. A short reply is turned into
                // -1 by the catch.
                _auo_param.CardNo = retData.ToString().Substring(6, 36);//卡号会返回打印

            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Return 返回退货数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }

            //存储打印路径文件弄出来
            String printtype;
            {
                // Same receipt handling as the other methods: a missing file is logged but does
                // not change the result.
                printtype = auo_param.AppDir + "\\P_TackSingle.txt";
                if (!System.IO.File.Exists(printtype))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
                }
                _auo_param.PrintFile = printtype;
            }
            _auo_param.msg = "退货完成!";
            return 1;
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>消费成功：1  失败：-1</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string CashNo, OperNo, int_money;
            string val = "";
            string paywayType;
            string paywayInfo;
            // Default code for a card sale. The branches below set it again explicitly.
            string SerialNo = "00";
            StringBuilder retData = new StringBuilder(1024);

            CashNo = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);//pos编号
            OperNo = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);//操作员号

            // The amount comes from the caller's SaleMoney; no amount dialog runs in a sale.
            int monysize = Convert.ToInt32(auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位     
            paywayType = "";
            paywayInfo = "";
             //支付方式
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway obPayway = new Km_UnionPayway(_auo_param);
                obPayway.ShowDialog();
                paywayType = obPayway.Returns;
            }

            // A card sale uses code "00". paywayInfo is still empty here, so the tail is 300
            // spaces. This request ends with 30 further spaces, making 636 characters in all.
            if (paywayType == "银行卡(F1)")
            {
                SerialNo = "00";
                val = CashNo + OperNo + SerialNo + int_money + new String(' ', 8) + new String(' ', 12)
             + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + paywayInfo + new String(' ', 300 - paywayInfo.Length) + new String(' ',30);//预留字段
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
            }
            else if (paywayType == "微信支付宝(F2)")
            {
                // A wallet sale uses code "60". The dialog text becomes the start of the
                // 300-character tail, and an empty result cancels before the DLL is called.
                SerialNo = "60";
                Km_UnionPaywayInfo obPaywayInfo = new Km_UnionPaywayInfo("");
                obPaywayInfo.ShowDialog();
                paywayInfo = obPaywayInfo.Returns;
                if (obPaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝消费交易操作";
                    return -1;
                }

                 val = CashNo + OperNo + SerialNo + int_money + new String(' ', 8) + new String(' ', 12)
                 + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
                 + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + paywayInfo + new String(' ', 300 - paywayInfo.Length) + new String(' ', 30);//预留字段

                // Clears msg before the call so no earlier text is left over.
                _auo_param.msg = "";
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
            }

            // The request is logged inside each branch above, so only the reply is logged in this
            // block.
            try
            {
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 00,money = " + int_money + ",posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "消费失败!" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + rc + "]");
                // Reply characters 6–41 are kept as CardNo for the receipt. A reply under 42
                // characters ends in the catch with -1.
                _auo_param.CardNo = retData.ToString().Substring(6, 36);//卡号会返回打印
            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Sale 返回消费数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }

            //存储打印路径文件弄出来
            String printtype;
     
            {
                // The receipt path is under AppDir; a missing file is logged only, and the sale
                // still returns 1.
                printtype = auo_param.AppDir + "\\P_TackSingle.txt";
                if (!System.IO.File.Exists(printtype))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
                }
                _auo_param.PrintFile = printtype;
            }
            _auo_param.msg = "消费完成!";
            return 1;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>结算成功：1  失败：-1</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;
            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string CashNo, OperNo, val, int_money;
            StringBuilder retData = new StringBuilder(1024);

            CashNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);//pos编号
            OperNo = auo_param.OperNo + new String(' ', 8 - auo_param.OperNo.Length);//操作员号

            int monysize = Convert.ToInt32(auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位                                            			
            // Code "06", using the same 606-character layout and the caller's SaleMoney as the
            // amount field.
            val = CashNo + OperNo + "06" + int_money + new String(' ', 8) + new String(' ', 12)
             + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段


            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 06,posid = " + CashNo + ",operid = " + OperNo);
                    // The "\r" puts the terminal's reply text on its own line after the failure
                    // text.
                    _auo_param.msg = "结算交易失败!\r" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算交易成功!---[" + rc + "]");
                // On success, CardNo and PrintFile are set inside the try, so an exception while
                // reading the reply here also yields -1.
                auo_param.CardNo = retData.ToString().Substring(6, 36);//卡号会返回打印

                /*打印结算单*/ //结算交易返回会打印
                //存储打印路径文件弄出来
                String printtype;
               
                {
                    printtype = auo_param.AppDir + "\\P_TackSingle.txt";
                    if (!System.IO.File.Exists(printtype))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printtype + "不存在!");
                    }
                    auo_param.PrintFile = printtype;
                }
                _auo_param.msg = "结算交易完成!";

                return 1;

            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Settle 返回结算数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">存放打印文件等参数</param>
        /// <returns>签到成功：1  失败：-1</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            //参数进入本类全局变量
            //打印路径等参数
            _auo_param = auo_param;

            if (!System.IO.File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int rc;
            string CashNo, OperNo,val, int_money; 
            StringBuilder retData = new StringBuilder(1024);

            CashNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);//pos编号
            OperNo = auo_param.OperNo + new String(' ', 8 - auo_param.OperNo.Length);//操作员号

            int monysize = Convert.ToInt32(auo_param.SaleMoney * 100);
            int_money = monysize.ToString("000000000000"); //消费金额12位 
            // Code "05" in the same 606-character layout. Only the response code is read from the
            // reply, and no CardNo or PrintFile is set.
            val = CashNo + OperNo + "05" + int_money + new String(' ', 8) + new String(' ', 12)
             + new String(' ', 6) + new String(' ', 6) + new String(' ', 6) + new String(' ', 8) + new String(' ', 2) + new String(' ', 2)
             + new String(' ', 12) + new String(' ', 37) + new String(' ', 104) + "000" + new String(' ', 20) + new String(' ', 50) + new String(' ', 300);//预留字段

            try
            {
                Km_Log.WriteLog("UnionPay", " 传入参数:" + val);
                rc = BankTrans(val, retData);
                Km_Log.WriteLog("UnionPay", "传出参数:" + retData);

                //发送失败
                if (retData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + retData.ToString().Substring(0, 2) + "],描述" + retData.ToString() + "!---[" + rc + "]" + "传入参数: trans = 05,posid = " + CashNo + ",operid = " + OperNo);
                    _auo_param.msg = "签到失败!" + retData;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到交易成功!---[" + rc + "]");
            }
            catch (Exception err)
            {
                string errstr;
                errstr = "UnionPay_Signin 返回签到数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errstr);
                _auo_param.msg = "提示:" + errstr;
                return -1;
            }
            // Reached only when the reply began with "00" and nothing threw.
            _auo_param.msg = "签到成功！";

            return 1;
        }


    }  //cls

}
