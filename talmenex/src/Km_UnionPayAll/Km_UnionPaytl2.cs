/*
 * Drives a COM-based payment terminal for a point of sale. Each public override builds one
 * request, runs it, and reports back through the caller's parameter object. Every operation
 * follows the same path: create the three COM objects by class id, put string key/value pairs into
 * the request, call TransProcess, then read RejCode from the response. Success needs both a zero
 * return from TransProcess and RejCode "00". The method then returns 1, otherwise -1, and the
 * outcome text is left in msg. Amount-bearing operations turn SaleMoney into a 12-digit cent
 * string, and dialogs gather original-transaction references or a card-or-wallet choice before the
 * call.
 */
namespace talmenex.Km_UnionPayAll
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each override stands alone: the COM objects are locals created per call, so no terminal
    /// object outlives an operation. The only state kept between calls is the last parameter
    /// object.
    /// </summary>
    public class Km_UnionPaytl2 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the asterisk matches this class's name. The part before it is kept
        /// exactly as given.
        /// </summary>
        public static string UnionType = "TL2:通联MisPos_v4.0*Km_UnionPaytl2";
        /// <summary>
        /// Set at the start of every operation to the caller's parameter object. msg, PrintFile and
        /// RetType are written through it, so the caller sees them after the method returns. Return
        /// hands the same object on to Recall, which stores it here again.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Sends only CardType "01" and TransType "18", with no amount, operator or till number.
        /// From the response it reads only RejCode and, on failure, RejCodeExplain.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            // These objects are created outside the try block. A failure to create any of the
            // three COM objects therefore leaves the method as an exception instead of becoming a
            // -1 result.
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            // PutValue takes both arguments by ref, and C# passes only assignable variables by
            // ref. That is why each pair is staged in key and value rather than passed as
            // literals.
            key = "CardType";
            value = "01";
            pReqData.PutValue(ref key, ref value);
            key = "TransType";
            value = "18";
            pReqData.PutValue(ref key, ref value);
            try
            {
                // TransProcess takes its arguments by ref as object, so the typed request and
                // response references are first copied into object locals.
                object objReqData = pReqData;
                object objResData = pResData;
                int transResult = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                // Both checks are needed: a zero return is not accepted as success unless the host
                // reply code is also "00".
                if ((transResult == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "查余成功!";
                    // Across every operation in this class, the convention is 1 for success and -1
                    // for any failure or cancellation, with the text for the operator in msg.
                    return 1;
                }
                // The explanation is fetched twice, once for the log and once for msg, and key is
                // set again before each by-ref call.
                key = "RejCodeExplain";
                Km_Log.WriteLog("UnionPay", "查余失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                key = "RejCodeExplain";
                this._auo_param.msg = "查余失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                return -1;
            }
            catch (Exception exception)
            {
                // Any exception from the terminal call or from reading the response ends up here.
                // The caller gets -1, and msg carries the exception text behind a display prefix.
                string errorMsg = "UnionPay_Balance 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// First asks for the original trace number in a dialog. Then, when MobilePay allows, it
        /// lets the operator pick bank card or wallet, and sends TransType "3" with the matching
        /// CardType. The amount string is fixed before any dialog opens.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string pCardType = "";
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            // Converts money to cents: a SaleMoney of 12.34 becomes 1234, because Convert.ToInt32
            // rounds to the nearest whole number with halves going to even. A product beyond int
            // range throws OverflowException here, outside the try, so it reaches the caller.
            int num = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            // The format pads with leading zeros to 12 digits, so 1234 becomes "000000001234". An
            // int has at most 10 digits, so a non-negative amount always gives exactly 12
            // characters, while a negative one gets a leading minus sign.
            string amount = num.ToString("000000000000");
            key = "PosNumber";
            value = this._auo_param.CashNo;
            pReqData.PutValue(ref key, ref value);
            key = "Operator";
            value = this._auo_param.OperNo;
            pReqData.PutValue(ref key, ref value);
            key = "Amount";
            value = amount;
            pReqData.PutValue(ref key, ref value);
            // RetType is set only while the dialog is open and is cleared right after it, whether
            // or not the operator confirmed. Later calls therefore start with it empty.
            this._auo_param.RetType = "撤销交易";
            // The label spec asks for a single entry. Its value is read back as OrgSerialNo and
            // sent as OldTraceNumber.
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6/");
            retForm.ShowDialog();
            this._auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled, and the method stops before the
            // terminal is ever called.
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            key = "OldTraceNumber";
            value = retForm.OrgSerialNo;
            pReqData.PutValue(ref key, ref value);
            // int.Parse throws on a non-numeric MobilePay, and this happens outside the try. Below
            // 2 no choice is offered and pCardType stays empty, which selects the bank-card
            // branch.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway way = new Km_UnionPayway(this._auo_param);
                way.ShowDialog();
                pCardType = way.Returns;
            }
            // Only this exact string from the choice dialog selects CardType "100". Any other
            // reply, including an empty one, falls through to CardType "01". Both branches send
            // TransType "3".
            if (pCardType == "微信支付宝(F2)")
            {
                key = "CardType";
                value = "100";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "3";
                pReqData.PutValue(ref key, ref value);
            }
            else
            {
                key = "CardType";
                value = "01";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "3";
                pReqData.PutValue(ref key, ref value);
            }
            try
            {
                // The log shows SaleMoney as a decimal value, not the padded cent string that is
                // actually sent as Amount.
                Km_Log.WriteLog("UnionPay", "传入参数:" + pCardType + ";PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";OldTraceNumber=" + retForm.OrgSerialNo, null);
                object objReqData = pReqData;
                object objResData = pResData;
                num = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                if ((num == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "撤销成功!";
                    Km_Log.WriteLog("UnionPay", "撤销成功！", null);
                    // On success PrintFile points at a fixed path. A missing file is only logged
                    // and the method still returns 1, so the caller cannot assume the file exists.
                    this._auo_param.PrintFile = @"C:\allinpay\allinpay\print.txt";
                    if (!System.IO.File.Exists(this._auo_param.PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + this._auo_param.PrintFile + "不存在!", null);
                    }
                    return 1;
                }
                key = "RejCodeExplain";
                Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                key = "RejCodeExplain";
                this._auo_param.msg = "撤销交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                return -1;
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Recall 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Sends CardType "01" and TransType "16" and no other fields. On success it points
        /// PrintFile at the same fixed path used by the other printing operations.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            key = "CardType";
            value = "01";
            pReqData.PutValue(ref key, ref value);
            key = "TransType";
            value = "16";
            pReqData.PutValue(ref key, ref value);
            try
            {
                object objReqData = pReqData;
                object objResData = pResData;
                int transResult = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "HostSerialNumber";
                pResData.GetValue(ref key);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                // As with the other operations, only msg and PrintFile are written back. No
                // response field is copied into the parameter object.
                if ((transResult == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "重打印成功!";
                    this._auo_param.PrintFile = @"C:\allinpay\allinpay\print.txt";
                    if (!System.IO.File.Exists(this._auo_param.PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + this._auo_param.PrintFile + "不存在!", null);
                    }
                    return 1;
                }
                else
                {
                    key = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "重打印成功失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                    key = "RejCodeExplain";
                    this._auo_param.msg = "重打印成功失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Reprint 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Starts with a type choice. A cancel returns -1, the recall choice hands over to
        /// UnionPay_Recall, and anything else goes on as a refund with TransType "4". The amount
        /// and COM objects are prepared only after that choice, so the recall path builds its own.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string key = "";
            string pCardType = "";
            this._auo_param = auo_param;
            string rejCode = "";
            string value = "";
            Km_UnionRetTypeSelect select = new Km_UnionRetTypeSelect();
            select.ShowDialog();
            Km_Log.WriteLog("UnionPay", "交易选择：" + select.Returns, null);
            if (select.Returns == "")
            {
                this._auo_param.msg = "取消交易选择";
                return -1;
            }
            // The recall path returns Recall's result directly and passes the same parameter
            // object along. The refund request below is never built in that case.
            if (select.Returns == "撤消交易")
            {
                return this.UnionPay_Recall(auo_param);
            }
            // This is the same cent conversion as in Recall: a SaleMoney of 0.5 gives 50, which is
            // sent as "000000000050".
            int cents = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            string amount = cents.ToString("000000000000");
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            key = "PosNumber";
            value = this._auo_param.CashNo;
            pReqData.PutValue(ref key, ref value);
            key = "Operator";
            value = this._auo_param.OperNo;
            pReqData.PutValue(ref key, ref value);
            key = "Amount";
            value = amount;
            pReqData.PutValue(ref key, ref value);
            // The wallet prompt is shown only when MobilePay is 2 or more. Otherwise pCardType stays
            // empty, and the refund is built for a bank card.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                // The choice dialog receives the parameter object, and its Returns string alone
                // decides which branch below runs.
                Km_UnionPayway way = new Km_UnionPayway(this._auo_param);
                way.ShowDialog();
                pCardType = way.Returns;
            }
            // The wallet branch asks for three original-transaction fields and the bank-card
            // branch for two. Both put HostSerialNumber from OrgSerialNo and TransDate from
            // OrgAuthId. Only the wallet branch adds OldTraceNumber from OrgReferNo.
            if (pCardType == "微信支付宝(F2)")
            {
                this._auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易参考号_12/原交易日期_8/原交易流水号_6/");
                retForm.ShowDialog();
                this._auo_param.RetType = "";
                // A cancelled dialog returns before the terminal is called. RetType has already
                // been cleared at this point, so no refund marker is left on the parameter object.
                if (retForm.Returns == "")
                {
                    this._auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                key = "HostSerialNumber";
                value = retForm.OrgSerialNo;
                pReqData.PutValue(ref key, ref value);
                key = "TransDate";
                value = retForm.OrgAuthId;
                pReqData.PutValue(ref key, ref value);
                key = "OldTraceNumber";
                value = retForm.OrgReferNo;
                pReqData.PutValue(ref key, ref value);
                key = "CardType";
                value = "100";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "4";
                pReqData.PutValue(ref key, ref value);
                Km_Log.WriteLog("UnionPay", "扫码支付传入参数:" + pCardType + ";PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";HostSerialNumber=" + retForm.OrgSerialNo + ";TransDate=" + retForm.OrgAuthId + ";OldTraceNumber=" + retForm.OrgReferNo, null);
            }
            else
            {
                this._auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易参考号_12/原交易日期_8/");
                retForm.ShowDialog();
                this._auo_param.RetType = "";
                if (retForm.Returns == "")
                {
                    this._auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                key = "HostSerialNumber";
                value = retForm.OrgSerialNo;
                pReqData.PutValue(ref key, ref value);
                key = "TransDate";
                value = retForm.OrgAuthId;
                pReqData.PutValue(ref key, ref value);
                key = "CardType";
                value = "01";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "4";
                pReqData.PutValue(ref key, ref value);
                Km_Log.WriteLog("UnionPay", "银行卡传入参数:" + pCardType + ";PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";HostSerialNumber=" + retForm.OrgSerialNo + ";TransDate=" + retForm.OrgAuthId + ";", null);
            }
            try
            {
                object objReqData = pReqData;
                object objResData = pResData;
                // Only the terminal call and the reads of the response are guarded by this try.
                // Errors from the dialogs and from object creation above leave the method as
                // exceptions.
                int transResult = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "RejCode";
                rejCode = pResData.GetValue(ref key);
                if ((transResult == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "退货成功！", null);
                    this._auo_param.PrintFile = @"C:\allinpay\allinpay\print.txt";
                    if (!System.IO.File.Exists(this._auo_param.PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + this._auo_param.PrintFile + "不存在!", null);
                    }
                    return 1;
                }
                else
                {
                    key = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                    key = "RejCodeExplain";
                    this._auo_param.msg = "退货交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Return 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Builds a purchase with TransType "2". It uses a bank card by default, or CardType "100"
        /// plus an extra TransCheck value when the wallet choice is made.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string key = "";
            string pCardType = "";
            this._auo_param = auo_param;
            string authNumber = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            int num = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            string amount = num.ToString("000000000000");
            key = "PosNumber";
            value = this._auo_param.CashNo;
            pReqData.PutValue(ref key, ref value);
            key = "Operator";
            value = this._auo_param.OperNo;
            pReqData.PutValue(ref key, ref value);
            key = "Amount";
            value = amount;
            pReqData.PutValue(ref key, ref value);
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway way = new Km_UnionPayway(this._auo_param);
                way.ShowDialog();
                pCardType = way.Returns;
            }
            if (pCardType == "微信支付宝(F2)")
            {
                key = "CardType";
                value = "100";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "2";
                pReqData.PutValue(ref key, ref value);
                key = "TransCheck";
                // TransCheck joins a 14-digit local timestamp with OperNo, CashNo and FlowNo, with
                // no separators between them, and is sent only on the wallet branch.
                value = DateTime.Now.ToString("yyyyMMddHHmmss") + auo_param.OperNo + auo_param.CashNo + auo_param.FlowNo;
                pReqData.PutValue(ref key, ref value);
            }
            else
            {
                key = "CardType";
                value = "01";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "2";
                pReqData.PutValue(ref key, ref value);
            }
            try
            {
                Km_Log.WriteLog("UnionPay", "传入参数:" + pCardType + ";PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";AuthNumber=" + authNumber.Trim() + ";", null);
                object objReqData = pReqData;
                object objResData = pResData;
                num = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                if ((num == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "消费成功!";
                    this._auo_param.PrintFile = @"C:\allinpay\allinpay\print.txt";
                    if (!System.IO.File.Exists(this._auo_param.PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + this._auo_param.PrintFile + "不存在!", null);
                    }
                    return 1;
                }
                else
                {
                    key = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                    key = "RejCodeExplain";
                    this._auo_param.msg = "消费交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                // The exception text here is prefixed with the class tag instead of the method
                // name that the other operations use.
                string errorMsg = "tl2返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Without the wallet setting, this sends a bank-card query with TransType "20". With
        /// MobilePay at 2 or more, it asks for a reference in a dialog and puts CardType "32",
        /// TransType "8" and Reqsn, using the same keys again with the new values.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string pTraceNumber = "";
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            int num = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            string amount = num.ToString("000000000000");
            key = "PosNumber";
            value = this._auo_param.CashNo;
            pReqData.PutValue(ref key, ref value);
            key = "Operator";
            value = this._auo_param.OperNo;
            pReqData.PutValue(ref key, ref value);
            key = "Amount";
            value = amount;
            pReqData.PutValue(ref key, ref value);
            key = "CardType";
            value = "01";
            pReqData.PutValue(ref key, ref value);
            key = "TransType";
            value = "20";
            pReqData.PutValue(ref key, ref value);
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                Km_UnionPaywayInfo info = new Km_UnionPaywayInfo("W1");
                info.ShowDialog();
                pTraceNumber = info.Returns;
                // An empty reply cancels the operation before the terminal is called. Otherwise
                // the reply is trimmed before it is sent as Reqsn.
                if (pTraceNumber == "")
                {
                    this._auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }
                key = "CardType";
                value = "32";
                pReqData.PutValue(ref key, ref value);
                key = "TransType";
                value = "8";
                pReqData.PutValue(ref key, ref value);
                key = "Reqsn";
                value = pTraceNumber.Trim();
                pReqData.PutValue(ref key, ref value);
                Km_Log.WriteLog("UnionPay", "传入参数:CardType=32;TransType=8;PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";AuthNumber=" + pTraceNumber.Trim() + ";", null);
            }
            try
            {
                // This log line runs on both paths, so the wallet path writes two input lines for
                // one query.
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + this._auo_param.CashNo + ";Operator=" + this._auo_param.OperNo + ";Amount=" + this._auo_param.SaleMoney.ToString() + ";", null);
                object objReqData = pReqData;
                object objResData = pResData;
                num = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "Trxid";
                pResData.GetValue(ref key);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                // Success sets only msg. No print file is named for this query, unlike for sale,
                // recall, refund, reprint and settle.
                if ((num == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "查询成功!";
                    return 1;
                }
                else
                {
                    key = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "查询交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                    key = "RejCodeExplain";
                    this._auo_param.msg = "查询交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Search_Sale 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Sends CardType "01" and TransType "14" with no amount. On success it sets PrintFile and
        /// logs a missing file in the same way as the sale and refund paths.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            key = "CardType";
            value = "01";
            pReqData.PutValue(ref key, ref value);
            key = "TransType";
            value = "14";
            pReqData.PutValue(ref key, ref value);
            try
            {
                object objReqData = pReqData;
                object objResData = pResData;
                int transResult = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "Trxid";
                pResData.GetValue(ref key);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                if ((transResult == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "结算成功!";
                    this._auo_param.PrintFile = @"C:\allinpay\allinpay\print.txt";
                    if (!System.IO.File.Exists(this._auo_param.PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + this._auo_param.PrintFile + "不存在!", null);
                    }
                    return 1;
                }
                else
                {
                    key = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                    key = "RejCodeExplain";
                    this._auo_param.msg = "结算交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Settle 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }

        /// <summary>
        /// Sends CardType "01" and TransType "1" and sets only msg. No print file is involved, and
        /// no response value other than RejCode decides the result.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string key = "";
            string value = "";
            ALLINPAY.MisPos MisPosTran = (ALLINPAY.MisPos) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("729CBB8B-63DF-4B67-8A05-7CB2871A5DB2")));
            ALLINPAY.RequestData pReqData = (ALLINPAY.RequestData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B50B19DF-5067-4647-975B-83B1C1268806")));
            ALLINPAY.ResponseData pResData = (ALLINPAY.ResponseData) Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("109AA5E2-0CC9-4D19-96FB-285186790F12")));
            key = "CardType";
            value = "01";
            pReqData.PutValue(ref key, ref value);
            key = "TransType";
            value = "1";
            pReqData.PutValue(ref key, ref value);
            try
            {
                object objReqData = pReqData;
                object objResData = pResData;
                int transResult = MisPosTran.TransProcess(ref objReqData, ref objResData);
                key = "HostserialNumber";
                pResData.GetValue(ref key);
                key = "RejCode";
                string rejCode = pResData.GetValue(ref key);
                if ((transResult == 0) && (rejCode == "00"))
                {
                    this._auo_param.msg = "签到成功!";
                    return 1;
                }
                key = "RejCodeExplain";
                Km_Log.WriteLog("UnionPay", "签到交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key), null);
                key = "RejCodeExplain";
                this._auo_param.msg = "签到交易失败：[" + rejCode + "],描述" + pResData.GetValue(ref key);
                return -1;
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Signin 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
        }
    }
}
