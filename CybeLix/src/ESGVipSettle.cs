using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// Sets a member's stored balance. It sends both the numeric value and the Ebalance string.
    /// </summary>
    public class UpdateVipBalanceByICRequest
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 储值余额
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// 储值余额（密文）
        /// </summary>
        public string Ebalance { get; set; }
    }


    /// <summary>
    /// One entry line of a member settlement. FlowId refers to the VipSettleEntity header.
    /// </summary>
    public class VipSettleEntryEntity
    {
        /// <summary>
        /// 会员消费表头流水号FK
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 券、卡号、储值卡编码
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 券是否还券己领用1已使用0未使用
        /// </summary>
        public string RPFlag { get; set; }

        /// <summary>
        /// 服务员
        /// </summary>
        public string AssistantID { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public double CreditAmt { get; set; }

        /// <summary>
        /// 已付金额
        /// </summary>
        public double PaidAmt { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public double PayAmt { get; set; }

        /// <summary>
        /// 支付日期
        /// </summary>
        public string PayDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }


    /// <summary>
    /// One payment line of a settlement. FlowId and Sequence tie it to the header, the same way as
    /// the entry lines.
    /// </summary>
    public class VipCreditPayEntity
    {
        /// <summary>
        /// 会员消费表头流水号
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 币别
        /// </summary>
        public string CoinId { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public double ExchangeRate { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public double PayAmt { get; set; }

        /// <summary>
        /// 充值方式
        /// </summary>
        public string SellWay { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// 会员消费
    /// </summary>
    public class VipSettleEntity
    {

        /// <summary>
        /// Header id. Entry and payment lines refer back to it through their FlowId.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Sheet type, held as a string.
        /// </summary>
        public string SheetType { get; set; }

        /// <summary>
        /// Member being settled.
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// Settlement total as a double. Keep it consistent with the line amounts.
        /// </summary>
        public double SettleAmt { get; set; }

        /// <summary>
        /// Operator who made the settlement.
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// Operation date, carried as a string rather than a DateTime.
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// Branch where the operation was made.
        /// </summary>
        public string OperBranchId { get; set; }

        /// <summary>
        /// Approving operator.
        /// </summary>
        public string ApproveOper { get; set; }

        /// <summary>
        /// Approval date as a string.
        /// </summary>
        public string ApproveDate { get; set; }

        /// <summary>
        /// Payment way code of the header. The payDetails list carries the payment way per line.
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// Store of the settlement.
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// Duty time as a string. VipRechargeEntity carries it as a DateTime.
        /// </summary>
        public string DutyTime { get; set; }

        /// <summary>
        /// Till number.
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 会员消费表体
        /// </summary>
        public List<VipSettleEntryEntity> Details { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public List<VipCreditPayEntity> payDetails { get; set; }

    }
}
