/*
 * Holds two process-wide item caches for one branch and rebuilds, patches and sorts them.
 * LoadCacheItemList runs two queries: one yields a row per item with the branch's price overrides
 * applied, the other a row per barcode unit whose Enable is not '1'. ItemList gets the first set,
 * and ItemBarcodeList gets a copy of it plus the second set, flagged IsItemBarcodeUnit.
 * RefreshItemList then applies changed items to both lists, and ItemListStor re-sorts only
 * ItemList. All three use the same sort codes: 1 sorts by ascending retail price, 2 by descending
 * retail price, and anything else by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using VelleVel;
using JalnoVo;

namespace MiraRen
{
    public class CacheInfo : SQLiteHelper
    {
        /// <summary>
        /// Shared by every caller. LoadCacheItemList and the sorts replace it with a new list
        /// rather than changing the old one, while RefreshItemList also removes and adds entries in
        /// place.
        /// </summary>
        public static List<Item> ItemList = new List<Item>();
        /// <summary>
        /// After a load this is always a superset of ItemList: the item rows followed by
        /// barcode-unit rows, which share their item's Id.
        /// </summary>
        public static List<Item> ItemBarcodeList = new List<Item>();

        public static void LoadCacheItemList(string branchId,int stor, string Managescope)
        {
            // The scope table name comes from CommonDao and is put into the SQL text by
            // string.Format below, since a table name cannot be bound as a parameter.
            string scopeEntryTableName = CommonDao.GetBranchManageScopeEntryStr(branchId);
            // branchprice is the branch's own retail price, or 0 when the branch has none, while
            // retailprice and vipprice fall back to the item's own prices. The inner join on UNIT
            // leaves out items whose unit id has no UNIT row, and IsReserve counts the
            // ReserveItemSetting rows for this item and branch.
            string strCmd = @" SELECT item.id
                                                     ,item.barcode
                                                     ,item.name
                                                     ,ifnull(ItemBranch.retailprice,0) as branchprice
                                                     ,ifnull( ItemBranch.retailprice,item.retailprice ) retailprice
                                                     ,ifnull( itembranch.vipprice,item.vipprice) vipprice
                                                     ,item.mnemoniccode
                                                     ,item.itemclsid
                                                     ,unit.Id UnitId
                                                     ,unit.Name unitName
                                                     ,item.RetailSetPriceFlag
                                                     ,item.ParentId
                                                     ,item.IsNewItem
                                                     ,item.ServesItemFlag
                                                     ,item.ItemBrandId
                                                     ,item.StockFlag
                                                     ,item.ItemStatus
                                                     ,item.Size
													 ,item.DayClearFlag
                                                     ,item.ValuationFlag
                                                     ,item.DisplayObsoleteFlag
                                                     ,Item.PosSalesFlag
                                                     ,Item.BulkItemFlag
                                                     ,Item.BatchMGTFlag
                                                     ,Item.FreshFlag
                                                     ,Item.GradeItemFlag
                                                     ,(select count(0) from ReserveItemSetting E where ITEM.Id = E.ItemId and E.BranchId=@BranchId) IsReserve
                                                FROM ITEM
                                           LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId=@BranchId
                                          INNER JOIN UNIT ON ITEM.unitid = unit.id  
                                              WHERE 1=1  ";


            // Selects the same columns as the item query, but per barcode unit: prices come from
            // the unit's branch row when present, otherwise from the unit itself. Units with
            // Enable equal to '1' are skipped. Units whose Enable is NULL are skipped too, because
            // NULL != '1' is not true in SQL.
            string strCmdBarcode = @" SELECT item.id
                                                     ,ibu.Barcode
                                                     ,ibu.BarcodeName name
                                                     ,ifnull(ibub.retailprice,0) as branchprice
                                                     ,ifnull(ibub.retailprice,ibu.retailprice) retailprice
                                                     ,ifnull(ibub.vipprice,ibu.vipprice) vipprice
                                                     ,item.mnemoniccode
                                                     ,item.itemclsid
                                                     ,unit.Id UnitId
                                                     ,unit.Name unitName
                                                     ,item.RetailSetPriceFlag
                                                     ,item.ParentId
                                                     ,item.IsNewItem
                                                     ,item.ServesItemFlag
                                                     ,item.ItemBrandId
                                                     ,item.StockFlag
                                                     ,item.ItemStatus
                                                     ,item.Size
													 ,item.DayClearFlag
                                                     ,item.ValuationFlag
                                                     ,item.DisplayObsoleteFlag
                                                     ,Item.PosSalesFlag
                                                     ,Item.BulkItemFlag
                                                     ,Item.BatchMGTFlag
                                                     ,Item.FreshFlag
                                                     ,Item.GradeItemFlag
                                                     ,(select count(0) from ReserveItemSetting E where ITEM.Id = E.ItemId and E.BranchId=@BranchId)  IsReserve
                                                FROM ITEM
                                                INNER JOIN ItemBarcodeUnit ibu on ITEM.id = ibu.ItemId
                                                LEFT JOIN ItemBarcodeUnitBranch ibub ON ibu.ItemId = ibub.ItemId and ibu.Barcode = ibub.Barcode and ibub.BranchId=@BranchId
                                                INNER JOIN UNIT ON ibu.Unitid = unit.id
                                              WHERE 1=1 and ibu.Enable!='1' ";
            // With a scope id, both queries keep only items whose parent is listed for that scope,
            // or the item itself when ParentId is null or empty. For example, a child with
            // ParentId P stays when P is in scope, even if the child's own Id is not.
            if (!string.IsNullOrEmpty(Managescope))
            {
                strCmd = strCmd + string.Format(@" and  (case when ParentId is null or ParentId = '' then Item.Id  else ParentId end) in ( SELECT ItemId FROM {0} as BranchManageScopeEntry where ScopeId =@ScopeId  ) ", scopeEntryTableName);
                strCmdBarcode = strCmdBarcode + string.Format(@" and  (case when ParentId is null or ParentId = '' then Item.Id  else ParentId end) in ( SELECT ItemId FROM {0} as BranchManageScopeEntry where ScopeId =@ScopeId  ) ", scopeEntryTableName);
            }

            // CreateItemParameters adds @ScopeId only when Managescope is non-empty, which matches
            // the check that appends the scope clause above; the two checks must stay in step.
            using (IDataReader rd = SQLiteHelper.ExecuteReader_Base(strCmd, CreateItemParameters(branchId, Managescope)))
            {
                List<Item> lstItem = new List<Item>();
                while (rd.Read())
                {

                    Item item = new Item();
                    item.Id = rd["id"].ToString().Trim();
                    item.BarCode = rd["barcode"].ToString().Trim();
                    item.ItemName = rd["name"].ToString();
                    item.BranchPrice = BaseUtil.VarToFloat(rd["branchprice"].ToString());
                    item.RetailPrice = BaseUtil.VarToFloat(rd["retailprice"].ToString());
                    item.ViplPrice = BaseUtil.VarToFloat(rd["vipprice"].ToString());
                    item.MnemonicCode = rd["mnemoniccode"].ToString();
                    item.ItemClsId = rd["itemclsid"].ToString();
                    item.UnitId = BaseUtil.VarToStr(rd["UnitId"]);
                    item.UnitName = rd["unitName"].ToString();
                    item.RetailSetPriceFlag = rd["RetailSetPriceFlag"].ToString();
                    item.ParentId = rd["ParentId"].ToString();
                    item.ServesItemFlag = BaseUtil.VarToStr(rd["ServesItemFlag"]);
                    item.ItemBrandId = BaseUtil.VarToStr(rd["ItemBrandId"]);
                    item.StockFlag = BaseUtil.VarToStr(rd["StockFlag"]);
                    item.ItemStatus = BaseUtil.VarToStr(rd["ItemStatus"]);
                    item.ItemSize = BaseUtil.VarToStr(rd["Size"]);
                    item.DayClearFlag = BaseUtil.VarToStr(rd["DayClearFlag"]);
                    item.POSSalesFlag = BaseUtil.VarToStr(rd["PosSalesFlag"]); 
                    item.ValuationFlag = BaseUtil.VarToStr(rd["ValuationFlag"]);
                    item.DisplayObsoleteFlag = BaseUtil.VarToStr(rd["DisplayObsoleteFlag"]);
                    item.BulkItemFlag = BaseUtil.VarToStr(rd["BulkItemFlag"]);
                    item.BatchMGTFlag = BaseUtil.VarToStr(rd["BatchMGTFlag"]);
                    item.FreshFlag = BaseUtil.VarToStr(rd["FreshFlag"]);
                    // GradeItemFlag is true only for the text '1'; IsReserve below is true when at
                    // least one reserve setting row was counted.
                    item.GradeItemFlag = BaseUtil.VarToStr(rd["GradeItemFlag"])=="1";

                    item.IsReserve = BaseUtil.VarToInt(rd["IsReserve"]) > 0;
                    lstItem.Add(item);
                }
                // ItemList is assigned before the second query runs, because the barcode list is
                // seeded from it.
                ItemList = lstItem;
            }

            using (IDataReader rd = SQLiteHelper.ExecuteReader_Base(strCmdBarcode, CreateItemParameters(branchId, Managescope)))
            {
                List<Item> lstItem = new List<Item>();
                // Seeding with the just-loaded items makes ItemBarcodeList hold every item row
                // followed by the barcode-unit rows.
                lstItem.AddRange(ItemList);
                while (rd.Read())
                {

                    Item item = new Item();
                    item.Id = rd["id"].ToString().Trim();
                    item.BarCode = rd["barcode"].ToString().Trim();
                    item.ItemName = rd["name"].ToString();
                    item.BranchPrice = BaseUtil.VarToFloat(rd["branchprice"].ToString());
                    item.RetailPrice = BaseUtil.VarToFloat(rd["retailprice"].ToString());
                    item.ViplPrice = BaseUtil.VarToFloat(rd["vipprice"].ToString());
                    item.MnemonicCode = rd["mnemoniccode"].ToString();
                    item.ItemClsId = rd["itemclsid"].ToString();
                    item.UnitId = BaseUtil.VarToStr(rd["UnitId"]);
                    item.UnitName = rd["unitName"].ToString();
                    item.RetailSetPriceFlag = rd["RetailSetPriceFlag"].ToString();
                    item.ParentId = rd["ParentId"].ToString();
                    item.ServesItemFlag = BaseUtil.VarToStr(rd["ServesItemFlag"]);
                    item.ItemBrandId = BaseUtil.VarToStr(rd["ItemBrandId"]);
                    item.StockFlag = BaseUtil.VarToStr(rd["StockFlag"]);
                    item.ItemStatus = BaseUtil.VarToStr(rd["ItemStatus"]);
                    item.ItemSize = BaseUtil.VarToStr(rd["Size"]);
                    item.DayClearFlag = BaseUtil.VarToStr(rd["DayClearFlag"]);
                    item.POSSalesFlag = BaseUtil.VarToStr(rd["PosSalesFlag"]);
                    item.ValuationFlag = BaseUtil.VarToStr(rd["ValuationFlag"]);
                    item.DisplayObsoleteFlag = BaseUtil.VarToStr(rd["DisplayObsoleteFlag"]);
                    item.BulkItemFlag = BaseUtil.VarToStr(rd["BulkItemFlag"]);
                    item.BatchMGTFlag = BaseUtil.VarToStr(rd["BatchMGTFlag"]);
                    item.FreshFlag = BaseUtil.VarToStr(rd["FreshFlag"]);
                    item.GradeItemFlag = BaseUtil.VarToStr(rd["GradeItemFlag"]) == "1";

                    item.IsReserve = BaseUtil.VarToInt(rd["IsReserve"]) > 0;
                    // Marks the row as a barcode unit; RefreshItemList relies on this flag to keep
                    // these rows when it replaces an item's own entry.
                    item.IsItemBarcodeUnit = true;
                    lstItem.Add(item);
                }
                ItemBarcodeList = lstItem;
            }

            // OrderBy and OrderByDescending are stable, so items with equal prices keep their
            // query order. The default case compares Id as text: Ids '10' and '9' sort with '10'
            // first.
            switch (stor)
            { 
                case 1:
                    ItemList = ItemList.OrderBy(a => a.RetailPrice).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderBy(a => a.RetailPrice).ToList();
                    break;
                case 2:
                    ItemList = ItemList.OrderByDescending(a => a.RetailPrice).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderByDescending(a => a.RetailPrice).ToList();
                    break;
                default:
                    ItemList = ItemList.OrderBy(a => a.Id).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderBy(a => a.Id).ToList();
                    break;
            }

           
        }

        private static SQLiteParameter[] CreateItemParameters(string branchId, string Managescope)
        {
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();
            paraList.Add(new SQLiteParameter("@BranchId", branchId));
            if (!string.IsNullOrEmpty(Managescope))
            {
                paraList.Add(new SQLiteParameter("@ScopeId", Managescope));
            }
            return paraList.ToArray();
        }

        /// <summary>
        /// 只刷新某个货品
        /// </summary>
        /// <param name="objList"></param>
        /// <param name="branchId"></param>
        /// <param name="stor"></param>
        public static void RefreshItemList(List<Item> objList, string branchId, int stor)
        {
            // When the cache is empty nothing is applied, including additions, and the lists are
            // not re-sorted.
            if (ItemList.Count() == 0)
            {
                return;
            }
            foreach (Item ele in objList)
            {
                // Trims the Id on the caller's own object before it is compared with the cached
                // Ids.
                ele.Id = ele.Id.Trim();
                // The Where query is lazy and runs again at each Count or First, so it reflects
                // ItemList as it is at that moment.
                var queryBarcode= ItemList.Where(a => a.Id == ele.Id);

                // && binds tighter than ||, so an entry is removed when it has Func 'D' and its Id
                // is in ItemList. It is also removed whenever ItemStatus is '2' or
                // DisplayObsoleteFlag is '1', whatever its Func. For example, an entry with Func
                // 'A' and ItemStatus '2' is removed, not re-read.
                if (ele.Func == "D" && queryBarcode != null && queryBarcode.Count() > 0 || ele.ItemStatus == "2" ||ele.DisplayObsoleteFlag=="1")
                {
                    if (queryBarcode != null && queryBarcode.Count() > 0)
                    {
                        // Only the first cached entry with that Id is removed from ItemList.
                        ItemList.Remove(queryBarcode.First());
                    }
                    // The barcode list drops the item and its barcode units too.
                    ItemBarcodeList = ItemBarcodeList.Where(a => a.Id != ele.Id).ToList();
                    // Moves on to the next item in objList; the lists are re-sorted after the loop.
                    continue;
                }

                // Func values other than 'D' and 'A' that pass the removal check change nothing.
                if (ele.Func == "A")
                {
                    // Re-reads the item through ItemDAO; when nothing comes back, the cached
                    // entry, if any, is left unchanged.
                    List<Item> list = new ItemDAO().SelectItem(branchId, ele.Id,"",true);
                    if (list != null && list.Count > 0)
                    {
                        // Only the first returned row is used: it replaces the cached entry, or is
                        // added when the Id was not cached yet.
                        Item item = list.First();
                        if (queryBarcode != null && queryBarcode.Count() > 0)
                        {
                            ItemList.Remove(queryBarcode.First());
                        }
                        ItemList.Add(item);
                        // The barcode list's entry of the item itself is replaced too; its barcode
                        // units keep their own entries.
                        ItemBarcodeList = ItemBarcodeList.Where(a => a.Id != ele.Id || a.IsItemBarcodeUnit).Concat(new[] { item }).ToList();
                    }
                }

            }
            // Both lists are re-sorted with the same codes as LoadCacheItemList, so added entries,
            // which were appended at the end, move to their sorted place.
            switch (stor)
            {
                case 1:
                    ItemList = ItemList.OrderBy(a => a.RetailPrice).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderBy(a => a.RetailPrice).ToList();
                    break;
                case 2:
                    ItemList = ItemList.OrderByDescending(a => a.RetailPrice).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderByDescending(a => a.RetailPrice).ToList();
                    break;
                default:
                    ItemList = ItemList.OrderBy(a => a.Id).ToList();
                    ItemBarcodeList = ItemBarcodeList.OrderBy(a => a.Id).ToList();
                    break;
            }
        }

        /// <summary>
        /// 排序列表
        /// </summary>
        /// <param name="stor"></param>
        public static void ItemListStor(int stor)
        {
            // Only ItemList is re-sorted; ItemBarcodeList keeps its previous order, so the two
            // lists can end up in different orders.
            switch (stor)
            {
                case 1:
                    ItemList = ItemList.OrderBy(a => a.RetailPrice).ToList();
                    break;
                case 2:
                    ItemList = ItemList.OrderByDescending(a => a.RetailPrice).ToList();
                    break;
                default:
                    ItemList = ItemList.OrderBy(a => a.Id).ToList();
                    break;
            }
        }
    }
}
