using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM_BOX（装箱类型设置）。
    /// </summary>
    public class ItemBoxEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 箱型名称
        /// </summary>
        public string BoxName { get; set; }

        /// <summary>
        /// 箱型容积（长*宽*高）
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 箱重（KG）
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public string Factory { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// 适用门店范围
        /// </summary>
        public string BranchScope { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 追踪信息
        /// </summary>
        public string TracingFlowId { get; set; }

        #endregion

    }
}
