/*
 * Drives a payment terminal through the native CreditTrans entry of C:\bankpos\bankpos.dll, with
 * one override each for sale, return, void, balance, settlement, sign-in, two reprints and a
 * query. Each method stores the caller's Km_UnionPayParm in _auo_param. Where needed it asks the
 * cashier through modal forms for the payment channel or the original transaction's data, then
 * builds a fixed-width text request whose 21st character is a one-letter operation code. The
 * request goes to CreditTrans while the process current directory is C:\bankpos. Results go back
 * only through the parameter object (msg, CardNo, PrintFile) and an int of 1 or -1.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

// 添加JSON文件处理DLL的引用
using Newtonsoft.Json;


// 添加位图DLL处理文件的引用

using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every public method follows the same shape: check the DLL file, build the request, call
    /// CreditTrans, interpret Result and the response text. The only instance state is _auo_param.
    /// </summary>
    public class Km_UnionPayo3 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor string with colon- and asterisk-separated parts; the part after
        /// the asterisk matches this class name.
        /// </summary>
        public static string UnionType = "O3:BANKPOS_V1.60*Km_UnionPayo3";
        #region "银联交易"
        /// <summary>
        /// Holds the parameter object of the most recent call, and every method overwrites it on
        /// entry. Methods write msg, CardNo, PrintFile and RetType back into it, so the caller
        /// reads results from the same object it passed in. Forms such as Km_UnionPayway receive it
        /// as well.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;
        /// <summary>
        /// 【供应】 
        ///     查询余额交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // CreditTrans is bound by DllImport to this absolute path, and the library is loaded
            // only on the first call. Checking the file first turns a missing library into a
            // message and -1 instead of a DllNotFoundException at the call.
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string mchid = "";  //接收字符串  

            subtype = "001";

            int Result;
            // Amount is sent in the smallest currency unit, e.g. 12.34 becomes 1234.
            // Convert.ToInt32 rounds half to even, and a product beyond the int range throws
            // OverflowException outside the try block.
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Zero-pads to 12 digits, e.g. 1234 gives "000000001234"; a negative amount would gain
            // a leading minus and become 13 characters.
            amount = sale_money.ToString("000000000000");
            // Right-pads to exactly 10 characters, so "C01" becomes "C01" plus 7 spaces. A value
            // longer than 10 makes the count negative, and new string throws
            // ArgumentOutOfRangeException before the try block, so it reaches the caller.
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            // "001" becomes "001" plus 3 spaces, filling the 6-character subtype slot.
            subtype = subtype + new string(' ', 6 - subtype.Length);

            // mchid is empty on this path, so the slot is 30 spaces.
            mchid = mchid + new string(' ', 30 - mchid.Length);

            StringBuilder InData = new StringBuilder(cashno + operno + "I" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            // Response buffer with room for 512 characters. The DLL writes into it, and the text
            // is read back through ToString.
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Balance 传入参数:" + InData.ToString());
                // The process-wide current directory is switched to C:\bankpos only around the
                // native call. If CreditTrans throws, the restore on the next line is skipped and
                // the directory stays at C:\bankpos.
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Balance 传出参数:" + OutData.ToString());
                // Only a zero Result counts as success here; the response text is logged but not
                // inspected, and CardNo and PrintFile stay unchanged.
                if (Result == 0)
                {
                    _auo_param.msg = "查询余额成功!";
                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                // Only exceptions raised inside the try land here; the caller gets -1 and msg
                // carries the exception text with a prefix.
                string strMessage = "UnionPay_Balance 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    撤销交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string OldSerialNo = "";
            string returntype = "";  //接收字符串  

            string mchid = "";  //接收字符串  

            subtype = "001";

            // MobilePay must parse as an integer. A non-numeric value throws FormatException
            // outside the try, and values of 2 or more let the cashier pick a payment channel.
            if (int.Parse(_auo_param.MobilePay) >= 2)  /// （2014-12-23）
            {
                Km_UnionPayway nfo = new Km_UnionPayway(_auo_param);
                nfo.ShowDialog();
                returntype = nfo.Returns;
            }

            // Only the F2 choice switches the void to subtype 005. F3, a cancelled dialog ("") or
            // no dialog at all leave 001.
            if (returntype == "微信支付宝(F2)")
            {
                subtype = "005";
            }
            else
            {
                subtype = "001";
            }


            // RetType is set only while the form is open and is cleared right after, so later
            // calls do not inherit the label.
            _auo_param.RetType = "撤消交易";

            // The form is given a field prompt string; an empty Returns means the cashier
            // cancelled, and the void stops before any DLL call.
            Km_UnionRetMemoBankForm_new ist = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/");
            ist.ShowDialog();
            _auo_param.RetType = "";
            if (ist.Returns == "")
            {
                _auo_param.msg = "取消银联撤销操作";
                return -1;
            }

            // The original voucher number from the form goes into the request right after the
            // subtype.
            OldSerialNo = ist.OrgSerialNo;

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Same layout as the others, with the original serial number after the subtype and 44
            // spaces instead of 50. With a 6-character serial the request stays 199 characters
            // long.
            StringBuilder InData = new StringBuilder(cashno + operno + "D" + amount + subtype + OldSerialNo + new string(' ', 44) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传出参数:" + OutData.ToString());
                if (Result == 0)
                {
                    // Result 0 is not enough: the first two response characters must be "00". A
                    // response shorter than 2 characters makes Substring throw, which the catch
                    // turns into -1.
                    if (OutData.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "撤销交易失败！响应码：" + OutData.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "撤销交易失败！响应码：" + OutData.ToString().Substring(0, 2));
                        return -1;
                    }

                    // Characters 2 through 20 of the response are taken as the card number. This
                    // needs at least 21 characters of response, otherwise Substring throws into
                    // the catch.
                    _auo_param.CardNo = OutData.ToString().Substring(2, 19);

                    // The receipt file is only attached if present. A missing file is logged, but
                    // the transaction still returns 1 with PrintFile left as it was.
                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Recall 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    打印上笔交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string mchid = "";  //接收字符串  

            subtype = "001";

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Operation letter 0 with the standard 199-character layout. Success is judged by
            // Result alone, without a response-code check.
            StringBuilder InData = new StringBuilder(cashno + operno + "0" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传出参数:" + OutData.ToString());
                if (Result == 0)
                {
                    // Reprint and settlement, like void, return and sale, point PrintFile at the
                    // same fixed receipt file path.
                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Reprint 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    重打指定交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string mchid = "";  //接收字符串  

            subtype = "001";

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Operation letter P with the standard layout; the log lines reuse the
            // UnionPay_Reprint label.
            StringBuilder InData = new StringBuilder(cashno + operno + "P" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传出参数:" + OutData.ToString());
                if (Result == 0)
                {
                    // Success depends only on Result; PrintFile is set if the receipt file exists.
                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Reprint 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    退货交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string subtype;
            string amount;
            string cashno;
            string operno;

            string mchid = "";
            string OldAuthId = "";
            string returntype = "";


            // The return/void choice comes before the DLL check. Cancelling returns -1 with no
            // file access, and choosing void hands the whole call to UnionPay_Recall, which does
            // its own check and dialogs.
            Km_UnionRetTypeSelect kkk = new Km_UnionRetTypeSelect();
            kkk.ShowDialog();
            if (kkk.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (kkk.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            // Reached only for a real return; both branches below call the DLL.
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            // Same MobilePay gate as in void and sale; a non-numeric value throws before any try
            // block.
            if (int.Parse(_auo_param.MobilePay) >= 2)  /// （2014-12-23）
            {
                Km_UnionPayway nfo = new Km_UnionPayway(_auo_param);
                nfo.ShowDialog();
                returntype = nfo.Returns;
            }


            // Both QR channels take this branch and are sent with subtype 005 and the W1 info
            // form.
            if (returntype == "微信支付宝(F2)" || returntype == "银联二维码(F3)")
            {

                // The W1 form's Returns becomes the mchid field; an empty Returns cancels the
                // return with -1.
                Km_UnionPaywayInfo rtffo = new Km_UnionPaywayInfo("W1");
                rtffo.ShowDialog();
                if (rtffo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }
                else
                {
                    mchid = rtffo.Returns;
                }


                // Subtype 005 here covers F3 as well, unlike sale, which sends 007 for F3.
                subtype = "005";

                int Result;
                int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                amount = sale_money.ToString("000000000000");
                cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
                operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
                subtype = subtype + new string(' ', 6 - subtype.Length);

                // In this layout mchid is 40 characters wide, not 30. With 12 + 62 spaces of
                // filler the record is 10+10+1+12+6+12+6+62+40+40, which comes to 199 characters.
                // OldAuthId is always empty here and is padded to its 6-character slot.
                mchid = mchid + new string(' ', 40 - mchid.Length);

                string reqstr = cashno + operno + "R" + amount + subtype + new string(' ', 12) + OldAuthId + new string(' ', 6 - OldAuthId.Length) + new string(' ', 62) + mchid + new string(' ', 40);
                StringBuilder InData = new StringBuilder(reqstr);
                StringBuilder OutData = new StringBuilder(512);

                try
                {
                    Km_Log.WriteLog("UnionPay", "UnionPay_Return 传入参数:" + InData.ToString());
                    Directory.SetCurrentDirectory(@"C:\bankpos");
                    Result = CreditTrans(InData, OutData);
                    Directory.SetCurrentDirectory(Km_Log.AppDir);

                    Km_Log.WriteLog("UnionPay", "UnionPay_Return 传出参数:" + OutData.ToString());
                    if (Result == 0)
                    {
                        // Same response-code and card-number parsing as void and sale; a short
                        // response throws into the catch below.
                        if (OutData.ToString().Substring(0, 2) != "00")
                        {
                            _auo_param.msg = "退货交易失败！响应码：" + OutData.ToString().Substring(0, 2);
                            Km_Log.WriteLog("UnionPay", "退货交易失败！响应码：" + OutData.ToString().Substring(0, 2));
                            return -1;
                        }

                        _auo_param.CardNo = OutData.ToString().Substring(2, 19);

                        // Receipt handling matches the other card transactions: a missing file is
                        // logged only.
                        const string printname = @"C:\bankpos\toprint.txt";
                        if (File.Exists(printname))
                        {
                            _auo_param.PrintFile = printname;
                        }
                        else
                        {
                            Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                        }

                        return 1;
                    }

                    _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                    return -1;
                }
                catch (Exception ex)
                {
                    string strMessage = "UnionPay_Return 异常：" + ex.Message.ToString();

                    Km_Log.WriteLog("UnionPay", strMessage);
                    _auo_param.msg = "提示:" + strMessage;
                    return -1;
                }
            }



            // Card-return branch, reached when no QR channel was chosen; mchid is still empty and
            // becomes 30 spaces below.
            subtype = "001";

            _auo_param.RetType = "退货";
            // The prompt string lists the fields the form asks for. The values come back as
            // OrgSerialNo, OrgReferNo and OrgAuthId, inserted without padding.
            Km_UnionRetMemoBankForm_new ist = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/原参考号_12/原交易时间_14/");
            ist.ShowDialog();
            _auo_param.RetType = "";
            if (ist.Returns == "")
            {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }

            int Result1;
            int sale_money1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money1.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // The fixed parts total 167 characters, so with values of 6, 12 and 14 characters from
            // the form the request is 199 long. Shorter or longer form values shift every later
            // field.
            string xxx = cashno + operno + "R" + amount + subtype + new string(' ', 12) + ist.OrgSerialNo + new string(' ', 6) + ist.OrgReferNo + ist.OrgAuthId + mchid + new string(' ', 80);
            StringBuilder InData1 = new StringBuilder(xxx);
            StringBuilder OutData1 = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传入参数:" + InData1.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result1 = CreditTrans(InData1, OutData1);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传出参数:" + OutData1.ToString());
                if (Result1 == 0)
                {
                    // Card returns also require response code "00" before the card number is read
                    // from characters 2 to 20.
                    if (OutData1.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "退货交易失败！响应码：" + OutData1.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "退货交易失败！响应码：" + OutData1.ToString().Substring(0, 2));
                        return -1;
                    }

                    // Requires a response of at least 21 characters; otherwise Substring throws
                    // into the catch.
                    _auo_param.CardNo = OutData1.ToString().Substring(2, 19);

                    // Attaches the receipt file when it exists; a missing file is logged and the
                    // return still succeeds.
                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result1.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result1.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Return 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    消费交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;

            string mchid = "";
            string returntype = "";  //接收字符串  

            subtype = "001";


            // RetType carries the sale label only while the channel dialog may be open and is
            // cleared afterwards. It is set even when MobilePay is below 2 and no dialog appears.
            _auo_param.RetType = "消费";
            if (int.Parse(_auo_param.MobilePay) >= 2)  /// （2014-12-23）
            {
                Km_UnionPayway nfo = new Km_UnionPayway(_auo_param);
                nfo.ShowDialog();
                returntype = nfo.Returns;
            }
            // F2 maps to 005 and F3 to 007. Any other result, including a cancelled dialog, keeps
            // 001 and proceeds as a card sale rather than aborting.
            if (returntype == "微信支付宝(F2)")
            {
                subtype = "005";
            }
            else if (returntype == "银联二维码(F3)")
            {
                subtype = "007";
            }


            _auo_param.RetType = "";

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Operation letter C with the standard 199-character layout and an empty 30-space
            // mchid.
            StringBuilder InData = new StringBuilder(cashno + operno + "C" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传出参数:" + OutData.ToString());
                if (Result == 0)
                {
                    // A sale succeeds only with Result 0 and response code "00"; any other code is
                    // reported with its two characters in msg.
                    if (OutData.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "消费交易失败！响应码：" + OutData.ToString().Substring(0, 2);
                        Km_Log.WriteLog("UnionPay", "消费交易失败！响应码：" + OutData.ToString().Substring(0, 2));
                        return -1;
                    }

                    // Card number from response characters 2 to 20; the same 21-character minimum
                    // applies.
                    _auo_param.CardNo = OutData.ToString().Substring(2, 19);

                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Sale 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;

            string mchid = "";
            string returntype = "";  //接收字符串  

            // Without this dialog, returntype stays empty and the card query path below is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)  /// （2014-12-23）
            {
                Km_UnionPayway nfo = new Km_UnionPayway(_auo_param); 
                nfo.ShowDialog();
                returntype = nfo.Returns;
            }


            if (returntype == "微信支付宝(F2)" || returntype == "银联二维码(F3)")
            {
                Km_UnionPaywayInfo rtffo;
                // F2 opens the info form with W1 and F3 with N1, yet both are sent with subtype
                // 005.
                if (returntype == "微信支付宝(F2)")
                {
                    rtffo = new Km_UnionPaywayInfo("W1");
                }
                else
                {
                    rtffo = new Km_UnionPaywayInfo("N1");
                }
                rtffo.ShowDialog();
                if (rtffo.Returns == "")
                {
                    // An empty form result returns 1 without calling the DLL or setting msg, the
                    // same value a completed query returns.
                    return 1;
                }
                else
                {
                    mchid = rtffo.Returns;
                }


                subtype = "005";


                int Result;
                int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
                amount = sale_money.ToString("000000000000");
                cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
                operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
                subtype = subtype + new string(' ', 6 - subtype.Length);

                // As in QR returns, mchid fills a 40-character slot here.
                mchid = mchid + new string(' ', 40 - mchid.Length);

                // Widths 10+10+1+12+6+80+40+40 again total 199, with operation letter G and the
                // form result in the 40-character field.
                string reqstr = cashno + operno + "G" + amount + subtype + new string(' ', 80) + mchid + new string(' ', 40);
                StringBuilder InData = new StringBuilder(reqstr);
                StringBuilder OutData = new StringBuilder(512);

                try
                {
                    Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传入参数:" + InData.ToString());
                    Directory.SetCurrentDirectory(@"C:\bankpos");
                    Result = CreditTrans(InData, OutData);
                    Directory.SetCurrentDirectory(Km_Log.AppDir);

                    Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传出参数:" + OutData.ToString());
                    // Success depends on Result alone. The response is only logged, and CardNo and
                    // PrintFile are not touched.
                    if (Result == 0)
                    {
                        return 1;
                    }

                    _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                    return -1;
                }
                catch (Exception ex)
                {
                    string strMessage = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();

                    Km_Log.WriteLog("UnionPay", strMessage);
                    _auo_param.msg = "提示:" + strMessage;
                    return -1;
                }
            }

            // Card path, taken when no QR channel was chosen: standard layout with subtype 001 and
            // an empty mchid.
            subtype = "001";


            int Result1;
            int sale_money1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money1.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Sends operation letter R in the standard 199-character layout with no
            // original-transaction fields.
            StringBuilder InData1 = new StringBuilder(cashno + operno + "R" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData1 = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传入参数:" + InData1.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result1 = CreditTrans(InData1, OutData1);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale 传出参数:" + OutData1.ToString());
                // As on the QR path, only Result decides, and the response text is not parsed.
                if (Result1 == 0)
                {
                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result1.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result1.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///    结算交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string mchid = "";  //接收字符串  

            subtype = "001";

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Operation letter S with the standard layout; SaleMoney is still encoded into the
            // amount field.
            StringBuilder InData = new StringBuilder(cashno + operno + "S" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传出参数:" + OutData.ToString());
                // Settlement succeeds on Result 0 alone and attaches the receipt file if present.
                if (Result == 0)
                {
                    const string printname = @"C:\bankpos\toprint.txt";
                    if (File.Exists(printname))
                    {
                        _auo_param.PrintFile = printname;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "找不到打印件：" + printname);
                    }

                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Settle 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }

        /// <summary>
        /// 【供应】 
        ///   签到交易
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\bankpos\bankpos.dll"))
            {
                _auo_param.msg = @"C:\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string subtype;
            string amount;
            string cashno;
            string operno;
            string mchid = "";  //接收字符串  

            subtype = "001";

            int Result;
            int sale_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = sale_money.ToString("000000000000");
            cashno = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            operno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            subtype = subtype + new string(' ', 6 - subtype.Length);

            mchid = mchid + new string(' ', 30 - mchid.Length);

            // Operation letter N with the standard layout; the amount field is filled from
            // SaleMoney like every other request.
            StringBuilder InData = new StringBuilder(cashno + operno + "N" + amount + subtype + new string(' ', 50) + mchid + new string(' ', 80));
            StringBuilder OutData = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传入参数:" + InData.ToString());
                Directory.SetCurrentDirectory(@"C:\bankpos");
                Result = CreditTrans(InData, OutData);
                Directory.SetCurrentDirectory(Km_Log.AppDir);

                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传出参数:" + OutData.ToString());
                // Sign-in success depends only on Result; the response is logged and nothing is
                // written back except msg on failure.
                if (Result == 0)
                {
                    return 1;
                }

                _auo_param.msg = "刷卡交易失败！返回值：" + Result.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + Result.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                string strMessage = "UnionPay_Signin 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", strMessage);
                _auo_param.msg = "提示:" + strMessage;
                return -1;
            }
        }
        /// <summary>
        /// StdCall with CharSet.Ansi, so both StringBuilder buffers cross as ANSI character
        /// pointers. The return value is an int that callers treat as success only when it is 0.
        /// </summary>
        [DllImport(@"C:\bankpos\bankpos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "CreditTrans")]
        private static extern int CreditTrans(StringBuilder request, StringBuilder response);
        #endregion

    }
}
