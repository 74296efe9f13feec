/*
 * Holds the request and reply shapes for online coupon calls. A check-or-use request and a by-item
 * lookup request each send a customer id, a branch, a spend and a list of TicketItemInfo lines. A
 * reply returns either one TicketInfo inside WXOnLineReturnInfo or a list of WXOnLineTicketByItem
 * entries, each of which wraps a TicketInfo. TicketInfo's type name and TicketItemInfo's offline
 * item number are read-only mirrors of other fields rather than stored values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JalnoVo
{
    //卡券验证及使用
    [Serializable]
    public class WXOnLineTicketCheckOrUse
    {
        public string custID { get; set; }
        public string ticket_no { get; set; }
        public string sign { get; set; }
        public string useBranchNo { get; set; }
        /// <summary>
        /// useCost is an int, so a fractional amount cannot be sent in this field.
        /// </summary>
        public int useCost { get; set; }

        public List<TicketItemInfo> Items { get; set; }
    }

    [Serializable]
    public class TicketItemInfo
    {
        public string itemClsNo { get; set; }
        public string itemNo { get; set; }
        public double itemTotalAmount { get; set; }
        public int IsDiscount { get; set; }
        /// <summary>
        /// Read-only alias of itemNo with no value of its own: it has no setter and always reads
        /// whatever itemNo currently holds.
        /// </summary>
        public string offlineItemNo => itemNo;
    }

    [Serializable]
    public class TicketInfo
    {
        public int FlowTicketId { get; set; }
        public string CustId { get; set; }
        /// <summary>
        /// 卡券编号
        /// </summary>
        public string TicketNo { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string TicketClsNo { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string TicketClsType { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string TicketType { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string TicketClsTypeName
        {
            // Returns TicketType unchanged, so TicketClsTypeName and TicketType always hold the
            // same text; no translation to a display name happens here, unlike in WxVipTicket.
            get { return TicketType; }
        }

        /// <summary>
        /// 卡券名称
        /// </summary>
        public string TicketClsName { get; set; }

        /// <summary>
        /// 卡券面值
        /// </summary>
        public string CardAmt { get; set; }

        /// <summary>
        /// Held as text, unlike the int useCost in the requests, so comparing the two needs a parse
        /// first.
        /// </summary>
        public string Least_cost { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 生效日期
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 失效日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 当前状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 用户唯一标识
        /// </summary>
        public string OpenId { get; set; }

        public string GiftDesc { get; set; }
        /// <summary>
        /// 卡券面值
        /// </summary>
        public double CostAmount { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string GoodsBarCode { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string IntlBarCode { get; set; }
        /// <summary>
        /// 使用条件
        /// </summary>
        public string UseCondition { get; set; }
        /// <summary>
        /// 是否可用于线上
        /// </summary>
        public bool IsOnline { get; set; }
    }

    /// <summary>
    /// Result of a check or use: a success flag, an error code, the matched TicketInfo, the amount
    /// taken off, and ApplyItems as a single string.
    /// </summary>
    [Serializable]
    public class WXOnLineReturnInfo
    {
        /// <summary>
        /// 操作成功标识
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// 卡券信息
        /// </summary>
        public TicketInfo ticketInfo { get; set; }
        /// <summary>
        /// 减免金额
        /// </summary>
        public double CostAmount { get; set; }
        /// <summary>
        /// 使用成功的商品明细
        /// </summary>
        public string ApplyItems { get; set; }
    }


    //根据商品获取券
    [Serializable]
    public class WXOnLineTicketByItemSend
    {
        public string custID { get; set; }
        public string openId { get; set; }
        public string useBranchNo { get; set; }
        public int useCost { get; set; }

        public int fromOnlineOrOffline { get; set; }

        public int IsAllInfo { get; set; }

        public List<TicketItemInfo> Items { get; set; }
    }

    [Serializable]
    public class WXOnLineTicketByItemResult
    {
        /// <summary>
        /// 应用结果集
        /// </summary>
        public List<WXOnLineTicketByItem> data { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        public string errmsg { get; set; }
        /// <summary>
        /// IsOk is a bool here, while WxUnionIDOfflineInfo and WxVipInfoForOfflineInfo hold IsOk as
        /// a string.
        /// </summary>
        public bool IsOk { get; set; }
    }

    /// <summary>
    /// One coupon found for the sent items, with its code, the amount it would take off and its
    /// full TicketInfo under the name Message.
    /// </summary>
    [Serializable]
    public class WXOnLineTicketByItem
    {
        /// <summary>
        /// 卡券编号
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 抵用金额
        /// </summary>
        public double CostAmount { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string ExtInfo { get; set; }


        /// <summary>
        /// 卡券信息
        /// </summary>
        public TicketInfo Message { get; set; }
    }
}
