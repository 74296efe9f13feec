/*
 * Reads and writes fresh-produce receiving records in the FreshNeedReceiveItem table, and builds
 * the pick lists a receiving screen needs: item classes by level, operators, and fresh items.
 * GetReceiveDataList turns each open record for one date into a FreshNeedReceiveItem, rounding
 * quantities to 3 places, price to 4 and amount to 2. SaveReceiveEntry writes one record per call,
 * as an insert or an update chosen by the caller's flag. Because saving stores OperDate as
 * yyyy-MM-dd text, a later read must pass the date in that same form to find the record again. The
 * class list and operator list come straight from the database, while the item list filters the
 * in-memory CacheInfo.ItemList instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;
using System.Linq;
using System.Data;

namespace MiraRen
{
    /// <summary>
    /// 生鲜进订货验收
    /// </summary>
    public class FreshNeedReceiveItemDao : SQLiteHelper
    {
        /// <summary>
        /// 查询生鲜进订货验货单（验收一次保存一条）
        /// </summary>
        /// <param name="operDate"></param>
        /// <returns></returns>
        public List<FreshNeedReceiveItem> GetReceiveDataList(string operDate)
        {
            // Filled only from the reader below, so a date with no open records gives back an
            // empty list rather than null.
            List<FreshNeedReceiveItem> list = new List<FreshNeedReceiveItem>();
            // Finished records are left out, null FinishFlag counting as unfinished; the unit
            // comes from the barcode's own unit when one exists, else from the item's base unit.
            string sql = $@"
            SELECT
                a.FlowId,
                a.SheetId,
                a.Sequence,
                a.BranchId,
                a.ItemId,
                a.Barcode,
                a.PurchaseQty,
                a.ReceivingQty,
                a.HasReceivingQty,
                a.DiffQty,
                a.PurchasePrice,
                a.SubAmt,
                a.SupplierId,
                a.PurchaseFactor,
                a.OperId,
                a.OperDate,
                a.FinishFlag,
                a.SheetSource,
                a.Memo,
                a.ReceivingState,
                a.IsPrint,
                a.OperName,
                a.SupplierName,
                e.Id ItemUnitId
                FROM FreshNeedReceiveItem a
                INNER JOIN Item c ON a.ItemId = c.Id
                LEFT JOIN ItemBarcodeUnit d ON d.ItemId = a.ItemId AND d.Barcode = a.Barcode
                LEFT JOIN Unit e ON ifnull(d.UnitId, c.UnitId) = e.Id
                WHERE ifnull(a.FinishFlag,'')!='1' and a.OperDate=@OperDate";
            var list_param = new List<SQLiteParameter>();
            // operDate has to match the stored text exactly; saving writes it as yyyy-MM-dd.
            list_param.Add(new SQLiteParameter("@OperDate", operDate));
            // dt_ runs the same query a second time and is never read; the list below is built
            // from the reader.
            DataTable dt_ = ExecuteDataTable_Base(sql, list_param.ToArray());
            // The using block disposes the reader even when a conversion throws partway through
            // the rows.
            using (IDataReader reader = ExecuteReader_Base(sql, list_param.ToArray()))
            {
                while (reader.Read())
                {
                    // Rounding example: a stored PurchasePrice of 3.14159 reads back as 3.1416,
                    // and a PurchaseQty of 2.34567 as 2.346. FinishFlag, ReceivingState and
                    // IsPrint are true only for the text "1". SheetSource is cast from any
                    // integer, whether or not the enum names that value. UnitId comes from the
                    // query's ItemUnitId column, the Id of the joined Unit row.
                    FreshNeedReceiveItem model = new FreshNeedReceiveItem
                    {
                        FlowId = Quanerel.Core.BaseUtil.VarToFloat(reader["FlowId"]),
                        SheetId = Quanerel.Core.BaseUtil.VarToStr(reader["SheetId"]),
                        Sequence = Quanerel.Core.BaseUtil.VarToInt(reader["Sequence"]),
                        ItemId = Quanerel.Core.BaseUtil.VarToStr(reader["ItemId"]),
                        BranchId = Quanerel.Core.BaseUtil.VarToStr(reader["BranchId"]),
                        Barcode = Quanerel.Core.BaseUtil.VarToStr(reader["Barcode"]),
                        PurchaseQty = Math.Round(Quanerel.Core.BaseUtil.VarToFloat(reader["PurchaseQty"]), 3),
                        ReceivingQty = Math.Round(BaseUtil.VarToFloat(reader["ReceivingQty"]), 3),
                        HasReceivingQty = Math.Round(BaseUtil.VarToFloat(reader["HasReceivingQty"]), 3),
                        DiffQty = Math.Round(BaseUtil.VarToFloat(reader["DiffQty"]), 3),
                        PurchasePrice = Math.Round(Quanerel.Core.BaseUtil.VarToFloat(reader["PurchasePrice"]), 4),
                        SubAmt = Math.Round(Quanerel.Core.BaseUtil.VarToFloat(reader["SubAmt"]), 2),
                        SupplierId = Quanerel.Core.BaseUtil.VarToStr(reader["SupplierId"]),
                        PurchaseFactor = BaseUtil.VarToFloat(reader["PurchaseFactor"]),
                        OperId = BaseUtil.VarToStr(reader["OperId"]),
                        OperDate = BaseUtil.VarToDate(reader["OperDate"]),
                        Memo = BaseUtil.VarToStr(reader["Memo"]),
                        UnitId = BaseUtil.VarToStr(reader["ItemUnitId"]),
                        OperName = BaseUtil.VarToStr(reader["OperName"]),
                        SupplierName = BaseUtil.VarToStr(reader["SupplierName"]),
                        SheetSource = (SheetSourceEnum)BaseUtil.VarToInt(reader["SheetSource"]),
                        FinishFlag = BaseUtil.VarToStr(reader["FinishFlag"]) == "1",
                        ReceivingState = "1".Equals(Quanerel.Core.BaseUtil.VarToStr(reader["ReceivingState"])),
                        IsPrint = "1".Equals(Quanerel.Core.BaseUtil.VarToStr(reader["IsPrint"]))
                    };
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 保存生鲜进订货验货单实体
        /// </summary>
        public bool SaveReceiveEntry(FreshNeedReceiveItem entity, bool isNewEntity)
        {
            string sql = "";
            var parmCache = new List<SQLiteParameter>();

            // The caller's flag alone picks the statement. No lookup of FlowId is made here, so
            // the caller must know whether the record is already stored.
            if (isNewEntity)
            {
                // IsPrint is not among the inserted columns, so a new record is left with the
                // column's default for it.
                sql = @"insert into FreshNeedReceiveItem(
                            FlowId
                           ,SheetId
                           ,Sequence
                           ,BranchId
                           ,ItemId
                           ,Barcode
                           ,PurchaseQty
                           ,ReceivingQty
                           ,HasReceivingQty
                           ,DiffQty
                           ,PurchasePrice
                           ,SubAmt
                           ,SupplierId
                           ,PurchaseFactor
                           ,OperId
                           ,OperDate
                           ,FinishFlag
                           ,SheetSource
                           ,ReceivingState
                           ,Memo
                           ,OperName
                           ,SupplierName
                        )
                        values (
                            @FlowId
                           ,@SheetId
                           ,@Sequence
                           ,@BranchId
                           ,@ItemId
                           ,@Barcode
                           ,@PurchaseQty
                           ,@ReceivingQty
                           ,@HasReceivingQty
                           ,@DiffQty
                           ,@PurchasePrice
                           ,@SubAmt
                           ,@SupplierId
                           ,@PurchaseFactor
                           ,@OperId
                           ,@OperDate
                           ,@FinishFlag
                           ,@SheetSource
                           ,@ReceivingState
                           ,@Memo
                           ,@OperName
                           ,@SupplierName
                        );";
            }
            else
            {
                // An update changes only the receiving fields and the finish flag; ids, quantities
                // ordered, price and names stay as first inserted. Parameters the update does not
                // use are still bound.
                sql = @"update FreshNeedReceiveItem set
                     HasReceivingQty=@HasReceivingQty
                    ,DiffQty=@DiffQty
                    ,ReceivingState=@ReceivingState
                    ,PurchaseFactor=@PurchaseFactor
                    ,FinishFlag=@FinishFlag
                where FlowId=@FlowId;";
            }

            // FlowId is also the key the update matches on, so it must be set on the entity for
            // both paths.
            parmCache.Add(new SQLiteParameter("@FlowId", entity.FlowId));
            parmCache.Add(new SQLiteParameter("@SheetId", entity.SheetId));
            parmCache.Add(new SQLiteParameter("@Sequence", entity.Sequence));
            // BranchId and ItemId are passed through VarToStr before binding, while the other text
            // fields are bound as the entity holds them.
            parmCache.Add(new SQLiteParameter("@BranchId", entity.BranchId.VarToStr()));
            parmCache.Add(new SQLiteParameter("@ItemId", entity.ItemId.VarToStr()));
            parmCache.Add(new SQLiteParameter("@Barcode", entity.Barcode));
            parmCache.Add(new SQLiteParameter("@PurchaseQty", entity.PurchaseQty));
            parmCache.Add(new SQLiteParameter("@ReceivingQty", entity.ReceivingQty));
            parmCache.Add(new SQLiteParameter("@HasReceivingQty", entity.HasReceivingQty));
            parmCache.Add(new SQLiteParameter("@DiffQty", entity.DiffQty));
            parmCache.Add(new SQLiteParameter("@PurchasePrice", entity.PurchasePrice));
            parmCache.Add(new SQLiteParameter("@SubAmt", entity.SubAmt));
            parmCache.Add(new SQLiteParameter("@SupplierId", entity.SupplierId));
            parmCache.Add(new SQLiteParameter("@PurchaseFactor", entity.PurchaseFactor));
            parmCache.Add(new SQLiteParameter("@OperId", entity.OperId));
            // OperDate is cut to its date part, so any time of day on the entity is dropped before
            // it is stored.
            parmCache.Add(new SQLiteParameter("@OperDate", entity.OperDate.VarToDate().ToString("yyyy-MM-dd")));
            // Bound as the entity's bool. The read side counts a record as finished only when the
            // stored value reads back as "1".
            parmCache.Add(new SQLiteParameter("@FinishFlag", entity.FinishFlag));
            // Stored as the enum's integer value, which the read side casts back to
            // SheetSourceEnum.
            parmCache.Add(new SQLiteParameter("@SheetSource", (int)entity.SheetSource));
            // ReceivingState is always written as "1" whatever the entity holds, so every saved
            // record counts as received.
            parmCache.Add(new SQLiteParameter("@ReceivingState", "1"));
            parmCache.Add(new SQLiteParameter("@Memo", entity.Memo));
            parmCache.Add(new SQLiteParameter("@OperName", entity.OperName));
            parmCache.Add(new SQLiteParameter("@SupplierName", entity.SupplierName));

            // True when at least one row changed; an update for an unknown FlowId returns false.
            return ExecuteNonQuery_Base(sql, parmCache.ToArray()) > 0;
        }

        /// <summary>
        /// 获取类别列表
        /// </summary>
        /// <returns></returns>
        public List<SelectModel> GetItemClsListByLevel(string level)
        {
            // ParentId is selected but not copied into the model.
            var sql = $@"SELECT Id,Name,ParentId FROM ItemCls WHERE Level=@Level ";
            var parmCache = new List<SQLiteParameter>();
            // Level is bound as text and compared with the ItemCls Level column as it is stored.
            parmCache.Add(new SQLiteParameter("@Level", level));
            List<SelectModel> list = new List<SelectModel>();
            using (IDataReader reader = ExecuteReader_Base(sql, parmCache.ToArray()))
            {
                while (reader.Read())
                {
                    // Class entries carry no mnemonic code, so MnemonicCode is set to an empty
                    // string rather than left null.
                    var model = new SelectModel
                    {
                        Id = reader["Id"].VarToStr(),
                        Name = reader["Name"].VarToStr(),
                        MnemonicCode = ""
                    };
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取经办人列表
        /// </summary>
        /// <returns></returns>
        public List<SelectModel> GetOperatorList()
        {
            // Every operator is returned, with no filter and no ORDER BY, so the list comes back
            // in whatever order SQLite yields the rows.
            var sql = $@"SELECT Id,Name FROM Operator ";
            List<SelectModel> list = new List<SelectModel>();
            // null is passed because the statement takes no parameters.
            using (IDataReader reader = ExecuteReader_Base(sql, null))
            {
                while (reader.Read())
                {
                    var model = new SelectModel
                    {
                        Id = reader["Id"].VarToStr(),
                        Name = reader["Name"].VarToStr(),
                        MnemonicCode = ""
                    };
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 查询商品列表
        /// </summary>
        /// <param name="clsId"></param>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        public List<SelectModel> GetFreshItemList(string clsId, string itemCode)
        {
            // The matches are copied into a new list, so the narrowing that follows reassigns only
            // this local and never changes CacheInfo.ItemList.
            List<Item> list = new List<Item>();
            // Starts from the cached item list: fresh items that have no parent and whose status
            // is not 1, 2 or 4.
            list.AddRange(CacheInfo.ItemList.Where(x => x.FreshFlag == "1" && string.IsNullOrEmpty(x.ParentId) && !(new string[] { "1","2","4" }.Contains(x.ItemStatus))).ToList());
            if (!string.IsNullOrEmpty(clsId))
            {
                // The class match ignores case. A cached item whose ItemClsId is null throws here
                // once a clsId is given.
                list = list.Where(x => x.ItemClsId.Equals(clsId, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            // A null itemCode throws here. Id and BarCode are matched against the upper-cased code
            // as stored, so only the mnemonic code is compared without regard to case.
            itemCode = itemCode.ToUpper();
            // After upper-casing, an empty code skips the text filter, so every fresh item in the
            // chosen class is returned.
            if (!string.IsNullOrEmpty(itemCode))
            {
                // Each test is a substring match, so a code of "12" finds ids such as "0012" and
                // "1203" as well as barcodes that contain 12.
                list = list.Where(x => x.Id.Contains(itemCode) || x.BarCode.Contains(itemCode) || x.MnemonicCode.ToUpper().Contains(itemCode)).ToList();
            }

            // Each item is mapped to a SelectModel. ItemName becomes Name, and the barcode, unit
            // and valuation flag are carried over for the caller.
            return list.Select(o => new SelectModel
            {
                Id = o.Id,
                Name = o.ItemName,
                MnemonicCode = o.MnemonicCode,
                BarCode = o.BarCode,
                UnitId = o.UnitId,
                ValuationFlag = o.ValuationFlag
            }).ToList();
        }
    }
}
