/*
 * Drives an ALLINPAY MisPos terminal behind the Km_UnionPayClass interface for sale, refund, void,
 * order query, settlement, sign-in, receipt reprint and balance query. Each operation fills a
 * fresh RequestData with key/value fields taken from the Km_UnionPayParm. Some operations first
 * show modal dialogs that pick the pay way or collect the original transaction's identifiers. The
 * request then goes to MisPos.TransProcess together with an empty ResponseData. Results return
 * through the parameter object, whose msg is set on every path except the unsupported bank-card
 * query, whose PrintFile may point at the terminal's receipt file, and through a 1 or -1 return
 * value. A call succeeds only when TransProcess returns 0 and RejCode is "00", and UnionPay_Return
 * passes the void choice on to UnionPay_Recall.
 */
using System;

namespace talmenex.Km_UnionPayAll
{
    //通联 MisPOS
    public class Km_UnionPaytl3 : Km_UnionPayClass
    {
        /// <summary>
        /// Registration text made of a "TL3" code, a colon, a label, then, after "*", the exact
        /// class name Km_UnionPaytl3; being static, it can be read without creating an instance.
        /// </summary>
        public static string UnionType = "TL3:通联MisPos_v3.7*Km_UnionPaytl3";
        /// <summary>
        /// Holds the parameter object of the most recent call; every public method assigns it first
        /// and writes msg, PrintFile and RetType through it, so the caller reads results from its
        /// own object after the call returns.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Returns 1 only after a confirmed sale and -1 on rejection or exception; the pay way is
        /// asked only when MobilePay parses to 2 or more, otherwise PayType stays empty and the
        /// bank-card request is built.
        /// </summary>
        public override Int32 UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            String PayType = "";
            _auo_param = auo_param;
            String RejCode;

            // A new MisPos, request and response are created on each call, so no field set for an
            // earlier transaction is carried into this one.
            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            // PosNumber, Operator and Amount are filled for every sale before the card-type
            // branch; Amount is the plain ToString of SaleMoney, so its text follows that value's
            // own formatting.
            Obj_ALLINPAY_QRequest.PutValue("PosNumber", _auo_param.CashNo);				// 设备号（终端号）
            Obj_ALLINPAY_QRequest.PutValue("Operator", _auo_param.OperNo); 		// 操作员号
            Obj_ALLINPAY_QRequest.PutValue("Amount", _auo_param.SaleMoney.ToString());	// 交易金额
            // Int32.Parse runs outside the try block, so a null or non-numeric MobilePay throws
            // out of this method instead of producing -1; the same holds for the dialog calls
            // before the try.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Obj_Km_UnionPayway = new Km_UnionPayway(_auo_param);
                // ShowDialog blocks until the pay-way form closes; any Returns value other than
                // "微信支付宝(F2)", including an empty one, falls through to the bank-card request
                // below.
                Obj_Km_UnionPayway.ShowDialog();
                PayType = Obj_Km_UnionPayway.Returns;
            }
            if (PayType == "微信支付宝(F2)")
            {
                Obj_ALLINPAY_QRequest.PutValue("CardType", "32"); 			// 卡类型
                Obj_ALLINPAY_QRequest.PutValue("TransType", "5");  			// 交易类型	
                // Reqsn joins CashNo, a 14-digit yyyyMMddHHmmss timestamp and FlowNo left-padded
                // with six zeros then cut to its last six characters: FlowNo "42" becomes
                // "00000042" and yields "000042", while "1234567" yields "234567". The wallet
                // refund, void and query paths later send an operator-entered order number in this
                // same Reqsn field.
                Obj_ALLINPAY_QRequest.PutValue("Reqsn", auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6)); //唯一订单号    
                Obj_ALLINPAY_QRequest.PutValue("Body", "扫码支付商品");//扫码支付多个商品用“,”分隔
            }
            else
            {
                Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 			// 卡类型			
                Obj_ALLINPAY_QRequest.PutValue("TransType", "2");  			// 交易类型	
                // TransCheck is the timestamp followed directly by OperNo, CashNo and FlowNo with
                // no separators; operator "7", cash "02" and flow "15" append "70215" to the 14
                // timestamp digits.
                Obj_ALLINPAY_QRequest.PutValue("TransCheck", DateTime.Now.ToString("yyyyMMddHHmmss")+auo_param.OperNo +auo_param.CashNo +auo_param.FlowNo ); //交易校验码  
            }

            try
            {
                // Exceptions thrown by TransProcess or by the GetValue calls below land in the
                // catch, which turns them into a logged message and -1.
                int Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                if (PayType == "银行卡")
                {
                    Obj_ALLINPAY_QResponse.GetValue("HostSerialNumber"); // 得到主机流水号
                }
                else
                {
                    Obj_ALLINPAY_QResponse.GetValue("Trxid"); // 得到主机流水号
                }
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                // Both tests are needed: a zero Code only means a reply came back, so Code 0 with
                // any RejCode other than "00" still takes the failure branch, as does a non-zero
                // Code even when RejCode is "00".
                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "消费成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Sale 消费交易", null);
                    // The receipt path is handed on only when a file exists at that fixed
                    // location; if it is missing, PrintFile keeps whatever value the caller's
                    // object already had.
                    string PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                }
                else
                {
                    // RejCodeExplain is read once for the log and once for msg, so the operator
                    // sees the same code and text that is written to the log.
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Sale 消费交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "消费交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // The exception message is logged and surfaced through msg with a "提示:" prefix;
                // nothing is rethrown, so callers see only -1.
                String DisplayStr = "tl3.UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }

        }

        /// <summary>
        /// Asks first whether to refund or void. An empty choice cancels with -1, "撤消交易" is
        /// forwarded with the same parameter object to UnionPay_Recall, and any other choice
        /// continues as a refund.
        /// </summary>
        public override Int32 UnionPay_Return(Km_UnionPayParm auo_param)
        {
            String PayType = "";
            String OldSendSeqid = "";
            _auo_param = auo_param;
            String RejCode;

            Km_UnionRetTypeSelect Obj_Km_UnionRetTypeSelect = new Km_UnionRetTypeSelect();
            Obj_Km_UnionRetTypeSelect.ShowDialog();
            if ((Obj_Km_UnionRetTypeSelect.Returns) == "")
            {
                _auo_param.msg = "取消交易选择";
                // Cancelling here returns before any terminal object exists, so nothing is sent.
                return -1;
            }
            if ((Obj_Km_UnionRetTypeSelect.Returns) == "撤消交易")
            {
                // The hand-off happens before this method shows its own pay-way dialog, so on this
                // path the operator sees that prompt only once, from UnionPay_Recall.
                return UnionPay_Recall(auo_param);
            }
            
            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("PosNumber", _auo_param.CashNo);				// 设备号（终端号）
            Obj_ALLINPAY_QRequest.PutValue("Operator", _auo_param.OperNo); 		// 操作员号
            Obj_ALLINPAY_QRequest.PutValue("Amount", _auo_param.SaleMoney.ToString());	// 交易金额
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Obj_Km_UnionPayway = new Km_UnionPayway(_auo_param);
                Obj_Km_UnionPayway.ShowDialog();
                PayType = Obj_Km_UnionPayway.Returns;
            }
            if (PayType == "微信支付宝(F2)")
            {
                // The wallet refund asks for the original order number through the "W1" info form;
                // an empty return cancels before anything reaches the terminal.
                Km_UnionPaywayInfo Obj_Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
                Obj_Km_UnionPaywayInfo.ShowDialog();
                OldSendSeqid = Obj_Km_UnionPaywayInfo.Returns;
                if (OldSendSeqid == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                else
                {
                    Obj_ALLINPAY_QRequest.PutValue("CardType", "32"); 	// 卡类型			
                    Obj_ALLINPAY_QRequest.PutValue("TransType", "7");  		// 交易类型
                    // Trim strips spaces typed around the order number, so only the number itself
                    // is sent as Reqsn.
                    Obj_ALLINPAY_QRequest.PutValue("Reqsn", OldSendSeqid.Trim());  			// 原唯一订单号
                }
            }
            else
            {
                Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 	// 卡类型			
                Obj_ALLINPAY_QRequest.PutValue("TransType", "4");  		// 交易类型
                // RetType is set only around the bank-card detail form and reset to empty right
                // after it closes, so the object carries this label only while the form is open.
                _auo_param.RetType = "退货";
                // The second argument is a slash-terminated list of label_number entries; after
                // the dialog, OrgSerialNo is sent as HostserialNumber and OrgAuthId as TransDate.
                Km_UnionRetMemoBankForm_new Obj_Km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                Obj_Km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns means the detail form was abandoned; -1 is returned with
                // RetType already cleared.
                if (Obj_Km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                Obj_ALLINPAY_QRequest.PutValue("HostserialNumber", Obj_Km_UnionRetMemoBankForm_new.OrgSerialNo); //原交易主机流水号
                Obj_ALLINPAY_QRequest.PutValue("TransDate", Obj_Km_UnionRetMemoBankForm_new.OrgAuthId); //原交易日期
                Obj_ALLINPAY_QRequest.PutValue("TransCheck", DateTime.Now.ToString("yyyyMMddHHmmss")+auo_param.OperNo +auo_param.CashNo +auo_param.FlowNo ); //交易校验码  
            }

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                // The reply field read here depends on both the dialog choice and MobilePay: below
                // 2 no dialog was shown, so the bank-card field name is used.
                if (PayType == "银行卡" || Int32.Parse(_auo_param.MobilePay) < 2)
                {
                    Obj_ALLINPAY_QResponse.GetValue("HostSerialNumber"); // 得到主机流水号
                }
                else
                {
                    Obj_ALLINPAY_QResponse.GetValue("Trxid"); // 得到主机流水号
                }
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_return 退货成功", null);
                    string PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_return 退货交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "退货交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "tl3.UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

        /// <summary>
        /// Voids an earlier transaction, reached directly or through UnionPay_Return. It mirrors
        /// the refund flow with its own request codes and prompts and returns 1 only on confirmed
        /// success, otherwise -1.
        /// </summary>
        public override Int32 UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            String PayType = "";
            String OldGWSendReserved1 = "";
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("PosNumber", _auo_param.CashNo);				// 设备号（终端号）
            Obj_ALLINPAY_QRequest.PutValue("Operator", _auo_param.OperNo); 		// 操作员号
            Obj_ALLINPAY_QRequest.PutValue("Amount", _auo_param.SaleMoney.ToString());	// 交易金额
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Obj_Km_UnionPayway = new Km_UnionPayway(_auo_param);
                Obj_Km_UnionPayway.ShowDialog();
                PayType = Obj_Km_UnionPayway.Returns;
            }
            if (PayType == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo Obj_Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
                Obj_Km_UnionPaywayInfo.ShowDialog();
                OldGWSendReserved1 = Obj_Km_UnionPaywayInfo.Returns;
                // An empty order number from the "W1" form cancels the wallet void before any
                // request is sent.
                if (OldGWSendReserved1 == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }
                else
                {
                    Obj_ALLINPAY_QRequest.PutValue("CardType", "32"); 	// 卡类型			
                    Obj_ALLINPAY_QRequest.PutValue("TransType", "6");  		// 交易类型
                    Obj_ALLINPAY_QRequest.PutValue("Reqsn", OldGWSendReserved1.Trim()); //原唯一订单号
                }
            }
            else
            {
                Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 	// 卡类型			
                Obj_ALLINPAY_QRequest.PutValue("TransType", "3");  		// 交易类型
                // As in the refund, RetType carries its label only while the detail form is open
                // and is cleared immediately afterward.
                _auo_param.RetType = "撤销交易";
                // Only one entry is requested here, and its OrgSerialNo goes out as
                // OldTraceNumber; unlike the refund, no original date is sent.
                Km_UnionRetMemoBankForm_new Obj_Km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
                Obj_Km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                if (Obj_Km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消银联撤销交易操作";
                    return -1;
                }
                Obj_ALLINPAY_QRequest.PutValue("OldTraceNumber", Obj_Km_UnionRetMemoBankForm_new.OrgSerialNo); //原交易流水号
                Obj_ALLINPAY_QRequest.PutValue("TransCheck", DateTime.Now.ToString("yyyyMMddHHmmss")+auo_param.OperNo +auo_param.CashNo +auo_param.FlowNo ); //交易校验码  
            }

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                if (PayType == "银行卡" || Int32.Parse(_auo_param.MobilePay) < 2)
                {
                    Obj_ALLINPAY_QResponse.GetValue("HostSerialNumber"); // 得到主机流水号
                }
                else
                {
                    Obj_ALLINPAY_QResponse.GetValue("Trxid"); // 得到主机流水号
                }
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                // Success and failure follow the same Code 0 plus RejCode "00" rule as the sale,
                // and a successful void also hands on the receipt file when it exists.
                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "撤销成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Recall 撤销成功", null);
                    string PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Recall 撤销交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "撤销交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "tl3.UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

        /// <summary>
        /// Queries a wallet order by its number; bank-card mode, meaning MobilePay below 2, is only
        /// logged and returns 1 without contacting the terminal or setting msg.
        /// </summary>
        public override Int32 UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            String PayType = "";
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("PosNumber", _auo_param.CashNo);				// 设备号（终端号）
            Obj_ALLINPAY_QRequest.PutValue("Operator", _auo_param.OperNo); 		// 操作员号
            Obj_ALLINPAY_QRequest.PutValue("Amount", _auo_param.SaleMoney.ToString());	// 交易金额
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                // No pay-way dialog is shown here: PayType receives the order number typed into
                // the "W1" form, and an empty value cancels with -1.
                Km_UnionPaywayInfo Obj_Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
                Obj_Km_UnionPaywayInfo.ShowDialog();
                PayType = Obj_Km_UnionPaywayInfo.Returns;
                if (PayType == "")
                {
                    _auo_param.msg = "取消微信支付宝查询操作";
                    return -1;
                }
                else
                {
                    Obj_ALLINPAY_QRequest.PutValue("CardType", "32"); 	// 卡类型			
                    Obj_ALLINPAY_QRequest.PutValue("TransType", "8");  		// 交易类型
                    Obj_ALLINPAY_QRequest.PutValue("Reqsn", PayType.Trim()); //原唯一订单号
                }
            }
            else             {
                Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Search_Sale 银行卡查询不支持！", null);
                // Returning 1 reports success to the caller even though no query was sent to the
                // terminal.
                return 1;
            }

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                Obj_ALLINPAY_QResponse.GetValue("Trxid"); // 得到主机流水号
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    // A successful query sets only msg; PrintFile is left as it was.
                    _auo_param.msg = "查询成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Search_Sale 查询成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Search_Sale 查询交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "查询交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "tl3.UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

        /// <summary>
        /// Settlement sends only CardType and TransType, with no terminal, operator or amount
        /// fields, and on success hands on the receipt file in the same way as the sale.
        /// </summary>
        public override Int32 UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 			// 卡类型			
            Obj_ALLINPAY_QRequest.PutValue("TransType", "14");  			// 交易类型

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                Obj_ALLINPAY_QResponse.GetValue("Trxid"); // 得到主机流水号
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Settle 结算成功", null);
                    string PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Settle 结算交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "结算交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

        /// <summary>
        /// Sign-in uses the same minimal two-field request as settlement and on success sets only
        /// msg, never PrintFile.
        /// </summary>
        public override Int32 UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 			// 卡类型			
            Obj_ALLINPAY_QRequest.PutValue("TransType", "1");  			// 交易类型

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                Obj_ALLINPAY_QResponse.GetValue("HostserialNumber"); // 得到主机流水号
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "签到成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Signin 签到成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Signin 签到交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "签到交易失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

        /// <summary>
        /// Asks the terminal to reprint a receipt; on success PrintFile is pointed at the same
        /// fixed receipt path used by the other operations.
        /// </summary>
        public override Int32 UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 			// 卡类型			
            Obj_ALLINPAY_QRequest.PutValue("TransType", "16");  			// 交易类型

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                Obj_ALLINPAY_QResponse.GetValue("HostSerialNumber"); // 得到主机流水号
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "重打印成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Reprint 重打印成功", null);
                    string PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Reprint 重打印失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "重打印失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "tl3.UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }

        }

        /// <summary>
        /// Balance query with the minimal two-field request; on success only msg is set, and this
        /// code copies no value from the response into the parameter object.
        /// </summary>
        public override Int32 UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String RejCode;

            ALLINPAY.MisPos Obj_ALLINPAY_MisPos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData Obj_ALLINPAY_QRequest = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData Obj_ALLINPAY_QResponse = new ALLINPAY.ResponseData();
            Obj_ALLINPAY_QRequest.PutValue("CardType", "01"); 			// 卡类型			
            Obj_ALLINPAY_QRequest.PutValue("TransType", "18");  			// 交易类型

            try
            {
                Int32 Code = Obj_ALLINPAY_MisPos.TransProcess(Obj_ALLINPAY_QRequest, Obj_ALLINPAY_QResponse); // 返回0-表示已发往服务器并取回应答（应答码不一定是“00”） 
                Obj_ALLINPAY_QResponse.GetValue("HostSerialNumber"); // 得到主机流水号
                RejCode = Obj_ALLINPAY_QResponse.GetValue("RejCode"); // 得到主机应答码

                if (Code == 0 && (RejCode == "00"))
                {
                    _auo_param.msg = "查余成功!";
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Balance 查余成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "tl3.UnionPay_Balance 查余失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain"), null);
                    _auo_param.msg = "查余失败：[" + RejCode + "],描述" + Obj_ALLINPAY_QResponse.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                String DisplayStr = "tl3.UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", DisplayStr, null);
                _auo_param.msg = "提示:" + DisplayStr;
                return -1;
            }
        }

    }
}
