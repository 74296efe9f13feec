/*
 * Adds wmName and type columns to EvtatixRetail when they are missing. It then fills any blank
 * wmName with a fixed display name chosen by the row's wmCode group, and finally calls the base
 * UpgradePos.
 */
using MiraRen;
using System.Data;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V20_2020102301 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('EvtatixRetail');");//查看是否有这个字段

            // Everything below, including the backfill, needs EvtatixRetail to exist.
            if (t.Tables[0].Rows.Count > 0)
            {
                if (t.Tables[0].Rows.Cast<DataRow>().Count(m => m["name"].ToString() == "wmName") <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("alter table EvtatixRetail add column wmName varchar(50);");
                }
                if (t.Tables[0].Rows.Cast<DataRow>().Count(m => m["name"].ToString() == "type") <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("alter table EvtatixRetail add column type varchar(10);");
                }
                // Ifnull turns NULL into '', so NULL and empty names are both counted. Right after
                // the column is added, every existing row is NULL and is counted.
                int count = int.Parse(SQLiteHelper.ExecuteScalar_Sale("select count(1) from EvtatixRetail where Ifnull(wmName,'')='' ").ToString());

                if (!string.IsNullOrEmpty(count.ToString()) && count > 0)
                {
                    // Each update touches only rows that are still blank and whose wmCode is in
                    // the listed set. Rows with other codes stay blank, and a later run matches
                    // them again but does not change them.
                    SQLiteHelper.ExecuteNonQuery_Sale("update EvtatixRetail set wmName='饿了么' where Ifnull(wmName,'')='' and wmCode in ('E_PAY','E_AUTH_PAY') ");
                    SQLiteHelper.ExecuteNonQuery_Sale("update EvtatixRetail set wmName='饿了么星选' where Ifnull(wmName,'')='' and wmCode in ('BAIDU_PAY','BAIDU_AUTH','BAIDU_ERP') ");
                    SQLiteHelper.ExecuteNonQuery_Sale("update EvtatixRetail set wmName='美团外卖' where Ifnull(wmName,'')='' and wmCode in ('MEITUAN_PAY','MEITUAN_ERP') ");
                    SQLiteHelper.ExecuteNonQuery_Sale("update EvtatixRetail set wmName='京东到家' where Ifnull(wmName,'')='' and wmCode='JDDJ_AUTH' ");
                    SQLiteHelper.ExecuteNonQuery_Sale("update EvtatixRetail set wmName='饿百零售' where Ifnull(wmName,'')='' and wmCode='EBLS_AUTH' ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
