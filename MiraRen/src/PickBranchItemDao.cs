/*
 * Reads and updates store pick rows kept in a local SQLite database. Both read queries first look
 * up the operator's picking number in PickingOperator. When one is found, they keep only items
 * listed for that number in PickingItem. UpdateEntry writes an operator's picking result back to a
 * single row and sets its IsUpload mark. Rows left with IsUpload not '1' are what
 * GetUploadDataList and GetIsEditPickInfo report, until UpdateUpLoad or UpdateEntry with upload
 * set to true marks them '1'. GetDeliveryWayData separately groups delivery-way entries by way.
 */
using VelleVel;
using JalnoVo;
using Quanerel.Core;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    /// <summary>
    /// 拣货门店品项数据接口
    /// </summary>
    public class PickBranchItemDao:SQLiteHelper
    {
        /// <summary>
        /// 获取拣货所属数据
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="operDate"></param>
        /// <returns></returns>
        public List<PickBranchItem> GetPickDataList(string operId, string operDate)
        {
            // Starts empty and is returned empty, never null, when no row matches.
            List<PickBranchItem> datalist = new List<PickBranchItem>();
            // Rows whose Flag is '1' are skipped, and a null Flag counts as not '1'. date() strips
            // the time part, so operDate must be in SQLite's 'YYYY-MM-DD' text form to match. The
            // inner join on Item drops rows whose item is missing, while the left join on Branch
            // keeps rows with no branch. When SaleFlag is 1 the customer name replaces the branch
            // name. A barcode-level name and unit, when present, override the item's own.
            // ItemBarcode joins the two keys, e.g. ItemId 'A1' and Barcode '690' give 'A1#690'.
            string sql =@"
                SELECT
	                 a.FlowId
	                ,a.SheetId
	                ,a.Sequence
	                ,a.PickState
	                ,a.BranchId
	                ,a.ItemId
                    ,c.MnemonicCode ItemCode
	                ,a.Barcode
	                ,a.BoxId
	                ,a.OperId
	                ,a.PickTime
	                ,a.PsQty
	                ,a.PickQty
	                ,a.DiffQty
	                ,a.Flag
	                ,a.OperDate
	                ,a.IsPrint
	                ,a.SaleFlag
	                ,(case a.SaleFlag when 1 then a.CustomerName else b.Name end) BranchName
                    ,b.MnemonicCode BranchCode
	                ,ifnull(d.BarcodeName, c.Name) ItemName
	                ,ifnull(d.BarcodeName, c.SubName) ItemSubName
	                ,e.Id ItemUnitId
	                ,e.Name ItemUnitName
	                ,f.Id ItemClsId
	                ,f.Name ItemClsName
                    ,a.ItemId||'#'||a.Barcode ItemBarcode
                    ,c.ValuationFlag,
                    c.DeliveryFactor
                    ,a.Memo
                    ,c.FreshFlag
                FROM PickBranchItem a
                left JOIN Branch b on a.BranchId = b.Id
                INNER JOIN Item c ON a.ItemId = c.Id
                LEFT JOIN ItemBarcodeUnit d ON d.ItemId = a.ItemId AND d.Barcode = a.Barcode
                LEFT JOIN Unit e ON ifnull(d.UnitId, c.UnitId) = e.Id
                LEFT JOIN ItemCls f on c.ItemClsId = f.Id
                WHERE ifnull(a.Flag,'') <>'1' and date(a.OperDate) = @OperDate";
            // If the operator has no picking number, the result is empty and no item filter is
            // added, so every item's rows for the date are returned.
            string pickingNo = GetString(SQLiteHelper.ExecuteScalar_Base(
                 "select PickingNo from PickingOperator WHERE OperatoeId=@OperId",
                 new SQLiteParameter[] { new SQLiteParameter("@OperId", operId) }));
            List<SQLiteParameter> p = new List<SQLiteParameter>();
            p.Add(new SQLiteParameter("@OperDate", operDate));
            if (!string.IsNullOrEmpty(pickingNo))
            {
                // The EXISTS clause is appended to the WHERE clause. It must go in before the
                // ORDER BY that follows.
                sql = sql
                      +" and EXISTS(select 1 from PickingItem pi where pi.ItemId = a.ItemId and pi.PickingNo=@PickingNo) ";
                p.Add(new SQLiteParameter("@PickingNo", pickingNo));
            }
             // Appended last so the SQL stays valid whether or not the picking filter was added.
             // Sorting by item then branch groups each item's rows together.
             sql += " order by a.ItemId,a.BranchId";
            // The using block disposes the reader even if mapping a row throws.
            using (IDataReader dr = SQLiteHelper.ExecuteReader_Base(sql, p.ToArray()))
            {
                while (dr.Read())
                {
                    // Quantities are rounded to 3 decimals, e.g. 1.23456 becomes 1.235.
                    // DeliveryFactor is rounded to 2 decimals before narrowing to float. FreshFlag
                    // is true only when the stored value converts to 1.
                    datalist.Add(new PickBranchItem()
                    {
                        FlowId=  SQLiteHelper.GetDouble(dr["FlowId"]),
                        SheetId =SQLiteHelper.GetString(dr["SheetId"]),
                        Sequence= SQLiteHelper.GetInt32(dr["Sequence"]),
                        PickState=SQLiteHelper.GetString(dr["PickState"]),
                        BranchId = SQLiteHelper.GetString(dr["BranchId"]),
                        ItemId =SQLiteHelper.GetString(dr["ItemId"]),
                        ItemCode = SQLiteHelper.GetString(dr["ItemCode"]),
                        Barcode =SQLiteHelper.GetString(dr["Barcode"]),
                        BoxId =SQLiteHelper.GetString(dr["BoxId"]),
                        OperId = SQLiteHelper.GetString(dr["OperId"]),
                        PickTime =SQLiteHelper.GetString(dr["PickTime"]),
                        PsQty = System.Math.Round(SQLiteHelper.GetDouble(dr["PsQty"]),3),
                        PickQty = System.Math.Round(SQLiteHelper.GetDouble(dr["PickQty"]), 3),
                        DiffQty = System.Math.Round(SQLiteHelper.GetDouble(dr["DiffQty"]), 3),
                        Flag = SQLiteHelper.GetString(dr["Flag"]),
                        OperDate = SQLiteHelper.GetDateTime(dr["OperDate"]),
                        IsPrint =SQLiteHelper.GetString(dr["IsPrint"]),
                        SaleFlag = BaseUtil.VarToInt(dr["SaleFlag"]),
                        BranchName = SQLiteHelper.GetString(dr["BranchName"]),
                        BranchCode= SQLiteHelper.GetString(dr["BranchCode"]),
                        ItemName= SQLiteHelper.GetString(dr["ItemName"]),
                        ItemSubName =SQLiteHelper.GetString(dr["ItemSubName"]),
                        ItemUnitId =SQLiteHelper.GetString(dr["ItemUnitId"]),
                        ItemUnitName =SQLiteHelper.GetString(dr["ItemUnitName"]),
                        ItemClsId = SQLiteHelper.GetString(dr["ItemClsId"]),
                        ItemClsName = SQLiteHelper.GetString(dr["ItemClsName"]),
                        ItemBarcode = SQLiteHelper.GetString(dr["ItemBarcode"]),
                        ValuationFlag = SQLiteHelper.GetString(dr["ValuationFlag"]),
                        DeliveryFactor = (float)System.Math.Round(SQLiteHelper.GetDouble(dr["DeliveryFactor"]), 2),

                        Memo =SQLiteHelper.GetString(dr["Memo"]),
                        FreshFlag=BaseUtil.VarToInt(dr["FreshFlag"]) == 1
                    });
                }
            }
            return datalist;
        }
        /// <summary>
        /// 获取需上传的数据
        /// </summary>
        /// <returns></returns>
        public List<PickBranchItem> GetUploadDataList(string operId)
        {
            List<PickBranchItem> datalist = new List<PickBranchItem>();
            // No date filter applies here, so pending rows from any day are returned. Only
            // PickState '1' or '2' rows qualify, and a null IsUpload counts as '0', so it is still
            // pending. Although no Item columns are read, the inner join still drops rows whose
            // item is absent from Item.
            string sql =@"
                SELECT
	                 a.FlowId
	                ,a.SheetId
	                ,a.Sequence
	                ,a.PickState
	                ,a.BranchId
	                ,a.ItemId
	                ,a.Barcode
	                ,a.BoxId
	                ,a.OperId
	                ,a.PickTime
	                ,a.PsQty
	                ,a.PickQty
	                ,a.DiffQty
	                ,a.Flag
	                ,a.OperDate
	                ,a.IsPrint
	                ,a.SaleFlag
                FROM PickBranchItem a
                INNER JOIN Item c ON a.ItemId = c.Id
                WHERE ifnull(Flag,'') <> '1' and PickState in ('1','2') and ifnull(IsUpload,'0') <> '1'";
            // Same operator picking-number filter as GetPickDataList. With no picking number the
            // parameter list stays empty.
            string pickingNo = GetString(SQLiteHelper.ExecuteScalar_Base(
                 "select PickingNo from PickingOperator WHERE OperatoeId=@OperId",
                 new SQLiteParameter[] { new SQLiteParameter("@OperId", operId) }));
            List<SQLiteParameter> p = new List<SQLiteParameter>();
            if (!string.IsNullOrEmpty(pickingNo))
            {
                sql = sql
                      + " and EXISTS(select 1 from PickingItem pi where pi.ItemId = a.ItemId and pi.PickingNo=@PickingNo) ";
                p.Add(new SQLiteParameter("@PickingNo", pickingNo));
            }
            using (IDataReader dr = SQLiteHelper.ExecuteReader_Base(sql, p.ToArray()))
            {
                while (dr.Read())
                {
                    // Only the columns an upload needs are mapped. Name, unit, class and code
                    // properties keep their defaults.
                    datalist.Add(new PickBranchItem()
                    {
                        FlowId = SQLiteHelper.GetDouble(dr["FlowId"]),
                        SheetId = SQLiteHelper.GetString(dr["SheetId"]),
                        Sequence = SQLiteHelper.GetInt32(dr["Sequence"]),
                        PickState = SQLiteHelper.GetString(dr["PickState"]),
                        BranchId = SQLiteHelper.GetString(dr["BranchId"]),
                        ItemId = SQLiteHelper.GetString(dr["ItemId"]),
                        Barcode = SQLiteHelper.GetString(dr["Barcode"]),
                        BoxId = SQLiteHelper.GetString(dr["BoxId"]),
                        OperId = SQLiteHelper.GetString(dr["OperId"]),
                        PickTime = SQLiteHelper.GetString(dr["PickTime"]),
                        PsQty = System.Math.Round(SQLiteHelper.GetDouble(dr["PsQty"]), 3),
                        PickQty = System.Math.Round(SQLiteHelper.GetDouble(dr["PickQty"]), 3),
                        DiffQty = System.Math.Round(SQLiteHelper.GetDouble(dr["DiffQty"]), 3),
                        Flag = SQLiteHelper.GetString(dr["Flag"]),
                        OperDate = SQLiteHelper.GetDateTime(dr["OperDate"]),
                        IsPrint = SQLiteHelper.GetString(dr["IsPrint"]),
                        SaleFlag = BaseUtil.VarToInt(dr["SaleFlag"])
                    });
                }
            }
            return datalist;
        }
        /// <summary>
        /// 更新拣货品项
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool UpdateEntry(PickBranchItem entry,bool upload=false)
        {
            // IsUpload is set in the same statement as the picking result. Saving with upload
            // false puts the row back in the pending set read by GetUploadDataList.
            string strSql = @"
                update PickBranchItem 
                set  OperId=@OperId
                    ,PickTime=@PickTime
                    ,PickQty=@PickQty
                    ,DiffQty=@DiffQty
                    ,PickState=@PickState
                    ,IsPrint=@IsPrint
                    ,IsUpload=@upload
                where FlowId=@FlowId";
            List<SQLiteParameter> p = new List<SQLiteParameter>();
            p.Add(new SQLiteParameter("@OperId",entry.OperId));
            p.Add(new SQLiteParameter("@PickTime", entry.PickTime));
            // Rounded to 3 decimals, the same precision the read methods apply.
            p.Add(new SQLiteParameter("@PickQty", System.Math.Round(entry.PickQty,3)));
            p.Add(new SQLiteParameter("@DiffQty", System.Math.Round(entry.DiffQty, 3)));
            p.Add(new SQLiteParameter("@PickState", entry.PickState));
            p.Add(new SQLiteParameter("@IsPrint", entry.IsPrint));
            p.Add(new SQLiteParameter("@FlowId", entry.FlowId));
            p.Add(new SQLiteParameter("@upload", upload?"1":"0"));
          // Returns false when no row has this FlowId. Only the fields listed in the SET clause
          // are changed.
          return  SQLiteHelper.ExecuteNonQuery_Base(strSql, p.ToArray()) > 0;
        }
        /// <summary>
        /// 用于判断 打印标签前的最后检查，是否修改过
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public bool GetIsEditPickInfo(string operId)
        {
            // Runs the full upload query and builds the list only to test whether any row is still
            // pending for this operator's picking number.
            return GetUploadDataList(operId).Count > 0;
        }
        /// <summary>
        /// 更新上传标记
        /// </summary>
        /// <param name="flowids"></param>
        /// <returns></returns>
        public bool UpdateUpLoad(List<double> flowids)
        {
            // The ids are written straight into the IN list, e.g. [3, 7] gives "in(3,7)".
            string sql = string.Format(
                @"
                update PickBranchItem 
                set  IsUpload='1'
                where FlowId in({0})",string.Join(",", flowids.ToArray()));
            // True when at least one listed FlowId matched a row.
            return SQLiteHelper.ExecuteNonQuery_Base(sql) >0;
        }

        /// <summary>
        /// Builds one DeliveryWayItem per delivery way, each holding its branch entries.
        /// </summary>
        public List<DeliveryWayItem> GetDeliveryWayData()
        {
            List<DeliveryWayItem> pickBranchItems = new List<DeliveryWayItem>();
            // The left join keeps entries whose way is missing; their Id and Name are null, so
            // they group together under a null key. Sorting by Sequence here sets entry order,
            // since GroupBy keeps the source order within each group.
            var ds= SQLiteHelper.ExecuteDataTable_Base("select DeliveryWay.Id,DeliveryWay.Name,DeliveryWayEntry.FlowId,DeliveryWayEntry.Sequence,DeliveryWayEntry.BranchId from "+
            $"DeliveryWayEntry left join DeliveryWay on DeliveryWay.Id=DeliveryWayEntry.Id ORDER BY Sequence");
            // Returns null rather than an empty list when the table has no entries, so callers
            // must check for null.
            if (ds == null || ds.Rows.Count == 0)
                return null;
            // The key is Id and Name together, so one Id paired with two different names yields
            // two groups.
            var dwRows = ds.AsEnumerable().GroupBy(x => new { ID = x.Field<string>("Id"), Name = x.Field<string>("Name") });
            if (dwRows == null || dwRows.Count() == 0)
                return null;

            foreach (var g in dwRows)
            {
                DeliveryWayItem pickItem = new DeliveryWayItem();
                pickItem.ID = BaseUtil.VarToStr(g.Key.ID);
                pickItem.Name = BaseUtil.VarToStr(g.Key.Name);
                pickItem.DeliveryWayList = new List<DeliveryWayItemEntry>();
                foreach (var pwRow in g)
                {
                    DeliveryWayItemEntry dwEntry = new DeliveryWayItemEntry();
                    dwEntry.FlowId = BaseUtil.VarToFloat(pwRow["FlowId"]);
                    dwEntry.BranchId = BaseUtil.VarToStr(pwRow["BranchId"]);
                    // Every entry takes its way Id from the group key rather than from its own
                    // row.
                    dwEntry.ID = BaseUtil.VarToStr(g.Key.ID);
                    dwEntry.Sequence = BaseUtil.VarToInt(pwRow["Sequence"]);
                    pickItem.DeliveryWayList.Add(dwEntry);
                }
                pickBranchItems.Add(pickItem);
            }
            return pickBranchItems;
        }
    }
}
