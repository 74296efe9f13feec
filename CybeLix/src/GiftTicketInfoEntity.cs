using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 参见GIFT_TICKET（卡券持有）。
    /// </summary>
    public class GiftTicketInfoEntity
    {
        #region 变量

        /// <summary>
        /// 券类型
        /// </summary>
        public string GiftTicketType { get; set; }

        /// <summary>
        /// 券类型名称
        /// </summary>
        public string GiftTicketTypeName { get; set; }

        /// <summary>
        /// 持有券商品编码，在持有券上保存赠品商品的编码
        /// </summary>
        public string GiftTicketItem { get; set; }

        /// <summary>
        /// 赠送商品
        /// </summary>
        public string PresentItem { get; set; }

        /// <summary>
        /// 赠送商品条码
        /// </summary>
        public string PresentBarcode { get; set; }

        /// <summary>
        /// 面值
        /// </summary>
        public double ParValue { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        public string GiftEndDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 使用条件
        /// </summary>
        public string UseCondition { get; set; }

        /// <summary>
        /// 卡券类型
        /// </summary>
        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// 卡券类型名称
        /// </summary>
        public string GiftTicketClsName { get; set; }

        /// <summary>
        /// 持有赠送券的Id编码
        /// </summary>
        public string GiftTicketId { get; set; }

        /// <summary>
        /// 满足金额
        /// </summary>
        public double ShresholdAmt { get; set; }

        /// <summary>
        /// 最大使用张数
        /// </summary>
        public double MostUseSheets { get; set; }

        /// <summary>
        /// 商品限制标识：1是 0否
        /// </summary>
        public string ItemLimitFlag { get; set; }

        /// <summary>
        /// 品牌限制标识： 1是 0否
        /// </summary>
        public string ItemBrandLimitFlag { get; set; }

        /// <summary>
        /// 品类限制标识： 1是 0否
        /// </summary>
        public string ItemClsLimitFlag { get; set; }

        /// <summary>
        /// 参见 GIFT_TICKET_ITEM（卡券适用品牌）。
        /// </summary>
        public List<GiftTicketClsItemEntity> GiftTicketClsItemList { get; set; }

        /// <summary>
        /// 参见 GIFT_TICKET_ITEMBRAND（卡券适用品牌）。
        /// </summary>
        public List<GiftTicketClsBrandEntity> GiftTicketClsBrandList { get; set; }

        /// <summary>
        /// 参见 GIFT_TICKET_ITEMCLS（卡券适用品类）。
        /// </summary>
        public List<GiftTicketClsItemClsEntity> GiftTicketClsItemClsList { get; set; }

        #endregion
    }
}
