using System.Collections.Generic;


namespace CybeLix
{
    /// <summary>
    /// 新增并且审核配送退货请求实体类
    /// </summary>
    public class SaveAndApproveDeliveryReturningRequest
    {
        /// <summary>
        /// 配送退货实体
        /// </summary>
        public DeliveryReturning DeliveryReturning { get; set; }

        /// <summary>
        /// 配送退货明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
