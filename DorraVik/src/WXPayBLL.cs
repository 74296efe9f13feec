/*
 * Connects the point-of-sale side to two remote services. The first is a payment micro-service at
 * a host and port read from system settings. The second is a hosted mall API at fixed addresses.
 * Payment, reversal, status query, refund and order-status sync each build an XML document and
 * sign it with MD5 over the XML text plus a shared token. Both go in a query string through
 * CommonUtilBll.GetUrl, and the returned errorCode is turned into display text. Ticket, recharge,
 * gift, member and identity calls instead send JSON through CommonUtilBll.GetUrlPost or
 * GetUrlForJson and deserialize the reply with Newtonsoft.Json. The three static settings load on
 * first use and are shared: the XML and ticket calls use all three, the mall API calls use CustId
 * only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalnoVo;
using System.Data;
using System.Security;
using Quanerel.Core;

namespace DorraVik
{
    /// <summary>
    /// Holds no state apart from the three cached settings. InsertVipInfoForOffline is an instance
    /// method, so it needs an instance even though it reads only static state.
    /// </summary>
    public class WXPayBLL
    {
        #region 属性
        /// <summary>
        /// Cache behind WxServiceUrl; empty until the property is first read.
        /// </summary>
        private static string wxServiceUrl;
        private static string key;
        private static string custId;

        public static string WxServiceUrl
        {
            get 
            {
                if (string.IsNullOrEmpty(wxServiceUrl))
                {
                    SysSettingBLL settingBll = new SysSettingBLL();
                    wxServiceUrl = settingBll.Load("kmmicro_ip").Value + ":" + settingBll.Load("kmmicro_port").Value;
                }
                return WXPayBLL.wxServiceUrl;
            }
        }

        /// <summary>
        /// Shared token appended to each signed payload before hashing. It is reloaded on later
        /// reads only while still null or empty.
        /// </summary>
        public static string Key
        {
            get
            {
                if (string.IsNullOrEmpty(key))
                {
                    SysSettingBLL settingBll = new SysSettingBLL();
                    key = settingBll.Load("kmmicro_token").Value;
                }
                return WXPayBLL.key;
            }
        }

        /// <summary>
        /// Customer identifier sent in every request, converted with BaseUtil.VarToStr and trimmed
        /// before caching. Each mall API method reads it first and stops without any network call
        /// when it is empty.
        /// </summary>
        public static string CustId
        {
            get
            {
                if (string.IsNullOrEmpty(custId))
                {
                    SysSettingBLL settingBll = new SysSettingBLL();
                    custId = BaseUtil.VarToStr(settingBll.Load("kmmicro_custid").Value).Trim();
                }
                return WXPayBLL.custId;
            }
        }
        #endregion

        #region 付款
        /// <summary>
        /// 付款
        /// </summary>
        /// <param name="Amount"></param>
        /// <param name="OfflineTicketNo"></param>
        /// <param name="OnLineOrderID"></param>
        /// <param name="Auth_Code"></param>
        /// <returns></returns>
        public static WXInterfaceReturnInfo MicropayCall(string Amount, string OfflineTicketNo, string OnLineOrderID, string Auth_Code, string BranchId)
        {
           
            // Charges a customer's payment code. Amount is passed as text and only escaped, not
            // converted or checked, so its unit is whatever the caller supplies.
            WXInterfaceReturnInfo wxReturn = new WXInterfaceReturnInfo();
            // The declaration and every element, in this order, are part of the signed text.
            // Reordering, adding whitespace or adding an element changes the hash the service must
            // reproduce.
            StringBuilder stbXMl = new StringBuilder(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            stbXMl.Append("<OrderPay>");
            // Caller values pass through SecurityElement.Escape, so characters such as < and &
            // become XML entities. CustId is inserted as loaded, without escaping.
            stbXMl.AppendFormat("<Amount>{0}</Amount>", SecurityElement.Escape(Amount));                              //long 120 Y 支付金额
            stbXMl.Append("<PayStatus>0</PayStatus>");  //31  Y 备用字段:0
            // CreateDate and CurrTime each read DateTime.Now separately, in local time and in
            // different formats. A call that crosses a second boundary can give them different
            // seconds.
            stbXMl.AppendFormat("<CreateDate>{0}</CreateDate>", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); //31  Y 备用字段:2014-04-28 11:10:05 YYYY-MM-DD HH:mm:SS
            stbXMl.AppendFormat("<OfflineTicketNo>{0}</OfflineTicketNo>", SecurityElement.Escape(OfflineTicketNo));   //order_sn 120 Y 购物车支付成功的流水单号(商城订单单号)
            stbXMl.AppendFormat("<OnLineOrderID>{0}</OnLineOrderID>", SecurityElement.Escape(OnLineOrderID));         //reter_sn 120 Y 门店支付成功的流水单号(门店单号)
            stbXMl.Append("<PayType>2</PayType>");                       //10   Y 付款方式 2 微信…
            stbXMl.AppendFormat("<Auth_Code>{0}</Auth_Code>", SecurityElement.Escape(Auth_Code));                     //authcode 500 N 微信支付付款码
            stbXMl.AppendFormat("<CurrTime>{0}</CurrTime>", DateTime.Now.ToString("yyyyMMddHHmmss"));                 //14   Y 业务的产生时间 YYYYMMDDHHMMSS，必须准确，允许30的误差
            // BranchId is trimmed before escaping. A null BranchId throws a NullReferenceException
            // here, before any request is sent.
            stbXMl.AppendFormat("<FromBranchNo>{0}</FromBranchNo>", SecurityElement.Escape(BranchId.Trim()));         //3*   Y 门店编号
            stbXMl.AppendFormat("<CustID>{0}</CustID>", CustId);                                                      //50   N 用户ID
            stbXMl.Append("</OrderPay>");
            // Adding Key to the builder concatenates its text with the token, so the hash is
            // MD5(xml + token). The token itself never appears in the URL.
            string sign = CommonUtilBll.MD5(stbXMl + Key); //加密 
            // The exact XML text that was hashed goes into the xml parameter beside its sign, so
            // the service can recompute the hash with its own copy of the token.
            string url = string.Format("http://{2}/microservices/weixinpay_wx/MicropayCall?xml={0}&sign={1}", stbXMl, sign, WxServiceUrl);
            // Logged with true before the call, carrying the full URL; the outcome is logged
            // further down with false.
            InterfaceLog.AddEventRec("微信支付付款[MicropayCall]", url, true, "微信支付");
            // The object created at the top is replaced by whatever GetUrl returns.
            wxReturn = CommonUtilBll.GetUrl(url);//调用
            // Code 000 clears Message and 002 keeps the service's own Message. Code 005 prefixes
            // resultError with a failure notice. Any other code shows a check-connection hint
            // followed by the code itself.
            switch (wxReturn.errorCode)
            {
                case "000": wxReturn.Message = ""; break;
                case "001": wxReturn.Message = "签名错误"; break;
                case "003": wxReturn.Message = "请输入支付密码"; break;
                case "005": wxReturn.Message = string.Format("支付失败，{0}", wxReturn.resultError); break;//支付失败的错误原因展示在这个节点
                case "002": wxReturn.Message = string.Format("{0}", wxReturn.Message); break;
                default: wxReturn.Message = string.Format("请确认通讯助手已开启或网络畅通{0}", wxReturn.errorCode); break;
            }
            // Logs the mapped Message, so the log holds the translated text rather than the raw
            // code.
            InterfaceLog.AddEventRec("微信支付付款[MicropayCall]", wxReturn.Message, false, "微信支付");
            return wxReturn;
        }

        #endregion

        #region 付款撤销
        /// <summary>
        /// 付款撤销
        /// </summary>
        /// <param name="OnLineOrderID"></param>
        /// <returns></returns>
        public static WXInterfaceReturnInfo Reverse(string OnLineOrderID)
        {
           // Reverses a payment identified only by OnLineOrderID, the same value MicropayCall
           // sends in its element of that name.
           WXInterfaceReturnInfo wxReturn = new WXInterfaceReturnInfo();
            StringBuilder stbXMl = new StringBuilder(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            stbXMl.Append("<OrderPay>");
            stbXMl.AppendFormat("<OnLineOrderID>{0}</OnLineOrderID>", SecurityElement.Escape(OnLineOrderID)); // 14   N 在线商城 联合收融支付平台的单据号，数据库表：交易卡券订单主表
            stbXMl.AppendFormat("<CurrTime>{0}</CurrTime>", DateTime.Now.ToString("yyyyMMddHHmmss"));       // 14   Y 业务的产生时间 YYYYMMDDHHMMSS，规定25字节
            stbXMl.AppendFormat("<CustID>{0}</CustID>", CustId);                                             //50   N 用户ID
            stbXMl.Append("</OrderPay>");
            string sign = CommonUtilBll.MD5(stbXMl + Key); //加密 
            string url = string.Format("http://{2}/microservices/weixinpay_wx/Reverse?xml={0}&sign={1}", stbXMl,sign, WxServiceUrl);
         
            InterfaceLog.AddEventRec("微信支付撤销[Reverse]", url, true, "微信支付");
            wxReturn = CommonUtilBll.GetUrl(url);//调用
            // Code 000 gives a success text and 002 prefixes resultError. 00X passes resultError
            // through unchanged, and other codes get the connection hint.
            switch (wxReturn.errorCode)
            {
                case "000": wxReturn.Message = "撤销成功"; break;
                case "001": wxReturn.Message = "签名错误"; break;
                case "002": wxReturn.Message = string.Format("撤销失败，{0}", wxReturn.resultError); break;
                case "00X": wxReturn.Message = string.Format("{0}", wxReturn.resultError); break;
                default: wxReturn.Message = string.Format("请确认通讯助手已开启或网络畅通{0}", wxReturn.errorCode); break;
            }
            InterfaceLog.AddEventRec("微信支付撤销[Reverse]", wxReturn.Message, false, "微信支付");
            return wxReturn;
        }

        #endregion

        #region 查询
        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="OnLineOrderID"></param>
        /// <returns></returns>
        public static WXInterfaceReturnInfo SelectOrderStatus(string OnLineOrderID)
        {
    
            // Asks the service whether the payment for OnLineOrderID has gone through; the request
            // body is identical to Reverse apart from the endpoint.
            WXInterfaceReturnInfo wxReturn = new WXInterfaceReturnInfo();
            StringBuilder stbXMl = new StringBuilder(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            stbXMl.Append("<OrderPay>");
            stbXMl.AppendFormat("<OnLineOrderID>{0}</OnLineOrderID>", SecurityElement.Escape(OnLineOrderID)); // 14   N 在线商城 联合收融支付平台的单据号，数据库表：交易卡券订单主表
            stbXMl.AppendFormat("<CurrTime>{0}</CurrTime>", DateTime.Now.ToString("yyyyMMddHHmmss"));       // 14   Y 业务的产生时间 YYYYMMDDHHMMSS，规定25字节
            stbXMl.AppendFormat("<CustID>{0}</CustID>", CustId);                                             //50   N 用户ID
            stbXMl.Append("</OrderPay>");
            string sign = CommonUtilBll.MD5(stbXMl + Key); //加密 
            string url = string.Format("http://{2}/microservices/weixinpay_wx/SelectOrderStatus?xml={0}&sign={1}", stbXMl, sign, WxServiceUrl);
            InterfaceLog.AddEventRec("微信支付查询[SelectOrderStatus]", url, true, "微信支付");
            wxReturn = CommonUtilBll.GetUrl(url);//调用
            switch (wxReturn.errorCode)
            {
                case "000":
                    // On 000 the service's Message is read as a payment flag. Exactly "0" becomes
                    // unpaid; any other value, including empty or null, becomes paid. Callers see
                    // only the translated text afterwards, not the raw flag.
                    wxReturn.Message = wxReturn.Message == "0" ? "未支付" : "已支付";
                    break;
                case "001":
                    wxReturn.Message = "签名错误";
                    break;
                // Codes other than 000, 001 and 00X, including 002, fall to the connection hint.
                case "00X":
                    wxReturn.Message = string.Format("{0}", wxReturn.resultError);
                    break;
                default:
                    wxReturn.Message = string.Format("请确认通讯助手已开启或网络畅通{0}", wxReturn.errorCode);
                    break;
            }
            InterfaceLog.AddEventRec("微信支付查询[SelectOrderStatus]", wxReturn.Message, false, "微信支付");
            return wxReturn;
        }

        #endregion

        #region 退款
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="OnLineOrderID"></param>
        /// <param name="OfflineTicketNo"></param>
        /// <param name="Amount">以分计算</param>
        /// <returns></returns>
        public static WXInterfaceReturnInfo Refund(string OnLineOrderID, string OfflineTicketNo, string Amount)
        {
            
            // Refunds part or all of a payment; both order numbers and the amount go into the
            // signed XML.
            WXInterfaceReturnInfo wxReturn = new WXInterfaceReturnInfo();
            StringBuilder stbXMl = new StringBuilder(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            stbXMl.Append("<OrderPay>");
            stbXMl.AppendFormat("<OnLineOrderID>{0}</OnLineOrderID>", SecurityElement.Escape(OnLineOrderID)); // 14   N 在线商城 联合收融支付平台的单据号，数据库表：交易卡券订单主表
            // out_refund_no is the local time to the second in the same format as CurrTime,
            // generated here rather than passed in by the caller.
            stbXMl.AppendFormat("<out_refund_no>{0}</out_refund_no>", DateTime.Now.ToString("yyyyMMddHHmmss"));                         // 退款退货单号
            stbXMl.AppendFormat("<OfflineTicketNo>{0}</OfflineTicketNo>", SecurityElement.Escape(OfflineTicketNo)); // 64   N 系统的订单号，数据库表：交易卡券订单主表
            stbXMl.AppendFormat("<Amount>{0}</Amount>", SecurityElement.Escape(Amount));                     // 120  Y 优惠后的订单金额  整形以分为计算单位

            stbXMl.AppendFormat("<CurrTime>{0}</CurrTime>", DateTime.Now.ToString("yyyyMMddHHmmss"));       // 14   Y 业务的产生时间 YYYYMMDDHHMMSS，规定25字节
            stbXMl.AppendFormat("<CustID>{0}</CustID>", CustId);                                             //50   N 用户ID
            stbXMl.Append("</OrderPay>");
            string sign = CommonUtilBll.MD5(stbXMl + Key); //加密
            string url = string.Format("http://{2}/microservices/weixinpay_wx/Refund_wx?xml={0}&sign={1}", stbXMl, sign, WxServiceUrl);
             InterfaceLog.AddEventRec("微信支付退款[Refund]", url, true, "微信支付");
            
             wxReturn = CommonUtilBll.GetUrl(url);//调用
            switch (wxReturn.errorCode)
            {
                case "000": wxReturn.Message = "退款成功"; break;
                case "001": wxReturn.Message = "签名错误"; break;
                case "002": wxReturn.Message = string.Format("退款失败，{0}", wxReturn.resultError); break;
                // An unlisted code shows only resultError, with no connection hint and no code.
                // When resultError is null or empty the Message is empty as well.
                default: wxReturn.Message = string.Format("{0}", wxReturn.resultError); break;
            }
            InterfaceLog.AddEventRec("微信支付退款[Refund]", wxReturn.Message, false, "微信支付");
            return wxReturn;
 
        }

        #endregion

        #region 线上订单发货同步

        /// <summary>
        /// Sends an online order's status, and optionally a tracking number, over the same
        /// signed-XML path. It uses a MallOrder root and SheetNo in place of OrderPay and
        /// OnLineOrderID.
        /// </summary>
        public static WXInterfaceReturnInfo UpdateOrderStatus(string OnLineOrderID, string Status, string ExpressSheetId = "")
        {
            
            WXInterfaceReturnInfo wxReturn = new WXInterfaceReturnInfo();
            StringBuilder stbXMl = new StringBuilder(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            stbXMl.Append("<MallOrder>");
            stbXMl.AppendFormat("<SheetNo>{0}</SheetNo>", SecurityElement.Escape(OnLineOrderID)); // 14   N 在线商城 联合收融支付平台的单据号，数据库表：交易卡券订单主表
            stbXMl.AppendFormat("<Status>{0}</Status>", SecurityElement.Escape(Status));         // Int  N 订单状态
            stbXMl.AppendFormat("<CustID>{0}</CustID>", CustId);                                 // 50   N 用户ID
            // ShippingOrderId is added only when given, so the default empty value leaves it out.
            // Because it sits inside the signed text, its presence changes the signature.
            if (!string.IsNullOrEmpty(ExpressSheetId))
                stbXMl.AppendFormat("<ShippingOrderId>{0}</ShippingOrderId>", SecurityElement.Escape(ExpressSheetId));   // 50   N 快递单号
            stbXMl.Append("</MallOrder>");
            string sign = CommonUtilBll.MD5(stbXMl + Key); //加密 
            // Unlike the payment calls, this path is not under weixinpay_wx.
            string url = string.Format("http://{2}/microservices/UdateOrderToPF?xml={0}&sign={1}", stbXMl, sign, WxServiceUrl);
            InterfaceLog.AddEventRec("微商城线上通知[UpdateOrderStatus]", url, true, "微信支付");
            wxReturn = CommonUtilBll.GetUrl(url);//调用
            switch (wxReturn.errorCode)
            {
                case "000": wxReturn.Message = ""; break;
                case "001": wxReturn.Message = "签名错误"; break;
                case "002": wxReturn.Message = string.Format("网络原因{0}", wxReturn.resultError); break;
                // The fallback text carries both errorCode and resultError.
                default: wxReturn.Message = string.Format("请确认通讯助手已开启或网络畅通{0},{1}", wxReturn.errorCode, wxReturn.resultError); break;
            }
            InterfaceLog.AddEventRec("微商城线上通知[UpdateOrderStatus]", wxReturn.Message, false, "微信支付");
            return wxReturn;
        }

        #endregion


        #region 卡券线上

        #region 卡券检查（验证）
        /// <summary>
        /// 卡券检查（验证）
        /// </summary>
        /// <param name="ticket_no"></param>
        /// <param name="branchNo"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static WXOnLineReturnInfo RestrictedCheckTicket(string ticket_no, string branchNo, List<TicketItemInfo> list)
        {
            // The ticket endpoints take a JSON body by POST, with the signature as a field of that
            // body rather than a query parameter.
            string url = string.Format("http://{0}/microservices/RestrictedCheckTicket", WxServiceUrl);
            WXOnLineReturnInfo msg = new WXOnLineReturnInfo();
            WXOnLineTicketCheckOrUse model = new WXOnLineTicketCheckOrUse();
            model.custID = CustId;
            // ticket_no and branchNo are trimmed, so both must be non-null or a
            // NullReferenceException is thrown before any request.
            model.ticket_no = ticket_no.Trim();
            model.useBranchNo = branchNo.Trim();

            // Items starts as an empty list, so the JSON carries an empty array when no lines are
            // passed; useCost then keeps the model's default.
            model.Items = new List<TicketItemInfo>();
            int cost = 0;
            if (list != null && list.Count > 0)
            {
                model.Items = list;
                // useCost is the sum of itemTotalAmount over all lines, converted by
                // BaseUtil.VarToInt.
                model.useCost = BaseUtil.VarToInt(list.Sum(x => x.itemTotalAmount));
                cost = model.useCost;
            }
            string sign = string.Empty;
            // With lines totalling 300 and 200, cost is 500 and the hash is MD5(ticket + branch +
            // "500" + Key). With no lines, or lines summing to zero, the hash is MD5(ticket + Key)
            // alone. The service must apply the same rule to match.
            if (cost != 0)
            {
                sign = CommonUtilBll.MD5(ticket_no.Trim() + model.useBranchNo + cost.ToString() + Key);
            }
            else
            {
                sign = CommonUtilBll.MD5(ticket_no.Trim() + Key);
            }

            model.sign = sign;
            // sign is set before serializing, so it travels inside the same JSON that is logged
            // and posted.
            string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            InterfaceLog.AddEventRec("微商城卡券检查[RestrictedCheckTicket]", url + ",参数:" + sendJSON, true, "微信支付");
            string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
            // An empty reply yields a new object with Success false rather than null, so callers
            // can read Success directly.
            if (string.IsNullOrEmpty(jsonResult))
            {
                msg.Success = false;
                return msg;
            }
            // Otherwise the reply replaces msg entirely, and Success holds whatever the service's
            // JSON says.
            msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WXOnLineReturnInfo>(jsonResult);
           return msg;
        }
        #endregion

        #region 卡券核销
        /// <summary>
        /// 卡券核销
        /// </summary>
        /// <param name="ticket_no"></param>
        /// <param name="branchNo"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static WXOnLineReturnInfo RestrictedUseTicket(string ticket_no, string branchNo, List<TicketItemInfo> list)
        {
            // Same model, signature rule and empty-reply handling as RestrictedCheckTicket; only
            // the endpoint differs. A change to the signing rule has to be made in both.
            string url = string.Format("http://{0}/microservices/RestrictedUseTicket", WxServiceUrl);
            WXOnLineReturnInfo msg = new WXOnLineReturnInfo();
            WXOnLineTicketCheckOrUse model = new WXOnLineTicketCheckOrUse();
            model.custID = CustId;
            model.ticket_no = ticket_no.Trim();
            model.useBranchNo = branchNo.Trim();

            model.Items = new List<TicketItemInfo>();
            int cost = 0;
            if (list != null && list.Count > 0)
            {
                model.Items = list;
                model.useCost = BaseUtil.VarToInt(list.Sum(x => x.itemTotalAmount));
                cost = model.useCost;
            }

            string sign = string.Empty;
            if (cost != 0)
            {
                sign = CommonUtilBll.MD5(ticket_no.Trim() + model.useBranchNo + cost.ToString() + Key);
            }
            else
            {
                sign = CommonUtilBll.MD5(ticket_no.Trim() + Key);
            }

            model.sign = sign;
            string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            InterfaceLog.AddEventRec("微商城卡券核销[RestrictedUseTicket]", url + ",参数:" + sendJSON, true, "微信支付");
            string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
            if (string.IsNullOrEmpty(jsonResult))
            {
                msg.Success = false;
                return msg;
            }
            msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WXOnLineReturnInfo>(jsonResult);
            return msg;
        }
        #endregion

        #endregion

        #region 线上充值
        /// <summary>
        /// 获取线上充值方案
        /// </summary>
        /// <returns></returns>
        public static WXOnLineDeposit GetOnLineDeposit(string BranchNo,string CardTypeNo)
        {
            // Reading CustId here may trigger the settings load. An empty id is logged and ends
            // the call with null.
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("获取线上充值方案[GetOnLineDeposit]失败", "CustId为空", false, "微信支付");
                return null;
            }
            // Any exception from serialization, the post or deserialization is logged by its
            // message and turned into null. An empty reply also gives null, so callers cannot tell
            // the failure kinds apart.
            try
            {
                WXOnLineDeposit depositInfo = new WXOnLineDeposit();
                // Goes to the hosted mall API at a fixed address, not to WxServiceUrl, and carries
                // no signature.
                string url = @"https://retail.mall.example/api/Mall/vipinfo/GetRechargeSettingForOffLine";
                // Null arguments are sent as empty strings rather than JSON nulls. The anonymous
                // type's property names become the JSON keys, so renaming them changes the
                // request.
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    CustID = CustId ?? string.Empty,
                    BranchNo = BranchNo ?? string.Empty,
                    CardTypeNo = CardTypeNo ?? string.Empty
                });
                InterfaceLog.AddEventRec("微商城获取线上充值方案[GetOnLineDeposit]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    return null;
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<WXOnLineDeposit>(jsonResult);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取线上充值方案[GetOnLineDeposit]错误", ex.Message, false, "微信支付");
                return null;
            }          
        }

        /// <summary>
        /// 会员充值方案赠卷
        /// </summary>
        /// <param name="RechargeSettingId">方案Id</param>
        /// <param name="vrSheetNo"></param>
        /// <param name="BranchNo"></param>
        /// <param name="OpenID"></param>
        /// <param name="CardTypeNo"></param>
        /// <returns></returns>
        public static WxOnlineDepositOrCostGiftReturnInfo SetWxOnlineDepositGiftInfo(
            string RechargeSettingId,
            string vrSheetNo,
            string BranchNo,
            string OpenID,
            string CardTypeNo, double Amount)
        {
            // Same early exit, empty-reply and exception handling as GetOnLineDeposit.
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("会员充值赠券接口[SetWxOnlineDepositGiftInfo]失败", "CustId为空", false, "微信支付");
                return null;
            }
            try
            {
                WxOnlineDepositOrCostGiftReturnInfo gift = new WxOnlineDepositOrCostGiftReturnInfo();
                string url = "https://retail.mall.example/api/Mall/vipinfo/RechargeForOffLine";
                // Amount is sent as text from double.ToString under the current culture, e.g.
                // 100.5 as "100.5" where the decimal separator is a dot. RechargAmount and the
                // other names are JSON keys as written.
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    CustID = CustId ?? string.Empty,
                    RechargeSettingId = RechargeSettingId ?? string.Empty,
                    OpenID = OpenID ?? string.Empty,
                    CardTypeNo = CardTypeNo ?? string.Empty,
                    RechargAmount = Amount.ToString(),
                    BranchNo = BranchNo ?? string.Empty,
                    SheetNo = vrSheetNo ?? string.Empty,
                    ProductionType = "25"
                });
                InterfaceLog.AddEventRec("会员充值赠劵接口[SetWxOnlineDepositGiftInfo]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    return null;
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<WxOnlineDepositOrCostGiftReturnInfo>(jsonResult);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("会员充值赠劵接口[SetWxOnlineDepositGiftInfo]错误", ex.Message, false, "微信支付");
                return null;
            }           
        }

        /// <summary>
        /// 消费赠劵接口
        /// </summary>
        /// <param name="OpenID"></param>
        /// <param name="BranchNo"></param>
        /// <param name="CardTypeNo"></param>
        /// <param name="Amount"></param>
        /// <returns></returns>
        public static WxOnlineDepositOrCostGiftReturnInfo SetWxOnlineCostGiftInfo(string OpenID,
            string BranchNo, string CardTypeNo, double Amount)
        {
            try
            {
                // The CustId check sits inside try here. An exception while loading the setting is
                // therefore logged and returns null, where the other mall methods let it
                // propagate.
                if (string.IsNullOrEmpty(CustId))
                {
                    InterfaceLog.AddEventRec("微商城消费赠券接口[SetWxOnlineCostGiftInfo]失败", "CustId为空", false, "微信支付");
                    return null;
                }

                WxOnlineDepositOrCostGiftReturnInfo gift = new WxOnlineDepositOrCostGiftReturnInfo();
                string url = @"http://retail.mall.example/api/Marketing/GiftMarketing/Consume";
                // Amount is formatted as in the recharge call, and null text arguments again
                // become empty strings.
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    CustID = CustId ?? string.Empty,
                    OpenID = OpenID ?? string.Empty,
                    BranchNo = BranchNo ?? string.Empty,
                    ProductionType = "25",
                    CardTypeNo = CardTypeNo ?? string.Empty,
                    Amount = Amount.ToString()
                });
                InterfaceLog.AddEventRec("微商城消费赠劵接口[SetWxOnlineCostGiftInfo]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    return null;
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<WxOnlineDepositOrCostGiftReturnInfo>(jsonResult);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("微商城消费赠劵接口赠劵接口[SetWxOnlineCostGiftInfo]错误", ex.Message, false, "微信支付");
                return null;
            }           
        }
        #endregion

        #region 获取会员已有卡券信息
        /// <summary>
        /// 获取会员已有卡券信息
        /// </summary>
        /// <param name="openId"></param>
        /// <returns></returns>
        public static List<WxVipTicket> GetTicketList(string branchNo, string openId)
        {
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("获取会员已有卡券[GetTicketList]失败", "CustId为空", false, "微信支付");
                return null;
            }
            try
            {
                // TicketTypes limits the query to the three class codes listed.
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    CustID = CustId ?? string.Empty,
                    BranchNo = branchNo ?? string.Empty,
                    OpenId = openId ?? string.Empty,
                    TicketTypes = new string[] { "CASH", "DISCOUNT", "GIFT" }
                });
                string url = "https://retail.mall.example/api/Basic/OpenId/GetTicketList";
                InterfaceLog.AddEventRec("获取会员已有卡券[GetTicketList]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    return null;
                }
                WxVipTicketsReturnInfo msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WxVipTicketsReturnInfo>(jsonResult);
                // A list comes back only for code "0000" with at least one ticket. A different
                // code, empty data, an empty reply or an exception all give null, never an empty
                // list.
                if (msg != null && "0000".Equals(msg.code))
                {
                    // Tickets are ordered by TicketClsType as text, so CASH comes before DISCOUNT
                    // before GIFT. OrderBy is stable, so tickets within a class keep the service's
                    // order.
                    if (msg.data != null && msg.data.Count > 0)
                        return msg.data.OrderBy(x => x.TicketClsType).ToList();
                }
                return null;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取会员已有卡券[GetTicketList]错误", ex.Message, false, "微信支付");
                return null;
            }           
        }
        #endregion

        #region 商品信息，获取推荐使用的卡券信息
        /// <summary>
        /// 商品信息，获取推荐使用的卡券信息
        /// </summary>
        /// <param name="openId">会员OopenId</param>
        /// <param name="branchNo">门店码</param>
        /// <param name="list">商品列表</param>
        public static List<TicketInfo> GetUsableTicketByItem(string openId, string branchNo, List<TicketItemInfo> list)
        {
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("获取获取推荐卡券[GetUsableTicketByItem]失败", "CustId为空", false, "微信支付");
                return null;
            }
            try
            {
                // fromOnlineOrOffline and IsAllInfo are fixed at 1 on every call.
                WXOnLineTicketByItemSend item = new WXOnLineTicketByItemSend();
                item.custID = CustId;
                item.openId = openId;
                item.useBranchNo = branchNo;
                item.fromOnlineOrOffline = 1;
                item.IsAllInfo = 1;
                // With a null list, useCost is not set and Items serializes as null; an empty list
                // gives a total of 0.
                if (list != null)
                {
                    item.useCost = BaseUtil.VarToInt(list.Sum(x => x.itemTotalAmount));
                }
                item.Items = list;
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                string url = " https://retail.mall.example/api/Basic/TicketInfo/GetUsableTicketByItem";
                InterfaceLog.AddEventRec("获取获取推荐卡券[GetUsableTicketByItem]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    return null;
                }
                WXOnLineTicketByItemResult msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WXOnLineTicketByItemResult>(jsonResult);
                // Same success rule as GetTicketList: only code "0000" with non-empty data
                // produces a list.
                if (msg != null && "0000".Equals(msg.code))
                {
                    if (msg.data != null && msg.data.Count > 0)
                    {
                        List<TicketInfo> ticketList = new List<TicketInfo>();
                        int i = 0;

                        // The returned list holds each result's Message object, after the wrapper
                        // fields below are copied into it.
                        foreach (WXOnLineTicketByItem liItem in msg.data)
                        {
                            i += 1;
                            // FlowTicketId numbers the tickets 1, 2, 3 in reply order, overwriting
                            // any value from the service, so it is unique only within this result.
                            // A result whose Message is null throws here, and the catch then drops
                            // the whole list and returns null.
                            liItem.Message.FlowTicketId = i;
                            // The wrapper's CostAmount is divided by 100 and passed to
                            // BaseUtil.VarToFloat with 2, e.g. 1250 becomes 12.5.
                            liItem.Message.CostAmount = BaseUtil.VarToFloat(liItem.CostAmount / 100d, 2);
                            // The class type is inferred only when the service left it empty and
                            // ExtInfo has text. The discount label is checked first, so text
                            // naming both gives DISCOUNT, and text naming neither leaves it empty.
                            if (string.IsNullOrEmpty(liItem.Message.TicketClsType) && !string.IsNullOrEmpty(liItem.ExtInfo))
                            {
                                if (liItem.ExtInfo.IndexOf("折扣券") >= 0)
                                {
                                    liItem.Message.TicketClsType = "DISCOUNT";
                                }
                                else if (liItem.ExtInfo.IndexOf("现金券") >= 0)
                                {
                                    liItem.Message.TicketClsType = "CASH";
                                }
                            }
                            ticketList.Add(liItem.Message);
                        }
                        return ticketList;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取获取推荐卡券[GetUsableTicketByItem]错误", ex.Message, false, "微信支付");
                return null;
            }           
        }
        #endregion

        #region 注册会员API
        /// <summary>
        /// 注册会员
        /// </summary>
        /// <param name="branchNo">会员添加的门店</param>
        /// <param name="openId">微信openId</param>
        /// <param name="cardNo">会员卡号（可为空）</param>
        public void InsertVipInfoForOffline(string branchNo, string openId, string cardNo)
        {
            // Reports nothing to the caller. An empty id, an empty reply, a failure code and an
            // exception all end up only as InterfaceLog entries.
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("刷脸支付注册会员接口[InsertVipInfoForOffline]失败", "CustId为空", false, "微信支付");
                return;
            }
            try
            {
                string sendJSON = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    CustID = CustId ?? string.Empty,
                    BranchNo = branchNo ?? string.Empty,
                    OpenId = openId ?? string.Empty,
                    CardNo = cardNo ?? string.Empty
                });
                string url = "https://retail.mall.example/api/Mall/VipInfo/InsertVipInfoForOffline";
                InterfaceLog.AddEventRec("刷脸支付注册会员接口[InsertVipInfoForOffline]", url + ",参数:" + sendJSON, true, "微信支付");
                string jsonResult = CommonUtilBll.GetUrlPost(url, sendJSON);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    InterfaceLog.AddEventRec("刷脸支付注册会员接口返回[InsertVipInfoForOffline]", "jsonResult为null", false, "微信支付");
                    return;
                }
                WxVipInfoForOfflineInfo msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WxVipInfoForOfflineInfo>(jsonResult);
                // The service's msg text is logged first; a code other than "0000" leaves this as
                // the only result line.
                InterfaceLog.AddEventRec("刷脸支付注册会员接口返回[InsertVipInfoForOffline]", msg.msg, false, "微信支付");
                if (msg != null && "0000".Equals(msg.code))
                {
                    InterfaceLog.AddEventRec("刷脸支付注册会员接口返回[InsertVipInfoForOffline]", "成功", false, "微信支付");
                }
            }
            catch (Exception ex)
            {
               InterfaceLog.AddEventRec("刷脸支付注册会员接口访问[InsertVipInfoForOffline]错误", ex.Message , false, "微信支付");
            }          
        }
        #endregion

        #region OpenIdTo UnionId
        /// <summary>
        /// 根据OpenId 获转换为UnionId
        /// </summary>
        public static string OpenIDToUnionID(string openId)
        {
            if (string.IsNullOrEmpty(CustId))
            {
                InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]失败", "CustId为空", false, "微信支付");
                return string.Empty;
            }
            try
            {
                // CustId and openId are percent-encoded with Uri.EscapeDataString and appended to
                // a URL that already ends in "?". A null openId is sent as empty.
                string parameter = string.Format("custID={0}&openID={1}", Uri.EscapeDataString(CustId), Uri.EscapeDataString(openId ?? string.Empty));
                string url = "https://retail.mall.example/api/Mall/VipInfo/GetUnionId?";
                InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]", url + ",参数:" + parameter, true, "微信支付");
                // Uses GET through GetUrlForJson with UTF-8, unlike the other mall calls, which
                // POST JSON.
                string jsonResult = CommonUtilBll.GetUrlForJson(url + parameter, "utf-8");
                if (string.IsNullOrEmpty(jsonResult))
                {
                    InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]", "jsonResult为null", false, "微信支付");
                    return string.Empty;
                }
                WxUnionIDOfflineInfo msg = Newtonsoft.Json.JsonConvert.DeserializeObject<WxUnionIDOfflineInfo>(jsonResult);
                InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]", msg.msg, false, "微信支付");
                if (msg != null && "0000".Equals(msg.code))
                {
                    InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]", "成功", false, "微信支付");
                }
                // data is returned whatever the code is; "0000" only adds a success log line.
                // Callers must treat an empty or unexpected value as failure themselves, and the
                // missing-id, empty-reply and exception paths all return an empty string.
                return msg.data;
            }
            catch (Exception ex)
            { 
               InterfaceLog.AddEventRec("微商场会员接口[GetUnionId]错误", ex.Message , false, "微信支付");
               return string.Empty;
            }            
        }
        #endregion
    }
}
