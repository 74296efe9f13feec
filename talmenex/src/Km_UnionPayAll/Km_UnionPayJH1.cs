/*
 * Drives a payment library loaded from C:\oyc\syjdll.dll by sending it small JSON requests and
 * reading back JSON replies, for balance, sale, return, reprint, transaction query, recall,
 * settlement and sign-in. Every public method follows the same path: it stores the caller's
 * parameter object and checks that the library file exists. It then builds the request, sometimes
 * after modal dialogs collect a scanned code or an original transaction number, calls trans_proc,
 * logs both sides and parses ret_code. Results come back as 1 or -1 plus a text in msg. Most
 * successful calls also point PrintFile at C:\oyc\toprint.txt when that file exists.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations one by one. The overrides share nothing except the
    /// _auo_param field, which each call overwrites with its own argument.
    /// </summary>
    public class Km_UnionPayjh1:Km_UnionPayClass
    {
        /// <summary>
        /// Registration text holding a code and a label before the '*' and the implementing class
        /// name after it.
        /// </summary>
        public static string UnionType = "JH1:建行接口(json模式)*Km_UnionPayjh1";
        /// <summary>
        /// Parameter object of the latest call; every public method assigns it first and writes
        /// msg, PrintFile and RetType back into it, so the caller reads results from the same
        /// object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        #region 外部函数库
        /// <summary>
        /// Takes one JSON request and fills response with the JSON reply. StringBuilder is
        /// marshalled as a writable ANSI buffer, so the reply has to fit the capacity each caller
        /// allocates (512 characters). A return of 0 is treated as a completed exchange whose
        /// ret_code still has to be checked.
        /// </summary>
        [DllImport("C:\\oyc\\syjdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int trans_proc(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Receives a directory path; the transaction methods call it with C:\oyc immediately
        /// before trans_proc.
        /// </summary>
        [DllImport("C:\\oyc\\syjdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetUserDirectory(string filepath);

        #endregion

        #region 余额查询
        /// <summary>
        /// Sends a fixed type 17 request with no amount or card data. It returns 1 only when
        /// trans_proc returns 0 and the reply's ret_code is exactly "00", and it never sets
        /// PrintFile.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {//余额查询
            _auo_param = auo_param;
            // Checking the file first turns a missing library into a readable msg and -1 before
            // any P/Invoke is attempted; the same check opens every method.
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            int retcode;
            StringBuilder request = new StringBuilder("{\"type\": \"17\"}");
            // Capacity, not length, decides how much the library may write back; 512 is used by
            // every method.
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Balance 传入参数:" + request.ToString());

                retcode = trans_proc(request, response);
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Balance 传出参数:" + response.ToString());

                // The reply is parsed before retcode is examined. Text that is not valid JSON
                // therefore throws and ends in the catch block, even when retcode alone would have
                // reported the failure.
                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    // Only the exact string "00" counts as success; any other code, including a
                    // missing one, yields -1 with the code appended to msg.
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "查余交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "查余交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "查余成功";
                        Km_Log.WriteLog("UnionPay", "查余成功！响应码：" + reslutobj.ret_code);
                        return 1;
                    }
                }
                else
                {
                    // A nonzero library return is reported by its number alone, and ret_code is
                    // not consulted in this branch.
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Any exception from logging, the P/Invoke or parsing is reduced to its message,
                // logged and returned as -1, so nothing inside the try reaches the caller as an
                // exception.
                String errmsg = "UnionPay_Balance 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 消费
        /// <summary>
        /// Charges SaleMoney with type 01. It sends a scanned code in track3 when MobilePay allows
        /// it and the cashier picks that option, and otherwise sends just the amount. On success it
        /// also exposes toprint.txt through PrintFile.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {//消费
            _auo_param = auo_param;
            string SaleMoneyStr, track3, scanStr;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            // MobilePay is parsed as an integer outside the try block, so a non-numeric value
            // throws to the caller. Values of 2 or more show the payment-way dialog; lower values
            // go straight to the plain request.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//支持微信支付宝支付  
                Km_UnionPayway frmunionpayway = new Km_UnionPayway(_auo_param);
                // ShowDialog blocks this call until the cashier closes the form.
                frmunionpayway.ShowDialog();
                scanStr = frmunionpayway.Returns;
            }
            else
            {
                scanStr = "";
            }

            Int32 retcode;
            StringBuilder request, response;
            decimal d_outtemp;
            // Scales SaleMoney by 100 and rounds to the nearest integer; e.g. 12.34 becomes 1234.
            // Convert.ToInt32 throws OverflowException beyond the Int32 range, and this line sits
            // outside the try.
            d_outtemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Pads with leading zeros to 12 digits, so 1234 becomes "000000001234"; a negative
            // amount keeps its minus sign in front, giving 13 characters.
            SaleMoneyStr = d_outtemp.ToString("000000000000");

            String termid = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            // Only this exact label from the payment-way dialog selects the scan branch; any other
            // value builds the request without track3.
            if (scanStr == "微信支付宝(F2)")
            {//F2功能键
                // This dialog is created with "W" here, while the other scan paths pass "W1". Its
                // Returns holds the entered code, and an empty Returns is taken as the cashier
                // cancelling.
                Km_UnionPaywayInfo frmunionpaywayInfo = new Km_UnionPaywayInfo("W");
                frmunionpaywayInfo.ShowDialog();
                track3 = frmunionpaywayInfo.Returns;
                if (frmunionpaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝消费交易操作";
                    return -1;
                }

                // Built by string concatenation: amount 1234 and code 123456 give {"type": "01",
                // "amount": "000000001234","track3":"HDQ123456"}. The code is inserted exactly as
                // the dialog returned it, without trimming.
                request = new StringBuilder("{\"type\": \"01\", \"amount\": \"" + SaleMoneyStr + "\",\"track3\":\"HDQ" + track3 + "\"}");
            }
            else
            {
                request = new StringBuilder("{\"type\": \"01\", \"amount\": \"" + SaleMoneyStr + "\"}");
            }
            response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Sale 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Sale 传出参数:" + response.ToString());

                // The sale reply is parsed into JH1PayReslutInfo instead of JH1ReslutInfo; only
                // ret_code is read from it here.
                JH1PayReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1PayReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "消费交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "消费交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay", "消费成功！响应码：" + reslutobj.ret_code);
                        // toprint.txt is only tested for existence, not read. PrintFile is
                        // assigned when the file exists and left as it was otherwise, so printing
                        // is up to the caller.
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 退货
        /// <summary>
        /// Refunds SaleMoney with type 30 and the same 12-digit amount as a sale. The scan path
        /// sends the scanned code in track3; the other path asks for the original transaction's
        /// details and sends them in track2.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {//退货
            _auo_param = auo_param;
            string SaleMoneyStr, track3, scanStr;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            // Same MobilePay rule as the sale: a non-numeric value throws outside the try, and
            // below 2 no payment-way dialog appears.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//支持微信支付宝支付  
                Km_UnionPayway frmunionpayway = new Km_UnionPayway(_auo_param);
                frmunionpayway.ShowDialog();
                scanStr = frmunionpayway.Returns;
            }
            else
            {
                scanStr = "";
            }
            Int32 retcode;
            StringBuilder request, response;
            decimal d_outtemp;
            d_outtemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            SaleMoneyStr = d_outtemp.ToString("000000000000");

            String termid = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            if (scanStr == "微信支付宝(F2)")
            {//微信支付宝
                Km_UnionPaywayInfo frmunionpaywayInfo = new Km_UnionPaywayInfo("W1");
                frmunionpaywayInfo.ShowDialog();
                track3 = frmunionpaywayInfo.Returns;
                if (frmunionpaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝退货交易操作";
                    return -1;
                }

                // Unlike the sale request, the scanned code is trimmed before the HDQ prefix is
                // added.
                request = new StringBuilder("{\"type\": \"30\", \"amount\": \"" + SaleMoneyStr + "\",\"track3\":\"HDQ" + track3.Trim() + "\"}");
            }
            else
            {
                // RetType is set only while the dialog, which receives the same parameter object,
                // is open, and is blanked right after so it does not linger on the object.
                _auo_param.RetType = "退货";
                // The second argument is a layout string handed to the dialog; afterwards this
                // method reads Returns, OrgSerialNo and OrgAuthId from it.
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "系统参考号_12/交易日期_4/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns means the dialog was dismissed, so no library call is made and
                // -1 is returned.
                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // Both values are trimmed and joined with no separator after THM; e.g.
                // "123456789012" and "0615" give "THM1234567890120615", so the library can only
                // split them by their fixed widths.
                request = new StringBuilder("{\"type\": \"30\", \"amount\": \"" + SaleMoneyStr + "\",\"track2\":\"THM" + frm.OrgSerialNo.Trim() + frm.OrgAuthId.Trim() + "\"}");
            }
            response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Return 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Return 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "退货交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "退货交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "退货成功";
                        Km_Log.WriteLog("UnionPay", "退货成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 重新打印
        /// <summary>
        /// Reprints the last transaction with type 19 and Track2 "Y", and only when MobilePay is 2
        /// or more. Otherwise it returns 1 with a message and makes no library call.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {//重新打印
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            string SaleMoneyStr;
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // Holds the whole request JSON, which has no amount or transaction data.
                SaleMoneyStr = "{\"type\": \"19\", \"Track2\":\"Y\"}";
            }
            else
            {
                _auo_param.msg = "银行卡不支持重打印！";
                // Returns 1, not -1, so the caller treats this as completed while msg carries the
                // explanation.
                return 1;
            }
            Int32 retcode;
            StringBuilder request = new StringBuilder(SaleMoneyStr);
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Reprint 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Reprint 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "重打上一笔交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "重打上一笔交易失败！响应码：" + reslutobj.ret_code);
                        // Here PrintFile is offered even though ret_code is not "00", so the
                        // caller may receive toprint.txt together with -1.
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "重打上一笔成功";
                        Km_Log.WriteLog("UnionPay", "重打上一笔成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 任意打印
        /// <summary>
        /// Reprints a chosen earlier transaction. Two dialogs collect a scanned code and an
        /// original serial number, which go into track3 and addi of a type 19 request with Track2
        /// "Y" and the amount.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {//任意打印
            _auo_param = auo_param;
            string SaleMoneyStr;
            string scanStr = "";
            string scanStr_2 = "";
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            Int32 retcode;
            StringBuilder request, response;
            decimal d_outtemp;
            // The amount is computed before MobilePay is checked, so its overflow exception can
            // occur even on the path that ends with the not-supported message.
            d_outtemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            scanStr_2 = d_outtemp.ToString("000000000000");

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // The first dialog yields the scanned code; an empty Returns cancels before the
                // second dialog is shown.
                Km_UnionPaywayInfo frmunionpaywayInfo = new Km_UnionPaywayInfo("W1");
                frmunionpaywayInfo.ShowDialog();
                scanStr = frmunionpaywayInfo.Returns;
                if (frmunionpaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝重打印交易操作";
                    return -1;
                }
                _auo_param.RetType = "重打印";
                // Only OrgSerialNo is read from this dialog; it becomes addi after trimming.
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_12/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝重打印交易操作";
                    return -1;
                }
                // With amount 0, code 123456 and serial 42 the request is {"type": "19", "amount":
                // "000000000000","Track2":"Y","track3":"HDQ123456","addi":"42"}.
                SaleMoneyStr = "{\"type\": \"19\", \"amount\": \"" + scanStr_2 + "\",\"Track2\":\"Y\",\"track3\":\"HDQ" + scanStr.Trim() + "\",\"addi\":\"" + frm.OrgSerialNo.Trim() + "\"}";

            }
            else
            {
                // As in UnionPay_Reprint, the unsupported case returns 1 without calling the
                // library.
                _auo_param.msg = "银行卡不支持重打印！";
                return 1;
            }


            request = new StringBuilder(SaleMoneyStr);
            response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Reprint_Anyone 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Reprint_Anyone 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "重打印交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "重打印交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "重打印成功";
                        Km_Log.WriteLog("UnionPay", "重打印成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Reprint_Anyone 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 查询交易
        /// <summary>
        /// Follows the same flow as UnionPay_Reprint_Anyone but sends Track2 "X" instead of "Y".
        /// The outcome reaches the caller only through the return value, msg and PrintFile.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {//查询交易
            _auo_param = auo_param;
            string SaleMoneyStr;
            string scanStr = "";
            string scanStr_2 = "";
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            Int32 retcode;
            StringBuilder request, response;
            decimal d_outtemp;
            d_outtemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            scanStr_2 = d_outtemp.ToString("000000000000");

            // Without MobilePay 2 or more neither dialog is shown and the method returns 1 with a
            // message.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPaywayInfo frmunionpaywayInfo = new Km_UnionPaywayInfo("W1");
                frmunionpaywayInfo.ShowDialog();
                scanStr = frmunionpaywayInfo.Returns;
                if (frmunionpaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝查询交易操作";
                    return -1;
                }
                _auo_param.RetType = "查流水";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_12/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝查询交易操作";
                    return -1;
                }
                // Same field layout as the reprint request, with only the Track2 value differing.
                SaleMoneyStr = "{\"type\": \"19\", \"amount\": \"" + scanStr_2 + "\",\"Track2\":\"X\",\"track3\":\"HDQ" + scanStr.Trim() + "\",\"addi\":\"" + frm.OrgSerialNo.Trim() + "\"}";
            }
            else
            {
                _auo_param.msg = "银行卡不支持查询！";
                return 1;
            }

            request = new StringBuilder(SaleMoneyStr);
            response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Search_Sale 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Search_Sale 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "查询交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "查询交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "查询成功";
                        Km_Log.WriteLog("UnionPay", "查询成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Search_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Reverses an earlier transaction with type 02, identifying it by the number sent in addi.
        /// The scan path also sends the scanned code in track3.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {//撤销交易
            _auo_param = auo_param;
            string SaleMoneyStr, track3, scanStr;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//支持微信支付宝支付  
                Km_UnionPayway frmunionpayway = new Km_UnionPayway(_auo_param);
                frmunionpayway.ShowDialog();
                scanStr = frmunionpayway.Returns;
            }
            else
            {
                scanStr = "";
            }
            Int32 retcode;
            StringBuilder request, response;
            decimal d_outtemp;
            d_outtemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            SaleMoneyStr = d_outtemp.ToString("000000000000");

            String termid = _auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length);
            // Both branches show the serial-number dialog with the same layout string and RetType;
            // they differ only in the scan-code dialog and the track3 field.
            if (scanStr == "微信支付宝(F2)")
            {//微信支付宝
                Km_UnionPaywayInfo frmunionpaywayInfo = new Km_UnionPaywayInfo("W1");
                frmunionpaywayInfo.ShowDialog();
                track3 = frmunionpaywayInfo.Returns;
                if (frmunionpaywayInfo.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销交易操作";
                    return -1;
                }
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_12/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销交易操作";
                    return -1;
                }
                // E.g. amount 1234, code 123456 and serial 42 give {"type": "02", "amount":
                // "000000001234","track3":"HDQ123456","addi":"42"}.
                request = new StringBuilder("{\"type\": \"02\", \"amount\": \"" + SaleMoneyStr + "\",\"track3\":\"HDQ" + track3.Trim() + "\",\"addi\":\"" + frm.OrgSerialNo.Trim() + "\"}");
            }
            else
            {
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_12/");
                frm.ShowDialog();
                _auo_param.RetType = "";
                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消银联撤销交易操作";
                    return -1;
                }
                // The plain path sends only type, amount and addi; the serial number is trimmed
                // before insertion.
                request = new StringBuilder("{\"type\": \"02\", \"amount\": \"" + SaleMoneyStr + "\",\"addi\":\"" + frm.OrgSerialNo.Trim() + "\"}");
            }
            response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Recall 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Recall 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "撤销交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "撤销交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "撤销成功";
                        Km_Log.WriteLog("UnionPay", "撤销成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Recall 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 结算
        /// <summary>
        /// Sends the fixed type 05 request with no inputs or dialogs; on success PrintFile may be
        /// pointed at toprint.txt.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {//结算
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            Int32 retcode;
            StringBuilder request = new StringBuilder("{\"type\": \"05\"}");
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Settle 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Settle 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "结算交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "结算交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "结算成功";
                        Km_Log.WriteLog("UnionPay", "结算成功！响应码：" + reslutobj.ret_code);
                        string file = @"C:\oyc\toprint.txt";
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion

        #region 签到
        /// <summary>
        /// Sends the fixed type 12 request with no inputs or dialogs; like the balance query it
        /// never sets PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {//签到
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            Int32 retcode;
            // The request carries only its type, so nothing from auo_param reaches the library
            // here.
            StringBuilder request = new StringBuilder("{\"type\": \"12\"}");
            StringBuilder response = new StringBuilder(512);
            try
            {
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Signin 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc"); //将工作目录切换至C:，避免进黑屏
                retcode = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);//恢复原始工作目录
                Km_Log.WriteLog("UnionPay", "JH1.UnionPay_Signin 传出参数:" + response.ToString());

                JH1ReslutInfo reslutobj = JsonConvert.DeserializeObject<JH1ReslutInfo>(response.ToString());
                if (retcode == 0)
                {
                    if (reslutobj.ret_code != "00")
                    {
                        _auo_param.msg = "签到交易失败！响应码：" + reslutobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "签到交易失败！响应码：" + reslutobj.ret_code);
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "签到成功";
                        Km_Log.WriteLog("UnionPay", "签到成功！响应码：" + reslutobj.ret_code);
                        return 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + retcode;
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + retcode);
                    return -1;
                }
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        #endregion
    }
}
