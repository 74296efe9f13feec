/*
 * Inserts the 一品多码 row with funname ItemBarcodeEntity into ts_t_transtype_info only when a count
 * of rows with that name and funname is zero, so a second run adds no duplicate.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2017030701 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            int Num = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from ts_t_transtype_info where name='一品多码' and funname='ItemBarcodeEntity'").ToString());
            if (!string.IsNullOrEmpty(Num.ToString()) && Num == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('一品多码','ItemBarcodeEntity',0,0,'','','-1')");
            }
        }
    }
}
