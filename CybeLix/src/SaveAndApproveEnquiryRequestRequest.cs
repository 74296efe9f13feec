using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核订货请求实体类
    /// </summary>
    public class SaveAndApproveEnquiryRequestRequest
    {
        /// <summary>
        /// 订货实体
        /// </summary>
        public EnquiryRequest EnquiryRequest { get; set; }

        /// <summary>
        /// 订货明细
        /// </summary>
        public List<SheetDetail> ItemAndItemQty { get; set; }

        /// <summary>
        /// 零售实收款信息
        /// </summary>
        public List<RetailPayEntity> ListPay { get; set; }

        /// <summary>
        /// 支付宝信息
        /// </summary>
        public ZFBRetailEntryEntity EvtatixInfo { get; set; }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
