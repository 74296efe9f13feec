/*
 * Stores and reads a per-branch, per-category display order of retail items in
 * RetailItemSortSetting. Save replaces the whole ordering for one branch and category, sending a
 * delete and one insert per row as a single batch. GetItemTable reads that ordering back with item
 * names and barcodes. LoadAll turns every sorted item of a branch, across all categories, into
 * JalnoVo.Item objects with branch prices and a reserve flag. The constructor builds the
 * connection string through the base class before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.SQLite;
using Quanerel.Core;

namespace MiraRen
{
    public class RetailItemSortSettingDao : SQLiteHelper
    {

        public RetailItemSortSettingDao()
        {
            CreateConnectionString_Base();
        }
        /// <summary>
        /// 保存零售商品
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="BranchId"></param>
        /// <param name="ItemClsId"></param>
        /// <returns></returns>
        public bool Save(DataTable tab, string BranchId, string ItemClsId)
        {
            bool flag = false;
            try
            {
                List<SQLiteParameter> p = new List<SQLiteParameter>();
                p.Add(new SQLiteParameter("@BranchId", BranchId));
                p.Add(new SQLiteParameter("@ItemClsId", ItemClsId));
                // The delete comes first in the same command text, so the old ordering for this
                // branch and category is cleared before the new rows go in; rows of other branches
                // or categories are untouched.
                string sql = "DELETE FROM RetailItemSortSetting WHERE BranchId =@BranchId and ItemClsId = @ItemClsId ;  ";
                int i = 0;
                // Each row must have Id and R_index columns, the names GetItemTable returns.
                // Per-row parameters carry the row number, so the third row binds @ItemId2 and
                // @Index2, while @BranchId and @ItemClsId are shared by every insert.
                foreach (DataRow row in tab.Rows)
                {
                    sql += string.Format("insert into RetailItemSortSetting (ItemId, BranchId, ItemClsId, [Index]) values(@ItemId{0},@BranchId,@ItemClsId,@Index{0}) ; ", i);
                    p.Add(new SQLiteParameter("@ItemId" + i, row["Id"].ToString()));
                    p.Add(new SQLiteParameter("@Index" + i, row["R_index"].ToString()));
                    i++;
                }
                // With an empty table only the delete is sent, so the result then depends only on
                // whether old rows existed.
                flag = ExecuteNonQuery_Base(sql, p.ToArray()) > 0;
            }
            catch (Exception)
            {

                // The exception is rethrown as is, so a false result only ever comes from the
                // affected-row count.
                throw;
            }
            return flag;
        }

        /// <summary>
        /// 加载零售商品
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="ItemClsId"></param>
        /// <returns></returns>
        public DataTable GetItemTable(string BranchId, string ItemClsId)
        {
            // R_index is the table's rowid, not the saved [Index] column. Rows inserted by one
            // Save get rising rowids in insert order, so ORDER BY R_index returns them as saved.
            // Passing this table back to Save stores those rowids as the new [Index] values.
            string sql = @"SELECT ItemId as Id ,
                                                Item.Name as Name,
                                                Item.BarCode ,
                                                Item.MnemonicCode,
                                                r.rowid  as R_index
                                           FROM RetailItemSortSetting R 
                                     INNER JOIN ITEM ON ITEM.Id=R.ItemId              
                                          WHERE BranchId=@BranchId
                                            and R.ItemClsId = @ItemClsId           
                                       ORDER BY R_index  ";
            return ExecuteDataTable_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@BranchId", BranchId), new SQLiteParameter("@ItemClsId", ItemClsId) });
        }


        /// <summary>
        /// 加载柜台排序数据
        /// </summary>
        public List<JalnoVo.Item> LoadAll(string branchId)
        {
            List<JalnoVo.Item> list = new List<JalnoVo.Item>();
            // Prices prefer this branch's ItemBranch row and fall back to the item's own. For
            // example, a null ItemBranch retail price with item price 12 gives retailprice 12.00
            // and branchprice 0. Multiplying by 1.00 yields a real value. IsReserve counts this
            // branch's ReserveItemSetting rows. The query has no ORDER BY, and the inner join on
            // UNIT drops items without a unit.
            string sql = @"select item.id
                                    ,item.barcode
                                    ,item.name
                                    ,ifnull(ItemBranch.retailprice,0)*1.00 as branchprice
                                    ,ifnull( ItemBranch.retailprice,item.retailprice )*1.00 as retailprice
                                    ,ifnull( itembranch.vipprice,item.vipprice)*1.00 as vipprice
                                    ,item.mnemoniccode
                                    ,item.itemclsid
                                    ,unit.Name unitName
                                    ,item.RetailSetPriceFlag
                                    ,item.ParentId
                                    ,item.IsNewItem   
                                    ,item.ServesItemFlag   
                                    ,item.StockFlag  
                                    ,item.ItemStatus
                                    ,item.PosSalesFlag
                                    ,item.DisplayObsoleteFlag
                                    ,item.BulkItemFlag
                                    ,item.GradeItemFlag
                                    ,(select count(0) from ReserveItemSetting E where item.Id = E.ItemId and E.BranchId=@branchId) IsReserve
                               from RetailItemSortSetting a
                         inner join item  on a.itemid=item.id    
                         inner join UNIT on UNIT.Id = item.unitid      
                          LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId=@branchId
                              where a.branchid=@branchId  ";

            List<SQLiteParameter> p = new List<SQLiteParameter>();
            // This one parameter feeds all three uses of @branchId: the IsReserve subquery, the
            // ItemBranch join and the WHERE clause.
            p.Add(new SQLiteParameter("@branchId", branchId));
            DataTable tem = ExecuteDataTable_Base(sql, p.ToArray());
            if (tem != null)
            {
                foreach (DataRow dr in tem.Rows)
                {
                    JalnoVo.Item item = new JalnoVo.Item();
                    item.Id = dr["id"].ToString();
                    item.BarCode = dr["barcode"].ToString();
                    item.ItemName = dr["name"].ToString();
                    // Price columns are turned into strings first and then converted by
                    // VarToFloat.
                    item.BranchPrice = BaseUtil.VarToFloat(dr["branchprice"].ToString());
                    item.RetailPrice = BaseUtil.VarToFloat(dr["retailprice"].ToString());
                    item.ViplPrice = BaseUtil.VarToFloat(dr["vipprice"].ToString());
                    item.MnemonicCode = dr["mnemoniccode"].ToString();
                    item.ItemClsId = dr["itemclsid"].ToString();
                    item.UnitName = dr["unitName"].ToString();
                    item.RetailSetPriceFlag = dr["RetailSetPriceFlag"].ToString();
                    item.ParentId = dr["ParentId"].ToString();
                    item.ServesItemFlag = BaseUtil.VarToStr(dr["ServesItemFlag"]);
                    item.StockFlag = BaseUtil.VarToStr(dr["StockFlag"]);
                    item.ItemStatus =BaseUtil.VarToStr( dr["ItemStatus"]);
                    item.POSSalesFlag = BaseUtil.VarToStr(dr["PosSalesFlag"]);
                    item.DisplayObsoleteFlag = BaseUtil.VarToStr(dr["DisplayObsoleteFlag"]);
                    item.BulkItemFlag = BaseUtil.VarToStr(dr["BulkItemFlag"]);
                    // GradeItemFlag is true only for the exact text "1", while IsReserve is true
                    // for any positive count.
                    item.GradeItemFlag = BaseUtil.VarToStr(dr["GradeItemFlag"]) == "1";
                    item.IsReserve = BaseUtil.VarToInt(dr["IsReserve"]) > 0;
                    list.Add(item);
                }
            }
            return list;
        }

    }
}
