using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// One benefit of a membership tier; how value is read depends on benefitsType, as described
    /// below.
    /// </summary>
    public class GiftsList
    {
        /// <summary>
        /// 档位权益图片，用于销售前展示
        /// </summary>
        public string benefitsLogo {set; get;}
        /// <summary>
        /// 档位权益名称，用于销售前展示
        /// </summary>
        public string benefitsName {set; get;}
        /// <summary>
        /// 礼券类型 1-优惠券 2-会员折扣 3-免邮券
        /// </summary>
        public int benefitsType {set; get;}
        /// <summary>
        /// 礼券使用的折扣类型 1-免邮券 2-抵扣金额 3-折扣率 4-免邮折扣
        /// </summary>
        public int discountType {set; get;}
        /// <summary>
        /// 免邮限制
        /// </summary>
        public int freightDiscount {set; get;}
        /// <summary>
        /// 权益值，当礼券为优惠券时，值为优惠面额；会员折扣时为,具体折扣值；免邮券时为具体的免邮类型（包邮，快递，EMS等）
        /// </summary>
        public decimal value {set; get;}
    }

    /// <summary>
    /// One price tier of a paid membership type. Prices are Int32, matching the int money fields in
    /// the payment requests.
    /// </summary>
    public class PlusSetMealPriceList
    {
        /// <summary>
        /// 权益列表，用于销售前展示
        /// </summary>
        public List<GiftsList> benefitsList {set; get;}

        /// <summary>
        /// 当前价格
        /// </summary>
        public Int32 currentPrice {set; get;}

        /// <summary>
        /// 档位权益
        /// </summary>
        public List<GiftsList> giftsList {set; get;}

        /// <summary>
        /// 档位编码
        /// </summary>
        public string number {get;set;}

        /// <summary>
        /// 原价
        /// </summary>
        public Int32 originalPrice {set; get;}

        /// <summary>
        /// plusPriceSettingId is the tier id that the purchase requests send back as
        /// plusPriceSettingId.
        /// </summary>
        public int plusPriceSettingId {set; get;}
        /// <summary>
        /// 档位 1-月卡 2-季卡 3-年卡 4-其他类型
        /// </summary>
        public int type {set; get;}
    }

    /// <summary>
    /// One paid membership type together with its price tiers; plusTypeId is what the purchase
    /// requests echo back.
    /// </summary>
    public class YSQueryPlusTypeList
    {
        public int isRenew {set; get;}
        public List<PlusSetMealPriceList> plusSetMealPriceList {set; get;}
        public int plusTypeId {set; get;}
        public string plusTypename {set; get;}
        public int recommendType {set; get;}
    }

    public class YSQueryPlusTypeListRequest
    {
        /// <summary>
        /// 店员ID
        /// </summary>
        public string clerkId { set; get; }
        /// <summary>
        /// 账号
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// storeCode is sent alongside clerkId so the service can tell which store is asking.
        /// </summary>
        public string storeCode { set; get; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    /// <summary>
    /// Purchase of a membership paid outside the wallet. userId is a long here, while the query
    /// request sends it as a string.
    /// </summary>
    public class YSOtherPayPlusMemberRequest
    {
        /// <summary>
        /// 支付金额
        /// </summary>
        public int money { set; get; }
        /// <summary>
        /// Erp订单ID
        /// </summary>
        public string orderId { set; get; }
        /// <summary>
        /// 非钱宝支付方式:45,52,71,76
        /// </summary>
        public int payMethod { set; get; }
        /// <summary>
        /// 档位ID
        /// </summary>
        public int plusPriceSettingId { set; get; }
        /// <summary>
        /// 会员类型ID
        /// </summary>
        public int plusTypeId { set; get; }
        /// <summary>
        /// 三方订单号
        /// </summary>
        public string thirOrderId { set; get; }
        /// <summary>
        /// 账号
        /// </summary>
        public long userId { set; get; }

        /// <summary>
        /// customId and description are plain value types or strings, so an unset customId is
        /// always sent as 0.
        /// </summary>
        public int customId { get; set; }
        public string description { get; set; }

        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    #region 钱宝支付实体
    /// <summary>
    /// 钱宝支付请求实体
    /// </summary>
    public class YSThirdPayPlusMemberRequest
    {
        /// <summary>
        /// 业务类型(1开卡(plus会员开卡);2续费(plus会员续费);3支付(plus会员支付);)
        /// </summary>
        public int orderType { set; get; }
        /// <summary>
        /// 非钱宝支付方式(钱宝支付:0;转账:6;qq现金:7)
        /// </summary>
        public int payType { set; get; }
        /// <summary>
        /// 档位ID
        /// </summary>
        public int plusPriceSettingId { set; get; }
        /// <summary>
        /// 会员类型ID
        /// </summary>
        public int plusTypeId { set; get; }
        /// <summary>
        /// 交易类型(微信-WX;支付宝-ZFB;百度-BFB;QQ扫码-QQ_NATIVE; QQ-钱包-QQ_WALLET;银联全渠道-UN_INT;A65-APE(不包含APY))
        /// </summary>
        public int tradeType { set; get; }


        /// <summary>
        /// 商品描述,(钱包端必传):储值,(线上端，小店端)仅开卡充值使用
        /// </summary>
        public string description { set; get; }
        /// <summary>
        /// 卡号，线上充值传空值
        /// </summary>
        public string entityCardNo { set; get; }
        /// <summary>
        /// 是否有payment2.0(不传:3.0;TRUE:2.0)
        /// </summary>
        public int payVersion { set; get; }
        /// <summary>
        /// 付方扫码号(调付款码时传付方扫码的条码号)
        /// </summary>
        public string scanCode { set; get; }
        /// <summary>
        /// 三方单号
        /// </summary>
        public string thirdOrderNo { set; get; }
        /// <summary>
        /// 会员
        /// </summary>
        public long userId { set; get; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }
    #endregion
}
