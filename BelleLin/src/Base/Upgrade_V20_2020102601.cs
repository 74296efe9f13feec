using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020102601: UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Branch');");

            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "MnemonicCode".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Branch add column MnemonicCode varchar(60);");
                }
            }
            base.UpgradePos(version);
        }
    }
}
