/*
 * Changes retailpay rows with PayWay XS to OP in the sale database. This happens only when the
 * Payment table in the wxbase schema has exactly one OP row named 线上支付.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;
namespace BelleLin.Sales
{
    public class Upgrade_V10_2018030202 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            int Num = int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"select count(1) from wxbase.Payment where Id='OP' and Name='线上支付'").ToString());
            int Num1 = int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"select count(1) from wxbase.Payment where Id='XS' and Name='线上支付'").ToString());
            // Num is a count, so only a value of exactly 1 runs the update. Zero or two OP rows
            // leave retailpay as it is.
            if (!string.IsNullOrEmpty(Num.ToString()) && Num == 1)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("update retailpay set PayWay='OP' where PayWay='XS'");
            }
        }
    }
}
