/*
 * Adds the Print_Cut setting with value 1 when no such row exists, then runs the base class's
 * UpgradePos with the same version.
 */
using System.Linq;
using MiraRen;
using System.Drawing.Printing;
namespace BelleLin
{
    public class Upgrade_V10_2016081101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base(string.Format(@" select count(*) from syssetting where Id='Print_Cut' ")).ToString());
            // Only a zero count triggers the insert, so a value that was changed later is never
            // reset here.
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into Syssetting values('Print_Cut','自动切纸','1','','自动切纸')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
            base.UpgradePos(version);
        }
    }
}
