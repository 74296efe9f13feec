using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM_PIC（商品图片）。
    /// </summary>
    public class ItemPicEntity
    {
        #region

        /// <summary>
        /// 排序ID
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品图片
        /// </summary>
        public byte[] ItemPicture { get; set; }

        /// <summary>
        /// 备注说明
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 变更标记
        /// </summary>
        public string Func { get; set; }

        #endregion
    }
}
