/*
 * Adds IntegralFlag char(1) NOT NULL default '1' to ItemBarcodeUnit when that table exists without
 * it, then calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    /// <summary>
    /// 云积分条码积分开关
    /// </summary>
    public class Upgrade_V10_2019032801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ItemBarcodeUnit');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "IntegralFlag".ToLower()) <= 0)
                {
                    // Every barcode row already stored reads IntegralFlag as '1' after the change,
                    // because SQLite fills the NOT NULL column from its default.
                    SQLiteHelper.ExecuteNonQuery_Base(" alter table ItemBarcodeUnit add column IntegralFlag char(1) not null default('1'); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
