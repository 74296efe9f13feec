/*
 * Works out how much of a cash voucher can be applied to the current sale. It fetches the voucher
 * class's category, brand and item restriction lists, filters the sale lines down to eligible
 * items, and sums their amounts. That sum must reach the threshold, and the count of type "0"
 * vouchers of this class must stay under the per-sale limit. Amounts already covered by earlier
 * type "0" vouchers are then subtracted. The applied amount is the smaller of face value and the
 * remaining eligible total, further capped at the amount still owed.
 */
using CybeLix;
using DorraVik;
using BravoVo.App_Code;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BravoVo.RetailPos
{
    public class MoneyGift : GiftBase
    {
        /// <summary>
        /// 现金券窗体
        /// </summary>
        public MoneyGift(PayMentForm payMentForm, DataTable GiftDt)
        {
            this.payMentForm = payMentForm;
            this.GiftDt = GiftDt;
        }

        public override GiftModel searchGift(string GiftNo = "")
        {
            
            base.searchGift();
            List<Item> itemList = new List<Item>();

            GiftTicketClient client = new GiftTicketClient();

            bool ItemClsAndBrand = false;
            
            bool Less = false;

            GiftTicketInfoEntity giftTicket = new GiftTicketInfoEntity();
            // Each list is loaded only when its flag is "1" or "2", and the checks below read a
            // list only under the same flags, so an unloaded list is never touched.
            if (ItemClsLimitFlag=="1"||ItemClsLimitFlag=="2")
            {
                giftTicket.GiftTicketClsItemClsList = client.GetGiftTicketClsItemClsEntity(GiftNo);
            }
          
            if (ItemBrandLimitFlag == "1" || ItemBrandLimitFlag == "2")
            {
                giftTicket.GiftTicketClsBrandList = client.GetGiftTicketClsBrandEntity(GiftNo);
            }
            if (ItemLimitFlag == "1" || ItemLimitFlag == "2")
            {
                giftTicket.GiftTicketClsItemList = client.GetGiftTicketClsItemEntity(GiftNo);
            }
            
            foreach (var retailEntry in  payMentForm.SaveRetail.RetailEntryList)
            {
                ItemClsAndBrand = false;
                 Less = false;
                // Trim is called on every id, so each retail line needs non-null item, barcode,
                // category and brand ids.
                Item item = new Item { Id = retailEntry.ItemId.Trim(), BarCode = retailEntry.BarCode.Trim(), ItemClsId = retailEntry.ItemClsId.Trim(), ItemBrandId = retailEntry.ItemBrandId.Trim() };
                string PromotionSheet = retailEntry.PromotionSheet;
                string PromotionUseTicketFlag = "";
                if (!string.IsNullOrEmpty(PromotionSheet))
                {
                    PromotionUseTicketFlag = new PromotionBLL().GetPromotionUseTicketFlag(PromotionSheet);
                }
                // A line under a promotion whose ticket flag is "0" is never eligible; lines with
                // no promotion sheet keep the empty flag and go on to the checks.
                if (PromotionUseTicketFlag != "0")
                {
                    #region 判断是否可用
                    /*
                     *  礼券类别是否可使用
                        可使用的商品类别- 0，本次交易可使用的商品类别，包含在下面表内
                        可使用的商品- 0，本次交易可使用的商品，可缺省
                        可使用的商品品牌
                        不可使用的商品类别- 0：本次交易不可使用的商品类别，下面表内包括的商品类别
                        不可使用的商品-0，本次交易中不可使用的商品，下面表内包括的商品
                        不可使用的商品品牌-0，本次交易中不可使用的商品品牌
                        0 != 可使用
                        0 == 不可使用
                     */
                    
                    if (ItemClsLimitFlag == "1" && giftTicket.GiftTicketClsItemClsList.Where(w => item.ItemClsId.StartsWith(w.ItemClsId)).Count() > 0)
                    {
                        // Categories match by prefix, so a listed parent category id also covers
                        // every category id that starts with it.
                        ItemClsAndBrand = true;
                        Less = true;
                    }
                    // Checks run in category, brand, item order and each match overwrites the
                    // result, so the last matching rule wins. For example, if the category flag
                    // "1" matches and the brand flag "2" also matches, the line is excluded.
                    if (ItemClsLimitFlag == "2" && giftTicket.GiftTicketClsItemClsList.Where(w => item.ItemClsId.StartsWith(w.ItemClsId)).Count() > 0)
                    {
                        ItemClsAndBrand = false;
                        Less = true;
                    }
                    if (ItemBrandLimitFlag == "1" && giftTicket.GiftTicketClsBrandList.Where(w => w.ItemBrandId == item.ItemBrandId).Count() > 0)
                    {
                        ItemClsAndBrand = true;
                        Less = true;
                    }
                    if (ItemBrandLimitFlag == "2" && giftTicket.GiftTicketClsBrandList.Where(w => w.ItemBrandId == item.ItemBrandId).Count() > 0)
                    {
                        ItemClsAndBrand = false;
                        Less = true;
                    }
                    if (ItemLimitFlag == "1" && giftTicket.GiftTicketClsItemList.Where(w => w.ItemId == item.Id
                        && w.Barcode == item.BarCode).Count() > 0)
                    {
                        // Item rules need both item id and barcode to match.
                        ItemClsAndBrand = true;
                        Less = true;
                    }
                    if (ItemLimitFlag == "2" && giftTicket.GiftTicketClsItemList.Where(w => w.ItemId == item.Id
                        && w.Barcode == item.BarCode).Count() > 0)
                    {
                        ItemClsAndBrand = false;
                        Less = true;
                    }
                    //类别、品牌、商品都不存在限制
                    if (!Less && ItemClsLimitFlag != "1" && ItemBrandLimitFlag != "1" && ItemLimitFlag != "1")
                    {
                        // With no match and no flag set to "1", the line is allowed; for instance,
                        // only brand flag "2" and an unlisted brand lets the line through. If any
                        // flag is "1" and nothing matched, the line stays excluded.
                        ItemClsAndBrand = true;
                    }
                    # endregion
                    if (ItemClsAndBrand)
                    {
                        itemList.Add(item);
                    }
                }
              
            }
            //判断可用数量商品数量是否等于0
            if (itemList.Count == 0)
            {
                throw new ExceptionInfo("没有可使用现金券的商品");
            }
            double TotalAmt = 0;
            // Only lines without a GiftNo count, and a line counts when any eligible item has its
            // id and barcode.
            foreach (var ele in payMentForm.SaveRetail.RetailEntryList.Where(a => string.IsNullOrEmpty(a.GiftNo)).ToList())
            {
                if (itemList.Where(w => w.Id == ele.ItemId && w.BarCode == ele.BarCode).Count() > 0)
                {
                    TotalAmt += ele.SubAmt;
                }
            }
            // Eligible items come from the sale, so equal distinct-id counts mean every item id
            // has an eligible line. Only then are existing payments with PayWay "X" taken off, and
            // the result is rounded to two decimals through the "0.##" format.
            if (payMentForm.SaveRetail.RetailEntryList.GroupBy(a=>a.ItemId).Count() == itemList.GroupBy(a=>a.Id).Count()&&payMentForm.RetailPayList!=null)
            {
                TotalAmt = Quanerel.Core.BaseUtil.VarToFloat((TotalAmt - payMentForm.RetailPayList.Where(a => a.PayWay == "X").Sum(a => a.PayAmt)).ToString("0.##"));

            }
            //判断可用金额大于起点金额
            if (TotalAmt < ShresholdAmt)
            {
                throw new ExceptionInfo("此礼券需买满" + ShresholdAmt.ToString() + "元才可使用一张。");
            }
            //判断最大使用次数
            if (ShresholdAmt >= 0 && MostUseSheets > 0)
            {
                // Example: an eligible total of 250 and a threshold of 100 allow at most 2 sheets,
                // so a stored limit of 3 becomes 2. The field itself is overwritten, so the lower
                // value stays on this object; a threshold of 0 keeps the stored limit.
                if (ShresholdAmt > 0)
                {
                    var ssss = Math.Truncate(TotalAmt / ShresholdAmt);
                    MostUseSheets = ssss < MostUseSheets ? ssss : MostUseSheets;
                }
               
                // Counts type "0" vouchers of this class already in the payment; reaching the
                // limit refuses another.
                if (payMentForm.GiftList.Where(a => a.GiftTicketType == "0" && a.GiftClsId == Id).Count() >= MostUseSheets)
                {
                    throw new ExceptionInfo("此礼券类别最大使用张数为" + MostUseSheets.ToString());
                }
            }
            //礼券、兑换券不能抵扣现金券
            if (payMentForm.GiftList.Where(a => a.GiftTicketType == "0").Count() > 0)
            {
                // Sums the face values of every type "0" voucher in the payment, of any class; if
                // they already cover the eligible total, no room is left.
                if (TotalAmt <= payMentForm.GiftList.Where(a => a.GiftTicketType == "0").Sum(a => a.ParValue))
                {
                    throw new ExceptionInfo("此券不能在本单使用");
                }
            }
            TotalAmt -= payMentForm.GiftList.Where(a => a.GiftTicketType == "0").Sum(a => a.ParValue);
            // Example: face value 50, eligible total 200 and earlier cash vouchers of 180 leave a
            // total of 20, so Money is 20.
            Money = (ParValue > TotalAmt ? TotalAmt : ParValue).ToString();
            // Money is kept as a string, capped at the amount owed, and parsed back to a number
            // for the model's ParValue.
            if (Quanerel.Core.BaseUtil.VarToFloat(payMentForm.TheOweAmt) < Quanerel.Core.BaseUtil.VarToFloat(Money))
            {
                Money = payMentForm.TheOweAmt;
            }
            
          
            return new GiftModel()
            {
                GiftTicketId = GiftTicketId,
                GiftClsId = Id,
                GiftTicketType = GiftTicketType,
                Items = itemList,
                ParValue = Quanerel.Core.BaseUtil.VarToFloat( Money)
            };

        }
    }
}
