using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 零售单实体类
    /// </summary>
    public class RetailEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 单据类型 2000零售 //2001热销零售 2002竞价零售
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 机构ID
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// GE营业方式 现销 赊销 代销 联销
        /// </summary>
        public string SellWay { get; set; }

        /// <summary>
        /// 原单号
        /// </summary>
        public string VoucherId { get; set; }
        /// <summary>
        /// 零售单金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 零售单使用积分数量
        /// </summary>
        public double SheetIntegralAmt { get; set; }

        /// <summary>
        /// 积分流水金额抵扣
        /// </summary>
        public double? IntegralFlow { get; set; }

        /// <summary>
        /// 零售单赠送积分数量
        /// </summary>
        public double EarnedReward { get; set; }

        /// <summary>
        /// CRM零售单编号
        /// </summary>
        public string CrmReceiptNo { get; set; }
        /// <summary>
        /// 允许退换货标志——常规销售单、惠迷卡充值单、热销直接零售和竞价零售商品合并小票标志
        /// [N]正常销售[Y]惠迷卡充值[C]热销[E]竞价
        /// </summary>
        public string TicketChangedFlag { get; set; }
        /// <summary>
        /// GE交班次序
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 零售营业日期
        /// </summary>
        public string BusinessDate { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 经手人

        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 输入日期
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 输入机构
        /// </summary>
        public string OperBranchId { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 更新标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 零售单的唯一性串
        /// =经手人代码+’_’+设备编号+’_’+,年月日+’_’+流水号
        /// </summary>
        public string UniquenessStr { get; set; }
        /// <summary>
        /// 零售毫秒数
        /// </summary>
        public string DutyTime { get; set; }
        /// <summary>
        /// O2O零售单号
        /// </summary>
        public string O2oOrderno { get; set; }

        /// <summary>
        /// 零售设备号
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 单据来源
        /// O2O零售单的来源：W:外卖  0:门店  1:供应商 YS:云收银
        /// </summary>
        public string SheetSource { get; set; }

        /// <summary>
        /// 零售详细表
        /// </summary>
        public List<RetailEntryEntity> Details { get; set; }

        /// <summary>
        /// 零售支付表
        /// </summary>
        public List<RetailPayEntity> RetailPayDetails { get; set; }

        /// <summary>
        /// 零售会员资金变动表
        /// </summary>
        public List<VipCashFlowEntity> VipCashFlowDetails { get; set; }

        /// <summary>
        /// 订单单据信息
        /// </summary>
        public RetailIndentEntity RetailIndent { get; set; }
        /// <summary>
        /// 送货单明细
        /// </summary>
        public List<DeliveryNoteEntity> DeliveryNoteList { get; set; }
        /// <summary>
        /// 送货退货单明细
        /// </summary>
        public List<DeliveryReturnStockEntity> DeliveryRSList { get; set; }

        /// <summary>
        /// 零售单客户信息表
        /// </summary>
        public RetailCustomerEntity RetailCustomer { get; set; }

        /// <summary>
        /// 兄弟钱包支付信息
        /// </summary>
        public List<ZFBRetailEntryEntity> evtatixDetails { get; set; }
        /// <summary>
        /// 兄弟钱包优惠券
        /// </summary>
        public List<EvtatixPayTickeEntity> EvtatixPayTgqList { get; set; }

        /// <summary>
        /// 发送微信模板消息
        /// </summary>
        public string SendWxMsg { get; set; }
        /// <summary>
        /// 口碑支付信息
        /// </summary>
        public List<ShoubeiPayEntity> ShoubeiPayList { get; set; }

        /// <summary>
        /// 银联支付信息
        /// </summary>
        public List<UnionPayEntity> UnionPayList { get; set; }
        /// <summary>
        /// 银联零售信息
        /// </summary>
        public List<UnionPayRetailEntryEntity> UnionPayRetailList { get; set; }

        /// <summary>
        /// 微鲜优惠券信息
        /// </summary>
        public List<FreshDiscountCodeEntryEntity> FreshDiscountCodeList { get; set; }
        /// <summary>
        /// 常规券
        /// </summary>
        public List<CommonDiscountCodeEntryEntity> CommonDiscountCodeList { get; set; }
        /// <summary>
        /// 云收银送货方式
        /// </summary>
        public string YSshippingType { get; set; }
        /// <summary>
        /// 云收银小包随订单配送密文
        /// </summary>
        public string EvtatixOrderCipher { get; set; }
        /// <summary>
        /// 支付宝随行付单号
        /// </summary>
        public string YSUserID { get; set; }
        /// <summary>
        /// 微信用户OpenId(小钱包退款时使用)
        /// </summary>
        public string WXOpenId { get; set; }
        /// <summary>
        /// 验证数据是否已经保存在数据库标志
        /// </summary>
        public string InDbDataFlag { get; set; }
        
      
    }
}
