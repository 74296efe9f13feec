/*
 * Adds the nullable BuyFullFlag and BuyFullNum columns to Promotion when the table exists and they
 * are missing, matching names case-insensitively, then runs the base upgrade.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    class Upgrade_V20_2022051001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
			{
				System.Data.DataSet dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Promotion');");
				if (dsItem.Tables[0].Rows.Count > 0)
				{
					if (!dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Any(t => "BuyFullFlag".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
					{
						SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column BuyFullFlag varchar(1);");
					}

					if (!dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Any(t => "BuyFullNum".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
					{
						SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column BuyFullNum int;");
					}
				}
			}
			base.UpgradePos(version);
        }
    }
}
