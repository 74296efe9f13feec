/*
 * Looks up points-redemption data in the PrizeItem table: goods that match a scanned code, cash
 * rewards of a given amount, and single or several prize records joined to their unit name. The
 * goods and cash lookups hand back raw DataTables. The by-id lookups copy each reader row field by
 * field into PrizeItem objects through BaseUtil conversions. For the multi-id lookup, a private
 * helper first turns a comma-separated id string into numbered SQL parameters and places them in
 * an IN clause, so the values reach SQLite only as bound parameters.
 */
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;
using System.Collections.Generic;
namespace MiraRen
{    /// <summary>
    /// 积分赠品资料操作DAO
    /// </summary>
    public class PrizeItemDao : SQLiteHelper
    {
        /// <summary>
        /// 获取积分可兑换的商品列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetPrizeItemList(string code, string branchId, bool onlySaleReserveItem)
        {
            // The code is matched against the linked item's id, its main barcode or any extra
            // barcode in ItemBarcode, and DISTINCT merges rows that the ItemBarcode join repeats.
            // Only 兑换商品 rows whose item status is 0, 1 or 3 are kept. Because the WHERE clause
            // tests item columns, prize rows with no matching item drop out despite the LEFT JOIN.
            string sql = @"      SELECT  DISTINCT  PrizeItem.Id,
		                                    PrizeItem.Barcode,
		                                    PrizeItem.ItemName,
		                                    PrizeItem.MnemonicCode	,
		                                    PrizeItem.SubName,
		                                    PrizeItem.UnitId,
		                                    PrizeItem.ItemClsId	,
		                                    PrizeItem.ItemBrandId,
		                                    PrizeItem.SupplierId	,
		                                    PrizeItem.AddMoneyChange,
		                                    PrizeItem.PrizeAmt	,
		                                    PrizeItem.ChangeItemId,
		                                    PrizeItem.ChangeFactor,
		                                    PrizeItem.PurchasePrice,
		                                    PrizeItem.DeliveryPrice,	
		                                    PrizeItem.ItemType ,
		                                    PrizeItem.ItemStatus ,
		                                    PrizeItem.Memo ,
		                                    PrizeItem.OperDate,Item.id as ItemId, Item.Barcode as  ItemBarcode,Item.RetailPrice
                                  FROM PrizeItem left join item on PrizeItem.ChangeItemId = item.Id 
                                  LEFT JOIN ItemBarcode ON item.id =  ItemBarcode.ItemId
                                  where     PrizeItem.ItemType='兑换商品' and  (item.id=@code or item.barcode=@code  OR ItemBarcode.barcode= @code )
                                  and item.ItemStatus in('0','1','3')  ";
            // One @code parameter serves all three comparisons in the WHERE clause.
            List<SQLiteParameter> p = new List<SQLiteParameter>();
            p.Add(new SQLiteParameter("@code", code));
            // When set, only items that have a ReserveItemSetting row for this branch are kept;
            // @branchId is added only in this case, so the parameter list always matches the SQL
            // text.
            if (onlySaleReserveItem)
            {
                sql += " and exists(select 1 from ReserveItemSetting E where item.Id = E.ItemId and E.BranchId=@branchId) ";
                p.Add(new SQLiteParameter("@branchId", branchId));
            }
            return ExecuteDataTable_Base(sql, p.ToArray());
        }

        /// <summary>
        /// 获取积分可兑换的金钱列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonyItemList(string mony)
        {
            // Returns 兑换现金 prize rows whose PrizeAmt equals the given amount; the LEFT JOIN keeps
            // cash rows that have no linked item, and their Item columns then come back null.
            return ExecuteDataTable_Base(@"  SELECT  PrizeItem.Id,
		                                    PrizeItem.Barcode,
		                                    PrizeItem.ItemName,
		                                    PrizeItem.MnemonicCode	,
		                                    PrizeItem.SubName,
		                                    PrizeItem.UnitId,
		                                    PrizeItem.ItemClsId	,
		                                    PrizeItem.ItemBrandId,
		                                    PrizeItem.SupplierId	,
		                                    PrizeItem.AddMoneyChange,
		                                    PrizeItem.PrizeAmt	,
		                                    PrizeItem.ChangeItemId,
		                                    PrizeItem.ChangeFactor,
		                                    PrizeItem.PurchasePrice,
		                                    PrizeItem.DeliveryPrice,	
		                                    PrizeItem.ItemType ,
		                                    PrizeItem.ItemStatus ,
		                                    PrizeItem.Memo ,
		                                    PrizeItem.OperDate,Item.id as ItemId, Item.Barcode as  ItemBarcode,Item.RetailPrice
                                  FROM PrizeItem left join item on PrizeItem.ChangeItemId = item.Id where  PrizeItem.PrizeAmt=@mony   and PrizeItem.ItemType='兑换现金'  ",
                new SQLiteParameter[] { new SQLiteParameter("@mony", mony) });
        }


        public PrizeItem GetPrizeItemById(string itemId)
        {
            // The inner join on Unit means a prize item whose UnitId has no Unit row is not found
            // by this lookup.
            string sql = @"SELECT A.Id,
		                            A.Barcode,
		                            A.ItemName,
		                            A.MnemonicCode,
		                            A.SubName,
		                            A.UnitId,
		                            A.ItemClsId,
		                            A.ItemBrandId,
		                            A.SupplierId,
		                            A.AddMoneyChange,
		                            A.PrizeAmt,
		                            A.ChangeItemId,
		                            A.ChangeFactor,
		                            A.PurchasePrice,
		                            A.DeliveryPrice,	
		                            A.ItemType,
		                            A.ItemStatus,
		                            A.Memo,
		                            A.OperDate,
                                    U.Name UnitName
                        FROM PrizeItem A
                        inner join Unit U on A.unitid = U.id
                        where A.Id =@itemId ";
            // When no row matches, the freshly built PrizeItem is returned unchanged rather than
            // null.
            PrizeItem item = new PrizeItem();
            using (IDataReader reader = ExecuteReader_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@itemId", itemId) }))
            {
                // Id is the filter, so at most one row is expected; if several came back, each
                // would overwrite the same object and the last one would win.
                while (reader.Read())
                {
                    item.Id = BaseUtil.VarToStr(reader["Id"]);
                    item.Barcode = BaseUtil.VarToStr(reader["Barcode"]);
                    item.ItemName = BaseUtil.VarToStr(reader["ItemName"]);
                    item.MnemonicCode = BaseUtil.VarToStr(reader["MnemonicCode"]);
                    item.SubName = BaseUtil.VarToStr(reader["SubName"]);
                    item.UnitId = BaseUtil.VarToStr(reader["UnitId"]);
                    item.ItemClsId = BaseUtil.VarToStr(reader["ItemClsId"]);
                    item.ItemBrandId = BaseUtil.VarToStr(reader["ItemBrandId"]);
                    item.SupplierId = BaseUtil.VarToStr(reader["SupplierId"]);
                    item.AddMoneyChange = BaseUtil.VarToFloat(reader["AddMoneyChange"]);
                    item.PrizeAmt = BaseUtil.VarToFloat(reader["PrizeAmt"]);
                    item.ChangeItemId = BaseUtil.VarToStr(reader["ChangeItemId"]);
                    item.ChangeFactor = BaseUtil.VarToFloat(reader["ChangeFactor"]);
                    item.PurchasePrice = BaseUtil.VarToFloat(reader["PurchasePrice"]);
                    item.DeliveryPrice = BaseUtil.VarToFloat(reader["DeliveryPrice"]);
                    item.ItemType = BaseUtil.VarToStr(reader["ItemType"]);
                    item.ItemStatus = BaseUtil.VarToStr(reader["ItemStatus"]);
                    item.Memo = BaseUtil.VarToStr(reader["Memo"]);
                    item.OperDate = BaseUtil.VarToDate(reader["OperDate"]);
                    item.UnitName = BaseUtil.VarToStr(reader["UnitName"]);
                }
            }
            return item;
        }
        /// <summary>
        /// 通过ID集合（id1,id2）来查询积分兑换商品
        /// </summary>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        public List<PrizeItem> GetPrizeItemByIds(string itemIds)
        {
            // {0} is filled by string.Format with the generated parameter names, not the ids
            // themselves. If no usable id remains the clause becomes IN(), which SQLite accepts
            // and which matches no rows, so an empty list is returned.
            string sql = @"SELECT A.Id,
		                            A.Barcode,
		                            A.ItemName,
		                            A.MnemonicCode,
		                            A.SubName,
		                            A.UnitId,
		                            A.ItemClsId,
		                            A.ItemBrandId,
		                            A.SupplierId,
		                            A.AddMoneyChange,
		                            A.PrizeAmt,
		                            A.ChangeItemId,
		                            A.ChangeFactor,
		                            A.PurchasePrice,
		                            A.DeliveryPrice,	
		                            A.ItemType,
		                            A.ItemStatus,
		                            A.Memo,
		                            A.OperDate,
                                    U.Name UnitName
                        FROM PrizeItem A
                        inner join Unit U on A.unitid = U.id
                        where A.Id in({0})";
            List<PrizeItem> p = new List<PrizeItem>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // BuildInParameters both appends to parameters and returns the matching name list, so
            // the SQL text and the bound values must come from this same call.
            string inList = BuildInParameters(itemIds, parameters);
            using (IDataReader reader = ExecuteReader_Base(string.Format(sql, inList), parameters.ToArray()))
            {
                while (reader.Read())
                {
                    // A new object is made per row, so every matching prize item is kept; the list
                    // follows SQLite's row order because the query has no ORDER BY.
                    PrizeItem item = new PrizeItem();
                    item.Id = BaseUtil.VarToStr(reader["Id"]);
                    item.Barcode = BaseUtil.VarToStr(reader["Barcode"]);
                    item.ItemName = BaseUtil.VarToStr(reader["ItemName"]);
                    item.MnemonicCode = BaseUtil.VarToStr(reader["MnemonicCode"]);
                    item.SubName = BaseUtil.VarToStr(reader["SubName"]);
                    item.UnitId = BaseUtil.VarToStr(reader["UnitId"]);
                    item.ItemClsId = BaseUtil.VarToStr(reader["ItemClsId"]);
                    item.ItemBrandId = BaseUtil.VarToStr(reader["ItemBrandId"]);
                    item.SupplierId = BaseUtil.VarToStr(reader["SupplierId"]);
                    item.AddMoneyChange = BaseUtil.VarToFloat(reader["AddMoneyChange"]);
                    item.PrizeAmt = BaseUtil.VarToFloat(reader["PrizeAmt"]);
                    item.ChangeItemId = BaseUtil.VarToStr(reader["ChangeItemId"]);
                    item.ChangeFactor = BaseUtil.VarToFloat(reader["ChangeFactor"]);
                    item.PurchasePrice = BaseUtil.VarToFloat(reader["PurchasePrice"]);
                    item.DeliveryPrice = BaseUtil.VarToFloat(reader["DeliveryPrice"]);
                    item.ItemType = BaseUtil.VarToStr(reader["ItemType"]);
                    item.ItemStatus = BaseUtil.VarToStr(reader["ItemStatus"]);
                    item.Memo = BaseUtil.VarToStr(reader["Memo"]);
                    item.OperDate = BaseUtil.VarToDate(reader["OperDate"]);
                    item.UnitName = BaseUtil.VarToStr(reader["UnitName"]);
                    p.Add(item);
                }
            }
            return p;
        }

        private static string BuildInParameters(string ids, List<SQLiteParameter> parameters)
        {
            List<string> names = new List<string>();
            // A null input adds no parameters and returns an empty string.
            if (ids != null)
            {
                foreach (string part in ids.Split(','))
                {
                    string value = part.Trim().Trim('\'').Trim();
                    if (value.Length == 0) continue;
                    // Names are numbered by accepted values, not by split position, so skipped
                    // blanks leave no gaps; a repeated id gets its own parameter, which does not
                    // change an IN match.
                    string name = "@id" + names.Count;
                    names.Add(name);
                    parameters.Add(new SQLiteParameter(name, value));
                }
            }
            return string.Join(",", names.ToArray());
        }

    }
}
