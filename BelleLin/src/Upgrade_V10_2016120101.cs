/*
 * Adds PosPrintFlag to Item in the base database when it is missing, comparing column names in
 * lower case.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2016120101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var dataSet = SQLiteHelper.ExecuteDataSet_Base(@"pragma table_info('Item');");
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断是否存在(PosPrintFlag)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "posprintflag") <= 0)
                {
                    // Because of default('0'), rows already in Item read PosPrintFlag as '0' after
                    // the alter, not NULL.
                    SQLiteHelper.ExecuteNonQuery_Base(@"  alter table Item add PosPrintFlag char(1) default('0') ;  ");
                }
            }
        }
    }
}
