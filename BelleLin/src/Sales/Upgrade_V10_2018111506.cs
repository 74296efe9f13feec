using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V10_2018111506 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            //RetailPay增加积分转化比例
            string sql = "";
            string sql_check = "pragma table_info('RetailPay');";
            System.Data.DataSet ds = SQLiteHelper.ExecuteDataSet_Sale(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "IntegralRate") > 0;
                if (!has)
                {
                    // No default is given, so existing RetailPay rows read NULL for IntegralRate.
                    sql = "alter table RetailPay add column IntegralRate NUMERIC(14,2);";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }
        }
    }
}
