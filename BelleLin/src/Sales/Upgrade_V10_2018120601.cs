using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
namespace BelleLin.Sales
{
    internal class Upgrade_V10_2018120601 : UpgradeHelperSale
    {


        /// <summary>
        /// 表中增加posid列
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {

            //零售表 增加 PosId
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                // Both sides are lowered, so an existing posid or POSID counts as present. SQLite
                // column names are case-insensitive, so adding PosId again would fail as a
                // duplicate.
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosId".ToLower()) <= 0)
                {
                    // No default or NOT NULL clause is given, so rows already in Retail read NULL
                    // for PosId.
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table Retail add PosId varchar(20) ;  ");
                }
            }

            //便利店表 增加 PosId
            sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ConvenienceServices');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosId".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table ConvenienceServices add PosId varchar(20) ;  ");
                }
            }

            //会员流水表 增加 PosId
            sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCashFlow');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosId".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table VipCashFlow add PosId varchar(20) ;  ");
                }
            }

            sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipRecharge');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosId".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table VipRecharge add PosId varchar(20) ;  ");
                }
            }

            //用户操作日志 增加 PosId
            sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('userLog');");
            // SQLite matches table names without regard to case, so 'userLog' also finds a table
            // stored as UserLog.
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosId".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table userLog add PosId varchar(20) ;  ");
                }
            }
        }

    }
}
