/*
 * Adds a nullable mobile varchar(18) column to Operator in the base database when it is missing.
 * The base UpgradePos is not called.
 */
using System;
using System.Linq;
using System.Data;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018011901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {


             var sql = "pragma table_info('Operator');";
            DataSet Field_sale = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field_sale.Tables[0].Rows.Count > 0)
            {
                // The match on mobile is case-sensitive.
                var Ismobile = Field_sale.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "mobile") > 0;
                if (!Ismobile)
                {
                    sql = "alter table Operator add column mobile varchar(18);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
        }
    }
}
