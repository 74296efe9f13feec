using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM_BRAND（商品品牌）。
    /// </summary>
    public class ItemBrandEntity
    {
        #region 变量

        /// <summary>
        /// 品牌编码
        /// </summary>
        public string ItemBrandId { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 是否参与积分
        /// </summary>
        public string IntegralFlag { get; set; }
        #endregion
    }
}
