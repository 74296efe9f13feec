using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 礼券model
    /// </summary>
   public class GiftModel
    {
        /// <summary>
        /// Gift voucher identifier.
        /// </summary>
        public string GiftTicketId;
        /// <summary>
        /// 礼券分类id
        /// </summary>
        public string GiftClsId;
       /// <summary>
       ///礼券类型 0 票券 1 兑换券
       /// </summary>
        public string GiftTicketType;
       /// <summary>
       /// 商品ID
       /// </summary>
        public string PresentItem;
       /// <summary>
       /// 商品条码
       /// </summary>
        public string PresentBarcode;
       /// <summary>
       /// 数量
       /// </summary>
        public double ItemNum;
       /// <summary>
       /// 金额
       /// </summary>
        public double ParValue;

        /// <summary>
        /// Items the voucher applies to or can be exchanged for.
        /// </summary>
        public List<Item> Items;

    }
}
