/*
 * Prices an item-exchange voucher against the current sale. After the base lookup and the
 * cash-voucher type check, it reads the voucher's present item, barcode and allowed quantity
 * through GiftTicketClient. It then walks that item's sale lines from the cheapest up, skipping
 * units already redeemed by earlier vouchers of this class in payMentForm.GiftList. The value of
 * the remaining units, up to the allowance, becomes ParValue, and the amount applied is capped at
 * what is still owed. A sale with any promoted line is refused.
 */
using CybeLix;
using BravoVo.App_Code;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BravoVo.RetailPos
{
    public class ItemGiftPay : GiftBase
    {
        /// <summary>
        /// 商品兑换券窗体
        /// </summary>
        public ItemGiftPay(PayMentForm payMentForm, DataTable GiftDt)
        {
            this.payMentForm = payMentForm;
            this.GiftDt = GiftDt;
        }

        public override GiftModel searchGift(string GiftNo = "")
        {
            base.searchGift();
            List<string> ItemIds = new List<string>();
            //判断是否现金券
            if (Quanerel.Core.BaseUtil.VarToStr(GiftDt.Rows[0]["GiftTicketType"]) == "0")
            {
                throw new ExceptionInfo("此礼券为现金券");
            }
            GiftTicketClient client = new GiftTicketClient();
            DataTable giftTicket = client.GetGiftCertificateEntity(GiftNo);
            bool IsPrand = false;

            // Counts type "1" vouchers of this class already in the payment; the redeemed quantity
            // below is summed only when this count is above zero.
            int GiftNum = payMentForm.GiftList.Where(a => a.GiftTicketType == "1" && a.GiftClsId == Id).Count();
            if (payMentForm.SaveRetail.RetailEntryList.Where(w=>w.PromotionFlag=="1").Count()>0)
	        {
                throw new ExceptionInfo("此单存在促销，商品券请在商品券兑换窗口兑换");
	        }
            var giftListNew = payMentForm.GiftList.Where(w => w.GiftClsId == Id).ToList();
            string item_id ="";
            string item_barcode = "";
            double dblPrsentInfoParxalue = 0;
            double GiftTotalNum = 0;
            double useNum=0;
            // If the lookup returns no row, item id, barcode and allowance keep their empty or
            // zero values, so the loop sets nothing and the "no item" exception fires.
            if (giftTicket!=null&& giftTicket.Rows.Count>0)
            {
                      item_id = giftTicket.Rows[0]["PresentItem"].ToString();
                 item_barcode = giftTicket.Rows[0]["PresentBarcode"].ToString();
                 // This ParValue is used as a unit count, not money: it is how many units the
                 // voucher may redeem.
                 dblPrsentInfoParxalue =Convert.ToDouble(giftTicket.Rows[0]["ParValue"]);
	            
            }
           
         
            if (GiftNum > 0)
            {
                // Units of this present item already redeemed by vouchers of the same class; they
                // are treated as using up the cheapest units first.
                GiftTotalNum = payMentForm.GiftList.Where(a => a.GiftTicketType == "1" && a.GiftClsId == Id&&a.PresentItem==item_id&&a.PresentBarcode==item_barcode).Sum(s => s.ItemNum);
            }
            // Ascending price order means the voucher is always valued on the cheapest remaining
            // units.
            var SaleList = payMentForm.SaveRetail.RetailEntryList.Where(w => w.ItemId == item_id && w.BarCode == item_barcode).OrderBy(o => o.ActualPrice);
            double SaleTotalNum = 0;
            double BalanceQuantity=0;
            // Reset because ParValue now accumulates money from the prices of the chosen units.
            ParValue = 0;
            foreach (var ele in SaleList)
            {
                if (giftTicket != null && giftTicket.Rows.Count > 0 && ele.ItemId == item_id && ele.BarCode == item_barcode)
                {
                    IsPrand = true;
                    double val = ele.ActualQty;
                    SaleTotalNum = SaleTotalNum + val;
                    // Example: allowance 3, nothing redeemed, lines of 1 unit at 5 then 4 units at
                    // 8. First line: balance 1 < 3, so value 5, redeemed 1, allowance 2. Second
                    // line: cumulative 5, balance 4 >= 2, so value 5+8*2 = 21, useNum 3, and the
                    // loop stops.
                    if (SaleTotalNum > GiftTotalNum)
                    {
                        BalanceQuantity = SaleTotalNum - GiftTotalNum;
                        
                        if (BalanceQuantity >= dblPrsentInfoParxalue)
                        {
                            ParValue =ParValue+ ele.ActualPrice * dblPrsentInfoParxalue;
                            useNum = useNum + dblPrsentInfoParxalue;
                            break;
                        }
                        else
                        {
                            
                        ParValue = ParValue + ele.ActualPrice * BalanceQuantity;
                        // Marking these units as redeemed keeps the next line's balance from
                        // counting them again.
                        GiftTotalNum = GiftTotalNum + BalanceQuantity;
                        dblPrsentInfoParxalue = dblPrsentInfoParxalue - BalanceQuantity;
                        useNum = useNum + BalanceQuantity;
                        }
                    }
                }
            }
            if (!IsPrand)
            {
                throw new ExceptionInfo("没有可使用商品礼券的商品");
            }
            // A value of zero means every bought unit is already covered by earlier vouchers of
            // this class.
            if (ParValue <= 0)
            {
                throw new ExceptionInfo("此礼券类别兑换商品数量超过购买数量");
            }
           
            Money = ParValue.ToString();
            // Caps only the applied amount at the outstanding balance; the returned ParValue keeps
            // the full computed value.
            if (Quanerel.Core.BaseUtil.VarToFloat(payMentForm.TheOweAmt) < Quanerel.Core.BaseUtil.VarToFloat(ParValue))
            {
                Money = payMentForm.TheOweAmt;
            }
            // ItemNum records the units consumed; GiftTotalNum above sums this field over the
            // vouchers already in GiftList.
            return new GiftModel()
            {
                GiftTicketId = GiftTicketId,
                GiftClsId = Id,
                GiftTicketType = GiftTicketType,
                ParValue = ParValue,
                PresentItem = PresentItem,
                PresentBarcode = PresentBarcode,
                ItemNum= useNum
            };

        }
    }
}
