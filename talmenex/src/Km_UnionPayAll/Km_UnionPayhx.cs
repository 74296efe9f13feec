/*
 * Drives a bank card and wallet payment terminal through the single native export APOSBankTrans,
 * one public method per checkout operation. Each method checks that the DLL file is present, may
 * show modal dialogs that collect the payment route and original transaction references, builds a
 * small JSON request by string concatenation, calls the DLL, and logs both the request and the
 * reply through Km_Log. Results are cut from the reply text at fixed offsets after each key and
 * written into the caller's Km_UnionPayParm. That object is held in _auo_param for the duration of
 * the call, and its RetType is set before the dialogs open and cleared after them. UnionPay_Return
 * can hand the whole call over to UnionPay_Recall.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
   /// <summary>
   /// Adapter for the terminal reached through BlueComClient.dll. Every public operation returns 1
   /// on success and -1 on any failure or cancel, and always leaves a text for the checkout in
   /// _auo_param.msg.
   /// </summary>
   public class Km_UnionPayhx: Km_UnionPayClass
    {
       //银行类型名称：银行全称:*绑定的类名
       public static string UnionType="HX:华夏银行智能POS*Km_UnionPayhx";

       /// <summary>
       /// Holds the caller's parameter object for the current call. Each operation overwrites it
       /// first, so results are written straight back into the caller's object.
       /// </summary>
       private Km_UnionPayParm _auo_param;

       /// <summary>
       /// Both buffers are exchanged as ANSI text. The response buffer is created with a capacity
       /// of 2048 before each call, and the reply is read from it afterwards.
       /// </summary>
       [DllImport("BlueComClient.dll", CharSet = CharSet.Ansi)]
       extern private static int APOSBankTrans(StringBuilder request, StringBuilder response);


        /// <summary>
        /// Balance query (transId 20). On success it fills CardNo and puts the balance, in yuan,
        /// into SaleMoney.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The field is reassigned at the start of every operation, so it always refers to the
            // object passed to the most recent call, and every write below lands in that caller's
            // object.
            _auo_param = auo_param;
            // The DLL is only looked for in the current working directory, so the process must be
            // started from the folder that holds it.
            string s_curDir = System.Environment.CurrentDirectory;
            // When the file is missing, the method returns before any request is built, so no
            // Km_Log entry is written on this path and the only trace is msg.
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                // The message box here follows the global PayStrParm.Debug flag, while the reply
                // handling further down follows _auo_param.Debug. The two flags are read
                // separately and can differ.
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                // msg is filled whether or not a box was shown, so the caller receives the reason
                // along with the -1 result.
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The balance query needs no input from the cashier, so no dialog is shown and the
            // request is a fixed literal with no amount.
            StringBuilder request = new StringBuilder("{\"transId\":\"20\"}");//余额查询 
            // The StringBuilder is marshalled as a writable ANSI buffer. Its capacity is the room
            // the native side has to write the reply into.
            StringBuilder response = new StringBuilder(2048);

            // The request is logged before the try block, so it is recorded even when the DLL call
            // itself throws.
            Km_Log.WriteLog("UnionPay", "查询余额传入:" + request.ToString(), null);


            try
            {

                // The P/Invoke call is synchronous: control returns here only after the DLL has
                // filled the response buffer or thrown.
                int iRunFlag = APOSBankTrans(request, response);
               
                // The whole reply is logged before any parsing, so a reply that later makes
                // Substring or Convert throw is still available in the log.
                Km_Log.WriteLog("UnionPay", "查询余额返回:" + response.ToString(), null);
                // The reply is read as text, not parsed as JSON. The +3 skips the closing quote,
                // colon and opening quote in "resCode":"00", so the code starts exactly 3
                // characters after the key. A reply laid out any other way, for example with
                // spaces around the colon, will not match "00" and is treated as a failure.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2 )  != "00")
                {
                    // This always takes 100 characters after "resMsg". If the reply ends sooner,
                    // Substring throws and the catch below turns it into the -1 result.
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100 ), null);
                    // This branch is reached when resCode is anything other than "00". The message
                    // box, log entry and msg each take their own 100-character slice after
                    // "resMsg".
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "查询余额失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    // When resMsg is shorter than 100 characters, the slice also picks up the
                    // closing quote and the JSON text that follows it, and msg carries all of that
                    // after the prefix.
                    _auo_param.msg = "查询余额失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    // Returning from inside the try block skips the catch, so msg keeps the
                    // terminal's own message rather than an exception text.
                    return -1;
                }
                else
                {

                   // This takes a fixed 19 characters after "cardNo". A shorter card number would
                   // pick up the closing quote and whatever text follows.
                   _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);
                   // The balance is taken as a 15-digit string in fen and divided by 100. For
                   // example "000000000123456" becomes 1234.56.
                   _auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(response.ToString().IndexOf("balance") + "balance".Length + 3, 15)) / 100;

                    // This line is reached only after both fixed-offset reads and the number
                    // conversion succeed. If the balance conversion throws, CardNo has already
                    // been overwritten, yet the call still ends in the catch with -1.
                    Km_Log.WriteLog("UnionPay", "查询余额完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("查询余额完成!", "提示");
                    }
                    // The success text is fixed and does not include the balance. The caller reads
                    // the balance from SaleMoney.
                    _auo_param.msg = "查询余额完成!";
                    return 1;
                  }

            }
            catch (Exception ex1)
            {
                // Any exception inside the try block ends up here, whether it comes from the DLL
                // call, from Substring running past the end of the reply, or from a failed number
                // conversion.
                string MyTempString = "UnionPay_Balance 返回数据：异常:" + ex1.Message.ToString();
                // The exception message is logged under the same "UnionPay" category as the
                // request and reply, so one log holds the whole sequence.
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                // The catch sets msg to the same text that was logged, with a prompt prefix, so
                // the checkout sees the exception message itself.
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }

         

        }

        #region  ===================================交易类型
        /// <summary>
        /// Void (撤销). Wallet voids send transId 23 with the wallet order number; card voids send
        /// transId 02 with the 6-digit original voucher number.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // This method goes through the same DLL presence check as the others. Only after that
            // check passes does it start collecting input.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            StringBuilder request;
            StringBuilder response = new StringBuilder(2048);
            // MyTranName ends up holding the full JSON request text built for either the wallet
            // route or the card route.
            string MyTranName;
            string MyStringMoney;
            string MyReferNo;

            string MyTemp1;
            string MyTemp2;

            int iRunFlag;
            // The strings start empty because only some branches assign them, and C# requires a
            // local variable to be definitely assigned before it is read.
            MyTemp1 = "";
            MyTemp2 = "";
            MyReferNo = "";

            MyStringMoney = "";

            int iMoney;
            // Yuan are converted to whole fen. Convert.ToInt32 rounds a double to the nearest
            // integer, with ties going to the even number.
            iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The amount is padded to 12 digits: 12.34 becomes 1234 and is sent as "000000001234".
            MyStringMoney = iMoney.ToString("000000000000");
            // RetType is set before the dialogs open, and Km_UnionRetMemoBankForm_new receives
            // _auo_param, so the dialog can see which operation it is serving. RetType is reset to
            // "" as soon as the dialog closes.
            _auo_param.RetType = "撤销交易";

            // The empty default means that when MobilePay is below 2 and no route dialog is shown,
            // the label comparison fails and the card route is used.
            MyTemp2 = "";
            // The payment-method dialog is only shown when MobilePay is 2 or more. int.Parse
            // throws if MobilePay is not numeric, and this happens outside the try, so the
            // exception reaches the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //添加选择微信支付宝消费还是银联消费
                Km_UnionPayway UnionPayway1Form = new Km_UnionPayway(_auo_param);
                // ShowDialog blocks until the form closes, so Returns is read only after the
                // cashier has made a choice or closed the form.
                UnionPayway1Form.ShowDialog();
                // The returned label decides both the dialogs that follow and the transId that is
                // sent later.
                MyTemp2 = UnionPayway1Form.Returns;
            }
            // The wallet path is chosen only when the dialog returns exactly this label. Any other
            // return, including no dialog at all, falls through to the card path.
            if (MyTemp2 == "微信支付宝(F2)")
            {
                //添加微信支付宝选择(退货还是消费)
                Km_UnionPaywayInfo UnionPayway1Form = new Km_UnionPaywayInfo("N");
                // The argument "N" is passed to the form as it stands. Its Returns is the text
                // that becomes orgOrderNo in the wallet void request.
                UnionPayway1Form.ShowDialog();
                MyTemp1 = UnionPayway1Form.Returns;

                // An empty Returns from a dialog means the cashier cancelled it. The operation
                // then stops before anything is sent to the terminal.
                if (MyTemp1 == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "取消微信支付宝消费操作");
                    }
                    _auo_param.msg="取消微信支付宝消费操作";
                    return -1;
                }

                // This is the same voucher-number form used by the card branch. It reads RetType
                // from _auo_param, which is why RetType was set before this point.
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
                RetMemoForm_new.ShowDialog();
                // RetType is cleared right after the form closes and before its result is checked,
                // so it is also empty when the method returns early on a cancel.
                _auo_param.RetType = "";

                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联撤消交易操作", "提示");
                    }
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }
                // OrgReferNo is the value the form returns for the voucher number it asked for.
                MyReferNo = RetMemoForm_new.OrgReferNo;
            }
            else
            {
                // In the card route this voucher form is the only dialog, apart from the optional
                // route choice above.
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
                RetMemoForm_new.ShowDialog();
                _auo_param.RetType = "";

                // A cancelled form returns -1 before any request is built, so nothing reaches the
                // terminal.
                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联撤消交易操作", "提示");
                    }
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }
                // In the card route this value is sent as orgTraceNo.
                MyReferNo = RetMemoForm_new.OrgReferNo;
            }

            // Only MyTemp1, the wallet order number, goes into the wallet request. The voucher
            // number collected for the wallet path is not sent.
            if (MyTemp2 == "微信支付宝(F2)")
            {


                // For example, 12.34 yuan with order number A1 produces
                // {"transId":"23","amt":"000000001234","orgOrderNo":"A1","isNeedPrintReceipt":"0"}.
                MyTranName = "{\"transId\":\"23\",\"amt\":\"" + MyStringMoney + "\",\"orgOrderNo\":\"" + MyTemp1 + "\",\"isNeedPrintReceipt\":\"0\"}";
            }
            else
            {
                // The card void carries no amount. The terminal is given only the original voucher
                // number, for example
                // {"transId":"02","isNeedPrintReceipt":"0","orgTraceNo":"000123"}.
                MyTranName = "{\"transId\":\"02\",\"isNeedPrintReceipt\":\"0\",\"orgTraceNo\":\"" + MyReferNo + "\"}";
            }

            request = new StringBuilder(MyTranName);

            // The response buffer is created again with the same 2048 capacity just before the
            // call, so the DLL always writes into an empty buffer.
            response = new StringBuilder(2048);
            // As in the other operations, the request is logged outside the try block.
            Km_Log.WriteLog("UnionPay", "撤销传入:" + request.ToString(), null);
            try
            {

                // The integer the DLL returns is not checked. Success is decided only by resCode
                // in the reply text.
                iRunFlag = APOSBankTrans(request, response);
                Km_Log.WriteLog("UnionPay", "撤销返回:" + response.ToString(), null);
                // If "resCode" is missing, IndexOf returns -1 and the start becomes -1+7+3 = 9.
                // The two characters at position 9 are then compared with "00", so a missing key
                // is still treated as a failure without an exception, as long as the reply has at
                // least 11 characters.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "撤销失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    // The -1 result here comes from the terminal's reply, not from an exception,
                    // and msg carries the text taken after "resMsg".
                    _auo_param.msg = "撤销失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {
                    // If "cardNo" is missing, the start works out to -1+6+3 = 8, so 19 characters
                    // from position 8 of the reply are stored as the card number instead of an
                    // exception being raised.
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);
                    // The amount is read as 12 digits in fen after "amt", the reverse of the
                    // formatting above: "000000001234" becomes 12.34. This overwrites SaleMoney
                    // with the amount the terminal confirms.
                    _auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(response.ToString().IndexOf("amt") + "amt".Length + 3, 12)) / 100;

                    Km_Log.WriteLog("UnionPay", "撤销完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("撤销完成!", "提示");
                    }
                    // SaleMoney and CardNo have both been updated before this success text is set.
                    _auo_param.msg = "撤销完成!";
                    return 1;
                }
            }
            catch (Exception ex1)
            {
                // The method name in the text tells apart which operation failed, because every
                // operation writes to the same log category.
                string MyTempString = "UnionPay_Recall 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }
        }
        /// <summary>
        /// Reprints the last receipt (transId 11).
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprinting the last receipt needs no input, so the DLL check is followed directly by
            // the fixed request.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // No amount or reference is sent. The terminal is asked to reprint its last receipt.
            StringBuilder request = new StringBuilder("{\"transId\":\"11\"}");//重打印小票
            StringBuilder response = new StringBuilder(2048);

            Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString(), null);


            try
            {

                int iRunFlag = APOSBankTrans(request, response);

                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString(), null);
                // Success is judged only by resCode, exactly as in the other operations. The
                // integer returned by the DLL is not consulted.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    _auo_param.msg = "重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {

                    // A reprint reply is still expected to contain cardNo. If the remaining reply
                    // is shorter than the 19 characters requested, Substring throws and the catch
                    // returns -1, even though resCode was "00".
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);

                    Km_Log.WriteLog("UnionPay", "重打印完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("重打印完成!", "提示");
                    }
                    // No amount is read back for a reprint, so SaleMoney keeps the value the
                    // caller passed in.
                    _auo_param.msg = "重打印完成!";
                    return 1;
                }

            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Reprint 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }

        }
        /// <summary>
        /// Reprints a chosen transaction (transId 12), picked by the voucher number the cashier
        /// types in.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)//补打任意交易
        {
            // This reprint differs from UnionPay_Reprint only in asking the cashier for a voucher
            // number first.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // s_TransDate receives the voucher number from the dialog, which is what goes into
            // traceNo.
            string s_TransDate;
            // The prompt dialog reads this RetType through _auo_param, so it must be set before
            // the dialog is shown.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            // The dialog is shown regardless of MobilePay. There is no wallet or card choice for
            // this operation.
            RetMemoForm_new.ShowDialog();
            _auo_param.RetType = "";

            // An empty Returns ends the call here with -1, before any DLL call.
            if (RetMemoForm_new.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:取消银联撤消交易操作", "提示");
                }
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // Despite the variable's name, this holds the voucher number from the dialog and is
            // sent as traceNo.
            s_TransDate = RetMemoForm_new.OrgReferNo;
            // For example, voucher 000123 gives {"transId":"12","traceNo":"000123"}. The value is
            // concatenated as typed.
            StringBuilder request =new StringBuilder("{\"transId\":\"12\",\"traceNo\":\"" + s_TransDate + "\"}");//重打印小票
            StringBuilder response = new StringBuilder(2048);

            Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString(), null);
            try
            {

                int iRunFlag = APOSBankTrans(request, response);

                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString(), null);
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    _auo_param.msg ="重打印失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {

                    // As in UnionPay_Reprint, only CardNo is read back, and a reply too short for
                    // the 19-character read ends in the catch.
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);

                    Km_Log.WriteLog("UnionPay", "重打印完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("重打印完成!", "提示");
                    }
                    // This success text is the same one UnionPay_Reprint uses, so msg alone does
                    // not show which reprint was run.
                    _auo_param.msg = "重打印完成!";
                    return 1;
                }

            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Reprint_Anyone 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }

        }

        /// <summary>
        /// Refund (退货). The cashier first picks refund or void, and choosing void hands the whole
        /// call to UnionPay_Recall.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // The DLL check comes before the refund-or-void choice. A void chosen later runs the
            // check a second time inside UnionPay_Recall.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            StringBuilder request;
            StringBuilder response = new StringBuilder(2048);
            string MyTranName;
            string MyStringMoney;
            string MyReferNo;
            string MyAuthSNo;
            string MyTemp1;
            string MyTemp2;
            MyTemp1 = "";
            MyTemp2 = "";
            MyReferNo = "";
            MyAuthSNo = "";
            MyStringMoney = "";

            //一开始弹出一个form让收银员选择退货或者撤消
            Km_UnionRetTypeSelect RetTypeSelecthx = new Km_UnionRetTypeSelect();
            RetTypeSelecthx.ShowDialog();

            // An empty Returns means the selection was cancelled. Nothing else is shown and no
            // request is sent.
            if (RetTypeSelecthx.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("取消交易选择", "提示");
                }
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // Only this exact label routes to the void. Every other non-empty return continues as
            // a refund.
            if (RetTypeSelecthx.Returns == "撤消交易")
            {
                // UnionPay_Recall receives the same parameter object and runs its own DLL check
                // and dialogs, so its result and msg are returned unchanged.
                return UnionPay_Recall(_auo_param);
            }

            // RetType is set only on the refund path. On the void path UnionPay_Recall sets its
            // own value.
            _auo_param.RetType = "退货";
            MyTemp2 = "";
            // As in the other operations, int.Parse runs outside the try block, so a non-numeric
            // MobilePay throws to the caller instead of producing -1.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //添加选择微信支付宝消费还是银联消费
                Km_UnionPayway UnionPayway1Form = new Km_UnionPayway(_auo_param);
                UnionPayway1Form.ShowDialog();
                MyTemp2 = UnionPayway1Form.Returns;
            }
            if (MyTemp2 == "微信支付宝(F2)")
            {
                //添加微信支付宝选择(退货还是消费)
                Km_UnionPaywayInfo UnionPayway1Form = new Km_UnionPaywayInfo("N");
                UnionPayway1Form.ShowDialog();
                // In the wallet route MyAuthSNo holds the wallet order number and is sent as
                // orgOrderNo.
                MyAuthSNo = UnionPayway1Form.Returns;

                if (MyAuthSNo == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "取消微信支付宝消费操作");
                    }
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                // The dialog asks for a 12-character original reference number and an 8-character
                // original transaction date.
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_8/");
                RetMemoForm_new.ShowDialog();
                // As in UnionPay_Recall, RetType is cleared before the cancel check, so it is
                // empty on every return path after this point.
                _auo_param.RetType = "";

                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联退货操作", "提示");
                    }
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
                // These two values are read from the form's OrgReferNo and OrgSerialNo properties.
                MyReferNo = RetMemoForm_new.OrgReferNo;
                MyTemp1 = RetMemoForm_new.OrgSerialNo;
            }
            else
            {
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_8/");
                RetMemoForm_new.ShowDialog();
                _auo_param.RetType = "";

                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联退货操作", "提示");
                    }
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
                // For card refunds, the form's OrgSerialNo is sent as orgRefNo and OrgAuthId is
                // sent as orgTransDate.
                MyReferNo = RetMemoForm_new.OrgSerialNo;
                MyTemp1 = RetMemoForm_new.OrgAuthId;
            }
            // The amount is converted only after all dialogs have closed. If the dialogs are
            // cancelled, the conversion never runs.
            int iMoney;
            // For example, 0.29 * 100 evaluates to 28.999999999999996 in double arithmetic.
            // Convert.ToInt32 rounds this to 29 fen, whereas a plain cast would give 28.
            iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The custom format pads to at least 12 digits. A negative amount keeps its minus sign
            // in front, so -12.34 becomes "-000000001234".
            MyStringMoney = iMoney.ToString("000000000000");
            if (MyTemp2 == "微信支付宝(F2)")
            {
                // The same 12-digit amount fills amt, orgAmt and refundAmt, so a wallet refund
                // always asks for the original amount to be refunded in full.
                MyTranName = "{\"transId\":\"24\",\"amt\":\"" + MyStringMoney + "\",\"orgOrderNo\":\"" + MyAuthSNo + "\",\"orgAmt\":\"" + MyStringMoney + "\",\"refundAmt\":\"" + MyStringMoney + "\",\"isNeedPrintReceipt\":\"0\"}";
            }
            else
            {
                // For example, 50.00 yuan becomes
                // {"transId":"03","amt":"000000005000","isNeedPrintReceipt":"0","orgRefNo":"…","orgTransDate":"…"},
                // filled with the two values taken from the form in the card route.
                MyTranName = "{\"transId\":\"03\",\"amt\":\"" + MyStringMoney + "\",\"isNeedPrintReceipt\":\"0\",\"orgRefNo\":\"" + MyReferNo + "\",\"orgTransDate\":\"" + MyTemp1 + "\"}";
            }
            request = new StringBuilder(MyTranName);

            response = new StringBuilder(2048);
            Km_Log.WriteLog("UnionPay", "退货传入:" + request.ToString(), null);
            try
            {

                int iRunFlag = APOSBankTrans(request, response);
                Km_Log.WriteLog("UnionPay", "退货返回:" + response.ToString(), null);
                // Refund success is decided by the same fixed-offset resCode check as in every
                // other operation.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "退货失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    _auo_param.msg = "退货失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);
                    // SaleMoney is overwritten with the amount the terminal reports, so the caller
                    // sees the refunded amount rather than the one it passed in.
                    _auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(response.ToString().IndexOf("amt") + "amt".Length + 3, 12)) / 100;

                    Km_Log.WriteLog("UnionPay", "退货完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("退货完成!", "提示");
                    }
                    // On success CardNo and SaleMoney both come from the reply, and msg holds a
                    // fixed text.
                    _auo_param.msg = "退货完成!";
                    return 1;
                }
            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Return 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }
        }
        /// <summary>
        /// Sale. Wallet sales send transId 21 and card sales send transId 01. Both carry only the
        /// amount and ask the terminal not to print a receipt.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The sale shows no reference dialogs. Apart from the optional route choice, the
            // amount is the only input.
            string MyStringPath;
            string MyStringMoney;
            StringBuilder request;
            StringBuilder response = new StringBuilder(2048);
            string MyTranName;
            string MyTemp;

            // _auo_param is set before the DLL check, because the missing-file branch writes msg
            // through it.
            _auo_param = auo_param;


            MyStringPath = System.Environment.CurrentDirectory;
            if (!File.Exists(MyStringPath + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", MyStringPath + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = MyStringPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // MyTemp stays empty, and so selects the card route, whenever the MobilePay value is
            // below 2.
            MyTemp = "";
            // MobilePay is compared as an integer, so "2", "3" and so on all show the route
            // dialog, while "0" and "1" skip it.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //添加选择微信支付宝消费还是银联消费
                Km_UnionPayway UnionPayway1Form = new Km_UnionPayway(_auo_param);
                UnionPayway1Form.ShowDialog();
                MyTemp = UnionPayway1Form.Returns;
            }
            int iMoney;
            // For example, 99.99 yuan becomes 9999 fen and is sent as "000000009999". More than
            // Int32.MaxValue fen would throw before the try.
            iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            MyStringMoney = iMoney.ToString("000000000000");
            if (MyTemp == "微信支付宝(F2)")
            {
                // For example, 99.99 yuan by wallet gives
                // {"transId":"21","amt":"000000009999","isNeedPrintReceipt":"0"}.
                MyTranName = "{\"transId\":\"21\",\"amt\":\"" + MyStringMoney + "\",\"isNeedPrintReceipt\":\"0\"}";
            }
            else
            {
                // The card sale differs from the wallet sale only in its transId.
                MyTranName = "{\"transId\":\"01\",\"amt\":\"" + MyStringMoney + "\",\"isNeedPrintReceipt\":\"0\"}";
            }
            request = new StringBuilder(MyTranName);


            response = new StringBuilder(2048);
            Km_Log.WriteLog("UnionPay", "消费传入:" + request.ToString(), null);
            try
            {

                int iRunFlag = APOSBankTrans(request, response);
                Km_Log.WriteLog("UnionPay", "消费返回:" + response.ToString(), null);
                // A resCode other than "00", including one caused by the cashier cancelling on the
                // terminal itself, returns -1 with the reply's resMsg slice in msg.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "消费失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    _auo_param.msg = "消费失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {
                    // The card number is cut at a fixed 19 characters, the same as in every
                    // operation that reads cardNo.
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);
                    // The confirmed amount replaces the requested amount in SaleMoney. A reply
                    // that has "amt" but fewer than 12 characters after it throws and leads to -1.
                    _auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(response.ToString().IndexOf("amt") + "amt".Length + 3, 12)) / 100;

                    Km_Log.WriteLog("UnionPay", "消费完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("消费完成!", "提示");
                    }
                    // The fixed success text is the only thing distinguishing this result in msg.
                    // Amount and card come back in their own fields.
                    _auo_param.msg = "消费完成!";
                    return 1;
                }
            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Sale 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }
        }

        /// <summary>
        /// Transaction lookup. Wallet lookups send transId 22 with an order number; card lookups
        /// send transId 18 with the original voucher number.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // The lookup follows the same shape as the void: the route choice, a reference dialog,
            // the request, and then the amount and card read back from the reply.
            string MyStringPath;
            string MyStringMoney;
            StringBuilder request;
            StringBuilder response = new StringBuilder(2048);
            string MyTranName;
            string MyTemp;
            string MyTemp1;

            _auo_param = auo_param;


            MyStringPath = System.Environment.CurrentDirectory;
            if (!File.Exists(MyStringPath + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", MyStringPath + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = MyStringPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set before the route dialog, which also receives _auo_param, so both
            // dialogs in this method can see it.
            _auo_param.RetType = "查流水";
            MyTemp = "";
            // A non-numeric MobilePay throws here, outside the try block, as in the other
            // operations.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //添加选择微信支付宝消费还是银联消费
                Km_UnionPayway UnionPayway1Form = new Km_UnionPayway(_auo_param);
                UnionPayway1Form.ShowDialog();
                MyTemp = UnionPayway1Form.Returns;
            }
            if (MyTemp == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo UnionPayway1Form = new Km_UnionPaywayInfo("N");
                UnionPayway1Form.ShowDialog();
                // In the wallet path this first value only serves as the cancel check. It is
                // replaced below by the dialog's OrgSerialNo, which becomes orgOrderNo.
                MyTemp1 = UnionPayway1Form.Returns;
                // An empty value here means the wallet dialog was cancelled, and the lookup stops
                // before the voucher form is shown.
                if (MyTemp1 == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "取消微信支付宝消费操作");
                    }
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                // The voucher form is shown in the wallet route too, and its OrgSerialNo replaces
                // the earlier value below.
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
                RetMemoForm_new.ShowDialog();
                _auo_param.RetType = "";

                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联查流水操作", "提示");
                    }
                    _auo_param.msg = "取消银联查流水操作";
                    return -1;
                }
                // In the wallet route OrgSerialNo becomes orgOrderNo.
                MyTemp1 = RetMemoForm_new.OrgSerialNo;
            }
            else
            {
                Km_UnionRetMemoBankForm_new RetMemoForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
                RetMemoForm_new.ShowDialog();
                _auo_param.RetType = "";

                if (RetMemoForm_new.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示:取消银联查流水操作", "提示");
                    }
                    _auo_param.msg = "取消银联查流水操作";
                    return -1;
                }
                // The card lookup takes OrgSerialNo from the form, whereas the card void in
                // UnionPay_Recall takes OrgReferNo from the same kind of form.
                MyTemp1 = RetMemoForm_new.OrgSerialNo;
            }
            int iMoney;
            // The amount is converted on both routes, but only the wallet request, transId 22,
            // includes it.
            iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            MyStringMoney = iMoney.ToString("000000000000");
            if (MyTemp == "微信支付宝(F2)")
            {
                // For example, 12.34 yuan with order number B7 gives
                // {"transId":"22","amt":"000000001234","orgOrderNo":"B7","isNeedPrintReceipt":"0"}.
                MyTranName = "{\"transId\":\"22\",\"amt\":\"" + MyStringMoney + "\",\"orgOrderNo\":\"" + MyTemp1 + "\",\"isNeedPrintReceipt\":\"0\"}";
            }
            else
            {
                // The card lookup sends only transId 18 and orgTraceNo. It has no amount and no
                // print flag.
                MyTranName = "{\"transId\":\"18\",\"orgTraceNo\":\"" + MyTemp1 + "\"}";
            }
            request = new StringBuilder(MyTranName);


            response = new StringBuilder(2048);
            Km_Log.WriteLog("UnionPay", "查流水传入:" + request.ToString(), null);
            try
            {

                int iRunFlag = APOSBankTrans(request, response);
                Km_Log.WriteLog("UnionPay", "查流水返回:" + response.ToString(), null);
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查流水失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "查流水失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }
                    _auo_param.msg = "查流水失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = response.ToString().Substring(response.ToString().IndexOf("cardNo") + "cardNo".Length + 3, 19);
                    // After a successful lookup, SaleMoney holds the amount of the transaction
                    // that was found, not the value the caller supplied.
                    _auo_param.SaleMoney = Convert.ToDouble(response.ToString().Substring(response.ToString().IndexOf("amt") + "amt".Length + 3, 12)) / 100;

                    Km_Log.WriteLog("UnionPay", "查流水完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("查流水完成!", "提示");
                    }
                    // On success the found card number and amount are in CardNo and SaleMoney, and
                    // msg holds a fixed text.
                    _auo_param.msg = "查流水完成!";
                    return 1;
                }
            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Search_Sale 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }
        }

        #endregion

        #region  ================================================联机指令
        /// <summary>
        /// Settlement (transId 10). It reads nothing back from the reply beyond resCode and resMsg.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)//结算
        {
            // Settlement needs no input from the cashier, so the DLL check is followed directly by
            // the fixed request.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Unlike sign-in, the settlement request carries isNeedPrintReceipt set to "0".
            StringBuilder request = new StringBuilder("{\"transId\":\"10\",\"isNeedPrintReceipt\":\"0\"}");//结算
            StringBuilder response = new StringBuilder(2048);

            Km_Log.WriteLog("UnionPay", "结算传入:" + request.ToString(), null);


            try
            {

                int iRunFlag = APOSBankTrans(request, response);

                Km_Log.WriteLog("UnionPay", "结算返回:" + response.ToString(), null);
                // The reply is used only to choose between success and failure. No amount or card
                // number is read from it.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "结算失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }

                    _auo_param.msg = "结算失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "结算完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("结算完成!", "提示");
                    }
                    // CardNo and SaleMoney are left exactly as the caller passed them.
                    _auo_param.msg = "结算完成!";
                    return 1;
                }

            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Settle 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }

        }

        /// <summary>
        /// Terminal sign-in (transId 08). Like settlement, only resCode and resMsg from the reply
        /// are used.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)//签到
        {
            // Sign-in follows the same check, call and resCode test as settlement, with a
            // different transId.
            _auo_param = auo_param;
            string s_curDir = System.Environment.CurrentDirectory;
            if (!File.Exists(s_curDir + "\\BlueComClient.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示", s_curDir + "目录下未找到动态库文件posinf.dll!");
                }
                _auo_param.msg = s_curDir + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The sign-in request holds only the transId. It has no print flag and no amount.
            StringBuilder request = new StringBuilder("{\"transId\":\"08\"}");//POS签到
            StringBuilder response = new StringBuilder(2048);

            Km_Log.WriteLog("UnionPay", "签到传入:" + request.ToString(), null);


            try
            {

                int iRunFlag = APOSBankTrans(request, response);

                Km_Log.WriteLog("UnionPay", "签到返回:" + response.ToString(), null);
                // If the reply is too short for the two-character read at the computed offset,
                // Substring throws and the catch returns -1 with the exception text in msg.
                if (response.ToString().Substring(response.ToString().IndexOf("resCode") + "resCode".Length + 3, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100), null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("提示", "签到失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100));
                    }

                    _auo_param.msg = "签到失败:" + response.ToString().Substring(response.ToString().IndexOf("resMsg") + "resMsg".Length + 3, 100);
                    return -1;
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "签到完成!", null);
                    if (_auo_param.Debug == "YES")
                    {
                        System.Windows.Forms.MessageBox.Show("签到完成!", "提示");
                    }
                    // As with settlement, success changes only msg in the caller's object.
                    _auo_param.msg = "签到完成!";
                    return 1;
                }

            }
            catch (Exception ex1)
            {
                string MyTempString = "UnionPay_Signin 返回数据：异常:" + ex1.Message.ToString();
                Km_Log.WriteLog("UnionPay", MyTempString, null);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + MyTempString, "提示");
                }
                _auo_param.msg = "提示:" + MyTempString;
                return -1;
            }

        }
        #endregion
    }
}
