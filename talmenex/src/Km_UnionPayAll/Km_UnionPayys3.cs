/*
 * Drives a bank card terminal through one native entry point, bankall, to run sale, void, refund,
 * balance query, reprint, settlement and sign-in. Each public method stores the caller's parameter
 * object in _auo_param, checks that c:\gmc and posinf.dll exist, builds a 243-character
 * fixed-width request, calls bankall and reads the reply text. A reply that starts with "00"
 * counts as success; otherwise reply characters 44 to 83 become the error text. Results and
 * messages go back through the parameter object, and each method returns 1 on success and -1 when
 * a check fails, the user cancels, the reply code is not "00" or the try block throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// The only state declared here is _auo_param, which every public method overwrites with its
    /// argument on entry; UnionPay_Recall and UnionPay_Return also read is_money, which comes from
    /// the base class.
    /// </summary>
    public class Km_UnionPayys3 : Km_UnionPayClass
    {
        public static string UnionType = "YS3:银联商务v3.3.0*Km_UnionPayys3";

        /// <summary>
        /// Holds the parameter object of the call in progress; msg, and for some operations CardNo,
        /// SaleMoney and RetType, are written through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Binds to a fixed absolute path with stdcall and ANSI marshalling, so both StringBuilders
        /// are passed as narrow character buffers. The file checks in each method run before this
        /// is first called, so a missing file gets its own message instead of the generic text from
        /// the catch. The int result is only logged; success is decided from the reply text.
        /// </summary>
        [DllImport(@"c:\gmc\posinf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,EntryPoint="bankall")]
        public static extern int bankall(System.Text.StringBuilder inputData, System.Text.StringBuilder outputData);  

        /// <summary>
        /// 联迪POS机查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
             int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            // The same directory and file checks open every method and return -1 with an install
            // hint before any request is built.
            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // All requests share a 20-character header: "00", CashNo and OperNo each space-padded
            // to 8, then a 2-character transaction code, here "03"; 223 spaces bring it to 243. A
            // null CashNo counts as length 0 here. Both ids must be at most 8 characters, since a
            // longer one makes the pad count negative and new string throws.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - (_auo_param.CashNo ?? "").Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length))+"03"+new string(' ',223));
            // The 1024 capacity sets the size of the buffer bankall writes into; the reply offsets
            // read below reach character 83.
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024); 
            try
            {
              mytr= bankall(inputData, outputData);

            // Success is judged by the reply's first two characters, not by mytr. If the reply is
            // shorter than 84 characters, Substring(44, 40) throws and the catch turns that into
            // -1.
            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // The log line carries the reply code, reply text, native result and the fields
                // sent, so a failure can be matched to its input.
                Km_Log.WriteLog("UnionPay", "查余额失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+"!---["+mytr.ToString()+"]传入参数: trans = "+"03"+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "查余失败!"+outputData.ToString().Substring(44, 40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "查余成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "查余成功!";
            return 1;
            }
             catch (Exception myex)
            {
                // Exceptions from the native call or from slicing the reply land here; the method
                // name is put into both the log and msg.
                string myMessage = "UnionPay_Balance 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }

    
           
        }

        /// <summary>
        /// 联迪POS机撤消
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
             int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            string myMemo = "";
            // RetType is set only while the dialog, which receives _auo_param, is open and is
            // cleared right after it closes, so later calls find it empty.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new frmMomo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            frmMomo.ShowDialog();
            _auo_param.RetType = "";
            myMemo = frmMomo.OrgSerialNo;


            // An empty Returns from the dialog is treated as cancellation; the trace number itself
            // comes from OrgSerialNo, read just above.
            if (frmMomo.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            Km_UnionMoneyForm pform = new Km_UnionMoneyForm(this);
            pform.ShowDialog();
            string so_Sale = is_money;
            if (so_Sale == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            _auo_param.SaleMoney = Convert.ToDouble(so_Sale);
            // After the header with code "01" come the amount, 20 spaces, the 6-digit trace and
            // 185 spaces: 20+12+20+6+185 = 243. The amount is SaleMoney*100 rounded by
            // Convert.ToInt32 and zero-padded to 12, so 12.5 becomes "000000001250". The trace
            // keeps the last 6 characters of "000000" plus the trimmed entry: "123" gives
            // "000123", "1234567" gives "234567".
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length))+"01"+(Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"))+new string(' ',20)+("000000"+myMemo.Trim()).Substring(("000000" + myMemo.Trim()).Length - 6, 6)+new string(' ',185));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024); 

           
            try
            {
              mytr= bankall(inputData, outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // The logged amount and trace are recomputed with the same expressions as the
                // request, so they match what was sent.
                Km_Log.WriteLog("UnionPay", "撤销交易失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+"!---["+mytr.ToString()+"]传入参数: trans = "+"01"+",amount = "+ (Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000"))+",old_trace ="+("000000" + myMemo.Trim()).Substring(("000000" + myMemo.Trim()).Length - 6, 6)+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "撤销交易失败!"+outputData.ToString().Substring(44, 40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "撤销交易成功!---" + "[" + mytr.ToString() + "]");
            // On success, reply characters 6 to 25 are copied into CardNo; UnionPay_Return reads
            // the same slice.
            _auo_param.CardNo = outputData.ToString().Substring(6, 20);
            _auo_param.msg = "撤销交易完成!";
            return 1;
            }
             catch (Exception myex)
            {
                string myMessage = "UnionPay_Recall 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
        }

        /// <summary>
        /// 联迪POS机重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
             int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // Code "04" is followed by 32 spaces, where a void carries the amount and 20 spaces,
            // and the trace slot holds a fixed "000000" rather than a number from the dialog as in
            // UnionPay_Reprint_Anyone; 20+32+6+185 = 243.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "04" + new string(' ', 32)+"000000"+new string(' ',185));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
            try
            {
             mytr= bankall(inputData, outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // old_trace is logged as the fixed "000000" that was sent.
                Km_Log.WriteLog("UnionPay", "重打印失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+"!---["+mytr.ToString()+"]传入参数: trans = "+"04"+",old_trace = "+"000000"+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "重打印失败!"+outputData.ToString().Substring(44,40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "重打结算单成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "重打结算单完成!";
            return 1;
            } 
            catch (Exception myex)
            {
                string myMessage = "UnionPay_Reprint 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
        }

        /// <summary>
        /// 联迪POS机随意重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
              int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // The initial "0" is replaced by the dialog's OrgSerialNo before it is used.
            string myMemo = "0";
            // As in UnionPay_Recall, RetType names the operation only while the dialog is open.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new frmMomo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            frmMomo.ShowDialog();
            _auo_param.RetType = "";
            myMemo = frmMomo.OrgSerialNo;


            // An empty Returns means the dialog was cancelled, and no request is sent.
            if (frmMomo.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }


            // As in UnionPay_Recall, the trace number is cut or padded to exactly 6 digits, so
            // the request is always 243 characters.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "04" + new string(' ', 32) + ("000000" + myMemo.Trim()).Substring(("000000" + myMemo.Trim()).Length - 6, 6) + new string(' ', 185));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
           
            try
            {
                mytr= bankall(inputData, outputData);
            
            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // old_trace is logged as entered, before it is padded or cut to the 6 digits that
                // were actually sent.
                Km_Log.WriteLog("UnionPay", "重打印失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+
                    "!---["+mytr.ToString()+"]传入参数: trans = "+"04"+",old_trace = "+myMemo+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "重打印失败!"+outputData.ToString().Substring(44,40);
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "重打印成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "重打印完成!";
            return 1;
            }
             catch (Exception myex)
            {
                string myMessage = "UnionPay_Reprint_Anyone 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }

            
        }

        /// <summary>
        /// 联迪POS机退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // This dialog asks for two values, read back later as OrgSerialNo and OrgAuthId;
            // RetType is cleared once it closes.
            _auo_param.RetType = "退货";
             Km_UnionRetMemoBankForm_new frmMomo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            frmMomo.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling this dialog returns before the amount dialog opens, so both dialogs must
            // complete before a request is built.
            if (frmMomo.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            // The refund amount comes from is_money after this dialog closes; an empty value is
            // treated as cancellation.
            Km_UnionMoneyForm pform = new Km_UnionMoneyForm(this);
            pform.ShowDialog();
            string so_Sale = is_money;
            if (so_Sale == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            string OrgSerial = frmMomo.OrgSerialNo;
            string OrgAuthID = frmMomo.OrgAuthId;
            // SaleMoney is set before the request because the amount field reads it. PadRight in
            // the request never truncates, so an OrgAuthID over 8 or an OrgSerial over 12
            // characters makes the request longer and shifts every later field.
            _auo_param.SaleMoney = Convert.ToDouble(so_Sale);
            // After the amount comes OrgAuthID padded to 8, then OrgSerial padded to 12, then the
            // empty 6-character voucher slot, for 243 characters in all. The failure log below
            // labels OrgAuthID as the date and OrgSerial as the reference.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "02" + (Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000")) + OrgAuthID.PadRight(8) + OrgSerial.PadRight(12) + new string(' ', 6) + new string(' ', 185));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
                 
            try
            {
               mytr= bankall(inputData, outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // The logged amount is recomputed from SaleMoney in the same way as the request,
                // so it matches what was sent.
                Km_Log.WriteLog("UnionPay", "退货交易失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+
                    "!---["+mytr.ToString()+"]传入参数: trans = "+"02"+",amount = "+ (Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000")) + ",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo+
                     ",old_date = "+OrgAuthID+",old_reference = "+OrgSerial);
                _auo_param.msg = "退货失败!"+outputData.ToString().Substring(44, 40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "退货成功!---" + "[" + mytr.ToString() + "]");
            // On success the card number is taken from reply characters 6 to 25, the same slice
            // UnionPay_Recall uses.
            _auo_param.CardNo = outputData.ToString().Substring(6, 20);
            _auo_param.msg = "退货交易完成!";
            return 1;
            }
             catch (Exception myex)
            {
                string myMessage = "UnionPay_Return 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
    
        }

        /// <summary>
        /// 联迪POS机消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The sale uses SaleMoney as passed in by the caller, with no dialog. Code "00", the
            // 12-digit amount and 211 spaces give 20+12+211 = 243. Convert.ToInt32 rounds to the
            // nearest integer: 0.29*100 is 28.999999999999996 in double and becomes 29, so the
            // amount field is "000000000029". SaleMoney*100 must stay within int range, or the
            // conversion throws OverflowException.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "00"  + (Convert.ToInt32(_auo_param.SaleMoney*100).ToString("000000000000")) + new string(' ',211));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
          
            try
            {
            mytr= bankall(inputData,  outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // The amount is logged in the same 12-digit form as it was sent.
                Km_Log.WriteLog("UnionPay", "消费交易失败：["+outputData.ToString().Substring(0, 2)+"],描述"+outputData.ToString().Substring(44,40)+
                    "!---["+mytr.ToString()+"]传入参数: trans = "+"00"+",amount = "+ (Convert.ToInt32(_auo_param.SaleMoney*100).ToString("000000000000"))+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "消费失败!"+outputData.ToString().Substring(44, 40);
                return -1;
            }
            // Only the native result is logged on success; the reply text is not kept.
            Km_Log.WriteLog("UnionPay", "消费成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "消费交易完成!";
            return 1;
            }
            catch (Exception myex)
            {
                string myMessage = "UnionPay_Sale 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
        }

        /// <summary>
        /// 联迪POS机结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // Settlement sends only the header with code "06" and 223 spaces, the same layout as
            // the balance query.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "06" +new string(' ',223));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
           
            try
            {
              mytr= bankall(inputData, outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {
                // Reply code and characters 44 to 83 are logged together with the transaction code
                // and ids.
                Km_Log.WriteLog("UnionPay", "结算交易失败：["+ outputData.ToString().Substring(0, 2)+"],描述"+ outputData.ToString().Substring(44,40)+"!---["+mytr.ToString()+"]传入参数: trans = "+"06"+",posid = "+ _auo_param.CashNo+",operid = "+ _auo_param.OperNo);
                _auo_param.msg = "结算失败!"+ outputData.ToString().Substring(44, 40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "结算成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "消费交易完成!";
            return 1;
            } 
             catch (Exception myex)
            {
                string myMessage = "UnionPay_Settle 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
        }

        /// <summary>
        /// 联迪POS机签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>整型值:大于0 成功 小于0 失败</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            int mytr = -1;
            string locapath = @"c:\gmc";
            _auo_param = auo_param;


            if (!System.IO.Directory.Exists(locapath))
            {
                _auo_param.msg = "请先在" + locapath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!System.IO.File.Exists(locapath + "\\posinf.dll"))
            {
                _auo_param.msg = locapath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // Sign-in sends only the header with code "05" and 223 spaces, the same layout as the
            // balance query and settlement.
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("00" + _auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) + "05" + new string(' ',223));
            System.Text.StringBuilder outputData = new System.Text.StringBuilder(1024);
            try
            {
             mytr= bankall(inputData, outputData);

            if (outputData.ToString().Substring(0, 2) != "00")
            {

                // The log line carries the reply code, reply text, native result and the fields
                // that were sent.
                Km_Log.WriteLog("UnionPay", "签到失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + mytr.ToString() + "]传入参数: trans = " + "05" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                _auo_param.msg = "签到失败!"+outputData.ToString().Substring(44, 40);
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "签到成功!---" + "[" + mytr.ToString() + "]");
            _auo_param.msg = "签到成功!";
            return 1;
            }
 
catch (Exception myex)
            {
                // As in the other methods, any exception inside the try is logged with the method
                // name and returns -1.
                string myMessage = "UnionPay_Signin 异常：" + myex.Message.ToString();
                Km_Log.WriteLog("UnionPay", myMessage);
                _auo_param.msg = "提示:" + myMessage;
                return -1;

            }
        }



    }
}
