/*
 * Sends card-payment operations to the native MenuApp entry point of trans.dll, with one override
 * per operation of the Km_UnionPayClass base. Each method turns auo_param.SaleMoney into a
 * 12-digit amount in cents and puts a two-character operation code in front of it. Most methods
 * then add the cashier and operator numbers, each padded to 8 characters, plus 16 spaces. The
 * request and the raw reply are logged, and a reply whose trimmed text starts with 00 counts as
 * success, after which a 19-character card number is copied out of it. Results go back through the
 * same parameter object: msg holds the message text, PrintFile names the receipt file for
 * operations that print, and the return value is 1 for success or -1 for failure, cancellation or
 * a caught exception.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayz : Km_UnionPayClass
    {
        /// <summary>
        /// Every public method assigns its argument here first and reads and writes through it, so
        /// the caller's object receives CardNo, msg and PrintFile; the last call made decides what
        /// this field holds.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Stdcall import with ANSI marshalling: strin is the request text, and strout is a
        /// caller-allocated buffer that the native code fills with the reply.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("trans.dll",
            CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall,
            CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern long MenuApp(string strin, StringBuilder strout);

        public static String UnionType = "Z:示例科技*Km_UnionPayz";

        //余额查询

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            int intCmdIdx;

            string szInParm, strNo;
            // Sets the 200-character capacity of the reply buffer given to MenuApp; each method
            // allocates a fresh one so no reply from an earlier call is left in it.
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            // Convert.ToInt32 rounds instead of truncating, so 12.345 gives 1234.5, which rounds
            // to 1234; because this runs before the try, an amount too large for int throws to the
            // caller and msg is not set.
            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            // Pads the cents value to twelve digits, so 1234 becomes 000000001234, and the request
            // keeps a fixed width.
            strNo = intCmdIdx.ToString("000000000000");
            // The balance request is only the code and the amount, 14 characters, with no cashier
            // or operator fields.
            szInParm = "06" + strNo;
            try
            {               
                Km_Log.WriteLog("z.UnionPay_Balance传入参数:" + szInParm, "");
                // The long that MenuApp returns is ignored; success is judged only by the text it
                // writes into outstr.
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Balance传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    // Substring throws if the trimmed reply is shorter than 19 characters; the
                    // catch below then turns this into a -1 result even though the reply began
                    // with 00.
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "查询余额成功");
                   
                }                
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询余额失败:"+outstr);
                    _auo_param.msg = "查询余额失败!";
                    return -1;                   
                }
                _auo_param.msg = "查询余额成功!";
                return 1;
            }
            catch (Exception ex)
            {
                // An empty or too-short reply also ends up here, because Substring(0, 2) throws on
                // it, so msg carries the exception text with the 提示: prefix.
                String str = "UnionPay_Balance 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //参数设置

        public override int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            int intCmdIdx;

            string szInParm, strNo;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Appending eight spaces and keeping eight characters pads or truncates each field to
            // exactly 8, and a null CashNo becomes eight spaces; for example 2+12+8+8+16 gives a
            // 46-character request.
            szInParm = "ff" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);

            try
            {
                Km_Log.WriteLog("z.UnionPay_Config传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Config传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    // Takes the first 19 characters of the trimmed reply, which start with the 00
                    // result code just checked.
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "参数设置成功:"+outstr);
                   
                }
                
                else
                {
                    Km_Log.WriteLog("UnionPay", "参数设置失败:"+outstr);
                    _auo_param.msg = "参数设置失败!";
                    return -1;                  
                }
                _auo_param.msg = "参数设置成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Config 配置异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        //撤销
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // All operations that print use this fixed folder; the receipt file name is added to
            // it only after the reply has been accepted.
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Same 46-character layout as the other full requests, with code 07.
            szInParm = "07" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);

            try
            {
                Km_Log.WriteLog("z.UnionPay_Recall传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Recall传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "撤销操作成功:"+outstr);
                   
                }  
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销操作失败:"+outstr);
                    _auo_param.msg = "撤销操作失败!";
                    return -1;                    
                }
                // PrintFile is set only on success, so a failed cancel leaves the value from any
                // earlier call on the caller's object.
                toprint =strPath+"toprint.txt";
                _auo_param.PrintFile = toprint;
                _auo_param.msg = "撤销操作成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //重打印上一笔
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Short 14-character request like the balance query, with no cashier or operator
            // fields.
            szInParm = "ff" + strNo;
            try
            {
                Km_Log.WriteLog("z.UnionPay_Reprint传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Reprint传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "重打印成功:"+outstr);
                    
                }        
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:"+outstr);
                    _auo_param.msg = "重打印失败!";
                    return -1;                    
                }
                toprint = strPath + "toprint.txt";
                // Writes through the argument rather than the field; both refer to the same
                // object, which was assigned above.
                auo_param.PrintFile = toprint;
                _auo_param.msg = "重打印成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            // Opens a modal selection dialog before any request is built, so this call blocks
            // until the user closes it.
            Km_UnionRetTypeSelect RetTypeSelect = new Km_UnionRetTypeSelect();
            RetTypeSelect.ShowDialog();
            // An empty selection means the dialog was cancelled; the message box appears only when
            // Debug is exactly YES, and -1 is returned without calling MenuApp.
            if (RetTypeSelect.Returns == "")
            {
                if(_auo_param.Debug=="YES")
                {
                    MessageBox.Show("取消交易选择", "提示");
                }          
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (RetTypeSelect.Returns == "撤消交易")
            {
                // Choosing 撤消交易 hands the whole call to UnionPay_Recall, which sends code 07 and
                // sets msg and PrintFile itself; any other choice goes on to the 08 request below.
                return UnionPay_Recall(_auo_param);
            }

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Return request with code 08, built only after the dialog choice has been settled.
            szInParm = "08" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);
            try
            {
                Km_Log.WriteLog("z.UnionPay_Return传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Return传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "退货操作成功:"+outstr);
                   
                }      
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货操作失败:"+outstr);
                    _auo_param.msg = "退货操作失败!";
                    return -1;                    
                }
                toprint = strPath + "toprint.txt";
                _auo_param.PrintFile = toprint;
                _auo_param.msg = "退货操作成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Sale request with code 05, padded in the same way as the other full requests.
            szInParm = "05" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);
            try
            {
                Km_Log.WriteLog("z.UnionPay_Sale传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);//银联消费
                Km_Log.WriteLog("z.UnionPay_Sale传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    // Unlike the other methods, the card number here is read from position 14 of
                    // the trimmed reply, so the reply must have at least 33 characters or
                    // Substring throws and the catch returns -1.
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "银联消费成功:" +outstr);
                }        
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联消费失败:" + outstr);
                    _auo_param.msg = "银联消费失败!";
                    return -1;                   
                }

                // Sets the receipt file path for the caller only after the reply has been
                // accepted.
                toprint = strPath + "toprint.txt";
                _auo_param.PrintFile = toprint;
                _auo_param.msg = "银联消费成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //查询流水
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Full 46-character request with code ff, the same code sent by Config, Settle and
            // Signin.
            szInParm = "ff" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);
            try
            {
                Km_Log.WriteLog("z.UnionPay_Search_Sale传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Search_Sale传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "Search_Sale成功:" + outstr);
                    
                }     
                else
                {
                    Km_Log.WriteLog("UnionPay", "Search_Sale失败:"+outstr);
                    // The failure message shown to the user is shorter than the text written to
                    // the log.
                    _auo_param.msg = "查流水失败!";
                    return -1;                 
                }
                // A successful query also points PrintFile at the shared receipt file.
                toprint = strPath + "toprint.txt";
                _auo_param.PrintFile = toprint;
                _auo_param.msg = "查流水成功！";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string strPath = Convert.ToString("c:\\ricom\\");
            int intCmdIdx;
            string szInParm, strNo, toprint;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            // Settle builds the same request as Config and Search_Sale; only the log text and the
            // result messages differ.
            szInParm = "ff" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);

            try
            {
                Km_Log.WriteLog("z.UnionPay_Settle传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Settle传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "结算操作成功:"+outstr);
                   
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算操作失败:"+outstr);
                    _auo_param.msg = "结算操作失败!";
                    return -1;                    
                }
                // Settle, like the other printing operations, names toprint.txt under the fixed
                // folder as its receipt.
                toprint = strPath + "toprint.txt";
                _auo_param.PrintFile = toprint;
                _auo_param.msg = "结算操作成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String str = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            int intCmdIdx;

            string szInParm, strNo;
            StringBuilder outstr = new StringBuilder(200);
            _auo_param = auo_param;

            // The amount is still encoded here, so SaleMoney must be set even though sign-in is
            // not a payment.
            intCmdIdx = Convert.ToInt32((_auo_param.SaleMoney * 100));
            strNo = intCmdIdx.ToString("000000000000");
            szInParm = "ff" + strNo + (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8) +
                (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8) + new string(' ', 16);

            try
            {
                Km_Log.WriteLog("z.UnionPay_Signin传入参数:" + szInParm, "");
                MenuApp(szInParm, outstr);
                Km_Log.WriteLog("z.UnionPay_Signin传出参数:" + outstr, "");
                //交易成功 00
                if (outstr.ToString().Trim().Substring(0, 2) == "00")
                {
                    // CardNo is overwritten with the first 19 reply characters on sign-in as well,
                    // replacing any card number from an earlier sale.
                    _auo_param.CardNo = outstr.ToString().Trim().Substring(0, 19);
                    Km_Log.WriteLog("UnionPay", "签到操作成功:"+outstr);
                   
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到操作失败:"+outstr);
                    _auo_param.msg = "签到操作失败!";
                    return -1;                   
                }
                // Sign-in sets no PrintFile, as with Balance and Config, so callers should not
                // expect a receipt from it.
                _auo_param.msg = "签到操作成功!";
                return 1;

            }
            catch (Exception ex)
            {
                // Exceptions raised by the native call or by reply parsing are logged under the
                // UnionPay tag and shown to the user through msg.
                String str = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
    }
}
