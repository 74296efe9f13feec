/*
 * Sets the Retail_MoneyBox_Port value in the base database's syssetting table to COM1 when it is
 * exactly NONE. Any other value is left as it is.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2016120901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = @" select value from syssetting where Id='Retail_MoneyBox_Port'  ";
            if (SQLiteHelper.ExecuteScalar_Base(sql).ToString() == "NONE")
            {
                string sqlupdate = @"  update syssetting set value='COM1'  where Id='Retail_MoneyBox_Port' ";
                SQLiteHelper.ExecuteNonQuery_Base(sqlupdate);
            }
        }
    }
}
