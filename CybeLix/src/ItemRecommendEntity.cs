using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员卡计算商品售价请求参数
    /// </summary>
    public class ItemRecommendEntity
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string VipName { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string ItemId { get; set; }
        
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// 商品类型
        /// </summary>
        public int ItemType { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 推荐价
        /// </summary>
        public double PromotionPrice { get; set; }
        
        /// <summary>
        /// 打折方式
        /// </summary>
        public string PromotionFun { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string PromotionStartDate { get; set; }

        /// <summary>
        ///  结束日期
        /// </summary>
        public string PromotionEndDate { get; set; }


    }
}
