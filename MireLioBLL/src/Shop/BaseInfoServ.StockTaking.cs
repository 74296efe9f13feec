/*
 * Static business-layer helpers over the city database accessor CityDb(""). They read branch stock
 * and operator passwords, issue sheet numbers, search vouchers, branches, suppliers and templates,
 * and save and approve full and brief stock-taking sheets. Stored-procedure calls add parameters
 * through one CityDb("") call and execute and read outputs through later calls, so the code relies
 * on each CityDb("") call reaching the same accessor and on that add-execute-read order. Text SQL
 * is built by concatenation, and each value first passes through EscapeSqlLiteral. Both save
 * methods put their deletes, inserts and approval steps in one transaction that is rolled back,
 * logged and rethrown on failure.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using Quanerel.Core;
using MireLio.Common;
using ElleRio.Sheet;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        #region 单据

        /// <summary>
        /// 获取分支店可用库存
        /// </summary>
        public static double GetBranchStockNum(string ItemId, string BranchId, string ColorId, string SizeId)
        {
            // Stays 0 only if the procedure's output converts to 0; any failure throws instead of
            // returning this default.
            double result = 0;
            try
            {
                // Input parameters for WCF_Pr_Get_ItemStockNum; the item is identified down to
                // colour and size within one branch.
                CityDb("").AddStrP("branchId", BranchId);
                CityDb("").AddStrP("ItemId", ItemId);
                CityDb("").AddStrP("ColorId", ColorId);
                CityDb("").AddStrP("SizeId", SizeId);
                // ItemNum is registered as an output parameter before execution so that
                // GetOutPValue can read it back afterwards.
                CityDb("").AddStrPOut("ItemNum");

                // The procedure is run only for its output parameter; the returned DataSet is
                // ignored.
                CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemStockNum");

                // VarToFloat turns the raw output value into a double, and that double is the
                // stock figure returned.
                result = BaseUtil.VarToFloat(CityDb("").GetOutPValue("ItemNum")); 
            }
            catch (Exception exp)
            {
                // The failure is logged with its stack trace and then rethrown, so callers still
                // receive the exception.
                LogProvider.WriterLog(typeof(BaseInfoServ), "GetBranchStockNum", "", exp.Message, exp.StackTrace);
                throw exp;
            }
            return result;
        }

        /// <summary>
        /// 获取操作员密码
        /// </summary>
        public static string Login(string OperId)
        {
            string result = "";
            try
            {
                // The operator Id is quote-escaped before being embedded, e.g. O'Neil becomes
                // O''Neil inside the literal.
                string sql = " select Password from  Operator where Id ='" + EscapeSqlLiteral(OperId) + "'";
                // VarToStr converts the scalar result, which is the stored Password column, to a
                // string.
                string result1 = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
                // The stored value is decrypted with a fixed key, so the method returns the
                // plaintext password rather than a yes/no login result.
                result = Quanerel.Core.StreamUtil.Decrypt(result1, "<CRYPTOGRAPH_KEY>");
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }

        /// <summary>
        /// 自定义sql串执行
        /// </summary>
        /// <param name="sql"></param>
        public static void Exec(string sql)
        {
            // The text runs exactly as given with no escaping here, so the caller is responsible
            // for the whole statement.
            CityDb("").Exec(sql);
        }

        /// <summary>
        /// 查询备料批次
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="branchId"></param>
        /// <param name="sheetType"></param>
        /// <returns></returns>
        public static DataTable GetBatchListByParam(string operId, string beginDate, string endDate, string branchId, string sheetType)
        {
            // result starts as an empty table so a null DataSet still yields a non-null return
            // value.
            DataSet ds = new DataSet(); DataTable result = new DataTable();
            // Each key becomes a parameter of Bi_Pr_Select_Voucher; only dates, sheet type,
            // operator and branch carry caller values and the rest are sent as empty strings.
            Hashtable ht = new Hashtable();
            ht["OperDateFrom"] = beginDate;
            ht["OperDateTo"] = endDate;
            ht["SheetType"] = sheetType;
            ht["OperId"] = operId;
            ht["OperBranchId"] = "";
            ht["OperSuperGrantFlag"] = "";//运营店权限常
            ht["BranchId"] = branchId;
            ht["DestBranchId"] = "";
            ht["SupplierId"] = "";

            ht["CustomerId"] = "";
            ht["VoucherId"] = "";
            ht["OptionId"] = "";
            ht["ValidityDate"] = "";
            // Asks for page 1 with a page size of 5000 rows, so one call fetches a single page of
            // that size.
            ht["CurrentPage"] = 1;
            ht["PageSize"] = 5000;
            ht["TotalSize"] = 5000;
            try
            {
                ds = CityDb("").GetDataSet(ht, "Bi_Pr_Select_Voucher");
                // Only the first table of the result set is returned.
                if (ds != null && ds.Tables != null)
                {
                    result = ds.Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }

        /// <summary>
        /// 获取顺序号
        /// </summary>
        /// <param name="SheetType"></param>
        /// <param name="OperBranchId"></param>
        /// <returns></returns>
        public static string GetSheetId(string SheetType,string OperBranchId)
        {
            string result = "";

            try
            {
                // Same output-parameter pattern as the stock lookup: inputs first, then SheetNo as
                // output, then execute, then read.
                CityDb("").AddStrP("SheetType", SheetType);
                CityDb("").AddStrP("OperBranchId", OperBranchId);
                CityDb("").AddStrPOut("SheetNo");
                CityDb("").GetDateSetBySql("sys_pr_get_sheetno");
                // The procedure's SheetNo output, converted to a string, is the returned sheet
                // number.
                result = BaseUtil.VarToStr(CityDb("").GetOutPValue("SheetNo"));
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }

        /// <summary>
        /// 盘点单-保存并审核单据
        /// </summary>
        /// <param name="stockTaking"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public static bool SaveAndApproveStockTaking(StockTaking stockTaking, List<SheetDetail> sheetDetailList)
        {
            // Escaped once and reused as the SheetId value in every StocktakingEntry insert built
            // below.
            string SheetId = EscapeSqlLiteral(stockTaking.Id); //单据主键

            // The transaction starts before the try block, so every delete, insert and approval
            // step below commits or rolls back together.
            CityDb("").BeginTrans();
            try
            {

                //1.删除主、从表数据
                if (stockTaking.ApproveFlag != "1")
                {
                    string sql1 = string.Format(" delete from Stocktaking where Id='{0}'", EscapeSqlLiteral(stockTaking.Id));
                    CityDb("").Exec(sql1);
                }

                // Detail rows are always deleted and rebuilt from sheetDetailList, whatever the
                // approval flag.
                string sql2 = string.Format(" delete from StocktakingEntry where SheetId='{0}'", EscapeSqlLiteral(stockTaking.Id));
                CityDb("").Exec(sql2);

                // Colour/size rows for this sheet are stored under sheet type 'PD'; this delete
                // binds SheetId as a parameter instead of embedding it.
                CityDb("").AddStrP("SheetId", stockTaking.Id);
                CityDb("").Exec(" delete from CSItemSheetEntry where SheetType='PD' and SheetId=@SheetId");

                //2.保存单据

                string sqlMaster = " ";

                // When approving, sqlMaster stays a single space, so the batch built below holds
                // only detail statements.
                if (stockTaking.ApproveFlag != "1")
                {

                    // getdate() is passed in as raw SQL for OperDate and ApproveDate, which is why
                    // placeholders {6} and {9} are unquoted; IsPosCreate is always '1', and the
                    // ReptFlag property fills the RepetFlag column.
                    sqlMaster = string.Format(@"insert Stocktaking ( Id , Type , BatchId , BranchId , RepetFlag , OperId ,
                    OperDate , OperBranchId ,  ApproveOper , ApproveDate , ApproveFlag , 
                    StageId , Memo , PreTackingId , LockTime , RepeatTacking,IsPosCreate
                    ) values ( '{0}' , '{1}' , '{2}' ,'{3}' ,'{4}' ,'{5}' , {6} ,'{7}' ,'{8}' ,{9} ,'{10}' ,
                      '{11}' ,'{12}' ,'{13}' ,'{14}' ,'{15}','1'
                    )", EscapeSqlLiteral(stockTaking.Id), EscapeSqlLiteral(stockTaking.Type), EscapeSqlLiteral(stockTaking.BatchId), EscapeSqlLiteral(stockTaking.BranchId), EscapeSqlLiteral(stockTaking.ReptFlag), EscapeSqlLiteral(stockTaking.OperId)
                                                , "getdate()", EscapeSqlLiteral(stockTaking.OperBranchId), EscapeSqlLiteral(stockTaking.ApproveOper), "getdate()", EscapeSqlLiteral(stockTaking.ApproveFlag), EscapeSqlLiteral(stockTaking.StageId),
                                                EscapeSqlLiteral(stockTaking.Memo), EscapeSqlLiteral(stockTaking.PreTackingId), EscapeSqlLiteral(stockTaking.LockTime), EscapeSqlLiteral(stockTaking.RepeatTacking));
                }

                // The branch Id feeds the cost-price function for every detail row.
                string branchId = EscapeSqlLiteral(stockTaking.BranchId);

                //保存单据明细
                StringBuilder sqlDetail = new StringBuilder();
                // Sequence is numbered per SheetDetail starting at 1; colour/size rows do not
                // advance it, e.g. two items give sequences 1 and 2 however many colour/size rows
                // each has.
                int index = 1;

                foreach (SheetDetail row in sheetDetailList)
                {
                    #region 一个商品一行

                    // Colour/size breakdown rows are written only when the detail carries a
                    // non-empty list.
                    if (row.ListCsItemDetail != null && row.ListCsItemDetail.Count > 0)
                    {
                        //记录CS属性详细
                        foreach (CsItemSheetDetail row1 in row.ListCsItemDetail)
                        {
                            // One CSItemSheetEntry insert per colour/size row, tagged 'PD' and
                            // keyed by the sheet Id.
                            sqlDetail.AppendFormat(@"
                                                    insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                                                values('{0}','{1}','{2}','{3}','{4}','{5}')"
                                                , "PD", EscapeSqlLiteral(stockTaking.Id)
                                                , EscapeSqlLiteral(row1.ItemId), EscapeSqlLiteral(row1.CsColorId)
                                                , EscapeSqlLiteral(row1.CsSizeId), row1.ActualQty);
                            // A line break keeps each appended statement separate in the combined
                            // batch.
                            sqlDetail.AppendLine(" ");
                        }
                    }

                    // INSERT … SELECT from Item supplies UnitId; if ItemId matches no Item row, no
                    // entry is inserted. {3} fills both StocktakingQty and ActualQty with the
                    // counted quantity, and CostPrice comes from Bi_Fn_Get_Item_CostPrice for this
                    // branch and item.
                    sqlDetail.AppendFormat(@" insert into StocktakingEntry ( SheetId , Sequence , ItemId , UnitId , UnitFactor ,StocktakingQty , ActualQty , CostPrice , Memo,CsItemJSON)
                                        select '{0}','{1}','{2}',item.UnitId,'1','{3}','{3}',(select dbo.Bi_Fn_Get_Item_CostPrice('{4}','{2}')),'','{5}' from dbo.Item  where item.Id='{2}'  "
                        , SheetId, index, EscapeSqlLiteral(row.ItemId), row.ItemQty, branchId, EscapeSqlLiteral(row.CsItemJSON));

                    sqlDetail.AppendLine(" ");

                    #endregion

                    index++;
                }

                // Header insert and all detail statements go to the database as one batch inside
                // the transaction.
                string sql = sqlMaster + " " + sqlDetail.ToString();
                CityDb("").Exec(sql);
                //3.处理审核逻辑
                if (stockTaking.ApproveFlag == "1")
                {
                    //库存批次更新
                    StringBuilder sqlSql = new StringBuilder();

                    // Approval runs four steps on the batch in a fixed order: balance, set
                    // EntryFlag, neglect, set NeglectFlag.
                    sqlSql.AppendLine(" exec St_Pr_StockTaking_Balance '" + EscapeSqlLiteral(stockTaking.BatchId) + "' ");
                    sqlSql.AppendLine(" update StocktakingBatch set EntryFlag='1' where Id='" + EscapeSqlLiteral(stockTaking.BatchId) + "' ");
                    sqlSql.AppendLine(" exec St_Pr_StockTaking_Neglect '" + EscapeSqlLiteral(stockTaking.BatchId) + "' ");
                    sqlSql.AppendLine(" update StocktakingBatch set NeglectFlag='1' where Id='" + EscapeSqlLiteral(stockTaking.BatchId) + "' ");

                    //单据处理
                    string sqlApprove = string.Format(@"Update Stocktaking set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate()
                    where Id = '{1}' and IsNull(ApproveFlag,0)<>1;", EscapeSqlLiteral(stockTaking.ApproveOper), EscapeSqlLiteral(stockTaking.Id));

                    // The header update runs first in the same command, followed by the batch
                    // procedures and flag updates.
                    sqlApprove += sqlSql;

                    // The approval batch gets a 120-second command timeout because it runs two
                    // procedures plus updates in one call.
                    CityDb("").Command.CommandTimeout = 120;

                    CityDb("").Exec(sqlApprove);

                }

                // Commit happens only after both the save batch and any approval batch have
                // succeeded.
                CityDb("").CommitTrans();
                return true;
            }
            catch (Exception exp)
            {
                // Rollback also undoes the earlier deletes, so a failed save leaves the previously
                // stored sheet rows in place.
                CityDb("").RollBackTrans();
                LogProvider.WriterLog(typeof(BaseInfoServ), "SaveAndApproveStockTaking", "", exp.Message, exp.StackTrace);
                throw exp;
            }

        }

        /// <summary>
        /// 简易盘点-保存并审核单据
        /// </summary>
        /// <param name="briefStockTaking"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public static bool SaveAndApproveBriefStockTaking(BriefStockTaking briefStockTaking, List<SheetDetail> sheetDetailList)
        {
            // Escaped once and embedded as SheetId in each generated T-SQL block below.
            string SheetId = EscapeSqlLiteral(briefStockTaking.Id); //单据主键

            // As in the full stock-taking save, every step from here to CommitTrans belongs to one
            // transaction.
            CityDb("").BeginTrans();
            try
            {
                //保存单据明细
                #region 保存明细
                CityDb("").AddStrP("SheetId", briefStockTaking.Id);
                // Colour/size rows for brief sheets use sheet type 'TB'; they and the entries are
                // cleared before the header is touched.
                CityDb("").Exec(" delete from CSItemSheetEntry where SheetType='TB' and SheetId=@SheetId");

                string sql2 = string.Format(" delete from BriefStocktakingEntry where SheetId='{0}'", EscapeSqlLiteral(briefStockTaking.Id));

                CityDb("").Exec(sql2);
                //2.保存单据

                string sqlMaster = " ";

                // The header is deleted and reinserted only when not approving; an approving call
                // keeps the stored header for the guarded update below.
                if (briefStockTaking.ApproveFlag != "1")
                {
                    string sql1 = string.Format(" delete from BriefStocktaking where Id='{0}'", EscapeSqlLiteral(briefStockTaking.Id));

                    CityDb("").Exec(sql1);

                    // OperDate and ApproveDate take raw getdate() through unquoted placeholders
                    // {4} and {7}, and IsPosCreate is fixed at '1'.
                    sqlMaster = string.Format(@"insert BriefStocktaking ( Id , Type , BranchId , OperId ,
                    OperDate , OperBranchId ,  ApproveOper , ApproveDate , ApproveFlag , 
                    StageId , Memo ,IsPosCreate) values ( '{0}' , '{1}' , '{2}' ,'{3}' ,{4} ,'{5}' , '{6}' ,{7} ,'{8}' ,'{9}' ,'{10}','1'
                    )", EscapeSqlLiteral(briefStockTaking.Id), EscapeSqlLiteral(briefStockTaking.Type), EscapeSqlLiteral(briefStockTaking.BranchId), EscapeSqlLiteral(briefStockTaking.OperId)
                                                , "getdate()", EscapeSqlLiteral(briefStockTaking.OperBranchId), EscapeSqlLiteral(briefStockTaking.ApproveOper), "getdate()"
                                                , EscapeSqlLiteral(briefStockTaking.ApproveFlag), EscapeSqlLiteral(briefStockTaking.StageId),
                                                EscapeSqlLiteral(briefStockTaking.Memo));
                }                 
                

                string branchId = EscapeSqlLiteral(briefStockTaking.BranchId);

                StringBuilder sqlDetail = new StringBuilder();
                // index advances once per SheetDetail in both branches, including when a row
                // merges into an existing entry, so sequences can skip: rows A, A's grade child, B
                // give sequences 1 and 3.
                int index = 1;

                foreach (SheetDetail row in sheetDetailList)
                {
                    #region 一个商品一行

                    // Both branches emit the same merge logic; only this branch writes colour/size
                    // rows and stores CsItemJSON on a newly inserted entry.
                    if (row.ListCsItemDetail != null && row.ListCsItemDetail.Count > 0)
                    {
                        foreach (CsItemSheetDetail row1 in row.ListCsItemDetail)
                        {
                            sqlDetail.AppendFormat(@"
                                                    insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                                                values('{0}','{1}','{2}','{3}','{4}','{5}')"
                                                , "TB", EscapeSqlLiteral(briefStockTaking.Id),
                                                EscapeSqlLiteral(row1.ItemId), EscapeSqlLiteral(row1.CsColorId)
                                                , EscapeSqlLiteral(row1.CsSizeId), row1.ActualQty);
                            sqlDetail.AppendLine(" ");
                        }
                        // Looks up the item's purchase unit; a grade child item (GradeItemFlag '1'
                        // with a parent) is counted against its parent. A new entry takes
                        // SystemQty from Stock, or 0 without a stock row; otherwise the count is
                        // added to the existing entry. Example: stock 10, count 7 gives BalanceQty
                        // -3 and BalanceAmount -3 × cost; a further 4 gives ActualQty 11 and
                        // BalanceQty 1, since SET expressions read the pre-update ActualQty.
                        sqlDetail.AppendFormat(@"
                       SELECT @UnitId = Item.PurchaseUnit,
                              @GradeItemFlag = GradeItemFlag, 
                       		  @ParentId = ParentId,
                              @ItemId = Id                                
                       FROM dbo.Item 
                       WHERE Item.Id='{2}' 
                        
                       IF(@GradeItemFlag = '1' AND @ParentId IS NOT NULL) --等级子商品
                       BEGIN
                           SELECT @ItemId = @ParentId
                       END

                       IF NOT EXISTS(SELECT 1 FROM dbo.BriefStocktakingEntry WHERE SheetId='{0}' AND ItemId=@ItemId)
                       BEGIN
                           IF EXISTS(SELECT 1 FROM dbo.Stock WHERE BranchId='{4}' AND ItemId=@ItemId)
                           BEGIN
                               SELECT @StockQty = isnull(StockQty,0) FROM dbo.Stock WHERE BranchId='{4}' AND ItemId=@ItemId
                           END
                           ELSE
                           BEGIN
                               SELECT @StockQty = 0
                           END

                           INSERT INTO BriefStocktakingEntry ( SheetId , Sequence , ItemId , UnitId , UnitFactor ,StocktakingQty , ActualQty , CostPrice , Memo , SystemQty , BalanceQty , BalanceAmount , CsItemJSON)
                           SELECT '{0}',{1},@ItemId,@UnitId,'1',{3},{3},isnull(dbo.Bi_Fn_Get_Item_CostPrice('{4}',@ItemId),0),'',@StockQty,{3}-@StockQty,({3}-@StockQty) * isnull(dbo.Bi_Fn_Get_Item_CostPrice('{4}',@ItemId),0),'{5}'
                       END
                       ELSE
                       BEGIN                                   
                           UPDATE dbo.BriefStocktakingEntry 
                           SET StocktakingQty = isnull(StocktakingQty,0) + {3},
                	       	ActualQty = isnull(ActualQty,0) + {3},                                 
                	       	BalanceQty = (isnull(ActualQty,0) + {3}) - isnull(SystemQty,0),
                	       	BalanceAmount = ((isnull(ActualQty,0) + {3}) - isnull(SystemQty,0)) * CostPrice
                           WHERE SheetId='{0}' AND ItemId=@ItemId 	                            
                       END 
                        ", SheetId, index, EscapeSqlLiteral(row.ItemId), row.ItemQty, branchId, EscapeSqlLiteral(row.CsItemJSON));
                        sqlDetail.AppendLine(" ");
                        index++;
                    }
                    else
                    {
                        // Same lookup, grade-parent mapping and insert-or-accumulate logic as the
                        // colour/size branch, without the CsItemJSON column.
                        sqlDetail.AppendFormat(@"
                       SELECT @UnitId = Item.PurchaseUnit,
                              @GradeItemFlag = GradeItemFlag, 
                       		  @ParentId = ParentId,
                              @ItemId = Id                                
                       FROM dbo.Item 
                       WHERE Item.Id='{2}' 
                        
                       IF(@GradeItemFlag = '1' AND @ParentId IS NOT NULL) --等级子商品
                       BEGIN
                           SELECT @ItemId = @ParentId
                       END

                       IF NOT EXISTS(SELECT 1 FROM dbo.BriefStocktakingEntry WHERE SheetId='{0}' AND ItemId=@ItemId)
                       BEGIN
                           IF EXISTS(SELECT 1 FROM dbo.Stock WHERE BranchId='{4}' AND ItemId=@ItemId)
                           BEGIN
                               SELECT @StockQty = isnull(StockQty,0) FROM dbo.Stock WHERE BranchId='{4}' AND ItemId=@ItemId
                           END
                           ELSE
                           BEGIN
                               SELECT @StockQty = 0
                           END

                           INSERT INTO BriefStocktakingEntry ( SheetId , Sequence , ItemId , UnitId , UnitFactor ,StocktakingQty , ActualQty , CostPrice , Memo , SystemQty , BalanceQty , BalanceAmount)
                           SELECT '{0}',{1},@ItemId,@UnitId,'1',{3},{3},isnull(dbo.Bi_Fn_Get_Item_CostPrice('{4}',@ItemId),0),'',@StockQty,{3}-@StockQty,({3}-@StockQty) * isnull(dbo.Bi_Fn_Get_Item_CostPrice('{4}',@ItemId),0)
                       END
                       ELSE
                       BEGIN                                   
                           UPDATE dbo.BriefStocktakingEntry 
                           SET StocktakingQty = isnull(StocktakingQty,0) + {3},
                	       	ActualQty = isnull(ActualQty,0) + {3},                                 
                	       	BalanceQty = (isnull(ActualQty,0) + {3}) - isnull(SystemQty,0),
                	       	BalanceAmount = ((isnull(ActualQty,0) + {3}) - isnull(SystemQty,0)) * CostPrice
                           WHERE SheetId='{0}' AND ItemId=@ItemId 	                            
                       END 
                        ", SheetId, index, EscapeSqlLiteral(row.ItemId), row.ItemQty, branchId);
                        sqlDetail.AppendLine(" ");
                        index++;
                    }
                    #endregion
                }
                #endregion

                // The variables used by every generated block are declared once at the head of the
                // batch, which is required because T-SQL variables must be declared before use;
                // the blocks reuse them row after row.
                string sql = @" declare @UnitId char(4),
                                        @GradeItemFlag CHAR(1),
                                        @ParentId VARCHAR(20),
                                        @ItemId VARCHAR(20),
                                        @StockQty numeric(12,3)
                              " + sqlMaster + " " + sqlDetail.ToString();

                // Header insert and all merge blocks run as a single batch, so later rows see
                // entries inserted by earlier rows of the same call.
                CityDb("").Exec(sql);

                //3.处理审核逻辑
                if (briefStockTaking.ApproveFlag == "1")
                {
                    //库存批次更新
                    string sqlSql = " exec St_Pr_Approve_BriefStockingBatch '" + SheetId + "' ";

                    //单据处理
                    string sqlApprove = string.Format(@"Update BriefStocktaking 
                                       set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate()
                                       where Id = '{1}' and IsNull(ApproveFlag,0)<>1;", EscapeSqlLiteral(briefStockTaking.ApproveOper), EscapeSqlLiteral(briefStockTaking.Id));

                    sqlApprove += sqlSql;

                    // The header update and the approval procedure go to the database as one
                    // command inside the transaction.
                    CityDb("").Exec(sqlApprove);
                }

                CityDb("").CommitTrans();
                return true;
            }
            catch (Exception exp)
            {
                // Rollback reverts the deletes and merges; the exception is logged and rethrown to
                // the caller.
                CityDb("").RollBackTrans();
                LogProvider.WriterLog(typeof(BaseInfoServ), "SaveAndApproveBriefStockTaking", "", exp.Message, exp.StackTrace);
                throw exp;
            }

        }
        #endregion

        #region 查询autopanel使用
        /// <summary>
        /// 查询调往的分支店(搜索栏信息)
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="OperBranchId"></param>
        /// <param name="BranchId"></param>
        /// <param name="sheetType"></param>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public static DataTable GetDCBranchListByParam(string operId, string OperBranchId, string BranchId, string sheetType, Dictionary<string, string> searchParam)
        {
            string SelectBranchId = "";
            string SelectBranchName = "";
            // Param is never filled from searchParam and is always sent empty.
            string Param = "";

            // Only the BranchId and BranchName keys are read; any other key in searchParam is
            // ignored.
            if (searchParam.Count > 0)
            {
                foreach (KeyValuePair<string, string> o in searchParam)
                {
                    switch (o.Key)
                    {
                        case "BranchId":
                            SelectBranchId = o.Value;
                            break;
                        case "BranchName":
                            SelectBranchName = o.Value;
                            break;
                    }
                }
            }

            // An empty result table is returned when the procedure yields no DataSet.
            DataSet ds = new DataSet(); DataTable result = new DataTable();
            Hashtable ht = new Hashtable();

            // The sheet type becomes SearchType, and the two search values map to SelectBranchId
            // and SelectName; region and property filters are sent empty.
            ht["SearchType"] = sheetType;
            ht["OperId"] = operId;
            ht["OperBranchId"] = OperBranchId;
            ht["SelectBranchId"] = SelectBranchId;
            ht["SelectBranchRegion"] = "";
            ht["SelectProperty"] = "";
            ht["SelectName"] = SelectBranchName;
            ht["Param"] = Param;
            // Requests page 1 with page size 5000 from Bi_Pr_Delivery_Select_Branch.
            ht["CurrentPage"] = 1;
            ht["PageSize"] = 5000;
            ht["TotalSize"] = 5000;

            try
            {
                ds = CityDb("").GetDataSet(ht, "Bi_Pr_Delivery_Select_Branch");
                if (ds != null && ds.Tables != null)
                {
                    result = ds.Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }
        #endregion

        #region 调货查询

        /// <summary>
        /// 查询调往的分支店(搜索栏信息)
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="SelectBranchId"></param>
        /// <param name="SelectBranchName"></param>
        /// <returns></returns>
        public static DataTable GetTransferBranch(string BranchId, string SelectBranchId, string SelectBranchName)
        {

            DataSet ds = new DataSet(); DataTable result = new DataTable();
            try
            {
                StringBuilder where = new StringBuilder();
                // Each filter is added only when non-empty, and the surrounding % makes it a
                // substring match, e.g. "01" matches Id "B0102".
                if (SelectBranchId.Length > 0)
                {
                    where.Append(" and a.Id like '%" + EscapeSqlLiteral(SelectBranchId) + "%' ");
                }
                if (SelectBranchName.Length > 0)
                {
                    where.Append(" and a.Name like '%" + EscapeSqlLiteral(SelectBranchName) + "%' ");
                }
                // Lists branches flagged for stock in/out and in use, excluding the caller's own
                // branch. Left joins keep branches that have no property or region, returning null
                // names for them; where 1=1 lets each filter begin with "and".
                string sql = string.Format(@" select b.Name PropertyName,
                                                     a.Id Id,
                                                     a.Name Name,
                                                     c.Name BranchRegionName 
                                                from Branch a 
                                     left outer join (select OptionId as Id,  
                                                             OptionName as Name  
                                                        from DictTable  
                                                       where DictType = 'Property' 
                                                      ) b 
                                                  on a.Property=b.Id 
                                           left join BranchRegion c 
                                                  on a.BranchRegion = c.Id  
                                               where 1=1  
                                                 and a.InoutStockFlag='1' 
                                                 and a.UseFlag='1' 
                                                 and a.Id!='{0}' 
                                                 {1}
                                            ", EscapeSqlLiteral(BranchId), where.ToString());
                // Plain-text query; only the first result table is returned.
                ds = CityDb("").GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    result = ds.Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }


        /// <summary>
        /// 查询供应商(搜索栏信息)
        /// </summary>
        /// <param name="SelectSupplierId"></param>
        /// <param name="SelectSupplierName"></param>
        /// <returns></returns>
        public static DataTable GetSupplierList(string SelectSupplierId, string SelectSupplierName)
        {

            DataSet ds = new DataSet(); DataTable result = new DataTable();
            try
            {
                StringBuilder where = new StringBuilder();
                // Same optional substring filters as the branch search, applied to supplier Id and
                // Name.
                if (SelectSupplierId.Length > 0)
                {
                    where.Append(" and a.Id like '%" + EscapeSqlLiteral(SelectSupplierId) + "%' ");
                }
                if (SelectSupplierName.Length > 0)
                {
                    where.Append(" and a.Name like '%" + EscapeSqlLiteral(SelectSupplierName) + "%' ");
                }
                // With no filters, every supplier row is returned.
                string sql = string.Format(@" select a.Id Id,
                                                     a.Name Name
                                                from Supplier a 
                                               where 1=1  
                                                 {0}
                                            ", where.ToString());
                ds = CityDb("").GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    result = ds.Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }


        /// <summary>
        /// 查询模板(搜索栏信息)
        /// </summary>
        /// <param name="TemplateId"></param>
        /// <param name="TemplateName"></param>
        /// <returns></returns>
        public static DataTable GetEnquiryTemplate(string TemplateId, string TemplateName)
        {

            DataSet ds = new DataSet(); DataTable result = new DataTable();
            try
            {
                StringBuilder where = new StringBuilder();
                // Same optional substring filters, applied to template Id and Name.
                if (TemplateId.Length > 0)
                {
                    where.Append(" and a.Id like '%" + EscapeSqlLiteral(TemplateId) + "%' ");
                }
                if (TemplateName.Length > 0)
                {
                    where.Append(" and a.Name like '%" + EscapeSqlLiteral(TemplateName) + "%' ");
                }
                // With no filters, every EnquiryTemplate row is returned.
                string sql = string.Format(@" select a.Id Id,
                                                     a.Name Name
                                                from EnquiryTemplate a 
                                               where 1=1  
                                                 {0}
                                            ", where.ToString());
                ds = CityDb("").GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    result = ds.Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlLiteral(object value)
        {
            // Null becomes an empty string and other values use ToString; each single quote is
            // doubled so the value can sit inside a quoted SQL literal, e.g. a'b becomes a''b.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }

}
