/*
 * Runs sign-in, sale, refund, void, query, settlement and reprint operations against an ALLINPAY
 * MisPos terminal, as overrides of Km_UnionPayClass. Each operation fills a fresh RequestData with
 * key/value fields, sometimes after modal dialogs that choose bank card or scan-code payment and
 * collect the original transaction's reference. It then makes one synchronous MisPos.TransProcess
 * call and reads RejCode from the ResponseData. Results reach the caller through the shared
 * parameter object's msg field and the return value: 1 on success, -1 on cancel, rejection or
 * caught exception. A refund can hand off to the void flow when the operator picks that option.
 */
using System;
using ALLINPAY;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll
{
   public class Km_UnionPaytl: Km_UnionPayClass
    {
        public static string UnionType = "TL:通联MisPos_v3.4*Km_UnionPaytl";

        /// <summary>
        /// Holds the parameter object of the most recent call; every operation reassigns it first,
        /// so it never carries data between operations.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 银联撤销
        /// <summary>
        /// Voids a transaction. With MobilePay of 2 or more the operator picks a payment way; the
        /// scan-code choice sends card type 32, transaction type 6 and the scanned reference. Any
        /// other choice, or no selector, sends a bank-card void keyed by the original trace number
        /// typed into a dialog.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            String mode = "";
            String wmode = "";
            _auo_param = auo_param;

            String RejCode;
            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();

            pReq.PutValue("PosNumber", _auo_param.CashNo); //int 必须
            pReq.PutValue("Operator", _auo_param.OperNo);   //str 必须 操作员号 
            pReq.PutValue("Amount", _auo_param.SaleMoney.ToString());     //str 必须 交易金额 
            
            // Parsed outside the try block, so a MobilePay that is not an integer throws to the
            // caller without msg being set; values below 2 skip the selector and leave mode empty,
            // which falls through to the bank-card branch.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();

                mode = fm.Returns; 
            }

            if (mode == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo maxqr = new Km_UnionPaywayInfo("W1");
                maxqr.ShowDialog();

                wmode = maxqr.Returns; //微信支付宝唯一值

                // An empty Returns from the info dialog is treated as the operator cancelling, and
                // nothing is sent to the terminal.
                if (wmode == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }

                pReq.PutValue("CardType", "32"); //int 必须 设1位         01 银联  02 VISA   31.微信支付  32.支付宝支付 
                pReq.PutValue("TransType", "6"); //int 必须 设1位         3.撤销消费  7.撤销退货  F1.自定义 
                pReq.PutValue("Reqsn", wmode.Trim());      //str 必须 交易参考号2
            }
            else
            {

                pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
                pReq.PutValue("TransType", "3"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义 
                // RetType is set only while the dialog is open and is reset to empty right after
                // it closes, so it does not leak into later calls sharing this parameter object.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");

                fm.ShowDialog();
                _auo_param.RetType = "";

                // An empty Returns means the dialog was dismissed without input; the method
                // returns -1 before any terminal call.
                if (fm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                pReq.PutValue("OldTraceNumber", fm.OrgSerialNo); //str 原交易流水 6 
            }         

            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                // The request and response are passed as object references, as TransProcess
                // requires; pRes is read afterwards, so the response fields must be filled in
                // place. NResult is the call's own status, separate from the host's RejCode.
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);

                // Bank-card results carry the host serial number and scan-code results carry
                // Trxid; the value read here goes no further than this block.
                if (mode == "银行卡" || (Int32.Parse(_auo_param.MobilePay) < 2))
                {
                    String rderefrenceNo = pRes.GetValue("HostSerialNumber");
                }
                else
                {
                    String rderefrenceNo = pRes.GetValue("Trxid");
                }

                RejCode = pRes.GetValue("RejCode");             
                // Success needs both a zero call status and host code "00"; for example NResult 0
                // with RejCode "51" still fails and logs the code with its RejCodeExplain text.
                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "撤销成功!";
                }
                else
                {                   

                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "撤销交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                }

                return 1;
            }
            catch (Exception ex)
            {
                // Any exception from the terminal call or response reads is logged and turned into
                // msg instead of propagating.
                String errMsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region 重打印
        /// <summary>
        /// Asks the terminal to reprint with card type 01 and transaction type 16 only; no
        /// position, operator or amount fields are sent.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String RejCode;

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();

            pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
            pReq.PutValue("TransType", "16"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义  16.重打印

            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);
                // Read but not used further; only RejCode decides the outcome.
                String rderefrenceNo = pRes.GetValue("HostSerialNumber");
                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "重打印成功!";
                }
                else
                {
                  
                    // The log and message texts both combine the words for success and failure,
                    // and they appear exactly as written here.
                    Km_Log.WriteLog("UnionPay", "重打印成功失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "重打印成功失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;

                }

                return 1;
            }
            catch (Exception ex)
            {
                String errMsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region 银联退货
        /// <summary>
        /// Refunds a transaction. A type-selection dialog comes first: an empty choice cancels, and
        /// the void option hands the same parameter object to UnionPay_Recall, whose result is
        /// returned unchanged. Otherwise the flow matches the void flow, but it sends transaction
        /// type 7 for scan-code or 4 for bank card.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            String mode = "";
            String wmode = "";
            _auo_param = auo_param;

            String RejCode;
            Km_UnionRetTypeSelect Ret = new Km_UnionRetTypeSelect();
            Ret.ShowDialog();
            if (Ret.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (Ret.Returns == "撤消交易")
            {
                // UnionPay_Recall reassigns _auo_param and runs its own dialogs, so the field
                // values set above do not carry over.
                return UnionPay_Recall(auo_param);
            }

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();

            pReq.PutValue("PosNumber", _auo_param.CashNo); //int 必须
            pReq.PutValue("Operator", _auo_param.OperNo);   //str 必须 操作员号 
            pReq.PutValue("Amount", _auo_param.SaleMoney.ToString());     //str 必须 交易金额 

            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();

                mode = fm.Returns;
            }

            if (mode == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo maxqr = new Km_UnionPaywayInfo("W1");
                maxqr.ShowDialog();

                wmode = maxqr.Returns; //微信支付宝唯一值

                if (wmode == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }

                pReq.PutValue("CardType", "32"); //int 必须 设1位         01 银联  02 VISA   31.微信支付  32.支付宝支付 
                pReq.PutValue("TransType", "7"); //int 必须 设1位         3.撤销消费  7.撤销退货  F1.自定义 
                pReq.PutValue("Reqsn", wmode.Trim());      //str 必须 交易参考号2
            }
            else
            {

                pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
                pReq.PutValue("TransType", "4"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义 
                _auo_param.RetType = "撤销交易";
                // The prompt string asks for two values; the reference number comes back in
                // OrgSerialNo and the date in OrgAuthId.
                Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");

                fm.ShowDialog();
                _auo_param.RetType = "";

                if (fm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                pReq.PutValue("OldTraceNumber", fm.OrgSerialNo); //str 原交易流水 6 
                // The dialog's OrgAuthId value is sent as the original transaction date.
                pReq.PutValue("TransDate", fm.OrgAuthId);                  //str 原交易日期 
            }
            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);

                if (mode == "银行卡" || (Int32.Parse(_auo_param.MobilePay) < 2))
                {
                    String rderefrenceNo = pRes.GetValue("HostSerialNumber");
                }
                else
                {
                    String rderefrenceNo = pRes.GetValue("Trxid");
                }

                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "退货成功!";
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "退货交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                
                }
                return 1;

            }
            catch (Exception ex)
            {
                String errMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region 银联消费
        /// <summary>
        /// Charges SaleMoney. The scan-code path sends transaction type 5 with the scanned code as
        /// AuthNumber and builds its own request serial. Bank card, or no selector, sends card type
        /// 01 with transaction type 2 and lets the terminal handle the card.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            String mode = "";
            String wmode = "";
            _auo_param = auo_param;

            String RejCode;

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();

            pReq.PutValue("PosNumber", _auo_param.CashNo); //int 必须
            pReq.PutValue("Operator", _auo_param.OperNo);   //str 必须 操作员号 
            pReq.PutValue("Amount", _auo_param.SaleMoney.ToString());     //str 必须 交易金额 

            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();

                mode = fm.Returns;
            }

            if (mode == "微信支付宝(F2)")
            {
                // Opened with "W" here, while the void, refund and query flows open it with "W1".
                Km_UnionPaywayInfo maxqr = new Km_UnionPaywayInfo("W");
                maxqr.ShowDialog();

                wmode = maxqr.Returns; //微信支付宝唯一值

                if (wmode == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }

                pReq.PutValue("CardType", "32"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
                pReq.PutValue("TransType", "5"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义
                // The value returned by the info dialog goes into AuthNumber, not Reqsn as in the
                // other operations.
                pReq.PutValue("AuthNumber", wmode.Trim());
                // Reqsn is 14 timestamp digits followed by OperNo, CashNo and FlowNo as plain
                // strings; for example OperNo "01", CashNo "3" and FlowNo "77" append "01377".
                // TransCheck builds the same string from a second clock read, so the two match
                // unless a second boundary falls between the reads.
                pReq.PutValue("Reqsn", DateTime.Now.ToString("yyyyMMddHHmmss")+auo_param.OperNo+auo_param.CashNo+auo_param.FlowNo);
                pReq.PutValue("TransCheck", DateTime.Now.ToString("yyyyMMddHHmmss") + auo_param.OperNo + auo_param.CashNo + auo_param.FlowNo);
                pReq.PutValue("Body", "扫码支付商品");

            }
            else
            {

                pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
                pReq.PutValue("TransType", "2"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义 
                
            }

            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);

                // Only an explicit "银行卡" choice reads HostSerialNumber here; an empty mode, when
                // no selector was shown, reads Trxid.
                if (mode == "银行卡")
                {
                    String rderefrenceNo = pRes.GetValue("HostSerialNumber");
                }
                else
                {
                    String rderefrenceNo = pRes.GetValue("Trxid");
                }

                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "消费成功!";

                    // Any mode other than "银行卡", including the empty mode, sets PrintFile to a
                    // fixed file path on success so the caller can use the receipt text there.
                    if(mode != "银行卡"){
                        auo_param.PrintFile = "C:\\allinpay\\allinpay\\print.txt";
                    }
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "消费交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                
                }

                return 1;
            }
            catch (Exception ex)
            {
                // The message prefix is "v" here rather than the method name the other operations
                // use.
                String errMsg = "v 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region 银联查询消费
        /// <summary>
        /// Queries a scan-code sale by the reference entered in the info dialog, using card type 32
        /// and transaction type 8.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            String wmode = "";
            _auo_param = auo_param;

            String RejCode;

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();

            pReq.PutValue("PosNumber", _auo_param.CashNo); //int 必须
            pReq.PutValue("Operator", _auo_param.OperNo);   //str 必须 操作员号 
            pReq.PutValue("Amount", _auo_param.SaleMoney.ToString());     //str 必须 交易金额 

            // No payment-way selector is shown; with MobilePay below 2 no card type, transaction
            // type or reference is added, and the request goes out with only the position,
            // operator and amount fields.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPaywayInfo maxqr = new Km_UnionPaywayInfo("W1");
                maxqr.ShowDialog();

                wmode = maxqr.Returns; //微信支付宝唯一值

                if (wmode == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }

                pReq.PutValue("CardType", "32"); //int 必须 设1位         01 银联  02 VISA   31.微信支付  32.支付宝支付 
                pReq.PutValue("TransType", "8"); //int 必须 设1位         3.撤销消费  7.撤销退货  F1.自定义 
                pReq.PutValue("Reqsn", wmode.Trim());      //str 必须 交易参考号2
            }
            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);

                // Read but not used; the result depends only on NResult and RejCode.
                String rderefrenceNo = pRes.GetValue("Trxid");

                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "查询成功!";
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "查询交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "查询交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                
                }

                return 1;
            }
            catch (Exception ex)
            {
                String errMsg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region 银联结算
        /// <summary>
        /// Requests settlement with card type 01 and transaction type 14 only. The outcome follows
        /// the same NResult and RejCode rule as the other operations.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String RejCode;

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();


            pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
            pReq.PutValue("TransType", "14"); //int 必须 设1位         2.消费    3.撤销消费  4.退货   5.预授权      6.预授权完成  7.撤销操作  F1.自定义  16.重打印  14.结算


            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);
                String rderefrenceNo = pRes.GetValue("Trxid");
                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "结算成功!";
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "结算交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                
                }
                return 1;
            }
            catch (Exception ex)
            {

                String errMsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        #endregion

        #region POS签到
        /// <summary>
        /// Signs the terminal in with card type 01 and transaction type 1, sending no position or
        /// operator fields. This method and the reprint and settlement methods are the ones that
        /// show no dialog.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String RejCode;

            MisPos pTransObj = new MisPos();
            RequestData pReq = new RequestData();
            ResponseData pRes = new ResponseData();


            pReq.PutValue("CardType", "01"); //int 必须 设1位         01 银联  02 VISA   03 MASTER
            pReq.PutValue("TransType", "1"); //int 必须 设1位         1是签到


            try
            {
                object reqObj = pReq;
                object resObj = pRes;
                int NResult = pTransObj.TransProcess(ref reqObj, ref resObj);
                // The key here is spelled with a lowercase "s", unlike the "HostSerialNumber" used
                // elsewhere; the value is not used afterwards.
                String HostserialNumber = pRes.GetValue("HostserialNumber");
                RejCode = pRes.GetValue("RejCode");

                if (NResult == 0 && RejCode == "00")
                {
                    _auo_param.msg = "签到成功!";
                }
                else
                {

                    Km_Log.WriteLog("UnionPay", "签到交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain"));
                    _auo_param.msg = "签到交易失败：[" + RejCode + "],描述" + pRes.GetValue("RejCodeExplain");
                    return -1;
                   
                }
                return 1;
            }
            catch (Exception ex)
            {
                String errMsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", errMsg);

                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }



        }
        #endregion
    }
}
