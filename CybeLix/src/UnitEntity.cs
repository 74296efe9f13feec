using System;

namespace CybeLix
{
    /// <summary>
    /// 参见UNIT（商品单位）。
    /// </summary>
    public class UnitEntity
    {
        #region 变量

        /// <summary>
        /// 单位编码
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string Name { get; set; }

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
