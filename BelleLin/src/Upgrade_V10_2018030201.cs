/*
 * Leaves the base database's Payment table with the 线上支付 payment under Id OP. With no OP row and
 * one XS row, it renames XS to OP; with one of each, it deletes the XS row.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;

namespace BelleLin
{
    class Upgrade_V10_2018030201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            int Num = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from Payment where Id='OP' and Name='线上支付'").ToString());
            int Num1 = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from Payment where Id='XS' and Name='线上支付'").ToString());
            //不存在OP且存在XS
            if (!string.IsNullOrEmpty(Num.ToString()) && Num == 0 && !string.IsNullOrEmpty(Num1.ToString()) && Num1 == 1)
            {
                SQLiteHelper.ExecuteNonQuery_Base("update Payment set Id='OP' where Id='XS' and Name='线上支付'");
            }
            // Both counts are taken before any change, so after the rename above, Num is still 0
            // and this delete does not run.
            if (!string.IsNullOrEmpty(Num.ToString()) && Num == 1 && !string.IsNullOrEmpty(Num1.ToString()) && Num1 == 1)
            {
                SQLiteHelper.ExecuteNonQuery_Base("delete from Payment where Id='XS' and Name='线上支付'");
            }
        }
    }
}
