/*
 * Runs three independent, repeatable steps. It creates EvtatixRefundQuestion in the sale database,
 * registers it in ts_t_transtype_info in the base database, and adds SheetSource to Retail. Each
 * step has its own existence check, so a rerun skips whatever is already there. The registration
 * check is separate from the table check, so a database that already holds the table but lacks the
 * row still gets the row.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V10_2018120401 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            string strSql;
            // 享钱退款异常单据

            strSql = "Select count(1) From sqlite_master where tbl_name='EvtatixRefundQuestion'";
            // IsFindTable is true when no sqlite_master entry carries this table name.
            var IsFindTable = int.Parse(SQLiteHelper.ExecuteScalar_Sale(strSql, null).ToString()) == 0;
            if (IsFindTable)
            {
                strSql = @"CREATE TABLE EvtatixRefundQuestion (
                FlowId integer PRIMARY KEY AUTOINCREMENT NOT NULL,
				OnlineTradeNo varchar(50)   NULL,    
				PayTime varchar(50)  NULL ,
				FundBills  varchar(255) NULL ,  
				PayAmt  numeric(14,2) NULL,
                TransFlag char(1) not null default('0')
			    )";
                SQLiteHelper.ExecuteNonQuery_Sale(strSql, null);
            }

            // A row must match on both name and funname to count, so a row matching only one of
            // them does not stop the insert.
            strSql = "select count(1) from ts_t_transtype_info where name='享钱退款异常' and funname='EvtatixRefundQuestion'";
            var counter = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql, null).ToString());
            if (!String.IsNullOrEmpty(counter.ToString()) && counter == 0)
            {
                // The row goes into the base database through the base helper, while the table
                // itself lives in the sale database.
                strSql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('享钱退款异常','EvtatixRefundQuestion',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(strSql, null);
            }

            var sql = "pragma table_info('Retail');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(sql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "SheetSource") > 0;
                if (!has)
                {
                    // Existing Retail rows read '0' from the default, while later inserts can
                    // still store NULL explicitly.
                    sql = "alter table Retail add column SheetSource char(1)  null default('0');";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }

        }
    }
}
