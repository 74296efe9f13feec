/*
 * Drives a payment terminal through the native misposTrans entry point of KeeperClient.dll, with
 * one method per operation: balance query, sale, void, refund, settlement, sign-in and receipt
 * reprints. Each public method first stores the caller's parameter object and checks that the DLL
 * file exists in the current directory. It then builds a fixed-width, space-padded request whose
 * first two characters select the transaction type and passes it with a 5000-character response
 * buffer. The result is judged by the two characters at offset 218 of the response, where "00"
 * means success, and is reported through the parameter object's msg field and a return of 1 or -1.
 * Sale, void and refund may first open dialogs to choose between a card flow and a QR-code flow
 * and to collect data about the original transaction.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;



namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the Km_UnionPayClass overrides for one terminal type. Every method returns 1 on
    /// success and -1 on cancel or failure. Each method writes its outcome text into msg on the
    /// same parameter object it was given, so callers read results from that object rather than
    /// from this instance.
    /// </summary>
    public  class Km_UnionPayh6:Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object from the most recent call, and every public method overwrites
        /// it on entry. It and the auo_param argument point at the same object, so writes through
        /// either one are visible to the caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;




        /// <summary>
        /// Public static label for this integration; the text after the '*' repeats this class's
        /// name. Nothing in this file reads it.
        /// </summary>
        public static string UnionType = "H6:北京捷文_v3.2.4*Km_UnionPayh6";

        /// <summary>
        /// P/Invoke into the terminal library. Both StringBuilders are marshalled as ANSI character
        /// buffers. The request is read from the first buffer, and the reply is written into the
        /// second, up to that buffer's capacity. Every caller here ignores the int result and
        /// relies only on the response code.
        /// </summary>
        [DllImport("KeeperClient.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int misposTrans(StringBuilder request, StringBuilder response);


        /// <summary>
        /// Balance query, transaction type "10". It shows no dialogs and, unlike sale or
        /// settlement, never sets PrintFile.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The existence check uses Environment.CurrentDirectory, not AppDir. If the process's
            // working directory differs from the folder that holds the DLL, this check fails even
            // though the DLL is installed.
            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }





            // Request layout: "10", then 1433 spaces, which fills offsets 0 to 1434, then CashNo
            // right-padded to 20 characters and OperNo right-padded to 20. That gives 1475
            // characters, the same as the summed field sizes of InputStruct, so CashNo and OperNo
            // land in platid and operid. This line is outside the try block. A CashNo or OperNo
            // longer than 20 characters makes the pad count negative, and new string then throws
            // ArgumentOutOfRangeException straight to the caller; a null value throws
            // NullReferenceException.
            StringBuilder sRequest = new StringBuilder("10" + new string(' ', 1433) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            // The capacity of 5000 sets how many characters the native side may write back. The
            // whole OutputStruct layout sums to 2512 characters, which fits.
            StringBuilder sRetData = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Balance 传入参数：" + sRequest.ToString());
                // Blocks until the library returns. Any user interaction with the terminal happens
                // inside this call.
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Balance 传出参数：" + sRetData.ToString());

                // The response code is the two characters at offset 218, which is where rspcode
                // starts when the OutputStruct fields are laid end to end. The description is read
                // from 100 characters at offset 1466. If the returned text is shorter than 1566
                // characters, Substring throws, the catch below turns that into a -1 result, and
                // no code is logged.
                Km_Log.WriteLog("UnionPay", "响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));



                // Only the exact string "00" counts as success. Any other code, including blanks,
                // copies the code and description into msg and returns -1.
                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "查余额失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!", "");


                }
            }
            catch (Exception eee)
            {
                // Catches failures from the native call and from parsing the reply. The exception
                // text goes to the log and to msg with a "提示:" prefix, and the method returns -1.
                string err = "UnionPay_Balance 返回查询余额数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);

                _auo_param.msg = "提示:" + err;
                return -1;
            }


            // Reached only when the response code was "00".
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Sale. A bank-card sale is transaction type "05". When the payment-way dialog picks its
        /// QR option, the sale becomes type "46" and the scanned code is sent at offset 763. A
        /// receipt file is offered for card sales only.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strType;
            string strMoney;
            string xifuxinxi = "";
            string weixinzhifubao = "";
            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            // MobilePay is parsed as an integer outside any try block, so a non-numeric or null
            // value throws to the caller. At 2 or above, the payment-way dialog decides the flow;
            // below 2, xifuxinxi stays empty and the card branch is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frmPayway = new Km_UnionPayway(_auo_param);
                frmPayway.ShowDialog();
                xifuxinxi = frmPayway.Returns;

            }

            // The QR branch is chosen only when the dialog's Returns exactly equals this label.
            // Any other value, including an empty string from a closed dialog, falls through to a
            // card sale rather than cancelling.
            if (xifuxinxi == "微信支付宝(F2)")
            {
                strType = "46";
                // Collects the customer's code through a modal dialog. An empty Returns is treated
                // as a cancel.
                Km_UnionPaywayInfo mobile = new Km_UnionPaywayInfo("W");
                mobile.ShowDialog();
                weixinzhifubao = mobile.Returns;
                if (weixinzhifubao == "")
                {

                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
            }
            else
            {
                // Card sale. weixinzhifubao stays "", so its 50-character field below becomes all
                // spaces.
                strType = "05";

            }

            // The amount is converted to whole fen by multiplying by 100 and rounding to the
            // nearest integer. For example, 12.34 becomes 1234, which the next line formats as
            // "000000001234" for the 12-character amount field. An amount beyond the Int32 range
            // throws OverflowException outside the try.
            Int32 iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            strMoney = iMoney.ToString("000000000000");

            // Right-pads the scanned code to 50 characters. A code longer than 50 gives a negative
            // count and throws before the request is sent.
            weixinzhifubao = weixinzhifubao + new string(' ', 50 - weixinzhifubao.Length);
            // Offsets: type at 0 to 1, 4 spaces, amount at 6 to 17, then 745 spaces up to 762, the
            // 50-character code at 763 to 812 (InputStruct.QRCardNo), then 622 spaces up to 1434,
            // followed by CashNo and OperNo. That gives 1475 characters, the same total as the
            // balance request.
            StringBuilder sRequest = new StringBuilder(strType + new string(' ', 4) + strMoney + new string(' ', 745) + weixinzhifubao + new string(' ', 622) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            StringBuilder sRetData = new StringBuilder(5000);
            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Sale 传入参数：" + sRequest.ToString());
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Sale 传出参数：" + sRetData.ToString());
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Sale 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));



                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "消费失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("消费成功!", "");


                }
            }
            catch (Exception eee)
            {
                string err = "UnionPay_Sale 返回数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }

            // The receipt file is looked up in AppDir, not in the current directory used for the
            // DLL check. PrintFile is left untouched when the file is absent.
            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            // QR sales (type "46") never get a PrintFile, even when the file exists. This may be
            // an older file left from a previous transaction.
            if (File.Exists(printFile) && strType != "46")
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "消费成功!";

            return 1;
        }




        /// <summary>
        /// Void of an earlier transaction, type "04" for card or "47" for QR. It can be called
        /// directly or from UnionPay_Return when the user picks a void there. Either branch gathers
        /// original-transaction data through modal dialogs before sending one request, and a
        /// successful result offers the receipt file.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strType;
            string strMoney;
            string xifuxinxi = "";

            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frmPayway = new Km_UnionPayway(_auo_param);
                frmPayway.ShowDialog();
                xifuxinxi = frmPayway.Returns;

            }

            // The same rule as in the sale: only this exact label leads to the QR void, and
            // everything else takes the card void.
            if (xifuxinxi == "微信支付宝(F2)")
            {
                string xifukahao;
                string shangjiingid;
                string orgserialno;
                strType = "47";
                _auo_param.RetType = "撤消交易";
                // RetType is set before the dialog opens; the prompt specification string is
                // passed as the second constructor argument. Unlike the card branch below, this
                // branch does not clear RetType afterwards.
                Km_UnionRetMemoBankForm_new frmMember = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_" + "4/");
                frmMember.ShowDialog();
                orgserialno = frmMember.OrgSerialNo;
                // This branch treats an empty OrgSerialNo as a cancel, while the card branch tests
                // Returns instead.
                if (orgserialno == "")
                {

                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }

                // Second dialog for the QR void. Its value goes into the 50-character field at
                // offset 813, InputStruct.QROrderNo.
                Km_UnionPaywayInfo mobile = new Km_UnionPaywayInfo("N1");
                mobile.ShowDialog();
                shangjiingid = mobile.Returns;
                if (mobile.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤消交易操作";
                    return -1;
                }
                // The same fen conversion as the sale: for example, 5.00 becomes 500, which is
                // formatted as "000000000500".
                Int32 iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                strMoney = iMoney.ToString("000000000000");
                // Both collected values are right-padded to 50 characters. A longer input throws
                // ArgumentOutOfRangeException outside the try.
                xifukahao = orgserialno + new string(' ', 50 - orgserialno.Length);
                shangjiingid = shangjiingid + new string(' ', 50 - shangjiingid.Length);
                // Eight spaces placed at offset 208, the InputStruct.referno slot, so the QR void
                // sends no reference number there.
                string orgauthid = new string(' ', 8);
                // Offsets: type, 4 spaces, amount at 6 to 17, 190 spaces, 8 blanks at 208, 547
                // spaces, the first value at 763, the second at 813, 572 spaces up to 1434, then
                // CashNo and OperNo. That gives 1475 characters in all.
                StringBuilder sRequest = new StringBuilder(strType + new string(' ', 4) + strMoney + new string(' ', 190) + orgauthid + new string(' ', 547) + xifukahao + shangjiingid + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                StringBuilder sRetData = new StringBuilder(5000);
                try
                {
                    Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传入参数：" + sRequest.ToString());
                    misposTrans(sRequest, sRetData);
                    Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传出参数：" + sRetData.ToString());
                    Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                    if (sRetData.ToString().Substring(218, 2) != "00")
                    {
                        Km_Log.WriteLog("撤销失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                        _auo_param.msg = "撤销失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("撤销成功!", "");
                    }
                }
                catch (Exception eee)
                {
                    string err = "UnionPay_Recall 返回数据异常:" + eee.Message.ToString();



                    Km_Log.WriteLog("UnionPay", err);

                    _auo_param.msg = "提示:" + err;
                    return -1;
                }
            }
            else
            {
                string orgserialno;
                // Card void. The original number typed into the form is the only
                // transaction-specific data sent, apart from the amount.
                strType = "04";
                _auo_param.RetType = "撤消交易";
                // The prompt specification asks for a single item. RetType is set only for the
                // lifetime of the dialog and is cleared right after it closes.
                Km_UnionRetMemoBankForm_new frmMember = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
                frmMember.ShowDialog();
                _auo_param.RetType = "";
               
                // Cancellation is detected from Returns, not from OrgSerialNo.
                if (frmMember.Returns == "")
                {

                    _auo_param.msg = "取消银行卡撤消交易操作！";
                    return -1;
                }
                else
                {

                    // Left-pads OrgSerialNo with '0' to 8 characters, so "1234" becomes
                    // "00001234". More than 8 characters makes the count negative and throws,
                    // outside the try.
                    orgserialno = new string('0', 8 - frmMember.OrgSerialNo.Length) + frmMember.OrgSerialNo;
                    Int32 iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                    strMoney = iMoney.ToString("000000000000");
                    // Same layout as the QR void, except that the zero-padded number fills offset
                    // 208 to 215 (InputStruct.referno) and both 50-character slots at 763 and 813
                    // are blank.
                    StringBuilder sRequest = new StringBuilder(strType + new string(' ', 4) + strMoney + new string(' ', 190) + orgserialno + new string(' ', 547) + new string(' ', 50) + new string(' ', 50) + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                    StringBuilder sRetData = new StringBuilder(5000);
                    try
                    {
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传入参数：" + sRequest.ToString());
                        misposTrans(sRequest, sRetData);
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传出参数：" + sRetData.ToString());
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Recall 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));
                        if (sRetData.ToString().Substring(218, 2) != "00")
                        {
                            Km_Log.WriteLog("撤销失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                            _auo_param.msg = "撤销失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("撤销成功!", "");
                        }
                    }
                    catch (Exception eee)
                    {
                        string err = "UnionPay_Recall 返回数据异常:" + eee.Message.ToString();



                        Km_Log.WriteLog("UnionPay", err);

                        _auo_param.msg = "提示:" + err;
                        return -1;
                    }
                }
            }

            // Reached by both void branches after a "00" response. The receipt file is offered
            // whenever it exists in AppDir.
            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (File.Exists(printFile))
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "撤销成功!";
            return 1;
        }

        /// <summary>
        /// Refund. It first asks whether the user wants a void or a refund; a void is handed
        /// wholesale to UnionPay_Recall. A refund then goes through either a QR path (type "47") or
        /// a card path (type "04"), depending on the same payment-way dialog that the sale uses.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strType;
            string strMoney;
            string xifuxinxi = "";
            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // Modal selection dialog. An empty Returns means the user backed out, and any value
            // other than "撤消交易" is treated as a refund.
            Km_UnionRetTypeSelect frmselRetType = new Km_UnionRetTypeSelect();
            frmselRetType.ShowDialog();

            if (frmselRetType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (frmselRetType.Returns == "撤消交易")
            {
                // Returns Recall's result directly. Recall sets msg and PrintFile itself, so the
                // receipt step at the end of this method is skipped.
                return UnionPay_Recall(auo_param);
            }
            else
            {
                // The same MobilePay gate as in the sale: it parses outside any try and shows the
                // payment-way dialog only at 2 or more.
                if (int.Parse(_auo_param.MobilePay) >= 2)
                {
                    Km_UnionPayway frmPayway = new Km_UnionPayway(_auo_param);
                    frmPayway.ShowDialog();
                    xifuxinxi = frmPayway.Returns;

                }
                if (xifuxinxi == "微信支付宝(F2)")
                {
                    string xifukahao;
                    string shangjiingid;

                    string orgserialNo;
                    strType = "47";
                    _auo_param.RetType = "退货";
                    // The same dialog and prompt specification as the QR void. RetType is set to
                    // "退货" here and is not cleared afterwards.
                    Km_UnionRetMemoBankForm_new frmMember = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易卡号后4位_" + "4/");
                    frmMember.ShowDialog();
                    orgserialNo = frmMember.OrgSerialNo;
                    // An empty OrgSerialNo cancels the QR refund.
                    if (orgserialNo == "")
                    {

                        _auo_param.msg = "取消微信支付宝退货交易操作";
                        return -1;
                    }

                    Km_UnionPaywayInfo mobile = new Km_UnionPaywayInfo("N1");
                    mobile.ShowDialog();
                    shangjiingid = mobile.Returns;

                    if (mobile.Returns == "")
                    {

                        _auo_param.msg = "取消微信支付宝退货交易操作";
                        return -1;
                    }

                    // The refund amount comes from SaleMoney with the same rounding to fen; for
                    // example, 0.1 becomes 10, formatted as "000000000010".
                    Int32 iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                    strMoney = iMoney.ToString("000000000000");

                    // Both values are right-padded to 50 characters. A longer input throws
                    // ArgumentOutOfRangeException outside the try.
                    xifukahao = orgserialNo + new string(' ', 50 - orgserialNo.Length);
                    shangjiingid = shangjiingid + new string(' ', 50 - shangjiingid.Length);
                    // These three values are all spaces. In the request they only take up room,
                    // filling offsets 30 to 79, 250 to 299 and 318 to 325.
                    string orgauthid = new string(' ', 50);
                    string mistraceno = new string(' ', 50);
                    string authorizedcode = new string(' ', 8);
                    // The segment lengths sum as 18, 12, 50, 170, 50, 18, 8 and 437, which reaches
                    // 763. The two 50-character values then fill offsets 763 to 862, and 572
                    // spaces run up to 1434, so the request stays 1475 characters long.
                    StringBuilder sRequest = new StringBuilder(strType + new string(' ', 4) + strMoney + new string(' ', 12) + orgauthid + new string(' ', 170) + mistraceno + new string(' ', 18) + authorizedcode + new string(' ', 437) + xifukahao + shangjiingid + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                    StringBuilder sRetData = new StringBuilder(5000);
                    try
                    {
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传入参数：" + sRequest.ToString());
                        misposTrans(sRequest, sRetData);
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传出参数：" + sRetData.ToString());
                        Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                        if (sRetData.ToString().Substring(218, 2) != "00")
                        {
                            Km_Log.WriteLog("退货失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                            _auo_param.msg = "退货失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("退货成功!", "");


                        }
                    }
                    catch (Exception eee)
                    {
                        string err = "UnionPay_Return 返回数据异常:" + eee.Message.ToString();



                        Km_Log.WriteLog("UnionPay", err);

                        _auo_param.msg = "提示:" + err;
                        return -1;
                    }
                }//微信退货
                else
                {
                    string mistracenochs;
                    string orgusenochs;
                    string authorizedcode;
                    string orgserialNo;
                    strType = "04";
                    _auo_param.RetType = "退货";
                    // The card refund asks for three items in a single dialog. RetType is set only
                    // while the dialog is open.
                    Km_UnionRetMemoBankForm_new frmMember = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原交易日期_8/原终端号_3");
                    frmMember.ShowDialog();
                    _auo_param.RetType = "";
                   
                    // Cancellation is read from Returns. The three form properties used below are
                    // read only when Returns is not empty.
                    if (frmMember.Returns == "")
                    {

                        _auo_param.msg = "取消银行卡退货操作！";
                        return -1;
                    }

                    else
                    {
                        mistracenochs = new string(' ', 50);
                        // Zero-padded to 8 characters and placed at offset 208,
                        // InputStruct.referno, as in the card void.
                        orgserialNo = new string('0', 8 - frmMember.OrgSerialNo.Length) + frmMember.OrgSerialNo;
                        // Right-padded with spaces to 8 characters and placed at offset 30 to 37,
                        // the InputStruct.transdate slot. A value longer than 8 characters throws
                        // before the try.
                        authorizedcode = frmMember.OrgAuthId + new string(' ', 8 - frmMember.OrgAuthId.Length);
                        // Left-padded with '0' to 15 characters, so "123" becomes
                        // "000000000000123". It goes at offset 234 to 248, the
                        // InputStruct.terminalid slot.
                        orgusenochs = new string('0', 15 - frmMember.OrgReferNo.Length) + frmMember.OrgReferNo;
                        Int32 iMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
                        strMoney = iMoney.ToString("000000000000");
                        // Offsets: type, 4 spaces, amount at 6 to 17, 12 spaces, 8 characters at
                        // 30, 170 spaces, 8 characters at 208, 18 spaces, 15 characters at 234,
                        // then 514 spaces up to 762. After that come two 50-character blanks at
                        // 763 and 813, 572 spaces, CashNo and OperNo, for 1475 characters in
                        // total.
                        StringBuilder sRequest = new StringBuilder(strType + new string(' ', 4) + strMoney + new string(' ', 12) + authorizedcode + new string(' ', 170) + orgserialNo + new string(' ', 18) + orgusenochs + new string(' ', 514) + mistracenochs + mistracenochs + new string(' ', 572) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
                        StringBuilder sRetData = new StringBuilder(5000);
                        try
                        {
                            Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传入参数：" + sRequest.ToString());
                            misposTrans(sRequest, sRetData);
                            Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传出参数：" + sRetData.ToString());
                            Km_Log.WriteLog("UnionPay", "H6.UnionPay_Return 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));


                            if (sRetData.ToString().Substring(218, 2) != "00")
                            {
                                Km_Log.WriteLog("退货失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                                _auo_param.msg = "退货失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                                return -1;
                            }
                            else
                            {
                                Km_Log.WriteLog("退货成功!", "");


                            }
                        }
                        catch (Exception eee)
                        {
                            string err = "UnionPay_Return 返回数据异常:" + eee.Message.ToString();



                            Km_Log.WriteLog("UnionPay", err);

                            _auo_param.msg = "提示:" + err;
                            return -1;
                        }
                    }
                }
            }
            // Reached only by the two refund branches after a "00" response, because the void path
            // returned earlier.
            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (File.Exists(printFile))
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "退货成功!";

            return 1;
        }


        /// <summary>
        /// Settlement, type "15". It uses the same blank layout as the balance query, and on
        /// success it offers the receipt file from AppDir.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // The layout matches the balance request: two type characters, 1433 spaces, then
            // CashNo and OperNo, each padded to 20 characters.
            StringBuilder sRequest = new StringBuilder("15" + new string(' ', 1433) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            StringBuilder sRetData = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Settle 传入参数：" + sRequest.ToString());
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Settle 传出参数：" + sRetData.ToString());
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Settle 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "结算失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!", "");


                }
            }
            catch (Exception eee)
            {
                string err = "UnionPay_Settle 数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }

            // The file name and the AppDir lookup are the same as in the other receipt-producing
            // methods. PrintFile is only assigned and never cleared, so it keeps any earlier value
            // when the file is absent.
            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (File.Exists(printFile))
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "结算成功!";

            return 1;
        }

        /// <summary>
        /// Sign-in, type "09". It uses the blank layout with no dialogs, and it never sets
        /// PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // The same 1475-character blank layout as the balance request; only the two-character
            // type differs.
            StringBuilder sRequest = new StringBuilder("09" + new string(' ', 1433) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            StringBuilder sRetData = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Signin 传入参数：" + sRequest.ToString());
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Signin 传出参数：" + sRetData.ToString());
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Signin 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "签到失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!", "");


                }
            }
            catch (Exception eee)
            {
                string err = "UnionPay_Signin 数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }

            // On success, msg is overwritten with a fixed text; the terminal's own description is
            // used only on failure.
            _auo_param.msg = "签到成功!";
            return 1;

        }


        /// <summary>
        /// Reprints the last receipt with type "13" and nothing else filled in, unlike
        /// UnionPay_Reprint_Anyone, which sends a number at offset 208.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }

            // Blank layout with type "13". Because offset 208 is spaces here, this request differs
            // from the one in UnionPay_Reprint_Anyone only in that slot.
            StringBuilder sRequest = new StringBuilder("13" + new string(' ', 1433) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            StringBuilder sRetData = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint 传入参数：" + sRequest.ToString());
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint 传出参数：" + sRetData.ToString());
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "重打印失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!", "");


                }

            }
            catch (Exception eee)
            {
                string err = "UnionPay_Reprint 数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }

            // A successful reprint offers the same ICBCPRTTKT.txt file from AppDir.
            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (File.Exists(printFile))
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "重打印成功!";

            return 1;
        }

        /// <summary>
        /// Reprint of a chosen earlier receipt. It asks for a number through the member form and
        /// sends type "13" with that number in the referno slot.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists(System.Environment.CurrentDirectory + "\\KeeperClient.dll") == false)
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件KeeperClient.dll!";
                return -1;
            }


            // Set before the dialog is shown and not cleared afterwards.
            _auo_param.RetType = "重打印";
            string orgmistraceno = "";
            // The prompt specification asks for a single item. The form's Returns decides whether
            // to continue, and OrgSerialNo supplies the value.
            Km_UnionRetMemoBankForm_new frmMember = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            frmMember.ShowDialog();

            // An empty Returns means the user cancelled, so no request is sent.
            if (frmMember.Returns == "")
            {

                _auo_param.msg = "取消重打印操作！";
                return -1;
            }
            else
            {
                // Zero-pads to 8 characters, so "567" becomes "00000567". More than 8 characters
                // makes the count negative and throws before the try.
                orgmistraceno = new string('0', 8 - frmMember.OrgSerialNo.Length) + frmMember.OrgSerialNo;
            }






            // Offsets: "13" at 0 to 1, 206 spaces up to 207, the 8-character number at 208 to 215
            // (InputStruct.referno), and 1219 spaces up to 1434, then CashNo and OperNo, for 1475
            // characters in total.
            StringBuilder sRequest = new StringBuilder("13" + new string(' ', 206) + orgmistraceno + new string(' ', 1219) + _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length));
            StringBuilder sRetData = new StringBuilder(5000);

            try
            {
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint_Anyone 传入参数：" + sRequest.ToString());
                misposTrans(sRequest, sRetData);
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint_Anyone 传出参数：" + sRetData.ToString());
                Km_Log.WriteLog("UnionPay", "H6.UnionPay_Reprint_Anyone 传出参数：响应代码 rspcode=" + sRetData.ToString().Substring(218, 2) + ",，描述 rspmessage=" + sRetData.ToString().Substring(1466, 100));

                if (sRetData.ToString().Substring(218, 2) != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100), "");

                    _auo_param.msg = "重打印失败：[" + sRetData.ToString().Substring(218, 2) + "],描述:" + sRetData.ToString().Substring(1466, 100);



                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!", "");


                }

            }
            catch (Exception eee)
            {
                string err = "UnionPay_Reprint_Anyone 数据异常:" + eee.Message.ToString();



                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }

            string printFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (File.Exists(printFile))
            {
                auo_param.PrintFile = printFile;
            }

            _auo_param.msg = "重打印成功!";

            return 1;
        }


        /// <summary>
        /// Field-by-field layout of the request. Nothing in this file marshals it; the methods
        /// build strings by hand that follow these sizes. Summed in order, the fields total 1475
        /// characters. platid starts at offset 1435, where CashNo is written, and operid at 1455,
        /// where OperNo is written.
        /// </summary>
        public struct InputStruct
        {//上送电文
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;// 交易类型(2)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string funcid;// 交易子类型(4)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string transamount; // 交易金额(12)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;  // 小费金额(12)
            /// <summary>
            /// Starts at offset 30. The card refund writes its 8-character authorization value into
            /// this slot.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;  // 交易日期(8)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string mistraceno;  // POS流水号(6)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;   // 交易卡号(19)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;  // 有效期(4)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;  // 二磁道数据(37)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;  // 三磁道数据(104)
            /// <summary>
            /// Starts at offset 208. The card void, the card refund and the chosen-receipt reprint
            /// write their zero-padded 8-character number here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;  // 检索参考号(8)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;  // 原交易授权号(6)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string MultiId;  // 商户号(12)
            /// <summary>
            /// Starts at offset 234. The card refund writes its 15-character zero-padded value
            /// here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid;  // 终端号(15)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;  // 分期数(2)

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string preinput;  // 扫码支付：特殊业务标识(1字节)(B:电子优惠及数字积分-浦发分行卡服务（基于中间业务系统)    part 1字节标志(“1”)+2字节长度+ 最长253字节数据
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string adddatas;  //扫码支付：二磁道（EMV数据格式：  part 1字节标志(“2”)+2字节长度+最长253字节数据)
            /// <summary>
            /// Starts at offset 763. The QR sale writes the scanned code here, and the QR void and
            /// refund write the form's OrgSerialNo.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo;
            /// <summary>
            /// Starts at offset 813. The QR void and refund write the second dialog's value here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string PrnFeatureData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string BillInfo;


            /// <summary>
            /// Starts at offset 1435 and is filled by the padded CashNo in every request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;  // 收银平台机构号
            /// <summary>
            /// Starts at offset 1455 and is filled by the padded OperNo in every request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid; // 收银员号
        };

        /// <summary>
        /// Field-by-field layout of the reply, 2512 characters when summed. Nothing here marshals
        /// it; replies are read by Substring at fixed offsets.
        /// </summary>
        public struct OutputStruct
        { //返回报文
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype; //交易类型(2)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;  // 交易卡号(19)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;  // 交易金额(12)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;  // 小费金额(12)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes; // 交易次数(6)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate; // 交易日期(8)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate; // 有效期(4)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;  // 二磁道数据(37)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;  // 三磁道数据(104)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;  // 检索参考号(8)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno; // 授权码(6)
            /// <summary>
            /// When the fields before it are summed, this starts at offset 218, the position every
            /// method reads the response code from.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string rspcode;  // 响应代码(2)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid; // 终端号(15)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid; // 商户号(12)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string lymerchantid; // 联盟商户号(15)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes; // 分期数(2)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string tcdata; // IC卡55域数据(256)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng; // 商户名称(英文)(50)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs; // 商户名称(中文)(40)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]

            public string terminaltraceno; // POS终端流水号(6)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]

            public string terminalbatchno; // 终端批次号(6)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid; // 磁条卡注销批次号(4)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string bankname; // 发卡行名(40)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname; // 交易名称(20)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype; // 卡片种类(20)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]

            public string totalinfo; // 统计信息(800)


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string rspmessage;  // 响应描述(100)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;  // 交易备注(300)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string wtrace;  // 水单打印编号(24)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string aiddat; // emv终端支持应用信息(34)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string applbl; // 专用账户标签符(20)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string appnam; // 专用名称(20)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string electotal;    // 电子现金汇总信息

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string SettleAmount; //交易折合人民币金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QRCardNo; // 顾客唯一识别ID
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string QROrderNo; // 外部订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string QRMemo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 23)]
            public string RefNum;   // 交易参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Channel;  // 二维码渠道：1－微信； 2－支付宝；9－其他

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;  // 收银平台机构号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid; // 收银员号
        };

    }
}
