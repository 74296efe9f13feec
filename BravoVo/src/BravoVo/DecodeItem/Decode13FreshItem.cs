/*
 * Turns a 13-character scale barcode into a priced fresh item. The constructor takes the item id
 * from characters 2–6 and reads the decoding mode and money decimals. GetItemInfo then loads the
 * item from the local store, applies a lower time-slot promotion price when allowed, and reads
 * characters 7–11 either as a sale amount (mode "0") or as a weight or piece count (mode "1").
 * GetItemInfo depends on the fields the constructor fills, so construction must come first.
 */
using Quanerel.Core;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.Linq;
using PelroTor;

namespace BravoVo.DecodeItem
{
    public class Decode13FreshItem : DecodeItems
    {
        /// <summary>
        /// Decoding mode. "0" reads the five digits after the id as an amount and "1" reads them as
        /// a quantity; any other value leaves quantity and amount as loaded.
        /// </summary>
        private string Fresh_13ScalesCode_Flag;
        /// <summary>
        /// Number of decimals in a barcode amount; the constructor replaces this default of 2 with
        /// the Fresh_Money_Decimal setting.
        /// </summary>
        private int Fresh_Money_Decimal = 2;
        /// <summary>
        /// isWeightCode forces mode "1" whatever the Fresh_13ScalesCode_Flag setting says.
        /// </summary>
        public Decode13FreshItem(string inputStr, bool isWeightCode = false)
        {
            this.inputStr = inputStr;
            ItemId = inputStr.Substring(2, 5);
            if (!isWeightCode)
            {
                Fresh_13ScalesCode_Flag = BufferList.GetSysSettingById("Fresh_13ScalesCode_Flag").Value;
            }
            else
            {
                Fresh_13ScalesCode_Flag = "1";
            }
            Fresh_Money_Decimal = Convert.ToInt32(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value);
        }
        public override Item GetItemInfo(bool isIdselect, bool IsShowGrade = true, bool isSearch = false, string itemId = "", string Func = "",bool IsMcodeFresh = false)
        {
            Share.DebugLog("13位付款码开始获取商品信息", true);
            Item item = null;      
            ItemBLL iBLL = new ItemBLL();
            // With IsShowGrade false, only items with an empty ParentId survive, and the first
            // match is used.
            List<Item> list = iBLL.SelectItem(User.posBranchId, "", ItemId, true, "").Where(a => IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId))).ToList();
            Share.DebugLog("13位付款码查找商品完成(本地库)", true);
            if (list == null || list.Count() == 0)
            {
                return item;
            }
            item = list.First();
            if (item.ValuationFlag == "0")
            {
                throw new ExceptionInfo("普通商品不能通过生鲜码销售。");
            }
            item.ItemSellprice = item.RetailPrice;
            Share.DebugLog("13位付款码判断生鲜时段促销(本地库)", true);

            // A promotion price is fetched only when IsExistItemPSDate returns false and
            // Fresh_SendScales_SpecialPrice is "1". It replaces the retail price only if it is
            // positive and lower.
            if (!(new PromotionBLL().IsExistItemPSDate(User.posBranchId, item.Id)) && BufferList.GetSysSettingById("Fresh_SendScales_SpecialPrice").Value == "1")
            {
                Share.DebugLog("13位付款码获取生鲜时段促销数据(本地库)", true);
                double dps = new PromotionBLL().GetItemPS(User.posBranchId, item.Id, item.RetailPrice);
                if (dps > 0 && dps < item.ItemSellprice) item.ItemSellprice = dps;
            }
            string weightStr = this.inputStr.Substring(7, 5);
            if (Fresh_13ScalesCode_Flag == "0")
            {
                // Example with Fresh_Money_Decimal 2: "01250" becomes "012.50", an amount of 12.5,
                // so at a price of 5 the quantity is 2.5.
                item.ItemAmt = Convert.ToDouble(weightStr.Insert(5 - this.Fresh_Money_Decimal, "."));
                item.ItemQty = item.ItemAmt / item.ItemSellprice;
            }
            else if (Fresh_13ScalesCode_Flag == "1")
            {
                if (item.ValuationFlag == "2")
                {
                    // Piece-counted items take the first Fresh_GetWeightIndex digits as a whole
                    // count; with 2, "03xxx" gives 3. A count of zero is rejected.
                    int countDigits = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_GetWeightIndex").Value);
                    weightStr = this.inputStr.Substring(7, countDigits);
                    item.ItemQty = BaseUtil.VarToInt(weightStr);
                    if (item.ItemQty == 0.0)
                    {
                        throw new ExceptionInfo("计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确");
                    }
                }
                else
                {
                    SysSetting model = BufferList.GetSysSettingById("Fresh_Weight_Int");
                    int value = 2;
                    if (!string.IsNullOrEmpty(model.Value))
                    {
                        value = BaseUtil.VarToInt(model.Value);
                    }

                    // Fresh_Weight_Int is the number of integer digits (2 when empty), so "01250"
                    // is divided by 10^3 and gives 1.25, rounded to three decimals.
                    item.ItemQty = Math.Round(Convert.ToDouble(weightStr) / Math.Pow(10, 5 - value), 3);
                }
                // Example: 1.25 × 7.99 = 9.9875, which rounds to 9.99 with two money decimals.
                item.ItemAmt = Math.Round(item.ItemQty * item.ItemSellprice, this.Fresh_Money_Decimal);
            }
            item.IsFresh = true;
            Share.DebugLog("13位付款码开始获取商品信息完成", true);
            return item;
        }
    }
}
