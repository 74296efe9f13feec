/*
 * Request body that puts payment-reconciliation flow rows together with their branch; nothing here
 * checks the rows or fills them in.
 */
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 插入零售支付对账实体类
    /// </summary>
    public class InsertPayAndCheckAccountFlowByPosRequest
    {
        /// <summary>
        /// 零售支付对账实体
        /// </summary>
        public List<PayAndCheckAccountFlowEntity> List { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }
        public string OperId { get; set; }
        /// <summary>
        /// Date is stored as a plain string, not a DateTime, so no date format is enforced.
        /// </summary>
        public string Date { get; set; }

    }
}
