/*
 * Holds member asset data and several request and response shapes for member lookup by card or
 * openid, batch gift redemption and batch card operations. None of these classes has logic or JSON
 * attributes, so with Newtonsoft's default settings each property maps to a JSON key with exactly
 * the same name and casing. Nullable fields stay null when a payload omits them, instead of
 * becoming 0.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员资产
    /// </summary>
    public class VipAssetsEntity
    {

        /// <summary>
        /// 流水号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 云sid
        /// </summary>
        public string YsUserId { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 卡状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 消费次数
        /// </summary>
        public double TotalConsTimes { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public double TotalConsAmt { get; set; }

        /// <summary>
        /// 累计总积分
        /// </summary>
        public double TotalIntegral { get; set; }

        /// <summary>
        /// 积分余额
        /// </summary>
        public double Integral { get; set; }

        /// <summary>
        /// 执行中充值储值余额
        /// </summary>
        public double RechargingAmt { get; set; }

        /// <summary>
        /// 充值储值余额
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// This is a string, while Balance is a double; nothing in this class derives one from the
        /// other, so they are set independently.
        /// </summary>
        public string EncryptBalance { get; set; }


        /// <summary>
        /// 信用金（已发放）
        /// </summary>
        public double CreditAmt { get; set; }


        /// <summary>
        /// 可用信用
        /// </summary>
        public double ValidCreditAmt { get; set; }

        /// <summary>
        /// 优惠券购物卡余额
        /// </summary>
        public double PresentBalance { get; set; }

        /// <summary>
        /// 小数点零钱
        /// </summary>
        public string SmallChange { get; set; }

        /// <summary>
        /// 折扣率
        /// </summary>
        public double DiscountRatio { get; set; }
    }


    /// <summary>
    /// 实体卡请求参数
    /// </summary>
    public class ErpMemberVoEntityCardSimpleVo
    {
        /// <summary>
        /// This lower-camel name is the JSON key as written, because no attribute renames it.
        /// </summary>
        public string entityCardNo { get; set; }
    }


    /// <summary>
    /// 会员信息
    /// </summary>
    public class ErpMemberVoResults
    {
        /// <summary>
        /// Nullable, so check HasValue before any arithmetic; a missing balance stays null rather
        /// than reading as 0.
        /// </summary>
        public Nullable<int> actualBalance { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public Nullable<System.DateTime> birth { get; set; }
        public string cardNo { get; set; }
        public Nullable<int> consumBalance { get; set; }
        /// <summary>
        /// This is the only floating-point figure in this class; the other numeric fields are
        /// whole-number ints.
        /// </summary>
        public Nullable<double> currentIntegralB { get; set; }
        public Nullable<int> discount { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        /// <summary>
        /// This stays null if the response has no card list, so iterating it needs a null check
        /// first.
        /// </summary>
        public List<ErpMemberVoEntityCardSimpleVo> entityCards { get; set; }
    }

    /// <summary>
    /// 查询实体卡请求结果
    /// </summary>
    public class YSErpMemberVoResult
    {
        /// <summary>
        /// 与第三方交互成功的标志，如果为false，则标示系统交互失败
        /// </summary>
        public bool export { get; set; }

        /// <summary>
        /// 返回给第三方的信息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 会员信息
        /// </summary>
        public List<ErpMemberVoResults> results { get; set; }
    }

    /// <summary>
    ///openid获取会员request
    /// </summary>
    public class YSMemberByOpenidReqVoRequst
    {
        public string openid { get; set; }
        /// <summary>
        /// Passed along with the openid; this class does nothing with it itself.
        /// </summary>
        public string loginKey { get; set; }
    }

    /// <summary>
    /// 赠品批量核销请求
    /// </summary>
    public class GiftUseByIdRequest
    {
        /// <summary>
        /// Gift identifiers handled together in one request for the single VipId and BranchId
        /// below.
        /// </summary>
        public List<string> GiftList { get; set; }

        public string VipId { get; set; }

        public string BranchId { get; set; }
    }

    /// <summary>
    /// Every numeric field here is a non-nullable int or long, so an unset field serializes as 0
    /// rather than null or being left out.
    /// </summary>
    public class YsBatchCard
    {
        public int cardCategoryId { get; set; }
        public int cardGradeId { get; set; }
        public List<string> cardNos { get; set; }
        public int cardTypeId { get; set; }
        public int memberGradeId { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool selectAll { get; set; }
        public int sendCardType { get; set; }
        public int status { get; set; }
        public string storeId { get; set; }
        public string storeName { get; set; }
        public int storeType { get; set; }
        /// <summary>
        /// This is a long, unlike the string userId in ErpMemberVoResults.
        /// </summary>
        public long userId { get; set; }
        public string loginKey { get; set; }
    }
}
