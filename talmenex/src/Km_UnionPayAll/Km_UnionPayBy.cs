/*
 * Runs bank-card operations (balance, sale, void, refund, reprint, settlement, sign-in) by
 * building a fixed-width 556-character request and passing it to the native BankTrans call in
 * MisPos.dll. Every request starts with the same 18-character header: an 8-character till number,
 * an 8-character operator number and a 2-character transaction code. Operation-specific fields
 * follow, and the rest is padded with spaces. Each method stores the caller's parameter object in
 * a shared field and writes its result message back into it. Void, refund and the keyed reprint
 * first show a modal dialog to collect details of the original transaction. Every method returns 1
 * on success and -1 on failure, cancellation or a caught exception.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Fills in the operation overrides of Km_UnionPayClass for one MisPos.dll terminal interface.
    /// Instances hold the last parameter object they were given, so two operations running at once
    /// on one instance would overwrite each other's target.
    /// </summary>
    public class Km_UnionPayby : Km_UnionPayClass
    {
        #region  全局变量
        /// <summary>
        /// Public descriptor string for this interface; the text after the asterisk is this class's
        /// name.
        /// </summary>
        public static string UnionType = "BY:南昌北洋建行接口*Km_UnionPayby";

        /// <summary>
        /// Set at the start of every operation and used for all later reads and writes in that
        /// call, so results such as msg and PrintFile go straight back to the caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        #endregion

        #region  银联需要的函数
        /// <summary>
        /// Native entry point, called with the stdcall convention and ANSI strings. The request is
        /// sent as a read-only string, and the StringBuilder is passed as a writable buffer that
        /// the native code fills with the response. The integer return value is only logged, never
        /// checked.
        /// </summary>
        [DllImport("MisPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,EntryPoint="BankTrans")]
        public static extern int BankTrans(string request, StringBuilder response);
        #endregion

        /// <summary>
        /// Returns the response text from character 127 onward, which the failure paths add to log
        /// lines and user messages. A response of 127 characters or fewer gives an empty
        /// description. For example, a 150-character response yields its last 23 characters.
        /// </summary>
        private static string RespDesc(StringBuilder response)
        {
            string s = response.ToString();
            return s.Length > 127 ? s.Substring(127) : "";
        }

        /// <summary>
        /// Sends transaction code "03" with only the header. It returns -1 when the response code
        /// is not "00" or an exception is caught, and 1 otherwise. Unlike the other success paths,
        /// it sets no message and no print file on success.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            // Appends eight spaces and then keeps the first 8 characters, so the result is always
            // exactly 8 wide. For example, "12" becomes "12" plus six spaces, and a longer value
            // is cut to its first 8 characters.
            string posid = (_auo_param.CashNo + "        ").Substring(0, 8);
            string operid = (_auo_param.OperNo + "        ").Substring(0, 8);
            string trans = "03";
            // The 18-character header is followed by 538 spaces, so the request is 556 characters
            // long.
            string request = posid + operid + trans + new string(' ', 556 - posid.Length - operid.Length - trans.Length);
            // The response buffer is created with a capacity of 180 characters. RespDesc reads
            // from character 127, so only text past that position reaches the messages.
            StringBuilder response = new StringBuilder(180);
            try
            {
                lid = BankTrans(request, response);
                // The first two response characters are the result code, and only "00" counts as
                // success. A response shorter than two characters makes Substring throw, and the
                // catch below then reports it as an exception with -1.
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("查余失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "查余失败" + RespDesc(response);
                    return -1;
                }
                Km_Log.WriteLog("查余成功!---[" + lid + "]");
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // Reached only when the code was "00".
            return 1;
        }

        /// <summary>
        /// Sends code "00" with the amount. On success it points PrintFile at the receipt file if
        /// that file exists. k first holds the amount in cents and is then reused as the return
        /// value.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid = (_auo_param.CashNo + "        ").Substring(0, 8);
            string operid = (_auo_param.OperNo + "        ").Substring(0, 8);
            string trans;
            string amount;
            string request;
            // The money value is multiplied by 100 and rounded to whole cents by Convert.ToInt32,
            // which rounds halves to the even neighbour. For example, 12.34 gives 1234, formatted
            // as "000000001234". This line runs before the try block, so an out-of-range amount
            // throws OverflowException to the caller instead of returning -1.
            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "00";      
            // Layout is header (18) + amount (12) = 30 characters, followed by 526 spaces.
            request = posid + operid + trans + amount + new string(' ', 556 - posid.Length - operid.Length - trans.Length - amount.Length);  //canshu
            StringBuilder response = new StringBuilder(180);
            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("消费失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "消费失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                  
                    Km_Log.WriteLog("消费成功!---[" + lid + "]");
                    // The receipt path is built from AppDir, with no separator check. PrintFile is
                    // left unchanged when the file does not exist, so it may still hold an earlier
                    // value.
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "消费成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            // k is 1 after a "00" response and -1 after any failure or caught exception.
            return k;
        }

        /// <summary>
        /// Void, transaction code "01". The operator first enters the original serial number in a
        /// modal dialog; an empty Returns value means the dialog was cancelled, and the method
        /// returns -1 without calling the bank.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid;                                        
            string operid;                               
            string trans;                                         
            string amount;                                                    
            string refid;
            string request;
            // ShowDialog blocks until the form closes. The form gets the shared parameter object
            // and a field-spec string describing a single six-character input.
            Km_UnionRetMemoBankForm_new fUnionRetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            fUnionRetMemo.ShowDialog();      
            // RetType is cleared whether or not the dialog was cancelled.
            _auo_param.RetType = "";
            if (fUnionRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // The serial number is left-padded with zeros to 6 characters, so "123" becomes
            // "000123". An entry longer than 6 characters gives a negative count to new string,
            // which throws ArgumentOutOfRangeException outside the try block.
            refid = new string('0', 6 - fUnionRetMemo.OrgSerialNo.Length) + fUnionRetMemo.OrgSerialNo;
            posid = (_auo_param.CashNo + "        ").Substring(0, 8);
            operid = (_auo_param.OperNo + "        ").Substring(0, 8);
            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "01";                
            // Layout is header (18) + amount (12) + 20 spaces + serial (6) = 56 characters,
            // followed by 500 spaces.
            request = posid + operid + trans + amount + new string(' ', 20) + refid + new string(' ', 556 - posid.Length - operid.Length - trans.Length - amount.Length - refid.Length - 20);
            StringBuilder response = new StringBuilder(180);

            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("撤消失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "撤消失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {                 
                    Km_Log.WriteLog("撤消成功!---[" + lid + "]");
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "撤消成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }

        /// <summary>
        /// Refund, transaction code "02". A selection dialog runs first: cancelling returns -1, and
        /// the void choice hands the whole operation to UnionPay_Recall.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid;                 
            string operid ;                 
            string trans;                         
            string amount;                         
            string refid ;
            string refdate;                  
            string request;
            // Returns holds the chosen label, and an empty value means the dialog was closed
            // without a choice.
            Km_UnionRetTypeSelect fRetSelect = new Km_UnionRetTypeSelect();
            fRetSelect.ShowDialog();         
            if (fRetSelect.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (fRetSelect.Returns == "撤消交易")
            {
                // Passes the same parameter object on, so the void dialog, request and result all
                // go through UnionPay_Recall, and its return value is returned unchanged.
                return UnionPay_Recall(auo_param);
            }
         

            // The second dialog asks for a 12-character reference number and an 8-character date.
            // Cancelling it returns -1 after RetType has been cleared.
            Km_UnionRetMemoBankForm_new fUnionRetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            fUnionRetMemo.ShowDialog();
            _auo_param.RetType = "";
            if (fUnionRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            // Both values are left-padded with zeros: the reference to 12 characters from
            // OrgSerialNo and the date to 8 characters from OrgAuthId. Longer entries throw here,
            // before the try block.
            refid = new string('0', 12 - fUnionRetMemo.OrgSerialNo.Length) + fUnionRetMemo.OrgSerialNo;
            refdate = new string('0', 8 - fUnionRetMemo.OrgAuthId.Length) + fUnionRetMemo.OrgAuthId;
            posid = (_auo_param.CashNo + "        ").Substring(0, 8);
            operid = (_auo_param.OperNo + "        ").Substring(0, 8);
            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "02";                
            // The date comes before the reference: header (18) + amount (12) + date (8) +
            // reference (12) = 50 characters, followed by 506 spaces.
            request = posid + operid + trans + amount + refdate + refid + new string(' ', 556 - posid.Length - operid.Length - trans.Length - amount.Length - refdate.Length - refid.Length);
            StringBuilder response = new StringBuilder(180);
            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("退货失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "退货失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                    Km_Log.WriteLog("退货成功!---[" + lid + "]");
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "退货成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }

        /// <summary>
        /// Reprint, code "04", without asking the operator anything. The serial field is fixed at
        /// "000000", where UnionPay_Reprint_Anyone places an entered serial. The amount is computed
        /// but is not part of this request.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid = (_auo_param.CashNo + "        ").Substring(0, 8);                                         //收银台号;
            string operid = (_auo_param.OperNo + "        ").Substring(0, 8);                                         //操作员号;
            string trans;                                         //交易;
            string amount;
            string refid;
            string request;

            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "04";               
            refid = "000000";
            // Layout is header (18) + 32 spaces + "000000" = 56 characters, followed by 500
            // spaces.
            request = posid + operid + trans + new string(' ', 32) + refid + new string(' ', 556 - posid.Length - operid.Length - trans.Length - 32 - refid.Length);
            StringBuilder response = new StringBuilder(180);
            try
            {
                 lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "重打印失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                                     
                    Km_Log.WriteLog("重打印成功!---[" + lid + "]");
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "重打印成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }

        /// <summary>
        /// Reprint with code "04" for a serial number the operator enters. It uses the same dialog,
        /// cancellation handling and padding as UnionPay_Recall, and the same request layout as
        /// UnionPay_Reprint.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid;                                        
            string operid;                                           
            string trans;                                         
            string amount;                                                  
            string refid;
            string request;
            Km_UnionRetMemoBankForm_new fUnionRetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            fUnionRetMemo.ShowDialog();
            _auo_param.RetType = "";
            if (fUnionRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }
            // The value is padded to 6 characters with leading zeros. An entry longer than 6
            // characters makes this line throw before the request is built.
            refid = new string('0', 6 - fUnionRetMemo.OrgSerialNo.Length) + fUnionRetMemo.OrgSerialNo;
            posid = (_auo_param.CashNo + "        ").Substring(0, 8);
            operid = (_auo_param.OperNo + "        ").Substring(0, 8);
            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "04";                //交易类型
            // The literal 6 is used instead of refid.Length. This matches because the line above
            // either yields exactly 6 characters or throws.
            request = posid + operid + trans + new string(' ', 32) + refid + new string(' ', 556 - posid.Length - operid.Length - trans.Length - 32 - 6);
            StringBuilder response = new StringBuilder(180);

            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("重打印失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "重打印失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                    Km_Log.WriteLog("重打印成功!---[" + lid + "]");
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "重打印成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }

        /// <summary>
        /// Settlement, code "06", sending only the header, with 538 spaces of padding. On success
        /// it sets the receipt file the same way as a sale.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid = (_auo_param.CashNo + "        ").Substring(0, 8);                                         //收银台号;
            string operid = (_auo_param.OperNo + "        ").Substring(0, 8);                                         //操作员号;
            string trans;                                         //交易;
            string amount;
            string request;

            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "06";               
            // The request holds only the header; the amount computed above is not sent.
            request = posid + operid + trans + new string(' ', 556 - posid.Length - operid.Length - trans.Length);
            StringBuilder response = new StringBuilder(180);
            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("结算失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "结算失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                    Km_Log.WriteLog("结算成功!---[" + lid + "]");
                    string P_TackSingleFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(P_TackSingleFile))
                    {
                        _auo_param.PrintFile = P_TackSingleFile;
                    }
                    _auo_param.msg = "结算成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }

        /// <summary>
        /// Sign-in, code "05", sending only the header. Unlike the other successful operations, it
        /// never sets PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            //封送参数;
            _auo_param = auo_param;

            Int64 lid;
            string posid = (_auo_param.CashNo + "        ").Substring(0, 8);                                         //收银台号;
            // The long run of padding spaces still gives 8 characters after Substring, the same
            // width as in every other method.
            string operid = (_auo_param.OperNo + "                                                                                                                                                                                                                                                                                            ").Substring(0, 8);                                         //操作员号;
            string trans;                                         //交易;
            string amount;
            string request;
            int k = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = k.ToString("000000000000"); //交易金额
            trans = "05";               
            request = posid + operid + trans + new string(' ', 556 - posid.Length - operid.Length - trans.Length);
            StringBuilder response = new StringBuilder(180);
            try
            {
                lid = BankTrans(request, response);
                if (response.ToString().Substring(0, 2) != "00")  //返回为不正确;
                {
                    Km_Log.WriteLog("签到失败：[" + response.ToString().Substring(0, 2) + "],描述" + RespDesc(response) + "!---[" + lid + "]" + "传入参数: trans = " + trans + ",posid = " + posid + ",operid = " + operid);
                    _auo_param.msg = "签到失败" + RespDesc(response);
                    k = -1;
                }
                else  //返回为正确;
                {
                    // A successful sign-in only logs the result and sets the message; there is no
                    // receipt-file step.
                    Km_Log.WriteLog("签到成功!---[" + lid + "]");
                    _auo_param.msg = "签到成功";
                    k = 1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                k = -1;
            }
            return k;
        }
    }
}
