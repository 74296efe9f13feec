/*
 * Adds a ProductPlace varchar(200) column to the item table of the base database when table_info
 * shows the table exists without that column.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;
namespace BelleLin
{
    class Upgrade_V11_2019062501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // SQLite table names are case-insensitive, so 'item' here reaches the same table that
            // the other upgrades in this document call Item.
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('item');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The column-name match ignores case.
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "ProductPlace".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table item add column ProductPlace varchar(200);");
                }
            }
        }
    }
}
