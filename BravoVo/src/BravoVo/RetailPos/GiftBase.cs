/*
 * Validates a gift ticket already loaded into GiftDt. searchGift copies the first row's columns
 * into fields, then rejects the ticket by status, validity window or store. The loaded limits stay
 * in fields for derived classes and callers. GiftDt must be filled before searchGift runs. The
 * method always returns null, so its effect lies in the fields it sets and the exceptions it
 * throws.
 */
using BravoVo.App_Code;
using Quanerel.Core;
using JalnoVo;
using System;
using System.Linq;
using PelroTor;

namespace BravoVo.RetailPos
{
    public class GiftBase
    {
        protected PayMentForm payMentForm;
        public string Money;
        protected string Id;
        public string GiftTicketId;
        protected double ParValue;
        DateTime GiftBeginDate;//有效期起始日期
        DateTime GiftEndDate;//有效期结束日期
        string BranchFlag;//不指定为0 ，特指门店为1
        string BranchIds;//特指的门店，使用分号分隔
        public string GiftTicketType;//销售抵扣类型（1.抵价券 2.赠品券），可销售，赠品券赠送商品
        public string PresentItem;
        public string PresentBarcode; 
        protected double ShresholdAmt;//满额使用（门槛金额）
        public double MostUseSheets;//每张零售单限用（销售数量限制）

        protected string ItemLimitFlag;//是否指定商品不为0，指定商品为1（统一商品限制）
        protected string ItemIds;//不指定商品或者抵价券可用
        protected string ItemBrandLimitFlag;//是否指定品牌不为0，指定商品为1（品牌限制）
        protected string ItemBrandIds;//不指定商品或者抵价券可用
        protected string ItemClsLimitFlag;//是否指定分类不为0，指定商品为1（分类限制）
        protected string ItemClsIds;//不指定分类或者抵价券可用

        protected System.Data.DataTable GiftDt;

        /// <summary>
        /// A write-only guard: assigning "0", "2" or "9" throws ExceptionInfo with the matching
        /// message. Any other value, including empty, passes and is not stored.
        /// </summary>
        string Status
        {
            set
            {
                if (value == "0")
                {
                    throw new ExceptionInfo("输入的礼券号未发放。");
                }
                else if (value == "2")
                {
                    throw new ExceptionInfo("输入的礼券号已回收。");
                }
                else if (value == "9")
                {
                    throw new ExceptionInfo("输入的礼券号已作废。");
                }
            }
        }

        /// <summary>
        /// GiftNo is not used here. Only row 0 is read. Status is assigned before the dates are
        /// read, so a bad status is reported ahead of an expired ticket.
        /// </summary>
        public virtual JalnoVo.GiftModel searchGift(string GiftNo = "")
        {
            if (GiftDt == null || GiftDt.Rows.Count == 0)
            {
                throw new ExceptionInfo("未找到礼券");
            }
            Id = BaseUtil.VarToStr(GiftDt.Rows[0]["Id"]);
            GiftTicketId = BaseUtil.VarToStr(GiftDt.Rows[0]["GiftTicketId"]);
            this.Status = BaseUtil.VarToStr(GiftDt.Rows[0]["Status"]);
            GiftBeginDate = BaseUtil.VarToDate(GiftDt.Rows[0]["GiftBeginDate"]);
            GiftEndDate = BaseUtil.VarToDate(GiftDt.Rows[0]["GiftEndDate"]);
            BranchFlag = BaseUtil.VarToStr(GiftDt.Rows[0]["BranchFlag"]);
            BranchIds = BaseUtil.VarToStr(GiftDt.Rows[0]["BranchIds"]);
            GiftTicketType = BaseUtil.VarToStr(GiftDt.Rows[0]["GiftTicketType"]);
            PresentItem = BaseUtil.VarToStr(GiftDt.Rows[0]["PresentItem"]);
            PresentBarcode = BaseUtil.VarToStr(GiftDt.Rows[0]["PresentBarcode"]);
            ShresholdAmt = BaseUtil.VarToFloat(GiftDt.Rows[0]["ShresholdAmt"]);
            MostUseSheets = BaseUtil.VarToFloat(GiftDt.Rows[0]["MostUseSheets"]);
            // A zero limit is treated as unlimited and stored as 999999, so such a ticket is not
            // capped at zero uses.
            if (MostUseSheets == 0)
            {
                MostUseSheets = 999999;
            }
            ItemLimitFlag = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemLimitFlag"]);
            ItemIds = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemIds"]);
            ItemBrandLimitFlag = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemBrandLimitFlag"]);
            ItemBrandIds = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemBrandIds"]);
            ItemClsLimitFlag = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemClsLimitFlag"]);
            ItemClsIds = BaseUtil.VarToStr(GiftDt.Rows[0]["ItemClsIds"]);
            ParValue = BaseUtil.VarToFloat(GiftDt.Rows[0]["ParValue"]);

            // Both bounds are checked against midnight today. An end date of today passes and one
            // of yesterday fails. A begin date later than today's midnight fails.
            if (DateTime.Compare(GiftBeginDate, DateTime.Now.Date) > 0 || DateTime.Compare(GiftEndDate, DateTime.Now.Date) < 0)
            {
                throw new ExceptionInfo("输入的礼券不在有效期。");
            }
            // BranchIds is split on semicolons and matched exactly, so "01;02" admits "02" but not
            // "2". Any BranchFlag other than "1" allows every branch.
            if (BranchFlag == "1" && !BranchIds.Split(';').Contains(User.posBranchId))
            {
                throw new ExceptionInfo("不能在此门店使用。");
            }

            return null;
        }
    }
}
