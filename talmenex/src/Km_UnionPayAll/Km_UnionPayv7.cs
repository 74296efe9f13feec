/*
 * Drives a card and QR payment terminal through the native CreditTrans function for balance query,
 * sale, void (撤消), refund (退货), receipt reprint and settlement. Each public override stores the
 * caller's parameter object in _auo_param, checks that the native library file exists and collects
 * any extra input through modal dialogs. It then builds a fixed-width request string of cashier,
 * operator, command letter, 12-digit amount in cents, pay type, zeros and a 64-character field,
 * calls CreditTrans and reads the reply's first two characters as the status. On success it writes
 * the card number and print-file path back into the parameter object and returns 1. Any failure
 * sets msg and returns -1.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override reports through the shared parameter object: 1 means done, -1 means cancelled
    /// or failed, with a user-facing text left in msg in both cases.
    /// </summary>
    public class Km_UnionPayv7: Km_UnionPayClass
    {
        public static string UnionType = "V7:南京银石SOFTPOS_1.07*Km_UnionPayv7";

        /// <summary>
        /// Set at the start of each public method and used for the rest of that call; because it is
        /// the same object as the auo_param argument, writes through either name reach the caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// StringBuilder arguments are marshalled as ANSI character buffers: strin carries the
        /// request, and the library writes its reply into strout up to that builder's capacity.
        /// </summary>
        [DllImport("C:\\gmc\\softpos.dll", EntryPoint = "CreditTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CreditTrans(StringBuilder strin, StringBuilder strout);

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vmoney, vscore;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // Appending ten spaces then cutting to ten pads short numbers on the right and
            // truncates long ones, so the field is always exactly 10 characters; a null CashNo
            // concatenates as empty and yields ten spaces.
            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "I";     //查询余额命令   

            vmoney = new string('0', 12);
            vscore = new string('0', 12);
            // Request layout is 10 + 10 + 1 + 12 + 3 + 12 + 64 = 112 characters, and each method
            // in this class builds the same layout with different command, amount, pay type and
            // last field.
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney + "001" + vscore + "".PadRight(64, ' '));
            // Capacity 289 sizes the reply buffer the native call may fill; the reply offsets read
            // later, up to 213 in UnionPay_Sale, must fit inside it.
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                // The int result of CreditTrans is ignored; success is decided only from the reply
                // text, which is logged before it is checked.
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Balance：**** vsStrIn="+StrIn+"**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                // Substring(0,2) throws if the reply is shorter than two characters, and the catch
                // below then turns that into a -1 with the exception text in msg.
                if (StrOut.ToString().Substring(0,2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询余额失败!", null);
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
                
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Voids a sale: optionally asks for the pay channel, asks for the original transaction
        /// text, then sends command D with SaleMoney as the amount.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vmoney,vfile_name,  OrgSerialNo;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string wayStr = "";
            // MobilePay is parsed as an integer before any try block, so non-numeric text throws
            // to the caller; only values of 2 or more show the channel dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway newFrm = new Km_UnionPayway(_auo_param);
                newFrm.ShowDialog();
                wayStr = newFrm.Returns;
            }
            // Any text other than the three labels below, including the empty string left when no
            // dialog was shown, keeps the bank-card code 001.
            string vPayType = "001";   // 001银行卡 / 004微信 / 002银联二维码 / 003支付宝
            if (wayStr == "微信(F2)")
            {
                vPayType = "004";
            }
            else if (wayStr == "银联二维码(F3)")
            {
                vPayType = "002";
            }
            else if (wayStr == "支付宝(F4)")
            {
                vPayType = "003";
            }

            // RetType is set only while the original-transaction dialog is open and cleared right
            // after, whatever the user chose.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new newp = new Km_UnionRetMemoBankForm_new(_auo_param,"原交易要素_64/");
            newp.ShowDialog();
            _auo_param.RetType = "";
            if (newp.Returns =="")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // Trimmed text is padded and cut to exactly 64 characters, so longer input is silently
            // truncated rather than rejected.
            OrgSerialNo = (newp.OrgSerialNo.Trim() + new string(' ', 64)).Substring(0, 64);

            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "D";     

            
            //金额大小
            long iS = (System.Convert.ToInt64(System.Convert.ToDecimal(auo_param.SaleMoney) * 100));
            //抹去小数点
            vmoney = new string('0', 12 - iS.ToString().Length) + iS.ToString();


            // Amount goes to cents and is left-padded with zeros to 12 digits, e.g. SaleMoney
            // 12.34 gives 1234 and then 000000001234; Convert.ToInt64 rounds a half cent to even,
            // and more than 12 digits makes the pad count negative and throws before the try.
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney
                + vPayType.PadRight(3, ' ') + new string('0', 12) + OrgSerialNo);
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Recall：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                if (StrOut.ToString().Substring(0, 2) == "00")
                {
                    // Reply characters 2 to 20 (19 characters) are taken as the card number; they
                    // are read only after the 00 status check.
                    auo_param.CardNo = StrOut.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "撤销交易成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!", null);
                    _auo_param.msg = "撤销交易失败!";
                    return -1;
                }

                // The print file path is handed back even when the file is missing; its absence is
                // only logged, and the method still returns 1.
                UnionPay_Delay(1000);
                vfile_name = "C:\\gmc\\toprint.txt";   //默认是交易打印字符
                if (!File.Exists(vfile_name))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + vfile_name + "不存在!", null);
                }
                _auo_param.PrintFile = vfile_name;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// Reprints a receipt: asks for the original transaction text, then sends command 0 with
        /// zero amount and pay type 001, and on success points PrintFile at the terminal's print
        /// text.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vmoney,vfile_name,  OrgSerialNo;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "0";     

            vmoney = new string('0', 12);

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new newp = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_32/");
            newp.ShowDialog();
            _auo_param.RetType = "";
            if (newp.Returns =="")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            // Unlike UnionPay_Recall, this pads by computing 64 minus the length, so trimmed input
            // longer than 64 characters makes PadRight throw before the try and the exception
            // reaches the caller.
            OrgSerialNo = newp.OrgSerialNo.Trim() + "".PadRight(64 - newp.OrgSerialNo.Trim().Length, ' ');

            // Shares command 0 with UnionPay_Settle; the two requests differ only in the last 64
            // characters, which carry the original-transaction text here and are blank there.
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney
                + "001" + new string('0', 12) + OrgSerialNo);
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Reprint：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                if (StrOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + StrOut, null);
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
               
                UnionPay_Delay(1000);
                vfile_name = "C:\\gmc\\toprint.txt";   //默认是交易打印字符
                if (!File.Exists(vfile_name))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + vfile_name + "不存在!", null);
                }
                _auo_param.PrintFile = vfile_name;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// Refund entry point: first asks whether to void or refund, and a void choice is handed
        /// entirely to UnionPay_Recall, which repeats the library check and runs its own dialogs.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vmoney,vfile_name,  OrgSerialNo;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // An empty Returns from the selection dialog is treated as the user cancelling.
            Km_UnionRetTypeSelect newp1 = new Km_UnionRetTypeSelect();
            newp1.ShowDialog();
            if (newp1.Returns =="")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (newp1.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            string wayStr = "";
            // Same MobilePay parse and channel mapping as UnionPay_Recall; a non-numeric MobilePay
            // throws to the caller here too.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway newFrm = new Km_UnionPayway(_auo_param);
                newFrm.ShowDialog();
                wayStr = newFrm.Returns;
            }
            string vPayType = "001";   // 001银行卡 / 004微信 / 002银联二维码 / 003支付宝
            if (wayStr == "微信(F2)")
            {
                vPayType = "004";
            }
            else if (wayStr == "银联二维码(F3)")
            {
                vPayType = "002";
            }
            else if (wayStr == "支付宝(F4)")
            {
                vPayType = "003";
            }

            // The refund amount is read from is_money after the dialog closes, not from SaleMoney;
            // an empty value counts as cancellation.
            Km_UnionMoneyForm unionmoneybox = new Km_UnionMoneyForm(this);
            unionmoneybox.ShowDialog();
            vmoney = is_money;
            if (vmoney =="")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new  newp = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_1/");
            newp.ShowDialog();
            _auo_param.RetType = "";
            if (newp.Returns =="")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            // Same length-based padding as UnionPay_Reprint, so more than 64 trimmed characters
            // throw before the try.
            OrgSerialNo = newp.OrgSerialNo.Trim() + "".PadRight(64 - newp.OrgSerialNo.Trim().Length, ' ');
            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "R";     


            //金额大小
            long iS = (System.Convert.ToInt64(System.Convert.ToDecimal(vmoney) * 100));
            //抹去小数点
            vmoney = new string('0', 12 - iS.ToString().Length) + iS.ToString();

            // The entered amount text is converted to cents before this, e.g. "12.5" gives 1250
            // and then 000000001250; text that is not a number throws from Convert.ToDecimal
            // outside the try.
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney
                + vPayType.PadRight(3, ' ') + new string('0', 12) + OrgSerialNo);
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Return：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                if (StrOut.ToString().Substring(0, 2) =="00")
                {
                    auo_param.CardNo = StrOut.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "退货交易成功!", null);
                }
                else
                {
                    // On failure only the two-character status is logged here, while the full
                    // reply was already logged after the call.
                    Km_Log.WriteLog("UnionPay", "退货交易失败!" + StrOut.ToString().Substring(0, 2), null);
                    _auo_param.msg = "退货交易失败!";
                    return -1;
                }
                UnionPay_Delay(1000);
                vfile_name = "C:\\gmc\\toprint.txt";   //默认是交易打印字符
                if (!File.Exists(vfile_name))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + vfile_name + "不存在!", null);
                }
                _auo_param.PrintFile = vfile_name;
                _auo_param.msg = "退货交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// Runs a sale with command C for SaleMoney and a blank 64-character field, then reads card
        /// number, pay way, billed amount and discount out of the reply.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vmoney,vfile_name;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string wayStr = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway newFrm = new Km_UnionPayway(_auo_param);
                newFrm.ShowDialog();
                wayStr = newFrm.Returns;
            }
            string vPayType = "001";   // 001银行卡 / 004微信 / 002银联二维码 / 003支付宝
            if (wayStr == "微信(F2)")
            {
                vPayType = "004";
            }
            else if (wayStr == "银联二维码(F3)")
            {
                vPayType = "002";
            }
            else if (wayStr == "支付宝(F4)")
            {
                vPayType = "003";
            }


            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "C";   
            //金额大小
            long iS = (System.Convert.ToInt64(_auo_param.SaleMoney * 100));
            //抹去小数点
            vmoney = new string('0', 12 - iS.ToString().Length) + iS.ToString();
            // SaleMoney is multiplied by 100 directly, then converted and padded as in
            // UnionPay_Recall, e.g. 8.00 gives 000000000800; this happens outside the try, so an
            // amount needing more than 12 digits throws to the caller.
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney
                + vPayType.PadRight(3,' ') + new string('0', 12) + "".PadRight(64, ' '));
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Sale：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                // Every reply field below is read with fixed offsets, so a 00 reply shorter than
                // 213 characters makes Substring throw, and the catch reports -1 even though the
                // status was 00.
                if (StrOut.ToString().Substring(0, 2) =="00")
                {
                    _auo_param.CardNo = StrOut.ToString().Substring(2, 19);
                    // ,0906 支付宝 0907 微信 其他 为银联
                    _auo_param.PayWay = StrOut.ToString().Substring(40, 4);
                    //右对齐，高位补空格
                    decimal billMoney = Convert.ToDecimal(StrOut.ToString().Substring(22, 12)) / 100;
                    //优惠
                    decimal redMoney = Convert.ToDecimal(StrOut.ToString().Substring(201, 12)) / 100;


                    // Logs the 12-digit cents string that was sent, so it can be compared with the
                    // billed amount logged next.
                    Km_Log.WriteLog("UnionPay", "刷卡前交易金额：" + vmoney , null);
                    // Only the log wording differs between these branches; 0906 and 0907 follow
                    // the code comment above, and every other code is logged under the bank-card
                    // wording.
                    if (auo_param.PayWay == "0906")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值["+StrOut.ToString().Substring(0,2)+ "],刷支付宝：" + StrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog("UnionPay", "刷卡成功支付宝返回交易总金额：" + billMoney.ToString("##########0.00")+ " 优惠金额：" + redMoney.ToString("##########0.00"), null);
                    }
                    else if (auo_param.PayWay == "0907")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + StrOut.ToString().Substring(0, 2) + "],刷微信：" + StrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog("UnionPay", "刷卡成功微信返回交易总金额：" + billMoney.ToString("##########0.00") + " 优惠金额：" + redMoney.ToString("##########0.00"), null);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + StrOut.ToString().Substring(0, 2) + "],刷银联卡号：" + StrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog("UnionPay", "刷卡成功银联返回交易总金额：" + billMoney.ToString("##########0.00") + " 优惠金额：" + redMoney.ToString("##########0.00"), null);
                    }
                }
                else
                {
                    // On failure the same 19-character slice is logged as on success, so a short
                    // reply throws here and reaches the catch instead of the plain failure
                    // message.
                    Km_Log.WriteLog("UnionPay", "返回值[" + StrOut.ToString().Substring(0, 2) + "],刷卡交易失败：" + StrOut.ToString().Substring(2, 19), null);
                    _auo_param.msg = "消费交易失败！";
                    return -1;
                }

                // Same print-file handling as the other transactions: a missing file is logged but
                // the sale still returns 1.
                UnionPay_Delay(1000);
                vfile_name = "C:\\gmc\\toprint.txt";   //默认是交易打印字符
                if (!File.Exists(vfile_name))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + vfile_name + "不存在!", null);
                }
                _auo_param.PrintFile = vfile_name;
                _auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// Runs settlement with command 0, zero amount, pay type 001 and a blank 64-character
        /// field, without any dialog, and returns the print file on status 00.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string vfile_name;
            string vmoney;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string vCashno = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vOperid = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vCommand = "0";     
           
            vmoney = new string('0',12) ;
 
            StringBuilder StrIn = new StringBuilder(vCashno + vOperid + vCommand + vmoney + "001" +
                                                        new string('0', 12) + "".PadRight(64, ' '));
            StringBuilder StrOut = new StringBuilder(289);
            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v7.UnionPay_Settle：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut, null);
                UnionPay_Delay(1000);
                // The whole reply is logged on failure, so the terminal's own text after the
                // status can be read from the log.
                if (StrOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败!" + StrOut, null);
                    _auo_param.msg = "结算交易失败!";
                    return -1;
                }

                UnionPay_Delay(1000);
                vfile_name = "C:\\gmc\\toprint.txt";   //默认是交易打印字符
                if (!File.Exists(vfile_name))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + vfile_name + "不存在!", null);
                }
                _auo_param.PrintFile = vfile_name;
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
    }
}
