/*
 * Creates a unique index on Vip.Id unless an index named Idx_Vip_Id already exists.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V10_22_3_20220430 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "select count(1) from sqlite_master where name='Idx_Vip_Id' and type ='index'";
            // The flag is true when no such index exists; creation fails if Vip already holds
            // duplicate Ids.
            bool blnExist = int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Base(sql, null).ToString()) == 0;
            if (blnExist)
            {
                sql = "CREATE UNIQUE INDEX Idx_Vip_Id ON Vip (Id); ";
                MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
            }
        }
    }
}
