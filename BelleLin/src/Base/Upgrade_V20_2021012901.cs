/*
 * Adds an IsUpload varchar(1) column to PickBranchItem if the table is present and lacks it, then
 * calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021012901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PickBranchItem');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "IsUpload".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE PickBranchItem ADD COLUMN IsUpload varchar(1); ");
                }
            }
            
            base.UpgradePos(version);
        }
    }
}
