/*
 * Seeds the OpenUnionPayFlag system setting, off by default, and adds a UnionPayFlag column to
 * Branch, skipping each change already present so the step can run again, then calls the base
 * upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
    class Upgrade_V10_20_1_20210830 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = string.Empty;
            string strSql = "select count(1) from syssetting where Id='OpenUnionPayFlag' ";
            int intCount = Convert.ToInt32(MiraRen.SQLiteHelper.ExecuteScalar_Base(strSql, null));
            // The setting is inserted only when no row has this Id, so an existing value is kept.
            if (intCount == 0)
            {
                sql = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('OpenUnionPayFlag', '开启银联', '0', '', '0:不开启 1:开启')";
                MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
            }
            sql = "pragma table_info('Branch');";
            DataSet ds = MiraRen.SQLiteHelper.ExecuteDataSet_Base(sql, null);
            // No rows from table_info means Branch does not exist, so the column is not added.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Column names are compared lower-cased, so a column spelt unionpayflag also
                // counts as present.
                bool blnExist = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "UnionPayFlag".ToLower()) > 0;
                if (!blnExist)
                {
                    sql = @" alter table Branch add column UnionPayFlag varchar(1); ";
                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
            base.UpgradePos(version);
        }
    }
}
