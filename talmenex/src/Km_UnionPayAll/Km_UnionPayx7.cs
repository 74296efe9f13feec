/*
 * Drives a card-terminal library through its single CardTrans entry point for seven point-of-sale
 * operations: balance inquiry, void, refund, sale, receipt reprint, settlement and transaction
 * lookup. Each override first stores its parameter object in _auo_param and stops with -1 if
 * sldll.dll is not in the current directory. It may then show modal dialogs to pick a payment way
 * or collect original-transaction data, and it concatenates a fixed-width request whose first two
 * characters are the transaction type. The reply's first six characters decide the outcome:
 * "000000" is success, and anything else is reported with that code and the 40 characters after
 * it. Each operation returns 1 on success or -1 otherwise and leaves a message in msg.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayx7 : Km_UnionPayClass
    {

        public static string UnionType = "X7:新利RUNPOS-MISPOS_V2.39*Km_UnionPayx7";
        /// <summary>
        /// Static initialiser, so the path is fixed from the working directory at the moment the
        /// class is first used; later changes to Environment.CurrentDirectory do not move it.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Read only by UnionPay_Sale, where UNIONPAY/paycode equal to "1" makes the F2 option ask
        /// for a code; any other value skips that dialog, and "0" is passed as the fallback.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// Parameter object of the call in progress; every public method overwrites it before
        /// anything else, so one instance works on one operation at a time, and msg, PrintFile and
        /// CardNo are set through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;



        /// <summary>
        /// Ansi marshalling sends the request in the system codepage, and the StringBuilder is
        /// passed as a writable buffer sized by its capacity, which is why every caller creates it
        /// with capacity 500. The integer result is only logged; success is judged from the text
        /// written into outstr.
        /// </summary>
        [DllImport("sldll.dll", EntryPoint = "CardTrans",
        CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static int CardTrans(string instr, StringBuilder outstr);



        //余额查询
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The relative path is checked against the current directory; when the file is absent,
            // no request is built and CardTrans is never called.
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string strinput;
            // The number from NewPayOrderNo(0) is followed by 46 spaces, so the next field begins
            // at that number's length plus 46.
            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            // Balance request: type 03, a 12-digit amount of all zeros, and blank slots where
            // other operations put the original serial, cashier and operator.
            strinput = "03" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            strinput = strinput + new string(' ', 15) + new string(' ', 6) + new string(' ', 8);
            // "H" is the same payment-way flag the card paths of Sale and Return use; the trailing
            // 37 spaces occupy the block Sale fills with discount data.
            strinput = strinput + "H" + PayOrderNo + new string(' ', 37);
            // The 104-space block here is where Sale and Return place a scanned code; the
            // remaining blocks are blank for every operation in this class.
            strinput = strinput + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            int i;
            StringBuilder outstr = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Balance传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Balance传出参数：" + i.ToString() + "**" + outstr, null);
                // The && short-circuits, so an empty reply skips this Substring, but the failure
                // branch then calls Substring(0, 6) on empty text, which throws
                // ArgumentOutOfRangeException and ends in the catch block; any reply shorter than
                // 46 characters also ends there.
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    _auo_param.msg = "查余成功!";
                    Km_Log.WriteLog("UnionPay", "查余成功！", null);
                    return 1;
                }
                // Reply layout used for failures: a 6-character result code followed by a
                // 40-character description.
                _auo_param.msg = "查询余额失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "查询余额失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                return -1;

            }

            catch (Exception e)
            {
                // Any exception inside the try, including a short reply or a failing native call,
                // is turned into -1 with the exception text in msg.
                string strmessage = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                return -1;
            }
        }

        //撤消交易
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strinput;
            int i;
            string strrows;
            string strowmemo;
            // RetType carries the operation label only while the dialog is open and is reset to
            // empty right after, whether or not the user cancels.
            _auo_param.RetType = "撤消交易";

            // The dialog is asked for a 6-wide original serial number. Its value is right-aligned
            // in 6 characters, so every later field keeps its place.
            Km_UnionRetMemoBankForm_new FRM = new Km_UnionRetMemoBankForm_new(_auo_param, "POS流水号_6");
            FRM.ShowDialog();

            _auo_param.RetType = "";
            // An empty Returns is treated as cancel, and nothing is sent to the terminal.
            if (FRM.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // A value longer than six keeps only its last six characters: "1234567" becomes
            // "234567".
            strowmemo = (new string(' ', 6) + FRM.OrgSerialNo).Substring((new string(' ', 6) + FRM.OrgSerialNo).Length - 6, 6);

            string TotalFee;
            // SaleMoney is parsed as a double, scaled to cents, rounded to the nearest integer by
            // Convert.ToInt32 and zero-padded to 12 digits, so "12.34" gives 1234 and
            // "000000001234". This runs before the try block, so a non-numeric amount or cents
            // above Int32.MaxValue throw to the caller instead of setting msg.
            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");

            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            string oRG2;
            string oRG3;
            string oRG4;
            // Right-aligned in 10 characters: CashNo "7" becomes nine spaces and "7", a longer
            // value keeps its last ten characters, and a null concatenates as empty, giving ten
            // spaces.
            oRG3 = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            oRG4 = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // Fifteen blanks fill the slot that UnionPay_Return uses for the original reference.
            oRG2 = new string(' ', 15);

            // Void request: type 02, the sale amount, then the six-character original serial in
            // the slot the other requests leave blank, followed by cashier and operator.
            strinput = "02" + TotalFee + strowmemo + oRG3 + oRG4 + oRG2 + new string(' ', 6) + new string(' ', 8);
            strinput = strinput + "H" + PayOrderNo + new string(' ', 37);
            strinput = strinput + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);


            StringBuilder outstr = new StringBuilder(500);


            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Recall 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Recall 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    // PrintFile is only assigned when the receipt file exists; otherwise it keeps
                    // whatever value it had.
                    strrows = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (File.Exists(strrows))
                    {
                        _auo_param.PrintFile = strrows;
                    }

                    _auo_param.msg = "撤销成功!";
                    i = 1;
                    // Jumps past the failure lines; the value CardTrans returned in i is replaced
                    // by 1.
                    goto Exitprogram;
                }
                _auo_param.msg = "撤消交易失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "撤消交易失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;
        }
        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strinput;
            int i;
            string orgvoucher = "";
            string orgvoucherno = "";

            string startreturns = "";
            string jh;
            string pch;

            //收付款标志

            string PayWayFlag;
            // int.Parse runs outside the try, so a non-numeric MobilePay throws to the caller;
            // values of 2 or more offer the payment-way dialog, and smaller ones keep the card
            // refund with type 09.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway FRM = new Km_UnionPayway(_auo_param);
                FRM.ShowDialog();
                PayWayFlag = FRM.Returns;
            }
            else
            {
                PayWayFlag = "";
            }
            string StartType = "09";
            string PayWay = "H";
            // F2 choice: type 73 with flag "U", and the code entered in Km_UnionPaywayInfo("W1")
            // goes into the 104-character block while the original-transaction fields stay blank.
            if (PayWayFlag == "微信支付宝(F2)")
            {
                StartType = "73";
                PayWay = "U";
                Km_UnionPaywayInfo FRM = new Km_UnionPaywayInfo("W1");
                FRM.ShowDialog();
                startreturns = FRM.Returns;
                if (startreturns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }
            }
            else
            {
                _auo_param.RetType = "退货";
                // Any other choice, including an empty one, takes the card refund path and asks
                // for the original transaction's data.
                Km_UnionRetMemoBankForm_new FRM = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                FRM.ShowDialog();
                _auo_param.RetType = "";
                if (FRM.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                // OrgSerialNo later fills the 15-character slot and OrgAuthId the 8-character slot
                // of the request.
                orgvoucherno = FRM.OrgSerialNo;
                orgvoucher = FRM.OrgAuthId;
            }

            string oRG2;
            string oRG3;
            string oRG4;
            oRG3 = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            oRG4 = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            oRG2 = new string(' ', 15);


            //金额
            string TotalFee;
            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");

            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            jh = "";
            pch = "";

            // jh and pch are empty, so these give six blanks each; oRG2 is already 15 blanks and
            // stays unchanged.
            jh = (new string(' ', 6) + jh).Substring((new string(' ', 6) + jh).Length - 6, 6);
            oRG2 = (new string(' ', 15) + oRG2).Substring((new string(' ', 15) + oRG2).Length - 15, 15);
            pch = (new string(' ', 6) + pch).Substring((new string(' ', 6) + pch).Length - 6, 6);

            // Right-aligned like the cashier fields: a 12-character value gets three leading
            // spaces, and an empty one (F2 path) gives 15 blanks.
            orgvoucherno = (new string(' ', 15) + orgvoucherno).Substring((new string(' ', 15) + orgvoucherno).Length - 15, 15);
            orgvoucher = (new string(' ', 8) + orgvoucher).Substring((new string(' ', 8) + orgvoucher).Length - 8, 8);
            // Refund layout: type, amount, six blanks, cashier, operator, 15-character original
            // value, six blanks, then the 8-character value.
            strinput = StartType + TotalFee + jh + oRG3 + oRG4 + orgvoucherno + new string(' ', 6) + orgvoucher;
            strinput = strinput + PayWay + PayOrderNo + new string(' ', 37);
            // startreturns is left-aligned in the 104-character block; text longer than 104 makes
            // the space count negative, and new string throws ArgumentOutOfRangeException before
            // the try.
            strinput = strinput + startreturns + new string(' ', 104 - startreturns.Length) + new string(' ', 2) + oRG2 + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + pch + new string(' ', 6) + new string(' ', 12);

            StringBuilder outstr = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Return 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Return 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    // The variable is reused for the receipt path; its request value is no longer
                    // needed once the call has returned.
                    startreturns = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (File.Exists(startreturns))
                    {
                        _auo_param.PrintFile = startreturns;
                    }
                    _auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "退货成功!", null);
                    i = 1;
                    goto Exitprogram;
                }
                _auo_param.msg = "退货失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "退货失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;
        }
        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strinput;
            int i;
            string startreturns = "";

            string cshcashno;
            string csloperno;
            string orowmess;

            // Same right-alignment to ten characters as the other operations: longer values lose
            // their leading characters.
            cshcashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            csloperno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            string TotalFee;
            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");

            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);

            // Blank 37-character block unless one of the discount options below fills it.
            orowmess = new string(' ', 37);
            string StartType = "01";
            string PayWay = "H";

            string PayWayFlag = "";
            // int.Parse runs outside the try; RetType is reset after the dialog even though this
            // method does not set it.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway FRM = new Km_UnionPayway(_auo_param);
                FRM.ShowDialog();
                PayWayFlag = FRM.Returns;
                _auo_param.RetType = "";
            }

            // Each option is matched by exact text, and since all four tests compare the same
            // PayWayFlag with different literals, at most one branch runs; an unmatched or empty
            // choice leaves the card sale with type 01.
            if (PayWayFlag == "微信支付宝(F2)")
            {
                PayWay = "U";
                StartType = "72";
                // Only with paycode "1" is a code entered; otherwise startreturns stays empty and
                // the 104-character block is all blanks.
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    Km_UnionPaywayInfo FRM = new Km_UnionPaywayInfo("W");
                    FRM.ShowDialog();
                    startreturns = FRM.Returns;
                    if (startreturns == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                }
            }

            // F3 keeps the card sale (type 01, "H") but puts the discount text left-aligned in the
            // 37-character block; text longer than 37 gives a negative count and throws before the
            // try.
            if (PayWayFlag == "优惠立减银行卡(F3)")
            {
                PayWay = "H";
                StartType = "01";
                Km_YhqInfo FRM = new Km_YhqInfo();
                FRM.ShowDialog();
                if (FRM.Returns == "")
                {
                    _auo_param.msg = "取消银行卡优惠立减交易操作";
                    return -1;
                }
                orowmess = FRM.Returns + new string(' ', 37 - FRM.Returns.Length);
            }

            // F4 is the "U" path with type 72 and discount text, without the code dialog, so the
            // 104-character block stays blank.
            if (PayWayFlag == "优惠立减扫码付(F4)")
            {
                PayWay = "U";
                StartType = "72";
                Km_YhqInfo FRM = new Km_YhqInfo();
                FRM.ShowDialog();
                if (FRM.Returns == "")
                {
                    _auo_param.msg = "取消优惠立减扫码付交易操作";
                    return -1;
                }
                orowmess = FRM.Returns + new string(' ', 37 - FRM.Returns.Length);
            }

            // F5 uses flag "H" with type 66 and the same discount-text handling as F3 and F4.
            if (PayWayFlag == "优惠立减云闪付(F5)")
            {
                PayWay = "H";
                StartType = "66";
                Km_YhqInfo FRM = new Km_YhqInfo();
                FRM.ShowDialog();
                if (FRM.Returns == "")
                {
                    _auo_param.msg = "取消优惠立减云闪付交易操作";
                    return -1;
                }
                orowmess = FRM.Returns + new string(' ', 37 - FRM.Returns.Length);
            }

            // Sale layout: type, amount, six blanks, cashier, operator, then blank slots up to the
            // payment-way flag.
            strinput = StartType + TotalFee + new string(' ', 6) + cshcashno + csloperno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8);
            strinput = strinput + PayWay + PayOrderNo + orowmess;
            strinput = strinput + startreturns + new string(' ', 104 - startreturns.Length) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            StringBuilder outstr = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Sale 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Sale 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    string navol;
                    string noronv;
                    // Card-path reply: 19 characters from index 64 and 12 from index 89; a reply
                    // shorter than 101 characters throws and ends in the catch block.
                    if (PayWay == "H")
                    {
                        navol = outstr.ToString().Substring(64, 19);
                        noronv = outstr.ToString().Substring(89, 12);
                    }
                    else
                    {
                        navol = outstr.ToString().Substring(64, 19);
                        // The byte count is taken in the system ANSI codepage while Substring
                        // counts characters, so double-byte text makes these two measures differ.
                        // If there are more than 370 bytes, the merchant order number is read as
                        // up to 96 characters from 273; otherwise everything from 273 to the end is
                        // taken.
                        if (Encoding.Default.GetByteCount(outstr.ToString()) > (370))
                        {
                            // For a 400-character ASCII reply, Math.Min(96, 127) takes characters
                            // 273 to 368; a 300-character reply falls to the else branch and takes
                            // the last 27. A reply shorter than 273 characters throws and is
                            // reported by the catch block.
                            noronv = outstr.ToString().Substring(273, Math.Min(96, outstr.ToString().Length - 273)).Trim();
                        }
                        else
                        {
                            noronv = outstr.ToString().Substring(273, outstr.ToString().Length - 273).Trim();
                        }
                    }
                    // Both values are joined into one labelled text in CardNo, which is also
                    // logged.
                    _auo_param.CardNo = "卡号:" + navol + " 参考号/商户单号:" + noronv;
                    Km_Log.WriteLog("UnionPay", "X7.UnionPay_Sale CardNo：" + _auo_param.CardNo, null);

                    //打印流水收据
                    startreturns = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (File.Exists(startreturns))
                    {
                        _auo_param.PrintFile = startreturns;
                    }
                    _auo_param.msg = "消费成功!";
                    Km_Log.WriteLog("UnionPay", "消费成功!", null);
                    i = 1;
                    goto Exitprogram;
                }
                _auo_param.msg = "消费失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "消费失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;

        }

        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strinput;

            string cshcashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string csloperno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            string TotalFee;
            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");
            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);

            int i;

            // Reprint request: type 12 with the sale amount, cashier and operator; every other
            // field is blank and the flag is "H".
            strinput = "12" + TotalFee + new string(' ', 6) + cshcashno + csloperno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8);
            strinput = strinput + "H" + PayOrderNo + new string(' ', 37);
            strinput = strinput + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder outstr = new StringBuilder(500);
            string _notifystrs;
            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Reprint 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Reprint 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    // A receipt file present on success is offered for printing through PrintFile.
                    _notifystrs = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (File.Exists(_notifystrs))
                    {
                        _auo_param.PrintFile = _notifystrs;
                    }
                    _auo_param.msg = "重打印成功!";
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    i = 1;
                    goto Exitprogram;
                }
                _auo_param.msg = "重打印失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "重打印失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;

        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strinput;

            string cshcashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string csloperno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            string TotalFee;
            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");
            string PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);

            int i;

            // Settlement request: type 14, built exactly like the reprint request apart from the
            // type.
            strinput = "14" + TotalFee + new string(' ', 6) + cshcashno + csloperno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8);
            strinput = strinput + "H" + PayOrderNo + new string(' ', 37);
            strinput = strinput + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder outstr = new StringBuilder(500);
            string _notifystrs;
            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Settle 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Settle 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    
                    _notifystrs = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    // PrintFile is only set when the receipt file exists.
                    if (File.Exists(_notifystrs))
                    {
                        _auo_param.PrintFile = _notifystrs;
                    }
                    _auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("UnionPay", "结算成功!", null);
                    i = 1;
                    goto Exitprogram;
                }
                _auo_param.msg = "结算失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "结算失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;

        }

        //查询流水
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string strinput;
            string TotalFee;
            string PayOrderNo;
            string cshcashno;
            string csloperno;
            int i;
            string StartType = "";

            string strrows;
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            //类型
            StartType = "15";

            string PayWay = "H";
            //收付款标志
            string PayWayFlag = "";
            // RetType is "查流水" only while the payment-way dialog is open and is cleared
            // afterwards; int.Parse runs outside the try.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                _auo_param.RetType = "查流水";
                Km_UnionPayway FRM = new Km_UnionPayway(_auo_param);
                FRM.ShowDialog();
                PayWayFlag = FRM.Returns;
                _auo_param.RetType = "";
            }

            // This choice switches the lookup to type 74 with flag "U"; any other or empty choice
            // keeps type 15 with "H".
            if (PayWayFlag == "聚合支付(订单查询)(F2)")
            {
                StartType = "74";
                PayWay = "U";

            }



            cshcashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            csloperno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            TotalFee = (Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100)).ToString("000000000000");

            PayOrderNo = NewPayOrderNo(0) + new string(' ', 46);

            // PayWay is appended at the end of this first part instead of the start of the next,
            // which puts it at the same position as in the other requests.
            strinput = StartType + TotalFee + new string(' ', 6) + cshcashno + csloperno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + PayWay;
            strinput = strinput + PayOrderNo + new string(' ', 37);
            strinput = strinput + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            strinput = strinput + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            StringBuilder outstr = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Search_Sale 传入参数：" + strinput, null);
                i = CardTrans(strinput, outstr);
                Km_Log.WriteLog("UnionPay", "X7.UnionPay_Search_Sale 传出参数：" + i.ToString() + "**" + outstr, null);
                if ((outstr.ToString() != string.Empty) && (outstr.ToString().Substring(0, 6) == "000000"))
                {
                    // On success PrintFile points at the receipt file only if it exists.
                    strrows = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (File.Exists(strrows))
                    {
                        _auo_param.PrintFile = strrows;
                    }
                    _auo_param.msg = "查询流水成功!";
                    Km_Log.WriteLog("UnionPay", "结算成功!", null);
                    i = 1;
                    goto Exitprogram;
                }
                _auo_param.msg = "查询流水失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "查询流水失败!返回码：" + outstr.ToString().Substring(0, 6) + "返回码描述：" + outstr.ToString().Substring(6, 40), null);
                i = -1;
            }
            catch (Exception e)
            {
                string strmessage = "UnionPay_Search_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmessage, null);
                _auo_param.msg = "提示:" + strmessage;
                i = -1;
            }

        Exitprogram:
            return i;
        }

    }

}
