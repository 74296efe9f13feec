using System;
using System.Collections.Generic;


namespace CybeLix
{
    /// <summary>
    /// 零售服务消费券兑换实体
    /// </summary>
    public class ConvenienceServicesEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 类型
        /// 1000零售 5000零售退货//1001热销零售 5001热销零售退货 1002竞价零售 5002竞价零售退货
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 机构ID
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 便民服务ID
        /// </summary>
        public string ServiceId { get; set; }

        /// <summary>
        /// 实际单价
        /// </summary>
        public double ActualPrice { get; set; }

        /// <summary>
        /// 实际数量
        /// </summary>
        public double ActualQty { get; set; }

        /// <summary>
        /// 零售单金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 输入日期
        /// </summary>
        public System.DateTime OperDate { get; set; }

        /// <summary>
        /// 输入机构
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 营业方式
        /// </summary>
        public string SellWay { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 更新标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 零售同步数据毫秒串
        /// 取零售零售数据时间的毫秒串（取当前系统时间的毫秒串）后三位
        /// </summary>
        public string DutyTime { get; set; }

        /// <summary>
        /// 零售设备号
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 便民服务支付详细表
        /// </summary>
        public List<ConvenienceServicesEntryEntity> Details { get; set; }
    }
}
