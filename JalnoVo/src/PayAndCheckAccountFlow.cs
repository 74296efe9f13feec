using System;

namespace JalnoVo
{
   /// <summary>
   /// Summary of hand-ins per payment way and currency for one cashier, branch and duty time.
   /// </summary>
   public class PayAndCheckAccountFlow
    {
       /// <summary>
       /// 爬取数据序列
       /// </summary>
       public Double FlowId { get; set; }
       /// <summary>
       /// 机构
       /// </summary>
       public String BranchId { get; set; }
       /// <summary>
       /// 收银员
       /// </summary>
       public String OperId { get; set; }
       /// <summary>
       /// 操作时间
       /// </summary>
       public String Datetime { get; set; }
       /// <summary>
       /// 付款方式
       /// </summary>
       public string PayWay { get; set; }
       /// <summary>
       /// 币种
       /// </summary>
       public string CoinId { get; set; }
       /// <summary>
       /// 交款金额
       /// </summary>
       public Double HandInAmt { get; set; }
       /// <summary>
       /// 付款笔数
       /// </summary>
       public int CardNumber { get; set; }
       /// <summary>
       /// 值班时间
       /// </summary>
       public string DutyTime { get; set; }
    }
}
