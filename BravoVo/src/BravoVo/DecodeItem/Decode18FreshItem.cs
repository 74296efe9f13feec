/*
 * Decodes an 18-character scale barcode. Characters 2–6 give the item id, and two five-digit
 * fields at 7–11 and 12–16 carry a quantity plus either an amount or a unit price. The constructor
 * reads the field layout mode and the code-price switch from settings. GetItemInfo loads the item
 * and applies an eligible lower promotion price. Modes "0" and "2" then read quantity and amount,
 * and modes "1" and "3" read quantity and unit price, with the two fields swapped in "2" and "3".
 * GetItemQtyByWeightStr turns weight digits into a decimal quantity for every mode.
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
    class Decode18FreshItem : DecodeItems
    {
        /// <summary>
        /// Field layout mode. It decides which five-digit field holds the quantity and whether the
        /// other holds an amount or a unit price; values other than "0" to "3" leave quantity and
        /// amount as loaded.
        /// </summary>
        private string Fresh_18ScalesCode_Flag;
        /// <summary>
        /// When "1", the selling price comes from the barcode, either read directly or derived as
        /// amount ÷ quantity, instead of the stored price.
        /// </summary>
        private string ScaleCode_18_CodePrice_Flag;
        private int Fresh_Money_Decimal = 2;

        public Decode18FreshItem(string inputStr)
        {
            this.inputStr = inputStr;
            this.ItemId = this.inputStr.Substring(2, 5);
            this.Fresh_Money_Decimal = Convert.ToInt32(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value);
            this.Fresh_18ScalesCode_Flag = BufferList.GetSysSettingById("Fresh_18ScalesCode_Flag").Value;
            this.ScaleCode_18_CodePrice_Flag = BufferList.GetSysSettingById("ScaleCode_18_CodePrice_Flag").Value;
        }

        public override Item GetItemInfo(bool isIdselect, bool IsShowGrade = true, bool isSearch = false, string itemId = "", string Func = "", bool IsMcodeFresh = false)
        {
            Share.DebugLog("18位付款码开始获取商品信息", true);
            Item item = null;
            ItemBLL iBLL = new ItemBLL();
            List<Item> list = (from a in iBLL.SelectItem(User.posBranchId, "", ItemId, true, "")
                               where (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                               select a).ToList<Item>();
            Share.DebugLog("18位付款码查找商品完成(本地库)", true);
            if (list == null || list.Count() == 0)
            {
                return item;
            }
            item = list.First();
            // These are simply the first and second five-digit fields; what each one means depends
            // on the mode.
            string weightRight = this.inputStr.Substring(7, 5);
            string amtLeft = this.inputStr.Substring(12, 5);
            if (item.ValuationFlag == "0")
            {
                throw new ExceptionInfo("普通商品不能通过生鲜码销售。");
            }
            item.ItemSellprice = item.RetailPrice;
            // OriginalPrice keeps the stored retail price, because ItemSellprice and possibly
            // RetailPrice are overwritten below.
            item.OriginalPrice = item.RetailPrice;
            Share.DebugLog("18位付款码判断生鲜时段促销(本地库)", true);
            if (!new PromotionBLL().IsExistItemPSDate(User.posBranchId, item.Id) && BufferList.GetSysSettingById("Fresh_SendScales_SpecialPrice").Value == "1")
            {
                Share.DebugLog("18位付款码获取生鲜时段促销数据(本地库)", true);
                double dps = new PromotionBLL().GetItemPS(User.posBranchId, item.Id, item.RetailPrice);
                if (dps > 0 && dps < item.ItemSellprice)
                {
                    item.ItemSellprice = dps;
                }
            }
            string value;
            switch (value = Fresh_18ScalesCode_Flag)
            {
                case "0":
                    if (item.ValuationFlag == "2")
                    {
                        int weightIndex = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_GetWeightIndex").Value);
                        // Piece-counted items take the first Fresh_GetWeightIndex digits as a
                        // whole count; with 3, "00400" gives "004", which is 4. A zero count is
                        // rejected.
                        item.ItemQty = BaseUtil.VarToInt(weightRight.Substring(0, weightIndex));
                        if (item.ItemQty == 0.0)
                        {
                            throw new ExceptionInfo("计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确");
                        }
                    }
                    else
                    {
                        item.ItemQty = GetItemQtyByWeightStr(weightRight);
                    }
                    // Example with Fresh_Money_Decimal 2: "01575" becomes "015.75", which is
                    // 15.75. With a quantity of 1.5 and the code-price switch on, the selling
                    // price becomes 10.5.
                    item.ItemAmt = Math.Round(Convert.ToDouble(amtLeft.Insert(5 - this.Fresh_Money_Decimal, ".")), 2);
                    if (this.ScaleCode_18_CodePrice_Flag == "1")
                    {
                        item.ItemSellprice = item.ItemAmt / item.ItemQty;
                        break;
                    }
                    break;
                case "1":
                    if (item.ValuationFlag == "2")
                    {
                        int weightIndex = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_GetWeightIndex").Value);
                        item.ItemQty = BaseUtil.VarToInt(weightRight.Substring(0, weightIndex));
                        if (item.ItemQty == 0.0)
                        {
                            throw new ExceptionInfo("计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确");
                        }
                    }
                    else
                    {
                        item.ItemQty = GetItemQtyByWeightStr(weightRight);
                    }

                    if (this.ScaleCode_18_CodePrice_Flag == "1")
                    {
                        // This price field is always read as hundredths, whatever
                        // Fresh_Money_Decimal is. "01290" gives 12.90, and with a quantity of 0.5
                        // the amount is 6.45.
                        item.ItemSellprice = Math.Round(Convert.ToDouble(amtLeft) / 100.0, 2);
                    }
                    // Amount is rounded to two decimals, like the amount rounding
                    // in case "0".
                    item.ItemAmt = Math.Round(item.ItemQty * item.ItemSellprice, 2);
                    break;
                case "2":
                    if (item.ValuationFlag == "2")
                    {
                        int weightIndex = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_GetWeightIndex").Value);
                        // Mode "2" is mode "0" with the fields swapped: the quantity comes from
                        // the second field and the amount from the first.
                        item.ItemQty = BaseUtil.VarToInt(amtLeft.Substring(0, weightIndex));
                        if (item.ItemQty == 0.0)
                        {
                            throw new ExceptionInfo("计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确");
                        }
                    }
                    else
                    {
                        item.ItemQty = GetItemQtyByWeightStr(amtLeft);
                    }

                    item.ItemAmt = Math.Round(Convert.ToDouble(weightRight.Insert(5 - this.Fresh_Money_Decimal, ".")), 2);
                    if (this.ScaleCode_18_CodePrice_Flag == "1")
                    {
                        item.ItemSellprice = item.ItemAmt / item.ItemQty;
                    }
                    break;
                case "3":
                    if (item.ValuationFlag == "2")
                    {
                        int weightIndex = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_GetWeightIndex").Value);
                        // Mode "3" is mode "1" with the fields swapped: the quantity comes from
                        // the second field and the unit price, in hundredths, from the first.
                        item.ItemQty = BaseUtil.VarToInt(amtLeft.Substring(0, weightIndex));
                        if (item.ItemQty == 0.0)
                        {
                            throw new ExceptionInfo("计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确");
                        }
                    }
                    else
                    {
                        item.ItemQty = GetItemQtyByWeightStr(amtLeft);
                    }

                    if (this.ScaleCode_18_CodePrice_Flag == "1")
                    {
                        item.ItemSellprice = Math.Round(Convert.ToDouble(weightRight) / 100.0, 2);
                    }
                    // Also rounded to two decimals.
                    item.ItemAmt = Math.Round(item.ItemQty * item.ItemSellprice, 2);
                    break;
            }
            item.IsFresh = true;
            // Flags the item with Is_18_CodePrice and copies the final selling price into
            // RetailPrice, so both carry the barcode price rather than the stored one.
            if (this.ScaleCode_18_CodePrice_Flag == "1")
            {
                item.Is_18_CodePrice = true;
                item.RetailPrice = item.ItemSellprice;
            }
            Share.DebugLog("18位付款码开始获取商品信息完成", true);
            return item;
        }

        /// <summary>
        /// 根据生鲜kg数字符转换为购买数量
        /// </summary>
        private double GetItemQtyByWeightStr(string str)
        {
            // Fresh_Weight_Int counts the integer digits among the five, defaulting to 2 when
            // empty, and the remaining digits are decimals. "01234" with 2 gives 1234 / 10^3 =
            // 1.234, and with 3 gives 12.34. The result is rounded to three decimals.
            SysSetting model = BufferList.GetSysSettingById("Fresh_Weight_Int");
            int value = 2;
            if (!string.IsNullOrEmpty(model.Value))
            {
                value = BaseUtil.VarToInt(model.Value);
            }

            return Math.Round(Convert.ToDouble(str) / Math.Pow(10, 5 - value), 3);
        }
    }
}
