/*
 * Renames the Payment row whose Id is 'YY' from one display name to another in the base database.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    class Upgrade_V10_2022040101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base($"select count(1) from Payment where Id='YY' and Name='有数优惠'").ToString());
            // Only a count of exactly 1 triggers the update; zero or several matching rows leave
            // Payment unchanged.
            if (!string.IsNullOrEmpty(count.ToString()) && count == 1)
            {
                SQLiteHelper.ExecuteNonQuery_Base($"update Payment set Name='有数券支付' where Id='YY' and Name='有数优惠'");
            }
        }
    }
}
