/*
 * Business layer for retail sheets, their payments and cashier reports. Most methods create a
 * fresh RetailDao, or a KitchenPrintItemDao, on each call and forward their arguments unchanged. A
 * few methods build SQL text themselves, escaping every value with SqlQuote and pay-way lists with
 * GetStrByLi, before handing the text to the DAO. GetCashierDaysum holds the real logic: the DAO
 * fills five tables by ref, and the method then folds them into one single-row table whose columns
 * are per-cashier sums.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MiraRen;
using JalnoVo;
using Quanerel.Core;
using System.Linq;
namespace DorraVik
{
    public class RetailBLL 
    {
           #region 零售管理
        /// <summary>
        /// 零售单
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public DataTable GetSheetTable(string SheetId, string OperId, string SellWay, string BeginDate, string EndDate, string BranchId)
        {
            // Every filter is passed through as given; any interpretation of empty filters happens
            // in the DAO.
            return new RetailDao().GetSheetTable(SheetId, OperId, SellWay, BeginDate, EndDate, BranchId);
        }
        /// <summary>
        /// 获取零售明细
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public DataTable GetRetailItemTableBySheet(string SheetId)
        {
            return new RetailDao().GetRetailItemTableBySheet(SheetId);
        }
        /// <summary>
        /// 获取打印的零售单数据
        /// </summary>
        /// <param name="SheetId"></param>
        /// <param name="SheetType"></param>
        /// <returns></returns>
        public DataTable GetRetailTableBySheet(string SheetId, string SheetType)
        {
            return new RetailDao().GetRetailTableBySheet(SheetId, SheetType);
        }
        public int GetKitchenPrintItemCountByItemId(string itemId)
        {
            return new KitchenPrintItemDao().GetKitchenPrintItemCountByItemId(itemId);
        }


        /// <summary>
        /// 销售结算单付款详细(JSZD)
        /// </summary>
        /// <param name="where">where</param>
        /// <returns></returns>
        public DataTable GetRetailPayList(string where)
        {
            return new RetailDao().GetRetailPayList(where);
        }

        public List<RetailPay> GetRetailPayListById(string id)
        {
            return new RetailDao().GetRetailPayListById(id);
        }


        public bool IsShowPayWayByN(string id)
        {
            return new RetailDao().IsShowPayWayByN(id);
        }
        /// <summary>
        /// 根据退款单号获取退款付款单信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<RetailPay> GetTkRetailPayListById(string id)
        {
            // Returns the payments of every sheet whose VoucherId equals the given id, which can
            // be more than one sheet. The id is escaped by doubling single quotes before it is
            // placed inside the literal.
            string strSql = @" select RetailPay.*
                              from RetailPay 
                              where SheetId in (select id from retail where VoucherId = '" + SqlQuote(id) + "')";
            RetailDao dao = new RetailDao();
            return dao.GetTkRetailPayListById(strSql);
        }
        /// <summary>
        /// 根据SheetId获取付款信息
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        public List<RetailPay> GetRetailPayById(string sheetId)
        {
            // Reuses the same DAO method as GetTkRetailPayListById with a query keyed on SheetId,
            // so that DAO method runs whatever SQL it is given.
            string strSql = @" select RetailPay.* from RetailPay  where SheetId = '" + SqlQuote(sheetId) + "' ";
            RetailDao dao = new RetailDao();
            return dao.GetTkRetailPayListById(strSql);
        }

        public List<ZFBRetailEntry> GetZFBRetailEntry(string SheetId,string PayType)
        {
            RetailDao dao = new RetailDao();
            return dao.GetZFBRetailEntry(SheetId, PayType);
        }
        /// <summary>
        /// 扫呗
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public List<ShoubeiPay> GetShoubeiEntry(string SheetId)
        {
            RetailDao dao = new RetailDao();
            return dao.GetShoubeiEntry(SheetId);
        }

        /// <summary>
        /// 获取银联数据
        /// </summary>
        /// <param name="SheetId"></param>
        /// <param name="PayTypeId"></param>
        /// <returns></returns>
        public List<UnionPayModel> GetUnionEntry(string SheetId,string PayTypeId)
        {
              RetailDao dao = new RetailDao();
              return dao.GetUnionEntry(SheetId, PayTypeId);
        }
       /// <summary>
        /// 销售汇总
       /// </summary>
       /// <param name="OperId"></param>
       /// <param name="BeginDate"></param>
       /// <param name="EndDate"></param>
       /// <param name="BranchId"></param>
       /// <returns></returns>
        public DataTable GetSaleSum(string OperId, string BeginDate, string EndDate, string BranchId)
        {
            return new RetailDao().GetSaleSum(OperId, BeginDate, EndDate, BranchId);
        }
        /// <summary>
        /// 日收银统计
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetCashierDaysum(string OperId, string Date, string BranchId, System.Data.DataTable dtpayment)
        {
            RetailDao dao = new RetailDao();
           
            DataTable RetailPayTypeDt = new DataTable();
            DataTable vipRechargeDt = new DataTable();
            DataTable dueInfo = new DataTable();
            DataTable returnDue = new DataTable();
            DataTable convenience = new DataTable();
            // The DAO fills the five tables through ref, and any of them may come back null. Each
            // block below checks its own table for null and adds no columns for a null one.
            dao.GetCashierDaysum(Date, BranchId, dtpayment, ref RetailPayTypeDt, ref vipRechargeDt, ref  dueInfo, ref returnDue, ref convenience);
            DataTable dt = new DataTable();
            // The result holds exactly one row. Each block adds its columns to dt before writing
            // them on dr, because writing a column that does not exist yet throws.
            DataRow dr = dt.NewRow();
            // The CashierId column appears only when an operator is given. In every sum below, an
            // empty OperId takes all operators' rows; otherwise only rows whose OperId text equals
            // it are summed.
            if (!string.IsNullOrEmpty(OperId))
            {
                dt.Columns.Add(new DataColumn() { ColumnName = "CashierId" });
                dr["CashierId"] = OperId;
            }
            if (RetailPayTypeDt != null)//支付方式
            {
                // Every column whose name contains "Retail" becomes a result column that defaults
                // to "0.00". Empty cells count as 0, so cashier cells "12.5", "" and "7.5" sum to
                // 20.
                foreach (var ele in RetailPayTypeDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Retail")).ToList())
                {
                    dt.Columns.Add(new DataColumn() { ColumnName = ele.ColumnName });
                    dr[ele.ColumnName] = "0.00";
                    if (RetailPayTypeDt.Rows.Count > 0)
                    {
                        dr[ele.ColumnName] = RetailPayTypeDt.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a[ele.ColumnName].ToString() == "" ? "0" : a[ele.ColumnName].ToString()));
                    }
                }
            }

            if (vipRechargeDt != null)//会员分类
            {
                foreach (var ele in vipRechargeDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Vip")).ToList())
                {
                    dt.Columns.Add(new DataColumn() { ColumnName = ele.ColumnName });
                    dr[ele.ColumnName] = "0.00";
                    if (vipRechargeDt.Rows.Count > 0)
                    {
                        dr[ele.ColumnName] = vipRechargeDt.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a[ele.ColumnName].ToString()));
                    }
                }
                // zsAmt is summed even when the table has no rows, which gives 0. The source table
                // must still contain a zsAmt column.
                dt.Columns.Add(new DataColumn() { ColumnName = "zsAmt" });
                dr["zsAmt"] = vipRechargeDt.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a["zsAmt"].ToString()));
            }

            if (dueInfo != null)//储值欠款信息
            {
                dt.Columns.Add(new DataColumn() { ColumnName = "duesAmt" });
                dr["duesAmt"] = "0.00";
                dt.Columns.Add(new DataColumn() { ColumnName = "returnAmt" });
                dr["returnAmt"] = "0.00";
                // Dues and returned amounts are added into VipARMB, which only the Vip block
                // creates. With VipARMB 500, duesAmt 30 and returnAmt 20, VipARMB becomes 550 and
                // returnAmt is shown as -20.
                if (dueInfo.Rows.Count > 0)
                {
                    double duesAmt = dueInfo.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a["duesAmt"].ToString()));
                    double returnAmt = dueInfo.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a["returnAmt"].ToString()));
                    dr["VipARMB"] = Convert.ToDouble(dr["VipARMB"]) + duesAmt + returnAmt;
                    dr["returnAmt"] = returnAmt * -1;
                }
            }

            if (returnDue != null)//工资信息
            {
                foreach (var ele in returnDue.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("GZ")).ToList())
                {
                    dt.Columns.Add(new DataColumn() { ColumnName = ele.ColumnName });
                    dr[ele.ColumnName] = "0.00";
                    if (returnDue.Rows.Count > 0)
                    {
                        dr[ele.ColumnName] = returnDue.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => BaseUtil.VarToFloat(a[ele.ColumnName].ToString()));
                    }
                }
            }
            if (convenience != null)//便利店信息
            {
                // Columns whose name contains "Convenience" follow the same copy, default and sum
                // pattern.
                foreach (var ele in convenience.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Convenience")).ToList())
                {
                    dt.Columns.Add(new DataColumn() { ColumnName = ele.ColumnName });
                    dr[ele.ColumnName] = "0.00";
                    if (convenience.Rows.Count > 0)
                    {
                        dr[ele.ColumnName] = convenience.AsEnumerable().Where(a => OperId == "" || a["OperId"].ToString() == OperId).Sum(a => Convert.ToDouble(a[ele.ColumnName].ToString()));
                    }
                }
            }
           
            // The row is added only after all blocks have run, so it carries every column they
            // created.
            dt.Rows.Add(dr);
            return dt;
        }
        public DataTable GetReatailList(string strWhere, string BeginDate, string EndDate, string BranchId,string OperId)
        {
            return new RetailDao().GetRetailList(strWhere, BeginDate, EndDate, BranchId, OperId);
        }

        public bool ExistZFBRetailEntry(string sheetId)
        {
            return new RetailDao().ExistZFBRetailEntry(sheetId);
        }

        /// <summary>
        /// The insertZFBRetailEntry overloads differ only in the payment payload they receive. Each
        /// forwards it unchanged to the DAO.
        /// </summary>
        public bool insertZFBRetailEntry(String sheetId, String OffLineTradeNo, ZFBInterFaceReturnInfo.returnPay ZFBReturnInfo, String Amt)
        {
            return new RetailDao().insertZFBRetailEntry(sheetId, OffLineTradeNo, ZFBReturnInfo, Amt);
        }
        /// <summary>
        /// 保存扫呗信息到支付方式中
        /// </summary>
        /// <param name="sbqi"></param>
        /// <returns></returns>
        public bool InsertShoubeiPayStr(List<ShoubeiQueryInfo> sbqi)
        {
            return new RetailDao().InsertShoubeiPayStr(sbqi);
        }

        public bool InsertUnionPayStr(List<UnionPayModel> upModel)
        {
            return new RetailDao().InsertUnionPayStr(upModel);
        }

        /// <summary>
        /// 银联交易对账数据保存在RetailEntry中，sheetid为索引，状态为01
        /// </summary>
        /// <param name="listUnionPayRetailEntry"></param>
        /// <returns></returns>
        public bool InsertUnionPayRetailStr(List<UnionPayRetailEntry> listUnionPayRetailEntry)
        {
            return new RetailDao().InsertUnionPayRetailStr(listUnionPayRetailEntry);
        }
        public bool insertEVTATIXTgq(string sheetId, EvtatixTgqReault tgqModel)
        {
            return new RetailDao().insertEVTATIXTgq(sheetId, tgqModel);
        }

        /// <summary>
        /// When only the required arguments are passed, the optional ones go to the DAO with their
        /// defaults, such as PayType "2" and an EvtatixType of "微信".
        /// </summary>
        public bool insertZFBRetailEntry(String sheetId, String OffLineTradeNo, String Amt, string PayCompletedType, string PayType = "2", string OnlineTradeNo = "", string EvtatixType = "微信", string act_xddstore_id = "", string brand_code = "", string pay_scene = "", string ack_type = "")
        {
            return new RetailDao().insertZFBRetailEntry(sheetId, OffLineTradeNo, Amt, PayCompletedType, PayType, OnlineTradeNo, EvtatixType, act_xddstore_id, brand_code, pay_scene, ack_type);
        }
        public bool insertZFBRetailEntry(String sheetId, String OffLineTradeNo, ZFBInterFaceReturnInfo.returnPreCreate ZFBReturnInfo, String Amt, ZFBInterFaceReturnInfo.returnQuery Query)
        {
            return new RetailDao().insertZFBRetailEntry(sheetId, OffLineTradeNo, ZFBReturnInfo, Amt, Query);
        }
        public bool UpdateZFBRetailEntry(string SheetId, string PayCompletedType, string PayType)
        {
            return new RetailDao().UpdateZFBRetailEntry(SheetId, PayCompletedType, PayType);
        }
        public bool InsertRetail(Retail retail, List<VipCashFlow> vipCashFlowList)
        {
            return new RetailDao().InsertRetail(retail, vipCashFlowList);
        }

        public bool UpLoadYsRetailStatus(string sheetID, string status)
        {
            return new RetailDao().UpLoadYsRetailStatus(sheetID, status);
        }

        /// <summary>
        /// Optional filters default to empty strings and are passed through for the DAO to
        /// interpret.
        /// </summary>
        public DataTable RePrintSheet(string sheetId, string OperId, string sheetType, string startTiime, string endTime, bool IsHasReturnRetail, string payTypeFlag = "", string branchId = "", string posId = "")
        {
            return new RetailDao().RePrintSheet(sheetId, OperId, sheetType, startTiime, endTime, IsHasReturnRetail, payTypeFlag, branchId,posId);
        }
        /// <summary>
        /// 查找并列出可供退单的零售单
        /// （帮助查找退单所要使用的销售单）
        /// </summary>
        /// <param name="RetailId">零售单的ID</param>
        /// <returns>可退货的零售单</returns>
        public DataTable searchReturnRetail(string RetailId, bool isOnline)
        {
            return new RetailDao().searchReturnRetail(RetailId,isOnline);
        }
        /// <summary>
        /// 检查是否有上传中的零售单
        /// </summary>
        /// <returns></returns>
        public bool IsHasNoUploadingData()
        {
            return new RetailDao().IsHasNoUploadingData();
        }
        /// <summary>
        /// 门店店长专用(【统计查询】--【报表统计】--【零售流水统计】)
        /// </summary>
        /// <param name="operId">操作员</param>
        /// <param name="BranchId">门店ID</param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="ItemId">商品编号</param>
        /// <returns>数据集</returns>
        public DataTable RetailStatisticRetailFlow(string operId, string BranchId, string BeginDate, string EndDate, string ItemId,string AssistantId,string PosId)
        {
            return new RetailDao().RetailStatisticRetailFlow(operId, BranchId, BeginDate, EndDate, ItemId, AssistantId, PosId);
        }
        /// <summary>
        /// 便利店服务统计
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="AssistantId">营业员ID</param>
        /// <returns></returns>
        public DataTable RetailStatisticConvenienceService(string operId, string BeginDate, string EndDate, string AssistantId)
        {
            return new RetailDao().RetailStatisticConvenienceService(operId, BeginDate, EndDate, AssistantId);
        }
        /// <summary>
        /// The defaults give no class filter and allow all items, not only reserve items.
        /// </summary>
        public DataTable CheckRetailItem(int DayNum, int TopNum, string ItemClsId = "", bool onlySaleReserveItem = false)
        {
            return new RetailDao().CheckRetailItem(DayNum, TopNum, ItemClsId, onlySaleReserveItem);
        }
        /// <summary>
        /// 获取交班日期
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="StorageId">仓库ID</param>
        /// <param name="DutyTime">交班时间</param>
        /// <param name="OperId">操作员ID</param>
        /// <returns></returns>
        public DataSet GetUserClassInfo(string BranchId, string StorageId, string DutyTime, string OperId)
        {
            return new RetailDao().GetUserClassInfo(BranchId, StorageId, DutyTime, OperId);
        }
        /// <summary>
        /// 日结日期
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="DutyTime"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public DataTable GetCashierDaysumDate(string BranchId, string DutyTime, string OperId, bool IsDaySum = false, string PosId = "")
        {
            return new RetailDao().GetCashierDaysumDate(BranchId, DutyTime, OperId, IsDaySum, PosId);
        }
        /// <summary>
        /// 根据小票编号获取支付方式
        /// </summary>
        /// <param name="retailId"></param>
        /// <returns></returns>
        public List<RetailPay> searchRetailPay(string retailId)
        {
            return new RetailDao().searchRetailPay(retailId);
        }
        /// <summary>
        /// 根据零售单据号获取会员购买记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public RetailCustomer GetRetailCustomerById(string id)
        {
            return new RetailDao().GetRetailCustomerById(id);
        }

        public List<RetailEntry> GetRetailEntryList(string id)
        {
            return new RetailDao().GetRetailEntryList(id);
        }
        /// <summary>
        /// 根据小票ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Retail GetRetail(string id)
        {
            return new RetailDao().GetRetail(id);
        }

        public Retail GetRetailByxddid(string xddid)
        {
            return new RetailDao().GetRetailByxddid(xddid); 
        }

        /// <summary>
        /// 重置小票上传状态
        /// </summary>
        /// <param name="sheetId"></param>
        public void ResetUploadTransFlag(string sheetId)
        {
            new RetailDao().ResetUploadTransFlag(sheetId);
        }
        /// <summary>
        /// 获取笔数
        /// </summary>
        /// <returns></returns>
        public int GetSalesCount()
        {
            return new RetailDao().GetSalesCount();
        }

        public double GetRetailPayReturn(string voucherId,List<string> payWays)
        {
            // Sums the PayAmt of return payments (SellWay 'B') on all sheets linked to voucherId,
            // limited to the given pay ways. The pay-way list is spliced in as text by GetStrByLi.
            string strSql  = @"SELECT SUM(ifnull(PayAmt,0))  PayAmt FROM RetailPay 
WHERE sheetid IN( SELECT id FROM Retail WHERE VoucherId = '"+SqlQuote(voucherId)+@"' )
AND SellWay = 'B' AND PayWay in "+GetStrByLi(payWays)+" ";
            DataTable dt =new RetailDao().ExecuteDataTableSale(strSql);
            double result = 0;
            // SUM over no matching rows yields NULL. Its text fails TryParse and leaves result at
            // 0. A found total such as 12.3456 is returned as 12.35.
            if (dt != null&&dt.Rows.Count>0)
            {
                double.TryParse(dt.Rows[0][0].ToString(),out result);
            }
            return Math.Round(result,2);
        }

        public double GetRetailPay(string sheetId, List<string> payWays)
        {
            // Same pattern as GetRetailPayReturn, but keyed on one sheet id and with no SellWay
            // filter, so sale and return payments are both counted.
            string strSql = "select SUM(ifnull(PayAmt,0))  PayAmt from RetailPay where sheetid='"+SqlQuote(sheetId)+"' and PayWay in "+GetStrByLi(payWays) +" ";
            DataTable dt = new RetailDao().ExecuteDataTableSale(strSql);
            double result = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                double.TryParse(dt.Rows[0][0].ToString(), out result);
            }
            return Math.Round(result, 2);
        }

        /// <summary>
        /// Builds a SQL IN list: ["A","B"] becomes " ('A','B') ", each value escaped and the
        /// trailing comma removed. A null or empty list returns an empty string, so the caller's
        /// "in" clause gets no list.
        /// </summary>
        private string GetStrByLi(List<string> strs)
        {
            StringBuilder str = new StringBuilder();
            if (strs==null||strs.Count==0)
            {
                return str.ToString();
            }
            
            str.Append(" (");
            foreach (string item in strs)
            {
                str.Append("'"+SqlQuote(item)+"',");
            }
            str = str.Remove(str.Length - 1, 1);
            str.Append(") ");
            return str.ToString();
        }

        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a single-quoted SQL literal,
            // so a'b becomes a''b. Null stays null, and string concatenation then inserts it as
            // empty text.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
    
}
