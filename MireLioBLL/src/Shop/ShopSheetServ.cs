/*
 * Serves a store POS data feed through one shared database helper, CityDb(""). Read methods return
 * DataSets or tables from named procedures or composed queries, and incremental pulls send a
 * FlowId and read MaxFlowId back. Write methods store uploaded delivery, retail, online-order,
 * recharge, cash-flow and handover sheets, most of them one transaction per sheet: clear the
 * queued parameters, insert the header, then its lines, run the approval procedures, and commit.
 * On failure they roll back, then either rethrow or, for retail uploads, run a duplicate check on
 * the stored row. InsertRetailPayInfo is shared by the retail upload and pick-up paths and works
 * inside the caller's open transaction, with member balances kept encrypted and recomputed to two
 * decimals. Many text values placed into SQL text pass through EscapeSql or SqlUtil.GetSQLValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quanerel.Core;
using ElleRio;
using System.Data.SqlClient;
using System.Web;
using MireLio.Common;

namespace MireLio.BLL.Shop
{
    /// <summary>
    /// Static service for the store POS data feed. Every method goes through the shared CityDb("")
    /// helper, so parameters added by one call stay queued until ClearParameters or a procedure
    /// call uses them. That is why most write paths call ClearParameters first.
    /// </summary>
    public class ShopSheetServ : BaseServ
    {
        /// <summary>
        /// 表内部调拨
        /// </summary>
        /// <returns></returns>
        public static DataSet GetTransferInternal()
        {
            // The parameterless readers from here down to GetStorePay share one shape: a null
            // DataSet, one named procedure call with nothing added to the queue, and the result
            // returned unchanged.
            DataSet data = null;
            try
            {
                // The procedure decides which inner-transfer rows come back; this method adds no
                // filter or paging of its own.
                data = CityDb("").GetDateSet("WCF_Pr_Get_TransferInternal");
            }
            catch (Exception ex)
            {
                // The catch only rethrows, so any error from the helper reaches the caller and no
                // partial DataSet is returned.
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 组装拆卸
        /// </summary>
        /// <returns></returns>
        public static DataSet GetCombineSplit()
        {
            DataSet data = null;
            try
            {
                // Returns whatever WCF_Pr_Get_CombineSplit selects, with no filter added here.
                data = CityDb("").GetDateSet("WCF_Pr_Get_CombineSplit");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 收货通知单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetDeliveryReceiving()
        {
            DataSet data = null;
            try
            {
                // Receiving-notice rows come entirely from WCF_Pr_Get_DeliveryReceiving; the
                // method only passes the DataSet on.
                data = CityDb("").GetDateSet("WCF_Pr_Get_DeliveryReceiving");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 退货通知单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetDeliveryReturning()
        {
            DataSet data = null;
            try
            {
                // Return-notice rows come from WCF_Pr_Get_DeliveryReturning with no parameters
                // sent.
                data = CityDb("").GetDateSet("WCF_Pr_Get_DeliveryReturning");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 订货申请单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetEnquiryRequest()
        {
            DataSet data = null;
            try
            {
                // Order-request rows come from WCF_Pr_Get_EnquiryRequest, again with no filter
                // applied here.
                data = CityDb("").GetDateSet("WCF_Pr_Get_EnquiryRequest");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 加盟店零售单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetJMDRetail()
        {
            DataSet data = null;
            try
            {
                // Franchise retail rows come from WCF_Pr_Get_JMDRetail; the caller gets the
                // procedure's full result.
                data = CityDb("").GetDateSet("WCF_Pr_Get_JMDRetail");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 库存调整
        /// </summary>
        /// <returns></returns>
        public static DataSet GetStockAdjust()
        {
            DataSet data = null;
            try
            {
                // Stock-adjustment rows come from WCF_Pr_Get_StockAdjust unchanged.
                data = CityDb("").GetDateSet("WCF_Pr_Get_StockAdjust");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 盘点
        /// </summary>
        /// <returns></returns>
        public static DataSet GetStocktaking()
        {
            DataSet data = null;
            try
            {
                // The procedure called is WCF_Pr_Get_BriefStocktaking, so a change to what this
                // method returns belongs in that procedure.
                data = CityDb("").GetDateSet("WCF_Pr_Get_BriefStocktaking");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

      
        /// <summary>
        /// 调拨入库
        /// </summary>
        /// <returns></returns>
        public static DataSet GetTransferIn()
        {
            DataSet data = null;
            try
            {
                // Transfer-in rows come from WCF_Pr_Get_TransferIn unchanged.
                data = CityDb("").GetDateSet("WCF_Pr_Get_TransferIn");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;

               
        }

        /// <summary>
        /// 调拨出库
        /// </summary>
        /// <returns></returns>
        public static DataSet GetTransferOut()
        {
            DataSet data = null;
            try
            {
                // Transfer-out rows come from WCF_Pr_Get_TransferOut unchanged.
                data = CityDb("").GetDateSet("WCF_Pr_Get_TransferOut");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 加盟店退款
        /// </summary>
        /// <returns></returns>
        public static DataSet GetStorePay()
        {
            DataSet data = null;
            try
            {
                // Rows of WCF_Pr_Get_StorePay are returned as the procedure gives them.
                data = CityDb("").GetDateSet("WCF_Pr_Get_StorePay");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 重置传输标示
        /// </summary>
        /// <param name="sheetId"></param>
        public static void ResetTransFlag(string sheetId, string tableName)
        {
            // A null sheetId throws a NullReferenceException from Split, which the catch rethrows
            // to the caller.
            try
            {
                // The list arrives comma-separated. An empty string or a leading empty entry means
                // there is nothing to reset, so the method returns without calling the database.
                string[] sheetIdArray = sheetId.Split(',');
                // Only the first entry is tested. A list such as ",5" is dropped whole, while "5,"
                // passes, and its trailing empty entry is then sent too, giving the text "5,,".
                if (sheetIdArray.Length == 0 || BaseUtil.VarToStr(sheetIdArray[0]) == "" || BaseUtil.VarToStr(sheetIdArray[0]) == ",")
                    return;
                    // Holds the comma-joined ids of the batch being built; it is rebuilt from
                    // empty for each batch and for the remainder.
                    string sheetIds = "";
                // Ids are sent in batches of 200 per procedure call. For example, 450 ids make 2
                // full batches (0–199 and 200–399), then the loop below sends the remaining 50.
                int count = sheetIdArray.Length / 200;
                // num marks where the remainder loop begins; with fewer than 200 ids it stays 0,
                // so the remainder loop sends the whole list.
                int num = 0;
                // count is the number of whole batches: 450 ids give 2, 200 ids give 1, and 199
                // ids give 0, so the loop does not run.
                for (int i = 0; i < count; i++)
                {
                    // Reset at the start of each batch so each call carries only its own 200 ids
                    // and not the ids of earlier batches.
                    sheetIds = "";
                    // For batch i the indexes run from i*200 to i*200+199, so batch 1 covers
                    // entries 200 to 399.
                    for (int j = i * 200; j < (i + 1) * 200; j++)
                    {
                        // Each id is followed by a comma, including the last one, so the procedure
                        // receives a list that always ends in a comma.
                        sheetIds = sheetIds + sheetIdArray[j] + ",";
                    }
                    // Clears the queue before each batch so the SheetId and TableName of the
                    // previous batch are not sent a second time.
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("SheetId", sheetIds);
                    // TableName goes unchanged to the procedure with every batch; this method does
                    // not check or map it.
                    CityDb("").AddStrP("TableName", tableName);
                    // No transaction is opened here, so batches already sent are not undone by
                    // this method when a later batch fails.
                    CityDb("").ExecByOracle("WCF_Pr_Reset_TransFlag");
                    // Records where the full batches stopped, so the remainder loop starts right
                    // after the last batched id.
                    num = (i + 1) * 200;
                }
                // Reset after the batch loop so the remainder does not repeat the ids of the last
                // full batch.
                sheetIds = "";
                // Sends whatever is left after the full batches of 200. Parameters were not
                // cleared before this step, so the list is added on top of whatever the helper
                // already holds.
                for (int i = num; i < sheetIdArray.Length; i++)
                {
                    // With exactly 400 ids, num is 400 and this loop adds nothing, so the final
                    // call below runs with an empty SheetId.
                    sheetIds = sheetIds + sheetIdArray[i] + ",";
                }
                CityDb("").AddStrP("SheetId", sheetIds);
                CityDb("").AddStrP("TableName", tableName);
                // This final call runs on every path that gets past the early return, including
                // when the id count is an exact multiple of 200.
                CityDb("").ExecByOracle("WCF_Pr_Reset_TransFlag");
            }
            catch (Exception ex)
            {
                // Any error from Split, indexing or the procedure reaches the caller through this
                // rethrow.
                throw ex;
            }
        }


        /// <summary>
        /// 重置传输时间
        /// </summary>
        /// <param name="sheetId"></param>
        public static void ResetTransDate(string sheetId, string tableName,string key)
        {
            try
            {
                // Unlike ResetTransFlag, the whole sheetId string goes in one parameter, with no
                // splitting, batching or empty check, and no ClearParameters call before it.
                CityDb("").AddStrP("SheetId", sheetId);
                CityDb("").AddStrP("TableName", tableName);
                // Key is the third value sent to WCF_Pr_Reset_TransDate, passed through unchanged;
                // its meaning is decided inside that procedure.
                CityDb("").AddStrP("Key", key);
                // One procedure call per invocation, with no transaction opened here.
                CityDb("").ExecByOracle("WCF_Pr_Reset_TransDate");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 写配送单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="successList"></param>
        public static void SetDelivery(List<ElleRio.Sheet.DeliveryEntity> list, ref List<ElleRio.Sheet.DeliveryEntity> successList)
        {
            // Each delivery sheet gets its own transaction. One failure rolls back that sheet and
            // rethrows, which stops the rest of the list. Sheets already committed stay committed
            // and remain in successList.
            foreach (ElleRio.Sheet.DeliveryEntity entity in list)
            {
                // The try covers one entity only, so the catch rolls back just that entity's work
                // before rethrowing.
                try
                {
                    // The transaction opens before the queue is cleared, so the header procedure,
                    // every detail call, the approve update and the approval procedure all share
                    // it.
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    //写配送单表头
                    CityDb("").AddStrP("P_SAPDocEntry", BaseUtil.VarToStr(entity.SAPDocEntry));
                    // Branch ids, voucher id and the entry number pass through VarToStr; Memo,
                    // ShipType and ExpressOrder below are passed as they are.
                    CityDb("").AddStrP("P_DCBranchId", BaseUtil.VarToStr(entity.DCBranchId));
                    CityDb("").AddStrP("P_BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("P_VoucherId", BaseUtil.VarToStr(entity.VoucherId));
                    // Amount is sent as a float after VarToFloat, while OperDate goes as a date
                    // value taken straight from the entity.
                    CityDb("").AddFloatP("P_Amount", BaseUtil.VarToFloat(entity.Amount));
                    CityDb("").AddDateP("P_OperDate", entity.OperDate);
                    CityDb("").AddStrP("P_Memo", entity.Memo);
                    CityDb("").AddStrP("P_ShipType", entity.ShipType);
                    CityDb("").AddStrP("P_ExpressOrder", entity.ExpressOrder);
                    // P_Flag carries the entity's Type, and the same value is sent again with
                    // every detail row below.
                    CityDb("").AddStrP("P_Flag", entity.Type);
                    // The procedure returns the new sheet id through P_SheetId. An empty value
                    // means nothing was created. The value "exists" means the sheet is already
                    // present.
                    CityDb("").AddStrPOut("P_SheetId");
                    // The header procedure both creates the sheet and reports its id, so the
                    // branches below depend only on that output.
                    CityDb("").ExecByOracle("Sap_Pr_Trans_Delivery");
                    // The output is read before the queue is cleared on the next line, and the
                    // text is then compared with "" and "exists".
                    string sheetId = BaseUtil.VarToStr(CityDb("").GetOutPValue("P_SheetId"));
                    // Cleared so the header parameters are not sent with the first detail call.
                    // The detail loop adds a fresh set for each row without clearing, so it relies
                    // on each procedure call taking up the queued parameters.
                    CityDb("").ClearParameters();
                    // An empty sheet id rolls back, and the entity is not added to successList.
                    if (sheetId != "")
                    {
                        // When the value is "exists", the detail rows and approval are skipped.
                        // The transaction still commits and the entity counts as a success, so
                        // re-sending a known delivery is not treated as a failure.
                        if (sheetId != "exists")
                        {
                            //写配送单表身
                            List<ElleRio.Sheet.DeliveryEntryEntity> enryList = entity.Details;
                            // Detail sequence numbers start at 1 and follow the order of
                            // entity.Details, not any value the caller supplied.
                            int sequence = 1;
                            // A null Details list throws here, which the catch turns into a
                            // rollback and rethrow. An empty list still leads to the approve
                            // update and approval below.
                            foreach (ElleRio.Sheet.DeliveryEntryEntity detEntity in enryList)
                            {
                                // Every detail row is tied to the id returned by the header
                                // procedure, not to any SheetId on the detail entity.
                                CityDb("").AddStrP("P_SheetId", BaseUtil.VarToStr(sheetId));
                                CityDb("").AddIntP("P_Sequence", sequence);
                                CityDb("").AddStrP("P_ItemId", detEntity.ItemId);
                                // ActualQty and ActualPrice are sent as floats taken from the
                                // detail entity.
                                CityDb("").AddFloatP("P_ActualQty", detEntity.ActualQty);
                                CityDb("").AddFloatP("P_ActualPrice", detEntity.ActualPrice);
                                CityDb("").AddStrP("P_Memo", detEntity.Memo);
                                // The entry's Factor is sent under the name P_UnitFactor.
                                CityDb("").AddFloatP("P_UnitFactor", detEntity.Factor);
                                CityDb("").AddStrP("P_Flag", entity.Type);
                                // One procedure call per row, inside the same transaction as the
                                // header.
                                CityDb("").ExecByOracle("Sap_Pr_Trans_DeliveryEntry");
                                // For three detail rows the sequences sent are 1, 2 and 3.
                                sequence++;
                            }
                            // Clears before the plain SQL update so no leftover detail parameter
                            // goes along with it.
                            CityDb("").ClearParameters();
                            // Marks the header approved under operator 9001 before the approval
                            // procedure runs. Both steps happen inside the same transaction as the
                            // inserts.
                            string sql = "update Delivery set ApproveFlag='1',ApproveOper='9001',ApproveDate=getdate() where Id=" + SqlUtil.GetSQLValue(sheetId);
                            // The sheet id is placed in the statement text through
                            // SqlUtil.GetSQLValue rather than as a queued parameter.
                            CityDb("").Exec(sql);
                            //审核改为后台自动审核
                            Hashtable para = new Hashtable();
                            // The approval procedure gets only the sheet id, through a Hashtable;
                            // the DataSet it returns is not used.
                            para["SheetId"] = sheetId;
                            CityDb("").GetDataSet(para, "Dm_Pr_Approve_Delivery");
                        }
                        // Reached both for a newly created sheet and for an "exists" reply, so
                        // both count as success.
                        CityDb("").CommitTrans();
                        // successList is passed by ref and only appended to, so the caller keeps
                        // the entries added before any exception.
                        successList.Add(entity);
                    }
                    else
                    {
                        // An empty sheet id rolls back quietly and the loop moves to the next
                        // entity, with no exception and no entry in successList.
                        CityDb("").RollBackTrans();
                    }
                }
                catch (Exception e)
                {
                    // Rolls back only the current entity; entities committed earlier in the loop
                    // are not touched.
                    CityDb("").RollBackTrans();
                    throw e;
                }
            }
        }
        /// <summary>
        /// 网店查询分店库存
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static DataTable GetBranchStock(string ItemId,string BranchId)
        {
            // Stays null if the query throws; the catch rethrows, so null is never returned from a
            // failed call.
            DataTable dt = null;
            try
            {
                // The base query ends in WHERE 1=1, so each optional filter below can be appended
                // starting with 'and'.
                string sql = string.Format(@"SELECT Item.Id
		                                                ,Item.Name
		                                                ,Branch.Id
		                                                ,Branch.Name
		                                                ,Stock.StockQty
		                                                 FROM Stock
		                                                INNER JOIN Branch ON Stock.BranchId = Branch.Id
		                                                INNER JOIN Item ON Stock.ItemId = Item.Id
		                                                     WHERE 1=1 ",ItemId,BranchId);
                // Each filter is added only when its argument is non-empty. A null argument throws
                // here on .Length.
                if (ItemId.Length>0)
                {
                    // The item filter is a substring match on either the item's own id or its
                    // parent id, so one code also finds its child items.
                    sql += " and (Item.Id like '%"+EscapeSql(ItemId)+"%' or  Item.ParentId like '%"+EscapeSql(ItemId)+"%') ";
                }
                // A null BranchId throws here on .Length, as ItemId does above, and the catch
                // rethrows it.
                if (BranchId.Length>0)
                {
                    // The branch filter is an exact match, unlike the substring match used for the
                    // item.
                    sql += " and Branch.Id='" + EscapeSql(BranchId) + "' ";
                }
                // With both filters empty this returns every stock row of every branch, including
                // zero and negative quantities, since no quantity test is applied.
                dt = CityDb("").GetTable(sql);
            }
            catch (Exception ex)
            {
                // Errors from the query reach the caller unchanged.
                throw ex;
            }
            return dt;
        }
        /// <summary>
        /// 网店查询分店库存
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <returns></returns>
        public static DataSet GetStock(string OperId,string ItemId, string ItemBarcode,string  ItemName, string BranchId, string PosBranch, string ClothingSeason)
        {
            // Stays null when the query throws; the catch rethrows instead of returning it.
            DataSet ds = null;
            try
            {
                // Lists only stock with a positive quantity, and skips items whose ItemStatus is
                // '2'.
                string sql = @"SELECT  B.Id as BranchId
                                      ,B.Name as BranchName
                                      ,C.Id as ItemId
                                      ,C.Barcode as ItemBarcode
                                      ,C.Name as ItemName
                                      ,U.Name as UnitName
                                      ,A.StockQty as StockQty
                                      ,d.OptionName as ClothingSeason
                                 FROM Stock A
		                   INNER JOIN Branch B ON A.BranchId=B.Id
		                   INNER JOIN Item C ON A.ItemId=C.Id
                           INNER JOIN Unit U ON C.UnitId = U.Id
                           LEFT  JOIN (select *  from  DictTable where DictType='ClothingSeason' ) d on c.ClothingSeason=d.OptionId 
                                WHERE A.StockQty > 0
                                      and C.ItemStatus!='2' ";

                // A null filter argument throws on .Length and the catch rethrows it, so callers
                // pass empty strings for filters they do not use.
                if (ItemId.Length > 0)
                {
                    sql += " and (c.Id like '%" + EscapeSql(ItemId) + "%' or  c.ParentId like '%" + EscapeSql(ItemId) + "%') ";
                }
                // A barcode matches either the item's own Barcode or any row in ItemBarcode for
                // that item, both by substring.
                if (ItemBarcode.Length > 0)
                {
                    // The IN subquery does not multiply rows, so an item matched through several
                    // barcodes still appears once per stock row.
                    sql += " and (c.Barcode like '%" + EscapeSql(ItemBarcode) + "%' or c.id in (select ItemId from ItemBarcode where Barcode like '%" + EscapeSql(ItemBarcode) + "%')) ";
                }
                // The name filter is a substring match; the text begins with "and" without a
                // leading space, which works because the text before it ends in a space.
                if (ItemName.Length>0)
                {
                    sql +="and c.Name like '%"+EscapeSql(ItemName)+"%' ";
                }
                // This exact branch filter is combined by AND with the POS-branch restriction
                // added at the end, so a branch outside that set returns no rows.
                if (BranchId.Length > 0)
                {
                    // BranchId arrives encoded and is decoded before it is used in the filter.
                    sql += " and b.Id='" + EscapeSql(BaseUtil.DecodeKeyAsStr(BranchId)) + "'  ";
                }
                // Only a non-empty season adds a filter. It is compared with the raw
                // Item.ClothingSeason code, not the dictionary OptionName the query returns.
                if (ClothingSeason.Length > 0 && ClothingSeason != "")
                {
                    sql += " and c.ClothingSeason='" + EscapeSql(BaseUtil.VarToStr(ClothingSeason)) + "'  ";
                }
                // Results are always limited to the POS branch itself plus its configured "around"
                // branches. A branch with Property '9' looks up the settings under its ParentId
                // instead of its own id.
                sql += string.Format(@"  and ( B.Id in(           
                                                         select b.AroundBranchId  
							                                        from Branch a
							                                      inner join AroundBranchSetting b on (case a.Property when '9' then ParentId else a.Id end) = b.BranchId
							                                          where a.Id =  '{0}'
							                                  ) or B.Id='{0}' )  ",EscapeSql(PosBranch));
               // The text is run as one query, and the DataSet holds one table with the eight
               // aliased columns.
               ds= CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                // Query errors reach the caller unchanged.
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 查询衣服库存
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <returns></returns>
        public static DataSet GetCsItemStock(string OperId, string ItemId, string ItemBarcode, string ItemName, string BranchId, string PosBranch, string ClothingSeason)
        {
            // Stays null when the query throws; the catch rethrows rather than returning it.
            DataSet ds = null;
            try
            {
                // This query reads colour and size stock from CSItemStock. It does not filter on
                // StockQty, so rows with zero or negative quantity are included. OrderNum numbers
                // the rows by item id.
                string sql = @"SELECT  ROW_NUMBER() over(order by C.Id) as OrderNum
                                      ,B.Id as BranchId
                                      ,B.Name as BranchName
                                      ,C.Id as ItemId
                                      ,C.Barcode as ItemBarcode
                                      ,C.Name as ItemName
                                      ,U.Name as UnitName
                                      ,A.CsColorId as ColorId
                                      ,A.CsSizeId as SizeId
                                      ,co.Name as ColorName
                                      ,cs.Name as SizeName
                                      ,A.StockQty as StockQty
                                      ,d.OptionName as ClothingSeason
                                 FROM CSItemStock A
		                   INNER JOIN Branch B ON A.BranchId=B.Id
		                   INNER JOIN Item C ON A.ItemId=C.Id
                           INNER JOIN Unit U ON C.UnitId = U.Id
                           INNER JOIN ClothesColor co ON A.CsColorId = co.Id
                           INNER JOIN ClothesSize cs ON A.CsSizeId = cs.Id
                           LEFT  JOIN (select *  from  DictTable where DictType='ClothingSeason' ) d on c.ClothingSeason=d.OptionId 
                                WHERE C.ItemStatus!='2' ";

                // These filters mirror GetStock one for one, so a change to the filtering in one
                // method does not carry over to the other.
                if (ItemId.Length > 0)
                {
                    sql += " and (c.Id like '%" + EscapeSql(ItemId) + "%' or  c.ParentId like '%" + EscapeSql(ItemId) + "%') ";
                }
                if (ItemBarcode.Length > 0)
                {
                    sql += " and (c.Barcode like '%" + EscapeSql(ItemBarcode) + "%' or c.id in (select ItemId from ItemBarcode where Barcode like '%" + EscapeSql(ItemBarcode) + "%')) ";
                }
                if (ItemName.Length > 0)
                {
                    sql += "and c.Name like '%" + EscapeSql(ItemName) + "%' ";
                }
                if (BranchId.Length > 0)
                {
                    // As in GetStock, BranchId is decoded with DecodeKeyAsStr before use and is
                    // combined by AND with the POS-branch restriction.
                    sql += " and b.Id='" + EscapeSql(BaseUtil.DecodeKeyAsStr(BranchId)) + "'  ";
                }
                if (ClothingSeason.Length > 0 && ClothingSeason != "")
                {
                    sql += " and c.ClothingSeason='" + EscapeSql(BaseUtil.VarToStr(ClothingSeason)) + "'  ";
                }
                // Same around-branch restriction as GetStock. The inner joins to ClothesColor and
                // ClothesSize drop any stock row whose colour or size has no matching record.
                sql += string.Format(@" and ( B.Id in(           
                                                         select b.AroundBranchId  
							                                        from Branch a
							                                      inner join AroundBranchSetting b on (case a.Property when '9' then ParentId else a.Id end) = b.BranchId
							                                          where a.Id =  '{0}'
							                                  ) or B.Id='{0}' )  ", EscapeSql(PosBranch));
                // ROW_NUMBER is computed after the WHERE clause, so OrderNum runs from 1 to n over
                // the filtered rows in item-id order.
                ds = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                // Query errors reach the caller unchanged.
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 根据商品编码查询门店库存
        /// </summary>
        /// <returns>数量</returns>
        public static double GetItemStock(string ItemId, string branchId)
        {
            // Starts at 0, which is also the result when no row matches, so callers cannot tell a
            // missing stock record from zero stock.
            double dbReturnVal = 0;
            try
            {
                // Joins on ISNULL(ParentId, Id), so a child item reports the stock held under its
                // parent.
                string sql = string.Format(@"SELECT StockQty FROM Stock
			                              INNER JOIN Item ON Stock.ItemId = ISNULL(Item.ParentId , Item.Id)
			                              INNER JOIN Branch ON Stock.BranchId = Branch.Id
			                                   WHERE Item.Id = '{0}'  AND Branch.Id='{1}'", EscapeSql(ItemId), EscapeSql(branchId));
                // For a child item C with ParentId P, the join matches Stock rows of P; an item
                // without a parent matches its own stock rows.
                DataTable dt = CityDb("").GetTable(sql);
                // Returns 0 when no stock row exists for the item at that branch. When several
                // rows exist, only the first one is used.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Column 0 of the first row is converted with VarToFloat; other rows are
                    // ignored.
                    dbReturnVal = BaseUtil.VarToFloat(dt.Rows[0][0]);
                }
            }
            catch (Exception ex)
            {
                // Query errors reach the caller unchanged.
                throw ex;
            }
            return dbReturnVal;
        }
        /// <summary>
        /// 查询盘点表
        /// </summary>
        /// <param name="sheetType">VP:实盘</param>
        /// <param name="operDate">恢复截止日期</param>
        /// <returns></returns>
        public static DataSet GetSheet(string sheetType, string operDate)
        {
            // Stays null when the procedure throws.
            DataSet data = null;
            try
            {
                // The queue is not cleared first, and operDate goes as text without parsing, so
                // its format must suit WCF_Pr_Get_CheckSheet.
                CityDb("").AddStrP("SheetType", sheetType);
                CityDb("").AddStrP("OperDate", operDate);
                // The procedure receives SheetType and OperDate and returns the check-sheet data
                // as its DataSet.
                data = CityDb("").GetDateSet("WCF_Pr_Get_CheckSheet");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 促销方案
        /// </summary>
        /// <returns></returns>
        public static DataSet GetPromotion(int flowId, out int outFlowId, string branchId)
        {
            // This method and the ones below it are incremental pulls. The caller passes the last
            // FlowId it has, and gets back the new maximum through MaxFlowId to use in the next
            // call.
            DataSet data = null;
            // The out value must be assigned on every normal return; when the call fails the catch
            // throws, so no value is needed on that path.
            try
            {
                // Example: a caller that holds FlowId 120 and receives MaxFlowId 135 sends 135 on
                // its next call.
                CityDb("").AddIntP("FlowId", flowId);
                // The branch id narrows the promotion rows inside the procedure; this method does
                // not check it.
                CityDb("").AddStrP("BranchId", branchId);
                // The output is registered before the call so the procedure can return the new
                // maximum through it.
                CityDb("").AddIntPOut("MaxFlowId");
                // These pull methods use GetDateSetBySql, while the parameterless readers above
                // use GetDateSet.
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_Promotion");
                // The output is read after the DataSet is fetched and converted with VarToInt.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 十母电子价签
        /// </summary>
        /// <returns></returns>
        public static DataSet GetEnquiryTemplate(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // Same pull pattern as GetPromotion, but no branch is sent, so the procedure has
                // no branch to filter on.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_EnquiryTemplate");
                // The new maximum comes back through MaxFlowId for the caller's next pull.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 获取储值卡充值活动
        /// </summary>
        /// <param name="flowId">充值方案流水号</param>
        /// <param name="outFlowId">(通知用)最大流水号</param>
        /// <returns></returns>
        public static DataSet GetRechargeSchemeManage(int flowId, out int outFlowId,string branchId)
        {
            DataSet data = null;
            try
            {
                // Pulls recharge schemes past flowId for one branch, in the same pattern as
                // GetPromotion.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_RechargeSchemeManage");
                // MaxFlowId is converted with VarToInt and handed back through outFlowId.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 获取门店经营范围
        /// </summary>
        /// <param name="flowId">流水号</param>
        /// <param name="outFlowId">(通知用)最大流水号</param>
        /// <returns></returns>
        public static DataSet GetBranchManageScope(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // Pulls branch business-scope headers past flowId, with no branch parameter.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_BranchManageScope");
                // The caller keeps this maximum for its next pull.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 获取门店经营范围明细
        /// </summary>
        /// <param name="flowId">流水号</param>
        /// <param name="outFlowId">(通知用)最大流水号</param>
        /// <returns></returns>
        public static DataSet GetBranchManageScopeEntry(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // Pulls business-scope detail rows past flowId; the header and detail pulls keep
                // separate FlowIds.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_BranchManageScopeEntry");
                // The maximum for the detail rows is returned separately from the header pull
                // above.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }


        /// <summary>
        /// Writes each uploaded retail sheet in its own transaction: header, lines, payment extras,
        /// payments, customer, then approval. Notifications are sent only after commit.
        /// </summary>
        public static List<ElleRio.Sheet.RetailEntity> InsertRetailEntity(List<ElleRio.Sheet.RetailEntity> list)
        {
            // SheetFlag is written as the literal '2' for every uploaded sheet instead of being
            // taken from the entity.
            string sqlRetail = @"insert into Retail(Id,Type,BranchId,SellWay ,VoucherId ,Amount ,SheetIntegralAmt
                                    ,EarnedReward,CrmReceiptNo,TicketChangedFlag,ShiftId,BusinessDate,VipId,OperId ,OperDate
                                    ,OperBranchId,Memo,TransFlag,SheetFlag,UpLoadDate,UniquenessStr,DutyTime,SheetSource) 
                                    values(@Id,@Type,@BranchId,@SellWay ,@VoucherId ,@Amount ,@SheetIntegralAmt
                                    ,@EarnedReward,@CrmReceiptNo,@TicketChangedFlag,@ShiftId,@BusinessDate,@VipId,@OperId,@OperDate
                                    ,@OperBranchId ,@Memo,@TransFlag,'2',@UpLoadDate,@UniquenessStr,@DutyTime,@SheetSource)";

            // The line insert includes Barcode, colour and size ids and UnitDiscountAmt, which the
            // statement in TestInsertRetailEntity does not list.
            string sql = @" insert into RetailEntry(SheetId,Sequence,ItemId,Barcode,ActualQty,OriginalPrice
                                ,ActualPrice,SubAmt,AssistantId,CommissionAmt,PromotionFlag,PromotionSheet
                                ,TaxRate,Memo,commisionOper,InvoiceFlag,PickUpType,DeliveryBranchId,UnitFactor,CsColorId,CsSizeId,UnitDiscountAmt)
                                values(@SheetId,@Sequence,@ItemId,@Barcode,@ActualQty,@OriginalPrice
                                ,@ActualPrice,@SubAmt,@AssistantId,@CommissionAmt,@PromotionFlag,@PromotionSheet
                                ,@TaxRate,@Memo,@CommisionOper,@InvoiceFlag,@PickUpType,@DeliveryBranchId,@UnitFactor,@CsColorId,@CsSizeId,@UnitDiscountAmt) ";

            // One row per entry of entity.evtatixDetails, each keyed by the SheetId carried on
            // that entry.
            string evtatixSql = "insert into ZFBRetailEntry(SheetId,OfflineTradeNo,OnlineTradeNo,TradeNo,BuyerLogonID,PayTime,FundBills,PayType,PayAmt,PayCompletedType)  values(@SheetId,@OfflineTradeNo,@OnlineTradeNo,@TradeNo,@BuyerLogonID,@PayTime,@FundBills,@PayType,@PayAmt,@PayCompletedType)";

            // Coupon rows come from EvtatixPayTgqList, and every value is bound as a string.
            string evtatixPaySql = @" INSERT INTO evtatix_t_pay_ticket_list
           (cBill_C,couponCode,dbusiness,couponDesc ,couponPrice
           ,couponDiscountPrice,disamount,couponState,couponName,expireDate
           ,buyingDate,usingDate,couponType,operid,other2,couponNum ,couponAllCode)
            VALUES
           (@cBill_C,@couponCode,@dbusiness,@couponDesc,@couponPrice
           ,@couponDiscountPrice,@disamount,@couponState,@couponName,@expireDate
           ,@buyingDate,@usingDate,@couponType,@operid,@other2,@couponNum,@couponAllCode)";

            // Customer delivery details, written only when RetailCustomer is set.
            string sqlRetailCustomer = @"insert into RetailCustomer(SheetId,Consignee,ConMobile,ConAddr,Taker,TakerMobile
                                    ,SendDate,TakeDate,ConMemo,TakeMemo)
                                    values(@SheetId,@Consignee,@ConMobile,@ConAddr,@Taker,@TakerMobile
                                    ,@SendDate,@TakeDate,@ConMemo,@TakeMemo)";


            // The list is also the return value. It comes back unchanged when every sheet succeeds
            // or is a known resend, and as null after a conflicting duplicate. Setting it to null
            // does not stop this loop, which keeps enumerating the original list.
            foreach (ElleRio.Sheet.RetailEntity entity in list)
            {
                try
                {
                    // Each sheet opens its own transaction, and the payment helper, approval and
                    // VIP cash-flow procedure all run inside it.
                    CityDb("").BeginTrans();
                    // Clearing right after BeginTrans keeps parameters left by a previous sheet or
                    // message call from being sent with this header.
                    CityDb("").ClearParameters();
                    // A missing UniquenessStr gets a fresh GUID. The duplicate check after a
                    // SqlException compares on this value, so it must be set before the header is
                    // written.
                    if (string.IsNullOrEmpty(entity.UniquenessStr))
                    {
                        entity.UniquenessStr = Guid.NewGuid().ToString();
                    }

                    // Numeric fields such as Amount and SheetIntegralAmt are sent as strings, so
                    // conversion to the column types happens in the database.
                    CityDb("").AddStrP("Id", BaseUtil.VarToStr(entity.Id));
                    CityDb("").AddStrP("Type", BaseUtil.VarToStr(entity.Type));
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("SellWay", BaseUtil.VarToStr(entity.SellWay));
                    CityDb("").AddStrP("VoucherId", BaseUtil.VarToStr(entity.VoucherId));
                    CityDb("").AddStrP("Amount", BaseUtil.VarToStr(entity.Amount));
                    CityDb("").AddStrP("SheetIntegralAmt", BaseUtil.VarToStr(entity.SheetIntegralAmt));
                    CityDb("").AddStrP("EarnedReward", BaseUtil.VarToStr(entity.EarnedReward));
                    CityDb("").AddStrP("CrmReceiptNo", BaseUtil.VarToStr(entity.CrmReceiptNo));
                    CityDb("").AddStrP("TicketChangedFlag", BaseUtil.VarToStr(entity.TicketChangedFlag));
                    CityDb("").AddStrP("ShiftId", BaseUtil.VarToStr(entity.ShiftId));
                    // BusinessDate is cut to the date alone, while OperDate below keeps seconds;
                    // both go through VarToDate first.
                    CityDb("").AddStrP("BusinessDate", BaseUtil.VarToDate(entity.BusinessDate).ToString("yyyy-MM-dd"));
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(entity.VipId));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    CityDb("").AddStrP("OperDate", BaseUtil.VarToDate(entity.OperDate).ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("OperBranchId", BaseUtil.VarToStr(entity.OperBranchId));
                    CityDb("").AddStrP("Memo", BaseUtil.VarToStr(entity.Memo));
                    CityDb("").AddStrP("TransFlag", BaseUtil.VarToStr(entity.TransFlag));
                    // UpLoadDate is the server clock at insert time, not a value from the POS.
                    CityDb("").AddStrP("UpLoadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("UniquenessStr", BaseUtil.VarToStr(entity.UniquenessStr));
                    // An unset DutyTime (DateTime.MinValue) falls back to BusinessDate, so every
                    // sheet has a duty date.
                    if (entity.DutyTime.ToString("yyyy-MM-dd") == "0001-01-01") entity.DutyTime = BaseUtil.VarToDate(entity.BusinessDate);
                    CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));
                    CityDb("").AddStrP("SheetSource", BaseUtil.VarToStr(entity.SheetSource));
                    // A key clash here raises a SqlException, which sends control to the duplicate
                    // check below instead of a plain rethrow.
                    CityDb("").Exec(sqlRetail);

                    // Lines are stored with the SheetId each line carries, not with the header Id,
                    // so the two must agree in the upload.
                    foreach (ElleRio.Sheet.RetailEntryEntity rEntity in entity.Details)
                    {
                        // Cleared before every line so no header or previous-line value is sent
                        // with it.
                        CityDb("").ClearParameters();
                        CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(rEntity.SheetId));
                        CityDb("").AddStrP("Sequence", BaseUtil.VarToStr(rEntity.Sequence));
                        CityDb("").AddStrP("ItemId", BaseUtil.VarToStr(rEntity.ItemId));
                        CityDb("").AddStrP("Barcode", BaseUtil.VarToStr(rEntity.Barcode));
                        // ActualQty is the only line value added as a float; the other line values
                        // go as strings.
                        CityDb("").AddFloatP("ActualQty", rEntity.ActualQty);
                        CityDb("").AddStrP("OriginalPrice", BaseUtil.VarToStr(rEntity.OriginalPrice));
                        CityDb("").AddStrP("ActualPrice", BaseUtil.VarToStr(rEntity.ActualPrice));
                        CityDb("").AddStrP("SubAmt", BaseUtil.VarToStr(rEntity.SubAmt));
                        CityDb("").AddStrP("AssistantId", BaseUtil.VarToStr(rEntity.AssistantId));
                        CityDb("").AddStrP("CommissionAmt", BaseUtil.VarToStr(rEntity.CommissionAmt));
                        CityDb("").AddStrP("PromotionFlag", BaseUtil.VarToStr(rEntity.PromotionFlag));
                        CityDb("").AddStrP("PromotionSheet", BaseUtil.VarToStr(rEntity.PromotionSheet));
                        CityDb("").AddStrP("TaxRate", BaseUtil.VarToStr(rEntity.TaxRate));
                        CityDb("").AddStrP("Memo", BaseUtil.VarToStr(rEntity.Memo));
                        CityDb("").AddStrP("commisionOper", BaseUtil.VarToStr(rEntity.CommisionOper));
                        CityDb("").AddStrP("InvoiceFlag", BaseUtil.VarToStr(rEntity.InvoiceFlag));
                        // An empty pick-up type is stored as "0".
                        string pickUpType = BaseUtil.VarToStr(rEntity.PickUpType) == "" ? "0" : BaseUtil.VarToStr(rEntity.PickUpType);
                        CityDb("").AddStrP("PickUpType", pickUpType);
                        CityDb("").AddStrP("DeliveryBranchId", rEntity.DeliveryBranchId);
                        CityDb("").AddStrP("UnitFactor", BaseUtil.VarToStr(rEntity.UnitFactor));
                        // Colour and size ids, like DeliveryBranchId, are passed as they are,
                        // without VarToStr.
                        CityDb("").AddStrP("CsColorId", rEntity.CsColorId);
                        CityDb("").AddStrP("CsSizeId", rEntity.CsSizeId);
                        // UnitDiscountAmt is the only line value given a second VarToStr argument,
                        // "0.00".
                        CityDb("").AddStrP("UnitDiscountAmt", BaseUtil.VarToStr(rEntity.UnitDiscountAmt,"0.00"));
                        // One insert per line, inside the sheet's transaction.
                        CityDb("").Exec(sql);
                    }

                    // Both payment extra lists are optional. Null skips them, but an empty list is
                    // also fine.
                    if (entity.evtatixDetails != null)
                    {
                        foreach (ElleRio.ZFBRetailEntryEntity xEntity in entity.evtatixDetails)
                        {
                            CityDb("").ClearParameters();
                            // These parameter names carry an @ prefix, while the header and line
                            // names do not; both forms are used with the same helper.
                            CityDb("").AddStrP("@SheetId", BaseUtil.VarToStr(xEntity.SheetId));
                            CityDb("").AddStrP("@OffLineTradeNo", BaseUtil.VarToStr(xEntity.OfflineTradeNo));
                            CityDb("").AddStrP("@OnlineTradeNo", BaseUtil.VarToStr(xEntity.OnlineTradeNo));
                            CityDb("").AddStrP("@TradeNo", BaseUtil.VarToStr(xEntity.TradeNo));
                            CityDb("").AddStrP("@BuyerLogonID", BaseUtil.VarToStr(xEntity.BuyerLogonID));
                            CityDb("").AddStrP("@PayTime", BaseUtil.VarToStr(xEntity.PayTime));
                            CityDb("").AddStrP("@FundBills", BaseUtil.VarToStr(xEntity.FundBills));
                            CityDb("").AddStrP("@PayType", BaseUtil.VarToStr(xEntity.PayType));
                            CityDb("").AddStrP("@PayAmt", BaseUtil.VarToStr(xEntity.PayAmt));
                            CityDb("").AddStrP("@PayCompletedType", BaseUtil.VarToStr(xEntity.PayCompletedType));
                            // One row per payment-extra entry; a failure here rolls the whole
                            // sheet back through the catches below.
                            CityDb("").Exec(evtatixSql);
                        }
                    }
                    if (entity.EvtatixPayTgqList != null)
                    {
                        foreach (ElleRio.EvtatixPayTickeEntity pappalxd in entity.EvtatixPayTgqList)
                        {
                            CityDb("").ClearParameters();
                            // Each coupon row is cleared and bound separately before its insert.
                            CityDb("").AddStrP("@cBill_C", BaseUtil.VarToStr(pappalxd.cBill_C));
                            CityDb("").AddStrP("@couponCode", BaseUtil.VarToStr(pappalxd.couponCode));
                            CityDb("").AddStrP("@dbusiness", BaseUtil.VarToStr(pappalxd.dbusiness));
                            CityDb("").AddStrP("@couponDesc", BaseUtil.VarToStr(pappalxd.couponDesc));
                            CityDb("").AddStrP("@couponPrice", BaseUtil.VarToStr(pappalxd.couponPrice));
                            CityDb("").AddStrP("@couponDiscountPrice", BaseUtil.VarToStr(pappalxd.couponDiscountPrice));
                            CityDb("").AddStrP("@disamount", BaseUtil.VarToStr(pappalxd.disamount));
                            CityDb("").AddStrP("@couponState", BaseUtil.VarToStr(pappalxd.couponState));
                            CityDb("").AddStrP("@couponName", BaseUtil.VarToStr(pappalxd.couponName));
                            CityDb("").AddStrP("@expireDate", BaseUtil.VarToStr(pappalxd.expireDate));
                            CityDb("").AddStrP("@buyingDate", BaseUtil.VarToStr(pappalxd.buyingDate));
                            CityDb("").AddStrP("@usingDate", BaseUtil.VarToStr(pappalxd.usingDate));
                            CityDb("").AddStrP("@couponType", BaseUtil.VarToStr(pappalxd.couponType));
                            CityDb("").AddStrP("@operid", BaseUtil.VarToStr(pappalxd.operid));
                            CityDb("").AddStrP("@other2", BaseUtil.VarToStr(pappalxd.other2));
                            CityDb("").AddStrP("@couponNum", BaseUtil.VarToStr(pappalxd.couponNum));
                            CityDb("").AddStrP("@couponAllCode", BaseUtil.VarToStr(pappalxd.couponAllCode));
                            // One insert per coupon entry.
                            CityDb("").Exec(evtatixPaySql);
                        }
                    }


                    // Payments are written inside the open transaction. When InsertRetailPayInfo
                    // throws, for example on an insufficient stored-value balance, the whole sheet
                    // rolls back.
                    InsertRetailPayInfo(entity, entity.SendWxMsg);

                    if (entity.RetailCustomer != null)
                    {
                        ElleRio.Sheet.RetailCustomerEntity sheetRetailCustomer = new ElleRio.Sheet.RetailCustomerEntity();
                        // The new entity is replaced at once by the uploaded one, so every field
                        // comes straight from entity.RetailCustomer.
                        sheetRetailCustomer = entity.RetailCustomer;
                        CityDb("").ClearParameters();
                        CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(sheetRetailCustomer.SheetId));
                        CityDb("").AddStrP("Consignee", BaseUtil.VarToStr(sheetRetailCustomer.Consignee));
                        CityDb("").AddStrP("ConMobile", BaseUtil.VarToStr(sheetRetailCustomer.ConMobile));
                        CityDb("").AddStrP("ConAddr", BaseUtil.VarToStr(sheetRetailCustomer.ConAddr));
                        CityDb("").AddStrP("Taker", BaseUtil.VarToStr(sheetRetailCustomer.Taker));
                        CityDb("").AddStrP("TakerMobile", BaseUtil.VarToStr(sheetRetailCustomer.TakerMobile));
                        CityDb("").AddStrP("SendDate", BaseUtil.VarToStr(sheetRetailCustomer.SendDate));
                        CityDb("").AddStrP("TakeDate", BaseUtil.VarToStr(sheetRetailCustomer.TakeDate));
                        CityDb("").AddStrP("ConMemo", BaseUtil.VarToStr(sheetRetailCustomer.ConMemo));
                        CityDb("").AddStrP("TakeMemo", BaseUtil.VarToStr(sheetRetailCustomer.TakeMemo));
                        // The customer row is keyed by the SheetId held on RetailCustomer.
                        CityDb("").Exec(sqlRetailCustomer);
                    }
                    
                    
                    //审核
                    LogProvider.WriterLog(typeof(ShopSheetServ), "保存顾客信息", entity.Id, "保存顾客信息", "");
                    // Approval receives the sheet Id, IsReturn set to "1" and, when present,
                    // IntegralFlow.
                    Hashtable para = new Hashtable();
                    para["SheetId"] = entity.Id;
                    if (entity.IntegralFlow != null)
                    {
                        para["IntegralFlow"] = entity.IntegralFlow;
                    }
                    para["IsReturn"] = "1";
                    // Approval and the VIP cash-flow procedure run before commit, so a failure in
                    // either one undoes the whole sheet.
                    CityDb("").GetDataSet(para, "Rm_Pr_Approve_Retail_Sales");
                    // The log entries around these steps mark progress for each sheet id and do
                    // not affect the result.
                    LogProvider.WriterLog(typeof(ShopSheetServ), "零售单审核", entity.Id, "零售单审核", "");
                    para = new Hashtable();
                    para["SheetId"] = entity.Id;
                    para["ReturnDeposit"] = " ";
                    // ReturnDeposit is sent as a single space rather than as an empty string.
                    CityDb("").GetDataSet(para, "Vip_Pr_VipCashFlow");

                    // After this commit the sheet is stored; nothing below undoes it.
                    CityDb("").CommitTrans();

                    // This log line is written only after the commit succeeds.
                    LogProvider.WriterLog(typeof(ShopSheetServ), "计次、限期项目消费流水过程", entity.Id, "计次、限期项目消费流水过程", "");

                    // SMS sending runs after commit. A failure of the ClsType "4" messages is
                    // logged and does not undo the stored sheet.
                    if (entity.RetailPayDetails.Count > 0)
                    {

                        //先判断pos端传来的是否是会员单据，如果该付款按有储值卡方式，那么就不发会员市场短信消费
                        if (entity.VipId != "")
                        {
                            //根据Sheetid中的内容判读该单据的付款方式中是否含有储值卡，有则不发送消费通知，没有（只有先收银后发送短信）这时是短信接口中发送
                            int j = 0;
                            //目的找出储值卡消费所选择的下标，注意：我们没法知道是那种情况即不管储值('E')在下标为“0”的行中，还是其他行，无法确定储值卡的下标在那一行，只有通过循环付款方式型判断出那条是储值卡。
                            for (int i = 0; i < entity.RetailPayDetails.Count; i++)
                            {
                                // Scans every payment line and keeps the last one with PayWay "E".
                                // If none is found, j stays 0, and the check below then tests the
                                // first line.
                                if (entity.RetailPayDetails[i].PayWay == "E")
                                {
                                    j = i;//找到储值卡存入的下标。 
                                }
                            }

                            string payWay = entity.RetailPayDetails[0].PayWay;//无法保证储值卡付款的时候，恰好就是在付款方式列表中首位，所以要进行判断储值卡是否是第一张。
                            // When a stored-value payment exists, the message key is the sheet id
                            // plus "-" plus that card id. Otherwise the key is the sheet id plus
                            // "-" plus the VIP id, and that message is sent only for card classes
                            // "1" or "2".
                            if (entity.RetailPayDetails[j].PayWay == "E")//不发送消费信息
                            {
                                try
                                {
                                    CityDb("").ClearParameters();
                                    // For sheet R1 paid with card C9, the key sent is "R1-C9".
                                    CityDb("").AddStrP("@SheetId", BaseUtil.VarToStr(entity.Id) + "-" + BaseUtil.VarToStr(entity.RetailPayDetails[j].CardId)); //截取SheetId中的会员编码+-+卡号
                                    CityDb("").AddStrP("@ClsType", "4"); //传参数"4"发送消费通知
                                    // The procedure runs after the commit, so a failure here
                                    // leaves the sheet stored and is only logged by the catch
                                    // below.
                                    CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");
                                }
                                catch (Exception ex)
                                {
                                    LogProvider.WriterLog(typeof(ShopSheetServ), "InsertRetailPayInfo", "", ex.Message, ex.StackTrace);
                                }
                            }
                            else//发送消费信息
                            {
                                string VipClsCardFlag = "";
                                // Looks up the member class's card flag. Exactly one row must come
                                // back, or the flag stays empty and no message is sent.
                                string strSql = "select VipCls.VipClsCardFlag from Vip," +
                                                " VipCls " +
                                                " where  Vip.VipClsId=VipCls.Id and Vip.Id=" + SqlUtil.GetSQLValue(entity.VipId);
                                DataSet dsVipCls = CityDb("").GetDateSetByText(strSql);
                                DataTable dtVipCls = dsVipCls.Tables[0];
                                if (dtVipCls.Rows.Count == 1)
                                {
                                    VipClsCardFlag = dtVipCls.Rows[0]["VipClsCardFlag"].ToString();
                                }
                                //genCard =0,impCard =1,onlCard =2
                                if ((VipClsCardFlag == "2") || (VipClsCardFlag == "1") )
                                {
                                    try
                                    {
                                        CityDb("").ClearParameters();
                                        // For sheet R1 and member V7 the key sent is "R1-V7".
                                        CityDb("").AddStrP("@SheetId", BaseUtil.VarToStr(entity.Id) + "-" + BaseUtil.VarToStr(entity.VipId));
                                        CityDb("").AddStrP("@ClsType", "4");
                                        CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");
                                    }
                                    catch (Exception ex)
                                    {
                                        LogProvider.WriterLog(typeof(ShopSheetServ), "InsertRetailPayInfo", "", ex.Message, ex.StackTrace);
                                    }
                                }
                            }
                        }

                        // Written after the message branch for every sheet that has payment lines,
                        // whether or not a message was sent.
                        LogProvider.WriterLog(typeof(ShopSheetServ), "走完短信流程了", entity.Id, "走完短信流程了", "");
                    }
                    // The ClsType "5" message for any member sheet runs after commit. A failure
                    // is logged and does not undo the stored sheet.
                    if (!string.IsNullOrEmpty(entity.VipId))
                    {
                        try
                        {
                            //会员中心一线会员生日消费提醒消费方式（发送生日提醒）
                            CityDb("").ClearParameters();
                            // This key is the bare sheet id with no suffix, unlike the ClsType "4"
                            // keys above.
                            CityDb("").AddStrP("@SheetId", entity.Id);
                            CityDb("").AddStrP("@ClsType", "5"); //传参数"5"发送消费通知
                            CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");
                        }
                        catch (Exception ex)
                        {
                            LogProvider.WriterLog(typeof(ShopSheetServ), "InsertRetailPayInfo", "", ex.Message, ex.StackTrace);
                        }
                    }
                }
                catch (SqlException ex)
                {
                    // Rolls back first, so the lookups below run outside the failed transaction.
                    CityDb("").RollBackTrans();
                    // If a row with the same UniquenessStr already exists, this upload is a resend
                    // of a stored sheet. That sheet is skipped, and the sheets after it in the
                    // list are still processed.
                    string sqlTmp = string.Format("select count(*) from Retail where UniquenessStr = '{0}'", EscapeSql(entity.UniquenessStr));
                    //重覆上传
                    if (BaseUtil.VarToInt(CityDb("").GetScalar(sqlTmp)) > 0)
                    {
                        // continue skips only this entity; it stays in the returned list and later
                        // sheets are still processed.
                        continue;
                    }
                    else//单号重复上传
                    {
                        // Looks up the stored sheet by Id to decide whether the clash was on the
                        // sheet number.
                        string sqlCheckSql = string.Format("select * from retail where id='{0}';", EscapeSql(entity.Id));
                        var tmpRetail = CityDb("").GetDateSetByText(sqlCheckSql);
                        // The same sheet id already exists but under a different upload. If the
                        // stored row has a UniquenessStr, any mismatch is a conflict and the
                        // method returns null.
                        if (tmpRetail != null && tmpRetail.Tables.Count > 0 && tmpRetail.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row with that Id is examined.
                            var tmpRow = tmpRetail.Tables[0].Rows[0];
                            var uniquenessStr = BaseUtil.VarToStr(tmpRow["UniquenessStr"]);
                            if (!string.IsNullOrEmpty(uniquenessStr))
                            {
                                // A stored UniquenessStr that differs means another upload already
                                // holds this Id, so the result becomes null.
                                if (entity.UniquenessStr != uniquenessStr)
                                {
                                    // The failed sheet is not retried; the remaining entities are
                                    // still attempted.
                                    list = null;
                                }
                            }
                            else
                            {
                                // A new entity holds just the five stored fields that the
                                // comparison below reads.
                                ElleRio.Sheet.RetailEntity rEntity = new ElleRio.Sheet.RetailEntity();
                                rEntity.Id = BaseUtil.VarToStr(tmpRow["Id"]);
                                rEntity.Amount = BaseUtil.VarToFloat(tmpRow["Amount"]);
                                rEntity.BusinessDate = BaseUtil.VarToStr(tmpRow["BusinessDate"]);
                                rEntity.OperDate = BaseUtil.VarToStr(tmpRow["OperDate"]);
                                rEntity.BranchId = BaseUtil.VarToStr(tmpRow["BranchId"]);
                                // Older rows have no UniquenessStr, so they are compared field by
                                // field instead. The amount, business date and branch must match,
                                // and OperDate may differ by less than 60 minutes. For example, a
                                // stored 10:00 and an uploaded 10:59 still match, but 11:00 does
                                // not.
                                if (BaseUtil.VarToFloat(rEntity.Amount) != BaseUtil.VarToFloat(entity.Amount)
                                    || BaseUtil.VarToDate(rEntity.BusinessDate) != BaseUtil.VarToDate(entity.BusinessDate)
                                    || Math.Abs((BaseUtil.VarToDate(rEntity.OperDate) - BaseUtil.VarToDate(entity.OperDate)).TotalMinutes) >= 60
                                    || rEntity.BranchId.Trim() != entity.BranchId.Trim())
                                {
                                    // A mismatch on any of the four tests nulls the result, just
                                    // like a differing UniquenessStr.
                                    list = null;
                                }
                            }
                        }
                        else
                        {
                            // No stored row explains the error, so the upload fails. The message
                            // names the first sheet in the list, which may not be the one that
                            // failed.
                            throw new Exception("单据上传异常，" + list.First().Id + " 原因：" + ex.Message, ex);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any non-SQL failure, including the balance error from InsertRetailPayInfo,
                    // rolls back this sheet and ends the upload. The bare throw keeps the original
                    // stack trace.
                    CityDb("").RollBackTrans();
                    throw;
                }
            }
            // Returns null after any conflicting duplicate; otherwise it returns the list passed
            // in.
            return list;
        }

        /// <summary>
        /// Stores retail sheets like InsertRetailEntity, but under a generated header id, without
        /// payment extras, DutyTime or SheetSource, and with payments sent through
        /// InsertRetailPayInfo without a memo. Its SqlException path goes straight to the id check.
        /// </summary>
        public static List<ElleRio.Sheet.RetailEntity> TestInsertRetailEntity(List<ElleRio.Sheet.RetailEntity> list)
        {
            string sqlRetail = @"insert into Retail(Id,Type,BranchId,SellWay ,VoucherId ,Amount ,SheetIntegralAmt
                                    ,EarnedReward,CrmReceiptNo,TicketChangedFlag,ShiftId,BusinessDate,VipId,OperId ,OperDate
                                    ,OperBranchId,Memo,TransFlag,SheetFlag,UpLoadDate,UniquenessStr) 
                                    values(@Id,@Type,@BranchId,@SellWay ,@VoucherId ,@Amount ,@SheetIntegralAmt
                                    ,@EarnedReward,@CrmReceiptNo,@TicketChangedFlag,@ShiftId,@BusinessDate,@VipId,@OperId,@OperDate
                                    ,@OperBranchId ,@Memo,@TransFlag,'2',@UpLoadDate,@UniquenessStr)";

            string sql = @" insert into RetailEntry(SheetId,Sequence,ItemId,ActualQty,OriginalPrice
                                ,ActualPrice,SubAmt,AssistantId,CommissionAmt,PromotionFlag,PromotionSheet
                                ,TaxRate,Memo,commisionOper,InvoiceFlag,PickUpType,DeliveryBranchId)
                                values(@SheetId,@Sequence,@ItemId,@ActualQty,@OriginalPrice
                                ,@ActualPrice,@SubAmt,@AssistantId,@CommissionAmt,@PromotionFlag,@PromotionSheet
                                ,@TaxRate,@Memo,@CommisionOper,@InvoiceFlag,@PickUpType,@DeliveryBranchId) ";

            string sqlRetailCustomer = @"insert into RetailCustomer(SheetId,Consignee,ConMobile,ConAddr,Taker,TakerMobile
                                    ,SendDate,TakeDate,ConMemo,TakeMemo)
                                    values(@SheetId,@Consignee,@ConMobile,@ConAddr,@Taker,@TakerMobile
                                    ,@SendDate,@TakeDate,@ConMemo,@TakeMemo)";


            foreach (ElleRio.Sheet.RetailEntity entity in list)
            {
                try
                {
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    // A missing UniquenessStr is filled with NEWID() from the database inside the
                    // open transaction; if that query returns no row, the value stays empty.
                    if (string.IsNullOrEmpty(entity.UniquenessStr))
                    {
                        string sqlNewId = " select  NEWID() as UniquenessStrId";
                        DataSet tempSet = CityDb("").GetDateSetByText(sqlNewId);
                        if (tempSet != null && tempSet.Tables.Count > 0 && tempSet.Tables[0].Rows.Count > 0)
                        {
                            entity.UniquenessStr = tempSet.Tables[0].Rows[0]["UniquenessStrId"].ToString();
                        }
                    }
                    // The sheet id is built from the CustId request header plus the current time
                    // with the colons removed. For example, 13:05:09:123 gives "RT" + CustId +
                    // "130509123". Two sheets written in the same millisecond get the same id.
                    string strCustId = HttpContext.Current.Request.Headers["CustId"];//门店POS传输过来的参数
                    string strNewId = "RT" + strCustId + DateTime.Now.ToString("HH:mm:ss:fff").Replace(":", "");

                    // The header is stored under strNewId, not under entity.Id.
                    CityDb("").AddStrP("Id", BaseUtil.VarToStr(strNewId));
                    CityDb("").AddStrP("Type", BaseUtil.VarToStr(entity.Type));
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("SellWay", BaseUtil.VarToStr(entity.SellWay));
                    CityDb("").AddStrP("VoucherId", BaseUtil.VarToStr(entity.VoucherId));
                    CityDb("").AddStrP("Amount", BaseUtil.VarToStr(entity.Amount));
                    CityDb("").AddStrP("SheetIntegralAmt", BaseUtil.VarToStr(entity.SheetIntegralAmt));
                    CityDb("").AddStrP("EarnedReward", BaseUtil.VarToStr(entity.EarnedReward));
                    CityDb("").AddStrP("CrmReceiptNo", BaseUtil.VarToStr(entity.CrmReceiptNo));
                    CityDb("").AddStrP("TicketChangedFlag", BaseUtil.VarToStr(entity.TicketChangedFlag));
                    CityDb("").AddStrP("ShiftId", BaseUtil.VarToStr(entity.ShiftId));
                    // Dates are formatted the same way as in InsertRetailEntity: BusinessDate as a
                    // date, OperDate with seconds.
                    CityDb("").AddStrP("BusinessDate", BaseUtil.VarToDate(entity.BusinessDate).ToString("yyyy-MM-dd"));
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(entity.VipId));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    CityDb("").AddStrP("OperDate", BaseUtil.VarToDate(entity.OperDate).ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("OperBranchId", BaseUtil.VarToStr(entity.OperBranchId));
                    CityDb("").AddStrP("Memo", BaseUtil.VarToStr(entity.Memo));
                    CityDb("").AddStrP("TransFlag", BaseUtil.VarToStr(entity.TransFlag));
                    CityDb("").AddStrP("UpLoadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("UniquenessStr", BaseUtil.VarToStr(entity.UniquenessStr));
                    // A key clash on the generated id raises a SqlException and goes to the id
                    // check below.
                    CityDb("").Exec(sqlRetail);
                    // Detail rows use the generated id. Payments, approval and the duplicate check
                    // still use entity.Id.
                    foreach (ElleRio.Sheet.RetailEntryEntity rEntity in entity.Details)
                    {
                        CityDb("").ClearParameters();
                        // Each line is tied to the generated header id instead of the SheetId on
                        // the line.
                        CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(strNewId));
                        CityDb("").AddStrP("Sequence", BaseUtil.VarToStr(rEntity.Sequence));
                        CityDb("").AddStrP("ItemId", BaseUtil.VarToStr(rEntity.ItemId));
                        // ActualQty is sent as a string here, not as a float as in
                        // InsertRetailEntity.
                        CityDb("").AddStrP("ActualQty", BaseUtil.VarToStr(rEntity.ActualQty));
                        CityDb("").AddStrP("OriginalPrice", BaseUtil.VarToStr(rEntity.OriginalPrice));
                        CityDb("").AddStrP("ActualPrice", BaseUtil.VarToStr(rEntity.ActualPrice));
                        CityDb("").AddStrP("SubAmt", BaseUtil.VarToStr(rEntity.SubAmt));
                        CityDb("").AddStrP("AssistantId", BaseUtil.VarToStr(rEntity.AssistantId));
                        CityDb("").AddStrP("CommissionAmt", BaseUtil.VarToStr(rEntity.CommissionAmt));
                        CityDb("").AddStrP("PromotionFlag", BaseUtil.VarToStr(rEntity.PromotionFlag));
                        CityDb("").AddStrP("PromotionSheet", BaseUtil.VarToStr(rEntity.PromotionSheet));
                        CityDb("").AddStrP("TaxRate", BaseUtil.VarToStr(rEntity.TaxRate));
                        CityDb("").AddStrP("Memo", BaseUtil.VarToStr(rEntity.Memo));
                        CityDb("").AddStrP("commisionOper", BaseUtil.VarToStr(rEntity.CommisionOper));
                        CityDb("").AddStrP("InvoiceFlag", BaseUtil.VarToStr(rEntity.InvoiceFlag));
                        string pickUpType = BaseUtil.VarToStr(rEntity.PickUpType) == "" ? "0" : BaseUtil.VarToStr(rEntity.PickUpType);
                        CityDb("").AddStrP("PickUpType", pickUpType);
                        CityDb("").AddStrP("DeliveryBranchId", rEntity.DeliveryBranchId);
                        CityDb("").Exec(sql);
                    }
                    // Called without a memo argument, so a Cost message written inside gets an
                    // empty memo.
                    InsertRetailPayInfo(entity);
                    if (entity.RetailCustomer != null)
                    {
                        ElleRio.Sheet.RetailCustomerEntity sheetRetailCustomer = new ElleRio.Sheet.RetailCustomerEntity();
                        sheetRetailCustomer = entity.RetailCustomer;
                        CityDb("").ClearParameters();
                        CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(sheetRetailCustomer.SheetId));
                        CityDb("").AddStrP("Consignee", BaseUtil.VarToStr(sheetRetailCustomer.Consignee));
                        CityDb("").AddStrP("ConMobile", BaseUtil.VarToStr(sheetRetailCustomer.ConMobile));
                        CityDb("").AddStrP("ConAddr", BaseUtil.VarToStr(sheetRetailCustomer.ConAddr));
                        CityDb("").AddStrP("Taker", BaseUtil.VarToStr(sheetRetailCustomer.Taker));
                        CityDb("").AddStrP("TakerMobile", BaseUtil.VarToStr(sheetRetailCustomer.TakerMobile));
                        CityDb("").AddStrP("SendDate", BaseUtil.VarToStr(sheetRetailCustomer.SendDate));
                        CityDb("").AddStrP("TakeDate", BaseUtil.VarToStr(sheetRetailCustomer.TakeDate));
                        CityDb("").AddStrP("ConMemo", BaseUtil.VarToStr(sheetRetailCustomer.ConMemo));
                        CityDb("").AddStrP("TakeMemo", BaseUtil.VarToStr(sheetRetailCustomer.TakeMemo));
                        CityDb("").Exec(sqlRetailCustomer);
                    }
                    //审核
                    Hashtable para = new Hashtable();
                    para["SheetId"] = entity.Id;
                    if (entity.IntegralFlow != null)
                    {
                        para["IntegralFlow"] = entity.IntegralFlow;
                    }
                    para["IsReturn"] = "1";
                    // Approval gets the same parameters as in InsertRetailEntity: the sheet id,
                    // IsReturn "1" and an optional IntegralFlow.
                    CityDb("").GetDataSet(para, "Rm_Pr_Approve_Retail_Sales");
                    para = new Hashtable();
                    para["SheetId"] = entity.Id;
                    para["ReturnDeposit"] = " ";
                    CityDb("").GetDataSet(para, "Vip_Pr_VipCashFlow");
                    // After this commit the SMS steps below cannot undo the sheet.
                    CityDb("").CommitTrans();
                    if (entity.RetailPayDetails.Count > 0)
                    {
                        //先判断pos端传来的是否是会员单据，如果该付款按有储值卡方式，那么就不发会员市场短信消费
                        if (entity.VipId != "")
                        {

                            // This variant checks only the first payment line for stored value.
                            if (entity.RetailPayDetails[0].PayWay == "E")//不发送消费信息
                            {
                                try
                                {
                                    CityDb("").ClearParameters();
                                    // For sheet R1 whose first payment used card C9, the key sent
                                    // is "R1-C9".
                                    CityDb("").AddStrP("@SheetId", BaseUtil.VarToStr(entity.Id) + "-" + BaseUtil.VarToStr(entity.RetailPayDetails[0].CardId)); //截取SheetId中的会员编码+-+卡号
                                    CityDb("").AddStrP("@ClsType", "4"); //传参数"4"发送消费通知
                                    CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");
                                }
                                catch (Exception ex)
                                {
                                    LogProvider.WriterLog(typeof(ShopSheetServ), "InsertRetailPayInfo", "", ex.Message, ex.StackTrace);
                                }
                            }
                            else//发送消费信息
                            {
                                string VipClsCardFlag = "";
                                string strSql = "select VipCls.VipClsCardFlag from Vip," +
                                                " VipCls " +
                                                " where  Vip.VipClsId=VipCls.Id and Vip.Id=" + SqlUtil.GetSQLValue(entity.VipId);
                                DataSet dsVipCls = CityDb("").GetDateSetByText(strSql);
                                DataTable dtVipCls = dsVipCls.Tables[0];
                                if (dtVipCls.Rows.Count == 1)
                                {
                                    VipClsCardFlag = dtVipCls.Rows[0]["VipClsCardFlag"].ToString();
                                }
                                //genCard =0,impCard =1,onlCard =2
                                if ((VipClsCardFlag == "2") || (VipClsCardFlag == "1") )
                                {
                                    try
                                    {
                                        CityDb("").ClearParameters();
                                        // For sheet R1 and member V7 the key sent is "R1-V7".
                                        CityDb("").AddStrP("@SheetId", BaseUtil.VarToStr(entity.Id) + "-" + BaseUtil.VarToStr(entity.VipId));
                                        CityDb("").AddStrP("@ClsType", "4");
                                        CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");
                                    }
                                    catch (Exception ex)
                                    {
                                        LogProvider.WriterLog(typeof(ShopSheetServ), "InsertRetailPayInfo", "", ex.Message, ex.StackTrace);
                                    }
                                }
                                
                            }
                        }
                    }
                }
                catch (SqlException ex)
                {
                    // Unlike InsertRetailEntity, no UniquenessStr count is made; the sheet is
                    // looked up by entity.Id directly.
                    CityDb("").RollBackTrans();
                    string sqlCheckSql = string.Format("select * from retail where id='{0}';", EscapeSql(entity.Id));
                    var tmpRetail = CityDb("").GetDateSetByText(sqlCheckSql);
                    // A matching row counts as a resend unless its fields conflict; in that case
                    // the loop simply goes on to the next entity.
                    if (tmpRetail != null && tmpRetail.Tables.Count > 0 && tmpRetail.Tables[0].Rows.Count > 0)
                    {
                        var tmpRow = tmpRetail.Tables[0].Rows[0];
                        var uniquenessStr = BaseUtil.VarToStr(tmpRow["UniquenessStr"]);
                        // A stored UniquenessStr must equal the uploaded one, or the result
                        // becomes null.
                        if (!string.IsNullOrEmpty(uniquenessStr))
                        {
                            if (entity.UniquenessStr != uniquenessStr)
                            {
                                list = null;
                            }
                        }
                        else
                        {
                            ElleRio.Sheet.RetailEntity rEntity = new ElleRio.Sheet.RetailEntity();
                            rEntity.Id = BaseUtil.VarToStr(tmpRow["Id"]);
                            rEntity.Amount = BaseUtil.VarToFloat(tmpRow["Amount"]);
                            rEntity.BusinessDate = BaseUtil.VarToStr(tmpRow["BusinessDate"]);
                            rEntity.OperDate = BaseUtil.VarToStr(tmpRow["OperDate"]);
                            rEntity.BranchId = BaseUtil.VarToStr(tmpRow["BranchId"]);
                            // The same field comparison as InsertRetailEntity: amount, business
                            // date and branch equal, and OperDate within 60 minutes.
                            if (BaseUtil.VarToFloat(rEntity.Amount) != BaseUtil.VarToFloat(entity.Amount)
                                || BaseUtil.VarToDate(rEntity.BusinessDate) != BaseUtil.VarToDate(entity.BusinessDate)
                                || Math.Abs((BaseUtil.VarToDate(rEntity.OperDate) - BaseUtil.VarToDate(entity.OperDate)).TotalMinutes) >= 60
                                || rEntity.BranchId.Trim() != entity.BranchId.Trim())
                            {
                                list = null;
                            }
                        }
                    }
                    else
                    {
                        // Wraps the text of ex.ToString() without passing the exception itself as
                        // the inner exception.
                        throw new Exception("单据上传异常，" + list.First().Id + " 原因：" + ex.ToString());
                    }
                }
            }
            // Null after any conflicting duplicate; otherwise the list passed in.
            return list;
        }

        /// <summary>
        /// Stores online orders with their item lines, one transaction per order. After a
        /// SqlException, an order already stored with a createDate within 60 minutes counts as a
        /// duplicate. Otherwise the list becomes null, and if no row exists at all the method
        /// throws.
        /// </summary>
        public static List<ElleRio.Sheet.EvtatixRetailEntity> InsertEvtatixRetailEntity(List<ElleRio.Sheet.EvtatixRetailEntity> list)
        {
            // Every column, amounts and createDate included, is bound as a string parameter.
            string sqlRetail = @"INSERT INTO [EvtatixRetail]
           ([actPlatformFee]
           ,[actShopFee]
           ,[caution]
           ,[createDate]
           ,[distance]
           ,[id]
           ,[isThirdShipping]
           ,[originalPrice]
           ,[packingFee]
           ,[packingNum]
           ,[payType]
           ,[platformServiceFee]
           ,[recipientAddress]
           ,[recipientName]
           ,[recipientPhone]
           ,[serialNumber]
           ,[shippingFee]
           ,[shopReceiptAmount]
           ,[specifiedDeliveryTime]
           ,[status]
           ,[taxerId]
           ,[thirdDaySeq]
           ,[thirdOrderId]
           ,[Total]
           ,[wmCode]
           ,[Sheet_status]
           ,[TransFlag])
     VALUES
           (@actPlatformFee
           ,@actShopFee
           ,@caution
           ,@createDate
           ,@distance
           ,@id
           ,@isThirdShipping
           ,@originalPrice
           ,@packingFee
           ,@packingNum
           ,@payType
           ,@platformServiceFee
           ,@recipientAddress
           ,@recipientName
           ,@recipientPhone
           ,@serialNumber
           ,@shippingFee
           ,@shopReceiptAmount
           ,@specifiedDeliveryTime
           ,@status
           ,@taxerId
           ,@thirdDaySeq
           ,@thirdOrderId
           ,@Total
           ,@wmCode
           ,@Sheet_status
           ,@TransFlag)";

            // The line insert is one string with CR/LF escapes. Each line row is keyed by the Id
            // carried on its order item, not by the order id.
            string sql = " INSERT INTO [EvtatixRetailEntry]\r\n           ([Id]\r\n           ,[appFoodCode]\r\n           ,[boxNum]\r\n           ,[boxPrice]\r\n           ,[cartId]\r\n           ,[foodName]\r\n           ,[foodProperty]\r\n           ,[price]\r\n           ,[quantity]\r\n           ,[spec]\r\n           ,[unit])\r\n     VALUES\r\n           (@Id\r\n           ,@appFoodCode\r\n           ,@boxNum\r\n           ,@boxPrice\r\n           ,@cartId\r\n           ,@foodName\r\n           ,@foodProperty\r\n           ,@price\r\n           ,@quantity\r\n           ,@spec\r\n           ,@unit) ";


            // One transaction per order; a committed order stays committed if a later order in the
            // list fails.
            foreach (ElleRio.Sheet.EvtatixRetailEntity entity in list)
            {
                try
                {
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();

                    CityDb("").AddStrP("actPlatformFee", BaseUtil.VarToStr(entity.actPlatformFee));
                    CityDb("").AddStrP("actShopFee", BaseUtil.VarToStr(entity.actShopFee));
                    CityDb("").AddStrP("caution", BaseUtil.VarToStr(entity.caution));
                    // createDate is normalised to yyyy-MM-dd HH:mm:ss, the value the duplicate
                    // check below compares against.
                    CityDb("").AddStrP("createDate", BaseUtil.VarToDate(entity.createDate).ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("distance", BaseUtil.VarToStr(entity.distance));
                    CityDb("").AddStrP("id", BaseUtil.VarToStr(entity.id));
                    CityDb("").AddStrP("isThirdShipping", BaseUtil.VarToStr(entity.isThirdShipping));
                    CityDb("").AddStrP("originalPrice", BaseUtil.VarToStr(entity.originalPrice));
                    CityDb("").AddStrP("packingFee", BaseUtil.VarToStr(entity.packingFee));
                    CityDb("").AddStrP("packingNum", BaseUtil.VarToStr(entity.packingNum));
                    CityDb("").AddStrP("payType", BaseUtil.VarToStr(entity.payType));
                    CityDb("").AddStrP("platformServiceFee", BaseUtil.VarToStr(entity.platformServiceFee));
                    CityDb("").AddStrP("recipientAddress", BaseUtil.VarToStr(entity.recipientAddress));
                    CityDb("").AddStrP("recipientName", BaseUtil.VarToStr(entity.recipientName));
                    CityDb("").AddStrP("recipientPhone", BaseUtil.VarToStr(entity.recipientPhone));
                    CityDb("").AddStrP("serialNumber", BaseUtil.VarToStr(entity.serialNumber));
                    CityDb("").AddStrP("shippingFee", BaseUtil.VarToStr(entity.shippingFee));
                    CityDb("").AddStrP("shopReceiptAmount", BaseUtil.VarToStr(entity.shopReceiptAmount));
                    CityDb("").AddStrP("specifiedDeliveryTime", BaseUtil.VarToStr(entity.specifiedDeliveryTime));
                    CityDb("").AddStrP("status", BaseUtil.VarToStr(entity.status));
                    CityDb("").AddStrP("taxerId", BaseUtil.VarToStr(entity.taxerId));
                    CityDb("").AddStrP("thirdDaySeq", BaseUtil.VarToStr(entity.thirdDaySeq));
                    CityDb("").AddStrP("thirdOrderId", BaseUtil.VarToStr(entity.thirdOrderId));
                    CityDb("").AddStrP("Total", BaseUtil.VarToStr(entity.Total));
                    CityDb("").AddStrP("wmCode", BaseUtil.VarToStr(entity.wmCode));
                    CityDb("").AddStrP("Sheet_status", BaseUtil.VarToStr(entity.Sheet_status));
                    CityDb("").AddStrP("TransFlag", BaseUtil.VarToStr(entity.TransFlag));
                    // A key clash on the order insert raises the SqlException handled below.
                    CityDb("").Exec(sqlRetail);

                    // Each order item is inserted separately with its own cleared parameter set.
                    foreach (ElleRio.Sheet.EvtatixRetailEntryEntity rEntity in entity.orderItems)
                    {
                        CityDb("").ClearParameters();
                        CityDb("").AddStrP("Id", BaseUtil.VarToStr(rEntity.Id));
                        CityDb("").AddStrP("appFoodCode", BaseUtil.VarToStr(rEntity.appFoodCode));
                        CityDb("").AddStrP("boxNum", BaseUtil.VarToStr(rEntity.boxNum));
                        CityDb("").AddStrP("boxPrice", BaseUtil.VarToStr(rEntity.boxPrice));
                        CityDb("").AddStrP("cartId", BaseUtil.VarToStr(rEntity.cartId));
                        CityDb("").AddStrP("foodName", BaseUtil.VarToStr(rEntity.foodName));
                        CityDb("").AddStrP("foodProperty", BaseUtil.VarToStr(rEntity.foodProperty));
                        CityDb("").AddStrP("price", BaseUtil.VarToStr(rEntity.price));
                        CityDb("").AddStrP("quantity", BaseUtil.VarToStr(rEntity.quantity));
                        CityDb("").AddStrP("spec", BaseUtil.VarToStr(rEntity.spec));
                        CityDb("").AddStrP("unit", BaseUtil.VarToStr(rEntity.unit));
                        CityDb("").Exec(sql);
                    }
                    // Header and items are committed together.
                    CityDb("").CommitTrans();
                }
                catch (SqlException ex)
                {
                    // Rolls back before looking up the stored order, so the lookup runs outside
                    // the failed transaction.
                    CityDb("").RollBackTrans();
                    // The id here is numeric (id is read back through Convert.ToInt64), so it is
                    // formatted into the query without quoting.
                    string sqlCheckSql = string.Format("select * from EvtatixRetail where id='{0}';", entity.id);
                    var tmpRetail = CityDb("").GetDateSetByText(sqlCheckSql);
                    if (tmpRetail != null && tmpRetail.Tables.Count > 0 && tmpRetail.Tables[0].Rows.Count > 0)
                    {
                        // The whole stored row is copied into an entity, but only createDate is
                        // compared below.
                        var tmpRow = tmpRetail.Tables[0].Rows[0];

                        ElleRio.Sheet.EvtatixRetailEntity rEntity = new ElleRio.Sheet.EvtatixRetailEntity();
                        rEntity.actPlatformFee = BaseUtil.VarToFloat(tmpRow["actPlatformFee"]);
                        rEntity.actShopFee = BaseUtil.VarToFloat(tmpRow["actShopFee"]);
                        rEntity.caution = tmpRow["caution"].ToString();
                        rEntity.createDate = tmpRow["createDate"].ToString();
                        rEntity.distance = tmpRow["distance"].ToString();
                        rEntity.id = Convert.ToInt64(tmpRow["id"]);
                        rEntity.isThirdShipping = BaseUtil.VarToInt(tmpRow["isThirdShipping"]);
                        rEntity.originalPrice = BaseUtil.VarToFloat(tmpRow["originalPrice"]);
                        rEntity.packingFee = BaseUtil.VarToFloat(tmpRow["packingFee"]);
                        rEntity.packingNum = BaseUtil.VarToInt(tmpRow["packingNum"]);
                        rEntity.payType = int.Parse(tmpRow["payType"].ToString());
                        rEntity.platformServiceFee = BaseUtil.VarToFloat(tmpRow["platformServiceFee"]);
                        rEntity.recipientAddress = tmpRow["recipientAddress"].ToString();
                        rEntity.recipientName = tmpRow["recipientName"].ToString();
                        rEntity.recipientPhone = tmpRow["recipientPhone"].ToString();
                        rEntity.serialNumber = BaseUtil.VarToInt(tmpRow["serialNumber"]);
                        rEntity.shippingFee = BaseUtil.VarToFloat(tmpRow["shippingFee"]);
                        rEntity.shopReceiptAmount = BaseUtil.VarToFloat(tmpRow["shopReceiptAmount"]);
                        rEntity.specifiedDeliveryTime = tmpRow["specifiedDeliveryTime"].ToString();
                        rEntity.status = BaseUtil.VarToInt(tmpRow["status"]);
                        rEntity.taxerId = tmpRow["taxerId"].ToString();
                        rEntity.thirdDaySeq = tmpRow["thirdDaySeq"].ToString();
                        rEntity.thirdOrderId = tmpRow["thirdOrderId"].ToString();
                        rEntity.Total = BaseUtil.VarToFloat(tmpRow["Total"]);
                        rEntity.wmCode = tmpRow["wmCode"].ToString();
                        rEntity.Sheet_status = tmpRow["Sheet_status"].ToString();
                        rEntity.TransFlag = tmpRow["TransFlag"].ToString();
                        // Stored 09:30 and uploaded 10:15 differ by 45 minutes and count as a
                        // resend; an upload at 10:30 differs by 60 and nulls the list.
                        if (Math.Abs((BaseUtil.VarToDate(rEntity.createDate) - BaseUtil.VarToDate(entity.createDate)).TotalMinutes) >= 60)
                        {
                            list = null;
                        }
                    }
                    else
                    {
                        // Reached when no stored order explains the error; the message names the
                        // first order in the list.
                        throw new Exception("单据上传异常，" + list.First().id.ToString() + " 原因：" + ex.ToString());
                    }
                }
            }
            // Null after any order whose stored createDate is 60 minutes or more away; otherwise
            // the list passed in.
            return list;
        }

        /// <summary>
        /// Writes payment lines, adjusts stored-value and small-change balances, and queues member
        /// messages. It must run inside the caller's transaction, because it never opens one
        /// itself.
        /// </summary>
        public static void InsertRetailPayInfo(ElleRio.Sheet.RetailEntity entity, string SendMsg = "")
        {
            // sql is reused below for the message inserts built with string.Format.
            string sql = string.Empty;
            // One RetailPay row per payment line, written before any balance work for that line.
            string sqlPay = @" insert into RetailPay(
                                SheetId,Sequence,SellWay,PayWay,CardId,CoinId,ExchangeRate,PayAmt,CardBalance,Memo,PayDate,IntegralRate)
                                values(@SheetId,@Sequence,@SellWay,@PayWay,@CardId,@CoinId,@ExchangeRate,@PayAmt,@CardBalance,@Memo,@PayDate,@IntegralRate) ";

            // This insert is shared by the stored-value path, the small-change path and the
            // VipCashFlowDetails loop at the end.
            string sqlVipCashFlow = @"insert VipCashFlow(VipId,AcqtualAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,SheetId,ItemId,UseCounter,DutyTime,RemainCounter,PayFlag)
               values(@VipId,@AcqtualAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@SheetId,@ItemId,@UseCounter,@DutyTime,@RemainCounter,@PayFlag); ";

            // entity.RetailPayDetails must be set; a null list throws here, and the caller's catch
            // rolls the sheet back.
            foreach (ElleRio.Sheet.RetailPayEntity rpEntity in entity.RetailPayDetails)
            {
                CityDb("").ClearParameters();
                CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(rpEntity.SheetId));
                CityDb("").AddStrP("Sequence", BaseUtil.VarToStr(rpEntity.Sequence));
                CityDb("").AddStrP("SellWay", BaseUtil.VarToStr(rpEntity.SellWay));
                CityDb("").AddStrP("PayWay", BaseUtil.VarToStr(rpEntity.PayWay));
                CityDb("").AddStrP("CardId", BaseUtil.VarToStr(rpEntity.CardId));
                CityDb("").AddStrP("CoinId", BaseUtil.VarToStr(rpEntity.CoinId));
                CityDb("").AddStrP("ExchangeRate", BaseUtil.VarToStr(rpEntity.ExchangeRate));
                CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(rpEntity.PayAmt));
                // CardBalance is the balance reported by the POS; flag "2" cards use it below as
                // the new balance.
                CityDb("").AddFloatP("CardBalance", BaseUtil.VarToFloat(rpEntity.CardBalance));
                // PayDate is the sheet's OperDate, not a time carried on the payment line.
                CityDb("").AddStrP("PayDate", BaseUtil.VarToDate(entity.OperDate).ToString("yyyy-MM-dd HH:mm:ss"));
                CityDb("").AddStrP("Memo", BaseUtil.VarToStr(rpEntity.Memo));
                CityDb("").AddFloatP("IntegralRate", BaseUtil.VarToFloat(rpEntity.IntegralRate));
                CityDb("").Exec(sqlPay);
                // Logs card, POS-reported balance and amount for each payment line before any
                // balance change.
                LogProvider.WriterLog(typeof(ShopSheetServ), "写付款流水表子流程", rpEntity.SheetId, string.Format("会员卡号:{0}，余额{1}，付款金额{2}", rpEntity.CardId, rpEntity.CardBalance, rpEntity.PayAmt), "");

                //如果是orderID等于null的时候就是正常的零售单而不是小店单这时储值支付方式对Vip，VipCashFlow，Retail的处理。
                //为什么这样判断因为小店单上在OwnerId里面存了orderNo用于相关联系操作，如果没有关联的话会产生现金流，等小店审核的时候与OwnerId相等则不产生现金流
                if ( entity.O2oOrderno == null)
                {
                    //储值卡
                    if (rpEntity.PayWay == "E")
                    {
                        double parseBalance = 0;
                        string strBalance = "";
                        string balance = "";
                        string cardFlag = "";
                        string lastChangeSql = "";
                        string cards = "";
                        string openId = "";
                        string payBranchId = string.Empty;
                        // The balance row is looked up by the payment's CardId, not by the sheet's
                        // VipId.
                        string sqlBalance = "select EncryptBalance,CardFlag,VipClsId,Other3 from Vip where Id=" + SqlUtil.GetSQLValue(rpEntity.CardId);
                        DataSet dsBalance = CityDb("").GetDateSetByText(sqlBalance);
                        DataTable dtBalance = dsBalance.Tables[0];
                        // Exactly one row is required; otherwise the balance text, card flag,
                        // class and OpenId stay empty.
                        if (dtBalance.Rows.Count == 1)
                        {
                            strBalance = BaseUtil.VarToStr(dtBalance.Rows[0]["EncryptBalance"]);
                            cardFlag = BaseUtil.VarToStr(dtBalance.Rows[0]["CardFlag"]);
                            cards = BaseUtil.VarToStr(dtBalance.Rows[0]["VipClsId"]);
                            openId = BaseUtil.VarToStr(dtBalance.Rows[0]["Other3"]);
                        }
                        //查询vipcashflow日期
                        lastChangeSql = BaseUtil.VarToStr(CityDb("").GetScalar("select top 1  Operdate from VipCashFlow where vipId=" + SqlUtil.GetSQLValue(rpEntity.CardId) + "Order by OperDate desc"));
                        // A branch with Property 9 reports its ParentId as the payment branch;
                        // others report their own id.
                        payBranchId = BaseUtil.VarToStr(CityDb("").GetScalar("select (case Property when 9 then ParentId else Id end) as BranchId from Branch where Id='" + EscapeSql(BaseUtil.VarToStr(entity.BranchId)) + "' "));
                        // For cards other than flag "2", the new balance is the decrypted stored
                        // balance minus this payment, rounded to 2 places. For example, 100.00 −
                        // 35.50 = 64.50. Cards with flag "2" take the balance the POS reported
                        // instead.
                        if (cardFlag != "2")
                        {
                            balance = StreamUtil.Decrypt(strBalance, "YOUR_KEY");
                            //blance是解密后的结果储值卡余额
                            parseBalance = BaseUtil.VarToFloat((BaseUtil.VarToFloat(balance) - BaseUtil.VarToFloat(rpEntity.PayAmt)).ToString("f2"));
                        }
                        else//一次性储值卡
                        {
                            parseBalance = BaseUtil.VarToFloat(rpEntity.CardBalance);//此处为原先一次性储值卡余额
                        }
                        // Logs both the decrypted and the encrypted balance text before the
                        // cash-flow row is written.
                        LogProvider.WriterLog(typeof(ShopSheetServ), "获取储值卡余额", rpEntity.SheetId, string.Format("会员卡号:{0}，余额{1}，加密余额{2}", rpEntity.CardId, balance, strBalance), "");
                        CityDb("").ClearParameters();
                        // AcqtualAmt and PayAmt both carry the payment amount, and BalanceAmt
                        // carries the computed new balance, for flag "2" cards too.
                        CityDb("").AddStrP("AcqtualAmt", rpEntity.PayAmt);
                        CityDb("").AddFloatP("BalanceAmt", parseBalance);
                        CityDb("").AddStrP("BranchId", payBranchId);
                        CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(rpEntity.PayAmt));
                        CityDb("").AddStrP("OperDate", BaseUtil.VarToStr(entity.OperDate));
                        CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                        // Type "1" marks stored-value spending; the small-change path below uses
                        // "8".
                        CityDb("").AddStrP("Type", "1");
                        CityDb("").AddStrP("VipId", BaseUtil.VarToStr(rpEntity.CardId));
                        CityDb("").AddStrP("Memo", "门店POS产生");
                        // The message's last column is 0 for sell way "B" and 1 for everything
                        // else.
                        CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(entity.Id));
                        CityDb("").AddStrP("ItemId", "");
                        CityDb("").AddStrP("UseCounter", "");
                        // DutyTime is the entity's value, which InsertRetailEntity has already
                        // filled from BusinessDate when unset.
                        CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));
                        CityDb("").AddStrP("VipClsId", cards);
                        CityDb("").AddStrP("OpenId",openId);
                        CityDb("").AddStrP("SendVipMessageMemo", "");
                        CityDb("").AddStrP("RemainCounter", "");
                        CityDb("").AddStrP("PayFlag", "0");
                        // The cash-flow row is inserted before the negative-balance check below,
                        // so that check's exception also undoes it.
                        CityDb("").Exec(sqlVipCashFlow);
                        LogProvider.WriterLog(typeof(ShopSheetServ), "添加会员卡付款流水", rpEntity.SheetId, string.Format("会员卡号:{0}，余额{1}，付款金额{2}", rpEntity.CardId, parseBalance, rpEntity.PayAmt), "");
                        CityDb("").ClearParameters();
                        // The message stores the new balance in both SumIntegral and Balance, the
                        // payment as ABS(amount), and the payment branch as both name and number.
                        sql = string.Format(@"  insert into kmmicro_t_vip_message(ID,Type,CardNo,CardType,BranchName,BranchNo,SumIntegral,Integral,CreateTime,Status,Memo,OrderId,Balance,OpenId,DbNo)
                                values (NEWID(),'Balance','{0}','{1}','{2}','{2}','{3}',ABS({4}),getdate(),0,'储值卡消费','{5}','{3}','{6}',{7})", EscapeSql(rpEntity.CardId), EscapeSql(cards), EscapeSql(payBranchId), parseBalance, BaseUtil.VarToFloat(rpEntity.PayAmt), EscapeSql(entity.Id), EscapeSql(openId), (entity.SellWay == "B" ? 0 : 1));
                        // The message row is written inside the caller's transaction, so a later
                        // failure removes it too.
                        CityDb("").Exec(sql);

                        string SQL = "";
                        string FlagStr = @"  select Value  
                                            from SysSetting 
                                            where Id = 'Vip_ICBalance_Flag' ";
                        // Holds the Vip_ICBalance_Flag setting as text; only the value "1" changes
                        // the test below.
                        SQL = BaseUtil.VarToStr(CityDb("").GetScalar(FlagStr));
                        //今日会员储值的话为了保证余额的准确性这里做单点忽略多次消费重复修改余额。因为会员中心已经修改。
                        //一次性储值卡（原先卡余额，原先用消费方式：保持原余额缺陷）
                        if ((cardFlag != "2") || (SQL == "1") || (BaseUtil.VarToDate(lastChangeSql) <= BaseUtil.VarToDate(entity.OperDate)))
                        {
                            string strEncryptBalance = StreamUtil.Encrypt(parseBalance.ToString(), "YOUR_KEY");
                            double expBalance = 0;//临时变量，防止出现解密之后余额为-1.NAN异常
                            // PresentBalance is read fresh from the Vip row so that it can be
                            // capped against the new total.
                            expBalance = BaseUtil.VarToFloat(CityDb("").GetScalar("select PresentBalance from Vip where Id=" + SqlUtil.GetSQLValue(rpEntity.CardId)));
                            // The present (gift) balance can never exceed the new total balance,
                            // and it drops to 0 when the total goes negative.
                            if (parseBalance < expBalance) expBalance = parseBalance;
                            if (parseBalance < 0) expBalance = 0;
                            // A negative balance throws, which makes the caller roll back the
                            // whole sheet. The cash-flow and message rows written above for this
                            // payment are undone with it.
                            if (parseBalance < 0)
                            {
                                throw new Exception("储值卡余额不足");
                            }
                            // Balance is written in plain and encrypted form, together with the
                            // capped present balance, in one update.
                            CityDb("").Exec(" update Vip set Balance=" + SqlUtil.GetSQLValue(parseBalance) + ",EncryptBalance =" + SqlUtil.GetSQLValue(strEncryptBalance) + ",PresentBalance=" + SqlUtil.GetSQLValue(expBalance) + " where Id=" + SqlUtil.GetSQLValue(BaseUtil.VarToStr(rpEntity.CardId)));
                            // Logs the written balance, its encrypted text and the present balance
                            // for tracing.
                            LogProvider.WriterLog(typeof(ShopSheetServ), "修改储值卡余额", rpEntity.SheetId, string.Format("会员卡号:{0}，余额{1}，加密余额{2}，赠送余额{3}", rpEntity.CardId, parseBalance, strEncryptBalance, expBalance), "");
                        }

                    }
                }

                //微信
                //支付宝
                if (rpEntity.PayWay == "W" || rpEntity.PayWay == "V")
                {

                    string wBranchId = string.Empty;
                    // The branch is resolved the same way as for stored-value payments.
                    wBranchId = BaseUtil.VarToStr(CityDb("").GetScalar("select (case Property when 9 then ParentId else Id end) as BranchId from Branch where Id='" + EscapeSql(BaseUtil.VarToStr(entity.BranchId)) + "' "));
                    //电子零钱
                    string encryptSmallChange = BaseUtil.VarToStr(CityDb("").GetScalar("select SmallChange from Vip where Id=" + SqlUtil.GetSQLValue(rpEntity.CardId)));
                    //获得解密后的电子零钱后进行计算
                    string smallChange = StreamUtil.Decrypt(encryptSmallChange, "YOUR_KEY");
                    double parseSmallChange = 0;//最后计算出来的电子零钱
                    double acqtualSmallChange = 0;//实际扣除/增加的电子零钱
                    //微信(storedCard)
                    if (rpEntity.PayWay == "W")
                    {
                        // W adds the amount: 12.30 + 5.00 gives 17.30, and the recorded change is
                        // +5.00.
                        parseSmallChange = BaseUtil.VarToFloat((BaseUtil.VarToFloat(smallChange) + BaseUtil.VarToFloat(rpEntity.PayAmt)).ToString("f2"));
                        acqtualSmallChange = BaseUtil.VarToFloat(rpEntity.PayAmt);
                    }
                    //支付宝(token)
                    if (rpEntity.PayWay == "V")
                    {
                        // V subtracts: 12.30 − 5.00 gives 7.30.
                        parseSmallChange = BaseUtil.VarToFloat((BaseUtil.VarToFloat(smallChange) - BaseUtil.VarToFloat(rpEntity.PayAmt)).ToString("f2"));
                        // The recorded change is always minus the absolute amount, so a PayAmt of
                        // 5 or of −5 both record −5.00.
                        acqtualSmallChange = Math.Abs(BaseUtil.VarToFloat(rpEntity.PayAmt)) * -1;//正数转成-的
                    }

                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("AcqtualAmt", BaseUtil.VarToStr(acqtualSmallChange));
                    CityDb("").AddFloatP("BalanceAmt", parseSmallChange);
                    CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(rpEntity.PayAmt));
                    CityDb("").AddStrP("BranchId", wBranchId);
                    CityDb("").AddStrP("OperDate", BaseUtil.VarToStr(entity.OperDate));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    // Type "8" marks small-change movements in VipCashFlow.
                    CityDb("").AddStrP("Type", "8");
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(rpEntity.CardId));
                    CityDb("").AddStrP("Memo", "门店POS产生");
                    CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(entity.Id));
                    CityDb("").AddStrP("ItemId", "");
                    CityDb("").AddStrP("UseCounter", "");
                    CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));
                    CityDb("").AddStrP("RemainCounter", "");
                    CityDb("").AddStrP("PayFlag", "0");
                    // The small-change row uses the same cash-flow insert as stored value, with
                    // AcqtualAmt set to the signed change.
                    CityDb("").Exec(sqlVipCashFlow);

                    CityDb("").ClearParameters();
                    string strEncryptSmallChange = StreamUtil.Encrypt(parseSmallChange.ToString(), "YOUR_KEY");

                    // Only the encrypted SmallChange column is updated; no plain copy is kept,
                    // unlike Balance.
                    CityDb("").Exec(" update Vip set SmallChange=" + SqlUtil.GetSQLValue(strEncryptSmallChange) + " where Id=" + SqlUtil.GetSQLValue(BaseUtil.VarToStr(rpEntity.CardId)));
                    // The log records the encrypted text, not the plain amount.
                    LogProvider.WriterLog(typeof(ShopSheetServ), "修改电子零钱", rpEntity.SheetId, string.Format("会员卡号：{0}，电子零钱：{1}", rpEntity.CardId, strEncryptSmallChange), "");
                }

            }
            // A null list is replaced with an empty one so the loop at the end never fails on it.
            if (entity.VipCashFlowDetails == null)
            {
                entity.VipCashFlowDetails = new List<ElleRio.Sheet.VipCashFlowEntity>();
            }

            // The "Cost" message is written only for members that have an OpenId (stored in
            // Other3). Any error here is logged and swallowed, so it never undoes the payment.
            try
            {
                //发送会员
                if (!string.IsNullOrEmpty(entity.VipId))
                {
                    string cardBalance = string.Empty;
                    double balance = 0;
                    string vipClsId = string.Empty;
                    string openId = string.Empty;
                    // If the member paid with their own stored-value card, the balance read here
                    // is the one updated above, because both run in the same transaction.
                    string sqlVip = "select EncryptBalance,CardFlag,VipClsId,Other3 from Vip where Id=" + SqlUtil.GetSQLValue(entity.VipId);
                    DataSet dsVip = CityDb("").GetDateSetByText(sqlVip);
                    DataTable dtVip = dsVip.Tables[0];
                    // Exactly one Vip row is required; otherwise openId stays empty and no message
                    // is written.
                    if (dtVip.Rows.Count == 1)
                    {
                        cardBalance = BaseUtil.VarToStr(dtVip.Rows[0]["EncryptBalance"]);
                        balance = BaseUtil.VarToFloat(StreamUtil.Decrypt(cardBalance, "YOUR_KEY"));
                        vipClsId = BaseUtil.VarToStr(dtVip.Rows[0]["VipClsId"]);
                        openId = BaseUtil.VarToStr(dtVip.Rows[0]["Other3"]);
                    }

                    if (!string.IsNullOrEmpty(openId))
                    {
                        // Placeholder {7} is SendMsg, stored as Memo; entity.Amount and the
                        // decrypted balance go into the text unquoted, as numbers.
                        sql = string.Format(@" insert into kmmicro_t_vip_message(ID,Type,CardNo,CardType,Amount,BranchName,BranchNo,CreateTime,Status,Memo,OrderId,Balance,OpenId)
                            values (NEWID(),'Cost','{0}','{1}',{2},'{3}','{3}',getdate(),0,'{7}','{4}',{5},'{6}');", EscapeSql(entity.VipId), EscapeSql(vipClsId), entity.Amount, EscapeSql(entity.BranchId), EscapeSql(entity.Id), balance, EscapeSql(openId), EscapeSql(SendMsg));
                        CityDb("").Exec(sql);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged under the sheet id and swallowed, so the cash-flow loop
                // below still runs.
                LogProvider.WriterLog(typeof(ShopSheetServ), "写付款流水表子流程", entity.Id, "发送会员消息Cost：" + ex.Message, "");
            }
            // Extra cash-flow rows sent by the POS are inserted last, each with the sheet's
            // DutyTime instead of its own.
            foreach (ElleRio.Sheet.VipCashFlowEntity vcEntity in entity.VipCashFlowDetails)
            {
                CityDb("").ClearParameters();
                CityDb("").AddStrP("VipId", BaseUtil.VarToStr(vcEntity.VipId));
                CityDb("").AddStrP("AcqtualAmt", BaseUtil.VarToStr(vcEntity.AcqtualAmt));
                CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(vcEntity.PayAmt));
                CityDb("").AddStrP("BalanceAmt", BaseUtil.VarToStr(vcEntity.BalanceAmt));
                CityDb("").AddStrP("Type", BaseUtil.VarToStr(vcEntity.Type));
                CityDb("").AddStrP("OperId", BaseUtil.VarToStr(vcEntity.OperId));
                CityDb("").AddStrP("OperDate", BaseUtil.VarToStr(vcEntity.OperDate));
                CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(vcEntity.BranchId));
                CityDb("").AddStrP("Memo", BaseUtil.VarToStr(vcEntity.Memo));
                CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(vcEntity.SheetId));
                CityDb("").AddStrP("ItemId", BaseUtil.VarToStr(vcEntity.ItemId));
                CityDb("").AddStrP("UseCounter", BaseUtil.VarToStr(vcEntity.UseCounter));
                CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));
                CityDb("").AddStrP("RemainCounter", BaseUtil.VarToStr(vcEntity.RemainCounter));

                CityDb("").AddStrP("PayFlag", BaseUtil.VarToStr(vcEntity.PayFlag));
                // Each row is inserted with its own Type and PayFlag, as sent.
                CityDb("").Exec(sqlVipCashFlow);
            }
        }

        /// <summary>
        /// 会员充值单
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<ElleRio.Sheet.VipRechargeEntity> InsertVipRechargeEntity(List<ElleRio.Sheet.VipRechargeEntity> list, ref List<string> duplicateVipRechargeIDs)
        {
            // Holds the sheet that failed, passed to the exception helper before it rethrows. When
            // every sheet succeeds, the list comes back empty.
            List<ElleRio.Sheet.VipRechargeEntity> vipRechargeList = new List<ElleRio.Sheet.VipRechargeEntity>();
            // Replaced with a new list on entry, so anything the caller passed in is discarded.
            duplicateVipRechargeIDs = new List<string>();
            // Recharge headers store Amount and PresentAmt separately, along with scheme ids,
            // salesman and duty date.
            string sqlVipRecharge = @"INSERT INTO [dbo].[VipRecharge]
                               ([Id]
                               ,[Type]
                               ,[BranchId]
                               ,[VipId]
                               ,[Amount]
                               ,[PresentAmt]
                               ,[BusinessDate]
                               ,[OperId]
                               ,[OperDate]
                               ,[OperBranchId]
                               ,[Memo]
                               ,[PayAmt]
                               ,[RechargeSchemeId]
                               ,[OnlineRechargeSchemeId]
                               ,[OnlinePresentIntegral]
                               ,[ReturnDeposit]
                               ,[SalesMan]
                               ,[DutyTime])
                                 VALUES
                                       (@Id
                                       ,@Type
                                       ,@BranchId
                                       ,@VipId
                                       ,@Amount
                                       ,@PresentAmt
                                       ,@BusinessDate
                                       ,@OperId
                                       ,@OperDate
                                       ,@OperBranchId 
                                       ,@Memo
                                       ,@PayAmt
                                       ,@RechargeSchemeId
                                       ,@OnlineRechargeSchemeId
                                       ,@OnlinePresentIntegral
                                       ,@ReturnDeposit
                                       ,@SalesMan
                                       ,@DutyTime)";

            // Payment lines for the recharge; lines with PayWay "U" never reach this insert.
            string sqlVipRechargeEntry = @"INSERT INTO [dbo].[VipRechargeEntry]
                                  ([SheetId]
                                   ,[Sequence]
                                   ,[SellWay]
                                   ,[PayWay]
                                   ,[CardId]
                                   ,[CoinId]
                                   ,[ExchangeRate]
                                   ,[PayAmt]
                                   ,[Memo])
                                 VALUES
                                       (@SheetId
                                       ,@Sequence
                                       ,@SellWay
                                       ,@PayWay
                                       ,@CardId
                                       ,@CoinId
                                       ,@ExchangeRate
                                       ,@PayAmt
                                       ,@Memo)";
            // Each recharge runs in one transaction covering the header, its payment lines,
            // gift-certificate updates, the balance procedure and both message procedures.
            foreach (ElleRio.Sheet.VipRechargeEntity entity in list)
            {
                try
                {
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("Id", BaseUtil.VarToStr(entity.Id));
                    CityDb("").AddStrP("Type", BaseUtil.VarToStr(entity.Type));
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(entity.VipId));
                    // Amount and PresentAmt are sent as floats after VarToFloat.
                    CityDb("").AddFloatP("Amount", BaseUtil.VarToFloat(entity.Amount));
                    CityDb("").AddFloatP("PresentAmt", BaseUtil.VarToFloat(entity.PresentAmt));
                    // BusinessDate is filled from OperDate, not from a separate business date
                    // field.
                    CityDb("").AddDateP("BusinessDate", BaseUtil.VarToDate(entity.OperDate));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    // Convert.ToDateTime throws on unreadable text. That FormatException is caught
                    // by the general catch, which rolls back and rethrows.
                    CityDb("").AddDateP("OperDate", Convert.ToDateTime(entity.OperDate));
                    // OperBranchId is filled from BranchId, not from a separate field.
                    CityDb("").AddStrP("OperBranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("Memo", entity.Memo);
                    // PayAmt and OnlinePresentIntegral are sent as floats straight from the
                    // entity.
                    CityDb("").AddFloatP("PayAmt", entity.PayAmt);
                    CityDb("").AddStrP("RechargeSchemeId", entity.RechargeSchemeId);
                    CityDb("").AddStrP("OnlineRechargeSchemeId", entity.OnlineRechargeSchemeId);
                    CityDb("").AddFloatP("OnlinePresentIntegral", entity.OnlinePresentIntegral);
                    CityDb("").AddStrP("SalesMan", entity.SalesMan);
                    CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));
                    CityDb("").AddStrP("ReturnDeposit", entity.ReturnDeposit);
                    // A duplicate Id raises the SqlException handled below, with the transaction
                    // still open.
                    CityDb("").Exec(sqlVipRecharge);
                    foreach (ElleRio.Sheet.VipRechargeEntryEntity rpEntity in entity.Details)
                    {
                        // Cleared before the skip test, so a "U" line only empties the queue.
                        CityDb("").ClearParameters();
                        // Payment lines with PayWay "U" are not stored at all.
                        if (rpEntity.PayWay == "U")
                        {
                        }
                        else
                        {
                            CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(rpEntity.SheetId));
                            CityDb("").AddStrP("Sequence", BaseUtil.VarToStr(rpEntity.Sequence));
                            CityDb("").AddStrP("SellWay", BaseUtil.VarToStr(rpEntity.SellWay));
                            CityDb("").AddStrP("PayWay", BaseUtil.VarToStr(rpEntity.PayWay));
                            CityDb("").AddStrP("CardId", BaseUtil.VarToStr(rpEntity.CardId));
                            CityDb("").AddStrP("CoinId", BaseUtil.VarToStr(rpEntity.CoinId));
                            CityDb("").AddStrP("ExchangeRate", BaseUtil.VarToStr(rpEntity.ExchangeRate));
                            CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(rpEntity.PayAmt));
                            CityDb("").AddStrP("Memo", rpEntity.Memo);
                            // One entry row per non-"U" payment line.
                            CityDb("").Exec(sqlVipRechargeEntry);
                            // A gift certificate used as payment ("N") is marked with status '2'
                            // in the same transaction.
                            if (rpEntity.PayWay == "N")
                            {
                                // A named @CardId parameter is used here, added after the entry
                                // insert has run.
                                string sql = " update GiftCertificate  set Status='2'  where Id= @CardId";
                                CityDb("").AddStrP("CardId", rpEntity.CardId);
                                CityDb("").Exec(sql);
                            }
                        }
                    }

                    // The new balance is the current decrypted balance plus the recharge Amount,
                    // rounded to 2 places, and is stored encrypted. PresentAmt is not added at
                    // this step.
                    CityDb("").AddStrP("RechargeId", entity.Id);
                    //获得原先余额
                    string cardBalance = BaseInfoServ.GetVipBalance(entity.VipId);
                    double oldIntegral = BaseUtil.VarToFloat(StreamUtil.Decrypt(cardBalance, "YOUR_KEY"));
                    //计算后余额
                    double vipIntegral = BaseUtil.VarToFloat((oldIntegral + entity.Amount).ToString("f2"));
                    string encryptBalance = StreamUtil.Encrypt(vipIntegral.ToString(), "YOUR_KEY");
                    CityDb("").AddStrP("EncryptBalance", encryptBalance);
                    //存储积分调整信息
                    CityDb("").ExecByOracle("WCF_Pr_VipCardDeposit_Vip");
                    //发送充值信息
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("@SheetId", entity.Id);
                    CityDb("").AddStrP("@ClsType", "4");
                    // The ClsType "4" and "5" messages run inside the transaction, so a failure in
                    // either rolls the recharge back, unlike the retail path where they run after
                    // commit.
                    CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");

                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("@SheetId", entity.Id);
                    CityDb("").AddStrP("@ClsType", "5");
                    CityDb("").ExecByOracle("Sms_Pr_AutoSendMessage");

                    // The commit covers every step of this recharge.
                    CityDb("").CommitTrans();
                }
                catch (SqlException ex)
                {
                    //UQ__VipRecharge__3B2031278B2B5758
                    if (ex.Message.Contains("不能在对象 'dbo.VipRecharge' 中插入重复键"))
                    {
                        // Here the id is quoted by SqlUtil.GetSQLValue before it is placed into
                        // the query.
                        string strSql = @"select * from VipRecharge where id={0};";
                        string id = SqlUtil.GetSQLValue(entity.Id);
                        strSql = string.Format(strSql, id);
                        DataSet ds = CityDb("").GetDateSetByText(strSql);
                        DataTable dt = ds.Tables[0];
                        // Exactly one stored row is needed for the comparison; otherwise the
                        // failure path is taken.
                        if (dt.Rows.Count == 1)
                        {
                            // A RetailEntity serves only as a holder for the five stored fields
                            // being compared.
                            ElleRio.Sheet.RetailEntity rEntity = new ElleRio.Sheet.RetailEntity();
                            DataRow dr = dt.Rows[0];
                            rEntity.Id = BaseUtil.VarToStr(dr["Id"]);
                            rEntity.Amount = BaseUtil.VarToFloat(dr["Amount"]);
                            rEntity.BusinessDate = BaseUtil.VarToStr(dr["BusinessDate"]);
                            rEntity.OperDate = BaseUtil.VarToStr(dr["OperDate"]);
                            rEntity.BranchId = BaseUtil.VarToStr(dr["BranchId"]);
                            // A resend is accepted when the amount matches to 3 decimals, OperDate
                            // is within 60 minutes, and the branch is the same. It is then rolled
                            // back and skipped. Any other difference goes to the failure path and
                            // rethrows.
                            if (rEntity.Amount.ToString("0.000") != entity.Amount.ToString("0.000")
                                || Math.Abs((BaseUtil.VarToDate(rEntity.OperDate) - BaseUtil.VarToDate(entity.OperDate)).TotalMinutes) >= 60
                                || rEntity.BranchId != entity.BranchId)
                            {
                                // The helper rolls back and rethrows, which ends the loop.
                                ThrowVipRechargeException(vipRechargeList, entity, ex);
                            }
                            else
                            {
                                // The transaction is still open after the failed insert, so it is
                                // rolled back here before the loop moves on.
                                CityDb("").RollBackTrans();
                                continue;
                            }
                        }
                        else
                        {
                            ThrowVipRechargeException(vipRechargeList, entity, ex);
                        }
                    }
                    else
                    {
                        // Any other SQL error goes to the failure path unchanged.
                        ThrowVipRechargeException(vipRechargeList, entity, ex);
                    }
                }
                catch (Exception ex)
                {
                    // Non-SQL errors, such as a bad OperDate, take the same rollback-and-rethrow
                    // path.
                    ThrowVipRechargeException(vipRechargeList, entity, ex);
                }
            }
            return vipRechargeList;
        }

        /// <summary>
        /// 会员现金流量
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<ElleRio.Sheet.VipCashFlowEntity> InsertVipCashFlowEntity(List<ElleRio.Sheet.VipCashFlowEntity> list)
        {
            // Collects the failing entity for the exception helper; on a normal return it is
            // empty.
            List<ElleRio.Sheet.VipCashFlowEntity> vipCashFlowList = new List<ElleRio.Sheet.VipCashFlowEntity>();
            string sql = @"INSERT INTO [dbo].[VipCashFlow]
                                       ([VipId]
                                       ,[AcqtualAmt]
                                       ,[PayAmt]
                                       ,[BalanceAmt]
                                       ,[PresentAmt]
                                       ,[Type]
                                       ,[OperId]
                                       ,[OperDate]
                                       ,[BranchId]
                                       ,[Memo]
                                       ,[SheetId]
                                       ,[ItemId]
                                       ,[UseCounter]
                                       ,[SalesMan]
                                       ,[DutyTime])
                                 VALUES
                                       (@VipId
                                       ,@AcqtualAmt
                                       ,@PayAmt
                                       ,@BalanceAmt
                                       ,@PresentAmt
                                       ,@Type
                                       ,@OperId
                                       ,@OperDate
                                       ,@BranchId
                                       ,@Memo
                                       ,@SheetId
                                       ,@ItemId
                                       ,@UseCounter
                                       ,@SalesMan
                                       ,@DutyTime)";
            foreach (ElleRio.Sheet.VipCashFlowEntity entity in list)
            {
                try
                {
                    // Each cash-flow row is inserted and uploaded in its own transaction.
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(entity.VipId));
                    CityDb("").AddStrP("AcqtualAmt", BaseUtil.VarToStr(entity.AcqtualAmt));
                    CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(entity.PayAmt));
                    CityDb("").AddStrP("BalanceAmt", BaseUtil.VarToStr(entity.BalanceAmt));
                    CityDb("").AddStrP("PresentAmt", BaseUtil.VarToStr(entity.PresentAmt));
                    CityDb("").AddStrP("Type", BaseUtil.VarToStr(entity.Type));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("Memo", BaseUtil.VarToStr(entity.Memo));
                    CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(entity.SheetId));
                    CityDb("").AddStrP("ItemId", BaseUtil.VarToStr(entity.ItemId));
                    CityDb("").AddStrP("UseCounter", BaseUtil.VarToStr(entity.UseCounter));
                    CityDb("").AddStrP("SalesMan", BaseUtil.VarToStr(entity.SalesMan));
                    // DutyTime is formatted as a date alone.
                    CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));

                    // OperDate is cut to its first 20 characters and reformatted without
                    // milliseconds. DateTime.Parse throws on any text it cannot read.
                    if (entity.OperDate.Length > 20)
                    {
                        entity.OperDate = entity.OperDate.Substring(0, 20);//截取前20位，毫秒去掉。
                    }
                    // DateTime.Parse throws a FormatException here, which the catch below turns
                    // into a rollback and rethrow.
                    DateTime dt = DateTime.Parse(entity.OperDate);
                    entity.OperDate = dt.ToString("yyyy-MM-dd HH:mm:ss");//格式化，去掉毫秒
                    // The value is formatted again by DateUtil.Format before binding, while the
                    // upload procedure below receives the yyyy-MM-dd HH:mm:ss text directly.
                    CityDb("").AddStrP("OperDate", DateUtil.Format(BaseUtil.VarToDate(BaseUtil.VarToStr(entity.OperDate))));

                    // Rows of Type "0" are not inserted into VipCashFlow, but the upload procedure
                    // still runs for them.
                    if (entity.Type != "0")
                    {
                        CityDb("").Exec(sql);
                    }

                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("VipId", BaseUtil.VarToStr(entity.VipId));
                    // The procedure gets AcqtualAmt as Deposit and PayAmt as ReturnPayAmt, both as
                    // floats, with OperType fixed to "1".
                    CityDb("").AddFloatP("Deposit", BaseUtil.VarToFloat(entity.AcqtualAmt));
                    CityDb("").AddFloatP("BalanceAmt", BaseUtil.VarToFloat(entity.BalanceAmt));
                    CityDb("").AddFloatP("ReturnPayAmt", BaseUtil.VarToFloat(entity.PayAmt));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    CityDb("").AddStrP("OperBranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("OperDate", BaseUtil.VarToStr(entity.OperDate));
                    CityDb("").AddStrP("Type", BaseUtil.VarToStr(entity.Type));
                    CityDb("").AddStrP("OperType", "1");
                    CityDb("").AddStrP("DutyTime", entity.DutyTime.ToString("yyyy-MM-dd"));

                    // Runs for every Type, including "0", within the same transaction as the
                    // insert.
                    CityDb("").ExecByOracle("Vip_Pr_VipCashFlowUpLoad");
                    CityDb("").CommitTrans();
                }
                catch (Exception ex)
                {
                    // Any failure rolls back this entity and rethrows; entities before it stay
                    // committed.
                    ThrowVipCashFlowException(vipCashFlowList, entity, ex);
                }
            }
            return vipCashFlowList;
        }

        /// <summary>
        /// 判断是否已经交账
        /// </summary>
        public static bool HasAccount(string BranchId, string OperId, string Date, string DutyTime)
        {
            // Date must start with yyyy-MM-dd, because only its first 10 characters are compared
            // with PayOperDate.
            string sql = string.Format(@"select Count(1) from [dbo].[PayAndCheckAccountFlow] 
                                         where BranchId='{0}' and PayOperId='{1}' and convert(varchar(10),PayOperDate,120)='{2}'  and  DutyTime='{3}' and CheckAccountFlag='1' ", EscapeSql(BranchId), EscapeSql(OperId), EscapeSql(Date.Substring(0, 10)), EscapeSql(DutyTime));

            // Only rows with CheckAccountFlag '1' are counted. Handover rows inserted by
            // InsertPayAndCheckAccountFlowEntity start at '0', so they count only after that flag
            // is set.
            int result = BaseUtil.VarToInt(CityDb("").GetScalar(sql));
            // Any count above zero means the handover has already been checked.
            return result > 0 ? true : false;
        }

        /// <summary>
        /// 保存交班表
        /// </summary>
        public static List<ElleRio.BaseInfo.PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowEntity(List<ElleRio.BaseInfo.PayAndCheckAccountFlowEntity> list, string BranchId, string OperId, string Date, string DutyTime = "")
        {
            // Existing rows for the same branch, operator, day and duty time are deleted before
            // the new set is inserted. The delete runs outside the per-row transactions, so it
            // stays in effect even if an insert fails later.
            string deletesql = string.Format(@"delete from [dbo].[PayAndCheckAccountFlow] 
                                         where BranchId='{0}' and PayOperId='{1}' and convert(varchar(10),PayOperDate,120)='{2}'  and  DutyTime='{3}'", EscapeSql(BranchId), EscapeSql(OperId), EscapeSql(Date.Substring(0, 10)), EscapeSql(DutyTime));
            // The match uses the first 10 characters of Date and the DutyTime argument, which
            // defaults to empty.
            CityDb("").Exec(deletesql);


            // Gets the failing entity through the exception helper; on a normal return it is
            // empty.
            List<ElleRio.BaseInfo.PayAndCheckAccountFlowEntity> resultList = new List<ElleRio.BaseInfo.PayAndCheckAccountFlowEntity>();
            string sql = @"INSERT INTO [dbo].[PayAndCheckAccountFlow]
                                       ([BranchId] 
                                       ,[PayOperId] 
                                       ,[PayOperDate]
                                       ,[PayWay]
                                       ,[CoinId]
                                       ,[CardCount]
                                       ,[PayAmt]
                                       ,[DepositAmt]
                                       ,[FactAmt]
                                       ,[DiffAmt]
                                       ,[OperId]
                                       ,[CheckAccountFlag]
                                       ,[CheckOperDate]
                                       ,[Memo]
                                       ,[DutyTime])
                                 VALUES
                                       (@BranchId
                                       ,@PayOperId
                                       ,@PayOperDate
                                       ,@PayWay
                                       ,@CoinId
                                       ,@CardCount
                                       ,@PayAmt
                                       ,@DepositAmt
                                       ,@FactAmt
                                       ,@DiffAmt
                                       ,@OperId
                                       ,@CheckAccountFlag
                                       ,@CheckOperDate
                                       ,@Memo
                                       ,@DutyTime)";
            // One transaction per handover row, so rows committed before a failure stay stored.
            foreach (ElleRio.BaseInfo.PayAndCheckAccountFlowEntity entity in list)
            {
                try
                {
                   

                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(entity.BranchId));
                    CityDb("").AddStrP("PayOperId", BaseUtil.VarToStr(entity.PayOperId));
                    // PayOperDate comes from each entity, while the delete above matched on the
                    // Date argument, so rows dated on another day are not replaced by a later
                    // upload for Date.
                    CityDb("").AddStrP("PayOperDate", BaseUtil.VarToStr(entity.PayOperDate));
                    CityDb("").AddStrP("PayWay", BaseUtil.VarToStr(entity.PayWay));
                    CityDb("").AddStrP("CoinId", BaseUtil.VarToStr(entity.CoinId));
                    CityDb("").AddStrP("CardCount", BaseUtil.VarToStr(entity.CardCount));
                    // The four amounts are sent as floats after VarToFloat.
                    CityDb("").AddFloatP("PayAmt", BaseUtil.VarToFloat(entity.PayAmt));
                    CityDb("").AddFloatP("DepositAmt", BaseUtil.VarToFloat(entity.DepositAmt));
                    CityDb("").AddFloatP("FactAmt", BaseUtil.VarToFloat(entity.FactAmt));
                    CityDb("").AddFloatP("DiffAmt", BaseUtil.VarToFloat(entity.DiffAmt));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(entity.OperId));
                    // Every uploaded handover row starts as not yet checked ("0"). The DutyTime
                    // argument is applied to all rows, overriding each entity's own value.
                    CityDb("").AddStrP("CheckAccountFlag", "0");
                    CityDb("").AddStrP("CheckOperDate", BaseUtil.VarToStr(entity.CheckOperDate));
                    CityDb("").AddStrP("Memo", BaseUtil.VarToStr(entity.Memo));
                    CityDb("").AddStrP("DutyTime", BaseUtil.VarToStr(DutyTime));
                    CityDb("").Exec(sql);
                    // Each row commits on its own.
                    CityDb("").CommitTrans();
                }
                catch (Exception ex)
                {
                    // Rolls back the current row and rethrows, ending the loop.
                    ThrowPayAndCheckAccountFlowException(resultList, entity, ex);
                }
            }
            // Empty whenever the method returns normally.
            return resultList;
        }

        /// <summary>
        /// These helpers record the failed entity, roll back the open transaction and rethrow.
        /// Callers therefore stop at the first failure.
        /// </summary>
        private static void ThrowException(List<ElleRio.Sheet.RetailEntity> fail, ElleRio.Sheet.RetailEntity entity, Exception ex)
        {
            // Records the entity before rolling back, then the rethrow ends the caller's loop, so
            // this helper never returns normally.
            fail.Add(entity);
            CityDb("").RollBackTrans();
            throw ex;
        }
        /// <summary>
        /// Same sequence for cash-flow rows: record the entity, roll back, rethrow.
        /// </summary>
        private static void ThrowVipCashFlowException(List<ElleRio.Sheet.VipCashFlowEntity> fail, ElleRio.Sheet.VipCashFlowEntity entity, Exception ex)
        {
            fail.Add(entity);
            CityDb("").RollBackTrans();
            throw ex;
        }
        /// <summary>
        /// Same sequence for handover rows.
        /// </summary>
        private static void ThrowPayAndCheckAccountFlowException(List<ElleRio.BaseInfo.PayAndCheckAccountFlowEntity> fail, ElleRio.BaseInfo.PayAndCheckAccountFlowEntity entity, Exception ex)
        {
            fail.Add(entity);
            CityDb("").RollBackTrans();
            throw ex;
        }
        /// <summary>
        /// Same sequence for recharge sheets; InsertVipRechargeEntity calls it both for SQL errors
        /// and for other failures.
        /// </summary>
        private static void ThrowVipRechargeException(List<ElleRio.Sheet.VipRechargeEntity> fail, ElleRio.Sheet.VipRechargeEntity entity, Exception ex)
        {
            fail.Add(entity);
            CityDb("").RollBackTrans();
            throw ex;
        }

        /// <summary>
        /// Only quotes are doubled, so % and _ in a value keep their pattern meaning in the LIKE
        /// filters above.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes for use inside quoted SQL literals. For example, O'Neil
            // becomes O''Neil. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 获取商品零售单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetRetail(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // Lists every Retail id with no branch filter.
                string sql = "  select Sheet.Id as SheetId from Retail Sheet";
                data = CityDb("").GetDateSetByText(sql);
                // These flow-id overloads always return -1 as the new maximum, together with every
                // sheet id in the table.
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// The branch overload gets ids from WCF_Pr_Get_RetailSyncId for one branch and has no out
        /// value.
        /// </summary>
        public static DataSet GetRetail(string branchId)
        {
            DataSet data = null;
            try
            {
                CityDb("").AddStrP("BranchId", branchId);
                // The DataSet is whatever the procedure returns for that branch.
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_RetailSyncId");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }


        /// <summary>
        /// 获取会员充值单
        /// </summary>
        /// <returns></returns>
        public static DataSet GetVipRecharge(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // Lists every VipRecharge id with no filter.
                string sql = "  select Sheet.Id as SheetId from VipRecharge Sheet";
                data = CityDb("").GetDateSetByText(sql);
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// The branch overload gets recharge ids from WCF_Pr_Get_VipRechargeSyncId.
        /// </summary>
        public static DataSet GetVipRecharge(string branchId)
        {
            DataSet data = null;
            try
            {
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipRechargeSyncId");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// 获取会员现金流量
        /// </summary>
        /// <returns></returns>
        public static DataSet GetVipCashFlow(int flowId, out int outFlowId)
        {
            DataSet data = null;
            try
            {
                // VipCashFlow rows are identified by FlowId, which is returned under the SheetId
                // alias to match the other readers.
                string sql = "  select Sheet.FlowId as SheetId from VipCashFlow Sheet";
                data = CityDb("").GetDateSetByText(sql);
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        /// <summary>
        /// The branch overload gets cash-flow ids from WCF_Pr_Get_VipCashFlowSyncId.
        /// </summary>
        public static DataSet GetVipCashFlow(string branchId)
        {
            DataSet data = null;
            try
            {
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipCashFlowSyncId");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 获取最大ID值
        /// </summary>
        /// <returns></returns>
        public static DataSet GetEntityListMaxFlowIds(string branchId)
        {
            DataSet data = null;
            try
            {
                // The procedure returns the maximum flow ids for the branch as a DataSet.
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_EntityMaxFlowList");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 获取会员可兑换积分商品信息
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static DataTable GetVipIntegralChange(string vipId, string branchId, string vipClsId, double integral)
        {
            // Starts as an empty table, so a null DataSet gives back an empty table instead of
            // null.
            DataTable retDt = new DataTable();
            DataSet ds = new DataSet();
            // Member, branch, class and integral are queued without a ClearParameters call first.
            CityDb("").AddStrP("VipId", vipId);
            CityDb("").AddStrP("BranchId", branchId);
            CityDb("").AddStrP("VipClsId", vipClsId);
            CityDb("").AddFloatP("Integral", integral);
            CityDb("").AddIntPOut("ResultText");
            CityDb("").ExecByOracle("Vip_Pr_ValideIntegralExchange");
            ds = CityDb("").GetDateSetBySql("Vip_Pr_ValideIntegralExchange");
            if (ds != null && ds.Tables != null)
            {
                // Only the first table of the result is returned.
                retDt = ds.Tables[0];
            }
            return retDt;
        }

        /// <summary>
        /// 根据零售单id获取还退单数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetReturnMoneyById(string SheetId, string branchs)
        {
            DataTable retDt = new DataTable();
            DataSet ds = new DataSet();
            //查询是否已还款
            string sql = string.Format(@"select COUNT(*) 
                                              from Retail
                                             where VoucherId='{0}' and 
                                                   SellWay='B'", EscapeSql(SheetId));
            // Counts return sheets (SellWay 'B') whose VoucherId is this sale.
            int count = BaseUtil.VarToInt(CityDb("").GetScalar(sql));
            // Returns null when a return sheet (SellWay 'B') already points to this sale, or when
            // any pre-order line linked to it has already been picked up.
            if (count > 0)
            {
                return null;
            }

            sql = string.Format(@"select COUNT(*) 
                                      from RetailIndent a
                                inner join RetailIndentEntry b on a.Id = b.SheetId
                                     where a.VoucherId='{0}' and
                                           ISNULL(b.FinishQty,0)>0 ", EscapeSql(SheetId));
            // Counts pre-order lines for this sale that already have a positive FinishQty.
            count = BaseUtil.VarToInt(CityDb("").GetScalar(sql));
            if (count > 0)
            {
                return null;
            }
            // Type "0" asks Wcf_Pr_Get_PickUpData for return data; the pre-order and delivery-note
            // readers below send "1" and "2".
            CityDb("").AddStrP("SheetId", SheetId);
            CityDb("").AddStrP("Branchs", branchs);
            CityDb("").AddStrP("Type", "0");
            CityDb("").ExecByOracle("Wcf_Pr_Get_PickUpData");
            ds = CityDb("").GetDateSetBySql("Wcf_Pr_Get_PickUpData");
            // Clear is called only in this reader, after the data is fetched.
            CityDb("").Clear();
            if (ds != null && ds.Tables != null)
            {
                // Only the first table is returned.
                retDt = ds.Tables[0];
            }
            return retDt;
        }

        /// <summary>
        /// 根据零售单id获取预购单数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetRetailIndentEntityById(string SheetId, string branchs)
        {
            DataTable retDt = new DataTable();
            DataSet ds = new DataSet();
            CityDb("").AddStrP("SheetId", SheetId);
            CityDb("").AddStrP("Branchs", branchs);
            // Type "1" selects pre-order data for the sale.
            CityDb("").AddStrP("Type", "1");
            CityDb("").ExecByOracle("Wcf_Pr_Get_PickUpData");
            ds = CityDb("").GetDateSetBySql("Wcf_Pr_Get_PickUpData");
            if (ds != null && ds.Tables != null)
            {
                retDt = ds.Tables[0];
            }
            return retDt;
        }

        /// <summary>
        /// 获取送货单数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDeliveryNoteEntryById(string SheetId, string branchs)
        {
            DataTable retDt = new DataTable();
            DataSet ds = new DataSet();
            CityDb("").AddStrP("SheetId", SheetId);
            CityDb("").AddStrP("Branchs", branchs);
            // Type "2" selects delivery-note data for the sale.
            CityDb("").AddStrP("Type", "2");
            CityDb("").ExecByOracle("Wcf_Pr_Get_PickUpData");
            ds = CityDb("").GetDateSetBySql("Wcf_Pr_Get_PickUpData");
            if (ds != null && ds.Tables != null)
            {
                retDt = ds.Tables[0];
            }
            return retDt;
        }
        /// <summary>
        /// 获取可兑换商品信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetGiftByIntegralExchange(string vipId, string branchId, string vipClsId, double integral, string strWhere, string itemBrandId, string itemClsId)
        {
            DataSet data = new DataSet();
            DataTable retDt = new DataTable();
            // Parameters go to GetDataSet through a Hashtable, like the approval calls, instead of
            // being queued with AddStrP.
            Hashtable para = new Hashtable();
            para["VipId"] = vipId;
            para["BranchId"] = branchId;
            para["VipClsId"] = vipClsId;
            para["Integral"] = integral;
            para["StrWhere"] = strWhere;
            para["ItemBrandId"] = itemBrandId;
            para["ItemClsId"] = itemClsId;
            // StrWhere, brand and class are passed on unchanged for the procedure to apply.
            data = CityDb("").GetDataSet(para, "Vip_Pr_GetGiftByIntegralExchange");
            if (data != null && data.Tables != null)
            {
                retDt = data.Tables[0];
            }
            return retDt;
        }
        /// <summary>
        /// 积分兑换
        /// </summary>
        /// <returns></returns>
        public static bool IntegralExchange(string branchId, string vipId, double integral, string operId, List<ElleRio.Sheet.IntegralExchangeEntryEntity> giftList)
        {
            // A sheet number of type "VD" is taken before the transaction starts, so a failed
            // exchange still uses up a number.
            CityDb("").AddStrP("SheetType", "VD");
            CityDb("").AddStrP("OperBranchId", branchId);
            CityDb("").AddStrPOut("SheetNo");
            CityDb("").ExecByOracle("sys_pr_get_sheetno");
            // sheetNo becomes the header Id and the SheetId of every line below.
            string sheetNo = BaseUtil.VarToStr(CityDb("").GetOutPValue("SheetNo"));

            string sql = @"INSERT INTO [dbo].[IntegralExChange]
                                ([Id]
                               ,[Type]
                               ,[BranchId]
                               ,[VipId]
                               ,[TotalIntegral]
                               ,[OperId]
                               ,[OperDate]
                               ,[OperBranchId]
                               ,[ApproveOper]
                               ,[ApproveDate] 
                               ,[ApproveFlag] 
                               ,[Memo])
                                 VALUES
                                       (@Id
                                       ,@Type
                                       ,@BranchId
                                       ,@VipId
                                       ,@TotalIntegral
                                       ,@OperId
                                       ,@OperDate
                                       ,@OperBranchId
                                       ,@ApproveOper
                                       ,@ApproveDate 
                                       ,@ApproveFlag
                                       ,@Memo)";

            CityDb("").BeginTrans();
            CityDb("").ClearParameters();
            CityDb("").AddStrP("Id", sheetNo);
            CityDb("").AddStrP("Type", "VD");
            CityDb("").AddStrP("BranchId", branchId);
            CityDb("").AddStrP("VipId", vipId);
            // TotalIntegral is the caller's figure; it is not summed from giftList.
            CityDb("").AddFloatP("TotalIntegral", integral);
            CityDb("").AddStrP("OperId", operId);
            CityDb("").AddDateP("OperDate", DateTime.Now);
            CityDb("").AddStrP("OperBranchId", branchId);
            CityDb("").AddStrP("ApproveOper", operId);
            CityDb("").AddDateP("ApproveDate", DateTime.Now);
            // The exchange is stored already approved by the same operator, and is then passed to
            // the approval procedure within the same transaction.
            CityDb("").AddStrP("ApproveFlag", "1");
            CityDb("").AddStrP("Memo", "门店POS积分兑换生成");
            CityDb("").Exec(sql);

            sql = @"INSERT INTO [dbo].[IntegralExChangeEntry]
                                ([SheetId]
                                ,[Sequence]
                                ,[ItemId]
                                ,[UnitId]
                                ,[Integral]
                                ,[ItemQty])
                                 VALUES
                                       (@SheetId
                                       ,@Sequence
                                       ,@ItemId
                                       ,@UnitId
                                       ,@Integral
                                       ,@ItemQty)";
            CityDb("").ClearParameters();
            // Line sequences start at 1 in giftList order.
            int i = 1;
            foreach (ElleRio.Sheet.IntegralExchangeEntryEntity entity in giftList)
            {
                // As in SetDelivery, the line loop adds parameters without clearing between rows.
                CityDb("").AddStrP("SheetId", sheetNo);
                CityDb("").AddIntP("Sequence", i);
                CityDb("").AddStrP("ItemId", entity.ItemId);
                CityDb("").AddStrP("UnitId", entity.UnitId);
                CityDb("").AddFloatP("Integral", entity.ItemTotalIntegral);
                CityDb("").AddFloatP("ItemQty", entity.ItemQty);
                CityDb("").Exec(sql);
                i++;
            }
            var para = new Hashtable();
            para["SheetId"] = sheetNo;
            // Approval runs inside the transaction, so its failure prevents the commit.
            CityDb("").GetDataSet(para, "Vip_Pr_Approve_IntegralExChange");
            CityDb("").CommitTrans();
            // Returns true whenever it gets here; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Single-sheet recharge: takes a VR sheet number, inserts the header and payment lines,
        /// and updates gift certificates in one transaction. Unlike InsertVipRechargeEntity, it
        /// runs no balance procedure and sends no messages.
        /// </summary>
        public static bool InsertVipRecharge(ElleRio.Sheet.VipRechargeEntity vipRecharge, List<ElleRio.Sheet.VipRechargeEntryEntity> vipRechargeEntryList)
        {
            CityDb("").AddStrP("SheetType", "VR");
            CityDb("").AddStrP("OperBranchId", vipRecharge.BranchId);
            CityDb("").AddStrPOut("SheetNo");
            CityDb("").ExecByOracle("sys_pr_get_sheetno");
            // sheetNo becomes the recharge Id and the SheetId of every payment line.
            string sheetNo = BaseUtil.VarToStr(CityDb("").GetOutPValue("SheetNo"));


            string sqlVipRecharge = @"INSERT INTO [dbo].[VipRecharge]
                               ([Id]
                               ,[Type]
                               ,[BranchId]
                               ,[VipId]
                               ,[Amount]
                               ,[BusinessDate]
                               ,[OperId]
                               ,[OperDate]
                               ,[OperBranchId]
                               ,[Memo]))
                                 VALUES
                                       (@Id
                                       ,@Type
                                       ,@BranchId
                                       ,@VipId
                                       ,@Amount
                                       ,@BusinessDate
                                       ,@OperId
                                       ,@OperDate
                                       ,@OperBranchId 
                                       ,@Memo)";

            CityDb("").BeginTrans();
            CityDb("").ClearParameters();
            CityDb("").AddStrP("Id", sheetNo);
            CityDb("").AddStrP("Type", "VR");
            CityDb("").AddStrP("BranchId", vipRecharge.BranchId);
            CityDb("").AddStrP("VipId", vipRecharge.VipId);
            // Amount is sent as a float; BusinessDate and OperDate pass through VarToDate.
            CityDb("").AddFloatP("Amount", vipRecharge.Amount);
            CityDb("").AddDateP("BusinessDate", BaseUtil.VarToDate(vipRecharge.BusinessDate));
            CityDb("").AddStrP("OperId", vipRecharge.OperId);
            CityDb("").AddDateP("OperDate", BaseUtil.VarToDate(vipRecharge.OperDate));
            CityDb("").AddStrP("OperBranchId", vipRecharge.BranchId);
            CityDb("").AddStrP("Memo", "门店POS会员充值产生");
            CityDb("").Exec(sqlVipRecharge);

            string sqlVipRechargeEntry = @"INSERT INTO [dbo].[VipRechargeEntry]
                                  ([SheetId]
                                   ,[Sequence]
                                   ,[PayWay]
                                   ,[CardId]
                                   ,[CoinId]
                                   ,[ExchangeRate]
                                   ,[PayAmt]
                                   ,[Memo])
                                 VALUES
                                       (@SheetId
                                       ,@Sequence
                                       ,@PayWay
                                       ,@CardId
                                       ,@CoinId
                                       ,@ExchangeRate
                                       ,@PayAmt
                                       ,@Memo)";
            CityDb("").ClearParameters();
            // Payment lines are numbered from 1 in list order, ignoring any Sequence on the
            // entries.
            int i = 1;
            foreach (ElleRio.Sheet.VipRechargeEntryEntity entity in vipRechargeEntryList)
            {
                CityDb("").AddStrP("SheetId", sheetNo);
                CityDb("").AddIntP("Sequence", i);
                CityDb("").AddStrP("PayWay", entity.PayWay);
                CityDb("").AddStrP("CardId", entity.CardId);
                CityDb("").AddStrP("CoinId", entity.CoinId);
                CityDb("").AddFloatP("ExchangeRate", entity.ExchangeRate);
                CityDb("").AddFloatP("PayAmt", entity.PayAmt);
                CityDb("").AddStrP("Memo", "门店pos会员充值产生付款");
                CityDb("").Exec(sqlVipRechargeEntry);
                // Gift-certificate payments ("N") change the certificate's status inside the same
                // transaction.
                if (entity.PayWay == "N")
                {
                    string sql = " update GiftCertificate  set Status='2'  where Id= @CardId";
                    // A negative payment amount reverses the certificate's status to '1' instead
                    // of '2'.
                    if (entity.PayAmt<0)
                    {
                        sql = " update GiftCertificate  set Status='1'  where Id= @CardId";
                    }
                    CityDb("").AddStrP("CardId", entity.CardId);
                    CityDb("").Exec(sql);
                }
                i++;
            }
            // Header, lines and certificate updates commit together.
            CityDb("").CommitTrans();
            return true;
        }

        /// <summary>
        /// 零售单提货
        /// </summary>
        public static string InsertRetailPayInfoByPick(ElleRio.Sheet.RetailEntity entity, string ReceiveBranchId,bool isSendMsg=false ,string SendMsg="")
        {
            // Returns "1" on success, or the exception message after a rollback, instead of
            // throwing.
            string ret = "0";
            try
            {
                // The indent state update, the payment or message step and the indent approval
                // share one transaction.
                CityDb("").BeginTrans();
                // UpdateIndentState receives state "1" together with the entity.
                BaseInfoServ.UpdateIndentState(entity.Id, "1", entity);

                // When payment lines are present, they go through the normal payment path. Without
                // them, only the optional "Cost" message is written, and its errors are logged and
                // ignored.
                if (entity.RetailPayDetails != null)
                {
                    // SendMsg passes through as the memo of the Cost message written inside
                    // InsertRetailPayInfo.
                    InsertRetailPayInfo(entity, SendMsg);
                }
                else
                {
                    try
                    {
                        // Without payment lines, the Cost message is written only when isSendMsg
                        // is true; with payment lines, InsertRetailPayInfo may write it whatever
                        // isSendMsg is.
                        if (isSendMsg)
                        {
                            if (!string.IsNullOrEmpty(entity.VipId))
                            {
                                string cardBalance = string.Empty;
                                double balance = 0;
                                string vipClsId = string.Empty;
                                string openId = string.Empty;
                                string sqlVip = "select EncryptBalance,CardFlag,VipClsId,Other3 from Vip where Id=" + SqlUtil.GetSQLValue(entity.VipId);
                                DataSet dsVip = CityDb("").GetDateSetByText(sqlVip);
                                DataTable dtVip = dsVip.Tables[0];
                                if (dtVip.Rows.Count == 1)
                                {
                                    cardBalance = BaseUtil.VarToStr(dtVip.Rows[0]["EncryptBalance"]);
                                    balance = BaseUtil.VarToFloat(StreamUtil.Decrypt(cardBalance, "YOUR_KEY"));
                                    vipClsId = BaseUtil.VarToStr(dtVip.Rows[0]["VipClsId"]);
                                    openId = BaseUtil.VarToStr(dtVip.Rows[0]["Other3"]);
                                }

                                if (!string.IsNullOrEmpty(openId))
                                {
                                    // Same Cost message layout as in InsertRetailPayInfo, with
                                    // SendMsg as the memo.
                                    string sql = string.Format(@" insert into kmmicro_t_vip_message(ID,Type,CardNo,CardType,Amount,BranchName,BranchNo,CreateTime,Status,Memo,OrderId,Balance,OpenId)
                            values (NEWID(),'Cost','{0}','{1}',{2},'{3}','{3}',getdate(),0,'{7}','{4}',{5},'{6}');", EscapeSql(entity.VipId), EscapeSql(vipClsId), entity.Amount, EscapeSql(entity.BranchId), EscapeSql(entity.Id), balance, EscapeSql(openId), EscapeSql(SendMsg));
                                    CityDb("").Exec(sql);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in the message step are logged and ignored, so the approval below
                        // still runs.
                        LogProvider.WriterLog(typeof(ShopSheetServ), "更新送货单标识", "更新送货单标识", "发送会员消息Cost：" + ex.Message, "");
                    }
                }
                // Approval receives the sheet id, the retail voucher id and the branch where the
                // goods are picked up.
                Hashtable para = new Hashtable();
                para["SheetId"] = entity.Id;
                para["VoucherIdByRetail"] = entity.VoucherId;
                para["ExtractBranchId"] = ReceiveBranchId;
                CityDb("").GetDataSet(para, "Rm_Pr_Approve_Indent_sale");
                // ret is set before the commit; if CommitTrans throws, the catch replaces it with
                // the message.
                ret = "1";
                CityDb("").CommitTrans();
            }
            catch (Exception ex)
            {
                CityDb("").RollBackTrans();
                // Callers compare the result with "1"; any other string is an error message.
                ret = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 差异调整单
        /// </summary>
        /// <param name="ReturnAmtIdNum"></param>
        public static void UpdateStateByReturnId(string ReturnAmtIdNum)
        {
            try
            {

                // Delegates entirely to BaseInfoServ.UpdateStateByReturnId; no transaction is
                // opened here.
                BaseInfoServ.UpdateStateByReturnId(ReturnAmtIdNum);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 零钱返还
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="SmallChange"></param>
        /// <param name="OperId"></param>
        public static void ReturnSmallChangeByVipId(string vipId, double SmallChange, string OperId, string BranchId)
        {
            try
            {
                string encryptSmallChange = "";
                // The stored small change is encrypted text, read by member id.
                encryptSmallChange = BaseUtil.VarToStr(CityDb("").GetScalar("select SmallChange from Vip where Id=" + SqlUtil.GetSQLValue(vipId)));
                //获得解密后的电子零钱后进行计算
                encryptSmallChange = StreamUtil.Decrypt(encryptSmallChange, "YOUR_KEY");
                // The change is subtracted: stored 20.00, returning 7.50 gives 12.50, and a
                // negative argument increases the small change.
                double smallChange = BaseUtil.VarToFloat((BaseUtil.VarToFloat(encryptSmallChange) - SmallChange).ToString("f2"));
                string BalanceSmallChangeStr = StreamUtil.Encrypt(smallChange.ToString(), "YOUR_KEY");

                // The procedure receives the change, the new plain value and its encrypted form;
                // no transaction is opened here.
                CityDb("").AddStrP("vipId", vipId);
                CityDb("").AddFloatP("SmallChange", SmallChange);//变动量
                CityDb("").AddFloatP("BalanceSmallChange", smallChange);//电子零钱金额变动后的数
                CityDb("").AddStrP("BalanceSmallChangeStr", BalanceSmallChangeStr);//加密后电子零钱金额变动后的数
                CityDb("").AddStrP("OperId", OperId);
                CityDb("").AddStrP("BranchId", BranchId);

                CityDb("").ExecByOracle("WCF_Pr_Vip_ReturnSmallChange");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 更新单据号
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetSheetIdServ(string key)
        {
            // The key must hold three ';'-separated parts: branch id, date, then the year-month
            // code. Fewer parts throw an IndexOutOfRangeException.
            string[] arrKey = key.Split(';');
            // Example: branch 0001 with code 7 gives the pattern 'RT0001______7____%'.
            string strBranchId = arrKey[0];
            string strDate = arrKey[1];
            string strYM = arrKey[2];

            string newSheetId = "";

            // Finds the highest existing Retail id for that branch and code whose characters 6 to
            // 11 are not later than the given date.
            string strSql = string.Format(
                                                    @" select max(Id) 
                                              from Retail 
                                             where Id like 'RT{0}______{1}____%' 
                                                   and SUBSTRING(Id,6,6) <='{2}' ", EscapeSql(strBranchId), EscapeSql(strYM), EscapeSql(strDate));

            // A one-character code expects 16-character ids and a two-character code expects 17.
            // Other lengths add no length filter.
            if (strYM.Length == 1)
            {
                // A one-character code adds the 16-character length filter.
                strSql += ' ' + "  and len(LTRIM(RTRIM( Id ))) =16  ";
            }
            if (strYM.Length == 2)
            {
                strSql += ' ' + "  and len(LTRIM(RTRIM( Id ))) =17  ";
            }

            // max(Id) compares as text, so the highest id is the last in character order.
            newSheetId = BaseUtil.VarToStr(CityDb("").GetScalar(strSql));
            return newSheetId;
        }

        /// <summary>
        /// Returns the System_Version_SQL value from SysSetting as text.
        /// </summary>
        public static string GetSqlVersionService()
        {
            string ret = "";
            string sql = string.Format(
                                            @" select Value  
                                              from SysSetting 
                                             where Id = 'System_Version_SQL' ");
            ret = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
            return ret;
        }

        /// <summary>
        /// Finds the highest VipRecharge id that starts with 'VR' followed by the key.
        /// </summary>
        public static string GetVipPrintServ(string key)
        {
            string newVipPring = "";

            string strSql = string.Format(@" select max(Id) from VipRecharge 
                                             where Id like 'VR{0}%' ", EscapeSql(key));

            // The key must be at least 9 characters long. The rest after position 9 decides the
            // expected id length, 16 or 17.
            string strDate = key.Substring(9, key.Length - 9);
            if (strDate.Length == 1)
            {
                strSql += ' ' + "  and len(LTRIM(RTRIM( Id ))) =16  ";
            }
            if (strDate.Length == 2)
            {
                strSql += ' ' + "  and len(LTRIM(RTRIM( Id ))) =17  ";
            }

            // As in GetSheetIdServ, max compares ids as text.
            newVipPring = BaseUtil.VarToStr(CityDb("").GetScalar(strSql));
            return newVipPring;
        }

        /// <summary>
        /// 新货自动生成单号
        /// </summary>
        /// <param name="maxFlowId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public static string GetIncrementItemId(Dictionary<string, int> maxFlowId, string branchId)
        {
            string returnStr = "";
            try
            {
                string strwhere = " ";
                string strsql = "";
                int i = 1;
                // Dictionary order decides which tables come before and after "ItemBranch".
                foreach (KeyValuePair<string, int> kvp in maxFlowId)
                {
                    // Once the "ItemBranch" key is seen, the branch filter stays set for every
                    // table processed after it.
                    if (kvp.Key == "ItemBranch") strwhere = " and BranchId='" + EscapeSql(branchId) + "'";
                    // Example: {Item: 10, ItemBranch: 4} builds a first part over ItemTracing with
                    // FlowId>10, then adds an ISNULL part over ItemBranchTracing with FlowId>4 and
                    // the branch filter.
                    if (i == 1)
                    {
                        // Builds one scalar expression that joins the quoted ItemIds added after
                        // each table's FlowId. Tracing tables after the first are appended with
                        // ISNULL, so an empty table adds nothing.
                        strsql = "select  STUFF((SELECT ',''' + rtrim(ItemId)+'''' FROM [" + kvp.Key.Replace("]", "]]") + "Tracing]  subTitle WHERE Func='A' AND FlowId>" + kvp.Value + strwhere + "  FOR XML PATH('')),1,1,'')";
                    }
                    else
                        strsql = strsql + "+ISNULL((select  STUFF((SELECT ',''' + rtrim(ItemId)+'''' FROM [" + kvp.Key.Replace("]", "]]") + "Tracing]  subTitle WHERE Func='A' AND FlowId>" + kvp.Value + strwhere + "  FOR XML PATH('')),1,1,'')),'')";
                    i++;
                }
                // The result is the concatenated text of the built expression, converted with
                // ToString.
                returnStr = CityDb("").GetScalar(strsql).ToString();
            }
            catch (Exception ex)
            {
                // Logs the error with its stack trace before rethrowing.
                LogProvider.WriterLog(typeof(ShopSheetServ), "GetIncrementItemId", "maxFlowId", ex.Message, ex.StackTrace);
                throw ex;
            }
            return returnStr;
        }

        public static DataSet RetailIndentInfo(string RetailId)
        {
            DataSet retDs = new DataSet();
            string headerSql = string.Format(@"SELECT Id,
                                                   BranchId,
                                                   VoucherId,
	                                               OperDate,
	                                               OrderAmt,
	                                               ReceivalAmt,
	                                               VipId,
                                                   State
	                                          FROM RetailIndent 
                                             WHERE VoucherId='{0}' ", EscapeSql(RetailId));

            // Lines are found through their header's VoucherId, the same key as the header query.
            string entrySql = string.Format(@"SELECT C.Id AS ItemId,
	                                         C.Name AS ItemName,
	                                         C.Barcode AS Barcode,
	                                         D.Name AS UnitName,
	                                         B.ActualQty AS ActualQty,
	                                         B.OriginalPrice AS OriginalPrice,
	                                         B.ActualPrice AS ActualPrice,
	                                         B.AssistantId AS AssistantId 
	                                    FROM RetailIndentEntry B   
	                               left JOIN Item C on b.ItemId = c.Id
	                              INNER JOIN Unit D on C.UnitId = d.Id
	                              INNER JOIN RetailIndent E ON b.SheetId = E.Id 
	                                   WHERE E.VoucherId='{0}'", EscapeSql(RetailId));

            // The two queries run as one batch, so the DataSet holds the header table first and
            // the lines second.
            string sql = headerSql + entrySql;

            try
            {
                // The result holds the header rows in Tables[0] and the lines in Tables[1].
                retDs = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return retDs;
        }

        public static DataSet RetailIndentO2OInfo(string O2OId)
        {
            DataSet retDs = new DataSet();

            // The subquery must return at most one Retail id; several Retail rows with the same
            // O2oOrderno make the = comparison raise an error.
            string headerSql = string.Format(@"select * from RetailIndent where
                                               VoucherId=(select ID from Retail where O2oOrderno='{0}')  ", EscapeSql(O2OId));

            // Lines are reached through RetailIndent and Retail by the same O2oOrderno.
            string entrySql = string.Format(@"select a.SheetId,a.ItemId,b.Name as ItemName,b.Barcode,c.name as UnitName,a.ActualQty,a.OriginalPrice,a.ActualPrice,a.SubAmt,a.AssistantId
                from RetailIndentEntry a
                inner join Item b on  a.ItemId=b.Id
                inner join Unit c on  b.UnitId=c.Id
                inner join RetailIndent d on d.Id=a.SheetId 
                inner join Retail e on d.VoucherId=e.Id              
                where  e.O2oOrderno='{0}' ", EscapeSql(O2OId));


            string sql = headerSql + entrySql;

            try
            {
                // As in RetailIndentInfo, the headers come first and the lines second.
                retDs = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return retDs;
        }

        public static DataSet GetOnLineDelivery(string branchId)
        {
            DataSet data = null;
            try
            {
                // Online delivery rows for one branch come from WCF_Pr_Get_OnLineDelivery.
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_OnLineDelivery");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        public static DataSet GetOnLineRetailIndent(string branchId)
        {
            DataSet data = null;
            try
            {
                // Online pre-order rows for one branch come from WCF_Pr_Get_OnLineRetailIndent.
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_OnLineRetailIndent");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }

        public static DataSet GetOnLineOrder(string branchId)
        {
            DataSet data = null;
            try
            {
                // Online order rows for one branch come from WCF_Pr_Get_OnLineOrder.
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_OnLineOrder");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }
        /// <summary>
        /// 小店取消订单表
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public static DataSet GetRefundOnLineOrder(string branchId)
        {
            DataSet data = null;
            try
            {
                // Cancelled online orders for one branch come from WCF_Pr_Get_OnLineRefundOrder.
                CityDb("").AddStrP("BranchId", branchId);
                data = CityDb("").GetDateSetBySql("WCF_Pr_Get_OnLineRefundOrder");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return data;
        }


        public static ElleRio.Sheet.RetailEntity GetRetailEntityById(string Id)
        {

            // The entity is returned even when no row matches, so callers test Id rather than
            // null.
            ElleRio.Sheet.RetailEntity entity = new ElleRio.Sheet.RetailEntity();
            string sqlRetail=@" select [Id] ,
                                     [Type]  ,
                                     [BranchId]  ,
                                     [SellWay] ,
                                     [VoucherId]  ,
                                     [Amount]  ,
                                     [SheetIntegralAmt] ,
                                     [EarnedReward] ,
                                     [CrmReceiptNo] ,
                                     [TicketChangedFlag] ,
                                     [ShiftId] ,
                                     [BusinessDate]  ,
                                     [VipId]  ,
                                     [OperId]  ,
                                     [OperDate]  ,
                                     [OperBranchId] ,
                                     [Memo] ,
                                     [TransFlag]  ,
                                     [SheetFlag]  ,
                                     [UniquenessStr] ,
                                     O2oOrderno 
                                from retail where Id= '" + EscapeSql(Id)  +"' ";
            // Each reader is disposed before the next query opens another.
            using (IDataReader readerRetail = CityDb("").GetReader(sqlRetail))
            {
                // If several rows share the Id, the values of the last row read remain.
                while (readerRetail.Read())
                {
                    
                    entity.Id = BaseUtil.VarToStr(readerRetail["Id"]); 
                    entity.Type = BaseUtil.VarToStr(readerRetail["Type"]); 
                    entity.BranchId = BaseUtil.VarToStr(readerRetail["BranchId"]); 
                    entity.SellWay = BaseUtil.VarToStr(readerRetail["SellWay"]); 
                    entity.VoucherId = BaseUtil.VarToStr(readerRetail["VoucherId"]); 
                    entity.Amount = BaseUtil.VarToFloat(readerRetail["Amount"]); 
                    entity.SheetIntegralAmt = BaseUtil.VarToFloat(readerRetail["SheetIntegralAmt"]);
                    entity.EarnedReward = BaseUtil.VarToFloat(readerRetail["EarnedReward"]); 
                    entity.CrmReceiptNo = BaseUtil.VarToStr(readerRetail["CrmReceiptNo"]); 
                    entity.TicketChangedFlag = BaseUtil.VarToStr(readerRetail["TicketChangedFlag"]); 
                    entity.ShiftId = BaseUtil.VarToStr(readerRetail["ShiftId"]); 
                    entity.BusinessDate = BaseUtil.VarToStr(readerRetail["BusinessDate"]); 
                    entity.VipId = BaseUtil.VarToStr(readerRetail["VipId"]);
                    entity.OperId = BaseUtil.VarToStr(readerRetail["OperId"]);
                    entity.OperDate = BaseUtil.VarToStr(readerRetail["OperDate"]); 
                    entity.OperBranchId = BaseUtil.VarToStr(readerRetail["OperBranchId"]);
                    entity.Memo = BaseUtil.VarToStr(readerRetail["Memo"]); 
                    entity.UniquenessStr = BaseUtil.VarToStr(readerRetail["UniquenessStr"]); 
                    entity.O2oOrderno = BaseUtil.VarToStr(readerRetail["O2oOrderno"]);
                                                                 
                                                                 
                }
            }

            // The entity is never null, so this test relies on Id staying unset when no Retail row
            // was read.
            if (entity != null && entity.Id != null)
            {
                string sqlRetailEntry = "select FlowId,"+
                                       @"SheetId," +
                                       @"Sequence," +
                                       @"ItemId," +
                                       @"ActualQty," +
                                       @"OriginalPrice," +
                                       @"ActualPrice," +
                                       @"SubAmt," +
                                       @"AssistantId," +
                                       @"CommissionAmt," +
                                       @"PromotionFlag," +
                                       @"PromotionSheet," +
                                       @"TaxRate," +
                                       @"Memo," +
                                       @"InvoiceFlag," +
                                       @"CommisionOper," +
                                       @"PickUpType," +
                                      
                                       @"Deliverybranchid," +
                                       @"Barcode," +
                                       @"UnitFactor" +
	                                   @" from RetailEntry where SheetId= '" + EscapeSql(entity.Id) +"' ";
                using (IDataReader readerRetailEntry = CityDb("").GetReader(sqlRetailEntry))
                {
                    List<ElleRio.Sheet.RetailEntryEntity> retailEntryDetails = new List<ElleRio.Sheet.RetailEntryEntity>();
                    while (readerRetailEntry.Read())
                    {
                        ElleRio.Sheet.RetailEntryEntity entryEntity = new ElleRio.Sheet.RetailEntryEntity();
                        // Each line takes the header's Id, whatever SheetId the stored line holds.
                        entryEntity.SheetId = entity.Id;
                        entryEntity.Sequence = BaseUtil.VarToInt(readerRetailEntry["Sequence"]); 
                        entryEntity.ItemId =  BaseUtil.VarToStr(readerRetailEntry["ItemId"]); 
                        entryEntity.Barcode = BaseUtil.VarToStr(readerRetailEntry["BarCode"]);
                        entryEntity.ActualQty = BaseUtil.VarToFloat(readerRetailEntry["ActualQty"]);
                        entryEntity.OriginalPrice = BaseUtil.VarToFloat(readerRetailEntry["OriginalPrice"]); 
                        entryEntity.ActualPrice = BaseUtil.VarToFloat(readerRetailEntry["ActualPrice"]);
                        entryEntity.SubAmt = BaseUtil.VarToFloat(readerRetailEntry["SubAmt"]); 
                        entryEntity.CommissionAmt = BaseUtil.VarToStr(readerRetailEntry["CommissionAmt"]);
                        entryEntity.PromotionFlag = BaseUtil.VarToStr(readerRetailEntry["PromotionFlag"]); 
                        entryEntity.PromotionSheet = BaseUtil.VarToStr(readerRetailEntry["PromotionSheet"]);
                        // InvoiceFlag and Memo are always reset to fixed values, not read from the
                        // stored line.
                        entryEntity.InvoiceFlag = "0"; 
                        entryEntity.UnitFactor = BaseUtil.VarToFloat(readerRetailEntry["UnitFactor"]);
                        entryEntity.PickUpType = BaseUtil.VarToStr(readerRetailEntry["PickUpType"]);
                        // PromotionFlag is assigned a second time from the same column, so the
                        // value matches the earlier assignment.
                        entryEntity.PromotionFlag = BaseUtil.VarToStr(readerRetailEntry["PromotionFlag"]); 

                        entryEntity.DeliveryBranchId = BaseUtil.VarToStr(readerRetailEntry["DeliveryBranchId"]);
                        entryEntity.TaxRate = BaseUtil.VarToStr(readerRetailEntry["TaxRate"]); 


                        entryEntity.Memo = "";
                        entryEntity.CommisionOper = BaseUtil.VarToStr(readerRetailEntry["CommisionOper"]);
                        

                        retailEntryDetails.Add(entryEntity);
                    }
                    // Details is replaced with the lines read; a sheet with no lines gets an empty
                    // list.
                    entity.Details = retailEntryDetails;
                }
            }
            if (entity != null && entity.Id != null)
            {
                // Only SheetId, PayWay, CardId and PayAmt are read, and PayAmt stays a string.
                string sqlRetailPay = "select  " +
                                        @"SheetId," +
                                        @"PayWay," +
                                        @"CardId," +
                                        @"PayAmt" +
                                        @"	                            from RetailPay where SheetId= '" + EscapeSql(entity.Id) + "' ";
                using (IDataReader readerRetailPay = CityDb("").GetReader(sqlRetailPay))
                {
                    List<ElleRio.Sheet.RetailPayEntity> retailPayDetails = new List<ElleRio.Sheet.RetailPayEntity>();
                    while (readerRetailPay.Read())
                    {
                        ElleRio.Sheet.RetailPayEntity payEntity = new ElleRio.Sheet.RetailPayEntity();
                        payEntity.SheetId = entity.Id;
                        // PayWay is trimmed so tests such as == "E" match a padded stored value.
                        payEntity.PayWay = BaseUtil.VarToStr(readerRetailPay["PayWay"]).Trim();
                        payEntity.CardId = BaseUtil.VarToStr(readerRetailPay["CardId"]); 
                        payEntity.PayAmt = BaseUtil.VarToStr(readerRetailPay["PayAmt"]); 
                        
                        retailPayDetails.Add(payEntity);
                    }
                    // RetailPayDetails is replaced with the rows read, or an empty list when none
                    // exist.
                    entity.RetailPayDetails = retailPayDetails;
                }
            }

            // Returns header, lines and payments read in three separate queries with no
            // transaction around them.
            return entity;
        }
    }
}
