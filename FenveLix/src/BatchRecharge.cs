using System.Collections.Generic;

namespace FenveLix
{
    /// <summary>
    /// Batch top-up of cards, either by explicit cardNos or by filter in requestParams with
    /// selectAll.
    /// </summary>
    public class Request_BatchRechargeV2_ReqData
    {

        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardCategoryId { get; set; }

        /// <summary>
        /// 充值的金额
        /// </summary>
        public int? money { get; set; }

        /// <summary>
        /// 卡号List
        /// </summary>
        public List<string> cardNos { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// 是否充值
        /// </summary>
        public bool recharge { get; set; }
        /// <summary>
        /// 第三方订单Id
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 第三方coo流水
        /// </summary>
        public string thirOrderId { get; set; }
        /// <summary>
        /// 是否全选
        /// </summary>
        public int? selectAll { get; set; }
        /// <summary>
        /// 额外参数
        /// </summary>
        public Request_BatchRecharge_Param_ReqData requestParams { get; set; }

        /// <summary>
        /// cardNos starts empty and recharge false; requestParams stays null unless set.
        /// </summary>
        public Request_BatchRechargeV2_ReqData()
        {
            cardNos = new List<string>();
            recharge = false;

        }

    }
    /// <summary>
    /// Batch top-up variant that also carries payMethod and rechargeType.
    /// </summary>
    public class Request_BatchRecharge_ReqData
    {

        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardCategoryId { get; set; }

        /// <summary>
        /// 充值的金额
        /// </summary>
        public int? money { get; set; }

        /// <summary>
        /// 卡号List
        /// </summary>
        public List<string> cardNos { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// 是否充值
        /// </summary>
        public bool recharge { get; set; }
        /// <summary>
        /// 是否全选
        /// </summary>
        public int? selectAll { get; set; }
        /// <summary>
        /// 会员权益方式
        /// </summary>
        public int? payMethod { get; set; }
        /// <summary>
        /// 权益充值类型
        /// </summary>
        public int? rechargeType { get; set; }
        /// <summary>
        /// 第三方coo流水
        /// </summary>
        public string thirOrderId { get; set; }
        /// <summary>
        /// 第三方订单Id
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 额外参数
        /// </summary>
        public Request_BatchRecharge_Param_ReqData requestParams { get; set; }

        public Request_BatchRecharge_ReqData()
        {
            cardNos = new List<string>();
            recharge = false;

        }

    }

    /// <summary>
    /// Filter for selecting cards by range, prefix, suffix or status when not listing card numbers.
    /// </summary>
    public class Request_BatchRecharge_Param_ReqData
    {
        /// <summary>
        /// 是否正序{"1":"倒序", "0":"正序"}
        /// </summary>
        public bool asc { get; set; }
        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardCategoryId { get; set; }
        /// <summary>
        /// 实体卡发行状态
        /// </summary>
        public int? cardChangeTag { get; set; }
        /// <summary>
        /// 卡类型Id
        /// </summary>
        public int? cardTypeId { get; set; }
        /// <summary>
        /// 结束卡号
        /// </summary>
        public string endCardNo { get; set; }
        /// <summary>
        /// 微生活卡号
        /// </summary>
        public string entityNo { get; set; }
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string entityNoExt { get; set; }
        /// <summary>
        /// 卡前缀
        /// </summary>
        public string prefix { get; set; }
        /// <summary>
        /// 开始卡号
        /// </summary>
        public string startCardNo { get; set; }
        /// <summary>
        /// 状态{"1":"启用", "0":"禁用", "-1":"作废"}
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// 门店Id(发卡门店Id)
        /// </summary>
        public string storeId { get; set; }
        /// <summary>
        /// 卡后缀
        /// </summary>
        public string suffix { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string tel { get; set; }

        /// <summary>
        /// cardCategoryId is assigned twice; status 0 defaults to disabled per the listed codes.
        /// </summary>
        public Request_BatchRecharge_Param_ReqData()
        {
            cardCategoryId = 0;
            asc = false;
            cardCategoryId = 0;
            cardChangeTag = 0;
            cardTypeId = 0;
            endCardNo = string.Empty;
            entityNo = string.Empty;
            entityNoExt = string.Empty;
            prefix = string.Empty;
            startCardNo = string.Empty;
            status = 0;
            suffix = string.Empty;
            tel = string.Empty;

        }


    }
}
