/*
 * Drives a bank card terminal through a single native entry point, BankTrans in MisPos.dll, for
 * each of its overridden operations. Each method first checks that the DLL file exists. It then
 * builds a fixed-width request: the cashier and operator numbers, a two-character transaction
 * code, optional fields, and space padding up to 556 characters. That request is passed with a
 * 1024-character reply buffer. A reply beginning with "00" counts as success; any other reply is
 * logged with the slice read by RespDesc and returned as -1. Messages, card data and the print
 * file path go back to the caller through the shared Km_UnionPayParm object.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override returns 1 on success and -1 on failure, cancellation or exception. The native
    /// return value is only written to the log; success is decided from the first two reply
    /// characters alone.
    /// </summary>
    public class Km_UnionPaye4 : Km_UnionPayClass 
    { 
        /// <summary>
        /// Each public method assigns its argument here before doing anything else, and later steps
        /// write msg, CardNo and PrintFile through it. A call on the same instance replaces the
        /// object a previous call stored.
        /// </summary>
        private Km_UnionPayParm _auo_param=null;

        public static string UnionType = "E4:联迪MisPos_V1.0.4*" + "Km_UnionPaye4";
 
        /// <summary>
        /// With CharSet.Ansi the request string is marshalled as ANSI text by reference. The
        /// StringBuilder is passed as a writable buffer sized by its capacity.
        /// </summary>
        [DllImport(@"MisPos.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi
            , CallingConvention = CallingConvention.StdCall)]
        private static extern int BankTrans(ref string inputData, StringBuilder outputData);

        /// <summary>
        /// Reads the description from the reply: characters from index 127 on, capped at 177. For a
        /// 200-character reply it returns 73 characters, for a full 1024-character reply 177, and
        /// for a reply of 127 characters or fewer an empty string.
        /// </summary>
        private static string RespDesc(StringBuilder outputData)
        {
            string s = outputData.ToString();
            return s.Length > 127 ? s.Substring(127, Math.Min(177, s.Length - 127)) : "";
        }

        /// <summary>
        /// Sends transaction code "03" with no fields besides the cashier and operator numbers. No
        /// card or print data is read back on success.
        /// </summary>
        public override Int32 UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Replaces the stored parameter object, so the msg set on every return path below
            // lands on this call's argument.
            this._auo_param = auo_param;
            int IRtn ;
            //联迪
            if (!File.Exists("MisPos.dll"))
            {
                // The check uses a relative path, so it looks in the process's current working
                // directory rather than following the DLL loader's search order.
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            // Left-aligns the cashier number in 8 characters: "12" becomes "12" plus 6 spaces. A
            // value longer than 8 gives new string a negative count, which throws
            // ArgumentOutOfRangeException; this line is outside the try block, so the exception
            // reaches the caller.
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // The padding brings the request to exactly 556 characters: 8 + 8 + 2 characters of
            // fields followed by 538 spaces.
            string inputData = inputData1 + inputData2 + "03" + new string(' ', 556 - inputData1.Length - inputData2.Length - "03".Length);
            // The capacity of 1024 sets how much reply text the native call can write back.
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                // IRtn is kept only for the log lines; the branch below ignores it.
                IRtn = BankTrans(ref inputData, outputData);
                // A reply shorter than 2 characters makes the Substring call below throw. The
                // catch block then reports that as the failure.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    // Reply characters from 127 on (at most 177 of them) carry the terminal's
                    // description. They are used for both the log and the message.
                    Km_Log.WriteLog("UnionPay", "查余失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---;//[" + IRtn.ToString() + "]" + "传入参数: trans = 03," + "posid = " + inputData1 + ",operid = " + inputData2, null);
                    // The description goes after a carriage return, so the caller sees a title
                    // line followed by the terminal's text.
                    _auo_param.msg = "查余失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查余成功!---;//[" + IRtn.ToString() + "]" , null);
                _auo_param.msg = "查余成功";
                return 1;
            }
            catch (Exception e)
            {
                // Catches everything thrown inside the try block, including a reply too short for
                // a Substring call. The exception message becomes the caller's msg.
                string retStr = "UnionPay_Balance 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }
      
        /// <summary>
        /// Asks for the original serial number and an amount through two dialogs, then sends code
        /// "01". Closing either dialog without a value returns -1 before the DLL is called.
        /// </summary>
        public override Int32 UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //联迪
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int IRtn;
            StringBuilder outputData = new StringBuilder(1024);
            // RetType is set only while the memo dialog is open and is cleared right after it
            // closes, whatever the user chose.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new RetMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemoForm.ShowDialog(); //原因备注框输入
            _auo_param.RetType = "";
            // An empty Returns from the dialog is treated as cancellation.
            if (RetMemoForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1; 
            }
            Km_UnionMoneyForm fmMoney = new Km_UnionMoneyForm(this);
            fmMoney.ShowDialog();
            // is_money is read only after the money dialog has closed; an empty value means the
            // user cancelled.
            string saleMoney = is_money;
            if (saleMoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            auo_param.SaleMoney = Convert.ToDouble(saleMoney);
            string inputData1 = auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            int IntMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string inputData1_1 = IntMoney.ToString("000000000000");
            // Left-pads the trimmed serial number with zeros and keeps the last 6 characters:
            // "123" gives "000123", while "12345678" gives "345678".
            string inputData4 = ("000000" + RetMemoForm.OrgSerialNo.Trim()).Substring(("000000" + RetMemoForm.OrgSerialNo.Trim()).Length - 6, 6);
            // Field order: cashier (8), operator (8), code "01", serial (6), 20 spaces, amount
            // (12), then padding to 556.
            string inputData = inputData1 + inputData2 + "01" + inputData4 + new string(' ', 20) + inputData1_1 + new string(' ', 556 - inputData1.Length - inputData2.Length - "01".Length - inputData1_1.Length - inputData4.Length-20);
            try {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00") {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 01," + "amount = " + inputData1_1 + ",posid = " + inputData1 + ",operid = " + inputData2 + ",param = " + inputData4, null);
                    _auo_param.msg = "撤销交易失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易失败!---" + "[" + IRtn.ToString() + "]", null);
                // Stores reply characters 6 through 41 (36 characters) as CardNo. A reply shorter
                // than 42 characters throws here and falls into the catch block.
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);

                // A missing print file is only logged. PrintFile is still set and the method still
                // returns 1.
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile)) {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string retStr = "UnionPay_Recall 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

      
        /// <summary>
        /// Sends code "04" with a fixed "000000" after 32 spaces. It takes no input from the user,
        /// unlike UnionPay_Reprint_Anyone.
        /// </summary>
        public override Int32 UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
          //联迪
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int IRtn;
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string inputData3 = "000000";
            // Field order: cashier (8), operator (8), code "04", 32 spaces, "000000", then padding
            // to 556.
            string inputData = inputData1 + inputData2 + "04" + new string(' ', 32) + inputData3 + new string(' ', 556 - inputData1.Length - inputData2.Length - "04".Length - 32 - inputData3.Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 04," + "param = " + inputData3 + ",posid = " + inputData1 + ",operid = " + inputData2, null);
                    _auo_param.msg = "重打印失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---" + "[" + IRtn.ToString() + "]" , null);
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception e)
            {
                string retStr = "UnionPay_Reprint 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        
        /// <summary>
        /// Same request as UnionPay_Reprint, but the serial number comes from a dialog and is
        /// inserted as typed.
        /// </summary>
        public override Int32 UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";
            int IRtn;
            Km_UnionRetMemoBankForm_new RetMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemoForm.ShowDialog(); //原因备注框输入
            _auo_param.RetType = "";
            if (RetMemoForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            string inputData3 = RetMemoForm.OrgSerialNo;
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string inputData = inputData1 + inputData2 + "04" + new string(' ', 32) + inputData3 + new string(' ', 556 - inputData1.Length - inputData2.Length - "04".Length - 32 - inputData3.Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 04," + "param = " + inputData3 + ",posid = " + inputData1 + ",operid = " + inputData2, null);
                    _auo_param.msg = "重打印失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---" + "[" + IRtn.ToString() + "]", null);
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception e)
            {
                string retStr = "UnionPay_Reprint_Anyone 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        /// <summary>
        /// First asks which kind of reversal is wanted. The recall choice is handed to
        /// UnionPay_Recall. Otherwise the method collects the original transaction data and an
        /// amount, then sends code "02".
        /// </summary>
        public override Int32 UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int IRtn;
            Km_UnionRetTypeSelect RetType = new Km_UnionRetTypeSelect();
            RetType.ShowDialog();
            // Closing the type selection without a choice returns -1 before any other dialog
            // opens.
            if (RetType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (RetType.Returns == "撤消交易")
            {
                // The delegated method repeats the DLL check and stores the same parameter object
                // again. Its return value and msg are passed through unchanged.
                return this.UnionPay_Recall(_auo_param);
            }
            _auo_param.RetType = "退货";
            // The prompt text lists two fields for the dialog. They are read back below as
            // OrgSerialNo and OrgAuthId.
            Km_UnionRetMemoBankForm_new RetMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            RetMemoForm.ShowDialog(); //原因备注框输入
            _auo_param.RetType = "";
            if (RetMemoForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            Km_UnionMoneyForm fmMoney = new Km_UnionMoneyForm(this);
            fmMoney.ShowDialog();
            string saleMoney = is_money;
            if (saleMoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            string inputData3 = RetMemoForm.OrgSerialNo;
            string inputData4 = RetMemoForm.OrgAuthId;
            string inputData1 = auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Same cents conversion as the recall path. This path does not write the amount back
            // to SaleMoney.
            int IntMoney = Convert.ToInt32 (Convert.ToDouble(saleMoney) * 100);
            string inputData1_1 = IntMoney.ToString("000000000000");
            // Field order: cashier, operator, code "02", 12-digit amount, then OrgAuthId before
            // OrgSerialNo, both unpadded, then spaces to 556. Long form values make the padding
            // count negative, which throws outside the try block.
            string inputData = inputData1 + inputData2 + "02" + inputData1_1 + inputData4 + inputData3 + new string(' ', 556 - inputData1.Length - inputData2.Length - "02".Length - inputData1_1.Length-inputData3.Length-inputData4.Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 02," + "amount = " + inputData1_1 + ",posid = " + inputData1 + ",operid = " + inputData2, null);
                    _auo_param.msg = "退货失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---" + "[" + IRtn.ToString() + "]" , null);
                // Reads the same 36-character slice at index 6 as the recall path.
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;
                _auo_param.msg = "退货完成!";
                return 1;
            }
            catch (Exception e)
            {
                string retStr = "UnionPay_Return 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override Int32 UnionPay_Sale(Km_UnionPayParm auo_param)
         {
            this._auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // SaleMoney must already be set by the caller; no dialog runs here. For example, 100.5
            // gives 10050, which becomes "000000010050".
            int IntMoney = Convert.ToInt32 (_auo_param.SaleMoney*100);
            string inputData3 = IntMoney.ToString("000000000000");
            // Field order: cashier (8), operator (8), code "00", amount (12), then spaces to 556.
            string inputData = inputData1 + inputData2 + "00" + inputData3 + new string(' ',556 - inputData1.Length - inputData2.Length - "00".Length - inputData3.Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                int Irtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + Irtn.ToString() + "]" + "传入参数: trans = 00," + "money = " + inputData3 + ",posid = " + inputData1 + ",operid = " + inputData2, null);
                    _auo_param.msg = "消费失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!---" + "[" + Irtn.ToString() + "]" , null);
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;
                _auo_param.msg = "消费完成!";
                return 1;
            }
            catch (Exception e) {
                string retStr = "UnionPay_Sale 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        /// <summary>
        /// Sends code "06" with only the cashier and operator fields. On success it fills CardNo
        /// and PrintFile in the same way as the return path.
        /// </summary>
        public override Int32 UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int IRtn;
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            string inputData = inputData1 + inputData2 + "06"  + new string(' ', 556 - inputData1.Length - inputData2.Length - "06".Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 06," + "posid = " + inputData1 + ",operid = " + inputData2, null);
                    _auo_param.msg = "结算交易失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算交易成功!---" + "[" + IRtn.ToString() + "]" , null);
                // Takes the same 36-character slice at index 6 as the card-bearing transactions. A
                // reply shorter than 42 characters throws and is reported through the catch block.
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = PrintFile;      
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch(Exception e)
            {
                string retStr = "UnionPay_Settle 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        /// <summary>
        /// Sends code "05" with only the cashier and operator fields. Like the balance query,
        /// success sets only msg.
        /// </summary>
        public override Int32 UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            int IRtn;
            string inputData1 = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string inputData2 = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
           
            // Same 18 leading characters as the other requests, followed by 538 spaces to reach
            // 556.
            string inputData = inputData1 + inputData2 + "05"  + new string(' ', 556 - inputData1.Length - inputData2.Length - "05".Length);
            StringBuilder outputData = new StringBuilder(1024);
            try
            {
                IRtn = BankTrans(ref inputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：" + "[" + outputData.ToString().Substring(0, 2) + "]" + ",描述" + RespDesc(outputData) + "!---" + "[" + IRtn.ToString() + "]" + "传入参数: trans = 05," + "posid = " + inputData1 + ",operid = " + inputData2 , null);
                    _auo_param.msg = "签到失败!\r" + RespDesc(outputData);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到交易成功!---" + "[" + IRtn.ToString() + "]" , null);
                _auo_param.msg = "签到成功！";
                return 1;
            }
            catch (Exception e)
            {
                // Any exception thrown inside the try block, including a short reply, ends here
                // with -1 and a message built from the exception text.
                string retStr = "UnionPay_Settle 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", retStr, null);
                _auo_param.msg = "提示:" + retStr;
                return -1;
            }
        }

        
    }
}
