/*
 * Saves supplier and branch documents (receiving notes, supplier returns, delivery returns and
 * transfer requests) by building one T-SQL batch per call from a header object and its detail
 * lines, then running that batch inside a transaction opened on CityDb(""). Each save method
 * declares batch variables, appends one block per detail line that looks up prices and units and
 * adds the line total into @Amounts, and then appends the header insert, which reads that
 * accumulated @Amounts. Approval statements or procedures come last, so they see the finished
 * rows. The three private helpers prepare values for splicing into the quoted or numeric slots of
 * the format templates. Any exception rolls back the transaction and is rethrown, so a call either
 * returns true or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanerel.Core;
using ElleRio.Sheet;
using System.Data.SqlClient;
using System.Text;
using System.Globalization;
using MireLio.Common;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// Doubles every single quote so the value can sit between the quotes of a T-SQL string
        /// literal; null passes through as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Applies the same quote doubling to each string in a format argument list and leaves
        /// every non-string argument (ints, decimals, results of ToSqlNumber) unchanged.
        /// </summary>
        private static object[] EscapeSqlArguments(params object[] args)
        {
            // A single null passed to a params parameter arrives as a null array, not as an array
            // holding null.
            if (args == null)
            {
                // Returning a one-element array keeps string.Format's {0} slot filled with null
                // (which formats as empty) instead of failing for a missing argument.
                return new object[] { null };
            }
            // A new array is built, so the caller's argument array is left unmodified.
            object[] escaped = new object[args.Length];
            for (int index = 0; index < args.Length; index++)
            {
                string text = args[index] as string;
                // For example O'Brien becomes O''Brien, while an int such as EndSequence 3 is
                // passed through as the number 3.
                escaped[index] = text != null ? text.Replace("'", "''") : args[index];
            }
            return escaped;
        }

        /// <summary>
        /// Normalises a numeric value that arrives as text so it can be spliced unquoted into
        /// arithmetic inside the SQL templates.
        /// </summary>
        private static object ToSqlNumber(object value)
        {
            string text = value as string;
            // Non-string values go straight back and are formatted later by string.Format itself.
            if (text == null)
            {
                return value;
            }
            // Parsing with the invariant culture and NumberStyles.Float accepts "1.5" or "1e2"
            // (giving 100) and writes a dot decimal separator; a non-numeric string throws
            // FormatException, which inside the save methods triggers the rollback.
            return decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rewrites a receiving note's detail rows and sets its Amount; when ApproveFlag is "1" it
        /// keeps the existing header and also approves it. With PurchasePriceFlag "1", each line's
        /// RetailPrice from the caller is used as the purchase price instead of the looked-up one.
        /// </summary>
        public static bool SaveAndApproveSupplierDeliveryReceiving(ReceivingNote receivingNote, List<SheetDetail> sheetDetailList, string PurchasePriceFlag)
        {
            bool resultBool = false;
            // The transaction spans the deletes, the main batch and the approval, so a failure in
            // any step undoes all of them.
            CityDb("").BeginTrans();
            try
            {
                // A header that is not being approved is deleted here and re-inserted later in the
                // batch; an approving call keeps its existing row and only updates Amount.
                if (receivingNote.ApproveFlag != "1")
                {
                    string ReceivingNoteDelSql = string.Format(" delete from ReceivingNote where Id='{0}'", EscapeSqlArguments(receivingNote.Id));
                    CityDb("").Exec(ReceivingNoteDelSql);
                }
                // Entries are always removed first, so repeated saves of the same Id rebuild the
                // lines from sheetDetailList rather than adding to them.
                string ReceivingNoteEntryDelSql = string.Format(" delete from ReceivingNoteEntry where SheetId='{0}'", EscapeSqlArguments(receivingNote.Id));
                CityDb("").Exec(ReceivingNoteEntryDelSql);
                // This delete uses a named parameter through AddStrP, unlike the other statements,
                // which splice escaped text into the SQL.
                CityDb("").AddStrP("SheetId", receivingNote.Id);
                // 'PI' is the SheetType these colour/size rows are stored under for receiving
                // notes, matching the inserts in the loop below.
                CityDb("").Exec(" delete from CSItemSheetEntry where SheetType='PI' and SheetId=@SheetId");

                // Collects the per-line blocks that run after the DECLARE section built further
                // down, so every block shares the same @Amounts running total.
                StringBuilder ReceivingNoteEntryInsertSql = new StringBuilder();
                // One-based line number written to ReceivingNoteEntry.Sequence; colour/size rows
                // do not consume a number.
                int EndSequence = 1;
                foreach (SheetDetail sheetDetail in sheetDetailList)
                {
                    // Lines without colour/size breakdowns skip straight to the entry block below.
                    if (sheetDetail.ListCsItemDetail != null && sheetDetail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemSheetDetail in sheetDetail.ListCsItemDetail)
                        {
                            // Colour/size rows share the note Id and item Id so they can be
                            // matched to their entry; ActualQty is written as a quoted value.
                            ReceivingNoteEntryInsertSql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                              EscapeSqlArguments("PI", receivingNote.Id, csItemSheetDetail.ItemId, csItemSheetDetail.CsColorId, csItemSheetDetail.CsSizeId, csItemSheetDetail.ActualQty));
                            ReceivingNoteEntryInsertSql.AppendLine(" ");
                        }
                    }

                    // Per line: reset the variables, take the price, barcode and tax rate from the
                    // source delivery or purchase order line whose SheetId is the note's
                    // VoucherId, fall back through supplier/branch/barcode/item purchase prices
                    // when that price is 0, then work out unit data and add the line total into
                    // @Amounts. The reset matters because a SELECT that finds no row leaves
                    // variables untouched, so the previous line's price would otherwise carry
                    // over. Barcode-unit lines multiply quantity by price only; otherwise quantity
                    // times unit factor times price, e.g. 2 x 6 x 1.5 = 18.
                    ReceivingNoteEntryInsertSql.AppendFormat(@"
                        set  @ActualPrice=0
                        set  @Barcode=''   
                        set  @PurchaseTaxRate=null
                         
                        SELECT @ActualPrice = ISNULL(ActualPrice,0),@Barcode = Barcode,@PurchaseTaxRate = TaxRate FROM 
                                  ( select Barcode, SheetId, ItemId,BranchId,ActualPrice,TaxRate from  SupplierDeliveryEntry
                                    union all
                                    select Barcode, SheetId, ItemId,PurchaseOrder.BranchId,ActualPrice,TaxRate from PurchaseOrderEntry left join  PurchaseOrder on  PurchaseOrderEntry.SheetId =  PurchaseOrder.Id
                                   ) a
                         WHERE SheetId='{5}'  AND ItemId='{2}' AND Barcode='{7}'        
                        
                        set @SupplierId='{4}'
 
                        if len(@Barcode)=0
                            set @Barcode='{7}'
                        
                        if @ActualPrice=0
                        begin
                            select 
		                           @ActualPrice= case  when  ISNULL(ibus.PurchasePrice,0) <>0 then   ibus.PurchasePrice else  
		                                           case when ISNULL(c.PurchasePrice ,0)<> 0 then  c.PurchasePrice  else 
		                                                 case when isnull(a.PurchasePrice,0)<>0 then  a.PurchasePrice  else 
		                                                       case when isnull(ItemSup.PurchasePrice,0)<>0 then  ItemSup.PurchasePrice  else Item.PurchasePrice    
																	                 end   end  end end
		                     from Item
			                 left join ItemSup  on  item.Id = ItemSup.ItemId and  ItemSup.SupplierId = @SupplierId
			                 left join ItemBarcodeUnit a on Item.Id = a.ItemId and a.Barcode =@Barcode
			                 left join itemBarcodeUnitBranch c on a.ItemId = c.ItemId  and a.Barcode = c.BarCode  and c.BranchId = '{6}'
			                 left join ItemBarcodeUnitSup ibus on ibus.ItemId = a.ItemId and ibus.Barcode = a.Barcode and ibus.SupplierId = @SupplierId
                             where  item.Id= '{2}'
                        end

                        SELECT @IsItemBarcodeUnit=  case when ISNULL(a.FlowId,'0') = '0' then '0'  else '1' end  ,
                               @UnitId = Item.PurchaseUnit,
                               @PurchaseUnitFactor = case when ISNULL(a.UnitFactor,0) =0 then  Item.PurchaseUnitFactor else a.UnitFactor end,
                               @PurchaseTaxRate = ISNULL(@PurchaseTaxRate,Item.PurchaseTaxRate),                                 
                               @RetailPrice = case when  ISNULL(c.ItemId,'') ='' then  case when ISNULL(a.ItemId,'') ='' then Item.RetailPrice else a.RetailPrice end else c.RetailPrice end
                        FROM dbo.Item 
                        left join ItemBarcodeUnit a on Item.Id = a.ItemId and a.Barcode =@Barcode
                        left join itemBarcodeUnitBranch c on a.ItemId = c.ItemId  and a.Barcode = c.BarCode  and c.BranchId = '{6}'
                        WHERE Item.Id='{2}'   
                       
                        IF @IsItemBarcodeUnit ='1'
                         begin
                            if('{8}'='1')
                            begin
                                Set @SubAmt={3}*{9}
                            end
                            else
                            begin
                                Set @SubAmt={3}*@ActualPrice
                            end
                          Set @CRetailSubAmt={3}*@RetailPrice
                         end
                        ELSE 
                         begin  
                            if('{8}'='1')
                            begin
                                Set @SubAmt={3}*@PurchaseUnitFactor*{9}
                            end
                            else
                            begin
                                 Set @SubAmt={3}*@PurchaseUnitFactor*@ActualPrice
                            end
                          Set @CRetailSubAmt={3}*@PurchaseUnitFactor*@RetailPrice
                         end
                         SET @Amounts = @Amounts + @SubAmt
                        if('{8}'='1')
                        begin
                            INSERT INTO dbo.ReceivingNoteEntry
                            ( 
	                            SheetId ,Sequence ,ItemId ,UnitId ,UnitFactor ,ReceiveQty ,ActualQty ,
                                OriginalPrice ,ActualPrice ,SubAmt ,TaxRate ,Memo ,CRetailSubAmt,Barcode,CsItemJSON
                            ) 
                            SELECT '{0}',{1},'{2}',@UnitId,@PurchaseUnitFactor,{3},{3}*@PurchaseUnitFactor,
                                   {9},{9},@SubAmt,@PurchaseTaxRate,'',@CRetailSubAmt ,@Barcode,'{10}'
                        end
                        else
                        begin
                            INSERT INTO dbo.ReceivingNoteEntry
                            ( 
	                            SheetId ,Sequence ,ItemId ,UnitId ,UnitFactor ,ReceiveQty ,ActualQty ,
                                OriginalPrice ,ActualPrice ,SubAmt ,TaxRate ,Memo ,CRetailSubAmt,Barcode,CsItemJSON
                            ) 
                            SELECT '{0}',{1},'{2}',@UnitId,@PurchaseUnitFactor,{3},{3}*@PurchaseUnitFactor,
                                   @ActualPrice,@ActualPrice,@SubAmt,@PurchaseTaxRate,'',@CRetailSubAmt ,@Barcode,'{10}'
                        end
                        ",
                   EscapeSqlArguments(receivingNote.Id, EndSequence, sheetDetail.ItemId, ToSqlNumber(sheetDetail.ItemQty), receivingNote.SupplierId, receivingNote.VoucherId, receivingNote.BranchId, sheetDetail.Barcode, PurchasePriceFlag, ToSqlNumber(sheetDetail.RetailPrice), sheetDetail.CsItemJSON));
                    // A line break between appended blocks keeps each block's statements separated
                    // from the next.
                    ReceivingNoteEntryInsertSql.AppendLine(" ");
                    // Sequence numbers follow the order of sheetDetailList.
                    EndSequence++;
                }
                // Starts as a single space so the concatenation below stays valid if neither
                // branch changes it.
                string ReceivingNoteInsertSql = " ";
                // The header insert writes @Amounts as Amount, so it must come after all entry
                // blocks have added their totals; with an empty sheetDetailList the Amount is 0.
                if (receivingNote.ApproveFlag != "1")
                { ReceivingNoteInsertSql = string.Format(@" 
                    INSERT INTO dbo.ReceivingNote
                    ( 
                        Id ,Type ,BranchId ,VoucherId ,SupplierId ,Amount ,SaleWay ,
                        TaxAmt ,PayDate ,SalesMan ,OperId ,OperDate ,OperBranchId ,ApproveOper ,
                        ApproveDate ,ApproveFlag ,ReconciliationFlag ,StageId ,Memo ,PrintCount,IsPosCreate
                    ) VALUES('{0}','{1}','{2}','{3}','{4}',@Amounts,'{5}'
                            ,{6},'{7}','{8}','{9}','{10}','{11}','{12}'
                            ,'{13}','{14}','{15}','{16}','{17}',{18},'1') ",
                      EscapeSqlArguments(receivingNote.Id, receivingNote.Type, receivingNote.BranchId, receivingNote.VoucherId, receivingNote.SupplierId, receivingNote.SaleWay, ToSqlNumber(receivingNote.TaxAmt), receivingNote.PayDate, receivingNote.SalesMan, receivingNote.OperId, receivingNote.OperDate, receivingNote.OperBranchId, receivingNote.ApproveOper, receivingNote.ApproveDate, receivingNote.ApproveFlag, receivingNote.ReconciliationFlag, receivingNote.StageId, receivingNote.Memo, ToSqlNumber(receivingNote.PrintCount)));
                } else
                {
                    // In the approving case a header with this Id must already exist; otherwise
                    // this update changes no row.
                    ReceivingNoteInsertSql = string.Format(@" update ReceivingNote set Amount=@Amounts where id='{0}' ", EscapeSqlArguments(receivingNote.Id));
                }
                // Variable sizes fix the SQL-side precision, for example four decimals for prices
                // and totals and two for unit factors; all blocks appended above depend on these
                // declarations being in the same batch.
                string sql = @" DECLARE @Amounts numeric(14,4),
                                        @UnitId char(4),
                                        @PurchaseUnitFactor numeric(6,2),
                                        @ActualPrice numeric(12,4),
                                        @PurchaseTaxRate numeric(5,4),
                                        @RetailPrice numeric(12,4), 
                                        @Barcode varchar(16) ,
                                        @SupplierId VARCHAR(20),      
                                        @IsItemBarcodeUnit varchar(16), 
                                        @SubAmt numeric(12,4),   
                                        @CRetailSubAmt numeric(12,4)                            
                                    SET @Amounts = 0 
                              " + ReceivingNoteEntryInsertSql.ToString() + ReceivingNoteInsertSql;
                // The whole batch runs as one command, so the entry blocks, the header insert or
                // update, and the shared variables all execute in one scope.
                CityDb("").Exec(sql);
                // Approval runs as a separate command after the amounts are written, still inside
                // the same transaction.
                if (receivingNote.ApproveFlag == "1")
                {
                    string SPsql = string.Format(" EXEC Pm_Pr_Approve_ReceivingNote '{0}' ", EscapeSqlArguments(receivingNote.Id));
                    // The IsNull guard leaves a header already flagged 1 as it is, while the
                    // procedure appended after it runs either way.
                    string sql1 = string.Format(@"Update ReceivingNote 
                                       set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate()
                                       where Id = '{1}' and IsNull(ApproveFlag,0)<>1;", EscapeSqlArguments(receivingNote.ApproveOper, receivingNote.Id));
                    // The flag update comes before the procedure in the same command, so the
                    // procedure sees the note as approved.
                    sql1 += SPsql;
                    CityDb("").Exec(sql1);
                }
                // Commit happens only after every statement succeeded; resultBool is therefore
                // true on every normal return.
                CityDb("").CommitTrans();
                resultBool = true;

            } catch (Exception ex)
            {
                // Everything since BeginTrans is undone, including the deletes at the start.
                CityDb("").RollBackTrans();
                // Only this method logs before rethrowing; the other save methods rethrow without
                // logging.
                LogProvider.WriterLog(typeof(BaseInfoServ), "SaveAndApproveSupplierDeliveryReceiving", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            return resultBool;
        }
        /// <summary>
        /// Inserts a supplier return with its entries and then approves it through
        /// Pm_Pr_Approve_Returning in the same batch; nothing is deleted first, so an Id that
        /// already exists makes the inserts fail and the whole batch roll back.
        /// </summary>
        public static bool SaveAndApproveSupplierDeliveryReturning(Returning returning, List<SheetDetail> sheetDetailList)
        {
            bool resultBool = false;
            CityDb("").BeginTrans();
            try
            {
                StringBuilder ReturningEntryInsertSql = new StringBuilder();
                // One-based Sequence for ReturningEntry rows, counting only detail lines.
                int EndSequence = 1;
                foreach (SheetDetail sheetDetail in sheetDetailList)
                {
                    // Colour/size breakdown rows for returns use SheetType 'RO'.
                    if (sheetDetail.ListCsItemDetail != null && sheetDetail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemSheetDetail in sheetDetail.ListCsItemDetail)
                        {
                            ReturningEntryInsertSql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                           EscapeSqlArguments("RO", returning.Id, csItemSheetDetail.ItemId, csItemSheetDetail.CsColorId, csItemSheetDetail.CsSizeId, csItemSheetDetail.ActualQty));
                            ReturningEntryInsertSql.AppendLine(" ");
                        }
                    }

                    // The barcode is joined into the format template itself rather than passed as
                    // an argument, then a single SELECT over Item and its joins sets unit, factor,
                    // tax rate, retail price and the fallback purchase price. If the receiving
                    // note named by VoucherId has an entry with the same item and barcode, that
                    // entry's price replaces the fallback one. Line total is quantity times price
                    // times (1 for barcode units, else the factor), e.g. 3 x 0.5 x 12 = 18, and
                    // the same product is stored as SubAmt.
                    ReturningEntryInsertSql.AppendFormat(@" SET  @Barcode = '" + EscapeSqlLiteral(sheetDetail.Barcode) + @"'    SELECT @SupplierId ='{5}',@ItemId='{2}'
                            select @IsItemBarcodeUnit=  case when ISNULL(a.FlowId,'0') = '0' then '0'  else '1' end  ,
                                   @UnitId = case when ISNULL(b.Id,'') = '' then Unit.Id  else b.Id end  ,
		                           @PurchaseUnitFactor = case when ISNULL(a.UnitFactor,0) =0 then  Item.PurchaseUnitFactor else a.UnitFactor end,
		                           @PurchaseTaxRate = item.PurchaseTaxRate,
		                           @RetailPrice =  case when  ISNULL(c.ItemId,'') ='' then  case when ISNULL(a.ItemId,'') ='' then Item.RetailPrice else a.RetailPrice end else c.RetailPrice end ,
		                           @ActualPrice= case  when  ISNULL(ibus.PurchasePrice,0) <>0 then   ibus.PurchasePrice else  
		                                           case when ISNULL(c.PurchasePrice ,0)<> 0 then  c.PurchasePrice  else 
		                                                 case when isnull(a.PurchasePrice,0)<>0 then  a.PurchasePrice  else 
		                                                       case when isnull(ItemSup.PurchasePrice,0)<>0 then  ItemSup.PurchasePrice  else Item.PurchasePrice    
																	                 end   end  end end
		                     from Item
			                 left join ItemSup  on  item.Id = ItemSup.ItemId and  ItemSup.SupplierId = @SupplierId
			                 left join Unit on Unit.Id = Item.PurchaseUnit
			                 left join ItemBarcodeUnit a on Item.Id = a.ItemId and a.Barcode =@Barcode
			                 left join Unit b on b.Id = a.UnitId
			                 left join itemBarcodeUnitBranch c on a.ItemId = c.ItemId  and a.Barcode = c.BarCode  and c.BranchId = '{6}'
			                 left join ItemBarcodeUnitSup ibus on ibus.ItemId = a.ItemId and ibus.Barcode = a.Barcode and ibus.SupplierId = @SupplierId
                             where  item.Id= @ItemId


                        IF EXISTS --如果商品属于原单则去原单中的价格，否则取供应商进价
                        (
	                        SELECT 1 FROM dbo.ReceivingNote A 
	                        INNER JOIN dbo.ReceivingNoteEntry B ON B.SheetId=A.Id
	                        WHERE  A.Id ='{4}' AND B.ItemId='{2}' AND  B.Barcode = @Barcode
                        )
                        BEGIN
                            SELECT @ActualPrice = ISNULL(B.ActualPrice,0)
                            FROM dbo.ReceivingNote A 
                            INNER JOIN dbo.ReceivingNoteEntry B ON B.SheetId=A.Id
                            WHERE A.Id ='{4}' AND B.ItemId='{2}'  AND  B.Barcode = @Barcode
                        END
                        SET @Amounts = @Amounts + {3} * @ActualPrice * (case when  @IsItemBarcodeUnit='1' then  1 else   @PurchaseUnitFactor end)

                        INSERT INTO dbo.ReturningEntry
                        ( 
	                        SheetId ,Sequence ,ItemId ,UnitId ,UnitFactor ,ReturnQty ,ActualQty ,
	                        ActualPrice ,SubAmt ,TaxRate ,Memo,Barcode,CsItemJSON
                        )
                        SELECT '{0}',{1},'{2}',@UnitId,@PurchaseUnitFactor,{3},{3}*@PurchaseUnitFactor,
                               @ActualPrice,{3}* (case when  @IsItemBarcodeUnit='1' then  1 else   @PurchaseUnitFactor end) * @ActualPrice,@PurchaseTaxRate,'',@Barcode,'{7}' ",
                   EscapeSqlArguments(returning.Id, EndSequence, sheetDetail.ItemId, ToSqlNumber(sheetDetail.ItemQty), returning.VoucherId, returning.SupplierId, returning.BranchId, sheetDetail.CsItemJSON));
                    // Keeps consecutive entry blocks on separate lines of the batch.
                    ReturningEntryInsertSql.AppendLine(" ");
                    EndSequence++;
                }
                // Returning header, written after the entries so Amount can take the summed
                // @Amounts.
                string ReceivingNoteInsertSql = string.Format(@"
                    INSERT INTO dbo.Returning
                    ( 
                        Id ,Type ,BranchId ,VoucherId ,SupplierId ,Amount ,SaleWay ,
                        TaxAmt ,PayDate ,SalesMan ,OperId ,OperDate ,OperBranchId ,ApproveOper ,
                        ApproveDate ,ApproveFlag ,ReconciliationFlag ,StageId ,Memo, ReasonId 
                    ) 
                    VALUES('{0}','{1}','{2}','{3}','{4}',@Amounts,'{5}'
                            ,{6},'{7}','{8}','{9}','{10}','{11}','{12}'
                            ,'{13}','{14}','{15}','{16}','{17}','{18}') ",
                      EscapeSqlArguments(returning.Id, returning.Type, returning.BranchId, returning.VoucherId, returning.SupplierId, returning.SaleWay, ToSqlNumber(returning.TaxAmt), returning.PayDate, returning.SalesMan, returning.OperId, returning.OperDate, returning.OperBranchId, returning.ApproveOper, returning.ApproveDate, returning.ApproveFlag, returning.ReconciliationFlag, returning.StageId, returning.Memo, returning.ReasonId));
                // Unlike receiving, approval here does not depend on ApproveFlag; the procedure is
                // always part of the batch.
                string SPsql = string.Format(" EXEC Pm_Pr_Approve_Returning '{0}' ", EscapeSqlArguments(returning.Id));
                // Entries, header and approval run in this order in one command, so the approval
                // procedure sees the complete document.
                string sql = @" DECLARE @Amounts numeric(14,4),
                                        @Amount numeric(14,4),
                                        @UnitId char(4),
                                        @PurchaseUnitFactor numeric(6,2),
                                        @ActualPrice numeric(12,4),
                                        @PurchaseTaxRate numeric(5,4),
                                        @RetailPrice numeric(12,4),
                                        @SupplierPurchasePrice numeric(12,4),
                                        @SupplierId VARCHAR(20),
                                        @ItemId VARCHAR(20), 
                                        @Barcode varchar(16),  
                                        @IsItemBarcodeUnit char(1)     
                               SET @Amounts = 0 
                              " + ReturningEntryInsertSql.ToString() + @" " + ReceivingNoteInsertSql + @" " + SPsql;
                CityDb("").Exec(sql);
                // Success always returns true; any failure is rolled back and rethrown.
                CityDb("").CommitTrans();
                resultBool = true;
            }
            catch (Exception ex)
            {
                CityDb("").RollBackTrans();
                throw ex;
            }
            return resultBool;
        }
        /// <summary>
        /// Inserts a delivery return, its entries and approves it with
        /// Dm_Pr_Approve_DeliveryReturning in one batch; OperDate and ApproveDate come from the
        /// database clock rather than the object.
        /// </summary>
        public static bool SaveAndApproveDeliveryReturning(DeliveryReturning deliveryReturning, List<SheetDetail> sheetDetailList)
        {
            bool resultBool = false;
            CityDb("").BeginTrans();
            try
            {
                StringBuilder DeliveryReturningEntryInsertSql = new StringBuilder();
                int EndSequence = 1;
                foreach (SheetDetail sheetDetail in sheetDetailList)
                {
                    // Colour/size rows for delivery returns use SheetType 'DR'.
                    if (sheetDetail.ListCsItemDetail != null && sheetDetail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemSheetDetail in sheetDetail.ListCsItemDetail)
                        {
                            DeliveryReturningEntryInsertSql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                           EscapeSqlArguments("DR", deliveryReturning.Id, csItemSheetDetail.ItemId, csItemSheetDetail.CsColorId, csItemSheetDetail.CsSizeId, csItemSheetDetail.ActualQty));
                            DeliveryReturningEntryInsertSql.AppendLine(" ");
                        }
                    }
                    // Price comes from the delivery receiving line for the VoucherId and item,
                    // else from the return request line, else from Dm_Pr_Get_Item_DeliveryPrice
                    // called with the branch and then the DC branch; a missing result becomes 0. A
                    // caller UnitFactor above 0 overrides the item's delivery factor, and the line
                    // amount is rounded to two decimals, e.g. factor 10, quantity 2, price 1.234
                    // gives 24.68. RetailPrice is taken from the caller's line, not from the item.
                    DeliveryReturningEntryInsertSql.AppendFormat(@" IF EXISTS(SELECT 1 FROM dbo.DeliveryReceivingEntry WHERE SheetId='{7}' AND ItemId='{2}')
                                                BEGIN
	                                                SELECT @ActualPrice=ISNULL(ActualPrice,0) FROM dbo.DeliveryReceivingEntry WHERE SheetId='{7}' AND ItemId='{2}'
                                                END
                                                ELSE
                                                BEGIN
                                                    IF EXISTS(SELECT 1 FROM dbo.DeliveryReturnRequestEntry WHERE SheetId='{7}' AND ItemId='{2}')
                                                    BEGIN
	                                                    SELECT @ActualPrice=ISNULL(ActualPrice,0) FROM dbo.DeliveryReturnRequestEntry WHERE SheetId='{7}' AND ItemId='{2}'
                                                    END
                                                    ELSE
                                                    BEGIN
                                                        exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'DR','{4}','{6}','{2}',@ActualPrice out 
                                                        set @ActualPrice = ISNULL(@ActualPrice,0)
                                                    END
                                                END

                                                  select @UnitId = item.DeliveryUnit,
                                                         @DeliveryUnitFactor = (case when {8}>0 then {8} else item.DeliveryUnitFactor end),
                                                         @Amount = round(((case when {8}>0 then {8} else item.DeliveryUnitFactor end)*{3}*@ActualPrice),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate,
                                                         @RetailPrice = item.RetailPrice
                                                    from dbo.Item  
                                                   where item.Id='{2}'   
                                                     set @Amounts = @Amounts + @Amount 
                                                insert into DeliveryReturningEntry ( SheetId , Sequence , ItemId , UnitId , ReturnQty , UnitFactor , ActualQty , ActualPrice , RetailPrice ,
                                                       SubAmt ,TaxRate,Memo,CsItemJSON )
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice,{5}, 
                                                       @Amount,@PurchaseTaxRate,'','{9}')  
                                                        ",
                   EscapeSqlArguments(deliveryReturning.Id, EndSequence, sheetDetail.ItemId, ToSqlNumber(sheetDetail.ItemQty), deliveryReturning.BranchId, ToSqlNumber(sheetDetail.RetailPrice), deliveryReturning.DCBranchId, deliveryReturning.VoucherId, ToSqlNumber(sheetDetail.UnitFactor),sheetDetail.CsItemJSON));
                    // Separates this line's block from the next one in the batch.
                    DeliveryReturningEntryInsertSql.AppendLine(" ");
                    EndSequence++;
                }
                // Header Amount reads @Amounts, so this insert must follow all entry blocks.
                string DeliveryReturningInsertSql = string.Format(@"
                  insert into DeliveryReturning
                            ( Id , Type , IOFlag, BranchId , DCBranchId , VoucherId ,ReasonId, Amount , 
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              DeliveryState , StageId , Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}','{6}',@Amounts,
                             '{7}',getdate(),'{8}','{9}',getdate(),'{10}',
                             '{11}', '{12}','{13}')", EscapeSqlArguments(deliveryReturning.Id, deliveryReturning.Type, deliveryReturning.IOFlag, deliveryReturning.BranchId, deliveryReturning.DCBranchId, deliveryReturning.VoucherId, deliveryReturning.ReasonId, deliveryReturning.OperId, deliveryReturning.OperBranchId, deliveryReturning.ApproveOper, deliveryReturning.ApproveFlag, deliveryReturning.DeliveryState, deliveryReturning.StageId, deliveryReturning.Memo));

                // Approval is appended after the header so the procedure finds both the header and
                // its entries.
                string ApproveSql = string.Format(@" exec Dm_Pr_Approve_DeliveryReturning '{0}' ", EscapeSqlArguments(deliveryReturning.Id));

                // The declared types set the precision, such as two decimals for
                // @DeliveryUnitFactor and four for @Amounts; every appended block uses these
                // variables.
                string sql = @" declare @Amounts numeric(14,4),
                                        @Amount numeric(14,4),
                                        @UnitId char(4),
                                        @DeliveryUnitFactor numeric(6,2),
                                        @ActualPrice numeric(12,4),
                                        @PurchaseTaxRate numeric(5,4),
                                        @RetailPrice numeric(12,4) 
                                    set @Amounts = 0 
                              " + DeliveryReturningEntryInsertSql.ToString() + DeliveryReturningInsertSql + ApproveSql + @" ";
                CityDb("").Exec(sql);
                CityDb("").CommitTrans();
                resultBool = true;
            }
            catch (Exception ex)
            {
                CityDb("").RollBackTrans();
                throw ex;
            }
            return resultBool;
        }


        /// <summary>
        /// Inserts a transfer request and its entries in one batch; no approval procedure runs, and
        /// ApproveFlag and EffectFlag are stored as given.
        /// </summary>
        public static bool SaveAndApproveTransferRequest(TransferRequest transferRequest, List<SheetDetail> sheetDetailList)
        {
            bool resultBool = false;
            CityDb("").BeginTrans();
            try
            {
                StringBuilder TransferRequestEntryInsertSql = new StringBuilder();
                int EndSequence = 1;
                foreach (SheetDetail sheetDetail in sheetDetailList)
                {
                    // Colour/size rows for transfer requests use SheetType 'TA'.
                    if (sheetDetail.ListCsItemDetail != null && sheetDetail.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail csItemSheetDetail in sheetDetail.ListCsItemDetail)
                        {
                            TransferRequestEntryInsertSql.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                           EscapeSqlArguments("TA", transferRequest.Id, csItemSheetDetail.ItemId, csItemSheetDetail.CsColorId, csItemSheetDetail.CsSizeId, csItemSheetDetail.ActualQty));
                            TransferRequestEntryInsertSql.AppendLine(" ");
                        }
                    }
                    // Price comes from Dm_Pr_Get_Item_DeliveryPrice with type 'TB', passing the
                    // destination branch first and the source branch second, with null turned into
                    // 0. The factor is always the item's delivery factor, and the amount is
                    // rounded to two decimals, e.g. factor 12, quantity 1, price 2.5 gives 30.
                    TransferRequestEntryInsertSql.AppendFormat(@"   exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'TB','{5}','{4}','{2}',@ActualPrice out 
                                                  set @ActualPrice = ISNULL(@ActualPrice,0)
                                                  select @UnitId = item.DeliveryUnit,
                                                         @DeliveryUnitFactor = item.DeliveryUnitFactor,
                                                         @Amount = round((item.DeliveryUnitFactor*{3}*@ActualPrice),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate,
                                                         @RetailPrice = item.RetailPrice
                                                    from dbo.Item  
                                                   where item.Id='{2}'   
                                                     set @Amounts = @Amounts + @Amount 
                                                insert into TransferRequestEntry ( SheetId , Sequence , ItemId , UnitId , TransferQty , UnitFactor , ActualQty , ActualPrice ,
                                                       SubAmt ,Memo,CsItemJSON )
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice, 
                                                       @Amount,'','{6}')  
                                                        ",
                   EscapeSqlArguments(transferRequest.Id, EndSequence, sheetDetail.ItemId, ToSqlNumber(sheetDetail.ItemQty), transferRequest.BranchId, transferRequest.DestBranchId, sheetDetail.CsItemJSON));
                    TransferRequestEntryInsertSql.AppendLine(" ");
                    // Sequence numbers follow the order of sheetDetailList.
                    EndSequence++;
                }

                // Written after the entries so Amount takes the total accumulated in @Amounts,
                // which is 0 for an empty list.
                string TransferRequestInsertSql = string.Format(@"
                insert into TransferRequest
                            ( Id , Type , BranchId, DestBranchId , ValidityDate ,SalesMan , Amount ,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag ,  EffectFlag , 
                              StageId , memo , DocumentSummaryId
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}',@Amounts,
                             '{6}',getdate(),'{7}','{8}',getdate(),'{9}','{10}',
                             '{11}', '{12}','{13}')", EscapeSqlArguments(transferRequest.Id, transferRequest.Type, transferRequest.BranchId, transferRequest.DestBranchId, transferRequest.ValidityDate, transferRequest.SalesMan, transferRequest.OperId, transferRequest.OperBranchId, transferRequest.ApproveOper, transferRequest.ApproveFlag, transferRequest.EffectFlag, transferRequest.StageId, transferRequest.Memo, transferRequest.DocumentSummaryId));


                // Runs declarations, entry blocks and header as one command so the variables stay
                // in scope across them.
                string sql = @" declare @Amounts numeric(14,4),
                                        @Amount numeric(14,4),
                                        @UnitId char(4),
                                        @DeliveryUnitFactor numeric(6,2),
                                        @ActualPrice numeric(12,4),
                                        @PurchaseTaxRate numeric(5,4),
                                        @RetailPrice numeric(12,4) 
                                    set @Amounts = 0 
                              " + TransferRequestEntryInsertSql.ToString() + TransferRequestInsertSql + @" ";
                // A single Exec inside the transaction; on failure the catch below rolls back any
                // rows already inserted.
                CityDb("").Exec(sql);
                CityDb("").CommitTrans();
                resultBool = true;
            }
            catch (Exception ex)
            {
                CityDb("").RollBackTrans();
                throw ex;
            }
            return resultBool;
        }
    }
}
