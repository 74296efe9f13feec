using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriroVex.Entity
{
    // 下发/上传的实体（各自的同步代理读写这些字段；字段名即本地表的列名）

    /// <summary>
    /// 套餐商品明细
    /// </summary>
    [DataContract]
    public class ComboItemEntity
    {
        [DataMember] public string ParentItemId { get; set; }
        [DataMember] public string ComboItemId { get; set; }
        [DataMember] public string ReplaceItemId { get; set; }
        [DataMember] public decimal P_ActualPrice { get; set; }
        [DataMember] public decimal P_ActualQty { get; set; }
        [DataMember] public int P_Sequence { get; set; }
        [DataMember] public decimal P_SubAmt { get; set; }
        [DataMember] public decimal R_ActualPrice { get; set; }
        [DataMember] public int R_Sequence { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 组合/拆分商品（主表）
    /// </summary>
    [DataContract]
    public class ItemCombineEntity
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string ParentItemId { get; set; }
        [DataMember] public string CombineSplitFlag { get; set; }
        [DataMember] public string Memo { get; set; }
        [DataMember] public DateTime? OperDate { get; set; }
        [DataMember] public DateTime? ModifyDate { get; set; }
        [DataMember] public string Func { get; set; }
        [DataMember] public List<ItemCombineEntryEntity> Details { get; set; }
    }

    /// <summary>
    /// 组合/拆分商品（从表）
    /// </summary>
    [DataContract]
    public class ItemCombineEntryEntity
    {
        [DataMember] public string FlowId { get; set; }
        [DataMember] public string CombineId { get; set; }
        [DataMember] public string ItemId { get; set; }
        [DataMember] public decimal ItemQty { get; set; }
        [DataMember] public string Memo { get; set; }
    }

    /// <summary>
    /// 商品供应商
    /// </summary>
    [DataContract]
    public class ItemSupEntity
    {
        [DataMember] public string FlowId { get; set; }
        [DataMember] public string ItemId { get; set; }
        [DataMember] public string SupplierId { get; set; }
        [DataMember] public string MasterFlag { get; set; }
        [DataMember] public decimal PurchasePrice { get; set; }
        [DataMember] public decimal LastPurchasePrice { get; set; }
        [DataMember] public DateTime? LastPurchaseDate { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 商品皮重
    /// </summary>
    [DataContract]
    public class ItemTareEntity
    {
        [DataMember] public string FlowId { get; set; }
        [DataMember] public string ItemId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public decimal Weight { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 非营业收支流水（只上传，上传的字段由 NonBusinessFlow 表的行给出）
    /// </summary>
    [DataContract]
    public class NonBusinessFlowEntity
    {
        [DataMember] public string FlowId { get; set; }
        [DataMember] public string BusinessItemId { get; set; }
        [DataMember] public double Amount { get; set; }
        [DataMember] public int IOFlag { get; set; }
        [DataMember] public string PayWay { get; set; }
        [DataMember] public string CoinId { get; set; }
        [DataMember] public string Memo { get; set; }
        [DataMember] public string OperId { get; set; }
        [DataMember] public string OperDate { get; set; }
        [DataMember] public string BranchId { get; set; }
        [DataMember] public string DutyTime { get; set; }
    }

    /// <summary>
    /// 批发客户（ElleRio.BaseInfo.CustomerEntity 是另一种客户：软件注册客户）
    /// </summary>
    [DataContract]
    public class CustomerEntity
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string MnemonicCode { get; set; }
        [DataMember] public string CustomerRegionId { get; set; }
        [DataMember] public string CustomerTradeId { get; set; }
        [DataMember] public string GradeId { get; set; }
        [DataMember] public string BranchId { get; set; }
        [DataMember] public string Linkman { get; set; }
        [DataMember] public string Tel { get; set; }
        [DataMember] public string Tel1 { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public string Fax { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Zip { get; set; }
        [DataMember] public string Addr { get; set; }
        [DataMember] public string Addr1 { get; set; }
        [DataMember] public string Bank { get; set; }
        [DataMember] public string AccountNo { get; set; }
        [DataMember] public string TaxNo { get; set; }
        [DataMember] public string BusinessLicenseNo { get; set; }
        [DataMember] public string CashBank { get; set; }
        [DataMember] public string CashBankAcctNo { get; set; }
        [DataMember] public string CashBankHolder { get; set; }
        [DataMember] public decimal CreditLine { get; set; }
        [DataMember] public string SalesMan { get; set; }
        [DataMember] public string SettleFlag { get; set; }
        [DataMember] public int SettleDays { get; set; }
        [DataMember] public int SettlePeriod { get; set; }
        [DataMember] public string LeagueFlag { get; set; }
        [DataMember] public string AcceptMessageFlag { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public decimal Num1 { get; set; }
        [DataMember] public decimal Num2 { get; set; }
        [DataMember] public decimal Num3 { get; set; }
        [DataMember] public string Other1 { get; set; }
        [DataMember] public string Other2 { get; set; }
        [DataMember] public string Other3 { get; set; }
        [DataMember] public string Memo { get; set; }
        [DataMember] public string OperId { get; set; }
        [DataMember] public DateTime? OperDate { get; set; }
        [DataMember] public string ModifyOper { get; set; }
        [DataMember] public DateTime? ModifyDate { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 无介质卡会员的门店范围
    /// </summary>
    [DataContract]
    public class NoneMatterCardBranchVipEntity
    {
        [DataMember] public string FlowId { get; set; }
        [DataMember] public string BranchId { get; set; }
        [DataMember] public string VipClsId { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 会员等级可用的商品类别
    /// </summary>
    [DataContract]
    public class VipClsItemClsGrantEntity
    {
        [DataMember] public string VipClsId { get; set; }
        [DataMember] public string ItemClsId { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 会员分组关系
    /// </summary>
    [DataContract]
    public class VipGroupRelationEntity
    {
        [DataMember] public string VipGroupId { get; set; }
        [DataMember] public string VipId { get; set; }
        [DataMember] public string Func { get; set; }
    }

    /// <summary>
    /// 供应商
    /// </summary>
    [DataContract]
    public class SupplierEntity
    {
        [DataMember] public string SupplierId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string MnemonicCode { get; set; }
        [DataMember] public string SupplierRegionId { get; set; }
        [DataMember] public string BranchId { get; set; }
        [DataMember] public string SettleBranchId { get; set; }
        [DataMember] public string Linkman { get; set; }
        [DataMember] public string Tel { get; set; }
        [DataMember] public string Tel1 { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public string Fax { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Zip { get; set; }
        [DataMember] public string Addr { get; set; }
        [DataMember] public string Addr1 { get; set; }
        [DataMember] public string Bank { get; set; }
        [DataMember] public string AccountNo { get; set; }
        [DataMember] public string TaxNo { get; set; }
        [DataMember] public string BusinessLicenseNo { get; set; }
        [DataMember] public string CashBank { get; set; }
        [DataMember] public string CashBankAcctNo { get; set; }
        [DataMember] public string CashBankHolder { get; set; }
        [DataMember] public decimal CreditLine { get; set; }
        [DataMember] public int DeliverDays { get; set; }
        [DataMember] public string DistributionFlag { get; set; }
        [DataMember] public decimal PoolRate { get; set; }
        [DataMember] public int PurchasePeriod { get; set; }
        [DataMember] public string SalesMan { get; set; }
        [DataMember] public string SellWay { get; set; }
        [DataMember] public string SettleFlag { get; set; }
        [DataMember] public int SettleDay { get; set; }
        [DataMember] public int SettleDays { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public decimal Num1 { get; set; }
        [DataMember] public decimal Num2 { get; set; }
        [DataMember] public decimal Num3 { get; set; }
        [DataMember] public string Other1 { get; set; }
        [DataMember] public string Other2 { get; set; }
        [DataMember] public string Other3 { get; set; }
        [DataMember] public string OperId { get; set; }
        [DataMember] public DateTime? OperDate { get; set; }
        [DataMember] public string ModifyOper { get; set; }
        [DataMember] public DateTime? ModifyDate { get; set; }
        [DataMember] public string Func { get; set; }
    }
}
