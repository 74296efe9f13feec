using System;

namespace CybeLix
{
    /// <summary>
    /// 商品条码
    /// </summary>
    public class ItemBarcodeEntity
    {
        /// <summary>
        /// 排序ID
        /// </summary>
        public string FlowId { get; set; }


        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }


        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }


        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

    }
}
