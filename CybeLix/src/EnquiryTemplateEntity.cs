using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 订货模板实体
    /// </summary>
    public class EnquiryTemplateEntity
    {
        /// <summary>
        /// 模板编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 配送基准机构
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 订货模板明细
        /// </summary>
        public List<EnquiryTemplateEntryEntity> Details { get; set; }
    }
}
