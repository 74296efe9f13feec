/*
 * Keeps a per-branch list of reserved items. GetItemTable returns the list as a DataTable ordered
 * by rowid, exposed as R_index. Save replaces the branch's whole list from such a table, so a
 * table edited after GetItemTable and passed back fits its column names. LoadAll joins the same
 * list with item, unit and branch price data to build Item objects. Each instance sets the base
 * connection string in its constructor before use.
 */
using JalnoVo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public class ReserveItemSettingDao:SQLiteHelper
    { 
        public ReserveItemSettingDao()
        {
            // Called once per instance so the base execute methods used below have a connection
            // string.
            SQLiteHelper.CreateConnectionString_Base();
        }
 
        /// <summary>
        /// 获取保留商品
        /// </summary>
        /// <returns></returns>
        public DataTable GetItemTable(string BranchId)
        {
            // R_index is the SQLite rowid, so the order is insertion order, not the stored [Index]
            // column. Save writes this R_index back as [Index].
            string sqlString = @"SELECT ItemId as Id ,
                                                Item.Name as Name,
                                                Item.BarCode ,
                                                Item.MnemonicCode,
                                                r.rowid  as R_index
                                           FROM ReserveItemSetting R 
                                     INNER JOIN ITEM ON ITEM.Id=R.ItemId              
                                          WHERE BranchId=@branchId            
                                       ORDER BY R_index  ";
            SQLiteParameter[] parameters = new SQLiteParameter[] { new SQLiteParameter("@branchId", BranchId) };

            return SQLiteHelper.ExecuteDataTable_Base(sqlString, parameters);
        }

        /// <summary>
        /// 保存保留商品
        /// </summary>
        /// <returns></returns>
        public Boolean Save(DataTable tab,string BranchId) 
        {
            Boolean result = false;
           
            try
            {
                List<SQLiteParameter> paramList = new List<SQLiteParameter>();
                paramList.Add(new SQLiteParameter("@branchId", BranchId));
                // All statements go as one batch. The delete runs first, so the inserted rows
                // become the branch's complete list and any item missing from tab is dropped.
                string strCols = "DELETE FROM ReserveItemSetting WHERE BranchId =@branchId;  ";
                int rowIndex = 0;
                foreach (DataRow row in tab.Rows)
                {
                    // Parameters are numbered by row, so three rows use @itemId0..@itemId2 and
                    // @index0..@index2, while all rows share @branchId.
                    strCols += string.Format("insert into ReserveItemSetting (ItemId,BranchId, [Index]) values(@itemId{0},@branchId,@index{0}) ; ", rowIndex);
                    paramList.Add(new SQLiteParameter("@itemId" + rowIndex, row["Id"].ToString()));
                    // tab must carry "Id" and "R_index" columns, as GetItemTable produces. Both
                    // values are bound as strings.
                    paramList.Add(new SQLiteParameter("@index" + rowIndex, row["R_index"].ToString()));
                    rowIndex++;
                }
                // The result is true when the reported change count is above zero. An empty tab
                // with no previous rows for the branch therefore returns false, although the call
                // succeeded.
                result = SQLiteHelper.ExecuteNonQuery_Base(strCols, paramList.ToArray())>0;
            }
            catch (Exception)
            {

                throw;
            }
            return result;
        }

        /// <summary>
        /// 加载保留商品表
        /// </summary>
        /// <returns></returns>
        public List<Item> LoadAll(string branchId)
        {
            List<Item> itemList = new List<Item>();
            // Prices prefer the branch's ItemBranch row. For an item with retail 10 and a branch
            // row of 8, branchprice and retailprice are both 8. Without a branch row, branchprice
            // is 0 and retailprice is 10. Multiplying by 1.00 makes the values real numbers. The
            // inner join on UNIT leaves out items without a matching unit.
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
                               from ReserveItemSetting a
                         inner join item  on a.itemid=item.id    
                         inner join UNIT on UNIT.Id = item.unitid      
                          LEFT JOIN ItemBranch ON ITEM.ID = ItemBranch.ITEMID  and ItemBranch.BranchId=@branchId
                              where a.branchid=@branchId  ";
            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            paramList.Add(new SQLiteParameter("@branchId", branchId));
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base(sql, paramList.ToArray());
            // A null table yields an empty list rather than an exception. Rows come back in no
            // stated order, unlike GetItemTable.
            if (dt != null)
            {
                foreach (DataRow item in dt.Rows)
                {
                    Item itemModel = new Item();
                    itemModel.Id = item["id"].ToString();
                    itemModel.BarCode = item["barcode"].ToString();
                    itemModel.ItemName = item["name"].ToString();
                    itemModel.BranchPrice = BaseUtil.VarToFloat(item["branchprice"].ToString());
                    itemModel.RetailPrice = BaseUtil.VarToFloat(item["retailprice"].ToString());
                    itemModel.ViplPrice = BaseUtil.VarToFloat(item["vipprice"].ToString());
                    itemModel.MnemonicCode = item["mnemoniccode"].ToString();
                    itemModel.ItemClsId = item["itemclsid"].ToString();
                    itemModel.UnitName = item["unitName"].ToString();
                    itemModel.RetailSetPriceFlag = item["RetailSetPriceFlag"].ToString();
                    itemModel.ParentId = item["ParentId"].ToString();
                    itemModel.ServesItemFlag = BaseUtil.VarToStr(item["ServesItemFlag"]);
                    itemModel.StockFlag = BaseUtil.VarToStr(item["StockFlag"]);
                    itemModel.ItemStatus = BaseUtil.VarToStr(item["ItemStatus"]);
                    itemModel.POSSalesFlag = BaseUtil.VarToStr(item["PosSalesFlag"]);
                    itemModel.DisplayObsoleteFlag = BaseUtil.VarToStr(item["DisplayObsoleteFlag"]);
                    itemModel.BulkItemFlag = BaseUtil.VarToStr(item["BulkItemFlag"]);
                    // Only the exact text "1" counts as a graded item. Any other value, including
                    // empty, gives false.
                    itemModel.GradeItemFlag = BaseUtil.VarToStr(item["GradeItemFlag"]) == "1";
                    itemList.Add(itemModel);
                }
            }
            return itemList;
        }
    }
}
