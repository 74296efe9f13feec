/*
 * Replaces an incompatible VipClsDiscount table and adds DiscountType to VipCls, both in the base
 * database. Order matters here. The old table, recognised by its ClsOrBranchId column, is dropped
 * first, so the existence check at the end finds it missing and recreates it with ClsOrBrandId in
 * the same run. The new layout has no ClsOrBranchId, so reruns neither drop nor recreate the
 * table.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017090801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "";
            string sql_check = "pragma table_info('VipClsDiscount');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base(sql_check, null);

            #region VipClsDiscount不兼容，需要删掉重构。
            // Tables.Count is checked before Tables[0] is indexed, a guard that the VipCls check
            // below does not have.
            if (ds.Tables.Count != 0 && ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "ClsOrBranchId") > 0;
                if (has)
                {
                    // Dropping the table discards every row it held, and nothing is copied into
                    // the recreated table.
                    sql = @"DROP TABLE MAIN.[VipClsDiscount];";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
            #endregion

            //VipCls会员类别表增加DiscountType折扣类型 0 无折扣 1 新品折扣 2 明细折扣
            sql_check = "pragma table_info('VipCls');";
            ds = SQLiteHelper.ExecuteDataSet_Base(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "DiscountType") > 0;
                if (!has)
                {
                    // The column is nullable and has no default, so existing categories read NULL
                    // for DiscountType.
                    sql = @"alter table VipCls add DiscountType char(1);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }

            //会员类别明细表VipClsDiscount
            string sql_checkexists = "Select count(1) From sqlite_master where tbl_name='VipClsDiscount' and type ='table'";
            bool hasExists = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql_checkexists, null).ToString()) > 0;
            if (!hasExists)
            {
                // FlowId here is NOT NULL but is not a key, so duplicate FlowId values are
                // accepted.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[VipClsDiscount](
                             [FlowId] integer  NOT NULL
                            ,[VipClsId] varchar(20)        not null                          
                            ,[ClsOrBrandId]  nvarchar(20) not null                    
                            ,[Discount] numeric(5,4)       not null 
                            );
                            ", null);
            }
        }
    }
}
