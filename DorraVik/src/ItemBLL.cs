/*
 * Business-layer wrapper over ItemDAO for item queries, price lookups, barcode-unit data,
 * barcode-print data and bulk-item checks; each method creates its own ItemDAO, and the class has
 * no fields, so its calls can come in any order. Most methods return the DAO result unchanged.
 * SelectItemListBarcodeUnit joins barcode-unit rows with full item records from SelectItem,
 * building one sellable entry per matching unit. ItemPackage copies a barcode unit's price, unit
 * and name onto an existing item. SetItemPriceInfo and GetVipPrice read only the first row of a
 * price table, CheckBulkItem decides from branch property and function Id whether an item is
 * blocked, and GetPickUpTypeList turns a quoted comma list into plain values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalnoVo;
using MiraRen;
using System.Data;
using VelleVel;
using Quanerel.Core;

namespace DorraVik
{
    /// <summary>
    /// Holds no state; every member builds a new ItemDAO, so an instance can be shared or created
    /// per call.
    /// </summary>
    public class ItemBLL
    {
        #region
        /// <summary>
        /// 获取商品的数据列表
        /// </summary>
        /// <param name="branchId">机构ID</param>
        /// <param name="itemid">商品ID</param>
        /// <param name="itemBarCode">商品条码</param>
        /// <param name="IsSearchManagescope"></param>
        /// <param name="itemName">商品名称</param>
        /// <param name="itemIdStr">格式:'0001','0002'</param>
        /// <returns></returns>
        public List<Item> SelectItem(string branchId, string itemid = "", string itemBarCode = "", bool IsSearchManagescope = true, string itemName = "", string itemIdStr = "", bool ContainChildItem = false, bool isYsJustByBarcode = false)
        {
            // itemIdStr takes a quoted, comma-separated Id list; SelectItemListBarcodeUnit builds
            // it in that form and passes empty itemid and itemBarCode so that only the list
            // narrows the query.
            return new ItemDAO().SelectItem(branchId, itemid, itemBarCode, IsSearchManagescope, itemName, itemIdStr, ContainChildItem, isYsJustByBarcode);
        }

        /// <summary>
        /// 获取有条码换算的商品数据
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="itemBarCode"></param>
        /// <param name="itemid"></param>
        /// <param name="IsSearchManagescope"></param>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public List<Item> SelectItemBarcodeUnit(string branchId, string itemBarCode, string itemid = "", bool IsSearchManagescope = true, string itemName = "")
        {
            return new ItemDAO().SelectItemBarcodeUnit(branchId, itemBarCode, itemid, IsSearchManagescope, itemName);
        }
        /// <summary>
        /// 获取有条码换算的商品数据
        /// </summary>
        /// <param name="itemBarCode"></param>
        /// <returns></returns>
        public List<Item> SelectItemBarcodeUnitList(string itemBarCode)
        {
            return new ItemDAO().SelectItemBarcodeUnitList(itemBarCode);
        }
        /// <summary>
        /// 获取智能餐厅商品列表
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<Item> GetAIItemList(string branchid)
        {
            return new ItemDAO().GetAIItemList(branchid);
        }
        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="str">关键词，可以是商品ID，商品条码，商品名称首字母</param>
        /// <param name="mnemonicCode_Flag">助记码规则</param>
        /// <param name="IsShowGrade">是否显示低等级子商品</param>
        /// <param name="IsBarcodeEndsWith">条件是否包含条码模糊查询的数据</param>
        /// <param name="freshFlag">商品类型</param>
        /// <param name="onlySaleReserveItem">只查找可预订商品</param>
        /// <returns>返回一个List对象</returns>
        public List<string> SelectItemList(string str, string mnemonicCode_Flag, bool IsShowGrade, bool IsBarcodeEndsWith, string freshFlag = "", bool onlySaleReserveItem = false, bool IsMcodeFresh = false)
        {
            return new ItemDAO().SelectItemList(str, mnemonicCode_Flag, IsShowGrade, IsBarcodeEndsWith, freshFlag, onlySaleReserveItem, IsMcodeFresh);
        }
        /// <summary>
        /// 根据条码或助记码获取商品
        /// </summary>
        /// <param name="str"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public ItemBarcodeUnit SelectItemBarcodeUnit(string str, string branchId)
        {
            return new ItemDAO().SelectItemBarcodeUnit(str, branchId);
        }

        /// <summary>
        /// 根据条码或助记码查询
        /// </summary>
        /// <param name="str"></param>
        /// <param name="branchId"></param>
        /// <param name="mnemonicCode_Flag"></param>
        /// <param name="IsShowGrade"></param>
        /// <param name="freshFlag"></param>
        /// <param name="onlySaleReserveItem">只查找可预订商品</param>
        /// <returns></returns>
        public List<Item> SelectItemListBarcodeUnit(string str, string branchId, string mnemonicCode_Flag, bool IsShowGrade, string freshFlag = "", bool onlySaleReserveItem = false, bool IsMcodeFresh = false)
        {
            ItemDAO IDAO = new ItemDAO();
            // IsShowGrade and onlySaleReserveItem are not passed to the DAO here; both are applied
            // below to the item records, after the barcode-unit query.
            var itemBarcodeUnitList = IDAO.SelectItemListBarcodeUnit(str, branchId, mnemonicCode_Flag, freshFlag, IsMcodeFresh);
            List<Item> itemList = new List<Item>();
            // Builds the list form that SelectItem expects, e.g. unit rows for Ids 0001 and 0002
            // give '0001','0002'; an Id with several units appears once per unit. With no unit
            // rows the string is empty, the second query is skipped and an empty list is returned.
            var whereStr = string.Join(",", from x in itemBarcodeUnitList select "'" + x.Id + "'");
            if (!string.IsNullOrEmpty(whereStr))
            {
                // Keeps items with an empty ParentId; items that have a parent are kept only when
                // IsShowGrade is true. Management scope is always searched here.
                var mainItem = SelectItem(branchId, "", "", true, "", whereStr).Where(a => (IsShowGrade || string.IsNullOrEmpty(a.ParentId))).ToList();
                mainItem.ForEach(x =>
                {
                    // Returning from the ForEach lambda skips only this item, so non-reservable
                    // items are dropped when onlySaleReserveItem is set.
                    if (onlySaleReserveItem && !x.IsReserve)
                    {
                        return;
                    }
                    // Pairs each kept item with every unit row sharing its Id, so an item with
                    // three barcode units yields three entries; the work grows with items times
                    // units.
                    itemBarcodeUnitList.ForEach(y =>
                    {
                        if (x.Id == y.Id)
                        {
                            // Barcode, unit, unit factor and the retail, VIP, branch and minimum
                            // prices come from the unit row y; every other field comes from the
                            // item record x. POSDiscountFlag is forced to "0", quantity and input
                            // start at 1, ItemSize is the unit factor as text and the sell price
                            // is the unit's retail price. A blank or whitespace BarCodeName falls
                            // back to the item record's own name and unit name, e.g. Milk with
                            // unit Bottle gives Milk(Bottle).
                            itemList.Add(new Item
                            {
                                Id = x.Id,
                                BarCode = y.BarCode,
                                SubName = x.SubName,
                                ItemBrandId = x.ItemBrandId,
                                ItemClsId = x.ItemClsId,
                                RetailSetPriceFlag = x.RetailSetPriceFlag,
                                MinRetailPrice = y.MinRetailPrice,
                                POSBargainingFlag = x.POSBargainingFlag,
                                ItemStatus = x.ItemStatus,
                                POSDiscountFlag = "0",
                                POSPresentFlag = x.POSPresentFlag,
                                PickUpType = x.PickUpType,
                                ValuationFlag = x.ValuationFlag,
                                FreshFlag = x.FreshFlag,
                                IsReserve = x.IsReserve,
                                MnemonicCode = x.MnemonicCode,
                                UnitId = y.UnitId,
                                StockFlag = x.StockFlag,
                                BranchPrice = y.BranchPrice,
                                RetailPrice = y.RetailPrice,
                                ViplPrice = y.VipPrice,
                                UnitName = y.UnitName,
                                ServesItemFlag = x.ServesItemFlag,
                                IntegralFlag = x.IntegralFlag,
                                IntegralScore = x.IntegralScore,
                                POSSwapFlag = x.POSSwapFlag,
                                ItemSize = y.UnitFactor.ToString(),
                                DeliverySize = x.DeliverySize,
                                PosPrintFlag = x.PosPrintFlag,
                                SerialNumberFlag = x.SerialNumberFlag,
                                PurchasePrice = x.PurchasePrice,
                                ParentId = x.ParentId,
                                DisplayObsoleteFlag = x.DisplayObsoleteFlag,
                                ItemClsName = x.ItemClsName,
                                ItemBrandName = x.ItemBrandName,
                                UnitFactor = y.UnitFactor,
                                ItemSellprice = y.RetailPrice,
                                ItemQty = 1,
                                InputValue = "1",
                                IsItemBarcodeUnit = true,
                                ItemName = y.BarCodeName != null && y.BarCodeName.Trim() != "" ? y.BarCodeName : string.Format("{0}({1})", mainItem[mainItem.IndexOf(x)].ItemName, mainItem[mainItem.IndexOf(x)].UnitName),
                                DeliveryFactor = "1",
                                OpenBoxState = x.OpenBoxState
                            });
                        }
                    });
                });
            }
            // Empty when the DAO found no units, or when no item survived the parent and reserve
            // filters.
            return itemList;
        }
        /// <summary>
        /// 储值单位名称
        /// </summary>
        /// <param name="UnitId"></param>
        /// <returns></returns>
        public string SelectUnitName(string UnitId)
        {
            return new ItemDAO().SelectUnitName(UnitId);
        }
        /// <summary>
        /// 获取商品条码
        /// </summary>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public string SelectItemBarCode(string ItemId)
        {
            return new ItemDAO().SelectItemBarCode(ItemId);
        }

        public List<EVTATIXItemNewEntry> SelectEVTATIXItem()
        {
            return new ItemDAO().SelectEVTATIXItem();
        }

        public bool DeleteEVTATIXItem(string ItemId)
        {
            return new ItemDAO().DeleteEVTATIXItem(ItemId);
        }

        /// <summary>
        /// 调价作业获取商品的市场建议价需要，本函数不支持获取主单位信息，其他参数如没有就传入string.empty，
        /// 查询不进去机构排除信息等
        /// </summary>
        /// <param name="item"></param>
        /// <param name="id"></param>
        /// <param name="barcode"></param>
        /// <param name="branchId"></param>
        public void SelectItemBarcodeUnit_AdjustInfo(ref ItemBarcodeUnit item, string id, string barcode, string branchId)
        {
            ItemDAO dao = new ItemDAO();
            // Replaces the caller's object outright through ref; nothing from the value passed in
            // is kept.
            item = dao.SelectItemBarcodeUnitExact(id, barcode, branchId);
        }

        public void ItemPackage(ref Item item, string barcode, string posBranchId)
        {
            // Looks the unit up by barcode or mnemonic code for the branch; when the lookup
            // returns null, the overload below leaves item unchanged.
            JalnoVo.ItemBarcodeUnit itemBarcodeUnit = SelectItemBarcodeUnit(barcode, posBranchId);
            ItemPackage(ref item, itemBarcodeUnit);
        }

        public void ItemPackage(ref Item item, JalnoVo.ItemBarcodeUnit itemBarcodeUnit)
        {
            // With a null unit the item keeps all of its current values.
            if (itemBarcodeUnit != null)
            {
                item.BarCode = itemBarcodeUnit.BarCode;
                item.UnitId = itemBarcodeUnit.UnitId;
                item.UnitName = itemBarcodeUnit.UnitName;
                item.RetailPrice = itemBarcodeUnit.RetailPrice;
                item.ViplPrice = itemBarcodeUnit.VipPrice;
                item.MinRetailPrice = itemBarcodeUnit.MinRetailPrice;
                // Discount is switched off for barcode-unit sales, the same as in
                // SelectItemListBarcodeUnit.
                item.POSDiscountFlag = "0";
                item.ItemSize = itemBarcodeUnit.UnitFactor.ToString();
                item.UnitFactor = itemBarcodeUnit.UnitFactor;
                item.BranchPrice = itemBarcodeUnit.BranchPrice;
                // Must run after RetailPrice is overwritten above, so the sell price is the unit's
                // retail price and not the item's old price.
                item.ItemSellprice = item.RetailPrice;
                item.ItemQty = 1;
                item.IsItemBarcodeUnit = true;
                // Only a name with non-whitespace text replaces the item name.
                if (itemBarcodeUnit.BarCodeName != null && itemBarcodeUnit.BarCodeName.Trim() != "")
                {
                    item.ItemName = itemBarcodeUnit.BarCodeName;
                }
                else
                {
                    // UnitName was already replaced above, so the suffix is the barcode unit's
                    // name, e.g. Milk with unit Box gives Milk(Box); applying this to the same
                    // item again appends the unit a second time.
                    item.ItemName = string.Format("{0}({1})", item.ItemName, item.UnitName);
                }
            }
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="strWhere"></param>
        /// <param name="ItemBrandId"></param>
        /// <param name="ItemClsId"></param>
        /// <param name="beginPrice"></param>
        /// <param name="endPrice"></param>
        /// <param name="branchId"></param>
        /// <param name="type">1:代表查询组成商品;2:查询加工商品;</param>
        /// <returns></returns>
        public List<Item> GetItemList(string strWhere, string ItemBrandId, string ItemClsId, string beginPrice, string endPrice, string branchId, string type = "")
        {
            return new ItemDAO().SearchItemInfo(strWhere, ItemBrandId, ItemClsId, beginPrice, endPrice, branchId, type);
        }
        /// <summary>
        /// 通过ItemId集合查询商品信息
        /// </summary>
        /// <param name="Ids"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<Item> GetItemInfoByIds(string Ids, string branchId)
        {
            return new ItemDAO().GetItemInfoByIds(Ids, branchId);
        }

        /// <summary>
        /// 通过商品类别查询商品
        /// </summary>
        /// <param name="ClsID"></param>
        /// <param name="SelectBarcodeUnit"></param>
        /// <param name="onlySaleReserveItem">只返回可预订商品信息</param>
        /// <returns></returns>
        public IEnumerable<Item> ListByCls(string ClsID, bool SelectBarcodeUnit, bool onlySaleReserveItem = false)
        {
            return new ItemDAO().ListByCls(ClsID,SelectBarcodeUnit,onlySaleReserveItem);
        }

        /// <summary>
        /// 通过商品品牌查询商品
        /// </summary>
        /// <param name="BrandID"></param>
        /// <returns></returns>
        public IEnumerable<Item> ListByBrand(string BrandID)
        {
            return new ItemDAO().ListByBrand(BrandID);
        }

        /// <summary>
        /// 通过助记码查询单个商品信息
        /// </summary>
        /// <param name="Code">助记码</param>
        /// <param name="selectBarcodeUnit"></param>
        /// <param name="onlySaleReserveItem">只寻找可预订商品</param>
        /// <returns></returns>
        public List<Item> SearchItemInfoByMnemonicCode(string Code, string mnemonicCode_Flag, bool selectBarcodeUnit, bool onlySaleReserveItem = false)
        {
            return new ItemDAO().SearchItemInfoByMnemonicCode(Code, mnemonicCode_Flag, selectBarcodeUnit, onlySaleReserveItem);
        }

        /// <summary>
        /// 获取商品机构销价
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetItemPrice(string ItemId, string BranchId)
        {
            return new ItemDAO().GetItemPrice(ItemId, BranchId);
        }

        /// <summary>
        /// 套餐的成分与可替换商品
        /// </summary>
        public DataTable GetComboItem(string comboItemId)
        {
            return new ItemDAO().GetComboItem(comboItemId);
        }

        /// <summary>
        /// 商品的本机构售价与会员价（机构价优先）写入 item；取不到价格时返回 false。
        /// </summary>
        public bool SetItemPriceInfo(ref Item item, string branchId)
        {
            // The price table comes from GetItemPrice for this item Id and branch.
            DataTable dt = GetItemPrice(item.Id, branchId);
            // A null or empty table returns false and leaves both prices on item untouched.
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            // Only the first row is read; both columns go through BaseUtil.VarToFloat before they
            // are stored.
            item.RetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["RetailPrice"]);
            item.ViplPrice = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice"]);
            return true;
        }

        /// <summary>
        /// 根据输入的，返回一个ID，（可能有母ID，也可能有子ID）
        /// </summary>
        /// <param name="input">母ID，可以为空</param>
        /// <returns>返回一个入库的ItemId</returns>
        public string GetParentIdItemIdByStr(string input)
        {
            DataTable dt = new ItemDAO().GetParentIdItemIdByStr(input);
            // Only a single matching row gives an Id; zero rows or several rows both give an empty
            // string, so an ambiguous input cannot be told apart from a miss.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0][0].VarToStr();
            }
            return "";
        }

        public bool UpdateItemBranchPrice(DataTable dt_PriceAdjust, string BranchId)
        {
            return new ItemDAO().UpdateItemBranchPrice(dt_PriceAdjust, BranchId);
        }
        /// <summary>
        /// 清仓商品查询
        /// </summary>
        /// <returns></returns>
        public List<Item> ClearOutList()
        {
            return new ItemDAO().ClearOutList();
        }

        public double GetVIPPrice(string BranchId, Vip mainVip, Item itemObj)
        {
            bool ips = false;
            // The flag the DAO sets is thrown away; PromotionBLL.GetVIPPrice returns the same
            // price and exposes that flag through ref.
            return new ItemDAO().GetVIPPrice(BranchId, mainVip, itemObj, ref ips);
        }

        public double GetVipPrice(string itemId, string barcode)
        {
            double vipPrice = 0;
            // Reads the barcode-unit row for this item and barcode.
            DataTable dt = new ItemDAO().GetItemBarcodeUnit(itemId, barcode);
            if (dt == null || dt.Rows.Count <= 0)
            {
                // A null table or one with no rows yields 0.
                return vipPrice;
            }
            // Only the first row counts; if VipPrice cannot be parsed, TryParse sets vipPrice to
            // 0, so the caller gets 0 and not an error.
            double.TryParse(dt.Rows[0]["VipPrice"].ToString(), out vipPrice);
            return vipPrice;
        }

        public string GetItemCls(string Id)
        {
            return new ItemDAO().GetItemCls(Id);
        }

        public string GetBarcodePrintData(string itemIdList, string branchId, Dictionary<string, double> dict)
        {
            return new ItemDAO().GetBarcodePrintData(itemIdList, branchId, dict);
        }

        /// <summary>
        /// 单据条码打印的数据，多一列 CodeResult 放单据生成的条码
        /// </summary>
        public DataTable GetSheetBarcodePrintData(string itemIdList, string branchId)
        {
            DataTable dt = new ItemDAO().GetSheetBarcodePrintData(itemIdList, branchId);
            // The column is added after the query, so each row starts with DBNull there until the
            // caller fills in the generated barcode.
            dt.Columns.Add("CodeResult");
            return dt;
        }

        public string GetSheetBarcodePrintStr(DataTable dt, Dictionary<string, double> dict)
        {
            return new ItemDAO().GetSheetBarcodePrintStr(dt, dict);
        }

        public DataTable GetItemInPrizeItem(string ItemId, string Barcode, string BranchId)
        {
            return new ItemDAO().GetItemInPrizeItem(ItemId, Barcode, BranchId);
        }

        /// <summary>
        /// 检查门店是否能销售散装商品及其成分
        /// </summary>
        /// <param name="branchId">门店</param>
        /// <param name="item">商品</param>
        /// <param name="message">输出消息</param>
        /// <param name="type">1:查询部份商品列表；2：功能单据检查</param>
        /// <param name="funcId">功能Id</param>
        /// <returns></returns>
        public bool CheckBulkItem(string branchId, Item item, out string message, int type, string funcId = "")
        {
            // The branch is loaded on every call, whatever the type; a type other than 1 or 2
            // falls through to the non-blocking result.
            Branch branch = new BranchBLL().Load(branchId);
            if (type == 1)
            {
                // A true result means the item is blocked and message holds the reason. For branch
                // property 7 or 8, only items that are components of a bulk item are blocked; for
                // any other branch only items whose BulkItemFlag is "1" are blocked.
                if (branch.Property == "7" || branch.Property == "8")
                {
                    //门店为自助机，需要检查是否含有散装商品的成分
                    if (new ItemDAO().IsBulkItemEntry(item.Id))
                    {
                        message = "该商品为散装商品的成分，此机构不允许销售。";
                        return true;
                    }
                }
                else
                {
                    //非自助机
                    if (item.BulkItemFlag == "1")
                    {
                        message = "该商品为散装商品，此机构不允许销售。";
                        return true;
                    }
                }
            }
            else if (type == 2)
            {
                //部份单据不支持散装商品的检查
                #region 检查不支持单据
                if (item.BulkItemFlag == "1")
                {
                    message = "该商品为散装商品，不支持此单据。";
                    return true;
                }
                else
                {
                    //部份单据不能输入散装商品的成份
                    if (new string[] { "02116", "04010", "04069", "040103" }.Contains(funcId))
                    {
                        if (new ItemDAO().IsBulkItemEntry(item.Id))
                        {
                            if (branch.Property == "7" || branch.Property == "8")
                            {
                                message = "该商品为散装商品的成分，不支持此单据。";
                                return true;
                            }
                        }
                    }
                }
                #endregion
            }
            // Every non-blocking path ends here, so message is always set to empty when false is
            // returned.
            message = "";
            return false;
        }

        /// <summary>
        /// 获取产生散装商品的成分的列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetBulkItemEntry()
        {
            return new ItemDAO().GetBulkItemEntry();
        }

        /// <summary>
        /// 获取散装商品的成分集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public List<BulkItemEntry> GetBulkItemEntryList(string ids)
        {
            return new ItemDAO().GetBulkItemEntryList(ids);
        }

        /// <summary>
        /// 获取商品备忘录
        /// </summary>
        /// <param name="Id">商品ID</param>
        /// <returns></returns>
        public string GetItemMemo(string Id)
        {
            return new ItemDAO().GetItemMemo(Id);
        }
        #endregion
        /// <summary>
        /// 选货方式列表
        /// </summary>
        /// <param name="values">选货方式设置值，格式:'1','2'</param>
        public DataTable GetPickUpTypeList(string values)
        {
            // Splits on commas, trims spaces and then single quotes, and drops empty pieces, e.g.
            // "'1', '2',," gives 1 and 2; a null input gives an empty list.
            List<string> list = (values ?? "").Split(',').Select(v => v.Trim().Trim('\'')).Where(v => v.Length > 0).ToList();
            return new ItemDAO().GetPickUpTypeList(list);
        }

        /// <summary>
        /// 字典表中某一类型的选项（OptionId, OptionName）
        /// </summary>
        public DataTable GetDictTableList(string dictType)
        {
            return new ItemDAO().GetDictTableList(dictType);
        }
    }
}
