/*
 * Reads and writes retail item data in the local SQLite store. It covers item search by id,
 * barcode, alternate barcode, mnemonic code, class or brand; price lookup where a branch row
 * overrides the item's own price and a unit-barcode row overrides both; member price calculation;
 * batched branch price changes; and tab-separated text for a label printer. Most methods build SQL
 * by formatting text, doubling single quotes with EscapeSqlText on many arguments and inserting
 * pre-built IN lists as given, while three bind SQLiteParameter values. Several searches read
 * CacheInfo item lists instead of querying, so they see whatever those lists hold at call time.
 * The manage-scope test recurs throughout: an empty Branch.ManageScope admits every item,
 * otherwise the item or its parent must be listed in the scope's entries.
 */
using Quanerel.Core;
using VelleVel;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;

namespace MiraRen
{
    /// <summary>
    /// 商品表DAO
    /// </summary>
    public class ItemDAO : SQLiteHelper
    {
        #region 构造函数
        /// <summary>
        /// 构造函数，创建数据查询/更新对像赋初值。
        /// </summary>
        public ItemDAO()
            : base()
        {
            // Runs on every construction, so the connection string behind the static *_Base
            // helpers is set up before any query method is used on this instance. Every query
            // below goes through those helpers.
            SQLiteHelper.CreateConnectionString_Base();
        }
        #endregion

        #region 输入编号或助记码后按回车查询商品库存
        /// <summary>
        /// 按输入编号或助记码后按回车查询商品库存
        /// </summary>
        public List<Item> SearchItemInfo(string strWhere, string ItemBrandId, string ItemClsId, string beginPrice, string endPrice, string branchId, string type)
        {
            // The returned text is pasted in place of {1} in 'inner join {1} b on a.id=b.scopeid'.
            // It therefore has to work as a table source in a FROM clause and expose ScopeId and
            // ItemId columns.
            string managescopeStr = CommonDao.GetBranchManageScopeEntryStr(branchId);
            //促销商品表(按日期)
            string PromotionRetailPriceTableStr = string.Format(@"select b.ItemId,b.Barcode,b.PromotionPrice from
                (
                    SELECT max(FlowId) as maxFlowId,ItemId,Barcode
                    FROM Promotion A
                    LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
                    WHERE  PromotionFun = '6'
                        AND (A.BranchId ='' OR A.BranchId LIKE '%,{0},%' )	
                        AND (A.PromotionFlag='0' OR A.PromotionFlag='2' )  
	                    AND A.BeginDate<=datetime('{1}')
	                    AND A.EndDate>=datetime('{1}')
	                    AND substr(A.WeekdayStr, {2}+1 ,1)='1'
	                    AND A.BeginTime<='{3}'
	                    AND A.EndTime>='{3}'    
                        AND A.EffectFlag='1' AND A.ApproveFlag='1'
                    group by ItemId,Barcode
                ) a
                inner join PromotionEntry b on a.maxFlowId=b.FlowId
                "
                , branchId, DateTime.Now.ToString("yyyy-MM-dd"), ((int)DateTime.Now.DayOfWeek).ToString("d")
                , DateTime.Now.ToString("HHmm"));

            //会员促销商品表(按日期)
            string PromotionVipPriceTableStr = string.Format(@"select b.ItemId,b.Barcode,b.PromotionPrice from
                (
                    SELECT max(FlowId) as maxFlowId,ItemId,Barcode
                    FROM Promotion A
                    LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
                    WHERE  PromotionFun = '24'
                        AND (A.BranchId ='' OR A.BranchId LIKE '%,{0},%' )	
                        AND (A.PromotionFlag='0' OR A.PromotionFlag='2' )  
	                    AND A.BeginDate<=datetime('{1}')
	                    AND A.EndDate>=datetime('{1}')
	                    AND substr(A.WeekdayStr, {2}+1 ,1)='1'
	                    AND replace(B.StartTime,':','')<='{3}'
	                    AND replace(B.EndTime,':','')>='{3}'    
                        AND A.EffectFlag='1' AND A.ApproveFlag='1'
                    group by ItemId,Barcode
                ) a
                inner join PromotionEntry b on a.maxFlowId=b.FlowId
                "
                , branchId, DateTime.Now.ToString("yyyy-MM-dd"), ((int)DateTime.Now.DayOfWeek).ToString("d")
                , DateTime.Now.ToString("HHmm"));


            // Each promotion subquery above keeps, per ItemId and Barcode, the PromotionEntry with
            // the highest FlowId among effective, approved promotions running now. The inner join
            // back on FlowId then fetches that row's PromotionPrice. A promotion applies when
            // BranchId is empty or contains ',branchId,', and when its weekday string has '1' at
            // position DayOfWeek+1: Sunday (0) reads the first character and Wednesday (3) the
            // fourth. The time is compared as HHmm text, so 14:05 becomes '1405'. The retail table
            // takes the time window from the header; the member table takes it from each entry,
            // with colons stripped so '09:30' compares as '0930'.
            List<Item> itemList = new List<Item>();
            // First half of a UNION, with one row per unit barcode, so an item sold by piece and
            // by case yields a row for each barcode. A blank BarcodeName is replaced by the item
            // and unit names: 'Cola' and 'Case' give 'Cola(Case)'. A NULL BarcodeName falls back
            // to the item name, and EnName follows the same rule. Prices fall through unit-branch
            // row, unit row and item-branch row, ending at 0 for branchprice or at the item's own
            // price otherwise. The 'ItemId is not null' test makes the unit join act as an inner
            // join. Enabled='1' rows and PosSale='1' classes are excluded.
            string strsql = string.Format(@"
                            SELECT item.id,itembrand.name as brandName,
                                    Item.ItemClsId
                                    ,item.ProductPlace as ProductPlace    
                                    ,item.Size
                                   ,ifnull(ItemBarcodeUnit.Barcode,Item.Barcode)  as Barcode
	                               ,case when rtrim(ItemBarcodeUnit.BarcodeName) is null
			                                 then Item.name
			                                 else case when rtrim(ItemBarcodeUnit.BarcodeName) = ''
						                                   then Item.Name || '(' || Unit.Name || ')'
						                                   else ItemBarcodeUnit.BarcodeName
					                                  end
				                         end as Name
                                    ,case when rtrim(ItemBarcodeUnit.EnName) is null
			                                 then Item.EnName
			                                 else case when rtrim(ItemBarcodeUnit.EnName) = ''
						                                   then Item.EnName || '(' || Unit.EnName || ')'
						                                   else ItemBarcodeUnit.EnName
					                                  end
				                         end as EnName
                                   ,ifnull(ItemBarcodeUnitBranch.retailprice,ifnull(ItemBarcodeUnit.retailprice,ifnull(ItemBranch.retailprice,0))) as branchprice
                                   ,ifnull(ItemBarcodeUnitBranch.retailprice,ifnull(ItemBarcodeUnit.retailprice,ifnull( ItemBranch.retailprice ,item.retailprice))) retailprice
                                   ,ifnull(ItemBarcodeUnitBranch.vipprice,ifnull(ItemBarcodeUnit.vipprice,ifnull(itembranch.vipprice,item.vipprice))) vipprice
                                   ,item.mnemoniccode
                                   ,item.itemclsid
                                   ,case when ItemBarcodeUnit.Barcode isnull then 0 else 1 end as IsItemBarcodeUnit
                                   ,ItemBarcodeUnit.UnitFactor
                                   ,ifnull(item.BulkItemFlag,'0') as BulkItemFlag
                                   ,item.ItemStatus 
                                   ,(select count(0) from ReserveItemSetting E where ITEM.Id = E.ItemId and E.BranchId='{0}') IsReserve,
                                    POSAdjustPriceFlag
                         FROM ITEM
                         LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId='{0}'
                         INNER JOIN ItemCls ON Item.ItemClsId = ItemCls.ID
                         LEFT JOIN  ItemBarcodeUnit  on ITEM.id =  ItemBarcodeUnit.ItemId  
                         LEFT JOIN  Unit  on    ItemBarcodeUnit.UnitId = Unit.Id
                         LEFT JOIN  ItemBarcodeUnitBranch  on  ItemBarcodeUnitBranch.ItemId=   ItemBarcodeUnit.ItemId and  ItemBarcodeUnitBranch.Barcode=   ItemBarcodeUnit.Barcode and ItemBarcodeUnitBranch.BranchId='{0}'
                         left join itembrand on item.itembrandid=itembrand.id
                         
                             WHERE ItemCls.PosSale!='1' 
                                   and  ItemBarcodeUnit.ItemId is not null 
                                   and ifnull(ItemBarcodeUnit.Enable,'0') !='1'
                                   and ((select managescope 
                                           from branch 
                                          where branch.id='{0}') =''  or
                                        ( item.id in(  select b.ItemId 
                                                         from branch 
                                                   inner join branchmanagescope a on branch.managescope=  a.id
                                                   inner join {1} b on  a.id=b.scopeid   
                                                        where branch.id='{0}') ) or 
                                        ( item.PARENTID in(select b.ItemId 
                                                             from branch 
                                                       inner join branchmanagescope a on branch.managescope=  a.id
                                                       inner join {1} b on  a.id=b.scopeid   
                                                            where branch.id='{0}') )
                                       )  ", branchId, managescopeStr);
            // The search text is optional. When it is empty, neither half of the UNION is narrowed
            // by it, and only the brand, class, scope and price limits remain.
            if (!string.IsNullOrEmpty(strWhere))
            {
                if (type == "RetailItemSort")
                {
                    // The text matches when it starts the item id, ends the main barcode or any
                    // ItemBarcode alternate, or appears anywhere in the name, the mnemonic code or
                    // the unit barcode. For '123': id '1234', barcode '6900123' and mnemonic
                    // 'X123Y' all match, but id '0123' does not match on its id.
                    strsql += string.Format(@" and (item.id like '{0}%' or 
                                                item.barcode like  '%{0}' or 
                                                 item.name like '%{0}%' or      
                                                 item.id in (select ItemId from ItemBarcode where Barcode like '%{0}')  or      
                                                 item.mnemoniccode like '%{0}%'   or   ItemBarcodeUnit.Barcode  like '%{0}%') ", EscapeSqlText(strWhere));
                }
                else
                {
                    // Applies the same matching rules as the RetailItemSort branch for every other
                    // type value, including null.
                    strsql += string.Format(@" and (item.id like '{0}%' or 
                                                item.barcode like  '%{0}' or 
                                                 item.name like '%{0}%' or      
                                                 item.id in (select ItemId from ItemBarcode where Barcode like '%{0}')  or      
                                                 item.mnemoniccode like '%{0}%'   or   ItemBarcodeUnit.Barcode  like '%{0}%' ) ", EscapeSqlText(strWhere));
                }

            }
            // Brand and class limits are added per half, because each half of a UNION has its own
            // WHERE clause.
            if (!string.IsNullOrEmpty(ItemBrandId))
            {
                // Exact brand id match. The id is escaped before it is quoted.
                strsql = strsql + " and item.itembrandid='" + EscapeSqlText(ItemBrandId) + "' ";
            }
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                // Prefix match on the class id, so 'A1' also keeps items whose class id is 'A101'.
                strsql = strsql + " and item.itemclsid like '" + EscapeSqlText(ItemClsId) + "%' ";
            }
            // Uses UNION rather than UNION ALL, so a unit row and an item row that agree in every
            // column collapse into one. Columns of the two halves pair by position, so a column
            // added to one half must be added at the same place in the other.
            strsql += " union  ";
            // For DisplaySet and ReserveItem, everything built so far is discarded, including the
            // ' union ' just appended, leaving only the item-level half. The reset has to come
            // after the append so that no dangling UNION is left in the text.
            if (new string[] { "DisplaySet", "ReserveItem" }.Contains(type))
            {
                strsql = string.Empty;
            }
            // Second half, with one row per item using its own barcode and name, IsItemBarcodeUnit
            // 0 and UnitFactor 1. Here branchprice falls back to 0, and the retail and member
            // prices fall back to the item's values. There is no unit-barcode condition, so every
            // item that passes the class and scope checks appears here.
            strsql += string.Format(@"
                            SELECT item.id,itembrand.name as brandName 
                                   ,Item.ItemClsId
                                   ,item.ProductPlace as ProductPlace     
                                   ,item.Size
                                   ,item.barcode
                                   ,item.name
                                    ,item.enname
                                   ,ifnull(ItemBranch.retailprice,0) as branchprice
                                   ,ifnull( ItemBranch.retailprice ,item.retailprice) retailprice
                                   ,ifnull( itembranch.vipprice,item.vipprice) vipprice
                                   ,item.mnemoniccode
                                   ,item.itemclsid
                                   ,0 as  IsItemBarcodeUnit
                                   ,1 as  UnitFactor
                                   ,ifnull(item.BulkItemFlag,'0') as BulkItemFlag
                                   ,item.ItemStatus
                                   ,(select count(0) from ReserveItemSetting E where ITEM.Id = E.ItemId and E.BranchId='{0}') IsReserve,
                                    POSAdjustPriceFlag
                              FROM ITEM
                         LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId='{0}'
                         INNER JOIN ItemCls ON Item.ItemClsId = ItemCls.ID
                         left join itembrand on item.itembrandid=itembrand.id
                             WHERE ItemCls.PosSale!='1' 
                                   and ((select managescope 
                                           from branch 
                                          where branch.id='{0}') =''  or
                                        ( item.id in(  select b.ItemId 
                                                         from branch 
                                                   inner join branchmanagescope a on branch.managescope=  a.id
                                                   inner join {1} b on  a.id=b.scopeid   
                                                        where branch.id='{0}') ) or 
                                        ( item.PARENTID in(select b.ItemId 
                                                             from branch 
                                                       inner join branchmanagescope a on branch.managescope=  a.id
                                                       inner join {1} b on  a.id=b.scopeid   
                                                            where branch.id='{0}') )
                                       )  ", branchId, managescopeStr);
            if (!string.IsNullOrEmpty(strWhere))
            {
                // Same text match as the unit half, except that the unit-barcode test requires
                // exact equality against any ItemBarcodeUnit row of the item. Scanning a case
                // barcode therefore also returns the base item row, while a partial case barcode
                // does not.
                strsql += string.Format(@" and ((item.id like '{0}%' or 
                                                item.barcode like  '%{0}' or 
                                                 item.name like '%{0}%' or      
                                                 item.id in (select ItemId from ItemBarcode where Barcode like '%{0}')  or      
                                                 item.mnemoniccode like '%{0}%')  or   item.id in (select ItemId from ItemBarcodeUnit where Barcode = '{0}' )) ", EscapeSqlText(strWhere));
            }
            // Brand and class limits repeated for the item half, using the same exact and prefix
            // rules as above.
            if (!string.IsNullOrEmpty(ItemBrandId))
            {
                strsql = strsql + " and item.itembrandid='" + EscapeSqlText(ItemBrandId) + "' ";
            }
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                strsql = strsql + " and item.itemclsid like '" + EscapeSqlText(ItemClsId) + "%' ";
            }
            // DisplaySet keeps only top-level items. A row with a non-empty ParentId belongs under
            // another item and is dropped.
            if (type == "DisplaySet")
            {
                strsql += " and ifnull(item.ParentId,'')='' ";
            }
            // The price limits are kept apart and applied by the outer query to the merged rows'
            // resolved retailprice, so both halves are limited at once. 'where 1=1' lets each
            // limit start with ' and'.
            string whereItemBranch = " where 1=1 ";
            if (!string.IsNullOrEmpty(beginPrice))
            {
                // The bound is quoted and cast to REAL, so '5' compares as 5.0. In SQLite, text
                // that does not look like a number casts to 0.
                whereItemBranch = whereItemBranch + " and a.retailprice>= CAST('" + EscapeSqlText(beginPrice) + "' AS REAL) ";
            }
            if (!string.IsNullOrEmpty(endPrice))
            {
                whereItemBranch = whereItemBranch + " and a.retailprice<= CAST('" + EscapeSqlText(endPrice) + "' AS REAL) ";
            }
            // The outer query adds PromotionPrice, taking a member promotion price first, then a
            // retail promotion price, else 0. Both joins need the same ItemId and Barcode, so a
            // promotion entered for a case barcode reaches only that unit row. Rows come out by
            // id, with the shorter barcode first within an id, capped at 500.
            strsql = " select a.*,ifnull(ifnull(px.PromotionPrice,p.PromotionPrice),0) as PromotionPrice from ( " + strsql + ") a left join (" + PromotionVipPriceTableStr + ") px on a.Id=px.ItemId and a.Barcode=px.Barcode left join (" + PromotionRetailPriceTableStr + ") p on a.Id=p.ItemId and a.Barcode=p.Barcode" + whereItemBranch + " order by id asc, length(a.barcode) asc limit 500  ";
            // The using block disposes the reader after every row has been copied into an Item.
            using (IDataReader dr = SQLiteHelper.ExecuteReader_Base(strsql))
            {
                while (dr.Read())
                {
                    Item item = new Item();
                    item.Id = BaseUtil.VarToStr(dr["id"]);
                    item.BarCode = BaseUtil.VarToStr(dr["barcode"]);
                    item.ItemName = BaseUtil.VarToStr(dr["name"]);
                    item.ItemSize = BaseUtil.VarToStr(dr["Size"]);
                    item.ItemEnName = BaseUtil.VarToStr(dr["enname"]);
                    item.ItemClsId = BaseUtil.VarToStr(dr["ItemClsId"]);
                    item.BranchPrice = BaseUtil.VarToFloat(dr["branchprice"]);
                    item.RetailPrice = BaseUtil.VarToFloat(dr["retailprice"]);
                    item.PromotionPrice = BaseUtil.VarToFloat(dr["PromotionPrice"]);
                    item.ViplPrice = BaseUtil.VarToFloat(dr["vipprice"]);
                    item.MnemonicCode = BaseUtil.VarToStr(dr["mnemoniccode"]);
                    // The CASE expressions deliver IsItemBarcodeUnit as 0 or 1, which is turned
                    // into a bool here.
                    item.IsItemBarcodeUnit = BaseUtil.VarToBool(dr["IsItemBarcodeUnit"]);
                    item.UnitFactor = BaseUtil.VarToFloat(dr["UnitFactor"]);
                    item.BulkItemFlag = BaseUtil.VarToStr(dr["BulkItemFlag"]);
                    item.ItemBrandName = BaseUtil.VarToStr(dr["BrandName"]);
                    item.ProductPlace = BaseUtil.VarToStr(dr["ProductPlace"]);
                    item.ItemStatus = BaseUtil.VarToStr(dr["ItemStatus"]);
                    // IsReserve arrives as a count of this branch's ReserveItemSetting rows for
                    // the item, and any count above 0 sets the flag.
                    item.IsReserve = BaseUtil.VarToInt(dr["IsReserve"]) > 0;
                    item.POSAdjustPriceFlag = BaseUtil.VarToStr(dr["POSAdjustPriceFlag"]);
                    itemList.Add(item);
                }
            }

            // The list is never null; it is empty when nothing matches.
            return itemList;

        }
        #endregion

        #region 根据查询条件查询商品信息
        /// <summary>
        /// 根据查询条件查询商品信息
        /// </summary>
        public List<Item> GetItemInfoByIds(string Ids, string branchId)
        {
            // The Format arguments fill {0} with the branch id, {1} with Ids and {2} with the
            // scope table source. Ids goes in as given, so the caller passes quoted,
            // comma-separated ids such as 'A1','A2'.
            string managescopeStr = CommonDao.GetBranchManageScopeEntryStr(branchId);

            List<Item> itemList = new List<Item>();
            // Leaves out items with ItemStatus '2' and classes with PosSale '1', and applies the
            // same manage-scope rule as the search. A child item with an empty Size takes its
            // parent's Size through the correlated subquery.
            string strsql = string.Format(@"
                            SELECT item.id
                                   ,item.barcode
                                   ,item.name
                                   ,ifnull(ItemBranch.retailprice,0) as branchprice
                                   ,ifnull( ItemBranch.retailprice ,item.retailprice) retailprice
                                   ,ifnull( itembranch.vipprice,item.vipprice) vipprice
                                   ,item.mnemoniccode
                                   ,item.itemclsid
                                   ,item.ValuationFlag,item.StockFlag
                                   ,case when IFNULL(item.ParentId,'')!='' and IFNULL(item.Size,'')='' then (select Size from item where id=item.ParentId) else item.Size end as Size
                              FROM ITEM
                         LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId='{0}'
                        INNER JOIN ItemCls ON Item.ItemClsId = ItemCls.ID
                             WHERE Item.ItemStatus != '2'  
                                   AND ItemCls.PosSale!='1' 
                                   and ((select managescope 
                                           from branch 
                                          where branch.id='{0}') =''  or
                                        ( item.id in(  select b.ItemId 
                                                         from branch 
                                                   inner join branchmanagescope a on branch.managescope=  a.id
                                                   inner join {2} b on  a.id=b.scopeid   
                                                        where branch.id='{0}') ) or 
                                        ( item.PARENTID in(select b.ItemId 
                                                             from branch 
                                                       inner join branchmanagescope a on branch.managescope=  a.id
                                                       inner join {2} b on  a.id=b.scopeid   
                                                            where branch.id='{0}') )
                                       ) and item.id in ({1})", branchId, Ids, managescopeStr);

            using (IDataReader dr = SQLiteHelper.ExecuteReader_Base(strsql))
            {
                while (dr.Read())
                {
                    // ItemClsId, ValuationFlag, StockFlag and Size use ToString, which turns a
                    // NULL column into an empty string.
                    itemList.Add(new Item()
                    {
                        Id = BaseUtil.VarToStr(dr["id"]),
                        BarCode = BaseUtil.VarToStr(dr["barcode"]),
                        ItemName = BaseUtil.VarToStr(dr["name"]),
                        BranchPrice = BaseUtil.VarToFloat(dr["branchprice"]),
                        RetailPrice = BaseUtil.VarToFloat(dr["retailprice"]),
                        ViplPrice = BaseUtil.VarToFloat(dr["vipprice"]),
                        ItemClsId = dr["itemclsid"].ToString(),
                        ValuationFlag = dr["ValuationFlag"].ToString(),
                        StockFlag = dr["StockFlag"].ToString(),
                        ItemSize = dr["Size"].ToString(),
                        MnemonicCode = BaseUtil.VarToStr(dr["mnemoniccode"])
                    });
                }
            }

            return itemList;

        }
        #endregion

        #region 根据商品类别ID查找商品
        /// <summary>
        ///获取目标商品类别下以及下级类别下的商品档案
        /// </summary>
        public IEnumerable<Item> ListByCls(string ClsID, bool SelectBarcodeUnit, bool onlySaleReserveItem)
        {
            List<Item> list = new List<Item>();
            // SelectBarcodeUnit selects CacheInfo.ItemBarcodeList; otherwise CacheInfo.ItemList is
            // used. Either list is copied into a new List first, so the filters run on a snapshot
            // taken at this call.
            if (SelectBarcodeUnit)
            {
                List<Item> clone = new List<Item>();
                clone.AddRange(CacheInfo.ItemBarcodeList.ToArray());
                // The class match prepends a comma to the item's class id and looks for ',' +
                // ClsID inside it. ClsID must therefore be a prefix of the class id, or of a part
                // after a comma: ItemClsId '0102' matches '01' but not '02'. An empty ClsID keeps
                // everything. AsParallel without AsOrdered may return items in a different order
                // from the cache.
                list = String.IsNullOrEmpty(ClsID) ? clone.AsParallel().ToList() : clone.AsParallel().Where(t => ("," + t.ItemClsId).Contains("," + ClsID)).ToList();
                if (onlySaleReserveItem)
                {
                    // The reserve filter applies only on this unit-barcode path; the ItemList path
                    // below does not read onlySaleReserveItem.
                    list = list.Where(i => i.IsReserve).ToList();
                }
                return list;
            }
            else
            {
                List<Item> clone = new List<Item>();
                clone.AddRange(CacheInfo.ItemList.ToArray());
                if (String.IsNullOrEmpty(ClsID))
                {
                    list = clone.AsParallel().ToList();
                }
                else
                {
                    list = clone.AsParallel().Where(t => ("," + t.ItemClsId).Contains("," + ClsID)).ToList();
                }
                return list;
            }
        }
        #endregion

        #region 商品查询按品牌
        /// <summary>
        /// 按品牌查询
        /// </summary>
        public IEnumerable<Item> ListByBrand(string BrandID)
        {
            // Works on a snapshot copy of CacheInfo.ItemList, like the class search.
            List<Item> list = new List<Item>();
            List<Item> clone = new List<Item>();
            clone.AddRange(CacheInfo.ItemList.ToArray());
            // Items with ItemStatus '2' are always left out. An empty BrandID keeps every other
            // item; otherwise ItemBrandId must equal it exactly, with case significant.
            if (String.IsNullOrEmpty(BrandID))
            {
                list = clone.Where(t => t.ItemStatus != "2").ToList();
            }
            else
            {
                list = clone.Where(t => t.ItemBrandId == BrandID && t.ItemStatus != "2").ToList();
            }
            return list;
        }
        #endregion

        #region 根据查询条件查询商品信息
        /// <summary>
        /// 根据查询条件查询商品信息
        /// </summary>
        public List<Item> SelectItem(string branchId, string itemid = "", string ItemBarCode = "", bool IsSearchManagescope = true, string itemName = "", string itemIdStr = "", bool ContainChildItem = false, bool isYsJustByBarcode = false)
        {
            List<Item> itemList = new List<Item>();
            // Selects every item whose DisplayObsoleteFlag is not '1' and whose UnitId finds a
            // Unit row, because the inner join to unit drops the rest. A child item takes its
            // parent's ValuationFlag. BranchPrice is 0 without a branch row, while RetailPrice and
            // Vipprice fall back to the item's values.
            string strsql = string.Format(@"SELECT a.Id
	                                                   ,a.Name
	                                                   ,A.Barcode
                                                       ,A.SubName
	                                                   ,A.ItemBrandId
	                                                   ,A.ItemClsId
                                                       ,A.ItemSupId
	                                                   ,A.RetailSetPriceFlag
	                                                   ,A.MinRetailPrice
	                                                   ,A.POSBargainingFlag
	                                                   ,A.ItemStatus
                                                       ,A.POSAdjustPriceFlag
	                                                   ,A.POSDiscountFlag
	                                                   ,A.POSVipDiscountFlag
	                                                   ,A.POSPresentFlag
                                                       ,A.POSSalesFlag
	                                                   ,A.PickUpType
                                                       ,A.POSSwapFlag
                                                       ,(case ifnull(a.ParentId,'')     
                                                         when '' then ValuationFlag 
                                                                 else (select ValuationFlag from item where Id=(a.ParentId))  
                                                         end ) ValuationFlag 
	                                                   ,A.FreshFlag
	                                                   ,A.MnemonicCode
	                                                   ,A.UnitId
	                                                   ,A.StockFlag
                                                       ,unit.name UnitName
                                                       ,ifnull(B.retailprice,0) as BranchPrice 
	                                                   ,CAST(IFNULL(B.RetailPrice,A.RetailPrice) as double) AS RetailPrice
                                                       ,IFNULL(B.Vipprice,A.Vipprice) AS Vipprice
                                                       ,ServesItemFlag
                                                       ,A.IntegralFlag
                                                       ,A.IntegralScore
                                                       ,A.Size
                                                       ,A.DeliveryUnitFactor
                                                       ,A.PosPrintFlag
                                                       ,A.SerialNumberFlag
                                                       ,A.PurchasePrice
                                                       ,A.ParentId
                                                       ,A.DayClearFlag  
                                                       ,A.DisplayObsoleteFlag
                                                       ,C.Name as ItemClsName
                                                       ,d.Name as ItemBrandName
                                                       ,A.BulkItemFlag
                                                       ,A.BatchMGTFlag
                                                       ,A.ShelfLife
                                                       ,DeliveryFactor
                                                        ,A.EnName
                                                       ,A.SalesTaxRate
                                                        ,(select count(0) from ReserveItemSetting E where A.Id = E.ItemId and E.BranchId='{0}') IsReserve,A.OpenBoxState
	   	                                          FROM Item A
                                             inner join unit on A.unitid = unit.id    
		                                     LEFT JOIN ItemBranch B ON A.Id=B.ItemId and b.BranchId='{0}'    
                                             left join ItemCls C on a.ItemClsId = c.Id
		                                     left join ItemBrand D  on  a.ItemBrandId  = d.Id
                                                WHERE ifnull(A.DisplayObsoleteFlag,'') !='1'", branchId);
            // Only one key filter applies, in this priority: itemid, then ItemBarCode, then
            // itemIdStr. With ContainChildItem, the id test widens to children, so 'A1' also
            // returns items whose ParentId is 'A1'. With none of the three set, no key filter is
            // added.
            if (!string.IsNullOrEmpty(itemid))
            {
                strsql = strsql + " AND (A.id ='" + EscapeSqlText(itemid.Trim()) + "' " + (ContainChildItem ? " or A.Id in (select Id from Item where ParentId ='" + EscapeSqlText(itemid.Trim()) + "' )" : "") + ") ";
            }
            else if (!string.IsNullOrEmpty(ItemBarCode))
            {
                // Exact match on the main barcode only; alternate and unit barcodes are not
                // searched here.
                strsql = strsql + " AND A.Barcode ='" + EscapeSqlText(ItemBarCode.Trim()) + "' ";
            }
            else if (!string.IsNullOrEmpty(itemIdStr))
            {
                // itemIdStr is inserted as given, so it must already be a quoted, comma-separated
                // list.
                strsql = strsql + " AND A.id in (" + itemIdStr.Trim() + ") ";
            }
            string scopeWhere = "";
            // The scope condition is appended here and also kept in scopeWhere, because the name
            // alternative below needs its own copy.
            if (IsSearchManagescope)
            {
                string managescope = CommonDao.GetBranchManageScopeEntryWhereStr(branchId);
                scopeWhere = managescope;
                strsql += managescope;
            }
            if (!string.IsNullOrEmpty(itemName))
            {
                // Appended with OR, which binds more loosely than the AND chain, so this group is
                // an alternative to all the conditions above. That is why it repeats the
                // DisplayObsoleteFlag test and the scope text. With itemid 'A1' and itemName
                // 'Milk', the result holds A1 plus every visible item named exactly 'Milk'.
                strsql = strsql + " OR (A.Name ='" + EscapeSqlText(itemName.Trim()) + "' AND ifnull(A.DisplayObsoleteFlag,'') !='1'" + scopeWhere + ") ";
            }
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(strsql, null);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // For these item-level rows UnitFactor is fixed at 1 and MnemonicCode is
                    // upper-cased. POSVipDiscountFlag and OpenBoxState are true only for '1', and
                    // HidActualPrice is filled from PurchasePrice.
                    itemList.Add(new Item()
                    {
                        Id = dt.Rows[i]["Id"].ToString().Trim(),
                        ItemName = dt.Rows[i]["Name"].ToString(),
                        BarCode = dt.Rows[i]["Barcode"].ToString(),
                        SubName = dt.Rows[i]["SubName"].ToString(),
                        ItemBrandId = dt.Rows[i]["ItemBrandId"].ToString(),
                        ItemClsId = dt.Rows[i]["ItemClsId"].ToString(),
                        ItemSupId = dt.Rows[i]["ItemSupId"].ToString(),
                        RetailSetPriceFlag = dt.Rows[i]["RetailSetPriceFlag"].ToString(),
                        MinRetailPrice = BaseUtil.VarToFloat(dt.Rows[i]["MinRetailPrice"].ToString()),
                        POSBargainingFlag = dt.Rows[i]["POSBargainingFlag"].ToString(),
                        ItemStatus = dt.Rows[i]["ItemStatus"].ToString(),
                        POSAdjustPriceFlag = dt.Rows[i]["POSAdjustPriceFlag"].ToString(),
                        POSDiscountFlag = dt.Rows[i]["POSDiscountFlag"].ToString(),
                        POSVipDiscountFlag = BaseUtil.VarToStr(dt.Rows[i]["POSVipDiscountFlag"]).Equals("1"),
                        POSPresentFlag = dt.Rows[i]["POSPresentFlag"].ToString(),
                        POSSalesFlag = dt.Rows[i]["POSSalesFlag"].ToString(),
                        PickUpType = dt.Rows[i]["PickUpType"].ToString(),
                        ValuationFlag = dt.Rows[i]["ValuationFlag"].ToString(),
                        FreshFlag = dt.Rows[i]["FreshFlag"].ToString(),
                        MnemonicCode = dt.Rows[i]["MnemonicCode"].ToString().ToUpper(),
                        UnitId = dt.Rows[i]["UnitId"].ToString(),
                        StockFlag = dt.Rows[i]["StockFlag"].ToString(),
                        BranchPrice = BaseUtil.VarToFloat(dt.Rows[i]["BranchPrice"].ToString()),
                        RetailPrice = BaseUtil.VarToFloat(dt.Rows[i]["RetailPrice"].ToString()),
                        ViplPrice = BaseUtil.VarToFloat(dt.Rows[i]["Vipprice"].ToString()),
                        UnitName = dt.Rows[i]["UnitName"].ToString(),
                        ServesItemFlag = dt.Rows[i]["ServesItemFlag"].ToString(),
                        IntegralFlag = dt.Rows[i]["IntegralFlag"].ToString(),
                        IntegralScore = BaseUtil.VarToFloat(dt.Rows[i]["IntegralScore"].ToString()),
                        POSSwapFlag = dt.Rows[i]["POSSwapFlag"].ToString(),
                        ItemSize = dt.Rows[i]["Size"].ToString(),
                        DeliverySize = dt.Rows[i]["DeliveryUnitFactor"].ToString(),
                        PosPrintFlag = dt.Rows[i]["PosPrintFlag"].ToString(),
                        SerialNumberFlag = dt.Rows[i]["SerialNumberFlag"].ToString(),
                        PurchasePrice = BaseUtil.VarToFloat(dt.Rows[i]["PurchasePrice"].ToString()),
                        ParentId = dt.Rows[i]["ParentId"].ToString(),
                        DayClearFlag = dt.Rows[i]["DayClearFlag"].ToString(),
                        DisplayObsoleteFlag = dt.Rows[i]["DisplayObsoleteFlag"].ToString(),
                        ItemClsName = dt.Rows[i]["ItemClsName"].ToString(),
                        ItemBrandName = dt.Rows[i]["ItemBrandName"].ToString(),
                        BulkItemFlag = dt.Rows[i]["BulkItemFlag"].ToString(),
                        BatchMGTFlag = dt.Rows[i]["BatchMGTFlag"].ToString(),
                        ShelfLife = dt.Rows[i]["ShelfLife"].ToString(),
                        UnitFactor = 1,
                        IsReserve = BaseUtil.VarToInt(dt.Rows[i]["IsReserve"].ToString()) > 0,
                        DeliveryFactor = dt.Rows[i]["DeliveryFactor"].ToString(),
                        ItemEnName = BaseUtil.VarToStr(dt.Rows[i]["EnName"]),
                        SalesTaxRate = BaseUtil.VarToFloat(dt.Rows[i]["SalesTaxRate"]),
                        HidActualPrice = BaseUtil.VarToFloat(dt.Rows[i]["PurchasePrice"].ToString()),
                        OpenBoxState = BaseUtil.VarToStr(dt.Rows[i]["OpenBoxState"]).Equals("1")
                    });
                }
            }
            return itemList;

        }
        #endregion

        #region 根据查询条件查询商品的条码单位
        /// <summary>
        /// 根据查询条件查询商品的条码单位
        /// </summary>
        public List<Item> SelectItemBarcodeUnitList(string ItemBarCode)
        {
            List<Item> itemList = new List<Item>();
            // ItemBarCode goes into 'Barcode in ({0})' as given, so it must be a quoted,
            // comma-separated barcode list. Each returned Item carries only the owning item id,
            // the unit barcode and its EnName.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@"
                select ItemId,Barcode,BarcodeName,EnName
                from ItemBarcodeUnit where Barcode in({0})", ItemBarCode), null);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    itemList.Add(new Item()
                    {
                        Id = dr["ItemId"].ToString().Trim(),
                        BarCode = BaseUtil.VarToStr(dr["Barcode"]),
                        ItemEnName = BaseUtil.VarToStr(dr["EnName"])
                    });
                }
            }
            return itemList;
        }

        /// <summary>
        /// 根据查询条件查询商品信息
        /// </summary>
        public List<Item> SelectItemBarcodeUnit(string branchId, string ItemBarCode, string itemid = "", bool IsSearchManagescope = true, string itemName = "")
        {
            string managescopeStr = CommonDao.GetBranchManageScopeEntryStr(branchId);
            List<Item> itemList = new List<Item>();
            // Derived table A merges every item (UnitFactor '1', with item and item-branch prices)
            // with the unit-barcode rows whose barcode equals ItemBarCode (with unit and
            // unit-branch prices, and BarcodeName as the name). UNION ALL pairs columns by
            // position, so both halves list them in the same order. The outer query drops
            // ItemStatus '2' and rows whose UnitId has no Unit row, and takes ValuationFlag from
            // the parent for child items.
            string strsql = string.Format(@"SELECT a.Id
	                                                   ,a.Name
	                                                   ,A.Barcode
	                                                   ,A.ItemBrandId
	                                                   ,A.ItemClsId
                                                       ,(case ifnull(a.ParentId,'')     
                                                         when '' then ValuationFlag 
                                                                 else (select ValuationFlag from item where Id=(a.ParentId))  
                                                         end ) ValuationFlag 
                                                        ,A.BranchPrice
                                                        ,A.RetailPrice
                                                        ,A.MinRetailPrice
                                                        ,A.Vipprice,UnitFactor
	   	                                          FROM 
                                             (select Id,Name,Barcode,ItemBrandId,ItemClsId,ParentId,ValuationFlag,UnitId,a.ItemStatus,'1' UnitFactor,
                                                        ifnull(B.retailprice,0) as BranchPrice 
	                                                   ,IFNULL(B.RetailPrice,A.RetailPrice) AS RetailPrice
                                                        ,IFNULL(A.MinRetailPrice,0) AS MinRetailPrice
                                                       ,IFNULL(B.Vipprice,A.Vipprice) AS Vipprice from Item A
                                                    LEFT JOIN ItemBranch B ON A.Id=B.ItemId and b.BranchId='{0}'  
                                                union all
                                              select Item.Id,ItemBarcodeUnit.BarcodeName,ItemBarcodeUnit.Barcode,Item.ItemBrandId,Item.ItemClsId,Item.ParentId,Item.ValuationFlag,ItemBarcodeUnit.UnitId,Item.ItemStatus,ItemBarcodeUnit.UnitFactor,
                                                  ifnull(ItemBarcodeUnitBranch.retailprice,0) as BranchPrice 
	                                              ,IFNULL(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice
                                                  ,IFNULL(ItemBarcodeUnit.MinRetailPrice,0) AS MinRetailPrice
                                                  ,IFNULL(ItemBarcodeUnitBranch.Vipprice,ItemBarcodeUnit.Vipprice) AS Vipprice
                                                from ItemBarcodeUnit
                                              inner join  Item on ItemBarcodeUnit.ItemId=Item.Id
                                              left join ItemBarcodeUnitBranch on ItemBarcodeUnit.ItemId=ItemBarcodeUnitBranch.ItemId and ItemBarcodeUnit.Barcode=ItemBarcodeUnitBranch.Barcode and ItemBarcodeUnitBranch.BranchId='{0}' 
                                                where ItemBarcodeUnit.Barcode='{1}'
                                              )A
                                            inner join unit on A.unitid = unit.id     
		                                      
                                                WHERE A.ItemStatus != '2'", branchId, EscapeSqlText(ItemBarCode));
            string scopeWhere = "";
            if (IsSearchManagescope)
            {
                // The scope here comes from the branch's ManageScope id via BranchDao, and an
                // empty value means no scope filter. Otherwise the item, or its parent when
                // ParentId is set, must be listed under that scope id in the table source from
                // GetBranchManageScopeEntryStr.
                string Managescope = new BranchDao().Load(branchId).Managescope;
                if (!string.IsNullOrEmpty(Managescope))
                {
                    scopeWhere = string.Format(@" and  (case ifnull(A.ParentId,'') when '' then A.Id  else A.ParentId end) in ( SELECT ItemId FROM {1} BranchManageScopeEntry where ScopeId ='{0}'  ) ", Managescope, managescopeStr);
                    strsql += scopeWhere;
                }
            }
            // Each key given narrows the merged rows further; unlike SelectItem, id and barcode
            // can both apply at once.
            if (!string.IsNullOrEmpty(itemid))
            {
                strsql = strsql + " AND A.id ='" + EscapeSqlText(itemid.Trim()) + "' ";
            }
            // This barcode test runs on the merged rows. An item row survives only if the item's
            // own Barcode equals ItemBarCode, while unit rows already passed the same test inside
            // the union.
            if (!string.IsNullOrEmpty(ItemBarCode))
            {
                strsql = strsql + " AND A.Barcode ='" + EscapeSqlText(ItemBarCode.Trim()) + "' ";
            }
            if (!string.IsNullOrEmpty(itemName))
            {
                // OR alternative on the name, repeating the status and scope tests for the same
                // precedence reason as in SelectItem.
                strsql = strsql + " OR (A.Name ='" + EscapeSqlText(itemName.Trim()) + "' AND A.ItemStatus != '2'" + scopeWhere + ") ";
            }
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(strsql, null);
            // Only the first row is mapped, so the list holds zero or one entry. With no ORDER BY,
            // SQLite decides which row comes first when both an item barcode and a unit barcode
            // match.
            if (dt != null && dt.Rows.Count > 0)
            {
                itemList.Add(new Item()
                {
                    Id = dt.Rows[0]["Id"].ToString().Trim(),
                    ItemName = dt.Rows[0]["Name"].ToString(),
                    BarCode = dt.Rows[0]["Barcode"].ToString(),
                    ItemBrandId = dt.Rows[0]["ItemBrandId"].ToString(),
                    ItemClsId = dt.Rows[0]["ItemClsId"].ToString(),
                    MinRetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["MinRetailPrice"].ToString()),
                    ValuationFlag = dt.Rows[0]["ValuationFlag"].ToString(),
                    BranchPrice = BaseUtil.VarToFloat(dt.Rows[0]["BranchPrice"].ToString()),
                    RetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["RetailPrice"].ToString()),
                    ViplPrice = BaseUtil.VarToFloat(dt.Rows[0]["Vipprice"].ToString()),
                    UnitFactor = BaseUtil.VarToFloat(dt.Rows[0]["UnitFactor"].ToString())
                });
            }
            return itemList;

        }
        #endregion

        #region 根据商品编码查询
        /// <summary>
        /// 根据查询条件查询商品信息
        /// </summary>
        public List<string> SelectItemList(string str, string mnemonicCode_Flag, bool IsShowGrade, bool IsBarcodeEndsWith, string freshFlag = "", bool onlySaleReserveItem = false, bool IsMcodeFresh = false)
        {
            // Returns item ids for a scanned or typed code. It tries alternate barcodes in
            // ItemBarcode first, then item barcodes, item ids and mnemonic codes in the cache. The
            // id and mnemonic steps run only while nothing has been found.
            List<string> list = new List<string>();
            string strsql = string.Format(@" select ItemId
                                               from ItemBarcode 
                                              where Barcode = '{0}' ", EscapeSqlText(str));
            // IsBarcodeEndsWith switches the alternate-barcode lookup to a suffix match, so '0123'
            // finds '6900123'.
            if (IsBarcodeEndsWith)
            {
                strsql = string.Format(@" select ItemId
                                               from ItemBarcode 
                                              where Barcode like '%{0}' ", EscapeSqlText(str));
            }
            // Candidates come from a snapshot of CacheInfo.ItemList, narrowed to the given
            // FreshFlag when freshFlag is set and to IsReserve items when onlySaleReserveItem is
            // true. Every later step matches only within these candidates.
            List<Item> newList = new List<Item>();
            List<Item> clone = new List<Item>();
            clone.AddRange(CacheInfo.ItemList.ToArray());
            if (string.IsNullOrEmpty(freshFlag))
            {
                newList.AddRange(clone);
            }
            else
            {
                newList.AddRange(clone.Where(i => i.FreshFlag == freshFlag).ToList());
            }
            if (onlySaleReserveItem)
            {
                newList = newList.Where(i => i.IsReserve).ToList();
            }
            DataTable clsDt = SQLiteHelper.ExecuteDataTable_Base(strsql, null);
            // An ItemBarcode hit counts only if its ItemId is among the candidates, compared
            // case-insensitively, and, unless IsShowGrade is set, that candidate has no ParentId.
            // At most 10 such ids are kept, in the order the query returned them.
            if (clsDt != null && clsDt.Rows.Count > 0)
            {
                //条码对应商品类别
                list = clsDt.Rows.Cast<DataRow>().Where(a =>
                    newList.AsParallel().Count(
                    b => b.Id.ToUpper() == BaseUtil.VarToStr(a["itemid"]).ToUpper()
                          && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(b.ParentId)))
                        ) > 0).Select(a => a["itemId"].ToString()).Take(10).ToList();
            }
            //编码
            if (list.Count() == 0)
            {
                // When ItemBarcode gave nothing, the candidates' own barcodes are matched, exactly
                // or by suffix as IsBarcodeEndsWith says, with both sides upper-cased.
                list = newList.AsParallel().Where(a =>
                    (IsBarcodeEndsWith ? a.BarCode.ToUpper().EndsWith(str.ToUpper()) : a.BarCode.ToUpper() == str.ToUpper()
                        ) && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                    ).Select(b => b.Id).ToList();
            }
            else
            {
                // When alternate barcodes already matched, candidates whose own barcode equals the
                // code exactly are appended too. The suffix option is not used on this path.
                foreach (string item in newList.AsParallel().Where(a =>
                    a.BarCode.ToUpper() == str.ToUpper()
                 && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                ).Select(b => b.Id).ToList())
                {
                    list.Add(item);
                }
            }
            //商品档案ID
            if (list.Count() == 0)
            {
                // If still empty, the code is treated as an item id, case-insensitively, so 'a1'
                // finds 'A1'.
                list = newList.AsParallel().Where(a =>
                a.Id.ToUpper() == str.ToUpper()
                && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                ).Select(b => b.Id).ToList();
            }
            if (list.Count() == 0)
            {
                // Last resort, only when mnemonicCode_Flag is '1'. It collects ids whose mnemonic
                // equals the code, then those starting with it, then those containing it,
                // appending the groups in that order. 'MLK' lands in all three groups for an item
                // with mnemonic 'MLK', and Distinct removes the repeats. With IsMcodeFresh, only
                // FreshFlag '1' items are searched. Any other flag value yields no ids.
                List<string> mnemonicMatchIds = new List<string>();
                mnemonicMatchIds.AddRange(newList.AsParallel().Where(c => (IsMcodeFresh && mnemonicCode_Flag == "1") ? c.FreshFlag == "1" : true).Where(a =>
                    mnemonicCode_Flag == "1" && a.MnemonicCode.ToUpper().Equals(str.ToUpper())
                && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                ).Select(b => b.Id).ToList());
                mnemonicMatchIds.AddRange(newList.AsParallel().Where(c => (IsMcodeFresh && mnemonicCode_Flag == "1") ? c.FreshFlag == "1" : true).Where(a =>
                    mnemonicCode_Flag == "1" && a.MnemonicCode.ToUpper().StartsWith(str.ToUpper())
                && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                ).Select(b => b.Id).ToList());
                mnemonicMatchIds.AddRange(newList.AsParallel().Where(c => (IsMcodeFresh && mnemonicCode_Flag == "1") ? c.FreshFlag == "1" : true).Where(a =>
                    mnemonicCode_Flag == "1" && a.MnemonicCode.ToUpper().Contains(str.ToUpper())
                && (IsShowGrade || (!IsShowGrade && string.IsNullOrEmpty(a.ParentId)))
                ).Select(b => b.Id).ToList());
                list = mnemonicMatchIds.Distinct().ToList();
            }
            // At most 1000 ids are returned, whichever step produced them.
            return list.Take(1000).ToList();
        }

        #endregion

        #region 根据条码查询
        /// <summary>
        /// 根据查询条件查询商品信息
        /// </summary>
        public ItemBarcodeUnit SelectItemBarcodeUnit(string barcode, string branchId)
        {

            // Stays null when no unit barcode matches; otherwise it holds the first matching row.
            ItemBarcodeUnit itemBarcodeUnit = null;
            // The barcode comparison is case-insensitive: the argument is lower-cased before
            // escaping and the column goes through LOWER, so 'ab12' finds 'AB12'. Each price uses
            // this branch's ItemBarcodeUnitBranch value when present, else the unit barcode's own.
            // The exception is BranchPrice, which is 0 without a branch row. The inner join drops
            // unit barcodes whose UnitId has no Unit row.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select ItemBarcodeUnit.ItemId,ItemBarcodeUnit.Barcode as Barcode,ItemBarcodeUnit.unitId ,BarcodeName,Unitfactor,
                                             ifnull(ItemBarcodeUnitBranch.retailprice,0) as BranchPrice, 
	                                         IFNULL(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice,
                                             ItemBarcodeUnit.MinRetailPrice,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice,ItemBarcodeUnit.VipPrice) AS VipPrice,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice2,ItemBarcodeUnit.VipPrice2) AS VipPrice2,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice3,ItemBarcodeUnit.VipPrice3) AS VipPrice3,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice4,ItemBarcodeUnit.VipPrice4) AS VipPrice4,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice5,ItemBarcodeUnit.VipPrice5) AS VipPrice5,
                                             unit.Name as unitName,ItemBarcodeUnit.IntegralFlag,ItemBarcodeUnit.Enable
                                             from ItemBarcodeUnit 
                                             inner join unit on  ItemBarcodeUnit.unitid = unit.id
                                             left join ItemBarcodeUnitBranch on ItemBarcodeUnitBranch.itemId =ItemBarcodeUnit.ItemId 
                                             and  ItemBarcodeUnitBranch.Barcode =ItemBarcodeUnit.Barcode and ItemBarcodeUnitBranch.BranchId='{1}' 
                                             where LOWER(ItemBarcodeUnit.Barcode) ='{0}' ", EscapeSqlText(barcode.ToLower()), branchId), null);

            if (dt != null && dt.Rows.Count > 0)
            {
                itemBarcodeUnit = new ItemBarcodeUnit();
                itemBarcodeUnit.Id = dt.Rows[0]["ItemId"].ToString();
                itemBarcodeUnit.UnitId = dt.Rows[0]["UnitId"].ToString();
                itemBarcodeUnit.BarCode = BaseUtil.VarToStr(dt.Rows[0]["Barcode"]);
                itemBarcodeUnit.MinRetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["MinRetailPrice"]);
                itemBarcodeUnit.RetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["RetailPrice"]);
                itemBarcodeUnit.UnitFactor = BaseUtil.VarToFloat(dt.Rows[0]["Unitfactor"]);
                itemBarcodeUnit.VipPrice = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice"]);
                itemBarcodeUnit.VipPrice2 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice2"]);
                itemBarcodeUnit.VipPrice3 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice3"]);
                itemBarcodeUnit.VipPrice4 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice4"]);
                itemBarcodeUnit.VipPrice5 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice5"]);
                itemBarcodeUnit.UnitName = dt.Rows[0]["unitName"].ToString();
                itemBarcodeUnit.BarCodeName = dt.Rows[0]["BarcodeName"].ToString();
                itemBarcodeUnit.BranchPrice = BaseUtil.VarToFloat(dt.Rows[0]["BranchPrice"]);
                itemBarcodeUnit.IntegralFlag = dt.Rows[0]["IntegralFlag"].ToString();
                // Unlike SelectItemBarcodeUnitExact, this lookup also fills Enable, copied as raw
                // text.
                itemBarcodeUnit.Enable = dt.Rows[0]["Enable"].ToString();
            }
            return itemBarcodeUnit;

        }
        #endregion

        #region 根据单位条码查询
        /// <summary>
        /// 根据单位条码查询
        /// </summary>
        public List<ItemBarcodeUnit> SelectItemListBarcodeUnit(string barcode, string branchId, string mnemonicCode_Flag, string freshFlag = "", bool IsMcodeFresh = false)
        {
            List<ItemBarcodeUnit> list = new List<ItemBarcodeUnit>();
            // Same columns and price fallbacks as the single-barcode lookup, plus an inner join to
            // Item so the mnemonic and fresh tests can use it. The WHERE clause is left open for
            // the conditions appended next.
            string strsql = String.Format(@" select ItemBarcodeUnit.ItemId,ItemBarcodeUnit.Barcode as Barcode,ItemBarcodeUnit.unitId ,BarcodeName,Unitfactor,
                                             ifnull(ItemBarcodeUnitBranch.retailprice,0) as BranchPrice, 
	                                         IFNULL(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice,
                                             ItemBarcodeUnit.MinRetailPrice,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice,ItemBarcodeUnit.VipPrice) AS VipPrice,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice2,ItemBarcodeUnit.VipPrice2) AS VipPrice2,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice3,ItemBarcodeUnit.VipPrice3) AS VipPrice3,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice4,ItemBarcodeUnit.VipPrice4) AS VipPrice4,
                                             IFNULL(ItemBarcodeUnitBranch.VipPrice5,ItemBarcodeUnit.VipPrice5) AS VipPrice5,
                                             unit.Name as unitName from ItemBarcodeUnit 
                                             inner join Item on  Item.Id = ItemBarcodeUnit.Itemid
                                             inner join unit on  ItemBarcodeUnit.unitid = unit.id
                                             left join ItemBarcodeUnitBranch on ItemBarcodeUnitBranch.itemId =ItemBarcodeUnit.ItemId 
                                             and  ItemBarcodeUnitBranch.Barcode =ItemBarcodeUnit.Barcode and ItemBarcodeUnitBranch.BranchId='{0}' 
                                             where ", branchId);
            // With mnemonicCode_Flag '1', the code matches a unit barcode by suffix or the item's
            // mnemonic code anywhere; otherwise only the barcode suffix counts. '012' finds
            // barcode '690012' either way, but mnemonic 'AB012C' only with the flag.
            if (mnemonicCode_Flag == "1")
            {
                if (IsMcodeFresh)
                {
                    // AND binds tighter than OR here, so the FreshFlag '1' test applies only to
                    // the mnemonic alternative. A barcode suffix match is returned whatever the
                    // item's FreshFlag.
                    strsql += string.Format(" (LOWER(ItemBarcodeUnit.Barcode) like '%{0}' or ( LOWER(Item.MnemonicCode) like '%{0}%') and Item.FreshFlag='1')", EscapeSqlText(barcode.ToLower()));
                }
                else
                {
                    strsql += string.Format(" (LOWER(ItemBarcodeUnit.Barcode) like '%{0}' or LOWER(Item.MnemonicCode) like '%{0}%')", EscapeSqlText(barcode.ToLower()));
                }
            }
            else
            {
                strsql += String.Format(" LOWER(ItemBarcodeUnit.Barcode) like '%{0}'", EscapeSqlText(barcode.ToLower()));
            }
            if (!string.IsNullOrEmpty(freshFlag))
            {
                // Appended after the parenthesised group, so this FreshFlag test restricts every
                // row.
                strsql = strsql + " and Item.FreshFlag = '" + EscapeSqlText(freshFlag) + "'";
            }
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(strsql, null);
            // Unlike the single lookups, every matching row is mapped, so one item can contribute
            // several unit barcodes.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new ItemBarcodeUnit()
                    {
                        Id = dt.Rows[i]["ItemId"].ToString(),
                        UnitId = dt.Rows[i]["UnitId"].ToString(),
                        BarCode = BaseUtil.VarToStr(dt.Rows[i]["Barcode"]),
                        MinRetailPrice = BaseUtil.VarToFloat(dt.Rows[i]["MinRetailPrice"]),
                        RetailPrice = BaseUtil.VarToFloat(dt.Rows[i]["RetailPrice"]),
                        UnitFactor = BaseUtil.VarToFloat(dt.Rows[i]["Unitfactor"]),
                        VipPrice = BaseUtil.VarToFloat(dt.Rows[i]["VipPrice"]),
                        VipPrice2 = BaseUtil.VarToFloat(dt.Rows[i]["VipPrice2"]),
                        VipPrice3 = BaseUtil.VarToFloat(dt.Rows[i]["VipPrice3"]),
                        VipPrice4 = BaseUtil.VarToFloat(dt.Rows[i]["VipPrice4"]),
                        VipPrice5 = BaseUtil.VarToFloat(dt.Rows[i]["VipPrice5"]),
                        UnitName = dt.Rows[i]["unitName"].ToString(),
                        BarCodeName = dt.Rows[i]["BarcodeName"].ToString(),
                        BranchPrice = BaseUtil.VarToFloat(dt.Rows[i]["BranchPrice"])
                    });
                }
            }
            return list;

        }
        #endregion

        #region 根据单位条码查询
        /// <summary>
        /// 根据单位条码查询
        /// </summary>
        public ItemBarcodeUnit SelectItemBarcodeUnitExact(string id, string barcode, string branchId)
        {

            ItemBarcodeUnit itemBarcodeUnit = null;
            // Both the item id and the barcode must match, each compared in lower case. Only the
            // first row is mapped, and the result is null when none match. IntegralFlag is read
            // here.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select ItemBarcodeUnit.ItemId,
                                                    ItemBarcodeUnit.Barcode as Barcode,
                                                    ItemBarcodeUnit.unitId ,
                                                    BarcodeName,
                                                    Unitfactor,
                                                    ifnull(ItemBarcodeUnitBranch.retailprice,0) as BranchPrice, 
	                                                IFNULL(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice,
                                                    ItemBarcodeUnit.MinRetailPrice,
                                                    IFNULL(ItemBarcodeUnitBranch.VipPrice,ItemBarcodeUnit.VipPrice) AS VipPrice,
                                                    IFNULL(ItemBarcodeUnitBranch.VipPrice2,ItemBarcodeUnit.VipPrice2) AS VipPrice2,
                                                    IFNULL(ItemBarcodeUnitBranch.VipPrice3,ItemBarcodeUnit.VipPrice3) AS VipPrice3,
                                                    IFNULL(ItemBarcodeUnitBranch.VipPrice4,ItemBarcodeUnit.VipPrice4) AS VipPrice4,
                                                    IFNULL(ItemBarcodeUnitBranch.VipPrice5,ItemBarcodeUnit.VipPrice5) AS VipPrice5,
                                                    unit.Name as unitName,ItemBarcodeUnit.IntegralFlag
                                               from ItemBarcodeUnit 
                                         inner join unit on  ItemBarcodeUnit.unitid = unit.id
                                          left join ItemBarcodeUnitBranch on ItemBarcodeUnitBranch.itemId =ItemBarcodeUnit.ItemId 
                                                and ItemBarcodeUnitBranch.Barcode =ItemBarcodeUnit.Barcode and ItemBarcodeUnitBranch.BranchId='{2}' 
                                             where LOWER(ItemBarcodeUnit.ItemId) ='{0}' and LOWER(ItemBarcodeUnit.Barcode) ='{1}' ", EscapeSqlText(id.ToLower()), EscapeSqlText(barcode.ToLower()), branchId), null);

            if (dt != null && dt.Rows.Count > 0)
            {
                itemBarcodeUnit = new ItemBarcodeUnit();
                itemBarcodeUnit.Id = dt.Rows[0]["ItemId"].ToString();
                itemBarcodeUnit.UnitId = dt.Rows[0]["UnitId"].ToString();
                itemBarcodeUnit.BarCode = BaseUtil.VarToStr(dt.Rows[0]["Barcode"]);
                itemBarcodeUnit.MinRetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["MinRetailPrice"]);
                itemBarcodeUnit.RetailPrice = BaseUtil.VarToFloat(dt.Rows[0]["RetailPrice"]);
                itemBarcodeUnit.UnitFactor = BaseUtil.VarToFloat(dt.Rows[0]["Unitfactor"]);
                itemBarcodeUnit.VipPrice = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice"]);
                itemBarcodeUnit.VipPrice2 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice2"]);
                itemBarcodeUnit.VipPrice3 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice3"]);
                itemBarcodeUnit.VipPrice4 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice4"]);
                itemBarcodeUnit.VipPrice5 = BaseUtil.VarToFloat(dt.Rows[0]["VipPrice5"]);
                itemBarcodeUnit.UnitName = dt.Rows[0]["unitName"].ToString();
                itemBarcodeUnit.BarCodeName = dt.Rows[0]["BarcodeName"].ToString();
                itemBarcodeUnit.BranchPrice = BaseUtil.VarToFloat(dt.Rows[0]["BranchPrice"]);
                itemBarcodeUnit.IntegralFlag = dt.Rows[0]["IntegralFlag"].ToString();
            }
            return itemBarcodeUnit;

        }
        #endregion

        #region 根据会员计算VIP价
        /// <summary>
        /// 获得会员价
        /// </summary>
        public double GetVIPPrice(string BranchId, Vip mainVip, Item itemObj, ref bool isVipPrice)
        {

            // The member price is just the retail price when there is no member, no member class
            // mode, or a mode whose PreferentialType is not '0' for an item without
            // POSVipDiscountFlag. That retail price is raised to MinRetailPrice when the minimum
            // is positive and higher: retail 8 with minimum 10 gives 10. isVipPrice keeps the
            // caller's value. A type '0' mode goes on to the lookup even when the item's flag is
            // off.
            if (mainVip == null
                || mainVip.VipClsMode == null
                || (mainVip.VipClsMode.PreferentialType != "0"
                    && !itemObj.POSVipDiscountFlag))
            {
                double minRetailPrice = itemObj.MinRetailPrice;
                if (minRetailPrice > itemObj.RetailPrice
                    && minRetailPrice > 0)
                {
                    return minRetailPrice;
                }
                return itemObj.RetailPrice;
            }
            string PreferentialFlag = string.Empty;
            string PreferentialType = string.Empty;
            string PriceType = string.Empty;
            // Discount starts from the member class mode; only the class and brand cases below can
            // replace it.
            double Discount = 1;
            PreferentialFlag = mainVip.VipClsMode.PreferentialFlag;
            PreferentialType = mainVip.VipClsMode.PreferentialType;
            PriceType = mainVip.VipClsMode.PriceType;
            Discount = mainVip.VipClsMode.Discount;
            // Special discounts apply only when PreferentialFlag is '1'. Type '2' looks up a
            // discount per item class and type '3' per brand, both in VipClsDiscount for this
            // member class.
            if (mainVip.VipClsMode.PreferentialFlag == "1")
            {
                if (PreferentialType == "2" || PreferentialType == "3")
                {
                    if (mainVip.VipClsMode.PreferentialType == "2")
                    {
                        // The class ids that GetClsListByChild returns for the item's class are
                        // joined into a quoted list such as 'A','A1','A101'. The trailing comma is
                        // cut before the query, and an empty list skips the lookup.
                        ItemClsDAO itemCls = new ItemClsDAO();
                        List<ItemCls> clsList = itemCls.GetClsListByChild(itemObj.ItemClsId);
                        string strDetailSql = "";
                        foreach (ItemCls item in clsList)
                        {
                            strDetailSql = strDetailSql + "'" + item.Id + "',";
                        }
                        if (strDetailSql.Length > 0)
                        {
                            strDetailSql = strDetailSql.Substring(0, strDetailSql.Length - 1);
                            // Rows are ordered by ClsOrBranId descending and the first one wins,
                            // so among matching classes the greatest id supplies Discount. Without
                            // a row, the mode's Discount stays.
                            DataTable clsDt = SQLiteHelper.ExecuteDataTable_Base("select Discount from VipClsDiscount where VipClsId='" + mainVip.VipClsMode.Id + "' and ClsOrBranId in (" + strDetailSql + ")  order by ClsOrBranId desc");
                            if (clsDt != null && clsDt.Rows.Count > 0)
                            {
                                Discount = Convert.ToDouble(clsDt.Rows[0]["Discount"].ToString());
                            }
                        }

                    }
                    else if (mainVip.VipClsMode.PreferentialType == "3")
                    {
                        // Brand case: a VipClsDiscount row keyed by the item's brand id replaces
                        // Discount; without one, the mode's Discount stays.
                        DataTable clsDt = SQLiteHelper.ExecuteDataTable_Base("select Discount from VipClsDiscount where VipClsId='" + mainVip.VipClsMode.Id + "' and ClsOrBranId='" + itemObj.ItemBrandId + "'");
                        if (clsDt != null && clsDt.Rows.Count > 0)
                        {
                            Discount = Convert.ToDouble(clsDt.Rows[0]["Discount"].ToString());
                        }

                    }
                }
            }
            // The final figure comes from GetItemVIPPrice, which reads the current prices from the
            // database rather than the price fields of itemObj.
            return GetItemVIPPrice(itemObj, BranchId, PreferentialFlag, Discount, PriceType, PreferentialType, ref isVipPrice);
        }

        /// <summary>
        /// 获得会员价 扩展
        /// </summary>
        public double GetItemVIPPrice(Item itemObj, string BranchId,
            string PreferentialFlag, double Discount, string PriceType, string PreferentialType,
            ref bool isVipPrice)
        {
            // Returns 0 when no price row is found for the item id or unit barcode.
            double ItemVIPPrice = 0;
            string sqlStr = "";
            // Ordinary items are priced from Item and ItemBranch by item id, and unit-barcode
            // items from ItemBarcodeUnit and ItemBarcodeUnitBranch by barcode. Both queries yield
            // the same two columns.
            if (!itemObj.IsItemBarcodeUnit)
            {
                // The CASE on PreferentialType picks the member price. Type '0' takes VipPrice to
                // VipPrice5 by PriceType '1' to '5', and any other PriceType gives NULL. Types
                // '1', '2' and '3' multiply the retail price by Discount, so retail 20 with 0.9
                // gives 18. Any other type returns retail. Branch values override the item's own,
                // column by column.
                sqlStr = string.Format(@" 
                                SELECT (CASE '{0}' WHEN '0' THEN 
                                                                 CASE '{3}' WHEN '1' THEN T.VipPrice  
										                                       WHEN '2' THEN T.VipPrice2 
										                                       WHEN '3' THEN T.VipPrice3  
										                                       WHEN '4' THEN T.VipPrice4 
										                                       WHEN '5' THEN T.VipPrice5  END      
                                                   WHEN '1' THEN T.RetailPrice * {4}
                                                   WHEN '2' THEN T.RetailPrice * {4}
                                                   WHEN '3' THEN T.RetailPrice * {4}
                                                   ELSE  T.RetailPrice  END ) AS VipPrice
                                         ,RetailPrice
		                          FROM ( SELECT IfNULL(ItemBranch.RetailPrice,Item.RetailPrice) AS RetailPrice
			                                ,IfNULL(ItemBranch.VipPrice   ,Item.VipPrice) AS VipPrice
                                                ,IfNULL(ItemBranch.VipPrice2   ,Item.VipPrice2) AS VipPrice2
                                                ,IfNULL(ItemBranch.VipPrice3   ,Item.VipPrice3) AS VipPrice3
                                                ,IfNULL(ItemBranch.VipPrice4   ,Item.VipPrice4) AS VipPrice4
                                                ,IfNULL(ItemBranch.VipPrice5   ,Item.VipPrice5) AS VipPrice5
                                           FROM Item         
                                      Left join ItemBranch ON Item.Id=ItemBranch.ItemId AND 
                                                              ItemBranch.BranchId='{1}'
                                          WHERE Id='{2}') AS T ", PreferentialType, BranchId, itemObj.Id, PriceType, Discount);
            }
            else
            {
                sqlStr = string.Format(@" 
                                SELECT (CASE '{0}' WHEN '0' THEN 
                                                            CASE '{3}' WHEN '1' THEN T.VipPrice  
										                                       WHEN '2' THEN T.VipPrice2 
										                                       WHEN '3' THEN T.VipPrice3  
										                                       WHEN '4' THEN T.VipPrice4 
										                                       WHEN '5' THEN T.VipPrice5  END    
                                                   WHEN '1' THEN T.RetailPrice * {4}
                                                   WHEN '2' THEN T.RetailPrice * {4}
                                                   WHEN '3' THEN T.RetailPrice * {4}

                                                   ELSE  T.RetailPrice  END ) AS VipPrice
                                         ,RetailPrice
		                          FROM ( SELECT IfNULL(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice
			                                ,IfNULL(ItemBarcodeUnitBranch.VipPrice   ,ItemBarcodeUnit.VipPrice) AS VipPrice
                                                ,IfNULL(ItemBarcodeUnitBranch.VipPrice2   ,ItemBarcodeUnit.VipPrice2) AS VipPrice2
                                                ,IfNULL(ItemBarcodeUnitBranch.VipPrice3   ,ItemBarcodeUnit.VipPrice3) AS VipPrice3
                                                ,IfNULL(ItemBarcodeUnitBranch.VipPrice4   ,ItemBarcodeUnit.VipPrice4) AS VipPrice4
                                                ,IfNULL(ItemBarcodeUnitBranch.VipPrice5   ,ItemBarcodeUnit.VipPrice5) AS VipPrice5
                                           FROM ItemBarcodeUnit        
                                      Left join ItemBarcodeUnitBranch ON ItemBarcodeUnit.ItemId=ItemBarcodeUnitBranch.ItemId AND ItemBarcodeUnit.Barcode = ItemBarcodeUnitBranch.Barcode 
                                                            AND  ItemBarcodeUnitBranch.BranchId='{1}'
                                          WHERE ItemBarcodeUnit.Barcode='{2}') AS T ", PreferentialType, BranchId, itemObj.BarCode, PriceType, Discount);
            }
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(sqlStr, null);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The result starts as the retail price. Without PreferentialFlag '1' that plain
                // retail price is returned, with no MinRetailPrice floor.
                ItemVIPPrice = Convert.ToDouble(dt.Rows[0]["RetailPrice"].ToString());
                if (PreferentialFlag == "1")
                {
                    double vipP = Convert.ToDouble(dt.Rows[0]["VipPrice"].ToString());
                    // The member price replaces retail only when it is positive and lower. Retail
                    // 20, member 15 and MinRetailPrice 16 give 16 and set isVipPrice. Member 25
                    // leaves 20 and does not touch isVipPrice.
                    if (vipP > 0 && vipP < ItemVIPPrice)
                    {
                        ItemVIPPrice = vipP;
                        double minRetailPrice = itemObj.MinRetailPrice;
                        if (minRetailPrice > ItemVIPPrice
                            && minRetailPrice > 0)
                        {
                            ItemVIPPrice = minRetailPrice;
                        }
                        isVipPrice = true;
                    }
                }
            }
            return ItemVIPPrice;
        }
        #endregion

        #region 根据助记码查询商品信息
        /// <summary>
        /// 根据助记码查询商品信息
        /// </summary>
        public List<Item> SearchItemInfoByMnemonicCode(string Code, string mnemonicCode_Flag, bool selectBarcodeUnit, bool onlySaleReserveItem)
        {
            List<Item> items = new List<Item>();
            List<Item> clone = new List<Item>();
            clone.AddRange(CacheInfo.ItemList.ToArray());
            List<Item> bclone = new List<Item>();
            bclone.AddRange(CacheInfo.ItemBarcodeList.ToArray());
            // Searches a snapshot of CacheInfo.ItemBarcodeList when selectBarcodeUnit is set,
            // otherwise one of ItemList, optionally narrowed to IsReserve items.
            List<Item> cloneItems = selectBarcodeUnit ? bclone : clone;
            if (onlySaleReserveItem)
            {
                cloneItems = cloneItems.Where(i => i.IsReserve).ToList();
            }
            // An empty Code returns an empty list.
            if (cloneItems != null && !string.IsNullOrEmpty(Code))
            {
                // Case-insensitive barcode suffix match first, up to 50 items. With PLINQ and no
                // ordering, which 50 come back is not fixed when more match.
                items = cloneItems.AsParallel().Where(t => t.BarCode.ToUpper().EndsWith(Code.ToUpper())).Take(50).ToList();
                if (mnemonicCode_Flag == "1" && !items.Any())
                {
                    // Runs only when no barcode matched and mnemonicCode_Flag is '1': items whose
                    // mnemonic contains the code, sorted by shortest trimmed name, up to 50.
                    items = cloneItems.AsParallel().Where(t => t.MnemonicCode.ToUpper().Contains(Code.ToUpper())).OrderBy(a => a.ItemName.Trim().Length).Take(50).ToList();
                }
            }
            return items;
        }
        #endregion

        /// <summary>
        /// 获得商品价格
        /// </summary>
        public DataTable GetItemPrice(string ItemId, string BranchId)
        {
            // Scope table source for the {2} placeholder in the price query below.
            string managescopeStr = CommonDao.GetBranchManageScopeEntryStr(BranchId);
            // When no Item has this value as Id or Barcode, it is looked up in ItemBarcode by
            // ItemId or alternate Barcode and replaced by that row's ItemId, so an alternate
            // barcode resolves to its item. If that finds nothing too, the value is kept and the
            // query below returns no rows.
            if (BaseUtil.VarToInt(SQLiteHelper.ExecuteScalar_Base(String.Format("SELECT COUNT(1) FROM Item WHERE Id='{0}' OR Barcode='{0}'", EscapeSqlText(ItemId)))) < 1)
            {
                object tempItemId = SQLiteHelper.ExecuteScalar_Base(String.Format("SELECT ItemId FROM ItemBarcode WHERE ItemId='{0}' OR Barcode='{0}'", EscapeSqlText(ItemId)));
                if (!string.IsNullOrWhiteSpace(BaseUtil.VarToStr(tempItemId)))
                {
                    ItemId = BaseUtil.VarToStr(tempItemId);
                }
            }
            // Matches on Id or main Barcode and excludes ItemStatus '2', so one call can return
            // several rows when an id equals another item's barcode. Branch prices override item
            // prices column by column, and branchprice is 0 when the branch has none. An empty or
            // NULL ManageScope admits every item.
            return SQLiteHelper.ExecuteDataTable_Base(String.Format(@" SELECT Item.Id as ItemId
                                                ,Item.Barcode as Barcode
                                                ,Item.Name as ItemName
                                                ,ifnull(ItemBranch.retailprice,0) as branchprice
                                                ,IfNULL(ItemBranch.RetailPrice,Item.RetailPrice) AS RetailPrice
			                                    ,IfNULL(ItemBranch.VipPrice   ,Item.VipPrice) AS VipPrice
			                                    ,IfNULL(ItemBranch.VipPrice2  ,Item.VipPrice2) AS VipPrice2
			                                    ,IfNULL(ItemBranch.VipPrice3  ,Item.VipPrice3) AS VipPrice3
			                                    ,IfNULL(ItemBranch.VipPrice4  ,Item.VipPrice4) AS VipPrice4
			                                    ,IfNULL(ItemBranch.VipPrice5  ,Item.VipPrice5) AS VipPrice5 
                                           FROM Item
                                      Left join ItemBranch ON Item.Id=ItemBranch.ItemId AND 
                                                              ItemBranch.BranchId='{0}'
                                          WHERE Item.ItemStatus != '2' and (Id='{1}'
                                             or Barcode='{1}')
                                           and (
			                                        (SELECT IfNULL(ManageScope,'') FROM Branch WHERE Id='{0}' )=''
			                                            OR 
	                                                    ( Item.Id IN( SELECT ItemId FROM Branch a
													                                                    LEFT join BranchManageScope b ON a.ManageScope=b.Id
													                                                    LEFT JOIN  {2} c ON b.Id=c.ScopeId
									                            WHERE a.Id='{0}'  ) )
									                                or 
                                                                    (Item.ParentId IN( SELECT ItemId FROM Branch a
													                                                    LEFT join BranchManageScope b ON a.ManageScope=b.Id
													                                                    LEFT JOIN {2} c ON b.Id=c.ScopeId
									                            WHERE a.Id='{0}' ))
                         
                          ) 
                                       ", BranchId, EscapeSqlText(ItemId), managescopeStr));

        }

        #region 获得商品(AI识别时调用)
        /// <summary>
        /// 获得商品(AI识别时调用)
        /// </summary>
        /// <param name="branchid"></param>
        /// <returns></returns>
        public List<Item> GetAIItemList(string branchid)
        {
            List<Item> itemList = new List<Item>();
            // Selects items with ValuationFlag '1' or '2', not in ItemStatus '2', whose unit
            // exists. RetailPrice prefers the branch price. No manage-scope filter is applied.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@"select A.Id,A.Name,A.Barcode,A.SubName,unit.Name as UnitName,CAST(IFNULL(B.RetailPrice,A.RetailPrice) as double) AS RetailPrice from Item A 
                                            LEFT JOIN ItemBranch B ON A.Id=B.ItemId and b.BranchId='{0}'  
                                            inner join unit on A.unitid = unit.id     
                                                WHERE A.ItemStatus != '2' and (A.ValuationFlag = '1' or A.ValuationFlag = '2')", branchid), null);
            // A null table and an empty table both give an empty list.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    itemList.Add(new Item()
                    {
                        Id = dr["Id"].ToString().Trim(),
                        ItemName = dr["Name"].ToString(),
                        BarCode = dr["Barcode"].ToString(),
                        SubName = dr["SubName"].ToString(),
                        RetailPrice = BaseUtil.VarToFloat(dr["RetailPrice"].ToString()),
                        UnitName = dr["UnitName"].ToString()
                    });
                }
            }
            return itemList;

        }
        #endregion

        #region 商品档案树
        /// <summary>
        /// 通过查询条件获得商品档案树
        /// </summary>
        public DataTable GetParentIdItemIdByStr(string input)
        {
            // Returns the ParentId of each child item with GradeItemFlag '1' whose id, barcode,
            // mnemonic code or name equals the input. The id test uses LIKE without added
            // wildcards, so it is an exact match, case-insensitive for ASCII letters, unless the
            // input itself contains % or _.
            return SQLiteHelper.ExecuteDataTable_Base(String.Format(@"  select ParentId from Item 
                                           where ifnull(ParentId,'') <> '' and GradeItemFlag = '1' 
                                             and (Id like'{0}' or Barcode='{0}' or MnemonicCode='{0}' or Name='{0}') ", EscapeSqlText(input)));

        }
        #endregion



        #region 调整商品价格
        /// <summary>
        /// 保存商品价格调整
        /// </summary>
        public bool UpdateItemBranchPrice(DataTable dt_PriceAdjust, string BranchId)
        {
            // All deletes and inserts share this transaction, which is committed only after both
            // batches have run.
            SQLiteTransaction tran = SQLiteHelper.GetTransaction_Base();
            bool flag = false;
            try
            {
                // Deletes and inserts go into separate builders so that every delete runs before
                // any insert.
                StringBuilder sbSql = new StringBuilder();
                StringBuilder sbSql_InsertItemBranch = new StringBuilder();
                int rowIndex = 0;
                foreach (DataRow row in dt_PriceAdjust.Rows)
                {
                    rowIndex++;
                    //非单位条码
                    if (row["UnitBarcodeFlag"].ToString() == "0")
                    {
                        // UnitBarcodeFlag '0' replaces the item's ItemBranch row for this branch.
                        // Any other value replaces the ItemBarcodeUnitBranch row for that item and
                        // barcode.
                        sbSql.Append(String.Format(@" delete from ItemBranch 
                                                 where ItemId='{0}'
                                                   and BranchId='{1}'; ", row["ItemId"].ToString(), BranchId));
                        // FlowId is the table's current maximum plus the 1-based position of the
                        // row, counted across both kinds of row. Each statement reads max(FlowId)
                        // when it runs. If they run in order from a maximum of 100, rows 1, 2 and
                        // 3 get 101, 103 and 106.
                        sbSql_InsertItemBranch.Append(String.Format(@" insert into ItemBranch(FlowId,BranchId,ItemId,RetailPrice,VipPrice,VipPrice2,VipPrice3,VipPrice4,VipPrice5) 
                                                          select IfNULL(max(FlowId),0)+" + rowIndex.ToString() + @" as FlowId,'{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}' from ItemBranch ;",
                                                          BranchId, row["ItemId"].ToString(), Convert.ToDouble(row["NewRetailPrice"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice2"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice3"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice4"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice5"].ToString())));  
                    }
                    else
                    {
                        sbSql.Append(String.Format(@" delete from itembarcodeunitBranch 
                                                 where ItemId='{0}'
                                                   and BranchId='{1}' 
                                                   and Barcode='{2}'
                                                    ; ", row["ItemId"].ToString(), BranchId,row["Barcode"].ToString()));
                        sbSql_InsertItemBranch.Append(String.Format(@" insert into itembarcodeunitBranch(FlowId,BranchId,ItemId,RetailPrice,VipPrice,VipPrice2,VipPrice3,VipPrice4,VipPrice5,Barcode) 
                                                          select IfNULL(max(FlowId),0)+" + rowIndex.ToString() + @" as FlowId,'{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}' from itembarcodeunitBranch ;",
                                                          BranchId, row["ItemId"].ToString(), Convert.ToDouble(row["NewRetailPrice"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice2"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice3"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice4"].ToString()),
                                                          Convert.ToDouble(row["NewVipPrice5"].ToString()),
                                                          row["Barcode"].ToString()));  
                    }
                    
                }
                // The delete batch runs before the insert batch. An empty table runs neither,
                // still commits and returns true.
                if (sbSql.Length > 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(sbSql.ToString(), tran);
                }
                if (sbSql_InsertItemBranch.Length > 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(sbSql_InsertItemBranch.ToString(), tran);
                }
                flag = true;
                SQLiteHelper.CommitTransaction_Base();
            }
            catch (Exception ex)
            {
                // Any failure rolls back both batches and rethrows, so callers get the exception
                // rather than a false result.
                SQLiteHelper.RollbackTransaction_Base();
                flag = false;
                throw ex;
            }
            return flag;

        }
        #endregion
        #region 清货出货
        /// <summary>
        /// 清货出货
        /// </summary>
        public List<Item> ClearOutList()
        {
            List<Item> clone = new List<Item>();
            clone.AddRange(CacheInfo.ItemList.ToArray());
            // Items from a snapshot of CacheInfo.ItemList whose DayClearFlag is '1'.
            return clone.Where(t => t.DayClearFlag == "1").ToList();

        }
        #endregion

        #region 取得商业零售条码打印机的打印数据
        /// <summary>
        /// 套餐的组成：每个成分一行（ReplaceItemId 为空），每个可替换商品一行（ItemId 为它替换的成分）
        /// </summary>
        public DataTable GetComboItem(string comboItemId)
        {
            // Both halves share one named parameter, and a null comboItemId is bound as an empty
            // string. There is no ORDER BY, so callers that need rows in Sequence order sort them
            // themselves.
            return ExecuteDataTable_Base(@"select e.Sequence, e.ItemId, i.Name as ItemName, e.ActualQty, '' as ReplaceItemId, '' as ReplaceItemName
                                             from ComboItemEntry e
                                        left join Item i on i.Id = e.ItemId
                                            where e.ComboItemId = @ComboItemId
                                        union all
                                           select r.Sequence, r.ItemId, i.Name as ItemName, 0 as ActualQty, r.ReplaceItemId, ri.Name as ReplaceItemName
                                             from ComboItemEntryReplace r
                                        left join Item i on i.Id = r.ItemId
                                        left join Item ri on ri.Id = r.ReplaceItemId
                                            where r.ComboItemId = @ComboItemId",
                new SQLiteParameter[] { new SQLiteParameter("@ComboItemId", comboItemId ?? "") });
        }

        /// <summary>
        /// 取得商业零售条码打印机的打印数据
        /// </summary>
        public string GetBarcodePrintData(string itemIdList, string branchId, Dictionary<string, double> dict)
        {
            // Builds the price rows for the listed item ids and formats them; the DataTable is
            // disposed once the text exists.
            using (DataTable Dt = GetSheetBarcodePrintData(itemIdList, branchId))
            {
                return GetSheetBarcodePrintStr(Dt, dict);
            }
        }

        /// <summary>
        /// 条码打印数据（商品、价格、会员价、促销价），每个商品一行
        /// </summary>
        public DataTable GetSheetBarcodePrintData(string itemIdList, string branchId)
        {
            // Labels show unit 斤 with every price halved (10.00 becomes 5.00) when the unit name
            // is one of the three kilogram names tested and SysSetting PriceTag_ChangeJin is '1'.
            // spec_price takes the promotion price, else branch retail, else item retail;
            // vipspec_price falls back to the item's own VipPrice. Each promotion subquery groups
            // by item with max(OperDate), and SQLite takes the other columns from that latest row.
            // branchId comes from SqlUtil.GetSQLValue unquoted in the template, itemIdList goes in
            // as given, and only ItemStatus '0', '1' or '3' items appear.
            return SQLiteHelper.ExecuteDataTable_Base(String.Format(@"select rtrim(Item.Id) as item_no ,
                                            Item.Barcode as item_subno ,
                                            substr(Item.Name, 1, 20) as item_name ,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                            or Unit.Name like '公斤'
                                                            or Unit.Name like 'kg'
                                                        )
                                                        and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                        ) then '斤'
                                                    else Unit.Name
                                            end,'') as unit_no,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then  
                                                    case when PromotionRetailPriceTable.RetailSpecPrice is null
                                                    then (CASE WHEN ItemBranch.RetailPrice is null THEN Item.RetailPrice ELSE ItemBranch.RetailPrice END)
                                                    else PromotionRetailPriceTable.RetailSpecPrice
                                                    end/2
                                                else
                                                    case when PromotionRetailPriceTable.RetailSpecPrice is null
                                                        then (CASE WHEN ItemBranch.RetailPrice is null THEN Item.RetailPrice ELSE ItemBranch.RetailPrice END)
                                                        else PromotionRetailPriceTable.RetailSpecPrice
                                                    end 
                                            end,0) as spec_price,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then 
                                                    case when ItemBranch.RetailPrice is null
                                                    then Item.RetailPrice
                                                    else ItemBranch.RetailPrice
                                                    end/2
                                                else
                                                    case when ItemBranch.RetailPrice is null
                                                        then Item.RetailPrice
                                                        else ItemBranch.RetailPrice
                                                    end
                                            end,0) as sale_price,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then 
                                                    case when PromotionVipPriceTable.VipSpecPrice is null
                                                        then Item.VipPrice
                                                        else PromotionVipPriceTable.VipSpecPrice
                                                    end/2
                                                else
                                                    case when PromotionVipPriceTable.VipSpecPrice is null
                                                        then Item.VipPrice
                                                        else PromotionVipPriceTable.VipSpecPrice
                                                    end
                                            end,0) as vipspec_price,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then 
                                                    case when ItemBranch.VipPrice is null
													            then Item.VipPrice
													            else ItemBranch.VipPrice
												            end/2
                                                else
                                                    case when ItemBranch.VipPrice is null
													            then Item.VipPrice
													            else ItemBranch.VipPrice
												            end
                                            end,0) as vip_price,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then 
                                                    case when ItemBranch.VipPrice2 is null
													            then Item.VipPrice2
													            else ItemBranch.VipPrice2
												            end/2
                                                else
                                                    case when ItemBranch.VipPrice2 is null
													            then Item.VipPrice2
													            else ItemBranch.VipPrice2
												            end
                                            end,0) as vip_price1,
                                            ifnull(case when ( ( Unit.Name like '千克'
                                                                  or Unit.Name like '公斤'
                                                                  or Unit.Name like 'kg'
                                                                )
                                                                and (select Value from SysSetting where Id = 'PriceTag_ChangeJin') = '1'
                                                              )
                                                then 
                                                    case when ItemBranch.VipPrice3 is null
													            then Item.VipPrice3
													            else ItemBranch.VipPrice3
												            end/2
                                                else
                                                    case when ItemBranch.VipPrice3 is null
													            then Item.VipPrice3
													            else ItemBranch.VipPrice3
												            end
                                            end,0) as vip_price2,
                                            ifnull(rtrim(Item.ItemClsId),'') as item_clsno ,
                                            ifnull(Item.SIZE, '') as item_size ,
                                            '' as Price_Oper ,
                                            strftime('%Y-%m-%dT%H:%M:%f','now','localtime') as print_date ,
                                            '' as sup_no, --rtrim(Item.SupplierId) as sup_no ,
                                            '' as item_other1 ,--ifnull(Item.Memo, '') as item_other1 ,
                                            '' as item_other2 ,
                                            '' as item_other3 ,
                                            ifnull(Item.SubName, '') as item_subname ,
                                            '' as base_qty ,
                                            '' as base_Price ,
                                            ifnull(strftime('%Y-%m-%d',PromotionRetailPriceTable.BeginDate,'localtime'),'') as start_date ,    
                                            ifnull(strftime('%Y-%m-%d',PromotionRetailPriceTable.EndDate,'localtime'),'') as end_date ,
                                            ifnull(strftime('%Y-%m-%d',PromotionRetailPriceTable.BeginDate,'localtime'),'') as VipPriceBeginDate,
                                            ifnull(strftime('%Y-%m-%d',PromotionRetailPriceTable.EndDate,'localtime'),'') as VipPriceEndDate ,
                                            ifnull(strftime('%Y-%m-%d',PromotionVipPriceTable.BeginDate,'localtime'),'') as vipstart_date ,
                                            ifnull(strftime('%Y-%m-%d',PromotionVipPriceTable.EndDate,'localtime'),'') as vipend_date ,
                                            item.ShelfLife as valid_days ,
                                            rtrim(Item.ItemBrandId) as item_brand ,
                                            '' as item_grade ,
                                            '' as product_area , --ifnull(Item.ProductPlace, '') as product_area ,
                                            ifnull(ItemBrand.Name, '') as item_brname ,
                                            '' as sup_name , --ifnull(Supplier.Name,'') as sup_name ,
                                            ifnull(ItemCls.Name,'') as item_clsname,
                                            '' as Property1 ,--ifnull(item.Property1, '') as Property1 ,
                                            '' as Property2 ,--ifnull(item.Property2, '') as Property2 ,
                                            '' as Property3 ,--ifnull(item.Property3, '') as Property3 ,
                                            '' as Property4 ,--ifnull(item.Property4, '') as Property4 ,
                                            '' as Property5 ,--ifnull(item.Property5, '') as Property5 ,
                                            '' as Property6  --ifnull(item.Property6, '') as Property6
                                            from Item
                                            left join ItemBranch on Item.Id = ItemBranch.ItemId and ItemBranch.BranchId = {0}
                                            inner join ItemCls on ItemCls.Id = Item.ItemClsId  
                                            left join Unit on Item.UnitId = Unit.Id
                                            --left join Supplier on item.SupplierId = Supplier.Id  
                                            left join ItemBrand on Item.ItemBrandId = ItemBrand.Id
                                            left join
                                            (
                                                    select pe.ItemId ,   
                                                    pe.PromotionPrice as RetailSpecPrice,
                                                    p.BeginDate,
                                                    p.EndDate,
                                                    p.BeginTime,
                                                    p.EndTime,
                                                    max(p.OperDate) as MaxOperDate
                                                    from      Promotion as p
                                                            left join PromotionEntry pe on p.Id = pe.SheetId
                                                    where     PromotionFun = '6'
                                                            and ( p.PromotionFlag = '2'
                                                                    or p.PromotionFlag = '0'
                                                                )
                                                            and p.EffectFlag = '1'
                                                            and p.BeginDate <= strftime('%Y-%m-%d','now','localtime')
                                                            and p.EndDate >= strftime('%Y-%m-%d','now','localtime')
                                                            and strftime('%H%M','now','localtime') >= p.BeginTime
                                                            and strftime('%H%M','now','localtime') <= p.EndTime
                                                            and (
                                                                    p.BranchFlag = '0' 
                                                                    or ( 
                                                                        p.BranchFlag = '1'
                                                                        and (p.BranchId like '%,' || rtrim(ltrim({2})) || ',%' 
                                                                        OR p.BranchId like rtrim(ltrim({3})) || ',%')
                                                                    )
                                                                )
	                                                group by pe.ItemId
                                            ) as PromotionRetailPriceTable on PromotionRetailPriceTable.ItemId = Item.Id
                                            left join
                                            (
                                                    select  pe.ItemId ,
                                                        pe.PromotionPrice as VipSpecPrice,
                                                        p.BeginDate,
                                                        p.EndDate,
                                                        max(p.OperDate) as MaxOperDate
                                                    from    Promotion as p
                                                            left join PromotionEntry pe on p.Id = pe.SheetId
                                                    where     PromotionFun = '6'
                                                            and ( p.PromotionFlag = '1'
                                                                    or p.PromotionFlag = '0'
                                                                )
                                                            and p.EffectFlag = '1'
                                                            and p.BeginDate <= strftime('%Y-%m-%d','now','localtime')
                                                            and p.EndDate >= strftime('%Y-%m-%d','now','localtime')
                                                            and strftime('%H%M','now','localtime') >= p.BeginTime
                                                            and strftime('%H%M','now','localtime') <= p.EndTime
                                                            and (
                                                                    p.BranchFlag = '0' 
                                                                    or ( 
                                                                        p.BranchFlag = '1'
                                                                        and (p.BranchId like '%,' || rtrim(ltrim({4})) || ',%' 
                                                                        OR p.BranchId like rtrim(ltrim({5})) || ',%')
                                                                    )
                                                                ) 
		                                            group by pe.ItemId
                                            ) as PromotionVipPriceTable on PromotionVipPriceTable.ItemId = Item.Id  
                                            where Item.ItemStatus in ('0','1','3')
                                            and Item.Id in ({1})", Quanerel.Core.SqlUtil.GetSQLValue(branchId), itemIdList, Quanerel.Core.SqlUtil.GetSQLValue(branchId),
                                            Quanerel.Core.SqlUtil.GetSQLValue(branchId), Quanerel.Core.SqlUtil.GetSQLValue(branchId), Quanerel.Core.SqlUtil.GetSQLValue(branchId)
                                            ));
        }

        /// <summary>
        /// 条码打印机读取的文本：每个商品一行，Tab 分隔；数量取 dict 中该商品的合计，条码取 CodeResult（单据生成的电子秤条码），没有则取商品条码
        /// </summary>
        public string GetSheetBarcodePrintStr(DataTable Dt, Dictionary<string, double> dict)
        {
            StringBuilder backValue = new StringBuilder();
            {

                // A null or empty table gives an empty string.
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Dt.Rows)
                    {
                        // Keys are matched after trimming both sides, so keys 'A1' and 'A1 '
                        // holding 2 and 3 add up to 5. No matching key gives 0. The sum overwrites
                        // the empty Property4 column, so the quantity also appears near the end of
                        // the line.
                        dr["Property4"] = Quanerel.Core.BaseUtil.VarToStr(dict.Where(x => x.Key.Trim() == Quanerel.Core.BaseUtil.VarToStr(dr["item_no"]).Trim())
                                                                            .Sum(x => x.Value));
                        // Each line opens with an empty field, followed by 41 tab-separated values
                        // in the column order the printer reads. A column added to the print query
                        // appears only if it is also appended here. Columns.Contains guards
                        // CodeResult because the table from GetSheetBarcodePrintData has no such
                        // column.
                        backValue.AppendLine(Quanerel.Core.BaseUtil.VarToStr("")
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dict.Where(x => x.Key.Trim() == Quanerel.Core.BaseUtil.VarToStr(dr["item_no"]).Trim())
                                                                            .Sum(x => x.Value))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_no"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Dt.Columns.Contains("CodeResult") && !string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dr["CodeResult"])) ? dr["CodeResult"] : dr["item_subno"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_name"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["unit_no"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["spec_price"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["sale_price"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["vipspec_price"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["vip_price"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["vip_price1"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(Quanerel.Core.BaseUtil.VarToFloat(dr["vip_price2"], 2))
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_clsno"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_size"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Price_Oper"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["print_date"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["sup_no"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_other1"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_other2"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_other3"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_subname"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["base_qty"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["base_Price"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["start_date"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["end_date"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["VipPriceBeginDate"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["VipPriceEndDate"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["vipstart_date"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["vipend_date"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["valid_days"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_brand"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_grade"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["product_area"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_brname"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["sup_name"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["item_clsname"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property1"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property2"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property3"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property4"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property5"])
                            + "\t" + Quanerel.Core.BaseUtil.VarToStr(dr["Property6"])
                        );
                    }
                }
            }
            return backValue.ToString();
        }

        #endregion

        #region 取得商品某单位的名称
        /// <summary>
        /// 取得商品某单位的名称
        /// </summary>
        public string SelectUnitName(string UnitId)
        {
            string UnitName = "";
            // Returns an empty string when the unit id is not found or its name is NULL.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select name from Unit 
                                             where Unit.Id ='{0}' ", EscapeSqlText(UnitId)), null);
            if (dt != null && dt.Rows.Count > 0)
            {
                UnitName = dt.Rows[0]["name"].ToString();
            }
            return UnitName;
        }

        /// <summary>
        /// 取得商品的条码
        /// </summary>
        public string SelectItemBarCode(string ItemId)
        {
            string ItemBarCode = "";
            // Returns the item's main barcode, or an empty string for an unknown id; alternate and
            // unit barcodes are not consulted.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select barcode from item 
                                             where item.Id ='{0}' ", EscapeSqlText(ItemId)), null);
            if (dt != null && dt.Rows.Count > 0)
            {
                ItemBarCode = dt.Rows[0]["barcode"].ToString();
            }
            return ItemBarCode;
        }

        #endregion

        #region 小当当推送商品
        /// <summary>
        /// 查询最新推送小当当商品
        /// </summary>
        public List<EVTATIXItemNewEntry> SelectEVTATIXItem()
        {
            List<EVTATIXItemNewEntry> itemList = new List<EVTATIXItemNewEntry>();
            // Every EvtatixItem row with Func 'A' becomes one entry. The left joins keep the row
            // even when its Item, unit or class is missing, leaving those columns NULL.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@"SELECT X.Id ItemId
	                                                   ,A.Name
                                                       ,A.Barcode as Barcode
	                                                   ,A.RetailPrice
                                                       ,unit.Name UnitName
	                                                   ,A.Size
	                                                   ,C.name ItemClsName
	   	                                          FROM EvtatixItem X 
                                            left join Item A on X.Id=A.Id
                                            left join unit on A.unitid = unit.id
                                            left join ItemCls C on A.ItemClsId = C.id  
                                                WHERE X.Func = 'A'"));
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Minimum order 1, box price and box count 0, and not sold out are constants
                    // set here, not values read from the database.
                    EVTATIXItemNewEntry entry = new EVTATIXItemNewEntry();
                    //名称
                    entry.name = dt.Rows[i]["Name"].ToString().Trim();
                    //商品编码
                    entry.app_food_code = dt.Rows[i]["ItemId"].ToString().Trim();
                    //商品价格
                    entry.price = (float)BaseUtil.VarToFloat(dt.Rows[i]["RetailPrice"].ToString());
                    //最小起购量
                    entry.min_order_count = 1;
                    //打包费
                    entry.box_price = 0;
                    //餐盒数量
                    entry.box_num = 0;
                    //单位
                    entry.unit = dt.Rows[i]["UnitName"].ToString().Trim();
                    //类别
                    entry.category_name = dt.Rows[i]["ItemClsName"].ToString().Trim();
                    //是否售罄
                    entry.is_sold_out = 0;
                    //规格
                    List<EVTATIXItemSku> listsku = new List<EVTATIXItemSku>();
                    // Each entry gets exactly one SKU, with id "1", the item's barcode as upc and
                    // the retail price as unformatted text.
                    EVTATIXItemSku sku = new EVTATIXItemSku();
                    sku.sku_id = "1";
                    sku.upc = dt.Rows[i]["Barcode"].ToString().Trim();
                    sku.price = dt.Rows[i]["RetailPrice"].ToString();
                    listsku.Add(sku);

                    entry.skus = listsku;
                    itemList.Add(entry);

                }
            }
            return itemList;

        }
        /// <summary>
        /// 删除最新推送小当当商品
        /// </summary>
        public bool DeleteEVTATIXItem(string ItemId)
        {
            bool result = false;
            try
            {
                // ItemId is inserted into 'Id in ({0})' as given, so it must be a quoted,
                // comma-separated list. Only rows with Func 'A' are removed.
                SQLiteHelper.ExecuteNonQuery_Base(String.Format(@" delete from EvtatixItem where Id in ({0}) and Func='A'; ", ItemId));
                result = true;
            }
            catch (Exception)
            {
                // Any exception is swallowed and reported as false.
                result = false;
            }
            return result;

        }
        #endregion

        /// <summary>
        /// 获取商品类别
        /// </summary>
        public string GetItemCls(string Id)
        {
            string ItemClsId = "";
            // Returns an empty string when the item id is unknown.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select ItemClsId from Item 
                                             where Id ='{0}' ", EscapeSqlText(Id)));
            if (dt != null && dt.Rows.Count > 0)
            {
                ItemClsId = dt.Rows[0]["ItemClsId"].ToString();
            }
            return ItemClsId;
        }

        #region 获取商品奖品信息
        /// <summary>
        /// 获取商品奖品信息
        /// </summary>
        public DataTable GetItemInPrizeItem(string ItemId, string Barcode, string BranchId)
        {
            // Both the id and the barcode must match the same item, and ItemStatus '2' items are
            // excluded. Unit, brand and class names are left joined, so missing lookups come back
            // NULL, and the retail price prefers the branch row.
            return SQLiteHelper.ExecuteDataTable_Base(String.Format(@" SELECT Item.Id as ItemId
                                                ,Item.Barcode as Barcode
                                                ,Item.Name as ItemName
                                                ,Item.Size as Size
                                                ,IfNULL(ItemBranch.RetailPrice,Item.RetailPrice) AS RetailPrice
                                                ,Unit.Name as UnitName
                                                ,ItemCls.Name as ItemClsName
                                                ,ItemBrand.Name as ItemBrandName
                                          FROM Item
                                               left join Unit on  Item.UnitId = Unit.Id
                                               left join ItemBrand on  Item.ItemBrandId = ItemBrand.Id
                                               left join ItemBranch ON Item.Id=ItemBranch.ItemId AND   ItemBranch.BranchId='{0}'
                                               left join ItemCls on Item.ItemClsId = ItemCls.Id    
                                          WHERE Item.ItemStatus != '2' and Item.Id='{1}'
                                             and Item.Barcode='{2}'  ", EscapeSqlText(BranchId), EscapeSqlText(ItemId), EscapeSqlText(Barcode)));

        }
        #endregion

        #region 大类是否存在子商品
        /// <summary>
        /// 大类是否存在子商品
        /// </summary>
        public bool IsBulkItemEntry(string itemId)
        {
            // True when at least one BulkItemEntry row lists the item under ItemId.
            return BaseUtil.VarToInt(SQLiteHelper.ExecuteScalar_Base(String.Format(@"select count(0) from BulkItemEntry a where a.ItemId='{0}'", EscapeSqlText(itemId)))) > 0;
        }
        #endregion

        #region 获取大类
        /// <summary>
        /// 获取大类
        /// </summary>
        public List<string> GetBulkItemEntry()
        {
            List<string> itemList = new List<string>();
            // Collects the ItemId of every row in the order returned; an item listed in several
            // rows appears once per row.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base("select BulkItemId, ItemId from BulkItemEntry");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    itemList.Add(BaseUtil.VarToStr(dt.Rows[i]["ItemId"]));
                }
            }
            return itemList;
        }
        #endregion

        #region 获取大类集合
        /// <summary>
        /// 获取大类
        /// </summary>
        public List<BulkItemEntry> GetBulkItemEntryList(string ids)
        {
            List<BulkItemEntry> itemList = new List<BulkItemEntry>();
            // ids goes into the IN list as given, so it must already be quoted and
            // comma-separated. Each result pairs a BulkItemId with the ItemId that matched.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@"SELECT BulkItemId, ItemId FROM BulkItemEntry WHERE ItemId IN ({0})", ids));
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    itemList.Add(new BulkItemEntry()
                    {
                        BulkItemId = BaseUtil.VarToStr(dt.Rows[i]["BulkItemId"]),
                        ItemId = BaseUtil.VarToStr(dt.Rows[i]["ItemId"])
                    });
                }
            }
            return itemList;
        }
        #endregion

        #region 取得商品信息播放
        /// <summary>
        /// 取得商品信息播放
        /// </summary>
        public string GetItemMemo(string Id)
        {
            string ItemMemo = "";
            // Returns an empty string for an unknown id or a NULL Memo.
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(String.Format(@" select Memo from Item 
                                             where Id ='{0}' ", EscapeSqlText(Id)));
            if (dt != null && dt.Rows.Count > 0)
            {
                ItemMemo = dt.Rows[0]["Memo"].ToString();
            }
            return ItemMemo;
        }
        #endregion

        #region 取得商品条码单位
        /// <summary>
        /// 取得商品条码单位
        /// </summary>
        public DataTable GetItemBarcodeUnit(string itemId, string barcode)
        {
            // Returns every column of the matching ItemBarcodeUnit rows, so callers read by column
            // name.
            return SQLiteHelper.ExecuteDataTable_Base(" select * from ItemBarcodeUnit WHERE ItemId = '" + EscapeSqlText(itemId) + "' and Barcode = '" + EscapeSqlText(barcode) + "' ");
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the text stays inside a quoted SQL literal: it's
            // becomes it''s. Only quotes change, so % and _ keep their LIKE meaning in patterns
            // built with it. Null stays null, and both string.Format and concatenation then insert
            // nothing, leaving ''.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 选货方式列表：SysSetting 中 Retail_PickUpType_* 各项，其值在 values 中的（如 1 启用、2 默认），按选货方式码排序
        /// </summary>
        public DataTable GetPickUpTypeList(IList<string> values)
        {
            var parms = new List<SQLiteParameter>();
            var names = new List<string>();
            // One placeholder per value (@Value0, @Value1 and so on), so ['1','2'] yields 'Value
            // in(@Value0,@Value1)' with the values bound as parameters.
            for (int i = 0; i < values.Count; i++)
            {
                names.Add("@Value" + i);
                parms.Add(new SQLiteParameter("@Value" + i, values[i]));
            }
            if (names.Count == 0)
            {
                // An empty list becomes 'in(NULL)', which keeps the SQL valid and matches no row.
                names.Add("NULL");
            }
            // Each setting id maps to a pick-up code from '0' to '3', and rows sort by that code
            // as text.
            string sql = @"select Id,(case Id when 'Retail_PickUpType_Now' then '0'
                                      when 'Retail_PickUpType_SelfTake' then '1'
                                      when 'Retail_PickUpType_Send' then '2'
                                      when 'Retail_PickUpType_OurSelfSend' then '3' end) as PickUpType,
                                      Name,
                                      Value from SysSetting
                                      where Id in('Retail_PickUpType_Now','Retail_PickUpType_SelfTake','Retail_PickUpType_Send','Retail_PickUpType_OurSelfSend') and Value in(" + string.Join(",", names) + ") order by PickUpType";
            return SQLiteHelper.ExecuteDataTable_Base(sql, parms.ToArray());
        }

        /// <summary>
        /// 字典表中某一类型的选项（OptionId, OptionName）
        /// </summary>
        public DataTable GetDictTableList(string dictType)
        {
            // A null dictType is bound as an empty string, and options come back ordered by
            // OptionId.
            return SQLiteHelper.ExecuteDataTable_Base("select OptionId,OptionName from DictTable where DictType=@DictType order by OptionId",
                new SQLiteParameter[] { new SQLiteParameter("@DictType", dictType ?? "") });
        }
    }
}
