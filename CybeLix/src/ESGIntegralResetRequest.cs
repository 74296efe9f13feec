using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// ESG增减积分单表体
    /// </summary>
    public class IntegralResetOrderEntryEntity
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime ValidDate { get; set; }

        /// <summary>
        /// 保质期
        /// </summary>
        public int ShelfLife { get; set; }

        /// <summary>
        /// 调整前积分
        /// </summary>
        public double StartIntegral { get; set; }

        /// <summary>
        /// 调整后积分
        /// </summary>
        public double EndIntegral { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double ItemQty { get; set; }

        /// <summary>
        /// 单位换算
        /// </summary>
        public double UnitFactor { get; set; }
    }

    /// <summary>
    /// 积分增减
    /// </summary>
    public class IntegralResetRequest
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 会员id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 会员类型id
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// Lower-case because the JSON field name is taken from the property name. Renaming it
        /// changes what the platform receives.
        /// </summary>
        public string loginKey { get; set; }

        /// <summary>
        /// Points balance the request carries alongside the entry lines. Each entry also records
        /// its own before and after points.
        /// </summary>
        public double CurrentIntegral { get; set; }

        /// <summary>
        /// Entry lines of the adjustment. Each one records StartIntegral and EndIntegral for one
        /// item.
        /// </summary>
        public List<IntegralResetOrderEntryEntity> Details { get; set; }
    }
}
