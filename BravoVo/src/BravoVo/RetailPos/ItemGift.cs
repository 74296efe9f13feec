/*
 * Turns a looked-up voucher into a GiftModel for item-voucher payment. After the base lookup it
 * refuses any voucher whose first GiftDt row has type "0", using the cash-voucher message.
 * Otherwise it copies the inherited voucher fields into the model without checking sale lines or
 * amounts.
 */
using CybeLix;
using BravoVo.App_Code;
using JalnoVo;
using System.Collections.Generic;
using System.Data;

namespace BravoVo.RetailPos
{
    public class ItemGift : GiftBase
    {
        /// <summary>
        /// 商品券窗体
        /// </summary>
        public ItemGift(PayMentForm payMentForm, DataTable GiftDt)
        {
            this.payMentForm = payMentForm;
            this.GiftDt = GiftDt;
        }

        public override GiftModel searchGift(string GiftNo="")
        {
            base.searchGift();
            List<string> ItemIds = new List<string>();
            // GiftDt must hold at least one row, because the type check reads Rows[0].
            if (Quanerel.Core.BaseUtil.VarToStr(GiftDt.Rows[0]["GiftTicketType"]) == "0")
            {
                throw new ExceptionInfo("此礼券为现金券");
            }
           
            return new GiftModel()
            {
                GiftTicketId = GiftTicketId,
                GiftClsId = Id,
                GiftTicketType = GiftTicketType,
                ParValue = ParValue,
                PresentItem = PresentItem,
                PresentBarcode = PresentBarcode

            };
        }
    }
}
