/*
 * Holds shared database helpers for the other persistence classes. One method filters lookup
 * tables such as category, brand, supplier, unit and member level by an Id or Name prefix. Two
 * static methods build SQL fragments that limit items to a branch's management scope, for callers
 * to splice into their own queries. The rest support sync maintenance: a whole-database integrity
 * check, the list of sync tables, finding a table whose read fails as malformed, and recording the
 * last FlowId for a set of sync tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 公共类
    /// </summary>
    public class CommonDao : SQLiteHelper
    {
        public CommonDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 获取公共基本信息
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public DataTable GetBaseInfoByIdOrName(TableType type, string filter, string state)
        {
            string Sql = string.Empty;
            // Each case renames Id and Name to type-specific columns, for example ClsId and
            // ClsName, so callers bind results by those names; "where 1=1" lets the filter below
            // always start with "and".
            switch (type)
            {
                case TableType.Cls: //类别表
                    Sql = " select Id as ClsId,Name as ClsName from ItemCls where 1=1 ";
                    break;
                case TableType.Brand://品牌表
                    Sql = " select Id as BrandId,Name as BrandName from ItemBrand where 1=1 ";
                    break;
                case TableType.Supplier://供应商表
                    Sql = @"  select Id as SupplierId,Name as SupplierName from Supplier where 1=1";
                    break;
                case TableType.Unit://单位表
                    Sql = "  select Id as UnitId,Name as UnitName from Unit where 1=1 ";
                    break;
                case TableType.VipCls://会员级别表
                    Sql = "  select Id as VipClsId,Name as VipClsName from VipCls where 1=1";
                    break;
            }

            var parmCache = new List<SQLiteParameter>();
            //是否包含查询条件
            if (!string.IsNullOrEmpty(filter))
            {
                // state must not be null when filter is non-empty, because Equals is called on it:
                // "0" matches Id or Name, "1" matches Id only, and any other value matches Name
                // only.
                if (state.Equals("0"))
                {
                    // In SQLite, || joins the parameter with '%', so a filter of "01" matches
                    // values starting with "01", such as "01" or "0123".
                    Sql += " and Id like @Filter || '%' or Name like @Filter || '%'";
                }
                else if (state.Equals("1"))
                {
                    Sql += " and Id like @Filter || '%' ";
                }
                else
                {
                    Sql += " and Name like @Filter || '%'";
                }
                parmCache.Add(new SQLiteParameter("@Filter", filter));
            }

            Sql += " order by Id";
            // Passes null instead of an empty array when no filter was added.
            return ExecuteDataTable_Base(Sql, parmCache.Count > 0 ? parmCache.ToArray() : null);
        }

        /// <summary>
        /// 根据分店ID和经营范围ID 返回经营范围ID的列表串
        /// </summary>
        /// <returns></returns>
        public static string GetBranchManageScopeEntryStr(string branchId)
        {
            // The left join keeps the branch row even when its ManageScope has no
            // BranchManageScope row; ManageFlag is then null, which ToString turns into "", so the
            // else branch is taken.
            var dt = ExecuteDataTable_Base(@"select b.ManageScope,bms.ManageFlag from Branch b
                            left join BranchManageScope bms on b.ManageScope=bms.Id
                            where b.Id=@BranchId", new SQLiteParameter[] { new SQLiteParameter("@BranchId", branchId ?? "") });

            string stationymx = "";
            // With ManageFlag "0", the scope lists excluded items, so the result is a derived
            // table of every Item not in the branch's scope entries, with columns FlowId, ScopeId
            // and ItemId. The other case returns the entry table itself, so either result can
            // stand in the same FROM position.
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["ManageFlag"].ToString() == "0")
            {
                stationymx = string.Format(@"(select Item.Id FlowId,'{0}' ScopeId,Item.Id ItemId from Item where Id
                                        not in
                                        (	                
                                            select b.ItemId from BranchManageScope a
                                            inner join BranchManageScopeEntry b on a.Id=b.ScopeId
                                            inner join Branch c on a.Id=c.ManageScope
                                            where c.Id='{1}'
                                        ))", dt.Rows[0]["ManageScope"].ToString(), (branchId ?? "").Replace("'", "''"));
            }
            else
            {
                stationymx = " BranchManageScopeEntry ";
            }
            return stationymx;
        }

        /// <summary>
        /// 根据分店Id查询where条件必须为 A.ParentId 或者 A.Id(会员卡存储的商品信息的聚合Id和商品卡存储的商品信息的流水Id)
        /// </summary>
        /// <returns></returns>
        public static string GetBranchManageScopeEntryWhereStr(string BranchId)
        {
            // Branches with a null or empty ManageScope are filtered out, so for them, and for
            // unknown branches, the method returns "" and the caller's query is left unrestricted.
            var dt = ExecuteDataTable_Base(@"select t.Managescope,d.ManageFlag  from Branch t left join BranchManageScope d on t.Managescope=d.Id where t.Id=@BranchId and ifnull(t.Managescope,'') !=''", new SQLiteParameter[] { new SQLiteParameter("@BranchId", BranchId ?? "") });
            string sql = "";
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["ManageFlag"].ToString() == "0")
                {
                    // The item key is A.ParentId when that is non-empty, otherwise A.Id; for
                    // example ParentId null and Id 'X1' gives 'X1'. Flag "0" excludes the scope's
                    // items, and any other flag limits results to them.
                    sql = string.Format(@"  and  (case ifnull(A.ParentId,'') when '' then A.Id  else A.ParentId end)  not in (select ItemId from BranchManageScopeEntry where ScopeId='{0}') ", dt.Rows[0]["Managescope"].ToString());
                }
                else
                {
                    sql = string.Format(@"  and  (case ifnull(A.ParentId,'') when '' then A.Id  else A.ParentId end)  in (select ItemId from BranchManageScopeEntry where ScopeId='{0}') ", dt.Rows[0]["Managescope"].ToString());
                }
            }
            return sql;
        }

        /// <summary>
        /// 数据完整性检查
        /// </summary>
        /// <returns></returns>
        public bool DataIntegrityCheck()
        {
            object obj = ExecuteScalar_Base("PRAGMA integrity_check;", (SQLiteParameter[])null);
            return obj.ToString() != "ok";
        }

        /// <summary>
        /// 获取需要同步的表名
        /// </summary>
        /// <returns></returns>
        public DataTable GetSyncTableName()
        {
            return ExecuteDataTable_Base("select funname from ts_t_transtype_info", null);
        }

        /// <summary>
        /// 获取数据错误表名
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetBadTable(string tableName)
        {
            string badTableName = "";
            // Double quotes inside the name are doubled so the name stays one quoted identifier.
            string sql = "select count(1) from \"" + (tableName ?? "").Replace("\"", "\"\"") + "\"";
            try
            {
                ExecuteScalar_Base(sql, (SQLiteParameter[])null);
            }
            catch (Exception ex)
            {
                // Only the malformed-image error marks the table; any other exception is swallowed
                // and "" is returned, the same result as a successful read.
                if (ex.Message.Contains("database disk image is malformed"))
                {
                    badTableName = tableName;
                }
            }
            return badTableName;
        }

        /// <summary>
        /// 更新最终FlowId
        /// </summary>
        /// <param name="tableNames"></param>
        /// <param name="maxFlowId"></param>
        public void UpdateMaxFlowId(string tableNames, int maxFlowId)
        {
            // tableNames goes verbatim inside IN (...), so the caller passes ready SQL literals
            // such as 'A','B'; maxFlowId is written as an integer.
            string sql = "update  ts_t_transtype_info set maxFlowId=" + maxFlowId + " where funname  in (" + tableNames + ")";
            ExecuteScalar_Base(sql, (SQLiteParameter[])null);
        }
    }
}
