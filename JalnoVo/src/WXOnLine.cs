/*
 * Holds reply shapes for online stored-value, gift and member-ticket calls. Most of them share a
 * data/extInfo/code/msg/errmsg/IsOk envelope that differs only in the types of data and IsOk.
 * Deposit replies carry a list of WXOnLineDepositDetail, whose GiftNo JSON text is parsed on each
 * read of GiftNoList into WxOnlineGiftInfo items. WxVipTicket turns its raw type and amount into
 * display text through two computed properties.
 */
using System;
using System.Collections.Generic;

namespace JalnoVo
{
    //线上储值
    [Serializable]
    public class WXOnLineDeposit
    {
        /// <summary>
        /// 返回的data
        /// </summary>
        public List<WXOnLineDepositDetail> data { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string extInfo { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsOk { get; set; }
    }

    /// <summary>
    /// One recharge option row, with amounts as doubles, CustID as an int, and creation and update
    /// stamps kept as strings; its gifts arrive as JSON text in GiftNo.
    /// </summary>
    [Serializable]
    public class WXOnLineDepositDetail
    {
        public string ID { get; set; }
        public int CustID { get; set; }
        public string CardType { get; set; }
        public string CardTypeName { get; set; }
        public string Name { get; set; }
        public double RechargeAmount { get; set; }
        public string GiftType { get; set; }
        public double GiftAmount { get; set; }
        public string GiftName { get; set; }
        public string CreateBy { get; set; }
        public string CreateDT { get; set; }
        public string UpdateBy { get; set; }
        public string UpdateDT { get; set; }

        /// <summary>
        /// 线下门店
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 赠送的卡券(JSON)
        /// </summary>
        public string GiftNo { get; set; }
        /// <summary>
        /// 赠送的卡券
        /// </summary>
        public List<WxOnlineGiftInfo> GiftNoList
        {
            // Not cached: every read parses GiftNo again and returns a new list, so edits to the
            // returned list are lost and repeated reads repeat the parse.
            get
            {
                // A null or empty GiftNo yields null rather than an empty list, so callers must
                // check for null.
                if (string.IsNullOrEmpty(GiftNo))
                {
                    return null;
                }
                try
                {
                    // Expects a JSON array of objects carrying TicketClsNo, TicketClsName and Qty;
                    // for example, [{"TicketClsNo":"T1","TicketClsName":"X","Qty":2}] gives one
                    // item with Qty 2.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<WxOnlineGiftInfo>>(this.GiftNo);
                }
                catch
                {
                    // Any parse failure, such as malformed text or an object instead of an array,
                    // is swallowed and returned as null, so a bad value looks the same as having
                    // no gifts.
                    return null;
                }
            }
        }
    }

    [Serializable]
    public class WxOnlineGiftInfo
    {
        /// <summary>
        /// 线上券种号
        /// </summary>
        public string TicketClsNo { get; set; }
        /// <summary>
        /// 线上券种名
        /// </summary>
        public string TicketClsName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double Qty { get; set; }
    }

    /// <summary>
    /// Same envelope as WXOnLineDeposit, but data is a single string.
    /// </summary>
    [Serializable]
    public class WxOnlineDepositOrCostGiftReturnInfo
    {
        /// <summary>
        /// 返回的data
        /// </summary>
        public string data { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string extInfo { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsOk { get; set; }
    }

    /// <summary>
    /// 微信获取卡券流水返回模型
    /// </summary>
    [Serializable]
    public class WxVipTicketsReturnInfo
    {
        /// <summary>
        /// 卡券列表
        /// </summary>
        public List<WxVipTicket> data { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }
    }

    /// <summary>
    /// 微信获取识别码返回模型
    /// </summary>
    [Serializable]
    public class WxUnionIDOfflineInfo
    {
        /// <summary>
        /// 识别码id
        /// </summary>
        public string data { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string extInfo { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public string IsOk { get; set; }
    }

    /// <summary>
    /// Envelope whose data is a bool while IsOk is text, so a caller tests success with a string
    /// comparison here but reads a bool in WXOnLineDeposit.
    /// </summary>
    [Serializable]
    public class WxVipInfoForOfflineInfo
    {
        /// <summary>
        /// 返回的data
        /// </summary>
        public bool data { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string extInfo { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public string IsOk { get; set; }
    }

    /// <summary>
    /// Member ticket row whose TicketClsTypeName and CardAmtText are worked out from TicketClsType
    /// and CardAmt on each read.
    /// </summary>
    [Serializable]
    public class WxVipTicket
    {
        /// <summary>
        /// 卡券编码
        /// </summary>
        public string TicketNo { get; set; }

        /// <summary>
        /// 卡券类型
        /// </summary>
        public string TicketClsType { get; set; }

        /// <summary>
        /// 卡券类型名称
        /// </summary>
        public string TicketClsTypeName
        {
            get
            {
                // A null or empty type gives an empty string. DISCOUNT and CASH match in any
                // letter case under the current culture and get their own names, and every other
                // non-empty type falls through to the gift ticket name.
                if (!string.IsNullOrEmpty(TicketClsType))
                {
                    if (TicketClsType.Equals("DISCOUNT", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return "折扣券";
                    }
                    if (TicketClsType.Equals("CASH", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return "现金券";
                    }
                    return "礼品券";
                }
                return "";
            }
        } 

        /// <summary>
        /// 卡券有效期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 卡券面值
        /// </summary>
        public decimal CardAmt { get; set; }

        /// <summary>
        /// 卡券金额或折扣
        /// </summary>
        public string CardAmtText
        {
            get
            {
                if (!string.IsNullOrEmpty(TicketClsType))
                {
                    // Unlike the name property, these comparisons are ordinal and case-sensitive,
                    // so a lower-case discount type gets the gift name above but an empty amount
                    // text here.
                    if (TicketClsType.Equals("DISCOUNT"))
                    {
                        // Shows (100 - CardAmt) / 10 with one decimal and the discount suffix; for
                        // example, CardAmt 20 gives 8.0 and CardAmt 15 gives 8.5.
                        return Convert.ToDecimal((100 - this.CardAmt) / 10).ToString("0.0") + "折";
                    }
                    if (TicketClsType.Equals("CASH"))
                    {
                        return CardAmt.ToString("0.00");
                    }
                    return "";
                }
                return "";
            }
        }
    }
}
