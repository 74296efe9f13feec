using System;

namespace BelleLin
{
    /// <summary>
    /// 非标门店销售升级 2017-07-15
    /// </summary>
    public class Upgrade_V10_2017071502 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2017071502.UpgradePos(String version)
        /// 销售库升级
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            // The columns are added to RetailEntry only when its definition lacks UnitFactor. The
            // check filters on type='table', so an index or view with that name does not count.
            if (!(int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where lower(tbl_name)='retailentry' and type ='table' and sql like '%UnitFactor%'").ToString()) > 0))
            {
                // ALTER TABLE ADD fails if the column already exists. A database that already has
                // Barcode but still lacks UnitFactor would make this statement throw. A NOT
                // NULL column can only be added here because it has a default, so existing rows
                // get UnitFactor 1.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@" 
                            alter table retailentry add Barcode varchar(16) ;  
                            alter table retailentry add UnitFactor numeric(9,3) default(1) not null;");
            }
        }
    }
}
