/*
 * Builds the list of a member's gift tickets that can be offered at payment for the current sale.
 * GetGiftTicketList fetches the member's tickets for the POS branch and turns the sale's retail
 * entries into Item keys. It then runs CheckTicket once per ticket class; CheckTicket decides
 * whether the class is usable and rewrites the ticket's ParValue (and, for type "0", its
 * MostUseSheets) to what it may cover now. GiftToTicket maps each accepted ticket to a TicketInfo
 * row, and tickets of a rejected class are left out.
 */
namespace BravoVo {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quanerel.Core;
    using CybeLix;
    using JalnoVo;
    using BravoVo.App_Code;
using PelroTor;

    /// <summary>
    /// 卡券公用类
    /// </summary>
    public class GiftTicketCommon {
        /// <summary>
        /// 优惠礼券
        /// </summary>
        /// <returns></returns>
        public static List<TicketInfo> GetGiftTicketList(string vipId, PayMentForm payMentForm, bool selectDetail = false) {
            List<TicketInfo> ticketList = new List<TicketInfo>();
            GiftTicketClient client = new GiftTicketClient();
            // The third argument is passed as true; a null or empty result yields an empty list.
            List<GiftTicketInfoEntity> ticketEntityList = client.GetGiftTicket(vipId, User.posBranchId, true);
            if (ticketEntityList != null && ticketEntityList.Any()) {
                string message;
                List<GiftTicketInfoEntity> canUserTicket = new List<GiftTicketInfoEntity>();
                List<GiftTicketInfoEntity> notCanUserTicket = new List<GiftTicketInfoEntity>();
                List<Item> retailItemList = new List<Item>();
                // Ids, barcodes, class and brand ids are trimmed here so they compare equal with
                // the ticket's limit lists; only these key fields are copied.
                foreach(var r in payMentForm.SaveRetail.RetailEntryList) {
                    Item item = new Item {
                        Id = r.ItemId.Trim(),
                        BarCode = r.BarCode.Trim(),
                        ItemClsId = r.ItemClsId.Trim(),
                        ItemBrandId = r.ItemBrandId.Trim()
                    };
                    retailItemList.Add(item);
                }
                foreach(var ticket in ticketEntityList) {
                    string giftTicketClsId = ticket.GiftTicketClsId;
                    // Tickets sharing a class are judged once: after any ticket of a class fails,
                    // every later ticket of that class is skipped without a check.
                    if(notCanUserTicket.Any(o => o.GiftTicketClsId.Equals(giftTicketClsId))) {
                        continue;
                    }
                    GiftTicketInfoEntity ticketExist = canUserTicket.Find(o => o.GiftTicketClsId.Equals(giftTicketClsId));
                    if(ticketExist == null) {
                        if(!CheckTicket(ticket, retailItemList, payMentForm, out message)) {
                            notCanUserTicket.Add(ticket);
                            continue;
                        }
                        canUserTicket.Add(ticket);
                    } else {
                        // For a class that already passed, the later ticket copies the ParValue
                        // that CheckTicket capped for the first ticket, so all tickets of one
                        // class show the same usable amount.
                        ticket.ParValue = ticketExist.ParValue;
                    }
                    GiftToTicket(ticketList, ticket);
                }
            }
            return ticketList;
        }

        /// <summary>
        /// Returns whether the ticket can be used on this sale and, as a side effect, rewrites
        /// ticket.ParValue to the amount (type "0") or goods value (type "1") it would cover; any
        /// other type passes unchanged. On failure, message holds the reason text.
        /// </summary>
        private static bool CheckTicket(GiftTicketInfoEntity ticket, List<Item> retailItemList, PayMentForm payMentForm, out string message) {
            message = "";
            var retailEntity = payMentForm.SaveRetail;
            var usableItemList = new List<Item>();
            // For type "0", each item is tested against the class, brand and item limit lists,
            // where flag "1" makes a list an include list and "2" an exclude list; class ids match
            // by prefix.
            if(ticket.GiftTicketType == "0") {
                bool bo = false;
                bool bo1 = false;
                foreach(var item in retailItemList) {
                    // bo marks the item usable and bo1 marks that it matched any list; checks run
                    // class, brand, item, so a later match overrides an earlier one, e.g. a class
                    // include hit followed by an item exclude hit leaves the item unusable.
                    bo = false;
                    bo1 = false;
                    if(ticket.ItemClsLimitFlag == "1") {
                        if(ticket.GiftTicketClsItemClsList.Any(w => item.ItemClsId.StartsWith(w.ItemClsId))) {
                            bo = true;
                            bo1 = true;
                        }
                    }
                    if(ticket.ItemClsLimitFlag == "2") {
                        if(ticket.GiftTicketClsItemClsList.Any(w => item.ItemClsId.StartsWith(w.ItemClsId))) {
                            bo = false;
                            bo1 = true;
                        }
                    }
                    if(ticket.ItemBrandLimitFlag == "1") {
                        if(ticket.GiftTicketClsBrandList.Any(w => w.ItemBrandId == item.ItemBrandId)) {
                            bo = true;
                            bo1 = true;
                        }
                    }
                    if(ticket.ItemBrandLimitFlag == "2") {
                        if(ticket.GiftTicketClsBrandList.Any(w => w.ItemBrandId == item.ItemBrandId)) {
                            bo = false;
                            bo1 = true;
                        }
                    }
                    if(ticket.ItemLimitFlag == "1") {
                        if(ticket.GiftTicketClsItemList.Any(w => w.ItemId == item.Id && w.Barcode == item.BarCode)) {
                            bo = true;
                            bo1 = true;
                        }
                    }
                    if(ticket.ItemLimitFlag == "2") {
                        if(ticket.GiftTicketClsItemList.Any(w => w.ItemId == item.Id && w.Barcode == item.BarCode)) {
                            bo = false;
                            bo1 = true;
                        }
                    }
                    // An item that matched no list is usable only when no flag is "1"; with only
                    // exclude lists or no limits at all, unlisted items are usable.
                    if(!bo1 && ticket.ItemClsLimitFlag != "1" && ticket.ItemBrandLimitFlag != "1" && ticket.ItemLimitFlag != "1") {
                        bo = true;
                    }
                    if(bo) {
                        usableItemList.Add(item);
                    }
                }

                if(usableItemList.Count == 0) {
                    message = "没有可使用现金券的商品。";
                    return false;
                }

                var amt = 0d;
                //商品总额
                foreach(var ele in retailEntity.RetailEntryList.Where(a => string.IsNullOrEmpty(a.GiftNo)).ToList()) {
                    if(usableItemList.Any(w => w.Id == ele.ItemId && w.BarCode == ele.BarCode)) {
                        amt += ele.SubAmt;
                    }
                }
                // When the count of distinct ItemIds equals the usable item count, payments with
                // PayWay "X" are taken off the base and the result is rounded to two decimals
                // through a string.
                if(retailEntity.RetailEntryList.GroupBy(a => a.ItemId).Count() == usableItemList.Count && payMentForm.RetailPayList != null) {
                    amt = Quanerel.Core.BaseUtil.VarToFloat((amt - payMentForm.RetailPayList.Where(a => a.PayWay == "X").Sum(a => a.PayAmt)).ToString("0.##"));
                }

                if(amt < ticket.ShresholdAmt) {
                    message = "此礼券需买满" + ticket.ShresholdAmt + "元才可使用一张。";
                    return false;
                }
                // With a positive threshold the sheet limit is lowered to how many thresholds the
                // amount covers: amt 250, threshold 100, limit 5 gives 2 sheets. This value is
                // written back to the ticket entity.
                if (ticket.ShresholdAmt >= 0 && ticket.MostUseSheets > 0) {
                    if(ticket.ShresholdAmt > 0d) {
                        var maxSheets = Math.Truncate(amt / ticket.ShresholdAmt);
                        ticket.MostUseSheets = maxSheets < ticket.MostUseSheets ? maxSheets : ticket.MostUseSheets;
                    }
                    // Fails when the sale already holds that many type "0" tickets of this class.
                    if(payMentForm.GiftList.Count(a => a.GiftTicketType == "0" && a.GiftClsId == ticket.GiftTicketClsId) >= ticket.MostUseSheets) {
                        message = "此礼券类别最大使用张数为" + ticket.MostUseSheets + "张。";
                        return false;
                    }
                }
                // Type "0" tickets already applied consume the base first; the new ticket needs
                // something left over.
                if(payMentForm.GiftList.Any(a => a.GiftTicketType == "0")) {
                    if(amt <= payMentForm.GiftList.Where(a => a.GiftTicketType == "0").Sum(a => a.ParValue)) {
                        message = "此券不能在本单使用。";
                        return false;
                    }
                    amt -= payMentForm.GiftList.Where(a => a.GiftTicketType == "0").Sum(a => a.ParValue);
                }
                // ParValue becomes the lesser of face value and remaining base, then is also
                // capped by a positive owed amount: face 50, base 30, owed 20 gives 20.
                var tmpx = ticket.ParValue > amt ? amt : ticket.ParValue;
                double oweAmt = BaseUtil.VarToFloat(payMentForm.TheOweAmt);
                if(oweAmt > 0d && oweAmt < tmpx) {
                    tmpx = oweAmt;
                }
                ticket.ParValue = tmpx;
            }

            // For type "1", ParValue is read as a quantity of the present item, and the result is
            // the price of that many units on the sale.
            if(ticket.GiftTicketType == "1") {
                if (BufferList.Retail_Must_Balance_Full_Payment) {
                    message = "开启\"会员卡付款(全额支付)才享受会员折扣/会员价\"，请使用商品券兑换功能。";
                    return false;
                }
 
                var bo = false;
                string Id = ticket.GiftTicketClsId;
                var cnt = payMentForm.GiftList.Count(a => a.GiftTicketType == "1" && a.GiftClsId == Id);
                if(retailEntity.RetailEntryList.Any(w => w.PromotionFlag == "1")) {
                    message = "此单存在促销，商品券请在商品券兑换窗口兑换。";
                    return false;
                }

                string item_id = "";
                string item_barcode = "";
                double parValue = 0;
                double presentQty = 0;
                double qtx = 0;

                item_id = ticket.PresentItem;
                item_barcode = ticket.PresentBarcode;
                parValue = ticket.ParValue;

                // presentQty is the quantity of this item already redeemed by tickets of the same
                // class in GiftList.
                if(cnt > 0) {
                    presentQty = payMentForm.GiftList.Where(a => a.GiftTicketType == "1" && a.GiftClsId == Id && a.PresentItem == item_id && a.PresentBarcode == item_barcode).Sum(s => s.ItemNum);
                }

                // Matching lines are sorted by ascending ActualPrice so the cheapest units are
                // redeemed first.
                var re = payMentForm.SaveRetail.RetailEntryList.Where(w => w.ItemId == item_id && w.BarCode == item_barcode).OrderBy(o => o.ActualPrice).ToList();
                double cl = 0d;
                double cls = 0d;
                double pr = 0;
                foreach(var x in re) {
                    if(x.ItemId == item_id && x.BarCode == item_barcode) {
                        bo = true;
                        double tt = x.ActualQty;
                        cl = cl + tt;
                        // The cumulative quantity skips units already redeemed, then takes up to
                        // parValue units. Example: parValue 2, presentQty 1, lines priced 5 (qty
                        // 1) and 8 (qty 3): the first line reaches cl 1 and adds nothing; the
                        // second reaches cl 4, cls 3 ≥ 2, so pr = 16.
                        if(cl > presentQty) {
                            cls = cl - presentQty;
                            if(cls >= parValue) {
                                pr = pr + (x.ActualPrice * parValue);
                                qtx = qtx + parValue;
                                break;
                            } else {
                                pr = pr + (x.ActualPrice * cls);
                                // Raising presentQty to cl makes the next line contribute only its
                                // own quantity, and parValue shrinks by what was taken.
                                presentQty = presentQty + cls;
                                parValue = parValue - cls;
                                qtx = qtx + cls;
                            }
                        }
                    }
                }
                if(!bo) {
                    message = "没有可使用商品礼券的商品。";
                    return false;
                }
                // pr stays 0 when every matching unit was already redeemed.
                if(pr <= 0) {
                    message = "此礼券类别兑换商品数量超过购买数量。";
                    return false;
                }
                var tmpj = pr;
                double oweAmt = BaseUtil.VarToFloat(payMentForm.TheOweAmt);
                // The goods value is capped by the owed amount when that is positive.
                if(oweAmt > 0d && oweAmt < BaseUtil.VarToFloat(pr)) {
                    tmpj = oweAmt;
                }
                ticket.ParValue = tmpj;
            }
            return true;
        }

        /// <summary>
        /// 将券对象转换为没有计入电子整单中的券对象
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ticket"></param>
        private static void GiftToTicket(List<TicketInfo> list, GiftTicketInfoEntity ticket) {
            if(list == null)
                list = new List<TicketInfo>();
            // Only type "0" tickets carry a CostAmount; rows built here have FlowTicketId 0 and
            // IsOnline false.
            list.Add(new TicketInfo {
                FlowTicketId = 0,
                TicketClsName = ticket.GiftTicketClsName,
                TicketType = ticket.GiftTicketTypeName,
                CostAmount = ticket.GiftTicketType == "0" ? ticket.ParValue : 0d,
                TicketNo = ticket.GiftTicketId,
                EndDate = ticket.GiftEndDate,
                UseCondition = ticket.UseCondition,
                IsOnline = false
            });
        }
    }
}
