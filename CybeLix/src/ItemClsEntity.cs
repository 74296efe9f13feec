using System;

namespace CybeLix
{
    /// <summary>
    /// 参见 ITEM_CLS（商品类别）。
    /// </summary>
    public class ItemClsEntity
    {
        #region

        /// <summary>
        /// 商品类别编码
        /// </summary>
        public string ItemClsId { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父类编码
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 级次
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 末级分类
        /// </summary>
        public string BottomClsFlag { get; set; }

        /// <summary>
        /// 收银机提成比例
        /// </summary>
        public double CommissionRate { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// POS是否显示
        /// </summary>
        public string PosSale { get; set; }

        /// <summary>
        /// 是否参与积分
        /// </summary>
        public string IntegralFlag { get; set; }

        #endregion
    }
}
