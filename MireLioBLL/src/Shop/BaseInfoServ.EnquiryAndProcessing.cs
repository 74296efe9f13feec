/*
 * Writes and approves requisition sheets, processing sheets and delivery receipts for a shop back
 * office, and reads stocktaking batches, vouchers, bills of materials, supplier salesmen and order
 * status. Most routines build T-SQL text by string formatting and send it through CityDb(). Values
 * placed inside quotes go through SqlText first; others go through SqlUtil.GetSQLValue or are used
 * as given. The three save routines each open a transaction, send the header, line and approval
 * statements, and commit; on any exception they roll back and rethrow. The table readers return
 * the first result table, or an empty DataTable when no DataSet comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using MireLio.Common;
using Quanerel.Core;
using ElleRio;
using ElleRio.Sheet;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// Turns any value into text (Convert.ToString gives an empty string for null) and doubles
        /// each single quote so the result can sit between quotes in SQL text; for example it's
        /// becomes it''s. It adds no quotes of its own, so every caller writes the surrounding
        /// quotes in its format string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// 保存并审核调拨订单
        /// </summary>
        /// <param name="enquiryRequest"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public static bool SaveAndApproveEnquiryRequest(EnquiryRequest enquiryRequest, List<SheetDetail> sheetDetailList)
        {
            // Saves a requisition sheet of type YH with its lines, then tries to approve it. It
            // returns true only after commit; on failure it never returns false, because it rolls
            // back and rethrows instead.
            bool ret = false;
            // The single transaction covers both the save and the approval steps, so an exception
            // during approval also removes the header and lines just inserted.
            CityDb().BeginTrans();
            try
            {

                #region  保存调拨订单
                // Header insert. ApproveOper, ApproveDate, ApproveFlag and EffectFlag are written
                // as empty, null, '0' and '0' whatever the request object holds. Amount ({6}) is
                // unquoted, so it must be numeric text. It only holds the caller's value until the
                // update at the end of the same script replaces it with the line total.
                string sql_head = string.Format(@"
                       insert EnquiryRequest
                            ( Id , Type , BranchId , DCBranchId , ValidityDate , SalesMan , Amount , ReceiveStatus ,
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , EffectFlag ,
                              CancelOper , CancelDate , CancelReason , StageId , Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}',{6},'{7}',
                              '{8}',getdate(),'{9}','',null,'0','0', 
                              '{13}','{14}','{15}','{16}','{17}')",
  SqlText(enquiryRequest.Id), SqlText(enquiryRequest.Type), SqlText(enquiryRequest.BranchId),
                             SqlText(enquiryRequest.DCBranchId), SqlText(enquiryRequest.ValidityDate), SqlText(enquiryRequest.SalesMan),
                               SqlText(enquiryRequest.Amount), SqlText(enquiryRequest.ReceiveStatus), SqlText(enquiryRequest.OperId),
                               SqlText(enquiryRequest.OperBranchId), SqlText(enquiryRequest.ApproveOper), SqlText(enquiryRequest.ApproveFlag),
                               SqlText(enquiryRequest.EffectFlag), SqlText(enquiryRequest.CancelOper), SqlText(enquiryRequest.CancelDate),
                                SqlText(enquiryRequest.CancelReason), SqlText(enquiryRequest.StageId), SqlText(enquiryRequest.Memo));
                #endregion





                StringBuilder detail_sb = new StringBuilder();
                int insertSequence = 1;
                // @ActualPrice is declared once and reused by every line's price lookup. It must
                // travel in the same batch as the line blocks because T-SQL local variables last
                // only for one batch, which is why everything is joined into one script below.
                string declareVarSql = " declare @ActualPrice numeric(14,4) ";
                foreach (SheetDetail shtDetail in sheetDetailList)
                {
                    // A line with a hidden colour/size breakdown first gets one CSItemSheetEntry
                    // row per breakdown entry, tagged with sheet type YH and the sheet Id.
                    if (shtDetail.ListCsItemDetail != null && shtDetail.ListCsItemDetail.Count > 0)
                    {
                        #region 有隐藏规格颜色
                        //插入CsItemSheetEntry表
                        foreach (CsItemSheetDetail csitemDetail in shtDetail.ListCsItemDetail)
                        {
                            detail_sb.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                                       "YH", SqlText(enquiryRequest.Id),
                                       SqlText(csitemDetail.ItemId), SqlText(csitemDetail.CsColorId),
                                       SqlText(csitemDetail.CsSizeId), SqlText(csitemDetail.ActualQty));
                            detail_sb.AppendLine(" ");
                        }
                        #endregion
                    }
                    #region 插入
                    // Looks up the price, then inserts the line. When the DC branch has Property
                    // '8', the price procedure receives the DC branch before the requesting
                    // branch; otherwise the order is reversed. Unit and unit factor come from
                    // Item, so an ItemId with no Item row inserts no line. Example: factor 12,
                    // quantity 3 and price 2.5 give ActualQty 36 and SubAmt round(36*2.5,2)=90.00;
                    // a null price counts as 0. ItemQty is used unquoted in the arithmetic, so it
                    // must be numeric text.
                    detail_sb.AppendFormat(@" 
                                            if((select Property from Branch where Id = '{6}') = '8')
                                            begin
	                                                    exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'YH','{6}','{4}','{2}',@ActualPrice output
                                            end
                                            else
                                            begin
                                                        exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'YH','{4}','{6}','{2}',@ActualPrice out
                                            end
                                            insert EnquiryRequestEntry ( SheetId , Sequence , ItemId , UnitId , EnquiryQty , UnitFactor , ActualQty , ActualPrice , RetailPrice ,
                                                       SubAmt , ReceivedQty , Memo, CsItemJSON)
                                        select '{0}','{1}','{2}',item.DeliveryUnit,'{3}',item.DeliveryUnitFactor,(item.DeliveryUnitFactor*{3}),ISNULL(@ActualPrice,0),{5},round((item.DeliveryUnitFactor*{3}*ISNULL(@ActualPrice,0)),2),'0','{7}','{8}' from dbo.Item  where item.Id='{2}'  ",
                                        SqlText(enquiryRequest.Id), insertSequence, SqlText(shtDetail.ItemId), SqlText(shtDetail.ItemQty), SqlText(enquiryRequest.BranchId)
                            , shtDetail.RetailPrice, SqlText(enquiryRequest.DCBranchId), SqlText(shtDetail.Memo), SqlText(shtDetail.CsItemJSON));
                    #endregion
                    detail_sb.AppendLine(" ");
                    // Incremented per sheet line, after its breakdown rows, so sequence numbers
                    // follow the order of sheetDetailList.
                    insertSequence++;
                }

                // Sets the header Amount to the sum of the sheet's SubAmt values. If no line was
                // inserted, SUM yields NULL and Amount becomes NULL.
                String updateSql = "update EnquiryRequest set Amount=(select sum(SubAmt) from EnquiryRequestEntry where SheetId='" + SqlText(enquiryRequest.Id) + "') where Id='" + SqlText(enquiryRequest.Id) + "'";
                // The order inside the script matters: the header comes before its lines, the
                // variable is declared before its first use, and the total update runs after every
                // line exists.
                string sql = sql_head + "  " + declareVarSql + detail_sb.ToString() + " " + updateSql;

                // One Exec sends the header, all lines and the total update together.
                CityDb().Exec(sql);


                #region 判断该机构是否走多级审批流程
                // Looks for an active (StatusFlag '1') multi-level approval template for sheet
                // type YH that is linked to the requesting branch.
                string templateSql = string.Format(@"select 1 from MultipleApproveTemplate a 
                left join MultipleApproveBranch b on a.ID=b.TemplateId
                where a.SheetType='YH' AND b.BranchId='{0}' and a.StatusFlag='1' ", SqlText(enquiryRequest.BranchId));
                // Any positive scalar means the branch uses staged approval.
                bool isHasFlow = BaseUtil.VarToInt(CityDb().GetScalar(templateSql), 0) > 0;
                #endregion
                if (isHasFlow)
                {
                    #region 走多级审批流程 
                    // Decides whether this call also completes the approval. It becomes true only
                    // when the approver holds stage 1 and that stage's threshold covers the sheet
                    // total.
                    bool isReachLastStage = false;
                    #region 获取当前处理人能够处理的流程阶段
                    // Lists the stage numbers and thresholds the approver can handle. This covers
                    // stages where the operator is named directly (Flag 0) and stages assigned to
                    // a role the operator belongs to (Flag 1), ordered by SeqNum.
                    string getFirstFlowSql = string.Format(@"select distinct SeqNum,ThreasholdAmt from (
                                            select distinct c.SeqNum,c.ThreasholdAmt,d.OperId,d.Flag
                                            from MultipleApproveTemplate a
                                            left join MultipleApproveBranch b on a.ID=b.TemplateId
                                            left join MultipleApproveFlow c on a.ID=c.TemplateId
                                            left join MultipleApproveFlowOper d on c.ID=d.FlowId
                                            where SheetType='YH' AND b.BranchId='{0}' and a.StatusFlag='1' and ISNULL(d.Flag,0)=0
                                            and OperId='{1}'
                                            union all
                                            select distinct c.SeqNum,c.ThreasholdAmt,d.OperId,d.Flag
                                            from MultipleApproveTemplate a
                                            left join MultipleApproveBranch b on a.ID=b.TemplateId
                                            left join MultipleApproveFlow c on a.ID=c.TemplateId
                                            left join MultipleApproveFlowOper d on c.ID=d.FlowId
                                            where SheetType='YH' AND b.BranchId='{0}' and a.StatusFlag='1' and ISNULL(d.Flag,0)=1
                                            and OperId in (select RoleId from RoleOperRelation where OperId = '{1}')
                                            ) t
                                            order by t.SeqNum", SqlText(enquiryRequest.BranchId), SqlText(enquiryRequest.ApproveOper));
                    DataTable getFirstFlowDt = CityDb().GetTable(getFirstFlowSql);
                    // An approver who holds no stage leaves the sheet saved but unapproved, with
                    // the StageId it was inserted with.
                    if (getFirstFlowDt == null || getFirstFlowDt.Rows.Count < 1)
                    {
                        isReachLastStage = false;
                    }
                    else
                    {
                        // Only stage 1 is looked at, because this call can perform the first
                        // approval step only.
                        DataRow[] foundFlowRows = getFirstFlowDt.Select(" SeqNum=1");
                        if (foundFlowRows == null || foundFlowRows.Length < 1)
                        {
                            isReachLastStage = false;
                        }
                        else
                        {
                            // Records the stage-1 approval (ApproveFunc '1', a fixed memo) and
                            // moves the sheet to StageId '1'. Both statements run before the
                            // threshold check, so they stay even when further stages remain.
                            updateSql = string.Format(@" insert into MultiStageApproveFlow(SheetId,BranchId,StageId,ApproveOper,ApproveDate,ApproveFunc,ApproveMemo)
                                       values('{0}','{1}','1','{2}',GETDATE(),'1','同意');", SqlText(enquiryRequest.Id), SqlText(enquiryRequest.BranchId), SqlText(enquiryRequest.ApproveOper));
                            updateSql += string.Format(@" Update EnquiryRequest set StageId='1' 
                                           where Id = '{0}'", SqlText(enquiryRequest.Id));
                            CityDb().Exec(updateSql);
                            // The threshold is compared with the total read back from the
                            // database, which the earlier update computed from the lines. Example:
                            // threshold 5000 with total 3200 completes approval now; total 8000
                            // leaves the sheet at stage 1 for later approvers.
                            double ThreasholdAmt = BaseUtil.VarToFloat(foundFlowRows[0]["ThreasholdAmt"]);
                            double SheetAmt = BaseUtil.VarToFloat(CityDb().GetScalar(string.Format(@"select Amount from EnquiryRequest where id='{0}'", SqlText(enquiryRequest.Id))));
                            if (ThreasholdAmt >= SheetAmt)
                            {
                                isReachLastStage = true;
                            }
                        }
                    }
                    #endregion
                    if (isReachLastStage)
                    {
                        #region 大于等于最后一个审批阶段的金额阈值
                        // Final approval. The ApproveFlag guard limits only this update; the stock
                        // statements appended after it run in either case.
                        updateSql = string.Format(@"Update EnquiryRequest 
                                           set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate(),EffectFlag='{1}' 
                                           where Id = '{2}' and IsNull(ApproveFlag,0)<>1", SqlText(enquiryRequest.ApproveOper), SqlText(enquiryRequest.EffectFlag), SqlText(enquiryRequest.Id));
                        foreach (SheetDetail shtDetail in sheetDetailList)
                        {
                            // For each line, raises the requesting branch's InTransferQty by
                            // ItemQty as entered, not multiplied by the unit factor. When the
                            // Stock row is missing, it is created with cost from
                            // Bi_Fn_Get_Item_CostPrice. An item listed twice adds both quantities,
                            // the second time through the update branch.
                            updateSql += string.Format(@" ;if not exists(select 1 from Stock where BranchId = '{0}' and ItemId ='{1}' ) 
                                                        begin
                                                            insert into Stock(BranchId, ItemId, StockQty, CostPrice, StockAmt, InTransitInQty, InTransitOutQty, InTransferQty,  CurPurchasePrice) 
                                                                        values('{0}', '{1}', 0, dbo.Bi_Fn_Get_Item_CostPrice('{0}','{1}'),  0, 0, 0, {2}, 0)
                                                        end
                                                    else
                                                         begin
                                                            update Stock set InTransferQty =InTransferQty + {2} where BranchId = '{0}' and ItemId = '{1}'	
                                                         end ", SqlText(enquiryRequest.BranchId), SqlText(shtDetail.ItemId), shtDetail.ItemQty);
                        }
                        CityDb().Exec(updateSql);
                        #endregion
                    }
                    #endregion
                }
                else
                {
                    #region 未走多级审批流程
                    // Without an active template, the same approval and stock statements run
                    // straight away, so the sheet is approved by the saving operator.
                    updateSql = string.Format(@"Update EnquiryRequest 
                                           set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate(),EffectFlag='{1}' 
                                           where Id = '{2}' and IsNull(ApproveFlag,0)<>1", SqlText(enquiryRequest.ApproveOper), SqlText(enquiryRequest.EffectFlag), SqlText(enquiryRequest.Id));
                    foreach (SheetDetail shtDetail in sheetDetailList)
                    {
                        updateSql += string.Format(@" ;if not exists(select 1 from Stock where BranchId = '{0}' and ItemId ='{1}' ) 
                                                        begin
                                                            insert into Stock(BranchId, ItemId, StockQty, CostPrice, StockAmt, InTransitInQty, InTransitOutQty, InTransferQty,  CurPurchasePrice) 
                                                                        values('{0}', '{1}', 0, dbo.Bi_Fn_Get_Item_CostPrice('{0}','{1}'),  0, 0, 0, {2}, 0)
                                                        end
                                                    else
                                                         begin
                                                            update Stock set InTransferQty =InTransferQty + {2} where BranchId = '{0}' and ItemId = '{1}'	
                                                         end ", SqlText(enquiryRequest.BranchId), SqlText(shtDetail.ItemId), shtDetail.ItemQty);
                    }
                    CityDb().Exec(updateSql);
                    #endregion
                }

                // Commit happens only after every save and approval statement has run without an
                // exception.
                CityDb().CommitTrans();
                ret = true;
            }
            catch (Exception e)
            {
                // Undoes everything sent since BeginTrans, logs the message and stack under this
                // method's name, and rethrows to the caller.
                CityDb().RollBackTrans();
                LogProvider.WriterLog(typeof(BaseInfoServ), "SaveAndApproveEnquiryRequest", "", e.Message, e.StackTrace);
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// 判断盘点批次是否可以录入商品信息
        /// </summary>
        public static bool IsEffectiveBatch(string batchId)
        {
            // Returns whether lines may still be entered into a stocktaking batch. The result is
            // false when no batch row exists or when ApproveFlag or DestroyFlag is "1". A null
            // DataSet leaves the result true.
            bool ret = true;
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                // The value from SqlUtil.GetSQLValue is appended as it is returned; no quotes are
                // added here.
                string sql = "select DestroyFlag,ApproveFlag from dbo.StocktakingBatch where Id=" + SqlUtil.GetSQLValue(batchId);
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                    if (dt.Rows.Count == 0)
                    {
                        ret = false;
                    }
                    else
                    {
                        string destroyFlag = dt.Rows[0]["DestroyFlag"].ToString();
                        string approveFlag = dt.Rows[0]["ApproveFlag"].ToString();
                        // Flags are compared as text. A NULL column turns into an empty string
                        // through ToString, so it counts as not set.
                        if (approveFlag == "1" || destroyFlag == "1")
                        {
                            ret = false;
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                // The false assignment is never seen by a caller, since the exception is rethrown
                // at once.
                ret = false;
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// BatchStaff业务校验
        /// </summary>
        public static bool OnAddItemValidationeBatch(string batchId,string ItemId)
        {
            // Returns whether an item falls inside the range of a stocktaking batch, according to
            // the batch's RangeFlag.
            bool ret = true;
            try
            {
                string sql = string.Format(@"  SELECT   RangeFlag FROM    StocktakingBatch WHERE Id={0} ",
                                              SqlUtil.GetSQLValue(batchId)
                                                    );
                // RangeFlag selects how the batch's ItemClsId list is read in the switch below.
                string rangeFlag = BaseUtil.VarToStr(CityDb().GetScalar(sql)); 
                switch (rangeFlag)
                {
                    // "0" means no range limit. Clearing sql skips the query below, so the result
                    // stays true.
                    case "0": sql = "";break;
                    case "1":
                        // "1": ItemClsId holds a comma-separated list of item class Ids. The
                        // recursive CTE walks down ItemCls.ParentId, so an item in any descendant
                        // class also passes. Example: a list of 01, where class 0101 has parent
                        // 01, accepts items of class 0101.
                        sql = string.Format(@"declare @ItemClsIdStr varchar(max) 
                                             select  @ItemClsIdStr = ItemClsId from StocktakingBatch  where id ={1}
                                            ;WITH locs(id)
                                                AS
                                                (
                                                  SELECT id FROM ItemCls WHERE id in  (select distinct Id from dbo.Sys_Fn_Get_TableFromStringSplit(@ItemClsIdStr,  ',' ))
                                                   UNION ALL
                                                  SELECT A.id FROM ItemCls A , locs B where A.ParentId = B.id
                                                )
                                                   select id from  Item where  ItemClsId in (select   distinct id from locs ) and id ={0} "
                                          , SqlUtil.GetSQLValue(ItemId), SqlUtil.GetSQLValue(batchId));
                        break;
                    case "2":
                        // "2": the same ItemClsId column is read as a list of supplier Ids,
                        // matched against Item.SupplierId.
                        sql = string.Format(@"declare @ItemClsIdStr varchar(max) 
                                             select  @ItemClsIdStr = ItemClsId from StocktakingBatch where id ={1}
                                             select id from  Item where id ={0} and SupplierId in 
                                             (select distinct Id from dbo.Sys_Fn_Get_TableFromStringSplit(@ItemClsIdStr,  ',') t )"
                                          , SqlUtil.GetSQLValue(ItemId), SqlUtil.GetSQLValue(batchId));
                        break;
                    case "3":
                        // "3": the list is read as brand Ids, matched against Item.ItemBrandId.
                        sql = string.Format(@"declare @ItemClsIdStr varchar(max) 
                                             select  @ItemClsIdStr = ItemClsId from StocktakingBatch where id ={1}
                                             select id from  Item where id ={0} and ItemBrandId in 
                                             (select distinct Id from dbo.Sys_Fn_Get_TableFromStringSplit(@ItemClsIdStr,  ',') t )"
                                          , SqlUtil.GetSQLValue(ItemId), SqlUtil.GetSQLValue(batchId));
                        break;
                    // Any other value leaves the RangeFlag query in sql, so it runs again below.
                    // The result is true when the batch row exists and false when it does not.
                    default: break;
                }

                if (!string.IsNullOrEmpty(sql))
                {
                    DataSet ds = CityDb().GetDateSetByText(sql);
                    DataTable dt = new DataTable();
                    if (ds != null && ds.Tables != null)
                    {
                        dt = ds.Tables[0];
                        // Any returned row means the item is within the batch range.
                        if (dt.Rows.Count > 0) ret = true;
                        else ret = false;
                    }
                    else ret = false;
                }
                
            }
            catch (Exception ex)
            {
                ret = false;
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// 根据条件获取凭证数据
        /// </summary>
        public static DataTable GetVoucherListByParam(Dictionary<string, string> searchParam)
        {
            // Fills the parameter table for Bi_Pr_Select_Voucher. SheetType, OperId, OperBranchId,
            // BranchId, VoucherId and OptionId must be present in searchParam; a missing key
            // throws KeyNotFoundException before the try block.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            Hashtable selectTables = new Hashtable();
            // Filters the caller cannot set are passed as empty strings.
            selectTables["OperDateFrom"] = "";
            selectTables["OperDateTo"] = "";
            selectTables["SheetType"] = searchParam["SheetType"];
            selectTables["OperId"] = searchParam["OperId"];
            selectTables["OperBranchId"] = searchParam["OperBranchId"];
            selectTables["OperSuperGrantFlag"] = "";
            selectTables["BranchId"] = searchParam["BranchId"];
            selectTables["DestBranchId"] = "";
            selectTables["SupplierId"] = "";
            selectTables["CustomerId"] = "";
            selectTables["VoucherId"] = searchParam["VoucherId"];
            selectTables["Param"] = "";
            selectTables["OptionId"] = searchParam["OptionId"];
            selectTables["ValidityDate"] = "";
            // Asks for page 1 with a page size of 5000.
            selectTables["CurrentPage"] = 1;
            selectTables["PageSize"] = 5000;
            selectTables["TotalSize"] = 5000;
            try
            {
                // The stored procedure receives the Hashtable entries as its parameters; the first
                // result table is returned.
                ds = CityDb().GetDataSet(selectTables, "Bi_Pr_Select_Voucher");
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 根据表名和列集合 获取表数据
        /// </summary>
        public static DataTable GetTableBySql(Dictionary<string, string> selectParam)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                // SqlColumns, SqlFromTables and SqlWhere are inserted verbatim. SqlWhere follows
                // "where 1=1", so it must be empty or start with "and", for example " and
                // a.Flag='1'".
                string sql = string.Format(@" select {0} 
                                                from {1}
                                               where 1=1 {2} 
                                            ", selectParam["SqlColumns"], selectParam["SqlFromTables"], selectParam["SqlWhere"]);
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 根据凭证Id、列集合、和表名 获取凭证信息
        /// </summary>
        public static DataTable GetVoucherTable(Dictionary<string, string> selectParam)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                // The Table value must expose the alias a with ItemId and SheetId columns, because
                // the text joins Item as b on a.ItemId and filters on a.SheetId. Columns may refer
                // to both aliases. Only Param is quoted.
                string sql = string.Format(@" select {0} 
                                                from {1}
                                           left join Item b on a.ItemId = b.Id
                                               where a.SheetId = '{2}' 
                                            ", selectParam["Columns"], selectParam["Table"], SqlText(selectParam["Param"]));
                // The optional Where text is appended verbatim after the SheetId condition, so it
                // should start with "and" or be an "order by" clause, for example "and
                // b.Status='1'".
                if (selectParam.ContainsKey("Where") && !string.IsNullOrWhiteSpace(selectParam["Where"]))
                {
                    sql += " " + selectParam["Where"];
                }
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 根据供应商Id获取供应商负责人
        /// </summary>
        public static string GetSupplierSalesman(string supplierId)
        {
            string sqlwhere = string.Empty;
            try
            {

                // Reads the SalesMan column of the supplier row. The local named sqlwhere holds
                // that salesman, not a filter.
                string sql = string.Format(@" SELECT SalesMan FROM dbo.Supplier WHERE Id={0} ",
                    SqlUtil.GetSQLValue(supplierId));
                sqlwhere = BaseUtil.VarToStr(CityDb().GetScalar(sql));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sqlwhere;
        }

        /// <summary>
        /// 根据订单Id判断订单是否已审核
        /// </summary>
        public static string GetPurchaseOrderStatus(string Id)
        {
            string flag = string.Empty;
            try
            {
                string sql = "";
                // An Id containing "PZ" anywhere is read from SupplierDelivery; every other Id is
                // read from PurchaseOrder. A null Id throws NullReferenceException at Trim.
                if (Id.Trim().Contains("PZ"))
                {
                    sql = string.Format(@" SELECT EffectFlag FROM dbo.SupplierDelivery WHERE Id={0} ",
                        SqlUtil.GetSQLValue(Id));
                }
                else
                {
                    sql = string.Format(@" SELECT EffectFlag FROM dbo.PurchaseOrder WHERE Id={0} ",
                        SqlUtil.GetSQLValue(Id));
                }
                // The EffectFlag value is returned as text for the caller to interpret.
                flag = BaseUtil.VarToStr(CityDb().GetScalar(sql));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return flag;
        }

        #region BOM加工
        /// <summary>
        /// 获取BOM
        /// </summary>
        public static DataTable GetBOM(string Id,string BranchId)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                // Returns BOMs whose Id contains the given text; a null Id becomes an empty
                // pattern and matches every BOM. A % or _ in the text acts as a LIKE wildcard. A
                // BOM is left out when any of its entry items lies outside the branch's manage
                // scope. That exclusion applies only when the branch's scope has at least one
                // entry, so a branch with an empty scope sees every BOM.
                string sql = string.Format(@" select Id,Name as BOMName
                                                from BOM
                                               where Id not in
                                                (
                                                    select SheetId from BOMEntry where
                                                     (
	                                                     ((SELECT COUNT(1) from BranchManageScopeEntry where ScopeId=(select ManageScope from Branch where  Branch.Id ={1})) > 0) 
	                                                     and
	                                                     ItemId not in(select ItemId from BranchManageScopeEntry where ScopeId in (select ManageScope from Branch where Id = {1}))
                                                    ) 
                                                )
                                                and Id Like '%{0}%' 
                                            ", (Id ?? "").Replace("'", "''"), SqlUtil.GetSQLValue(BranchId));
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        /// <summary>
        /// 根据BOM获取BOM明细
        /// </summary>
        public static DataTable GetBOMEntry(string Id)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                // Returns the BOM lines with sequence, item, quantity and Flag for one BOM Id.
                string sql = string.Format(@" select Sequence,ItemId,BOMQty,Flag
                                                from BOMEntry
                                               where SheetId = {0} 
                                            ", SqlUtil.GetSQLValue(Id));
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        #endregion

        /// <summary>
        /// 获取当前商品是否存在下游订单中
        /// </summary>
        public static bool GetEnquiryRequestRecord(Dictionary<string, string> selectParam)
        {
            // Counts lines for the item on requisitions that are approved, effective, not yet
            // received and valid today or later (DateDiff in days >= 0). BranchId is placed as one
            // quoted literal, so comma-separated text matches as a single value. This method has
            // no try block, and a missing key throws KeyNotFoundException.
            string sql = string.Format(@" 
                        SELECT count(*) FROM EnquiryRequest E
                        RIGHT JOIN EnquiryRequestEntry E_C ON E.Id = E_C.SheetId
                        WHERE  ApproveFlag='1'
                        AND ReceiveStatus='0'
                        AND EffectFlag ='1'
                        AND DateDiff(dd,getdate() ,ValidityDate) >= 0 
                        AND BranchId IN ('{0}')
                        AND E_C.ItemId = '{1}'", SqlText(selectParam["BranchId"]), SqlText(selectParam["Id"]));
            int count = BaseUtil.VarToInt(CityDb().GetScalar(sql));
            // Any matching line means the item still appears in an open downstream order.
            return count > 0 ? true : false;
        }

        /// <summary>
        /// 获取退货原因
        /// </summary>
        public static DataTable GetReturnReason(string ReasonStr)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                // Reads delivery-return reasons from DictTable whose name contains the given text;
                // null text matches all reasons.
                string sql = string.Format(@" select OptionId,OptionName from dbo.DictTable where DictType ='DeliveryReturn' 
                                                and OptionName Like '%{0}%' ", (ReasonStr ?? "").Replace("'", "''"));
                ds = CityDb().GetDateSetByText(sql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Creates a processing sheet of type JG, approves it in the same transaction, and returns
        /// the new sheet Id. On failure it rolls back and rethrows.
        /// </summary>
        public static string SaveAndApproveProcessing(ProcessingEntity Pro)
        {
            string ret = "";
            CityDb().BeginTrans();
            try
            {
                StringBuilder detail_sb = new StringBuilder();
                string _ProcessingId = "";
                // The sheet number is taken through GetSheetNo after BeginTrans, and every insert
                // below uses it.
                GetSheetNo("JG", Pro.BranchId, out _ProcessingId);
                // The header is inserted already approved: ApproveFlag '1' and both dates set by
                // the server.
                detail_sb = detail_sb.AppendFormat(@"
                insert into processing
                            ( Id,Type,BranchId,BOMID,OperId,OperDate
                              ,ApproveOper,ApproveDate,ApproveFlag,Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}',getdate(),
                             '{5}',getdate(),'1','{6}');",
                   SqlText(_ProcessingId), SqlText(Pro.Type), SqlText(Pro.BranchId),
                   SqlText(Pro.BOMId), SqlText(Pro.OperId), SqlText(Pro.ApproveOper), SqlText(Pro.Memo));
                // A null Details list throws here, which triggers rollback. An empty list leaves
                // only the header before the approval procedure runs.
                foreach (var item in Pro.Details)
                {
                    // Sequence and RetailPrice are inserted unquoted, as given by each detail.
                    // Sequence is not renumbered here.
                    detail_sb.AppendFormat(@"
                    insert into processingEntry
                    (SheetId,Sequence,ItemId,RetailPrice,ProcessingQty,Flag) 
                    values('{0}',{1},'{2}',{3},'{4}','{5}');", SqlText(_ProcessingId), item.Sequence, SqlText(item.ItemId),
                        item.RetailPrice, SqlText(item.ProcessingQty), SqlText(item.Flag));
                }

                // The approval procedure runs last, in the same script, after the header and all
                // entries exist.
                detail_sb.AppendFormat("exec St_Pr_Approve_Processing '{0}' ;", _ProcessingId);
                // A single Exec sends the header, entries and approval procedure together.
                CityDb().Exec(detail_sb.ToString());
                CityDb().CommitTrans();
                ret = _ProcessingId;
            }
            catch (Exception e)
            {
                CityDb().RollBackTrans();
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// Saves a delivery receipt of type DI with its lines against a source delivery
        /// (VoucherId). It approves the receipt when MultipleApproveIn allows it, and returns true
        /// after commit.
        /// </summary>
        public static bool SaveAndApproveDeliveryReceiving(DeliveryReceiving deliveryReceiving, List<SheetDetail> sheetDetailList)
        {
            bool ret = false;
            CityDb().BeginTrans();
            try
            {
                // Line blocks are built first and the header is appended after them, because the
                // header's Amount uses @Amounts, which the line blocks accumulate.
                StringBuilder detail_sb = new StringBuilder();
                int insertSequence = 1;
                foreach (SheetDetail shtDetail in sheetDetailList)
                {
                    // Colour/size breakdown rows are written as in the requisition save, but
                    // tagged with sheet type DI.
                    if (shtDetail.ListCsItemDetail != null && shtDetail.ListCsItemDetail.Count > 0)
                    {
                        #region 有隐藏规格颜色
                        //插入CsItemSheetEntry表
                        foreach (CsItemSheetDetail csitemDetail in shtDetail.ListCsItemDetail)
                        {
                            detail_sb.AppendFormat(@"
                            insert CSItemSheetEntry(SheetType,SheetId,ItemId,CsColorId,CsSizeId,ActualQty)
                            values('{0}','{1}','{2}','{3}','{4}','{5}')",
                                   "DI", SqlText(deliveryReceiving.Id),
                                   SqlText(csitemDetail.ItemId), SqlText(csitemDetail.CsColorId), SqlText(csitemDetail.CsSizeId), SqlText(csitemDetail.ActualQty));
                            detail_sb.AppendLine(" ");
                        }
                        #endregion
                    }
                    #region 插入
                    // The price comes from the first source-delivery entry with the same item and
                    // unit factor and a Sequence at or above this line's Sequence. Failing that,
                    // it comes from any entry with the same item and factor. Otherwise the
                    // delivery-price procedure is called with the receiving branch before the DC
                    // branch. The unit factor is the line's own when above 0, otherwise
                    // Item.DeliveryUnitFactor. Example: factor 0 on the line, item factor 6,
                    // quantity 4 and price 3.25 give factor 6, ActualQty 24 and SubAmt 78.00.
                    // CRetailSubAmt applies the same formula with the retail price.
                    detail_sb.AppendFormat(@"   IF EXISTS(SELECT 1 FROM dbo.DeliveryEntry WHERE SheetId='{7}' AND ItemId='{2}' AND UnitFactor={8} AND Sequence>='{9}')
                                                  BEGIN
		                                                    SELECT top 1 @ActualPrice=ISNULL(ActualPrice,0) FROM dbo.DeliveryEntry WHERE SheetId='{7}' AND ItemId='{2}' AND UnitFactor={8} AND Sequence>='{9}'
                                                  END
                                                  ELSE IF EXISTS(SELECT 1 FROM dbo.DeliveryEntry WHERE SheetId='{7}' AND ItemId='{2}' AND UnitFactor={8})
                                                  BEGIN
		                                                    SELECT top 1 @ActualPrice=ISNULL(ActualPrice,0) FROM dbo.DeliveryEntry WHERE SheetId='{7}' AND ItemId='{2}' AND UnitFactor={8} 
                                                  END
                                                  ELSE
                                                  BEGIN  
                                                        exec dbo.Dm_Pr_Get_Item_DeliveryPrice 'DI','{4}','{6}','{2}',@ActualPrice out
                                                        set @ActualPrice = ISNULL(@ActualPrice,0)
                                                  END
                                                  select @UnitId = item.DeliveryUnit,
                                                         @DeliveryUnitFactor = (case when {8}>0 then {8} else item.DeliveryUnitFactor end),
                                                         @Amount = round(((case when {8}>0 then {8} else item.DeliveryUnitFactor end)*{3}*@ActualPrice),2),
                                                         @PurchaseTaxRate = item.PurchaseTaxRate,
                                                         @RetailPrice = item.RetailPrice
                                                    from dbo.Item  
                                                   where item.Id='{2}'   
                                                     set @Amounts = @Amounts + @Amount 
                                                insert into DeliveryReceivingEntry ( SheetId , Sequence , ItemId , UnitId , ReceiveQty , UnitFactor , ActualQty , ActualPrice , RetailPrice ,
                                                       SubAmt ,TaxRate,Memo ,CRetailSubAmt,CsItemJSON )
                                                values( '{0}','{1}','{2}',@UnitId,'{3}',@DeliveryUnitFactor,(@DeliveryUnitFactor*{3}),@ActualPrice,{5}, 
                                                       @Amount,@PurchaseTaxRate,'', round((@DeliveryUnitFactor*{3}*{5}),2),'{10}')  
                                                        ",
                                        SqlText(deliveryReceiving.Id), insertSequence, SqlText(shtDetail.ItemId), SqlText(shtDetail.ItemQty),
                                     SqlText(deliveryReceiving.BranchId), shtDetail.RetailPrice,
                                     SqlText(deliveryReceiving.DCBranchId), SqlText(deliveryReceiving.VoucherId),
                                     shtDetail.UnitFactor, SqlText(shtDetail.Sequence), SqlText(shtDetail.CsItemJSON));
                    #endregion
                    detail_sb.AppendLine(" ");
                    // Line sequence numbers run from 1 in list order, independent of the Sequence
                    // used for the price lookup.
                    insertSequence++;
                }
                // The header takes @Amounts as its Amount and is written unapproved (empty
                // operator, null date, flag '0'). The caller's Amount, ApproveOper and ApproveFlag
                // are not used in the text.
                string sql_head = string.Format(@"
                insert into DeliveryReceiving
                            ( Id , Type , IOFlag, BranchId , DCBranchId , VoucherId , Amount , 
                              OperId , OperDate , OperBranchId , ApproveOper , ApproveDate , ApproveFlag , 
                              StageId , Memo
                            )
                    values  ('{0}','{1}','{2}','{3}','{4}','{5}',@Amounts,
                             '{7}',getdate(),'{8}','',null,'0',
                             '{11}', '{12}')",
                            SqlText(deliveryReceiving.Id),
                             SqlText(deliveryReceiving.Type),
                            SqlText(deliveryReceiving.IOFlag),
                             SqlText(deliveryReceiving.BranchId),
                             SqlText(deliveryReceiving.DCBranchId),
                             SqlText(deliveryReceiving.VoucherId),
                             SqlText(deliveryReceiving.Amount),

                              SqlText(deliveryReceiving.OperId),
                               SqlText(deliveryReceiving.OperBranchId),
                               SqlText(deliveryReceiving.ApproveOper),
                               SqlText(deliveryReceiving.ApproveFlag),
                               SqlText(deliveryReceiving.StageId),
                                SqlText(deliveryReceiving.Memo));
                // Approval procedure text, prepared now and run only when MultipleApproveIn
                // returns true.
                string sql_approve = string.Format(@" exec Dm_Pr_Approve_DeliveryReceiving '{0}' ",
                                                     SqlText(deliveryReceiving.Id));
                // Declares every variable the line blocks and header use and starts @Amounts at 0.
                // The whole script must go in one batch, since the variables exist only within it.
                string sql = @" declare @Amounts numeric(14,4),
                                        @Amount numeric(14,4),
                                        @UnitId char(4),
                                        @DeliveryUnitFactor numeric(6,2),
                                        @ActualPrice numeric(12,4),
                                        @PurchaseTaxRate numeric(5,4),
                                        @RetailPrice numeric(12,4) 
                                    set @Amounts = 0 
                              " + detail_sb.ToString() + sql_head + " ";
                // After this Exec, the receipt and its lines exist inside the open transaction
                // whatever the approval outcome.
                CityDb().Exec(sql);
                // MultipleApproveIn receives the sheet type, branch, Id and approver. When it
                // returns false, the receipt is committed unapproved.
                if (MultipleApproveIn(deliveryReceiving.Type, deliveryReceiving.BranchId,deliveryReceiving.Id, deliveryReceiving.ApproveOper))
                {
                    // The ApproveFlag guard keeps an already approved receipt from being stamped
                    // again. The approval procedure is appended to the same Exec.
                    sql = string.Format(@"Update DeliveryReceiving 
                                           set ApproveFlag=1,ApproveOper='{0}',ApproveDate=getDate()
                                           where Id = '{1}' and IsNull(ApproveFlag,0)<>1;", SqlText(deliveryReceiving.ApproveOper), SqlText(deliveryReceiving.Id));
                    sql += sql_approve;
                    CityDb().Exec(sql);
                }
                // Commit covers the save and, when it happened, the approval.
                CityDb().CommitTrans();
                ret = true;
            }
            catch (Exception e)
            {
                // Any exception after BeginTrans rolls back both the save and the approval before
                // it is rethrown.
                CityDb().RollBackTrans();
                throw e;
            }
            return ret;
        }
    }


}
