/*
 * Inserts the LocalPayment setting with value 0 when no row with that id exists. An existing row
 * is left unchanged, whatever its value.
 */
using System.Linq;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2016110901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base(string.Format(@" select count(*) from syssetting where Id='LocalPayment' ")).ToString());
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into Syssetting values('LocalPayment','启用本地付款方式','0','1','0:不启用 1:启用')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
        }
    }
}
