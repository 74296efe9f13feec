/*
 * Connects a point-of-sale sale to a remote member service through VipClient: member grade and
 * card lookups, member balance payment and its settlement or polling, money and points refunds,
 * recharges, uploading finished sales and refunds, coupon listing, locking and consumption, and
 * re-sending failed ticket images. Each call builds a request from a Retail, the member data and
 * the static User session, and sends User.loginKey as LoginCode. Yuan amounts become integer cents
 * via Math.Round(x * 100). Results are logged through InterfaceLog, and exceptions become a false
 * return or a numeric code plus errorMsg. The only shared state is YsCardData, filled by
 * GetCardProperties; the YsCalcCouponDeductionMoney that LockCoupon fills is the type UploadOrder
 * accepts as its coupon.
 */
using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using FenveLix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Linq;
using System.Threading;
using DorraVik;
using PelroTor;
using YsException = CybeLix.YsException;


namespace BravoVo.YSOrderYsApiHelper
{
    public class YsApiHelper
    {
        /// <summary>
        /// Holds the last card property data that GetCardProperties loaded; a failed load leaves
        /// the earlier value in place.
        /// </summary>
        public static YsCardPropertiesResult YsCardData { get; set; }
        public static string GetOrderId()
        {
            // Removes the hyphens from a new GUID and lowercases it, giving 32 hex characters.
            // Every call yields a new id, so a retried request made with this id is a separate
            // trade to the service.
            return Guid.NewGuid().ToString().Replace("-", "").ToLower();
        }
        public static bool GetYSVipClsData(string VipClsId, ref YSMemberGrade payResult, ref string errorMsg)
        {
            // payResult is replaced before the call, so on failure the caller gets an empty object
            // rather than null or its old value.
            payResult = new YSMemberGrade();
            errorMsg = "";
            try
            {
                VipClient client = new VipClient();
                payResult = client.GetYSVipClsData(User.loginKey, VipClsId);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员根据类型获取类型数据[GetYSVipClsData]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }
        public static bool GetCardProperties()
        {
            try
            {
                // A new VipClient is created for each call; no client instance is kept between
                // calls.
                YsCardData = new VipClient().GetCardProperties(User.loginKey);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取会员卡属性聚合数据[GetCardProperties]", $"错误：{ex.Message}", false, "有数会员");
                return false;
            }
            return true;
        }
        public static bool GetCardExVoByCardId(ref YsCardExVoByCardId payResult, ref string errorMsg)
        {
            // As in GetYSVipClsData, the out value is reset first, so a failed call still returns
            // a non-null, empty result.
            payResult = new YsCardExVoByCardId();
            errorMsg = "";
            try
            {
                VipClient client = new VipClient();
                payResult = client.GetCardExVoByCardId(User.loginKey);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员卡权益[GetCardExVoByCardId]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }
        public static bool MemberNewRePay(string SheetId, string entityCardNo, string userid, int type, string CardId, double orderTotalMoney, double payAmt, double presentAmt, string password, int isUseintegrationMoney, int isNosecret, ref YsVipPayResult payResult, ref string errorMsg)
        {
            payResult = new YsVipPayResult();
            errorMsg = "";
            try
            {
                YSMemberNewRePayRequst QueryVal = new YSMemberNewRePayRequst();
                QueryVal.entityCardNo = entityCardNo;  //卡号
                // The receipt number is sent as both the order id and the ticket id, while
                // erpTradeId below is fresh on every attempt.
                QueryVal.erpOrderId = SheetId;            //小票号
                QueryVal.erpTicketId = SheetId;            //小票号
                QueryVal.erpTradeId = GetOrderId();        //企业支付唯一标识
                QueryVal.isUseintegrationMoney = isUseintegrationMoney;   //是否使用积分抵扣
                // Cents are rounded rather than cast: 1.15 * 100 is 114.99999999999999 in double,
                // which a plain cast would turn into 114, while Math.Round gives 115. Math.Round
                // with no mode rounds exact halves to the even neighbour.
                QueryVal.money = (int)Math.Round(payAmt * 100, 0);     //折扣完成金额
                QueryVal.newVersion = 1;
                // Type 2 identifies the member by shop card, so shopCardId is set only then, and
                // userId below is forced to "0". Any other type sends the caller's userid and
                // leaves shopCardId unset.
                if (type == 2)
                {
                    QueryVal.shopCardId = CardId;      //必传参数type类型为2时传shopCardId和userId(传0)
                }
                QueryVal.type = type.ToString();                  //编码类型
                if (type == 2)
                {
                    QueryVal.userId = "0";           //必传参数type类型为2时传shopCardId和userId(传0)
                }
                else
                {
                    QueryVal.userId = userid;
                }
                QueryVal.clerkCode = User.userId;               //操作员
                QueryVal.erpVersion = "V20.29.15.20220930";
                QueryVal.isPartial = 0;
                QueryVal.memberPayMethod = isNosecret;           //会员支付方式  0:密码，1:免密
                // orderPayMoney repeats the same paid amount as money, both taken from payAmt in
                // cents.
                QueryVal.orderPayMoney = (int)Math.Round(payAmt * 100, 0);
                QueryVal.password = password;        //会员查询密码
                QueryVal.storeCode = User.posBranchId;
                QueryVal.LoginCode = User.loginKey;
                QueryVal.paySplit = 1;
                // The gift portion is converted to cents the same way as the paid amount.
                QueryVal.payGiveMoney = (int)Math.Round(presentAmt * 100, 0);

                var client = new VipClient();
                var result = client.MemberNewRePay(QueryVal);
                // The reply is serialized to JSON and read back as YsVipPayResult, which copies it
                // into that type by matching property names. Properties with no match stay at
                // their defaults.
                string jsonString = JsonConvert.SerializeObject(result);
                payResult = JsonConvert.DeserializeObject(jsonString, typeof(YsVipPayResult)) as YsVipPayResult;
                InterfaceLog.AddEventRec("有数会员付款[MemberNewRePay]", $"Result：{jsonString}", false, "有数会员");

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员付款[MemberNewRePay]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }
        public static bool OrderPreReturnMoney(Retail PosRetail, YsVipReturnResult vip, ref List<YSOrderPreReturnMoney> payResult, ref string errorMsg)
        {
            payResult = new List<YSOrderPreReturnMoney>();
            errorMsg = "";
            try
            {
                YSOrderPreReturnMoneyRequst QueryVal = new YSOrderPreReturnMoneyRequst();
                QueryVal.entityCardNo = vip.entityCardNo;
                QueryVal.erpOrderId = PosRetail.VoucherUniquenessStr;
                QueryVal.LoginCode = User.loginKey;
                // returnMoney is the member's current refund amount in cents, e.g. 25.5 becomes
                // 2550.
                QueryVal.returnMoney = (int)Math.Round(vip.currentMoney * 100, 0);
                // Only a CardType of exactly "2" sends type "2"; every other value, null included,
                // sends "1".
                if (vip.CardType == "2")
                {
                    QueryVal.type = "2";
                }
                else
                {
                    QueryVal.type = "1";
                }
                QueryVal.returnType = 1;
                QueryVal.userId = vip.userId;

                var client = new VipClient();
                payResult = client.OrderPreReturnMoney(QueryVal);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员退货[OrderPreReturnMoney]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a points refund for the original receipt with returnType 1. It is otherwise
        /// identical to OrderPreReturnIntegral, which sends returnType 2. The reply is discarded,
        /// so success means only that no exception was thrown.
        /// </summary>
        public static bool OrderPreReturnIntegralByTicket(Retail PosRetail, YsVipReturnResult vip, ref string errorMsg)
        {
            errorMsg = "";
            try
            {
                YSOrderPreReturnIntegralRequest QueryVal = new YSOrderPreReturnIntegralRequest();
                QueryVal.clerkId = User.userId;
                QueryVal.erpOrderId = PosRetail.VoucherUniquenessStr;
                QueryVal.LoginCode = User.loginKey;
                QueryVal.returnMoney = (int)Math.Round(vip.currentMoney * 100, 0);
                // The shop admin id comes from the cached system setting Ys_Mid.
                QueryVal.shopAdminId = BufferList.GetSysSettingById("Ys_Mid").Value;
                QueryVal.returnType = 1;
                QueryVal.userId = vip.userId;

                var client = new VipClient();
                client.OrderPreReturnIntegral(QueryVal);


            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员退积分[OrderPreReturnIntegral]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }

        public static bool OrderPreReturnIntegral(Retail PosRetail, YsVipReturnResult vip, ref string errorMsg)
        {
            errorMsg = "";
            try
            {
                YSOrderPreReturnIntegralRequest QueryVal = new YSOrderPreReturnIntegralRequest();
                QueryVal.clerkId = User.userId;
                QueryVal.erpOrderId = PosRetail.VoucherUniquenessStr;
                QueryVal.LoginCode = User.loginKey;
                QueryVal.returnMoney = (int)Math.Round(vip.currentMoney * 100, 0);
                QueryVal.shopAdminId = BufferList.GetSysSettingById("Ys_Mid").Value;
                QueryVal.returnType = 2;
                QueryVal.userId = vip.userId;

                var client = new VipClient();
                client.OrderPreReturnIntegral(QueryVal);


            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                InterfaceLog.AddEventRec("有数会员退积分[OrderPreReturnIntegral]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Settles a member payment for the sale and returns a code instead of a bool: 1 success, 2
        /// YsException, 3 WebException, 4 ServicNetException, 5 anything else. The request is built
        /// outside the try, so an exception while reading PosRetail reaches the caller rather than
        /// becoming a code.
        /// </summary>
        public static int MemberNewPayment(Retail PosRetail, ref YsVipPaymentResult payResult, ref string errorMsg)
        {
            errorMsg = "";
            YSMemberNewPaymentRequst QueryVal = new YSMemberNewPaymentRequst();
            // The same unique string is sent as both the original and the new order id.
            QueryVal.erpOrderId = PosRetail.UniquenessStr;
            QueryVal.newErpOrderId = PosRetail.UniquenessStr;
            QueryVal.LoginCode = User.loginKey;
            QueryVal.newVersion = 1;
            QueryVal.paySplit = 1;
            var client = new CybeLix.VipClient();
            string jsonString = string.Empty;
            try
            {
                var result = client.MemberNewPayment(QueryVal);
                jsonString = JsonConvert.SerializeObject(result);
                DorraVik.InterfaceLog.AddEventRec("有数会员支付结算[MemberNewPayment]", $"Result：{jsonString}", false, "有数会员");
                return 1;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("有数会员支付结算[MemberNewPayment]", $"错误：{errorMsg}", false, "有数会员");
                // The type checks run in order and the first match wins, so an exception matching
                // more than one test gets the earlier code.
                if (ex is YsException)
                {
                    return 2;
                }
                if (ex is WebException)
                {
                    return 3;
                }
                else if (ex is CybeLix.ServicNetException)
                {
                    return 4;
                }
                return 5;
            }
        }

        /// <summary>
        /// Polls the state of a member payment and returns the same 1 to 5 codes as
        /// MemberNewPayment. The reply itself is not read; any call that does not throw counts as
        /// 1.
        /// </summary>
        public static int QueryNewRePayOrder(string newErpOrderId, ref string errorMsg)
        {
            errorMsg = "";
            YSQueryNewRePayOrderRequst QueryVal = new YSQueryNewRePayOrderRequst();
            // The order id and the ERP order id are both the value passed in.
            QueryVal.orderId = newErpOrderId;
            QueryVal.erpOrderId = newErpOrderId;
            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                var result = client.QueryNewRePayOrder(QueryVal);
                return 1;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("有数会员支付轮询[QueryNewRePayOrder]", $"错误：{errorMsg}", false, "有数会员");
                if (ex is YsException)
                {
                    return 2;
                }
                if (ex is WebException)
                {
                    return 3;
                }
                else if (ex is CybeLix.ServicNetException)
                {
                    return 4;
                }
                return 5;
            }
        }

        /// <summary>
        /// Credits amt, in yuan, to the member's change balance as cents. Each call gets a new
        /// orderId, so a call repeated after a failure is sent as a new order.
        /// </summary>
        public static bool IeRecharge(double amt, string userID, ref string errorMsg)
        {
            errorMsg = "";
            try
            {
                YSIeRechargeRequst QueryVal = new YSIeRechargeRequst
                {
                    orderId = GetOrderId(),
                    money = (int)Math.Round(amt * 100, 0),
                    userId = userID,
                    LoginCode = User.loginKey
                };
                var client = new CybeLix.VipClient();
                var result = client.IeRecharge(QueryVal);
                string jsonString = JsonConvert.SerializeObject(result);
                DorraVik.InterfaceLog.AddEventRec("有数会员存入电子零钱[IeRecharge]", $"Result：{jsonString}", false, "有数会员");

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("有数会员存入电子零钱[IeRecharge]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads a finished sale with its lines, pay methods and any locked coupon, then copies
        /// the points from the reply onto PosRetail and vip. status and PosRetail.YsTransFlag
        /// receive "1" on success, the YsException code on a service error, or "4" on any other
        /// exception. On both failure paths every points field on the retail is zeroed.
        /// </summary>
        public static bool UploadOrder(Retail PosRetail, Vip vip, YsCalcCouponDeductionMoney coupon, ref string status, ref string errorMsg)
        {
            errorMsg = "";

            YSUploadOrderRequst QueryVal = new YSUploadOrderRequst
            {
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),               //交易时间
                money = (int)Math.Round(PosRetail.Amount * 100, 0),        //交易总金额，不能为负(分,与"totalPayMoney"中单位应一致)
                payMoney = (int)Math.Round((PosRetail.RetailPayList.Where(s => s.PayWay != "YY" && s.PayWay != "X" && s.PayWay != "L" && s.SellWay != "D").Sum(s => s.PayAmt) -
                PosRetail.RetailPayList.Where(s => s.SellWay == "D").Sum(s => s.PayAmt)) * 100, 0),        //交易支付金额，不能为负(分,与"totalPayMoney"中单位应一致)
                thirdOrderId = PosRetail.UniquenessStr,         //第三方订单号(、选填)
                platformType = 9,               //线上平台，默认9（9-国烟卡友）
                goodsDetails = new List<CybeLix.UploadOrderGoodsDetailsItem>(),                       //商品明细
                memberId = vip.userId,
                discountDeductionMoney = (int)Math.Round(PosRetail.DiscountAmount * 100, 0),   //优惠减免金额(分，选填，如不选或输入负数则系统会自动根据整个购物中的优惠信息进行计算)                
                flowNo = PosRetail.Id,                                  //消费交易流水号(和之前传入的流水号保持一致)
                isCalcIntegration = 0,                                 //是否按新规积分计算规则，计算积分与赠送积分可拆分，则orderIntegralList、goodsIntegralList分组积分列表为 0：赠送积分，1：计算积分   
                payLists = new List<CybeLix.UploadOrderPayListsItem>()                              //支付方式列表 
            };
            // With no coupon the coupon fields are simply not set. With one, the deductions of its
            // goods lines are added up and its coupon ids are joined with commas, e.g. "11,12".
            if (coupon != null)
            {
                QueryVal.couponDeductionMoney = coupon.goodsDetails.Sum(s => s.couponDeductionMoney);
                QueryVal.couponIds = string.Join(",", coupon.coupon.Select(s => s.couponId.ToString()));
            }
            // A null line list sends an empty goodsDetails list rather than failing.
            if (PosRetail.RetailEntryList != null)
            {
                foreach (RetailEntry entry in PosRetail.RetailEntryList)
                {
                    CybeLix.UploadOrderGoodsDetailsItem ge = new CybeLix.UploadOrderGoodsDetailsItem();

                    ge.brandCode = entry.ItemBrandId;           //商品品牌编码，选填
                    ge.goodsCode = entry.ItemId; //商品编码，必填，此ID与有数的商品库ID不同，此处的ID是由对方提供的商品ID
                    ge.goodsId = "0"; //商品ID，传商品ID和其他两种方式必须传一种，否则无法识别商品
                    ge.goodsName = entry.ItemName; //商品名称
                    // price is the original unit price, while salePrice below is the actual
                    // selling price; both are in cents.
                    ge.price = (int)Math.Round(entry.OriginalPrice * 100, 0);
                    ge.quantity = entry.ActualQty;           //数量
                    ge.salePrice = (int)Math.Round(entry.ActualPrice * 100, 0);    //销售单价(分)
                    ge.upc = entry.BarCode;                //条形码
                    // A line is flagged special when PromotionFlag is "1" or "2", or when its
                    // rounded selling price is 0 cents. The same rule is repeated in the coupon
                    // methods below.
                    ge.isSpecProduct = entry.PromotionFlag == "1" || entry.PromotionFlag == "2" || ge.salePrice == 0 ? 1 : 0;
                    // Line money is quantity times actual price, rounded once: 3 × 2.5 gives 750
                    // cents.
                    ge.payMoney = (int)Math.Round(entry.ActualQty * entry.ActualPrice * 100, 0);
                    QueryVal.goodsDetails.Add(ge);

                }
            }

            if (PosRetail.RetailPayList != null)
            {
                foreach (RetailPay entry in PosRetail.RetailPayList)
                {
                    // Only a SellWay D line paid by A is subtracted. Other SellWay D lines are
                    // still added with a positive sign in this list, though the payMoney total
                    // above subtracts them.
                    int paySign = entry.SellWay == "D" && entry.PayWay == "A" ? -1 : 1;

                    // Lines with the same PayWay are merged into one entry. For example, A 100
                    // followed by a D line A 5 leaves a single A entry of 10000 − 500 = 9500
                    // cents. The lookup is a lazy query, so it sees entries added earlier in this
                    // loop.
                    var findResult = QueryVal.payLists.Where(s => s.erpPayTypeCode == entry.PayWay);
                    if (findResult.Count() > 0)  //已存在相同支付方式
                    {
                        UploadOrderPayListsItem existsPay = findResult.First();
                        existsPay.payMoney = findResult.First().payMoney + (int)Math.Round(entry.PayAmt * 100, 0) * paySign;
                    }
                    else  //不存在相同支付方式
                    {
                        UploadOrderPayListsItem epay = new UploadOrderPayListsItem();
                        epay.payMoney = (int)Math.Round(entry.PayAmt * 100, 0) * paySign;
                        // The first line with a given PayWay sets the numeric payType and name;
                        // later lines with that PayWay only add to the amount.
                        epay.payType = ConvertPayWay(entry.PayWay);//支付方式 ,1微信 2支付宝 3京东钱包 4银联 5现金 6储值 7赊销，必填  9积分抵现
                        epay.erpPayTypeCode = entry.PayWay;//erp内部支付方式代码，必填
                        epay.erpPayName = entry.PayWayName;//erp支付方式名称，必填
                        QueryVal.payLists.Add(epay);
                    }
                }
            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                var result = client.UploadOrder(QueryVal);
                jsonString = JsonConvert.SerializeObject(result);

                // The reply is re-serialized and parsed so its fields can be read by name without
                // depending on the returned type.
                JObject jsonObject = JObject.Parse(jsonString);
                double integral = BaseUtil.VarToFloat(jsonObject["integral"]); //本次获得(消耗)积分
                double totalIntegral = BaseUtil.VarToFloat(jsonObject["totalIntegral"]); //账户总积分
                double deservedIntegral = BaseUtil.VarToFloat(jsonObject["deservedIntegral"]); //应获积分
                double overIntegralLimit = BaseUtil.VarToFloat(jsonObject["overIntegralLimit"]); //超额积分

                status = "1";
                PosRetail.YsTransFlag = "1";
                // The points earned this time are stored in three retail fields, presumably for
                // different later uses such as printing.
                PosRetail.EarnedReward = integral;
                PosRetail.IntegralFlow = integral;
                PosRetail.printIntegral = integral;
                PosRetail.deservedIntegral = deservedIntegral;
                PosRetail.overIntegralLimit = overIntegralLimit;
                vip.Integral = totalIntegral;
                DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadOrder]", $"Result：{jsonString}", false, "有数会员");
            }
            catch (Exception ex)
            {
                // A YsException carries the service's own code, which becomes both status and
                // YsTransFlag. Every other exception, including one raised while reading the reply
                // after a successful upload, is recorded as "4".
                if (ex is YsException)
                {
                    errorMsg = ex.Message;
                    status = ((YsException)ex).Code.ToString();
                    PosRetail.YsTransFlag = status.ToString();
                    PosRetail.EarnedReward = 0;
                    PosRetail.IntegralFlow = 0;
                    PosRetail.printIntegral = 0;
                    PosRetail.deservedIntegral = 0;
                    PosRetail.overIntegralLimit = 0;
                    DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadOrder]", $"错误：{errorMsg}", false, "有数会员");
                    return false;
                }

                status = "4";
                PosRetail.YsTransFlag = "4";
                PosRetail.EarnedReward = 0;
                PosRetail.IntegralFlow = 0;
                PosRetail.printIntegral = 0;
                PosRetail.deservedIntegral = 0;
                PosRetail.overIntegralLimit = 0;
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadOrder]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads a refund against the original receipt, sending its lines as positive quantities
        /// and amounts. On success it stores the negated points change and the member's new total.
        /// Failure handling matches UploadOrder, except that deservedIntegral and overIntegralLimit
        /// are left untouched. Unlike UploadOrder, RetailEntryList is read without a null check.
        /// </summary>
        public static bool UploadRefundOrder(Retail PosRetail, Vip vip, ref string status, ref string errorMsg)
        {
            errorMsg = "";
            YSUploadRefundOrderRequst QueryVal = new YSUploadRefundOrderRequst
            {
                orderId = PosRetail.VoucherUniquenessStr, //原根单号的uniqueness
                platformType = 9,
                goodsDetails = new List<UploadRefundOrderGoodsDetails>()
            };

            foreach (RetailEntry entry in PosRetail.RetailEntryList)
            {
                UploadRefundOrderGoodsDetails ge = new UploadRefundOrderGoodsDetails();
                // Math.Abs makes each line positive whatever sign it carries: quantity −2 at price
                // 3.5 becomes number 2 and payMoney 700.
                ge.number = Math.Abs(entry.ActualQty);
                ge.upc = entry.BarCode;
                ge.payMoney = (int)Math.Abs(Math.Round(entry.ActualQty * entry.ActualPrice * 100, 0));
                QueryVal.goodsDetails.Add(ge);
            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                var result = client.UploadRefundOrder(QueryVal);
                // status is set to "1" before the reply is read; if reading fails, the catch below
                // overwrites it with "4".
                status = "1";
                jsonString = JsonConvert.SerializeObject(result);

                JObject jsonObject = JObject.Parse(jsonString);

                // These direct casts throw if a field is absent or null, unlike the VarToFloat
                // reads in UploadOrder. The returned points are negated so the refund shows as a
                // deduction: a reply of 50 is stored as −50.
                double returnIntegral = (double)jsonObject["returnIntegral"] * (-1); //本次变动的积分
                double curIntegral = (double)jsonObject["curIntegral"];//本次变动后用户当前积分
                PosRetail.YsTransFlag = "1";
                PosRetail.EarnedReward = returnIntegral;
                PosRetail.IntegralFlow = returnIntegral;
                PosRetail.printIntegral = returnIntegral;
                vip.Integral = curIntegral;

                DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadRefundOrder]", $"Result：{jsonString}", false, "有数会员");
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                if (ex is YsException)
                {
                    status = ((YsException)ex).Code.ToString();
                    PosRetail.YsTransFlag = status.ToString();
                    PosRetail.EarnedReward = 0;
                    PosRetail.IntegralFlow = 0;
                    PosRetail.printIntegral = 0;
                    DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadOrder]", $"错误：{errorMsg}", false, "有数会员");
                    return false;
                }

                status = "4";
                PosRetail.YsTransFlag = "4";
                PosRetail.EarnedReward = 0;
                PosRetail.IntegralFlow = 0;
                PosRetail.printIntegral = 0;
                DorraVik.InterfaceLog.AddEventRec("有数会员支付上传订单[UploadRefundOrder]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Maps the ERP pay code to the service's numeric pay type listed in UploadOrder. Several
        /// codes share one target, for example Z and X2 both give 1. Any code not listed, null
        /// included, falls to 0.
        /// </summary>
        public static int ConvertPayWay(string PayWay)
        {
            switch (PayWay)
            {
                case "A":
                    return 5;
                case "Z":
                case "X2":
                    return 1;
                case "P":
                case "X1":
                    return 2;
                case "E":
                    return 3;
                case "YL":
                case "YS":
                    return 4;
                case "L":
                    return 6;
                case "V":
                    return 7;
                case "YY":
                case "N":
                    return 9;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Asks which coupons the member can use on the current lines. ListData is only assigned
        /// when the call succeeds, so on failure it keeps whatever the caller passed in.
        /// </summary>
        public static bool ListCanUseCoupon(Retail PosRetail, string UserId, ref List<YsCanUseCoupon> ListData, ref string errorMsg)
        {
            errorMsg = "";

            YSListCanUseCouponRequst QueryVal = new YSListCanUseCouponRequst
            {
                userId = UserId,
                goodsItem = new List<ListCanUseCouponGoodsItem>()
            };
            foreach (RetailEntry entry in PosRetail.RetailEntryList)
            {
                ListCanUseCouponGoodsItem ge = new ListCanUseCouponGoodsItem();
                // Sequence is sent as the line number so the service's reply can refer back to
                // individual sale lines.
                ge.lineNumber = entry.Sequence;
                ge.quantity = entry.ActualQty;           //数量
                ge.salePrice = (int)Math.Round(entry.ActualPrice * 100, 0);    //实际销售单价(分)
                ge.upc = entry.BarCode;                //条形码
                ge.isSpecProduct = entry.PromotionFlag == "1" || entry.PromotionFlag == "2" || ge.salePrice == 0 ? 1 : 0;
                ge.productBrandCode = entry.ItemBrandId;    //商品品牌编码，选填
                ge.productCategoryCode = entry.ItemClsId; //商品于三级目录编码，选填  
                // The IsPrefProduct flag on the entry is sent as 1 or 0.
                ge.isPrefProduct = entry.IsPrefProduct ? 1 : 0;

                QueryVal.goodsItem.Add(ge);

            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                ListData = client.ListCanUseCoupon(QueryVal);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("获取有数优惠券列表[ListCanUseCoupon]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            DorraVik.InterfaceLog.AddEventRec("获取有数优惠券列表[ListCanUseCoupon]", $"Result：{jsonString}", false, "有数会员");
            return true;
        }

        /// <summary>
        /// Sends the sale lines with one chosen coupon to get a trial consumption result. As in
        /// ListCanUseCoupon, ListData is only changed when the call succeeds.
        /// </summary>
        public static bool PreConsumeCoupon(Retail PosRetail, string UserId, int couponID, ref YSConsumeCouponResult ListData, ref string errorMsg)
        {
            errorMsg = "";
            YSPreConsumeCouponRequst QueryVal = new YSPreConsumeCouponRequst
            {
                userId = UserId,
                goodsItem = new List<PreConsumeCouponGoodsItem>(),
                couponUserId = couponID
            };
            foreach (RetailEntry entry in PosRetail.RetailEntryList)
            {
                PreConsumeCouponGoodsItem ge = new PreConsumeCouponGoodsItem();
                ge.lineNumber = entry.Sequence;
                // Quantity is narrowed to float for this request type.
                ge.quantity = (float)entry.ActualQty;           //数量
                ge.salePrice = (int)Math.Round(entry.ActualPrice * 100, 0);    //销售单价(分)
                ge.upc = entry.BarCode;                //条形码
                ge.isSpecProduct = entry.PromotionFlag == "1" || entry.PromotionFlag == "2" || ge.salePrice == 0 ? 1 : 0;
                // totalPayMoney is the rounded line total in cents, computed as in UploadOrder.
                ge.totalPayMoney = (int)Math.Round(entry.ActualQty * entry.ActualPrice * 100, 0);
                QueryVal.goodsItem.Add(ge);

            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                ListData = client.PreConsumeCoupon(QueryVal);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("获取有数优惠券列表[ListCanUseCoupon]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            DorraVik.InterfaceLog.AddEventRec("获取有数优惠券列表[ListCanUseCoupon]", $"Result：{jsonString}", false, "有数会员");
            return true;
        }

        /// <summary>
        /// Locks one coupon against the current lines and returns the deduction result. It returns
        /// true only if the call succeeds and the reply is non-null, so callers can rely on
        /// ListData when it returns true.
        /// </summary>
        public static bool LockCoupon(Retail PosRetail, string UserId, int couponID, ref YsCalcCouponDeductionMoney ListData, ref string errorMsg)
        {
            errorMsg = "";
            YSLockCouponRequst QueryVal = new YSLockCouponRequst
            {
                userId = UserId,
                couponUserId = couponID,
                enableAutoAddStore = 1,
                goodsItem = new List<YsCalcCouponGoodsItemItem>()
            };

            foreach (RetailEntry entry in PosRetail.RetailEntryList)
            {
                YsCalcCouponGoodsItemItem ge = new YsCalcCouponGoodsItemItem
                {
                    lineNumber = entry.Sequence,
                    quantity = (float)entry.ActualQty,           //数量
                    salePrice = (int)Math.Round(entry.ActualPrice * 100, 0),    //实收单价(分)
                    upc = entry.BarCode,                //条形码
                    isSpecProduct = (entry.PromotionFlag == "1" || entry.PromotionFlag == "2" || (int)Math.Round(entry.ActualPrice * 100, 0) == 0) ? 1 : 0,
                    totalPayMoney = (int)Math.Round(entry.ActualQty * entry.ActualPrice * 100, 0)
                };
                QueryVal.goodsItem.Add(ge);

            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                ListData = client.LockCoupon(QueryVal);
                return ListData != null;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("锁定有数优惠券[LockCoupon]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
        }
        /// <summary>
        /// Writes off the listed coupons against the sale, with status passed through unchanged.
        /// Each id becomes one coupon entry; an empty list still sends the request with no coupons.
        /// </summary>
        public static bool AfterConsumeCoupon(Retail PosRetail, string UserId, List<int> couponList, int status, ref YSConsumeCouponResult ListData, ref string errorMsg)
        {
            errorMsg = "";
            YSAfterConsumeCouponRequst QueryVal = new YSAfterConsumeCouponRequst
            {
                userId = UserId,
                coupon = new List<PreConsumeCouponCoupon>(),
                status = status
            };
            // The order's paid amount uses the same formula as UploadOrder's payMoney, so both
            // calls report the same value for one sale.
            var paySum = PosRetail.RetailPayList.Where(s => s.PayWay != "YY" && s.PayWay != "X" && s.PayWay != "L" && s.SellWay != "D").Sum(s => s.PayAmt);
            var refundSum = PosRetail.RetailPayList.Where(s => s.SellWay == "D").Sum(s => s.PayAmt);
            QueryVal.orderPayMoney = (int)Math.Round((paySum - refundSum) * 100, 0);
            QueryVal.thirdOrderId = PosRetail.UniquenessStr;
            // The sale's Id is sent as the flow number and its unique string as the third-party
            // order id, the same pairing UploadOrder uses.
            QueryVal.flowNo = PosRetail.Id;

            foreach (int couponID in couponList)
            {
                PreConsumeCouponCoupon ge = new PreConsumeCouponCoupon();
                ge.couponId = couponID;
                QueryVal.coupon.Add(ge);

            }

            QueryVal.LoginCode = User.loginKey;
            string jsonString = string.Empty;
            var client = new CybeLix.VipClient();
            try
            {
                ListData = client.AfterConsumeCoupon(QueryVal);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                DorraVik.InterfaceLog.AddEventRec("核销优惠券[AfterConsumeCoupon]", $"错误：{errorMsg}", false, "有数会员");
                return false;
            }
            DorraVik.InterfaceLog.AddEventRec("核销优惠券[AfterConsumeCoupon]", $"Result：{jsonString}", false, "有数会员");
            return true;
        }

        /// <summary>
        /// Re-sends ticket images left in the print/TicketImage/fail folder and returns at once
        /// without waiting. If the folder does not exist, nothing happens.
        /// </summary>
        public static void UploadFailTicket()
        {
            string failUploadPath = Application.StartupPath + @"/print/TicketImage/fail";
            if (!Directory.Exists(failUploadPath))
            {
                return;
            }
            DirectoryInfo root = new DirectoryInfo(failUploadPath);
            FileInfo[] files = root.GetFiles();
            List<Request_UploadTicket_ReqData> rs = new List<Request_UploadTicket_ReqData>();
            foreach (FileInfo f in files)
            {
                // The test is case-sensitive, so a file ending in ".JPG" is skipped.
                if (f.Name.EndsWith(".jpg"))
                {
                    Request_UploadTicket_ReqData req = new Request_UploadTicket_ReqData();
                    // Each image is read whole and sent as base64, with the file name minus its
                    // extension as the third-party order id.
                    byte[] bt = File.ReadAllBytes(f.FullName);
                    req.image = Convert.ToBase64String(bt);
                    req.imageType = "jpg";
                    // This shop id comes from the zt_shopid setting, not the Ys_Mid setting used
                    // by the points refunds.
                    req.shopAdminId = BufferList.GetSysSettingById("zt_shopid").Value;
                    req.storeId = User.posBranchId;
                    req.thirdOrderId = Path.GetFileNameWithoutExtension(f.Name);
                    rs.Add(req);
                }
            }
            if (rs.Count > 0)
            {
                foreach (var r in rs)
                {
                    // Each file gets its own background thread. Background threads do not keep the
                    // process alive at exit. Calling this again before earlier threads finish
                    // queues the same files again, because a file is removed only after its upload
                    // succeeds.
                    Thread th = new Thread(new ParameterizedThreadStart(UploadTicket));
                    th.IsBackground = true;
                    th.Start(r);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread with one request. The file is deleted only when UploadTicket
        /// returns true, so failed images stay for the next run.
        /// </summary>
        public static void UploadTicket(object request)
        {
            Request_UploadTicket_ReqData req = (Request_UploadTicket_ReqData)request;
            YsApiBusiness ysApi = new YsApiBusiness();
            if (ysApi.UploadTicket(req))
            {
                // The path is rebuilt from thirdOrderId plus ".jpg", which points back to the same
                // file: "x.jpg" gave thirdOrderId "x".
                File.Delete(Application.StartupPath + @"/print/TicketImage/fail/" + req.thirdOrderId + ".jpg");
            }
        }

        /// <summary>
        /// Copies an object by serializing it to JSON and reading it back as the same type. Only
        /// members Json.NET serializes by default carry over, and the copy shares no references
        /// with the input.
        /// </summary>
        public static T DataMapper<T>(T indata)
        {
            string jsonString = JsonConvert.SerializeObject(indata);
            object outputData = JsonConvert.DeserializeObject(jsonString, typeof(T));

            return (T)outputData;
        }
    }
}
