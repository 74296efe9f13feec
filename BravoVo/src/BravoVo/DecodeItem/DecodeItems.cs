/*
 * Holds the base decoder type and the decoder for codes that are not scale barcodes. When
 * isIdselect is false, DecodeNormalItem.GetItemInfo first searches for item ids and may try a
 * barcode-unit lookup. It merges full items and barcode-unit rows into one ordered candidate list,
 * filters it, and returns a single hit or offers several in a selectItem dialog. If nothing
 * remains, it tries the IsBarcodeUnit path and finally a direct lookup of the input as a code.
 * Returned items get ItemSellprice from RetailPrice and a quantity of 1, a cancelled dialog throws
 * ExceptionInfo(false), and no match returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalnoVo;
using DorraVik;
using System.Windows.Forms;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.DecodeItem
{
   /// <summary>
   /// Base decoder whose GetItemInfo returns null. Each subclass sets inputStr in its constructor
   /// and overrides GetItemInfo.
   /// </summary>
   public class DecodeItems
    {
       public string inputStr;

       public string ItemId;

       /// <summary>
       /// When not null, the search path keeps only candidates whose trimmed Id is in this list.
       /// </summary>
       public List<string> RangeItemIdList { get; set; }
       /// <summary>
       ///写在功能菜单里面，判断商品条码是否为小包装条码
       /// </summary>
       public bool IsBarcodeUnit;

       /// <summary>
       /// 模糊搜索小包装商品
       /// </summary>
       public bool IsSearchBarcodeUnit;
       
       public virtual Item GetItemInfo(bool isIdselect, bool IsShowGrade = true, bool isSearch = false, string itemId = "", string Func = "", bool IsMcodeFresh = false)
        {
            return null;
        }



    }

   public class DecodeNormalItem : DecodeItems
   {
       public DecodeNormalItem(string inputStr)
        {
            // The input is trimmed once here, so every lookup below uses the same text.
            this.inputStr = inputStr.Trim();
        }



        public override Item GetItemInfo(bool isIdselect, bool IsShowGrade = true, bool isSearch = false,string itemId="",string Func = "", bool IsMcodeFresh = false)
        {
            Share.DebugLog("开始获取商品信息", true);
            Item item = null;
            ItemBLL iBLL = new ItemBLL();
            List<Item> itemList = new List<Item>();
            List<Item> itemBarcodeUnitList = new List<Item>();
            // IsPosSale ignores case, while onlyReserveItem and the PosSale filters below compare
            // Func exactly.
            bool IsPosSale = Func.Equals("PosSale",StringComparison.OrdinalIgnoreCase);
            bool onlyReserveItem = BufferList.OnlySaleReserveItem && Func == "PosSale";
            if (!isIdselect)
            {
                var mnemonicCodeFlag = BufferList.GetSysSettingById("Retail_Item_MnemonicCode_Flag").Value;
                var vagueSearchBarcodeUnit = BufferList.GetSysSettingById("Retail_VagueSearchBarcodeUnit_Flag").Value == "1";
                // First id search, with the fourth argument false. A second call with true follows
                // when this finds nothing or isSearch is set.
                var itemids = iBLL.SelectItemList(inputStr, mnemonicCodeFlag, IsShowGrade, false,"", onlyReserveItem,IsMcodeFresh).ToList();

                // The barcode-unit lookup runs when the first search finds nothing, or in search
                // or IsSearchBarcodeUnit mode.
                if (itemids == null || itemids.Count() == 0 || isSearch || IsSearchBarcodeUnit)
                {
                    Share.DebugLog("精确查询大包装", true);
                    //先查询小包装
                    var ib = iBLL.SelectItemBarcodeUnit(inputStr, User.posBranchId);
                    if (ib != null)
                    {
                        // A barcode unit refers to its item by Id. That item's record is loaded
                        // and overlaid with the unit's barcode, unit, prices, factor and Enable
                        // flag, and POSDiscountFlag is set to "0".
                        var idlist1 = iBLL.SelectItem(User.posBranchId, ib.Id, "", true, "").Where(a => IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId))).ToList();
                        if (idlist1.Count < 1)
                            throw new ExceptionInfo("此商品不存在。");

                        item = idlist1[0];
                        item.BarCode = ib.BarCode;
                        item.UnitId = ib.UnitId;
                        item.UnitName = ib.UnitName;
                        item.RetailPrice = ib.RetailPrice;
                        item.ViplPrice = ib.VipPrice;
                        item.MinRetailPrice = ib.MinRetailPrice;
                        item.POSDiscountFlag = "0";
                        item.ItemSize = ib.UnitFactor.ToString();
                        item.UnitFactor = ib.UnitFactor;
                        item.BranchPrice = ib.BranchPrice;
                        item.ItemSellprice = item.RetailPrice;
                        item.ItemQty = 1;
                        item.InputValue = "1";
                        item.Enable = ib.Enable;
                        item.IsItemBarcodeUnit = true;
                        if (ib.BarCodeName != null && ib.BarCodeName.Trim() != "")
                        {
                            item.ItemName = ib.BarCodeName;
                        }
                        else
                        {
                            // Without a barcode name, the unit is appended: item "Rice" with unit
                            // "Bag" becomes "Rice(Bag)".
                            item.ItemName = string.Format("{0}({1})", item.ItemName, item.UnitName);
                        }

                        //如果只允许销售预备销售商品
                        if (!onlyReserveItem || item.IsReserve)
                        {
                            return item;
                        }


                    }

                    // Fuzzy barcode-unit rows are fetched only when the id search did not give
                    // exactly one hit and both the IsSearchBarcodeUnit field and the
                    // Retail_VagueSearchBarcodeUnit_Flag setting are on.
                    if (itemids.Count() != 1 && IsSearchBarcodeUnit && vagueSearchBarcodeUnit)
                    {
                        itemBarcodeUnitList = iBLL.SelectItemListBarcodeUnit(inputStr,User.posBranchId,mnemonicCodeFlag, IsShowGrade, "",onlyReserveItem, IsMcodeFresh);
                    }

                    if (itemids.Count() == 0 || isSearch)
                    {
                        itemids = iBLL.SelectItemList(inputStr, mnemonicCodeFlag, IsShowGrade, true,"", onlyReserveItem, IsMcodeFresh).ToList();

                    }
                    
                }
                Share.DebugLog("精确查询大包装完成", true);

                string itemIdStr = "";
                List<Item> itemSortList = new List<Item>();

                // Builds a quoted, comma-separated id list with single quotes doubled: ids A1 and
                // B'2 give 'A1','B''2',.
                itemids.ForEach(x =>
                {
                    itemIdStr = itemIdStr + "'" + (x == null ? x : x.Replace("'", "''")) + "',";
                });

                if (!string.IsNullOrEmpty(itemIdStr))
                {
                    // Drops the trailing comma left by the loop above.
                    itemIdStr = itemIdStr.Substring(0, itemIdStr.Length - 1);
                    var namelist = iBLL.SelectItem(User.posBranchId, "", "", true, "", itemIdStr, false, false).Where(a => IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId))).ToList();
                    List<KeyValuePair<int, string>> tempList = new List<KeyValuePair<int, string>>();
                    for (int i = 0; i < itemids.Count(); i++)
                    {
                        tempList.Add(new KeyValuePair<int, string>(i, itemids[i]));
                    }

                    // Orders the loaded items by the position of their Id in itemids, so
                    // candidates keep the search order. An Id with several loaded rows yields all
                    // of them at that position.
                    itemSortList = (from c in namelist
                                    join s in tempList on c.Id equals s.Value
                                    orderby s.Key
                                    select c).ToList();

                }

                List<Item> SameItemList = new List<Item>();

                itemSortList.ForEach(x=> {
                    itemList.ForEach(y=> {

                        if (x.Id == y.Id && x.BarCode == y.BarCode)
                        {
                            SameItemList.Add(x);
                        }

                    });
                });

                // Each item is followed by the barcode-unit rows with the same Id, which are then
                // removed from the pool so they are not added twice. Unit rows matching no item
                // are appended at the end, so items X and Y with unit rows Y1 and Z1 give X, Y,
                // Y1, Z1.
                itemSortList.ForEach(x =>
                {
                    itemList.Add(x);
                    if (itemBarcodeUnitList != null && itemBarcodeUnitList.Any())
                    {
                        var list = itemBarcodeUnitList.FindAll(y => { return y.Id.Equals(x.Id); });
                        if (list != null && list.Any())
                        {
                            itemList.AddRange(list);
                            itemBarcodeUnitList.RemoveAll(y => { return y.Id.Equals(x.Id); });
                            
                        }
                    }
                    

                });

                if (itemBarcodeUnitList != null && itemBarcodeUnitList.Any()) itemList.AddRange(itemBarcodeUnitList);

                SameItemList.ForEach(x=> {
                    itemList.RemoveAll(y => {
                        return x.Id == y.Id && x.BarCode == y.BarCode;
                    });
                });

            if (Func == "PosSale")
            {
                // Removes items whose ItemStatus text occurs inside "2,4", such as "2" or "4".
                itemList.RemoveAll(x => { return "2,4".Contains(x.ItemStatus); });
            }

                if (this.RangeItemIdList != null)
                {
                    // Ids in the range list are compared against trimmed item Ids.
                    itemList.RemoveAll(x => !this.RangeItemIdList.Contains(x.Id.Trim()));
                }

                // A single remaining candidate is returned without a dialog.
                if (itemList.Count == 1)
                {
                    item = itemList[0];
                    item.ItemSellprice = item.RetailPrice;
                    item.ItemQty = 1;
                    return item;
                }
                else if (itemList.Count > 1)
                {
                    // The dialog receives the search context (input, grade, search and
                    // barcode-unit flags, sale mode) along with the candidates.
                    selectItem sitem = new selectItem(itemList);
                    sitem.InputStr = inputStr;
                    sitem.IsShowGrade = IsShowGrade;
                    sitem.IsSearch = isSearch;
                    sitem.MnemonicCodeFlag = mnemonicCodeFlag;
                    sitem.VagueSearchBarcodeUnit = vagueSearchBarcodeUnit;
                    sitem.IsSearchBarcodeUnit = IsSearchBarcodeUnit;
                    sitem.IsPosSale = IsPosSale;

                    // OK returns the chosen item with a quantity of 1; any other dialog result
                    // throws ExceptionInfo(false).
                    if (sitem.ShowDialog() == DialogResult.OK)
                    {
                        item = sitem.item;
                        item.ItemSellprice = item.RetailPrice;
                        item.ItemQty = 1;
                        sitem.Dispose();
                    }
                    else
                        throw new ExceptionInfo(false);

                    return item;
                }
                else
                    Share.DebugLog("精确查询大包装完成", true);
            }
            // IsBarcodeUnit path: resolves the input only as a barcode unit, applies the same
            // overlay as above, and returns without the reserve-only check.
            if (IsBarcodeUnit) 
            {
                Share.DebugLog("查询大包装", true);
                ItemBarcodeUnit ibu = iBLL.SelectItemBarcodeUnit(inputStr, User.posBranchId);
                if (ibu != null)
                {
                    var itemHaveBarcodeList = iBLL.SelectItem(User.posBranchId, ibu.Id, "", true, "").Where(a => IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId))).ToList();
                    if (itemHaveBarcodeList.Count < 1)
                        throw new ExceptionInfo("此商品不存在。");

                    item = itemHaveBarcodeList[0];
                    item.BarCode = ibu.BarCode;
                    item.UnitId = ibu.UnitId;
                    item.UnitName = ibu.UnitName;
                    item.RetailPrice = ibu.RetailPrice;
                    item.ViplPrice = ibu.VipPrice;
                    item.MinRetailPrice = ibu.MinRetailPrice;
                    item.POSDiscountFlag = "0";
                    item.ItemSize = ibu.UnitFactor.ToString();
                    item.UnitFactor = ibu.UnitFactor;
                    item.BranchPrice = ibu.BranchPrice;
                    item.ItemSellprice = item.RetailPrice;
                    item.ItemQty = 1;
                    item.InputValue = "1";
                    item.IsItemBarcodeUnit = true;
                    item.Enable = ibu.Enable;
                    if (ibu.BarCodeName != null && ibu.BarCodeName.Trim() != "")
                    {
                        item.ItemName = ibu.BarCodeName;
                    }
                    else
                    {
                        item.ItemName = string.Format("{0}({1})", item.ItemName, item.UnitName);
                    }

                    return item;
                }


            }

            // Last lookup, treating the input as a code. The seventh argument is true only when
            // isIdselect is set during PosSale.
            List<Item> itemlist = iBLL.SelectItem(User.posBranchId, inputStr, "", true, "", "", (isIdselect && Func == "PosSale"), false).Where(a => IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId))).ToList();

            if (Func == "PosSale")
            {
                // Here any status containing '2' or '4' is excluded, a wider test than the search
                // path's.
                itemlist = itemlist.Where(s => !s.ItemStatus.Contains("4") && !s.ItemStatus.Contains("2")).ToList();
            }

            if (onlyReserveItem && itemlist.Any())
            {
                // In reserve-only sale mode, only items marked IsReserve stay.
                itemlist = itemlist.Where(i => i.IsReserve).ToList();
            }

            if (itemlist.Count() > 1)
            {
                // With several matches the user picks one, and the list is narrowed to rows with
                // that Id and barcode; cancelling throws ExceptionInfo(false).
                selectItemBlock itemSelect = new selectItemBlock(null,null,itemlist);
                if (itemSelect.ShowDialog() == DialogResult.OK)
                {
                    itemlist = itemlist.FindAll(c => c.Id == itemSelect.ItemId && c.BarCode == itemSelect.ItemBarcode);
                    itemSelect.Dispose();
                }
                else
                    throw new ExceptionInfo(false);
            }

            // Returns null when nothing is left after filtering.
            if (itemlist.Count() == 0)
            {
                return item;
            }

            item = itemlist.First();
            item.ItemSellprice = item.RetailPrice;
            item.ItemQty = 1;

            Share.DebugLog("查询商品完成", true);
            return item;


        }
   }
}
