/*
 * Saves business sheets to the database as single T-SQL batches run through CityDb(): a delivery
 * return request, a transfer out, a transfer in, a stock adjustment and a price adjustment. It
 * also has a purchase-price lookup and two stored-value card helpers. Each sheet method walks its
 * detail list to build per-line INSERT text, appends the header INSERT and, for four of the five
 * sheets, an approval procedure call. It then executes the whole text once, between BeginTrans and
 * CommitTrans. Batch variables such as @Amounts carry the line totals into the header, so the line
 * text must come before the header text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using ElleRio.Stock;
using Quanerel.Core;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// 添加退货申请单保存并审核
        /// </summary>
        /// <param name="deliveryReturnRequest"></param>
        /// <returns></returns>
        public static bool SaveAndApproveDeliveryReturnRequest(DeliveryReturnRequest deliveryReturnRequest, List<SheetDetail> sheetDetailList)
        {
            // The method either returns true after CommitTrans or rolls back and rethrows, because
            // flag is set only after the commit and the catch block rethrows.
            bool flag = false;
            /** 开始事务 */
            CityDb().BeginTrans();
            try
            {
                // Collects the SQL for all lines; nothing runs until the complete batch reaches
                // Exec, because the @ variables declared at the top exist only within that one
                // batch.
                StringBuilder sbEntrySql = new StringBuilder();
                //单品档案明细
                int sequence = 1;
                // Sequence starts at 1 and advances once per SheetDetail, whatever number of
                // CSItemSheetEntry rows the detail adds, so three details get sequences 1, 2 and
                // 3.
                foreach (SheetDetail detail in sheetDetailList)
                {
                    // A null ListCsItemDetail is handled the same as an empty one: the detail goes
                    // straight to its line insert.
                    if (detail.ListCsItemDetail != null && detail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemDetail in detail.ListCsItemDetail)
                        {
                            // One CSItemSheetEntry row is written per sub-row, keyed by sheet type
                            // 'DQ' and this sheet's Id together with item, colour and size ids.
                            sbEntrySql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                               "DQ", EscapeSqlText(deliveryReturnRequest.Id), EscapeSqlText(csItemDetail.ItemId), EscapeSqlText(csItemDetail.CsColorId), EscapeSqlText(csItemDetail.CsSizeId), EscapeSqlText(csItemDetail.ActualQty));
                            sbEntrySql.AppendLine(" ");
                        }
                    }
                    // For each line, the delivery price procedure fills @ActualPrice, with null
                    // turned into 0. The Item row supplies unit, factor, tax rate and retail
                    // price. @Amount = round(factor × qty × price, 2) is then added to @Amounts.
                    // Example: factor 6, qty 2, price 3.5 gives ActualQty 12 and SubAmt 42.00.
                    // ItemQty appears unquoted in the arithmetic, so its text must be a plain
                    // number for the batch to run.
                    sbEntrySql.AppendFormat(@"   exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'DQ','{4}','','{2}',@ActualPrice out 
                                                  set @ActualPrice = ISNULL(@ActualPrice,0)
                                                  select @UnitId = item.DeliveryUnit,
                                                         @DeliveryUnitFactor = item.DeliveryUnitFactor,
                                                         @Amount = round((item.DeliveryUnitFactor*{3}*@ActualPrice),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate,
                                                         @RetailPrice = item.RetailPrice
                                                    from dbo.Item  
                                                   where item.Id='{2}'   
                                                     set @Amounts = @Amounts + @Amount 
                                                insert into DeliveryReturnRequestEntry ( SheetId , Sequence , ItemId , UnitId , ReturnQty , UnitFactor , ActualQty , ActualPrice ,RetailPrice ,
                                                       SubAmt , TaxRate , Memo ,CsItemJSON)
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice, @RetailPrice,
                                                       @Amount,@PurchaseTaxRate,'','{5}')  
                                                        ", EscapeSqlText(deliveryReturnRequest.Id), sequence, EscapeSqlText(detail.ItemId), EscapeSqlText(detail.ItemQty)
                                                        , EscapeSqlText(deliveryReturnRequest.BranchId), EscapeSqlText(detail.CsItemJSON));
                    // The trailing space and newline keep the next appended statement from running
                    // into this one.
                    sbEntrySql.AppendLine(" ");
                    sequence++;
                }

                // The header insert reads @Amounts, so it gets the full total only because it is
                // appended after every line's SQL. OperDate and ApproveDate come from the server
                // clock, and the three cancel columns start as empty strings.
                string sheetSql = string.Format(@"
                insert into DeliveryReturnRequest
                            ( Id , Type , BranchId, DCBranchId , ValidityDate ,SalesMan , ReasonId ,Amount ,
                                OperId , OperDate , OperBranchId , ApproveOper , ApproveDate ,  ApproveFlag , EffectFlag ,
                                StageId , Memo , VoucherId , DocumentSummaryId , CancelOper , CancelDate ,CancelReason
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}','{6}',@Amounts,
                             '{7}',getdate(),'{8}','{9}',getdate(),'{10}','{11}',
                             '{12}','{13}','{14}','{15}','','','')",
                            EscapeSqlText(deliveryReturnRequest.Id), EscapeSqlText(deliveryReturnRequest.Type), EscapeSqlText(deliveryReturnRequest.BranchId), EscapeSqlText(deliveryReturnRequest.DCBranchId), EscapeSqlText(deliveryReturnRequest.ValidityDate), EscapeSqlText(deliveryReturnRequest.SalesMan), EscapeSqlText(deliveryReturnRequest.ReasonId),
                            EscapeSqlText(deliveryReturnRequest.OperId), EscapeSqlText(deliveryReturnRequest.OperBranchId), EscapeSqlText(deliveryReturnRequest.ApproveOper), EscapeSqlText(deliveryReturnRequest.ApproveFlag), EscapeSqlText(deliveryReturnRequest.EffectFlag),
                            EscapeSqlText(deliveryReturnRequest.StageId), EscapeSqlText(deliveryReturnRequest.Memo), EscapeSqlText(deliveryReturnRequest.VoucherId), EscapeSqlText(deliveryReturnRequest.DocumentSummaryId));
                // Declares the shared variables once and zeroes @Amounts ahead of the line
                // statements, which reuse them for every line. No approval procedure is appended
                // for this sheet: the header simply stores the caller's ApproveFlag and
                // EffectFlag.
                string sqlText = " declare @Amounts numeric(14,4),\r\n"
                                    + "                                        @Amount numeric(14,4),\r\n"
                                    + "                                        @UnitId char(4),\r\n"
                                    + "                                        @DeliveryUnitFactor numeric(6,2),\r\n"
                                    + "                                        @ActualPrice numeric(12,4),\r\n"
                                    + "                                        @PurchaseTaxRate numeric(5,4),\r\n"
                                    + "                                        @RetailPrice numeric(12,4) \r\n"
                                    + "                                    set @Amounts = 0 \r\n"
                                    + "                              " + sbEntrySql.ToString() + sheetSql + " ";
                // The whole sheet is sent as one command; if Exec throws, the catch block rolls
                // back the transaction and rethrows.
                CityDb().Exec(sqlText);
                /** 提交事务 */
                CityDb().CommitTrans();
                flag = true;
            }
            catch (Exception ex)
            {
                /** 回滚事务 */
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }
        /// <summary>
        /// 获取商品进价
        /// </summary>
        /// <param name="itemId">商品编码</param>
        /// <returns>result</returns>
        public static double GetItemPurchasePrice(string sheetType, string supplierId, string branchId, string itemId, string barCode)
        {
            // Any exception, including a missing result row, yields 0, which is the same value a
            // zero purchase price would return.
            try
            {
                DataSet ds = new DataSet();
                DataTable dtResult = new DataTable();
                StringBuilder stmp = new StringBuilder();
                // All five arguments go to the scalar function Bi_Fn_Get_Item_PurchasePrice, which
                // decides the price; this method only reads back what it returns.
                stmp.AppendFormat(" set @PurchasePrice = dbo.Bi_Fn_Get_Item_PurchasePrice ('{0}','{1}','{2}','{3}','{4}') "
                    , EscapeSqlText(sheetType), EscapeSqlText(supplierId), EscapeSqlText(branchId), EscapeSqlText(itemId), EscapeSqlText(barCode));
                stmp.AppendLine(" select @PurchasePrice as 'PurchasePrice' ");
                // @PurchasePrice starts at 0, and the batch ends by selecting it, giving a
                // one-row, one-column result named PurchasePrice.
                string sqlText = " declare @PurchasePrice numeric(14,4)\r\n"
                                    + "                                    set @PurchasePrice = 0 \r\n"
                                    + "                              " + stmp.ToString() + " ";
                ds = CityDb().GetDateSetByText(sqlText);
                // When the DataSet is null, dtResult stays an empty table, and the Rows[0] access
                // below throws into the catch, giving 0.
                if (ds != null && ds.Tables != null)
                {
                    // The last table is taken because the SELECT of @PurchasePrice is the final
                    // statement in the batch.
                    dtResult = ds.Tables[ds.Tables.Count - 1];
                }
                return BaseUtil.VarToFloat(dtResult.Rows[0]["PurchasePrice"]);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 添加调出单保存并审核
        /// </summary>
        /// <param name="transferOut"></param>
        /// <returns></returns>
        public static bool SaveAndApproveTransferOut(DeliveryMaster transferOut, List<SheetDetail> sheetDetailList)
        {
            // Uses the same save pattern as the return request, with sheet type 'TB',
            // DeliveryEntry lines and the Delivery header. A final call to Dm_Pr_Approve_Delivery
            // runs in the same batch and transaction.
            bool flag = false;
            /** 开始事务 */
            CityDb().BeginTrans();
            try
            {
                StringBuilder sbEntrySql = new StringBuilder();
                //单品档案明细
                int sequence = 1;
                // Each detail yields one DeliveryEntry row. SubAmt uses the delivery price and
                // CRetailSubAmt uses the retail price, both computed as round(factor × qty ×
                // price, 2). Example: factor 10, qty 3, retail 1.25 gives CRetailSubAmt 37.50.
                foreach (SheetDetail detail in sheetDetailList)
                {
                    if (detail.ListCsItemDetail != null && detail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemDetail in detail.ListCsItemDetail)
                        {
                            // Sub-rows are stored under sheet type 'TB' and the transfer-out Id.
                            sbEntrySql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                               "TB", EscapeSqlText(transferOut.Id), EscapeSqlText(csItemDetail.ItemId), EscapeSqlText(csItemDetail.CsColorId), EscapeSqlText(csItemDetail.CsSizeId), EscapeSqlText(csItemDetail.ActualQty));
                            sbEntrySql.AppendLine(" ");
                        }
                    }
                    // Chooses the price call by branch data. If BranchId has Property '8' and
                    // DCBranchId has DeliveryFlag '0', it uses type 'TB' with (BranchId,
                    // DCBranchId). Else, if DCBranchId has Property '8', it uses 'DS' with the two
                    // branches swapped. Otherwise it uses 'DS' with (BranchId, DCBranchId).
                    // @EnquiryQty is reset to 0 before its SELECT, because a SELECT matching no
                    // row leaves the variable unchanged.
                    sbEntrySql.AppendFormat(@" if((select Property from Branch where Id = '{5}') = '8' and (select DeliveryFlag from Branch where Id = '{4}') = '0')
                                                begin
                                                    exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'TB','{5}','{4}','{2}',@ActualPrice output
                                                end
                                                else if((select Property from Branch where Id = '{4}') = '8')
                                                begin
	                                                exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'DS','{4}','{5}','{2}',@ActualPrice output
                                                end
                                                else
                                                begin
                                                    exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'DS','{5}','{4}','{2}',@ActualPrice output
                                                end
                                                set @ActualPrice = ISNULL(@ActualPrice,0)
    
                                                select  @UnitId = item.DeliveryUnit,
                                                        @DeliveryUnitFactor = item.DeliveryUnitFactor,
                                                        @Amount = round((item.DeliveryUnitFactor*{3}*@ActualPrice),2),
                                                        @PurchaseTaxRate = item.PurchaseTaxRate,
                                                        @RetailPrice = item.RetailPrice
                                                from dbo.Item  
                                                where item.Id='{2}'
                                                
                                                set @EnquiryQty = 0
                                                select @EnquiryQty = EnquiryQty from #EnquiryRequestEntry where ItemId = '{2}'
   
                                                set @Amounts = @Amounts + @Amount 
                                                insert into DeliveryEntry ( SheetId , Sequence , ItemId , UnitId , DeliveryQty , UnitFactor , ActualQty , ActualPrice ,RetailPrice,CRetailSubAmt,
                                                       SubAmt ,TaxRate,EnquiryQty,Memo,CsItemJSON)
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice,@RetailPrice,  round((@DeliveryUnitFactor*{3}*@RetailPrice),2),
                                                       @Amount,@PurchaseTaxRate,@EnquiryQty,'','{6}')  
                                                        ", EscapeSqlText(transferOut.Id), sequence, EscapeSqlText(detail.ItemId), EscapeSqlText(detail.ItemQty)
                                                        , EscapeSqlText(transferOut.DCBranchId), EscapeSqlText(transferOut.BranchId), EscapeSqlText(detail.CsItemJSON));
                    sbEntrySql.AppendLine(" ");
                    sequence++;
                }

                // The Delivery header takes its Amount from @Amounts and starts LoadingFlag,
                // PrintCount and RedState at '0'.
                string sheetSql = string.Format(@"
                insert into Delivery
                            ( Id , Type , IOFlag, BranchId , DCBranchId ,VoucherId , Amount ,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              StageId , Memo,LoadingFlag,PrintCount,RedState
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}',@Amounts,
                             '{7}',getdate(),'{8}','{9}',getdate(),'{10}',
                             '{11}', '{12}','0','0','0')",
                              EscapeSqlText(transferOut.Id), EscapeSqlText(transferOut.Type), EscapeSqlText(transferOut.IOFlag), EscapeSqlText(transferOut.BranchId), EscapeSqlText(transferOut.DCBranchId), EscapeSqlText(transferOut.VoucherId)
                            , EscapeSqlText(transferOut.Amount), EscapeSqlText(transferOut.OperId), EscapeSqlText(transferOut.OperBranchId), EscapeSqlText(transferOut.ApproveOper)
                            , EscapeSqlText(transferOut.ApproveFlag), EscapeSqlText(transferOut.StageId), EscapeSqlText(transferOut.Memo));
                // Approval is appended last, so Dm_Pr_Approve_Delivery runs only after the header
                // and every line have been inserted.
                string approveSql = string.Format(@" exec Dm_Pr_Approve_Delivery '{0}' ", EscapeSqlText(transferOut.Id));

                // Copies the enquiry lines of the sheet named by VoucherId into a temp table
                // indexed on ItemId. It must come before the line SQL, which reads EnquiryQty from
                // it. When no enquiry rows match, the table is empty and every line gets
                // EnquiryQty 0.
                string enquirySql = string.Format(@"  SELECT ItemId,EnquiryQty INTO #EnquiryRequestEntry FROM dbo.EnquiryRequestEntry WHERE SheetId='{0}'
                    CREATE CLUSTERED INDEX [IX_AddDate] ON #EnquiryRequestEntry
                    (
	                    ItemId ASC
                    ) ", EscapeSqlText(transferOut.VoucherId));
                // The batch order is declarations, temp table, lines, header, then approval.
                // @EnquiryQty is declared here with the other variables because the line SQL
                // assigns it.
                string sqlText = " declare @Amounts numeric(14,4),\r\n"
                                    + "                                        @Amount numeric(14,4),\r\n"
                                    + "                                        @UnitId char(4),\r\n"
                                    + "                                        @DeliveryUnitFactor numeric(6,2),\r\n"
                                    + "                                        @ActualPrice numeric(12,4),\r\n"
                                    + "                                        @PurchaseTaxRate numeric(5,4),\r\n"
                                    + "                                        @RetailPrice numeric(12,4),\r\n"
                                    + "                                        @EnquiryQty numeric(12,4) = 0\r\n"
                                    + "                                set @Amounts = 0\r\n"
                                    + "                              " + enquirySql + sbEntrySql.ToString() + sheetSql + approveSql + " ";
                // A single execution runs the whole batch; an exception here is caught, and the
                // transaction is rolled back.
                CityDb().Exec(sqlText);
                /** 提交事务 */
                CityDb().CommitTrans();
                flag = true;
            }
            catch (Exception ex)
            {
                /** 回滚事务 */
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }
        /// <summary>
        /// 添加调入单保存并审核
        /// </summary>
        /// <param name="transferIn"></param>
        /// <returns></returns>
        public static bool SaveAndApproveTransferIn(TransferIn transferIn, List<SheetDetail> sheetDetailList)
        {
            // Follows the same pattern with sheet type 'TR', TransferInEntry lines, the TransferIn
            // header and a closing call to Dm_Pr_Approve_TransferIn.
            bool flag = false;
            /** 开始事务 */
            CityDb().BeginTrans();
            try
            {
                StringBuilder sbEntrySql = new StringBuilder();
                //单品档案明细
                int sequence = 1;
                foreach (SheetDetail detail in sheetDetailList)
                {
                    if (detail.ListCsItemDetail != null && detail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemDetail in detail.ListCsItemDetail)
                        {
                            // Sub-rows are stored under sheet type 'TR' and the transfer-in Id.
                            sbEntrySql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                                "TR", EscapeSqlText(transferIn.Id), EscapeSqlText(csItemDetail.ItemId), EscapeSqlText(csItemDetail.CsColorId), EscapeSqlText(csItemDetail.CsSizeId), EscapeSqlText(csItemDetail.ActualQty));
                            sbEntrySql.AppendLine(" ");
                        }
                    }
                    // Prices come from Dm_Pr_Get_Item_DeliveryPrice with type 'TR', BranchId and
                    // DestBranchId. Lines store unit, factor, ActualQty = factor × qty and SubAmt
                    // as on the other sheets, but no retail price or retail amount.
                    sbEntrySql.AppendFormat(@"   exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'TR','{4}','{5}','{2}',@ActualPrice out 
                                                  select @UnitId = item.DeliveryUnit,
                                                         @DeliveryUnitFactor = item.DeliveryUnitFactor,
                                                         @Amount = round((item.DeliveryUnitFactor*{3}*@ActualPrice),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate,
                                                         @RetailPrice = item.RetailPrice
                                                    from dbo.Item  
                                                   where item.Id='{2}'   
                                                     set @Amounts = @Amounts + @Amount 
                                                insert into TransferInEntry ( SheetId , Sequence , ItemId , UnitId , TransferInQty , UnitFactor , ActualQty , ActualPrice ,
                                                       SubAmt ,TaxRate,Memo ,CsItemJSON)
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice, 
                                                       @Amount,@PurchaseTaxRate,'','{6}')  
                                                        ", EscapeSqlText(transferIn.Id), sequence, EscapeSqlText(detail.ItemId), EscapeSqlText(detail.ItemQty)
                                                        , EscapeSqlText(transferIn.BranchId), EscapeSqlText(transferIn.DestBranchId), EscapeSqlText(detail.CsItemJSON));
                    sbEntrySql.AppendLine(" ");
                    sequence++;
                }

                // The header's Amount is the @Amounts total of all lines; VoucherId is stored as
                // the caller supplied it.
                string sheetSql = string.Format(@"
                insert into TransferIn
                            ( Id , Type , IOFlag, BranchId , DestBranchId , Amount ,VoucherId ,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              StageId , Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}',@Amounts,'{6}',
                             '{7}',getdate(),'{8}','{9}',getdate(),'{10}',
                             '{11}', '{12}')",
                              EscapeSqlText(transferIn.Id), EscapeSqlText(transferIn.Type), EscapeSqlText(transferIn.IOFlag), EscapeSqlText(transferIn.BranchId), EscapeSqlText(transferIn.DestBranchId), EscapeSqlText(transferIn.Amount), EscapeSqlText(transferIn.VoucherId)
                            , EscapeSqlText(transferIn.OperId), EscapeSqlText(transferIn.OperBranchId), EscapeSqlText(transferIn.ApproveOper)
                            , EscapeSqlText(transferIn.ApproveFlag), EscapeSqlText(transferIn.StageId), EscapeSqlText(transferIn.Memo));
                // Dm_Pr_Approve_TransferIn runs last, after the header and lines are inserted.
                string approveSql = string.Format(@" exec Dm_Pr_Approve_TransferIn '{0}' ", EscapeSqlText(transferIn.Id));
                // Declares the same variables as the return request, with no @EnquiryQty. The
                // batch order is declarations, lines, header, then approval.
                string sqlText = " declare @Amounts numeric(14,4),\r\n"
                                   + "                                        @Amount numeric(14,4),\r\n"
                                   + "                                        @UnitId char(4),\r\n"
                                   + "                                        @DeliveryUnitFactor numeric(6,2),\r\n"
                                   + "                                        @ActualPrice numeric(12,4),\r\n"
                                   + "                                        @PurchaseTaxRate numeric(5,4),\r\n"
                                   + "                                        @RetailPrice numeric(12,4) \r\n"
                                   + "                                    set @Amounts = 0 \r\n"
                                   + "                              " + sbEntrySql.ToString() + sheetSql + approveSql + " ";
                // If Exec throws, the catch below rolls back and rethrows.
                CityDb().Exec(sqlText);
                /** 提交事务 */
                CityDb().CommitTrans();
                flag = true;
            }
            catch (Exception ex)
            {
                /** 回滚事务 */
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }
        /// <summary>
        /// 添加库存调整保存并审核
        /// </summary>
        /// <param name="stockAdjust"></param>
        /// <returns></returns>
        public static bool SaveAndApproveStockAdjust(StockAdjust stockAdjust, List<SheetDetail> sheetDetailList)
        {
            // Records a stock adjustment under sheet type 'OO' and approves it with
            // St_Pr_Approve_StockAdjust in the same batch and transaction.
            bool flag = false;
            /** 开始事务 */
            CityDb().BeginTrans();
            try
            {
                StringBuilder sbEntrySql = new StringBuilder();
                //单品档案明细
                int sequence = 1;
                foreach (SheetDetail detail in sheetDetailList)
                {
                    if (detail.ListCsItemDetail != null && detail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemDetail in detail.ListCsItemDetail)
                        {
                            // Sub-rows are stored under sheet type 'OO' and the stock adjustment
                            // Id.
                            sbEntrySql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                                "OO", EscapeSqlText(stockAdjust.Id), EscapeSqlText(csItemDetail.ItemId), EscapeSqlText(csItemDetail.CsColorId), EscapeSqlText(csItemDetail.CsSizeId), EscapeSqlText(csItemDetail.ActualQty));
                            sbEntrySql.AppendLine(" ");
                        }
                    }
                    // The line price is the branch cost price from
                    // Bi_Fn_Get_Item_CostPrice(BranchId, ItemId). @Amount = round(qty × cost, 2),
                    // with no unit factor; for example, qty 4 at cost 2.5 gives SubAmt 10.00.
                    // ActualQty stores ItemQty unchanged, and only the tax rate is read from Item.
                    sbEntrySql.AppendFormat(@"   select @ActualPrice =(select dbo.Bi_Fn_Get_Item_CostPrice('{4}','{2}')), 
                                                         @Amount = round(({3}*(select dbo.Bi_Fn_Get_Item_CostPrice('{4}','{2}'))),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate 
                                                    from dbo.Item  
                                                   where item.Id='{2}' 
                                                     set @Amounts = @Amounts + @Amount 
                                                  insert into StockAdjustEntry ( SheetId , Sequence , ItemId , ActualQty , ActualPrice ,
                                                                                 SubAmt ,TaxRate,Memo,CsItemJSON )
                                                                         values( '{0}','{1}','{2}','{3}',@ActualPrice, 
                                                                                 @Amount,@PurchaseTaxRate,'','{5}')  
                                                         ", EscapeSqlText(stockAdjust.Id), sequence, EscapeSqlText(detail.ItemId), EscapeSqlText(detail.ItemQty)
                                                        , EscapeSqlText(stockAdjust.BranchId), EscapeSqlText(detail.CsItemJSON));
                    sbEntrySql.AppendLine(" ");
                    sequence++;
                }

                // Amount is the @Amounts total; Reason and IOReason are both stored from the
                // caller's object.
                string sheetSql = string.Format(@"
                 insert into StockAdjust
                            ( Id , Type , BranchId , IOFlag, Reason , Amount ,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              StageId , Memo, IOReason
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}',@Amounts,
                             '{5}',getdate(),'{6}','{7}',getdate(),'{8}',
                             '{9}', '{10}', '{11}')",
                              EscapeSqlText(stockAdjust.Id), EscapeSqlText(stockAdjust.Type), EscapeSqlText(stockAdjust.BranchId), EscapeSqlText(stockAdjust.IOFlag), EscapeSqlText(stockAdjust.Reason), EscapeSqlText(stockAdjust.OperId), EscapeSqlText(stockAdjust.OperBranchId), EscapeSqlText(stockAdjust.ApproveOper), EscapeSqlText(stockAdjust.ApproveFlag)
                            , EscapeSqlText(stockAdjust.StageId), EscapeSqlText(stockAdjust.Memo), EscapeSqlText(stockAdjust.IOReason));
                //审核
                string approveSql = string.Format(@" exec St_Pr_Approve_StockAdjust '{0}' ", EscapeSqlText(stockAdjust.Id));

                // Only four variables are declared because these lines use no unit, factor or
                // retail price.
                string sqlText = " declare @Amounts numeric(14,4),\r\n"
                                   + "                                        @Amount numeric(14,4),\r\n"
                                   + "                                        @ActualPrice numeric(12,4),\r\n"
                                   + "                                        @PurchaseTaxRate numeric(5,4)\r\n"
                                   + "                                    set @Amounts = 0 \r\n"
                                   + "                              " + sbEntrySql.ToString() + sheetSql + approveSql + " ";
                // One Exec runs the lines, the header and the approval together; any exception
                // rolls the transaction back in the catch.
                CityDb().Exec(sqlText);
                /** 提交事务 */
                CityDb().CommitTrans();
                flag = true;
            }
            catch (Exception ex)
            {
                /** 回滚事务 */
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }
        /// <summary>
        /// 添加价格调整保存并审核
        /// </summary>
        /// <param name="priceAdjust"></param>
        /// <returns></returns>
        public static bool SaveAndApprovePriceAdjust(PriceAdjust priceAdjust, List<ItemBranchEntity> itemBranchEntityList)
        {
            // Writes a price adjustment sheet and approves it with Bi_Pr_Approve_PriceAdjust.
            // Unlike the stock sheets, it declares no variables and computes no total. Each line
            // copies current prices from the database and takes new retail and VIP prices from the
            // caller.
            bool flag = false;
            /** 开始事务 */
            CityDb().BeginTrans();
            try
            {
                // Current prices are looked up for BranchId with every comma removed, so "B01,"
                // becomes "B01". The header stores BranchId as given.
                StringBuilder sbEntrySql = new StringBuilder();
                //单品档案明细
                int sequence = 1;
                // Sequence advances for every entity, but INSERT ... SELECT adds no row when the
                // item, or item/barcode pair, is not found, so stored sequences can have gaps.
                foreach (ItemBranchEntity itemBranchEntity in itemBranchEntityList)
                {
                    ///条码
                    if (itemBranchEntity.UnitBarcodeFlag == "0")
                    {
                        // For UnitBarcodeFlag "0", old prices come from the branch's ItemBranch
                        // row when one exists, otherwise from Item, through the LEFT JOIN and
                        // ISNULL. Purchase, sales and delivery prices are written with equal old
                        // and new values, so only retail and the five VIP prices change.
                        sbEntrySql.Append(string.Format(@" 
                        insert into PriceAdjustEntry(SheetId,Sequence,ItemId
                                                    ,OldPurchasePrice,NewPurchasePrice
                                                    ,OldSalesPrice,NewSalesPrice
                                                    ,OldRetailPrice,NewRetailPrice
                                                    ,OldVipPrice,NewVipPrice
                                                    ,OldDeliveryPrice,NewDeliveryPrice
                                                    ,OldVipPrice2,NewVipPrice2
                                                    ,OldVipPrice3,NewVipPrice3
                                                    ,OldVipPrice4,NewVipPrice4
                                                    ,OldVipPrice5,NewVipPrice5
                                                    ,Barcode)
                                                select '{0}','{1}','{2}'
                                                    ,ISNUll(ItemBranch.PurchasePrice,Item.PurchasePrice),ISNUll(ItemBranch.PurchasePrice,Item.PurchasePrice)
                                                    ,ISNUll(ItemBranch.SalesPrice,Item.SalesPrice),ISNUll(ItemBranch.SalesPrice,Item.SalesPrice)
                                                    ,ISNUll(ItemBranch.RetailPrice,Item.RetailPrice),'{3}'
                                                    ,ISNUll(ItemBranch.VipPrice,Item.VipPrice),'{4}'
                                                    ,ISNUll(ItemBranch.DeliveryPrice,Item.DeliveryPrice),ISNUll(ItemBranch.DeliveryPrice,Item.DeliveryPrice)
                                                    ,ISNUll(ItemBranch.VipPrice2,Item.VipPrice2),'{5}'
                                                    ,ISNUll(ItemBranch.VipPrice3,Item.VipPrice3),'{6}'
                                                    ,ISNUll(ItemBranch.VipPrice4,Item.VipPrice4),'{7}'
                                                    ,ISNUll(ItemBranch.VipPrice5,Item.VipPrice5),'{8}' 
                                                    ,'{10}'
                                                from Item
                                           Left join ItemBranch ON Item.Id=ItemBranch.ItemId 
                                                 AND ItemBranch.BranchId='{9}'
                                               where Item.Id='{2}' "
                                , EscapeSqlText(priceAdjust.Id), sequence, EscapeSqlText(itemBranchEntity.ItemId), EscapeSqlText(itemBranchEntity.RetailPrice), EscapeSqlText(itemBranchEntity.VipPrice), EscapeSqlText(itemBranchEntity.VipPrice2)
                                , EscapeSqlText(itemBranchEntity.VipPrice3), EscapeSqlText(itemBranchEntity.VipPrice4), EscapeSqlText(itemBranchEntity.VipPrice5), EscapeSqlText(priceAdjust.BranchId.Replace(",", "")), EscapeSqlText(itemBranchEntity.Barcode)));
                        sbEntrySql.AppendLine(" ");

                    }
                    else
                    {
                        // Any other flag value reads from ItemBarcodeUnit and its per-branch
                        // table, matched on both ItemId and Barcode. It uses the same
                        // branch-over-base fallback, and again only retail and VIP prices receive
                        // new values.
                        sbEntrySql.Append(string.Format(@" 
                        insert into PriceAdjustEntry(SheetId,Sequence,ItemId
                                                    ,OldPurchasePrice,NewPurchasePrice
                                                    ,OldSalesPrice,NewSalesPrice
                                                    ,OldRetailPrice,NewRetailPrice
                                                    ,OldVipPrice,NewVipPrice
                                                    ,OldDeliveryPrice,NewDeliveryPrice
                                                    ,OldVipPrice2,NewVipPrice2
                                                    ,OldVipPrice3,NewVipPrice3
                                                    ,OldVipPrice4,NewVipPrice4
                                                    ,OldVipPrice5,NewVipPrice5
                                                    ,Barcode)
                                                select '{0}','{1}','{2}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.PurchasePrice,ItemBarcodeUnit.PurchasePrice),ISNUll(ItemBarcodeUnitBranch.PurchasePrice,ItemBarcodeUnit.PurchasePrice)
                                                    ,ISNUll(ItemBarcodeUnitBranch.SalesPrice,ItemBarcodeUnit.SalesPrice),ISNUll(ItemBarcodeUnitBranch.SalesPrice,ItemBarcodeUnit.SalesPrice)
                                                    ,ISNUll(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice),'{3}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.VipPrice,ItemBarcodeUnit.VipPrice),'{4}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.DeliveryPrice,ItemBarcodeUnit.DeliveryPrice),ISNUll(ItemBarcodeUnitBranch.DeliveryPrice,ItemBarcodeUnit.DeliveryPrice)
                                                    ,ISNUll(ItemBarcodeUnitBranch.VipPrice2,ItemBarcodeUnit.VipPrice2),'{5}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.VipPrice3,ItemBarcodeUnit.VipPrice3),'{6}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.VipPrice4,ItemBarcodeUnit.VipPrice4),'{7}'
                                                    ,ISNUll(ItemBarcodeUnitBranch.VipPrice5,ItemBarcodeUnit.VipPrice5),'{8}' 
                                                    ,'{10}'
                                                from ItemBarcodeUnit
                                           Left join ItemBarcodeUnitBranch ON ItemBarcodeUnit.ItemId=ItemBarcodeUnitBranch.ItemId and ItemBarcodeUnit.Barcode=ItemBarcodeUnitBranch.Barcode
                                                 AND ItemBarcodeUnitBranch.BranchId='{9}'
                                               where ItemBarcodeUnit.ItemId='{2}'  and  ItemBarcodeUnit.Barcode='{10}'"
                                                , EscapeSqlText(priceAdjust.Id), sequence, EscapeSqlText(itemBranchEntity.ItemId), EscapeSqlText(itemBranchEntity.RetailPrice), EscapeSqlText(itemBranchEntity.VipPrice), EscapeSqlText(itemBranchEntity.VipPrice2)
                                , EscapeSqlText(itemBranchEntity.VipPrice3), EscapeSqlText(itemBranchEntity.VipPrice4), EscapeSqlText(itemBranchEntity.VipPrice5), EscapeSqlText(priceAdjust.BranchId.Replace(",", "")), EscapeSqlText(itemBranchEntity.Barcode)));
                        sbEntrySql.AppendLine(" ");
                    }
                    sequence++;
                }

                // EffectiveDate is ApproveDate run through VarToDate and formatted yyyy-MM-dd,
                // keeping only the date. OperDate and ApproveDate are taken from the caller rather
                // than from getdate() as on the other sheets.
                string sheetSql = string.Format(@"
                 insert into PriceAdjust
                            ( Id , Type ,PriceType, PriceFlag , BranchId ,  EffectiveWay ,EffectiveDate,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              EffectFlag , Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}','{6}',
                             '{7}','{8}','{9}','{10}','{11}','{12}',
                             '{13}', '{14}')",
                               EscapeSqlText(priceAdjust.Id), EscapeSqlText(priceAdjust.Type), EscapeSqlText(priceAdjust.PriceType), EscapeSqlText(priceAdjust.PriceFlag), EscapeSqlText(priceAdjust.BranchId), EscapeSqlText(priceAdjust.EffectiveWay),
                               BaseUtil.VarToDate(priceAdjust.ApproveDate).ToString("yyyy-MM-dd"),
                               EscapeSqlText(priceAdjust.OperId), EscapeSqlText(priceAdjust.OperDate), EscapeSqlText(priceAdjust.OperBranchId), EscapeSqlText(priceAdjust.ApproveOper), EscapeSqlText(priceAdjust.ApproveDate), EscapeSqlText(priceAdjust.ApproveFlag),
                               EscapeSqlText(priceAdjust.EffectFlag), EscapeSqlText(priceAdjust.Memo));
                //审核
                string approveSql = string.Format(@" exec Bi_Pr_Approve_PriceAdjust '{0}' ", EscapeSqlText(priceAdjust.Id));
                // No declaration prefix is needed because the line SQL uses no variables; the
                // order is lines, header, then approval.
                string sqlText = sbEntrySql.ToString() + sheetSql + approveSql + " ";
                // A single execution runs the price lines, the header and the approval; an
                // exception is caught below, and the transaction is rolled back.
                CityDb().Exec(sqlText);
                /** 提交事务 */
                CityDb().CommitTrans();
                flag = true;
            }
            catch (Exception ex)
            {
                /** 回滚事务 */
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }
        #region 会员消费卡
        /// <summary>
        /// 首次充值
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static bool isFirstDeposit(string vipId)
        {
            // Returns true when no VipCashFlow memo contains the card id wrapped in square
            // brackets. Exceptions are rethrown to the caller.
            bool result = false;
            try
            {
                // The brackets make the match whole-id within the memo: "[V1]" is not found inside
                // "[V10]".
                vipId = "["+vipId+"]";
                // CHARINDEX returns the 1-based position of the first match, or 0 when there is
                // none, so > 0 counts rows whose Memo contains the tag anywhere.
                string sqlStr = "select count(VipId) from dbo.VipCashFlow where charindex('"+EscapeSqlText(vipId)+"',Memo) >0";
                int count = BaseUtil.VarToInt(CityDb().GetScalar(sqlStr));
                // A count of zero means first deposit; one or more earlier mentions means false.
                result = count > 0 ? false : true;
            }
            catch (Exception ex)
            {
                result = false;
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// 插入消费卡流水并且根据流水更新消费卡
        /// </summary>
        /// <param name="vipCashFlow"></param>
        public static void InsertVipCashFlowAndUpdateBalance(VipCashFlowEntity vipCashFlow)
        {
            // Writes one VipCashFlow row with Type '0' and then updates the vip row. Both
            // statements go out in a single Exec call, and exceptions propagate to the caller.
            try
            {
                //流水sql
                string entrySql = string.Format(@"insert into VipCashFlow(VipId,AcqtualAmt,PresentAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,SheetId)
			 values ('{0}','{1}','{2}','{3}','{4}','0','{5}',getdate(),'{6}','{7}','{8}')",
                   EscapeSqlText(vipCashFlow.VipId), EscapeSqlText(vipCashFlow.AcqtualAmt), EscapeSqlText(vipCashFlow.PresentAmt), EscapeSqlText(vipCashFlow.PayAmt), EscapeSqlText(vipCashFlow.BalanceAmt), EscapeSqlText(vipCashFlow.OperId)
                   , EscapeSqlText(vipCashFlow.BranchId), EscapeSqlText(vipCashFlow.Memo), EscapeSqlText(vipCashFlow.SheetId));


                // An encrypted text copy of the new balance is kept so it can be stored beside the
                // plain value.
                string encryptBalance = StreamUtil.Encrypt(vipCashFlow.BalanceAmt.ToString(), "CHANGEME");

                //会员卡更新余额、赠送、充值
                string vipBalanceUpdate = string.Format(@" update vip set Balance='{0}',EncryptBalance='{1}',PresentBalance=PresentBalance+{2},RechargingAmt=RechargingAmt+{2} where Id='{3}'",
                EscapeSqlText(vipCashFlow.BalanceAmt), EscapeSqlText(encryptBalance), vipCashFlow.PresentAmt, EscapeSqlText(vipCashFlow.VipId));

                // The flow insert comes first and the vip update second, joined by a space into
                // one command.
                CityDb().Exec(entrySql + " " + vipBalanceUpdate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            // Null becomes an empty string. Otherwise ToString() is used and each single quote is
            // doubled, so a'b becomes a''b and stays inside its quoted SQL literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
