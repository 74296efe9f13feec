using System.Collections.Generic;

namespace BravoVo.Promotion
{
    /// <summary>
    /// 满减  多少钱  多少件
    /// </summary>
    public class CombinationModel
    {
        public string SheetId;/*活动方案Id*/
        /// <summary>
        /// Quantity the scheme needs before it applies.
        /// </summary>
        public double num;//活动方案需求数量
        /// <summary>
        /// Position at which the discount applies.
        /// </summary>
        public double index;//到第几件优惠
        public bool IsClear;//是否优惠完毕
        public List<ItemModel> Items;//活动方案内容
    }

    public class ItemModel
    {
        public string id;
        public double qty;
        /// <summary>
        /// Remaining quantity; the kept name is used as it stands.
        /// </summary>
        public double yuqty;
        public string barcode;
        public string PromotionAmtFlag;
        public double PromotionPrice;
        /// <summary>
        /// 券面额
        /// </summary>
        public double OfferMoney;
        /// <summary>
        /// 活动规则ID
        /// </summary>
        public string PromotionId;
    }
}
