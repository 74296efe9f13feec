/*
 * Reads and writes point-of-sale records in a SQLite sale database through the inherited
 * SQLiteHelper _Sale calls: Retail sale sheets with their RetailEntry lines and RetailPay payment
 * rows, payment-provider logs, member cash flow, and shift and day reports. Lookups join tables
 * qualified with wxbase, an attached schema, for items, units, operators, branches and payment
 * names. The Insert…Str builders return SQL through a ref string plus parameters whose names carry
 * a row index, so many inserts run as one batch, and InsertRetail chains them in one transaction.
 * Commit and rollback take no argument and end whatever GetTransaction_Sale opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;

namespace MiraRen
{
    /// <summary>
    /// All database work goes through the inherited _Sale methods, so an instance keeps no fields
    /// of its own; connection and transaction state live in the base class. Caller values are bound
    /// as SQLiteParameter objects in most methods, while the report methods splice payment codes
    /// read from a DataTable, and a few methods take caller SQL text, directly into the statement.
    /// </summary>
    public class RetailDao : SQLiteHelper
    {
        /// <summary>
        /// CreateConnectionString_Sale runs here, before any of the _Sale query or transaction
        /// calls in this class can be made, so each instance is ready for queries as soon as it is
        /// constructed.
        /// </summary>
        public RetailDao()
        {
            CreateConnectionString_Sale();
        }

        #region 销售管理

        /// <summary>
        /// 销售查询单据列表
        /// </summary>
        /// <param name="SheetId"></param>
        /// <param name="OperId"></param>
        /// <param name="SellWay"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetSheetTable(string SheetId, string OperId, string SellWay, string BeginDate, string EndDate, string BranchId)
        {

            // The base query is an implicit inner join of Retail, the Sellway rows of DictTable
            // and wxbase.Operator, so a sheet whose SellWay has no dictionary entry or whose
            // OperId has no operator row is not returned. The 1=1 lets every optional filter below
            // be appended uniformly as ' and …'.
            string sql = @" select Retail.Id as Id,
                                     Retail.VipId as VipId,
                                     Retail.Amount as Amount,
                                     Retail.SellWay as SellWay,
                                     Sellway.OptionName as SellWayName,
                                     Retail.OperId as OperId,
                                     Operator.Name as OperName,
                                     Retail.OperDate as OperDate,
                                     Retail.Memo as Memo
                                from Retail,
                                     (select * from DictTable where DictType='Sellway') as Sellway,
                                     wxbase.Operator   Operator
                               where 1=1 
                                 and Retail.Sellway =Sellway.OptionId 
                                 and Retail.BranchId =@BranchId and Retail.OperId = Operator.Id";
            // @BranchId is bound unconditionally, so an empty BranchId matches only rows whose
            // BranchId is the empty string rather than every branch. Every clause appended below
            // pushes its own parameter onto this list, so the SQL text and the list grow in step.
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));

            // Trim is called before the emptiness check, so a null SheetId throws
            // NullReferenceException instead of skipping the filter; the same holds for OperId and
            // SellWay. The match is a substring search: '%' || @SheetId || '%' means a search of
            // 12 finds any Id containing 12 anywhere in it.
            if (!string.IsNullOrEmpty(SheetId.Trim()))//单据号码
            {
                sql = sql + " and Retail.Id like '%' || @SheetId || '%' ";
                lstParameter.Add(new SQLiteParameter("@SheetId", SheetId.Trim()));
            }

            if (!string.IsNullOrEmpty(OperId.Trim()))//营业员
            {

                // One search text serves both the operator code and the operator name: a row
                // passes if either contains it. @OperId is bound trimmed but @OperName is bound as
                // typed, so leading or trailing spaces still take part in the name match.
                sql = sql + " and (Retail.OperId like '%' || @OperId || '%'  or Operator.Name like '%' || @OperName || '%') ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId.Trim()));
                lstParameter.Add(new SQLiteParameter("@OperName", OperId));
            }

            if (!string.IsNullOrEmpty(SellWay.Trim()))//单据类别
            {
                // Like the sheet number, SellWay is matched as a substring, so a one-letter code
                // such as A also matches any longer stored code that contains A.
                sql = sql + " and Retail.SellWay like '%' || @SellWay || '%' ";
                lstParameter.Add(new SQLiteParameter("@SellWay", SellWay.Trim()));
            }

            // datetime() turns BusinessDate into text of the form YYYY-MM-DD HH:MM:SS and between
            // compares it as text, inclusive at both ends, so the bound values must sort the same
            // way. A blank BeginDate falls back to a fixed early date literal; a blank EndDate
            // becomes tomorrow's ToShortDateString, whose format follows the current culture.
            // Given dates get a start-of-day or end-of-day time appended, e.g. an EndDate X is
            // bound as X followed by 23:59:59.
            sql = sql + " and datetime(Retail.BusinessDate) between @BeginDate and @EndDate  ";
            lstParameter.Add(new SQLiteParameter("@BeginDate", (BeginDate.Trim() == "" ? " 2000-1-1 " : BeginDate) + " 00:00:00"));
            lstParameter.Add(new SQLiteParameter("@EndDate", (EndDate.Trim() == "" ? DateTime.Today.AddDays(1).ToShortDateString() : EndDate) + " 23:59:59 "));

            // Newest sheets come first; sorting on datetime(OperDate) orders by the normalised
            // text rather than by whatever form OperDate was stored in.
            sql += " order by datetime(Retail.OperDate) desc   ";

            return ExecuteDataTable_Sale(sql, lstParameter.ToArray());
        }

        /// <summary>
        /// 根据单据号来查询零售单据明细
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public DataTable GetRetailItemTableBySheet(string SheetId)
        {
            // The Name column picks a display name in three steps. With no barcode-unit row for
            // the line's ItemId and Barcode, rtrim(BarcodeName) is null and the item name is used,
            // falling back to the prize item name when the line is not in Item. With a
            // barcode-unit row whose name is blank, the item name is followed by the unit in
            // parentheses, e.g. Cola and Box give Cola(Box). Otherwise BarcodeName is shown.
            // Quantity, price and amount are cast to text, so callers receive strings.
            return ExecuteDataTable_Sale(
                  @"select  case when rtrim(ItemBarcodeUnit.BarcodeName) is null
									 then ifnull(Item.name, PrizeItem.ItemName)
								 else case when rtrim(ItemBarcodeUnit.BarcodeName) = ''
										   then Item.Name || '(' || Unit.Name || ')'
										   else ItemBarcodeUnit.BarcodeName
									  end
								 end as Name,
                                     cast(RetailEntry.ActualQty as varchar(20)) ActualQty,
                                     cast(RetailEntry.ActualPrice as varchar(20)) ActualPrice,
                                     cast(RetailEntry.SubAmt as varchar(20)) SubAmt
                                from RetailEntry 
                                     LEFT JOIN wxbase.Item item ON  RetailEntry.ItemId = Item.Id
                                     LEFT JOIN wxbase.PrizeItem ON  RetailEntry.ItemId = PrizeItem.Id
                                     LEFT JOIN wxbase.ItemBarcodeUnit ItemBarcodeUnit on RetailEntry.ItemId =  ItemBarcodeUnit.ItemId   and RetailEntry.Barcode = ItemBarcodeUnit.Barcode
                                     LEFT JOIN wxbase.Unit Unit on    ItemBarcodeUnit.UnitId = Unit.Id
                                     where   RetailEntry.SheetId=@SheetId ",
                  new SQLiteParameter[] { new SQLiteParameter("@SheetId", SheetId) });
        }

        /// <summary>
        /// 根据单据号来查询零售单据表
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public DataTable GetRetailTableBySheet(string SheetId, string SheetType)
        {
            // Returns one row for the sheet, with OperName from a left join so the sheet is still
            // returned when its operator row is missing.
            string sql = @"select Retail.Id as SheetId,Operator.Name as OperName,Retail.OperDate,Amount from Retail
                              left join wxbase.Operator Operator  on  Retail.OperId = Operator.Id
                              where Retail.Id=@SheetId    ";
            // Only SheetType "2" switches to the VipRecharge table; any other value, including
            // null, keeps the Retail query. Both queries expose the same four column names, so
            // callers can read either result the same way.
            if (SheetType == "2")
            {
                sql = @" select VipRecharge.Id as SheetId,Operator.Name as OperName,VipRecharge.OperDate,Amount from VipRecharge
                              left join wxbase.Operator Operator  on  VipRecharge.OperId = Operator.Id
                              where VipRecharge.Id=@SheetId     ";
            }

            return ExecuteDataTable_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@SheetId", SheetId) });
        }

        public RetailCustomer GetRetailCustomerById(string id)
        {
            // The result is null only when id is null or empty. For any other id a RetailCustomer
            // is created before the query runs, so a sheet with no RetailCustomer row yields an
            // object with default fields rather than null.
            RetailCustomer retailCustomer = null;

            if (!string.IsNullOrEmpty(id))
            {
                retailCustomer = new RetailCustomer();

                using (IDataReader dataReader = ExecuteReader_Sale(@" select * from RetailCustomer where SheetId=@SheetId", new SQLiteParameter[] { new SQLiteParameter("@SheetId", id) }))
                {
                    // If several rows share the SheetId, each pass overwrites the same object and
                    // the last row read wins.
                    while (dataReader.Read())
                    {

                        retailCustomer.ConAddr = GetString(dataReader["ConAddr"]);
                        retailCustomer.ConMemo = GetString(dataReader["ConMemo"]);
                        retailCustomer.ConMobile = GetString(dataReader["ConMobile"]);
                        retailCustomer.Consignee = GetString(dataReader["Consignee"]);
                        // int.Parse throws FormatException when the text read for the id column is
                        // empty or not an integer; the exception leaves the method after the using
                        // block disposes the reader.
                        retailCustomer.Id = int.Parse(GetString(dataReader["id"]));
                        retailCustomer.SendDate = GetString(dataReader["SendDate"]);
                        retailCustomer.SheetId = GetString(dataReader["SheetId"]);
                        retailCustomer.TakeDate = GetString(dataReader["TakeDate"]);
                        retailCustomer.TakeMemo = GetString(dataReader["TakeMemo"]);
                        retailCustomer.Taker = GetString(dataReader["Taker"]);
                        retailCustomer.TakerMobile = GetString(dataReader["TakerMobile"]);
                    }
                }

            }

            return retailCustomer;
        }

        public List<RetailEntry> GetRetailEntryList(string id)
        {
            List<RetailEntry> retailEntryList = new List<RetailEntry>();
            // RetailEntry is inner-joined to wxbase.Item and wxbase.Unit, so a line whose item or
            // item unit is missing is left out of the list. The unit name comes from the item's
            // own UnitId, not from any barcode unit used at sale time.
            using (IDataReader dataReader = ExecuteReader_Sale(@" select retailentry.*,Item.Name as ItemName,Item.BarCode as BarCode,Item.SubName as SubName,Item.Size as ItemSize,  Unit.Name as UnitName from RetailEntry,wxbase.Item Item,wxbase.Unit Unit where RetailEntry.ItemId=Item.Id and Item.UnitId=Unit.Id and SheetId=@SheetId", new SQLiteParameter[] { new SQLiteParameter("@SheetId", id) }))
            {
                while (dataReader.Read())
                {
                    RetailEntry retailEntry = new RetailEntry();
                    retailEntry.ActualPrice = BaseUtil.VarToFloat(GetString(dataReader["ActualPrice"]));
                    retailEntry.ActualQty = BaseUtil.VarToFloat(GetString(dataReader["ActualQty"]));
                    // ActualQty is kept twice: as a float for arithmetic and as the raw column
                    // text in PrintActualQty, so printed output can show the stored value without
                    // float formatting.
                    retailEntry.PrintActualQty = GetString(dataReader["ActualQty"]);
                    retailEntry.AssistantId = GetString(dataReader["AssistantId"]);
                    retailEntry.CommissionAmt = BaseUtil.VarToFloat(GetString(dataReader["CommissionAmt"]));
                    retailEntry.FlowId = BaseUtil.VarToFloat(GetString(dataReader["FlowId"]));
                    retailEntry.ItemId = GetString(dataReader["ItemId"]);
                    retailEntry.Memo = dataReader["Memo"].ToString();
                    retailEntry.OriginalPrice = BaseUtil.VarToFloat(dataReader["OriginalPrice"].ToString());
                    retailEntry.PromotionFlag = dataReader["PromotionFlag"].ToString();
                    retailEntry.PromotionSheet = dataReader["PromotionSheet"].ToString();
                    // Sequence must hold an integer; int.Parse throws on an empty or non-numeric
                    // value and the partly filled list is discarded with the exception.
                    retailEntry.Sequence = int.Parse(dataReader["Sequence"].ToString());
                    retailEntry.SheetId = GetString(dataReader["SheetId"]);
                    retailEntry.SubAmt = BaseUtil.VarToFloat(GetString(dataReader["SubAmt"]));
                    retailEntry.TaxRate = BaseUtil.VarToFloat(GetString(dataReader["TaxRate"]));
                    retailEntry.ItemName = dataReader["ItemName"].ToString();
                    retailEntry.BarCode = dataReader["BarCode"].ToString();
                    retailEntry.SubName = dataReader["SubName"].ToString();
                    retailEntry.ItemSize = dataReader["ItemSize"].ToString();
                    retailEntry.UnitName = dataReader["UnitName"].ToString();
                    retailEntry.PickUpType = dataReader["PickUpType"].ToString();

                    retailEntryList.Add(retailEntry);
                }
            }

            return retailEntryList;
        }


        /// <summary>
        /// 获取零售支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<RetailPay> GetRetailPayListById(string id)
        {
            List<RetailPay> retailPayList = new List<RetailPay>();
            // ReturnPresentAmt is a scalar subquery: the absolute sum of PayPresentAmt over pay
            // rows with SellWay B and PayWay E on every Retail sheet whose VoucherId is this
            // sheet. It does not depend on the outer pay row, so every returned RetailPay carries
            // the same value; e.g. two such rows of -3 and -2 give 5 on each row. PayWayName comes
            // from a left join, so a PayWay missing from wxbase.Payment still returns its row.
            using (IDataReader dataReader = ExecuteReader_Sale(@" select RetailPay.*
                ,(select abs(sum(rp.PayPresentAmt)) from Retail r inner join RetailPay rp on r.Id=rp.SheetId 
                    where rp.SellWay='B' and rp.PayWay='E' and r.VoucherId=@SheetId) ReturnPresentAmt,pt.Name as PayWayName
                from RetailPay left join wxbase.Payment pt on  RetailPay.Payway = pt.Id
                where SheetId = @SheetId", new SQLiteParameter[] { new SQLiteParameter("@SheetId", id) }))
            {
                while (dataReader.Read())
                {
                    RetailPay retailPay = new RetailPay();
                    retailPay.CardId = GetString(dataReader["CardId"]);
                    retailPay.CoinId = GetString(dataReader["CoinId"]);
                    retailPay.ExchangeRate = BaseUtil.VarToFloat(GetString(dataReader["ExchangeRate"]));
                    retailPay.FlowId = BaseUtil.VarToFloat(GetString(dataReader["FlowId"]));
                    retailPay.PayAmt = BaseUtil.VarToFloat(GetString(dataReader["PayAmt"]));
                    retailPay.PayWay = GetString(dataReader["PayWay"]);
                    retailPay.SellWay = dataReader["SellWay"].ToString();
                    retailPay.Sequence = int.Parse(dataReader["Sequence"].ToString());
                    retailPay.SheetId = dataReader["SheetId"].ToString();
                    retailPay.PayPresentAmt = BaseUtil.VarToFloat(GetString(dataReader["PayPresentAmt"]));
                    retailPay.ReturnPresentAmt = BaseUtil.VarToFloat(GetString(dataReader["ReturnPresentAmt"]));
                    retailPay.PayWayName = GetString(dataReader["PayWayName"]);
                    retailPayList.Add(retailPay);
                }
            }
            return retailPayList;
        }

        /// <summary>
        /// 判断是否显示找零
        /// </summary>
        public bool IsShowPayWayByN(string id)
        {
            // Collects the N pay rows of the sheet itself and of every sheet whose VoucherId
            // points to it, so amounts on a later return are netted against the original sale.
            var dt = ExecuteDataTable_Sale(
                @"SELECT *
                                FROM RetailPay
                                WHERE (
                                          SheetId = @SheetId
                                          OR SheetId IN (
                                                            SELECT Id FROM Retail WHERE VoucherId = @SheetId
                                                        )
                                      )
                                      AND PayWay = 'N' ", new SQLiteParameter[] { new SQLiteParameter("@SheetId", id) });
            if (dt != null && dt.Rows.Count > 0)
            {
                // The PayAmt values are summed as decimals and the method returns true only when
                // the total is positive; e.g. 10 on the sale and -10 on its return give 0 and
                // false. Convert.ToDecimal throws on a DBNull PayAmt.
                var PayAmt = dt.Select().Sum(m => Convert.ToDecimal(m["PayAmt"]));
                if (PayAmt > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 退货获取零售支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<RetailPay> GetTkRetailPayListById(string query)
        {
            List<RetailPay> retailPayList = new List<RetailPay>();
            // The caller supplies the complete SQL text and no parameters are bound; the result
            // set must contain every column read below, or the reader indexer throws. PayWayName
            // is set to an empty string instead of being looked up.
            using (IDataReader dataReader = ExecuteReader_Sale(query, null))
            {
                while (dataReader.Read())
                {
                    RetailPay retailPay = new RetailPay();
                    retailPay.CardId = GetString(dataReader["CardId"]);
                    retailPay.CoinId = GetString(dataReader["CoinId"]);
                    retailPay.ExchangeRate = BaseUtil.VarToFloat(GetString(dataReader["ExchangeRate"]));
                    retailPay.FlowId = BaseUtil.VarToFloat(GetString(dataReader["FlowId"]));
                    retailPay.PayAmt = BaseUtil.VarToFloat(GetString(dataReader["PayAmt"]));
                    retailPay.PayWay = GetString(dataReader["PayWay"]);
                    retailPay.SellWay = dataReader["SellWay"].ToString();
                    retailPay.Sequence = int.Parse(dataReader["Sequence"].ToString());
                    retailPay.SheetId = dataReader["SheetId"].ToString();
                    retailPay.PayWayName = "";
                    retailPayList.Add(retailPay);
                }
            }
            return retailPayList;
        }

        /// <summary>
        /// 支付查询
        /// </summary>
        public DataTable GetRetailPayList(string where)
        {
            // The where argument is appended after b.DictType='Sellway' as raw text, so it must
            // start with a connector such as ' and …' and carry its own literals. Because
            // b.DictType is tested in the WHERE clause, pay rows whose SellWay has no Sellway
            // dictionary entry drop out even though dicttable is left-joined.
            string sql = " select a.sequence,a.sellway,a.payway,b.OptionName as SellWayName, c.Name as PayWayName, a.cardid,a.CoinId,d.Name as CoinName, a.exchangerate,a.payamt,a.PayWay from retailpay a "
                      + " left join wxbase.dicttable b on a.sellway=b.OptionId left join wxbase.payment c on a.payway=c.Id left join wxbase.currency d on a.coinid=d.Id where b.DictType='Sellway'  "
                      + where;

            return ExecuteDataTable_Sale(sql, null);
        }
        /// <summary>
        /// 修改云闪付异常订单状态
        /// </summary>
        /// <returns></returns>
        public bool UpLoadYsRetailStatus(string sheetID, string status)
        {
            // Returns true when at least one Retail row with that Id was updated; an unknown Id
            // gives false rather than an error.
            return ExecuteNonQuery_Sale("update Retail set YsTransFlag=@Status where Id = @Id", new SQLiteParameter[] { new SQLiteParameter("@Status", status), new SQLiteParameter("@Id", sheetID) }) > 0;
        }

        /// <summary>
        /// 零售录入
        /// </summary>
        /// <param name="retail"></param>
        /// <returns></returns>
        public Boolean InsertRetail(Retail retail, List<JalnoVo.VipCashFlow> VipCashFlowList)
        {
            // The transaction is opened before the try block, so a failure while opening it
            // propagates to the caller without any rollback call.
            var tran = GetTransaction_Sale();
            try
            {
                string sqlRetail = string.Empty;
                // The statements run in a fixed order: header, lines, payments, then member cash
                // flow. Each builder fills the SQL through its ref argument and returns the
                // matching parameters, and all four executions share the same transaction object.
                var InsertRetailParams = InsertRetailStr(retail, ref sqlRetail);
                ExecuteNonQuery_Sale(sqlRetail, tran,InsertRetailParams.ToArray());

                string insertRetailEntry = string.Empty;
                var InsertRetailEntryParams = InsertRetailEntryStr(retail, ref insertRetailEntry);
                ExecuteNonQuery_Sale(insertRetailEntry, tran, InsertRetailEntryParams.ToArray());

                // Payments and member cash flow are optional and a null list skips that insert,
                // while RetailEntryList is required: a null list throws inside
                // InsertRetailEntryStr and the catch below rolls back.
                if (retail.RetailPayList != null)
                {
                    string insertRetailPay = string.Empty;
                    var InsertRetailPayParams = InsertRetailPayStr(retail, ref insertRetailPay);
                    ExecuteNonQuery_Sale(insertRetailPay, tran, InsertRetailPayParams.ToArray());
                }

                if (VipCashFlowList != null)
                {
                    string insertVipCashFlow = string.Empty;
                    var InsertVipCashFlowParams = InsertVipCashFlow(VipCashFlowList, retail.Id, retail.YsUserId, ref insertVipCashFlow);
                    ExecuteNonQuery_Sale(insertVipCashFlow, tran, InsertVipCashFlowParams.ToArray());
                }

                // Commit happens only after every insert has succeeded, so the header and its
                // lines, payments and cash-flow rows are stored together or not at all.
                CommitTransaction_Sale();
            }
            catch (Exception ex)
            {
                // Any exception rolls back every insert made so far in this method and is rethrown
                // to the caller, so the method never returns false: it returns true or throws.
                RollbackTransaction_Sale();
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// 录入零售单头返回语句和参数
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<SQLiteParameter> InsertRetailStr(Retail retail, ref string result)
        {
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            // Overwrites result instead of appending to it, unlike the line, payment and cash-flow
            // builders, which use +=. The column list and the VALUES list must stay in the same
            // order, and each placeholder needs a parameter of the same name below.
            result = @"insert into Retail(Id,Type,BranchId
                                                ,SellWay,VoucherId,Amount
                                                ,SheetIntegralAmt,EarnedReward ,CrmReceiptNo
                                                ,TicketChangedFlag,ShiftId,BusinessDate
                                                ,VipId,OperId,OperDate
                                                ,OperBranchId,Memo,IntegralFlow,SheetFlag,UniquenessStr,DutyTime,PosId,SheetSource,YSshippingType,EvtatixOrderCipher,YSUserId,WXOpenId) values(
                                                @Id,@Type,@BranchId
                                                ,@SellWay,@VoucherId,@Amount
                                                ,@SheetIntegralAmt,@EarnedReward,@CrmReceiptNo
                                                ,@TicketChangedFlag,@ShiftId,@BusinessDate
                                                ,@VipId,@OperId,@OperDate
                                                ,@OperBranchId,@Memo,@IntegralFlow,@SheetFlag,@UniquenessStr,@DutyTime,@PosId,@SheetSource,@YSshippingType,@EvtatixOrderCipher,@YSUserId,@WXOpenId)";
            Param.Add(new SQLiteParameter("@Id", retail.Id));
            Param.Add(new SQLiteParameter("@Type", retail.Type));
            Param.Add(new SQLiteParameter("@BranchId", retail.BranchId));
            Param.Add(new SQLiteParameter("@SellWay", retail.SellWay));
            Param.Add(new SQLiteParameter("@VoucherId", retail.VoucherId));
            Param.Add(new SQLiteParameter("@Amount", retail.Amount));
            Param.Add(new SQLiteParameter("@SheetIntegralAmt", retail.SheetIntegralAmt));
            Param.Add(new SQLiteParameter("@EarnedReward", retail.EarnedReward));
            Param.Add(new SQLiteParameter("@CrmReceiptNo", retail.CrmReceiptNo));
            Param.Add(new SQLiteParameter("@TicketChangedFlag", retail.TicketChangedFlag));
            Param.Add(new SQLiteParameter("@ShiftId", retail.ShiftId));
            Param.Add(new SQLiteParameter("@BusinessDate", retail.BusinessDate));
            Param.Add(new SQLiteParameter("@VipId", retail.VipId));
            Param.Add(new SQLiteParameter("@OperId", retail.OperId));
            Param.Add(new SQLiteParameter("@OperDate", retail.OperDate));
            Param.Add(new SQLiteParameter("@OperBranchId", retail.OperBranchId));
            Param.Add(new SQLiteParameter("@Memo", retail.Memo));
            Param.Add(new SQLiteParameter("@IntegralFlow", retail.IntegralFlow));
            Param.Add(new SQLiteParameter("@SheetFlag", retail.PosId));
            Param.Add(new SQLiteParameter("@UniquenessStr", retail.UniquenessStr));
            Param.Add(new SQLiteParameter("@DutyTime", retail.DutyTime));
            Param.Add(new SQLiteParameter("@PosId", retail.PosId));
            // A null or empty SheetSource is stored as "0", so this builder never writes an empty
            // SheetSource.
            Param.Add(new SQLiteParameter("@SheetSource", string.IsNullOrEmpty(retail.SheetSource)?"0": retail.SheetSource));
            Param.Add(new SQLiteParameter("@YSshippingType", retail.YSshippingType)); 
            Param.Add(new SQLiteParameter("@EvtatixOrderCipher", retail.EvtatixOrderCipher));
            Param.Add(new SQLiteParameter("@YSUserId", retail.YsUserId));
            Param.Add(new SQLiteParameter("@WXOpenId", retail.OpenId));
            return Param;
        }
        /// <summary>
        /// 生成零售单身返回语句和参数
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<SQLiteParameter> InsertRetailEntryStr(Retail retail, ref string result)
        {
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            // Builds one insert per entry into a single string; each statement ends in ';' so the
            // batch runs in one ExecuteNonQuery_Sale call. The index suffix keeps parameter names
            // unique across the batch: entry 0 uses @SheetId0, @Sequence0 and so on, entry 1 uses
            // @SheetId1, @Sequence1.
            for (int redetail = 0; redetail < retail.RetailEntryList.Count; redetail++)
            {
                // result is appended to, so the caller must pass an empty string; any starting
                // text would run as part of the batch. An empty RetailEntryList leaves result
                // unchanged and returns no parameters.
                result += string.Format(@"insert into RetailEntry(SheetId,Sequence,ItemId,Barcode
                                                                 ,ActualQty,OriginalPrice,ActualPrice
                                                                 ,SubAmt,AssistantId,CommissionAmt
                                                                 ,PromotionFlag,PromotionSheet,TaxRate,PromotionModel
                                                                 ,Memo,commisionOper,InvoiceFlag
                                                                 ,PickUpType,ParentId,PromotionFlag,UnitFactor,AllPromotionSheet,Integral,VoucherSequence,YsCashGiftNo,YsDiscountAmt) values(
                                                                  @SheetId{0},@Sequence{0},@ItemId{0},@Barcode{0}
                                                                ,@ActualQty{0},@OriginalPrice{0},@ActualPrice{0}
                                                                ,@SubAmt{0},@AssistantId{0},@CommissionAmt{0}
                                                                ,@PromotionFlag{0},@PromotionSheet{0},@TaxRate{0},@PromotionModel{0}
                                                                ,@Memo{0},@CommisionOper{0},@InvoiceFlag{0}
                                                                ,@PickUpType{0},@ParentId{0},@PromotionFlag{0},@UnitFactor{0},@AllPromotionSheet{0},@Integral{0},@VoucherSequence{0},@YsCashGiftNo{0},@YsDiscountAmt{0});", redetail);
                // Every entry is tied to retail.Id; a SheetId already set on the entry objects is
                // not used.
                Param.Add(new SQLiteParameter(string.Format("@SheetId{0}", redetail), retail.Id));
                Param.Add(new SQLiteParameter(string.Format("@Sequence{0}", redetail), retail.RetailEntryList[redetail].Sequence));
                Param.Add(new SQLiteParameter(string.Format("@ItemId{0}", redetail), retail.RetailEntryList[redetail].ItemId));
                Param.Add(new SQLiteParameter(string.Format("@Barcode{0}", redetail), retail.RetailEntryList[redetail].BarCode));
                Param.Add(new SQLiteParameter(string.Format("@ActualQty{0}", redetail), retail.RetailEntryList[redetail].ActualQty));
                // OriginalPrice and ActualPrice are bound as text with two decimals, e.g. 12.5
                // becomes "12.50", while ActualQty and SubAmt are bound as their numeric values.
                Param.Add(new SQLiteParameter(string.Format("@OriginalPrice{0}", redetail), retail.RetailEntryList[redetail].OriginalPrice.ToString("0.00")));
                Param.Add(new SQLiteParameter(string.Format("@ActualPrice{0}", redetail), retail.RetailEntryList[redetail].ActualPrice.ToString("0.00")));
                Param.Add(new SQLiteParameter(string.Format("@SubAmt{0}", redetail), retail.RetailEntryList[redetail].SubAmt));
                Param.Add(new SQLiteParameter(string.Format("@AssistantId{0}", redetail), retail.RetailEntryList[redetail].AssistantId));
                Param.Add(new SQLiteParameter(string.Format("@CommissionAmt{0}", redetail), retail.RetailEntryList[redetail].CommissionAmt));
                Param.Add(new SQLiteParameter(string.Format("@PromotionFlag{0}", redetail), retail.RetailEntryList[redetail].PromotionFlag));
                Param.Add(new SQLiteParameter(string.Format("@PromotionSheet{0}", redetail), retail.RetailEntryList[redetail].PromotionSheet));
                Param.Add(new SQLiteParameter(string.Format("@TaxRate{0}", redetail), retail.RetailEntryList[redetail].TaxRate));
                Param.Add(new SQLiteParameter(string.Format("@Memo{0}", redetail), retail.RetailEntryList[redetail].Memo));
                Param.Add(new SQLiteParameter(string.Format("@CommisionOper{0}", redetail), retail.RetailEntryList[redetail].CommisionOper));
                Param.Add(new SQLiteParameter(string.Format("@InvoiceFlag{0}", redetail), retail.RetailEntryList[redetail].InvoiceFlag));
                Param.Add(new SQLiteParameter(string.Format("@PickUpType{0}", redetail), retail.RetailEntryList[redetail].PickUpType));
                Param.Add(new SQLiteParameter(string.Format("@ParentId{0}", redetail), retail.RetailEntryList[redetail].ParentId));
                Param.Add(new SQLiteParameter(string.Format("@PromotionFlag{0}", redetail), retail.RetailEntryList[redetail].PromotionFlag));
                Param.Add(new SQLiteParameter(string.Format("@UnitFactor{0}", redetail), retail.RetailEntryList[redetail].UnitFactor));
                Param.Add(new SQLiteParameter(string.Format("@AllPromotionSheet{0}", redetail), retail.RetailEntryList[redetail].AllPromotionSheet));
                Param.Add(new SQLiteParameter(string.Format("@Integral{0}", redetail), retail.RetailEntryList[redetail].Integral));
                Param.Add(new SQLiteParameter(string.Format("@VoucherSequence{0}", redetail), retail.RetailEntryList[redetail].VoucherSequence));
                Param.Add(new SQLiteParameter(string.Format("@YsCashGiftNo{0}", redetail), retail.RetailEntryList[redetail].YsCashGiftNo));
                Param.Add(new SQLiteParameter(string.Format("@YsDiscountAmt{0}", redetail), retail.RetailEntryList[redetail].YsDiscountAmt));
                // Binding is by name, so the order of the Param.Add calls does not matter; what
                // matters is that every placeholder in the statement above has a parameter with
                // the same suffixed name.
                Param.Add(new SQLiteParameter(string.Format("@PromotionModel{0}", redetail), retail.RetailEntryList[redetail].PromotionModel));
            }
            return Param;
        }
        /// <summary>
        /// 生成零售支付方式返回语句和参数
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<SQLiteParameter> InsertRetailPayStr(Retail retail, ref string result)
        {
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            // Paytype is reused across iterations and only holds the current payment's PayWay
            // while its CardBalance is chosen.
            string Paytype = "";
            for (int retailpay = 0; retailpay < retail.RetailPayList.Count; retailpay++)
            {
                result += string.Format(@"insert into RetailPay (SheetId,Sequence,SellWay
                                                                ,PayWay,CardId,CoinId
                                                                ,ExchangeRate,PayAmt,CardBalance,PayDate,IsOnLineGift,OrderId,PayPresentAmt,ShopCouponAmt,ShopCouponAmtMemo) 
                                                          values(@SheetId{0},@Sequence{0},@SellWay{0}
                                                                ,@PayWay{0},@CardId{0},@CoinId{0}
                                                                ,@ExchangeRate{0},@PayAmt{0},@CardBalance{0},@PayDate{0},@IsOnLineGift{0},@OrderId{0},@PayPresentAmt{0},@ShopCouponAmt{0},@ShopCouponAmtMemo{0});", retailpay);
                // A payment keeps its own SheetId when it has one and otherwise falls back to
                // retail.Id, so payment rows can be written against a sheet number other than the
                // header's.
                string sheetId = string.IsNullOrEmpty(retail.RetailPayList[retailpay].SheetId)?retail.Id: retail.RetailPayList[retailpay].SheetId;
                Param.Add(new SQLiteParameter(string.Format("@SheetId{0}", retailpay), sheetId));
                Param.Add(new SQLiteParameter(string.Format("@Sequence{0}", retailpay), retail.RetailPayList[retailpay].Sequence));
                Param.Add(new SQLiteParameter(string.Format("@SellWay{0}", retailpay), retail.RetailPayList[retailpay].SellWay));
                Param.Add(new SQLiteParameter(string.Format("@PayWay{0}", retailpay), retail.RetailPayList[retailpay].PayWay));
                Param.Add(new SQLiteParameter(string.Format("@CardId{0}", retailpay), retail.RetailPayList[retailpay].CardId));
                Param.Add(new SQLiteParameter(string.Format("@CoinId{0}", retailpay), retail.RetailPayList[retailpay].CoinId));
                Param.Add(new SQLiteParameter(string.Format("@ExchangeRate{0}", retailpay), retail.RetailPayList[retailpay].ExchangeRate));
                Param.Add(new SQLiteParameter(string.Format("@PayAmt{0}", retailpay), retail.RetailPayList[retailpay].PayAmt));
                Param.Add(new SQLiteParameter(string.Format("@PayDate{0}", retailpay), retail.RetailPayList[retailpay].PayDate));
				Paytype = retail.RetailPayList[retailpay].PayWay;
               // CardBalance depends on the upper-cased PayWay. A code that contains X or T but is
               // not exactly X or T stores AfterBalanceAmt as given; every other code, X and T
               // included, stores BeforeBalanceAmt minus PayAmt, e.g. a balance of 100 and a
               // payment of 30 store 70. A null PayWay throws NullReferenceException at ToUpper.
               if ((Paytype.ToUpper() != "X") && (Paytype.ToUpper() != "T") && (Paytype.ToUpper().Contains("X") || Paytype.ToUpper().Contains("T")))
			   {
					Param.Add(new SQLiteParameter(string.Format("@CardBalance{0}", retailpay), retail.RetailPayList[retailpay].AfterBalanceAmt));
			   }
			   else
				{
					Param.Add(new SQLiteParameter(string.Format("@CardBalance{0}", retailpay), retail.RetailPayList[retailpay].BeforeBalanceAmt - retail.RetailPayList[retailpay].PayAmt));
				}
                Param.Add(new SQLiteParameter(string.Format("@IsOnLineGift{0}", retailpay), retail.RetailPayList[retailpay].IsOnlineGiftItem));
                Param.Add(new SQLiteParameter(string.Format("@OrderId{0}", retailpay), retail.RetailPayList[retailpay].OrderId));
                Param.Add(new SQLiteParameter(string.Format("@PayPresentAmt{0}", retailpay), retail.RetailPayList[retailpay].PayPresentAmt));
                Param.Add(new SQLiteParameter(string.Format("@ShopCouponAmt{0}", retailpay), retail.RetailPayList[retailpay].ShopCouponAmt));
                Param.Add(new SQLiteParameter(string.Format("@ShopCouponAmtMemo{0}", retailpay), retail.RetailPayList[retailpay].ShopCouponAmtMemo));
            }
            return Param;
        }
        /// <summary>
        /// 插入收呗返回的交易记录
        /// </summary>
        /// <param name="sbqi"></param>
        /// <returns></returns>
        public bool InsertShoubeiPayStr(List<ShoubeiQueryInfo> sbqi)
        {
            int SbPayRecordFlag = 0;
            string InsertShoubeiPay = "";
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            // Collects every record into one batch string with index-suffixed parameters, the same
            // way as the retail builders, before any database call is made.
            for (int i = 0; i < sbqi.Count; i++)
            {
                InsertShoubeiPay+= string.Format(@"insert into ShoubeiPay (SheetId,pay_type,mch_name
                                                                ,shop_name,shop_no,mch_no
                                                                ,pay_trace_no,pay_time,total_amount
                                                                ,end_time,td_trade_no,trade_no
                                                                ,qd_trade_no,attach,receipt_amount
                                                                ,sign,user_id,trade_state,refund_trace_no,refund_no,qd_refund_no,type ) 
                                                          values(@SheetId{0},@pay_type{0},@mch_name{0}
                                                                ,@shop_name{0},@shop_no{0},@mch_no{0}
                                                                ,@pay_trace_no{0},@pay_time{0},@total_amount{0}
                                                                ,@end_time{0},@td_trade_no{0},@trade_no{0}
                                                                ,@qd_trade_no{0},@attach{0},@receipt_amount{0}
                                                                ,@sign{0},@user_id{0},@trade_state{0},@refund_trace_no{0},@refund_no{0},@qd_refund_no{0},@type{0} 
                                                                      );", i);
                Param.Add(new SQLiteParameter(string.Format("@SheetId{0}", i), sbqi[i].SheetId));
                Param.Add(new SQLiteParameter(string.Format("@pay_type{0}", i), sbqi[i].pay_type));
                Param.Add(new SQLiteParameter(string.Format("@mch_name{0}", i), sbqi[i].mch_name));
                Param.Add(new SQLiteParameter(string.Format("@shop_name{0}", i), sbqi[i].shop_name));
                Param.Add(new SQLiteParameter(string.Format("@shop_no{0}", i), sbqi[i].shop_no));
                Param.Add(new SQLiteParameter(string.Format("@mch_no{0}", i), sbqi[i].mch_no));
                Param.Add(new SQLiteParameter(string.Format("@pay_trace_no{0}", i), sbqi[i].pay_trace_no));
                Param.Add(new SQLiteParameter(string.Format("@pay_time{0}", i), sbqi[i].pay_time));
                Param.Add(new SQLiteParameter(string.Format("@total_amount{0}", i), sbqi[i].total_amount));
                Param.Add(new SQLiteParameter(string.Format("@end_time{0}", i), sbqi[i].end_time));
                Param.Add(new SQLiteParameter(string.Format("@td_trade_no{0}", i), sbqi[i].td_trade_no));
                Param.Add(new SQLiteParameter(string.Format("@trade_no{0}", i), sbqi[i].trade_no));
                Param.Add(new SQLiteParameter(string.Format("@qd_trade_no{0}", i), sbqi[i].qd_trade_no));
                Param.Add(new SQLiteParameter(string.Format("@attach{0}", i), sbqi[i].attach));
                Param.Add(new SQLiteParameter(string.Format("@receipt_amount{0}", i), sbqi[i].receipt_amount));
                Param.Add(new SQLiteParameter(string.Format("@sign{0}", i), sbqi[i].sign));
                Param.Add(new SQLiteParameter(string.Format("@user_id{0}", i), sbqi[i].user_id));
                Param.Add(new SQLiteParameter(string.Format("@trade_state{0}", i), sbqi[i].trade_state));
                Param.Add(new SQLiteParameter(string.Format("@refund_trace_no{0}", i), sbqi[i].refund_trace_no));
                Param.Add(new SQLiteParameter(string.Format("@refund_no{0}", i), sbqi[i].refund_no));
                Param.Add(new SQLiteParameter(string.Format("@qd_refund_no{0}", i), sbqi[i].qd_refund_no));
                Param.Add(new SQLiteParameter(string.Format("@type{0}", i), sbqi[i].type));


            }
            // On an exception the method calls RollbackTransaction_Sale, swallows the exception
            // and leaves SbPayRecordFlag at 0, so it returns false; CommitTransaction_Sale is
            // called after the try/catch in both cases. The result is true only when
            // ExecuteNonQuery_Sale reports at least one affected row, so an empty list also
            // returns false.
            try
            {
                var tran = GetTransaction_Sale();
                SbPayRecordFlag = ExecuteNonQuery_Sale(InsertShoubeiPay, tran, Param.ToArray());
              
            }
            catch (Exception e)
            {
                RollbackTransaction_Sale();
                
            }

            CommitTransaction_Sale();
            return SbPayRecordFlag > 0 ? true : false;
        }
        /// <summary>
        /// 插入银联支付交易返回数据
        /// </summary>
        /// <param name="ump"></param>
        /// <returns></returns>
        public bool InsertUnionPayStr(List<UnionPayModel> ump)
        {
            // Follows the same pattern as InsertShoubeiPayStr: one batch of index-suffixed inserts
            // run inside a transaction, with exceptions swallowed and false returned when no row
            // was reported written.
            int SbPayRecordFlag = 0;
            string InsertUnionPay = "";
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            for (int i = 0; i < ump.Count; i++)
            {
                InsertUnionPay += string.Format(@"insert into UnionPay (outTradeNo,signType,txnType
                                                                ,txnAmt,merNo,posNo
                                                                ,payType,orgTxnType,invNo
                                                                ,sysTrace,txnTime,authNo
                                                                ,rrn,bankCode,mid
                                                                ,tid,tradeNo,rspStatus
                                                                ,rc,rspText,pan
                                                                ,promotion_amount,real_amount,memo
                                                                ,sheetId,orgTxnTime) 
                                                          values(@outTradeNo{0},@signType{0},@txnType{0}
                                                                ,@txnAmt{0},@merNo{0},@posNo{0}
                                                                ,@payType{0},@orgTxnType{0},@invNo{0}
                                                                ,@sysTrace{0},@txnTime{0},@authNo{0}
                                                                ,@rrn{0},@bankCode{0},@mid{0}
                                                                ,@tid{0},@tradeNo{0},@rspStatus{0}
                                                                ,@rc{0},@rspText{0},@pan{0}
                                                                ,@promotion_amount{0},@real_amount{0},@memo{0}
                                                                ,@sheetId{0},@orgTxnTime{0} 
                                                                      );", i);
                Param.Add(new SQLiteParameter(string.Format("@outTradeNo{0}", i), ump[i].outTradeNo));
                Param.Add(new SQLiteParameter(string.Format("@signType{0}", i), ump[i].signType));
                Param.Add(new SQLiteParameter(string.Format("@txnType{0}", i), ump[i].txnType));
                Param.Add(new SQLiteParameter(string.Format("@txnAmt{0}", i), ump[i].txnAmt));
                Param.Add(new SQLiteParameter(string.Format("@merNo{0}", i), ump[i].merNo));
                Param.Add(new SQLiteParameter(string.Format("@posNo{0}", i), ump[i].posNo));
                Param.Add(new SQLiteParameter(string.Format("@payType{0}", i), ump[i].payType));
                Param.Add(new SQLiteParameter(string.Format("@orgTxnType{0}", i), ump[i].orgTxnType));
                Param.Add(new SQLiteParameter(string.Format("@invNo{0}", i), ump[i].invNo));
                Param.Add(new SQLiteParameter(string.Format("@sysTrace{0}", i), ump[i].sysTrace));
                Param.Add(new SQLiteParameter(string.Format("@txnTime{0}", i), ump[i].txnTime));
                Param.Add(new SQLiteParameter(string.Format("@authNo{0}", i), ump[i].authNo));
                Param.Add(new SQLiteParameter(string.Format("@rrn{0}", i), ump[i].rrn));
                Param.Add(new SQLiteParameter(string.Format("@bankCode{0}", i), ump[i].bankCode));
                Param.Add(new SQLiteParameter(string.Format("@mid{0}", i), ump[i].mid));
                Param.Add(new SQLiteParameter(string.Format("@tid{0}", i), ump[i].tid));
                Param.Add(new SQLiteParameter(string.Format("@tradeNo{0}", i), ump[i].tradeNo));
                Param.Add(new SQLiteParameter(string.Format("@rspStatus{0}", i), ump[i].rspStatus));
                Param.Add(new SQLiteParameter(string.Format("@rc{0}", i), ump[i].rc));
                Param.Add(new SQLiteParameter(string.Format("@rspText{0}", i), ump[i].rspText));
                Param.Add(new SQLiteParameter(string.Format("@pan{0}", i), ump[i].pan));
                Param.Add(new SQLiteParameter(string.Format("@promotion_amount{0}", i), ump[i].promotion_amount));
                Param.Add(new SQLiteParameter(string.Format("@real_amount{0}", i), ump[i].real_amount));
                Param.Add(new SQLiteParameter(string.Format("@memo{0}", i), ump[i].memo));
                Param.Add(new SQLiteParameter(string.Format("@sheetId{0}", i), ump[i].sheetId));
                Param.Add(new SQLiteParameter(string.Format("@orgTxnTime{0}", i), ump[i].orgTxnTime));
               
            }
            try
            {
                var tran = GetTransaction_Sale();
                SbPayRecordFlag = ExecuteNonQuery_Sale(InsertUnionPay, tran, Param.ToArray());

            }
            catch (Exception e)
            {
                RollbackTransaction_Sale();

            }

            CommitTransaction_Sale();
            return SbPayRecordFlag > 0 ? true : false;
        }

        /// <summary>
        /// 插入一卡通交易流水
        /// </summary>
        /// <param name="listUnionPayRetailEntry"></param>
        /// <returns></returns>
        public bool InsertUnionPayRetailStr(List<UnionPayRetailEntry> listUnionPayRetailEntry)
        {
            // Same batch-and-transaction pattern as the two methods above, writing five columns
            // per record into UnionPayRetailEntry.
            int SbPayRecordFlag = 0;
            string InsertUnionPayRetail = "";
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            for (int i = 0; i < listUnionPayRetailEntry.Count; i++)
            {
                InsertUnionPayRetail += string.Format(@"insert into UnionPayRetailEntry (SheetId,OutTradeNo,PayAmt
                                                                ,BusinessId,ThirdPartyId ) 
                                                          values(@SheetId{0},@OutTradeNo{0},@PayAmt{0}
                                                                ,@BusinessId{0},@ThirdPartyId{0}
                                                                      );", i);
                Param.Add(new SQLiteParameter(string.Format("@SheetId{0}", i), listUnionPayRetailEntry[i].SheetId));
                Param.Add(new SQLiteParameter(string.Format("@OutTradeNo{0}", i), listUnionPayRetailEntry[i].OutTradeNo));
                Param.Add(new SQLiteParameter(string.Format("@PayAmt{0}", i), listUnionPayRetailEntry[i].PayAmt));
                Param.Add(new SQLiteParameter(string.Format("@BusinessId{0}", i), listUnionPayRetailEntry[i].BusinessId));
                Param.Add(new SQLiteParameter(string.Format("@ThirdPartyId{0}", i), listUnionPayRetailEntry[i].ThirdPartyId));

            }
            try
            {
                var tran = GetTransaction_Sale();
                SbPayRecordFlag = ExecuteNonQuery_Sale(InsertUnionPayRetail, tran, Param.ToArray());

            }
            catch (Exception e)
            {
                RollbackTransaction_Sale();

            }

            CommitTransaction_Sale();
            return SbPayRecordFlag > 0 ? true : false;
        }
        
        /// <summary>
        /// 生成会员充值交易流水返回参数
        /// </summary>
        /// <param name="VipCashFlowList"></param>
        /// <param name="retailId"></param>
        /// <param name="ysUserID"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<SQLiteParameter> InsertVipCashFlow(List<JalnoVo.VipCashFlow> VipCashFlowList, string retailId, string ysUserID, ref string result)
        {
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            // Builds one VipCashFlow insert per member entry, appending to result like the other
            // builders, so the caller must start with an empty string.
            for (int i = 0; i < VipCashFlowList.Count; i++)
            {
                result += string.Format(@"insert into VipCashFlow(VipId,AcqtualAmt,PayAmt,
                                                                             BalanceAmt,Type,OperId,
                                                                             OperDate,BranchId,Memo,
                                                                             RechargeSchemeId,ItemId,UseCounter,YSUserId)
                                                                      values(@VipId{0},@AcqtualAmt{0},@PayAmt{0},
                                                                             @BalanceAmt{0},@Type{0},@OperId{0},
                                                                             @OperDate{0},@BranchId{0},@Memo{0},
                                                                             @RechargeSchemeId{0},@ItemId{0},@UseCounter{0},@YSUserId{0});", i);
                Param.Add(new SQLiteParameter(string.Format("@VipId{0}", i), VipCashFlowList[i].VipId));
                Param.Add(new SQLiteParameter(string.Format("@AcqtualAmt{0}", i), VipCashFlowList[i].AcqtualAmt));
                Param.Add(new SQLiteParameter(string.Format("@PayAmt{0}", i), VipCashFlowList[i].PayAmt));
                Param.Add(new SQLiteParameter(string.Format("@BalanceAmt{0}", i), VipCashFlowList[i].BalanceAmt));
                Param.Add(new SQLiteParameter(string.Format("@Type{0}", i), VipCashFlowList[i].Type));
                Param.Add(new SQLiteParameter(string.Format("@OperId{0}", i), VipCashFlowList[i].OperId));
                // OperDate comes from the clock when the parameters are built, not from the
                // VipCashFlow objects, so every row in one batch gets nearly the same time.
                Param.Add(new SQLiteParameter(string.Format("@OperDate{0}", i), DateTime.Now));
                Param.Add(new SQLiteParameter(string.Format("@BranchId{0}", i), VipCashFlowList[i].BranchId));
                // Memo is the same fixed text on every row; any memo on the VipCashFlow objects is
                // not written.
                Param.Add(new SQLiteParameter(string.Format("@Memo{0}", i), "POS系统支付流水"));
                // The sale's Id goes into RechargeSchemeId and the ysUserID argument into YSUserId
                // on every row, which links each cash-flow row to the sheet InsertRetail writes in
                // the same transaction.
                Param.Add(new SQLiteParameter(string.Format("@RechargeSchemeId{0}", i), retailId));
                Param.Add(new SQLiteParameter(string.Format("@ItemId{0}", i), VipCashFlowList[i].ItemId));
                Param.Add(new SQLiteParameter(string.Format("@UseCounter{0}", i), VipCashFlowList[i].UseCounter));
                Param.Add(new SQLiteParameter(string.Format("@YSUserId{0}", i), ysUserID));
            }
            return Param;
        }
        /// <summary>
        /// 生成临时数据，每次交易结束后需要删除临时数据
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="redata"></param>
        /// <param name="rpdata"></param>
        public void CreateDataToTemp(Retail retail, List<RetailEntry> redata, List<RetailPay> rpdata, List<JalnoVo.VipCashFlow> VipCashFlowList)
        {
            // Does nothing when retail is null. redata and rpdata are iterated without null
            // checks, so a null list throws inside the try and ends up in the catch.
            if (retail != null)
            {
                string sql1 = @"insert into Retail_Temp(Id,Type,BranchId,SellWay,VoucherId,Amount,SheetIntegralAmt,EarnedReward,CrmReceiptNo,TicketChangedFlag,ShiftId,BusinessDate,VipId,OperId,OperDate,OperBranchId,Memo) values(@Id,@Type,@BranchId,@SellWay,@VoucherId,@Amount,@SheetIntegralAmt,@EarnedReward,@CrmReceiptNo,@TicketChangedFlag,@ShiftId,@BusinessDate,@VipId,@OperId,@OperDate,@OperBranchId,@Memo)";
                string sql2 = @"insert into RetailEntry_Temp(SheetId,Sequence,ItemId,ActualQty,OriginalPrice,ActualPrice,SubAmt,AssistantId,CommissionAmt,PromotionFlag,PromotionSheet,TaxRate,Memo,CommisionOper,InvoiceFlag,AllPromotionSheet,PromotionModel) values(@SheetId,@Sequence,@ItemId,@ActualQty,@OriginalPrice,@ActualPrice,@SubAmt,@AssistantId,@CommissionAmt,@PromotionFlag,@PromotionSheet,@TaxRate,@Memo,@CommisionOper,@InvoiceFlag,@AllPromotionSheet,@PromotionModel)";
                string sql3 = @"insert into RetailPay_Temp(SheetId,Sequence,SellWay,PayWay,CardId,CoinId,ExchangeRate,PayAmt) values(@SheetId,@Sequence,@SellWay,@PayWay,@CardId,@CoinId,@ExchangeRate,@PayAmt)";
                // A timestamp formatted yyyyMMddHHmmss is appended to every id after an
                // underscore, e.g. sheet S1 becomes S1_ followed by the 14-digit time, so writing
                // the same sheet again a second later does not collide with its earlier temp rows.
                string nowtime = DateTime.Now.ToString("yyyyMMddHHmmss");

                // The transaction is opened outside the try. Exceptions inside it are rolled back
                // and not rethrown, and CommitTransaction_Sale is still called after the catch, so
                // the caller is never told of a failure.
                var tran = GetTransaction_Sale();

                try
                {
                    List<SQLiteParameter> parms1 = new List<SQLiteParameter>();
                    parms1.Add(new SQLiteParameter("@Id", retail.Id + "_" + nowtime));
                    parms1.Add(new SQLiteParameter("@Type", retail.Type));
                    parms1.Add(new SQLiteParameter("@BranchId", retail.BranchId));
                    parms1.Add(new SQLiteParameter("@SellWay", retail.SellWay));
                    parms1.Add(new SQLiteParameter("@VoucherId", retail.VoucherId));
                    parms1.Add(new SQLiteParameter("@Amount", retail.Amount));
                    parms1.Add(new SQLiteParameter("@SheetIntegralAmt", retail.SheetIntegralAmt));
                    parms1.Add(new SQLiteParameter("@EarnedReward", retail.EarnedReward));
                    parms1.Add(new SQLiteParameter("@CrmReceiptNo", retail.CrmReceiptNo));
                    parms1.Add(new SQLiteParameter("@TicketChangedFlag", retail.TicketChangedFlag));
                    parms1.Add(new SQLiteParameter("@ShiftId", retail.ShiftId));
                    parms1.Add(new SQLiteParameter("@BusinessDate", retail.BusinessDate));
                    parms1.Add(new SQLiteParameter("@VipId", retail.VipId));
                    parms1.Add(new SQLiteParameter("@OperId", retail.OperId));
                    parms1.Add(new SQLiteParameter("@OperDate", retail.OperDate));
                    parms1.Add(new SQLiteParameter("@OperBranchId", retail.OperBranchId));
                    parms1.Add(new SQLiteParameter("@Memo", retail.Memo));

                    // The header goes in first under the suffixed id, followed by one statement
                    // per entry and one per payment, all on the transaction opened above.
                    ExecuteNonQuery_Sale(sql1, tran, parms1.ToArray());

                    List<SQLiteParameter> parms2 = new List<SQLiteParameter>();
                    foreach (var redetail in redata)
                    {
                        parms2.Add(new SQLiteParameter("@SheetId", redetail.SheetId + "_" + nowtime));
                        parms2.Add(new SQLiteParameter("@Sequence", redetail.Sequence));
                        parms2.Add(new SQLiteParameter("@ItemId", redetail.ItemId));
                        parms2.Add(new SQLiteParameter("@ActualQty", redetail.ActualQty));
                        parms2.Add(new SQLiteParameter("@OriginalPrice", redetail.OriginalPrice));
                        parms2.Add(new SQLiteParameter("@ActualPrice", redetail.ActualPrice));
                        parms2.Add(new SQLiteParameter("@SubAmt", redetail.SubAmt));
                        parms2.Add(new SQLiteParameter("@AssistantId", redetail.AssistantId));
                        parms2.Add(new SQLiteParameter("@CommissionAmt", redetail.CommissionAmt));
                        parms2.Add(new SQLiteParameter("@PromotionFlag", redetail.PromotionFlag));
                        parms2.Add(new SQLiteParameter("@PromotionSheet", redetail.PromotionSheet));
                        parms2.Add(new SQLiteParameter("@TaxRate", redetail.TaxRate));
                        parms2.Add(new SQLiteParameter("@Memo", redetail.Memo));
                        parms2.Add(new SQLiteParameter("@CommisionOper", redetail.CommisionOper));
                        parms2.Add(new SQLiteParameter("@InvoiceFlag", redetail.InvoiceFlag));
                        parms2.Add(new SQLiteParameter("@AllPromotionSheet", redetail.AllPromotionSheet));
                        parms2.Add(new SQLiteParameter("@PromotionModel", redetail.PromotionModel));
                        ExecuteNonQuery_Sale(sql2, tran, parms2.ToArray());
                    }

                    List<SQLiteParameter> parms3 = new List<SQLiteParameter>();
                    foreach (var retailpay in rpdata)
                    {
                        parms3.Add(new SQLiteParameter("@SheetId", retailpay.SheetId + "_" + nowtime));
                        parms3.Add(new SQLiteParameter("@Sequence", retailpay.Sequence));
                        parms3.Add(new SQLiteParameter("@SellWay", retailpay.SellWay));
                        parms3.Add(new SQLiteParameter("@PayWay", retailpay.PayWay));
                        parms3.Add(new SQLiteParameter("@CardId", retailpay.CardId));
                        parms3.Add(new SQLiteParameter("@CoinId", retailpay.CoinId));
                        parms3.Add(new SQLiteParameter("@ExchangeRate", retailpay.ExchangeRate));
                        parms3.Add(new SQLiteParameter("@PayAmt", retailpay.PayAmt));
                        ExecuteNonQuery_Sale(sql3, tran, parms3.ToArray());
                    }
                }
                catch (Exception e)
                {
                    RollbackTransaction_Sale();
                }

                CommitTransaction_Sale();
            }
        }

        /// <summary>
        /// 销售统计-销售汇总表
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetSaleSum(string OperId, string BeginDate, string EndDate, string BranchId)
        {
            // Each total multiplies a per-row factor chosen from Retail.SellWay: 1 for A in the
            // sales columns, -1 for B and F in the return columns, 1 for C in PresentQty, and 1
            // for A, B, C and F in the Sub columns. Quantities are scaled by 1000 and amounts by
            // 100, cast to int and divided back, which truncates toward zero: a quantity sum of
            // 1.2345 becomes 1234 and then 1.234. If return lines hold negative quantities, e.g.
            // -2, ReturnQty shows 2.
            string sql = " select Retail.BranchId as BranchId,\r\n                                     Branch.Name as BranchName,\r\n                                     rtrim(Operator.ID) as CashierID,\r\n                                     rtrim(Operator.Name) as CashierName,\r\n                                     cast(sum((case Retail.SellWay when 'A' then 1.00 else 0 end) * RetailEntry.ActualQty*1000) as int)/1000.000 as SalesQty,\r\n                                     cast(  sum((case Retail.SellWay when 'A' then 1.00 else 0 end) * RetailEntry.SubAmt*100) as int)/100.00  as SalesAmt,\t\r\n                                     cast(  sum((case Retail.SellWay when 'B' then -1.00 when 'F'  then -1 else 0 end) * RetailEntry.ActualQty*1000) as int)/1000.000 as  ReturnQty,\r\n                                     cast(  sum((case Retail.SellWay when 'B' then -1.00 when 'F' then -1 else 0 end) * RetailEntry.SubAmt*100) as int)/100.00 as  ReturnAmt,\r\n                                     cast(   sum((case Retail.SellWay when 'C' then 1.00 else 0 end) * RetailEntry.ActualQty*1000) as int)/1000.000 as PresentQty,\r\n                                     cast(   sum((case Retail.SellWay when 'A' then 1.00 when 'B' then 1 when 'C' then 1 when 'F'then 1 else 0 end) * RetailEntry.ActualQty*1000) as int)/1000.000 as  SubQty,\r\n                                     cast(  sum((case Retail.SellWay when 'A'  then 1.00 when  'B'  then 1 when 'C'  then 1 when 'F' then 1  else 0 end) * RetailEntry.SubAmt*100) as int)/100.00 as SubAmt\r\n                                from Retail,\r\n                                     RetailEntry,\r\n                                     wxbase.Branch as Branch ,\r\n                                     wxbase.Item as Item,\r\n                                     wxbase.Operator as  Operator\r\n                               where Retail.Id=RetailEntry.SheetId\r\n                                     and Retail.BranchId = Branch.Id\r\n                                     and RetailEntry.ItemId=Item.Id\r\n                                     and Operator.Id=Retail.OperId";
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();

            // BranchId is trimmed and compared with the trimmed column, so stored ids with
            // surrounding spaces still match; a blank BranchId adds no branch condition.
            if (!string.IsNullOrEmpty(BranchId.Trim()))//门店
            {
                sql = sql + " and  ltrim(rtrim(Retail.branchid)) = @BranchId ";
                lstParameter.Add(new SQLiteParameter("@BranchId", BranchId.Trim()));
            }

            if (!string.IsNullOrEmpty(OperId.Trim()))//营业员
            {

                sql = sql + " and (Retail.OperId like '%' || @OperId || '%'  or Operator.Name like '%' || @OperName || '%') ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId.Trim()));
                lstParameter.Add(new SQLiteParameter("@OperName", OperId));
            }

            // BusinessDate is compared as text with between, inclusive at both ends. A given
            // BeginDate is reformatted to yyyy-MM-dd through BaseUtil.VarToDate, but EndDate is
            // bound as typed, so it must be in a format that sorts against the stored values; a
            // blank EndDate becomes tomorrow's short date string.
            sql = sql + " and Retail.BusinessDate between @BeginDate and @EndDate";
            lstParameter.Add(new SQLiteParameter("@BeginDate", BeginDate.Trim() == "" ? " 2000-1-1 " : BaseUtil.VarToDate(BeginDate).ToString("yyyy-MM-dd")));
            lstParameter.Add(new SQLiteParameter("@EndDate", EndDate.Trim() == "" ? DateTime.Today.AddDays(1).ToShortDateString() : EndDate));

            // Rows are grouped by branch, branch name and trimmed operator name, giving one
            // summary row per cashier name within each branch.
            sql += "      group by Retail.BranchId,Branch.Name,rtrim(Operator.Name)   ";
            return ExecuteDataTable_Sale(sql, lstParameter.ToArray());
        }

        /// <summary>
        /// Fills five tables for one business date and branch through ref parameters: retail
        /// payments, member recharges, member refunds, member settlements and convenience-service
        /// payments. PaymentList drives the dynamic columns; each of its rows needs Id and CurrId,
        /// and their concatenation becomes both a column suffix and a literal inside the SQL.
        /// </summary>
        public void GetCashierDaysum(string Date, string BranchId, DataTable PaymentList, ref DataTable retailDt, ref DataTable vIpRechargeDt, ref DataTable ReturnVipAmtInfoDt, ref DataTable vipSettleDt, ref DataTable convenienceDt)
        {
            string sql = @"select * from (SELECT  A.BranchId  RBranchId,
	                                  a.OperId  OperId,
	                                  a.BusinessDate  BusinessDate ";
            foreach (DataRow dr in PaymentList.Rows)
            {
                // For each payment code, e.g. Id C with CurrId RMB giving CRMB, the column
                // RetailCRMB sums PayAmt where PayWay||CoinId is CRMB and subtracts twice the
                // PayAmt of rows where SellWay||PayWay||CoinId is DCRMB. A D row is counted once
                // in the first sum, so the subtraction flips its sign: a sale row of 50 and a D
                // row of 20 give 70 - 40 = 30.
                sql += string.Format(@",sum((case b.PayWay||B.CoinId when '{0}' THEN 1  ELSE 0 END) * b.PayAmt) 
	                                              - sum((case B.SellWay||B.PayWay||B.CoinId when 'D{0}' THEN 1   ELSE 0 END) * 2 * PayAmt) Retail{0} ", dr["Id"].ToString() + dr["CurrId"].ToString());
            }
            // t1 is grouped per branch, operator and date, while t3, t2 and t4 are single-row
            // aggregates over the whole branch for the date joined on 1=1, so their totals repeat
            // unchanged on every operator's row.
            sql += @" FROM retail a 
                      inner join retailpay b on a.id=b.sheetid 
                           where a.BusinessDate =@Date and
                                 a.branchId =@BranchId          
                        group by a.BranchId , a.OperId ,a.BusinessDate) t1

                     left join (select ifnull(SUM(Case when wmCode ='MEITUAN_PAY' or wmCode ='MEITUAN_ERP' then shopReceiptAmount else 0 end),0) RetailMEITUAN_PAY,
                                       ifnull(SUM(Case when wmCode ='E_PAY' or wmCode ='E_AUTH_PAY'  then shopReceiptAmount else 0 end),0) RetailE_PAY,
                                       ifnull(SUM(Case when wmCode ='BAIDU_PAY' or wmCode ='BAIDU_AUTH' or wmCode ='BAIDU_ERP'  then shopReceiptAmount else 0 end),0) RetailBAIDU_PAY,
                                       ifnull(SUM(Case when wmCode ='JDDJ_AUTH' then shopReceiptAmount else 0 end),0) RetailJDDJ_AUTH,
                                       ifnull(SUM(Case when wmCode ='EBLS_AUTH' then shopReceiptAmount else 0 end),0) RetailEBLS_AUTH
                               FROM EvtatixRetail 
                               left join Retail R1 on EvtatixRetail.id=R1.UniquenessStr
                               WHERE 1=1 and not exists(select 1 from Retail R2 where R2.VoucherId=R1.Id and R2.SellWay='F' ) and EvtatixRetail.payType = 2
                                    and R1.BusinessDate =@Date and R1.BranchId =@BranchId)t3 on 1=1

                    left join (select count(Id) as RetailRetailCount
                                ,SUM(case when SellWay ='B' or SellWay='F' then 1 else 0 end) as RetailReturnCount
					             from Retail
	  				             where BusinessDate =@Date
                                  and Retail.BranchId =@BranchId )t2 on 1=1 

                    left join ( select SUM(case when SellWay='A' or SellWay='P' and Amount>0 then Amount else 0 end) as RetailSaleAmount,
		                               SUM(case when SellWay='B' or SellWay='F' then abs(Amount) else 0 end) as RetailReturnAmount,
                                       SUM(case when SellWay='P' and Amount<0 then Amount else 0 end) as RetailPrizeAmount
                                  from Retail
	  				             where BusinessDate =@Date
                                   and Retail.BranchId =@BranchId )t4 on 1=1 
                    ";
            // In t3 only EvtatixRetail rows with payType 2 count, and only when no F sheet points
            // back to the linked sale. In t4, AND binds tighter than OR, so every A sheet adds to
            // RetailSaleAmount whatever the sign of its Amount, while P sheets add there only when
            // positive and go to RetailPrizeAmount when negative.
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            lstParameter.Add(new SQLiteParameter("@Date", Date));
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));

            // @Date and @BranchId are bound once and the same list is reused for the recharge,
            // refund and settlement queries below; only the convenience query builds its own list.
            retailDt = ExecuteDataTable_Sale(sql, lstParameter.ToArray());
            // 会员充值
            sql = @"SELECT  A.BranchId as vBranchId
						 ,A.OperId as OperId
						 ,substr(operdate,1,10) OperDate
                         ,(select ifnull(sum(PresentAmt),'0.00')
                             from viprecharge 
                            where substr(operdate,1,10)=substr(A.operdate,1,10) and         
                                  operid=A.OperId and               
                                  branchid=A.branchId ) as zsAmt  
                    ";

            // Recharge columns are built only for payment codes whose upper-cased Id is not L, E,
            // S, T, V or N; the excluded codes get no Vip column at all. Each column adds A rows
            // and subtracts D rows once, unlike the retail columns, which subtract twice. zsAmt
            // sums PresentAmt of the same operator, branch and day, or '0.00' when there is none.
            foreach (var item in PaymentList.AsEnumerable().Where(a => a["Id"].ToString().ToUpper() != "L" && a["Id"].ToString().ToUpper() != "E" && a["Id"].ToString().ToUpper() != "S" && a["Id"].ToString().ToUpper() != "T" && a["Id"].ToString().ToUpper() != "V" && a["Id"].ToString().ToUpper() != "N").ToList())
            {
                sql += string.Format(",SUM((CASE B.SellWay||B.PayWay||B.CoinId WHEN 'A{0}' THEN 1 WHEN  'D{0}'  then -1  ELSE 0 END) * B.PayAmt )  Vip{0}", item["Id"].ToString() + item["CurrId"].ToString());
            }
            sql += @" FROM  VipRecharge A 
                           INNER JOIN VipRechargeEntry B ON A.Id=B.sheetid  
                                where substr(A.operdate,1,10) = @Date and
                                      a.branchId =@BranchId             
                             GROUP BY A.BranchId,A.OperId,substr(operdate,1,10) ";
            vIpRechargeDt = ExecuteDataTable_Sale(sql, lstParameter.ToArray());
            // 退还会员金额信息
            sql = @"SELECT A.BranchId,
                                                                OperId,
                                                                substr(operdate,1,10) operdate,
                                                                sum(case A.[type] when 10 then A.PayAmt else 0 end) duesAmt,
                                                                sum(case A.[type] when 6 then A.PayAmt else 0 end) returnAmt	 
                                                           FROM VipCashFlow  A
                                                          where  substr(operdate,1,10) =@Date  AND
                                                                 a.branchId=@BranchId 
                                                       GROUP BY A.BranchId,OperId,substr(operdate,1,10) ";
            // Refund sums split VipCashFlow.PayAmt by type: type 10 goes into duesAmt, type 6 into
            // returnAmt, and every other type adds 0. Dates match on the first ten characters of
            // operdate.
            ReturnVipAmtInfoDt = ExecuteDataTable_Sale(sql, lstParameter.ToArray());

            // 会员结算
            string VipSettlesql = string.Empty;
            // Settlement columns skip a longer list of payment Ids, and every code is matched as
            // RTRIM(PayWay)||'RMB', so a payment row's CoinId plays no part and a code whose
            // CurrId is not RMB never collects any amount.
            foreach (var item in PaymentList.AsEnumerable().Where(a => a["Id"].ToString().ToUpper() != "S" && a["Id"].ToString().ToUpper() != "G" && a["Id"].ToString().ToUpper() != "E" && a["Id"].ToString().ToUpper() != "T" &&a["Id"].ToString().ToUpper() != "N" 
                && a["Id"].ToString().ToUpper() != "U" && a["Id"].ToString().ToUpper() != "V" 
                && a["Id"].ToString().ToUpper() != "W" && a["Id"].ToString().ToUpper() != "Y" && a["Id"].ToString().ToUpper() != "X").ToList())
            {
                VipSettlesql += string.Format(" ,SUM(case RTRIM(b.PayWay)||'RMB' when '{0}' then b.PayAmt else 0 end ) as 'GZ{0}'   ", item["Id"].ToString() + item["CurrId"].ToString());
            }
            // VipSettle is left-joined to VipCreditPay on UniquenessStr and the result is a single
            // aggregate row with MAX(OperId), selected by DutyTime rather than by OperDate.
            VipSettlesql = string.Format(@"select  MAX(OperId) as OperId {0}
					                            from VipSettle a
                                           left join VipCreditPay b on a.UniquenessStr = b.UniquenessStr
	  				                           where a.DutyTime = @Date and 
							                         a.BranchId =@BranchId ", VipSettlesql);
            vipSettleDt = ExecuteDataTable_Sale(VipSettlesql, lstParameter.ToArray());
            //便利店
            string convenienceSql = @" SELECT a.OperId ,sum(b.PayAmt) as PayAmount ";
            foreach (DataRow dr in PaymentList.Rows)
            {
                convenienceSql += string.Format(@",sum((case b.PayWay||B.CoinId when '{0}' THEN 1  ELSE 0 END) * b.PayAmt) 
	                                              - sum((case B.PayWay||B.CoinId when 'D{0}' THEN 1   ELSE 0 END) * 2 * PayAmt) Convenience{0} ", dr["Id"].ToString() + dr["CurrId"].ToString());
            }
            // The convenience query covers every operator and every branch for the day, from @Date
            // up to @Date plus 23:59:59, compared as text; it uses its own parameter list because
            // it needs @DateEnd, and it returns one row per OperId.
            convenienceSql += @" FROM ConvenienceServices a  
                                                left join ConvenienceServicesEntry b on a.Id = b.SheetId
                                                where a.[OperDate] >= @Date and a.[OperDate] <= @DateEnd
                                                group by a.[OperId]";
            List<SQLiteParameter> lstConvenienceParameter = new List<SQLiteParameter>();
            lstConvenienceParameter.Add(new SQLiteParameter("@Date", Date));
            lstConvenienceParameter.Add(new SQLiteParameter("@DateEnd", Date + " 23:59:59"));
            convenienceDt = ExecuteDataTable_Sale(convenienceSql, lstConvenienceParameter.ToArray());

        }
        #endregion

        #region 销售明细统计

        /// <summary>
        /// 销售明细统计
        /// </summary>
        /// <param name="strWhere"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public DataTable GetRetailList(string strWhere, string BeginDate, string EndDate, string BranchId, string OperId)
        {
            // Returns one row per sale line, joining the header to its lines, items, branch and
            // sell-way name. ItemName uses the barcode-unit name when a barcode-unit row matches
            // the line's ItemId and Barcode, and the item name otherwise.
            string sql = @"select Retail.Id as SheetId,
                                     Retail.VipId as VipId,
                                     Retail.BranchId as BranchId,
							         Branch.Name as BranchName,
							         Retail.OperDate as OperDate,
                                     Retail.Memo as Memo,
							         DictTable.OptionName as SellWayName,
							         RetailEntry.ItemId as ItemId,
							         Item.Barcode as Barcode,
							         (case when  ifnull(e.itemId ,'') ='' then ITEM.Name else e.BarcodeName end )  as ItemName,
							         RetailEntry.ActualQty as ActualQty,
							         RetailEntry.ActualPrice as ActualPrice,
							         RetailEntry.SubAmt as SubAmt,
							         Cashier.Name as CashierName	
					         FROM Retail   
                       INNER JOIN RetailEntry  ON Retail.ID=RetailEntry.SHEETID
                       INNER JOIN wxbase.ITEM ITEM ON RetailEntry.ITEMID = ITEM.ID
                       LEFT JOIN wxbase.itemBarcodeUnit e on e.itemid =RetailEntry.itemId and e.Barcode = RetailEntry.Barcode
                       INNER JOIN wxbase.Branch Branch ON Retail.BRANCHID = Branch.ID
                       INNER JOIN wxbase.dicttable dicttable  ON dicttable.OptionId=Retail.SellWay
                        LEFT JOIN wxbase.Vip Vip ON Retail.VIPID = Vip.ID 
                        LEFT JOIN wxbase.Operator as Cashier   ON Retail.OPERID =Cashier.ID ";
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();


            // Each non-blank argument appends an ' and …' condition to the end of the SQL text
            // together with its parameter; BranchId and OperId compare the trimmed column with the
            // trimmed argument.
            if (!string.IsNullOrEmpty(BranchId.Trim()))//仓库
            {
                sql = sql + " and  ltrim(rtrim(Retail.BranchId)) = @BranchId ";
                lstParameter.Add(new SQLiteParameter("@BranchId", BranchId.Trim()));
            }

            if (!string.IsNullOrEmpty(OperId.Trim()))//营业员
            {
                sql = sql + " and  ltrim(rtrim(Retail.OperId)) = @OperId ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId.Trim()));
            }

            // strWhere is used only as a member id: its trimmed text is bound to @VipId and is not
            // spliced into the SQL.
            if (!string.IsNullOrEmpty(strWhere.Trim()))//VipId
            {
                sql = sql + " and (Retail.VipId = @VipId)";
                lstParameter.Add(new SQLiteParameter("@VipId", strWhere.Trim()));
            }


            // The date condition is added only when BeginDate is non-blank, and EndDate is then
            // bound trimmed but otherwise as given, even if blank.
            if (!string.IsNullOrEmpty(BeginDate.Trim()))//时间
            {
                sql = sql + " and Retail.OperDate between @BeginDate and @EndDate";
                lstParameter.Add(new SQLiteParameter("@BeginDate", BeginDate.Trim()));
                lstParameter.Add(new SQLiteParameter("@EndDate", EndDate.Trim()));
            }
            sql = sql + " and Retail.OperDate >= Vip.SendDate order by Retail.OperDate desc ";
            return ExecuteDataTable_Sale(sql, lstParameter.ToArray());
        }
        /// <summary>
        /// 获取零售流水统计表格
        /// </summary>
        /// <returns></returns>
        public DataTable RetailStatisticRetailFlow(string OperId, string BranchId, string BeginDate, string EndDate, string ItemId, string AssistantId, string PosId)
        {
            // subWhere starts as a single space so the format placeholder always receives text.
            // AssistantId filters on the line, PosId and OperId on the header, and each appends
            // its own ' and …' clause.
            string subWhere = " ";
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            // @BranchId and both dates are always bound, and unlike GetSheetTable there is no
            // fallback for blank dates, so the caller must supply both bounds in the stored
            // OperDate format.
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));
            lstParameter.Add(new SQLiteParameter("@BeginDate", BeginDate));
            lstParameter.Add(new SQLiteParameter("@EndDate", EndDate));
            if (!string.IsNullOrEmpty(AssistantId))
            {
                subWhere = " and RetailEntry.AssistantId = @AssistantId ";
                lstParameter.Add(new SQLiteParameter("@AssistantId", AssistantId));
            }

            if (!string.IsNullOrEmpty(PosId))
            {
                subWhere += " and Retail.PosId=@PosId ";
                lstParameter.Add(new SQLiteParameter("@PosId", PosId));
            }

            if (!string.IsNullOrEmpty(OperId))
            {
                subWhere += " and  Retail.OperId = @OperId ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId));
            }

            // SellWayName is chosen per line: P sheets get their own label first; otherwise
            // positive quantity and amount give the sale label, a negative quantity gives the
            // return label, and positive quantity with zero amount gives the gift label. Any other
            // case, such as zero quantity or a positive quantity with a negative amount, yields
            // null.
            DataTable dt = ExecuteDataTable_Sale(string.Format(
                                @"select retail.id sheetId,
                                                   wxbase.Item.Id ItemId,
	                                               wxbase.item.Barcode Barcode,
	                                               wxbase.item.Name ItemName,
	                                               RetailEntry.ActualQty ActualQty,
                                                   retailentry.ActualPrice ActualPrice,
	                                               RetailEntry.SubAmt SubAmt, 
                                                   CASE when Retail.SellWay='P' then '兑奖' else
							                            CASE WHEN RetailEntry.ActualQty > 0.00 AND RetailEntry.SubAmt > 0.00 THEN '销售' 
                                                             WHEN RetailEntry.ActualQty < 0.00 THEN '退货' 
                                                             WHEN RetailEntry.ActualQty > 0.00 AND RetailEntry.SubAmt = 0.00 THEN '赠送'
                                                        END
							                       end  AS SellWayName
                                from Retail
		                        inner join RetailEntry on Retail.Id = RetailEntry.SheetId
                                inner join wxbase.Item on RetailEntry.ItemId = wxbase.Item.Id
                                     where Retail.BranchId=@BranchId 
                                           {0} and  
                                           Retail.OperDate between @BeginDate and @EndDate
							               order by retail.OperDate  desc", subWhere), lstParameter.ToArray());
            // The item filter runs in memory after the query, as a DataView RowFilter on ItemId.
            // Single quotes are doubled so an id containing one still forms a valid filter
            // literal, e.g. A'1 becomes 'A''1'. ToTable copies the matching rows into a new table.
            if (!string.IsNullOrEmpty(ItemId))
            {
                DataView dv = dt.DefaultView;
                dv.RowFilter = " ItemId='" + ItemId.Replace("'", "''") + "'";
                dt = dv.ToTable();
            }
            return dt;
        }
        #endregion

        public bool ExistPosSheetId(string sheetId)
        {
            try
            {
                // Id is trimmed in SQL but the argument is not, so the caller must pass an id
                // without padding. The scalar is 1 when a row exists and null otherwise, which
                // VarToInt turns into its fallback 0. Any exception, including a database error,
                // is reported as false.
                var retailNo = BaseUtil.VarToInt(ExecuteScalar_Sale("select 1 from Retail where trim(id)=@SheetId", new SQLiteParameter[] { new SQLiteParameter("@SheetId", sheetId) }), 0);
                return retailNo > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 便利店业务统计
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="AssistantId"></param>
        /// <returns></returns>
        public DataTable RetailStatisticConvenienceService(string operId, string BeginDate, string EndDate, string AssistantId)
        {
            // Lists one operator's convenience services between two OperDate values, inclusive,
            // with the service name, its parent's name and a label from ServiceType: '1' gives one
            // label, anything else, including a missing service row, gives the other.
            string sql = @"SELECT  c.Name AS 'ParentName' ,
                                            b.Name AS 'Name' ,
                                            a.ActualPrice ,
                                            a.ActualQty ,
                                            a.Amount ,
                                            CASE WHEN b.ServiceType = '1' THEN '收款'
                                                 ELSE '付款'
                                            END AS 'OperType',
                                            a.OperDate,a.Memo
                                    FROM    ConvenienceServices AS a
                                            LEFT JOIN wxbase.ServiceItems b ON a.ServiceId = b.Id
                                            LEFT JOIN wxbase.ServiceItems c ON b.ParentId = c.Id
                                    WHERE   a.OperDate >= @BeginDate
                                            AND a.OperDate <= @EndDate
                                            AND a.OperId = @OperId";
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            lstParameter.Add(new SQLiteParameter("@BeginDate", BeginDate));
            lstParameter.Add(new SQLiteParameter("@EndDate", EndDate));
            lstParameter.Add(new SQLiteParameter("@OperId", operId));
            // AssistantId is used as search text here: a row passes when the service name or its
            // parent's name contains it.
            if (!string.IsNullOrEmpty(AssistantId))
            {
                sql += @"   AND ( b.Name LIKE '%' || @AssistantId || '%' OR c.name LIKE '%' || @AssistantId || '%') ";
                lstParameter.Add(new SQLiteParameter("@AssistantId", AssistantId));
            }


            return ExecuteDataTable_Sale(sql, lstParameter.ToArray());
        }

        public string GetLocalMaxFlowId(string key)
        {
            // key must hold at least three ';'-separated parts, PosId, day text and keyword,
            // otherwise indexing keys throws IndexOutOfRangeException.
            string[] keys = key.Split(';');

            string PosId = keys[0];
            string strToday = keys[1];
            string keyWord = keys[2];


            // The prefix is RT plus PosId, day text and keyword, and only ids exactly four
            // characters longer than the prefix are considered. Because those ids share one
            // length, the text max() also finds the highest number when the suffix is digits: with
            // prefix RT01X5K (7 characters), RT01X5K0009 and RT01X5K0010 both have 11 characters
            // and 0010 wins.
            string preSheetNo = "RT" + PosId + strToday + keyWord;
            // Returns the highest matching Id as text, or whatever BaseUtil.VarToStr gives for a
            // null scalar when no sheet with the prefix exists yet.
            string maxSheetId = BaseUtil.VarToStr(ExecuteScalar_Sale(string.Format("select max(Id) as Id from Retail where Id like @PreSheetNo || '%' and length(trim(Id))={0}", preSheetNo.Length + 4), new SQLiteParameter[] { new SQLiteParameter("@PreSheetNo", preSheetNo) }));

            return maxSheetId;

        }

        public string GetLocalVipMaxFlowId(string key)
        {
            string localMaxFlowId = string.Empty;
            string sql = "select max(Id) from VipRecharge where Id like 'VR' || @Key || '%' ";


            // Substring(9) takes everything after the ninth character, and a key shorter than 9
            // characters throws ArgumentOutOfRangeException. A one-character tail restricts
            // matches to ids of 16 characters and a two-character tail to 17, that is VR plus the
            // key plus four more: a 10-character key gives 2 + 10 + 4 = 16. Any other tail length
            // adds no length condition.
            string prefix = key.Substring(9, key.Length - 9);
            if (prefix.Length == 1)// 一位数流水位
            {
                sql += " and length(trim(Id))==16  ";
            }
            if (prefix.Length == 2) // 两位数流水位
            {
                sql += " and length(trim(Id))==17 ";
            }

            // Returns the empty string when the scalar is null or empty, and otherwise the largest
            // matching VR id as text.
            object objLocalFlowId = ExecuteScalar_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@Key", key) });
            if (objLocalFlowId != null && objLocalFlowId.ToString() != "")
            {
                localMaxFlowId = objLocalFlowId.ToString();
            }

            return localMaxFlowId;

        }

        public Boolean ExistZFBRetailEntry(string sheetId)
        {
            // Counts ZFBRetailEntry rows whose trimmed SheetId equals the trimmed argument; a null
            // sheetId throws at Trim. count(1) always yields a number, so the result is true
            // exactly when at least one row exists.
            int retcode = int.Parse(ExecuteScalar_Sale(@"select count(1)  from ZFBRetailEntry where trim(SheetId)=@SheetId", new SQLiteParameter[] { new SQLiteParameter("@SheetId", sheetId.Trim()) }).ToString());
            if (!string.IsNullOrEmpty(retcode.ToString()) && retcode > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload records a payment from a returnPay result: a non-null result copies its
        /// trade fields and stores PayType "1", while a null result stores empty strings and
        /// PayType "2". Both paths store PayCompletedType "1" and bind Amt as the text passed in.
        /// </summary>
        public bool insertZFBRetailEntry(string sheetId, string OffLineTradeNo, ZFBInterFaceReturnInfo.returnPay ZFBReturnInfo, string Amt)
        {
            bool flag = false;
            string InsertZFBRetail = "insert into ZFBRetailEntry(SheetId,OfflineTradeNo,OnlineTradeNo,TradeNo,BuyerLogonID,PayTime,FundBills,PayType,PayAmt,PayCompletedType)  values(@SheetId,@OfflineTradeNo,@OnlineTradeNo,@TradeNo,@BuyerLogonID,@PayTime,@FundBills,@PayType,@PayAmt,@PayCompletedType)";

            try
            {
                List<SQLiteParameter> lstParameters = new List<SQLiteParameter>();
                lstParameters.Add(new SQLiteParameter("@SheetId", sheetId));
                lstParameters.Add(new SQLiteParameter("@OffLineTradeNo", OffLineTradeNo));
                if (ZFBReturnInfo != null)
                {
                    lstParameters.Add(new SQLiteParameter("@OnlineTradeNo", ZFBReturnInfo.OnlineTradeNo));
                    lstParameters.Add(new SQLiteParameter("@TradeNo", ZFBReturnInfo.TradeNo));
                    lstParameters.Add(new SQLiteParameter("@BuyerLogonID", ZFBReturnInfo.BuyerLogonID));
                    lstParameters.Add(new SQLiteParameter("@PayTime", ZFBReturnInfo.PayTime));
                    lstParameters.Add(new SQLiteParameter("@FundBills", ZFBReturnInfo.FundBills));
                    lstParameters.Add(new SQLiteParameter("@PayType", "1"));//内扫
                }
                else
                {
                    lstParameters.Add(new SQLiteParameter("@OnlineTradeNo", ""));
                    lstParameters.Add(new SQLiteParameter("@TradeNo", ""));
                    lstParameters.Add(new SQLiteParameter("@BuyerLogonID", ""));
                    lstParameters.Add(new SQLiteParameter("@PayTime", ""));
                    lstParameters.Add(new SQLiteParameter("@FundBills", ""));
                    lstParameters.Add(new SQLiteParameter("@PayType", "2"));//外扫
                }
                lstParameters.Add(new SQLiteParameter("@PayAmt", Amt));
                lstParameters.Add(new SQLiteParameter("@PayCompletedType", "1"));
                // The insert runs without a transaction; flag is true when it affected a row, and
                // any exception makes the method return false.
                flag = ExecuteNonQuery_Sale(InsertZFBRetail, lstParameters.ToArray()) > 0 ? true : false;
            }
            catch (Exception e)
            {

                return false;
            }


            return flag;
        }

        public bool insertEVTATIXTgq(string sheetId, EvtatixTgqReault tgqModel)
        {
            bool flag = false;
            string sql = @" INSERT INTO  evtatix_t_pay_ticket_list 
           ( cBill_C , couponCode , dbusiness , couponDesc , couponPrice 
           , couponDiscountPrice , disamount  , couponState , couponName , expireDate 
           , buyingDate  , usingDate , couponType , operid , other2 , couponNum , couponAllCode )
            VALUES
           ( @cBill_C, @couponCode, @dbusiness, @couponDesc, @couponPrice
           , @couponDiscountPrice, @disamount, @couponState , @couponName, @expireDate
           , @buyingDate, @usingDate, @couponType, @operid, @other2, @couponNum, @couponAllCode)";

            try
            {

                // couponAllCode is split on commas and empty pieces are skipped, so A,,B writes
                // two rows, one for A and one for B. Each row has couponNum 1 and carries the full
                // comma list in couponAllCode.
                foreach(string tcode in tgqModel.couponAllCode.Split(new char[]{','}))
                {
                    if (!string.IsNullOrEmpty(tcode))
                    {

                        List<SQLiteParameter> lstParameters = new List<SQLiteParameter>();
                        lstParameters.Add(new SQLiteParameter("@cBill_C", tgqModel.cBill_C));
                        lstParameters.Add(new SQLiteParameter("@couponCode", tcode));
                        // Dates are stored as text: dbusiness keeps its time, while the expire,
                        // buying and using dates get a midnight time from the format string.
                        lstParameters.Add(new SQLiteParameter("@dbusiness", tgqModel.dbusiness.ToString("yyyy-MM-dd HH:mm:ss")));
                        lstParameters.Add(new SQLiteParameter("@couponDesc", tgqModel.couponDesc));
                        lstParameters.Add(new SQLiteParameter("@couponPrice", tgqModel.couponPrice));
                        lstParameters.Add(new SQLiteParameter("@couponDiscountPrice", tgqModel.couponDiscountPrice));
                        // disamount is couponDiscountPrice minus couponPrice, e.g. 80 and 100 give
                        // -20.
                        lstParameters.Add(new SQLiteParameter("@disamount", tgqModel.couponDiscountPrice - tgqModel.couponPrice));
                        lstParameters.Add(new SQLiteParameter("@couponState", tgqModel.couponState));
                        lstParameters.Add(new SQLiteParameter("@couponName", tgqModel.couponName));
                        lstParameters.Add(new SQLiteParameter("@expireDate", tgqModel.expireDate1.ToString("yyyy-MM-dd 00:00:00")));
                        lstParameters.Add(new SQLiteParameter("@buyingDate", tgqModel.buyingDate1.ToString("yyyy-MM-dd 00:00:00")));
                        lstParameters.Add(new SQLiteParameter("@usingDate", tgqModel.usingDate1.ToString("yyyy-MM-dd 00:00:00")));
                        lstParameters.Add(new SQLiteParameter("@couponType", tgqModel.couponType));
                        lstParameters.Add(new SQLiteParameter("@operid", tgqModel.operid));
                        lstParameters.Add(new SQLiteParameter("@other2", tgqModel.other2));
                        lstParameters.Add(new SQLiteParameter("@couponNum", 1));
                        lstParameters.Add(new SQLiteParameter("@couponAllCode", tgqModel.couponAllCode));

                        // Each code is inserted by its own ExecuteNonQuery_Sale call outside any
                        // transaction, so when a later insert throws, the rows already written
                        // stay and the method returns false.
                        var r = ExecuteNonQuery_Sale(sql, lstParameters.ToArray());
                    }
                }
                
                // flag becomes true once the loop ends without an exception, including when
                // couponAllCode held no non-empty code and nothing was inserted.
                flag = true;
            }
            catch (Exception e)
            {

                return false;
            }


            return flag;
        }
        /// <summary>
        /// This overload takes the trade values directly: PayTime is the current clock formatted
        /// yyyyMMddHHmmss, FundBills receives EvtatixType, and TradeNo and BuyerLogonID are stored
        /// empty. Exceptions return false.
        /// </summary>
        public bool insertZFBRetailEntry(string sheetId, string OffLineTradeNo, string Amt, string PayCompletedType, string PayType, string OnlineTradeNo,string EvtatixType, string act_xddstore_id = "", string brand_code = "", string pay_scene = "", string ack_type = "")
        {
            bool flag = false;
            string InsertZFBRetail = "insert into ZFBRetailEntry(SheetId,OfflineTradeNo,OnlineTradeNo,TradeNo,BuyerLogonID,PayTime,FundBills,PayType,PayAmt,PayCompletedType,act_xddstore_id,ack_type,pay_scene,brand_code)  values(@SheetId,@OfflineTradeNo,@OnlineTradeNo,@TradeNo,@BuyerLogonID,@PayTime,@FundBills,@PayType,@PayAmt,@PayCompletedType,@act_xddstore_id,@ack_type,@pay_scene,@brand_code)";

            try
            {
                List<SQLiteParameter> lstParameters = new List<SQLiteParameter>();
                lstParameters.Add(new SQLiteParameter("@SheetId", sheetId));
                lstParameters.Add(new SQLiteParameter("@OffLineTradeNo", OffLineTradeNo));
                lstParameters.Add(new SQLiteParameter("@OnlineTradeNo",OnlineTradeNo));
                lstParameters.Add(new SQLiteParameter("@TradeNo", ""));
                lstParameters.Add(new SQLiteParameter("@BuyerLogonID", ""));
                lstParameters.Add(new SQLiteParameter("@PayTime", DateTime.Now.ToString("yyyyMMddHHmmss")));
                lstParameters.Add(new SQLiteParameter("@FundBills", EvtatixType));
                lstParameters.Add(new SQLiteParameter("@PayType", PayType));
                lstParameters.Add(new SQLiteParameter("@PayAmt", Amt));
                lstParameters.Add(new SQLiteParameter("@PayCompletedType", PayCompletedType));
                // The four extra columns are kept only for PayType "3"; for any other PayType they
                // are blanked before binding, whatever the caller passed.
                if (PayType != "3")
                {
                    act_xddstore_id = "";
                    brand_code = "";
                    pay_scene = "";
                    ack_type = "";
                }
                lstParameters.Add(new SQLiteParameter("@act_xddstore_id", act_xddstore_id));
                lstParameters.Add(new SQLiteParameter("@ack_type", ack_type));
                lstParameters.Add(new SQLiteParameter("@pay_scene", pay_scene));
                lstParameters.Add(new SQLiteParameter("@brand_code", brand_code));
                flag = ExecuteNonQuery_Sale(InsertZFBRetail, lstParameters.ToArray()) > 0 ? true : false;
            }
            catch (Exception e)
            {

                return false;
            }


            return flag;
        }
        /// <summary>
        /// This overload writes a pre-created payment. OnlineTradeNo always comes from
        /// ZFBReturnInfo, so a null ZFBReturnInfo throws inside the try and the method returns
        /// false.
        /// </summary>
        public Boolean insertZFBRetailEntry(string sheetId, string OffLineTradeNo, ZFBInterFaceReturnInfo.returnPreCreate ZFBReturnInfo, string Amt, ZFBInterFaceReturnInfo.returnQuery Query)
        {
            bool flag = false;
            string InsertZFBRetail = "insert into ZFBRetailEntry(SheetId,OfflineTradeNo,OnlineTradeNo,TradeNo,BuyerLogonID,PayTime,FundBills,PayType,PayAmt,PayCompletedType)  values(@SheetId,@OfflineTradeNo,@OnlineTradeNo,@TradeNo,@BuyerLogonID,@PayTime,@FundBills,@PayType,@PayAmt,@PayCompletedType)";

            try
            {
                List<SQLiteParameter> lstParameters = new List<SQLiteParameter>();
                lstParameters.Add(new SQLiteParameter("@SheetId", sheetId));
                lstParameters.Add(new SQLiteParameter("@OffLineTradeNo", OffLineTradeNo));
                lstParameters.Add(new SQLiteParameter("@OnlineTradeNo", ZFBReturnInfo.OnlineTradeNo));
                // With a query result the row is stored as completed, PayCompletedType "1", with
                // its trade details. Without one, the QR code text goes into TradeNo, FundBills
                // gets a fixed pending text and PayCompletedType is "2". PayType is "1" in both
                // cases.
                if (Query != null)
                {
                    lstParameters.Add(new SQLiteParameter("@TradeNo", Query.TradeNo));
                    lstParameters.Add(new SQLiteParameter("@BuyerLogonID", Query.BuyerLogonID));
                    lstParameters.Add(new SQLiteParameter("@PayTime", Query.PayTime));
                    lstParameters.Add(new SQLiteParameter("@FundBills", Query.FundBills));
                    lstParameters.Add(new SQLiteParameter("@PayCompletedType", "1"));
                }
                else
                {
                    lstParameters.Add(new SQLiteParameter("@TradeNo", ZFBReturnInfo.QRCode));
                    lstParameters.Add(new SQLiteParameter("@BuyerLogonID", ""));
                    lstParameters.Add(new SQLiteParameter("@PayTime", ""));
                    lstParameters.Add(new SQLiteParameter("@FundBills", "支付宝待支付"));
                    lstParameters.Add(new SQLiteParameter("@PayCompletedType", "2"));
                }
                lstParameters.Add(new SQLiteParameter("@PayType", "1"));
                lstParameters.Add(new SQLiteParameter("@PayAmt", Amt));
                flag = ExecuteNonQuery_Sale(InsertZFBRetail, lstParameters.ToArray()) > 0 ? true : false;
            }
            catch (Exception e)
            {

                return false;
            }


            return flag;
        }

        /// <summary>
        /// Updates only rows matching both SheetId and PayType and returns true even when no row
        /// matched; exceptions from the update propagate to the caller.
        /// </summary>
        public Boolean UpdateZFBRetailEntry(string SheetId,string PayCompletedType,string PayType)
        {
            string sql = " update ZFBRetailEntry set PayCompletedType = @PayCompletedType where sheetId=@SheetId and PayType = @PayType ";
            ExecuteNonQuery_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@PayCompletedType", PayCompletedType), new SQLiteParameter("@SheetId", SheetId), new SQLiteParameter("@PayType", PayType) });
            return true;
        }

        

        
        /// <summary>
        /// Returns every ZFBRetailEntry row for the sheet and pay type; an empty list means no
        /// record, and PayAmt is the only field converted to a number.
        /// </summary>
        public List<ZFBRetailEntry> GetZFBRetailEntry(string SheetId, string PayType)
        {
            List<ZFBRetailEntry> zfblist = new List<ZFBRetailEntry>();
            using (IDataReader dataReader = ExecuteReader_Sale(" select * from ZFBRetailEntry where sheetId=@SheetId and PayType = @PayType ", new SQLiteParameter[] { new SQLiteParameter("@SheetId", SheetId), new SQLiteParameter("@PayType", PayType) }))
            {
                while (dataReader.Read())
                {
                    JalnoVo.ZFBRetailEntry zfbr = new ZFBRetailEntry();
                    zfbr.SheetId = GetString(dataReader["SheetId"]);
                    zfbr.BuyerLogonID = GetString(dataReader["BuyerLogonID"]);
                    zfbr.FundBills = GetString(dataReader["FundBills"]);
                    zfbr.OfflineTradeNo = dataReader["OfflineTradeNo"].ToString();
                    zfbr.OnlineTradeNo = dataReader["OnlineTradeNo"].ToString();
                    zfbr.PayTime = dataReader["PayTime"].ToString();
                    zfbr.TradeNo = dataReader["TradeNo"].ToString();
                    zfbr.PayType = dataReader["PayType"].ToString();
                    zfbr.PayAmt = BaseUtil.VarToFloat(dataReader["PayAmt"].ToString());
                    zfbr.PayCompletedType = dataReader["PayCompletedType"].ToString();
                    zfblist.Add(zfbr);
                }
            }
            return zfblist;

        }
        /// <summary>
        /// Reads all ShoubeiPay rows for the sheet into ShoubeiPay objects; amounts stay as text,
        /// copied with ToString.
        /// </summary>
        public List<ShoubeiPay> GetShoubeiEntry(string SheetId)
        {
            List<ShoubeiPay> zfblist = new List<ShoubeiPay>();
            using (IDataReader dataReader = ExecuteReader_Sale(" select * from ShoubeiPay where sheetId=@SheetId ", new SQLiteParameter[] { new SQLiteParameter("@SheetId", SheetId) }))
            {
                while (dataReader.Read())
                {
                    JalnoVo.ShoubeiPay zfbr = new ShoubeiPay();
                    zfbr.SheetId = GetString(dataReader["SheetId"]);
                    zfbr.pay_type = GetString(dataReader["pay_type"]);
                    zfbr.mch_name = GetString(dataReader["mch_name"]);
                    zfbr.shop_name = dataReader["shop_name"].ToString();
                    zfbr.shop_no = dataReader["shop_no"].ToString();
                    zfbr.mch_no = dataReader["mch_no"].ToString();
                    zfbr.pay_trace_no = dataReader["pay_trace_no"].ToString();
                    zfbr.pay_time = dataReader["pay_time"].ToString();
                    zfbr.end_time = dataReader["end_time"].ToString();
                    zfbr.total_amount = dataReader["total_amount"].ToString();
                    zfbr.td_trade_no = dataReader["td_trade_no"].ToString();
                    zfbr.trade_no = dataReader["trade_no"].ToString();
                    zfbr.qd_trade_no = dataReader["qd_trade_no"].ToString();
                    zfbr.attach = dataReader["attach"].ToString();
                    zfbr.receipt_amount = dataReader["receipt_amount"].ToString();
                    zfbr.sign = dataReader["sign"].ToString();
                    zfbr.user_id = dataReader["user_id"].ToString();
                    zfbr.trade_state = dataReader["trade_state"].ToString();
                    zfbr.trade_state = dataReader["refund_trace_no"].ToString();
                    zfbr.trade_state = dataReader["refund_no"].ToString();
                    zfbr.trade_state = dataReader["qd_refund_no"].ToString();
                    zfbr.trade_state = dataReader["type"].ToString();
                    zfblist.Add(zfbr);
                }
            }
            return zfblist;

        }
        public List<UnionPayModel> GetUnionEntry(string SheetId,string PayTypeId)
        {
            List<UnionPayModel> unionPayModel = new List<UnionPayModel>();
            // UnionPay rows are inner-joined to the sheet's RetailPay rows with the given PayWay,
            // so a sheet without such a payment returns nothing, and a sheet with two such pay
            // rows returns every UnionPay row twice.
            using (IDataReader dataReader = ExecuteReader_Sale(" select UnionPay.* from UnionPay inner join RetailPay on UnionPay.sheetId=RetailPay.SheetId where UnionPay.sheetId=@SheetId and  RetailPay.PayWay=@PayWay", new SQLiteParameter[] { new SQLiteParameter("@SheetId", SheetId), new SQLiteParameter("@PayWay", PayTypeId) }))
            {
                while (dataReader.Read())
                {
                    UnionPayModel umm = new UnionPayModel();
                    umm.sheetId = GetString(dataReader["sheetId"]);
                    umm.outTradeNo = GetString(dataReader["outTradeNo"]);
                    umm.signType = GetString(dataReader["signType"]);
                    umm.txnType = dataReader["txnType"].ToString();
                    umm.orgOutTradeNo = dataReader["OutTradeNo"].ToString();
                    umm.txnAmt = dataReader["txnAmt"].ToString();
                    umm.merNo = dataReader["merNo"].ToString();
                    umm.posNo = dataReader["posNo"].ToString();
                    umm.tradeNo = GetString(dataReader["tradeNo"]);
                    umm.sysTrace = GetString(dataReader["sysTrace"]);
                    umm.rrn = GetString(dataReader["rrn"]);
                    umm.orgTxnTime = GetString(dataReader["orgTxnTime"]);
                    unionPayModel.Add(umm);
                }
            }
            return unionPayModel;

        }
        /// <summary>
        /// 重新打印小票
        /// </summary>
        /// <param name="sheetId">单号</param>
        /// <param name="OperId">操作员</param>
        /// <param name="sheetType">零售1，充值2</param>
        /// <returns></returns>
        public DataTable RePrintSheet(string sheetId, string OperId, string sheetType, string startTiime, string endTime, bool IsHasReturnRetail, string payTypeFlag = "", string branchId = "", string posId = "")
        {
            string strWhere = string.Empty;
            string OpenSql = "";
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            // sheetType "1" builds the query over Retail with the optional filters below; any
            // other value reads VipRecharge, returns PayAmt under the name Amount, and applies
            // none of the retail-only filters, branch and POS included.
            if (sheetType == "1")
            {
                // Unless IsHasReturnRetail is set, sheets with SellWay B are left out.
                if (!IsHasReturnRetail)
                {
                    strWhere = @" and sellway!='B' ";//默认零售小票补打不过滤退货
                }

                //订单状态 YL：银联卡  SM：扫码  YLSM：银联卡和扫码
                if (!string.IsNullOrEmpty(payTypeFlag))
                {
                    // payTypeFlag keeps only sheets that have a pay row with one of the named
                    // PayWay codes; an unknown flag adds nothing.
                    switch (payTypeFlag)
                    {
                        case "YL":
                            strWhere += @" and retail.Id in(select SheetId from RetailPay where PayWay in ('YL')) ";
                            break;
                        case "SM":
                            strWhere += @" and retail.Id in(select SheetId from RetailPay where PayWay in ('SM')) ";
                            break;
                        case "YLSM":
                            strWhere += @" and retail.Id in(select SheetId from RetailPay where PayWay in ('YL','SM')) ";
                            break;
                        default:
                            break;
                    }
                }
                // A branch filter keeps sheets from the branch itself plus its child branches in
                // Branch whose ParentId is the given id and whose POSFlag, UseFlag and Property
                // hold the listed values.
                if (!string.IsNullOrEmpty(branchId))
                {
                    strWhere += @" and retail.BranchId in (select id from Branch where Id = @BranchId
                    union all
                    select id from Branch where 1=1 and POSFlag<>'0'  and UseFlag='1'  and Property = '9' and ParentId = @BranchId ) ";
                    lstParameter.Add(new SQLiteParameter("@BranchId", branchId));
                }

                if (!string.IsNullOrEmpty(posId))
                {
                    strWhere += @" and retail.PosId = @PosId ";
                    lstParameter.Add(new SQLiteParameter("@PosId", posId));
                }
                // Both sheet kinds are wrapped as T1 with a constant Type of 1 or 2 and
                // inner-joined to wxbase.operator, so a sheet whose operator is missing is not
                // offered for reprint.
                OpenSql = string.Format(@"select T1.*,T2.name OperName from (
                                                  select Id
                                                        ,1 AS Type 
                                                        ,VipId
                                                        ,(cast(Amount as text)  ) as  Amount 
                                                        ,OperId,OperDate 
                                                    from retail where 1=1  {0}
                                                ) AS T1                                                                               
                                                INNER JOIN wxbase.operator T2 ON T1.OperId = T2.Id
                                          where 1=1  ", strWhere);
            }
            else
            {
                OpenSql = string.Format(@"select T1.*,T2.name OperName from (
                                                  select Id
                                                        ,2 as Type
                                                        ,VipId
                                                        ,(cast(PayAmt as text)  ) as  Amount 
                                                        ,OperId
                                                        ,OperDate 
                                                    from VipRecharge
                                                ) AS T1                                                                               
                                                INNER JOIN wxbase.operator T2 ON T1.OperId = T2.Id
                                          where 1=1  ", strWhere);
            }


            #region 传值－单号、营业员

            // The sheet number is matched as a suffix: '%' || @SheetId finds any Id ending in the
            // text, e.g. 123 matches an Id ending in 0123.
            if (!string.IsNullOrEmpty(sheetId))
            {
                OpenSql = OpenSql + " and T1.Id like '%' || @SheetId ";
                lstParameter.Add(new SQLiteParameter("@SheetId", sheetId));
            }

            if (!string.IsNullOrEmpty(OperId))
            {
                OpenSql = OpenSql + " and T1.OperId = @OperId ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId));
            }

            // Type is compared with the integer from VarToInt. For the Retail query this repeats
            // the sheetType "1" choice; for the VipRecharge query any sheetType that converts to
            // something other than 2 matches no row, while an empty sheetType adds no Type filter.
            if (!string.IsNullOrEmpty(sheetType))
            {
                OpenSql = OpenSql + " and T1.Type = @SheetType ";
                lstParameter.Add(new SQLiteParameter("@SheetType", BaseUtil.VarToInt(sheetType)));
            }

            // Start and end times are compared as text against OperDate, inclusive on both sides,
            // so they must use the stored format.
            if (!string.IsNullOrEmpty(startTiime))
            {
                OpenSql = OpenSql + " and T1.OperDate >= @StartTime ";
                lstParameter.Add(new SQLiteParameter("@StartTime", startTiime));
            }
            if (!string.IsNullOrEmpty(endTime))
            {
                OpenSql = OpenSql + " and T1.OperDate <= @EndTime ";
                lstParameter.Add(new SQLiteParameter("@EndTime", endTime));
            }

            OpenSql = OpenSql + " order by t1.OperDate desc ";

            #endregion

            return ExecuteDataTable_Sale(OpenSql, lstParameter.ToArray());
        }
        /// <summary>
        /// 查询可退货的商品信息
        /// </summary>
        /// <param name="RetailId">零售id</param>
        /// <returns></returns>
        public DataTable searchReturnRetail(string RetailId, bool isOnline)
        {
            DataTable dt = new DataTable();
            // Besides the line data, each row carries values used for returns: isHasVip counts the
            // sheet's E pay rows, IsReturnAmt is 1 when an F sheet points to this sheet,
            // IndentState is always empty, and IntegralFlow falls back to EarnedReward, or 0, when
            // IntegralFlow is 0.
            string strSql = @"SELECT A.Sellway
                                                  ,A.vipid 
                                                  ,A.Amount
                                                  ,case when A.IntegralFlow=0 then ifnull(A.EarnedReward, 0) else A.IntegralFlow end IntegralFlow
                                                  ,B.FlowId 
                                                  ,B.UnitFactor
                                                  ,case when E.FlowId is null then '0'  else '1' end as IsItemBarcodeUnit                                                  
                                                  ,C.Id ItemId
	                                              ,case when E.Barcode is null then C.Name else case when E.BarcodeName ='' then C.Name||'(' || F.Name || ')' else E.BarcodeName end end as ItemName 
	                                              ,case when B.Barcode is null then C.Barcode else B.Barcode end as Barcode
                                                  ,case when E.Barcode is null then D.Name else F.Name end as UnitName
                                                  ,B.ActualQty
                                                  ,(select sum(ActualQty) from retailentry,Retail 
                                                                         where Retail.Id=RetailEntry.SheetId 
                                                                           and VoucherId=A.Id
                                                                           and RetailEntry.ItemId=C.Id
                                                                           and Retail.SellWay='B'
                                                                           and RetailEntry.VoucherSequence=B.Sequence) ReturnActualQty
	                                              ,(select count(*) from retailpay 
                                                                   where sheetid=A.Id and payway='E') isHasVip
                                                  ,B.OriginalPrice
	                                              ,B.ActualPrice
                                                  ,G.Id AssistantId
                                                  ,G.Name AssistantName
                                                  ,B.PickUpType
                                                  ,C.POSSwapFlag
                                                  ,C.POSDiscountFlag 
                                                  ,C.POSBargainingFlag
                                                  ,B.PromotionFlag
                                                  ,b.promotionsheet 
                                                  ,b.AllPromotionSheet 
                                                  ,(select 1 from Retail where SellWay='F' and VoucherId=A.Id) as IsReturnAmt
                                                  ,'' as IndentState
                                                  ,B.Integral
                                                  ,B.SubAmt
                                                  ,A.Id SheetId
                                                  ,B.Sequence as VoucherSequence
                                                  ,A.UniquenessStr
                                                  ,B.YsDiscountAmt
                                                  ,B.YsCashGiftNo 
                                                  ,B.YsDiscountReturnAmt
                                              FROM Retail A
		                                INNER JOIN RetailEntry B ON A.Id= B.SheetId
		                                INNER JOIN wxbase.Item C ON B.ItemId= C.Id
		                                INNER JOIN wxbase.Unit D ON C.UnitId = D.Id
                                        left JOIN wxbase.ItemBarcodeUnit E ON B.ItemId= E.ItemId and B.Barcode =E.Barcode
                                        left JOIN wxbase.Unit F ON E.UnitId =F.Id 
		                                LEFT JOIN wxbase.Operator G ON B.AssistantId = G.Id 
                                        where 1=1  ";
            string sheetId = "";

            // A.Id is compared after removing RT and _ from it, so the caller passes the id
            // without them: a stored Id RT01_0005 matches RetailId 010005. The parameter itself is
            // not trimmed.
            strSql += " and replace(replace(A.Id,'RT',''),'_','')=@RetailId ";
            sheetId = "'" + RetailId + "'";
            strSql = string.Format(strSql, RetailId, sheetId);
            // The outer filter keeps lines that still have quantity left to return.
            // ReturnActualQty sums the quantities of B sheets whose VoucherId is this sheet, for
            // the same item and with VoucherSequence equal to this line's Sequence: with 3 sold
            // and returns of -2, 3 + -2 = 1 remains and the line stays, while returns of -3 leave
            // 0 and the line is dropped.
            strSql = string.Format(@"select * from ({0}) t where t.ActualQty+ifnull(ReturnActualQty,0)>0", strSql);
            dt = ExecuteDataTable_Sale(strSql, new SQLiteParameter[] { new SQLiteParameter("@RetailId", RetailId) });
            //再排除商品数量已退完的商品
            for (int i = dt.Rows.Count - 1; i > -1; i--)
            {
                // The rows are walked from last to first so RemoveAt does not shift unvisited rows
                // into the current index. The check repeats the SQL condition in C#, with both
                // quantities read through VarToFloat at three decimals.
                DataRow dr = dt.Rows[i];
                if (BaseUtil.VarToFloat(dr["ActualQty"], 3) + BaseUtil.VarToFloat(dr["ReturnActualQty"], 3) <= 0)//商品数量是负数是退货，商品退货要用正数相加
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }
      
        /// <summary>
        /// 取未上传的零售数目
        /// </summary>
        /// <returns></returns>
        public bool IsHasNoUploadingData()
        {
            // True when at least one Retail row still has transflag '0'; ResetUploadTransFlag
            // writes '1' into the same column.
            return (Convert.ToInt32(ExecuteScalar_Sale(@"select count(1) 
                                from retail 
                               where transflag='0' ")) > 0) ? true : false;
        }

        /// <summary>
        /// 检查资料
        /// </summary>
        /// <param name="DayNum"></param>
        /// <param name="TopNum"></param>
        /// <returns></returns>
        public DataTable CheckRetailItem(int DayNum, int TopNum, string ItemClsId, bool onlySaleReserveItem)
        {
            // Returns at most TopNum ItemIds ranked by total quantity sold since a cutoff date,
            // largest first.
            string strWIr = "";
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                // The class filter is a prefix match on itemclsid; its parameter is added further
                // down under the same condition, so the two checks must stay in step.
                strWIr += " and c.itemclsid like @ItemClsId || '%' ";
            }

            //只获取有关联预约的商品品类
            if (onlySaleReserveItem)
            {
                // Restricts the ranking to items that have a wxbase.ReserveItemSetting row; this
                // clause needs no parameter.
                strWIr += $@" and exists(select 1 from wxbase.ReserveItemSetting E where c.Id = E.ItemId) ";
            }

            string sql = $@"select b.[ItemId] from retail a
                                          inner join retailEntry b on a.id = b.sheetId   
                                          inner join wxbase.item c  on b.itemid = c.id 
                                               where a.operdate >= @Operdate
                                               {strWIr} 
                                            Group by b.[ItemId]     
                                            order by sum(ActualQty) desc
                                               limit @TopNum  ";
            List<SQLiteParameter> lstPams = new List<SQLiteParameter>();
            // Math.Abs makes the sign of DayNum irrelevant: 7 and -7 both give a cutoff seven days
            // before today, formatted yyyy-MM-dd and compared as text with operdate, so the
            // current time of day plays no part.
            lstPams.Add(new SQLiteParameter("@Operdate", DateTime.Now.AddDays(System.Math.Abs(DayNum) * -1).ToString("yyyy-MM-dd")));
            lstPams.Add(new SQLiteParameter("@TopNum", TopNum));
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                lstPams.Add(new SQLiteParameter("@ItemClsId", ItemClsId));
            }
            return ExecuteDataTable_Sale(sql, lstPams.ToArray());
        }
        /// <summary>
        /// 获取收银员日结数据
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="StorageId"></param>
        /// <param name="DutyTime"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public DataSet GetUserClassInfo(string BranchId, string StorageId, string DutyTime, string OperId)
        {
            // Returns a DataSet whose tables are added in a fixed order that callers read by
            // index: 0 retail payments, 1 member recharges, 2 member cash-flow totals, 3 member
            // settlements, 4 convenience services per PayWay. All are limited to one DutyTime and
            // one OperId.
            DataSet ds = new DataSet();

            // 获取支付方式
            var PaymentList = new PaymentDao().loadPayMent();
            // One pass over the payment methods loaded by PaymentDao builds the dynamic columns
            // for the retail, recharge and settlement queries, using Id plus CurrId as the code.
            StringBuilder sbRetail = new StringBuilder();
            StringBuilder sbVip = new StringBuilder();
            StringBuilder sbVipSettle = new StringBuilder();
            foreach (DataRow dr in PaymentList.Rows)
            {
                string Cond = dr["Id"].ToString() + dr["CurrId"].ToString();
                // As in GetCashierDaysum, each Retail column adds all rows of the code and
                // subtracts twice the D rows, so D rows count negative, e.g. 50 and a D row of 20
                // give 30. Here the recharge columns follow the same minus-two rule.
                sbRetail.Append(string.Format(@",SUM(case RTRIM(PayWay)||CoinId when '{0}' then PayAmt else 0 end )
                                           - 2 * SUM(case RetailPay.SellWay||RTRIM(PayWay)||CoinId when 'D{0}' then PayAmt else 0 end )
                                       as 'Retail{0}' ", Cond));
                // The exclusion lists are searched with quotes around the code so only whole codes
                // match: 'ERMB' is found, while a bare code RMB would not match inside 'ERMB'.
                if (!"'LRMB','ERMB','SRMB','TRMB','VRMB','NRMB','URMB','WRMB','YRMB','XRMB'".Contains("'" + Cond + "'"))
                {
                    sbVip.Append(string.Format(@",SUM(case RTRIM(PayWay)||CoinId when '{0}' then VipRechargeEntry.PayAmt else 0 end )
                          - 2 * SUM(case VipRechargeEntry.SellWay||RTRIM(PayWay)||CoinId when 'D{0}' then VipRechargeEntry.PayAmt else 0 end )
                                       as 'Vip{0}' ", Cond));
                }
                // Settlement columns match PayWay plus a fixed RMB, so only codes ending in RMB
                // can collect amounts.
                if (!"'SRMB','GRMB','GHKD','GUSD','ERMB','TRMB','NRMB','URMB','VRMB','WRMB','YRMB','XRMB'".Contains("'" + Cond + "'"))
                {
                    sbVipSettle.Append(string.Format(@" ,SUM(case RTRIM(b.PayWay)||'RMB' when '{0}' then b.PayAmt else 0 end ) as 'GZ{0}'  ", Cond));
                }
            }

            // Retail totals use StorageId as @posBranchId, while the recharge, cash-flow,
            // settlement and convenience queries below use BranchId. t2, t3 and t4 are single-row
            // aggregates joined on 1=1, and in t4 AND binds tighter than OR, so every A sheet
            // counts in RetailSaleAmount whatever its sign, but P sheets only when positive.
            var sqlRetail = string.Format(@"select * from(select MAX(OperId) as OperId {0}
                                              from Retail
                                        inner join RetailPay on Retail.Id = RetailPay.SheetId
                                             where DutyTime =@DutyTime and 
                                                   Retail.BranchId = @posBranchId and 
                                                   OperId=@OperId )t1 

                                        left join (select SUM(Case when wmCode ='MEITUAN_PAY' or wmCode ='MEITUAN_ERP' then shopReceiptAmount else 0 end) RetailMEITUAN_PAY,
                                                                                      SUM(Case when wmCode ='E_PAY' or wmCode ='E_AUTH_PAY' then shopReceiptAmount else 0 end) RetailE_PAY,
                                                                                      SUM(Case when wmCode ='BAIDU_PAY' or wmCode ='BAIDU_AUTH' or wmCode ='BAIDU_ERP' then shopReceiptAmount else 0 end) RetailBAIDU_PAY,
                                                                                      SUM(Case when wmCode ='JDDJ_AUTH' then shopReceiptAmount else 0 end) RetailJDDJ_AUTH,
                                                  SUM(Case when wmCode ='EBLS_AUTH' then shopReceiptAmount else 0 end) RetailEBLS_AUTH
                                                                               FROM EvtatixRetail 
                                                                               left join Retail R1 on EvtatixRetail.id=R1.UniquenessStr
                                                                               WHERE 1=1 and not exists(select 1 from Retail R2 where R2.VoucherId=R1.Id and R2.SellWay='F' ) and EvtatixRetail.payType = 2
                                                                                    and R1.DutyTime =@DutyTime and R1.BranchId =@posBranchId and R1.OperId =@OperId)t3 on 1=1

                                        left join (select count(Id) as RetailRetailCount
                                                          ,SUM(case when SellWay ='B' or SellWay='F' then 1 else 0 end) as RetailReturnCount
					                                 from Retail
	  				                                where DutyTime =@DutyTime and 
							                              Retail.BranchId =@posBranchId and
						                                  OperId=@OperId )t2 on 1=1 

                                        left join ( select SUM(case when SellWay='A' or SellWay='P' and Amount>0 then Amount else 0 end) as RetailSaleAmount,
		                                                   SUM(case when SellWay='B' or SellWay='F' then abs(Amount) else 0 end) as RetailReturnAmount,
                                                           SUM(case when SellWay='P' and Amount<0 then Amount else 0 end) as RetailPrizeAmount
                                                      from Retail
	  				                                 where DutyTime =@DutyTime and 
							                               Retail.BranchId =@posBranchId and
						                                   OperId=@OperId )t4 on 1=1 
                                     ", sbRetail.ToString());
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            lstParameter.Add(new SQLiteParameter("@DutyTime", DutyTime));
            lstParameter.Add(new SQLiteParameter("@posBranchId", StorageId));
            lstParameter.Add(new SQLiteParameter("@OperId", OperId));
            ds.Tables.Add(ExecuteDataTable_Sale(sqlRetail, lstParameter.ToArray()));
            // 会员充值
            var sqlVip = string.Format(@"select MAX(OperId) as OperId {0}
                                              from VipRecharge
                                       INNER JOIN VipRechargeEntry ON VipRecharge.Id = VipRechargeEntry.SheetId 
                                        where  DutyTime =@DutyTime and
                                                  VipRecharge.BranchId =@BranchId and 
                                                  OperId=@OperId  ", sbVip.ToString());
            // The list is cleared and rebuilt with @BranchId; the cash-flow query after this
            // reuses the same list unchanged.
            lstParameter.Clear();
            lstParameter.Add(new SQLiteParameter("@DutyTime", DutyTime));
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));
            lstParameter.Add(new SQLiteParameter("@OperId", OperId));
            ds.Tables.Add(ExecuteDataTable_Sale(sqlVip, lstParameter.ToArray()));
            // 退还会员金额信息
            var Sql = @"select sum(case Type when '0' then IfNULL(AcqtualAmt - PayAmt,0) else 0 end ) as ZAmt  
			                         ,sum(case Type when '10' then IfNULL(PayAmt,0) else 0 end ) as YAmt
			                         ,sum(case Type when '6' then IfNULL(PayAmt,0) else 0 end ) as TAmt 
                                     ,sum(case Type when '9' then IfNULL(PayAmt,0) else 0 end ) as HAmt 
                                     ,sum(case Type when '3' then IfNULL(PayAmt,0) else 0 end ) as OAmt 
				                    from VipCashFlow
				                   where DutyTime =@DutyTime  and
					                     BranchId =@BranchId and
					                     (Type ='0' or Type ='10' or Type ='6' or Type ='9' or Type ='3') and 
                                     OperId =@OperId	";
            // Sums VipCashFlow per type: type 0 gives AcqtualAmt minus PayAmt, types 10, 6, 9 and
            // 3 give PayAmt, each null treated as 0, and only those five types are read.
            ds.Tables.Add(ExecuteDataTable_Sale(Sql, lstParameter.ToArray()));
            // 会员结算
            lstParameter.Clear();
            lstParameter.Add(new SQLiteParameter("@DutyTime", DutyTime));
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));
            lstParameter.Add(new SQLiteParameter("@OperId", OperId));
            // The settlement query runs on a freshly built list with the same three values, and
            // returns one aggregate row with MAX(OperId).
            var VipSettlesql = string.Format(@"select  MAX(OperId) as OperId {0}
					                            from VipSettle a
                                           left join VipCreditPay b on a.UniquenessStr = b.UniquenessStr
	  				                           where a.DutyTime =@DutyTime and
							                         a.BranchId =@BranchId and
						                             OperId=@OperId  ", sbVipSettle.ToString());

            ds.Tables.Add(ExecuteDataTable_Sale(VipSettlesql, lstParameter.ToArray()));

            //便利店
            string convenienceSql = string.Format(@" SELECT  a.OperId ,
                                    b.PayWay ,
                                    SUM(b.PayAmt) AS payamt
                            FROM    ConvenienceServices AS a
                                    LEFT JOIN ConvenienceServicesEntry b ON a.Id = b.SheetId
                            WHERE   date(a.OperDate) =@DutyTime
                                    AND a.BranchId = @BranchId
                                    AND a.OperId = @OperId
                            GROUP BY a.OperId ,
                                    b.PayWay ");

            // Convenience rows are matched with date(OperDate) equal to DutyTime, so DutyTime must
            // be yyyy-MM-dd text; one row is returned per operator and PayWay.
            ds.Tables.Add(ExecuteDataTable_Sale(convenienceSql, lstParameter.ToArray()));

            return ds;
        }
        /// <summary>
        /// 获取收银员日结数据
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="DutyTime"></param>
        /// <param name="OperId"></param>
        /// <param name="IsDaySum"></param>
        /// <param name="PosId"></param>
        /// <returns></returns>
        public DataTable GetCashierDaysumDate(string BranchId, string DutyTime, string OperId, bool IsDaySum = false, string PosId = "")
        {
            string strSql = @"select MIN(OperDate) as BeginWorkTime,MAX(OperDate) as EndWorkTime From Retail where 1=1  ";
            DataTable dt = new DataTable();
            List<SQLiteParameter> lstParameter = new List<SQLiteParameter>();
            lstParameter.Add(new SQLiteParameter("@DutyTime", DutyTime));
            lstParameter.Add(new SQLiteParameter("@BranchId", BranchId));
            // With IsDaySum the range covers the whole branch for the duty day, narrowed to one
            // POS when PosId is given, and OperId is ignored; without it the range is that
            // operator's. The result is one row with the first and last OperDate, both null when
            // nothing matched.
            if (IsDaySum)
            {
                if (string.IsNullOrEmpty(PosId))
                {
                    strSql += @" AND DutyTime=@DutyTime AND BranchId=@BranchId ";
                    dt = ExecuteDataTable_Sale(strSql, lstParameter.ToArray());
                }
                else
                {
                    strSql += @" and DutyTime=@DutyTime AND BranchId=@BranchId and PosId=@PosId ";
                    lstParameter.Add(new SQLiteParameter("@PosId", PosId));
                    dt = ExecuteDataTable_Sale(strSql, lstParameter.ToArray());
                }
            }
            else
            {
                strSql += @" and BranchId=@BranchId AND DutyTime=@DutyTime AND OperId=@OperId ";
                lstParameter.Add(new SQLiteParameter("@OperId", OperId));
                dt = ExecuteDataTable_Sale(strSql, lstParameter.ToArray());
            }
            return dt;
        }

        /// <summary>
        /// 作废获取零售支付方式列表（退货直接取退货单的支付方式）
        /// </summary>
        /// <returns></returns>
        public List<RetailPay> searchRetailPay(string retailId)
        {
            List<RetailPay> retailPayList = new List<RetailPay>();
            string strSql = @"select b.[sheetId],
                                     b.[SellWay],
                                     b.payway,
                                     b.cardid,
                                     b.coinid,
                                     b.exchangerate,
                                     b.payamt 
                                from retail a
                          inner join retailpay b on a.id = b.sheetid       
                               where Id=@RetailId   ";
            // Reads the pay rows of one retail sheet by its exact Id; an unknown id returns an
            // empty list, not null.
            var dt = ExecuteDataTable_Sale(strSql, new List<SQLiteParameter>() {
                    new SQLiteParameter("@RetailId",retailId)}.ToArray());
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    retailPayList.Add(new RetailPay
                    {
                        SheetId = BaseUtil.VarToStr(dr["sheetId"]),
                        SellWay = BaseUtil.VarToStr(dr["SellWay"]),
                        PayWay = BaseUtil.VarToStr(dr["payway"]),
                        CardId = BaseUtil.VarToStr(dr["CardId"]),
                        CoinId = BaseUtil.VarToStr(dr["CoinId"]),
                        ExchangeRate = BaseUtil.VarToFloat(dr["ExchangeRate"]),
                        PayAmt = BaseUtil.VarToFloat(dr["PayAmt"])
                    });
                }
            }
            return retailPayList;
        }


        /// <summary>
        /// 获取单据信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Retail GetRetail(string id)
        {
            // A new Retail is returned even when no row matches, so callers must test a field such
            // as Id rather than null. Lines and payments are not loaded here.
            Retail retail = new Retail();
            using (IDataReader dataReader = ExecuteReader_Sale(@" select [Id] ,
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
                                     [PosId]  ,
                                     [OperId]  ,
                                     [OperDate]  ,
                                     [OperBranchId] ,
                                     [Memo] ,
                                     [TransFlag]  ,
                                     [SheetFlag]  ,
                                     [IntegralFlow]  ,
                                     [UniquenessStr]   ,
                                     [DutyTime],SheetSource
                                from retail where Id= @Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", id) }))
            {
                // Id is expected to be unique; with several rows the last one read would win.
                while (dataReader.Read())
                {
                    retail.Id = BaseUtil.VarToStr(dataReader["Id"]);
                    retail.Type = BaseUtil.VarToStr(dataReader["Type"]);
                    retail.BranchId = BaseUtil.VarToStr(dataReader["BranchId"]);
                    retail.SellWay = BaseUtil.VarToStr(dataReader["SellWay"]);
                    retail.VoucherId = BaseUtil.VarToStr(dataReader["VoucherId"]);
                    retail.Amount = BaseUtil.VarToFloat(dataReader["Amount"]);
                    retail.SheetIntegralAmt = BaseUtil.VarToFloat(dataReader["SheetIntegralAmt"]);
                    retail.EarnedReward = BaseUtil.VarToFloat(dataReader["EarnedReward"]);
                    retail.CrmReceiptNo = BaseUtil.VarToStr(dataReader["CrmReceiptNo"]);
                    retail.TicketChangedFlag = BaseUtil.VarToStr(dataReader["TicketChangedFlag"]);
                    retail.ShiftId = BaseUtil.VarToStr(dataReader["ShiftId"]);
                    retail.BusinessDate = BaseUtil.VarToStr(dataReader["BusinessDate"]);
                    retail.VipId = BaseUtil.VarToStr(dataReader["VipId"]);
                    retail.PosId = BaseUtil.VarToStr(dataReader["PosId"]);
                    retail.OperId = BaseUtil.VarToStr(dataReader["OperId"]);
                    retail.OperDate = BaseUtil.VarToStr(dataReader["OperDate"]);
                    retail.OperBranchId = BaseUtil.VarToStr(dataReader["OperBranchId"]);
                    retail.Memo = BaseUtil.VarToStr(dataReader["Memo"]);
                    retail.TransFlag = BaseUtil.VarToStr(dataReader["TransFlag"]);
                    retail.IntegralFlow = BaseUtil.VarToFloat(dataReader["IntegralFlow"]);
                    retail.UniquenessStr = BaseUtil.VarToStr(dataReader["UniquenessStr"]);
                    retail.DutyTime = BaseUtil.VarToStr(dataReader["DutyTime"]);
                    retail.SheetSource = BaseUtil.VarToStr(dataReader["SheetSource"]);
                }
            }
            return retail;
        }
        /// <summary>
        /// 根据小灵豆流水号获取单据信息
        /// </summary>
        /// <param name="xddid"></param>
        /// <returns></returns>
        public Retail GetRetailByxddid(string xddid)
        {

            // Looks a sheet up by UniquenessStr instead of Id and, when found, also loads its
            // lines into RetailEntryList.
            Retail retail = new Retail();
            using (IDataReader dataReader = ExecuteReader_Sale(@" select [Id] ,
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
                                     [IntegralFlow]  ,
                                     [UniquenessStr]  ,
                                     [DutyTime]
                                from retail where UniquenessStr= @UniquenessStr ", new SQLiteParameter[] { new SQLiteParameter("@UniquenessStr", xddid) }))
            {
                while (dataReader.Read())
                {
                    retail.Id = BaseUtil.VarToStr(dataReader["Id"]);
                    retail.Type = BaseUtil.VarToStr(dataReader["Type"]);
                    retail.BranchId = BaseUtil.VarToStr(dataReader["BranchId"]);
                    retail.SellWay = BaseUtil.VarToStr(dataReader["SellWay"]);
                    retail.VoucherId = BaseUtil.VarToStr(dataReader["VoucherId"]);
                    retail.Amount = BaseUtil.VarToFloat(dataReader["Amount"]);
                    retail.SheetIntegralAmt = BaseUtil.VarToFloat(dataReader["SheetIntegralAmt"]);
                    retail.EarnedReward = BaseUtil.VarToFloat(dataReader["EarnedReward"]);
                    retail.CrmReceiptNo = BaseUtil.VarToStr(dataReader["CrmReceiptNo"]);
                    retail.TicketChangedFlag = BaseUtil.VarToStr(dataReader["TicketChangedFlag"]);
                    retail.ShiftId = BaseUtil.VarToStr(dataReader["ShiftId"]);
                    retail.BusinessDate = BaseUtil.VarToStr(dataReader["BusinessDate"]);
                    retail.VipId = BaseUtil.VarToStr(dataReader["VipId"]);
                    retail.OperId = BaseUtil.VarToStr(dataReader["OperId"]);
                    retail.OperDate = BaseUtil.VarToStr(dataReader["OperDate"]);
                    retail.OperBranchId = BaseUtil.VarToStr(dataReader["OperBranchId"]);
                    retail.Memo = BaseUtil.VarToStr(dataReader["Memo"]);
                    retail.IntegralFlow = BaseUtil.VarToFloat(dataReader["IntegralFlow"]);
                    retail.UniquenessStr = BaseUtil.VarToStr(dataReader["UniquenessStr"]);
                    retail.DutyTime = BaseUtil.VarToStr(dataReader["DutyTime"]);
                }
            }
            // Lines are loaded only when the header read left retail.Id not null; retail itself is
            // never null at this point.
            if (retail != null && retail.Id != null)
            {
                using (IDataReader dataReader = ExecuteReader_Sale(@"select FlowId,
                                       SheetId,
                                       Sequence,
                                       ItemId,
                                       ActualQty,
                                       OriginalPrice,
                                       ActualPrice,
                                       SubAmt,
                                       AssistantId,
                                       CommissionAmt,
                                       PromotionFlag,
                                       PromotionSheet,
                                       TaxRate,
                                       Memo,
                                       InvoiceFlag,
                                       CommisionOper,
                                       PickUpType,
                                       ParentId,
                                       Deliverybranchid,
                                       Barcode,
                                       UnitFactor,
                                       AllPromotionSheet,
                                       PromotionModel
	                            from RetailEntry where SheetId= @SheetId ", new SQLiteParameter[] { new SQLiteParameter("@SheetId", retail.Id) }))
                {
                    List<RetailEntry> redata = new List<RetailEntry>();
                    while (dataReader.Read())
                    {
                        RetailEntry rdity = new RetailEntry();
                        rdity.SheetId = retail.Id;
                        rdity.Sequence = BaseUtil.VarToInt(dataReader["Sequence"]);
                        rdity.ItemId = BaseUtil.VarToStr(dataReader["ItemId"]);
                        rdity.BarCode = BaseUtil.VarToStr(dataReader["BarCode"]);
                        rdity.ActualQty = BaseUtil.VarToFloat(dataReader["ActualQty"]);
                        rdity.OriginalPrice = BaseUtil.VarToFloat(dataReader["OriginalPrice"]);
                        rdity.ActualPrice = BaseUtil.VarToFloat(dataReader["ActualPrice"]);
                        rdity.SubAmt = BaseUtil.VarToFloat(dataReader["SubAmt"]);
                        rdity.PromotionFlag = BaseUtil.VarToStr(dataReader["PromotionFlag"]);
                        rdity.PromotionSheet = BaseUtil.VarToStr(dataReader["PromotionSheet"]);
                        // InvoiceFlag is forced to "0" and Memo to empty, and fields not selected,
                        // such as CommissionAmt and TaxRate, keep their defaults, so the rebuilt
                        // lines differ from the stored ones in those values.
                        rdity.InvoiceFlag = "0";
                        rdity.UnitFactor = BaseUtil.VarToFloat(dataReader["UnitFactor"]);
                        rdity.PickUpType = BaseUtil.VarToStr(dataReader["PickUpType"]);
                        rdity.ParentId = BaseUtil.VarToStr(dataReader["ParentId"]);
                        rdity.PromotionFlag = BaseUtil.VarToStr(dataReader["PromotionFlag"]);
                        rdity.DeliveryBranchId = BaseUtil.VarToStr(dataReader["DeliveryBranchId"]);
                        rdity.Memo = "";
                        rdity.CommisionOper = BaseUtil.VarToStr(dataReader["CommisionOper"]);
                        rdity.AllPromotionSheet = BaseUtil.VarToStr(dataReader["AllPromotionSheet"]);
                        rdity.PromotionModel = BaseUtil.VarToStr(dataReader["PromotionModel"]);
                        redata.Add(rdity);
                    }
                    retail.RetailEntryList = redata;
                }
            }

            return retail;
        }
        /// <summary>
        /// 重设单据的上传标记
        /// </summary>
        /// <param name="sheetId"></param>
        public void ResetUploadTransFlag(string sheetId)
        {
            // Marks one sheet by Id with TransFlag '1', the counterpart of the '0' that
            // IsHasNoUploadingData counts.
            ExecuteNonQuery_Sale(@" update Retail set TransFlag = '1' where Id=@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", sheetId) });
        }

        /// <summary>
        /// 获取当天的销售单数
        /// </summary>
        /// <returns></returns>
        public int GetSalesCount()
        {
            string nowDate = DateTime.Now.ToString("yyyy-MM-dd");
            string OperDatebBegin = nowDate + " 00:00:00";
            string OperDateEnd = nowDate + " 23:59:59";
            // Counts Retail rows whose OperDate text falls from midnight today up to but not
            // including 23:59:59, so a sale stamped exactly 23:59:59 is not counted; the bounds
            // use the machine's current date.
            return BaseUtil.VarToInt(ExecuteScalar_Sale(" SELECT count(1) FROM Retail where operDate >='" + OperDatebBegin + "' and OperDate < '" + OperDateEnd + "' "));
        }
        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable ExecuteDataTableSale(string sql)
        {
            // Runs whatever SQL the caller gives against the sale database with no parameters and
            // returns the result table.
            return ExecuteDataTable_Sale(sql);
        }
    }
}
