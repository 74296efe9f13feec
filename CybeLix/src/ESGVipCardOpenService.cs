using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// Card query row. Every field is a display string, including the dates.
    /// </summary>
    public class QueryCardsResponsel
    {
        /// <summary>
        /// 会员编码
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string VipClsName { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string VipStatusName { get; set; }

        /// <summary>
        /// 生效日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 制卡日期
        /// </summary>
        public string MakeDate { get; set; }

        /// <summary>
        /// 写卡结果
        /// </summary>
        public string WriteResult { get; set; }


    }

    /// <summary>
    /// Card range query. It selects cards from BeginCardId through EndCardId for one member type.
    /// </summary>
    public class QueryCardsRequest
    {
        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 开始卡号
        /// </summary>
        public string BeginCardId { get; set; }

        /// <summary>
        /// 截止卡号
        /// </summary>
        public string EndCardId { get; set; }
    }

    /// <summary>
    /// Links a card number to its CardSn. IsMag is a string, not a bool.
    /// </summary>
    public class UpdateCardSnRequest
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 逻辑卡号
        /// </summary>
        public string CardSn { get; set; }

        /// <summary>
        /// 电子标签卡号
        /// </summary>
        public string IsMag { get; set; }
    }


    /// <summary>
    /// Generic query by field name and value. Both are strings.
    /// </summary>
    public class VipClsRequest
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 字段值
        /// </summary>
        public string FieldValue { get; set; }
    }


}
